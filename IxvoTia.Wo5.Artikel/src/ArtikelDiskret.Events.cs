/*
 * Event handlers for the article form cover three areas: the EAN check digit display, the group
 * and price-group settings dialogs, and the price grid DGVKalkulation, whose rows hold a net and a
 * gross price for each price group. All prices are derived from a base net/gross pair. When
 * purchase details exist, that pair is EK plus Marge; otherwise it comes from the first visible
 * grid row with a non-zero percentage. Each row's prices are then its base times its percentage
 * factor. Every price handler shares the IsInsideCalculation flag: whoever sets it blocks the
 * others, so cell writes made during a calculation do not start a second conversion. Editing a
 * Netto or Brutto cell converts the other column with the selected VAT rate, changes to the VK1
 * fields replay such an edit on row 0, and a Marge change recalculates the grid.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Remoting;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;


namespace IxvoTia.Wo5.Artikel
{
    public sealed partial class ArtikelDiskret : Wo5MaskOnlyInputWindow
    {
        #region Events

        // Einstellungen
        private void GruppenEdit_Click(object sender, EventArgs e)
        {
            // The callback's CallBack delegate is handed to the settings plugin below, which can
            // report the ID of the edited group into it; the using block disposes it once the
            // handler is done.
            using (TypedPrimaryKeyCallback<TArtikelGruppe_FixedChoice, Int32> Callback = new TypedPrimaryKeyCallback<TArtikelGruppe_FixedChoice, Int32>(this, -1)) // -1 ist der Init-Wert für das CALL-back Ergebnis
            {
                // When no group is selected, -1 is passed as the key; column 0 of the bound row is
                // read as the group ID.
                Int32 GruppenID = -1;
                DataRowView Row = (DataRowView)Gruppen.SelectedItem;
                if (Row != null)
                    GruppenID = (Int32)Row[0];

                // The result is checked right after this call returns, so it relies on the plugin
                // having reported back by then.
                GUIHelpers.ShowModalPlugin("KIT.Settings.Artikel_Gruppen", TableKeyCreator.CreateTypedTableKey(typeof(TArtikelGruppe_FixedChoice), GruppenID), Callback.CallBack);
                if (Callback.ResultReceived && Callback.Result != -1) // Was out of bound should be ignored.
                {
                    // Edit executed --> select that entry (die Liste liest die Gruppen neu, auch eine eben angelegte)
                    BindGruppen();
                    // The loop does not stop at the first match: every item whose column 0 equals
                    // the returned ID is checked, and the last one stays selected.
                    for (Int32 i = 0; i < Gruppen.Items.Count; i++)
                    {
                        if ((Int32)((DataRowView)Gruppen.Items[i])[0] == Callback.Result)
                        {
                            // Selecting and checking the item lets a group that was just created
                            // in the dialog show up checked after the list is rebound.
                            Gruppen.SelectedIndex = i;
                            Gruppen.SetItemChecked(i, true);
                        }
                    }
                }
            }
        }

        private void PreisGruppenEdit_Click(object sender, EventArgs e)
        {
            // Opens the price group settings without a key or callback, so this handler reloads
            // nothing on the form afterwards.
            GUIHelpers.ShowModalPlugin("KIT.Settings.Artikel_Preisgruppen");
        }

        private void BtnSpecDefaultDecimalplaces_Click(object sender, EventArgs e)
        {
            // Resets the decimal places to the global rounding setting for basic items; this value
            // also sets the tolerance GetBaseVKsFromVKs uses when comparing net and gross.
            Decimalplaces.Value = (Int32)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Calculation_RoundingDecimalPlaceBasicItem);
        }

        /// <summary>
        /// Shows the check digit for a 7- or 12-digit entry, i.e. the data digits of an EAN-8 or
        /// EAN-13 code without their last digit, and tells the user which code type it would give.
        /// </summary>
        private void EANCode_TextChanged(object sender, EventArgs e)
        {
            // A null text clears both outputs, as an empty text does in the branch below.
            if (EANCode.Text == null)
            {
                EANCodePruefziffer.Text = String.Empty;
                EANCodeErgebnisLbl.Text = String.Empty;
            }
            else
            {
                int Len = EANCode.Text.Length;
                // The label colour is reset on every change so the green from an earlier valid
                // entry does not stay on an invalid one.
                EANCodeErgebnisLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
                if (Len == 7 | Len == 12)
                {
                    int Ergebnis = 0;
                    int Wert = 0;
                    string _EANCode = EANCode.Text;
                    int nex = 0;
                    // Gueltig becomes false at the first character that is not 0 to 9, and the
                    // loop stops there.
                    bool Gueltig = true;

                    // Digits are read from right to left with a 1-based position i counted from
                    // the left. The rightmost digit and every second digit to its left are
                    // weighted 3, the others 1. For example,
                    // "000000000001" gives a sum of 1*3 = 3, so the check digit is (10 - 3) % 10 =
                    // 7.
                    for (int i = Len; i >= 1; i -= 1)
                    {
                        if (_EANCode[i - 1] < '0' || _EANCode[i - 1] > '9')
                        {
                            Gueltig = false;
                            break;
                        }
                        Wert = Convert.ToInt32(_EANCode.Substring(i - 1, 1));
                        if ((Len - i) % 2 == 0)
                        {
                            Ergebnis += Wert * 3;
                        }
                        else
                        {
                            Ergebnis += Wert;
                        }
                    }
                    // The outer % 10 turns a sum that is already a multiple of 10 into 0: a sum of
                    // 30 gives (10 - 0) % 10 = 0, a sum of 27 gives 3. An invalid character yields
                    // -1, which the branch below shows as no valid EAN code.
                    nex = Gueltig ? (10 - Ergebnis % 10) % 10 : -1;

                    if ((Len == 7 | Len == 12))
                    {
                        if ((nex >= 0))
                        {
                            EANCodePruefziffer.Text = nex.ToString();
                            EANCodeErgebnisLbl.ForeColor = Color.Green;
                            // Length 7 is reported as EAN8 and length 12 as EAN13, with the label
                            // turned green.
                            if ((Len == 7))
                                EANCodeErgebnisLbl.Text = "-> EAN8 Code";
                            else
                                EANCodeErgebnisLbl.Text = "-> EAN13 Code";
                        }
                        else
                        {
                            EANCodeErgebnisLbl.Text = "-> kein gültiger EAN Code";
                            EANCodePruefziffer.Text = string.Empty;
                        }
                    }
                }
                else
                {
                    // For any other length no check digit is shown; an empty field clears the
                    // label, and everything else is reported as not a valid EAN code.
                    EANCodePruefziffer.Text = string.Empty;
                    if (Len == 0)
                        EANCodeErgebnisLbl.Text = string.Empty;
                    else
                        EANCodeErgebnisLbl.Text = "-> kein gültiger EAN Code";
                }
            }
        }

        /// <summary>
        /// Gets the base VKs from what is visible in the control kinds.
        /// </summary>
        /// <param name="BaseNetto">The base netto.</param>
        /// <param name="BaseBrutto">The base brutto.</param>
        private void GetBaseVKs(out decimal BaseNetto, out decimal BaseBrutto)
        {
            // Without purchase detail rows there is no EK to build on, so the base comes from the
            // prices already in the grid.
            if (((BindingSource)EKDetailsToControlBinder.DataSource).Count == 0)
            {
                GetBaseVKsFromVKs(out BaseNetto, out BaseBrutto);
                return;
            }
            // Test if EK is valid.
            decimal EK_ = Convert.ToDecimal(EK.ValueText);
            decimal Marge_ = Convert.ToDecimal(Marge.ValueText);
            // EK and Marge both zero, or an empty EK field, also counts as no usable purchase
            // price; & binds tighter than ||, so the empty-text test stands on its own.
            if (EK_ == decimal.Zero & Marge_ == decimal.Zero || string.IsNullOrEmpty(EK.Text))
            {
                GetBaseVKsFromVKs(out BaseNetto, out BaseBrutto);
                return;
            }
            decimal MWSt = this.GetMWSt();
            // The base net is EK plus the absolute margin: EK 10 and Marge 5 give a base net of
            // 15, and the base gross is derived from it with the selected VAT rate.
            BaseNetto = EK_ + Marge_;
            BaseBrutto = Calculations.NettoToBrutto(BaseNetto, MWSt);  // primär von Netto ausgehen.
        }

        /// <summary>
        /// Reads the rate from the Wert column of the VAT row in MWSt.SelectedValue; the column is
        /// looked up by name through DataColumnParser, not by position.
        /// </summary>
        private decimal GetMWSt()
        {
            decimal Satz = default(decimal);
            DataRowView Row = (DataRowView)MWSt.SelectedValue;
            if (Row != null)
            {
                DataRow r = Row.Row;
                // With no VAT entry selected, or the entry "keine Angabe" (ID 1, no value), the
                // rate stays 0, so net and gross conversions use a rate of 0.
                object Wert = r[DataColumnParser.FindColumn("Wert", r.Table)];
                if (!(Wert is DBNull))
                    Satz = Convert.ToDecimal(Wert);
            }
            return Satz;
        }

        /// <summary>
        /// Gets the base VKs from VKnn.
        /// </summary>
        /// <param name="BaseNetto">The base netto.</param>
        /// <param name="BaseBrutto">The base brutto.</param>
        private void GetBaseVKsFromVKs(out decimal BaseNetto, out decimal BaseBrutto)
        {
            // Both outputs stay 0 when no visible row has a non-zero percentage together with a
            // decimal net or gross price.
            BaseNetto = default(decimal);
            BaseBrutto = default(decimal);
            // The columns are found through the column mapping, like in the other price
            // calculations (the grid names them "Netto" and "Brutto", not "_vwcy_Netto").
            DataGridViewColumn NettoColumn = DGVKalkulation.Columns[NettoPreisColIndex];
            DataGridViewColumn BruttoColumn = DGVKalkulation.Columns[BruttoPreisColIndex];
            DataGridViewColumn ProzentSpalte = ProzentVonEKColumn;
            // Visible rows are scanned top-down and the first usable row decides the base; hidden
            // rows are skipped by GetFirstRow and GetNextRow.
            int lfRow = DGVKalkulation.Rows.GetFirstRow(DataGridViewElementStates.Visible); // -1 = keine gefunden.
            while (lfRow > -1)
            {
                DataGridViewRow Row = DGVKalkulation.Rows[lfRow];
                object objNetto = Row.Cells[NettoColumn.Index].Value;
                object objBrutto = Row.Cells[BruttoColumn.Index].Value;
                // The percentage cell must hold a boxed Double. It is a factor, so a row with 1.2
                // and a net of 12 gives a base net of 10.
                decimal Prozent = (decimal)(Double)Row.Cells[ProzentSpalte.Index].Value;
                if (Prozent != decimal.Zero)
                {
                    if (objNetto is decimal)
                    {
                        if (objBrutto is decimal)
                        {
                            decimal Netto = (decimal)objNetto;
                            decimal Brutto = (decimal)objBrutto;
                            decimal MWSt = this.GetMWSt();
                            decimal Differenz = Math.Abs(Calculations.NettoToBrutto(Netto, MWSt) - Brutto);
                            // Net is the basis when gross is 0, or when net is non-zero and either
                            // matches gross within one unit of the last decimal place (2 places
                            // give 0.01) or the user answers Yes. Because of short-circuiting, the
                            // question is asked only when the two prices disagree. Otherwise gross
                            // is the basis, including when net is 0.
                            if (Brutto == decimal.Zero || Netto != decimal.Zero && (Differenz < (decimal)Math.Pow(10, -(double)this.Decimalplaces.Value) || DialogResult.Yes == MessageBox.Show("Berechnung von Netto nach Brutto durchführen?", "Preisberechnung - Richtung", MessageBoxButtons.YesNo, MessageBoxIcon.Question)))
                            {
                                // Netto als Basis verwenden.
                                BaseNetto = Netto / Prozent;
                                BaseBrutto = Calculations.NettoToBrutto(BaseNetto, MWSt);
                                return;
                            }
                            else
                            {
                                BaseBrutto = Brutto / Prozent;
                                BaseNetto = Calculations.BruttoToNetto(BaseBrutto, MWSt);
                                return;
                            }
                        }
                        else
                        {
                            // Only a net price in this row: it alone gives the base, and gross
                            // follows from it.
                            BaseNetto = (decimal)objNetto / Prozent;
                            BaseBrutto = Calculations.NettoToBrutto(BaseNetto, this.GetMWSt());
                            return;
                        }
                    }
                    else if (objBrutto is decimal)
                    {
                        // Only a gross price in this row: the base gross is divided out and net is
                        // derived from it.
                        BaseBrutto = (decimal)objBrutto / Prozent;
                        BaseNetto = Calculations.BruttoToNetto(BaseBrutto, this.GetMWSt());
                        return;
                    }
                }
                lfRow = DGVKalkulation.Rows.GetNextRow(lfRow, DataGridViewElementStates.Visible); // -1 = keine gefunden.
            }
        }

        /// <summary>
        /// The three column index properties share one lazy lookup. A field value of -1 means
        /// unresolved, and whichever getter runs first resolves all three from the price table's
        /// column mapping.
        /// </summary>
        public int NettoPreisColIndex
        {
            get
            {
                if (nettoPreisColIndex == -1)
                {
                    DataColumnParser.ColumnMappingDictionary PreisArtikel = DataColumnParser.GetMappingDictionary(DataTableInBindingSourceTools.GetAttachedDataTable((BindingSource)FixedSizeBindingList_PreisGruppe.DataSource));
                    nettoPreisColIndex = DGVKalkulation.Columns[PreisArtikel["Netto"].ColumnName].Index;
                    bruttoPreisColIndex = DGVKalkulation.Columns[PreisArtikel["Brutto"].ColumnName].Index;
                    prozentColIndex = DGVKalkulation.Columns[PreisArtikel["Prozent"].ColumnName].Index;
                }

                return nettoPreisColIndex;
            }
        }

        /// <summary>
        /// Same shared lookup as NettoPreisColIndex; the grid must already contain the mapped
        /// columns, since Columns is indexed with the mapped names.
        /// </summary>
        public int ProzentColIndex
        {
            get
            {
                if (prozentColIndex == -1)
                {
                    DataColumnParser.ColumnMappingDictionary PreisArtikel = DataColumnParser.GetMappingDictionary(DataTableInBindingSourceTools.GetAttachedDataTable((BindingSource)FixedSizeBindingList_PreisGruppe.DataSource));
                    nettoPreisColIndex = DGVKalkulation.Columns[PreisArtikel["Netto"].ColumnName].Index;
                    bruttoPreisColIndex = DGVKalkulation.Columns[PreisArtikel["Brutto"].ColumnName].Index;
                    prozentColIndex = DGVKalkulation.Columns[PreisArtikel["Prozent"].ColumnName].Index;
                }

                return prozentColIndex;
            }
        }

        /// <summary>
        /// Same shared lookup; after the first resolution the cached index is returned without
        /// reading the mapping again.
        /// </summary>
        public int BruttoPreisColIndex
        {
            get
            {
                if (bruttoPreisColIndex == -1)
                {
                    DataColumnParser.ColumnMappingDictionary PreisArtikel = DataColumnParser.GetMappingDictionary(DataTableInBindingSourceTools.GetAttachedDataTable((BindingSource)FixedSizeBindingList_PreisGruppe.DataSource));
                    nettoPreisColIndex = DGVKalkulation.Columns[PreisArtikel["Netto"].ColumnName].Index;
                    bruttoPreisColIndex = DGVKalkulation.Columns[PreisArtikel["Brutto"].ColumnName].Index;
                    prozentColIndex = DGVKalkulation.Columns[PreisArtikel["Prozent"].ColumnName].Index;
                }

                return bruttoPreisColIndex;
            }
        }

        /// <summary>
        /// Calculates the row.
        /// </summary>
        /// <param name="RowIndex">Index of the row.</param>
        private void CalculateRow(int RowIndex)
        {
            decimal BaseNetto, BaseBrutto;
            // The base is determined anew on each single-row call, so the net/gross question in
            // GetBaseVKsFromVKs may be asked again.
            GetBaseVKs(out BaseNetto, out BaseBrutto);
            CalculateRow(RowIndex, BaseNetto, BaseBrutto);
        }

        private void CalculateRow(int RowIndex, decimal BaseNetto, decimal BaseBrutto)
        {
            if (RefreshingDataSet)
                return; // Code sollte nie hier ankommen.

            // The previous flag value is saved and restored, so a call from
            // BtnPreiseBerechnen_Click leaves the flag set for the remaining rows. While the flag
            // is set, DGVKalkulation_CellValueChanged ignores the cell writes below instead of
            // converting one price into the other.
            bool IsInside = IsInsideCalculation;
            IsInsideCalculation = true;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                DataGridViewRow Row = DGVKalkulation.Rows[RowIndex];
                decimal Faktor = Convert.ToDecimal(Row.Cells[ProzentVonEKColumn.Index].Value);

                // Each price scales its own base by the row factor: base net 10 and base gross
                // 11.9 with factor 1.5 give 15 and 17.85. Gross is not converted from the new net.
                Row.Cells[NettoPreisColIndex].Value = BaseNetto * Faktor;
                Row.Cells[BruttoPreisColIndex].Value = BaseBrutto * Faktor;
            }
            finally
            {
                IsInsideCalculation = IsInside;
                Cursor.Current = Cursors.Default;
            }
        }

        private void BtnPreiseBerechnen_Click(object sender, EventArgs e, bool ShowSuccessInfo)
        {
            // Reentrancy guard: a call that arrives while a calculation runs is dropped. Unlike
            // CalculateRow, this method resets the flag to false at the end instead of restoring
            // it.
            if (IsInsideCalculation)
                return;

            IsInsideCalculation = true;
            bool Success = false;
            Local_PreiseBerechnenContextMenuIdentifiers mode = Local_PreiseBerechnenContextMenuIdentifiers.Berechnete;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // The mode comes from the Tag of a context menu item, or from an OKButton, where
                // only the name BtnAlleErzeugen selects Alle; any other sender keeps Berechnete.
                if (sender is KryptonContextMenuItem)
                    mode = (Local_PreiseBerechnenContextMenuIdentifiers)((KryptonContextMenuItem)sender).Tag;
                else if (sender is OKButton)
                    mode = ((OKButton)sender).Name == "BtnAlleErzeugen" ? Local_PreiseBerechnenContextMenuIdentifiers.Alle : Local_PreiseBerechnenContextMenuIdentifiers.Berechnete;

                // Erzeugen: jede Preisgruppe ohne Preiszeile bekommt eine mit ihrem Prozentsatz (wie „fehlende Preisgruppen
                // anlegen“ der Sammeländerung); das Raster zeigt nur die Zeilen der Preistabelle.
                if (mode == Local_PreiseBerechnenContextMenuIdentifiers.Alle)
                {
                    BindingSource Preise = (BindingSource)FixedSizeBindingList_PreisGruppe.DataSource;
                    DataRow Artikel = ((DataRowView)((BindingSource)Preise.DataSource).Current).Row;
                    // This local list hides the Gruppen control inside this block; it pairs each
                    // price group row returned for all enum IDs with its percentage factor.
                    var Gruppen = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<TArtikelPreisGruppe_FixedChoice.ID, double>>();
                    // Die Preisgruppen aus der Datenbank.
                    foreach (DataRow Gruppe in ArtikelDiskretCalculator.GetPreisGruppenInfos((TArtikelPreisGruppe_FixedChoice.ID[])Enum.GetValues(typeof(TArtikelPreisGruppe_FixedChoice.ID)), null))
                    {
                        // Prozent starts at 1.0 and is passed by reference, so GetValueFromRow can
                        // fill it from the Prozent column.
                        double Prozent = 1.0;
                        ArtikelDiskretCalculator.GetValueFromRow(Gruppe, "Prozent", ref Prozent);
                        Gruppen.Add(new System.Collections.Generic.KeyValuePair<TArtikelPreisGruppe_FixedChoice.ID, double>((TArtikelPreisGruppe_FixedChoice.ID)Convert.ToInt32(Gruppe["ArtikelPreisGruppe_FixedChoiceID"]), Prozent));
                    }
                    // Rows for missing groups are created and added to the table behind the price
                    // binding source, keyed by the current article's ArtikelID. This has to happen
                    // before the base is read and the rows are recalculated.
                    ArtikelDiskretCalculator.GetPreisGruppenRows(new TypedTableTypedKey<TArtikel, int>((int)Artikel["ArtikelID"]), DataTableInBindingSourceTools.GetAttachedDataTable(Preise),
                        Gruppen.ToArray(), ArtikelDiskretCalculator.GetPreisGruppeOptions.CreateNewIfMissing | ArtikelDiskretCalculator.GetPreisGruppeOptions.AddNewRowsToTable);
                }

                decimal BaseNetto, BaseBrutto;
                // The base is read once, after any new rows exist, so every row is computed from
                // the same pair.
                GetBaseVKs(out BaseNetto, out BaseBrutto);
                if (mode == Local_PreiseBerechnenContextMenuIdentifiers.Berechnete)
                {
                    int row = DGVKalkulation.Rows.GetFirstRow(DataGridViewElementStates.Visible);
                    while (row != -1)
                    {
                        // SharedRow avoids unsharing rows. A shared row reports Index -1, and only
                        // then is the row fetched through the indexer so its cell values can be
                        // read.
                        DataGridViewRow R = DGVKalkulation.Rows.SharedRow(row);
                        if (R.Index == -1)
                            R = DGVKalkulation.Rows[row];
                        // Berechnete always recalculates row 0, and other rows only when both net
                        // and gross hold a value; rows with an empty price stay empty.
                        if (row == 0 || (R.Cells[NettoPreisColIndex].Value != DBNull.Value && R.Cells[BruttoPreisColIndex].Value != DBNull.Value))
                            CalculateRow(row, BaseNetto, BaseBrutto);
                        row = DGVKalkulation.Rows.GetNextRow(row, DataGridViewElementStates.Visible);
                    }
                }
                else
                {
                    int row = DGVKalkulation.Rows.GetFirstRow(DataGridViewElementStates.Visible);
                    while (row != -1)
                    {
                        // Alle overwrites every visible row, including rows whose prices are
                        // empty.
                        CalculateRow(row, BaseNetto, BaseBrutto);
                        row = DGVKalkulation.Rows.GetNextRow(row, DataGridViewElementStates.Visible);
                    }
                }
                // Die aktuelle Zeile hält ihre Bindung in Bearbeitung: die berechneten Preise stünden dort nur vorgeschlagen,
                // die Felder VK1 zeigten sie nicht und gespeichert würden die alten (beim Bearbeiten eines Artikels).
                (DGVKalkulation.DataSource as BindingSource)?.EndEdit();
                // The whole grid is repainted once after all rows are written, because the
                // per-cell writes ran with the conversion handler held off by the flag.
                DGVKalkulation.Refresh();
                Success = true;
            }
            finally
            {
                // This also runs on exceptions, so the flag and cursor do not stay set. The
                // message appears only if Success was reached, i.e. every step above completed.
                IsInsideCalculation = false;
                Cursor.Current = Cursors.Default;
                if (Success && ShowSuccessInfo)
                {
                    if (mode == Local_PreiseBerechnenContextMenuIdentifiers.Alle)
                        MessageBox.Show("Alle Preise wurden berechnet bzw. erzeugt.", "OfficeFreund", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    else
                        MessageBox.Show("Die vorhandenen Preise wurden neu berechnet.", "OfficeFreund", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        private void BtnPreiseBerechnen_Click(object sender, EventArgs e)
        {
            // The button path shows the success message; NeuBerechnen calls the overload with
            // false instead.
            BtnPreiseBerechnen_Click(sender, e, true);
        }

        #region toc: Cell(Modified) Events

        /// <summary>
        /// Decimalpläces value changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Decimalplaces_ValueChanged(object sender, EventArgs e)
        {
            // One format string is built from the short currency format, the chosen decimal places
            // and the stored currency symbol. It is applied to every currency column of the grid
            // and to the price edit fields.
            string Format = FloatFormatHelpers.AdjustCurrencyFormat(SettingsManager.GlobalSetting.Format_CurrencyShort, PersistedGlobalSettings.Settings, (int)Decimalplaces.Value, (string)PersistedGlobalSettings.Settings[SettingsManager.GlobalSetting.Format_WaehrungSymbol]);
            foreach (DataGridViewColumn Column in DGVKalkulation.Columns)
            {
                if (Column is OKCurrencyColumn)
                    ((OKCurrencyColumn)Column).DefaultCellStyle.Format = Format;
            }
            // The grid is refreshed right after its column formats change, so the shown values use
            // the new number of decimal places.
            DGVKalkulation.Refresh();
            EK.FormatString = Format;
            EK1.FormatString = Format;
            Marge.FormatString = Format;
            NettoVK1.FormatString = Format;
            NettoVK2.FormatString = Format;
            NettoVK3.FormatString = Format;
            NettoVK4.FormatString = Format;
            NettoVK5.FormatString = Format;
            BruttoVK1.FormatString = Format;
            BruttoVK2.FormatString = Format;
            BruttoVK3.FormatString = Format;
            BruttoVK4.FormatString = Format;
            BruttoVK5.FormatString = Format;
        }

        private void DGVKalkulation_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells (index -1) and edits made while calculation is off are ignored.
            if (e.ColumnIndex == -1 || e.RowIndex == -1)
                return;

            if (!CalculationActive)
                return;

            if (IsInsideCalculation)
                return;

            // Setting the flag makes the cell write below re-enter this handler and leave at once,
            // so net and gross do not keep converting each other.
            IsInsideCalculation = true;
            try
            {
                DataGridViewColumn Column = DGVKalkulation.Columns[e.ColumnIndex];
                // The percentage column has no conversion; this early return still passes through
                // finally and resets the flag.
                if (Column.Index == ProzentVonEKColumn.Index)
                    return;

                // if column identical with VKColumn and GruppeColumn ignore.
                if (Column.Index == PreisgruppeColumn.Index)
                    return;

                // hier KEIIN Invoke verwenden, wenn der Eingabefokus vom DataGridView weg an ein anderes Control abgegeben wird, ist das DataGridView schon invisible geworden und entschwindet QT.
                DataColumnParser.ColumnMappingDictionary PreisArtikel = DataColumnParser.GetMappingDictionary(DataTableInBindingSourceTools.GetAttachedDataTable((BindingSource)FixedSizeBindingList_PreisGruppe.DataSource));
                // Here the indexes are resolved from the mapping on every call rather than taken
                // from the cached properties.
                int NettoColumnIndex = DGVKalkulation.Columns[PreisArtikel["Netto"].ColumnName].Index;
                int BruttoColumnIndex = DGVKalkulation.Columns[PreisArtikel["Brutto"].ColumnName].Index;

                DataRowView Row = (DataRowView)MWSt.SelectedValue;
                decimal MWStSatz = default(decimal);
                if (Row != null)
                {
                    DataRow r = Row.Row;
                    // The entry "keine Angabe" (ID 1) has no value: rate 0, as with no selection.
                    object Satz = r[DataColumnParser.FindColumn("Wert", r.Table)];
                    if (!(Satz is DBNull))
                        MWStSatz = Convert.ToDecimal(Satz);
                }

                DataGridViewRow lRow = DGVKalkulation.Rows.SharedRow(e.RowIndex);
                // Editing net recomputes gross with the VAT rate and editing gross recomputes net;
                // clearing one clears the other. Any other column only gets the commit and repaint
                // below.
                if (Column.Index == NettoColumnIndex)
                {
                    object Wert = lRow.Cells[NettoColumnIndex].Value;
                    if (Wert is DBNull)
                        lRow.Cells[BruttoColumnIndex].Value = DBNull.Value;
                    else
                        lRow.Cells[BruttoColumnIndex].Value = Calculations.NettoToBrutto(Convert.ToDecimal(Wert), MWStSatz);
                }
                else if (Column.Index == BruttoColumnIndex)
                {
                    object Wert = lRow.Cells[BruttoColumnIndex].Value;
                    if (Wert is DBNull)
                        lRow.Cells[NettoColumnIndex].Value = DBNull.Value;
                    else
                        lRow.Cells[NettoColumnIndex].Value = Calculations.BruttoToNetto(Convert.ToDecimal(Wert), MWStSatz);
                }
                // Die Zeile hält ihre Bindung in Bearbeitung (wie in BtnPreiseBerechnen_Click): das Feld VK1 zeigte beim Bearbeiten
                // eines Artikels mit Prozentsatz den alten Preis.
                (DGVKalkulation.DataSource as BindingSource)?.EndEdit();

                // Only the edited row's displayed area is repainted, and the form is marked as
                // changed.
                DGVKalkulation.Invalidate(DGVKalkulation.GetRowDisplayRectangle(e.RowIndex, true));
                IsDirty = true;
            }
            finally
            {
                IsInsideCalculation = false;
            }
        }

        private void VKDetailsToControlBinder_FilteredSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            // While a calculation or data refresh runs, the update is posted back once with
            // BeginInvoke. The Invoked flag keeps at most one such call pending, and a posted call
            // that still finds the form busy returns without posting another.
            if (IsInsideCalculation || RefreshingDataSet)
            {
                if (IsHandleCreated && !InvokedVKDetailsToControlBinder_FilteredSource_ListChanged)
                {
                    BeginInvoke(new ListChangedEventHandler(VKDetailsToControlBinder_FilteredSource_ListChanged), sender, e);
                    InvokedVKDetailsToControlBinder_FilteredSource_ListChanged = true;
                }
                return;
            }
            InvokedVKDetailsToControlBinder_FilteredSource_ListChanged = false;
            DataGridViewRow Row = null;
            // Rows are matched by their grid index: rows 1 to 4 fill the VK2 to VK5 fields, while
            // row 0 and rows from 5 on are not copied. A DBNull price becomes an empty text
            // through ToString.
            for (int row = DGVKalkulation.Rows.GetFirstRow(DataGridViewElementStates.Visible); row != -1; row = DGVKalkulation.Rows.GetNextRow(row, DataGridViewElementStates.Visible))
            {
                Row = DGVKalkulation.Rows.SharedRow(row);
                if (Row.Index == -1)
                    Row = DGVKalkulation.Rows[row];
                switch (row)
                {
                    case 0:
                        continue; // ignore, ist der EK.
                    case 1:
                        NettoVK2.ValueText = Row.Cells[NettoPreisColIndex].Value.ToString();
                        BruttoVK2.ValueText = Row.Cells[BruttoPreisColIndex].Value.ToString();
                        continue;
                    case 2:
                        NettoVK3.ValueText = Row.Cells[NettoPreisColIndex].Value.ToString();
                        BruttoVK3.ValueText = Row.Cells[BruttoPreisColIndex].Value.ToString();
                        continue;
                    case 3:
                        NettoVK4.ValueText = Row.Cells[NettoPreisColIndex].Value.ToString();
                        BruttoVK4.ValueText = Row.Cells[BruttoPreisColIndex].Value.ToString();
                        continue;
                    case 4:
                        NettoVK5.ValueText = Row.Cells[NettoPreisColIndex].Value.ToString();
                        BruttoVK5.ValueText = Row.Cells[BruttoPreisColIndex].Value.ToString();
                        continue;
                    default:
                        continue;
                }
            }
        }

        private void DGVKalkulation_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex < 0)
                return;
            if (e.RowIndex < 0)
                return;
            if (!CalculationActive)
                return;
            // A click in the trigger column recalculates that row from a freshly determined base.
            if (DGVKalkulation.Columns[e.ColumnIndex] == TriggerRowCalcColumn)
            {
                CalculateRow(e.RowIndex);
            }
        }

        private void BruttoVK1_ValueObjectChanged(object sender, System.EventArgs e)
        {
            // These guards stop value changes from reaching the grid while the form is hidden,
            // while calculation is off or during a data refresh.
            if (!Visible)
                return;
            if (!CalculationActive)
                return;
            if (RefreshingDataSet)
                return;
            // The change is replayed as an edit of row 0's gross cell and posted with BeginInvoke,
            // so DGVKalkulation_CellValueChanged runs after this event has returned and derives
            // row 0's net price.
            if (!IsInsideCalculation) // Achtung: Ist für Drittanbietercode!
                BeginInvoke(new DataGridViewCellEventHandler(this.DGVKalkulation_CellValueChanged), sender, new DataGridViewCellEventArgs(BruttoPreisColIndex, 0));
        }

        private void NettoVK1_ValueObjectChanged(object sender, System.EventArgs e)
        {
            if (!Visible)
                return;
            if (!CalculationActive)
                return;
            if (RefreshingDataSet)
                return;
            // Same as for BruttoVK1, but replayed as an edit of row 0's net cell, so the gross
            // price is derived.
            if (!IsInsideCalculation) // Achtung: Ist für Drittanbietercode!
                BeginInvoke(new DataGridViewCellEventHandler(this.DGVKalkulation_CellValueChanged), sender, new DataGridViewCellEventArgs(NettoPreisColIndex, 0));
        }

        private void Marge_ValueObjectChanged(object sender, System.EventArgs e)
        {
            if (!CalculationActive)
                return;
            if (RefreshingDataSet)
                return;
            // A margin change recalculates the prices through NeuBerechnen, without the success
            // message.
            NeuBerechnen("Marge");
        }

        private void EK_TextChanged(object sender, EventArgs e)
        {
        }

        private void EK_ValueObjectChanged(object sender, System.EventArgs e)
        {
            if (RefreshingDataSet)
                return;
            if (!CalculationActive)
                return;
            // An EK change clears EKSender and, unlike a Marge change, does not start a price
            // calculation itself.
            EKSender = null;
        }

        /// <summary>
        /// Neues EK bzw. Neue Marge wurde eingetragen. Alle Preise neu Berechnen!
        /// </summary>
        private void NeuBerechnen(string Parameter)
        {
            // Nothing happens while the form is hidden, during a refresh, with calculation off or
            // inside a running calculation.
            if (!Visible)
                return;
            if (RefreshingDataSet)
                return;
            if (!CalculationActive)
                return;
            if (!IsInsideCalculation) // Achtung: Ist für Drittanbietercode!
                BtnPreiseBerechnen_Click(BtnPreiseBerechnen, EventArgs.Empty, false);
        }

        #endregion toc: Cell(Modified) Events


        #endregion Events
    } // class
} // namespace
