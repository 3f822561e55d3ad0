using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
    /// <summary>
    /// Maße, Menüeinträge, Standard-Befehle und Anordnung des Hauptfensters.
    /// </summary>
    public partial class Wo5MainWindow
    {
        #region Maße

        [Category("KIT.Appearance"), Description("Innenabstand der Knopfleiste.")]
        public Padding PaddingButtonBar
        {
            get { return _PaddingButtonBar; }
            set { _PaddingButtonBar = value; }
        }

        [Category("KIT.Appearance"), Description("Der Inhaltsbereich behält die Größe für die optimale Auflösung und steht in größeren Fenstern in der Mitte.")]
        public bool ContentAreaFixedSize
        {
            get { return _ContentAreaFixedSize; }
            set { _ContentAreaFixedSize = value; }
        }

        [Category("KIT.Appearance"), Description("Der Inhaltsbereich hat einen Rand zum Fenster.")]
        public bool ContentAreaBorders
        {
            get { return _ContentAreaBorders; }
            set { _ContentAreaBorders = value; }
        }

        [Category("KIT.Appearance"), Description("Die Fenstergröße, für die der Inhaltsbereich ausgelegt ist.")]
        public Size OptimizedResolution
        {
            get { return _OptimizedResolution; }
            set { _OptimizedResolution = value; }
        }

        [Category("KIT.Appearance"), Description("Höhe der Menüleiste.")]
        public int MenuStripHeight
        {
            get { return _MenuStripHeight; }
            set { _MenuStripHeight = value; }
        }

        [Category("KIT.Appearance"), Description("Höhe der Statusleiste.")]
        public int StatusBarHeight
        {
            get { return _StatusBarHeight; }
            set { _StatusBarHeight = value; }
        }

        [Category("KIT.Appearance"), Description("Text des Menüs, das die Seiten des Fensters auflistet.")]
        public string TabPagesMainMenuText
        {
            get { return _TabPagesMainMenuText; }
            set
            {
                _TabPagesMainMenuText = value;
                if (TabPagesMenu != null)
                    TabPagesMenu.Text = value;
            }
        }

        /// <summary>Höhe eines Knopfes der Knopfleiste.</summary>
        protected int ChildHeight => _ChildHeight;

        /// <summary>Abstand zwischen zwei Knöpfen der Knopfleiste.</summary>
        protected int ChildDist => _ChildDist;

        /// <summary>Abstand für eine Lücke (null-Eintrag) in der Knopfleiste.</summary>
        protected int ChildNullDist => _ChildNullDist;

        /// <summary>Die Knopfleiste wird in der Farbe des Plugins gezeichnet.</summary>
        protected bool ButtonBarWithPluginColor
        {
            get { return _ButtonBarWithPluginColor; }
            set { _ButtonBarWithPluginColor = value; }
        }

        /// <summary>Der Besitzer der Druckeinstellungen (Erzeugungs-Id des Druck-Plugins).</summary>
        protected string PrintOwner
        {
            get { return _PrintOwner; }
            set { _PrintOwner = value ?? string.Empty; }
        }

        /// <summary>
        /// Der Fenstertitel: "Titel: Untertitel", ohne leeren Untertitel.
        /// </summary>
        protected string MainTitle
        {
            get
            {
                string Title = PluginTitle;
                if (PluginSubTitle.Length > 0)
                    Title = Title + ": " + PluginSubTitle;
                return Title;
            }
        }

        #endregion

        #region Menüeinträge

        /// <summary>
        /// Ein Menüeintrag, der den Befehl ausführt und dessen Text, Bild und Zustand zeigt.
        /// </summary>
        protected OKToolStripMenuItem CreateMenuItem(KryptonCommand Command, string MenuName)
        {
            OKToolStripMenuItem Item = new OKToolStripMenuItem();
            Item.OKCommand = Command as OKCommand;
            Item.Name = MenuName + (Command?.Text ?? string.Empty);
            if (Item.OKCommand == null && Command != null)
            {
                Item.Text = Command.Text;
                Item.Click += (sender, e) => Command.PerformExecute();
            }
            return Item;
        }

        /// <summary>
        /// Ein Menüeintrag MenuName mit Text, dessen Klick Click ruft; Tag (z.B. die Nummer der
        /// Detailseite) liest der Handler aus dem Eintrag.
        /// </summary>
        protected OKToolStripMenuItem CreateMenuItem(string MenuName, string Text, EventHandler Click, int Tag)
        {
            OKToolStripMenuItem Item = new OKToolStripMenuItem();
            Item.Name = MenuName + Text;
            Item.Text = Text;
            Item.Tag = Tag;
            Item.Click += Click;
            return Item;
        }

        /// <summary>Öffnet das Plugin CreationID für den Datensatz EditKey; das Ergebnis wie bei CmdNewEditRemote_FromGrid.</summary>
        protected int EditRemote_FromPKey<TableType>(TypedTableTypedKey<TableType, int> EditKey, string CreationID, CallMode Mode) where TableType : AnyTable, new()
        {
            return CmdNewEditRemote_FromGrid<TableType>(EditKey, CreationID, Mode, null, null, null, out KitDialogResult DialogResult);
        }

        protected ToolStripSeparator CreateMenuSeparator(int Number)
        {
            return CreateMenuSeparator(Number.ToString());
        }

        protected ToolStripSeparator CreateMenuSeparator(string Name)
        {
            return new ToolStripSeparator { Name = "Sep" + Name };
        }

        /// <summary>
        /// Je Seite des Navigators ein Eintrag im Menü "TabPages"; Tag ist der Index der Seite.
        /// </summary>
        protected void CreateAndAttachTabMenuEntries(KryptonNavigator Navigator, EventHandler OnClick)
        {
            TabPagesMenu.DropDownItems.Clear();
            for (int i = 0; i < Navigator.Pages.Count; i++)
            {
                KryptonPage Page = Navigator.Pages[i];
                OKToolStripMenuItem Item = new OKToolStripMenuItem();
                Item.Name = "TabPage" + Page.Name;
                Item.Text = Page.Text;
                Item.Tag = i;
                Item.Enabled = Page.Enabled;
                Item.Click += OnClick;
                TabPagesMenu.DropDownItems.Add(Item);
            }
        }

        #endregion

        #region Standard-Befehle

        protected virtual void CmdOK_Execute(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        protected virtual void CmdCancel_Execute(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected virtual void CmdClose_Execute(object sender, EventArgs e)
        {
            Close();
        }

        protected void ClosePlugin(object sender, EventArgs e)
        {
            CmdClose_Execute(sender, e);
        }

        /// <summary>
        /// Öffnet die Grundeinstellungen dieses Plugins (Konfiguration "Grundeinstellung+...").
        /// </summary>
        protected virtual void OpenSettingsPluign(object sender, EventArgs e)
        {
            if (PluginInit == null)
                return;
            OpenPluginModal($"{PluginInit.CompanyId}.{PluginInit.PluginId}.Grundeinstellung+{ConfigIdF}");
        }

        /// <summary>
        /// Zeigt die Hilfe zum Fenster (Kontexthilfe des Frameworks).
        /// </summary>
        protected virtual void ShowHandbuch(object sender, EventArgs e)
        {
            KitCallBack("KIT.ContextHelpShowing");
        }

        protected virtual void About(object sender, EventArgs e)
        {
            var Name = GetType().Assembly.GetName();
            MessageBox.Show(this,
                $"{PluginTitle}{Environment.NewLine}{Environment.NewLine}Programm: {IxvoTia.Wo5.Constants.Wo5Consts.PrgName_Full} {IxvoTia.Wo5.Constants.Wo5Consts.Version_Wo5}{Environment.NewLine}Modul: {Name.Name} {Name.Version}",
                "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        #endregion

        #region Drucken

        /// <summary>
        /// Führt einen Druckauftrag über den Einrichtungsdialog des Druckdienstes aus; gedruckt wird mit PerformPrintJob.
        /// </summary>
        protected virtual KitPrintJobResult HandlePrintJob(IPrintAdapter PA, PrintJob PJ, bool performPrint = true, PrintJob.Targets extra = PrintJob.Targets.None)
        {
            return IxvoTia.OfficeKit.Remoting.PluginInterfaceImplementations.PrintHandling.HandlePrintJob(PA, PJ, performPrint, PerformPrintJob);
        }

        protected virtual KitPrintJobResult PerformPrintJob(IPrintAdapter PA, PrintJob PJ, SimmoTech.Utils.Data.FastSerializableDataSet Data)
        {
            return IxvoTia.OfficeKit.Remoting.PluginInterfaceImplementations.PrintHandling.PerformPrintJob(PA, PJ, Data, SendAsEmail);
        }

        /// <summary>Druckt Data als Liste über den Druckdienst; der Auftrag läuft über HandlePrintJob.</summary>
        protected KitPrintJobResult PrintList(string PrintOwner, string DisplayName, PrintJob.Targets Target, PrintJob.Types ProjectType, SimmoTech.Utils.Data.FastSerializableDataSet Data = null)
        {
            return IxvoTia.OfficeKit.Remoting.PluginInterfaceImplementations.PrintHandling.PrintList(Handle, PrintOwner, DisplayName, Target, ProjectType, Data, HandlePrintJob);
        }

        /// <summary>Vorbelegung "nur markierte Zeilen drucken": wenn im Grid mehr als eine Zeile markiert ist.</summary>
        protected bool Preset_PrintSelectedOnly(DataGridView Grid)
        {
            return Grid != null && Grid.SelectedRows.Count > 1;
        }

        /// <summary>
        /// Eine Kopie von Data, deren erste Tabelle nur Rows enthält, in deren Reihenfolge (z.B. Sortierung und Filter eines
        /// Grids). OtherTables: die übrigen Tabellen mitkopieren; sonst nur die Elternzeilen von Rows (z.B. die Vorgangsart, die
        /// der Stapeldruck der Vorgänge mit GetParentRow liest).
        /// </summary>
        protected SimmoTech.Utils.Data.FastSerializableDataSet GetSortedFilteredDataSet(SimmoTech.Utils.Data.FastSerializableDataSet Data, DataRow[] Rows, bool OtherTables = true)
        {
            var Result = (SimmoTech.Utils.Data.FastSerializableDataSet)Data.Clone();
            Result.EnforceConstraints = false;
            DataTable Main = Result.Tables[Rows.Length > 0 ? Rows[0].Table.TableName : Data.Tables[0].TableName];
            foreach (DataRow Row in Rows)
                Main.ImportRow(Row);
            if (OtherTables)
            {
                foreach (DataTable Table in Data.Tables)
                {
                    if (Table.TableName == Main.TableName)
                        continue;
                    foreach (DataRow Row in Table.Rows)
                        Result.Tables[Table.TableName].ImportRow(Row);
                }
            }
            else
            {
                foreach (DataRelation Relation in Main.ParentRelations)
                {
                    // Eine Beziehung der Tabelle auf sich selbst (die Vorgänge einer Historie untereinander) hat mehrere Eltern je Zeile; diese sind schon da.
                    if (Relation.ParentTable == Main)
                        continue;
                    var Parents = new HashSet<DataRow>();
                    foreach (DataRow Row in Rows)
                    {
                        DataRow Parent = Row.GetParentRow(Relation.RelationName);
                        if (Parent != null && Parents.Add(Parent))
                            Result.Tables[Relation.ParentTable.TableName].ImportRow(Parent);
                    }
                }
            }
            return Result;
        }

        /// <summary>Wie GetSortedFilteredDataSet(Data, Rows) für den DataSet, an den das Grid gebunden ist (eine Tabelle ohne DataSet, wie die
        /// der Umsatzlisten: ein DataSet mit ihrem Schema).</summary>
        protected SimmoTech.Utils.Data.FastSerializableDataSet GetSortedFilteredDataSet(DataGridView Grid, DataRow[] Rows)
        {
            DataTable Table = Rows.Length > 0 ? Rows[0].Table : DataTableInBindingSourceTools.GetAttachedDataTable((BindingSource)Grid.DataSource);
            var Data = (SimmoTech.Utils.Data.FastSerializableDataSet)Table.DataSet;
            if (Data == null)
            {
                Data = new SimmoTech.Utils.Data.FastSerializableDataSet();
                Data.Tables.Add(Table.Clone());
            }
            return GetSortedFilteredDataSet(Data, Rows);
        }

        /// <summary>
        /// Baut das Menü der Druck-Schaltfläche aus den Drucktypen dieses Fensters (CallType_PrintSend "&lt;Fenster&gt;_...");
        /// ein Eintrag ruft CmdPrint_Execute mit dem Drucktyp im Tag. Ein Fenster ohne eigene Drucktypen (Kassenbuch, Inventurliste)
        /// druckt seinen Datensatz: drucken, als PDF, in EXCEL (Print_Main_Distinct...).
        /// </summary>
        protected void CreatePrintContextMenuItems()
        {
            // Der Schalter zeigt seine KitContextMenuItems (eine zugewiesene KryptonContextMenu verwirft OKSplitButton).
            var Items = OkButtonPrintSplit.KitContextMenuItems;
            Items.Items.Clear();
            string Prefix = GetType().Name + "_";
            foreach (CallType_PrintSend Type in Enum.GetValues(typeof(CallType_PrintSend)))
            {
                string Name = Type.ToString();
                if (!Name.StartsWith(Prefix))
                    continue;
                var Item = new KryptonContextMenuItem(Name.Substring(Prefix.Length).Replace('_', ' ')) { Tag = Type };
                Item.Click += CmdPrint_Execute;
                Items.Items.Add(Item);
            }
            if (Items.Items.Count == 0)
                AddPrintItems(Items, Tuple.Create("drucken", CallType_PrintSend.Print_Main_Distinct), Tuple.Create("als PDF abspeichern", CallType_PrintSend.Print_Main_DistinctAsPDF), Tuple.Create("in EXCEL Datei abspeichern", CallType_PrintSend.Print_Main_DistinctAsEXCEL));
        }

        /// <summary>Das Druckmenü der Verwaltungsfenster: Liste der Hauptansicht als Druck, PDF und Excel.</summary>
        protected void CreateCMI_MasterPrint()
        {
            var Items = OkButtonPrintSplit.KitContextMenuItems;
            Items.Items.Clear();
            AddPrintItems(Items, Tuple.Create("Liste drucken", CallType_PrintSend.Print_Main_List), Tuple.Create("Liste als PDF", CallType_PrintSend.Print_Main_ListAsPDF), Tuple.Create("Liste als Excel", CallType_PrintSend.Print_Main_ListAsEXCEL));
        }

        /// <summary>Je (Text, Drucktyp) ein Eintrag, der CmdPrint_Execute mit dem Drucktyp im Tag ruft.</summary>
        private void AddPrintItems(KryptonContextMenuItems Items, params Tuple<string, CallType_PrintSend>[] Entries)
        {
            foreach (var Entry in Entries)
            {
                var Item = new KryptonContextMenuItem(Entry.Item1) { Tag = Entry.Item2 };
                Item.Click += CmdPrint_Execute;
                Items.Items.Add(Item);
            }
        }

        /// <summary>Versendet die Ausgabe eines Druckauftrags (PDF) als Anhänge einer E-Mail.</summary>
        protected virtual void SendAsEmail(Dictionary<string, byte[]> Attachments)
        {
            throw new NotSupportedException("E-Mail-Versand wird von diesem Fenster nicht unterstützt.");
        }

        #endregion

        #region Datensätze

        /// <summary>
        /// Der Primärschlüssel der aktuellen Zeile des Grids; null ohne aktuelle Zeile oder Schlüssel.
        /// </summary>
        public static TypedTableTypedKey<TableType, int> GetPrimaryKeyOfCurrentRow<TableType>(OKGrid DGV) where TableType : AnyTable, new()
        {
            DataRow Row = DGV?.CurrentRow.GetDataRow();
            if (Row == null || Row.RowState == DataRowState.Deleted || Row.RowState == DataRowState.Detached)
                return null;
            string KeyName = new TableType().PrimaryKey;
            DataColumn KeyColumn = Row.Table.Columns.Contains(KeyName) ? Row.Table.Columns[KeyName] : DbManager.EnsurePrimaryKey(Row.Table, false)[0];
            object Value = Row[KeyColumn];
            if (Value == null || Value == DBNull.Value)
                return null;
            return new TypedTableTypedKey<TableType, int>(Convert.ToInt32(Value));
        }


        /// <summary>
        /// Öffnet das Plugin CreationID modal zum Anlegen (leer, nach Vorlage, als Kopie) oder
        /// Bearbeiten des Datensatzes EditKey. Die Parameter des Plugins sind: Schlüssel (beim
        /// leeren Anlegen null), Rückmeldung der Id, RelatedID (nur wenn gegeben), Presets. Das Ergebnis ist die Id,
        /// die das Plugin zuletzt meldet (0 ohne Meldung, -1 während schon ein Plugin offen ist);
        /// mit Selector wird die Zeile dieser Id im Grid gewählt.
        /// </summary>
        protected int CmdNewEditRemote_FromGrid<TableType>(TypedTableTypedKey<TableType, int> EditKey, string CreationID, CallMode Mode, DataTableInBindingSourceTools.CurrentRowSelector Selector, TableKey RelatedID, Dictionary<string, string> Presets, out KitDialogResult DialogResult) where TableType : AnyTable, new()
        {
            DialogResult = KitDialogResult.None;
            bool NeedsKey = Mode == CallMode.TemplateNew_NoResult || Mode == CallMode.TemplateNew_ResultingId
                || Mode == CallMode.FromExistingNew_NoResult || Mode == CallMode.FromExistingNew_ResultingId
                || Mode == CallMode.Edit_NoResult;
            // Nach der Vorlage entsteht ein Datensatz auch ohne gewählte Zeile (in einer leeren Liste).
            if (NeedsKey && EditKey == null && Mode != CallMode.TemplateNew_NoResult && Mode != CallMode.TemplateNew_ResultingId)
            {
                MessageBox.Show("Es ist kein Datensatz ausgewählt.", PluginTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return 0;
            }
            if (ModalPluginOpened)
                return -1;
            ModalPluginOpened = true;
            try
            {
                int ID = 0;
                using (var resultMessages = new CallbackMessages<TypedTableTypedKey<TableType, int>>(this, (sender, Message) =>
                {
                    ID = Message.TypedKey;
                    if (Selector != null)
                        Selector.SelectCurrentRowByKey(ID);
                }))
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // Ohne Bezug nimmt das Plugin (Schlüssel, Rückmeldung, Presets); mit Bezug den Konstruktor mit RelatedID davor.
                    object Key = NeedsKey || Mode == CallMode.Remoting_NoResult ? EditKey : null;
                    object[] PluginParams = RelatedID == null ? new object[] { Key, resultMessages, Presets } : new object[] { Key, resultMessages, RelatedID, Presets };
                    ILocalLoader loader = Loader.GetLocalLoader();
                    if (Mode == CallMode.Remoting_NoResult)
                    {
                        IPlugin plugin = loader.CreatePluginInstance(CreationID, PluginParams);
                        if (plugin is IDisposable)
                        {
                            using (plugin as IDisposable)
                            using (PluginContainer<IPrintRemoter> container = new PluginContainer<IPrintRemoter>((MarshalByRefObject)plugin))
                            {
                                container.Plugin.InvokeRemotePrinting(this.Handle, true, null);
                            }
                        }
                    }
                    else
                    {
                        IPlugin created = loader.CreatePluginInstance(CreationID, PluginParams);
                        // Zum Bearbeiten nimmt manches Plugin nur den Schlüssel (die gefilterte Offene-Posten-Liste): dann ohne Rückmeldung.
                        if (created == null && Mode == CallMode.Edit_NoResult)
                            created = loader.CreatePluginInstance(CreationID, Key);
                        using (PluginContainer<IModalUIPlugin> pluginContainer = new PluginContainer<IModalUIPlugin>((MarshalByRefObject)created))
                        {
                            if (pluginContainer.Plugin == null)
                                return 0;
                            DialogResult = pluginContainer.Plugin.OpenModal();
                        }
                    }
                    Cursor.Current = Cursors.Default;
                    return ID;
                }
            }
            finally
            {
                ModalPluginOpened = false;
            }
        }


        /// <summary>
        /// Löscht die markierten Zeilen des Grids (ohne Markierung die aktuelle) nach Rückfrage.
        /// Filter kann die Zeilen vorher prüfen und ändern (false: nichts löschen). Das Löschen
        /// selbst läuft unter Lock zwischen BeforeDelete und AfterDelete; SuccessAction erhält dort die
        /// gelöschten Zeilen je Tabelle, FinallyAction läuft in jedem Fall zuletzt.
        /// </summary>
        protected bool Verwaltung_Delete(IDataBaseManager Manager, OKGrid DGV, object Lock, string AdditionalAskDeletionText, AnyTable.DeleteHandler DeleteHandler,
            Action BeforeDelete, Action AfterDelete, Action FinallyAction, Action<Dictionary<string, List<DataRow>>> SuccessAction, Func<RowArrayBox, bool> Filter)
        {
            try
            {
                List<DataRow> Selected = new List<DataRow>();
                if (DGV != null)
                {
                    foreach (DataGridViewRow GridRow in DGV.SelectedRows)
                    {
                        DataRow Row = GridRow.GetDataRow();
                        if (Row != null && !Selected.Contains(Row))
                            Selected.Add(Row);
                    }
                    if (Selected.Count == 0 && DGV.CurrentRow != null && DGV.CurrentRow.GetDataRow() != null)
                        Selected.Add(DGV.CurrentRow.GetDataRow());
                }
                if (Selected.Count == 0)
                {
                    MessageBox.Show(this, "Bitte wählen Sie zuerst die Datensätze aus, die gelöscht werden sollen.", "Löschen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }

                RowArrayBox Box = Selected.ToArray();
                if (Filter != null && !Filter(Box))
                    return false;
                if (Box.Rows == null || Box.Rows.Length == 0)
                    return false;

                string Question = Box.Rows.Length == 1
                    ? "Soll der ausgewählte Datensatz gelöscht werden?"
                    : $"Sollen die {Box.Rows.Length} ausgewählten Datensätze gelöscht werden?";
                if (!string.IsNullOrEmpty(AdditionalAskDeletionText))
                    Question = Question + Environment.NewLine + Environment.NewLine + AdditionalAskDeletionText;
                if (MessageBox.Show(this, Question, "Löschen", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    return false;

                var DeletedRows = new Dictionary<string, List<DataRow>>();
                bool Deleted;
                Cursor.Current = Cursors.WaitCursor;
                lock (Lock ?? new object())
                {
                    BeforeDelete?.Invoke();
                    AnyTable.CleanUpUsedDataSetHandler CleanUp = null;
                    try
                    {
                        Deleted = DeleteHandler(Manager ?? ObjectBag.DataBaseManager, Box.Rows, false, DeletedRows, out CleanUp);
                        // Die gelöschten Zeilen tragen ihre Werte nur bis CleanUp (es nimmt sie aus ihren Tabellen).
                        if (Deleted)
                            SuccessAction?.Invoke(DeletedRows);
                    }
                    finally
                    {
                        CleanUp?.Invoke();
                        AfterDelete?.Invoke();
                        Cursor.Current = Cursors.Default;
                    }
                }

                if (!Deleted)
                    MessageBox.Show(this, "Die Datensätze konnten nicht (vollständig) gelöscht werden.", "Löschen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return Deleted;
            }
            finally
            {
                FinallyAction?.Invoke();
            }
        }

        #endregion

        #region Anordnung

        private void Wo5MainWindow_Layout(object sender, LayoutEventArgs e)
        {
            if (e.AffectedControl == this)
                AdjustLayout();
        }

        /// <summary>
        /// Menüleiste oben, Statusleiste unten, dazwischen der Kopf mit Inhalt und Knopfleiste.
        /// </summary>
        private void AdjustLayout()
        {
            SuspendLayout();
            try
            {
                int Width = ClientSize.Width;
                OkPanelMenuStrip.SetBounds(0, 0, Width, _MenuStripHeight);
                MenuStripMain.SetBounds(0, 0, Width, _MenuStripHeight);
                AdjustOkHeaderGroupMain();
            }
            finally
            {
                ResumeLayout(false);
            }
        }

        /// <summary>
        /// Der Inhaltsbereich unter der Menüleiste: mit Rand eingerückt; bei fester Größe so groß wie bei der optimalen
        /// Auflösung und mittig, der Platz darüber hinaus ist der Rand. Ein Fenster der optimalen Auflösung füllt der Inhalt
        /// also ganz, wie die Masken im Designer liegen (Kopf 1008 x 682 unter der Menüleiste, Statusleiste bis unten); mit
        /// Rand fehlten ihnen rechts und unten 20 Punkte (abgeschnittene Gruppen im Briefpapier und im Wörterbuch).
        /// </summary>
        private void AdjustOkHeaderGroupMain()
        {
            int Border = ContentAreaBorders ? _ChildNullDist : 0;
            System.Drawing.Rectangle Area = new System.Drawing.Rectangle(0, _MenuStripHeight, ClientSize.Width, Math.Max(0, ClientSize.Height - _MenuStripHeight));
            if (!ContentAreaFixedSize)
                Area.Inflate(-Border, -Border);
            Area.Width = Math.Max(0, Area.Width);
            Area.Height = Math.Max(0, Area.Height);
            if (ContentAreaFixedSize)
            {
                Size Optimized = new Size(_OptimizedResolution.Width - (Size.Width - ClientSize.Width), _OptimizedResolution.Height - (Size.Height - ClientSize.Height) - _MenuStripHeight);
                if (Area.Width > Optimized.Width)
                    Area = new System.Drawing.Rectangle(Area.X + (Area.Width - Optimized.Width) / 2, Area.Y, Optimized.Width, Area.Height);
                if (Area.Height > Optimized.Height)
                    Area = new System.Drawing.Rectangle(Area.X, Area.Y + (Area.Height - Optimized.Height) / 2, Area.Width, Optimized.Height);
            }
            int StatusHeight = Math.Min(_StatusBarHeight, Area.Height);
            OkHeaderGroupMain.SetBounds(Area.X, Area.Y, Area.Width, Math.Max(0, Area.Height - StatusHeight));
            Wo5StatusBarMain.SetBounds(Area.X, Area.Bottom - StatusHeight, Area.Width, StatusHeight);
            OkPanelButtonBar.Width = _ButtonBarWidth;
        }

        #endregion
    }
}
