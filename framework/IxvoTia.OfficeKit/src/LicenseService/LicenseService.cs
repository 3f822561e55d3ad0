/*
 * Wraps a remote licensing web API: it checks whether a license guid is still valid, registers and
 * activates accounts, requests plugin test licenses and fetches license blobs. All calls go
 * through one lazily created shared client built from OfficeKitConsts.API_Location, which Clean
 * disposes so the next access builds a new one. Account registration and activation sign in with a
 * fixed service credential, while the license and plugin calls use the caller's credentials.
 * Activation and the license calls return a string prefixed "#ERROR#:" instead of throwing,
 * whereas the guid check turns three HTTP statuses into LicenseApiException.
 */
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.WebApi;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using WebApiClient = IxvoTia.OfficeKit.WebApi.ApiAccessFacade;

namespace IxvoTia.OfficeKit.LicenseService
{
    internal static class LicenseApiAccessFacade
    {
        /// <summary>
        /// Routes are relative to baseUri and end with a slash, so an id or segment can follow
        /// directly.
        /// </summary>
        private const string rExistsCurrentLicenseGuid = "external/guids/";
        private const string rGetCurrentLicense = "external/licenses/";
        private const string rRegisterAccount = "CreateAccountAndTestLicense/";
        private const string rRegisterGruenderAccount = "CreateAccountAndGruenderLicense/";
        private const string rActivateAccount = "ActivateAccount/";
        private const string rActivateGruenderAccount = "ActivateGruenderAccount/";
        private const string rRequestPluginTestLicense = "RequestPluginTestLicense/";


        /// <summary>
        /// Shared cached client; it is null until Api is first read, and again after Clean.
        /// </summary>
        private static WebApiClient _Api;

        private static string baseUri { get => OfficeKitConsts.API_Location; }

        private const string TestAccountService = "TestAccountCreation";
        private const string TestAccountServiceP = "<TEST_ACCOUNT_SERVICE_PASSWORD>";

        private static WebApiClient Api { get { if (_Api == null) _Api = new WebApiClient(baseUri, DefaultHeaders); return _Api; } }
        /// <summary>
        /// Empty array, so the client is created with no extra headers.
        /// </summary>
        private static ApiCallHeader[] DefaultHeaders = new ApiCallHeader[0];

        /// <summary>
        /// After disposal the field is nulled, so the next Api access builds a fresh client from
        /// the current baseUri.
        /// </summary>
        private static void Clean()
        {
            if (_Api != null)
            {
                _Api.Dispose();
                _Api = null;
            }
        }


        internal static bool ExistsCurrentLicenseGuid(Guid LicenseGuid)
        {
            // Guid.Empty returns false without any request.
            if (Guid.Empty != LicenseGuid)
            {
                // Status 410 becomes code 6, 205 becomes code 5 and 426 becomes code 4; any other
                // HttpRequestException passes through unchanged.
                try
                {
                    // Format "N" gives 32 hex digits without hyphens, so the route is
                    // external/guids/ followed by those digits and a slash.
                    return Api.Test($"{rExistsCurrentLicenseGuid}{LicenseGuid.ToString("N")}/");
                }
                catch (HttpRequestException ex) when (ex.GetErrorCode() == (int)HttpStatusCode.Gone)
                {
                    //410 - Gone
                    throw new LicenseApiException("Ihre Lizenz wurde eingezogen! Wenden Sie sich an den Support!", 6, ex);
                }
                catch (HttpRequestException ex) when (ex.GetErrorCode() == 205)
                {
                    //Lizenz abgelaufen
                    throw new LicenseApiException("Ihre Lizenz wurde entwertet! Sie ist jetzt abgelaufen. Wenden Sie sich an den Support!", 5, ex);
                }
                catch (HttpRequestException ex) when (ex.GetErrorCode() == (int)HttpStatusCode.UpgradeRequired)
                {
                    //426 - Update Required
                    throw new LicenseApiException("Holen neuer Lizenzinformationen ist zwingend erforderlich!", 4, ex);
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Differs from RegisterGruenderAccount only in the route passed on.
        /// </summary>
        internal static void RegisterAccount(string vorname, string nachname, string firma, string email, string passwort)
        {
            _RegisterAccount(rRegisterAccount, vorname, nachname, firma, email, passwort);
        }

        internal static void RegisterGruenderAccount(string vorname, string nachname, string firma, string email, string passwort)
        {
            _RegisterAccount(rRegisterGruenderAccount, vorname, nachname, firma, email, passwort);
        }

        private static void _RegisterAccount(string ApiKey, string vorname, string nachname, string firma, string email, string passwort)
        {
            // Model properties are snake_case, so the JSON body keys read first_name, last_name,
            // company, email and password.
            string request = JsonConvert.SerializeObject(new IxvoTia.OfficeKit.Remoting.LicenseService.Models.TestAccountRequestModel()
            {
                first_name = vorname,
                last_name = nachname,
                company = firma,
                email = email,
                password = passwort
            });

            // Uses the service credential, not the new user's. The response is ignored, and
            // failures propagate as exceptions because nothing here catches them.
            var cred = new NetworkCredential(TestAccountService, TestAccountServiceP);
            Api.Post(ApiKey, request, cred);
        }

        /// <summary>
        /// Returns the server's response string, or "#ERROR#:" plus a message on HTTP failure.
        /// </summary>
        internal static string ActivateAccount(string code, string email)
        {
            return _ActivateAccount(rActivateAccount, code, email);
        }

        internal static string ActivateGruenderAccount(string code, string email)
        {
            return _ActivateAccount(rActivateGruenderAccount, code, email);
        }

        private static string _ActivateAccount(string ApiKey, string code, string email)
        {
            string request = JsonConvert.SerializeObject(new IxvoTia.OfficeKit.Remoting.LicenseService.Models.TestAccountActivateModel()
            {
                activation_code = code,
                email = email
            });

            var cred = new NetworkCredential(TestAccountService, TestAccountServiceP);
            try
            {
                var response = Api.Post<string>(ApiKey, request, cred);
                return response;
            }
            catch (HttpRequestException ex)
            {
                string ErrorMessage = ex.Message;
                // For 400 the message is replaced by the JSON "non_field_errors" array. For
                // example, ["a","b"] gives "Anfrage ungültig: a, b".
                if (ex.GetErrorCode() == (int)HttpStatusCode.BadRequest)
                {
                    // Any failure while reading the body is swallowed, so ex.Message is kept as
                    // the fallback.
                    try
                    {
                        var list = ex.GetJsonBodyValue<string[]>("non_field_errors");
                        if (list != null && list.Length > 0)
                        {
                            ErrorMessage = "Anfrage ungültig: " + string.Join(", ", list);
                        }
                    }
                    catch { }
                }
                return "#ERROR#:" + ErrorMessage;
            }
        }

        internal static string RequestPluginTestLicenseBlob(string ShopUserID, string username, string pwd, string lizenzKennung, int? level)
        {
            // The body carries the shop user id, the plugin id as pluginid, the mandant license
            // guid from PrincipalAccess and the optional level, which is serialized as given.
            string request = JsonConvert.SerializeObject(new IxvoTia.OfficeKit.Remoting.LicenseService.Models.RequestPluginTestLicenseModel()
            {
                userid = ShopUserID,
                pluginid = lizenzKennung,
                client_license_guid = IxvoTia.OfficeKit.Logon.PrincipalAccess.MandantLicenseGuid.Value,
                level = level
            });
            var Credentials = new NetworkCredential(username, pwd);
            if (string.IsNullOrWhiteSpace(ShopUserID))
            {
                ShopUserID = string.Empty;
            }
            else
            {
                ShopUserID += @"/";
            }
            try
            {
                // Posts to the fixed plugin route with the caller's credentials and returns the
                // raw response string on success.
                var response = Api.Post<string>(rRequestPluginTestLicense, request, Credentials);
                return response;
            }
            catch (HttpRequestException ex)
            {
                string ErrorMessage = ex.GetJsonErrorMessage();
                // On 401, an empty extracted message falls back to the fixed invalid-login text.
                // Other statuses prefix the extracted message unchanged.
                if (ex.GetErrorCode() == (int)HttpStatusCode.Unauthorized)
                {
                    return "#ERROR#:" + (string.IsNullOrEmpty(ErrorMessage) ? "Benutzername oder Passwort ungültig!" : ErrorMessage);
                }
                else
                {
                    return "#ERROR#:" + ErrorMessage;
                }
            }
        }

        internal static string GetLicensesBlob(string ShopUserID, string username, string pwd)
        {
            var Credentials = new NetworkCredential(username, pwd);
            // A blank id leaves the route as external/licenses/. Otherwise "abc" becomes
            // external/licenses/abc/ after escaping.
            if (string.IsNullOrWhiteSpace(ShopUserID))
            {
                ShopUserID = string.Empty;
            }
            else
            {
                ShopUserID += @"/";
            }
            try
            {
                var response = Api.Get<string>(rGetCurrentLicense + Uri.EscapeUriString(ShopUserID), Credentials);
                return response;
            }
            catch (HttpRequestException ex)
            {
                // On 401 the JSON "detail" value is preferred, with the fixed invalid-login text
                // when it is empty. Any other status uses ex.Message.
                if (ex.GetErrorCode() == (int)HttpStatusCode.Unauthorized)
                {
                    string ErrorMessage = ex.GetJsonBodyValue<string>("detail");
                    return "#ERROR#:" + (string.IsNullOrEmpty(ErrorMessage) ? "Benutzername oder Passwort ungültig!" : ErrorMessage);
                }
                else
                {
                    return "#ERROR#:" + ex.Message;
                }
            }
        }
    }

    /// <summary>
    /// Carries a numeric ErrorCode; this file raises codes 4, 5 and 6 for statuses 426, 205 and
    /// 410.
    /// </summary>
    [Serializable]
    public class LicenseApiException : Exception
    {
        public LicenseApiException() { }

        public LicenseApiException(string message, int ErrorCode) : base(message) { this.ErrorCode = ErrorCode; }

        public LicenseApiException(string message, int ErrorCode, Exception inner) : base(message, inner) { this.ErrorCode = ErrorCode; }
        /// <summary>
        /// ErrorCode lives in Exception.Data, which the base serialization restores, so this
        /// constructor needs no extra fields.
        /// </summary>
        protected LicenseApiException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

        public int ErrorCode
        {
            // Stored in the Data dictionary under the key "ErrorCode" and unboxed to int on read.
            get => (int)this.Data["ErrorCode"];
            private set => this.Data["ErrorCode"] = value;
        }
    }
}
