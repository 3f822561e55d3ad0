using IxvoTia.Wo5.GUITools;
namespace IxvoTia.Wo5.Tools
{
	partial class ExtraControlBase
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
            this.okPnlInfos = new IxvoTia.Wo5.GUITools.OKPanel();
            this.okLblDescription = new IxvoTia.Wo5.GUITools.OKLabel();
            this.okLblHeaderText = new IxvoTia.Wo5.GUITools.OKLabel();
            this.okPnlExtra = new IxvoTia.Wo5.GUITools.OKPanel();
            this.BorderTop = new IxvoTia.Wo5.GUITools.OKBorderEdge();
            this.BorderBottom = new IxvoTia.Wo5.GUITools.OKBorderEdge();
            ((System.ComponentModel.ISupportInitialize)(this.okPnlInfos)).BeginInit();
            this.okPnlInfos.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.okPnlExtra)).BeginInit();
            this.SuspendLayout();
            // 
            // okPnlInfos
            // 
            this.okPnlInfos.Controls.Add(this.okLblDescription);
            this.okPnlInfos.Controls.Add(this.okLblHeaderText);
            this.okPnlInfos.Location = new System.Drawing.Point(0, 0);
            this.okPnlInfos.Name = "okPnlInfos";
            this.okPnlInfos.Size = new System.Drawing.Size(427, 75);
            this.okPnlInfos.StateCommon.Color1 = System.Drawing.Color.Silver;
            this.okPnlInfos.TabIndex = 0;
            // 
            // okLblDescription
            // 
            this.okLblDescription.AutoSize = false;
            this.okLblDescription.Location = new System.Drawing.Point(67, 28);
            this.okLblDescription.Name = "okLblDescription";
            this.okLblDescription.Size = new System.Drawing.Size(351, 47);
            this.okLblDescription.TabIndex = 0;
            this.okLblDescription.TabStop = false;
            this.okLblDescription.Values.Text = "Beschreibung";
            // 
            // okLblHeaderText
            // 
            this.okLblHeaderText.AutoSize = false;
            this.okLblHeaderText.Dock = System.Windows.Forms.DockStyle.Top;
            this.okLblHeaderText.Location = new System.Drawing.Point(0, 0);
            this.okLblHeaderText.Name = "okLblHeaderText";
            this.okLblHeaderText.Size = new System.Drawing.Size(427, 22);
            this.okLblHeaderText.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this.okLblHeaderText.TabIndex = 0;
            this.okLblHeaderText.TabStop = false;
            this.okLblHeaderText.Values.Text = "Überschrift";
            // 
            // okPnlExtra
            // 
            this.okPnlExtra.Location = new System.Drawing.Point(0, 75);
            this.okPnlExtra.Name = "okPnlExtra";
            this.okPnlExtra.Size = new System.Drawing.Size(383, 75);
            this.okPnlExtra.TabIndex = 1;
            // 
            // BorderTop
            // 
            this.BorderTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.BorderTop.Location = new System.Drawing.Point(0, 0);
            this.BorderTop.Name = "BorderTop";
            this.BorderTop.Size = new System.Drawing.Size(502, 1);
            this.BorderTop.StateCommon.Color1 = System.Drawing.Color.DarkGray;
            this.BorderTop.TabIndex = 2;
            this.BorderTop.TabStop = false;
            this.BorderTop.Text = "BorderTop";
            // 
            // BorderBottom
            // 
            this.BorderBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BorderBottom.Location = new System.Drawing.Point(0, 149);
            this.BorderBottom.Name = "BorderBottom";
            this.BorderBottom.Size = new System.Drawing.Size(502, 1);
            this.BorderBottom.StateCommon.Color1 = System.Drawing.Color.DarkGray;
            this.BorderBottom.TabIndex = 3;
            this.BorderBottom.TabStop = false;
            this.BorderBottom.Text = "BorderBottom";
            // 
            // ExtraControlBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.BorderBottom);
            this.Controls.Add(this.BorderTop);
            this.Controls.Add(this.okPnlExtra);
            this.Controls.Add(this.okPnlInfos);
            this.Name = "ExtraControlBase";
            this.Size = new System.Drawing.Size(502, 150);
            ((System.ComponentModel.ISupportInitialize)(this.okPnlInfos)).EndInit();
            this.okPnlInfos.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.okPnlExtra)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

        private OKPanel okPnlInfos;
        private OKLabel okLblDescription;
        private OKLabel okLblHeaderText;
        protected OKPanel okPnlExtra;
        private OKBorderEdge BorderTop;
        private OKBorderEdge BorderBottom;
	}
}
