using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.Tests.Framework;
using static IxvoTia.Tests.Framework.ImPlugin;
using Xunit;

namespace IxvoTia.Tests.Buchhaltung
{
	/// <summary>
	/// Die Inventurliste (022) aus dem Hauptmenü im laufenden Programm hinter der Lizenz: Artikel einlesen, gezählte Mengen im
	/// Grid eintragen, sperren und mit OK speichern; den Bestand der Artikel (TArtikelBestand) lässt die Liste, wie der Code es tut.
	/// </summary>
	[Collection("Programm")]
	public class InventurTests : IDisposable
	{
		private readonly HinterDerLizenz programm;
		public InventurTests(HinterDerLizenz programm) { this.programm = programm; }

		public void Dispose() => programm.Aufraeumen("MessageBoxForm", "InventurlisteDiskret", "InventurlistenVerwaltung");

		/// <summary>Die Maske ist sichtbar und ihr Grid gebunden: die Zahl seiner Zeilen (die neue Liste hat die leere Vorlagezeile).</summary>
		private static string Geladen(Form maske)
		{
			var grid = (DataGridView)Feld(maske, "DGVArtikel");
			return maske.Visible && grid.DataSource != null ? grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow).ToString() : null;
		}

		private static string Waehlbar(Form maske) => ((Control)Feld(maske, Programmlauf.Argument)).CanSelect ? "ok" : null;

		private static string Klicken(Form maske)
		{
			object knopf = Sichtbar((Control)Feld(maske, Programmlauf.Argument));
			knopf.GetType().GetMethod("PerformClick", Type.EmptyTypes).Invoke(knopf, null);
			return null;
		}

		/// <summary>Klickt in der Maske die Schaltfläche, sobald sie wählbar ist (ohne auf ein Fenster zu warten, das sie öffnet).</summary>
		private void Klicke(string knopf)
		{
			Assert.Equal("ok", programm.Warten("InventurlisteDiskret", Waehlbar, knopf));
			programm.Lauf.ImFenster("InventurlisteDiskret", Klicken, nurAnstossen: true, argument: knopf);
		}

		/// <summary>Ein Meldungsfenster, sobald es sichtbar und bedienbar ist: sein Text, beantwortet mit Ja.</summary>
		private static string Ja(Form meldung) => meldung.Visible && meldung.Controls.OfType<Button>().Any(b => b.CanSelect) ? Bestaetigen(meldung) : null;

		/// <summary>
		/// Beschreibung eintippen, „Artikel einlesen“, in der Zeile des Artikels (Argument) „Bestand in Lager“ auf 10 setzen, wie
		/// im Grid getippt. Gibt Bestand berechnet|Bestand in Lager|Gesamt Netto errechnet|Gesamt Netto in Lager der Zeile.
		/// </summary>
		private static string Zaehlen(Form maske)
		{
			var knopf = (Control)Feld(maske, "ArtikelEinlesen");
			if (!knopf.CanSelect)
				return null;
			Sichtbar((Control)Feld(maske, "Beschreibung")).Text = "Inventur " + Programmlauf.Argument;
			Sichtbar(knopf).GetType().GetMethod("PerformClick", Type.EmptyTypes).Invoke(knopf, null);
			var grid = Sichtbar((DataGridView)Feld(maske, "DGVArtikel"));
			DataGridViewRow zeile = grid.Rows.Cast<DataGridViewRow>().First(r => r.DataBoundItem is DataRowView v && Equals(v["_vew_Artikelnummer"], Programmlauf.Argument));
			grid.CurrentCell = zeile.Cells[grid.Columns["_vew_Bestand in Lager"].Index];
			grid.BeginEdit(true);
			grid.EditingControl.Text = "10";
			grid.EndEdit();
			// Die Zeile verlassen: erst dann rechnen die Ausdrucksspalten mit der Eingabe.
			((BindingSource)grid.DataSource).EndEdit();
			var werte = (DataRowView)zeile.DataBoundItem;
			return string.Join("|", new[] { "_v_Bestand berechnet", "_vew_Bestand in Lager", "_vcy_Gesamt Netto errechnet", "_vcy_Gesamt Netto in Lager" }
				.Select(s => Convert.ToDecimal(werte[s]).ToString("0.00", CultureInfo.InvariantCulture)));
		}

		/// <summary>Klickt „Artikel mit Anzahl &lt;= 0 entfernen“; gibt die Zahl der Zeilen des Artikels ohne Bestand (Argument + „-0“)|des Artikels (Argument).</summary>
		private static string NullEntfernen(Form maske)
		{
			var knopf = Sichtbar((Control)Feld(maske, "ArtikelKleinerGleichNullEntfernen"));
			knopf.GetType().GetMethod("PerformClick", Type.EmptyTypes).Invoke(knopf, null);
			var zeilen = ((DataGridView)Feld(maske, "DGVArtikel")).Rows.Cast<DataGridViewRow>().Select(r => (r.DataBoundItem as DataRowView)?["_vew_Artikelnummer"]).ToList();
			return zeilen.Count(n => Equals(n, Programmlauf.Argument + "-0")) + "|" + zeilen.Count(n => Equals(n, Programmlauf.Argument));
		}

		/// <summary>In der Verwaltung: wählt die Liste „Inventur &lt;Argument&gt;“ und gibt ihr Sperrdatum; null, solange sie fehlt.</summary>
		private static string Sperrdatum(Form verwaltung)
		{
			var grid = (DataGridView)Feld(verwaltung, "DGVMainInventurliste");
			DataGridViewRow zeile = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.DataBoundItem is DataRowView v && Equals(v["_v_fs_Beschreibung"], "Inventur " + Programmlauf.Argument));
			if (zeile == null)
				return null;
			Sichtbar(grid).CurrentCell = zeile.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
			return Convert.ToDateTime(((DataRowView)zeile.DataBoundItem)["_vdt_f_Sperrdatum"]).ToString("yyyy-MM-dd");
		}

		/// <summary>„Bearbeiten“ der Verwaltung (öffnet die Maske modal).</summary>
		private static string Bearbeiten(Form verwaltung)
		{
			Sichtbar((Control)Feld(verwaltung, "OkButtonEdit"));
			((dynamic)Feld(verwaltung, "CmdEdit")).PerformExecute();
			return null;
		}

		/// <summary>Die geöffnete Maske, sobald sichtbar: gesperrt|Grid schreibgeschützt|„Sperren“ sichtbar.</summary>
		private static string Gesperrt(Form maske) => maske.Visible ? string.Join("|", maske.GetType().GetProperty("IsLocked").GetValue(maske),
			((DataGridView)Feld(maske, "DGVArtikel")).ReadOnly, ((Control)Feld(maske, "BtnInventurlisteSperren")).Visible) : null;

		/// <summary>
		/// Ein Artikel mit 12 Stück im Lager und 2,50 Netto-EK; „Inventurliste (neu)“: Artikel einlesen übernimmt den Bestand als
		/// berechneten und als Bestand in Lager, gezählt werden 10 (Werte 30,00 und 25,00). „Artikel mit Anzahl &lt;= 0 entfernen“ nimmt
		/// einen zweiten Artikel ohne Bestand aus der Liste (der Klick brach mit „Specified cast is not valid“ ab). „Sperren“ (Frage mit Ja) setzt das
		/// Sperrdatum, OK speichert die Liste: Eintrag mit 12 berechnet und 10 gezählt, Sperrdatum heute, die Historie der eigenen
		/// Firma. Der Bestand des Artikels bleibt 12 (die Inventurliste schreibt keinen Bestand); die Verwaltung zeigt die Liste gesperrt
		/// und öffnet sie nur noch schreibgeschützt.
		/// </summary>
		[Fact]
		public void Inventurliste_anlegen_zaehlen_sperren()
		{
			string nummer = "INV-" + DateTime.Now.Ticks % 1000000;
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				int artikel = db.InsertData("TArtikel", new[] { "ArtikelTyp_FixedChoiceID", "Nummer", "Bezeichnung" }, new object[] { 1, nummer, "Schrauben M4" }, true, false);
				db.InsertData("TArtikelBestand", new[] { "ArtikelID", "BestandFrei" }, new object[] { artikel, 12.0 }, true, false);
				db.InsertData("TArtikelEinkauf", new[] { "ArtikelID", "Netto" }, new object[] { artikel, 2.5m }, true, false);
				int leer = db.InsertData("TArtikel", new[] { "ArtikelTyp_FixedChoiceID", "Nummer", "Bezeichnung" }, new object[] { 1, nummer + "-0", "Muttern M4" }, true, false);
				db.InsertData("TArtikelBestand", new[] { "ArtikelID", "BestandFrei" }, new object[] { leer, 0.0 }, true, false);
			}
			// Das Hauptmenü speichert nach der ersten Anmeldung die Plug-ins (TPlugin) und hält bis dahin die Schreibsperre.
			for (DateTime bis = DateTime.Now.AddMinutes(1); DateTime.Now < bis && Convert.ToInt32(Db.Tabelle(programm.Lauf.MandantDb, "SELECT COUNT(*) FROM [TPlugin]").Rows[0][0]) == 0; )
				Thread.Sleep(200);
			programm.Lauf.MenueeintragOeffnen("Inventurliste (neu)");
			Assert.Equal("1", programm.Warten("InventurlisteDiskret", Geladen));
			Assert.Equal("12.00|10.00|30.00|25.00", programm.Warten("InventurlisteDiskret", Zaehlen, nummer));
			// „Artikel mit Anzahl <= 0 entfernen“: der Artikel ohne Bestand geht aus der Liste, der gezählte bleibt.
			Assert.Equal("0|1", programm.Warten("InventurlisteDiskret", NullEntfernen, nummer));
			// „Drucken“ ▸ „als PDF abspeichern“: Formular „Standard“, die Datei hält Beschreibung und Eintrag (vorher „Angeforderter Bericht
			// existiert nicht…“, keine Datei).
			string pdf = System.IO.Path.Combine(programm.Lauf.Ordner, "Inventurliste.pdf");
			Assert.Equal("Standard", PrintManager.DruckMenueTests.ListeAlsPdf(programm, "InventurlisteDiskret", "OkButtonPrintSplit_GotFocus", pdf, "als PDF abspeichern"));
			string gedruckt = System.IO.File.ReadAllText(pdf);
			Assert.Contains("Inventur " + nummer, gedruckt);
			Assert.Contains("Schrauben M4", gedruckt);

			Klicke("BtnInventurlisteSperren");
			Assert.StartsWith("Sind Sie sicher, daß Sie die Inventurliste sperren wollen?", programm.Warten("MessageBoxForm", Ja));
			// Nach dem Ja zeigt die Maske das Sperrdatum (IsLocked); OK speichert die Sperre.
			Assert.Equal("True", programm.Warten("InventurlisteDiskret", f => (bool)f.GetType().GetProperty("IsLocked").GetValue(f) ? "True" : null));
			Klicke("OkButtonOK");
			Assert.Empty(programm.Geschlossen("InventurlisteDiskret"));

			DataRow liste = Db.Tabelle(programm.Lauf.MandantDb, $"SELECT i.[InventurID], i.[InventurTyp_FixedChoiceID], i.[DatumSperrung], i.[PersonEigenHistorieID], i.[BetragNettoEKGesamt], "
				+ $"(SELECT SUM(d.[BestandLagerVerified] * d.[PreisEKNetto]) FROM [TInventurDetail] d WHERE d.[InventurID] = i.[InventurID]) AS [Summe] FROM [TInventur] i WHERE i.[Bezeichnung] = 'Inventur {nummer}'").Rows.Cast<DataRow>().Single();
			Assert.Equal(1, Convert.ToInt32(liste["InventurTyp_FixedChoiceID"]));
			Assert.Equal(DateTime.Today, Convert.ToDateTime(liste["DatumSperrung"]).Date);
			Assert.IsType<int>(liste["PersonEigenHistorieID"]);
			Assert.Equal(Convert.ToDecimal(liste["Summe"]), Convert.ToDecimal(liste["BetragNettoEKGesamt"]));
			DataRow eintrag = Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [BestandLagerCalculated], [BestandLagerVerified], [PreisEKNetto] FROM [TInventurDetail] WHERE [InventurID] = {liste["InventurID"]} AND [Nummer] = '{nummer}'").Rows.Cast<DataRow>().Single();
			Assert.Equal(new[] { 12m, 10m, 2.5m }, eintrag.ItemArray.Select(Convert.ToDecimal));
			Assert.Equal(12.0, Convert.ToDouble(Db.Tabelle(programm.Lauf.MandantDb, $"SELECT b.[BestandFrei] FROM [TArtikelBestand] b JOIN [TArtikel] a ON a.[ArtikelID] = b.[ArtikelID] WHERE a.[Nummer] = '{nummer}'").Rows[0][0]));

			programm.Lauf.MenueeintragOeffnen("Inventurlisten (verwalten)");
			Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), programm.Warten("InventurlistenVerwaltung", Sperrdatum, nummer));
			// „Bearbeiten“ öffnet die gesperrte Liste schreibgeschützt, ohne „Sperren“.
			programm.Lauf.ImFenster("InventurlistenVerwaltung", Bearbeiten, nurAnstossen: true);
			Assert.Equal("True|True|False", programm.Warten("InventurlisteDiskret", Gesperrt));
			Klicke("OkButtonCancel");
			Assert.Empty(programm.Geschlossen("InventurlisteDiskret"));
			programm.Lauf.ImFenster("InventurlistenVerwaltung", Schliessen, nurAnstossen: true);
			Assert.Empty(programm.Geschlossen("InventurlistenVerwaltung"));
		}

		/// <summary>Die geöffnete Maske, sobald ihr Grid gebunden ist: wie Gesperrt, dazu „Löschen“ frei.</summary>
		private static string Bearbeitbar(Form maske) => Geladen(maske) != null ? Gesperrt(maske) + "|" + (bool)((dynamic)Feld(maske, "CmdDelete")).Enabled : null;

		/// <summary>
		/// Ein Benutzer mit allen Rechten im Bereich der Buchhaltung (Bürosoftware, wie der Menüeintrag „Inventurliste (neu)“ ihn
		/// verlangt), aber ohne Administration, meldet sich an: die neue Inventurliste ist ungesperrt, ihr Grid beschreibbar, „Sperren“
		/// sichtbar und „Löschen“ frei (vorher galt das Recht „Erstellen“ im Bereich Administration: das Grid war schreibgeschützt und
		/// „Löschen“ gesperrt). Die Rechte liest erst eine neue Anmeldung; der Angemeldete (Anmeldung 1) bekommt sie statt seines
		/// Vollzugriffs bis zum Ende des Falls.
		/// </summary>
		[Fact]
		public void Mit_Rechten_der_Buchhaltung_ohne_Administration_ist_die_Inventurliste_bearbeitbar()
		{
			const string Bereich = "UPDATE [TAuthentifizierungRightScope] SET [Scope_ChoiceID]=@param0 WHERE [AuthentifizierungID]=1";
			string gesehen = null;
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.BenutzerDb, DataBaseTypes.SqlServer))
				Assert.Equal(1, db.ExecuteQueryExt(Bereich, (int)UserAccessRights.StandardScopesDb.Buerosoftware));
			try
			{
				programm.NeuAnmelden(lauf =>
				{
					lauf.MenueeintragOeffnen("Inventurliste (neu)");
					for (DateTime bis = DateTime.Now.AddMinutes(2); gesehen == null && DateTime.Now < bis; Thread.Sleep(200))
						gesehen = lauf.ImFenster("InventurlisteDiskret", Bearbeitbar);
					lauf.ImFenster("InventurlisteDiskret", Schliessen, nurAnstossen: true);
					// Erst ohne die Maske nimmt das Hauptmenü die Abmeldung an.
					for (DateTime bis = DateTime.Now.AddMinutes(1); DateTime.Now < bis; Thread.Sleep(200))
						try { lauf.ImFenster("InventurlisteDiskret", f => null, TimeSpan.Zero); }
						catch (TimeoutException) { break; }
				});
			}
			finally
			{
				using (var db = DbAccessHelpers.New("Test", programm.Lauf.BenutzerDb, DataBaseTypes.SqlServer))
					db.ExecuteQueryExt(Bereich, (int)UserAccessRights.StandardScopesDb.Vollzugriff);
			}
			Assert.Equal("False|False|True|True", gesehen);
		}

		/// <summary>In der Verwaltung: wählt die Liste „Inventur &lt;Argument&gt;“; null, solange sie fehlt.</summary>
		private static string Waehlen(Form verwaltung)
		{
			var grid = (DataGridView)Feld(verwaltung, "DGVMainInventurliste");
			DataGridViewRow zeile = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.DataBoundItem is DataRowView v && Equals(v["_v_fs_Beschreibung"], "Inventur " + Programmlauf.Argument));
			if (zeile == null)
				return null;
			Sichtbar(grid).CurrentCell = zeile.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
			return "gewählt";
		}

		/// <summary>Die Beschreibungen der Listen, die die Verwaltung zeigt.</summary>
		private static string Beschreibungen(Form verwaltung) => string.Join("|", Sichtbar((DataGridView)Feld(verwaltung, "DGVMainInventurliste")).Rows.Cast<DataGridViewRow>()
			.Select(r => (r.DataBoundItem as DataRowView)?["_v_fs_Beschreibung"] as string));

		/// <summary>„Löschen“ der Verwaltung (fragt mit einem Meldungsfenster).</summary>
		private static string Loeschen(Form verwaltung)
		{
			Sichtbar((Control)Feld(verwaltung, "OkButtonDelete"));
			((dynamic)Feld(verwaltung, "CmdDelete")).PerformExecute();
			return null;
		}

		/// <summary>
		/// „Inventurlisten (verwalten)“ zeigt die Listen ohne Löschvermerk und ihre Einträge ohne Schlüssel; „Löschen“ mit Ja markiert
		/// die gewählte Liste als gelöscht, auch in der wieder geöffneten Verwaltung steht sie nicht mehr (vorher kam sie mit Haken
		/// „Geloescht“ wieder).
		/// </summary>
		[Fact]
		public void Geloeschte_Inventurliste_bleibt_aus_der_Verwaltung()
		{
			string nummer = "DEL-" + DateTime.Now.Ticks % 1000000;
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				int liste = db.InsertData("TInventur", new[] { "InventurTyp_FixedChoiceID", "Bezeichnung", "Geloescht" }, new object[] { 1, "Inventur " + nummer, false }, true, false);
				db.InsertData("TInventurDetail", new[] { "InventurID", "Nummer", "Bezeichnung" }, new object[] { liste, nummer, "Schrauben M4" }, true, false);
				// Eine zweite Liste, an der der Test sieht, dass die Verwaltung geladen hat.
				db.InsertData("TInventur", new[] { "InventurTyp_FixedChoiceID", "Bezeichnung", "Geloescht" }, new object[] { 1, "Inventur " + nummer + "-2", false }, true, false);
			}
			for (DateTime bis = DateTime.Now.AddMinutes(1); DateTime.Now < bis && Convert.ToInt32(Db.Tabelle(programm.Lauf.MandantDb, "SELECT COUNT(*) FROM [TPlugin]").Rows[0][0]) == 0; )
				Thread.Sleep(200);
			programm.Lauf.MenueeintragOeffnen("Inventurlisten (verwalten)");
			Assert.Equal("gewählt", programm.Warten("InventurlistenVerwaltung", Waehlen, nummer));
			// Ohne Schlüssel und Löschvermerk und ohne die Schlüssel der Einträge (vorher „Inventur“, „Geloescht“ und in den Einträgen
			// „InventurDetail“, „Inventur“).
			Assert.Equal("SperrPic|Geändert|Beschreibung|Beschriftung|Sperrdatum|Netto EK gesamt", programm.Lauf.ImFenster("InventurlistenVerwaltung", Artikel.ArtikelMenueTests.Spalten, argument: "DGVMainInventurliste"));
			Assert.Equal("Artikelnummer|Bezeichnung|Bestand berechnet|Bestand in Lager|Netto EK|MWSt", programm.Lauf.ImFenster("InventurlistenVerwaltung", Artikel.ArtikelMenueTests.Spalten, argument: "DGVDetailInventurlisteneintraege"));
			// „Drucken“ ▸ „Liste als PDF“: Formular „Standard“, die Datei hält die Liste (vorher „Angeforderter Bericht existiert nicht…“, keine Datei).
			string datei = System.IO.Path.Combine(programm.Lauf.Ordner, "Inventurlisten.pdf");
			Assert.Equal("Standard", PrintManager.DruckMenueTests.ListeAlsPdf(programm, "InventurlistenVerwaltung", "CreateCMI_MasterPrint", datei));
			Assert.Contains("Inventur " + nummer, System.IO.File.ReadAllText(datei));
			programm.Lauf.ImFenster("InventurlistenVerwaltung", Loeschen, nurAnstossen: true);
			Assert.Equal("Soll der markierte Datensatz gelöscht werden?", programm.Warten("MessageBoxForm", Ja));
			for (DateTime bis = DateTime.Now.AddSeconds(30); DateTime.Now < bis && programm.Lauf.ImFenster("InventurlistenVerwaltung", Beschreibungen).Split('|').Contains("Inventur " + nummer); )
				Thread.Sleep(500);
			Assert.Equal("True", string.Join(",", Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [Geloescht] FROM [TInventur] WHERE [Bezeichnung] = 'Inventur {nummer}'").Rows.Cast<DataRow>().Select(r => r[0])));
			programm.Lauf.ImFenster("InventurlistenVerwaltung", Schliessen, nurAnstossen: true);
			Assert.Empty(programm.Geschlossen("InventurlistenVerwaltung"));
			programm.Lauf.MenueeintragOeffnen("Inventurlisten (verwalten)");
			Assert.Equal("gewählt", programm.Warten("InventurlistenVerwaltung", Waehlen, nummer + "-2"));
			Assert.DoesNotContain("Inventur " + nummer, programm.Lauf.ImFenster("InventurlistenVerwaltung", Beschreibungen).Split('|'));
			programm.Lauf.ImFenster("InventurlistenVerwaltung", Schliessen, nurAnstossen: true);
			Assert.Empty(programm.Geschlossen("InventurlistenVerwaltung"));
		}

		/// <summary>
		/// OK ohne Beschreibung: die Maske meldet, dass sie eine braucht, und bleibt offen; Abbrechen schließt sie ohne Frage. Ihr Grid
		/// zeigt nur die Spalten eines Eintrags, nicht dessen Schlüssel (Tab aus „Netto EK“ führt in „Artikelnummer“ der neuen Zeile).
		/// </summary>
		[Fact]
		public void Ohne_Beschreibung_speichert_die_Inventurliste_nicht()
		{
			programm.Lauf.MenueeintragOeffnen("Inventurliste (neu)");
			programm.Warten("InventurlisteDiskret", Geladen);
			Assert.Equal("Artikelnummer|Bezeichnung|Bestand berechnet|Bestand in Lager|MWSt|Netto EK", programm.Lauf.ImFenster("InventurlisteDiskret", Artikel.ArtikelMenueTests.Spalten, argument: "DGVArtikel"));
			Klicke("OkButtonOK");
			Assert.Equal("Damit die Inventurliste gespeichert werden kann muß mindestens in der Beschreibung etwas eingegeben werden.", programm.Warten("MessageBoxForm", Ja));
			Assert.Equal("True", programm.Lauf.ImFenster("InventurlisteDiskret", f => f.Visible.ToString()));
			Klicke("OkButtonCancel");
			Assert.Empty(programm.Geschlossen("InventurlisteDiskret"));
		}
	}
}
