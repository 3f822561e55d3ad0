/*
 * Startup helpers for logon and first installation. They create support shortcuts in the all-users
 * Programs menu, clear the plugin cache, check database availability and version compatibility,
 * run the integrity-check plugins, clear the first-start registry flag and restart with
 * administrator rights. Both shortcut methods get their folder from GetShortCutPath and run only
 * for Windows administrators. RemoveInsideFirstStartFlag reads and resets the flag held by
 * RequiredComponentsManager. CheckMandantDb may only be called once a principal exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.IO;
using IxvoTia.vbAccelerator.Components.Shell;
using IxvoTia.Wo5.Constants;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.ComponentManagerTools;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Properties;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Security;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;

namespace IxvoTia.OfficeKit.Logon
{
	/// <summary>
	/// In diesem Modul werden Funktionen zusammengefaßt, die mehrfach von unterschiedlichen Stellen aufgerufen
	/// werden.
	/// </summary>
	internal static class UserManagementTools
	{
		internal static void InitializationForLogon()
		{
			OfficeKit.RemoteLoader.AssemblyInfo.CacheCallingAssembly();
			// Die Pflege-Verknüpfungen (Shell-COM) sind eine Zugabe: ohne Windows-Shell (Mono) nur ins Log.
			try { CreateRefreshPathShortCuts(); }
			catch (Exception ex) when (ex is DllNotFoundException || ex is System.Runtime.InteropServices.COMException)
			{ ErrorHandler.WriteMessageFileToLog("PflegeVerknuepfungen.err", ErrorHandler.GetDebugInfo(ex)); }
		}

		internal static void InitializationForNewInstall()
		{
			// A new installation only deletes the cached plugin list, so the next plugin scan has
			// to search the assemblies again.
			ReinitializePluginScan();
		}

		private static string GetShortCutPath()
		{
			// Process-level variables are read because the NT 5.x branch takes the profile roots
			// from USERPROFILE and ALLUSERSPROFILE; if either is missing, Replace gets a null old
			// value and throws ArgumentNullException.
			IDictionary environment =
							System.Environment.GetEnvironmentVariables(EnvironmentVariableTarget.Process);

			string sPath =
				System.Environment.GetFolderPath(Environment.SpecialFolder.Programs);

			// The per-user Programs path becomes the all-users one by swapping its root. For
			// example, C:\Users\A\AppData\Roaming\Microsoft\Windows\Start Menu\Programs with
			// C:\Users\A\AppData\Roaming replaced by C:\ProgramData gives
			// C:\ProgramData\Microsoft\Windows\Start Menu\Programs. If the user root is not part
			// of the path, Replace leaves it unchanged and the per-user folder is used.
			if (Environment.OSVersion.Version.Major <= 5)
			{
				string UserProfilePath = (string)environment["USERPROFILE"];
				string CommonProfilePath = (string)environment["ALLUSERSPROFILE"];
				sPath = sPath.Replace(UserProfilePath, CommonProfilePath);
			}
			else
			{
				string CommonProfilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
				string UserProfilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				sPath = sPath.Replace(UserProfilePath, CommonProfilePath);
			}
			// The shortcuts go into the subfolder CalvaTo\Pflege of the chosen Programs folder,
			// which is created if missing before the path is returned.
			string sOffPath = Path.Combine(Path.Combine(sPath, "CalvaTo"), "Pflege");

			OfficeKitHelpers<NoImpersonation>.EnsureDirectoryExists(sOffPath, true);
			return sOffPath;
		}

		private static void CreateRefreshPathShortCuts()
		{
			// Non-administrators return silently without creating anything.
			if (!FrameworkSecurityHelper.IsWindowsAdministrator())
			{
				return;
			}
			string sOffPath = GetShortCutPath();

			string lnkFilePFade = Path.Combine(sOffPath,
											   "Programm Ordner öffnen (nur mit Support!).lnk");
			string lnkFilePEigenschaften = Path.Combine(sOffPath,
														 "Programm-Daten Ordner öffnen (nur mit Support!).lnk");

			// Existing links are never rewritten, so a changed target only takes effect after the
			// .lnk file is deleted.
			if (!(File.Exists(lnkFilePEigenschaften)))
			{
				using (ShellLink link = new ShellLink())
				{
					link.Description = string.Format(
							"{0} Programm-Daten Ordner: Nur mit Anleitung durch Support!",
							Wo5Consts.Company);
					link.DisplayMode = ShellLink.LinkDisplayMode.edmNormal;
					// The icon comes from the running executable (first command-line argument),
					// icon index 0.
					link.IconPath = Environment.GetCommandLineArgs()[0];
					string s = OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionBase);
					// Forward slashes become backslashes and a trailing backslash is added so the
					// link targets the folder itself; "C:/Daten/X" becomes "C:\Daten\X\".
					s = s.Replace("/", "\\");
					if (!s.EndsWith("\\"))
						s += "\\";
					
					link.Target = s;
					link.IconIndex = 0;

					link.Save(lnkFilePEigenschaften);
				}
			}
			if (!(File.Exists(lnkFilePFade)))
			{
				using (ShellLink link = new ShellLink())
				{
					link.Description = string.Format(
							"{0} Programm Ordner: Nur mit Anleitung durch Support!",
							Wo5Consts.Company);
					link.DisplayMode = ShellLink.LinkDisplayMode.edmNormal;
					link.IconPath = Environment.GetCommandLineArgs()[0];
					// The installation base path is normalized the same way as the data path
					// above.
					string s = OfficeKitHelpers.GetInstallationBasePath(); 
					s = s.Replace("/", "\\");
					if (!s.EndsWith("\\"))
						s += "\\";
					link.Target = s;
					link.IconIndex = 0;

					link.Save(lnkFilePFade);
				}
			}
		}
		internal static void CreateRefreshShortCuts(DataBaseTypes DbType, byte[] ComputerIdentity, bool force)
		{
			// This has the same administrator gate as the refresh-path shortcuts; GetShortCutPath
			// already ensures the folder exists.
			if (!FrameworkSecurityHelper.IsWindowsAdministrator())
			{
				return;
			}
			string sOffPath = GetShortCutPath();

			OfficeKitHelpers<Remoting.Helpers.ImpersonatedIO.NoImpersonation>.EnsureDirectoryExists(sOffPath, true);

			string lnkFileReorg = Path.Combine(sOffPath,
											   "MDAC und MS Jet reparieren.lnk");

			string lnkFileReorg2 = Path.Combine(sOffPath,
												"calvato Datenbanken reorganisieren und komprimieren.lnk");

			string lnkFileCDRes2 = Path.Combine(sOffPath,
											   "calvato Anmelde-Datenverzeichnis.lnk");
		}

		/// <summary>
		/// Diese Methode sorgt dafür, dass alle DLLs neu gesucht werden.
		/// Es wird dazu die Datei mit der gespeicherten Liste auf der Festplatte gelöscht.
		/// </summary>
		private static void ReinitializePluginScan()
		{
			// The cache file sits in the application data folder for PrgSectionBase.
			string PluginCachePath = Path.Combine(OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionBase), "Plugins.cache");
			try
			{
				// The first attempt goes through the File<OFAdmin> wrapper. If it throws, an
				// administrator retries with plain System.IO, while a non-administrator gets the
				// original exception rethrown.
				if (File<OFAdmin>.Exists(PluginCachePath))
				{
					File<OFAdmin>.Delete(PluginCachePath);
				}
			}
			catch (Exception ex)
			{
				if (FrameworkSecurityHelper.IsWindowsAdministrator())
				{
					try
					{
						if (File.Exists(PluginCachePath))
						{
							File.Delete(PluginCachePath);
						}
					}
					catch (Exception rex)
					{
						// When the retry also fails, the retry's debug info is stored in the
						// original exception's Data under "RetryException", and the original
						// exception is thrown rather than the retry's.
						ex.Data["RetryException"] = ErrorHandler.GetDebugInfo(rex);
						throw ex;
					}
				}
				else
				{
					throw;
				}
			}
		}

		/// <summary>
		/// The result is true for Perfect, for Upgradable (which still shows a message) and for any
		/// unlisted value. The two incompatible cases and Unknown show their message and return
		/// false.
		/// </summary>
		internal static bool ValidateDbVersionDerivatCompatibility(VersionDerivatCompatibility DerivatCompatibility)
		{
			bool ret = true;
			switch (DerivatCompatibility)
			{
				case VersionDerivatCompatibility.Upgradable:
					UserManagementMessages.VersionDerivatCompatibilityUpgradable();
					break;
				case VersionDerivatCompatibility.Incompatible_Known:
					UserManagementMessages.VersionDerivatCompatibilityKnownIncompatibility();
					ret = false;
					break;
				case VersionDerivatCompatibility.Incompatible_UgknownReason:
					UserManagementMessages.VersionDerivatCompatibilityUnknownIncompatibility();
					ret = false;
					break;
				case VersionDerivatCompatibility.Unknown:
					UserManagementMessages.VersionDerivatCompatibilityUnknownProgramVersion();
					ret = false;
					break;
				case VersionDerivatCompatibility.Perfect:
				default:
					break;
			}
			return ret;
		}

		/// <summary>
		/// Availability is checked before writability. An unreachable database rethrows the
		/// exception produced by IsDbAvailable, while a read-only one raises
		/// ForceShutDownException.
		/// </summary>
		internal static void ValidateDataDb(DataBaseTypes DbType, string ConnectionString, MainLicense Main, Guid DBGUID)
		{
			Exception ex;

			// Check availablity
			if (!DbAccessHelpers.IsDbAvailable(DbType, ConnectionString, out ex))
			{
				throw ex;
			}
			// Check if DB is readable and writable
			if (!DbAccessHelpers.IsDbWritable(DbType, ConnectionString))
			{
				throw new ErrorHandler.ForceShutDownException("Die aktuelle DatenBank ist schreibgeschützt! Bitte entfernen Sie den Schreibschutz.", true);
			}
		}

		/// <summary>
		/// Aus den Parametern werden die Aufrufparameter gebildet und an die
		/// Datenbank-Administrationswerkzeuge übergeben.
		/// </summary>
		/// <param name="I">Initialisierungsparameter</param>
		internal static bool CallDataBaseAdministrationTools(IInitInfo I, params string[] callargs)
		{
			string HostMd5 = I.Con;
			string ConsoleCallCommand = callargs[1];
			string ComputerIdentify = Remoting.FrameworkSecurity.SecurityCodeNumbers.ToString(I.ComputerIdentity);
			string SecurityHash = callargs[2].ToString();
			string SecurityHash2 = Remoting.FrameworkSecurity.SecurityCodeNumbers.ToString(CryptingHelpers.CreateSHAHash(I.CompanyKey));

			// callargs needs at least three entries: [0] is passed through, [1] is the console
			// command and [2] must parse as an int. Fewer entries throw IndexOutOfRangeException
			// and non-numeric text throws FormatException.
			DBAdminToolsCallParameters Parameters = new DBAdminToolsCallParameters(
				I, callargs[0], HostMd5, ConsoleCallCommand,  int.Parse(SecurityHash), I.ComputerIdentity, CryptingHelpers.CreateSHAHash(I.CompanyKey));
			return FirstStartTools.CallDataBaseAdminstrationTools(I.DbType, Parameters);
		}
		/// <summary>
		/// Stellt eine Information zusammen, wenn die Users.info
		/// neu geschrieben wird.
		/// </summary>
		internal static void LogUsersInfoRewrite()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("Die Datei Users.info wurde neu erzeugt!").AppendLine("Aufruf: " + System.Environment.CommandLine)
				.AppendLine("User: " + System.Environment.UserName)
				.Append("New Install: ").Append(Managers.RequiredComponents.Registry_NewInstallation).AppendLine();
		}

		internal static bool AdminRestart(params string[] args)
		{
			try
			{
				// Every exception except ForceShutDownException is swallowed, and the result is
				// false in every case, so callers cannot read success from it.
				PluginFactory.RestartWithAdminAndArgs(args);
			}
			catch (Exception ex)
			{
				if (ex is ErrorHandler.ForceShutDownException)
				{
					throw;
				}
			}
			return false;
		}

		/// <summary>
		/// The integrity check is advisory. Every outcome except a service result of Error returns
		/// true, including an unavailable service or an exception, which is only shown and logged;
		/// only the shutdown the user chose in the check is passed on.
		/// </summary>
		internal static bool CheckLogonDb(string BenutzerDbCon)
		{
			try
			{
				// The check plugin gets the logon connection string. It only runs when the
				// instance is a MarshalByRefObject, wrapped in a PluginContainer.
				IDisposableModalServicePlugin Service = ComponentManager.GetInstance().CreatePlugin<IDisposableModalServicePlugin>("KIT.DbAdminTools.CheckDb",
																BenutzerDbCon);
				if (Service is MarshalByRefObject mbro)
				{
					// The container is disposed before the service, and both are disposed even if
					// InvokeService throws.
					using (Service)
					using (new PluginContainer<IDisposableModalServicePlugin>(mbro))
					{
						return Service.InvokeService() != Plugin.HandlingInterfaces.KitServiceResult.Error;
					}
				}
				else
				{
					System.Windows.Forms.MessageBox.Show("Der Service zum Überprüfen der Anmeldedatenbank ist aktuell nicht verfügbar.\r\n\r\nWenn Sie diese Meldung jetzt bei jedem Start erhalten, kontaktieren Sie bitte den Support.\r\nEin vereinzeltes Auftreten der Meldung ist unkritisch.", "Routineüberprüfung nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
			catch (Exception ex)
			{
				if (ex is ErrorHandler.ForceShutDownException)
				{
					throw;
				}
				System.Windows.Forms.MessageBox.Show("Die Integrität der Anmeldedatenbank konnte nicht überprüft werden.\r\n\r\nWenn Sie diese Meldung nur vereinzelt beim Start erhalten,\r\ndas Programm jedoch startet, können Sie dies ignorieren!\r\n\r\nTritt die Meldung täglich an einem der Rechner auf,\r\nsollten Sie dies bei unserem Support melden.", "Routineüberprüfung nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				// Besides the message box, the debug info is written to CheckDb-AnmeldeDb.err with
				// the value 3 passed to the log writer.
				ErrorHandler.WriteMessageFileToLog("CheckDb-AnmeldeDb.err", ErrorHandler.GetDebugInfo(ex), 3, null);
			}
			return true;
		}

		internal static bool CheckMandantDb()
		{
			// Without a principal the call fails before any plugin is created.
			if (PrincipalAccess.CheckPrincipal() == null)
			{
				throw new NotSupportedException("CheckMandantDb kann erst nach vollständiger Anmeldung bei Mandant erfolgen.");
			}
			try
			{
				// The plugin is created with false instead of a connection string. If the instance
				// is not a MarshalByRefObject, the cast throws InvalidCastException, which the
				// catch turns into a message, a log file and a true result.
				IDisposableModalServicePlugin Service = ComponentManager.GetInstance().CreatePlugin<IDisposableModalServicePlugin>("KIT.DbAdminTools.CheckDb", false);

				using (Service)
				using (new PluginContainer<IDisposableModalServicePlugin>((MarshalByRefObject)Service))
				{
					return Service.InvokeService() != Plugin.HandlingInterfaces.KitServiceResult.Error;
				}
			}
			catch (Exception ex)
			{
				if (ex is ErrorHandler.ForceShutDownException)
				{
					throw;
				}
				System.Windows.Forms.MessageBox.Show("Die Integrität der Mandanten-Datenbank konnte nicht überprüft werden.\r\n\r\nWenn Sie diese Meldung nur vereinzelt beim Start erhalten,\r\ndas Programm jedoch startet, können Sie dies ignorieren!\r\n\r\nTritt die Meldung an einem der Rechner auf,\r\nsollten Sie dies bei unserem Support melden.", "Routineüberprüfung nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				ErrorHandler.WriteMessageFileToLog("CheckDb-MandantDb.err", ErrorHandler.GetDebugInfo(ex), 3, null);
			}
			return true;
		}
		/// <summary>
		/// Diese Methode wird verwendet, um das Flag zurückzusetzen, sobald die Ersteinrichtung
		/// erfolgreich war.
		/// Für den Fehler, der bei Entfernen des Schlüsselchens im Registry auftreten 
		/// kann (weil der User Admin sein müsste), wird die Exception aufgefangen
		/// und ein Hinweis angezeigt.
		/// </summary>
		/// <returns><b>true</b> if the inital start should go on</returns>
		internal static bool RemoveInsideFirstStartFlag()
		{
			try
			{
				RequiredComponentsManager mgr = RequiredComponentsManager.GetInstance();
				// Values 1 and 2 are both reset to 0 and differ only in the message shown when the
				// write fails. Any other value writes nothing and returns true.
				switch (mgr.Registry_NewInstallation)
				{
					case 1:
						try
						{
							mgr.Registry_NewInstallation = 0;
						}
						catch (Exception)
						{
							// A failed write shows the hint and returns false, stopping the
							// initial start.
							MessageBox.Show("calvato konnte nicht auf die Registry zugreifen, " +
											 "um die Installation als abgeschlossen zu markieren." +
											 System.Environment.NewLine +
											 System.Environment.NewLine +
											 "Bitte starten Sie calvato nochmals mit Administratorrechten." +
											 System.Environment.NewLine +
											 "Klicken Sie dazu mit der rechten Maustaste auf das Starticon und wählen 'Als Administrator ausführen'.",
											 "Start-Problem", MessageBoxButtons.OK,
											 MessageBoxIcon.Asterisk);
							return false;
						}
						break;

					case 2:
						try
						{
							mgr.Registry_NewInstallation = 0;
						}
						catch (Exception)
						{
							MessageBox.Show(
								"calvato konnte nicht auf die Registry zugreifen, " +
									  "um die Neueinrichtung nach Installation als abgeschlossen zu markieren." +
									   Environment.NewLine +
									   "Sie werden beim Start daher auf eine nicht abgeschlossene Neueinrichtung hingewiesen.",
									   "Start-Problem", MessageBoxButtons.OK,
									   MessageBoxIcon.Asterisk);
							return false;
						}
						break;
				}
				return true;
			}
			catch (Exception)
			{
				// This is reached when the flag cannot be read or the manager cannot be obtained;
				// the method then returns false.
				MessageBox.Show(
					"calvato eigene Registry-Einträge nicht lesen." +
						  Environment.NewLine +
						  "Es kann daher nicht sicher gestellt werden, dass folgende Startvorgänge" +
						  Environment.NewLine +
						  "geschwindigkeitsoptimiert und ohne Warnmeldungen erfolgen.",
						   "Start-Problem", MessageBoxButtons.OK,
						   MessageBoxIcon.Asterisk);
			}
			return false;
		}

		internal static bool CheckVersionLogonDb(string ConnectionString)
		{
			// true is passed on to the update check, and only KitServiceResult.Success counts as
			// passed.
			return Plugin.DbManager.CheckVersionAndUpdateBenutzerDb(ConnectionString, true) == Plugin.HandlingInterfaces.KitServiceResult.Success;
		}

		internal static bool AdminRestart_Mandantenverwaltung(IInitInfo info, int UserID)
		{
			// The restart arguments are the DBADMINISTRATION command, the computer identity as
			// text, the quoted plugin id "KIT.MandantenVerwaltung.Allgemein+Mandanten", an empty
			// quoted string and the user id. The result is whatever AdminRestart returns.
			return AdminRestart("DBADMINISTRATION",
								Remoting.FrameworkSecurity.SecurityCodeNumbers.ToString(info.ComputerIdentity),
								string.Format("\"{0}.{1}.{2}\"", "KIT", "MandantenVerwaltung", "Allgemein+Mandanten"),
								"\"\"", UserID.ToString());
		}
	}
}
