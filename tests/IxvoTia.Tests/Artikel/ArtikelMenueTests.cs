using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.Tests.Framework;
using static IxvoTia.Tests.Framework.ImPlugin;
using Xunit;

namespace IxvoTia.Tests.Artikel
{
	/// <summary>
	/// Die Artikel aus dem Hauptmenü des laufenden Programms (hinter der Lizenz): „Artikel (neu)“ und „Artikel (verwalten)“,
	/// „Renner und Penner (ansehen)“.
	/// Die Aktionen laufen in der Domäne des Plug-ins (KIT_Artikel).
	/// </summary>
	[Collection("Programm")]
	public class ArtikelMenueTests : IDisposable
	{
		private readonly HinterDerLizenz programm;
		public ArtikelMenueTests(HinterDerLizenz programm) { this.programm = programm; }

		public void Dispose() => programm.Aufraeumen("MessageBoxForm", "ArtikelDiskret", "FahrzeugstammDiskret", "ArtikelKombinationDiskret", "ArtikelAuswertung", "ArtikelVerwaltung");

		/// <summary>In der Maske, sobald sie sichtbar ist: die Felder des Arguments (Feld=Wert|…) eingeben; gibt den Text des ersten Feldes.</summary>
		private static string Eingeben(Form maske)
		{
			if (!maske.Visible)
				return null;
			string[][] felder = Programmlauf.Argument.Split('|').Select(f => f.Split('=')).ToArray();
			foreach (string[] feld in felder)
				ArtikelMasken.Feld<Control>(maske, feld[0]).Text = feld[1];
			return ArtikelMasken.Feld<Control>(maske, felder[0][0]).Text;
		}

		/// <summary>Schließt die Maske mit ihrem Befehl OK (speichert).</summary>
		private static string Ok(Form maske)
		{
			ArtikelMasken.Feld<dynamic>(maske, "CmdOk").PerformExecute();
			return null;
		}

		/// <summary>Die Werte einer Spalte (Argument Raster|Spalte) einer Liste der Verwaltung (leer, solange sie im Hintergrund lädt).</summary>
		private static string Spalte(Form verwaltung)
		{
			string[] liste = Programmlauf.Argument.Split('|');
			return string.Join(",", ArtikelMasken.Feld<DataGridView>(verwaltung, liste[0]).Rows.Cast<DataGridViewRow>()
				.Where(r => !r.IsNewRow).Select(r => ((DataRowView)r.DataBoundItem)[liste[1]]));
		}

		/// <summary>
		/// Öffnet den Menüeintrag neu, gibt die Felder ein (bis die Maske den ersten Wert zeigt) und speichert mit OK ohne Meldung;
		/// dann listet die Verwaltung des Menüeintrags verwaltung den ersten Wert in ihrer Liste (Raster|Spalte).
		/// </summary>
		private void AnlegenUndFinden(string neu, string maske, string felder, string verwaltung, string liste)
		{
			string wert = felder.Split('|')[0].Split('=')[1];
			programm.Lauf.MenueeintragOeffnen(neu);
			string gezeigt = null;
			for (int i = 0; i < 50 && gezeigt != wert; i++, Thread.Sleep(200))
				gezeigt = programm.Lauf.ImFenster(maske, Eingeben, argument: felder);
			Assert.Equal(wert, gezeigt);
			programm.Lauf.ImFenster(maske, Ok, nurAnstossen: true);
			List<string> meldungen = programm.Geschlossen(maske);
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));

			programm.Lauf.MenueeintragOeffnen(verwaltung);
			string werte = "";
			for (int i = 0; i < 50 && !werte.Split(',').Contains(wert); i++, Thread.Sleep(200))
				werte = programm.Lauf.ImFenster("ArtikelVerwaltung", Spalte, argument: liste);
			Assert.Contains(wert, werte.Split(','));
			programm.Lauf.ImFenster("ArtikelVerwaltung", Schliessen, nurAnstossen: true);
			programm.Geschlossen("ArtikelVerwaltung");
		}

		/// <summary>Renner und Penner, sobald sichtbar: ein Jahr ohne Vorgänge (2001) ausgewertet; gibt Zeilen und Hinweis des Rasters.</summary>
		private static string Auswerten(Form maske)
		{
			if (!maske.Visible)
				return null;
			((dynamic)ArtikelMasken.Feld<Control>(maske, "DatumVon")).Date = new DateTime(2001, 1, 1);
			((dynamic)ArtikelMasken.Feld<Control>(maske, "DatumBis")).Date = new DateTime(2001, 12, 31);
			((Button)ArtikelMasken.Feld<Control>(maske, "Anzeigen")).PerformClick();
			dynamic raster = ArtikelMasken.Feld<DataGridView>(maske, "DGVMain");
			return ((DataGridView)raster).Rows.Count + "|" + raster.InfoGridNoData;
		}

		[Fact]
		public void Renner_und_Penner_aus_dem_Menue_ohne_Vorgaenge_ist_leer()
		{
			programm.Lauf.MenueeintragOeffnen("Renner und Penner (ansehen)");
			string ergebnis = null;
			for (int i = 0; i < 50 && ergebnis == null; i++, Thread.Sleep(200))
				ergebnis = programm.Lauf.ImFenster("ArtikelAuswertung", Auswerten);
			Assert.Equal("0|Für diesen Zeitraum gibt es keine Renner, bzw. Penner!", ergebnis);
			programm.Lauf.ImFenster("ArtikelAuswertung", Schliessen, nurAnstossen: true);
			Assert.Empty(programm.Geschlossen("ArtikelAuswertung"));
		}

		[Fact]
		public void Artikel_aus_dem_Menue_angelegt_steht_in_der_Verwaltung() =>
			AnlegenUndFinden("Artikel (neu)", "ArtikelDiskret", "Artikelnummer=M-1|Bezeichnung=Menüartikel", "Artikel (verwalten)", "DGVMainArtikel|Nummer");

		/// <summary>Liest die Meldung der Lizenzprüfung und beantwortet sie mit Nein (keine Testlizenz online beantragen).</summary>
		private static string Nein(Form meldung)
		{
			meldung.DialogResult = DialogResult.No;
			return (string)meldung.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(meldung);
		}

		/// <summary>
		/// „Fahrzeug (neu)“ verlangt die Zusatzlizenz OF.PL.Fahrzeugstamm: ohne sie meldet die Lizenzprüfung der Maske (die Testlizenz
		/// der Anmeldung trägt keine Zusatzlizenz) und schließt sie. Mit ihr (im Test gegeben, `Lauf.Zusatzlizenzen`) wird ein Fahrzeug aus dem Menü
		/// angelegt; „Fahrzeuge (verwalten)“ listet es.
		/// </summary>
		[Fact]
		public void Fahrzeug_aus_dem_Menue_braucht_die_Zusatzlizenz_und_steht_dann_in_der_Verwaltung()
		{
			programm.Lauf.MenueeintragOeffnen("Fahrzeug (neu)");
			Assert.StartsWith("Zur Nutzung dieser Komponente liegt keine gültige Lizenz vor.", programm.Lauf.ImFenster("MessageBoxForm", Nein));
			programm.Geschlossen("FahrzeugstammDiskret");
			programm.Lauf.Zusatzlizenzen("OF.PL.Fahrzeugstamm");
			try
			{
				AnlegenUndFinden("Fahrzeug (neu)", "FahrzeugstammDiskret", "KFZKennzeichen=M-FZ 1|FIN=WVWZZZ1JZXW000009", "Fahrzeuge (verwalten)", "DGVMainFahrzeuge|KFZKennzeichen");
			}
			finally
			{
				programm.Lauf.Zusatzlizenzen();
			}
		}
	}
}
