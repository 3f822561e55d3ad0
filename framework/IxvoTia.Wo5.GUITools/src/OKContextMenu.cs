/*
 * Applies PluginStyle, when set, through SetContextMenuPluginStyle each time the menu opens, after
 * base.OnOpening has raised the Opening event; Dispose clears the style along with the component
 * container.
 */
using System.ComponentModel;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.Wo5.GUITools
{
	public sealed class OKContextMenu : KryptonContextMenu
	{
		private System.ComponentModel.IContainer components;


		#region Constructor
		public OKContextMenu()
		{
			this.InitializeComponent();
		}
		#endregion

		public PluginColorStyle PluginStyle { get; set; }
		
		
		
		protected override void OnOpening(CancelEventArgs e)
		{
			base.OnOpening(e);
			if (this.PluginStyle != null) {
				this.SetContextMenuPluginStyle(this.PluginStyle);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null)) {
				this.components.Dispose();
				this.PluginStyle = null;
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

	}
}
