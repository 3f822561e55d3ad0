using System;

namespace IxvoTia.OfficeKit.LifetimeServices
{
    /// <summary>
    /// Hält ein (meist in einer anderen AppDomain erzeugtes) Plugin für die Dauer eines
    /// using-Blocks und gibt es danach frei. Plugin ist null, wenn das Objekt die gewünschte
    /// Schnittstelle nicht umsetzt.
    /// </summary>
    public sealed class PluginContainer<PluginInterface> : IDisposable
        where PluginInterface : class
    {
        private MarshalByRefObject _PluginObject;

        public PluginContainer(MarshalByRefObject Plugin)
        {
            _PluginObject = Plugin;
        }

        public PluginInterface Plugin
        {
            get { return _PluginObject as PluginInterface; }
        }

        /// <summary>
        /// Gibt das Plugin frei; ein zweiter Aufruf tut nichts.
        /// </summary>
        public void Dispose()
        {
            MarshalByRefObject obj = _PluginObject;
            _PluginObject = null;
            if (obj is IDisposable disposable)
                disposable.Dispose();
        }
    }
}
