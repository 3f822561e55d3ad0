/*
 * Static facade over one shared ImportSession that talks to the validation service at the
 * configured URLs. Every public call reads the session property. That property creates the session
 * on first use and initializes it, blocking, whenever it is not valid. Each call then runs the
 * requested operation and repeats it up to three times when it times out. GetPath is a separate
 * helper that builds a slash-separated element path from the local names of an XML element and its
 * ancestors.
 */
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Helpers;
using SimmoTech.Utils.Data;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace OF.Zugferd.ZUGFeRD_Import
{
	static class ImportFacade
	{
		static readonly string baseurl = OfficeKitConsts.VALIDATOR_Location;
		static ImportSession _session;
		static string initurl = OfficeKitConsts.VALIDATOR_auth;
		static string pdfurl = OfficeKitConsts.VALIDATOR_pdf;
		static string xmlurl = OfficeKitConsts.VALIDATOR_xml;
		static string tokenurl = OfficeKitConsts.VALIDATOR_embedValidate;
		static string embedurl = OfficeKitConsts.VALIDATOR_embedFinalize;
		/// <summary>
		/// The session is shared by all callers in the process. It is re-initialized each time
		/// IsValid is false, not only once.
		/// </summary>
		static ImportSession session
		{
			get
			{
				if (_session == null)
				{
					_session = new ImportSession(new Uri(baseurl), initurl, xmlurl, pdfurl, tokenurl, embedurl);
				}
				if (!_session.IsValid)
				{
					try
					{
						var t = _session.Init();
						t.ConfigureAwait(false);
						// Blocks the caller until Init finishes. A failure surfaces here wrapped
						// in an AggregateException, which the catch below handles.
						t.Wait();
					}
					catch (Exception fail)
					{
						string Message = ErrorHandler.GetDebugInfo(fail);
						ErrorHandler.WriteMessageFileToLog("ZUGFeRD Validation Service.err", Message);
						Trace.TraceError(Message);
						// The detailed error goes to the log file and to the trace. The caller
						// receives a NoAccessException that carries the original exception as its
						// inner exception.
						throw new NoAccessException("Anmeldung beim Validierungsservice aktuell nicht möglich. Sind Sie mit dem Internet verbunden?", fail);
					}
				}
				return _session;
			}
		}

		public static async Task<ImportResponse> ValidateXml(byte[] xml, bool outgoing = false, DateTime? date = null)
		{
			Trace.TraceInformation("IN ZUGFeRD Validate XML {0}", outgoing ? "outgoing" : "incoming");
			// The session is read inside the lambda, so each retry goes through the property again
			// and re-initializes an invalid session before it tries.
			var res = await RetryOnTimeout(() => session.ValidateXml(xml, outgoing, date), 3);
			Trace.TraceInformation("OUT ZUGFeRD Validate XML {0}", outgoing ? "outgoing" : "incoming");
			return res;
		}

		public static async Task<ImportResponse> ValidatePdf(byte[] pdf, bool outgoing = false, DateTime? date = null)
		{
			Trace.TraceInformation("IN ZUGFeRD Validate PDF {0}", outgoing ? "outgoing" : "incoming");
			var res = await RetryOnTimeout(() => session.ValidatePdf(pdf, outgoing, date), 3);
			Trace.TraceInformation("OUT ZUGFeRD Validate XML {0}", outgoing ? "outgoing" : "incoming");
			return res;
		}

		public static async Task<ImportResponse> ValidateStrictWithToken(byte[] xml, DateTime? date = null)
		{
			Trace.TraceInformation("IN ZUGFeRD Validate with Token");
			var res = await RetryOnTimeout(() => session.ValidateStrictWithToken(xml, date), 3);
			Trace.TraceInformation("IN ZUGFeRD Validate with Token");
			return res;
		}

		public static async Task<byte[]> EmbedXml(byte[] xml, byte[] pdf, string token, DateTime? date = null)
		{
			Trace.TraceInformation("IN ZUGFeRD Validate with Token");
			var res = await RetryOnTimeout(() => session.EmbedXml(xml, pdf, token, date), 3);
			Trace.TraceInformation("IN ZUGFeRD Validate with Token");
			return res;
		}

		/// <summary>
		/// Only TimeoutException is retried, and any other exception escapes at once. When all
		/// tries time out, the last timeout is thrown.
		/// </summary>
		static async Task<RType> RetryOnTimeout<RType>(Func<Task<RType>> func, int tries = 3)
		{
			Exception e = null;
			for (int i = 0; i < tries; i++)
			{
				try { return await func(); }
				catch (TimeoutException toe)
				{
					e = toe;
					continue;
				}
			}
			throw e;
		}

		public static string GetPath(this XElement element)
		{
			// Ends the recursion: a null element or a null name returns null, which the caller
			// treats as empty.
			string prefix = element?.Name?.LocalName;
			if (prefix == null) return null;
			// Builds the parent's path first. For example, an ID element inside Header inside
			// Invoice gives "Invoice/Header/ID".
			string temp = GetPath(element?.Parent);
			if (!string.IsNullOrEmpty(temp))
				return temp + "/" + prefix;
			else
				return prefix;
		}
	}
}
