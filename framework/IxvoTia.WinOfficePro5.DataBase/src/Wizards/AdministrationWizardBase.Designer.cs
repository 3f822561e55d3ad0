namespace IxvoTia.WinOfficePro5.DataBase.Wizards
{
    partial class AdministrationWizardBase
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
            this.components = new System.ComponentModel.Container();
			this.lblWizardName = new System.Windows.Forms.Label();
			this.lblCurrentStage = new System.Windows.Forms.Label();
			this.progress = new System.Windows.Forms.ProgressBar();
			this.customGUIScaling1 = new Wo5.GUIBase.Helpers.CustomGUIScaling(this.components);
			this.pnlHead.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).BeginInit();
			this.SuspendLayout();
			// 
			// pnlHead
			// 
			this.pnlHead.Controls.Add(this.progress);
			this.pnlHead.Controls.Add(this.lblCurrentStage);
			this.pnlHead.Controls.Add(this.lblWizardName);
			this.pnlHead.Padding = new System.Windows.Forms.Padding(6);
			this.pnlHead.Size = new System.Drawing.Size(616, 60);
			// 
			// lblWizardName
			// 
			this.lblWizardName.AutoSize = true;
			this.lblWizardName.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblWizardName.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblWizardName.Location = new System.Drawing.Point(6, 6);
			this.lblWizardName.Name = "lblWizardName";
			this.lblWizardName.Size = new System.Drawing.Size(124, 24);
			this.lblWizardName.TabIndex = 0;
			this.lblWizardName.Text = "Wizard Name";
			// 
			// lblCurrentStage
			// 
			this.lblCurrentStage.AutoSize = true;
			this.lblCurrentStage.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblCurrentStage.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCurrentStage.Location = new System.Drawing.Point(6, 30);
			this.lblCurrentStage.Margin = new System.Windows.Forms.Padding(6);
			this.lblCurrentStage.Name = "lblCurrentStage";
			this.lblCurrentStage.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.lblCurrentStage.Size = new System.Drawing.Size(96, 17);
			this.lblCurrentStage.TabIndex = 1;
			this.lblCurrentStage.Text = "Wizard Stage";
			// 
			// progress
			// 
			this.progress.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.progress.Location = new System.Drawing.Point(6, 50);
			this.progress.Margin = new System.Windows.Forms.Padding(6);
			this.progress.Name = "progress";
			this.progress.Size = new System.Drawing.Size(604, 4);
			this.progress.Step = 1;
			this.progress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.progress.TabIndex = 2;
			// 
			// customGUIScaling1
			// 
			this.customGUIScaling1.CustomDpiX = ((float?)(96F));
			this.customGUIScaling1.CustomDpiY = ((float?)(96F));
			this.customGUIScaling1.Owner = this;
			// 
			// AdministrationWizardBase
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(616, 444);
			this.Margin = new System.Windows.Forms.Padding(12);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AdministrationWizardBase";
			this.ShowIcon = false;
			this.Text = "AdministrationWizardBase";
			this.pnlHead.ResumeLayout(false);
			this.pnlHead.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
			this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblWizardName;
        private System.Windows.Forms.Label lblCurrentStage;
        private System.Windows.Forms.ProgressBar progress;
        private Wo5.GUIBase.Helpers.CustomGUIScaling customGUIScaling1;
    }
}
