using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using IxvoTia.Tests.Framework;
using Xunit;

namespace IxvoTia.Tests.Artikel
{
	/// <summary>Die Artikelverwaltung: die Listen der Artikel und Fahrzeuge, wie die Masken sie angelegt haben.</summary>
	[Collection(DatenbankTests.Sammlung)]
	public class ArtikelVerwaltungTests : ArtikelMasken
	{
		public ArtikelVerwaltungTests(Erststart erst) : base(erst) { }

		[Fact]
		public void Angelegte_Artikel_stehen_in_der_Liste_und_einer_wird_geloescht()
		{
			foreach (string nummer in new[] { "L-1", "L-2" })
				Assert.Empty(Bedienen("ArtikelDiskret", "NeuVonTemplate+Einzelartikel", new object[0], maske => new Action[]
				{
					() => { Feld<Control>(maske, "Artikelnummer").Text = nummer; Feld<Control>(maske, "Bezeichnung").Text = "Listenartikel " + nummer; },
				}));
			List<string> liste = Liste("Einzelartikel", "DGVMainArtikel", "Nummer", out List<string> meldungen);
			Assert.True(meldungen.Count == 0, string.Join("\n", meldungen));
			Assert.Contains("L-1", liste);
			Assert.Contains("L-2", liste);

			// L-2 in der Liste markieren und löschen (mit Bestätigung).
			meldungen = Bedienen("ArtikelVerwaltung", "Allgemein+Einzelartikel", new object[0], maske => Enumerable.Repeat<Action>(() => { }, 10).Concat(new Action[]
			{
				() =>
				{
					var grid = Feld<DataGridView>(maske, "DGVMainArtikel");
					DataGridViewRow zeile = grid.Rows.Cast<DataGridViewRow>().First(r => !r.IsNewRow && Equals(((DataRowView)r.DataBoundItem)["Nummer"], "L-2"));
					grid.ClearSelection();
					grid.CurrentCell = zeile.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
					zeile.Selected = true;
				},
				() => Feld<dynamic>(maske, "CmdDelete").PerformExecute(),
			}).ToArray());
			Assert.Single(meldungen); // die Rückfrage vor dem Löschen
			Assert.Equal(new object[] { "L-1" }, Db.Tabelle(erst.MandantDb, "SELECT [Nummer] FROM [TArtikel] WHERE [Nummer] LIKE 'L-%'").Rows.Cast<DataRow>().Select(z => z[0]));
		}
	}
}
