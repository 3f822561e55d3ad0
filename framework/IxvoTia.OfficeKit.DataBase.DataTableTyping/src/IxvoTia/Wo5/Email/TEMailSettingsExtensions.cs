/*
 * Extension accessors that store a TEMailSettings.AuthType on SmtpSettings as its integer value
 * and read it back by casting. Enum casts do not validate, so any stored integer round-trips, even
 * one with no named member.
 */
using System.Net.Mail;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.ErrorHandling;

namespace IxvoTia.Wo5.Email
{
    public static class TEMailSettingsExtensions
    {
        public static TEMailSettings.AuthType GetAuthType(this SmtpSettings smtp)
        {
            return (TEMailSettings.AuthType)smtp.AuthType;
        }

        public static void SetAuthType(this SmtpSettings smtp, TEMailSettings.AuthType value)
        {
            smtp.AuthType = (int)value;
        }
    }
}
