namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
    partial class FirstStartStage2Control_Typ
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
            this.rtbDescription = new IxvoTia.Wo5.GUITools.OKRichTextBox();
            this.cbxEinrichtungsart = new IxvoTia.Wo5.GUITools.OKCombobox();
            this.okLabel1 = new IxvoTia.Wo5.GUITools.OKLabel();
            this.tbErklaerung = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.customGUIScaling1 = new IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // rtbDescription
            // 
            this.rtbDescription.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.rtbDescription.ForeColor = System.Drawing.Color.Black;
            this.rtbDescription.Location = new System.Drawing.Point(16, 16);
            this.rtbDescription.Margin = new System.Windows.Forms.Padding(6);
            this.rtbDescription.Name = "rtbDescription";
            this.rtbDescription.ReadOnly = true;
            this.rtbDescription.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.rtbDescription.Size = new System.Drawing.Size(583, 83);
            this.rtbDescription.StateCommon.Back.Color1 = System.Drawing.SystemColors.Control;
            this.rtbDescription.StateCommon.Border.Draw = IxvoTia.OfficeKit.Krypton.Toolkit.InheritBool.False;
            this.rtbDescription.StateCommon.Border.DrawBorders = ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders)((((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.rtbDescription.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.rtbDescription.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.rtbDescription.TabIndex = 0;
            this.rtbDescription.TabStop = false;
            this.rtbDescription.Text = "Wählen Sie, wie eingerichtet werden soll.\n\n(Falls nichts geändert werden kann, wur" +
    "den die angezeigten Einstellungen bereits bei der Installation ausgewählt.)";
            // 
            // cbxEinrichtungsart
            // 
            this.cbxEinrichtungsart.AlwaysActive = false;
            this.cbxEinrichtungsart.DropDownWidth = 572;
            this.cbxEinrichtungsart.FormattingEnabled = false;
            this.cbxEinrichtungsart.Location = new System.Drawing.Point(132, 114);
            this.cbxEinrichtungsart.Margin = new System.Windows.Forms.Padding(6);
            this.cbxEinrichtungsart.MarkTextOnEnter = true;
            this.cbxEinrichtungsart.Name = "cbxEinrichtungsart";
            this.cbxEinrichtungsart.PCS = null;
            this.cbxEinrichtungsart.ProvidedInfo = "";
            this.cbxEinrichtungsart.ShowEditButton = false;
            this.cbxEinrichtungsart.Size = new System.Drawing.Size(467, 21);
            this.cbxEinrichtungsart.TabIndex = 1;
            this.cbxEinrichtungsart.TabOnEnterKey = true;
            this.cbxEinrichtungsart.Text = "bitte wählen";
            this.cbxEinrichtungsart.SelectedIndexChanged += new System.EventHandler(this.cbxEinrichtungsart_SelectedIndexChanged);
            // 
            // okLabel1
            // 
            this.okLabel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.okLabel1.AutoSize = false;
            this.okLabel1.Location = new System.Drawing.Point(16, 111);
            this.okLabel1.Margin = new System.Windows.Forms.Padding(6);
            this.okLabel1.Name = "okLabel1";
            this.okLabel1.Size = new System.Drawing.Size(115, 24);
            this.okLabel1.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.okLabel1.StateCommon.ShortText.TextV = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.okLabel1.TabIndex = 2;
            this.okLabel1.TabStop = false;
            this.okLabel1.Values.Text = "Einrichtungsart:";
            // 
            // tbErklaerung
            // 
            this.tbErklaerung.Chars_Allowed = "";
            this.tbErklaerung.Location = new System.Drawing.Point(16, 147);
            this.tbErklaerung.Margin = new System.Windows.Forms.Padding(6);
            this.tbErklaerung.MarkTextOnEnter = true;
            this.tbErklaerung.Multiline = true;
            this.tbErklaerung.Name = "tbErklaerung";
            this.tbErklaerung.PCS = null;
            this.tbErklaerung.ProvidedInfo = "";
            this.tbErklaerung.Size = new System.Drawing.Size(583, 186);
            this.tbErklaerung.StateCommon.Back.Color1 = System.Drawing.SystemColors.Control;
            this.tbErklaerung.TabIndex = 3;
            this.tbErklaerung.TabOnEnterKey = true;
            this.tbErklaerung.TabStop = false;
            this.tbErklaerung.Text = "Informationen zur ausgewählten Einrichtungsart";
            // 
            // customGUIScaling1
            // 
            this.customGUIScaling1.CustomDpiX = new float?(96F);
            this.customGUIScaling1.CustomDpiY = new float?(96F);
            this.customGUIScaling1.Owner = this;
            // 
            // FirstStartStage2Control_Typ
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tbErklaerung);
            this.Controls.Add(this.okLabel1);
            this.Controls.Add(this.cbxEinrichtungsart);
            this.Controls.Add(this.rtbDescription);
            this.Margin = new System.Windows.Forms.Padding(12);
            this.Name = "FirstStartStage2Control_Typ";
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Wo5.GUITools.OKRichTextBox rtbDescription;
        private Wo5.GUITools.OKCombobox cbxEinrichtungsart;
        private Wo5.GUITools.OKLabel okLabel1;
        private Wo5.GUITools.OKTextboxLight tbErklaerung;
        private Wo5.GUIBase.Helpers.CustomGUIScaling customGUIScaling1;
    }
}
