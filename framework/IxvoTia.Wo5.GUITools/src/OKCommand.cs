/*
 * Adds one designer flag, ActiveForAutomaticMenuGeneration (default true), to a KryptonCommand,
 * plus the designer component container that Dispose releases.
 */
using IxvoTia.OfficeKit.Krypton.Toolkit;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.Wo5.GUITools
{
       [ToolboxItem(true)]
       [ToolboxBitmap(typeof(OKCommand), "ToolboxBitmaps.Command.bmp")]
       public sealed class OKCommand : KryptonCommand
       {
        
		#region Constructor
		
		public OKCommand() : base() {
			InitializeComponent();
		}
		#endregion

		#region Instance properties

		/// <summary>
		/// Defaults to true; this class only stores the value and nothing here acts on it.
		/// </summary>
		private bool _ActiveForAutomaticMenuGeneration = true;
		[Description("If Active then an attached Button in OKButtonBar will become an automatic created Aktionen MenuItem"), Category("KIT")]
		public bool ActiveForAutomaticMenuGeneration {
			get { return _ActiveForAutomaticMenuGeneration; }
			set { _ActiveForAutomaticMenuGeneration = value; }
		}
		
		#endregion
		
		
		#region Instance methods
		
		
		protected override void Dispose(bool disposing)
		{
			
			if (disposing && (this.components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
		
		#region Vom Komponenten-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		#endregion

		#region Instance fields
		private System.ComponentModel.IContainer components;
		#endregion
	
	}
}
