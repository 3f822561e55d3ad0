using System;
using System.Windows.Forms;

using IxvoTia.OfficeKit;

namespace IxvoTia.OfficeKit.Logon
{
    /// <summary>
    /// Summary description for EnterPasswordControl.
    /// </summary>
    public partial class EnterPasswordControl : System.Windows.Forms.UserControl, IEnterPasswordControl
    {
        private DialogResult DialogResult;

        public EnterPasswordControl()
        {
            this.SuspendLayout();
            this.InitializeComponent();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ResumeLayout(false);
        }

        /// <param name="NickName"></param>
        /// <param name="TryCount"></param>
        /// <returns></returns>
        public string ShowDialog(string NickName, int TryCount)
        {
            // Only attempts 1 to 3 have a colour scheme: blue, then gold, then dark red. Any other
            // value keeps the colours from the previous call.
            switch (TryCount)
            {
                case 1:
                    this.BackColor = System.Drawing.Color.DarkBlue;
                    this.VersuchNrLabel.ForeColor = System.Drawing.Color.White;
                    this.NickNameLabel.ForeColor = System.Drawing.Color.White;
                    this.label1.ForeColor = System.Drawing.Color.White;
                    break;

                case 2:
                    this.BackColor = System.Drawing.Color.Gold;
                    this.VersuchNrLabel.ForeColor = System.Drawing.Color.Black;
                    this.NickNameLabel.ForeColor = System.Drawing.Color.Black;
                    this.label1.ForeColor = System.Drawing.Color.Black;
                    break;

                case 3:
                    this.BackColor = System.Drawing.Color.DarkRed;
                    this.VersuchNrLabel.ForeColor = System.Drawing.Color.White;
                    this.NickNameLabel.ForeColor = System.Drawing.Color.White;
                    this.label1.ForeColor = System.Drawing.Color.White;
                    break;
            }

            this.NickNameLabel.Text = NickName;
            this.VersuchNrLabel.Text = TryCount.ToString();
            // Clears the password from any earlier attempt or from the designer's default text.
            this.PasswordBox.Text = String.Empty;
            

            // Both OK and Abort come only from this control's own buttons and keys, and anything
            // other than OK becomes a LogonAbortException.
            if (DialogResult.OK == this.ShowDialog())
                return this.PasswordBox.Text;

            throw new LogonAbortException("Abort on Password enter.");

        }


        /// <summary>
        /// Blocks the caller the way a modal dialog does, but stays embedded in its parent. It
        /// needs a non-null Parent.
        /// </summary>
        private DialogResult ShowDialog()
        {
            //Set this control to the front and make it visible
            this.Parent.Visible = true;
            this.Visible = true;
            this.BringToFront();
            this.Cursor = Cursors.Arrow;

            this.PasswordBox.Focus();

            //Do nothing but wait and check the flags.  Once the flags tell us that the
            //user has completed thier input, we can exit this loop and return control to the caller.
            DialogResult = System.Windows.Forms.DialogResult.None;
            // The loop ends when a handler sets the flag or when this control is disposed along
            // with its hosting window. DoEvents pumps the messages that
            // deliver those clicks and keys, and without it this thread would never see them. The
            // 25 ms sleep keeps the wait from spinning at full CPU.
            while (DialogResult == System.Windows.Forms.DialogResult.None && !this.IsDisposed)
            {
                //'Thread.Sleep for about 25ms to give all those
                //'background thread a chance to do some work before we check the flag
                System.Threading.Thread.Sleep(25);

                //Should not need this, but I threw it in just to make sure the thread didn't get locked it in a loop somewhere
                System.Windows.Forms.Application.DoEvents();
            }

            //Return control back to the caller, allowing then to retrieve the
            //values entered by thge user.
            return DialogResult;
        }

        private void AuthenticateButton_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void ExitButton_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Abort;
        }

        private void PaswwordBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    {
                        // Return confirms only if focus actually moves to the OK button.
                        if (this.AuthenticateButton.Focus())
                            this.DialogResult = DialogResult.OK;
                        break;
                    }
                case Keys.Tab:
                    {
                        // Shift+Tab counts as cancel and plain Tab as confirm, so leaving the box
                        // by keyboard always ends the wait.
                        if (e.Shift)
                        {
                            if (this.ExitButton.Focus())
                                this.DialogResult = DialogResult.Abort;
                        }
                        else
                        {
                            if (this.AuthenticateButton.Focus())
                                this.DialogResult = DialogResult.OK;
                        }
                        break;
                    }
            }
        }

    }
}
