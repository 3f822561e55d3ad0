/*
 * Service plugin that takes a scope string and a callback, builds that scope's extra-settings
 * DataSet, sends it through the callback and returns OK; any other argument shape throws.
 */
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using SimmoTech.Utils.Data;
using System;

namespace OF.Zugferd.ExtraSettings
{
    /// <summary>
    /// Dienst "ExtraSettings": die Merker der Rechnungstexte (Ziele, Schlüsselwörter, Schreibweisen) eines
    /// Geltungsbereichs als DataSet.
    /// </summary>
    [KitSingletonService]
    public class ExtraSettingsService : ZUGFeRDServicePlugin
    {
        /// <summary>
        /// Both arguments are ignored; the instance keeps no state.
        /// </summary>
        public ExtraSettingsService(string configId, string service)
        {
        }

        public override KitServiceResult InvokeService(params object[] Params)
        {
            // A null scope passes this check and is handed on as null.
            if (Params.Length == 2 && (Params[0] is string || Params[0] == null) && Params[1] is ICallbackMessages<FastSerializableDataSet> callback)
            {
                callback.SendMessage(((string)Params[0]).GetExtraSettingsDataSet());
                return KitServiceResult.OK;
            }
            // Wrong argument count or types throw rather than returning a failed result.
            throw new InvalidProgramException("Service benötigt den Geltungsbereich und einen Rückruf als Aufrufparameter.");
        }
    }
}
