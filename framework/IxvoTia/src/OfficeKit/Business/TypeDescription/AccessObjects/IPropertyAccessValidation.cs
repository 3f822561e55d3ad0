using IxvoTia.OfficeKit.Business.Validation;
using System.Drawing.Design;

namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects
{
    /// <summary>
    /// provides methods to validate a property object
    /// </summary>
    public interface IPropertyAccessValidation
    {
        /// <summary>
        /// Validates the current value, adds findings to Results and returns true when valid.
        /// </summary>
        bool isValid(ValidationResultCollection Results);
        /// <summary>
        /// Validates a candidate value before it is set, without assigning it.
        /// </summary>
        bool isValid(object Value, ValidationResultCollection Results);
        /// <summary>
        /// Manager whose Validating and Validated events surround each check.
        /// </summary>
        IValidationManager ValidationManager { get; }
    }
}
