/*
 * Creates inbound Windows Firewall allow rules through the COM firewall policy objects: one for a
 * SQL Server instance executable and one for the SQL Server Browser port. Both rule builders put
 * their settings in a callback and pass it to CreateRule. CreateRule adds a rule only if the
 * shared group has no rule with the same name and application, and then enables the whole group.
 */
using NetFwTypeLib;
using System;
using System.IO;
using System.Linq;

namespace IxvoTia.OfficeKit.DataBase.Maintenance
{

    /// <summary>
    /// https://docs.microsoft.com/de-de/windows/win32/fwp/windows-firewall-with-advanced-security-portal
    /// </summary>
    internal static class FirewallFacade
    {

        #region Constants

        private const string SqlServerBrowserRuleName = "OfficeFreund: SqlServerBrowser";
        private const string SqlServerRuleName = "OfficeFreund: SqlServer-Instanz";
        private const int Mask = 0xFFFF;
        private const string FWGroup = @"OfficeFreund-Server";

        #endregion

        #region Internal Methods

        /// <summary>
        /// Expects a folder that sits next to the instance's Binn folder. It returns false without
        /// touching the firewall when Binn or sqlservr.exe is missing.
        /// </summary>
        internal static bool CreateRuleForServerInstanceAt(string path)
        {
            // Trims one trailing separator so that GetDirectoryName returns the parent folder:
            // C:\A\B\Data\ becomes C:\A\B\Data, whose parent is C:\A\B, so the executable is
            // looked for in C:\A\B\Binn.
            if (path.EndsWith(@"/") || path.EndsWith(@"\"))
            {
                path = path.Substring(0, path.Length - 1);
            }

            path = Path.Combine(Path.GetDirectoryName(path), @"Binn");

            if (System.IO.Directory.Exists(path))
            {
                var appPath = Path.Combine(path, @"sqlservr.exe");

                if (File.Exists(appPath))
                {
                    return CreateRuleForExe(appPath);
                }
            }

            return false;
        }

        internal static bool CreateRuleForSqlServerBrowser()
        {
            return CreateRule(SqlServerBrowserRuleName, r =>
            {
                r.Description = "office freund SqlServer im lokalen Netzwerk finden";
                r.Protocol = (int)NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_UDP;  // UDP
                r.LocalAddresses = @"*";
                // UDP 1434 is the port the SQL Server Browser service answers on, and no
                // application is set for this rule.
                r.LocalPorts = @"1434";
                // The rule applies only to the Domain and Private profiles, so networks classed as
                // Public stay closed.
                r.Profiles = (int)(NET_FW_PROFILE_TYPE2_.NET_FW_PROFILE2_DOMAIN
                    | NET_FW_PROFILE_TYPE2_.NET_FW_PROFILE2_PRIVATE);    // see NET_FW_PROFILE_TYPE2_ 
                r.Direction = NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN; // in
                return r;
            });
        }

        #endregion

        #region Private Methods       

        private static bool CreateRuleForExe(string appPath)
        {
            return CreateRule(SqlServerRuleName, r =>
            {
                // The rule is bound to this executable with any protocol and no ports set.
                r.ApplicationName = appPath;
                r.Description = "office freund SqlServer-Zugriffe aus lokalem Netzwerk erlauben";
                r.Protocol = (int)NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_ANY;  // any
                r.Profiles = (int)(NET_FW_PROFILE_TYPE2_.NET_FW_PROFILE2_DOMAIN
                    | NET_FW_PROFILE_TYPE2_.NET_FW_PROFILE2_PRIVATE);    // see NET_FW_PROFILE_TYPE2_ 
                r.Direction = NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN; // in
                return r;
            });
        }

        /// <summary>
        /// Looks up a rule by name and application within FWGroup and creates it only when none exists,
        /// so repeated calls never add duplicates. An existing rule keeps its old settings and is not
        /// changed by the callback.
        /// </summary>
        private static bool CreateRule(string Name, Func<INetFwRule, INetFwRule> getRuleContentCallback)
        {
            var fwPolicy2 = (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID(@"HNetCfg.FwPolicy2"));
            // Runs the callback on a throwaway rule only to learn which application path it sets,
            // so the lookup matches the path the real rule would carry. When a rule is created the
            // callback runs twice, so it should only set properties.
            var appName = getRuleContentCallback.Invoke((INetFwRule)Activator.CreateInstance(Type.GetTypeFromProgID(@"HNetCfg.FWRule"))).ApplicationName;
            INetFwRule firewallRule = fwPolicy2.Rules.OfType<INetFwRule>().Where(x => x.Grouping == FWGroup)
                .Where(x => x.Name == Name && string.Equals(x.ApplicationName, appName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

            if (firewallRule == null)
            {
                firewallRule = (INetFwRule)Activator.CreateInstance(Type.GetTypeFromProgID(@"HNetCfg.FWRule"));
                firewallRule.Action = NET_FW_ACTION_.NET_FW_ACTION_ALLOW; // Allow
                firewallRule.Name = Name;
                firewallRule.Grouping = FWGroup;
                firewallRule.Enabled = true;
                fwPolicy2.Rules.Add(getRuleContentCallback.Invoke(firewallRule));
            }

            // Runs even when the rule already existed, so rules in the group that were switched
            // off are enabled again.
            fwPolicy2.EnableRuleGroup(Mask, FWGroup, true);
            return true;
        }

        #endregion
    }

}
