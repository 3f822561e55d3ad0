using IxvoTia.OfficeKit.Helpers;

namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
	/// <summary>
	/// Die Datenbank eines Mandanten: Ort, Identität, Dateien und die Folge der Datenbank-IDs, die
	/// sie bisher hatte.
	/// </summary>
	public interface IMandantDbInfo : IDbInfo, IMandantIdentity
	{
		string[] DbDateien { get; }
		ArrayKey<byte>[] DbIdHistory { get; }
		bool IsEinzelplatzEinrichtung { get; }
	}
}
