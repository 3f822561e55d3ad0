/*
 * A base text box that takes over keyboard navigation and input filtering. Tab, and Enter when
 * TabOnEnterKey is set, move focus to an explicitly set next or previous control, or along the tab
 * order through GUIHelpers, with Shift reversing the direction. F2 toggles between selecting all
 * text and placing the caret at the end. OnKeyDown decides for each key, through the shared
 * CheckInput flag, whether OnKeyPress filters the character against Chars_Allowed.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using IxvoTia.OfficeKit.Krypton.Toolkit;



namespace IxvoTia.Wo5.GUITools
{
    public abstract class OKTextboxBase : KryptonTextBox, GUIHelpers.ICustomTabOrder
    {
        #region properties

        /// <summary>
        /// Set by OnKeyDown for each key and read by the OnKeyPress that follows; when true,
        /// characters missing from Chars_Allowed are dropped.
        /// </summary>
        private bool CheckInput = true;

        private bool _TabOnEnterKey = true;
        [Category("KIT.Behavior")]
        [Description("If TabOnEnterKey=true: after EnterKey the focus is set to the next control.")]
        public bool TabOnEnterKey
        {
            get
            {
                return _TabOnEnterKey;
            }
            set
            {
                _TabOnEnterKey = value;
            }
        }

        [Category("KIT.Behavior")]
        [Description("Allowed Chars for Input into control.")]
        [DefaultValue("")]
        private string _Chars_Allowed = string.Empty;
        public string Chars_Allowed
        {
            get
            {
                return _Chars_Allowed;
            }
            set
            {
                _Chars_Allowed = value;
            }
        }

        private Control _NextTabControl;

        [Category("KIT.Behavior")]
        [Description("Next Control or ControlContainer in TAB-Order")]
        [DefaultValue(null)]
        public Control NextTabControl
        {
            get
            {
                return _NextTabControl;
            }
            set
            {
                _NextTabControl = value;
            }
        }

        private Control _PreviousTabControl;

        [Category("KIT.Behavior")]
        [Description("Previous Control or ControlContainer in TAB-Order")]
        [DefaultValue(null)]
        public Control PreviousTabControl
        {
            get
            {
                return _PreviousTabControl;
            }
            set
            {
                _PreviousTabControl = value;
            }
        }

        public override bool AutoSize
        {
            get
            {
                return base.AutoSize;
            }
            set
            {
                base.AutoSize = value;
            }
        }

        public override Cursor Cursor
        {
            get
            {
                return base.Cursor;
            }
            set
            {
                base.Cursor = value;
                // The Krypton control hosts an inner TextBox, which would otherwise keep its own
                // cursor (the Krypton stand-in is its own TextBox: nothing more to set).
                if (!ReferenceEquals(this.TextBox, this))
                    this.TextBox.Cursor = value;
            }
        }

        #endregion
        

        /// <summary>
        /// Reporting Tab as an input key lets OnKeyDown receive it instead of the form moving focus
        /// on its own.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            if (keyData == Keys.Tab)
                return true;

            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            this.CheckInput = false;

            switch (e.KeyCode)
            {
                case Keys.F2:
                    if (this.TextLength > 0)
                    {
                        // With a selection, F2 moves the caret to the end and clears the
                        // selection; without one it selects all.
                        if (this.SelectionLength > 0)
                        {//die Markierung aufheben
                            this.SelectionStart = TextLength;
                            this.SelectionLength = 0;
                            return;
                        }
                        //alles Markieren
                        this.SelectAll();
                    }
                    break;
                case Keys.Tab:
                    // Als Eingabefeld einer Rasterzelle hat das Raster die Taste schon genommen und die Zelle gewechselt (unter
                    // Mono über KeyDown); sonst ging der Fokus zusätzlich aus dem Raster (die nächste Eingabe ging verloren) oder
                    // das schon abgelöste Feld fand kein Formular (NullReferenceException).
                    if (e.Handled)
                        return;
                    // Shift reverses the direction both for the explicit targets and for the
                    // tab-order walk.
                    var NextControl = e.Shift ? _PreviousTabControl : _NextTabControl;

                    //der Benutzer hat für diesen Textbox einen explizten Next Control gesetzt
                    if (NextControl != null)
                    {
                        // An explicit target that cannot take focus becomes the starting point of
                        // the tab-order walk in the chosen direction.
                        if (NextControl.CanFocus && NextControl.TabStop)
                            NextControl.Focus();
                        else
                            GUIHelpers.GoToNextControlInTabOrder(NextControl, !e.Shift); //der angegebene Control ist nicht aktiv dato. --> Control leiter leiter herunter

                        // Suppressing the key press keeps the Tab or Enter from reaching the text
                        // box as input.
                        e.SuppressKeyPress = true;
                        return;
                    }

                    //alle weiteren control in der Reihenfolge greifen
                    GUIHelpers.GoToNextControlInTabOrder(this, !e.Shift);
                    e.SuppressKeyPress = true;

                    return;
                case Keys.Return:
                    // Ctrl+Enter is left to the text box; Shift+Enter moves backward like
                    // Shift+Tab.
                    if (this.TabOnEnterKey && !e.Control)
                        goto case Keys.Tab;
                    break;
                case Keys.Back:
                    break;
                case Keys.ControlKey:
                    break;
                default:
                    // Only other keys are filtered, and only when Chars_Allowed is not empty; F2,
                    // Back and Ctrl are never filtered.
                    this.CheckInput = !String.IsNullOrEmpty(this.Chars_Allowed);
                    break;
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Example: with Chars_Allowed "0123456789", pressing A sets CheckInput, IndexOf('a')
            // returns -1 and the character is marked handled.
            if (this.CheckInput && this.Chars_Allowed.IndexOf(e.KeyChar)==-1)
                e.Handled = true;
			
            base.OnKeyPress(e);
        }

    }
}
