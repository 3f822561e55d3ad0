namespace IxvoTia.OfficeKit.Plugin.Communication
{
    /// <summary>
    /// Empfänger einer Rückmeldung über <see cref="CallbackMessages{Type}"/>: bekommt den Absender
    /// (den Rückmeldekanal) und die Nachricht.
    /// </summary>
    public delegate void CallbackMessageHandler<Type>(CallbackMessages<Type> sender, Type Message);
}
