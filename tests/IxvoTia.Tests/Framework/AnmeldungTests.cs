using System;
using System.IO;
using System.Linq;
using System.Threading;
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

		/// <summary>
		/// Der Menüeintrag „Benutzer (verwalten)“ geht den Weg des Befehls #Internal.UserManagement.Allgemein+Benutzer: der
		/// Administrator hat das Recht, das Programm fragt nach dem Neustart in die Benutzerverwaltung (DBADMINISTRATION), der
		/// wieder an der Lizenz hielte; der Lauf antwortet nicht mit Ja.
		/// </summary>
		[Fact]
		public void Benutzerverwaltung_aus_dem_Menue_fragt_nach_dem_Neustart()
		{
			const string frage = "Sicherheits-Rückfrage: Um diese Aufgaben ausführen zu können muß neu gestartet werden. Soll jetzt neu gestartet werden?";
			programm.Lauf.MenueeintragOeffnen("Benutzer (verwalten)");
			for (int i = 0; i < 100 && !programm.Lauf.Meldungen().Contains(frage); i++)
				Thread.Sleep(200);
			Assert.Contains(frage, programm.Lauf.Meldungen());
		}

		/// <summary>
		/// Ein neuer Mandant (wie MandantNeu unter seiner Lizenzseite ihn anlegt) steht in der Mandantenwahl der Anmeldung;
		/// vollständig gelöscht (MandantLoeschen) ist er dort fort und mit ihm sein Datenverzeichnis.
		/// </summary>
		[Fact]
		public void Neuer_Mandant_in_der_Mandantenwahl_geloeschter_fort_mit_seinen_Dateien()
		{
			string verzeichnis = programm.Lauf.MandantAnlegen("Zweit");
			Assert.True(Directory.EnumerateFiles(verzeichnis).Any());
			Assert.Equal(new[] { "Muster GmbH", "Zweit GmbH" }, programm.Lauf.Mandantenwahl().OrderBy(m => m));

			programm.Lauf.MandantLoeschen("Zweit GmbH");
			Assert.Equal(new[] { "Muster GmbH" }, programm.Lauf.Mandantenwahl());
			Assert.False(Directory.Exists(verzeichnis));
		}
	}
}
