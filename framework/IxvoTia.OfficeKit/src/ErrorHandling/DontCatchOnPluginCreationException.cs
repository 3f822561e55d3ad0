using System;
using System.Runtime.Serialization;

namespace IxvoTia.OfficeKit.ErrorHandling
{
    /// <summary>
    /// Ein Fehler beim Erzeugen eines Plug-ins, den der RemoteLoader nicht als "Plug-in nicht
    /// verfügbar" abfängt, sondern an den Aufrufer weiterreicht (z.B. eine fehlende Lizenz, die der
    /// Benutzer sehen muss).
    /// </summary>
    [Serializable]
    public class DontCatchOnPluginCreationException : Exception
    {
        public DontCatchOnPluginCreationException(string Message) : base(Message) { }
        public DontCatchOnPluginCreationException(string Message, Exception Inner) : base(Message, Inner) { }
        protected DontCatchOnPluginCreationException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
