using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Shared;
using SimmoTech.Utils.Data;

namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// Komponente, die das Such-Fenster des OfficeKit (DataBaseSearch) für ein Plugin bedient. Die
    /// Einstellungen (Settings) gelten für alle Auslöser (Trigger); ein Auslöser (Befehl, Klick,
    /// Gridspalte) startet die Suche, meldet vorher BeforeSearchCall (abbrechbar) und liefert das
    /// Ergebnis über SearchResultDataAvailable, danach AfterSearchCall.
    /// </summary>
    [ToolboxItem(true)]
    public class OKDataBaseSearch : Component, ISupportInitialize
    {
        private readonly TriggerCollection _Trigger;
        private bool Initializing;

        public OKDataBaseSearch()
        {
            Settings = new DataBaseSearch.SearchSettings();
            Settings.PrimaryKey = -1;
            _Trigger = new TriggerCollection(this);
        }

        public OKDataBaseSearch(IContainer container)
            : this()
        {
            container.Add(this);
        }

        #region Properties
        /// <summary>
        /// Einstellungen des Such-Fensters; sie gelten für die nächste Suche.
        /// </summary>
        [Category("KIT.Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataBaseSearch.SearchSettings Settings { get; private set; }

        /// <summary>
        /// Datenquelle der vollen Suche (und der Auslöser ohne eigene FastSearch).
        /// </summary>
        [Category("KIT.Data"), DefaultValue(null)]
        public OKSearchDataSetDefinitionBase SearchDataSetConfig_Full { get; set; }

        [Category("KIT.Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Collection<SearchTrigger> Trigger
        {
            get { return _Trigger; }
        }

        /// <summary>
        /// Zustand des Such-Fensters (Spalten, Größe ...), wie er nach der letzten Suche zurückkam.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public byte[] SearchMemento
        {
            get { return Settings.SearchDialogMemento; }
            set { Settings.SearchDialogMemento = value; }
        }

        /// <summary>
        /// True, solange eine Suche läuft. Ein Ergebnis-Handler darf es schon vor dem Ende auf false
        /// setzen, wenn er danach selbst weitere Suchen (z.B. in der nächsten Zelle) zulassen will.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Searching { get; set; }

        /// <summary>
        /// Plugin, das "Neu" ohne Vorlage öffnet, wenn der Auslöser keine andere CreationID liefert.
        /// </summary>
        [Category("KIT.Behavior"), DefaultValue(null)]
        public string NewPluginID { get; set; }

        /// <summary>
        /// Plugin, das "Neu" als Kopie des gewählten Eintrags öffnet.
        /// </summary>
        [Category("KIT.Behavior"), DefaultValue(null)]
        public string NewAsCopyPluginID { get; set; }

        /// <summary>
        /// Plugin, das den gewählten Eintrag bearbeitet.
        /// </summary>
        [Category("KIT.Behavior"), DefaultValue(null)]
        public string EditPluginID { get; set; }

        /// <summary>
        /// Steuerelement, über dessen Formular das Such-Fenster angezeigt wird, wenn der Auslöser
        /// selbst keines kennt.
        /// </summary>
        [Category("KIT.Behavior"), DefaultValue(null)]
        public Control OwnerControl { get; set; }

        /// <summary>
        /// Formular des Plugins, über dem das Such-Fenster erscheint (andere Schreibweise von
        /// OwnerControl).
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control Owner
        {
            get { return OwnerControl; }
            set { OwnerControl = value; }
        }
        #endregion

        #region ISupportInitialize
        public void BeginInit()
        {
            Initializing = true;
        }

        public void EndInit()
        {
            Initializing = false;
            foreach (SearchTrigger trigger in _Trigger)
                trigger.Attach();
        }
        #endregion

        #region Search
        /// <summary>
        /// Führt eine Suche für den Auslöser aus; false, wenn schon eine Suche läuft oder
        /// BeforeSearchCall abgebrochen hat.
        /// </summary>
        internal bool PerformSearch(SearchTrigger trigger, TextBoxBase dropDownTextBox)
        {
            if (Searching || Initializing) return false;

            CancelEventArgs before = new CancelEventArgs();
            trigger.OnBeforeSearchCall(before);
            if (before.Cancel) return false;
            // Das Eingabefeld der Schnellsuche bindet erst BeforeSearchCall (OKMaskSearch: Suchfeld).
            if (dropDownTextBox == null && trigger is SearchTrigger_Command)
                dropDownTextBox = ((SearchTrigger_Command)trigger).GetDropDownTextBox();

            Searching = true;
            try
            {
                OKSearchDataSetDefinitionBase definition =
                    (trigger.UseFullSearch || trigger.FastSearch == null) ? SearchDataSetConfig_Full : trigger.FastSearch;

                // The start values of this search go straight into Settings: SearchSettings.Copy
                // drops almost everything while no session is set.
                DataBaseSearch.SearchSettings settings = Settings;
                settings.SearchSession = definition == null ? null : definition.SearchSession;
                settings.PrimaryKey = trigger.InitialPrimaryKey;
                if (!string.IsNullOrEmpty(trigger.SearchColumn))
                    settings.SelectedColumn = trigger.SearchColumn;
                // Nach einer Taste im Feld gilt sein Text: die Suche hört erst nach ihr zu (TriggerCommand_Execute), deren
                // TextChanged schränkte den Starttext (etwa „*“ der Nachschlagesuchen) sonst auf das Getippte ein. Ebenso beim
                // Verlassen einer getippten Zelle: der „*“ aus BeforeSearchCall zeigte sonst alle Zeilen, und eine einzige (Auto-OK)
                // ersetzte das Getippte (eine neue Beschreibung im Kassenbuch wurde leer).
                settings.InitialSearchtext = ((trigger as SearchTrigger_Command)?.AfterKeyInBox == true
                    || (trigger as SearchTrigger_DGVColumn)?.LeavingTypedCell == true) && dropDownTextBox != null
                    ? dropDownTextBox.Text
                    : trigger._InitialSearchText ?? (dropDownTextBox != null ? dropDownTextBox.Text : null);
                trigger._InitialSearchText = null;
                // Am Eingabefeld erscheint das Fenster darunter, so breit wie der Auslöser es erlaubt.
                settings.Bounds_DropDownMode = dropDownTextBox != null ? dropDownTextBox.RectangleToScreen(dropDownTextBox.ClientRectangle) : Rectangle.Empty;
                settings.MaxSize_DropDownMode = new Size(trigger.DropDown_MaxWidth, trigger.DropDown_MaxHeight);

                Form ownerForm = trigger.GetOwnerForm() ?? (OwnerControl != null ? OwnerControl.FindForm() : null) ?? Form.ActiveForm;
                // Nicht nach einer Taste im Feld: der Benutzer tippt weiter, ein schon übernommener einziger Treffer bekäme die
                // folgenden Zeichen vor sich („He“ in Anrede gab „eHerr“); das Fenster zeigt ihn, Tab übernimmt ihn.
                bool autoOk = (trigger.AutoOkWithOneResult || Settings.SearchBehavior == DataBaseSearch.SearchSettings.Behavior.Lookup)
                    && (trigger as SearchTrigger_Command)?.AfterKeyInBox != true;

                DataBaseSearch.SearchResultInfos result = dropDownTextBox != null
                    ? DataBaseSearch.SearchModeless(ownerForm, dropDownTextBox, settings, autoOk, null)
                    : DataBaseSearch.Search(ownerForm, settings, autoOk);

                if (result.SearchDialogMemento != null)
                    SearchMemento = result.SearchDialogMemento;
                if (result.ExtraViewMemento != null)
                    Settings.ExtraDetailInitSettings.ExtraViewMemento = result.ExtraViewMemento;

                switch (result.Action)
                {
                    case DataBaseSearch.RequestedAction.New:
                        OpenPlugin(trigger.OnRequestNewPluginCreationID(new SearchTrigger.RequestPluginCreationIDEventArgs(result,
                            result.ResultSet != null && !string.IsNullOrEmpty(NewAsCopyPluginID) ? NewAsCopyPluginID : NewPluginID)), result);
                        break;
                    case DataBaseSearch.RequestedAction.Edit:
                        OpenPlugin(trigger.OnRequestEditPluginCreationID(new SearchTrigger.RequestPluginCreationIDEventArgs(result, EditPluginID)), result);
                        break;
                    default:
                        trigger.OnSearchResultDataAvailable(trigger.CreateResultEventArgs(result));
                        break;
                }
                return true;
            }
            finally
            {
                Searching = false;
                trigger.OnAfterSearchCall(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Öffnet das angeforderte Plugin modal; bei einer Auswahl bekommt es den Primärschlüssel
        /// der ersten Ergebniszeile.
        /// </summary>
        private static void OpenPlugin(SearchTrigger.RequestPluginCreationIDEventArgs e, DataBaseSearch.SearchResultInfos result)
        {
            if (string.IsNullOrEmpty(e.CreationID) || e.TriggerFinishing == DataBaseSearch.RequestedAction.None) return;
            object key = GetFirstPrimaryKey(result.ResultSet);
            if (key == null)
                GUIHelpers.ShowModalPlugin(e.CreationID);
            else
                GUIHelpers.ShowModalPlugin(e.CreationID, key);
        }

        private static object GetFirstPrimaryKey(FastSerializableDataSet resultSet)
        {
            if (resultSet == null || resultSet.Tables.Count == 0) return null;
            DataTable table = resultSet.Tables[0];
            if (table.Rows.Count == 0) return null;
            DataColumn keyColumn = table.PrimaryKey.Length > 0 ? table.PrimaryKey[0] : table.Columns[0];
            object key = table.Rows[0][keyColumn];
            return key == DBNull.Value ? null : key;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                foreach (SearchTrigger trigger in _Trigger)
                    trigger.Detach();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Auslöser-Liste; ein aufgenommener Auslöser gehört dieser Suche (Owner).
        /// </summary>
        private sealed class TriggerCollection : Collection<SearchTrigger>
        {
            private readonly OKDataBaseSearch Owner;
            public TriggerCollection(OKDataBaseSearch owner) { Owner = owner; }

            protected override void InsertItem(int index, SearchTrigger item)
            {
                base.InsertItem(index, item);
                item.Owner = Owner;
                if (!Owner.Initializing) item.Attach();
            }

            protected override void RemoveItem(int index)
            {
                SearchTrigger item = this[index];
                item.Detach();
                item.Owner = null;
                base.RemoveItem(index);
            }
        }

        #region Trigger
        /// <summary>
        /// Grundklasse der Such-Auslöser.
        /// </summary>
        [ToolboxItem(false)]
        public abstract class SearchTrigger : Component
        {
            public delegate void SearchResultDataAvailableEventHandler(object sender, SearchResultDataAvailableEventArgs e);

            protected SearchTrigger()
            {
                InitialPrimaryKey = -1;
            }

            [Browsable(false)]
            public OKDataBaseSearch Owner { get; internal set; }

            /// <summary>
            /// Spalte(n) des Such-Fensters, in denen gesucht wird, z.B. "Nummer,Bezeichnung".
            /// </summary>
            [Category("KIT.Behavior"), DefaultValue(null)]
            public string SearchColumn { get; set; }

            /// <summary>
            /// Eigene (schnelle) Datenquelle; ohne sie gilt Owner.SearchDataSetConfig_Full.
            /// </summary>
            [Category("KIT.Data"), DefaultValue(null)]
            public OKSearchDataSetDefinitionBase FastSearch { get; set; }

            /// <summary>
            /// Immer die Datenquelle der vollen Suche verwenden, auch wenn FastSearch gesetzt ist.
            /// </summary>
            [Category("KIT.Behavior"), DefaultValue(true)]
            public bool UseFullSearch { get; set; } = true;

            /// <summary>
            /// Eintrag, auf dem das Such-Fenster beginnt (-1: keiner).
            /// </summary>
            [Browsable(false), DefaultValue(-1)]
            public int InitialPrimaryKey { get; set; }

            /// <summary>
            /// Ein einziger Treffer wird ohne Rückfrage übernommen.
            /// </summary>
            [Category("KIT.Behavior"), DefaultValue(false)]
            public bool AutoOkWithOneResult { get; set; }

            /// <summary>
            /// Starttext der nächsten Suche; wird mit dieser Suche verbraucht.
            /// </summary>
            [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public string _InitialSearchText { get; set; }

            /// <summary>
            /// Größte Breite/Höhe der Drop-Down-Suche (0: ohne Grenze).
            /// </summary>
            [Category("KIT.Behavior"), DefaultValue(0)]
            public int DropDown_MaxWidth { get; set; }

            [Category("KIT.Behavior"), DefaultValue(0)]
            public int DropDown_MaxHeight { get; set; }

            /// <summary>
            /// True, wenn die Suche als Drop-Down an einem Eingabefeld erscheint.
            /// </summary>
            [Browsable(false)]
            public virtual bool IsDropDown
            {
                get { return false; }
            }

            /// <summary>
            /// True, solange die Suche dieses Auslösers läuft.
            /// </summary>
            [Browsable(false)]
            public bool Searching
            {
                get { return Owner != null && Owner.Searching; }
            }

            public event CancelEventHandler BeforeSearchCall;
            public event EventHandler AfterSearchCall;
            public event SearchResultDataAvailableEventHandler SearchResultDataAvailable;
            public event EventHandler<RequestPluginCreationIDEventArgs> RequestNewPluginCreationID;
            public event EventHandler<RequestPluginCreationIDEventArgs> RequestEditPluginCreationID;

            internal void OnBeforeSearchCall(CancelEventArgs e)
            {
                BeforeSearchCall?.Invoke(this, e);
            }

            internal void OnAfterSearchCall(EventArgs e)
            {
                AfterSearchCall?.Invoke(this, e);
            }

            internal virtual void OnSearchResultDataAvailable(SearchResultDataAvailableEventArgs e)
            {
                SearchResultDataAvailable?.Invoke(this, e);
            }

            internal RequestPluginCreationIDEventArgs OnRequestNewPluginCreationID(RequestPluginCreationIDEventArgs e)
            {
                RequestNewPluginCreationID?.Invoke(this, e);
                return e;
            }

            internal RequestPluginCreationIDEventArgs OnRequestEditPluginCreationID(RequestPluginCreationIDEventArgs e)
            {
                RequestEditPluginCreationID?.Invoke(this, e);
                return e;
            }

            internal virtual SearchResultDataAvailableEventArgs CreateResultEventArgs(DataBaseSearch.SearchResultInfos result)
            {
                return new SearchResultDataAvailableEventArgs(result);
            }

            /// <summary>
            /// Formular, über dem das Such-Fenster erscheint.
            /// </summary>
            internal abstract Form GetOwnerForm();

            /// <summary>
            /// Verbindet den Auslöser mit seinem Befehl/Steuerelement.
            /// </summary>
            internal abstract void Attach();

            internal abstract void Detach();

            protected override void Dispose(bool disposing)
            {
                if (disposing) Detach();
                base.Dispose(disposing);
            }

            /// <summary>
            /// Ergebnis einer Suche.
            /// </summary>
            public class SearchResultDataAvailableEventArgs : EventArgs
            {
                private readonly DataBaseSearch.SearchResultInfos Result;

                public SearchResultDataAvailableEventArgs(DataBaseSearch.SearchResultInfos Result)
                {
                    this.Result = Result;
                    TriggerFinishing = Result.Action;
                    ParseSortString(Result.SortString, out string first, out SortOrder direction);
                    FirstSortColumn = first;
                    SortDirection = direction;
                }

                public DataBaseSearch.RequestedAction Action { get { return Result.Action; } }

                /// <summary>
                /// Was der Auslöser nach den Handlern tut; anfangs die Aktion der Suche
                /// (NotFound/Cancel: Eingabe verwerfen).
                /// </summary>
                public DataBaseSearch.RequestedAction TriggerFinishing { get; set; }

                public bool HasResultSet
                {
                    get { return Result.ResultSet != null && Result.ResultSet.Tables.Count > 0 && Result.ResultSet.Tables[0].Rows.Count > 0; }
                }

                /// <summary>
                /// Die Ergebnisdaten (Hauptzeilen samt Details); null ohne Ergebnis.
                /// </summary>
                public FastSerializableDataSet GetFullDataSet()
                {
                    return Result.ResultSet;
                }

                public DataBaseSearch.ExtraControlResult ExtraControlResult
                {
                    get { return Result.ExtraControlResult as DataBaseSearch.ExtraControlResult; }
                }

                /// <summary>
                /// Spalte, in der zuletzt gesucht wurde.
                /// </summary>
                public string SearchColumn { get { return Result.SearchColumn; } }

                /// <summary>
                /// Erste Sortierspalte des Such-Fensters (null: keine).
                /// </summary>
                public string FirstSortColumn { get; private set; }

                public SortOrder SortDirection { get; private set; }

                /// <summary>
                /// "[Spalte] DESC, [Andere] ASC" → erste Spalte und ihre Richtung.
                /// </summary>
                private static void ParseSortString(string sort, out string column, out SortOrder direction)
                {
                    column = null;
                    direction = SortOrder.None;
                    if (string.IsNullOrWhiteSpace(sort)) return;
                    string first = sort.Split(',')[0].Trim();
                    direction = SortOrder.Ascending;
                    if (first.EndsWith(" DESC", StringComparison.OrdinalIgnoreCase))
                    {
                        direction = SortOrder.Descending;
                        first = first.Substring(0, first.Length - 5);
                    }
                    else if (first.EndsWith(" ASC", StringComparison.OrdinalIgnoreCase))
                        first = first.Substring(0, first.Length - 4);
                    column = first.Trim().TrimStart('[').TrimEnd(']');
                }
            }

            /// <summary>
            /// Anfrage nach dem Plugin, das "Neu" bzw. "Bearbeiten" ausführt.
            /// </summary>
            public class RequestPluginCreationIDEventArgs : EventArgs
            {
                private readonly DataBaseSearch.SearchResultInfos Result;

                public RequestPluginCreationIDEventArgs(DataBaseSearch.SearchResultInfos Result, string DefaultCreationID)
                {
                    this.Result = Result;
                    CreationID = DefaultCreationID;
                    TriggerFinishing = Result.Action;
                }

                /// <summary>
                /// None: nach der Anfrage nichts weiter tun (kein Plugin öffnen).
                /// </summary>
                public DataBaseSearch.RequestedAction TriggerFinishing { get; set; }

                /// <summary>
                /// Das zu öffnende Plugin; null öffnet keines.
                /// </summary>
                public string CreationID { get; set; }

                /// <summary>
                /// Gewählter Eintrag des geteilten Neu-Knopfs (-1: der Knopf selbst).
                /// </summary>
                public int SubAction { get { return Result.ActionSubType; } }

                public bool HasResultSet
                {
                    get { return Result.ResultSet != null && Result.ResultSet.Tables.Count > 0 && Result.ResultSet.Tables[0].Rows.Count > 0; }
                }

                public FastSerializableDataSet ResultSet { get { return Result.ResultSet; } }
            }
        }

        /// <summary>
        /// Suche über einen Befehl (OKCommand); mit DropDownKryptonTextBox oder DropDownControl
        /// erscheint sie als Drop-Down an diesem Eingabefeld.
        /// </summary>
        public class SearchTrigger_Command : SearchTrigger
        {
            private KryptonCommand _TriggerCommand;

            [Category("KIT.Behavior"), DefaultValue(null)]
            public KryptonCommand TriggerCommand
            {
                get { return _TriggerCommand; }
                set
                {
                    Detach();
                    _TriggerCommand = value;
                    if (Owner != null) Attach();
                }
            }

            [Category("KIT.Behavior"), DefaultValue(null)]
            public KryptonTextBox DropDownKryptonTextBox { get; set; }

            [Category("KIT.Behavior"), DefaultValue(null)]
            public Control DropDownControl { get; set; }

            [Browsable(false)]
            public override bool IsDropDown
            {
                get { return GetDropDownTextBox() != null; }
            }

            public bool TryTriggerSearch()
            {
                return Owner != null && Owner.PerformSearch(this, GetDropDownTextBox());
            }

            internal TextBoxBase GetDropDownTextBox()
            {
                if (DropDownKryptonTextBox != null) return DropDownKryptonTextBox.TextBox;
                if (DropDownControl is KryptonTextBox kryptonTextBox) return kryptonTextBox.TextBox;
                return DropDownControl as TextBoxBase;
            }

            internal override Form GetOwnerForm()
            {
                Control c = (Control)DropDownKryptonTextBox ?? DropDownControl;
                return c == null ? null : c.FindForm();
            }

            internal override void Attach()
            {
                if (_TriggerCommand != null)
                {
                    _TriggerCommand.Execute -= TriggerCommand_Execute;
                    _TriggerCommand.Execute += TriggerCommand_Execute;
                }
            }

            internal override void Detach()
            {
                if (_TriggerCommand != null)
                    _TriggerCommand.Execute -= TriggerCommand_Execute;
            }

            private void TriggerCommand_Execute(object sender, EventArgs e)
            {
                // Aus der Taste im Feld (OKAutoCompleteBox: KeyPress) beginnt die Suche erst nach ihr: sie bedient Nachrichten,
                // bis ihr Fenster zu ist, das getippte Zeichen käme sonst erst danach ins Feld (hinter die folgenden). Sie beginnt dann
                // mit dem Text des Felds samt dem Zeichen (AfterKeyInBox, PerformSearch).
                TextBoxBase box = GetDropDownTextBox();
                if (box != null && box.Focused)
                    box.BeginInvoke(new Action(() =>
                    {
                        AfterKeyInBox = true;
                        try { TryTriggerSearch(); }
                        finally { AfterKeyInBox = false; }
                    }));
                else
                    TryTriggerSearch();
            }

            /// <summary>
            /// True, solange die Suche läuft, die eine Taste im Feld nach sich gestartet hat.
            /// </summary>
            internal bool AfterKeyInBox { get; private set; }
        }

        /// <summary>
        /// Suche über den Klick auf ein Steuerelement (ClickTrigger).
        /// </summary>
        public class SearchTrigger_Click : SearchTrigger
        {
            private Control _ClickTrigger;

            [Category("KIT.Behavior"), DefaultValue(null)]
            public Control ClickTrigger
            {
                get { return _ClickTrigger; }
                set
                {
                    Detach();
                    _ClickTrigger = value;
                    if (Owner != null) Attach();
                }
            }

            [Category("KIT.Behavior"), DefaultValue(null)]
            public Control DropDownControl { get; set; }

            public bool TryTriggerSearch()
            {
                TextBoxBase textBox = DropDownControl is KryptonTextBox kryptonTextBox ? kryptonTextBox.TextBox : DropDownControl as TextBoxBase;
                return Owner != null && Owner.PerformSearch(this, textBox);
            }

            internal override Form GetOwnerForm()
            {
                Control c = DropDownControl ?? _ClickTrigger;
                return c == null ? null : c.FindForm();
            }

            internal override void Attach()
            {
                if (_ClickTrigger != null)
                {
                    _ClickTrigger.Click -= ClickTrigger_Click;
                    _ClickTrigger.Click += ClickTrigger_Click;
                }
            }

            internal override void Detach()
            {
                if (_ClickTrigger != null)
                    _ClickTrigger.Click -= ClickTrigger_Click;
            }

            private void ClickTrigger_Click(object sender, EventArgs e)
            {
                TryTriggerSearch();
            }
        }

        /// <summary>
        /// Suche in einer Gridspalte (TriggerColumnName = Spaltenüberschrift): als Drop-Down am
        /// Editing-Control der aktuellen Zelle. Nach dem Ergebnis-Handler führt der Auslöser die
        /// in den Ereignisdaten verlangte Abschlussaktion (TriggerFinishing) und Navigation aus.
        /// </summary>
        public abstract class SearchTrigger_DGVColumn : SearchTrigger, IColumnSearchTrigger
        {
            private DataGridView _ColumnOwner;
            // Der Text, den die Suche ins Eingabefeld schrieb: mit ihm verlassen, ist die Zelle nicht noch einmal zu suchen (nach
            // Alt+Unten oder dem Knopf der Zelle ging die Liste beim Weitergehen sonst erneut auf).
            private string _GefundenerText;

            protected SearchTrigger_DGVColumn()
            {
                UseFullSearch = false;
            }

            [Category("KIT.Behavior"), DefaultValue(null)]
            public string TriggerColumnName { get; set; }

            [Category("KIT.Behavior"), DefaultValue(null)]
            public DataGridView ColumnOwner
            {
                get { return _ColumnOwner; }
                set
                {
                    Detach();
                    _ColumnOwner = value;
                    if (Owner != null) Attach();
                }
            }

            [Browsable(false)]
            public override bool IsDropDown
            {
                get { return true; }
            }

            /// <summary>
            /// Das Editing-Control der Triggerspalte, solange eine ihrer Zellen bearbeitet wird.
            /// </summary>
            [Browsable(false)]
            public IDataGridViewEditingControl EditingControl { get; private set; }

            /// <summary>
            /// True, wenn die Suche aus der Neuanlage-Zeile des Grids gestartet wurde.
            /// </summary>
            [Browsable(false)]
            public bool DGV_LeavingCellInNewRow { get; private set; }

            /// <summary>
            /// Startet die Suche in der aktuellen Zelle, wenn sie zur Triggerspalte gehört.
            /// </summary>
            public bool TryTriggerSearch()
            {
                if (Owner == null || _ColumnOwner == null || !IsTriggerColumn(_ColumnOwner.CurrentCellAddress.X)) return false;
                if (!_ColumnOwner.IsCurrentCellInEditMode) _ColumnOwner.BeginEdit(true);
                DGV_LeavingCellInNewRow = _ColumnOwner.CurrentCellAddress.Y == _ColumnOwner.NewRowIndex;
                // Aus dem Klick auf den Knopf der Zelle hält das Raster die Maus (wie beim Verlassen, CellValidating).
                _ColumnOwner.Capture = false;
                return Owner.PerformSearch(this, EditingControl as TextBoxBase);
            }

            /// <summary>
            /// Wo neue Zeilen aus dem Ergebnis eingefügt werden. InsertIndex ist die aktuelle Zeile
            /// (UseCurrentRow) oder -1 (anhängen); steht die aktuelle Zelle in der Neuanlage-Zeile,
            /// gilt mit NewRowAppends -1, sonst der Index der Neuanlage-Zeile. Liefert true, wenn an
            /// InsertIndex schon eine Datenzeile steht.
            /// </summary>
            public bool GetInsertParams(bool UseCurrentRow, bool NewRowAppends, out int InsertIndex, out DataTable Table)
            {
                Table = null;
                InsertIndex = -1;
                if (_ColumnOwner == null) return false;
                if (_ColumnOwner.DataSource is BindingSource bs)
                    Table = DataTableInBindingSourceTools.GetAttachedDataTable(bs);
                if (!UseCurrentRow) return false;
                InsertIndex = _ColumnOwner.CurrentCellAddress.Y;
                if (InsertIndex < 0) { InsertIndex = -1; return false; }
                bool isNewRow = InsertIndex == _ColumnOwner.NewRowIndex || DGV_LeavingCellInNewRow;
                if (isNewRow)
                {
                    if (NewRowAppends) InsertIndex = -1;
                    return false;
                }
                return true;
            }

            internal bool IsTriggerColumn(int columnIndex)
            {
                return _ColumnOwner != null && columnIndex >= 0 && columnIndex < _ColumnOwner.Columns.Count
                    && string.Equals(_ColumnOwner.Columns[columnIndex].HeaderText, TriggerColumnName);
            }

            internal override Form GetOwnerForm()
            {
                return _ColumnOwner == null ? null : _ColumnOwner.FindForm();
            }

            internal override SearchResultDataAvailableEventArgs CreateResultEventArgs(DataBaseSearch.SearchResultInfos result)
            {
                return new DGVSearchResultDataAvailableEventArgs(result);
            }

            /// <summary>
            /// Nach den Handlern: NotFound/Cancel verwirft die Eingabe der Zelle, danach wird die
            /// verlangte Navigation ausgeführt.
            /// </summary>
            internal override void OnSearchResultDataAvailable(SearchResultDataAvailableEventArgs e)
            {
                DataGridViewCell Zelle = _ColumnOwner == null ? null : _ColumnOwner.CurrentCell;
                object Vorher = Zelle == null ? null : Zelle.Value;
                string TextVorher = (EditingControl as TextBoxBase)?.Text;
                base.OnSearchResultDataAvailable(e);
                DGVSearchResultDataAvailableEventArgs dgvArgs = e as DGVSearchResultDataAvailableEventArgs;
                if (dgvArgs == null || _ColumnOwner == null) return;
                switch (dgvArgs.TriggerFinishing)
                {
                    case DataBaseSearch.RequestedAction.NotFound:
                    case DataBaseSearch.RequestedAction.Cancel:
                        if (_ColumnOwner.IsCurrentCellInEditMode) _ColumnOwner.CancelEdit();
                        break;
                    default:
                        // Hat ein Handler das Ergebnis in die Zeile geschrieben, zeigt das Eingabefeld es: sonst übernähme das Raster
                        // danach den getippten Text darüber („VS“ statt der Nummer VS-1, „Mehl“ statt der Bezeichnung des Artikels).
                        if (Zelle == _ColumnOwner.CurrentCell && _ColumnOwner.IsCurrentCellInEditMode && !Equals(Vorher, Zelle.Value))
                            _ColumnOwner.RefreshEdit();
                        if (EditingControl is TextBoxBase Feld && Zelle == _ColumnOwner.CurrentCell && Feld.Text != TextVorher)
                            _GefundenerText = Feld.Text;
                        break;
                }
                if (dgvArgs.TriggerFinishingNavigation != OKGridBase.CellNav_StandardAction.None && _ColumnOwner is OKGridBase grid)
                    grid.PerformCellNavigation(dgvArgs.TriggerFinishingNavigation);
            }

            internal override void Attach()
            {
                if (_ColumnOwner == null) return;
                _ColumnOwner.EditingControlShowing -= ColumnOwner_EditingControlShowing;
                _ColumnOwner.EditingControlShowing += ColumnOwner_EditingControlShowing;
                _ColumnOwner.CellEndEdit -= ColumnOwner_CellEndEdit;
                _ColumnOwner.CellEndEdit += ColumnOwner_CellEndEdit;
                _ColumnOwner.CellValidating -= ColumnOwner_CellValidating;
                _ColumnOwner.CellValidating += ColumnOwner_CellValidating;
            }

            internal override void Detach()
            {
                if (_ColumnOwner == null) return;
                _ColumnOwner.EditingControlShowing -= ColumnOwner_EditingControlShowing;
                _ColumnOwner.CellEndEdit -= ColumnOwner_CellEndEdit;
                _ColumnOwner.CellValidating -= ColumnOwner_CellValidating;
            }

            private void ColumnOwner_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
            {
                EditingControl = IsTriggerColumn(_ColumnOwner.CurrentCellAddress.X) ? e.Control as IDataGridViewEditingControl : null;
            }

            private void ColumnOwner_CellEndEdit(object sender, DataGridViewCellEventArgs e)
            {
                if (IsTriggerColumn(e.ColumnIndex)) { EditingControl = null; _GefundenerText = null; }
            }

            private void ColumnOwner_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
            {
                if (Searching || !IsTriggerColumn(e.ColumnIndex) || EditingControl == null || !EditingControl.EditingControlValueChanged
                    || ((Control)EditingControl).Text == _GefundenerText)
                    return;
                bool NeueZeile = e.RowIndex == _ColumnOwner.NewRowIndex;
                if (SearchOnLeave(Convert.ToString(e.FormattedValue), NeueZeile))
                {
                    _InitialSearchText = Convert.ToString(e.FormattedValue);
                    DGV_LeavingCellInNewRow = NeueZeile;
                    // Verlässt ein Mausklick die Zelle, hält das Raster die Maus (unter Mono bekäme die Suche dann keinen Klick).
                    _ColumnOwner.Capture = false;
                    LeavingTypedCell = true;
                    try { Owner.PerformSearch(this, EditingControl as TextBoxBase); }
                    finally { LeavingTypedCell = false; }
                }
            }

            /// <summary>
            /// True, solange die Suche läuft, die das Verlassen einer getippten Zelle gestartet hat (sie sucht deren Text).
            /// </summary>
            internal bool LeavingTypedCell { get; private set; }

            /// <summary>
            /// Ob beim Verlassen einer geänderten Zelle mit diesem Text gesucht wird.
            /// </summary>
            protected abstract bool SearchOnLeave(string Text, bool NeueZeile);

            /// <summary>
            /// Ergebnis einer Spaltensuche mit der vom Handler gewünschten Abschlussaktion.
            /// </summary>
            public class DGVSearchResultDataAvailableEventArgs : SearchResultDataAvailableEventArgs
            {
                public DGVSearchResultDataAvailableEventArgs(DataBaseSearch.SearchResultInfos Result)
                    : base(Result)
                {
                }

                /// <summary>
                /// Wohin das Grid danach wechselt.
                /// </summary>
                public OKGridBase.CellNav_StandardAction TriggerFinishingNavigation { get; set; }
            }
        }

        /// <summary>
        /// Die Zelle nimmt nur Werte aus der Suche: jede geänderte Eingabe wird beim Verlassen
        /// gesucht.
        /// </summary>
        public class SearchTrigger_DGVColumnSearchOnly : SearchTrigger_DGVColumn
        {
            protected override bool SearchOnLeave(string Text, bool NeueZeile)
            {
                return true;
            }
        }

        /// <summary>
        /// Freie Eingabe erlaubt; gesucht wird auf Anforderung (Drop-Down-Knopf, Alt+Unten) und beim Verlassen einer getippten
        /// Zelle der neuen Zeile (DGV_LeavingCellInNewRow: ein Teil der Bezeichnung findet dort den Artikel, ohne Treffer bleibt der Text).
        /// Verlässt ein Mausklick die Zelle, übernimmt sie den Text ohne Suche: das Loslassen desselben Klicks, ein Klick neben die
        /// Suche, brach diese sonst gleich ab (CancelReasonHandler), und der Abbruch verwarf den Text.
        /// </summary>
        public class SearchTrigger_DGVColumnOptional : SearchTrigger_DGVColumn
        {
            protected override bool SearchOnLeave(string Text, bool NeueZeile)
            {
                return NeueZeile && !string.IsNullOrEmpty(Text) && Control.MouseButtons == MouseButtons.None;
            }
        }

        /// <summary>
        /// Jede nicht leere geänderte Eingabe wird beim Verlassen nachgeschlagen, außer mit einem Mausklick (wie SearchTrigger_DGVColumnOptional).
        /// </summary>
        public class SearchTrigger_DGVColumnAlwaysLookup : SearchTrigger_DGVColumn
        {
            protected override bool SearchOnLeave(string Text, bool NeueZeile)
            {
                return !string.IsNullOrEmpty(Text) && Control.MouseButtons == MouseButtons.None;
            }
        }
        #endregion
    }
}
