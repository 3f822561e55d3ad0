/*
 * Wraps a remote e-invoice web service behind async methods that validate XML or PDF invoices,
 * extract the XML embedded in a PDF, convert CII or UBL into other syntaxes, render HTML or PDF
 * previews and embed XML into a PDF. Except for Init, every request goes through Call, which
 * builds the URI with license and direction query values and lets CreateContent create and later
 * dispose a multipart body. That body is passed down a chain of handlers: AddFile or
 * AddFileAsString add parts, and the last handler sends the request. Validation replies are parsed
 * by HandleResponse, which tries up to countOfTries times; file-like replies go through
 * HandleFileResponse, which sends once and checks the media type. When an auth path is configured,
 * Init should run first, because the token and expiry it stores go to the header helper and decide
 * through IsValid whether a failure aborts with a TimeoutException.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.Design.Serialization;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Web.UI;

namespace OF.Zugferd.Mustang
{
	using System.Diagnostics;
	using System.IO;
	using System.Xml.Linq;
	using IxvoTia.OfficeKit;
	using IxvoTia.OfficeKit.Logon;
	using IxvoTia.OfficeKit.ErrorHandling;
	using IxvoTia.OfficeKit.Security;
	using IxvoTia.OfficeKit.Helpers;
	using Newtonsoft.Json.Linq;
	using OF.Zugferd;
	using OF.Zugferd.ZUGFeRD_Import;
	using ImportResponse = OF.Zugferd.ImportResponse;
	using System.Text;
	using System.Web;

	/// <summary>
	/// One instance holds one HttpClient and one token, so every call made through it shares the
	/// base address and the session expiry.
	/// </summary>
	internal class ImportSession
	{
		/// <summary>
		/// Bearer value set by Init; it stays null when no auth path is configured, which keeps
		/// IsValid false.
		/// </summary>
		private string token;
		/// <summary>
		/// Expiry computed by Init from expires_in; MinValue until then, so IsValid is false before
		/// Init has run.
		/// </summary>
		private DateTime validUntil = DateTime.MinValue;
		/// <summary>
		/// Endpoint paths, each appended to the base address by GetUri; a null initPath turns
		/// authentication off in Init.
		/// </summary>
		private readonly string initPath;
		private readonly string xmlPath;
		private readonly string pdfPath;
		private readonly string embedPath;
		private readonly string previewPath;
		private readonly string previewPdfPath;
		private readonly string extractPath;
		private readonly string unifiedPath;
		private const string cFileNameXml = "einvoice.xml";
		private const string cFileNamePdf = "zugferd.pdf";
		private const string cMimeXml = "text/xml";
		private const string cMimePdf = "application/pdf";
		/// <summary>
		/// Used as the loop bound in HandleResponse and as the count passed to RetryOnTimeout and
		/// to the log writers.
		/// </summary>
		private const int countOfTries = 3;//max anzahl von versuchen einen Aufruf ausführen
		private HttpClient httpClient = new HttpClient();

		/// <summary>
		/// Arguments are the base address followed by the paths for auth, XML validation, PDF
		/// validation, embedding, HTML preview, PDF preview, extraction and conversion, in that
		/// order.
		/// </summary>
		public ImportSession(Uri baseAddress, string init, string xml, string pdf, string embed, string preview, string previewPdf, string extract, string unified)
		{
			this.httpClient.BaseAddress = baseAddress;
			this.initPath = init;
			this.xmlPath = xml;
			this.pdfPath = pdf;
			this.embedPath = embed;
			this.previewPath = preview;
			this.previewPdfPath = previewPdf;
			this.extractPath = extract;
			this.unifiedPath = unified;
		}

		/// <summary>
		/// Returns true or throws; it never returns false.
		/// </summary>
		public async Task<bool> Init()
		{
			Trace.TraceInformation("IN ZUGFeRD Validation INIT Connection");
			if (this.initPath == null)
			{
				Trace.TraceInformation("ZUGFeRD Validation INIT; no Authentification configured.");
				this.token = null;
				// MaxValue expiry with a null token still leaves IsValid false, because IsValid
				// also needs a non-empty token.
				this.validUntil = DateTime.MaxValue;
				return true;
			}
			var user = OfficeKitConsts.MUSTANG_user;
			var pwd = OfficeKitConsts.MUSTANG_pwd;
			// OAuth client-credentials form built from the configured user and password constants.
			var content = new FormUrlEncodedContent(new[]
			{
				new KeyValuePair<string, string>("grant_type", "client_credentials"),
				new KeyValuePair<string, string>("client_id", user),
				new KeyValuePair<string, string>("client_secret", pwd)
			});
			var requestUri = GetUri(this.httpClient.BaseAddress, this.initPath);
			using (var request = new HttpRequestMessage(HttpMethod.Post, requestUri))
			{
				request.Content = content;
				using (var response = await this.httpClient.PostAsync(requestUri, content))
				{
					if (!response.IsSuccessStatusCode)
						Trace.TraceError("#FAILED ZUGFeRD Validation INIT Connection");
					// A non-success status throws HttpRequestException here, after the error is
					// traced.
					response.EnsureSuccessStatusCode();
					var responseString = await response.Content.ReadAsStringAsync();
					var obj = Newtonsoft.Json.JsonConvert.DeserializeObject<JObject>(responseString);
					this.token = obj["access_token"].ToString();
					// expires_in is read as seconds, e.g. 300 puts validUntil five minutes after
					// this moment.
					this.validUntil = DateTime.Now.AddSeconds((int)obj["expires_in"]);
				}
			}
			Trace.TraceInformation("OUT ZUGFeRD Validation INIT Connection");
			return true;
		}

		private static Uri GetUri(Uri baseUri, string portAndRelUri)
		{
			return new Uri(baseUri.AbsoluteUri.Substring(0, baseUri.AbsoluteUri.Length - 1) + portAndRelUri);
		}


		internal async Task<bool> PingServer()
		{
			// Sent as a GET without body, so HandleResponse skips XML parsing and returns the
			// plain reply text in XmlValidationResult.
			var response = await this.Validate<MultipartContent>(OfficeKitConsts.MUSTANG_api + "/ping",
				true, null,
				(u, c, h) => this.HandleResponse(HttpMethod.Get, u, c, h));
			// True only for a successful text/plain reply whose text is "pong", ignoring case.
			return response != null && response.XmlValidationResult != null && string.Equals(DebugHelpers.GetText(response.XmlValidationResult), "pong", StringComparison.OrdinalIgnoreCase);
		}

		internal async Task<bool> PingEeisi()
		{
			var response = await this.Validate<MultipartContent>(OfficeKitConsts.Eigor_api + "/ping",
				true, null,
				(u, c, h) => this.HandleResponse(HttpMethod.Get, u, c, h));
			return response != null && response.XmlValidationResult != null && string.Equals(DebugHelpers.GetText(response.XmlValidationResult), "pong", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Validates the XML as a multipart upload, then queues the unified-XML conversion and the
		/// HTML preview (and the PDF preview if asked) on the response through AddTask.
		/// </summary>
		internal async Task<ImportResponse> ValidateXml(byte[] xml, bool outgoing = false, DateTime? date = null, bool returnPreviewPDF = false)
		{
			var result = await this.Validate<MultipartFormDataContent>(this.xmlPath,
				outgoing, date,
				(u, c, h) => this.AddFile(u, c,
				new fileData(xml, cFileNameXml, cMimeXml, "file"), this.HandleResponse, h),
				header => header.Accept.Add(new MediaTypeWithQualityHeaderValue("*/*")));
			// OrigXml is set here because the queued tasks and callers work from it, not from the
			// upload.
			result.OrigXml = xml;

			result.AddTask(r =>
				r.UnifiedXml = ImportFacade.RetryOnTimeout(async () => await this.Xml2UnifiedXml(xml), countOfTries).Result)
				.AddTask(r =>
				r.VisualHTML = ImportFacade.RetryOnTimeout(async () => await this.Xml2PreviewHtml(xml), countOfTries).Result);

			if (returnPreviewPDF) {
				result.AddTask(r => r.VisualPDF = ImportFacade.RetryOnTimeout(async () => await this.Xml2PreviewPdf(xml), countOfTries).Result);
			}
			return result;
		}

		/// <summary>
		/// Validates the PDF, then extracts its embedded XML and queues the same conversions as
		/// ValidateXml on that XML.
		/// </summary>
		internal async Task<ImportResponse> ValidatePdf(byte[] pdf, bool outgoing = false, DateTime? date = null)
		{
			var response = await this.Validate<MultipartFormDataContent>(this.pdfPath,
				outgoing, date,
				(u1, c1, h1) => this.AddFile(u1, c1, new fileData(pdf, cFileNamePdf, cMimePdf, "file"), this.HandleResponse, h1),
				header => header.Accept.Add(new MediaTypeWithQualityHeaderValue("*/*")));

			// Local function so both branches below run the same extraction and task queuing.
			async Task GetRestData()
			{
				var xml = await this.GetXml(pdf);
				response.OrigXml = xml;
				response.AddTask(r =>
					r.UnifiedXml = ImportFacade.RetryOnTimeout(async () => await this.Xml2UnifiedXml(xml), countOfTries, "ValidatePdf->Xml2UnifiedXml").Result)
					.AddTask(r =>
					r.VisualHTML = ImportFacade.RetryOnTimeout(async () => await this.Xml2PreviewHtml(xml), countOfTries, "ValidatePdf->Xml2PreviewHtml").Result);
			}

			// For a valid or undecided result (IsValid true or null) any extraction error
			// propagates to the caller.
			if (response.IsValid != false)
			{
				await GetRestData();
			}
			else
			{
				// For an invalid result, a failed extraction must not hide the validation
				// messages, so it is logged and added as a message instead.
				try
				{
					await GetRestData();
				}
				catch (Exception ex)
				{
					response.Messages = response.Messages.Append("Das Extrahieren der E-Rechnungsdaten oder das Verarbeiten des dieser Daten ist nicht möglich.").ToArray();
					ErrorHandler.WriteMessageFileToLog("ZUGFeRD-ValidatePDF.err", 
						string.Format("Das Extrahieren der E-Rechnungsdaten oder das Verarbeiten des dieser Daten ist nicht möglich.{0}{0}{1}{0}{0}Validierungsnachrichten:{0}{2}",
						Environment.NewLine, ErrorHandler.GetDebugInfo(ex), string.Join(Environment.NewLine, response.Messages)), countOfTries);
				}
				// The dumps below read fields that the queued tasks set, so WaitAll comes first.
				response.WaitAll(false);
				if(response.OrigXml != null)
				{
					ErrorHandler.WriteBytesFileToLog("ZUGFeRD-ValidatePDF.failed.einvoice.xml", response.OrigXml, countOfTries);
				}
				if (response.VisualHTML != null)
				{
					ErrorHandler.WriteBytesFileToLog("ZUGFeRD-ValidatePDF.failed.visualized.html", response.VisualHTML, countOfTries);
				}
				if(response.XmlValidationResult != null)
				{
					ErrorHandler.WriteBytesFileToLog("ZUGFeRD-ValidatePDF.failed.validation.xml", response.XmlValidationResult, countOfTries);
				}
			}
			return response;
		}

		/// <summary>
		/// Validates as outgoing and stores the Base64 hash of the XML as Token, which EmbedXml
		/// later checks.
		/// </summary>
		internal async Task<ImportResponse> ValidateStrictWithToken(byte[] xml, DateTime? date = null, bool returnPreviewPDF = false)
		{
			var response = await ValidateXml(xml, true, date, returnPreviewPDF);
			response.Token = DebugHelpers.GetBytes(GetToken(xml, date));
			return response;
		}

		internal async Task<byte[]> EmbedXml(byte[] xml, byte[] pdf, string token, DateTime? date = null)
		{
			// The token must be the hash of exactly these XML bytes, so XML changed after
			// ValidateStrictWithToken is rejected.
			if (!this.GetToken(xml, date).Equals(token))
				throw new InvalidDataException("Daten und Validierungstoken stimmen nicht überein!");

			// The handlers nest: AddFileAsString adds the XML as a text part named XML, AddFile
			// then adds the PDF as part file, and HandlePdfResponse sends both.
			return await this.CallEmbed<MultipartFormDataContent>(this.embedPath, token,
				true, date,
				(u, c, h) => this.AddFileAsString(u, c,
				new fileData(xml, cFileNameXml, cMimeXml, "XML"), (u1, c1, h1) => this.AddFile(u1, c1,
				new fileData(pdf, cFileNamePdf, cMimePdf, "file"), this.HandlePdfResponse, h1), null));
		}

		/// <summary>
		/// Extraction posts the PDF and accepts an XML or plain-text reply; a reply without media
		/// type gives null.
		/// </summary>
		internal async Task<byte[]> GetXml(byte[] pdf)
		{
			var xml = await this.Call<byte[], MultipartFormDataContent>(this.extractPath, false, null, (u, c, h) => this.AddFile(u, c, new fileData(pdf, cFileNamePdf, cMimePdf, "file"),
				this.HandleXmlResponse, h), header => header.Accept.Add(new MediaTypeWithQualityHeaderValue("*/*")));
			// Null here means the service answered without content type, which is treated as a PDF
			// without embedded invoice.
			if (xml == null)
				throw new FileNotFoundException("Das PDF enthält keine eingebette E-Rechnung: Keine Xml-Daten gefunden.");
			return xml;
		}

		internal async Task<byte[]> Pdf2UnifiedXml(byte[] pdf)
		{
			var xml = await this.GetXml(pdf);
			return await this.Xml2UnifiedXml(xml);
		}

		/// <summary>
		/// Detects the syntax of the XML and asks the service to convert it into the xmlcen form.
		/// </summary>
		internal async Task<byte[]> Xml2UnifiedXml(byte[] xml)
		{
			string xmlSyntax = null;
			using (var ms = new MemoryStream(xml))
            {
				var xmlDocType = ms.DetectEInvoiceFormat();
				if (xmlDocType == EInvoiceFormat.Unknown)
				{
					throw new InvalidDataException("Dies ist weder ein cii oder ubl E-Rechnungsformat!");
				}
				// The enum name lowercased becomes the sourceFormat value, e.g. CII becomes "cii".
				xmlSyntax = xmlDocType.ToString().ToLower();
			}
			var xml_in = DebugHelpers.GetText(xml);//sucks a lot, but need to copy the string, cause it will be deleted before asynch method executed
			// The XML goes as an application/xml string body through HandleEigorResponse, which
			// retries once with normalized XML.
			return await Call<byte[], MultipartFormDataContent>(this.unifiedPath, false, null, (u, c, h) => this.HandleEigorResponse(u, xml_in, h),
				 header => header.Accept.Add(new MediaTypeWithQualityHeaderValue("*/*")),
				 query => { query.Add("sourceFormat", xmlSyntax); query.Add("destFormat", "xmlcen"); });
		}

		/// <summary>
		/// Converts CII to UBL through the same conversion endpoint; input already in UBL comes
		/// back unchanged and any other format throws.
		/// </summary>
		internal async Task<byte[]> Cii2Ubl(byte[] xml)
        {
			using (var ms = new MemoryStream(xml))
			{
				var xmlDocType = ms.DetectEInvoiceFormat();
				if (xmlDocType != EInvoiceFormat.CII)
				{
					if (xmlDocType == EInvoiceFormat.UBL)
					{
						return xml;
					}
					else
					{
						throw new InvalidDataException("Dies ist kein ein cii E-Rechnungsformat!");
					}
				}
			}
			var xml_in = DebugHelpers.GetText(xml);//sucks a lot, but need to copy the string, cause it will be deleted before asynch method executed
			return await Call<byte[], MultipartFormDataContent>(this.unifiedPath, false, null,
				(u, c, h) => this.HandleEigorResponse(u, xml_in, h), header => header.Accept.Add(new MediaTypeWithQualityHeaderValue("*/*")),
				query => { query.Add("sourceFormat", "cii"); query.Add("destFormat", "ubl"); }
			);
		}

		internal async Task<byte[]> Pdf2PreviewHtml(byte[] pdf)
		{
			var xml = await this.GetXml(pdf);
			return await this.Xml2PreviewHtml(xml);
		}

		/// <summary>
		/// Requests a German HTML rendering of the XML; HandleHtmlResponse accepts HTML or
		/// plain-text replies.
		/// </summary>
		internal async Task<byte[]> Xml2PreviewHtml(byte[] xml)
		{
			return await this.Call<byte[], MultipartFormDataContent>(this.previewPath, false, null,
				(u, c, h) => this.AddFile(u, c, new fileData(xml, cFileNameXml, cMimeXml, "file"), this.HandleHtmlResponse, h),
				header => header.Accept.Add(new MediaTypeWithQualityHeaderValue("*/*")),
				query => query.Add("language", "DE"));
		}

		/// <summary>
		/// Requests a German PDF rendering of the XML; the reply may be application/pdf or
		/// application/octet-stream.
		/// </summary>
		internal async Task<byte[]> Xml2PreviewPdf(byte[] xml)
		{
			return await this.Call<byte[], MultipartFormDataContent>(this.previewPdfPath, false, null,
				(u, c, h) => this.AddFile(u, c, new fileData(xml, cFileNameXml, cMimeXml, "file"), this.HandlePdfResponse, h),
				header => header.Accept.Add(new MediaTypeWithQualityHeaderValue("*/*")),
				query => query.Add("language", "DE"));
		}

		/// <summary>
		/// Base64 of the SHA hash of the bytes, so equal bytes give equal tokens.
		/// </summary>
		private string GetToken(byte[] xml, DateTime? date)
		{
			return Convert.ToBase64String(CryptingHelpers.CreateSHAHash(xml));
		}

        /// <summary>
        /// Builds the final URI from base and path, applies the caller's query values first and
        /// then sets licenseId and direction, which overwrite the same keys.
        /// </summary>
        internal Uri GetRequestUri(string uri, bool outgoing, DateTime? date, Action<NameValueCollection> attachQueryiesHandler = null)
		{
			var requestUriBuilder = new UriBuilder(GetUri(this.httpClient.BaseAddress, uri));
			var query = HttpUtility.ParseQueryString(requestUriBuilder.Query);
			if (attachQueryiesHandler != null)
			{
				attachQueryiesHandler(query);
			}
			// Without license infos the fixed "NoRefNr" is sent; with infos but no matching key
			// the value is null and licenseId is left out.
			var refnr = PrincipalAccess.LicenseInfos != null
				? PrincipalAccess.LicenseInfos.Where(a => a.Key == "Personen Referenz").Select(a => a.Value as string).FirstOrDefault()
				: "NoRefNr";
			if (!string.IsNullOrWhiteSpace(refnr))
			{
				query["licenseId"] = refnr;
			}
			query["direction"] = outgoing ? "out" : "in";
			// ToString of the collection from ParseQueryString gives a URL-encoded query string.
			requestUriBuilder.Query = query.ToString();
			return requestUriBuilder.Uri;
		}

        internal async Task<ImportResponse> Validate<mc>(string uri, bool outgoing, DateTime? date,
			Func<Uri, mc, Action<HttpRequestHeaders>, Task<ImportResponse>> contentHandler,
			Action<HttpRequestHeaders> addHeaders = null) where mc : MultipartContent, new()
		{
			// Every validation call asks the service to report notices as well. A failed call
			// (HandleResponse gives null) becomes an invalid response with a message.
			return await this.Call<ImportResponse, mc>(uri, outgoing, date, contentHandler,
				addHeaders, q => q["ignoreNotices"] = "false")
				?? new ImportResponse { IsValid = false, Messages = new string[] { "Fehler beim Aufruf des Validierungsservices." } };
		}

		/// <summary>
		/// Resolves the URI once and runs the handler chain inside CreateContent, so the body is
		/// disposed after the reply has been handled.
		/// </summary>
		internal async Task<T> Call<T, mc>(string uri, bool outgoing, DateTime? date,
			Func<Uri, mc, Action<HttpRequestHeaders>, Task<T>> contentHandler,
			Action<HttpRequestHeaders> addHeaders = null, Action<NameValueCollection> addQueries = null)
			where mc : MultipartContent, new()
		{
			var requesturi = this.GetRequestUri(uri, outgoing, date, addQueries);
			return await this.CreateContent<mc, T>(async (mc c) => await contentHandler(requesturi, c, addHeaders));
		}

		internal async Task<byte[]> CallEmbed<mc>(string uri,
			string token, bool outgoing, DateTime? date,
			Func<Uri, mc, Action<HttpRequestHeaders>, Task<byte[]>> contentHandler,
			Action<HttpRequestHeaders> addHeaders = null) where mc : MultipartContent, new()
		{
			// Passes the fixed format, version and profile query values to the embedding endpoint.
			return await this.Call(uri, outgoing, date, contentHandler, addHeaders,
				query =>
				{
					//Convert XRechnung to format zugferd2.x to simply add pdf to it.
					query["format"] = "fx"; query["version"] = "2"; query["profile"] = "EN16931"; });
		}

		/// <summary>
		/// Disposes the body in finally, so it is released even when the handler throws.
		/// </summary>
		public async Task<T> CreateContent<mc, T>(Func<mc, Task<T>> handler) where mc : MultipartContent, new()
		{
			var content = new mc();
			try
			{
				return await handler(content);
			}
			finally
			{
				content?.Dispose();
			}
		}

		/// <summary>
		/// Adds the bytes as a stream part with its MIME type, form field name and file name, then
		/// hands the body on.
		/// </summary>
		public async Task<T> AddFile<mc, T>(Uri u, mc content, fileData fileInfo, Func<Uri, mc, Action<HttpRequestHeaders>, Task<T>> handler, Action<HttpRequestHeaders> addHeaders = null) where mc : MultipartFormDataContent, new()
		{
			// The handler is awaited inside the using, so the stream stays open until the request
			// has been sent.
			using (var file = new MemoryStream(fileInfo.data))
			{
				var streamContent = new StreamContent(file);
				streamContent.Headers.ContentType = new MediaTypeHeaderValue(fileInfo.mime);
				content.Add(streamContent, fileInfo.name, fileInfo.fileName);
				return await handler(u, content, addHeaders);
			}
		}
		/// <summary>
		/// Adds the bytes, decoded to text, as a string part instead of a stream part.
		/// </summary>
		public async Task<T> AddFileAsString<mc, T>(Uri u, mc content, fileData fileInfo, Func<Uri, mc, Action<HttpRequestHeaders>, Task<T>> handler, Action<HttpRequestHeaders> addHeaders = null) where mc : MultipartFormDataContent, new()
		{
			var stringContent = new StringContent(DebugHelpers.GetText(fileInfo.data));
			stringContent.Headers.ContentType = new MediaTypeHeaderValue(fileInfo.mime);
			content.Add(stringContent, fileInfo.name, fileInfo.fileName);
			return await handler(u, content, addHeaders);
		}

		/// <summary>
		/// True only with a non-empty token before its expiry; the catch blocks use it to decide
		/// between trying again and throwing TimeoutException.
		/// </summary>
		public bool IsValid { get { return !string.IsNullOrEmpty(this.token) && DateTime.Now < this.validUntil; } }

		/// <summary>
		/// Overload that defaults to POST, matching the handler signature used by AddFile.
		/// </summary>
		public async Task<ImportResponse> HandleResponse<mc>(Uri uri, mc content, Action<HttpRequestHeaders> addHeaders) where mc : MultipartContent
		{
			return await HandleResponse(HttpMethod.Post, uri, content, addHeaders);
		}

		/// <summary>
		/// Sends the request and turns a successful reply into an ImportResponse; a non-success
		/// status gives null, and an exception while reading the reply leads to another try.
		/// </summary>
		public async Task<ImportResponse> HandleResponse<mc>(HttpMethod method, Uri uri, mc content, Action<HttpRequestHeaders> addHeaders) where mc : MultipartContent
		{
			string code = "";
			string responseBody = "";
			var exceptions = new List<Exception>();
			// The request disposes the content it sent, so a further try sends a copy of the body
			// that is read here, before the first try.
			var body = method == HttpMethod.Get ? null : await content.ReadAsByteArrayAsync();
			// Only exceptions inside the try below start another pass; an exception from SendAsync
			// itself leaves the loop.
			for (int i = 0; i < countOfTries; i++)
			{
				
				// The first try sends the original multipart body; later tries send the buffered
				// copy with the same content type.
				var request = method == HttpMethod.Get
					? new HttpRequestMessage(method, uri)
					: new HttpRequestMessage(method, uri) { Content = i == 0 ? (HttpContent)content : new ByteArrayContent(body) };
				if (request.Content != null)
					request.Content.Headers.ContentType = content.Headers.ContentType;
				{
					ImportFacade.AddTokenAndCustomHeaders(request.Headers, this.token, addHeaders);
					using (var response = await this.httpClient.SendAsync(request))
					{
						try
						{
							var resultContentContent = response.Content;
							if (response.IsSuccessStatusCode)
							{
								var result = new ImportResponse();
								// text/plain replies carry the validation report; any other media
								// type except text/json leaves the response empty.
								if (resultContentContent != null && string.Equals(resultContentContent.Headers.ContentType?.MediaType, "text/plain", StringComparison.OrdinalIgnoreCase))
								{
									var text = await resultContentContent.ReadAsStringAsync();
									if(method != HttpMethod.Get)
									{
										var xml = XDocument.Parse(text);
										// A report whose root is not validation throws inside the
										// try, so it is logged and tried again.
										if (xml.Root.Name != "validation")
                                        {
											throw new NotSupportedException("Mustang-Client: Cannot handle Xml-Response with root: " + xml.Root.Name);
										}
										// Reads the status attribute of the first summary child:
										// "valid" gives true, any other value false, and a missing
										// attribute or summary gives null, e.g. status="invalid"
										// gives false.
										result.IsValid = xml.Root.Elements().Where(e => e.Name != null && e.Name.LocalName.Equals("summary", StringComparison.OrdinalIgnoreCase)).Select(e => e.Attribute("status")).Select(a => a != null ? a.Value.Equals("valid", StringComparison.OrdinalIgnoreCase) : default(bool?)).FirstOrDefault();
										if (result.IsValid == false)
										{
											var mess = new List<string>(result.Messages ?? new string[] { });
											// Each messages element anywhere in the report is
											// paired with its descendants and its path for the
											// context line.
											var messages = xml.Descendants().ToArray().Where(e => string.Equals(e.Name?.LocalName, "messages", StringComparison.OrdinalIgnoreCase)).Select(e => new { e, children = e.Descendants().ToArray(), path = ZUGFeRD_Import.ImportFacade.GetPath(e) });
											foreach (var entry in messages)
											{
												// Empty messages elements add nothing; others add a
												// "Kontext:" line and one "- name: value" line per
												// descendant.
												if (entry.children.Count() > 0)
												{
													mess.Add("Kontext: " + entry.path);
													foreach (var child in entry.children)
													{
														mess.Add("- " + child.Name?.LocalName + ": " + child.Value);
													}
												}
											}
											result.Messages = mess.ToArray();
										}
									}
									// The raw report is kept for GET and POST alike, which
									// PingServer relies on for the "pong" check.
									result.XmlValidationResult = DebugHelpers.GetBytes(text);
								}
								else if (resultContentContent != null && string.Equals(resultContentContent.Headers.ContentType?.MediaType, "text/json", StringComparison.OrdinalIgnoreCase))
								{
									var text = await resultContentContent.ReadAsStringAsync();
									result.Json = DebugHelpers.GetBytes(text);
									// A JSON reply is always reported as invalid, with its text
									// kept in Json.
									result.IsValid = false;
								}

								return result;
							}
							else
							{
								await response.Content.ReadAsStringAsync();
							}
							// Null for a non-success status, which Validate turns into an invalid
							// response with a message.
							return null;
						}
						catch (Exception ex)
						{
							exceptions.Add(ex);
							var info = ErrorHandler.GetDebugInfo(ex);
							// Records the reason phrase for an HTTP error, or a fixed note plus
							// the media type for a success that could not be read.
							code = response.IsSuccessStatusCode ? "Unerwartete Antwort vom Webservice:" : response.ReasonPhrase;
							responseBody = response.IsSuccessStatusCode ? response.Content.Headers.ContentType?.MediaType
								:(await response.Content.ReadAsStringAsync());
							ex.Data["reason"] = code;
							ex.Data["body"] = responseBody;
							ex.Data["try"] = i;
							ex.Data["uri"] = uri;
							Trace.TraceError("ZUGFeRD Validation try {1} at: {0}", uri, i);
							Trace.TraceError("Fehler beim Aufruf: {0} -> '{1}'", code, responseBody);
							Trace.TraceError(info);
							// Without a valid session a failure ends at once, with the original
							// exception as inner exception.
							if (!this.IsValid)
								throw new TimeoutException("Session timeout des Validierungsservices: \r\nErneuern nach 3 Versuchen gescheitert. \r\n\r\nVersuchen Sie es später erneut.", ex);
						}
					}
				}
			}
			// Reached only after every try threw; the response carries the last code and body, and
			// IsValid is not set here.
			var err = new ImportResponse();
			err.Messages = new string[] { "Fehler beim Aufruf: " + code, responseBody };
			return err;
		}

		/// <summary>
		/// PDF reply bytes, or null when the reply has no content type.
		/// </summary>
		public async Task<byte[]> HandlePdfResponse<mc>(Uri uri, mc content, Action<HttpRequestHeaders> addHeaders) where mc : MultipartContent
		{
			return (await this.HandleFileResponse(uri, content, new[] { cMimePdf, "application/octet-stream" }, addHeaders)).Item1;
		}

		/// <summary>
		/// XML reply bytes, or null when the reply has no content type.
		/// </summary>
		public async Task<byte[]> HandleXmlResponse<mc>(Uri uri, mc content, Action<HttpRequestHeaders> addHeaders) where mc : HttpContent
		{
			return (await this.HandleFileResponse(uri, content, new[] { cMimeXml, "application/xml", "text/plain" }, addHeaders)).Item1;
		}

		/// <summary>
		/// Sends the XML as it is and, if the service reply is rejected with InvalidDataException,
		/// once more after NormalizeXml; a second failure propagates.
		/// </summary>
		public async Task<byte[]> HandleEigorResponse(Uri uri, string content, Action<HttpRequestHeaders> addHeaders)
		{
			try
			{
				return await this.HandleEigorResponse(uri,
					new StringContent(content, Encoding.UTF8, "application/xml")
					, addHeaders);
			}
			catch (InvalidDataException)
			{
				var xml = content.NormalizeXml();
				return await this.HandleEigorResponse(uri,
					new StringContent(xml, Encoding.UTF8, "application/xml")
					, addHeaders);
			}
		}
        /// <summary>
        /// Rejects a missing, blank or "Error"-prefixed reply with InvalidDataException, which the
        /// string overload answers with its normalized second send.
        /// </summary>
        public async Task<byte[]> HandleEigorResponse<mc>(Uri uri, mc content, Action<HttpRequestHeaders> addHeaders) where mc : HttpContent
		{
			var result = await this.HandleFileResponse(uri, content, new[] { cMimeXml, "application/xml", "text/plain" }, addHeaders, "HandleEigorResponse");
			if (result.Item1 == null)
			{
				throw new InvalidDataException("Server aktiv, aber unbekannter Fehler statt Ergebnis.");
			}

			var text = DebugHelpers.GetText(result.Item1);
			if (string.IsNullOrWhiteSpace(text))
            {
				throw new InvalidDataException("Server aktiv, aber unbekannter Fehler statt Ergebnis.");
			}
			if (text.StartsWith("Error", StringComparison.OrdinalIgnoreCase))
			{
				throw new InvalidDataException("Server aktiv, aber unbekannter Fehler statt Ergebnis.");
			}

			return result.Item1;
		}

		/// <summary>
		/// HTML reply bytes; a plain-text reply is accepted too.
		/// </summary>
		public async Task<byte[]> HandleHtmlResponse<mc>(Uri uri, mc content, Action<HttpRequestHeaders> addHeaders) where mc : MultipartContent
		{
			return (await this.HandleFileResponse(uri, content, new[] { "application/html", "text/html", "text/plain" }, addHeaders, "HandleHtmlResponse")).Item1;
		}

		/// <summary>
		/// Sends one POST and returns the body with its media type when that type is allowed; there
		/// is no retry loop here.
		/// </summary>
		public async Task<Tuple<byte[], string>> HandleFileResponse<mc>(Uri uri, mc content, string[] allowedMediaTypes, Action<HttpRequestHeaders> addHeaders, string callInfo = null) where mc : HttpContent
		{
			string code = "";
			string responseBody = "";
			var exceptions = new List<Exception>();
			using (var request = new HttpRequestMessage(HttpMethod.Post, uri) { Content = content })
			{
				ImportFacade.AddTokenAndCustomHeaders(request.Headers, this.token, addHeaders);
				using (var response = await this.httpClient.SendAsync(request))
				{
					try
					{
						if (response.IsSuccessStatusCode)
						{
							var mediaType = response.Content.Headers.ContentType?.MediaType;
							// The media type is compared ignoring case, and a null list accepts
							// any type.
							if (allowedMediaTypes == null || allowedMediaTypes.Any(mt => string.Compare(mt, mediaType, true) == 0))
							{
								//ContentType is as expected
								byte[] b_content = await response.Content.ReadAsByteArrayAsync();
								return new Tuple<byte[], string>(b_content, mediaType);
							}
							else if(new[] { "text/json", "application/json" }.Any(mt => string.Compare(mt, mediaType, true) == 0))
                            {
								// A JSON reply is only parsed; the method then falls through to
								// the ExceptionsException at the end.
								JObject.Parse(await response.Content.ReadAsStringAsync());
                            }
							else if (mediaType == null)
							{
								// A success without content type gives a pair of nulls, which
								// GetXml and HandleEigorResponse treat as no result.
								return new Tuple<byte[], string>(null, null);
							}
							else
							{
								var exc = new Exception("Invalid MediaType: " + mediaType);
								// Plain text not in the allowed list is attached to the exception
								// so the log shows what the service sent.
								if (mediaType == "text/plain")
								{
									var s_content = await response.Content.ReadAsStringAsync();
									exc.Data["Content"] = s_content;
								}
								throw exc;
							}
						}
						else
						{
							// Thrown inside the try so a failed status is logged the same way as
							// an unexpected reply.
							throw new InvalidOperationException("No SuccessStatusCode!");
						}
					}
					catch (Exception ex)
					{
						exceptions.Add(ex);
						var info = ErrorHandler.GetDebugInfo(ex);
						code = response.IsSuccessStatusCode ? "Unerwartete Antwort vom Webservice:" : response.ReasonPhrase;
						try
						{
							// The content type can be missing on a success, so this read is
							// guarded by its own try.
							responseBody = response.IsSuccessStatusCode ? response.Content.Headers.ContentType.MediaType
										: (await response.Content.ReadAsStringAsync());
						}
						catch { }
						ex.Data["reason"] = code;
						ex.Data["body"] = responseBody;
						ex.Data["uri"] = uri;
						Trace.TraceError("ZUGFeRD PDF-Erzeugung at: {0}", uri);
						Trace.TraceError("Fehler beim Aufruf: {0} -> '{1}'", code, responseBody);
						Trace.TraceError(info);
						if (!this.IsValid)
						{
							throw new TimeoutException("Session timeout des ZUGFeRD-PDF-Erzeugungsservices: \r\nErneuern nach 3 Versuchen gescheitert. \r\n\r\nVersuchen Sie es später erneut.", ex);
						}
					}
				}
			}
			// Reached after a logged failure with a valid session, or after a JSON reply, carrying
			// the exceptions collected above.
			throw new ExceptionsException("Api-Aufruf fehlgeschlagen", exceptions.ToArray());
		}
		

		/// <summary>
		/// One multipart part: data are the bytes, fileName the file name sent with them, mime the
		/// part content type and name the form field name.
		/// </summary>
		public struct fileData
        {
			public byte[] data;
			public string fileName;
			public string mime;
			public string name;

			public fileData(byte[] data, string fileName, string mime, string name)
            {
				this.data = data;
				this.fileName = fileName;
				this.mime = mime;
				this.name = name;
			}
        }
	}
}
