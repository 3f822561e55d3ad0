/*
 * Part of the VorgangEingang input mask: it sets up button navigation and header groups,
 * rearranges the designer layout, and keeps the discount, advance payment and payable amounts
 * consistent as the user types. The main data path runs through the BezugAuf search. A Lieferant
 * must be chosen first, and the search is then limited to that person's TVorgang rows. When the
 * user confirms, the returned data set fills Anzahlung and rebuilds the TVorgangEingangDetail rows
 * of WorkingDataSet. It also copies the order number and totals and links the VorgangID. Each
 * search trigger restores its dialog memento from SearchConfig before the call and writes it back
 * through a handler that removes itself after the first AfterSearchCall.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SimmoTech.Utils.Data;
using System.ComponentModel;
using System.Data;

using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Compare;

using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.GUIBase.BaseForms;

using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using static IxvoTia.OfficeKit.Shared.DataBaseSearch;

using IxvoTia.Wo5.GUITools;

using IxvoTia.Wo5.Constants;



using GlobalContainers = IxvoTia.Wo5.Constants.GlobalContainers;
using static IxvoTia.OfficeKit.Shared.DataColumnParser;


namespace IxvoTia.Wo5.Vorgang
{
    public sealed partial class VorgangEingang : Wo5MaskOnlyInputWindow
    {
        /// <summary>
        /// With the "Grundeinstellung" configuration only OK and Cancel are handed to the base
        /// navigation; any other ConfigIdP also adds the AttachedFile_Split button to the bar.
        /// </summary>
        protected override void InitializeNavigation()
        {
            // C# string equality is ordinal and case-sensitive, so any other spelling or casing
            // takes the else branch.
            if (this.ConfigIdP == "Grundeinstellung")
            {
                base.InitializeNavigation(this.OkPanelButtonBar,
                    this.OkButtonOK, this.OkButtonCancel);

                // These are assigned after the base call, so OK comes first and Cancel second in
                // tab order, whatever the base may have set.
                OkButtonOK.TabIndex = 0;
                OkButtonCancel.TabIndex = 1;
            }
            else
            {
                // The split button is bound to its command and moved into the button bar before
                // the base call, so the base receives it already wired and placed.
                AttachedFile_Split.KryptonCommand = CmdAttachedFile;
                AttachedFile_Split.Parent = OkPanelButtonBar;

                base.InitializeNavigation(this.OkPanelButtonBar,
                    this.OkButtonOK, this.OkButtonCancel, null, AttachedFile_Split);

                OkButtonOK.TabIndex = 0;
                OkButtonCancel.TabIndex = 1;
            }
        }

        protected override void InitializeOkHeaderGroupForMaskNavigation()
        {
            // The base receives the five header groups in exactly this array order; the trailing 0
            // is passed through unchanged.
            base.InitializeOkHeaderGroupForMaskNavigation(new OKHeaderGroupForMask[] { this.HGrpLieferant, this.HGrpEingangsRechnung,
                this.HGrpZahlung, this.HGrpBemerkungen, this.HGrpZusaetze }, 0);
        }

        /// <summary>
        /// Moves and resizes groups relative to their current designer bounds. EingangsRechnung
        /// loses 50 px of width, and the Lieferant, Bemerkungen and Zahlung groups each move 50 px
        /// left and grow 50 px wider. Bemerkungen gains 63 px of height, which Zahlung gives up.
        /// Every change builds on current values, so running this a second time would shift
        /// everything again.
        /// </summary>
        private void AdjustLayout()
        {
            // Suspending layout avoids a relayout after each of the many bound changes. The
            // finally block resumes layout even if an assignment throws, and passing false skips
            // an immediate layout pass.
            this.SuspendLayout();
            try
            {
                DateRechnung.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                Rechnungsgegenstand.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                Konto.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

                // For example, a width of 400 becomes 350; the freed 50 px are filled by the
                // groups moved 50 px to the left below.
                HGrpEingangsRechnung.Width = HGrpEingangsRechnung.Width - 50;
                HGrpEingangsRechnung.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;

                GUIHelpers.SetInputControlInfoStyle(RechnungsNummer, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
                GUIHelpers.SetInputControlInfoStyle(DateRechnung, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
                SetGridLayout(DGVMWStDetails, GridAppearance.MasterEditable);

                GUIHelpers.SetInputControlInfoStyle(Rabatt, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor, false);
                GUIHelpers.SetInputControlInfoStyle(Rabattbetrag, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor, false);

                GUIHelpers.SetInputControlInfoStyle(DateFaelligkeit, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);

                BtnERechnung.ButtonStyle = ButtonStyle.Standalone;
                // Centers the button horizontally over EingangsRechnung: with Left 10, Width 350
                // and a 100 px button, x = 10 + 175 - 50 = 135. HGrpZahlung.Top is read here
                // before Zahlung is moved further down, so the original top is used.
                BtnERechnung.Location = new Point(HGrpEingangsRechnung.Left + HGrpEingangsRechnung.Width / 2 - BtnERechnung.Width / 2, HGrpZahlung.Top + 60);

                // Lieferant takes over Zahlung's original slot, 50 px further left and 50 px
                // wider. This only works because Zahlung is relocated later in this method.
                HGrpLieferant.Location = new Point(HGrpZahlung.Left - 50, HGrpZahlung.Top);
                HGrpLieferant.Width = HGrpZahlung.Width + 50;
                HGrpLieferant.Height = HGrpLieferant.Height;
                HGrpLieferant.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

                Bemerkungen.Height = Bemerkungen.Height + 15; //make better use of my bemerkung text boxes

                // Bemerkungen is lifted to the top edge of EingangsRechnung, so the two groups sit
                // side by side.
                HGrpBemerkungen.Location = new Point(HGrpBemerkungen.Left - 50, HGrpEingangsRechnung.Top);
                HGrpBemerkungen.Width = HGrpBemerkungen.Width + 50;
                HGrpBemerkungen.Height = HGrpBemerkungen.Height + 63; //More bemerkung stuff
                HGrpBemerkungen.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

                // Zahlung takes the slot of Zusaetze, pushed 63 px down and made 63 px shorter, so
                // both bottoms still line up. For example, Zusaetze at Top 300 and Height 200
                // gives Zahlung Top 363 and Height 137, both ending at 500. The 63 matches the
                // height Bemerkungen gained above.
                HGrpZahlung.Location = new Point(HGrpZusaetze.Left - 50, HGrpZusaetze.Top + 63); //Drag payment group down to fit bemerkung code above
                HGrpZahlung.Width = HGrpZusaetze.Width + 50;
                HGrpZahlung.Height = HGrpZusaetze.Height - 63;
                // Without a Top anchor, the group keeps its distance to the form's bottom edge
                // rather than to its top.
                HGrpZahlung.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            }
            finally
            {
                this.ResumeLayout(false);
            }
        }

        /// <summary>
        /// Rows of these four child tables are never treated as template rows; every other table
        /// defers to the base decision.
        /// </summary>
        protected override bool RowsAsTemplateRows(DataTable ChildTable, DataRelation ParentRelation)
        {
            switch (ChildTable.TableName)
            {
                case "TVorgangEingangZusaetzeVerfuegbarFuerVorgangTyp":
                case "TArtikelBestand":
                    return false;

                case "TPersonFremdZusaetze":
                case "TPersonEigenZusaetze":
                    return false;

                default:
                    return base.RowsAsTemplateRows(ChildTable, ParentRelation);
            }
        }

        /// <summary>
        /// Shared change handler for the calculation boxes. The sender decides the calculation
        /// direction, and the matching discount field is derived from the other one. Zahlbetrag =
        /// round(GesamtbetragVorRabatt - Rabattbetrag - Anzahlung, iRundung), and Netto is
        /// refreshed when both of its inputs are non-zero.
        /// </summary>
        private void RefreshCalculatedValues(object sender, EventArgs e)
        {
            // The handler writes to Rabattbetrag, Rabatt, Zahlbetrag and Netto. The lock stops
            // re-entry if those writes raise change events, and the finally block clears it even
            // when a cast throws.
            if (RefreshCalc_RecursionLock)
            {
                return;
            }

            RefreshCalc_RecursionLock = true;

            try
            {
                // Only format boxes change the direction: Rabatt gives percent-to-value,
                // Rabattbetrag gives value-to-percent, and any other format box gives
                // percent-to-value. Other senders keep whatever direction bCalculationDirection
                // last held.
                if (sender is OKFormatBox)
                {
                    //check out the formatbox which has been changed to save the conditions
                    if (((OKTextboxLight)sender).Name == "Rabatt")
                    {
                        bCalculationDirection = CalculationDirection.FromPercentToValue;
                    }
                    else if (((OKTextboxLight)sender).Name == "Rabattbetrag")
                    {
                        bCalculationDirection = CalculationDirection.FromValueToPercent;
                    }
                    else
                    {
                        bCalculationDirection = CalculationDirection.FromPercentToValue;
                    }
                }

                // The rounding places come from the global setting and are applied only to
                // Zahlbetrag; the derived discount values are not rounded.
                int iRundung = (int)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Calculation_RoundingDecimalPlaceSum);

                //first thing to do: try to cast all of the information entered in the calculation boxes into useful values
                //that means - decimals.
                decimal iGVorRabatt = 0;

                // The cast is only attempted when the value does not print as "0"; a zero box
                // leaves the local value at 0.
                if (GesamtbetragVorRabatt.ValueText.ToString() != "0")
                {
                    iGVorRabatt = (decimal)GesamtbetragVorRabatt.ValueText;
                }

                decimal Rabatt_perc = 0;
                if (Rabatt.ValueText.ToString() != "0")
                {
                    Rabatt_perc = (decimal)Rabatt.ValueText;
                }

                decimal iRabattbetrag = 0;
                if (Rabattbetrag.ValueText.ToString() != "0")
                {
                    iRabattbetrag = (decimal)Rabattbetrag.ValueText;
                }

                if (bCalculationDirection == CalculationDirection.FromPercentToValue)
                {
                    if (Rabatt_perc != 0)
                    {
                        // The Rabatt value is used directly as a factor: a total of 200 with
                        // Rabatt 0.05 gives a Rabattbetrag of 10.
                        iRabattbetrag = iGVorRabatt * Rabatt_perc; //heres the magic - change rabattbetrag according to the rabatt formatbox

                        // A zero or negative product, for example from a negative total, is forced
                        // to 0 both in the box and in the local value used for Zahlbetrag.
                        if (iRabattbetrag > 0)
                        {
                            Rabattbetrag.ValueText = iRabattbetrag.ToString();
                        }
                        else
                        {
                            iRabattbetrag = 0;
                            Rabattbetrag.ValueText = 0.ToString();
                        }
                    }
                    else
                    {
                        iRabattbetrag = 0;
                        Rabattbetrag.ValueText = 0.ToString();
                    }
                }
                else if (bCalculationDirection == CalculationDirection.FromValueToPercent)
                {
                    // Both values must be non-zero, which also prevents a division by zero; for
                    // example, 10 / 200 gives a Rabatt of 0.05.
                    if (iRabattbetrag != 0 && iGVorRabatt != 0)
                    {
                        Rabatt_perc = iRabattbetrag / iGVorRabatt;

                        if (Rabatt_perc > 0)
                        {
                            Rabatt.ValueText = Rabatt_perc.ToString();
                        }
                        else
                        {
                            // Only the percent box is reset here; iRabattbetrag keeps the typed
                            // amount, so Zahlbetrag still subtracts it.
                            Rabatt.ValueText = 0.ToString();
                        }
                    }
                    else
                    {
                        Rabatt.ValueText = 0.ToString();
                    }
                }

                decimal iAnzahlung = 0;
                if (Anzahlung.ValueText.ToString() != "0")
                {
                    iAnzahlung = (decimal)Anzahlung.ValueText;
                }

                //set Zahlbetrag:
                decimal zBetrag = Math.Round(iGVorRabatt - iRabattbetrag - iAnzahlung, iRundung);

                // Example: 200 - 10 - 50 = 140. Math.Round on decimal rounds half to even, so
                // 140.125 with 2 places becomes 140.12.
                Zahlbetrag.ValueText = zBetrag.ToString();

                // Netto is the pre-discount total minus the contained VAT (119 - 19 = 100). If
                // either value is zero, Netto keeps its previous value.
                if (GesamtbetragVorRabatt.ValueText.ToString() != "0" && enthalteneMWSt.ValueText.ToString() != "0")
                {
                    Netto.ValueText = (decimal)GesamtbetragVorRabatt.ValueText - (decimal)enthalteneMWSt.ValueText;
                }

            }
            finally
            {
                RefreshCalc_RecursionLock = false;
            }
        }

        /// <summary>
        /// Focus goes to the Lieferant control whenever it can take focus, for example when it is
        /// visible and enabled; otherwise nothing happens.
        /// </summary>
        private void FocusFirstNeededControl(string PageName)
        {
            if (this.Lieferant.CanFocus)
            {
                this.Lieferant.Focus();
            }
        }

        /// <summary>
        /// A change of the supplier rating refreshes both the header icon and tooltip and whether
        /// the stock-booking button is enabled.
        /// </summary>
        private void Lieferant_PersonBewertung_FixedChoiceIDChanged(Object sender, EventArgs e)
        {
            SetBemerkungInfo();
            EnableDisable_BtnBestandBuchen();
        }

        private void SetBemerkungInfo()
        {
            // The first button spec of the Lieferant header shows the Good, Warning or Stop icon
            // for the matching rating; any other rating id clears the image.
            switch (this.Lieferant.PersonBewertung_FixedChoiceID)
            {
                case (int)GlobalContainers.APersonBewertung.peBoty_Good_:
                    HGrpLieferant.ButtonSpecs[0].Image = Properties.Resources.Good_16;
                    break;
                case (int)GlobalContainers.APersonBewertung.peBoty_Warning_:
                    HGrpLieferant.ButtonSpecs[0].Image = Properties.Resources.Warning_16;
                    break;
                case (int)GlobalContainers.APersonBewertung.peBoty_Stop_:
                    HGrpLieferant.ButtonSpecs[0].Image = Properties.Resources.Stop_16;
                    break;
                default:
                    HGrpLieferant.ButtonSpecs[0].Image = null;
                    break;
            }
            // A null or empty Bemerkung falls back to a fixed notice, so the tooltip is never
            // empty.
            if (Lieferant.Bemerkung != null && Lieferant.Bemerkung.Length > 0)
            {
                HGrpLieferant.ButtonSpecs[0].ToolTipBody = Lieferant.Bemerkung;
            }
            else
            {
                HGrpLieferant.ButtonSpecs[0].ToolTipBody = "Es sind keine Bemerkungen vorhanden.";
            }
        }

        private void Rechnungsgegenstand_SearchRequest(object sender, EventArgs e)
        {
            // A search request from the text box simply runs the lookup command, so both routes
            // share the same search.
            CmdLookup_RechGegenstand.PerformExecute();
        }

        private void searchTrigger_RechGegenstandLookUp_BeforeSearchCall(object sender, CancelEventArgs e)
        {
            // The drop-down is capped at the width of the Rechnungsgegenstand box before each
            // search.
            searchTrigger_RechGegenstandLookUp.DropDown_MaxWidth = this.Rechnungsgegenstand.Width;
        }

        private void searchTrigger_RechGegenstandLookUp_SearchResultDataAvailable(object sender, OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventArgs e)
        {
            // The chosen lookup result is handed to DBSHelpers.AssignLookup together with the
            // target box.
            DBSHelpers.AssignLookup(Rechnungsgegenstand, e);
        }

        private void searchTrigger_BezugAuf_BeforeSearchCall(object sender, CancelEventArgs e)
        {
            // Senders that are not a SearchTrigger are ignored without cancelling.
            if (!(sender is OKDataBaseSearch.SearchTrigger Trigger)) { return; }

            // The saved dialog state and the plugin color are restored before every search.
            Trigger.Owner.Settings.SearchDialogMemento = this.SearchConfig.BezugAufSearch;
            Trigger.Owner.Settings.CallingPluginColor = this.PCS.refColor;

            // A PersonID of 0 or less counts as no supplier chosen and takes the else branch.
            if (this.Lieferant.PersonID > 0)
            {
                //if a customers has been choosen, set the condition to "this customer only"
                Trigger.Owner.Settings.Preselect = new EQUAL<int>(
                    new FULLYQUALIFIEDFIELD<int>(new DBTABLE("TVorgang"), new DBFIELD<int>("PersonID_Fremd")),
                    new LITERAL<int>(this.Lieferant.PersonID));

                Trigger._InitialSearchText = null;
                // The initial search text is cleared and the behavior is set to Search, leaving
                // the supplier preselect condition as the given criterion.
                Trigger.Owner.Settings.SearchBehavior = SearchSettings.Behavior.Search;
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Bitte wählen Sie zuerst einen Lieferanten aus!", "office freund", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);

                if (this.Lieferant.Suchfeld.CanFocus)
                {
                    this.Lieferant.Suchfeld.Focus();
                }

                // Cancelling stops the search call, and the early return skips attaching the
                // memento handler for a search that will not run.
                e.Cancel = true;
                return;
            }

            // The variable is declared first so the lambda can refer to itself and unsubscribe on
            // the first AfterSearchCall. The dialog memento is then saved back to SearchConfig.
            // Without removing itself, every search would add another handler.
            EventHandler AfterSearchCall_Once = null;
            AfterSearchCall_Once = (object Sender, EventArgs Args) =>
            {
                Trigger.AfterSearchCall -= AfterSearchCall_Once;
                this.SearchConfig.BezugAufSearch = Trigger.Owner.Settings.SearchDialogMemento;
            };
            Trigger.AfterSearchCall += AfterSearchCall_Once;
        }

        private void searchTrigger_BezugAuf_SearchResultDataAvailable(object sender, OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventArgs e)
        {
            // Only RequestedAction.Ok is acted on; every other action leaves the mask unchanged.
            switch (e.Action)
            {
                case RequestedAction.Ok:
                    {
                        FastSerializableDataSet DataSet = e.GetFullDataSet();

                        //FDistributionDataSet == null: Abbruch des Suchdialoges, nichts vom ausgewählten TVorgang holen!
                        if (DataSet != null)
                        {
                            //take the first (and only ) row of the TVorgang Table
                            DataTable SourceTable = DataSet.Tables[0];

                            //if the SQl-query returns not a single row, do nothing
                            if (SourceTable != null && SourceTable.Rows.Count != 0)
                            {
                                // Scratch variable reused by the VAT and Anzahlung loops below.
                                object source_value;

                                DataTable SourceTableMWStDetail = DataSet.Tables["TVorgangDetail"];

                                // Only visible rows with a non-null MWSt are checked, and each
                                // rate is compared with the first non-zero one. A rate of 0 is
                                // never taken as the first. For example, rates 19 and 19 leave the
                                // flag true, while 19 and 7 set it to false.
                                if (SourceTableMWStDetail != null && SourceTableMWStDetail.Rows.Count > 0)
                                {
                                    bool MixedMWSts = true;
                                    decimal firstMWSt = 0;
                                    decimal iMWStToSearch = 0;

                                    for (int i = 0; i < SourceTableMWStDetail.Rows.Count; i++)
                                    {
                                        DataRow row = SourceTableMWStDetail.Rows[i];

                                        if ((bool)row["Sichtbar"])
                                        {
                                            source_value = row["MWSt"];

                                            if (source_value != System.DBNull.Value)
                                            {
                                                iMWStToSearch = Convert.ToDecimal(source_value);

                                                if (firstMWSt == 0)
                                                {
                                                    firstMWSt = iMWStToSearch;
                                                }
                                                else
                                                {
                                                    if (firstMWSt != iMWStToSearch)
                                                    {
                                                        MixedMWSts = false;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // While the flag is still true, the fixed-choice rates with a
                                    // non-null Wert are read into dtMWStIndex ordered by
                                    // Bezeichnung; the using block disposes the database access.
                                    if (MixedMWSts)
                                    {
                                        const string SelectMWStIndex = @"SELECT TArtikelMWSt_FixedChoice.Bezeichnung, TArtikelMWSt_FixedChoice.Wert " +
                                            @"FROM TArtikelMWSt_FixedChoice WHERE ((Not (TArtikelMWSt_FixedChoice.Wert) Is Null)) " +
                                            @"ORDER BY TArtikelMWSt_FixedChoice.Bezeichnung;";

                                        DataTable dtMWStIndex = new DataTable("dtMWStIndex");

                                        using (var db = DbManager.CreateMainDbAccess("VgEig_BZ_SRA"))
                                        {
                                            db.FillTable(dtMWStIndex, SelectMWStIndex);
                                        }
                                    }
                                }

                                //Take the sum of all Anzahlungsbelege, if existing
                                DataTable SourceTableAnzahlung = DataSet.Tables["TVorgangZuschlagAbzug"];

                                // Non-null Wert values are summed and the sign is flipped: rows of
                                // -50 and -25 give an Anzahlung of 75. A missing or empty table
                                // leaves Anzahlung as it was.
                                if (SourceTableAnzahlung != null && SourceTableAnzahlung.Rows.Count > 0)
                                {
                                    decimal Destination_Value = 0;

                                    foreach (DataRow row in SourceTableAnzahlung.Rows)
                                    {
                                        source_value = row["Wert"];
                                        if (source_value != System.DBNull.Value)
                                        {
                                            Destination_Value = Destination_Value + Convert.ToDecimal(source_value);
                                        }
                                    }

                                    this.Anzahlung.ValueText = -1 * Destination_Value;
                                }

                                DataTable SourceTableSumms = DataSet.Tables["TVorgangSummen"];

                                // The detail table of WorkingDataSet is rebuilt from the source
                                // VAT summaries. If TVorgangSummen is missing or empty, the
                                // existing detail rows stay untouched.
                                if (SourceTableSumms != null && SourceTableSumms.Rows.Count > 0)
                                {
                                    DataTable DestinationTable_Detail = ((DataSet)WorkingDataSet).Tables["TVorgangEingangDetail"];

                                    var DestIDColumn = FindColumn(@"VorgangEingang", DestinationTable_Detail);
                                    var DestGrossColumn = FindColumn(@"Brutto", DestinationTable_Detail);
                                    var DestNetColumn = FindColumn(@"Netto", DestinationTable_Detail);
                                    var DestMWStColumn = FindColumn(@"MWSt", DestinationTable_Detail);

                                    var SourceGrossColumn = FindColumn(@"Brutto", SourceTableSumms);
                                    var SourceNetColumn = FindColumn(@"Netto", SourceTableSumms);
                                    var SourceMWStColumn = FindColumn(@"MWSt", SourceTableSumms);

                                    // The VorgangTyp of the selected TVorgang decides whether the
                                    // net or the gross amount is copied.
                                    var IsNetWindow = TVorgangTyp_FixedChoice.IsNetto((int)SourceTable.Rows[0]["VorgangTyp_FixedChoiceID"]);

                                    try
                                    {
                                        // BeginLoadData turns off notifications, index upkeep and
                                        // constraint checks during the bulk change; EndLoadData in
                                        // the finally block turns them back on even after an
                                        // exception.
                                        DestinationTable_Detail.BeginLoadData();

                                        // Select returns an array snapshot, so deleting rows while
                                        // looping is allowed. Rows that were only added are
                                        // removed outright; the others are marked Deleted.
                                        foreach (DataRow row in DestinationTable_Detail.Select(string.Empty, null, DataViewRowState.CurrentRows))
                                        {
                                            row.Delete();
                                        }

                                        // Summary rows are read in ascending MWSt order, so the
                                        // new detail rows are added in rate order.
                                        DataRow[] result = SourceTableSumms.Select(string.Empty, @"MWSt", DataViewRowState.CurrentRows);

                                        // The ID comes from the first primary-key column of the
                                        // first row in the working data set's first table, so that
                                        // table must already hold a row.
                                        var VorgangEingangID_Destination = (int)(((DataSet)WorkingDataSet).Tables[0].Rows[0][DbManager.EnsurePrimaryKey(((DataSet)WorkingDataSet).Tables[0], false)[0]]);
                                        foreach (DataRow FoundRow in result)
                                        {
                                            DataRow DestinationDetailRow = DestinationTable_Detail.NewRow();
                                            DestinationDetailRow[DestIDColumn] = VorgangEingangID_Destination;

                                            // Only one amount column is filled per row; the other
                                            // keeps the new row's default.
                                            if (IsNetWindow)
                                            {
                                                DestinationDetailRow[DestNetColumn] = FoundRow[SourceNetColumn];
                                            }
                                            else
                                            {
                                                DestinationDetailRow[DestGrossColumn] = FoundRow[SourceGrossColumn];
                                            }

                                            DestinationDetailRow[DestMWStColumn] = FoundRow[SourceMWStColumn];
                                            DestinationTable_Detail.Rows.Add(DestinationDetailRow);
                                        }
                                    }
                                    finally
                                    {
                                        DestinationTable_Detail.EndLoadData();
                                    }
                                }

                                //if a VorgangID is selected
                                DataRow RowToCheck = SourceTable.Rows[0];

                                if (RowToCheck != null)
                                {
                                    //if the new VorgangID differs from the old one in the main table, change it over here!
                                    this.EigeneBestellung_VorgangNummer.Text = RowToCheck["Bestellnummer"] as string;
                                    this.GesamtbetragVorRabatt.ValueText = Convert.ToDecimal(RowToCheck["_vcy_Gesamtbetrag"]);
                                    this.Zahlbetrag.ValueText = Convert.ToDecimal(RowToCheck["_vcy_Zahlungsbetrag"]);
                                    // object.Equals compares the boxed values, so re-selecting the
                                    // same VorgangID writes nothing. CreateBestandUpdateInfos runs
                                    // only when the link actually changes.
                                    if (!object.Equals(((DataSet)WorkingDataSet).Tables[0].Rows[0]["VorgangID"], RowToCheck["VorgangID"]))
                                    {
                                        ((DataSet)WorkingDataSet).Tables[0].Rows[0]["VorgangID"] = RowToCheck["VorgangID"];
                                        CreateBestandUpdateInfos(DataSet);
                                    }
                                }

                                //--- final tasks:
                                //initialize the DateBuchung with today's date, if the userinput was empty before
                                if (DateBuchung.Date == null || DateTime.Compare((DateTime)DateBuchung.Date, DateTime.MinValue) == 0)
                                {
                                    // A null date or DateTime.MinValue counts as empty, and only
                                    // then is today's date filled in.
                                    DateBuchung.Date = DateTime.Today;
                                }

                                //set focus to the next most important field: the "EigeneBestellnummer"
                                if (this.EigeneBestellung_VorgangNummer.CanFocus)
                                {
                                    this.EigeneBestellung_VorgangNummer.Focus();
                                }

                                // The stock-booking button state is re-evaluated once the new link
                                // and totals are in place.
                                EnableDisable_BtnBestandBuchen();
                            }
                        }
                        break;
                    }
            }
        }

        private void searchTrigger_MWSt_Lookup_BeforeSearchCall(object sender, CancelEventArgs e)
        {
            // The sender is cast directly, so a sender of any other type throws
            // InvalidCastException. The memento is restored and written back the same way as in
            // the BezugAuf search.
            var Trigger = (OKDataBaseSearch.SearchTrigger_DGVColumn)sender;
            Trigger.Owner.Settings.SearchDialogMemento = this.SearchConfig.MWStSearch;
            Trigger.DropDown_MaxHeight = 0;

            EventHandler AfterSearchCall_Once = null;
            AfterSearchCall_Once = (object Sender, EventArgs Args) =>
            {
                Trigger.AfterSearchCall -= AfterSearchCall_Once;
                this.SearchConfig.MWStSearch = Trigger.Owner.Settings.SearchDialogMemento;
            };
            Trigger.AfterSearchCall += AfterSearchCall_Once;
        }
    }
}
