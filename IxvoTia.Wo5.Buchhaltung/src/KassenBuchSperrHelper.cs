/*
 * Tracks two kinds of lock on a cash book row in TKassenBuch. The first is a closing date in
 * DatumSperrung. The second is an edit claim made of a computer UID, a user ID and a date in the
 * Offen_ columns. The shared DbManager must be set once through Initialize before the lazily
 * created top session is used. One constructor queries the newest matching cash book through that
 * session, and the other wraps a data set the caller already works on. RequestWriteAccess and
 * FreeWriteAccessInDataSet act only on a wrapped data set, while KassenbuchSperren acts only on a
 * queried one. Edit claims are compared with the current identity, and a claim dated before today
 * counts as expired.
 */
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Remoting.Data;
using IxvoTia.OfficeKit.Security;
using IxvoTia.OfficeKit.Shared;
using SimmoTech.Utils.Data;
using System;
using System.Data;
using System.Diagnostics;
using System.IO;

namespace IxvoTia.Wo5.Buchhaltung
{
	internal class KassenBuchSperrHelper
	{
		#region Referenzen und Standard Konstruktor


		/// <summary>
		/// Shared by every instance. Initialize sets it only while it is still null, so the first
		/// non-null manager passed in stays for the life of the process.
		/// </summary>
		private static DbManager _DataBaseManager;
		/// <summary>
		/// Created on first use from the shared manager and then reused by all instances. It sorts
		/// by DatumStart descending, so the newest cash book comes first.
		/// </summary>
		private static DbManager.ITopSession _KassenbuchDataAccessSession;


		/// <summary>
		/// True only when the instance wraps a caller's data set. RequestWriteAccess and
		/// FreeWriteAccessInDataSet require it, and KassenbuchSperren refuses to run when it is
		/// set.
		/// </summary>
		private bool isWorkingDataSet;


		private FastSerializableDataSet DS;


		/// <summary>
		/// Time of day is stripped. SperrMonat is the first day of the same month, so any day in a
		/// month maps to the 1st of that month.
		/// </summary>
		private DateTime SperrDatum;
		private DateTime SperrMonat;

		private int PersonID_Eigen;

		/// <summary>
		/// Left at the enum default when the wrapping constructor finds no KassenBuchTyp column.
		/// </summary>
		private TKassenBuchTyp_FixedChoice.ID KBTyp;

		public static bool IsInitialized
		{
			get { return !(_DataBaseManager is null); }
		}
		/// <summary>
		/// A null argument leaves the class uninitialized and returns false. Once set, later calls
		/// ignore their argument and return true.
		/// </summary>
		public static bool Initialize(DbManager DataBaseManager)
		{
			if (!IsInitialized)
			{
				_DataBaseManager = DataBaseManager;
			}
			return IsInitialized;
		}
		/// <summary>
		/// Any query through the session before Initialize ends here with an
		/// InvalidProgramException.
		/// </summary>
		private static DbManager DataBaseManager
		{
			get
			{
				if (_DataBaseManager is null)
				{
					throw new InvalidProgramException("KassenBuchSperrHelper darf erst nach Initialisierung mit DataBaseManager benutzt werden!");
				}
				return _DataBaseManager;
			}
		}
		private static DbManager.ITopSession KassenbuchDataAccessSession
		{
			get
			{
				if (_KassenbuchDataAccessSession is null)
				{
					// The session binds whatever manager is set at its first use, so Initialize
					// must come before the first instance is built.
					_KassenbuchDataAccessSession = DbManager.CreateTopSession(DataBaseManager, "bo://localhost/Plugins/KIT_Buchhaltung/KIT.KassenbuchDiskret.Allgemein",
						new SORT(new SqlConditionObjectArray<Sorting>(new SqlConditionObject<Sorting>[] { new DESC<DateTime>(new DBFIELD<DateTime>("DatumStart")) })));
				}
				return _KassenbuchDataAccessSession;
			}
		}
		#endregion
		#region Ressourcen


		/// <summary>
		/// The three columns that together form the edit claim: the claiming computer's UID bytes,
		/// the claim date and the claiming user ID.
		/// </summary>
		public const string colOffenComputerID = "Offen_ComputerID";
		public const string colOffenTimeStamp = "Offen_TimeStamp";
		public const string colOffenBenutzerID = "Offen_BenutzerID";


		/// <summary>
		/// Wird verwendet bei UPDATE auf jedem einzelnen Kassenbuch, wenn Änderungen in diesem Kassenbuch durchgeführt werden.
		/// </summary>
		private const string colTouchDate = "TouchDate";

		/// <summary>
		/// All three are produced by CreateHistoryFilterFramework, and only by the querying
		/// constructor when its query returned tables.
		/// </summary>
		private DataColumn IsCurrent;
		private DataColumn KassenBuchDetailID_calcInit;
		private DataRelation Relation_DetailHistorie;

		/// <summary>
		/// Cache of the claim last read from the database by IsMyWriteAccessDB. All three null
		/// means nothing has been read yet. CurrentlyInUseBy prefers the cached user ID.
		/// </summary>
		private byte[] lastDbComputerID;
		private object lastDbBenutzerID;
		private object lastDbTimeStamp;
		#endregion

		#region Statische Kontext-unabhängige Methoden
		/// <summary>
		/// Decides whether the report with the given ID is closed. The report row must exist and
		/// TKassenBuch must hold at least one row, otherwise indexing throws. Only the first cash
		/// book row is consulted. The four branches are tried in order, and the first that matches
		/// sets DatumSperrung.
		/// </summary>
		public static bool IsKassenberichtGesperrt(FastSerializableDataSet DS, int KassenberichtID, out DateTime? DatumSperrung, bool IsLockedIfInTransition = false)
		{
			//Vorbereitungen
			DataTable KassenberichtTable = DS.Tables["TKassenbericht"];
			DataTable KassenBuchTable = DS.Tables["TKassenBuch"];

			DataColumn DatumSperrung_BerichtCol = DataColumnParser.FindColumn("DatumSperrung", KassenberichtTable);
			DataColumn DatumSperrung_BuchCol = DataColumnParser.FindColumn("DatumSperrung", KassenBuchTable); //Wird evtl. zügleich mit dem Kassenbericht gesetzt!!!

			DataRow KassenberichtRow = KassenberichtTable.Select("[" + DbManager.EnsurePrimaryKey(KassenberichtTable)[0].ColumnName + "]=" + KassenberichtID, null, DataViewRowState.CurrentRows)[0];
			DataRow KassenBuchRow = KassenBuchTable.Rows[0];


			// Report already saved with a closing date: it is closed for good, and any pending
			// change on it is rejected with an exception.
			if (!(KassenberichtRow.RowState == DataRowState.Added) && KassenberichtRow[DatumSperrung_BerichtCol, DataRowVersion.Original] is DateTime) //Kassenbericht existiert bereits in Datenbank, und darf nicht mehr modifiziert werden!
			{
				DatumSperrung = (DateTime)KassenberichtRow[DatumSperrung_BerichtCol, DataRowVersion.Original];
				if (!(KassenberichtRow.RowState == DataRowState.Unchanged))
				{
					throw new InvalidDataException("Änderungen in einem in der Datenbank gesperrten Kassenbricht gefunden. Dies ist nicht zulässig!");
				}
				return true;
			}
			else if (KassenberichtRow[DatumSperrung_BerichtCol] is DateTime) //Kassenbericht wurde gerade erst neu erstellt/aktualisiert!
			{
				// The date exists only as a pending value, so the report is being closed right
				// now. The caller decides through IsLockedIfInTransition whether that already
				// counts as closed.
				DatumSperrung = (DateTime)KassenberichtRow[DatumSperrung_BerichtCol];

				if (!(KassenBuchRow.RowState == DataRowState.Added) && KassenBuchRow[DatumSperrung_BuchCol, DataRowVersion.Original] is DateTime)
				{
					throw new InvalidDataException("Es wurden Änderungen in einem gesperrten KassenBuch gefunden. Dies ist nicht zulässig!");
				}
				return IsLockedIfInTransition;
			}
			else if (!(KassenBuchRow.RowState == DataRowState.Added) && KassenBuchRow[DatumSperrung_BuchCol, DataRowVersion.Original] is DateTime) //ENDFIX!!! Korrigiert die Sperrdaten des Kassenberichts! //WICHTIG: Wenn das Kassenbuch gesperrt wird, MUSS auch der Kassenbericht gesperrt werden, zumindest solange sich RowState==Unchanged ist!!!
			{
				// The report carries no date, but the saved cash book is closed. The cash book's
				// date is written into the report, both in the database and locally.
				DatumSperrung = (DateTime)KassenBuchRow[DatumSperrung_BuchCol, DataRowVersion.Original];
				switch (KassenberichtRow.RowState)
				{
					case DataRowState.Unchanged:
						try
						{
							// Working on a one-row clone means the update command, built from the
							// table's SELECT property, can touch no other report rows.
							DataTable Blabla = KassenberichtTable.Clone();
							Blabla.ImportRow(KassenberichtRow);
							Blabla.Rows[0][DatumSperrung_BerichtCol.ColumnName] = DatumSperrung.Value;


							bool Success = true;
							using (IDbAccessHelpers helper = DbManager.CreateMainDbAccess("FixMissingSperrDate"))
							{

								helper.UpdateDataTable(Blabla, (string)Blabla.ExtendedProperties["SELECT"], (s, e) =>
							   {
								   if (!(e.EventArgs.Errors is null))
								   {
									   Success = false;
								   }
							   });
								// The local row takes the date and is accepted only when no
								// callback reported errors, so it stays Unchanged. Failures are
								// only traced, and the method still returns true.
								if (Success)
								{
									KassenberichtRow[DatumSperrung_BerichtCol] = DatumSperrung.Value;
									KassenberichtRow.AcceptChanges();
								}
							}
						}
						catch (Exception e3)
						{
							Trace.TraceError(ErrorHandler.GetDebugInfo(e3));
						}


						break;

					default:
						// A report with pending changes under a closed cash book is rejected.
						throw new InvalidDataException("Es wurden Änderungen in einem gesperrten KassenBuch gefunden. Dies ist nicht zulässig!");
				}
				return true;
			}
			else if (KassenBuchRow[DatumSperrung_BuchCol] is DateTime)
			{
				// The cash book is being closed right now. The report gets the same date only when
				// transition counts as closed.
				DatumSperrung = (DateTime)KassenBuchRow[DatumSperrung_BuchCol];
				if (IsLockedIfInTransition)
				{
					KassenberichtRow[DatumSperrung_BerichtCol] = DatumSperrung.Value;
				}
				return IsLockedIfInTransition;
			}
			// Neither row carries a closing date, saved or pending.
			DatumSperrung = null;
			return false;
		}

		#endregion

		/// <summary>
		/// Instanziert einen KassenbuchSperrHelper.
		/// </summary>
		/// <param name="SperrDatum"></param>
		public KassenBuchSperrHelper(DateTime SperrDatum, int PersonID_Eigen, TKassenBuchTyp_FixedChoice.ID KBTyp = TKassenBuchTyp_FixedChoice.ID.Normal)
		{

			this.SperrDatum = SperrDatum.Date;
			this.SperrMonat = new DateTime(SperrDatum.Date.Year, SperrDatum.Month, 1);

			this.PersonID_Eigen = PersonID_Eigen;
			this.KBTyp = KBTyp;

			// Matches cash books that are not deleted, start on or before SperrMonat, and have the
			// given type and person.
			var BestellungenDataAccessFilter =
				new ALL(new SqlConditionObjectArray<bool>(new SqlConditionObject<bool>[] {
						new EQUAL<eBit>(new FULLYQUALIFIEDFIELD<eBit>("TKassenbuch", "Geloescht"), CONST_LITERAL.FALSE_BIT),
						new LESSOREQUAL<DateTime>(KassenBuchHelpers.DatumStart, new LITERAL<DateTime>(SperrMonat)),
						new EQUAL<int>(KassenBuchHelpers.KassenBuchTyp_FixedChoiceID, new LITERAL<int>((int)KBTyp)),
						new EQUAL<int>(KassenBuchHelpers.PersonID, new LITERAL<int>(PersonID_Eigen)) }));

			//Lese Kassenbücher, die möglicherweise offen sind oder sich wenigstens gesperrt haben. Dort prüfe ich dann (vor allem) die aktive Kasse(n) auf beständigkeit
			this.DS = KassenbuchDataAccessSession.GetDataSet(BestellungenDataAccessFilter, 1);

			// Skipped when the query returned no tables, which leaves the history fields null.
			if (IsDataSetLoaded)
			{
				KassenbuchDetailHelper.CreateHistoryFilterFramework(DS.Tables["TKassenBuchDetail"], out Relation_DetailHistorie, out KassenBuchDetailID_calcInit, out IsCurrent);
			}
		}
		#region Methoden für Besonderen ZDAP-Kontext (Bündelung mehrerer Komponenten des gleichen Problems an einer Stelle)
		/// <summary>
		/// Lässt den Konstruktor einen bestehnden Kontext prüfen, indem bereits ein Kassenbuch von der DB geladen wurde. Sollte ein Sperrung der neuen Bestellungen nötig sein, wird 
		/// sichergestellt, dass das offene Kassenbuch gesperrt wird, während von der DB geladene Kassenbücher gerade erst In-Transition gesetzt wurden.
		/// </summary>
		/// <param name="DS"></param>
		public KassenBuchSperrHelper(FastSerializableDataSet DS)
		{
			this.isWorkingDataSet = true;

			this.DS = DS;

			// A wrapped data set takes the database's current date as its closing date.
			SperrDatum = DbAccessHelpers.Db_Now_Short;
			SperrMonat = new DateTime(SperrDatum.Date.Year, SperrDatum.Month, 1);
			// Stays -1 unless the row supplies an int Person or is new.
			PersonID_Eigen = -1;

			if (IsKassenbuchExisting)
			{
				DataColumn PersonIDCol = DataColumnParser.FindColumn("Person", MainTable);
				if (!(PersonIDCol is null))
				{
					object obj = MainRow[PersonIDCol];
					if (obj is int)
					{
						PersonID_Eigen = (int)obj;
					}
					else if (MainRow.RowState == DataRowState.Added)
					{
						// A new row without a person is given the own-data setting, which is
						// written into the row and kept. The cast assumes the setting is an int.
						PersonID_Eigen = (int)(MainRow[PersonIDCol] = SettingsManager.GetSetting(SettingsManager.GlobalSetting.Reference_EigeneDaten));
					}
				}

				DataColumn KassenBuchTypCol = DataColumnParser.FindColumn("KassenBuchTyp", MainTable);
				if (!(KassenBuchTypCol is null))
				{
					// Unboxing throws if the column holds DBNull.
					KBTyp = (TKassenBuchTyp_FixedChoice.ID)(int)MainRow[KassenBuchTypCol];
				}
			}
		}

		#region Convenience Attribute
		public bool IsDataSetLoaded { get { return !(DS is null) && DS.Tables.Count > 0; } }

		/// <summary>
		/// MainRow indexes row 0 and throws on an empty table, so callers check
		/// IsKassenbuchExisting first.
		/// </summary>
		private DataTable MainTable { get { return DS.Tables[0]; } }

		public bool IsKassenbuchExisting { get { return IsDataSetLoaded && DS.Tables[0].Rows.Count > 0; } }

		private DataRow MainRow { get { return MainTable.Rows[0]; } }
		#endregion
		#region Besondere Properties  (Bündelung mehrerer Komponenten des gleichen Problems an einer Stelle)
		/// <summary>
		/// True when a claim dated today or later belongs to a different computer or a different
		/// user. A claim from another computer dated yesterday gives false, because it is treated
		/// as expired.
		/// </summary>
		public bool IsKassenbuchReadOnly //Gibt zurück, ob das Kassenbuch als ReadOnly markiert wurde und nur einzusehen ist, da gerade auf einem anderen PC entsprechende Änderungen gefordert werden!
		{
			get
			{
				if (!IsKassenbuchExisting)
				{
					return false;
				}

				byte[] ComputerID = MainRow[colOffenComputerID] as byte[];
				object TimeStamp = MainRow[colOffenTimeStamp];
				if (!(ComputerID is null) && TimeStamp is DateTime)
				{
					if (((DateTime)TimeStamp).Date >= DateTime.Today)
					{
						return !CryptingHelpers.ByteArraysEqual(ComputerID, PrincipalAccess.CurrentIdentity.ComputerUID) || !MainRow[colOffenBenutzerID].Equals(PrincipalAccess.CurrentIdentity.BenutzerID);
					}
				}

				return false;
			}
		}
		/// <summary>
		/// For saved rows it reads the original values, so a claim only written locally and never
		/// accepted does not count. New rows use their current values. A matching saved claim is
		/// then confirmed against the database.
		/// </summary>
		public bool IsMyWriteAccess
		{
			get
			{
				if (!IsKassenbuchExisting)
				{
					return false;
				}

				bool NeueBestellung = MainRow.RowState == DataRowState.Added;

				byte[] ComputerID = NeueBestellung ? MainRow[colOffenComputerID] as byte[] : MainRow[colOffenComputerID, DataRowVersion.Original] as byte[];
				object BenutzerID = NeueBestellung ? MainRow[colOffenBenutzerID] : MainRow[colOffenBenutzerID, DataRowVersion.Original];

				if (IsKassenbuchExisting && !IsKassenbuchReadOnly && BenutzerID is int && PrincipalAccess.CurrentIdentity.BenutzerID.Equals(BenutzerID) && CryptingHelpers.ByteArraysEqual(ComputerID, PrincipalAccess.CurrentIdentity.ComputerUID))
				{
					return NeueBestellung || IsMyWriteAccessDB();
				}

				return false;
			}
		}
		#endregion
		/// <summary>
		/// Queries the database only while the cache is empty or last showed this user and
		/// computer. Once the cache shows anyone else, this instance answers false without asking
		/// again.
		/// </summary>
		private bool IsMyWriteAccessDB() //Soll(ten) eine Bestätigung definieren, dass in der aktuellen DB-Fassung der Besstellung diese tatsächlich für diesen Computer/Nutzer zum editieren freigegeben ist (um letzte Zweifel auszumerzen)
		{
			int PrimaryKey = (int)MainRow[DbManager.EnsurePrimaryKey(MainTable)[0]];
			byte[] ComputerID = PrincipalAccess.CurrentIdentity.ComputerUID;
			int BenutzerId = PrincipalAccess.CurrentIdentity.BenutzerID;

			bool NeuInitialisieren = lastDbBenutzerID is null & lastDbComputerID is null & lastDbTimeStamp is null;
			bool IstNichtGesperrt = lastDbBenutzerID is int && !(lastDbComputerID is null) && lastDbTimeStamp is DateTime && BenutzerId.Equals(lastDbBenutzerID) && CryptingHelpers.ByteArraysEqual(ComputerID, lastDbComputerID);

			if (NeuInitialisieren | IstNichtGesperrt)
			{
				byte[] DbComputerID;
				object DbBenutzerID, DbTimeStamp;
				if (!GetSperrInfoFromDB(PrimaryKey, out DbComputerID, out DbBenutzerID, out DbTimeStamp))
					return false;
				lastDbComputerID = DbComputerID;
				lastDbBenutzerID = DbBenutzerID;
				lastDbTimeStamp = DbTimeStamp;
				// Unlike the cache check above, the fresh comparison ignores the timestamp, so an
				// expired claim of our own still counts.
				IstNichtGesperrt = BenutzerId.Equals(lastDbBenutzerID) && CryptingHelpers.ByteArraysEqual(ComputerID, lastDbComputerID);
				return IstNichtGesperrt;
			}
			else
				return false;
		}
		/// <summary>
		/// Reads the claim columns for one key. Returns false, with all outputs null, unless
		/// exactly one row comes back.
		/// </summary>
		public static bool GetSperrInfoFromDB(int PrimaryKey, out byte[] OffenComputerID, out object OffenBenutzerID, out object OffenTimeStamp)
		{
			OffenComputerID = null;
			OffenBenutzerID = null;
			OffenTimeStamp = null;

			using (IDbAccessHelpers Access = DbManager.CreateMainDbAccess("MyLockKassenbuchCheck"))
			{
				DataTable GetData = Access.DbQueryTable(string.Format("SELECT [{0}], [{1}], [{2}] FROM [TKassenBuch] WHERE [KassenBuchID]={3}", colOffenComputerID, colOffenBenutzerID, colOffenTimeStamp, PrimaryKey));
				if (GetData.Rows.Count != 1)
				{
					return false;
				}
				else
				{
					DataRow DbRow = GetData.Rows[0];
					OffenComputerID = DbRow[colOffenComputerID] as byte[];
					OffenBenutzerID = DbRow[colOffenBenutzerID];
					OffenTimeStamp = DbRow[colOffenTimeStamp];
				}
				return true;
			}
		}

		/// <summary>
		/// Claims the edit lock for the current computer and user. It checks local state, then the
		/// database, then writes the claim locally and, for saved rows, to the database as well.
		/// </summary>
		public bool RequestWriteAccess() //Mit DEM aufruf wird auch in der Datenbank geprüft, ob eine Kassenbuch nicht gesperrt ist
		{
			if (!isWorkingDataSet) return false;
			if (!IsKassenbuchExisting)
			{
				return false;
			}
			// Refusing a row with pending edits ensures the AcceptChanges below accepts only the
			// claim columns written here.
			if (MainRow.RowState == DataRowState.Modified) //RowStates Deleted und Detached sollten nicht vorkommen bzw. wollen wir hier nicht berücksichtigen!
			{
				return false;
			}

			if (IsKassenbuchReadOnly && !IsMyWriteAccess)
			{
				return false;
			}

			try
			{
				if (MainRow.RowState != DataRowState.Added)
				{
					byte[] DbComputerID;
					object DbBenutzerID, DbTimeStamp;
					// Another party's claim in the database that is dated today or later blocks
					// the request, even if the local row looks free.
					if (GetSperrInfoFromDB((int)MainRow[DbManager.EnsurePrimaryKey(MainTable)[0]], out DbComputerID, out DbBenutzerID, out DbTimeStamp)
						&& !(DbComputerID is null) && DbTimeStamp is DateTime && ((DateTime)DbTimeStamp).Date >= DateTime.Today
						&& (!CryptingHelpers.ByteArraysEqual(DbComputerID, PrincipalAccess.CurrentIdentity.ComputerUID) || !PrincipalAccess.CurrentIdentity.BenutzerID.Equals(DbBenutzerID)))
					{
						return false;
					}
				}

				DateTime Now = DbAccessHelpers.Db_Now_Short;

				MainRow[colOffenComputerID] = PrincipalAccess.CurrentIdentity.ComputerUID;
				// The claim date is SperrDatum, captured at construction, not the moment of the
				// request.
				MainRow[colOffenTimeStamp] = SperrDatum;
				MainRow[colOffenBenutzerID] = PrincipalAccess.CurrentIdentity.BenutzerID;

				MainRow[colTouchDate] = Now;

				//Prüfung auf Access ist nur beim ersten Mal nötig!! //Aktualisieren in der Datenbank erst nötig, wenn der erste Zugriff auf das Kassenbuch entsteht, um andere Benutzer nicht unnötig auszusperren!
				if (MainRow.RowState != DataRowState.Added)
				{
					using (IDbAccessHelpers Access = DbManager.CreateMainDbAccess("LockKassenbuch"))
					{
						int PrimaryKey = (int)MainRow[DbManager.EnsurePrimaryKey(MainTable)[0]];

						Access.UpdateData("TKassenBuch", $"WHERE KassenBuchID={PrimaryKey}", new string[] { colOffenComputerID, colOffenTimeStamp, colOffenBenutzerID, colTouchDate }, new object[] { PrincipalAccess.CurrentIdentity.ComputerUID, SperrDatum, PrincipalAccess.CurrentIdentity.BenutzerID, Now });
					}
					// Accepting makes the claim the row's original values, which IsMyWriteAccess
					// reads for saved rows.
					MainRow.AcceptChanges();
				}
				return true;
			}
			catch (Exception ex)
			{
				Trace.TraceError(ErrorHandler.GetDebugInfo(ex));
				// Drops the local claim when the database write failed, so the row does not show a
				// lock it does not hold.
				if (MainRow.RowState == DataRowState.Modified)
				{
					MainRow.RejectChanges();
				}
			}

			return false;
		}

		/// <summary>
		/// Releases only a claim held by the current identity. The cleared columns stay pending in
		/// the row, and the database is written only when updateToDb is set.
		/// </summary>
		public bool FreeWriteAccessInDataSet(bool updateToDb = false)
		{
			if (!isWorkingDataSet) return false;
			if (!IsKassenbuchExisting)
			{
				return false;
			}

			if (!IsMyWriteAccess)
			{
				return false;
			}
			try
			{
				MainRow[colOffenComputerID] = DBNull.Value;
				MainRow[colOffenTimeStamp] = DBNull.Value;
				MainRow[colOffenBenutzerID] = DBNull.Value;

				if (updateToDb)
				{
					DateTime Now = DbAccessHelpers.Db_Now_Short;
					MainRow[colTouchDate] = Now;

					using (IDbAccessHelpers Access = DbManager.CreateMainDbAccess("LockKassenbuch"))
					{
						int PrimaryKey = (int)MainRow[DbManager.EnsurePrimaryKey(MainTable)[0]];

						Access.UpdateData("TKassenBuch", $"WHERE KassenBuchID={PrimaryKey}", new string[] { colOffenComputerID, colOffenTimeStamp, colOffenBenutzerID, colTouchDate }, new object[] { TypedDbNull<byte[]>.Value, TypedDbNull<DateTime>.Value, TypedDbNull<int>.Value, Now });
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				Trace.TraceError(ErrorHandler.GetDebugInfo(ex));
			}

			return false;
		}

		/// <summary>
		/// Returns null unless another party holds a current claim. The user ID cached from the
		/// database is preferred over the row's value.
		/// </summary>
		public PrincipalAccess.OfficeKitIdentity CurrentlyInUseBy //Benutzer herausfinden, der momentan im Kassenbuch einträge hinzufügt oder bearbeitet!
		{
			get
			{
				if (!IsKassenbuchReadOnly)
				{
					return null;
				}

				object BenutzerID = lastDbBenutzerID is int ? lastDbBenutzerID : MainRow[colOffenBenutzerID];
				if (!(BenutzerID is int))
				{
					return null;
				}

				return PrincipalAccess.QueryUserInfoFor((int)BenutzerID);
			}
		}

		/// <summary>
		/// Closed means either another party's current edit claim or a closing date on the cash
		/// book row.
		/// </summary>
		public bool IsKassenbuchGesperrt // Kombination abfragen, da Sperrung über ReadOnly geregelt wird und die eigenen des späteren Hinzufügender Zeier-Anteile ja wieder mit gesperrt (aufgehoben) werden sollen
		{ get { return IsKassenbuchReadOnly || (IsKassenbuchExisting && MainRow["DatumSperrung"] is DateTime); } }

		public bool IsTagesSperrungBereitsKorrekt => IsKassenbuchGesperrt || IsGesperrt(SperrDatum);

		/// <summary>
		/// Walks the current history detail rows from newest to oldest, by date and then by lfd
		/// Nummer. With entries on days 10, 8 and 5, asking for day 8 first meets day 10. If day 10
		/// is closed the result is true; if not, it moves on to day 8, whose own closing date
		/// decides. Asking for day 12 gives false at once, and rows without a date are skipped.
		/// </summary>
		internal bool IsGesperrt(DateTime dateTime)
		{
			string filter = KassenbuchDetailHelper.GetHistoryRowFilter(false);
			DataTable KBDetail = DS.Tables["TKassenBuchDetail"];
			DataColumn DatumColumn = DataColumnParser.FindColumn("Datum", KBDetail);
			DataColumn lfdNummerColumn = DataColumnParser.FindColumn("lfd Nummer", KBDetail);
			DataColumn DatumSperrungColumn = DataColumnParser.FindColumn("DatumSperrung", KBDetail);
			string sort = $"[{DatumColumn.ColumnName}] DESC, [{lfdNummerColumn.ColumnName}] DESC";

			DataView dv = new DataView(KBDetail, filter, sort, DataViewRowState.CurrentRows);


			foreach (object itm in dv)
			{
				DataRow row = ((DataRowView)itm).Row;


				if (row[DatumColumn] is DateTime LETZTES_FOUND_DATUM)
				{
					if (dateTime <= LETZTES_FOUND_DATUM)
					{
						if (row[DatumSperrungColumn] is DateTime)
						{
							return true;
						}
						else
						{
							if (dateTime == LETZTES_FOUND_DATUM)
							{
								return false;
							}
							else
							{
								continue;
							}
						}
					}
					else
					{
						return false;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Acts only on a queried cash book. Writes the closing date, and optionally TouchDate,
		/// into the main row and saves the table. A cash book that is already closed returns true
		/// without writing.
		/// </summary>
		internal bool KassenbuchSperren(DateTime SperrDatum, bool SetTouchDate = true)
		{
			if (isWorkingDataSet) return false;

			if (IsKassenbuchGesperrt)
			{
				return true;
			}

			if (!IsKassenbuchExisting)
			{
				return false;
			}

			MainRow["DatumSperrung"] = SperrDatum.Date;

			if (SetTouchDate)
			{
				MainRow[colTouchDate] = DbAccessHelpers.Db_Now_Short;
			}

			PrintJobPersonEigenFremdHandling.PersistPersonEigen(DS, null, null);

			// Each callback overwrites success, so the result reflects the status of the last one
			// raised.
			bool success = true;
			Exception saveException = null;
			using (IDbAccessHelpers helper = DbManager.CreateMainDbAccess("KassBuSperren"))
				helper.UpdateDataTable(MainTable, (string)MainTable.ExtendedProperties["SELECT"], (s, e) =>
				{
					success = e.EventArgs.Status == UpdateStatus.Continue;
					saveException = e.EventArgs.Errors;
				});


			return success;
		}
		/// <summary>
		/// Reads the edit claim either from the database, when checkOnline is set, or from the
		/// given row. Returns true with the editor and claim date when the user ID is an int and
		/// the date is a DateTime. Unlike IsKassenbuchReadOnly, it does not check whether the claim
		/// has expired.
		/// </summary>
		internal static bool IsInUse(DataRow KassenBuchRow, out PrincipalAccess.OfficeKitIdentity CurrentEditor, out DateTime InUseSince, bool checkOnline = false)
		{
			DataTable KassenBuchTable = KassenBuchRow.Table;
			// MaxValue and null are the results reported whenever no claim is found.
			InUseSince = DateTime.MaxValue;
			CurrentEditor = null;

			object BenutzerID, TimeStamp;
			if (checkOnline)
			{
				if (!GetSperrInfoFromDB((int)KassenBuchRow[DbManager.EnsurePrimaryKey(KassenBuchTable)[0]], out _, out BenutzerID, out TimeStamp))
					return false;
			}
			else
			{
				DataColumn BenutzerIDCol = DataColumnParser.FindColumn(colOffenBenutzerID.Substring(0, colOffenBenutzerID.Length - 2), KassenBuchTable);
				DataColumn Timestampol = DataColumnParser.FindColumn(colOffenTimeStamp, KassenBuchTable);

				if (BenutzerIDCol is null || Timestampol is null)
				{
					return false;
				}

				BenutzerID = KassenBuchRow[BenutzerIDCol];
				TimeStamp = KassenBuchRow[Timestampol];
			}


			if (BenutzerID is int && TimeStamp is DateTime)
			{

				CurrentEditor = PrincipalAccess.QueryUserInfoFor((int)BenutzerID);
				InUseSince = (DateTime)TimeStamp;


				return true;
			}

			return false;
		}
		#endregion


	}
}
