/*
 * Extends the combo-box column so a grid bound through a BindingSource can sort by the displayed
 * text of a lookup value instead of by its stored key. When the column joins a grid,
 * OnDataGridViewChanged calls CreateSortHelperColumn. That method finds the data relation from the
 * grid's table to the table behind the column's own DataSource, then adds a string expression
 * column that reads a fixed column of the parent row. HasSortHelperColumn checks that the
 * remembered helper still belongs to the grid's current table, so rebinding to another table leads
 * to a new helper. The edit-button flag lives on the cell template, and Clone carries
 * PersistedValueHandling over.
 */
using System;
using System.Data;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using static IxvoTia.OfficeKit.Shared.DataColumnParser;

namespace IxvoTia.Wo5.GUITools {
    public sealed class OKChoiceDropDownColumn : DataGridViewComboBoxColumn {
		
        /// <summary>
        /// Helper column added to the grid's data table. It stays null until one is made, and is
        /// set to null when no relation or no grid-visible parse result is found.
        /// </summary>
        private DataColumn _SortHelperColumn = null;
        /// <summary>
        /// Cached parse of DataPropertyName, rebuilt in CreateSortHelperColumn only when its
        /// DataColumn no longer matches the property name.
        /// </summary>
        private DataColumnParseResult pres;
        private bool _PersistedValueHandling = true;

        public OKChoiceDropDownColumn()
            : base() {

            // The grid clones every cell of this column from this template, so the drop-down cell
            // type and its ShowEditButton flag come from here.
            CellTemplate = new OKChoiceDropDownCell();

            this.FlatStyle = FlatStyle.Flat;
        }

        // exchange this when the datagridview changes
        protected override void OnDataGridViewChanged() {
            base.OnDataGridViewChanged();

            // Runs when the column is added to or removed from a grid, and does nothing when there
            // is no grid. A BindingSource data source gets a helper column; any other source sorts
            // directly on the cell values.
            if (this.DataGridView!=null) {
                if (this.DataGridView.DataSource is BindingSource) {
                    CreateSortHelperColumn();
                }
                else {
                    // don't need a SortHelper
                    SortMode = DataGridViewColumnSortMode.Automatic;
                }
            }
        }

        public Boolean ShowEditButton{
            get{
                // The value is read from the template, so it is false when the template was
                // replaced by another cell type. In that case the setter does nothing.
                if (! (CellTemplate is OKChoiceDropDownCell )){
                    return false;
                }
                return ((OKChoiceDropDownCell)CellTemplate).ShowEditButton;
            }
            set {
                if (CellTemplate is OKChoiceDropDownCell) {
                    ((OKChoiceDropDownCell)CellTemplate).ShowEditButton = value;
                }
            }
        }


        public Boolean PersistedValueHandling {
            get {
                return _PersistedValueHandling;
            }
            set {
                _PersistedValueHandling = value;
            }
        }

        /// <summary>
        /// A column mode other than NotSet, including None, is returned unchanged. Only NotSet falls
        /// back to the grid's AutoSizeColumnsMode, which maps one to one onto the column enum.
        /// </summary>
        internal DataGridViewAutoSizeColumnMode GetInheritedAutoSizeMode(DataGridView dataGridView) {

            if (dataGridView == null || AutoSizeMode != DataGridViewAutoSizeColumnMode.NotSet) {
                return AutoSizeMode;
            }
            switch (dataGridView.AutoSizeColumnsMode) {
                case DataGridViewAutoSizeColumnsMode.ColumnHeader:
                    return DataGridViewAutoSizeColumnMode.ColumnHeader;
                case DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader:
                    return DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
                case DataGridViewAutoSizeColumnsMode.AllCells:
                    return DataGridViewAutoSizeColumnMode.AllCells;
                case DataGridViewAutoSizeColumnsMode.DisplayedCellsExceptHeader:
                    return DataGridViewAutoSizeColumnMode.DisplayedCellsExceptHeader;
                case DataGridViewAutoSizeColumnsMode.DisplayedCells:
                    return DataGridViewAutoSizeColumnMode.DisplayedCells;
                case DataGridViewAutoSizeColumnsMode.Fill:
                    return DataGridViewAutoSizeColumnMode.Fill;
                case DataGridViewAutoSizeColumnsMode.None:
                default:
                    return DataGridViewAutoSizeColumnMode.None;
            }
        }

        /// <summary>
        /// The base clone copies the standard combo settings, and only PersistedValueHandling is
        /// added here. The clone starts without a helper column or cached parse and gets them
        /// through OnDataGridViewChanged when it is added to a grid bound through a BindingSource.
        /// </summary>
        public override Object Clone() {
            Object target = base.Clone();

            if (target is OKChoiceDropDownColumn) {
                ((OKChoiceDropDownColumn)target)._PersistedValueHandling = this._PersistedValueHandling;
            }

            return target;
        }

        public Boolean HasSortHelperColumn {
            get {
                // True only while the helper exists, still sits in a table, and that table is the
                // one attached to the grid's current BindingSource. After the grid is rebound to
                // another table this turns false, and CreateSortHelperColumn builds a new helper.
                return _SortHelperColumn != null
                        && _SortHelperColumn.Table != null
                        && this.DataGridView != null
                        && this.DataGridView.DataSource is BindingSource
                        && _SortHelperColumn.Table == ((BindingSource)this.DataGridView.DataSource).GetAttachedDataTable();
            }
        }
        public DataColumn SortHelperColumn {
            get {
                return _SortHelperColumn;
            }
            set{
                _SortHelperColumn = value;
            }
        }

        /// <summary>
        /// Returns false only when there is no grid or the grid's source is not a BindingSource. In
        /// every other case it returns true, even when no helper could be made, and
        /// SortHelperColumn is then set to null.
        /// </summary>
        public Boolean CreateSortHelperColumn() {
            if (this.DataGridView == null || !(this.DataGridView.DataSource is BindingSource)) {
                return false;
            }
            if (HasSortHelperColumn) {
                return true;
            }

            DataColumn helperColumn = null;

            DataTable table = ((BindingSource)this.DataGridView.DataSource).GetAttachedDataTable();
            // The lookup table comes from the column's own DataSource and has to be the parent
            // side of a relation on the grid's table.
            DataTable parentTable = ((BindingSource)this.DataSource).GetAttachedDataTable();
            DataRelation relation = null;

            // The first parent relation that points at the lookup table is used; without one, no
            // helper is built.
            foreach (DataRelation r in table.ParentRelations) {
                if (r.ParentTable == parentTable) {
                    relation = r;
                    break;
                }
            }

            if (relation != null) {
                #region calculate resulting column

                if (pres == null || pres.DataColumn != DataPropertyName) {
                    pres = new DataColumnParseResult(DataPropertyName);
                }

                if (pres.IsGridVisible) {
                    // The helper is named after the parsed column plus " (Text)" and is flagged as
                    // a hidden grid column. It inherits the filter and search-bar visibility of
                    // the source column, so it can back sorting and filtering without showing as a
                    // column of its own.
                    DataColumnParseResult res = new DataColumnParseResult(pres.DataColumnName + " (Text)") {
                        HasPrefix = true,
                        IsGridColumn = true,
                        IsGridVisible = false,
                        IsFilterVisible = pres.IsFilterVisible,
                        IsSearchBarVisible = pres.IsSearchBarVisible
                    };
                    string dispColumnName = res.DataColumn;

                    #endregion

                    // An existing column of that name, for example from an earlier binding of the
                    // same table, is reused instead of being added twice.
                    helperColumn = table.Columns[dispColumnName];

                    if (helperColumn == null) {

                        // string.Format("parent(relationname).column") - use the relation name of parent records you want to add here

                        helperColumn = new DataColumn(dispColumnName, typeof(string), String.Format("parent({0}).[Bezeichnung]", relation.RelationName));

                        // Adding a column raises list-changed notifications. An OKBindingSource
                        // suspends them during the add and resumes them in finally, so an
                        // exception from Add does not leave them switched off.
                        if (this.DataGridView.DataSource is OKBindingSource ) {
                            ((OKBindingSource)this.DataGridView.DataSource).SuspendListChangedEvents();
                            try {
                                table.Columns.Add(helperColumn);
                            }
                            finally {
                                ((OKBindingSource)this.DataGridView.DataSource).ResumeListChangedEvents();
                            }
                        }
                        else {
                            table.Columns.Add(helperColumn);
                        }
                    }

                    // Automatic sorting is switched on only once a helper exists.
                    SortMode = DataGridViewColumnSortMode.Automatic;
                }
            }

            SortHelperColumn = helperColumn;
            return true;
        }
  
    }

}
