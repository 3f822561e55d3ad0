/*
 * Holds the latest GUI setup bytes pushed by a settings manager and raises GUISetupChanged when
 * they arrive. AttachNotify creates one callback object on first use and attaches it to the
 * manager. It then feeds the manager's current global setup through the same handler that later
 * change callbacks use.
 */
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;

namespace IxvoTia.OfficeKit.RemoteLoader.Helpers
{
    public static class GUISetupProvider
    {
        static ICallbackMessages<byte[]> Notify;
        private static void NotifyHandler(CallbackMessages<byte[]> sender, byte[] Message)
        {
            // A null message raises the event but keeps the stored setup.
            if (Message == null) {
                try { if(GUISetupChanged!=null) GUISetupChanged(); }catch{}
                return;
            }
            // Byte-identical content is ignored, so subscribers are not notified twice for the
            // same setup.
            if (Security.CryptingHelpers.ByteArraysEqual(GUISetup,Message)) return;
            _GUISetup = Message;
            // Exceptions from subscribers are swallowed so that a failing handler cannot break the
            // notification callback.
            try { if(GUISetupChanged!=null) GUISetupChanged(); }catch{}
        }

        public static event GUISetupChangedEventHandler GUISetupChanged;

        private static byte[] _GUISetup;
        public static byte[] GUISetup { get { return _GUISetup; } }
        internal static void AttachNotify(ISettingsManager ConfigurationManager) {
            if (ConfigurationManager == null) return;
            if (Notify == null) Notify = new CallbackMessages<byte[]>(Loader.GetLocalLoader(), NotifyHandler);
            ConfigurationManager.AttachGUISetupChangedCallback(Notify);
            NotifyHandler(null, ConfigurationManager.GlobalGUISetup);
        }
        public static void _FrameworkInternalAttachNotify(ISettingsManager ConfigurationManager) 
        {
	        // Any caller that fails IsSaveCaller only gets a trace entry, and nothing is attached.
	        if(!Security.FrameworkSecurityHelper.IsSaveCaller(out var callerAssembly)) {
                System.Diagnostics.Trace.TraceError($"##Illegal call to AttachNotify by Assembly {callerAssembly.FullName}");
                return;
            }
            AttachNotify(ConfigurationManager);
        }
    }
}
