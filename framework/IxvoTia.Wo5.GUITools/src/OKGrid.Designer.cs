using System.ComponentModel;
using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.Wo5.GUITools
{
	partial class OKGrid
	{
		#region Vom Komponenten-Designer generierter Code

		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private IContainer components = null;

		private KryptonContextMenuItems Zeilenhoehe;
		private KryptonContextMenuItems GridKonfig;
		/// <summary>
		/// Erforderliche Methode für Designerunterstützung - 
		/// der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Zeilenhoehe = new KryptonContextMenuItems();
			this.GridKonfig = new KryptonContextMenuItems();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

	}
}
