using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.Tests.Framework;
using static IxvoTia.Tests.Framework.ImPlugin;
using Xunit;

namespace IxvoTia.Tests.Personen
{
	/// <summary>
	/// Die Personen aus dem Hauptmenü des laufenden Programms (hinter der Lizenz): Kunde (neu), Lieferant (neu),
	/// Adressen (verwalten), Aktuelle Eigene Daten. Die Aktionen laufen in der Domäne des Plug-ins (KIT_Personen).
	/// </summary>
	[Collection("Programm")]
	public class PersonenMenueTests : IDisposable
	{
		private readonly HinterDerLizenz programm;
		public PersonenMenueTests(HinterDerLizenz programm) { this.programm = programm; }

		public void Dispose() => programm.Aufraeumen("MessageBoxForm", "PrintSetupDialog", "DialogForm", "Settings", "PersonDiskret", "PersonEigen", "VorgangDiskret", "KorrespondenzDiskret", "PersonVerwaltung");

		/// <summary>In der Maske (PersonDiskret, PersonEigen): Firma|Ort|Telefon1|E-Mail|Straße|PLZ des Arguments in die sichtbaren Felder
		/// eingeben (leere bleiben); gibt die gezeigte Kundennummer.</summary>
		private static string Eingeben(Form maske)
		{
			string[] werte = Programmlauf.Argument.Split('|');
			object stammdaten = Feld(maske, "Stammdaten");
			if (werte[0] != "")
				Sichtbar((Control)Feld(stammdaten, "_Firma")).Text = werte[0];
			if (werte[1] != "")
				Sichtbar((Control)Feld(stammdaten, "_Ort")).Text = werte[1];
			if (werte.Length > 2)
				Sichtbar((Control)Feld(maske, "Telefon1")).Text = werte[2];
			if (werte.Length > 3)
				Sichtbar((Control)Feld(maske, "EMail")).Text = werte[3];
			if (werte.Length > 5)
			{
				Sichtbar((Control)Feld(stammdaten, "_Strasse")).Text = werte[4];
				Sichtbar((Control)Feld(stammdaten, "_PLZ")).Text = werte[5];
			}
			return (string)stammdaten.GetType().GetProperty("Kundennummer").GetValue(stammdaten);
		}

		/// <summary>Firma, Ort, Telefon1 und der Hinweis an der E-Mail-Adresse, wie die Maske sie zeigt.</summary>
		private static string Gezeigt(Form maske)
		{
			object stammdaten = Feld(maske, "Stammdaten");
			return stammdaten.GetType().GetProperty("Firma").GetValue(stammdaten) + "|" + stammdaten.GetType().GetProperty("Ort").GetValue(stammdaten)
				+ "|" + ((Control)Feld(maske, "Telefon1")).Text + "|" + ((ErrorProvider)Feld(maske, "ErrProvider")).GetError((Control)Feld(maske, "EMail"));
		}

		/// <summary>Schließt die Maske mit ihrem Befehl OK (speichert).</summary>
		private static string Ok(Form maske)
		{
			((dynamic)Feld(maske, "CmdOk")).PerformExecute();
			return null;
		}

		/// <summary>
		/// „Kunde (neu)“ zweimal: die Maske zeigt die nächste Nummer aus dem Kundenkreis der eigenen Firma; eine falsche E-Mail-Adresse
		/// zeigt den Hinweis der Maske, berichtigt verschwindet er; Preisgruppe, Bewertung, Leitweg-ID, die aus der Rechnungsanschrift übernommene Lieferanschrift und ein über den Knopf der Auswahl angelegtes
		/// Zahlungsziel und Skonto und der Vertreter über das Suchfeld seiner Seite gewählt; mit OK gespeichert trägt der Kunde seine Nummer (der Datenbank-Manager
		/// schreibt ihn in der Domäne KIT_Required, während der Nummernkreis der Plug-in-Domäne seinen Zähler in offener Transaktion hält).
		/// „Lieferant (neu)“: die nächste Nummer des Lieferantenkreises. „Adressen (verwalten)“: die Suche der Liste findet jeden Kunden;
		/// der eine, gewählt und mit „Bearbeiten“ geöffnet, steht umbenannt in der offenen Liste (ihr Refresh-Dienst bekommt die gespeicherte Zeile); der andere, gewählt und mit „Löschen“ nach der
		/// Rückfrage der Verwaltung gelöscht, fehlt dann; den Lieferanten zeigt nur die Seite der Lieferanten, seine Preisliste (mit allen Preisen) geht
		/// als PDF mit dem Bericht „Standard“ in eine Datei. Die Seite EigeneDaten zeigt
		/// ein mit „Bearbeiten“ angelegtes Konto nach dem Speichern unter „Konten“.
		/// </summary>
		[Fact]
		public void Kunden_und_Lieferant_aus_dem_Menue_gespeichert_in_der_Verwaltung_gesucht_bearbeitet_geloescht()
		{
			string[] gezeigt = PersonEingeben("Kunde (neu)", "Menü Alpha GmbH|Essen|0201 1|alpha.menue.de|Ruhrallee 5|45138");
			Assert.Equal("K_0001", gezeigt[0]);
			Assert.Equal("Menü Alpha GmbH|Essen|0201 1|Bitte prüfen Sie die EMailadresse, da diese sehr wahrscheinlich noch nicht korrekt ist!", gezeigt[1]);
			Assert.Equal("Menü Alpha GmbH|Essen|0201 1|", programm.Lauf.ImFenster("PersonDiskret", KorrigiertGezeigt, argument: "alpha@menue.de"));
			// Am Bildschirm „Ex“ in die Anrede getippt und Tab: die eine passende Anrede der Nachschlageliste (vorher übernahm die Suche den
			// einzigen Treffer schon nach dem „E“, das „x“ kam vor ihn: „xExzellenz“).
			Assert.Equal("Exzellenz", AnredeGetippt("Ex"));
			// Am Bildschirm Tab im Ort: weiter zur Briefanrede der Kommunikation (vorher auf „Schließen“, die Gruppen der Seite standen in der
			// Tab-Reihenfolge von unten nach oben).
			Assert.Equal("Briefanrede", NachTab("PersonDiskret", "Stammdaten._Ort"));
			Assert.Equal("Preisgruppe4|Gesperrt", programm.Lauf.ImFenster("PersonDiskret", Auswahlen, argument: "Preisgruppe4|Gesperrt"));
			Assert.Equal("991-12345-67", programm.Lauf.ImFenster("PersonDiskret", Leitweg, argument: "991-12345-67"));
			Assert.Equal("Menü Alpha GmbH|Essen", programm.Lauf.ImFenster("PersonDiskret", Lieferanschrift, argument: "übernehmen"));
			Assert.Equal("14 Tage", ZahlungszielAnlegen("14 Tage|14"));
			Assert.Equal("offen", ZahlungszielPfeilGeklickt());
			Assert.Equal("2 % bei Zahlung in 10 Tagen", AuswahlAnlegen("Skonto", "2 % bei Zahlung in 10 Tagen|10|2"));
			Assert.Equal("Kundengruppen: Bezeichnung|Stammkunden|Stammkunden", GruppeAnlegen("Stammkunden"));
			Assert.Equal("Kundengruppen: Bezeichnung|Handwerker,Stammkunden|Handwerker,Stammkunden", GruppeAnlegen("Handwerker"));
			// Vorher fand die Suche des Vertreters nichts (ihre Datensatzbeschreibung fehlte), und seine Wahl war an nichts gebunden.
			Assert.Equal("Menü Vertrieb West, Wolf", VertreterGewaehlt("Menü Vertrieb West"));
			Speichern("PersonDiskret");
			Assert.Equal("Menü Vertrieb West", Db.Tabelle(programm.Lauf.MandantDb, "SELECT v.[Firma] FROM [TPerson] p JOIN [TPersonRelationZuPerson] r ON r.[PersonID]=p.[PersonID] "
				+ "JOIN [TPerson] v ON v.[PersonID]=r.[PersonID_Related] WHERE p.[Firma]='Menü Alpha GmbH'").Rows.Cast<DataRow>().Single()[0]);
			Assert.Equal("Handwerker,Stammkunden", string.Join(",", Db.Tabelle(programm.Lauf.MandantDb, "SELECT g.[Bezeichnung] FROM [TPerson] p JOIN [TPersonGruppenZuordnung] z ON z.[PersonID]=p.[PersonID] "
				+ "JOIN [TPersonGruppe_FixedChoice] g ON g.[PersonGruppe_FixedChoiceID]=z.[PersonGruppe_FixedChoiceID] WHERE p.[Firma]='Menü Alpha GmbH' ORDER BY g.[Bezeichnung]").Rows.Cast<DataRow>().Select(r => r[0])));
			Assert.Equal("4 3 991-12345-67", string.Join(" ", Db.Tabelle(programm.Lauf.MandantDb, "SELECT z.[PersonPreisGruppe_FixedChoiceID],z.[PersonBewertung_FixedChoiceID],z.[LeitwegNr] "
				+ "FROM [TPerson] p JOIN [TPersonFremdZusaetze] z ON z.[PersonID]=p.[PersonID] WHERE p.[Firma]='Menü Alpha GmbH'").Rows[0].ItemArray));
			Assert.Equal("14 Tage 14", string.Join(" ", Db.Tabelle(programm.Lauf.MandantDb, "SELECT z.[Bezeichnung],z.[Frist] FROM [TPerson] p "
				+ "JOIN [TVorgangZahlungsZiel_Choice] z ON z.[VorgangZahlungsZiel_ChoiceID]=p.[VorgangZahlungsZiel_ChoiceID] WHERE p.[Firma]='Menü Alpha GmbH'").Rows[0].ItemArray));
			// Der Wert als Anteil (in Prozent eingegeben), wie die offenen Posten und die E-Rechnung ihn lesen.
			Assert.Equal("2 % bei Zahlung in 10 Tagen 10 0.02", string.Join(" ", Db.Tabelle(programm.Lauf.MandantDb, "SELECT s.[Bezeichnung],s.[Frist],s.[Wert] FROM [TPerson] p "
				+ "JOIN [TVorgangSkonto_Choice] s ON s.[VorgangSkonto_ChoiceID]=p.[VorgangSkonto_ChoiceID] WHERE p.[Firma]='Menü Alpha GmbH'").Rows[0].ItemArray.Select(w => Convert.ToString(w, System.Globalization.CultureInfo.InvariantCulture))));
			Assert.Equal("1 Menü Alpha GmbH Ruhrallee 5 45138 Essen", string.Join("|", Db.Tabelle(programm.Lauf.MandantDb, "SELECT a.[PersonAdresseTyp_FixedChoiceID],a.[Firma],a.[Strasse],a.[PLZ],a.[Ort] FROM [TPerson] p "
				+ "JOIN [TPersonAdresse] a ON a.[PersonID]=p.[PersonID] WHERE p.[Firma]='Menü Alpha GmbH'").Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray))));
			Assert.Equal("K_0002", PersonEingeben("Kunde (neu)", "Menü Beta KG|Bonn")[0]);
			// „Drucken“ der Maske als PDF: Formular „Standard“, die Datei hält den Kunden (vorher zeigte der Druckdialog kein Formular, nach
			// „OK“ kam „Angeforderter Bericht existiert nicht…“, keine Datei).
			Assert.Equal("Standard", MaskeAlsPdf("PersonDiskret", DruckenKlicken, "Menü Beta KG"));
			Speichern("PersonDiskret");
			Assert.Equal("L_0001", PersonEingeben("Lieferant (neu)", "Menü Liefer AG|Ulm|||Donaustr. 9|89073")[0]);
			Speichern("PersonDiskret");
			Assert.Equal("Menü Alpha GmbH K_0001|Menü Beta KG K_0002", string.Join("|", Db.Tabelle(programm.Lauf.MandantDb, "SELECT p.[Firma],z.[Nummer] "
				+ "FROM [TPerson] p JOIN [TPersonFremdZusaetze] z ON z.[PersonID]=p.[PersonID] WHERE p.[PersonTyp_FixedChoiceID]=1 AND p.[Firma] LIKE 'Menü%' ORDER BY z.[Nummer]").Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1])));
			Assert.Equal("Menü Alpha GmbH Ruhrallee 5 45138 Essen|Menü Liefer AG Donaustr. 9 89073 Ulm", string.Join("|", Db.Tabelle(programm.Lauf.MandantDb, "SELECT [Firma],[Strasse],[PLZ],[Ort] "
				+ "FROM [TPerson] WHERE [Firma] IN ('Menü Alpha GmbH','Menü Liefer AG') ORDER BY [Firma]").Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray))));

			programm.Lauf.MenueeintragOeffnen("Adressen (verwalten)");
			Assert.Equal("Menü Alpha GmbH", Gesucht("Menü Alpha"));
			// Ohne Schlüssel, Typ und Löschvermerk der Person (vorher „Person“ und „PersonTyp“ vorn, „Geloescht“ nach „USTIdNr“).
			string spalten = programm.Lauf.ImFenster("PersonVerwaltung", Artikel.ArtikelMenueTests.Spalten, argument: "DGVMainPersonenFremd");
			Assert.StartsWith("BewPic|Anrede|Anrede in Korrespondenz|Titel|Vorname|Nachname|Firma|", spalten);
			Assert.Contains("|USTIdNr|Kundennummer|", spalten);
			// Klick auf den Spaltenkopf „Anrede in Korrespondenz“, zweimal: aufsteigend, dann absteigend sortiert, die Liste und ihre
			// BindingSource kennen die Sortierung (vorher unbehandelter Fehler „value“: Monos BindingSource trennte den Namen am Leerzeichen).
			Assert.Equal("Ascending|Descending [Anrede in Korrespondenz] DESC|[Anrede in Korrespondenz] DESC", programm.Lauf.ImFenster("PersonVerwaltung", NachAnredeSortiert));
			// Im Kontextmenü der Liste „Zelleninhalt kopieren“ auf der leeren Zelle „Titel“ (vorher unbehandelter Fehler „text“: Monos
			// Zwischenablage nimmt keinen leeren Text).
			Assert.Equal("", programm.Lauf.ImFenster("PersonVerwaltung", LeereZelleKopiert));
			programm.Lauf.ImFenster("PersonVerwaltung", Befehl, nurAnstossen: true, argument: "CmdEdit");
			Assert.Equal("K_0001|Menü Alpha AG|Essen|0201 1|", string.Join("|", Eingegeben("Menü Alpha AG|")));
			Assert.Equal("Preisgruppe4|Gesperrt", programm.Lauf.ImFenster("PersonDiskret", Auswahlen));
			Assert.Equal("14 Tage", programm.Lauf.ImFenster("PersonDiskret", Zahlungsziel));
			Assert.Equal("2 % bei Zahlung in 10 Tagen", programm.Lauf.ImFenster("PersonDiskret", Gewaehlt, argument: "Skonto"));
			Assert.Equal("991-12345-67", programm.Lauf.ImFenster("PersonDiskret", Leitweg));
			Assert.Equal("Handwerker,Stammkunden|Handwerker,Stammkunden", programm.Lauf.ImFenster("PersonDiskret", Gruppen));
			Assert.Equal("Menü Alpha GmbH|Essen", programm.Lauf.ImFenster("PersonDiskret", Lieferanschrift));
			Assert.Equal("Menü Vertrieb West, Wolf", programm.Lauf.ImFenster("PersonDiskret", Vertreter));
			Speichern("PersonDiskret");
			string liste = null;
			for (int i = 0; i < 100 && liste != "Menü Alpha AG"; i++, Thread.Sleep(200))
				liste = programm.Lauf.ImFenster("PersonVerwaltung", Liste);
			Assert.Equal("Menü Alpha AG", liste);
			// Die Vorwahl „Gruppe: Stammkunden“ bzw. „Gruppe: Handwerker“ (vorher „no such column: TPersonGruppenZuordnung.PersonGruppe_FixedChoiceID“):
			// nur der Kunde beider Gruppen; „Alle Fremdadressen“: beide, keiner doppelt (vorher scheiterte die Liste mit den zwei Gruppen
			// des einen an ihrem Schlüssel: „Failed to enable constraints“).
			Assert.Equal("Menü Alpha AG,Menü Beta KG", Gesucht("Menü", "Menü Alpha AG,Menü Beta KG"));
			Assert.Equal("Menü Alpha AG", Vorgewaehlt("Gruppe: Stammkunden", "Menü Alpha AG"));
			Assert.Equal("Menü Alpha AG,Menü Beta KG", Vorgewaehlt("Alle Fremdadressen", "Menü Alpha AG,Menü Beta KG"));
			Assert.Equal("Menü Alpha AG", Vorgewaehlt("Gruppe: Handwerker", "Menü Alpha AG"));
			Assert.Equal("Menü Alpha AG,Menü Beta KG", Vorgewaehlt("Alle Fremdadressen", "Menü Alpha AG,Menü Beta KG"));
			Assert.Equal("Menü Beta KG", Gesucht("Menü Beta"));
			programm.Lauf.ImFenster("PersonVerwaltung", Befehl, nurAnstossen: true, argument: "CmdDelete");
			Assert.Contains("Wollen Sie wirklich den ausgewählten Kunden inklusive aller zugehöriger Daten löschen?", programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen));
			Assert.Equal("Menü Alpha AG", Gesucht("Menü", "Menü Alpha AG"));
			// Ein Artikel des Lieferanten (Einkauf) mit einem Verkaufspreis.
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				int papier = db.InsertData("TArtikel", new[] { "ArtikelTyp_FixedChoiceID", "Nummer", "Bezeichnung" }, new object[] { 1, "ML-1", "Lieferpapier" }, true, false);
				db.InsertData("TArtikelEinkauf", new[] { "ArtikelID", "PersonID", "Netto" }, new object[] { papier, Db.Tabelle(programm.Lauf.MandantDb, "SELECT [PersonID] FROM [TPerson] WHERE [Firma]='Menü Liefer AG'").Rows[0][0], 3.5m });
				db.InsertData("TArtikelPreisVK", new[] { "ArtikelID", "Netto", "Brutto", "ArtikelPreisGruppe_FixedChoiceID" }, new object[] { papier, 4.2m, 5m, 1 });
			}
			programm.Lauf.ImFenster("PersonVerwaltung", Lieferanten);
			Assert.Equal("Menü Liefer AG", Gesucht("Menü Liefer"));
			// Seite Artikel des Lieferanten ohne den Schlüssel des Artikels (vorher vorn „Artikel“).
			string artikel = null;
			for (int i = 0; i < 100 && artikel == null; i++, Thread.Sleep(200))
				artikel = programm.Lauf.ImFenster("PersonVerwaltung", ArtikelDesLieferanten);
			Assert.Equal("Nummer|Nummer bei Lieferant|Bezeichnung|EK|Bestand", artikel);
			// Drucken ▸ Preisliste (mit allen Preisen) ▸ „als PDF abspeichern“: Formular „Standard“, die Datei hält den Artikel mit seinem Preis (vorher
			// „Informationen zur DatenStruktur <KIT.PersonVerwaltung_ArtikelMitAllenPreisen.Allgemein.grid> konnten nicht gefunden werden!“).
			string preisliste = System.IO.Path.Combine(programm.Lauf.Ordner, "Preisliste Menue Liefer AG.pdf");
			Assert.Equal("Standard", PrintManager.DruckMenueTests.ListeAlsPdf(programm, "PersonVerwaltung", "PageDetailArtikel", preisliste, "als PDF abspeichern", "Preisliste (mit allen Preisen)", DetailDrucken));
			string preise = System.IO.File.ReadAllText(preisliste);
			Assert.Contains("TArtikel.Bezeichnung = Lieferpapier\n", preise);
			Assert.Contains("TArtikelPreisVK.Netto = 4.2\n", preise);
			// Der Vertreter zeigt auf seiner Seite Kunden den Kunden, ohne dessen und seinen eigenen Schlüssel (vorher vorn „Person|Person“).
			programm.Lauf.ImFenster("PersonVerwaltung", m => { dynamic navigator = Feld(m, "OkNavigatorContent"); navigator.SelectedPage = navigator.Pages["Vertreter"]; return null; });
			Assert.Equal("Menü Vertrieb West", Gesucht("Menü Vertrieb"));
			string kunden = null;
			for (int i = 0; i < 100 && kunden == null; i++, Thread.Sleep(200))
				kunden = programm.Lauf.ImFenster("PersonVerwaltung", KundenDesVertreters);
			Assert.Equal("Firma|Vorname|Nachname|Ort Menü Alpha AG", kunden);
			programm.Lauf.ImFenster("PersonVerwaltung", Schliessen, nurAnstossen: true);
			programm.Geschlossen("PersonVerwaltung");

			// Auf der Seite EigeneDaten geöffnet (vorher leer): nur die eigene Firma, keine Kunden und Lieferanten.
			programm.Lauf.MenueeintragOeffnen("Anderen eigenen Datensatz wählen");
			string eigene = null;
			for (int i = 0; i < 150 && string.IsNullOrEmpty(eigene); i++, Thread.Sleep(200))
				eigene = programm.Lauf.ImFenster("PersonVerwaltung", EigeneListe);
			Assert.Equal("Muster GmbH", eigene);
			// Ebenso ohne Schlüssel, Typ und Löschvermerk (vorher „Person“ und „PersonTyp“ vorn, „Geloescht“ nach „USTIdNr“).
			spalten = programm.Lauf.ImFenster("PersonVerwaltung", Artikel.ArtikelMenueTests.Spalten, argument: "DGVMainPersonenEigen");
			Assert.StartsWith("Standard|Anrede|Titel|Vorname|Nachname|Firma|", spalten);
			Assert.Contains("|USTIdNr|Fusszeilentext1|", spalten);
			// Mit „Bearbeiten“ ein Konto angelegt und gespeichert: die Seite zeigt es unter „Konten“ (vorher erst nach erneutem Öffnen der Liste).
			programm.Lauf.ImFenster("PersonVerwaltung", m => { ((dynamic)Feld(m, "CmdEdit")).PerformExecute(); return null; }, nurAnstossen: true);
			for (int i = 0; i < 50 && programm.Lauf.ImFenster("PersonEigen", KontoNeu) == null; i++)
				Thread.Sleep(200);
			for (int i = 0; i < 50 && programm.Lauf.ImFenster("PersonEigenKontoIntern", KontoEingeben, argument: "Verwaltungskonto|Muster GmbH|DE12500105170648489890|INGDDEFFXXX") == null; i++)
				Thread.Sleep(200);
			programm.Geschlossen("PersonEigenKontoIntern");
			Speichern("PersonEigen");
			string konten = null;
			for (int i = 0; i < 100 && konten?.Contains("Verwaltungskonto") != true; i++, Thread.Sleep(200))
				konten = programm.Lauf.ImFenster("PersonVerwaltung", m => Sichtbar((Control)Feld(m, "RtfDetailEigenKonto")).Text);
			Assert.Contains("Verwaltungskonto", konten);
			programm.Lauf.ImFenster("PersonVerwaltung", Schliessen, nurAnstossen: true);
			programm.Geschlossen("PersonVerwaltung");
		}

		/// <summary>
		/// Das Zahlungsziel der offenen PersonDiskret: der Knopf an der Auswahl „Zahlungsziel“ (Seite Rechnung) öffnet die Grundeinstellungen
		/// auf ihrer Seite Zahlungsziel (vorher bei einer Person ohne Ziel „Object cannot be cast from DBNull…“, die Seite fehlte, die Auswahl
		/// war leer und ungebunden); dort „Neu“, Bezeichnung|Frist (die Zahl neben den Pfeilen ihres Feldes zu sehen, vorher darunter),
		/// „Übernehmen“; gibt, was die Auswahl danach zeigt. Ebenso das Skonto (Auswahl und Seite „Skonto“, Bezeichnung|Frist|Wert in Prozent;
		/// vorher war die Auswahl ungebunden, ihr Knopf endete in „Object cannot be cast from DBNull…“, die Seite fehlte).
		/// </summary>
		private string ZahlungszielAnlegen(string eingabe) => AuswahlAnlegen("Zahlungsziel", eingabe);

		private string AuswahlAnlegen(string auswahl, string eingabe)
		{
			string geklickt = null;
			for (int i = 0; i < 50 && geklickt == null; i++, Thread.Sleep(200))
				geklickt = programm.Lauf.ImFenster("PersonDiskret", ZahlungszielKnopf, argument: auswahl);
			string seite = null;
			for (int i = 0; i < 150 && seite == null; i++, Thread.Sleep(200))
				seite = programm.Lauf.ImFenster("Settings", ZahlungszielEingeben, argument: eingabe);
			Assert.Equal(auswahl, seite);
			List<string> meldungen = programm.Geschlossen("Settings");
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));
			return programm.Lauf.ImFenster("PersonDiskret", Gewaehlt, argument: auswahl);
		}

		/// <summary>
		/// Die Gruppen der offenen PersonDiskret (Seite Stammdaten): „Gruppen bearbeiten“ öffnet die Grundeinstellungen, dort „Neu“, die Gruppe
		/// (Argument), OK, „Übernehmen“; gibt die Seite der Grundeinstellungen|die angehakten|alle Gruppen der Liste (vorher war die Liste leer
		/// und an nichts gebunden, ihr Knopf lag unter dem Rand der Seite).
		/// </summary>
		private string GruppeAnlegen(string gruppe)
		{
			programm.Lauf.ImFenster("PersonDiskret", GruppenKnopf);
			string seite = null;
			for (int i = 0; i < 150 && seite == null; i++, Thread.Sleep(200))
				seite = programm.Lauf.ImFenster("Settings", GruppeEingeben, argument: gruppe);
			List<string> meldungen = programm.Geschlossen("Settings");
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));
			return seite + "|" + programm.Lauf.ImFenster("PersonDiskret", Gruppen);
		}

		private static string GruppenKnopf(Form maske)
		{
			((dynamic)Feld(maske, "OkNavigatorContent")).SelectedPage = (dynamic)Feld(maske, "PageStammdaten");
			Application.DoEvents();
			maske.BeginInvoke(new Action(Sichtbar((Button)Feld(maske, "GruppenEdit")).PerformClick));
			return "geklickt";
		}

		/// <summary>In den Grundeinstellungen, sobald ihr Raster gebunden ist: „Neu“, die Bezeichnung (Argument), OK, „Übernehmen“; gibt ihre Seite
		/// und die sichtbaren Spalten ihres Rasters (ohne das innere Visible, das die Maske beim Speichern selbst setzt; vorher stand es als Spalte da).</summary>
		private static string GruppeEingeben(Form f)
		{
			if (!(((DataGridView)Feld(f, "DGV_Details")).DataSource is BindingSource) || !((Control)Feld(f, "ButtonNew")).Visible)
				return null;
			string seite = Convert.ToString(((DataRowView)((ListBox)Feld(f, "ListKategorie")).SelectedItem)?["GUI_Name"]) + ": " + string.Join("|",
				Sichtbar((DataGridView)Feld(f, "DGV_Details")).Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.HeaderText));
			Sichtbar((Button)Feld(f, "ButtonNew")).PerformClick();
			Sichtbar((Control)Feld(f, "TextTxt")).Text = Programmlauf.Argument;
			Sichtbar((Button)Feld(f, "ButtonOK")).PerformClick();
			f.BeginInvoke(new Action(((IButtonControl)Sichtbar((Control)Feld(f, "OkButtonOK"))).PerformClick));
			return seite;
		}

		/// <summary>Die Gruppen auf der Seite Stammdaten: die angehakten|alle der Liste.</summary>
		private static string Gruppen(Form maske)
		{
			((dynamic)Feld(maske, "OkNavigatorContent")).SelectedPage = (dynamic)Feld(maske, "PageStammdaten");
			Application.DoEvents();
			var gruppen = Sichtbar((CheckedListBox)Feld(maske, "Gruppen"));
			return string.Join(",", gruppen.CheckedItems.Cast<object>().Select(gruppen.GetItemText)) + "|" + string.Join(",", gruppen.Items.Cast<object>().Select(gruppen.GetItemText));
		}

		/// <summary>Auf der Seite Rechnung den Knopf an der Auswahl des Arguments („Zahlungsziel“, „Skonto“) geklickt, sobald er zu sehen ist (öffnet die Grundeinstellungen modal).</summary>
		private static string ZahlungszielKnopf(Form maske)
		{
			((dynamic)Feld(maske, "OkNavigatorContent")).SelectedPage = (dynamic)Feld(maske, "PageRechnung");
			Application.DoEvents();
			Button knopf = ((Control)Feld(maske, Programmlauf.Argument)).Controls.OfType<Button>().Single();
			if (!knopf.Visible || !knopf.IsHandleCreated)
				return null;
			maske.BeginInvoke(new Action(Sichtbar(knopf).PerformClick));
			return "geklickt";
		}

		/// <summary>In den Grundeinstellungen, sobald ihr Raster gebunden ist: „Neu“, Bezeichnung|Frist[|Wert] (Argument) eingegeben, OK, dann „Übernehmen“;
		/// gibt die Seite, auf der sie öffneten.</summary>
		private static string ZahlungszielEingeben(Form f)
		{
			if (!(((DataGridView)Feld(f, "DGV_Details")).DataSource is BindingSource) || !((Control)Feld(f, "ButtonNew")).Visible)
				return null;
			string seite = Convert.ToString(((DataRowView)((ListBox)Feld(f, "ListKategorie")).SelectedItem)?["GUI_Name"]);
			string[] eingaben = Programmlauf.Argument.Split('|');
			Sichtbar((Button)Feld(f, "ButtonNew")).PerformClick();
			Sichtbar((Control)Feld(f, "TextTxt")).Text = eingaben[0];
			var frist = Sichtbar((NumericUpDown)Feld(f, "FristTxt"));
			frist.Value = decimal.Parse(eingaben[1]);
			// Die Zahl steht im Textfeld des Zahlenfelds neben seinen Pfeilen (links), nicht unter ihnen.
			bool zuSehen = frist.Controls.OfType<TextBox>().Single().Left >= frist.Controls.Cast<Control>().First(c => !(c is TextBox)).Right;
			if (eingaben.Length > 2)
				Sichtbar((Control)Feld(f, "WertTxt")).Text = eingaben[2];
			Sichtbar((Button)Feld(f, "ButtonOK")).PerformClick();
			f.BeginInvoke(new Action(((IButtonControl)Sichtbar((Control)Feld(f, "OkButtonOK"))).PerformClick));
			return seite + (zuSehen ? "" : " (Frist unter den Pfeilen)");
		}

		/// <summary>
		/// Mit der Maus (xdotool) auf den Pfeil der Auswahl „Zahlungsziel“ (Seite Rechnung) geklickt, der wie bei Krypton links neben ihrem
		/// Knopf steht (vorher lag der Knopf als weißes Quadrat über dem Pfeil, die Liste ging nur mit Alt+Down auf); gibt, ob die Liste aufging.
		/// </summary>
		private string ZahlungszielPfeilGeklickt()
		{
			programm.Lauf.ImFenster("PersonDiskret", PfeilKlicken);
			string offen = null;
			for (int i = 0; i < 25 && offen == null; i++, Thread.Sleep(200))
				offen = programm.Lauf.ImFenster("PersonDiskret", ListeOffen);
			return offen ?? "zu";
		}

		/// <summary>Auf der Seite Rechnung mit der Maus neben den Knopf der Auswahl „Zahlungsziel“ geklickt, wo ihr Pfeil steht.</summary>
		private static string PfeilKlicken(Form maske)
		{
			((dynamic)Feld(maske, "OkNavigatorContent")).SelectedPage = (dynamic)Feld(maske, "PageRechnung");
			Application.DoEvents();
			var auswahl = Sichtbar((ComboBox)Feld(maske, "Zahlungsziel"));
			Button knopf = Sichtbar(auswahl.Controls.OfType<Button>().Single());
			Point pfeil = auswahl.PointToScreen(new Point(knopf.Left - 9, auswahl.Height / 2));
			using (Process xdotool = Process.Start(new ProcessStartInfo("xdotool", $"mousemove {pfeil.X} {pfeil.Y} click 1") { UseShellExecute = false }))
				xdotool.WaitForExit();
			return null;
		}

		/// <summary>Ob die Liste der Auswahl „Zahlungsziel“ offen ist (dann wieder zugeklappt; sonst null).</summary>
		private static string ListeOffen(Form maske)
		{
			var auswahl = (ComboBox)Feld(maske, "Zahlungsziel");
			if (!auswahl.DroppedDown)
				return null;
			auswahl.DroppedDown = false;
			return "offen";
		}

		/// <summary>In der offenen PersonDiskret mit der Maus (xdotool) in das Feld Anrede geklickt, den Text getippt und Tab (die
		/// Nachschlageliste hat „Exzellenz“); gibt, was die Anrede danach zeigt, sobald kein Suchfenster mehr offen ist.</summary>
		private string AnredeGetippt(string text)
		{
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
				db.InsertData("TPersonAnrede_LookUp", new[] { "Bezeichnung" }, new object[] { "Exzellenz" }, true, false);
			string[] punkt = programm.Lauf.ImFenster("PersonDiskret", m =>
			{
				Control anrede = Sichtbar((Control)Feld(Feld(m, "Stammdaten"), "_Anrede"));
				Point mitte = anrede.PointToScreen(new Point(anrede.Width / 2, anrede.Height / 2));
				return mitte.X + " " + mitte.Y;
			}).Split(' ');
			using (Process xdotool = Process.Start(new ProcessStartInfo("xdotool", $"mousemove {punkt[0]} {punkt[1]} click 1 sleep 1 type --delay 300 {text}") { UseShellExecute = false }))
				xdotool.WaitForExit();
			Thread.Sleep(1500);
			using (Process xdotool = Process.Start(new ProcessStartInfo("xdotool", "key Tab") { UseShellExecute = false }))
				xdotool.WaitForExit();
			string gezeigt = null;
			for (int i = 0; i < 50 && gezeigt == null; i++, Thread.Sleep(200))
			{
				try { programm.Lauf.ImFenster("SearchWindow", f => "offen", TimeSpan.Zero); continue; }
				catch (TimeoutException) { }
				gezeigt = programm.Lauf.ImFenster("PersonDiskret", m => ((Control)Feld(Feld(m, "Stammdaten"), "_Anrede")).Text);
			}
			return gezeigt;
		}

		/// <summary>Am Bildschirm (xdotool) in das Feld geklickt (Pfad seiner Felder, z. B. „Stammdaten._Ort“) und Tab gedrückt; gibt den Namen des Felds, das danach den Fokus hat.</summary>
		private string NachTab(string fenster, string feld)
		{
			Vorgang.VorgangDiskretTests.Xdotool($"mousemove {programm.Lauf.ImFenster(fenster, m => { Control f = Sichtbar((Control)Programmlauf.Argument.Split('.').Aggregate((object)m, Feld)); Point mitte = f.PointToScreen(new Point(f.Width / 2, f.Height / 2)); return mitte.X + " " + mitte.Y; }, argument: feld)} click 1 sleep 1 key Tab");
			Thread.Sleep(1000);
			return programm.Lauf.ImFenster(fenster, m => { Control aktiv = m.ActiveControl; while (aktiv is ContainerControl c && c.ActiveControl != null) aktiv = c.ActiveControl; return aktiv?.Name; });
		}

		/// <summary>Was die Auswahl „Zahlungsziel“ zeigt.</summary>
		private static string Zahlungsziel(Form maske) => ((Control)Feld(maske, "Zahlungsziel")).Text;

		/// <summary>Was die Auswahl des Arguments zeigt.</summary>
		private static string Gewaehlt(Form maske) => ((Control)Feld(maske, Programmlauf.Argument)).Text;

		/// <summary>
		/// Job: der Schriftverkehr eines Kunden auf der Seite Schriftverkehr von „Adressen (verwalten)“. Ein Brief des Kunden (sein Text
		/// als Rtf gespeichert, wie die Maske ihn schreibt); der Kunde in der Verwaltung gesucht, die Seite Schriftverkehr gewählt: das
		/// Textfeld zeigt den Text des Briefs (vorher stand dort der Rtf-Quelltext), „Bearbeiten“ öffnet ihn (vorher eine Meldung). Auf der Seite Aufträge
		/// sind Neu und Filter der Detailleiste frei (sie blieben gesperrt, ihre Rechte wurden nur beim Wechsel der Hauptseite gesetzt).
		/// Eine Rechnung des Kunden: die Seite Stammdaten zeigt sie unter „Offene Rechnungen“ (das Raster blieb leer), sein Angebot nicht
		/// (dort stand jeder Vorgang des Kunden); auf der Seite Offene Posten öffnet Bearbeiten die gefilterte Offene-Posten-Liste mit ihr
		/// (es öffnete sich nichts). Auf der Seite Aufträge „Neu“ ▸ „Angebot“: die Maske zeigt den Kunden mit Firma und Ort
		/// (sie blieb leer), OK speichert das Angebot mit seiner Firma; die Seite Aufträge zeigt es gleich (vorher erst nach dem Neuöffnen der Liste),
		/// ohne Schlüssel, Typ, Person und Löschvermerk; dort gibt Drucken ▸ Liste ▸ „als PDF abspeichern“ mit dem Bericht „Standard“ die Datei mit der
		/// Rechnung (vorher fragte der Druck-Manager nach dem Bericht). Mit Doppelklick geöffnet schließt ein Mausklick auf Abbrechen die Maske (vorher nicht).
		/// Die Seite Autos zeigt das Fahrzeug des Kunden (vorher fehlte ihre Beschreibung: eine Meldung, die Seite blieb leer).
		/// </summary>
		[Fact]
		public void Schriftverkehr_eines_Kunden_in_der_Verwaltung_mit_seinem_Text()
		{
			string firma = "Schrift " + Guid.NewGuid().ToString("N").Substring(0, 6);
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				int kunde = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "Firma", "Ort", "Geloescht" }, new object[] { 1, firma, "Essen", false }, true, false);
				db.InsertData("TPersonFremdZusaetze", new[] { "PersonID", "Nummer" }, new object[] { kunde, "K_9" + kunde });
				db.InsertData("TKorrespondenz", new[] { "KorrespondenzTyp_FixedChoiceID", "PersonID_Fremd", "Datum", "Betreff", "Text", "Geloescht" },
					new object[] { 1, kunde, DateTime.Today, "Unterlagen", @"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\pard\f0 Anbei die Unterlagen.\par}", false }, true, false);
				db.InsertData("TVorgang", new[] { "Datum", "VorgangTyp_FixedChoiceID", "VorgangStatus_FixedChoiceID", "VorgangNummer", "PersonID_Fremd", "Firma", "BetragZahlung", "Geloescht" },
					new object[] { DateTime.Today, 11, 4, "R-" + kunde, kunde, firma, 119m, false }, true, false);
				db.InsertData("TVorgang", new[] { "Datum", "VorgangTyp_FixedChoiceID", "VorgangStatus_FixedChoiceID", "VorgangNummer", "PersonID_Fremd", "Firma", "BetragZahlung", "Geloescht" },
					new object[] { DateTime.Today, 3, 4, "A-" + kunde, kunde, firma, 50m, false }, true, false);
				int auto = db.InsertData("TFahrzeug", new[] { "FahrzeugTyp_FixedChoiceID", "KFZKennzeichen", "Geloescht" }, new object[] { 1, "E-S " + kunde, false }, true, false);
				db.InsertData("TPersonFahrzeug", new[] { "PersonID", "FahrzeugID", "Von" }, new object[] { kunde, auto, DateTime.Today });
			}
			programm.Lauf.MenueeintragOeffnen("Adressen (verwalten)");
			Assert.Equal(firma, Gesucht(firma));
			string text = null;
			for (int i = 0; i < 100 && text == null; i++, Thread.Sleep(200))
				text = programm.Lauf.ImFenster("PersonVerwaltung", SchriftverkehrText);
			Assert.Equal("Anbei die Unterlagen.", text);
			// Der Text steht nur im Textfeld, nicht als Spalte (vorher „Text“ mit dem Rtf-Quelltext).
			Assert.Equal("Typ|Datum|Betreff|Anlage|Bitte|PNr", programm.Lauf.ImFenster("PersonVerwaltung", Artikel.ArtikelMenueTests.Spalten, argument: "DGVDetailKorrespondenz"));
			// „Bearbeiten“ der Seite öffnet den Brief (vorher „There was no valid Korrespondenz-Typ for the selected Data.“).
			programm.Lauf.ImFenster("PersonVerwaltung", m => { Sichtbar((Control)Feld(m, "BtnEditDetail")); ((dynamic)Feld(m, "CmdEditDetail")).PerformExecute(); return null; }, nurAnstossen: true);
			Assert.Equal("Unterlagen", programm.Lauf.ImFenster("KorrespondenzDiskret", m => ((Control)Feld(m, "Betreff")).Text, TimeSpan.FromSeconds(20)));
			programm.Lauf.ImFenster("KorrespondenzDiskret", m => { Sichtbar((Control)Feld(m, "OkButtonCancel")); m.DialogResult = DialogResult.Cancel; m.Close(); return null; }, nurAnstossen: true);
			programm.Geschlossen("KorrespondenzDiskret");
			string offen = null;
			for (int i = 0; i < 100 && offen == null; i++, Thread.Sleep(200))
				offen = programm.Lauf.ImFenster("PersonVerwaltung", OffeneRechnungen);
			Assert.StartsWith("R-", offen);
			Assert.DoesNotContain("A-", offen);
			// Ohne die Schlüssel des Vorgangs und der Person (vorher vorn „Vorgang|Person“).
			Assert.Equal("Datum|VorgangNummer|BetragZahlung|BetragGezahlt", programm.Lauf.ImFenster("PersonVerwaltung", Artikel.ArtikelMenueTests.Spalten, argument: "DGVDetailOffenePostenSimple"));
			// Seite Offene Posten, Bearbeiten: die gefilterte Offene-Posten-Liste mit der Rechnung (vorher öffnete sich nichts).
			string posten = null;
			for (int i = 0; i < 100 && posten == null; i++, Thread.Sleep(200))
				posten = programm.Lauf.ImFenster("PersonVerwaltung", OffenePosten);
			Assert.Equal(offen, posten);
			programm.Lauf.ImFenster("PersonVerwaltung", m => { Sichtbar((Control)Feld(m, "BtnEditDetail")); ((dynamic)Feld(m, "CmdEditDetail")).PerformExecute(); return null; }, nurAnstossen: true);
			string gefiltert = null;
			for (int i = 0; i < 100 && gefiltert == null; i++, Thread.Sleep(200))
				gefiltert = programm.Lauf.ImFenster("OffenePostenVerwaltung", m => { var r = (DataGridView)Feld(m, "DGVMainOffenePosten"); return r.Rows.Count == 0 ? null
					: string.Join("|", Sichtbar(r).Rows.Cast<DataGridViewRow>().Select(z => ((DataRowView)z.DataBoundItem)["_ve_fs_Rechnungsnummer"])); }, TimeSpan.FromSeconds(20));
			Assert.Equal(offen, gefiltert);
			// Ohne Schlüssel, Art, Status, Personen und Löschvermerk der Rechnung (vorher „Vorgang“ nach „Datum Buchung“).
			Assert.StartsWith("Gebucht|Datum Buchung|Änderungsdatum|Rechnungsnummer|", programm.Lauf.ImFenster("OffenePostenVerwaltung", Artikel.ArtikelMenueTests.Spalten, argument: "DGVMainOffenePosten"));
			programm.Lauf.ImFenster("OffenePostenVerwaltung", Schliessen, nurAnstossen: true);
			programm.Geschlossen("OffenePostenVerwaltung");
			Assert.Equal("True|True", programm.Lauf.ImFenster("PersonVerwaltung", AuftraegeKnoepfe));
			programm.Lauf.ImFenster("PersonVerwaltung", NeuesAngebot, nurAnstossen: true);
			string gezeigt = null;
			for (int i = 0; i < 100 && gezeigt == null; i++, Thread.Sleep(200))
				gezeigt = programm.Lauf.ImFenster("VorgangDiskret", m => { dynamic k = Feld(m, "Kunde"); return string.IsNullOrEmpty(k.Firma) ? null : k.Firma + "|" + k.Ort; }, TimeSpan.FromSeconds(20));
			Assert.Equal(firma + "|Essen", gezeigt);
			programm.Lauf.ImFenster("VorgangDiskret", m => { Sichtbar((Control)Feld(m, "OkButtonOK")); ((dynamic)Feld(m, "CmdOk")).PerformExecute(); return null; }, nurAnstossen: true);
			programm.Geschlossen("VorgangDiskret");
			string nummer;
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				Assert.Equal("2", Convert.ToString(db.ExecuteScalarExt("SELECT COUNT(*) FROM [TVorgang] WHERE [VorgangTyp_FixedChoiceID]=3 AND [Firma]=@param0", firma)));
				nummer = Convert.ToString(db.ExecuteScalarExt("SELECT [VorgangNummer] FROM [TVorgang] WHERE [VorgangTyp_FixedChoiceID]=3 AND [Firma]=@param0 ORDER BY [VorgangID] DESC", firma));
			}
			string auftraege = null;
			for (int i = 0; i < 50 && (auftraege == null || !auftraege.Split('|').Contains(nummer)); i++, Thread.Sleep(200))
				auftraege = programm.Lauf.ImFenster("PersonVerwaltung", Auftraege);
			Assert.Contains(nummer, auftraege.Split('|'));
			// Die Liste ohne Schlüssel, Typ, Person und Löschvermerk (vorher „Vorgang|VorgangTyp|Person|…|Geloescht“).
			Assert.Equal("Datum|VorgangNummer|BetragGesamt", programm.Lauf.ImFenster("PersonVerwaltung", Artikel.ArtikelMenueTests.Spalten, argument: "DGVDetailVorgaenge"));
			// Seite Aufträge, Drucken ▸ Liste ▸ „als PDF abspeichern“: Formular „Standard“, die Datei hält die Rechnung (vorher „Angeforderter
			// Bericht existiert nicht. Soll er erstellt werden?“, keine Datei).
			string pdf = System.IO.Path.Combine(programm.Lauf.Ordner, firma + " Auftraege.pdf");
			Assert.Equal("Standard", PrintManager.DruckMenueTests.ListeAlsPdf(programm, "PersonVerwaltung", "PageDetailVorgaenge", pdf, "als PDF abspeichern", "Liste", DetailDrucken));
			Assert.Contains("TVorgang.VorgangNummer = " + offen + "\n", System.IO.File.ReadAllText(pdf));
			// Am Bildschirm (xdotool) das Angebot mit Doppelklick geöffnet und mit der Maus auf „Abbrechen“ geklickt: die Maske schließt
			// (vorher hielt das Raster die Maus, die Maske bekam keinen Mausklick).
			Vorgang.VorgangDiskretTests.Xdotool($"mousemove {programm.Lauf.ImFenster("PersonVerwaltung", AuftragAmBildschirm, argument: nummer)} click --repeat 2 --delay 80 1");
			string abbrechen = programm.Lauf.ImFenster("VorgangDiskret", m =>
			{
				Control knopf = Sichtbar((Control)Feld(m, "OkButtonCancel"));
				Point mitte = knopf.PointToScreen(new Point(knopf.Width / 2, knopf.Height / 2));
				return mitte.X + " " + mitte.Y;
			}, TimeSpan.FromSeconds(20));
			Vorgang.VorgangDiskretTests.Xdotool($"mousemove {abbrechen} sleep 1 click 1");
			programm.Geschlossen("VorgangDiskret");
			// Seite Autos: das Fahrzeug des Kunden (vorher „Informationen zur DatenStruktur <KIT.PersonVerwaltung_Autos.Allgemein.grid> konnten nicht
			// gefunden werden!“, die Seite blieb leer und danach zeigte jede Seite die Stammdaten).
			string autos = null;
			for (int i = 0; i < 100 && autos == null; i++, Thread.Sleep(200))
				autos = programm.Lauf.ImFenster("PersonVerwaltung", Autos);
			Assert.StartsWith("E-S ", autos);
			Assert.Equal("Kennzeichen|FIN|Erstzulassung|Von|Bis", programm.Lauf.ImFenster("PersonVerwaltung", Artikel.ArtikelMenueTests.Spalten, argument: "DGVDetailAutos"));
			programm.Lauf.ImFenster("PersonVerwaltung", Schliessen, nurAnstossen: true);
			programm.Geschlossen("PersonVerwaltung");
		}

		/// <summary>Die Verwaltung zeigt die Seite Schriftverkehr der gewählten Person; gibt den Text im Textfeld, sobald er dasteht.</summary>
		private static string SchriftverkehrText(Form maske)
		{
			dynamic navigator = Feld(maske, "OkNavigatorDetail");
			navigator.SelectedPage = navigator.Pages["PageDetailKorrespondenz"];
			var feld = (Control)Feld(maske, "RtfDetailKorrespondenz");
			if (!feld.Visible || !feld.IsHandleCreated)
				return null;
			string text = Sichtbar(feld).Text.Trim();
			return text == "" ? null : text;
		}

		/// <summary>Die Seite Stammdaten: die Nummern unter „Offene Rechnungen“, sobald sie dastehen.</summary>
		private static string OffeneRechnungen(Form maske)
		{
			dynamic navigator = Feld(maske, "OkNavigatorDetail");
			navigator.SelectedPage = navigator.Pages["PageDetailStammdatenFremd"];
			var raster = (DataGridView)Feld(maske, "DGVDetailOffenePostenSimple");
			if (!raster.Visible || raster.Rows.Count == 0)
				return null;
			return string.Join("|", Sichtbar(raster).Rows.Cast<DataGridViewRow>().Select(z => z.Cells["VorgangNummer"].Value));
		}

		/// <summary>Die Seite Offene Posten: die Nummern ihrer Liste, sobald sie dastehen.</summary>
		private static string OffenePosten(Form maske)
		{
			dynamic navigator = Feld(maske, "OkNavigatorDetail");
			navigator.SelectedPage = navigator.Pages["PageDetailOffenePosten"];
			var raster = (DataGridView)Feld(maske, "DGVDetailOffenePosten");
			if (!raster.Visible || raster.Rows.Count == 0)
				return null;
			return string.Join("|", Sichtbar(raster).Rows.Cast<DataGridViewRow>().Select(z => z.Cells["VorgangNummer"].Value));
		}

		/// <summary>Die Seite Autos: die Kennzeichen ihrer Liste, sobald sie dastehen.</summary>
		private static string Autos(Form maske)
		{
			dynamic navigator = Feld(maske, "OkNavigatorDetail");
			navigator.SelectedPage = navigator.Pages["PageDetailAutos"];
			var raster = (DataGridView)Feld(maske, "DGVDetailAutos");
			return !raster.Visible || raster.Rows.Count == 0 ? null : string.Join("|", Sichtbar(raster).Rows.Cast<DataGridViewRow>().Select(z => z.Cells["Kennzeichen"].Value));
		}

		/// <summary>Die Seite Artikel des gewählten Lieferanten: die Überschriften ihres Rasters, sobald es gebunden ist.</summary>
		private static string ArtikelDesLieferanten(Form maske)
		{
			dynamic navigator = Feld(maske, "OkNavigatorDetail");
			navigator.SelectedPage = navigator.Pages["PageDetailArtikel"];
			var raster = (DataGridView)Feld(maske, "DGVDetailArtikel1");
			if (!raster.Visible || raster.Columns.Count == 0)
				return null;
			return string.Join("|", Sichtbar(raster).Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.HeaderText));
		}

		/// <summary>Die Seite Aufträge: „Neu“, im Menü „Angebot“ (netto).</summary>
		private static string NeuesAngebot(Form maske)
		{
			Sichtbar((Control)Feld(maske, "BtnNewDetail"));
			((dynamic)Feld(maske, "CmdNewDetail")).PerformExecute();
			var menue = (IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenu)Feld(maske, "ContextMenuDetail");
			menue.Items.OfType<IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItems>().SelectMany(g => g.Items.OfType<IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem>())
				.First(e => e.Text == "Angebot").PerformClick();
			return null;
		}

		/// <summary>Die Detailseite des Arguments („Seite|Eintrag|Überschrift“), ihr Knopf Drucken: klickt im Menü den Eintrag unter der Überschrift.</summary>
		internal static string DetailDrucken(Form maske)
		{
			string[] argument = Programmlauf.Argument.Split('|');
			dynamic navigator = Feld(maske, "OkNavigatorDetail");
			navigator.SelectedPage = navigator.Pages[argument[0]];
			Sichtbar((Control)Feld(maske, "BtnPrintDetail"));
			((dynamic)Feld(maske, "CmdPrintDetail")).PerformExecute();
			var menue = (IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenu)Feld(maske, "ContextMenuDetail");
			bool darunter = false;
			foreach (object eintrag in menue.Items.OfType<IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItems>().SelectMany(g => g.Items.Cast<object>()))
			{
				string text = eintrag.GetType().GetProperty("Text")?.GetValue(eintrag) as string;
				darunter |= text == argument[2];
				if (darunter && eintrag is IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem && text == argument[1])
				{
					// Wie ein Mausklick auf den gezeigten Eintrag: das Menü schließt, der Eintrag läuft.
					((ContextMenuStrip)menue).Items.OfType<ToolStripMenuItem>().First(m => m.Tag == eintrag).PerformClick();
					break;
				}
			}
			return null;
		}

		/// <summary>Die Seite Aufträge: die Nummern ihrer Liste.</summary>
		private static string Auftraege(Form maske) => string.Join("|", Sichtbar((DataGridView)Feld(maske, "DGVDetailVorgaenge")).Rows.Cast<DataGridViewRow>()
			.Where(z => !z.IsNewRow).Select(z => z.Cells["VorgangNummer"].Value));

		/// <summary>Die Seite Kunden des gewählten Vertreters: Überschriften und Firmen ihres Rasters, sobald es Zeilen zeigt.</summary>
		private static string KundenDesVertreters(Form maske)
		{
			dynamic navigator = Feld(maske, "OkNavigatorDetail");
			navigator.SelectedPage = navigator.Pages["PageDetailKundenVonV"];
			var raster = (DataGridView)Feld(maske, "DGVDetailKundenVonV");
			if (!raster.Visible || raster.Rows.Count == 0)
				return null;
			return string.Join("|", Sichtbar(raster).Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.HeaderText))
				+ " " + string.Join(",", raster.Rows.Cast<DataGridViewRow>().Select(z => z.Cells["Firma"].Value));
		}

		/// <summary>Die Seite Aufträge: die Bildschirmmitte der ersten sichtbaren Zelle des Vorgangs mit der Nummer des Arguments („x y“ für xdotool).</summary>
		private static string AuftragAmBildschirm(Form maske)
		{
			var liste = Sichtbar((DataGridView)Feld(maske, "DGVDetailVorgaenge"));
			DataGridViewCell zelle = liste.Rows.Cast<DataGridViewRow>().First(z => Equals(z.Cells["VorgangNummer"].Value, Programmlauf.Argument)).Cells
				.Cast<DataGridViewCell>().First(c => c.Visible);
			Rectangle rechteck = liste.GetCellDisplayRectangle(zelle.ColumnIndex, zelle.RowIndex, true);
			Point mitte = liste.PointToScreen(new Point(rechteck.X + rechteck.Width / 2, rechteck.Y + rechteck.Height / 2));
			return mitte.X + " " + mitte.Y;
		}

		/// <summary>Die Seite Aufträge: ob Neu und Filter der Detailleiste frei sind.</summary>
		private static string AuftraegeKnoepfe(Form maske)
		{
			dynamic navigator = Feld(maske, "OkNavigatorDetail");
			navigator.SelectedPage = navigator.Pages["PageDetailVorgaenge"];
			return ((dynamic)Feld(maske, "CmdNewDetail")).Enabled + "|" + ((dynamic)Feld(maske, "CmdFilterDetail")).Enabled;
		}

		/// <summary>Wählt die erste Zeile der Hauptliste der Verwaltung und führt den Befehl (Argument) aus, wie sein Knopf es tut.</summary>
		private static string Befehl(Form maske)
		{
			var liste = Sichtbar((DataGridView)Feld(maske, "DGVMainPersonenFremd"));
			liste.ClearSelection();
			liste.CurrentCell = liste.Rows[0].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
			liste.Rows[0].Selected = true;
			((dynamic)Feld(maske, Programmlauf.Argument)).PerformExecute();
			return null;
		}

		/// <summary>Die Verwaltung zeigt die Seite der Lieferanten.</summary>
		private static string Lieferanten(Form maske)
		{
			dynamic navigator = Feld(maske, "OkNavigatorContent");
			navigator.SelectedPage = navigator.Pages["Lieferant"];
			return null;
		}

		/// <summary>Der Eintrag („Kunde (neu)“ …) aus dem Menü, Firma|Ort|Telefon1|E-Mail eingegeben: die gezeigte Nummer und was die Maske zeigt.</summary>
		private string[] PersonEingeben(string eintrag, string eingabe)
		{
			programm.Lauf.MenueeintragOeffnen(eintrag);
			return Eingegeben(eingabe);
		}

		/// <summary>In der offenen PersonDiskret eingegeben, sobald sie ihre Nummer zeigt: die Nummer und was die Maske zeigt.</summary>
		private string[] Eingegeben(string eingabe)
		{
			string[] gezeigt = null;
			for (int i = 0; i < 100 && string.IsNullOrEmpty(gezeigt?[0]); i++, Thread.Sleep(200))
				gezeigt = new[] { programm.Lauf.ImFenster("PersonDiskret", Eingeben, argument: eingabe), programm.Lauf.ImFenster("PersonDiskret", Gezeigt) };
			return gezeigt;
		}

		/// <summary>Mit OK gespeichert und geschlossen, ohne Meldung.</summary>
		private void Speichern(string fenster)
		{
			programm.Lauf.ImFenster(fenster, Ok, nurAnstossen: true);
			List<string> meldungen = programm.Geschlossen(fenster);
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));
		}

		/// <summary>Im Druckdialog, sobald bedienbar: die Ausgabe „PDF“ und „OK“; gibt das Formular.</summary>
		private static string DruckdialogPdf(Form dialog)
		{
			if (dialog.Visible && ((Button)Feld(dialog, "BtnOK")).CanSelect)
				Sichtbar((ComboBox)Feld(dialog, "CbxZiel")).SelectedItem = "PDF";
			return PrintManager.DruckMenueTests.DruckdialogOk(dialog);
		}

		/// <summary>In der Maske „Drucken“, wie ein Klick auf den Knopf.</summary>
		private static string DruckenKlicken(Form maske)
		{
			Sichtbar((Control)Feld(maske, "OkButtonPrint"));
			((dynamic)Feld(maske, "CmdPrint")).PerformExecute();
			return null;
		}

		/// <summary>In den eigenen Daten: Seite „Logo und Konten“, dort „Testdruck“ wie ein Klick.</summary>
		private static string TestdruckKlicken(Form maske)
		{
			((dynamic)Feld(maske, "OkNavigatorContent")).SelectedPage = (dynamic)Feld(maske, "PageLogoKonten");
			Application.DoEvents();
			Sichtbar((Button)Feld(maske, "BtnTestdruck")).PerformClick();
			return null;
		}

		/// <summary>In der Maske (fenster) gedruckt (drucken klickt), im Druckdialog „PDF“ und „OK“, im Dateidialog ein Dateiname. Gibt das
		/// Formular des Druckdialogs, sobald die Datei den Text enthält, sonst „keine Datei“ mit den Meldungen.</summary>
		private string MaskeAlsPdf(string fenster, Func<Form, string> drucken, string text)
		{
			string datei = Path.Combine(programm.Lauf.Ordner, fenster + ".pdf");
			File.Delete(datei);
			programm.Lauf.ImFenster(fenster, drucken, nurAnstossen: true);
			string formular = null;
			var meldungen = new List<string>();
			for (DateTime bis = DateTime.Now.AddSeconds(60); !(File.Exists(datei) && File.ReadAllText(datei).Contains(text)) && DateTime.Now < bis; Thread.Sleep(300))
			{
				try { formular = programm.Lauf.ImFenster("PrintSetupDialog", DruckdialogPdf, TimeSpan.Zero) ?? formular; } catch (TimeoutException) { }
				try { programm.Lauf.ImFenster("DialogForm", PrintManager.DruckMenueTests.Speichern, TimeSpan.Zero, argument: datei); } catch (TimeoutException) { }
				try { meldungen.Add(programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen, TimeSpan.Zero)); } catch (TimeoutException) { }
			}
			return File.Exists(datei) ? formular : "keine Datei. Meldungen: " + string.Join(" | ", meldungen);
		}

		/// <summary>Sucht in der offenen Verwaltung und gibt die Firmen der Hauptliste, sobald sie nur noch Treffer (oder die erwarteten) zeigt, sonst nach 20 s.</summary>
		private string Gesucht(string text, string erwartet = null)
		{
			for (int i = 0; i < 100 && programm.Lauf.ImFenster("PersonVerwaltung", Suchen, argument: text) == null; i++)
				Thread.Sleep(200);
			string liste = null;
			for (int i = 0; i < 100 && (erwartet != null ? liste != erwartet : liste == null || liste == "" || liste.Split(',').Any(f => !f.StartsWith(text))); i++, Thread.Sleep(200))
				liste = programm.Lauf.ImFenster("PersonVerwaltung", Liste);
			return liste;
		}

		/// <summary>Wählt in der Vorwahl über der Liste den Eintrag; gibt die Firmen der Liste, sobald sie die erwarteten zeigt (sonst die letzten).</summary>
		private string Vorgewaehlt(string eintrag, string erwartet)
		{
			programm.Lauf.ImFenster("PersonVerwaltung", Vorwahl, argument: eintrag);
			string liste = null;
			for (int i = 0; i < 100 && liste != erwartet; i++, Thread.Sleep(200))
				liste = programm.Lauf.ImFenster("PersonVerwaltung", Liste);
			return liste;
		}

		/// <summary>Die Vorwahl über der Liste: der Eintrag des Arguments, wie ihre Auswahl ihn wählt.</summary>
		private static string Vorwahl(Form maske)
		{
			var vorwahl = Sichtbar(((IxvoTia.Wo5.GUITools.OKPreselectBar)Feld(maske, "OkPreselectBarMaster")).OkComboBoxPreselect);
			vorwahl.SelectedIndex = vorwahl.FindStringExact(Programmlauf.Argument);
			return null;
		}

		/// <summary>In der Verwaltung: sucht das Argument, sobald die Suche ihre Sitzung im Hintergrund angelegt hat (sonst null).</summary>
		private static string Suchen(Form maske)
		{
			object suche = Feld(maske, "OkSearchBarMaster");
			if (Feld(suche, "_ActualSession") == null)
				return null;
			Sichtbar((Control)Feld(suche, "TextBoxSearch")).Text = Programmlauf.Argument;
			return "gesucht";
		}

		/// <summary>Die Firmen der Liste der eigenen Daten.</summary>
		private static string EigeneListe(Form maske) => string.Join(",", ((DataGridView)Feld(maske, "DGVMainPersonenEigen")).Rows.Cast<DataGridViewRow>()
			.Where(r => !r.IsNewRow).Select(r => ((DataRowView)r.DataBoundItem)["Firma"]));

		/// <summary>Die Kundenliste nach „Anrede in Korrespondenz“ sortiert, wie zwei Klicks auf den Spaltenkopf: die Richtung nach jedem Klick,
		/// die Sortierung der Liste und die ihrer BindingSource.</summary>
		private static string NachAnredeSortiert(Form maske)
		{
			DataGridView raster = Sichtbar((DataGridView)Feld(maske, "DGVMainPersonenFremd"));
			DataGridViewColumn spalte = raster.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == "Anrede in Korrespondenz");
			raster.Sort(spalte, System.ComponentModel.ListSortDirection.Ascending);
			string erster = spalte.HeaderCell.SortGlyphDirection.ToString();
			raster.Sort(spalte, System.ComponentModel.ListSortDirection.Descending);
			BindingSource quelle = (BindingSource)raster.DataSource;
			return erster + "|" + spalte.HeaderCell.SortGlyphDirection + " " + ((DataView)quelle.List).Sort + "|" + quelle.Sort;
		}

		/// <summary>Die Zelle „Titel“ der ersten Zeile der Kundenliste (leer), im Kontextmenü „Zelleninhalt kopieren“ gewählt; gibt ihren Text.</summary>
		private static string LeereZelleKopiert(Form maske)
		{
			var raster = Sichtbar((IxvoTia.Wo5.GUITools.OKGrid)Feld(maske, "DGVMainPersonenFremd"));
			raster.CurrentCell = raster[raster.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == "Titel").Index, 0];
			var menue = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItems();
			typeof(IxvoTia.Wo5.GUITools.OKGrid).GetMethod("ContextMenu_CreateMultiSelect", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(raster, new object[] { menue });
			menue.Items.OfType<IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem>().Single(e => e.Text == "Zelleninhalt kopieren").PerformClick();
			return Convert.ToString(raster.CurrentCell.Value);
		}

		/// <summary>Die Firmen der Hauptliste der Verwaltung.</summary>
		private static string Liste(Form maske) => string.Join(",", ((DataGridView)Feld(maske, "DGVMainPersonenFremd")).Rows.Cast<DataGridViewRow>()
			.Where(r => !r.IsNewRow).Select(r => ((DataRowView)r.DataBoundItem)["_v_f_Firma"]));

		/// <summary>Die Seite so gerollt, wie ein Benutzer ihre Bildlaufleiste zieht: das Steuerelement in ihrer Mitte.</summary>
		private static Control Gerollt(ScrollableControl seite, Control feld)
		{
			int y = seite.PointToClient(feld.PointToScreen(new System.Drawing.Point(0, feld.Height / 2))).Y - seite.AutoScrollPosition.Y;
			seite.AutoScrollPosition = new System.Drawing.Point(0, Math.Max(0, y - seite.ClientSize.Height / 2));
			Application.DoEvents();
			return feld;
		}

		/// <summary>Die erste Fußzeile der eigenen Daten (unten auf der Seite Allgemein, dorthin gerollt wie vom Benutzer): mit
		/// Argument eingegeben; gibt, was sie zeigt.</summary>
		private static string Fusszeile1(Form maske)
		{
			if (Programmlauf.Argument != null)
			{
				Sichtbar(Gerollt((ScrollableControl)Feld(maske, "PageAllgemein"), (Control)Feld(maske, "Fusszeile1"))).Text = Programmlauf.Argument;
			}
			return ((Control)Feld(maske, "Fusszeile1")).Text;
		}

		/// <summary>E-Mail-Zugang (SMTP-Server|Port|Benutzer|Kennwort|Absender, auf seiner Seite) und „Logo drucken“ der eigenen Daten: mit
		/// Argument eingegeben (Logo angehakt); gibt, was die Maske zeigt.</summary>
		private static string EMailZugang(Form maske)
		{
			string[] felder = { "SmtpServer", "SmtpPort", "SmtpUser", "SmtpPassword", "EMail1" };
			((dynamic)Feld(maske, "OkNavigatorContent")).SelectedPage = (dynamic)Feld(maske, "PageEMailSettings");
			if (Programmlauf.Argument != null)
			{
				string[] werte = Programmlauf.Argument.Split('|');
				// EMail1 zeigt nur an (die E-Mail der Seite Allgemein).
				for (int i = 0; i < felder.Length - 1; i++)
					Sichtbar((Control)Feld(maske, felder[i])).Text = werte[i];
				((CheckBox)Feld(maske, "ChBxLogo")).Checked = true;
			}
			return string.Join("|", felder.Select(f => ((Control)Feld(maske, f)).Text)) + "|" + ((CheckBox)Feld(maske, "ChBxLogo")).Checked;
		}

		/// <summary>Preisgruppe|Bewertung (Argument) in ihren Auswahlen gewählt, wie ein Benutzer sie aufklappt und wählt; gibt, was sie zeigen.</summary>
		private static string Auswahlen(Form maske)
		{
			var auswahl = new[] { (ComboBox)Feld(maske, "Preisgruppe"), (ComboBox)Feld(maske, "Bewertung") };
			for (int i = 0; Programmlauf.Argument != null && i < auswahl.Length; i++)
				Sichtbar(auswahl[i]).SelectedIndex = auswahl[i].FindStringExact(Programmlauf.Argument.Split('|')[i]);
			return string.Join("|", auswahl.Select(a => a.Text));
		}

		/// <summary>Die Leitweg-ID auf der Seite Zusätze: mit Argument eingegeben; gibt, was ihr Feld zeigt (vorher war es an nichts gebunden,
		/// die Eingabe ging beim Speichern verloren).</summary>
		private static string Leitweg(Form maske)
		{
			((dynamic)Feld(maske, "OkNavigatorContent")).SelectedPage = (dynamic)Feld(maske, "PageZusaetze");
			Application.DoEvents();
			if (Programmlauf.Argument != null)
				Sichtbar((Control)Feld(maske, "LeitwegID")).Text = Programmlauf.Argument;
			return ((Control)Feld(maske, "LeitwegID")).Text;
		}

		/// <summary>
		/// Der Vertreter der offenen PersonDiskret, wie ein Benutzer ihn wählt: auf der Seite „Konto und Vertreter“ der Anfang seiner Firma
		/// ins Suchfeld (Suche in Feld „Firma,PLZ“), im Auswahlfenster seine Zeile und OK; gibt die Kurzadresse, die die Maske dann zeigt.
		/// </summary>
		private string VertreterGewaehlt(string firma)
		{
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
				db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "Firma", "NachName", "Geloescht" }, new object[] { 5, firma, "Wolf", false }, true, false);
			programm.Lauf.ImFenster("PersonDiskret", m =>
			{
				((dynamic)Feld(m, "OkNavigatorContent")).SelectedPage = (dynamic)Feld(m, "PageKontoUndVertreter");
				Application.DoEvents();
				Sichtbar((Control)Feld(Feld(m, "Vertreter"), "Suchfeld")).Text = Programmlauf.Argument;
				return null;
			}, nurAnstossen: true, argument: firma.Substring(0, 8));
			string gelistet = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); gelistet == null && DateTime.Now < bis; Thread.Sleep(200))
				gelistet = programm.Lauf.ImFenster("SearchWindow", Korrespondenz.KorrespondenzMenueTests.EmpfaengerWaehlen, argument: firma);
			Assert.Equal(firma, gelistet);
			programm.Geschlossen("SearchWindow");
			string gezeigt = null;
			for (int i = 0; i < 50 && string.IsNullOrEmpty(gezeigt); i++, Thread.Sleep(200))
				gezeigt = programm.Lauf.ImFenster("PersonDiskret", Vertreter);
			return gezeigt;
		}

		/// <summary>Die Kurzadresse des Vertreters auf der Seite „Konto und Vertreter“.</summary>
		private static string Vertreter(Form maske)
		{
			((dynamic)Feld(maske, "OkNavigatorContent")).SelectedPage = (dynamic)Feld(maske, "PageKontoUndVertreter");
			object vertreter = Feld(maske, "Vertreter");
			return (string)vertreter.GetType().GetProperty("InfoAnschrift").GetValue(vertreter);
		}

		/// <summary>Die Lieferanschrift auf der Seite Lieferadresse: mit Argument über den Knopf „Daten aus Rechnungsanschrift“ übernommen;
		/// gibt Firma|Ort, wie sie sie zeigt (vorher waren ihre Felder an nichts gebunden, die Eingabe ging beim Speichern verloren).</summary>
		private static string Lieferanschrift(Form maske)
		{
			((dynamic)Feld(maske, "OkNavigatorContent")).SelectedPage = (dynamic)Feld(maske, "PageLieferadresse");
			Application.DoEvents();
			if (Programmlauf.Argument != null)
				Sichtbar((Button)Feld(maske, "DatenAusRechnungsanschrift")).PerformClick();
			object liefer = Feld(maske, "Lieferanschrift");
			return liefer.GetType().GetProperty("LieferFirma").GetValue(liefer) + "|" + liefer.GetType().GetProperty("LieferOrt").GetValue(liefer);
		}

		/// <summary>Die E-Mail-Adresse (Argument) berichtigt; gibt, was die Maske dann zeigt.</summary>
		private static string KorrigiertGezeigt(Form maske)
		{
			Sichtbar((Control)Feld(maske, "EMail")).Text = Programmlauf.Argument;
			return Gezeigt(maske);
		}

		/// <summary>Auf der Seite der Konten „Neu“ geklickt, sobald der Knopf wählbar ist (öffnet den Kontodialog modal; sonst null).</summary>
		private static string KontoNeu(Form maske)
		{
			((dynamic)Feld(maske, "OkNavigatorContent")).SelectedPage = (dynamic)Feld(maske, "PageLogoKonten");
			var neu = (Button)Feld(maske, "BtnKontoNew");
			if (!neu.CanSelect)
				return null;
			Sichtbar(Gerollt((ScrollableControl)Feld(maske, "PageLogoKonten"), neu));
			maske.BeginInvoke(new Action(neu.PerformClick));
			return "neu";
		}

		/// <summary>Im Kontodialog Beschreibung|Inhaber|IBAN|BIC eingegeben und mit OK übernommen, sobald OK wählbar ist (sonst null).</summary>
		private static string KontoEingeben(Form dialog)
		{
			var ok = (Button)Feld(dialog, "okButton");
			if (!dialog.Visible || !ok.CanSelect)
				return null;
			string[] werte = Programmlauf.Argument.Split('|'), felder = { "Beschreibung", "Inhaber", "IBAN", "BIC" };
			for (int i = 0; i < felder.Length; i++)
				dialog.GetType().GetProperty(felder[i]).SetValue(dialog, werte[i]);
			Sichtbar(ok).PerformClick();
			return "ok";
		}

		/// <summary>Das gewählte Konto als „Standardkonto“ gehakt, wie ein Benutzer klickt (das erste Konto ist es schon: gehakt und gesperrt).</summary>
		private static string AlsStandard(Form maske)
		{
			var standard = (CheckBox)Feld(maske, "ChIsStandard");
			if (standard.Enabled)
				typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Sichtbar(Gerollt((ScrollableControl)Feld(maske, "PageLogoKonten"), standard)), new object[] { EventArgs.Empty });
			return ((DataRowView)((ListBox)Feld(maske, "Konten")).SelectedItem)["Bezeichnung"] + " " + standard.Checked;
		}

		/// <summary>Die Konten der eigenen Daten, wie ihre Liste sie zeigt (Bezeichnung IBAN).</summary>
		private static string Konten(Form maske) => string.Join("|", ((ListBox)Feld(maske, "Konten")).Items.Cast<DataRowView>().Select(r => r["Bezeichnung"] + " " + r["IBAN"]));

		/// <summary>„Aktuelle Eigene Daten“: eine falsche E-Mail-Adresse zeigt den Hinweis der Maske; Ort, Telefon, E-Mail, Fußzeile, USt-IdNr., E-Mail-Zugang,
		/// ein Druckschalter und ein neues Konto der eigenen Firma geändert und gespeichert; neu geöffnet zeigt die Maske sie.</summary>
		[Fact]
		public void Eigene_Daten_aus_dem_Menue_gespeichert_und_wieder_gezeigt()
		{
			programm.Lauf.MenueeintragOeffnen("Aktuelle Eigene Daten");
			// Am Bildschirm Tab in der USt-IdNr. (dem letzten Feld der Anschrift): weiter zu Telefon 1 (vorher auf „Schließen“).
			Assert.Equal("Telefon1", NachTab("PersonEigen", "UStIdNr"));
			programm.Lauf.ImFenster("PersonEigen", Eingeben, argument: "|Neustadt|0511 2|info.muster.de");
			Assert.EndsWith("|Bitte prüfen Sie die EMailadresse, da diese sehr wahrscheinlich noch nicht korrekt ist!", programm.Lauf.ImFenster("PersonEigen", Gezeigt));
			programm.Lauf.ImFenster("PersonEigen", Eingeben, argument: "|Neustadt|0511 2|info@muster.de");
			programm.Lauf.ImFenster("PersonEigen", Fusszeile1, argument: "Sitz Neustadt");
			programm.Lauf.ImFenster("PersonEigen", m => { Sichtbar(Gerollt((ScrollableControl)Feld(m, "PageAllgemein"), (Control)Feld(m, "UStIdNr"))).Text = "DE123456789"; return null; });
			programm.Lauf.ImFenster("PersonEigen", EMailZugang, argument: "smtp.muster.de|587|info|geheim|info@muster.de");
			for (int i = 0; i < 50 && programm.Lauf.ImFenster("PersonEigen", KontoNeu) == null; i++)
				Thread.Sleep(200);
			for (int i = 0; i < 50 && programm.Lauf.ImFenster("PersonEigenKontoIntern", KontoEingeben, argument: "Geschäftskonto Neustadt|Muster GmbH|DE02120300000000202051|BYLADEM1001") == null; i++)
				Thread.Sleep(200);
			programm.Geschlossen("PersonEigenKontoIntern");
			Assert.Contains("Geschäftskonto Neustadt DE02120300000000202051", programm.Lauf.ImFenster("PersonEigen", Konten).Split('|'));
			Assert.Equal("Geschäftskonto Neustadt True", programm.Lauf.ImFenster("PersonEigen", AlsStandard));
			Speichern("PersonEigen");
			programm.Lauf.MenueeintragOeffnen("Aktuelle Eigene Daten");
			string gezeigt = null;
			for (int i = 0; i < 50 && gezeigt?.StartsWith("Muster GmbH|Neustadt|") != true; i++, Thread.Sleep(200))
				gezeigt = programm.Lauf.ImFenster("PersonEigen", Gezeigt);
			Assert.Equal("Muster GmbH|Neustadt|0511 2|", gezeigt);
			Assert.Equal("Sitz Neustadt", programm.Lauf.ImFenster("PersonEigen", Fusszeile1));
			// Die USt-IdNr. (vorher an nichts gebunden: getippt, gespeichert und neu geöffnet leer).
			Assert.Equal("DE123456789", programm.Lauf.ImFenster("PersonEigen", m => ((Control)Feld(m, "UStIdNr")).Text));
			Assert.Equal("smtp.muster.de 587 info info@muster.de True", string.Join("|", Db.Tabelle(programm.Lauf.MandantDb, "SELECT m.[SmtpServer],m.[SmtpPort],m.[SmtpUser],m.[SenderEmail],z.[Print_AbsenderHeaderLogo] "
				+ "FROM [TEMailSettings] m JOIN [TPersonEigenZusaetze] z ON z.[PersonID]=m.[PersonID] JOIN [TPerson] p ON p.[PersonID]=m.[PersonID] WHERE p.[Firma]='Muster GmbH'").Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray))));
			Assert.Equal("smtp.muster.de|587|info|geheim|info@muster.de|True", programm.Lauf.ImFenster("PersonEigen", EMailZugang));
			Assert.Contains("Geschäftskonto Neustadt DE02120300000000202051", programm.Lauf.ImFenster("PersonEigen", Konten).Split('|'));
			// „Testdruck“ (Seite Logo und Konten) als PDF: Formular „Standard“ (vorher kein Formular, „Angeforderter Bericht existiert nicht…“).
			Assert.Equal("Standard", MaskeAlsPdf("PersonEigen", TestdruckKlicken, "Muster GmbH"));
			Assert.Equal("Muster GmbH 70", string.Join("|", Db.Tabelle(programm.Lauf.MandantDb, "SELECT p.[Firma],kz.[ScheckEinreicherSchlüsselNr] FROM [TZahlungsverkehrKonto] k "
				+ "JOIN [TPerson] p ON p.[PersonID]=k.[PersonID] JOIN [TZahlungsverkehrKontoZusaetze] kz ON kz.[ZahlungsverkehrKontoID]=k.[ZahlungsverkehrKontoID] WHERE k.[Bezeichnung]='Geschäftskonto Neustadt'").Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray))));
			// Das Standardkonto der Zusätze (Vorbelegung der Zahlungsmasken).
			Assert.Equal("Geschäftskonto Neustadt", string.Join("|", Db.Tabelle(programm.Lauf.MandantDb, "SELECT k.[Bezeichnung] FROM [TPersonEigenZusaetze] z "
				+ "JOIN [TZahlungsverkehrKonto] k ON k.[ZahlungsverkehrKontoID]=z.[ZahlungsverkehrKontoID] JOIN [TPerson] p ON p.[PersonID]=z.[PersonID] WHERE p.[Firma]='Muster GmbH'").Rows.Cast<DataRow>().Select(r => r[0])));
			programm.Lauf.ImFenster("PersonEigen", Schliessen, nurAnstossen: true);
			programm.Geschlossen("PersonEigen");
		}
	}
}
