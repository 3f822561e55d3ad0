namespace IxvoTia.WinOfficePro5.DataBase.Wizards.DbBackup
{
    partial class DbBackupStage_BackupType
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

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.okRichTextBox1 = new IxvoTia.Wo5.GUITools.OKRichTextBox();
            this.clbBackupTypes = new IxvoTia.Wo5.GUITools.OKCheckListBox();
            this.tbInfos = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.customGUIScaling1 = new IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // okRichTextBox1
            // 
            this.okRichTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.okRichTextBox1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.okRichTextBox1.ForeColor = System.Drawing.Color.Black;
            this.okRichTextBox1.Location = new System.Drawing.Point(18, 18);
            this.okRichTextBox1.Name = "okRichTextBox1";
            this.okRichTextBox1.ReadOnly = true;
            this.okRichTextBox1.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.okRichTextBox1.Size = new System.Drawing.Size(580, 80);
            this.okRichTextBox1.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.okRichTextBox1.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.okRichTextBox1.TabIndex = 0;
            this.okRichTextBox1.Text = "okRichTextBox1";
            // 
            // clbBackupTypes
            // 
            this.clbBackupTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.clbBackupTypes.CommonMember = null;
            this.clbBackupTypes.DataSource = null;
            this.clbBackupTypes.DisplayMember = "";
            this.clbBackupTypes.Filter = null;
            this.clbBackupTypes.Location = new System.Drawing.Point(18, 120);
            this.clbBackupTypes.Name = "clbBackupTypes";
            this.clbBackupTypes.ResultDataSource = null;
            this.clbBackupTypes.Size = new System.Drawing.Size(580, 100);
            this.clbBackupTypes.TabIndex = 1;
            // 
            // tbInfos
            // 
            this.tbInfos.Chars_Allowed = "";
            this.tbInfos.Location = new System.Drawing.Point(18, 240);
            this.tbInfos.MarkTextOnEnter = true;
            this.tbInfos.Multiline = true;
            this.tbInfos.Name = "tbInfos";
            this.tbInfos.ProvidedInfo = "";
            this.tbInfos.ReadOnly = true;
            this.tbInfos.Size = new System.Drawing.Size(580, 74);
            this.tbInfos.TabIndex = 2;
            this.tbInfos.TabOnEnterKey = true;
            this.tbInfos.Text = "InfoText zu gewähltem Punkt";
            // 
            // customGUIScaling1
            // 
            this.customGUIScaling1.CustomDpiX = 96F;
            this.customGUIScaling1.CustomDpiY = 96F;
            this.customGUIScaling1.Owner = this;
            // 
            // DbBackupStage_BackupType
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tbInfos);
            this.Controls.Add(this.clbBackupTypes);
            this.Controls.Add(this.okRichTextBox1);
            this.Name = "DbBackupStage_BackupType";
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private IxvoTia.Wo5.GUITools.OKRichTextBox okRichTextBox1;
        private IxvoTia.Wo5.GUITools.OKCheckListBox clbBackupTypes;
        private IxvoTia.Wo5.GUITools.OKTextboxLight tbInfos;
        private IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling customGUIScaling1;
    }
}
