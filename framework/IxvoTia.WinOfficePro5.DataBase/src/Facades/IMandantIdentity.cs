using System;

namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
	/// <summary>
	/// Woran ein Mandant in der Benutzerdatenbank erkannt wird: interner Name, Datenbank-ID und
	/// Lizenz.
	/// </summary>
	public interface IMandantIdentity
	{
		string Name { get; }
		byte[] DataBaseID { get; }
		Guid? LicenseID { get; }
	}
}
