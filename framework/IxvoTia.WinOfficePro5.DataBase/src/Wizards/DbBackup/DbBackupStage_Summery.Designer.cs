namespace IxvoTia.WinOfficePro5.DataBase.Wizards.DbBackup
{
    partial class DbBackupStage_Summery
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
            components = new System.ComponentModel.Container();
            customGUIScaling1 = new IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling(components);
            ((System.ComponentModel.ISupportInitialize)customGUIScaling1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // customGUIScaling1
            // 
            customGUIScaling1.CustomDpiX = 192F;
            customGUIScaling1.CustomDpiY = 192F;
            customGUIScaling1.Owner = this;
            // 
            // DbBackupStage_Summery
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            Name = "DbBackupStage_Summery";
            ((System.ComponentModel.ISupportInitialize)customGUIScaling1).EndInit();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling customGUIScaling1;
    }
}
