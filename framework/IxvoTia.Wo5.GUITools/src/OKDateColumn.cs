/*
 * Column for OKDateCell cells, centred and sortable by default. It forwards MaxInputLength to the
 * template and to existing cells, accepts only OKDateCell templates, and keeps a ReferenceDate
 * that Clone copies to the new column.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.Wo5.GUITools {
    [ToolboxBitmap(typeof(OKDateColumn), "ToolboxBitmaps.KryptonTextBox.bmp")]
	public sealed class OKDateColumn : DataGridViewColumn {

        /// <summary>
        /// Holds DateTime.MinValue until ReferenceDate is assigned.
        /// </summary>
        DateTime _ReferenceDate = DateTime.MinValue;

        public OKDateColumn()
            : base(new OKDateCell()) {

            SortMode = DataGridViewColumnSortMode.Automatic;
            // Centre alignment on the template style is copied into each new cell.
            TextBoxCellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
		}



		public override string ToString() {
			StringBuilder builder = new StringBuilder(0x40);
			builder.Append("OKDateColumn { Name=");
			builder.Append(this.Name);
			builder.Append(", Index=");
			builder.Append(this.Index.ToString(System.Globalization.CultureInfo.CurrentCulture));
			builder.Append(" }");
			return builder.ToString();
		}

		[Category("Behavior"), DefaultValue(typeof(int), "32767")]
        public int MaxInputLength {
            get {
                // The getter throws when the template was set to null, which the CellTemplate
                // setter allows.
                if (TextBoxCellTemplate == null) {
                    throw new InvalidOperationException("OKDateTimeColumn cell template required");
                }
                return TextBoxCellTemplate.MaxInputLength; 
            }
            set {
                // An equal value does nothing. Otherwise the template and the cell in each
                // existing row are updated through SharedRow without unsharing rows, and cells
                // that are not text-box cells are skipped.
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
                // Only an OKDateCell or null is accepted, so the cast in TextBoxCellTemplate
                // holds.
                if (value != null && !(value is OKDateCell)) {
                    throw new InvalidCastException("Can only assign a object of type OKDateTimeCell");
                }
                base.CellTemplate = value;
            }
        }

		private OKDateCell TextBoxCellTemplate {
			get {
                return (OKDateCell)this.CellTemplate;
			}
		}

        /// <summary>
        /// The base clone copies the standard column settings; ReferenceDate is a field of this
        /// class, so it is copied here explicitly.
        /// </summary>
        public override object Clone() {
            object target = base.Clone();

            if (target is OKDateColumn) {
                ((OKDateColumn)target)._ReferenceDate = this._ReferenceDate;
            }

            return target;
        }

        #region Properties
        /// <summary>
        /// Stored on the column and carried over by Clone.
        /// </summary>
        public DateTime ReferenceDate {
            get {
                return _ReferenceDate;
            }
            set {
                _ReferenceDate = value;
            }
        }
        #endregion
    }
}
