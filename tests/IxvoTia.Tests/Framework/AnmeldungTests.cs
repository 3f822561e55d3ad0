using Xunit;

namespace IxvoTia.Tests.Framework
{
	[Collection("Programm")]
	public class AnmeldungTests
	{
		private readonly HinterDerLizenz programm;
		public AnmeldungTests(HinterDerLizenz programm) { this.programm = programm; }

		/// <summary>
		/// Hinter der Lizenz: UserManagement prüft Kennwort, Computerprofil und Mandant und setzt den Principal mit der
		/// Mandantenlizenz der Testlizenz (SetPrincipal, ValidateLicense über die Users.info-Angaben der Sitzung).
		/// </summary>
		[Fact]
		public void Anmeldung_hinter_der_Lizenz_setzt_Benutzer_Mandant_und_Testlizenz()
		{
			Assert.Equal("Administrator|Muster GmbH|True", programm.Lauf.Anmeldung());
		}
	}
}
