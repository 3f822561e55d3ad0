/*
 * Deletes a Mandant after the user picks a deletion type in a wizard. Open connections are checked
 * first. The chosen type then runs a chain of steps (deregister, remove share, detach, delete data
 * directory), and each step pushes undo actions into one shared list. If a step fails, that list
 * is replayed and any error from the rollback is logged. CleanServer uses the same share, detach
 * and directory steps to remove a leftover login database installation after checking its
 * registered mandants and users.
 */
using System;
using System.Windows.Forms;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Helpers;
using System.Linq;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.WinOfficePro5.DataBase.Wizards.MandantLoeschen;
using IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu;
using IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using System.Text;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using System.Data.SqlClient;
using System.Data;
using System.IO;

namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
	internal static class MandantLoeschenFacade
    {
		/// <summary>
		/// Löscht einen angegebenen Mandanten aus der Liste oder übergibt die zu entfernende Datenbank an den SQL Server zurück.
		/// </summary>
		/// <param name="MandantRow">Der zu löschende oder abzukappelnden Mandant inkl. der Spalte vom Typ DataRow.</param>
		/// <returns>Gibt an ob sie erfolgreich ausgeführt wurde (true) oder nicht (false).</returns>
		internal static bool MandantLoeschen(PluginColorStyle PCS, DataRow MandantRow, int AuthID, byte[] CompanyKey, IBackupBeforeDeleteInfos bbdInfos, Action<string> MandantCleanup=null)
        {
            // Resolves the row into an OFDataBaseInfo using the auth ID and company key, then
            // hands off to the info-based overload.
            var minf = BenutzerDbFacade.GetInfoFor(MandantRow, AuthID, CompanyKey);
            return MandantLoeschen(PCS, minf, bbdInfos, MandantCleanup);
        }

		/// <summary>
		/// Löscht einen angegebenen Mandanten aus der Liste oder übergibt die zu entfernende Datenbank an den SQL Server zurück.
		/// </summary>
		/// <param name="minf">Die Datenbankinformationen des zu löschenden oder abzukoppelnden Mandanten.</param>
		/// <returns>Gibt an ob sie erfolgreich ausgeführt wurde (true) oder nicht (false).</returns>
		internal static bool MandantLoeschen(PluginColorStyle PCS, OFDataBaseInfo minf, IBackupBeforeDeleteInfos bbdInfos, Action<string> MandantCleanup = null)
		{
			MandantLoeschenWizard dialog = new MandantLoeschenWizard(minf, bbdInfos, PCS);

			string message = null;
			// Only Finish or Successful continue; any other dialog result returns false and
			// nothing is changed.
			var dr = dialog.ShowDialog();
			if (dr == OfficeKit.Plugin.HandlingInterfaces.KitDialogResult.Finish || dr == OfficeKit.Plugin.HandlingInterfaces.KitDialogResult.Successful)
			{
				bool isOK = false;
				var res = dialog.Result;

				DeleteSession session = new DeleteSession(res);
				// The connection check runs before any undo list exists. If it fails, isOK stays
				// false and the check's message is shown below.
				if (CheckConnections2Db(session, out message))
				{
					UndoActions uar = new UndoActions();

					// The types build on each other: Remove runs Deregister first, and FullDelete
					// runs Remove first, so the undo actions of every completed step land in the
					// same list. None returns false without showing any message.
					switch (res.LoeschTyp)
					{
						case MandantLoeschenType.None:
							return false;
						case MandantLoeschenType.FullDelete:
							isOK = FullyDeleteMandant(session, uar, out message);
							break;
						case MandantLoeschenType.Remove:
							isOK = RemoveMandant(session, uar, out message);
							break;
						case MandantLoeschenType.Deregister:
							isOK = DeregisterMandant(session, uar, out message);
							break;
					}

					// On failure, the undo actions pushed by steps that already succeeded are
					// replayed. If the rollback itself throws, that is appended to the message and
					// written to MandantLöschen.err.
					if (!isOK)
					{
						try
						{
							uar.UndoAll();
						}
						catch (Exception oex)
						{
							message = message + Environment.NewLine + "Rückgängig machen von erfolgreichen Teilen der Löschung gescheitert!" + Environment.NewLine + oex.Message;
							ErrorHandler.WriteMessageFileToLog("MandantLöschen.err", message + Environment.NewLine + ErrorHandler.GetDebugInfo(oex));
						}
					}
				}
				// A failure with an empty or whitespace message shows no error box.
				if (!isOK && !string.IsNullOrWhiteSpace(message))
				{
					MessageBox.Show(message, "Fehler beim Löschen von " + session.Result.MandantInfo.AnzeigeName
						, MessageBoxButtons.OK
						, MessageBoxIcon.Error);
				}
				else if (isOK)
				{
					MessageBox.Show("Der Mandant " + res.MandantInfo.AnzeigeName + " wurde gelöscht!", "Löschen erfolgreich"
						, MessageBoxButtons.OK
						, MessageBoxIcon.Information);
					// The count is clamped at zero, so a deletion while the counter is already 0
					// leaves it at 0 instead of -1. The cleanup callback receives the internal
					// name, not the display name.
					MandantFacade.MandantCount = Math.Max(0, MandantFacade.MandantCount - 1);
					MandantCleanup?.Invoke(minf.Name);
				}
				return isOK;
			}
			return false;
		}

		/// <summary>
		/// Carries the wizard result that every deletion step reads its Mandant info from.
		/// </summary>
		private sealed class DeleteSession
		{
			public DeleteSession(IMandantLoeschenWizardResult result)
			{
				this.Result = result;
			}

			public IMandantLoeschenWizardResult Result { get; private set; }
		}

		/// <summary>
		/// Uses the stored share if there is one. For LocalDb, the share is derived from the data
		/// directory, or from the standard data path if no directory is set. Otherwise a UNC path
		/// on this machine is built; for example, Name "Muster" on machine PC1 gives
		/// \\PC1\OF_Muster_Daten.
		/// </summary>
		static string GetSharedFolderOrGuessIt(this OFDataBaseInfo mi)
		{
			if (!string.IsNullOrEmpty(mi.SharedFolder))
			{
				return mi.SharedFolder;
			}
			if (mi.ServerType == OfficeKit.DataBase.Maintenance.MSSqlServer.ServerType.SqlServerExpressLocalDb)
			{
				//Named ServerType implies that there is a default shared folder to be found.
				if (!String.IsNullOrEmpty(mi.DatenDirectory))
				{
					return MandantFacade.GetShareFromDbPath(mi.DatenDirectory, mi.Name);
				}
				return MandantFacade.GetShareFromDbPath(MandantFacade.GetStandardDataPath(mi.Name), mi.Name);
			}
			return string.Format(@"\\{1}\OF_{0}_Daten", mi.Name, Environment.MachineName);
		}

		/// <summary>
		/// Simple check for any resource blocking or not reachable db server
		/// -like the fail safe GetSharedFolderOrGuessIt would not help us if the datafile is really not available.
		/// </summary>
		static bool CheckConnections2Db(DeleteSession session, out string message)
		{
			message = null;
			var mi = session.Result.MandantInfo;
			var path = GetSharedFolderOrGuessIt(mi);
			// Connections are only checked when a shared folder is stored and at least one
			// database file is known. Otherwise the database counts as unreachable, and only
			// Deregister may proceed.
			if (!String.IsNullOrEmpty(mi.SharedFolder) && mi.DbDateien != null && mi.DbDateien.Length > 0)
			{
				var dt = MSSqlServer.GetConnections2Mandant(mi);
				var rows = dt.Select();
				// No connection rows means nothing blocks the deletion, so the user is not asked.
				if (rows.Length == 0)
				{
					return true;
				}
				StringBuilder sb = new StringBuilder("Die Datenbank ").Append(mi.AnzeigeName).AppendLine(" ist noch in Benutzung.")
					.AppendLine("Es bestehen noch folgende Verbindungen:").AppendLine();
				foreach (var row in rows)
				{
					string username = row["LoginName"].ToString();
					// Rows for the internal login OFUser are listed under the product name
					// instead.
					if(username.Trim().Equals("OFUser"))
					{
						username = "office freund";
					}
					sb.Append(row["NumberOfConnections"]).Append(" Verbindungen für ").AppendLine(username);
				}
				DialogResult res = DialogResult.Yes;
				// When the server name starts with the local machine name, connections are killed
				// without asking; for example, server "PC1\SQLEXPRESS" on machine PC1.
				if (!session.Result.MandantInfo.Server.StartsWith(Environment.MachineName))
				{
					res = MessageBox.Show(sb.ToString(), "Verbindungen trennen?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				}
				switch(res)
				{
					case DialogResult.Yes:
						MSSqlServer.KillConnections2Db(mi, out message);
						// A non-empty message from KillConnections2Db counts as failure.
						if(!String.IsNullOrEmpty(message))
						{
							return false;
						}
						break;
					default:
						// Declining the prompt returns the connection list as the error message.
						message = sb.ToString();
						return false;
				}
			}
			else
			{
				//no connection need to check, but we can't work with unavailable db anyway
				if (session.Result.LoeschTyp != MandantLoeschenType.Deregister)
				{
					message = "Die Datenbank ist nicht erreichbar. Einzig möglicher Löschvorgang ist: " + OfficeKit.Helpers.EnumProperties<MandantLoeschenType>.GetDisplay(MandantLoeschenType.Deregister);
					return false;
				}
			}
			return true;
		}

		private static bool DeregisterMandant(DeleteSession session, UndoActions UndoActions, out string message)
		{
			message = null;
			// The Mandant row is deregistered through BenutzerDbFacade, which receives the undo
			// list so it can push its own reversal.
			if (!BenutzerDbFacade.DeregisterMandant(session.Result.MandantInfo.MandantRow, UndoActions))
			{
				message = "Der Mandant konnte nicht deregistriert werden.";
				return false;
			}

			return true;
		}

		private static bool RemoveMandant(DeleteSession session, UndoActions UndoActions, out string message)
		{
			message = null;

			// Order matters: deregister, then remove the share, then detach. A failure at any step
			// leaves the earlier steps' undo actions in the list for the caller to replay.
			if (DeregisterMandant(session, UndoActions, out message))
			{
				if (RemoveShare(session.Result.MandantInfo.SharedFolder, UndoActions, out message))
				{
					if (!MSSqlServer.DetachDataBase(session.Result.MandantInfo, UndoActions))
					{
						message = "Abkoppeln der Datenbank vom Server ist fehlgeschlagen!";
						return false;
					}
					return true;
				}
			}
			return false;
		}

		private static bool FullyDeleteMandant(DeleteSession session, UndoActions UndoActions, out string message)
		{
			if (RemoveMandant(session, UndoActions, out message))
			{
				// The data directory is deleted last because that step cannot be reversed.
				if (RemoveDataDirectory(session.Result.MandantInfo.DatenDirectory, UndoActions, out message))
				{
					return true;
				}
			}
			return false;
		}

		private static bool RemoveShare(string Share, UndoActions UndoActions, out string message)
		{
			try
			{
				message = null;

				// A share path that no longer exists is treated as already removed.
				if(!Directory<AdminOrOFAdmin>.Exists(Share))
				{
					return true;
				}

				// The share's current info is looked up by name before deletion, so the undo
				// action can recreate it with the same local path.
				var li = NetworkHelpers.AdminEnumNetShares(null);
				var netName = Path.GetFileName(Share).ToLower();
				var info = li.Where(a => a.shi2_netname.ToLower().Equals(netName)).Cast<NetworkHelpers.SHARE_INFO_2?>().FirstOrDefault();
				var path = Share;
				// IsNetShare may rewrite path. The share is only deleted when it reports a share
				// and the resulting path equals Share, ignoring case; otherwise nothing is removed
				// and true is returned.
				if (NetworkHelpers.IsNetShare(ref path) && path.ToLower().Equals(Share.ToLower()))
				{
					// The share name is the text after the last backslash; for example,
					// \\PC1\OF_Muster_Daten gives OF_Muster_Daten.
					if (!NetworkHelpers.DeleteNetworkShare(Share.Substring(Share.LastIndexOf('\\') + 1)))
					{
						message = "Die Dateifreigabe konnte nicht entfernt werden: " + Share;
						return false;
					}
					else
					{
						if (info != null)
						{
							UndoActions.Push(() =>
							{
								UserRequestHandlers.CreateMandantShare<DbDataRights, MandantShareRights>(true, info.Value.shi2_path, Path.GetFileName(Share));
							});
						}
						else
						{
							// Without share info the share cannot be recreated, so its undo entry
							// throws, and the rollback reports this.
							UndoActions.Push(() => { throw new NotSupportedException("Die Dateifreigabe konnte nicht wieder hergestellt werden: " + Share); });
						}
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				// Any exception becomes the error message, and false is returned.
				message = "Fehler beim entfernen der Dateifreigabe: " + Share + Environment.NewLine + ex.Message;
			}
			return false;
		}

		private static bool RemoveDataDirectory(string DatenDirectory, UndoActions CollectUndoActions, out string message)
		{
			message = null;

			// A deleted directory cannot be restored, so the undo entry only throws, which makes a
			// later rollback report it.
			Action UndoAction = () => { throw new NotSupportedException(DatenDirectory + " und dessen Inhalte können nicht wieder hergestellt werden!"); };

			if (Directory<Admin>.Exists(DatenDirectory))
			{
				try
				{
					Directory<Admin>.Delete(DatenDirectory, true);
					// The undo entry is pushed only after a successful delete. A missing directory
					// counts as success and pushes nothing.
					CollectUndoActions.Push(UndoAction);
				}
				catch (Exception)
				{
					message = "Das Datenverzeichnis konnte nicht gelöscht werden: " + DatenDirectory;
					return false;
				}
			}
			return true;
		}

		internal static CleanServerResult CleanServer(QuickInstallInfo serverInfo)
		{
			var inf = BenutzerDbFacade.GetBenutzerDbInfo(serverInfo.Server2Use, serverInfo.DataBaseName);
			// Without the login database there is no list of mandants to clean up, so the user is
			// told to seek help and Error is returned.
			if (inf == null)
			{
				MessageBox.Show(String.Format("Hinweise auf eine Anmeldedatenbank und die zugehörige{0}Dateisystem Struktur wurden gefunden,{0}die Datenbank selbst scheint jedoch nicht zu existieren." +
							"{0}{0}Bitte überprüfen Sie diese evtl. nur inaktiv ist." +
							"{0}{0}  Server: {1}" +
							"{0}  Datenbank: {2}" +
							"{0}{0}Ohne die Anmeldedatenbank hat das System keine Information über {0}noch existierende Mandanten-Datenbanken und kann" +
							"{0}diese daher weder automatisch aufräumen{0}noch (ohne Backup) wieder zugänglich machen.{0}{0}" +
							"{0}Für Hilfe starten Sie bitte unser Gastmodul" +
							"{0}und wenden sich an unseren Support."
							, Environment.NewLine, serverInfo.Server2Use, serverInfo.DataBaseName),
							"Anmeldedatenbank nicht gefunden!",
							MessageBoxButtons.OK);
				return CleanServerResult.Error;
			}

			SqlCredential Credentials = null;
			// Credentials are only built when both user ID and password are set; otherwise null is
			// passed.
			if (serverInfo.UserID != null && serverInfo.Password != null)
			{
				Credentials = new SqlCredential(serverInfo.UserID, OfficeKit.DataBase.Maintenance.DbServerSelectionInfo.ToSecureString(serverInfo.Password));
			}

			BenutzerDbFacade.GetUserDbContentInfos(inf, out string Version, out UserIdentity[] Users, out var Mandanten, Credentials);
			var mdn = String.Join(", ", Mandanten.Select(a => a.DisplayName));
			var users = String.Join(", ", Users.Select(a => a.NickName));
			// Registered mandants block the cleanup: the user must first delete them through
			// Mandant management, and the result is Cancel.
			if (!string.IsNullOrEmpty(mdn))
			{
				MessageBox.Show(String.Format("In der gefundenen Datenbank sind folgende Mandanten registriert:{0}{1}" 
							+ "{0}{0}Bitte binden Sie sich erneut an die Datenbank an und löschen Sie in der Mandantenverwaltung zuerst die Mandanten."
							, Environment.NewLine, mdn),
							"Mandanten gefunden!", 
							MessageBoxButtons.OK);
				return CleanServerResult.Cancel;
			}
			else if(!string.IsNullOrEmpty(users) && Users != null && Users.Length > 1)
			{
				if(DialogResult.No == MessageBox.Show(String.Format("In der gefundenen Datenbank sind keine Mandanten, aber folgende Benutzer registriert:{0}{1}" 
							+ "{0}{0}Unter Umständen ist es besser, sich an diese Datenbank anzubinden, als sie zu löschen."
							+ "{0}Trotzdem löschen?"
							, Environment.NewLine, users),
							"Benutzer gefunden!", 
							MessageBoxButtons.YesNo))
				{
					return CleanServerResult.Cancel;
				}
			}
			else if(string.IsNullOrEmpty(users))
			{
				if(DialogResult.Cancel == MessageBox.Show(String.Format("Die gefundene Datenbank scheint nicht vollständig eingerichtet worden zu sein.{0}"
							+ "Wir entfernen die Datenbank jetzt."
							, Environment.NewLine, mdn),
							"Mandanten gefunden!", 
							MessageBoxButtons.OKCancel))
				{
					return CleanServerResult.Cancel;
				}
			}
			else
			{
				// The remaining case is exactly one registered user; No cancels.
				if(DialogResult.No == MessageBox.Show(String.Format("In der gefundenen Datenbank sind keine Mandanten, aber folgende Benutzer registriert:{0}{1}" 
							+ "{0}{0}Vermutlich wäre es auch möglich, sich an diese Datenbank anzubinden." 
							+ "{0}Trotzdem löschen?"
							, Environment.NewLine, users),
							"Benutzer gefunden!", 
							MessageBoxButtons.YesNo))
				{
					return CleanServerResult.Cancel;
				}
			}

			string message = null;
			UndoActions uar = new UndoActions();

			// Connections are only killed when some exist. Then the share, the database and the
			// data directory are removed in that order, each pushing onto the same undo list.
			if (OfficeKit.DataBase.Maintenance.MSSqlServer.GetConnections2Mandant(inf).Rows.Count == 0 || OfficeKit.DataBase.Maintenance.MSSqlServer.KillConnections2Db(inf, out message))
			{
				if (RemoveShare(inf.SharedFolder, uar, out message))
				{
					if (!OfficeKit.DataBase.Maintenance.MSSqlServer.DetachDataBase(inf, uar))
					{
						message = "Die Datenbank konnte nicht vom SqlServer entfernt werden.";
					}
					else if (RemoveDataDirectory(inf.DatenDirectory, uar, out message))
					{
						MessageBox.Show("Die alte Einrichtung wurde erfolgreich entfernt!", "Fertig", MessageBoxButtons.OK);
						return CleanServerResult.Success;
					}
				}
			}
			// Every failure path ends here: completed steps are rolled back, and rollback errors
			// are appended and logged as in MandantLoeschen.
			try
			{
				uar.UndoAll();
			}
			catch (Exception oex)
			{
				message = message + Environment.NewLine + "Rückgängig machen von erfolgreichen Teilen der Löschung gescheitert!" + Environment.NewLine + oex.Message;
				ErrorHandler.WriteMessageFileToLog("MandantLöschen.err", message + Environment.NewLine + ErrorHandler.GetDebugInfo(oex));
			}
			MessageBox.Show("Beim entfernen der Datenbank ist ein Problem aufgetreten: " + Environment.NewLine + message, "Fehler", MessageBoxButtons.OK);
			return CleanServerResult.Error;
		}

		/// <summary>
		/// Cancel means the user stopped the cleanup, Error means it failed or could not start, and
		/// Success means everything was removed.
		/// </summary>
		internal enum CleanServerResult
		{
			Cancel = 0,
			Error = 1,
			Success =2

		}


		/// <summary>
		/// Reads the version, users and mandants of the login database named in serverInfo, with
		/// the same credential rule as CleanServer.
		/// </summary>
		internal static void GetUserDbContentInfos(QuickInstallInfo serverInfo, out string Version, out UserIdentity[] Users, out MandantIdentity[] Mandanten)
		{
			var inf = BenutzerDbFacade.GetBenutzerDbInfo(serverInfo.Server2Use, serverInfo.DataBaseName);

			SqlCredential Credentials = null;
			if (serverInfo.UserID != null && serverInfo.Password != null)
			{
				Credentials = new SqlCredential(serverInfo.UserID, OfficeKit.DataBase.Maintenance.DbServerSelectionInfo.ToSecureString(serverInfo.Password));
			}
			BenutzerDbFacade.GetUserDbContentInfos(inf, out Version, out Users, out Mandanten, Credentials);
		}



	}

}
