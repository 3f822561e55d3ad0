namespace IxvoTia.Wo5.NumberGroup
{
    partial class NumberGroupEditor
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
            this.VorgangNummer = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.BtnReset = new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny();
            this.BtnRestore = new IxvoTia.Wo5.GUITools.OKButton();
            this.BtnNext = new IxvoTia.Wo5.GUITools.OKButton();
            this.BtnCancel = new IxvoTia.Wo5.GUITools.OKButton();
            this.GrpVorgangsNummer = new System.Windows.Forms.GroupBox();
            this.VorgangsNrEditierenLbl = new System.Windows.Forms.Label();
            this.GrpVorgangsNummer.SuspendLayout();
            this.SuspendLayout();
            // 
            // VorgangNummer
            // 
            this.VorgangNummer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.VorgangNummer.ButtonSpecs.AddRange(new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny[] {
            this.BtnReset});
            this.VorgangNummer.Chars_Allowed = "";
            this.VorgangNummer.Location = new System.Drawing.Point(19, 85);
            this.VorgangNummer.MarkTextOnEnter = true;
            this.VorgangNummer.Name = "VorgangNummer";
            this.VorgangNummer.ProvidedInfo = "";
            this.VorgangNummer.Size = new System.Drawing.Size(198, 20);
            this.VorgangNummer.TabIndex = 0;
            this.VorgangNummer.TabOnEnterKey = true;
            this.VorgangNummer.Text = "<neu>";
            // 
            // BtnReset
            // 
            this.BtnReset.Image = global::IxvoTia.Wo5.GUIBase.Properties.Resources.Undo_16;
            this.BtnReset.Style = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteButtonStyle.NavigatorStack;
            this.BtnReset.UniqueName = "B98097756CAC471AB98097756CAC471A";
            this.BtnReset.Click += new System.EventHandler(this.BtnRestore_Click);
            // 
            // BtnRestore
            // 
            this.BtnRestore.Location = new System.Drawing.Point(268, 106);
            this.BtnRestore.Name = "BtnRestore";
            this.BtnRestore.Size = new System.Drawing.Size(100, 28);
            this.BtnRestore.TabIndex = 3;
            this.BtnRestore.Values.Text = "Wiederherstellen";
            this.BtnRestore.Visible = false;
            this.BtnRestore.Click += new System.EventHandler(this.BtnRestore_Click);
            // 
            // BtnNext
            // 
            this.BtnNext.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.BtnNext.Location = new System.Drawing.Point(268, 16);
            this.BtnNext.Name = "BtnNext";
            this.BtnNext.Size = new System.Drawing.Size(101, 28);
            this.BtnNext.TabIndex = 1;
            this.BtnNext.Values.Text = "OK";
            // 
            // BtnCancel
            // 
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.BtnCancel.Location = new System.Drawing.Point(268, 50);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(101, 28);
            this.BtnCancel.TabIndex = 2;
            this.BtnCancel.Values.Text = "Abrechen";
            // 
            // GrpVorgangsNummer
            // 
            this.GrpVorgangsNummer.Controls.Add(this.VorgangsNrEditierenLbl);
            this.GrpVorgangsNummer.Controls.Add(this.VorgangNummer);
            this.GrpVorgangsNummer.Location = new System.Drawing.Point(15, 10);
            this.GrpVorgangsNummer.Name = "GrpVorgangsNummer";
            this.GrpVorgangsNummer.Size = new System.Drawing.Size(240, 124);
            this.GrpVorgangsNummer.TabIndex = 0;
            this.GrpVorgangsNummer.TabStop = false;
            // 
            // VorgangsNrEditierenLbl
            // 
            this.VorgangsNrEditierenLbl.Location = new System.Drawing.Point(19, 21);
            this.VorgangsNrEditierenLbl.Name = "VorgangsNrEditierenLbl";
            this.VorgangsNrEditierenLbl.Size = new System.Drawing.Size(198, 47);
            this.VorgangsNrEditierenLbl.TabIndex = 1;
            this.VorgangsNrEditierenLbl.Text = "Hier können Sie die Nummer manuell setzen.";
            // 
            // NumberGroupEditor
            // 
            this.AcceptButton = this.BtnNext;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(380, 146);
            this.ControlBox = false;
            this.Controls.Add(this.GrpVorgangsNummer);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnNext);
            this.Controls.Add(this.BtnRestore);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MinimumSize = new System.Drawing.Size(380, 96);
            this.Name = "NumberGroupEditor";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Vorgangsnummer editieren";
            this.TopMost = true;
            this.GrpVorgangsNummer.ResumeLayout(false);
            this.GrpVorgangsNummer.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        private IxvoTia.Wo5.GUITools.OKTextbox VorgangNummer;
        private IxvoTia.Wo5.GUITools.OKButton BtnRestore;
        private IxvoTia.Wo5.GUITools.OKButton BtnNext;
        private IxvoTia.Wo5.GUITools.OKButton BtnCancel;
        private IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny BtnReset;
        private System.Windows.Forms.GroupBox GrpVorgangsNummer;
        private System.Windows.Forms.Label VorgangsNrEditierenLbl;
    }
}
