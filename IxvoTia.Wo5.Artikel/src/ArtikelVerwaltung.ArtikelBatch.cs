/*
 * Applies the choices of two batch edit forms to every article row in a data set: prices and price
 * groups, free stock and matchcode for the article batch, and conversion to regular articles plus
 * stock for the free-text batch. Both batch methods read the article table as the first table of
 * the data set and look up related tables and relations by name. Neither method saves anything;
 * each article row it changes is entered into the caller's RowsForTouchDate dictionary, mapped to
 * the article table's TouchDate column. The rest of the file forwards a button click to
 * FromContext and releases the form's resources on dispose.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.UserAccessRights;
using SimmoTech.Utils.Data;
using IxvoTia.OfficeKit.Data;
using System.Windows.Forms.Design;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Helpers;

namespace IxvoTia.Wo5.Artikel
{
    /// <summary>
    /// Artikelverwaltung - Artikelverwaltung
    /// </summary>
    public sealed partial class ArtikelVerwaltung : Wo5MasterDetailFiltered
    {
        /// <summary>
        /// Runs the checked sections in a fixed order: one price branch, then stock, then
        /// matchcode. A row changed by several sections stays a single dictionary entry because
        /// later writes overwrite the same key. An empty article table returns at once.
        /// </summary>
        void PerformArtikelBatch(ArtikelBatchAenderung f, FastSerializableDataSet ds, Dictionary<DataRow, DataColumn> RowsForTouchDate)
        {
            DataTable t = ds.Tables[0];//Artikel
            // Select() without a filter returns the table's current rows as an array, so rows
            // added later to child tables do not change this loop set.
            DataRow[] rows = t.Select();
            if (rows.Length == 0)
                return;

            // Only one of the three branches below runs. A purchase-based price change is checked
            // first, then a sales-price change, and only then a price-group-only recalculation. So
            // with both boxes checked and a base option chosen, the price branch wins and still
            // recalculates the groups.
            if (f.ChPreiseGruppen.Checked || f.ChPreise.Checked)
            {
                KeyValuePair<TArtikelPreisGruppe_FixedChoice.ID, double>[] psg_ids = null;
                // SetPercentage is used only when price groups are being recalculated. When only
                // prices change, SetPercentageIfEmpty is passed to GetPreisGruppenRows.
                ArtikelDiskretCalculator.GetPreisGruppeOptions psg_o = (f.ChPreiseGruppen.Checked ? ArtikelDiskretCalculator.GetPreisGruppeOptions.SetPercentage : ArtikelDiskretCalculator.GetPreisGruppeOptions.SetPercentageIfEmpty);
                // CreateNewIfMissing and AddNewRowsToTable are added only when missing price groups
                // may be created and price groups are being recalculated.
                if (f.CreateMissingPreisgruppe && f.ChPreiseGruppen.Checked)
                    psg_o |= ArtikelDiskretCalculator.GetPreisGruppeOptions.CreateNewIfMissing|ArtikelDiskretCalculator.GetPreisGruppeOptions.AddNewRowsToTable;

                // Both are assigned once, after the percentages are built, and then shared by
                // every article in whichever branch runs.
                bool roundToNetto;
                ArtikelDiskretCalculator.RoundingShifts ROUNDING;

                #region Bulid Added Psg
                // Maps each price-group ID to the percentage to use. If GetPreisGruppenInfos
                // yields the same ID twice, the later row's value wins.
                Dictionary<TArtikelPreisGruppe_FixedChoice.ID, double> P_PSG = new Dictionary<TArtikelPreisGruppe_FixedChoice.ID, double>();
                double prozent = 1.0;
                TArtikelPreisGruppe_FixedChoice.ID key;
                double? tempDouble;
                foreach (DataRow psg in ArtikelDiskretCalculator.GetPreisGruppenInfos(f.PriceGroupsForCalculation, ds.Tables["TArtikelPreisGruppe_FixedChoice"]))
                {
                    // Reset on every pass so the default handed to GetValueFromRow is 1.0 for each
                    // group and not the previous group's percentage.
                    prozent = 1.0;
                    key = (TArtikelPreisGruppe_FixedChoice.ID)psg[0];
                    ArtikelDiskretCalculator.GetValueFromRow(psg, "Prozent", ref prozent);
                    // A value adjusted on the form overrides the row's Prozent. For example, a row
                    // with 1.2 and a form value of null gives 1.2, while a form value of 1.1 gives
                    // 1.1.
                    tempDouble = f.GetAdjustedPercentForPriceGroup(key);
                    P_PSG[key] = tempDouble.HasValue ? tempDouble.Value : prozent;
                }
                // Copies the dictionary into the array form GetPreisGruppenRows expects, in the
                // dictionary's enumeration order.
                psg_ids = new KeyValuePair<TArtikelPreisGruppe_FixedChoice.ID, double>[P_PSG.Count];
                int index = 0;
                foreach (KeyValuePair<TArtikelPreisGruppe_FixedChoice.ID, double> kvp in P_PSG)
                {
                    psg_ids[index++] = kvp;
                }
                #endregion

                roundToNetto = f.RbRundungAufNetto.Checked;
                ROUNDING = f.RoundingType;

                // Branch for changes applied to purchase data: either the purchase net price (EK)
                // or the fixed markup (Marge) is changed, and then all selected price groups are
                // recalculated from the resulting base sales prices.
                if (f.ChPreise.Checked && (f.RbAufEKAnwenden.Checked || f.RbAufFesterAuschlagAnwenden.Checked))
                {
                    // A single handler serves every article. Its VAT and decimal places are
                    // overwritten per row below, and its message-box state carries over from one
                    // row to the next.
                    ArtikelDiskretCalculator.UseNettoToBruttoCallbackHandler nettoToBruttoCallbackHandler = new ArtikelDiskretCalculator.UseNettoToBruttoCallbackHandler(0.00M, 2, true, true);
                    ArtikelDiskretCalculator.ValidationCallback<decimal> nettoToBruttoMessageHandler = nettoToBruttoCallbackHandler.Callback;
                    //Artikel
                    DataTable tAVK = ds.Tables["TArtikelPreisVK"];
                    DataTable tE = ds.Tables["TArtikelEinkauf"];
                    DataColumn tEKArtikelRef = DataColumnParser.FindColumn("Artikel", tE);
                    DataColumnParser.FindColumn("ArtikelMWSt", t);
                    DataColumn tDecimalPlace = DataColumnParser.FindColumn("DecimalPlace", t);
                    DataColumn tEKNetto = DataColumnParser.FindColumn("Netto", tE), tEKMarge = DataColumnParser.FindColumn("Marge", tE);
                    //TAVK
                    DataColumn tAVKTouchDate = DataColumnParser.FindColumn("TouchDate", t);
                    //Artikel->TAVK
                    foreach (DataRow row in rows)
                    {
                        // The article key is the int value of the first primary-key column of the
                        // article table.
                        TypedTableTypedKey<TArtikel, int> artikelRef = new TypedTableTypedKey<TArtikel, int>((int)row[DbManager.EnsurePrimaryKey(row.Table,false)[0]]);
                        DataRow[] prices = ArtikelDiskretCalculator.GetPreisGruppenRows(artikelRef, tAVK, psg_ids, psg_o);
                        // Builds a filter such as "[Artikel]=42". Only the first matching purchase
                        // row is used.
                        DataRow[] einkaufRows = tE.Select(string.Format("[{0}]={1}", tEKArtikelRef.ColumnName,artikelRef.TypedKey));
                        DataRow einkauf = (einkaufRows.Length > 0 ? einkaufRows[0] : null);
                        if (einkauf != null)
                        {
                            decimal auxNetto = 0.00M, auxMarge = 0.00M;
                            ArtikelDiskretCalculator.GetValueFromRow(einkauf, tEKNetto, ref auxNetto);
                            ArtikelDiskretCalculator.GetValueFromRow(einkauf, tEKMarge, ref auxMarge);
                            // A purchase row whose Netto and Marge are both zero is treated as
                            // absent. Nothing is written to it, and the form's change is applied
                            // to the sales prices further down instead.
                            if (auxNetto == 0.00M && auxMarge == 0.00M)
                                einkauf = null;
                            else
                            {
                                // The EK option changes Netto, and the fixed-markup option changes
                                // Marge. Percent mode passes the negated form percentage to
                                // ReduceByPercentage. Amount mode adds Betrag, so Netto 20 with
                                // Betrag 5 becomes 25.
                                if (f.RbAufEKAnwenden.Checked)
                                    einkauf[tEKNetto] = f.RbProzent.Checked ? Calculations.ReduceByPercentage(auxNetto, -(decimal)f.Prozent.ValueText)
                                        : auxNetto + (decimal)f.Betrag.ValueText;
                                else
                                    einkauf[tEKMarge] = f.RbProzent.Checked ? Calculations.ReduceByPercentage(auxMarge, -(decimal)f.Prozent.ValueText)
                                        : auxMarge + (decimal)f.Betrag.ValueText;
                            }
                        }
                        #region PSG
                        decimal mwst;
                        mwst = 0.00M;
                        // VAT comes from the parent row of the article's VAT relation, through its
                        // Wert column, and starts at 0.
                        ArtikelDiskretCalculator.GetValueFromRow(row.GetParentRow("TArtikel_TArtikelMWSt_FixedChoice"), "Wert", ref mwst);
                        int dPlaces = 2;
                        // Decimal places start at 2 unless the article row supplies its own.
                        ArtikelDiskretCalculator.GetValueFromRow(row, tDecimalPlace, ref dPlaces);
                        nettoToBruttoCallbackHandler.MWSt = mwst;
                        nettoToBruttoCallbackHandler.DecimalPlaces = dPlaces;
                        decimal netto, brutto;
                        // Derives base net and gross sales prices from the purchase row (possibly
                        // null) and the existing VK table. The callback receives the VAT and
                        // decimal places set just above.
                        ArtikelDiskretCalculator.GetBaseVKs(artikelRef, einkauf, tAVK, mwst, nettoToBruttoMessageHandler, out netto, out brutto);
                        // Without usable purchase data, the form's change goes straight onto the
                        // derived prices. Percent mode scales net and gross by the same
                        // percentage. Amount mode adds Betrag to net and its gross equivalent at
                        // this article's VAT to gross, so both stay consistent.
                        if (einkauf == null)
                        {
                            if (f.RbProzent.Checked)
                            {
                                netto = Calculations.ReduceByPercentage(netto, -(decimal)f.Prozent.ValueText);
                                brutto = Calculations.ReduceByPercentage(brutto, -(decimal)f.Prozent.ValueText);
                            }
                            else
                            {
                                netto = netto + (decimal)f.Betrag.ValueText;
                                brutto = brutto + Calculations.NettoToBrutto((decimal)f.Betrag.ValueText, mwst);
                            }
                        }
                        // Spreads the base prices over this article's price-group rows using the
                        // shared rounding mode and the net-or-gross rounding choice.
                        ArtikelDiskretCalculator.CalculatePreisGruppen(netto, brutto, prices, mwst, ROUNDING, roundToNetto);
                        // After the user has answered a message box once, that answer becomes the
                        // default and boxes are switched off, so the remaining articles reuse it
                        // without asking again.
                        if (nettoToBruttoCallbackHandler.LastMessageBoxDescision.HasValue)
                        {
                            nettoToBruttoCallbackHandler.DefaultWhenNoMessageBox = nettoToBruttoCallbackHandler.LastMessageBoxDescision.Value;
                            nettoToBruttoCallbackHandler.UseMessageBox = false;
                        }
                        #endregion
                        // Every article processed here is marked, even when no price row changed.
                        RowsForTouchDate[row] = tAVKTouchDate;
                    }
                }
                else if (f.ChPreise.Checked && (f.RbAufNettoVKsAnwenden.Checked || f.RbAufBruttoVKsAnwenden.Checked))
                {
                    // Branch for changing existing sales prices directly. Purchase data is not
                    // read, and the price rows are adjusted in place.
                    DataTable t2 = ds.Tables["TArtikelPreisVK"];
                    DataColumn xtDate = DataColumnParser.FindColumn("TouchDate", t);

                    foreach (DataRow row in rows)
                    {
                        DataRow[] prices = ArtikelDiskretCalculator.GetPreisGruppenRows(new TypedTableTypedKey<TArtikel, int>((int)row[DbManager.EnsurePrimaryKey(row.Table, false)[0]]), t2, psg_ids, psg_o);
                        decimal mwst;
                        mwst = 0.00M;
                        ArtikelDiskretCalculator.GetValueFromRow(row.GetParentRow("TArtikel_TArtikelMWSt_FixedChoice"), "Wert", ref mwst);
                        // Articles without matching price rows are skipped and not marked.
                        if (prices.Length > 0)
                        {
                            ArtikelDiskretCalculator.PreisGruppeCalculator<decimal> nbcalc;
                            ArtikelDiskretCalculator.PreisGruppeCalculator<decimal> bncalc;
                            DataColumn nc, bc;
                            bool roundNetto;
                            // Net mode adjusts the Netto column (nc) and derives Brutto (bc).
                            // Gross mode swaps the columns and converters, so nc is Brutto and
                            // nbcalc turns gross into net. The same loop then serves both modes.
                            if (f.RbAufNettoVKsAnwenden.Checked)
                            {
                                nbcalc = ArtikelDiskretCalculator.PreisGruppeNettoToBrutto;
                                bncalc = ArtikelDiskretCalculator.PreisGruppeBruttoToNetto;
                                nc = DataColumnParser.FindColumn("Netto", t2);
                                bc = DataColumnParser.FindColumn("Brutto", t2);
                                roundNetto = roundToNetto;
                            }
                            else
                            {
                                nbcalc = ArtikelDiskretCalculator.PreisGruppeBruttoToNetto;
                                bncalc = ArtikelDiskretCalculator.PreisGruppeNettoToBrutto;
                                bc = DataColumnParser.FindColumn("Netto", t2);
                                nc = DataColumnParser.FindColumn("Brutto", t2);
                                // Inverted because roundNetto refers to the adjusted side (nc). In
                                // gross mode, choosing to round net means rounding the derived
                                // side.
                                roundNetto = !roundToNetto;
                            }
                            #region PSG
                            bool round;
                            decimal rounding2;
                            // KeineRundung disables rounding entirely.
                            round = (ROUNDING != ArtikelDiskretCalculator.RoundingShifts.KeineRundung);
                            // The enum member's default value is used as a multiplier, so prices
                            // snap to steps of 1/rounding2. With rounding2 = 20, 12.337 × 20 =
                            // 246.74, which rounds to 247, and 247 / 20 = 12.35.
                            rounding2 = (decimal)(double)EnumProperties<ArtikelDiskretCalculator.RoundingShifts>.GetDefaultValue(ROUNDING);
                            // Stays false unless at least one price row had a readable value, and
                            // only then is the article marked.
                            bool set = false;
                            decimal netto, brutto;
                            foreach (DataRow price in prices)
                            {
                                netto = 0;
                                brutto = 0;
                                // Price rows whose adjusted column cannot be read are left
                                // unchanged.
                                if (ArtikelDiskretCalculator.GetValueFromRow(price, nc, ref netto))
                                {
                                    if (f.RbProzent.Checked)
                                    {
                                        netto = Calculations.ReduceByPercentage(netto, -(decimal)f.Prozent.ValueText);
                                    }
                                    else
                                    {
                                        netto = netto + (decimal)f.Betrag.ValueText;
                                    }
                                    if (round)
                                    {
                                        if (roundNetto)
                                        {
                                            // Rounds the adjusted side and derives the other side
                                            // from the rounded value.
                                            netto = Calculations.Round(netto * rounding2, 0) / rounding2;
                                            brutto = nbcalc(netto, mwst);
                                        }
                                        else
                                        {
                                            // Derives the other side first, rounds that, then
                                            // recomputes the adjusted side from the rounded
                                            // figure, so the rounded value ends up in the other
                                            // column.
                                            brutto = nbcalc(netto, mwst);
                                            brutto = Calculations.Round(brutto * rounding2, 0) / rounding2;
                                            netto = bncalc(brutto, mwst);
                                        }
                                    }
                                    else
                                    {
                                        brutto = nbcalc(netto, mwst);
                                    }
                                    // Because of the swap above, in gross mode netto holds the new
                                    // Brutto value and brutto holds the derived Netto value.
                                    price[nc] = netto;
                                    price[bc] = brutto;
                                    set = true;
                                }
                            }
                            if (set)
                            {
                                RowsForTouchDate[row] = xtDate;
                            }
                            #endregion
                        }
                    }
                }
                else if (f.ChPreiseGruppen.Checked)
                {
                    #region PSG
                    ArtikelDiskretCalculator.UseNettoToBruttoCallbackHandler nettoToBruttoCallbackHandler = new ArtikelDiskretCalculator.UseNettoToBruttoCallbackHandler(0.00M, 2, true, true);
                    ArtikelDiskretCalculator.ValidationCallback<decimal> nettoToBruttoMessageHandler = nettoToBruttoCallbackHandler.Callback;
                    //Artikel
                    DataTable tAVK = ds.Tables["TArtikelPreisVK"];
                    DataTable tE = ds.Tables["TArtikelEinkauf"];
                    DataColumn tEKArtikelRef = DataColumnParser.FindColumn("Artikel", tE);
                    DataColumnParser.FindColumn("ArtikelMWSt", t);
                    DataColumn tDecimalPlace = DataColumnParser.FindColumn("DecimalPlace", t);
                    DataColumn tEKNetto = DataColumnParser.FindColumn("Netto", tE), tEKMarge = DataColumnParser.FindColumn("Marge", tE);
                    //TAVK
                    DataColumn tAVKTouchDate = DataColumnParser.FindColumn("TouchDate", t);
                    //Artikel->TAVK
                    foreach (DataRow row in rows)
                    {
                        TypedTableTypedKey<TArtikel, int> artikelRef = new TypedTableTypedKey<TArtikel, int>((int)row[DbManager.EnsurePrimaryKey(row.Table, false)[0]]);
                        DataRow[] prices = ArtikelDiskretCalculator.GetPreisGruppenRows(artikelRef, tAVK, psg_ids, psg_o);
                        DataRow[] einkaufRows = tE.Select(string.Format("[{0}]={1}", tEKArtikelRef.ColumnName, artikelRef.TypedKey));
                        DataRow einkauf = (einkaufRows.Length > 0 ? einkaufRows[0] : null);
                        if (einkauf != null)
                        {
                            decimal auxNetto = 0.00M, auxMarge = 0.00M;
                            ArtikelDiskretCalculator.GetValueFromRow(einkauf, tEKNetto, ref auxNetto);
                            ArtikelDiskretCalculator.GetValueFromRow(einkauf, tEKMarge, ref auxMarge);
                            // Here too, a purchase row with zero Netto and Marge is ignored when
                            // base prices are computed.
                            if (auxNetto == 0.00M && auxMarge == 0.00M)
                                einkauf = null;
                        }
                        #region PSG
                        decimal mwst;
                        mwst = 0.00M;
                        ArtikelDiskretCalculator.GetValueFromRow(row.GetParentRow("TArtikel_TArtikelMWSt_FixedChoice"), "Wert", ref mwst);
                        int dPlaces = 2;
                        ArtikelDiskretCalculator.GetValueFromRow(row, tDecimalPlace, ref dPlaces);
                        nettoToBruttoCallbackHandler.MWSt = mwst;
                        nettoToBruttoCallbackHandler.DecimalPlaces = dPlaces;
                        decimal netto, brutto;
                        ArtikelDiskretCalculator.GetBaseVKs(artikelRef, einkauf, tAVK, mwst, nettoToBruttoMessageHandler, out netto, out brutto);
                        ArtikelDiskretCalculator.CalculatePreisGruppen(netto, brutto, prices, mwst, ROUNDING, roundToNetto);
                        if (nettoToBruttoCallbackHandler.LastMessageBoxDescision.HasValue)
                        {
                            nettoToBruttoCallbackHandler.DefaultWhenNoMessageBox = nettoToBruttoCallbackHandler.LastMessageBoxDescision.Value;
                            nettoToBruttoCallbackHandler.UseMessageBox = false;
                        }
                        #endregion
                        RowsForTouchDate[row] = tAVKTouchDate;
                    }
                    #endregion
                }
            }
            #region Bestand
            // Sets the free stock of every stock child row to the form's absolute value, or adds
            // the form's difference. For example, a stock of 10 with a difference of -3 becomes 7.
            // Articles without stock rows are left unchanged and unmarked.
            if (f.ChBestand.Checked)
            {
                DataRelation R = t.ChildRelations["TArtikel_TArtikelBestand"];
                DataColumn xtDate = DataColumnParser.FindColumn("TouchDate", t);
                DataColumn bFree = DataColumnParser.FindColumn("BestandFrei", R.ChildTable);
                foreach (DataRow row in rows)
                {
                    DataRow[] rs = row.GetChildRows(R);
                    if (rs.Length != 0)
                    {
                        foreach (DataRow r in rs)
                        {
                            decimal val = 0;
                            ArtikelDiskretCalculator.GetValueFromRow(r, bFree, ref val);
                            r[bFree] = f.RbBestandAuf.Checked ? f.Bestand.Value : val + f.BestandDiff.Value;
                        }
                        RowsForTouchDate[row] = xtDate;
                    }
                }
            }
            #endregion
            #region Matchcode
            // Writes the form's matchcode into every additional-data child row of each article. An
            // article without such a row gets a new one, so every article ends up marked.
            if (f.ChMatchcode.Checked)
            {
                DataRelation R = t.ChildRelations["TArtikel_TArtikelZusaetze"];
                DataColumn xtDate = DataColumnParser.FindColumn("TouchDate", t);
                DataColumn matchcode = DataColumnParser.FindColumn("MatchCode", R.ChildTable);
                foreach (DataRow row in rows)
                {
                    DataRow[] rs = row.GetChildRows(R);
                    if (rs.Length != 0)
                    {
                        foreach (DataRow r in rs)
                        {
                            string val = null;
                            ArtikelDiskretCalculator.GetValueFromRow(r, matchcode, ref val);
                            r[matchcode] = f.Matchcode.Text;
                        }
                        RowsForTouchDate[row] = xtDate;
                    }
                    else
                    {
                        // The new row is linked to its article before it is added, so the foreign
                        // key is already set when it enters the child table. The matchcode is
                        // written after adding.
                        DataRow z = R.ChildTable.NewRow();
                        z.SetParentRow(row, R);
                        z.Table.Rows.Add(z);
                        z[matchcode] = f.Matchcode.Text;
                        RowsForTouchDate[row] = xtDate;
                    }
                }
            }
            #endregion
        }
        /// <summary>
        /// Turns every article row into a regular article, with VAT and unit taken from a template
        /// article in the database, and applies the same stock adjustment as the article batch. An
        /// empty table returns at once.
        /// </summary>
        void PerformFreitextBatch(FreitextBatchAenderung f, FastSerializableDataSet ds, Dictionary<DataRow,DataColumn> RowsForTouchDate)
        {
            DataTable t = ds.Tables[0];
            DataRow[] rows = t.Select();
            if (rows.Length == 0)
                return;
            #region Freitext
            if (f.ChTypToArtikel.Checked)
            {
                DataColumn tDate = DataColumnParser.FindColumn("TouchDate", t);
                DataColumn ArtTyp = DataColumnParser.FindColumn("ArtikelTyp", t);
                DataColumn MWSt = DataColumnParser.FindColumn("ArtikelMWSt", t);
                DataColumn Einheit = DataColumnParser.FindColumn("ArtikelEinheit", t);
                DataColumn DPlaces = DataColumnParser.FindColumn("DecimalPlace", t);
                // Fallback IDs are used when the database holds no template article.
                int defMWSt = 1, defEinheit = 1;
                // The database access is created on first use and kept in the field for later
                // calls.
                if (dbAH == null)
                    dbAH = DbManager.CreateMainDbAccess("ArtV_Shared(FtBtch)");
                DataTable t2 = new DataTable("temp");
                System.Text.StringBuilder s = new System.Text.StringBuilder();
                // Selects every article whose type is the template type. The type ID is appended
                // as its int value.
                s.Append("SELECT TArtikel.ArtikelTyp_FixedChoiceID, TArtikel.ArtikelMWSt_FixedChoiceID AS ArtikelMWSt, TArtikel.ArtikelEinheit_FixedChoiceID AS ArtikelEinheit ");
                s.Append("FROM TArtikel ");
                s.Append("WHERE (((TArtikel.ArtikelTyp_FixedChoiceID)="); s.Append((int)TArtikelTyp_FixedChoice.ID.Artikel_Template); s.Append("));");
                dbAH.FillTable(t2, s.ToString());
                if (t2 != null && t2.Rows.Count > 0)
                {
                    // Only the first template row supplies the defaults, cast to int.
                    defMWSt = (int)t2.Rows[0]["ArtikelMWSt"];
                    defEinheit = (int)t2.Rows[0]["ArtikelEinheit"];
                }
                foreach (DataRow row in rows)
                {
                    // Each row gets the regular article type, the template's VAT and unit, and two
                    // decimal places, and is always marked.
                    row[ArtTyp] = (int)TArtikelTyp_FixedChoice.ID.Artikel;
                    row[MWSt] = defMWSt;
                    row[Einheit] = defEinheit;
                    row[DPlaces] = 2; //2 Stellen
                    RowsForTouchDate[row] = tDate;
                }
            }
            #endregion
            #region Bestand
            // Same stock logic as in the article batch: either an absolute value or a difference
            // per stock child row. Only articles that have stock rows are marked.
            if (f.ChBestand.Checked)
            {
                DataRelation R = t.ChildRelations["TArtikel_TArtikelBestand"];
                DataColumn xtDate = DataColumnParser.FindColumn("TouchDate", t);
                DataColumn bFree = DataColumnParser.FindColumn("BestandFrei", R.ChildTable);
                foreach (DataRow row in rows)
                {
                    DataRow[] rs = row.GetChildRows(R);
                    if (rs.Length != 0)
                    {
                        foreach (DataRow r in rs)
                        {
                            decimal val = 0;
                            ArtikelDiskretCalculator.GetValueFromRow(r, bFree, ref val);
                            r[bFree] = f.RbBestandAuf.Checked ? f.Bestand.Value : val + f.BestandDiff.Value;
                        }
                        RowsForTouchDate[row] = xtDate;
                    }
                }
            }
            #endregion
        }

        private void BtnGemeinsam_Click(object sender, EventArgs e)
        {
            // Forwards the click to FromContext with a null sender and empty event arguments.
            FromContext(null, EventArgs.Empty);
        }
        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs only when disposing. Context infos are detached before the
            // components and PCS are disposed, and PCS is set to null so a second Dispose call
            // skips it. The base class is disposed in every case.
            if (disposing)
            {
                DetachContextInfos();
                if (components != null)
                {
                    components.Dispose();
                }
                if (PCS != null)
                {
                    PCS.Dispose();
                    PCS = null;
                }
            }
            base.Dispose(disposing);
        }
        #endregion Dispose
    }
}
