/*
 * Handles the person form's context-menu and keyboard actions: it rebuilds the detail context
 * menu, opens create and edit dialogs for persons, Vorgang records, correspondence, customers and
 * open items, and deletes persons. Create handlers read a PluginCall from the clicked menu item's
 * Tag and pass its grid, id column, creation id and mode to NewEdit. Edit handlers build the
 * creation id from CreationIdFormat and the current detail row instead. Deleting own records holds
 * InsideDbUpdateLock with InsideDbUpdate set and painting suspended, and a finally block restores
 * both before refreshing the detail data.
 */
namespace IxvoTia.Wo5.Personen
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Windows.Forms;
    using IxvoTia.OfficeKit;
    using IxvoTia.OfficeKit.DataBase.DataTableTyping;
    using IxvoTia.OfficeKit.GUIBase.BaseForms;
    using IxvoTia.OfficeKit.Krypton.Toolkit;
    using IxvoTia.OfficeKit.Plugin;
    using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
    using IxvoTia.Wo5.Constants;
    using IxvoTia.Wo5.GUITools;

#pragma warning disable
    public sealed partial class PersonVerwaltung
    {
        /// <summary>
        /// Clears and rebuilds the menu on each call, so items from a previously selected detail
        /// page do not pile up.
        /// </summary>
        private void CreateCMI_DetailEdit(String detailPageName)
        {
            ContextMenuDetail.Items.Clear();

            var containerItems = new KryptonContextMenuItems();

            ContextMenuDetail.PluginStyle = PCS;

            // Only the linked-files page gets entries; for any other page the menu is still shown,
            // holding an empty item container.
            if (detailPageName == PageName_PageDetailVerknuepfteDateien)
            {
                containerItems.Items.Add(CMCHelper.CreateItem("Name ändern...", null, ChangeNameVerknuepfteDatei));
                containerItems.Items.Add(CMCHelper.CreateItem("Datei anzeigen...", null, ShowVerknuepfteDatei));
            }

            ContextMenuDetail.Items.Add(containerItems);
            ContextMenuDetail.Show();
        }

        #region NewEdit and Co. ============

        /// <summary>
        /// TableType must derive from AnyTable and have a parameterless constructor, so NewEdit can
        /// create the record type generically.
        /// </summary>
        private void NewPerson<TableType>(object sender, EventArgs e) where TableType : AnyTable, new()
        {
            // The menu item's Tag must hold a PluginCall; with a null Tag no dialog opens, but the
            // main buttons are still refreshed below.
            PluginCall pgi = (PluginCall)(sender as KryptonContextMenuItem).Tag;
            if (pgi != null)
            {
                NewEdit<TableType>(pgi.DGV, pgi.ColId_ColumnName, pgi.CreationId, pgi.Mode, true);
            }

            // Runs whether or not a dialog was opened, so the buttons always match the selected
            // content page.
            SetAdditionalMainButtons(OkNavigatorContent.SelectedPage.Name);
        }

        private void EditVorgang(Object sender, EventArgs e)
        {
            // Requires the view right on Adressverwaltung and data in the Vorgang detail grid's
            // binding source.
            if (UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.Adressverwaltung, UserAccessRights.Right.Ansehen, false) && DataTableInBindingSourceTools.DataAvailable((BindingSource)DGVDetailVorgaenge.DataSource))
            {
                // The last part of the creation id comes from the fixed-choice type of the
                // selected Vorgang row, so the id differs by Vorgang type.
                string editId = string.Format(CreationIdFormat, CompanyID_PluginID_Vorgang, "Bearbeiten", "+", PCHelpers.GetConfigIdFragment_VorgangTyp(
                    DataTableInBindingSourceTools.GetGenericTyp_FixedChoiceID<TVorgangTyp_FixedChoice>(DGVDetailVorgaenge)));
                NewEdit<TVorgang>(DGVDetailVorgaenge, Col_ColumnName_VorgangID, editId, Wo5MainWindow.CallMode.Edit_NoResult, false);
            }
        }

        /// <summary>
        /// Ignores the grid and id column in the PluginCall and always targets DGVDetailVorgaenge
        /// with the Vorgang id column.
        /// </summary>
        private void NewVorgang(Object sender, EventArgs e)
        {
            if (GUIHelpers.HasUserRight(UserAccessRights.StandardScopes.Artikelverwaltung, UserAccessRights.Right.Teilbereiche, true))
            {
                var pgi = (PluginCall)(sender as KryptonContextMenuItem).Tag;
                if (pgi != null)
                {
                    NewEdit<TVorgang>(DGVDetailVorgaenge, Col_ColumnName_VorgangID, pgi.CreationId, pgi.Mode, false);
                }
            }
        }

        /// <summary>
        /// Unlike NewVorgang, it uses the grid and id column from the PluginCall. It also passes
        /// the primary key of the current row in DGVMainPersonenFremd as a TableKey, tying the new
        /// Vorgang to the selected foreign person.
        /// </summary>
        private void NewVorgangWithID(Object sender, EventArgs e)
        {
            if (GUIHelpers.HasUserRight(UserAccessRights.StandardScopes.Artikelverwaltung, UserAccessRights.Right.Teilbereiche, true))
            {
                var pgi = (PluginCall)(sender as KryptonContextMenuItem).Tag;
                if (pgi != null)
                {
                    NewEdit<TVorgang>(pgi.DGV, pgi.ColId_ColumnName, pgi.CreationId, pgi.Mode, (TableKey)GetPrimaryKeyOfCurrentRow<TPerson>(DGVMainPersonenFremd), false, null, null);
                }
            }
        }

        private void EditKorrespondenz(Object sender, EventArgs e)
        {
            if (GUIHelpers.HasUserRight(UserAccessRights.StandardScopes.Adressverwaltung, UserAccessRights.Right.Teilbereiche, true) && DataTableInBindingSourceTools.DataAvailable((BindingSource)DGVDetailKorrespondenz.DataSource))
            {
                // Works like EditVorgang: the id fragment depends on the correspondence type of
                // the selected row.
                string editId = string.Format(CreationIdFormat, CompanyID_PluginID_Korrespondenz, "Bearbeiten", "+", PCHelpers.GetConfigIdFragment_KorrespondenzTyp(
DataTableInBindingSourceTools.GetGenericTyp_FixedChoiceID<TKorrespondenzTyp_FixedChoice>(DGVDetailKorrespondenz)));
                NewEdit<TKorrespondenz>(DGVDetailKorrespondenz, Col_ColumnName_KorrespondenzID, editId, Wo5MainWindow.CallMode.Edit_NoResult, false);
            }
        }

        private void NewKorrespondenz(Object sender, EventArgs e)
        {
            if (GUIHelpers.HasUserRight(UserAccessRights.StandardScopes.Adressverwaltung, UserAccessRights.Right.Teilbereiche, true))
            {
                var pgi = (PluginCall)(sender as KryptonContextMenuItem).Tag;
                if (pgi != null)
                {
                    NewEdit<TKorrespondenz>(pgi.DGV, pgi.ColId_ColumnName, pgi.CreationId, pgi.Mode, false);
                }
            }
        }

        /// <summary>
        /// Works like NewVorgangWithID for correspondence: the current foreign person's primary key
        /// is handed to NewEdit.
        /// </summary>
        private void NewKorrespondenzWithID(Object sender, EventArgs e)
        {
            if (GUIHelpers.HasUserRight(UserAccessRights.StandardScopes.Adressverwaltung, UserAccessRights.Right.Teilbereiche, true))
            {
                var pgi = (PluginCall)(sender as KryptonContextMenuItem).Tag;
                if (pgi != null)
                {
                    NewEdit<TKorrespondenz>(pgi.DGV, pgi.ColId_ColumnName, pgi.CreationId, pgi.Mode, (TableKey)GetPrimaryKeyOfCurrentRow<TPerson>(DGVMainPersonenFremd), false, null, null);
                }
            }
        }

        private void EditKunden(Object sender, EventArgs e)
        {
            if (GUIHelpers.HasUserRight(UserAccessRights.StandardScopes.Adressverwaltung, UserAccessRights.Right.Teilbereiche, true) && DataTableInBindingSourceTools.DataAvailable((BindingSource)DGVDetailKundenVonV.DataSource))
            {
                // Uses the fixed Kunden page name as the id fragment, and the related-person id
                // column selects which person record is edited.
                string editId = string.Format(CreationIdFormat, CompanyID_PluginID_PersonDiskret, "Bearbeiten", "+", PageName_Kunden);
                NewEdit<TPerson>(DGVDetailKundenVonV, Col_ColumnName_PersonID_Related, editId, Wo5MainWindow.CallMode.Edit_NoResult, false);
            }
        }

        private void EditOffenenPosten(Object sender, EventArgs e)
        {
            if (GUIHelpers.HasUserRight(UserAccessRights.StandardScopes.Mahnwesen, UserAccessRights.Right.Teilbereiche, true) && DataTableInBindingSourceTools.DataAvailable((BindingSource)DGVDetailOffenePosten.DataSource))
            {
                // Uses the fixed fragment "Gefiltert", and the record edited is the Vorgang whose
                // id sits in the open-items row.
                string editId = string.Format(CreationIdFormat, CompanyID_PluginID_OffenePostenVerwaltung, "Bearbeiten", "+", "Gefiltert");
                NewEdit<TVorgang>(DGVDetailOffenePosten, Col_ColumnName_VorgangID, editId, Wo5MainWindow.CallMode.Edit_NoResult, false);
            }
        }

        #endregion

        private void DGVMainXXX_KeyDown(Object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // CmdDelete_Execute ignores sender and arguments, so null is passed for both.
                CmdDelete_Execute(null, null);
            }
        }

        protected override void CmdDelete_Execute(Object sender, EventArgs e)
        {
            Boolean anyDataDeleted = false;
            // Own records and foreign persons take separate paths with different rights and
            // confirmation texts.
            if (OkNavigatorContent.SelectedPage.Name == PageName_Eigen)
            {
                if (GUIHelpers.HasUserRight(UserAccessRights.StandardScopes.Adressverwaltung, UserAccessRights.Right.Bearbeiten_Extended_4, true) && DataTableInBindingSourceTools.DataAvailable((BindingSource)DGVMainPersonenEigen.DataSource))
                {
                    // Refuses when the grid shows exactly one row, so a last own record cannot be
                    // deleted from here.
                    if (DGVMainPersonenEigen.Rows.Count == 1)
                    {
                        MessageBox.Show("Der letzte eigene Datensatz kann nicht gelöscht werden!", "office freund", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }

                    // The second button (No) is the default, so pressing Enter does not delete.
                    if (MessageBox.Show("Soll der ausgewählte 'eigene Datensatz' gelöscht werden.", "Bestätigung", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        // Both ids start at -1 and are compared in the finally block after the
                        // deletion.
                        int primKeyCurrWo5PersonReferenced = -1;
                        int currDefaultPersonId = -1;
                        // InsideDbUpdate carries the dataset key of the update in progress and is
                        // reset to null in the finally block, even on an exception.
                        lock (InsideDbUpdateLock)
                        {
                            InsideDbUpdate = DataSetKey_PersonenEigen;
                            DGVMainPersonenEigen.SuspendPaint();

                            try
                            {
                                // The key is captured before DeleteRows runs, so it can be
                                // compared afterwards with the stored default own record.
                                primKeyCurrWo5PersonReferenced = (int)GetPrimaryKeyOfCurrentRow<TPerson>(DGVMainPersonenEigen).Key;

                                Cursor.Current = Cursors.WaitCursor;
                                // The dictionary is handed to DeleteRows and, if anything was
                                // deleted, to RemoveWindowHistoryEntries.
                                Dictionary<String, List<DataRow>> by = new Dictionary<String, List<DataRow>>();
                                AnyTable.CleanUpUsedDataSetHandler cb;

                                // The rows come from GetDataRowsToProceed on the own-records grid,
                                // and the loader registered for DataSetKey_PersonenEigen serves as
                                // the database manager.
                                anyDataDeleted = AnyTable.DeleteRows
                                                 (
                                                     DataSetKeyToLoaderHelper[DataSetKey_PersonenEigen] as IDataBaseManager,
                                                     GetDataRowsToProceed(DGVMainPersonenEigen, false),
                                                     false,
                                                     by,
                                                     out cb
                                                 );

                                if (anyDataDeleted)
                                {
                                    DGVMainPersonenEigen.ClearSelection();
                                    RemoveWindowHistoryEntries(by);
                                }

                                // The cursor is reset before the result message, so the message
                                // box does not appear under the wait cursor.
                                Cursor.Current = Cursors.Default;
                                InformDeletionResult(anyDataDeleted);

                                // The callback returned through out is invoked even when nothing
                                // was deleted.
                                cb();

                                // The default own-record id is read after deletion, so the finally
                                // block can tell whether the deleted record was the default.
                                currDefaultPersonId = (int)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Reference_EigeneDaten);
                            }
                            finally
                            {
                                // Painting resumes and the detail data is refreshed with
                                // RefreshData.Always for the selected detail page, also when an
                                // exception occurred.
                                DGVMainPersonenEigen.ResumePaint(true);
                                InsideDbUpdate = null;

                                UpdateOnDemandDetailDataHandler(TriggerTyp.CurrentItemChanged, RefreshData.Always, OkNavigatorDetail.SelectedPage.Name);

                                // If the deleted record is int the default of the current user ...
                                if (currDefaultPersonId == primKeyCurrWo5PersonReferenced)
                                {
                                    // set the main page CmdSetEigenAsStandard_Execute to show the standard ...
                                    CmdSetEigenAsStandard_Execute(null, null);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // The other pages need only the plain Bearbeiten right plus data in the
                // foreign-persons grid.
                if (GUIHelpers.HasUserRight(UserAccessRights.StandardScopes.Adressverwaltung, UserAccessRights.Right.Bearbeiten, true) && DataTableInBindingSourceTools.DataAvailable((BindingSource)DGVMainPersonenFremd.DataSource))
                {
                    String msg = String.Empty;

                    msg += $"================ VORSICHT ================";
                    msg += Environment.NewLine + Environment.NewLine;
                    msg += $"Wollen Sie wirklich den ausgewählten ";

                    // On the Kunden page the question reads "Wollen Sie wirklich den ausgewählten
                    // Kunden inklusive aller zugehöriger Daten löschen?", framed by warning lines;
                    // other pages get no noun.
                    switch (OkNavigatorContent.SelectedPage.Name)
                    {
                        case PageName_Kunden:
                            msg += "Kunden ";
                            break;

                        case PageName_Lieferanten:
                            msg += "Lieferanten ";
                            break;

                        case PageName_Vertreter:
                            msg += "Vertreter ";
                            break;
                    }

                    msg += "inklusive aller zugehöriger Daten löschen?";
                    msg += Environment.NewLine;
                    msg += Environment.NewLine;
                    msg += $"================ VORSICHT ================";

                    // Deletion runs only on the Kunden, Lieferanten and Vertreter pages, so any
                    // other page builds the message but deletes nothing.
                    if (OkNavigatorContent.SelectedPage.Name == PageName_Kunden || OkNavigatorContent.SelectedPage.Name == PageName_Lieferanten || OkNavigatorContent.SelectedPage.Name == PageName_Vertreter)
                    {
                        Delete(DataSetKey_PersonenFremd, DGVMainPersonenFremd, OkNavigatorDetail.SelectedPage.Name, msg,
                        AnyTable.DeleteRows,
                        DeletedRows =>
                        {
                            // Entries for the deleted rows are removed from the window history, as
                            // on the own-records path.
                            RemoveWindowHistoryEntries(DeletedRows);
                        });
                    }
                }
            }
        }

        private void DGVDetailXXX_KeyDown(Object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // The Delete key in a detail grid triggers the detail delete command, mirroring
                // the main-grid handler.
                CmdDeleteDetail_Execute(null, null);
            }
        }
    }
}
