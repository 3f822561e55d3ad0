/*
 * Wraps one HttpClient for a JSON web API and runs every call synchronously. The constructor fixes
 * the base address, timeout and default headers. Each public call goes through Send, then
 * EnsureSuccess accepts only 200, 201 and 204, and ReadResult turns the body into the requested
 * type. Any other status becomes an HttpRequestException built by CreateException, with status
 * code and body placed in its Data. HttpRequestExceptionExtensions reads them back by the same
 * keys.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace IxvoTia.OfficeKit.WebApi
{
    /// <summary>
    /// Ein Kopfeintrag, der mit jeder Anfrage an die Web-API geht.
    /// </summary>
    [Serializable]
    public sealed class ApiCallHeader
    {
        public ApiCallHeader(string Name, string Value)
        {
            this.Name = Name;
            this.Value = Value;
        }

        public string Name { get; private set; }
        public string Value { get; private set; }
    }

    /// <summary>
    /// Zugang zu einer JSON-Web-API (Lizenzdienst) unter einer Basis-Adresse. Anfragen melden sich
    /// mit Basic-Authentifizierung an. Eine Antwort mit Fehler- oder unerwartetem Statuscode wird
    /// zur HttpRequestException, die Statuscode und Antworttext trägt (GetErrorCode,
    /// GetJsonBodyValue, GetJsonErrorMessage).
    /// </summary>
    public sealed class ApiAccessFacade : IDisposable
    {
        private readonly HttpClient Client;

        public ApiAccessFacade(string BaseUri, ApiCallHeader[] DefaultHeaders)
        {
            // An empty string is rejected with ArgumentNullException as well, not only null.
            if (string.IsNullOrEmpty(BaseUri))
                throw new ArgumentNullException(nameof(BaseUri));
            // Relative routes resolve against the base address; without the slash its last segment
            // would be replaced: a base ending in api plus route x would reach x instead of api/x.
            if (!BaseUri.EndsWith("/"))
                BaseUri += "/";
            // When the 30 seconds run out, SendAsync fails with TaskCanceledException, not
            // HttpRequestException, so the extension methods cannot read it.
            Client = new HttpClient { BaseAddress = new Uri(BaseUri), Timeout = TimeSpan.FromSeconds(30) };
            Client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            // These headers go with every request; a null array is allowed.
            if (DefaultHeaders != null)
                foreach (var Header in DefaultHeaders)
                    Client.DefaultRequestHeaders.Add(Header.Name, Header.Value);
        }

        /// <summary>
        /// Fragt, ob es die Ressource gibt: 200 ja, 404 nein, alles andere ist ein Fehler.
        /// </summary>
        public bool Test(string Route, NetworkCredential Credentials = null)
        {
            // Any status other than 200 and 404 throws, including 204 and 201.
            using (var Response = Send(HttpMethod.Get, Route, null, Credentials))
            {
                if (Response.StatusCode == HttpStatusCode.OK)
                    return true;
                if (Response.StatusCode == HttpStatusCode.NotFound)
                    return false;
                throw CreateException(Response);
            }
        }

        public void Post(string Route, string JsonBody, NetworkCredential Credentials = null)
        {
            // The body is not read into a result, but a non-success status still throws.
            using (var Response = Send(HttpMethod.Post, Route, JsonBody, Credentials))
                EnsureSuccess(Response);
        }

        public T Post<T>(string Route, string JsonBody, NetworkCredential Credentials = null)
        {
            using (var Response = Send(HttpMethod.Post, Route, JsonBody, Credentials))
                return ReadResult<T>(EnsureSuccess(Response));
        }

        public T Get<T>(string Route, NetworkCredential Credentials = null)
        {
            using (var Response = Send(HttpMethod.Get, Route, null, Credentials))
                return ReadResult<T>(EnsureSuccess(Response));
        }

        public void Dispose()
        {
            Client.Dispose();
        }

        private HttpResponseMessage Send(HttpMethod Method, string Route, string JsonBody, NetworkCredential Credentials)
        {
            // Only the request is disposed here; the response belongs to the caller, whose using
            // disposes it.
            using (var Request = new HttpRequestMessage(Method, Route))
            {
                if (JsonBody != null)
                    Request.Content = new StringContent(JsonBody, Encoding.UTF8, "application/json");
                // The value is Base64 of UTF-8 "user:password": user a with password b gives
                // "a:b", encoded YTpi.
                if (Credentials != null)
                    Request.Headers.Authorization = new AuthenticationHeaderValue("Basic",
                        Convert.ToBase64String(Encoding.UTF8.GetBytes(Credentials.UserName + ":" + Credentials.Password)));
                // Blocks the calling thread. A failure with no response surfaces as an
                // HttpRequestException without Data entries, so GetErrorCode returns 0.
                return Client.SendAsync(Request).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Nur 200, 201 und 204 gelten als Erfolg; auch 205 (Lizenz entwertet) ist für die Aufrufer
        /// ein Fehlercode.
        /// </summary>
        private static string EnsureSuccess(HttpResponseMessage Response)
        {
            switch (Response.StatusCode)
            {
                case HttpStatusCode.OK:
                case HttpStatusCode.Created:
                case HttpStatusCode.NoContent:
                    // A null Content gives a null body, which ReadResult turns into default(T).
                    return Response.Content == null ? null : Response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                default:
                    throw CreateException(Response);
            }
        }

        /// <summary>
        /// Ein Text wird als JSON-Zeichenkette oder, wenn er keine ist, unverändert genommen.
        /// </summary>
        private static T ReadResult<T>(string Body)
        {
            // An empty body, as with 204, gives null for reference types and 0 for numbers.
            if (string.IsNullOrEmpty(Body))
                return default(T);
            if (typeof(T) == typeof(string))
            {
                try
                {
                    // A quoted JSON string such as "abc" is unwrapped to abc; an object or array
                    // is returned as its raw text.
                    var Token = JToken.Parse(Body);
                    return (T)(object)(Token.Type == JTokenType.String ? Token.Value<string>() : Body);
                }
                catch (JsonReaderException)
                {
                    // Text that is not JSON at all, such as a bare word, is returned as it is.
                    return (T)(object)Body;
                }
            }
            // For other types malformed JSON throws to the caller; it is not caught here.
            return JsonConvert.DeserializeObject<T>(Body);
        }

        private static HttpRequestException CreateException(HttpResponseMessage Response)
        {
            string Body = null;
            try
            {
                // A failure while reading the body is swallowed, so the exception is still built,
                // then with a null body.
                Body = Response.Content == null ? null : Response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            }
            catch (Exception)
            {
            }
            var ex = new HttpRequestException($"Die Anfrage wurde mit {(int)Response.StatusCode} ({Response.ReasonPhrase}) beantwortet.");
            // The keys are shared with HttpRequestExceptionExtensions, which reads these two
            // entries back.
            ex.Data[HttpRequestExceptionExtensions.StatusCodeKey] = (int)Response.StatusCode;
            ex.Data[HttpRequestExceptionExtensions.BodyKey] = Body;
            return ex;
        }
    }

    /// <summary>
    /// Liest Statuscode und Antworttext aus einer HttpRequestException der ApiAccessFacade.
    /// </summary>
    public static class HttpRequestExceptionExtensions
    {
        internal const string StatusCodeKey = "ApiStatusCode";
        internal const string BodyKey = "ApiBody";

        /// <summary>Der HTTP-Statuscode; 0, wenn keine Antwort kam (z.B. keine Verbindung).</summary>
        public static int GetErrorCode(this HttpRequestException ex)
        {
            return ex.Data[StatusCodeKey] is int Code ? Code : 0;
        }

        public static string GetBody(this HttpRequestException ex)
        {
            return ex.Data[BodyKey] as string;
        }

        /// <summary>Der Wert Name aus dem JSON-Antworttext; default, wenn es ihn nicht gibt.</summary>
        public static T GetJsonBodyValue<T>(this HttpRequestException ex, string Name)
        {
            string Body = ex.GetBody();
            if (string.IsNullOrEmpty(Body))
                return default(T);
            // JObject.Parse throws if the body is not a JSON object, for example an array or an
            // HTML error page.
            var Token = JObject.Parse(Body)[Name];
            return Token == null ? default(T) : Token.ToObject<T>();
        }

        /// <summary>
        /// Die Fehlermeldung aus dem JSON-Antworttext ("detail", "message" oder "error"); leer,
        /// wenn der Text keine enthält.
        /// </summary>
        public static string GetJsonErrorMessage(this HttpRequestException ex)
        {
            try
            {
                // detail is tried first: a body with both message "x" and detail "y" gives "y"; an
                // empty value moves on to the next name.
                foreach (var Name in new[] { "detail", "message", "error" })
                {
                    string Message = ex.GetJsonBodyValue<string>(Name);
                    if (!string.IsNullOrEmpty(Message))
                        return Message;
                }
            }
            catch (JsonException)
            {
            }
            return string.Empty;
        }
    }
}
