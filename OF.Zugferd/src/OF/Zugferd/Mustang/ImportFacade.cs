/*
 * A static facade that gives the rest of the program access to the remote validation service
 * through one shared, lazily created ImportSession. Each public method writes a trace line, runs
 * the matching session call through RetryOnTimeout with three attempts, and returns its result.
 * The session property builds the session on first use and calls Init whenever the session reports
 * itself invalid, blocking until that finishes. A failed login is logged and turned into
 * NoAccessException. Incoming validation responses also pass through WaitAll(false) before they
 * are returned.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace OF.Zugferd.Mustang
{
    internal static class ImportFacade
    {
        private static readonly String baseurl = OfficeKitConsts.MUSTANG_base;
        private static String initurl = OfficeKitConsts.MUSTANG_auth;
        /// <summary>
        /// The PDF and XML validation URLs are the same endpoint path; the session receives them as
        /// separate arguments.
        /// </summary>
        private static String pdfurl = OfficeKitConsts.MUSTANG_api + "/validate";
        private static String xmlurl = OfficeKitConsts.MUSTANG_api + "/validate";
        private static String extracturl = OfficeKitConsts.MUSTANG_api + "/extract";
        private static String embedurl = OfficeKitConsts.MUSTANG_api + "/combineXML";
        private static String previewurl = OfficeKitConsts.MUSTANG_api + "/xmltohtml";
        private static String previewpdfurl = OfficeKitConsts.MUSTANG_api + "/xmltopdf";
        private static String unifiedxmlurl = OfficeKitConsts.Eigor_api + "/eigor";
        private static ImportSession _session;
        /// <summary>
        /// Each read of this property can trigger a login. The instance is created once with all
        /// endpoint URLs, but Init runs again on any access while IsValid is false.
        /// </summary>
        private static ImportSession session
        {
            get
            {
                if (_session == null)
                    _session = new ImportSession(new Uri(baseurl), ImportFacade.initurl, ImportFacade.xmlurl, ImportFacade.pdfurl, ImportFacade.embedurl, ImportFacade.previewurl, ImportFacade.previewpdfurl, ImportFacade.extracturl, ImportFacade.unifiedxmlurl);
                if (!_session.IsValid)
                    try
                    {
                        Task<bool> task = _session.Init();
                        task.ConfigureAwait(false);
                        // Wait blocks the calling thread until Init completes, and any failure
                        // inside Init surfaces here so the catch below can handle it.
                        task.Wait();
                    }
                    catch (Exception ex)
                    {
                        var debugMessage = ErrorHandler.GetDebugInfo(ex);
                        ErrorHandler.WriteMessageFileToLog("ZUGFeRD Validation Service.err", debugMessage);
                        Trace.TraceError(debugMessage);
                        // The original exception is kept as the inner exception, while the user
                        // sees a German message asking whether an internet connection exists.
                        throw new NoAccessException("Anmeldung beim Validierungsservice aktuell nicht möglich. Sind Sie mit dem Internet verbunden?", ex);
                    }
                return _session;
            }
        }

        public static async Task<bool> PingServer()
        {
            Trace.TraceInformation("IN ZUGFeRD Ping");
            // The session getter sits inside the lambda, so every retry reads the property again
            // and may re-run Init. A NoAccessException from the getter is not a TimeoutException,
            // so it is not retried.
            var res = await RetryOnTimeout(() => session.PingServer(), 3);
            Trace.TraceInformation("OUT ZUGFeRD Ping");
            return res;
        }

        public static async Task<bool> PingEeisi()
        {
            Trace.TraceInformation("IN ZUGFeRD Ping");
            var res = await RetryOnTimeout(() => session.PingEeisi(), 3);
            Trace.TraceInformation("OUT ZUGFeRD Ping");
            return res;
        }

        public static async Task<byte[]> GetPreview(byte[] xml)
        {
            Trace.TraceInformation("IN ZUGFeRD Ping");
            var res = await RetryOnTimeout(() => session.Xml2PreviewHtml(xml), 3);
            Trace.TraceInformation("OUT ZUGFeRD Ping");
            return res;
        }

        public static async Task<byte[]> GetUnifiedXml(byte[] xml)
        {
            Trace.TraceInformation("IN ZUGFeRD Ping");
            var res = await RetryOnTimeout(() => session.Xml2UnifiedXml(xml), 3);
            Trace.TraceInformation("OUT ZUGFeRD Ping");
            return res;
        }

        public static async Task<byte[]> GetUblXml(byte[] xml)
        {
            Trace.TraceInformation("IN ZUGFeRD Ping");
            var res = await RetryOnTimeout(() => session.Cii2Ubl(xml), 3);
            Trace.TraceInformation("OUT ZUGFeRD Ping");
            return res;
        }

        public static async Task<ImportResponse> ValidateXml(byte[] xml, bool outgoing = false, DateTime? date = default, bool returnPreviewPDF=false)
        {
            Trace.TraceInformation("IN ZUGFeRD Validate XML {0}", outgoing ? "outgoing" : "incoming");
            var res = await RetryOnTimeout(() => session.ValidateXml(xml, outgoing, date, returnPreviewPDF), 3);
            Trace.TraceInformation("OUT ZUGFeRD Validate XML {0}", outgoing ? "outgoing" : "incoming");
            // Outgoing responses are returned as received. Incoming ones first go through
            // WaitAll(false).
            return outgoing ? res : res.WaitAll(false);
        }

        public static async Task<ImportResponse> ValidatePdf(byte[] pdf, bool outgoing = false, DateTime? date = default)
        {
            Trace.TraceInformation("IN ZUGFeRD Validate PDF {0}", outgoing ? "outgoing" : "incoming");
            var res = await RetryOnTimeout(() => session.ValidatePdf(pdf, outgoing, date), 3);
            Trace.TraceInformation("OUT ZUGFeRD Validate XML {0}", outgoing ? "outgoing" : "incoming");
            // PDF validation follows the same outgoing and incoming split as XML validation above.
            return outgoing ? res : res.WaitAll(false);
        }

        public static async Task<ImportResponse> ValidateStrictWithToken(byte[] xml, DateTime? date = default, bool returnPreviewPDF = false)
        {
            Trace.TraceInformation("IN ZUGFeRD Validate with Token");
            var res = await RetryOnTimeout(() => session.ValidateStrictWithToken(xml, date, returnPreviewPDF), 3);
            Trace.TraceInformation("IN ZUGFeRD Validate with Token");
            return res;
        }

        public static async Task<byte[]> EmbedXml(byte[] xml, byte[] pdf, String token, DateTime? date = default)
        {
            Trace.TraceInformation("IN ZUGFeRD Validate with Token");
            var res = await RetryOnTimeout(() => session.EmbedXml(xml, pdf, token, date), 3);
            Trace.TraceInformation("IN ZUGFeRD Validate with Token");
            return res;
        }

        /// <summary>
        /// Calls func up to tries times and returns the first result that completes. Only
        /// TimeoutException causes another attempt; any other exception propagates at once. For
        /// example, with tries = 3, two timeouts followed by a success return that success, while
        /// three timeouts throw the third TimeoutException. If tries is zero or negative, the loop
        /// never runs and lastEx is still null, so the throw raises a NullReferenceException.
        /// </summary>
        internal static async Task<RType> RetryOnTimeout<RType>(this Func<Task<RType>> func, Int32 tries = 3, String callInfo = null)
        {
            Exception lastEx = null;
            for (Int32 i = 0; i < tries; ++i)
            {
                try
                {
                    return await func();
                }
                catch (TimeoutException e)
                {
                    lastEx = e;
                    continue;
                }
            }
            // Reached only after every attempt has timed out; throws the timeout from the final
            // attempt.
            throw lastEx;
        }

        /// <summary>
        /// The caller's header callback runs first, and the bearer token is applied afterwards. A
        /// non-null token therefore replaces any Authorization header the callback set, while a
        /// null token leaves that header as it is.
        /// </summary>
        internal static void AddTokenAndCustomHeaders(this HttpRequestHeaders header, String bearerToken, Action<HttpRequestHeaders> addHeaders = null)
        {
            if (addHeaders != null)
                addHeaders(header);
            if (bearerToken != null)
                header.Authorization = new AuthenticationHeaderValue("Bearer", bearerToken);
        }
    }
}
