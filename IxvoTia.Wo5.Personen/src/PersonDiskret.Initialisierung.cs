/*
 * Registers and implements a modal entry mask for a single person record, shared by three kinds
 * (Kunde, Lieferant, Vertreter) and five modes taken from the plugin config IDs. The mode part
 * (ConfigIdP) chooses how the business logic builds the working data set. The kind part
 * (ConfigIdF) fixes the person-type key through PersonTypeID. That key drives the template query,
 * the type check on loaded data and the type written into new rows. During business-logic
 * initialization the working data set is created first, then combo boxes and the group list are
 * bound to lookup tables read from the database. On load the title, rights-dependent styling and
 * stored state are applied, and on show every input is wired to the dirty flag before that flag is
 * cleared.
 */
using System;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.Wo5.Constants;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using System.Data;
using SimmoTech.Utils.Data;
using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using static IxvoTia.OfficeKit.HistoryService;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using System.Windows.Forms;
using System.Collections.Generic;
using static IxvoTia.OfficeKit.UserAccessRights;

namespace IxvoTia.Wo5.Personen {

    // Each person kind gets the same seven registrations. Their third argument joins a mode and a
    // kind with "+". The modes match the values tested against ConfigIdP below, and the kinds
    // match those tested against ConfigIdF. The preset menu entries require both CanCreate and
    // CanEdit flags, while the new-from-template entries require CanCreate only.
    [MenuListedPluginExt("KIT", "PersonDiskret", "NeuVonTemplate+Kunde", "Kunde", "Neu", "Erstellen Sie einen neuen Kunden.", "#E24E0E", MenuCategorys.Personen, "Kunde (neu)", "KIT1.0000", StandardScopes.Person, OfficeKit.UserAccessRights.Right.CanCreate, "", false)]
    [GUIPluginAttribute("KIT", "PersonDiskretService", "NeuVonTemplate+Kunde", typeof(IModalServicePlugin), "Kunde", "Neu als Kopie", "Erstellen Sie einen neuen Kunden als Kopie eines bestehenden.", "#E20E41")]
    [GUIPluginAttribute("KIT", "PersonDiskret", "NeuAlsKopie+Kunde", "Kunde", "Neu als Kopie", "Erstellen Sie einen neuen Kunden als Kopie eines bestehenden.", "#E20E41")]
    [GUIPlugin("KIT", "PersonDiskret", "VonSichSelbst+Kunde", "Kunde", "Neu", "Erstellen Sie einen neuen Kunden.", "#E24E0E")]
    [GUIPlugin("KIT", "PersonDiskret", "Bearbeiten+Kunde", "Kunde", "bearbeiten", "Bearbeiten Sie diesen Kunden.", "#E24E0E")]
    [GUIPluginAttribute("KIT", "PersonDiskretService", "Bearbeiten+Kunde", typeof(IModalServicePlugin), "Kunde", "bearbeiten", "Bearbeiten Sie diesen Kunden.", "#E24E0E")]
    [MenuListedPluginExt("KIT", "PersonDiskret", "Grundeinstellung+Kunde", "Kunde", "Voreinstellungen", "Verändern Sie die Voreinstellungen für neue Kunden.", "#270EE2", MenuCategorys.Grundeinstellungen,
        "Kunde (Voreinstellungen)", "KIT5.0001", StandardScopes.Person, OfficeKit.UserAccessRights.Right.CanCreate | OfficeKit.UserAccessRights.Right.CanEdit, "", false)]


    [MenuListedPluginExt("KIT", "PersonDiskret", "NeuVonTemplate+Lieferant", "Lieferant", "Neu", "Erstellen Sie einen neuen Lieferanten.", "#E24E0E", MenuCategorys.Personen, "Lieferant (neu)", "KIT1.0001", StandardScopes.Person, OfficeKit.UserAccessRights.Right.CanCreate, "", false)]
    [GUIPluginAttribute("KIT", "PersonDiskretService", "NeuVonTemplate+Lieferant", typeof(IModalServicePlugin), "Lieferant", "Neu als Kopie", "Erstellen Sie einen neuen Lieferant als Kopie eines bestehenden.", "#E20E41")]
    [GUIPluginAttribute("KIT", "PersonDiskret", "NeuAlsKopie+Lieferant", "Lieferant", "Neu als Kopie", "Erstellen Sie einen neuen Lieferant als Kopie eines bestehenden.", "#E20E41")]
    [GUIPlugin("KIT", "PersonDiskret", "VonSichSelbst+Lieferant", "Lieferant", "Neu", "Erstellen Sie einen neuen Lieferanten.", "#E24E0E")]
    [GUIPlugin("KIT", "PersonDiskret", "Bearbeiten+Lieferant", "Lieferant", "bearbeiten", "Bearbeiten Sie diesen Lieferanten.", "#E24E0E")]
    [GUIPluginAttribute("KIT", "PersonDiskretService", "Bearbeiten+Lieferant", typeof(IModalServicePlugin), "Lieferant", "bearbeiten", "Bearbeiten Sie diesen Lieferanten.", "#E24E0E")]
    [MenuListedPluginExt("KIT", "PersonDiskret", "Grundeinstellung+Lieferant", "Lieferant", "Grundeinstellungen", "Verändern Sie die Voreinstellungen für neue Lieferanten.", "#270EE2", MenuCategorys.Grundeinstellungen,
        "Lieferanten (Voreinstellungen)", "KIT5.0002", StandardScopes.Person, OfficeKit.UserAccessRights.Right.CanCreate | OfficeKit.UserAccessRights.Right.CanEdit, "", false)]


    [MenuListedPluginExt("KIT", "PersonDiskret", "NeuVonTemplate+Vertreter", "Vertreter", "Neu", "Erstellen Sie einen neuen Vertreter.", "#E24E0E", MenuCategorys.Personen, "Vertreter (neu)", "KIT1.0002", StandardScopes.Person, OfficeKit.UserAccessRights.Right.CanCreate, "", false)]
    [GUIPluginAttribute("KIT", "PersonDiskretService", "NeuVonTemplate+Vertreter", typeof(IModalServicePlugin), "Vertreter", "Neu als Kopie", "Erstellen Sie einen neuen Vertreter als Kopie eines bestehenden.", "#E20E41")]
    [GUIPluginAttribute("KIT", "PersonDiskret", "NeuAlsKopie+Vertreter", "Vertreter", "Neu als Kopie", "Erstellen Sie einen neuen Vertreter als Kopie eines bestehenden.", "#E20E41")]
    [GUIPlugin("KIT", "PersonDiskret", "VonSichSelbst+Vertreter", "Vertreter", "Neu", "Erstellen Sie einen neuen Vertreter.", "#E24E0E")]
    [GUIPlugin("KIT", "PersonDiskret", "Bearbeiten+Vertreter", "Vertreter", "bearbeiten", "Bearbeiten Sie diesen Vertreter.", "#E24E0E")]
    [GUIPluginAttribute("KIT", "PersonDiskretService", "Bearbeiten+Vertreter", typeof(IModalServicePlugin), "Vertreter", "bearbeiten", "Bearbeiten Sie diesen Vertreter.", "#E24E0E")]
    [MenuListedPluginExt("KIT", "PersonDiskret", "Grundeinstellung+Vertreter", "Vertreter", "Grundeinstellungen", "Verändern Sie die Voreinstellungen für neue Vertreter.", "#270EE2", MenuCategorys.Grundeinstellungen,
        "Vertreter (Voreinstellungen)", "KIT5.0003", StandardScopes.Person, OfficeKit.UserAccessRights.Right.CanCreate | OfficeKit.UserAccessRights.Right.CanEdit, "", false)]
    public sealed partial class PersonDiskret
        : Wo5MaskOnlyInputWindow,
          IModalServicePlugin {

        #region construction

        /// <summary>
        /// Ctor verwendet immer Templates, deshalb hier nur BLId.
        /// Tabelle ist Person, deshalb immer nur ein Datensatz im Dataset.
        /// </summary>
        public PersonDiskret(TypedTableTypedKey<TPerson, int> TemplateID,
            CallbackMessages<TypedTableTypedKey<TPerson, int>> NewPersonID_Callback,
            Dictionary<string, string> Presets)
            : this(TemplateID, NewPersonID_Callback, null, Presets) {
        }

        // Runs the parameterless constructor first and then only stores its arguments, so nothing
        // is loaded here. CtorID is read later as the key handed to the business logic and by
        // GetDataSet for the history cleanup. RelatedID is null when the shorter overload is used.
        public PersonDiskret(TypedTableTypedKey<TPerson, int> TemplateID,
            CallbackMessages<TypedTableTypedKey<TPerson, int>> NewPersonID_Callback,
            TableKey RelatedID,
            Dictionary<string, string> Presets)
            : this() {
            CtorID = TemplateID;
            this.NewPersonID_Callback = NewPersonID_Callback;
            CtorPresets = Presets;
            this.RelatedID = RelatedID;
        }
        #endregion

        #region Events

        protected override void OnContextInformation(object sender, OKInfoEventArgs e) {
            base.OnContextInformation(sender, e);
        }

        void AttachContextInfos() { }

        // Builds one colour style from the plugin colour and gives the same instance to the four
        // embedded sub-controls. This way they match the header groups and inputs styled below.
        protected override void CustomSettings() {
            base.CustomSettings();

            PCS = new PluginColorStyle(PluginColor);
            Stammdaten.PCS = PCS;
            Lieferanschrift.PCS = PCS;
            Konto.PCS = PCS;
            Vertreter.PCS = PCS;

            // wenn es geht, überall Stylehelper benutzen
            StyleHelper.ActiveStyle(HGrpBemerkungen, PCS);
            StyleHelper.ActiveStyle(HGrpKonto, PCS);
            StyleHelper.ActiveStyle(HGrpLieferAnschrift, PCS);
            StyleHelper.ActiveStyle(HGrpStammdaten, PCS);
            StyleHelper.ActiveStyle(HGrpVertreter, PCS);
            StyleHelper.ActiveStyle(HGrpZusaetze, PCS);
            StyleHelper.ActiveStyle(HGrpFahrzeuge, PCS);

            // This panel takes the fixed active header colour from Wo5Colors instead of the plugin
            // colour style.
            PanelLieferanschriftBtn.StateCommon.Color1 = Wo5Colors.HeaderGroupForMaskColorActive;

            StyleHelper.ActiveStyle(EMail, PCS);
            StyleHelper.ActiveStyle(MeineKundennummerDort, PCS);
            StyleHelper.ActiveStyle(Mobil, PCS);
            StyleHelper.ActiveStyle(Www, PCS);
            StyleHelper.ActiveStyle(Telefon1, PCS);
            StyleHelper.ActiveStyle(Bemerkung, PCS);
            StyleHelper.ActiveStyle(Suchnotiz, PCS);
            StyleHelper.ActiveStyle(LeitwegID, PCS);
            StyleHelper.ActiveStyle(Fax, PCS);
            StyleHelper.ActiveStyle(Telefon2, PCS);
            StyleHelper.ActiveStyle(Briefanrede, PCS);
            StyleHelper.ActiveStyle(Preisgruppe, PCS);
            StyleHelper.ActiveStyle(Bewertung, PCS);
            StyleHelper.ActiveStyle(Zahlungsziel, PCS);
            StyleHelper.ActiveStyle(Skonto, PCS);
            StyleHelper.ActiveStyle(Gruppen, PCS);
            StyleHelper.ActiveStyle(DGVFahrzeuge, PCS);
        }

        protected override void OnShown(EventArgs e) {
            FocusFirstNeededControl(PageName_PageStammdaten);
            // Leaving the customer number or the surname calls CustomPluginTitle again, so the
            // title follows edits to these two fields; OnLoad calls it once at the start.
            Stammdaten._Kundennummer.LostFocus += CustomPluginTitle;
            Stammdaten._Nachname.LostFocus += CustomPluginTitle;

            // Text fields, selections, the Vertreter picker and grid cell edits all set the dirty
            // flag. The handlers are attached only here, so changes to the controls made before
            // the mask is shown cannot set it.
            Stammdaten._Kundennummer.TextChanged += base.SetIsDirty;
            Stammdaten._UStId.TextChanged += base.SetIsDirty;
            Stammdaten._Anrede.TextChanged += base.SetIsDirty;
            Stammdaten._Titel.TextChanged += base.SetIsDirty;
            Stammdaten._Vorname.TextChanged += base.SetIsDirty;
            Stammdaten._Nachname.TextChanged += base.SetIsDirty;
            Stammdaten._Firma.TextChanged += base.SetIsDirty;
            Stammdaten._Zusatz1.TextChanged += base.SetIsDirty;
            Stammdaten._Zusatz2.TextChanged += base.SetIsDirty;
            Stammdaten._Strasse.TextChanged += base.SetIsDirty;
            Stammdaten._Land.TextChanged += base.SetIsDirty;
            Stammdaten._PLZ.TextChanged += base.SetIsDirty;
            Stammdaten._Ort.TextChanged += base.SetIsDirty;
            Preisgruppe.SelectedIndexChanged += base.SetIsDirty;

            MeineKundennummerDort.TextChanged += base.SetIsDirty;
            Telefon1.TextChanged += base.SetIsDirty;
            Telefon2.TextChanged += base.SetIsDirty;
            Mobil.TextChanged += base.SetIsDirty;
            Fax.TextChanged += base.SetIsDirty;
            LeitwegID.TextChanged += base.SetIsDirty;
            Www.TextChanged += base.SetIsDirty;
            EMail.TextChanged += base.SetIsDirty;
            Gruppen.SelectedIndexChanged += base.SetIsDirty;
            Bewertung.SelectedIndexChanged += base.SetIsDirty;
            Bemerkung.TextChanged += base.SetIsDirty;
            Suchnotiz.TextChanged += base.SetIsDirty;

            Lieferanschrift._LieferAnrede.TextChanged += base.SetIsDirty;
            Lieferanschrift._LieferTitel.TextChanged += base.SetIsDirty;
            Lieferanschrift._LieferVorname.TextChanged += base.SetIsDirty;
            Lieferanschrift._LieferNachname.TextChanged += base.SetIsDirty;
            Lieferanschrift._LieferFirma.TextChanged += base.SetIsDirty;
            Lieferanschrift._LieferZusatz1.TextChanged += base.SetIsDirty;
            Lieferanschrift._LieferZusatz2.TextChanged += base.SetIsDirty;
            Lieferanschrift._LieferStrasse.TextChanged += base.SetIsDirty;
            Lieferanschrift._LieferLand.TextChanged += base.SetIsDirty;
            Lieferanschrift._LieferPLZ.TextChanged += base.SetIsDirty;
            Lieferanschrift._LieferOrt.TextChanged += base.SetIsDirty;

            Konto._Beschreibung.TextChanged += base.SetIsDirty;
            Konto._Inhaber.TextChanged += base.SetIsDirty;
            Konto._BLZ.TextChanged += base.SetIsDirty;
            Konto._Bank.TextChanged += base.SetIsDirty;
            Konto._Kontonummer.TextChanged += base.SetIsDirty;
            Konto._IBAN.TextChanged += base.SetIsDirty;
            Konto._BIC.TextChanged += base.SetIsDirty;
            Konto._MandatsrefNr.TextChanged += base.SetIsDirty;

            Vertreter.PersonIDChanged += base.SetIsDirty;

            DGVFahrzeuge.CurrentCellDirtyStateChanged += base.SetIsDirty;

            // Clears whatever dirty state was set before this point, so the mask opens as
            // unchanged; base.OnShown runs only afterwards.
            base.IsDirty = false;

            base.OnShown(e);
        }

        /// <summary>
        /// Abstraktion. Hier wird bei überschriebenen Formen
        /// gefetcht und gefüllt.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            // The base load runs first, then DoPostBLInit, the initial title and finally
            // GetStoredState, in that order.
            base.OnLoad(e);

            DoPostBLInit();
            // Called with a null sender and empty arguments to set the title once from the loaded
            // data, before any LostFocus can fire.
            CustomPluginTitle(null, EventArgs.Empty);
            // Wenn kein Recht zum editieren besteht, 
            // die Auswahl blau.
            if (!HasUserRight(StandardScopes.Person, OfficeKit.UserAccessRights.Right.CanCreate | OfficeKit.UserAccessRights.Right.CanEdit, false)) {
                // Only the Bewertung selection switches to the info colours; every other input
                // keeps the active style given in CustomSettings.
                GUIHelpers.SetInputControlInfoStyle(Bewertung, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            }
            GetStoredState();
        }

        #endregion

        #region Input Handling

        // In preset mode the bar has only OK and Cancel. In all other modes a print button is
        // added as the third tab stop.
        protected override void InitializeNavigation() {
            if (ConfigIdP == "Grundeinstellung") {
                base.InitializeNavigation(OkPanelButtonBar, OkButtonOK, OkButtonCancel);
                OkButtonOK.TabIndex = 0;
                OkButtonCancel.TabIndex = 1;
            }
            else {
                base.InitializeNavigation(OkPanelButtonBar, OkButtonOK, OkButtonCancel, null, null, OkButtonPrint);
                OkButtonOK.TabIndex = 0;
                OkButtonCancel.TabIndex = 1;
                OkButtonPrint.TabIndex = 2;
            }
            // The tab chain across the embedded controls is set by hand. From the last
            // delivery-address field and from Suchnotiz, focus moves to the navigator content.
            // From the mandate reference it moves to the Vertreter picker, and from its search
            // field to OK.
            Lieferanschrift._LieferOrt.NextTabControl = OkNavigatorControllerContent;
            Suchnotiz.NextTabControl = OkNavigatorControllerContent;
            Konto._MandatsrefNr.NextTabControl = Vertreter;
            Vertreter.Suchfeld.NextTabControl = OkButtonOK;

        }

        #endregion

        #region Runtime BL Init
        // Translates the mode into the working-set type for the business logic: NeuAlsKopie copies
        // an original, NeuVonTemplate starts from a template row, Bearbeiten alters the original,
        // and Grundeinstellung alters the preset itself. VonSichSelbst and any unknown mode keep
        // the undefined value.
        protected override void HandleConfigIdPsOnInitialization() // override
        {
            base.HandleConfigIdPsOnInitialization();
            var WorkingDataSetTypeValue = WorkingDataSetType.undefined;
            switch (ConfigIdP) {
                case "NeuAlsKopie":
                    WorkingDataSetTypeValue = WorkingDataSetType.createFromOriginal;
                    break;
                case "NeuVonTemplate":
                    WorkingDataSetTypeValue = WorkingDataSetType.createFromTemplate;
                    break;
                case "Bearbeiten":
                    WorkingDataSetTypeValue = WorkingDataSetType.alteringOriginal;
                    break;
                case "Grundeinstellung":
                    WorkingDataSetTypeValue = WorkingDataSetType.alteringPreset;
                    // In preset mode the vehicle grid is limited to its existing rows, so no rows
                    // can be added or deleted there.
                    DGVFahrzeuge.AllowUserToAddRows = false;
                    DGVFahrzeuge.AllowUserToDeleteRows = false;
                    break;
                case "VonSichSelbst":
                default:
                    // Basisklasse holt neuen DS
                    break;
            }

            BLidFormat = "{0}.PersonDiskret.{5}";
            CostumBLId = "Allgemein";
            // Must come before the bindings below. BindGruppen reads its assignment table and the
            // first person row from WorkingDataSet.
            WorkingDataSet = CreatedBusinessLogic<TPerson>(CtorID, WorkingDataSetTypeValue, typeof(BusinessClassBase), lateBinder1);
            // Preisgruppe und Bewertung zeigen ihre feste Auswahl und schreiben den Schlüssel in die Zusätze, Zahlungsziel und Skonto in
            // die Person (die Bindung, die die fehlende Konfiguration der Maske herstellte); ohne Wert gilt die Bewertung 1, wie in den
            // offenen Posten.
            BindFixedChoice(Preisgruppe, DB_PersonPreisGruppe, "ValueObject", "TPersonPreisGruppe_FixedChoice", null);
            BindFixedChoice(Bewertung, DB_Bewertung, "ValueObject", "TPersonBewertung_FixedChoice", 1);
            BindFixedChoice(Zahlungsziel, MainSource, "VorgangZahlungsZiel_ChoiceID", "TVorgangZahlungsZiel_Choice", null);
            BindFixedChoice(Skonto, MainSource, "VorgangSkonto_ChoiceID", "TVorgangSkonto_Choice", null);
            BindGruppen();

            // GetTemplateCondition selects rows carrying the even preset key. Here the first row
            // is given PersonTypeID instead, e.g. 1 instead of 2 for a new Kunde.
            if (WorkingDataSetTypeValue == WorkingDataSetType.createFromTemplate) {
                //Als Template darf sich der PersonTypeKey nicht ändern.
                WorkingDataSet.Tables[0].Rows[0][new TPersonTyp_FixedChoice().PrimaryKey] = PersonTypeID;
            }
            //Anpassen der UI auf Interface Personentyp.
            Stammdaten.PersonTyp_FixedChoiceID = PersonTypeID;
        }

        // Reads every row of a lookup table into a fresh DataTable and binds the combo box's
        // SelectedValue to Member of Source. The key column is the table name without its first
        // character plus "ID": "TVorgangSkonto_Choice" gives "VorgangSkonto_ChoiceID". That column
        // serves as sort order, primary key and value member. The table name goes into the SQL
        // text as given.
        private void BindFixedChoice(OKCombobox cbx, object Source, string Member, string TableName, object NullValue) {
            var Choices = new DataTable(TableName);
            using (IxvoTia.OfficeKit.Data.IDbAccessHelpers Db = DbManager.CreateMainDbAccess("PD_Choice"))
                Db.FillTable(Choices, "SELECT * FROM [" + TableName + "] ORDER BY [" + TableName.Substring(1) + "ID]");
            // The primary key lets ReloadFixedChoice merge fresh rows into this same table by key
            // rather than appending copies.
            Choices.PrimaryKey = new[] { Choices.Columns[TableName.Substring(1) + "ID"] };
            cbx.DataSource = Choices;
            cbx.DisplayMember = "Bezeichnung";
            cbx.ValueMember = TableName.Substring(1) + "ID";
            // With OnPropertyChanged, a new selection is written to the source as soon as it
            // changes. NullValue is what the control shows while the source holds DBNull.
            cbx.DataBindings.Add("SelectedValue", Source, Member, true, DataSourceUpdateMode.OnPropertyChanged, NullValue);
        }

        /// <summary>
        /// Die Gruppen zeigen die Kundengruppen außer der Zeile 1 (keine Angabe; die Serienbriefe zählen jede Person zu ihr); jede angehakte
        /// hat eine Zeile der Zuordnung der Person (die Bindung, die die fehlende Konfiguration der Maske herstellte). Auch nach „Gruppen
        /// bearbeiten“: liest die Gruppen neu.
        /// </summary>
        private void BindGruppen() {
            // The assignment table must already exist in WorkingDataSet. New assignment rows
            // default to the PersonID of the first person row, which links each ticked group to
            // this person.
            DataTable Zuordnung = WorkingDataSet.Tables["TPersonGruppenZuordnung"];
            Zuordnung.Columns["PersonID"].DefaultValue = WorkingDataSet.Tables[0].Rows[0]["PersonID"];
            var PersonGruppen = new DataTable("TPersonGruppe_FixedChoice");
            using (IxvoTia.OfficeKit.Data.IDbAccessHelpers Db = DbManager.CreateMainDbAccess("PD_Choice"))
                Db.FillTable(PersonGruppen, "SELECT * FROM [TPersonGruppe_FixedChoice]");
            // The group table is loaded unfiltered. Sorting happens in the BindingSource, and the
            // control's Filter hides the row with key 1.
            Gruppen.DataSource = new BindingSource(PersonGruppen, null) { Sort = "Bezeichnung" };
            Gruppen.DisplayMember = "Bezeichnung";
            Gruppen.Filter = "[PersonGruppe_FixedChoiceID] <> 1";
            Gruppen.CommonMember = "PersonGruppe_FixedChoiceID";
            Gruppen.ResultDataSource = new BindingSource(Zuordnung, null);
        }

        /// <summary>Die Auswahl mit den Zeilen, die die Einstellungen hinter ihrem Bearbeiten-Knopf angelegt oder geändert haben.</summary>
        private void ReloadFixedChoice(OKCombobox cbx) {
            // Works on the table that BindFixedChoice set as DataSource, so it needs that binding
            // to have happened first. The cast fails for a combo box bound any other way.
            var Choices = (DataTable)cbx.DataSource;
            // Clone copies the schema, including the primary key, but no rows.
            var Read = Choices.Clone();
            using (IxvoTia.OfficeKit.Data.IDbAccessHelpers Db = DbManager.CreateMainDbAccess("PD_Choice"))
                Db.FillTable(Read, "SELECT * FROM [" + Choices.TableName + "]");
            // Merge updates rows with a matching key and appends new ones. Rows missing from the
            // read set stay in the list. Appended rows go to the end, since this query has no
            // ORDER BY.
            Choices.Merge(Read);
        }

        // The URI combines the plugin info, the company-qualified PersonDiskret name and
        // UriConfigID.
        protected override string GetDataSetURI() {
            return OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.bo, ((IPluginHelperHandling)this).GetPluginInfo(), $"{PluginInit.CompanyId}.PersonDiskret", UriConfigID);
        }

        // Selects template rows by person type, and every mode asks for the even preset key. For a
        // Kunde that is 1+1=2 when creating, copying or editing, and 2+0=2 in Grundeinstellung. An
        // unknown kind gives -1+1=0.
        protected override SqlConditionObject<bool> GetTemplateCondition(AnyTable TableType) {
            return
                new EQUAL<int>(
                    new FULLYQUALIFIEDFIELD<int>(TableType.Name, PersonTyp_FixedChoiceID),
                    new LITERAL<int>(PersonTypeID + (ConfigIdP != "Grundeinstellung" ? 1 : 0))
                    );
        }

        // Returns the base result unchanged, either empty or after a check that its person type
        // belongs to the current kind. A mismatch throws.
        protected override FastSerializableDataSet GetDataSet(SqlConditionObject<bool> Condition) {
            var theBase = base.GetDataSet(Condition);

            // With no main row, the edit entry for CtorID is removed from window history when
            // CtorID is non-null and not negative. The empty set is returned in both cases.
            if (theBase.Tables[0].Rows.Count == 0) {
                //Das bedeutet vermutlich, dass für dieses Preset noch nix gespeichert wurde.
                //Wenn der Intent des PluginConfigID als Preset vs Originaldatensatz verlässlich ist, und
                //trotzdem ein PluginId existiert, hat das Present für diesen Personentyp noch nix.
                //Es wird NEU Empty zurückgegeben.

                if (CtorID != null && CtorID.TypedKey > -1) {
                    // The history ID is always built for the Bearbeiten mode of the current kind,
                    // whichever mode is active.
                    var ID = $"{PluginInit.CompanyId}.PersonDiskret.Bearbeiten+{ConfigIdF}";
                    WindowHistoryPusher.RemoveEntry(ID, CtorID); //weg damit. 
                }
                return theBase;
            }
            else {
                var PersonTyp = new TPersonTyp_FixedChoice();
                if (theBase.Tables[0].Rows.Count == 0) {
                    return theBase;
                }

                // Searches the person-type table's child relations for the one leading into the
                // main table. If none is found, PTypisOK stays false and the load throws.
                var PTypisOK = false;
                foreach (DataRelation relation in theBase.Tables[PersonTyp.Name].ChildRelations) {
                    if (relation.ChildTable != theBase.Tables[0]) {
                        continue;
                    }

                    // Integer division of key+1 by 2 pairs a record key with its preset key: 1 and
                    // 2 give 1, 3 and 4 give 2, 5 and 6 give 3. Editing a Kunde (PersonTypeID 1,
                    // giving 1) accepts rows typed 1 or 2. A row typed 3 gives 2 and throws. Only
                    // the first main row is compared.
                    PTypisOK =
                        ((int)relation.ChildTable.Rows[0][PersonTyp.PrimaryKey] + 1) / 2
                        == (PersonTypeID + 1) / 2;
                    break;
                }

                if (!PTypisOK) {
                    throw new InvalidOperationException("ConfigID und DatenSatz widersprechen sich im Personentyp!");
                }

                return theBase;
            }
        }

        protected override DataRow GetNewMainRow(DataTable MainTable) {
            var retVal = base.GetNewMainRow(MainTable);
            // A new main row carries PersonTypeID as is: the even key (2, 4 or 6) in
            // Grundeinstellung and the odd key for an actual record otherwise.
            retVal[PersonTyp_FixedChoiceID] = PersonTypeID;
            return retVal;
        }

        protected override void HandleDetailInit(DataRelation Relation, DataRow ParentRow, object ParentKey, DataRow[] RowsForParent, bool isNeu = false) {
            base.HandleDetailInit(Relation, ParentRow, ParentKey, RowsForParent, isNeu);
        }

        // Only the person table is touched, and only its first row, after the base class has built
        // the template child tables. The row's BenutzerID is set from the current logged-on
        // identity.
        protected override void MakeTemplateChildTables(DataTable Table) {
            base.MakeTemplateChildTables(Table);

            if (Table.TableName == TableName_Person) {
                //set Benutzer at first, Default-Father is Logon
                Table.Rows[0][FieldName_BenutzerID] =
                    PrincipalAccess.CurrentIdentity.BenutzerID;
            }
        }

        #endregion

        #region helpers & db lib

        // Each kind has an odd record key and the next even key for its preset: Kunde 1/2,
        // Lieferant 3/4, Vertreter 5/6. Grundeinstellung picks the even one and every other mode
        // the odd one. Any other ConfigIdF yields -1.
        int PersonTypeID {
            get {
                switch (ConfigIdF) {
                    case "Kunde":
                        return (ConfigIdP == "Grundeinstellung" ? 0 : -1) + 2;
                    case "Lieferant":
                        return (ConfigIdP == "Grundeinstellung" ? 0 : -1) + 4;
                    case "Vertreter":
                        return (ConfigIdP == "Grundeinstellung" ? 0 : -1) + 6;
                    default:
                        return -1;
                }
            }
        }
        #endregion
    }
}
