namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
    partial class MandantNeuStageWantRefreshLicense
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.okRichTextBox1 = new IxvoTia.Wo5.GUITools.OKRichTextBox();
            this.btLizenzHolen = new IxvoTia.Wo5.GUITools.OKButton();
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
            this.okRichTextBox1.Margin = new System.Windows.Forms.Padding(6);
            this.okRichTextBox1.Name = "okRichTextBox1";
            this.okRichTextBox1.ReadOnly = true;
            this.okRichTextBox1.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.okRichTextBox1.Size = new System.Drawing.Size(580, 180);
            this.okRichTextBox1.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.okRichTextBox1.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.okRichTextBox1.TabIndex = 0;
            this.okRichTextBox1.Text = "okRichTextBox1";
            // 
            // btLizenzHolen
            // 
            this.btLizenzHolen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btLizenzHolen.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Form;
            this.btLizenzHolen.Location = new System.Drawing.Point(407, 210);
            this.btLizenzHolen.Margin = new System.Windows.Forms.Padding(6);
            this.btLizenzHolen.Name = "btLizenzHolen";
            this.btLizenzHolen.Size = new System.Drawing.Size(191, 27);
            this.btLizenzHolen.TabIndex = 1;
            this.btLizenzHolen.Values.Text = "Aktuelle Lizenzen holen";
            this.btLizenzHolen.Click += new System.EventHandler(this.btLizenzHolen_Click);
            // 
            // customGUIScaling1
            // 
            this.customGUIScaling1.CustomDpiX = new float?(96F);
            this.customGUIScaling1.CustomDpiY = new float?(96F);
            this.customGUIScaling1.Owner = this;
            // 
            // MandantNeuStageWantRefreshLicense
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.btLizenzHolen);
            this.Controls.Add(this.okRichTextBox1);
            this.Margin = new System.Windows.Forms.Padding(12);
            this.Name = "MandantNeuStageWantRefreshLicense";
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private IxvoTia.Wo5.GUITools.OKRichTextBox okRichTextBox1;
        private IxvoTia.Wo5.GUITools.OKButton btLizenzHolen;
        private IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling customGUIScaling1;
    }
}
