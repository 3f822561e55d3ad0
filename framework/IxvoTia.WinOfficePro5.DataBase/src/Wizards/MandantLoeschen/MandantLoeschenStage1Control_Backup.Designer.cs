namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantLoeschen
{
	partial class MandantLoeschenStage1Control_Backup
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MandantLoeschenStage1Control_Backup));
			this.btBackup = new IxvoTia.Wo5.GUITools.OKButton();
			this.okRichTextBox1 = new IxvoTia.Wo5.GUITools.OKRichTextBox();
			this.btnExport = new IxvoTia.Wo5.GUITools.OKButton();
			this.cbMyResponsibility = new IxvoTia.Wo5.GUITools.OKCheckBox();
			this.okLabel1 = new IxvoTia.Wo5.GUITools.OKLabel();
			this.customGUIScaling1 = new IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling(this.components);
			((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// btBackup
			// 
			this.btBackup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btBackup.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Default;
			this.btBackup.Location = new System.Drawing.Point(418, 210);
			this.btBackup.Name = "btBackup";
			this.btBackup.Size = new System.Drawing.Size(170, 30);
			this.btBackup.TabIndex = 2;
			this.btBackup.Values.Text = "Komplett-Backup erstellen";
			this.btBackup.Click += new System.EventHandler(this.btBackup_Click);
			// 
			// okRichTextBox1
			// 
			this.okRichTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.okRichTextBox1.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.okRichTextBox1.ForeColor = System.Drawing.Color.Black;
			this.okRichTextBox1.Location = new System.Drawing.Point(18, 18);
			this.okRichTextBox1.Name = "okRichTextBox1";
			this.okRichTextBox1.ReadOnly = true;
			this.okRichTextBox1.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
			this.okRichTextBox1.Size = new System.Drawing.Size(580, 180);
			this.okRichTextBox1.StateCommon.Back.Color1 = System.Drawing.SystemColors.Control;
			this.okRichTextBox1.StateCommon.Border.Draw = IxvoTia.OfficeKit.Krypton.Toolkit.InheritBool.False;
			this.okRichTextBox1.StateCommon.Border.DrawBorders = ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders)((((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Bottom) | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Left) | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Right)));
			this.okRichTextBox1.StateCommon.Content.Color1 = System.Drawing.Color.Black;
			this.okRichTextBox1.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.okRichTextBox1.TabIndex = 1;
			this.okRichTextBox1.TabStop = false;
			this.okRichTextBox1.Text = resources.GetString("okRichTextBox1.Text");
			// 
			// btnExport
			// 
			this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnExport.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Default;
			this.btnExport.Location = new System.Drawing.Point(242, 210);
			this.btnExport.Name = "btnExport";
			this.btnExport.Size = new System.Drawing.Size(170, 30);
			this.btnExport.TabIndex = 1;
			this.btnExport.Values.Text = "Mandant exportieren";
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// cbMyResponsibility
			// 
			this.cbMyResponsibility.Location = new System.Drawing.Point(18, 300);
			this.cbMyResponsibility.Name = "cbMyResponsibility";
			this.cbMyResponsibility.Size = new System.Drawing.Size(434, 20);
			this.cbMyResponsibility.TabIndex = 3;
			this.cbMyResponsibility.Values.Text = "Ich habe den Hinweis gelesen und möchte dennoch kein Backup anfertigen";
			this.cbMyResponsibility.CheckedChanged += new System.EventHandler(this.cbMyResponsibility_CheckedChanged);
			// 
			// okLabel1
			// 
			this.okLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.okLabel1.AutoSize = false;
			this.okLabel1.Location = new System.Drawing.Point(18, 210);
			this.okLabel1.Name = "okLabel1";
			this.okLabel1.Size = new System.Drawing.Size(218, 30);
			this.okLabel1.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
			this.okLabel1.TabIndex = 3;
			this.okLabel1.TabStop = false;
			this.okLabel1.Values.Text = "Backuptyp wählen und starten:";
			// 
			// customGUIScaling1
			// 
			this.customGUIScaling1.CustomDpiX = 96F;
			this.customGUIScaling1.CustomDpiY = 96F;
			this.customGUIScaling1.Owner = this;
			// 
			// MandantLoeschenStage1Control_Backup
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.okLabel1);
			this.Controls.Add(this.cbMyResponsibility);
			this.Controls.Add(this.okRichTextBox1);
			this.Controls.Add(this.btnExport);
			this.Controls.Add(this.btBackup);
			this.Name = "MandantLoeschenStage1Control_Backup";
			((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
		private Wo5.GUITools.OKButton btBackup;
		private Wo5.GUITools.OKRichTextBox okRichTextBox1;
		private Wo5.GUITools.OKButton btnExport;
		private Wo5.GUITools.OKCheckBox cbMyResponsibility;
		private Wo5.GUITools.OKLabel okLabel1;
		private Wo5.GUIBase.Helpers.CustomGUIScaling customGUIScaling1;
	}
}
