using System;
using System.Collections.Generic;
using IxvoTia.OfficeKit.RemoteLoader;

namespace IxvoTia.OfficeKit.Logon
{
    /// <summary>
    /// Sucht beim Start die Plugins (Plugins-Ordner und weitere Ordner) und meldet sie beim
    /// Framework an; der Fortschritt geht an den Splash.
    /// </summary>
    internal static class PluginScanner
    {
        /// <summary>
        /// Alle Unterordner von &lt;Programm&gt;\Plugins (über den Plugin-Cache, wenn er gilt).
        /// Plugins in Plugins\KIT_Required werden dabei als benötigte Komponenten angemeldet.
        /// </summary>
        internal static void ScanAndAddStandardPlugins(SplashScreenBase.InitializationMessageHandler Feedback)
        {
            ComponentManager cm = ComponentManager.GetInstance();
            cm.InitializationMessage += Feedback;
            try
            {
                foreach (AssemblyInfo ai in cm.CheckAllFrameworkFoldersForPlugins())
                    cm.AddPluginsToFramework(ai, false);
            }
            finally
            {
                cm.InitializationMessage -= Feedback;
            }
        }

        /// <summary>
        /// Ein einzelner Ordner, z.B. ein vom Administrator gewählter Ordner mit externen Plugins.
        /// </summary>
        internal static void ScanAndAddFolderPlugins(SplashScreenBase.InitializationMessageHandler Feedback, string FolderPath, bool TryAsRequiredComponent)
        {
            ComponentManager cm = ComponentManager.GetInstance();
            cm.InitializationMessage += Feedback;
            try
            {
                foreach (AssemblyInfo ai in cm.CheckFolderForPlugins(FolderPath))
                    cm.AddPluginsToFramework(ai, TryAsRequiredComponent);
            }
            finally
            {
                cm.InitializationMessage -= Feedback;
            }
        }

        /// <summary>
        /// Mehrere Ordner in einer gemeinsamen Such-Domain; je Ordner sagt das Flag, ob seine
        /// Plugins als benötigte Komponenten (nur mit passender Signatur) angemeldet werden.
        /// </summary>
        internal static void ScanAndAddFolderPlugins(SplashScreenBase.InitializationMessageHandler Feedback, IEnumerable<Tuple<string, bool>> FoldersWithRequiredFlag)
        {
            ComponentManager cm = ComponentManager.GetInstance();
            cm.InitializationMessage += Feedback;
            try
            {
                using (ScanDomainSession session = cm.GetTempScanDomain())
                {
                    foreach (Tuple<string, bool> folder in FoldersWithRequiredFlag)
                    {
                        foreach (AssemblyInfo ai in cm.CheckFolderForPlugins(session, folder.Item1))
                            cm.AddPluginsToFramework(ai, folder.Item2);
                    }
                }
            }
            finally
            {
                cm.InitializationMessage -= Feedback;
            }
        }
    }
}
