/*
 * Builds the window for creating, copying, editing and presetting TArtikel records, registered
 * eight times under the plugin name ArtikelDiskret for the kinds Einzelartikel and Freitext. Every
 * public constructor ends in the three-argument one. That constructor first runs the parameterless
 * constructor, which creates the controls, styles them, wires their events, and sets tab order and
 * input limits. Only after that does it store the template or existing ID, the callback for a new
 * ID and any presets. CustomSettings, an override of the base window, builds the plugin colour
 * style and applies it, so PCS is null until it has run.
 */
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Business.BusinessGUI;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using static IxvoTia.OfficeKit.Shared.DataColumnParser;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace IxvoTia.Wo5.Artikel
{
    // Eight registrations in four per kind: NeuVonTemplate, NeuAlsKopie, Bearbeiten and
    // Grundeinstellung, paired with Einzelartikel or Freitext after the "+". Only the four
    // MenuListedPluginExt entries carry a menu category, scope and required rights. Creating needs
    // CanCreate, and the Grundeinstellung entries need CanCreate combined with CanEdit. The
    // GUIPlugin entries for copying and editing pass no rights among their arguments.
    [MenuListedPluginExt("KIT",
        "ArtikelDiskret",
        "NeuVonTemplate+Einzelartikel",
        "Artikel",
        "Neu",
        "Erstellen Sie einen neuen Artikel.",
        "#E2C10E",
        MenuCategorys.Artikel,
        "Artikel (neu)",
        "KIT0.0001",
        StandardScopes.Artikelverwaltung,
        OfficeKit.UserAccessRights.Right.CanCreate,
        "",
        false)]
    [GUIPlugin("KIT",
        "ArtikelDiskret",
        "NeuAlsKopie+Einzelartikel",
        "Artikel",
        "Neu",
        "Erstellen Sie einen neuen Artikel als Kopie eines bestehenden.",
        "#E2C10E")]
    [GUIPlugin("KIT",
        "ArtikelDiskret",
        "Bearbeiten+Einzelartikel",
        "Artikel",
        "bearbeiten",
        "Bearbeiten Sie diesen Artikel.",
        "#E2C10E")]
    [MenuListedPluginExt("KIT",
        "ArtikelDiskret",
        "Grundeinstellung+Einzelartikel",
        "Artikel",
        "Voreinstellungen",
        "Verändern Sie die Voreinstellungen für neue Artikel.",
        "#270EE2",
        MenuCategorys.Grundeinstellungen,
        "Artikel (Voreinstellungen)",
        "KIT6.0000",
        StandardScopes.Artikelverwaltung,
        OfficeKit.UserAccessRights.Right.CanCreate | OfficeKit.UserAccessRights.Right.CanEdit,
        "",
        false)]
    [MenuListedPluginExt("KIT",
        "ArtikelDiskret",
        "NeuVonTemplate+Freitext",
        "Freitext",
        "Neu",
        "Erstellen Sie einen neuen Artikelfreitext.",
        "#E2C10E",
        MenuCategorys.Artikel,
        "Freitext (neu)",
        "KIT1.0001",
        StandardScopes.Artikelverwaltung,
        OfficeKit.UserAccessRights.Right.CanCreate,
        "",
        false)]
    [GUIPlugin("KIT",
        "ArtikelDiskret",
        "NeuAlsKopie+Freitext",
        "Freitext",
        "Neu",
        "Erstellen Sie einen neuen Artikelfreitext als Kopie eines bestehenden.",
        "#E2C10E")]
    [GUIPlugin("KIT",
        "ArtikelDiskret",
        "Bearbeiten+Freitext",
        "Freitext",
        "bearbeiten",
        "Bearbeiten Sie diesen Artikelfreitext.",
        "#E2C10E")]
    [MenuListedPluginExt("KIT",
        "ArtikelDiskret",
        "Grundeinstellung+Freitext",
        "Freitext",
        "Grundeinstellungen",
        "Verändern Sie die Voreinstellungen für neue Artikelfreitexte.",
        "#270EE2",
        MenuCategorys.Grundeinstellungen,
        "Freitexte (Voreinstellungen)",
        "KIT6.0001",
        StandardScopes.Artikelverwaltung,
        OfficeKit.UserAccessRights.Right.CanCreate | OfficeKit.UserAccessRights.Right.CanEdit,
        "",
        false)]
    public sealed partial class ArtikelDiskret : Wo5MaskOnlyInputWindow
    {

        #region Construcors

        // Sets up the whole user interface and is chained to by every other constructor, so no
        // code here can rely on CtorID, NewArtikelID_Callback or CtorPresets, which are still
        // unset while it runs.
        public ArtikelDiskret()
        {
            // Layout is suspended while InitializeComponent adds the controls and the DPI scaling
            // is set. ResumeLayout(false) then re-enables layout without forcing an immediate
            // layout pass.
            this.SuspendLayout();
            InitializeComponent();
            // The design size is based on 96 DPI with Dpi scaling, so on a 144 DPI screen controls
            // are scaled by 144/96 = 1.5.
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ResumeLayout(false);

            // These calls come after InitializeComponent because they work on controls that only
            // exist from then on.
            AttachContextInfos();
            SetLableForeColors();
            SetLableBackColors();
            base.SetGridLayout(DGVKalkulation, GridAppearance.MasterEditable);

            // With no empty new-row at the end, the user cannot add rows to the calculation grid
            // directly.
            DGVKalkulation.AllowUserToAddRows = false;

            #region IndicateInfoStyle

            // Price levels 2 to 5 and the EAN check digit get the info colours, which sets them
            // apart from the ordinary input fields that receive the plugin style in
            // CustomSettings.
            GUIHelpers.SetInputControlInfoStyle(NettoVK2, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(NettoVK3, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(NettoVK4, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(NettoVK5, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);

            GUIHelpers.SetInputControlInfoStyle(BruttoVK2, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(BruttoVK3, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(BruttoVK4, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(BruttoVK5, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(EANCodePruefziffer, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);

            #endregion

            OkNavigatorContent.SelectedPageChanged += OkNavigatorContent_SelectedPageChanged;
            OkButtonOKSplit.GotFocus += OkButtonOKSplit_GotFocus;

            Einheit.EditButtonClick += Einheit_EditButtonClick;
            MWSt.EditButtonClick += MWSt_EditButtonClick;
            // Both VAT comboboxes share one edit-button handler.
            MWSt1.EditButtonClick += MWSt_EditButtonClick;
            Lagerort.EditButtonClick += Lagerort_EditButtonClick;
            GruppenEdit.Click += GruppenEdit_Click;
            PreisGruppenEdit.Click += PreisGruppenEdit_Click;

            // The two VAT rate labels have their own TextChanged handlers, one per label.
            MWStWert.TextChanged += MWStWert_TextChanged;
            MWStWert1.TextChanged += MWStWert1_TextChanged;
            // Nothing writes the rate into MWStWert (the missing business-logic configuration did),
            // so choosing a VAT rate recalculates the prices itself. It is posted like the price
            // edits, so it runs after the selection change has finished. Not while saving: the answer of the
            // database merges the VAT list again, which is no choice of the user.
            MWSt.SelectedIndexChanged += (s, args) => { if (Visible && !WorkingDataSet_IsInsideUpdate) BeginInvoke(new Action<string>(NeuBerechnen), "MWSt"); };
            EANCode.TextChanged += EANCode_TextChanged;
            BtnSpecDefaultDecimalplaces.Click += BtnSpecDefaultDecimalplaces_Click;


            // The split button is hidden. The three visible buttons reuse its click handler, so
            // that handler receives each of them as sender.
            BtnPreiseBerechnen.Visible = false;
            BtnAlleErzeugen.Click += BtnPreiseBerechnen_Click;
            BtnVorhandeneErzeugen.Click += BtnPreiseBerechnen_Click;
            BtnVorhandeneErzeugen_0.Click += BtnPreiseBerechnen_Click;

            // Overrides the tab sequence. Leaving the supplier search goes to the supplier's
            // article number, which leads on to the OK button. Marge moves into the calculation
            // grid, and BruttoVK1 moves to Matchcode.
            Lieferant.Suchfeld.NextTabControl = GUIHelpers.TabControlTranslator(ArtikelnummerBeiLieferant);
            ArtikelnummerBeiLieferant.NextTabControl = OkButtonOK;
            Marge.NextTabControl = DGVKalkulation;


            BruttoVK1.NextTabControl = GUIHelpers.TabControlTranslator(Matchcode);


            // The fixed-size price group list asks, per detail binding, whether it takes part in
            // its delete check; the handler decides this by column name.
            FixedSizeBindingList_PreisGruppe.UseDetailBindingForDeleteCheck += FixedSizeBindingList_PreisGruppe_UseDetailBindingForDeleteCheck;

            // The label shows the currency from the global Format_WaehrungSymbol setting. A direct cast is
            // used, so a setting that is not a string throws here while the window is being built.
            FesterAufschlagInfoLbl.Text = "in " + (string)PersistedGlobalSettings.Settings[SettingsManager.GlobalSetting.Format_WaehrungSymbol] + " (kann leer bleiben)";

            // CalculateWeiterPreise is a Label, so it acts as a clickable text rather than a
            // button.
            CalculateWeiterPreise.Click += CalculateWeiterPreise_Click;

            // Input limits: 50 characters for both article numbers, and 13 for Matchcode and
            // EANCode. Thirteen is the digit count of an EAN-13 code.
            Artikelnummer.MaxLength = 50;
            Matchcode.MaxLength = 13;
            EANCode.MaxLength = 13;
            ArtikelnummerBeiLieferant.MaxLength = 50;



        }


        #endregion

        #region CopiedCode

        // Parses the binding's column name and lets only bindings whose ExtDataColumnName is
        // exactly "Netto" or "Brutto" take part in the delete check. The string comparison is
        // case-sensitive, so "netto" or any other name, including an empty one, sets
        // UseDetailBinding to false.
        private void FixedSizeBindingList_PreisGruppe_UseDetailBindingForDeleteCheck(object sender, OKFixedSizeDetailBindingList.UseDeleteCheckEventArgs e)
        {
            DataColumnParseResult DCPR = new DataColumnParseResult(e.DetailBinding.ColumnName);
            if (DCPR.ExtDataColumnName == "Netto" || DCPR.ExtDataColumnName == "Brutto")
            {
                e.UseDetailBinding = true;
            }
            else
            {
                e.UseDetailBinding = false;
            }
        }
        #endregion


        #region Public interface

        // For a new record without a template: TemplateID is passed as null, and the callback
        // receives the new ID.
        public ArtikelDiskret(CallbackMessages<TypedTableTypedKey<TArtikel, int>> NewArtikelID_Callback) : this(null, NewArtikelID_Callback) { }

        // For editing: the existing ID travels in the TemplateID slot with no callback. CtorID
        // therefore holds either a template or the record being edited, depending on which
        // constructor was used.
        public ArtikelDiskret(TypedTableTypedKey<TArtikel, int> ExistingID) : this(ExistingID, null) { }

        // Same as the full constructor with no presets.
        public ArtikelDiskret(TypedTableTypedKey<TArtikel, int> TemplateID, CallbackMessages<TypedTableTypedKey<TArtikel, int>> NewArtikelID_Callback) : this(TemplateID, NewArtikelID_Callback, null) { }

        // Runs this() first, so the complete UI setup is done before the arguments are stored. For
        // example, ArtikelDiskret(id) passes through (id, null) and (id, null, null), then builds
        // the UI, and finally sets CtorID = id while the callback and presets stay null.
        public ArtikelDiskret(TypedTableTypedKey<TArtikel, int> TemplateID, CallbackMessages<TypedTableTypedKey<TArtikel, int>> NewArtikelID_Callback, Dictionary<string, string> Presets) : this()
        {
            this.CtorID = TemplateID;
            this.NewArtikelID_Callback = NewArtikelID_Callback;
            this.CtorPresets = Presets;
        }

        #endregion

        #region Attributes

        // Names of the three navigator pages. The value of PageName_PageKalkulationUndLieferant is
        // "PagePreiskalkulation", so look pages up by this value rather than by the constant's
        // name.
        private const string PageName_PageAllgemein = "PageAllgemein";
        private const string PageName_PageKalkulationUndLieferant = "PagePreiskalkulation";
        private const string PageName_PageEinfuegeoptionen = "PageEinfuegeoptionen";
        private const string ArtikelTyp_FixedChoiceID = "ArtikelTyp_FixedChoiceID";

        private Type BC_Type;
        private PluginColorStyle PCS;
        private TypedTableTypedKey<TArtikel, int> CtorID;
        private CallbackMessages<TypedTableTypedKey<TArtikel, int>> NewArtikelID_Callback;
        private Dictionary<string, string> CtorPresets;
        private bool IsInsideCalculation;
        private bool CalculationActive;
        private bool InvokedVKDetailsToControlBinder_FilteredSource_ListChanged;
        private object EKSender;
        private bool RefreshingDataSet;

        private System.ComponentModel.IContainer components;
        private OKHeaderGroupForMask HGrpHauptdaten;
        private Label MatchcodeLbl;
        private Label EANCodeLbl;
        private Label BruttoLbl;
        private Label NettoLbl;
        private Label EKLbl;
        private Label BestandFreiLbl;
        private Label MWStLbl;
        private Label EinheitLbl;
        private Label ArtikelnummerLbl;
        private OKFormatBox BestandFrei;
        private OKTextboxLight Artikelnummer;
        private OKFormatBox EK;
        private OKTextboxLight Matchcode;
        private OKFormatBox BruttoVK1;
        private OKFormatBox NettoVK1;
        private Label BezeichnungLbl;
        private OKTextboxLight Bezeichnung;
        private OKCombobox Einheit;
        private OKCombobox MWSt;
        private OKHeaderGroupForMask HGrpZusaetze;
        private Label GruppenLbl;
        private OKCheckListBox Gruppen;
        private OKTextboxLight EANCode;
        private OKFormatBox Tiefe;
        private Label TiefeLbl;
        private OKFormatBox Hoehe;
        private OKFormatBox Breite;
        private Label BreiteLbl;
        private Label HoeheLbl;
        private Label GewichtLbl;
        private OKFormatBox Gewicht;
        private OKButton GruppenEdit;
        private OKHeaderGroupForMask HGrpLieferant;
        private OKHeaderGroupForMask HGrpKalkulation;
        private Label LagerortLbl;
        private OKCombobox Lagerort;
        private OKMaskSearch Lieferant;
        private Label ArtikelnummerBeiLieferantLbl;
        private OKTextboxLight ArtikelnummerBeiLieferant;
        private Label MWSt1Lbl;
        private Label EK1Lbl;
        private OKFormatBox EK1;
        private OKGroup GroupKalkulation;
        private OKGrid DGVKalkulation;
        private OKCombobox MWSt1;
        private LateBinder lateBinder1;
        private OKDetailBusinessObjectToControlBinder BestandDetailsToControlBinder;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_Bestand;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_LagerOrt;
        private OKDetailBusinessObjectToControlBinder VKDetailsToControlBinder;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_NettoVK1;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_BruttoVK1;
        private OKDetailBusinessObjectToControlBinder EKDetailsToControlBinder;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_EK;
        private Label FesterAufschlagLbl;
        private OKFormatBox Marge;
        private Label MWStWert;
        private Label MWStWert1;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_Marge;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_NummerDort;
        private OKDetailBusinessObjectToControlBinder ArtikelZusätzeToControlBinder;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_MatchCode;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_EANCode;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_Gewicht;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_Breite;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_Hoehe;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_Tiefe;
        private OKFixedSizeDetailBindingList FixedSizeBindingList_PreisGruppe;
        private Label KalkulationLbl;
        private OKTextboxLight EANCodePruefziffer;
        private Label EANCodePruefzifferLbl;
        private Label EANCodeErgebnisLbl;
        private Label EANCodeStellenInfoLbl;
        private Label EANCodePlusLbl;
        private Label DecimalplacesLbl;
        private OKNumericUpDown Decimalplaces;
        private ButtonSpecAny BtnSpecDefaultDecimalplaces;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_LieferantID;
        private OKButton BtnStandardPreisStufenEinlesen;
        private Label KalkulationInfoLbl;
        private OKSplitButton BtnPreiseBerechnen;
        private OKFormatBox NettoVK5;
        private OKFormatBox NettoVK4;
        private OKFormatBox NettoVK3;
        private OKFormatBox NettoVK2;
        private Label VK5Lbl;
        private Label VK4Lbl;
        private Label VK3Lbl;
        private Label VK2Lbl;
        private Label VK1Lbl;
        private OKFormatBox BruttoVK5;
        private OKFormatBox BruttoVK4;
        private OKFormatBox BruttoVK3;
        private OKFormatBox BruttoVK2;
        private OKBorderEdge BE_Preis;
        private OKButton PreisGruppenEdit;
        private OKPage PageAllgemein;
        private OKPage PagePreiskalkulation;
        private OKButton BtnVorhandeneErzeugen;
        private OKButton BtnAlleErzeugen;
        private Label BerechungsInfoLbl;
        private Label FesterAufschlagInfoLbl;
        private Label CalculateWeiterPreise;
        private ButtonSpecAny BtnSpcInfo;
        private ButtonSpecAny BtnSpcTiefeInfo;
        private ButtonSpecAny BtnSpcHoeheInfo;
        private ButtonSpecAny BtnSpcBreiteInfo;
        private KryptonDataGridViewTextBoxColumn PreisgruppeColumn;
        private OKPercentColumn ProzentVonEKColumn;
        private DataGridViewImageColumn TriggerRowCalcColumn;
        private KryptonPage PageEinfuegeoptionen;
        private OKHeaderGroupForMask HGrpEinfuegeoptionen;
        private OKCombobox Typ;
        private Label TypLbl;
        private OKCombobox Berechnungsvorschrift;
        private Label BerechnungsvorschriftLbl;
        private OKCombobox Gruppe;
        private Label GruppeLbl;
        private OKButton BtnVorhandeneErzeugen_0;

        private ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();
        // -1 is the starting value for these grid column indexes and is never a valid DataGridView
        // column index.
        private int nettoPreisColIndex = -1;
        private int prozentColIndex = -1;
        private int bruttoPreisColIndex = -1;
        private Dictionary<int, object> PercentOfEKBuffer = new Dictionary<int, object>();

        #endregion

        protected override void OnContextInformation(object sender, OKInfoEventArgs e)
        {
            base.OnContextInformation(sender, e);
        }
        private void AttachContextInfos()
        {
        }
        // Builds one PluginColorStyle from the base window's PluginColor and applies it to the
        // grid, the format boxes, the text boxes, the comboboxes, the numeric field and the group
        // check list. Lieferant is the exception: it gets the style object assigned instead of
        // calling ActiveStyle. base.CustomSettings runs first, so PluginColor is read only after
        // the base has done its own settings.
        protected override void CustomSettings()
        {
            base.CustomSettings();
            PCS = new PluginColorStyle(base.PluginColor);
            Lieferant.PCS = PCS;
            DGVKalkulation.ActiveStyle(PCS);
            NettoVK1.ActiveStyle(PCS);
            BruttoVK1.ActiveStyle(PCS);
            EK.ActiveStyle(PCS);
            EK1.ActiveStyle(PCS);
            Marge.ActiveStyle(PCS);
            Gewicht.ActiveStyle(PCS);
            Breite.ActiveStyle(PCS);
            Tiefe.ActiveStyle(PCS);
            Hoehe.ActiveStyle(PCS);
            BestandFrei.ActiveStyle(PCS);
            ArtikelnummerBeiLieferant.ActiveStyle(PCS);
            Artikelnummer.ActiveStyle(PCS);
            Bezeichnung.ActiveStyle(PCS);
            Matchcode.ActiveStyle(PCS);
            EANCode.ActiveStyle(PCS);
            Einheit.ActiveStyle(PCS);
            MWSt.ActiveStyle(PCS);
            MWSt1.ActiveStyle(PCS);
            Lagerort.ActiveStyle(PCS);
            Gruppe.ActiveStyle(PCS);
            Typ.ActiveStyle(PCS);
            Berechnungsvorschrift.ActiveStyle(PCS);
            Decimalplaces.ActiveStyle(PCS);
            Gruppen.ActiveStyle(PCS);
        }

        // Being private, this event can only be raised and subscribed to inside this class, and
        // its handlers take no arguments.
        private event Action CBXRefresh;
    }
}
