/*
 * A DataGridView column whose cells are FilterEditorGUI_DataGridViewValueCell instances and that
 * names two sibling columns those cells depend on. The type source column supplies the condition
 * that fixes each cell's value type, and the relation source combo column supplies the selected
 * column and its relation. Both are found by name in the owning grid on first access and cached,
 * and Clone copies only the names so a copy resolves them in its own grid.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit;

namespace IxvoTia.Wo5.GUITools
{
    public sealed class FilterEditorGUI_DataGridViewValueColumn : DataGridViewColumn
    {

        /// <summary>
        /// Cached sibling columns; null until first resolved by name or set directly.
        /// </summary>
        private DataGridViewColumn _TypeSourceColumn;
        private DataGridViewComboBoxColumn _RelationSourceColumn;

        /// <summary>
        /// Default names of the sibling columns looked up in the owning grid.
        /// </summary>
        private string _TypeSourceColumnName = "OperationColumn";
        private string _RelationSourceColumnName = "ColumnColumn";


        /// <summary>
        /// The base column gets a value cell as its template, so new rows create value cells.
        /// </summary>
        public FilterEditorGUI_DataGridViewValueColumn()
            : base(new FilterEditorGUI_DataGridViewValueCell())
        {
 		}

 		#region Properties

        /// <summary>
        ///  Gets or sets the template used to create new cells.
        /// </summary>
        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }


            // A null template passes through to the base. Any other template must be a
            // FilterEditorGUI_DataGridViewValueCell or a subclass of it, or the setter throws.
            set
            {
                // Ensure that the cell used for the template is a FilterEditorGUI_DataGridViewValueCell.
                if (value != null &&
                    !typeof(FilterEditorGUI_DataGridViewValueCell).IsAssignableFrom(value.GetType()))
                {
                    throw new InvalidCastException("Must be a FilterEditorGUI_DataGridViewValueCell");
                }
                base.CellTemplate = value;
            }

        }

        private FilterEditorGUI_DataGridViewValueCell MyCellTemplate
        {
            get { return CellTemplate as FilterEditorGUI_DataGridViewValueCell; }
        }

        [Browsable(false)]
        internal DataGridViewColumn TypeSourceColumn
        {
            get 
            {
                // Resolved only while the cache is null, so changing TypeSourceColumnName after
                // the first read has no effect until the property is set to null. DataGridView
                // must be set when this first runs.
                if (_TypeSourceColumn == null && !string.IsNullOrEmpty(TypeSourceColumnName))
                {
                    _TypeSourceColumn = DataGridView.Columns[TypeSourceColumnName];
                }
                return _TypeSourceColumn; 
            }
            set 
            {
                _TypeSourceColumn = value; 
            }
        }

        [DefaultValue("OperationColumn")]
        public string TypeSourceColumnName
        {
            get { return _TypeSourceColumnName; }
            set { _TypeSourceColumnName = value; }
        }


        [Browsable(false)]
        internal DataGridViewComboBoxColumn RelationSourceColumn
        {
            get
            {
                if (_RelationSourceColumn == null && !string.IsNullOrEmpty(RelationSourceColumnName))
                {
                    // A column of another type yields null through the as-cast, and the lookup is
                    // then tried again on the next read.
                    _RelationSourceColumn = DataGridView.Columns[RelationSourceColumnName] as DataGridViewComboBoxColumn;
                }
                return _RelationSourceColumn;
            }
            set
            {
                _RelationSourceColumn = value;
            }
        }

        [DefaultValue("ColumnColumn")]
        public string RelationSourceColumnName
        {
            get { return _RelationSourceColumnName; }
            set { _RelationSourceColumnName = value; }
        }


        #endregion

        /// <summary>
        /// Cached column references are not copied, so the clone looks up its siblings by name in
        /// whatever grid it joins.
        /// </summary>
        public override object Clone()
        {
            FilterEditorGUI_DataGridViewValueColumn result = (FilterEditorGUI_DataGridViewValueColumn) base.Clone();
            result.RelationSourceColumnName = this.RelationSourceColumnName;
            result.TypeSourceColumnName = this.TypeSourceColumnName;
            return result;
        }
    }
}
