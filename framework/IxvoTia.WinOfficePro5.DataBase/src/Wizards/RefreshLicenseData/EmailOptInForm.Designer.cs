namespace IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData
{
    partial class EmailOptInForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailOptInForm));
            this.tbOptInCode = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.btOK = new IxvoTia.Wo5.GUITools.OKButton();
            this.btAbort = new IxvoTia.Wo5.GUITools.OKButton();
            this.tbOptInText = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.customGUIScaling1 = new IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling(this.components);
            this.lblAktivierungsCode = new IxvoTia.Wo5.GUITools.OKLabel();
            this.tbValidierung = new IxvoTia.Wo5.GUITools.OKTextbox();
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).BeginInit();
            this.SuspendLayout();
            // 
            // tbOptInCode
            // 
            this.tbOptInCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbOptInCode.Chars_Allowed = "";
            this.tbOptInCode.Location = new System.Drawing.Point(157, 193);
            this.tbOptInCode.MarkTextOnEnter = true;
            this.tbOptInCode.Name = "tbOptInCode";
            this.tbOptInCode.PCS = null;
            this.tbOptInCode.ProvidedInfo = "";
            this.tbOptInCode.Size = new System.Drawing.Size(310, 23);
            this.tbOptInCode.TabIndex = 0;
            this.tbOptInCode.TabOnEnterKey = true;
            this.tbOptInCode.TextChanged += new System.EventHandler(this.tbOptInCode_TextChanged);
            // 
            // btOK
            // 
            this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btOK.Location = new System.Drawing.Point(157, 296);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(152, 30);
            this.btOK.TabIndex = 1;
            this.btOK.Values.Text = "Bestätigen";
            // 
            // btAbort
            // 
            this.btAbort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btAbort.Location = new System.Drawing.Point(315, 296);
            this.btAbort.Name = "btAbort";
            this.btAbort.Size = new System.Drawing.Size(152, 30);
            this.btAbort.TabIndex = 2;
            this.btAbort.Values.Text = "Abbrechen";
            // 
            // tbOptInText
            // 
            this.tbOptInText.Chars_Allowed = "";
            this.tbOptInText.Location = new System.Drawing.Point(23, 22);
            this.tbOptInText.MarkTextOnEnter = false;
            this.tbOptInText.Multiline = true;
            this.tbOptInText.Name = "tbOptInText";
            this.tbOptInText.PCS = null;
            this.tbOptInText.ProvidedInfo = "";
            this.tbOptInText.ReadOnly = true;
            this.tbOptInText.Size = new System.Drawing.Size(444, 155);
            this.tbOptInText.StateCommon.Back.Color1 = System.Drawing.SystemColors.Control;
            this.tbOptInText.TabIndex = 0;
            this.tbOptInText.TabOnEnterKey = false;
            this.tbOptInText.TabStop = false;
            this.tbOptInText.Text = "Wir haben ihnen eine E-Mail \r\nmit dem Bestätigungscode gesendet.\r\nBitte geben Sie" +
    " den Code hier ein.";
            // 
            // customGUIScaling1
            // 
            this.customGUIScaling1.CustomDpiX = new System.Nullable<float>(96F);
            this.customGUIScaling1.CustomDpiY = new System.Nullable<float>(96F);
            this.customGUIScaling1.Owner = this;
            // 
            // lblAktivierungsCode
            // 
            this.lblAktivierungsCode.AutoSize = false;
            this.lblAktivierungsCode.Location = new System.Drawing.Point(23, 193);
            this.lblAktivierungsCode.Name = "lblAktivierungsCode";
            this.lblAktivierungsCode.Size = new System.Drawing.Size(128, 20);
            this.lblAktivierungsCode.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.lblAktivierungsCode.TabIndex = 3;
            this.lblAktivierungsCode.TabStop = false;
            this.lblAktivierungsCode.Values.Text = "Aktivierungscode:";
            // 
            // tbValidierung
            // 
            this.tbValidierung.Chars_Allowed = "";
            this.tbValidierung.Location = new System.Drawing.Point(23, 223);
            this.tbValidierung.MarkTextOnEnter = false;
            this.tbValidierung.Multiline = true;
            this.tbValidierung.Name = "tbValidierung";
            this.tbValidierung.PCS = null;
            this.tbValidierung.ProvidedInfo = "";
            this.tbValidierung.ReadOnly = true;
            this.tbValidierung.Size = new System.Drawing.Size(444, 67);
            this.tbValidierung.StateCommon.Back.Color1 = System.Drawing.SystemColors.Control;
            this.tbValidierung.TabIndex = 0;
            this.tbValidierung.TabOnEnterKey = false;
            this.tbValidierung.TabStop = false;
            // 
            // EmailOptInForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(491, 340);
            this.ControlBox = false;
            this.Controls.Add(this.lblAktivierungsCode);
            this.Controls.Add(this.btAbort);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.tbValidierung);
            this.Controls.Add(this.tbOptInText);
            this.Controls.Add(this.tbOptInCode);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EmailOptInForm";
            this.Text = "Bestätigung: Account anlegen";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal Wo5.GUITools.OKTextbox tbOptInCode;
        private Wo5.GUITools.OKButton btOK;
        private Wo5.GUITools.OKButton btAbort;
        private Wo5.GUITools.OKTextbox tbOptInText;
        private Wo5.GUIBase.Helpers.CustomGUIScaling customGUIScaling1;
        private Wo5.GUITools.OKLabel lblAktivierungsCode;
        private Wo5.GUITools.OKTextbox tbValidierung;
    }
}
