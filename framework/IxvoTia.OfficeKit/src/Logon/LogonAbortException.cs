using System;

namespace IxvoTia.OfficeKit.Logon
{

    /// <summary>
    /// Summary description for LogonAbortException.
    /// </summary>
    public sealed class LogonAbortException : Exception
    {
        /// <summary>
        /// public ctor
        /// </summary>
        public LogonAbortException() : base() { }
        /// <summary>
        /// public ctor
        /// </summary>
        /// <param name="Message"></param>
        public LogonAbortException(string Message) : base(Message) { }
        /// <summary>
        /// public ctor
        /// </summary>
        /// <param name="Message"></param>
        /// <param name="innerException"></param>
        public LogonAbortException(string Message, System.Exception innerException) : base(Message, innerException) { }
    }
}
