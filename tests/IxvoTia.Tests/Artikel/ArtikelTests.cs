/*
 * Drives the article, article-combination and vehicle entry forms through Bedienen and then checks
 * the rows saved in the tenant database and the messages the forms reported. Each step is one
 * action in the list handed to Bedienen. Tests that need existing articles, prices or VAT rates
 * first insert them through a main database access, then open a form in a new, copy or edit mode.
 * For combinations, AusDerSucheEinfuegen picks each component out of the search window by polling
 * with a WinForms timer. Where no message is expected, the assertion prints the collected messages
 * as its failure text.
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
	/// <summary>
	/// Einzelartikel (ArtikelDiskret): neu anlegen; ohne Artikelnummer die Meldung der Maske. Fahrzeuge (FahrzeugstammDiskret): neu
	/// anlegen und in der Artikelverwaltung wiederfinden; ohne Kennzeichen und FIN die Meldung der Maske.
	/// </summary>
	[Collection(DatenbankTests.Sammlung)]
	public class ArtikelTests : ArtikelMasken
	{
		public ArtikelTests(Erststart erst) : base(erst) { }

		[Fact]
		public void Neuer_Artikel_wird_gespeichert()
		{
			// The mode string asks for a new article from the single-article template; the empty
			// array passes no key, and the single step fills only number and description.
			List<string> meldungen = Bedienen("ArtikelDiskret", "NeuVonTemplate+Einzelartikel", new object[0], maske => new Action[]
			{
				() => { Feld<Control>(maske, "Artikelnummer").Text = "A-100"; Feld<Control>(maske, "Bezeichnung").Text = "Schraube M8"; },
			});
			Assert.True(meldungen.Count == 0, string.Join("\n", meldungen));
			DataTable artikel = Db.Tabelle(erst.MandantDb, "SELECT [Bezeichnung],[ArtikelTyp_FixedChoiceID] FROM [TArtikel] WHERE [Nummer]='A-100'");
			Assert.Equal("Schraube M8", artikel.Rows.Cast<DataRow>().Single()["Bezeichnung"]);
			// The saved article type must be 1; Convert.ToInt64 lets the check pass whatever
			// integer type the data reader returns for the column.
			Assert.Equal(1L, Convert.ToInt64(artikel.Rows[0]["ArtikelTyp_FixedChoiceID"]));
		}

		[Fact]
		public void Neuer_Artikel_mit_Nettopreis_und_Mehrwertsteuer_rechnet_den_Bruttopreis_und_ein_Preis_wird_geaendert()
		{
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
			{
				// Adds a VAT choice labelled 7 % with value 0.07, so the form's MWSt list has an
				// entry with exactly that text to pick.
				db.InsertData("TArtikelMWSt_FixedChoice", new[] { "Bezeichnung", "Wert", "Geloescht" }, new object[] { "7 %", 0.07, false }, true, false);
			}
			// Selects a combo box entry by its displayed text; if no item shows that text,
			// FindIndex yields -1 and the selection is cleared.
			Action<Form, string, string> waehlen = (maske, feld, text) =>
			{
				var auswahl = Feld<ComboBox>(maske, feld);
				auswahl.SelectedIndex = auswahl.Items.Cast<object>().ToList().FindIndex(e => auswahl.GetItemText(e) == text);
			};
			// Step one fills the fields and picks the VAT rate, and step two sets the net price.
			// The gross price is left for the form to compute.
			List<string> meldungen = Bedienen("ArtikelDiskret", "NeuVonTemplate+Einzelartikel", new object[0], maske => new Action[]
			{
				() =>
				{
					Feld<Control>(maske, "Artikelnummer").Text = "B-1";
					Feld<Control>(maske, "Bezeichnung").Text = "Buch";
					waehlen(maske, "MWSt", "7 %");
				},
				() => Feld<Control>(maske, "NettoVK1").Text = "20",
				() => { },
			});
			Assert.True(meldungen.Count == 0, string.Join("\n", meldungen));
			const string Preis = "SELECT [TArtikel].[ArtikelID],[Bezeichnung],[Netto],[Brutto],[ArtikelPreisGruppe_FixedChoiceID] FROM [TArtikel] INNER JOIN [TArtikelPreisVK] ON [TArtikelPreisVK].[ArtikelID] = [TArtikel].[ArtikelID] WHERE [Nummer]='B-1'";
			DataRow artikel = Db.Tabelle(erst.MandantDb, Preis).Rows.Cast<DataRow>().Single();
			// Trace: net 20 at 7 % gives gross 20 × 1.07 = 21.40, and the price row belongs to
			// price group 1. Rounding to two places keeps differences in decimal scale from
			// failing the comparison.
			Assert.Equal(new[] { 20m, 21.4m, 1m }, new[] { artikel["Netto"], artikel["Brutto"], artikel["ArtikelPreisGruppe_FixedChoiceID"] }.Select(w => Math.Round(Convert.ToDecimal(w), 2)));
			// The article must reference the inserted VAT choice; its value is compared to 0.07
			// with a precision of three decimal places.
			Assert.Equal(0.07, Convert.ToDouble(Db.Tabelle(erst.MandantDb, "SELECT [Wert] FROM [TArtikel] INNER JOIN [TArtikelMWSt_FixedChoice] ON [TArtikel].[ArtikelMWSt_FixedChoiceID] = [TArtikelMWSt_FixedChoice].[ArtikelMWSt_FixedChoiceID] WHERE [Nummer]='B-1'").Rows[0][0]), 3);

			// Zum Bearbeiten geöffnet: der Nettopreis wird 30, den Bruttopreis rechnet die Maske neu.
			var schluessel = new IxvoTia.OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<IxvoTia.OfficeKit.DataBase.DataTableTyping.TArtikel, int>(Convert.ToInt32(artikel["ArtikelID"]));
			string gezeigt = null;
			// Edit mode receives the typed key of the saved article. The first step captures the
			// gross price shown before any change, so the form must display 21.40 on opening.
			meldungen = Bedienen("ArtikelDiskret", "Bearbeiten+Einzelartikel", new object[] { schluessel }, maske => new Action[]
			{
				() => gezeigt = Feld<Control>(maske, "BruttoVK1").Text,
				() => Feld<Control>(maske, "NettoVK1").Text = "30",
				() => { },
			});
			Assert.True(meldungen.Count == 0, string.Join("\n", meldungen));
			Assert.Contains("21.40", gezeigt);
			artikel = Db.Tabelle(erst.MandantDb, Preis).Rows.Cast<DataRow>().Single();
			// After the edit, net 30 × 1.07 gives gross 32.10. The join still yields exactly one
			// price row, so the existing row is updated and no second row is added.
			Assert.Equal(new[] { 30m, 32.1m }, new[] { artikel["Netto"], artikel["Brutto"] }.Select(w => Math.Round(Convert.ToDecimal(w), 2)));
		}

		/// <summary>„Neu als Kopie“ eines Artikels, den es nicht mehr gibt: die leere Maske speichert einen Artikel (Typ 1), keine Vorlage (Typ 2).</summary>
		[Fact]
		public void Kopie_eines_nicht_mehr_vorhandenen_Artikels_wird_als_Artikel_gespeichert()
		{
			// The test never inserts an article with ID 987654, so the copy mode receives a key
			// that finds no article.
			var schluessel = new IxvoTia.OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<IxvoTia.OfficeKit.DataBase.DataTableTyping.TArtikel, int>(987654);
			List<string> meldungen = Bedienen("ArtikelDiskret", "NeuAlsKopie+Einzelartikel", new object[] { schluessel }, maske => new Action[]
			{
				() => { Feld<Control>(maske, "Artikelnummer").Text = "KOPIE-1"; Feld<Control>(maske, "Bezeichnung").Text = "Kopie"; },
			});
			Assert.True(meldungen.Count == 0, string.Join("\n", meldungen));
			// Single fails if the copy is saved twice or not at all.
			Assert.Equal(1L, Convert.ToInt64(Db.Tabelle(erst.MandantDb, "SELECT [ArtikelTyp_FixedChoiceID] FROM [TArtikel] WHERE [Nummer]='KOPIE-1'").Rows.Cast<DataRow>().Single()[0]));
		}

		/// <summary>Sieben Ziffern eines EAN-8 ohne Prüfziffer: die Maske zeigt die Prüfziffer 0 (12345670; vorher, von links gewichtet, 8).</summary>
		[Fact]
		public void EAN8_Code_zeigt_seine_Pruefziffer()
		{
			string pruefziffer = null;
			// EAN-8 check digit for 1234567: the weights 3,1,3,1,3,1,3 from the left give
			// 3+2+9+4+15+6+21 = 60, and (10 − 60 mod 10) mod 10 = 0.
			List<string> meldungen = Bedienen("ArtikelDiskret", "NeuVonTemplate+Einzelartikel", new object[0], maske => new Action[]
			{
				() => { Feld<Control>(maske, "Artikelnummer").Text = "E-8"; Feld<Control>(maske, "Bezeichnung").Text = "Etikett"; Feld<Control>(maske, "EANCode").Text = "1234567"; },
				() => pruefziffer = Feld<Control>(maske, "EANCodePruefziffer").Text,
			});
			Assert.True(meldungen.Count == 0, string.Join("\n", meldungen));
			Assert.Equal("0", pruefziffer);
		}

		[Fact]
		public void Ohne_Artikelnummer_meldet_die_Maske()
		{
			// Pressing OK with only a description must produce exactly one message about the
			// missing number. The third step then supplies the number, and the final query shows
			// the article was saved with the description from step one.
			List<string> meldungen = Bedienen("ArtikelDiskret", "NeuVonTemplate+Einzelartikel", new object[0], maske => new Action[]
			{
				() => Feld<Control>(maske, "Bezeichnung").Text = "Mutter M8",
				() => maske.DialogResult = DialogResult.OK,
				() => Feld<Control>(maske, "Artikelnummer").Text = "A-200",
			});
			Assert.Equal(new[] { "Damit ein Artikel gespeichert werden kann muß mindestens eine Artikelnummer eingegeben werden." }, meldungen);
			Assert.Equal("Mutter M8", Db.Tabelle(erst.MandantDb, "SELECT [Bezeichnung] FROM [TArtikel] WHERE [Nummer]='A-200'").Rows[0][0]);
		}

		[Fact]
		public void Artikelkombination_ohne_Nummer_und_Stueckliste_meldet_die_Maske()
		{
			// OK without a number and without detail rows gives the first message; Cancel on the
			// changed form then gives the second, the question about unsaved changes.
			List<string> meldungen = Bedienen("ArtikelKombinationDiskret", "NeuVonTemplate+Artikelkombination", new object[0], maske => new Action[]
			{
				() => Feld<Control>(maske, "Bezeichnung").Text = "Set",
				() => maske.DialogResult = DialogResult.OK,
				() => maske.DialogResult = DialogResult.Cancel,
			});
			// The expected question is written with \n and converted to Environment.NewLine so it
			// matches the line breaks of the reported message.
			Assert.Equal(new[] { "Damit eine Artikelkombination gespeichert werden kann muß mindestens eine Nummer eingegeben werden und mindestens ein Detaildatensatz vorhanden sein.",
				"Es sind Änderungen in der Artikelkombination die noch nicht gespeichert wurden.\n\nWollen Sie wirklich abbrechen?".Replace("\n", Environment.NewLine) }, meldungen);
		}

		/// <summary>Über „suchen…“ der Artikelkombination: das Auswahlfenster wählt die Zeile der Nummer, OK.</summary>
		private static void AusDerSucheEinfuegen(Form maske, string nummer)
		{
			// The timer polls every 200 ms and gives up after 30 seconds.
			DateTime bis = DateTime.Now.AddSeconds(30);
			var uhr = new System.Windows.Forms.Timer { Interval = 200 };
			uhr.Tick += (s, e) =>
			{
				// Looks for a visible form whose type name is SearchWindow, and for an OK button
				// one level below that window's direct controls.
				Form fenster = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "SearchWindow" && f.Visible);
				Button ok = fenster?.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().FirstOrDefault(b => b.Text == "OK");
				// The timer stops only when OK can be selected and the grid holds a row whose
				// Nummer cell equals the wanted number. Otherwise the tick returns and the next
				// tick tries again.
				if (fenster != null && ok != null && ok.CanSelect)
				{
					var raster = fenster.Controls.OfType<DataGridView>().Single();
					DataGridViewRow zeile = raster.Rows.Cast<DataGridViewRow>().FirstOrDefault(z => Equals(z.Cells["Nummer"].Value, nummer));
					if (zeile == null)
						return;
					uhr.Stop();
					// Making the matching cell current selects that row before OK is clicked, so
					// the window returns this article.
					raster.CurrentCell = zeile.Cells["Nummer"];
					ok.PerformClick();
				}
				else if (DateTime.Now > bis)
				{
					// When 30 seconds pass without success, the timer stops and any open search
					// window is closed, so the test cannot hang on it.
					uhr.Stop();
					fenster?.Close();
				}
			};
			// The timer and the execution of the search command are both handed to MitSuchfenster;
			// the tick handler acts on the window that the command opens.
			Grundeinstellungen.GrundeinstellungenTests.MitSuchfenster(uhr, () => Feld<dynamic>(maske, "CmdSearchArtikel").PerformExecute());
		}

		/// <summary>
		/// Eine Artikelkombination aus zwei Einzelartikeln, eingefügt über „suchen…“ (das Auswahlfenster wählt die Zeile der Nummer)
		/// mit der Preisvorgabe aus Preisgruppe 2: die Stückliste trägt deren Netto- und Bruttopreise; gespeichert (Artikeltyp 5) und in der
		/// Artikelverwaltung wiedergefunden.
		/// </summary>
		[Fact]
		public void Artikelkombination_aus_zwei_Artikeln_mit_Preisen_der_Preisgruppe_wird_gespeichert()
		{
			// Inserts two articles, each with prices in groups 1 and 2: K-1 with net 10 and 15,
			// K-2 with net 4 and 6.
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
				foreach (object[] a in new[] { new object[] { "K-1", "Rahmen", 10m, 15m }, new object[] { "K-2", "Glas", 4m, 6m } })
				{
					int artikel = db.InsertData("TArtikel", new[] { "ArtikelTyp_FixedChoiceID", "DecimalPlace", "Nummer", "Bezeichnung" }, new object[] { 1, 2, a[0], a[1] }, true, false);
					// a[gruppe + 1] picks the group's net price, and gross is net × 1.19, for
					// example 15 × 1.19 = 17.85 for K-1 in group 2.
					for (int gruppe = 1; gruppe <= 2; gruppe++)
						db.InsertData("TArtikelPreisVK", new[] { "ArtikelID", "Netto", "Brutto", "Prozent", "ArtikelPreisGruppe_FixedChoiceID" },
							new object[] { artikel, a[gruppe + 1], (decimal)a[gruppe + 1] * 1.19m, 1.0, gruppe }, true, false);
				}
			// Price group 2 is chosen before any part is inserted, and each search step then
			// inserts one article.
			List<string> meldungen = Bedienen("ArtikelKombinationDiskret", "NeuVonTemplate+Artikelkombination", new object[0], maske => new Action[]
			{
				() =>
				{
					Feld<Control>(maske, "Nummer").Text = "KS-1";
					Feld<Control>(maske, "Bezeichnung").Text = "Fenster";
					Feld<RadioButton>(maske, "RbPreisAusPreisgruppe").Checked = true;
					Feld<ComboBox>(maske, "CbxPreisgruppe").SelectedValue = 2;
				},
				() => AusDerSucheEinfuegen(maske, "K-1"),
				() => AusDerSucheEinfuegen(maske, "K-2"),
			});
			Assert.True(meldungen.Count == 0, string.Join("\n", meldungen));
			// Only a header of article type 5 numbered KS-1 counts, and PositionIntern fixes the
			// order K-1 then K-2.
			DataTable stueckliste = Db.Tabelle(erst.MandantDb, "SELECT [TArtikelSetDetail].[Nummer],[Netto],[Brutto] FROM [TArtikelSetDetail] INNER JOIN [TArtikel] ON [TArtikel].[ArtikelID] = [TArtikelSetDetail].[ArtikelID_Kopf] " +
				"WHERE [TArtikel].[Nummer]='KS-1' AND [TArtikel].[ArtikelTyp_FixedChoiceID]=5 ORDER BY [PositionIntern]");
			// The 0.## format in invariant culture drops trailing zeros: 15.00 becomes 15, and
			// 7.14 (6 × 1.19) stays 7.14.
			Assert.Equal(new[] { "K-1|15|17.85", "K-2|6|7.14" }, stueckliste.Rows.Cast<DataRow>().Select(z => z["Nummer"] + "|" +
				Math.Round(Convert.ToDecimal(z["Netto"]), 2).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "|" +
				Math.Round(Convert.ToDecimal(z["Brutto"]), 2).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)));
			// Wiedergefunden: die Artikelverwaltung, Seite Artikelkombination, listet sie.
			Assert.Contains("KS-1", Liste("Artikelkombination", "DGVMainArtikel", "Nummer", out meldungen));
			Assert.True(meldungen.Count == 0, string.Join("\n", meldungen));
		}

		/// <summary>
		/// Ebenso ein Artikel, dessen Preis in Preisgruppe 2 nur netto steht (Brutto leer): er kommt ohne Meldung mit seinem Nettopreis in
		/// die Stückliste, die Artikelkombination wird gespeichert (vorher brach das Einfügen an dem leeren Brutto mit einer
		/// InvalidCastException ab, die Stückliste blieb leer).
		/// </summary>
		[Fact]
		public void Artikelkombination_aus_einem_Artikel_ohne_Bruttopreis_der_Preisgruppe_wird_gespeichert()
		{
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
			{
				int artikel = db.InsertData("TArtikel", new[] { "ArtikelTyp_FixedChoiceID", "DecimalPlace", "Nummer", "Bezeichnung" }, new object[] { 1, 2, "K-3", "Leiste" }, true, false);
				// K-3's price row for group 2 is given net 8 and no Brutto value, so that column
				// stays empty.
				db.InsertData("TArtikelPreisVK", new[] { "ArtikelID", "Netto", "Prozent", "ArtikelPreisGruppe_FixedChoiceID" }, new object[] { artikel, 8m, 1.0, 2 }, true, false);
			}
			List<string> meldungen = Bedienen("ArtikelKombinationDiskret", "NeuVonTemplate+Artikelkombination", new object[0], maske => new Action[]
			{
				() =>
				{
					Feld<Control>(maske, "Nummer").Text = "KS-3";
					Feld<Control>(maske, "Bezeichnung").Text = "Rahmenleisten";
					Feld<RadioButton>(maske, "RbPreisAusPreisgruppe").Checked = true;
					Feld<ComboBox>(maske, "CbxPreisgruppe").SelectedValue = 2;
				},
				() => AusDerSucheEinfuegen(maske, "K-3"),
			});
			Assert.True(meldungen.Count == 0, string.Join("\n", meldungen));
			DataTable stueckliste = Db.Tabelle(erst.MandantDb, "SELECT [TArtikelSetDetail].[Nummer],[Netto] FROM [TArtikelSetDetail] INNER JOIN [TArtikel] ON [TArtikel].[ArtikelID] = [TArtikelSetDetail].[ArtikelID_Kopf] " +
				"WHERE [TArtikel].[Nummer]='KS-3' AND [TArtikel].[ArtikelTyp_FixedChoiceID]=5");
			// Only the net price 8 is asserted here; the gross value of the inserted line is not
			// checked.
			Assert.Equal(new[] { "K-3|8" }, stueckliste.Rows.Cast<DataRow>().Select(z => z["Nummer"] + "|" +
				Math.Round(Convert.ToDecimal(z["Netto"]), 2).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)));
		}

		[Fact]
		public void Neues_Fahrzeug_wird_gespeichert_und_wiedergefunden()
		{
			// Vehicle form in new mode: the plate and the VIN are the only fields filled in.
			List<string> meldungen = Bedienen("FahrzeugstammDiskret", "NeuVonTemplate+Fahrzeug", new object[0], maske => new Action[]
			{
				() => { Feld<Control>(maske, "KFZKennzeichen").Text = "B-XY 123"; Feld<Control>(maske, "FIN").Text = "WVWZZZ1JZXW000001"; },
			});
			Assert.True(meldungen.Count == 0, string.Join("\n", meldungen));
			DataTable fahrzeug = Db.Tabelle(erst.MandantDb, "SELECT [FahrzeugID],[FIN],[FahrzeugTyp_FixedChoiceID] FROM [TFahrzeug] WHERE [KFZKennzeichen]='B-XY 123'");
			Assert.Equal("WVWZZZ1JZXW000001", fahrzeug.Rows.Cast<DataRow>().Single()["FIN"]);
			// The saved vehicle type must be 1.
			Assert.Equal(1L, Convert.ToInt64(fahrzeug.Rows[0]["FahrzeugTyp_FixedChoiceID"]));

			// Wiedergefunden: die Artikelverwaltung, Seite Fahrzeug, listet es.
			Assert.Contains("B-XY 123", Liste("Fahrzeug", "DGVMainFahrzeuge", "KFZKennzeichen", out meldungen));
			Assert.True(meldungen.Count == 0, string.Join("\n", meldungen));
		}

		[Fact]
		public void Ohne_Kennzeichen_und_FIN_meldet_die_Maske()
		{
			// The HSN alone is not enough, so OK yields the plate-or-VIN message. Entering a plate
			// afterwards lets the vehicle be saved with HSN 0603.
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
