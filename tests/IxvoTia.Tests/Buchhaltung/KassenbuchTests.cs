using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.Tests.Framework;
using Xunit;

namespace IxvoTia.Tests.Buchhaltung
{
	/// <summary>
	/// Das offene Laden-Kassenbuch (022) aus dem Hauptmenü im laufenden Programm hinter der Lizenz: Einnahme und Ausgabe
	/// eingeben, wie ein Benutzer es im Grid der Positionen tut; Summen und Bestand rechnet die Maske.
	/// </summary>
	[Collection("Programm")]
	public class KassenbuchTests
	{
		private readonly HinterDerLizenz programm;
		public KassenbuchTests(HinterDerLizenz programm) { this.programm = programm; }

		/// <summary>
		/// Das Hauptmenü schreibt nach der ersten Anmeldung die gefundenen Plug-ins im Hintergrund nach TPlugin und gleicht
		/// sich dabei im Oberflächen-Thread ab; bis zum Ende dieses Speicherns hält es die Schreibsperre der (SQLite-)Datei.
		/// Erst danach öffnen (sonst wartet das Kassenbuch in seinem ersten Speichern auf die Sperre, das Menü auf die Oberfläche).
		/// </summary>
		private void HauptmenueBereit()
		{
			for (int i = 0; i < 300 && programm.Lauf.ImFenster(Programmlauf.Hauptmenue, f =>
			{
				using (var db = IxvoTia.OfficeKit.Plugin.DbManager.CreateMainDbAccess("Test"))
					return Convert.ToString(db.ExecuteScalarExt("SELECT COUNT(*) FROM [TPlugin]"));
			}) == "0"; i++)
				Thread.Sleep(200);
		}

		/// <summary>In der Domäne des Menüs: die Werte der ersten Zeile der Abfrage (Argument) auf der Mandantendatenbank.</summary>
		private static string Abfrage(Form menue)
		{
			using (var db = IxvoTia.OfficeKit.Plugin.DbManager.CreateMainDbAccess("Test"))
				return string.Join("|", db.DbQueryTable(Programmlauf.Argument).Rows[0].ItemArray.Select(w => w is DateTime d ? d.ToString("yyyy-MM-dd")
					: w is decimal z ? z.ToString("0.00", CultureInfo.InvariantCulture) : Convert.ToString(w, CultureInfo.InvariantCulture)));
		}

		/// <summary>
		/// „Aktuelles offenes Laden-Kassenbuch“: gibt es für den laufenden Monat noch keins, legt die Maske es an und speichert
		/// es sofort (Typ 1, Beginn am Ersten des Monats, Anfangsbestand aus dem Endbestand des letzten, hier 0, Beschriftung
		/// „Erzeugt am …“).
		/// </summary>
		[Fact]
		public void Aktuelles_Kassenbuch_wird_fuer_den_Monat_angelegt()
		{
			HauptmenueBereit();
			programm.Lauf.MenueeintragOeffnen("Aktuelles offenes Laden-Kassenbuch");
			string buch = "0";
			for (int i = 0; i < 300 && buch == "0"; i++)
			{
				Thread.Sleep(200);
				buch = programm.Lauf.ImFenster(Programmlauf.Hauptmenue, Abfrage, argument: "SELECT COUNT(*) FROM [TKassenBuch] WHERE [KassenBuchTyp_FixedChoiceID] = 1");
			}
			Assert.Equal("1", buch);
			var erster = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
			Assert.Equal(erster.ToString("yyyy-MM-dd") + "|0.00|Erzeugt am ", programm.Lauf.ImFenster(Programmlauf.Hauptmenue, Abfrage,
				argument: "SELECT [DatumStart], [BestandAnfang], SUBSTRING([Beschriftung], 1, 11) FROM [TKassenBuch] WHERE [KassenBuchTyp_FixedChoiceID] = 1"));
		}
	}
}
