namespace IxvoTia.WinOfficePro5.DataBase.Wizards.DbBackup
{
    partial class DbBackupStage_Contents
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
            this.clbMandanten = new IxvoTia.Wo5.GUITools.OKCheckListBox();
            this.customGUIScaling1 = new IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // okRichTextBox1
            // 
            this.okRichTextBox1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.okRichTextBox1.ForeColor = System.Drawing.Color.Black;
            this.okRichTextBox1.Location = new System.Drawing.Point(18, 18);
            this.okRichTextBox1.Name = "okRichTextBox1";
            this.okRichTextBox1.ReadOnly = true;
            this.okRichTextBox1.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.okRichTextBox1.Size = new System.Drawing.Size(580, 100);
            this.okRichTextBox1.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.okRichTextBox1.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.okRichTextBox1.TabIndex = 0;
            this.okRichTextBox1.Text = "okRichTextBox1";
            // 
            // clbMandanten
            // 
            this.clbMandanten.CommonMember = null;
            this.clbMandanten.DataSource = null;
            this.clbMandanten.DisplayMember = "";
            this.clbMandanten.Filter = null;
            this.clbMandanten.Location = new System.Drawing.Point(18, 140);
            this.clbMandanten.Name = "clbMandanten";
            this.clbMandanten.ResultDataSource = null;
            this.clbMandanten.Size = new System.Drawing.Size(580, 180);
            this.clbMandanten.TabIndex = 1;
            // 
            // customGUIScaling1
            // 
            this.customGUIScaling1.CustomDpiX = 96F;
            this.customGUIScaling1.CustomDpiY = 96F;
            this.customGUIScaling1.Owner = this;
            // 
            // DbBackupStage_Contents
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.clbMandanten);
            this.Controls.Add(this.okRichTextBox1);
            this.Name = "DbBackupStage_Contents";
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private IxvoTia.Wo5.GUITools.OKRichTextBox okRichTextBox1;
        private IxvoTia.Wo5.GUITools.OKCheckListBox clbMandanten;
        private IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling customGUIScaling1;
    }
}
