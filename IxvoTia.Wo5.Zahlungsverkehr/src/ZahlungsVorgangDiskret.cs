/*
 * Defines a partial Windows Forms input mask, derived from Wo5MaskOnlyInputWindow, for seven
 * payment kinds: SEPA-Überweisung, SEPA-Eigenüberweisung, Überweisung, Eigenüberweisung,
 * Verrechnungsscheck, Scheckeinreicher and Nachnahme. For each kind the class attributes declare
 * five entries on this one class: new as copy, new, edit, default settings, and a print service
 * typed IPrintRemoter. The new and settings entries also carry a menu category, a menu id from
 * KIT1.0000 to KIT1.0006 or KIT9.0000 to KIT9.0006, an access scope and a right; Eigenüberweisung
 * alone uses the Eigene scope with FullAccess for new, while the other kinds use Buchhaltung with
 * Create. The constructor builds and styles the controls, wires their change events, and fixes tab
 * order and text lengths. The fields hold the state that the mask's other members share, and seven
 * empty nested classes give each payment kind its own business class type.
 */
using SimmoTech.Utils.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Printing;
using static IxvoTia.OfficeKit.UserAccessRights;

using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;

using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Business.BusinessGUI;

using IxvoTia.OfficeKit.Shared;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;



namespace IxvoTia.Wo5.Zahlungsverkehr
{
    // Das ist nach dem Neuen
    [GUIPlugin("KIT", "ZahlungsVorgangDiskret", "NeuAlsKopie+SEPA-Überweisung", "SEPA-Überweisung", "Neu als Kopie", "Erstellen Sie eine neue SEPA-Überweisung als Kopie einer bestehenden.", "#0EE274")]

    //Das ist das Menu mit Neu
    [MenuListedPluginExt("KIT", "ZahlungsVorgangDiskret", "NeuVonTemplate+SEPA-Überweisung", "SEPA-Überweisung", "Neu", "Erstellen Sie eine neue SEPA-Überweisung.", "#0EE274", MenuCategorys.Zahlungsverkehr,
      "SEPA-Überweisung (neu)", "KIT1.0000", OfficeKit.UserAccessRights.StandardScopes.Buchhaltung, OfficeKit.UserAccessRights.Right.Create, "")]

    //Das ist das Menu mit bearbeiten
    [GUIPlugin("KIT", "ZahlungsVorgangDiskret", "Bearbeiten+SEPA-Überweisung", "SEPA-Überweisung", "bearbeiten", "Bearbeiten Sie diese SEPA-Überweisung.", "#0EE274")]

    //Das ist das Menu mit Einstellungen
    [MenuListedPluginExt("KIT", "ZahlungsVorgangDiskret", "Grundeinstellung+SEPA-Überweisung", "SEPA-Überweisung", "Voreinstellungen", "Verändern Sie die Voreinstellungen für neue SEPA-Überweisungen.", "#270EE2", MenuCategorys.Grundeinstellungen,
      "SEPA-Überweisung (Voreinstellungen)", "KIT9.0000", OfficeKit.UserAccessRights.StandardScopes.Buchhaltung, OfficeKit.UserAccessRights.Right.FullAccess, "")]

    // Für den Ausdruck
    [ServicePlugin("KIT", "ZahlungsVorgangDiskret", "Print+SEPA-Überweisung", typeof(IPrintRemoter))]

    // Das ist nach dem Neuen
    [GUIPlugin("KIT", "ZahlungsVorgangDiskret", "NeuAlsKopie+SEPA-Eigenüberweisung", "SEPA-Eigenüberweisung", "Neu als Kopie", "Erstellen Sie eine neue SEPA-Eigenüberweisung als Kopie einer bestehenden.", "#0EE274")]

    //Das ist das Menu mit Neu
    [MenuListedPluginExt("KIT", "ZahlungsVorgangDiskret", "NeuVonTemplate+SEPA-Eigenüberweisung", "SEPA-Eigenüberweisung", "Neu", "Erstellen Sie eine neue SEPA-Eigenüberweisung.", "#0EE274", MenuCategorys.Zahlungsverkehr,
      "SEPA-Eigenüberweisung (neu)", "KIT1.0001", OfficeKit.UserAccessRights.StandardScopes.Buchhaltung, OfficeKit.UserAccessRights.Right.Create, "")]

    //Das ist das Menu mit bearbeiten
    [GUIPlugin("KIT", "ZahlungsVorgangDiskret", "Bearbeiten+SEPA-Eigenüberweisung", "SEPA-Eigenüberweisung", "bearbeiten", "Bearbeiten Sie diese SEPA-Eigenüberweisung.", "#0EE274")]

    //Das ist das Menu mit Einstellungen
    [MenuListedPluginExt("KIT", "ZahlungsVorgangDiskret", "Grundeinstellung+SEPA-Eigenüberweisung", "SEPA-Eigenüberweisung", "Voreinstellungen", "Verändern Sie die Voreinstellungen für neue SEPA-Eigenüberweisung.", "#270EE2", MenuCategorys.Grundeinstellungen,
      "SEPA-Eigenüberweisung (Voreinstellungen)", "KIT9.0001", OfficeKit.UserAccessRights.StandardScopes.Buchhaltung, OfficeKit.UserAccessRights.Right.FullAccess, "")]

    // Für den Ausdruck
    [ServicePlugin("KIT", "ZahlungsVorgangDiskret", "Print+SEPA-Eigenüberweisung", typeof(IPrintRemoter))]

    // Das ist nach dem Neuen
    [GUIPlugin("KIT", "ZahlungsVorgangDiskret", "NeuAlsKopie+Überweisung", "Überweisung", "Neu als Kopie", "Erstellen Sie eine neue Überweisung als Kopie einer bestehenden.", "#0EE274")]

    //Das ist das Menu mit Neu
    [MenuListedPluginExt("KIT", "ZahlungsVorgangDiskret", "NeuVonTemplate+Überweisung", "Überweisung", "Neu", "Erstellen Sie eine neue Überweisung.", "#0EE274", MenuCategorys.Zahlungsverkehr,
      "Überweisung (neu)", "KIT1.0002", OfficeKit.UserAccessRights.StandardScopes.Buchhaltung, OfficeKit.UserAccessRights.Right.Create, "")]

    //Das ist das Menu mit bearbeiten
    [GUIPlugin("KIT", "ZahlungsVorgangDiskret", "Bearbeiten+Überweisung", "Überweisung", "bearbeiten", "Bearbeiten Sie diese Überweisung.", "#0EE274")]

    //Das ist das Menu mit Einstellungen
    [MenuListedPluginExt("KIT", "ZahlungsVorgangDiskret", "Grundeinstellung+Überweisung", "Überweisung", "Voreinstellungen", "Verändern Sie die Voreinstellungen für neue Überweisungen.", "#270EE2", MenuCategorys.Grundeinstellungen,
      "Überweisung (Voreinstellungen)", "KIT9.0002", OfficeKit.UserAccessRights.StandardScopes.Buchhaltung, OfficeKit.UserAccessRights.Right.FullAccess, "")]

    // Für den Ausdruck
    [ServicePlugin("KIT", "ZahlungsVorgangDiskret", "Print+Überweisung", typeof(IPrintRemoter))]

    // Das ist nach dem Neuen
    [GUIPlugin("KIT", "ZahlungsVorgangDiskret", "NeuAlsKopie+Eigenüberweisung", "Eigenüberweisung", "Neu als Kopie", "Erstellen Sie eine neue Eigenüberweisung als Kopie einer bestehenden.", "#0EE274")]

    //Das ist das Menu mit Neu
    [MenuListedPluginExt("KIT", "ZahlungsVorgangDiskret", "NeuVonTemplate+Eigenüberweisung", "Eigenüberweisung", "Neu", "Erstellen Sie eine neue Eigenüberweisung.", "#0EE274", MenuCategorys.Zahlungsverkehr,
      "Eigenüberweisung (neu)", "KIT1.0003", OfficeKit.UserAccessRights.StandardScopes.Eigene, OfficeKit.UserAccessRights.Right.FullAccess, "")]

    //Das ist das Menu mit bearbeiten
    [GUIPlugin("KIT", "ZahlungsVorgangDiskret", "Bearbeiten+Eigenüberweisung", "Eigenüberweisung", "bearbeiten", "Bearbeiten Sie diese Eigenüberweisung.", "#0EE274")]

    //Das ist das Menu mit Einstellungen
    [MenuListedPluginExt("KIT", "ZahlungsVorgangDiskret", "Grundeinstellung+Eigenüberweisung", "Eigenüberweisung", "Voreinstellungen", "Verändern Sie die Voreinstellungen für neue Eigenüberweisungen.", "#270EE2", MenuCategorys.Grundeinstellungen,
      "Eigenüberweisung (Voreinstellungen)", "KIT9.0003", OfficeKit.UserAccessRights.StandardScopes.Eigene, OfficeKit.UserAccessRights.Right.FullAccess, "")]

    // Für den Ausdruck
    [ServicePlugin("KIT", "ZahlungsVorgangDiskret", "Print+Eigenüberweisung", typeof(IPrintRemoter))]

    // Das ist nach dem Neuen
    [GUIPlugin("KIT", "ZahlungsVorgangDiskret", "NeuAlsKopie+Verrechnungsscheck", "Verrechnungsscheck", "Neu als Kopie", "Erstellen Sie einen neuen Verrechnungsscheck als Kopie eines bestehenden.", "#0EE274")]

    //Das ist das Menu mit Neu
    [MenuListedPluginExt("KIT", "ZahlungsVorgangDiskret", "NeuVonTemplate+Verrechnungsscheck", "Verrechnungsscheck", "Neu", "Erstellen Sie einen neuen Verrechnungsscheck.", "#0EE274", MenuCategorys.Zahlungsverkehr,
      "Verrechnungsscheck (neu)", "KIT1.0004", OfficeKit.UserAccessRights.StandardScopes.Buchhaltung, OfficeKit.UserAccessRights.Right.Create, "")]

    //Das ist das Menu mit bearbeiten
    [GUIPlugin("KIT", "ZahlungsVorgangDiskret", "Bearbeiten+Verrechnungsscheck", "Verrechnungsscheck", "bearbeiten", "Bearbeiten Sie diesen Verrechnungsscheck.", "#0EE274")]

    //Das ist das Menu mit Einstellungen
    [MenuListedPluginExt("KIT", "ZahlungsVorgangDiskret", "Grundeinstellung+Verrechnungsscheck", "Verrechnungsscheck", "Voreinstellungen", "Verändern Sie die Voreinstellungen für neue Verrechnungsschecks.", "#270EE2", MenuCategorys.Grundeinstellungen,
      "Verrechnungsscheck (Voreinstellungen)", "KIT9.0004", OfficeKit.UserAccessRights.StandardScopes.Buchhaltung, OfficeKit.UserAccessRights.Right.FullAccess, "")]

    // Für den Ausdruck
    [ServicePlugin("KIT", "ZahlungsVorgangDiskret", "Print+Verrechnungsscheck", typeof(IPrintRemoter))]

    // Das ist nach dem Neuen
    [GUIPlugin("KIT", "ZahlungsVorgangDiskret", "NeuAlsKopie+Scheckeinreicher", "Scheckeinreicher", "Neu als Kopie", "Erstellen Sie einen neuen Scheckeinreicher als Kopie eines bestehenden.", "#0EE274")]

    //Das ist das Menu mit Neu
    [MenuListedPluginExt("KIT", "ZahlungsVorgangDiskret", "NeuVonTemplate+Scheckeinreicher", "Scheckeinreicher", "Neu", "Erstellen Sie einen neuen Scheckeinreicher.", "#0EE274", MenuCategorys.Zahlungsverkehr,
      "Scheckeinreicher (neu)", "KIT1.0005", OfficeKit.UserAccessRights.StandardScopes.Buchhaltung, OfficeKit.UserAccessRights.Right.Create, "")]

    //Das ist das Menu mit bearbeiten
    [GUIPlugin("KIT", "ZahlungsVorgangDiskret", "Bearbeiten+Scheckeinreicher", "Scheckeinreicher", "bearbeiten", "Bearbeiten Sie diesen Scheckeinreicher.", "#0EE274")]

    //Das ist das Menu mit Einstellungen
    [MenuListedPluginExt("KIT", "ZahlungsVorgangDiskret", "Grundeinstellung+Scheckeinreicher", "Scheckeinreicher", "Voreinstellungen", "Verändern Sie die Voreinstellungen für neue Scheckeinreicher.", "#270EE2", MenuCategorys.Grundeinstellungen,
      "Scheckeinreicher (Voreinstellungen)", "KIT9.0005", OfficeKit.UserAccessRights.StandardScopes.Buchhaltung, OfficeKit.UserAccessRights.Right.FullAccess, "")]

    // Für den Ausdruck
    [ServicePlugin("KIT", "ZahlungsVorgangDiskret", "Print+Scheckeinreicher", typeof(IPrintRemoter))]

    // Das ist nach dem Neuen
    [GUIPlugin("KIT", "ZahlungsVorgangDiskret", "NeuAlsKopie+Nachnahme", "Nachnahme", "Neu als Kopie", "Erstellen Sie eine neue Nachnahme als Kopie einer bestehenden.", "#0EE274")]

    //Das ist das Menu mit Neu
    [MenuListedPluginExt("KIT", "ZahlungsVorgangDiskret", "NeuVonTemplate+Nachnahme", "Nachnahme", "Neu", "Erstellen Sie eine neue Nachnahme.", "#0EE274", MenuCategorys.Zahlungsverkehr,
      "Nachnahme (neu)", "KIT1.0006", OfficeKit.UserAccessRights.StandardScopes.Buchhaltung, OfficeKit.UserAccessRights.Right.Create, "")]

    //Das ist das Menu mit bearbeiten
    [GUIPlugin("KIT", "ZahlungsVorgangDiskret", "Bearbeiten+Nachnahme", "Nachnahme", "bearbeiten", "Bearbeiten Sie diese Nachnahme.", "#0EE274")]

    //Das ist das Menu mit Einstellungen
    [MenuListedPluginExt("KIT", "ZahlungsVorgangDiskret", "Grundeinstellung+Nachnahme", "Nachnahme", "Voreinstellungen", "Verändern Sie die Voreinstellungen für neue Nachnahmen.", "#270EE2", MenuCategorys.Grundeinstellungen,
      "Nachnahme (Voreinstellungen)", "KIT9.0006", OfficeKit.UserAccessRights.StandardScopes.Buchhaltung, OfficeKit.UserAccessRights.Right.FullAccess, "")]

    // Für den Ausdruck
    [ServicePlugin("KIT", "ZahlungsVorgangDiskret", "Print+Nachnahme", typeof(IPrintRemoter))]
    public sealed partial class ZahlungsVorgangDiskret : Wo5MaskOnlyInputWindow
    {

        #region ContextMenu spezifische Variabeln =================

        // Die Bezeichnungen der Contextmenus
        private const String BtnSpcUniqueName_Bemerkung = "9426A72143AA41199426A72143AA4119";

        // Starts as an empty Color and is replaced in the constructor by the normal ControlRibbon
        // back colour read from the palette of the dummy textbox.
        private Color Backcolor1 = new Color();
        // Likewise replaced in the constructor with the normal HeaderForm short-text colour of the
        // dummy textbox.
        private Color ContentShortTextColor1 = new Color();
        private PluginColorStyle PCS;
        #endregion
        #region Private Flags

        LateBinder lateBinder1;
        #endregion

        #region Konstanten zur Erstellung

        /// <summary>
        /// (KIT).(Person/Scheineinreicher)(VeruntreuerID).(Person/Scheineinreicher)(SchadenVerursacherKontaktID)
        /// </summary>
        private const string CreationIdFormat = "{0}.{1}{2}{3}";
        // Company id and plugin id joined by a dot, the same dotted form that the print owner
        // string on EigenUeberweisungTagesListe uses. CreationIdFormat above puts a dot only after
        // its first argument, so the arguments "KIT", "A", "B", "C" give "KIT.ABC".
        private const string CompanyID_PluginID_EigeneDaten = "KIT.PersonEigen";

        #endregion


        #region private Variables ...........................................................

        private const string ZahlungsverkehrVorgangTyp_FixedChoiceID = "ZahlungsverkehrVorgangTyp_FixedChoiceID";
        private const string FieldName_ZahlungsverkehrKontoID = "ZahlungsverkehrKontoID";


        //private type for controller handling
        private Type BC_Type;

        //Fieldnames
        private const string FieldName_BenutzerID = "Benutzer";
        // Like FieldName_BenutzerID above, whose value is "Benutzer", the column name lacks the
        // suffix in the constant's name. Lookups must match the value "Waehrung", not the
        // constant's name.
        private const string FieldName_Waehrung_FixedChoiceID = "Waehrung";
        private const string FieldName_Datum = "Datum";
        private const string FieldName_Valuta = "Valuta";
        private const string FieldName_VScheckNr = "VScheckNr";
        private const string FieldName_Gedruckt = "Gedruckt";
        private const string FieldName_TouchDate = "TouchDate";
        #endregion


        #region Angeforderte Objektgetriebenes Zahlungsverkehrsvorgang-Loading   /////////////////////////////
        private bool SuccesFullPrinted = false;
        private bool LockVScheckNr = false;

        // The field default is 0, which equals both None and Diskret, so this holds the discrete
        // value until something assigns another one.
        private ZahlungsverkehrTyp SerialCallTyp;
        private FastSerializableDataSet SerialCallInitSet = null;
        private bool SerialCallIsTemplateSet = false;

        /// <summary>
        /// Art des Aufrufs: Diskret (= None) ist die einzelne Maske, die ihren Datensatz selbst speichert;
        /// EigenUeberweisungTagesListe druckt die Eigenüberweisungen der Tagesliste in Serie.
        /// DefaultValue ist der PrintOwner, EnumDisplayText die ConfigIdF, Description die ConfigIdP des Drucks.
        /// </summary>
        internal enum ZahlungsverkehrTyp
        {
            /// <summary>
            /// All three attribute values are null here, so reading them for None or its alias
            /// Diskret yields no print owner and no configuration ids.
            /// </summary>
            [DefaultValue((string)null)]
            [OfficeKit.Helpers.EnumDisplayText((string)null)]
            [Description((string)null)]
            None = 0,
            /// <summary>
            /// An alias with the same value 0, so Diskret and None compare equal and are
            /// interchangeable in code; turning the value 0 into text may produce either name.
            /// </summary>
            Diskret = None,
            /// <summary>
            /// The owner string joins with dots the company id, the plugin name and the function id
            /// of the Print+Eigenüberweisung ServicePlugin attribute on this class, so it has to
            /// change together with that attribute.
            /// </summary>
            [DefaultValue("KIT.ZahlungsVorgangDiskret.Print+Eigenüberweisung")]
            [OfficeKit.Helpers.EnumDisplayText("Eigenüberweisung")]
            [Description("Print")]
            EigenUeberweisungTagesListe = 1
        }

        #endregion
        #region Angeforderte Progremmgetriebenes ZahlungsVorgangID-Loading   ////////////////////////////

        // Its key type pairs the typed table TZahlungsverkehrVorgang with an int id.
        private TypedTableTypedKey<TZahlungsverkehrVorgang, int> CtorID;
        // Starts null; its message type carries the same typed key type as CtorID.
        private CallbackMessages<TypedTableTypedKey<TZahlungsverkehrVorgang, int>> NewZahlungsVorgangID_Callback = null;
        
        private Dictionary<string, string> CtorPresets = null;

        private PrintJobPersonEigenFremdHandling PersonEigenFremd = null;

        private DataTable dtEigeneKonten = null;

        #endregion

        private bool _GUILock;
        private bool IsQuietEigenUeberweisung;

        #region Steuerelemente

        private IContainer components;
        private OKFixedSizeDetailBindingList FixedSizeBindingList_VScheck;
        private OKFixedSizeDetailBindingList FixedSizeDetailBindingList_Scheinreicher;
        private OKHeaderGroupForMask HGrpZADaten;
        private Label EigenesKontoInfoLbl;
        private OKPanel PanelUebEigUebNN;
        private Label BemerkungLbl;
        private OKTextboxLight Bemerkung;
        private Label NNBetragLbl;
        private Label BetragLbl;
        private Label VZweck2Lbl;
        private OKTextboxLight VZweck2;
        private Label VZweck1Lbl;
        private OKTextbox VZweck1;
        private OKPanel PanelScheckeinVScheck;
        private Label StueckLbl;
        private OKTextboxLight Stueck;
        private Label ScheckbetragLbl;
        // Given the dotted grid appearance in the constructor, which also stops users from adding
        // rows through it.
        private OKGrid DGVVZweck;
        private Label ValutaLbl;
        private OKDateBox Valuta;
        private Label DatumLbl;
        private OKDateBox Datum;
        private OKHeaderGroupForMask HGrpKundenDaten;
        // On scaled displays the constructor hides this control's IBAN and BIC labels, and it
        // sends Tab out of its Ort and Kontonummer fields to EigenesKonto.
        private OKMaskSearch Kunde;
        private OKHeaderGroupForMask HGrpEigeneDaten;
        private OKFixedSizeDetailBindingList FixedSizeDetailBindingList_Ueberweisung;
        private OKFixedSizeDetailBindingList FixedSizeDetailBindingList_EigUeberweisung;
        private OKFixedSizeDetailBindingList FixedSizeDetailBindingList_NN;
        private OKTextbox Gedruckt;
        private OKTextbox EKontonummer;
        private OKTextbox EBank;
        private OKTextbox EBLZ;
        private Label KontonummerLbl;
        private Label BankLbl;
        private Label BLZLbl;
        private Label BeschreibungLbl;
        private OKCommand CmdKontoSearch;
        private OKFormatBox Betrag;
        private OKFormatBox NNBetrag;
        private OKFormatBox Scheckbetrag;
        private Label NachNameLbl;
        private OKTextbox ENachName;
        // Its SelectedIndexChanged and EditButtonClick events are wired in the constructor, and
        // Tab from the Kunde fields lands here.
        private OKCombobox EigenesKonto;
        private OKBorderEdge BE_Detail_T;
        private OKBorderEdge BE_Detail_L;
        private OKBorderEdge BE_Detail_R;
        private OKBorderEdge BE_Detail_B;
        private ButtonSpecHeaderGroup BtnSpcBewertung;
        private OKDetailBusinessObjectToControlBinder NNDetailsToControlBinder;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_Bemerkung;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_Betrag;
        private OKTextbox EScheckEinreicherSchluesselNr;
        private OKTextbox EVScheckNr;
        // Its palette is read in the constructor to fill Backcolor1 and ContentShortTextColor1.
        private OKTextbox dummy;
        private ButtonSpecHeaderGroup BtnSpcEditPerson;
        private ButtonSpecHeaderGroup BtnSpcNewPerson;
        private OKCommand CmdEditPerson;
        private OKCommand CmdNewPerson;
        private Label InhaberLbl;
        private OKTextbox EKontoInhaber;
        private OKCommand CmdClearPerson;
        private ButtonSpecHeaderGroup BtnSpcClearPerson;
        private Label IBANLbl;
        private OKTextbox EIBAN;
        private Label BICLbl;
        private OKTextbox EBIC;
        // Initialized inline, so the helper already exists before the base constructor and
        // InitializeComponent run.
        private ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();

        #endregion

        // InitializeComponent has to run first, because every later step, from the scaling check
        // to event wiring and tab order, works on the controls it creates.
        public ZahlungsVorgangDiskret()
            : base()
        {
            // Layout stays suspended while the designer controls are created and the scaling mode
            // is set, so no layout pass runs on a half-built form.
            SuspendLayout();
            InitializeComponent();
            // A 96 DPI design base in Dpi mode makes AutoScaleFactor the ratio of the current DPI
            // to 96. At 120 DPI it is 1.25; at 96 DPI it is exactly 1.
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;

            // On any scaled display the four border edges and the IBAN and BIC labels of Kunde are
            // hidden; they stay visible only when the width factor is exactly 1. Only the width
            // factor is tested, not the height.
            if (this.AutoScaleFactor.Width != 1)
            {
                this.BE_Detail_B.Visible = false;
                this.BE_Detail_L.Visible = false;
                this.BE_Detail_R.Visible = false;
                this.BE_Detail_T.Visible = false;

                Kunde.IBANLbl.Visible = false;
                Kunde.BICLbl.Visible = false;
            }

            // Passing false resumes layout without forcing an immediate pass; pending changes are
            // applied by the next layout request.
            ResumeLayout(false);

            #region ContextInfos
            // Set before AttachContextInfos runs, so the flag is already in place when that call
            // happens.
            WorkingDataSetUsesGeloeschtFlag = true;

            AttachContextInfos();

            #endregion

            #region Grids
            // Das AussenDataGridView für das DataGridView
            SetGridLayout(
                       this.DGVVZweck
                       , GridAppearance.Dots);
            // With no blank new row shown, users cannot append rows to the purpose grid directly.
            DGVVZweck.AllowUserToAddRows = false;
            // Entering and leaving a row go to one shared handler, so a change of the current row
            // calls it twice: once as the old row is left and once as the new row is entered.
            DGVVZweck.RowLeave += new DataGridViewCellEventHandler(DGVVZweck_RowEnterRowLeave);
            DGVVZweck.RowEnter += new DataGridViewCellEventHandler(DGVVZweck_RowEnterRowLeave);
            #endregion

            #region Schriftfarbe für Header

            // Each description label gets the same fore colour from Wo5Colors, so changing that
            // single value restyles all of them.
            EigenesKontoInfoLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;

            BeschreibungLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            NachNameLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            BLZLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            BankLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            KontonummerLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;

            DatumLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            ValutaLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            VZweck1Lbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            VZweck2Lbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            BetragLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            NNBetragLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            BemerkungLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;

            //Eigenübergabe
            StueckLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            ScheckbetragLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;

            // PanelUebEigUebNN is filled with one solid colour, the active header colour for
            // masks, instead of a two-colour style.
            PanelUebEigUebNN.StateNormal.Color1 = Wo5Colors.HeaderGroupForMaskColorActive;
            PanelUebEigUebNN.StateNormal.ColorStyle = PaletteColorStyle.Solid;

            #endregion

            #region Aktive Reaktionen auf Änderungen der Benutzedaten
            // The handlers for the account choice, the edit button of the account combobox and a
            // change of the customer's rating are attached here, after InitializeComponent has
            // created the controls.
            EigenesKonto.SelectedIndexChanged += new EventHandler(EigenesKonto_SelectedIndexChanged);
            EigenesKonto.EditButtonClick += new IxvoTia.Wo5.GUITools.OKCombobox.EditButtonClickHandler(EigenesKonto_EditButtonClick);
            Kunde.PersonBewertung_FixedChoiceIDChanged += new EventHandler(Kunde_PersonBewertung_FixedChoiceIDChanged);
            #endregion

            //Bemerkungsloader
            SetBemerkungInfo();

            //Infocolor Abfragen für dummy
            Backcolor1 = OKPaletteAccess.GetBackColor1(dummy, PaletteBackStyle.ControlRibbon, PaletteState.Normal);
            // Both colours are taken from the dummy textbox's palette in its normal state and kept
            // in fields for later use.
            ContentShortTextColor1 = OKPaletteAccess.GetContentShortTextColor1(dummy, PaletteContentStyle.HeaderForm, PaletteState.Normal);


            // The seven boxes for owner, name, bank code, bank, IBAN, BIC and account number all
            // get the same info back and fore colours.
            GUIHelpers.SetInputControlInfoStyle(this.EKontoInhaber, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(this.ENachName, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(this.EBLZ, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(this.EBank, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(this.EIBAN, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(this.EBIC, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(this.EKontonummer, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);

            #region korrektes Tab festlegen - aufgrund der neuen Aufteilung des Panels
            // From the Ort and Kontonummer fields of Kunde, Tab moves to EigenesKonto instead of
            // following the search control's own order; both go to the target returned by
            // TabControlTranslator.
            Kunde._Ort.NextTabControl = GUIHelpers.TabControlTranslator(EigenesKonto);
            Kunde._Kontonummer.NextTabControl = GUIHelpers.TabControlTranslator(EigenesKonto);
            #endregion

            #region korrekte Max-Zeichenlänge festlegen
            // VZweck1 and VZweck2 hold at most 54 characters each, which allows 108 characters of
            // purpose text across both lines; Bemerkung holds at most 50.
            VZweck1.MaxLength = 54;
            VZweck2.MaxLength = 54;
            Bemerkung.MaxLength = 50;
            #endregion
        }



        #region Inner Classes
        // Die Geschäftsklassen der Zahlungsarten (BC_Type): die Logik liefert BusinessClassBase.
        public class SEPAUeberweisungBusinessClass : OfficeKit.Business.BusinessObjects.BusinessClassBase
        {
        }

        // Like the class above, it adds no members of its own; its role here is to be a type
        // distinct from the other six payment kinds.
        public class SEPAEigenUeberweisungBusinessClass : OfficeKit.Business.BusinessObjects.BusinessClassBase
        {
        }

        public class UeberweisungBusinessClass : OfficeKit.Business.BusinessObjects.BusinessClassBase
        {
        }

        public class EigenUeberweisungBusinessClass : OfficeKit.Business.BusinessObjects.BusinessClassBase
        {
        }

        public class VerrechnungsScheckBusinessClass : OfficeKit.Business.BusinessObjects.BusinessClassBase
        {
        }

        public class ScheckeinreicherBusinessClass : OfficeKit.Business.BusinessObjects.BusinessClassBase
        {
        }

        public class NachnahmeBusinessClass : OfficeKit.Business.BusinessObjects.BusinessClassBase
        {
        }
        #endregion
    }


}
