/*
 * Defines a cash-book editing window built on Wo5MaskOnlyInputWindow. It has a positions grid with
 * lookup columns for purpose, VAT and account, a read-only history grid, and info-styled bottom
 * boxes for the income, expense and VAT totals and the current balance. Every public and internal
 * constructor leads into the parameterless one, which builds the controls, styles the grids and
 * panels, and wires the lookup, date and balance events. The other overloads then store a template
 * ID, a new-ID callback, presets or a person key. The internal overload also marks the window
 * remote and initializes and loads it itself, and a change to the previous-month balance queues a
 * recalculation.
 */
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Remoting.Helpers;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.Wo5.Buchhaltung.Properties;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.GUITools.Controls.OKGridColumns;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using System.Text;
using System.Linq;
using System.IO.Compression;

namespace IxvoTia.Wo5.Buchhaltung
{
    public sealed partial class KassenbuchDiskret : Wo5MaskOnlyInputWindow
    {
        /// <summary>
        /// Starts false and is set true only by the internal constructor, which initializes and
        /// loads the window itself.
        /// </summary>
        private bool IsRemote = false;
        String Local_ConfigIdP = String.Empty;

        private const string DataSetKey_KassenbuecherAktuellTest = "AktTest";

        private const string TableName_Kassenbuch = "TKassenBuch";

        private const string FieldName_KassenBuchTyp_FixedChoiceID = "KassenBuchTyp_FixedChoiceID";
        private const string FieldName_KassenBuchID = "KassenBuchID";
        private const string FieldName_BenutzerID = "BenutzerID";
        private const string FieldName_Waehrung_FixedChoiceID = "Waehrung_FixedChoiceID";
        private const string FieldName_DatumStart = "DatumStart";
        private const string FieldName_BestandAnfang = "BestandAnfang";
        private const string FieldName_BestandEnde = "BestandEnde";
        private const string FieldName_PersonID = "PersonID";
        /// <summary>
        /// Named for Bemerkung but holds the column name Beschriftung, so any access through this
        /// constant reads or writes that column.
        /// </summary>
        private const string FieldName_Bemerkung = "Beschriftung";
        /// <summary>
        /// These four names are used verbatim as column names, prefix and spaces included, so a
        /// change here must match every place the columns are created or read by name.
        /// </summary>
        private const string ColName_MWStEinnahme = "_vcy_MWSt Einnahme";
        private const string ColName_MWStAusgabe = "_vcy_MWSt Ausgabe";
        private const string ColName_Bestandsänderung = "_vcy_Bestandsänderung";
        private const string ColName_AktuellerBestand = "_vcy_aktueller Bestand";

        /// <summary>
        /// Column handles for the positions table are created empty at construction, so code that
        /// reads them never meets null before they are set up.
        /// </summary>
        private DataColumn ColVorgangID = new DataColumn();
        private DataColumn ColDatum = new DataColumn();
        private DataColumn ColLfdNummer = new DataColumn();
        private DataColumn ColBezeichnung = new DataColumn();
        private DataColumn ColMWSt = new DataColumn();
        private DataColumn ColEin = new DataColumn();
        private DataColumn ColAus = new DataColumn();
        private DataColumn ColKonto = new DataColumn();
        private DataColumn ColMWStEin = new DataColumn();
        private DataColumn ColMWStAus = new DataColumn();

        /// <summary>
        /// Columns for the per-VAT-group table, which is keyed by group and cash-book ID and holds
        /// partial sums of income and expense plus the VAT on each.
        /// </summary>
        private DataColumn TMWSt_Col_MWStGroupsID = new DataColumn();
        private DataColumn TMWSt_Col_KassenBuchID = new DataColumn();
        private DataColumn TMWSt_Col_MWSt = new DataColumn();
        private DataColumn TMWSt_Col_TeilSumEinnahme = new DataColumn();
        private DataColumn TMWSt_Col_TeilSumMWStEinnahme = new DataColumn();
        private DataColumn TMWSt_Col_TeilSumAusgabe = new DataColumn();
        private DataColumn TMWSt_Col_TeilSumMWStAusgabe = new DataColumn();

        private DataRelation Rel_DetailHistorie;
        private DataColumn KBDID_calcInit = new DataColumn();
        private DataColumn KBD_iscurr = new DataColumn();
        private DataColumn KBD_numEditsAll = new DataColumn();

        private DataTable TMWStGroups = null;

        private KassenBuchSperrHelper KBSH;
        private bool IsNewlyCreatedKassenbuch = false;

        private ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();

        private DataColumn[] CheckModifiedColumns = null;

        private KassenbuchDetailSorting SortHelper = null;

        private const string FieldName_LaufendeNummer = "lfd Nummer";
        private const string FieldName_Datum = "Datum";

        private string SortString = "";

        /// <summary>
        /// Starts at decimal.MinValue rather than zero, so a stored end balance of 0 stays
        /// distinguishable from the start state.
        /// </summary>
        private decimal lastBestandEnde = decimal.MinValue;

        private bool newRequestedKassenbuch = false;

        private bool CallFromAktuell = false;

        private Zaehlprotokoll zaehlProt = null;

        //StartDate from callee plugin
        private DateTime dNewStartDate = DateTime.MinValue;

        private const string colBAR_Einnahme = "BAR_Einnahme";

        KryptonContextMenuItems ExtrasMenu = new KryptonContextMenuItems();

        InvokeTicket currentTicket;

        private KassenbuchDiskretSearchStates SearchConfig = new KassenbuchDiskretSearchStates();

        private List<string> AddedColumnNames = new List<string>();

        private StringBuilder sB = new StringBuilder();

        private bool KassenBuchWirdGesperrt = false;
        private bool BestandVormonatGesperrt = false;

        private int RowForCalculationRefresh = -2;

        private DataColumn Col_Datum;

        private PluginColorStyle PCS;

        /// <summary>
        /// Constructor inputs are kept here. CtorID holds the template or existing cash-book key.
        /// NewKassenBuchID_Callback and CtorPresets stay null unless an overload passes them.
        /// CtorPersonEigenID is set only by the internal constructor.
        /// </summary>
        private TypedTableTypedKey<TKassenBuch, int> CtorID;
        private CallbackMessages<TypedTableTypedKey<TKassenBuch, int>> NewKassenBuchID_Callback;
        private Dictionary<string, string> CtorPresets;
        private TypedTableTypedKey<TPerson, int> CtorPersonEigenID;

        private Color _DGVForeColor;
        private Color _DGVBackColor;
        private bool _DGVReadOnly;

        private bool IsCalculating;

        private Memento DGVPositionenStateCache;
        /// <summary>
        /// The file name is a constant, not derived per instance, so every window of this type uses
        /// the same name for its cached grid state.
        /// </summary>
        private const string _StaticConfigName = "KassenbuchDiskret.Static.mem";

        private PrintJobPersonEigenFremdHandling PersonEigenFremd;

        public KassenbuchDiskret()
        {
            // Layout is suspended while the designer controls are created and DPI scaling is set,
            // so the form is not laid out again after each of these changes.
            this.SuspendLayout();

            //
            // Required designer provided setting for contained controls
            //
            InitializeComponent();

            // With Dpi mode and 96x96 dimensions, designer sizes count as authored at 96 DPI and
            // are scaled by the ratio to the actual DPI; at 144 DPI that is 144 / 96 = 1.5, so a
            // 200-pixel control becomes 300 pixels.
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;

            // Passing false resumes layout without forcing an immediate layout pass.
            this.ResumeLayout(false);

            WorkingDataSetUsesGeloeschtFlag = true;

            this.AttachContextInfos();


            // The positions grid is editable. Editing starts on a keystroke or F2, and clicking a
            // row header selects the whole row.
            this.SetGridLayout(this.DGVPositionen, Wo5MainWindow.GridAppearance.MasterEditable);
            this.DGVPositionen.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            this.DGVPositionen.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;

            //Hide Row Errors
            this.DGVPositionen.ShowRowErrors = false;

            // The history grid uses the read-only detail look, and NonSortableMode keeps its rows
            // in the order they are given.
            this.SetGridLayout(this.DGVHistorie, Wo5MainWindow.GridAppearance.DetailReadOnly);
            DGVHistorie.NonSortableMode = true;

            //set Info Control Style for bottom textboxes
            GUIHelpers.SetInputControlInfoStyle(this.SummeAusgaben, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(this.SummeEinnahmen, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(this.SummeMWStAusgaben, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(this.SummeMWStEinnahmen, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(this.AktuellerBestand, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);

            // Panels and BorderEdges
            this.BorderSearchHeaderBottom.StateCommon.Color1 = Wo5Colors.BorderColorAdminWindows;
            this.BorderSearchHeaderBottom.StateCommon.ColorStyle = PaletteColorStyle.Solid;

            this.BorderSearchFooterBottom.StateCommon.Color1 = Wo5Colors.BorderColorAdminWindows;
            this.BorderSearchFooterBottom.StateCommon.ColorStyle = PaletteColorStyle.Solid;

            this.PanelKopf.StateNormal.Color1 = Wo5Colors.DetailFormBackColor;
            this.PanelKopf.StateNormal.ColorStyle = PaletteColorStyle.Solid;

            this.PanelFuss.StateNormal.Color1 = Wo5Colors.DetailFormBackColor;
            this.PanelFuss.StateNormal.ColorStyle = PaletteColorStyle.Solid;

            SetLableForeColors();

            SetLableBackColors();

            // Each lookup column gets a hook before its search and a hook for its result. The
            // account trigger is a search-only type, while the purpose and VAT triggers always
            // look up.
            this.searchTrigger_VerwendungLookup.BeforeSearchCall += searchTrigger_VerwendungLookup_BeforeSearchCall;
            this.searchTrigger_MWStLookup.BeforeSearchCall += searchTrigger_MWStLookup_BeforeSearchCall;
            this.searchTrigger_KontoLookup.BeforeSearchCall += searchTrigger_KontoLookup_BeforeSearchCall;

            this.searchTrigger_VerwendungLookup.SearchResultDataAvailable += searchTrigger_VerwendungLookup_SearchResultDataAvailable;
            this.searchTrigger_MWStLookup.SearchResultDataAvailable += searchTrigger_MWStLookup_SearchResultDataAvailable;
            this.searchTrigger_KontoLookup.SearchResultDataAvailable += searchTrigger_KontoLookup_SearchResultDataAvailable;

            // Plugin IDs tied to each lookup's New entry; the texts for those dropdown buttons are
            // set just below.
            this.Lookup_Verwendung.NewPluginID = "KIT.Settings.Kassenbuch_Verwendungszweck";
            this.Lookup_MWSt.NewPluginID = "KIT.Settings.Artikel_MWSt";
            this.Lookup_Konto.NewPluginID = "KIT.Settings.Kassenbuch_Konto";

            this.Lookup_Verwendung.Settings.DropDown_NewButtonText = "Neue Beschreibung...";
            this.Lookup_MWSt.Settings.DropDown_NewButtonText = "Neue MWSt...";
            this.Lookup_Konto.Settings.DropDown_NewButtonText = "Neues Konto...";

            this.DGVPositionen.CellEnter += DGVPositionen_CellEnter;

            this.OkButtonPrintSplit.GotFocus += OkButtonPrintSplit_GotFocus;
            this.BtnSortierung.Click += BtnSortierung_Click;

            // Both handlers are attached after the designer controls exist, so values assigned
            // during InitializeComponent do not reach them.
            DatumStart.DateChanged += DatumStart_DateChanged;
            BestandVormonat.ValueTextChanged += BestandVormonat_ValueTextChanged;

            //Bemerkung Control MaxLength to 50
            this.Beschreibung.MaxLength = 50;
        }

        /// <summary>
        /// Posts Calculate(-1) through BeginInvoke instead of calling it directly, so the
        /// recalculation runs after the text-change event has returned. Nothing is queued while BL
        /// is null.
        /// </summary>
        private void BestandVormonat_ValueTextChanged(object sender, EventArgs e)
        {
            if (this.BL != null)
            {
                this.BeginInvoke(new Action<int>(Calculate), new object[] { -1 });
            }
        }

        /// <summary>
        /// The two-argument call resolves to the template overload with a null template, so the
        /// callback ends up in the three-argument constructor with null presets.
        /// </summary>
        public KassenbuchDiskret(CallbackMessages<TypedTableTypedKey<TKassenBuch, int>> NewKassenBuchID_Callback)
            : this(null, NewKassenBuchID_Callback)
        { }

        /// <summary>
        /// Goes straight to the parameterless constructor, so CtorID keeps its default while the
        /// callback and presets are stored.
        /// </summary>
        public KassenbuchDiskret(CallbackMessages<TypedTableTypedKey<TKassenBuch, int>> NewKassenBuchID_Callback, Dictionary<string, string> Presets)
            : this()
        {
            this.NewKassenBuchID_Callback = NewKassenBuchID_Callback;
            this.CtorPresets = Presets;
        }

        /// <summary>
        /// Passes a null callback, so the chain ends in the three-argument constructor with both
        /// the callback and the presets null and only CtorID set.
        /// </summary>
        public KassenbuchDiskret(TypedTableTypedKey<TKassenBuch, int> ExistingID)
            : this(ExistingID, null)
        { }

        public KassenbuchDiskret(TypedTableTypedKey<TKassenBuch, int> TemplateID, CallbackMessages<TypedTableTypedKey<TKassenBuch, int>> NewKassenBuchID_Callback)
            : this(TemplateID, NewKassenBuchID_Callback, null)
        { }

        /// <summary>
        /// Chains through the two-argument overload, so CtorID holds TemplateID while the callback
        /// and presets are null. It then sets the person key, the configuration IDs "Bearbeiten"
        /// and "Aktuell", the remote flag and an optional start date. These are set before
        /// base.Initialize and OnLoad run inside this constructor, so both calls already see them.
        /// A null StartDate leaves dNewStartDate at DateTime.MinValue.
        /// </summary>
        internal KassenbuchDiskret(TypedTableTypedKey<TKassenBuch, int> TemplateID, TypedTableTypedKey<TPerson, int> PersonEigenID, PluginHostInfo.PluginInitInfo PluginInitInfo, FrameworksGlobalObjects ObjectBag, DateTime? StartDate = null)
            : this(TemplateID, null)
        {
            this.CtorPersonEigenID = PersonEigenID;
            this.configIdP = "Bearbeiten";
            this.configIdF = "Aktuell";
            this.IsRemote = true;

            if (StartDate != null)
            {
                this.dNewStartDate = StartDate.Value;
            }

            base.Initialize(PluginInitInfo, ObjectBag);
            this.OnLoad(EventArgs.Empty);
        }

        /// <summary>
        /// Every overload chain ends here. It runs the parameterless setup first, then stores the
        /// three inputs, any of which may be null.
        /// </summary>
        public KassenbuchDiskret(TypedTableTypedKey<TKassenBuch, int> TemplateID, CallbackMessages<TypedTableTypedKey<TKassenBuch, int>> NewKassenBuchID_Callback, Dictionary<string, string> Presets)
            :this()
        {
            this.CtorID = TemplateID;
            this.NewKassenBuchID_Callback = NewKassenBuchID_Callback;
            this.CtorPresets = Presets;
        }

        bool _ExtrasMenuEnabled = false;

        protected override void OnContextInformation(object sender, OKInfoEventArgs e)
        {
            base.OnContextInformation(sender, e);
        }

        #region ContextInformation

        private void AttachContextInfos()
        { }

        #endregion ContextInformation

        /// <summary>
        /// After the base settings, builds one PluginColorStyle from the plugin color and applies
        /// that same instance to the split container, both grids, the description box and the
        /// previous-month balance box.
        /// </summary>
        protected override void CustomSettings()
        {
            base.CustomSettings();

            PCS = new PluginColorStyle(this.PluginColor);

            StyleHelper.ActiveStyle(OkSplitContainer_MasterDetail, PCS);
            StyleHelper.ActiveStyle(DGVPositionen, PCS);
            StyleHelper.ActiveStyle(DGVHistorie, PCS);
            StyleHelper.ActiveStyle(Beschreibung, PCS);
            StyleHelper.ActiveStyle(BestandVormonat, PCS);

            //Caption
            this.HistorieLabel.ForeColor = Color.White;
        }

        const string ClipBoardRowFormat = "ArtikelGridHelper-Rows";

        KassenbuchDetail_RowTypesHelper RTH;

        bool IsGrundeinstellungen = false;

        ThreadStart SetHistoryDataSource;

        /// <summary>
        /// After the base action items, appends a separator and a menu command that resets the
        /// table views to their defaults through CmdResetConfig_Execute.
        /// </summary>
        protected override void AfterLastAktionenItem()
        {
            base.AfterLastAktionenItem();
            this.AktionenMenu.DropDownItems.Add(this.CreateMenuSeparator("DefaultSep"));

            ToolStripMenuItem tsmi_ResetConfigs = new ToolStripMenuItem("Tabellenansichten auf Grundeinstellungen setzen", null, CmdResetConfig_Execute);
            this.AktionenMenu.DropDownItems.Add(tsmi_ResetConfigs);
        }

        /// <summary>
        /// These control fields are assigned by InitializeComponent, which the parameterless
        /// constructor calls before any of them is styled or wired to events.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private OKPanel PanelKopf;
        private OKTextboxLight Beschreibung;
        private System.Windows.Forms.Label BeschreibungLbl;
        private OKPanel PanelFuss;
        private System.Windows.Forms.Label AktuellerBestandLbl;
        private OKFormatBox AktuellerBestand;
        private OKGrid DGVPositionen;
        private System.Windows.Forms.Label BestandVormonatLbl;
        private OKFormatBox BestandVormonat;
        private System.Windows.Forms.Label SummeMWStAusgabenLbl;
        private OKFormatBox SummeMWStAusgaben;
        private System.Windows.Forms.Label SummeMWStEinnahmenLbl;
        private OKFormatBox SummeMWStEinnahmen;
        private System.Windows.Forms.Label SummeAusgabenLbl;
        private OKFormatBox SummeAusgaben;
        private System.Windows.Forms.Label SummeEinnahmenLbl;
        private OKFormatBox SummeEinnahmen;
        private LateBinder lateBinder1;
        private OKDataBaseSearch Lookup_MWSt;
        private OKDataBaseSearchDefinition_Lookup Lookup_MWSt_Definition;
        private OKDataBaseSearch Lookup_Verwendung;
        private OKSearchDataSetDefinition_PluginOwned Lookup_Verwendung_Definition;
        private OKDataBaseSearch.SearchTrigger_DGVColumnAlwaysLookup searchTrigger_MWStLookup;
        private OKDateBox DatumStart;
        private System.Windows.Forms.Label LblDatumStart;
        private OKDataBaseSearch.SearchTrigger_DGVColumnAlwaysLookup searchTrigger_VerwendungLookup;
        private OKBorderEdge BorderSearchHeaderBottom;
        private OKBorderEdge BorderSearchFooterBottom;
        private OKDataBaseSearch Lookup_Konto;
        private OKSearchDataSetDefinition_PluginOwned Lookup_Konto_Definition;
        private OKDataBaseSearch.SearchTrigger_DGVColumnSearchOnly searchTrigger_KontoLookup;
        private OKButton BtnSortierung;
        private OKCommand CmdResetConfig;
        private OKDateBox DatumSperrung;
        private System.Windows.Forms.Label LblDatumSperrung;
        private OKButton BtnKassenbuchSperren;
        private OKTextbox dummy;
        private OKRadioButton Beschreibung_AdditionalValues;
        private OKRadioButton Beschreibung_OnlyBasic;
        private OKSplitContainer OkSplitContainer_MasterDetail;
        private OKGroup OKGroup_Historie;
        private OKGrid DGVHistorie;
        private System.Windows.Forms.Label HistorieLabel;
        private OKCheckButton BtnHistorie;
        private OKButton BtnZaehlprotokoll;
        private System.Windows.Forms.DataGridViewImageColumn SperrungPic;
        private OKImageWithContextMenuColumn BelegPic;
        private OwnedSearchDefinitionExtender ownedSearchDefinitionExtender1;
    }
}
