using System;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
    /// <summary>
    /// Gibt die Regex an, die für die Eingabe erwünscht ist.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    sealed class RegexValidationAttribute : Attribute
    {
        /// <summary>
        /// Holds the pattern exactly as passed in; it is not checked or compiled here, so an
        /// invalid pattern only fails where it is used.
        /// </summary>
        readonly string regexValidator;

        public RegexValidationAttribute(string regexValidator)
        {
            this.regexValidator = regexValidator;
        }

        /// <summary>
        /// Read-only, so the pattern stays fixed after construction.
        /// </summary>
        public string RegexValidator
        {
            get { return regexValidator; }
        }
    }
}
