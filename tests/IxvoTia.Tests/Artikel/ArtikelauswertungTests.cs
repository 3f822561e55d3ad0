/*
 * Sets up an article with a purchase price and one printed transaction of a given type, then runs
 * the article evaluation form for a date range. The tests check the revenue and earnings in the
 * resulting grid row. Rechnung builds the data, and Auswerten fills the date fields, clicks the
 * display button and copies the table behind the grid. A further test counts how often the print
 * command appears in the actions menu.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.Tests.Framework;
using Xunit;

namespace IxvoTia.Tests.Artikel
{
	/// <summary>Renner und Penner (Artikelauswertung): die Zahlen je Artikel aus den Vorgängen des Zeitraums.</summary>
	[Collection(DatenbankTests.Sammlung)]
	public class ArtikelauswertungTests : ArtikelMasken
	{
		public ArtikelauswertungTests(Erststart erst) : base(erst) { }

		/// <summary>Öffnet die Auswertung, trägt den Zeitraum ein, wertet aus; gibt die Zeilen des Rasters und die Meldungen zurück.</summary>
		private List<string> Auswerten(DateTime von, DateTime bis, out DataTable ergebnis)
		{
			// gelesen stays null if the grid's BindingSource does not hold a DataTable, and
			// ergebnis is then null as well.
			DataTable gelesen = null;
			List<string> meldungen = Bedienen("Artikelauswertung", "Allgemein+ArtikelauswertungAusArtikel", new object[0], maske => new Action[]
			{
				() => { ((dynamic)Feld<Control>(maske, "DatumVon")).Date = von; ((dynamic)Feld<Control>(maske, "DatumBis")).Date = bis; },
				() => ((Button)Feld<Control>(maske, "Anzeigen")).PerformClick(),
				() => gelesen = (((BindingSource)Feld<DataGridView>(maske, "DGVMain").DataSource).DataSource as DataTable)?.Copy(),
			});
			ergebnis = gelesen;
			return meldungen;
		}

		/// <summary>Ein Artikel (Einkauf netto 8) und ein gedruckter Vorgang des Typs mit 5 Stück davon zum Preis bei 19 %.</summary>
		private static void Rechnung(DateTime datum, int typ, string vorgangNummer, string nummer, string bezeichnung, decimal preis)
		{
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
			{
				int artikel = db.InsertData("TArtikel", new[] { "ArtikelTyp_FixedChoiceID", "Nummer", "Bezeichnung" }, new object[] { 1, nummer, bezeichnung }, true, false);
				// The purchase net price of 8 per piece is the cost that the earnings are measured
				// against.
				db.InsertData("TArtikelEinkauf", new[] { "ArtikelID", "Netto" }, new object[] { artikel, 8m }, true, false);
				// Status 4 is inserted only when missing, because an earlier call may already have
				// added it.
				if (!db.TestExistance("TVorgangStatus_FixedChoice", new[] { "VorgangStatus_FixedChoiceID" }, new object[] { 4 }))
					db.InsertData("TVorgangStatus_FixedChoice", new[] { "VorgangStatus_FixedChoiceID", "Bezeichnung" }, new object[] { 4, "gedruckt" }, false, true);
				int rechnung = db.InsertData("TVorgang", new[] { "Datum", "VorgangTyp_FixedChoiceID", "VorgangStatus_FixedChoiceID", "VorgangNummer", "Geloescht" },
					new object[] { datum, typ, 4, vorgangNummer, false }, true, false);
				// The line holds 5 pieces at the given price, with 0.19 as VAT.
				db.InsertData("TVorgangDetail", new[] { "VorgangID", "ArtikelID", "VorgangDetailTyp_FixedChoiceID", "Anzahl", "Nummer", "Bezeichnung", "Preis", "MWSt" },
					new object[] { rechnung, artikel, 1, 5.0, nummer, bezeichnung, preis, 0.19 }, true, false);
			}
		}

		[Fact]
		public void Renner_rechnet_Umsatz_und_Erloes_aus_den_Rechnungen()
		{
			// Type 11 at 12 each: revenue 5 × 12 = 60 and earnings 60 − 5 × 8 = 20.
			Rechnung(new DateTime(2026, 3, 2), 11, "RE-1", "R-1", "Rennerartikel", 12m);
			Assert.Empty(Auswerten(new DateTime(2026, 1, 1), new DateTime(2026, 12, 31), out DataTable ergebnis));
			DataRow zeile = ergebnis.Rows.Cast<DataRow>().Single();
			Assert.Equal("R-1", zeile["Nummer"]);
			Assert.Equal(60m, Convert.ToDecimal(zeile["_vecy_Umsatz"]));
			Assert.Equal(20m, Convert.ToDecimal(zeile["_vecy_Netto_Erloes"]));
		}

		/// <summary>Eine Schlussrechnung brutto (29): 5 × 11,90 brutto bei 19 % sind netto 5 × 10,00 (vorher 11,90 + 0,19 je Stück).</summary>
		[Fact]
		public void Renner_rechnet_Bruttopreise_in_Netto_um()
		{
			Rechnung(new DateTime(2025, 3, 2), 29, "SR-1", "R-2", "Bruttoartikel", 11.90m);
			Assert.Empty(Auswerten(new DateTime(2025, 1, 1), new DateTime(2025, 12, 31), out DataTable ergebnis));
			// The row is picked by number, and the earnings follow from net revenue: 50 − 5 × 8 =
			// 10.
			DataRow zeile = ergebnis.Rows.Cast<DataRow>().Single(r => "R-2".Equals(r["Nummer"]));
			Assert.Equal(50m, Math.Round(Convert.ToDecimal(zeile["_vecy_Umsatz"]), 2));
			Assert.Equal(10m, Math.Round(Convert.ToDecimal(zeile["_vecy_Netto_Erloes"]), 2));
		}

		/// <summary>
		/// Das Menü „Aktionen“ spiegelt den Split-Schalter „Drucken“ der Schalterleiste (Befehl für das automatische Menü) einmal;
		/// vorher stand er dort zweimal.
		/// </summary>
		[Fact]
		public void Aktionenmenue_zeigt_Drucken_einmal()
		{
			// The value -1 remains only if the step never runs.
			int drucken = -1;
			Assert.Empty(Bedienen("Artikelauswertung", "Allgemein+ArtikelauswertungAusArtikel", new object[0], maske => new Action[]
			{
				() => drucken = Feld<ToolStripMenuItem>(maske, "AktionenMenu").DropDownItems.OfType<IxvoTia.Wo5.GUITools.OKToolStripMenuItem>()
					.Count(eintrag => eintrag.OKCommand == Feld<object>(maske, "CmdPrintSplit")),
			}));
			Assert.Equal(1, drucken);
		}
	}
}
