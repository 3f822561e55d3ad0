/*
 * Deletes and prints Vorgang records from this management window. Deleting from a main list goes
 * through the base Delete with two callbacks: one that narrows the rows, and one that afterwards
 * clears window-history entries and chain rows already loaded in the history data set. Deleting
 * from the detail grid of a history entry runs under InsideDbUpdateLock and calls
 * AnyTable.DeleteRows directly. List printing stores the chosen call type in PrintContext under
 * PrintLock, and the HandlePrintJob and PerformPrintJob overrides then read PrintContext and
 * MainCall to pick the grid and data set. Print_Distinct outputs single documents through a remote
 * edit call, or one call per VorgangTyp group when several rows are selected.
 */
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using Microsoft.Win32;
using SimmoTech.Utils.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using AccessRight = IxvoTia.OfficeKit.UserAccessRights.Right;

namespace IxvoTia.Wo5.Vorgang {
    public sealed partial class VorgangVerwaltung : Wo5MasterDetailFiltered {

        #region EditCommands
        /// <summary>
        /// Needs the Delete right in the Allgemein scope. On the Historie page nothing is deleted;
        /// the ABO page uses its own data set key and grid, and every other page uses the Vorgaenge
        /// set. Both branches pass the currently selected detail page name to the base Delete.
        /// </summary>
        protected override void CmdDelete_Execute(object sender, EventArgs e)
        {
            if (GUIHelpers.HasUserRight(StandardScopes.Allgemein, AccessRight.Delete, true, false))
            {
                if (((Control)OkNavigatorContent.SelectedPage).Name != "Historie")
                {
                    if (((Control)OkNavigatorContent.SelectedPage).Name == PageName_Rechnung_ABO)
                    {
                        // The first lambda runs with the rows the delete reports as removed, so
                        // window history and the loaded history chains are updated in the same
                        // step. The second lambda may replace RowBox.Rows through the ref
                        // argument, and its result is what the base Delete receives from that
                        // delegate.
                        base.Delete(DataSetKey_AboVorgaenge,
                            DGVMainABOVorgaenge, ((Control)OkNavigatorDetail.SelectedPage).Name,
                            AnyTable.DeleteRows, (DeletedRows) => { RemoveWindowHistoryEntries(DeletedRows); RemoveFromLoadedHistory(DeletedRows); },
                            (RowBox) => { return GUIHelpers.shouldDeletePurifiedVorgangRows("_ve_fs_Vorgangsnummer", "VorgangTyp_FixedChoiceID", ref RowBox.Rows, true); }
                        , null);
                    }
                    else
                    {
                        base.Delete(DataSetKey_Vorgaenge,
                            DGVMainVorgaenge, ((Control)OkNavigatorDetail.SelectedPage).Name,
                            AnyTable.DeleteRows, (DeletedRows) => { RemoveWindowHistoryEntries(DeletedRows); RemoveFromLoadedHistory(DeletedRows); },
                            (RowBox) => { return GUIHelpers.shouldDeletePurifiedVorgangRows("_ve_fs_Vorgangsnummer", "VorgangTyp_FixedChoiceID", ref RowBox.Rows, true); }, null);
                    }
                }
            }
        }
        #endregion

        #region DetailCommands
        /// <summary>
        /// The Delete key takes the same path as the detail delete command; sender and args are
        /// null because CmdDeleteDetail_Execute does not read them.
        /// </summary>
        private void DGVDetailVorgaenge_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                CmdDeleteDetail_Execute(null, null);
            }
        }
        /// <summary>
        /// Runs only with the Delete right, data in the detail grid's binding source, and a
        /// confirmed dialog. While the lock is held, InsideDbUpdate is "Historie", and the finally
        /// block resets it to null even when an exception escapes.
        /// </summary>
        private void CmdDeleteDetail_Execute(object sender, EventArgs e)
        {
            if (GUIHelpers.HasUserRight(StandardScopes.Allgemein, AccessRight.Delete, true, false) && DataTableInBindingSourceTools.DataAvailable((BindingSource)DGVDetailVorgaenge.DataSource))
            {
                if (ConfirmDeletion(DGVDetailVorgaenge, false))
                {
                    lock (InsideDbUpdateLock)
                    {
                        InsideDbUpdate = "Historie";
                        try
                        {
                            // Passing false matches PerformPrintJob, which passes
                            // !PrintSelectedOnly here, so this asks for the selected rows rather
                            // than all of them.
                            DataRow[] rows = GetDataRowsToProceed(DGVDetailVorgaenge, false);
                            // The rows may be changed through ref before deletion. Nothing is
                            // deleted unless this returns true. The column name differs from the
                            // main-list delete, which uses "_ve_fs_Vorgangsnummer".
                            bool removeSeries = GUIHelpers.shouldDeletePurifiedVorgangRows("_ve_Vorgangsnummer", "VorgangTyp_FixedChoiceID", ref rows, false);
                            // The history key is read before anything is deleted so that the same
                            // history row can be selected again in the inner finally block.
                            int ActualHistoriePKey = (int)GetPrimaryKeyOfCurrentRow<TVorgangHistorie>(DGVMainHistory).Key;

                            DataTableInBindingSourceTools.CurrentRowSelector RowSelector = null;

                            RowSelector = new DataTableInBindingSourceTools.CurrentRowSelector(DGVMainHistory, Col_ColumnName_VorgangHistorieID);

                            if (removeSeries)
                            {
                                // A wait cursor and suspended painting keep the detail grid from
                                // redrawing row by row during the delete; the finally below undoes
                                // both.
                                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                                DGVDetailVorgaenge.SuspendPaint();
                                try
                                {
                                    Dictionary<String, List<DataRow>> DeletedRows = new Dictionary<String, List<DataRow>>();

                                    AnyTable.CleanUpUsedDataSetHandler finishDelitionContext;
                                    // The "Historie" loader is cast to IDataBaseManager.
                                    // DeleteRows fills DeletedRows keyed by type name and hands
                                    // back a cleanup delegate, which is called below after the
                                    // result has been shown, whether or not anything was deleted.
                                    bool Deleted = AnyTable.DeleteRows(DataSetKeyToLoaderHelper["Historie"] as IxvoTia.OfficeKit.Plugin.PluginInterfaces.IDataBaseManager, rows, false, DeletedRows, out finishDelitionContext);

                                    if (Deleted)
                                    {
                                        // The selection is cleared only after a successful delete,
                                        // and only window-history entries are removed on this
                                        // path.
                                        DGVDetailVorgaenge.ClearSelection();
                                        RemoveWindowHistoryEntries(DeletedRows);
                                    }

                                    // The cursor is reset before the result message so the dialog
                                    // does not appear under a wait cursor.
                                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                                    InformDeletionResult(Deleted);

                                    finishDelitionContext();
                                }
                                finally
                                {
                                    // This runs even when the delete throws: it restores the
                                    // cursor, reselects the history row remembered before the
                                    // delete, and resumes painting with a repaint.
                                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                                    RowSelector.SelectCurrentRowByKey(ActualHistoriePKey);
                                    DGVDetailVorgaenge.ResumePaint(true);
                                }
                            }
                        }
                        finally
                        {
                            InsideDbUpdate = null;
                        }
                    }
                }
            }
        }
        #endregion

        #region SupportDBMethods

        /// <summary>
        /// Only rows listed under the TVorgang type's full name are handled; other tables in
        /// DeletedRows are ignored. The window key is the plugin prefix followed by ".Bearbeiten+",
        /// and each row's first primary-key column value, wrapped in a TableKey, names the entry to
        /// drop.
        /// </summary>
        private void RemoveWindowHistoryEntries(Dictionary<String, List<DataRow>> DeletedRows)
        {
            List<DataRow> VorgangDataRows;
            if (DeletedRows.TryGetValue(typeof(TVorgang).FullName, out VorgangDataRows))
            {
                String WindowKey = String.Format(CompanyID_PluginID_Vorgang + ".{0}{1}", "Bearbeiten", "+");
                foreach (DataRow row in VorgangDataRows)
                {
                    // EnsurePrimaryKey gives the key columns of the row's table, and only the
                    // first one is used, so a composite key contributes just its first column.
                    TableKey PKeyJoin = new TableKey(row[IxvoTia.OfficeKit.Plugin.DbManager.EnsurePrimaryKey(row.Table, false)[0]]);
                    IxvoTia.OfficeKit.HistoryService.WindowHistoryPusher.RemoveEntry(WindowKey, PKeyJoin);
                }
            }
        }

        /// <summary>
        /// Takes deleted documents out of the chains of the history page when it is loaded. Deleting only marks a document
        /// (Geloescht) and its chain rows stay; the history reads only documents not deleted, but its refresh service hears
        /// nothing of the mark, so the detail list showed the document until the list was opened again.
        /// </summary>
        private void RemoveFromLoadedHistory(Dictionary<String, List<DataRow>> DeletedRows)
        {
            // Nothing happens if the history data set has not been loaded yet or no TVorgang rows
            // were deleted.
            FastSerializableDataSet History = GetDataSet(DataSetKey_History);
            if (History == null || !DeletedRows.TryGetValue(typeof(TVorgang).FullName, out List<DataRow> VorgangDataRows))
                return;
            // The filter compares the chain's VorgangID column with the deleted row's first
            // column. For example, a deleted row whose first value is 42 selects chain rows where
            // that column equals 42.
            foreach (DataRow row in VorgangDataRows)
                foreach (DataRow ChainRow in History.Tables["TVorgangHistorieDetail"].Select(Col_ColumnName_VorgangID + " = " + row[0]))
                {
                    // AcceptChanges on a deleted row removes it from the table, so the chain row
                    // disappears from the grid and is not kept as a pending change to be written
                    // back.
                    ChainRow.Delete();
                    ChainRow.AcceptChanges();
                }
        }

        #endregion

        #region FreelyUsedPrintMethods

        /// <summary>
        /// True when printing works on the main grids, false when it works on the detail grid of a
        /// history entry; each print method below branches on it.
        /// </summary>
        private bool MainCall
        {
            get { return _MainCall; }
            set { _MainCall = value; }
        }

        /// <summary>
        /// Returns false only when the grid that would be printed has no data. When a modal plugin
        /// is open it does nothing and still returns true.
        /// </summary>
        private bool Prepare_PrintJob(object sender, EventArgs e)
        {
            if (!ModalPluginOpened)
            {
                if (MainCall)
                {
                    if (ActualPageName == "Historie")
                    {
                        if (!DataTableInBindingSourceTools.DataAvailable((BindingSource)DGVMainHistory.DataSource)) { return false; }
                    }
                    else if (ActualPageName == PageName_Rechnung_ABO)
                    {
                        if (!DataTableInBindingSourceTools.DataAvailable((BindingSource)DGVMainABOVorgaenge.DataSource)) { return false; }
                    }
                    else
                    {
                        if (!DataTableInBindingSourceTools.DataAvailable((BindingSource)DGVMainVorgaenge.DataSource)) { return false; }
                    }
                }
                else
                {
                    if (!DataTableInBindingSourceTools.DataAvailable((BindingSource)DGVDetailVorgaenge.DataSource)) { return false; }
                }

                #region Laden möglicher Ausgabe-Ziele

                //Ermittle Ausgabe-Akteure
                Wo5MainWindow.CallType_PrintSend callType = Wo5MainWindow.CallType_PrintSend.ToFragment; //Default
                // A context menu item's Tag must hold a CallType_PrintSend, otherwise the cast
                // throws. Any other sender keeps the ToFragment default.
                if (sender is KryptonContextMenuItem)
                {
                    callType = (Wo5MainWindow.CallType_PrintSend)((KryptonContextMenuItem)sender).Tag;
                }
                #endregion

                String printCategory = String.Empty;
                String printDisplay = String.Empty;
                if (MainCall)
                {
                    // The ABO page leaves category and display empty, so the creator id ends in a
                    // bare dot, e.g. CompanyId + "." + PluginId + ".". Any page not listed throws.
                    switch (((Control)OkNavigatorContent.SelectedPage).Name)
                    {
                        case PageName_Rechnung_ABO:
                            break;

                        case PageName_AlleVorgaenge:
                        case PageName_Angebot:
                        case PageName_Kostenschaetzung:
                        case PageName_Auftragsbestaetigung:
                        case PageName_Rechnung:
                        case PageName_Lieferschein:
                        case PageName_Gutschrift:
                        case PageName_Bestellung:
                            printCategory = PrintCategory_Vorgaenge; printDisplay = ((Control)OkNavigatorContent.SelectedPage).Name;
                            break;

                        case "Historie": printCategory = "Historien"; printDisplay = "Historien";
                            break;

                        default: throw new NotImplementedException("Dieser Vorgangstyp wird nicht unterstützt.");
                    }
                }
                else
                {
                    // Printing from the detail grid always uses the VEinerH category and display,
                    // whatever page is selected.
                    printCategory = PrintCategory_VEinerH; printDisplay = PrintDisplay_VEinerH;
                }

                // Builds the creator id as company, plugin and category joined by dots, e.g.
                // category "Historien" gives "<CompanyId>.<PluginId>.Historien".
                String reportCreator = this.PluginInit.CompanyId + "." + this.PluginInit.PluginId + "." + printCategory;
                #region Laden möglicher Ausgabe-Ziele
                PrintJob.Targets Targets = PrintJob.Targets.None;
                // The three variants of each kind share one target: fragment gives Printer, file
                // gives PDF, e-mail gives Email. Plain Print, PrintAsPDF and the other call types
                // throw here.
                switch (callType)
                {
                    case Wo5MainWindow.CallType_PrintSend.ToFragment:
                    case Wo5MainWindow.CallType_PrintSend.ToFragment_AndPrint:
                    case Wo5MainWindow.CallType_PrintSend.ToFragment_AndPrint_WithAnkPage:
                        Targets = PrintJob.Targets.Printer;
                        break;
                    case Wo5MainWindow.CallType_PrintSend.ToFile:
                    case Wo5MainWindow.CallType_PrintSend.ToFile_AndPrint:
                    case Wo5MainWindow.CallType_PrintSend.ToFile_AndPrint_WithAnkPage:
                        Targets = PrintJob.Targets.PDF;
                        break;
                    case Wo5MainWindow.CallType_PrintSend.ToEMail:
                    case Wo5MainWindow.CallType_PrintSend.ToEMail_AndPrint:
                    case Wo5MainWindow.CallType_PrintSend.ToEMail_AndPrint_WithAnkPage:
                        Targets = PrintJob.Targets.Email;
                        break;
                    default: throw new NotImplementedException("Diese Druck-Ausgabe wird nicht unterstützt.");
                }
                #endregion

                if (Targets != PrintJob.Targets.None)
                {
                    #region Ausgabe-Prozedur

                    // PrintContext is written under PrintLock before PrintList, so HandlePrintJob
                    // reads the call type chosen by this request.
                    lock (PrintLock)
                    {
                        PrintContext = callType;

                        #region Übernehmen ausgewählter Zieldaten zum Ausdruck/Speichern
                        this.PrintList(reportCreator, printDisplay, Targets, PrintJob.Types.List, null);
                        #endregion

                    }
                    #endregion
                }
            }
            return true;
        }

        /// <summary>
        /// Accepts only the six listed contexts and throws on any other value, including the
        /// WithAnkPage variants. It enables the choice between all and selected rows and presets
        /// PrintSelectedOnly from the grid that Prepare_PrintJob checked. Targets.None is passed on
        /// as extra whatever the caller supplied.
        /// </summary>
        protected override KitPrintJobResult HandlePrintJob(IPrintAdapter PA, PrintJob PJ, bool performPrint = true, PrintJob.Targets extra = PrintJob.Targets.None)
        {
            #region Festlegen der Ausgabeoptionen
            switch (PrintContext)
            {
                case Wo5MainWindow.CallType_PrintSend.ToFragment:
                case Wo5MainWindow.CallType_PrintSend.ToFragment_AndPrint:
                case Wo5MainWindow.CallType_PrintSend.ToFile:
                case Wo5MainWindow.CallType_PrintSend.ToFile_AndPrint:
                case Wo5MainWindow.CallType_PrintSend.ToEMail:
                case Wo5MainWindow.CallType_PrintSend.ToEMail_AndPrint:
                    PJ.AllowSelectAllOrSelected = true;
                    break;

                default: throw new NotImplementedException("Diese Ausgabe-Art wird nicht unterstützt.");
            }
            // Chooses the grid the same way Prepare_PrintJob does: main history, ABO or Vorgaenge
            // grid by page when MainCall is set, otherwise the detail grid.
            if (MainCall)
            {
                // Ausgabe auf aktuelles Objekt
                if (((Control)OkNavigatorContent.SelectedPage).Name == "Historie")
                {
                    PJ.PrintSelectedOnly = Preset_PrintSelectedOnly(DGVMainHistory);
                }
                else if (((Control)OkNavigatorContent.SelectedPage).Name == PageName_Rechnung_ABO)
                {
                    PJ.PrintSelectedOnly = Preset_PrintSelectedOnly(DGVMainABOVorgaenge);
                }
                else
                {
                    PJ.PrintSelectedOnly = Preset_PrintSelectedOnly(DGVMainVorgaenge);
                }
            }
            else
            {
                PJ.PrintSelectedOnly = Preset_PrintSelectedOnly(DGVDetailVorgaenge);
            }
            #endregion
            //Den Rest erledigt die Methode der Basisklasse
            return base.HandlePrintJob(PA, PJ, performPrint, PrintJob.Targets.None);
        }

        /// <summary>
        /// The Data argument is not used; each branch builds its own sorted and filtered data set
        /// from the rows of the active grid, and takes all rows unless PrintSelectedOnly is set.
        /// The last flag is true for the history and ABO lists and false for the others.
        /// </summary>
        protected override KitPrintJobResult PerformPrintJob(IPrintAdapter PA, PrintJob PJ, FastSerializableDataSet Data)
        {
            if (MainCall)
            {
                if (((Control)OkNavigatorContent.SelectedPage).Name == "Historie")
                {
                    return base.PerformPrintJob(PA, PJ, GetSortedFilteredDataSet(
                        GetDataSet("Historie"), GetDataRowsToProceed(DGVMainHistory, !PJ.PrintSelectedOnly), true));
                }
                else
                {
                    if (((Control)OkNavigatorContent.SelectedPage).Name == PageName_Rechnung_ABO)
                    {
                        // The ABO and document-list branches pass the page name as "Beschriftung"
                        // through the "Dokument.Spezialdaten" extra setting. The history branches
                        // set no such entry.
                        Dictionary<String, object> planProperties = new Dictionary<String, object>();
                        planProperties.Add("Beschriftung", ((Control)OkNavigatorContent.SelectedPage).Name);
                        PJ.ExtraSettings["Dokument.Spezialdaten"] = planProperties;

                        return base.PerformPrintJob(PA, PJ, GetSortedFilteredDataSet(
                            GetDataSet(DataSetKey_AboVorgaenge), GetDataRowsToProceed(DGVMainABOVorgaenge, !PJ.PrintSelectedOnly), true));
                    }
                    else
                    {
                        Dictionary<String, object> planProperties = new Dictionary<String, object>();
                        planProperties.Add("Beschriftung", ((Control)OkNavigatorContent.SelectedPage).Name);
                        PJ.ExtraSettings["Dokument.Spezialdaten"] = planProperties;

                        return base.PerformPrintJob(PA, PJ, GetSortedFilteredDataSet(
                            GetDataSet(DataSetKey_Vorgaenge), GetDataRowsToProceed(DGVMainVorgaenge, !PJ.PrintSelectedOnly), false));
                    }
                }
            }
            else
            {
                // The detail grid's rows are taken from the "Historie" data set, not from the
                // Vorgaenge set.
                return base.PerformPrintJob(PA, PJ, GetSortedFilteredDataSet(
                    GetDataSet("Historie"), GetDataRowsToProceed(DGVDetailVorgaenge, !PJ.PrintSelectedOnly), false));
            }
        }


        /// <summary>
        /// Like Prepare_PrintJob, it returns false only when the checked grid is empty and true
        /// when a modal plugin is open. In main mode it always checks the Vorgaenge grid, whatever
        /// page is shown.
        /// </summary>
        private bool Print_Distinct(object sender, EventArgs e)
        {
            if (!ModalPluginOpened)
            {
                if (MainCall)
                {
                    if (!DataTableInBindingSourceTools.DataAvailable((BindingSource)DGVMainVorgaenge.DataSource)) { return false; }
                }
                else
                {
                    if (!DataTableInBindingSourceTools.DataAvailable((BindingSource)DGVDetailVorgaenge.DataSource)) { return false; }
                }

                #region Laden möglicher Ausgabe-Ziele

                //Ermittle Ausgabe-Akteure
                Wo5MainWindow.CallType_PrintSend callType = Wo5MainWindow.CallType_PrintSend.ToFragment_AndPrint_WithAnkPage; //Default
                // Without a context menu item the default is ToFragment_AndPrint_WithAnkPage,
                // which maps to the "Print" category below.
                if (sender is KryptonContextMenuItem)
                {
                    callType = (Wo5MainWindow.CallType_PrintSend)((KryptonContextMenuItem)sender).Tag;
                }
                #endregion

                String printCategory = "Print";
                // Call types not listed keep the initial "Print" category.
                switch (callType)
                {
                    case Wo5MainWindow.CallType_PrintSend.ToFragment_AndPrint_WithAnkPage:
                    case Wo5MainWindow.CallType_PrintSend.Print: printCategory = "Print"; break;
                    case Wo5MainWindow.CallType_PrintSend.ToFile_AndPrint_WithAnkPage:
                    case Wo5MainWindow.CallType_PrintSend.PrintAsPDF: printCategory = "PrintAsPDF"; break;
                    case Wo5MainWindow.CallType_PrintSend.PrintAsEXCEL: printCategory = "PrintAsEXCEL"; break;
                    case Wo5MainWindow.CallType_PrintSend.ToEMail_AndPrint_WithAnkPage:
                    case Wo5MainWindow.CallType_PrintSend.SendAsEMail:
                    case Wo5MainWindow.CallType_PrintSend.SendAsEMail_WithAnkPage: printCategory = "SendAsEMail"; break;
                }

                // In detail mode the current history key and a selector are kept so the history
                // row can be reselected after the remote call, and the detail grid becomes the
                // source.
                OKGrid DGVVorgaenge = DGVMainVorgaenge;
                DataTableInBindingSourceTools.CurrentRowSelector HistoryRowSelector = null;
                int CurrentHistorieKey = -1;
                if (!MainCall)
                {
                    CurrentHistorieKey = (int)GetPrimaryKeyOfCurrentRow<TVorgangHistorie>(DGVMainHistory).Key;
                    HistoryRowSelector = new DataTableInBindingSourceTools.CurrentRowSelector(DGVMainHistory, Col_ColumnName_VorgangHistorieID);

                    DGVVorgaenge = DGVDetailVorgaenge;
                }
                // The VorgangTyp read from the grid picks the config-id fragment in the creator
                // id. The multi-selection path below rebuilds this id per group.
                int VorgangTyp = DataTableInBindingSourceTools.GetGenericTyp_FixedChoiceID<TVorgangTyp_FixedChoice>(DGVVorgaenge);

                String reportCreator = String.Format(CreationIdFormat, new Object[] {
                    CompanyID_PluginID_Vorgang, printCategory, "+",
                    PCHelpers.GetConfigIdFragment_VorgangTyp(VorgangTyp) 
                });

                // The batch path applies only to single document-type pages, not to AlleVorgaenge
                // or the ABO page, and only when more than one row is selected.
                if (MainCall)
                {
                    String pageName = ((Control)OkNavigatorContent.SelectedPage).Name;
                    if (pageName == PageName_Angebot || pageName == PageName_Kostenschaetzung || pageName == PageName_Auftragsbestaetigung
                        || pageName == PageName_Rechnung || pageName == PageName_Lieferschein || pageName == PageName_Gutschrift
                        || pageName == PageName_Bestellung)
                    {
                        if (DGVVorgaenge.SelectedRows.Count > 1)
                        {
                            DataRow[] selectedRows = GetDataRowsToProceed(DGVVorgaenge, false);
                            // The VorgangTyp column is looked up in the first selected row's
                            // table. Grouping by its value gives each document type its own
                            // creator id, e.g. rows of types 1, 1 and 4 form two groups and two
                            // Print_Distincts calls.
                            DataColumn typCol = DataColumnParser.FindColumn("VorgangTyp", selectedRows[0].Table);
                            IEnumerable<IGrouping<object, DataRow>> rowsByTyp = selectedRows.GroupBy((r) => r[typCol]);

                            DialogResult answer;
                            bool asPDF = printCategory == "PrintAsPDF";
                            if (asPDF)
                            {
                                answer = MessageBox.Show("Sollen alle ausgewählten Datensätze als PDF gespeichert werden?", "Datensätze für Speicherung wählen",
                                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                            }
                            else
                            {
                                answer = MessageBox.Show("Sollen alle ausgewählten Datensätze ausgedruckt werden?", "Datensätze für Druck wählen",
                                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                            }

                            // No falls through to the single-document path below, Cancel returns
                            // false without output, and Yes prints every group.
                            switch (answer)
                            {
                                case DialogResult.No:
                                    break;
                                case DialogResult.Cancel:
                                    return false;
                                case DialogResult.Yes:
                                    KitPrintJobResult result = KitPrintJobResult.Success;
                                    String outputTarget = null;
                                    // Stops at the first group whose result is not Success, so
                                    // later groups are not output. outputTarget is passed by ref,
                                    // so one value carries from group to group.
                                    foreach (IGrouping<object, DataRow> typGroup in rowsByTyp)
                                    {
                                        reportCreator = String.Format(CreationIdFormat, new Object[] {
                                            CompanyID_PluginID_Vorgang, printCategory, "+",
                                            PCHelpers.GetConfigIdFragment_VorgangTyp((int)typGroup.Key)
                                        });
                                        // The group is materialised into an array before being
                                        // passed to Print_Distincts.
                                        DataRow[] groupRows = typGroup.ToArray();
                                        result = Print_Distincts(groupRows, reportCreator, MainCall ? DataSetKey_Vorgaenge : "Historie", asPDF, ref outputTarget);
                                        if (result != KitPrintJobResult.Success)
                                        {
                                            break;
                                        }
                                    }

                                    String caption = asPDF ? "PDF-Ausgabe" : "Druck";
                                    // None, DataMismatchError and Skipped show no message; any
                                    // other non-success result reports an error. The method
                                    // returns true only on Success.
                                    switch (result)
                                    {
                                        case KitPrintJobResult.Success:
                                            MessageBox.Show("Ausgabe erfolgreich.", caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                            break;
                                        case KitPrintJobResult.CANCELED:
                                            MessageBox.Show("Ausgabe abgebrochen.", caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                            break;
                                        case KitPrintJobResult.None:
                                        case KitPrintJobResult.DataMismatchError:
                                        case KitPrintJobResult.Skipped:
                                            break;
                                        default:
                                            MessageBox.Show("Ausgabe wegen Fehler abgebrochen.", caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                            break;
                                    }
                                    return result == KitPrintJobResult.Success;
                            }
                        }
                    }
                }

                // Single-document path: the grid's current row is opened remotely with the creator
                // id. The selector on the VorgangID column lets the base reselect the row.
                int newId = 0;
                DataTableInBindingSourceTools.CurrentRowSelector vorgangRowSelector = new DataTableInBindingSourceTools.CurrentRowSelector(DGVVorgaenge, Col_ColumnName_VorgangID);
                newId = base.CmdNewEditRemote_FromGrid<TVorgang>(DGVVorgaenge, reportCreator, Wo5MainWindow.CallMode.Remoting_NoResult, vorgangRowSelector);

                // In detail mode the history row remembered before the call is selected again,
                // because the remote call may move the history grid's current row.
                if (!MainCall)
                {
                    HistoryRowSelector.SelectCurrentRowByKey(CurrentHistorieKey);
                }
                // A positive id means the remote call produced a record, so the detail data is
                // refreshed and that record is selected.
                if (newId > 0)
                {
                    UpdateOnDemandDetailDataHandler(TriggerTyp.CurrentItemChanged, RefreshData.Always, String.Empty);
                    vorgangRowSelector.SelectCurrentRowByKey(newId);
                }
            }
            return true;
        }


        #endregion

    }
}
