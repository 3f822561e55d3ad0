using System;

namespace IxvoTia.OfficeKit.RemoteLoader
{
    /// <summary>
    /// Contains all the information required to create the Plugin at the Server.
    /// </summary>
    public sealed class CreationInfo
    {
        public Type PluginType;
        public bool isSingleton;

        public CreationInfo(Type PluginType, bool isSingleton)
        {
            this.PluginType = PluginType;
            this.isSingleton = isSingleton;
        }
    }

}
