using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.Business.Logic;
using IxvoTia.OfficeKit.Business.TypeDescription;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Remoting.PluginInterfaceImplementations;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;

namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
    /// <summary>
    /// Der Datensatz der Maske: laden (je WorkingDataSetType), an die Steuerelemente binden, Änderungen merken,
    /// zurückschreiben; Anzeigezustand und Druck des Datensatzes.
    /// </summary>
    public partial class Wo5MaskOnlyInputWindow
    {
        private FastSerializableDataSet _WorkingDataSet;
        /// <summary>Die Bindung der Hauptzeile (Quelle der Detailbindungen).</summary>
        protected BindingSource MainSource;
        private CallbackMessages<FastSerializableDataSet> RefreshCallback;
        private bool Binding;

        #region Arbeits-DataSet

        /// <summary>Der Datensatz der Maske: die Haupttabelle (erste Tabelle, eine Zeile) mit ihren Detailtabellen.</summary>
        protected FastSerializableDataSet WorkingDataSet
        {
            get { return _WorkingDataSet; }
            set
            {
                if (ReferenceEquals(_WorkingDataSet, value))
                    return;
                WatchChanges(_WorkingDataSet, false);
                _WorkingDataSet = value;
                WatchChanges(_WorkingDataSet, true);
            }
        }

        /// <summary>Der Dienst, über den der Arbeits-DataSet geladen, aufgefrischt und zurückgeschrieben wird.</summary>
        protected IRefreshService WorkingDataSet_RefreshService { get; set; }

        /// <summary>Während des Zurückschreibens gesetzt: ein Refresh des Dienstes bindet dann nicht neu.</summary>
        protected bool WorkingDataSet_IsInsideUpdate { get; set; }

        /// <summary>Die Haupttabelle hat das Feld Geloescht: Datensätze werden nur als gelöscht markiert.</summary>
        protected bool WorkingDataSetUsesGeloeschtFlag { get; set; }

        /// <summary>
        /// Format der Id der Geschäftslogik: {0} Firma, {1} Plugin, {2} ConfigIdP, {3} ConfigIdF, {4} Haupttabelle, {5} CostumBLId.
        /// </summary>
        protected string BLidFormat { get; set; } = "{0}.{1}.{2}";

        /// <summary>Eigener Teil der Id der Geschäftslogik (BLidFormat {5}).</summary>
        protected string CostumBLId { get; set; } = string.Empty;

        /// <summary>Kategorie der DataSet-Beschreibung der Maske (GetDataSetURI, dritter Teil der ID); ohne eigene "Allgemein".</summary>
        protected string UriConfigID { get; set; } = "Allgemein";

        /// <summary>Beim Schließen wird der gespeicherte Anzeigezustand auf die Grundeinstellung zurückgesetzt.</summary>
        protected bool ResetConfigToDefault { get; set; }

        /// <summary>Die Geschäftslogik der Maske: Datensatz und Steuerelemente des LateBinders als Quellen.</summary>
        protected BusinessLogic BL { get; private set; }

        /// <summary>Das Geschäftsobjekt der Hauptzeile.</summary>
        protected BusinessClassBase BusinessObject { get; private set; }

        /// <summary>
        /// Die Adresse der DataSet-Beschreibung der Maske: bo://…/&lt;Plugin-Ordner&gt;/&lt;Firma&gt;.&lt;Plugin&gt;.&lt;Kategorie&gt;;
        /// Kategorie ist UriConfigID, sonst CostumBLId, sonst "Allgemein".
        /// </summary>
        protected virtual string GetDataSetURI()
        {
            string Category = !string.IsNullOrEmpty(UriConfigID) ? UriConfigID : !string.IsNullOrEmpty(CostumBLId) ? CostumBLId : "Allgemein";
            return OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.bo, GetPluginInfo(),
                string.Format("{0}.{1}", PluginInit.CompanyId, PluginInit.PluginId), Category);
        }

        /// <summary>Die Sortierung der Detailtabellen beim Laden; null: wie die Beschreibung sie vorgibt.</summary>
        protected virtual SORT GetSorting()
        {
            return null;
        }

        /// <summary>
        /// Lädt den DataSet der Maske mit Condition über den Refresh-Dienst des DataBaseManagers; der Dienst bleibt
        /// für Auffrischen und Zurückschreiben (WorkingDataSet_RefreshService).
        /// </summary>
        protected virtual FastSerializableDataSet GetDataSet(SqlConditionObject<bool> Condition)
        {
            if (WorkingDataSet_RefreshService == null)
            {
                RefreshCallback = new CallbackMessages<FastSerializableDataSet>(this, (s, RefreshSet) =>
                {
                    // Die Antwort auf das eigene Zurückschreiben kommt, solange es läuft, im selben Thread: der Arbeits-DataSet
                    // übernimmt die Schlüssel, die die Datenbank seinen neuen Zeilen gab, und die Werte, die sie schrieb (das
                    // Zurückschreiben selbst schrieb sie in seine Kopie in der Domäne des Programms).
                    if (WorkingDataSet_IsInsideUpdate && !InvokeRequired)
                        DbManager.RefreshDataSet(WorkingDataSet, RefreshSet, true);
                    else
                        BeginInvokeIfNeeded(() => RefreshWorkingDataSet(RefreshSet));
                });
                WorkingDataSet_RefreshService = KitService.GetService<IRefreshService>((DbManager)ObjectBag.DataBaseManager, GetDataSetURI(),
                    new WrappedSqlConditionObject(Condition), RefreshCallback.Marshalled);
            }
            return WorkingDataSet_RefreshService.GetDataSet(null, null, GetSorting(), null);
        }

        /// <summary>Die Bedingung für den Voreinstellungs-Datensatz der Haupttabelle; null: es gibt keinen.</summary>
        protected virtual SqlConditionObject<bool> GetTemplateCondition(AnyTable TableType)
        {
            return null;
        }

        /// <summary>Eine neue Zeile der Haupttabelle mit den Vorgaben der Spalten (noch nicht in der Tabelle).</summary>
        protected virtual DataRow GetNewMainRow(DataTable MainTable)
        {
            DataRow Row = MainTable.NewRow();
            if (WorkingDataSetUsesGeloeschtFlag && MainTable.Columns.Contains("Geloescht"))
                Row["Geloescht"] = false;
            return Row;
        }

        /// <summary>Nach dem Anlegen aus Vorlage oder Kopie für jede Tabelle des neuen Datensatzes aufgerufen.</summary>
        protected virtual void MakeTemplateChildTables(DataTable Table)
        {
        }

        /// <summary>Die Detailzeilen der Vorlage/Kopie in ChildTable werden als neue Zeilen übernommen.</summary>
        protected virtual bool RowsAsTemplateRows(DataTable ChildTable, DataRelation ParentRelation)
        {
            return true;
        }

        /// <summary>Für jede Beziehung der Hauptzeile, nachdem ihre Detailzeilen (RowsForParent) übernommen sind.</summary>
        protected virtual void HandleDetailInit(DataRelation Relation, DataRow ParentRow, object ParentKey, DataRow[] RowsForParent, bool isNeu = false)
        {
        }

        /// <summary>Letzte Anpassung des geladenen DataSets, bevor aus ihm der Arbeits-DataSet wird.</summary>
        protected virtual FastSerializableDataSet PostAdjustWorkingDataSet(WorkingDataSetType DSType, FastSerializableDataSet WorkingSet, SqlConditionObject<bool> Condition)
        {
            return WorkingSet;
        }

        /// <summary>Vor dem Einspielen eines Refreshs: die Bindung ruht. Das Ergebnis geht an WorkingDataSet_ConnectGUIAfterRefresh.</summary>
        protected virtual object WorkingDataSet_DisconnectBeforeRefreshGUI()
        {
            MainSource?.SuspendBinding();
            return MainSource?.Position;
        }

        /// <summary>Nach dem Einspielen eines Refreshs: die Bindung zeigt die neuen Werte.</summary>
        protected virtual void WorkingDataSet_ConnectGUIAfterRefresh(object RestoreInfo)
        {
            if (MainSource == null)
                return;
            MainSource.ResumeBinding();
            if (RestoreInfo is int Position && Position < MainSource.Count)
                MainSource.Position = Position;
            MainSource.ResetBindings(false);
        }

        /// <summary>
        /// Lädt den Arbeits-DataSet für den Datensatz ID der Haupttabelle TableType nach DSType, legt die
        /// Geschäftslogik an und bindet ihn an die Steuerelemente von Binder.
        /// </summary>
        protected FastSerializableDataSet CreatedBusinessLogic<TableType>(TableKey ID, WorkingDataSetType DSType, Type BusinessClassBaseType, LateBinder Binder)
            where TableType : AnyTable, new()
        {
            var Table = new TableType();
            SqlConditionObject<bool> Condition;
            switch (DSType)
            {
                case WorkingDataSetType.Edit:
                case WorkingDataSetType.CreateAsCopy:
                    Condition = KeyCondition(Table, ID?.Key);
                    break;
                case WorkingDataSetType.CreateFromTemplate:
                case WorkingDataSetType.EditTemplate:
                    Condition = GetTemplateCondition(Table) ?? KeyCondition(Table, null);
                    break;
                default:
                    Condition = KeyCondition(Table, null);
                    break;
            }
            FastSerializableDataSet Loaded = GetDataSet(Condition);
            DataTable Main = Loaded.Tables.Contains(Table.Name) ? Loaded.Tables[Table.Name] : Loaded.Tables[0];
            // Ein neuer Datensatz verweist auf Auswahlzeilen (z.B. seinen Typ), die nur für geladene Zeilen mitkommen.
            Loaded.EnforceConstraints = DSType == WorkingDataSetType.Edit;
            switch (DSType)
            {
                case WorkingDataSetType.Edit:
                    if (Main.Rows.Count == 0)
                        throw new InvalidOperationException(string.Format("Der Datensatz {0} aus {1} existiert nicht (mehr).", ID?.Key, Table.Name));
                    break;
                case WorkingDataSetType.EditTemplate:
                    if (Main.Rows.Count == 0)
                        Main.Rows.Add(GetNewMainRow(Main));
                    break;
                case WorkingDataSetType.CreateFromTemplate:
                case WorkingDataSetType.CreateAsCopy:
                    Loaded = CreateFromLoaded(Loaded, Main);
                    break;
                default:
                    Loaded.Clear();
                    Main.Rows.Add(GetNewMainRow(Main));
                    break;
            }
            // Die Masken passen den Arbeits-DataSet mit seiner Hauptzeile an (auch der neuen).
            Loaded = PostAdjustWorkingDataSet(DSType, Loaded, Condition);
            WorkingDataSet = Loaded;
            BindWorkingDataSet(BusinessClassBaseType, Binder, Table.Name);
            return Loaded;
        }

        /// <summary>Bindet den vorhandenen Arbeits-DataSet neu (z.B. nach einem Wechsel des Geschäftsobjekt-Typs).</summary>
        protected void ReinitializeWithOldDataSet(Type BusinessClassBaseType, LateBinder Binder)
        {
            if (WorkingDataSet != null)
                BindWorkingDataSet(BusinessClassBaseType, Binder, WorkingDataSet.Tables[0].TableName);
        }

        private static SqlConditionObject<bool> KeyCondition(AnyTable Table, object Key)
        {
            // Ohne Schlüssel eine Bedingung, die keine Zeile trifft: geladen wird nur die Struktur.
            return new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>(Table.Name, Table.PrimaryKey), new LITERAL<int>(Key == null ? -1 : Convert.ToInt32(Key)));
        }

        /// <summary>
        /// Ein neuer Datensatz aus der ersten Zeile der Haupttabelle (Vorlage oder Kopie): neue Hauptzeile mit ihren
        /// Werten ohne Schlüssel, die Detailzeilen (RowsAsTemplateRows) als neue Zeilen unter ihr. Ohne Vorlage
        /// eine leere neue Hauptzeile.
        /// </summary>
        private FastSerializableDataSet CreateFromLoaded(FastSerializableDataSet Loaded, DataTable Main)
        {
            // Gebaut wird im geladenen DataSet selbst (die Masken merken sich in GetDataSet seine Spalten); die Vorlage bleibt in einer Kopie.
            var Result = Loaded;
            Loaded = (FastSerializableDataSet)Result.Copy();
            Main = Loaded.Tables[Main.TableName];
            Result.EnforceConstraints = false;
            Result.Clear();
            DataTable NewMain = Result.Tables[Main.TableName];
            DataRow NewRow = GetNewMainRow(NewMain);
            DataRow Source = Main.Rows.Count > 0 ? Main.Rows[0] : null;
            if (Source != null)
            {
                foreach (DataColumn Column in Main.Columns)
                {
                    if (!Column.AutoIncrement && !Column.ReadOnly && Array.IndexOf(Main.PrimaryKey, Column) < 0)
                        NewRow[Column.ColumnName] = Source[Column];
                }
            }
            // Zuerst die Tabellen ohne Eltern (Auswahlen, auf die die neue Hauptzeile zeigt), dann die Hauptzeile.
            foreach (DataTable Table in Loaded.Tables)
            {
                if (Table != Main && Table.ParentRelations.Count == 0)
                    Result.Tables[Table.TableName].Merge(Table);
            }
            NewMain.Rows.Add(NewRow);
            if (Source != null)
            {
                foreach (DataRelation Relation in Main.ChildRelations)
                {
                    DataRelation NewRelation = Result.Relations[Relation.RelationName];
                    var Added = new List<DataRow>();
                    if (RowsAsTemplateRows(NewRelation.ChildTable, NewRelation))
                    {
                        foreach (DataRow Child in Source.GetChildRows(Relation))
                        {
                            DataRow NewChild = NewRelation.ChildTable.NewRow();
                            foreach (DataColumn Column in Relation.ChildTable.Columns)
                            {
                                if (!Column.AutoIncrement && !Column.ReadOnly && Array.IndexOf(Relation.ChildTable.PrimaryKey, Column) < 0)
                                    NewChild[Column.ColumnName] = Child[Column];
                            }
                            NewChild.SetParentRow(NewRow, NewRelation);
                            NewRelation.ChildTable.Rows.Add(NewChild);
                            Added.Add(NewChild);
                        }
                    }
                    HandleDetailInit(NewRelation, NewRow, NewRelation.ParentColumns.Length > 0 ? NewRow[NewRelation.ParentColumns[0]] : null, Added.ToArray(), true);
                }
            }
            foreach (DataTable Table in Result.Tables)
                MakeTemplateChildTables(Table);
            return Result;
        }

        /// <summary>Setzt das Änderungsdatum (Spalte ColumnName) in der Hauptzeile und in allen neuen und geänderten Zeilen des
        /// Arbeits-DataSets; gibt es zurück. Die Hauptzeile immer: so meldet das Speichern sie auch, wenn nur Detailzeilen
        /// (z.B. ein neues Konto) geändert sind, und die Listen holen mit ihr die Detailzeilen neu.</summary>
        protected DateTime ApplyTouchDate(string ColumnName)
        {
            DateTime TouchDate = DateTime.Now;
            if (WorkingDataSet == null)
                return TouchDate;
            foreach (DataTable Table in WorkingDataSet.Tables)
            {
                if (!Table.Columns.Contains(ColumnName))
                    continue;
                DataRow[] Rows = Table.Select(null, null, DataViewRowState.Added | DataViewRowState.ModifiedCurrent);
                if (Table == WorkingDataSet.Tables[0] && Table.Rows.Count > 0 && Table.Rows[0].RowState == DataRowState.Unchanged)
                {
                    Array.Resize(ref Rows, Rows.Length + 1);
                    Rows[Rows.Length - 1] = Table.Rows[0];
                }
                if (Rows.Length > 0)
                    CommonTasks_DataTable.ApplyTouchDate(ColumnName, TouchDate, Rows);
            }
            return TouchDate;
        }

        /// <summary>Setzt das Änderungsdatum TouchDate in den Zeilen Rows (z.B. Detailzeilen mit demselben Zeitstempel).</summary>
        protected DateTime ApplyTouchDate(string ColumnName, DateTime TouchDate, DataRow[] Rows)
        {
            return CommonTasks_DataTable.ApplyTouchDate(ColumnName, TouchDate, Rows);
        }

        /// <summary>Die eigenen Daten (TPerson), mit denen das Programm arbeitet (Grundeinstellung).</summary>
        public int PersonID_Eigen
        {
            get { return Convert.ToInt32(IxvoTia.OfficeKit.Plugin.SettingsManager.GetSetting(IxvoTia.OfficeKit.Plugin.SettingsManager.GlobalSetting.Reference_EigeneDaten)); }
        }

        /// <summary>Spielt einen Refresh des Dienstes in den Arbeits-DataSet ein (nicht während des eigenen Zurückschreibens).</summary>
        private void RefreshWorkingDataSet(FastSerializableDataSet RefreshSet)
        {
            if (WorkingDataSet == null || RefreshSet == null || WorkingDataSet_IsInsideUpdate || IsDisposed)
                return;
            object Info = WorkingDataSet_DisconnectBeforeRefreshGUI();
            bool Dirty = IsDirty;
            Binding = true;
            try
            {
                WorkingDataSet.Merge(RefreshSet, true);
            }
            finally
            {
                Binding = false;
                IsDirty = Dirty;
                WorkingDataSet_ConnectGUIAfterRefresh(Info);
            }
        }

        private void BeginInvokeIfNeeded(Action Action)
        {
            if (InvokeRequired)
                BeginInvoke(Action);
            else
                Action();
        }

        #endregion

        #region Bindung und Änderungen

        /// <summary>
        /// Bindet den Arbeits-DataSet: das Geschäftsobjekt der Hauptzeile und die Steuerelemente des LateBinders
        /// werden Quellen der Geschäftslogik (Konfiguration unter der BL-Id, soweit vorhanden). Jede Eigenschaft des
        /// LateBinders, deren Steuerelement wie eine Spalte der Hauptzeile heißt, zeigt diese Spalte; eine Eigenschaft
        /// DataSource erhält die Zeilen einer Detailtabelle der Hauptzeile.
        /// </summary>
        private void BindWorkingDataSet(Type BusinessClassBaseType, LateBinder Binder, string MainTableName)
        {
            Binding = true;
            try
            {
                DataTable Main = WorkingDataSet.Tables[MainTableName];
                MainSource = new OKBindingSource(WorkingDataSet, MainTableName);
                BusinessObject = Main.Rows.Count > 0 && BusinessClassBaseType != null
                    ? BusinessClassBase.BusinessClassFactoryFirst(WorkingDataSet, MainTableName, BusinessClassBaseType) : null;
                BL = CreateBusinessLogic(Binder);
                if (Binder == null)
                    return;
                var BoundDetails = new List<DataTable>();
                // Je Steuerelement eine Bindung an die Spalte seines Namens: die erste Eigenschaft, deren Typ dem der Spalte
                // entspricht, eigens eingerichtete Zugriffe vor den allgemeinen Text-Zugriffen (ControlText_GUIPA); z.B. die
                // PersonID einer Personensuche vor ihren Textfeldern, RtfExt eines Editors vor seinem Text.
                // Ein Steuerelement, das selbst keine Spalte nennt (z.B. die Stammdaten einer Personenmaske), bindet seine
                // Eigenschaften an die gleichnamigen Spalten, oder an die, die der Name des Zugriffs zuletzt nennt (Stammdaten.USTIdNr
                // für die Eigenschaft UStId).
                var Bindings = new Dictionary<KeyValuePair<Control, string>, KeyValuePair<string, int>>();
                foreach (IPropertyAccess Access in Binder.BindingProperties)
                {
                    var GUIAccess = Access as GUIPropertyAccess;
                    Control Owner = GUIAccess?.Owner as Control;
                    object Component = GUIAccess?.Owner;
                    string Property = GUIAccess?.Property ?? "Text";
                    if (Component == null)
                        continue;
                    string OwnerName = Owner?.Name ?? (Component as System.ComponentModel.IComponent)?.Site?.Name ?? GUIAccess.Name.Split('.')[0];
                    if (Property == "DataSource" && !(Component is ListControl))
                    {
                        DataRelation Relation = FindDetailRelation(Main, OwnerName, BoundDetails, Component);
                        if (Relation == null)
                            continue;
                        BoundDetails.Add(Relation.ChildTable);
                        var DetailSource = new OKBindingSource(MainSource, Relation.RelationName);
                        System.ComponentModel.TypeDescriptor.GetProperties(Component)["DataSource"]?.SetValue(Component, DetailSource);
                    }
                    else if (Owner != null && (Main.Columns.Contains(OwnerName) || Main.Columns.Contains(Named(GUIAccess)) || Main.Columns.Contains(Property)) && System.ComponentModel.TypeDescriptor.GetProperties(Owner)[Property]?.IsReadOnly == false)
                    {
                        string Column = Main.Columns[Main.Columns.Contains(OwnerName) ? OwnerName : Main.Columns.Contains(Named(GUIAccess)) ? Named(GUIAccess) : Property].ColumnName;
                        Type PropertyType = System.ComponentModel.TypeDescriptor.GetProperties(Owner)[Property].PropertyType;
                        int Rank = ((Nullable.GetUnderlyingType(PropertyType) ?? PropertyType) == Main.Columns[Column].DataType ? 2 : 0)
                            + (Access is ControlText_GUIPA ? 0 : 1);
                        var Key = new KeyValuePair<Control, string>(Owner, Column);
                        if (!Bindings.TryGetValue(Key, out var Chosen) || Rank > Chosen.Value)
                            Bindings[Key] = new KeyValuePair<string, int>(Property, Rank);
                    }
                }
                foreach (var Bound in Bindings.Keys)
                    Bound.Key.DataBindings.Clear();
                foreach (var Chosen in Bindings)
                    Chosen.Key.Key.DataBindings.Add(Chosen.Value.Key, MainSource, Chosen.Key.Value, true, DataSourceUpdateMode.OnPropertyChanged);
            }
            finally
            {
                Binding = false;
                IsDirty = false;
            }
        }

        /// <summary>Der letzte Teil des Namens eines Zugriffs ("Stammdaten.USTIdNr" → "USTIdNr"), sonst seine Eigenschaft.</summary>
        private static string Named(GUIPropertyAccess Access) => Access.Name?.Substring(Access.Name.LastIndexOf('.') + 1) ?? Access.Property;

        /// <summary>
        /// Die Beziehung der Hauptzeile zur Detailtabelle, die der Name des Steuerelements nennt; sonst die erste noch ungebundene,
        /// die die Spalten hat, die es nennt (Spalten seiner Bindungen und Zeilenfilter), sonst die erste mit diesen Spalten, sonst die
        /// erste (mehrere Listen einer Maske zeigen dieselbe Detailtabelle, z.B. je Zahlungsart; die Nachnahme-Zusätze gehören nur an den Binder von Betrag und Bemerkung).
        /// </summary>
        private static DataRelation FindDetailRelation(DataTable Main, string OwnerName, List<DataTable> Bound, object Component)
        {
            var Columns = new List<string>();
            if (Component is OKDetailBusinessObjectToControlBinder Binder)
                Binder.ExposedBindingDetails.ForEach(Detail => Columns.Add(Detail.ColumnName));
            if (Component is IxvoTia.OfficeKit.Business.BusinessGUI.OKFixedSizeDetailBindingList List)
            {
                List.DirectBindingInfo.ForEach(Direct => Columns.Add(Direct.BindingMember));
                foreach (string RowFilter in List.RowFilters)
                    foreach (System.Text.RegularExpressions.Match Column in System.Text.RegularExpressions.Regex.Matches(RowFilter, @"\[([^\]]+)\]"))
                        Columns.Add(Column.Groups[1].Value);
            }
            DataRelation Free = null, Fitting = null;
            foreach (DataRelation Relation in Main.ChildRelations)
            {
                string Name = Relation.ChildTable.TableName;
                if (Name.Length > 1 && OwnerName.IndexOf(Name.Substring(1), StringComparison.OrdinalIgnoreCase) >= 0)
                    return Relation;
                if (!Columns.TrueForAll(Column => string.IsNullOrEmpty(Column) || Relation.ChildTable.Columns.Contains(Column)))
                    continue;
                Fitting = Fitting ?? Relation;
                if (Free == null && !Bound.Contains(Relation.ChildTable))
                    Free = Relation;
            }
            return Free ?? Fitting ?? (Main.ChildRelations.Count > 0 ? Main.ChildRelations[0] : null);
        }

        /// <summary>Die Geschäftslogik mit Datensatz und LateBinder als Quellen; ihre Aufgaben aus der Konfiguration unter der BL-Id.</summary>
        private BusinessLogic CreateBusinessLogic(LateBinder Binder)
        {
            var Events = new List<IEventAccessCollection>();
            var Properties = new List<IPropertyAccessCollection>();
            if (BusinessObject != null)
            {
                Events.Add(((IBusinessTypeDescriptor)BusinessObject).GetEvents());
                Properties.Add(((IBusinessTypeDescriptor)BusinessObject).GetProperties());
            }
            if (Binder != null)
            {
                Events.Add(Binder.BindingEvents);
                Properties.Add(Binder.BindingProperties);
            }
            var Logic = new BusinessLogic(Events, Properties, new ReaderWriterLock());
            IMemento Config = null;
            try
            {
                Config = Memento.Memento.Deserializer.FromDbConfigs(null, BLid, DbConfigLevel.DesignerConfig, GetType().Assembly.GetName());
            }
            catch (Exception)
            {
                // Ohne gespeicherte Konfiguration hat die Geschäftslogik keine Aufgaben.
            }
            if (Config != null)
                Logic.SetState(Config);
            return Logic;
        }

        /// <summary>Die Id der Geschäftslogik nach BLidFormat.</summary>
        protected string BLid
        {
            get
            {
                return string.Format(BLidFormat, PluginInit?.CompanyId, PluginInit?.PluginId, ConfigIdP, ConfigIdF,
                    WorkingDataSet != null && WorkingDataSet.Tables.Count > 0 ? WorkingDataSet.Tables[0].TableName : string.Empty, CostumBLId);
            }
        }

        private void WatchChanges(DataSet Data, bool Watch)
        {
            if (Data == null)
                return;
            foreach (DataTable Table in Data.Tables)
            {
                if (Watch)
                {
                    Table.ColumnChanged += WorkingDataSet_Changed;
                    Table.RowDeleted += WorkingDataSet_Changed;
                    Table.TableNewRow += WorkingDataSet_Changed;
                }
                else
                {
                    Table.ColumnChanged -= WorkingDataSet_Changed;
                    Table.RowDeleted -= WorkingDataSet_Changed;
                    Table.TableNewRow -= WorkingDataSet_Changed;
                }
            }
        }

        /// <summary>Eine Änderung am Arbeits-DataSet macht die Maske "dirty" (nicht beim Laden, Binden oder Auffrischen).</summary>
        private void WorkingDataSet_Changed(object sender, EventArgs e)
        {
            if (!Binding && !WorkingDataSet_IsInsideUpdate)
                IsDirty = true;
        }

        /// <summary>
        /// Beim Schließen mit OK: laufende Eingaben in den Arbeits-DataSet übernehmen. Das Zurückschreiben selbst
        /// machen die Masken über WorkingDataSet_RefreshService.
        /// </summary>
        protected override void OnSaveOnExit(FormClosingEventArgs e)
        {
            base.OnSaveOnExit(e);
            if (!e.Cancel && DialogResult == DialogResult.OK)
            {
                Validate();
                MainSource?.EndEdit();
            }
        }

        #endregion

        #region Anzeigezustand

        /// <summary>
        /// Der gespeicherte Anzeigezustand der Maske (Benutzereinstellung) unter NameFormat ({0} Firma, {1} Plugin, {2} ConfigIdP);
        /// null, wenn keiner gespeichert ist oder die Einstellungen nicht zu lesen sind (die Maske zeigt sich dann ohne ihn).
        /// </summary>
        protected virtual IMemento GetStoredState(string NameFormat)
        {
            if (PluginInit == null || IxvoTia.OfficeKit.Logon.PrincipalAccess.DbInactive)
                return null;
            try
            {
                return Memento.Memento.Deserializer.FromDbConfigs(null, StatePath(NameFormat), DbConfigLevel.UserConfig, GetType().Assembly.GetName());
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceWarning("Anzeigezustand von {0} nicht gelesen: {1}", GetType().Name, ex.Message);
                return null;
            }
        }

        /// <summary>Speichert den Anzeigezustand der Maske als Benutzereinstellung (bei ResetConfigToDefault: setzt ihn zurück).</summary>
        protected virtual bool SaveState(string NameFormat, Memento.Memento State)
        {
            if (PluginInit == null || IxvoTia.OfficeKit.Logon.PrincipalAccess.DbInactive)
                return false;
            AssemblyName Name = GetType().Assembly.GetName();
            if (ResetConfigToDefault)
            {
                ConfigAccess.ResetConfig(null, StatePath(NameFormat), DbConfigLevel.UserConfig, Name);
                return true;
            }
            if (State == null)
                return false;
            State.SerializeToDbConfig(StatePath(NameFormat), DbConfigLevel.UserConfig, Name, true);
            return true;
        }

        /// <summary>SaveState, dessen Fehler das Schließen der Maske nicht aufhalten.</summary>
        protected bool SecureSaveState(string NameFormat, Memento.Memento State)
        {
            try
            {
                return SaveState(NameFormat, State);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceWarning("Anzeigezustand von {0} nicht gespeichert: {1}", GetType().Name, ex.Message);
                return false;
            }
        }

        private string StatePath(string NameFormat)
        {
            return string.Format(NameFormat ?? "{0}.{1}.State_{2}", PluginInit.CompanyId, PluginInit.PluginId, ConfigIdP);
        }

        #endregion

        #region Drucken

        private IPrintAdapter _PrintSession;
        private Dictionary<string, object> RemotePrintParams;

        /// <summary>Druckt den Datensatz der Maske mit der Vorgabe des Druckdienstes (Ausgabe wählt der Benutzer).</summary>
        protected virtual KitPrintJobResult Print(string PrintOwner, string DisplayName)
        {
            return Print(PrintOwner, DisplayName, PrintJob.Targets.None, PrintJob.Types.Card, true);
        }

        /// <summary>
        /// Druckt den Arbeits-DataSet als Dokument an Target über die Drucksitzung der Maske (WrappedPA); der Auftrag
        /// läuft über HandlePrintJob (performPrint: wirklich ausgeben). Auftrag und Einstellungen bleiben in der Sitzung
        /// für weitere Drucke (InvokeRemotePrinting_performPrinting); die Werte eines Druckauftrags im Auftrag eines
        /// anderen Plugins kommen in seine ExtraSettings.
        /// </summary>
        protected KitPrintJobResult Print(string PrintOwner, string DisplayName, PrintJob.Targets Target, PrintJob.Types ProjectType, bool performPrint = true)
        {
            IPrintAdapter PA = ((IPrintRemoter)this).WrappedPA;
            // Laufende Eingaben in die Hauptzeile (wie beim Schließen mit OK): der Druckdienst erhält eine Kopie ohne sie.
            MainSource?.EndEdit();
            var PJ = new PrintJob(PrintOwner, DisplayName, WorkingDataSet, ProjectType) { OutputTarget = Target, PrintAsList = false };
            if (RemotePrintParams != null)
            {
                foreach (var Param in RemotePrintParams)
                    PJ.ExtraSettings[Param.Key] = Param.Value;
            }
            try
            {
                return HandlePrintJob(PA, PJ, performPrint, Target);
            }
            finally
            {
                PJ.Data = null;
                PJ.CleanUp();
            }
        }

        /// <summary>Druck im Auftrag eines anderen Plugins (Druckdienst): der Datensatz der Maske unter ihrem Titel.</summary>
        protected virtual KitPrintJobResult InvokeRemotePrinting(bool performPrint = true, Dictionary<string, object> extraParams = null)
        {
            return Print(PrintOwner, PluginTitle, PrintJob.Targets.None, PrintJob.Types.Card, performPrint);
        }

        #region IPrintRemoter

        /// <summary>Das Fenster, dem die Drucksitzung gehört (Dialoge, Rückkehr); ohne Angabe die Maske selbst.</summary>
        public IntPtr PrintOwnerHandle { get; set; }

        /// <summary>Die Drucksitzung der Maske beim Druck-Manager, beim ersten Gebrauch geöffnet; sie endet mit der Maske.</summary>
        IPrintAdapter IPrintRemoter.WrappedPA
        {
            get { return _PrintSession ?? (_PrintSession = PrintManager.GetPrintSession(PrintOwnerHandle != IntPtr.Zero ? PrintOwnerHandle : Handle)); }
        }

        KitPrintJobResult IPrintRemoter.InvokeRemotePrinting(IntPtr OwnerHandle, bool performPrinting, Dictionary<string, object> returnParams)
        {
            PrintOwnerHandle = OwnerHandle;
            return ((IPrintRemoter)this).InvokeRemotePrinting(performPrinting, returnParams);
        }

        KitPrintJobResult IPrintRemoter.InvokeRemotePrinting(bool performPrinting, Dictionary<string, object> returnParams)
        {
            RemotePrintParams = returnParams;
            try
            {
                return InvokeRemotePrinting(performPrinting, returnParams);
            }
            finally
            {
                RemotePrintParams = null;
            }
        }

        /// <summary>
        /// Bereitet die Maske für einen Druck ohne Einrichtungsdialog vor (Auftrag und Einstellungen sind schon in der
        /// Sitzung): sie lädt sich wie beim Zeigen.
        /// </summary>
        void IPrintRemoter.InvokeRemotePrinting_init()
        {
            OnLoad(EventArgs.Empty);
        }

        /// <summary>Druckt den Datensatz der Maske mit dem Auftrag der Sitzung, ohne Dialog (TryQuiet: auch ohne Rückfragen der Ausgabe).</summary>
        KitPrintJobResult IPrintRemoter.InvokeRemotePrinting_performPrinting(bool TryQuiet)
        {
            IPrintAdapter Me = this;
            PrintJob PJ = Me.PrintJobInfos;
            if (TryQuiet)
                PJ.ExtraSettings[PrintJob.XtraS_Export.QUIET] = "1";
            return PerformPrintJob(Me, PJ, WorkingDataSet);
        }

        #endregion

        #region IPrintAdapter: die Drucksitzung der Maske

        byte[] IPrintAdapter.ProviderSpecificPrintSetup
        {
            get { return ((IPrintRemoter)this).WrappedPA.ProviderSpecificPrintSetup; }
            set { ((IPrintRemoter)this).WrappedPA.ProviderSpecificPrintSetup = value; }
        }

        byte[] IPrintAdapter.GetProviderSpecificPrintSetupParts(PrintSetupParts PartsToGet)
        {
            return ((IPrintRemoter)this).WrappedPA.GetProviderSpecificPrintSetupParts(PartsToGet);
        }

        void IPrintAdapter.SetProviderSpecificPrintSetupParts(PrintSetupParts PartsToSet, byte[] SetupData)
        {
            ((IPrintRemoter)this).WrappedPA.SetProviderSpecificPrintSetupParts(PartsToSet, SetupData);
        }

        PrintJob IPrintAdapter.PrintJobInfos
        {
            get { return ((IPrintRemoter)this).WrappedPA.PrintJobInfos; }
            set { ((IPrintRemoter)this).WrappedPA.PrintJobInfos = value; }
        }

        KitPrintJobResult IPrintAdapter.PerformPrintWithSetupDialog(ICallbackMessages<Tuple<PrintSetupCallbackRequest, ICallbackMessages<KitPrintJobResult>>> Message)
        {
            return ((IPrintRemoter)this).WrappedPA.PerformPrintWithSetupDialog(Message);
        }

        IxvoTia.OfficeKit.Plugin.HandlingInterfaces.KitDialogResult IPrintAdapter.ShowSetupDialog()
        {
            return ((IPrintRemoter)this).WrappedPA.ShowSetupDialog();
        }

        KitPrintJobResult IPrintAdapter.PerformPrintJob()
        {
            return ((IPrintRemoter)this).WrappedPA.PerformPrintJob();
        }

        KitPrintJobResult IPrintAdapter.PerformVirtualPrintJob(out byte[] OutputData)
        {
            return ((IPrintRemoter)this).WrappedPA.PerformVirtualPrintJob(out OutputData);
        }

        OperationThread IPrintAdapter.PerformBackgroundPrintJob(OperationThread.IOperationFeedback Feedback)
        {
            return ((IPrintRemoter)this).WrappedPA.PerformBackgroundPrintJob(Feedback);
        }

        KitPrintServiceInfos IPrintServiceInfos.PrintServiceProvider
        {
            get { return ((IPrintServiceInfos)((IPrintRemoter)this).WrappedPA).PrintServiceProvider; }
        }

        /// <summary>Mit der Maske enden ihre Drucksitzung und ihr Refresh-Dienst (wie die Masken ihn beim Schließen freigeben).</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && _PrintSession != null)
            {
                (_PrintSession as IDisposable)?.Dispose();
                _PrintSession = null;
            }
            if (disposing && WorkingDataSet_RefreshService != null)
            {
                WorkingDataSet_RefreshService.Dispose();
                WorkingDataSet_RefreshService = null;
            }
            base.Dispose(disposing);
        }

        #endregion

        #endregion
    }

    /// <summary>Zurückschreiben eines DataSets ohne Rückmeldungen (die Masken und ihr Refresh-Dienst).</summary>
    public static class DataBaseManagerUpdateExtensions
    {
        /// <summary>Schreibt die Änderungen von Data über Manager in die Datenbank zurück.</summary>
        public static bool UpdateDataSet(this IxvoTia.OfficeKit.Plugin.PluginInterfaces.IDataBaseManager Manager, FastSerializableDataSet Data)
        {
            return Manager.UpdateDataSet(Data, (DbManager.DbCallbackMessage[])null);
        }
    }
}
