/*
 * Drives an open-items master grid with detail controls for the order note, the customer note and
 * the customer rating. The constructor lays out the three grids, fixes the booking-date column
 * type, presets the booking date to today and attaches the UI event handlers. After the base class
 * loads the "Offeneposten" data set, FinishInitDefault builds binding sources from the main grid's
 * data source, binds the detail controls and re-attaches dirty tracking.
 * UnbindForReninitialization tears the same bindings and handlers down before a reload. Moving the
 * main grid's current row repositions the customer source by person ID. Edits go through one
 * shared Parse handler, which writes only changed values and stamps a change time.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using IxvoTia.Wo5.Buchhaltung.Properties;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.GUIBase;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Plugin;
using static IxvoTia.OfficeKit.Plugin.DbManager;
using IxvoTia.OfficeKit.Remoting;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Krypton.Navigator;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.GUITools;
using IxvoTia.GUITools.ImportFramework;

using MenuCategorys = IxvoTia.Wo5.Constants.MenuCategorys;
using IxvoTia.OfficeKit.Data;

namespace IxvoTia.Wo5.Buchhaltung
{
    [MenuListedPluginExt("KIT", "OffenePosten", "Allgemein", "Offene Posten", "", "Verwalten Sie die offenen Posten und Mahnungsvorgänge.", "#1AE20E", MenuCategorys.Buchhaltung, "Offene Posten und Mahnungsverlauf (verwalten)", "KIT2.0000", StandardScopes.Buchhaltung, IxvoTia.OfficeKit.UserAccessRights.Right.Edit, "", false)]
    [GUIPlugin("KIT", "OffenePosten", "Bearbeiten+Gefiltert", "Offener Posten", "", "Bearbeiten Sie die noch nicht gebuchte Rechnung.", "#1AE20E")]
    public sealed partial class OffenePostenVerwaltung : Wo5MasterDetailFiltered, IBankauszugGridAccess
    {
        /// <summary>
        /// Assigned only by the constructor that takes a key, where it restricts the grid to one
        /// Vorgang; with the parameterless constructor it stays null.
        /// </summary>
        SqlConditionObject<bool> FilterCondition;

        #region contextmenu infrastructure
        ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();

        #endregion

        #region constants & readonly fields

        const string PageDetailOffenePosten_Name = "PageDetailOffenePosten";
        const string PageDetailAutomatischBuchen_Name = "PageDetailAutomatischBuchen";

        const string PrintCategory_OffenePosten = "OffenePosten";
        const string PrintCategory_Zahlungserinnerung = "ZAErinnerung";
        const string PrintCategory_ErsteMahnung = "ErsteMahnung";
        const string PrintCategory_ZweiteMahnung = "ZweiteMahnung";
        const string PrintCategory_DritteMahnung = "DritteMahnung";

        // Achtung!
        // Den Wert dieser Konstanten auf keinen Fall verändern!!!!!!!!!!!!!
        const string PrintDisplay_OffenePosten = "Offene Posten";
        const string PrintDisplay_Zahlungserinnerung = "Zahlungserinnerung";
        const string PrintDisplay_ErsteMahnung = "Erste Mahnung";
        const string PrintDisplay_ZweiteMahnung = "Zweite Mahnung";
        const string PrintDisplay_DritteMahnung = "Dritte Mahnung";

        /// <summary>
        /// Key column that the keyed constructor compares against the passed key.
        /// </summary>
        const string FieldName_VorgangID = "VorgangID";
        const string FieldName_Mahnstufe_FixedChoiceID = "_v_fs_Mahnstufe_FixedChoiceID";
        const string FieldName_ActualDueDate = "_v_fs_Aktuelle Fälligkeit";

        /// <summary>
        /// Only this key starts the binding setup in FinishInitDefault and the teardown in
        /// UnbindForReninitialization. The comparison is an ordinal, case-sensitive string
        /// equality, so the casing must match the key the data set is loaded under.
        /// </summary>
        const string DataSetKey_OffenePosten = "Offeneposten";
        const string DataSetKey_Mahnen = "Mahnen";

        const string DataSet_OffenePostenMain = "TVorgang";
        /// <summary>
        /// Serves both as the DataMember of the note binding source and as the relation name passed
        /// to GetChildRows, so both uses depend on this one relation name.
        /// </summary>
        const string DataSet_VorgangBemerkung = "TVorgang_TVorgangBemerkung";
        const string DataSet_Mahnungsverlauf = "TVorgang_TVorgangMahnung";

        const string Page_OffenePosten = "offene Posten";

        const string TableName_Vorgang = "TVorgang";

        const string CalcSourceColumnName = "Zahlungsbetrag";
        #endregion

        #region variables
        PluginColorStyle PCS;

        bool IsRefreshing, Helper;

        /// <summary>
        /// The three bindings are kept in fields so that a later rebuild or unbind can remove
        /// exactly these instances from the controls and detach their Parse handlers.
        /// </summary>
        Binding KundeBemerkung;
        Binding KundeBewertung;
        Binding AuftragBemerkung;

        /// <summary>
        /// Both sources are created once and reused; each reinitialization only reassigns their
        /// DataSource and DataMember.
        /// </summary>
        OKBindingSource BSKundeZusaetze, BSRechnungZusaetze;

        /// <summary>
        /// Reset to null when the "Offeneposten" data set is unbound for reinitialization.
        /// </summary>
        DataRelation Relation_Mahnstufe;
        DataColumn Col_Mahnstufe, Col_LastDueDate;

        IImportHelper BankauszugImportHelper;


        bool _lastOnAutomatischBuchenPage;
        System.Drawing.Point _DGVDetailAutomatischBuchen_lastCurrentCellAddress;

        StringBuilder sB = new StringBuilder();
        StringBuilder sBTemp = new StringBuilder();

        DataGridViewCellStyle _MatchStyle_FullMatch;
        DataGridViewCellStyle _MatchStyle_LikelyMatch;
        DataGridViewCellStyle _MatchStyle_MultiMatch;
        DataGridViewCellStyle _MatchStyle_AmbigiousMatch;
        DataGridViewCellStyle _MatchStyle_ErrorMatch;

        bool CreateMahndetails;
        bool PrintCopyOfMahnDetail;
        Local_CallType_OffenePostenMahnen PrintContext;
        LITERAL<int> AktVorgangID;
        SqlConditionObject<bool> AktVorgangID_Gleich_VorgangID;
        SqlConditionObject<bool> Mahnung_Condition;
        ISession _SessionMahnung;

        bool isDisposing;
        string sRechnungCondition;
        string sGutschriftCondition;

        int localSplitContainerMasterDetailMinSplitterDistance = 140;
        object PrintLock = new object();
        int wantedMahnstufe = -1;
        #endregion

        #region controls
        IContainer components;
        OKGrid DGVMainOffenePosten;
        OKNavigator OkNavigatorDetail;
        OKRichTextBox RtfDetailKorrespondenz;
        OKHeader HDetailKorrespondenz;
        TableLayoutPanel LPDetailDetailinformationen;
        OKHeader HDetailDetailBemAuftrag;
        OKTextbox TxtDetailDetailBemAuftrag;
        OKPanel PanelFuss;
        Label LblSumZahlungsbetraege;
        OKTextboxLight SumZahlungsbetraege;
        Label LblDatumKontoauszug;
        OKDateBox DatumBuchung;
        OKTextbox TxtDetailDetailBemKunde;
        OKHeader HDetailDetailBemKunde;
        OKSplitButton OkButtonMahnenSplit;
        OKCommand cmdMahnenSplit;
        OKCombobox Bewertung;
        OKGroup GPDetailMahnungsverlauf;
        OKGrid DGVDetailMahnungsverlauf;
        OKGroup OkDetailButtonBar;
        Label BtnDetailsInfo;
        OKButton BtnDeleteDetail;
        OKCommand CmdDeleteDetail;
        OKButton BtnNewDetail;
        OKCommand CmdNewDetail;
        OKContextMenu ContextMenuDetail;
        OKPage PageDetailOffenePosten;
        Label LblSumGesamtbetraege;
        OKTextboxLight SumGesamtbetraege;
        KryptonDataGridViewCheckBoxColumn GebuchtColumn;
        OKDateColumn GebuchtDatumColumn;
        OKButton BtnPrintDetail;
        OKCommand CmdPrintDetail;
        OKCommand CmdPdfDetail;
        KryptonPage PageDetailAutomatischBuchen;
        TableLayoutPanel LPDetailAutomatischBuchen;
        OKPanel PanelDetailAutomatischBuchenBtn;
        OKButton BtnBankauszugZuordnen;
        OKButton BtnBankauszugEinlesen;
        OKPanel PanelDetailAutomatischBuchenDGV;
        OKGrid DGVDetailAutomatischBuchen;
        #endregion

        #region ctor&dtor
        public OffenePostenVerwaltung()
        {
            // Layout stays suspended while the designer code runs and the DPI scaling is set, so
            // the layout pass happens after both. ResumeLayout(false) does not force an immediate
            // layout.
            SuspendLayout();
            this.InitializeComponent();
            // 96 DPI is the design baseline; with AutoScaleMode.Dpi the form scales by the ratio
            // of the screen DPI to this value.
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            ResumeLayout(false);

            //Set Datatypes
            if (this.GebuchtDatumColumn.ValueType != typeof(DateTime))
            {
                // The column and its cell template both get DateTime, because new cells are cloned
                // from the template and would otherwise keep the template's type.
                this.GebuchtDatumColumn.ValueType = typeof(DateTime);
            }
            if (this.GebuchtDatumColumn.CellTemplate.ValueType != typeof(DateTime))
            {
                this.GebuchtDatumColumn.CellTemplate.ValueType = typeof(DateTime);
            }

            // The booking date for a statement starts at today and can be changed by the user.
            DatumBuchung.Date = DateTime.Today;

            #region Info-Events etc.
            this.AttachContextInfos();
            #endregion

            // ==========================================================================

            #region Vorgänge
            base.SetGridLayout(this.DGVMainOffenePosten, GridAppearance.MasterEditable);
            // The master grid is editable in its cells, but users cannot add or delete rows there;
            // whole rows are selected.
            this.DGVMainOffenePosten.AllowUserToAddRows = false;
            this.DGVMainOffenePosten.AllowUserToDeleteRows = false;
            this.DGVMainOffenePosten.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.DGVMainOffenePosten.ShowRowErrors = false;
            #endregion

            #region Mahnungsverlauf
            base.SetGridLayout(this.DGVDetailMahnungsverlauf, GridAppearance.DetailReadOnly);
            // Row headers are shown on this read-only detail grid, which the layout preset alone
            // does not do.
            this.DGVDetailMahnungsverlauf.RowHeadersVisible = true;
            #endregion

            #region Automatisch Buchen
            base.SetGridLayout(this.DGVDetailAutomatischBuchen, GridAppearance.DetailReadOnly);
            this.DGVDetailAutomatischBuchen.RowHeadersVisible = true;
            #endregion

            // ==========================================================================

            #region Events
            OkNavigatorDetail.SelectedPageChanged += new EventHandler(OkNavigatorDetail_SelectedPageChanged);
            #endregion

            // ==========================================================================

            #region GUI-Gestaltung
            // Set special panel style infos =>  new infos;
            GUIHelpers.SetInputControlInfoStyle(SumZahlungsbetraege, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            // Both sum boxes get the info colours so they read as computed values rather than as
            // input.
            GUIHelpers.SetInputControlInfoStyle(SumGesamtbetraege, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);

            // Layout anpassen
            this.AdjustLayout();
            #endregion

            // ==========================================================================

            #region andere Events
            OkNavigatorContent.Selecting += new EventHandler<KryptonPageCancelEventArgs>(OkNavigatorContent_Selecting);
            OkButtonPrintSplit.GotFocus += new EventHandler(OkButtonPrintSplit_GotFocus);
            OkButtonMahnenSplit.GotFocus += new EventHandler(OkButtonMahnenSplit_GotFocus);

            // Deletions in the reminder history grid go through this handler, which can cancel
            // them.
            DGVDetailMahnungsverlauf.UserDeletingRow += new DataGridViewRowCancelEventHandler(DGVDetailMahnungsverlauf_UserDeletingRow);

            this.DGVMainOffenePosten.MouseDown += new MouseEventHandler(DGVMainOffenePosten_MouseDown);


            // Print, delete and new on the detail bar are routed through commands rather than
            // button clicks.
            CmdPrintDetail.Execute += new EventHandler(CmdPrintDetail_Execute);
            CmdDeleteDetail.Execute += new EventHandler(CmdDeleteDetail_Execute);
            CmdNewDetail.Execute += new EventHandler(CmdNewDetail_Execute);


            // Bank-statement import and matching run from the automatic-booking page; the
            // cell-change and tooltip handlers serve that page's grid.
            BtnBankauszugEinlesen.Click += new EventHandler(BtnBankauszugEinlesen_Click);
            BtnBankauszugZuordnen.Click += new EventHandler(BtnBankauszugZuordnen_Click);
            DGVDetailAutomatischBuchen.CurrentCellChanged += new EventHandler(DGVDetailAutomatischBuchen_CurrentCellChanged);
            DGVDetailAutomatischBuchen.CellToolTipTextNeeded += new DataGridViewCellToolTipTextNeededEventHandler(DGVDetailAutomatischBuchen_CellToolTipTextNeeded);

            this.LblDatumKontoauszug.ForeColor = Wo5Colors.DescriptionLableForeColor;
            this.LblSumZahlungsbetraege.ForeColor = Wo5Colors.DescriptionLableForeColor;
            this.LblSumGesamtbetraege.ForeColor = Wo5Colors.DescriptionLableForeColor;
            this.BtnDetailsInfo.ForeColor = Wo5Colors.DescriptionLableForeColor;
            #endregion
        }

        /// <summary>
        /// Runs the full parameterless setup first and then sets a VorgangID equality filter. For
        /// example, a key of 4711 yields the condition VorgangID = 4711.
        /// </summary>
        public OffenePostenVerwaltung(TypedTableTypedKey<TVorgang, int> FilterKey) : this()
        {
            // Filter für Grid @ gefilterte Ansicht
            this.FilterCondition = new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>(TableVorgang, FieldName_VorgangID),
                new LITERAL<int>(FilterKey.TypedKey));
        }
        #endregion

        // ==========================================================================

        protected override void OnContextInformation(object sender, OKInfoEventArgs e)
        {
            base.OnContextInformation(sender, e);
        }

        // ==========================================================================
        #region initialization & disposing

        protected override bool FinishInitDefault(string DataSetKey, bool IsDataSetOnDemand)
        {
            // The base call runs first, so that the data set and the main grid's data source exist
            // before the detail bindings are built on them.
            bool result = base.FinishInitDefault(DataSetKey, IsDataSetOnDemand);

            // Any other data set key passes through to the dirty-tracking part only.
            if (DataSetKey == DataSetKey_OffenePosten)
            {
                #region Kunde- & Auftrag-Zusätze
                // Bindings from an earlier initialization are removed before new ones are created.
                // Any exception from a removal is swallowed so the rebuild still goes on.
                if (KundeBemerkung != null)
                {
                    try { this.TxtDetailDetailBemKunde.DataBindings.Remove(KundeBemerkung); }
                    catch { }
                }
                if (KundeBewertung != null)
                {
                    try { this.Bewertung.DataBindings.Remove(KundeBewertung); }
                    catch { }
                }
                if (AuftragBemerkung != null)
                {
                    try { this.TxtDetailDetailBemAuftrag.DataBindings.Remove(AuftragBemerkung); }
                    catch { }
                }

                // FDO-Bindings @ winformed... for/from/for Vorgang... 
                if (DGVMainOffenePosten.DataSource != null)
                {
                    // KundeBemerkung updaten...
                    ((BindingSource)DGVMainOffenePosten.DataSource).CurrentItemChanged -= OffenePostenDataSource_CurrentItemChanged;
                    ((BindingSource)DGVMainOffenePosten.DataSource).CurrentItemChanged += OffenePostenDataSource_CurrentItemChanged;

                    // Datasource-BM für Bemerkung @Vorgang holen ...
                    // The Bemerkung binding source follows the main grid through the
                    // "TVorgang_TVorgangBemerkung" relation, so it only shows notes of the
                    // current Vorgang. Beide über die Eigenschaften gesetzt: unter Mono meldet sich
                    // nur der DataSource-Setter beim Zeilenwechsel des Rasters an, der Konstruktor
                    // mit DataMember nicht (die Bemerkung bliebe beim ersten Vorgang).
                    if (BSRechnungZusaetze == null)
                    {
                        BSRechnungZusaetze = new OKBindingSource();
                    }
                    // DataSource is assigned before DataMember, so the relation name is resolved
                    // against the main grid's source.
                    BSRechnungZusaetze.DataSource = DGVMainOffenePosten.DataSource;
                    BSRechnungZusaetze.DataMember = DataSet_VorgangBemerkung;

                    // ... und Kundenzusätze initial holen
                    DataTable dtKunde = GetDataSet(DataSetKey).Tables["TPersonFremdZusaetze"];


                    if (BSKundeZusaetze == null)
                    {
                        BSKundeZusaetze = new OKBindingSource(dtKunde, null);
                    }
                    else
                    {
                        // A reused source is pointed at the freshly loaded table, and any
                        // DataMember is cleared so that it lists that table itself.
                        BSKundeZusaetze.DataSource = dtKunde;
                        if (BSKundeZusaetze.DataMember != null)
                        {
                            BSKundeZusaetze.DataMember = null;
                        }
                    }

                    // Lets the first keystroke into an empty order note create the note row; see
                    // TxtDetailDetailBemAuftrag_TextChanged.
                    TxtDetailDetailBemAuftrag.TextChanged -= TxtDetailDetailBemAuftrag_TextChanged;
                    TxtDetailDetailBemAuftrag.TextChanged += TxtDetailDetailBemAuftrag_TextChanged;


                    // Bindings binden :-)
                    AuftragBemerkung = new Binding("Text", BSRechnungZusaetze, "Bemerkung", false, DataSourceUpdateMode.OnValidation, String.Empty);
                    KundeBemerkung = new Binding("Text", BSKundeZusaetze, "Bemerkung", false, DataSourceUpdateMode.OnValidation, String.Empty);

                    // Get Typing-Values for PersonBewertung
                    TPersonBewertung_FixedChoice tDTPersonBewertung = new TPersonBewertung_FixedChoice();

                    // Set binding
                    Bewertung.DataSource = GetDataSet(DataSetKey).Tables[tDTPersonBewertung.Name];
                    Bewertung.DisplayMember = "Bezeichnung";
                    Bewertung.ValueMember = tDTPersonBewertung.PrimaryKey;

                    // The rating writes back on every selection change rather than on validation.
                    // A DBNull rating is shown as the value 1.
                    KundeBewertung = new Binding("SelectedValue", BSKundeZusaetze, tDTPersonBewertung.PrimaryKey, false, DataSourceUpdateMode.OnPropertyChanged, 1);

                    // for the TextBoxes...
                    this.TxtDetailDetailBemAuftrag.DataBindings.Add(AuftragBemerkung);
                    this.TxtDetailDetailBemKunde.DataBindings.Add(KundeBemerkung);

                    this.Bewertung.DataBindings.Add(KundeBewertung);

                    // All three bindings share one Parse handler, which finds its row and field
                    // through the sending Binding. Remove-then-add keeps a single attachment per
                    // binding.
                    AuftragBemerkung.Parse -= KundeBemerkung_Parse;
                    KundeBemerkung.Parse -= KundeBemerkung_Parse;
                    KundeBewertung.Parse -= KundeBemerkung_Parse;

                    AuftragBemerkung.Parse += KundeBemerkung_Parse;
                    KundeBemerkung.Parse += KundeBemerkung_Parse;
                    KundeBewertung.Parse += KundeBemerkung_Parse;

                    // Paired with UnbindCalculation on the same data source during teardown.
                    this.BindCalculation(DGVMainOffenePosten.DataSource);
                }
                #endregion
            }

            // Grid cell edits, both notes and the rating all mark the form dirty through
            // SetIsDirty. These handlers are attached for every data set key.
            this.DGVMainOffenePosten.CurrentCellDirtyStateChanged -= this.SetIsDirty;
            this.DGVMainOffenePosten.CurrentCellDirtyStateChanged += this.SetIsDirty;

            this.TxtDetailDetailBemAuftrag.TextChanged -= this.SetIsDirty;
            this.TxtDetailDetailBemAuftrag.TextChanged += this.SetIsDirty;
            this.TxtDetailDetailBemKunde.TextChanged -= this.SetIsDirty;
            this.TxtDetailDetailBemKunde.TextChanged += this.SetIsDirty;
            this.Bewertung.SelectedIndexChanged -= this.SetIsDirty;
            this.Bewertung.SelectedIndexChanged += this.SetIsDirty;

            #region Edit-Controls as valid and unchanged...
            // Building the bindings fires TextChanged and SelectedIndexChanged, which set IsDirty,
            // so the flag is cleared last to leave a freshly loaded form unchanged.
            base.IsDirty = false;
            #endregion


            return result;
        }

        private void TxtDetailDetailBemAuftrag_TextChanged(object sender, EventArgs e)
        {
            // The binding's source is the relation-filtered note source, so Count is 0 when the
            // current Vorgang has no note yet.
            OKBindingSource BSBem = (OKBindingSource)AuftragBemerkung.DataSource;
            if (BSBem.Count == 0)
            {
                // Die neue Zeile wird aktuell, die Bindung schreibt ihren leeren Wert ins Feld: der
                // getippte Text kommt zurück, die Einfügemarke an sein Ende.
                string getippt = TxtDetailDetailBemAuftrag.Text;
                ((DataView)BSBem.List).AddNew();
                TxtDetailDetailBemAuftrag.Text = getippt;
                TxtDetailDetailBemAuftrag.SelectionStart = getippt.Length;
            }

            // A list with rows but no current item has position -1. The first row is made current
            // so that Parse has a row to write into.
            if (BSBem.Position == -1)
            {
                BSBem.Position = 0;
            }
        }

        /// <summary>
        /// Shared Parse handler for the order note, the customer note and the customer rating. It
        /// writes the parsed value into the current row itself and stamps a change time, but only
        /// when the value really differs. Without the equality check, every validation would touch
        /// the row and mark it changed. Eine neue Zeile (vom ersten Buchstaben angelegt) wird immer
        /// übernommen: unter Mono schreiben die beim Neuaufbau entfernten Bindungen (Monos Binding
        /// hängt sich nicht von Validating ab) den Text vorher schon hinein.
        /// </summary>
        private void KundeBemerkung_Parse(object sender, ConvertEventArgs e)
        {
            // The sender is the Binding that is parsing, so one handler can serve all three bound
            // fields.
            Binding b = (Binding)sender;
            var bs = (OKBindingSource)b.DataSource;

            // but at last: if any change occurs, update the concerning data row :-)
            DataRowView drvz = (DataRowView)bs.Current;
            // Example: the note reads "abc" and the text box still holds "abc" on validation, so
            // nothing is written and the row keeps its state. A new row is written even when its
            // value already matches.
            if (drvz.IsNew || !object.Equals(drvz[b.BindingMemberInfo.BindingField], e.Value))
            {
                // BeginEdit and EndEdit bracket the value and the change time, so both are
                // committed to the row together.
                drvz.BeginEdit();
                drvz[b.BindingMemberInfo.BindingField] = e.Value;
                try
                {
                    drvz["TouchDate"] = DateTime.Now;
                }
                catch
                {
                    // Rows without a TouchDate column throw here (the note of the Vorgang, the
                    // customer additions). The change time then goes to the current Vorgang of the
                    // list, in its "Änderungsdatum" column. The customer additions are bound without
                    // a DataMember, so they have no parent row to reach it over.
                    DataRow PersonFremdZusaetze = ((DataRowView)((BindingSource)DGVMainOffenePosten.DataSource).Current).Row;
                    PersonFremdZusaetze[DataColumnParser.FindColumn("Änderungsdatum", PersonFremdZusaetze.Table)] = DateTime.Now;
                }
                drvz.EndEdit();
            }
        }

        /// <summary>
        /// Mirrors the setup in FinishInitDefault: each Parse handler is detached before its
        /// binding is removed, and then the main source's row-change handler is detached.
        /// </summary>
        protected override bool UnbindForReninitialization(string DataSetKey)
        {
            if (DataSetKey == DataSetKey_OffenePosten)
            {
                #region Kunde- & Auftrag-Zusätze
                if (KundeBemerkung != null)
                {
                    KundeBemerkung.Parse -= KundeBemerkung_Parse;

                    this.TxtDetailDetailBemKunde.DataBindings.Remove(KundeBemerkung);
                }
                if (KundeBewertung != null)
                {
                    KundeBewertung.Parse -= KundeBemerkung_Parse;
                    this.Bewertung.DataBindings.Remove(KundeBewertung);
                }
                if (AuftragBemerkung != null)
                {
                    AuftragBemerkung.Parse -= KundeBemerkung_Parse;
                    this.TxtDetailDetailBemAuftrag.DataBindings.Remove(AuftragBemerkung);
                }

                // FDO-Bindings @ winformed... for/from/for Vorgang... 
                if (DGVMainOffenePosten.DataSource != null)
                {
                    // KundenZusatz updaten...
                    ((BindingSource)DGVMainOffenePosten.DataSource).CurrentItemChanged -= OffenePostenDataSource_CurrentItemChanged;
                }
                #endregion

                // Mahnstufe-VorgangID-Relation...
                if (Relation_Mahnstufe != null || Col_Mahnstufe != null)
                {
                    Relation_Mahnstufe = null;
                    Col_Mahnstufe = null;
                }

                // Only the note-creation handler is removed here. The SetIsDirty handlers are
                // re-attached by remove-then-add on the next initialization, so they cannot pile
                // up.
                this.TxtDetailDetailBemAuftrag.TextChanged -= TxtDetailDetailBemAuftrag_TextChanged;

                UnbindCalculation(DGVMainOffenePosten.DataSource);
            }

            // The base teardown runs last, the reverse of FinishInitDefault, where the base call
            // comes first.
            return base.UnbindForReninitialization(DataSetKey);
        }

        private void OffenePostenDataSource_CurrentItemChanged(object sender, EventArgs e)
        {
            // The customer source is reached through the binding rather than the field, so the
            // source actually bound is the one repositioned.
            OKBindingSource b = KundeBemerkung.DataSource as OKBindingSource;

            if (b != null)
            {
                DataRowView drv = ((BindingSource)DGVMainOffenePosten.DataSource).Current as DataRowView;
                if (drv != null)
                {
                    // Repositioning and clearing text raise the events wired to SetIsDirty. The
                    // flag is saved here and restored below, so that moving between rows alone
                    // never marks the form dirty.
                    bool was = this.IsDirty;

                    // Copy a row select in navigator into a BS reposition
                    object value = drv.Row[DataColumnParser.FindColumn("Person(Fremd)", drv.Row.Table)];

                    // Find returns -1 when the customer has no additions row yet. The customer
                    // note and rating are then locked.
                    int pos = ((BindingSource)b).Find("PersonID", value);
                    // A position of -1 leaves the source with no current row, so the bound
                    // customer controls show no customer's values.
                    b.Position = pos;

                    TxtDetailDetailBemKunde.Enabled = pos >= 0;
                    Bewertung.Enabled = pos >= 0;

                    // Ohne Bemerkung zum Vorgang leert .NETs Bindung das Feld, Monos lässt den Text des vorigen stehen.
                    if (drv.Row.GetChildRows(DataSet_VorgangBemerkung).Length == 0)
                        TxtDetailDetailBemAuftrag.Text = String.Empty;

                    this.IsDirty = was;
                    return;
                }
            }
            ((BindingSource)b).Position = -1;
            this.TxtDetailDetailBemKunde.Enabled = false;
            this.Bewertung.Enabled = false;
        }


        /// <summary>
        /// Reloads the filtered data through the base class when a preselection is applied.
        /// </summary>
        private void OkPreselectBarMaster_ApplyPreselect(object sender, EventArgs e)
        {
            base.InitFilteredDataSetManager();
        }

        /// <summary>
        /// Sets the header text of the sort info provider to the name of the selected page.
        /// </summary>
        private void OkNavigatorContent_Selecting(object sender, KryptonPageCancelEventArgs e)
        {
            ((KitContextMenuProviderBase.ContextMenuProviderSetup)this.DGVMainOffenePosten.SortInfoProviders[0]).HeaderText = e.Item.Name;
        }
        #endregion

        /// <summary>
        /// Chooses the button bar by configuration: "Gefiltert" gets OK, Cancel and Print only,
        /// while any other configuration adds the sort and filter split buttons. Tab indexes follow
        /// the button order starting at 0.
        /// </summary>
        protected override void InitializeNavigation()
        {
            if (this.ConfigIdF == "Gefiltert")
            {
                base.InitializeNavigation(this.OkPanelButtonBar,
                        this.OkButtonOK,
                        this.OkButtonCancel,
                        null,
                        null,
                        this.OkButtonPrintSplit
                    );

                this.OkButtonOK.TabIndex = 0;
                this.OkButtonCancel.TabIndex = 1;
                this.OkButtonPrintSplit.TabIndex = 2;
            }
            else
            {
                // The null slots are positional parameters of the base method for buttons this
                // form does not use.
                base.InitializeNavigation(this.OkPanelButtonBar,
                        this.OkButtonOK,
                        this.OkButtonCancel,
                        null,
                        null,
                        this.OkButtonPrintSplit,
                        null,
                        this.OkButtonSortSplit,
                        this.OkButtonFilterSplit
                    );

                this.OkButtonOK.TabIndex = 0;
                this.OkButtonCancel.TabIndex = 1;
                this.OkButtonPrintSplit.TabIndex = 2;
                this.OkButtonSortSplit.TabIndex = 3;
                this.OkButtonFilterSplit.TabIndex = 4;
            }
        }
    }
}
