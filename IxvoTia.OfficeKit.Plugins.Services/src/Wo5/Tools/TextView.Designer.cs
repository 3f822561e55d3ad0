using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.Tools
{
	partial class TextView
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
            this.OKTextboxLight1 = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            ((System.ComponentModel.ISupportInitialize)(this.okPnlExtra)).BeginInit();
            this.okPnlExtra.SuspendLayout();
            this.SuspendLayout();
            // 
            // okPnlExtra
            // 
            this.okPnlExtra.Controls.Add(this.OKTextboxLight1);
            this.okPnlExtra.Size = new System.Drawing.Size(502, 145);
            // 
            // OKTextboxLight1
            // 
            this.OKTextboxLight1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.OKTextboxLight1.Location = new System.Drawing.Point(0, 0);
            this.OKTextboxLight1.MarkTextOnEnter = true;
            this.OKTextboxLight1.Multiline = true;
            this.OKTextboxLight1.Name = "OKTextboxLight1";
            this.OKTextboxLight1.ProvidedInfo = "";
            this.OKTextboxLight1.ReadOnly = true;
            this.OKTextboxLight1.Size = new System.Drawing.Size(502, 145);
            this.OKTextboxLight1.TabIndex = 0;
            this.OKTextboxLight1.TabOnEnterKey = true;
            // 
            // TextView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.Name = "RTFView";
            this.Size = new System.Drawing.Size(502, 220);
            ((System.ComponentModel.ISupportInitialize)(this.okPnlExtra)).EndInit();
            this.okPnlExtra.ResumeLayout(false);
            this.okPnlExtra.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion

        private OKTextboxLight OKTextboxLight1;
	}
}
