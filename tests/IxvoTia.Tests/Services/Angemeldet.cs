using System.Linq;
using System.Reflection;
using System.Threading;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.Tests.Framework;

namespace IxvoTia.Tests.Services
{
	/// <summary>
	/// Angemeldet (vorläufig, bis die gemeinsame Vorrichtung hinter der Lizenz da ist): Benutzer "Admin" am Mandanten
	/// aus dem Erststart, mit der Testlizenz des Programms.
	/// </summary>
	internal static class Angemeldet
	{
		public static void Als(Erststart erst)
		{
			var lizenz = MainLicense.CreateTestLicense("OF");
			var benutzer = new PrincipalAccess.OfficeKitIdentity("Admin", "KIT", new byte[] { 1, 2, 3, 4 }, 1, null, "Admin", null, null, null, null, 1, erst.FirmenSchluessel);
			Thread.CurrentPrincipal = (IxvoTia.OfficeKit.OfficeKitPrincipal)typeof(IxvoTia.OfficeKit.OfficeKitPrincipal).GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance).Single().Invoke(new object[]
				{ benutzer, null, false, "OF_Muster", "Muster", lizenz.Clients_Unfiltered[0].ClientUID, erst.MandantDb, DataBaseTypes.SqlServer, erst.BenutzerDb, DataBaseTypes.SqlServer, lizenz, null });
		}
	}
}
