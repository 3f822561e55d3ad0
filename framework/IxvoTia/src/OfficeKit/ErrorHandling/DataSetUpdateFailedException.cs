using System;
using System.Runtime.Serialization;

namespace IxvoTia.OfficeKit.ErrorHandling
{
    /// <summary>
    /// Die Änderungen eines DataSets konnten nicht in die Datenbank geschrieben werden.
    /// </summary>
    [Serializable]
    public class DataSetUpdateFailedException : Exception
    {
        public DataSetUpdateFailedException(string Message) : base(Message) { }

        protected DataSetUpdateFailedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
