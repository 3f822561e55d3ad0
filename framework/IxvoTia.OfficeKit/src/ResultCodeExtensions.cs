/*
 * Turns an update result code into an exception by reading the attributes on its enum value.
 */
using System;
using IxvoTia.OfficeKit.Helpers;

namespace IxvoTia.OfficeKit
{
    static class ResultCodeExtensions
    {
        public static Exception GetException(this AdvancedInstallerAutoUpdate.ResultCode result)
        {

            AdvancedInstallerAutoUpdate.ErrorMessageAttribute message = EnumProperties<AdvancedInstallerAutoUpdate.ResultCode>.GetAttribute<AdvancedInstallerAutoUpdate.ErrorMessageAttribute>(result);
            // A code without an ErrorMessageAttribute yields null.
            if (message == null)
                return null;




            // Without an ErrorTypeAttribute, a plain Exception carries the description; otherwise
            // the type attribute builds the exception from it.
            AdvancedInstallerAutoUpdate.ErrorTypeAttribute type = EnumProperties<AdvancedInstallerAutoUpdate.ResultCode>.GetAttribute<AdvancedInstallerAutoUpdate.ErrorTypeAttribute>(result);
            if (type == null)
                return new Exception(message.ErrorDescription);

            return type.GetException(message.ErrorDescription);
        }
    }
}
