using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using IxvoTia.Tests.Framework;
using Xunit;

namespace IxvoTia.Tests.Artikel
{
	/// <summary>Einzelartikel (ArtikelDiskret): neu anlegen; ohne Artikelnummer die Meldung der Maske.</summary>
	[Collection(DatenbankTests.Sammlung)]
	public class ArtikelTests : ArtikelMasken
	{
		public ArtikelTests(Erststart erst) : base(erst) { }

		[Fact]
		public void Neuer_Artikel_wird_gespeichert()
		{
			List<string> meldungen = Bedienen("ArtikelDiskret", "NeuVonTemplate+Einzelartikel", new object[0], maske => new Action[]
			{
				() => { Feld<Control>(maske, "Artikelnummer").Text = "A-100"; Feld<Control>(maske, "Bezeichnung").Text = "Schraube M8"; },
			});
			Assert.True(meldungen.Count == 0, string.Join("\n", meldungen));
			DataTable artikel = Db.Tabelle(erst.MandantDb, "SELECT [Bezeichnung],[ArtikelTyp_FixedChoiceID] FROM [TArtikel] WHERE [Nummer]='A-100'");
			Assert.Equal("Schraube M8", artikel.Rows.Cast<DataRow>().Single()["Bezeichnung"]);
			Assert.Equal(1L, Convert.ToInt64(artikel.Rows[0]["ArtikelTyp_FixedChoiceID"]));
		}

		[Fact]
		public void Ohne_Artikelnummer_meldet_die_Maske()
		{
			List<string> meldungen = Bedienen("ArtikelDiskret", "NeuVonTemplate+Einzelartikel", new object[0], maske => new Action[]
			{
				() => Feld<Control>(maske, "Bezeichnung").Text = "Mutter M8",
				() => maske.DialogResult = DialogResult.OK,
				() => Feld<Control>(maske, "Artikelnummer").Text = "A-200",
			});
			Assert.Equal(new[] { "Damit ein Artikel gespeichert werden kann muß mindestens eine Artikelnummer eingegeben werden." }, meldungen);
			Assert.Equal("Mutter M8", Db.Tabelle(erst.MandantDb, "SELECT [Bezeichnung] FROM [TArtikel] WHERE [Nummer]='A-200'").Rows[0][0]);
		}
	}
}
