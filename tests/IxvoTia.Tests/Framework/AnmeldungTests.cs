using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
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
		/// Schließt der Benutzer das Fenster, in dem die Kennwortabfrage wartet, bricht die Abfrage die Anmeldung ab
		/// (LogonAbortException), statt weiter auf einen Knopf des entsorgten Steuerelements zu warten.
		/// </summary>
		[Fact]
		public void Geschlossenes_Fenster_beendet_die_wartende_Kennwortabfrage()
		{
			Exception ergebnis = null;
			var fensterThread = new Thread(() =>
			{
				using (var fenster = new Form())
				{
					var abfrage = new IxvoTia.OfficeKit.Logon.EnterPasswordControl { Dock = DockStyle.Fill };
					fenster.Controls.Add(abfrage);
					fenster.Show();
					var schliessen = new System.Windows.Forms.Timer { Interval = 300 };
					schliessen.Tick += (s, e) => { schliessen.Stop(); fenster.Close(); };
					schliessen.Start();
					try { abfrage.ShowDialog("Administrator", 1); }
					catch (Exception ex) { ergebnis = ex; }
				}
			}) { IsBackground = true };
			fensterThread.SetApartmentState(ApartmentState.STA);
			fensterThread.Start();
			Assert.True(fensterThread.Join(TimeSpan.FromSeconds(20)), "Die Kennwortabfrage wartet nach dem Schließen des Fensters weiter.");
			Assert.IsType<IxvoTia.OfficeKit.Logon.LogonAbortException>(ergebnis);
		}

		/// <summary>
		/// Die Unterversion (bei der Testlizenz der Vermerk der Testversion), die der Start nach der Anmeldung in den
		/// Startbildschirm schreibt, liegt vor dem Bild, das die ganze Fläche füllt.
		/// </summary>
		[Fact]
		public void Startbildschirm_zeigt_die_Unterversion_vor_dem_Bild()
		{
			using (var splash = new IxvoTia.OfficeKit.SplashScreenBase())
			{
				var unterversion = (Label)typeof(IxvoTia.OfficeKit.SplashScreenBase).GetField("SubVersionInfo",
					System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(splash);
				unterversion.Text = "Testversion";
				Assert.Same(unterversion, unterversion.Parent.GetChildAtPoint(new System.Drawing.Point(unterversion.Left + 5, unterversion.Top + 5)));
			}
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
