/*
 * Drives the wizards that create and edit a client (Mandant) and the license checks behind them.
 * CreateNewMandant runs the wizard, creates a share and the data database by one of several
 * takeover routes, binds the client license and registers the client in the user database. Every
 * step records its reversal in an UndoActions list, which is rolled back on error and cleared on
 * success. EnsureMandantLicense and GetSpecialAllowance limit how often a database may switch
 * client licenses, with a forced wait as the way around that limit. EditMandant applies the edit
 * dialog's choices to the client row, and when a client goes offline it reactivates another client
 * on the same license.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.Linq;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;

using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Logon;
using static IxvoTia.OfficeKit.Logon.PrincipalAccess.LicenseManagement;

using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Security;

using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;

using IxvoTia.WinOfficePro5.DataBase.Facades;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu {
	/// <summary>
	/// Static class with collection of methods that support the MandantenNeu-Wizard.
	/// </summary>
	internal static class MandantFacade {
		
		/// <summary>
		/// Outcome of EditMandant: negative values are failures, 0 means the dialog was not
		/// confirmed, and positive values are successes that tell the caller whether the row was
		/// modified.
		/// </summary>
		internal enum EditMandantResult {
			None = 0,
			ErrorNoValidRow = -1,
			ErrorInvalidDataSource = -2,
			ErrorWithLicenseActivation = -3,
			/// <summary>Die Verbindung zur Datenbank des Mandanten ließ sich nicht herstellen.</summary>
			ErrorWithTestConnection = -4,
			/// <summary>Die Marke für die erfolgreiche Anlage ließ sich nicht schreiben.</summary>
			ErrorFaillingCreateSuccessMarker = -5,
			SuccessWithDataChanges = 1,
			SuccessWithoutChanges = 2
		}

		/// <summary>
		/// Outcome of CreateNewMandant: negative values are failures, 1 means the user cancelled
		/// the wizard, and 2 means the client was fully created and registered.
		/// </summary>
		internal enum NewMandantResult {
			None = 0,
			WizardAborted = 1,
			Success = 2,
			ErrorUnknown = -1,
			ErrorNoMandantShare = -2,
			ErrorFailedBackupRestore = -3
		}

		/// <summary>
		/// Set from the binding source's row count when creation starts and raised by one only on
		/// success, so it reflects the count including the new client.
		/// </summary>
		public static int MandantCount { get; internal set; }

		/// <summary>
		/// Local folder for a client's data, e.g. "D:\Daten" and "Muster" give
		/// "D:\Daten\OF_Muster_Daten"; the share name from GetShareNameFromMandant matches the last
		/// path segment.
		/// </summary>
		internal static string GetShareFromDbPath(string DbVerzeichnis, string MandantName) {
			return System.IO.Path.Combine(DbVerzeichnis, string.Format("OF_{0}_Daten", MandantName));
		}

		internal static string GetShareNameFromMandant(string MandantName) {
			return string.Format("OF_{0}_Daten", MandantName);
		}

		/// <summary>
		/// Returns WizardAborted without side effects if the wizard is not confirmed. Exceptions
		/// are logged, shown in a message box and reported as ErrorUnknown, so callers only ever
		/// see a result value.
		/// </summary>
		public static NewMandantResult CreateNewMandant(PluginColorStyle PCS, MainLicense license, bool IsEinzelPlatz, String existingMandantNames,
		OKBindingSource ResultDataSource, string BenutzerDbServer, int AdminID, byte[] CompanyKey, out ResultInfo ResultInfo) {
			MandantCount = ResultDataSource.Count;
			ResultInfo = null;
			try {
				var GlobalSettingsCollection = new List<KeyValuePair<GlobalSetting, object>>();
				var wizard = new MandantNeuWizard(license, PCS, BenutzerDbServer);
				var result = wizard.ShowDialog();
				if (result == KitDialogResult.OK) {
					var fb = new IxvoTia.OfficeKit.Helpers.OperationFeedbackForm(
						"Initiale Datenbankeinrichtung", TimeSpan.Zero);
					// Collects the reversal of each creation step; the finally block replays
					// whatever is still recorded, so any return other than Success rolls back the
					// share and database.
					var undoActions = new UndoActions();
					try {
						var result1 = new DbNeuFacade.Session();
						var info = wizard.Result;
						fb.SendMessage("Freigabe für Mandant erzeugen...", KitMessageType.Info);
						// In single-user setups or on a LocalDb server the plain local folder is
						// used; only multi-user setups on a full server get a network share, whose
						// path replaces the folder.
						var MandantShare = GetShareFromDbPath(info.MandantVerzeichnis, info.MandantenName);
						if (!IsEinzelPlatz && !OfficeKit.DataBase.Maintenance.MSSqlServer.IsLocalDb(info.Server2Use)) {
							MandantShare = UserRequestHandlers.CreateMandantShare<DbDataRights, MandantShareRights>(
								true, MandantShare, GetShareNameFromMandant(info.MandantenName), undoActions);
						}
						// Path.Combine with a non-empty folder name never yields an empty string,
						// so only a failed share creation can reach the error branch.
						if (!string.IsNullOrEmpty(MandantShare))
							fb.SendMessage("Freigabe für Mandant erzeugt: " + MandantShare, KitMessageType.Ok);
						else {
							fb.SendMessage("Freigabe für Mandant konnte nicht erzeugt werden!", 
								KitMessageType.Error);
							return NewMandantResult.ErrorNoMandantShare;
						}

						// Each takeover route first validates the server and fails with
						// ArgumentException; that exception runs the undo and logging in the inner
						// catch, then becomes ErrorUnknown in the outer catch.
						switch (info.UebernameTyp) {
							case UebernameTyp.Wo4x:
								// Declared inside the first case but in scope for the whole switch
								// block; each case assigns it through the out parameter before
								// use.
								OfficeKit.DataBase.Maintenance.MSSqlServer.ServerType ServerType;
								if (!OfficeKit.DataBase.Maintenance.MSSqlServer.IsServerValid(info.Server2Use, out ServerType)) {
									throw new ArgumentException("ServerName " + info.Server2Use + " ist kein gültiger Server!");
								}
								OperationThread.PerformOperationWait(
								new Action<IOperationFeedback>((IOperationFeedback fb1) => DbNeuFacade.CreateDatenDbAndMigrateOldData(result1, fb1,
								GlobalSettingsCollection, info.MandantVerzeichnis, MandantShare, info.MandantenName,
								info.Server2Use, ServerType, info.UebernahmeQuelle, true, undoActions, null, info.ImportIniPath)), 
								fb);
								break;
							// Same migration call as the previous case, differing only in the
							// boolean passed after the takeover source.
							case UebernameTyp.Wo5x:
								if (!OfficeKit.DataBase.Maintenance.MSSqlServer.IsServerValid(info.Server2Use, out ServerType)) {
									throw new ArgumentException("ServerName " + info.Server2Use + " ist kein gültiger Server!");
								}
								OperationThread.PerformOperationWait(
								new Action<IOperationFeedback>((IOperationFeedback fb1) => DbNeuFacade.CreateDatenDbAndMigrateOldData(result1, fb1,
								GlobalSettingsCollection, info.MandantVerzeichnis, MandantShare, info.MandantenName,
								info.Server2Use, ServerType, info.UebernahmeQuelle, false, undoActions, null, info.ImportIniPath)), 
								fb);
								break;
							case UebernameTyp.DUS: 
							case UebernameTyp.DUS_FullBackup: 
								if (!OfficeKit.DataBase.Maintenance.MSSqlServer.IsServerValid(info.Server2Use, out ServerType)) {
									throw new ArgumentException("ServerName " + info.Server2Use + " ist kein gültiger Server!");
								}
								bool retval = false;
								// The lambda runs through OperationThread, so its result is
								// carried out through the captured retval; a false restore returns
								// an error and lets the finally block undo the share.
								OperationThread.PerformOperationWait_KeepFeedback(
								new Action<IOperationFeedback>((IOperationFeedback fb1) => {
									retval = DbNeuFacade.CreateDatenDbFromFullBackup(result1, fb1,
									GlobalSettingsCollection, info.UebernahmeQuelle, info.UeberameArchivKey,
									info.MandantenName, info.MandantVerzeichnis, MandantShare, info.Server2Use,
									ServerType, IsEinzelPlatz, undoActions, null);
								}), fb);
								if (!retval)
									return NewMandantResult.ErrorFailedBackupRestore;
								break;
							case UebernameTyp.None:
							default:
								if (!OfficeKit.DataBase.Maintenance.MSSqlServer.IsServerValid(info.Server2Use, out ServerType)) {
									throw new ArgumentException("ServerName " + info.Server2Use + " ist kein gültiger Server!");
								}
								OperationThread.PerformOperationWait_KeepFeedback(
								new Action<IOperationFeedback>((IOperationFeedback fb1) => DbNeuFacade.CreateDatenDb(result1, fb1, GlobalSettingsCollection,
								info.MandantenName, info.MandantVerzeichnis, MandantShare,
								info.Server2Use, ServerType, undoActions, null)), 
								fb);
								break;
						}
						// Filled before licensing and registration, so it can be non-null even
						// when an error result follows; callers should check the return value
						// first.
						ResultInfo = new ResultInfo(info.MandantenName, MandantShare, info.MainLicense, info.MainLicenseBlob);
						// True when no client license GUID was chosen or the GUID was bound to the
						// new database; false makes registration fall back to the database's own
						// unique id.
						bool SetLicenseID = EnsureMandantLicense(result1, info);
						var storedToAdmin = StoreNewMandantAccess(
							ResultDataSource, result1, info, SetLicenseID, AdminID, CompanyKey, undoActions);
						// Settings are only written after the client is registered in the user
						// database; the list already holds what the database creation calls added
						// to it.
						if (storedToAdmin) {	//	bei falsch konfigurierten Datenbankserven muss das bereits im Wizard gefangen werden!
							var settingsFile = System.IO.Path.Combine(MandantShare, "DbInit/Settings.init");
							// Both modes check offline state every 60 minutes; single-user
							// disables the check and settings refresh, multi-user enables both.
							GlobalSettingsCollection.AddRange(IsEinzelPlatz ? new[] { //	Config für einzelplatz
								new KeyValuePair<GlobalSetting, object>(GlobalSetting.SettingsRefreshMode, SettingsRefreshMode.None),
								new KeyValuePair<GlobalSetting, object>(GlobalSetting.OfflineCheckIntervalMinutes, 60),
								new KeyValuePair<GlobalSetting, object>(GlobalSetting.OfflineCheckEnabled, false)}
							: new[] { //	Config für mehrplatz
								new KeyValuePair<GlobalSetting, object>(GlobalSetting.SettingsRefreshMode, SettingsRefreshMode.OnceIntervalMinutes),
								new KeyValuePair<GlobalSetting, object>(GlobalSetting.OfflineCheckIntervalMinutes, 60),
								new KeyValuePair<GlobalSetting, object>(GlobalSetting.OfflineCheckEnabled, true) });

							SettingsManager.StoreSettings2File<OFAdmin>(GlobalSettingsCollection.ToArray(), settingsFile);

							// Clearing and nulling the undo list commits the creation, so the
							// finally block has nothing left to reverse.
							++MandantCount;
							undoActions.Clear();
							undoActions = null;
							return NewMandantResult.Success;
						}
						return NewMandantResult.ErrorUnknown;
					} catch (Exception fromEx) {
						// Combines the feedback log with the exception and, if rollback itself
						// fails, that failure; the undo error is also attached to the exception
						// data so the outer catch can warn the user.
						string logMessage = fb.GetMessageLog();
						logMessage += Environment.NewLine + "============ Aborted by Exception ===========" + Environment.NewLine 
							+ ErrorHandler.GetDebugInfo(fromEx);
						try {
							if (undoActions != null) {
								undoActions.UndoAll();
							}
						} catch (Exception ex1) {
							logMessage += Environment.NewLine + "============ Undo Failed ===========" + Environment.NewLine 
								+ ErrorHandler.GetDebugInfo(ex1);
							fromEx.Data.Add("Undo-Error", "Das Rückgängig machen der Benutzerdatenbank-Erzeugung ist fehlgeschlagen:" +
								Environment.NewLine + ex1.Message);
							fromEx.Data.Add("Undo-Error-Full", ErrorHandler.GetDebugInfo(ex1));
						}
						ErrorHandler.WriteMessageFileToLog("MandantNeu.err", logMessage, ErrorHandler.LogLevel.Error);
						// Rethrows to the outer catch, which turns the exception into a message
						// box and ErrorUnknown.
						throw;
					} finally {
						// Reached after every return as well; non-success returns made after the
						// try block's steps have recorded undo actions roll them back here.
						if (undoActions != null && undoActions.Count > 0) {
							undoActions.UndoAll();
						}
						fb.Finished();
					}
				} else {
					return NewMandantResult.WizardAborted;
				}
			} catch (Exception ex) {
				// When the failure comes from a reflected call inside an operation thread, the
				// message two exceptions deep is shown, since the outer two only wrap it.
				string message = ex is OperationThreadException && ex.InnerException is System.Reflection.TargetInvocationException
					? ex.InnerException.InnerException.Message : ex.Message;
				if (ex.Data.Contains("Undo-Error")) {
					message += Environment.NewLine + Environment.NewLine
						+ "Teile der fehlgeschlagenen Mandanteneinrichtung konnten nicht rückgängig gemacht werden.";
				}
				System.Windows.Forms.MessageBox.Show(message, "Mandant anlegen");
				return NewMandantResult.ErrorUnknown;
			}
		}

		/// <summary>
		/// Without a client license GUID there is nothing to bind and the result is true. With a
		/// GUID but no connection string or database type it is false.
		/// </summary>
		private static bool EnsureMandantLicense(DbNeuFacade.Session result, IMandantNeuWizardResult info) {

			if (info.MandantLizenzGUID != null) {
				if (string.IsNullOrEmpty(result.DatenDbConString) || result.DatenDbType == null)
					return false;
				using (var dbHelper = DbAccessHelpers.New("EnsureMandantLicense", result.DatenDbConString, result.DatenDbType.Value)) {
					// Allows as many recent license changes as the main license has clients,
					// counted over the last 180 days.
					return EnsureMandantLicense(dbHelper, info.MandantLizenzGUID.Value, info.MandantLizenzName, info.MainLicense.Clients.Count,
					TimeSpan.FromDays(180), info.MainLicense);
				}
			} else
				return true;
		}

		/// <summary>
		/// Binds MandantLicenseGuid to a database by appending a row to TMandantInfo. It returns
		/// true at once when the newest row already carries that GUID, and false when the change
		/// limit is exceeded without special allowance or the user declines a retry.
		/// </summary>
		internal static bool EnsureMandantLicense(IDbAccessHelpers Db, Guid MandantLicenseGuid, string MandantName, 
		int MaxAlowedLicenseGuidsPerDb, TimeSpan MandantChangesRelevantPhase, MainLicense MainLicense) {
			// Each retry refills the table from the database, so a row added by another writer in
			// the meantime is seen.
			do {
				DataTable guidTable = new DataTable("TMandantInfo");
				string sql = "SELECT [MandantInfoID],[ZeitStempel],[MandantName],[UniqueDbId] FROM [TMandantInfo]";
				sql += " ORDER BY [MandantInfoID] DESC";
				Db.FillTable(guidTable, sql);
				var rows = guidTable.Select();
				// Only the newest row (highest MandantInfoID) counts as the current binding; an
				// older row with the same GUID still leads to a new row.
				if (rows.Length == 0 || !(rows[0]["UniqueDbId"] is byte[]) ||
					!CryptingHelpers.ByteArraysEqual(((byte[])rows[0]["UniqueDbId"]), MandantLicenseGuid.ToByteArray())) {

					var rowsdata = rows.Select((row, index) => new { row, index, 
						bytes = row["UniqueDbId"] as byte[], timestamp = (DateTime)row["ZeitStempel"] });
					var now = DbAccessHelpers.Db_Now_Short;
					// Counts rows with a 16-byte id younger than the relevant phase, including
					// repeats of one GUID. E.g. with 3 clients, 4 such rows exceed the limit and
					// need the forced wait, while 3 do not.
					if (rowsdata.Where((a) => a.bytes != null && a.bytes.Length == 16).Where((a) => now.Subtract(a.timestamp) < MandantChangesRelevantPhase).Count() > MaxAlowedLicenseGuidsPerDb
						&& !GetSpecialAllowance(SpecialAllowanceType.MandantLicenseChange, MainLicense))
						return false;
					//	Hier Sicherheitsbelobigung, wenn mehr als MaxAlowedLicenseGuidsPerDb GUIDs in den letzten MandantChangesRelevantPhase verwendet wurden,
					//	keine zwingende Bedingung, sondern ein Verwaltungsgebot für den Administratoren
					DataRow newRow = guidTable.NewRow();
					newRow["UniqueDbId"] = MandantLicenseGuid.ToByteArray();
					newRow["MandantName"] = MandantName;
					newRow["ZeitStempel"] = now;
					// Cleared by the row-updated callback when the update reports errors; any
					// other status keeps it true.
					bool Success = true;
					guidTable.Rows.Add(newRow);
					Db.UpdateDataTable(guidTable, sql,
						(object s, DbAccessHelpers.KITRowUpdatedEventArgs args) => {
							if (args.EventArgs.Status == System.Data.UpdateStatus.ErrorsOccurred)
								Success = false;
						});
					if (Success)
						return Success;
				} else {
					return true;
				}
			}
			// A failed update asks the user; Yes repeats the whole read-check-insert cycle, No
			// ends with false.
			while (System.Windows.Forms.MessageBox.Show("Das Zuordnen der Mandantenlizenz ist fehlgeschlagen. Erneut versuchen?",
				"Mandanten-Lizenz", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) 
				== System.Windows.Forms.DialogResult.Yes);
			return false;
		}

		/// <summary>
		/// Declared as flags, but DataPathUnusedByExistingMandant returns exactly one value at a
		/// time.
		/// </summary>
		[Flags]
		internal enum PathCheckResult {
			None = 0,
			Error = 1,
			PathExists = 2,
			FileExists = 4
		}

		/// <summary>
		/// A relative path is an Error and an absent directory is None. An existing directory gives
		/// FileExists when the client's data database file is already there and PathExists
		/// otherwise. Only Error and FileExists set a message.
		/// </summary>
		internal static PathCheckResult DataPathUnusedByExistingMandant(string path, string mandantName, out string message) {
			message = null;
			if (!System.IO.Path.IsPathRooted(path)) {
				message = "Verzeichnispfad darf nicht relativ sein.";
				return PathCheckResult.Error;
			}
			// The directory test goes through the generic Directory helper, while the file test
			// below uses System.IO.File directly.
			if (Directory<Admin>.Exists(path)) {
				if (System.IO.File.Exists(OfficeKit.DataBase.Maintenance.MSSqlServer.CreateFullDatenDbFileName(path, mandantName))) {
					message = "Im gewählten Verzeichnis existiert bereits eine Datenbank-Datei für den gegebenen Mandantennamen.";
					return PathCheckResult.FileExists;
				} else {
					return PathCheckResult.PathExists;
				}
			}
			else {
				return PathCheckResult.None;
			}
		}

		/// <summary>
		/// Default data folder under the application data path for the database section, e.g.
		/// "Muster" gives a folder named "OF-Mandant_Muster".
		/// </summary>
		internal static string GetStandardDataPath(string mandantenName) {
			return System.IO.Path.Combine(OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionDB), string.Format("OF-Mandant_{0}", mandantenName));
		}

		/// <summary>
		/// Immutable carrier for what the wizard or edit dialog produced; a non-blank license blob
		/// signals that a new main license must be stored.
		/// </summary>
		public sealed class ResultInfo {
			public ResultInfo(string MandantName, string MandantShare, MainLicense MainLicense, string MainLicenseBlob) {
				this.MainLicense = MainLicense;
				this.MainLicenseBlob = MainLicenseBlob;
				this.MandantName = MandantName;
				this.MandantShare = MandantShare;
			}

			public MainLicense MainLicense { get; private set; }
			public string MainLicenseBlob { get; private set; }
			public string MandantName { get; private set; }
			public bool HasNewLicense { get { return !string.IsNullOrWhiteSpace(MainLicenseBlob); } }
			public string MandantShare { get; private set; }
		}

		/// <summary>
		/// The wait is 20 minutes for a license change, 30 for an activation and 10 for attaching
		/// an existing database. Unknown types are refused without any wait, and the 3600 default
		/// is never used.
		/// </summary>
		/// <summary>
		/// Hält die Wartezeit ein, während die Rückmeldung angezeigt wird; die Oberfläche bleibt
		/// dabei bedienbar. Ohne Rückmeldung wird nichts erlaubt.
		/// </summary>
		private static bool ShowWait(PrincipalAccess.LicenseManagement.ILizenceFeedback wait, int Seconds2Wait) {
			// After the null check the feedback object is not consulted again, so only elapsed
			// wall-clock time ends the wait.
			if (wait == null)
				return false;
			// Polls every 100 ms while pumping window messages; 1200 seconds means about 12,000
			// passes.
			var until = DateTime.Now.AddSeconds(Seconds2Wait);
			while (DateTime.Now < until) {
				System.Windows.Forms.Application.DoEvents();
				System.Threading.Thread.Sleep(100);
			}
			return true;
		}

		/// <summary>
		/// The message shows the wait as a TimeSpan, e.g. 1200 seconds prints as 00:20:00. The
		/// feedback instance is created through the local loader and disposed after the wait.
		/// </summary>
		private static bool GetSpecialAllowance(SpecialAllowanceType specialAllowanceType, MainLicense mainLicense) {
			var Seconds2Wait = 3600;
			string msg;
			switch (specialAllowanceType) {
				case SpecialAllowanceType.MandantLicenseChange:
					Seconds2Wait = 1200;
					msg = string.Format("Sie wollen eine Datenbank einer andern Mandantenlizenz zuordnen." +
							"{0}Dies sollte eigentlich nicht notwendig sein und widerspricht dem Lizensierungskonzept." +
							"{0}{0}Dennoch können Sie die gewünschte Aktion durchführen, indem Sie die Wartezeit von {1} abwarten, die Missbrauch verhindern soll." +
							"{0}{0}Alternativ können Sie ihre Mandanten in unserem Shop verwalten und anschließend ihre Lizenz aktualisieren."
						, Environment.NewLine, TimeSpan.FromSeconds(Seconds2Wait));
					break;
				case SpecialAllowanceType.MandantActivation:
					Seconds2Wait = 1800;
					msg = string.Format("Sie wollen eine Datenbank, die augenblicklich nur Lesezugriff hat für Vollzugriff aktivieren." +
							"{0}Dies sollte eigentlich nicht notwendig sein und widerspricht unter Umständen dem Lizensierungskonzept." +
							"{0}{0}Dennoch können Sie die gewünschte Aktion durchführen, indem Sie die Wartezeit von {1} abwarten, die Missbrauch verhindern soll." +
							"{0}{0}Alternativ können Sie für ihren zu aktivierenden Mandanten eine weitere Lizenz im Shop erwerben. So muss kein anderer Mandant deaktiviert werden."
						, Environment.NewLine, TimeSpan.FromSeconds(Seconds2Wait));
					break;
				case SpecialAllowanceType.AttachExistingDataBase:
					Seconds2Wait = 600;
					msg = string.Format("Sie wollen eine Datenbank, die schon auf einem Server existiert, anbinden." +
							"{0}Dies widerspricht unter Umständen dem Lizensierungskonzept." +
							"{0}{0}Dennoch können Sie die gewünschte Aktion durchführen, indem Sie die Wartezeit von {1} abwarten, die Missbrauch verhindern soll."
						, Environment.NewLine, TimeSpan.FromSeconds(Seconds2Wait));
					break;
				default:
					return false;
			}
			using (var wait = Loader.GetLocalLoader().CreatePluginInstance("#Internal.LizenceFeedback") as ILizenceFeedback) {
				wait.Init("Spezielle Erlaubnis", msg, false);
				return ShowWait(wait, Seconds2Wait);
			}
		}

		/// <summary>
		/// Registers the client with undo support. The license id is the client license GUID only
		/// when it was bound and a GUID exists; otherwise it is the data database's unique id,
		/// which is passed separately as well.
		/// </summary>
		private static bool StoreNewMandantAccess(OKBindingSource ResultDataSource, DbNeuFacade.Session result,
		IMandantNeuWizardResult info, bool SetLicenseID, int AdminID, byte[] CompanyKey, UndoActions UndoActions) {
			return BenutzerDbFacade.RegisterMandant(ResultDataSource, result.DatenDbType.Value, info.MandantenName, info.AnzeigeName,
				 SetLicenseID && info.MandantLizenzGUID != null ? info.MandantLizenzGUID.Value.ToByteArray() : result.DatenDbUniqueID, 
				 result.DatenDbUniqueID, result.DatenDbConString, CompanyKey, AdminID, false, UndoActions);
		}

		/// <summary>
		/// Works on the binding source's current row and changes it only in memory. Cancelling the
		/// dialog returns None, and a LicenseException is shown and mapped to
		/// ErrorWithLicenseActivation.
		/// </summary>
		internal static EditMandantResult EditMandant(MainLicense license, String ExistingMandants, OKBindingSource ResultDataSource,
		string BenutzerDbServer, int AuthID, byte[] CompanyKey, out ResultInfo LicenseInfo, PluginColorStyle PCS) {
			LicenseInfo = null;

			var current = ResultDataSource.Current;
			// The current item may be a DataRow or a DataRowView; anything else counts as no valid
			// row.
			DataRow MandantRow = current is DataRow ? (DataRow)current : current is DataRowView ? ((DataRowView)current).Row : null;

			if (MandantRow == null) {
				return EditMandantResult.ErrorNoValidRow;
			}

			DataTable MandantTable;

			if (!BenutzerDbFacade.GetDataTables(ResultDataSource, out MandantTable)) {
				return EditMandantResult.ErrorInvalidDataSource;
			}

			var Info = BenutzerDbFacade.GetInfoFor(MandantRow, AuthID, CompanyKey);
			var DisabledCol = DataColumnParser.FindColumn("Disabled", MandantRow.Table);
			var tmpDisabled = MandantRow[DisabledCol];
			// A DateTime in the Disabled column marks the client as offline since that moment;
			// DBNull or any other value means active.
			DateTime? Disabled = tmpDisabled is DateTime ? (DateTime?)tmpDisabled : null;

			bool LocalLicenseValid;
			var OfflineChanged = BenutzerDbFacade.IsActiveMandant(MandantRow, out LocalLicenseValid, Info.LicenseID, true);

			using (var dlg = new MandantEdit(license, Info, Disabled, OfflineChanged, PCS)) {
				var dlgRes = dlg.ShowDialog();
				switch (dlgRes) {
					case System.Windows.Forms.DialogResult.OK:
						try {
							bool DataChanged = false;
							// A new license blob only sets LicenseInfo; on its own it does not
							// make the result SuccessWithDataChanges.
							if (dlg.LizenzBlob != null) { // license has changed
								LicenseInfo = new ResultInfo(Info.Name, Info.SharedFolder, dlg.Lizenz, dlg.LizenzBlob);
							}
							if (dlg.SwitchOffline) {
								// Toggles the state: an offline client gets DBNull (back online),
								// an active one gets the current database time (offline).
								MandantRow[DisabledCol] = Disabled.HasValue ? (object)DBNull.Value : (object)DbAccessHelpers.Db_Now_Short;
							}
							// Activation can be scheduled for later; a future time is shown to the
							// user but still counts as a change.
							if (dlg.SelectedLicense != null) { //license id changed
								var activateAt = BenutzerDbFacade.SetMandantLicenseAndActivate(MandantRow, dlg.SelectedLicense.Value, license);
								if (activateAt != null && activateAt.Value > DateTime.Now) { //	mandant activation delayed
									System.Windows.Forms.MessageBox.Show(string.Format("Ihr geänderter Mandant ist ab {1} zur Bearbeitung verfügbar." +
											"{0}{0}Bitte entschuldigen Sie diese Verzögerung. Sie sollte in einem" +
											"{0}korrekt konfigurierten und lizensierten System nur sehr selten notwendig sein.", Environment.NewLine, activateAt),
										"Lizenzänderung mit Verzögerung", System.Windows.Forms.MessageBoxButtons.OK,
										System.Windows.Forms.MessageBoxIcon.Information);
								}
								DataChanged = true;
							}
							if (dlg.MandantDisplayName != null && dlg.MandantDisplayName != Info.AnzeigeName) {
								BenutzerDbFacade.SetMandantDisplayName(MandantRow, dlg.MandantDisplayName);
								DataChanged = true;
							}
							// Re-applies the same toggle as above, then handles licensing for the
							// direction of the switch.
							if (dlg.SwitchOffline) {
								MandantRow[DisabledCol] = Disabled.HasValue ? (object)DBNull.Value : (object)DbAccessHelpers.Db_Now_Short;
								// Coming back online reuses the existing license id when no other
								// license was picked, preferring a newly entered main license over
								// the current one.
								if (Disabled.HasValue) {
									if (LocalLicenseValid && OfflineChanged) {
										if (dlg.SelectedLicense == null) {
											var activateAt = BenutzerDbFacade.SetMandantActivate(MandantRow, Info.LicenseID.Value,
												LicenseInfo == null ? license : LicenseInfo.MainLicense);

											if (activateAt > DateTime.Now) { //	mandant activation delayed
												System.Windows.Forms.MessageBox.Show(string.Format("Ihr geänderter Mandant ist ab {1} zur Bearbeitung verfügbar." +
														"{0}{0}Bitte entschuldigen Sie diese Verzögerung. Sie sollte in einem" +
														"{0}korrekt konfigurierten und lizensierten System nur sehr selten notwendig sein.", Environment.NewLine, activateAt),
													"Datenbank-Aktivierung mit Verzögerung", System.Windows.Forms.MessageBoxButtons.OK,
													System.Windows.Forms.MessageBoxIcon.Information);
											}
										}
									}
								} else {
									// Going offline frees the license. Of the other online rows
									// with the same license GUID, the one with the latest
									// activation time is reactivated, and the user is told if that
									// is delayed.
									if (OfflineChanged) {//	disable database => check state of all others
										if (Info.LicenseID != null) {
											var LicGuid = Info.LicenseID.Value;

											var dataRow = MandantRow.Table.Rows.Cast<DataRow>().Where((r) => r != MandantRow)
												.Select((r) => new { row = r, ts = BenutzerDbFacade.GetMandantLicenseLastActivate(r),
													lic=BenutzerDbFacade.GetMandantLicense(r), offline=BenutzerDbFacade.IsOffline(r) })
												.Where((i) => !i.offline && i.lic != null && i.lic.Value == LicGuid)
												.OrderByDescending((i) => i.ts).Select((i) => i.row)
												.FirstOrDefault();
											if (dataRow != null) {
												var activateAt = BenutzerDbFacade.SetMandantActivate(dataRow, LicGuid,
														LicenseInfo == null ? license : LicenseInfo.MainLicense);
												if (activateAt > DateTime.Now) { //	mandant activation delayed
													System.Windows.Forms.MessageBox.Show(string.Format("Durch den Vorgang wird der Mandant '{2}' aktiviert." +
														"{0}{0}Dieser Mandant ist ab {1} zur Bearbeitung verfügbar." +
														"{0}{0}Bitte entschuldigen Sie diese Verzögerung. Sie sollte in einem" +
														"{0}korrekt konfigurierten und lizensierten System nur sehr selten notwendig sein.", Environment.NewLine, activateAt,
														dataRow[DataColumnParser.FindColumn("Name", dataRow.Table)]),
														"Datenbank-Aktivierung mit Verzögerung", System.Windows.Forms.MessageBoxButtons.OK,
														System.Windows.Forms.MessageBoxIcon.Information);
												}
											}
										}
									}
								}

								// A confirmed offline switch always reports changed data, whatever
								// the licensing branches did.
								DataChanged = true;
							}
							return DataChanged ? EditMandantResult.SuccessWithDataChanges : EditMandantResult.SuccessWithoutChanges;
						} catch (LicenseException licex) {
							// Row values written before the exception are not reverted here; only
							// the result signals failure.
							System.Windows.Forms.MessageBox.Show(string.Format("Das zuordnen und aktivieren einer Lizenz ist beim Mandanten fehlgeschlagen:" +
								"{0}{1}", Environment.NewLine, licex.Message),
								"Lizenzänderung fehlgeschlagen!", System.Windows.Forms.MessageBoxButtons.OK,
								System.Windows.Forms.MessageBoxIcon.Error);
							return EditMandantResult.ErrorWithLicenseActivation;
						}
					// Any dialog result other than OK leaves the row untouched.
					default:
						return EditMandantResult.None;
				}
			}
		}
	}
}
