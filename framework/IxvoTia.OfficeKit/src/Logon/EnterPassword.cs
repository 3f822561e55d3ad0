/*
 * Borderless password prompt that shows the user's nick name and attempt number, clears the
 * password box and runs modally over an owner window. It returns the typed text when the user
 * confirms, and throws LogonAbortException otherwise. Each button carries its own DialogResult (OK
 * or Cancel), so a click closes the modal form with that result. The red back colour matches the
 * TransparencyKey, so red areas turn see-through and the background image gives the window its
 * outline.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace IxvoTia.OfficeKit.Logon
{

    /// <summary>
    /// Summary description for EnterPassword.
    /// </summary>
    public class EnterPassword : System.Windows.Forms.Form
    {
        private Label label1;
        private Label NickNameLabel;
        private TextBox PasswordBox;
        private Label VersuchNrLabel;
        private Button AuthenticateButton;
        private Button ExitButton;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Eingabeform für das Passwort
        /// </summary>
        internal EnterPassword()
        {
            this.SuspendLayout();
            this.InitializeComponent();
            // This runs after InitializeComponent, so Dpi scaling against a 96 DPI base replaces
            // the Inherit mode the designer code sets. Layout stays suspended until ResumeLayout.
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Bedeckt
        /// </summary>
        /// <returns></returns>
        private DialogResult ShowDialog()
        {
            // Calls to the parameterless ShowDialog from inside this class get Cancel and show
            // nothing. The owner overload used below is the inherited Form method and is not
            // affected.
            return DialogResult.Cancel;
        }

        /// <summary>
        /// Abfrage der Benutzereingabe für Passwort
        /// </summary>
        /// <param name="NickName"></param>
        /// <param name="TryCount"></param>
        /// <returns></returns>
        internal string ShowDialog(string NickName, int TryCount, IWin32Window owner)
        {
            NickNameLabel.Text = NickName;
            VersuchNrLabel.Text = TryCount.ToString();
            // Clearing the box means no text from an earlier attempt can be returned.
            PasswordBox.Text = string.Empty;

            // Only AuthenticateButton yields OK. ExitButton or any other close yields a non-OK
            // result and falls through to the throw.
            if (DialogResult.OK == this.ShowDialog(owner))
                return PasswordBox.Text;

            throw new LogonAbortException("Abort on Password enter.");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows-Forms

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnterPassword));
            this.label1 = new System.Windows.Forms.Label();
            this.NickNameLabel = new System.Windows.Forms.Label();
            this.PasswordBox = new System.Windows.Forms.TextBox();
            this.VersuchNrLabel = new System.Windows.Forms.Label();
            this.AuthenticateButton = new System.Windows.Forms.Button();
            this.ExitButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.label1.Location = new System.Drawing.Point(22, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(150, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "ter Passwort Versuch für ";
            // 
            // NickNameLabel
            // 
            this.NickNameLabel.AutoSize = true;
            this.NickNameLabel.BackColor = System.Drawing.Color.Transparent;
            this.NickNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NickNameLabel.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.NickNameLabel.Location = new System.Drawing.Point(143, 24);
            this.NickNameLabel.Name = "NickNameLabel";
            this.NickNameLabel.Size = new System.Drawing.Size(44, 13);
            this.NickNameLabel.TabIndex = 1;
            this.NickNameLabel.Text = "Nutzer";
            // 
            // PasswordBox
            // 
            this.PasswordBox.Location = new System.Drawing.Point(11, 40);
            this.PasswordBox.Name = "PasswordBox";
            this.PasswordBox.PasswordChar = '#';
            this.PasswordBox.Size = new System.Drawing.Size(269, 20);
            this.PasswordBox.TabIndex = 2;
            // 
            // VersuchNrLabel
            // 
            this.VersuchNrLabel.AutoSize = true;
            this.VersuchNrLabel.BackColor = System.Drawing.Color.Transparent;
            this.VersuchNrLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VersuchNrLabel.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.VersuchNrLabel.Location = new System.Drawing.Point(12, 24);
            this.VersuchNrLabel.Name = "VersuchNrLabel";
            this.VersuchNrLabel.Size = new System.Drawing.Size(14, 13);
            this.VersuchNrLabel.TabIndex = 3;
            this.VersuchNrLabel.Text = "1";
            // 
            // AuthenticateButton
            // 
            this.AuthenticateButton.BackColor = System.Drawing.Color.LightSteelBlue;
            this.AuthenticateButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.AuthenticateButton.Location = new System.Drawing.Point(68, 67);
            this.AuthenticateButton.Name = "AuthenticateButton";
            this.AuthenticateButton.Size = new System.Drawing.Size(75, 23);
            this.AuthenticateButton.TabIndex = 4;
            this.AuthenticateButton.Text = "Verifizieren";
            this.AuthenticateButton.UseVisualStyleBackColor = false;
            // 
            // ExitButton
            // 
            this.ExitButton.BackColor = System.Drawing.Color.LightSteelBlue;
            this.ExitButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ExitButton.Location = new System.Drawing.Point(149, 67);
            this.ExitButton.MaximumSize = new System.Drawing.Size(75, 23);
            this.ExitButton.MinimumSize = new System.Drawing.Size(75, 23);
            this.ExitButton.Name = "ExitButton";
            this.ExitButton.Size = new System.Drawing.Size(75, 23);
            this.ExitButton.TabIndex = 4;
            this.ExitButton.Text = "Abbruch";
            this.ExitButton.UseVisualStyleBackColor = false;
            // 
            // EnterPassword
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.Red;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(292, 100);
            this.Controls.Add(this.ExitButton);
            this.Controls.Add(this.AuthenticateButton);
            this.Controls.Add(this.VersuchNrLabel);
            this.Controls.Add(this.PasswordBox);
            this.Controls.Add(this.NickNameLabel);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximumSize = new System.Drawing.Size(292, 100);
            this.MinimumSize = new System.Drawing.Size(292, 100);
            this.Name = "EnterPassword";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "EnterPassword";
            this.TransparencyKey = System.Drawing.Color.Red;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
