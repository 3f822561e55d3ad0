/*
 * Wraps a string so it converts implicitly to and from string. StripCDATA trims the value and
 * removes a surrounding CDATA marker if one is present. For example, " <![CDATA[abc]]> " becomes
 * "abc", and other input comes back unchanged.
 */
using System;

namespace OF.Zugferd
{
	public class CDATA
	{
		string content;

		public static implicit operator string(CDATA cdata)
		{
			return cdata.content;
		}

		public static implicit operator CDATA(string content)
		{
			return new CDATA(content);
		}

		public CDATA(string Content)
		{
			this.Content = Content;
		}

		public string Content { get { return content; } set { content = value; } }

		static string StripCDATA(string Value)
		{
			if (!string.IsNullOrWhiteSpace(Value))
			{
				var trimmed = Value.Trim();
				// The opening marker is matched ignoring case, but the closing "]]>" must match
				// exactly.
				if (trimmed.StartsWith("<![CDATA[", StringComparison.InvariantCultureIgnoreCase) && trimmed.EndsWith("]]>"))
				{
					// The 9 characters removed here are the length of "<![CDATA[", and the 3
					// removed on the next line are the length of "]]>".
					var result = trimmed.Substring(9);
					result = result.Substring(0, result.Length - 3);
					return result;
				}
			}
			return Value;
		}
	}
}
