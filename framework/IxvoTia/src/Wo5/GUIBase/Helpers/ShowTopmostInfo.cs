/*
 * Shows a topmost dialog without a taskbar entry that stands in for a message box, with German
 * button labels. The constructor loads the message into the read-only text box as RTF, or as plain
 * text when that fails. It then maps the MessageBoxButtons choice onto up to three buttons, sets
 * their results, Escape and Enter targets and initial focus, and defers the default-button focus
 * to the Shown event. SizeButtons lays the buttons out in three equal slots and reruns on every
 * resize. Clicking any button copies its DialogResult to the form and hides it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.Wo5.GUIBase.Helpers
{
    public class ShowTopmostInfo : KryptonForm
    {
        #region Form-Designer Stuff
        private System.ComponentModel.IContainer components = null;
        private Button button1;
        private Button button2;
        private Button button3;
        private RichTextBox richTextBox1;


        public ShowTopmostInfo()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Header replaces the caption only when non-empty; a null or empty Message leaves the text
        /// box blank; a null Icon hides the caption icon.
        /// </summary>
        public ShowTopmostInfo(String Message, String Header, MessageBoxButtons Buttons, Icon Icon, MessageBoxDefaultButton Default)
            : this()
        {

            if (!string.IsNullOrEmpty(Header))
            {
                this.Text = Header;
            }


            if (!string.IsNullOrEmpty(Message))
            {

                // Setting Rtf throws for text that is not valid RTF, so plain strings land in the
                // catch and are shown unchanged.
                try
                {
                    richTextBox1.Rtf = Message;
                }
                catch
                {
                    richTextBox1.Text = Message;
                }
            }

            if (Icon != null)
            {
                this.Icon = Icon;
                this.ShowIcon = true;
            }
            else
            {
                this.ShowIcon = false;
            }

            // button1 sits at the right, button2 in the middle and button3 at the left, so
            // YesNoCancel reads Ja, Nein, Abbrechen from left to right. The Cancel, Abort or No
            // choice is on button1 in every case but OK.
            switch (Buttons)
            {
                // No CancelButton or AcceptButton is set here, so neither Escape nor Enter has a
                // fixed target.
                case MessageBoxButtons.AbortRetryIgnore:
                    this.button3.DialogResult = DialogResult.Ignore;
                    this.button2.DialogResult = DialogResult.Retry;
                    this.button1.DialogResult = DialogResult.Abort;
                    this.button3.Text = "Ignorieren";
                    this.button2.Text = "Wiederholen";
                    this.button1.Text = "Abbrechen";
                    this.button1.Visible = true;
                    this.button2.Visible = true;
                    this.button3.Visible = true;
                    button1.Focus();
                    break;
                case MessageBoxButtons.OKCancel:
                    this.button1.DialogResult = DialogResult.Cancel;
                    this.button2.DialogResult = DialogResult.OK;
                    button1.Text = "Abbrechen";
                    button2.Text = "OK";
                    this.button1.Visible = true;
                    this.button2.Visible = true;
                    this.button3.Visible = false;
                    button1.Focus();
                    this.CancelButton = this.button1;
                    this.AcceptButton = this.button2;
                    break;
                // Only Escape is mapped, to Abbrechen; Enter has no accept target in this layout,
                // and the same holds for YesNoCancel below.
                case MessageBoxButtons.RetryCancel:
                    this.button1.DialogResult = DialogResult.Cancel;
                    this.button2.DialogResult = DialogResult.Retry;
                    button1.Text = "Abbrechen";
                    button2.Text = "Wiederholen";
                    this.button1.Visible = true;
                    this.button2.Visible = true;
                    this.button3.Visible = false;
                    button1.Focus();
                    this.CancelButton = this.button1;
                    break;
                case MessageBoxButtons.YesNo:
                    this.button1.DialogResult = DialogResult.No;
                    this.button2.DialogResult = DialogResult.Yes;
                    button1.Text = "Nein";
                    button2.Text = "Ja";
                    this.button1.Visible = true;
                    this.button2.Visible = true;
                    this.button3.Visible = false;
                    button1.Focus();
                    this.CancelButton = this.button1;
                    this.AcceptButton = this.button2;
                    break;
                case MessageBoxButtons.YesNoCancel:
                    this.button1.DialogResult = DialogResult.Cancel;
                    this.button2.DialogResult = DialogResult.No;
                    this.button3.DialogResult = DialogResult.Yes;
                    button1.Text = "Abbrechen";
                    button2.Text = "Nein";
                    button3.Text = "Ja";
                    this.button1.Visible = true;
                    this.button2.Visible = true;
                    this.button3.Visible = true;
                    button1.Focus();
                    this.CancelButton = this.button1;
                    break;
                case MessageBoxButtons.OK:
                // Any unlisted value falls back to a single middle OK button, which both Enter and
                // Escape trigger.
                default:
                    this.button2.DialogResult = DialogResult.OK;
                    this.button1.Visible = false;
                    this.button2.Visible = true;
                    this.button3.Visible = false;
                    button2.Text = "OK";
                    button2.Focus();
                    this.CancelButton = this.button2;
                    this.AcceptButton = this.button2;
                    break;
            }

            // Focus calls in the constructor run before the handle exists and may have no effect,
            // so Default is applied once the form is shown, only when the requested button is visible.
            this.Shown += delegate
            {
                switch (Default)
                {
                    // Example: YesNo with Button2 focuses the middle Ja button, while Button3 with
                    // YesNo calls no Focus because button3 is hidden.
                    case MessageBoxDefaultButton.Button2:
                        if (this.button2.Visible)
                        {
                            this.button2.Focus();
                        }
                        break;
                    case MessageBoxDefaultButton.Button3:
                        if (this.button3.Visible)
                        {
                            this.button3.Focus();
                        }
                        break;
                    case MessageBoxDefaultButton.Button1:
                        if (this.button1.Visible)
                        {
                            this.button1.Focus();
                        }
                        break;
                }
            };


            this.SizeButtons();
        }
        private void SizeButtons()
        {
            // Example with the designer size: width 292 and padding 5 + 5 give 292 / 3 - 10 = 87
            // per button. button1 goes to 292 - 5 - 87 = 200, button3 to 5, and button2 to 146 -
            // 43 = 103, with integer halves truncating.
            int newWidth = this.ClientSize.Width / 3 - this.Padding.Horizontal;
            button1.Width = newWidth;
            button2.Width = newWidth;
            button3.Width = newWidth;

            // Uses ClientSize, not the outer Width including the border, so the right button stays
            // inside the client area.
            button1.Left = this.ClientSize.Width - this.Padding.Right - button1.Width;
            button3.Left = Padding.Left;
            button2.Left = this.ClientSize.Width / 2 - newWidth / 2;

        }

        protected override void OnResize(EventArgs e)
        {
            // Buttons are repositioned before base.OnResize raises Resize, so handlers already see
            // the new layout.
            this.SizeButtons();
            base.OnResize(e);
        }

        void ExitButton_Click(object sender, EventArgs e)
        {
            // Only a Button sender is handled; any other sender leaves the dialog open.
            Button btClicked = sender as Button;
            if (btClicked == null)
            {
                return;
            }
            // The form takes the clicked button's preset result and is then hidden, not closed.
            this.DialogResult = btClicked.DialogResult;
            Hide();
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="ShowTopmostInfo"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(215, 260);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.ExitButton_Click);
            // 
            // button2
            // 
            this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.button2.Location = new System.Drawing.Point(109, 260);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 2;
            this.button2.Text = "button1";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.ExitButton_Click);
            // 
            // button3
            // 
            this.button3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.button3.Location = new System.Drawing.Point(2, 260);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(75, 23);
            this.button3.TabIndex = 2;
            this.button3.Text = "button1";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.ExitButton_Click);
            // 
            // richTextBox1
            // 
            this.richTextBox1.AcceptsTab = true;
            this.richTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.richTextBox1.AutoWordSelection = true;
            this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox1.Location = new System.Drawing.Point(7, 3);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.Size = new System.Drawing.Size(278, 251);
            this.richTextBox1.TabIndex = 3;
            this.richTextBox1.Text = "";
            // 
            // ShowTopmostInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(292, 295);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShowTopmostInfo";
            this.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.ShowInTaskbar = false;
            this.Text = "ShowTopmostInfo";
            this.TopMost = true;
            this.ResumeLayout(false);

        }
        #endregion


        #endregion

    }
}
