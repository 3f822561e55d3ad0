/*
 * Holds the connections, file paths and helper state for moving WinOffice pro 4.x data into a
 * version 5 database, and is used as a sequence of steps. The order is Migrate, Postinserts,
 * PostSettings and Postmigration, as called from Import. Migrate only reports that the conversion
 * is unavailable and returns false. ImportWo4xData copies source tables into the target under a
 * "Wo4_" prefix, and Postmigration later deletes those tables. PostSettings derives currency and
 * customer number settings from the target database and the 4.x ini file. Postmigration then
 * disposes the target connection, removes temporary files and repairs the new file.
 */
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Helpers;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.Wo5.GUITools;
using IxvoTia.WinOfficePro5.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;

namespace IxvoTia.OfficeKit.DataBase.Migration
{
    public partial class ImportWinOfficePro4xToMSAccess : IDisposable
    {
        //#######  Memberfelder   ####

        private IDbAccessHelpers Wo4Con;
        /// <summary>
        /// PostSettings treats a null ini as absent and then keeps its euro and customer number
        /// defaults.
        /// </summary>
        private IniFile Wo4Ini;

        private int iZaehler;


        /// <summary>
        /// Target connection shared by ImportWo4xData, Postinserts, PostSettings and Postmigration.
        /// Postmigration disposes it, so no step may use it after that.
        /// </summary>
        private IDbAccessHelpers Wo5Con;
        private string Wo5ConString;
        /// <summary>
        /// Created with true, which is the same flag Import passes for Access targets.
        /// </summary>
        private IDataBaseUtil DbUpdateUtil = DbStructureUpdateUtil.Create(true);

        private string _Wo4FilePath = string.Empty;
        private string _Wo4IniFilePath = string.Empty;
        private int oldNumber = -1;
        private string _Wo5FilePath = string.Empty;
        private string _TargetStorageFolder;
        private string _TargetName;
        /// <summary>
        /// ImportWo4xData adds this prefix to the copied tables, and Postmigration passes it to
        /// DeleteWo4Structure to remove them again.
        /// </summary>
        private const string PrefixOldTables = "Wo4_";
        private IOperationFeedback Feedback;
        private UndoActions UndoActions;


        //####  Konstruktoren   ####
        public ImportWinOfficePro4xToMSAccess(IOperationFeedback Feedback, string Wo4FilePath, string Wo5FilePath, string Wo4IniFilePath, UndoActions UndoActions = null)
        {
            _Wo4FilePath = Wo4FilePath;
            _Wo5FilePath = Wo5FilePath;
            _Wo4IniFilePath = Wo4IniFilePath;
            this.Feedback = Feedback;
            this.UndoActions = UndoActions;
        }

        public ImportWinOfficePro4xToMSAccess(IOperationFeedback Feedback, string Wo4FilePath, string TargetStorageFolder, string TargetName, string Wo4IniFilePath, UndoActions UndoActions = null)
        {
            _Wo4FilePath = Wo4FilePath;
            // For example, folder "D:\Daten" and name "Mandant1" give "D:\Daten/Mandant1.lw",
            // joined with a forward slash.
            _Wo5FilePath = string.Format("{0}/{1}.lw", TargetStorageFolder, TargetName);
            _TargetStorageFolder = TargetStorageFolder;
            _TargetName = TargetName;
            _Wo4IniFilePath = Wo4IniFilePath;
            this.Feedback = Feedback;
            this.UndoActions = UndoActions;
        }

        /// <summary>
        /// Die Überführung der Wo4_-Tabellen in die neue Struktur. Ihre Tabellenzuordnungen sind nicht
        /// überliefert; der Import meldet das und bricht ab, die kopierten Wo4_-Tabellen bleiben im Ziel.
        /// </summary>
        public bool Migrate(DataBaseTypes DbType, List<KeyValuePair<GlobalSetting, object>> GlobalSettingsCollection, out string ConnectionString, out bool LogoNeedsNewInsert)
        {
            // Both out values are set before the error is reported, so callers always get null and
            // false.
            ConnectionString = null;
            LogoNeedsNewInsert = false;
            Feedback.SendMessage("Die Überführung der WinOffice pro 4.x Daten in die neue Struktur ist in dieser Ausgabe nicht enthalten.", "Import", KitMessageType.Error);
            return false;
        }

        /// <summary>
        /// Copies each user table of the 4.x file into the target connection, except the listed
        /// names. It relies on Access SQL's "[file path].[table]" syntax, which lets the target
        /// read straight from the source file by its path.
        /// </summary>
        private void ImportWo4xData()
        {
            var sqlString = new StringBuilder();
            string TableName = string.Empty;

            foreach (DataRow wo4TableRow in Wo4Con.GetUserTables().Rows)
            {
                TableName = wo4TableRow["TABLE_NAME"].ToString();



                switch (TableName)
                {
                    case "FAARArten":
                        break;
                    case "TStandard":
                        break;
                    case "TArtikelGruppen":
                        //  neu angelegt, wird bei der Einführung der Artikelgruppen automatisch angelegt
                        break;
                    case "TAuftragsBezahlung":
                        //  wird bei der Einführung von MinZahl generiert -> unnötig + führte dazu, 
                        //  daß MinZahl Gesamt bei TNrPozierte 6 statt 9 Stellen hatte
                        break;
                    case "TBearbeiter":
                        //  neu angelegt
                        break;
                    case "TKVertreter":
                        //  gab es noch nie
                        break;
                    case "TKAnrede":
                        //  neu angelegt
                        break;
                    case "TKTitel":
                        //  neu angelegt
                        break;
                    case "TZahlungScheckeinreichungTemp":
                        break;
                    case "TZahlungScheckeinreichungTemp_NEU":
                        break;
                    case "TZahlungVScheckTemp":
                        break;
                    default:
                        // The builder is reused for each table, so it is cleared before each
                        // statement is built.
                        sqlString.Remove(0, sqlString.Length);
                        sqlString.Append("SELECT * INTO [");
                        sqlString.Append(PrefixOldTables);
                        sqlString.Append(TableName);
                        sqlString.Append("] FROM [");
                        sqlString.Append(_Wo4FilePath);
                        sqlString.Append("].[");
                        sqlString.Append(TableName);
                        // For example, table "TKunden" with source "C:\alt\daten.mdb" gives
                        // "SELECT * INTO [Wo4_TKunden] FROM [C:\alt\daten.mdb].[TKunden];".
                        sqlString.Append("];");

                        Wo5Con.ExecuteQueryExt(sqlString.ToString());
                        break;
                }
            }
        }

        public void Postinserts(List<KeyValuePair<GlobalSetting, object>> GlobalSettingsCollection, params object[] args)
        {
            // Runs the inserts at the Post_WithMigration insert point and forwards any extra args
            // unchanged.
            DataBaseWinOffice5.Inserts(Wo5Con, DbUpdateUtil, DataBaseWinOffice5.Insertpoint.Post_WithMigration, null, GlobalSettingsCollection, args);
        }

        /// <summary>
        /// Starts from euro currency formats, price overview 1 and both customer number options on.
        /// It adjusts these from the database and the ini file, then appends all ten values to
        /// GlobalSettingsCollection.
        /// </summary>
        public void PostSettings(List<KeyValuePair<GlobalSetting, object>> GlobalSettingsCollection)
        {
            // ################################################
            // DataBaseSettings
            // ################################################
            Feedback.SendMessage("Globale Settingswerte bestimmen.", "Einstellungen");

            var genericTable = new DataTable();

            int OwnReference = -1;
            int ManageVoucherDateAsCalenderDate = 0;
            string strCurSymb = "€";
            string strCurISO = "EUR";
            string strCurFrmt = "#,##0.00 €";
            string strCurFrmt2 = "#,##0.00 EUR";
            string strCurFrmtMinus = "-#,###,##&.## €";
            string strCurFrmtMinus2 = "-#,###,##&.## EUR";
            int OverviewPrice = 1;

            // The mapping table links old reference numbers to new ones. The own-data record is
            // the one whose old number is 1.
            string sqlCmd = String.Format("SELECT * FROM A_PersonEigen_References WHERE OldRefNr=1;");
            genericTable.Clear();
            Wo5Con.FillTable(genericTable, sqlCmd);
            // The own reference is taken only when exactly one mapping row exists. With no row or
            // several rows, OwnReference stays -1.
            if (genericTable.Rows.Count == 1)
            {
                OwnReference = (int)genericTable.Rows[ManageVoucherDateAsCalenderDate]["NewRefNr"];
            }

            
            // Only the exact value "SCHWEIZ" switches all currency formats to Swiss francs and
            // sets the price overview to 2.
            if (Wo4Ini != null && Wo4Ini.ReadString("TSysParameter", "LAND") == "SCHWEIZ")
            {
                OverviewPrice = 2;

                strCurSymb = "Fr";
                strCurISO = "CHF";
                strCurFrmt = "#,##0.00 Fr";
                strCurFrmt2 = "#,##0.00 CHF";
                strCurFrmtMinus = "-#,###,##&.## Fr";
                strCurFrmtMinus2 = "-#,###,##&.## CHF";
            }

            bool boolCustomerNumberExternallySupplied = true;
            bool boolUseCustomerNumberInAdressField = true;

            // Only the exact value "NEIN" turns an option off. A missing ini, a missing key or any
            // other value keeps it on.
            if ((Wo4Ini != null && (Wo4Ini.ReadString("TSysParameter", "KNr_automatisch") == "NEIN")))
                boolCustomerNumberExternallySupplied = false;

            if ((Wo4Ini != null && (Wo4Ini.ReadString("TSysParameter", "KNr_inAdressFeld") == "NEIN")))
                boolUseCustomerNumberInAdressField = false;

            // AddRange appends to the collection, so entries already in the list for the same
            // settings are kept alongside these.
            GlobalSettingsCollection.AddRange(new KeyValuePair<GlobalSetting, object>[]
            {
                new KeyValuePair<GlobalSetting, object>(GlobalSetting.Reference_EigeneDaten, OwnReference),
                new KeyValuePair<GlobalSetting, object>(GlobalSetting.Reference_Waehrung, OverviewPrice),
                new KeyValuePair<GlobalSetting, object>(GlobalSetting.Format_WaehrungSymbol, strCurSymb),
                new KeyValuePair<GlobalSetting, object>(GlobalSetting.Format_WaehrungKuerzel, strCurISO),
                new KeyValuePair<GlobalSetting, object>(GlobalSetting.Format_CurrencyShort, strCurFrmt),
                new KeyValuePair<GlobalSetting, object>(GlobalSetting.Format_CurrencyLong, strCurFrmt2),
                new KeyValuePair<GlobalSetting, object>(GlobalSetting.FormatReport_CurrencyShort, strCurFrmtMinus),
                new KeyValuePair<GlobalSetting, object>(GlobalSetting.FormatReport_CurrencyLong, strCurFrmtMinus2),
                new KeyValuePair<GlobalSetting, object>(GlobalSetting.Create_KundenNr, boolCustomerNumberExternallySupplied),
                new KeyValuePair<GlobalSetting, object>(GlobalSetting.Anschrift_UseKundennummer, boolUseCustomerNumberInAdressField)
            });

            Feedback.SendMessage("Globale Settingswerte wurden bestimmt und eingetragen.", "Einstellungen", KitMessageType.ActionSucceeded);
        }

        /// <summary>
        /// Cleanup order matters. Helper and Wo4_ tables are dropped while Wo5Con is still open,
        /// and the connection is disposed before the wait and the repair that need the file
        /// released.
        /// </summary>
        public void Postmigration()
        {
            //### Hilfstabellen löschen
            Feedback.SendMessage("Hilfstabellen und Abfragen löschen.", "Import Aufräumarbeiten");
            MigrationHelpers.DeleteReferenceTablesAndViews(Wo5Con);
            MigrationHelpers.DeleteWo4Structure(Wo5Con, PrefixOldTables);
            Feedback.SendMessage("Hilfstabellen und Abfragen wurden gelöscht.", "Import Aufräumarbeiten", KitMessageType.ActionSucceeded);

            //### Wo4-Datei bereinigen
            Feedback.SendMessage("Temporäre Dateien löschen.", "Import Aufräumarbeiten");
            // Temporary siblings share the 4.x file's name. For example, "C:\alt\daten.mdb" leads
            // to daten.new, daten.old and daten.lw being deleted if present.
            string newPath = Path.ChangeExtension(_Wo4FilePath, ".new");
            string oldPath = Path.ChangeExtension(_Wo4FilePath, ".old");
            string lwPath = Path.ChangeExtension(_Wo4FilePath, ".lw");
            if (File.Exists(newPath)) File.Delete(newPath);
            if (File.Exists(oldPath)) File.Delete(oldPath);
            if (File.Exists(lwPath)) File.Delete(lwPath);
            Feedback.SendMessage("Temporäre Dateien WinOffice pro4x wurden gelöscht.", "Import Aufräumarbeiten", KitMessageType.ActionSucceeded);

            //### Datenbank aushängen
            Feedback.SendMessage("Warten, bis die Datendatei abgekoppelt ist.", "Import Nachbereitung");
            if (Wo5Con != null) Wo5Con.Dispose();
            bool DbDatenDetached = false;
            string DbDatenLdfPath = Path.ChangeExtension(_Wo5FilePath, ".ldf");

            // Polls every 25 ms until the .ldf file beside the target file is gone, giving up
            // after about five seconds. The repair below runs only if the file really disappeared.
            DateTime endTime = DateTime.Now;
            endTime = endTime.AddSeconds(5);
            do
            {
                Thread.Sleep(25);
                Feedback.SendMessage("Warten...", "Import Nachbereitung");
                if (!File.Exists(DbDatenLdfPath)) DbDatenDetached = true;
                if (DateTime.Compare(DateTime.Now, endTime) > 0) DbDatenDetached = true;
            } while (DbDatenDetached == false);
            Feedback.SendMessage("Die Datendatei wurde abgekoppelt.", "Import Nachbereitung", KitMessageType.ActionSucceeded);


            if (!File.Exists(DbDatenLdfPath))
            {
                Feedback.SendMessage("Die neue Datendatei wird repariert.", "Import Nachbereitung");
                // After a successful repair, the .old file beside the target is deleted.
                if (OfficeKitHelpers<Admin>.RepaireDatabase_With_JetComp(Feedback, _Wo5FilePath))
                {
                    //## CleanUp again
                    string oldWo5Path = Path.ChangeExtension(_Wo5FilePath, ".old");
                    if (File.Exists(oldWo5Path)) File.Delete(oldWo5Path);
                }
                Feedback.SendMessage("Die neue Datendatei wurde repariert.", "Import Nachbereitung", KitMessageType.ActionSucceeded);
            }
        }

        /// <summary>
        /// Follows the usual dispose pattern: Dispose(true) runs the cleanup, then the finalizer is
        /// suppressed. The finalizer calls Dispose(false) instead.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~ImportWinOfficePro4xToMSAccess()
        {
            Dispose(false);
        }

    }
}
