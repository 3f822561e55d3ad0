/*
 * Attributes that attach text to enum fields. ResultCode members carry either an UpdaterMessage
 * with a status text or an ErrorMessage with an error description. A third attribute can hold a
 * factory that turns a message into an exception. Each attribute may only be placed on fields, at
 * most once per field, and is not inherited.
 */
using System;

namespace AdvancedInstallerAutoUpdate
{
    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    sealed class UpdaterMessageAttribute : Attribute
    {
        public String Message { get; private set; }

        public UpdaterMessageAttribute(String Message)
        {
            this.Message = Message;
        }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    sealed class ErrorMessageAttribute : Attribute
    {
        public String ErrorDescription { get; private set; }

        public ErrorMessageAttribute(String ErrorDescription)
        {
            this.ErrorDescription = ErrorDescription;
        }

    }

    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    sealed class ErrorTypeAttribute : Attribute
    {
        /// <summary>
        /// This factory is optional. When it is null, GetException falls back to creating a plain
        /// Exception.
        /// </summary>
        private Func<String, Exception> GetExceptionHandler;

        public ErrorTypeAttribute(Func<String, Exception> ExceptionCreator) {
            this.GetExceptionHandler = ExceptionCreator;
        }

        /// <summary>
        /// <para>Liefert eine Ausnahme für den gegebenen Fehlercode.</para>
        /// </summary>
        /// <param name="Message">Fehlermeldung</param>
        /// <returns>Vom hinterlegten Handler erzeugte Ausnahme oder ein allgemeines Exception-Objekt, wenn kein Handler hinterlegt ist.</returns>
        public Exception GetException(String Message)
        {
            // If no handler was given, the message is wrapped in a general Exception instead.
            if (this.GetExceptionHandler != null)
                return this.GetExceptionHandler(Message);

            return new Exception(Message);
        }

    }
} 
