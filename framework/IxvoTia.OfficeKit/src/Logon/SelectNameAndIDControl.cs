/*
 * Works as a modal picker hosted inside a parent control. Init binds a list of IdAndName items to
 * the combo box and optionally shows a link that runs a callback. ShowDialog then pumps messages
 * until a handler sets DialogResult. On OK the public calls return the chosen item or index and
 * remember its name, so the next Init preselects it. Other outcomes clear that name and, when
 * TabsBack was false, throw LogonAbortException; otherwise they return default or -1.
 */
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUITools;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.Logon {
    public partial class SelectNameAndIDControl : UserControl, IxvoTia.OfficeKit.ISelectNameAndIDControl {
        /// <summary>
        /// Holds None while ShowDialog waits. The buttons and keys set OK or Abort, and a failing
        /// link callback sets No; any change ends the wait loop.
        /// </summary>
        DialogResult DialogResult;
        /// <summary>
        /// Name to preselect on the next Init. It is set after OK, by SetSelectionString, and
        /// cleared on every non-OK outcome.
        /// </summary>
        private string TryInitialSelection;
        /// <summary>
        /// When true, Shift+Tab in the combo aborts, and the public calls return default or -1
        /// instead of throwing. ShowDialog resets it to true, so a false value lasts for one dialog
        /// only.
        /// </summary>
        private bool TabsBack = true;
        private Action ClickCallback;
        private Exception ClickException;
        public SelectNameAndIDControl() {
            this.SuspendLayout();
            this.InitializeComponent();
            // These settings run after InitializeComponent, so they override the designer's
            // Inherit scaling with DPI scaling.
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ResumeLayout(false);

        }
        /// <summary>
        /// The link is hidden unless both message and callback are given. The handler is removed
        /// before it is added so repeated Init calls never subscribe it twice.
        /// </summary>
        void Init<SelectType>(string Header, List<SelectType> Choices, string ClickMessage = null, Action ClickCallback = null) where SelectType : IdAndName {
            if (ClickMessage == null || ClickCallback == null) {
                clickText.Visible = false;
                clickText.LinkClicked -= this.ClickText_LinkClicked;
            } else {
                this.ClickCallback = ClickCallback;
                clickText.Text = ClickMessage;
                clickText.LinkClicked -= this.ClickText_LinkClicked;
                clickText.LinkClicked += this.ClickText_LinkClicked;
                clickText.Visible = true;
                clickText.Enabled = true;
            }
            this.HeaderLabel.Text = Header;
            this.comboBox1.DataSource = Choices;
            this.comboBox1.DisplayMember = nameof(IdAndName.Name);
            // FindIndex gives -1 when no name matches, and then the combo keeps its own default
            // selection.
            var Initial = Choices.FindIndex(Testee => TryInitialSelection == Testee.Name);
            if (Initial >= 0) {
                this.comboBox1.SelectedIndex = Initial;
            }
        }
        /// <summary>
        /// A successful callback leaves the dialog open. An exception is stored and ends the wait
        /// with No.
        /// </summary>
        private void ClickText_LinkClicked(object sender, EventArgs e) {
            try {
                this.ClickCallback();
            } catch (Exception exception) {
                this.DialogResult = DialogResult.No;
                this.ClickException = exception;
            }
        }

        public SelectType ShowSelectObjectDialog<SelectType>(string Header, List<SelectType> Choices, string ClickMessage = null, Action ClickCallback = null) where SelectType : IdAndName {
            Init(Header, Choices, ClickMessage, ClickCallback);
            // The flag is read before ShowDialog because ShowDialog resets the field. Example:
            // field false gives a local true, so an abort throws.
            var TabsBack = this.TabsBack == false;
            switch (this.ShowDialog()) {
                case DialogResult.OK:
                    // Choices is the combo's DataSource, so SelectedIndex indexes it directly.
                    var Selected = Choices[this.comboBox1.SelectedIndex];
                    this.TryInitialSelection = Selected.Name;
                    return Selected;
                case DialogResult.No:
                    if (this.ClickException != null) {
                        // The control is hidden and sent back before the callback's exception
                        // reaches the caller.
                        this.Visible = false;
                        this.SendToBack();
                        throw this.ClickException;
                    }
                    break;
            }
            this.ClearSelectionString();
            return TabsBack ? throw new LogonAbortException() : default(SelectType);
        }
        /// <summary>
        /// TabsBackwards applies to this one dialog only, because ShowDialog restores the field to
        /// true.
        /// </summary>
        public int ShowSelectIndexDialog<T1>( string p, List<T1> Users, bool TabsBackwards) where T1 : IdAndName {
            this.TabsBack = TabsBackwards;
            return this.ShowSelectIndexDialog<T1>(p, Users);
        }
        internal int ShowSelectIndexDialog<SelectType>(string Header, List<SelectType> Choices) where SelectType : IdAndName {
            Init(Header, Choices);
            var TabsBack = this.TabsBack == false;
            if (DialogResult.OK == this.ShowDialog()) {
                // No ValueMember is set, so SelectedValue is the bound item itself.
                this.TryInitialSelection = ((SelectType)comboBox1.SelectedValue).Name;
                return this.comboBox1.SelectedIndex;
            }
            ClearSelectionString();
            return TabsBack ? throw new LogonAbortException() : -1;
        }

        /// <summary>
        /// Blocks the caller without a modal form. It sleeps 25 ms per pass and calls DoEvents so
        /// the click and key handlers can run. It returns Abort if the control is disposed while
        /// waiting.
        /// </summary>
        private DialogResult ShowDialog() {
            this.Parent.Visible = true;
            this.Visible = true;
            this.BringToFront();
            this.Cursor = Cursors.Arrow;
            this.comboBox1.Focus();
            this.DialogResult = DialogResult.None;
            while (this.DialogResult == DialogResult.None) {
                System.Threading.Thread.Sleep(25);
                System.Windows.Forms.Application.DoEvents();
                if(IsDisposed) {
                    return DialogResult.Abort;
                }
            }
            TabsBack = true;
            return this.DialogResult;
        }

        private void comboBox1_MouseDoubleClick(object sender, MouseEventArgs e) {
            this.DialogResult = DialogResult.OK;
        }

        private void AuthenticateButton_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.OK;
        }

        private void ExitButton_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.Abort;
        }

        /// <summary>
        /// Enter and forward Tab confirm only if focus can move to the OK button. Shift+Tab aborts
        /// only while TabsBack is set.
        /// </summary>
        private void comboBox1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
            if (e.KeyCode == Keys.Enter) {
                if (this.AuthenticateButton.Focus()) {
                    this.DialogResult = DialogResult.OK;
                }
            } else if(this.TabsBack && e.Shift && e.KeyCode == Keys.Tab) {
                if (this.ExitButton.Focus()) {
                    this.DialogResult = DialogResult.Abort;
                }
            } else if(e.Shift == false && e.KeyCode == Keys.Tab && this.AuthenticateButton.Focus()) {
                this.DialogResult = DialogResult.OK;
            }
        }

        public void SetSelectionString(string p) {
            TryInitialSelection = p;
        }

        /// <summary>
        /// Returns the cleared value so callers can still read it.
        /// </summary>
        public string ClearSelectionString() {
            var clearSelectionString = TryInitialSelection;
            TryInitialSelection = null;
            return clearSelectionString;
        }

        private void SelectNameAndIDControl_Load(object sender, EventArgs e) {

        }

        private void comboBox1_SelectedValueChanged(object sender, EventArgs e) {
            if (comboBox1.SelectedValue is IdAndName SelectedItem) {
                this.LblInfoText.Text = SelectedItem.InfoText;
                this.AutoRefreshInfoText();
                this.pictureBox1.Image = SelectedItem.Icon;
                this.toolTip1.SetToolTip(this.pictureBox1, SelectedItem.IconDescription);
            }
        }

        /// <summary>
        /// While the selected item's ID is negative, this re-reads InfoText every second.
        /// BeginInvoke marshals each repeat back to the UI thread. The icon and tooltip are set
        /// once the ID is non-negative, and polling stops when InfoText is empty.
        /// </summary>
        private void AutoRefreshInfoText() {
            if(comboBox1.SelectedValue is IdAndName SelectedItem && !String.IsNullOrEmpty(SelectedItem.InfoText)) {
                this.LblInfoText.Text = SelectedItem.InfoText;
                if(SelectedItem.ID < 0) {
                    System.Threading.Tasks.Task.Delay(1000).ContinueWith(t=>this.BeginInvoke(new Action(this.AutoRefreshInfoText)));
                } else {
                    this.pictureBox1.Image = SelectedItem.Icon;
                    this.toolTip1.SetToolTip(this.pictureBox1, SelectedItem.IconDescription);
                }
            }
        }
    }
}
