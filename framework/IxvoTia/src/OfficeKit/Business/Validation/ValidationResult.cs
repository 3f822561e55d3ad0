using System;

namespace IxvoTia.OfficeKit.Business.Validation
{
    /// <summary>
    /// One finding of a validation: its kind, what was tested and the message for the user.
    /// </summary>
    [Serializable]
    public sealed class ValidationResult
    {
        /// <summary>
        /// Kind of a finding; the validation attributes declare theirs with ValidationTypeAttribute.
        /// </summary>
        public enum ValidationType
        {
            Error,
            Rule,
            StrictRule,
            Hint,
            /// <summary>Message holds the XML of a DataRow error entry.</summary>
            DataRowErrorXML
        }

        public ValidationType TypeOfValidation { get; set; }

        /// <summary>
        /// What was tested (e.g. the ValidationDescriptionAttribute of the rule).
        /// </summary>
        public string ValidationDescription { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// Outcome of the test this finding belongs to; false for a failed test.
        /// </summary>
        public bool Result { get; set; }

        public override string ToString()
        {
            return Message;
        }
    }
}
