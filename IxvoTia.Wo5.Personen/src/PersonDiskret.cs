/*
 * Declares the Windows Forms input mask for a person record (TPerson) as a sealed partial class.
 * It derives from Wo5MaskOnlyInputWindow and implements IModalServicePlugin. The parameterless
 * constructor builds the controls and applies DPI scaling. It then wires click, change and sort
 * handlers, caps the lengths of the text fields, and sets up the read-only Fahrzeug grid and its
 * search plugin IDs. The three overloaded constructors chain down to a three-argument constructor,
 * passing null for any ID, callback or presets the caller leaves out. Lifetime guards are kept in
 * one list and handed to KITLifetimeService, and DetachEvents undoes the one page-change
 * subscription made in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Remoting;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUITools;


namespace IxvoTia.Wo5.Personen
{
    /// <summary>
    /// Person als Maske
    /// </summary>
#region Attributierung
#endregion Attributierung
public sealed partial class PersonDiskret : Wo5MaskOnlyInputWindow, IModalServicePlugin
    {
        #region Zeitweise Zwischenspeicherung gelöschter Fahrzeuge
        private bool FahrzeugDeleted; // wird in InternalAfterBL_Finished abgefragt, nachdem während der Laufzeit ein Fahrzeugeintrag gelöscht wurde
        #endregion Zeitweise Zwischenspeicherung gelöschter Fahrzeuge

        #region Konstanten für die Korrespondenzsprache
        private const string TableName_Person           = "TPerson";
        private const string FieldName_BenutzerID       = "BenutzerID";
        private const string FieldName_FahrzeugID       = "FahrzeugID";
        #endregion Konstanten für die Korrespondenzsprache
        #region Konstanten für die Seiten
        /// <summary>
        /// These strings are the same as the names of the page fields PageStammdaten,
        /// PageLieferadresse, PageKontoUndVertreter, PageFahrzeuge, PageRechnung and PageZusaetze
        /// declared below, so a page and its name constant have to be renamed together.
        /// </summary>
        private const string PageName_PageStammdaten            = "PageStammdaten";
        private const string PageName_PageLieferadresse         = "PageLieferadresse";
        private const string PageName_PageKontoUndVertreter     = "PageKontoUndVertreter";
        private const string PageName_PageFahrzeuge             = "PageFahrzeuge";
        private const string PageName_PageRechnung              = "PageRechnung";
        private const string PageName_PageZusaetze              = "PageZusaetze";
        #endregion Konstanten für die Seiten
        #region IKitLifetimeHandling Implementierung
        /// <summary>
        /// Laufzeitzustand der SQL Suchmaske
        /// </summary>
        private PersonDiskretState SearchConfig = new PersonDiskretState();
        /// <summary>
        /// The list is created once and is readonly, so the LifetimeGuards getter always returns
        /// this same instance, and callers add to or remove from it directly.
        /// </summary>
        private readonly List<IKitSponsor> _LifetimeGuards = new List<IKitSponsor>();
        public List<IKitSponsor> LifetimeGuards { get { return _LifetimeGuards; } }
        /// <summary>
        /// LiveWith and LiveWithout only pass this form and the given guard on to
        /// KITLifetimeService; the form keeps no state of its own for them.
        /// </summary>
        public void LiveWith(object LifetimeGuard) { KITLifetimeService.LiveWith(this, LifetimeGuard); }
        public void LiveWithout(object LifetimeGuard) { KITLifetimeService.LiveWithout(this, LifetimeGuard); }
        #endregion IKitLifetimeHandling Implementierung
        #region Konstanten
        /// <summary>
        /// This is the common prefix of the three Fahrzeug plugin IDs built in the parameterless
        /// constructor; for example, appending ".Bearbeiten+Fahrzeug" gives
        /// "KIT.FahrzeugstammDiskret.Bearbeiten+Fahrzeug".
        /// </summary>
        private const string CompanyID_PluginID_Fahrzeug     = "KIT.FahrzeugstammDiskret";
        private const string PersonTyp_FixedChoiceID         = "PersonTyp_FixedChoiceID";
        /// <summary>
        /// This composite format takes four arguments, puts a dot only after the first and joins
        /// the rest directly; for example, String.Format with "A", "B", "C", "D" gives "A.BCD".
        /// </summary>
        private const string CreationIdFormat                = "{0}.{1}{2}{3}";
        #endregion Konstanten
        #region Private Eigenschaften
        private PluginColorStyle PCS;
        private TypedTableTypedKey<TPerson, int> CtorID;
        private CallbackMessages<TypedTableTypedKey<TPerson, int>> NewPersonID_Callback;
        private Dictionary<string, string> CtorPresets;
        private TableKey RelatedID;
        private bool PostBLInitDone;
        #endregion Private Eigenschaften
        #region Steuerelemente
        private System.ComponentModel.IContainer components;
        private OKHeaderGroupForMask HGrpBemerkungen;
        private OKTextboxLight EMail;
        private OKTextboxLight MeineKundennummerDort;
        private OKTextboxLight Mobil;
        private OKTextboxLight Www;
        private OKTextbox Fax;
        private OKTextbox Telefon2;
        private OKTextboxLight Telefon1;
        private OKHeaderGroupForMask HGrpZusaetze;
        private OKHeaderGroupForMask HGrpStammdaten;
        private OKHeaderGroupForMask HGrpLieferAnschrift;
        private OKTextboxLight Bemerkung;
        private OKTextboxLight Suchnotiz;
        private LateBinder lateBinder1;
        private Label Telefon1Lbl;
        private Label MeineKundennummerDortLbl;
        private Label WwwLbl;
        private Label EMailLbl;
        private Label FaxLbl;
        private Label MobilLbl;
        private Label Telefon2Lbl;
        private Label BemerkungLbl;
        private Label SuchnotizLbl;
        private Label PreisgruppeLbl;
        private OKCombobox Preisgruppe;
        private OKButton GruppenEdit;
        private OKCheckListBox Gruppen;
        private Label GruppenLbl;
        private OKMaskSearch Stammdaten;
        private OKPanel PanelLieferanschriftBtn;
        private OKMaskSearch Lieferanschrift;
        private OKButton DatenAusRechnungsanschrift;
        private Label SuchnotizInfoLbl;
        private OKHeaderGroupForMask HGrpVertreter;
        private OKHeaderGroupForMask HGrpKonto;
        private OKMaskSearch Konto;
        private OKMaskSearch Vertreter;
        private Label BriefanredeLbl;
        private OKTextbox Briefanrede;
        private ButtonSpecAny CreateAnrede;
        private OKDetailBusinessObjectToControlBinder KorrespondenzToControlBinder;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_LieferAnrede;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_LieferTitel;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_LieferNachname;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_LieferVorname;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_LieferFirma;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_LieferZusatz1;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_LieferZusatz2;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_LieferStrasse;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_LieferPLZ;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_LieferOrt;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_LieferLand;
        private OKDetailBusinessObjectToControlBinder PersonFremdZusätzeToControlBinder;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_Bemerkung;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_SuchNotiz;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_Nummer;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_NummerBeiPerson;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_PersonPreisGruppe;
        private OKDetailBusinessObjectToControlBinder PersonKommunikationsDatenToControlBinder;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_Telefon1;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_Telefon2;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_Fax;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_Mobil;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_Email;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_WWW;
        private OKDetailBusinessObjectToControlBinder PersonRelationZuPersonToControlBinder;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_PersonID_Related;
        private OKDetailBusinessObjectToControlBinder ZahlungsverkehrKontoToControlBinder;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_StandardWährung;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_Bank;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_BLZ;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_Konto;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_KontoBeschreibung;
        private OKButton LieferanschriftLeeren;
        private ButtonSpecAny InheritFromTel1_To_Tel2;
        private ButtonSpecAny InheritFromTel1_To_Fax;
        private OKCombobox Bewertung;
        private Label BewertungLbl;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_Bewertung;
        private PictureBox BewertungPicture;
        private ImageList imgList;
        private ErrorProvider ErrProvider;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_KontoInhaber;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_IBAN;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_BIC;
        private OKPage PageStammdaten;
        private OKPage PageLieferadresse;
        private OKPage PageKontoUndVertreter;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_MandatsrefNr;
        private KryptonPage PageFahrzeuge;
        private OKHeaderGroupForMask HGrpFahrzeuge;
        private OKButton BtnFahrzeugSearch;
        private Label FahrzeugeBeschreibungLbl;
        private OKGroup GroupFahrzeuge;
        private OKGrid DGVFahrzeuge;
        private OKDataBaseSearch DataBaseSearch_Fahrzeug;
        private OKDataBaseSearch.SearchTrigger_Click searchTrigger_FahrzeugSuchen;
        private OwnedSearchDefinitionExtender ownedSearchDefinitionExtender_Fahrzeug;
        private OKSearchDataSetDefinition_PluginOwned SearchDataSetDefinition_Fahrzeug;
        private KryptonPage PageRechnung;
        private OKHeaderGroupForMask HGrpZahlungskonditionen;
        private Label SkontoLbl;
        private Label ZahlungszielLbl;
        private OKCombobox Skonto;
        private OKCombobox Zahlungsziel;
        private KryptonPage PageZusaetze;
        private OKHeaderGroupForMask HGrpXRechnung;
        private Label LeitwegIdLbl;
        private Label LeitwegIDStellenInfoLbl;
        private OKTextboxLight LeitwegID;
        private OKDetailBusinessObjectToControlBinder.DetailBinding DB_LeitwegID;
        private OKButton btnLeitwegIDPruefen;
        private Label LeitwegIDPruefungLbl;
        #endregion Steuerelemente
        /// <summary>
        /// Konstruktor für einen neuen Datensatz<see cref="Form">Form</see> mit Rückgabemöglichkeit.
        /// </summary>
        /// <param name="NewPersonID_Callback">Handler für die Rückgabe der ID</param>
        public PersonDiskret(CallbackMessages<TypedTableTypedKey<TPerson, int>> NewPersonID_Callback)
            : this((TypedTableTypedKey<TPerson, int>)null, NewPersonID_Callback)
        {
        }

        /// <summary>
        /// Konstruktor für einen existierenden Datensatz
        /// </summary>
        /// <param name="ExistingID">Datensatzauswahl</param>
        public PersonDiskret(TypedTableTypedKey<TPerson, int> ExistingID)
            : this(ExistingID, null)
        {
        }

        /// <summary>
        /// Konstruktor für einen Neuanleger
        /// </summary>
        /// <param name="TemplateID">Datensatz ID für ein neuer Datensatz</param>
        /// <param name="NewPersonID_Callback">Handler für die Rückgabe der ID</param>
        public PersonDiskret(TypedTableTypedKey<TPerson, int> TemplateID, CallbackMessages<TypedTableTypedKey<TPerson, int>> NewPersonID_Callback)
            : this(TemplateID, NewPersonID_Callback, null)
        {
        }
        /// <summary>
        /// This constructor takes no record ID, callback or presets, so it only sets up what does
        /// not depend on a record: controls, handlers, length limits and the grid layout.
        /// </summary>
        public PersonDiskret()
        {
            // Layout stays suspended while InitializeComponent adds the controls, so positions are
            // not recalculated after each one; ResumeLayout(false) ends the suspension without
            // forcing an immediate layout pass.
            this.SuspendLayout();
            InitializeComponent();
            // These values are set after InitializeComponent, so they override whatever the
            // designer code assigned; with Dpi mode the controls scale against 96 DPI, for example
            // by a factor of 1.5 on a 144 DPI display.
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ResumeLayout(false);

            WorkingDataSetUsesGeloeschtFlag = true;

            AttachContextInfos();
            SetLableForeColors();
            SetLableBackColors();

            // These handlers are attached for the whole life of the form; DetachEvents removes
            // only the SelectedPageChanged handler, not these.
            DatenAusRechnungsanschrift.Click += new System.EventHandler(DatenAusRechnungsanschrift_Click);
            LieferanschriftLeeren.Click      += new System.EventHandler(LieferanschriftLeeren_Click);
            CreateAnrede.Click               += new EventHandler(CreateAnrede_Click);
            InheritFromTel1_To_Tel2.Click    += new EventHandler(InheritFromTel1_To_Tel2_Click);
            InheritFromTel1_To_Fax.Click     += new EventHandler(InheritFromTel1_To_Fax_Click);

            // Zur Zeit noch ausgeblendet
            btnLeitwegIDPruefen.Click += new EventHandler(BtnLeitwegIDPruefen_Click);
            // The click handler is attached anyway, but while the button is invisible the user
            // cannot trigger it, and the result label stays hidden with it.
            btnLeitwegIDPruefen.Visible = false;
            LeitwegIDPruefungLbl.Visible = false;


            // Apperance, Spaltenbreite, Sortierverhalten etc. vorbelegen
            SetGridLayout(DGVFahrzeuge, GridAppearance.MasterReadOnly);
            // Editing a cell starts only when the user types into it or presses F2, not on a plain
            // click, so clicking the read-only grid does not open an editor.
            DGVFahrzeuge.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;

            // Löschen aberlauben !
            DGVFahrzeuge.AllowUserToDeleteRows = true;
            // Aber nicht neue anlegen
            DGVFahrzeuge.AllowUserToAddRows = false;

            // Welche Zelle soll markiert werden.
            DGVFahrzeuge.RowHeadersVisible = true;
            // Clicking a row header selects the whole row, which together with
            // AllowUserToDeleteRows lets the user remove a Fahrzeug row with the Delete key; row
            // error icons in the header are turned off.
            DGVFahrzeuge.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
            DGVFahrzeuge.ShowRowErrors = false;            

            // Sortieren
            DGVFahrzeuge.SortRequest += new OKGrid.SortRequestHandler(DGVFahrzeuge_SortRequest);

            // This subscription is the one DetachEvents removes, so adding or changing it here
            // needs the matching change there.
            OkNavigatorContent.SelectedPageChanged += new EventHandler(OkNavigatorContent_SelectedPageChanged);

            GruppenEdit.Click += new EventHandler(GruppenEdit_Click);

            EMail.TextChanged += new System.EventHandler(EMail_TextChanged);

            // Kontobeschreibung
            Konto._Beschreibung.Visible = false;
            // Both the description textbox and its label inside the Konto search control are
            // hidden, so the Konto search shows no account description on this mask.
            Konto.BeschreibungLbl.Visible = false;

            // Bewertung
            Bewertung.SelectedIndexChanged += new EventHandler(Bewertung_SelectedIndexChanged);

            // Zahlungsverkehr
            ZahlungsverkehrKontoToControlBinder.NewRowCreated += new OKDetailBusinessObjectToControlBinder.NewRowCreatedEventHandler(ZahlungsverkehrKontoToControlBinder_NewRowCreated);

            // These two fields open their edit dialogs through the combobox's edit button and not
            // through their own selection change.
            Zahlungsziel.EditButtonClick += new OKCombobox.EditButtonClickHandler(Zahlungsziel_EditButtonClick);
            Skonto.EditButtonClick += new OKCombobox.EditButtonClickHandler(Skonto_EditButtonClick);

            // These limits cap how many characters the user can type, for example at most 30 in
            // each phone and fax field, 100 in EMail and Briefanrede, 255 in Suchnotiz and 46 in
            // LeitwegID.
            MeineKundennummerDort.MaxLength = 15;
            Telefon1.MaxLength = 30;
            Telefon2.MaxLength = 30;
            Mobil.MaxLength = 30;
            Fax.MaxLength = 30;
            EMail.MaxLength = 100;
            Www.MaxLength = 50;
            Briefanrede.MaxLength = 100;
            Suchnotiz.MaxLength = 255;
            LeitwegID.MaxLength = 46;


            // Configure Fahrzeugsuche
            DataBaseSearch_Fahrzeug.NewPluginID = CompanyID_PluginID_Fahrzeug + ".NeuVonTemplate+Fahrzeug";
            DataBaseSearch_Fahrzeug.NewAsCopyPluginID = CompanyID_PluginID_Fahrzeug + ".NeuAlsKopie+Fahrzeug";
            DataBaseSearch_Fahrzeug.EditPluginID = CompanyID_PluginID_Fahrzeug + ".Bearbeiten+Fahrzeug";

            // The images are loaded only outside the designer; their order matters, because they
            // get the indices 0, 1 and 2 in the order Good, Warning and Stop.
            if (!DesignMode)
            {
                imgList.Images.Add(Properties.Resources.Good_16);
                imgList.Images.Add(Properties.Resources.Warning_16);
                imgList.Images.Add(Properties.Resources.Stop_16);
            } // if

        }

        /// <summary>
        /// Removing the handler with a new delegate instance still works, because delegates for the
        /// same target and method compare equal; no other handler is removed here.
        /// </summary>
        private void DetachEvents()
        {
            OkNavigatorContent.SelectedPageChanged -= new EventHandler(OkNavigatorContent_SelectedPageChanged);
        }

        private void DGVFahrzeuge_SortRequest(object sender, OKGrid.SortRequestEventArgs e)
        {
            // Sorting is cancelled if any of the three checks is true: the current row is dirty,
            // the current cell is dirty, or the cell is still in edit mode. For example, clicking
            // a column header while typing in a cell leaves the order unchanged, so rows are not
            // reordered under an unsaved edit.
            e.Cancel = DGVFahrzeuge.IsCurrentRowDirty || DGVFahrzeuge.IsCurrentCellDirty || DGVFahrzeuge.IsCurrentCellInEditMode;
        }

        private const string _StaticMementoName = "PersonDiskret.Static.mem";
    } // class PersonDiskret
} // ns
