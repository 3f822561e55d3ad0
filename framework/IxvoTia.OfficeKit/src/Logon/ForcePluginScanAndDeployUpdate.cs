/*
 * Detects a request for forced redeployment and plugin rescan by looking for the marker file
 * "_ForceDeploymentAndPluginsScan.txt" for a given Mandant. It then runs the cleanup and later
 * removes the marker. The static fields carry state between calls for the life of the process. The
 * expected order is MustForce(dir, name), then Do, then Clean(name).
 */
using IxvoTia.Wo5.Constants;

using IxvoTia.OfficeKit.Helpers;

namespace IxvoTia.OfficeKit.Logon
{
    #region ForcePluginScanAndDeployUpdate

    /// <summary>
    /// Erzwingt ein Plugin-Cleanup und Installation.
    /// Und prüft, ob die Datei "_ForceDeploymentAndPluginsScan.txt" im Verzeichnis _BenutzerDbDir vorhanden ist.
    /// </summary>
	internal static class ForcePluginScanAndDeployUpdate
	{
        #region Private Felder

        private static string _BenutzerDbDir;
        private static bool _MustClean = false;

        #endregion Private Felder

        #region Methoden
        internal static bool MustForce(string BenutzerDbDir, string MandantName)
        {
            // The directory is stored before the check, so later overloads can use it even when
            // this call returns false.
            _BenutzerDbDir = BenutzerDbDir;
            if (OfficeKitHelpers.Exist_Force_Update_Deployment_And_PluginsScan_File(BenutzerDbDir, "_ForceDeploymentAndPluginsScan.txt", MandantName))
                return true;

            return false;
        }

        internal static bool MustForce(string MandantName)
        {
            // This returns false until the two-argument overload has stored a directory.
            if (_BenutzerDbDir == null)
                return false;

            if (OfficeKitHelpers.Exist_Force_Update_Deployment_And_PluginsScan_File(_BenutzerDbDir, "_ForceDeploymentAndPluginsScan.txt", MandantName))
                return true;

            return false;
        }

        /// <summary>
        /// Führt das Cleanup der Updatezielverzeichnisse aus, um erneutes Entpacken zu erzwingen.
        /// Löscht auch die Plugins.cache	
        /// </summary>
        internal static void Do()
        {
            // Removing the done files and Plugins.cache makes the update packages unpack again and
            // the plugins be rescanned.
            OfficeKitHelpers.DeleteDoneFiles(Wo5Consts.PrgSectionBase);
            OfficeKitHelpers.DeletePluginsDotCacheFile(Wo5Consts.PrgSectionBase, "Daten",  "Plugins.cache");

            // The flag is never reset, so every later Clean call deletes the marker.
            _MustClean = true;
        }
        internal static void Clean(string MandantName)
        {
            // Nothing is deleted unless Do has run first.
            if (_MustClean)
                OfficeKitHelpers.Delete_Force_Update_Deployment_And_PluginsScan_File(_BenutzerDbDir, "_ForceDeploymentAndPluginsScan.txt", MandantName);
        }

        #endregion Methoden
    }

    #endregion ForcePluginScanAndDeployUpdate
}
