/*
 * Sets the standard currency in the settings. It computes four currency format strings from the
 * current base settings, then writes the currency ID, symbol, abbreviation and those formats to a
 * settings container via Customize or to a settings manager via SetSettings. The overloads that
 * take only an ID first look the currency up in the database and return false unless exactly one
 * row matches.
 */
using System.Collections.Generic;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Helpers;


namespace IxvoTia.OfficeKit.Shared
{
    /// <summary>
    /// Helper for working with Settings
    /// </summary>
    public static class SettingsManagerHelpers
    {
        /// <summary>
        /// Applies the pairs from GetStandardWaehrungSettings to SC one at a time, in array order.
        /// </summary>
        public static void SetStandardWaehrung(SettingsDictionaryContainer SC, int WID, string WSymbol, string WKuerzel)
        {
            foreach (var container in GetStandardWaehrungSettings(WID, WSymbol, WKuerzel))
            {
                SC.Customize(container.Key, container.Value);
            }
        }

        public static bool SetStandardWaehrung(ISettingsManager SM, int WID)
        {
            // Matching fewer or more than one row leaves the settings untouched and yields false.
            var Result = GetWaehrungIDEntry(WID);
            if (Result.Rows.Count != 1)
            {
                return false;
            }
            // Symbol and Kuerzel are read from the single matching row and passed on as text.
            SetStandardWaehrung(SM, WID, Result.Rows[0]["Symbol"].ToString(), Result.Rows[0]["Kuerzel"].ToString());
            return true;
        }

        public static bool SetStandardWaehrung(SettingsDictionaryContainer SC, int WID)
        {
            var Result = GetWaehrungIDEntry(WID);
            if (Result.Rows.Count != 1)
            {
                return false;
            }
            SetStandardWaehrung(SC, WID, Result.Rows[0]["Symbol"].ToString(), Result.Rows[0]["Kuerzel"].ToString());
            return true;
        }

        /// <summary>
        /// Returns the columns WID, Kuerzel and Symbol for the given currency ID, using a main
        /// database access helper that is disposed when the query returns.
        /// </summary>
        private static System.Data.DataTable GetWaehrungIDEntry(int WID)
        {
            using (IDbAccessHelpers Dac = DbManager.CreateMainDbAccess("SMH_GWrg"))
            {
                return Dac.DbQueryTable(string.Format("SELECT [Waehrung_FixedChoiceID] AS [WID], [Kuerzel], [Symbol] FROM [TWaehrung_FixedChoice] WHERE [Waehrung_FixedChoiceID]={0}", WID));
            }
        }

        public static void SetStandardWaehrung(ISettingsManager SM, int WID, string WSymbol, string WKuerzel)
        {
            // Passes all seven pairs to the manager in a single SetSettings call.
            SM.SetSettings(GetStandardWaehrungSettings(WID, WSymbol, WKuerzel));
        }

        private static KeyValuePair<GlobalSetting, object>[] GetStandardWaehrungSettings(int WID, string WSymbol, string WKuerzel)
        {
            // Base supplies the currently configured formats and currency symbols, which the
            // adjustments below search for and replace.
            SettingsDictionaryContainer Base = SettingsManager.GetSettings(false);

            // Decimals of -1 keep the decimal count already in each base format. The short formats
            // take WSymbol and the long formats take WKuerzel, each replacing the symbol or
            // abbreviation found in the base format.
            string SymbFormatCurrency = FloatFormatHelpers.AdjustCurrencyFormat(GlobalSetting.Format_CurrencyShort, Base, -1, WSymbol);
            string AbbrFormatCurrency = FloatFormatHelpers.AdjustCurrencyFormat(GlobalSetting.Format_CurrencyLong, Base, -1, WKuerzel);
            string SymbFormatReportCurrency = FloatFormatHelpers.AdjustCurrencyFormat(GlobalSetting.FormatReport_CurrencyShort, Base, -1, WSymbol);
            string AbbrFormatReportCurrency = FloatFormatHelpers.AdjustCurrencyFormat(GlobalSetting.FormatReport_CurrencyLong, Base, -1, WKuerzel);

            return new[] {
                new KeyValuePair<GlobalSetting, object>(GlobalSetting.Reference_Waehrung, WID),
                new KeyValuePair<GlobalSetting, object>(GlobalSetting.Format_WaehrungSymbol, WSymbol),
                new KeyValuePair<GlobalSetting, object>(GlobalSetting.Format_WaehrungKuerzel, WKuerzel),
                new KeyValuePair<GlobalSetting, object>(GlobalSetting.Format_CurrencyShort, SymbFormatCurrency),
                new KeyValuePair<GlobalSetting, object>(GlobalSetting.Format_CurrencyLong, AbbrFormatCurrency),
                new KeyValuePair<GlobalSetting, object>(GlobalSetting.FormatReport_CurrencyShort, SymbFormatReportCurrency),
                new KeyValuePair<GlobalSetting, object>(GlobalSetting.FormatReport_CurrencyLong, AbbrFormatReportCurrency),
            };
        }
    }
}
