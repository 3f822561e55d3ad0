namespace IxvoTia.OfficeKit.Logon
{
    partial class EnterPasswordControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label VersuchNrLabel;
        private System.Windows.Forms.Label NickNameLabel;
        private System.Windows.Forms.Label label1;
        private IxvoTia.Wo5.GUITools.OKButton AuthenticateButton;
        private IxvoTia.Wo5.GUITools.OKButton ExitButton;
        private IxvoTia.Wo5.GUITools.OKTextboxLight PasswordBox;
        private IxvoTia.Wo5.GUITools.OKBorderEdge BorderEdgeTop;
        private IxvoTia.Wo5.GUITools.OKBorderEdge BorderEdgeLeft;
        private IxvoTia.Wo5.GUITools.OKBorderEdge BorderEdgeRight;
        private IxvoTia.Wo5.GUITools.OKBorderEdge BorderEdgeBottom;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.VersuchNrLabel = new System.Windows.Forms.Label();
            this.NickNameLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.AuthenticateButton = new IxvoTia.Wo5.GUITools.OKButton();
            this.ExitButton = new IxvoTia.Wo5.GUITools.OKButton();
            this.PasswordBox = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.BorderEdgeTop = new IxvoTia.Wo5.GUITools.OKBorderEdge();
            this.BorderEdgeLeft = new IxvoTia.Wo5.GUITools.OKBorderEdge();
            this.BorderEdgeRight = new IxvoTia.Wo5.GUITools.OKBorderEdge();
            this.BorderEdgeBottom = new IxvoTia.Wo5.GUITools.OKBorderEdge();
            this.SuspendLayout();
            // 
            // VersuchNrLabel
            // 
            this.VersuchNrLabel.AutoSize = true;
            this.VersuchNrLabel.BackColor = System.Drawing.Color.Transparent;
            this.VersuchNrLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VersuchNrLabel.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.VersuchNrLabel.Location = new System.Drawing.Point(13, 17);
            this.VersuchNrLabel.Name = "VersuchNrLabel";
            this.VersuchNrLabel.Size = new System.Drawing.Size(14, 13);
            this.VersuchNrLabel.TabIndex = 8;
            this.VersuchNrLabel.Text = "1";
            // 
            // NickNameLabel
            // 
            this.NickNameLabel.AutoSize = true;
            this.NickNameLabel.BackColor = System.Drawing.Color.Transparent;
            this.NickNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NickNameLabel.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.NickNameLabel.Location = new System.Drawing.Point(180, 17);
            this.NickNameLabel.Name = "NickNameLabel";
            this.NickNameLabel.Size = new System.Drawing.Size(44, 13);
            this.NickNameLabel.TabIndex = 6;
            this.NickNameLabel.Text = "Nutzer";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.label1.Location = new System.Drawing.Point(28, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(150, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "ter Passwort Versuch für ";
            // 
            // AuthenticateButton
            // 
            this.AuthenticateButton.Location = new System.Drawing.Point(174, 150);
            this.AuthenticateButton.Name = "AuthenticateButton";
            this.AuthenticateButton.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            this.AuthenticateButton.Size = new System.Drawing.Size(100, 28);
            this.AuthenticateButton.TabIndex = 11;
            this.AuthenticateButton.Values.Text = "OK";
            this.AuthenticateButton.Click += new System.EventHandler(this.AuthenticateButton_Click);
            // 
            // ExitButton
            // 
            this.ExitButton.Location = new System.Drawing.Point(280, 150);
            this.ExitButton.Name = "ExitButton";
            this.ExitButton.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            this.ExitButton.Size = new System.Drawing.Size(100, 28);
            this.ExitButton.TabIndex = 12;
            this.ExitButton.Values.Text = "Abbrechen";
            this.ExitButton.Click += new System.EventHandler(this.ExitButton_Click);
            // 
            // PasswordBox
            // 
            this.PasswordBox.Chars_Allowed = "";
            this.PasswordBox.Location = new System.Drawing.Point(174, 116);
            this.PasswordBox.MarkTextOnEnter = true;
            this.PasswordBox.Name = "PasswordBox";
            this.PasswordBox.PasswordChar = '●';
            this.PasswordBox.ProvidedInfo = "";
            this.PasswordBox.Size = new System.Drawing.Size(206, 20);
            this.PasswordBox.TabIndex = 13;
            this.PasswordBox.TabOnEnterKey = true;
            this.PasswordBox.Text = "OKTextboxLight1";
            this.PasswordBox.UseSystemPasswordChar = true;
            this.PasswordBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.PaswwordBox_PreviewKeyDown);
            // 
            // BorderEdgeTop
            // 
            this.BorderEdgeTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.BorderEdgeTop.Location = new System.Drawing.Point(0, 0);
            this.BorderEdgeTop.Name = "BorderEdgeTop";
            this.BorderEdgeTop.Size = new System.Drawing.Size(400, 3);
            this.BorderEdgeTop.StateCommon.Width = 3;
            this.BorderEdgeTop.TabIndex = 14;
            this.BorderEdgeTop.TabStop = false;
            this.BorderEdgeTop.Text = "okBorderEdge1";
            // 
            // BorderEdgeLeft
            // 
            this.BorderEdgeLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.BorderEdgeLeft.Location = new System.Drawing.Point(0, 3);
            this.BorderEdgeLeft.Name = "BorderEdgeLeft";
            this.BorderEdgeLeft.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.BorderEdgeLeft.Size = new System.Drawing.Size(3, 197);
            this.BorderEdgeLeft.StateCommon.Width = 3;
            this.BorderEdgeLeft.TabIndex = 15;
            this.BorderEdgeLeft.TabStop = false;
            this.BorderEdgeLeft.Text = "okBorderEdge1";
            // 
            // BorderEdgeRight
            // 
            this.BorderEdgeRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.BorderEdgeRight.Location = new System.Drawing.Point(397, 3);
            this.BorderEdgeRight.Name = "BorderEdgeRight";
            this.BorderEdgeRight.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.BorderEdgeRight.Size = new System.Drawing.Size(3, 197);
            this.BorderEdgeRight.StateCommon.Width = 3;
            this.BorderEdgeRight.TabIndex = 16;
            this.BorderEdgeRight.TabStop = false;
            this.BorderEdgeRight.Text = "okBorderEdge1";
            // 
            // BorderEdgeBottom
            // 
            this.BorderEdgeBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BorderEdgeBottom.Location = new System.Drawing.Point(3, 197);
            this.BorderEdgeBottom.Name = "BorderEdgeBottom";
            this.BorderEdgeBottom.Size = new System.Drawing.Size(394, 3);
            this.BorderEdgeBottom.StateCommon.Width = 3;
            this.BorderEdgeBottom.TabIndex = 17;
            this.BorderEdgeBottom.TabStop = false;
            this.BorderEdgeBottom.Text = "okBorderEdge1";
            // 
            // EnterPasswordControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.DarkBlue;
            this.Controls.Add(this.BorderEdgeBottom);
            this.Controls.Add(this.BorderEdgeRight);
            this.Controls.Add(this.BorderEdgeLeft);
            this.Controls.Add(this.BorderEdgeTop);
            this.Controls.Add(this.PasswordBox);
            this.Controls.Add(this.ExitButton);
            this.Controls.Add(this.AuthenticateButton);
            this.Controls.Add(this.VersuchNrLabel);
            this.Controls.Add(this.NickNameLabel);
            this.Controls.Add(this.label1);
            this.MaximumSize = new System.Drawing.Size(500, 310);
            this.MinimumSize = new System.Drawing.Size(292, 100);
            this.Name = "EnterPasswordControl";
            this.Size = new System.Drawing.Size(400, 200);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
