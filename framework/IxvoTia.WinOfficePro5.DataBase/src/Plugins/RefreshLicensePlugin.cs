/*
 * Offers license refresh as a menu plugin under Administration. The parameterless constructor
 * requires an authenticated OfficeKit identity with the Datenbankverwaltung right at level
 * Richtig, then takes the global shared folder and a copy of the main license. The two-argument
 * constructor takes both from its caller without any check. OpenModal runs
 * LicenseRefreshFacade.RefreshLicense and turns its result into OK or Cancel.
 */
using IxvoTia.OfficeKit.ErrorHandling;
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
using IxvoTia.Wo5.Constants;
using static IxvoTia.OfficeKit.UserAccessRights;

namespace IxvoTia.WinOfficePro5.DataBase.Plugins
{
	/// <summary>
	/// The scope and right named here are the same ones the parameterless constructor checks at
	/// runtime.
	/// </summary>
	[MenuListedPluginExt("KIT", "DbAdminTools", "RefreshLicense", "Lizenz auffrischen", "", "Lizenz aus Zwischenablage, Datei einlesen oder von Webservice abholen.", "#270EE2", MenuCategorys.Administration, "Lizenz auffrischen", "KIT0.0000", StandardScopes.Datenbankverwaltung, OfficeKit.UserAccessRights.Right.Richtig, "", true)]
	public class RefreshLicensePlugin : KITDisposableMarshalByRefObject, IModalUIPlugin
	{
		/// <summary>
		/// True only after the parameterless constructor; it decides whether a successful refresh
		/// offers a restart with administrator rights.
		/// </summary>
		private bool IsAuthenticatedCall;

		public RefreshLicensePlugin(string CommonShare, MainLicense License)
		{
			this.CommonShare = CommonShare;
			InitLicense = License;
		}

		public RefreshLicensePlugin()
		{
			// A null or non-OfficeKit identity fails the pattern match and throws just like a
			// missing right.
			if (!(OfficeKit.Logon.PrincipalAccess.CurrentIdentity is PrincipalAccess.OfficeKitIdentity identity) || !identity.IsAuthenticated || !OfficeKit.UserAccessRights.HasUserRight(OfficeKit.UserAccessRights.StandardScopes.Datenbankverwaltung, OfficeKit.UserAccessRights.Right.Richtig))
				throw new OfficeKit.ErrorHandling.ErrorHandler.UserRightDeniedException("Angemeldeter Benutzer mit Rechten als PowerUser benötigt.");
			CommonShare = OfficeKit.Logon.PrincipalAccess.GlobalSharedFileFolderPath;
			InitLicense = OfficeKit.Logon.PrincipalAccess.GetCopyOfMainLicense();
			IsAuthenticatedCall = true;
		}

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
			// The colour style is disposed after the facade call, including when the call throws.
			using (var PCS = new PluginColorStyle(System.Drawing.ColorTranslator.FromHtml("#270EE2")))
			{
				if (LicenseRefreshFacade.RefreshLicense(PCS, InitLicense, CommonShare))
				{
					// On Yes the local loader creates the #Internal.RequestAdminRestart plugin.
					// Once the refresh has succeeded, the result is OK either way.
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

		MainLicense InitLicense
		{
			get;
			set;
		}
		string CommonShare { get; set; }

		#endregion
	}
}
