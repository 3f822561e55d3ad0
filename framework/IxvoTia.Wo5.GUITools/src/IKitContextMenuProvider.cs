/*
 * Implemented by objects that expose a read-only kit context menu together with a plugin color
 * style that can be read and assigned.
 */
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.RemoteLoader;
using static IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo;
using IxvoTia.OfficeKit.Krypton.Toolkit;


namespace IxvoTia.Wo5.GUITools
{
	public interface IKitContextMenuProvider
	{
		KitContextMenuProviderBase KitContextMenu
		{
			get;
		}
		PluginColorStyle PluginStyle
		{
			get;
			set;
		}
	}
}
