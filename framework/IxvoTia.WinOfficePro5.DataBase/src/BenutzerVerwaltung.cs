/*
 * Part of the user and mandant administration form. It deletes users and mandants from their
 * grids, carries pending mandant row changes from a "Mandanten" refresh over into the following
 * "Authentifizierung" refresh, and sets up or removes the weekly automatic backup tasks in the
 * Windows task scheduler. The two refresh cases share state through HACK_MandantRefresh: the
 * "Mandanten" case must run first and store its set, and the "Authentifizierung" case then
 * consumes and clears it. Mandant deletion and backup setup both refuse to run unless the user
 * database server is the local machine.
 */
#region Imports

using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Framework.Shared.TaskScheduler;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Remoting;
using IxvoTia.OfficeKit.Remoting.Data;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.Wo5;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Tools;
using IxvoTia.WinOfficePro5;
using IxvoTia.WinOfficePro5.DataBase;
using IxvoTia.WinOfficePro5.DataBase.Facades;
using IxvoTia.WinOfficePro5.DataBase.Plugins;
using IxvoTia.WinOfficePro5.DataBase.Wizards.MandantLoeschen;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Smo.Agent;
using Microsoft.Win32;
using SimmoTech.Utils.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Sql;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Linq;

using System.Net.Mail;
using System.Security.Cryptography;

using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using Wo5 = IxvoTia.Wo5;
#endregion
namespace IxvoTia.WinOfficePro5.DataBase
{
	public sealed partial class BenutzerVerwaltung : Wo5MasterDetailFiltered
	{
		#region Member

		/// <summary>
		/// Passes GlobalSharedFolder, the fixed marker file name and the mandant to the
		/// OfficeKitHelpers create call, and returns that call's result unchanged.
		/// </summary>
		private bool Force_UpdateDeployment_And_PluginScan(string mandantName)
		{
			return OfficeKitHelpers.Create_Force_Update_Deployment_And_PluginsScan_File(GlobalSharedFolder, "_ForceDeploymentAndPluginsScan.txt", mandantName);
		}

		/// <summary>
		/// Counterpart of the method above, using the same folder and file name. CmdDelete_Execute
		/// calls it as the callback after each mandant deletion.
		/// </summary>
		private void Clean_Force_UpdateDeployment_And_PluginScan(string mandantName)
		{
			OfficeKitHelpers.Delete_Force_Update_Deployment_And_PluginsScan_File(GlobalSharedFolder, "_ForceDeploymentAndPluginsScan.txt", mandantName);
		}

		#region Administrativer-Computer-Benutzer Konto Getter/Setter
		/// <summary>
		/// Reads the standard admin ID for CompanyIDHash once and caches it in the nullable
		/// _AdminID. Later calls return the cached value without opening a database connection.
		/// </summary>
		private int GetAdminID()
		{
			if (_AdminID == null)
			{
				using (var Db = DbAccessHelpers.New(nameof(GetAdminID), Connection, UserDbType))
				{
					_AdminID = DataBaseWinOffice5Benutzer.GetStandardAdmin(Db, CompanyIDHash);
				}
			}
			return _AdminID.Value;
		}

		#endregion
		#endregion

		#region RefreshNotRequired-Hack Helpers

		/// <summary>
		/// Carries changes across two refreshes. A "Mandanten" refresh that arrives during a
		/// Mandanten update, with pending changes and an existing Authentifizierung set, is parked
		/// in HACK_MandantRefresh and is not cleaned, so its row states survive. The next
		/// "Authentifizierung" refresh outside its own update then imports the parked rows into its
		/// TDataBase and databases tables.
		/// </summary>
		protected override void RefreshDataSet(CallbackMessages<FastSerializableDataSet> sender, FastSerializableDataSet RefreshSet, string DataSetKey, bool CleanDS = true)
		{
				DataTable dtMandanten = RefreshSet.Tables["TDataBase"];
				DataTable dtDataBasesForAuthentifizierung = RefreshSet.Tables[TableName_DataBasesForAuthentifizierung];
				switch (DataSetKey)
				{
						case "Mandanten":
								if (IsInsideDbUpdate("Mandanten") == true && GetDataSet("Authentifizierung") != null)
								{
										// A null filter and null sort with this row-state mask
										// return only rows with pending changes, so an unchanged
										// refresh keeps HACK_MandantRefresh at null.
										DataRow[] MandantenChanged = dtMandanten.Select(null, null, DataViewRowState.Added | DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent);
										DataRow[] DataBasesForAuthentifizierungChanged = dtDataBasesForAuthentifizierung.Select(null, null, DataViewRowState.Added | DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent); // HINT: Ob überhaupt nötig ist fraglich
										if (MandantenChanged.Length + DataBasesForAuthentifizierungChanged.Length > 0)
										{
												// Allowing empty refresh sets on the
												// Authentifizierung loader lets the follow-up
												// refresh still reach this method when it brings no
												// rows of its own.
												HACK_MandantRefresh = RefreshSet;
												((IRefreshService)DataSetKeyToLoaderHelper["Authentifizierung"]).AllowEmptyRefreshSets = true;
												// Keeping CleanDS false stops the base call from
												// clearing the Added, Deleted and Modified states
												// that HACK_Import reads later.
												CleanDS = false;
												break;
										}
								}
								// Any Mandanten refresh that does not qualify drops a previously
								// parked set, so stale rows are never imported.
								HACK_MandantRefresh = null;
								break;
						case "Authentifizierung":
								if (IsInsideDbUpdate("Authentifizierung") == false && HACK_MandantRefresh != null)
								{
										bool EnforceConstraintsOriginal = RefreshSet.EnforceConstraints;
										// Constraints stay off while foreign rows are imported,
										// and the finally block restores the caller's original
										// setting even if an import throws.
										RefreshSet.EnforceConstraints = false;
										try
										{
												HACK_Import(dtMandanten, HACK_MandantRefresh);
												// Adds a computed column, whose expression is
												// PrimaryKey_Mandaten, to the parked databases table
												// before its rows are copied.
												HACK_MandantRefresh.Tables[dtDataBasesForAuthentifizierung.TableName].Columns.Add("DataBase_FixedChoiceID", typeof(int), PrimaryKey_Mandaten);

												HACK_Import(dtDataBasesForAuthentifizierung, HACK_MandantRefresh);
												DataRelation fkTMandanten_TDataBasesForAuthentifizierung = dtDataBasesForAuthentifizierung.ParentRelations[DataSet_BenutzerMandanten]; // HTF: TAuthentifizierung_TDataBasesForAuthentifizierung
												// Removes the child key constraint of the
												// DataSet_BenutzerMandanten parent relation from the
												// target table after the import.
												dtDataBasesForAuthentifizierung.Constraints.Remove(fkTMandanten_TDataBasesForAuthentifizierung.ChildKeyConstraint);
												DataSetHelpers.CleanDS(HACK_MandantRefresh);
										}
										finally
										{
												RefreshSet.EnforceConstraints = EnforceConstraintsOriginal;
										}
										HACK_MandantRefresh = null;
								}
								break;
				}

                base.RefreshDataSet(sender, RefreshSet, DataSetKey, CleanDS);
		}

		/// <summary>
		/// Copies rows from the same-named table in HACK_Set into t only when t exists and is still
		/// empty, so a filled table is never merged into. Added, Modified and Unchanged rows are
		/// imported as they are. Detached rows are skipped.
		/// </summary>
		private static void HACK_Import(DataTable t, FastSerializableDataSet HACK_Set)
		{
			if (t != null && t.Rows.Count == 0)
			{
				DataRowCollection dataRows = HACK_Set.Tables[t.TableName].Rows;

				foreach (DataRow row in dataRows)
				{
					switch (row.RowState)
					{
						case DataRowState.Added:
							t.ImportRow(row);
							break;
						case DataRowState.Deleted:
							// For a Deleted row, CancelEdit runs before the import, and the source
							// row is deleted again afterwards.
							row.CancelEdit();
							t.ImportRow(row);
							row.Delete();
							break;
						case DataRowState.Modified:
							t.ImportRow(row);
							break;
						case DataRowState.Unchanged:
							t.ImportRow(row);
							break;
						case DataRowState.Detached:
							break;
					}
				}
			}
		}
		#endregion

		#region GUI Events License Server


		/// <summary>
		/// Pressing Delete in the grid runs the same path as the delete command, with a null sender
		/// and null arguments.
		/// </summary>
		private void DGVMain_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				CmdDelete_Execute(null, null);
			}
		}
		#endregion
		/// <summary>
		/// Checks the user's DeleteRow right for the Mandant and Benutzer scopes first, and only
		/// then checks for the administrator row.
		/// </summary>
		bool CheckDeleteBenutzer(DataRow[] RowsForDelete)
		{
			if(CheckUserRight(StandardScopes.Mandant | StandardScopes.Benutzer, OfficeKit.UserAccessRights.Right.DeleteRow) == false)
			{
				MessageBox.Show("Der aktuelle Benutzer hat nicht die benötigten Rechte um den Benutzer zu löschen!", "office freund", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}

			DataRowView drv = (DataRowView)DGVBenutzer.DataSource.Current;
			// BenutzerID 1 is the administrator account and is never deletable. The current
			// grid row and every row in RowsForDelete are checked.
			if (IDH.GetInt(Col_BenutzerID.ColumnName, drv.Row) == 1 || RowsForDelete.Any(r => IDH.GetInt(Col_BenutzerID.ColumnName, r) == 1))
			{
				MessageBox.Show("Der Administrator kann nicht gelöscht werden!", "Benutzer löschen", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Mandant deletion needs only the DeleteRow right. The local-server check happens in
		/// CmdDelete_Execute.
		/// </summary>
		bool CheckDeleteMandanten(DataRow[] RowsForDelete)
		{
			if ( CheckUserRight(StandardScopes.Mandant | StandardScopes.Benutzer, OfficeKit.UserAccessRights.Right.DeleteRow) == false)
			{
				MessageBox.Show("Der aktuelle Benutzer hat nicht die benötigten Rechte um den Mandanten zu löschen!", "office freund", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
			return true;
		}
		/// <summary>
		/// Deletes the selected rows of the active page. The Benutzer page goes through a
		/// confirmation dialog and DRC. The Mandanten page deletes each mandant through
		/// MandantLoeschenFacade and then saves the "Mandanten" set. Any other page returns at
		/// once. The finally block at the end always disposes Db and clears UserDbINTConfDelTT.Db.
		/// </summary>
		protected override void CmdDelete_Execute(object sender, EventArgs e)
		{
			if (InitFinished == false)
			{
				MessageBox.Show("Bitte warten Sie bis die Initialisierung beendet wurde.", "office freund", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			OKGrid DGV;
			string DataSetKeyForDel;
			DelRowCall DRC = null;
			DelAllowedCall DAC;
			DeletConfirmation DC;
			Action ResetDb = null;

			// Db is opened before the page switch, so the early returns below still reach the
			// finally block that disposes it.
			IDbAccessHelpers Db = DbAccessHelpers.New("BnV_del", Connection, UserDbType);
			try
			{
				bool DataBaseDelete = false;
				switch (ActualPageName)
				{
					case PageName_Benutzer:
						DGV = DGVBenutzer; DataSetKeyForDel = "Authentifizierung"; DAC = CheckDeleteBenutzer;
						// DRC is set only on the Benutzer page, and that page is the only one that
						// reaches the DRC branch.
						DRC = AnyTable.DeleteRows;
						UserDbINTConfDelTT.DataBaseManager = ObjectBag.DataBaseManager;
						UserDbINTConfDelTT.Db = Db;
						// UserDbINTConfDelTT holds Db only for the length of this call. ResetDb
						// clears it again after Db has been disposed.
						ResetDb = () => { UserDbINTConfDelTT.Db = null; };
						break;
					case "Mandanten":
						DGV = DGVMandanten;
						if (MSSqlServer.IsOnLocalMachine(GetBenutzerDbServer())==false)
						{
							MessageBox.Show("Das Löschen von Mandanten ist nur auf dem Server möglich!", "Nur Server", MessageBoxButtons.OK, MessageBoxIcon.Information);
							return;
						}
						DataBaseDelete = true;
						DataSetKeyForDel = "Mandanten"; DAC = CheckDeleteMandanten;
						break;
					default:
						return;
				}
				if (DataTableInBindingSourceTools.DataAvailable(DGV.DataSource) == true)
				{
					DataRow[] DRRows_A = GetDataRowsToProceed(DGV, false);
					if (DAC(DRRows_A) == false)
					{
						return;
					}
					if (DataBaseDelete == true)
					{
						OKBindingSource DataSource = DGV.DataSource;
						OKBindingSource DetailSource = DGVDetailMandanten.DataSource;
						OKGrid dgvMandanten = DGV;
						// Painting, binding and list-change events of both the mandant grid and
						// its detail source are suspended during the deletions. The finally block
						// resumes them in reverse order and then resets the bindings.
						dgvMandanten.SuspendPaintWithSnapshot();
						DataSource.SuspendBinding();
						DetailSource.SuspendBinding();
						DataSource.SuspendListChangedEvents();
						DetailSource.SuspendListChangedEvents();
						Cursor = Cursors.WaitCursor;
						try
						{
							var notDeletedRows = new Stack<DataRow>();
							for (int i = 0; i < DRRows_A.Length; i++)
							{
								DataRow RowForDelete = DRRows_A[i];
								if (MandantLoeschenFacade.MandantLoeschen(PCS, 
										RowForDelete, 
										BenutzerID, 
										CompanyID, 
										GetBackupBeforeDeleteInfos(),
										(mandant) => 
										{
											Clean_Force_UpdateDeployment_And_PluginScan(mandant);
										}
									) == false)
								{
									notDeletedRows.Push(RowForDelete);
									// Worked example: with 3 rows selected, a failure at i = 0
									// gives countRemain = 2, so the plural question is asked.
									// Answering No pushes rows 1 and 2 to notDeletedRows and
									// leaves the loop. A failure on the last row asks nothing.
									if (i + 1 < DRRows_A.Length)
									{
										int countRemain = DRRows_A.Length - (i + 1);
										if (DialogResult.No == MessageBox.Show(string.Format(countRemain > 1
												? "Sollen die restlichen {0} Löschungen noch durchgeführt werden?"
												: "Soll die letzte verbleibende Löschung noch durchgeführt werden?"
												, countRemain),
												"Löschen fortsetzen?",
												MessageBoxButtons.YesNo,
												MessageBoxIcon.Question))
										{
											i++;
											while (i < DRRows_A.Length )
											{
												notDeletedRows.Push(DRRows_A[i]);
												i++;
											}
											break;
										}
									}
								}
							}
							// The set is saved only if at least one mandant was deleted. A failed
							// save is retried for as long as the user answers Yes.
							if (notDeletedRows.Count < DRRows_A.Length)
							{
								do
								{
									if (UpdateDataSet(DataSetKeyForDel))
									{
										break;
									}
								} while (DialogResult.Yes == MessageBox.Show("Die Löschung konnte nicht in die Datenbank übertragen werden. Erneut versuchen?",
									"Löschung aus Anmelde-Datenbank",
									MessageBoxButtons.YesNo,
									MessageBoxIcon.Question
									)
								);
								DGV.ClearSelection();
							}
						}
						finally
						{
							DetailSource.ResumeListChangedEvents();
							DataSource.ResumeListChangedEvents();
							DetailSource.ResumeBinding();
							DataSource.ResumeBinding();
							DataSource.ResetBindings(true);
							dgvMandanten.ResumePaint();
							Cursor = Cursors.Default;
						}
					}
					else
					{
						DC = OwnConfirmDeletion(DGV, false);
						if (DC == DeletConfirmation.Cancle)
						{
							return;
						}

						// InsideDbUpdate names the dataset being changed while the lock is held.
						// The finally block resets it to null whether the deletion succeeds or
						// throws.
						lock (InsideDbUpdateLock)
						{
							InsideDbUpdate = DataSetKeyForDel;
							DGV.SuspendPaint();
							try
							{
								Cursor.Current = Cursors.WaitCursor;
								List<DataRow> Rows = new List<DataRow>(DRRows_A.Length);
								foreach (DataRow Row in DRRows_A)
								{
									// Rows in the Added state were never saved. They are deleted
									// only in memory, together with their parent row through the
									// "TAuthentifizierung_TBenutzer" relation, and they are not
									// passed to DRC.
									if (Row.RowState == DataRowState.Added)
									{
										DataRelation dRelation = Row.Table.ParentRelations["TAuthentifizierung_TBenutzer"];
										if (dRelation != null)
										{
											DataRow parentRow = Row.GetParentRow(dRelation);
											Row.Delete();
											if (parentRow != null)
											{
												parentRow.Delete();
											}
										}
										else
										{
											Row.Delete();
										}
									}
									else
									{
										Rows.Add(Row);
									}
								}

								// DRC is called even when every selected row was new and Rows is
								// empty.
								bool DeleteSucceed = DRC(DataSetKeyToLoaderHelper[DataSetKeyForDel] as IDataBaseManager, Rows.ToArray(), false, "DbAdministrationTools");
								if (DeleteSucceed == true)
								{
									DGV.ClearSelection();
								}
								Cursor.Current = Cursors.Default;
								InformDeletionResult(DeleteSucceed);
							}
							finally
							{
								DGV.ResumePaint(true);
								InsideDbUpdate = null;

								// Bindings are reset only when the grid has no data left. The
								// detail page is then refreshed for the current item in either
								// case.
								if (DataTableInBindingSourceTools.DataAvailable(DGV.DataSource) == false)
								{
									DGV.DataSource.ResetBindings(true);
								}
								UpdateOnDemandDetailDataHandler(TriggerTyp.CurrentItemChanged, RefreshData.Always, ((Control)OkNavigatorDetail.SelectedPage).Name);

							}
						}
					}
				}
			}
			finally
			{
				if (Db != null)
				{
					Db.Dispose();
				}
				if (ResetDb != null)
				{
					ResetDb();
				}
			}
		}
		/// <summary>
		/// Packs the current user's name and ID with the mandant rows returned by
		/// GetMandantRowsForBackup(true) for the facade's backup-before-delete step.
		/// </summary>
		private IBackupBeforeDeleteInfos GetBackupBeforeDeleteInfos()
		{
			return new BBDInf(GetUserName(BenutzerID), BenutzerID, GetMandantRowsForBackup(true));
		}
		/// <summary>
		/// On the Benutzer page this maps the standard confirmation to OK. On the Mandanten page
		/// the dialog gives OK_WithData when ChDatenLoeschen is checked and OK otherwise.
		/// Cancelling, or any other page, gives Cancle.
		/// </summary>
		DeletConfirmation OwnConfirmDeletion(OKGrid DGV, bool WithNewRow)
		{
			DeletConfirmation DC = DeletConfirmation.Cancle;
			switch (ActualPageName)
			{
				case PageName_Benutzer:
					if (ConfirmDeletion(DGV, false) == true)
					{
						DC = DeletConfirmation.OK;
					}
					break;
				case "Mandanten":
					using (var AMD = new AskForMandantDeletion())
					{
						if (AMD.ShowDialog(this) == DialogResult.OK)
						{
							if (AMD.ChDatenLoeschen.Checked == true)
							{
								DC = DeletConfirmation.OK_WithData;
							}
							else
							{
								DC = DeletConfirmation.OK;
							}
						}
						else
						{
							DC = DeletConfirmation.Cancle;
						}
					}
					break;
			}
			return DC;
		}
		/// <summary>
		/// Lower-cases the task name and returns the first DayOfWeek whose TageDerWoche entry,
		/// indexed by the enum value, appears in it. Enum order starts with Sunday, so if a name
		/// holds two day names the lower value wins, and a name with no match also yields Sunday.
		/// </summary>
		static DayOfWeek GetOffsetFromName(string newName)
		{
			var name = newName.ToLower();
			return (from a in Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>()
					where name.Contains(TageDerWoche[(int)a].ToLower())
					select a).DefaultIfEmpty(DayOfWeek.Sunday).FirstOrDefault();
		}
		/// <summary>
		/// Opens the backup dialog prefilled from the existing day-named tasks. On OK it creates or
		/// updates one weekly task per TageDerWoche name, or deletes the existing tasks when the
		/// dialog is inactive. The Cursor is reset in the finally block, so every early return
		/// restores it.
		/// </summary>
		void ConfigureBackup()
        {
			Cursor = Cursors.WaitCursor;
			try
			{
				if (MSSqlServer.IsOnLocalMachine(GetBenutzerDbServer()) == false)
				{
					MessageBox.Show("Das Einrichten automatischer Backups ist nur auf dem Server möglich!", "Nur Server", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return; 
				}
				IWindowsTaskScheduler Scheduler = null;
				// The plugin instance is disposed as soon as the scheduler service has been taken
				// from it. The scheduler itself is disposed by the using block further down.
				using (var LocalKitService = (KitService)Loader.GetLocalLoader().CreatePluginInstance("KIT.TaskScheduler.Services"))
				{
					if (LocalKitService != null)
					{
						Scheduler = KitService.GetService<IWindowsTaskScheduler>(LocalKitService);
					}
				}
				if (Scheduler == null)
				{
					return;
				}
				using (Scheduler)
				{
					using (new ObjectContainer<KITMarshalByRefObject>((KITMarshalByRefObject)Scheduler))
					{

						// StandardTasks starts with every day name. The query keeps the existing
						// tasks whose name is a day name and removes that name from StandardTasks
						// as a side effect. Example: if tasks exist for two day names,
						// RemainingTasks holds those two and StandardTasks keeps the other five.
						var StandardTasks = new List<string>(TageDerWoche);
						var RemainingTasks = (from t in Scheduler.GetTaskListing()
											  where StandardTasks.Contains(t.Item1) == true ? (StandardTasks.Remove(t.Item1), true).Item2 : false
											  select t).ToArray();

						string TargetDirectory;
						bool Enabled;
						DateTime ExecTime;
						using (AutoBackupVerwalten Verwaltung = new AutoBackupVerwalten(PCS))
						{
							// With existing tasks, the dialog shows Active, the first non-empty
							// ExecDirectory (or an empty path), and the FirstStart of the first
							// task. Otherwise it shows inactive, the default path and 12:00 today.
							if (RemainingTasks.Length > 0)
							{
								Verwaltung.Active = true;
								var FirstTask = (from a in RemainingTasks where string.IsNullOrEmpty(a.Item2.ExecDirectory) == false select a.Item2.ExecDirectory).DefaultIfEmpty(string.Empty).First();
								Verwaltung.TargetPath = FirstTask;
								Verwaltung.ExecutionTime = RemainingTasks[0].Item2.FirstStart;
							}
							else
							{
								Verwaltung.Active = false;
								Verwaltung.TargetPath = Verwaltung.DefaultPath;
								Verwaltung.ExecutionTime = DateTime.Today.Add(TimeSpan.FromHours(12));
							}
							if (DialogResult.OK == Verwaltung.ShowDialog())
							{
								TargetDirectory = Verwaltung.TargetPath;
								Enabled = Verwaltung.Active;
								ExecTime = Verwaltung.ExecutionTime;
							}
							else
							{
								return;
							}
						}
						bool Succeed = true;
						// The static lock serializes callers within this process. A
						// TimeoutException while creating the backup lock file aborts with a "try
						// again later" message and changes nothing.
						lock (NetworkFileLock.FileLocks)
						{
							NetworkFileLock backupLockFile;
							try
							{
								backupLockFile = new NetworkFileLock(AutoBackupPlugin.BackupLockFilePath, TimeSpan.FromSeconds(10), false, null, TimeSpan.FromHours(6));
							}
							catch (TimeoutException)
							{
								MessageBox.Show(
									"Kann derzeit nicht konfiguriert werden, da in Benutzung." + Environment.NewLine + "Bitte versuchen Sie es später nochmals.",
									"Automatisches Backup",
									MessageBoxButtons.OK,
									MessageBoxIcon.Information
								);
								return;
							}
							using (backupLockFile)
							{
								if (Enabled == true)
								{
									if (Directory.Exists(TargetDirectory) == false)
									{
										// A failure to create the directory is swallowed. The
										// existence check that follows decides whether the setup
										// aborts.
										try
										{
											OfficeKitHelpers<OFAdmin>.EnsureDirectoryExists(TargetDirectory, null);
										}
										catch
										{
										}
										if (Directory.Exists(TargetDirectory) == false)
										{
											MessageBox.Show(
												string.Format("Backup Konfiguration fehlgeschlagen!{0}{0}Erzeugen des Verzeichnisses {0}{1}{0}ist fehlgeschlagen!", Environment.NewLine, TargetDirectory),
												"Backup Konfiguration",
												MessageBoxButtons.OK,
												MessageBoxIcon.Hand
											);
											return;
										}
									}
									List<Exception> Errors = new List<Exception>();
									// The -1 start value shows up in a logged Action only when a
									// failure happens before any offset has been computed.
									DayOfWeek newOffset = (DayOfWeek)(-1);
									foreach (string Item1 in StandardTasks)
									{
										try
										{
											newOffset = GetOffsetFromName(Item1);
											var StartInfo = DbBackupFacade.GetAutoBackupCmd(Item1, TargetDirectory, ComputerID, newOffset);

											Scheduler.CreateTask(Item1, Entry.NewWeeklyCmd(Item1, ExecTime, newOffset, StartInfo));
										}
										catch (Exception ex)
										{
											ex.Data["TaskName"] = Item1;
											ex.Data["Action"] = $"CreateTask({Item1},{ExecTime},{newOffset})";
											Errors.Add(ex);
										}
									}

									// Tasks that already exist are changed, not recreated, with
									// the new directory, time and day offset.
									foreach (var RT in RemainingTasks)
									{
										try
										{
											var StartInfo = DbBackupFacade.GetAutoBackupCmd(RT.Item1, TargetDirectory, ComputerID);
											newOffset = GetOffsetFromName(RT.Item1);

											Scheduler.ChangeTask(RT.Item1, Entry.ChangeWeeklyCmd(RT.Item1, RT.Item2, ExecTime, newOffset, StartInfo));
										}
										catch (Exception ex)
										{
											ex.Data["TaskName"] = RT.Item1;
											ex.Data["Action"] = $"ChangeTask({RT.Item1},{ExecTime},{newOffset})";
											Errors.Add(ex);
										}
									}

									var Errored = Errors.Count;

									// All task errors are collected first and written together to
									// AutoBackupConfig.err. Any error makes Succeed false, but the
									// configured file is still written.
									if (Errors.Count > 0)
									{
										StringBuilder SB = new StringBuilder();
										foreach (var ex in Errors)
										{
											SB.AppendLine(ErrorHandler.GetDebugInfo(ex)).AppendLine().AppendLine("    ========    ").AppendLine();
										}
										ErrorHandler.WriteMessageFileToLog("AutoBackupConfig.err", SB.ToString());
									}
									Succeed = Errored == 0;

									AutoBackupPlugin.WriteBackupKonfiguredFile(GlobalSharedFolder, TargetDirectory, ExecTime);
								}
								else
								{
									// Deleting tasks has no catch here, so a failing DeleteTask
									// ends the method before the configured file is removed.
									foreach (Tuple<string, Entry> RT in RemainingTasks)
									{
										Scheduler.DeleteTask(RT.Item1);
									}
									AutoBackupPlugin.RemoveBackupKonfiguredFile(GlobalSharedFolder);
								}
							}
						}
						if (Succeed)
						{
							MessageBox.Show(
								"Ihre Konfiguration wurde übernommen.",
								"Automatisches Backup",
								MessageBoxButtons.OK,
								MessageBoxIcon.Information
							);
						}
						else
						{
							MessageBox.Show(
								"Ihre Konfiguration konnte nicht oder nur Teilweise übernommen werden.",
								"Automatisches Backup",
								MessageBoxButtons.OK,
								MessageBoxIcon.Warning
							);
						}
					}
				}
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}
	}
}
