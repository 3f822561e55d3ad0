/*
 * Runs the first-start set-up, licence changes and database administration tools of the framework
 * through modal plugin dialogs that are loaded by configuration id. Each dialog reports its
 * choices back through marshal-by-ref callback receivers that record the last value sent and
 * whether one arrived; the caller reads them only after the dialog returns OK. Steps that change
 * machine or licence state first check for Windows administrator rights, and can restart the
 * program elevated. Database tools get either a dictionary of parameters or a prepared database
 * manager. The splash screen is hidden only while such a dialog is open.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Permissions;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Security;
using IxvoTia.Wo5.GUITools;
using System.Security;
using IxvoTia.OfficeKit.Plugin.Communication;

namespace IxvoTia.OfficeKit.Logon
{
	internal static class FirstStartTools
	{
		#region First_Start_Communication_Things		
		

		/// <summary>
		/// Returns true at once for an administrator. Otherwise the user is asked; Cancel gives
		/// false, and OK gives whatever UserManagementTools.AdminRestart returns, because the
		/// &amp;&amp; operators short-circuit in that order.
		/// </summary>
		internal static bool EnsureAdminForFirstStart()
		{

			return FrameworkSecurityHelper.IsWindowsAdministrator() ||
				DialogResult.OK == OKMessageBox.Show("Sie benötigen für den ersten Start einmalig Administrator-Rechte." + Environment.NewLine + Environment.NewLine +
					"Dies ist nötig um einen sicheren Datenbank-Zugriff zu konfigurieren." + Environment.NewLine + Environment.NewLine +
					"Bitte starten Sie das Programm mit der rechten Maustaste über die Option" + Environment.NewLine +
					"\"als Administrator ausführen\"" + Environment.NewLine + Environment.NewLine +
					"<OK> Programm erneut starten mit Möglichkeit zur Anmeldung als Administrator (empfohlen)." + Environment.NewLine + Environment.NewLine +
					"<Abbrechen> Programm beenden.", "Erster Start", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) &&
				UserManagementTools.AdminRestart();
		}

		/// <summary>
		/// Fills every out value with a default before the admin check, so a false return still
		/// leaves them set: SqlServer, this machine's name, a fresh random 20-byte ComputerIdentity
		/// and CompanyKey, and a null connection string and licence.
		/// </summary>
		[DebuggerStepThrough]
		internal static bool CreateUserDbAccess(IInitInfo info, out DataBaseTypes DbType, out string ConnectionString, out string ComputerName, out byte[] ComputerIdentity, out byte[] CompanyKey, out byte[] LicenseBytes)
		{
			DbType = DataBaseTypes.SqlServer;
			ConnectionString = null;
			ComputerName = Environment.MachineName;
			ComputerIdentity = CryptingHelpers.CreateRandomArray(20);
			CompanyKey = CryptingHelpers.CreateRandomArray(20);
			LicenseBytes = null;

            if (!EnsureAdminForFirstStart())
            {
                return false;
            }

            // ComputerName and ComputerIdentity are passed by ref, but the shown implementation
            // never reassigns them, so they keep the defaults set above.
            return CreateUserDbAccessImp(info, ref DbType, ref ConnectionString, ref ComputerName, ref ComputerIdentity, ref CompanyKey, ref LicenseBytes);
		}        

        /// <summary>
        /// Probes the granted trust level, opens the first-start plugin with callback channels, and
        /// turns what the dialog sent back into the ref results. Returns true only when the dialog
        /// ends with OK and the connection string, database type and company key were all received.
        /// </summary>
        [DebuggerStepThrough]
        private static bool CreateUserDbAccessImp(IInitInfo info, ref DataBaseTypes DbType, ref string ConnectionString, ref string ComputerName, ref byte[] ComputerIdentity, ref byte[] CompanyKey, ref byte[] LicenseBytes)
        {
            // Each NamedPermissionSet is demanded in turn: FullTrust, then Everything,
            // LocalIntranet and Internet. The first that succeeds names the level, and "Unbekannt"
            // is used if none does. Example: FullTrust fails and LocalIntranet succeeds, so the
            // notice reports "LocalIntranet".
            string TrustLevel = "FullTrust";
            System.Security.PermissionSet p = new NamedPermissionSet(TrustLevel);
            try
            {
                p.Demand();
            }
            catch
            {
                TrustLevel = "Everything";
                p = new NamedPermissionSet(TrustLevel);
                try
                {
                    p.Demand();
                }
                catch
                {
                    TrustLevel = "LocalIntranet";
                    p = new NamedPermissionSet(TrustLevel);
                    try
                    {
                        p.Demand();
                    }
                    catch
                    {
                        TrustLevel = "Internet";
                        p = new NamedPermissionSet(TrustLevel);
                        try
                        {
                            p.Demand();
                        }
                        catch
                        {
                            TrustLevel = "Unbekannt";
                        }
                    }
                }
                // The notice is inside the outer catch, so it appears only when FullTrust was
                // refused.
                MessageBox.Show(String.Concat("Sehr geehrter Tester," +
                        "\nan dieser Stelle war in useren Testszenarien immer voller Zugriff auf den Rechner erlaubt." +
                        "\nDies ist jetzt nicht der Fall." +
                        "\nEs könnte daher zu uns unbekanntem unerwünschten Verhalten kommen.\nBitte melden Sie uns alle Auffälligkeiten bis zum nächsten Programmstart." +
                        "\n\nBitte geben Sie als Kontext folgendes an:\n Rechte: ", TrustLevel, " - erster Start" + "\n\nDanke!"), "BETA-Test");
            }
            // All receivers share one owner object, and the licence receiver is built after the
            // details-request receiver because it takes it as an argument.
            object SyncObject = new object();
            FirstStartCallbackMessages<string> _connectionString = new FirstStartCallbackMessages<string>(SyncObject);
            FirstStartCallbackMessages<DataBaseTypes> _selecteddb = new FirstStartCallbackMessages<DataBaseTypes>(SyncObject);
            FirstStartCallbackMessages<byte[]> _CompanyKeyCallback = new FirstStartCallbackMessages<byte[]>(SyncObject);
            FirstStartLicenseDetailsRequestMessages _LicenseDetailsRequest = new FirstStartLicenseDetailsRequestMessages(SyncObject);
            FirstStartLicenseCallbackMessages _LicenseCallback = new FirstStartLicenseCallbackMessages(SyncObject, _LicenseDetailsRequest);
#pragma warning disable 413
            // The container holds the four receivers for as long as the dialog runs.
            using (ObjectContainer<MarshalByRefObject> __FirstStartContainer = new ObjectContainer<MarshalByRefObject>(
                _connectionString,
                _selecteddb,
                _CompanyKeyCallback,
                _LicenseCallback))
#pragma warning restore 413
            {
                MainLicense lic = info != null ? info.MainLicense : null;
                List<object> Params = new List<object>(6);
                // The plugin gets its arguments by position in this order: connection string,
                // database type, company key, licence, details request, then the current licence
                // (null when info is null).
                Params.AddRange(new object[] { _connectionString.Marshalled, _selecteddb.Marshalled, _CompanyKeyCallback.Marshalled, _LicenseCallback.Marshalled, _LicenseDetailsRequest.Marshalled, lic });
                try
                {
                    ComponentManager FolderLoad = ComponentManager.GetInstance();
                    // Registers the required plugins before the dialog is created. Any failure
                    // here is swallowed, so CreatePlugin below still runs and may fail on its own.
                    foreach (AssemblyInfo info2 in FolderLoad.CheckFolderForPlugins(Path.Combine(OfficeKitHelpers.GetInstallationBasePath(), "Plugins/KIT_Required")))
                    {
                        if (info2.PluginInfo != null)
                        {
                            FolderLoad.AddPluginsToFramework(info2);
                        }
                    }
                }
                catch
                {
                }
#pragma warning disable 413 // Since we're just using this for GUI messenging, we don't need a strong call-stack
                try
                {
                    using (PluginContainer<IModalUIPlugin> plugin = new PluginContainer<IModalUIPlugin>((MarshalByRefObject) ComponentManager.GetInstance().CreatePlugin<IModalUIPlugin>("KIT.DbAdminTools.FirstStart", Params.ToArray())))
                    {
                        // Reaching here with OK but a missing callback value still returns false,
                        // so the ref values stay unchanged.
                        if (plugin.Plugin.OpenModal() != KitDialogResult.OK || !_CompanyKeyCallback.IsSet || !_connectionString.IsSet || !_selecteddb.IsSet)
                        {
                            return false;
                        }
                        ConnectionString = _connectionString.Value;
                        DbType = _selecteddb.Value;
                        // The licence is chosen in order. A licence sent by the dialog is taken
                        // first; under the License_RefreshCouldDeliverNull switch an explicit null
                        // sent by the dialog yields null; otherwise the licence is read from the
                        // chosen database's shared folder.
                        CompanyKey = _CompanyKeyCallback.Value;
                        //>=3.0.6022.8: refresh the license proposal, if the license is located on the server
                        if (_LicenseCallback.IsSet && _LicenseCallback.LicenseBytes != null)
                        {
                            LicenseBytes = _LicenseCallback.LicenseBytes;
                        }
                        else if (OfficeKitConsts.Supports(OfficeKitConsts.SoftwareVersionSwitches.License_RefreshCouldDeliverNull) && _LicenseCallback.IsSet && _LicenseCallback.Value == null)
                        {
                            LicenseBytes = null;
                        }
                        else
                        {
                            // This branch is also reached when the dialog sent bytes that are not
                            // a MainLicense, such as a bare key, because LicenseBytes then reads
                            // as null while IsSet is true.
                            MainLicense lic2 = null;
							DateTime modificationDate;
							string ModificationUserInfo;
							lic2 = MainLicense.GetLicenseFromSharedBlob(DbAccessHelpers.GetDbSharedFolder(DbType, ConnectionString), out modificationDate, out ModificationUserInfo);
                            // A shared-folder licence wins. If none is found, the licence passed
                            // in through info is used, and null if info had none.
                            LicenseBytes = lic2 != null ? lic2.SerializeToBuffer() : lic == null ? null : lic.SerializeToBuffer();
                        }
                        return true;
                    }
                }
                finally
                {
                    // The receivers are disposed on every exit path, including the early false
                    // return and exceptions from the plugin.
                    _connectionString.Dispose();
                    _selecteddb.Dispose();
                    _CompanyKeyCallback.Dispose();
                    _LicenseCallback.Dispose();
                }
#pragma warning restore 413
            }
        }

		/// <summary>
		/// Returns true only for an administrator. On OK it starts the same executable with the
		/// "runas" verb, which makes Windows ask for elevation. If that start throws it returns
		/// false; otherwise it throws ForceShutDownException so that this instance ends. Cancel
		/// returns false.
		/// </summary>
		internal static bool IsAdminTestWithRestartOption(string InfoText, string InfoHeader)
		{
			if (!FrameworkSecurityHelper.IsWindowsAdministrator())
			{
				if (DialogResult.OK == OKMessageBox.Show(InfoText, InfoHeader, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk))
				{
					ProcessStartInfo RestartInfo = new ProcessStartInfo(Application.ExecutablePath);
					RestartInfo.Verb = "runas";
					try
					{ Process.Start(RestartInfo); }
					catch { return false; }
					throw new ErrorHandler.ForceShutDownException("Admin-Restart");


				}
				else
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Only FileLicense changes behaviour in the shown code: it skips the online refresh in
		/// ChangeLicenseInfo.
		/// </summary>
		internal enum ChangeLicenseInfoMode
		{
			Default=0,
			FileLicense,
			Ask
		}
		/// <summary>
		/// Order of steps: admin check (which may restart), then an online refresh from CommonShare
		/// unless Mode is FileLicense or the sort-support switch is off, then a write probe on the
		/// registry key, then the licence-key dialog. Each early exit sets LicenseBytes to null and
		/// returns false.
		/// </summary>
		[DebuggerStepThrough]
		internal static bool ChangeLicenseInfo(bool LicenseRequired, bool CalledFromMenu, ChangeLicenseInfoMode Mode, string CommonShare, out byte[] LicenseBytes)
		{
			LicenseBytes = null;
			if (!IsAdminTestWithRestartOption(
				string.Format((!LicenseRequired ? "Es wurde ein neues Lizenzpaket installiert." + Environment.NewLine + Environment.NewLine : "Der System-Status erfordert eine Anpassung der Lizenzinformationen." + Environment.NewLine + Environment.NewLine) +
				"Damit Sie Ihre aktuelle Lizenz verändern können müssen Sie mit Administratorrechten angemeldet sein." + Environment.NewLine + Environment.NewLine +
				"'OK'" + Environment.NewLine + "-> Programm erneut starten. (Möglichkeit zur Anmeldung als Administrator. Dieses Vorgehen ist empfohlen)." + Environment.NewLine + Environment.NewLine +
				"'Abbrechen'" + Environment.NewLine + "-> Programm mit alter Lizenz ausführen."),
				"Das Lizenzpaket wurde installiert"))
			{
				LicenseBytes = null;
				return false;
			}

			//live refresh
			if (Mode != ChangeLicenseInfoMode.FileLicense && OfficeKitConsts.Supports(OfficeKitConsts.SoftwareVersionSwitches.PortableLicense_DynamicExtensionData_DynExtData_SortSupport) && GetOnlineLicense(CommonShare, out LicenseBytes))
			{
				// A successful online refresh skips the registry probe and the key dialog.
				return true;
			}

			//registry location
			Microsoft.Win32.RegistryKey r = null;
			// Opening the key with write access serves as a permission check. If it throws, the
			// user is told that .NET rights rather than Windows rights are missing.
			try
			{
				r = RequiredComponentsManager.Registry_Wo5Key(RegistryPermissionAccess.Write);
			}
			catch
			{
				if (r != null)
				{
					r.Close();
				}
				MessageBox.Show("Es wurde ein neues Lizenzpaket installiert." + Environment.NewLine + Environment.NewLine +
				"Sie sind als Windows Administrator angemeldet, verfügen zur Änderung" + Environment.NewLine +
				"ihrer aktuellen Lizenz aber trotzdem nicht über die nötigen Rechte." + Environment.NewLine + Environment.NewLine +
				"Um die Lizenz verändern zu können überprüfen/ändern Sie die .Net-Rechte dieses Programms (.Net Sicherheit):" + Environment.NewLine + Environment.NewLine +
				"Voller Funktionsumfang ist derzeit nur mit \"FULLTRUST\" möglich.", "Lizenzpaket wurde installiert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				LicenseBytes = null;
				return false;
			}
			// The key stays open only while the licence dialog runs.
			using (r)
			{
				bool success = ChangeLicenseInfoImp(ref LicenseBytes); ;
				// The cancel notice appears only when no licence was required and the call did not
				// come from the menu.
				if (!success && !LicenseRequired && !CalledFromMenu)
				{
					MessageBox.Show("Die Lizenzeingabe wurde abgebrochen.", "office freund", MessageBoxButtons.YesNo, MessageBoxIcon.Question,MessageBoxDefaultButton.Button2);
				}
				return success;
			}
		}

        /// <summary>
        /// Role of the test signing key. IdentifyPublicKey knows no test key in this build, so it
        /// never reports this role and no caller gets a test licence.
        /// </summary>
        private const FrameworkSecurityHelper.KnownPublicKeys TestPublicKey = (FrameworkSecurityHelper.KnownPublicKeys)0x80;

        /// <summary>
        /// Issues a test licence only if the caller's key identifies as TestPublicKey in its low
        /// byte and the caller's public key equals that of the assembly declaring License. Any
        /// other caller is traced and gets null.
        /// </summary>
        [DebuggerStepThrough]
        internal static byte[] CreateTestLicense()
        {
            System.Reflection.AssemblyName NameCaller;
            System.Security.Policy.StrongName strongName = FrameworkSecurityHelper.GetCallingStrongName(out NameCaller);

            FrameworkSecurityHelper.KnownPublicKeys result = FrameworkSecurityHelper.IdentifyPublicKey(strongName);

            System.Reflection.AssemblyName NameCalled;
            System.Security.Policy.StrongName OwnNameOrg = FrameworkSecurityHelper.GetStrongName(typeof(License).Assembly, out NameCalled);
            if ((((int)result & 0xFF) == (int)TestPublicKey &&
                strongName.PublicKey.ToString() == OwnNameOrg.PublicKey.ToString()))
            {
                return MainLicense.CreateTestLicense("OF").SerializeToBuffer();
            }

            Trace.TraceError("##Illegal call to TestLicense creation by Assembly " + NameCaller.FullName);
            return null;
        }

        #region LicenseChange_Communication
        /// <summary>
        /// Returns true whenever the key dialog ends with OK, even if nothing usable was sent;
        /// LicenseBytes is then null. It returns false only when the dialog is not confirmed.
        /// </summary>
        [DebuggerStepThrough]
        private static bool ChangeLicenseInfoImp(ref byte[] LicenseBytes)
        {
            FirstStartLicenseCallbackMessages _LicenseCallback = new FirstStartLicenseCallbackMessages(new object(), null);
            using (ObjectContainer<MarshalByRefObject> __LicenseContainer = new ObjectContainer<MarshalByRefObject>(
                _LicenseCallback))
            {
                try
                {
                    using (PluginContainer<IModalUIPlugin> plugin = new PluginContainer<IModalUIPlugin>((MarshalByRefObject)ComponentManager.GetInstance().CreatePlugin<IModalUIPlugin>("KIT.DbAdminTools.EnterLisenceKey", _LicenseCallback.Marshalled)))
                    {
                        if (plugin.Plugin.OpenModal() == KitDialogResult.OK)
                        {
                            // GetLicenseInfoBytes repeats the same MainLicense check, so a bare
                            // key leaves LicenseBytes null here.
                            if (_LicenseCallback.IsSet && _LicenseCallback.LicenseBytes != null)
                            {
                                LicenseBytes = _LicenseCallback.GetLicenseInfoBytes();
                            }
                            else
                            {
                                LicenseBytes = null;
                            }

                            return true;
                        }
                    }
                }
                finally
                {
                    _LicenseCallback.Dispose();
                }
            }
            return false;
        }

        /// <summary>
        /// The dialog only drives the refresh. After OK the licence is read from the shared blob at
        /// CommonShare, and a null result there gives false, just as Cancel does.
        /// </summary>
        internal static bool GetOnlineLicense(string CommonShare, out byte[] LicenseBytes)
        {
            LicenseBytes = null;
            IModalUIPlugin __GetLicenseDialog = ComponentManager.GetInstance().CreatePlugin<IModalUIPlugin>("KIT.DbAdminTools.RefreshLicense", CommonShare, null);
            bool success = false;
            using (PluginContainer<IModalUIPlugin> Container = new PluginContainer<IModalUIPlugin>(__GetLicenseDialog as MarshalByRefObject))
            {
                success = (Container.Plugin.OpenModal() == KitDialogResult.OK);
            }
            if (!success)
                return false;
			DateTime ModifiedOn;
			string ModificationData;
			MainLicense lic = MainLicense.GetLicenseFromSharedBlob(CommonShare, out ModifiedOn, out ModificationData);
            if (lic == null)
            {
                return false;
            }
            LicenseBytes = lic.SerializeToBuffer();
            return true;
        }
        #endregion
        #endregion

        #region DBAdminToolsCallString
        /// <summary>
        /// Opens a database tool by configuration id and returns true only when its dialog ends
        /// with OK. The splash is restored in finally whether or not the dialog ran.
        /// </summary>
        internal static bool CallDataBaseAdminstrationTools(DataBaseTypes DbType, DBAdminToolsCallParameters callargs)
        {
            // Length is a constant 8, so this test rejects only a null callargs.
            if (callargs == null || callargs.Length == 0)
                return false;

            object splash = null;
            // Deferred so that the splash is hidden just before a dialog becomes visible; if no
            // dialog opens, splash stays null and ShowSplash does nothing.
            Action before = () =>
            {
                splash = HideSplash();
            };

            try
            {
                // An id containing a dot counts as a full plugin id and goes through
                // CallAnyPlugin. Example: "KIT.MandantenVerwaltung.Allgemein+Mandanten" takes this
                // path, while "DB_BackupAutomaticCheck" becomes
                // "KIT.DbTools.DB_BackupAutomaticCheck" below.
                if (callargs.ConfigID.Contains("."))
                {
                    return CallAnyPlugin(DbType, callargs, false, before);
                }


                int Length = callargs.Length;
                string ConfigId = "KIT.DbTools." + callargs.ConfigID;

                IModalUIPlugin _DatabaseAdminPlugin = null;
                // Because Length is always 8, each of these tests passes and the dictionary always
                // carries all four entries; BenutzerID.ToString() gives an empty string when the
                // id is null.
                if (Length > 1)
                {
                    Dictionary<string, string> Data = new Dictionary<string, string>();
                    Data.Add("DbType_DBBenutzer", DbType.ToString());
                    Data.Add("ConStr_DBBenutzer", callargs.BenutzerDb);
                    if (Length > 2)
                    {
                        Data.Add("DBName_DBDaten", callargs.DatenDb);
                    }
                    if (Length > 3)
                    {
                        Data.Add("BenutzerID", callargs.BenutzerID.ToString());
                    }
                    _DatabaseAdminPlugin = ComponentManager.GetInstance().CreatePlugin<IModalUIPlugin>(ConfigId, Data);

                }
                else
                {
                    _DatabaseAdminPlugin = ComponentManager.GetInstance().CreatePlugin<IModalUIPlugin>(ConfigId);
                }

                if (_DatabaseAdminPlugin != null)
                {
                    // Without admin rights the automatic backup check does not open. Instead a
                    // creation request for the internal admin tools is raised with the no-query
                    // variant, the created plugin is released through a container, and the call
                    // returns false.
                    if (callargs.ConfigID == "DB_BackupAutomaticCheck" && !FrameworkSecurityHelper.IsWindowsAdministrator())
                    {
                        ComponentManager.GetInstance().PluginCreationRequested("#Internal.DbAdminTools", new ParamContainer(new object[] { "DB_BackupAutomatic", "WithoutQuery" }));
                        new PluginContainer<IModalUIPlugin>((MarshalByRefObject)_DatabaseAdminPlugin).Dispose();
                        return false;
                    }
                    using (PluginContainer<IModalUIPlugin> _AdminPlugin = new PluginContainer<IModalUIPlugin>((MarshalByRefObject)_DatabaseAdminPlugin))
                    {
						// Runs after the plugin was created and wrapped, so a failed creation
						// never hides the splash.
						before();
						var result= _AdminPlugin.Plugin.OpenModal();
                        if (result != KitDialogResult.OK)
                        {
                            return false;
                        }
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            finally
            {
                ShowSplash(splash);
            }
        }
        #endregion
        /// <summary>
        /// Loads the required plugins and, while Ctrl is held, plugins from a folder the user
        /// picks. It then creates a database manager for BenutzerDb and hands it to the plugin
        /// through Initialize before the dialog opens.
        /// </summary>
        internal static bool CallAnyPlugin(DataBaseTypes DbType, DBAdminToolsCallParameters callargs, bool isFirstStart = false, Action CleanupBeforeShowing = null)
        {
            int id;
            // A missing user id ends the call before any plugin is loaded.
            if (callargs.BenutzerID == null) return false; else id = callargs.BenutzerID.Value;

            //load plugin set relative to the path the framework was originally loaded from

            ComponentManager component = ComponentManager.GetInstance();
            foreach (AssemblyInfo info2 in component.CheckFolderForPlugins(Path.Combine(OfficeKitHelpers.GetInstallationBasePath(), "Plugins/KIT_Required")))
            {
                if (info2.PluginInfo != null)
                {
                    component.AddPluginsToFramework(info2);
                }
            }

            //optional extra plugins, selected by user

            if (Control.ModifierKeys == Keys.Control)
            {
                // Plugins from the chosen folder are added with false as the second argument,
                // unlike the required ones.
                using (FolderBrowserDialog d = new FolderBrowserDialog())
                {
                    d.Description = "Externen Plugin Ordner wählen";
                    switch (d.ShowDialog())
                    {
                        case DialogResult.Yes:
                        case DialogResult.OK:
                            foreach (AssemblyInfo info2 in component.CheckFolderForPlugins(d.SelectedPath))
                            {
                                if (info2.PluginInfo != null)
                                {
                                    component.AddPluginsToFramework(info2,false);
                                }
                            }
                            break;
                    }
                }
            }

            //create database manager, create ui plugin containing a databasemanager object by modal dialog

            IDataBaseManager dbm = component.CreatePlugin<IDataBaseManager>("KIT.DataBaseManager.Default", DbType, callargs.BenutzerDb);
            // Only a non-null manager leads to the dialog; the plugin receives the database type,
            // both database names, the user id, computer id, company id and licence by position.
            if (dbm != null)
            {
                IModalUIPlugin plugin = component.CreatePlugin<IModalUIPlugin>(callargs.ConfigID, DbType, callargs.BenutzerDb, callargs.DatenDb, id, callargs.ComputerID, callargs.CompanyID, callargs.mainLic);
                if (plugin != null)
                {
                    using (PluginContainer<IModalUIPlugin> Container = new PluginContainer<IModalUIPlugin>(plugin as MarshalByRefObject))
                    {
						// Initialize runs before CleanupBeforeShowing, so the splash stays visible
						// while the plugin initialises.
						FrameworksGlobalObjects globaleObjekte = new FrameworksGlobalObjects();
						globaleObjekte.ConfiguratonManager = RequiredComponentsManager.GetInstance().ObjectBag.ConfiguratonManager;
						globaleObjekte.DataBaseManager = dbm;
						Container.Plugin.Initialize(null, globaleObjekte);
                        if (CleanupBeforeShowing != null) CleanupBeforeShowing();
                        if (!(Container.Plugin.OpenModal() == KitDialogResult.OK))
                        {
                            // The comparison ignores case. For the full automatic backup, a
                            // cancelled dialog also sets the process exit code to the fixed value
                            // 327681.
                            if (callargs.ConfigID.ToLower()== "kit.autobackup.full")
                            {
                                Environment.ExitCode = 327681;
                            }
                            return false;
                        }
                        // After OK the result is just isFirstStart, so callers that leave it false
                        // get false either way.
                        return false || isFirstStart;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Tells the user the client data is missing and opens the client management tool, whose id
        /// contains a dot, so the request goes through CallAnyPlugin with the current licence copy.
        /// </summary>
        internal static bool TrySolveInavailableDataDbPath(string Message, string DataDbName, DataBaseTypes dataBaseTypes, string UserCon, int BenutzerID, byte[] ComputerUID, byte[] CompanyKeyHash)
        {
            MessageBox.Show("Die Daten des ausgewählten Mandanten konnten nicht gefunden werden!" + Environment.NewLine + Environment.NewLine +
                Message + Environment.NewLine + Environment.NewLine +
                "Es wird jetzt die Mandantenverwaltung geöffnet." + Environment.NewLine +
                "Dort können Sie den Mandanten untersuchen, um das Problem zu lösen.", "Daten wurden nicht gefunden", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            MainLicense lic = PrincipalAccess.GetCopyOfMainLicense();
            return CallDataBaseAdminstrationTools(dataBaseTypes, new DBAdminToolsCallParameters(lic, "KIT.MandantenVerwaltung.Allgemein+Mandanten", UserCon, DataDbName, BenutzerID, ComputerUID, CompanyKeyHash));
        }

		/// <summary>
		/// Returns the splash only if this call hid it, so that ShowSplash restores only what was
		/// hidden. Calls from another thread are marshalled to the splash's UI thread through
		/// Invoke.
		/// </summary>
		internal static object HideSplash()
		{
			var splash = SplashScreenBase.Current;
			if (splash != null)
			{
				if (splash.InvokeRequired)
				{
					return splash.Invoke(new Func<object>(HideSplash));
				}
				else if (splash.Visible)
				{
					splash.Visible = false;
					return splash;
				}
			}
			return null;
		}

		/// <summary>
		/// Accepts the object returned by HideSplash; null or a splash that is already visible
		/// gives false without any change.
		/// </summary>
		internal static bool ShowSplash(object HiddenSplash)
		{
			var splash = HiddenSplash as SplashScreenBase;
			if (splash != null)
			{
				if (splash.InvokeRequired)
				{
					return (bool)splash.Invoke(new Func<object, bool>(ShowSplash),HiddenSplash);
				}
				else if (!splash.Visible)
				{
					splash.Visible = true;
					return splash.Visible;
				}
			}
			return false;
		}
		
		#region Backup
		/// <summary>
		/// Acts only on a non-empty string. The reason travels in the BenutzerDb slot, and the
		/// user, database and key values come from the current principal. The tool's result is
		/// ignored.
		/// </summary>
		internal static void DB_BackupAutomaticCheck(object Param)
		{
			if (Param is string)
			{
				string reason = Param as string;
				if (string.IsNullOrEmpty(reason))
				{
					return;
				}

				int BenutzerID = PrincipalAccess.CurrentIdentity.BenutzerID;
				string DatenSpeicher = PrincipalAccess.SelectedDataBase;
				byte[] ComputerUID = PrincipalAccess.CurrentIdentity.ComputerUID;
				byte[] CompanyKeyHash = PrincipalAccess.CurrentIdentity.CompanyKey;

				MainLicense _MainLicense = PrincipalAccess.GetCopyOfMainLicense();
				FirstStartTools.CallDataBaseAdminstrationTools(PrincipalAccess.GetMainDbType(),new DBAdminToolsCallParameters(_MainLicense, "DB_BackupAutomaticCheck", reason, DatenSpeicher, BenutzerID, ComputerUID, CompanyKeyHash));
			}
		}

		
		#endregion
	}


    /// <summary>
    /// Carries the arguments for the database tools; Length always reports 8, whatever was passed.
    /// </summary>
    internal sealed class DBAdminToolsCallParameters
    {
        public int Length { get { return 8; } }

        /// <summary>
        /// Reads MainLicense from InitInfo, so InitInfo must not be null; BenutzerID may be null
        /// here, which makes CallAnyPlugin return false.
        /// </summary>
        public DBAdminToolsCallParameters(IInitInfo InitInfo, string ConfigID, string BenutzerDb, string DatenDb, int? BenutzerID, byte[] ComputerID, byte[] CompanyID)
        {
            this.mainLic = InitInfo.MainLicense;
            this.InitInfo = InitInfo;
            this.ConfigID = ConfigID;
            this.BenutzerDb = BenutzerDb;
            this.DatenDb = DatenDb;
            this.BenutzerID = BenutzerID;
            this.ComputerID = ComputerID;
            this.CompanyID = CompanyID;
        }
        /// <summary>
        /// Takes the licence directly and leaves InitInfo null.
        /// </summary>
        public DBAdminToolsCallParameters(MainLicense mainLic, string ConfigurationID, string BenutzerDB, string DatenDBName, int BenutzerID, byte[] ComputerID, byte[] CompanyID)
        {
            this.mainLic = mainLic;
            this.ConfigID = ConfigurationID;
            this.BenutzerDb = BenutzerDB;
            this.DatenDb = DatenDBName;
            this.BenutzerID = BenutzerID;
            this.ComputerID = ComputerID;
            this.CompanyID = CompanyID;
        }

        public ReadOnlyCollection<string> Parameters { get; private set; }
        public MainLicense mainLic { get; private set; }
        public IInitInfo InitInfo { get; private set; }
        public string ConfigID { get; private set; }
        public string BenutzerDb { get; private set; }
        public string DatenDb { get; private set; }
        public int? BenutzerID { get; private set; }
        public byte[] ComputerID { get; private set; }
        public byte[] CompanyID { get; private set; }
    }

    #region Communication

    /// <summary>
    /// Records the most recent message sent through the callback channel, plus a flag showing that
    /// one arrived. Readers check IsSet before Value, because Value alone cannot tell an unsent
    /// message from a sent default.
    /// </summary>
    internal class FirstStartCallbackMessages<Type> : CallbackMessages<Type>, ICallbackMessages<Type>
	{
		protected event CallbackMessageHandler<Type> ExtraHandler;
	    private Type value;
	    private bool isset;

	    public FirstStartCallbackMessages(object Owner)
			: base(Owner, null)
		{
			// The base class calls CallbackHandler for each incoming message, so Value and IsSet
			// reflect the last message that was received.
			SetHandler(CallbackHandler);
		}

		private void CallbackHandler(CallbackMessages<Type> sender, Type Message)
		{
			try
			{
				// Extra handlers run before the value is stored; if one throws, the earlier value
				// is cleared as well and the exception reaches the sender.
				if (ExtraHandler != null)
					ExtraHandler(sender, Message);
				this.value = Message;
				this.isset = true;
			}
			catch
			{
				this.isset = false;
				this.value = default(Type);
				throw;
			}
		}

		public Type Value
		{
			get { return this.value; }
		}

		public bool IsSet
		{
			get { return this.isset; }
		}
	}

	/// <summary>
	/// Carries the channel, itself an integer callback, through which the first-start dialog
	/// requests licence details.
	/// </summary>
	internal sealed class FirstStartLicenseDetailsRequestMessages : FirstStartCallbackMessages<ICallbackMessages<int>>
	{
		public FirstStartLicenseDetailsRequestMessages(object Owner)
			: base(Owner)
		{
		}
	}

	/// <summary>
	/// Receives what the licence dialog sends back. Only bytes that form a licence (a serialized
	/// MainLicense) count as licence; anything else, such as a bare key, leaves LicenseBytes null.
	/// </summary>
	internal sealed class FirstStartLicenseCallbackMessages : FirstStartCallbackMessages<byte[]>
	{
		/// <summary>
		/// DetailsRequest is the channel on which the dialog asks for licence details; it is
		/// passed to the dialog separately and needs nothing from this receiver.
		/// </summary>
		public FirstStartLicenseCallbackMessages(object Owner, FirstStartLicenseDetailsRequestMessages DetailsRequest)
			: base(Owner)
		{
		}

		/// <summary>The licence bytes received, or null when no licence was sent.</summary>
		public byte[] LicenseBytes
		{
			get
			{
				// An empty array counts as no licence, just like null.
				byte[] received = this.Value;
				if (received == null || received.Length == 0)
					return null;
				try
				{
					// The bytes are deserialized on every read. The original array is returned
					// unchanged, and any deserialization error reads as null.
					return Memento.Memento.Deserializer.FromBuffer(received) is MainLicense ? received : null;
				}
				catch
				{
					return null;
				}
			}
		}

		public byte[] GetLicenseInfoBytes()
		{
			return this.LicenseBytes;
		}

	}
    #endregion
}
