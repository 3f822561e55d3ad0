using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.Wo5.GUITools;
using System.Windows.Forms;


namespace IxvoTia.Wo5.Personen
{

    partial class PersonEigen
    {
        #region VS-Designer generated code

        private System.ComponentModel.IContainer components;
        private OKHeaderGroupForMask HGrpStammdaten;
        private OKMaskSearch Stammdaten;
        private OKHeaderGroupForMask HGrpZusaetze;
        private System.Windows.Forms.Label WwwLbl;
        private System.Windows.Forms.Label EMailLbl;
        private System.Windows.Forms.Label FaxLbl;
        private System.Windows.Forms.Label MobilLbl;
        private System.Windows.Forms.Label Telefon2Lbl;
        private System.Windows.Forms.Label Telefon1Lbl;
        private OKTextboxLight EMail;
        private OKTextboxLight Mobil;
        private OKTextboxLight Www;
        private OKTextboxLight Fax;
        private OKTextboxLight Telefon2;
        private OKTextboxLight Telefon1;
        private OKHeaderGroupForMask HGrpBriefAuftrag;
        private System.Windows.Forms.Label EigeneAnschriftInAdrLbl;
        private OKTextbox EigeneAnschriftInAdr;
        private OKTextboxLight Fusszeile4;
        private System.Windows.Forms.Label Fusszeile4Lbl;
        private OKTextboxLight Fusszeile3;
        private System.Windows.Forms.Label Fusszeile3Lbl;
        private OKTextboxLight Fusszeile2;
        private System.Windows.Forms.Label Fusszeile2Lbl;
        private OKTextboxLight Fusszeile1;
        private System.Windows.Forms.Label Fusszeile1Lbl;
        private OKTextboxLight UnterschriftFloskel;
        private System.Windows.Forms.Label UnterschriftFloskelLbl;
        private OKHeaderGroupForMask HGrpKonten;
        private OKHeaderGroupForMask HGrpLogo;
        private OKListBox Konten;
        private OKRichTextBox KontoDetail;
        private IxvoTia.OfficeKit.Business.LateBinder lateBinder1;
        private ButtonSpecAny CreateAnrede;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder PersonKommunikationsDatenToControlBinder;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding DB_Telefon1;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding DB_Telefon2;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding DB_Fax;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding DB_Mobil;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding DB_Email;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding DB_WWW;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder EigenZusätzeToControlBinder;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding DB_FusszeilenText1;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding DB_FusszeilenText2;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding DB_FusszeilenText3;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding DB_FusszeilenText4;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding DB_Signatur;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding DB_AnschriftAbsenderKurz;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding DB_Logo;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding DB_IsStandard;
        private System.Windows.Forms.Label KontenBeschreibungLbl;
        private OKBorderEdge BE_Right_Konto;
        private OKBorderEdge BE_Left_Konto;
        private OKBorderEdge BE_Bottom_Konto;
        private OKGroup GEigenLogo;
        private OKLogoBox Logo;
        private OKButton BtnLogoLeeren;
        private OKButton BtnLogoAusZW;
        private OKButton BtnKontoDelete;
        private OKButton BtnKontoEdit;
        private OKButton BtnKontoNew;
        private OKCheckBox ChBxStandarddaten;
        private OKCheckBox ChBxFusszeilen;
        private OKCheckBox ChBxLogo;
        private OKCheckBox ChBxLeerzeile;
        private OKCheckBox ChIsStandard;
        private OKTextbox PersonID;
        private OKHeaderGroupForMask HGrpEMailSMTP;
        private OKCheckBox PopBeforeSmtp;
        private OKCombobox EmailAuthMode;
        private System.Windows.Forms.Label SmtpPasswordLbl;
        private System.Windows.Forms.Label SmtpUserLbl;
        private System.Windows.Forms.Label SmtpServerLbl;
        private OKTextboxLight SmtpPassword;
        private OKTextboxLight SmtpUser;
        private OKTextboxLight SmtpServer;
        private System.Windows.Forms.Label SmtpPortLbl;
        private OKTextboxLight SmtpPort;
        private System.Windows.Forms.Label PopPortLbl;
        private OKTextboxLight PopPort;
        private System.Windows.Forms.Label PopPasswordLbl;
        private System.Windows.Forms.Label PopUserLbl;
        private System.Windows.Forms.Label PopServerLbl;
        private OKTextboxLight PopPassword;
        private OKTextboxLight PopUser;
        private OKTextboxLight PopServer;
        private System.Windows.Forms.Label OAuth2ClientIDLbl;
        private System.Windows.Forms.Label OAuth2TenantIDLbl;
        private System.Windows.Forms.Label OAuth2RedirectLbl;
        private System.Windows.Forms.Label OAuth2ScopesLbl;
        private OKTextboxLight OAuth2ClientID;
        private OKTextboxLight OAuth2TenantID;
        private OKTextboxLight OAuth2Redirect;
        private OKTextboxLight OAuth2Scopes;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder EMailSettingsToControlBinder;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding DB_PopServer;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding DB_PopPort;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding DB_PopUser;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding DB_PopPassword;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding DB_PopBeforeSmtp;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding DB_SmtpServer;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding DB_SmtpPort;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding DB_SmtpUser;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding DB_SmtpPassword;
        private OKHeaderGroupForMask HGrpEMailPOP3;
        private OKHeaderGroupForMask HGrpEMailOAuth2;
        private OKCheckBox SmtpSSL;
        private OKCheckBox PopSSL;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding DB_SmtpSSL;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding DB_PopSSL;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding DB_SenderEmail;
        private OKTextbox ZahlungsverkehrKontoID;



        private Label Logo_DPILbl;
        private OKNumericUpDown Logo_DPI;
        private OKButton BtnLogoFromFile;
        private ErrorProvider ErrProvider;
        private Label EMailLbl1;
        private OKTextboxLight EMail1;
        private OKPanel PanelInternetzugang;
        private OKButton BtnInternetzugang;
        private OKTextbox dummy;
        private Label LblEMailAnzeigeName;
        private OKTextboxLight EMailAnzeigeName;
        private IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding DB_SenderAnzeigeName;
        private Label LblInternetzugangEinrichten;
        private Label Logo_DruckHoeheLbl;
        private Label Logo_DruckBreiteLbl;
        private OKButton BtnTestdruck;
        private OKFormatBox Logo_DruckHoehe;
        private OKFormatBox Logo_DruckBreite;
        private Label UStIdLbl;
        private OKTextboxLight UStIdNr;
        private OKPage PageAllgemein;
        private OKPage PageLogoKonten;
        private OKPage PageEMailSettings;
        private ButtonSpecHeaderGroup BtnSpcWizardAusfuehren;
        private ButtonSpecHeaderGroup BtnSpcTestSettings;
        private Label LblFesteGroesseInfo;
        private OKCheckBox ChBxStandarddatenFax;
        private OKLinkLabel PDFFußzeilenVariablenLLbl;

        #endregion
    }
}
