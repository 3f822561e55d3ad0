namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
	/// <summary>
	/// Führt die Aufträge aller Sitzungen einer Benutzerdatenbank aus; Dispose schließt sie ab.
	/// </summary>
	public interface IBenutzerDbAccessSessionEngine : IBenutzerDbAccessSession
	{
	}
}
