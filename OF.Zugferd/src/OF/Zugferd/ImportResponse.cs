/*
 * Holds the outputs of an invoice import: rendered PDF and HTML, original and unified XML, JSON,
 * an XML validation result and a token as byte arrays, plus validity and messages. Background work
 * fills these properties by queueing actions with AddTask, which all run concurrently against the
 * same instance. WaitAll blocks until they finish and then empties the queue. The extension
 * SendFiles waits the same way and pushes each non-empty payload to a callback as a (tag, bytes)
 * pair.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

using Newtonsoft.Json;

using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Plugin.Communication;

namespace OF.Zugferd
{
	public class ImportResponse
	{
		#region data
		public byte[] VisualPDF { get; internal set; }
		public byte[] VisualHTML { get; internal set; }
		public byte[] OrigXml { get; internal set; }
		public byte[] UnifiedXml { get; internal set; }
		public byte[] Json { get; internal set; }
		public byte[] XmlValidationResult { get; internal set; }
		public byte[] Token { get; internal set; }


		public bool? IsValid { get; internal set; }

		public string[] Messages { get; internal set; }
		#endregion

		#region tasks
		List<Task> Tasks = new List<Task>();

		/// <summary>
		/// Starts the action on the thread pool at once and records its task. It returns this so
		/// calls chain, as in r.AddTask(a).AddTask(b).WaitAll(). Queued actions run in parallel, so
		/// each should write its own properties.
		/// </summary>
		public ImportResponse AddTask(Action<ImportResponse> action)
		{
			lock (this)
			{
				Tasks.Add(Task.Run(() =>
				{
					action.Invoke(this);
					return;
				}));
			}
			return this;
		}

		/// <summary>
		/// With ignoreErrors false, a failed task rethrows as the AggregateException from
		/// Task.WaitAll. The finally block clears the list in both cases, so a repeated call
		/// returns at once.
		/// </summary>
		public ImportResponse WaitAll(bool ignoreErrors = false)
		{
			lock (Tasks)
			{
				try
				{
					if (Tasks != null && Tasks.Count > 0)
					{
						Task.WaitAll(Tasks.ToArray());
					}
				}
				catch (Exception)
				{
					if (!ignoreErrors) throw;
				}
				finally
				{
					Tasks.Clear();
				}
			}
			return this;
		}
		#endregion
	}

	static class ImportResponseExtensions
	{
		const string pdf = "PDF";
		const string unifiedXml = "uXML";
		const string originalXml = "oXML";
		const string html = "HTML";
		const string json = "JSON";

		internal static bool HasContent(this byte[] content)
		{
			return content != null && content.Length > 0;
		}

		internal static void SendFiles(this ICallbackMessages<Tuple<string, byte[]>> cb, ImportResponse response)
		{
			// Errors are ignored here so that whichever payloads did get filled are still sent.
			response.WaitAll(true);
			if (response != null)
			{
				if (response.VisualPDF.HasContent())
				{
					cb.SendMessage(new Tuple<string, byte[]>(pdf, response.VisualPDF));
				}
				if (response.VisualHTML.HasContent())
				{
					cb.SendMessage(new Tuple<string, byte[]>(html, response.VisualHTML));
				}
				if (response.UnifiedXml.HasContent())
				{
					cb.SendMessage(new Tuple<string, byte[]>(unifiedXml, response.UnifiedXml));
				}
				if (response.OrigXml.HasContent())
				{
					cb.SendMessage(new Tuple<string, byte[]>(originalXml, response.OrigXml));
				}
				if (response.Json.HasContent())
				{
					cb.SendMessage(new Tuple<string, byte[]>(json, response.Json));
				}
				// The validation XML goes out under the same JSON tag, after conversion by
				// XmlValidation2Json.
				if (response.XmlValidationResult.HasContent())
				{
					cb.SendMessage(new Tuple<string, byte[]>(json, DebugHelpers.GetBytes(response.XmlValidation2Json())));
				}
			}
		}

		internal static string XmlValidation2Json(this ImportResponse self)
		{
			if (self == null || !self.XmlValidationResult.HasContent()) return null;
			// The bytes are decoded to text, parsed as XML, then serialized to a JSON string by
			// Json.NET.
			return JsonConvert.SerializeXNode(XDocument.Parse(DebugHelpers.GetText(self.XmlValidationResult)));
		}

		internal static string GetToken(this ImportResponse self)
		{
			// A null or empty token gives null rather than an empty string.
			if (self == null || self.Token == null || self.Token.Length == 0) return null;
			return DebugHelpers.GetText(self.Token);
		}

		protected class TokenJson
		{
			public string token { get; set; }
		}

	}
}
