using System;
using System.Data;
using System.IO;
using System.Linq;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.Helpers;

namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
	/// <summary>
	/// Zustand eines Mandanten, wie ihn das Löschen eines Mandanten vorfindet: bekannt
	/// (registriert) und welche seiner Teile erreichbar sind.
	/// </summary>
	[Flags]
	public enum MandantState
	{
		Unknown = 0,
		Known = 1,
		DbServerAvailable = 2,
		ShareAvailable = 4,
		DataDirectoryAvailable = 8,
		DataFilesAvailable = 16,
		DataBaseAvailable = 32,
		AllAvailable = Known | DbServerAvailable | ShareAvailable | DataDirectoryAvailable | DataFilesAvailable | DataBaseAvailable,
	}

	/// <summary>
	/// Eine Datenbank des Programms (Mandant oder Benutzerdatenbank) mit ihrem Ort, ihren Dateien,
	/// ihrer Freigabe und ihrer Registrierung in der Benutzerdatenbank.
	/// </summary>
	public sealed class OFDataBaseInfo : IMandantDbInfoExt
	{
		public OFDataBaseInfo(string AnzeigeName, string Name, string DbName, string Server, MSSqlServer.ServerType ServerType, string[] DbDateien, string SharedFolder)
		{
			this.AnzeigeName = AnzeigeName;
			this.Name = Name;
			this.DbName = DbName;
			this.Server = Server;
			this.ServerType = ServerType;
			this.DbDateien = DbDateien;
			this.SharedFolder = SharedFolder;
		}

		public string AnzeigeName { get; private set; }
		public string DisplayName => AnzeigeName;
		/// <summary>Interner Name des Mandanten.</summary>
		public string Name { get; private set; }
		public string DbName { get; private set; }
		public string Server { get; private set; }
		public MSSqlServer.ServerType ServerType { get; private set; }
		public string[] DbDateien { get; private set; }
		public string SharedFolder { get; private set; }

		/// <summary>Verzeichnis der Datenbankdateien: das der ersten Datei.</summary>
		public string DatenDirectory
		{
			get { return DbDateien == null ? null : DbDateien.Where(f => !string.IsNullOrEmpty(f)).Select(Path.GetDirectoryName).FirstOrDefault(); }
		}

		public byte[] DataBaseID { get; internal set; }
		public ArrayKey<byte>[] DbIdHistory { get; internal set; }
		public Guid? LicenseID { get; internal set; }
		public bool IsBenutzerDb { get; internal set; }
		public bool IsEinzelplatzEinrichtung => ServerType == MSSqlServer.ServerType.SqlServerExpressLocalDb;
		/// <summary>Die Zeile des Mandanten in TDataBase der Benutzerdatenbank.</summary>
		public DataRow MandantRow { get; internal set; }

		private string _ServerVersion;
		/// <summary>Produktversion des Servers; leer, wenn er nicht erreichbar ist.</summary>
		public string ServerVersion
		{
			get
			{
				if (_ServerVersion == null)
				{
					try
					{
						_ServerVersion = MSSqlServer.GetServerVersion(ServerType, Server);
					}
					catch (Exception)
					{
						_ServerVersion = string.Empty;
					}
				}
				return _ServerVersion;
			}
		}

		private MandantState? _MandantState;
		/// <summary>
		/// Wird beim ersten Lesen ermittelt: registriert ist der Mandant mit Zeile oder Datenbank-ID;
		/// geprüft werden Server, Freigabe, Verzeichnis, Dateien und die Datenbank auf dem Server.
		/// </summary>
		public MandantState MandantState
		{
			get
			{
				if (!_MandantState.HasValue)
					_MandantState = DetermineState();
				return _MandantState.Value;
			}
		}

		private MandantState DetermineState()
		{
			var state = MandantState.Unknown;
			if (MandantRow != null || DataBaseID != null)
				state |= MandantState.Known;
			if (!string.IsNullOrEmpty(SharedFolder) && Directory.Exists(SharedFolder))
				state |= MandantState.ShareAvailable;
			var dir = DatenDirectory;
			if (!string.IsNullOrEmpty(dir) && Directory.Exists(dir))
				state |= MandantState.DataDirectoryAvailable;
			if (DbDateien != null && DbDateien.Length > 0 && DbDateien.All(File.Exists))
				state |= MandantState.DataFilesAvailable;
			if (MSSqlServer.IsServerValid(Server, out _))
			{
				try
				{
					var db = MSSqlServer.HasDbWithName(DbName, Server, ServerType, false);
					state |= MandantState.DbServerAvailable;
					if (db != null)
						state |= MandantState.DataBaseAvailable;
				}
				catch (Exception)
				{
				}
			}
			return state;
		}

		public override string ToString()
		{
			return $"{AnzeigeName} ({DbName} auf {Server})";
		}
	}
}
