/*
 * Queues mandant registration, deregistration, re-registration and connection-string fix jobs for
 * a user database, then applies them when the last access session closes. BenutzerDbInfoHandling
 * keeps a per-database session table: the first session gets a new engine from the database's
 * factory, and removing the last session disposes that engine. EngineWrapperSession forwards each
 * call to the shared engine. BenutzerDbAccessSessionEngine_Write2XML only records jobs in
 * InfraStructureTODOs. On Dispose it runs them against the mandant table and, if that pass fails,
 * writes the job set to an XML file instead.
 */
using System;
using System.Collections.Generic;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Plugin;
using System.Data;
using System.Security.Cryptography;
using SimmoTech.Utils.Data;
using System.Linq;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Security;
using System.IO;
using System.Xml.Serialization;
using SqlConnectionStringBuilder = System.Data.SqlClient.SqlConnectionStringBuilder;

namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
	/// <summary>
	/// Collects jobs in memory and runs them only in Dispose. Every queueing method returns true
	/// and stores the caller's UndoActions, so the last UndoActions passed is the one used when the
	/// jobs run.
	/// </summary>
	class BenutzerDbAccessSessionEngine_Write2XML : IBenutzerDbAccessSessionEngine
	{
		#region Definitions 
		
		/// <summary>
		/// Job set shared by all sessions of this engine; it is also the object serialized to XML
		/// when the jobs cannot be applied.
		/// </summary>
		public InfraStructureTODOs TODOs = new InfraStructureTODOs();
		
		/// <summary>
		/// Success stays false until TryHandleJobs has run; the target database's location is
		/// copied now so the jobs can reach it later.
		/// </summary>
		public BenutzerDbAccessSessionEngine_Write2XML(IBenutzerDbInfo BenutzerDb)
		{
			this.Success = false;
			TODOs.TargetBenutzerDb4TODOs = new TargetBenutzerDBInfos(BenutzerDb);
		}

		#endregion

		#region Impl of IBenutzerDbAccessSessionEngine
		/// <summary>
		/// The old identity (registrationMatch) is used to find the row, and the new mandant's
		/// values overwrite it; see TryHandleJobs.
		/// </summary>
		public bool ChangeMandantRegistration(IMandantDbInfo mandant, IMandantIdentity registrationMatch, bool ChangedIsOffline, UndoActions UndoActions)
		{
			this.UndoActions = UndoActions;
			lock (TODOs.ChangeRegistrationJobs)
				TODOs.ChangeRegistrationJobs.Add(new ChangeRegistrationTODOs(mandant, ChangedIsOffline, registrationMatch));

			return true;
		}

		public bool DeregisterMandant(IMandantIdentity mandant, UndoActions UndoActions)
		{
			this.UndoActions = UndoActions;
			lock (TODOs.DeregistrationJobs)
				TODOs.DeregistrationJobs.Add(new DeregistrationTODOs(mandant));

			return true;
		}

		/// <summary>
		/// Jobs are only appended here; duplicates are not detected, so the same mandant queued
		/// twice is registered twice.
		/// </summary>
		public bool RegisterMandant(IMandantDbInfo mandant, bool IsOffline, UndoActions UndoActions)
		{
			this.UndoActions = UndoActions;
			lock (TODOs.RegistrationJobs)
				TODOs.RegistrationJobs.Add(new RegistrationTODOs(mandant, IsOffline));
				return true;
			}

			/// <summary>
			/// Sets a single flag with no lock; repeated calls have the same effect as one.
			/// </summary>
			public bool FixConnectionStrings(UndoActions UndoActions)
			{
				this.UndoActions = UndoActions;
				TODOs.FixConnectionStrings = true;
				return true;
			}

		/// <summary>
		/// A new timestamped name is built on every read, using the target's shared folder when set
		/// and the error log folder otherwise.
		/// </summary>
		public string FileName 
		{
			get
			{
				string Filename = string.Format("BackupWiederherstellungTODOs{0:yyMMdd-HHmmssf}.xml", DbAccessHelpers.Db_Now_Short);
				if (null != TODOs
					&& null != TODOs.TargetBenutzerDb4TODOs
					&& !string.IsNullOrEmpty(TODOs.TargetBenutzerDb4TODOs.SharedFolder))
				{
					return Path.Combine(TODOs.TargetBenutzerDb4TODOs.SharedFolder, Filename);
				}
				else
				{
					return Path.Combine(OfficeKit.ErrorHandling.ErrorHandler.LoggingPath, Filename);
				}
			}
		}
		public UndoActions UndoActions
		{
			get; 
			private set;
		}
		#endregion

		#region TODOs 

		/// <summary>
		/// Jobs are applied in a fixed order: deregistrations, then re-registrations, then new
		/// registrations, then the connection-string fix. They all work on one data set, which is
		/// saved in one update at the end. Any exception makes the result false, and the result is
		/// stored in Success.
		/// </summary>
		public bool TryHandleJobs()
		{
			bool ret = false;
			try
			{
				// Connection to the target user database, built from the server, type and name
				// captured in the constructor.
				string ConStr = MSSqlServer.GetConnectionString(
					TODOs.TargetBenutzerDb4TODOs.ServerType,
					TODOs.TargetBenutzerDb4TODOs.Server,
					TODOs.TargetBenutzerDb4TODOs.DbName,
					DbServerSelectionInfo.SqlCredential,
					false, true);

				FastSerializableDataSet ds;
				OfficeKit.Plugin.DbManager PlugIn = Loader.GetLocalLoader().CreatePluginInstance(
													"KIT.DataBaseManager.Default",
													DataBaseTypes.SqlServer,
													ConStr) as DbManager;

				// The helper session is injected into the plugin session only while the mandant
				// data set is loaded; the TRUE condition loads every row.
				using (IDbAccessHelpers dah = DbAccessHelpers.New("UDbRegJobs", ConStr, DataBaseTypes.SqlServer))
				{
					using (DbManager.ISession s = DbManager.CreateSession(
						PlugIn, "grid://localhost/Tools/KIT_DbAdminTools/KIT.BenutzerVerwaltung_Mandanten.Allgemein", OfficeKit.Data.Conditions.Sorting.SORT.Empty))
					{
						using (DbManager.InjectDbAccessHelpersSession<DbManager.ISession> isdahs = new DbManager.InjectDbAccessHelpersSession<DbManager.ISession>("MINf4Bckp", s, dah, TimeSpan.FromMilliseconds(500)))
							ds = s.GetDataSet(OfficeKit.Data.Conditions.Objects.CONST_LITERAL.TRUE_BOOL);
					}
				}
				
				DataTable MandantsTab = ds.Tables["TDataBase"];
				DataColumn colDbId = MandantsTab.Columns["_UniqueDbId"];
				DataColumn colLId = MandantsTab.Columns["_UniqueLicenseId"];
				DataColumn colName = MandantsTab.Columns["Bezeichnung"];
				DataColumn colAnzeigeName = MandantsTab.Columns["Name"];


				// A row matches when it is not deleted, its Bezeichnung equals the job's Name and
				// its database id bytes are equal. A job with no match is skipped without error.
				foreach (DeregistrationTODOs item in TODOs.DeregistrationJobs)
				{
					DataRow dr = 
						MandantsTab.Rows.Cast<DataRow>().Where(
							a => 
								a.RowState != DataRowState.Deleted
								&& a[colName].Equals(item.Name)
								&& CryptingHelpers.ByteArraysEqual(a[colDbId] as byte[], item.DataBaseID)).FirstOrDefault();
					if (null != dr)
						BenutzerDbFacade.DeregisterMandant(dr, UndoActions, false);
				}

				// Found by the old name and id, then updated in place, so the row keeps its child
				// rows and position.
				foreach (var item in TODOs.ChangeRegistrationJobs)
				{
					DeregistrationTODOs reg_old = item.OldRegistration;
					RegistrationTODOs reg_new = item.NewRegistration;
	
					DataRow dr =
						MandantsTab.Rows.Cast<DataRow>().Where(
							a =>
								a.RowState != DataRowState.Deleted
								&& a[colName].Equals(reg_old.Name)
								&& CryptingHelpers.ByteArraysEqual(a[colDbId] as byte[], reg_old.DataBaseID)).FirstOrDefault();
					if (null != dr)
					{
						dr[colDbId] = reg_new.DataBaseID;
						dr[colLId] = reg_new.LicenseID;
						dr[colName] = reg_new.Name;
						dr[colAnzeigeName] = reg_new.AnzeigeName;
					}
				}

				// The same key and the index value 1 are passed unchanged to every RegisterMandant
				// and ChangeConnectionString call below.
				byte[] CryptoSecretKey = CryptingHelpers.CreateCryptoArray("YOUR_CRYPTO_SECRET", 20);
				int idx = 1;

				foreach (RegistrationTODOs item in TODOs.RegistrationJobs)
				{
					// Each new mandant gets its own connection string from its own server and
					// database, not from the target's.
					string cs = MSSqlServer.GetConnectionString(
					item.ServerType,
			item.Server,
			item.DbName,
			DbServerSelectionInfo.SqlCredential,
			false, true);

					FastSerializableDataSet fds = ds;
					DataBaseTypes dbt = DataBaseTypes.SqlServer;
					string mn = item.Name;
					string md = item.AnzeigeName;
					// A mandant without a license id is registered with the 16 bytes of
					// Guid.Empty.
					byte[] MLid = !item.LicenseID.HasValue ? Guid.Empty.ToByteArray() : item.LicenseID.Value.ToByteArray();
					byte[] dbdlid = item.DataBaseID;

					BenutzerDbFacade.RegisterMandant(fds, dbt, mn, md, MLid, dbdlid, cs, CryptoSecretKey, idx, item.IsOffline, UndoActions);
				}

				if (TODOs.FixConnectionStrings)
				{
					// Takes the TDataBase_TConnection child rows of every non-deleted mandant row
					// and concatenates them into one array. The array is built before the loop
					// starts, so rows changed inside the loop do not alter the set being iterated.
					foreach (DataRow item in MandantsTab.Rows.Cast<DataRow>().Where(
					a => !a.RowState.HasFlag(DataRowState.Deleted)).Select(
						a => a.GetChildRows("TDataBase_TConnection")).Where(
						a => a != null && a.Length > 0).Aggregate(
							new DataRow[0] as IEnumerable<DataRow>,
							(a, b) => a.Concat(b)).ToArray())
				{
					BenutzerDbFacade.ChangeConnectionString(
						item as DataRow,
						CryptoSecretKey, idx,
						new Func<string, string>(
						(con) => EnsureCorrectServer(con, TODOs.TargetBenutzerDb4TODOs)));
					}
				}
				
				// The data set is written only when something changed. With no changes, the pass
				// counts as successful.
				if (ds.HasChanges())
					ret = PlugIn.UpdateDataSet(ds);
				else
					ret = true;
			}
			catch (Exception)
			{ ret = false; }

			// Success reflects the last run only.
			return Success = ret;
		}
		
		/// <summary>
		/// setzt con2.DataSource auf UserDbInfos.Server und gibt den resultierenden Connection-String zurueck
		/// </summary>
		private string EnsureCorrectServer(string con, TargetBenutzerDBInfos UserDbInfos)
		{
			string HalbesSrv = UserDbInfos.OriginalServer;
			string GanzesSrv = UserDbInfos.Server;

			SqlConnectionStringBuilder con2 = new SqlConnectionStringBuilder(con);
			string CurretSrv = con2.DataSource;

			// Only the data source is replaced; other keys are kept. For example, "Data
			// Source=A;Initial Catalog=X" with Server "B" becomes "Data Source=B;Initial
			// Catalog=X".
			con2.DataSource = GanzesSrv;

			return con2.ConnectionString;
		}

		#endregion
		#region Stateless IMPL

		public bool Success
		{
			get; 
			private set;
		}

		#endregion
		#region Idisposable Impl 

		/// <summary>
		/// Runs the queued jobs once the last session has gone.
		/// </summary>
		public void Dispose()
		{
			if (null != TODOs)
			{
				if (!TryHandleJobs())
				{
					// On failure, the whole job set is saved under FileName so it can be read back
					// with the same XmlSerializer type.
					using (TextWriter w = new StreamWriter(FileName))
					{
						XmlSerializer s = new XmlSerializer(typeof(InfraStructureTODOs));
						s.Serialize(w, TODOs);
					}

					TODOs = null;
				}
			}
		}

		#endregion
	}

	/// <summary>
	/// Public fields with parameterless constructors let XmlSerializer write and read this graph.
	/// XmlSerializer handles only public members, so FixConnectionStrings is not included in the
	/// XML.
	/// </summary>
	public class InfraStructureTODOs
	{
		public TargetBenutzerDBInfos TargetBenutzerDb4TODOs;
		internal bool FixConnectionStrings;
		public List<ChangeRegistrationTODOs> ChangeRegistrationJobs = new List<ChangeRegistrationTODOs>();
		public List<DeregistrationTODOs> DeregistrationJobs = new List<DeregistrationTODOs>();
		public List<RegistrationTODOs> RegistrationJobs = new List<RegistrationTODOs>();
	}

	/// <summary>
	/// Identity of a mandant: its name, database id bytes and optional license id.
	/// </summary>
	public abstract class DbTODOsBase
	{
		public string Name;
		public byte[] DataBaseID;
		public Guid? LicenseID;
	}

	/// <summary>
	/// Location details of a mandant's database, needed when it must be registered again.
	/// </summary>
	public abstract class DbTODOs : DbTODOsBase
	{
		public string SharedFolder;
		public string Server;
		public MSSqlServer.ServerType ServerType;
		public string DbName;
		public string[] DbDateien;
		public ArrayKey<Byte>[] DbIdHistory;
		public string DatenDirectory;
	}

	public sealed class RegistrationTODOs : DbTODOs
	{
		public RegistrationTODOs() { }

		public RegistrationTODOs(IMandantDbInfo mandant, bool IsOffline)
		{
			this.DataBaseID = mandant.DataBaseID;
			this.DatenDirectory = mandant.DatenDirectory;
			this.DbDateien = mandant.DbDateien;
			this.DbIdHistory = mandant.DbIdHistory;
			this.DbName = mandant.DbName; 
			this.LicenseID = mandant.LicenseID;
			this.Name = mandant.Name;
			this.Server = mandant.Server;
			this.ServerType = mandant.ServerType;
			this.SharedFolder = mandant.SharedFolder;
			// The display name falls back to Name when the mandant does not provide the extended
			// interface.
			this.AnzeigeName = mandant is IMandantDbInfoExt ? ((IMandantDbInfoExt)mandant).DisplayName : mandant.Name;
			this.IsOffline = IsOffline;
		}

		public string AnzeigeName;
		/// <summary>
		/// Internal, so XmlSerializer leaves it out of the file.
		/// </summary>
		internal bool IsOffline;
	}

	public sealed class DeregistrationTODOs : DbTODOsBase
	{
		public DeregistrationTODOs() { }

		public DeregistrationTODOs(IMandantIdentity mandant)
		{
			this.DataBaseID = mandant.DataBaseID;
			this.LicenseID = mandant.LicenseID;
			this.Name = mandant.Name;
		}
	}

	/// <summary>
	/// Pairs the identity used to find the existing row with the full data that replaces it.
	/// </summary>
	public sealed class ChangeRegistrationTODOs
	{
		public DeregistrationTODOs OldRegistration;
		public RegistrationTODOs NewRegistration;

		public ChangeRegistrationTODOs() { }
		public ChangeRegistrationTODOs(IMandantDbInfo mandant, bool ChangedIsOffline, IMandantIdentity registrationMatch)
		{
			OldRegistration = new DeregistrationTODOs(registrationMatch);
			NewRegistration = new RegistrationTODOs(mandant, ChangedIsOffline);

		}
	}

	public sealed class TargetBenutzerDBInfos
	{
		
		public string[] DbDateien;
		public string DbName;
		public string Server;
		public MSSqlServer.ServerType ServerType;
		public string SharedFolder;
		public string DatenDirectory;
		public string OriginalServer;
		public MSSqlServer.ServerType OriginalServerType;

		public TargetBenutzerDBInfos() { }
		/// <summary>
		/// OriginalServer and OriginalServerType are filled only for restored databases; otherwise
		/// they stay null and default.
		/// </summary>
		public TargetBenutzerDBInfos(IBenutzerDbInfo db)
		{
			this.DbDateien = db.DataBaseFileNames;
			this.DbName = db.DbName;
			this.Server = db.Server;
			this.ServerType = db.ServerType;
			this.SharedFolder = db.SharedFolder;
			this.DatenDirectory = db.DatenDirectory;
			IRestoredBenutzerDbInfo rbd = db as IRestoredBenutzerDbInfo;
			if (null != rbd)
			{
				this.OriginalServer = rbd.OriginalServerName;
				this.OriginalServerType = rbd.OriginalSqlServerType;
			}
		}
	}

	/// <summary>
	/// Counts sessions per user database so that one engine lives from the first session opened to
	/// the last one closed.
	/// </summary>
	public static class BenutzerDbInfoHandling
	{
		internal static void RegisterSession(IBenutzerDbInfoInternal self, IBenutzerDbAccessSession Session)
		{
			// Adding the same session object twice throws instead of being ignored.
			if (!self.SessionTable.TryAdd(Session, Session))
				throw new InvalidOperationException("Session-Table corrupted: Each session can only be added once!");
		}

		internal static void RemoveSession(IBenutzerDbInfoInternal self, IBenutzerDbAccessSession Session)
		{
			object o;
			// The removed entry must be the same object as the session being removed.
			if (!self.SessionTable.TryRemove(Session, out o)
				|| Session != o)
				throw new InvalidOperationException("Session-Table corrupted: Sessions can only be removed once and have to be registered before!");

			// When the table is empty, the engine is disposed, which runs or saves the queued
			// jobs.
			lock (self)
				if (!SessionsAtWork(self))
					FinalizeSessionEngine(self);

		}

		private static bool SessionsAtWork(IBenutzerDbInfoInternal self)
		{
			return (null != self.SessionTable) && !self.SessionTable.IsEmpty;
		}

		/// <summary>
		/// The lock is held while the engine is created and the wrapper registers itself. Monitor
		/// locks are reentrant, so the nested lock(self) calls below do not block.
		/// </summary>
		internal static IBenutzerDbAccessSession GetDbAccessSession(IBenutzerDbInfoInternal self)
		{
			lock (self)
			{
				// Only the first session creates an engine; later ones share it through
				// Owner.Engine.
				if(!SessionsAtWork(self))
					InitializeSessionEngine(self);

				return new EngineWrapperSession(self);
			}
		}

		private static void InitializeSessionEngine(IBenutzerDbInfoInternal self)
		{
			lock (self)
			{
				// An engine left over from earlier is disposed first, so its jobs are handled
				// before a new empty job set starts.
				if (null != self.Engine)
					FinalizeSessionEngine(self);

				self.Engine = self.EngineFactory(self);
			}
		}

		private static void FinalizeSessionEngine(IBenutzerDbInfoInternal self)
		{
			lock (self)
			{
				self.Engine.Dispose();
				self.Engine = null;
			}
		}

		internal static void SetEngineFactory(IBenutzerDbInfoInternal self)
		{
			// The factory ignores its argument and always builds an engine for the database it was
			// set on.
			self.EngineFactory = (info) => { return new BenutzerDbAccessSessionEngine_Write2XML(self); };
		}
	}
	
	/// <summary>
	/// Forwards every call to the engine that was current when this session was created, and takes
	/// part in the owner's session counting.
	/// </summary>
	class EngineWrapperSession : IBenutzerDbAccessSession
	{
		public IBenutzerDbInfoInternal Owner { get; private set; }

		private IBenutzerDbAccessSessionEngine Engine;

		public EngineWrapperSession(IBenutzerDbInfoInternal Owner)
		{
			this.Engine = Owner.Engine; // NOTE: a session-engine may not be supplied from a speciffic db, because this engines can also be collected from other db and injected to other sessions!
			Owner.RegisterSession(this);
			this.Owner = Owner;
		}

		#region Impl of IBenutzerDbAccessSession
		public bool ChangeMandantRegistration(IMandantDbInfo mandant, IMandantIdentity registrationMatch, bool ChangedIsOffline, UndoActions UndoActions)
		{
			return Engine.ChangeMandantRegistration(mandant, registrationMatch, ChangedIsOffline, UndoActions);
		}

		public bool DeregisterMandant(IMandantIdentity mandant, UndoActions UndoActions)
		{
			return Engine.DeregisterMandant(
				mandant,
				UndoActions);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The engine reference is dropped first, so a call after disposal finds Engine null. Owner
		/// is cleared after removal, so a second Dispose does not remove the session again.
		/// </summary>
		private void Dispose(bool dispose)
		{
			this.Engine = null;
			if (null != Owner)
			{
				Owner.RemoveSession(this);
				Owner = null;
			}
		}

		public bool RegisterMandant(IMandantDbInfo mandant, bool IsOffline, UndoActions UndoActions)
		{
			return Engine.RegisterMandant(mandant, IsOffline, UndoActions);
		}

		public bool FixConnectionStrings(UndoActions undoActions)
		{
			return Engine.FixConnectionStrings(undoActions);
		}
		#endregion
	}
}
