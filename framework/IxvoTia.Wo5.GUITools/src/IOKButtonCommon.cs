/*
 * Shared palette access for buttons: redirecting palettes for the default, common and focus
 * states, and plain palettes for the tracking, disabled and pressed states, all read-only.
 */
using System.Drawing.Design;
using System.Windows.Forms;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.RemoteLoader;
using static IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Business;

namespace IxvoTia.Wo5.GUITools
{
	public interface IOKButtonCommon
	{
		PaletteTripleRedirect OverrideDefault { get; }
		PaletteTripleRedirect StateCommon { get; }
		PaletteTriple StateTracking { get; }
		PaletteTriple StateDisabled { get; }
		PaletteTriple StatePressed { get; }
		PaletteTripleRedirect OverrideFocus { get; }
	}
}
