/*
 * Lists each plugin AppDomain as a block of lines: its source, base folder, private bin paths,
 * active plugin count, and loaded assemblies. Each block ends with a blank line.
 */
using System;
using System.Text;
using IxvoTia.OfficeKit.ComponentManagerTools;
using IxvoTia.OfficeKit.RemoteLoader;

namespace IxvoTia.OfficeKit.ManagementPages
{
    /// <summary>
    /// Zeigt die Plugin-AppDomains mit ihren geladenen Assemblies und Plugins.
    /// </summary>
    internal sealed class DomainInfoPage : InfoTextPageBase
    {
        public DomainInfoPage()
            : base("DomainManager Info")
        {
        }

        protected override string BuildInfoText()
        {
            var nl = Environment.NewLine;
            var sb = new StringBuilder();
            foreach (DomainInfo info in Managers.Components.GetDomainInfos())
            {
                sb.Append("Domain: ").Append(info.DomainSource).Append(nl);
                sb.Append("  Basis: ").Append(info.BaseDirectory).Append(nl);
                sb.Append("  Pfade: ").Append(info.PrivateBinPaths).Append(nl);
                sb.Append("  Aktive Plugins: ").Append(info.NrOfActivePlugins);
                // A domain with zero active plugins also shows when it became unused, for example
                // "Aktive Plugins: 0 (unbenutzt seit …)".
                if (info.NrOfActivePlugins < 1)
                    sb.Append(" (unbenutzt seit ").Append(info.LastTimeOfBeeingUnused).Append(')');
                sb.Append(nl);
                sb.Append("  Assemblies: ").Append(info.NrOfLoadedAssemblies).Append(nl);
                // The assembly count is always printed. The names are listed only when the list is
                // present.
                if (info.LoadedAssemblies != null)
                    foreach (AssemblyInfo ai in info.LoadedAssemblies)
                        sb.Append("    ").Append(ai.AssemblyName).Append(nl);
                sb.Append(nl);
            }
            return sb.ToString();
        }
    }
}
