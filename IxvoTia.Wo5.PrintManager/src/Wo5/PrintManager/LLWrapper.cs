/*
 * Wraps a print adapter and forwards every print, setup, plugin, equality and window call to it,
 * so the adapter is reachable through one marshal-by-reference object. The plugin, equality and
 * service-info members cast the inner adapter to their own interfaces on each call. Those members
 * therefore throw InvalidCastException when the adapter lacks that interface. Dispose releases the
 * adapter and clears both fields, and any call forwarded after that meets a null reference.
 */
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Printing;
using static IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo;
using System;
using System.Windows.Forms;

namespace IxvoTia.Wo5.PrintManager
{
    public sealed class LLWrapper : KITDisposableMarshalByRefObject, IPrintAdapter, IKitServiceService, IPrintServiceInfos, IPlugin, IPluginEqualityHandling, IWin32Window
    {
        private IPrintAdapter adapter;
        private IWin32Window window;

        public LLWrapper(IPrintAdapter adapter)
        {
            // window is null when the adapter does not implement IWin32Window, and Handle then
            // throws on access.
            window = adapter as IWin32Window;
            this.adapter = adapter;
        }

        /// <summary>
        /// The as-cast gives a null adapter when the service is not an IPrintAdapter, and the other
        /// constructor then stores null in both fields.
        /// </summary>
        public LLWrapper(MarshalByRefObject Service) : this(Service as IPrintAdapter)
        {
        }

        protected override void Dispose(Boolean disposing)
        {
            // The adapter is disposed only on an explicit Dispose, not during finalisation, and
            // only when it implements IDisposable.
            if (disposing && adapter is IDisposable)
            {
                ((IDisposable)adapter).Dispose();
            }
            // Both references are dropped in either case before the base class finishes its own
            // disposal.
            adapter = null;
            window = null;
            base.Dispose(disposing);
        }

        public TPrintAdapter TryUnwrapTo<TPrintAdapter>()
            where TPrintAdapter : class, IPrintAdapter
        {
            // Returns the inner adapter when it has the requested type, otherwise null; the
            // wrapper itself is never returned.
            return (adapter as TPrintAdapter);
        }

        #region - IPrintAdapter Member -

        public byte[] ProviderSpecificPrintSetup
        {
            get
            {
                return adapter.ProviderSpecificPrintSetup;
            }
            set
            {
                adapter.ProviderSpecificPrintSetup = value;
            }
        }

        public byte[] GetProviderSpecificPrintSetupParts(PrintSetupParts PartsToGet)
        {
            return adapter.GetProviderSpecificPrintSetupParts(PartsToGet);
        }

        public void SetProviderSpecificPrintSetupParts(PrintSetupParts PartsToSet, byte[] SetupData)
        {
            adapter.SetProviderSpecificPrintSetupParts(PartsToSet, SetupData);
        }

        public PrintJob PrintJobInfos
        {
            get
            {
                return adapter.PrintJobInfos;
            }
            set
            {
                adapter.PrintJobInfos = value;
            }
        }

        public KitDialogResult ShowSetupDialog()
        {
            return adapter.ShowSetupDialog();
        }

        public KitPrintJobResult PerformPrintJob()
        {
            return adapter.PerformPrintJob();
        }

        public KitPrintJobResult PerformVirtualPrintJob(out byte[] OutputData)
        {
            // The inner adapter fills the out buffer, and it is handed straight back to the
            // caller.
            return adapter.PerformVirtualPrintJob(out OutputData);
        }

        public OperationThread PerformBackgroundPrintJob(OperationThread.IOperationFeedback Feedback)
        {
            return adapter.PerformBackgroundPrintJob(Feedback);
        }

        public KitPrintServiceInfos PrintServiceProvider
        {
            get
            {
                return ((IPrintServiceInfos)adapter).PrintServiceProvider;
            }
        }

        #endregion

        #region - IPlugin Member -

        public Type PluginType
        {
            get
            {
                return ((IPlugin)adapter).PluginType;
            }
        }

        public void Initialize(PluginInitInfo PluginInit, FrameworksGlobalObjects ObjectBag)
        {
            ((IPlugin)adapter).Initialize(PluginInit, ObjectBag);
        }

        #endregion

        #region - IPluginEqualityHandling Member -

        public bool IsEqual(IPluginEqualityHandling Testee)
        {
            // The inner adapter decides equality and receives the testee unchanged, so this
            // wrapper plays no part in the comparison.
            return ((IPluginEqualityHandling)adapter).IsEqual(Testee);
        }

        public bool IsEqualInstance(IPluginEqualityHandling Testee)
        {
            return ((IPluginEqualityHandling)adapter).IsEqualInstance(Testee);
        }

        public bool IsEqualType(IPluginEqualityHandling Testee)
        {
            return ((IPluginEqualityHandling)adapter).IsEqualType(Testee);
        }

        #endregion

        #region - IKitServiceService - 

        public KitPrintJobResult PerformPrintWithSetupDialog(ICallbackMessages<Tuple<PrintSetupCallbackRequest, ICallbackMessages<KitPrintJobResult>>> Message)
        {
            return adapter.PerformPrintWithSetupDialog(Message);
        }

        #endregion

        #region - IWin32Window - 

        public IntPtr Handle
        {
            get
            {
                return window.Handle;
            }
        }

        #endregion
    }
}
