using System;
using System.Collections.Generic;
using IxvoTia.OfficeKit.RemoteLoader;

namespace IxvoTia.OfficeKit.ComponentManagerTools
{
    /// <summary>
    /// Momentaufnahme einer Plugin-AppDomain (oder eines entfernten Plugin-Servers) für die
    /// Framework-Verwaltung.
    /// </summary>
    internal sealed class DomainInfo
    {
        public string BaseDirectory { get; set; }
        /// <summary>Der Name der Domain (ihr Plugin-Ordner relativ zu Plugins).</summary>
        public string DomainSource { get; set; }
        public string PrivateBinPaths { get; set; }
        public List<AssemblyInfo> LoadedAssemblies { get; set; }
        public int NrOfLoadedAssemblies { get; set; }
        /// <summary>Wie viele Plugins der Domain gerade an andere Domains gereicht sind.</summary>
        public int NrOfActivePlugins { get; set; }
        /// <summary>Seit wann die Domain kein Plugin mehr nach außen reicht.</summary>
        public DateTime LastTimeOfBeeingUnused { get; set; }
    }
}
