/*
 * Runs invoice validation and PDF embedding requests against a web service that uses bearer
 * tokens. Init posts client credentials and stores the access token and its expiry, so it must
 * succeed before any other call; IsValid checks both. Each public call works in the same way.
 * GetRequestUri builds the query, CreateContent owns the multipart body, and chained AddFile calls
 * append the file parts. The innermost handler then sends the request up to three times.
 * HandleResponse turns a zip or JSON error reply into an ImportResponse, while HandlePdfResponse
 * returns raw PDF bytes or throws.
 */
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Logon;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using static IxvoTia.OfficeKit.Logon.PrincipalAccess;

namespace OF.Zugferd.ZUGFeRD_Import
{
	internal class ImportSession
	{
		/// <summary>
		/// Describes one multipart part: the raw bytes, the file name sent with the part, its
		/// content type, and the form field name. Validation uses the field "file"; embedding sends
		/// both parts under "files".
		/// </summary>
		public struct fileData { public byte[] data; public string fileName; public string mime; public string name; public fileData(byte[] data, string fileName, string mime, string name) { this.data = data; this.fileName = fileName; this.mime = mime; this.name = name; } }

		#region Fields
		/// <summary>
		/// Set by Init and read again on every send attempt as the bearer header value. It is
		/// distinct from the token argument of EmbedXml, which travels in the query.
		/// </summary>
		string token;
		readonly string initPath;
		readonly string xmlPath;
		readonly string pdfPath;
		readonly string tokenPath;
		readonly string embedPath;

		const string cFileNameXml = "einvoice.xml";
		const string cFileNamePdf = "zugferd.pdf";
		const string cMimeXml = "application/xml";
		const string cMimePdf = "application/pdf";

		/// <summary>
		/// The number of send attempts made by HandleResponse and HandlePdfResponse before they
		/// give up.
		/// </summary>
		const int countOfTries = 3;

		/// <summary>
		/// The relative request paths are resolved against this client's BaseAddress in
		/// GetRequestUri.
		/// </summary>
		HttpClient httpClient = new HttpClient();
		/// <summary>
		/// MinValue keeps IsValid false until Init has stored a real expiry.
		/// </summary>
		DateTime validUntil = DateTime.MinValue;
		#endregion

		/// <summary>
		/// The paths are relative to baseAddress. The token parameter here is the path of the token
		/// validation endpoint, not a bearer token.
		/// </summary>
		public ImportSession(Uri baseAddress, string init, string xml, string pdf, string token, string embed)
		{
			httpClient.BaseAddress = baseAddress;
			initPath = init;
			xmlPath = xml;
			pdfPath = pdf;
			tokenPath = token;
			embedPath = embed;
		}

		/// <summary>
		/// On a failure status the error is traced and EnsureSuccessStatusCode then throws, so the
		/// method either returns true or throws. The expiry is local time plus expires_in; for
		/// example, 300 gives five minutes from now.
		/// </summary>
		public async Task<bool> Init()
		{
			Trace.TraceInformation("IN ZUGFeRD Validation INIT Connection");
			var content = new FormUrlEncodedContent(new[]
			{
				new KeyValuePair<string, string>("grant_type", "client_credentials"),
				new KeyValuePair<string, string>("client_id", "desktop"),
				new KeyValuePair<string, string>("client_secret", "<client-secret>"),
			});
			var init = await httpClient.PostAsync(initPath, content);
			if (init.IsSuccessStatusCode == false)
			{
				Trace.TraceError("#FAILED ZUGFeRD Validation INIT Connection");
			}

			init.EnsureSuccessStatusCode();
			var o = JsonConvert.DeserializeObject<JObject>(await init.Content.ReadAsStringAsync());
			token = o["access_token"].ToString();
			validUntil = DateTime.Now.AddSeconds((int)o["expires_in"]);
			Trace.TraceInformation("OUT ZUGFeRD Validation INIT Connection");
			return true;
		}

		/// <summary>
		/// Sends the XML as a single part to xmlPath. The outgoing flag selects the direction query
		/// value "out" or "in".
		/// </summary>
		internal async Task<ImportResponse> ValidateXml(byte[] xml, bool outgoing = false, DateTime? date = default)
		{
			DebugLogCall(nameof(ValidateXml), xml, outgoing, date);
			return await Validate(xmlPath, outgoing, date, (u, c) =>
				AddFile(u, c, new fileData(xml, cFileNameXml, cMimeXml, "file"), HandleResponse));
		}
		/// <summary>
		/// Works like ValidateXml, but sends the bytes as a PDF part to pdfPath.
		/// </summary>
		internal async Task<ImportResponse> ValidatePdf(byte[] pdf, bool outgoing = false, DateTime? date = default)
		{
			DebugLogCall(nameof(ValidatePdf), pdf, outgoing, date);
			return await Validate(pdfPath, outgoing, date, (u1, c1) =>
				AddFile(u1, c1, new fileData(pdf, cFileNamePdf, cMimePdf, "file"), HandleResponse));
		}
		/// <summary>
		/// Always validates with the outgoing direction against tokenPath.
		/// </summary>
		internal async Task<ImportResponse> ValidateStrictWithToken(byte[] xml, DateTime? date = default)
		{
			DebugLogCall(nameof(ValidateStrictWithToken), xml, date);
			return await Validate(tokenPath, true, date, (u, c) =>
				AddFile(u, c, new fileData(xml, cFileNameXml, cMimeXml, "file"), HandleResponse));
		}

		/// <summary>
		/// The nested handlers add the XML part first and then the PDF part, after which
		/// HandlePdfResponse sends both. The token argument goes into the query, while
		/// authorization still uses the session token.
		/// </summary>
		internal async Task<byte[]> EmbedXml(byte[] xml, byte[] pdf, string token, DateTime? date = default)
		{
			DebugLogCall(nameof(EmbedXml), xml, pdf, token, date);
			return await CallEmbed(embedPath,token, true, date, (u, c) =>
				AddFile(u, c, new fileData(xml, cFileNameXml, cMimeXml, "files"), (u1, c1) =>
					AddFile(u1, c1, new fileData(pdf, cFileNamePdf, cMimePdf, "files"), HandlePdfResponse)));
		}

		/// <summary>
		/// Runs only when debugging is enabled. It logs a header object (call name, base URL,
		/// session validity) followed by all call arguments, including raw byte arrays.
		/// </summary>
		private void DebugLogCall(string name, params object[] objects)
		{
			if (ZUGFeRD_PrintAdapter.ShouldDebug())
				IxvoTia.OfficeKit.ErrorHandling.ErrorHandler.WriteJsonFileToLog(
					"ZUGFeRD-API-Call-" + name, new object[] {
						new { name, url = httpClient.BaseAddress.ToString(), IsValid } }
					.Concat(objects).ToArray()
				);
		}

		#region Calls

		/// <summary>
		/// Resolves uri against BaseAddress using standard Uri rules, so a base without a trailing
		/// slash loses its last segment. The optional handler runs first, so keys set later
		/// (licenseId, validateForDate, direction) overwrite any of the same name.
		/// </summary>
		internal Uri GetRequestUri(string uri, bool outgoing, DateTime? date, Action<NameValueCollection> attachQueryiesHandler = default)
		{
			if (Uri.TryCreate(httpClient.BaseAddress, uri, out var requesturi) == false)
				throw new InvalidProgramException("invalid service address");
			var builder = new UriBuilder(requesturi);
			var query = HttpUtility.ParseQueryString(builder.Query);
			attachQueryiesHandler?.Invoke(query);
			// When LicenseInfos is null the value is "NoRefNr". When the list exists but has no
			// matching key, FirstOrDefault yields null and licenseId is left out of the query.
			var lId = LicenseInfos != null ? LicenseInfos.Where(a=> a.Key == "Personen Referenz").Select(a => a.Value as string).FirstOrDefault() : "NoRefNr";
			if (!String.IsNullOrWhiteSpace(lId))
				query["licenseId"] = lId;
			if (date.HasValue)
				query["validateForDate"] = date.Value.ToString("yyyy-MM-dd");
			query["direction"] = outgoing ? "out" : "in";
			builder.Query = query.ToString();
			requesturi = builder.Uri;
			return requesturi;
		}

		/// <summary>
		/// The URI is computed once, so every retry posts to the same address.
		/// </summary>
		internal async Task<ImportResponse> Validate(string uri, bool outgoing, DateTime? date, Func<Uri, MultipartFormDataContent, Task<ImportResponse>> contentHandler)
		{
			var requesturi = GetRequestUri(uri, outgoing, date);
			return await CreateContent(async (c) => await contentHandler(requesturi, c));
		}

		/// <summary>
		/// Adds the caller's token as the "token" query parameter before the shared query keys are
		/// set.
		/// </summary>
		internal async Task<byte[]> CallEmbed(string uri, string token, bool outgoing, DateTime? date, Func<Uri, MultipartFormDataContent, Task<byte[]>> contentHandler)
		{
			var requesturi = GetRequestUri(uri, outgoing, date, (query)=> query["token"] = token);
			return await CreateContent(async (c) => await contentHandler(requesturi, c));
		}

		/// <summary>
		/// The multipart content is disposed only after the awaited handler finishes, so the whole
		/// chain, including all sends, must complete inside the handler.
		/// </summary>
		public async Task<TResult> CreateContent<TResult>(Func<MultipartFormDataContent, Task<TResult>> handler)
		{
			using var content = new MultipartFormDataContent();
			return await handler(content);
		}

		/// <summary>
		/// The stream over the file bytes lives until the handler's task completes. Each AddFile
		/// adds its part and passes control to the next handler, and only the innermost handler
		/// sends.
		/// </summary>
		public async Task<TResult> AddFile<TResult>(Uri u, MultipartFormDataContent content, 
			fileData fileInfo, Func<Uri, MultipartFormDataContent, Task<TResult>> handler)
		{
			using var file = new MemoryStream(fileInfo.data);
			var fileContent = new StreamContent(file);
			fileContent.Headers.ContentType = new MediaTypeHeaderValue(fileInfo.mime);
			content.Add(fileContent, fileInfo.name,fileInfo.fileName);
			return await handler(u, content);
		}

		/// <summary>
		/// Only exceptions lead to another try. A success reply, or a failure reply whose JSON
		/// parses, returns at once. A missing "errors" array makes Select throw, which sends
		/// control into the catch block.
		/// </summary>
		public async Task<ImportResponse> HandleResponse(Uri uri, MultipartFormDataContent content)
		{
			var code = "";
			var responseBody = "";
			var exceptions = new List<Exception>();
			// The request disposes the content it sent, so a further try sends a copy of the body
			// that is read here, before the first try.
			var body = await content.ReadAsByteArrayAsync();
			for (var i = 0; i < countOfTries; i++)
			{
				// The token is read again on each try, so a token renewed meanwhile gets used.
				var request = new HttpRequestMessage(HttpMethod.Post, uri) 
				{ 
					Content = i == 0 ? (HttpContent)content : new ByteArrayContent(body)
				};
				request.Content.Headers.ContentType = content.Headers.ContentType;
				request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
				using var response = await httpClient.SendAsync(request);
				try
				{
					if (response.IsSuccessStatusCode)
					{
						// The reply is read as a zip. Wanted names that are absent become null
						// properties of the result.
						var files = (await response.Content.ReadAsByteArrayAsync()).ExtractFilesFromZipStream("invoice.html", "invoice.pdf", "invoice.xml", "factur-x.xml", "info.json", "token.json");
						var filesInfo = new ImportResponse
						{
							VisualPDF = files.TryGetValue("invoice.pdf", out var d) ? d : default,
							VisualHTML = files.TryGetValue("invoice.html", out var html) ? html : default,
							UnifiedXml = files.TryGetValue("invoice.xml", out var unifiedXml) ? unifiedXml : default,
							OrigXml = files.TryGetValue("factur-x.xml", out var origXml) ? origXml : default,
							Json = files.TryGetValue("info.json", out var json) ? json : default,
							Token = files.TryGetValue("token.json", out var token) ? token : default
						};
						Trace.TraceInformation("ZUGFeRD Validation success -> json: {0}", json != null ? IxvoTia.OfficeKit.Helpers.DebugHelpers.GetText(json) : "NULL");
						return filesInfo;
					}
					responseBody = await response.Content.ReadAsStringAsync();
					var obj = JsonConvert.DeserializeObject<JObject>(responseBody);
					// Messages are ordered as errors, schematron errors, warnings, then schematron
					// warnings. Schematron entries take their "text" field, and each message gets
					// a severity prefix.
					var result = new ImportResponse
					{
						Json = IxvoTia.OfficeKit.Helpers.DebugHelpers.GetBytes(responseBody),
						Messages = obj.GetValue("errors").Select(t => t.Value<string>()).Select(t => $"[Fehler] - {t}")
							.Concat((obj.GetValue("schematronErrors")?.Select(t => t["text"].Value<string>()).ToArray() ?? Array.Empty<string>()).Select(t => $"[Fehler] - {t}"))
							.Concat((obj.GetValue("warnings")?.Select(t => t.Value<string>()) ?? Array.Empty<string>()).Select(t => $"[Hinweis] - {t}"))
							.Concat((obj.GetValue("schematronWarnings")?.Select(t => t["text"].Value<string>()).ToArray() ?? Array.Empty<string>()).Select(t => $"[Hinweis] - {t}")).ToArray()
					};
					Trace.TraceInformation("ZUGFeRD Validation failed -> json: {0}", result.Json != null ? IxvoTia.OfficeKit.Helpers.DebugHelpers.GetText(result.Json) : "NULL");
					return result;
				}
				catch (Exception e)
				{
					exceptions.Add(e);
					var info = ErrorHandler.GetDebugInfo(e);
					// With a success status the exception came from reading the reply, so a fixed
					// text is used instead of the reason phrase, and the media type is recorded
					// instead of the body.
					code = response.IsSuccessStatusCode ? "Unerwartete Antwort vom Webservice:" : response.ReasonPhrase;
					responseBody = response.IsSuccessStatusCode ? response.Content.Headers.ContentType?.MediaType : await response.Content.ReadAsStringAsync();
					e.Data["reason"] = code;
					e.Data["body"] = responseBody;
					e.Data["try"] = i;
					e.Data["uri"] = uri;
					Trace.TraceError("ZUGFeRD Validation try {1} at: {0}", uri, i);
					Trace.TraceError("Fehler beim Aufruf: {0} -> '{1}'", code, responseBody);
					Trace.TraceError(info);
					// An expired or missing token ends the tries at once, wrapping the current
					// exception.
					if (IsValid == false)
						throw new TimeoutException("Session timeout des Validierungsservices: \r\nErneuern nach 3 Versuchen gescheitert. \r\n\r\nVersuchen Sie es später erneut.",e);
				}
			}
			// This is reached only when every try threw. The messages carry the last code and
			// body.
			return new ImportResponse { Messages = new[] {$"Fehler beim Aufruf: {code}", responseBody } };
		}

		/// <summary>
		/// Only a success status with media type application/pdf returns bytes; any other reply
		/// throws into the catch block. After three failures all collected exceptions are thrown
		/// together.
		/// </summary>
		public async Task<byte[]> HandlePdfResponse(Uri uri, MultipartFormDataContent content)
		{
			var code = "";
			var body = "";
			var exceptions = new List<Exception>();
			// As in HandleResponse, a further try sends a copy of the body read before the first.
			var sent = await content.ReadAsByteArrayAsync();
			for (var i = 0; i < countOfTries; i++)
			{
				var request = new HttpRequestMessage(HttpMethod.Post, uri) { Content = i == 0 ? (HttpContent)content : new ByteArrayContent(sent) };
				request.Content.Headers.ContentType = content.Headers.ContentType;
				request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
				using var response = await httpClient.SendAsync(request);
				try
				{
					if (response.IsSuccessStatusCode && response.Content.Headers.ContentType?.MediaType == cMimePdf)
					{
						return await response.Content.ReadAsByteArrayAsync();
					}
					throw new Exception("Not a valid PDF!");
				}
				catch (Exception e)
				{
					exceptions.Add(e);
					var info  = ErrorHandler.GetDebugInfo(e);
					code = response.IsSuccessStatusCode ? "Unerwartete Antwort vom Webservice:" : response.ReasonPhrase;
					body = response.IsSuccessStatusCode ? response.Content.Headers.ContentType?.MediaType : await response.Content.ReadAsStringAsync();
					e.Data["reason"] = code;
					e.Data["body"] = body;
					e.Data["try"] = i;
					e.Data["uri"] = uri;
					Trace.TraceError("ZUGFeRD PDF-Erzeugung try {1} at: {0}", uri, i);
					Trace.TraceError("Fehler beim Aufruf: {0} -> '{1}'", code, body);
					Trace.TraceError(info);
					if (IsValid == false)
						throw new TimeoutException("Session timeout des ZUGFeRD-PDF-Erzeugungsservices: \r\nErneuern nach 3 Versuchen gescheitert. \r\n\r\nVersuchen Sie es später erneut.", e);
				}
			}
			throw new ExceptionsException("PDF-Erzeugung trotz 3 Versuchen fehlgeschlagen", exceptions.ToArray());
		}

		/// <summary>
		/// True only when a token is present and the local time is before the expiry that Init set.
		/// </summary>
		public bool IsValid => !String.IsNullOrEmpty(token) && DateTime.Now < validUntil;
		#endregion
	}
}
