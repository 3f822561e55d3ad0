/*
 * These are JSON request bodies for the license service. With MemberSerialization.Fields,
 * Newtonsoft serializes the fields themselves, so each field name, underscores included, becomes
 * the JSON property name.
 */
using System;
using Newtonsoft.Json;

namespace IxvoTia.OfficeKit.Remoting.LicenseService.Models
{
    [JsonObject(MemberSerialization.Fields)]
    internal class RequestPluginTestLicenseModel
    {
        public RequestPluginTestLicenseModel()
        {
        }
        public Guid client_license_guid;
        public string userid;
        public string pluginid;
        /// <summary>
        /// The field is nullable, so under default settings an unset level is written as JSON null.
        /// </summary>
        public int? level;
    }

    [JsonObject(MemberSerialization.Fields)]
    internal class TestAccountRequestModel
    {
        public TestAccountRequestModel()
        {
        }
        public string first_name;
        public string last_name;
        public string company;
        public string password;
        public string email;
    }

    [JsonObject(MemberSerialization.Fields)]
    internal class TestAccountActivateModel
    {
        public TestAccountActivateModel()
        {
        }
        public string activation_code;
        public string email;
    }
}
