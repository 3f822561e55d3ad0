using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.Tests.Framework;
using static IxvoTia.Tests.Framework.ImPlugin;
using Xunit;

namespace IxvoTia.Tests.Grundeinstellungen
{
	/// <summary>
	/// Grundeinstellungen (030, Fenster Settings) aus dem Hauptmenü des laufenden Programms (hinter der Lizenz): Auswahlboxinhalte,
	/// Auftragsnummern, Kundennummern, Auftragstypen, Währung, Sucheinstellungen; dazu das Briefpapier (008, Fenster ReportSettings). Die Aktionen
	/// laufen in der Domäne des Plug-ins.
	/// </summary>
	[Collection("Programm")]
	public class GrundeinstellungenMenueTests : IDisposable
	{
		private readonly HinterDerLizenz programm;
		public GrundeinstellungenMenueTests(HinterDerLizenz programm) { this.programm = programm; }

		public void Dispose() => programm.Aufraeumen("MessageBoxForm", "Settings", "VorgangDiskret", "ReportSettings");

		/// <summary>Wiederholt die Aktion (bis 30 s), bis sie etwas anderes als null gibt.</summary>
		private string Warten(Func<Form, string> aktion, string argument = null)
		{
			string wert = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); wert == null && DateTime.Now < bis; Thread.Sleep(200))
				wert = programm.Lauf.ImFenster("Settings", aktion, argument: argument);
			return wert;
		}

		/// <summary>Öffnet den Menüeintrag, führt die Aktionen nacheinander aus (jede bis sie nicht null gibt), schließt mit seiner Schaltfläche; gibt ihre Werte.</summary>
		private List<string> Bedienen(string eintrag, params (Func<Form, string> aktion, string argument)[] schritte)
		{
			programm.Lauf.MenueeintragOeffnen(eintrag);
			var werte = schritte.Select(s => Warten(s.aktion, s.argument)).ToList();
			// Die Auswahlboxinhalte schließt „Schließen“ (OkButtonClose), die übrigen Seiten OK (OkButtonOK).
			programm.Lauf.ImFenster("Settings", Klicken, nurAnstossen: true, argument: eintrag.StartsWith("Auswahlboxinhalte") ? "OkButtonClose" : "OkButtonOK");
			List<string> meldungen = programm.Geschlossen("Settings");
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));
			return werte;
		}

		/// <summary>Klickt die Schaltfläche (Feldname im Argument); sie muss sichtbar und erreichbar sein.</summary>
		private static string Klicken(Form f)
		{
			((IButtonControl)Sichtbar((Control)Feld(f, Programmlauf.Argument))).PerformClick();
			return "";
		}

		/// <summary>Die Zeilen des Rasters der Seite (Spalten im Argument, durch Komma getrennt); null, solange es nicht geladen ist.</summary>
		private static string Zeilen(Form f)
		{
			if (!(((DataGridView)Feld(f, "DGV_Details")).DataSource is BindingSource quelle) || quelle.Count == 0)
				return null;
			return string.Join(";", quelle.Cast<DataRowView>().Select(z => string.Join("|", Programmlauf.Argument.Split(',').Select(s => Convert.ToString(z[s])))));
		}

		/// <summary>
		/// Die Zeile des Rasters, deren erste Spalte (Argument „Spalte=Wert;Spalte2=neu;…“) den Wert hat, bekommt die übrigen Werte, wie ein
		/// Benutzer sie eingibt: Zelle gewählt, bearbeitet (scheitert an einer Spalte oder einem Raster nur zum Lesen), übernommen.
		/// </summary>
		private static string Setzen(Form f)
		{
			var raster = Sichtbar((DataGridView)Feld(f, "DGV_Details"));
			string[][] paare = Programmlauf.Argument.Split(';').Select(p => p.Split('=')).ToArray();
			DataGridViewRow zeile = raster.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.DataBoundItem is DataRowView z && Convert.ToString(z[paare[0][0]]) == paare[0][1]);
			if (zeile == null)
				return null;
			var daten = (DataRowView)zeile.DataBoundItem;
			foreach (string[] paar in paare.Skip(1))
			{
				raster.CurrentCell = zeile.Cells[paar[0]];
				if (raster.CurrentCell.ReadOnly || !raster.IsCurrentCellInEditMode && !raster.BeginEdit(true))
					throw new InvalidOperationException(paar[0] + " lässt sich nicht bearbeiten");
				raster.EditingControl.Text = Convert.ToString(Convert.ChangeType(paar[1], daten.Row.Table.Columns[paar[0]].DataType, System.Globalization.CultureInfo.InvariantCulture));
				raster.EndEdit();
			}
			daten.EndEdit();
			raster.CurrentCell = zeile.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
			return Convert.ToString(((Control)Feld(f, "NummerPreview")).Text);
		}

		/// <summary>
		/// Job: „Auswahlboxinhalte“, Kategorie Anrede, „Neu“, „Frau Dr.“ eingegeben und übernommen; sie steht in der Liste der Seite und in
		/// TPersonAnrede_LookUp (aus der die Personenmaske ihre Anreden nachschlägt, siehe GrundeinstellungenTests).
		/// </summary>
		[Fact]
		public void Anrede_in_den_Auswahlboxinhalten_anlegen()
		{
			List<string> werte = Bedienen("Auswahlboxinhalte (MWSt, Versandart, Zahlungsart, Gruppen...)", (Kategorie, "Anrede"), (Neu, "Frau Dr."), (Zeilen, "Bezeichnung"),
				(Neu, "Herr Prof."), (Gewaehlt, null));
			Assert.Contains("Frau Dr.", werte[2].Split(';'));
			// Der zweite neue Eintrag ist gewählt (vorher blieb die erste Zeile gewählt: vorn stand der Schlüssel als Spalte).
			Assert.Equal("Herr Prof.", werte[4]);
			Assert.Contains("Frau Dr.", Db.Tabelle(programm.Lauf.MandantDb, "SELECT Bezeichnung FROM TPersonAnrede_LookUp").Rows.Cast<DataRow>().Select(z => z[0]));
		}

		/// <summary>
		/// Job: „Auswahlboxinhalte“, Kategorie MWSt, „Neu“, „19 %“ mit dem Wert 19 (getippt in Prozent); gespeichert als Anteil 0,19,
		/// mit dem Artikel und Vorgänge rechnen (nicht 19, also 1900 %). Ebenso „Abzüge und Zuschläge vor Rechnungsbetrag“: „Rabatt 10“ mit -10,
		/// gespeichert als Prozent -0,1 mit Zeitpunkt 1, wie der Vorgang ihn rechnet (vorher fehlte die Kategorie).
		/// </summary>
		[Fact]
		public void MWSt_Satz_in_Prozent_anlegen()
		{
			Bedienen("Auswahlboxinhalte (MWSt, Versandart, Zahlungsart, Gruppen...)", (Kategorie, "MWSt"), (Neu, "19 %|19"), (Zeilen, "Bezeichnung"),
				(Kategorie, "Abzüge und Zuschläge vor Rechnungsbetrag"), (Neu, "Rabatt 10|-10"), (Zeilen, "Bezeichnung"));
			Assert.Equal(0.19, Convert.ToDouble(Db.Tabelle(programm.Lauf.MandantDb, "SELECT Wert FROM TArtikelMWSt_FixedChoice WHERE Bezeichnung='19 %'").Rows[0][0]), 3);
			DataRow rabatt = Db.Tabelle(programm.Lauf.MandantDb, "SELECT Prozent, VorgangZuschlagAbzugZeitpunkt_FixedChoiceID FROM TVorgangZuschlagAbzugArt_LookUp WHERE Bezeichnung='Rabatt 10'").Rows[0];
			Assert.Equal(-0.1, Convert.ToDouble(rabatt[0]), 3);
			Assert.Equal(1, Convert.ToInt32(rabatt[1]));
		}

		/// <summary>
		/// Job: „Auswahlboxinhalte“, Kategorie Zahlungsziel: ein neues Ziel, das ein Kunde trägt, gewählt, „Löschen“, Rückfrage mit Ja; es
		/// fehlt in der Liste und in der Tabelle, der Kunde verliert den Verweis (vorher „SQLite error … near ".": syntax error“ aus
		/// UPDATE TPerson SET TPerson.… = NULL, nichts gelöscht).
		/// </summary>
		[Fact]
		public void Zahlungsziel_eines_Kunden_loeschen()
		{
			int kunde = Vorgang.VorgangDiskretTests.Kunde(programm, "Zielkunde Löschen");
			programm.Lauf.MenueeintragOeffnen("Auswahlboxinhalte (MWSt, Versandart, Zahlungsart, Gruppen...)");
			Warten(Kategorie, "Zahlungsziel");
			Warten(Neu, "Ziel zum Löschen");
			Assert.Contains("Ziel zum Löschen", Warten(Zeilen, "Bezeichnung").Split(';'));
			object ziel = Db.Tabelle(programm.Lauf.MandantDb, "SELECT VorgangZahlungsZiel_ChoiceID FROM TVorgangZahlungsZiel_Choice WHERE Bezeichnung='Ziel zum Löschen'").Rows[0][0];
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
				db.ExecuteQueryExt("UPDATE [TPerson] SET [VorgangZahlungsZiel_ChoiceID]=@param0 WHERE [PersonID]=@param1", ziel, kunde);
			programm.Lauf.ImFenster("Settings", ZeileLoeschen, nurAnstossen: true, argument: "Ziel zum Löschen");
			Assert.Equal("Soll dieser Eintrag wirklich gelöscht werden?", programm.Warten("MessageBoxForm", Bestaetigen));
			Assert.True(Warten(Geloescht, "Ziel zum Löschen") != null, "nicht gelöscht; Meldungen: " + string.Join(" | ", programm.Lauf.Meldungen()));
			programm.Lauf.ImFenster("Settings", Klicken, nurAnstossen: true, argument: "OkButtonClose");
			List<string> meldungen = programm.Geschlossen("Settings");
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));
			Assert.Equal(0, Db.Tabelle(programm.Lauf.MandantDb, "SELECT * FROM TVorgangZahlungsZiel_Choice WHERE Bezeichnung='Ziel zum Löschen'").Rows.Count);
			Assert.Equal(DBNull.Value, Db.Tabelle(programm.Lauf.MandantDb, "SELECT VorgangZahlungsZiel_ChoiceID FROM TPerson WHERE PersonID=" + kunde).Rows[0][0]);
		}

		/// <summary>
		/// Job: „Auswahlboxinhalte“, Kategorie Versandart, zwei neue Einträge; wie am Bildschirm (xdotool) auf den ersten geklickt und Entf,
		/// Rückfrage mit Ja, gleich noch einmal Entf: die Rückfrage kommt wieder, beide sind gelöscht (vorher kam nach der ersten Rückfrage
		/// keine Taste mehr an, auch nicht nach einem Klick ins Raster; nur der Knopf „Löschen“ ging).
		/// </summary>
		[Fact]
		public void Versandarten_zweimal_mit_Entf_loeschen()
		{
			programm.Lauf.MenueeintragOeffnen("Auswahlboxinhalte (MWSt, Versandart, Zahlungsart, Gruppen...)");
			Warten(Kategorie, "Versandart");
			Warten(Neu, "Entf eins");
			Warten(Neu, "Entf zwei");
			Assert.Contains("Entf zwei", Warten(Zeilen, "Bezeichnung").Split(';'));
			string punkt = programm.Lauf.ImFenster("Settings", ZeileAmBildschirm, argument: "Entf eins");
			Xdotool($"mousemove {punkt} click 1 sleep 0.5 key Delete");
			Assert.Equal("Soll dieser Eintrag wirklich gelöscht werden?", programm.Warten("MessageBoxForm", Bestaetigen));
			Assert.True(Warten(Geloescht, "Entf eins") != null, "nicht gelöscht; Meldungen: " + string.Join(" | ", programm.Lauf.Meldungen()));
			Xdotool("key Delete");
			Assert.Equal("Soll dieser Eintrag wirklich gelöscht werden?", programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen, TimeSpan.FromSeconds(20)));
			Assert.True(Warten(Geloescht, "Entf zwei") != null, "nicht gelöscht; Meldungen: " + string.Join(" | ", programm.Lauf.Meldungen()));
			programm.Lauf.ImFenster("Settings", Klicken, nurAnstossen: true, argument: "OkButtonClose");
			List<string> meldungen = programm.Geschlossen("Settings");
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));
			Assert.Equal(0, Db.Tabelle(programm.Lauf.MandantDb, "SELECT * FROM TVorgangVersandArt_FixedChoice WHERE Bezeichnung LIKE 'Entf %' AND Geloescht=0").Rows.Count);
		}

		/// <summary>Die Bezeichnung der gewählten Zeile des Rasters.</summary>
		private static string Gewaehlt(Form f) => Convert.ToString(((DataRowView)((DataGridView)Feld(f, "DGV_Details")).CurrentRow.DataBoundItem)["Bezeichnung"]);

		/// <summary>Die Bildschirmmitte der Zelle „Bezeichnung“ in der Zeile mit der Bezeichnung des Arguments („x y“ für xdotool).</summary>
		private static string ZeileAmBildschirm(Form f)
		{
			var raster = Sichtbar((DataGridView)Feld(f, "DGV_Details"));
			int zeile = raster.Rows.Cast<DataGridViewRow>().First(r => Convert.ToString(((DataRowView)r.DataBoundItem)["Bezeichnung"]) == Programmlauf.Argument).Index;
			System.Drawing.Rectangle zelle = raster.GetCellDisplayRectangle(raster.Columns["Bezeichnung"].Index, zeile, true);
			System.Drawing.Point mitte = raster.PointToScreen(new System.Drawing.Point(zelle.X + zelle.Width / 2, zelle.Y + zelle.Height / 2));
			return mitte.X + " " + mitte.Y;
		}

		private static void Xdotool(string befehl)
		{
			using (var xdotool = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("xdotool", befehl) { UseShellExecute = false }))
				xdotool.WaitForExit();
		}

		/// <summary>"" sobald keine Zeile des Rasters die Bezeichnung des Arguments trägt, sonst null.</summary>
		private static string Geloescht(Form f) => ((BindingSource)((DataGridView)Feld(f, "DGV_Details")).DataSource).Cast<DataRowView>()
			.Any(z => Convert.ToString(z["Bezeichnung"]) == Programmlauf.Argument) ? null : "";

		/// <summary>Die Zeile des Rasters mit der Bezeichnung des Arguments gewählt und „Löschen“ geklickt (die Rückfrage ist modal).</summary>
		private static string ZeileLoeschen(Form f)
		{
			var raster = Sichtbar((DataGridView)Feld(f, "DGV_Details"));
			raster.CurrentCell = raster.Rows.Cast<DataGridViewRow>().First(r => Convert.ToString(((DataRowView)r.DataBoundItem)["Bezeichnung"]) == Programmlauf.Argument).Cells["Bezeichnung"];
			Sichtbar((Button)Feld(f, "ButtonDelete")).PerformClick();
			return "";
		}

		private static string Kategorie(Form f)
		{
			var liste = Sichtbar((ListBox)Feld(f, "ListKategorie"));
			int index = liste.Items.Cast<DataRowView>().ToList().FindIndex(z => (string)z["GUI_Name"] == Programmlauf.Argument);
			if (index < 0)
				return null;
			liste.SelectedIndex = index;
			return "";
		}

		private static string Neu(Form f)
		{
			Sichtbar((Button)Feld(f, "ButtonNew")).PerformClick();
			// Bezeichnung, dahinter nach „|“ der Wert (MWSt).
			string[] eingaben = Programmlauf.Argument.Split('|');
			Sichtbar((Control)Feld(f, "TextTxt")).Text = eingaben[0];
			if (eingaben.Length > 1)
				Sichtbar((Control)Feld(f, "WertTxt")).Text = eingaben[1];
			Sichtbar((Button)Feld(f, "ButtonOK")).PerformClick();
			return "";
		}

		/// <summary>
		/// Job: „Auftragsnummern“ zeigt die Nummernkreise der eigenen Firma mit ihrer Vorgangsart; beim Kreis der Rechnung Präfix „RE-“ und
		/// Zähler 41 gesetzt, die Vorschau zeigt die Nummer, mit OK gespeichert. Die nächste Rechnung aus „Rechnung (neu)“ trägt die
		/// nächste Nummer des Kreises (fortlaufend: Präfix und Zähler + 1 im Nummerformat „00“).
		/// </summary>
		[Fact]
		public void Auftragsnummern_Praefix_und_Zaehler_der_Rechnung_setzen()
		{
			List<string> werte = Bedienen("Auftragsnummern", (Zeilen, "_v_Typ,_vew_Präfix"), (Artikel.ArtikelMenueTests.Spalten, "DGV_Details"),
				(Setzen, "_i_VorgangTyp_FixedChoiceID=11;_vew_Präfix=RE-;_vew_Aktuell=41"));
			Assert.Contains("Rechnung_netto|R_", werte[0].Split(';'));
			// Person und Vorgangsart sind Schlüssel (die Vorgangsart zeigt die Seite als Typ), keine Spalten.
			Assert.Equal("Typ|Kodierung|Präfix|Datumsformat|Start|Aktuell|Maximum|Inkrementwert|Nummerformat|Postfix|Editierbar", werte[1]);
			Assert.Equal("RE-41", werte[2]);
			DataRow kreis = Db.Tabelle(programm.Lauf.MandantDb, "SELECT PraeFix, Aktuell FROM TVorgangNummer WHERE VorgangTyp_FixedChoiceID=11").Rows[0];
			Assert.Equal(new object[] { "RE-", 41L }, new[] { kreis[0], Convert.ToInt64(kreis[1]) });

			int kunde = Vorgang.VorgangDiskretTests.Kunde(programm, "Mühle Stein");
			programm.Lauf.MenueeintragOeffnen("Rechnung (neu)");
			programm.Lauf.ImFenster("VorgangDiskret", Vorgang.VorgangDiskretTests.Erfassen, argument: kunde + ";Mühle Stein;1;2");
			Vorgang.VorgangDiskretTests.Speichern(programm);
			Assert.Equal("RE-42", Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [VorgangNummer] FROM [TVorgang] WHERE [PersonID_Fremd]={kunde}").Rows[0][0]);
		}

		/// <summary>
		/// Job: „Kundennummern“ zeigt die Nummernkreise der eigenen Firma; beim Kundenkreis (K_) Präfix „KD-“ und Zähler 41 gesetzt, mit OK
		/// gespeichert. „Kunde (neu)“ zeigt danach die Nummer KD-0042 (ungespeichert geschlossen). Der Kreis steht danach wieder wie vorher
		/// (die Personen-Tests rechnen mit K_0001).
		/// </summary>
		[Fact]
		public void Kundennummern_Praefix_und_Zaehler_gibt_die_Nummer_des_naechsten_Kunden()
		{
			DataRow kreis = Db.Tabelle(programm.Lauf.MandantDb, "SELECT [PersonNummerID],[Aktuell] FROM [TPersonNummer] WHERE [PersonTyp_FixedChoiceID]=1 AND [PraeFix]='K_'").Rows[0];
			try
			{
				List<string> werte = Bedienen("Kundennummern", (Zeilen, "_vew_Präfix"), (Artikel.ArtikelMenueTests.Spalten, "DGV_Details"),
					(Setzen, "PersonNummerID=" + kreis[0] + ";_vew_Präfix=KD-;_vew_Aktuell=41"));
				Assert.Equal("Präfix|Start|Aktuell|Maximum|Inkrementwert|Nummerformat|Postfix", werte[1]);
				programm.Lauf.MenueeintragOeffnen("Kunde (neu)");
				string nummer = null;
				for (int i = 0; i < 100 && string.IsNullOrEmpty(nummer); i++, Thread.Sleep(200))
					nummer = programm.Lauf.ImFenster("PersonDiskret", Kundennummer);
				Assert.Equal("KD-0042", nummer);
			}
			finally
			{
				programm.Aufraeumen("PersonDiskret");
				using (IDbAccessHelpers db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
					db.ExecuteQuery("UPDATE [TPersonNummer] SET [PraeFix]='K_', [Aktuell]=@param0 WHERE [PersonNummerID]=@param1", null, kreis[1], kreis[0]);
			}
		}

		private static string Kundennummer(Form maske)
		{
			object stammdaten = Feld(maske, "Stammdaten");
			return (string)stammdaten.GetType().GetProperty("Kundennummer").GetValue(stammdaten);
		}

		/// <summary>Job: „Auftragstypen“ zeigt die Vorgangsarten des ersten Starts; die Kostenschätzung (netto) heißt danach „Kostenvoranschlag“, mit OK gespeichert.</summary>
		[Fact]
		public void Auftragstyp_umbenennen()
		{
			List<string> werte = Bedienen("Auftragstypen", (Zeilen, "VorgangTyp_FixedChoiceID,_vew_Bezeichnung"), (Setzen, "VorgangTyp_FixedChoiceID=23;_vew_Bezeichnung=Kostenvoranschlag"));
			Assert.Contains("23|Kostenschätzung_netto", werte[0].Split(';'));
			Assert.Equal("Kostenvoranschlag", Db.Tabelle(programm.Lauf.MandantDb, "SELECT Bezeichnung FROM TVorgangTyp_FixedChoice WHERE VorgangTyp_FixedChoiceID=23").Rows[0][0]);
		}

		/// <summary>
		/// Job: „Preisgruppen“: Preisgruppe 2 heißt „Händler“ mit Faktor 1,25, OK speichert ohne Meldung; die Kunden-Preisgruppe 2 (vom
		/// Erststart angelegt) bekommt den Namen.
		/// </summary>
		[Fact]
		public void Preisgruppe_umbenennen_und_Faktor_setzen()
		{
			Assert.Equal("Preisgruppe2", Db.Tabelle(programm.Lauf.MandantDb, "SELECT Bezeichnung FROM TPersonPreisGruppe_FixedChoice WHERE PersonPreisGruppe_FixedChoiceID=2").Rows[0][0]);
			Bedienen("Preisgruppen", (Zeilen, "_vew_Bezeichnung"), (Setzen, "ArtikelPreisGruppe_FixedChoiceID=2;_vew_Bezeichnung=Händler;_vew_Prozent=1.25"));
			Assert.Equal(new object[] { "Händler", 1.25 }, Db.Tabelle(programm.Lauf.MandantDb, "SELECT Bezeichnung, Prozent FROM TArtikelPreisGruppe_FixedChoice WHERE ArtikelPreisGruppe_FixedChoiceID=2").Rows[0].ItemArray.Select(w => w is string ? w : (object)Convert.ToDouble(w)));
			Assert.Equal("Händler", Db.Tabelle(programm.Lauf.MandantDb, "SELECT Bezeichnung FROM TPersonPreisGruppe_FixedChoice WHERE PersonPreisGruppe_FixedChoiceID=2").Rows[0][0]);
		}

		/// <summary>
		/// Job: „Preisgruppen“, „abc“ in Prozent der Gruppe 2 übernommen: die Tabelle meldet „Eingabefehler!“ (Monos Konverter gab statt der
		/// FormatException eine ArgumentException, es kam der „Grid-Fehler“ und nach Wiederholen „Unbehandelter Fehler“); Wiederholen
		/// lässt die Eingabe offen, ohne zweite Meldung, mit dem Fokus im Eingabefeld. Der alte Wert wird wieder übernommen. Noch einmal
		/// „abc“, in der Meldung Abbrechen: ohne zweite Meldung ist die Eingabe zu, die Zeile hat ihren alten Wert. Abbrechen.
		/// </summary>
		[Fact]
		public void Preisgruppe_ungueltige_Prozent_wiederholen()
		{
			programm.Lauf.MenueeintragOeffnen("Preisgruppen");
			Warten(Zeilen, "_vew_Prozent");
			programm.Lauf.ImFenster("Settings", ProzentEingeben, nurAnstossen: true, argument: "abc");
			Assert.Equal("Ihre Eingabe ist für das Feld Prozent nicht gültig!", programm.Warten("MessageBoxForm", Wiederholen));
			string zweite = null;
			try { zweite = programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen, TimeSpan.FromSeconds(3)); } catch (TimeoutException) { }
			Assert.Null(zweite);
			Assert.Equal("abc|True", programm.Lauf.ImFenster("Settings", OffeneEingabe));
			// Abbrechen schließt die Eingabe mit dem alten Wert (unter Mono kam die Meldung darauf immer wieder).
			string alt = programm.Lauf.ImFenster("Settings", Zeilen, argument: "_vew_Prozent");
			programm.Lauf.ImFenster("Settings", ProzentEingeben, nurAnstossen: true, argument: "abc");
			Assert.Equal("Ihre Eingabe ist für das Feld Prozent nicht gültig!", programm.Warten("MessageBoxForm", Abbrechen));
			zweite = null;
			try { zweite = programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen, TimeSpan.FromSeconds(3)); } catch (TimeoutException) { }
			Assert.Null(zweite);
			Assert.Equal("keine offene Eingabe", programm.Lauf.ImFenster("Settings", OffeneEingabe));
			Assert.Equal(alt, programm.Lauf.ImFenster("Settings", Zeilen, argument: "_vew_Prozent"));
			programm.Lauf.ImFenster("Settings", Klicken, nurAnstossen: true, argument: "OkButtonCancel");
			List<string> meldungen = programm.Geschlossen("Settings");
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));
		}

		/// <summary>Prozent der Preisgruppe 2 gewählt, das Argument getippt und übernommen (meldet die Tabelle, wartet dies auf die Meldung).</summary>
		private static string ProzentEingeben(Form f)
		{
			var raster = Sichtbar((DataGridView)Feld(f, "DGV_Details"));
			raster.CurrentCell = raster.Rows.Cast<DataGridViewRow>().First(r => Convert.ToString(((DataRowView)r.DataBoundItem)["ArtikelPreisGruppe_FixedChoiceID"]) == "2").Cells["_vew_Prozent"];
			raster.BeginEdit(true);
			raster.EditingControl.Text = Programmlauf.Argument;
			raster.EndEdit();
			return "";
		}

		/// <summary>Eine Meldung, sobald sichtbar, mit Wiederholen beantwortet; gibt ihren Text.</summary>
		private static string Wiederholen(Form meldung)
		{
			if (!meldung.Visible)
				return null;
			meldung.DialogResult = DialogResult.Retry;
			return (string)meldung.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(meldung);
		}

		/// <summary>Eine Meldung, sobald sichtbar, mit Abbrechen beantwortet; gibt ihren Text.</summary>
		private static string Abbrechen(Form meldung)
		{
			if (!meldung.Visible)
				return null;
			meldung.DialogResult = DialogResult.Cancel;
			return (string)meldung.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(meldung);
		}

		/// <summary>Text des offenen Eingabefelds der Tabelle und ob es den Fokus hat; danach bekommt es den Wert der Zelle zurück und wird übernommen.</summary>
		private static string OffeneEingabe(Form f)
		{
			var raster = (DataGridView)Feld(f, "DGV_Details");
			if (!raster.IsCurrentCellInEditMode)
				return "keine offene Eingabe";
			string offen = raster.EditingControl.Text + "|" + raster.EditingControl.ContainsFocus;
			raster.EditingControl.Text = Convert.ToString(raster.CurrentCell.Value);
			raster.EndEdit();
			return offen;
		}

		/// <summary>Job: „Währung“ zeigt die Standardwährung des ersten Starts (Euro) als Standard; „als Standard“ und OK.</summary>
		[Fact]
		public void Waehrung_zeigt_Euro_als_Standard()
		{
			List<string> werte = Bedienen("Währung", (Zeilen, "_vew_Bezeichnung,_vew_Kürzel,_vew_Symbol"), (Standard, null), (Klicken, "OkBtnSetEigenAsStandard"));
			Assert.Equal("Euro|EUR|€", werte[0]);
			Assert.Equal("Euro", werte[1]);
		}

		/// <summary>Die Bezeichnung der Zeile, der die Spalte IsStandard das Währungssymbol gibt.</summary>
		private static string Standard(Form f)
		{
			var raster = (DataGridView)Feld(f, "DGV_Details");
			return raster.Rows.Cast<DataGridViewRow>().Where(r => r.Cells["IsStandard"].Value != null).Select(r => Convert.ToString(((DataRowView)r.DataBoundItem)["_vew_Bezeichnung"])).FirstOrDefault();
		}

		/// <summary>
		/// Job: „Sucheinstellungen“: Suche erst auf Enter/Strg+F, „Maximalzahl begrenzen“ und höchstens 1000 Datensätze in Suchen gewählt,
		/// mit OK an den Einstellungs-Manager des Programms. Bei mehr als 1000 Artikeln zeigt das Auswahlfenster der Artikelsuche („suchen…“
		/// der Artikelkombination) danach 1000. Neu geöffnet zeigt die Seite die gespeicherten Werte; sie werden zurückgesetzt, die Artikel gelöscht.
		/// </summary>
		[Fact]
		public void Sucheinstellungen_gespeichert_und_wieder_gezeigt()
		{
			Assert.Equal("True|False|5000", Bedienen("Sucheinstellungen", (Suche, "False|True|1000"))[0]);
			using (IDbAccessHelpers db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
				db.ExecuteQuery("WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i+1 FROM n WHERE i<1001) " +
					"INSERT INTO [TArtikel] ([Nummer],[Bezeichnung],[ArtikelTyp_FixedChoiceID]) SELECT 'SU-'||i,'Suchartikel',1 FROM n", null);
			try
			{
				programm.Lauf.MenueeintragOeffnen("Artikelkombination (neu)");
				programm.Lauf.ImFenster("ArtikelKombinationDiskret", Suchen, nurAnstossen: true);
				string zahl = null;
				for (int i = 0; i < 100 && zahl == null; i++, Thread.Sleep(200))
					zahl = programm.Lauf.ImFenster("SearchWindow", Trefferzahl);
				Assert.Equal("1000", zahl);
			}
			finally
			{
				programm.Aufraeumen("SearchWindow", "ArtikelKombinationDiskret");
				Assert.Equal("False|True|1000", Bedienen("Sucheinstellungen", (Suche, "True|False|5000"))[0]);
				using (IDbAccessHelpers db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
					db.ExecuteQuery("DELETE FROM [TArtikel] WHERE [Bezeichnung]='Suchartikel'", null);
			}
		}

		/// <summary>
		/// Job: „Briefpapier“, Rand oben um 1 mm erhöht, „Schließen“: die Maske speichert das Briefpapier und ist sofort zu (sie wartete
		/// nach dem Speichern zehn Sekunden auf das verzögerte Schreiben, das nur eine Access-Hauptdatenbank kennt, und blieb so lange stehen).
		/// </summary>
		[Fact]
		public void Briefpapier_speichert_und_schliesst_sofort()
		{
			programm.Lauf.MenueeintragOeffnen("Briefpapier");
			programm.Lauf.ImFenster("ReportSettings", RandOben);
			var uhr = System.Diagnostics.Stopwatch.StartNew();
			programm.Lauf.ImFenster("ReportSettings", Klicken, nurAnstossen: true, argument: "OkButtonClose");
			List<string> meldungen = programm.Geschlossen("ReportSettings");
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));
			Assert.True(uhr.Elapsed < TimeSpan.FromSeconds(5), "Briefpapier erst nach " + uhr.Elapsed + " geschlossen");
		}

		/// <summary>
		/// Job: „Briefpapier“ dreimal geöffnet, jedes Mal Rand oben um 1 mm erhöht und „Schließen“: jedes Öffnen zeigt die letzte Änderung (die
		/// Firmenebene schrieb ihre Schlüssel mit dem leeren Firmenschlüssel und suchte sie unter dem der Firma: jedes Speichern eine neue Zeile,
		/// gelesen wurde die ältere).
		/// </summary>
		[Fact]
		public void Briefpapier_zeigt_die_letzte_Aenderung()
		{
			var gezeigt = Enumerable.Range(0, 3).Select(i =>
			{
				programm.Lauf.MenueeintragOeffnen("Briefpapier");
				string oben = programm.Lauf.ImFenster("ReportSettings", RandOben);
				programm.Lauf.ImFenster("ReportSettings", Klicken, nurAnstossen: true, argument: "OkButtonClose");
				Assert.Empty(programm.Geschlossen("ReportSettings"));
				return decimal.Parse(oben, System.Globalization.CultureInfo.InvariantCulture);
			}).ToList();
			Assert.Equal(new[] { gezeigt[0], gezeigt[0] + 1, gezeigt[0] + 2 }, gezeigt);

			// Rand oben erhöht, ohne zu speichern, dann „Auf Grundeinstellung zurücksetzen“ ▸ Ja: die Maske zeigt das ausgelieferte Briefpapier
			// (der Handler speicherte die offene Änderung erst nach dem Zurücksetzen, über die Grundeinstellung).
			programm.Lauf.MenueeintragOeffnen("Briefpapier");
			Assert.Equal(gezeigt[0] + 3, decimal.Parse(programm.Lauf.ImFenster("ReportSettings", RandOben), System.Globalization.CultureInfo.InvariantCulture));
			programm.Lauf.ImFenster("ReportSettings", Klicken, nurAnstossen: true, argument: "BtnReset");
			Assert.StartsWith("Wollen Sie das Briefpapier auf den Auslieferungszustand zurücksetzen?", programm.Warten("MessageBoxForm", Bestaetigen));
			string zurueckgesetzt = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); zurueckgesetzt != "0" && DateTime.Now < bis; Thread.Sleep(200))
				zurueckgesetzt = programm.Lauf.ImFenster("ReportSettings", RandObenGezeigt);
			Assert.Equal("0", zurueckgesetzt);
			programm.Lauf.ImFenster("ReportSettings", Klicken, nurAnstossen: true, argument: "OkButtonClose");
			Assert.Empty(programm.Geschlossen("ReportSettings"));
		}

		/// <summary>Der Wert, den das sichtbare Feld „Oben“ der äußeren Ränder zeigt.</summary>
		private static string RandObenGezeigt(Form f) => ((decimal)((dynamic)Sichtbar((Control)Feld(f, "txtRandOben"))).Value).ToString(System.Globalization.CultureInfo.InvariantCulture);

		/// <summary>Das sichtbare Feld „Oben“ der äußeren Ränder um 1 mm erhöht (so hat „Schließen“ zu speichern); gibt den Wert, den es zeigte.</summary>
		private static string RandOben(Form f)
		{
			dynamic oben = Sichtbar((Control)Feld(f, "txtRandOben"));
			string gezeigt = ((decimal)oben.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
			oben.Value += 1;
			return gezeigt;
		}

		/// <summary>„suchen…“ der Artikelkombination: die sichtbare Schaltfläche ArtikelSearch, ihr Befehl CmdSearchArtikel.</summary>
		private static string Suchen(Form f)
		{
			Sichtbar((Control)Feld(f, "ArtikelSearch"));
			((dynamic)Feld(f, "CmdSearchArtikel")).PerformExecute();
			return "";
		}

		/// <summary>Standardsuche (nach dem zweiten Zeichen), „Maximalzahl begrenzen“ und Höchstzahl der Suche, wie die Seite sie zeigt; das Argument setzt sie.</summary>
		private static string Suche(Form f)
		{
			dynamic standard = Sichtbar((Control)Feld(f, "OpStandard")), enter = Sichtbar((Control)Feld(f, "OpNachEnterOderStrgPlusF")), begrenzen = Sichtbar((Control)Feld(f, "chUseMaxCount")), hoechstens = Sichtbar((Control)Feld(f, "MaxDataSuche"));
			string gezeigt = standard.Checked + "|" + begrenzen.Checked + "|" + hoechstens.Value;
			string[] neu = Programmlauf.Argument.Split('|');
			standard.Checked = bool.Parse(neu[0]);
			enter.Checked = !standard.Checked;
			begrenzen.Checked = bool.Parse(neu[1]);
			hoechstens.Value = decimal.Parse(neu[2]);
			return gezeigt;
		}

		/// <summary>
		/// „Sucheinstellungen“, „Maximalzahl begrenzen“ gewählt: Tab im letzten Zahlenfeld (Höchstzahl der Suche) führt zur sichtbaren
		/// Schaltfläche OK („Schließen“), Umschalt+Tab ins erste Zahlenfeld (der Editor der Auswahllisten lag sichtbar unter der Seite, Tab
		/// führte in sein verdecktes Textfeld, die nächste Eingabe ging ungesehen hinein). Die Einstellungen bleiben, wie sie waren.
		/// </summary>
		[Fact]
		public void Tab_im_letzten_Zahlenfeld_der_Sucheinstellungen()
		{
			Assert.Equal("OkButtonOK|MaxDataFenster", Bedienen("Sucheinstellungen", (TabImLetztenFeld, null))[0]);
		}

		/// <summary>Tab und Umschalt+Tab in der Höchstzahl der Suche; gibt die Namen der sichtbaren Steuerelemente, die danach den Fokus haben.</summary>
		private static string TabImLetztenFeld(Form f)
		{
			if (!f.Visible)
				return null;
			dynamic begrenzen = Sichtbar((Control)Feld(f, "chUseMaxCount"));
			bool vorher = begrenzen.Checked;
			begrenzen.Checked = true;
			Control suche = Sichtbar((Control)Feld(f, "MaxDataSuche"));
			var taste = typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			var fokus = new List<string>();
			foreach (Keys k in new[] { Keys.Tab, Keys.Tab | Keys.Shift })
			{
				suche.Focus();
				taste.Invoke(suche, new object[] { new KeyEventArgs(k) });
				Control c = f;
				while (c != null && !c.Focused)
					c = c.Controls.Cast<Control>().FirstOrDefault(k2 => k2.ContainsFocus);
				fokus.Add(c == null ? "kein Fokus" : Sichtbar(c).Name);
			}
			begrenzen.Checked = vorher;
			return string.Join("|", fokus);
		}

		/// <summary>Im Auswahlfenster der Suche, sobald es sichtbar ist und Zeilen zeigt: deren Zahl; das Fenster wird ohne Wahl geschlossen.</summary>
		private static string Trefferzahl(Form fenster)
		{
			Button ok = fenster.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().FirstOrDefault(b => b.Text == "OK");
			var raster = fenster.Controls.OfType<DataGridView>().Single();
			if (!fenster.Visible || ok == null || !ok.CanSelect || raster.Rows.Count == 0)
				return null;
			string zahl = raster.Rows.Count.ToString();
			fenster.Close();
			return zahl;
		}
	}
}
