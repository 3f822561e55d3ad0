namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
    partial class FirstStartStage4aControl_Server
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
            this.cbxServerSelect = new IxvoTia.Wo5.GUITools.OKCombobox();
            this.okRichTextBox1 = new IxvoTia.Wo5.GUITools.OKRichTextBox();
            this.customGUIScaling1 = new IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // tbxFeedback
            // 
            this.tbxFeedback.Chars_Allowed = "";
            this.tbxFeedback.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.tbxFeedback.Location = new System.Drawing.Point(20, 153);
            this.tbxFeedback.Margin = new System.Windows.Forms.Padding(6);
            this.tbxFeedback.MarkTextOnEnter = true;
            this.tbxFeedback.Multiline = true;
            this.tbxFeedback.Name = "tbxFeedback";
            this.tbxFeedback.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.tbxFeedback.PCS = null;
            this.tbxFeedback.ProvidedInfo = "";
            this.tbxFeedback.ReadOnly = true;
            this.tbxFeedback.Size = new System.Drawing.Size(576, 121);
            this.tbxFeedback.StateCommon.Back.Color1 = System.Drawing.SystemColors.Control;
            this.tbxFeedback.TabIndex = 7;
            this.tbxFeedback.TabOnEnterKey = true;
            this.tbxFeedback.TabStop = false;
            this.tbxFeedback.Text = "... bitte einen Augenblick warten ...\r\n\r\ndie verfügbaren Server auf diesem Rechner" +
    " werden noch ermittelt.";
            // 
            // okLabel1
            // 
            this.okLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.okLabel1.AutoSize = false;
            this.okLabel1.LabelStyle = IxvoTia.OfficeKit.Krypton.Toolkit.LabelStyle.NormalControl;
            this.okLabel1.Location = new System.Drawing.Point(16, 111);
            this.okLabel1.Margin = new System.Windows.Forms.Padding(6);
            this.okLabel1.Name = "okLabel1";
            this.okLabel1.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.okLabel1.Size = new System.Drawing.Size(68, 24);
            this.okLabel1.StateCommon.ShortText.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Normal;
            this.okLabel1.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this.okLabel1.StateCommon.ShortText.TextV = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this.okLabel1.StateCommon.ShortText.Trim = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteTextTrim.Default;
            this.okLabel1.TabIndex = 6;
            this.okLabel1.TabStop = false;
            this.okLabel1.Values.Text = "Server:";
            // 
            // cbxServerSelect
            // 
            this.cbxServerSelect.AlwaysActive = false;
            this.cbxServerSelect.DropBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.InputControlStandalone;
            this.cbxServerSelect.DropButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.InputControl;
            this.cbxServerSelect.DropDownWidth = 567;
            this.cbxServerSelect.FormattingEnabled = false;
            this.cbxServerSelect.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.cbxServerSelect.ItemStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.ComboBox;
            this.cbxServerSelect.Location = new System.Drawing.Point(85, 114);
            this.cbxServerSelect.Margin = new System.Windows.Forms.Padding(6);
            this.cbxServerSelect.MarkTextOnEnter = true;
            this.cbxServerSelect.Name = "cbxServerSelect";
            this.cbxServerSelect.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.cbxServerSelect.PCS = null;
            this.cbxServerSelect.ProvidedInfo = "";
            this.cbxServerSelect.ShowEditButton = false;
            this.cbxServerSelect.Size = new System.Drawing.Size(511, 21);
            this.cbxServerSelect.TabIndex = 1;
            this.cbxServerSelect.TabOnEnterKey = true;
            this.cbxServerSelect.Text = "... bitte warten ...";
            // 
            // okRichTextBox1
            // 
            this.okRichTextBox1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.okRichTextBox1.ForeColor = System.Drawing.Color.Black;
            this.okRichTextBox1.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.okRichTextBox1.Location = new System.Drawing.Point(20, 20);
            this.okRichTextBox1.Margin = new System.Windows.Forms.Padding(6);
            this.okRichTextBox1.Name = "okRichTextBox1";
            this.okRichTextBox1.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.okRichTextBox1.ReadOnly = true;
            this.okRichTextBox1.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.okRichTextBox1.Size = new System.Drawing.Size(576, 36);
            this.okRichTextBox1.StateCommon.Back.Color1 = System.Drawing.SystemColors.Control;
            this.okRichTextBox1.StateCommon.Border.Draw = IxvoTia.OfficeKit.Krypton.Toolkit.InheritBool.False;
            this.okRichTextBox1.StateCommon.Border.DrawBorders = ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders)((((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Bottom)
            | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Left)
            | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.okRichTextBox1.StateCommon.Border.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Normal;
            this.okRichTextBox1.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.okRichTextBox1.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.okRichTextBox1.TabIndex = 4;
            this.okRichTextBox1.TabStop = false;
            this.okRichTextBox1.Text = "Ihre Daten liegen auf folgendem Server (SqlServer Instanz) auf diesem Rechner";
            // 
            // customGUIScaling1
            // 
            this.customGUIScaling1.CustomDpiX = ((float?)(96F));
            this.customGUIScaling1.CustomDpiY = ((float?)(96F));
            this.customGUIScaling1.Owner = this;
            // 
            // FirstStartStage4aControl_Server
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tbxFeedback);
            this.Controls.Add(this.okLabel1);
            this.Controls.Add(this.cbxServerSelect);
            this.Controls.Add(this.okRichTextBox1);
            this.Margin = new System.Windows.Forms.Padding(12);
            this.Name = "FirstStartStage4aControl_Server";
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private IxvoTia.Wo5.GUITools.OKTextboxLight tbxFeedback;
        private IxvoTia.Wo5.GUITools.OKLabel okLabel1;
        private IxvoTia.Wo5.GUITools.OKCombobox cbxServerSelect;
        private IxvoTia.Wo5.GUITools.OKRichTextBox okRichTextBox1;
        private IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling customGUIScaling1;
    }
}
