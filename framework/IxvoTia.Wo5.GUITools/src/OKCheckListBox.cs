/*
 * Extends a Krypton checked list box so that its check marks mirror rows of a second table: an
 * item is checked when ResultDataSource holds a row whose CommonMember value equals the item's.
 * The items come from DataSource. A BindingSource whose type is named BusinessClassCollection is
 * wrapped in a private DataView and BindingSource, so a user Filter can be ANDed with the
 * collection's own filter; other sources bind directly. Checking an item inserts or undeletes a
 * result row, and unchecking deletes it. Changes to the shown list, to the filter, or a reset of
 * the result source re-derive every check state from the result table. If no DataSource is set,
 * one may be built from the parent table of a relation on the result table.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.Constants;

namespace IxvoTia.Wo5.GUITools
{
    public partial class OKCheckListBox : KryptonCheckedListBox
    {
        /// <summary>
        /// Colour style whose Focus colour becomes the active background on enter; while it is null
        /// and the control is enabled, entering leaves the background unchanged.
        /// </summary>
        private PluginColorStyle _PCS = null;
        [Category("KIT.Appearance"), Description("Provides PluginColorStyle ")]
        public PluginColorStyle PCS
        {
            get
            {
                return _PCS;
            }
            set
            {
                _PCS = value;
            }
        }

        public OKCheckListBox() : base()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Set only while a source of the BusinessClassCollection type is attached; the DataSource
        /// getter returns it in preference to the inner list's source.
        /// </summary>
        private BindingSource BusinessClassCollection = null;
        /// <summary>
        /// Row filter copied from the attached collection. Filter combines it with the user filter
        /// as (BaseFilter)AND(user filter), and an empty value is replaced by the text True so the
        /// combined expression still parses.
        /// </summary>
        private string BaseFilter;

        /// <summary>
        /// Unhooks the filter source and disposes its DataView only when that view sits on the
        /// collection's own table, which is the view built in AttachBusinessClassCollection; the
        /// private filter BindingSource itself is kept for the next attach.
        /// </summary>
        private void RemoveBusinessClassCollection()
        {
            if (this.BusinessClassCollection != null)
            {
                if (FilterBindingSource != null)
                {
                    FilterBindingSource.ListChanged -= FilteredBindingSource_ListChanged;
                    DataView atvV = FilterBindingSource.DataSource as DataView;
                    if (atvV != null)
                    {
                        if (object.ReferenceEquals(atvV.Table, BusinessClassCollection.GetAttachedDataTable()))
                        {
                            atvV.Dispose();
                            FilterBindingSource.DataSource = null;
                        }
                    }
                }
            }
            this.BusinessClassCollection = null;
        }

        private BindingSource _FilterBindingSource;
        /// <summary>
        /// Holds the user filter so it can be applied again when another collection is attached
        /// later.
        /// </summary>
        private string _Filter = null;
        private void AttachBusinessClassCollection(BindingSource value)
        {
            if (!object.ReferenceEquals(value, BusinessClassCollection))
            {
                RemoveBusinessClassCollection();

                // Must be assigned before FilterBindingSource is read below, because that getter
                // creates the private BindingSource only while a collection is attached.
                this.BusinessClassCollection = value;
                // A separate DataView lets the user filter narrow the list without altering the
                // collection's own Filter. Example: collection filter Active=1 and user filter
                // Code>5 give (Active=1)AND(Code>5).
                DataView atvV = new DataView(value.GetAttachedDataTable());
                this.BaseFilter = atvV.RowFilter = value.Filter;

                FilterBindingSource.DataSource = atvV;
                if (!string.IsNullOrEmpty(this._Filter))
                {
                    if (string.IsNullOrEmpty(BaseFilter))
                        BaseFilter = bool.TrueString;
                    this.FilterBindingSource.Filter = string.Format("({0})AND({1})", BaseFilter, this._Filter);
                }
                this.ListBox.DataSource = FilterBindingSource;

                // From here on, any change to the filtered list, such as a new filter, recomputes
                // all check states.
                FilterBindingSource.ListChanged += FilteredBindingSource_ListChanged;
            }
        }

        /// <summary>
        /// Gets the BindingSource for CheckedListBox.Items.
        /// FilterBindingSource will be set to Property DataSource if it is a BindingSource.
        /// Otherwise FilterBindingSource will be set to a new instance.
        /// </summary>
        private BindingSource FilterBindingSource
        {
            // Without a collection, the bound DataSource is reused only if it is a BindingSource
            // with an attached DataView. A null result makes the Filter getter fall back to the
            // stored _Filter alone.
            get
            {
                if (BusinessClassCollection == null)
                {
                    //not using both DataSources
                    BindingSource filterBS = this.DataSource as BindingSource;
                    if (filterBS == null)
                        return null;

                    if (null == filterBS.GetAttachedDataView()) //case of invalid data source
                        return null;

                    return filterBS;
                }

                // Created on first use while a collection is attached; the same instance serves
                // every later attach.
                if (null == _FilterBindingSource)
                {
                    _FilterBindingSource = new BindingSource();

                }

                return _FilterBindingSource;
            }
        }
        [Category("KIT.Data")]
        public object DataSource
        {
            get
            {
                if (this.BusinessClassCollection != null)
                    return this.BusinessClassCollection;
                return this.ListBox.DataSource;
            }
            // Null detaches whichever source is active. A BindingSource whose runtime type name is
            // BusinessClassCollection goes through the filtered wrapper. Anything else, including
            // a plain BindingSource, is bound straight to the inner list after any collection is
            // detached.
            set
            {
                if (value == null)
                {
                    if (this.BusinessClassCollection != null)
                        RemoveBusinessClassCollection();
                    else
                        this.ListBox.DataSource = null;
                }
                else if (value is BindingSource && value.GetType().Name == "BusinessClassCollection")
                {
                    AttachBusinessClassCollection((BindingSource)value);
                }
                else
                {
                    RemoveBusinessClassCollection();
                    this.ListBox.DataSource = value;
                }
            }
        }

        [Category("KIT.Data")]
        public string DisplayMember
        {
            get
            {
                return this.ListBox.DisplayMember;
            }
            set
            {
                if (!object.Equals(this.ListBox.DisplayMember, value))
                {
                    this.ListBox.DisplayMember = value;

                    // The sort goes to whatever DataSource returns, which is the attached
                    // collection or a directly bound BindingSource, so the items are ordered by
                    // the column they display.
                    if (_DoSortingByDisplayMember && !string.IsNullOrEmpty(value) && this.DataSource is System.Windows.Forms.BindingSource)
                        ((BindingSource)this.DataSource).Sort = value;
                }
            }
        }

        /// <summary>
        /// A change in the shown list can move rows to new indexes, so every check state is
        /// recomputed.
        /// </summary>
        private void FilteredBindingSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            ApplyResultDataSourceToCheckedStates();
        }
        /// <summary>
        /// Only a Reset of the result list triggers a full recompute; single-row additions and
        /// deletions, such as those made by ApplyToResultDataSource, are ignored.
        /// </summary>
        private void ResultDataSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (ListChangedType.Reset == e.ListChangedType)
            {
                ApplyResultDataSourceToCheckedStates();
            }
        }

        private bool _DoSortingByDisplayMember = true;
        [Category("KIT.Behavior"), DefaultValue(true)]
        public bool DoSortingByDisplayMember
        {
            get
            {
                return _DoSortingByDisplayMember;
            }
            set
            {
                _DoSortingByDisplayMember = value;
            }
        }

        [Category("KIT.Data")]
        public string Filter
        {
            // Returns only the user part of the combined filter by stripping the (BaseFilter)AND(
            // prefix and the last character. Example: (Active=1)AND(Code>5) with BaseFilter
            // Active=1 gives Code>5. A filter without that prefix is returned unchanged.
            get
            {
                if (FilterBindingSource != null)
                {
                    string filter = FilterBindingSource.Filter;
                    if (filter != null)
                    {
                        string DataSourceFilter = string.Format("({0})AND(", this.BaseFilter);
                        if (filter.StartsWith(DataSourceFilter))
                        {
                            filter = filter.Substring(0, filter.Length - 1).Substring(DataSourceFilter.Length);
                        }
                    }
                    return filter;
                }
                else
                {
                    return this._Filter;
                }
            }
            // _Filter keeps the value as given, while an empty value enters the expression as
            // True. Example: an empty filter with BaseFilter Active=1 gives (Active=1)AND(True).
            // Check states are recomputed even when there is no filter source.
            set
            {
                if (value != this.Filter)
                {
                    this._Filter = value;
                    if (FilterBindingSource != null)
                    {
                        if (string.IsNullOrEmpty(value))
                            value = bool.TrueString;
                        if (string.IsNullOrEmpty(BaseFilter))
                            BaseFilter = bool.TrueString;

                        FilterBindingSource.Filter = string.Format("({0})AND({1})", BaseFilter, value);
                    }
                    ApplyResultDataSourceToCheckedStates();
                }
            }
        }

        private object _ResultDataSource = null;
        [Category("KIT.Data"), Description("BindingSource for the DataTable to hold only Rows for Checked Values. Rows are created by trying to match the Filters of BindingSource and DataView and then copying the CommonMember.")]
        public object ResultDataSource
        {
            get
            {
                return _ResultDataSource;
            }
            set
            {
                // Only a BindingSource or null is accepted. The ListChanged handler moves from the
                // old source to the new one. EnsureDataSource runs before the recompute so that an
                // implicit item list exists first.
                if (value != this.ResultDataSource)
                {
                    if ((value != null) && !(value is System.Windows.Forms.BindingSource))
                        throw new ArgumentException("Needs to be a BindingSource!");
                    if (this.ResultDataSource is System.Windows.Forms.BindingSource)
                        ((BindingSource)this.ResultDataSource).ListChanged -= new ListChangedEventHandler(this.ResultDataSource_ListChanged);

                    _ResultDataSource = value;
                    EnsureDataSource();
                    ApplyResultDataSourceToCheckedStates();

                    if (value is System.Windows.Forms.BindingSource)
                        ((BindingSource)value).ListChanged += new ListChangedEventHandler(this.ResultDataSource_ListChanged);
                }
            }
        }

        private string _CommonMember;
        [Category("KIT.Data"), Description("Member to be copied from DataSource-Row to ResultDataSource to indicate the checked state.")]
        public string CommonMember
        {
            get
            {
                return _CommonMember;
            }
            set
            {
                // Names a column expected in both the item table and the result table. A change
                // may create the implicit item list and re-derives every check state.
                if (value != this.CommonMember)
                {
                    this._CommonMember = value;
                    EnsureDataSource();
                    ApplyResultDataSourceToCheckedStates();
                }
            }
        }

        /// <summary>
        /// if <see cref="DataSource"/> is not set and  <see cref="ResultDataSource"/> and <see cref="CommonMember"/> are set 
        /// an implicit DataSource is created.
        /// </summary>
        /// <remarks>
        /// This assumes that the ResultDataSource is a BindingSource of a parent-Relation where
        /// the parent is the source of the data and the child-records holds the members that 
        /// should be used afterwards
        /// </remarks>
        private void EnsureDataSource()
        {
            if (this.DataSource != null)
                return;
            if (null == this._ResultDataSource)
                return;
            if (null == this._CommonMember)
                return;
            DataTable attachedDataTable = ((BindingSource)_ResultDataSource).GetAttachedDataTable();
            DataColumn column = attachedDataTable.Columns[this.CommonMember];
            if (null == column)
                return;

            // Uses the first parent relation whose first child column is the CommonMember column
            // and whose first parent column has the same name. Example: a result column TagId
            // related to Tags.TagId binds the list to the Tags table.
            foreach (DataRelation relation in attachedDataTable.ParentRelations)
            {
                if (object.ReferenceEquals(relation.ChildColumns[0], column) &&
                    this.CommonMember == relation.ParentColumns[0].ColumnName)
                {
                    BindingSource bs = new BindingSource(relation.ParentTable, null);
                    if (!string.IsNullOrEmpty(this.DisplayMember) && _DoSortingByDisplayMember)
                        bs.Sort = this.DisplayMember;
                    // Bound to the inner list directly, so DataSource now returns this
                    // BindingSource and no collection wrapper is involved.
                    this.ListBox.DataSource = bs;
                    return;
                }
            }
        }

        /// <summary>
        /// The base handler runs first, then the new check state is written into the result table.
        /// </summary>
        protected override void OnItemCheck(ItemCheckEventArgs e)
        {
            base.OnItemCheck(e);
            ApplyToResultDataSource(e);
        }

        /// <summary>
        /// Returns false without changes unless both sources are BindingSources and CommonMember
        /// names a column in both tables. The Filters returned with the result table are ANDed into
        /// the lookup and passed to ApplyFiltersToRow for new rows.
        /// </summary>
        private bool ApplyToResultDataSource(ItemCheckEventArgs e)
        {
            if (!(this.DataSource is System.Windows.Forms.BindingSource))
                return false;
            if (!(this.ResultDataSource is System.Windows.Forms.BindingSource))
                return false;
            if (string.IsNullOrEmpty(this.CommonMember))
                return false;
            if (!((BindingSource)this.DataSource).GetAttachedDataTable().Columns.Contains(this.CommonMember))
                return false;
            string[] Filters;
            DataTable ResultTable = ((BindingSource)this.ResultDataSource).GetAttachedDataTable(out Filters);
            if (!ResultTable.Columns.Contains(this.CommonMember))
                return false;

            // e.Index is taken as the row position in the list the ListBox shows.
            object Key = ((BindingSource)this.ListBox.DataSource).GetDataRow(e.Index)[this.CommonMember];
            string select = CreateResultSelect(Filters, this.CommonMember, Key);

            // A deleted matching row is preferred over an insert, so checking an item again before
            // changes are accepted restores the earlier row instead of adding a second one.
            if (e.NewValue == CheckState.Checked)
            {
                //Check if a Row has already been deleted, if so re-use this row.
                DataRow[] rows = ResultTable.Select(select, null, DataViewRowState.Deleted);
                if (rows.Length == 0)
                {
                    //Check if Result-Row already exists. No need to insert another row.
                    rows = ResultTable.Select(select, null, DataViewRowState.CurrentRows);
                    if (rows.Length == 0)
                    {
                        DataRow newRow = ResultTable.NewRow();
                        newRow.ApplyFiltersToRow(Filters);
                        newRow[this.CommonMember] = Key;
                        ResultTable.Rows.Add(newRow);
                    }
                }
                else
                {
                    //undelete an existing row
                    foreach (DataRow r in rows)
                        r.RejectChanges();
                }
            }
            else
            {
                // Any new state other than Checked, Indeterminate included, deletes every current
                // matching row; rows that were only added are removed outright by Delete.
                foreach (DataRow row in ResultTable.Select(select, null, DataViewRowState.CurrentRows))
                    row.Delete();
            }

            return true;
        }

        private string CreateResultSelect(string[] Filters, string Field, object Key)
        {
            StringBuilder select = new StringBuilder();
            // The field is bracketed so column names with spaces remain valid; DateTime keys use
            // the # delimiters of DataColumn expressions.
            select.Append("([").Append(Field).Append("]=");
            string textKey = Key as string;
            // String keys are quoted with single quotes doubled; Guid and DateTime keys are quoted,
            // and other keys are written in invariant text form. Key 7 with filter "Id=3" gives "([Code]=7) AND (Id=3)".
            if (textKey != null)
                select.Append('\'').Append(textKey.Replace("'", "''")).Append('\'');
            else if (Key is Guid)
                select.Append('\'').Append(Key).Append('\'');
            else if (Key is DateTime)
                select.Append('#').Append(((DateTime)Key).ToString("yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture)).Append('#');
            else
                select.Append(Convert.ToString(Key, CultureInfo.InvariantCulture));
            select.Append(')');
            // Each result filter adds an AND clause, so only rows inside the result source's
            // filtered scope match.
            foreach (string filter in Filters)
                select.Append(" AND (").Append(filter).Append(')');
            return select.ToString();
        }

        /// <summary>
        /// Walks the shown rows in order and checks each item when a current result row carries its
        /// key. Returns false under the same conditions as ApplyToResultDataSource.
        /// </summary>
        private bool ApplyResultDataSourceToCheckedStates()
        {
            if (!(this.DataSource is System.Windows.Forms.BindingSource))
                return false;
            if (!(this.ResultDataSource is System.Windows.Forms.BindingSource))
                return false;
            if (string.IsNullOrEmpty(this.CommonMember))
                return false;
            if (!((BindingSource)this.DataSource).GetAttachedDataTable().Columns.Contains(this.CommonMember))
                return false;
            string[] Filters;
            DataTable ResultTable = ((BindingSource)this.ResultDataSource).GetAttachedDataTable(out Filters);
            if (!ResultTable.Columns.Contains(this.CommonMember))
                return false;

            BindingSource DataSource = ((BindingSource)this.ListBox.DataSource);
            for (int DataSourceIndex = 0; DataSourceIndex < DataSource.Count; DataSourceIndex++)
            {
                DataRow drv = DataSource.GetDataRow(DataSourceIndex);
                // Stops at the first index without a DataRow, leaving the items after it
                // unchanged.
                if (null == drv)
                    break;
                object Key = drv[this.CommonMember];
                // Items with a null or DBNull key keep their current check state.
                if ((Key is DBNull) || (null == Key))
                    continue;
                string select = CreateResultSelect(Filters, this.CommonMember, Key);
                DataRow[] result = ResultTable.Select(select, null, DataViewRowState.CurrentRows);
                // If this raises ItemCheck, the write-back finds the result table already
                // matching: a current row for a checked item, and nothing to delete for an
                // unchecked one.
                this.SetItemChecked(DataSourceIndex, result.Length != 0);
            }

            return true;
        }

        /// <summary>
        /// While disabled, entering shows the info background; otherwise the PluginColorStyle focus
        /// colour is used when a style is set.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            if (!this.Enabled)
                this.StateActive.Back.Color1 = Wo5Colors.InfoBackColor;
            else if (this._PCS != null)
                this.StateActive.Back.Color1 = this._PCS.Focus;

            base.OnEnter(e);
        }

        /// <summary>
        /// Leaving restores the common background colour, or the info colour while disabled.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            if (!this.Enabled)
                this.StateActive.Back.Color1 = Wo5Colors.InfoBackColor;
            else
                this.StateActive.Back.Color1 = this.StateCommon.Back.Color1;

            base.OnLeave(e);
        }

        /// <summary>
        /// Unhooks each event handler this control added. A directly bound filter source is
        /// unhooked but not disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (BusinessClassCollection != null)
                {
                    RemoveBusinessClassCollection();
                }
                else if(_FilterBindingSource!=null)
                    _FilterBindingSource.ListChanged -= FilteredBindingSource_ListChanged;

                if (_ResultDataSource is IBindingList)
                {
                    ((IBindingList)_ResultDataSource).ListChanged -= ResultDataSource_ListChanged;
                    this.ListBox.DataSource = null;//break the strong reference to the list.
                }

                if (components != null)
                    components.Dispose();

                this._PCS = null;
            }
            base.Dispose(disposing);
        }
    }
}
