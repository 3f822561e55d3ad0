/*
 * Maps each VAT rate row of the settings grid to a ZUGFeRD tax category; the base class loads the
 * rows with the query given here and calls the three delegates passed to it. MWSt_Set picks a
 * category automatically and MWSt_Select lets the user choose one in a dialog. Both narrow the
 * code list from Codes.MWSt by whether the rate is zero. A non-empty category sets the ZUGFeRD
 * type to VAT, and an empty one can clear it.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Plugin;

namespace OF.Zugferd.Settings
{
    internal class MWStSettingsContextItem : SettingsContextItem
    {
        /// <summary>
        /// The query aliases the table columns to the grid names; the edit columns are listed
        /// category first, so the category is the column picked first.
        /// </summary>
        public MWStSettingsContextItem()
            : base("MWSt", @"SELECT [ArtikelMWSt_FixedChoiceID],[Bezeichnung],[Wert] AS [_vprc_Wert],[Geloescht] AS [_Geloescht],[ZUGFeRD_Type] AS [ZUGFeRD Typ],[ZUGFeRD_Category] AS [ZUGFeRD Kategorie] FROM TArtikelMWSt_FixedChoice ORDER BY [Bezeichnung]",
                  "ZUGFeRD Kategorie|ZUGFeRD Typ", MWSt_Set, MWSt_Validate, MWSt_Select)
        {

        }

        /// <summary>
        /// Describes the row for log messages as the rate in percent format followed by the name. A
        /// rate of 0.19 shows as 19 percent with two decimals in the current culture. A missing
        /// rate shows as NULL.
        /// </summary>
        protected override string GetInfoValueFor(DataRow row)
        {
            if (!row.GetNullable<double>("Wert").HasValue)
                return string.Format("NULL - {0}", row["Bezeichnung"].ToString());
            return string.Format("{0:P} - {1}", row.GetNullable<double>("Wert"), row["Bezeichnung"].ToString());
        }

        private static string MWSt_Select(DataRow row, DataColumn col)
        {
            if (col == null || col.ColumnName != "ZUGFeRD Kategorie")
                return null;
            var cn = row["Bezeichnung"].ToString().Trim();
            var v = row.GetNullable<double>("Wert");
            var sel = row[col].ToString();

            // Filters code entries by their '|'-separated parts, the description part included. A
            // missing rate keeps every entry. A zero rate keeps entries that have a part equal to
            // 0 after trimming. Any other rate keeps entries that have a part other than 0.
            Func<string, bool> select =
                v == null ? (Func<string, bool>)(a => true) :
                v == 0 ? (Func<string, bool>)(a => a.Trim() == "0") :
                (Func<string, bool>)(a => a.Trim() != "0");
            var js = Codes.MWSt
                    .Select(kv => new { code = kv.Key, split = kv.Value.Split('|') })
                    .Select(a => new { a.code, info = a.split.Length > 0 ? a.split[0] : "<Beschreibung fehlt>", split = a.split.ToArray() })
                    .Where(a => a.split.Any(b => select(b)));


            var headerText = $"Zuordnung für MWSt {cn}";
            var rowHeaderText = null as string;
            // Each dialog choice shows only the description, which is the first part of the entry.
            var Definitions = js.Select(a => new Tuple<string, string[]>(a.code, new string[] { a.info })).ToArray();
            using (var id = new CodeSelect(headerText, sel, rowHeaderText, Definitions))
            {
                // Cancel yields null, and null is also the return value; OK yields the selection,
                // which may be empty.
                if (DialogResult.OK == id.ShowDialog())
                    rowHeaderText = id.Selection;
                else
                    rowHeaderText = null;
            }
            // An empty choice clears the type only if a category was set before.
            if (rowHeaderText == string.Empty && !string.IsNullOrEmpty(sel))
            {
                row["ZUGFeRD Typ"] = DBNull.Value;
            }
            else if (!string.IsNullOrEmpty(rowHeaderText))
            {
                row["ZUGFeRD Typ"] = "VAT";
            }
            return rowHeaderText;

        }
        /// <summary>
        /// Returns true when the row keeps its category or gets a new one, and false when no code
        /// fits the rate.
        /// </summary>
        private static bool MWSt_Set(DataRow row)
        {
            var sel = row["ZUGFeRD Kategorie"].ToString();
            var v = row.GetNullable<double>("Wert");
            var changed = true;
            if (!string.IsNullOrWhiteSpace(sel))
            {
                // A set category stays if allMWSt.Value is null or contains it, and if it matches
                // the rate: S only for non-zero rates, any other code only for zero. A missing
                // rate counts as non-zero, since null != 0 is true. For example, 0.19 with S is
                // kept, while 0 with S falls through with changed false.
                var isOk = ((Codes.allMWSt.Value == null || Codes.allMWSt.Value.Contains(sel)) && ((v == 0 && sel != "S") || ((v != 0 && sel == "S"))));
                changed = isOk;
                if (isOk)
                {
                    return true;
                }
            }

            var js = Codes.MWSt;

            // Unlike the dialog filter, a missing rate is treated here as non-zero.
            Func<string, bool> select =
                v == null ? (Func<string, bool>)(a => a.Trim() != "0") :
                v == 0 ? (Func<string, bool>)(a => a.Trim() == "0") :
                (Func<string, bool>)(a => a.Trim() != "0");
            var res = js.Select(kv => new { code = kv.Key, split = kv.Value.Split('|') })
                        .Select(a => new { a.code, info = a.split.Length > 0 ? a.split[0] : "<Beschreibung fehlt>", split = a.split.ToArray() })
                        .Where(a => a.split.Any(b => select(b))).ToArray();
            string ls = null;
            // With no match, a rejected category is removed, but a blank category is left as it
            // is. With several matches the first non-blank code wins, or null if every code is
            // blank.
            switch (res.Length)
            {
                case 0:
                    {
                        if (!changed)
                            row["ZUGFeRD Kategorie"] = DBNull.Value;
                        return false;
                    }
                case 1:
                    {
                        ls = res[0].code;
                        break;
                    }
                default:
                    {
                        ls = res.Where(a => !string.IsNullOrWhiteSpace(a.code))
                            .Select(a => a.code).FirstOrDefault();
                        break;
                    }
            }
            if (ls == string.Empty && !string.IsNullOrEmpty(row["ZUGFeRD Typ"].ToString()))
            {
                row["ZUGFeRD Typ"] = DBNull.Value;
            }
            else if (!string.IsNullOrEmpty(ls))
            {
                row["ZUGFeRD Typ"] = "VAT";
            }
            row["ZUGFeRD Kategorie"] = ls;
            return true;
        }
        private static bool MWSt_Validate(DataRow row)
        {
            return false;
        }
    }
}
