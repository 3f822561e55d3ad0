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
			for (DateTime bis = DateTime.Now.AddMinutes(1); DateTime.Now < bis && programm.Lauf.ImFenster(Programmlauf.Hauptmenue, f =>
			{
				using (var db = IxvoTia.OfficeKit.Plugin.DbManager.CreateMainDbAccess("Test"))
					return Convert.ToString(db.ExecuteScalarExt("SELECT COUNT(*) FROM [TPlugin]"));
			}) == "0"; )
				Thread.Sleep(200);
		}

		/// <summary>In der Domäne, die das Fenster zeigt: die Werte der ersten Zeile der Abfrage (Argument) auf der Mandantendatenbank.</summary>
		private static string Abfrage(Form fenster)
		{
			using (var db = IxvoTia.OfficeKit.Plugin.DbManager.CreateMainDbAccess("Test"))
				return string.Join("|", db.DbQueryTable(Programmlauf.Argument).Rows[0].ItemArray.Select(w => w is DateTime d ? d.ToString("yyyy-MM-dd")
					: w is decimal z ? z.ToString("0.00", CultureInfo.InvariantCulture) : Convert.ToString(w, CultureInfo.InvariantCulture)));
		}

		/// <summary>Die Maske ist sichtbar und zeigt im Positionen-Grid die Vorlagezeile des neuen Buchs (ohne Beschreibung).</summary>
		private static string Positionen(Form maske)
		{
			var grid = (DataGridView)ImPlugin.Feld(maske, "DGVPositionen");
			return maske.Visible && grid.DataSource != null ? grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow) + ":"
				+ grid.Rows[0].Cells[grid.Columns.Cast<DataGridViewColumn>().First(c => c.DataPropertyName.EndsWith("_Beschreibung")).Index].Value : null;
		}

		/// <summary>
		/// „Aktuelles offenes Laden-Kassenbuch“: gibt es für den laufenden Monat noch keins, legt die Maske es an und speichert es
		/// sofort (Typ 1, Beginn am Ersten des Monats, Anfangsbestand aus dem Endbestand des letzten, hier 0, Beschriftung „Erzeugt
		/// am …“); seine erste Position ist die Kopie der Vorlagezeile. Die Maske antwortet danach (sie setzt beim Anzeigen den Fokus
		/// in die erste Spalte des Grids).
		/// </summary>
		[Fact]
		public void Aktuelles_Kassenbuch_wird_fuer_den_Monat_angelegt()
		{
			HauptmenueBereit();
			programm.Lauf.MenueeintragOeffnen("Aktuelles offenes Laden-Kassenbuch");
			try
			{
				string positionen = null;
				for (DateTime bis = DateTime.Now.AddMinutes(1); (positionen = programm.Lauf.ImFenster("KassenbuchDiskret", Positionen)) == null && DateTime.Now < bis; )
					Thread.Sleep(200);
				Assert.Equal("1:", positionen);
				var erster = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
				Assert.Equal(erster.ToString("yyyy-MM-dd") + "|0.00|Erzeugt am |1", programm.Lauf.ImFenster("KassenbuchDiskret", Abfrage,
					argument: "SELECT b.[DatumStart], b.[BestandAnfang], SUBSTRING(b.[Beschriftung], 1, 11), (SELECT COUNT(*) FROM [TKassenBuchDetail] d WHERE d.[KassenBuchID] = b.[KassenBuchID]) "
						+ "FROM [TKassenBuch] b WHERE b.[KassenBuchTyp_FixedChoiceID] = 1"));
			}
			finally
			{
				programm.Aufraeumen("MessageBoxForm", "KassenbuchDiskret");
			}
		}
	}
}
