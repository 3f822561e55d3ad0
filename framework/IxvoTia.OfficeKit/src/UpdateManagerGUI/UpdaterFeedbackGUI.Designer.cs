namespace IxvoTia.OfficeKit.UpdateManagerGUI
{
    partial class UpdaterFeedbackGUI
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ButtonPanel = new IxvoTia.Wo5.GUITools.OKPanel();
            this.btnTemplate = new IxvoTia.Wo5.GUITools.OKButton();
            this.customGUIScaling1 = new IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling(this.components);
            this.RichTextInfo = new IxvoTia.Wo5.GUITools.OKRichTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.ButtonPanel)).BeginInit();
            this.ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).BeginInit();
            this.SuspendLayout();
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.ButtonPanel.Controls.Add(this.btnTemplate);
            this.ButtonPanel.Location = new System.Drawing.Point(828, 26);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Inherit;
            this.ButtonPanel.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.ControlClient;
            this.ButtonPanel.Size = new System.Drawing.Size(232, 533);
            this.ButtonPanel.StateCommon.Color1 = System.Drawing.Color.Transparent;
            this.ButtonPanel.StateCommon.Color2 = System.Drawing.Color.Transparent;
            this.ButtonPanel.StateCommon.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.ButtonPanel.TabIndex = 0;
            // 
            // btnTemplate
            // 
            this.btnTemplate.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnTemplate.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnTemplate.Location = new System.Drawing.Point(0, 0);
            this.btnTemplate.Name = "btnTemplate";
            this.btnTemplate.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Inherit;
            this.btnTemplate.Size = new System.Drawing.Size(232, 60);
            this.btnTemplate.TabIndex = 0;
            this.btnTemplate.Values.Text = "okButton1";
            // 
            // customGUIScaling1
            // 
            this.customGUIScaling1.CustomDpiX = ((float?)(192F));
            this.customGUIScaling1.CustomDpiY = ((float?)(192F));
            this.customGUIScaling1.Owner = this;
            // 
            // RichTextInfo
            // 
            this.RichTextInfo.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.RichTextInfo.ForeColor = System.Drawing.Color.Black;
            this.RichTextInfo.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.RichTextInfo.Location = new System.Drawing.Point(21, 26);
            this.RichTextInfo.Name = "RichTextInfo";
            this.RichTextInfo.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Inherit;
            this.RichTextInfo.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.RichTextInfo.Size = new System.Drawing.Size(786, 533);
            this.RichTextInfo.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.RichTextInfo.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.RichTextInfo.TabIndex = 1;
            this.RichTextInfo.Text = "Text";
            // 
            // UpdaterFeedbackGUI
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1072, 579);
            this.Controls.Add(this.RichTextInfo);
            this.Controls.Add(this.ButtonPanel);
            this.Name = "UpdaterFeedbackGUI";
            this.Text = "UpdaterFeedbackGUI";
            ((System.ComponentModel.ISupportInitialize)(this.ButtonPanel)).EndInit();
            this.ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private IxvoTia.Wo5.GUITools.OKPanel ButtonPanel;
        private IxvoTia.Wo5.GUITools.OKButton btnTemplate;
        private IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling customGUIScaling1;
        private IxvoTia.Wo5.GUITools.OKRichTextBox RichTextInfo;
    }
}
