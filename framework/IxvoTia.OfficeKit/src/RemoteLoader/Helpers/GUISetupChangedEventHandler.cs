/*
 * Parameterless handler signature raised when a GUI setup changes.
 */
namespace IxvoTia.OfficeKit.RemoteLoader.Helpers
{
	public delegate void GUISetupChangedEventHandler();
}
