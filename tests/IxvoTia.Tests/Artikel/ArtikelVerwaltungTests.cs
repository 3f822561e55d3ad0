/*
 * Creates articles through the single-article form or inserts them directly, then drives the
 * article management form. The tests read its list, delete a selected row, and run a bulk change
 * on the marked rows. Grid selection is set by hand through ClearSelection, CurrentCell and
 * Selected before the command or context menu item runs. Results are checked in the tenant
 * database, and the bulk change also records what the dialog saw when it opened.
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
	/// <summary>Die Artikelverwaltung: die Liste der Artikel, Löschen aus ihr und die Sammeländerung markierter Artikel.</summary>
	[Collection(DatenbankTests.Sammlung)]
	public class ArtikelVerwaltungTests : ArtikelMasken
	{
		public ArtikelVerwaltungTests(Erststart erst) : base(erst) { }

		[Fact]
		public void Angelegte_Artikel_stehen_in_der_Liste_und_einer_wird_geloescht()
		{
			// Each article is created in its own form session, and that session must report no
			// message.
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
					// Rows are matched through their bound DataRowView, skipping the grid's
					// new-row placeholder.
					DataGridViewRow zeile = grid.Rows.Cast<DataGridViewRow>().First(r => !r.IsNewRow && Equals(((DataRowView)r.DataBoundItem)["Nummer"], "L-2"));
					grid.ClearSelection();
					grid.CurrentCell = zeile.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
					zeile.Selected = true;
				},
				() => Feld<dynamic>(maske, "CmdDelete").PerformExecute(),
			}).ToArray());
			Assert.Single(meldungen); // die Rückfrage vor dem Löschen
			// Only L-1 remains among the L- numbers, so exactly the marked row was deleted.
			Assert.Equal(new object[] { "L-1" }, Db.Tabelle(erst.MandantDb, "SELECT [Nummer] FROM [TArtikel] WHERE [Nummer] LIKE 'L-%'").Rows.Cast<DataRow>().Select(z => z[0]));
		}

		[Fact]
		public void Sammelaenderung_erhoeht_die_Nettopreise_und_rechnet_die_Bruttopreise_mit_der_Mehrwertsteuer()
		{
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
			{
				// A 19 % VAT rate is linked to both articles. Their stored gross prices 12 and 24
				// are not net × 1.19, so the final values show the bulk change recomputed them.
				int mwst = db.InsertData("TArtikelMWSt_FixedChoice", new[] { "Bezeichnung", "Wert", "Geloescht" }, new object[] { "19 %", 0.19, false }, true, false);
				foreach (var (nummer, netto, brutto) in new[] { ("P-1", 10m, 12m), ("P-2", 20m, 24m) })
				{
					int artikel = db.InsertData("TArtikel", new[] { "ArtikelTyp_FixedChoiceID", "ArtikelMWSt_FixedChoiceID", "DecimalPlace", "Nummer", "Bezeichnung" },
						new object[] { 1, mwst, 2, nummer, "Preisartikel " + nummer }, true, false);
					db.InsertData("TArtikelPreisVK", new[] { "ArtikelID", "Netto", "Brutto", "Prozent", "ArtikelPreisGruppe_FixedChoiceID" }, new object[] { artikel, netto, brutto, 1.0, 1 }, true, false);
				}
			}
			DataGridView liste = null;
			string markiertBeimDialog = null, details = null;
			int versuche = 0;
			// Beide markieren, Rechtsklick, "Matchcode bzw. Bestand ändern...": Preise der Preisgruppe 1 auf Netto um 10 Prozent.
			List<string> meldungen = Bedienen("ArtikelVerwaltung", "Allgemein+Einzelartikel", new object[0], maske => Enumerable.Repeat<Action>(() => { }, 10).Concat(new Action[]
			{
				() =>
				{
					// The grid is also kept in liste so the dialog callback, which runs later, can
					// read its selection.
					var grid = liste = Feld<DataGridView>(maske, "DGVMainArtikel");
					List<DataGridViewRow> markiert = grid.Rows.Cast<DataGridViewRow>()
						.Where(r => !r.IsNewRow && Convert.ToString(((DataRowView)r.DataBoundItem)["Nummer"]).StartsWith("P-")).ToList();
					grid.ClearSelection();
					// The current cell is placed on the first visible cell of P-1, which makes P-1
					// the row whose details the form shows afterwards.
					grid.CurrentCell = markiert[0].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
					markiert.ForEach(r => r.Selected = true);
					// Der Rechtsklick: der Empfänger von MouseDown der Liste (Monos Raster änderte vorher die Markierung).
					maske.GetType().GetMethod("DGVMainArtikel_MouseDown", Intern).Invoke(maske, new object[] { grid, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) });
					foreach (object eintrag in ((dynamic)grid).KitContextMenuItems.Items)
						if (eintrag.GetType().GetProperty("Text")?.GetValue(eintrag) as string == "Matchcode bzw. Bestand ändern...")
							((dynamic)eintrag).PerformClick();
				},
				() =>
				{
					// Die Seite „Details“ der aktuellen Zeile (P-1) zeichnet die Liste nach dem Refresh neu, ohne Zeilenwechsel.
					details = Feld<Control>(maske, "RtfDetailVerkauf").Text;
					// Until the details show 11.00, the step throws NochNicht, at most 49 times.
					// After that it returns, and the Contains check after the run reports the
					// actual text.
					if (!details.Contains("11.00") && ++versuche < 50)
						throw new NochNicht();
				},
			}).ToArray(), dialog =>
			{
				// Runs when the dialog opens and records the sorted numbers of the rows selected
				// in the list at that moment.
				markiertBeimDialog = string.Join(",", liste.SelectedRows.Cast<DataGridViewRow>().Select(r => ((DataRowView)r.DataBoundItem)["Nummer"]).OrderBy(n => n));
				Feld<CheckBox>(dialog, "ChPreise").Checked = true;
				((dynamic)Feld<Control>(dialog, "Prozent")).ValueText = 0.1m; // 10 %
				// The price group check boxes sit one level below the dialog's direct controls,
				// and only Preisgruppe1 is ticked.
				foreach (Control feld in dialog.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()))
					if (feld is CheckBox haken && haken.Text == "Preisgruppe1")
						haken.Checked = true;
				// Appends the percent value as the dialog holds it and the number of price groups
				// it will use, expected to be 0.1 and 1.
				markiertBeimDialog += string.Format(System.Globalization.CultureInfo.InvariantCulture, " {0} {1}", (object)((dynamic)Feld<Control>(dialog, "Prozent")).ValueText,
					((Array)dialog.GetType().GetProperty("PriceGroupsForCalculation").GetValue(dialog)).Length);
				dialog.DialogResult = DialogResult.OK;
			});
			Assert.True(meldungen.Count == 0, string.Join("\n", meldungen));
			Assert.Contains("11.00", details);
			// Trace: 10 × 1.10 = 11.00 net and 11 × 1.19 = 13.09 gross; 20 × 1.10 = 22.00 net and
			// 22 × 1.19 = 26.18 gross. Ordering by number puts P-1 first.
			DataTable preise = Db.Tabelle(erst.MandantDb, "SELECT [Netto],[Brutto] FROM [TArtikelPreisVK] INNER JOIN [TArtikel] ON [TArtikelPreisVK].[ArtikelID] = [TArtikel].[ArtikelID] WHERE [Nummer] LIKE 'P-%' ORDER BY [Nummer]");
			// Vorher 10/12 und 20/24: geändert ist eine Zeile mit 10 % mehr netto und dem Bruttopreis nach 19 % Mehrwertsteuer.
			Assert.Equal("P-1,P-2 0.1 1 | 11.00/13.09 22.00/26.18", markiertBeimDialog + " | " + string.Join(" ", preise.Rows.Cast<DataRow>().Select(z =>
				string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.00}/{1:0.00}", Convert.ToDecimal(z[0]), Convert.ToDecimal(z[1])))));
		}
	}
}
