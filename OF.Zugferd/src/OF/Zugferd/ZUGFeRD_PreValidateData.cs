/*
 * Runs pre-validation of invoice data as a singleton modal service plugin. InvokeService takes a
 * dataset, two mail tables and a message callback, builds a Tables object from them, can write it
 * to the log for debugging, and runs its validation. Errors go through the callback and ask the
 * host for modal UI. Warnings are sent too, but the call still counts as a success. The remaining
 * members hand plugin state and equality handling to the framework's shared helpers.
 */
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingImplementations;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Remoting.Data;
using IxvoTia.OfficeKit.RemoteLoader;
using static IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo;
using SimmoTech.Utils.Data;
using SimmoTech.Utils.Serialization;
using System;
using System.Data;
using System.Diagnostics;

namespace OF.Zugferd
{
    [KitSingletonService]
    public class ZUGFeRD_PreValidateData : KITMarshalByRefObject, IModalServicePlugin, IPluginStateHandling, IPluginEqualityHandling
    {
        readonly bool isXRechnung;
        public ZUGFeRD_PreValidateData(string services, string prevalidateData)
        {
            // Only the exact, case-sensitive text "PrevalidateXRechnung" turns on XRechnung
            // validation. Any other value, including null, leaves the flag false.
            isXRechnung = string.Equals(prevalidateData, "PrevalidateXRechnung");
        }

        public void Initialize(PluginInitInfo PluginInit, FrameworksGlobalObjects ObjectBag)
        {

        }

        public KitServiceResult InvokeService(params object[] Params)
        {
            // Accepts exactly four arguments in this order and of these types. Any other shape
            // goes to the else branch and throws.
            if (Params.Length == 4 && Params[0] is FastSerializableDataSet fds && Params[1] is DataTable dt_mailinfo && Params[2] is DataTable dt_mailattachmentinfo && Params[3] is ICallbackMessages<string> cbm)
            {
                // The inputs are disposed when the call ends, so callers must not use them
                // afterwards.
                using (fds)
                using (dt_mailinfo)
                using (dt_mailattachmentinfo)
                {
                    try
                    {
                        var tabs = new Tables(fds, dt_mailinfo, dt_mailattachmentinfo, isXRechnung);
                        // The debug dump is written only when the shared services object is
                        // available and has DebugPrinting set. Any failure while writing it is
                        // swallowed so that validation still runs.
                        if (ZUGFeRDServices.Instance.TryGetTarget(out var services) && services.DebugPrinting)
                        {
                            try
                            {
                                using (var serWriter = new SerializationWriter())
                                {
                                    tabs.SerializeOwnedData(serWriter, null);
                                    ErrorHandler.WriteBytesFileToLog("ZUGFeRD-PreValidation-Debug.dat", serWriter.ToArray(), 3);
                                }
                            }
                            catch { }
                        }
                        if (!tabs.Validate(out var ErrorMessages, out var WarningMessages))
                        {
                            cbm.SendMessage(ErrorMessages);
                            return KitServiceResult.ModalUINeeded;
                        }
                        if (!string.IsNullOrWhiteSpace(WarningMessages))
                        {
                            cbm.SendMessage(WarningMessages);
                        }
                        return KitServiceResult.Success;
                    }
                    finally
                    {
                        DataSetHelpers.CleanDT(dt_mailinfo);
                        DataSetHelpers.CleanDT(dt_mailattachmentinfo);
                        DataSetHelpers.CleanDS(fds);
                    }
                }
            }
            else
                throw new InvalidProgramException("Service benötigt genau ein DataSet als Aufrufparameter.");
        }

        public Type PluginType
        {
            get { return typeof(IModalServicePlugin); }
        }

        public State PluginState { get; set; }

        public event PluginStateChangedHandler PluginStateChanged;
        public RemoteEventHandler AddStateChangedEventHandler()
        {
            return PluginStateHandling.AddStateChangedEventHandler(this);
        }

        public bool RemoveStateChangedEventHandler(RemoteEventHandler Handler)
        {
            return PluginStateHandling.RemoveStateChangedEventHandler(this, Handler);
        }

        public bool IsEqual(IPluginEqualityHandling Testee)
        {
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
    }
}
