/*
 * Edits the ZUGFeRD exemption reason for each VAT category letter, keeping the reasons in global
 * settings. FillData builds one row per KategorieMapping entry from the settings dictionary.
 * Kategorie_Set fills an empty or unknown reason automatically where it can, and Kategorie_Select
 * opens a picker. Store writes all reasons back, together with a last-edited timestamp. Candidates
 * come from Codes.MWStReasons, filtered by GetKategorieAutos. The owner item's table decides
 * whether leaving a category unresolved is acceptable.
 */
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace OF.Zugferd.Settings
{
	partial class MWStReasonSettingsContextItem : SettingsContextItem
	{
		readonly ISettingsManager settingsManager;
		readonly SettingsDictionaryContainer settings;
		protected MWStSettingsContextItem owner;

		/// <summary>
		/// Each entry pairs the category letter shown in Bezeichnung with the setting that holds
		/// its reason. FillData copies the setting into _key, so Store knows where each row is
		/// saved.
		/// </summary>
		Tuple<string, GlobalSetting>[] KategorieMapping = new[]
			{
				new Tuple<string,GlobalSetting>("E", GlobalSetting.ZUGFeRD_VATEX_E),
				new Tuple<string,GlobalSetting>("AE", GlobalSetting.ZUGFeRD_VATEX_AE),
				new Tuple<string,GlobalSetting>("K", GlobalSetting.ZUGFeRD_VATEX_K),
				new Tuple<string,GlobalSetting>("G", GlobalSetting.ZUGFeRD_VATEX_G),
				new Tuple<string,GlobalSetting>("O", GlobalSetting.ZUGFeRD_VATEX_O)
			};

		public MWStReasonSettingsContextItem(ISettingsManager settingsManager, SettingsDictionaryContainer settings, MWStSettingsContextItem owner)
			: base(
					"MWSt Kategorie",
					"",
					"Grund",
					null,
					Kategorie_Validate,
					Kategorie_Select)
		{
			// Assigned here because an instance method cannot be referenced in the base
			// constructor call.
			AutoSet = Kategorie_Set;
			this.settingsManager = settingsManager;
			this.settings = settings;
			this.owner = owner;
		}

		static string Kategorie_Select(DataRow arg, DataColumn col)
		{
			if (col == null || col.ColumnName != "Grund")
				return null;
			var sel = arg["Bezeichnung"].ToString().Trim();
			var selret = arg[col].ToString();
			var t = Codes.MWStReasons;
			if (t == null)
				return null;
			var autos = GetKategorieAutos(t, sel);
			string disable = null;
			using (CodeSelect cs = new CodeSelect("Zuordnung von Begründungen zu MWSt Kategorie " + sel, selret, disable
				, autos, 1, 2))
				selret = (DialogResult.OK == cs.ShowDialog()) ? cs.Selection : null;
			return selret;
		}

		/// <summary>
		/// Keeps the reasons whose column 9 list fits the category. Entries in that list are
		/// separated by '|' and are one or two characters long, with '!' marking an exclusion. For
		/// category E, an empty list, "E" and "E|K" are kept, while "K", "!E" and "K|!E" are
		/// dropped. Item2 holds columns 6, 7, 8, 2, 3 and 9, in that order.
		/// </summary>
		static Tuple<string, string[]>[] GetKategorieAutos(DataTable t, string beschreibung)
		{
			Tuple<string, string[]>[] ausg = t.Rows.Cast<DataRow>()
				.Select(row => new Tuple<string, string[]>(row[1].ToString(),
					new[] { row[6].ToString(), row[7].ToString(), row[8].ToString(), row[2].ToString(), row[3].ToString(), row[9].ToString() }))
				.ToArray();
			var allowed = new Regex(@"^(\!?[^\|]{1,2}\|)*" + Regex.Escape(beschreibung) + @"(\|\!?[^\|]{1,2})*$");
			var forbidden = new Regex(@"^(\!?[^\|]{1,2}\|)*\!" + Regex.Escape(beschreibung) + @"(\|\!?[^\|]{1,2})*$");
			return ausg.Where(x =>
			{
				var c1 = allowed.IsMatch(x.Item2[5]);
				var c2 = !forbidden.IsMatch(x.Item2[5]);
				var c3 = !string.IsNullOrWhiteSpace(x.Item2[5]) && !x.Item2[5].Contains('|') && !x.Item2[5].Contains('!');
				return (c1 && c2) || (c1 && c3) || (c2 && !c3);
			}).Select(a => new Tuple<string, string[]>(a.Item1, a.Item2))
			.ToArray();
		}

		/// <summary>
		/// keepSel is true only for a non-empty reason that is missing from the known set. Such a
		/// reason is cleared when no unique candidate exists. Exactly one candidate is written, and
		/// the method returns true. With zero or several candidates, the result is false if an
		/// owner row uses this category. For example, two candidates for E while an owner row has
		/// ZUGFeRD Kategorie E gives false.
		/// </summary>
		bool Kategorie_Set(DataRow row)
		{
			var selret = row["Grund"].ToString();
			bool keepSel = false;
			if (!string.IsNullOrWhiteSpace(selret))
			{
				keepSel = Codes.allMWStReason.Value != null &&
				!Codes.allMWStReason.Value.Contains(selret.ToUpper());
				if (!keepSel)
					return true;
			}
			var type = row["Bezeichnung"].ToString();
			var t = owner.Table;
			var col = t.Columns["ZUGFeRD Kategorie"];
			var duplicate = owner.Table.AsEnumerable().Any(r => r[col].ToString().Equals(type));
			var tt = Codes.MWStReasons;
			if (tt == null)
				return false;
			var autos = GetKategorieAutos(tt, type);
			switch (autos.Length)
			{
				case 0: if (keepSel) row["Grund"] = DBNull.Value; return !duplicate;
				case 1: selret = autos[0].Item1; break;
				default: if (keepSel) row["Grund"] = DBNull.Value; return !duplicate;
			}
			row["Grund"] = selret;
			return true;
		}

		protected override void FillData(DataTable t)
		{
			t.Columns.Add("Bezeichnung", typeof(string));
			t.Columns.Add("Grund", typeof(string));
			t.Columns.Add("_Geloescht", typeof(bool));
			t.Columns.Add("_key", typeof(GlobalSetting));

			foreach (var kv in KategorieMapping)
				t.Rows.Add(kv.Item1, settings[kv.Item2], false, kv.Item2);
		}

		/// <summary>
		/// Saves every row's Grund under its _key, plus ZUGFeRD_LastEdited, in one SetSettings
		/// call. Returns that call's result, or true when t is null.
		/// </summary>
		internal override bool Store(IDbAccessHelpers db)
		{
			var ret = false;
			if (t != null)
			{
				KeyValuePair<GlobalSetting, object>[] a = t.Rows.Cast<DataRow>().Select(row => new KeyValuePair<GlobalSetting, object>((GlobalSetting)row["_key"], row["Grund"]))
						.Append(new KeyValuePair<GlobalSetting, object>(GlobalSetting.ZUGFeRD_LastEdited, DbAccessHelpers.Db_NOW)).ToArray();

				if (!settingsManager.SetSettings(a))
					ret = true;
			}

			return !ret;
		}
	}
}
