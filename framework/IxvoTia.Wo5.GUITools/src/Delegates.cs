/*
 * Delegate signatures for getting and setting a property value, invoking with an argument array
 * and creating an instance, all on untyped objects, plus a callback that returns PluginInitInfo.
 */
using System.Windows.Forms;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.DataBase;
using static IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo;

namespace IxvoTia.Wo5.GUITools
{
	public delegate object FastPropertyGetHandler(object target);
	public delegate void FastPropertySetHandler(object target, object parameter);
	public delegate object FastInvokeHandler(object target, object[] parameters);
	public delegate object FastCreateInstanceHandler();
	public delegate PluginInitInfo GetInitInfoDelegate();
}
