/*
 * Hosts the read-only combined-text cells and keeps their text current. When the column joins a
 * grid, it marks the rows for refresh and hooks the grid's CellValueChanged and
 * DataBindingComplete events, unhooking them from any previous grid. An edit in another column
 * refreshes that row, and binding changes refresh the current row or all rows. These refreshes
 * pass GridSource as true, which data-bound columns skip because their text depends only on
 * SourceTable and their own key. CombiningFormat, SourceTable and MaxInputLength are kept on the
 * cell template, which must be an OKCombinedViewCell.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace IxvoTia.Wo5.GUITools {
	public sealed class OKCombinedViewColumn : DataGridViewColumn {

        /// <summary>
        /// Grid the handlers are attached to. It is kept so they can be detached from the previous
        /// grid after DataGridView already points to the new one.
        /// </summary>
        private DataGridView actualDataGridView = null;

        public OKCombinedViewColumn()
            : base(new OKCombinedViewCell()) {

            SortMode = DataGridViewColumnSortMode.Automatic;
            // Right alignment set on the template style is copied into each new cell.
            TextBoxCellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
		}
        public OKCombinedViewColumn(String HeaderText, String CombiningFormat)
            : this() {

                this.HeaderText = HeaderText;

                // A null or empty format keeps the cell's default.
                if (!String.IsNullOrEmpty( CombiningFormat)) {
                    this.CombiningFormat = CombiningFormat;
                }
        } 

        protected override void OnDataGridViewChanged() {
            if (actualDataGridView != null) {
                actualDataGridView.CellValueChanged -= actualDataGridView_CellValueChanged;
                actualDataGridView.DataBindingComplete -= actualDataGridView_DataBindingComplete;
            }

            actualDataGridView = this.DataGridView;

            base.OnDataGridViewChanged();

            if (actualDataGridView != null) {
                RefreshAllRows( true);

                // Removing before adding keeps a single subscription even if this runs twice for
                // the same grid.
                actualDataGridView.CellValueChanged -= actualDataGridView_CellValueChanged;
                actualDataGridView.CellValueChanged += actualDataGridView_CellValueChanged;
                actualDataGridView.DataBindingComplete -= actualDataGridView_DataBindingComplete;
                actualDataGridView.DataBindingComplete += actualDataGridView_DataBindingComplete;
            }
        }

        void actualDataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e) {
            // Added or changed items refresh only the current row. Schema changes, deletions and
            // moves refresh every row, and other change kinds do nothing.
            switch (e.ListChangedType) {
                case ListChangedType.ItemAdded:
                case ListChangedType.ItemChanged: 
                    if (this.DataGridView.CurrentRow != null) {
                        RefreshRow(this.DataGridView.CurrentRow, true);
                    }
                    break;
                case ListChangedType.PropertyDescriptorAdded:
                case ListChangedType.PropertyDescriptorDeleted:
                case ListChangedType.PropertyDescriptorChanged:
                case ListChangedType.ItemDeleted:
                case ListChangedType.ItemMoved:
                    RefreshAllRows(true);
                    break;
            }
        }

        void actualDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
            // Header changes (row -1) are skipped. So are changes in this column itself, which
            // RequestRefresh raises for the current row and which would otherwise loop back here.
            if (e.RowIndex < 0 ) {
                return;
            }
            if (e.ColumnIndex == this.Index) {
                return;
            }

            RefreshRow(this.DataGridView.Rows[e.RowIndex], true);
        }

        void RefreshRow(DataGridViewRow Row, Boolean GridSource ) {
            // Returns when IsDataBound equals GridSource, so a grid-driven refresh (true) reaches
            // only unbound columns.
            if (IsDataBound == GridSource) {
                return;
            }
            RefreshRow(Row);
        }
        /// <summary>
        /// Casts the cell at this column's index to OKCombinedViewCell; RequestRefresh then marks
        /// it for recalculation on its next paint.
        /// </summary>
        void RefreshRow(DataGridViewRow Row) {
            ((OKCombinedViewCell)Row.Cells[Index]).RequestRefresh();
        }
        void RefreshAllRows(Boolean GridSource) {
            if (IsDataBound == GridSource) {
                return;
            }

            for (int i = 0; i < this.DataGridView.Rows.Count; ++i) {
                RefreshRow(this.DataGridView.Rows[i]);
            }
        }

		public override string ToString() {
			StringBuilder builder = new StringBuilder(0x40);
			builder.Append("OKCombinedViewColumn { Name=");
			builder.Append(this.Name);
			builder.Append(", Index=");
			builder.Append(this.Index.ToString(System.Globalization.CultureInfo.CurrentCulture));
			builder.Append(" }");
			return builder.ToString();
		}

		[Category("Behavior"), DefaultValue(typeof(int), "32767")]
        public int MaxInputLength {
            get {
                if (TextBoxCellTemplate == null) {
                    throw new InvalidOperationException("KryptonDataGridViewTextBoxColumn cell template required");
                }
                return TextBoxCellTemplate.MaxInputLength; 
            }
            set {
                // An equal value returns early. Otherwise the template and the cell in each
                // existing row are updated through SharedRow, so rows are not unshared, and cells
                // of other types are skipped.
                if (MaxInputLength != value) {
                    TextBoxCellTemplate.MaxInputLength = value;
                    if (DataGridView != null) {
                        DataGridViewRowCollection rows = DataGridView.Rows;
                        int num = rows.Count;
                        for (int i = 0; i < num; i++) {
                        	DataGridViewTextBoxCell cell = rows.SharedRow(i).Cells[Index] as DataGridViewTextBoxCell;
                            if (cell != null) {
                                cell.MaxInputLength = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// DefaultValue lets the designer skip serializing the Automatic mode that the constructor
        /// sets.
        /// </summary>
        [DefaultValue(typeof(DataGridViewColumnSortMode), "Automatic")]
        public new DataGridViewColumnSortMode SortMode { 
            get {
                return base.SortMode;
			}
            set {
                base.SortMode = value;
            }
        }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override DataGridViewCell CellTemplate {
            get {
                return base.CellTemplate;
            }
            set {
                // Only an OKCombinedViewCell or null is accepted, so the cast in
                // TextBoxCellTemplate holds.
                if (value != null && !(value is OKCombinedViewCell)) {
                    throw new InvalidCastException("Can only assign a object of type OKCombinedViewCell");
                }
                base.CellTemplate = value;
            }
        }


        [Category("Behavior")]
        [DefaultValue( typeof(String),"{ALL, }")]
        public String CombiningFormat {
            get {
                if (TextBoxCellTemplate == null) {
                    throw new InvalidOperationException("DataGridViewTextBoxColumn cell template required");
                }

                return TextBoxCellTemplate.CombiningFormat;
            }
            set {
                // Only the template changes. Cells cloned from it afterwards get the new format
                // through OKCombinedViewCell.Clone.
                if (CombiningFormat != value) {
                    TextBoxCellTemplate.CombiningFormat = value;
                }
            }

        }

        [Category("Behavior")]
        [DefaultValue( typeof(DataTable), null)]
        public DataTable SourceTable {
            get {
                if (TextBoxCellTemplate == null) {
                    throw new InvalidOperationException("DataGridViewTextBoxColumn cell template required");
                }

                // Reads from the template, so it shows the table that cells cloned later will use.
                return TextBoxCellTemplate.SourceTable;
            }
            set {
                if (SourceTable != value) {
                    TextBoxCellTemplate.SourceTable = value;
                }
            }

        }

        /// <summary>
        /// Always reports true, and the setter forces the base flag to true whatever value is
        /// assigned.
        /// </summary>
        public override Boolean ReadOnly {
            get {
                return true;
            }
            set {
                base.ReadOnly = true;
            }
        }

		private OKCombinedViewCell TextBoxCellTemplate {
			get {
                return (OKCombinedViewCell)this.CellTemplate;
			}
		}
	}
}
