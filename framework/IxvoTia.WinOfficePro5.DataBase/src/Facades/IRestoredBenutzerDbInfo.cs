using IxvoTia.OfficeKit.DataBase.Maintenance;

namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
	/// <summary>
	/// Benutzerdatenbank, die aus einer Sicherung wiederhergestellt wird.
	/// </summary>
	public interface IRestoredBenutzerDbInfo : IBenutzerDbInfo
	{
		MSSqlServer.ServerType OriginalSqlServerType { get; }
		string OriginalServerName { get; }
		string OriginalSharedFolder { get; }
	}
}
