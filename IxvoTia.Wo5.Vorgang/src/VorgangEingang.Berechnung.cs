using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.Shared.DataColumnParser;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace IxvoTia.Wo5.Vorgang
{
    public sealed partial class VorgangEingang : Wo5MaskOnlyInputWindow, IPluginColorStyleOwner
    {
        #region ABSTRACT_GROUNDFORMS EVENTHANDLING

        /// <summary>
        /// Writing the sibling amount columns below raises ColumnChanged again on this row.
        /// IsInsideColumnChanged makes those nested calls return at once, so one user edit fills
        /// the other columns once and does not recurse. The finally block clears the flag even if a
        /// calculation throws.
        /// </summary>
        private void tDetail_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (IsInsideColumnChanged) { return; }

            IsInsideColumnChanged = true;
            try
            {
                // Columns are matched by their parsed name, not by reference, so the same handler
                // works with whatever column objects the table holds.
                DataColumnParseResult dataColumnParseResult = new DataColumnParseResult(e.Column.ColumnName);

                DataColumn MWStID_Column = DataColumnParser.FindColumn("MWSt", e.Row.Table);
                DataRow Row = e.Row;
                DataColumn Brutto_Column = DataColumnParser.FindColumn("Brutto", e.Row.Table);
                DataColumn Netto_Column = DataColumnParser.FindColumn("Netto", e.Row.Table);
                DataColumn MWSt_Column = DataColumnParser.FindColumn("enth. MWSt", e.Row.Table);

                object propVal = e.ProposedValue;
                // The rate column holds a double when set. Each branch checks "is double" before
                // converting it to decimal, so a row with no rate chosen never reaches the
                // calculations.
                object MWStID = Row[MWStID_Column];

                // Despite its name, NullCounter counts the amount columns that already hold a
                // decimal, leaving out the column being edited. NullColumns lists them in the
                // order enth. MWSt, Brutto, Netto. For example, editing Brutto while Netto = 100
                // and enth. MWSt is empty gives NullCounter = 1 and NullColumns = [Netto].
                int NullCounter = 0;
                List<DataColumn> NullColumns = new List<DataColumn>();
                if ((Row[MWSt_Column] is decimal) && (e.Column != MWSt_Column)) { NullCounter++; NullColumns.Add(MWSt_Column); }
                if ((Row[Brutto_Column] is decimal) && (e.Column != Brutto_Column)) { NullCounter++; NullColumns.Add(Brutto_Column); }
                if ((Row[Netto_Column] is decimal) && (e.Column != Netto_Column)) { NullCounter++; NullColumns.Add(Netto_Column); }

                // All derived amounts are rounded to this global number of decimal places. It is
                // read on every change, so a new setting takes effect at the next edit.
                int DecimalPlaces = (int)PersistedGlobalSettings.Settings[SettingsManager.GlobalSetting.Calculation_RoundingDecimalPlaceSum];

                switch (dataColumnParseResult.DataColumnName)
                {
                    // Only a decimal proposal is worked on. Clearing the cell (DBNull) leaves the
                    // other columns as they are. With a rate set, the other two amounts are
                    // derived from the new gross. For example, at 0.19, Brutto 119 gives Netto 100
                    // and enth. MWSt 19.
                    case ("Brutto"): { if (!(propVal is decimal)) break;
                        if (MWStID is double) { Row[Netto_Column] = Calc_Brutto2Netto((decimal)propVal, (decimal)(double)MWStID, DecimalPlaces); Row[MWSt_Column] = Calc_Brutto2EnthMWSt((decimal)propVal, (decimal)(double)MWStID, DecimalPlaces); }
                        else { if (NullCounter == 1) Row[NullColumns[0]] = DBNull.Value; }   ///MWSt-Null wird gefüllt
                        break;
                    }
                    // Same as Brutto, starting from the net amount. For example, at 0.19, Netto
                    // 100 gives Brutto 119 and enth. MWSt 19.
                    case ("Netto"): { if (!(propVal is decimal)) break;
                        if (MWStID is double) { Row[Brutto_Column] = Calc_Netto2Brutto((decimal)propVal, (decimal)(double)MWStID, DecimalPlaces); Row[MWSt_Column] = Calc_Netto2EnthMWSt((decimal)propVal, (decimal)(double)MWStID, DecimalPlaces); }
                        else { if (NullCounter == 1) Row[NullColumns[0]] = DBNull.Value; }   ///MWSt-Null wird gefüllt
                        break;
                    }
                    // Same as Brutto, starting from the contained VAT. For example, at 0.19, enth.
                    // MWSt 19 gives Brutto 119 and Netto 100.
                    case ("enth. MWSt"): { if (!(propVal is decimal)) break;
                        if (MWStID is double) { Row[Brutto_Column] = Calc_EnthMWSt2Brutto((decimal)propVal, (decimal)(double)MWStID, DecimalPlaces); Row[Netto_Column] = Calc_EnthMWSt2Netto((decimal)propVal, (decimal)(double)MWStID, DecimalPlaces); }
                        else { if (NullCounter == 1) Row[NullColumns[0]] = DBNull.Value; }   ///MWSt-Null wird gefüllt
                        break; }
                    case ("MWSt"): {
                        // When the rate changes while two or more amounts are set, no amount can
                        // be chosen as the source, so all three are cleared. Re-selecting the same
                        // rate leaves them untouched.
                        if (NullCounter > 1)  //Brutto-, Netto- und MWSt-Wert Ungleich-Null: Nulldaten anpassen
                        {
                            // The comparison is against the Current version, because the proposed
                            // value has not been stored yet while ColumnChanged runs.
                            if (!e.ProposedValue.Equals(Row[e.Column, DataRowVersion.Current]))
                            {
                                Row[Brutto_Column] = DBNull.Value;
                                Row[Netto_Column] = DBNull.Value;
                                Row[MWSt_Column] = DBNull.Value;
                            }
                        }
                        else if (NullCounter == 1) //nur ein Betrag ist gesetzt
                        {
                            // With exactly one amount set, that amount becomes the input and the
                            // proposed rate becomes MWStID. The goto then reuses the matching
                            // amount branch, so the other two amounts are recalculated with the
                            // new rate.
                            DataColumnParseResult nullColumnParseResult = new DataColumnParseResult(NullColumns[0].ColumnName);
                            propVal = Row[NullColumns[0]];
                            MWStID = e.ProposedValue;
                            if (nullColumnParseResult.DataColumnName == "Brutto") goto case ("Brutto");
                            // Any remaining column can only be enth. MWSt, since NullColumns holds
                            // just the three amount columns.
                            if (nullColumnParseResult.DataColumnName != "Netto") goto case ("enth. MWSt");
                            goto case ("Netto");
                        }
                        break;
                    }
                    // This name only triggers the totals refresh below, without touching any row
                    // values.
                    case ("__Invalidate"):
                        {
                            break;
                        }
                    default:
                        {
                            // Changes to any other column return before the totals refresh. Only
                            // amount and rate edits update the sums.
                            return;
                        }
                }

                // The totals are computed after this event returns. By then the row holds the new
                // values, and the grid is out of its change notification.
                BeginInvoke(new ThreadStart(CalculateGridSumme));
                DGVMWStDetails.Invalidate();
            }
            finally
            {
                IsInsideColumnChanged = false;
            }
        }

        #region Parser-Methoden für BWS-Verfahren

        /// <summary>
        /// Sums Brutto, Netto and contained VAT over all detail rows that have a rate. It writes
        /// the sums into the header fields, then refreshes the values that depend on them.
        /// </summary>
        private void CalculateGridSumme()
        {
            DataTable T = WorkingDataSet.Tables["TVorgangEingangDetail"];

            DataColumn Brutto_Column = DataColumnParser.FindColumn("Brutto", T);
            DataColumn Netto_Column = DataColumnParser.FindColumn("Netto", T);
            DataColumn MWSt_Column = DataColumnParser.FindColumn("enth. MWSt", T);
            DataColumn MWSt_Column_ID = DataColumnParser.FindColumn("MWSt", T);

            try
            {
                // While a cell is still being edited, the call reposts itself until editing ends.
                // This way, a half-typed value is never summed.
                if (DGVMWStDetails.IsCurrentCellInEditMode) { BeginInvoke(new Action(CalculateGridSumme));return; }  //Wiederholung, solange Eingaben noch im Gange sind. Sobald Eingaben beendet sind, erfolgt die Berechnung
                DGVMWStDetails.EndEdit();                                                                                                                                  //die folgende Codezeile bewirkt sofort das OnEndEdit-Ereignis der Daten
                // The grid's empty new row has its own pending item in the BindingSource. Ending
                // the edit while the cursor sits there would commit it as a real row, so that edit
                // is only ended when the cursor is elsewhere.
                if (DGVMWStDetails.NewRowIndex != DGVMWStDetails.CurrentCellAddress.Y) ((BindingSource)DGVMWStDetails.DataSource).EndEdit(); //die leere Datenzeile, die auch im Bindingsource vorhanden ist, aber sonst nicht die OnEndEdit-Ereignisse bewirkt würde

                // Rows without a rate are left out of all three sums, so amounts entered before a
                // rate is chosen do not count.
                DataRow[] dataRows = T.Select("NOT ([" + MWSt_Column_ID.ColumnName + "] IS NULL)");
                decimal Gesamt = 0.0M;
                decimal Netto = 0.0M;
                decimal InMWSt = 0.0M;

                Gesamt = Calculations.AddPositions(Gesamt, new Calculations.DataColumnValuesEnumerator<decimal>(Brutto_Column, dataRows, null));
                Netto = Calculations.AddPositions(Netto, new Calculations.DataColumnValuesEnumerator<decimal>(Netto_Column, dataRows, null));
                InMWSt = Calculations.AddPositions(InMWSt, new Calculations.DataColumnValuesEnumerator<decimal>(MWSt_Column, dataRows, null));

                GesamtbetragVorRabatt.ValueText = Gesamt; //OT
                this.Netto.ValueText = Netto;
                enthalteneMWSt.ValueText = InMWSt; //OT
                             
            }
            catch (Exception e)
            {
                MessageBox.Show(this, e.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // This runs only if summing succeeded, so the dependent values are recalculated
            // from the new header fields.
            RefreshCalculatedValues(null, null);
        }

        /// <summary>
        /// berechnet den ersten ProposedValue auf wenigstens eine Nachkommastelle, um das zweite Argument (nur bei Legacy-Werten notwendig) mit 2 Dezimalstellen
        /// errechnen zu können. Das Ergebnis ist immer auf 2 Dezimalstellen durch kaufmännische Rundung verkürzt.
        /// </summary>
        /// <param name="Brutto">
        /// der zu benutzende Bruttowert</param>
        /// <param name="MWStProz">die prozentuelle Mehrwertsteuer als Dezimalzahl in fraktaler Form, also 19% als 0,19</param>
        /// <param name="DecimalPlaces">die gewünschten Decimalstellen im Ergebnis-Rückgabewert. Rundung erfolgt KfR.</param>
        /// <returns>Berechneter Nettobetrag, verkürzt auf 2 Dezimalstellen</returns>
        private static decimal Calc_Brutto2Netto(decimal Brutto, decimal MWStProz, int DecimalPlaces)
        {
            return Calculations.Round(Calculations.BruttoToNetto(Brutto, MWStProz), DecimalPlaces);
        }

        /// <summary>
        /// berechnet den ersten ProposedValue auf wenigstens eine Nachkommastelle, um das zweite Argument (nur bei Legacy-Werten notwendig) mit 2 Dezimalstellen
        /// errechnen zu können. Das Ergebnis ist immer auf 2 Dezimalstellen durch kaufmännische Rundung verkürzt.
        /// </summary>
        /// <param name="Brutto">
        /// der zu benutzende Bruttowert</param>
        /// <param name="MWStProz">die prozentuelle Mehrwertsteuer als Dezimalzahl in fraktaler Form, also 19% als 0,19</param>
        /// <param name="DecimalPlaces">die gewünschten Decimalstellen im Ergebnis-Rückgabewert. Rundung erfolgt KfR.</param>
        /// <returns>Berechneter MWSt-Betrag, verkürzt auf 2 Dezimalstellen</returns>
        private static decimal Calc_Brutto2EnthMWSt(decimal Brutto, decimal MWStProz, int DecimalPlaces)
        {
            return Calculations.Round(Calculations.ContainedMWSt(Brutto, MWStProz), DecimalPlaces);
        }

        /// <summary>
        /// berechnet den ersten ProposedValue auf wenigstens eine Nachkommastelle, um das zweite Argument (nur bei Legacy-Werten notwendig) mit 2 Dezimalstellen
        /// errechnen zu können. Das Ergebnis ist immer auf 2 Dezimalstellen durch kaufmännische Rundung verkürzt.
        /// </summary>
        /// <param name="Netto">
        /// der zu benutzende Nettowert</param>
        /// <param name="MWStProz">die prozentuelle Mehrwertsteuer als Dezimalzahl in fraktaler Form, also 19% als 0,19</param>
        /// <param name="DecimalPlaces">die gewünschten Decimalstellen im Ergebnis-Rückgabewert. Rundung erfolgt KfR.</param>
        /// <returns>Berechneter Bruttobetrag, verkürzt auf 2 Dezimalstellen</returns>
        private static decimal Calc_Netto2Brutto(decimal Netto, decimal MWStProz, int DecimalPlaces)
        {
            return Calculations.Round(Calculations.NettoToBrutto(Netto, MWStProz), DecimalPlaces);
        }
        /// <summary>
        /// berechnet den ersten ProposedValue auf wenigstens eine Nachkommastelle, um das zweite Argument (nur bei Legacy-Werten notwendig) mit 2 Dezimalstellen
        /// errechnen zu können. Das Ergebnis ist immer auf 2 Dezimalstellen durch kaufmännische Rundung verkürzt.
        /// </summary>
        /// <param name="Netto">
        /// der zu benutzende Nettowert</param>
        /// <param name="MWStProz">die prozentuelle Mehrwertsteuer als Dezimalzahl in fraktaler Form, also 19% als 0,19</param>
        /// <param name="DecimalPlaces">die gewünschten Decimalstellen im Ergebnis-Rückgabewert. Rundung erfolgt KfR.</param>
        /// <returns>Berechneter MWSt-Betrag, verkürzt auf 2 Dezimalstellen</returns>
        private static decimal Calc_Netto2EnthMWSt(decimal Netto, decimal MWStProz, int DecimalPlaces)
        {
            return Calculations.Round(Calculations.ResultingMWSt(Netto, MWStProz), DecimalPlaces);
        }
   
        /// <summary>
        /// berechnet den ersten ProposedValue auf wenigstens eine Nachkommastelle, um das zweite Argument (nur bei Legacy-Werten notwendig) mit 2 Dezimalstellen errechnen 
        /// zu können. Das Ergebnis ist immer auf 2 Dezimalstellen durch kaufmännische Rundung verkürzt.
        /// </summary>
        /// <param name="EnthMWSt">
        /// der zu benutzende MWSt-Betrag</param>
        /// <param name="MWStProz">
        /// die prozentuelle Mehrwertsteuer als Dezimalzahl in fraktaler Form, also 19% als 0,19</param>
        /// <param name="DecimalPlaces">die gewünschten Decimalstellen im Ergebnis-Rückgabewert. Rundung erfolgt KfR.</param>
        /// <returns>Berechneter Bruttobetrag, verkürzt auf 2 Dezimalstellen</returns>
        private static decimal Calc_EnthMWSt2Brutto(decimal EnthMWSt, decimal MWStProz, int DecimalPlaces)
        {
            return Calculations.Round(Calculations.ContMWStToBrutto(EnthMWSt, MWStProz), DecimalPlaces);
        }

        /// <summary>
        /// berechnet den ersten ProposedValue auf wenigstens eine Nachkommastelle, um das zweite Argument (nur bei Legacy-Werten notwendig) mit 2 Dezimalstellen errechnen 
        /// zu können. Das Ergebnis ist immer auf 2 Dezimalstellen durch kaufmännische Rundung verkürzt.
        /// </summary>
        /// <param name="EnthMWSt">
        /// der zu benutzende MWSt-Betrag</param>
        /// <param name="MWStProz">
        /// die prozentuelle Mehrwertsteuer als Dezimalzahl in fraktaler Form, also 19% als 0,19</param>
        /// <param name="DecimalPlaces">die gewünschten Decimalstellen im Ergebnis-Rückgabewert. Rundung erfolgt KfR.</param>
        /// <returns>Berechneter Nettobetrag, verkürzt auf 2 Dezimalstellen</returns>
        private static decimal Calc_EnthMWSt2Netto(decimal EnthMWSt, decimal MWStProz, int DecimalPlaces)
        {
            return Calculations.Round(Calculations.ContMWStToNetto(EnthMWSt, MWStProz), DecimalPlaces);
        }

        /// <summary>
        /// berechnet den ersten ProposedValue auf wenigstens eine Nachkommastelle, um das zweite Argument (nur bei Legacy-Werten notwendig) mit 2 Dezimalstellen
        /// errechnen zu können. Das Ergebnis ist immer auf 2 Dezimalstellen durch kaufmännische Rundung verkürzt.
        /// </summary>
        /// <param name="Brutto">
        /// der zu benutzende Bruttowert</param>
        /// <param name="Netto">
        /// der zu benutzende Nettowert</param>
        /// <param name="DecimalPlaces">die gewünschten Decimalstellen im Ergebnis-Rückgabewert. Rundung erfolgt KfR.</param>
        /// <returns>Berechneter MWSt-Betrag, verkürzt auf 2 Dezimalstellen</returns>
        private static decimal Calc_BruttoUndNetto2EnthMWSt(decimal Brutto, decimal Netto, int DecimalPlaces)
        {
            return Calculations.Round((Brutto - Netto), DecimalPlaces);
        }

        /// <summary>
        /// This gives the rate as a fraction. For example, Brutto 119 and Netto 100 give 0.19.
        /// </summary>
        private static decimal Calc_BruttoUndNetto2ProcMWSt(decimal Brutto, decimal Netto, int DecimalPlaces)
        {
            return Calculations.Round(((Brutto - Netto) / Netto), DecimalPlaces);
        }

        private static decimal Calc_BruttoUndEnthMWSt2Netto(decimal Brutto, decimal EnthMWSt, int DecimalPlaces)
        {
            return Calculations.Round(Brutto - EnthMWSt, DecimalPlaces);
        }

        /// <summary>
        /// This gives the rate from gross and contained VAT. For example, 19 / (119 - 19) = 0.19.
        /// </summary>
        private static decimal Calc_BruttoUndEnthMWSt2ProcMWSt(decimal Brutto, decimal EnthMWSt, int DecimalPlaces)
        {
            return Calculations.Round((EnthMWSt / (Brutto - EnthMWSt)), DecimalPlaces);
        }

        private static decimal Calc_NettoUndEnthMWSt2Brutto(decimal Netto, decimal EnthMWSt, int DecimalPlaces)
        {
            return Calculations.Round(Netto + EnthMWSt, DecimalPlaces);
        }

        private static decimal Calc_NettoUndEnthMWSt2ProcMWSt(decimal Netto, decimal EnthMWSt, int DecimalPlaces)
        {
            // For example, enth. MWSt 19 and Netto 100 give 0.19.
            return Calculations.Round((EnthMWSt / Netto), DecimalPlaces);
        }

        #endregion Parser-Methoden für BWS-Verfahren

        private void SetLableForeColors()
        {
            LaufendeNrLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            LaufendeNrInfoLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            EigeneBestellung_VorgangNummerLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            RechnungsNummerLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            RechnungsgegenstandLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            RechnungsKontoLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            GesamtbetragVorRabattLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            TeilbetragVorRabattLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            enthalteneMWStLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            NettoLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            RabattLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            RabattbetragLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            DateFaelligkeitLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            DateBuchungLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            AnzahlungLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            ZahlbetragLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            BemerkungenLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
        }

        private void SetLableBackColors()
        {
            LaufendeNrLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            LaufendeNrInfoLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            EigeneBestellung_VorgangNummerLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            RechnungsNummerLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            RechnungsgegenstandLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            RechnungsKontoLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            GesamtbetragVorRabattLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            TeilbetragVorRabattLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            enthalteneMWStLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            NettoLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            RabattLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            RabattbetragLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            DateFaelligkeitLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            DateBuchungLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            AnzahlungLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            ZahlbetragLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            BemerkungenLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
        }

        #endregion ABSTRACT_GROUNDFORMS EVENTHANDLING

        #region GroundImplementations

        protected override void CustomSettings()
        {
            base.CustomSettings();

            this.PCS = new PluginColorStyle(this.PluginColor);

            Lieferant.PCS = PCS;

            StyleHelper.ActiveStyle(this.HGrpBemerkungen, PCS);
            StyleHelper.ActiveStyle(this.HGrpEingangsRechnung, PCS);
            StyleHelper.ActiveStyle(this.HGrpLieferant, PCS);
            StyleHelper.ActiveStyle(this.HGrpZahlung, PCS);
            StyleHelper.ActiveStyle(this.HGrpZusaetze, PCS);

            Bemerkungen.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // The remarks group is stretched down to end 20 pixels (5 + 15) above the additions
            // group, then anchored at the bottom so it grows with the form.
            HGrpBemerkungen.Bounds = new System.Drawing.Rectangle(HGrpBemerkungen.Bounds.X, HGrpBemerkungen.Bounds.Y,
                                                                  HGrpBemerkungen.Bounds.Width, HGrpZusaetze.Bounds.Y - HGrpBemerkungen.Bounds.Y - 5 - 15);
            HGrpBemerkungen.Anchor |= AnchorStyles.Bottom;
            Bemerkungen.ScrollBars = ScrollBars.Both;

            StyleHelper.ActiveStyle(this.DGVMWStDetails, PCS);
            StyleHelper.ActiveStyle(this.GroupMWStDetails, PCS);
            StyleHelper.ActiveStyle(this.RechnungsNummer, PCS);
            StyleHelper.ActiveStyle(this.EigeneBestellung_VorgangNummer, PCS);
            StyleHelper.ActiveStyle(this.Bemerkungen, PCS);
            StyleHelper.ActiveStyle(this.DateFaelligkeit, PCS);
            StyleHelper.ActiveStyle(this.DateBuchung, PCS);
            StyleHelper.ActiveStyle(this.DateRechnung, PCS);
            StyleHelper.ActiveStyle(this.DateLfdNrErzeugung, PCS);
            StyleHelper.ActiveStyle(this.Anzahlung, PCS);
            StyleHelper.ActiveStyle(this.Rabattbetrag, PCS);
            StyleHelper.ActiveStyle(this.Rabatt, PCS);
            StyleHelper.ActiveStyle((OKTextboxLight)this.Rechnungsgegenstand, PCS);
            StyleHelper.ActiveStyle(this.Zusaetze, PCS);
            StyleHelper.ActiveStyle(this.LaufendeNr, PCS);
            StyleHelper.ActiveStyle(this.Konto, PCS);
            this.AttachedFile_Split.ActiveStyle(PCS);
        }

        #endregion GroundImplementations

        #region Tools

        protected override void CustomLayout()
        {
            base.CustomLayout();

            switch (ConfigIdF)
            {
                case "Standard":
                    {
                        break;
                    }

                case "ERechnung":
                    {
                        AdjustLayout();
                        break;
                    }
            }
        }

        protected override void HandleConfigIdPsOnInitialization()
        {
            base.HandleConfigIdPsOnInitialization();

            // Any ConfigIdP not listed keeps New. "VonSichSelbst" is rejected before any data set
            // is created.
            Wo5MaskOnlyInputWindow.WorkingDataSetType configType = WorkingDataSetType.New;
            switch (ConfigIdP)
            {
                case "NeuAlsKopie":
                    {
                        configType = WorkingDataSetType.Copy;
                        break;
                    }
                case "NeuVonTemplate":
                    {
                        configType = WorkingDataSetType.Template;
                        break;
                    }
                case "Bearbeiten":
                    {
                        configType = WorkingDataSetType.Manage;
                        break;
                    }
                case "Grundeinstellung":
                    {
                        configType = WorkingDataSetType.Values;
                        break;
                    }
                case "VonSichSelbst":
                    {
                        throw new InvalidOperationException("ConfigIdPraefix.VonSichSelbst ist nicht implementiert!");
                    }
            }

            BLidFormat = "{0}.{1}.{5}";
            CostumBLId = "Allgemein";

            WorkingDataSet = this.CreatedBusinessLogic<TVorgangEingang>(CtorID, configType, typeof(BusinessClassBase), lateBinder1);
            // Laufende Nummer und ihr Datum heißen in der Maske anders als ihre Spalten, die der Code liest: eigens gebunden.
            LaufendeNr.DataBindings.Add("Value", WorkingDataSet, "TVorgangEingang.LaufendeNummer", true, DataSourceUpdateMode.OnPropertyChanged);
            DateLfdNrErzeugung.DataBindings.Add("Date", WorkingDataSet, "TVorgangEingang.LfdNrErzeugungsDatum", true, DataSourceUpdateMode.OnPropertyChanged);

            // A template carries the type of its source, so it is overwritten with the type for
            // this form's configuration.
            if (configType == WorkingDataSetType.Template)
            {
                TVorgangEingangTyp_FixedChoice VET = new TVorgangEingangTyp_FixedChoice();
                WorkingDataSet.Tables[0].Rows[0][VET.PrimaryKey] = VorgangEingangTypeID;
            }
        }

        protected override void HandleConfigIdFsOnInitialization()
        {
            base.HandleConfigIdFsOnInitialization();

            switch (ConfigIdF)
            {
                case "Standard":
                    {
                        break;
                    }

                case "ERechnung":
                    {
                        HGrpZusaetze.Visible = false;
                        Lieferant.ViewMode = OKMaskSearch.View.Info;
                        Lieferant.ShowMode = OKMaskSearch.Mode.none;

                        AufVorgangBeziehen.Visible = false;
                        BtnBestandBuchen.Visible = false;

                        // Without a supplier chosen (PersonID 0 or less), the attachment pane is
                        // hidden in the e-invoice layout.
                        if (Lieferant.PersonID <= 0) AttachedFile_Split.Visible = false;
                        break;
                    }
            }
        }

        protected override SqlConditionObject<bool> GetTemplateCondition(AnyTable TableType)
        {
            return new OfficeKit.Data.Conditions.Compare.EQUAL<int>(
                       new OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<int>(TableType.Name, VorgangEingangTyp_FixedChoiceID),
                       new OfficeKit.Data.Conditions.Objects.LITERAL<int>(VorgangEingangTypeID + (ConfigIdP != "Grundeinstellung" ? 1 : 0)));
        }

        protected override FastSerializableDataSet GetDataSet(SqlConditionObject<bool> Condition)
        {
            var dataSet = base.GetDataSet(Condition);
            TVorgangEingangTyp_FixedChoice childTable = new TVorgangEingangTyp_FixedChoice();

            // Without a main row there is nothing to check, so the type pairing below is skipped.
            if (dataSet.Tables[0].Rows.Count == 0) return dataSet; //Aufgrund einer nicht zugewiesenen Flagmenge ist die weitere Bearbeitung entbehrlich, der Fehler wird im DS-Tools gemeldet
            bool pairedType = false;
            foreach (DataRelation r in dataSet.Tables[childTable.Name].ChildRelations)
            {
                if (r.ChildTable == dataSet.Tables[0])
                {
                    // Types are paired by integer division: (id + 1) / 2 maps 1 and 2 to 1, and 3
                    // and 4 to 2. A record may be either member of the pair for the current form
                    // configuration, but a Standard record opened as ERechnung (or the reverse)
                    // fails.
                    pairedType = ((((int)r.ChildTable.Rows[0][childTable.PrimaryKey] + 1) / 2) == (VorgangEingangTypeID + 1) / 2);
                    break;
                }
            }

            // If no relation links the type table to the main table, pairedType stays false and
            // loading stops here as well.
            if (!pairedType)
            {
                throw new InvalidOperationException("ConfigID und DatenSatz widersprechen sich im VorgangEingangtyp!");
            }

            PersonEigenFremd = new PrintJobPersonEigenFremdHandling(dataSet, true);
            return dataSet;
        }
        protected override void MakeTemplateChildTables(DataTable Table)
        {
            base.MakeTemplateChildTables(Table);
            if (Table.TableName == "TVorgangEingang")
            {
                DataColumnParser.ColumnMappingDictionary mapping = DataColumnParser.GetMappingDictionary(Table);
                SettingsManager.SettingsDictionaryContainer Settings = PersistedGlobalSettings.Settings;
                // A new template always starts with the configured own-company person. Its running
                // number is reset to 0 and its number date is cleared, so a copy never reuses the
                // source's number.
                Table.Rows[0][mapping[FieldName_PersonID_Eigen]] = (int)Settings[SettingsManager.GlobalSetting.Reference_EigeneDaten];
                Table.Rows[0][mapping["LaufendeNummer"]] = 0;
                Table.Rows[0][mapping["LfdNrErzeugungsDatum"]] = DBNull.Value;
            }
        }

        protected override DataRow GetNewMainRow(DataTable MainTable)
        {
            DataRow result = base.GetNewMainRow(MainTable);
            // Outside "Grundeinstellung", VorgangEingangTypeID is one lower, so adding 1 stores 2
            // for Standard and 4 for ERechnung. Default settings also resolve to 2 and 4.
            result[VorgangEingangTyp_FixedChoiceID] = VorgangEingangTypeID + (ConfigIdP != "Grundeinstellung" ? 1 : 0);
            return result;
        }
        /// <summary>
        /// This yields 1 for Standard and 3 for ERechnung, or 2 and 4 when ConfigIdP is
        /// "Grundeinstellung". Any other ConfigIdF throws, so every use of this property requires a
        /// supported form configuration.
        /// </summary>
        private int VorgangEingangTypeID
        {
            get
            {
                switch (ConfigIdF)
                {
                    case "Standard":
                        {
                            return (0 + (ConfigIdP != "Grundeinstellung" ? -1 : 0)) + 2;
                        }
                    case "ERechnung":
                        {
                            return (0 + (ConfigIdP != "Grundeinstellung" ? -1 : 0)) + 4;
                        }
                    default:
                        {
                            throw new InvalidOperationException("Dieser Eingangsrechnungstyp wird nicht unterstützt!");
                        }
                }
            }
        }
        #endregion
    }
}
