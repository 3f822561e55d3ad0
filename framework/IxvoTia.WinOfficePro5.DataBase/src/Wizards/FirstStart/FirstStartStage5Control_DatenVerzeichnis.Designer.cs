namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
    using IxvoTia.OfficeKit.Krypton.Toolkit;
    using Wo5.GUIBase.Helpers;
    using Wo5.GUITools;

    partial class FirstStartStage5Control_DatenVerzeichnis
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
            this.btnSelectFolder = new OKButton();
            this.tbVerzeichnis = new OKTextbox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbFehlermeldung = new System.Windows.Forms.TextBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.rtbInfo = new OKRichTextBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.customGUIScaling1 = new CustomGUIScaling(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // btnSelectFolder
            // 
            this.btnSelectFolder.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Custom1;
            this.btnSelectFolder.Location = new System.Drawing.Point(568, 208);
            this.btnSelectFolder.Margin = new System.Windows.Forms.Padding(6);
            this.btnSelectFolder.Name = "btnSelectFolder";
            this.btnSelectFolder.Size = new System.Drawing.Size(24, 24);
            this.btnSelectFolder.TabIndex = 1;
            this.btnSelectFolder.Values.Text = "...";
            this.btnSelectFolder.Click += new System.EventHandler(this.btnSelectFolder_Click);
            // 
            // tbVerzeichnis
            // 
            this.tbVerzeichnis.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tbVerzeichnis.Chars_Allowed = "";
            this.tbVerzeichnis.Location = new System.Drawing.Point(111, 182);
            this.tbVerzeichnis.Margin = new System.Windows.Forms.Padding(6);
            this.tbVerzeichnis.MarkTextOnEnter = true;
            this.tbVerzeichnis.Name = "tbVerzeichnis";
            this.tbVerzeichnis.PCS = null;
            this.tbVerzeichnis.ProvidedInfo = "";
            this.tbVerzeichnis.ReadOnly = true;
            this.tbVerzeichnis.Size = new System.Drawing.Size(445, 23);
            this.tbVerzeichnis.TabIndex = 8;
            this.tbVerzeichnis.TabOnEnterKey = true;
            this.tbVerzeichnis.TabStop = false;
            this.tbVerzeichnis.TextChanged += new System.EventHandler(this.tbVerzeichnis_TextChanged);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(20, 182);
            this.label1.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 20);
            this.label1.TabIndex = 7;
            this.label1.Text = "Verzeichnis:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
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
            this.tbFehlermeldung.TabIndex = 4;
            this.tbFehlermeldung.TabStop = false;
            this.tbFehlermeldung.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox2
            // 
            this.textBox2.AcceptsReturn = true;
            this.textBox2.AcceptsTab = true;
            this.textBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox2.ForeColor = System.Drawing.Color.DarkRed;
            this.textBox2.Location = new System.Drawing.Point(111, 214);
            this.textBox2.Margin = new System.Windows.Forms.Padding(6);
            this.textBox2.Multiline = true;
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.Size = new System.Drawing.Size(445, 36);
            this.textBox2.TabIndex = 5;
            this.textBox2.TabStop = false;
            this.textBox2.Text = "Bitte verändern Sie dieses Verzeichnis nur im Außnahmefall!";
            this.textBox2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // rtbInfo
            // 
            this.rtbInfo.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.rtbInfo.ForeColor = System.Drawing.Color.Black;
            this.rtbInfo.Location = new System.Drawing.Point(20, 20);
            this.rtbInfo.Margin = new System.Windows.Forms.Padding(6);
            this.rtbInfo.Name = "rtbInfo";
            this.rtbInfo.ReadOnly = true;
            this.rtbInfo.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.rtbInfo.Size = new System.Drawing.Size(576, 89);
            this.rtbInfo.StateCommon.Back.Color1 = System.Drawing.SystemColors.Control;
            this.rtbInfo.StateCommon.Border.Draw = IxvoTia.OfficeKit.Krypton.Toolkit.InheritBool.False;
            this.rtbInfo.StateCommon.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.All;
            this.rtbInfo.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.rtbInfo.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.rtbInfo.TabIndex = 6;
            this.rtbInfo.TabStop = false;
            this.rtbInfo.Text = "In dem folgenden Verzeichnis werden zum Mandanten zugehörige Dateien wie z.B.:\n\n-" +
    " E-Mail-Anhänge\n- mit Adressen verknüpfte Dateien\n- etc. gespeichert.";
            // 
            // customGUIScaling1
            // 
            this.customGUIScaling1.CustomDpiX = 96F;
            this.customGUIScaling1.CustomDpiY = 96F;
            this.customGUIScaling1.Owner = this;
            // 
            // FirstStartStage5Control_DatenVerzeichnis
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.btnSelectFolder);
            this.Controls.Add(this.tbVerzeichnis);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbFehlermeldung);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.rtbInfo);
            this.Margin = new System.Windows.Forms.Padding(12);
            this.Name = "FirstStartStage5Control_DatenVerzeichnis";
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private OKButton btnSelectFolder;
        private OKTextbox tbVerzeichnis;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbFehlermeldung;
        private System.Windows.Forms.TextBox textBox2;
        private OKRichTextBox rtbInfo;
        private System.Windows.Forms.ToolTip toolTip;
        private CustomGUIScaling customGUIScaling1;
    }
}
