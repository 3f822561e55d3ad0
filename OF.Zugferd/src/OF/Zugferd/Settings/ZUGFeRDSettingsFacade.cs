/*
 * Runs the automatic ZUGFeRD configuration of the settings items and of the article-line defaults
 * stored on document templates. DoAutoSettings first asks AreAutoSettingsRequired, lets every
 * settings item fill in its values through DoAutoSettingsFor, then stores the items inside one
 * database transaction. Only if storing worked does it call AdjustVorgangTemplates, which fills
 * blank unit and tax-category fields on detail rows. Messages from every stage are gathered into
 * one text. The last-run setting is written only when every stage succeeded, and
 * AreAutoSettingsRequired later compares that value against the cutoff and the license start.
 */
namespace OF.Zugferd.Settings {
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;
    using IxvoTia.OfficeKit.Logon;
    using IxvoTia.OfficeKit.Data;
    using IxvoTia.OfficeKit.Plugin;
    using System.Diagnostics;
    using IxvoTia.OfficeKit.ErrorHandling;
    using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
    using static IxvoTia.OfficeKit.Plugin.SettingsManager;

    internal static class ZUGFeRDSettingsFacade {

        /// <summary>
        /// Lower bound for the stored last-run time: a run recorded before this value does not
        /// count, so AreAutoSettingsRequired keeps returning true.
        /// </summary>
        private static DateTime preAutoSetDate = new DateTime(2025, 1, 30);// Datum, vor dem die Automatische Umstellung der Steuer-Einstellungen nötig ist.

        #region AUTO SETTINGS

        #region DoAutoSettings

        /// <summary>
        /// The VAT item is created first and handed to the reason item, so both work on the same
        /// instance; the array order is the order in which AutosetAll and Store are later called.
        /// </summary>
        internal static SettingsContextItem[] CreateSettingsContextItems(ISettingsManager configuratonManager, SettingsDictionaryContainer settings) {
            var mwstItem = new MWStSettingsContextItem();

            return new SettingsContextItem[] {
                mwstItem
                , new MWStReasonSettingsContextItem(configuratonManager, settings, mwstItem)
                , new EinheitSettingsContextItem()
                , new ZahlungsartSettingsContextItem()
            };
        }


        
        /// <summary>
        /// Returns true when the stored auto-settings version is missing, is not a Version, or is
        /// older than Versioning.AutoSettings. Otherwise it returns false only if the last run is a
        /// DateTime not earlier than the cutoff and no valid add-on license has an owner start date
        /// after that run. Example: the last run lies after the cutoff, but a license valid from a
        /// later day was added, so the run is required again.
        /// </summary>
        internal static bool AreAutoSettingsRequired() {
            object lastSuccess = SettingsManager.GetSetting(SettingsManager.GlobalSetting.ZUGFeRD_AutoSettingsLastRun);
            object version     = SettingsManager.GetSetting(SettingsManager.GlobalSetting.ZUGFeRD_AutoSettingsVersion);
            if (version is not Version v || v < Versioning.AutoSettings)
                return true;

            // A last-run value that is missing or not a DateTime skips this block and falls
            // through to true.
            if (lastSuccess is DateTime ls
                && preAutoSetDate <= ls
                && !(PrincipalAccess.GetValidAddonLicense("OF.PL.ZUGFeRD") is { } license
                    && license.Owner.ValidFrom > ls))
            {
                Trace.TraceInformation($"ZUGFeRD\tAutoSettings last executed: {ls} (required after {preAutoSetDate})");
                return false;
            }
            return true;
        }

        /// <summary>
        /// führt alle automatischen Einstellungen durch, die für ZUGFeRD notwendig sind.
        /// </summary>
        /// <returns>true bei Erfolg, false bei Fehlern, null wenn die Einstellungen nicht erforderlich sind</returns>
        static internal bool? DoAutoSettings(ISettingsManager configuratonManager, SettingsDictionaryContainer settings, out string messages, bool force = false) {
            // force skips the requirement check; a null return tells the caller nothing was
            // attempted, which is distinct from false.
            messages = null;
            if (!force && !AreAutoSettingsRequired()) {
                Trace.TraceInformation($"ZUGFeRD AutoSettings not executed as not required.");
                return null;
            }
            var items = CreateSettingsContextItems(configuratonManager, settings);
            var sb = new StringBuilder();
            var changesSuccess  = true;
            var storageSuccess  = true;                 // Gibt an, ob die Einstellungen erfolgreich gespeichert werden konnten.
            // Starts false so success() stays false if the templates are never adjusted, for
            // example when storing failed or an exception came first.
            var templatesSuccess = false;               // Gibt an, ob die Artikelzeilen-Voreinstellungen erfolgreich angepasst werden konnten.
            Exception exception = null;
            // The lambdas read the flags at call time, so they see the values set later in
            // try/catch. storageSucceeded ignores changesSuccess and templatesSuccess, so the
            // transaction is committed even if some items could not be fully auto-set or templates
            // still need manual work.
            var success         = new Func<bool>(() => changesSuccess && storageSuccess && templatesSuccess && exception == null);
            var storageSucceeded= new Func<bool>(() => storageSuccess && exception == null);

            Trace.TraceInformation($"IN ZUGFeRD.DoAutoSettings()");
            // Autoset failures do not stop the run; the items are still stored with whatever
            // values they received.
            changesSuccess = DoAutoSettingsFor(items, out var message);
            Trace.TraceInformation($"OUT ZUGFeRD.DoAutoSettings(): {message ?? "NULL"}");
            if (!changesSuccess) sb.AppendLine(message);

            using (var db = DbManager.CreateMainDbAccess("ZF_Store")) {
                var openflag = db.Open();
                db.OpenTransaction();
                try {
                    // Every item is stored even after one fails, so all failing titles end up in
                    // the message.
                    foreach (var item in items)
                        if (!item.Store(db)) {
                            Trace.TraceWarning($"ZUGFeRD AutoSettings: {item.Titel} kann nicht gespeichert werden!");
                            sb.AppendLine($"{item.Titel} kann nicht gespeichert werden!");
                            storageSuccess = false;
                        }

                    if (storageSuccess) {
                        // Runs on the same open connection and transaction, so its updates are
                        // committed or rolled back together with the stored items. autoChanges is
                        // discarded; only the manual-change text reaches the caller, and a null
                        // there appends just an empty line.
                        templatesSuccess = AdjustVorgangTemplates(db, out var autoChanges, out var neededManualChanges);
                        sb.AppendLine(neededManualChanges);
                    } else {
                        Trace.TraceWarning($"ZUGFeRD AutoSettings: VorgangTemplates wurden nicht angepasst.");
                        sb.AppendLine($"VorgangTemplates wurden nicht angepasst.");
                    }
                } catch (Exception ex) {
                    // Any exception from Store or from the template adjustment is recorded here,
                    // which turns both lambdas false and makes the finally block roll back.
                    exception = ex;
                    Trace.TraceError("ZUGFeRD AutoSettings: Fehler beim Speichern: " + ex.Message);
                    sb.AppendLine("Fehler beim Speichern: " + ex.Message).AppendLine();
                } finally {
                    // Commits when all stores succeeded and no exception occurred, otherwise rolls
                    // back.
                    db.CloseTransaction(storageSucceeded());
                    db.Close(openflag);
                }

                // Only a fully successful run records the time, so a failed run leaves the
                // previous last-run value in place.
                if (success())
                    configuratonManager.SetSetting(SettingsManager.GlobalSetting.ZUGFeRD_AutoSettingsLastRun, DateTime.Now);

                messages = sb.ToString();
                return success();
            }
        }
        /// <summary>
        /// Calls AutosetAll on every item regardless of earlier failures. Each failure adds one
        /// line naming the item title, while the item's own detail text goes only to the trace.
        /// messages is null when all items succeeded.
        /// </summary>
        internal static bool DoAutoSettingsFor(SettingsContextItem[] items, out string messages) {
            var sb = new StringBuilder();
            bool success = true;

            foreach (var item in items) {
                StringBuilder message = new StringBuilder();
                if (!item.AutosetAll(message)) {
                    sb.AppendLine($"{item.Titel} kann nicht vollständig automatisch für ZUGFeRD konfiguriert werden.");
                    Trace.TraceWarning($"ZUGFeRD AutoSettings: {item.Titel} kann nicht vollständig automatisch für ZUGFeRD konfiguriert werden.");
                    if (message.Length > 0) Trace.TraceWarning($"ZUGFeRD AutoSettings: {message}");
                    success = false;
                }
            }
            messages = success ? null : sb.ToString();
            return success;
        }
        #endregion DoAutoSettings

        #region AdjustVorgangTemplates
        /// <summary>
        /// Fills blank ZUGFeRD unit and tax-category fields on the detail rows of document
        /// templates from the unit and VAT lookup tables, writes those changes back, and reports
        /// templates that still need manual attention. The three queries share one filter, so all
        /// three tables describe the same detail rows. The first holds the current values; the
        /// second and third hold the proposed unit and category per detail, each with an invalid
        /// flag set when no lookup match exists.
        /// </summary>
        internal static bool AdjustVorgangTemplates(IDbAccessHelpers db, out string autoChanges, out string neededManualChanges) {
            autoChanges = null; neededManualChanges = null;
            var ds = new DataSet();
            var tables = new Queue<DataTable>();
            DataTable t, te, ts;
            // The callback hands out the tables in this order and returns null once the queue is
            // empty, so this order has to match the order of the three SELECT statements.
            tables.Enqueue(t = ds.Tables.Add("TVorgangDetail") );
            tables.Enqueue(te = ds.Tables.Add("opt_ZF_Einheit"));
            tables.Enqueue(ts = ds.Tables.Add("opt_ZF_Steuerkategorie"));
            db.FillTableSet(() => tables.Count > 0 ? tables.Dequeue() : null
                , @"/****** Skript für SelectTopNRows-Befehl aus SSMS ******/
SELECT vd.[VorgangDetailID]
    ,vd.[VorgangID]
	,vd.[VorgangDetailTyp_FixedChoiceID] AS DetailTyp
	,vd.[Einheit]
    ,vd.[ZF_Einheit]
    ,vd.[MWSt]
    ,vd.[ZF_Steuerkategorie]
	,vt.Bezeichnung
	,IIF(vd.ZF_Einheit IS NULL OR vd.ZF_Steuerkategorie IS NULL 
         OR vd.ZF_Einheit = '' OR vd.ZF_Steuerkategorie = ''
         , 1, 0) AS [must change]
FROM [of].[TVorgangDetail] vd
INNER JOIN [of].[TVorgang] v ON vd.VorgangID = v.VorgangID
INNER JOIN [of].[TVorgangTyp_FixedChoice] vt ON vt.VorgangTyp_FixedChoiceID = (v.VorgangTyp_FixedChoiceID-1)
WHERE 
vd.VorgangDetailTyp_FixedChoiceID IN(1,2,3,8,9,10,12,13)
AND v.VorgangTyp_FixedChoiceID IN(2,4,6,8,10,12,14,16,18,20,22,24,26,28,30,32,34)
AND v.Geloescht <> 1;

SELECT vd.[VorgangDetailID]
	,ae.[ZUGFeRD] AS [NEU:ZF_Einheit]
	,IIF(vd.ZF_Einheit = ae.ZUGFeRD, 1, 0) AS [unchanged]
	,IIF(ae.[ZUGFeRD] IS NULL, 1, 0) AS [invalid]
FROM [of].[TVorgangDetail] vd
INNER JOIN [of].[TVorgang] v ON vd.VorgangID = v.VorgangID
INNER JOIN [of].[TVorgangTyp_FixedChoice] vt ON vt.VorgangTyp_FixedChoiceID = (v.VorgangTyp_FixedChoiceID-1)
LEFT JOIN [of].[TArtikelEinheit_FixedChoice] ae ON ae.Bezeichnung = vd.Einheit
WHERE 
vd.VorgangDetailTyp_FixedChoiceID IN(1,2,3,8,9,10,12,13)
AND v.VorgangTyp_FixedChoiceID IN(2,4,6,8,10,12,14,16,18,20,22,24,26,28,30,32,34)
AND v.Geloescht <> 1;

SELECT vd.[VorgangDetailID]
	,am.ZUGFeRD_Category AS [NEU:ZF_Steuerkategorie]
	,IIF(vd.ZF_Steuerkategorie = am.ZUGFeRD_Category, 1, 0) AS [unchanged]
	,IIF(am.ZUGFeRD_Category IS NULL, 1, 0) AS [invalid]
FROM [of].[TVorgangDetail] vd
INNER JOIN [of].[TVorgang] v ON vd.VorgangID = v.VorgangID
INNER JOIN [of].[TVorgangTyp_FixedChoice] vt ON vt.VorgangTyp_FixedChoiceID = (v.VorgangTyp_FixedChoiceID-1)
LEFT JOIN [of].[TArtikelMWSt_FixedChoice] am ON am.Wert = vd.MWSt
WHERE 
vd.VorgangDetailTyp_FixedChoiceID IN(1,2,3,8,9,10,12,13)
AND v.VorgangTyp_FixedChoiceID IN(2,4,6,8,10,12,14,16,18,20,22,24,26,28,30,32,34)
AND v.Geloescht <> 1;", MissingSchemaAction.Ignore);
            var cVorgangID          = t.Columns["VorgangID"];
            var cVorgangDetailID    = t.Columns["VorgangDetailID"];
            var cMustChange         = t.Columns["must change"];
            var                         cUnchanged  = t.Columns["unchanged"];
            var cSteuerkategorie    = t.Columns["ZF_Steuerkategorie"];
            var cEinheit            = t.Columns["ZF_Einheit"];
            var cBezeichnung        = t.Columns["Bezeichnung"];

            var cNSteuerkategorie   = ts.Columns["Neu:ZF_Steuerkategorie"];
            var cNEinheit           = te.Columns["Neu:ZF_Einheit"];

            // Groups rows by template ID and then by detail ID, keeping the first row per detail.
            // The values remain rows of t, so assignments made through the dictionary change t
            // itself. Example: details 7 and 8 of template 3 give {3: {7: row7, 8: row8}}.
            Func<IEnumerable<DataRow>, Dictionary<int, Dictionary<int, DataRow>>> groupExtracting = source => source
                .GroupBy(r => (int)r[cVorgangID])
                .Select(g => new {
                    VorgangID       = g.Key,
                    OptionsByDetail = g.GroupBy(r => (int)r[cVorgangDetailID])
                        .Select(g2 => new { VorgangDetailID = g2.Key, Options = g2.FirstOrDefault() })
                        .ToDictionary(key => key.VorgangDetailID, val => val.Options)
                })
                .ToDictionary(key => key.VorgangID, val => val.OptionsByDetail);
            // Only rows flagged by the query, or with a blank unit or category, take part in the
            // automatic filling.
            var dict                = groupExtracting(ds.Tables[0].Select().Where(r => (int)r[cMustChange] == 1
                || string.IsNullOrWhiteSpace(r[cEinheit]         .ToString())
                || string.IsNullOrWhiteSpace(r[cSteuerkategorie] .ToString())
                ));
            var autoAdjustments     = new List<DataRow>();
            var options             = new Dictionary<int, DataRow[]>();
            var neededManual        = new Dictionary<int, DataRow[]>();
            var deletedVea          = new List<string>();
            var success             = true;
            foreach (var item in dict) {
                // A unit is filled only when it is blank and exactly one proposal row exists for
                // that detail ID, which is column 0 of te.
                foreach (var item2 in item.Value.Where(a => string.IsNullOrWhiteSpace(a.Value[cEinheit].ToString())
                    && te.Rows.Cast<DataRow>().Where(r => (int)r[0] == a.Key).Count() == 1)) {
                    var row = te.Rows.Cast<DataRow>().Where(r => (int)r[0] == item2.Key).FirstOrDefault();
                    // Writes into the row of t. The template name is recorded once per changed
                    // field, so a template can appear several times until it is deduplicated
                    // below.
                    item2.Value[cEinheit] = row[cNEinheit];
                    deletedVea.Add(item2.Value[cBezeichnung].ToString());
                }
            }
            // Same pass for the tax category, using the proposals from ts.
            foreach (var item in dict) {
                foreach (var item2 in item.Value.Where(a => string.IsNullOrWhiteSpace(a.Value[cSteuerkategorie].ToString())
                    && ts.Rows.Cast<DataRow>().Where(r => (int)r[0] == a.Key).Count() == 1)) {
                    var row = ts.Rows.Cast<DataRow>().Where(r => (int)r[0] == item2.Key).FirstOrDefault();
                    item2.Value[cSteuerkategorie] = row[cNSteuerkategorie];
                    deletedVea.Add(item2.Value[cBezeichnung].ToString());
                }
            }

            // Keeps each template name once; this count is what the auto-change message reports.
            // Example: a template with both fields filled on two details is listed four times
            // before this line and once after.
            deletedVea        = deletedVea.GroupBy(a => a).Select(a => a.Key).ToList();

            // A row of t still needs attention when either field is blank after the fills, or when
            // a valid proposal (invalid flag at index 3 equal to 0) differs from the current
            // value.
            var invalids        = t.Rows.Cast<DataRow>().Where(r => string.IsNullOrWhiteSpace(r[cSteuerkategorie].ToString())
                || string.IsNullOrWhiteSpace(r[cEinheit].ToString())
                || te.Rows.Cast<DataRow>().Where(re => (int)re[0] == (int)r[0] && re[cNEinheit].ToString() != r[cEinheit].ToString() && (int)re[3] == 0).Count() >= 1
                || ts.Rows.Cast<DataRow>().Where(re => (int)re[0] == (int)r[0] && re[cNSteuerkategorie].ToString() != r[cSteuerkategorie].ToString() && (int)re[3] == 0).Count() >= 1
            ).ToArray();
            var invalidViews    = invalids.Select(r => r[cBezeichnung].ToString()).ToArray();
            if (deletedVea.Count > 0) {
                var neededColumnsforUpdate
                    = new[] { cVorgangDetailID, cEinheit, cSteuerkategorie };
                // Drops every column except detail ID, unit and tax category so the table matches
                // the three-column update statement. invalidViews must already be built at this
                // point, because Bezeichnung is removed here.
                foreach (DataColumn column in t.Columns.Cast<DataColumn>()
                    .Where(c => !neededColumnsforUpdate.Contains(c))     .ToArray())
                    t.Columns.Remove(column);
                // The callback clears success as soon as any row update reports errors.
                db.UpdateDataTable(t, "SELECT [VorgangDetailID],[ZF_Einheit],[ZF_Steuerkategorie] FROM [TVorgangDetail]"
                , (sz, args) => success &= args.EventArgs.Errors == null); }
            // Messages are built only when rows still need manual work, or when filled rows failed
            // to save; && binds tighter than ||.
            if (invalids.Length > 0 || deletedVea.Count > 0 && !success) {
                autoChanges = success && deletedVea.Count > 0 ? $"Es wurden {deletedVea.Count} automatische Anpassungen vorgenommen." : "";
                // On a save failure the auto-filled templates also count as needing manual work;
                // they are merged with the invalid ones without duplicates and sorted.
                if (!success)
                    neededManualChanges = string.Join(", ", deletedVea.Concat(invalidViews).GroupBy(a => a).Select(a => a.Key).OrderBy(a => a));
                else neededManualChanges = string.Join(", ", invalidViews.OrderBy(a => a));
                if (!string.IsNullOrEmpty(autoChanges))
                    autoChanges         = $"Folgende Vorgangs-Voreinstellungen wurden aufgrund Ihrer Änderungen automatisch angepasst:{Environment.NewLine}"
                        + autoChanges + (string.IsNullOrEmpty(neededManualChanges) ? "" : Environment.NewLine + Environment.NewLine);
                if (!string.IsNullOrEmpty(neededManualChanges))
                    neededManualChanges = $"Folgende Vorgangs-Voreinstellungen müssen aufgrund Ihrer Änderungen manuell angepasst oder überprüft werden:{Environment.NewLine}" + neededManualChanges;
                // The combined text goes to the trace and to a log file, while neededManualChanges
                // keeps only its own part, which is what the caller appends to its messages.
                var msg = "Bitte Überprüfen Sie, ob in der Artikelzeile ihrer Vorgangs-Voreinstellungenn die ZUGFeRD Felder korrekt befüllt sind." + Environment.NewLine + Environment.NewLine
                    + autoChanges + neededManualChanges + Environment.NewLine + Environment.NewLine + "Aufruf über Menü->Grundeinstellungen ... - Rechnung (Voreinstellungen)";
                Trace.TraceWarning("ZUGFeRD AutoSettings:{0}{1}", Environment.NewLine, msg);
                ErrorHandler.WriteMessageFileToLog("ZUGFeRD AutoSettings.err", msg, ErrorHandler.LogLevel.Light);
            }
            // neededManualChanges stays null when the block above is skipped, so a run with
            // nothing left to fix returns true.
            return string.IsNullOrWhiteSpace(neededManualChanges);
        }
        #endregion AdjustVorgangTemplates
        #endregion AUTO SETTINGS
    }
}
