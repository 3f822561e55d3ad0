/*
 * Shows license dialogs and can publish the result to a share directory. One wizard refreshes the
 * existing license data and the other requests a plugin test license. The overloads with out
 * parameters run the wizard and hand back the license and blob. The overloads that take a share
 * directory chain those with WriteSharedLicenseBlob. Because they use &&, nothing is written
 * unless the wizard succeeded.
 */
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.WinOfficePro5.DataBase.Wizards.PluginTestLicense;
using IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData;
using System;
using System.IO;

namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
    static class LicenseRefreshFacade
    {
        internal static bool RefreshLicense(PluginColorStyle PCS,MainLicense initLicense,string ShareDirectory)
        {
            // The discard drops the resulting license, so only the blob is used here.
            return RefreshLicense(PCS, initLicense, out _ , out string blob) && WriteSharedLicenseBlob(blob, ShareDirectory);
        }

        internal static bool RefreshLicense(PluginColorStyle PCS, MainLicense initLicense, out MainLicense outLicense, out string outBlob)
        {
            RefreshLicenseDataWizard wizard = new RefreshLicenseDataWizard(initLicense, OnlineLicenseCheckResult.Success, PCS);
            if (wizard.ShowDialog() == OfficeKit.Plugin.HandlingInterfaces.KitDialogResult.OK)
            {
                outLicense = wizard.ResultLicense;
                outBlob = wizard.ResultLicenseBlob;
                // The out values are assigned even when the blob is empty, so a false return can
                // still come with a license.
                if (!string.IsNullOrEmpty(wizard.ResultLicenseBlob))
                    return true;
                else
                    return false;
            }
            {
                // Reached only when the dialog does not end with OK. The braces form a plain block
                // that follows the if.
                outLicense = null;
                outBlob = null;
                return false;
            }
        }

        internal static bool RequestPluginTestLicense(PluginColorStyle PCS,string LizenzKennung, MainLicense initLicense, string ShareDirectory,int? Level=null)
        {
            return RequestPluginTestLicense(PCS, LizenzKennung, initLicense, out _ , out string blob, Level) && WriteSharedLicenseBlob(blob, ShareDirectory);
        }

        internal static bool RequestPluginTestLicense(PluginColorStyle PCS,string LizenzKennung, MainLicense initLicense, out MainLicense outLicense, out string outBlob, int? Level = null)
        {
            PluginTestLicenseWizard wizard = new PluginTestLicenseWizard(LizenzKennung,initLicense,OnlineLicenseCheckResult.Success,PCS,Level);
                
            if (wizard.ShowDialog() == OfficeKit.Plugin.HandlingInterfaces.KitDialogResult.OK) {
                outLicense = wizard.ResultLicense;
                outBlob = wizard.ResultLicenseBlob;
                // As in RefreshLicense, success requires both OK and a non-empty blob.
                if (!string.IsNullOrEmpty(wizard.ResultLicenseBlob))
                    return true;
                else
                    return false;
            }
            {
                outLicense = null;
                outBlob = null;
                return false;
            }
        }

        /// <summary>
        /// Writes a non-empty Blob to LicenseShare/License.Blob under ShareDirectory and returns
        /// true. When Blob is null or empty it writes nothing. In that case it returns true only if
        /// the shared file exists and is recent.
        /// </summary>
        internal static bool WriteSharedLicenseBlob(string Blob,string ShareDirectory)
        {
            string file = Path.Combine(ShareDirectory, @"LicenseShare/License.Blob");
            string fileDir = ShareDirectory;

            Directory<OFAdmin>.Exists(fileDir);
            if (!String.IsNullOrEmpty(Blob))
            {
                // The file is written through session.File, and the session is disposed after the
                // write.
                using (FileAccessRightsSession<AccessInfo<LicenseShareRights>> session = FileAccessRightsSession<AccessInfo<LicenseShareRights>>.New<OFAdmin>(file, true))
                {
                    File<OFAdmin>.WriteAllText(session.File, Blob);
                }
                return true;
            }
            else
            {
                if (File<OFAdmin>.Exists(file))
                {
                    // The age is measured from today's midnight. A file written two days ago at
                    // 15:00 gives 1 day 9 hours, which is under three days, so the result is true.
                    // A file written today gives a negative span, which also counts as recent.
                    TimeSpan lastWriteTime = DateTime.Today.Subtract(File<OFAdmin>.GetLastWriteTime(file));
                    if (lastWriteTime < TimeSpan.FromDays(3))
                        return true; 
                }
                return false;
            }
        }
    }
}
