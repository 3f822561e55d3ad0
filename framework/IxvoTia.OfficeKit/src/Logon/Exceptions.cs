/*
 * Defines two serializable exceptions for logon errors. LicenseException carries the MainLicense
 * involved and adds it to its text output. LicenseServiceException carries only a message and an
 * optional inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace IxvoTia.OfficeKit.Logon
{
    [Serializable]
    public class LicenseException : Exception
    {
        public MainLicense License { get; private set; }
        public LicenseException() { }
        public LicenseException(string message, MainLicense License) : base(message)
        {
            this.License = License;
        }
        public LicenseException(string message, MainLicense License, Exception inner) : base(message, inner)
        {
            this.License = License;
        }
        protected LicenseException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public override string ToString()
        {
            // The license text follows a separator heading after the normal exception text. A null
            // License interpolates as empty text, so only the heading appears.
            return $"{base.ToString()}{Environment.NewLine}====== License ====={Environment.NewLine}{License}";
        }
    }

    [Serializable]
    public class LicenseServiceException : Exception
    {
        public LicenseServiceException() { }
        public LicenseServiceException(string message) : base(message) { }
        public LicenseServiceException(string message, Exception inner) : base(message, inner) { }
        protected LicenseServiceException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
