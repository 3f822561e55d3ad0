namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
    partial class MandantNeuStageLizenzControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MandantNeuStageLizenzControl));
            label1 = new System.Windows.Forms.Label();
            okRichTextBox1 = new IxvoTia.Wo5.GUITools.OKRichTextBox();
            this.customGUIScaling1 = new IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling(this.components);
            lbxMandantLizenz = new IxvoTia.Wo5.GUITools.OKListBox();
            rtfLicInfos = new IxvoTia.Wo5.GUITools.OKRichTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(18, 175);
            label1.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(264, 20);
            label1.TabIndex = 6;
            label1.Text = "Mandantenlizenzen:";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // okRichTextBox1
            // 
            okRichTextBox1.Font = new System.Drawing.Font("Segoe UI", 9F);
            okRichTextBox1.ForeColor = System.Drawing.Color.Black;
            okRichTextBox1.Location = new System.Drawing.Point(18, 18);
            okRichTextBox1.Margin = new System.Windows.Forms.Padding(6);
            okRichTextBox1.Name = "okRichTextBox1";
            okRichTextBox1.ReadOnly = true;
            okRichTextBox1.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            okRichTextBox1.Size = new System.Drawing.Size(580, 150);
            okRichTextBox1.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            okRichTextBox1.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
            okRichTextBox1.TabIndex = 7;
            okRichTextBox1.Text = resources.GetString("okRichTextBox1.Text");
            // 
            // customGUIScaling1
            // 
            this.customGUIScaling1.CustomDpiX = new float?(96F);
            this.customGUIScaling1.CustomDpiY = new float?(96F);
            this.customGUIScaling1.Owner = this;
            // 
            // lbxMandantLizenz
            // 
            lbxMandantLizenz.Location = new System.Drawing.Point(18, 200);
            lbxMandantLizenz.Name = "lbxMandantLizenz";
            lbxMandantLizenz.PCS = null;
            lbxMandantLizenz.Size = new System.Drawing.Size(159, 130);
            lbxMandantLizenz.TabIndex = 8;
            lbxMandantLizenz.SelectedIndexChanged += lbxMandantLizenz_SelectedIndexChanged;
            // 
            // rtfLicInfos
            // 
            rtfLicInfos.Font = new System.Drawing.Font("Segoe UI", 9F);
            rtfLicInfos.ForeColor = System.Drawing.Color.Black;
            rtfLicInfos.Location = new System.Drawing.Point(182, 200);
            rtfLicInfos.Name = "rtfLicInfos";
            rtfLicInfos.ReadOnly = true;
            rtfLicInfos.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            rtfLicInfos.Size = new System.Drawing.Size(416, 130);
            rtfLicInfos.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            rtfLicInfos.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
            rtfLicInfos.TabIndex = 9;
            rtfLicInfos.Text = "okRichTextBox2";
            // 
            // MandantNeuStageLizenzControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(rtfLicInfos);
            this.Controls.Add(lbxMandantLizenz);
            this.Controls.Add(okRichTextBox1);
            this.Controls.Add(label1);
            this.Margin = new System.Windows.Forms.Padding(12);
            this.Name = "MandantNeuStageLizenzControl";
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private IxvoTia.Wo5.GUITools.OKRichTextBox okRichTextBox1;
        private Wo5.GUIBase.Helpers.CustomGUIScaling customGUIScaling1;
        private IxvoTia.Wo5.GUITools.OKListBox lbxMandantLizenz;
        private IxvoTia.Wo5.GUITools.OKRichTextBox rtfLicInfos;
    }
}
