using System.ComponentModel;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.WinForms;

namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
	/// <summary>
	/// Base for modal plugin windows; showing is left entirely to ModalDialogUIHandling.
	/// </summary>
	public class KitModalWindow : KitWindow, IModalUIPlugin, IModalDialogUIHandling
	{
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The designer container is created here and released in Dispose.
		/// </summary>
		protected KitModalWindow()
		{
			// 
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
		}
		#region IModalUIPlugin Members

		public KitDialogResult OpenModal()
		{
			return ModalDialogUIHandling.OpenModal(this);
		}

		#endregion
		/// <summary>
		/// Die verwendeten Ressourcen säubern.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Text = "KitModalWindow";
		}
		#endregion
	}
}
