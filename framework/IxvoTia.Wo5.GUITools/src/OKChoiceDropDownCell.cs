using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;

namespace IxvoTia.Wo5.GUITools
{
    #region OKCboDD
    /// <summary>
    /// Combo box cell bound to a table, with an optional edit button, a drop-down width fitted to
    /// its entries, and a lookup for display text in rows not being edited.
    /// </summary>
    public sealed class OKChoiceDropDownCell : DataGridViewComboBoxCell
    {
        private bool _ShowEditButton;

        /// <summary>
        /// You can only have one OKChoiceDropDownCell in editing mode at a time. EditingComboBox is either the editing control
        /// or if the current cell is not the editing cell, null
        /// </summary>
        OKChoiceDropDownEditingControl EditingComboBox;

        #region click handling
        protected override void OnClick(DataGridViewCellEventArgs e)
        {
            base.OnClick(e);


            // Clicks on a read-only column never open the list.
            if (OwningColumn.ReadOnly) return;

            if (EditingComboBox == null)
            {
                // If this is the current cell and control is still in read mode,
                // force it to go to edit mode
                if (DataGridView.CurrentCell == this && !IsInEditMode)
                {
                    // BeginEdit creates the editing control and InitializeEditingControl stores
                    // it, so EditingComboBox can stay null for this click and the list only drops
                    // down on a later click.
                    DataGridView.BeginEdit(false);
                }
                else
                {
                    // Picks up an editing control that exists but was not registered through
                    // InitializeEditingControl for this cell.
                    EditingComboBox = DataGridView.EditingControl as OKChoiceDropDownEditingControl;
                }
            }
            if (EditingComboBox != null)
            {
                EditingComboBox.DroppedDown = true;
            }
        }
        #endregion

        #region properties
        public bool ShowEditButton
        {
            get
            {
                return _ShowEditButton;
            }
            set
            {
                _ShowEditButton = value;
            }
        }

        public bool PersistedValueHandling
        {
            get
            {
                // Cells outside an OKChoiceDropDownColumn default to true.
                if (!(OwningColumn is OKChoiceDropDownColumn)) return true;

                return ((OKChoiceDropDownColumn)OwningColumn).PersistedValueHandling;
            }
        }
        #endregion



        public override object Clone()
        {
            // Clone copies ShowEditButton by hand, because the base clone knows nothing about that
            // field.
            OKChoiceDropDownCell cell = base.Clone() as OKChoiceDropDownCell;

            if (cell != null)
            {
                cell.ShowEditButton = ShowEditButton;
            }

            return cell;
        }

        /// <summary>
        /// Setval is not called unless the value in the cell actually changed
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        protected override bool SetValue(int rowIndex, object value)
        {
            // A null value while editing is replaced with the editor's selected value, so a null
            // passed in while the editor holds a selection does not clear the stored value.
            if (value == null && EditingComboBox != null)
            {
                value = EditingComboBox.SelectedValue;
            }
            return base.SetValue(rowIndex, value);
        }

        protected override object GetValue(int rowIndex)
        {
            return base.GetValue(rowIndex);
        }


        private int cachedDropDownWidth = -1;

        public OKChoiceDropDownCell() : base()
        {
            DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
        }

        public override Type EditType => typeof(OKChoiceDropDownEditingControl);

        /// <summary>
        /// this methods passes the properties defined by the user (defined in the column, only) to the OKCombobox editing control
        /// there is no way to use ComboBox-specific properties as the OKCombobox gets recreated for each cell in edit mode -
        /// and only for the cell in edit mode
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="initialFormattedValue"></param>
        /// <param name="dataGridViewCellStyle"></param>
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

            OKCombobox ctl = DataGridView.EditingControl as OKCombobox;
            if (ctl != null)
            {
                // Mono hat kein EditingPanel (NotImplementedException): dort bleibt der Hintergrund des Grids.
                if ((GetInheritedState(rowIndex) & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected && Type.GetType("Mono.Runtime") == null)
                {
                    DataGridView.EditingPanel.BackColor = dataGridViewCellStyle.SelectionBackColor;
                }

                //need to call "handle" to avoid visual artifacts when dragging columns in the header (alignment wrong afterwards)
                IntPtr winhandle = ctl.Parent?.Handle ?? IntPtr.Zero;
                // Reading Handle forces the window handles to be created now; the result is not
                // used.
                var winhandle2 = ctl.Handle;

                //OKCombobox Properties
                ctl.DropDownStyle = ComboBoxStyle.DropDownList;
                ctl.FormattingEnabled = true;
                ctl.MaxDropDownItems = MaxDropDownItems;
                ctl.DropDownWidth = DropDownWidth;

                //OKCombobox is recreated for every cell, so there is no way to pass on
                //user-defined properties from a cell to the OKCombobox through the combobox


                ctl.DataSource = null;
                // DataSource, ValueMember and Items are cleared first, so nothing from the
                // previous cell that used this editor survives the rebind.
                ctl.ValueMember = null;
                ctl.Items.Clear();

                //these properties are sent in this particular order to produce correct output
                ctl.PersistedValueHandling = this.PersistedValueHandling;
                // DataSource must be set before DisplayMember and ValueMember, so the members are
                // resolved against the new source.
                ctl.DataSource = DataSource;
                ctl.DisplayMember = DisplayMember;
                ctl.ValueMember = ValueMember;

                // This is an assignment, not a comparison: the editor takes the cell's
                // ShowEditButton value, and the handler is attached only when that value is true.
                if (ctl.ShowEditButton = ShowEditButton)
                {
                    // Removing the handler before adding it keeps a reused editor from raising the
                    // click twice.
                    ctl.EditButtonClick -= EditButtonClickHandler;
                    ctl.EditButtonClick += EditButtonClickHandler;
                }


                // Items are copied by hand only when there is no DataSource; a bound list already
                // supplies its own entries.
                if (Items != null && DataSource == null)
                {
                    if (Items.Count > 0)
                    {
                        foreach (object item in Items)
                        {
                            ctl.Items.Add(item);
                        }
                    }

                }


                ctl.Sorted = Sorted;

                if (AutoComplete)
                {
                    ctl.AutoCompleteSource = AutoCompleteSource.ListItems;
                    ctl.AutoCompleteMode = AutoCompleteMode.Append;
                }
                else
                {
                    ctl.AutoCompleteMode = AutoCompleteMode.None;
                    ctl.AutoCompleteSource = AutoCompleteSource.None;
                }

                // A formatted value that is not a string shows as empty text.
                string s = initialFormattedValue as string;
                if (s == null)
                {
                    s = string.Empty;
                }

                ctl.Text = s;

                //attach eventhandler 

                ctl.DropDown -= ComboBox_DropDown;
                // The -= before += keeps the handler attached once when the editor is reused.
                ctl.DropDown += ComboBox_DropDown;

                //reset the cached width
                cachedDropDownWidth = -1;

                //Update EditingComboBox. This allows us to remove it next time through if a ComboBox is regenerated
                EditingComboBox = DataGridView.EditingControl as OKChoiceDropDownEditingControl;

                //just in case the row-height was changed as a result of DisplayMemberComputationModeDisplayRowHeights
                if (RowIndex >= 0 && DataGridView.Rows[RowIndex].Height > 21)
                {
                    Rectangle r = DataGridView.GetCellDisplayRectangle(ColumnIndex, rowIndex, true);
                    r.Y += 21;
                    r.Height -= 21;
                    DataGridView.Invalidate(r);
                }
            }
        }



        /// <summary>
        /// after clicking on the edit button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditButtonClickHandler(Object sender, EventArgs e)
        {
            // The click is passed on only when the grid is an OKGridBase; other grids ignore it.
            if (DataGridView is OKGridBase)
            {
                ((OKGridBase)DataGridView).OnCellEditingButtonClick(this, EditingComboBox);

            }


        }

        //Need to detach the EditingControl as well as make sure editing combo is null
        public override void DetachEditingControl()
        {
            // Returns early when no editor was recorded; otherwise it closes the list, unhooks
            // both handlers and clears the reference, so the next cell starts clean.
            base.DetachEditingControl();

            if (EditingComboBox == null)
            {
                return;
            }

            EditingComboBox.DroppedDown = false;

            EditingComboBox.EditButtonClick -= EditButtonClickHandler;
            EditingComboBox.DropDown -= ComboBox_DropDown;

            EditingComboBox = null;
        }

        private void ComboBox_DropDown(object sender, EventArgs e)
        {
            OKCombobox ComboBoxControl = EditingComboBox;


            // Width fitting only applies in an OKChoiceDropDownColumn; DropDownWidth 1 means fit
            // the width to the entries.
            if (OwningColumn is OKChoiceDropDownColumn column)
            {
                var x = column.GetInheritedAutoSizeMode(this.DataGridView);

                if (ComboBoxControl == null)
                {
                    return;
                }
                if (EditingComboBox == null)
                {
                    return;
                }

                if (DropDownWidth == 1)
                {
                    if (cachedDropDownWidth == -1)
                    {
                        // The widest item text plus 2 pixels plus the scrollbar width. With a
                        // widest entry of 120 and a scrollbar of 17, the width is 139. With no
                        // items, maxWidth stays -1 and the list is 16 wide. The value is cached
                        // until the editor is initialized again.
                        int maxWidth = -1;
                        if (Items != null && Items.Count > 0)
                        {
                            foreach (object item in Items)
                            {
                                Size textSize = TextRenderer.MeasureText(ComboBoxControl.GetItemText(item), ComboBoxControl.Font);
                                if (textSize.Width > maxWidth)
                                {
                                    maxWidth = textSize.Width;
                                }
                            }
                        }

                        cachedDropDownWidth = maxWidth + 2 + SystemInformation.VerticalScrollBarWidth;
                    }
                    EditingComboBox.DropDownWidth = cachedDropDownWidth;

                }
            }
        }
        #region paint

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // DisplayStyle is reset to Nothing before every paint, so no drop-down arrow is drawn
            // in a cell that is not being edited.
            DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
        }

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            try
            {
                if (RowIndex == -1)
                {
                    return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
                }
                // In rows other than the current one, while some cell is being edited, the display
                // text is looked up in the bound table by value; a null or DBNull value looks up
                // key 1.
                if (DataGridView.CurrentCellAddress.Y != rowIndex && !IsInEditMode && DataGridView.EditingControl != null)
                {
                    // This cast assumes DataSource is a BindingSource; any other source throws
                    // here.
                    var datarows = DataTableInBindingSourceTools.GetAttachedDataTable((BindingSource)this.DataSource).Select($"[{ValueMember}]={IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.FormatFilterValue((value == null || value is DBNull) ? 1 : value)}");

                    if (datarows.Length == 1)
                    {
                        return datarows[0][DisplayMember].ToString();
                    }
                    // When the lookup does not find exactly one row, the base formatting is
                    // used instead.
                    return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);

                }
                // Monos Auswahlzelle schlägt den Text zum Wert nicht nach (sie zeigt den Wert selbst): die Zeile der Auswahl mit
                // diesem Wert gibt ihren Text.
                if (!IsInEditMode && DataSource is BindingSource bs && !string.IsNullOrEmpty(DisplayMember))
                {
                    var row = DataTableInBindingSourceTools.GetAttachedDataTable(bs).Select().FirstOrDefault(r => Equals(r[ValueMember], value));
                    if (row != null)
                        return row[DisplayMember].ToString();
                }
                return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
            }
            catch
            {
                throw;
            }
        }
        #endregion paint

        /// <summary>
        /// Monos Auswahlzelle nimmt den gewählten Text als Wert („Hinten is not a valid value for Int32“): die Zeile der Auswahl mit
        /// diesem Text gibt ihren Wert.
        /// </summary>
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            if (DataSource is BindingSource bs && !string.IsNullOrEmpty(DisplayMember) && !string.IsNullOrEmpty(ValueMember))
            {
                var row = DataTableInBindingSourceTools.GetAttachedDataTable(bs).Select().FirstOrDefault(r => Equals(r[DisplayMember].ToString(), formattedValue));
                if (row != null)
                    return row[ValueMember];
            }
            return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }
    }
    #endregion

}
