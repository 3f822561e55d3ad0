namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
    partial class MandantNeuStage2Control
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MandantNeuStage2Control));
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.tbVerzeichnis = new System.Windows.Forms.TextBox();
            this.btnSelectFolder = new IxvoTia.Wo5.GUITools.OKButton();
            this.tbFehlermeldung = new System.Windows.Forms.TextBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btReset2Standard = new IxvoTia.Wo5.GUITools.OKButton();
            this.customGUIScaling1 = new IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.AcceptsReturn = true;
            this.textBox1.AcceptsTab = true;
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox1.Location = new System.Drawing.Point(20, 20);
            this.textBox1.Margin = new System.Windows.Forms.Padding(6);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(576, 89);
            this.textBox1.TabIndex = 0;
            this.textBox1.TabStop = false;
            this.textBox1.Text = "In dem folgenden Verzeichnis werden zum Mandanten zugehörige Dateien wie z.B.:\r\n\r\n- E-Mail-Anhänge\r\n- mit Adressen verknüpfte Dateien\r\n- etc. gespeichert.\r\n";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(20, 182);
            this.label1.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 20);
            this.label1.TabIndex = 1;
            this.label1.Text = "Verzeichnis:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBox2
            // 
            this.textBox2.AcceptsReturn = true;
            this.textBox2.AcceptsTab = true;
            this.textBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox2.Location = new System.Drawing.Point(111, 214);
            this.textBox2.Margin = new System.Windows.Forms.Padding(6);
            this.textBox2.Multiline = true;
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.Size = new System.Drawing.Size(445, 36);
            this.textBox2.TabIndex = 0;
            this.textBox2.TabStop = false;
            this.textBox2.Text = "Bitte verändern Sie dieses Verzeichnis nur im Außnahmefall!";
            this.textBox2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tbVerzeichnis
            // 
            this.tbVerzeichnis.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tbVerzeichnis.ForeColor = System.Drawing.SystemColors.WindowText;
            this.tbVerzeichnis.Location = new System.Drawing.Point(111, 182);
            this.tbVerzeichnis.Margin = new System.Windows.Forms.Padding(6);
            this.tbVerzeichnis.Name = "tbVerzeichnis";
            this.tbVerzeichnis.ReadOnly = true;
            this.tbVerzeichnis.Size = new System.Drawing.Size(445, 20);
            this.tbVerzeichnis.TabIndex = 2;
            this.tbVerzeichnis.TabStop = false;
            this.tbVerzeichnis.TextChanged += new System.EventHandler(this.tbVerzeichnis_TextChanged);
            // 
            // btnSelectFolder
            // 
            this.btnSelectFolder.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Custom1;
            this.btnSelectFolder.Location = new System.Drawing.Point(568, 207);
            this.btnSelectFolder.Margin = new System.Windows.Forms.Padding(6);
            this.btnSelectFolder.Name = "btnSelectFolder";
            this.btnSelectFolder.Size = new System.Drawing.Size(24, 24);
            this.btnSelectFolder.TabIndex = 1;
            this.btnSelectFolder.TabStop = false;
            this.btnSelectFolder.Values.Text = "...";
            this.btnSelectFolder.Click += new System.EventHandler(this.btnSelectFolder_Click);
            // 
            // tbFehlermeldung
            // 
            this.tbFehlermeldung.AcceptsReturn = true;
            this.tbFehlermeldung.AcceptsTab = true;
            this.tbFehlermeldung.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbFehlermeldung.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbFehlermeldung.Location = new System.Drawing.Point(20, 243);
            this.tbFehlermeldung.Margin = new System.Windows.Forms.Padding(6);
            this.tbFehlermeldung.Multiline = true;
            this.tbFehlermeldung.Name = "tbFehlermeldung";
            this.tbFehlermeldung.ReadOnly = true;
            this.tbFehlermeldung.Size = new System.Drawing.Size(576, 79);
            this.tbFehlermeldung.TabIndex = 0;
            this.tbFehlermeldung.TabStop = false;
            this.tbFehlermeldung.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btReset2Standard
            // 
            this.btReset2Standard.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btReset2Standard.BackgroundImage")));
            this.btReset2Standard.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btReset2Standard.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Custom1;
            this.btReset2Standard.Location = new System.Drawing.Point(568, 179);
            this.btReset2Standard.Margin = new System.Windows.Forms.Padding(6);
            this.btReset2Standard.Name = "btReset2Standard";
            this.btReset2Standard.Size = new System.Drawing.Size(24, 24);
            this.btReset2Standard.TabIndex = 1;
            this.btReset2Standard.TabStop = false;
            this.toolTip.SetToolTip(this.btReset2Standard, "Auf Standard setzen");
            this.btReset2Standard.Values.Image = ((System.Drawing.Image)(resources.GetObject("btReset2Standard.Values.Image")));
            this.btReset2Standard.Values.Text = "";
            this.btReset2Standard.Click += new System.EventHandler(this.btReset2Standard_Click);
            // 
            // customGUIScaling1
            // 
            this.customGUIScaling1.CustomDpiX = 96F;
            this.customGUIScaling1.CustomDpiY = 96F;
            this.customGUIScaling1.Owner = this;
            // 
            // MandantNeuStage2Control
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.btReset2Standard);
            this.Controls.Add(this.btnSelectFolder);
            this.Controls.Add(this.tbVerzeichnis);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbFehlermeldung);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.textBox1);
            this.Margin = new System.Windows.Forms.Padding(12);
            this.Name = "MandantNeuStage2Control";
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.TextBox tbVerzeichnis;
        private IxvoTia.Wo5.GUITools.OKButton btnSelectFolder;
        private System.Windows.Forms.TextBox tbFehlermeldung;
        private System.Windows.Forms.ToolTip toolTip;
        private IxvoTia.Wo5.GUITools.OKButton btReset2Standard;
        private IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling customGUIScaling1;
    }
}
