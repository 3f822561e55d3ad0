#region Using Directives
using System.ComponentModel;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
#endregion

namespace IxvoTia.Wo5.GUITools
{
	/// <summary>
	/// A Krypton Split Button that supports a KIT context menu.
	/// </summary>
	public sealed class OKSplitButton : KryptonDropButton, IKitContextMenuProvider, IOKButtonCommon
	{
		#region Fields (3)

		private KitContextMenuProvider _KitContextMenu;

		private KitContextMenuProvider.ITriggerAccess KitContextMenuTriggers;

		private KryptonContextMenuItems _KitContextMenuItems = new KryptonContextMenuItems();

		#endregion Fields


		#region Constructors (1)

		public OKSplitButton()
		{
			// The single menu part name here corresponds to menu id 0, which GetKitContextMenu
			// answers; the provider hands back the trigger access through the out parameter.
			_KitContextMenu = new KitContextMenuProvider(new[] { "Haupt Kontextmenü" }, new KitContextMenuProviderBaseImp.GetStandardContextMenuPartDelegate(GetKitContextMenu), out KitContextMenuTriggers);
		}

		#endregion Constructors


		#region Properties (6)

		/// <summary>
		/// Hides the default context menu that is also used as right click menu. 
		/// You can use the KitContextMenu provider and/or the self-made menu using the KryptonContextMenu property for that.
		/// </summary>
		[Browsable(false)]
		public override ContextMenu ContextMenu
		{
			// Reading or writing always clears the base menu and yields null, so the standard
			// right-click menu can never be set on this control.
			get
			{
				base.ContextMenu = null;
				return null;
			}
			set
			{
				base.ContextMenu = null;
			}
		}

		/// <summary>
		/// Hides the default context menu strip that is also used as right click menu. 
		/// You can use the KitContextMenu provider and/or the self-made menu using the KryptonContextMenu property for that.
		/// </summary>
		[Browsable(false)]
		public override ContextMenuStrip ContextMenuStrip
		{
			// Same rule as ContextMenu: the base strip is always forced to null.
			get
			{
				base.ContextMenuStrip = null;
				return null;
			}
			set
			{
				base.ContextMenuStrip = null;

			}
		}

		/// <summary>
		/// Hides the default Krypton .NG context menu that is also used as right click menu. 
		/// You can use the KitContextMenu provider and/or the self-made menu using the KryptonContextMenu property for that.
		/// </summary>
		[Browsable(false)]
		public override KryptonContextMenu KryptonContextMenu
		{
			// The getter returns the menu built by the kit provider for id 0 instead of any stored
			// value; assigned menus are discarded.
			get
			{
				base.KryptonContextMenu = null;
				return KitContextMenuTriggers.GetContextMenuForShowing(0);
			}
			set
			{
				base.KryptonContextMenu = null;
			}
		}

		/// <summary>
		/// Krypton context menu that can also be adjusted by anyone and be used as right click menu. 
		/// See "KitContextMenu" for access to the interface that allows providing additional menu parts.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public KryptonContextMenuItems KitContextMenuItems => _KitContextMenuItems;

		/// <summary>
		/// Gets the kit context menu provider specific to this control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public KitContextMenuProviderBase KitContextMenu => _KitContextMenu;


		/// <summary>
		/// Function that supplies a context menu.
		/// </summary>
		/// <param name="MenuId"></param>
		/// <returns></returns>
		private KryptonContextMenuItems GetKitContextMenu(int MenuId)
		{
			// An empty item list returns null so no empty menu part is contributed.
			if ((MenuId == 0) && (_KitContextMenuItems.Items.Count > 0))
			{
				return _KitContextMenuItems;
			}
			else
			{
				return null;
			}
		}


		/// <summary>
		/// Plugin-color style active for this control.
		/// </summary>
		public PluginColorStyle PluginStyle
		{
			// The getter tolerates a null provider while the setter does not; the provider is
			// created in the constructor, so both normally work.
			get => _KitContextMenu?.PluginStyle;
			set => _KitContextMenu.PluginStyle = value;
		}


		/// <summary>
		/// Aktiviert einen PluginColor Style für die Komponente.
		/// </summary>
		/// <param name="PCS">Style Information.</param>
		public void ActiveStyle(PluginColorStyle PCS)
		{
			PluginStyle = PCS;
		}


		#endregion Properties


		#region IOKButtonCommon Members

		/// <summary>
		/// Explicit implementations expose the base palette objects through the interface without
		/// adding public members.
		/// </summary>
		PaletteTripleRedirect IOKButtonCommon.OverrideDefault => base.OverrideDefault;

		PaletteTripleRedirect IOKButtonCommon.StateCommon => base.StateCommon;

		PaletteTriple IOKButtonCommon.StateTracking => base.StateTracking;

		PaletteTriple IOKButtonCommon.StateDisabled => base.StateDisabled;

		PaletteTriple IOKButtonCommon.StatePressed => base.StatePressed;

		PaletteTripleRedirect IOKButtonCommon.OverrideFocus => base.OverrideFocus;

		#endregion
	}
}
