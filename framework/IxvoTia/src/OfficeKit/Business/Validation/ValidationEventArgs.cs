using System;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;

namespace IxvoTia.OfficeKit.Business.Validation
{
    /// <summary>
    /// Arguments of the Validating and Validated events: the property under test and the
    /// collection the handlers add their findings to.
    /// </summary>
    public class ValidationEventArgs : EventArgs
    {
        public ValidationEventArgs(IPropertyAccess Property, ValidationResultCollection Results)
        {
            this.Property = Property;
            this.Results = Results;
        }

        /// <summary>
        /// The property (with the value) to validate; null for row errors of a whole column.
        /// </summary>
        public IPropertyAccess Property { get; private set; }

        public ValidationResultCollection Results { get; private set; }
    }
}
