namespace IxvoTia.Wo5.GUIBase.Wo5.BaseForms
{
    partial class Wo5Input
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer
        private void InitializeComponent()
        {
            this.BtnCancel = new IxvoTia.Wo5.GUITools.OKButton();
            this.BtnOk = new IxvoTia.Wo5.GUITools.OKButton();
            this.InputInfo = new System.Windows.Forms.Label();
            this.InputText = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.SuspendLayout();
            // 
            // BtnCancel
            // 
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Location = new System.Drawing.Point(330, 268);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(90, 28);
            this.BtnCancel.TabIndex = 2;
            this.BtnCancel.Values.Text = "Abbrechen";
            // 
            // BtnOk
            // 
            this.BtnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.BtnOk.Location = new System.Drawing.Point(234, 268);
            this.BtnOk.Name = "BtnOk";
            this.BtnOk.Size = new System.Drawing.Size(90, 28);
            this.BtnOk.TabIndex = 1;
            this.BtnOk.Values.Text = "OK";
            // 
            // InputInfo
            // 
            this.InputInfo.Location = new System.Drawing.Point(12, 19);
            this.InputInfo.Name = "InputInfo";
            this.InputInfo.Size = new System.Drawing.Size(408, 84);
            this.InputInfo.TabIndex = 10;
            this.InputInfo.Text = "Wie soll der Standardbrief übernommen werden:";
            // 
            // InputText
            // 
            this.InputText.AcceptsReturn = true;
            this.InputText.Chars_Allowed = "";
            this.InputText.Location = new System.Drawing.Point(12, 106);
            this.InputText.MarkTextOnEnter = true;
            this.InputText.Multiline = true;
            this.InputText.Name = "InputText";
            this.InputText.ProvidedInfo = "";
            this.InputText.Size = new System.Drawing.Size(408, 153);
            this.InputText.TabIndex = 0;
            this.InputText.TabOnEnterKey = false;
            // 
            // Wo5Input
            // 
            this.AcceptButton = this.BtnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(432, 304);
            this.Controls.Add(this.InputText);
            this.Controls.Add(this.InputInfo);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Wo5Input";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Bitte eingeben...";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private IxvoTia.Wo5.GUITools.OKButton BtnCancel;
        private IxvoTia.Wo5.GUITools.OKButton BtnOk;
        public System.Windows.Forms.Label InputInfo;
        public IxvoTia.Wo5.GUITools.OKTextboxLight InputText;
    }
}
