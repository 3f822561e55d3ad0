/*
 * Shows, in each grid row, a value from another DataTable: the row's bound key is put into a
 * filter expression, and the cell displays the matching row's value column. The column keeps the
 * source table, column name, expression and read-only setting on its cell template. Clone copies
 * these settings into each row's cell, and GetValue and SetValue then look up the first matching
 * row to read or write the value.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.Wo5.GUITools
{
    /// <summary>Specialized OKDataGridViewTextBoxCell which takes the key of an
    /// other grid cell and  uses it to look up the corresponding 
    /// data in a relation.</summary>
    public sealed class OKIntegratedDetailColumn : DataGridViewColumn
    {
        #region OKIntegratedDetailColumn
        /// <summary>
        /// The default cell template is an OKIntegratedDetailCell, and the property wrappers below
        /// require that type.
        /// </summary>
        public OKIntegratedDetailColumn() :
            base(new OKIntegratedDetailCell())
        {
            // Column should not be used for sorting
            SortMode = DataGridViewColumnSortMode.NotSortable;

            // the cell content is right-aligned
            CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
        }

        /// <summary>
        /// KeyColumn supplies the bound key property, and DisplayDataColumn supplies both the
        /// source table and the column shown.
        /// </summary>
        public OKIntegratedDetailColumn(string HeaderText, DataGridViewColumn KeyColumn,
          DataColumn FilterColumn, int FilterKey, DataColumn DisplayDataColumn, DataRelation KeyDisplayRelation) : this()
        {
            this.HeaderText = HeaderText;
            DataPropertyName = KeyColumn.DataPropertyName;
            SourceTable = DisplayDataColumn.Table;
            ValueColumnName = DisplayDataColumn.ColumnName;
            // String.Format puts the literal "{0}" in the second slot, so the key stays a
            // placeholder. For example, key property "Key", filter column "Kind" and FilterKey 3
            // give "[Key]={0} AND [Kind]=3", and GetValue later fills in the row's key.
            Expression = string.Format("[{0}]={1} AND [{2}]={3}", KeyColumn.DataPropertyName, "{0}", FilterColumn.ColumnName, FilterKey);
        }
        /// <summary>
        /// Reports only the name and index, with the index formatted in the current culture.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(64);
            sb.Append("OKIntegratedDetailColumn { Name=");
            sb.Append(Name);
            sb.Append(", Index=");
            sb.Append(Index.ToString(System.Globalization.CultureInfo.CurrentCulture));
            sb.Append(" }");
            return sb.ToString();
        }
        /// <summary>
        /// The DefaultValue attribute matches what the constructor sets, so the designer serialises
        /// SortMode only when it is changed.
        /// </summary>
        [DefaultValue(typeof(DataGridViewColumnSortMode), "NotSortable")]
        public new DataGridViewColumnSortMode SortMode
        {
            get { return base.SortMode; }
            set { base.SortMode = value; }
        }
        /// <summary>
        /// Null is allowed through, but then the Behavior properties below throw
        /// InvalidOperationException.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                // Make sure that the cell template is a OKIntegratedDetailCell
                if ((value != null) && !(value is OKIntegratedDetailCell))
                {
                    throw new InvalidCastException("Can only assign a object of type OKIntegratedDetailCell");
                }
                base.CellTemplate = value;
            }
        }
        /// <summary>
        /// The setter compares through the getter, so it also throws when there is no template. A
        /// change of name clears the cell's cached DataColumn.
        /// </summary>
        [Category("Behavior")]
        public string ValueColumnName
        {
            get
            {
                if (TextBoxCellTemplate == null)
                {
                    throw new InvalidOperationException("DataGridViewTextBoxColumn cell template required");
                }
                return TextBoxCellTemplate.ValueColumnName;
            }
            set
            {
                if (ValueColumnName != value)
                {
                    TextBoxCellTemplate.ValueColumnName = value;
                }
            }
        }
        /// <summary>
        /// A string.Format pattern in which {0} is the row's key; the template and each cell cloned
        /// from it carry it.
        /// </summary>
        [Category("Behavior")]
        public string Expression
        {
            get
            {
                if (TextBoxCellTemplate == null)
                {
                    throw new InvalidOperationException("DataGridViewTextBoxColumn cell template required");
                }
                return TextBoxCellTemplate.Expression;
            }
            set
            {
                if (Expression != value)
                {
                    TextBoxCellTemplate.Expression = value;
                }
            }
        }
        /// <summary>
        /// Changing the table does not clear a DataColumn already cached by ValueColumnName, so the
        /// column name should be set after the table.
        /// </summary>
        [Category("Behavior"), DefaultValue((DataTable)null)]
        public DataTable SourceTable
        {
            get
            {
                if (TextBoxCellTemplate == null)
                {
                    throw new InvalidOperationException("DataGridViewTextBoxColumn cell template required");
                }
                return TextBoxCellTemplate.SourceTable;
            }
            set
            {
                if (SourceTable != value)
                {
                    TextBoxCellTemplate.SourceTable = value;
                };
            }
        }
        /// <summary>
        /// The template's ReadOnly resolves its DataColumn, so SourceTable and ValueColumnName must
        /// be set before this is read or written.
        /// </summary>
        public override bool ReadOnly
        {
            get
            {
                if (TextBoxCellTemplate == null)
                {
                    throw new InvalidOperationException("DataGridViewTextBoxColumn cell template required");
                }
                return CellTemplate.ReadOnly;
            }
            set
            {
                if (ReadOnly != value)
                {
                    CellTemplate.ReadOnly = value;
                }
            }
        }

        #endregion
        #region Private
        /// <summary>
        /// Hard cast: a template of any other type would throw here, but the CellTemplate setter
        /// prevents that.
        /// </summary>
        private OKIntegratedDetailCell TextBoxCellTemplate
        {
            get { return (OKIntegratedDetailCell)CellTemplate; }
        }
        #endregion
    }

    /// <summary>
    /// Cell whose displayed value lives in SourceTable and not in the grid's data source; the bound
    /// value serves only as the lookup key.
    /// </summary>
    public class OKIntegratedDetailCell : KryptonDataGridViewTextBoxCell
    {
        public OKIntegratedDetailCell() : base()
        {
        }

        /// <summary>
        /// The grid clones the template for new rows, so the lookup settings must be copied, or the
        /// new cells would have no table or expression.
        /// </summary>
        public override object Clone()
        {
            OKIntegratedDetailCell ret = base.Clone() as OKIntegratedDetailCell;

            if (ret != null)
            {
                ret._ValueColumnName = _ValueColumnName;
                ret._ValueColumn = _ValueColumn;

                ret._SourceTable = _SourceTable;
                ret._Expression = _Expression;
            };

            return ret;
        }

        #region Properties
        /// <summary>
        /// The value type follows the looked-up DataColumn, which needs SourceTable and
        /// ValueColumnName to be set.
        /// </summary>
        public override Type ValueType => ValueColumn.DataType;

        public override Type FormattedValueType => typeof(string);

        /// <summary>
        /// A read-only DataColumn forces the cell to read-only: setting false while the DataColumn
        /// is read-only still stores true.
        /// </summary>
        public override bool ReadOnly
        {
            get => base.ReadOnly || ValueColumn.ReadOnly;
            set => base.ReadOnly = (value || ValueColumn.ReadOnly);
        }

        private string _ValueColumnName;
        /// <summary>
        /// Changing the name discards the cached DataColumn, so the next access looks it up again.
        /// </summary>
        internal string ValueColumnName
        {
            get => _ValueColumnName;
            set
            {
                if (_ValueColumnName != value)
                {
                    _ValueColumnName = value;
                    _ValueColumn = null;
                }
            }
        }

        DataColumn _ValueColumn;

        /// <summary>
        /// Looked up once and then cached. An unknown name gives null, so ValueType and ReadOnly
        /// then throw NullReferenceException, and a null SourceTable throws on the first access.
        /// </summary>
        DataColumn ValueColumn
        {
            get
            {
                if (_ValueColumn == null)
                {
                    _ValueColumn = SourceTable.Columns[ValueColumnName];
                }
                return _ValueColumn;
            }
        }


        private DataTable _SourceTable;
        public DataTable SourceTable
        {
            get => _SourceTable;
            set => _SourceTable = value;
        }

        /// <summary>
        /// Expects "{0}" to be replaced by the key, with further conditions joined to it as in the
        /// second column constructor.
        /// </summary>
        private string _Expression;

        /// <summary>   
        /// Uses a structured way to define filter
        /// [{SourceDataPropName}] = {0} 
        /// Parameter 0 = value of the current row
        /// </summary>
        public string Expression
        {
            get => _Expression;
            set => _Expression = value;
        }
        #endregion

        #region Functions
        #region Overriden: Value Access
        /// <summary>
        /// The base value is the key from the bound row, and the cell shows the matching row's
        /// value in its place. For example, key 17 and "[Key]={0} AND [Kind]=3" select the rows
        /// with Key 17 and Kind 3.
        /// </summary>
        protected override object GetValue(int rowIndex)
        {
            object key = base.GetValue(rowIndex);

            if (SourceTable == null || key == null || key == DBNull.Value)
            {
                return string.Empty;
            };

            // Assemble row for display
            DataRow[] rows = SourceTable.Select(string.Format(Expression, key));
            // No match shows as an empty string. When several rows match, only the first is used.
            if (rows.Length == 0)
            {
                return string.Empty;
            };

            return rows[0][ValueColumn];
        }

        /// <summary>
        /// Tries to store the value of the cell in the display-table (and in the database if table is bound)
        /// </summary>
        protected override bool SetValue(int rowIndex, object value)
        {
            // Reads the bound key again to find the row to write to. The edited value goes into
            // SourceTable, and the grid's own data source is left unchanged.
            object key = base.GetValue(rowIndex);
            if (key == null) return false;

            // Not Update if cell is read-only
            if (ReadOnly) return false;

            // With no table, no read-only flag set and a key present, the method still returns
            // false because it has no row to write to.
            if (SourceTable == null)
            {
                return false;
            };
            DataRow[] rows = SourceTable.Select(string.Format(Expression, key));
            if (rows.Length == 0)
            {
                return false;
            };
            DataRow data = rows[0];

            // Writes to the first matching row only; the DataRow indexer converts or rejects the
            // value by the DataColumn's type.
            data[ValueColumn] = value;
            return true;

        }
        #endregion
        #region Overriden: Editing
        /// <summary>
        /// The overrides here keep the base text box editing unchanged.
        /// </summary>
        public override Type EditType => base.EditType;
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {            
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
        }

        /// <summary>
        /// Ignores the converters the grid passes in and uses ones for string and for the
        /// DataColumn's type, so typed text becomes, for example, an Int32 when the value column
        /// holds Int32.
        /// </summary>
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            formattedValueTypeConverter = TypeDescriptor.GetConverter(FormattedValueType);
            valueTypeConverter = TypeDescriptor.GetConverter(ValueType);

            return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }
        #endregion
        #endregion      
    }


}
