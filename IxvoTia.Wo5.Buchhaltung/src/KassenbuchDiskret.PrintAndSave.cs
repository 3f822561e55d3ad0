/*
 * Handles printing, closing and saving for a cash-book dialog, plus the account and VAT drop-down
 * lookups in its positions grid. A print command chooses an output target and applies sorting,
 * then calls Print. PerformPrintJob adds person data to the job and, for any real target, first
 * saves the working data set through SaveWorkingDataSet4Printing. On closing, OnValidateOnExit
 * checks the description or confirms discarding changes, and OnSaveOnExit either saves with the
 * write lock released or frees write access without saving. SaveWorkingDataSetImpl is the shared
 * save path: it stamps touch dates, turns edited detail rows into history rows, strips history
 * rows during the update, and recalculates history columns afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using static IxvoTia.Wo5.GUITools.OKDataBaseSearch;
using SimmoTech.Utils.Data;

namespace IxvoTia.Wo5.Buchhaltung
{
    public sealed partial class KassenbuchDiskret : Wo5MaskOnlyInputWindow
    {
        #region Print Job

        /// <summary>
        ///     Wird aufgerufen, um das offene Laden-Kassenbuch zu Drucken.
        /// </summary>
        /// <param name="sender">Aufrufendes Objekt.</param>
        /// <param name="e">Aufrufargumente.</param>
        protected override void CmdPrint_Execute(object sender, EventArgs e)
        {
            // A sender that is not a context-menu item, such as a toolbar button, keeps this
            // default and prints straight to the printer.
            CallType_PrintSend callType = CallType_PrintSend.Print_Main_Distinct;
            if (sender is KryptonContextMenuItem item)
            {
                // The menu item's Tag must hold a boxed CallType_PrintSend; the unboxing cast
                // throws if Tag is null or holds another type.
                callType = (CallType_PrintSend)item.Tag;
            }

            // Sortierung anwenden
            BtnSortierung_Click(null, EventArgs.Empty);

            // Each supported call type differs only in the output target (Printer, Preview or
            // Excel); all of them print the list type with the same final flag.
            switch (callType)
            {
                case CallType_PrintSend.Print_Main_Distinct:
                    Print(PrintOwner, ConfigIdF, PrintJob.Targets.Printer, PrintJob.Types.List, true);
                    break;

                case CallType_PrintSend.Print_Main_DistinctAsPDF:
                    // The PDF entry sends the job to the Preview target rather than to a file
                    // target.
                    Print(PrintOwner, ConfigIdF, PrintJob.Targets.Preview, PrintJob.Types.List, true);
                    break;

                case CallType_PrintSend.Print_Main_DistinctAsEXCEL:
                    Print(PrintOwner, ConfigIdF, PrintJob.Targets.Excel, PrintJob.Types.List, true);
                    break;

                default:
                    // Any other call type only shows this notice and prints nothing.
                    MessageBox.Show("Dieser Drucktyp wird nicht unterstützt.");
                    break;
            }
        }

        /// <summary>
        /// Passes both arguments unchanged to the base implementation and adds no behaviour of its
        /// own.
        /// </summary>
        protected override KitPrintJobResult Print(string PrintOwner, string DisplayName)
        {
            return base.Print(PrintOwner, DisplayName);
        }

        /// <summary>
        /// Requires at least one row in the first table, and the person ID field there must hold an
        /// int, otherwise the cast throws. personHID becomes null when the field is DBNull or not
        /// an int.
        /// </summary>
        protected override KitPrintJobResult PerformPrintJob(IPrintAdapter PA, PrintJob PJ, FastSerializableDataSet Data)
        {
            KitPrintJobResult res = KitPrintJobResult.None;

            DataRow worRow = WorkingDataSet.Tables[0].Rows[0];
            int personId = (int)worRow[FieldName_PersonID];
            int? personHID = worRow["PersonEigenHistorieID"] as int?;

            // Person data is added to the job before the save check, so it is attached even when
            // the print is then refused.
            PrintJobPersonEigenFremdHandling.AddEigenDatenDic2PrintJob(personId, personHID, PJ, PersistedGlobalSettings.Settings);
            // Short-circuit: a None target skips saving. Any other target prints only after a
            // successful save, so the output matches the stored data.
            if (PJ.OutputTarget == PrintJob.Targets.None || SaveWorkingDataSet4Printing())
            {
                res = base.PerformPrintJob(PA, PJ, Data);
            }
            else
            {
                // After a failed save the result stays KitPrintJobResult.None and the base job
                // never runs.
                MessageBox.Show("Der offene Laden-Kassenbuch-Druck konnte nicht ausgeführt werden, da das offene Laden-Kassenbuch Änderungen enthält, die derzeit nicht gespeichert werden können.", "offene Laden-Kassenbuch - Druck", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return res;
        }

        #endregion Print Job

        #region Drop-Down Handling

        /// <summary>
        ///     Kommunikation zw. dem Windows-Dialog und dem Datenmodell:
        ///     Wird diese Methode aufgerufen, ist es auch sicher, dass alle Verknüpfungsobjekte zum Datenmodell
        ///     auf den Ausgangswerten basieren.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnValidateOnExit(FormClosingEventArgs e)
        {
            // If an earlier handler already cancelled the close, none of these checks run.
            if (!e.Cancel)
            {
                var strBld = new StringBuilder();
                // Closing with OK needs a description unless ConfigIdP is "Grundeinstellung".
                if (DialogResult == DialogResult.OK)
                {
                    // Wenn das offene Laden-Kassenbuch nicht gespeichert wird, weil der Nutzer [Abbruch] bevorzuft
                    // dann wird es auch ohne Beschreibung gehen!
                    if (ConfigIdP != "Grundeinstellung")
                    {
                        // Only null or empty text blocks the save; a description of spaces alone
                        // passes.
                        if (string.IsNullOrEmpty(Beschreibung.Text))
                        {
                            strBld.Append(
                                "Damit das offene Laden-Kassenbuch gespeichert werden kann muß mindestens in der Beschreibung etwas eingegeben werden.");
                            MessageBox.Show(strBld.ToString(), "Hinweis", MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);
                            // Moves focus to the first required control, then cancels the close
                            // and returns so that no save is attempted.
                            FocusFirstNeededControl(string.Empty);
                            e.Cancel = true;
                            return;
                        }
                    }
                }
                else
                {
                    // Benutzer hat Abbruch gewählt
                    if (IsDirty)
                    {
                        // The confirmation appears only when IsDirty is set; a clean dialog closes
                        // without asking.
                        strBld.Append("Es sind Änderungen in dem offene Laden-Kassenbuch die noch nicht gespeichert wurden.");
                        strBld.Append(Environment.NewLine);
                        strBld.Append(Environment.NewLine);
                        strBld.Append("Wollen Sie wirklich abbrechen?");
                        // Button2 is the default, so pressing Enter answers No and keeps the
                        // window open.
                        if (MessageBox.Show(strBld.ToString(), "Bestätigung", MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                        {
                            e.Cancel = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     Speichert beim Schließen des Fensters das offene Laden-Kassenbuch und gibt Ressourcen frei.
        /// </summary>
        /// <param name="e">Aufrufargumente.</param>
        protected override void OnSaveOnExit(FormClosingEventArgs e)
        {
            // When the detail panel is open in a local session, flipping BtnHistorie.Checked and
            // then calling its click handler makes that handler act as if the user had clicked,
            // before any saving happens.
            if (!IsRemote && !OkSplitContainer_MasterDetail.Panel2Collapsed)
            {
                BtnHistorie.Checked = !BtnHistorie.Checked;
                BtnHistorie_Click(BtnHistorie, EventArgs.Empty);
            }

            // The base call may set e.Cancel, so its result is checked before saving.
            base.OnSaveOnExit(e);
            if (!e.Cancel)
            {
                if (DialogResult == DialogResult.OK)
                {
                    // Saves and releases the write lock; a failed save keeps the window open.
                    e.Cancel = !SaveWorkingDataSetImpl(true);
                }
                else if (!IsRemote)
                {
                    // On a local cancel, write access is released without saving, passing true
                    // rather than the false used on the save path.
                    KBSH.FreeWriteAccessInDataSet(true);
                }
            }

            // Checked again because the save above can cancel the close.
            if (!e.Cancel)
            {
                // The argument is true exactly when the dialog was not closed with OK.
                RTH?.AttachedFiles_CleanupFolders(DialogResult != DialogResult.OK);

                // The service is disposed and set to null; SaveWorkingDataSetImpl skips its update
                // step while the service is null.
                if (WorkingDataSet_RefreshService is not null)
                {
                    ((IDisposable)WorkingDataSet_RefreshService).Dispose();
                    WorkingDataSet_RefreshService = null;
                }

                // The callback gets the primary key of the first cash-book row, wrapped as a typed
                // key; the key column must hold an int.
                if (NewKassenBuchID_Callback is not null && WorkingDataSet is not null && WorkingDataSet.Tables[0].Rows.Count > 0)
                {
                    NewKassenBuchID_Callback.SendMessage(new TypedTableTypedKey<TKassenBuch, int>((int)WorkingDataSet.Tables[0].Rows[0][WorkingDataSet.Tables[0].PrimaryKey[0]]));
                }

                if (!IsRemote)
                {
                    try
                    {
                        // Errors from SaveState are shown but not rethrown, so the window still
                        // closes.
                        SaveState();
                    }
                    catch (Exception ex)
                    {
                        ErrorHandler.ShowError(ex, "Kassenbuch Konfigurationsfehler!");
                    }
                }
            }
        }

        /// <summary>
        /// Collects the binding sources of both grids, plus those of zaehlProt while it is alive,
        /// and hands them to the helper together with the detail table and history columns. The
        /// caller disposes the result at the end of the save's using block.
        /// </summary>
        private IDisposable RemoveDetailHistorie4Save()
        {
            DataTable tsource = WorkingDataSet.Tables["TKassenBuchDetail"];
            // Spreads the two grid data sources into a list so that the count-protocol sources can
            // be appended.
            List<OKBindingSource> tcleanup = [.. new OKBindingSource[] { DGVPositionen.DataSource, DGVHistorie.DataSource }];
            if (zaehlProt is not null && !zaehlProt.IsDisposed)
            {
                tcleanup.AddRange(zaehlProt.BindingSources4Cleanup4Save);
            }

            return KassenbuchDetailHelper.RemoveSession.RemoveDetailHistory4Save(tcleanup.ToArray(), tsource, Rel_DetailHistorie, KBDID_calcInit, KBD_iscurr, KBD_numEditsAll);
        }

        /// <summary>
        /// Prepares detail rows for a history-keeping save. An edited, unlocked, non-default row is
        /// turned back into its original and a new added row carrying the edits is created. Locked
        /// rows lose their edits, default rows are overwritten in place, and new rows get the
        /// current user.
        /// </summary>
        private void AdjustDetails4History(DateTime touchDate)
        {
            DataTable tKB = WorkingDataSet.Tables[0];
            DataRow rKB = tKB.Rows[0];

            // Korrektur der Detail-Datensätze zwecks Historisierung
            DataTable tKBD = WorkingDataSet.Tables["TKassenBuchDetail"];
            DataColumn dcDatumSperrung = DataColumnParser.FindColumn("DatumSperrung", tKBD);
            // Only rows of this cash book in the ModifiedCurrent state are read; for a key of 17
            // the filter reads "[KassenBuchID]=17".
            DataRow[] mlDet = tKBD.Select(string.Format("[KassenBuchID]={0}", rKB[DbManager.EnsurePrimaryKey(tKB)[0]]), null, DataViewRowState.ModifiedCurrent);
            // New rows count only when they have no initial detail ID yet.
            DataRow[] addDet = tKBD.Select(string.Format("[KassenBuchID]={0} AND [{1}] IS NULL", rKB[DbManager.EnsurePrimaryKey(tKB)[0]], "KassenBuchDetailID_Initial"), null, DataViewRowState.Added);
            List<DataRow> copyDet = [];
            DataColumn dcInitID = tKBD.Columns["KassenBuchDetailID_Initial"];
            DataColumn dcBenutzerID = tKBD.Columns[FieldName_BenutzerID];
            int currBenutzerID = PrincipalAccess.CurrentIdentity.BenutzerID;
            for (int i = 0; i < mlDet.Length; i++)
            {
                DataRow rDet = mlDet[i];
                bool hasModifications = false;
                // The comparison column list is built once, on the first modified row, and reused
                // by later saves.
                if (CheckModifiedColumns is null)
                {
                    // The capacity is only an estimate; the list grows if more columns qualify.
                    var ls = new List<DataColumn>(tKBD.Columns.Count - AddedColumnNames.Count);
                    DataColumn dcKBber = DataColumnParser.FindColumn("Kassenbericht", tKBD);
                    foreach (DataColumn dcx in tKBD.Columns)
                    {
                        // Columns listed in AddedColumnNames, expression columns, read-only
                        // columns, the lock-date column and Kassenbericht are excluded, so edits
                        // in them alone do not count as modifications.
                        if (!AddedColumnNames.Contains(dcx.ColumnName) && string.IsNullOrEmpty(dcx.Expression) 
                            && !dcx.ReadOnly && dcx != RTH.colSperrDatum && dcx != dcKBber)
                        {
                            ls.Add(dcx);
                        }
                    }

                    CheckModifiedColumns = ls.ToArray();
                }

                foreach (DataColumn dc in CheckModifiedColumns)
                {
                    // object.Equals treats two DBNull values as equal, so a field that stays empty
                    // is not counted as changed.
                    if (!object.Equals(rDet[dc, DataRowVersion.Current], rDet[dc, DataRowVersion.Original]))
                    {
                        hasModifications = true;
                        break;
                    }
                }

                // für den Fall, dass nicht ein einziges Feld geändert wurde -> nur akzeptieren!
                if (hasModifications)
                {
                    // für den Fall, dass das DetailHistorie-Element inzwischen gesperrt wurde -> nicht bearbeiten!
                    if (rDet[dcDatumSperrung, DataRowVersion.Original] is DateTime)
                    {
                        // A row whose original DatumSperrung already held a date is locked; its
                        // edits are rejected and no history row is made.
                        Trace.TraceWarning(@"KassenBuchDiskret: DetailDataRow wurde modifiziert, obwohl sie bereits gesperrt war!  Die Bearbeitung wird rückgängig gemacht!");
                        rDet.RejectChanges();
                    }
                    else if (IsDefaultRow(rDet, rKB, tKB, DataRowVersion.Original, false))
                    {
                        // Wenn die Detailzeile eine Standardzeile ist -> keine Hsitorisierung notwendig:
                        // vorneweg löschen
                        rDet[dcInitID] = DBNull.Value;
                        // Default rows are updated in place: the initial ID is cleared, the
                        // current user is stamped, and the row is kept for the timestamp step.
                        rDet[dcBenutzerID] = currBenutzerID;
                        copyDet.Add(rDet);
                    }
                    else
                    {
                        // Historisation: the edited values are copied into a new row whose first
                        // column is negated, the edited row is then rejected back to its original
                        // values, and the copy keeps the old row's KBDID_calcInit value as its
                        // initial ID.
                        object id = rDet[KBDID_calcInit];
                        DataRow rOriginal = rDet.Table.NewRow();      // Die neue Zeile wird angelegt
                        object[] ia = rDet.ItemArray.Clone() as object[];
                        // The first column must hold an int; an ID of 42 becomes -42 in the copy.
                        ia[0] = -(int)ia[0];
                        rOriginal.ItemArray = ia;
                        rDet.Table.Rows.Add(rOriginal);

                        // Copy zurücksetzen auf den Ursprungswert
                        rDet.RejectChanges();

                        // From here on, rDet refers to the new copy and no longer to the reverted
                        // row.
                        rDet = rOriginal;
                        rDet[dcInitID] = id;
                        rDet[dcBenutzerID] = currBenutzerID;
                        // SetAdded works only on an Unchanged row, so AcceptChanges comes first;
                        // the copy is then inserted as a new record.
                        rDet.AcceptChanges();
                        rDet.SetAdded();
                        copyDet.Add(rDet);
                    }
                }
                else if (object.Equals(rDet[RTH.colSperrDatum, DataRowVersion.Current], rDet[RTH.colSperrDatum, DataRowVersion.Original])
                         || rDet[RTH.colSperrDatum, DataRowVersion.Original] is DateTime)
                {
                    // für das Flag "SperrDatum" immer akzeptieren
                    rDet.AcceptChanges();
                }
            }

            // Every new row without an initial ID gets that field cleared and is stamped with the
            // current user.
            foreach (DataRow rDat in addDet)
            {
                rDat[dcInitID] = DBNull.Value;
                rDat[dcBenutzerID] = currBenutzerID;
            }

            // setting TouchDate
            ApplyTouchDate("ZeitStempel", touchDate, copyDet.ToArray());
            // Both historised or default rows and new rows receive the same ZeitStempel value, the
            // one returned when the cash-book touch date was set.
            ApplyTouchDate("ZeitStempel", touchDate, addDet);

            // Recomputed because rows were added and reverted above.
            KassenbuchDetailHelper.CalculateHistoryColumns(tKBD, KBDID_calcInit, KBD_iscurr, KBD_numEditsAll);
        }

        private bool SaveWorkingDataSet4Printing()
        {
            // Wie beim Schließen mit OK (OnSaveOnExit): die laufende Eingabe der gebundenen Felder (Beschreibung, aktueller
            // Bestand) in die Zeile des Kassenbuchs übernehmen; sonst speicherte der Druck ein neues Buch ohne sie, und danach
            // galten sie als gespeichert.
            MainSource?.EndEdit();
            // Passes false so that the write lock stays held after a print-time save; the count
            // protocol is then refreshed to show the saved state.
            var res = SaveWorkingDataSetImpl(false);
            if (zaehlProt is not null && !zaehlProt.IsDisposed)
            {
                zaehlProt.InvokeRefreshData();
            }

            return res;
        }

        /// <summary>
        /// Returns true when there is no data set or nothing has changed. Returns false for a
        /// pending grid edit, lost write access or a failed update; an exception during the update
        /// is rethrown.
        /// </summary>
        private bool SaveWorkingDataSetImpl(bool FreeWriteAccessLock)
        {
            bool res = true;
            // Change Management
            if (WorkingDataSet is not null)
            {
                // Aktuelle Zeile noch nicht mit dem Commit im Daten-Set verankert? -->
                // man ist noch im Edit-Mode eine Zeile, also den Datensatz nicht speichern.

                #region Beendigung der aktuellen Änderung in der Positionen-Tabelle

                if (DGVPositionen.IsCurrentCellDirty || DGVPositionen.IsCurrentRowDirty)
                {
                    // nur wenn z.B. ein DateControl betroffen ist, kann ein DataSource-Pushen stattfinden!
                    if (!DGVPositionen.Columns[DGVPositionen.CurrentCellAddress.X].IsDataBound)
                    {
                        // For an unbound current column, the dirty state is reported as cleared,
                        // and then the state is tested again below.
                        DGVPositionen.NotifyCurrentCellDirty(false);
                    }

                    if (DGVPositionen.IsCurrentCellDirty || DGVPositionen.IsCurrentRowDirty)
                    {
                        MessageBox.Show("Bitte beenden Sie die aktuelle Bearbeitung in dem offene Laden-Kassenbuchpositionen" + Environment.NewLine
                            + "durch verlassen der Zeile (Akzeptieren der Eingabe)" + Environment.NewLine
                            + "oder drücken Sie die ESC-Taste (Verwerfen der Eingabe)." + Environment.NewLine + Environment.NewLine
                            + "Führen Sie Anschließend den Vorgang erneut aus.", "offenes Laden-Kassenbuch / offener Laden-Kassenbericht - Speichern",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // Leaves the data unchanged; the user has to commit or discard the row
                        // before trying again.
                        return false;
                    }
                }

                #endregion Beendigung der aktuellen Änderung in der Positionen-Tabelle

                if (WorkingDataSet.HasChanges())
                {
                    // The write lock has passed to someone else, so the changes are not saved and
                    // the dialog is locked.
                    if (!IsRemote && !KBSH.IsMyWriteAccess)
                    {
                        // Anstatt des Speicherns muß hinter diesem Vorgang der Benutzer über die Situation informiert werden
                        res = false;
                        // The message names the other user only when that identity is known and is
                        // not the current user.
                        SetGUISperrung(true);
                        PrincipalAccess.OfficeKitIdentity ident = KBSH.CurrentlyInUseBy;
                        MessageBox.Show(@"Ihre Bearbeitung des offene Laden-Kassenbuches hat zu lange gedauert!" + Environment.NewLine
                               + "" + (ident is null || ident.BenutzerID.Equals(PrincipalAccess.CurrentIdentity.BenutzerID) ? "Ein Benutzer" : @"Der Benutzer " + ident.Name) + " hat zwischenzeitlich ihren exklusiven Zugriff übernommen!" + Environment.NewLine
                               + "Von Ihnen aktuell bearbeitete Daten dürfen daher nicht gespeichert werden und werden verworfen." + Environment.NewLine
                               + "Durch die Übernahme Ihrer Änderungen wäre die Steuergesetzkonformität des offene Laden-Kassenbuches nicht mehr gegeben." + Environment.NewLine + Environment.NewLine
                               + "Bitte öffnen Sie das offene Laden-Kassenbuch erneut, um an der aktuellen Version Änderungen durchzuführen!",
                               @"offenes Laden-Kassenbuch: Exklusiver Zugriff",
                               MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        // The flag stays set for the whole update and is cleared in the outer
                        // finally.
                        WorkingDataSet_IsInsideUpdate = true;
                        // Das Grid sieht die Zeilen erst nach dem Speichern wieder (wie beim Sortieren): unter Mono verliert es
                        // bei den Änderungen der Historie seine aktuelle Zelle (ArgumentOutOfRangeException).
                        DGVPositionen.DataSource.SuspendListChangedEvents();
                        try
                        {
                            // touch-date-Handling
                            DateTime tuchDate = ApplyTouchDate("TouchDate");
                            // The touch date is taken once and then passed on to the detail rows,
                            // so cash book and details share one timestamp.
                            if (!IsGrundeinstellungen)
                            {
                                // Detail historisation is skipped when editing the
                                // Grundeinstellungen.
                                AdjustDetails4History(tuchDate);
                            }

                            if (KassenBuchWirdGesperrt)
                            {
                                // Person data is persisted only when the cash book is being
                                // locked.
                                PersistPersonEigen();
                            }

                            using (RemoveDetailHistorie4Save())
                            {
                                // The lock is released before the update only on the close path;
                                // print-time saves keep it.
                                if (!IsRemote & FreeWriteAccessLock)
                                {
                                    KBSH.FreeWriteAccessInDataSet(false);
                                }

                                try
                                {
                                    if (WorkingDataSet_RefreshService is not null)
                                    {
                                        // Without a refresh service, res stays true and nothing is
                                        // written.
                                        res = WorkingDataSet_RefreshService.UpdateDataSet(WorkingDataSet);

                                        if (SortHelper is not null)
                                        {
                                            CalculateSorting();
                                        }

                                        if (WorkingDataSet.Tables.Count > 0 && WorkingDataSet.Tables[0].Rows.Count > 0)
                                        {
                                            // CtorID is updated with the saved key of the first
                                            // row.
                                            CtorID = new TypedTableTypedKey<TKassenBuch, int>((int)WorkingDataSet.Tables[0].Rows[0][WorkingDataSet.Tables[0].PrimaryKey[0]]);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    res = false;
                                    // If the lock was released for a new, still-added cash book,
                                    // write access is requested again before the exception is
                                    // rethrown.
                                    if (!IsRemote & FreeWriteAccessLock && WorkingDataSet is not null && WorkingDataSet.Tables.Count > 0 && WorkingDataSet.Tables[0].Rows.Count > 0
                                        && WorkingDataSet.Tables[0].Rows[0].RowState == DataRowState.Added)
                                    {
                                        KBSH.RequestWriteAccess();
                                    }

                                    throw ex;
                                }
                                finally
                                {
                                    // On failure the concurrency handler runs; on success the
                                    // changes are accepted. IsDirty then reflects the result.
                                    if (!res)  // auch Abfrage ob trotzdem gespeichert wird, wird hier bemerkt ...
                                    {
                                        // Die Verletzung des Multiuserzugriffes wird hier behandelt - es ist ja hier ziemlich
                                        // durchsetzend - die Alternative wäre es, hier mit einer exceptionbehandlung abzublocken...
                                        GUIHelpers.KonkurrenzSimpleHandling(this);
                                    }
                                    else
                                    {
                                        WorkingDataSet.AcceptChanges();
                                    }

                                    IsDirty = !res;

                                    // Detailsberechnungen neu durchführen
                                    KassenbuchDetailHelper.CalculateHistoryColumns(WorkingDataSet.Tables["TKassenBuchDetail"], KBDID_calcInit, KBD_iscurr, KBD_numEditsAll);
                                }
                            }
                        }
                        finally
                        {
                            // Runs even after an exception, so list events are always resumed and
                            // the update flag cleared.
                            if (res)
                            {
                                try
                                {
                                    // Errors while renaming attachment folders are swallowed so
                                    // that a successful save is not reported as failed.
                                    RTH?.AttachedFiles_RenameFolders();
                                }
                                catch { }

                                // Accepts anything the steps above left marked as changed.
                                if (WorkingDataSet.HasChanges())
                                {
                                    WorkingDataSet.AcceptChanges();
                                }
                            }

                            DGVPositionen.DataSource.ResumeListChangedEvents();
                            // Resetting the bindings makes the grid rebuild from the rows changed
                            // while events were suspended.
                            DGVPositionen.DataSource.ResetBindings(false);
                            WorkingDataSet_IsInsideUpdate = false;
                        }
                    }
                }
            }

            return res;
        }

        #endregion Drop-Down Handling

        #region Spalten-Aktivierungen

        /// <summary>
        /// Drop-down search is turned on only for the description, VAT and account columns, and
        /// only when the column is editable.
        /// </summary>
        private void DGVPositionen_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            var dgvc = DGVPositionen.Columns[e.ColumnIndex];
            var isRO = dgvc.ReadOnly;
            if (dgvc is IColumnSearchDropDownHandling)
            {
                if (dgvc.Name == ColBezeichnung.ColumnName || dgvc.Name == ColMWSt.ColumnName || dgvc.Name == ColKonto.ColumnName)
                {
                    ((IColumnSearchDropDownHandling)dgvc).IsDropDownSearch = !isRO;
                }
            }
        }

        #endregion Spalten-Aktivierungen

        #region DropDown-Handling

        private void searchTrigger_KontoLookup_BeforeSearchCall(object sender, CancelEventArgs e)
        {
            searchTrigger_KontoLookup._InitialSearchText = "*";
            searchTrigger_KontoLookup.Owner.Settings.CallingPluginColor = PCS.refColor;
            // Sets the row limit on the Verwendung lookup's session, not on the account session
            // that gets the SQL below.
            Lookup_Verwendung_Definition.SearchSession.MaxRowCount = int.MinValue;

            // Caps the number of distinct account texts taken from past detail rows.
            const int maxRowCount = 100;
            // Merges entries from the account lookup table with the most recent distinct account
            // texts from detail rows; detail IDs are negated and UNION removes duplicate pairs.
            // The {1} placeholder is left in for SearchSessionSetMainSelect.
            string sql = @"SELECT 
    [LookUpID] AS [KassenBuchKonto_LookUpID], 
    [Bezeichnung] AS [_vew_fs_Bezeichnung]
FROM (
    SELECT 
        [x].[KassenBuchKonto_LookUpID] AS [LookUpID], 
        [x].[Bezeichnung] AS [Bezeichnung]
    FROM [TKassenBuchKonto_LookUp] AS x
    UNION 
    SELECT 
        (-[ID]) AS [LookUpID], 
        [Bezeichnung]
    FROM (
        SELECT TOP " + maxRowCount.ToString() + @"
            [ID], 
            [Bezeichnung]
        FROM (
            SELECT 
                MAX([a].[KassenBuchDetailID]) AS [ID],
                [a].[Konto] AS [Bezeichnung]
            FROM [TKassenBuchDetail] AS [a]
            WHERE [Konto]<>'' AND NOT [KONTO] IS NULL GROUP BY 
                [a].[Konto]
            ) AS [b]
    ORDER BY [b].[ID] DESC
     ) AS [TKassenBuchKonto_LookUp]
  ) AS [t]
WHERE {1}
ORDER BY [Bezeichnung]";
            DbManager.SearchSessionSetMainSelect(Lookup_Konto_Definition.SearchSession, sql);
            // Widens the drop-down to at least 300 for longer account names.
            DBSHelpers.SetOptimalDropDownWidth(sender, 300);
        }

        private void searchTrigger_KontoLookup_SearchResultDataAvailable(object sender, SearchTrigger.SearchResultDataAvailableEventArgs e)
        {
            // Writes the chosen result's Bezeichnung into the grid cell.
            DBSHelpers.AssignColumnSearchResult(e, searchTrigger_KontoLookup, "Bezeichnung");
        }

        private void searchTrigger_MWStLookup_BeforeSearchCall(object sender, CancelEventArgs e)
        {
            searchTrigger_MWStLookup._InitialSearchText = "*";
            // Uses the stored VAT search configuration instead of custom SQL.
            searchTrigger_MWStLookup.Owner.SearchMemento = SearchConfig.MWSt_Lookup;
            searchTrigger_MWStLookup.Owner.Settings.CallingPluginColor = PCS.refColor;
            DBSHelpers.SetOptimalDropDownWidth(sender, 200);
        }

        private void searchTrigger_MWStLookup_SearchResultDataAvailable(object sender, SearchTrigger.SearchResultDataAvailableEventArgs e)
        {
            // Writes the chosen VAT result's Wert into the grid cell.
            DBSHelpers.AssignColumnSearchResult(e, searchTrigger_MWStLookup, "Wert");
        }


        #endregion DropDown-Handling
    }
}
