namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
    partial class FirstStartStage3Control_ServerTyp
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
            rbSqlServer = new IxvoTia.Wo5.GUITools.OKRadioButton();
            rbLocalDb = new IxvoTia.Wo5.GUITools.OKRadioButton();
            okRichTextBox1 = new IxvoTia.Wo5.GUITools.OKRichTextBox();
            customGUIScaling1 = new IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling(components);
            ((System.ComponentModel.ISupportInitialize)customGUIScaling1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // rbSqlServer
            // 
            rbSqlServer.Location = new System.Drawing.Point(83, 216);
            rbSqlServer.Margin = new System.Windows.Forms.Padding(6);
            rbSqlServer.Name = "rbSqlServer";
            rbSqlServer.Size = new System.Drawing.Size(330, 36);
            rbSqlServer.TabIndex = 2;
            rbSqlServer.Values.Text = "Mehrplatz - Betrieb:\r\nDaten werden in einer 'SqlServer - Datenbank' verwaltet.";
            rbSqlServer.CheckedChanged += rb_CheckedChanged;
            // 
            // rbLocalDb
            // 
            rbLocalDb.Location = new System.Drawing.Point(83, 136);
            rbLocalDb.Margin = new System.Windows.Forms.Padding(6);
            rbLocalDb.Name = "rbLocalDb";
            rbLocalDb.Size = new System.Drawing.Size(323, 36);
            rbLocalDb.TabIndex = 1;
            rbLocalDb.Values.Text = "Einzelplatz - Betrieb:\r\nDaten werden in einer 'Local DB - Datenbank verwaltet.";
            rbLocalDb.CheckedChanged += rb_CheckedChanged;
            // 
            // okRichTextBox1
            // 
            okRichTextBox1.Font = new System.Drawing.Font("Segoe UI", 9F);
            okRichTextBox1.ForeColor = System.Drawing.Color.Black;
            okRichTextBox1.Location = new System.Drawing.Point(19, 22);
            okRichTextBox1.Margin = new System.Windows.Forms.Padding(6);
            okRichTextBox1.Name = "okRichTextBox1";
            okRichTextBox1.ReadOnly = true;
            okRichTextBox1.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            okRichTextBox1.Size = new System.Drawing.Size(574, 87);
            okRichTextBox1.StateCommon.Back.Color1 = System.Drawing.SystemColors.Control;
            okRichTextBox1.StateCommon.Border.Draw = IxvoTia.OfficeKit.Krypton.Toolkit.InheritBool.False;
            okRichTextBox1.StateCommon.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.All;
            okRichTextBox1.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            okRichTextBox1.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
            okRichTextBox1.TabIndex = 3;
            okRichTextBox1.TabStop = false;
            okRichTextBox1.Text = "Ihre Einrichtung nutzt aktuell den";
            // 
            // customGUIScaling1
            // 
            customGUIScaling1.CustomDpiX = 96F;
            customGUIScaling1.CustomDpiY = 96F;
            customGUIScaling1.Owner = this;
            // 
            // FirstStartStage3Control_ServerTyp
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            Controls.Add(rbSqlServer);
            Controls.Add(rbLocalDb);
            Controls.Add(okRichTextBox1);
            Margin = new System.Windows.Forms.Padding(12);
            Name = "FirstStartStage3Control_ServerTyp";
            ((System.ComponentModel.ISupportInitialize)customGUIScaling1).EndInit();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }


        #endregion

        private IxvoTia.Wo5.GUITools.OKRadioButton rbSqlServer;
        private IxvoTia.Wo5.GUITools.OKRadioButton rbLocalDb;
        private IxvoTia.Wo5.GUITools.OKRichTextBox okRichTextBox1;
        private IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling customGUIScaling1;
    }
}
