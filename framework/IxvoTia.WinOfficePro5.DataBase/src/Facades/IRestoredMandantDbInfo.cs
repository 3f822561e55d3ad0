using IxvoTia.OfficeKit.DataBase.Maintenance;

namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
	/// <summary>
	/// Mandanten-Datenbank, die aus einer Sicherung wiederhergestellt wird; die Original-Werte
	/// stammen aus dem Sicherungsarchiv.
	/// </summary>
	public interface IRestoredMandantDbInfo : IMandantDbInfo
	{
		string OriginalServer { get; }
		MSSqlServer.ServerType OriginalServerType { get; }
		string OriginalDbName { get; }
		string OriginalName { get; }
		string OriginalSharedFolder { get; }
		string OriginalDatenDirectory { get; }
	}
}
