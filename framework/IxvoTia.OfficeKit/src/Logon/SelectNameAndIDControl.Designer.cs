namespace IxvoTia.OfficeKit.Logon {
    partial class SelectNameAndIDControl {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.AuthenticateButton = new IxvoTia.Wo5.GUITools.OKButton();
            this.ExitButton = new IxvoTia.Wo5.GUITools.OKButton();
            this.comboBox1 = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonComboBox();
            this.BorderEdgeBottom = new IxvoTia.Wo5.GUITools.OKBorderEdge();
            this.BorderEdgeRight = new IxvoTia.Wo5.GUITools.OKBorderEdge();
            this.BorderEdgeLeft = new IxvoTia.Wo5.GUITools.OKBorderEdge();
            this.BorderEdgeTop = new IxvoTia.Wo5.GUITools.OKBorderEdge();
            this.HeaderLabel = new IxvoTia.Wo5.GUITools.OKLabel();
            this.clickText = new IxvoTia.Wo5.GUITools.OKLinkLabel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.LblInfoText = new IxvoTia.Wo5.GUITools.OKLabel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // AuthenticateButton
            // 
            this.AuthenticateButton.CausesValidation = false;
            this.AuthenticateButton.Location = new System.Drawing.Point(89, 147);
            this.AuthenticateButton.Name = "AuthenticateButton";
            this.AuthenticateButton.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            this.AuthenticateButton.Size = new System.Drawing.Size(100, 28);
            this.AuthenticateButton.TabIndex = 1;
            this.AuthenticateButton.Values.Text = "OK";
            this.AuthenticateButton.Click += new System.EventHandler(this.AuthenticateButton_Click);
            // 
            // ExitButton
            // 
            this.ExitButton.CausesValidation = false;
            this.ExitButton.Location = new System.Drawing.Point(195, 147);
            this.ExitButton.Name = "ExitButton";
            this.ExitButton.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            this.ExitButton.Size = new System.Drawing.Size(100, 28);
            this.ExitButton.TabIndex = 2;
            this.ExitButton.Values.Text = "Abbrechen";
            this.ExitButton.Click += new System.EventHandler(this.ExitButton_Click);
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.DropDownWidth = 206;
            this.comboBox1.FormattingEnabled = false;
            this.comboBox1.Location = new System.Drawing.Point(89, 111);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            this.comboBox1.Size = new System.Drawing.Size(206, 21);
            this.comboBox1.TabIndex = 0;
            this.comboBox1.SelectedValueChanged += new System.EventHandler(this.comboBox1_SelectedValueChanged);
            this.comboBox1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.comboBox1_MouseDoubleClick);
            this.comboBox1.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.comboBox1_PreviewKeyDown);
            // 
            // BorderEdgeBottom
            // 
            this.BorderEdgeBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BorderEdgeBottom.Location = new System.Drawing.Point(2, 198);
            this.BorderEdgeBottom.Name = "BorderEdgeBottom";
            this.BorderEdgeBottom.Size = new System.Drawing.Size(396, 2);
            this.BorderEdgeBottom.StateCommon.Color1 = System.Drawing.Color.DarkGray;
            this.BorderEdgeBottom.StateCommon.Width = 2;
            this.BorderEdgeBottom.TabIndex = 21;
            this.BorderEdgeBottom.TabStop = false;
            this.BorderEdgeBottom.Text = "okBorderEdge1";
            // 
            // BorderEdgeRight
            // 
            this.BorderEdgeRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.BorderEdgeRight.Location = new System.Drawing.Point(398, 2);
            this.BorderEdgeRight.Name = "BorderEdgeRight";
            this.BorderEdgeRight.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.BorderEdgeRight.Size = new System.Drawing.Size(2, 198);
            this.BorderEdgeRight.StateCommon.Color1 = System.Drawing.Color.DarkGray;
            this.BorderEdgeRight.StateCommon.Width = 2;
            this.BorderEdgeRight.TabIndex = 20;
            this.BorderEdgeRight.TabStop = false;
            this.BorderEdgeRight.Text = "okBorderEdge1";
            // 
            // BorderEdgeLeft
            // 
            this.BorderEdgeLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.BorderEdgeLeft.Location = new System.Drawing.Point(0, 2);
            this.BorderEdgeLeft.Name = "BorderEdgeLeft";
            this.BorderEdgeLeft.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.BorderEdgeLeft.Size = new System.Drawing.Size(2, 198);
            this.BorderEdgeLeft.StateCommon.Color1 = System.Drawing.Color.DarkGray;
            this.BorderEdgeLeft.StateCommon.Width = 2;
            this.BorderEdgeLeft.TabIndex = 19;
            this.BorderEdgeLeft.TabStop = false;
            this.BorderEdgeLeft.Text = "okBorderEdge1";
            // 
            // BorderEdgeTop
            // 
            this.BorderEdgeTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.BorderEdgeTop.Location = new System.Drawing.Point(0, 0);
            this.BorderEdgeTop.Name = "BorderEdgeTop";
            this.BorderEdgeTop.Size = new System.Drawing.Size(400, 2);
            this.BorderEdgeTop.StateCommon.Color1 = System.Drawing.Color.DarkGray;
            this.BorderEdgeTop.StateCommon.Width = 2;
            this.BorderEdgeTop.TabIndex = 18;
            this.BorderEdgeTop.TabStop = false;
            this.BorderEdgeTop.Text = "okBorderEdge1";
            // 
            // HeaderLabel
            // 
            this.HeaderLabel.AutoSize = false;
            this.HeaderLabel.Location = new System.Drawing.Point(38, 36);
            this.HeaderLabel.Name = "HeaderLabel";
            this.HeaderLabel.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.ProfessionalSystem;
            this.HeaderLabel.Size = new System.Drawing.Size(339, 26);
            this.HeaderLabel.StateCommon.ShortText.Color1 = System.Drawing.Color.Black;
            this.HeaderLabel.StateCommon.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HeaderLabel.TabIndex = 22;
            this.HeaderLabel.TabStop = false;
            this.HeaderLabel.Values.Text = "HeaderLabel";
            // 
            // clickText
            // 
            this.clickText.Location = new System.Drawing.Point(38, 78);
            this.clickText.Name = "clickText";
            this.clickText.Size = new System.Drawing.Size(60, 20);
            this.clickText.TabIndex = 23;
            this.clickText.Values.Text = "Click text";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(67, 113);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.TabIndex = 24;
            this.pictureBox1.TabStop = false;
            // 
            // LblInfoText
            // 
            this.LblInfoText.AutoSize = false;
            this.LblInfoText.Location = new System.Drawing.Point(38, 59);
            this.LblInfoText.Name = "LblInfoText";
            this.LblInfoText.Size = new System.Drawing.Size(326, 21);
            this.LblInfoText.TabIndex = 26;
            this.LblInfoText.TabStop = false;
            this.LblInfoText.Values.Text = "Info Text";
            // 
            // SelectNameAndIDControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.LblInfoText);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.clickText);
            this.Controls.Add(this.HeaderLabel);
            this.Controls.Add(this.BorderEdgeBottom);
            this.Controls.Add(this.BorderEdgeRight);
            this.Controls.Add(this.BorderEdgeLeft);
            this.Controls.Add(this.BorderEdgeTop);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.ExitButton);
            this.Controls.Add(this.AuthenticateButton);
            this.MaximumSize = new System.Drawing.Size(500, 310);
            this.MinimumSize = new System.Drawing.Size(292, 100);
            this.Name = "SelectNameAndIDControl";
            this.Size = new System.Drawing.Size(400, 200);
            this.Load += new System.EventHandler(this.SelectNameAndIDControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private IxvoTia.Wo5.GUITools.OKButton AuthenticateButton;
        private IxvoTia.Wo5.GUITools.OKButton ExitButton;
        private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonComboBox comboBox1;
        private IxvoTia.Wo5.GUITools.OKBorderEdge BorderEdgeBottom;
        private IxvoTia.Wo5.GUITools.OKBorderEdge BorderEdgeRight;
        private IxvoTia.Wo5.GUITools.OKBorderEdge BorderEdgeLeft;
        private IxvoTia.Wo5.GUITools.OKBorderEdge BorderEdgeTop;
        private IxvoTia.Wo5.GUITools.OKLabel HeaderLabel;
        private IxvoTia.Wo5.GUITools.OKLinkLabel clickText;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ToolTip toolTip1;
        private IxvoTia.Wo5.GUITools.OKLabel LblInfoText;
    }
}
