/*
 * Provides a WinForms entry mask for a person, with panels for master data, info, bank account,
 * delivery address, communication and a search box, plus auto-complete lookups for salutation,
 * title, country and postal code. The constructor wires the search box and lookup triggers, sets
 * field length limits, and hooks focus events so the focused field is scrolled into view. When the
 * DPI changes, the spacing constants are rescaled before the base scaling runs. Field change
 * events set a manual-input flag and re-evaluate two external commands, AsNew for an unsaved
 * person and Edit for a stored one, using the sign of PersonID and the user's Person edit right.
 * Edit_Click then passes the current values to a plugin session, either as a dialog or as a
 * "SaveAndExit" service call.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools.Controls;

namespace IxvoTia.Wo5.GUITools
{
    public sealed partial class OKMaskSearch : UserControl, ISupportInitialize, IGUIPropertyAccessProvider, IGUIEventAccessProvider, IGUIAccessorProvider, IMementoOwner
    {
        #region Statics
        /// <summary>
        /// A static constructor runs once, before the first instance is created or any static
        /// member is used, so Register has been called before any mask exists.
        /// </summary>
        static OKMaskSearch()
        {
            RegisterWithAssemblyInfo.Register();
        }

        private const int cLeft = 0;

        /// <summary>
        /// The spacing values are pixels at the DPI held in ConstsAtDpi. They are not const because
        /// AdjustConstsToDpi multiplies them in place when the DPI changes.
        /// </summary>
        private int cVerticalSpaceBetweenPanels = 10;
        private int cHorizontalSpaceBetweenPanels = 15;

        /// <summary>
        /// Set from the Suche panel height in the constructor, then rescaled together with the
        /// spacing values.
        /// </summary>
        private int cSucheHeight;
        /// <summary>
        /// The DPI that the spacing values currently refer to. It starts at 96 and is replaced
        /// after each rescale, so a later call at the same DPI changes nothing.
        /// </summary>
        private SizeF ConstsAtDpi = new SizeF(96, 96);

        #endregion
        #region Properties
        #region BackColor

        private bool ImportUpdateLook = false;

        #endregion BackColor
        #region GUIDesign

        [Category("KIT.Appearance")]
        [Description("Control BackColor.")]
        private Color backColor = Wo5Colors.DescriptionLableBackColor;

        [Category("KIT.Appearance")]
        [Description("Determine which controls should be shown.")]
        private View viewMode = View.Stammdaten;

        private Search searchMode = Search.All;

        private Mode showMode = Mode.search_editable_with_editbutton;

        [Category("KIT.Appearance")]
        [Description("Orientation of the Layout from the control.")]
        private Orientation orientationMode;

        /// <summary>
        /// While true, EnableEditCalls and EnableAsNewCalls take their else branch and disable both
        /// commands.
        /// </summary>
        private bool InsideSearchResult;
        internal ActivPanels ViewModeActivPanels;
        private bool InsideAdjustLayout;
        private View Adusted2ViewMode;
        #endregion GUIDesign
        #region PluginColorStyle

        private PluginColorStyle _PCS = null;


        [Category("KIT.Appearance")]
        [Description("Provides PluginColorStyle ")]
        public PluginColorStyle PCS
        {
            get
            {
                return _PCS;
            }
            set
            {
                _PCS = value;
                if (PCS != null)
                {
                    SetPluginColorStyle();
                }
            }
        }
        #endregion PluginColorStyle

        #region Buttons
        /// <summary>
        /// Set to true by SetManualInput on any watched field change. It must be true before either
        /// command can be enabled.
        /// </summary>
        private bool manualInput = false;

        private OKCommand cmdCallEdit = null;
        private OKCommand cmdCallAsNew = null;

        [Category("KIT.Behavior")]
        [Description("Connects this Command to trigger Edit-Calls to PersonDiskret Plugin")]
        [DefaultValue(null)]
        public OKCommand CmdCallEdit
        {
            get
            {
                return cmdCallEdit;
            }
            set
            {
                if (cmdCallEdit != value)
                {
                    if (cmdCallEdit != null)
                    {
                        DisconnectEditCalls();
                    }
                    cmdCallEdit = value;
                    if (cmdCallEdit != null)
                    {
                        ConnectEditCalls();
                    }
                }
            }
        }

        [Category("KIT.Behavior")]
        [Description("Connects this Command to trigger AsNew-Calls to PersonDiskret Plugin")]
        [DefaultValue(null)]
        public OKCommand CmdCallAsNew
        {
            get
            {
                return cmdCallAsNew;
            }
            set
            {
                if (cmdCallAsNew != null)
                {
                    DisconnectAsNewCalls();
                }
                cmdCallAsNew = value;
                if (cmdCallAsNew != null)
                {
                    ConnectAsNewCalls();
                }
            }
        }

        #endregion CmdCalls

        #region CreateNewCalls

        private bool _ShowNewDialogOnNewCall = false;
        [Category("KIT.Behavior")]
        [Description("true: AsNew-Calls open GUI. false: Kunde is created with actual Data and Presets without GUI")]
        [DefaultValue(false)]
        public bool ShowNewDialogOnNewCall
        {
            get { return _ShowNewDialogOnNewCall; }
            set { _ShowNewDialogOnNewCall = value; }
        }
        #endregion CreateNewCalls

        #region EditCalls
        private bool _ShowEditDialogOnEditCall = false;
        [Category("KIT.Behavior")]
        [Description("true: Edit-Calls open GUI. false: Kunde is edited with actual Data without GUI")]
        [DefaultValue(false)]
        public bool ShowEditDialogOnEditCall
        {
            get { return _ShowEditDialogOnEditCall; }
            set { _ShowEditDialogOnEditCall = value; }
        }
        #endregion EditCalls
        #region Person_Fields

        private int _ZahlungsverkehrKontoID;
        private bool _IsEditedKundennummer = true;

        #endregion Person_Fields
        #region SearchComponent
        private OKMaskSearchSearches _SearchComponent = null;
        private bool Initialized = false;
        private bool needsLayout;
        private byte[] SearchPersonConfig;
        private byte[][] SearchPersonDropConfig;
        private OKPersistedGlobalSettings _PersistedSettings;
        #endregion SearchComponent
        #endregion Properties

        #region Controls
        private IContainer components;
        private OKPanel PanelContainer;
        private Label UStIdLbl;
        private Label LandPLZOrtLbl;
        private Label StrasseLbl;
        private Label Zusatz2Lbl;
        private Label Zusatz1Lbl;
        private Label FirmaLbl;
        private Label NachnameLbl;
        private Label VornameLbl;
        private Label AnredeTitelLbl;
        private Label KundennummerLbl;
        private OKTextboxLight _InfoAnschrift;
        private Label KontonummerLbl;
        private Label BankLbl;
        private Label BLZLbl;
        private Label LieferLandPLZOrtLbl;
        private Label LieferStrasseLbl;
        private Label LieferZusatz2Lbl;
        private Label LieferZusatzLbl;
        private Label LieferFirmaLbl;
        private Label LieferNachnameLbl;
        private Label LieferVornameLbl;
        private Label LieferAnredeTitelLbl;
        public Label FaxLbl;
        public OKTextboxLight _Fax;
        public Label EMailLbl;
        public OKTextboxLight _EMail;
        public OKCombobox SucheInFeld;
        public OKButton Edit;
        public OKPanel Stammdaten;
        public OKPanel Info;
        public OKPanel Konto;
        public OKPanel LieferAnschrift;
        public OKPanel Kommunikation;
        public OKPanel Suche;
        public OKButton ClearAll;
        private OKCommand CmdFullSearch;
        private OKCommand CmdFastSearch;
        private OKCommand CmdLookupDataForPrimaryKey;
        private OKDataBaseSearch Lookup_Anrede;
        private OKDataBaseSearchDefinition_Lookup Lookup_Anrede_Definition;
        private OKCommand Cmd_Lookup_Anrede;
        private OKDataBaseSearch.SearchTrigger_Command Lookup_Anrede_SearchTrigger;
        private OKDataBaseSearch.SearchTrigger_Command Lookup_LieferAnrede_SearchTrigger;
        private OKCommand Cmd_Lookup_LieferAnrede;
        private OKDataBaseSearch Lookup_Titel;
        private OKDataBaseSearch Lookup_Land;
        private OKDataBaseSearchDefinition_Lookup Lookup_Titel_Definition;
        private OKDataBaseSearchDefinition_Lookup Lookup_Land_Definition;
        private OKCommand Cmd_Lookup_Titel;
        private OKCommand Cmd_Lookup_LieferTitel;
        private OKCommand Cmd_Lookup_Land;
        private OKCommand Cmd_Lookup_LieferLand;
        private OKDataBaseSearch.SearchTrigger_Command Lookup_Titel_SearchTrigger;
        private OKDataBaseSearch.SearchTrigger_Command Lookup_LieferTitel_SearchTrigger;
        private OKDataBaseSearch.SearchTrigger_Command Lookup_Land_SearchTrigger;
        private OKDataBaseSearch.SearchTrigger_Command Lookup_LieferLand_SearchTrigger;
        public Label SucheInFeldInfo;
        public OKSearchBox Suchfeld;
        private Label SucheInfo;
        public Label InfoInfo;
        private ButtonSpecAny BtnSpecCreateKundeNr;
        public OKButton AsNew;
        private OKTextbox dummy;
        public OKTextboxLight _Ort;
        public OKTextboxLight _Kontonummer;
        public OKTextboxLight _LieferOrt;
        public OKTextboxLight _UStId;
        public OKTextboxLight _Kundennummer;
        public OKTextboxLight _Nachname;
        public OKAutoCompleteBox _PLZ;
        public OKTextboxLight _Firma;
        public OKTextboxLight _Strasse;
        public OKTextboxLight _Zusatz2;
        public OKTextboxLight _Zusatz1;
        public OKTextboxLight _Vorname;
        public OKTextboxLight _Bank;
        public OKTextboxLight _BLZ;
        public OKTextboxLight _LieferNachname;
        public OKTextboxLight _LieferPLZ;
        public OKTextboxLight _LieferFirma;
        public OKTextboxLight _LieferStrasse;
        public OKTextboxLight _LieferZusatz2;
        public OKTextboxLight _LieferZusatz1;
        public OKTextboxLight _LieferVorname;
        public OKTextboxLight _Beschreibung;
        public OKAutoCompleteBox _LieferLand;
        public OKAutoCompleteBox _LieferTitel;
        public OKAutoCompleteBox _LieferAnrede;
        public OKAutoCompleteBox _Titel;
        public OKAutoCompleteBox _Anrede;
        public OKAutoCompleteBox _Land;
        public Label BeschreibungLbl;
        public OKTextboxLight _BIC;
        public OKTextboxLight _IBAN;
        public Label InhaberInfoLbl;
        public OKTextboxLight _Inhaber;
        public Label InhaberLbl;
        public Label BICLbl;
        private ErrorProvider ErrProvider;
        private ButtonSpecAny BtnSpcIBANInfo;
        private ButtonSpecAny BtnSpcBICInfo;
        public Label IBANLbl;
        private OKCommand Cmd_Lookup_PLZ;
        private OKDataBaseSearchDefinition_Lookup Lookup_PLZ_Definition;
        private OKDataBaseSearch.SearchTrigger_Command Lookup_PLZ_searchTrigger;
        private OKDataBaseSearch Lookup_PLZ;
        public Label MandatsrefNrLbl;
        public OKTextboxLight _MandatsrefNr;
        #endregion Controls

        #region Methods
        /// <summary>
        /// Returns true only when the DPI differs from ConstsAtDpi and the spacing values were
        /// rescaled. Either way, AutoScaleMode is left at Inherit.
        /// </summary>
        private bool AdjustConstsToDpi()
        {
            // CurrentAutoScaleDimensions depends on AutoScaleMode, so it is switched to Dpi to
            // read the current screen DPI.
            this.AutoScaleMode = AutoScaleMode.Dpi;

            if (ConstsAtDpi.Equals(this.CurrentAutoScaleDimensions))
            {
                this.AutoScaleMode = AutoScaleMode.Inherit;
                return false;
            }

            // Scale factor from the old DPI to the new one, for example 144/96 = 1.5 when moving
            // from 96 to 144 DPI.
            SizeF RelativeTo96 = new SizeF(
                (float)(this.CurrentAutoScaleDimensions.Width / ConstsAtDpi.Width),
                (float)(this.CurrentAutoScaleDimensions.Height / ConstsAtDpi.Height)
            );
            // Stored before the values are scaled, so the next factor is measured from this DPI,
            // and a repeated call at 144 returns false.
            ConstsAtDpi = this.CurrentAutoScaleDimensions;
            this.AutoScaleMode = AutoScaleMode.Inherit;

            // Example at factor 1.5: vertical 10 becomes 15, and horizontal 15 becomes 22, because
            // Math.Round rounds 22.5 to the even neighbour.
            cVerticalSpaceBetweenPanels = (int)Math.Round(cVerticalSpaceBetweenPanels * RelativeTo96.Height);
            cHorizontalSpaceBetweenPanels = (int)Math.Round(cHorizontalSpaceBetweenPanels * RelativeTo96.Width);

            cSucheHeight = (int)Math.Round(cSucheHeight * RelativeTo96.Height);
            return true;
        }

        /// <summary>
        /// Base scaling runs only when AdjustConstsToDpi reports a DPI change. If the DPI equals
        /// ConstsAtDpi, base.ScaleControl is not called at all for that request.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            if (AdjustConstsToDpi())
            {
                ((ISupportInitialize)this).BeginInit();
                try
                {
                    base.ScaleControl(factor, specified);
                }

                finally
                {
                    // In the finally block, so the flag is cleared and EndInit still runs even
                    // when base scaling throws, which keeps the BeginInit/EndInit pair balanced.
                    needsLayout = false;
                    ((ISupportInitialize)this).EndInit();
                }
            }
        }

        public OKMaskSearch()
        {
            InitializeComponent();

            // Taken right after InitializeComponent, so it holds the design height that
            // AdjustConstsToDpi later scales from the 96 DPI baseline.
            cSucheHeight = Suche.Height;

            SizeChanged += new EventHandler(OKMaskSearch_SizeChanged);
            // Hooks only the controls placed directly inside each child of PanelContainer.
            // Controls nested deeper inside those fields get no GotFocus handler and do not
            // trigger scrolling.
            foreach (Control panel in PanelContainer.Controls)
                foreach (Control feld in panel.Controls)
                    feld.GotFocus += new EventHandler(Feld_GotFocus);
            UpdateGUIColor();
            SetLableForeColors();
            SetInfoStyles();

            Edit.Click += new EventHandler(Edit_Click);
            // Edit opens the stored person, so it stays disabled until PersonID names one.
            Edit.Enabled = false;
            AsNew.Click += new EventHandler(AsNew_Click);
            ClearAll.Click += new EventHandler(ClearAll_Click);

            _EMail.TextChanged += new EventHandler(_EMail_TextChanged);

            // Both info buttons start hidden.
            BtnSpcIBANInfo.Visible = false;
            BtnSpcBICInfo.Visible = false;

            // Full and fast search requests from the search box each go to their own handler.
            Suchfeld.SearchRequest += new OKSearchBox.SearchRequestHandler(Suchfeld_SearchRequest);
            Suchfeld.FastSearchRequest += new OKSearchBox.FastSearchRequestHandler(Suchfeld_FastSearchRequest);
            SucheInFeld.SelectionChangeCommitted += new EventHandler(SucheInFeld_SelectionChangeCommitted);

            // Each auto-complete box follows the same pattern. SearchRequest starts a lookup
            // through its trigger, BeforeSearchCall is a CancelEventHandler that can stop the
            // search, and SearchResultDataAvailable delivers the rows.
            _Anrede.SearchRequest += new OKAutoCompleteBox.SearchRequestHandler(_Anrede_SearchRequest);
            Lookup_Anrede_SearchTrigger.SearchResultDataAvailable += new OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventHandler(Lookup_Anrede_SearchTrigger_SearchResultDataAvailable);
            Lookup_Anrede_SearchTrigger.BeforeSearchCall += new System.ComponentModel.CancelEventHandler(Lookup_Anrede_SearchTrigger_BeforeSearchCall);

            _LieferAnrede.SearchRequest += new OKAutoCompleteBox.SearchRequestHandler(_LieferAnrede_SearchRequest);
            Lookup_LieferAnrede_SearchTrigger.SearchResultDataAvailable += new OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventHandler(Lookup_LieferAnrede_SearchTrigger_SearchResultDataAvailable);
            Lookup_LieferAnrede_SearchTrigger.BeforeSearchCall += new System.ComponentModel.CancelEventHandler(Lookup_LieferAnrede_SearchTrigger_BeforeSearchCall);

            _Titel.SearchRequest += new OKAutoCompleteBox.SearchRequestHandler(_Titel_SearchRequest);
            Lookup_Titel_SearchTrigger.SearchResultDataAvailable += new OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventHandler(Lookup_Titel_SearchTrigger_SearchResultDataAvailable);
            Lookup_Titel_SearchTrigger.BeforeSearchCall += new System.ComponentModel.CancelEventHandler(Lookup_Titel_SearchTrigger_BeforeSearchCall);

            _LieferTitel.SearchRequest += new OKAutoCompleteBox.SearchRequestHandler(_LieferTitel_SearchRequest);
            Lookup_LieferTitel_SearchTrigger.SearchResultDataAvailable += new OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventHandler(Lookup_LieferTitel_SearchTrigger_SearchResultDataAvailable);
            Lookup_LieferTitel_SearchTrigger.BeforeSearchCall += new System.ComponentModel.CancelEventHandler(Lookup_LieferTitel_SearchTrigger_BeforeSearchCall);

            _Land.SearchRequest += new OKAutoCompleteBox.SearchRequestHandler(_Land_SearchRequest);
            Lookup_Land_SearchTrigger.SearchResultDataAvailable += new OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventHandler(Lookup_Land_SearchTrigger_SearchResultDataAvailable);
            Lookup_Land_SearchTrigger.BeforeSearchCall += new System.ComponentModel.CancelEventHandler(Lookup_Land_SearchTrigger_BeforeSearchCall);

            _LieferLand.SearchRequest += new OKAutoCompleteBox.SearchRequestHandler(_LieferLand_SearchRequest);
            Lookup_LieferLand_SearchTrigger.SearchResultDataAvailable += new OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventHandler(Lookup_LieferLand_SearchTrigger_SearchResultDataAvailable);
            Lookup_LieferLand_SearchTrigger.BeforeSearchCall += new System.ComponentModel.CancelEventHandler(Lookup_LieferLand_SearchTrigger_BeforeSearchCall);

            _PLZ.SearchRequest += new OKAutoCompleteBox.SearchRequestHandler(_PLZ_SearchRequest);
            Lookup_PLZ_searchTrigger.SearchResultDataAvailable += new OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventHandler(Lookup_PLZ_searchTrigger_SearchResultDataAvailable);
            Lookup_PLZ_searchTrigger.BeforeSearchCall += new System.ComponentModel.CancelEventHandler(Lookup_PLZ_searchTrigger_BeforeSearchCall);

            // Only the salutation, title and country lookups get a plugin ID and a button text for
            // creating a new entry. The postal code lookup gets neither here.
            Lookup_Anrede.NewPluginID = "KIT.Settings.Person_Anrede";
            Lookup_Titel.NewPluginID = "KIT.Settings.Person_Titel";
            Lookup_Land.NewPluginID = "KIT.Settings.Person_Land";

            Lookup_Anrede.Settings.DropDown_NewButtonText = "Neue Anrede...";
            Lookup_Titel.Settings.DropDown_NewButtonText = "Neuer Titel...";
            Lookup_Land.Settings.DropDown_NewButtonText = "Neues Land...";

            // Caps the number of characters each field accepts. Delivery fields use the same
            // limits as their main-address counterparts, for example 10 for PLZ and 50 for Ort.
            _Kundennummer.MaxLength = 15;
            _UStId.MaxLength = 100;
            _Anrede.MaxLength = 30;
            _Titel.MaxLength = 30;
            _Vorname.MaxLength = 50;
            _Nachname.MaxLength = 100;
            _Firma.MaxLength = 100;
            _Zusatz1.MaxLength = 100;
            _Zusatz2.MaxLength = 100;
            _Strasse.MaxLength = 100;
            _Land.MaxLength = 10;
            _PLZ.MaxLength = 10;
            _Ort.MaxLength = 50;
            _LieferAnrede.MaxLength = 30;
            _LieferTitel.MaxLength = 30;
            _LieferVorname.MaxLength = 50;
            _LieferNachname.MaxLength = 100;
            _LieferFirma.MaxLength = 100;
            _LieferZusatz1.MaxLength = 100;
            _LieferZusatz2.MaxLength = 100;
            _LieferStrasse.MaxLength = 100;
            _LieferLand.MaxLength = 10;
            _LieferPLZ.MaxLength = 10;
            _LieferOrt.MaxLength = 50;
            _Fax.MaxLength = 30;
            _EMail.MaxLength = 100;
            _Beschreibung.MaxLength = 50;
            _Inhaber.MaxLength = 50;
            _BLZ.MaxLength = 20;
            _Bank.MaxLength = 50;
            _Kontonummer.MaxLength = 20;
            _IBAN.MaxLength = 40;
            _BIC.MaxLength = 15;
            _MandatsrefNr.MaxLength = 35;
        }
        #endregion Methods

        #region Person_EventHandlers

        /// <summary>
        /// Setting false disables both commands but leaves their visibility unchanged. Setting true
        /// enables nothing by itself; the commands are re-evaluated on the next field or PersonID
        /// change.
        /// </summary>
        public bool ManualInput
        {
            get
            {
                return manualInput;
            }
            set
            {
                if (value == false)
                {
                    if (cmdCallAsNew != null)
                        cmdCallAsNew.Enabled = false;
                    if (cmdCallEdit != null)
                        cmdCallEdit.Enabled = false;
                }
                manualInput = value;
            }
        }

        #region KeyEvents

        /// <summary>
        /// Handler for every watched field change. It marks the input as manual and re-evaluates
        /// the commands with a null sender, since the decision depends only on the control's state.
        /// </summary>
        private void SetManualInput(object sender, EventArgs e)
        {
            manualInput = true;
            PersonCalls_ContentsChanged(null, EventArgs.Empty);
        }

        #endregion KeyEvents

        #region Command
        #region ButtonClicks
        /// <summary>
        /// Example: PersonID 12, no search result in progress, manual input. The Edit command is
        /// shown and enabled if the user has the Person edit right, otherwise it is hidden, and the
        /// AsNew command is hidden. In any other state, both commands are only disabled and keep
        /// their visibility.
        /// </summary>
        private void EnableEditCalls(object sender, EventArgs e)
        {
            if (PersonID >= 0 && !InsideSearchResult && ManualInput)
            {
                if (cmdCallEdit != null)
                {
                    // The rights check runs only when the command is disabled or hidden, so an
                    // already active command is not checked again.
                    if (!cmdCallEdit.Enabled || !cmdCallEdit.Visible)
                    {
                        if (UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.Person, UserAccessRights.Right.Edit, false))
                        {
                            cmdCallEdit.Enabled = true;
                            cmdCallEdit.Visible = true;
                        }
                        else
                        {
                            cmdCallEdit.Enabled = false;
                            cmdCallEdit.Visible = false;
                        }
                    }
                }
                DisableAsNewCalls(null, null);
            }
            else
            {
                if (cmdCallAsNew != null)
                    cmdCallAsNew.Enabled = false;
                if (cmdCallEdit != null)
                    cmdCallEdit.Enabled = false;
            }
        }

        /// <summary>
        /// Mirror of EnableEditCalls for an unsaved person: a negative PersonID is required. On
        /// success the Edit command is hidden instead of the AsNew command.
        /// </summary>
        private void EnableAsNewCalls(object sender, EventArgs e)
        {
            if (PersonID < 0 && !InsideSearchResult && ManualInput)
            {
                if (cmdCallAsNew != null)
                {
                    if (!cmdCallAsNew.Enabled || !cmdCallAsNew.Visible)
                    {
                        if (UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.Person, UserAccessRights.Right.Edit, false))
                        {
                            cmdCallAsNew.Enabled = true;
                            cmdCallAsNew.Visible = true;
                        }
                        else
                        {
                            cmdCallAsNew.Enabled = false;
                            cmdCallAsNew.Visible = false;
                        }
                    }
                }
                DisableEditCalls(null, null);
            }
            else
            {
                if (cmdCallAsNew != null)
                    cmdCallAsNew.Enabled = false;
                if (cmdCallEdit != null)
                    cmdCallEdit.Enabled = false;
            }
        }

        /// <summary>
        /// Hides as well as disables, unlike the else branches above, which only set Enabled to
        /// false.
        /// </summary>
        private void DisableAsNewCalls(object p, object p_2)
        {
            if (cmdCallAsNew != null)
            {
                cmdCallAsNew.Enabled = false;
                cmdCallAsNew.Visible = false;
            }
        }

        private void DisableEditCalls(object p, object p_2)
        {
            if (cmdCallEdit != null)
            {
                cmdCallEdit.Enabled = false;
                cmdCallEdit.Visible = false;
            }
        }

        /// <summary>
        /// A PersonID change re-evaluates the commands directly without setting the manual flag.
        /// Every listed field change goes through SetManualInput, so it both sets the flag and
        /// re-evaluates. This list must stay identical to DisconnectPersonCalls, or a handler would
        /// be left attached.
        /// </summary>
        private void ConnectPersonCalls()
        {
            PersonIDChanged += new EventHandler(PersonCalls_ContentsChanged);

            KundennummerChanged += new EventHandler(SetManualInput);
            UStIdChanged += new EventHandler(SetManualInput);
            AnredeChanged += new EventHandler(SetManualInput);
            TitelChanged += new EventHandler(SetManualInput);
            VornameChanged += new EventHandler(SetManualInput);
            NachnameChanged += new EventHandler(SetManualInput);
            FirmaChanged += new EventHandler(SetManualInput);
            Zusatz1Changed += new EventHandler(SetManualInput);
            Zusatz2Changed += new EventHandler(SetManualInput);
            StrasseChanged += new EventHandler(SetManualInput);
            PLZChanged += new EventHandler(SetManualInput);
            OrtChanged += new EventHandler(SetManualInput);
            LandChanged += new EventHandler(SetManualInput);

            LieferAnredeChanged += new EventHandler(SetManualInput);
            LieferTitelChanged += new EventHandler(SetManualInput);
            LieferVornameChanged += new EventHandler(SetManualInput);
            LieferNachnameChanged += new EventHandler(SetManualInput);
            LieferFirmaChanged += new EventHandler(SetManualInput);
            LieferZusatz1Changed += new EventHandler(SetManualInput);
            LieferZusatz2Changed += new EventHandler(SetManualInput);
            LieferStrasseChanged += new EventHandler(SetManualInput);
            LieferPLZChanged += new EventHandler(SetManualInput);
            LieferOrtChanged += new EventHandler(SetManualInput);
            LieferLandChanged += new EventHandler(SetManualInput);

            BeschreibungChanged += new EventHandler(SetManualInput);
            InhaberChanged += new EventHandler(SetManualInput);
            BLZChanged += new EventHandler(SetManualInput);
            BankChanged += new EventHandler(SetManualInput);
            KontonummerChanged += new EventHandler(SetManualInput);
            IBANChanged += new EventHandler(SetManualInput);
            BICChanged += new EventHandler(SetManualInput);
            MandatsrefNrChanged += new EventHandler(SetManualInput);

            FaxChanged += new EventHandler(SetManualInput);
            EMailChanged += new EventHandler(SetManualInput);

        }

        private void DisconnectPersonCalls()
        {
            // Removing with a new delegate works because delegates compare equal when their target
            // and method match.
            PersonIDChanged -= new EventHandler(PersonCalls_ContentsChanged);

            KundennummerChanged -= new EventHandler(SetManualInput);
            UStIdChanged -= new EventHandler(SetManualInput);
            AnredeChanged -= new EventHandler(SetManualInput);
            TitelChanged -= new EventHandler(SetManualInput);
            VornameChanged -= new EventHandler(SetManualInput);
            NachnameChanged -= new EventHandler(SetManualInput);
            FirmaChanged -= new EventHandler(SetManualInput);
            Zusatz1Changed -= new EventHandler(SetManualInput);
            Zusatz2Changed -= new EventHandler(SetManualInput);
            StrasseChanged -= new EventHandler(SetManualInput);
            PLZChanged -= new EventHandler(SetManualInput);
            OrtChanged -= new EventHandler(SetManualInput);
            LandChanged -= new EventHandler(SetManualInput);
            LieferAnredeChanged -= new EventHandler(SetManualInput);
            LieferTitelChanged -= new EventHandler(SetManualInput);
            LieferVornameChanged -= new EventHandler(SetManualInput);
            LieferNachnameChanged -= new EventHandler(SetManualInput);
            LieferFirmaChanged -= new EventHandler(SetManualInput);
            LieferZusatz1Changed -= new EventHandler(SetManualInput);
            LieferZusatz2Changed -= new EventHandler(SetManualInput);
            LieferStrasseChanged -= new EventHandler(SetManualInput);
            LieferPLZChanged -= new EventHandler(SetManualInput);
            LieferOrtChanged -= new EventHandler(SetManualInput);
            LieferLandChanged -= new EventHandler(SetManualInput);
            BeschreibungChanged -= new EventHandler(SetManualInput);
            InhaberChanged -= new EventHandler(SetManualInput);
            BLZChanged -= new EventHandler(SetManualInput);
            BankChanged -= new EventHandler(SetManualInput);
            KontonummerChanged -= new EventHandler(SetManualInput);
            IBANChanged -= new EventHandler(SetManualInput);
            BICChanged -= new EventHandler(SetManualInput);
            MandatsrefNrChanged -= new EventHandler(SetManualInput);
            FaxChanged -= new EventHandler(SetManualInput);
            EMailChanged -= new EventHandler(SetManualInput);
        }

        /// <summary>
        /// The command's Execute runs the same Edit_Click as the Edit button. The field hooks are
        /// attached only when no AsNew command is present, so assigning both commands subscribes
        /// the shared hooks once.
        /// </summary>
        private void ConnectEditCalls()
        {
            cmdCallEdit.Execute += new EventHandler(Edit_Click);
            if (cmdCallAsNew == null)
            {
                ConnectPersonCalls();
            }
        }

        /// <summary>
        /// Called while cmdCallEdit still holds the old command. The field hooks are detached only
        /// when no AsNew command remains that would still need them.
        /// </summary>
        private void DisconnectEditCalls()
        {
            cmdCallEdit.Execute -= new EventHandler(Edit_Click);
            if (cmdCallAsNew == null)
            {
                DisconnectPersonCalls();
            }
        }

        /// <summary>
        /// Same scheme as ConnectEditCalls: the shared field hooks are attached only if no Edit
        /// command already attached them.
        /// </summary>
        private void ConnectAsNewCalls()
        {
            cmdCallAsNew.Execute += new EventHandler(AsNew_Click);
            if (cmdCallEdit == null)
            {
                ConnectPersonCalls();
            }
        }

        /// <summary>
        /// Detaches the shared field hooks only when the Edit command is absent as well.
        /// </summary>
        private void DisconnectAsNewCalls()
        {
            cmdCallAsNew.Execute -= new EventHandler(AsNew_Click);
            if (cmdCallEdit == null)
            {
                DisconnectPersonCalls();
            }
        }

        #endregion ButtonClicks

        #endregion Command




        #endregion Person_EventHandlers



        #region translate myproperty to kundenproperty

        /// <summary>
        /// Chooses the path by the sign of PersonID. For example, -1 means no stored person, so
        /// AsNew is evaluated; 0 or higher means a stored person, so Edit is evaluated.
        /// </summary>
        private void PersonCalls_ContentsChanged(object sender, EventArgs e)
        {
            if (PersonID < 0)
            {
                EnableAsNewCalls(sender, e);
            }
            else
            {
                EnableEditCalls(sender, e);
            }
        }

        /// <summary>
        /// Angedockt in kleinerem Platz rollt das Steuerelement (AutoScrollMinSize): das Feld, das den Fokus bekommt (Tab, Klick),
        /// kommt wie unter .NET ganz in Sicht. Monos ContainerControl rollt es nach seiner Lage im eigenen Panel statt in diesem
        /// Steuerelement (ScrollControlIntoView), mit Tab erreichte Felder unter dem Rand blieben verdeckt.
        /// </summary>
        private void Feld_GotFocus(object sender, EventArgs e)
        {
            Control feld = (Control)sender;
            // Maps the field's bounds from its parent's coordinates, through screen coordinates,
            // into this control's client area, so the check works at any nesting depth.
            Rectangle lage = RectangleToClient(feld.Parent.RectangleToScreen(feld.Bounds));
            // AutoScrollPosition reads as negative offsets but is set with positive ones, hence
            // the negation. Example: scrolled to 200 with the field top at -30 gives 170; with a
            // client height of 400 and the field bottom at 450, it gives 250.
            if (lage.Top < 0)
                AutoScrollPosition = new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y + lage.Top);
            else if (lage.Bottom > ClientSize.Height)
                AutoScrollPosition = new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y + lage.Bottom - ClientSize.Height);
        }

        /// <summary>
        /// Builds a plugin session from the edit plugin ID, the person type name, PersonID and the
        /// current field values, then either shows the dialog or saves through the service. The
        /// using block disposes the session, and the finally block restores the cursor even when an
        /// exception is thrown.
        /// </summary>
        private void Edit_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                using (PluginCallSession<int> pluginCall = PluginCallSession<int>.CreateSession(GetEditPluginCreationID(SearchMode, ShowEditDialogOnEditCall), typeof(TPerson).FullName, PersonID, GetValueDictionary(true)))
                {

                    // Passed by ref so the plugin can hand back the ID it saved under. It is
                    // copied into PersonID only on success.
                    int pID = _PersonID;
                    if (ShowEditDialogOnEditCall)
                    {
                        switch (pluginCall.Call(FindForm(), ref pID))
                        {
                            // OK and Save are handled the same way. Any other result leaves
                            // PersonID and the command unchanged.
                            case KitDialogResult.OK_Clicked:
                            case KitDialogResult.Save_Clicked:
                                PersonID = pID;
                                // Hides the Edit command after a save; a later field change shows
                                // it again through SetManualInput.
                                DisableEditCalls(null, null);
                                break;
                        }
                    }
                    else
                    {
                        KitServiceResult result = pluginCall.InvokeService(FindForm(), ref pID, "SaveAndExit");
                        // A success that reported errors still counts as saved, so the ID is taken
                        // and the success message is shown.
                        if (result == KitServiceResult.Succeeded || result == KitServiceResult.SucceededErrorsEncountered)
                        {
                            PersonID = pID;
                            MessageBox.Show(this, "Das Speichern war erfolgreich!", "Daten zu Person speichern", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            DisableEditCalls(null, null);
                        }
                        else
                        {
                            MessageBox.Show(this, "Das Speichern ist fehlgeschlagen!", "Daten zu Person speichern", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        #endregion translate myproperty to kundenproperty
    }
}
