namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
    partial class FirstStartStageControl_RefreshLicense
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
			this.label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// okRichTextBox1
			// 
			this.okRichTextBox1.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.okRichTextBox1.ForeColor = System.Drawing.Color.Black;
			this.okRichTextBox1.Location = new System.Drawing.Point(16, 16);
			this.okRichTextBox1.Margin = new System.Windows.Forms.Padding(6);
			this.okRichTextBox1.Name = "okRichTextBox1";
			this.okRichTextBox1.ReadOnly = true;
			this.okRichTextBox1.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
			this.okRichTextBox1.Size = new System.Drawing.Size(582, 268);
			this.okRichTextBox1.StateCommon.Back.Color1 = System.Drawing.SystemColors.Control;
			this.okRichTextBox1.StateCommon.Border.Draw = IxvoTia.OfficeKit.Krypton.Toolkit.InheritBool.False;
			this.okRichTextBox1.StateCommon.Border.DrawBorders = ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders)(((((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Right))));
			this.okRichTextBox1.StateCommon.Content.Color1 = System.Drawing.Color.Black;
			this.okRichTextBox1.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.okRichTextBox1.TabIndex = 0;
			this.okRichTextBox1.TabStop = false;
			this.okRichTextBox1.Text = "okRichTextBox1";
			// 
			// btLizenzHolen
			// 
			this.btLizenzHolen.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Alternate;
			this.btLizenzHolen.Location = new System.Drawing.Point(428, 292);
			this.btLizenzHolen.Margin = new System.Windows.Forms.Padding(6);
			this.btLizenzHolen.Name = "btLizenzHolen";
			this.btLizenzHolen.Size = new System.Drawing.Size(170, 28);
			this.btLizenzHolen.TabIndex = 1;
			this.btLizenzHolen.Values.Text = "Download starten...";
			this.btLizenzHolen.Click += new System.EventHandler(this.btLizenzHolen_Click);
			// 
			// customGUIScaling1
			// 
			this.customGUIScaling1.CustomDpiX = new System.Nullable<float>(96F);
			this.customGUIScaling1.CustomDpiY = new System.Nullable<float>(96F);
			this.customGUIScaling1.Owner = this;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.Location = new System.Drawing.Point(16, 292);
			this.label1.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(400, 28);
			this.label1.TabIndex = 8;
			this.label1.Text = "Aktuell verfügbare Lizenzen downloaden:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// FirstStartStageControl_RefreshLicense
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btLizenzHolen);
			this.Controls.Add(this.okRichTextBox1);
			this.Margin = new System.Windows.Forms.Padding(12);
			this.Name = "FirstStartStageControl_RefreshLicense";
			((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

        }

        #endregion

        private IxvoTia.Wo5.GUITools.OKRichTextBox			okRichTextBox1;
        private IxvoTia.Wo5.GUITools.OKButton				btLizenzHolen;
		private IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling customGUIScaling1;
        private System.Windows.Forms.Label label1;
    }
}
