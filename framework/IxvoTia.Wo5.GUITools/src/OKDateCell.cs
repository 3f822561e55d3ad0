/*
 * Shows and edits dates in a grid cell: the cell turns a DateTime into text through a composite
 * format string, and it turns empty text back into DBNull. OKDateEditingControl is a date box that
 * the grid hosts while a cell is being edited. InitializeEditingControl sets up that box, hooks
 * its validation to the grid's validating event and gives it focus, and DetachEditingControl
 * removes the hook again. While editing, the control maps typed keys to digits or to date
 * commands, marks the cell dirty on each text change, and hands back its text only when that text
 * parses as a date.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using static IxvoTia.Wo5.GUITools.Helpers.PI;

namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// The cell value is a DateTime and the cell shows a string, so every round trip goes through
    /// GetFormattedValue and ParseFormattedValue.
    /// </summary>
    public class OKDateCell : KryptonDataGridViewTextBoxCell
    {
        /// <summary>
        /// The pattern is passed to string.Format with the cell value as argument 0, so "{0:d}"
        /// gives the current culture's short date pattern.
        /// </summary>
        string _DateFormat = "{0:d}";

        public OKDateCell() : base()
        {
        }

        public override Type ValueType => typeof(DateTime);

        public override Type FormattedValueType => typeof(string);

        /// <summary>
        /// Only a DateTime is turned into text here. DBNull, null or an already formatted string
        /// goes to the base unchanged, and the base then formats it with the cell style.
        /// </summary>
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            if (value is DateTime)
            {
                // Only format the value if it is of the expected type
                value = string.Format(CultureInfo.CurrentCulture, DateFormat, value);
            };
            return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }

        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            // Both null and an empty text, such as a cleared cell or the null that
            // OKDateEditingControl returns for text that doesn't parse, are stored as DBNull
            // rather than handed to the base parser.
            if (formattedValue == null || string.IsNullOrEmpty(formattedValue.ToString()))
            {
                return DBNull.Value;
            };
            return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }

        /// <summary>
        /// Setting this has no check: a pattern without "{0...}" shows the same fixed text for
        /// every date, and a malformed placeholder makes string.Format throw FormatException while
        /// the cell is formatted.
        /// </summary>
        public string DateFormat
        {
            get
            {
                return _DateFormat;
            }

            set
            {
                _DateFormat = value;
            }
        }

        /// <summary>
        /// The grid creates this type as the editing control, and the code below casts
        /// DataGridView.EditingControl to it and to OKDateBox without checking.
        /// </summary>
        public override Type EditType
        {
            get
            {
                return typeof(OKDateEditingControl);
            }
        }

        /// <summary>
        /// Runs each time editing starts. The grid must be known to the control before Text is
        /// assigned below, because OnTextChanged calls NotifyCurrentCellDirty on it.
        /// </summary>
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            // Mono: DataGridViewTextBoxCell.InitializeEditingControl setzt sein eigenes Textfeld als Bearbeitungssteuerelement ein und
            // entsorgt dabei die Datumsbox, die das Grid für EditType angelegt hat; Text und Stil setzt diese Methode selbst. Das Grid
            // gibt sich der Datumsbox unter Mono erst nach dieser Methode bekannt, OnTextChanged braucht es schon hier.
            if (Type.GetType("Mono.Runtime") == null)
                base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            else if (DataGridView?.EditingControl is IDataGridViewEditingControl bearbeitung)
                bearbeitung.EditingControlDataGridView = DataGridView;

            // Without a grid or a hosted control there is nothing to set up, so the method then
            // only does the base or Mono step above.
            if ((DataGridView != null) && (DataGridView.EditingControl != null))
            {
                // Set the value of the editing control to the current cell value.
                DataGridView.EditingControl.Text = initialFormattedValue as string;

                // The Text assignment above already fired OnTextChanged, so the cell counts as
                // dirty as soon as editing starts.
                OKDateBox dateBox = (OKDateBox)DataGridView.EditingControl;
                // The owning column must be an OKDateColumn; in any other column this cast throws
                // InvalidCastException.
                dateBox.DateReference = ((OKDateColumn)OwningColumn).ReferenceDate;

                // Set correct style                
                if (DataGridView is OKGridBase && (((OKGridBase)DataGridView).PCS != null))
                {
                    // Applied only when the grid is an OKGridBase with a non-null PCS; otherwise
                    // the date box keeps the style set by ApplyCellStyleToEditingControl.
                    StyleHelper.ActiveStyle(dateBox, ((OKGridBase)DataGridView).PCS);
                };

                // An OKGridBase gets the handler on CellPreValidating, any other grid on
                // CellValidating. DetachEditingControl must remove it from the same event.
                if (DataGridView is OKGridBase)
                {
                    ((OKGridBase)DataGridView).CellPreValidating += ((OKDateEditingControl)DataGridView.EditingControl).DGVCell_Validating;
                }
                else
                {
                    DataGridView.CellValidating += ((OKDateEditingControl)DataGridView.EditingControl).DGVCell_Validating;
                };

                // Focus goes to the inner TextBox, so typing lands there at once and not on the
                // wrapping control.
                if (!DataGridView.EditingControl.Focused)
                {
                    ((OKDateEditingControl)DataGridView.EditingControl).TextBox.Focus();
                };
                // Mono wählt dabei den Text nicht wie .NET ganz aus; die Eingabe ersetzt ihn wie dort.
                if (Type.GetType("Mono.Runtime") != null)
                    ((OKDateEditingControl)DataGridView.EditingControl).TextBox.SelectAll();
            }
        }
        /// <summary>
        /// Removes the validating handler that InitializeEditingControl added, before the base
        /// releases the control; it uses the same branch on OKGridBase.
        /// </summary>
        public override void DetachEditingControl()
        {
            if (DataGridView is OKGridBase)
            {
                ((OKGridBase)DataGridView).CellPreValidating -= ((OKDateEditingControl)DataGridView.EditingControl).DGVCell_Validating;
            }
            else
            {
                DataGridView.CellValidating -= ((OKDateEditingControl)DataGridView.EditingControl).DGVCell_Validating;
            };
            base.DetachEditingControl();
        }
    }

    /// <summary>
    /// Date box hosted by the grid. It tracks its own dirty flag, row index and owning grid, and it
    /// reports unparseable text as "no value".
    /// </summary>
    public class OKDateEditingControl : OKDateBox, IDataGridViewEditingControl
    {
        /// <summary>
        /// Set by the grid through EditingControlDataGridView; OnTextChanged needs it to be
        /// non-null.
        /// </summary>
        DataGridView dataGridView;
        /// <summary>
        /// Set on every text change and read by the grid through EditingControlValueChanged.
        /// </summary>
        bool valueChanged = false;
        int rowIndex;
        /// <summary>
        /// True only while OnGotFocus is passing focus to the TextBox, so a nested focus call
        /// returns at once.
        /// </summary>
        private bool FocusRecursionLock;

        public OKDateEditingControl() : base()
        {
        }

        /// <summary>
        /// Passes the grid's cancellable event args to the date box's own validation, so a Cancel
        /// set there stops the grid from committing the cell.
        /// </summary>
        internal void DGVCell_Validating(Object sender, DataGridViewCellValidatingEventArgs e)
        {
            OnValidating(e);
        }

        #region Properties
        /// <summary>
        /// DateTime.MinValue stands for "no valid date": an empty text and an unparseable text both
        /// give it, and EditingControlFormattedValue relies on this.
        /// </summary>
        public DateTime Value
        {
            get
            {
                // TryParse uses the current culture, so the text must match that culture's date
                // order to count as a date.
                if (!DateTime.TryParse(Text, out DateTime result))
                {
                    return DateTime.MinValue;
                }
                else
                {
                    return result;
                };
            }
            set
            {
                // Writing a date replaces the whole text with the short date form and so raises
                // OnTextChanged.
                Text = value.ToShortDateString();
            }
        }
        #endregion

        /// <summary>
        /// Takes over key messages on .NET so that digits and the date command letters reach the
        /// box; every other message goes to the base.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch ((WM)m.Msg)
            {
                case WM.KEYFIRST:
                    // Mono erzeugt das Zeichen einer Taste erst in der Standardbehandlung ihrer Nachricht (ohne sie fehlten Punkt
                    // und Rücktaste); die Befehlstasten (H, K, T, M, J) behandelt dort OKDateBox.OnKeyDown.
                    if (Type.GetType("Mono.Runtime") != null)
                        goto default;
                    // Adds the modifier keys held at this moment to the virtual key code. For
                    // example, M with Shift held becomes Keys.M | Keys.Shift and is matched as 'M'
                    // (month back) below, while M alone is matched as 'm'.
                    Keys key = (Keys)((int)m.WParam | (int)ModifierKeys);

                    // Only keys the control claims from the grid are handled here; the rest go to
                    // base.WndProc below.
                    if (EditingControlWantsInputKey(key, false))
                    {
                        // Stays '\0' for any claimed key that matches no case below. Neither
                        // branch then acts, and the method still returns without passing the
                        // message on.
                        char ReturnValue = '\0';

                        // Hack: Sonst geht 0-9 unter Windows 10 1903 nicht 
                        switch (key)
                        {
                            case Keys.D0:
                            case Keys.NumPad0:
                                ReturnValue = '0';
                                break;
                            case Keys.D1:
                            case Keys.NumPad1:
                                ReturnValue = '1';
                                break;
                            case Keys.D2:
                            case Keys.NumPad2:
                                ReturnValue = '2';
                                break;
                            case Keys.D3:
                            case Keys.NumPad3:
                                ReturnValue = '3';
                                break;
                            case Keys.D4:
                            case Keys.NumPad4:
                                ReturnValue = '4';
                                break;
                            case Keys.D5:
                            case Keys.NumPad5:
                                ReturnValue = '5';
                                break;
                            case Keys.D6:
                            case Keys.NumPad6:
                                ReturnValue = '6';
                                break;
                            case Keys.D7:
                            case Keys.NumPad7:
                                ReturnValue = '7';
                                break;
                            case Keys.D8:
                            case Keys.NumPad8:
                                ReturnValue = '8';
                                break;
                            case Keys.D9:
                            case Keys.NumPad9:
                                ReturnValue = '9';
                                break;
                            // Deutsch, mit Shift
                            case Keys.H:
                            case Keys.H | Keys.Shift:
                                ReturnValue = 'H';
                                break;
                            case Keys.K:
                            case Keys.K | Keys.Shift:
                                ReturnValue = 'K';
                                break;
                            case Keys.J | Keys.Shift:
                                ReturnValue = 'J';
                                break;
                            // Funktioniert mit Shift, wird sonst als Divideon erkannt
                            case Keys.M | Keys.Shift:
                                ReturnValue = 'M';
                                break;
                            case Keys.T | Keys.Shift:
                                ReturnValue = 'T';
                                break;

                            // Plus 
                            case Keys.J:
                                ReturnValue = 'j';
                                break;
                            case Keys.M:
                                ReturnValue = 'm';
                                break;
                            case Keys.T:
                                ReturnValue = 't';
                                break;
                        };


                        // A digit replaces the current selection, or is inserted at the caret when
                        // nothing is selected, and so raises OnTextChanged.
                        if (char.IsDigit(ReturnValue))
                        {
                            TextBox.SelectedText = ReturnValue.ToString();
                        }
                        else
                        {
                            // Letters run the date box's own click handlers. The upper-case
                            // letters H and K mean "today" and "calendar", and J, M and T step
                            // back; the lower-case j, m and t step forward.
                            switch (ReturnValue)
                            {
                                case 'H':
                                    // Heute
                                    Heute_Click(null, null);
                                    break;
                                case 'K':
                                    // Kalender anzeigen
                                    Kalender_Click(null, null);
                                    break;
                                case 'J':
                                    JahrMinus_Click(null, null);
                                    break;
                                case 'M':
                                    MonatMinus_Click(null, null);
                                    break;
                                case 'T':
                                    TagMinus_Click(null, null);
                                    break;
                                case 'j':
                                    JahrPlus_Click(null, null);
                                    break;
                                case 'm':
                                    MonatPlus_Click(null, null);
                                    break;
                                case 't':
                                    TagPlus_Click(null, null);
                                    break;
                            };
                        };
                        // The handled key message is consumed, so the base never processes it.
                        return;
                    };
                    base.WndProc(ref m);
                    break;

                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        #region IDataGridViewEditingControl Members

        /// <summary>
        /// Reads the edited value for the grid. It returns null when the text is not a date, and
        /// OKDateCell.ParseFormattedValue then stores DBNull.
        /// </summary>
        public object EditingControlFormattedValue
        {
            get
            {
                object fv;
                // Mono liest den Wert der Zelle vor CellValidating, wo OnValidating die Kurzform („14“, „5.7.“) ergänzt;
                // ohne Ergänzung speicherte die Zelle kein Datum.
                if (Type.GetType("Mono.Runtime") != null && Value == DateTime.MinValue && !string.IsNullOrEmpty(Text))
                    Text = ExpandShortCutDateString(Text);
                // This also covers an empty text, so clearing the box ends as null.
                if (Value == DateTime.MinValue)
                {
                    fv = null;
                }
                else
                {
                    fv = this.Text;
                };
                Debug.Print("OKDateEditingControl: get_EditingControlFormattedValue" + " fv:" + fv);
                return fv;
            }
            set
            {
                // A non-string value becomes null through the "as" cast.
                this.Text = value as string;
            }
        }

        /// <summary>
        /// The error context is ignored; the result is the same as the EditingControlFormattedValue
        /// getter.
        /// </summary>
        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            object return_value = this.EditingControlFormattedValue;
            Debug.Print("OKDateEditingControl: GetEditingControlFormattedValue" + " ret_val:" + return_value);
            return return_value;
        }

        /// <summary>
        /// The font is set outside the try block, so an exception there reaches the caller. Any
        /// exception thrown while assigning ForeColor or BackColor is discarded, and the control
        /// keeps its colours.
        /// </summary>
        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            Debug.Print("OKDateEditingControl: ApplyCellStyleToEditingControl" + " dataGridViewCellStyle.Font: " + dataGridViewCellStyle.Font);

            this.Font = dataGridViewCellStyle.Font;
            try
            {
                this.ForeColor = dataGridViewCellStyle.ForeColor;
                this.BackColor = dataGridViewCellStyle.BackColor;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only stored for the grid; nothing in this control reads it.
        /// </summary>
        public int EditingControlRowIndex
        {
            get
            {
                Debug.Print("OKDateEditingControl: get_EditingControlRowIndex" + " rowIndex: " + rowIndex);
                return rowIndex;
            }
            set
            {
                Debug.Print("OKDateEditingControl: set_EditingControlRowIndex" + " value: " + value);
                rowIndex = value;
            }
        }

        /// <summary>
        /// Decides which keys the box keeps and which the grid gets for moving between cells.
        /// </summary>
        public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            Debug.Print("OKDateEditingControl: EditingControlWantsInputKey " + "key: " + " dataGridViewWantsInputKey: " + dataGridViewWantsInputKey);

            Debug.Print("Key: " + key.ToString() + " dGVWIK: " + dataGridViewWantsInputKey);

            // Let the date box handle the keys listed.
            switch (key & Keys.KeyCode)
            {
                // With the caret at 0 and no selection, Left goes to the grid, which moves to the
                // previous cell; otherwise the box moves the caret.
                case Keys.Left:
                    // If the start of the text is reached, 
                    // let the dataGridView handle the key.
                    return SelectionStart != 0 || SelectionLength != 0;

                // With the caret after the last character, for example position 10 in a
                // 10-character text, and no selection, Right goes to the grid.
                case Keys.Right:
                    // If the end of the text is reached, 
                    // let the dataGridView handle the key.
                    return SelectionStart != Text.Length || SelectionLength != 0;

                // Copy and cut stay in the box when text is selected. With nothing selected they
                // stay only when the grid doesn't want the key itself.
                case Keys.C when (key & Keys.Control) == Keys.Control:
                case Keys.X when (key & Keys.Control) == Keys.Control:
                    return SelectionLength > 0 || !dataGridViewWantsInputKey;
                // Paste, undo and select-all always stay in the box.
                case Keys.V when (key & Keys.Control) == Keys.Control:
                case Keys.Z when (key & Keys.Control) == Keys.Control:
                case Keys.A when (key & Keys.Control) == Keys.Control:
                    return true;
                default:
                    break;
            }
            // Any other key goes to whichever side the grid's own wish excludes.
            return !dataGridViewWantsInputKey;
        }

        /// <summary>
        /// The selectAll flag is ignored here; InitializeEditingControl does the focusing and, on
        /// Mono, the text selection.
        /// </summary>
        public void PrepareEditingControlForEdit(bool selectAll)
        {
        }

        /// <summary>
        /// False tells the grid not to move or resize the control when its value changes.
        /// </summary>
        public bool RepositionEditingControlOnValueChange
        {
            get
            {
                Debug.Print(" OKDateEditingControl: RepositionEditingControlOnValueChange");
                return false;
            }
        }

        /// <summary>
        /// Stored and read only through this property; OnTextChanged reads it.
        /// </summary>
        public DataGridView EditingControlDataGridView
        {
            get
            {
                Debug.Print("OKDateEditingControl: get_EditingControlDataGridView");
                return dataGridView;
            }
            set
            {
                Debug.Print("OKDateEditingControl: set_EditingControlDataGridView value: " + value);
                dataGridView = value;
            }
        }

        /// <summary>
        /// The grid resets this when it commits or cancels, and OnTextChanged sets it to true.
        /// </summary>
        public bool EditingControlValueChanged
        {
            get
            {
                Debug.Print("OKDateEditingControl: get_EditingControlValueChanged");
                return valueChanged;
            }
            set
            {
                Debug.Print("OKDateEditingControl:: set_EditingControlValueChanged value: " + value);
                valueChanged = value;
            }
        }

        public Cursor EditingPanelCursor
        {
            get
            {
                Debug.Print("OKDateEditingControl: get_EditingPanelCursor");
                return Cursor;
            }
        }

        #endregion
        #region Overrides

        /// <summary>
        /// Every text change, whether typed, set through Value or set by InitializeEditingControl,
        /// marks the cell dirty so the grid later reads the value back.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            Debug.Print("OKDateEditingControl: OnTextChanged" + " value: " + this.Text);

            // Dirty-Bit für diese Zelle setzen
            valueChanged = true;
            // Throws NullReferenceException if the grid has not yet been set, which is why
            // InitializeEditingControl sets the grid first on Mono.
            EditingControlDataGridView.NotifyCurrentCellDirty(true);
            base.OnTextChanged(e);
        }

        /// <summary>
        /// Passes focus to the inner TextBox; only when that TextBox can't take focus does the base
        /// GotFocus run.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            Debug.Print("OKDateEditingControl: OnGotFocus");

            // Überflüssige Anrufe ignorieren
            if (FocusRecursionLock) return;

            // Anrufe der TextBox weiterreichen
            FocusRecursionLock = true;
            // The finally block clears the lock even when Focus throws, so later focus calls are
            // not ignored.
            try
            {
                if (TextBox.CanFocus == true)
                {
                    TextBox.Focus();
                }
                else
                {
                    base.OnGotFocus(e);
                };
            }
            finally
            {
                // Das Lock wieder aufheben
                FocusRecursionLock = false;
            }
        }
        #endregion  
    }
}
