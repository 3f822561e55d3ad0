/*
 * A Windows Forms input window that edits a person record through several constructor overloads,
 * all of which chain into the parameterless constructor so the designer controls exist before any
 * field is set. The data constructors only store what they get (a person key, a callback for a new
 * person's key, field presets, or an account key with its callback) in fields for the rest of the
 * partial class. CustomSettings builds one PluginColorStyle from PluginColor and applies it to the
 * group boxes, input fields, the Stammdaten part and the navigator content. The constants hold
 * page, table, field and column names used as string keys.
 */
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.GUITools;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.Wo5.GUITools;


namespace IxvoTia.Wo5.Personen
{

    public sealed partial class PersonEigen : Wo5MaskOnlyInputWindow
    {
        /// <summary>
        /// Passes a null template, so the chain ends in the three-argument constructor with presets
        /// also null.
        /// </summary>
        public PersonEigen(CallbackMessages<TypedTableTypedKey<TPerson, int>> NewPersonID_Callback)
        : this(null, NewPersonID_Callback)
        {
        }
        /// <summary>
        /// The key lands in CtorID, the same field a template key uses, and NewPersonID_Callback
        /// stays null.
        /// </summary>
        public PersonEigen(TypedTableTypedKey<TPerson, int> ExistingID)
        : this(ExistingID, null)
        {
        }
        public PersonEigen(TypedTableTypedKey<TPerson, int> TemplateID, CallbackMessages<TypedTableTypedKey<TPerson, int>> NewPersonID_Callback)
        : this(TemplateID, NewPersonID_Callback, null)
        {
        }
        // Der Konstruktor, auf den die anderen aufsetzen: erst die Steuerelemente, dann die DPI-Skalierung.
        public PersonEigen()
        {
            // Suspending layout lets the controls be created and the scaling mode set in one pass;
            // ResumeLayout(false) then ends the suspension without forcing an immediate layout.
            this.SuspendLayout();
            InitializeComponent();
            // With a 96 DPI baseline, designer sizes count as 100 percent and are scaled by the
            // screen's ratio, so 144 DPI gives a factor of 1.5.
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Runs this() first, so the controls already exist when the three values are stored.
        /// </summary>
        public PersonEigen(TypedTableTypedKey<TPerson, int> TemplateID, CallbackMessages<TypedTableTypedKey<TPerson, int>> NewPersonID_Callback, Dictionary<string, string> Presets)
        : this()
        {
            CtorID = TemplateID;
            this.NewPersonID_Callback = NewPersonID_Callback;
            CtorPresets = Presets;
        }

        /// <summary>
        /// For choosing a primary account, CtorID, NewPersonID_Callback and CtorPresets keep their
        /// null defaults.
        /// </summary>
        public PersonEigen(TableKey CallingPrimaryKontoKey, ICallbackMessages<TypedTableTypedKey<TZahlungsverkehrKonto, int>> PrimaryKontoKeyCallback)
        : this()
        {
            // Wraps the caller's callback interface in a TypedKeyCallback instead of keeping it
            // directly.
            this.PrimaryKontoKeyCallback = new TypedKeyCallback<TZahlungsverkehrKonto ,int>(PrimaryKontoKeyCallback);
            this.CallingPrimaryKontoKey = CallingPrimaryKontoKey;
        }


        protected override void OnContextInformation(object sender, OKInfoEventArgs e)
        {
            base.OnContextInformation(sender, e);
        }

        private void AttachContextInfos()
        {
        }

        protected override void CustomSettings()
        {
            base.CustomSettings();

            // A single style instance is built here and handed to Stammdaten before the other
            // controls are styled, so all of them share the same colour set.
            PCS = new PluginColorStyle(this.PluginColor);

            Stammdaten.PCS = PCS;

            StyleHelper.ActiveStyle(HGrpBriefAuftrag, PCS);
            StyleHelper.ActiveStyle(HGrpEMailPOP3, PCS);
            StyleHelper.ActiveStyle(HGrpEMailOAuth2, PCS);
            StyleHelper.ActiveStyle(HGrpEMailSMTP, PCS);
            StyleHelper.ActiveStyle(HGrpKonten, PCS);
            StyleHelper.ActiveStyle(HGrpLogo, PCS);
            StyleHelper.ActiveStyle(HGrpStammdaten, PCS);
            StyleHelper.ActiveStyle(HGrpZusaetze, PCS);
            // This panel gets the fixed detail-form back colour from Wo5Colors rather than the
            // plugin colour style.
            PanelInternetzugang.StateNormal.Color1 = Wo5Colors.DetailFormBackColor;
            StyleHelper.ActiveStyle(GEigenLogo, PCS);

            StyleHelper.ActiveStyle(EMail, PCS);
            StyleHelper.ActiveStyle(Mobil, PCS);
            StyleHelper.ActiveStyle(Www, PCS);
            StyleHelper.ActiveStyle(Fax, PCS);
            StyleHelper.ActiveStyle(Telefon2, PCS);
            StyleHelper.ActiveStyle(Telefon1, PCS);
            StyleHelper.ActiveStyle(Fusszeile1, PCS);
            StyleHelper.ActiveStyle(Fusszeile2, PCS);
            StyleHelper.ActiveStyle(Fusszeile3, PCS);
            StyleHelper.ActiveStyle(Fusszeile4, PCS);
            StyleHelper.ActiveStyle(UnterschriftFloskel, PCS);

            StyleHelper.ActiveStyle(SmtpPassword, PCS);
            StyleHelper.ActiveStyle(SmtpUser, PCS);
            StyleHelper.ActiveStyle(SmtpServer, PCS);
            StyleHelper.ActiveStyle(SmtpPort, PCS);
            StyleHelper.ActiveStyle(PopPort, PCS);
            StyleHelper.ActiveStyle(PopPassword, PCS);
            StyleHelper.ActiveStyle(PopUser, PCS);
            StyleHelper.ActiveStyle(PopServer, PCS);
            StyleHelper.ActiveStyle(EMail1, PCS);
            StyleHelper.ActiveStyle(EMailAnzeigeName, PCS);
           
            StyleHelper.ActiveStyle(UStIdNr, PCS);
            StyleHelper.ActiveStyle(EigeneAnschriftInAdr, PCS);
            StyleHelper.ActiveStyle(PersonID, PCS);
            StyleHelper.ActiveStyle(ZahlungsverkehrKontoID, PCS);

            StyleHelper.ActiveStyle(Konten, PCS);
            StyleHelper.ActiveStyle(Logo_DPI, PCS);

            StyleHelper.ActiveStyle(GEigenLogo, PCS);

            // The navigator content goes through ActiveStyleContent rather than ActiveStyle.
            StyleHelper.ActiveStyleContent(OkNavigatorContent, PCS);
        }

        #region Felder 

        /// <summary>
        /// Both flags start false.
        /// </summary>
        bool TestdruckAfterLogoInsertNeeded = false;
        bool KontoDeleted = false;

        Color Backcolor1;
        Color ContentShortTextColor1;

        /// <summary>
        /// Composite format with four placeholders, where a dot follows the first and the other
        /// three are joined directly, so the arguments "A", "b", "c", "d" give "A.bcd".
        /// </summary>
        private const string CreationIdFormat = "{0}.{1}{2}{3}";
        private const string CompanyID_PluginID_PersonEigeneKonten = "KIT.PersonEigenKonto";
        private const string PageName_PageAllgemein = "PageAllgemein";
        private const string PageName_PageLogoKonten = "PageLogoKonten";
        private const string PageName_PageEMailSettings = "PageEMailSettings";



        /// <summary>
        /// String key names; a typo here only surfaces at runtime, because the compiler cannot
        /// check them.
        /// </summary>
        private const string PersonTyp_FixedChoiceID = "PersonTyp_FixedChoiceID";

        private const string TableName_Person = "TPerson";

        private const string FieldName_ZahlungsverkehrKontoID = "ZahlungsverkehrKontoID";
        private const string FieldName_BenutzerID = "BenutzerID";

        PluginColorStyle PCS;

        TypedTableTypedKey<TPerson, int> CtorID;
        CallbackMessages<TypedTableTypedKey<TPerson, int>> NewPersonID_Callback;
        Dictionary<string, string> CtorPresets;
        TypedKeyCallback<int> PrimaryKontoKeyCallback;
        TableKey CallingPrimaryKontoKey;
        #endregion
        #region Column- Names

        /// <summary>
        /// Column names of the account data used on the logo and accounts page; they must match the
        /// column names in the data source exactly.
        /// </summary>
        private const string ColumnName_Bezeichnung = "Bezeichnung";
        private const string ColumnName_Inhaber = "Inhaber";
        private const string ColumnName_Bank = "Bank";
        private const string ColumnName_BLZ = "BLZ";
        private const string ColumnName_Konto = "Konto";
        private const string ColumnName_IBAN = "IBAN";
        private const string ColumnName_BIC = "BIC";
        private const string ColumnName_VScheckNr = "VScheckNr";
        private const string ColumnName_TxtSchluessel = "ScheckEinreicherSchlüsselNr";
        private const string ColumnName_Waehrung = "Waehrung";

        #endregion

        #region EMail - Settings
        /// <summary>
        /// Starts at 0 until the e-mail settings set an authentication mode.
        /// </summary>
        int lastEmailAuthMode = 0;
        #endregion
    }
}
