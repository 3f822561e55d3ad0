using System;
using System.Reflection;

namespace IxvoTia.OfficeKit.Plugin.HandlingInterfaces
{
    /// <summary>
    /// Auskunft eines Plugins über sich (siehe IPluginHelperHandling.GetPluginInfo).
    /// </summary>
    [Serializable]
    public sealed class PluginInfo
    {
        public PluginInfo(FrameworksGlobalObjects ObjectBag, string ConfigId, string PluginPath, AssemblyName AssemblyName)
        {
            this.ObjectBag = ObjectBag;
            this.ConfigId = ConfigId;
            this.PluginPath = PluginPath;
            this.AssemblyName = AssemblyName;
        }

        public FrameworksGlobalObjects ObjectBag { get; private set; }

        /// <summary>Die Konfigurations-Id des Plugins; null, solange es keine Startinformationen hat.</summary>
        public string ConfigId { get; private set; }

        /// <summary>Der Datenordner der Assembly des Plugins.</summary>
        public string PluginPath { get; private set; }

        public AssemblyName AssemblyName { get; private set; }
    }
}
