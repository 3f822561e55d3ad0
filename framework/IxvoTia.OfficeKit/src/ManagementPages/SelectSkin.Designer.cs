namespace IxvoTia.OfficeKit.ManagementPages
{
    partial class SelectSkin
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.okGridLight1 = new IxvoTia.Wo5.GUITools.OKGridLight();
            this.colSkinName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tbInfo = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.btDefault = new IxvoTia.Wo5.GUITools.OKButton();
            this.btAnwenden = new IxvoTia.Wo5.GUITools.OKButton();
            this.okAbbrechen = new IxvoTia.Wo5.GUITools.OKButton();
            this.customGUIScaling1 = new IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.okGroup1 = new IxvoTia.Wo5.GUITools.OKGroup();
            this.llblServiceportal = new IxvoTia.Wo5.GUITools.OKLinkLabel();
            this.lblBeschreibung = new IxvoTia.Wo5.GUITools.OKLabel();
            this.lblName = new IxvoTia.Wo5.GUITools.OKLabel();
            ((System.ComponentModel.ISupportInitialize)(this.okGridLight1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.okGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.okGroup1.Panel)).BeginInit();
            this.okGroup1.Panel.SuspendLayout();
            this.okGroup1.SuspendLayout();
            this.SuspendLayout();
            // 
            // okGridLight1
            // 
            this.okGridLight1.AllowUserToAddRows = false;
            this.okGridLight1.AllowUserToDeleteRows = false;
            this.okGridLight1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.okGridLight1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colSkinName});
            this.okGridLight1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.okGridLight1.DrawInfoNoData = false;
            this.okGridLight1.Location = new System.Drawing.Point(0, 0);
            this.okGridLight1.Name = "okGridLight1";
            this.okGridLight1.PluginStyle = null;
            this.okGridLight1.ReadOnly = true;
            this.okGridLight1.RowHeadersWidth = 20;
            this.okGridLight1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.okGridLight1.Size = new System.Drawing.Size(181, 160);
            this.okGridLight1.TabIndex = 0;
            // 
            // colSkinName
            // 
            this.colSkinName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colSkinName.DataPropertyName = "Name";
            this.colSkinName.HeaderText = "Name";
            this.colSkinName.Name = "colSkinName";
            this.colSkinName.ReadOnly = true;
            // 
            // tbInfo
            // 
            this.tbInfo.Chars_Allowed = "";
            this.tbInfo.Location = new System.Drawing.Point(227, 86);
            this.tbInfo.MarkTextOnEnter = false;
            this.tbInfo.Multiline = true;
            this.tbInfo.Name = "tbInfo";
            this.tbInfo.PCS = null;
            this.tbInfo.ProvidedInfo = "";
            this.tbInfo.ReadOnly = true;
            this.tbInfo.Size = new System.Drawing.Size(212, 133);
            this.tbInfo.TabIndex = 2;
            this.tbInfo.TabOnEnterKey = false;
            this.tbInfo.Text = "okTextboxLight1";
            // 
            // btDefault
            // 
            this.btDefault.Location = new System.Drawing.Point(12, 301);
            this.btDefault.Name = "btDefault";
            this.btDefault.Size = new System.Drawing.Size(157, 28);
            this.btDefault.TabIndex = 2;
            this.btDefault.Values.Text = "Default wiederherstellen";
            this.btDefault.Click += new System.EventHandler(this.btDefault_Click);
            // 
            // btAnwenden
            // 
            this.btAnwenden.Location = new System.Drawing.Point(280, 301);
            this.btAnwenden.Name = "btAnwenden";
            this.btAnwenden.Size = new System.Drawing.Size(90, 28);
            this.btAnwenden.TabIndex = 0;
            this.btAnwenden.Values.Text = "Anwenden";
            this.btAnwenden.Click += new System.EventHandler(this.btAnwenden_Click);
            // 
            // okAbbrechen
            // 
            this.okAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.okAbbrechen.Location = new System.Drawing.Point(376, 301);
            this.okAbbrechen.Name = "okAbbrechen";
            this.okAbbrechen.Size = new System.Drawing.Size(90, 28);
            this.okAbbrechen.TabIndex = 1;
            this.okAbbrechen.Values.Text = "Abbrechen";
            // 
            // customGUIScaling1
            // 
            this.customGUIScaling1.CustomDpiX = 96F;
            this.customGUIScaling1.CustomDpiY = 96F;
            this.customGUIScaling1.Owner = this;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.okGroup1);
            this.groupBox1.Controls.Add(this.llblServiceportal);
            this.groupBox1.Controls.Add(this.lblBeschreibung);
            this.groupBox1.Controls.Add(this.lblName);
            this.groupBox1.Controls.Add(this.tbInfo);
            this.groupBox1.Location = new System.Drawing.Point(12, 15);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(454, 276);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Farbschema wählen";
            // 
            // okGroup1
            // 
            this.okGroup1.GroupBackStyle = ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle)(21));
            this.okGroup1.GroupBorderStyle = ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle)(13));
            this.okGroup1.Location = new System.Drawing.Point(23, 55);
            this.okGroup1.Name = "okGroup1";
            // 
            // okGroup1.Panel
            // 
            this.okGroup1.Panel.Controls.Add(this.okGridLight1);
            this.okGroup1.Size = new System.Drawing.Size(185, 164);
            this.okGroup1.TabIndex = 1;
            // 
            // llblServiceportal
            // 
            this.llblServiceportal.Location = new System.Drawing.Point(23, 238);
            this.llblServiceportal.Name = "llblServiceportal";
            this.llblServiceportal.Size = new System.Drawing.Size(395, 20);
            this.llblServiceportal.TabIndex = 1;
            this.llblServiceportal.Values.Text = "Hier können Sie sehen, wie die einzelnen Farbschemata live aussehen...";
            this.llblServiceportal.LinkClicked += new System.EventHandler(this.llblServiceportal_LinkClicked);
            // 
            // lblBeschreibung
            // 
            this.lblBeschreibung.AutoSize = false;
            this.lblBeschreibung.Location = new System.Drawing.Point(227, 59);
            this.lblBeschreibung.Name = "lblBeschreibung";
            this.lblBeschreibung.Size = new System.Drawing.Size(90, 25);
            this.lblBeschreibung.TabIndex = 2;
            this.lblBeschreibung.TabStop = false;
            this.lblBeschreibung.Values.Text = "Beschreibung:";
            // 
            // lblName
            // 
            this.lblName.AutoSize = false;
            this.lblName.Location = new System.Drawing.Point(23, 27);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(205, 25);
            this.lblName.TabIndex = 0;
            this.lblName.TabStop = false;
            this.lblName.Values.Text = "Mögliche Farbschemata:";
            // 
            // SelectSkin
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.okAbbrechen;
            this.ClientSize = new System.Drawing.Size(483, 337);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.okAbbrechen);
            this.Controls.Add(this.btDefault);
            this.Controls.Add(this.btAnwenden);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "SelectSkin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Oberfläche - Farbschema";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.okGridLight1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.okGroup1.Panel)).EndInit();
            this.okGroup1.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.okGroup1)).EndInit();
            this.okGroup1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private IxvoTia.Wo5.GUITools.OKGridLight okGridLight1;
        private IxvoTia.Wo5.GUITools.OKTextboxLight tbInfo;
        private IxvoTia.Wo5.GUITools.OKButton btDefault;
        private IxvoTia.Wo5.GUITools.OKButton btAnwenden;
        private IxvoTia.Wo5.GUITools.OKButton okAbbrechen;
        private IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling customGUIScaling1;
        private System.Windows.Forms.GroupBox groupBox1;
        private IxvoTia.Wo5.GUITools.OKLinkLabel llblServiceportal;
        private IxvoTia.Wo5.GUITools.OKLabel lblBeschreibung;
        private IxvoTia.Wo5.GUITools.OKLabel lblName;
        private IxvoTia.Wo5.GUITools.OKGroup okGroup1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSkinName;
    }
}
