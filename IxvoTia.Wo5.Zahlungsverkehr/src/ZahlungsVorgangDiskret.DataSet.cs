/*
 * Sets up one payment-order input mask from the kind named in ConfigIdF: initialization picks the
 * business class, the layout id and which controls are shown, and the data-set overrides build,
 * check and prefill the records for that kind. The kind maps through ZahlungsverkehrVorgangTypeID
 * to a pair of type numbers. The template filter and each new main row use the even number of that
 * pair, and a loaded record is accepted if its type falls in the same pair. The template setting
 * (ConfigIdP "Grundeinstellung") changes the navigation buttons and the computed type number,
 * though not the stored one.
 */
using System;
using System.Data;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using SimmoTech.Utils.Data;
using GlobalSetting = IxvoTia.OfficeKit.Plugin.SettingsManager.GlobalSetting;
using MaskSearchView = IxvoTia.Wo5.GUITools.OKMaskSearch.View;
//
namespace IxvoTia.Wo5.Zahlungsverkehr {
// Chapter: Plugin-Attribute for the Menu-Builder/Plugin-Manager
//  Put all plugin attributes directly before the plugin-class
//   so the reader of code gets all important functions in a nutshell.
//
// -------------------------------------------------------
// wo5 new (Plugin-Attributes for KIT.ZahlungsVorgangDiskret)
//
//
public sealed partial class ZahlungsVorgangDiskret : Wo5MaskOnlyInputWindow {
#region Restructure all plugins information to the new format
    protected override void HandleConfigIdFsOnInitialization()
    {
        // Runs the base setup first, so the per-kind assignments and visibility changes below are
        // made on top of it.
        base.HandleConfigIdFsOnInitialization();
        // A ConfigIdF matching no case leaves CostumBLId, UriConfigID and BC_Type as they were;
        // the ZahlungsverkehrVorgangTypeID property throws later for such a value.
        switch (ConfigIdF)
        {
            case "SEPA-Überweisung":
                CostumBLId = "SEPAUeberweisung";
                UriConfigID = "SEPAUeberweisung";
                BC_Type = typeof(SEPAUeberweisungBusinessClass);
                PanelScheckeinVScheck.Visible = false;
                NNBetragLbl.Visible = false;
                NNBetrag.Visible = false;
                ValutaLbl.Visible = false;
                Valuta.Visible = false;
                BemerkungLbl.Visible = false;
                Bemerkung.Visible = false;
                Kunde._Bank.Visible = false;
                Kunde._Kontonummer.Visible = false;
                Kunde._BLZ.Visible = false;
                Kunde._Beschreibung.Visible = false;
                Kunde.BeschreibungLbl.Visible = false;
                // Both outgoing transfer kinds, SEPA and classic, relabel the customer box as the
                // recipient; the own-account kinds keep the default caption.
                Kunde.InfoInfo.Text = "Empfänger:";
                Kunde.ViewMode = MaskSearchView.Info_Konto_SEPA_Fremd;
                break;
            case "SEPA-Eigenüberweisung":
                CostumBLId = "SEPAEigenUeberweisung";
                UriConfigID = "SEPAEigenUeberweisung";
                BC_Type = typeof(SEPAEigenUeberweisungBusinessClass);
                PanelScheckeinVScheck.Visible = false;
                NNBetragLbl.Visible = false;
                NNBetrag.Visible = false;
                ValutaLbl.Visible = false;
                Valuta.Visible = false;
                BemerkungLbl.Visible = false;
                Bemerkung.Visible = false;
                Kunde._Bank.Visible = false;
                Kunde._Kontonummer.Visible = false;
                Kunde._BLZ.Visible = false;
                Kunde._Beschreibung.Visible = false;
                Kunde.BeschreibungLbl.Visible = false;
                Kunde.ViewMode = MaskSearchView.Info_Konto;
                break;
            case "Überweisung":
                CostumBLId = "Ueberweisung";
                UriConfigID = "Ueberweisung";
                BC_Type = typeof(UeberweisungBusinessClass);
                PanelScheckeinVScheck.Visible = false;
                NNBetragLbl.Visible = false;
                NNBetrag.Visible = false;
                ValutaLbl.Visible = false;
                Valuta.Visible = false;
                BemerkungLbl.Visible = false;
                Bemerkung.Visible = false;
                Kunde._IBAN.Visible = false;
                Kunde._BIC.Visible = false;
                Kunde.InfoInfo.Text = "Empfänger:";
                Kunde.ViewMode = MaskSearchView.Info_Konto_Fremd;
                IBANLbl.Visible = false;
                EIBAN.Visible = false;
                EBIC.Visible = false;
                BICLbl.Visible = false;
                break;
            case "Eigenüberweisung":
                CostumBLId = "EigenUeberweisung";
                UriConfigID = "EigenUeberweisung";
                BC_Type = typeof(EigenUeberweisungBusinessClass);
                PanelScheckeinVScheck.Visible = false;
                NNBetragLbl.Visible = false;
                NNBetrag.Visible = false;
                ValutaLbl.Visible = false;
                Valuta.Visible = false;
                BemerkungLbl.Visible = false;
                Bemerkung.Visible = false;
                Kunde.ViewMode = MaskSearchView.Info_Konto;
                IBANLbl.Visible = false;
                EIBAN.Visible = false;
                EBIC.Visible = false;
                BICLbl.Visible = false;
                break;
            case "Verrechnungsscheck":
                CostumBLId = "VerrechnungsScheck";
                UriConfigID = "VerrechnungsScheck";
                BC_Type = typeof(VerrechnungsScheckBusinessClass);
                PanelUebEigUebNN.Visible = false;
                StueckLbl.Visible = false;
                Stueck.Visible = false;
                ValutaLbl.Visible = false;
                Valuta.Visible = false;
                Kunde.ViewMode = MaskSearchView.Info_Konto;
                // Only the two cheque kinds turn the four detail-grid panels on;
                // Verrechnungsscheck also shows the IBAN/BIC fields, while Scheckeinreicher hides
                // them.
                BE_Detail_B.Visible = true;
                BE_Detail_L.Visible = true;
                BE_Detail_R.Visible = true;
                BE_Detail_T.Visible = true;
                IBANLbl.Visible = true;
                EIBAN.Visible = true;
                EBIC.Visible = true;
                BICLbl.Visible = true;
                break;
            case "Scheckeinreicher":
                CostumBLId = "Scheckeinreicher";
                UriConfigID = "Scheckeinreicher";
                BC_Type = typeof(ScheckeinreicherBusinessClass);
                // Scheckeinreicher hides the whole customer-data group, so unlike every other case
                // it sets no Kunde.ViewMode.
                HGrpKundenDaten.Visible = false;
                PanelUebEigUebNN.Visible = false;
                BE_Detail_B.Visible = true;
                BE_Detail_L.Visible = true;
                BE_Detail_R.Visible = true;
                BE_Detail_T.Visible = true;
                IBANLbl.Visible = false;
                EIBAN.Visible = false;
                BICLbl.Visible = false;
                EBIC.Visible = false;
                break;
            case "Nachnahme":
                CostumBLId = "Nachnahme";
                UriConfigID = "Nachnahme";
                BC_Type = typeof(NachnahmeBusinessClass);
                PanelScheckeinVScheck.Visible = false;
                ValutaLbl.Visible = false;
                Valuta.Visible = false;
                Kunde.ViewMode = MaskSearchView.Info_Konto;
                IBANLbl.Visible = false;
                EIBAN.Visible = false;
                BICLbl.Visible = false;
                EBIC.Visible = false;
                break;
        }
    }
#endregion

#region Templates and DataSet
    protected override SqlConditionObject<bool> GetTemplateCondition(AnyTable TableType)
    {
        // Filters templates on the even number of the kind's pair: non-template 2 - 1 + 1 = 2 for
        // Überweisung, template 2 + 0 = 2.
        return new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>(TableType.Name, ZahlungsverkehrVorgangTyp_FixedChoiceID),
                              new LITERAL<int>(ZahlungsverkehrVorgangTypeID + (ConfigIdP == "Grundeinstellung" ? 0 : 1)));
    }

    protected override FastSerializableDataSet GetDataSet(SqlConditionObject<bool> Condition)
    {
        var dataSet = base.GetDataSet(Condition);
        DataTable detailTable;
        // The instance is used only for its table name and primary-key field, to find the type
        // lookup table and the main row's type value.
        var typTable = new TZahlungsverkehrVorgangTyp_FixedChoice();
        // An empty main table (a new order) skips the type check and returns before the
        // PersonEigenFremd setup further down; the cheques still get their detail column and
        // handlers (the grid's row handler sums the Netto column).
        bool leer = dataSet.Tables[0].Rows.Count == 0;

        bool typPasst = leer;
        // Searches the type table's child relations for the one leading to the main table; if a
        // non-empty set has no such relation, typPasst stays false and the method throws.
        foreach (DataRelation relation in dataSet.Tables[typTable.Name].ChildRelations)
        {
            if (!leer && relation.ChildTable == dataSet.Tables[0])
            {
                // Integer division folds each pair onto one index: a stored 1 or 2 gives (1+1)/2 =
                // 1 or (2+1)/2 = 1, and a TypeID of 1 or 2 also gives 1, so either member of the
                // kind's pair passes.
                typPasst = ((int)relation.ChildTable.Rows[0][typTable.PrimaryKey] + 1) / 2 == (ZahlungsverkehrVorgangTypeID + 1) / 2;
                break;
            }
        }
        if (!typPasst)
            throw new InvalidOperationException("ConfigID und DatenSatz widersprechen sich im ZahlungsverkehrVorgangtyp!");

        if (string.Equals(ConfigIdF, "Verrechnungsscheck"))
        {
            detailTable = dataSet.Tables[new TZahlungsverkehrVorgangDetail().Name];
            // The extra column is added to the loaded table only; the ColumnChanged handler is
            // attached before the loop, so each Netto written below already raises that event.
            detailTable.Columns.Add("_vcy_Netto", typeof(decimal));
            detailTable.ColumnChanged += VerrechnungsScheckDetailChanged;
            decimal netto;
            decimal summe = 0M;
            var bruttoColumn = DataColumnParser.FindColumn("Brutto", detailTable);
            var skontoColumn = DataColumnParser.FindColumn("Skonto", detailTable);
            var nettoColumn  = DataColumnParser.FindColumn("Netto", detailTable);
            foreach (DataRow row in detailTable.Rows)
            {
                // The net amount comes from ZAHelpers.CalculateNetto with the row's raw Brutto and
                // Skonto values; if it returns 95 and 190 for two rows, the cheque amount shows
                // 285.
                netto = ZAHelpers.CalculateNetto(row[bruttoColumn], row[skontoColumn]);
                summe += netto;
                row[nettoColumn] = netto;
            }
            Scheckbetrag.ValueText = summe;
        }
        if (string.Equals(ConfigIdF, "Scheckeinreicher"))
        {
            detailTable = dataSet.Tables[new TZahlungsverkehrVorgangDetail().Name];
            // Scheckeinreicher only attaches the total handler; no total is computed when the set
            // loads.
            detailTable.ColumnChanged += CalculateScheckeinreicherGesamt;
        }
        if (leer)
            return dataSet;
        // Reached only for an existing record that passed the type check; the currency setup on
        // the next line also runs only here.
        PersonEigenFremd = new PrintJobPersonEigenFremdHandling(dataSet, true);
        SettingsManagerHelpers.SetStandardWaehrung(PersistedGlobalSettings.Settings, 1);
        Scheckbetrag.Text = string.Empty;
        return dataSet;
    }

    protected override string GetDataSetURI()
    {
        // With PluginInit set, the base URI is used; otherwise the URI is built for the bo target
        // from the plugin info, the fixed name KIT.ZahlungsVorgangDiskret and the UriConfigID
        // chosen per kind during initialization.
        if (PluginInit != null)
            return base.GetDataSetURI();
        return OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.bo, ((IPluginHelperHandling)this).GetPluginInfo(),
                                              string.Format("{0}.{1}", "KIT", "ZahlungsVorgangDiskret"), UriConfigID);
    }

    protected override DataRow GetNewMainRow(DataTable MainTable)
    {
        var row = base.GetNewMainRow(MainTable);
        // Stores the even pair number in every mode, e.g. Nachnahme: non-template 10 - 1 + 1 = 10,
        // template 10 + 0 = 10.
        row[ZahlungsverkehrVorgangTyp_FixedChoiceID] = ZahlungsverkehrVorgangTypeID + (ConfigIdP == "Grundeinstellung" ? 0 : 1);
        return row;
    }

    protected override void MakeTemplateChildTables(DataTable Table)
    {
        base.MakeTemplateChildTables(Table);
        // Only the main payment table is prefilled; its first row must exist, or Rows[0] throws.
        if (Table.TableName == "TZahlungsverkehrVorgang")
        {
            // The mapping translates the FieldName_ constants into this table's columns, so the
            // assignments do not depend on column positions.
            var mapping = DataColumnParser.GetMappingDictionary(Table);
            // Date and touch date are cleared and the printed flag reset, so a record made from a
            // template starts undated and unprinted.
            Table.Rows[0][mapping[FieldName_Datum]]     = DBNull.Value;
            Table.Rows[0][mapping[FieldName_TouchDate]] = DBNull.Value;
            Table.Rows[0][mapping[FieldName_Gedruckt]]  = false;
            if (ConfigIdF == "Verrechnungsscheck")
                Table.Rows[0][mapping[FieldName_VScheckNr]] = DBNull.Value;
            var settings = PersistedGlobalSettings.Settings;
            // The owner becomes the logged-on user, not the template's author.
            Table.Rows[0][mapping[FieldName_BenutzerID]]             = PrincipalAccess.CurrentIdentity.BenutzerID;
            // The unboxing cast requires the reference currency setting to hold an int; any other
            // type throws InvalidCastException.
            Table.Rows[0][mapping[FieldName_Waehrung_FixedChoiceID]] = (int)settings[GlobalSetting.Reference_Waehrung];
        }
    }
#endregion

#region Properties
    /// <summary>
    /// Returns the kind's even base number (2, 4, … 14), lowered by one when the mask is not in
    /// template mode, e.g. Scheckeinreicher gives 8 in template mode and 7 otherwise.
    /// </summary>
    private int ZahlungsverkehrVorgangTypeID {
        get {
            switch (ConfigIdF) {
                case "Überweisung": return (ConfigIdP == "Grundeinstellung" ? 0 : -1) + 2;
                case "Eigenüberweisung": return (ConfigIdP == "Grundeinstellung" ? 0 : -1) + 4;
                case "Verrechnungsscheck": return (ConfigIdP == "Grundeinstellung" ? 0 : -1) + 6;
                case "Scheckeinreicher": return (ConfigIdP == "Grundeinstellung" ? 0 : -1) + 8;
                case "Nachnahme": return (ConfigIdP == "Grundeinstellung" ? 0 : -1) + 10;
                case "SEPA-Überweisung": return (ConfigIdP == "Grundeinstellung" ? 0 : -1) + 12;
                case "SEPA-Eigenüberweisung": return (ConfigIdP == "Grundeinstellung" ? 0 : -1) + 14;
                default:
                    // Reached for any kind not handled in initialization, so such a mask fails at
                    // the first type lookup.
                    throw new InvalidOperationException("Dieser ZahlungsVorgangstyp wird nicht unterstützt!");
            }
        }
    }
#endregion

    protected override void InitializeNavigation()
    {
        // The template mask gets only OK and Cancel, with OK first in tab order.
        if (ConfigIdP == "Grundeinstellung")
        {
            InitializeNavigation(OkPanelButtonBar, new Control[] { OkButtonOK, OkButtonCancel });
            OkButtonOK.TabIndex     = 0;
            OkButtonCancel.TabIndex = 1;
        }
        else
        {
            // Normal records add two null slots and the print button, and printing takes the first
            // tab stop ahead of OK and Cancel.
            InitializeNavigation(OkPanelButtonBar, new Control[] { OkButtonOK, OkButtonCancel, null, null, OkButtonPrint });
            OkButtonPrint.TabIndex  = 0;
            OkButtonOK.TabIndex     = 1;
            OkButtonCancel.TabIndex = 2;
        }
    }
}
}
