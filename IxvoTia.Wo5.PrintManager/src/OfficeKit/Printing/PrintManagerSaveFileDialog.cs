/*
 * Exposes PDF export preparation from a print adapter as a modal service plugin. The constructor
 * accepts only an LL21PrintAdapter, passed directly or unwrapped from an LLWrapper, and holds it
 * through a weak reference. InvokeService asks that adapter for a file name and a filter and sends
 * each back through one of two string callbacks that the caller supplies. The state-change and
 * equality members forward this instance to the shared PluginStateHandling and
 * PluginEqualityHandling helpers.
 */
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingImplementations;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using static IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo;
using IxvoTia.Wo5.PrintManager;
using System;

namespace IxvoTia.OfficeKit.Printing
{
    /// <summary>
    /// Plugin stellt eine PDF-Datei aus Druckausgabe den für den Export verantwortlichen Dll's bereit
    /// </summary>
    internal class PrintManagerSaveFileDialog : LifetimeServices.KITDisposableMarshalByRefObject, IDisposableModalServicePlugin
    {
        /// <summary>
        /// The reference is weak, so this plugin does not keep the adapter alive. Once the adapter
        /// is collected, InvokeService throws InvalidOperationException instead of exporting.
        /// </summary>
        readonly System.WeakReference<LL21PrintAdapter> pa;

        /// <summary>
        /// Konstruktor (benötigt PrintAdapter für Zugriff) 
        /// </summary>
        public PrintManagerSaveFileDialog(LL12PrintManager owner, IxvoTia.OfficeKit.Printing.IPrintAdapter printAdapter)
        {
            var ll21 = printAdapter as LL21PrintAdapter;
            // The wrapper is unwrapped only when the direct cast fails. If TryUnwrapTo yields
            // null, the check below rejects the adapter with ArgumentException.
            if (ll21 == null && printAdapter is LLWrapper Wll)
            {
                ll21 = Wll.TryUnwrapTo<LL21PrintAdapter>();
            }
            if (ll21 == null)
            {
                throw new ArgumentException("Nur der aktuellen LL Printadapter wird unterstützt");
            }
            else
            {
                pa = new WeakReference<LL21PrintAdapter>(ll21);
            }
        }


        /// <summary>
        /// Dialogaufruf
        /// </summary>
        public KitServiceResult InvokeService(params object[] Params)
        {
            // Exactly two callbacks are required, in order: the first receives the file name and
            // the second the filter. Null, another count or another type throws ArgumentException.
            if (Params != null && (Params.Length == 2) && Params[0] is ICallbackMessages<string> && Params[1] is ICallbackMessages<string>)
            {
                var message1 = (ICallbackMessages<string>)Params[0];
                var message2 = (ICallbackMessages<string>)Params[1];

                if (pa.TryGetTarget(out var Printadapter))
                {
                    try
                    {
                        // An exception from the preparation or from either send becomes
                        // KitServiceResult.Error. If the first send succeeds and the second fails,
                        // the caller already holds the file name.
                        Printadapter.PreparePDFExport(out var Dateiname, out var Filter);
                        message1.SendMessage(Dateiname);
                        message2.SendMessage(Filter);
                        return KitServiceResult.OK;
                    }
                    catch (Exception)
                    {
                        return KitServiceResult.Error;
                    }
                }
                else
                {
                    throw new InvalidOperationException("Target disposed!");
                }
            }
            else
            {
                throw new ArgumentException("Zwei Rückgabeparameter (Pfad, Dateiname) erwartet!");
            }
        }

        /// <summary>
        /// Reports the plugin interface type rather than this class.
        /// </summary>
        public Type PluginType { get { return typeof(IDisposableModalServicePlugin); } }

        #region <Implement IPluginStateHandling>

        public State PluginState { get; set; }

        public event PluginStateChangedHandler PluginStateChanged;

        public RemoteEventHandler AddStateChangedEventHandler()
        {
            // Delegates to the shared helper, passing this plugin as the source.
            return PluginStateHandling.AddStateChangedEventHandler(this);
        }

        public bool RemoveStateChangedEventHandler(RemoteEventHandler Handler)
        {
            return PluginStateHandling.RemoveStateChangedEventHandler(this, Handler);
        }

        #endregion

        #region <Implement IPluginEqualityHandling>

        public bool IsEqual(IPluginEqualityHandling Testee)
        {
            // All three comparisons defer to PluginEqualityHandling, so their rules live there.
            return PluginEqualityHandling.IsEqual(this, Testee);
        }

        public bool IsEqualInstance(IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqualInstance(this, Testee);
        }

        public bool IsEqualType(IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqualType(this, Testee);
        }
        #endregion

        public void Initialize(PluginInitInfo PluginInit, FrameworksGlobalObjects ObjectBag)
        {
            // Always throws, since the plugin receives its adapter only through the constructor.
            throw new NotSupportedException();
        }
    }
}
