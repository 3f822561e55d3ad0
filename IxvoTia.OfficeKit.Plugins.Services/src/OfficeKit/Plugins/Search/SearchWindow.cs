using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.WinForms;
using SimmoTech.Utils.Data;
using static IxvoTia.OfficeKit.Plugin.DbManager;
using Objects = IxvoTia.OfficeKit.Data.Conditions.Objects;

namespace IxvoTia.OfficeKit.Plugins.Search
{
    /// <summary>
    /// Das Auswahlfenster der Suche (DataBaseSearch): es holt die Zeilen der Suchsitzung, zeigt sie in
    /// einem Raster und meldet die gewählte(n) Zeile(n) über den Ergebnis-Rückkanal (gepackte
    /// SearchResultInfos). Modal (KIT.SearchWindow.Modal) oder an einem Eingabefeld (Modeless): dort
    /// steuert die Suche das Fenster über den Fernsteuer-Kanal, den das Fenster ihr gibt.
    /// </summary>
    [GUIPlugin("KIT", "SearchWindow", "Modal", "Suche", "Auswahl", "wählt Datensätze aus einer Suchsitzung", "")]
    // An einem Eingabefeld als IModelessUIPlugin übergeben (erkannt würde IModalUIPlugin, Monos Proxy wandelt es nicht weiter).
    [GUIPlugin("KIT", "SearchWindow", "Modeless", typeof(IModelessUIPlugin), "Suche", "Auswahl", "wählt Datensätze aus einer Suchsitzung", "")]
    public class SearchWindow : KitModelessWindow, IModalUIPlugin, IModalDialogUIHandling, IModelessUIPlugin
    {
        private readonly DataGridView Grid = new DataGridView();
        private readonly Button CmdOk = new Button();
        private readonly Button CmdCancel = new Button();

        private DataBaseSearch.SearchSettings Settings;
        private ICallbackMessages<byte[]> ResultNotify;
        private ICallbackMessages<Keys> GetFocusWithKey;
        private CallbackMessages<byte[]> RemoteControl;
        private DataBaseSearch.RemoteSearchSessionCall RemoteCall;
        private FastSerializableDataSet Data;
        private IxvoTia.Wo5.Tools.ExtraControlBase ExtraView;
        private bool ResultSent;

        private SearchWindow()
        {
            this.Text = "Suche";
            this.ClientSize = new Size(640, 400);
            this.StartPosition = FormStartPosition.CenterParent;
            Grid.Dock = DockStyle.Fill;
            Grid.ReadOnly = true;
            Grid.AllowUserToAddRows = false;
            Grid.AllowUserToDeleteRows = false;
            Grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            Grid.MultiSelect = false;
            Grid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) Finish(DataBaseSearch.RequestedAction.Ok); };
            // Überschrift, Sichtbarkeit und Format liest die Spalte wie in den Listen des Programms (OKGrid.CheckColumn) aus ihrem
            // Namen (_vprc_Wert: „Wert“, 19.00%); nach jedem Binden, Mono legt die Spalten beim Zeigen des Fensters neu an.
            // Schlüssel und Arten ohne Beziehung zu einer Elterntabelle (ArtikelID, ArtikelTyp_FixedChoiceID: die Übernahme liest sie
            // unter diesem Namen) zeigt es nicht, wie die Spaltenbeschreibung der Suche (FilterableColumnsSource, FilterIDsWithoutRelation).
            Grid.DataBindingComplete += (s, e) =>
            {
                var Einstellungen = SettingsManager.GetSettings();
                foreach (DataGridViewColumn Spalte in Grid.Columns)
                {
                    DataColumnParser.DataColumnParseResult Result = new DataColumnParser.DataColumnParseResult(Spalte.DataPropertyName);
                    Spalte.HeaderText = Result.DataColumnName;
                    Spalte.Visible = Result.IsGridColumn && Result.IsGridVisible && !OhneElterntabelle(Data.Tables[0], Spalte.DataPropertyName);
                    Spalte.DefaultCellStyle.Format = FloatFormatHelpers.GetFormat(Result, Einstellungen);
                }
            };
            CmdOk.Text = "OK";
            CmdOk.Click += (s, e) => Finish(DataBaseSearch.RequestedAction.Ok);
            CmdCancel.Text = "Abbrechen";
            CmdCancel.Click += (s, e) => Finish(DataBaseSearch.RequestedAction.Cancel);
            FlowLayoutPanel Buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            Buttons.Controls.Add(CmdCancel);
            Buttons.Controls.Add(CmdOk);
            this.Controls.Add(Grid);
            this.Controls.Add(Buttons);
            this.AcceptButton = CmdOk;
            this.CancelButton = CmdCancel;
        }

        /// <summary>Nur die Sitzung: das Fenster zeigt ihre Zeilen, ein Ergebnis geht an niemanden.</summary>
        public SearchWindow(ISession SearchSession)
            : this(new DataBaseSearch.SearchSettings { SearchSession = SearchSession }, null)
        {
        }

        public SearchWindow(byte[] PackedSettings, ICallbackMessages<byte[]> ResultNotify)
            : this(DataBaseSearch.UnpackSettings(PackedSettings), ResultNotify)
        {
        }

        /// <summary>
        /// An einem Eingabefeld: der Fernsteuer-Kanal geht sofort an die Suche zurück, das Handle des
        /// Fensters, sobald es steht.
        /// </summary>
        public SearchWindow(byte[] PackedSettings, ICallbackMessages<byte[]> ResultNotify, ICallbackMessages<ICallbackMessages<byte[]>> RequestRemoteControl, ICallbackMessages<Keys> GetFocusWithKey, ICallbackMessages<IntPtr> GetHWnd)
            : this(DataBaseSearch.UnpackSettings(PackedSettings), ResultNotify)
        {
            this.GetFocusWithKey = GetFocusWithKey;
            this.ShowInTaskbar = false;
            this.HandleCreated += (s, e) => GetHWnd.SendMessage(this.Handle);
            this.Deactivate += (s, e) => { if (!ResultSent) this.GetFocusWithKey.SendMessage(Keys.None); };
            // Getippt wird ins Feld: was hier ankommt (das Fenster hat die Tastatur, etwa weil es unter dem Mauszeiger liegt),
            // geht an die Suche zurück, die es ins Feld schreibt; Enter, Escape und die Pfeile bedient das Fenster selbst.
            this.KeyPreview = true;
            this.KeyDown += (s, e) =>
            {
                // Monos Application.DoEvents (die Schleife dieses Fensters) ruft kein ProcessCmdKey: Enter und Escape kommen hier an.
                if (!ResultSent && (e.KeyData == Keys.Enter || e.KeyData == Keys.Escape))
                {
                    Finish(e.KeyData == Keys.Enter ? DataBaseSearch.RequestedAction.Ok : DataBaseSearch.RequestedAction.Cancel);
                    e.Handled = e.SuppressKeyPress = true;
                    return;
                }
                if (ResultSent || e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape || e.KeyCode == Keys.Up || e.KeyCode == Keys.Down) return;
                this.GetFocusWithKey.SendMessage(e.KeyData);
                e.SuppressKeyPress = true;
            };
            RemoteControl = new CallbackMessages<byte[]>(this, RemoteMessageHandler);
            RequestRemoteControl.SendMessage(RemoteControl);
        }

        private SearchWindow(DataBaseSearch.SearchSettings Settings, ICallbackMessages<byte[]> ResultNotify)
            : this()
        {
            this.Settings = Settings;
            this.ResultNotify = ResultNotify;
            // Am Eingabefeld (Drop-Down): unter dem Feld, in der Größe, die die Suche höchstens erlaubt.
            Rectangle Feld = Settings.Bounds_DropDownMode;
            if (Feld != Rectangle.Empty)
            {
                this.StartPosition = FormStartPosition.Manual;
                this.Location = new Point(Feld.Left, Feld.Bottom);
                this.ClientSize = new Size(Settings.MaxSize_DropDownMode.Width > 0 ? Settings.MaxSize_DropDownMode.Width : this.ClientSize.Width,
                    Settings.MaxSize_DropDownMode.Height > 0 ? Settings.MaxSize_DropDownMode.Height : this.ClientSize.Height);
                // Wie ein Drop-Down endet es nicht hinter dem rechten Rand des Bildschirms.
                Rectangle Bereich = Screen.FromRectangle(Feld).WorkingArea;
                this.Left = Math.Max(Bereich.Left, Math.Min(Feld.Left, Bereich.Right - this.Width));
            }
            if (!string.IsNullOrEmpty(Settings.HeaderText)) this.Text = Settings.HeaderText;
            Grid.MultiSelect = Settings.SearchBehavior == DataBaseSearch.SearchSettings.Behavior.MultiSelectSearch;
            if (Settings.SearchSession == null) return;

            // Die Vorauswahl der Suche schränkt die Sitzung ein; ohne sie kommen alle Zeilen.
            RemoteCall = new DataBaseSearch.RemoteSearchSessionCall(Settings.SearchSession);
            Data = RemoteCall.GetDataSet(Settings.SearchSession, Settings.Preselect as SqlConditionObject<bool> ?? Objects.CONST_LITERAL.TRUE_BOOL);
            if (Data == null || Data.Tables.Count == 0) return;
            Grid.DataSource = Data.Tables[0].DefaultView;
            // Die Zusatzansicht der Suche unter dem Raster, an seiner aktuellen Zeile: RTF zeigt den Text der Spalte ColumnName
            // formatiert (Korrespondenz), EK_VK_Fixed die Zeilen der Beziehung dieses Namens (die Preise bzw. Teile eines Artikels).
            if (Settings.ExtraDetailView == DataBaseSearch.SearchSettings.ExtraView.RTF || Settings.ExtraDetailView == DataBaseSearch.SearchSettings.ExtraView.EK_VK_Fixed)
            {
                IxvoTia.Wo5.GUITools.OKBindingSource Zeile = new IxvoTia.Wo5.GUITools.OKBindingSource(Data.Tables[0].DefaultView);
                Grid.DataSource = Zeile;
                // Auch die Zusatzansicht zeigt Schlüssel und Arten ohne Beziehung zu einer Elterntabelle nicht (die Beziehung, an der sie hängt,
                // zählt nicht, wie in FilterableColumnsSource); das Einfügen liest sie weiter unter ihrem Namen (Artikel, ArtikelPreisGruppe).
                DataRelation Ansicht = Settings.ExtraDetailView == DataBaseSearch.SearchSettings.ExtraView.EK_VK_Fixed && Data.Relations.Contains(Settings.ExtraDetailInitSettings.ViewColumnName)
                    ? Data.Relations[Settings.ExtraDetailInitSettings.ViewColumnName] : null;
                if (Ansicht != null)
                    foreach (DataColumn Spalte in Ansicht.ChildTable.Columns)
                        if (OhneElterntabelle(Ansicht.ChildTable, Spalte.ColumnName, Ansicht))
                            Spalte.ColumnMapping = MappingType.Hidden;
                var Farben = new IxvoTia.OfficeKit.Krypton.Toolkit.PluginColorStyle(Settings.CallingPluginColor.GetValueOrDefault());
                ExtraView = Settings.ExtraDetailView == DataBaseSearch.SearchSettings.ExtraView.RTF
                    ? (IxvoTia.Wo5.Tools.ExtraControlBase)new IxvoTia.Wo5.Tools.RTFView(Zeile, Settings.ExtraDetailInitSettings, Farben)
                    : new IxvoTia.Wo5.Tools.GridView(Zeile, Settings.ExtraDetailInitSettings, Farben);
                ExtraView.Dock = DockStyle.Bottom;
                this.Controls.Add(ExtraView);
                this.Controls.SetChildIndex(ExtraView, 1);
                // Erst im gezeigten Fenster: Monos RichTextBox verliert die Formatierung eines RTF, das vor ihrem Handle kommt.
                this.Shown += (s, e) => ExtraView.Connect();
            }
            ApplySearchText(Settings.SelectedColumn, Settings.InitialSearchtext);
            // Nachschlagen nach dem Schlüssel (PrimaryKey ohne volle Liste, etwa „Auffrischen“ einer Person nach ihrer PersonID):
            // nur die Zeile dieses Datensatzes (vorher alle Zeilen der Sitzung, das Fenster fragte nach ihm).
            // Der Schlüssel: der Primärschlüssel der Tabelle, sonst ihre Spalte <Tabelle ohne T>ID (TPerson: PersonID).
            DataTable Rows = Data.Tables[0];
            DataColumn Key = Rows.PrimaryKey.Length > 0 ? Rows.PrimaryKey[0] : Rows.Columns[(Rows.TableName.StartsWith("T") ? Rows.TableName.Substring(1) : Rows.TableName) + "ID"];
            if (Settings.PrimaryKey > 0 && !Settings.InitWithFullSet && !Settings.InitWithFullSetVisible && string.IsNullOrEmpty(Settings.InitialSearchtext) && Key != null)
                Rows.DefaultView.RowFilter = string.Format("[{0}] = {1}", Key.ColumnName.Replace("]", "\\]"), Settings.PrimaryKey);
            // Eine einzige Zeile ist schon ein Ergebnis: mit UseAutoOK übernimmt es die Suche, ohne
            // dass das Fenster sich zeigt.
            if (Data.Tables[0].DefaultView.Count == 1)
                Send(DataBaseSearch.RequestedAction.None);
        }

        /// <summary>Ein Schlüssel oder eine Art ohne Beziehung zu einer Elterntabelle (außer Ausser): die Listen des Fensters zeigen sie nicht.</summary>
        private static bool OhneElterntabelle(DataTable Tabelle, string Spalte, DataRelation Ausser = null) =>
            new DataColumnParser.DataColumnParseResult(Spalte).IDType != DataColumnParser.IDTypes.None
            && !Tabelle.ParentRelations.Cast<DataRelation>().Any(r => r != Ausser && r.ChildColumns[0].ColumnName == Spalte);

        /// <summary>
        /// Zeigt nur die Zeilen, deren Spalte mit dem Suchtext beginnt („*“ am Ende: beliebig weiter, am Anfang: beliebig davor,
        /// allein: alle Zeilen).
        /// Mehrere Spalten („Firma,PLZ“): die durch Komma getrennten Teile des Suchtexts gelten der Reihe nach für sie.
        /// </summary>
        private void ApplySearchText(string Column, string Text)
        {
            if (Data == null) return;
            DataTable Table = Data.Tables[0];
            string[] Columns = (Column ?? string.Empty).Split(',');
            string[] Texts = (Text ?? string.Empty).Split(',');
            var Filter = new System.Collections.Generic.List<string>();
            for (int i = 0; i < Math.Min(Columns.Length, Texts.Length); i++)
            {
                string Part = Texts[i].TrimStart().TrimEnd('*'), Col = Columns[i].Trim(), Ersatz = null;
                // „Firma (Nachname)“ (Personensuche): die Firma, bei einer Person ohne Firma ihr Nachname.
                int Klammer = Col.IndexOf(" (");
                if (Klammer > 0 && Col.EndsWith(")")) { Ersatz = Col.Substring(Klammer + 2, Col.Length - Klammer - 3); Col = Col.Substring(0, Klammer); }
                // „*“ am Anfang: der Text steht irgendwo in der Spalte („*Angebot“).
                string Anfang = Part.StartsWith("*") ? "*" : string.Empty;
                Part = Part.TrimStart('*');
                // Die Spalten der Nachschlagesuchen tragen Vorsilben (_v_fs_PLZ, _vew_fs_Bezeichnung), die Suchspalte am Feld nur <Feld>.
                if (!Table.Columns.Contains(Col) && DataColumnParser.FindColumn(Col, Table) is DataColumn Found) Col = Found.ColumnName;
                if (Part.Length == 0 || !Table.Columns.Contains(Col)) continue;
                // Eine Prozentspalte (prc: der Anteil 0.19) gilt wie in DataBaseSearch.CreateFilter mal 100: getippt 19; wie dort ohne
                // das Prozentzeichen als Zahl gelesen (der Knopf einer Zelle mit Satz suchte deren Text „7.00%“ und fand nichts).
                bool Prozent = new DataColumnParser.DataColumnParseResult(Col).GridColumnType == DataColumnParser.ColumnTypes.Percent;
                if (Prozent && double.TryParse(Part.Replace("%", string.Empty), out double Zahl)) Part = Zahl.ToString();
                string Escaped = Part.Replace("'", "''").Replace("[", "[[]").Replace("*", "[*]").Replace("%", "[%]");
                string Wert = Prozent ? "[{0}] * 100" : "[{0}]";
                string Bedingung = string.Format("Convert(" + Wert + ", 'System.String') LIKE '{2}{1}*'", Col.Replace("]", "\\]"), Escaped, Anfang);
                if (Ersatz != null && Table.Columns.Contains(Ersatz))
                    Bedingung = string.Format("({0} OR (ISNULL([{1}], '') = '' AND Convert([{2}], 'System.String') LIKE '{4}{3}*'))", Bedingung, Col.Replace("]", "\\]"), Ersatz.Replace("]", "\\]"), Escaped, Anfang);
                Filter.Add(Bedingung);
            }
            Table.DefaultView.RowFilter = string.Join(" AND ", Filter);
        }

        /// <summary>Die Nachrichten der Suche am Eingabefeld: Suchtext, Bewegung im Raster, Aktion.</summary>
        private void RemoteMessageHandler(CallbackMessages<byte[]> sender, byte[] Message)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new CallbackMessageHandler<byte[]>(RemoteMessageHandler), sender, Message);
                return;
            }
            if (IsDisposed) return;
            DataBaseSearch.SearchRemoting m = DataBaseSearch.UnpackRemoter(Message);
            if (m.SearchText != null)
                ApplySearchText(m.SearchColumn ?? Settings.SelectedColumn, m.SearchText);
            int Row = Grid.CurrentCell == null ? -1 : Grid.CurrentCell.RowIndex;
            switch (m.GUIRemote & ~DataBaseSearch.GUIRemoting.MoveInsideSelectionOnly)
            {
                case DataBaseSearch.GUIRemoting.GridSelection_Up: MoveTo(Row - 1); break;
                case DataBaseSearch.GUIRemoting.GridSelection_Down: MoveTo(Row + 1); break;
                case DataBaseSearch.GUIRemoting.GridSelection_Top: MoveTo(0); break;
                case DataBaseSearch.GUIRemoting.GridSelection_Bottom: MoveTo(Grid.Rows.Count - 1); break;
                case DataBaseSearch.GUIRemoting.GridSelection_None: Grid.ClearSelection(); break;
            }
            if (m.Action != DataBaseSearch.RequestedAction.None)
                Finish(m.Action);
        }

        private void MoveTo(int Row)
        {
            if (Grid.Rows.Count == 0 || Grid.Columns.Count == 0) return;
            Row = Math.Max(0, Math.Min(Grid.Rows.Count - 1, Row));
            int Col = Grid.CurrentCell == null ? 0 : Grid.CurrentCell.ColumnIndex;
            Grid.CurrentCell = Grid.Rows[Row].Cells[Col];
        }

        /// <summary>Meldet das Ergebnis (bei OK die gewählten Zeilen) und schließt das Fenster.</summary>
        private void Finish(DataBaseSearch.RequestedAction Action)
        {
            if (ResultSent) return;
            ResultSent = Action != DataBaseSearch.RequestedAction.None;
            Send(Action);
            this.DialogResult = Action == DataBaseSearch.RequestedAction.Cancel ? DialogResult.Cancel : DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Nimmt die Detailzeile und, was nach ihrer Tabelle geladen ist und an ihr hängt (Kind- oder Elternzeilen), einmal ins Ergebnis.
        /// </summary>
        private static void MitDetails(DataSet Chosen, DataRow Row, System.Collections.Generic.HashSet<DataRow> Genommen)
        {
            if (!Genommen.Add(Row)) return;
            Chosen.Tables[Row.Table.TableName].ImportRow(Row);
            DataTableCollection Tabellen = Row.Table.DataSet.Tables;
            int Stelle = Tabellen.IndexOf(Row.Table);
            foreach (DataRelation Relation in Row.Table.ChildRelations)
                if (Tabellen.IndexOf(Relation.ChildTable) > Stelle)
                    foreach (DataRow Kind in Row.GetChildRows(Relation)) MitDetails(Chosen, Kind, Genommen);
            foreach (DataRelation Relation in Row.Table.ParentRelations)
                if (Tabellen.IndexOf(Relation.ParentTable) > Stelle)
                    foreach (DataRow Eltern in Row.GetParentRows(Relation)) MitDetails(Chosen, Eltern, Genommen);
        }

        private void Send(DataBaseSearch.RequestedAction Action)
        {
            if (ResultNotify == null) return;
            DataBaseSearch.SearchResultInfos Result = new DataBaseSearch.SearchResultInfos { Action = Action };
            // Die Spalten der Zusatzansicht (Breite, Reihenfolge, Sortierung) gehen zurück an die Suche, die sie in ihren Einstellungen aufhebt.
            IxvoTia.OfficeKit.Memento.IMemento Ansicht = (ExtraView as IxvoTia.OfficeKit.Memento.IMementoOwner)?.GetState();
            if (Ansicht != null) Result.ExtraViewMemento = Ansicht.SerializeToBuffer();
            if (Action != DataBaseSearch.RequestedAction.Cancel && Data != null && Data.Tables.Count > 0)
            {
                FastSerializableDataSet Chosen = (FastSerializableDataSet)Data.Clone();
                DataTable Table = Chosen.Tables[0];
                var Rows = new System.Collections.Generic.List<DataRow>();
                if (Action == DataBaseSearch.RequestedAction.None)
                    foreach (DataRowView v in Data.Tables[0].DefaultView) Rows.Add(v.Row);
                else if (Grid.SelectedRows.Count > 0)
                    for (int i = Grid.SelectedRows.Count - 1; i >= 0; i--) Rows.Add(((DataRowView)Grid.SelectedRows[i].DataBoundItem).Row);
                // OK ohne Zeile (kein Treffer): ein leeres Ergebnis, der getippte Text bleibt im Feld.
                else if (Grid.CurrentRow != null)
                    Rows.Add(((DataRowView)Grid.CurrentRow.DataBoundItem).Row);
                // Die Hauptzeilen samt ihren Details (etwa die Preise eines Artikels je Preisgruppe, die Teile einer Artikelkombination
                // mit deren Artikel und Preisen); die Einschränkungen gelten wieder, wenn alle da sind (der Artikel eines Teils ist in
                // der Beziehung sein Elternteil).
                bool Pruefen = Chosen.EnforceConstraints;
                Chosen.EnforceConstraints = false;
                var Genommen = new System.Collections.Generic.HashSet<DataRow>();
                foreach (DataRow Row in Rows)
                {
                    Table.ImportRow(Row);
                    foreach (DataRelation Relation in Row.Table.ChildRelations)
                        foreach (DataRow Child in Row.GetChildRows(Relation)) MitDetails(Chosen, Child, Genommen);
                }
                Chosen.EnforceConstraints = Pruefen;
                Result.ResultSet = Chosen;
                Result.RemoteCall = RemoteCall;
                Result.SearchColumn = Settings.SelectedColumn;
                // Die Sortierung des Rasters (Klick auf eine Überschrift): in ihr fügt die Suche mehrere gewählte Zeilen ein.
                Result.SortString = Data.Tables[0].DefaultView.Sort;
                // Ungeordnet die Reihenfolge, in der das Fenster sie zeigt (die der Suchsitzung), in der Sortierspalte der Auswahl;
                // ohne Sortierung nahm die Suche ihre Suchspalte absteigend, die Zeilen kamen umgekehrt.
                if (string.IsNullOrEmpty(Result.SortString) && Rows.Count > 1)
                {
                    DataColumn Folge = Table.Columns.Add(DataBaseSearch.SearchSortColumnName, typeof(int));
                    for (int i = 0; i < Rows.Count; i++) Table.Rows[i][Folge] = Data.Tables[0].Rows.IndexOf(Rows[i]);
                    Result.SortString = DataColumnParser.GetParsedName(Folge.ColumnName);
                }
            }
            ResultNotify.SendMessage(DataBaseSearch.PackResult(Result));
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Ein Schließen über den Rahmen gilt als Abbruch.
            if (!ResultSent)
            {
                ResultSent = true;
                Send(DataBaseSearch.RequestedAction.Cancel);
            }
            base.OnFormClosing(e);
        }

        /// <summary>Enter wählt die Zeile, Escape bricht ab (das Raster nähme beide sonst für sich).</summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Enter || keyData == Keys.Escape)
            {
                Finish(keyData == Keys.Enter ? DataBaseSearch.RequestedAction.Ok : DataBaseSearch.RequestedAction.Cancel);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        public KitDialogResult OpenModal()
        {
            return ModalDialogUIHandling.OpenModal(this);
        }

        /// <summary>
        /// Die Suche am Eingabefeld läuft, solange das Fenster offen ist (Start meldet nur Loaded).
        /// </summary>
        State IPluginStateHandling.PluginState
        {
            get { return base.PluginState == State.Loaded && !IsDisposed ? State.Running : base.PluginState; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && RemoteControl != null)
                RemoteControl.Dispose();
            base.Dispose(disposing);
        }
    }
}
