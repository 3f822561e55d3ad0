namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
    partial class FirstStartStage4bControl_ConnectionString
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
            this.tbxFeedback = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.okLabel1 = new IxvoTia.Wo5.GUITools.OKLabel();
            this.okRichTextBox1 = new IxvoTia.Wo5.GUITools.OKRichTextBox();
            this.tbServer = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.okLabel2 = new IxvoTia.Wo5.GUITools.OKLabel();
            this.tbUser = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.okLabel3 = new IxvoTia.Wo5.GUITools.OKLabel();
            this.tbPasswort = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.okLabel4 = new IxvoTia.Wo5.GUITools.OKLabel();
            this.tbDbName = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tbConnectionString = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.okLabel5 = new IxvoTia.Wo5.GUITools.OKLabel();
            this.okButton1 = new IxvoTia.Wo5.GUITools.OKButton();
            this.customGUIScaling1 = new IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // tbxFeedback
            // 
            this.tbxFeedback.Chars_Allowed = "";
            this.tbxFeedback.Location = new System.Drawing.Point(20, 260);
            this.tbxFeedback.Margin = new System.Windows.Forms.Padding(6);
            this.tbxFeedback.MarkTextOnEnter = true;
            this.tbxFeedback.Multiline = true;
            this.tbxFeedback.Name = "tbxFeedback";
            this.tbxFeedback.PCS = null;
            this.tbxFeedback.ProvidedInfo = "";
            this.tbxFeedback.ReadOnly = true;
            this.tbxFeedback.Size = new System.Drawing.Size(576, 60);
            this.tbxFeedback.StateCommon.Back.Color1 = System.Drawing.SystemColors.Control;
            this.tbxFeedback.TabIndex = 7;
            this.tbxFeedback.TabOnEnterKey = true;
            this.tbxFeedback.TabStop = false;
            this.tbxFeedback.Text = "... bitte einen Augenblick warten ...\r\n\r\ndie verfügbaren Server auf diesem Rechner " +
    "werden noch ermittelt.";
            // 
            // okLabel1
            // 
            this.okLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.okLabel1.AutoSize = false;
            this.okLabel1.Location = new System.Drawing.Point(20, 65);
            this.okLabel1.Margin = new System.Windows.Forms.Padding(6);
            this.okLabel1.Name = "okLabel1";
            this.okLabel1.Size = new System.Drawing.Size(133, 24);
            this.okLabel1.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.okLabel1.StateCommon.ShortText.TextV = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.okLabel1.TabIndex = 6;
            this.okLabel1.TabStop = false;
            this.okLabel1.Values.Text = "Server:";
            // 
            // okRichTextBox1
            // 
            this.okRichTextBox1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.okRichTextBox1.ForeColor = System.Drawing.Color.Black;
            this.okRichTextBox1.Location = new System.Drawing.Point(20, 20);
            this.okRichTextBox1.Margin = new System.Windows.Forms.Padding(6);
            this.okRichTextBox1.Name = "okRichTextBox1";
            this.okRichTextBox1.ReadOnly = true;
            this.okRichTextBox1.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.okRichTextBox1.Size = new System.Drawing.Size(576, 36);
            this.okRichTextBox1.StateCommon.Back.Color1 = System.Drawing.SystemColors.Control;
            this.okRichTextBox1.StateCommon.Border.Draw = IxvoTia.OfficeKit.Krypton.Toolkit.InheritBool.False;
            this.okRichTextBox1.StateCommon.Border.DrawBorders = ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders)((((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.okRichTextBox1.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.okRichTextBox1.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.okRichTextBox1.TabIndex = 4;
            this.okRichTextBox1.TabStop = false;
            this.okRichTextBox1.Text = "Ihre Daten liegen auf folgendem Server (SqlServer Instanz) auf diesem Rechner:";
            // 
            // tbServer
            // 
            this.tbServer.Chars_Allowed = "";
            this.tbServer.Location = new System.Drawing.Point(160, 69);
            this.tbServer.Margin = new System.Windows.Forms.Padding(6);
            this.tbServer.MarkTextOnEnter = true;
            this.tbServer.Name = "tbServer";
            this.tbServer.PCS = null;
            this.tbServer.ProvidedInfo = "";
            this.tbServer.ReadOnly = true;
            this.tbServer.Size = new System.Drawing.Size(436, 23);
            this.tbServer.StateCommon.Back.Color1 = System.Drawing.Color.WhiteSmoke;
            this.tbServer.TabIndex = 1;
            this.tbServer.TabOnEnterKey = true;
            this.tbServer.Text = "beispiel.de";
            this.toolTip1.SetToolTip(this.tbServer, "Server-Adresse - IP-Adresse oder DNS Eintrag");
            this.tbServer.TextChanged += new System.EventHandler(this.tb_TextChanged);
            // 
            // okLabel2
            // 
            this.okLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.okLabel2.AutoSize = false;
            this.okLabel2.Location = new System.Drawing.Point(20, 123);
            this.okLabel2.Margin = new System.Windows.Forms.Padding(6);
            this.okLabel2.Name = "okLabel2";
            this.okLabel2.Size = new System.Drawing.Size(133, 24);
            this.okLabel2.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.okLabel2.StateCommon.ShortText.TextV = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.okLabel2.TabIndex = 6;
            this.okLabel2.TabStop = false;
            this.okLabel2.Values.Text = "Datenbank-Nutzer:";
            // 
            // tbUser
            // 
            this.tbUser.Chars_Allowed = "";
            this.tbUser.Location = new System.Drawing.Point(160, 127);
            this.tbUser.Margin = new System.Windows.Forms.Padding(6);
            this.tbUser.MarkTextOnEnter = true;
            this.tbUser.Name = "tbUser";
            this.tbUser.PCS = null;
            this.tbUser.ProvidedInfo = "";
            this.tbUser.Size = new System.Drawing.Size(436, 23);
            this.tbUser.StateCommon.Back.Color1 = System.Drawing.Color.WhiteSmoke;
            this.tbUser.TabIndex = 3;
            this.tbUser.TabOnEnterKey = true;
            this.tbUser.Text = "DbNutzer";
            this.toolTip1.SetToolTip(this.tbUser, "Der vom Provider erhaltene Anmelde-Name zur Identifizierung bei Server und Datenb" +
        "ank");
            this.tbUser.TextChanged += new System.EventHandler(this.tb_TextChanged);
            // 
            // okLabel3
            // 
            this.okLabel3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.okLabel3.AutoSize = false;
            this.okLabel3.Location = new System.Drawing.Point(20, 154);
            this.okLabel3.Margin = new System.Windows.Forms.Padding(6);
            this.okLabel3.Name = "okLabel3";
            this.okLabel3.Size = new System.Drawing.Size(133, 24);
            this.okLabel3.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.okLabel3.StateCommon.ShortText.TextV = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.okLabel3.TabIndex = 6;
            this.okLabel3.TabStop = false;
            this.okLabel3.Values.Text = "Datenbank-Passwort:";
            // 
            // tbPasswort
            // 
            this.tbPasswort.Chars_Allowed = "";
            this.tbPasswort.Location = new System.Drawing.Point(160, 158);
            this.tbPasswort.Margin = new System.Windows.Forms.Padding(6);
            this.tbPasswort.MarkTextOnEnter = true;
            this.tbPasswort.Name = "tbPasswort";
            this.tbPasswort.PCS = null;
            this.tbPasswort.ProvidedInfo = "";
            this.tbPasswort.Size = new System.Drawing.Size(436, 23);
            this.tbPasswort.StateCommon.Back.Color1 = System.Drawing.Color.WhiteSmoke;
            this.tbPasswort.TabIndex = 4;
            this.tbPasswort.TabOnEnterKey = true;
            this.tbPasswort.Text = "MeinPasswort";
            this.toolTip1.SetToolTip(this.tbPasswort, "Das vom Provider erhaltene Passwort zur Anmeldung an Server und Datenbank");
            this.tbPasswort.TextChanged += new System.EventHandler(this.tb_TextChanged);
            // 
            // okLabel4
            // 
            this.okLabel4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.okLabel4.AutoSize = false;
            this.okLabel4.Location = new System.Drawing.Point(20, 94);
            this.okLabel4.Margin = new System.Windows.Forms.Padding(6);
            this.okLabel4.Name = "okLabel4";
            this.okLabel4.Size = new System.Drawing.Size(133, 24);
            this.okLabel4.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.okLabel4.StateCommon.ShortText.TextV = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.okLabel4.TabIndex = 6;
            this.okLabel4.TabStop = false;
            this.okLabel4.Values.Text = "Datenbank-Name:";
            // 
            // tbDbName
            // 
            this.tbDbName.Chars_Allowed = "";
            this.tbDbName.Location = new System.Drawing.Point(160, 98);
            this.tbDbName.Margin = new System.Windows.Forms.Padding(6);
            this.tbDbName.MarkTextOnEnter = true;
            this.tbDbName.Name = "tbDbName";
            this.tbDbName.PCS = null;
            this.tbDbName.ProvidedInfo = "";
            this.tbDbName.Size = new System.Drawing.Size(436, 23);
            this.tbDbName.StateCommon.Back.Color1 = System.Drawing.Color.WhiteSmoke;
            this.tbDbName.TabIndex = 2;
            this.tbDbName.TabOnEnterKey = true;
            this.tbDbName.Text = "BenutzerDb";
            this.toolTip1.SetToolTip(this.tbDbName, "Name der schon bestehenden Datenbank auf dem Server");
            this.tbDbName.TextChanged += new System.EventHandler(this.tb_TextChanged);
            // 
            // tbConnectionString
            // 
            this.tbConnectionString.Chars_Allowed = "";
            this.tbConnectionString.Location = new System.Drawing.Point(160, 191);
            this.tbConnectionString.Margin = new System.Windows.Forms.Padding(6);
            this.tbConnectionString.MarkTextOnEnter = true;
            this.tbConnectionString.Name = "tbConnectionString";
            this.tbConnectionString.PCS = null;
            this.tbConnectionString.ProvidedInfo = "";
            this.tbConnectionString.Size = new System.Drawing.Size(436, 23);
            this.tbConnectionString.StateCommon.Back.Color1 = System.Drawing.Color.WhiteSmoke;
            this.tbConnectionString.TabIndex = 5;
            this.tbConnectionString.TabOnEnterKey = true;
            this.tbConnectionString.Text = "MeinPasswort";
            this.tbConnectionString.TextChanged += new System.EventHandler(this.tbConnectionString_TextChanged);
            // 
            // okLabel5
            // 
            this.okLabel5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.okLabel5.AutoSize = false;
            this.okLabel5.Location = new System.Drawing.Point(20, 187);
            this.okLabel5.Margin = new System.Windows.Forms.Padding(6);
            this.okLabel5.Name = "okLabel5";
            this.okLabel5.Size = new System.Drawing.Size(133, 24);
            this.okLabel5.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.okLabel5.StateCommon.ShortText.TextV = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.okLabel5.TabIndex = 6;
            this.okLabel5.TabStop = false;
            this.okLabel5.Values.Text = "Connection String:";
            // 
            // okButton1
            // 
            this.okButton1.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.NavigatorMini;
            this.okButton1.Location = new System.Drawing.Point(506, 232);
            this.okButton1.Margin = new System.Windows.Forms.Padding(6);
            this.okButton1.Name = "okButton1";
            this.okButton1.Size = new System.Drawing.Size(90, 24);
            this.okButton1.TabIndex = 6;
            this.okButton1.Values.Text = "Testen";
            this.okButton1.Click += new System.EventHandler(this.okButton1_Click);
            // 
            // customGUIScaling1
            // 
            this.customGUIScaling1.CustomDpiX = 96F;
            this.customGUIScaling1.CustomDpiY = 96F;
            this.customGUIScaling1.Owner = this;
            // 
            // FirstStartStage4bControl_ConnectionString
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.okButton1);
            this.Controls.Add(this.tbConnectionString);
            this.Controls.Add(this.tbPasswort);
            this.Controls.Add(this.tbDbName);
            this.Controls.Add(this.tbUser);
            this.Controls.Add(this.tbServer);
            this.Controls.Add(this.okLabel5);
            this.Controls.Add(this.okLabel3);
            this.Controls.Add(this.okLabel4);
            this.Controls.Add(this.okLabel2);
            this.Controls.Add(this.tbxFeedback);
            this.Controls.Add(this.okLabel1);
            this.Controls.Add(this.okRichTextBox1);
            this.Margin = new System.Windows.Forms.Padding(12);
            this.Name = "FirstStartStage4bControl_ConnectionString";
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private IxvoTia.Wo5.GUITools.OKTextboxLight tbxFeedback;
        private IxvoTia.Wo5.GUITools.OKLabel okLabel1;
        private IxvoTia.Wo5.GUITools.OKRichTextBox okRichTextBox1;
        private IxvoTia.Wo5.GUITools.OKTextboxLight tbServer;
        private IxvoTia.Wo5.GUITools.OKLabel okLabel2;
        private IxvoTia.Wo5.GUITools.OKTextboxLight tbUser;
        private IxvoTia.Wo5.GUITools.OKLabel okLabel3;
        private IxvoTia.Wo5.GUITools.OKTextboxLight tbPasswort;
        private IxvoTia.Wo5.GUITools.OKLabel okLabel4;
        private IxvoTia.Wo5.GUITools.OKTextboxLight tbDbName;
        private System.Windows.Forms.ToolTip toolTip1;
        private IxvoTia.Wo5.GUITools.OKTextboxLight tbConnectionString;
        private IxvoTia.Wo5.GUITools.OKLabel okLabel5;
        private IxvoTia.Wo5.GUITools.OKButton okButton1;
        private IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling customGUIScaling1;
    }
}
