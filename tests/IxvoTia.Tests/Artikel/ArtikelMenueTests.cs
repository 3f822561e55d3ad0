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
	/// Die Artikel aus dem Hauptmenü des laufenden Programms (hinter der Lizenz): „Artikel (neu)“ und „Artikel (verwalten)“.
	/// Die Aktionen laufen in der Domäne des Plug-ins (KIT_Artikel).
	/// </summary>
	[Collection("Programm")]
	public class ArtikelMenueTests : IDisposable
	{
		private readonly HinterDerLizenz programm;
		public ArtikelMenueTests(HinterDerLizenz programm) { this.programm = programm; }

		public void Dispose() => programm.Aufraeumen("MessageBoxForm", "ArtikelDiskret", "ArtikelVerwaltung");

		/// <summary>In der Artikelmaske, sobald sie sichtbar ist: Nummer|Bezeichnung des Arguments eingeben; gibt die gezeigte Nummer.</summary>
		private static string Eingeben(Form maske)
		{
			if (!maske.Visible)
				return null;
			string[] werte = Programmlauf.Argument.Split('|');
			ArtikelMasken.Feld<Control>(maske, "Artikelnummer").Text = werte[0];
			ArtikelMasken.Feld<Control>(maske, "Bezeichnung").Text = werte[1];
			return ArtikelMasken.Feld<Control>(maske, "Artikelnummer").Text;
		}

		/// <summary>Schließt die Maske mit ihrem Befehl OK (speichert).</summary>
		private static string Ok(Form maske)
		{
			ArtikelMasken.Feld<dynamic>(maske, "CmdOk").PerformExecute();
			return null;
		}

		/// <summary>Die Nummern der Hauptliste der Verwaltung (leer, solange sie im Hintergrund lädt).</summary>
		private static string Nummern(Form verwaltung) => string.Join(",", ArtikelMasken.Feld<DataGridView>(verwaltung, "DGVMainArtikel").Rows.Cast<DataGridViewRow>()
			.Where(r => !r.IsNewRow).Select(r => ((DataRowView)r.DataBoundItem)["Nummer"]));

		[Fact]
		public void Artikel_aus_dem_Menue_angelegt_steht_in_der_Verwaltung()
		{
			programm.Lauf.MenueeintragOeffnen("Artikel (neu)");
			string gezeigt = null;
			for (int i = 0; i < 50 && gezeigt != "M-1"; i++, Thread.Sleep(200))
				gezeigt = programm.Lauf.ImFenster("ArtikelDiskret", Eingeben, argument: "M-1|Menüartikel");
			Assert.Equal("M-1", gezeigt);
			programm.Lauf.ImFenster("ArtikelDiskret", Ok, nurAnstossen: true);
			List<string> meldungen = programm.Geschlossen("ArtikelDiskret");
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));

			programm.Lauf.MenueeintragOeffnen("Artikel (verwalten)");
			string nummern = "";
			for (int i = 0; i < 50 && !nummern.Contains("M-1"); i++, Thread.Sleep(200))
				nummern = programm.Lauf.ImFenster("ArtikelVerwaltung", Nummern);
			Assert.Contains("M-1", nummern.Split(','));
			programm.Lauf.ImFenster("ArtikelVerwaltung", Schliessen, nurAnstossen: true);
			programm.Geschlossen("ArtikelVerwaltung");
		}
	}
}
