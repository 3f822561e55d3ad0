using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;

namespace IxvoTia.OfficeKit.Business.Validation
{
    /// <summary>
    /// Interface of a validation manager
    /// </summary>
    public interface IValidationManager
    {
        /// <summary>
        /// Will be raised if a validation requested through isValid() is requested
        /// </summary>
        event ValidatingEventHandler Validating;
        /// <summary>
        /// Will be raised if a validation is completed 
        /// </summary>
        event ValidatedEventHandler Validated;
        /// <summary>
        /// Validates a property and returns true if it is valid
        /// </summary>
        /// <param name="PropertyToValidate">the property acces with value to validate</param>
        /// <param name="Results">the validation results</param>
        bool isValid(IPropertyAccess PropertyToValidate, ValidationResultCollection Results);
    }

    /// <summary>
    /// Raised before a check, so handlers can take part in the validation.
    /// </summary>
    public delegate void ValidatingEventHandler(IValidationManager sender, ValidationEventArgs e);
    /// <summary>
    /// Raised after a check with the same arguments.
    /// </summary>
    public delegate void ValidatedEventHandler(IValidationManager sender, ValidationEventArgs e);
}
