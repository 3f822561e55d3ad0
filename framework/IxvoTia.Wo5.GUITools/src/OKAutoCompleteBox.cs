/*
 * A text box that raises SearchRequest while the user types, for callers that run an autocomplete
 * search. OnKeyDown decides for each key whether a search may follow, and OnKeyPress for the same
 * key raises the event only for letters, digits and whitespace. A read-only box marks every key as
 * handled and never raises the event.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace IxvoTia.Wo5.GUITools
{
    public class OKAutoCompleteBox : OKTextboxLight
    {
        public delegate void SearchRequestHandler(object sender, EventArgs e);

        private IContainer components;
        [Category("KIT.Event"), Description("Use it for autocomplete Search Trigger Events")]
        public event SearchRequestHandler SearchRequest;

        public OKAutoCompleteBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set in OnKeyDown and read in the following OnKeyPress, so it always applies to the key
        /// just pressed.
        /// </summary>
        bool PerformSearch = true;

        protected virtual void OnSearchRequest(object sender, EventArgs e)
        {
            if (SearchRequest != null)
            {
                SearchRequest(this, e);
            }
        }

        //Key Control
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Read-only input is marked handled but still passed to the base handler.
            if (base.ReadOnly)
            {
                e.Handled = true;
                base.OnKeyDown(e);
                return;
            }
            PerformSearch = true;
            // Tab, Return, Left and Right turn the search off for this key; the next key down
            // turns it on again.
            switch (e.KeyCode)
            {
                case Keys.Tab:
                case Keys.Return:
                case Keys.Left:
                case Keys.Right:
                    PerformSearch = false;
                    break;
            }
            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (base.ReadOnly)
            {
                e.Handled = true;
                base.OnKeyPress(e);
                return;
            }
            // Letters, digits and whitespace trigger a search; punctuation and control characters
            // such as backspace do not.
            if (char.IsLetterOrDigit(e.KeyChar) || char.IsWhiteSpace(e.KeyChar))
            {
                if (PerformSearch)
                {
                    OnSearchRequest(this, e);
                }
            }
            base.OnKeyPress(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
