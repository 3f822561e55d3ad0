/*
 * Exception for an unreachable database, adding nothing to Exception beyond the standard
 * constructors, including the protected one that serialization uses to restore instances.
 */
using System;
using System.Data.SqlClient;
using System.Runtime.Serialization;

namespace IxvoTia.OfficeKit.Data
{
    [Serializable]
    public class DbUnavailableException : Exception
    {
        public DbUnavailableException()
            : base()
        {
        }
        public DbUnavailableException(string message)
            : base(message)
        {
        }
        public DbUnavailableException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected DbUnavailableException(SerializationInfo info,  StreamingContext context) : base(info, context)
        {
            return;
        }
    }
}
