namespace IxvoTia.Wo5.Artikel
{
    public partial class ArtikelListChoices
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
            this.BtnOk = new GUITools.OKButton();
            this.BtnCancel = new GUITools.OKButton();
            this.GrpEinzelpreise = new System.Windows.Forms.GroupBox();
            this.RbBrutto = new GUITools.OKRadioButton();
            this.RbNetto = new GUITools.OKRadioButton();
            this.GrpPreisgruppe = new System.Windows.Forms.GroupBox();
            this.CbxPreisgruppe = new GUITools.OKCombobox();
            this.LblInfo = new System.Windows.Forms.Label();
            this.GrpEinzelpreise.SuspendLayout();
            this.GrpPreisgruppe.SuspendLayout();
            this.SuspendLayout();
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
            // BtnCancel
            // 
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Location = new System.Drawing.Point(272, 226);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(90, 28);
            this.BtnCancel.TabIndex = 3;
            this.BtnCancel.Values.Text = "Abbrechen";
            // 
            // GrpEinzelpreise
            // 
            this.GrpEinzelpreise.Controls.Add(this.RbBrutto);
            this.GrpEinzelpreise.Controls.Add(this.RbNetto);
            this.GrpEinzelpreise.Location = new System.Drawing.Point(12, 46);
            this.GrpEinzelpreise.Name = "GrpEinzelpreise";
            this.GrpEinzelpreise.Size = new System.Drawing.Size(350, 80);
            this.GrpEinzelpreise.TabIndex = 0;
            this.GrpEinzelpreise.TabStop = false;
            this.GrpEinzelpreise.Text = "Einzelpreise";
            // 
            // RbBrutto
            // 
            this.RbBrutto.Location = new System.Drawing.Point(187, 39);
            this.RbBrutto.Name = "RbBrutto";
            this.RbBrutto.Size = new System.Drawing.Size(142, 16);
            this.RbBrutto.TabIndex = 1;
            this.RbBrutto.Values.Text = "Bruttopreise verwenden";
            // 
            // RbNetto
            // 
            this.RbNetto.Location = new System.Drawing.Point(26, 39);
            this.RbNetto.Name = "RbNetto";
            this.RbNetto.Size = new System.Drawing.Size(139, 16);
            this.RbNetto.TabIndex = 0;
            this.RbNetto.Values.Text = "Nettopreise verwenden";
            // 
            // GrpPreisgruppe
            // 
            this.GrpPreisgruppe.Controls.Add(this.CbxPreisgruppe);
            this.GrpPreisgruppe.Location = new System.Drawing.Point(12, 133);
            this.GrpPreisgruppe.Name = "GrpPreisgruppe";
            this.GrpPreisgruppe.Size = new System.Drawing.Size(350, 80);
            this.GrpPreisgruppe.TabIndex = 1;
            this.GrpPreisgruppe.TabStop = false;
            this.GrpPreisgruppe.Text = "Preisgruppe";
            // 
            // CbxPreisgruppe
            // 
            this.CbxPreisgruppe.AlwaysActive = false;
            this.CbxPreisgruppe.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CbxPreisgruppe.DropDownWidth = 303;
            this.CbxPreisgruppe.FormattingEnabled = false;
            this.CbxPreisgruppe.Location = new System.Drawing.Point(26, 39);
            this.CbxPreisgruppe.MarkTextOnEnter = true;
            this.CbxPreisgruppe.Name = "CbxPreisgruppe";
            this.CbxPreisgruppe.ProvidedInfo = "";
            this.CbxPreisgruppe.ShowEditButton = false;
            this.CbxPreisgruppe.Size = new System.Drawing.Size(304, 20);
            this.CbxPreisgruppe.TabIndex = 0;
            this.CbxPreisgruppe.TabOnEnterKey = true;
            // 
            // LblInfo
            // 
            this.LblInfo.AutoSize = true;
            this.LblInfo.Location = new System.Drawing.Point(13, 13);
            this.LblInfo.Name = "LblInfo";
            this.LblInfo.Size = new System.Drawing.Size(328, 13);
            this.LblInfo.TabIndex = 4;
            this.LblInfo.Text = "Einstellungen für Preise die auf der Liste ausgedruckt werden sollen:";
            // 
            // ArtikelListChoices
            // 
            this.AcceptButton = this.BtnOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(374, 263);
            this.Controls.Add(this.LblInfo);
            this.Controls.Add(this.GrpPreisgruppe);
            this.Controls.Add(this.GrpEinzelpreise);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ArtikelListChoices";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Druckoptionen";
            this.GrpEinzelpreise.ResumeLayout(false);
            this.GrpEinzelpreise.PerformLayout();
            this.GrpPreisgruppe.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private GUITools.OKButton BtnOk;
        private GUITools.OKButton BtnCancel;
        private System.Windows.Forms.GroupBox GrpEinzelpreise;
        private System.Windows.Forms.GroupBox GrpPreisgruppe;
        private System.Windows.Forms.Label LblInfo;
        private GUITools.OKRadioButton RbBrutto;
        public GUITools.OKRadioButton RbNetto;
        public GUITools.OKCombobox CbxPreisgruppe;
    }
}
