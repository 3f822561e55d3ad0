using IxvoTia.WinOfficePro5.DataBase.BackupArchives;

namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
	/// <summary>
	/// Ein wiederherstellbarer Block einer Sicherung (Benutzerdatenbank oder Mandant) mit der
	/// Antwort, wie er wiederhergestellt werden soll.
	/// </summary>
	public interface IRestoreRequestItem<InfoType> where InfoType : DataBaseBackupTypeInfo
	{
		/// <summary>Schlüssel des Blocks im Archiv (beim Mandanten sein Name).</summary>
		string Key { get; }
		InfoType Info { get; }
		BackupInfo BackupInfo { get; }
		/// <summary>Wie wiederhergestellt wird; null, solange nicht gefragt wurde.</summary>
		RestoreOptions Answer { get; set; }
	}
}
