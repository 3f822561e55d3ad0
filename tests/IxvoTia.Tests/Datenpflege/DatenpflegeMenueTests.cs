using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.Tests.Framework;
using static IxvoTia.Tests.Framework.ImPlugin;
using Xunit;

namespace IxvoTia.Tests.Datenpflege
{
	/// <summary>
	/// Datenpflege (009) aus dem Hauptmenü des laufenden Programms hinter der Lizenz. Die DATEV-Exporte mit der Zusatzlizenz OF.PL.DATEV
	/// (nur in der Testlizenz dieses Laufs): die vorher erfassten Einträge in der Liste gewählt, „Exportieren“, die Datei im Dateidialog;
	/// doppelte Kunden zusammenführen.
	/// </summary>
	[Collection("Programm")]
	public class DatenpflegeMenueTests : IDisposable
	{
		private const BindingFlags Intern = BindingFlags.NonPublic | BindingFlags.Instance;
		private readonly HinterDerLizenz programm;
		public DatenpflegeMenueTests(HinterDerLizenz programm) { this.programm = programm; }

		public void Dispose()
		{
			// Erst die Fenster: solange ein Plug-in-Fenster offen ist, antwortet das Hauptmenü nicht.
			programm.Aufraeumen("MessageBoxForm", "DoppelteDSBereinigenDiskret", "DoppelteDSBereinigen", "DatevExportEingangsrechnungen", "DatevExportKassenbuecher");
			programm.Lauf.Zusatzlizenzen();
		}

		/// <summary>
		/// In der Maske: im Grid (Argument grid|Spalte|Wert) die gespeicherten Zeilen wählen, deren Spalte den Wert hat (ohne Spalte
		/// alle), die erste als aktuelle; Kassenkonto 1600, wo es eins gibt. Gibt die Zahl der gewählten Zeilen ("" solange keine da ist).
		/// </summary>
		private static string Markieren(Form maske)
		{
			string[] a = Programmlauf.Argument.Split('|');
			var grid = (DataGridView)Feld(maske, a[0]);
			if (!maske.Visible || !grid.Visible)
				return "";
			Sichtbar(grid);
			var zeilen = grid.Rows.Cast<DataGridViewRow>().Where(z => z.DataBoundItem is DataRowView satz && !satz.IsNew && (a.Length < 3 || Convert.ToString(satz[a[1]]) == a[2])).ToList();
			if (zeilen.Count == 0)
				return "";
			grid.ClearSelection();
			grid.CurrentCell = zeilen[0].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
			foreach (var z in zeilen)
				z.Selected = true;
			if (maske.GetType().GetField("Kassenkonto", Intern)?.GetValue(maske) is ComboBox konto)
				Sichtbar(konto).SelectedItem = "1600";
			return zeilen.Count.ToString();
		}

		/// <summary>„Exportieren“ (Befehl der sichtbaren Schaltfläche, öffnet modal Frage und Dateidialog).</summary>
		private static string Exportieren(Form maske)
		{
			Sichtbar((Control)Feld(maske, "OkButtonExport"));
			((dynamic)Feld(maske, "CmdExport")).PerformExecute();
			return null;
		}

		/// <summary>
		/// Das oberste sichtbare Fenster über der Maske: Dateidialog: die Datei (Argument), erst wenn er sichtbar und seine Schaltfläche
		/// wählbar ist; Frage nach der Auswahl: nur die gewählten; andere Meldung: OK. Gibt zurück, was es tat ("" nichts).
		/// </summary>
		private static string Bedienen(Form maske)
		{
			Form oben = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != maske && f.Visible && f.GetType().Name != "Menu");
			switch (oben?.GetType().Name)
			{
				case null:
					return "";
				case "DialogForm":
					return DateiWaehlen(oben, Programmlauf.Argument) ? "Datei" : "";
				case "MessageBoxForm":
					string text = (string)oben.GetType().GetField("msgbox_text", Intern).GetValue(oben);
					oben.DialogResult = text.StartsWith("Sollen nur die ausgewählten") ? DialogResult.Yes : text.StartsWith("Sollen alle") ? DialogResult.No : DialogResult.OK;
					return "Meldung: " + text;
				default:
					return oben.GetType().Name + ": " + oben.Text;
			}
		}

		/// <summary>Die sichtbaren Spalten der Raster, in denen <see cref="Exportieren"/> Zeilen markierte.</summary>
		private readonly List<string> Raster = new List<string>();

		/// <summary>Öffnet den Menüeintrag, wählt die Zeilen (je Grid ein Argument für Markieren), exportiert nach datei; gibt die bedienten Fenster.</summary>
		private List<string> Exportieren(string eintrag, string maske, string datei, params string[] markieren)
		{
			programm.Lauf.Zusatzlizenzen("OF.PL.DATEV");
			programm.Lauf.MenueeintragOeffnen(eintrag);
			foreach (string m in markieren)
			{
				string gewaehlt = "";
				for (DateTime bis = DateTime.Now.AddSeconds(60); gewaehlt == "" && DateTime.Now < bis; Thread.Sleep(200))
					gewaehlt = programm.Lauf.ImFenster(maske, Markieren, argument: m);
				Assert.True(gewaehlt != "", "Keine Zeile in " + m);
				Raster.Add(programm.Lauf.ImFenster(maske, Artikel.ArtikelMenueTests.Spalten, argument: m.Split('|')[0]));
			}
			programm.Lauf.ImFenster(maske, Exportieren, nurAnstossen: true);
			var bedient = new List<string>();
			for (DateTime bis = DateTime.Now.AddMinutes(1); !bedient.Any(b => b.Contains("Exportdatei")); Thread.Sleep(200))
			{
				Assert.True(DateTime.Now < bis, string.Join(" | ", bedient));
				string schritt = programm.Lauf.ImFenster(maske, Bedienen, argument: datei);
				if (schritt != "")
					bedient.Add(schritt);
			}
			programm.Aufraeumen(maske);
			return bedient;
		}

		/// <summary>Ein Betrag, wie der Export ihn schreibt: zwei Nachkommastellen in der Kultur des Rechners (auf einem deutschen 119,00).</summary>
		private static string Betrag(decimal betrag) => betrag.ToString("0.00");

		/// <summary>
		/// „Eingangsrechnungen nach DATEV exportieren“: eine Eingangsrechnung (119 brutto, 19 %) eines Lieferanten mit Nummer, in der
		/// Liste gewählt, steht mit Betrag, Lieferant, Lieferantenkonto, Rechnungsnummer, Datum, Gegenstand, Sachkonto und Steuersatz in
		/// der Datei; die Maske meldet die Datei.
		/// </summary>
		[Fact]
		public void Eingangsrechnung_aus_dem_Hauptmenue_nach_DATEV_exportieren()
		{
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				int lieferant = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "Firma", "NachName", "Geloescht" }, new object[] { 3, "Datev Holz GmbH", "Maier", false }, true, false);
				db.InsertData("TPersonFremdZusaetze", new[] { "PersonID", "Nummer" }, new object[] { lieferant, 70077 }, true, false);
				int konto = db.InsertData("TVorgangEingangKonto_FixedChoice", new[] { "Bezeichnung", "Geloescht" }, new object[] { "4930 Bürobedarf", false }, true, false);
				int rechnung = db.InsertData("TVorgangEingang", new[] { "PersonID_Fremd", "RechnungsNummer", "RechnungsDatum", "BuchungsDatum", "LaufendeNummer", "Rechnungsgegenstand", "VorgangEingangKonto_FixedChoiceID", "Geloescht" },
					new object[] { lieferant, "DATEV-RE-17", new DateTime(2026, 3, 5), new DateTime(2026, 3, 6), 17, "Papier und Toner", konto, false }, true, false);
				db.InsertData("TVorgangEingangDetail", new[] { "VorgangEingangID", "Brutto_Betrag", "Netto_Betrag", "MWSt" }, new object[] { rechnung, 119m, 100m, 0.19 }, true, false);
			}
			string datei = Path.Combine(programm.Lauf.Ordner, "DATEV-Eingangsrechnungen.csv");
			var bedient = Exportieren("Eingangsrechnungen nach DATEV exportieren", "DatevExportEingangsrechnungen", datei, "DGVVorgaenge|RechnungsNummer|DATEV-RE-17");
			// Die Rechnungen ohne ihren Schlüssel (vorher „VorgangEingang“ vorn); exportiert wird die gewählte.
			Assert.Equal("LaufendeNummer|RechnungsNummer|RechnungsDatum|BuchungsDatum|Lieferant|Rechnungsgegenstand|Betrag", Raster[0]);
			Assert.Equal("Meldung: Es wurde eine DATEV Datei für die ausgewählten Eingangsrechnungen erzeugt." + Environment.NewLine + Environment.NewLine + "Exportdatei: " + datei, bedient.Last());
			Assert.Equal(new[] { $"{Betrag(119)};\"Datev Holz GmbH Maier\";;70077;\"DATEV-RE-17\";;05032026;\"Papier und Toner\";4930;;{Betrag(19)};17;06032026;" }, File.ReadAllLines(datei));
		}

		/// <summary>
		/// „offene Laden-Kassenbücher nach DATEV exportieren“: ein Kassenbuch mit einer Ausgabe und einer Einnahme, gewählt mit seinen
		/// Einträgen und dem Kassenkonto 1600, ergibt je Eintrag eine Zeile (Ausgabe negativ) nach Datum.
		/// </summary>
		[Fact]
		public void Kassenbuch_aus_dem_Hauptmenue_nach_DATEV_exportieren()
		{
			int buch;
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				buch = db.InsertData("TKassenBuch", new[] { "KassenBuchTyp_FixedChoiceID", "DatumStart", "Beschriftung", "BestandAnfang", "Geloescht" }, new object[] { 1, new DateTime(2026, 3, 1), "DATEV März", 100m, false }, true, false);
				foreach (var (nr, tag, text, ein, aus, konto) in new[] { ("1", 5, "Briefmarken", 0m, 25.5m, "4910 Porto"), ("2", 7, "Barverkauf", 119m, 0m, "8400 Erlöse") })
					db.InsertData("TKassenBuchDetail", new[] { "KassenBuchID", "Datum", "LaufendeNummer", "Verwendung", "Einnahme", "Ausgabe", "MWSt", "Konto", "ZeitStempel", "Geloescht" },
						new object[] { buch, new DateTime(2026, 3, tag), nr, text, ein, aus, 0.19, konto, DateTime.Now, false }, true, false);
			}
			string datei = Path.Combine(programm.Lauf.Ordner, "DATEV-Kassenbuch.csv");
			var bedient = Exportieren("offene Laden-Kassenbücher nach DATEV exportieren", "DatevExportKassenbuecher", datei,
				"DGVMainKassenbuch|Beschriftung|DATEV März", "DGVDetailKassenbucheintraege|KassenBuchID|" + buch);
			// Bücher und Einträge ohne ihre Schlüssel und inneren Spalten (vorher „KassenBuch“ vorn, in den Einträgen „KassenBuchDetail“,
			// „KassenBuch“, Historie, Zeitstempel, Löschvermerk, Benutzer, „IsCurrent“).
			Assert.Equal("SperrPic|Beginn|Beschriftung|BestandAnfang|BestandEnde|Sperrdatum", Raster[0]);
			Assert.Equal("Datum|lfd Nummer|Beschreibung|Einnahme|Ausgabe|MWSt|Konto", Raster[1]);
			Assert.Equal("Meldung: Es wurde eine DATEV Datei für die ausgewählten offene Laden-Kassenbucheinträge erzeugt." + Environment.NewLine + Environment.NewLine + "Exportdatei: " + datei, bedient.Last());
			Assert.Equal(new[] { $"{Betrag(-25.5m)};;1600;;05032026;4910;\"Briefmarken\";{Betrag(19)};{buch};\"1\";01032026;", $"{Betrag(119)};;1600;;07032026;8400;\"Barverkauf\";{Betrag(19)};{buch};\"2\";01032026;" },
				File.ReadAllLines(datei));
		}

		/// <summary>In der Liste der doppelten Kunden die Zeilen der PersonIDs (Argument, durch | getrennt) wählen; "" solange nicht alle da sind.</summary>
		private static string Waehlen(Form maske)
		{
			string[] ids = Programmlauf.Argument.Split('|');
			var grid = Sichtbar((DataGridView)Feld(maske, "DGVMain"));
			// Das Raster liegt unter seinem Reiter, nicht über ihm (sonst verdeckt er Spaltenköpfe und erste Zeile).
			if (grid.Bounds.IntersectsWith(((Control)Feld(maske, "Navigator")).Bounds))
				throw new InvalidOperationException("Das Raster liegt über dem Reiter: " + grid.Bounds);
			var zeilen = grid.Rows.Cast<DataGridViewRow>().Where(z => z.DataBoundItem is DataRowView satz && ids.Contains(Convert.ToString(satz["PersonID"]))).ToList();
			if (zeilen.Count < ids.Length)
				return "";
			grid.ClearSelection();
			foreach (var z in zeilen)
				z.Selected = true;
			return zeilen.Count.ToString();
		}

		/// <summary>„Bereinigen“ (öffnet modal die Meldung oder den Dialog des Zusammenführens).</summary>
		private static string Bereinigen(Form maske)
		{
			((IButtonControl)Sichtbar((Control)Feld(maske, "Bereinigen"))).PerformClick();
			return null;
		}

		/// <summary>Das oberste Fenster über der Liste: Meldung lesen und bestätigen, Dialog des Zusammenführens mit OK (Vorgabe: die obere Adresse bleibt).</summary>
		private static string Zusammenfuehren(Form maske)
		{
			Form oben = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != maske && f.Visible && f.GetType().Name != "Menu");
			switch (oben?.GetType().Name)
			{
				case null:
					return "";
				case "MessageBoxForm":
					oben.DialogResult = DialogResult.OK;
					return "Meldung: " + (string)oben.GetType().GetField("msgbox_text", Intern).GetValue(oben);
				default:
					((IButtonControl)Sichtbar((Control)oben.AcceptButton)).PerformClick();
					return oben.GetType().Name;
			}
		}

		private string Geloescht(int a, int b) => string.Join("|", Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [Geloescht] FROM [TPerson] WHERE [PersonID] IN ({a},{b}) ORDER BY [PersonID]")
			.Rows.Cast<DataRow>().Select(r => Convert.ToBoolean(r[0])));

		/// <summary>
		/// „Doppelte Kunden-Datensätze zusammenführen“: zwei Kunden mit gleicher PLZ und gleichem Anfang und Ende der Straße stehen in der
		/// Liste; einer gewählt, meldet die Maske, dass genau zwei zu wählen sind; beide gewählt, führt der Dialog sie mit OK zusammen: einer
		/// ist als gelöscht markiert, die Vorgangshistorie des anderen zeigt auf den bleibenden.
		/// </summary>
		[Fact]
		public void Doppelte_Kunden_aus_dem_Hauptmenue_zusammenfuehren()
		{
			int a, b;
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				int Kunde(string nachname, string strasse) => db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "Firma", "VorName", "NachName", "Strasse", "PLZ", "Ort", "Geloescht" },
					new object[] { 1, "", "Erika", nachname, strasse, "98765", "Doppelstadt", false }, true, false);
				a = Kunde("Doppel", "Hauptstraße 12");
				b = Kunde("Doppelmann", "Hauptstr. 12");
				db.InsertData("TVorgangHistorie", new[] { "PersonID" }, new object[] { b }, true, false);
			}
			programm.Lauf.MenueeintragOeffnen("Doppelte Kunden-Datensätze zusammenführen");
			var bedient = new List<string>();
			foreach (string ids in new[] { a.ToString(), a + "|" + b })
			{
				string gewaehlt = "";
				for (DateTime bis = DateTime.Now.AddSeconds(60); gewaehlt == "" && DateTime.Now < bis; Thread.Sleep(200))
					gewaehlt = programm.Lauf.ImFenster("DoppelteDSBereinigen", Waehlen, argument: ids);
				Assert.True(gewaehlt != "", "Nicht in der Liste: " + ids);
				programm.Lauf.ImFenster("DoppelteDSBereinigen", Bereinigen, nurAnstossen: true);
				for (DateTime bis = DateTime.Now.AddMinutes(1); bedient.Count < (ids == a.ToString() ? 1 : 2) || Geloescht(a, b) == "False|False"; Thread.Sleep(200))
				{
					Assert.True(DateTime.Now < bis, string.Join(" | ", bedient));
					string schritt = programm.Lauf.ImFenster("DoppelteDSBereinigen", Zusammenfuehren);
					if (schritt != "")
						bedient.Add(schritt);
					if (ids == a.ToString() && bedient.Count == 1)
						break;
				}
			}
			Assert.StartsWith("Meldung: Sie haben 1 Kunden ausgewählt.", bedient[0]);
			Assert.Equal("DoppelteDSBereinigenDiskret", bedient[1]);
			string geloescht = Geloescht(a, b);
			Assert.True(geloescht == "True|False" || geloescht == "False|True", geloescht);
			Assert.Equal(geloescht == "True|False" ? b : a, Convert.ToInt32(Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [PersonID] FROM [TVorgangHistorie] WHERE [PersonID] IN ({a},{b})").Rows[0][0]));
		}
	}
}
