/*
 * Picks one reference text from option/value pairs and labels it with the option's description.
 * Info formats whatever ChooseValue returns.
 */
using System;
using System.ComponentModel;
using System.Linq;
using IxvoTia.OfficeKit.Helpers;

namespace OF.Zugferd
{
	internal static class Bt10
	{
		internal enum Options
		{
			[Description("die LeitwegID")]
			LeitwegID=1,
			[Description("die eingetragene Bestellnummer")]
			Bestellnummer=2,
			[Description("ihre Nummer beim Kunden")]
			NummerBeiPerson=3,
			[Description("ein Platzhaltertext")]
			Fallback = 999999
		}

		internal static string Info(params Tuple<Options, string>[] options)
		{
			var value=ChooseValue(options);
			return string.Format("{0}: {1}", EnumProperties<Options>.GetDescription(value.Item1), value.Item2);
		}

		internal static Tuple<Options, string> ChooseValue(params Tuple<Options, string>[] options)
		{
			// Candidates are tried in ascending enum order, and blank values are skipped. For
			// example, given (Bestellnummer, "4711") and (LeitwegID, " "), Bestellnummer wins. If
			// every value is blank, the Fallback placeholder is returned.
			return options
				.OrderBy(o => (int)o.Item1)
				.Where(o => !string.IsNullOrWhiteSpace(o.Item2))
				.DefaultIfEmpty(new Tuple<Options, string>(Options.Fallback, "Dummy-Referenz"))
				.First();
		}

	}
}
