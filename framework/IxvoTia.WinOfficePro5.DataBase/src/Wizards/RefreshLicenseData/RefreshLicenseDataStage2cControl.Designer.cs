namespace IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData
{
    partial class RefreshLicenseDataStage2cControl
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
            this.btRegisterAndTest = new IxvoTia.Wo5.GUITools.OKButton();
            this.okLinkLabel2 = new IxvoTia.Wo5.GUITools.OKLinkLabel();
            this.okLinkLabel1 = new IxvoTia.Wo5.GUITools.OKLinkLabel();
            this.cbxAGBs = new IxvoTia.Wo5.GUITools.OKCheckBox();
            this.cbxDatenschutz = new IxvoTia.Wo5.GUITools.OKCheckBox();
            this.okInfo = new IxvoTia.Wo5.GUITools.OKRichTextBox();
            this.okLabel5 = new IxvoTia.Wo5.GUITools.OKLabel();
            this.okLabel4 = new IxvoTia.Wo5.GUITools.OKLabel();
            this.okLabel7 = new IxvoTia.Wo5.GUITools.OKLabel();
            this.okLabel6 = new IxvoTia.Wo5.GUITools.OKLabel();
            this.okLabel3 = new IxvoTia.Wo5.GUITools.OKLabel();
            this.okLabel2 = new IxvoTia.Wo5.GUITools.OKLabel();
            this.tbPasswordWdh = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.tbEmail = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.tbPassword = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.tbFirma = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.tbNachname = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.tbVorname = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.okRichTextBox1 = new IxvoTia.Wo5.GUITools.OKRichTextBox();
            this.verticalProgressBar1 = new IxvoTia.Wo5.GUITools.Controls.VerticalProgressBar();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.customGUIScaling1 = new IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // btRegisterAndTest
            // 
            this.btRegisterAndTest.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Form;
            this.btRegisterAndTest.Enabled = false;
            this.btRegisterAndTest.Location = new System.Drawing.Point(415, 283);
            this.btRegisterAndTest.Name = "btRegisterAndTest";
            this.btRegisterAndTest.Size = new System.Drawing.Size(183, 46);
            this.btRegisterAndTest.TabIndex = 12;
            this.btRegisterAndTest.Values.Text = "Registrieren und Testen";
            this.btRegisterAndTest.Click += new System.EventHandler(this.btRegisterAndTest_Click);
            // 
            // okLinkLabel2
            // 
            this.okLinkLabel2.Location = new System.Drawing.Point(140, 309);
            this.okLinkLabel2.Name = "okLinkLabel2";
            this.okLinkLabel2.Size = new System.Drawing.Size(39, 20);
            this.okLinkLabel2.TabIndex = 10;
            this.okLinkLabel2.Values.Text = "AGBs";
            this.okLinkLabel2.LinkClicked += new System.EventHandler(this.AGB_LinkClicked);
            // 
            // okLinkLabel1
            // 
            this.okLinkLabel1.Location = new System.Drawing.Point(48, 283);
            this.okLinkLabel1.Name = "okLinkLabel1";
            this.okLinkLabel1.Size = new System.Drawing.Size(131, 20);
            this.okLinkLabel1.TabIndex = 8;
            this.okLinkLabel1.Values.Text = "Datenschutzrichtlinien";
            this.okLinkLabel1.LinkClicked += new System.EventHandler(this.Datenschutz_LinkClicked);
            // 
            // cbxAGBs
            // 
            this.cbxAGBs.Location = new System.Drawing.Point(185, 309);
            this.cbxAGBs.Name = "cbxAGBs";
            this.cbxAGBs.Size = new System.Drawing.Size(202, 20);
            this.cbxAGBs.TabIndex = 11;
            this.cbxAGBs.Values.Text = "habe ich gelesen und stimme zu.";
            this.cbxAGBs.CheckedChanged += new System.EventHandler(this.cbxAGBs_CheckedChanged);
            // 
            // cbxDatenschutz
            // 
            this.cbxDatenschutz.Location = new System.Drawing.Point(185, 283);
            this.cbxDatenschutz.Name = "cbxDatenschutz";
            this.cbxDatenschutz.Size = new System.Drawing.Size(202, 20);
            this.cbxDatenschutz.TabIndex = 9;
            this.cbxDatenschutz.Values.Text = "habe ich gelesen und stimme zu.";
            this.cbxDatenschutz.CheckedChanged += new System.EventHandler(this.cbxDatenschutz_CheckedChanged);
            // 
            // okInfo
            // 
            this.okInfo.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.okInfo.ForeColor = System.Drawing.Color.Black;
            this.okInfo.Location = new System.Drawing.Point(415, 84);
            this.okInfo.Name = "okInfo";
            this.okInfo.ReadOnly = true;
            this.okInfo.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.okInfo.Size = new System.Drawing.Size(183, 183);
            this.okInfo.StateCommon.Back.Color1 = System.Drawing.SystemColors.Control;
            this.okInfo.StateCommon.Border.Draw = IxvoTia.OfficeKit.Krypton.Toolkit.InheritBool.True;
            this.okInfo.StateCommon.Border.DrawBorders = ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders)((((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Bottom)
            | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Left)
            | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.okInfo.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.okInfo.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.okInfo.TabIndex = 100;
            this.okInfo.TabStop = false;
            this.okInfo.Text = "";
            this.okInfo.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.okInfo_LinkClicked);
            // 
            // okLabel5
            // 
            this.okLabel5.AutoSize = false;
            this.okLabel5.Location = new System.Drawing.Point(18, 244);
            this.okLabel5.Name = "okLabel5";
            this.okLabel5.Size = new System.Drawing.Size(161, 23);
            this.okLabel5.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.okLabel5.TabIndex = 2;
            this.okLabel5.TabStop = false;
            this.okLabel5.Values.Text = "Passwort Wiederholung";
            // 
            // okLabel4
            // 
            this.okLabel4.AutoSize = false;
            this.okLabel4.Location = new System.Drawing.Point(18, 214);
            this.okLabel4.Name = "okLabel4";
            this.okLabel4.Size = new System.Drawing.Size(161, 23);
            this.okLabel4.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.okLabel4.TabIndex = 2;
            this.okLabel4.TabStop = false;
            this.okLabel4.Values.Text = "Passwort";
            // 
            // okLabel7
            // 
            this.okLabel7.AutoSize = false;
            this.okLabel7.Location = new System.Drawing.Point(18, 184);
            this.okLabel7.Name = "okLabel7";
            this.okLabel7.Size = new System.Drawing.Size(161, 23);
            this.okLabel7.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.okLabel7.TabIndex = 2;
            this.okLabel7.TabStop = false;
            this.okLabel7.Values.Text = "E-Mail";
            // 
            // okLabel6
            // 
            this.okLabel6.AutoSize = false;
            this.okLabel6.Location = new System.Drawing.Point(18, 144);
            this.okLabel6.Name = "okLabel6";
            this.okLabel6.Size = new System.Drawing.Size(161, 23);
            this.okLabel6.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.okLabel6.TabIndex = 2;
            this.okLabel6.TabStop = false;
            this.okLabel6.Values.Text = "Firma";
            // 
            // okLabel3
            // 
            this.okLabel3.AutoSize = false;
            this.okLabel3.Location = new System.Drawing.Point(18, 114);
            this.okLabel3.Name = "okLabel3";
            this.okLabel3.Size = new System.Drawing.Size(161, 23);
            this.okLabel3.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.okLabel3.TabIndex = 2;
            this.okLabel3.TabStop = false;
            this.okLabel3.Values.Text = "Nachname";
            // 
            // okLabel2
            // 
            this.okLabel2.AutoSize = false;
            this.okLabel2.Location = new System.Drawing.Point(18, 84);
            this.okLabel2.Name = "okLabel2";
            this.okLabel2.Size = new System.Drawing.Size(161, 23);
            this.okLabel2.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.okLabel2.TabIndex = 2;
            this.okLabel2.TabStop = false;
            this.okLabel2.Values.Text = "Vorname";
            // 
            // tbPasswordWdh
            // 
            this.tbPasswordWdh.Chars_Allowed = "";
            this.tbPasswordWdh.Location = new System.Drawing.Point(185, 243);
            this.tbPasswordWdh.MarkTextOnEnter = true;
            this.tbPasswordWdh.Name = "tbPasswordWdh";
            this.tbPasswordWdh.PasswordChar = '●';
            this.tbPasswordWdh.PCS = null;
            this.tbPasswordWdh.ProvidedInfo = "";
            this.tbPasswordWdh.Size = new System.Drawing.Size(208, 23);
            this.tbPasswordWdh.TabIndex = 7;
            this.tbPasswordWdh.TabOnEnterKey = true;
            this.tbPasswordWdh.UseSystemPasswordChar = true;
            this.tbPasswordWdh.TextChanged += new System.EventHandler(this.passwordWdh_TextChanged);
            // 
            // tbEmail
            // 
            this.tbEmail.Chars_Allowed = "";
            this.tbEmail.Location = new System.Drawing.Point(185, 184);
            this.tbEmail.MarkTextOnEnter = true;
            this.tbEmail.Name = "tbEmail";
            this.tbEmail.PCS = null;
            this.tbEmail.ProvidedInfo = "";
            this.tbEmail.Size = new System.Drawing.Size(224, 23);
            this.tbEmail.TabIndex = 5;
            this.tbEmail.TabOnEnterKey = true;
            this.tbEmail.TextChanged += new System.EventHandler(this.tbEmail_TextChanged);
            // 
            // tbPassword
            // 
            this.tbPassword.Chars_Allowed = "";
            this.tbPassword.Location = new System.Drawing.Point(185, 214);
            this.tbPassword.MarkTextOnEnter = true;
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.PasswordChar = '●';
            this.tbPassword.PCS = null;
            this.tbPassword.ProvidedInfo = "";
            this.tbPassword.Size = new System.Drawing.Size(208, 23);
            this.tbPassword.TabIndex = 6;
            this.tbPassword.TabOnEnterKey = true;
            this.tbPassword.UseSystemPasswordChar = true;
            this.tbPassword.TextChanged += new System.EventHandler(this.password_TextChanged);
            // 
            // tbFirma
            // 
            this.tbFirma.Chars_Allowed = "";
            this.tbFirma.Location = new System.Drawing.Point(185, 144);
            this.tbFirma.MarkTextOnEnter = true;
            this.tbFirma.Name = "tbFirma";
            this.tbFirma.PCS = null;
            this.tbFirma.ProvidedInfo = "";
            this.tbFirma.Size = new System.Drawing.Size(224, 23);
            this.tbFirma.TabIndex = 4;
            this.tbFirma.TabOnEnterKey = true;
            this.tbFirma.TextChanged += new System.EventHandler(this.tbFirma_TextChanged);
            // 
            // tbNachname
            // 
            this.tbNachname.Chars_Allowed = "";
            this.tbNachname.Location = new System.Drawing.Point(185, 114);
            this.tbNachname.MarkTextOnEnter = true;
            this.tbNachname.Name = "tbNachname";
            this.tbNachname.PCS = null;
            this.tbNachname.ProvidedInfo = "";
            this.tbNachname.Size = new System.Drawing.Size(224, 23);
            this.tbNachname.TabIndex = 3;
            this.tbNachname.TabOnEnterKey = true;
            this.tbNachname.TextChanged += new System.EventHandler(this.tbNachname_TextChanged);
            // 
            // tbVorname
            // 
            this.tbVorname.Chars_Allowed = "";
            this.tbVorname.Location = new System.Drawing.Point(185, 84);
            this.tbVorname.MarkTextOnEnter = true;
            this.tbVorname.Name = "tbVorname";
            this.tbVorname.PCS = null;
            this.tbVorname.ProvidedInfo = "";
            this.tbVorname.Size = new System.Drawing.Size(224, 23);
            this.tbVorname.TabIndex = 2;
            this.tbVorname.TabOnEnterKey = true;
            this.tbVorname.TextChanged += new System.EventHandler(this.tbVorname_TextChanged);
            // 
            // okRichTextBox1
            // 
            this.okRichTextBox1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.okRichTextBox1.ForeColor = System.Drawing.Color.Black;
            this.okRichTextBox1.Location = new System.Drawing.Point(18, 18);
            this.okRichTextBox1.Name = "okRichTextBox1";
            this.okRichTextBox1.ReadOnly = true;
            this.okRichTextBox1.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.okRichTextBox1.Size = new System.Drawing.Size(580, 60);
            this.okRichTextBox1.StateCommon.Back.Color1 = System.Drawing.SystemColors.Control;
            this.okRichTextBox1.StateCommon.Border.Draw = IxvoTia.OfficeKit.Krypton.Toolkit.InheritBool.False;
            this.okRichTextBox1.StateCommon.Border.DrawBorders = ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders)((((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Bottom)
            | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Left)
            | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.okRichTextBox1.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.okRichTextBox1.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.okRichTextBox1.TabIndex = 0;
            this.okRichTextBox1.TabStop = false;
            this.okRichTextBox1.Text = "Erstellen Sie einen Account und erhalten Sie eine zeitlich beschränkte Testlizenz" +
    ".\nBitte geben Sie Ihre Daten ein und beachten Sie die Hinweise auf der rechten S" +
    "eite.";
            // 
            // verticalProgressBar1
            // 
            this.verticalProgressBar1.Location = new System.Drawing.Point(399, 214);
            this.verticalProgressBar1.MarqueeAnimationSpeed = 0;
            this.verticalProgressBar1.Name = "verticalProgressBar1";
            this.verticalProgressBar1.Size = new System.Drawing.Size(10, 53);
            this.verticalProgressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.verticalProgressBar1.TabIndex = 101;
            this.toolTip1.SetToolTip(this.verticalProgressBar1, "extra Passwort-Sicherheit");
            // 
            // customGUIScaling1
            // 
            this.customGUIScaling1.CustomDpiX = 96F;
            this.customGUIScaling1.CustomDpiY = 96F;
            this.customGUIScaling1.Owner = this;
            // 
            // RefreshLicenseDataStage2cControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.verticalProgressBar1);
            this.Controls.Add(this.btRegisterAndTest);
            this.Controls.Add(this.cbxAGBs);
            this.Controls.Add(this.cbxDatenschutz);
            this.Controls.Add(this.okInfo);
            this.Controls.Add(this.okLabel5);
            this.Controls.Add(this.okLabel4);
            this.Controls.Add(this.okLabel7);
            this.Controls.Add(this.okLabel6);
            this.Controls.Add(this.okLabel3);
            this.Controls.Add(this.okLabel2);
            this.Controls.Add(this.tbPasswordWdh);
            this.Controls.Add(this.tbEmail);
            this.Controls.Add(this.tbPassword);
            this.Controls.Add(this.tbFirma);
            this.Controls.Add(this.tbNachname);
            this.Controls.Add(this.tbVorname);
            this.Controls.Add(this.okRichTextBox1);
            this.Controls.Add(this.okLinkLabel1);
            this.Controls.Add(this.okLinkLabel2);
            this.Name = "RefreshLicenseDataStage2cControl";
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Component Designer generated code

        /// <summary>
        /// E-Mail.
        /// </summary>
        private IxvoTia.Wo5.GUITools.OKTextboxLight tbEmail;
        /// <summary>
        /// Password.
        /// </summary>
        private IxvoTia.Wo5.GUITools.OKTextboxLight tbPassword;
        /// <summary>
        /// Ausgeschriebener Vorname.
        /// </summary>
        private IxvoTia.Wo5.GUITools.OKTextboxLight tbVorname;
        /// <summary>
        /// Ausgeschriebener Nachname.
        /// </summary>
        private IxvoTia.Wo5.GUITools.OKTextboxLight tbNachname;
        private IxvoTia.Wo5.GUITools.OKTextboxLight tbFirma;

        private IxvoTia.Wo5.GUITools.OKRichTextBox okRichTextBox1;
        private IxvoTia.Wo5.GUITools.OKLabel okLabel2;
        private IxvoTia.Wo5.GUITools.OKLabel okLabel3;
        private IxvoTia.Wo5.GUITools.OKLabel okLabel4;

        private IxvoTia.Wo5.GUITools.OKTextboxLight tbPasswordWdh;
        private IxvoTia.Wo5.GUITools.OKLabel okLabel5;
        private IxvoTia.Wo5.GUITools.OKLabel okLabel6;
        private IxvoTia.Wo5.GUITools.OKLabel okLabel7;
        private IxvoTia.Wo5.GUITools.OKRichTextBox okInfo;
        private IxvoTia.Wo5.GUITools.OKCheckBox cbxDatenschutz;

        private IxvoTia.Wo5.GUITools.OKCheckBox cbxAGBs;

        private IxvoTia.Wo5.GUITools.OKLinkLabel okLinkLabel1;
        private IxvoTia.Wo5.GUITools.OKLinkLabel okLinkLabel2;
        private IxvoTia.Wo5.GUITools.OKButton btRegisterAndTest;
        private IxvoTia.Wo5.GUITools.Controls.VerticalProgressBar verticalProgressBar1;
        private System.Windows.Forms.ToolTip toolTip1;
        private IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling customGUIScaling1;
    }
}
