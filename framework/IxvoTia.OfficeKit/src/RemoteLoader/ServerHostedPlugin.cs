using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Contexts;

namespace IxvoTia.OfficeKit.RemoteLoader
{
    /// <summary>
    /// Context attribute for plugin classes. An object is accepted into the current context when
    /// that context already has a "ServerPlugin" property. Otherwise the runtime builds a new
    /// context, to which a ServerPluginProperty is added.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServerHostedPlugin : System.Runtime.Remoting.Contexts.ContextAttribute
    {
        public ServerHostedPlugin(): base("KitServerPlugin")
        {
        }

        public override bool IsContextOK(Context ctx, System.Runtime.Remoting.Activation.IConstructionCallMessage ctorMsg)
        {
            return ctx.GetProperty("ServerPlugin") != null;
        }

        public override void GetPropertiesForNewContext(System.Runtime.Remoting.Activation.IConstructionCallMessage ctorMsg)
        {
            // Supplies the property whose Name, "ServerPlugin", IsContextOK looks for.
            ctorMsg.ContextProperties.Add(new ServerPluginProperty());
        }
    }


}
