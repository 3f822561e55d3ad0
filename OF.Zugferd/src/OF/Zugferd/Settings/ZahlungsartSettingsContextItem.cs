/*
 * Maps each payment method row to a ZUGFeRD payment code, either automatically or through a picker
 * dialog. It follows the unit mapping but reads Codes.Zahlungsart and Codes.allZahlungsart. Each
 * value is split on '|': the first part is the description, and every part is a name that can
 * trigger automatic selection.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace OF.Zugferd.Settings
{
	partial class ZahlungsartSettingsContextItem : SettingsContextItem
	{
		public ZahlungsartSettingsContextItem() : base("Zahlungsart",
			"SELECT [VorgangZahlungsArt_FixedChoiceID],[Bezeichnung],[Geloescht] AS [_Geloescht],[ZUGFeRD] FROM TVorgangZahlungsArt_FixedChoice ORDER BY [Bezeichnung]",
			"ZUGFeRD", ZahlungsArt_Set, ZahlungsArt_Validate, ZahlungsArt_Select)
		{ }


		/// <summary>
		/// Only an empty stored code skips the known-code check, so a whitespace-only code is
		/// tested against Codes.allZahlungsart. An unknown code is cleared when no match is found.
		/// Returns false when neither a name match nor the lone-space default entry exists.
		/// </summary>
		static bool ZahlungsArt_Set(DataRow row)
		{
			var sel1= row["ZUGFeRD"].ToString();
			var keepSel = true;
			if (!string.IsNullOrEmpty(sel1))
			{
				if (Codes.allZahlungsart.Value == null ||
				Codes.allZahlungsart.Value.Contains(sel1))
					return true;
				keepSel = false;
			}
			var sel = row["Bezeichnung"].ToString().Trim();
			var l = Codes.Zahlungsart.Select(kv => new { code = kv.Key, split = kv.Value.Split('|') })
				.Select(a => new { code = a.code, info = (a.split.Length > 0) ? a.split[0] : "<Beschreibung fehlt>", autoSelect = a.split }).ToArray();

			string selret = l.Where(a => a.autoSelect.Any(b => b.Trim().Equals(sel, StringComparison.InvariantCultureIgnoreCase)))
					.Select(a => a.code)
					.FirstOrDefault();
			if (selret == null)
				selret = l.Where(a => a.autoSelect.Any(b => b.Equals(" ", StringComparison.InvariantCultureIgnoreCase)))
					.Select(a => a.code)
					.FirstOrDefault();
			if (selret == null)
			{
				if (!keepSel)
					row["ZUGFeRD"] = DBNull.Value;
				return false;
			}
			row["ZUGFeRD"] = selret;
			return true;
		}

		/// <summary>
		/// Opens the picker with the current code preset. Returns the selection on OK and null
		/// otherwise; it also returns null for any column other than ZUGFeRD.
		/// </summary>
		private static string ZahlungsArt_Select(DataRow row, DataColumn col)
		{
			if (col == null || col.ColumnName != "ZUGFeRD")
				return null;
			var sel = row["Bezeichnung"].ToString().Trim();
			var selret = row[col].ToString();
			var l = Codes.Zahlungsart.Select(kv => new { code = kv.Key, split = kv.Value.Split('|') })
				.Select(a => new { code = a.code, info = (a.split.Length > 0) ? a.split[0] : "<Beschreibung fehlt>", autoSelect = a.split }).ToArray();

			// The code whose names match Bezeichnung is passed to the dialog as its third
			// argument.
			string disable = l.Where(a => a.autoSelect.Any(b => b.Trim().Equals(sel, StringComparison.InvariantCultureIgnoreCase)))
					.Select(a => a.code)
					.FirstOrDefault();

			using (CodeSelect cs = new CodeSelect("Zuordnung für Zahlungsart " + sel, selret, disable
				, l.Select(a => new Tuple<string, string[]>(a.code, new[] { a.info })).ToArray()))
				selret = (DialogResult.OK == cs.ShowDialog()) ? cs.Selection : null;
			return selret;
		}
	}

}
