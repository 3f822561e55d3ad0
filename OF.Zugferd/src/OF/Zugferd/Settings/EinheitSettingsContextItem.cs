/*
 * Maps each article unit row to a ZUGFeRD unit code, either automatically or through a picker
 * dialog. The base receives the unit query, the target column and the set, validate and select
 * callbacks. Both callbacks shown here split each Codes.Einheit value on '|': the first part is
 * the description, and every part is a name that can trigger automatic selection.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace OF.Zugferd.Settings
{
	partial class EinheitSettingsContextItem : SettingsContextItem
	{
		public EinheitSettingsContextItem() : base("Einheit",
			"SELECT [ArtikelEinheit_FixedChoiceID],[Bezeichnung],[Geloescht] AS [_Geloescht],[ZUGFeRD] FROM TArtikelEinheit_FixedChoice ORDER BY [Bezeichnung]",
			"ZUGFeRD", Einheit_Set, Einheit_Validate, Einheit_Select)
		{ }

		/// <summary>
		/// Returns true when the row ends with a usable code. A stored code is kept if it is in the
		/// known set or no known set exists. Otherwise keepSel becomes false, so a failed lookup
		/// clears that code. Example: a value "Stück|Stk" matches the Bezeichnung " stk " after
		/// trimming, ignoring case.
		/// </summary>
		static bool Einheit_Set(DataRow row)
		{
			var sel1 = row["ZUGFeRD"].ToString();
		
			var keepSel = true;
			if (!string.IsNullOrWhiteSpace(sel1))
			{
				if (Codes.allEinheiten.Value == null ||
				Codes.allEinheiten.Value.Contains(sel1))
					return true;
				keepSel = false;
			}
			var sel = row["Bezeichnung"].ToString().Trim();
			var l = Codes.Einheit.Select(kv => new { code = kv.Key, split = kv.Value.Split('|') })
				.Select(a => new { code = a.code, info = (a.split.Length > 0) ? a.split[0] : "<Beschreibung fehlt>", autoSelect = a.split }).ToArray();

			string selret = l.Where(a => a.autoSelect.Any(b => b.Trim().Equals(sel, StringComparison.InvariantCultureIgnoreCase)))
					.Select(a => a.code)
					.FirstOrDefault();
			// Fallback: the first entry that lists a lone space among its names acts as the
			// default code.
			if(selret==null)
				selret = l.Where(a => a.autoSelect.Any(b => b.Equals(" ", StringComparison.InvariantCultureIgnoreCase)))
					.Select(a => a.code)
					.FirstOrDefault();
			if (selret == null)
			{
				if(!keepSel)
					row["ZUGFeRD"] = DBNull.Value;
				return false;
			}
			row["ZUGFeRD"] = selret;
			return true;
		}

		/// <summary>
		/// Returns the picked code, or null for other columns or a cancelled dialog. The code that
		/// matches Bezeichnung is passed to the dialog as its third argument.
		/// </summary>
		private static string Einheit_Select(DataRow row, DataColumn col)
		{
			if (col == null || col.ColumnName != "ZUGFeRD")
				return null;
			var sel = row["Bezeichnung"].ToString().Trim();
			var selret = row[col].ToString();
			var l = Codes.Einheit.Select(kv => new { code = kv.Key, split = kv.Value.Split('|') })
				.Select(a => new { code = a.code, info = (a.split.Length > 0) ? a.split[0] : "<Beschreibung fehlt>", autoSelect=a.split}).ToArray();

			string disable = l.Where(a => a.autoSelect.Any(b => b.Trim().Equals(sel, StringComparison.InvariantCultureIgnoreCase)))
					.Select(a => a.code)
					.FirstOrDefault();

			using (CodeSelect cs = new CodeSelect("Zuordnung für Einheit " + sel, selret, disable
				, l.Select(a => new Tuple<string, string[]>(a.code, new[] { a.info })).ToArray())) 
				selret= (DialogResult.OK == cs.ShowDialog()) ? cs.Selection : null;
			return selret;
		}
	}

}
