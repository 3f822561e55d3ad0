/*
 * Drives part of a payment-entry form: it sets up mask navigation, fills and binds the own-account
 * selector, shows the customer's rating and remark in the customer header, and picks the next
 * input field after a customer search. FillEigenesKonto loads the accounts for the own-data person
 * into the shared dtEigeneKonten table bound to EigenesKonto. For some ConfigIdP values it then
 * preselects a stored account through GetListIndexFromKontoID and calls the selection handler
 * directly. SetBemerkungInfo runs whenever the customer rating changes. Kunde_SearchSuccessful
 * uses configIdF to decide which bank fields must be filled before focus moves on.
 */
using System;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Printing;
using static IxvoTia.OfficeKit.UserAccessRights;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Zahlungsverkehr.Properties;

namespace IxvoTia.Wo5.Zahlungsverkehr {

    #region SEPA-Überweisung

    #endregion

    public sealed partial class ZahlungsVorgangDiskret : Wo5MaskOnlyInputWindow {
        protected override void InitializeOkHeaderGroupForMaskNavigation() {
            // For "Scheckeinreicher" no header groups are registered for navigation and the
            // tab-page menu is switched off; every other configuration navigates the customer,
            // own-data and payment groups.
            if (ConfigIdF != "Scheckeinreicher") {
                InitializeOkHeaderGroupForMaskNavigation(new[] { HGrpKundenDaten, HGrpEigeneDaten, HGrpZADaten }, 0);
            } else {
                CreateTabPagesMenu = false;
            }
        }

        private void FillEigenesKonto() {
            // The table is found by the name a fresh TZahlungsverkehrKonto instance reports, and
            // it is kept in the field so the selector and later refills share it.
            dtEigeneKonten = WorkingDataSet.Tables[new TZahlungsverkehrKonto().Name];
            var listindex = -1;
            var dtPersonEigen = new DataTable("dtPersonEigen");
            var SQLForPersonEigen =
                $"SELECT TPersonEigenZusaetze.ZahlungsverkehrKontoID FROM TPersonEigenZusaetze WHERE TPersonEigenZusaetze.PersonID={(int)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Reference_EigeneDaten)}";
            // The base query comes from the table's "SELECT" extended property, and a WHERE clause
            // is appended to it below, so the stored text must not already contain one.
            var SQL =
                dtEigeneKonten.ExtendedProperties["SELECT"] as string;
            // Die Auswahl zeigt die Konten (wie in der Tagesliste) und steht im Vorgang als sein eigenes Konto.
            if (EigenesKonto.DataSource == null) {
                // Binding happens only while DataSource is null, so repeated calls refill the data
                // without adding a second binding to the same property.
                EigenesKonto.DataSource = dtEigeneKonten;
                EigenesKonto.DisplayMember = "Bezeichnung";
                EigenesKonto.ValueMember = FieldName_ZahlungsverkehrKontoID;
                // SelectedValue is bound two ways to the column that FindColumn resolves in the
                // first table, and OnPropertyChanged writes each new selection back at once.
                EigenesKonto.DataBindings.Add("SelectedValue", WorkingDataSet, WorkingDataSet.Tables[0].TableName + "." + IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn("ZahlungsverkehrKonto(Eigen)", WorkingDataSet.Tables[0]).ColumnName, true, DataSourceUpdateMode.OnPropertyChanged);
            }
            using (var da = DbManager.CreateMainDbAccess("ZVgD_FlEigKt")) {
                // Refills the table already bound to the selector, restricted to accounts whose
                // PersonID is the own-data reference.
                da.FillTable(dtEigeneKonten, $"{SQL} WHERE TZahlungsverkehrKonto.PersonID={(int)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Reference_EigeneDaten)}");
                
                // Only "NeuVonTemplate", or "Grundeinstellung" with no selection past index 0, go
                // on to preselect; for example "Grundeinstellung" with index 2 returns and keeps
                // the user's choice.
                if (ConfigIdP != "NeuVonTemplate" &&
                    (ConfigIdP != "Grundeinstellung" ||
                    EigenesKonto.SelectedIndex > 0)) return;

                da.FillTable(dtPersonEigen, SQLForPersonEigen);

                // The stored account is used only when exactly one row comes back; with zero or
                // several rows the selection stays as it is.
                if (dtPersonEigen == null || dtPersonEigen.Rows.Count != 1) return;

                var o = dtPersonEigen.Rows[0][FieldName_ZahlungsverkehrKontoID];
                // A value that is not an int, such as DBNull, is turned into -1 and clears the
                // selection below.
                listindex = o is int ? (int) o : -1;
                if (listindex != -1) {
                    // The index is reset to -1 before the lookup result is assigned. If the ID is
                    // not in the list, the lookup returns -1 and the selector stays empty. The
                    // handler is then called with null sender and args, so it must accept nulls.
                    EigenesKonto.SelectedIndex = -1;
                    EigenesKonto.SelectedIndex = GetListIndexFromKontoID(listindex);
                    EigenesKonto_SelectedIndexChanged(null, null);
                } else {
                    EigenesKonto.SelectedIndex = -1;
                    EigenesKonto_SelectedIndexChanged(null, null);
                }
            }
        }

        /// <summary>
        /// Scans the selector items in order and returns the position of the first row whose
        /// account ID matches. Each item must be a DataRowView with an int ID, or the cast throws.
        /// For IDs 5, 9, 12 and KontoID 9, the result is 1; a missing ID gives -1.
        /// </summary>
        private int GetListIndexFromKontoID(int KontoID) {
            for (var i = 0; i < EigenesKonto.Items.Count; i++) {
                if ((int)((DataRowView) EigenesKonto.Items[i]).Row[FieldName_ZahlungsverkehrKontoID] == KontoID) {
                    return i;
                }
            }

            return -1;
        }

        private void Kunde_PersonBewertung_FixedChoiceIDChanged(object sender, EventArgs e) {
            SetBemerkungInfo();
        }

        private void SetBemerkungInfo() {
            // Each rating sets the remark button's icon, the header gradient and the heading; a
            // warning shades yellow and a stop shades red, both radial at 120 degrees.
            switch (Kunde.PersonBewertung_FixedChoiceID) {
                case (int)GlobalContainers.APersonBewertung.peBoty_Good_:
                    HGrpKundenDaten.ButtonSpecs[BtnSpcUniqueName_Bemerkung].Image = Resources.Good_16;
                    HGrpKundenDaten.StateNormal.HeaderPrimary.Back.Color1 = Color.Transparent;
                    HGrpKundenDaten.StateNormal.HeaderPrimary.Back.ColorAngle = 0F;
                    HGrpKundenDaten.StateNormal.HeaderPrimary.Back.ColorStyle = PaletteColorStyle.Linear;
                    HGrpKundenDaten.ValuesPrimary.Heading = "Kundendaten";
                    break;
                case (int)GlobalContainers.APersonBewertung.peBoty_Warning_:
                    HGrpKundenDaten.ButtonSpecs[BtnSpcUniqueName_Bemerkung].Image = Resources.Warning_16;
                    HGrpKundenDaten.StateNormal.HeaderPrimary.Back.Color1 = Color.Transparent;
                    HGrpKundenDaten.StateNormal.HeaderPrimary.Back.Color2 = Color.FromArgb(234, 234, 00);
                    HGrpKundenDaten.StateNormal.HeaderPrimary.Back.ColorAngle = 120F;
                    HGrpKundenDaten.StateNormal.HeaderPrimary.Back.ColorStyle = PaletteColorStyle.RadialDiagonal;
                    HGrpKundenDaten.ValuesPrimary.Heading = "Kunde ist auffällig";
                    break;
                case (int)GlobalContainers.APersonBewertung.peBoty_Stop_:
                    HGrpKundenDaten.ButtonSpecs[BtnSpcUniqueName_Bemerkung].Image = Resources.Stop_16;
                    HGrpKundenDaten.StateNormal.HeaderPrimary.Back.Color1 = Color.Transparent;
                    HGrpKundenDaten.StateNormal.HeaderPrimary.Back.Color2 = Color.Red;
                    HGrpKundenDaten.StateNormal.HeaderPrimary.Back.ColorAngle = 120F;
                    HGrpKundenDaten.StateNormal.HeaderPrimary.Back.ColorStyle = PaletteColorStyle.RadialDiagonal;
                    HGrpKundenDaten.ValuesPrimary.Heading = "Kunde ist gesperrt";
                    break;
                // Any other rating value clears the icon and shows the plain heading, the same as
                // a good rating.
                default:
                    HGrpKundenDaten.ButtonSpecs[BtnSpcUniqueName_Bemerkung].Image = null;
                    HGrpKundenDaten.StateNormal.HeaderPrimary.Back.Color1 = Color.Transparent;
                    HGrpKundenDaten.StateNormal.HeaderPrimary.Back.ColorAngle = 0F;
                    HGrpKundenDaten.StateNormal.HeaderPrimary.Back.ColorStyle = PaletteColorStyle.Linear;
                    HGrpKundenDaten.ValuesPrimary.Heading = "Kundendaten";
                    break;
            }

            // A non-empty remark goes into the tooltip with "Info!" as extra text, and the return
            // skips the fallback text below.
            if (Kunde.Bemerkung != null && Kunde.Bemerkung.Length > 0) {
                HGrpKundenDaten.ButtonSpecs[BtnSpcUniqueName_Bemerkung].ToolTipBody = Kunde.Bemerkung;
                HGrpKundenDaten.ButtonSpecs[BtnSpcUniqueName_Bemerkung].ExtraText = "Info!";
                return;
            }

            HGrpKundenDaten.ButtonSpecs[BtnSpcUniqueName_Bemerkung].ToolTipBody =
                "Es sind keine Bemerkungen vorhanden.";
            HGrpKundenDaten.ButtonSpecs[BtnSpcUniqueName_Bemerkung].ExtraText = "";
        }

        private void Kunde_SearchSuccessful(object sender, EventArgs e) {
            // c stays null when no case matches or the chosen control cannot take focus, so focus
            // then stays where it is.
            Control c = null;
            switch (configIdF) {
                case "SEPA-Überweisung": {
                    // A SEPA transfer needs both IBAN and BIC; if either is missing, focus goes to
                    // the customer's bank code field so the data can be completed.
                    if (string.IsNullOrEmpty(Kunde.IBAN) ||
                        string.IsNullOrEmpty(Kunde.BIC)) {
                        if (Kunde._BLZ.CanFocus) c = GUIHelpers.TabControlTranslator(Kunde._BLZ);
                    } else {
                        // With an own account already chosen, focus moves to the first purpose
                        // line; otherwise it moves to the account selector.
                        if (EigenesKonto.SelectedIndex > -1) {
                            if (VZweck1.CanFocus) c = GUIHelpers.TabControlTranslator(VZweck1);
                        } else {
                            if (EigenesKonto.CanFocus) c = GUIHelpers.TabControlTranslator(EigenesKonto);
                        }
                    }

                    break;
                }
                case "Überweisung": {
                    // A classic transfer instead needs bank code, account number and bank name
                    // before focus leaves the customer data.
                    if (string.IsNullOrEmpty(Kunde.BLZ) || string.IsNullOrEmpty(Kunde.Kontonummer) ||
                        string.IsNullOrEmpty(Kunde.Bank)) {
                        if (Kunde._BLZ.CanFocus) c = GUIHelpers.TabControlTranslator(Kunde._BLZ);
                    } else {
                        if (EigenesKonto.SelectedIndex > -1) {
                            if (VZweck1.CanFocus) c = GUIHelpers.TabControlTranslator(VZweck1);
                        } else {
                            if (EigenesKonto.CanFocus) c = GUIHelpers.TabControlTranslator(EigenesKonto);
                        }
                    }

                    break;
                }
                // These payment types need no customer bank data, so only the own-account choice
                // decides the next field.
                case "SEPA-Eigenüberweisung":
                case "Eigenüberweisung":
                case "Verrechnungsscheck":
                case "Nachnahme": {
                    if (EigenesKonto.SelectedIndex > -1) {
                        if (VZweck1.CanFocus) c = GUIHelpers.TabControlTranslator(VZweck1);
                    } else {
                        if (EigenesKonto.CanFocus) c = GUIHelpers.TabControlTranslator(EigenesKonto);
                    }

                    break;
                }
            }

            c?.Focus();
        }
    }
}
