namespace IxvoTia.Wo5.Korrespondenz
{
    sealed partial class VorlageEinfuegeOptionen
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.LblInfo = new System.Windows.Forms.Label();
            this.GrpText = new System.Windows.Forms.GroupBox();
            this.RbTextAmEnde = new IxvoTia.Wo5.GUITools.OKRadioButton();
            this.RbTextErsetzen = new IxvoTia.Wo5.GUITools.OKRadioButton();
            this.RbTextAmAnfang = new IxvoTia.Wo5.GUITools.OKRadioButton();
            this.BtnCancel = new IxvoTia.Wo5.GUITools.OKButton();
            this.BtnOk = new IxvoTia.Wo5.GUITools.OKButton();
            this.GrpBetreff = new System.Windows.Forms.GroupBox();
            this.ChBetreffErsetzen = new IxvoTia.Wo5.GUITools.OKCheckBox();
            this.GrpText.SuspendLayout();
            this.GrpBetreff.SuspendLayout();
            this.SuspendLayout();
            // 
            // LblInfo
            // 
            this.LblInfo.AutoSize = true;
            this.LblInfo.Location = new System.Drawing.Point(13, 13);
            this.LblInfo.Name = "LblInfo";
            this.LblInfo.Size = new System.Drawing.Size(233, 13);
            this.LblInfo.TabIndex = 9;
            this.LblInfo.Text = "Wie soll der Standardbrief übernommen werden:";
            // 
            // GrpText
            // 
            this.GrpText.Controls.Add(this.RbTextAmEnde);
            this.GrpText.Controls.Add(this.RbTextErsetzen);
            this.GrpText.Controls.Add(this.RbTextAmAnfang);
            this.GrpText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.GrpText.Location = new System.Drawing.Point(12, 98);
            this.GrpText.Name = "GrpText";
            this.GrpText.Size = new System.Drawing.Size(350, 114);
            this.GrpText.TabIndex = 1;
            this.GrpText.TabStop = false;
            this.GrpText.Text = "Text";
            // 
            // RbTextAmEnde
            // 
            this.RbTextAmEnde.Location = new System.Drawing.Point(63, 78);
            this.RbTextAmEnde.Name = "RbTextAmEnde";
            this.RbTextAmEnde.Size = new System.Drawing.Size(115, 16);
            this.RbTextAmEnde.TabIndex = 2;
            this.RbTextAmEnde.Values.Text = "Am Ende einfügen";
            // 
            // RbTextErsetzen
            // 
            this.RbTextErsetzen.Location = new System.Drawing.Point(63, 51);
            this.RbTextErsetzen.Name = "RbTextErsetzen";
            this.RbTextErsetzen.Size = new System.Drawing.Size(67, 16);
            this.RbTextErsetzen.TabIndex = 1;
            this.RbTextErsetzen.Values.Text = "Ersetzen";
            // 
            // RbTextAmAnfang
            // 
            this.RbTextAmAnfang.Location = new System.Drawing.Point(63, 24);
            this.RbTextAmAnfang.Name = "RbTextAmAnfang";
            this.RbTextAmAnfang.Size = new System.Drawing.Size(125, 16);
            this.RbTextAmAnfang.TabIndex = 0;
            this.RbTextAmAnfang.Values.Text = "Am Anfang einfügen";
            // 
            // BtnCancel
            // 
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Location = new System.Drawing.Point(272, 226);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(90, 28);
            this.BtnCancel.TabIndex = 3;
            this.BtnCancel.Values.Text = "Abbrechen";
            // 
            // BtnOk
            // 
            this.BtnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.BtnOk.Location = new System.Drawing.Point(176, 226);
            this.BtnOk.Name = "BtnOk";
            this.BtnOk.Size = new System.Drawing.Size(90, 28);
            this.BtnOk.TabIndex = 2;
            this.BtnOk.Values.Text = "OK";
            // 
            // GrpBetreff
            // 
            this.GrpBetreff.Controls.Add(this.ChBetreffErsetzen);
            this.GrpBetreff.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.GrpBetreff.Location = new System.Drawing.Point(12, 44);
            this.GrpBetreff.Name = "GrpBetreff";
            this.GrpBetreff.Size = new System.Drawing.Size(350, 48);
            this.GrpBetreff.TabIndex = 0;
            this.GrpBetreff.TabStop = false;
            this.GrpBetreff.Text = "Betreff";
            // 
            // ChBetreffErsetzen
            // 
            this.ChBetreffErsetzen.Location = new System.Drawing.Point(63, 20);
            this.ChBetreffErsetzen.Name = "ChBetreffErsetzen";
            this.ChBetreffErsetzen.Size = new System.Drawing.Size(142, 16);
            this.ChBetreffErsetzen.TabIndex = 0;
            this.ChBetreffErsetzen.Values.Text = "Ersetzen bzw. Einfügen";
            // 
            // VorlageEinfuegeOptionen
            // 
            this.AcceptButton = this.BtnOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(374, 263);
            this.Controls.Add(this.GrpBetreff);
            this.Controls.Add(this.LblInfo);
            this.Controls.Add(this.GrpText);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VorlageEinfuegeOptionen";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Übernahmeoptionen";
            this.GrpText.ResumeLayout(false);
            this.GrpText.PerformLayout();
            this.GrpBetreff.ResumeLayout(false);
            this.GrpBetreff.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private GUITools.OKButton BtnCancel;
        private GUITools.OKButton BtnOk;
        public System.Windows.Forms.GroupBox GrpText;
        public System.Windows.Forms.GroupBox GrpBetreff;
        public GUITools.OKRadioButton RbTextAmEnde;
        public GUITools.OKRadioButton RbTextErsetzen;
        public GUITools.OKRadioButton RbTextAmAnfang;
        public GUITools.OKCheckBox ChBetreffErsetzen;
        private System.Windows.Forms.Label LblInfo;
    }
}
