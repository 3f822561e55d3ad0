using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Helpers;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using System;
using System.Collections.Generic;
using System.IO;

namespace IxvoTia.OfficeKit.DataBase.Migration
{
    public partial class ImportWinOfficePro4xToMSAccess
    {
        private bool Disposed;

        /// <summary>
        /// Repariert die 4.x-Datei (JetComp legt dabei die .old-Sicherung an, die Postmigration
        /// löscht), öffnet sie mit dem Passwort, liest die 4.x-Ini (falls angegeben und vorhanden),
        /// legt die leere Zieldatei an und kopiert die 4.x-Tabellen mit dem Präfix Wo4_ hinein; die
        /// Kopien werden danach auf die erwartete 4.x-Struktur geprüft. false, wenn ein Schritt
        /// fehlschlägt; die Meldung geht an Feedback.
        /// </summary>
        public bool Preparations(string Password, List<KeyValuePair<GlobalSetting, object>> GlobalSettingsCollection)
        {
            if (!File.Exists(_Wo4FilePath))
            {
                Feedback.SendMessage("Die alte Datendatei wurde nicht gefunden: " + _Wo4FilePath, "Import Vorbereitungen", KitMessageType.Error);
                return false;
            }

            Feedback.SendMessage("Die alte Datendatei wird repariert.", "Import Vorbereitungen");
            if (!OfficeKitHelpers<Admin>.RepaireDatabase_With_JetComp(Feedback, _Wo4FilePath))
            {
                Feedback.SendMessage("Die alte Datendatei konnte nicht repariert werden.", "Import Vorbereitungen", KitMessageType.Error);
                return false;
            }
            Feedback.SendMessage("Die alte Datendatei wurde repariert.", "Import Vorbereitungen", KitMessageType.ActionSucceeded);

            try
            {
                Wo4Ini = !string.IsNullOrEmpty(_Wo4IniFilePath) && File.Exists(_Wo4IniFilePath) ? new IniFile(_Wo4IniFilePath) : null;

                Feedback.SendMessage("Die alte Datendatei wird geöffnet.", "Import Vorbereitungen");
                Wo4Con = DbAccessHelpers.New("DbMig_Wo4", MSAccess.GetConnectionString(_Wo4FilePath, Password ?? string.Empty, MSAccess.DbVersions.Access97), DataBaseTypes.MSAccess);
                Wo4Con.Open();

                Feedback.SendMessage("Die neue Datendatei wird angelegt.", "Import Vorbereitungen");
                string TargetFolder = Path.GetDirectoryName(_Wo5FilePath);
                if (!string.IsNullOrEmpty(TargetFolder))
                    OfficeKitHelpers<Admin>.EnsureDirectoryExists(TargetFolder, new List<string>());
                MSAccess.CreateEmptyDatabase(_Wo5FilePath, string.Empty, MSAccess.DbVersions.Access2000, UndoActions);
                Wo5ConString = MSAccess.GetConnectionString(_Wo5FilePath, string.Empty);
                Wo5Con = DbAccessHelpers.New("DbMig_Wo4ToWo5", Wo5ConString, DataBaseTypes.MSAccess);
                Wo5Con.Open();

                Feedback.SendMessage("Die bisherigen Tabellen werden übernommen.", "Import Vorbereitungen");
                ImportWo4xData();
                MigrationHelpers.CheckWo4Structure(Wo5Con, DbUpdateUtil, PrefixOldTables);
                Feedback.SendMessage("Die bisherigen Tabellen wurden übernommen.", "Import Vorbereitungen", KitMessageType.ActionSucceeded);
                return true;
            }
            catch (Exception ex)
            {
                Feedback.SendMessage("Die Vorbereitungen für den Import sind fehlgeschlagen: " + ex.Message, "Import Vorbereitungen", KitMessageType.Error);
                return false;
            }
        }

        /// <summary>
        /// Gibt die beiden Verbindungen frei (nur beim Aufruf über Dispose(), nicht aus dem
        /// Finalizer); ein zweiter Aufruf tut nichts.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (Disposed)
                return;
            Disposed = true;
            if (disposing)
            {
                Wo4Con?.Dispose();
                Wo4Con = null;
                Wo5Con?.Dispose();
                Wo5Con = null;
            }
        }
    }
}
