/*
 * Requests a test license for a plugin in a modal flow. The three-argument constructor takes the
 * shared folder and the license from its caller without any check. The one-argument constructor
 * requires an authenticated OfficeKit identity with the Datenbankverwaltung right at level
 * Richtig, then reads the global shared folder and a copy of the main license and marks the call
 * as authenticated. OpenModal passes LizenzKennung, the license and the share to
 * RequestPluginTestLicense. On success, an authenticated call also offers a restart with
 * administrator rights.
 */
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using static IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo;
using IxvoTia.WinOfficePro5.DataBase.Facades;
using System;
using System.Windows.Forms;

namespace IxvoTia.WinOfficePro5.DataBase.Plugins
{
    [GUIPlugin("KIT", "DbAdminTools", "GetPluginTestLicense", "TestLizenz für Plugin beantragen", "", "TestLizenz für Plugin online beantragen und von Webservice abholen.", "#270EE2")]
    public class GetTestPluginLicensePlugin : KITDisposableMarshalByRefObject, IModalUIPlugin
    {
        public GetTestPluginLicensePlugin(string LizenzKennung, string CommonShare, MainLicense License)
        {
            this.CommonShare = CommonShare;
            InitLicense = License;

            this.LizenzKennung = LizenzKennung;
        }

        public GetTestPluginLicensePlugin(string LizenzKennung)
        {
            // The pattern match also fails for a null identity, so a missing, unauthenticated or
            // insufficiently privileged user throws before any property is set.
            if (!(OfficeKit.Logon.PrincipalAccess.CurrentIdentity is PrincipalAccess.OfficeKitIdentity identity) || !identity.IsAuthenticated || !OfficeKit.UserAccessRights.HasUserRight(OfficeKit.UserAccessRights.StandardScopes.Datenbankverwaltung, OfficeKit.UserAccessRights.Right.Richtig))
                throw new OfficeKit.ErrorHandling.ErrorHandler.UserRightDeniedException("Angemeldeter Benutzer mit Rechten als PowerUser benötigt.");
            CommonShare = OfficeKit.Logon.PrincipalAccess.GlobalSharedFileFolderPath;
            InitLicense = OfficeKit.Logon.PrincipalAccess.GetCopyOfMainLicense();
            // Only this constructor sets the flag. After the three-argument constructor it stays
            // false, and OpenModal never shows the restart prompt.
            IsAuthenticatedCall = true;

            this.LizenzKennung = LizenzKennung;
        }

        private bool IsAuthenticatedCall;

        #region IPlugin Members

        public Type PluginType
        {
            get { throw new NotImplementedException(); }
        }

        public void Initialize(PluginInitInfo PluginInit, FrameworksGlobalObjects ObjectBag)
        {

        }
        #endregion

        #region IPluginEqualityHandling Members

        public bool IsEqual(IPluginEqualityHandling Testee)
        {
            throw new NotImplementedException();
        }

        public bool IsEqualInstance(IPluginEqualityHandling Testee)
        {
            throw new NotImplementedException();
        }

        public bool IsEqualType(IPluginEqualityHandling Testee)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IModalUIPlugin Members

        public KitDialogResult OpenModal()
        {
            using (var PCS = new PluginColorStyle(System.Drawing.ColorTranslator.FromHtml("#270EE2")))
            {
                if (LicenseRefreshFacade.RequestPluginTestLicense(PCS, LizenzKennung, InitLicense, CommonShare))
                {
                    // The prompt appears only after a successful request on an authenticated call.
                    // Yes asks the local loader for the #Internal.RequestAdminRestart plugin, and
                    // OK is returned whichever button is pressed.
                    if (IsAuthenticatedCall && MessageBox.Show(@"Die aktuelle Lizenz steht erst ab dem nächsten Programmstart" + Environment.NewLine + "mit Windows-Administratorrechten zur Verfügung!" + Environment.NewLine + "Dies gilt auch für alle anderen Netzwerkrechner." + Environment.NewLine + Environment.NewLine + "Jetzt mit Administratorrechten neu starten?", "Lizenzübernahme", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        Loader.GetLocalLoader().CreatePluginInstance("#Internal.RequestAdminRestart");
                    return KitDialogResult.OK;
                }
                else
                    return KitDialogResult.Cancel;
            }
        }
        #endregion

        #region IModalDialogUIHandling Members
        /// <summary>
        /// Public and settable, so the identifier can still change between construction and
        /// OpenModal.
        /// </summary>
        public string LizenzKennung { get; set; }

        MainLicense InitLicense
        {
            get;
            set;
        }

        string CommonShare { get; set; }
        #endregion
    }
}
