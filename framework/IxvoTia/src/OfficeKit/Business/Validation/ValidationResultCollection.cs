using System;
using System.Collections.ObjectModel;
using System.Text;

namespace IxvoTia.OfficeKit.Business.Validation
{
    /// <summary>
    /// Collects the findings of one or more validations; an empty collection means valid.
    /// </summary>
    [Serializable]
    public sealed class ValidationResultCollection : Collection<ValidationResult>
    {
        /// <summary>
        /// The messages of all findings, one per line, in the order they were added.
        /// </summary>
        public string MessagesToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (ValidationResult Result in this)
            {
                if (Result == null || string.IsNullOrEmpty(Result.Message))
                    continue;
                if (sb.Length > 0)
                    sb.Append(Environment.NewLine);
                sb.Append(Result.Message);
            }
            return sb.ToString();
        }
    }
}
