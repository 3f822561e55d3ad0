/*
 * Forwards each non-empty payload of an import response to a callback, tagged with a short type
 * string, and reads the token string out of the response's JSON token bytes.
 */
using System;
using Newtonsoft.Json;
using IxvoTia.OfficeKit.Plugin.Communication;
using OF.Zugferd.ZUGFeRD_Import;

namespace OF.Zugferd.ZUGFeRD_Import
{
    using IxvoTia.OfficeKit.Helpers;
    internal static class ImportResponseExtensions
    {
        /// <summary>
        /// Each tag is the first tuple item in SendFiles, naming which payload follows it.
        /// </summary>
        private const String pdf = "PDF";
        private const String unifiedXml = "uXML";
        private const String originalXml = "oXML";
        private const String html = "HTML";
        private const String json = "JSON";

        /// <summary>
        /// False for null and zero-length arrays alike.
        /// </summary>
        internal static bool HasContent(this byte[] content)
        {
            return content != null && content.Length != 0;
        }

        /// <summary>
        /// Sends in fixed order PDF, HTML, unified XML, original XML, JSON, skipping empty ones; a
        /// null response sends nothing, and Token, IsValidXRechnung and Messages are never sent.
        /// </summary>
        internal static void SendFiles(this ICallbackMessages<Tuple<String, byte[]>> cb,
            ImportResponse response)
        {
            if (response != null)
            {
                if (response.VisualPDF.HasContent())
                {
                    cb.SendMessage(new Tuple<String, byte[]>(pdf, response.VisualPDF));
                }
                if (response.VisualHTML.HasContent())
                {
                    cb.SendMessage(new  Tuple<String, byte[]>(html, response.VisualHTML));
                }
                if (response.UnifiedXml.HasContent())
                {
                    cb.SendMessage(new Tuple<String, byte[]>(unifiedXml, response.UnifiedXml));
                }
                if (response.OrigXml.HasContent())
                {
                    cb.SendMessage(new Tuple<String, byte[]>(originalXml, response.OrigXml));
                }
                if (response.Json.HasContent())
                {
                    cb.SendMessage(new Tuple<String, byte[]>(json, response.Json));
                }
            }
        }

        protected class TokenJson
        {
            /// <summary>
            /// Lowercase name matches the JSON key; a missing key leaves it null.
            /// </summary>
            public string token { get; set; } 
        }

        /// <summary>
        /// Null when there are no token bytes; otherwise the bytes become text and are parsed, so
        /// {"token":"abc"} yields "abc".
        /// </summary>
        internal static string GetToken(this ImportResponse self)
        {
            if(self == null || self.Token == null || self.Token.Length ==0)
            {
                return null;
            }
            return JsonConvert.DeserializeObject<TokenJson>(DebugHelpers.GetText(self.Token)).token;
        }
    }
}
