using System.Runtime.Remoting;

namespace IxvoTia.OfficeKit.Plugin.PluginInterfaces
{
    /// <summary>
    /// Ein Plug-in, das Dienste bereitstellt (KitService): es reicht Dienstobjekte nach ihrem
    /// Typnamen als ObjRef heraus.
    /// </summary>
    public interface IKitService : IPlugin
    {
        ObjRef GetService(string ServiceTypeFullName, object[] Parameters);
    }
}
