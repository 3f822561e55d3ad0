/*
 * Supports the cash-book detail form: it fills the usage lookup, recalculates each position's
 * contained VAT and stock change, and builds the running balance and the per-VAT-rate totals shown
 * below the grid. Every calculation works on the DataView behind DGVPositionen's binding source.
 * CalculateRow fills the row values, and Calculate then derives the balance and the TMWStGroups
 * summary from them. Entries copied in from another cash book go through PrepareForAddingEntries
 * and AddEntrie, which reuse a single untouched template row and keep a caller-owned running
 * number. Sorting goes through the lazily created SortHelper, and because the balance depends on
 * row order, every sort is followed by Calculate(-1). New rows are seeded from DefaultRows, a
 * template row that is read once from the database and then cached.
 */
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.Shared.Calculations;
using static IxvoTia.OfficeKit.Shared.DataColumnParser;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using static IxvoTia.Wo5.GUITools.OKDataBaseSearch;
using static IxvoTia.Wo5.GUITools.OKGrid;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace IxvoTia.Wo5.Buchhaltung
{
    public sealed partial class KassenbuchDiskret : Wo5MaskOnlyInputWindow
    {
        private void searchTrigger_VerwendungLookup_BeforeSearchCall(object sender, CancelEventArgs e)
        {   //Für das nötige InitialSearchText sorgen!
            // Runs before every lookup search, so each search starts with this initial text and
            // these owner settings.
            searchTrigger_VerwendungLookup._InitialSearchText = "*";
            //Auf der Basis, dass die Tabelle TKassenBuchVerwendung_LookUp für die Verwendung(a.k.a. Beschreibung) der Suche zu Grunde liegt,
            //dies nötigen Falls im Vorhinein sorgen stehen lassen, falls wer es vergessen sollte!
            searchTrigger_VerwendungLookup.Owner.Settings.CallingPluginColor = new Nullable<Color>(PCS.refColor);
            searchTrigger_VerwendungLookup.Owner.SearchMemento = SearchConfig.Verwendung_Lookup;
            Lookup_Verwendung_Definition.SearchSession.MaxRowCount = int.MinValue;
            // The query unions the fixed lookup entries with the 100 most recent distinct
            // Verwendung/MWSt/Konto combinations from detail rows that have no VorgangID. Each
            // combination gets the negated highest detail ID as its LookUpID, which keeps it apart
            // from lookup IDs as long as those are not negative. The {1} in the outer WHERE is
            // left in the string as the spot for the search condition.
            string StandartKeysString = "SELECT \r\n" +
"    [LookUpID] AS [KassenBuchVerwendung_LookUpID], \r\n" +
"    [Bezeichnung] AS [_vew_fs_Bezeichnung], \r\n" +
"    [MWSt] AS [_vprc_MWSt], \r\n" +
"    [Konto] \r\n" +
"FROM (\r\n" +
"    SELECT \r\n" +
"        [x].[KassenBuchVerwendung_LookUpID] AS [LookUpID], \r\n" +
"        [x].[Bezeichnung] AS [Bezeichnung], \r\n" +
"        [x].[MWSt] AS [MWSt], \r\n" +
"        [x].[Konto] AS [Konto] \r\n" +
"    FROM [TKassenBuchVerwendung_LookUp] AS x\r\n" +
"    UNION \r\n" +
"    SELECT \r\n" +
"        (-[ID]) AS [LookUpID], \r\n" +
"        [Bezeichnung], \r\n" +
"        [MWSt], \r\n" +
"        [Konto] \r\n" +
"    FROM (\r\n" +
"        SELECT TOP " + 100.ToString() + "\r\n" +
"            [ID], \r\n" +
"            [Bezeichnung], \r\n" +
"            [MWSt], \r\n" +
"            [Konto] \r\n" +
"        FROM (\r\n" +
"            SELECT \r\n" +
"                MAX([a].[KassenBuchDetailID]) AS [ID], \r\n" +
"                [a].[Verwendung] AS [Bezeichnung], \r\n" +
"                [a].[MWSt], \r\n" +
"                [a].[Konto] \r\n" +
"            FROM [TKassenBuchDetail] AS [a]\r\n" +
"            WHERE [VorgangID] IS NULL GROUP BY \r\n" +
"                [a].[Verwendung], \r\n" +
"                [a].[MWSt], \r\n" +
"                [a].[Konto]\r\n" +
"            ) AS [b]\r\n" +
"    ORDER BY [b].[ID] DESC\r\n" +
"     ) AS [TKassenBuchVerwendung_LookUp]\r\n" +
"  ) AS [t]\r\n" +
"WHERE {1}\r\n" +
"ORDER BY [_vew_fs_Bezeichnung], [Konto]";

            // The main select of the search session is only replaced when additional values are
            // requested, so the extra history rows appear only with the checkbox ticked.
            if (Beschreibung_AdditionalValues.Checked)
                DbManager.SearchSessionSetMainSelect(Lookup_Verwendung_Definition.SearchSession, StandartKeysString);

            DBSHelpers.SetOptimalDropDownWidth(sender, 700);
        }

        /// <summary>
        /// Copies the chosen lookup row into the current grid row, with Bezeichnung going into
        /// Beschreibung. Nothing is copied when the grid is read-only.
        /// </summary>
        private void searchTrigger_VerwendungLookup_SearchResultDataAvailable(object sender, SearchTrigger.SearchResultDataAvailableEventArgs e)
        {
            DataGridViewColumn MWStColumn = DGVPositionen.Columns[ColMWSt.ColumnName];
            if (DGVPositionen.ReadOnly)
                return;

            // The VAT rate is only taken over while the MWSt column is editable. Otherwise only
            // the description and the account are filled.
            if (!MWStColumn.ReadOnly)
                DBSHelpers.AssignColumnSearchResults(e, searchTrigger_VerwendungLookup,
                    new string[][]{new string[] { "Bezeichnung", "Beschreibung" },
                        new string[] { "Konto" }, new string[] { "MWSt" }});
            else
                DBSHelpers.AssignColumnSearchResults(e, searchTrigger_VerwendungLookup,
                new string[][]{new string[] { "Bezeichnung", "Beschreibung" },
                    new string[] { "Konto" }});
        }

        /// <summary>
        /// Shows the start date as month and year without a leading zero, so March becomes "3/"
        /// followed by the year.
        /// </summary>
        private void DatumStart_DateChanged(object sender, EventArgs e)
        {
            object DatumAsDateTime = DatumStart.Date;
            string DatumName = string.Empty;

            DatumName = ((DateTime)DatumAsDateTime).Month.ToString() + "/" + ((DateTime)DatumAsDateTime).Year.ToString();
            LblDatumStart.Text = DatumName;
        }

        /// <summary>
        /// Derives a position's contained VAT and its stock change from its amounts. A null row is
        /// ignored.
        /// </summary>
        private void CalculateRow(DataRow DR)
        {
            //Bestandsänderung errechnen
            if (DR != null)
            {
                object Einnahme = DR[ColEin];
                object Ausgabe = DR[ColAus];
                object MWSt = DR[ColMWSt];
                // A missing or non-double rate counts as 0, so the contained VAT comes out as
                // whatever ContainedMWSt returns for rate 0.
                if (!(MWSt is double))
                    MWSt = 0d;

                //enthaltene MWSt der Einnahmen
                if (Einnahme is decimal)
                    DR[ColMWStEin] = Calculations.ContainedMWSt((decimal)Einnahme, (decimal)(double)MWSt);

                //enthaltene MWSt der Ausgabe
                if (Ausgabe is decimal)
                    DR[ColMWStAus] = Calculations.ContainedMWSt((decimal)Ausgabe, (decimal)(double)MWSt);

                //Bestandsänderung der Position errechnen
                DR[ColName_Bestandsänderung] = Einnahme is decimal ?
                    (decimal)Einnahme - (Ausgabe is decimal ? (decimal)Ausgabe : 0m) :
                    Ausgabe is decimal ? -(decimal)Ausgabe : (object)DBNull.Value;
            }
        }
        /// <summary>
        /// A RowIndex inside both the grid and the view recalculates only that row. Any other
        /// value, such as -1, recalculates every row. The balance and the VAT groups are rebuilt
        /// from the whole view in both cases.
        /// </summary>
        private void Calculate(int RowIndex)
        {
            DataView CalculationBase = DataTableInBindingSourceTools.GetAttachedDataView(DGVPositionen.DataSource);
            if (CalculationBase == null)
                return;
            // ColBestand holds the change column and ColBestandsänderung holds the running-balance
            // column. The second and third arguments of the summation below rely on this pairing.
            DataColumn ColBestand = CalculationBase.Table.Columns[ColName_Bestandsänderung];
            DataColumn ColBestandsänderung = CalculationBase.Table.Columns[ColName_AktuellerBestand];
            DataColumn ColGeloescht = CalculationBase.Table.Columns["Geloescht"];
            decimal NeuerBestand = 0;
            if (RowIndex > -1 && RowIndex < DGVPositionen.RowCount && RowIndex < CalculationBase.Count)
            {
                CalculateRow(CalculationBase[RowIndex].Row);
                DGVPositionen.InvalidateRow(RowIndex);
            }
            else
            {
                // For a remote cash book the view's row filter is replaced here and is not
                // restored afterwards, so the rows that are counted follow that filter.
                if (IsRemote)
                    CalculationBase.RowFilter = KassenbuchDetailHelper.GetHistoryRowFilter(false);
                for (int I = 0; I < CalculationBase.Count; I++)
                {
                    DataRowView RowView = CalculationBase[I];
                    CalculateRow(RowView.Row);
                    DGVPositionen.InvalidateRow(I);
                }
            }
            // Starting from the previous month's balance, each row's change is added and every
            // intermediate result is written into the running-balance column. The Geloescht flag
            // passes through a negating selector. The final sum becomes the current balance.
            NeuerBestand = Calculations.AddPositionsStoringIntermediateValues((decimal)BestandVormonat.ValueText,
                new DataColumnValuesEnumerator<decimal, decimal>(ColBestand, CalculationBase),
                new DataColumnValuesEnumerator<decimal>(ColBestandsänderung, CalculationBase, null),
                new DataColumnValuesEnumerator<bool, bool>(ColGeloescht, CalculationBase, (b) => !b));
            AktuellerBestand.ValueText = NeuerBestand;
            // TMWStGroups is rebuilt from scratch on each call, with one row per VAT rate.
            if (TMWStGroups != null)
            {
                TMWStGroups.Rows.Clear();
                // The SortedDictionary keys the groups by rate, so they are added in ascending
                // rate order.
                SortedDictionary<decimal, DataRow> Combined = new SortedDictionary<decimal, DataRow>();
                DataTable tr = WorkingDataSet.Tables[0];
                // Every group row references the primary key of the first main-table row. This
                // requires the main table to hold at least one row.
                object MainTableID = tr.Rows[0][tr.PrimaryKey[0]];
                foreach (DataRowView Group in CalculationBase)
                {
                    object MWSt = Group.Row[ColMWSt];
                    if (!(MWSt is double))
                        MWSt = 0d;

                    object TMWStEinnahme = Group.Row[ColEin];
                    object TMWStAusgabe = Group.Row[ColAus];
                    object TMWSt_MWStEinnahme = Group.Row[ColMWStEin];
                    object TMWSt_MWStAusgabe = Group.Row[ColMWStAus];
                    if (!(TMWStEinnahme is decimal))
                        TMWStEinnahme = 0m;
                    if (!(TMWStAusgabe is decimal))
                        TMWStAusgabe = 0m;
                    if (!(TMWSt_MWStEinnahme is decimal))
                        TMWSt_MWStEinnahme = 0m;
                    if (!(TMWSt_MWStAusgabe is decimal))
                        TMWSt_MWStAusgabe = 0m;

                    // The first row with a given rate creates the group. Later rows with that rate
                    // add their four amounts to it, so rows at rate 7 with income 100 and 50 give
                    // one group with income 150.
                    DataRow Combine;
                    if (!Combined.TryGetValue((decimal)(double)MWSt, out Combine))
                    {
                        Combine = TMWStGroups.NewRow();
                        // The values are assigned by position and rely on TMWStGroups' column
                        // order: key, main ID, rate, income, income VAT, expense, expense VAT.
                        Combine.ItemArray = new object[] { null, MainTableID,
                            (decimal)(double)MWSt, TMWStEinnahme, TMWSt_MWStEinnahme, TMWStAusgabe, TMWSt_MWStAusgabe };
                        Combined[(decimal)(double)MWSt] = Combine;
                    }
                    else
                    {
                        Combine[TMWSt_Col_TeilSumEinnahme] = (decimal)Combine[TMWSt_Col_TeilSumEinnahme] + (decimal)TMWStEinnahme;
                        Combine[TMWSt_Col_TeilSumAusgabe] = (decimal)Combine[TMWSt_Col_TeilSumAusgabe] + (decimal)TMWStAusgabe;
                        Combine[TMWSt_Col_TeilSumMWStEinnahme] = (decimal)Combine[TMWSt_Col_TeilSumMWStEinnahme] + (decimal)TMWSt_MWStEinnahme;
                        Combine[TMWSt_Col_TeilSumMWStAusgabe] = (decimal)Combine[TMWSt_Col_TeilSumMWStAusgabe] + (decimal)TMWSt_MWStAusgabe;
                    }
                }
                decimal SummeEin = 0m;
                decimal SummeAus = 0m;
                decimal SummeMMWStEinnahmen = 0m;
                decimal SummeMMWStAusgaben = 0m;
                foreach (DataRow Rw in Combined.Values)
                {
                    // AcceptChanges leaves the summary rows in the Unchanged state, so they do not
                    // count as pending inserts.
                    TMWStGroups.Rows.Add(Rw);
                    Rw.AcceptChanges();
                    SummeEin += (decimal)Rw[TMWSt_Col_TeilSumEinnahme];
                    SummeAus += (decimal)Rw[TMWSt_Col_TeilSumAusgabe];
                    SummeMMWStEinnahmen += (decimal)Rw[TMWSt_Col_TeilSumMWStEinnahme];
                    SummeMMWStAusgaben += (decimal)Rw[TMWSt_Col_TeilSumMWStAusgabe];
                }
                SummeEinnahmen.ValueText = SummeEin;
                SummeAusgaben.ValueText = SummeAus;
                SummeMWStEinnahmen.ValueText = SummeMMWStEinnahmen;
                SummeMWStAusgaben.ValueText = SummeMMWStAusgaben;
            }
        }
        /// <summary>
        /// For Internal Uses, it's a method to perpare the Kassenbuch 
        /// to add the Entries made by another Kassenbuch
        /// </summary>
        internal void PrepareForAddingEntries()
        {
            // Select returns an array, so rows can be deleted while it is iterated. Deleting a row
            // in the Added state removes it from the table, which discards every position that has
            // not been saved yet.
            foreach (DataRow Row in DataTableInBindingSourceTools.GetAttachedDataTable(DGVPositionen.DataSource).Select(null, null, DataViewRowState.Added))
                Row.Delete();
        }
        /// <summary>
        /// For Internal Uses, it's a method to add Entries made in another Kassenbuch
        /// into this Kassenbuch
        /// </summary>
        internal void AddEntrie(int VorgangID, DateTime Datum, ref long lfdNummer, string Beschreibung, decimal Einnahme, decimal Ausgabe, double MWSt)
        {
            // Adds one position taken from another cash book. lfdNummer is owned by the caller and
            // advanced here only when a new row was created.
            DataTable CBDetailTable = DataTableInBindingSourceTools.GetAttachedDataTable(DGVPositionen.DataSource);
            if (CBDetailTable != null)
            {
                // A table that holds only one row matching the template is treated as empty, and
                // that row is filled in place of a new one.
                bool UseNextRow = CBDetailTable.Rows.Count == 1
                    && IsDefaultRow(CBDetailTable.Rows[0]);
                DataRow NewRow = UseNextRow ? CBDetailTable.Rows[0] : DataTableInBindingSourceTools.CreateNewShownDataRow(DGVPositionen.DataSource);

                ColumnMappingDictionary Dictionary = DataColumnParser.GetMappingDictionary(CBDetailTable);
                // These shared column fields are reassigned from the table's mapping, and
                // CalculateRow and Calculate read them afterwards.
                ColVorgangID = Dictionary["Vorgang"];
                ColDatum = Dictionary[FieldName_Datum];
                ColLfdNummer = Dictionary[FieldName_LaufendeNummer];
                ColBezeichnung = Dictionary["Beschreibung"];
                ColEin = Dictionary["Einnahme"];
                ColAus = Dictionary["Ausgabe"];
                ColMWSt = Dictionary["MWSt"];
                DataColumn ColTyp = Dictionary["Typ"];
                // Entries where both amounts are zero or negative are skipped entirely, and the
                // running number stays unchanged.
                if (!(Einnahme <= 0m && Ausgabe <= 0m))
                {
                    NewRow[ColVorgangID.ColumnName] = VorgangID;
                    NewRow[ColDatum.ColumnName] = Datum;
                    // A reused template row gets lfdNummer - 1 and the counter is not advanced.
                    // With lfdNummer 5, a new row gets "5" and the counter becomes 6, while a
                    // reused row gets "4" and the counter stays 5.
                    NewRow[ColLfdNummer.ColumnName] = (UseNextRow ? lfdNummer - 1 : lfdNummer).ToString();
                    NewRow[ColBezeichnung.ColumnName] = Beschreibung;
                    NewRow[ColTyp.ColumnName] = TKassenBuchDetailTyp_FixedChoice.ID.Manuell;
                    NewRow["Geloescht"] = false;
                    // When income is positive it wins and the expense is not written. Otherwise
                    // the expense is stored, and the check above ensures it is positive.
                    if (Einnahme > 0m)
                        NewRow[ColEin.ColumnName] = Einnahme;
                    else
                        NewRow[ColAus.ColumnName] = Ausgabe;
                    NewRow[ColMWSt.ColumnName] = MWSt;
                    // A row that is already in the table, such as the reused template row, is not
                    // added a second time.
                    if (NewRow.RowState == DataRowState.Detached)
                        CBDetailTable.Rows.Add(NewRow);
                    if (!UseNextRow)
                        lfdNummer += 1;
                }
            }
            else
                throw new Exception("Die Kassenbuch Details konnten nicht geladen werden.");
        }
        /// <summary>
        /// For Internal Uses, gives back the next paramterly Laufendenummer as long
        /// </summary>
        internal long? GenerateNextLfdNrINT(string MaxLfdNr = null)
        {
            // Any exception inside is swallowed, and the method then returns null.
            try
            {
                long HigestFoundNum = -1L, PotentialLfdNrNumber;
                // Without a given maximum, the view is scanned for the highest running number.
                // Values that do not parse as a whole number fall back to the leading part matched
                // by StartingNumber, and rows where that match fails are skipped.
                if (MaxLfdNr == null)
                {
                    HigestFoundNum = 0L; 
                    DataView viewer = DataTableInBindingSourceTools.GetAttachedDataView(DGVPositionen.DataSource);
                    DataColumn ColLfdNr = DataColumnParser.FindColumn(FieldName_LaufendeNummer, viewer.Table);
                    
                    // An empty view starts numbering at 1.
                    if(viewer.Count == 0)
                        return 1;
                    
                    foreach (object Row in viewer)
                    {
                        string LfdNrInTable = ((DataRowView)Row).Row[ColLfdNr].ToString();
                        long RowLfdNr = -1;
                        if (!long.TryParse(LfdNrInTable, out RowLfdNr))
                        {
                            Match RestOfNumber = StartingNumber.Match(LfdNrInTable);
                            if (!RestOfNumber.Success)
                                continue;
                            RowLfdNr = long.Parse(RestOfNumber.Value);
                        }
                        if (HigestFoundNum < RowLfdNr)
                            HigestFoundNum = RowLfdNr;
                    }
                    MaxLfdNr = HigestFoundNum.ToString();
                }
                
                // When the scan found no positive number, or an empty string was passed, there is
                // no next number. A passed value that parses gives that value plus 1, so "41"
                // gives 42. A scan that found numbers 3 and 12 gives 13. A passed value that does
                // not parse ends up at the null below.
                if (HigestFoundNum == 0 || MaxLfdNr == string.Empty)
                    return null;
                else if (HigestFoundNum == -1 && long.TryParse(MaxLfdNr, out PotentialLfdNrNumber))
                    return PotentialLfdNrNumber + 1;
                else if (HigestFoundNum > 0)
                    return HigestFoundNum + 1;
            }
            catch { }
            return null;
        }
        /// <summary>
        /// For Internal Uses, gives back the next paramterly Laufendenummer as string
        /// </summary>
        internal string GenerateNextLfdNr(string MaxLfdNr = null)
        {
            // Turns the numeric result into text, and an empty string stands for no number.
            long? NumberToConvert = GenerateNextLfdNrINT(MaxLfdNr);
            if (!NumberToConvert.HasValue)
                return string.Empty;
            else
                return NumberToConvert.ToString();
        }

        /// <summary>
        /// The order matters: history columns are recalculated first, then the balance and VAT
        /// totals, and only then does the save-on-exit handler run, so it saves current figures.
        /// The form is disposed last.
        /// </summary>
        internal void DoClose()
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
            KassenbuchDetailHelper.CalculateHistoryColumns(WorkingDataSet.Tables["TKassenBuchDetail"], KBDID_calcInit, KBD_iscurr);
            Calculate(-1);
            OnSaveOnExit(new FormClosingEventArgs(CloseReason.UserClosing, false));
            Dispose();
        }


        /// <summary>
        /// Sorts by date and then by running number, but only when both columns exist. The balance
        /// is then recalculated, since it depends on row order.
        /// </summary>
        private void BtnSortierung_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            DataTable DetailsTable = DataTableInBindingSourceTools.GetAttachedDataTable(DGVPositionen.DataSource);
            DataColumn ColLfdNr = DataColumnParser.FindColumn(FieldName_LaufendeNummer, DetailsTable);
            DataColumn ColDatum = DataColumnParser.FindColumn(FieldName_Datum, DetailsTable);

            if (ColLfdNr != null && ColDatum != null)
                CalculateSorting(ListSortDirection.Ascending, ColDatum, ColLfdNr);
            Cursor.Current = Cursors.Default;
            Calculate(-1);
        }

        /// <summary>
        /// Creates the sort helper on first use and binds it to the grid's data source. List-change
        /// events are suspended while the history row filter is temporarily applied for sorting,
        /// then the previous filter is restored and the bindings reset so the grid shows the new
        /// order.
        /// </summary>
        private void CalculateSorting(ListSortDirection Direction, params DataColumn[] Columns)
        {
            if (SortHelper == null)
            {
                SortHelper = new KassenbuchDetailSorting();
                SortHelper.BindingSourceToSort = DGVPositionen.DataSource;
            }
            SortHelper.SortColumns = Columns;
            SortHelper.BindingSourceToSort.SuspendListChangedEvents();
            DataView DetView = DataTableInBindingSourceTools.GetAttachedDataView(SortHelper.BindingSourceToSort);
            string OldRowFilter = DetView.RowFilter;
            DetView.RowFilter = KassenbuchDetailHelper.GetHistoryRowFilter(true);
            SortHelper.CalculateSorting(Direction == ListSortDirection.Ascending ? "ASC" : "DESC");
            DetView.RowFilter = OldRowFilter;
            SortHelper.BindingSourceToSort.ResumeListChangedEvents();
            ((BindingSource)SortHelper.BindingSourceToSort).ResetBindings(false);
        }

        private void DGVPositionen_SortRequest(object sender, SortRequestEventArgs e)
        {
            // The direction is read from the header's current sort glyph and written back
            // afterwards. Setting Cancel stops the grid from doing its own sorting.
            DataColumnParseResult ColPars = new DataColumnParseResult(e.ColumnToSort.DataPropertyName);
            DataTable DetailsTable = DataTableInBindingSourceTools.GetAttachedDataTable(DGVPositionen.DataSource);
            ListSortDirection Direction = e.ColumnToSort.HeaderCell.SortGlyphDirection == SortOrder.Descending ?
                    ListSortDirection.Descending : ListSortDirection.Ascending;
            DataColumn[] SortColumns = null;
            switch (ColPars.ExtDataColumnName)
            {
                // The running number and the date each use the other as a tiebreaker. Any other
                // column is sorted alone and is looked up by its full DataPropertyName.
                case FieldName_LaufendeNummer:
                    SortColumns = new DataColumn[] { DataColumnParser.FindColumn(FieldName_LaufendeNummer, DetailsTable), DataColumnParser.FindColumn(FieldName_Datum, DetailsTable) };
                    break;
                case FieldName_Datum:
                    SortColumns = new DataColumn[] { DataColumnParser.FindColumn(FieldName_Datum, DetailsTable), DataColumnParser.FindColumn(FieldName_LaufendeNummer, DetailsTable) };
                    break;
                default:
                    SortColumns = new DataColumn[] { DataColumnParser.FindColumn(e.ColumnToSort.DataPropertyName, DetailsTable) };
                    break;
            }
            CalculateSorting(Direction, SortColumns);
            e.ColumnToSort.HeaderCell.SortGlyphDirection = Direction == ListSortDirection.Ascending ? SortOrder.Ascending : SortOrder.Descending;
            e.Cancel = true;
        }


        /// <summary>
        /// Repeats the sort with the helper's current settings, and does nothing before a sort has
        /// been requested.
        /// </summary>
        private void CalculateSorting()
        {
            if (SortHelper != null)
                SortHelper.CalculateSorting();
        }

        /// <summary>
        /// A changed order changes every intermediate balance, so all rows are recalculated.
        /// </summary>
        private void SortHelper_Sorted(object sender, EventArgs e)
        {
            Calculate(-1);
        }

        private void DGVPositionen_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// Caches the template rows for new detail rows. The field stays null, and the load is
        /// retried, when the table carries no SELECT extended property.
        /// </summary>
        DataRow[] _DefaultRows = null;
        private DataRow[] DefaultRows
        {
            get
            {
                if (_DefaultRows == null)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    try
                    {
                        DataTable CBDetTable = DataTableInBindingSourceTools.GetAttachedDataTable(DGVPositionen.DataSource);
                        string SQLSelect = CBDetTable.ExtendedProperties["SELECT"] as string;
                        if (SQLSelect != null)
                        {
                            // The query reuses the detail table's own SELECT and restricts it to
                            // the primary key of the first row in the main-table type that meets
                            // GetTemplateCondition.
                            AnyTable OtherTable = (AnyTable)Activator.CreateInstance(AnyTable.CreateTypedTable(WorkingDataSet.Tables[0].Namespace));
                            string PrimaryKeyOfTestee = OtherTable.PrimaryKey;
                            StringBuilder SqlSb = new StringBuilder(SQLSelect);
                            SqlSb.Append($" WHERE [{PrimaryKeyOfTestee}] IN(SELECT TOP 1 [{PrimaryKeyOfTestee}] FROM [{OtherTable.Name}] WHERE ");
                            SqlConditionObject<bool> Condition = GetTemplateCondition(OtherTable);
                            using (IDbAccessHelpers Access = DbManager.CreateMainDbAccess("KBD_dflts"))
                            {
                                DbAccessHelpers.RenderSqlCondition(Access.GetDbType(), SqlSb, Condition).Append(")");
                                DataTable ResultTable = new DataTable(CBDetTable.TableName, CBDetTable.Namespace);
                                Access.FillTable(ResultTable, SqlSb.ToString());
                                // Once loaded, the result is kept and reused on later accesses.
                                _DefaultRows = ResultTable.Select();
                            }
                        }
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
                return _DefaultRows;
            }
        }

        /// <summary>
        /// Reports whether Testee matches the template row. With justTestTemplateRow set, which is
        /// the default, this is only checked when its table holds exactly one row, and false is
        /// returned otherwise.
        /// </summary>
        private bool IsDefaultRow(DataRow Testee, DataRow MainRow = null, DataTable MainTable = null, DataRowVersion RowVersion = DataRowVersion.Current, bool justTestTemplateRow = true)
        {
            if (MainRow == null)
            {
                MainTable = WorkingDataSet.Tables[0];
                MainRow = MainTable.Rows[0];
            }
            else if (MainTable == null)
                MainTable = MainRow.Table;
            DataTable TesteeTable = Testee.Table;
            bool result = false;
            bool IsFirst = TesteeTable.Rows.Count == 1;
            if (!justTestTemplateRow || IsFirst)
            {
                if (ColLfdNummer == null)
                    ColLfdNummer = DataColumnParser.FindColumn(FieldName_LaufendeNummer, TesteeTable);
                DataColumn tpk = DbManager.EnsurePrimaryKey(TesteeTable, false)[0];
                DataColumn ColKasse = DataColumnParser.FindColumn("KassenBuch", TesteeTable);
                DataColumn ColTime = DataColumnParser.FindColumn("ZeitStempel", TesteeTable);
                DataColumn ColUsir = DataColumnParser.FindColumn("Benutzer", TesteeTable);
                DataRow TemplateRow = DefaultRows[0];
                result = true;
                // The comparison skips the running number, the primary key, the KassenBuch,
                // ZeitStempel and Benutzer columns, and any column the template lacks. A single
                // differing value makes the row count as not default.
                foreach (DataColumn Col in TesteeTable.Columns)
                    if (!ReferenceEquals(Col, ColLfdNummer)
                    && !ReferenceEquals(Col, tpk)
                    && !ReferenceEquals(Col, ColKasse)
                    && !ReferenceEquals(Col, ColTime)
                    && !ReferenceEquals(Col, ColUsir)
                    && TemplateRow.Table.Columns.Contains(Col.ColumnName)
                    && !Testee[Col, RowVersion].Equals(TemplateRow[Col.ColumnName]))
                    {
                        result = false;
                        break;
                    }
            }
            return result;
        }

        /// <summary>
        /// Seeds each new detail row from the template, copying every column except the primary
        /// key. The running number is generated instead, and is an empty string when none can be
        /// found. KassenbuchDetailHelper then finishes initialising the row.
        /// </summary>
        private void KassenbuchDetail_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
            DataColumn tpk = DbManager.EnsurePrimaryKey(e.Row.Table, false)[0];
            DataRow TemplateRow = DefaultRows[0];
            DataColumn ColLfdNr = DataColumnParser.FindColumn(FieldName_LaufendeNummer, TemplateRow.Table);
            foreach (DataColumn Col in TemplateRow.Table.Columns)
                if (!string.Equals(Col.ColumnName, tpk.ColumnName))
                {
                    if (ReferenceEquals(Col, ColLfdNr))
                        e.Row[Col.ColumnName] = GenerateNextLfdNr(null);
                    else
                        e.Row[Col.ColumnName] = TemplateRow[Col];
                }
            KassenbuchDetailHelper.InitNewRow(e.Row, KBDID_calcInit, KBD_iscurr, KBD_numEditsAll);
        }
    }
}
