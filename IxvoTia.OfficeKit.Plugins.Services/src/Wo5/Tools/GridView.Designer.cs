using System.ComponentModel;
using System.Drawing;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.Tools
{
	partial class GridView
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
            this.okGrid1 = new IxvoTia.Wo5.GUITools.OKGrid();
            this.bindingSource1 = new IxvoTia.Wo5.GUITools.OKBindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.okPnlExtra)).BeginInit();
            this.okPnlExtra.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.okGrid1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
            this.SuspendLayout();
            // 
            // okPnlExtra
            // 
            this.okPnlExtra.Controls.Add(this.okGrid1);
            this.okPnlExtra.Size = new System.Drawing.Size(502, 145);
            // 
            // okGrid1
            // 
            this.okGrid1.AllowUserToAddRows = false;
            this.okGrid1.AllowUserToDeleteRows = false;
            this.okGrid1.AllowUserToOrderColumns = true;
            this.okGrid1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.okGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.okGrid1.DrawInfoNoData = false;
            this.okGrid1.GridStyles.Style = IxvoTia.OfficeKit.Krypton.Toolkit.DataGridViewStyle.Custom;
            this.okGrid1.GridStyles.StyleBackground = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.GridBackgroundList;
            this.okGrid1.GridStyles.StyleColumn = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.Lowprofile;
            this.okGrid1.GridStyles.StyleDataCells = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.Lowprofile;
            this.okGrid1.GridStyles.StyleRow = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.Lowprofile;
            this.okGrid1.Location = new System.Drawing.Point(0, 0);
            this.okGrid1.Name = "okGrid1";
            this.okGrid1.NonSortableMode = false;
            this.okGrid1.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Custom;
            this.okGrid1.ReadOnly = true;
            this.okGrid1.Size = new System.Drawing.Size(502, 145);
            this.okGrid1.TabIndex = 0;
            // 
            // GridView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.Name = "GridView";
            this.Size = new System.Drawing.Size(502, 220);
            ((System.ComponentModel.ISupportInitialize)(this.okPnlExtra)).EndInit();
            this.okPnlExtra.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.okGrid1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion

        private OKGrid okGrid1;
        private OKBindingSource bindingSource1;


	}
}
