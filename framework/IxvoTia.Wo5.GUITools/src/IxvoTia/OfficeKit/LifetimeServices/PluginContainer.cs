using System;

namespace IxvoTia.OfficeKit.LifetimeServices
{
    /// <summary>
    /// Hält ein (meist in einer anderen AppDomain erzeugtes) Plugin für die Dauer eines
    /// using-Blocks am Leben: der Container ist sein Lifetime-Guard (LiveWith), bis er entsorgt
    /// wird (LiveWithout). Das Plugin selbst entsorgt er nicht (das tut, wer es besitzt). Plugin ist
    /// null, wenn das Objekt die gewünschte Schnittstelle nicht umsetzt.
    /// </summary>
    public sealed class PluginContainer<PluginInterface> : MarshalByRefObject, IDisposable
        where PluginInterface : class
    {
        private MarshalByRefObject _PluginObject;

        public PluginContainer(MarshalByRefObject Plugin)
        {
            _PluginObject = Plugin;
            (Plugin as IKitLifetimeHandling)?.LiveWith(this);
        }

        public PluginInterface Plugin
        {
            get { return _PluginObject as PluginInterface; }
        }

        /// <summary>
        /// Löst die Bindung an das Plugin; ein zweiter Aufruf tut nichts.
        /// </summary>
        public void Dispose()
        {
            MarshalByRefObject obj = _PluginObject;
            _PluginObject = null;
            try
            {
                (obj as IKitLifetimeHandling)?.LiveWithout(this);
            }
            catch (System.Runtime.Remoting.RemotingException)
            {
                // the plugin is gone already
            }
        }
    }
}
