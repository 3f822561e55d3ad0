using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.Tools
{
	partial class RTFView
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
            this.okRichTextBox1 = new IxvoTia.Wo5.GUITools.OKRichTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.okPnlExtra)).BeginInit();
            this.okPnlExtra.SuspendLayout();
            this.SuspendLayout();
            // 
            // okPnlExtra
            // 
            this.okPnlExtra.Controls.Add(this.okRichTextBox1);
            this.okPnlExtra.Size = new System.Drawing.Size(502, 145);
            // 
            // okRichTextBox1
            // 
            this.okRichTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.okRichTextBox1.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.okRichTextBox1.Location = new System.Drawing.Point(0, 0);
            this.okRichTextBox1.Name = "okRichTextBox1";
            this.okRichTextBox1.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Custom;
            this.okRichTextBox1.ReadOnly = true;
            this.okRichTextBox1.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.okRichTextBox1.Size = new System.Drawing.Size(502, 145);
            this.okRichTextBox1.TabIndex = 0;
            this.okRichTextBox1.Text = "";
            // 
            // RTFView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.Name = "RTFView";
            this.Size = new System.Drawing.Size(502, 220);
            ((System.ComponentModel.ISupportInitialize)(this.okPnlExtra)).EndInit();
            this.okPnlExtra.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion

        private OKRichTextBox okRichTextBox1;
	}
}
