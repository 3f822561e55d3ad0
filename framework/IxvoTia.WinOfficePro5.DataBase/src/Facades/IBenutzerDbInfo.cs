namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
	/// <summary>
	/// Die Benutzerdatenbank; Änderungen an den Mandanten-Registrierungen laufen über eine
	/// Zugriffssitzung.
	/// </summary>
	public interface IBenutzerDbInfo : IDbInfo
	{
		string[] DataBaseFileNames { get; }
		IBenutzerDbAccessSession GetDbTodosAccessSession();
	}
}
