using IxvoTia.OfficeKit.DataBase.Maintenance;

namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
	/// <summary>
	/// Wo eine Datenbank liegt: Server, Servertyp, Datenbankname, Verzeichnis der Datenbankdateien
	/// und die Freigabe für die gemeinsamen Dateien.
	/// </summary>
	public interface IDbInfo
	{
		string Server { get; }
		MSSqlServer.ServerType ServerType { get; }
		string DbName { get; }
		string DatenDirectory { get; }
		string SharedFolder { get; }
	}
}
