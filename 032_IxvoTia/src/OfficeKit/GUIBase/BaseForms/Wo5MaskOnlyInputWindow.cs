using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Printing;
using SimmoTech.Utils.Data;

using IxvoTia.Wo5.GUITools;

namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
    /// <summary>
    /// Basis der Eingabemasken für einen Datensatz (Einzelsatz-Plugins): Inhaltsbereich (Navigator mit
    /// Seiten oder Panel) neben der Schaltflächenleiste von Wo5MainWindow; lädt, bindet und speichert
    /// den Datensatz der Maske über den DataBaseManager.
    /// </summary>
    public partial class Wo5MaskOnlyInputWindow : Wo5MainWindow
    {
        /// <summary>
        /// Welche Teile des Fensters die Maske zeigt.
        /// </summary>
        public enum ViewMode
        {
            Standard = 0,
            Normal = Standard,
            OnlyInputWindow = 1,
            Panel, StandardMask,
            /// <summary>Eine Einstellungsmaske (z.B. ZUGFeRD-Einstellungen).</summary>
            Settings,
        }

        /// <summary>
        /// Wie der Arbeits-DataSet der Maske entsteht.
        /// </summary>
        public enum WorkingDataSetType
        {
            None = 0,
            Create, CreateFromExistingID, CreateFromTemplateID, Edit, EditTemplate,
        }

        protected OKNavigator OkNavigatorContent;
        protected OKPanel OkPanelContent;
        protected OKBorderEdge OkNavigatorControllerContent;
        protected IxvoTia.Wo5.GUITools.Controls.OKPersistedGlobalSettings PersistedGlobalSettings;

        #region Arbeits-DataSet

        /// <summary>Der Datensatz der Maske (Haupttabelle mit ihren Detailtabellen).</summary>
        protected FastSerializableDataSet WorkingDataSet { get; set; }

        /// <summary>Der Dienst, über den der Arbeits-DataSet geladen und zurückgeschrieben wird.</summary>
        protected IxvoTia.OfficeKit.Data.IRefreshService WorkingDataSet_RefreshService { get; set; }

        /// <summary>Während des Zurückschreibens gesetzt: Refresh-Meldungen lösen dann kein Neubinden aus.</summary>
        protected bool WorkingDataSet_IsInsideUpdate { get; set; }

        /// <summary>Gelöschte Datensätze werden nur als gelöscht markiert (Feld Geloescht).</summary>
        protected bool WorkingDataSetUsesGeloeschtFlag { get; set; }

        /// <summary>Format der Id der Geschäftslogik-Konfiguration ({0} Firma, {1} Plugin, {2} ConfigIdP, {3} ConfigIdF, {4} Tabelle, {5} CostumBLId).</summary>
        protected string BLidFormat { get; set; } = "{0}.{1}.{2}";

        /// <summary>Eigener Teil der Id der Geschäftslogik-Konfiguration.</summary>
        protected string CostumBLId { get; set; } = string.Empty;

        /// <summary>Beim Schließen die gespeicherte Anzeige auf die Grundeinstellung zurücksetzen.</summary>
        protected bool ResetConfigToDefault { get; set; }

        /// <summary>Erzeugt im Designer die Einträge des Seitenmenüs.</summary>
        public bool CreateTabPagesMenu { get; set; } = true;

        /// <summary>
        /// Lädt den Arbeits-DataSet der Maske für den Datensatz ID der Haupttabelle TableType.
        /// </summary>
        protected FastSerializableDataSet CreatedBusinessLogic<TableType>(TableKey ID, WorkingDataSetType DSType, Type BusinessClassBaseType, IxvoTia.OfficeKit.Business.LateBinder Binder)
            where TableType : AnyTable, new()
        {
            return null;
        }

        /// <summary>Setzt in allen geänderten Zeilen das Änderungsdatum (Spalte ColumnName).</summary>
        protected void ApplyTouchDate(string ColumnName)
        {
        }

        protected void CreatePrintContextMenuItems()
        {
        }

        protected bool SecureSaveState(string NameFormat, Memento.Memento State)
        {
            try
            {
                return SaveState(NameFormat, State);
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        private ViewMode _MaskViewMode = ViewMode.Standard;

        public ViewMode MaskViewMode
        {
            get { return _MaskViewMode; }
            set { _MaskViewMode = value; }
        }

        #region Überschreibbar: Laden des Datensatzes

        /// <summary>Die Adresse der DataSet-Definition der Maske.</summary>
        protected virtual string GetDataSetURI()
        {
            return null;
        }

        protected virtual FastSerializableDataSet GetDataSet(SqlConditionObject<bool> Condition)
        {
            return null;
        }

        protected virtual SqlConditionObject<bool> GetTemplateCondition(AnyTable TableType)
        {
            return null;
        }

        protected virtual SORT GetSorting()
        {
            return null;
        }

        protected virtual DataRow GetNewMainRow(DataTable MainTable)
        {
            return MainTable.NewRow();
        }

        protected virtual void MakeTemplateChildTables(DataTable Table)
        {
        }

        protected virtual bool RowsAsTemplateRows(DataTable ChildTable, DataRelation ParentRelation)
        {
            return false;
        }

        protected virtual void HandleDetailInit(DataRelation Relation, DataRow ParentRow, object ParentKey, DataRow[] RowsForParent, bool isNeu = false)
        {
        }

        protected virtual FastSerializableDataSet PostAdjustWorkingDataSet(WorkingDataSetType DSType, FastSerializableDataSet WorkingSet, SqlConditionObject<bool> Condition)
        {
            return WorkingSet;
        }

        protected virtual object WorkingDataSet_DisconnectBeforeRefreshGUI()
        {
            return null;
        }

        protected virtual void WorkingDataSet_ConnectGUIAfterRefresh(object RestoreInfo)
        {
        }

        protected virtual void InitializeOkHeaderGroupForMaskNavigation()
        {
        }

        #endregion

        #region Überschreibbar: Anzeigezustand und Drucken

        protected virtual IMemento GetStoredState(string NameFormat)
        {
            return null;
        }

        protected virtual bool SaveState(string NameFormat, Memento.Memento State)
        {
            return false;
        }

        protected virtual KitPrintJobResult Print(string PrintOwner, string DisplayName)
        {
            return KitPrintJobResult.None;
        }

        protected virtual KitPrintJobResult InvokeRemotePrinting(bool performPrint = true, Dictionary<string, object> extraParams = null)
        {
            return KitPrintJobResult.None;
        }

        #endregion

        public Wo5MaskOnlyInputWindow()
        {
            OkNavigatorContent = new OKNavigator();
            OkPanelContent = new OKPanel();
        }
    }
}
