namespace IxvoTia.OfficeKit.Plugin.Communication
{
    /// <summary>Ein Rückmeldekanal (auch über AppDomain-Grenzen): Nachrichten an den Empfänger.</summary>
    public interface ICallbackMessages<Type>
    {
        void SendMessage(Type Message);
    }

    /// <summary>Ein Rückmeldekanal für Textnachrichten.</summary>
    public interface ICallbackMessages : ICallbackMessages<string>
    {
    }
}
