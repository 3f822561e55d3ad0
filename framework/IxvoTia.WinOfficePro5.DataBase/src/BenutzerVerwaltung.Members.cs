/*
 * Runs the user and tenant ("Mandanten") administration window, which is registered as two menu
 * entries and two GUI plugins. It sets how the "Authentifizierung" and "Mandanten" data sets load,
 * each in refresh-service mode, with the set for the page not currently shown loaded on demand. It
 * binds each table to its grid, and for the rights detail table it first adds derived columns and
 * a relation. When a page is shown or the master row changes, it refreshes the matching detail
 * page. The shared new/edit command branches on the current page: user edits go through rights
 * checks and the BenutzerDiskret dialog, then a save; tenant edits go through server, rights and
 * licence checks, then MandantFacade, a save and a report of the result code.
 */
using static IxvoTia.OfficeKit.UserAccessRights;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using IDH = IxvoTia.Wo5.GUITools.IDH;
using DataTableInBindingSourceTools = IxvoTia.Wo5.GUITools.DataTableInBindingSourceTools;
using FilterableObjectInfo = IxvoTia.Wo5.GUIBase.Helpers.FilteredDataSetManager.FilterableObjectInfo;
using MenuAccess = IxvoTia.Wo5.GUITools.KitContextMenuProviderBase.MenuAccess;
using ResultInfo = IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu.MandantFacade.ResultInfo;
using SimmoTech.Utils.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu;
using IxvoTia.OfficeKit.Data;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using IxvoTia.WinOfficePro5.DataBase.Facades;
using IxvoTia.OfficeKit.Logon;

namespace IxvoTia.WinOfficePro5.DataBase;

[MenuListedPluginExt(
       "#Internal", "UserManagement", "Allgemein+Benutzer",
       "Verwaltung", "", "Verwalten Sie Ihre Benutzer.", "#270EE2",
       MenuCategorys.Administration, "Benutzer (verwalten)", "KIT0.0002",
       StandardScopes.Mandant, OfficeKit.UserAccessRights.Right.ReadOnly, "", true)
]
[MenuListedPluginExt(
       "#Internal", "MandantenManagement", "Allgemein+Mandanten",
       "Verwaltung", "", "Verwalten Sie Ihre Mandanten.",
       "#270EE2", MenuCategorys.Administration, "Mandanten (verwalten)",
       "KIT0.0003", StandardScopes.Mandant, OfficeKit.UserAccessRights.Right.ReadOnly, "",
       true)
]
[GUIPlugin("KIT", "BenutzerVerwaltung", "Allgemein+Benutzer",
    "Verwaltung", "",
    "Verwalten Sie Ihre Benutzer.", "#270EE2")]
[GUIPlugin("KIT", "MandantenVerwaltung", "Allgemein+Mandanten",
    "Verwaltung", "",
    "Verwalten Sie Ihre Mandanten.", "#270EE2")]
public sealed partial class BenutzerVerwaltung : Wo5MasterDetailFiltered
{
    /// <summary>
    /// The shown page's name is looked up in PageKeyToActualDetailPage, and every branch ends in
    /// ResumeSelect on the detail navigator. With a mapped detail page, that page is resumed and
    /// its data is refreshed unconditionally. With a key mapped to null, the navigator is resumed
    /// without a page and the master page's data is refreshed. With no entry, the navigator is only
    /// resumed.
    /// </summary>
    protected override void AdjustPageContents_PostShown(KryptonPage PageToShow, List<GridSelectionRestoreInfos> GridsToPaint)
    {
        base.AdjustPageContents_PostShown(PageToShow, GridsToPaint);
        if (PageKeyToActualDetailPage.TryGetValue(key: PageToShow.Name, value: out var detailPage))
            if (detailPage != null)
            {
                // The detail page is passed by object to ResumeSelect but identified by its Name
                // for the data refresh.
                OkNavigatorDetail.ResumeSelect(detailPage);
                UpdateOnDemandDetailDataHandler(TriggerTyp.ActualDetailPage,
                    RefreshData.Always, detailPage.Name);
            }
            else
            {
                // A null entry means the page has no detail page, so the refresh is keyed to the
                // master page's own name instead.
                OkNavigatorDetail.ResumeSelect();
                UpdateOnDemandDetailDataHandler(TriggerTyp.ActualMasterPage, RefreshData.Always,
                    PageToShow.Name);
            }
        else
            OkNavigatorDetail.ResumeSelect();
    }

    /// <summary>
    /// An existing ActualPage wins and is returned without touching FoundPage; only before any page
    /// is set does the base lookup run, and then with StartPageMaster in place of the ConfigId
    /// passed in.
    /// </summary>
    protected override KryptonPage GetFinishInitPage(string ConfigId, ref bool FoundPage)
    {
        if (ActualPage == null) return base.GetFinishInitPage(ConfigId: StartPageMaster, FoundPage: ref FoundPage);
        return ActualPage;
    }


    /// <summary>
    /// Tells the base on-demand handler which grid is the master for each page name, and which
    /// primary key each detail page filters on. Both user detail pages (roles and tenants) follow
    /// the authentication key, and the tenant detail page follows the tenant key.
    /// </summary>
    protected override void InitOnDemandDetailDataHandler()
    {
        var gridDefs = new Dictionary<string, OKGrid>
        {
            { PageName_Benutzer, DGVBenutzer },
            { "Mandanten", DGVMandanten }
        };
        var detailPageDefinitions = new Dictionary<string, DetailPage>
        {
            {
                PageName_DetailBenutzerRollen, new DetailPage(PrimaryKey_Authentifizierung)
            },
            {
                PageName_DetailBenutzerMandanten,
                new DetailPage(PrimaryKey_Authentifizierung)
            },
            {
                PageName_DetailMandanten, new DetailPage(PrimaryKey_Mandaten)
            }
        };

        base.InitOnDemandDetailDataHandler(gridDefs, detailPageDefinitions,
            OkNavigatorDetail);
    }

    /// <summary>
    /// Does two things in order. For the "Mandanten" configuration with data in the tenant grid, it
    /// does a one-time initial positioning of the grid. It then refreshes the requested detail
    /// page. Only the roles page and the tenant detail page are handled here, so other detail page
    /// names, PageName_DetailBenutzerMandanten among them, trigger no refresh in this method.
    /// </summary>
    protected override void RefreshOnDemandDetailData(string detailPageName, DataRowView dataRowView, int masterID,
        RefreshData refreshData)
    {
        if (configIdF == "Mandanten")
            if (DataTableInBindingSourceTools.DataAvailable(DGVMandanten.DataSource as BindingSource))
            {
                var dataView = DataTableInBindingSourceTools.GetAttachedDataView(DGVMandanten.DataSource as BindingSource);
                // InitialPositioning is set to true at the end of this block, so the positioning
                // runs once per window even though this method is called on every detail refresh.
                if (dataView != null && InitialPositioning == false)
                {
                    DataTableInBindingSourceTools.CurrentRowSelector c = null;
                    c = new DataTableInBindingSourceTools.CurrentRowSelector(DGVMandanten,
                        Col_ColumnName_DataBaseID);

                    // selectIndex starts at 0, so when no row's third column (index 2) matches
                    // DatenDBName the first row is selected. For example, with column values "A",
                    // "B", "C" and DatenDBName "B", the loop stops at i = 1.
                    var selectIndex = 0;
                    for (var i = 0; i < dataView.Count; i++)
                        if ((string)dataView[i][2] == DatenDBName)
                        {
                            selectIndex = i;
                            break;
                        }

                    // The filter is set and cleared before the selection so the grid briefly shows
                    // only the row named DatenDBName; the quote doubling keeps a name containing '
                    // from breaking the RowFilter expression, e.g. O'Neil becomes 'O''Neil'.
                    // selectIndex counts in the unfiltered view, so it is applied only after the
                    // filter is cleared.
                    dataView.RowFilter = "Bezeichnung = '" + DatenDBName?.Replace("'", "''") + "'";
                    dataView.RowFilter = null;
                    c.SelectCurrentRowByDGVIndex(selectIndex);
                    // Focus moves to the tenant grid only when it can currently take focus;
                    // otherwise only the row selection changes.
                    if (DGVMandanten.CanSelect) DGVMandanten.Select();

                    InitialPositioning = true;
                }
            }

        if (detailPageName == PageName_DetailBenutzerRollen)
        {
            RefreshDetailBenutzerRechteAndAttach(dataRowView: dataRowView, masterID: masterID);
        }
        else if (detailPageName == PageName_DetailMandanten)
        {
            RefreshDetailMandatenDetailsAndAttach(dataRowView: dataRowView, masterID: masterID);
        }
    }

    /// <summary>
    /// Used as the loader's error callback. It runs a structure check of the user database with the
    /// status bar for progress. When the check reports BackupRestoreSucceeded_BackupOnly, the
    /// original exception is passed on unchanged. For any other result, the original is wrapped in
    /// a new exception that tells the user a structure test ran, the error was probably repaired,
    /// and they should try again. The check service is disposed when the method returns.
    /// </summary>
    private Exception ErrorOnDataSetLoad(string DataSetKey, Exception e)
    {
        using var c = new DataBaseStructureCheckService();
        if (c.CheckStructure_DBUser(Connection, Wo5StatusBarMain, false) ==
            KitServiceResult.BackupRestoreSucceeded_BackupOnly)
            return e;
        return new Exception(message: @$"Ein Zugriffsfehler hat einen Strukturtest ausgelöst.{Environment.NewLine}Der Fehler wurde vermutlich repariert.{Environment.NewLine}{Environment.NewLine}Bitte versuchen Sie es erneut.",
            innerException: e);
    }

    protected override DataSetLoaderInfos GetDataSetLoaderInfos(string DataSetKey)
    {
        // The error callback is attached for every key before the switch, so an unknown key still
        // gets it even though that key then throws.
        var yl = base.GetDataSetLoaderInfos(DataSetKey: DataSetKey);
        yl.ErrorOnLoad = ErrorOnDataSetLoad;
        switch (DataSetKey)
        {
            case "Authentifizierung":
                yl.AttachServices = DataSet_AttachServices;
                // The base window knows no separate mode for loading into an existing schema; the
                // refresh service loads the set, saves it and gives the saved rows back (RefreshDataSet).
                yl.Mode = DataSetLoaderMode.RefreshService;
                // With the user page as start page, the authentication set is deferred only while
                // the tenant page is current. With any other start page, it is deferred whenever
                // the user page is not current.
                if (StartPageMaster == PageName_Benutzer)
                {
                    if (ActualPageName == "Mandanten") yl.DataSetOnDemand = true;
                }
                else
                {
                    if (ActualPageName != PageName_Benutzer) yl.DataSetOnDemand = true;
                }

                break;
            case "Mandanten":
                yl.AttachServices = DataSet_AttachServices;
                yl.Mode = DataSetLoaderMode.RefreshService;
                // This mirrors the authentication case. With the user page as start page, the
                // tenant set is deferred unless the tenant page is current. Otherwise it is
                // deferred only while the user page is current. The start page's own set is
                // therefore loaded at once when that page is current.
                if (StartPageMaster == PageName_Benutzer)
                {
                    if (ActualPageName != "Mandanten") yl.DataSetOnDemand = true;
                }
                else
                {
                    if (ActualPageName == PageName_Benutzer) yl.DataSetOnDemand = true;
                }

                break;
            // Only "Authentifizierung" and "Mandanten" are valid keys; anything else fails with an
            // exception that names the key.
            default:
                throw new Exception(
                    message:
                    $"Keine Definitionen für DataSetKey: {DataSetKey}");
        }

        return yl;
    }

    protected override void
        GetDataSetAccessStrings(string DataSetKey, out string DataSetURL, out string FilterConfigName)
    {
        // The filter configuration name combines the company ID and the key. For example, company
        // "C1" with key "Mandanten" gives "C1.BenutzerVerwaltung_Mandanten". The data set URI is
        // then built from the AuthData target, this plugin's info, that name and "Allgemein".
        FilterConfigName = $"{PluginInit.CompanyId}.BenutzerVerwaltung_{DataSetKey}";
        DataSetURL =
            OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.AuthData,
                ((IPluginHelperHandling)this).GetPluginInfo(), FilterConfigName, "Allgemein");
    }

    /// <summary>
    /// Called by the loader for each data set. It walks the tables by index and binds every table
    /// that has a grid mapping into Sources at that same index. Only mapped tables are returned for
    /// the change service. Sources must therefore have a slot for each table, and a slot whose
    /// table has no mapping is left untouched.
    /// </summary>
    private void DataSet_AttachServices(string DataSetKey, FastSerializableDataSet Data, OKBindingSource[] Sources, ISearchFilter[] Searches,
        out DataTable[] TablesForChangeService,
        out FilterableObjectInfo[] ObjectsWithFilterDropDown)
    {
        var tables = new List<DataTable>();
        var ObjectsWithFilterDropDownList = new List<FilterableObjectInfo>();

        for (var i = 0; i < Data.Tables.Count; i++)
        {
            var t = Data.Tables[i];

            // Looking up the binding by table name may first add the rights expression columns. If
            // that finds nothing, each parent relation name is tried in turn until one returns a
            // mapping.
            var mapping = GetGUIBinding(DataSetKey, t: t);
            for (var j = 0; j < t.ParentRelations.Count && mapping == null; j++)
                mapping = GetBinding(DataSetKey, t.ParentRelations[j].RelationName);

            if (mapping != null)
            {
                Sources[i] = mapping.BindToData(Data: Data);

                // Only the first table gets the master search session and the filter drop-down
                // entry. If table 0 has no mapping, the set gets neither and
                // ObjectsWithFilterDropDown comes back empty.
                if (i == 0)
                {
                    Searches[i] = OkSearchBarMaster.CreateSession(null);
                    // The filter menu is reachable from two places: the first context-menu entry
                    // of the bound grid and the first entry of the filter split button.
                    var mas = new MenuAccess[]
                    {
                        ((OKGrid)mapping.Grid).KitContextMenu.AvailableMenuAccesses[0],
                        OkButtonFilterSplit.KitContextMenu.AvailableMenuAccesses[0]
                    };
                    // Both known keys use the same caption format; tt stays null only for a key
                    // outside these two cases.
                    string tt = null;
                    switch (DataSetKey)
                    {
                        case "Authentifizierung":
                            tt = "{0} filtern";
                            break;
                        case "Mandanten":
                            tt = "{0} filtern";
                            break;
                    }

                    FilterableObjectInfo foi = new(DataSetKey,
                        tt, mas,
                        t);

                    ObjectsWithFilterDropDownList.Add(item: foi);
                }

                tables.Add(item: t);
            }
        }

        TablesForChangeService = tables.ToArray();
        ObjectsWithFilterDropDown = ObjectsWithFilterDropDownList.ToArray();
    }

    /// <summary>
    /// Runs only while the rights relation or the parent-scope column is still unset. It fetches
    /// the rights detail table from the authentication set and hands it to the overload, which has
    /// its own guard against adding columns twice.
    /// </summary>
    private void Create_Rechte_Cols_And_Relation()
    {
        if (Relation_Auth_Rechte == null || Col_Recht_ParentScope == null)
        {
            var dataTable = GetDataSet(DataSetKey: "Authentifizierung").Tables[name: TableName_AuthRightScopeDetail];
            Create_Rechte_Cols_And_Relation(t: dataTable);
        }
    }

    /// <summary>
    /// Adds derived columns and one relation to the rights detail table, and does nothing if the
    /// table already has the authentication ID column. The order matters, because each expression
    /// reads a column added just before it. The parent scope table gets the scope name through
    /// relation "TAuthentifizierungRightScope_TScope_Choice". The detail table then copies that
    /// name and the authentication ID from its parent.
    /// </summary>
    private void Create_Rechte_Cols_And_Relation(DataTable t)
    {
        var ds = t.DataSet as FastSerializableDataSet;
        if (t.Columns.Contains(name: ColumnName_AuthentifizierungID) == false)
        {
            t.ParentRelations[name: RelationName_RightScope2Details].ParentTable.Columns.Add(columnName: ColumnName_ScopeOffRight, type: typeof(string),
                expression: "parent(TAuthentifizierungRightScope_TScope_Choice).Bezeichnung");
            // This expression reads the ColumnName_ScopeOffRight column that the previous
            // statement added to the parent table. Reversing the two statements would make this
            // column refer to a column that does not exist yet.
            Col_Recht_ParentScope = t.Columns.Add(columnName: ColumnName_ScopeOffRight, type: typeof(string), expression: "parent(" +
                                                                                             RelationName_RightScope2Details + ")." + ColumnName_ScopeOffRight);
            Col_Recht_ParentAuth = t.Columns.Add(columnName: ColumnName_AuthentifizierungID, type: typeof(int),
                expression: "parent(" + RelationName_RightScope2Details + ")." +
                            ColumnName_AuthentifizierungID);

            // The first table of the set serves as the parent. Its first primary-key column,
            // ensured by EnsurePrimaryKey, is related to the derived authentication ID. Because
            // createConstraints is false, no unique or foreign-key constraint is added, so a
            // detail row whose derived ID has no matching parent row does not cause an error.
            var pt = ds.Tables[index: 0];
            Relation_Auth_Rechte = new System.Data.DataRelation(
                relationName: DataSet_BenutzerRollen,
                parentColumn: DbManager.EnsurePrimaryKey(pt, false)[0],
                childColumn: Col_Recht_ParentAuth, createConstraints: false);
            t.ParentRelations.Add(relation: Relation_Auth_Rechte);
        }
    }

    /// <summary>
    /// For the rights detail table in the authentication set, the derived columns are created
    /// before the binding lookup. The mapping can therefore bind to them, whichever of the two
    /// setup paths reaches this table first.
    /// </summary>
    private BindingSourceToDataGridMapping GetGUIBinding(string DataSetKey, DataTable t)
    {
        if (DataSetKey.Equals(value: "Authentifizierung") &&
            t.TableName.Equals(value: TableName_AuthRightScopeDetail)) Create_Rechte_Cols_And_Relation(t: t);

        return GetBinding(DataSetKey, t.TableName);
    }

    protected override void FinishInitDefault_PreBinding(string DataSetKey,
        Dictionary<string, BindingSourceToDataGridMapping> Mappings)
    {
        // The expression columns must exist before the base method binds the grids, or columns
        // bound to them would have no data source.
        ApplyExpressionColumns(DataSetKey: DataSetKey);

        base.FinishInitDefault_PreBinding(DataSetKey: DataSetKey, Mappings: Mappings);
    }

    private void ApplyExpressionColumns(string DataSetKey)
    {
        if (DataSetKey == "Authentifizierung") Create_Rechte_Cols_And_Relation();
    }

    /// <summary>
    /// The dialog result is set only when the base save did not cancel the close. It is OK only if
    /// at least one tenant exists; with zero tenants it stays None.
    /// </summary>
    protected override void OnSaveOnExit(FormClosingEventArgs e)
    {
        base.OnSaveOnExit(e: e);
        if (e.Cancel == false)
            DialogResult = MandantFacade.MandantCount > 0 ? DialogResult.OK : DialogResult.None;
    }

    /// <summary>
    /// Only the two known sets go to the base update; any other key is reported as saved without
    /// doing anything.
    /// </summary>
    protected override bool UpdateDataSet(string DataSetKey, RefreshType RefreshType)
    {
        if (DataSetKey == "Authentifizierung" || DataSetKey == "Mandanten")
        {
            return base.UpdateDataSet(DataSetKey: DataSetKey, RefreshType: RefreshType);
        }

        return true;
    }


    /// <summary>
    /// Header cells (RowIndex -1) are ignored. For a data row, the grid that was clicked is placed
    /// in CmdEdit.Tag for the length of the edit command. The finally block puts the previous Tag
    /// back even if the command throws.
    /// </summary>
    private void DGVMainXXX_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
        if (e.RowIndex != -1)
        {
            var oldTag = CmdEdit.Tag;
            CmdEdit.Tag = sender;
            try
            {
                CmdEdit.PerformExecute();
            }
            finally
            {
                CmdEdit.Tag = oldTag;
            }
        }
    }

    protected override void CmdNewEditRemote_FromGrid(object sender, EventArgs e)
    {
        // Blocks both new and edit until initialisation has finished, because the code below reads
        // grids and data sets.
        if (InitFinished == false)
        {
            MessageBox.Show(text: @"Bitte warten Sie bis die Initialisierung beendet wurde.",
                caption: @"office freund", buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Information);
            return;
        }

        // new or edit
        var b_New = sender == CmdNew;

        // check  is on user page or on mandant page?
        if (ActualPageName == PageName_Benutzer)
        {
            // yes perform user edit 
            var rv = (DataRowView)((BindingSource)DGVBenutzer.DataSource).Current;
            // The current row's user ID is read in both modes but used only in the edit path, to
            // compare it with the logged-on user.
            var my_id = IDH.GetInt(Col_BenutzerID.ColumnName, rv.Row);
            if (b_New)
            {
                // Creating a user needs full access in the system scope.
                if (CheckUserRight(requestedScope: StandardScopes.System, requestedRight: OfficeKit.UserAccessRights.Right.FullAccess) == false)
                {
                    MessageBox.Show(text: @"Der aktuelle Benutzer hat nicht die benötigten Rechte um einen neuen Benutzer anzulegen!",
                        caption: @"office freund", buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Information);
                    return;
                }
            }
            else
            {
                // Editing with AddEdit in the system scope allows any user record. With only
                // ReadOnly, the dialog opens solely for the logged-on user's own record (for a
                // password change), and without ReadOnly it is refused.
                if (CheckUserRight(requestedScope: StandardScopes.System, requestedRight: OfficeKit.UserAccessRights.Right.AddEdit) == false)
                {
                    if (CheckUserRight(requestedScope: StandardScopes.System, requestedRight: OfficeKit.UserAccessRights.Right.ReadOnly) == false)
                    {
                        MessageBox.Show(text: @"Der aktuelle Benutzer hat nicht die benötigten Rechte um das Benutzerfenster einzusehen!",
                            caption: @"office freund", buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Information);
                        return;
                    }

                    if (my_id != PrincipalAccess.CurrentIdentity.BenutzerID)
                    {
                        MessageBox.Show(text: @"Mit diesem Benutzer können Sie nur Ihr eigenes Passwort ändern!",
                            caption: @"Benutzerverwaltung", buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Information);
                        return;
                    }
                }
            }

            // Builds a '|'-delimited list of all nicknames with a leading and trailing bar, so
            // users "u1" and "u2" give "|u1|u2|". If the set is missing, the list is just "|".
            var my_UserNames = "|";
            var tmp = GetDataSet(DataSetKey: "Authentifizierung");
            if (tmp != null)
                foreach (DataRow r in tmp.Tables[name: "TAuthentifizierung"].Select())
                    my_UserNames = my_UserNames + r[Col_ColumnName_NickName] + @"|";

            // The dialog edits the same binding source as the user grid and is disposed when the
            // block ends.
            using (var f = new BenutzerDiskret(this, b_New, my_UserNames, PCS))
            {
                f.DataSource = DGVBenutzer.DataSource as OKBindingSource;
                f.CompanyKey = CompanyID;
                // OK and Yes both repaint and save; No and any other result leave the data unsaved
                // here.
                switch (f.ShowDialog())
                {
                    case DialogResult.OK:
                    case DialogResult.Yes:
                        // Only the current user row, the roles grid and the details control are
                        // repainted, before the authentication set is saved through the base
                        // update.
                        DGVBenutzer.InvalidateRow(rowIndex: DGVBenutzer.CurrentCellAddress.Y);
                        DGVDetailBenutzerRollen.Invalidate();
                        benutzerDetails1.RefreshDisplay();
                        // speicher
                        if (base.UpdateDataSet(DataSetKey: "Authentifizierung"))
                            MessageBox.Show(text: @"Benutzer Daten erfolgreich gespeichert!");
                        else
                            MessageBox.Show(text: @"Benutzer Daten Speichern ist fehlgeschlagen!");

                        break;
                    case DialogResult.No:
                        break;
                }
            }
        }
        else if (ActualPageName == "Mandanten")
        {
            // check for server configuration first
            if (b_New && MSSqlServer.IsOnLocalMachine(server: GetBenutzerDbServer()) == false &&
                DbServerSelectionInfo.Ini_installtype != @"CloudServer")
            {
                // Reached only when creating a tenant while the user database server is not on
                // this machine and the install type is not CloudServer; editing an existing tenant
                // is not limited this way.
                MessageBox.Show(text: @"Das Anlegen von Mandanten ist nur auf dem Server möglich!", caption: @"Nur Server",
                    buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Asterisk);
                return;
            }

            // check is on Datenbank page 
            // yes perform action 
            if (b_New)
            {
                // Creating a tenant needs full access in the tenant scope, and editing one needs
                // AddEdit.
                if (CheckUserRight(requestedScope: StandardScopes.Mandant, requestedRight: OfficeKit.UserAccessRights.Right.FullAccess) == false)
                {
                    MessageBox.Show(text: @"Der aktuelle Benutzer hat nicht die benötigten Rechte um einen Mandanten anzulegen!",
                        caption: @"office freund", buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Information);
                    return;
                }
            }
            else
            {
                if (CheckUserRight(requestedScope: StandardScopes.Mandant, requestedRight: OfficeKit.UserAccessRights.Right.AddEdit) == false)
                {
                    MessageBox.Show(text: @"Der aktuelle Benutzer hat nicht die benötigten Rechte um den Mandanten neu anzubinden!",
                        caption: @"office freund", buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Information);
                    return;
                }
            }

            // Reaching the licensed tenant count only warns; the code still goes on to the facade,
            // where a licence can be obtained. For example, with MandantCount 3 and 3 grid rows
            // the second message shows "3", and with MandantCount 0 the first message shows.
            if (b_New && ((BindingSource)DGVMandanten.DataSource).Count >= MandantCount)
                if (MandantCount == 0)
                    MessageBox.Show(
                        text: $"Ihre aktuelle Lizenz besitzt keine gültigen Mandanten!{Environment.NewLine}Um einen Mandanten anlegen zu können,{Environment.NewLine}müssen Sie daher eine Mandantenlizenz{Environment.NewLine}erwerben oder erneuern.{Environment.NewLine}{Environment.NewLine}Diese Lizenz können Sie während des Neuanlegens{Environment.NewLine}herunterladen und installieren.",
                        caption: @"Mandant anlegen nicht möglich", buttons: MessageBoxButtons.OK,
                        icon: MessageBoxIcon.Warning);
                else
                    MessageBox.Show(
                        text: $"Ihre aktuelle Lizenz beschränkt die Anzahl der Mandanten auf {MandantCount}!{Environment.NewLine}Wenn Sie einen weiteren Mandanten anlegen,{Environment.NewLine}müssen Sie daher eine weitere Mandantenlizenz erwerben.{Environment.NewLine}Diese Lizenz können Sie während des Neuanlegens{Environment.NewLine}herunterladen und installieren.{Environment.NewLine}{Environment.NewLine}Alternativ können Sie eine bereits vergebene Mandantenlizenz zuweisen.{Environment.NewLine}In diesem Fall wird die vorher zugewiesene Datenbank auf reinen Lesezugriff geschaltet.",
                        caption: @"Mandant anlegen nicht möglich", buttons: MessageBoxButtons.OK,
                        icon: MessageBoxIcon.Warning);

            // hasChanges is overwritten by the facade result in either branch, and set to false
            // later if the save fails. It decides the repaint, the save and whether the error
            // switch runs.
            bool hasChanges = true;
            var eret = MandantFacade.EditMandantResult.None;
            var nret = MandantFacade.NewMandantResult.None;

            try
            {
                // GUIRefreshLook stays set for the whole facade call and is cleared in the finally
                // block, even when the call throws.
                GUIRefreshLook = true;

                // Tenant names are each followed by '|' without a leading bar, so "a" and "b" give
                // "a|b|". This differs from the user name list above.
                var s_DatenDBNames = string.Empty;
                var tmp2 = GetDataSet(DataSetKey: "Mandanten");
                if (tmp2 != null)
                    foreach (DataRow r in tmp2.Tables[name: "TDataBase"].Select())
                        s_DatenDBNames = s_DatenDBNames + r[Col_ColumnName_Bezeichnung] + @"|";

                var AdminID = GetAdminID();
                ResultInfo info;

                if (b_New)
                {
                    // Keys and clicks are suppressed only while a new tenant is created, and are
                    // re-enabled in the inner finally block.
                    SupressKeys();
                    SupressClicks();
                    try
                    {
                        nret = MandantFacade.CreateNewMandant(
                            PCS,
                            License,
                            IsEinzelPlatz,
                            s_DatenDBNames,
                            DGVMandanten.DataSource,
                            GetBenutzerDbServer(),
                            AdminID,
                            CompanyID,
                            out info);


                        // Only Success counts as a change; every other creation result leads to
                        // the error report below.
                        hasChanges = nret == MandantFacade.NewMandantResult.Success;
                    }
                    finally
                    {
                        AllowClicks();
                        AllowKeys();
                    }
                }
                else
                {
                    eret = MandantFacade.EditMandant(
                        License,
                        s_DatenDBNames,
                        DGVMandanten.DataSource,
                        GetBenutzerDbServer(),
                        AdminID,
                        CompanyID,
                        out info, PCS);

                    // Only SuccessWithDataChanges counts as a change. Any other edit result,
                    // including None, skips the repaint and save.
                    hasChanges = eret == MandantFacade.EditMandantResult.SuccessWithDataChanges;
                }

                if (hasChanges)
                {
                    // The whole status picture column is repainted, but only the licence cell of
                    // the current row.
                    DGVMandanten.InvalidateColumn(dgvcStatusPic.Index);
                    DGVMandanten.InvalidateCell(dgvcLizenz.Index, DGVMandanten.CurrentCellAddress.Y);
                }

                // Without result info, neither a licence update nor a save happens, whatever
                // hasChanges says.
                if (info != null)
                {
                    if (info.HasNewLicense)
                    {
                        // A new main licence is adopted, and its blob is written to the shared
                        // folder, before the tenant set is saved.
                        License = info.MainLicense;
                        LicenseRefreshFacade.WriteSharedLicenseBlob(info.MainLicenseBlob, GlobalSharedFolder);
                    }

                    if (hasChanges)
                        if (base.UpdateDataSet(DataSetKey: "Mandanten"))
                        {
                            // Sudo erstellen und sicherstellen, dass die Datenbestandteile des Sudo Plugins angelegt und ermittelt wurden!
                            // Die Datentabellen müssen existieren, da diese als Zielobjekte im Managerfenster benötigt werden ...
                            // Und die aktuellen Deployment Methoden müssen mindestens einmal aufgerufen werden,
                            // da sie Einfluss auf die "Richtigkeit" von Sudofunktionen haben!
                            Force_UpdateDeployment_And_PluginScan(info.MandantName);
                        }
                        else
                        {
                            // A failed save turns the result into "no changes", so the switch
                            // below runs on the facade's result code.
                            hasChanges = false;
                        }
                }
            }
            finally
            {
                GUIRefreshLook = false;
                // Runs even after an exception, and refreshes the selected detail page only if its
                // data needs it.
                if (OkNavigatorDetail.SelectedPage != null)
                    UpdateOnDemandDetailDataHandler(TriggerTyp.ActualDetailPage, RefreshData.IfNeeded,
                        OkNavigatorDetail.SelectedPage.Name);
            }

            // Failures are reported per result code; None and codes without a case show nothing.
            if (hasChanges == false)
            {
                if (b_New)
                {
                    switch (nret)
                    {
                        case MandantFacade.NewMandantResult.None:
                            break;
                        case MandantFacade.NewMandantResult.ErrorUnknown:
                            MessageBox.Show(text: @"Das Anlegen des Mandanten ist fehlgeschlagen!", caption: @"office freund",
                                buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Error);
                            break;
                        case MandantFacade.NewMandantResult.ErrorNoMandantShare:
                            MessageBox.Show(
                                text: "Das Anlegen des Mandanten ist fehlgeschlagen:" + Environment.NewLine +
                                      "Freigabe konnte nicht erzeugt werden.", caption: @"office freund",
                                buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Error);
                            break;
                        case MandantFacade.NewMandantResult.ErrorFailedBackupRestore:
                            MessageBox.Show(
                                text: "Das Anlegen des Mandanten ist fehlgeschlagen:" + Environment.NewLine +
                                      "Das Backup konnte nicht wiederhergestellt werden.", caption: @"office freund",
                                buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Error);
                            break;
                        case MandantFacade.NewMandantResult.WizardAborted:
                            // An aborted wizard is reported only while no tenant exists at all.
                            if (MandantFacade.MandantCount == 0)
                                MessageBox.Show(
                                    text: "Sie müssen mindestens einen Mandanten Anlegen," + Environment.NewLine +
                                          "um mit dem Programm arbeiten zu können!", caption: @"office freund",
                                    buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Error);
                            break;
                    }
                }
                else
                {
                    switch (eret)
                    {
                        case MandantFacade.EditMandantResult.ErrorWithLicenseActivation:
                            MessageBox.Show(text: @"Ändern der zugeordneten Lizenz fehlgeschlagen!", caption: @"office freund",
                                buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Error);
                            break;
                        // Both codes lead to the same message about failing to access the chosen
                        // tenant.
                        case MandantFacade.EditMandantResult.ErrorFaillingCreateSuccessMarker:
                        case MandantFacade.EditMandantResult.ErrorWithTestConnection:
                            MessageBox.Show(text: @"Fehler beim Versuch auf den gewählten Mandanten zuzugreifen!",
                                caption: @"office freund", buttons: MessageBoxButtons.OK,
                                icon: MessageBoxIcon.Error);
                            break;
                    }
                }
            }
        }
    }
}
