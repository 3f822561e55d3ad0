/*
 * Manages the article grid's behaviour: it keeps the grid's row filter and the type dropdown's
 * filter in step, gives search triggers to searchable columns, styles each row by its type, guards
 * changes to the Typ cell, and mirrors the description into the Bezeichnung control. A change to
 * the Typ cell goes through two handlers in order. DGVArtikel_CellValidating may warn the user,
 * cancel the change and set DGVArtikel_TypeChangeCausedContextChange. DGVArtikel_CellValidated
 * then resets columns, reads and clears that flag, and calls ForceColumnStyleCalculation. That
 * call re-runs DGVArtikel_CurrentCellChanged, which shares LastCurrRowIndex and LastCurrentRowType
 * with the validation handlers.
 */
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.Shared.DataColumnParser;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace IxvoTia.Wo5.GUITools.ArtikelGridHelpers
{
    public partial class ArtikelGridHelper
        : Component, ISupportInitialize, IMementoOwner, INeedOwnedSearchDefinitionExtender
    {
        /// <summary>
        /// Merges a visibility clause and _ExtraTypeFilter into the grid's binding-source filter,
        /// then copies the type clause onto the type dropdown's own source. oldTypeFilter is the
        /// previous _ExtraTypeFilter, so an old clause is replaced in place instead of a second one
        /// being appended. Example: grid filter empty, a Sichtbar column present, _ExtraTypeFilter
        /// "[Typ]=1". focusFilter first becomes "[Sichtbar]=True". It lacks "[Typ]=1", so it then
        /// becomes "([Sichtbar]=True) AND ([Typ]=1)".
        /// </summary>
        private void EnsureFilters ( string oldTypeFilter )
        {
            OKBindingSource grsBS = DGVArtikel.DataSource;

            DataTable focusTable = DataTableInBindingSourceTools.GetAttachedDataTable ( grsBS );

            DataColumn sichtbarCol = DataColumnParser.FindColumn ( "Sichtbar", focusTable );
            DataColumn typCol = DataColumnParser.FindColumn ( "Typ", focusTable );

            // focusFilter is a working copy. The grid filter is written once at the end, and only
            // when grsFilterChanged is set, so an unchanged filter does not re-filter the view.
            string focusFilter = grsBS.Filter;
            bool grsFilterChanged = false;

            if (sichtbarCol != null)
            {
                if ( string.IsNullOrEmpty ( focusFilter ) )
                {
                    focusFilter = string.Format ( "[{0}]={1}", sichtbarCol.ColumnName, bool.TrueString );
                    grsFilterChanged = true;
                }
                else
                {
                    // This is a plain substring test on the column name, so any existing filter
                    // that mentions the column anywhere is kept as it is. It also stops repeated
                    // calls from stacking visibility clauses.
                    if ( !focusFilter.Contains ( sichtbarCol.ColumnName ) )
                    {
                        focusFilter = string.Format ( "({0}) AND ([{1}]={2})", focusFilter, sichtbarCol.ColumnName, bool.TrueString );
                        grsFilterChanged = true;
                    }
                }
            }

            if (typCol != null)
            {
                // A type clause is added only when _ExtraTypeFilter has text and is not already in
                // the filter. When _ExtraTypeFilter is null or empty, the grid filter is left as
                // it is here.
                if ( !string.IsNullOrEmpty ( _ExtraTypeFilter ) && ( string.IsNullOrEmpty ( focusFilter ) || !focusFilter.Contains ( _ExtraTypeFilter ) ) )
                {
                    if ( string.IsNullOrEmpty ( focusFilter ) )
                    {
                        focusFilter = _ExtraTypeFilter;
                    }
                    else if ( !string.IsNullOrEmpty ( oldTypeFilter ) && focusFilter.Contains ( oldTypeFilter ) )
                    {
                        focusFilter = focusFilter.Replace ( oldTypeFilter, _ExtraTypeFilter );
                    }
                    else
                    {
                        focusFilter = string.Format ( "({0}) AND ({1})", focusFilter, _ExtraTypeFilter );
                    }
                    grsFilterChanged = true;
                }

                // The grid column is looked up by the data column's name. The dropdown filter is
                // handled only when that column is a choice dropdown.
                OKChoiceDropDownColumn ddCol = DGVArtikel.Columns[typCol.ColumnName] as OKChoiceDropDownColumn;

                if ( ddCol != null )
                {
                    OKBindingSource typSource = (OKBindingSource)ddCol.DataSource;
                    DataTable grsTable = DataTableInBindingSourceTools.GetAttachedDataTable ( typSource );
                    // The dropdown lists rows of the type table, so the clause is rewritten to use
                    // that table's first primary-key column. Example: with a key column named ID,
                    // "[Typ]=1" becomes "[ID]=1".
                    DataColumn pkCol = DbManager.EnsurePrimaryKey ( grsTable, false )[0];
                    string key = ( _ExtraTypeFilter ?? string.Empty ).Replace ( typCol.ColumnName, pkCol.ColumnName );

                    // The handler is detached while Filter is assigned, so this method's own edits
                    // do not fire TypSource_FilterChanged and re-enter filter handling. It is
                    // attached again after the edits.
                    typSource.FilterChanged -= TypSource_FilterChanged;
                    if ( string.IsNullOrEmpty ( typSource.Filter ) )
                    {
                        typSource.Filter = key;
                    }
                    else
                    {
                        if ( !string.IsNullOrEmpty ( oldTypeFilter ) && typSource.Filter.Contains ( oldTypeFilter ) )
                        {
                            // When the new type filter is empty, the old clause is replaced by
                            // "True" so the surrounding expression stays valid. Example: "(A) AND
                            // ([ID]=1)" becomes "(A) AND (True)".
                            if ( string.IsNullOrEmpty ( key ) )
                            {
                                key = bool.TrueString;
                            }
                            typSource.Filter = typSource.Filter.Replace ( oldTypeFilter, key );
                        }
                        else
                        {
                            // When key is empty, string.Contains returns true, so nothing is
                            // appended.
                            if ( !typSource.Filter.Contains ( key ) )
                            {
                                typSource.Filter = string.Format ( "({0}) AND ({1})", typSource.Filter, key );
                            }
                        }
                    }
                    typSource.FilterChanged += TypSource_FilterChanged;
                }
            }

            if ( grsFilterChanged )
            {
                // The grid filter is assigned only when one of the blocks above changed it.
                grsBS.Filter = focusFilter;
            }
        }

        /// <summary>
        /// Re-runs filter handling whenever something outside EnsureFilters changes the type
        /// dropdown's filter. EnsureFilters detaches this handler while it makes its own changes.
        /// </summary>
        private void TypSource_FilterChanged ( object sender, EventArgs e )
        {
            EnsureFilters ( );
        }

        /// <summary>
        /// The setter ignores values equal to the current one by ordinal comparison. Otherwise it
        /// passes the previous value to EnsureFilters, so the old clause can be swapped for the new
        /// one in both filters.
        /// </summary>
        public string ExtraTypeFilter
        {
            get
            {
                return _ExtraTypeFilter;
            }
            set
            {
                if ( !string.Equals ( _ExtraTypeFilter, value ) )
                {
                    string old = _ExtraTypeFilter;
                    _ExtraTypeFilter = value;
                    EnsureFilters ( old );
                }
            }
        }

        /// <summary>
        /// Matches each search-capable column's header text, not its data property, against each
        /// trigger's TriggerColumnName. Every comparison runs, so if two triggers share a name the
        /// later assignment wins. The price trigger also takes its search column from IsNetto at
        /// the moment this runs.
        /// </summary>
        private void InitColumnTriggers ( )
        {
            foreach ( DataGridViewColumn dgvc in DGVArtikel.Columns )
            {
                if ( dgvc is IColumnSearchDropDownHandling )
                {
                    string currHeaderText = dgvc.HeaderText;
                    IColumnSearchDropDownHandling spdhc = (IColumnSearchDropDownHandling)dgvc;
                    if ( string.Equals ( searchTrigger_ArtikelBezeichnung.TriggerColumnName, currHeaderText ) )
                    {
                        spdhc.SearchTrigger = searchTrigger_ArtikelBezeichnung;
                    }
                    if ( string.Equals ( searchTrigger_ArtikelNummer.TriggerColumnName, currHeaderText ) )
                    {
                        spdhc.SearchTrigger = searchTrigger_ArtikelNummer;
                    }
                    if ( string.Equals ( searchTrigger_ArtikelPreis.TriggerColumnName, currHeaderText ) )
                    {
                        spdhc.SearchTrigger = searchTrigger_ArtikelPreis;
                        searchTrigger_ArtikelPreis.SearchColumn = IsNetto ? "Netto" : "Brutto";
                    }
                    if ( string.Equals ( searchTrigger_ArtikelPreisNetto.TriggerColumnName, currHeaderText ) )
                    {
                        spdhc.SearchTrigger = searchTrigger_ArtikelPreisNetto;
                    }
                    if ( string.Equals ( searchTrigger_ArtikelPreisBrutto.TriggerColumnName, currHeaderText ) )
                    {
                        spdhc.SearchTrigger = searchTrigger_ArtikelPreisBrutto;
                    }
                    if ( string.Equals ( searchTrigger_EinheitLookup.TriggerColumnName, currHeaderText ) )
                    {
                        spdhc.SearchTrigger = searchTrigger_EinheitLookup;
                    }
                    if ( string.Equals ( searchTrigger_MWStLookup.TriggerColumnName, currHeaderText ) )
                    {
                        spdhc.SearchTrigger = searchTrigger_MWStLookup;
                    }
                }
            }
        }

        /// <summary>
        /// The grid's own row removal is always cancelled. Deletion goes through
        /// DGVArtikel_CellDeleteKeyExecuted instead, which is called with null event arguments.
        /// </summary>
        private void DGVArtikel_UserDeletingRow ( object sender, DataGridViewRowCancelEventArgs e )
        {
            DGVArtikel_CellDeleteKeyExecuted ( sender, null );
            e.Cancel = true;
        }

        /// <summary>
        /// Chooses a row's default cell style from its Typ and Gruppe values. SharedRow is read
        /// first, and Rows[index] is written only when the style differs. Indexing Rows unshares a
        /// row in WinForms, so rows that already have the right style stay shared.
        /// </summary>
        private void DGVArtikel_RowPrePaint ( object sender, DataGridViewRowPrePaintEventArgs e )
        {
            try
            {
                DataRow dr = DataTableInBindingSourceTools.GetDataRow ( DGVArtikel.DataSource, e.RowIndex );
                if ( dr != null )
                {
                    DataColumn typCol = DataColumnParser.FindColumn ( "Typ", dr.Table );
                    DataColumn grpCol = DataColumnParser.FindColumn ( "Gruppe", dr.Table );
                    if ( typCol != null )
                    {
                        object typVal = dr[typCol];
                        // The group value is compared with a boxed int, so a DBNull or non-int
                        // group counts as not Detail.
                        bool isDetail = grpCol == null ? false : dr[grpCol].Equals ( (int)TArtikelGruppe_FixedChoice.ID.Detail );

                        // A Typ that is not an int, such as DBNull on a new row, is styled as
                        // Standard.
                        if ( !( typVal is int ) )
                        {
                            typVal = (int)TVorgangDetailTyp_FixedChoice.ID.Standard;
                        }
                        // DLCellStyle applies only to Detail-group rows in the Standard through
                        // percentage cases. The later cases set fixed styles whatever the group
                        // is.
                        DataGridViewCellStyle rowStyle = isDetail ? DLCellStyle : DGVArtikel.RowTemplate.DefaultCellStyle;
                        // An int that matches none of the cases leaves the row's current style
                        // untouched.
                        switch ( (TVorgangDetailTyp_FixedChoice.ID)typVal )
                        {
                            case TVorgangDetailTyp_FixedChoice.ID.Standard:
                            case TVorgangDetailTyp_FixedChoice.ID.Text:
                            case TVorgangDetailTyp_FixedChoice.ID.Überschrift:
                                if ( DGVArtikel.Rows.SharedRow ( e.RowIndex ).DefaultCellStyle != rowStyle )
                                {
                                    DGVArtikel.Rows[e.RowIndex].DefaultCellStyle = rowStyle;
                                }
                                break;
                            case TVorgangDetailTyp_FixedChoice.ID.Nachlass:
                            case TVorgangDetailTyp_FixedChoice.ID.Zuschlag:
                                if ( DGVArtikel.Rows.SharedRow ( e.RowIndex ).DefaultCellStyle != rowStyle )
                                {
                                    DGVArtikel.Rows[e.RowIndex].DefaultCellStyle = rowStyle;
                                }
                                break;
                            case TVorgangDetailTyp_FixedChoice.ID.Pauschalfaktor_NachlassProzentWert:
                            case TVorgangDetailTyp_FixedChoice.ID.Pauschalfaktor_ZuschlagProzentWert:
                                if ( DGVArtikel.Rows.SharedRow ( e.RowIndex ).DefaultCellStyle != rowStyle )
                                {
                                    DGVArtikel.Rows[e.RowIndex].DefaultCellStyle = rowStyle;
                                }
                                break;
                            // A row whose type is Detail always gets the template style, even when
                            // its group is Detail.
                            case TVorgangDetailTyp_FixedChoice.ID.Detail:
                                if ( DGVArtikel.Rows.SharedRow ( e.RowIndex ).DefaultCellStyle != DGVArtikel.RowTemplate.DefaultCellStyle )
                                {
                                    DGVArtikel.Rows[e.RowIndex].DefaultCellStyle = DGVArtikel.RowTemplate.DefaultCellStyle;
                                }
                                break;
                            case TVorgangDetailTyp_FixedChoice.ID.ZwischensummeKopf:
                                // These cases compare with Equals on the shared row's style. The
                                // cases above compare the style references.
                                if ( !DGVArtikel.Rows.SharedRow ( e.RowIndex ).DefaultCellStyle.Equals ( ZWKCellStyle ) )
                                {
                                    DGVArtikel.Rows[e.RowIndex].DefaultCellStyle = ZWKCellStyle;
                                }
                                break;
                            case TVorgangDetailTyp_FixedChoice.ID.ZwischensummeGruppe:
                                if ( !DGVArtikel.Rows.SharedRow ( e.RowIndex ).DefaultCellStyle.Equals ( ZWGCellStyle ) )
                                {
                                    DGVArtikel.Rows[e.RowIndex].DefaultCellStyle = ZWGCellStyle;
                                }
                                break;
                            case TVorgangDetailTyp_FixedChoice.ID.Seitenwechsel:
                                if ( !DGVArtikel.Rows.SharedRow ( e.RowIndex ).DefaultCellStyle.Equals ( SeitenwechselCellStyle ) )
                                {
                                    DGVArtikel.Rows[e.RowIndex].DefaultCellStyle = SeitenwechselCellStyle;
                                }
                                break;
                            case TVorgangDetailTyp_FixedChoice.ID.Abschlagrechnung:
                            case TVorgangDetailTyp_FixedChoice.ID.Schlussrechnung:
                                if ( !DGVArtikel.Rows.SharedRow ( e.RowIndex ).DefaultCellStyle.Equals ( SchlussrechnungCellStyle ) )
                                {
                                    DGVArtikel.Rows[e.RowIndex].DefaultCellStyle = SchlussrechnungCellStyle;
                                }
                                break;
                        }
                    }
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Runs before a changed Typ cell on an existing row is committed. It finds columns that
        /// become read-only under the new type but were editable under the old one. If any of them
        /// hold data the user would lose, it asks OK/Cancel, and Cancel keeps the old type with the
        /// cell still in edit. It also records in DGVArtikel_TypeChangeCausedContextChange whether
        /// DGVArtikel_CellValidated must apply defaults.
        /// </summary>
        private void DGVArtikel_CellValidating ( object sender, DataGridViewCellValidatingEventArgs e )
        {
            try
            {
                // The new-row placeholder has no bound data row, so it is skipped.
                if ( DGVArtikel.NewRowIndex == e.RowIndex )
                {
                    return;
                }

                DataColumnParseResult dcpResult = new DataColumnParseResult ( DGVArtikel.Columns[e.ColumnIndex].DataPropertyName );

                if ( !string.Equals ( dcpResult.DataColumnName, "Typ" ) )
                {
                    return;
                }

                // This is a direct cast, so an editing control of another type throws
                // InvalidCastException. A null editor means the cell is not being edited, so there
                // is nothing to compare.
                OKChoiceDropDownEditingControl cbEditBox = (OKChoiceDropDownEditingControl)DGVArtikel.EditingControl;
                if ( cbEditBox == null )
                {
                    return;
                }

                // currValue is the committed cell value; newValue is what the dropdown currently
                // shows.
                object currValue = DGVArtikel[e.ColumnIndex, e.RowIndex].Value;
                object newValue = cbEditBox.SelectedValue;

                // With no change, the flag is cleared so DGVArtikel_CellValidated skips its
                // default and clean-up step.
                if ( object.Equals ( currValue, newValue ) )
                {
                    DGVArtikel_TypeChangeCausedContextChange = false;
                    return;
                }

                // A value that is not an int, such as DBNull, is treated as
                // StandardVorgangDetailTyp.
                TVorgangDetailTyp_FixedChoice.ID oldTyp = currValue is int ? (TVorgangDetailTyp_FixedChoice.ID)currValue : StandardVorgangDetailTyp;
                TVorgangDetailTyp_FixedChoice.ID newTyp = newValue is int ? (TVorgangDetailTyp_FixedChoice.ID)newValue : StandardVorgangDetailTyp;

                DGVArtikel_TypeChangeCausedContextChange = DGVArtikel_TypeChangeCausesContextChange ( oldTyp, newTyp );

                string[] oldExtraReadonlyColumns = DGVArtikel_GetExtraReadOnlyColumns ( oldTyp );
                string[] newExtraReadonlyColumns = DGVArtikel_GetExtraReadOnlyColumns ( newTyp );

                // Takes the set difference of the read-only lists. Example: old {A,B} and new
                // {B,C}. B is removed from the old list and C is added, so relevantNewColumns is
                // {C}.
                List<string> relevantNewColumns = new List<string> ( );
                List<string> relevantOldColumns = new List<string> ( oldExtraReadonlyColumns );

                foreach ( string newColumn in newExtraReadonlyColumns )
                {
                    if ( relevantOldColumns.Contains ( newColumn ) )
                    {
                        relevantOldColumns.Remove ( newColumn );
                    }
                    else
                    {
                        relevantNewColumns.Add ( newColumn );
                    }
                }

                // When no column newly becomes read-only, nothing will be cleared and no warning
                // is needed.
                if ( relevantNewColumns.Count <= 0 )
                {
                    return;
                }

                ColumnMappingDictionary columnMap = DataColumnParser.GetMappingDictionary ( DataTableInBindingSourceTools.GetAttachedDataTable ( DGVArtikel.DataSource ) );
                DataRowView focusRow = ( DGVArtikel.DataSource as BindingSource )[e.RowIndex] as DataRowView;
                StringBuilder warningMessage = new StringBuilder ( );

                // Takes the default-row branch only when the first default row's Typ equals the
                // cell's current value. Only then is that row a fair baseline for telling user
                // entries from defaults.
                if ( DGVArtikel_DefaultRows != null && DGVArtikel_DefaultRows.Length > 0 && object.Equals ( DGVArtikel_DefaultRows[0][columnMap[dcpResult.DataColumnName].Ordinal], currValue ) )
                {
                    //there is a current default row with the same type, that means the default and the row have the same values, so we need to warn about the written values
                    foreach ( string removedDataColumn in relevantNewColumns )
                    {
                        if ( columnMap.TryGetValue ( removedDataColumn, out DataColumn realDataColumn ) )
                        {
                            // A column counts as user-entered only when its value differs from the
                            // default row's value at the same ordinal.
                            if ( !object.Equals ( focusRow[realDataColumn.ColumnName], DGVArtikel_DefaultRows[0][realDataColumn.Ordinal] ) )
                            {
                                DataGridViewColumn remvCol = DGVArtikel.Columns[realDataColumn.ColumnName];
                                if ( remvCol != null )
                                {
                                    // FormattedValue is used so the message shows the value as
                                    // displayed, not the raw stored value.
                                    object currCellValue = DGVArtikel.Rows.SharedRow ( e.RowIndex ).Cells[remvCol.Index].FormattedValue;
                                    warningMessage.Append ( removedDataColumn ).Append ( ": " ).Append ( currCellValue ).AppendLine ( );
                                }
                            }
                        }
                    }
                    if ( warningMessage.Length > 0 )
                    {
                        // The inserts at position 0 run in reverse order. The message reads:
                        // heading, a blank line, then one "Column: value" line per entry. Cancel
                        // sets e.Cancel; OK lets the commit go ahead, and the validated handler
                        // then resets the listed columns.
                        e.Cancel = MessageBox.Show ( warningMessage.Insert ( 0, Environment.NewLine ).Insert ( 0, Environment.NewLine ).Insert ( 0, "Folgende Einträge werden durch den geänderten Typ gelöscht:" ).ToString ( ), "Typ Änderung", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk ) == DialogResult.Cancel;
                    }
                    // Returns so the fallback check below does not warn a second time.
                    return;
                }

                //there is no current default row of the same type, so we need to warn about the read values
                foreach ( string removedDataColumn in relevantNewColumns )
                {
                    if ( columnMap.TryGetValue ( removedDataColumn, out DataColumn realDataColumn ) )
                    {
                        // With no matching default row, any non-null value counts as data that
                        // will be lost.
                        if ( !object.Equals ( focusRow[realDataColumn.ColumnName], DBNull.Value ) )
                        {
                            DataGridViewColumn remvCol = DGVArtikel.Columns[realDataColumn.ColumnName];
                            if ( remvCol != null )
                            {
                                object currCellValue = DGVArtikel.Rows.SharedRow ( e.RowIndex ).Cells[remvCol.Index].FormattedValue;
                                warningMessage.Append ( removedDataColumn ).Append ( ": " ).Append ( currCellValue ).AppendLine ( );
                            }
                        }
                    }
                }
                if ( warningMessage.Length > 0 )
                {
                    e.Cancel = MessageBox.Show ( warningMessage.Insert ( 0, Environment.NewLine ).Insert ( 0, Environment.NewLine ).Insert ( 0, "Folgende Einträge werden durch den geänderten Typ gelöscht:" ).ToString ( ), "Typ Änderung", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk ) == DialogResult.Cancel;
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Runs after the Typ cell commits. It resets each extra read-only column of the new type
        /// to DBNull, or to the column's DefaultValue when nulls are not allowed. When the
        /// validating handler flagged a context change, it also fills empty default-needing columns
        /// and nulls the clean-up columns. It then repaints the row if anything was written and
        /// recalculates column styles.
        /// </summary>
        private void DGVArtikel_CellValidated ( object sender, DataGridViewCellEventArgs e )
        {
            try
            {
                if ( DGVArtikel.NewRowIndex == e.RowIndex )
                {
                    return;
                }

                DataColumnParseResult dcpResult = new DataColumnParseResult ( DGVArtikel.Columns[e.ColumnIndex].DataPropertyName );
                if ( !string.Equals ( dcpResult.DataColumnName, "Typ" ) )
                {
                    return;
                }

                OKChoiceDropDownEditingControl cbEditBox = (OKChoiceDropDownEditingControl)DGVArtikel.EditingControl;
                if ( cbEditBox == null )
                {
                    return;
                }

                object typObj = cbEditBox.SelectedValue;

                TVorgangDetailTyp_FixedChoice.ID typ = typObj is int ? (TVorgangDetailTyp_FixedChoice.ID)typObj : StandardVorgangDetailTyp;

                // Returns early when the selected value equals LastCurrentRowType.
                // DGVArtikel_CurrentCellChanged sets that field to null when it is run with a null
                // sender. An early return here also skips ForceColumnStyleCalculation.
                if ( object.Equals ( typObj, LastCurrentRowType ) )
                {
                    return;
                }

                string[] readonlyColumns = DGVArtikel_GetExtraReadOnlyColumns ( typ );

                ColumnMappingDictionary columnMap = DataColumnParser.GetMappingDictionary ( DataTableInBindingSourceTools.GetAttachedDataTable ( DGVArtikel.DataSource ) );
                DataRowView focusRow = ( DGVArtikel.DataSource as BindingSource )[e.RowIndex] as DataRowView;
                bool cellChanged = false;

                foreach ( string readOnlyColumn in readonlyColumns )
                {
                    if ( columnMap.TryGetValue ( readOnlyColumn, out DataColumn realDataColumn ) )
                    {
                        string col = realDataColumn.ColumnName;
                        object val = DBNull.Value;
                        if ( !realDataColumn.AllowDBNull )
                        {
                            val = realDataColumn.DefaultValue;
                        }
                        // A value is written only when it differs, so an unchanged row is not
                        // edited.
                        if ( !focusRow[col].Equals ( val ) )
                        {
                            focusRow[col] = val;
                            cellChanged = true;
                        }
                    }
                }

                // The flag is consumed here, so defaults are applied once per flagged type change.
                if ( DGVArtikel_TypeChangeCausedContextChange )
                {
                    DGVArtikel_TypeChangeCausedContextChange = false;
                    string[] columnsNeedingDefaults = DGVArtikel_GetColumnsNeedingDefaults ( typ );
                    foreach ( string colNeedDef in columnsNeedingDefaults )
                    {
                        if ( columnMap.TryGetValue ( colNeedDef, out DataColumn realDataColumn ) )
                        {
                            string col = realDataColumn.ColumnName;
                            object val = DBNull.Value;
                            if ( !realDataColumn.AllowDBNull )
                            {
                                val = realDataColumn.DefaultValue;
                            }
                            // Only columns still holding the reset value get a default, so values
                            // the user entered are kept.
                            if ( focusRow[col].Equals ( val ) )
                            {
                                // The first default row supplies the value when there is one.
                                // Example: Gruppe is empty and the default row has no group, so
                                // the switch sets TArtikelGruppe_FixedChoice.ID.Standard. If the
                                // default row has a group, that value is copied instead.
                                object defvalue = DGVArtikel_DefaultRows != null && DGVArtikel_DefaultRows.Length > 0 ? DGVArtikel_DefaultRows[0][col] : val;
                                if ( defvalue.Equals ( val ) )
                                {
                                    // Only Gruppe and Berechnungsvorschrift have fixed fallbacks.
                                    // Other columns with no default-row value stay as they are,
                                    // but cellChanged is still set.
                                    switch ( new DataColumnParseResult ( col ).ExtDataColumnName )
                                    {
                                        case "Gruppe":
                                            focusRow[col] = TArtikelGruppe_FixedChoice.ID.Standard;
                                            break;
                                        case "Berechnungsvorschrift":
                                            focusRow[col] = TMengenBerechnungsVorschrift_FixedChoice.ID.Menge_AusPositionen;
                                            break;
                                    }
                                }
                                else
                                {
                                    focusRow[col] = defvalue;
                                }
                                cellChanged = true;
                            }
                        }
                    }
                    string[] columnsToClean = DGVArtikel_GetColumnsToClean ( typ );
                    foreach ( string colToClean in columnsToClean )
                    {
                        if ( columnMap.TryGetValue ( colToClean, out DataColumn realDataColumn ) )
                        {
                            string col = realDataColumn.ColumnName;
                            // Clean-up columns are set to DBNull unless they already hold DBNull.
                            if ( !( focusRow[col] is DBNull ) )
                            {
                                focusRow[col] = DBNull.Value;
                                cellChanged = true;
                            }
                        }
                    }
                }

                if ( cellChanged )
                {
                    // Values written through the DataRowView are repainted at once by invalidating
                    // the row.
                    DGVArtikel.InvalidateRow ( e.RowIndex );

                }
                // This runs even when no cell changed, so read-only states follow the new type.
                ForceColumnStyleCalculation ( );
            }
            finally
            {
            }
        }

        /// <summary>
        /// Running the current-cell handler with a null sender skips its same-row early exit. It
        /// also clears LastCurrentRowType, so styles and read-only states are always recalculated.
        /// </summary>
        public void ForceColumnStyleCalculation ( )
        {
            DGVArtikel_CurrentCellChanged ( null, null );
        }

        /// <summary>
        /// Runs each time the current cell moves. It sets the edit mode, updates the Bezeichnung
        /// text, starts recalculation when the row changes, and applies per-row read-only columns.
        /// </summary>
        private void DGVArtikel_CurrentCellChanged ( object sender, EventArgs e )
        {
            try
            {
                int rowIndex = DGVArtikel.CurrentCellAddress.Y;
                int colIndex = DGVArtikel.CurrentCellAddress.X;

                if ( colIndex >= 0 )
                {
                    // Choice dropdown columns open their editor as soon as the cell is entered,
                    // unless the whole row is selected. Other columns wait for a keystroke or F2.
                    if ( DGVArtikel.Columns[colIndex] is OKChoiceDropDownColumn && !DGVArtikel.CurrentRow.Selected )
                    {
                        DGVArtikel.EditMode = DataGridViewEditMode.EditOnEnter;
                    }
                    else
                    {
                        DGVArtikel.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                    }
                }

                DataColumn bezColum = null;

                if ( Bezeichnung != null )
                {
                    DataTable referenceTable = DataTableInBindingSourceTools.GetAttachedDataTable ( DGVArtikel.DataSource );
                    if ( referenceTable != null )
                    {
                        bezColum = DataColumnParser.FindColumn ( "Bezeichnung", referenceTable );

                        // When the current cell is the description column, live mirroring of the
                        // editor's text into Bezeichnung is hooked up.
                        if ( colIndex != -1 && bezColum != null && string.Equals ( DGVArtikel.Columns[colIndex].DataPropertyName, bezColum.ColumnName ) )
                        {
                            Bezeichnung_RegisterUpdateWhileEditing ( );
                        }
                    }

                    if ( rowIndex == -1 || bezColum == null )
                    {
                        Bezeichnung.Text = string.Empty;
                    }
                    else
                    {
                        try
                        {
                            // The cell is looked up by the data column's name; a missing grid
                            // column throws and the catch clears the text. Cells of a shared row
                            // report RowIndex -1, so the text is updated only for an unshared row.
                            DataGridViewCell dgvc = DGVArtikel.Rows.SharedRow ( rowIndex ).Cells[bezColum.ColumnName];
                            if ( dgvc.RowIndex >= 0 )
                            {
                                Bezeichnung.Text = dgvc.FormattedValue.ToString ( );
                            }
                        }
                        catch
                        {
                            Bezeichnung.Text = string.Empty;
                        }
                    }
                }

                // Grid-raised events for the same row stop here. Calls with a null sender, from
                // ForceColumnStyleCalculation, always go on.
                if ( LastCurrRowIndex == rowIndex && sender != null )
                {
                    return;
                }
                LastCurrRowIndex = rowIndex;
                // Recalculation needs an initialised calculation that reports pending work. It
                // also needs OwnerForm to have a handle, because the form is passed to
                // InvokeCalculateResult.
                if ( Calculation != null && Calculation.IsInitiallized )
                {
                    if ( Calculation.NeedsCalculation )
                    {
                        if ( OwnerForm.IsHandleCreated )
                        {
                            Calculation.InvokeCalculateResult ( OwnerForm );
                        }
                    }
                }
                if ( sender == null )
                {
                    LastCurrentRowType = null;
                }

                // Read-only states are applied last, after LastCurrRowIndex and LastCurrentRowType
                // are updated.
                DGVArtikel_SetColumnReadOnlyForRow ( rowIndex );
            }
            finally
            {
            }
        }

        /// <summary>
        /// Must be paired with DGVArtikel_DeactivateDropSearchWatching. Each call adds the handlers
        /// again, and a handler added twice runs twice.
        /// </summary>
        private void DGVArtikel_ActivateDropSearchWatching ( )
        {
            DGVArtikel.KeyDown += DGVArtikel_SearchKeyDown;
            DGVArtikel.CellMouseClick += DGVArtikel_SearchCellMouseClick;
        }

        /// <summary>
        /// A click opens a drop search only on the current row and only inside the square hot zone
        /// at the cell's right edge.
        /// </summary>
        private void DGVArtikel_SearchCellMouseClick ( object sender, DataGridViewCellMouseEventArgs e )
        {
            if (e.ColumnIndex == -1)
                return;

            if ( e.RowIndex == DGVArtikel.CurrentCellAddress.Y )
            {
                IColumnSearchDropDownHandling hcol = DGVArtikel.Columns[e.ColumnIndex] as IColumnSearchDropDownHandling;
                if (hcol != null && hcol.IsDropDownSearch && hcol.SearchTrigger != null)
                {
                    Rectangle cellRect = DGVArtikel.GetCellDisplayRectangle ( e.ColumnIndex, e.RowIndex, false );
                    // The zone's side is min(height, width, 20), aligned right and as tall as the
                    // cell. e.Location is relative to the cell. Example: a 100x22 cell gives side
                    // 20, so the zone is x 80 to 100 over the full height.
                    Rectangle containRect = new Rectangle ( cellRect.Width - Math.Min ( cellRect.Height, Math.Min ( cellRect.Width, 20 ) ), 0, Math.Min ( cellRect.Height, Math.Min ( cellRect.Width, 20 ) ), cellRect.Height );
                    if (containRect.Contains ( e.Location))
                    {
                        // When another column of the current row was clicked, it becomes the
                        // current cell first. Setting CurrentCell can throw when the grid refuses
                        // to leave the old cell.
                        if ( DGVArtikel.CurrentCellAddress.X != e.ColumnIndex )
                        {
                            try
                            {
                                DGVArtikel.CurrentCell = DGVArtikel[e.ColumnIndex, e.RowIndex];
                            }
                            catch
                            {//maybe another error handler was wrappend around the DGVArtikel
                                return;
                            }
                        }
                        if ( !DGVArtikel.CurrentCell.IsInEditMode )
                        {
                            // Editing starts with all text selected before the search is
                            // triggered.
                            DGVArtikel.BeginEdit ( true );
                        }
                        // No search is started while one is already running, which avoids
                        // duplicates.
                        if ( !hcol.SearchTrigger.Searching )
                        {
                            hcol.SearchTrigger.TryTriggerSearch ( );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Alt+Down on a drop-search column starts editing and triggers its search. The key is
        /// swallowed only when a search actually started; otherwise the grid's normal Alt+Down
        /// handling still runs.
        /// </summary>
        private void DGVArtikel_SearchKeyDown ( object sender, KeyEventArgs e )
        {
            // Returns only when both coordinates are negative, which is the no-current-cell state.
            if ( DGVArtikel.CurrentCellAddress.X < 0 && DGVArtikel.CurrentCellAddress.Y < 0 )
            {
                return;
            }

            IColumnSearchDropDownHandling hcol = DGVArtikel.Columns[DGVArtikel.CurrentCellAddress.X] as IColumnSearchDropDownHandling;

            if ( hcol != null && hcol.IsDropDownSearch && hcol.SearchTrigger != null )
            {
                if ( e.KeyData == ( Keys.Alt | Keys.Down ) )
                {
                    if ( !DGVArtikel.CurrentCell.IsInEditMode )
                    {
                        DGVArtikel.BeginEdit ( true );
                    }
                    if ( !hcol.SearchTrigger.Searching )
                    {
                        if ( hcol.SearchTrigger.TryTriggerSearch ( ) )
                        {
                            e.Handled = true;
                            e.SuppressKeyPress = true;
                        }
                    }
                }
            }
        }

        private void DGVArtikel_DeactivateDropSearchWatching ( )
        {
            DGVArtikel.KeyDown -= DGVArtikel_SearchKeyDown;
            DGVArtikel.CellMouseClick -= DGVArtikel_SearchCellMouseClick;
        }

        /// <summary>
        /// If an editor is already showing, it is stored and its text changes are followed until
        /// DGVArtikel_CellValidated. Otherwise this waits for the next EditingControlShowing, and a
        /// CellLeave cancels the wait. Each handler removes itself, so one registration covers one
        /// edit.
        /// </summary>
        private void Bezeichnung_RegisterUpdateWhileEditing ( )
        {
            if ( DGVArtikel.EditingControl != null )
            {
                BezeichnungEditingControl = DGVArtikel.EditingControl;
                DGVArtikel.CellValidated += BezeichnungDGVArtikel_CellValidated;
                DGVArtikel.EditingControl.TextChanged += BezeichnungEditingControl_TextChanged;
            }
            else
            {
                DGVArtikel.EditingControlShowing += BezeichnungDGVArtikel_EditingControlShowing;
                DGVArtikel.CellLeave += BezeichnungDGVArtikel_CellLeave;
            }
        }

        private void BezeichnungDGVArtikel_CellLeave ( object sender, DataGridViewCellEventArgs e )
        {
            // The cell was left without an editor appearing, so both pending handlers are removed.
            DGVArtikel.CellLeave -= BezeichnungDGVArtikel_CellLeave;
            DGVArtikel.EditingControlShowing -= BezeichnungDGVArtikel_EditingControlShowing;
        }

        private void BezeichnungDGVArtikel_EditingControlShowing ( object sender, DataGridViewEditingControlShowingEventArgs e )
        {
            // The pending handlers are removed before registering again. The editor now exists, so
            // the first branch of the register method runs.
            DGVArtikel.CellLeave -= BezeichnungDGVArtikel_CellLeave;
            DGVArtikel.EditingControlShowing -= BezeichnungDGVArtikel_EditingControlShowing;

            Bezeichnung_RegisterUpdateWhileEditing ( );
        }

        /// <summary>
        /// After the edit commits, text mirroring is detached and Bezeichnung is set to the
        /// committed value. A non-string value becomes null through the as cast. The handler then
        /// unsubscribes itself.
        /// </summary>
        private void BezeichnungDGVArtikel_CellValidated ( object sender, DataGridViewCellEventArgs e )
        {
            if ( BezeichnungEditingControl != null )
            {
                BezeichnungEditingControl.TextChanged -= BezeichnungEditingControl_TextChanged;
                BezeichnungEditingControl = null;
                Bezeichnung.Text = DGVArtikel.Rows.SharedRow ( e.RowIndex ).Cells[e.ColumnIndex].Value as string;
            }
            DGVArtikel.CellValidated -= BezeichnungDGVArtikel_CellValidated;
        }
    }
}
