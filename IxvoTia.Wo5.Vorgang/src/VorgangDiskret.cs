using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.GUITools.ArtikelGridHelpers;
using IxvoTia.Wo5.Tools;

namespace IxvoTia.Wo5.Vorgang
{
    /// <summary>
    /// Die Maske eines Vorgangs (Plug-in "KIT.VorgangDiskret", Angebot/Kostenschätzung/Auftragsbestätigung/Rechnung/Schlussrechnung/ABO-Rechnung/Korrekturrechnung/Bestellung, netto und brutto, und Lieferschein).
    /// Ihr Code stand nicht im Baum; hier ihre schlichteste Form aus ihren Aufrufern: die VorgangVerwaltung ruft sie mit
    /// "NeuVonTemplate", "NeuAlsKopie" und "Bearbeiten" und dem Vorgangsart-Teil (z.B. "AngebotNetto", Konstruktor mit
    /// Schlüssel, Rückmeldung, Vorgaben), den Folgevorgang einer Historie mit Person, Quellvorgängen und Historie
    /// (BezugAufRemote_FromGrid). Kunde aus der Personensuche, Positionen (TVorgangDetail), Summen aus der Berechnung der
    /// Positionen (021 ArtikelCalculationManager), die Nummer aus dem Nummernkreis der Vorgangsart (NumberGroupBase) beim
    /// ersten Speichern; ein Folgevorgang kommt in die Historie seines Quellvorgangs, ein neuer Vorgang ohne Quelle beginnt seine eigene (TVorgangHistorie/-Detail).
    /// </summary>
    [MenuListedPluginExt("KIT", "VorgangDiskret", "NeuVonTemplate+AngebotNetto", "Angebot", "Neu", "Erstellen Sie ein neues Angebot.", "#E20E41",
        MenuCategorys.Vorgang, "Angebot (neu)", "KIT4.0003", IxvoTia.OfficeKit.UserAccessRights.StandardScopes.Auftrag, IxvoTia.OfficeKit.UserAccessRights.Right.Create, "", false)]
    [MenuListedPluginExt("KIT", "VorgangDiskret", "NeuVonTemplate+RechnungNetto", "Rechnung", "Neu", "Erstellen Sie eine neue Rechnung.", "#E20E41",
        MenuCategorys.Vorgang, "Rechnung (neu)", "KIT4.0004", IxvoTia.OfficeKit.UserAccessRights.StandardScopes.Auftrag, IxvoTia.OfficeKit.UserAccessRights.Right.Create, "", false)]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuVonTemplate+AngebotBrutto", "Angebot", "Neu", "Erstellen Sie ein neues Angebot.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuVonTemplate+AuftragsbestätigungNetto", "Auftragsbestätigung", "Neu", "Erstellen Sie eine neue Auftragsbestätigung.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuVonTemplate+AuftragsbestätigungBrutto", "Auftragsbestätigung", "Neu", "Erstellen Sie eine neue Auftragsbestätigung.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuVonTemplate+RechnungBrutto", "Rechnung", "Neu", "Erstellen Sie eine neue Rechnung.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuVonTemplate+Lieferschein", "Lieferschein", "Neu", "Erstellen Sie einen neuen Lieferschein.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuVonTemplate+GutschriftNetto", "Korrekturrechnung", "Neu", "Erstellen Sie eine neue Korrekturrechnung.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuVonTemplate+GutschriftBrutto", "Korrekturrechnung", "Neu", "Erstellen Sie eine neue Korrekturrechnung.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuVonTemplate+BestellungNetto", "Bestellung", "Neu", "Erstellen Sie eine neue Bestellung.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuVonTemplate+BestellungBrutto", "Bestellung", "Neu", "Erstellen Sie eine neue Bestellung.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuVonTemplate+KostenschaetzungNetto", "Kostenschätzung", "Neu", "Erstellen Sie eine neue Kostenschätzung.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuVonTemplate+KostenschaetzungBrutto", "Kostenschätzung", "Neu", "Erstellen Sie eine neue Kostenschätzung.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuVonTemplate+SchlussrechnungNetto", "Schlussrechnung", "Neu", "Erstellen Sie eine neue Schlussrechnung.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuVonTemplate+SchlussrechnungBrutto", "Schlussrechnung", "Neu", "Erstellen Sie eine neue Schlussrechnung.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuVonTemplate+RechnungNetto_ABO", "ABO Rechnung", "Neu", "Erstellen Sie eine neue ABO Rechnung.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuVonTemplate+RechnungBrutto_ABO", "ABO Rechnung", "Neu", "Erstellen Sie eine neue ABO Rechnung.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuAlsKopie+AngebotNetto", "Angebot", "Neu als Kopie", "Erstellen Sie ein Angebot als Kopie eines bestehenden.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuAlsKopie+AuftragsbestätigungNetto", "Auftragsbestätigung", "Neu als Kopie", "Erstellen Sie eine Auftragsbestätigung als Kopie einer bestehenden.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuAlsKopie+RechnungNetto", "Rechnung", "Neu als Kopie", "Erstellen Sie eine Rechnung als Kopie einer bestehenden.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuAlsKopie+Lieferschein", "Lieferschein", "Neu als Kopie", "Erstellen Sie einen Lieferschein als Kopie eines bestehenden.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuAlsKopie+GutschriftNetto", "Korrekturrechnung", "Neu als Kopie", "Erstellen Sie eine Korrekturrechnung als Kopie einer bestehenden.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuAlsKopie+BestellungNetto", "Bestellung", "Neu als Kopie", "Erstellen Sie eine Bestellung als Kopie einer bestehenden.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuAlsKopie+AngebotBrutto", "Angebot", "Neu als Kopie", "Erstellen Sie ein Angebot als Kopie eines bestehenden.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuAlsKopie+AuftragsbestätigungBrutto", "Auftragsbestätigung", "Neu als Kopie", "Erstellen Sie eine Auftragsbestätigung als Kopie einer bestehenden.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuAlsKopie+RechnungBrutto", "Rechnung", "Neu als Kopie", "Erstellen Sie eine Rechnung als Kopie einer bestehenden.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuAlsKopie+GutschriftBrutto", "Korrekturrechnung", "Neu als Kopie", "Erstellen Sie eine Korrekturrechnung als Kopie einer bestehenden.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuAlsKopie+BestellungBrutto", "Bestellung", "Neu als Kopie", "Erstellen Sie eine Bestellung als Kopie einer bestehenden.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuAlsKopie+KostenschaetzungNetto", "Kostenschätzung", "Neu als Kopie", "Erstellen Sie eine Kostenschätzung als Kopie einer bestehenden.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuAlsKopie+KostenschaetzungBrutto", "Kostenschätzung", "Neu als Kopie", "Erstellen Sie eine Kostenschätzung als Kopie einer bestehenden.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuAlsKopie+SchlussrechnungNetto", "Schlussrechnung", "Neu als Kopie", "Erstellen Sie eine Schlussrechnung als Kopie einer bestehenden.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuAlsKopie+SchlussrechnungBrutto", "Schlussrechnung", "Neu als Kopie", "Erstellen Sie eine Schlussrechnung als Kopie einer bestehenden.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuAlsKopie+RechnungNetto_ABO", "ABO Rechnung", "Neu als Kopie", "Erstellen Sie eine ABO Rechnung als Kopie einer bestehenden.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "NeuAlsKopie+RechnungBrutto_ABO", "ABO Rechnung", "Neu als Kopie", "Erstellen Sie eine ABO Rechnung als Kopie einer bestehenden.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "Bearbeiten+AngebotNetto", "Angebot", "bearbeiten", "Bearbeiten Sie dieses Angebot.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "Bearbeiten+AngebotBrutto", "Angebot", "bearbeiten", "Bearbeiten Sie dieses Angebot.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "Bearbeiten+AuftragsbestätigungNetto", "Auftragsbestätigung", "bearbeiten", "Bearbeiten Sie diese Auftragsbestätigung.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "Bearbeiten+AuftragsbestätigungBrutto", "Auftragsbestätigung", "bearbeiten", "Bearbeiten Sie diese Auftragsbestätigung.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "Bearbeiten+RechnungNetto", "Rechnung", "bearbeiten", "Bearbeiten Sie diese Rechnung.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "Bearbeiten+RechnungBrutto", "Rechnung", "bearbeiten", "Bearbeiten Sie diese Rechnung.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "Bearbeiten+Lieferschein", "Lieferschein", "bearbeiten", "Bearbeiten Sie diesen Lieferschein.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "Bearbeiten+GutschriftNetto", "Korrekturrechnung", "bearbeiten", "Bearbeiten Sie diese Korrekturrechnung.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "Bearbeiten+GutschriftBrutto", "Korrekturrechnung", "bearbeiten", "Bearbeiten Sie diese Korrekturrechnung.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "Bearbeiten+BestellungNetto", "Bestellung", "bearbeiten", "Bearbeiten Sie diese Bestellung.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "Bearbeiten+BestellungBrutto", "Bestellung", "bearbeiten", "Bearbeiten Sie diese Bestellung.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "Bearbeiten+KostenschaetzungNetto", "Kostenschätzung", "bearbeiten", "Bearbeiten Sie diese Kostenschätzung.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "Bearbeiten+KostenschaetzungBrutto", "Kostenschätzung", "bearbeiten", "Bearbeiten Sie diese Kostenschätzung.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "Bearbeiten+SchlussrechnungNetto", "Schlussrechnung", "bearbeiten", "Bearbeiten Sie diese Schlussrechnung.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "Bearbeiten+SchlussrechnungBrutto", "Schlussrechnung", "bearbeiten", "Bearbeiten Sie diese Schlussrechnung.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "Bearbeiten+RechnungNetto_ABO", "ABO Rechnung", "bearbeiten", "Bearbeiten Sie diese ABO Rechnung.", "#E20E41")]
    [GUIPlugin("KIT", "VorgangDiskret", "Bearbeiten+RechnungBrutto_ABO", "ABO Rechnung", "bearbeiten", "Bearbeiten Sie diese ABO Rechnung.", "#E20E41")]
    public sealed partial class VorgangDiskret : Wo5MaskOnlyInputWindow
    {
        TypedTableTypedKey<TVorgang, int> CtorID;
        CallbackMessages<TypedTableTypedKey<TVorgang, int>> NewVorgangID_Callback;
        Dictionary<string, string> CtorPresets;
        // Folgevorgang: Person, Quellvorgänge und Historie aus der Verwaltung (BezugAufRemote_FromGrid).
        TableKey BezugAuf_Person;
        TypedTableTypedKey<TVorgang, int>[] BezugAuf_ImportIDs;
        TypedTableTypedKey<TVorgangHistorie, int> BezugAuf_History;

        public VorgangDiskret()
        {
            this.SuspendLayout();
            this.InitializeComponent();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ResumeLayout(false);

            this.WorkingDataSetUsesGeloeschtFlag = true;
            SetGridLayout(DGVPositionen, GridAppearance.MasterEditable);
            DGVPositionen.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            DGVPositionen.AllowUserToDeleteRows = true;
            GUIHelpers.SetInputControlInfoStyle(Netto, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(enthalteneMWSt, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(Brutto, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(VorgangNummer, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
        }

        public VorgangDiskret(TypedTableTypedKey<TVorgang, int> TemplateID, CallbackMessages<TypedTableTypedKey<TVorgang, int>> NewVorgangID_Callback, Dictionary<string, string> Presets) : this()
        {
            CtorID = TemplateID;
            this.NewVorgangID_Callback = NewVorgangID_Callback;
            CtorPresets = Presets;
        }

        /// <summary>Druckdienst für markierte Vorgänge der Verwaltung (Print_Distincts, PrintDistincs_GetPrintItem): nur der Vorgang.</summary>
        public VorgangDiskret(TypedTableTypedKey<TVorgang, int> ID) : this(ID, null, null)
        {
        }

        public VorgangDiskret(TypedTableTypedKey<TVorgang, int> TemplateID, CallbackMessages<TypedTableTypedKey<TVorgang, int>> NewVorgangID_Callback, TableKey RelatedID, Dictionary<string, string> Presets)
            : this(TemplateID, NewVorgangID_Callback, Presets)
        {
            BezugAuf_Person = RelatedID;
        }

        /// <summary>Folgevorgang (BezugAufRemote_FromGrid): Person, Quellvorgänge, Historie; die Zeilenschalter der Verwaltung.</summary>
        public VorgangDiskret(CallbackMessages<TypedTableTypedKey<TVorgang, int>> NewVorgangID_Callback, TableKey RelatedID, TypedTableTypedKey<TVorgang, int>[] BezugAuf_ImportIDs,
            TypedTableTypedKey<TVorgangHistorie, int> BezugAuf_History, bool UseInfoRows, bool UseEmptyRows, bool BezugAuf) : this()
        {
            this.NewVorgangID_Callback = NewVorgangID_Callback;
            BezugAuf_Person = RelatedID;
            this.BezugAuf_ImportIDs = BezugAuf_ImportIDs;
            this.BezugAuf_History = BezugAuf_History;
        }

        /// <summary>Die Vorgangsart (TVorgangTyp_FixedChoice) zum Vorgangsart-Teil der Konfiguration (z.B. "AngebotNetto"); brutto ist netto + 2.</summary>
        private int VorgangTypID
        {
            get
            {
                switch (ConfigIdF)
                {
                    case "Lieferschein": return (int)TVorgangTyp_FixedChoice.ID.Lieferschein;
                    case "AngebotNetto": return (int)TVorgangTyp_FixedChoice.ID.Angebot_netto;
                    case "AngebotBrutto": return (int)TVorgangTyp_FixedChoice.ID.Angebot_brutto;
                    case "AuftragsbestätigungNetto": return (int)TVorgangTyp_FixedChoice.ID.Auftragsbestätigung_netto;
                    case "AuftragsbestätigungBrutto": return (int)TVorgangTyp_FixedChoice.ID.Auftragsbestätigung_brutto;
                    case "RechnungNetto": return (int)TVorgangTyp_FixedChoice.ID.Rechnung_netto;
                    case "RechnungBrutto": return (int)TVorgangTyp_FixedChoice.ID.Rechnung_brutto;
                    case "GutschriftNetto": return (int)TVorgangTyp_FixedChoice.ID.Korrekturrechnung_netto;
                    case "GutschriftBrutto": return (int)TVorgangTyp_FixedChoice.ID.Korrekturrechnung_brutto;
                    case "BestellungNetto": return (int)TVorgangTyp_FixedChoice.ID.Bestellung_netto;
                    case "BestellungBrutto": return (int)TVorgangTyp_FixedChoice.ID.Bestellung_brutto;
                    case "KostenschaetzungNetto": return (int)TVorgangTyp_FixedChoice.ID.Kostenschätzung_netto;
                    case "KostenschaetzungBrutto": return (int)TVorgangTyp_FixedChoice.ID.Kostenschätzung_brutto;
                    case "SchlussrechnungNetto": return (int)TVorgangTyp_FixedChoice.ID.Schlussrechnung_netto;
                    case "SchlussrechnungBrutto": return (int)TVorgangTyp_FixedChoice.ID.Schlussrechnung_brutto;
                    case "RechnungNetto_ABO": return (int)TVorgangTyp_FixedChoice.ID.Rechnung_netto_ABO;
                    case "RechnungBrutto_ABO": return (int)TVorgangTyp_FixedChoice.ID.Rechnung_brutto_ABO;
                    default: throw new InvalidOperationException("Diese Vorgangsart wird nicht unterstützt!");
                }
            }
        }

        /// <summary>Der Nummernkreis der Vorgangsart.</summary>
        private NumberGroupBase.NumberGroupIdentifer Nummernkreis
        {
            get
            {
                switch ((TVorgangTyp_FixedChoice.ID)VorgangTypID)
                {
                    case TVorgangTyp_FixedChoice.ID.Angebot_netto: case TVorgangTyp_FixedChoice.ID.Angebot_brutto: return NumberGroupBase.NumberGroupIdentifer.Angebot;
                    case TVorgangTyp_FixedChoice.ID.Auftragsbestätigung_netto: case TVorgangTyp_FixedChoice.ID.Auftragsbestätigung_brutto: return NumberGroupBase.NumberGroupIdentifer.Auftragsbestätigung;
                    // Schluss- und ABO-Rechnung haben keinen eigenen Kreis (NumberGroupIdentifer kennt keinen): sie zählen als Rechnung.
                    case TVorgangTyp_FixedChoice.ID.Rechnung_netto: case TVorgangTyp_FixedChoice.ID.Rechnung_brutto:
                    case TVorgangTyp_FixedChoice.ID.Rechnung_netto_ABO: case TVorgangTyp_FixedChoice.ID.Rechnung_brutto_ABO:
                    case TVorgangTyp_FixedChoice.ID.Schlussrechnung_netto: case TVorgangTyp_FixedChoice.ID.Schlussrechnung_brutto: return NumberGroupBase.NumberGroupIdentifer.Rechnung;
                    case TVorgangTyp_FixedChoice.ID.Kostenschätzung_netto: case TVorgangTyp_FixedChoice.ID.Kostenschätzung_brutto: return NumberGroupBase.NumberGroupIdentifer.Kostenschätzung;
                    case TVorgangTyp_FixedChoice.ID.Korrekturrechnung_netto: case TVorgangTyp_FixedChoice.ID.Korrekturrechnung_brutto: return NumberGroupBase.NumberGroupIdentifer.Korrekturrechnung;
                    case TVorgangTyp_FixedChoice.ID.Bestellung_netto: case TVorgangTyp_FixedChoice.ID.Bestellung_brutto: return NumberGroupBase.NumberGroupIdentifer.Bestellung;
                    default: return NumberGroupBase.NumberGroupIdentifer.Lieferschein;
                }
            }
        }

        private bool IsBrutto => TVorgangTyp_FixedChoice.IsBrutto(VorgangTypID);

        protected override void HandleConfigIdPsOnInitialization()
        {
            base.HandleConfigIdPsOnInitialization();

            WorkingDataSetType configType = WorkingDataSetType.Template;
            TableKey Key = CtorID;
            switch (ConfigIdP)
            {
                case "NeuAlsKopie":
                    configType = WorkingDataSetType.Copy;
                    break;
                case "Bearbeiten":
                case "Print":
                case "PrintAsPDF":
                case "PrintAsEXCEL":
                case "SendAsEMail":
                    configType = WorkingDataSetType.Manage;
                    break;
            }
            // Ein Folgevorgang übernimmt Kopf und Positionen seines (ersten) Quellvorgangs.
            if (BezugAuf_ImportIDs != null && BezugAuf_ImportIDs.Length > 0 && BezugAuf_ImportIDs[0] != null)
            {
                configType = WorkingDataSetType.Copy;
                Key = BezugAuf_ImportIDs[0];
            }

            BLidFormat = "{0}.{1}.{5}";
            CostumBLId = "Allgemein";
            // Das Raster rechnet und übernimmt Preise netto oder brutto nach der Vorgangsart.
            artikelGridHelper.IsNettoGridHandling = !IsBrutto;
            WorkingDataSet = this.CreatedBusinessLogic<TVorgang>(Key, configType, typeof(BusinessClassBase), null);

            DataRow Kopf = WorkingDataSet.Tables[0].Rows[0];
            if (configType != WorkingDataSetType.Manage)
            {
                // Neu: Art dieser Konfiguration, heutiges Datum, eigene Firma, noch ohne Nummer.
                Kopf["VorgangTyp_FixedChoiceID"] = VorgangTypID;
                Kopf["VorgangStatus_FixedChoiceID"] = (int)TVorgangStatus_FixedChoice.ID.keinStatus;
                Kopf["Datum"] = DateTime.Today;
                Kopf["PersonID_Eigen"] = PersonID_Eigen;
                Kopf["VorgangNummer"] = DBNull.Value;
                if (configType == WorkingDataSetType.Copy && BezugAuf_Person is TypedTableTypedKey<TPerson, int> Person && Person.TypedKey > 0)
                    Kopf["PersonID_Fremd"] = Person.TypedKey;
                // Ein neuer Vorgang (auch Kopie, Folgevorgang) ist nicht gebucht: das Buchungsdatum der Quelle („Datum Buchung“ der offenen Posten) bleibt bei ihr.
                foreach (DataRow Gebucht in WorkingDataSet.Tables["TVorgangDatum"].Select("VorgangDatumTyp_FixedChoiceID=" + (int)TVorgangDatumTyp_FixedChoice.ID.Buchungs_Datum))
                    Gebucht.Delete();
                // Ohne Währung der Vorlage die Standardwährung der Grundeinstellungen („Währung“).
                if (Kopf["Waehrung_FixedChoiceID"] is DBNull)
                    Kopf["Waehrung_FixedChoiceID"] = (int)PersistedGlobalSettings.Settings[SettingsManager.GlobalSetting.Reference_Waehrung];
            }
            Binden();
            // Ein neuer Vorgang für den Kunden des Aufrufers (z.B. Adressen (verwalten), Seite Aufträge) wie aus der Suche: Person, Zahlungsziel
            // und Skonto (PersonIDChanged), dann seine Anschrift in die Zeile (die Bindung zeigt mit dem Fenster die Werte der Zeile).
            if (configType == WorkingDataSetType.Template && BezugAuf_Person is TypedTableTypedKey<TPerson, int> Kundenschluessel && Kundenschluessel.TypedKey > 0)
            {
                Kunde.PersonID = Kundenschluessel.TypedKey;
                Kunde.LookupDataForPersonID();
                KundeUebernehmen();
            }
        }

        protected override SqlConditionObject<bool> GetTemplateCondition(AnyTable TableType)
        {
            // Die Vorlage einer Vorgangsart ist die Art + 1 (z.B. Angebot_netto_Template).
            return new OfficeKit.Data.Conditions.Compare.EQUAL<int>(
                new OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<int>(TableType.Name, "VorgangTyp_FixedChoiceID"),
                new OfficeKit.Data.Conditions.Objects.LITERAL<int>(VorgangTypID + 1));
        }

        BindingSource Kopfbindung, Lieferbindung;

        /// <summary>Die Steuerelemente an die Spalten des Vorgangs, das Raster an seine Positionen.</summary>
        private void Binden()
        {
            var Main = Kopfbindung = new BindingSource(WorkingDataSet, WorkingDataSet.Tables[0].TableName);
            foreach (var Bound in new Dictionary<string, string> { { "Firma", "Firma" }, { "Nachname", "NachName" }, { "Vorname", "VorName" },
                { "Strasse", "Strasse" }, { "PLZ", "PLZ" }, { "Ort", "Ort" }, { "Land", "Land" }, { "UStId", "USTIdNr" }, { "Kundennummer", "PersonNummer" } })
                Kunde.DataBindings.Add(Bound.Key, Main, Bound.Value, true, DataSourceUpdateMode.OnPropertyChanged);
            // Die Lieferanschrift der Suche an die Lieferadresse des Vorgangs (seine einzige Zeile TVorgangLieferAdresse), wie die des Kunden
            // an seine Adresse (PersonDiskret): sie zeigt die Zeile, eine Änderung landet in ihr. Ohne Zeile zeigt sie die Suche und legt keine an.
            Lieferbindung = new BindingSource(Main, "TVorgang_TVorgangLieferAdresse");
            foreach (var Bound in new Dictionary<string, string> { { "LieferAnrede", "Anrede" }, { "LieferTitel", "Titel" }, { "LieferVorname", "VorName" },
                { "LieferNachname", "NachName" }, { "LieferFirma", "Firma" }, { "LieferZusatz1", "Zusatz1" }, { "LieferZusatz2", "Zusatz2" },
                { "LieferStrasse", "Strasse" }, { "LieferPLZ", "PLZ" }, { "LieferOrt", "Ort" }, { "LieferLand", "Land" } })
                Kunde.DataBindings.Add(Bound.Key, Lieferbindung, Bound.Value, true, DataSourceUpdateMode.OnPropertyChanged);
            // Die gewählte Person gleich mit Anschrift, Zahlungsziel und Skonto in die Zeile: ein Neuladen der Bindung (z.B. nach einer
            // neuen Position) zeigte sonst wieder die leere Zeile.
            Kunde.PersonIDChanged += (s, e) =>
            {
                // Nur eine neu gewählte Person (nicht das Laden der Bindung aus der Zeile).
                if (!Equals(WorkingDataSet.Tables[0].Rows[0]["PersonID_Fremd"], Kunde.PersonID) && Kunde.PersonID > 0)
                {
                    KundeUebernehmen();
                    ZahlungszielUebernehmen();
                    SkontoUebernehmen();
                    LieferadresseUebernehmen();
                }
            };
            // Nach dem Handler gebunden: die Bindung schreibt die gewählte Person (sichtbare Maske) erst nach ihm in die Zeile.
            Kunde.DataBindings.Add("PersonID", Main, "PersonID_Fremd", true, DataSourceUpdateMode.OnPropertyChanged, 0);
            Datum.DataBindings.Add("Date", Main, "Datum", true, DataSourceUpdateMode.OnPropertyChanged);
            VorgangNummer.DataBindings.Add("Text", Main, "VorgangNummer", true, DataSourceUpdateMode.OnPropertyChanged);
            DGVPositionen.DataSource = new OKBindingSource(Main, "TVorgang_TVorgangDetail");
            // Die neue Zeile des Rasters steht erst mit ihrer Übernahme in der Tabelle und wird dann gerechnet: in einer leeren Tabelle
            // verwarf die Berechnung (BeginLoadData/EndLoadData setzt ihre Ansicht zurück) die neue Zeile samt dem Artikel, den die
            // Suche nach der getippten Artikelnummer in sie schrieb. Ein geleerter Satz wird nicht gerechnet: die Nachschlageliste der MWSt
            // setzt die Zelle kurz und leert sie wieder; die Zeile im Bearbeiten stand dann mit dem Satz in dessen Gruppe und wurde ohne
            // ihn gerechnet („Fehler in den Daten oder fehlerhafte Rekursion!“). Ebenso eine im Raster geänderte Zeile mit ihrer Übernahme:
            // solange sie bearbeitet wird, wählen die Gruppen der Berechnung (Select) nach ihren alten Werten, ein getippter Satz zählte
            // sonst erst mit der nächsten Änderung.
            WorkingDataSet.Tables["TVorgangDetail"].ColumnChanged += (s, e) => { if (e.Row.RowState != DataRowState.Detached && !(e.Row[e.Column] is DBNull && DataColumnParser.GetParsedName(e.Column.ColumnName) == "MWSt")) Berechnen(); };
            WorkingDataSet.Tables["TVorgangDetail"].RowChanged += (s, e) => { if (e.Action == DataRowAction.Add || e.Action == DataRowAction.Change) Berechnen(); };
            WorkingDataSet.Tables["TVorgangDetail"].RowDeleted += (s, e) => Berechnen();
            WorkingDataSet.Tables["TVorgangDetail"].TableNewRow += Position_NewRow;
            WorkingDataSet.Tables["TVorgangDetail"].RowChanged += Position_Uebernommen;
            // Die Abzüge und Zuschläge des Vorgangs (GetReducingPercentage rechnet die vor dem Rechnungsbetrag): jede neue und jede gelöschte rechnet neu.
            SetGridLayout(DGVZuschlagAbzug, GridAppearance.MasterReadOnly);
            DGVZuschlagAbzug.AllowUserToDeleteRows = true;
            DGVZuschlagAbzug.DataSource = new OKBindingSource(Main, "TVorgang_TVorgangZuschlagAbzug");
            WorkingDataSet.Tables["TVorgangZuschlagAbzug"].RowChanged += (s, e) => Berechnen();
            WorkingDataSet.Tables["TVorgangZuschlagAbzug"].RowDeleted += (s, e) => Berechnen();
            ZusaetzeBinden();
            ZahlungsartBinden();
        }

        /// <summary>Person und Anschrift der Personensuche in den Vorgang.</summary>
        private void KundeUebernehmen()
        {
            DataRow Kopf = WorkingDataSet.Tables[0].Rows[0];
            // Erst alle Werte der Suche lesen: jede Änderung der Zeile frischt die Bindung auf, die der Suche dann die (noch leeren)
            // Werte der Zeile zeigte (so kamen Firma, Name und Anschrift leer in den Vorgang).
            var Felder = new Dictionary<string, string> { { "Firma", Kunde.Firma }, { "NachName", Kunde.Nachname }, { "VorName", Kunde.Vorname },
                { "Strasse", Kunde.Strasse }, { "PLZ", Kunde.PLZ }, { "Ort", Kunde.Ort }, { "Land", Kunde.Land }, { "USTIdNr", Kunde.UStId },
                { "PersonNummer", Kunde.Kundennummer } };
            // Die Zusätze des bisherigen Kunden (Zeile seiner Person, die Beziehung gibt den Schlüssel nicht weiter) nur aus dem DataSet,
            // nicht aus der Datenbank: sonst scheiterte der Kopf am Ende seiner Bearbeitung; der Druck liest die des neuen nach.
            if (!Equals(Kopf["PersonID_Fremd"], Kunde.PersonID))
                foreach (DataRow Alt in Kopf.GetChildRows("TVorgang_TPersonFremdZusaetze"))
                    Alt.Table.Rows.Remove(Alt);
            Uebernehmen(Kopf, "PersonID_Fremd", Kunde.PersonID > 0 ? (object)Kunde.PersonID : DBNull.Value);
            foreach (var Feld in Felder)
                Uebernehmen(Kopf, Feld.Key, string.IsNullOrEmpty(Feld.Value) ? (object)DBNull.Value : Feld.Value);
        }

        /// <summary>
        /// Das Zahlungsziel des gewählten Kunden (in seinen Daten gewählt: TPerson.VorgangZahlungsZiel_ChoiceID) als Zahlungsziel
        /// des Vorgangs (TVorgangZahlungsZiel): Bezeichnung und Frist, fällig Frist Tage nach dem Datum des Vorgangs.
        /// </summary>
        private void ZahlungszielUebernehmen()
        {
            WahlDesKundenUebernehmen("VorgangZahlungsZiel", "COALESCE([TVorgangZahlungsZiel_Choice].[Frist],0) AS [Frist]",
                Neu => Neu["Datum"] = ((DateTime)WorkingDataSet.Tables[0].Rows[0]["Datum"]).AddDays(Convert.ToInt32(Neu["Frist"])));
        }

        /// <summary>
        /// Das Skonto des gewählten Kunden (TPerson.VorgangSkonto_ChoiceID) als Skonto des Vorgangs (TVorgangSkonto): Bezeichnung, Frist
        /// und Wert (Anteil, 0,02 für 2 %), wie die offenen Posten (Restbetrag(Skonto)) und die E-Rechnung es lesen.
        /// </summary>
        private void SkontoUebernehmen()
        {
            WahlDesKundenUebernehmen("VorgangSkonto", "[TVorgangSkonto_Choice].[Frist],[TVorgangSkonto_Choice].[Wert]", Neu => { });
        }

        /// <summary>
        /// Die Lieferadresse des gewählten Kunden (TPersonAdresse vom Typ 1, die seine Suche in der Lieferanschrift zeigt) als einzige Zeile
        /// TVorgangLieferAdresse des Vorgangs, wie die E-Rechnung sie liest (ShipToTradeParty); ohne Lieferadresse keine Zeile (die Suche
        /// zeigt dann seine Anschrift, die E-Rechnung nimmt die des Vorgangs).
        /// </summary>
        private void LieferadresseUebernehmen()
        {
            DataTable Adresse;
            using (IDbAccessHelpers Db = DbManager.CreateMainDbAccess("VgD_LieferAdresse"))
                Adresse = Db.DbQueryTable("SELECT [Anrede],[Titel],[VorName],[NachName],[Firma],[Zusatz1],[Zusatz2],[Strasse],[PLZ],[Ort],[Land] " +
                    "FROM [TPersonAdresse] WHERE [PersonID]=@param0 AND [PersonAdresseTyp_FixedChoiceID]=1", Kunde.PersonID);
            AlsEinzigeZeileUebernehmen("VorgangLieferAdresse", Adresse, Neu => { });
        }

        /// <summary>
        /// Die Wahl des Kunden (TPerson.&lt;Art&gt;_ChoiceID aus T&lt;Art&gt;_Choice) als einzige Zeile T&lt;Art&gt; des Vorgangs: ihre Bezeichnung
        /// als Beschreibung und die Spalten, ergänzt vor dem Einfügen; ohne Wahl keine Zeile.
        /// </summary>
        private void WahlDesKundenUebernehmen(string Art, string Spalten, Action<DataRow> Ergaenzen)
        {
            DataTable Wahl;
            using (IDbAccessHelpers Db = DbManager.CreateMainDbAccess("VgD_" + Art))
                Wahl = Db.DbQueryTable(string.Format("SELECT [T{0}_Choice].[Bezeichnung] AS [Beschreibung],{1} FROM [TPerson] INNER JOIN [T{0}_Choice] " +
                    "ON [TPerson].[{0}_ChoiceID] = [T{0}_Choice].[{0}_ChoiceID] WHERE [TPerson].[PersonID]=@param0", Art, Spalten), Kunde.PersonID);
            AlsEinzigeZeileUebernehmen(Art, Wahl, Ergaenzen);
        }

        /// <summary>Die erste Zeile der Quelle als einzige Zeile T&lt;Art&gt; des Vorgangs, ergänzt vor dem Einfügen; ohne Zeile keine.</summary>
        private void AlsEinzigeZeileUebernehmen(string Art, DataTable Wahl, Action<DataRow> Ergaenzen)
        {
            DataRow Kopf = WorkingDataSet.Tables[0].Rows[0];
            foreach (DataRow Alt in Kopf.GetChildRows("TVorgang_T" + Art))
                Alt.Delete();
            if (Wahl.Rows.Count == 0)
                return;
            DataRow Neu = WorkingDataSet.Tables["T" + Art].NewRow();
            Neu["VorgangID"] = Kopf["VorgangID"];
            foreach (DataColumn Spalte in Wahl.Columns)
                Neu[Spalte.ColumnName] = Wahl.Rows[0][Spalte];
            Ergaenzen(Neu);
            WorkingDataSet.Tables["T" + Art].Rows.Add(Neu);
        }

        /// <summary>
        /// Die Preisgruppe, aus der ein eingefügter Artikel seinen Preis nimmt: die des Kunden (seine Personensuche liest sie
        /// aus seinen Zusätzen).
        /// </summary>
        private int artikelGridHelper_NeedActualPreisgruppeID()
        {
            return Kunde.PersonPreisGruppe_FixedChoiceID;
        }

        private static void Uebernehmen(DataRow Row, string Spalte, object Wert)
        {
            if (!Row[Spalte].Equals(Wert))
                Row[Spalte] = Wert;
        }

        /// <summary>Eine neue Position gehört zum Vorgang, ist sichtbar, neutral berechnet und steht hinter den übrigen.</summary>
        private void Position_NewRow(object sender, DataTableNewRowEventArgs e)
        {
            var Spalten = DataColumnParser.GetMappingDictionary(e.Row.Table, true);
            DataRow Kopf = WorkingDataSet.Tables[0].Rows[0];
            e.Row[Spalten["Vorgang"]] = Kopf["VorgangID"];
            e.Row[Spalten["Sichtbar"]] = true;
            e.Row[Spalten["Typ"]] = (int)TVorgangDetailTyp_FixedChoice.ID.Artikel;
            e.Row[Spalten["Gruppe"]] = (int)TBerechnungsGruppe_FixedChoice.ID.Neutral;
            e.Row[Spalten["Berechnungsvorschrift"]] = (int)TBerechnungsVorschrift_FixedChoice.ID.Neutral;
            e.Row[Spalten["Abzug"]] = 0.0;
            int Anzahl = Kopf.GetChildRows("TVorgang_TVorgangDetail").Length + 1;
            // Der Sortierwert am Ende in der Form der Zeilensortierung (ein eigenes „0003“ stand ordinal vor deren „000010“).
            okGridRowSorting.InsertAt(int.MaxValue, new[] { e.Row }, false, true);
            e.Row[Spalten["Position"]] = VergebenePositionen[e.Row] = Anzahl.ToString();
        }

        /// <summary>Die Nummern, die Position_NewRow neuen Zeilen gab, bis zu deren Übernahme.</summary>
        readonly Dictionary<DataRow, string> VergebenePositionen = new Dictionary<DataRow, string>();

        /// <summary>
        /// Mehrere Zeilen aus der Suche (markierte Artikel, Stückliste) entstehen alle vor der ersten Übernahme und bekamen so dieselbe
        /// Nummer: eine Zeile mit ihrer unveränderten Nummer steht mit der Übernahme hinter den übrigen.
        /// </summary>
        private void Position_Uebernommen(object sender, DataRowChangeEventArgs e)
        {
            if (e.Action != DataRowAction.Add || !VergebenePositionen.TryGetValue(e.Row, out string Nummer))
                return;
            VergebenePositionen.Remove(e.Row);
            DataColumn Spalte = DataColumnParser.GetMappingDictionary(e.Row.Table, true)["Position"];
            string Hinten = WorkingDataSet.Tables[0].Rows[0].GetChildRows("TVorgang_TVorgangDetail").Length.ToString();
            if (Equals(e.Row[Spalte], Nummer) && Nummer != Hinten)
                e.Row[Spalte] = Hinten;
        }

        /// <summary>
        /// „Abzug/Zuschlag...“: die Liste „Abzüge und Zuschläge vor Rechnungsbetrag“ der Grundeinstellungen wie die Knöpfe an Zahlungsziel
        /// und Skonto des Kunden (026); der übernommene Eintrag kommt mit Bezeichnung, Wert, Prozent und Zeitpunkt als Zeile in den Vorgang.
        /// </summary>
        private void ZuschlagAbzugHinzufuegen_Click(object sender, EventArgs e)
        {
            using (var Auswahl = new TypedPrimaryKeyCallback<TVorgangZuschlagAbzugArt_LookUp, int>(this, -1))
            {
                GUIHelpers.ShowModalPlugin("KIT.Settings.Vorgang_ZuschlagAbzugVRB", new object[]
                    { TableKeyCreator.CreateTypedTableKey(typeof(TVorgangZuschlagAbzugArt_LookUp), -1), Auswahl.CallBack });
                if (!Auswahl.ResultReceived || Auswahl.Result == -1)
                    return;
                DataTable Art;
                using (IDbAccessHelpers Db = DbManager.CreateMainDbAccess("VgD_ZuschlagAbzug"))
                    Art = Db.DbQueryTable("SELECT [Bezeichnung],[Wert],[Prozent],[VorgangZuschlagAbzugZeitpunkt_FixedChoiceID] FROM [TVorgangZuschlagAbzugArt_LookUp] " +
                        "WHERE [VorgangZuschlagAbzugArt_LookUpID]=@param0", Auswahl.Result);
                DataTable Tabelle = WorkingDataSet.Tables["TVorgangZuschlagAbzug"];
                var Spalten = DataColumnParser.GetMappingDictionary(Tabelle, true);
                DataRow Neu = Tabelle.NewRow();
                Neu[Spalten["Vorgang"]] = WorkingDataSet.Tables[0].Rows[0]["VorgangID"];
                foreach (DataColumn Spalte in Art.Columns)
                    Neu[Spalten[DataColumnParser.GetParsedName(Spalte.ColumnName)]] = Art.Rows[0][Spalte];
                Tabelle.Rows.Add(Neu);
            }
        }

        protected override void InitializeNavigation()
        {
            this.InitializeNavigation(OkPanelButtonBar, new Control[] { OkButtonOK, OkButtonCancel });
            OkButtonOK.TabIndex = 0;
            OkButtonCancel.TabIndex = 1;
        }

        protected override void CustomSettings()
        {
            base.CustomSettings();
            // Die Farben des Plug-ins für die Suchen der Maske (Kunde, Artikelsuche des Rasters).
            var PCS = new IxvoTia.OfficeKit.Krypton.Toolkit.PluginColorStyle(this.PluginColor);
            Kunde.PCS = PCS;
            artikelGridHelper.PCS = PCS;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Berechnen();
            IsDirty = false;
        }

        /// <summary>
        /// Die Summen des Vorgangs, wie das Programm sie rechnet (ArtikelCalculationManager, wie bei der Neuberechnung der
        /// Vorgangssummen): Rundung des Vorgangs, Zu-/Abschläge, netto oder brutto nach der Vorgangsart; Netto, MWSt und
        /// Brutto in die Maske, Gesamt- und Zahlbetrag, Nettoerlös und Vorgangssummen (TVorgangSummen) in den Vorgang.
        /// </summary>
        internal bool Berechnen()
        {
            // Die Berechnung schreibt ihre Zeilenergebnisse (Netto, Brutto) in die Positionen: deren Änderung rechnet nicht erneut.
            if (Berechnend || WorkingDataSet == null || WorkingDataSet.Tables[0].Rows.Count == 0)
                return false;
            Berechnend = true;
            try
            {
                return BerechnenOhneSperre();
            }
            finally
            {
                Berechnend = false;
            }
        }
        bool Berechnend;

        /// <summary>
        /// Die Berechnung des Vorgangs (ArtikelCalculationManager) mit den Rundungen des Kopfes und seinen Zu-/Abschlägen;
        /// Summen: je Summe Brutto, Netto, MWSt und ihre Quellen, wie der Druck sie als Spezialdaten erhält.
        /// </summary>
        private bool Rechnen(out ArtikelCalculationManager.CalculationResultsAvailableEventArgs Ergebnis, out Dictionary<string, object> Summen)
        {
            DataRow Kopf = WorkingDataSet.Tables[0].Rows[0];
            var Einstellungen = PersistedGlobalSettings.Settings.GetIndependenCopy();
            ArtikelCalculationManager.InitRoundingSettings(Einstellungen, Kopf, false);
            decimal Abzug = ArtikelCalculationManager.GetReducingPercentage(Kopf, WorkingDataSet.Relations["TVorgang_TVorgangZuschlagAbzug"]);
            return ArtikelCalculationManager.Calculate(this, Kopf, WorkingDataSet.Relations["TVorgang_TVorgangDetail"], Einstellungen, IsBrutto, Abzug, decimal.Zero, out Ergebnis, out Summen);
        }

        private bool BerechnenOhneSperre()
        {
            DataRow Kopf = WorkingDataSet.Tables[0].Rows[0];
            ArtikelCalculationManager.CalculationResultsAvailableEventArgs Ergebnis;
            if (!Rechnen(out Ergebnis, out _))
                return false;
            ArtikelCalculationManager.CalculationResultInterpretation Summen;
            if (!ArtikelCalculationManager.InterpreteResult(IsBrutto, Ergebnis, out Summen))
                return false;
            Netto.ValueText = Summen.RechnungsbetragNetto;
            enthalteneMWSt.ValueText = Summen.GesamtMWSt;
            Brutto.ValueText = Summen.RechnungsbetragBrutto;
            Uebernehmen(Kopf, "BetragGesamt", Summen.RechnungsbetragBrutto);
            Uebernehmen(Kopf, "BetragZahlung", Summen.RechnungsbetragBrutto);
            Uebernehmen(Kopf, "NettoErloes", Summen.RechnungsbetragNetto);
            // Die Vorgangssummen je Gruppe und Steuersatz, wie die Neuberechnung sie schreibt (MWSt-Aufstellung der E-Rechnung).
            ArtikelCalculationManager.RefreshVorgangSummen(new TypedTableTypedKey<TVorgang, int>((int)Kopf["VorgangID"]), WorkingDataSet.Tables["TVorgangSummen"], Ergebnis, false);
            return true;
        }


        protected override void OnValidateOnExit(FormClosingEventArgs e)
        {
            if (e.Cancel)
                return;
            if (DialogResult == DialogResult.OK)
            {
                if (Kunde.PersonID <= 0)
                {
                    MessageBox.Show("Damit ein Vorgang gespeichert werden kann, muß ein Kunde ausgewählt werden!", "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    if (Kunde.CanFocus)
                        Kunde.Focus();
                    e.Cancel = true;
                }
            }
            else if (IsDirty)
            {
                if (MessageBox.Show($"Es sind Änderungen im Vorgang die noch nicht gespeichert wurden.{Environment.NewLine}{Environment.NewLine}Wollen Sie wirklich abbrechen?", "Bestätigung", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    e.Cancel = true;
            }
        }

        protected override void OnSaveOnExit(FormClosingEventArgs e)
        {
            base.OnSaveOnExit(e);
            if (!e.Cancel && DialogResult == DialogResult.OK && WorkingDataSet != null)
            {
                // Die Eingaben über die Bindungen des Kopfes und der Lieferadresse (ein eigener CurrencyManager des DataSets warf unter Mono mit dem Raster
                // der Positionen beim nächsten Schreiben in den Kopf, das Speichern misslang).
                Kopfbindung.EndEdit();
                Lieferbindung.EndEdit();
                KundeUebernehmen();
                Berechnen();
                DataRow Kopf = WorkingDataSet.Tables[0].Rows[0];
                bool Neu = Kopf.RowState == DataRowState.Added;
                NumberGroupBase Nummer = null;
                bool Gespeichert = false;
                WorkingDataSet_IsInsideUpdate = true;
                try
                {
                    // Die Nummer aus dem Nummernkreis der Vorgangsart erst beim Speichern: so ist sie die nächste; misslingt
                    // das Speichern, gibt der Kreis sie zurück.
                    if (Kopf["VorgangNummer"] is DBNull || string.IsNullOrEmpty((string)Kopf["VorgangNummer"]))
                    {
                        Nummer = NumberGroupBase.CreateNumberGroupBase(Nummernkreis, new TypedTableTypedKey<TPerson, int>(PersonID_Eigen), null, null);
                        if (Nummer != null)
                        {
                            Nummer.UndoOnDispose = true;
                            Kopf["VorgangNummer"] = Nummer.Number;
                        }
                    }
                    this.ApplyTouchDate("TouchDate");
                    Gespeichert = WorkingDataSet_RefreshService.UpdateDataSet(WorkingDataSet, null);
                    e.Cancel = !Gespeichert;
                    if (Gespeichert)
                    {
                        CtorID = new TypedTableTypedKey<TVorgang, int>((int)Kopf["VorgangID"]);
                        if (Neu)
                            InHistorieEintragen(CtorID.TypedKey, (int)Kopf["PersonID_Fremd"]);
                    }
                    if (Nummer != null)
                        Nummer.UndoOnDispose = !Gespeichert;
                }
                finally
                {
                    Nummer?.Dispose();
                    if (!Gespeichert)
                        GUIHelpers.KonkurrenzSimpleHandling(this);
                    IsDirty = !Gespeichert;
                    WorkingDataSet_IsInsideUpdate = false;
                }
            }
            if (!e.Cancel)
            {
                WorkingDataSet_RefreshService?.Dispose();
                WorkingDataSet_RefreshService = null;
                if (NewVorgangID_Callback != null && CtorID != null)
                    NewVorgangID_Callback.SendMessage(CtorID);
            }
        }

        /// <summary>
        /// Ein Folgevorgang kommt in die Historie seiner Quellvorgänge; haben sie noch keine, entsteht sie mit ihnen
        /// (Bezeichnung: Art und Nummer des ersten Quellvorgangs). Ein neuer Vorgang ohne Quelle (z.B. ein Angebot) beginnt seine
        /// eigene Historie: an sie hängt die Seite Historie der Verwaltung („Zu Historie hinzufügen“) Auftragsbestätigung und Rechnung.
        /// </summary>
        private void InHistorieEintragen(int VorgangID, int PersonID_Fremd)
        {
            // InsertData schreibt am Refresh-Dienst vorbei: die offenen Listen (Seite Historie der Verwaltung) bekommen die Historie
            // (neu, sonst geändert) und ihre neuen Zeilen von ihm gemeldet, wie nach einem Speichern über ihn.
            var Meldung = new SimmoTech.Utils.Data.FastSerializableDataSet();
            DataTable Historien = NeueZeilen(Meldung, new TVorgangHistorie()), Details = NeueZeilen(Meldung, new TVorgangHistorieDetail());
            int HistorieID = BezugAuf_History != null ? BezugAuf_History.TypedKey : -1;
            bool NeueHistorie = HistorieID <= 0;
            using (IDbAccessHelpers Db = DbManager.CreateMainDbAccess("VgD_Historie"))
            {
                if (NeueHistorie)
                {
                    HistorieID = Db.InsertData("TVorgangHistorie", new[] { "PersonID_Fremd", "Bezeichnung", "Datum", "Geloescht" },
                        new object[] { PersonID_Fremd, string.Format("{0} {1}", PluginInit.GuiInfo.PluginTitle, WorkingDataSet.Tables[0].Rows[0]["VorgangNummer"]), DateTime.Today, false }, true, false);
                    foreach (var Quelle in BezugAuf_ImportIDs ?? new TypedTableTypedKey<TVorgang, int>[0])
                        Details.Rows.Add(Db.InsertData("TVorgangHistorieDetail", new[] { "VorgangHistorieID", "VorgangID" }, new object[] { HistorieID, Quelle.TypedKey }, true, false));
                }
                Details.Rows.Add(Db.InsertData("TVorgangHistorieDetail", new[] { "VorgangHistorieID", "VorgangID" }, new object[] { HistorieID, VorgangID }, true, false));
            }
            DataRow Historie = Historien.Rows.Add(HistorieID);
            if (!NeueHistorie)
            {
                Historie.AcceptChanges();
                Historie.SetModified();
            }
            WorkingDataSet_RefreshService.PerformRefreshFrom(Meldung);
        }

        /// <summary>Eine Tabelle neuer oder geänderter Zeilen (nur der Schlüssel) für eine Meldung an den Refresh-Dienst.</summary>
        private static DataTable NeueZeilen(DataSet Meldung, AnyTable Tabelle)
        {
            DataTable t = Meldung.Tables.Add(Tabelle.Name);
            t.Namespace = Tabelle.Namespace;
            t.PrimaryKey = new[] { t.Columns.Add(Tabelle.PrimaryKey, typeof(int)) };
            t.ExtendedProperties["SELECT"] = string.Format("SELECT [{1}].[{0}] FROM [{1}]", Tabelle.PrimaryKey, Tabelle.Name);
            return t;
        }
    }
}
