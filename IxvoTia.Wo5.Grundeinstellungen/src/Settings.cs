/*
 * Defines a settings window that a plugin menu opens to maintain selection-box contents, numbering
 * schemes, currency and search options, and that other masks open to edit one lookup table and
 * return a chosen key. Class-level attributes register the class under several menu entries and
 * service keys. The default constructor builds the controls, fixes DPI scaling and wires the
 * button and option handlers. The typed constructors chain to it, then wrap the caller's callback
 * for one specific table and remember the caller's key. The string constants name the tables and
 * configuration columns that the rest of the class queries.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.Grundeinstellungen
{
	// Each menu attribute registers one entry under the same "KIT"/"Settings" pair with its own
	// key, description, category, code and scope. The required rights differ: the all-contents
	// entry needs Administrator, the numbering, type, price-group, customer-number and currency
	// entries need Create, Edit and Delete combined, and search settings need only Read. The
	// ServicePlugin attributes below register further keys without a menu entry, so those tables
	// are reached only through callers.
	[MenuListedPluginExt("KIT", "Settings", "Grundeinstellung+Alle", "Auswahlboxinhalte", "", "Verwalten Sie Ihre Auswahlboxinhalte.",
		"#270EE2", MenuCategorys.Grundeinstellungen, "Auswahlboxinhalte (MWSt, Versandart, Zahlungsart, Gruppen...)",
		"KIT1.0000", StandardScopes.System, OfficeKit.UserAccessRights.Right.Administrator, "", false)]
	[MenuListedPluginExt("KIT", "Settings", "Vorgang_Vorgangsnummern", "Grundeinstellungen", "", "Verwalten Sie Ihre Auftragsnummerneinstellungen.",
		"#270EE2", MenuCategorys.Grundeinstellungen, "Auftragsnummern", "KIT1.0001", StandardScopes.Auftrag, OfficeKit.UserAccessRights.Right.Create | OfficeKit.UserAccessRights.Right.Edit | OfficeKit.UserAccessRights.Right.Delete, "", false)]
	[MenuListedPluginExt("KIT", "Settings", "Vorgang_Typ", "Grundeinstellungen", "", "Verwalten Sie Ihre Auftragstypen.",
		"#270EE2", MenuCategorys.Grundeinstellungen, "Auftragstypen", "KIT1.0002", StandardScopes.Auftrag, OfficeKit.UserAccessRights.Right.Create | OfficeKit.UserAccessRights.Right.Edit | OfficeKit.UserAccessRights.Right.Delete, "", false)]
	[MenuListedPluginExt("KIT", "Settings", "Artikel_Preisgruppen", "Grundeinstellungen", "", "Verwalten Sie Ihre Preisgruppeneinstellungen.",
		"#270EE2", MenuCategorys.Grundeinstellungen, "Preisgruppen", "KIT1.0003", StandardScopes.Auftrag, OfficeKit.UserAccessRights.Right.Create | OfficeKit.UserAccessRights.Right.Edit | OfficeKit.UserAccessRights.Right.Delete, "", false)]
	[MenuListedPluginExt("KIT", "Settings", "Person_Kundennummern", "Grundeinstellungen", "", "Verwalten Sie Ihre Kundennummereinstellungen.",
		"#270EE2", MenuCategorys.Grundeinstellungen, "Kundennummern", "KIT1.0004", StandardScopes.Person, OfficeKit.UserAccessRights.Right.Create | OfficeKit.UserAccessRights.Right.Edit | OfficeKit.UserAccessRights.Right.Delete, "", false)]
	[MenuListedPluginExt("KIT", "Settings", "Vorgang_Waehrung", "Grundeinstellungen", "", "Verwalten Sie Ihre Währungseinstellung.",
		"#270EE2", MenuCategorys.Grundeinstellungen, "Währung", "KIT1.0005", StandardScopes.Allgemein, OfficeKit.UserAccessRights.Right.Create | OfficeKit.UserAccessRights.Right.Edit | OfficeKit.UserAccessRights.Right.Delete, "", false)]

	[MenuListedPluginExt("KIT", "Settings", "Sucheinstellungen", "Grundeinstellungen", "", "Verwalten Sie Ihre Sucheinstellungen.",
		"#270EE2", MenuCategorys.Grundeinstellungen, "Sucheinstellungen", "KIT3.0001", StandardScopes.Allgemein, OfficeKit.UserAccessRights.Right.Read, "", false)]

	[ServicePlugin("KIT", "Settings", "Artikel_MWSt")]
	[ServicePlugin("KIT", "Settings", "Artikel_Einheit")]
	[ServicePlugin("KIT", "Settings", "Artikel_Gruppen")]
	[ServicePlugin("KIT", "Settings", "Artikel_Lagerort")]

	[ServicePlugin("KIT", "Settings", "Fahrzeug_Hersteller")]
	[ServicePlugin("KIT", "Settings", "Fahrzeug_Modellbezeichnung")]

	[ServicePlugin("KIT", "Settings", "Reifen_Hersteller")]
	[ServicePlugin("KIT", "Settings", "Reifen_Typ")]

	[ServicePlugin("KIT", "Settings", "Kassenbuch_Verwendungszweck")]
	[ServicePlugin("KIT", "Settings", "Kassenbuch_Konto")]

	[ServicePlugin("KIT", "Settings", "Person_Anrede")]
	[ServicePlugin("KIT", "Settings", "Person_Gruppen")]
	[ServicePlugin("KIT", "Settings", "Person_Land")]
	[ServicePlugin("KIT", "Settings", "Person_Titel")]

	[ServicePlugin("KIT", "Settings", "Vorgang_Versandart")]
	[ServicePlugin("KIT", "Settings", "Vorgang_Bestellart")]
	[ServicePlugin("KIT", "Settings", "Vorgang_Zahlungsart")]
	[ServicePlugin("KIT", "Settings", "Vorgang_Kopftext")]
	[ServicePlugin("KIT", "Settings", "Vorgang_Fusstext")]
	[ServicePlugin("KIT", "Settings", "Vorgang_Zahlungsziel")]
	[ServicePlugin("KIT", "Settings", "Vorgang_Skonto")]
	[ServicePlugin("KIT", "Settings", "Vorgang_ZuschlagAbzugVRB")]
	[ServicePlugin("KIT", "Settings", "Vorgang_ZuschlagAbzugNRB")]
	[ServicePlugin("KIT", "Settings", "Vorgang_EingangRG")]
	[ServicePlugin("KIT", "Settings", "Vorgang_EingangKonto")]
	public sealed partial class Settings : Wo5MaskOnlyInputWindow
	{
		#region Private Fields

		// Lower bound in pixels for the button bar height, kept in one constant so each layout
		// calculation uses the same minimum.
		private const int cMinButtonBarHeight = 46;

		// Locals regarding work
		private string _CallID = string.Empty;
		// Starts as an empty string rather than null, so string operations on it are valid before
		// any query text is assigned; the same applies to _CallID above.
		private string _SQL = string.Empty;
		// A new window starts in Edit mode until code changes the mode.
		private Settings.WorkMode _work_Mode = Settings.WorkMode.Edit;

		#region Special IDs - localized

		// Short identifiers that mark a value's kind: percent, currency or weight in kilograms.
		private const string TypIdentifier_Percent = "prc";
		private const string TypIdentifier_Currency = "cy";
		private const string TypIdentifier_Weight_Kg = "wkg";
		// Column names in the configuration rows that describe each editable category: call ID,
		// data set key, config, table, sort field, GUI and editor type.
		private const string ColName_CallID = "CallID";
		private const string ColName_DataSetKey = "DataSetKey_Name";
		private const string ColName_Config = "Config_Name";
		private const string ColName_Table = "Table_Name";
		private const string ColName_SortField = "SortField_Name";
		private const string ColName_GUI = "GUI_Name";
		// Holds the same column name as cEditorTyp below, so either constant addresses the same
		// column.
		private const string ColName_Editor = "SettingsEditorTyp_FixedChoiceID";
		// Differs from the registered service key Vorgang_ZuschlagAbzugVRB by the inserted "Art",
		// so the two strings must not be swapped.
		private const string DataSetKey_Vorgang_ZuschlagAbzugArtVRB = "Vorgang_ZuschlagAbzugArtVRB";

		#endregion

		private IDbAccessHelpers dbAH;

		// Spaltennamen
		private const string cID = "ID";
		// Same text as ColName_Editor; changing one without the other would make the two lookups
		// address different columns.
		private const string cEditorTyp = "SettingsEditorTyp_FixedChoiceID";
		private const string cGeloescht = "Geloescht";
		// Display column name; the "_v_" prefix is also used by VorgangNrTypGridDisplayName.
		private const string cBezeichnung = "_v_Bezeichnung";
		// Names of the lookup tables edited here, by suffix _FixedChoice, _LookUp or _Choice; each
		// must match the database table name exactly.
		private const string TableName_TLagerOrt_FixedChoice = "TLagerOrt_FixedChoice";
		private const string TableName_TArtikelMWSt_FixedChoice = "TArtikelMWSt_FixedChoice";
		private const string TableName_TArtikelEinheit_FixedChoice = "TArtikelEinheit_FixedChoice";
		private const string TableName_TArtikelGruppe_FixedChoice = "TArtikelGruppe_FixedChoice";


		// These vehicle and tyre constants omit the TableName_ prefix but likewise hold table
		// names.
		private const string TFahrzeugHersteller_FixedChoice = "TFahrzeugHersteller_FixedChoice";
		private const string TFahrzeugModellbezeichnung_FixedChoice = "TFahrzeugModellbezeichnung_FixedChoice";


		private const string TReifenHersteller_FixedChoice = "TReifenHersteller_FixedChoice";
		private const string TReifenTyp_FixedChoice = "TReifenTyp_FixedChoice";


		// Cash-book purpose and account tables.
		private const string TableName_TKassenBuchVerwendung_LookUp = "TKassenBuchVerwendung_LookUp";
		private const string TableName_TKassenBuchKonto_LookUp = "TKassenBuchKonto_LookUp";

		// Person salutation, country, title and group tables.
		private const string TableName_TPersonAnrede_LookUp = "TPersonAnrede_LookUp";
		private const string TableName_TPersonLand_LookUp = "TPersonLand_LookUp";
		private const string TableName_TPersonTitel_LookUp = "TPersonTitel_LookUp";
		private const string TableName_TPersonGruppe_FixedChoice = "TPersonGruppe_FixedChoice";

		// Order-related tables for order type, texts, shipping, payment, payment terms, discount,
		// surcharge/deduction and incoming items.
		private const string TableName_TVorgangBestellArt_FixedChoice = "TVorgangBestellArt_FixedChoice";
		private const string TableName_TVorgangFussText_LookUp = "TVorgangFussText_LookUp";
		private const string TableName_TVorgangKopfText_LookUp = "TVorgangKopfText_LookUp";
		private const string TableName_TVorgangVersandArt_FixedChoice = "TVorgangVersandArt_FixedChoice";
		private const string TableName_TVorgangZahlungsArt_FixedChoice = "TVorgangZahlungsArt_FixedChoice";
		private const string TableName_TVorgangZahlungsZiel_Choice = "TVorgangZahlungsZiel_Choice";
		private const string TableName_TVorgangSkonto_Choice = "TVorgangSkonto_Choice";
		private const string TableName_TVorgangZuschlagAbzugArt_LookUp = "TVorgangZuschlagAbzugArt_LookUp";
		private const string TableName_TVorgangEingangKonto_FixedChoice = "TVorgangEingangKonto_FixedChoice";
		private const string TableName_TVorgangEingangGegenstand_LookUp = "TVorgangEingangGegenstand_LookUp";
		#endregion

		#region Private Fields - Mask Communication

		// Flag for an ongoing refresh.
		private bool IsRefreshing;
		private bool Helper;
		// Colour style for the plugin.
		private PluginColorStyle PCS;
		// Set only by the constructors that take a callback; with the parameterless constructor it
		// stays null.
		private TypedKeyCallback<Int32> PrimaryKeyCallback;
		// Set only by the table-specific constructors; the AnyTable overload and the parameterless
		// constructor leave it null.
		private TableKey CallingPrimaryKey;

		#endregion

		#region Private Consts

		// Vorgangsnummern
		private const string VorgangNrTypGridDisplayName = "_v_Typ";
		// Sort column for the order-number grid.
		private const string VorgangNrSorting = "_Sorting";

		#endregion

		#region Private Fields - internal table

		// Daten-Tabelle
		private DataTable work_Table;
		// Interne Tabelle Zeile
		private DataRow work_Row;
		// Interne Tabellenspalten
		private DataColumn Col_ID;
		// Column handles for work_Table; keeping the DataColumn objects lets row values be read by
		// column reference instead of by repeated name lookup.
		private DataColumn Col_Geloescht;
		private DataColumn Col_Visible;
		private DataColumn Col_TextSort;
		private DataColumn Col_Text;
		private DataColumn Col_Bezeichnung;
		// Value column.
		private DataColumn Col_Wert;
		// Deadline column, entered through FristTxt.
		private DataColumn Col_Frist;
		private DataColumn Col_Kuerzel;
		// VAT column; Konto below is the account column.
		private DataColumn Col_MWSt;
		private DataColumn Col_Konto;

		#endregion

		#region Private Fields - controls

		// Designer container that holds the form's disposable components.
		private IContainer components;
		private OKSplitContainer SplitContainer0;
		private OKHeaderGroupForMask HGpKategorie;
		private OKListBox ListKategorie;
		private OKHeaderGroupForMask HGpDetail;
		private OKSplitContainer SplitContainer1;
		// Holds OK and Cancel; PanelButtonDetailMode below holds New, Delete and Edit, and the
		// constructor wires all five buttons.
		private OKPanel PanelButtonEditMode;
		private KryptonButton ButtonCancel;
		private KryptonButton ButtonOK;
		private OKPanel PanelButtonDetailMode;
		private KryptonButton ButtonNew;
		private KryptonButton ButtonDelete;
		private KryptonButton ButtonEdit;
		private OKPanel Content;
		private OKPanel StandardEditor;
		private OKPanel Details;
		// Grid that lists the rows of the selected category.
		private OKGrid DGV_Details;
		private TableLayoutPanel LPStandardEditor;
		private OKLabel Ueberschrift;
		private OKTextboxLight TextTxt;
		private Label FristLbl;
		private OKNumericUpDown FristTxt;
		private Label WertLbl;
		private Label KuerzelLbl;
		private OKFormatBox WertTxt;
		private OKTextboxLight KuerzelTxt;
		private OKPanel ExtrasPanel;
		private OKTextboxLight InfoTxt;
		private OKRichTextBox Info;
		private DataGridViewImageColumn IsStandard;
		private OKButton OkBtnSetEigenAsStandard;
		private OKCommand CmdSetEigenAsStandard;
		private OKBorderEdge BE_ButtonBar_Top;
		// Extra option panels for customer numbers, network refresh and search, each grouping its
		// radio buttons.
		private OKPanel KundennummerExtras;
		private GroupBox GrpBoxKNrInAdr;
		private Label KNrInAdrLbl;
		private GroupBox GrpBoxKNrAutomatic;
		private Label KNrAutomaticLbl;
		private OKRadioButton OpOhneKNr;
		private OKRadioButton OpMitKNr;
		private OKRadioButton OpNotAutomatic;
		private OKRadioButton OpAutomatic;
		private OKPanel NetzwerkExtras;
		private GroupBox GrpBoxAktualisierungModus;
		private GroupBox GrpBoxAktualisierungZeitIntervall;
		private Label AktualisierungZeitIntervallLbl;
		private OKRadioButton OpNoAutomaticRefresh;
		private OKRadioButton OpAutomaticRefresh;
		private Label AktualisierungModusLbl;
		private Label AktualisierungsIntervallLbl;
		// Refresh interval input; its handler OpAutomaticRefresh_CheckedChanged is wired in the
		// constructor.
		private OKNumericUpDown AktualisierungsIntervall;
		private Label AktualisierungsIntervallEinheitLbl;
		private OKPanel PanelNummerPreview;
		private OKTextboxLight NummerPreview;
		private Label lblPreview;
		private OKPanel SucheinstellungenExtras;
		private GroupBox GrpBoxSuchModus;
		private OKRadioButton OpNachEnterOderStrgPlusF;
		private OKRadioButton OpStandard;
		private Label SuchModusLbl;
		private GroupBox GrpBoxSuchMaxWerte;
		private Label MaxDataFensterLbl;
		private Label MaxDataSucheLbl;
		private OKNumericUpDown MaxDataSuche;
		private OKNumericUpDown MaxDataFenster;
		// Checkbox whose CheckedChanged handler is attached in the constructor, next to the
		// maximum-count inputs.
		private OKCheckBox chUseMaxCount;
		private OKLabel MWStLbl;
		private OKTextboxLight KontoTxt;
		private OKFormatBox MWStTxt;
		private OKLabel KontoLbl;

		#endregion

		#region Constructors

		/// <summary>
		/// Default-Dialog for normal menu access
		/// </summary>
		public Settings() : base()
		{
			// Layout is suspended before the designer code adds controls, so no layout pass runs
			// for each added control.
			this.SuspendLayout();

			// Must run before the handlers below are attached; the button and option fields are
			// null until it has created them, and += on them would throw.
			InitializeComponent();

			// Set after InitializeComponent so these values override whatever the designer code
			// assigned, scaling the form against a 96 DPI baseline.
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			// False resumes layout without forcing an immediate layout pass; the next regular
			// layout applies the pending changes.
			this.ResumeLayout(false);

			// Attached once per instance; attaching again would run each handler twice per click.
			ButtonNew.Click += ButtonNew_Click;
			ButtonEdit.Click += ButtonEdit_Click;
			ButtonDelete.Click += ButtonDelete_Click;
			ButtonOK.Click += ButtonOK_Click;
			ButtonCancel.Click += ButtonCancel_Click;
			OpAutomaticRefresh.CheckedChanged += OpAutomaticRefresh_CheckedChanged;
			chUseMaxCount.CheckedChanged += chUseMaxCount_CheckedChanged;

			// Settings for Preview-Textbox
			GUIHelpers.SetInputControlInfoStyle(NummerPreview, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
		}

		// For callers that do not bind to one table; it wraps the callback with AnyTable and sets
		// no calling key.
		public Settings(ICallbackMessages<TypedTableTypedKey<AnyTable, Int32>> PrimaryKeyCallback) : this()
		{
			this.PrimaryKeyCallback = new TypedKeyCallback<AnyTable, Int32>(PrimaryKeyCallback);
		}
		// The overloads from here on differ only in the table type of the callback, so the
		// compiler picks one by the generic argument of the caller's callback, here the VAT table.
		public Settings(TableKey CallingPrimaryKey, ICallbackMessages<TypedTableTypedKey<TArtikelMWSt_FixedChoice, Int32>> PrimaryKeyCallback) : this()
		{
			this.PrimaryKeyCallback = new TypedKeyCallback<TArtikelMWSt_FixedChoice, Int32>(PrimaryKeyCallback);
			this.CallingPrimaryKey = CallingPrimaryKey;
		}
		// Unit table overload; like the others it runs the parameterless constructor first, so all
		// controls and handlers exist before the fields are set.
		public Settings(TableKey CallingPrimaryKey, ICallbackMessages<TypedTableTypedKey<TArtikelEinheit_FixedChoice, Int32>> PrimaryKeyCallback) : this()
		{
			this.PrimaryKeyCallback = new TypedKeyCallback<TArtikelEinheit_FixedChoice, Int32>(PrimaryKeyCallback);
			this.CallingPrimaryKey = CallingPrimaryKey;
		}
		public Settings(TableKey CallingPrimaryKey, ICallbackMessages<TypedTableTypedKey<TArtikelGruppe_FixedChoice, Int32>> PrimaryKeyCallback) : this()
		{
			this.PrimaryKeyCallback = new TypedKeyCallback<TArtikelGruppe_FixedChoice, Int32>(PrimaryKeyCallback);
			this.CallingPrimaryKey = CallingPrimaryKey;
		}
		// Storage location overload.
		public Settings(TableKey CallingPrimaryKey, ICallbackMessages<TypedTableTypedKey<TLagerOrt_FixedChoice, Int32>> PrimaryKeyCallback) : this()
		{
			this.PrimaryKeyCallback = new TypedKeyCallback<TLagerOrt_FixedChoice, Int32>(PrimaryKeyCallback);
			this.CallingPrimaryKey = CallingPrimaryKey;
		}
		// Vehicle manufacturer overload; the next one serves model names.
		public Settings(TableKey CallingPrimaryKey, ICallbackMessages<TypedTableTypedKey<TFahrzeugHersteller_FixedChoice, Int32>> PrimaryKeyCallback) : this()
		{
			this.PrimaryKeyCallback = new TypedKeyCallback<TFahrzeugHersteller_FixedChoice, Int32>(PrimaryKeyCallback);
			this.CallingPrimaryKey = CallingPrimaryKey;
		}
		public Settings(TableKey CallingPrimaryKey, ICallbackMessages<TypedTableTypedKey<TFahrzeugModellbezeichnung_FixedChoice, Int32>> PrimaryKeyCallback) : this()
		{
			this.PrimaryKeyCallback = new TypedKeyCallback<TFahrzeugModellbezeichnung_FixedChoice, Int32>(PrimaryKeyCallback);
			this.CallingPrimaryKey = CallingPrimaryKey;
		}
		// Tyre manufacturer overload; the next one serves tyre types.
		public Settings(TableKey CallingPrimaryKey, ICallbackMessages<TypedTableTypedKey<TReifenHersteller_FixedChoice, Int32>> PrimaryKeyCallback) : this()
		{
			this.PrimaryKeyCallback = new TypedKeyCallback<TReifenHersteller_FixedChoice, Int32>(PrimaryKeyCallback);
			this.CallingPrimaryKey = CallingPrimaryKey;
		}
		public Settings(TableKey CallingPrimaryKey, ICallbackMessages<TypedTableTypedKey<TReifenTyp_FixedChoice, Int32>> PrimaryKeyCallback) : this()
		{
			this.PrimaryKeyCallback = new TypedKeyCallback<TReifenTyp_FixedChoice, Int32>(PrimaryKeyCallback);
			this.CallingPrimaryKey = CallingPrimaryKey;
		}
		// Shipping, order-type and payment-method overloads follow in this order.
		public Settings(TableKey CallingPrimaryKey, ICallbackMessages<TypedTableTypedKey<TVorgangVersandArt_FixedChoice, Int32>> PrimaryKeyCallback) : this()
		{
			this.PrimaryKeyCallback = new TypedKeyCallback<TVorgangVersandArt_FixedChoice, Int32>(PrimaryKeyCallback);
			this.CallingPrimaryKey = CallingPrimaryKey;
		}
		public Settings(TableKey CallingPrimaryKey, ICallbackMessages<TypedTableTypedKey<TVorgangBestellArt_FixedChoice, Int32>> PrimaryKeyCallback) : this()
		{
			this.PrimaryKeyCallback = new TypedKeyCallback<TVorgangBestellArt_FixedChoice, Int32>(PrimaryKeyCallback);
			this.CallingPrimaryKey = CallingPrimaryKey;
		}
		public Settings(TableKey CallingPrimaryKey, ICallbackMessages<TypedTableTypedKey<TVorgangZahlungsArt_FixedChoice, Int32>> PrimaryKeyCallback) : this()
		{
			this.PrimaryKeyCallback = new TypedKeyCallback<TVorgangZahlungsArt_FixedChoice, Int32>(PrimaryKeyCallback);
			this.CallingPrimaryKey = CallingPrimaryKey;
		}
		// Header and footer text overloads use _LookUp tables, unlike the _FixedChoice tables
		// above.
		public Settings(TableKey CallingPrimaryKey, ICallbackMessages<TypedTableTypedKey<TVorgangKopfText_LookUp, Int32>> PrimaryKeyCallback) : this()
		{
			this.PrimaryKeyCallback = new TypedKeyCallback<TVorgangKopfText_LookUp, Int32>(PrimaryKeyCallback);
			this.CallingPrimaryKey = CallingPrimaryKey;
		}
		public Settings(TableKey CallingPrimaryKey, ICallbackMessages<TypedTableTypedKey<TVorgangFussText_LookUp, Int32>> PrimaryKeyCallback) : this()
		{
			this.PrimaryKeyCallback = new TypedKeyCallback<TVorgangFussText_LookUp, Int32>(PrimaryKeyCallback);
			this.CallingPrimaryKey = CallingPrimaryKey;
		}
		// Payment terms overload, bound to the _Choice table; it keeps the same pattern of
		// wrapping the callback and storing the caller's key.
		public Settings(TableKey CallingPrimaryKey, ICallbackMessages<TypedTableTypedKey<TVorgangZahlungsZiel_Choice, Int32>> PrimaryKeyCallback) : this()
		{
			this.PrimaryKeyCallback = new TypedKeyCallback<TVorgangZahlungsZiel_Choice, Int32>(PrimaryKeyCallback);
			this.CallingPrimaryKey = CallingPrimaryKey;
		}

		#endregion
	}
}
