using System;
using System.Runtime.Remoting.Contexts;
using System.Runtime.Remoting.Messaging;

namespace IxvoTia.OfficeKit.RemoteLoader
{
    /// <summary>
    /// Context property that ServerHostedPlugin places on the contexts it asks for. Its name,
    /// "ServerPlugin", is the marker IsContextOK checks, so objects of plugin classes activated
    /// later can join a context that already carries it instead of requiring a new one.
    /// </summary>
    public class ServerPluginProperty:IContextProperty,IContributeClientContextSink,IContributeObjectSink,IContributeDynamicSink,IContributeServerContextSink
    {
        public void Freeze(Context newContext)
        {
            throw new NotImplementedException();
        }

        public bool IsNewContextOK(Context newCtx)
        {
            throw new NotImplementedException();
        }

        public string Name
        {
            // Must stay equal to the name ServerHostedPlugin.IsContextOK passes to GetProperty.
            get { return "ServerPlugin"; }
        }

        public IMessageSink GetClientContextSink(IMessageSink nextSink)
        {
            throw new NotImplementedException();
        }

        public IMessageSink GetObjectSink(MarshalByRefObject obj, IMessageSink nextSink)
        {
            throw new NotImplementedException();
        }

        public IDynamicMessageSink GetDynamicSink()
        {
            throw new NotImplementedException();
        }

        public IMessageSink GetServerContextSink(IMessageSink nextSink)
        {
            throw new NotImplementedException();
        }
    }

}
