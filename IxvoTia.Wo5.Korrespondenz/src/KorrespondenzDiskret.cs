/*
 * Defines the correspondence form that edits letters, e-mails, faxes and short letters, and
 * advertises its entry points to the plugin host through class attributes. The attributes give
 * each document type a create entry, edit and copy entries, an optional default-settings entry and
 * four print services, all served by this one class. The form's pixel constants are written for 96
 * DPI and are rescaled once per DPI change from ScaleControl, before the base scaling runs. The
 * parameterless constructor builds the controls, fixes the design DPI, attaches event handlers and
 * sets input limits. The job-context fields hold the inputs of a call so the correspondence
 * function can be serialized.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.Wo5.Constants;
using IxvoTia.OfficeKit.Plugin;
using global::IxvoTia.OfficeKit.DataBase.DataTableTyping;
using global::IxvoTia.OfficeKit.Business;
using global::IxvoTia.OfficeKit.Printing;
using global::IxvoTia.OfficeKit.Krypton.Toolkit;
using static global::IxvoTia.OfficeKit.UserAccessRights;
using global::IxvoTia.OfficeKit.Shared;

namespace IxvoTia.Wo5.Korrespondenz
{
    // Each document type (Brief, EMail, Fax, Kurzbrief) registers the same pattern of entries:
    // "NeuVonTemplate" as a menu entry needing OfficeKit.UserAccessRights.Right.Write, "Bearbeiten" and "NeuAlsKopie" as GUI
    // plugins, "Grundeinstellung" as a menu entry needing OfficeKit.UserAccessRights.Right.Read | OfficeKit.UserAccessRights.Right.Write, and four
    // IPrintRemoter services for print, PDF, e-mail and Excel. Fax has no "Grundeinstellung"
    // entry. The action and the type are joined with "+" in the third argument, and the menu codes
    // are KIT1.x for new documents and KIT7.x for default settings.
    [MenuListedPluginExt("KIT",
                         "KorrespondenzDiskret",
                         "NeuVonTemplate+Brief",
                         "Brief",
                         "Neu",
                         "Erstellen Sie einen neuen Brief.",
                         "#8EE20E",
                         MenuCategorys.Korrespondenz,
                         "Brief (neu)",
                         "KIT1.0000",
                         // <-- allgemein:
                         StandardScopes.Dokument,
                         OfficeKit.UserAccessRights.Right.Write,
                         // Localization plugin links:
                         "",
                         false)]

    [GUIPlugin("KIT",
               "KorrespondenzDiskret",
               "Bearbeiten+Brief",
               "Brief",
               "bearbeiten",
               "Bearbeiten Sie diesen Brief.",
               "#8EE20E")]

    [GUIPlugin("KIT",
               "KorrespondenzDiskret",
               "NeuAlsKopie+Brief",
               "Brief",
               "Neu als Kopie",
               "Erstellen Sie einen neuen Brief als Kopie eines bestehenden.",
               "#8EE20E")]

    [MenuListedPluginExt("KIT",
                         "KorrespondenzDiskret",
                         "Grundeinstellung+Brief",
                         "Brief",
                         "Voreinstellungen",
                         "Verändern Sie die Voreinstellungen für neue Briefe.",
                         "#270EE2",
                         MenuCategorys.Grundeinstellungen,
                         "Brief (Voreinstellungen)",
                         "KIT7.0000",
                         // <-- allgemein:
                         StandardScopes.Dokument,
                         OfficeKit.UserAccessRights.Right.Read | OfficeKit.UserAccessRights.Right.Write,
                         // Localization plugin links:
                         "",
                         false) ]

    [ServicePlugin("KIT",
                   "KorrespondenzDiskret",
                   "Print+Brief",
                   typeof(IPrintRemoter))]

    [ServicePlugin("KIT",
                   "KorrespondenzDiskret",
                   "PrintAsPDF+Brief",
                   typeof(IPrintRemoter))]
    
    [ServicePlugin("KIT",
                   "KorrespondenzDiskret",
                   "SendAsEMail+Brief",
                   typeof(IPrintRemoter))]

    [ServicePlugin("KIT",
                   "KorrespondenzDiskret",
                   "PrintAsEXCEL+Brief",
                   typeof(IPrintRemoter))]

    [MenuListedPluginExt("KIT",
                         "KorrespondenzDiskret",
                         "NeuVonTemplate+EMail",
                         "EMail",
                         "Neu",
                         "Erstellen Sie eine neue EMail.",
                         "#8EE20E",
                         MenuCategorys.Korrespondenz,
                         "EMail (neu)",
                         "KIT1.0001",
                         // <-- allgemein:
                         StandardScopes.Dokument,
                         OfficeKit.UserAccessRights.Right.Write,
                         // Localization plugin links:
                         "",
                         false)]

    [GUIPlugin("KIT",
               "KorrespondenzDiskret",
               "Bearbeiten+EMail",
               "EMail",
               "bearbeiten",
               "Bearbeiten Sie diese EMail.",
               "#8EE20E")]

    [GUIPlugin("KIT",
               "KorrespondenzDiskret",
               "NeuAlsKopie+EMail",
               "EMail",
               "Neu als Kopie",
               "Erstellen Sie eine neue EMail als Kopie einer bestehenden.",
               "#8EE20E")]

    [MenuListedPluginExt("KIT",
                         "KorrespondenzDiskret",
                         "Grundeinstellung+EMail",
                         "EMail",
                         "Grundeinstellungen",
                         "Verändern Sie die Voreinstellungen für neue EMails.",
                         "#270EE2",
                         MenuCategorys.Grundeinstellungen,
                         "EMail (Voreinstellungen)",
                         "KIT7.0001",
                         // <-- allgemein:
                         StandardScopes.Dokument,
                         OfficeKit.UserAccessRights.Right.Read | OfficeKit.UserAccessRights.Right.Write,
                         // Localization plugin links:
                         "",
                         false) ]

    [ServicePlugin("KIT",
                   "KorrespondenzDiskret",
                   "Print+EMail",
                   typeof(IPrintRemoter))]

    [ServicePlugin("KIT",
                   "KorrespondenzDiskret",
                   "PrintAsPDF+EMail",
                   typeof(IPrintRemoter))]

    [ServicePlugin("KIT",
                   "KorrespondenzDiskret",
                   "SendAsEMail+EMail",
                   typeof(IPrintRemoter))]

    [ServicePlugin("KIT",
                   "KorrespondenzDiskret",
                   "PrintAsEXCEL+EMail",
                   typeof(IPrintRemoter))]

    [MenuListedPluginExt("KIT",
                         "KorrespondenzDiskret",
                         "NeuVonTemplate+Fax",
                         "Fax",
                         "Neu",
                         "Erstellen Sie ein neues Fax.",
                         "#8EE20E",
                         MenuCategorys.Korrespondenz,
                         "Fax (neu)",
                         "KIT1.0002",
                         // <-- allgemein:
                         StandardScopes.Dokument,
                         OfficeKit.UserAccessRights.Right.Write,
                         // Localization plugin links:
                         "",
                         false)]

    [GUIPlugin("KIT",
               "KorrespondenzDiskret",
               "Bearbeiten+Fax",
               "Fax",
               "bearbeiten",
               "Bearbeiten Sie dieses Fax.",
               "#8EE20E")]

    [GUIPlugin("KIT",
               "KorrespondenzDiskret",
               "NeuAlsKopie+Fax",
               "Fax",
               "Neu als Kopie",
               "Erstellen Sie ein neues Fax als Kopie eines bestehenden.",
               "#8EE20E")]

    [ServicePlugin("KIT",
                   "KorrespondenzDiskret",
                   "Print+Fax",
                   typeof(IPrintRemoter))]

    [ServicePlugin("KIT",
                   "KorrespondenzDiskret",
                   "PrintAsPDF+Fax",
                   typeof(IPrintRemoter))]

    [ServicePlugin("KIT",
                   "KorrespondenzDiskret",
                   "SendAsEMail+Fax",
                   typeof(IPrintRemoter))]

    [ServicePlugin("KIT",
                   "KorrespondenzDiskret",
                   "PrintAsEXCEL+Fax",
                   typeof(IPrintRemoter))]

    [MenuListedPluginExt("KIT",
                         "KorrespondenzDiskret",
                         "NeuVonTemplate+Kurzbrief",
                         "Kurzbrief",
                         "Neu",
                         "Erstellen Sie einen neuen Kurzbrief.",
                         "#8EE20E",
                         MenuCategorys.Korrespondenz,
                         "Kurzbrief (neu)",
                         "KIT1.0004",
                         // <-- allgemein:
                         StandardScopes.Dokument,
                         OfficeKit.UserAccessRights.Right.Write,
                         // Localization plugin links:
                         "",
                         false)]

    [GUIPlugin("KIT",
               "KorrespondenzDiskret",
               "Bearbeiten+Kurzbrief",
               "Kurzbrief",
               "bearbeiten",
               "Bearbeiten Sie diesen Kurzbrief.",
               "#8EE20E")]

    [GUIPlugin("KIT",
               "KorrespondenzDiskret",
               "NeuAlsKopie+Kurzbrief",
               "Kurzbrief",
               "Neu als Kopie",
               "Erstellen Sie einen neuen Kurzbrief als Kopie eines bestehenden.",
               "#8EE20E")]

    [MenuListedPluginExt("KIT",
                         "KorrespondenzDiskret",
                         "Grundeinstellung+Kurzbrief",
                         "Kurzbrief",
                         "Grundeinstellungen",
                         "Verändern Sie die Voreinstellungen für neue Kurzbriefe.",
                         "#270EE2",
                         MenuCategorys.Grundeinstellungen,
                         "Kurzbrief (Voreinstellungen)",
                         "KIT7.0003",
                         // <-- allgemein:
                         StandardScopes.Dokument,
                         OfficeKit.UserAccessRights.Right.Read | OfficeKit.UserAccessRights.Right.Write,
                         // Localization plugin links:
                         "",
                         false)]

    [ServicePlugin("KIT",
                   "KorrespondenzDiskret",
                   "Print+Kurzbrief",
                   typeof(IPrintRemoter))]

    [ServicePlugin("KIT",
                   "KorrespondenzDiskret",
                   "PrintAsPDF+Kurzbrief",
                   typeof(IPrintRemoter))]

    [ServicePlugin("KIT",
                   "KorrespondenzDiskret",
                   "SendAsEMail+Kurzbrief",
                   typeof(IPrintRemoter))]

    [ServicePlugin("KIT",
                   "KorrespondenzDiskret",
                   "PrintAsEXCEL+Kurzbrief",
                   typeof(IPrintRemoter))]

    /// <summary>
    /// This form serves for entering and sending letters, e-mails, faxes and short letters.
    /// </summary>
    public sealed partial class KorrespondenzDiskret : Wo5MaskOnlyInputWindow 
    {
        #region -=Klassenvariabeln=-
        #region --- Colors for the RichTextBox:
        // Background color read from the theme palette in the constructor; kept for the
        // RichTextBox styling.
        Color Backcolor1;
        // Text color from the same palette lookup, using the button-group label content style.
        Color ContentShortTextColor1;
        #endregion
        #region --<Description of FixedChoiceIDs from the TKorrespondenz Tabelle>--
        // Name of the fixed-choice column in the TKorrespondenz table that holds the
        // correspondence type.
        private const string cKorrespondenzTyp_FixedChoiceID = "KorrespondenzTyp_FixedChoiceID";
        #endregion
        #region --<Fields>--
        Type BC_Type;
        // Starts as detailed while DetailedLayout starts as simple, so the two layout fields begin
        // with different values.
        private LayoutStyle lastStateDetailed = LayoutStyle.detailed;
        // Column names used when reading or writing the own person, the other person, the user and
        // the date of a correspondence row.
        private const string FieldName_PersonID_Eigen = "PersonID_Eigen";
        private const string FieldName_PersonID_Fremd = "PersonID_Fremd";
        private const string FieldName_BenutzerID = "BenutzerID";
        private const string FieldName_Datum = "Datum";
        // Settings file name; its entries live under the section named by
        // AusgabeVoreinstellung_Section further down.
        private const string KorrespondenzAusgabeVoreinstellungInfoFile = "KorrespondenzAusgabeVoreinstellung.ini";
        #endregion
        #region --<Job-Kontext-Informationen> --> um Korrespondenz Funktion serialisieren zu können
        // These context fields default to null, false or None, which is their state for a call
        // that supplied no such input.
        private PluginColorStyle PCS = null;
        // None until a typed call sets it.
        private KorrespondenzTyp SerialCallTyp = KorrespondenzTyp.None;
        // Initial data set passed with a serialized call; SerialCallIsTemplateSet below records
        // whether that set is a template.
        private SimmoTech.Utils.Data.FastSerializableDataSet SerialCallInitSet = null;
        private bool SerialCallIsTemplateSet = false;
        // Key of the correspondence the form was constructed for; stays null for a new, empty
        // form.
        private TypedTableTypedKey<TKorrespondenz, int> CtorID = null;
        private CallbackMessages<TypedTableTypedKey<TKorrespondenz, int>> NewKorrespondenzID_Callback = null;
        // Preset values keyed by string, supplied at construction.
        private Dictionary<string, string> CtorPresets = null;
        private TableKey RelatedID = null;
        // Attachment contents keyed by string, each held as a raw byte array.
        private Dictionary<string, byte[]> CtorAttachments = null;
        private PrintJobPersonEigenFremdHandling PersonEigenFremd = null;
        // Stays false unless a call asks for the e-mail to be handled without the usual
        // interaction.
        private bool IsQuietEmail = false;
        #endregion
        #region --<Static Variables> ___________________________________________

        // File name of the memento shared by all instances of this form.
        private const string StaticMementoName = "KorrespondenzDiskret.Static.mem";

        #endregion
        #region --<ConfigMemento> ______________________________________________
        // The format uses placeholders 0, 1 and 4 and skips 2 and 3, so String.Format must get at
        // least five arguments or it throws a FormatException; the third and fourth arguments
        // never appear in the name.
        private const string ConfigMementoNameFormat = "{0}.{1}.{4}";
        #endregion
        #region ___ Misc ___
        private String EigPersonInfo = String.Empty;
        // Worked example: a 600-pixel-high window gives an editor height of 600 - 155 = 445 at 96
        // DPI, or 600 - 90 = 510 with the short-letter value below.
        int EditorHeightDiffDefault = 155; // Höhe des Editors ist EditorHeight = Groesse des Fensters - EditorHeightDiff
        int EditorHeightDiffKurzbrief = 90;
        // Top offsets of the editor; the short-letter layout places it higher, at 45 instead of
        // 81.
        int EditorHeightTopDefault = 81;
        int EditorHeightTopKurzbrief = 45;
        // Like every pixel constant in this block, this value is written for 96 DPI and rewritten
        // in place by AdjustConstsToDpi.
        int switchHeight = 900;
        // Heights ordered from smallest to largest: 182 minimum, 200 fax, 210 e-mail, 330 letter,
        // all at 96 DPI.
        int _NeededHeight_Min = 182;
        int _NeededHeight_Fax = 200;
        int _NeededHeight_EMail = 210;
        int _NeededHeight_Brief = 330;
        #endregion
        #endregion
        #region ___ DPI Adjustments ___
        // Records the DPI that the pixel constants currently match; it starts at 96 because the
        // literals above are written for that DPI.
        SizeF ConstsAtDpi = new SizeF(96, 96);

        // Rescales every pixel constant by the vertical auto-scale factor and returns true, or
        // returns false without changes when the constants already match the current DPI. Example
        // at 144 DPI with the design at 96: the factor is 1.5, so 155 becomes 232 (Math.Round
        // rounds 232.5 to the even 232), 900 becomes 1350 and 330 becomes 495.
        bool AdjustConstsToDpi() {
            // SizeF equality compares both width and height, so a change in either axis triggers
            // rescaling.
            if (ConstsAtDpi == CurrentAutoScaleDimensions) return false;

            // Only the height factor is used, since all of these constants are vertical measures.
            EditorHeightDiffDefault = (int)Math.Round(EditorHeightDiffDefault * AutoScaleFactor.Height);
            EditorHeightDiffKurzbrief = (int)Math.Round(EditorHeightDiffKurzbrief * AutoScaleFactor.Height);
            EditorHeightTopDefault = (int)Math.Round(EditorHeightTopDefault * AutoScaleFactor.Height);
            EditorHeightTopKurzbrief = (int)Math.Round(EditorHeightTopKurzbrief * AutoScaleFactor.Height);
            switchHeight = (int)Math.Round(switchHeight * AutoScaleFactor.Height);
            _NeededHeight_Min = (int)Math.Round(_NeededHeight_Min * AutoScaleFactor.Height);
            _NeededHeight_Fax = (int)Math.Round(_NeededHeight_Fax * AutoScaleFactor.Height);
            _NeededHeight_EMail = (int)Math.Round(_NeededHeight_EMail * AutoScaleFactor.Height);
            _NeededHeight_Brief = (int)Math.Round(_NeededHeight_Brief * AutoScaleFactor.Height);

            // Storing the current DPI makes later calls at the same DPI return false, so the
            // constants are not multiplied a second time.
            ConstsAtDpi = CurrentAutoScaleDimensions;
            return true;
        }

        // The base scaling of the form runs only in the call that also rescaled the constants,
        // which keeps the constants and the control sizes in step; when the DPI already matches,
        // for example at 96 DPI, base.ScaleControl is not called.
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified) {
            if (AdjustConstsToDpi()) {
                base.ScaleControl(factor, specified);
            }
        }
        #endregion
        #region ___ Class Structure ___

        // Builds the form: creates the controls, fixes the design DPI, attaches context infos,
        // colors and event handlers, and finally sets the input limits of the text fields.
        public KorrespondenzDiskret() : base() {
// Layout is suspended while the controls are created and the scaling settings are changed, so no
// layout pass runs on a half-built form.
this.SuspendLayout();
            InitializeComponent();
// Declares the form as designed at 96 DPI and scales it by DPI; AutoScaleFactor, and with it
// AdjustConstsToDpi, measures against these 96 by 96 dimensions.
this.AutoScaleDimensions = new SizeF(96, 96); this.AutoScaleMode = AutoScaleMode.Dpi;
// Passing false resumes layout without forcing an immediate layout pass.
this.ResumeLayout(false);
            // Switches on the inherited WorkingDataSetUsesGeloeschtFlag setting right after layout
            // resumes and before the context infos are attached.
            if (true) base.WorkingDataSetUsesGeloeschtFlag = true;
            AttachContextInfos();

            // Label colors are set right after AttachContextInfos and before any event handler is
            // attached.
            SetLableForeColors();
            SetLableBackColors();

            // The button spec on the salutation field gets its own click handler.
            CreateAnrede.Click += new EventHandler(CreateAnrede_Click);
            BtnSignaturSplit.GotFocus += new EventHandler(BtnSignaturSplit_GotFocus);
            // The signature split button reacts both to receiving focus and to opening its
            // drop-down.
            BtnSignaturSplit.DropDown += new EventHandler<ContextPositionMenuArgs>(BtnSignaturSplit_DropDown);
            // All fourteen checkboxes share CheckBox_Click, so any change to that handler affects
            // every one of them.
            Zeichnung.Click += new EventHandler(CheckBox_Click);
            Prospekt.Click += new EventHandler(CheckBox_Click);
            Original.Click += new EventHandler(CheckBox_Click);
            Muster.Click += new EventHandler(CheckBox_Click);
            Kopie.Click += new EventHandler(CheckBox_Click);
            CD.Click += new EventHandler(CheckBox_Click);
            AnlageExtra.Click += new EventHandler(CheckBox_Click);
            Ruecksprache.Click += new EventHandler(CheckBox_Click);
            Zusendung.Click += new EventHandler(CheckBox_Click);
            Kenntnisnahme.Click += new EventHandler(CheckBox_Click);
            Stellungnahme.Click += new EventHandler(CheckBox_Click);
            Erledigung.Click += new EventHandler(CheckBox_Click);
            Anruf.Click += new EventHandler(CheckBox_Click);
            MitBitteExtra.Click += new EventHandler(CheckBox_Click);

            // Resizing the form is handled in KorrespondenzDiskret_SizeChanged.
            SizeChanged += new EventHandler(KorrespondenzDiskret_SizeChanged);
            // Both palette lookups pass the hidden dummy textbox as the control and read the
            // normal state: the inactive standalone-button-group back style for the background and
            // the button-group label style for the text.
            Backcolor1 = GUITools.OKPaletteAccess.GetBackColor1(dummy, PaletteBackStyle.ControlStandaloneButtonGroupInactive, PaletteState.Normal);
            ContentShortTextColor1 = GUITools.OKPaletteAccess.GetContentShortTextColor1(dummy, PaletteContentStyle.ButtonGroupLabel, PaletteState.Normal);
            // Reacts when the rating fixed choice of the selected customer changes.
            Kunde.PersonBewertung_FixedChoiceIDChanged += new EventHandler(Kunde_PersonBewertung_FixedChoiceIDChanged);
            // Both the print and the send split buttons share one focus handler.
            OkButtonPrintSplit.GotFocus += new EventHandler(OkButtonPrintSend_GotFocus);
            OkButtonSendSplit.GotFocus += new EventHandler(OkButtonPrintSend_GotFocus);
            SetBemerkungInfo();

            // Pressing Tab in the date field or in the Bitte field moves focus into the editor's
            // rich text box through the translator.
            Datum.NextTabControl = GUIHelpers.TabControlTranslator(Editor.RtfBox);
            Bitte.NextTabControl = GUIHelpers.TabControlTranslator(Editor.RtfBox);
            // A successful customer search triggers Kunde_SearchSuccessful.
            Kunde.SearchSuccessful += new EventHandler(Kunde_SearchSuccessful);

            // The new, copy and edit actions of the template search point at the
            // KorrespondenzVorlage plugin. Each id joins three parts with dots: the prefix, the
            // plugin name, and an action and type linked by "+", which is the same shape as the
            // attribute arguments on this class.
            DataBaseSearch_Templates.NewPluginID = "KIT.KorrespondenzVorlage.NeuVonTemplate+Standardbrief";
            DataBaseSearch_Templates.NewAsCopyPluginID = "KIT.KorrespondenzVorlage.NeuAlsKopie+Standardbrief";
            DataBaseSearch_Templates.EditPluginID = "KIT.KorrespondenzVorlage.Bearbeiten+Standardbrief";
            // Input limits: subject 255 characters, salutation 100, Anlage and Bitte 50 each.
            Betreff.MaxLength = 255;
            Anrede.MaxLength = 100;
            Anlage.MaxLength = 50;
            Bitte.MaxLength = 50;
        }

        /// <summary>
        /// Creates a new empty instance of the KorrespondenzDiskret form.
        /// </summary>
        /// <param name="NewKorrespondenzID_Callback"> Callback that allows to jump into the opened
        /// plugin and select the newly generated correspondence for showing.</param>
        public KorrespondenzDiskret(CallbackMessages<TypedTableTypedKey<TKorrespondenz, int>> NewKorrespondenzID_Callback)
            : this(null, NewKorrespondenzID_Callback) {
        }
        /// <summary>
        /// Loads an existing correspondence and shows it. 
        /// </summary>
        /// <param name="ExistingID"></param>
        public KorrespondenzDiskret(TypedTableTypedKey<TKorrespondenz, int> ExistingID)
            : this(ExistingID, null) {
        }
        /// <summary>
        /// Creates a new empty instance of the KorrespondenzDiskret form preselected for the given customer.
        /// </summary>
        /// <param name="NewKorrespondenzID_Callback"> Callback that allows to jump into the opened
        /// plugin and select the newly generated correspondence for showing.</param>
        /// <param name="PersonID"> Customer of the new instance</param>
        public KorrespondenzDiskret(CallbackMessages<TypedTableTypedKey<TKorrespondenz, int>> NewKorrespondenzID_Callback, TypedTableTypedKey<TPerson, int> PersonID)
            : this(null, NewKorrespondenzID_Callback, PersonID, null) {
        }
        /// <summary>
        /// Creates a new instance of the KorrespondenzDiskret form from a template.
        /// </summary>
        /// <param name="NewKorrespondenzID_Callback"> Callback that allows to jump into the opened
        /// plugin and select the newly generated correspondence for showing.</param>
        public KorrespondenzDiskret(TypedTableTypedKey<TKorrespondenz, int> TemplateID, CallbackMessages<TypedTableTypedKey<TKorrespondenz, int>> NewKorrespondenzID_Callback)
            : this(TemplateID, NewKorrespondenzID_Callback, null) {
        }

        // Maps each process started for an attachment to a string; it starts empty.
        Dictionary<Process, String> OpenAttachementProcesses = new Dictionary<Process, string>();
        #region ___ Motor ___
        // Section name inside the file named by KorrespondenzAusgabeVoreinstellungInfoFile.
        const string AusgabeVoreinstellung_Section = "AusgabeVoreinstellung";

        int _PNr;
        EinfuegeOption EinfuegeOption_Betreff;
        EinfuegeOption EinfuegeOption_Text;
        ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();
        // Starts as simple, unlike lastStateDetailed, which starts as detailed.
        LayoutStyle DetailedLayout = LayoutStyle.simple;
        // Search settings memento, created with its default values for every instance.
        SearchConfigMemento SearchConfig = new SearchConfigMemento();
        OKBindingSource _AttachmentSource;
        #endregion
        #endregion
        #region ___ Controls ___
        private System.ComponentModel.IContainer components;
        private OKSplitContainer SplitContainer;
        private OKHeaderGroupForMask HGrpSchriftverkehrSuchen;
        private OKHeaderGroupForMask HGrpKunde;
        private OKMaskSearch Kunde;
        private OKHeaderGroupForMask HGrpDokument;
        private OKButton LetzterInhalt;
        private OKButton AnEmpfaenger;
        private OKButton LetzterAnEmpfaenger;
        private OKButton StandardbriefSuchen;
        private LateBinder lateBinder1;
        private Label AnredeLbl;
        private OKTextbox Anrede;
        private Label BetreffLbl;
        private OKTextboxLight Betreff;
        private Label DateLbl;
        private OKDateBox Datum;
        private ButtonSpecAny CreateAnrede;
        private OKSplitContainer SplitContainerEditor;
        private OKRichTextEditorLight Editor;
        private OKCheckBox Muster;
        private OKCheckBox Prospekt;
        private OKCheckBox Zeichnung;
        private OKBorderEdge DivMitDerBitteUm;
        private OKBorderEdge DivAlsAnlage;
        private OKCheckBox AnlageExtra;
        private OKCheckBox CD;
        private OKCheckBox Kopie;
        private OKTextboxLight Bitte;
        private OKCheckBox MitBitteExtra;
        private OKCheckBox Anruf;
        private OKCheckBox Erledigung;
        private OKCheckBox Stellungnahme;
        private OKCheckBox Kenntnisnahme;
        private OKCheckBox Zusendung;
        private OKCheckBox Ruecksprache;
        private OKTextboxLight Anlage;
        private OKCheckBox Original;
        private OKDetailBusinessObjectToControlBinder KorrespondenzZusatzToControl;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_PNr;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_Anlage;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_Bitte;
        private OKDetailBusinessObjectToControlBinder KorrespondenzZusaetzeToControlBinder;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_Fax;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_Email;
        private OKDataBaseSearch DataBaseSearch_Korrespondenz;
        private OKDataBaseSearch.SearchTrigger_Click searchTrigger_LetzterAnEmpfaenger;
        private OKDataBaseSearch.SearchTrigger_Click searchTrigger_AnEmpfaenger;
        private OKDataBaseSearch.SearchTrigger_Click searchTrigger_LetzterInhalt;
        private OKSearchDataSetDefinition_PluginOwned SearchDataSetDefinition_KorrespondenzFull;
        private OKSearchDataSetDefinition_PluginOwned SearchDataSetDefinition_KorrespondenzTop;
        private OKButton AlleBriefeSuchen;
        private Label AlsAnlageLbl;
        private Label MitDerBitteUmLbl;
        private ButtonSpecHeaderGroup BtnSpcBewertung;
        private Label AnhangLbl;
        private OKGroup AnhaengeGrp;
        private FlowLayoutPanel Anhaenge;
        private OKButton BtnAnhangHinzufügen;
        private OKSplitButton AttachmentButtonTemplate;
        private KryptonContextMenuItem AttachmentItemSaveAs;
        private KryptonContextMenuItem AttachmentItemDelete;
        private KryptonContextMenuItem AttachmentItemOpen;
        private OKDataBaseSearch DataBaseSearch_Templates;
        private OKDataBaseSearch.SearchTrigger_Click searchTrigger_Standardbrief;
        private OKSearchDataSetDefinition_PluginOwned okSearchDataSetDefinition_Standardbrief;
        private OKSearchDataSetDefinition_PluginOwned okSearchDataSetDefinition_KorrespondenzFast;
        private OKDataBaseSearch.SearchTrigger_Click searchTrigger_AllCorrespondence;
        // Hidden textbox whose only job in the constructor is to serve as the control for the two
        // palette color lookups.
        private OKTextbox dummy;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_DatumVersand;
        private OKDateBox DatumVersand;
        private OKCommand CmdClearPerson;
        private ButtonSpecHeaderGroup BtnSpcClearPerson;
        private OwnedSearchDefinitionExtender ownedSearchDefinitionExtender1;
        private OKSplitButton BtnSignaturSplit;
        #endregion
    }
}
