using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using IxvoTia.Tests.Framework;
using Xunit;

namespace IxvoTia.Tests.Artikel
{
	/// <summary>Fahrzeuge (FahrzeugstammDiskret): neu anlegen und in der Artikelverwaltung wiederfinden; ohne Kennzeichen und FIN die Meldung der Maske.</summary>
	[Collection(DatenbankTests.Sammlung)]
	public class FahrzeugTests : ArtikelMasken
	{
		public FahrzeugTests(Erststart erst) : base(erst) { }

		[Fact]
		public void Neues_Fahrzeug_wird_gespeichert_und_wiedergefunden()
		{
			List<string> meldungen = Bedienen("FahrzeugstammDiskret", "NeuVonTemplate+Fahrzeug", new object[0], maske => new Action[]
			{
				() => { Feld<Control>(maske, "KFZKennzeichen").Text = "B-XY 123"; Feld<Control>(maske, "FIN").Text = "WVWZZZ1JZXW000001"; },
			});
			Assert.True(meldungen.Count == 0, string.Join("\n", meldungen));
			DataTable fahrzeug = Db.Tabelle(erst.MandantDb, "SELECT [FahrzeugID],[FIN],[FahrzeugTyp_FixedChoiceID] FROM [TFahrzeug] WHERE [KFZKennzeichen]='B-XY 123'");
			Assert.Equal("WVWZZZ1JZXW000001", fahrzeug.Rows.Cast<DataRow>().Single()["FIN"]);
			Assert.Equal(1L, Convert.ToInt64(fahrzeug.Rows[0]["FahrzeugTyp_FixedChoiceID"]));

			// Wiedergefunden: die Artikelverwaltung, Seite Fahrzeug, listet es.
			Assert.Contains("B-XY 123", Liste("Fahrzeug", "DGVMainFahrzeuge", "KFZKennzeichen", out meldungen));
			Assert.True(meldungen.Count == 0, string.Join("\n", meldungen));
		}

		[Fact]
		public void Ohne_Kennzeichen_und_FIN_meldet_die_Maske()
		{
			List<string> meldungen = Bedienen("FahrzeugstammDiskret", "NeuVonTemplate+Fahrzeug", new object[0], maske => new Action[]
			{
				() => Feld<Control>(maske, "HSN").Text = "0603",
				() => maske.DialogResult = DialogResult.OK,
				() => Feld<Control>(maske, "KFZKennzeichen").Text = "M-AB 9",
			});
			Assert.Equal(new[] { "Damit ein  gespeichert werden kann muß das KFZ-Kennzeichen, oder die FIN angegeben werden!" }, meldungen);
			Assert.Equal("0603", Db.Tabelle(erst.MandantDb, "SELECT [HSN] FROM [TFahrzeug] WHERE [KFZKennzeichen]='M-AB 9'").Rows[0][0]);
		}
	}
}
