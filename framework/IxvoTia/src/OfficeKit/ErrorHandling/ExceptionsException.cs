using System;
using System.Runtime.Serialization;

namespace IxvoTia.OfficeKit.ErrorHandling
{
    /// <summary>
    /// Mehrere Fehler eines Vorgangs zusammen: die Meldung fasst sie zusammen, Exceptions hält die
    /// einzelnen Fehler.
    /// </summary>
    [Serializable]
    public class ExceptionsException : Exception
    {
        public ExceptionsException(string Message, Exception[] Exceptions)
            : base(Message, Exceptions != null && Exceptions.Length > 0 ? Exceptions[0] : null)
        {
            this.Exceptions = Exceptions ?? new Exception[0];
        }

        protected ExceptionsException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            Exceptions = (Exception[])info.GetValue(nameof(Exceptions), typeof(Exception[]));
        }

        public Exception[] Exceptions { get; private set; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(Exceptions), Exceptions);
        }
    }
}
