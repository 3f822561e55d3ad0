/*
 * Creates a separate plugin domain for a scan, installs the thread error handler in it and gets a
 * remote loader for it. Dispose unregisters the loader and unloads the domain.
 */
using IxvoTia.OfficeKit.ComponentManagerTools;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.RemoteLoader;
using System;

namespace IxvoTia.OfficeKit
{
    /// <summary>
    /// Provides a short lived AppDomain for scanning arbitrary assemblies
    /// for plugin SearchInfoAttributes whith proper cleanup at Dispose
    /// </summary>
    class ScanDomainSession : IDisposable
    {
        public IRemoteLoader RemoteLoader { get; private set; }

        AppDomain Domain;
        public ScanDomainSession(IComponentManagerToolAccess ME)
        {
            Domain = ME.ADC.CreatePluginDomain("IndividualPluginSearch", new string[0]);
            Domain.DoCallBack(ApplicationErrorHandling.AddThreadErrorHandler);
            RemoteLoader = Loader.GetRemoteLoader(Domain, Data.ServerDbHelpers.SetDbServerAccess);
        }

        public void Dispose()
        {
            if (Domain != null)
            {
                RemoteLoader = null;
                AppDomain domainTemp = Domain;
                // Domain is cleared before unloading, so a second Dispose does nothing.
                Domain = null;
                Loader.UnregisterRemoteLoader(domainTemp);
                AppDomain.Unload(domainTemp);
            }
        }
    }
}
