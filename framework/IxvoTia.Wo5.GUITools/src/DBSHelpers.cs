/*
 * Copies values from a database search result into WinForms controls and grid cells. GetLookup and
 * AssignLookup react only to a Lookup action that has a non-empty first table, and read the named
 * column from row 0 of that table. The grid helpers put that value into the editing control of the
 * current DataGridView cell, formatted by the cell itself. AssignColumnSearchResults can also
 * write further mapped values straight into the bound data row and then repaint it. When a grid
 * helper ends without filling the editor, it passes the action on through TriggerFinishing if the
 * event args are DGV event args.
 */
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.Wo5.GUITools.OKDataBaseSearch;
using SimmoTech.Utils.Data;
using System;
using System.Data;
using System.Drawing.Design;
using System.Windows.Forms;
using static IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger;

namespace IxvoTia.Wo5.GUITools
{
    public static class DBSHelpers
    {
        /// <summary>
        /// Die Spalte mit diesem (geparsten) Namen in Table, z.B. die Such- oder Sortierspalte eines
        /// Suchergebnisses; null, wenn der Name leer ist oder die Spalte fehlt.
        /// </summary>
        public static DataColumn FindColumn(this string ColumnName, DataTable Table)
        {
            // ColumnName is the extension receiver, so it is null when called on a null string;
            // the check returns null before the parser sees it.
            if (string.IsNullOrEmpty(ColumnName) || Table == null) return null;
            return DataColumnParser.FindColumn(ColumnName, Table);
        }

        /// <summary>
        /// Returns the text of SearchColName in the first result row for a Lookup action, and
        /// string.Empty in every other case.
        /// </summary>
        public static string GetLookup(string SearchColName, SearchTrigger.SearchResultDataAvailableEventArgs e)
        {
            switch (e.Action)
            {
                case IxvoTia.OfficeKit.Shared.DataBaseSearch.RequestedAction.Lookup:
                    if (e.HasResultSet)
                    {
                        FastSerializableDataSet r = e.GetFullDataSet();
                        if (r != null)
                        {
                            // Only the first table and its first row are used; any further rows
                            // are ignored.
                            DataTable t = r.Tables[0];
                            if (t != null && t.Rows.Count != 0)
                            {
                                DataColumn col = DataColumnParser.FindColumn(SearchColName, t);
                                // A DBNull value yields an empty string, because DBNull.ToString
                                // returns string.Empty.
                                return t.Rows[0][col].ToString();
                            }
                        }
                    }
                    break;
            }    //switch (e.Action)
            return string.Empty;
        }

        public static string GetLookup(SearchTrigger.SearchResultDataAvailableEventArgs e)
        {
            // Shorthand that reads the column named "Bezeichnung".
            return GetLookup("Bezeichnung", e);
        }

        /// <summary>
        /// Puts the Lookup value into c.Text, or moves focus away from c when the search returned
        /// no result set at all.
        /// </summary>
        public static void AssignLookup(string SearchColName, OKTextboxLight c, SearchTrigger.SearchResultDataAvailableEventArgs e)
        {
            switch (e.Action)
            {
                case IxvoTia.OfficeKit.Shared.DataBaseSearch.RequestedAction.Lookup:
                    if (e.HasResultSet)
                    {
                        FastSerializableDataSet r = e.GetFullDataSet();
                        if (r != null)
                        {
                            DataTable t = r.Tables[0];
                            if (t != null && t.Rows.Count != 0)
                            {
                                DataColumn col = DataColumnParser.FindColumn(SearchColName, t);
                                c.Text = t.Rows[0][col].ToString();
                                // Leaves the switch at once, so the focus move below only happens
                                // when there is no result set.
                                break;
                            }
                        }
                    }
                    else
                    {
                        // If a result set exists but is null or has no rows, neither the text nor
                        // the focus changes.
                        GUIHelpers.GoToNextControlInTabOrder(c, true);
                    }
                    break;
            }    //switch (e.Action)
        }

        public static void AssignLookup(OKTextboxLight c, SearchTrigger.SearchResultDataAvailableEventArgs e)
        {
            AssignLookup("Bezeichnung", c, e);
        }

        /// <summary>
        /// sender must be a SearchTrigger_DGVColumn, or the cast throws. The width is the larger of
        /// minWidth and the current cell's width: minWidth 200 with a 150-wide cell gives 200, and
        /// a 320-wide cell gives 320.
        /// </summary>
        public static void SetOptimalDropDownWidth(object sender, int minWidth)
        {
            SearchTrigger_DGVColumn trigger = (SearchTrigger_DGVColumn)sender;
            IDataGridViewEditingControl eCtrl = trigger.EditingControl;
            int curCellWidth = 0;
            // Without an active editing control the cell width stays 0, so minWidth alone is used.
            if (eCtrl != null)
            {
                DataGridView dgv = eCtrl.EditingControlDataGridView;
                curCellWidth = dgv[dgv.CurrentCellAddress.X, eCtrl.EditingControlRowIndex].Size.Width;
            }
            trigger.DropDown_MaxWidth = Math.Max(minWidth, curCellWidth);
        }

        public static void AssignColumnSearchResult(SearchTrigger.SearchResultDataAvailableEventArgs e, SearchTrigger_DGVColumn trigger, string valueColName)
        {
            switch (e.Action)
            {
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.Lookup:
                    // No HasResultSet check here, so a missing data set is detected only by the
                    // null test below.
                    FastSerializableDataSet r = e.GetFullDataSet();
                    if (r != null)
                    {
                        DataTable t = r.Tables[0];
                        if (t != null && t.Rows.Count != 0)
                        {
                            DataColumn col = DataColumnParser.FindColumn(valueColName, t);
                            IDataGridViewEditingControl eCtrl = trigger.EditingControl;
                            if (eCtrl != null)
                            {
                                DataGridView dgv = eCtrl.EditingControlDataGridView;
                                DataGridViewCell dgvc = dgv[dgv.CurrentCellAddress.X, eCtrl.EditingControlRowIndex];
                                // The cell value is swapped in only for a moment so the cell's own
                                // formatting turns the raw result into display text. The old value
                                // is then restored, which leaves the bound data unchanged and
                                // changes only the editor's text.
                                object backupVal = dgvc.Value;
                                dgvc.Value = t.Rows[0][col];
                                // If the formatted value is not a string, s is null.
                                string s = dgvc.FormattedValue as string;
                                dgvc.Value = backupVal;
                                ((TextBoxBase)eCtrl).Text = s;
                                // A filled editor returns here, so TriggerFinishing is not set.
                                return;
                            }
                        }
                    }
                    // A Lookup that found no rows or no editing control falls through and reports
                    // itself through TriggerFinishing.
                    break;
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.FormatOnly:
                    break;
                default:
                    // Actions other than Lookup and FormatOnly leave without touching the event
                    // args.
                    return;
            }    //switch (e.Action)
            if (e is SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs eTmp)
            {
                eTmp.TriggerFinishing = e.Action;
            }
        }

        /// <summary>
        /// Each ColumnMap entry pairs a result column (first element) with a grid target column
        /// (last element); any middle elements are not read. An entry such as {"Nr","Artikel"}
        /// reads Nr and targets Artikel, and a one-element entry uses the same name for both.
        /// </summary>
        public static void AssignColumnSearchResults(SearchTrigger.SearchResultDataAvailableEventArgs e, SearchTrigger_DGVColumnAlwaysLookup trigger, string[][] ColumnMap)
        {
            switch (e.Action)
            {
                case IxvoTia.OfficeKit.Shared.DataBaseSearch.RequestedAction.Lookup:
                    FastSerializableDataSet r = e.GetFullDataSet();
                    if (r != null)
                    {
                        DataTable t = r.Tables[0];
                        if (t != null && t.Rows.Count != 0)
                        {
                            IDataGridViewEditingControl eCtrl = trigger.EditingControl;
                            if (eCtrl != null)
                            {
                                DataGridView dgv = eCtrl.EditingControlDataGridView;
                                DataGridViewCell dgvc = dgv[dgv.CurrentCellAddress.X, eCtrl.EditingControlRowIndex];
                                // The current cell's column name comes from its parsed
                                // DataPropertyName, so it can be compared with the map targets.
                                string columnName = new DataColumnParser.DataColumnParseResult(dgv.Columns[dgv.CurrentCellAddress.X].DataPropertyName).ExtDataColumnName;
                                // The grid's DataSource is cast to BindingSource here and again
                                // when rows are written below.
                                DataTable dataTableSelection = ((BindingSource)dgv.DataSource).GetAttachedDataTable();
                                bool rowWasUpdated = false;

                                foreach (string[] cmp in ColumnMap)
                                {
                                    DataColumn dcRes = DataColumnParser.FindColumn(cmp[0], t);
                                    if (dcRes != null)
                                    {
                                        string dgvTargetColName = cmp[cmp.Length - 1];
                                        // The target that is the column being edited gets
                                        // formatted text in the editor, in the same way as
                                        // AssignColumnSearchResult. Every other target is written
                                        // into the bound DataRow.
                                        if (columnName.Equals(dgvTargetColName))
                                        {
                                            object backupVal = dgvc.Value;
                                            dgvc.Value = t.Rows[0][dcRes];
                                            string s = dgvc.FormattedValue as string;
                                            dgvc.Value = backupVal;
                                            ((TextBoxBase)eCtrl).Text = s;
                                        }
                                        else
                                        {
                                            DataColumn dcTarget = DataColumnParser.FindColumn(dgvTargetColName, dataTableSelection);
                                            if (dcTarget != null)
                                            {
                                                object val = t.Rows[0][dcRes];
                                                // Null and DBNull values are not converted. Other
                                                // values go through Convert.ChangeType to the target
                                                // type, so an Int32 7 becomes a Decimal 7 in a
                                                // decimal column.
                                                if (val != null && !(val is DBNull))
                                                {
                                                    if (!(val is string) || (val != string.Empty))
                                                    {
                                                        ((BindingSource)dgv.DataSource).GetDataRowView(eCtrl.EditingControlRowIndex).Row[dcTarget] = Convert.ChangeType(val, dcTarget.DataType);
                                                        rowWasUpdated = true;
                                                    }
                                                }
                                                else if (val is DBNull && dcTarget.AllowDBNull)
                                                {
                                                    ((BindingSource)dgv.DataSource).GetDataRowView(eCtrl.EditingControlRowIndex).Row[dcTarget] = DBNull.Value;
                                                    // DBNull is written only when the target column
                                                    // allows it; otherwise the existing value stays.
                                                    rowWasUpdated = true;
                                                }
                                            }
                                        }
                                    }
                                }

                                // Changing only the editor text needs no repaint. Both returns
                                // skip TriggerFinishing.
                                if(!rowWasUpdated) return;

                                // The repaint makes the other cells of the row show the values
                                // just written into the DataRow.
                                dgv.InvalidateRow(eCtrl.EditingControlRowIndex);
                                return;
                            }
                        }
                    }
                    break;
                case OfficeKit.Shared.DataBaseSearch.RequestedAction.FormatOnly:
                    break;
                default:
                    return;
            }    //switch (e.Action)
            // Only the DGV event args carry TriggerFinishing, which is set here to Lookup or
            // FormatOnly.
            if (e is SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs eTmp)
            {
                eTmp.TriggerFinishing = e.Action;
            }
        }

    }
}
