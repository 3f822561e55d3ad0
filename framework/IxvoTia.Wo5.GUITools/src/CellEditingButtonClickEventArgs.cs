/*
 * Event data for a click on a grid cell's edit button. It carries the clicked cell and its active
 * editing control. The column and row indexes are copied from the cell when the object is built,
 * while the owning column and row are read from the cell on demand.
 */
namespace IxvoTia.Wo5.GUITools
{
    public class CellEditingButtonClickEventArgs: System.Windows.Forms.DataGridViewCellEventArgs
    {
        private System.Windows.Forms.DataGridViewCell _Cell;
        private System.Windows.Forms.IDataGridViewEditingControl _EditingControl;
         


        /// <summary>
        /// Cell must not be null, because its indexes are read for the base constructor before the
        /// body runs.
        /// </summary>
        public CellEditingButtonClickEventArgs(System.Windows.Forms.DataGridViewCell Cell, System.Windows.Forms.IDataGridViewEditingControl EditingControl)
            : base(Cell.ColumnIndex, Cell.RowIndex) 
        {
            _Cell = Cell;
            _EditingControl = EditingControl;
        }

       

        public System.Windows.Forms.DataGridViewCell Cell 
        { 
            get
            {
                return _Cell;
            }
        }

        public System.Windows.Forms.IDataGridViewEditingControl EditingControl
        {
            get
            {
                return _EditingControl;
            }
        }

        /// <summary>
        /// Column and Row ask the stored cell for its owners on every access, unlike the indexes
        /// fixed at construction.
        /// </summary>
        public  System.Windows.Forms.DataGridViewColumn Column
        {
            get
            {
                return _Cell.OwningColumn;
            }
        }

        public System.Windows.Forms.DataGridViewRow Row
        {
            get
            {
                return _Cell.OwningRow;
            }
        }
             
    }
}
