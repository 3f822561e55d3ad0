namespace IxvoTia.OfficeKit.Plugins.Finanzamt
{
    partial class FinanzamtExport
    {
        /// <summary>
        /// Der Komponenten-Designer benötigt diesen Wert.
        /// </summary>
        private IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling customGUIScaling1;

        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.customGUIScaling1 = new IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling(this.components);
            this.btnExport = new IxvoTia.Wo5.GUITools.OKButton();
            this.btAbbruch = new IxvoTia.Wo5.GUITools.OKButton();
            this.rtbInfo = new IxvoTia.Wo5.GUITools.OKRichTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).BeginInit();
            this.SuspendLayout();
            // 
            // customGUIScaling1
            // 
            this.customGUIScaling1.CustomDpiX = new float?(96F);
            this.customGUIScaling1.CustomDpiY = new float?(96F);
            this.customGUIScaling1.Owner = this;
            // 
            // btnExport
            // 
            this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExport.Location = new System.Drawing.Point(151, 224);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(120, 25);
            this.btnExport.TabIndex = 1;
            this.btnExport.Values.Text = "Exportieren";
            this.btnExport.Click += new System.EventHandler(this.btExport_Click);
            // 
            // btAbbruch
            // 
            this.btAbbruch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btAbbruch.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.btAbbruch.Location = new System.Drawing.Point(12, 224);
            this.btAbbruch.Name = "btAbbruch";
            this.btAbbruch.Size = new System.Drawing.Size(120, 25);
            this.btAbbruch.TabIndex = 2;
            this.btAbbruch.Values.Text = "Abbrechen";
            // 
            // rtbInfo
            // 
            this.rtbInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbInfo.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.rtbInfo.ForeColor = System.Drawing.Color.Black;
            this.rtbInfo.Location = new System.Drawing.Point(12, 12);
            this.rtbInfo.Name = "rtbInfo";
            this.rtbInfo.ReadOnly = true;
            this.rtbInfo.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.rtbInfo.Size = new System.Drawing.Size(259, 195);
            this.rtbInfo.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.rtbInfo.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.rtbInfo.TabIndex = 0;
            this.rtbInfo.Text = "Lizenzstatus wird ermittelt...";
            // 
            // FinanzamtExport
            // 
            this.AcceptButton = this.btnExport;
            this.CancelButton = this.btAbbruch;
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Controls.Add(this.rtbInfo);
            this.Controls.Add(this.btAbbruch);
            this.Controls.Add(this.btnExport);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FinanzamtExport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "IDEA - Export";
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private IxvoTia.Wo5.GUITools.OKButton btAbbruch;
        private IxvoTia.Wo5.GUITools.OKButton btnExport;
        private IxvoTia.Wo5.GUITools.OKRichTextBox rtbInfo;
    }
}
