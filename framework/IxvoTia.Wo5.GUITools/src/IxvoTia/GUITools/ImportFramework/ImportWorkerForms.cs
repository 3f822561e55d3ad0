/*
 * Supplies the import worker's user feedback for Windows Forms: a wait cursor while working and
 * modal message boxes for each outcome and each mapping or value problem. The four result handlers
 * first switch off main and sub process feedback and call Finished, so progress display ends
 * before a dialog appears. The value-error handlers turn the user's button choice into out flags
 * that tell the base class to abort the import or drop rows. The prepare-failure hook throws
 * instead of asking.
 */
using System;
using System.Windows.Forms;
using System.Data;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.ImportFramework;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using IxvoTia.OfficeKit.Helpers;

using SIO = System.Collections.Generic;

namespace IxvoTia.GUITools.ImportFramework
{
    public abstract class ImportWorkerForms : ImportWorker
    {
        public ImportWorkerForms( ImportSession Session )
            : base( Session )
        {
        }

        /// <summary>
        /// Paired with SignalFinished, which puts the default cursor back.
        /// </summary>
        protected override void SignalWorking()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        protected override void SignalFinished()
        {
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// UpdateCnt rows were processed out of TotalCnt; SyncCnt plus MultiSyncCnt of them matched
        /// existing data and count as updated, the rest as new. Example: Total 10, Update 8, Sync
        /// 3, MultiSync 2 gives 8 of 10 processed, 3 new and 5 updated, plus the removal note
        /// because 10 - 8 &gt; 0.
        /// </summary>
        protected override void HandleImportUpdateSucceeded(IOperationFeedback Feedback, int UpdateCnt, int TotalCnt, int SyncCnt, int MultiSyncCnt, bool showFeedback)
        {
            Feedback.UseMainProcesseFeedback = false;
            Feedback.UseSubProcesseFeedback = false;
            Feedback.Finished();

            if (showFeedback)
            {
                // Placeholder 7 is the note that the remaining rows were removed, or empty when
                // every row was processed.
                MessageBox.Show(string.Format(
                    "Von {2} Datensätzen wurden {1} verarbeitet (neu: {3}, aktualisiert: {4} ).{0}{7}",
                    Environment.NewLine, UpdateCnt, TotalCnt, (UpdateCnt - (SyncCnt + MultiSyncCnt)), (SyncCnt + MultiSyncCnt), SyncCnt, MultiSyncCnt,
                    (TotalCnt - UpdateCnt) > 0 ? "Die restlichen Datensätze wurden aus dem Import entfernt!" : string.Empty),
                    "Import", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Always returns false after telling the user the import failed; no counts are shown.
        /// </summary>
        protected override bool HandleImportUpdateFailed(IOperationFeedback Feedback, int UpdateCnt, int TotalCnt, int SyncCnt, int MultiSyncCnt)
        {
            Feedback.UseMainProcesseFeedback = false;
            Feedback.UseSubProcesseFeedback = false;
            Feedback.Finished();

            System.Windows.Forms.MessageBox.Show("Der Import ist fehlgeschlagen!", "Import", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            return false;
        }

        /// <summary>
        /// Shows a fixed explanation with advice to split the file into smaller ones. The error
        /// description from ErrorHandler is not part of that text; it goes to the clipboard
        /// instead, as the dialog announces.
        /// </summary>
        protected override void HandleImportUpdateException(IOperationFeedback Feedback, Exception DbEx, int UpdateCnt, int TotalCnt, int SyncCnt, int MultiSyncCnt )
        {
            Feedback.UseMainProcesseFeedback = false;
            Feedback.UseSubProcesseFeedback = false;
            Feedback.Finished();

            string SqlErrInfo = ErrorHandler.GetErrorDescription(DbEx);
            MessageBox.Show(string.Format(
                "Der Import ist fehlgeschlagen!{0}{0}Beim Import größerer Datenmengen kann es in Ausnahmefällen zu Fehlern kommen.{0}{0}(Der Fehlertext wurde in der Zwischenablage hinterlegt.){0}Der Fehler wurde abgefangen, die Datenbank wurde nicht beschädigt!{0}{0}Die Daten wurden nicht importiert.{0}{0}Teilen Sie die zu importierende Datei in mehrere kleinere Dateien und führen den Import erneut durch.",
                Environment.NewLine, UpdateCnt, TotalCnt, SyncCnt, MultiSyncCnt, SqlErrInfo),
                "Import", MessageBoxButtons.OK, MessageBoxIcon.Error);

            // Runs only after the modal dialog is closed and replaces the clipboard's text.
            System.Windows.Forms.Clipboard.SetText(SqlErrInfo);
        }

        /// <summary>
        /// The note about removed rows appears only when TotalCnt is above zero, meaning there were
        /// rows but none was imported.
        /// </summary>
        protected override void HandleNoDataToImport(IOperationFeedback Feedback, int UpdateCnt, int TotalCnt, int SyncCnt, int MultiSyncCnt)
        {
            Feedback.UseMainProcesseFeedback = false;
            Feedback.UseSubProcesseFeedback = false;
            Feedback.Finished();

            MessageBox.Show(string.Format(
                "Es wurden keine Daten importiert.{0}{5}",
                Environment.NewLine, UpdateCnt, TotalCnt, SyncCnt, MultiSyncCnt,
                TotalCnt > 0 ? "Alle ausgewählten Datensätze wurden aus dem Import entfernt!" : string.Empty),
                "Import", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Throws rather than showing a dialog, so the failure propagates to the code that started
        /// the import.
        /// </summary>
        protected override void HandlePrepareImportFailed()
        {
            throw new DataException("Initialisierung zur Mehrfachbenutzung der Importdaten fehlgeschlagen. Bitte starten Sie das Importplugin erneut.");
        }



        /// <summary>
        /// Shows the validator's own message; nothing is returned to the caller.
        /// </summary>
        protected override void HandleMappingRequirementsNotMet(MappingInfosValid MLValidator)
        {
            System.Windows.Forms.MessageBox.Show(MLValidator.Message, "Zuweisungsfehler");
        }

        /// <summary>
        /// Same text as HandleNoSyncField, shown with an error icon instead of a warning.
        /// </summary>
        protected override void HandleSyncRequirementsNotMet()
        {
            MessageBox.Show(string.Format(
                "Damit Daten synchronisiert werden können muss bei der 'Feldzuordnung' bei mindestens einer Verknüpfung in der Spalte '(*)' ein Häkchen gesetzt werden, damit in der Datenbank auf schon vorhandene Daten geprüft werden kann.{0}{0}Bitte setzen Sie jetzt das Häkchen bei der Verknüpfung deren Daten auf Gleicheit geprüft werden sollen.",
                Environment.NewLine, "office freund"),
                "office freund", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        protected override void HandleNoMappingAvailable()
        {
            MessageBox.Show(string.Format(
                "Damit Daten importiert werden können muss bei der 'Feldzuordnung' mindestens ein{0}'ImportFeld' (aus Ihrer zu importierenden Datei) mit dem entsprechenden{0}'ZielFeld' (aus der {1} Datenbank) verknüpft werden.{0}{0}Bitte nehmen Sie jetzt die Verknüpfung vor.",
                Environment.NewLine, "office freund"),
                "office freund", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// maxCnt is shown as the upper limit of links that may be marked for synchronisation.
        /// </summary>
        protected override void HandleToManySyncFields(int maxCnt)
        {
            MessageBox.Show(string.Format(
                "Damit Daten synchronisiert werden können darf bei der 'Felderzuordnung' nur bei höchstens {0} Verknüpfungen in der Spalte '(*)' ein Häkchen gesetzt werden, damit in der Datenbank auf schon vorhandene Daten geprüft werden kann.",
                maxCnt ),
                "office freund", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        protected override void HandleNoSyncField()
        {
            MessageBox.Show(string.Format(
                "Damit Daten synchronisiert werden können muss bei der 'Felderzuordnung' bei mindestens einer Verknüpfung in der Spalte '(*)' ein Häkchen gesetzt werden, damit in der Datenbank auf schon vorhandene Daten geprüft werden kann.{0}{0}Bitte setzen Sie jetzt das Häkchen bei der Verknüpfung deren Daten auf Gleicheit geprüft werden sollen.",
                Environment.NewLine, "office freund"),
                "office freund", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Asks whether rows whose values cannot be mapped in one column should still be imported
        /// with the field left empty. Yes keeps both flags false, No sets removeRows, and Cancel
        /// confirms the abort to the user and sets abortAll.
        /// </summary>
        protected override void HandleValuesThatCannotBeMapped( SIO::KeyValuePair<DataColumn, ErrorLocationList> KVErrors,
            out Boolean abortAll, out Boolean removeRows)
        {
            // Both out parameters must be assigned on every path, so they start as "import and
            // keep the rows".
            abortAll = false;
            removeRows = false;

            // KVErrors.Key gives the column name, and the count of its error locations is shown as
            // the number of affected rows.
            switch (System.Windows.Forms.MessageBox.Show(string.Format(
                "Im Feld '{1}' existieren Werte, die nicht zugewiesen werden können.{0}" + (KVErrors.Value.Count > 1 ?
                "Betroffen sind hiervon {2} Daten-Zeilen.{0}" :
                "Betroffen sind hiervon {2} Daten-Zeilen.{0}") +
                "{0}Sollen die betroffenen Zeilen trotzdem importiert werden (das Feld bleibt dabei leer)?",
                Environment.NewLine, KVErrors.Key.ColumnName, KVErrors.Value.Count),
                "Fehler beim Importieren",
                System.Windows.Forms.MessageBoxButtons.YesNoCancel,
                System.Windows.Forms.MessageBoxIcon.Information))
            {
                case System.Windows.Forms.DialogResult.Cancel:
                    System.Windows.Forms.MessageBox.Show("Der Import wurde abgebrochen!", "Import", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    abortAll = true;
                    break;
                case System.Windows.Forms.DialogResult.No:
                    removeRows = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The rows with missing values are announced as skipped. The only choice is OK to continue
        /// or Cancel to abort everything, reported through abortAll.
        /// </summary>
        protected override void HandleMissingValueErrors( SIO::KeyValuePair<DataColumn, ErrorLocationList> KVErrors, out Boolean abortAll )
        {
            abortAll = false;
            switch (System.Windows.Forms.MessageBox.Show(string.Format(
                "Im Feld '{1}' fehlen Werte, um einen korrekten Import zu ermöglichen.{0}" + (KVErrors.Value.Count > 1 ?
                "Betroffen sind hiervon {2} Daten-Zeilen.{0}" :
                "Betroffen sind hiervon {2} Daten-Zeilen.{0}") +
                "{0}Die betroffenen Zeilen werden nicht importiert!",
                Environment.NewLine, KVErrors.Key.ColumnName,  KVErrors.Value.Count ),
                "Fehler beim Importieren",
                System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Information))
            {
                case System.Windows.Forms.DialogResult.Cancel:
                    System.Windows.Forms.MessageBox.Show("Der Import wurde abgebrochen!", "Import", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    abortAll = true;
                    break;
                default:
                    break;
            }
        }

    }
}
