namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
	/// <summary>
	/// Mandanten-Datenbank, die auch ihren Anzeigenamen kennt.
	/// </summary>
	public interface IMandantDbInfoExt : IMandantDbInfo
	{
		string DisplayName { get; }
	}
}
