using System;
using System.Runtime.Serialization;

namespace IxvoTia.OfficeKit.Helpers
{
    /// <summary>
    /// Der Zugriff auf eine Ressource (Datei, Freigabe, Datenbank) wurde verweigert. Hat beim
    /// Auspacken von Sammel-Ausnahmen Vorrang (BaseHelpers).
    /// </summary>
    [Serializable]
    public class NoAccessException : Exception
    {
        public NoAccessException(string Message) : base(Message) { }
        public NoAccessException(string Message, Exception Inner) : base(Message, Inner) { }
        protected NoAccessException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
