using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.Tests.Framework;
using static IxvoTia.Tests.Framework.ImPlugin;
using Xunit;

namespace IxvoTia.Tests.Korrespondenz
{
	/// <summary>Die Korrespondenz aus dem Hauptmenü des laufenden Programms (hinter der Lizenz), in der Domäne des Plug-ins (KIT_Korrespondenz).</summary>
	[Collection("Programm")]
	public class KorrespondenzMenueTests : IDisposable
	{
		private readonly HinterDerLizenz programm;
		public KorrespondenzMenueTests(HinterDerLizenz programm) { this.programm = programm; }

		public void Dispose() => programm.Aufraeumen("MessageBoxForm", "SearchWindow", "EmailDialog", "LabelOffsetDialog", "PrintSetupDialog", "KorrespondenzDiskret", "KorrespondenzVerwaltung", "SerienKorrespondenz", "TagesKorrespondenz");

		/// <summary>Die Einträge des Hauptmenüs der Seite Schriftverkehr (Anzeigetexte).</summary>
		private static string Eintraege(Form menue)
		{
			var eintraege = (Array)typeof(IxvoTia.OfficeKit.RemoteLoader.MainMenuBase).GetField("CtorMenuEntries", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(menue);
			return string.Join("|", eintraege.Cast<object>().Where(e => e.GetType().GetProperty("Category").GetValue(e).ToString() == "Schriftverkehr")
				.Select(e => e.GetType().GetProperty("DisplayText").GetValue(e)));
		}

		/// <summary>Die Maske: ihre Art (Konfiguration) und ob der Betreff eingegeben werden kann.</summary>
		private static string Brief(Form maske)
		{
			const BindingFlags Intern = BindingFlags.Instance | BindingFlags.NonPublic;
			return maske.GetType().GetProperty("ConfigIdF", Intern | BindingFlags.Public).GetValue(maske) + "|" + ((Control)maske.GetType().GetField("Betreff", Intern).GetValue(maske)).Enabled;
		}

		/// <summary>
		/// Im neuen Brief (Argument: Kunde), sobald die Kundensuche ihn übertragen hat: „Standardbrief...“, sobald wählbar (die Suche
		/// öffnet ihr Auswahlfenster modal).
		/// </summary>
		private static string Schreiben(Form maske)
		{
			if (((dynamic)Feld(maske, "Kunde")).PersonID.ToString() != Programmlauf.Argument)
				return null;
			var standardbrief = Sichtbar((Control)Feld(maske, "StandardbriefSuchen"));
			if (standardbrief.Enabled)
				maske.BeginInvoke(new Action(() => typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(standardbrief, new object[] { EventArgs.Empty })));
			return standardbrief.Enabled.ToString();
		}

		/// <summary>
		/// Im Auswahlfenster der Schnellsuche am Suchfeld, sobald es bedienbar ist: die Firmen der gelisteten Personen; die Zeile der Firma
		/// (Argument) gewählt und OK.
		/// </summary>
		internal static string EmpfaengerWaehlen(Form fenster)
		{
			Button ok = fenster.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().FirstOrDefault(b => b.Text == "OK");
			var zeilen = fenster.Controls.OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>().ToList();
			DataGridViewRow zeile = zeilen.FirstOrDefault(z => Equals(z.Cells["Firma"].Value, Programmlauf.Argument));
			if (!fenster.Visible || ok == null || !ok.CanSelect || zeile == null)
				return null;
			string firmen = string.Join(",", zeilen.Select(z => z.Cells["Firma"].Value));
			Sichtbar(zeile.DataGridView).CurrentCell = zeile.Cells["Firma"];
			Sichtbar(ok).PerformClick();
			return firmen;
		}

		/// <summary>Im Auswahlfenster der Suche (Domäne KIT_Required), sobald es bedienbar ist und den Standardbrief mit dem Betreff (Argument) zeigt: ihn und OK.</summary>
		private static string Waehlen(Form fenster)
		{
			Button ok = fenster.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().FirstOrDefault(b => b.Text == "OK");
			DataGridViewRow zeile = fenster.Controls.OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>()
				.FirstOrDefault(z => Equals(z.Cells["Betreff"].Value, Programmlauf.Argument));
			if (!fenster.Visible || ok == null || !ok.CanSelect || zeile == null)
				return null;
			Sichtbar(zeile.DataGridView).CurrentCell = zeile.Cells["Betreff"];
			Sichtbar(ok).PerformClick();
			return "gewählt";
		}

		/// <summary>Im neuen Brief (Argument: Kunde): der Empfänger wie aus der Kundensuche, dann „letzter Inhalt...“, sobald wählbar.</summary>
		private static string LetzterInhalt(Form maske)
		{
			object kunde = Sichtbar((Control)Feld(maske, "Kunde"));
			kunde.GetType().GetProperty("PersonID").SetValue(kunde, int.Parse(Programmlauf.Argument));
			kunde.GetType().GetMethod("OnSearchSuccessful", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(kunde, null);
			var letzterInhalt = Sichtbar((Control)Feld(maske, "LetzterInhalt"));
			if (!letzterInhalt.Enabled)
				return null;
			maske.BeginInvoke(new Action(() => typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(letzterInhalt, new object[] { EventArgs.Empty })));
			return "geklickt";
		}

		/// <summary>
		/// Im Auswahlfenster von „letzter Inhalt...“, sobald es den Brief mit dem Betreff (Argument) listet: ihn gewählt, der Text der
		/// Ansicht unter der Liste (ein sichtbares Textfeld), dann OK.
		/// </summary>
		private static string InhaltZeigen(Form fenster)
		{
			IEnumerable<Control> Alle(Control c) => c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(Alle(k)));
			Button ok = Alle(fenster).OfType<Button>().FirstOrDefault(b => b.Text == "OK");
			DataGridViewRow zeile = fenster.Controls.OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>()
				.FirstOrDefault(z => Equals(z.Cells["Betreff"].Value, Programmlauf.Argument));
			if (!fenster.Visible || ok == null || !ok.CanSelect || zeile == null)
				return null;
			Sichtbar(zeile.DataGridView).CurrentCell = zeile.Cells["Betreff"];
			RichTextBox ansicht = Alle(fenster).OfType<RichTextBox>().FirstOrDefault();
			if (ansicht != null && ansicht.Text == "")
				return null;
			string text = ansicht == null ? "keine Ansicht" : Sichtbar(ansicht).Text.Trim();
			Sichtbar(ok).PerformClick();
			return text;
		}

		/// <summary>
		/// Im Editor der Maske: „vielen Dank“ markiert, ein Klick auf „Fett“ (der Knopf nimmt den Fokus wie unter der Maus), dann in der
		/// Schriftgröße 16 gewählt.
		/// </summary>
		private static string Formatieren(Form maske)
		{
			object editor = Feld(maske, "Editor");
			var text = Sichtbar((RichTextBox)Feld(editor, "RtfBox"));
			text.Focus();
			text.Select(text.Text.IndexOf("vielen Dank"), "vielen Dank".Length);
			var fett = Sichtbar((Control)Feld(editor, "BtnBold"));
			fett.Focus();
			typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(fett, new object[] { EventArgs.Empty });
			var groesse = Sichtbar((ComboBox)Feld(editor, "CmbBoxFontSize"));
			groesse.Focus();
			groesse.SelectedItem = "16";
			return null;
		}

		/// <summary>Speichert die Maske mit „OK“.</summary>
		private static string Ok(Form maske)
		{
			((dynamic)Feld(maske, "CmdOk")).PerformExecute();
			return null;
		}

		/// <summary>In der Verwaltung: den Brief mit dem Betreff (Argument) gewählt, sobald er gelistet ist, mit seinem Empfänger; dann „Bearbeiten“.</summary>
		private static string Oeffnen(Form verwaltung)
		{
			var liste = (DataGridView)Feld(verwaltung, "DGVMainKorrespondenz");
			DataGridViewRow zeile = liste.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => (r.DataBoundItem as DataRowView)?["Betreff"] as string == Programmlauf.Argument);
			if (zeile == null)
				return null;
			Sichtbar(liste).CurrentCell = zeile.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
			object bearbeiten = Feld(verwaltung, "CmdEdit");
			verwaltung.BeginInvoke(new Action(() => ((dynamic)bearbeiten).PerformExecute()));
			return (string)((DataRowView)zeile.DataBoundItem)["Nachname"];
		}

		/// <summary>Der wieder geöffnete Brief: Betreff und Text, sobald geladen.</summary>
		private static string Gezeigt(Form maske)
		{
			string betreff = ((Control)Feld(maske, "Betreff")).Text;
			return betreff == "" ? null : betreff + "|" + ((Control)Feld(Feld(maske, "Editor"), "RtfBox")).Text.Trim();
		}

		/// <summary>
		/// Job: einen Brief an einen Kunden aus einem Standardbrief schreiben, speichern, in der Liste finden und wieder öffnen. Die
		/// Seite Schriftverkehr zeigt die Einträge der Korrespondenz; „Brief (neu)“ öffnet die Maske (aus der Vorlage der
		/// Voreinstellungen): Kunde, „Standardbrief...“, im Auswahlfenster der Suche der gespeicherte Standardbrief; die Maske übernimmt
		/// Betreff und Text in den Editor, dort wird „vielen Dank“ markiert fett und 16 Punkt groß, „OK“. In „Schriftverkehr (verwalten)“
		/// steht er mit seinem Empfänger; „Bearbeiten“ öffnet ihn
		/// wieder mit seinem Text. Die Seite Standardbrief listet die Standardbriefe ohne ihren Schlüssel.
		/// </summary>
		[Fact]
		public void Brief_aus_dem_Hauptmenue_schreiben_speichern_finden_und_wieder_oeffnen()
		{
			string[] eintraege = programm.Lauf.ImFenster(Programmlauf.Hauptmenue, Eintraege).Split('|');
			Assert.Contains("Schriftverkehr (verwalten)", eintraege);
			Assert.Contains("Brief (neu)", eintraege);
			string zeichen = Guid.NewGuid().ToString("N").Substring(0, 6), betreff = "Angebot " + zeichen;
			int kunde;
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				kunde = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "Firma", "VorName", "NachName", "Strasse", "PLZ", "Ort", "Geloescht" },
					new object[] { 1, "Firma" + zeichen, "Erika", "Brief" + zeichen, "Hauptstraße 1", "12345", "Musterstadt", false }, true, false);
				// Eine zweite Firma, die die Schnellsuche nach dem Getippten nicht listen darf.
				db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "Firma", "NachName", "Geloescht" }, new object[] { 1, "Andere" + zeichen, "Brief" + zeichen, false }, true, false);
				db.InsertData("TPersonFremdZusaetze", new[] { "PersonID", "Nummer" }, new object[] { kunde, "K_9" + kunde });
				foreach (string[] standardbrief in new[] { new[] { betreff, "vielen Dank fuer Ihr Angebot." }, new[] { "Mahnung " + zeichen, "leider ist Ihre Zahlung offen." } })
					db.InsertData("TKorrespondenzTextVorlagen", new[] { "KorrespondenzTextVorlagenTyp_FixedChoiceID", "Betreff", "Text", "Geloescht" },
						new object[] { 1, standardbrief[0], standardbrief[1], false });
			}

			programm.Lauf.MenueeintragOeffnen("Brief (neu)");
			Assert.Equal("Brief|True", programm.Lauf.ImFenster("KorrespondenzDiskret", Brief));
			// Der Empfänger wie ein Benutzer ihn sucht: der Anfang seiner Firma ins Suchfeld (Suche in Feld „Firma,PLZ“); ab zwei Zeichen
			// öffnet die Schnellsuche ihr Auswahlfenster am Feld mit den passenden Personen, seine Zeile und OK.
			programm.Lauf.ImFenster("KorrespondenzDiskret", m => { Sichtbar((Control)Feld(Feld(m, "Kunde"), "Suchfeld")).Text = Programmlauf.Argument; return null; }, nurAnstossen: true, argument: "Firma" + zeichen.Substring(0, 3));
			string gelistet = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); gelistet == null && DateTime.Now < bis; Thread.Sleep(200))
				gelistet = programm.Lauf.ImFenster("SearchWindow", EmpfaengerWaehlen, argument: "Firma" + zeichen);
			Assert.Equal("Firma" + zeichen, gelistet);
			programm.Geschlossen("SearchWindow");
			string standardbriefWaehlbar = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); standardbriefWaehlbar == null && DateTime.Now < bis; Thread.Sleep(200))
				standardbriefWaehlbar = programm.Lauf.ImFenster("KorrespondenzDiskret", Schreiben, argument: kunde.ToString());
			Assert.Equal("True", standardbriefWaehlbar);
			string gewaehlt = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); gewaehlt == null && DateTime.Now < bis; Thread.Sleep(200))
				gewaehlt = programm.Lauf.ImFenster("SearchWindow", Waehlen, argument: betreff);
			Assert.Equal("gewählt", gewaehlt);
			programm.Geschlossen("SearchWindow");
			string eingefuegt = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); eingefuegt == null && DateTime.Now < bis; Thread.Sleep(200))
				eingefuegt = programm.Lauf.ImFenster("KorrespondenzDiskret", Gezeigt);
			Assert.Equal(betreff + "|vielen Dank fuer Ihr Angebot.", eingefuegt);
			programm.Lauf.ImFenster("KorrespondenzDiskret", Formatieren);
			programm.Lauf.ImFenster("KorrespondenzDiskret", Ok, nurAnstossen: true);
			List<string> meldungen = programm.Geschlossen("KorrespondenzDiskret");
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));
			// Das gespeicherte RTF hält „vielen Dank“ fett in 16 Punkt (vorher hob der Fokuswechsel zum Knopf die Markierung auf: nichts wurde formatiert).
			string rtf = (string)Db.Tabelle(programm.Lauf.MandantDb, "SELECT [Text] FROM [TKorrespondenz] WHERE [PersonID_Fremd] = " + kunde).Rows[0][0];
			Assert.Contains(@"\b \fs32 vielen Dank\fs16\b0  fuer", rtf);

			programm.Lauf.MenueeintragOeffnen("Schriftverkehr (verwalten)");
			string empfaenger = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); empfaenger == null && DateTime.Now < bis; Thread.Sleep(200))
				empfaenger = programm.Lauf.ImFenster("KorrespondenzVerwaltung", Oeffnen, argument: betreff);
			Assert.Equal("Brief" + zeichen, empfaenger);
			string gezeigt = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); gezeigt == null && DateTime.Now < bis; Thread.Sleep(200))
				gezeigt = programm.Lauf.ImFenster("KorrespondenzDiskret", Gezeigt);
			Assert.Equal(betreff + "|vielen Dank fuer Ihr Angebot.", gezeigt);
			programm.Lauf.ImFenster("KorrespondenzDiskret", Schliessen, nurAnstossen: true);
			programm.Geschlossen("KorrespondenzDiskret");
			// Die Seite Standardbrief ohne ihre inneren Spalten (vorher vorn der Schlüssel „KorrespondenzTextVorlagen“).
			Assert.Equal("Betreff|Schlüsselworte|Gültig bis", programm.Warten("KorrespondenzVerwaltung", Standardbriefe, betreff));
			programm.Lauf.ImFenster("KorrespondenzVerwaltung", Schliessen, nurAnstossen: true);
			programm.Geschlossen("KorrespondenzVerwaltung");

			// „letzter Inhalt...“ im nächsten Brief: unter der Liste zeigt das Auswahlfenster den Text des gewählten Briefs lesbar (vorher
			// nur als RTF in der Spalte Text), OK übernimmt Betreff und Text.
			programm.Lauf.MenueeintragOeffnen("Brief (neu)");
			Assert.Equal("geklickt", programm.Warten("KorrespondenzDiskret", LetzterInhalt, kunde.ToString()));
			Assert.Equal("vielen Dank fuer Ihr Angebot.", programm.Warten("SearchWindow", InhaltZeigen, betreff));
			programm.Geschlossen("SearchWindow");
			Assert.Equal(betreff + "|vielen Dank fuer Ihr Angebot.", programm.Warten("KorrespondenzDiskret", Gezeigt));
			programm.Lauf.ImFenster("KorrespondenzDiskret", Schliessen, nurAnstossen: true);
			programm.Geschlossen("KorrespondenzDiskret");
			// Noch ein Brief an ihn aus seinem Schriftverkehr: „Brief (neu)“, Empfänger, „an Empfänger...“ (mit dem einen Brief ohne
			// Auswahlfenster); Betreff und Text stehen in der Maske, „OK“ speichert beide (vorher blieb der Text leer).
			programm.Lauf.MenueeintragOeffnen("Brief (neu)");
			programm.Lauf.ImFenster("KorrespondenzDiskret", m => { Sichtbar((Control)Feld(Feld(m, "Kunde"), "Suchfeld")).Text = Programmlauf.Argument; return null; }, nurAnstossen: true, argument: "Firma" + zeichen.Substring(0, 3));
			Assert.Equal("Firma" + zeichen, programm.Warten("SearchWindow", EmpfaengerWaehlen, "Firma" + zeichen));
			programm.Geschlossen("SearchWindow");
			Assert.Equal("True", programm.Warten("KorrespondenzDiskret", m =>
			{
				var schriftverkehr = Sichtbar((Control)Feld(m, "AnEmpfaenger"));
				if (((dynamic)Feld(m, "Kunde")).PersonID.ToString() != Programmlauf.Argument || !schriftverkehr.Enabled)
					return null;
				m.BeginInvoke(new Action(() => typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(schriftverkehr, new object[] { EventArgs.Empty })));
				return "True";
			}, kunde.ToString()));
			Assert.Equal(betreff + "|vielen Dank fuer Ihr Angebot.", programm.Warten("KorrespondenzDiskret", Gezeigt));
			programm.Lauf.ImFenster("KorrespondenzDiskret", Ok, nurAnstossen: true);
			Assert.Empty(programm.Geschlossen("KorrespondenzDiskret"));
			DataTable briefe = Db.Tabelle(programm.Lauf.MandantDb, "SELECT [Betreff], [Text] FROM [TKorrespondenz] WHERE [PersonID_Fremd] = " + kunde);
			Assert.Equal(2, briefe.Rows.Count);
			// Der Text als RTF (sein „vielen Dank“ ist oben fett gesetzt).
			Assert.All(briefe.Rows.Cast<DataRow>(), r => Assert.Contains("fuer Ihr Angebot.", r[0] + "|" + r[1]));
		}

		/// <summary>Im neuen Kurzbrief (Argument: Kunde|Text): Empfänger wie aus der Kundensuche, der Text in den Editor.</summary>
		private static string KurzbriefSchreiben(Form maske)
		{
			string[] argument = Programmlauf.Argument.Split('|');
			object kunde = Sichtbar((Control)Feld(maske, "Kunde"));
			kunde.GetType().GetProperty("PersonID").SetValue(kunde, int.Parse(argument[0]));
			kunde.GetType().GetMethod("OnSearchSuccessful", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(kunde, null);
			Sichtbar((Control)Feld(Feld(maske, "Editor"), "RtfBox")).Text = argument[1];
			// Angehakt: „Kopie“ und die freien Zeilen unter „Als Anlage erhalten Sie“ und „Mit der Bitte um“ mit ihrem Text.
			foreach (string haekchen in new[] { "Kopie", "AnlageExtra", "MitBitteExtra" })
				typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Sichtbar((Control)Feld(maske, haekchen)), new object[] { EventArgs.Empty });
			Sichtbar((Control)Feld(maske, "Anlage")).Text = "Vertrag";
			Sichtbar((Control)Feld(maske, "Bitte")).Text = "Unterschrift";
			return null;
		}

		/// <summary>
		/// Job: ein Kurzbrief an einen Kunden. „Kurzbrief (neu)“ öffnet die Maske (eigene Beschreibung mit den Zusätzen des
		/// Kurzbriefs); Empfänger, Text, Häkchen unter „Als Anlage erhalten Sie“/„Mit der Bitte um“ mit ihren Texten, „OK“ speichert ihn
		/// als Kurzbrief (Typ 5) mit dem Anfang des Texts als Betreff und seine Zusätze (Texte, Häkchen als Bits von PNr). In
		/// „Schriftverkehr (verwalten)“ gewählt, „Löschen“ und Ja: er fehlt in der Liste (die Statusleiste zählt ihn nicht mehr), ist als
		/// gelöscht markiert, seine Zusätze sind fort.
		/// </summary>
		[Fact]
		public void Kurzbrief_aus_dem_Hauptmenue_schreiben_speichern_und_in_der_Verwaltung_loeschen()
		{
			string zeichen = Guid.NewGuid().ToString("N").Substring(0, 6), text = "anbei die Unterlagen " + zeichen;
			int kunde;
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				kunde = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "VorName", "NachName", "Strasse", "PLZ", "Ort", "Geloescht" },
					new object[] { 1, "Karl", "Kurz" + zeichen, "Hauptstraße 1", "12345", "Musterstadt", false }, true, false);
				db.InsertData("TPersonFremdZusaetze", new[] { "PersonID", "Nummer" }, new object[] { kunde, "K_9" + kunde });
			}
			programm.Lauf.MenueeintragOeffnen("Kurzbrief (neu)");
			programm.Lauf.ImFenster("KorrespondenzDiskret", KurzbriefSchreiben, argument: kunde + "|" + text);
			programm.Lauf.ImFenster("KorrespondenzDiskret", Ok, nurAnstossen: true);
			List<string> meldungen = programm.Geschlossen("KorrespondenzDiskret");
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));
			DataTable gespeichert = Db.Tabelle(programm.Lauf.MandantDb, "SELECT [KorrespondenzTyp_FixedChoiceID],[Betreff] FROM [TKorrespondenz] WHERE [PersonID_Fremd] = " + kunde);
			Assert.Equal(1, gespeichert.Rows.Count);
			Assert.Equal(5, Convert.ToInt32(gespeichert.Rows[0][0]));
			Assert.Equal(text, (gespeichert.Rows[0][1] as string)?.Trim());
			DataTable zusaetze = Db.Tabelle(programm.Lauf.MandantDb, "SELECT [Anlage],[Bitte],[PNr] FROM [TKorrespondenzZusaetzeKurzbrief] WHERE [KorrespondenzID] IN (SELECT [KorrespondenzID] FROM [TKorrespondenz] WHERE [PersonID_Fremd] = " + kunde + ")");
			Assert.Equal(1, zusaetze.Rows.Count);
			Assert.Equal("Vertrag|Unterschrift|" + ((1 << 2) | (1 << 10) | (1 << 24)), zusaetze.Rows[0][0] + "|" + zusaetze.Rows[0][1] + "|" + zusaetze.Rows[0][2]);

			programm.Lauf.MenueeintragOeffnen("Schriftverkehr (verwalten)");
			Assert.Equal("gewählt", programm.Warten("KorrespondenzVerwaltung", KurzbriefWaehlen, text));
			// Die Liste ohne ihre inneren Spalten (vorher dazu Schlüssel, Typ, Text als RTF, Empfänger, Anlage, Bitte, PNr, Löschvermerk).
			Assert.Equal("Datum|Betreff|Anrede|Firma|Vorname|Nachname|Ort",
				programm.Lauf.ImFenster("KorrespondenzVerwaltung", Artikel.ArtikelMenueTests.Spalten, argument: "DGVMainKorrespondenz"));
			// „Bearbeiten“, dazu „Original“ angehakt, OK: die Vorschau der Liste zeigt es gleich (vorher blieb sie bis zu einem
			// Seitenwechsel alt).
			programm.Lauf.ImFenster("KorrespondenzVerwaltung", Bearbeiten, nurAnstossen: true);
			programm.Warten("KorrespondenzDiskret", m => ((Control)Feld(Feld(m, "Editor"), "RtfBox")).Text.Trim() == Programmlauf.Argument ? "" : null, text);
			programm.Lauf.ImFenster("KorrespondenzDiskret", m =>
			{
				typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Sichtbar((Control)Feld(m, "Original")), new object[] { EventArgs.Empty });
				return Ok(m);
			}, nurAnstossen: true);
			Assert.Empty(programm.Geschlossen("KorrespondenzDiskret"));
			string vorschau = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); vorschau?.Contains("Original") != true && DateTime.Now < bis; Thread.Sleep(200))
				vorschau = programm.Lauf.ImFenster("KorrespondenzVerwaltung", v => Sichtbar((Control)Feld(v, "RtfDetailKurzBrief")).Text);
			Assert.Contains("+ Original", vorschau);
			programm.Lauf.ImFenster("KorrespondenzVerwaltung", Loeschen, nurAnstossen: true);
			Assert.Equal("Soll der ausgewählte Datensatz gelöscht werden?", programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen));
			string betreffe = text;
			for (int i = 0; i < 50 && betreffe.Split('|').Contains(text); i++, Thread.Sleep(200))
				betreffe = programm.Lauf.ImFenster("KorrespondenzVerwaltung", Betreffe);
			Assert.DoesNotContain(text, betreffe.Split('|'));
			Assert.Equal("stimmt", programm.Warten("KorrespondenzVerwaltung", ZahlDerStatusleiste));
			Assert.True(Convert.ToBoolean(Db.Tabelle(programm.Lauf.MandantDb, "SELECT [Geloescht] FROM [TKorrespondenz] WHERE [PersonID_Fremd] = " + kunde).Rows[0][0]));
			Assert.Empty(Db.Tabelle(programm.Lauf.MandantDb, "SELECT [Anlage] FROM [TKorrespondenzZusaetzeKurzbrief] WHERE [KorrespondenzID] IN (SELECT [KorrespondenzID] FROM [TKorrespondenz] WHERE [PersonID_Fremd] = " + kunde + ")").Rows);
			programm.Lauf.ImFenster("KorrespondenzVerwaltung", Schliessen, nurAnstossen: true);
			Assert.Empty(programm.Geschlossen("KorrespondenzVerwaltung"));
		}

		/// <summary>
		/// Job: die Ausgabe-Voreinstellung des Kurzbriefs. „Kurzbrief (Voreinstellungen)“, im Menü von „Ausgabe“ „als PDF abspeichern“,
		/// „Schließen“: erneut geöffnet ist der Eintrag angehakt (vorher fehlte der Ordner der ini-Datei im Anwendungsdatenordner,
		/// die Wahl ging verloren).
		/// </summary>
		[Fact]
		public void Kurzbrief_Voreinstellungen_Ausgabe_gilt_nach_erneutem_Oeffnen()
		{
			programm.Lauf.MenueeintragOeffnen("Kurzbrief (Voreinstellungen)");
			Assert.NotNull(programm.Warten("KorrespondenzDiskret", AusgabeWaehlen, "als PDF abspeichern"));
			programm.Lauf.ImFenster("KorrespondenzDiskret", Schliessen, nurAnstossen: true);
			List<string> meldungen = programm.Geschlossen("KorrespondenzDiskret");
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));
			programm.Lauf.MenueeintragOeffnen("Kurzbrief (Voreinstellungen)");
			Assert.Equal("als PDF abspeichern", programm.Warten("KorrespondenzDiskret", AusgabeWaehlen, ""));
			programm.Lauf.ImFenster("KorrespondenzDiskret", Schliessen, nurAnstossen: true);
			programm.Geschlossen("KorrespondenzDiskret");
		}

		/// <summary>
		/// Die Ausgabe-Schaltfläche, sobald sie sichtbar ist, fokussiert wie beim Klick (dabei baut die Maske ihr Menü); steht darin
		/// „drucken“: die angehakten Einträge, der Eintrag (Argument) wird gewählt.
		/// </summary>
		private static string AusgabeWaehlen(Form maske)
		{
			var knopf = (Control)Feld(maske, "OkButtonPrintSplit");
			if (!knopf.Visible || !Sichtbar(knopf).Focus())
				return null;
			var eintraege = ((System.Collections.IEnumerable)((dynamic)knopf).KitContextMenuItems.Items).Cast<object>().ToList();
			Func<object, string> text = e => e.GetType().GetProperty("Text").GetValue(e) as string;
			if (!eintraege.Any(e => text(e) == "drucken"))
				return null;
			string angehakt = string.Join("|", eintraege.Where(e => (bool)e.GetType().GetProperty("Checked").GetValue(e)).Select(text));
			object eintrag = eintraege.FirstOrDefault(e => text(e) == Programmlauf.Argument);
			eintrag?.GetType().GetMethod("PerformClick").Invoke(eintrag, null);
			return angehakt;
		}

		/// <summary>
		/// Job: die Liste des Schriftverkehrs als PDF. „Schriftverkehr (verwalten)“, im Menü von „Drucken“ „Liste als PDF“: der
		/// Druckdialog zeigt die Ausgabe PDF (vorher endete der Eintrag in „Diese Ausgabe-Art wird nicht unterstützt.“), „Abbrechen“.
		/// Noch einmal mit dem Formular „Standard“ und „OK“, im Dateidialog ein Dateiname: die Datei hält den Brief (vorher fragte der
		/// Druck-Manager „Angeforderter Bericht existiert nicht…“, und es entstand nichts).
		/// </summary>
		[Fact]
		public void Schriftverkehr_Liste_als_PDF_aus_dem_Menue_von_Drucken()
		{
			string betreff = "Liste " + Guid.NewGuid().ToString("N").Substring(0, 6);
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
				db.InsertData("TKorrespondenz", new[] { "KorrespondenzTyp_FixedChoiceID", "Datum", "Betreff", "Geloescht" }, new object[] { 1, DateTime.Today, betreff, false }, true, false);
			programm.Lauf.MenueeintragOeffnen("Schriftverkehr (verwalten)");
			Assert.NotNull(programm.Warten("KorrespondenzVerwaltung", v => Betreffe(v).Split('|').Contains(Programmlauf.Argument) ? "gelistet" : null, betreff));
			programm.Lauf.ImFenster("KorrespondenzVerwaltung", Druckmenue, nurAnstossen: true, argument: "Liste als PDF");
			string ausgabe = null;
			var meldungen = new List<string>();
			for (DateTime bis = DateTime.Now.AddSeconds(60); ausgabe == null && meldungen.Count == 0 && DateTime.Now < bis; Thread.Sleep(300))
			{
				try { ausgabe = programm.Lauf.ImFenster("PrintSetupDialog", DruckdialogAbbrechen, TimeSpan.Zero); } catch (TimeoutException) { }
				try { meldungen.Add(programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen, TimeSpan.Zero)); } catch (TimeoutException) { }
			}
			Assert.True(ausgabe == "PDF", "Ausgabe: " + ausgabe + ". Meldungen: " + string.Join(" | ", meldungen.Concat(programm.Lauf.Meldungen())));
			string datei = System.IO.Path.Combine(programm.Lauf.Ordner, "Schriftverkehr.pdf");
			Assert.Equal("Standard", PrintManager.DruckMenueTests.ListeAlsPdf(programm, "KorrespondenzVerwaltung", "OkButtonPrintSplit_DropDown", datei));
			Assert.Contains(betreff, System.IO.File.ReadAllText(datei));
			programm.Lauf.ImFenster("KorrespondenzVerwaltung", Schliessen, nurAnstossen: true);
			Assert.Empty(programm.Geschlossen("KorrespondenzVerwaltung"));
		}

		/// <summary>Das Menü von „Drucken“ der Verwaltung, wie es beim Aufklappen entsteht; klickt seinen Eintrag (Argument).</summary>
		private static string Druckmenue(Form verwaltung)
		{
			verwaltung.GetType().GetMethod("OkButtonPrintSplit_DropDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(verwaltung, new object[] { null, null });
			object eintrag = ((System.Collections.IEnumerable)((dynamic)Sichtbar((Control)Feld(verwaltung, "OkButtonPrintSplit"))).KitContextMenuItems.Items).Cast<object>()
				.FirstOrDefault(e => e.GetType().GetProperty("Text")?.GetValue(e) as string == Programmlauf.Argument);
			// Wie ein Mausklick: ein Fehler des Eintrags geht an die Fehlerbehandlung der Oberfläche (ThreadException).
			try { eintrag?.GetType().GetMethod("PerformClick").Invoke(eintrag, null); }
			catch (TargetInvocationException e) { Application.OnThreadException(e.InnerException); }
			return eintrag == null ? "kein Eintrag" : "geklickt";
		}

		/// <summary>Im Druckdialog, sobald bedienbar: gibt die Ausgabe und drückt „Abbrechen“.</summary>
		private static string DruckdialogAbbrechen(Form dialog)
		{
			if (!dialog.Visible)
				return null;
			string ausgabe = ((ComboBox)Feld(dialog, "CbxZiel")).Text;
			Sichtbar((Button)Feld(dialog, "BtnAbbrechen")).PerformClick();
			return ausgabe;
		}

		/// <summary>In der Verwaltung auf der Seite Standardbrief: die Überschriften ihrer Liste, sobald sie den Standardbrief mit dem Betreff (Argument) zeigt.</summary>
		private static string Standardbriefe(Form verwaltung)
		{
			dynamic navigator = Feld(verwaltung, "OkNavigatorContent");
			navigator.SelectedPage = navigator.Pages["Standardbrief"];
			var liste = (DataGridView)Feld(verwaltung, "DGVMainKorrespondenzTextVorlagen");
			if (!liste.Rows.Cast<DataGridViewRow>().Any(r => ((r.DataBoundItem as DataRowView)?["Betreff"] as string)?.Trim() == Programmlauf.Argument))
				return null;
			return string.Join("|", Sichtbar(liste).Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.HeaderText));
		}

		/// <summary>In der Verwaltung auf der Seite Kurzbrief: der Kurzbrief mit dem Betreff (Argument) gewählt, sobald er gelistet ist.</summary>
		private static string KurzbriefWaehlen(Form verwaltung)
		{
			dynamic navigator = Feld(verwaltung, "OkNavigatorContent");
			navigator.SelectedPage = navigator.Pages["Kurzbrief"];
			var liste = (DataGridView)Feld(verwaltung, "DGVMainKorrespondenz");
			DataGridViewRow zeile = liste.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => ((r.DataBoundItem as DataRowView)?["Betreff"] as string)?.Trim() == Programmlauf.Argument);
			if (zeile == null)
				return null;
			Sichtbar(liste).CurrentCell = zeile.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
			zeile.Selected = true;
			return "gewählt";
		}

		/// <summary>In der Verwaltung auf der Seite Standardbrief: der Standardbrief mit dem Betreff (Argument) gewählt, sobald er gelistet ist.</summary>
		private static string StandardbriefWaehlen(Form verwaltung)
		{
			dynamic navigator = Feld(verwaltung, "OkNavigatorContent");
			navigator.SelectedPage = navigator.Pages["Standardbrief"];
			var liste = (DataGridView)Feld(verwaltung, "DGVMainKorrespondenzTextVorlagen");
			DataGridViewRow zeile = liste.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => (r.DataBoundItem as DataRowView)?["Betreff"] as string == Programmlauf.Argument);
			if (zeile == null)
				return null;
			Sichtbar(liste).CurrentCell = zeile.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
			return "gewählt";
		}

		/// <summary>„Bearbeiten“ der Verwaltung, wie seine Schaltfläche (die Maske ist modal).</summary>
		private static string Bearbeiten(Form verwaltung)
		{
			Sichtbar((Control)Feld(verwaltung, "OkButtonEdit"));
			((dynamic)Feld(verwaltung, "CmdEdit")).PerformExecute();
			return null;
		}

		/// <summary>„Löschen“ der Verwaltung, wie seine Schaltfläche (die Rückfrage ist modal).</summary>
		private static string Loeschen(Form verwaltung)
		{
			Sichtbar((Control)Feld(verwaltung, "OkButtonDelete"));
			((dynamic)Feld(verwaltung, "CmdDelete")).PerformExecute();
			return null;
		}

		/// <summary>„stimmt“, sobald die Zahl der Datensätze, die die Liste der Verwaltung der Statusleiste gibt, ihre Zeilen zählt.</summary>
		private static string ZahlDerStatusleiste(Form verwaltung)
		{
			var liste = (DataGridView)Feld(verwaltung, "DGVMainKorrespondenz");
			string zahl = liste.RowCount == 0 ? "kein Datensatz" : liste.RowCount == 1 ? "ein Datensatz vorhanden" : liste.RowCount + " Datensätze vorhanden";
			return ((string)liste.GetType().GetProperty("ProvidedInfo").GetValue(liste)).StartsWith(zahl) ? "stimmt" : null;
		}

		/// <summary>Die Betreffe der Liste der Verwaltung.</summary>
		private static string Betreffe(Form verwaltung) => string.Join("|", ((DataGridView)Feld(verwaltung, "DGVMainKorrespondenz")).Rows.Cast<DataGridViewRow>()
			.Select(r => ((r.DataBoundItem as DataRowView)?["Betreff"] as string)?.Trim()));

		/// <summary>In der neuen E-Mail (Argument: Kunde|Adresse|Betreff): Empfänger wie aus der Kundensuche, seine Adresse und der Betreff, dann „Senden“.</summary>
		private static string EMailSchreiben(Form maske)
		{
			string[] argument = Programmlauf.Argument.Split('|');
			object kunde = Sichtbar((Control)Feld(maske, "Kunde"));
			kunde.GetType().GetProperty("PersonID").SetValue(kunde, int.Parse(argument[0]));
			kunde.GetType().GetMethod("OnSearchSuccessful", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(kunde, null);
			kunde.GetType().GetProperty("EMail").SetValue(kunde, argument[1]);
			Sichtbar((Control)Feld(maske, "Betreff")).Text = argument[2];
			maske.BeginInvoke(new Action(() => maske.GetType().GetMethod("CmdSend_Execute", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(maske, new object[] { null, EventArgs.Empty })));
			return null;
		}

		/// <summary>
		/// Im E-Mail-Dialog (Domäne des Druck-Managers), sobald bedienbar: erst „Senden“ an eine ungültige Adresse (der Dialog sendet
		/// nicht, der Grund steht ganz lesbar in der Statuszeile, sonst bricht er mit ihr ab), dann an den Empfänger (Argument).
		/// </summary>
		private static string Senden(Form dialog)
		{
			var senden = (Button)Feld(dialog, "BtnSenden");
			if (!dialog.Visible || !senden.CanSelect)
				return null;
			var an = (TextBox)Feld(dialog, "TxtAn");
			var status = (Label)Feld(dialog, "LblStatus");
			if (status.Text == "")
			{
				Sichtbar(an).Text = "kunde-ohne-at";
				Sichtbar(senden).PerformClick();
				if (status.Text == "" || TextRenderer.MeasureText(status.Text, status.Font, new System.Drawing.Size(status.Width, 0), TextFormatFlags.WordBreak).Height > status.Height)
				{
					dialog.DialogResult = DialogResult.Cancel;
					return "Statuszeile: " + status.Text;
				}
			}
			Sichtbar(an).Text = Programmlauf.Argument;
			Sichtbar(senden).PerformClick();
			return status.Text;
		}

		/// <summary>
		/// Job: eine E-Mail an einen Kunden an den SMTP-Server der Einstellungen (der eigenen Daten, hier ein Empfänger des Tests).
		/// „EMail (neu)“: Kunde, Adresse, Betreff, „Senden“. Erst mit ungültiger Adresse: die Maske meldet es und sendet nicht; mit
		/// gültiger erzeugt der Druck-Manager den Text über den Bericht, im E-Mail-Dialog (an eine ungültige Adresse: der Grund ganz
		/// lesbar in seiner Statuszeile) „Senden“ geht sie über EmailFacade (MailKit)
		/// hinaus, mit Absender und der Anschrift des Kunden; die Maske meldet „Die EMail wurde versendet.“ Gespeichert ist sie mit
		/// Adresse und Versanddatum (TKorrespondenzZusaetze); „Bearbeiten“ in der Verwaltung öffnet sie wieder mit der Adresse.
		/// </summary>
		[Fact]
		public void EMail_aus_dem_Hauptmenue_an_den_SMTP_Server_der_Einstellungen()
		{
			string zeichen = Guid.NewGuid().ToString("N").Substring(0, 6), betreff = "Anfrage " + zeichen, adresse = "kunde" + zeichen + "@example.org";
			int kunde, eigen = Convert.ToInt32(Db.Tabelle(programm.Lauf.MandantDb, "SELECT [PersonID] FROM [TPersonEigenZusaetze]").Rows[0][0]);
			// Unter Mono teilen die Domänen die Assembly des Druck-Managers aus dem Testordner: die Beschreibung seiner
			// SMTP-Einstellungen sucht er darum im gemeinsamen Ordner Plugins.
			System.IO.File.Copy(System.IO.Path.Combine(HinterDerLizenz.Testordner, "Plugins", "KIT_PrintManager", "LL12.Email.SMTP.grid"), System.IO.Path.Combine(HinterDerLizenz.Testordner, "Plugins", "LL12.Email.SMTP.grid"), true);
			using (var server = new IxvoTia.Tests.PrintManager.SmtpEmpfaenger())
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				kunde = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "VorName", "NachName", "Strasse", "PLZ", "Ort", "Geloescht" },
					new object[] { 1, "Erika", "Post" + zeichen, "Hauptstraße 1", "12345", "Musterstadt", false }, true, false);
				db.InsertData("TPersonFremdZusaetze", new[] { "PersonID", "Nummer" }, new object[] { kunde, "K_9" + kunde });
				db.ExecuteQueryExt("DELETE FROM [TEMailSettings] WHERE [PersonID]=@param0", eigen);
				int einstellung = db.InsertData("TEMailSettings", new[] { "PersonID", "SmtpServer", "SmtpPort", "SmtpSSL", "SenderEmail", "AnzeigeName", "AuthType" },
					new object[] { eigen, "127.0.0.1", server.Port, false, "buero@muster.example", "Muster GmbH", 0 }, true, false);
				try
				{
					programm.Lauf.MenueeintragOeffnen("EMail (neu)");
					programm.Lauf.ImFenster("KorrespondenzDiskret", EMailSchreiben, argument: kunde + "|kunde" + zeichen + "|" + betreff);
					Assert.EndsWith("gesendet werden kann muß ein Kunde ausgewählt werden und eine gültige eMail-Adresse angegeben werden.", programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen));
					Assert.Empty(server.Nachrichten);
					programm.Lauf.ImFenster("KorrespondenzDiskret", EMailSchreiben, argument: kunde + "|" + adresse + "|" + betreff);
					var meldungen = new List<string>();
					for (DateTime bis = DateTime.Now.AddSeconds(90); !meldungen.Contains("Die EMail wurde versendet.") && DateTime.Now < bis; Thread.Sleep(300))
					{
						try { programm.Lauf.ImFenster("PrintSetupDialog", DruckdialogOk, TimeSpan.Zero); } catch (TimeoutException) { }
						try { meldungen.Add(programm.Lauf.ImFenster("EmailDialog", Senden, TimeSpan.Zero, argument: adresse)); } catch (TimeoutException) { }
						try { meldungen.Add(programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen, TimeSpan.Zero)); } catch (TimeoutException) { }
					}
					Assert.True(server.Nachrichten.Count == 1, "E-Mails: " + server.Nachrichten.Count + ". Meldungen: " + string.Join(" | ", meldungen.Concat(programm.Lauf.Meldungen())));
					Assert.Equal(new[] { adresse }, server.Empfaenger);
					string nachricht = server.Nachrichten[0];
					Assert.Matches(IxvoTia.Tests.PrintManager.DruckMenueTests.Absender(db, eigen), nachricht);
					// Der Text ist der Bericht (HTML-Export des Stand-ins), als UTF-16 in Base64.
					string text = System.Text.Encoding.Unicode.GetString(Convert.FromBase64String(nachricht.Substring(nachricht.IndexOf("\n\n") + 2).Replace("\n", "")));
					Assert.Contains("TKorrespondenz.Betreff = " + betreff, text);
					Assert.Contains("Dokument.Fremddaten.Strasse = Hauptstraße 1", text);
					programm.Lauf.ImFenster("KorrespondenzDiskret", Schliessen, nurAnstossen: true);
					programm.Geschlossen("KorrespondenzDiskret");
					// Gespeichert mit Adresse und Versanddatum in ihren Zusätzen; „Bearbeiten“ in der Verwaltung zeigt die Adresse wieder.
					DataTable zusaetze = Db.Tabelle(programm.Lauf.MandantDb, "SELECT [Email],[DatumVersand] FROM [TKorrespondenzZusaetze] WHERE [KorrespondenzID] IN (SELECT [KorrespondenzID] FROM [TKorrespondenz] WHERE [PersonID_Fremd] = " + kunde + ")");
					Assert.Equal(1, zusaetze.Rows.Count);
					Assert.Equal(adresse + "|" + DateTime.Today, zusaetze.Rows[0][0] + "|" + Convert.ToDateTime(zusaetze.Rows[0][1]).Date);
					programm.Lauf.MenueeintragOeffnen("Schriftverkehr (verwalten)");
					Assert.Equal("Post" + zeichen, programm.Warten("KorrespondenzVerwaltung", v => { dynamic navigator = Feld(v, "OkNavigatorContent"); navigator.SelectedPage = navigator.Pages["EMail"]; return Oeffnen(v); }, betreff));
					Assert.Equal(adresse, programm.Warten("KorrespondenzDiskret", m => { string an = Sichtbar((Control)Feld(Feld(m, "Kunde"), "_EMail")).Text; return an == "" ? null : an; }));
					programm.Lauf.ImFenster("KorrespondenzDiskret", Schliessen, nurAnstossen: true);
					programm.Geschlossen("KorrespondenzDiskret");
					programm.Lauf.ImFenster("KorrespondenzVerwaltung", Schliessen, nurAnstossen: true);
					programm.Geschlossen("KorrespondenzVerwaltung");
				}
				finally
				{
					db.ExecuteQueryExt("DELETE FROM [TEMailSettings] WHERE [EMailSettingsID]=@param0", einstellung);
				}
			}
		}

		/// <summary>
		/// In der Serie, sobald die Kunden (Argument: Nachnamen, dann der Betreff, mit |) gelistet sind: beide angehakt, Betreff und
		/// Text der Serie eingegeben, dann „Drucken“ (danach, der Druckdialog ist modal); mit einem vierten Argument statt dessen dieser
		/// Eintrag des Menüs von „Ausführen“, wie es beim Aufklappen entsteht.
		/// </summary>
		private static string SerieDrucken(Form serie)
		{
			string[] argument = Programmlauf.Argument.Split('|');
			DataTable personen = ((((DataGridView)Feld(serie, "DGVMainPersonen")).DataSource as BindingSource)?.List as DataView)?.Table;
			DataRow[] zeilen = personen?.Rows.Cast<DataRow>().Where(r => argument.Take(2).Contains(r["Nachname"] as string)).ToArray();
			if (zeilen == null || zeilen.Length < 2)
				return null;
			Sichtbar((Control)Feld(serie, "DGVMainPersonen"));
			foreach (DataRow zeile in zeilen)
				zeile["_vw_f_X"] = true;
			Sichtbar((Control)Feld(serie, "Betreff")).Text = argument[2];
			Sichtbar((Control)Feld(Feld(serie, "Editor"), "RtfBox")).Text = "wir feiern 25 Jahre.";
			if (argument.Length > 3)
			{
				serie.GetType().GetMethod("OkButtonPrintSplit_DropDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(serie, new object[] { null, null });
				object eintrag = ((System.Collections.IEnumerable)((dynamic)Feld(serie, "OkButtonPrintSplit")).KitContextMenuItems.Items).Cast<object>().FirstOrDefault(e => e.GetType().GetProperty("Text")?.GetValue(e) as string == argument[3]);
				if (eintrag == null)
					return "kein Eintrag";
				serie.BeginInvoke(new Action(() => eintrag.GetType().GetMethod("PerformClick").Invoke(eintrag, null)));
				return "angehakt";
			}
			serie.BeginInvoke(new Action(() => serie.GetType().GetMethod("CmdPrint_Execute", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(serie, new object[] { null, EventArgs.Empty })));
			return "angehakt";
		}

		/// <summary>Im Druckdialog (Domäne des Druck-Managers), sobald er bedienbar ist: „OK“.</summary>
		private static string DruckdialogOk(Form dialog)
		{
			var ok = (Button)Feld(dialog, "BtnOK");
			if (!dialog.Visible || !ok.CanSelect)
				return null;
			Sichtbar(ok).PerformClick();
			return "OK";
		}

		/// <summary>
		/// Bedient die Ausgabe einer Serie, bis die Abfrage (Argument) zwei gespeicherte Schreiben gibt (höchstens 90 s): im Druckdialog
		/// „OK“, bei der Frage nach dem ersten Etikett „OK“, Meldungen bestätigt; gibt die Meldungen.
		/// </summary>
		private List<string> ZweiGespeichert(string abfrage)
		{
			var meldungen = new List<string>();
			for (DateTime bis = DateTime.Now.AddSeconds(90); Db.Tabelle(programm.Lauf.MandantDb, abfrage).Rows.Count < 2 && DateTime.Now < bis; Thread.Sleep(300))
			{
				try { programm.Lauf.ImFenster("PrintSetupDialog", DruckdialogOk, TimeSpan.Zero); } catch (TimeoutException) { }
				try { programm.Lauf.ImFenster("LabelOffsetDialog", f => { f.DialogResult = DialogResult.OK; return null; }, TimeSpan.Zero); } catch (TimeoutException) { }
				try { meldungen.Add(programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen, TimeSpan.Zero)); } catch (TimeoutException) { }
			}
			return meldungen;
		}

		/// <summary>
		/// Job: ein Serienbrief an zwei ausgewählte Kunden. „Serien - Brief, Fax oder EMail“: beide Kunden angehakt, Betreff und Text,
		/// „Drucken“; im Druckdialog des ersten Briefs „OK“ (und bei der Frage nach dem ersten Etikett), der zweite folgt mit dessen Einstellungen. Gespeichert ist je Kunde ein Brief
		/// mit seiner Anrede und ihm als Empfänger; gedruckt ist jeder mit seiner Anschrift (der Stand-in der Engine behält die
		/// Ausgabe des letzten).
		/// </summary>
		[Fact]
		public void Serienbrief_an_zwei_Kunden_aus_dem_Hauptmenue()
		{
			string zeichen = Guid.NewGuid().ToString("N").Substring(0, 6), betreff = "Jubiläum " + zeichen;
			int erste, zweiter;
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				string[] spalten = { "PersonTyp_FixedChoiceID", "Anrede", "VorName", "NachName", "Strasse", "PLZ", "Ort", "Geloescht" };
				erste = db.InsertData("TPerson", spalten, new object[] { 1, null, "Erika", "Meier" + zeichen, "Hauptstraße 1", "12345", "Musterstadt", false }, true, false);
				zweiter = db.InsertData("TPerson", spalten, new object[] { 1, "Herr", "Hans", "Schulz" + zeichen, "Nebenweg 2", "54321", "Beispielheim", false }, true, false);
				foreach (int kunde in new[] { erste, zweiter })
					db.InsertData("TPersonFremdZusaetze", new[] { "PersonID", "Nummer" }, new object[] { kunde, "K_9" + kunde });
			}
			DateTime beginn = DateTime.Now.AddSeconds(-1);
			programm.Lauf.MenueeintragOeffnen("Serien - Brief, Fax oder EMail");
			string angehakt = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); angehakt == null && DateTime.Now < bis; Thread.Sleep(200))
				angehakt = programm.Lauf.ImFenster("SerienKorrespondenz", SerieDrucken, argument: "Meier" + zeichen + "|Schulz" + zeichen + "|" + betreff);
			Assert.NotNull(angehakt);

			string briefe = "SELECT [Anrede],[PersonID_Fremd] FROM [TKorrespondenz] WHERE [Betreff] = '" + betreff + "' ORDER BY [KorrespondenzID]";
			List<string> meldungen = ZweiGespeichert(briefe);
			DataTable gespeichert = Db.Tabelle(programm.Lauf.MandantDb, briefe);
			Assert.True(gespeichert.Rows.Count == 2, "Briefe: " + gespeichert.Rows.Count + ". Meldungen: " + string.Join(" | ", meldungen.Concat(programm.Lauf.Meldungen())));
			Assert.Equal(new[] { "Sehr geehrte Damen und Herren,", "Sehr geehrter Herr Schulz" + zeichen + "," }, gespeichert.Rows.Cast<DataRow>().Select(r => (string)r["Anrede"]));
			Assert.Equal(new[] { erste, zweiter }, gespeichert.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["PersonID_Fremd"])));
			Assert.Contains("Dokument.Fremddaten.Strasse = Nebenweg 2\n", IxvoTia.Tests.PrintManager.DruckTests.Druckausgabe(beginn, "Schulz" + zeichen));
			// Die Empfänger ohne ihre inneren Spalten (vorher dazu Schlüssel, Art, Bewertung als Zahl, Gruppe, Löschvermerk).
			string raster = programm.Lauf.ImFenster("SerienKorrespondenz", Artikel.ArtikelMenueTests.Spalten, argument: "DGVMainPersonen");
			Assert.True(raster == "BewPic|Anrede|Anrede in Korrespondenz|Titel|Vorname|Nachname|Firma|Strasse|PLZ|Ort|Land|Kundennummer|Fax|Email|X", raster);
			programm.Lauf.ImFenster("SerienKorrespondenz", Schliessen, nurAnstossen: true);
			programm.Geschlossen("SerienKorrespondenz");
			// Danach ist die Mandantendatenbank gleich wieder beschreibbar (vorher sperrte die Konfiguration, die das Programm dabei
			// schreibt, sie etwa eine Minute: README).
			var uhr = System.Diagnostics.Stopwatch.StartNew();
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
				db.UpdateData("TPerson", "WHERE [PersonID] = " + erste, new[] { "Ort" }, new object[] { "Musterstadt" });
			Assert.True(uhr.Elapsed < TimeSpan.FromSeconds(10), "Schreiben nach dem Serienbrief: " + uhr.Elapsed);

			// Job: die Tagesliste zeigt die Adressen des Tages zum Druck. Jeder gedruckte Brief trägt seinen Empfänger ein (Art 1,
			// Adresse); „Tages - Adressdruckliste (verwalten)“ zeigt ihn mit Anschrift, angehakt druckt „Drucken“ sein Etikett.
			string eintraege = "SELECT [PersonID_Fremd] FROM [TTagesDruckliste] WHERE [TagesDrucklisteTyp_FixedChoiceID] = 1 AND [PersonID_Fremd] IN (" + erste + "," + zweiter + ")";
			Assert.Equal(new[] { erste, zweiter }, Db.Tabelle(programm.Lauf.MandantDb, eintraege).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["PersonID_Fremd"])).OrderBy(p => p));
			beginn = DateTime.Now.AddSeconds(-1);
			programm.Lauf.MenueeintragOeffnen("Tages - Adressdruckliste (verwalten)");
			string anschrift = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); anschrift == null && DateTime.Now < bis; Thread.Sleep(200))
				anschrift = programm.Lauf.ImFenster("TagesKorrespondenz", TageslisteDrucken, argument: "Schulz" + zeichen);
			Assert.Equal("Nebenweg 2|54321 Beispielheim", anschrift);
			string etikett = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); etikett == null && DateTime.Now < bis; Thread.Sleep(300))
			{
				try { programm.Lauf.ImFenster("PrintSetupDialog", DruckdialogOk, TimeSpan.Zero); } catch (TimeoutException) { }
				try { programm.Lauf.ImFenster("LabelOffsetDialog", f => { f.DialogResult = DialogResult.OK; return null; }, TimeSpan.Zero); } catch (TimeoutException) { }
				try { meldungen.Add(programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen, TimeSpan.Zero)); } catch (TimeoutException) { }
				etikett = IxvoTia.Tests.PrintManager.DruckTests.Druckausgabe(beginn, "TTagesDruckliste.Nachname = Schulz" + zeichen + "\n");
			}
			Assert.True(etikett != null, "Meldungen: " + string.Join(" | ", meldungen.Concat(programm.Lauf.Meldungen())));
			Assert.Contains("TTagesDruckliste.Strasse = Nebenweg 2\n", etikett);
			// Die Einträge ohne Schlüssel, Art und Personen (vorher „TagesDruckliste“, „TagesDrucklisteTyp“ und zweimal „Person“).
			raster = programm.Lauf.ImFenster("TagesKorrespondenz", Artikel.ArtikelMenueTests.Spalten, argument: "DGVMainPersonen");
			Assert.True(raster == "Datum|Anrede|Titel|Vorname|Nachname|Firma|Zusatz1|Zusatz2|Strasse|PLZ|Ort|Land|X|Druckanzahl", raster);
			// Kontextmenü „Druckhäkchen“ ▸ „Setzen“: der Empfänger steht in X angehakt, die Druckanzahl wie gespeichert (vorher stand
			// „True“ in Druckanzahl und X zeigte die Druckanzahl).
			Assert.Equal("True|Druckanzahl wie gespeichert", programm.Lauf.ImFenster("TagesKorrespondenz", HaekchenSetzen, argument: "Schulz" + zeichen));
			programm.Lauf.ImFenster("TagesKorrespondenz", Schliessen, nurAnstossen: true);
			meldungen = programm.Geschlossen("TagesKorrespondenz");
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));
		}

		/// <summary>
		/// „Serien - Brief, Fax oder EMail“, „bestehenden Standardbrief suchen...“: im Auswahlfenster (zwei Standardbriefe) der gewählte
		/// gibt Betreff und Text der Serie (vorher fehlte die Beschreibung der Suchsitzung: „Informationen zur DatenStruktur
		/// &lt;KIT.SerienKorrespondenz.KorrespondenzTemplateFull.grid&gt; konnten nicht gefunden werden!“, die Felder blieben leer).
		/// </summary>
		[Fact]
		public void Serienbrief_mit_bestehendem_Standardbrief()
		{
			string zeichen = Guid.NewGuid().ToString("N").Substring(0, 6), betreff = "Einladung " + zeichen;
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
				foreach (string[] standardbrief in new[] { new[] { betreff, "wir laden Sie herzlich ein." }, new[] { "Absage " + zeichen, "leider muessen wir absagen." } })
					db.InsertData("TKorrespondenzTextVorlagen", new[] { "KorrespondenzTextVorlagenTyp_FixedChoiceID", "Betreff", "Text", "Geloescht" },
						new object[] { 1, standardbrief[0], standardbrief[1], false });
			programm.Lauf.MenueeintragOeffnen("Serien - Brief, Fax oder EMail");
			programm.Lauf.ImFenster("SerienKorrespondenz", m =>
			{
				var suchen = Sichtbar((Control)Feld(m, "StandardbriefSuchen"));
				m.BeginInvoke(new Action(() => typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(suchen, new object[] { EventArgs.Empty })));
				return null;
			});
			string gewaehlt = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); gewaehlt == null && DateTime.Now < bis; Thread.Sleep(200))
				gewaehlt = programm.Lauf.ImFenster("SearchWindow", Waehlen, TimeSpan.FromSeconds(30), argument: betreff);
			Assert.Equal("gewählt", gewaehlt);
			programm.Geschlossen("SearchWindow");
			string gezeigt = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); gezeigt == null && DateTime.Now < bis; Thread.Sleep(200))
				gezeigt = programm.Lauf.ImFenster("SerienKorrespondenz", m => ((Control)Feld(m, "Betreff")).Text == Programmlauf.Argument
					? Programmlauf.Argument + "|" + ((Control)Feld(Feld(m, "Editor"), "RtfBox")).Text.Trim() : null, argument: betreff);
			Assert.Equal(betreff + "|wir laden Sie herzlich ein.", gezeigt);
			programm.Lauf.ImFenster("SerienKorrespondenz", Schliessen, nurAnstossen: true);
			programm.Geschlossen("SerienKorrespondenz");
			// „Schriftverkehr (verwalten)“, Seite Standardbrief: der Standardbrief mit „Bearbeiten“ geöffnet, Text ergänzt, OK: die Vorschau
			// zeigt den neuen Text gleich (vorher blieb sie bis zu einem Seitenwechsel alt).
			programm.Lauf.MenueeintragOeffnen("Schriftverkehr (verwalten)");
			Assert.Equal("gewählt", programm.Warten("KorrespondenzVerwaltung", StandardbriefWaehlen, betreff));
			programm.Lauf.ImFenster("KorrespondenzVerwaltung", Bearbeiten, nurAnstossen: true);
			programm.Warten("KorrespondenzVorlage", m => ((Control)Feld(Feld(m, "Editor"), "RtfBox")).Text.Trim() == "" ? null : "");
			// „Drucken“ ▸ „PDF“: der Druckdialog zeigt den Bericht „Standard“, die Datei hält den Standardbrief (vorher „Angeforderter
			// Bericht existiert nicht…“, keine Datei).
			string pdf = System.IO.Path.Combine(programm.Lauf.Ordner, "Standardbrief " + zeichen + ".pdf");
			Assert.Equal("Standard", PrintManager.DruckMenueTests.ListeAlsPdf(programm, "KorrespondenzVorlage", "OkButtonPrintSplit_GotFocus", pdf, "PDF"));
			Assert.Contains(betreff, System.IO.File.ReadAllText(pdf));
			programm.Lauf.ImFenster("KorrespondenzVorlage", m => { Sichtbar((Control)Feld(Feld(m, "Editor"), "RtfBox")).Text = "wir laden Sie zum Fest ein."; return Ok(m); }, nurAnstossen: true);
			Assert.Empty(programm.Geschlossen("KorrespondenzVorlage"));
			string vorschau = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); vorschau?.Contains("Fest") != true && DateTime.Now < bis; Thread.Sleep(200))
				vorschau = programm.Lauf.ImFenster("KorrespondenzVerwaltung", v => Sichtbar((Control)Feld(v, "RtfDetailKorrespondenz")).Text);
			Assert.Equal("wir laden Sie zum Fest ein.", vorschau?.Trim());
			programm.Lauf.ImFenster("KorrespondenzVerwaltung", Schliessen, nurAnstossen: true);
			Assert.Empty(programm.Geschlossen("KorrespondenzVerwaltung"));
		}

		/// <summary>
		/// Job: ein Serienfax an zwei ausgewählte Kunden. „Serien - Brief, Fax oder EMail“: beide angehakt, Betreff und Text, im Menü
		/// von „Ausführen“ „als Fax senden“ (vorher trug es nur die Einträge der Liste, eine Serie als Fax oder E-Mail war nicht zu
		/// wählen); Druckdialog „OK“. Gespeichert ist je Kunde ein Fax (Art 3) mit dem Betreff der Serie.
		/// </summary>
		[Fact]
		public void Serienfax_an_zwei_Kunden_ueber_das_Menue_von_Ausfuehren()
		{
			string zeichen = Guid.NewGuid().ToString("N").Substring(0, 6), betreff = "Umzug " + zeichen;
			var kunden = new List<int>();
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
				foreach (string name in new[] { "Fuchs", "Wolf" })
				{
					int kunde = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "NachName", "Strasse", "PLZ", "Ort", "Geloescht" },
						new object[] { 1, name + zeichen, "Hauptstraße 1", "12345", "Musterstadt", false }, true, false);
					db.InsertData("TPersonFremdZusaetze", new[] { "PersonID", "Nummer" }, new object[] { kunde, "K_9" + kunde });
					db.InsertData("TPersonKommunikationsDaten", new[] { "PersonID", "Fax" }, new object[] { kunde, "030 " + kunde });
					kunden.Add(kunde);
				}
			programm.Lauf.MenueeintragOeffnen("Serien - Brief, Fax oder EMail");
			string angehakt = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); angehakt == null && DateTime.Now < bis; Thread.Sleep(200))
				angehakt = programm.Lauf.ImFenster("SerienKorrespondenz", SerieDrucken, argument: "Fuchs" + zeichen + "|Wolf" + zeichen + "|" + betreff + "|als Fax senden");
			Assert.Equal("angehakt", angehakt);

			string faxe = "SELECT [KorrespondenzTyp_FixedChoiceID],[PersonID_Fremd] FROM [TKorrespondenz] WHERE [Betreff] = '" + betreff + "' ORDER BY [KorrespondenzID]";
			List<string> meldungen = ZweiGespeichert(faxe);
			DataTable gespeichert = Db.Tabelle(programm.Lauf.MandantDb, faxe);
			Assert.True(gespeichert.Rows.Count == 2, "Faxe: " + gespeichert.Rows.Count + ". Meldungen: " + string.Join(" | ", meldungen.Concat(programm.Lauf.Meldungen())));
			Assert.Equal(new[] { 3, 3 }, gespeichert.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["KorrespondenzTyp_FixedChoiceID"])));
			Assert.Equal(kunden, gespeichert.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["PersonID_Fremd"])));
			programm.Lauf.ImFenster("SerienKorrespondenz", Schliessen, nurAnstossen: true);
			programm.Geschlossen("SerienKorrespondenz");
		}

		/// <summary>
		/// In der Tagesliste, sobald der Empfänger (Argument: Nachname) gelistet ist: ans rechte Ende gerollt, angehakt, dann „Drucken“
		/// (danach, der Druckdialog ist modal); gibt seine Anschrift.
		/// </summary>
		private static string TageslisteDrucken(Form liste)
		{
			DataTable adressen = ((((DataGridView)Feld(liste, "DGVMainPersonen")).DataSource as BindingSource)?.List as DataView)?.Table;
			DataRow zeile = adressen?.Rows.Cast<DataRow>().FirstOrDefault(r => r["Nachname"] as string == Programmlauf.Argument);
			if (zeile == null)
				return null;
			var raster = Sichtbar((DataGridView)Feld(liste, "DGVMainPersonen"));
			// Wie ein Klick ans rechte Ende der Rollleiste: danach steht die Druckanzahl (letzte Spalte) ganz in der Tabelle.
			// (Passen alle Spalten, zeigt die Tabelle keine Leiste; dann steht die Druckanzahl ohnehin ganz da.)
			ScrollBar leiste = raster.Controls.OfType<HScrollBar>().Single();
			if (leiste.Visible)
			{
				int ende = leiste.Maximum - leiste.LargeChange + 1;
				typeof(ScrollBar).GetMethod("OnScroll", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Sichtbar(leiste), new object[] { new ScrollEventArgs(ScrollEventType.LargeIncrement, ende) });
				leiste.Value = ende;
			}
			var anzahl = raster.GetCellDisplayRectangle(raster.Columns.Cast<DataGridViewColumn>().Single(s => s.DataPropertyName == "_vewint_Druckanzahl").Index, -1, false);
			if (anzahl.Width == 0 || leiste.Visible && anzahl.Right > leiste.Right)
				return "Druckanzahl abgeschnitten: " + anzahl + ", Tabelle bis " + leiste.Right;
			zeile["_vw_f_X"] = true;
			liste.BeginInvoke(new Action(() => liste.GetType().GetMethod("CmdPrint_Execute", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(liste, new object[] { null, EventArgs.Empty })));
			return zeile["Strasse"] + "|" + zeile["PLZ"] + " " + zeile["Ort"];
		}

		/// <summary>
		/// In der Tagesliste „Druckhäkchen“ ▸ „Setzen“ aus dem Kontextmenü des Rasters; gibt für den Empfänger (Argument: Nachname), was
		/// die Zellen X und Druckanzahl zeigen.
		/// </summary>
		private static string HaekchenSetzen(Form liste)
		{
			var raster = Sichtbar((DataGridView)Feld(liste, "DGVMainPersonen"));
			((dynamic)Feld(liste, "MenuItem_Setzen")).PerformClick();
			DataGridViewRow zeile = raster.Rows.Cast<DataGridViewRow>().Single(r => !r.IsNewRow && ((DataRowView)r.DataBoundItem)["Nachname"] as string == Programmlauf.Argument);
			object anzahl = zeile.Cells.Cast<DataGridViewCell>().Single(c => c.OwningColumn.HeaderText == "Druckanzahl").Value;
			return zeile.Cells.Cast<DataGridViewCell>().Single(c => c.OwningColumn.HeaderText == "X").Value + "|"
				+ (Equals(anzahl, ((DataRowView)zeile.DataBoundItem)["_vewint_Druckanzahl"]) ? "Druckanzahl wie gespeichert" : "Druckanzahl " + anzahl);
		}
	}
}
