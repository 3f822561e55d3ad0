using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.Tests.Framework;
using static IxvoTia.Tests.Framework.ImPlugin;
using Xunit;

namespace IxvoTia.Tests.Vorgang
{
	/// <summary>
	/// Die Maske eines Vorgangs (019 VorgangDiskret) im laufenden Programm hinter der Lizenz: ein Angebot aus dem Menü erfasst
	/// und gespeichert, in der Liste wiedergefunden; aus einem Angebot über die Liste Auftragsbestätigung und Rechnung; ohne
	/// Kunde die Meldung der Maske.
	/// </summary>
	[Collection("Programm")]
	public class VorgangDiskretTests : IDisposable
	{
		private const BindingFlags Intern = BindingFlags.NonPublic | BindingFlags.Instance;
		private readonly HinterDerLizenz programm;
		public VorgangDiskretTests(HinterDerLizenz programm) { this.programm = programm; }

		public void Dispose() => programm.Aufraeumen("MessageBoxForm", "PrintSetupDialog", "SearchWindow", "VorgangDiskret", "VorgangVerwaltung");

		internal static int Kunde(HinterDerLizenz programm, string firma)
		{
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
				return db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "Firma", "NachName", "Geloescht" }, new object[] { 1, firma, "Korn", false }, true, false);
		}

		/// <summary>
		/// Der Kunde über seine Suche, wie ein Benutzer ihn wählt: seine Firma ins Feld „Kunde“ getippt (ab zwei Zeichen öffnet die
		/// schnelle Suche das Auswahlfenster am Feld), dort seine Zeile gewählt und mit OK übernommen; wartet, bis die Maske ihn trägt.
		/// Ebenso in einer anderen Maske mit der Personensuche „Kunde“ (fenster).
		/// </summary>
		internal static void KundeSuchen(HinterDerLizenz programm, int kunde, string firma, string fenster = "VorgangDiskret")
		{
			programm.Lauf.ImFenster(fenster, m => { Sichtbar((Control)Feld(Feld(m, "Kunde"), "Suchfeld")).Text = Programmlauf.Argument; return null; }, nurAnstossen: true, argument: firma);
			string gewaehlt = null;
			for (int i = 0; i < 100 && gewaehlt == null; i++, Thread.Sleep(200))
				gewaehlt = programm.Lauf.ImFenster("SearchWindow", f =>
				{
					Button ok = f.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().FirstOrDefault(b => b.Text == "OK");
					DataGridViewRow zeile = f.Controls.OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>().FirstOrDefault(z => Equals(z.Cells["Firma"].Value, Programmlauf.Argument));
					if (!f.Visible || ok == null || !ok.CanSelect || zeile == null)
						return null;
					Sichtbar(zeile.DataGridView).CurrentCell = zeile.Cells["Firma"];
					Sichtbar(ok).PerformClick();
					return "gewählt";
				}, argument: firma);
			Assert.Equal("gewählt", gewaehlt);
			programm.Geschlossen("SearchWindow");
			string person = null;
			for (int i = 0; i < 50 && person != kunde.ToString(); i++, Thread.Sleep(200))
				person = programm.Lauf.ImFenster(fenster, m => ((dynamic)Feld(m, "Kunde")).PersonID.ToString());
			Assert.Equal(kunde.ToString(), person);
		}

		/// <summary>
		/// In der Maske (Argument: Kunde;Firma;Artikel;Artikel[;Preisgruppe]): der Kunde, wie seine Suche ihn einträgt (mit der
		/// Preisgruppe aus seinen Zusätzen); zwei Artikelpositionen und eine Freitextzeile, wie das Raster sie anlegt; gibt die Summen.
		/// </summary>
		internal static string Erfassen(Form maske)
		{
			string[] a = Programmlauf.Argument.Split(';');
			if (a[0] != "")
			{
				object kunde = Sichtbar((Control)Feld(maske, "Kunde"));
				// Erst die Anschrift, dann die Person: eine von Hand geänderte Anschrift löst die Suche von ihrer Person.
				kunde.GetType().GetProperty("Firma").SetValue(kunde, a[1]);
				if (a.Length > 4)
					kunde.GetType().GetProperty("PersonPreisGruppe_FixedChoiceID").SetValue(kunde, int.Parse(a[4]));
				kunde.GetType().GetProperty("PersonID").SetValue(kunde, int.Parse(a[0]));
			}
			// Wie das Einfügen aus der Artikelsuche: neue Zeilen der Positionstabelle (das Raster zeigt sie über seine Bindung).
			Sichtbar((Control)Feld(maske, "DGVPositionen"));
			DataTable positionen = ((DataSet)maske.GetType().GetProperty("WorkingDataSet", Intern).GetValue(maske)).Tables["TVorgangDetail"];
			foreach (object[] p in new[] { new object[] { a[2], "A-100", "Brötchenkorb", 2.0, 50m, 0.19, 1 }, new object[] { a[3], "A-200", "Mehl 25 kg", 1.0, 100m, 0.07, 1 },
				new object[] { "", "", "Lieferung frei Haus", 0.0, 0m, 0.0, 4 } })
			{
				DataRow zeile = positionen.NewRow();
				if ((string)p[0] != "")
					zeile["_i_ArtikelID"] = int.Parse((string)p[0]);
				zeile["_vew_Artikel Nr"] = p[1];
				zeile["_vew_Bezeichnung"] = p[2];
				zeile["_vewflt2_Anzahl"] = p[3];
				zeile["_vewcy2_Preis"] = p[4];
				zeile["_vewprc_MWSt"] = p[5];
				zeile["_i_Typ_FixedChoiceID"] = p[6];
				positionen.Rows.Add(zeile);
			}
			return Summen(maske);
		}

		/// <summary>Die Summen der Maske (Netto|MWSt|Brutto).</summary>
		private static string Summen(Form maske) =>
			string.Join("|", new[] { "Netto", "enthalteneMWSt", "Brutto" }.Select(f => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.00}", ((dynamic)Feld(maske, f)).ValueText)));

		/// <summary>Sobald die Suche den Artikel (Argument: Nummer) eingefügt hat: die Menge 1 in seine Zeile, wie man sie eintippt; gibt die Summen.</summary>
		private static string Menge(Form maske)
		{
			DataTable positionen = ((DataSet)maske.GetType().GetProperty("WorkingDataSet", Intern).GetValue(maske)).Tables["TVorgangDetail"];
			DataRow zeile = positionen.Rows.Cast<DataRow>().FirstOrDefault(r => Equals(r["_vew_Artikel Nr"], Programmlauf.Argument));
			if (zeile == null)
				return null;
			Sichtbar((Control)Feld(maske, "DGVPositionen"));
			zeile["_vewflt2_Anzahl"] = 1.0;
			return Summen(maske);
		}

		/// <summary>„Artikel suchen...“ des Rasters aus seiner leeren Zeile (öffnet das Auswahlfenster der Suche modal).</summary>
		private static string ArtikelSuchen(Form maske)
		{
			// Wie ein Benutzer unter den erfassten Positionen: in der leeren Zeile (in einer Position ersetzte die Suche deren Artikel).
			var raster = Sichtbar((DataGridView)Feld(maske, "DGVPositionen"));
			raster.CurrentCell = raster.Rows[raster.NewRowIndex].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
			Sichtbar((Control)Feld(maske, "ArtikelSuchen"));
			((dynamic)Feld(maske, "CmdSearchArtikel")).PerformExecute();
			return null;
		}

		/// <summary>Über „Artikel suchen...“ im Auswahlfenster der Suche den Artikel (Nummer) gewählt, in seiner Zeile die Menge 1; gibt die Summen.</summary>
		internal static string ArtikelEinfuegen(HinterDerLizenz programm, string nummer)
		{
			programm.Lauf.ImFenster("VorgangDiskret", ArtikelSuchen, nurAnstossen: true);
			string gewaehlt = null;
			for (int i = 0; i < 100 && gewaehlt == null; i++, Thread.Sleep(200))
				gewaehlt = programm.Lauf.ImFenster("SearchWindow", Artikel.ArtikelMenueTests.Waehlen, argument: nummer);
			Assert.Equal("gewählt", gewaehlt);
			programm.Geschlossen("SearchWindow");
			string summen = null;
			for (int i = 0; i < 50 && summen == null; i++, Thread.Sleep(200))
				summen = programm.Lauf.ImFenster("VorgangDiskret", Menge, argument: nummer);
			return summen;
		}

		private static string Ok(Form maske)
		{
			Sichtbar((Control)Feld(maske, "OkButtonOK"));
			((dynamic)Feld(maske, "CmdOk")).PerformExecute();
			return null;
		}

		/// <summary>Die Zeilen der Liste (Art|Nummer|Status|Zahlbetrag), sobald eine die Nummer (Argument) trägt.</summary>
		private static string Zeilen(Form liste)
		{
			var grid = (DataGridView)Feld(liste, "DGVMainVorgaenge");
			string zeilen = string.Join("\n", grid.Rows.Cast<DataGridViewRow>().Where(r => r.DataBoundItem is DataRowView).Select(r =>
			{
				var v = (DataRowView)r.DataBoundItem;
				return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}|{1}|{2}|{3:0.00}", v["Vorgangsart"], v["_ve_fs_Vorgangsnummer"], v["Status"], v["Zahlungsbetrag"]);
			}));
			return Programmlauf.Argument.Split(',').All(n => zeilen.Contains(n)) ? zeilen : null;
		}

		private string ListeZeigt(params string[] nummern)
		{
			programm.Lauf.MenueeintragOeffnen("Aufträge (verwalten)");
			string zeilen = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); zeilen == null && DateTime.Now < bis; Thread.Sleep(500))
				zeilen = programm.Lauf.ImFenster("VorgangVerwaltung", Zeilen, argument: string.Join(",", nummern));
			return zeilen ?? "";
		}

		internal static void Speichern(HinterDerLizenz programm)
		{
			programm.Lauf.ImFenster("VorgangDiskret", Ok, nurAnstossen: true);
			List<string> meldungen = programm.Geschlossen("VorgangDiskret");
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));
		}

		/// <summary>
		/// „Angebot (neu)“: Kunde der Preisgruppe 2 mit Skonto, zwei Artikelpositionen (2 × 50,00 zu 19 %, 1 × 100,00 zu 7 %) und eine Freitextzeile;
		/// dazu über „Artikel suchen...“ im Auswahlfenster der Suche der Artikel VS-1 (Preisgruppe 1: 20,00, Preisgruppe 2: 30,00, 19 %):
		/// er kommt mit dem Preis der Preisgruppe des Kunden; die Maske zeigt die Summen ihrer Berechnung, speichert mit der nächsten
		/// Angebotsnummer und dem Skonto des Kunden (TVorgangSkonto, das offene Posten und E-Rechnung lesen), und „Alle Vorgänge“ zeigt das Angebot.
		/// Eine Bestellung („Neu“ ▸ „Bestellung“) nimmt VS-1 aus der Suche mit seinem Einkauf.
		/// </summary>
		[Fact]
		public void Angebot_mit_Artikeln_und_Freitext_erfassen_speichern_und_in_der_Liste_finden()
		{
			int kunde = Kunde(programm, "Bäckerei Korn");
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				db.InsertData("TPersonFremdZusaetze", new[] { "PersonID", "PersonPreisGruppe_FixedChoiceID" }, new object[] { kunde, 2 }, true, false);
				int skonto = db.InsertData("TVorgangSkonto_Choice", new[] { "Bezeichnung", "Frist", "Wert" }, new object[] { "2 % in 10 Tagen", 10, 0.02 }, true, false);
				db.ExecuteQueryExt("UPDATE [TPerson] SET [VorgangSkonto_ChoiceID]=@param0 WHERE [PersonID]=@param1", skonto, kunde);
				int mwst = db.InsertData("TArtikelMWSt_FixedChoice", new[] { "Bezeichnung", "Wert", "Geloescht" }, new object[] { "19 % Vorgang", 0.19, false }, true, false);
				int artikel = db.InsertData("TArtikel", new[] { "ArtikelTyp_FixedChoiceID", "Nummer", "Bezeichnung", "ArtikelMWSt_FixedChoiceID", "DecimalPlace" }, new object[] { 1, "VS-1", "Vesperbrett", mwst, 2 }, true, false);
				foreach (object[] preis in new[] { new object[] { 1, 20m, 23.8m }, new object[] { 2, 30m, 35.7m } })
					db.InsertData("TArtikelPreisVK", new[] { "ArtikelID", "ArtikelPreisGruppe_FixedChoiceID", "Netto", "Brutto" }, new object[] { artikel, preis[0], preis[1], preis[2] }, true, false);
				db.InsertData("TArtikelEinkauf", new[] { "ArtikelID", "Netto", "Nummer" }, new object[] { artikel, 12.5m, "B-77" }, true, false);
			}
			programm.Lauf.MenueeintragOeffnen("Angebot (neu)");
			KundeSuchen(programm, kunde, "Bäckerei Korn");
			Assert.Equal("200.00|26.00|226.00", programm.Lauf.ImFenster("VorgangDiskret", Erfassen, argument: ";;1;2"));
			Assert.Equal("230.00|31.70|261.70", ArtikelEinfuegen(programm, "VS-1"));
			Speichern(programm);

			DataRow angebot = Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [VorgangID],[VorgangTyp_FixedChoiceID],[VorgangNummer],[BetragZahlung],[NettoErloes],[Firma] FROM [TVorgang] WHERE [PersonID_Fremd]={kunde}").Rows.Cast<DataRow>().Single();
			Assert.Equal(3, Convert.ToInt32(angebot["VorgangTyp_FixedChoiceID"]));
			Assert.Equal(261.7m, Convert.ToDecimal(angebot["BetragZahlung"]));
			Assert.Equal(230m, Convert.ToDecimal(angebot["NettoErloes"]));
			Assert.StartsWith("An_", (string)angebot["VorgangNummer"]);
			Assert.Equal("2 % in 10 Tagen 10 0.02", string.Join(" ", Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [Beschreibung],[Frist],[Wert] FROM [TVorgangSkonto] WHERE [VorgangID]={angebot["VorgangID"]}")
				.Rows.Cast<DataRow>().Single().ItemArray.Select(w => Convert.ToString(w, System.Globalization.CultureInfo.InvariantCulture))));
			// Die Position aus der Suche (aus der leeren Zeile) steht hinter den übrigen (PositionIntern, danach ordnet die Liste).
			Assert.Equal("Brötchenkorb|Mehl 25 kg|Lieferung frei Haus|Vesperbrett 30.00", string.Join("|", Db.Tabelle(programm.Lauf.MandantDb,
				$"SELECT [Bezeichnung],[Preis] FROM [TVorgangDetail] WHERE [VorgangID]={angebot["VorgangID"]} ORDER BY [PositionIntern]").Rows.Cast<DataRow>()
				.Select(r => r[0] + (r[0].Equals("Vesperbrett") ? string.Format(System.Globalization.CultureInfo.InvariantCulture, " {0:0.00}", r[1]) : ""))));

			string zeilen = ListeZeigt((string)angebot["VorgangNummer"]);
			// Dort „Neu“ ▸ „Bestellung“ und VS-1 über „Artikel suchen...“: er kommt mit seinem Einkauf 12,50 (vorher „Object reference not
			// set…“: die Suche lud keinen Einkauf, aus dem die Bestellung ihren Preis nimmt).
			programm.Lauf.ImFenster("VorgangVerwaltung", NeueBestellung, nurAnstossen: true);
			Assert.Equal("12.50|2.38|14.88", ArtikelEinfuegen(programm, "VS-1"));
			programm.Lauf.ImFenster("VorgangDiskret", Abbrechen, nurAnstossen: true);
			programm.Geschlossen("VorgangDiskret");
			programm.Lauf.ImFenster("VorgangVerwaltung", Schliessen, nurAnstossen: true);
			programm.Geschlossen("VorgangVerwaltung");
			Assert.Contains($"Angebot_netto|{angebot["VorgangNummer"]}|keinStatus|261.70", zeilen.Split('\n'));
		}

		/// <summary>In der Liste, Seite „Alle Vorgänge“: „Neu“ und im Menü unter „Vorgang - netto“ „Bestellung“.</summary>
		private static string NeueBestellung(Form liste)
		{
			dynamic knopf = Sichtbar((Control)Feld(liste, "OkButtonNewSplit"));
			liste.GetType().GetMethod("CreateCMI_MainNew", Intern).Invoke(liste, new object[] { "Alle Vorgänge", true });
			((System.Collections.IEnumerable)knopf.KitContextMenuItems.Items).OfType<IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem>().First(e => e.Text == "Bestellung").PerformClick();
			return null;
		}

		/// <summary>In der Liste: wählt die Zeile mit der Nummer (erster Teil des Arguments); null, solange sie fehlt.</summary>
		private static DataGridViewRow Waehlen(Form liste)
		{
			var grid = (DataGridView)Feld(liste, "DGVMainVorgaenge");
			DataGridViewRow zeile = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.DataBoundItem is DataRowView v && Equals(v["_ve_fs_Vorgangsnummer"], Programmlauf.Argument.Split(';')[0]));
			if (zeile != null)
				grid.CurrentCell = zeile.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
			return zeile;
		}

		/// <summary>
		/// In der Liste, Seite „Historie“ (wie ein Benutzer ihren Reiter wählt): die Historie, deren Vorgänge die Nummer (erster Teil des
		/// Arguments) tragen, gewählt (mit einem dritten Teil nur das: „ja“), dann „Neu“ der Detailliste und im Menü „Zu Historie
		/// hinzufügen“ der Eintrag (zweiter Teil); null, solange die Historie fehlt.
		/// </summary>
		private static string ZuHistorieHinzufuegen(Form liste)
		{
			string[] a = Programmlauf.Argument.Split(';');
			Type typ = liste.GetType();
			while (typ.GetField("OkNavigatorContent", Intern) == null) typ = typ.BaseType;
			object navigator = typ.GetField("OkNavigatorContent", Intern).GetValue(liste);
			Control seite = ((System.Collections.IEnumerable)navigator.GetType().GetProperty("Pages").GetValue(navigator)).Cast<Control>().Single(p => p.Name == "Historie");
			if (navigator.GetType().GetProperty("SelectedPage").GetValue(navigator) != seite)
			{
				navigator.GetType().GetProperty("SelectedPage").SetValue(navigator, seite);
				return null;
			}
			var historien = Sichtbar((DataGridView)Feld(liste, "DGVMainHistory"));
			DataGridViewRow zeile = historien.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.DataBoundItem is DataRowView v
				&& v.Row.GetChildRows("TVorgangHistorie_TVorgangHistorieDetail").Any(d => Equals(d["Vorgangsnummer"], a[0])));
			if (zeile == null)
				return null;
			historien.CurrentCell = zeile.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
			if (a.Length > 2)
				return "ja";
			Sichtbar((Control)Feld(liste, "BtnNewDetail"));
			((dynamic)Feld(liste, "CmdNewDetail")).PerformExecute();
			var menue = (IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenu)Feld(liste, "ContextMenuDetail");
			IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem eintrag = menue.Items.OfType<IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItems>()
				.SelectMany(g => g.Items.OfType<IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem>()).FirstOrDefault(e => e.Text == a[1]);
			if (eintrag == null)
				return "kein Eintrag " + a[1];
			eintrag.PerformClick();
			return null;
		}

		private static string Bereit(Form liste) => Waehlen(liste) != null ? "ja" : null;

		/// <summary>
		/// Öffnet die Liste, wählt auf der Seite „Historie“ die Historie des Vorgangs (Nummer) und legt über „Neu“ ▸ „Zu Historie
		/// hinzufügen“ den Eintrag an; die Maske des Folgevorgangs speichert mit OK.
		/// </summary>
		private void Folgevorgang(string nummer, string eintrag)
		{
			programm.Lauf.MenueeintragOeffnen("Aufträge (verwalten)");
			string bereit = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); bereit == null && DateTime.Now < bis; Thread.Sleep(500))
				bereit = programm.Lauf.ImFenster("VorgangVerwaltung", ZuHistorieHinzufuegen, argument: nummer + ";" + eintrag + ";wählen");
			Assert.Equal("ja", bereit);
			programm.Lauf.ImFenster("VorgangVerwaltung", ZuHistorieHinzufuegen, nurAnstossen: true, argument: nummer + ";" + eintrag);
			programm.Lauf.ImFenster("VorgangDiskret", f => f.Text);
			Speichern(programm);
			programm.Lauf.ImFenster("VorgangVerwaltung", Schliessen, nurAnstossen: true);
			programm.Geschlossen("VorgangVerwaltung");
		}

		/// <summary>
		/// Ein Angebot aus „Angebot (neu)“ (2 × 50,00 zu 19 %, 1 × 100,00 zu 7 %, Freitext) beginnt beim Speichern seine Historie; auf der
		/// Seite „Historie“ der Liste wird es über „Neu“ ▸ „Zu Historie hinzufügen“ zur Auftragsbestätigung, ebenso zur Rechnung: beide
		/// übernehmen Kunde und Positionen, tragen die nächste Nummer ihres Nummernkreises und stehen mit dem Angebot in einer
		/// Historie; „Alle Vorgänge“ zeigt alle drei mit ihrem Status. Das Angebot wird dort auch zur Kostenschätzung, die Rechnung zur
		/// Korrekturrechnung und diese zur Bestellung (vorher „Plugin not registered“, die Maske öffnete nicht): mit Kunde, Positionen und der nächsten Nummer ihres Kreises in derselben Historie;
		/// aus der Liste als PDF ausgegeben, schreibt der Bericht „Standard“ die Datei mit ihrer Nummer, Kunde und Positionen (vorher fragte der Druck-Manager
		/// nach dem Bericht, den sein Auslieferungsstand für diese Arten nicht hatte).
		/// Eine ABO-Rechnung aus der Seite „ABO Rechnung“ ▸ „Neu“ trägt die nächste Nummer der Rechnungen und steht in ihrer eigenen Historie.
		/// </summary>
		[Fact]
		public void Angebot_wird_Auftrag_und_Auftrag_wird_Rechnung_mit_der_naechsten_Nummer()
		{
			int kunde = Kunde(programm, "Gärtnerei Blatt");
			Func<int> rechnungsZaehler = () => Convert.ToInt32(Db.Tabelle(programm.Lauf.MandantDb, "SELECT [Aktuell] FROM [TVorgangNummer] WHERE [VorgangTyp_FixedChoiceID]=11").Rows[0][0]);
			int zaehlerVorher = rechnungsZaehler();
			// Den Präfix kann „Auftragsnummern“ (GrundeinstellungenMenueTests, im selben Programm) schon geändert haben.
			string praefix = (string)Db.Tabelle(programm.Lauf.MandantDb, "SELECT [PraeFix] FROM [TVorgangNummer] WHERE [VorgangTyp_FixedChoiceID]=11").Rows[0][0];
			programm.Lauf.MenueeintragOeffnen("Angebot (neu)");
			KundeSuchen(programm, kunde, "Gärtnerei Blatt");
			Assert.Equal("200.00|26.00|226.00", programm.Lauf.ImFenster("VorgangDiskret", Erfassen, argument: ";;;"));
			Speichern(programm);
			DataRow angebot = Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [VorgangID],[VorgangNummer] FROM [TVorgang] WHERE [PersonID_Fremd]={kunde}").Rows.Cast<DataRow>().Single();

			Folgevorgang((string)angebot["VorgangNummer"], "Kostenschätzung - netto");
			Folgevorgang((string)angebot["VorgangNummer"], "Auftragsbestätigung - netto");
			DataTable vorgaenge = Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [VorgangID],[VorgangTyp_FixedChoiceID],[VorgangNummer],[BetragZahlung] FROM [TVorgang] WHERE [PersonID_Fremd]={kunde} ORDER BY [VorgangID]");
			DataRow auftrag = vorgaenge.Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["VorgangTyp_FixedChoiceID"]) == 7);
			Assert.StartsWith("Au_", (string)auftrag["VorgangNummer"]);
			Assert.Equal(226m, Convert.ToDecimal(auftrag["BetragZahlung"]));

			Folgevorgang((string)auftrag["VorgangNummer"], "Rechnung - netto");
			vorgaenge = Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [VorgangID],[VorgangTyp_FixedChoiceID],[VorgangNummer],[BetragZahlung] FROM [TVorgang] WHERE [PersonID_Fremd]={kunde} ORDER BY [VorgangID]");
			DataRow rechnung = vorgaenge.Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["VorgangTyp_FixedChoiceID"]) == 11);
			Assert.Equal(praefix + (zaehlerVorher + 1).ToString("00"), (string)rechnung["VorgangNummer"]);
			Assert.Equal(zaehlerVorher + 1, rechnungsZaehler());
			Assert.Equal(226m, Convert.ToDecimal(rechnung["BetragZahlung"]));
			Assert.Equal(3, Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [VorgangDetailID] FROM [TVorgangDetail] WHERE [VorgangID]={rechnung["VorgangID"]}").Rows.Count);
			// Eine Historie mit allen (auch der Kostenschätzung).
			Assert.Equal(string.Join(",", vorgaenge.Rows.Cast<DataRow>().Select(r => r["VorgangID"])), string.Join(",", Db.Tabelle(programm.Lauf.MandantDb,
				$"SELECT [VorgangID] FROM [TVorgangHistorieDetail] WHERE [VorgangHistorieID]=(SELECT [VorgangHistorieID] FROM [TVorgangHistorieDetail] WHERE [VorgangID]={rechnung["VorgangID"]}) ORDER BY [VorgangID]").Rows.Cast<DataRow>().Select(r => r[0])));

			string[] zeilen = ListeZeigt((string)angebot["VorgangNummer"], (string)auftrag["VorgangNummer"], (string)rechnung["VorgangNummer"]).Split('\n');
			programm.Lauf.ImFenster("VorgangVerwaltung", Schliessen, nurAnstossen: true);
			programm.Geschlossen("VorgangVerwaltung");
			Assert.Contains($"Angebot_netto|{angebot["VorgangNummer"]}|keinStatus|226.00", zeilen);
			Assert.Contains($"Auftragsbestätigung_netto|{auftrag["VorgangNummer"]}|keinStatus|226.00", zeilen);
			Assert.Contains($"Rechnung_netto|{rechnung["VorgangNummer"]}|keinStatus|226.00", zeilen);

			Folgevorgang((string)rechnung["VorgangNummer"], "Korrekturrechnung - netto");
			Folgevorgang((string)Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [VorgangNummer] FROM [TVorgang] WHERE [PersonID_Fremd]={kunde} AND [VorgangTyp_FixedChoiceID]=15").Rows[0][0], "Bestellung - netto");
			foreach (int art in new[] { 23, 15, 19 })
			{
				DataRow folge = Db.Tabelle(programm.Lauf.MandantDb, $"SELECT v.[VorgangID],[VorgangNummer],[BetragZahlung],[VorgangHistorieID],[Aktuell],[PraeFix] FROM [TVorgang] v JOIN [TVorgangHistorieDetail] d ON d.[VorgangID]=v.[VorgangID] "
					+ $"JOIN [TVorgangNummer] n ON n.[VorgangTyp_FixedChoiceID]=v.[VorgangTyp_FixedChoiceID] WHERE v.[PersonID_Fremd]={kunde} AND v.[VorgangTyp_FixedChoiceID]={art}").Rows.Cast<DataRow>().Single();
				Assert.Equal((string)folge["PraeFix"] + Convert.ToInt32(folge["Aktuell"]).ToString("00"), (string)folge["VorgangNummer"]);
				Assert.Equal(226m, Convert.ToDecimal(folge["BetragZahlung"]));
				Assert.Equal(3, Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [VorgangDetailID] FROM [TVorgangDetail] WHERE [VorgangID]={folge["VorgangID"]}").Rows.Count);
				Assert.Equal(Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [VorgangHistorieID] FROM [TVorgangHistorieDetail] WHERE [VorgangID]={rechnung["VorgangID"]}").Rows[0][0].ToString(), folge["VorgangHistorieID"].ToString());
			}

			// Jede als PDF aus der Liste (Druckmenü unter „Vorgang“): Druckdialog „OK“, im Dateidialog ein Dateiname; die Datei (vom Stand-in der
			// Engine) hält Nummer, Kunde und Positionen (vorher fragte der Druck-Manager nach dem Bericht, den er für diese Arten nicht hatte).
			programm.Lauf.MenueeintragOeffnen("Aufträge (verwalten)");
			foreach (int art in new[] { 23, 15, 19 })
			{
				string nummer = (string)Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [VorgangNummer] FROM [TVorgang] WHERE [PersonID_Fremd]={kunde} AND [VorgangTyp_FixedChoiceID]={art}").Rows[0][0];
				string gewaehlt = null;
				for (DateTime bis = DateTime.Now.AddSeconds(60); gewaehlt == null && DateTime.Now < bis; Thread.Sleep(300))
					gewaehlt = programm.Lauf.ImFenster("VorgangVerwaltung", PrintManager.DruckMenueTests.VorgangWaehlen, argument: nummer);
				Assert.Equal("gewählt", gewaehlt);
				programm.Lauf.ImFenster("VorgangVerwaltung", PrintManager.DruckMenueTests.VorgangDruckmenue, nurAnstossen: true, argument: "PrintAsPDF");
				string datei = Path.Combine(programm.Lauf.Ordner, nummer + ".pdf"), gefragt = null;
				for (DateTime bis = DateTime.Now.AddSeconds(60); !File.Exists(datei) && gefragt == null && DateTime.Now < bis; Thread.Sleep(300))
				{
					try { programm.Lauf.ImFenster("PrintSetupDialog", PrintManager.DruckMenueTests.DruckdialogOk, TimeSpan.Zero); } catch (TimeoutException) { }
					try { programm.Lauf.ImFenster("DialogForm", PrintManager.DruckMenueTests.Speichern, TimeSpan.Zero, argument: datei); } catch (TimeoutException) { }
					try { gefragt = programm.Lauf.ImFenster("MessageBoxForm", PrintManager.DruckMenueTests.Nein, TimeSpan.Zero); } catch (TimeoutException) { }
				}
				Assert.True(File.Exists(datei), "keine Datei. Meldung: " + gefragt);
				string inhalt = File.ReadAllText(datei);
				Assert.Contains("TVorgang.VorgangNummer = " + nummer + "\n", inhalt);
				Assert.Contains("TVorgang.Firma = Gärtnerei Blatt\n", inhalt);
				Assert.Equal(3, inhalt.Split(new[] { "[Zeile " }, StringSplitOptions.None).Count(z => z.Contains(" TVorgangDetail]")));
			}
			programm.Lauf.ImFenster("VorgangVerwaltung", Schliessen, nurAnstossen: true);
			programm.Geschlossen("VorgangVerwaltung");
			// Seite „ABO Rechnung“ ▸ „Neu“ ▸ „ABO Rechnung“ (vorher „Plugin not registered“, die Maske öffnete nicht): die nächste Nummer der
			// Rechnungen, eine eigene Historie.
			programm.Lauf.MenueeintragOeffnen("Aufträge (verwalten)");
			string seiteGewaehlt = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); seiteGewaehlt == null && DateTime.Now < bis; Thread.Sleep(500))
				seiteGewaehlt = programm.Lauf.ImFenster("VorgangVerwaltung", NeueAboRechnung, argument: "wählen");
			Assert.Equal("ja", seiteGewaehlt);
			programm.Lauf.ImFenster("VorgangVerwaltung", NeueAboRechnung, nurAnstossen: true, argument: "");
			Assert.Equal("200.00|26.00|226.00", programm.Lauf.ImFenster("VorgangDiskret", Erfassen, argument: kunde + ";Gärtnerei Blatt;;"));
			Speichern(programm);
			programm.Lauf.ImFenster("VorgangVerwaltung", Schliessen, nurAnstossen: true);
			List<string> meldungen = programm.Geschlossen("VorgangVerwaltung");
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));
			DataRow abo = Db.Tabelle(programm.Lauf.MandantDb, $"SELECT v.[VorgangNummer],[BetragZahlung],h.[Bezeichnung] FROM [TVorgang] v JOIN [TVorgangHistorieDetail] d ON d.[VorgangID]=v.[VorgangID] "
				+ $"JOIN [TVorgangHistorie] h ON h.[VorgangHistorieID]=d.[VorgangHistorieID] WHERE v.[PersonID_Fremd]={kunde} AND v.[VorgangTyp_FixedChoiceID]=31").Rows.Cast<DataRow>().Single();
			Assert.Equal(praefix + (zaehlerVorher + 2).ToString("00"), (string)abo["VorgangNummer"]);
			Assert.Equal(226m, Convert.ToDecimal(abo["BetragZahlung"]));
			Assert.Equal("ABO Rechnung " + abo["VorgangNummer"], abo["Bezeichnung"]);
		}

		/// <summary>
		/// In der Liste, Seite „ABO Rechnung“ (wie ein Benutzer ihren Reiter wählt; mit dem Argument „wählen“ nur das: „ja“): „Neu“ und im
		/// Menü unter „Vorgang - netto“ „ABO Rechnung“; null, solange die Seite nicht gewählt oder ihre Liste nicht geladen ist.
		/// </summary>
		private static string NeueAboRechnung(Form liste)
		{
			Type typ = liste.GetType();
			while (typ.GetField("OkNavigatorContent", Intern) == null) typ = typ.BaseType;
			object navigator = typ.GetField("OkNavigatorContent", Intern).GetValue(liste);
			Control seite = ((System.Collections.IEnumerable)navigator.GetType().GetProperty("Pages").GetValue(navigator)).Cast<Control>().Single(p => p.Name == "ABO Rechnung");
			if (navigator.GetType().GetProperty("SelectedPage").GetValue(navigator) != seite)
			{
				navigator.GetType().GetProperty("SelectedPage").SetValue(navigator, seite);
				return null;
			}
			// Erst mit ihrer Liste, wie ein Benutzer sie sieht.
			if (!Sichtbar((DataGridView)Feld(liste, "DGVMainABOVorgaenge")).Columns.Cast<DataGridViewColumn>().Any(c => c.DataPropertyName == "Vorgangsnummer"))
				return null;
			if (Programmlauf.Argument == "wählen")
				return "ja";
			// Das Menü, wie es beim Aufklappen von „Neu“ entsteht.
			dynamic knopf = Sichtbar((Control)Feld(liste, "OkButtonNewSplit"));
			liste.GetType().GetMethod("CreateCMI_MainNew", Intern).Invoke(liste, new object[] { seite.Name, true });
			foreach (object eintrag in (System.Collections.IEnumerable)knopf.KitContextMenuItems.Items)
				if (eintrag is IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem e && e.Text == "ABO Rechnung")
				{
					e.PerformClick();
					return "geklickt";
				}
			return "kein Eintrag";
		}

		/// <summary>In der Liste, Seite „Historie“: die Nummern, die die Detailliste „Vorgänge“ der gewählten Historie zeigt (Nummer,Nummer).</summary>
		private static string DetailVorgaenge(Form liste)
		{
			var vorgaenge = Sichtbar((DataGridView)Feld(liste, "DGVDetailVorgaenge"));
			return string.Join(",", vorgaenge.Rows.Cast<DataGridViewRow>().Where(r => r.Visible && r.DataBoundItem is DataRowView)
				.Select(r => r.Cells["Vorgangsnummer"].FormattedValue).OrderBy(n => n));
		}

		/// <summary>
		/// In der Liste, Seite „Historie“: die Zeile der Nummer (Argument) in der Detailliste „Vorgänge“ gewählt und Entf, wie die Tastatur
		/// (das Raster nimmt die Taste selbst); null, solange die Zeile fehlt.
		/// </summary>
		private static string EntfInDenVorgaengen(Form liste)
		{
			var vorgaenge = Sichtbar((DataGridView)Feld(liste, "DGVDetailVorgaenge"));
			DataGridViewRow zeile = vorgaenge.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Visible && Equals(r.Cells["Vorgangsnummer"].FormattedValue, Programmlauf.Argument));
			if (zeile == null)
				return null;
			vorgaenge.CurrentCell = zeile.Cells["Vorgangsnummer"];
			vorgaenge.Focus();
			typeof(Control).GetMethod("WndProc", Intern).Invoke(vorgaenge, new object[] { Message.Create(vorgaenge.Handle, 0x100, (IntPtr)Keys.Delete, IntPtr.Zero) });
			return "ja";
		}

		/// <summary>In der Liste, Seite „Historie“: die Zeile der Nummer (Argument) in der Detailliste „Vorgänge“ gewählt und „Bearbeiten“ der Detaildaten.</summary>
		private static string BearbeitenInDenVorgaengen(Form liste)
		{
			var vorgaenge = Sichtbar((DataGridView)Feld(liste, "DGVDetailVorgaenge"));
			vorgaenge.CurrentCell = vorgaenge.Rows.Cast<DataGridViewRow>().First(r => r.Visible && Equals(r.Cells["Vorgangsnummer"].FormattedValue, Programmlauf.Argument)).Cells["Vorgangsnummer"];
			Sichtbar((Control)Feld(liste, "BtnEditDetail"));
			((dynamic)Feld(liste, "CmdEditDetail")).PerformExecute();
			return null;
		}

		/// <summary>
		/// In der offenen Liste, Seite „Historie“: ein Angebot über „Neu“ ▸ „Zu Historie hinzufügen“ zur Auftragsbestätigung gemacht und
		/// gespeichert, zeigt die Detailliste „Vorgänge“ der Historie beide, ohne die Liste zu schließen (sie zeigte den neuen Vorgang erst
		/// nach dem Wiederöffnen); „Bearbeiten“ der Detailliste öffnet die gewählte Auftragsbestätigung. Dort die Auftragsbestätigung gewählt, Entf und die Frage mit Ja beantwortet:
		/// sie steht nicht mehr in der Historie, die Liste zeigt das Angebot, der Vorgang selbst bleibt (vorher meldete das Löschen
		/// „Informationen zur DatenStruktur &lt;KIT.TVorgangHistorieDetailDelete.Memento.grid&gt; konnten nicht gefunden werden!“).
		/// </summary>
		[Fact]
		public void Folgevorgang_steht_gleich_in_der_Detailliste_der_Historie()
		{
			int kunde = Kunde(programm, "Imkerei Wabe");
			programm.Lauf.MenueeintragOeffnen("Angebot (neu)");
			programm.Lauf.ImFenster("VorgangDiskret", Erfassen, argument: kunde + ";Imkerei Wabe;;");
			Speichern(programm);
			string angebot = (string)Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [VorgangNummer] FROM [TVorgang] WHERE [PersonID_Fremd]={kunde}").Rows[0][0];

			programm.Lauf.MenueeintragOeffnen("Aufträge (verwalten)");
			string bereit = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); bereit == null && DateTime.Now < bis; Thread.Sleep(500))
				bereit = programm.Lauf.ImFenster("VorgangVerwaltung", ZuHistorieHinzufuegen, argument: angebot + ";Auftragsbestätigung - netto;wählen");
			Assert.Equal("ja", bereit);
			programm.Lauf.ImFenster("VorgangVerwaltung", ZuHistorieHinzufuegen, nurAnstossen: true, argument: angebot + ";Auftragsbestätigung - netto");
			programm.Lauf.ImFenster("VorgangDiskret", f => f.Text);
			Speichern(programm);
			string auftrag = (string)Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [VorgangNummer] FROM [TVorgang] WHERE [PersonID_Fremd]={kunde} AND [VorgangTyp_FixedChoiceID]=7").Rows[0][0];
			string gezeigt = "";
			for (DateTime bis = DateTime.Now.AddSeconds(30); !gezeigt.Split(',').Contains(auftrag) && DateTime.Now < bis; Thread.Sleep(500))
				gezeigt = programm.Lauf.ImFenster("VorgangVerwaltung", DetailVorgaenge);
			Assert.Equal(angebot + "," + auftrag, gezeigt);
			// Die Detailliste zeigt die Vorgänge ohne ihre Schlüssel (vorher vorn „VorgangHistorieDetail“, „VorgangHistorie“, „Vorgang“, „VorgangTyp“, dazu „Person“).
			Assert.Equal("Vorgangsart|Vorgangsnummer|Vorgangsdatum|Zahlungsbetrag", programm.Lauf.ImFenster("VorgangVerwaltung", Artikel.ArtikelMenueTests.Spalten, argument: "DGVDetailVorgaenge"));
			// „Bearbeiten“ der Detailliste öffnet die Maske des gewählten Vorgangs (vorher „There was no valid Vorgang-Typ for the selected Data.“).
			programm.Lauf.ImFenster("VorgangVerwaltung", BearbeitenInDenVorgaengen, nurAnstossen: true, argument: auftrag);
			Assert.Equal(auftrag, programm.Lauf.ImFenster("VorgangDiskret", m => ((Control)Feld(m, "VorgangNummer")).Text));
			programm.Lauf.ImFenster("VorgangDiskret", Abbrechen, nurAnstossen: true);
			programm.Geschlossen("VorgangDiskret");

			programm.Lauf.ImFenster("VorgangVerwaltung", EntfInDenVorgaengen, nurAnstossen: true, argument: auftrag);
			Assert.Equal("Soll der markierte Datensatz gelöscht werden?", programm.Warten("MessageBoxForm", Bestaetigen));
			for (DateTime bis = DateTime.Now.AddSeconds(30); gezeigt != angebot && DateTime.Now < bis; Thread.Sleep(500))
				gezeigt = programm.Lauf.ImFenster("VorgangVerwaltung", DetailVorgaenge);
			programm.Lauf.ImFenster("VorgangVerwaltung", Schliessen, nurAnstossen: true);
			List<string> meldungen = programm.Geschlossen("VorgangVerwaltung");
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));
			Assert.Equal(angebot, gezeigt);
			Assert.Equal(angebot, string.Join(",", Db.Tabelle(programm.Lauf.MandantDb, "SELECT v.[VorgangNummer] FROM [TVorgangHistorieDetail] d JOIN [TVorgang] v ON v.[VorgangID]=d.[VorgangID] "
				+ $"WHERE v.[PersonID_Fremd]={kunde}").Rows.Cast<DataRow>().Select(r => r[0])));
			Assert.Equal(auftrag + "|False", string.Join(",", Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [VorgangNummer],[Geloescht] FROM [TVorgang] WHERE [PersonID_Fremd]={kunde} AND [VorgangTyp_FixedChoiceID]=7")
				.Rows.Cast<DataRow>().Select(r => r[0] + "|" + Convert.ToBoolean(r[1]))));
		}

		/// <summary>Ein Vorgang des Kunden (Art, Status, Nummer, Zahlbetrag) mit Positionen zu je 1 × 100,00, 19 % („Bezeichnung Position“).</summary>
		private void Anlegen(int kunde, string firma, int art, int status, string nummer, decimal betrag, params string[] positionen)
		{
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				int vorgang = db.InsertData("TVorgang", new[] { "Datum", "VorgangTyp_FixedChoiceID", "VorgangStatus_FixedChoiceID", "VorgangNummer", "PersonID_Fremd", "Firma", "BetragZahlung", "Geloescht" },
					new object[] { DateTime.Today, art, status, nummer, kunde, firma, betrag, false }, true, false);
				foreach (string[] pos in positionen.Select(p => p.Split(' ')))
					db.InsertData("TVorgangDetail", new[] { "VorgangID", "PositionIntern", "Position", "Sichtbar", "VorgangDetailTyp_FixedChoiceID", "BerechnungsGruppe_FixedChoiceID", "BerechnungsVorschrift_FixedChoiceID", "Bezeichnung", "Anzahl", "Preis", "MWSt", "Abzug" },
						new object[] { vorgang, pos[1], pos[1], true, 1, 1, 1, pos[0] + " " + pos[1], 1.0, 100m, 0.19, 0.0 }, true, false);
			}
		}

		/// <summary>In der Liste: „Bearbeiten“ für die Zeile der Nummer.</summary>
		private static string Bearbeiten(Form liste)
		{
			Waehlen(liste);
			Sichtbar((Control)Feld(liste, "OkButtonEdit"));
			((dynamic)Feld(liste, "CmdEdit")).PerformExecute();
			return null;
		}

		/// <summary>In der Maske: die Menge 2 in die erste Position (wie eingetippt).</summary>
		private static string MengeZwei(Form maske)
		{
			DataTable positionen = ((DataSet)maske.GetType().GetProperty("WorkingDataSet", Intern).GetValue(maske)).Tables["TVorgangDetail"];
			if (positionen.Rows.Count == 0)
				return null;
			Sichtbar((Control)Feld(maske, "DGVPositionen"));
			positionen.Rows[0]["_vewflt2_Anzahl"] = 2.0;
			return "ja";
		}

		/// <summary>In der Liste: sobald die Zeile der Nummer den Zahlbetrag 214,20 trägt, die Summe im Fuß und die der Zeilen.</summary>
		private static string FussUndZeilen(Form liste)
		{
			var grid = (DataGridView)Feld(liste, "DGVMainVorgaenge");
			var zeilen = grid.Rows.Cast<DataGridViewRow>().Select(r => r.DataBoundItem).OfType<DataRowView>().ToList();
			if (!zeilen.Any(v => Equals(v["_ve_fs_Vorgangsnummer"], Programmlauf.Argument) && Convert.ToDecimal(v["Zahlungsbetrag"]) == 214.2m))
				return null;
			decimal fuss = decimal.Parse(Sichtbar((Control)Feld(liste, "SumZahlungsbetraege")).Text.Replace("€", "").Trim());
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.00}|{1:0.00}", fuss, zeilen.Sum(v => v["Zahlungsbetrag"] is DBNull ? 0m : Convert.ToDecimal(v["Zahlungsbetrag"])));
		}

		/// <summary>Am Knopf „Abzug/Zuschlag...“ in den Grundeinstellungen die Zeile der Bezeichnung übernommen; gibt die Summen der Maske.</summary>
		private string ZuschlagAbzugUebernehmen(string bezeichnung)
		{
			string geklickt = null;
			for (int i = 0; i < 50 && geklickt == null; i++, Thread.Sleep(200))
				geklickt = programm.Lauf.ImFenster("VorgangDiskret", Artikel.ArtikelMenueTests.Knopf, argument: "ZuschlagAbzugHinzufuegen");
			string getan = null;
			for (int i = 0; i < 150 && getan == null; i++, Thread.Sleep(200))
				getan = programm.Lauf.ImFenster("Settings", Artikel.ArtikelMenueTests.ZeileUebernehmen, argument: bezeichnung);
			Assert.Equal("übernommen", getan);
			Assert.Empty(programm.Geschlossen("Settings"));
			return programm.Lauf.ImFenster("VorgangDiskret", Summen);
		}

		/// <summary>Die erste Zeile der Abzüge und Zuschläge gewählt und Entf, wie die Tastatur; gibt die Summen.</summary>
		private static string ZuschlagAbzugEntfernen(Form maske)
		{
			var raster = Sichtbar((DataGridView)Feld(maske, "DGVZuschlagAbzug"));
			raster.CurrentCell = raster.Rows[0].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
			typeof(Control).GetMethod("WndProc", Intern).Invoke(raster, new object[] { Message.Create(raster.Handle, 0x100, (IntPtr)Keys.Delete, IntPtr.Zero) });
			return Summen(maske);
		}

		/// <summary>
		/// Eine Rechnung aus „Aufträge (verwalten)“ bearbeitet (Menge 1 → 2, dazu am Knopf „Abzug/Zuschlag...“ der Rabatt -10 % vor
		/// Rechnungsbetrag: die Summen rechnen ihn ein, Entf in seiner Zeile nimmt ihn heraus; vorher hatte die Maske kein Steuerelement dafür)
		/// und gespeichert: die offene Liste zeigt den neuen Zahlbetrag, und die Summe der Zahlbeträge im Fuß folgt ihm.
		/// </summary>
		[Fact]
		public void Bearbeitete_Rechnung_aendert_die_Summe_im_Fuss_der_Liste()
		{
			Anlegen(Kunde(programm, "Imkerei Wabe"), "Imkerei Wabe", 11, 1, "R_Wabe", 119m, "Honig 0001");
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
				db.InsertData("TVorgangZuschlagAbzugArt_LookUp", new[] { "Bezeichnung", "Prozent", "VorgangZuschlagAbzugZeitpunkt_FixedChoiceID" }, new object[] { "Rabatt Wabe", -0.1, 1 }, true, false);
			programm.Lauf.MenueeintragOeffnen("Aufträge (verwalten)");
			string bereit = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); bereit == null && DateTime.Now < bis; Thread.Sleep(500))
				bereit = programm.Lauf.ImFenster("VorgangVerwaltung", Bereit, argument: "R_Wabe");
			Assert.Equal("ja", bereit);
			programm.Lauf.ImFenster("VorgangVerwaltung", Bearbeiten, nurAnstossen: true, argument: "R_Wabe");
			string menge = null;
			for (int i = 0; i < 100 && menge == null; i++, Thread.Sleep(200))
				menge = programm.Lauf.ImFenster("VorgangDiskret", MengeZwei);
			Assert.Equal("ja", menge);
			Assert.Equal("180.00|34.20|214.20", ZuschlagAbzugUebernehmen("Rabatt Wabe"));
			Assert.Equal("200.00|38.00|238.00", programm.Lauf.ImFenster("VorgangDiskret", ZuschlagAbzugEntfernen));
			Assert.Equal("180.00|34.20|214.20", ZuschlagAbzugUebernehmen("Rabatt Wabe"));
			Speichern(programm);
			Assert.Equal("Rabatt Wabe -0.1 1", string.Join(" ", Db.Tabelle(programm.Lauf.MandantDb, "SELECT z.[Bezeichnung],z.[Prozent],z.[VorgangZuschlagAbzugZeitpunkt_FixedChoiceID] " +
				"FROM [TVorgangZuschlagAbzug] z JOIN [TVorgang] v ON z.[VorgangID]=v.[VorgangID] WHERE v.[VorgangNummer]='R_Wabe'").Rows.Cast<DataRow>().Single()
				.ItemArray.Select(w => Convert.ToString(w, System.Globalization.CultureInfo.InvariantCulture))));

			// Der Fuß folgt der neu geladenen Zeile einen Augenblick später: gewartet, bis er ihr folgt (längstens 30 s).
			string fuss = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); (fuss == null || fuss.Split('|')[0] != fuss.Split('|')[1]) && DateTime.Now < bis; Thread.Sleep(500))
				fuss = programm.Lauf.ImFenster("VorgangVerwaltung", FussUndZeilen, argument: "R_Wabe") ?? fuss;
			programm.Lauf.ImFenster("VorgangVerwaltung", Schliessen, nurAnstossen: true);
			programm.Geschlossen("VorgangVerwaltung");
			Assert.NotNull(fuss);
			string[] teile = fuss.Split('|');
			Assert.Equal(teile[1], teile[0]);
		}

		/// <summary>Text in eine Spalte der neuen Positionszeile (Argument: Spalte|Text) und Tab, wie die Tastatur sie der Tabelle gibt.</summary>
		private static string EingabeUndTab(Form maske)
		{
			string[] eingabe = Programmlauf.Argument.Split('|');
			var raster = Sichtbar((DataGridView)Feld(maske, "DGVPositionen"));
			raster.CurrentCell = raster.Rows[raster.NewRowIndex].Cells.Cast<DataGridViewCell>().Single(c => c.OwningColumn.HeaderText == eingabe[0]);
			raster.BeginEdit(true);
			Sichtbar(raster.EditingControl).Text = eingabe[1];
			typeof(Control).GetMethod("WndProc", Intern).Invoke(raster, new object[] { Message.Create(raster.Handle, 0x100, (IntPtr)Keys.Tab, IntPtr.Zero) });
			return null;
		}

		/// <summary>
		/// Text in „Bezeichnung“ der neuen Positionszeile und Tab; im Auswahlfenster der Suche den Artikel (Nummer) gewählt. Gibt die
		/// sichtbaren Spalten des Fensters ab „Nummer“ und den Satz des Artikels in MWSt („Nummer|…|MWSt: Text“).
		/// </summary>
		private string BezeichnungSuchen(string text, string nummer)
		{
			programm.Lauf.ImFenster("VorgangDiskret", EingabeUndTab, nurAnstossen: true, argument: "Bezeichnung|" + text);
			// Das Auswahlfenster an der Zelle liegt ganz auf dem Bildschirm.
			Assert.Equal("ja", programm.Warten("SearchWindow", f => f.Visible ? (Screen.FromControl(f).WorkingArea.Contains(f.Bounds) ? "ja" : f.Bounds.ToString()) : null));
			string spalten = null;
			for (int i = 0; i < 100 && spalten == null; i++, Thread.Sleep(200))
				spalten = programm.Lauf.ImFenster("SearchWindow", f =>
				{
					DataGridView liste = f.Controls.OfType<DataGridView>().Single();
					DataGridViewRow zeile = liste.Rows.Cast<DataGridViewRow>().FirstOrDefault(z => Equals(z.Cells["Nummer"].Value, Programmlauf.Argument));
					if (!f.Visible || zeile == null)
						return null;
					var sichtbar = liste.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
					DataGridViewColumn mwst = sichtbar.FirstOrDefault(c => c.HeaderText == "MWSt");
					return string.Join("|", sichtbar.Select(c => c.HeaderText).SkipWhile(u => u != "Nummer")) + ": " + (mwst == null ? "" : zeile.Cells[mwst.Index].FormattedValue);
				}, argument: nummer);
			string gewaehlt = null;
			for (int i = 0; i < 100 && gewaehlt == null; i++, Thread.Sleep(200))
				gewaehlt = programm.Lauf.ImFenster("SearchWindow", Artikel.ArtikelMenueTests.Waehlen, argument: nummer);
			Assert.Equal("gewählt", gewaehlt);
			programm.Geschlossen("SearchWindow");
			return spalten;
		}

		/// <summary>
		/// „Rechnung (neu)“: ein Teil des Namens eines Artikels in die Bezeichnung der neuen Positionszeile getippt und Tab öffnet die
		/// Suche am Feld (vorher blieb der Text eine freie Position); der dort gewählte Artikel steht mit Nummer, ganzer Bezeichnung und
		/// Preis in der Zeile (nicht das Getippte darüber).
		/// </summary>
		[Fact]
		public void Teil_der_Bezeichnung_in_der_neuen_Zeile_findet_den_Artikel()
		{
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				int mwst = db.InsertData("TArtikelMWSt_FixedChoice", new[] { "Bezeichnung", "Wert", "Geloescht" }, new object[] { "19 % Bezeichnung", 0.19, false }, true, false);
				int artikel = db.InsertData("TArtikel", new[] { "ArtikelTyp_FixedChoiceID", "Nummer", "Bezeichnung", "ArtikelMWSt_FixedChoiceID", "DecimalPlace" }, new object[] { 1, "BZ-7", "Brotzeitbrett Buche", mwst, 2 }, true, false);
				db.InsertData("TArtikelPreisVK", new[] { "ArtikelID", "ArtikelPreisGruppe_FixedChoiceID", "Netto", "Brutto" }, new object[] { artikel, 1, 12m, 14.28m }, true, false);
			}
			programm.Lauf.MenueeintragOeffnen("Rechnung (neu)");
			// Das Auswahlfenster zeigt Nummer, Bezeichnung, Einheit und den Satz in Prozent, nicht die Codes und Arten, die die Übernahme
			// liest (vorher ZF_Einheit, ZF_Steuerkategorie, VorgangDetailTyp, BerechnungsGruppe, BerechnungsVorschrift und MWSt 0.19).
			Assert.Equal("Nummer|Bezeichnung|Einheit|MWSt: 19.00%", BezeichnungSuchen("Brotzeit", "BZ-7"));
			// Erst nach der Eingabe der Zelle: das Raster schrieb sonst mit ihr das Getippte über die Bezeichnung des Artikels.
			string zeile = null;
			for (int i = 0; i < 50 && zeile == null; i++, Thread.Sleep(200))
				zeile = programm.Lauf.ImFenster("VorgangDiskret", m => ((DataGridView)Feld(m, "DGVPositionen")).IsCurrentCellInEditMode ? null
					: ((DataSet)m.GetType().GetProperty("WorkingDataSet", Intern).GetValue(m)).Tables["TVorgangDetail"].Rows.Cast<DataRow>()
					.Where(r => Equals(r["_vew_Artikel Nr"], "BZ-7")).Select(r => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}|{1:0.00}", r["_vew_Bezeichnung"], r["_vewcy2_Preis"])).FirstOrDefault());
			Assert.Equal("Brotzeitbrett Buche|12.00", zeile);
			programm.Lauf.ImFenster("VorgangDiskret", Abbrechen, nurAnstossen: true);
			programm.Geschlossen("VorgangDiskret");
		}

		/// <summary>Die Bildschirmmitten der Zellen (Argument: Spalte|Spalte) der neuen Positionszeile („x y x y“ für xdotool).</summary>
		private static string ZellenAmBildschirm(Form maske)
		{
			var raster = Sichtbar((DataGridView)Feld(maske, "DGVPositionen"));
			return string.Join(" ", Programmlauf.Argument.Split('|').Select(s =>
			{
				Rectangle zelle = raster.GetCellDisplayRectangle(raster.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == s).Index, raster.NewRowIndex, true);
				Point mitte = raster.PointToScreen(new Point(zelle.X + zelle.Width / 2, zelle.Y + zelle.Height / 2));
				return mitte.X + " " + mitte.Y;
			}));
		}

		internal static void Xdotool(string befehl)
		{
			using (var xdotool = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("xdotool", befehl) { UseShellExecute = false }))
				xdotool.WaitForExit();
		}

		/// <summary>
		/// „Rechnung (neu)“ am Bildschirm (xdotool): in die Bezeichnung der neuen Zeile geklickt, „Montage“ getippt und mit der Maus in
		/// den Preis derselben Zeile geklickt: wie unter .NET übernimmt der Klick den Text, die Zeile ist eine Position, und die neue
		/// Zeile folgt (vorher öffnete das Verlassen die Suche der Bezeichnung, das Loslassen des Klicks brach sie ab, der Text war weg).
		/// Dann Preis 80 und Anzahl 2 per Klick in ihre Zelle: ohne Satz zählt die Position nicht (so gewollt); in MWSt „23“ und Tab, die
		/// leere Nachschlageliste lässt ihn mit Return stehen, und mit der Übernahme der Zeile zählt sie (vorher blieben die Summen 0, bis
		/// sich die Zeile noch einmal änderte); mit Kunde gespeichert, der zweite im selben Suchfeld über den markierten Text getippt.
		/// </summary>
		[Fact]
		public void Bezeichnung_in_der_neuen_Zeile_bleibt_nach_einem_Klick_in_eine_andere_Zelle()
		{
			int kunde = Kunde(programm, "Montagebau Ast");
			programm.Lauf.MenueeintragOeffnen("Rechnung (neu)");
			// Geklickt, bis die Zelle mit dem Fokus ihre Eingabe offen hat (nach dem Laden setzt die Maske den Fokus noch selbst; ein Klick
			// in die aktuelle Zelle öffnet sie), dann getippt.
			string zelle = null;
			string[] punkte = null;
			for (int i = 0; i < 10 && zelle != "Bezeichnung"; i++)
			{
				punkte = programm.Warten("VorgangDiskret", ZellenAmBildschirm, "Bezeichnung|Preis|Anzahl|MWSt").Split(' ');
				Xdotool($"mousemove {punkte[0]} {punkte[1]} click 1 sleep 1");
				zelle = programm.Lauf.ImFenster("VorgangDiskret", m =>
				{
					var raster = (DataGridView)Feld(m, "DGVPositionen");
					return raster.ContainsFocus && raster.IsCurrentCellInEditMode && raster.CurrentCellAddress.Y == raster.NewRowIndex ? raster.CurrentCell.OwningColumn.HeaderText : null;
				});
			}
			Assert.Equal("Bezeichnung", zelle);
			// Noch ein Klick in die offene Eingabe unmittelbar vor dem Tippen: unter Last nahm ein anderes Fenster des Programms den Fokus
			// des X-Servers dazwischen, und die Tasten gingen dorthin.
			Xdotool($"mousemove {punkte[0]} {punkte[1]} click 1 sleep 0.5 type --delay 60 Montage");
			Assert.True("Montage" == programm.Warten("VorgangDiskret", m => ((DataGridView)Feld(m, "DGVPositionen")).EditingControl?.Text == "Montage" ? "Montage" : null),
				programm.Lauf.ImFenster("VorgangDiskret", m => "Zelle: " + ((DataGridView)Feld(m, "DGVPositionen")).EditingControl?.Text + ", Fokus: " + m.ActiveControl?.Name));
			Xdotool($"mousemove {punkte[2]} {punkte[3]} click 1");
			string zeilen = null;
			for (int i = 0; i < 25 && zeilen != "Montage|2"; i++, Thread.Sleep(200))
				zeilen = programm.Lauf.ImFenster("VorgangDiskret", m =>
				{
					var raster = (DataGridView)Feld(m, "DGVPositionen");
					return string.Join(",", ((DataSet)m.GetType().GetProperty("WorkingDataSet", Intern).GetValue(m)).Tables["TVorgangDetail"].Rows.Cast<DataRow>()
						.Where(r => r.RowState != DataRowState.Deleted).Select(r => r["_vew_Bezeichnung"])) + "|" + raster.Rows.Count;
				});
			Assert.Equal("Montage|2", zeilen);
			Func<string, string> eingabe = text => programm.Warten("VorgangDiskret", m => ((DataGridView)Feld(m, "DGVPositionen")).EditingControl?.Text == Programmlauf.Argument ? Programmlauf.Argument : null, text);
			Xdotool("type --delay 60 80");
			Assert.Equal("80", eingabe("80"));
			Xdotool($"mousemove {punkte[4]} {punkte[5]} click 1 sleep 1 type --delay 60 2");
			Assert.Equal("2", eingabe("2"));
			Xdotool($"mousemove {punkte[6]} {punkte[7]} click 1 sleep 1");
			Assert.Equal("0.00|0.00|0.00", programm.Warten("VorgangDiskret", Summen));
			Xdotool("type --delay 60 23");
			Assert.Equal("23", eingabe("23"));
			Xdotool("key Tab");
			Assert.Equal("ja", programm.Warten("SearchWindow", f => f.Visible ? "ja" : null));
			Xdotool("key Return");
			programm.Geschlossen("SearchWindow");
			string summen = null;
			for (int i = 0; i < 50 && summen != "160.00|36.80|196.80"; i++, Thread.Sleep(200))
				summen = programm.Lauf.ImFenster("VorgangDiskret", Summen);
			Assert.Equal("160.00|36.80|196.80", summen);
			KundeSuchen(programm, kunde, "Montagebau Ast");
			// Im selben Suchfeld den Text markiert und „Zweit“ darübergetippt: die Suche öffnet wieder, Return wählt den anderen Kunden (vorher
			// suchte das Feld erst wieder, nachdem es leer war; der erste Kunde blieb).
			int zweiter = Kunde(programm, "Zweitbau Ast");
			string suchfeld = programm.Warten("VorgangDiskret", m => { var f = Sichtbar((Control)Feld(Feld(m, "Kunde"), "Suchfeld")); Point p = f.PointToScreen(new Point(f.Width / 2, f.Height / 2)); return p.X + " " + p.Y; });
			Xdotool($"mousemove {suchfeld} click 1 sleep 0.5 key ctrl+a type --delay 60 Zweit");
			Assert.Equal("ja", programm.Warten("SearchWindow", f => f.Visible ? "ja" : null));
			Xdotool("key Return");
			programm.Geschlossen("SearchWindow");
			Assert.Equal(zweiter.ToString(), programm.Warten("VorgangDiskret", m => ((dynamic)Feld(m, "Kunde")).PersonID.ToString() == Programmlauf.Argument ? Programmlauf.Argument : null, zweiter.ToString()));
			Speichern(programm);
			Assert.Equal("196.80|Montage 2.00 80.00 0.23", string.Join("|", Db.Tabelle(programm.Lauf.MandantDb, "SELECT [TVorgang].[BetragZahlung],[Bezeichnung],[Anzahl],[Preis],[MWSt] " +
				$"FROM [TVorgang] INNER JOIN [TVorgangDetail] ON [TVorgangDetail].[VorgangID]=[TVorgang].[VorgangID] WHERE [PersonID_Fremd]={zweiter}").Rows.Cast<DataRow>()
				.Select(r => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.00}|{1} {2:0.00} {3:0.00} {4:0.00}", r[0], r[1], r[2], r[3], r[4]))));
		}

		/// <summary>
		/// „Rechnung (neu)“: ein Klick auf den Knopf am rechten Rand der Zelle MWSt der neuen Zeile öffnet die Nachschlageliste; dort
		/// eine Zeile gewählt, nimmt Return im Feld sie (nicht das Raster, das sonst die Eingabe schloss) und die Zeile trägt ihren Satz.
		/// Derselbe Satz so für eine zweite Zeile mit Anzahl und Preis: ohne Meldung („Fehler in den Daten oder fehlerhafte Rekursion!“),
		/// sie zählt in der Summe. In der neuen Zeile „1“ getippt und Tab: die Liste zeigt den Satz 19 % (Wert 0.19; sie verglich den
		/// getippten Text mit „0.01“ und blieb leer), gewählt trägt die Zeile ihn; ebenso mit Pos1 vor Tab. „16“ und Tab, ein einziger
		/// Treffer: die Nachschlagesuche übernimmt ihn ohne Liste (vorher zeigte sie die Liste mit der einen Zeile). Ebenso der Knopf der
		/// Zelle mit 16.00% (die Liste blieb einmal leer, sie verglich den Text „7.00%“): der Satz gleich wieder, ohne Liste.
		/// </summary>
		[Fact]
		public void MWSt_aus_der_Liste_am_Knopf_der_Zelle_mit_Return()
		{
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				db.InsertData("TArtikelMWSt_FixedChoice", new[] { "Bezeichnung", "Wert", "Geloescht" }, new object[] { "7 % Knopf", 0.07, false }, true, false);
				db.InsertData("TArtikelMWSt_FixedChoice", new[] { "Bezeichnung", "Wert", "Geloescht" }, new object[] { "19 % getippt", 0.19, false }, true, false);
				db.InsertData("TArtikelMWSt_FixedChoice", new[] { "Bezeichnung", "Wert", "Geloescht" }, new object[] { "16 % einzeln", 0.16, false }, true, false);
			}
			programm.Lauf.MenueeintragOeffnen("Rechnung (neu)");
			Assert.Equal("0.07", SatzAusDerListe(null));
			// Eine zweite Zeile mit Anzahl und Preis (steht schon in der Tabelle), dann derselbe Satz: ohne Meldung gerechnet, in der Summe.
			programm.Lauf.ImFenster("VorgangDiskret", EingabeUndTab, nurAnstossen: true, argument: "Anzahl|2");
			Thread.Sleep(1000);
			programm.Lauf.ImFenster("VorgangDiskret", m =>
			{
				var raster = Sichtbar((DataGridView)Feld(m, "DGVPositionen"));
				raster.CurrentCell = raster.Rows[1].Cells.Cast<DataGridViewCell>().Single(c => c.OwningColumn.HeaderText == "Preis");
				raster.BeginEdit(true);
				Sichtbar(raster.EditingControl).Text = "25";
				typeof(Control).GetMethod("WndProc", Intern).Invoke(raster, new object[] { Message.Create(raster.Handle, 0x100, (IntPtr)Keys.Tab, IntPtr.Zero) });
				return null;
			}, nurAnstossen: true);
			Thread.Sleep(1000);
			Assert.Equal("0.07,0.07", SatzAusDerListe("1"));
			string summe = null;
			for (int i = 0; i < 50 && summe != "53.50"; i++, Thread.Sleep(200))
				summe = programm.Lauf.ImFenster("VorgangDiskret", m => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.00}",
					((DataSet)m.GetType().GetProperty("WorkingDataSet", Intern).GetValue(m)).Tables[0].Rows[0]["BetragGesamt"]));
			Assert.Equal("53.50", summe);
			Assert.Equal("0.07,0.07,0.19", SatzAusDerListe(null, "1", "19 % getippt"));
			// „1“, Pos1, Tab: die Liste zeigt den Satz ebenso (sie suchte den geparsten Wert „0.01“ und blieb leer).
			Assert.Equal("0.07,0.07,0.19,0.19", SatzAusDerListe(null, "1|Pos1", "19 % getippt"));
			// „16“, Tab: ein Treffer (die anderen Tests legen 7 % und 19 % an), die Nachschlagesuche übernimmt ihn ohne Liste.
			Assert.Equal("0.07,0.07,0.19,0.19,0.16", SatzAusDerListe(null, "16", null));
			// Der Knopf einer Zelle mit Satz (16.00%): ein Treffer, der Satz ohne Liste (sie verglich einmal den Text „7.00%“ und blieb leer).
			Assert.Equal("0.07,0.07,0.19,0.19,0.16", SatzAusDerListe("4", satz: null));
			programm.Lauf.ImFenster("VorgangDiskret", Abbrechen, nurAnstossen: true);
			programm.Geschlossen("VorgangDiskret");
		}

		/// <summary>
		/// Am Knopf der Zelle MWSt (Argument: Zeile, sonst die neue) die Nachschlageliste, dort „7 % Knopf“, Return im Feld, Tab; gibt
		/// die Sätze der Positionen. Mit getippt: der Text in MWSt der neuen Zeile (mit „|Pos1“ danach die Taste Pos1) und Tab öffnet
		/// die Liste, dort der Satz. Ohne Satz: die Suche übernimmt ihn ohne Liste (ein Treffer), kein Suchfenster ist offen.
		/// </summary>
		private string SatzAusDerListe(string zeile, string getippt = null, string satz = "7 % Knopf")
		{
			// Getippt: Zeichen für Zeichen ins Eingabefeld der Zelle (wie am Bildschirm steht die Einfügemarke dahinter), dann Tab.
			if (getippt != null)
				programm.Lauf.ImFenster("VorgangDiskret", m =>
				{
					var raster = Sichtbar((DataGridView)Feld(m, "DGVPositionen"));
					raster.CurrentCell = raster.Rows[raster.NewRowIndex].Cells.Cast<DataGridViewCell>().Single(c => c.OwningColumn.HeaderText == "MWSt");
					raster.BeginEdit(true);
					Control feld = Sichtbar(raster.EditingControl);
					foreach (char zeichen in Programmlauf.Argument.Split('|')[0])
						typeof(Control).GetMethod("WndProc", Intern).Invoke(feld, new object[] { Message.Create(feld.Handle, 0x102, (IntPtr)zeichen, IntPtr.Zero) });
					// „|Pos1“: danach die Taste Pos1, die Einfügemarke steht vor dem Text.
					if (Programmlauf.Argument.EndsWith("|Pos1"))
					{
						typeof(Control).GetMethod("WndProc", Intern).Invoke(feld, new object[] { Message.Create(feld.Handle, 0x100, (IntPtr)Keys.Home, IntPtr.Zero) });
						Assert.Equal(0, ((TextBoxBase)feld).SelectionStart);
					}
					typeof(Control).GetMethod("WndProc", Intern).Invoke(raster, new object[] { Message.Create(raster.Handle, 0x100, (IntPtr)Keys.Tab, IntPtr.Zero) });
					return null;
				}, nurAnstossen: true, argument: getippt);
			else
				programm.Lauf.ImFenster("VorgangDiskret", m =>
				{
					var raster = Sichtbar((DataGridView)Feld(m, "DGVPositionen"));
					raster.CurrentCell = raster.Rows[Programmlauf.Argument == null ? raster.NewRowIndex : int.Parse(Programmlauf.Argument)].Cells.Cast<DataGridViewCell>().Single(c => c.OwningColumn.HeaderText == "MWSt");
					Rectangle zelle = raster.GetCellDisplayRectangle(raster.CurrentCell.ColumnIndex, raster.CurrentCell.RowIndex, false);
					IntPtr ort = (IntPtr)(((zelle.Y + zelle.Height / 2) << 16) | (zelle.Right - 5));
					foreach (int taste in new[] { 0x201, 0x202 })
						typeof(Control).GetMethod("WndProc", Intern).Invoke(raster, new object[] { Message.Create(raster.Handle, taste, (IntPtr)1, ort) });
					return null;
				}, nurAnstossen: true, argument: zeile);
			if (satz == null)
			{
				// Ein Suchfenster, das doch aufginge, stünde nach 3 s.
				Thread.Sleep(3000);
				string saetze = Saetze();
				Assert.Throws<TimeoutException>(() => programm.Lauf.ImFenster("SearchWindow", f => "offen", TimeSpan.Zero));
				return saetze;
			}
			string gewaehlt = null;
			for (int i = 0; i < 100 && gewaehlt == null; i++, Thread.Sleep(200))
				gewaehlt = programm.Lauf.ImFenster("SearchWindow", f =>
				{
					DataGridViewRow zeile = f.Controls.OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>().FirstOrDefault(z => z.Cells.Cast<DataGridViewCell>().Any(c => Equals(c.Value, Programmlauf.Argument)));
					if (!f.Visible || zeile == null)
						return null;
					Sichtbar(zeile.DataGridView).CurrentCell = zeile.Cells[0];
					return "gewählt";
				}, argument: satz);
			Assert.Equal("gewählt", gewaehlt);
			// Die Liste zeigt ihre Spalten, wie die Namen es sagen (wie die Listen des Programms): keine inneren Namen (_vprc_Wert),
			// vorn Bezeichnung und Wert, der Wert in Prozent.
			if (getippt != null)
				Assert.Equal("Bezeichnung|Wert|19.00%", programm.Lauf.ImFenster("SearchWindow", f =>
				{
					DataGridView liste = Sichtbar(f.Controls.OfType<DataGridView>().Single());
					var spalten = liste.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
					DataGridViewRow gewaehlte = liste.Rows.Cast<DataGridViewRow>().First(z => z.Cells.Cast<DataGridViewCell>().Any(c => Equals(c.Value, Programmlauf.Argument)));
					return string.Join("|", spalten.Select(c => c.HeaderText).Where(u => u.StartsWith("_")).Concat(spalten.Take(2).Select(c => c.HeaderText)))
						+ "|" + gewaehlte.Cells[spalten[1].Index].FormattedValue;
				}, argument: satz));
			programm.Lauf.ImFenster("VorgangDiskret", m =>
			{
				Control feld = Sichtbar(((DataGridView)Feld(m, "DGVPositionen")).EditingControl);
				typeof(Control).GetMethod("WndProc", Intern).Invoke(feld, new object[] { Message.Create(feld.Handle, 0x100, (IntPtr)Keys.Return, IntPtr.Zero) });
				return null;
			}, nurAnstossen: true);
			programm.Geschlossen("SearchWindow");
			// Im Feld steht der gewählte Satz; Tab übernimmt ihn in die Zeile (in einer bestehenden Zeile übernimmt ihn schon Return, nach
			// dem getippten Tab geht die Liste mit ihm weiter).
			if (zeile == null && getippt == null)
			{
				string feld = null;
				for (int i = 0; i < 50 && string.IsNullOrEmpty(feld); i++, Thread.Sleep(200))
					feld = programm.Lauf.ImFenster("VorgangDiskret", m => ((DataGridView)Feld(m, "DGVPositionen")).EditingControl?.Text);
				Assert.Equal("7.00%", feld);
				programm.Lauf.ImFenster("VorgangDiskret", m =>
				{
					var raster = Sichtbar((DataGridView)Feld(m, "DGVPositionen"));
					typeof(Control).GetMethod("WndProc", Intern).Invoke(raster, new object[] { Message.Create(raster.Handle, 0x100, (IntPtr)Keys.Tab, IntPtr.Zero) });
					return null;
				}, nurAnstossen: true);
			}
			return Saetze();
		}

		/// <summary>Die Sätze der Positionen, sobald das Raster keine Zelle mehr bearbeitet (sonst null).</summary>
		private string Saetze()
		{
			string mwst = null;
			for (int i = 0; i < 50 && mwst == null; i++, Thread.Sleep(200))
				mwst = programm.Lauf.ImFenster("VorgangDiskret", m => ((DataGridView)Feld(m, "DGVPositionen")).IsCurrentCellInEditMode ? null
					: string.Join(",", ((DataSet)m.GetType().GetProperty("WorkingDataSet", Intern).GetValue(m)).Tables["TVorgangDetail"].Rows.Cast<DataRow>()
					.Select(r => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.00}", r["_vewprc_MWSt"]))));
			return mwst;
		}

		/// <summary>
		/// „Rechnung (neu)“: ein Freitext über „Artikel suchen...“ kommt als eine Zeile, ohne Meldung; eine Artikelkombination (Artikeltyp 5,
		/// wie „Artikelkombination (neu)“ sie speichert) über ihre Bezeichnung in der neuen Zeile gesucht und gewählt: an ihrer Stelle steht
		/// ihre Stückliste mit deren Anzahl und dem Preis des Teils (Preisgruppe 1, vorher ohne Preis), ein Teil mit festem Preis mit diesem
		/// (vorher der seiner Preisgruppe: die Suche las die Preise der Stückliste nicht), die Summen zählen sie.
		/// </summary>
		[Fact]
		public void Freitext_und_Artikelkombination_aus_der_Suche_einfuegen()
		{
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				int artikel = db.InsertData("TArtikel", new[] { "ArtikelTyp_FixedChoiceID", "Nummer", "Bezeichnung", "DecimalPlace" }, new object[] { 1, "KB-1", "Regalboden", 2 }, true, false);
				int kombi = db.InsertData("TArtikel", new[] { "ArtikelTyp_FixedChoiceID", "Nummer", "Bezeichnung" }, new object[] { 5, "KS-1", "Regalsatz" }, true, false);
				db.InsertData("TArtikelPreisVK", new[] { "ArtikelID", "ArtikelPreisGruppe_FixedChoiceID", "Netto", "Brutto" }, new object[] { artikel, 1, 12.5m, 14.88m }, true, false);
				// Ein Teil mit festem Preis („Preisvorgabe aus Preisgruppe“ der Kombination): er kommt mit diesem, nicht mit dem seiner Preisgruppe.
				int winkel = db.InsertData("TArtikel", new[] { "ArtikelTyp_FixedChoiceID", "Nummer", "Bezeichnung", "DecimalPlace" }, new object[] { 1, "KB-2", "Winkel", 2 }, true, false);
				db.InsertData("TArtikelPreisVK", new[] { "ArtikelID", "ArtikelPreisGruppe_FixedChoiceID", "Netto", "Brutto" }, new object[] { winkel, 1, 3m, 3.57m }, true, false);
				db.InsertData("TArtikelSetDetail", new[] { "ArtikelID_Kopf", "ArtikelID", "Nummer", "Bezeichnung", "Anzahl", "MWSt", "Sichtbar", "PositionIntern", "Netto", "Brutto" }, new object[] { kombi, winkel, "KB-2", "Winkel", 8.0, 0.19m, true, "0020", 2.5m, 2.98m }, true, false);
				// Der erste Teil (PositionIntern 0010) nach dem zweiten angelegt: er kommt trotzdem zuerst (vorher in der Reihenfolge der Datensätze).
				db.InsertData("TArtikelSetDetail", new[] { "ArtikelID_Kopf", "ArtikelID", "Nummer", "Bezeichnung", "Anzahl", "MWSt", "Sichtbar", "PositionIntern" }, new object[] { kombi, artikel, "KB-1", "Regalboden", 4.0, 0.19m, true, "0010" }, true, false);
				db.InsertData("TArtikel", new[] { "ArtikelTyp_FixedChoiceID", "Nummer", "Bezeichnung" }, new object[] { 7, "FX-1", "Montage nach Aufwand" }, true, false);
			}
			programm.Lauf.MenueeintragOeffnen("Rechnung (neu)");
			Assert.Equal("0.00|0.00|0.00", ArtikelEinfuegen(programm, "FX-1"));
			BezeichnungSuchen("Regalsa", "KS-1");
			// Die Zeile der Suche steht nicht mehr als leere Position daneben: sie nimmt den Teil der Stückliste auf.
			string zeilen = null;
			for (int i = 0; i < 50 && zeilen != "FX-1|1|,KB-1|4|12.50,KB-2|8|2.50"; i++, Thread.Sleep(200))
				zeilen = programm.Lauf.ImFenster("VorgangDiskret", m => string.Join(",", ((DataGridView)Feld(m, "DGVPositionen")).Rows.Cast<DataGridViewRow>()
					.Where(r => !r.IsNewRow).Select(r => (DataRowView)r.DataBoundItem)
					.Select(v => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}|{1}|{2:0.00}", v["_vew_Artikel Nr"], v["_vewflt2_Anzahl"], v["_vewcy2_Preis"]))));
			Assert.Equal("FX-1|1|,KB-1|4|12.50,KB-2|8|2.50", zeilen);
			string summen = null;
			for (int i = 0; i < 50 && summen != "70.00|13.30|83.30"; i++, Thread.Sleep(200))
				summen = programm.Lauf.ImFenster("VorgangDiskret", Summen);
			Assert.Equal("70.00|13.30|83.30", summen);
			programm.Lauf.ImFenster("VorgangDiskret", Abbrechen, nurAnstossen: true);
			programm.Geschlossen("VorgangDiskret");
		}

		/// <summary>
		/// „Rechnung (neu)“: zwei im Auswahlfenster von „Artikel suchen...“ markierte Artikel (nach „Nummer“ sortiert) kommen mit den
		/// Positionen 1 und 2 (vorher beide 1: ihre Zeilen entstehen vor der ersten Übernahme); ohne Menge zählen sie in keiner Summe (die
		/// Suche setzt keine), mit der Menge 1 je Zeile beide; so gespeichert. Die Lieferadresse des Kunden steht in der Lieferanschrift seiner Suche und, mit der dort geänderten Straße, im gespeicherten Vorgang;
		/// wieder geöffnet zeigt die Lieferanschrift sie. Beim Bearbeiten ein anderer Kunde gewählt: gespeichert trägt der Vorgang ihn.
		/// </summary>
		[Fact]
		public void Zwei_markierte_Artikel_aus_der_Suche_stehen_mit_ihren_Positionen()
		{
			int kunde = Kunde(programm, "Markthalle Zwei");
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				db.InsertData("TPersonAdresse", new[] { "PersonID", "PersonAdresseTyp_FixedChoiceID", "Firma", "Strasse", "PLZ", "Ort" }, new object[] { kunde, 1, "Markthalle Lager", "Hafenweg 2", "20457", "Hamburg" }, true, false);
				// Seine Zusätze mit Kundennummer, wie „Kunde (neu)“ sie anlegt.
				db.InsertData("TPersonFremdZusaetze", new[] { "PersonID", "Nummer" }, new object[] { kunde, "K-MZ2" }, true, false);
				int mwst = db.InsertData("TArtikelMWSt_FixedChoice", new[] { "Bezeichnung", "Wert", "Geloescht" }, new object[] { "19 % Markiert", 0.19, false }, true, false);
				foreach (object[] a in new[] { new object[] { "MA-1", 10m, 11.9m }, new object[] { "MA-2", 20m, 23.8m } })
				{
					int artikel = db.InsertData("TArtikel", new[] { "ArtikelTyp_FixedChoiceID", "Nummer", "Bezeichnung", "ArtikelMWSt_FixedChoiceID", "DecimalPlace" }, new object[] { 1, a[0], "Markiert " + a[0], mwst, 2 }, true, false);
					db.InsertData("TArtikelPreisVK", new[] { "ArtikelID", "ArtikelPreisGruppe_FixedChoiceID", "Netto", "Brutto" }, new object[] { artikel, 1, a[1], a[2] }, true, false);
				}
			}
			programm.Lauf.MenueeintragOeffnen("Rechnung (neu)");
			KundeSuchen(programm, kunde, "Markthalle Zwei");
			// Vorher blieb die Lieferanschrift leer: die Kundensuche lieferte keine Lieferadresse.
			Assert.Equal("Markthalle Zwei|Markthalle Lager|Hafenweg 2|20457|Hamburg", programm.Lauf.ImFenster("VorgangDiskret", m =>
			{
				dynamic k = Feld(m, "Kunde");
				return string.Join("|", (string)k.Firma, (string)k.LieferFirma, (string)k.LieferStrasse, (string)k.LieferPLZ, (string)k.LieferOrt);
			}));
			programm.Lauf.ImFenster("VorgangDiskret", ArtikelSuchen, nurAnstossen: true);
			string gewaehlt = null;
			for (int i = 0; i < 100 && gewaehlt == null; i++, Thread.Sleep(200))
				gewaehlt = programm.Lauf.ImFenster("SearchWindow", Artikel.ArtikelMenueTests.SortiertWaehlen, argument: "MA-1,MA-2");
			Assert.Equal("gewählt", gewaehlt);
			programm.Geschlossen("SearchWindow");
			string zeilen = null;
			for (int i = 0; i < 50 && zeilen != "1|MA-1,2|MA-2"; i++, Thread.Sleep(200))
				zeilen = programm.Lauf.ImFenster("VorgangDiskret", m => string.Join(",", Sichtbar((DataGridView)Feld(m, "DGVPositionen")).Rows.Cast<DataGridViewRow>()
					.Where(r => !r.IsNewRow).Select(r => (DataRowView)r.DataBoundItem).Select(v => v["_vew_Position"] + "|" + v["_vew_Artikel Nr"])));
			Assert.Equal("1|MA-1,2|MA-2", zeilen);
			Assert.Equal("0.00|0.00|0.00", programm.Lauf.ImFenster("VorgangDiskret", Summen));
			programm.Lauf.ImFenster("VorgangDiskret", Menge, argument: "MA-1");
			Assert.Equal("30.00|5.70|35.70", programm.Lauf.ImFenster("VorgangDiskret", Menge, argument: "MA-2"));
			// Die Lieferstraße geändert (vorher zeigte das Feld nur die Suche, die Änderung ging verloren).
			programm.Lauf.ImFenster("VorgangDiskret", Lieferstrasse, argument: "Torweg 5");
			Speichern(programm);
			Assert.Equal("1 MA-1|2 MA-2", string.Join("|", Db.Tabelle(programm.Lauf.MandantDb, "SELECT [Position],[Nummer] FROM [TVorgangDetail] INNER JOIN [TVorgang] " +
				$"ON [TVorgang].[VorgangID] = [TVorgangDetail].[VorgangID] WHERE [PersonID_Fremd]={kunde} ORDER BY [PositionIntern]").Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1])));
			// Vorher hielt der Vorgang keine Lieferadresse (TVorgangLieferAdresse blieb leer), dann die der Suche statt der geänderten.
			Assert.Equal("Markthalle Lager|Torweg 5|20457|Hamburg", string.Join(",", Db.Tabelle(programm.Lauf.MandantDb, "SELECT [TVorgangLieferAdresse].* FROM [TVorgangLieferAdresse] " +
				$"INNER JOIN [TVorgang] ON [TVorgang].[VorgangID] = [TVorgangLieferAdresse].[VorgangID] WHERE [PersonID_Fremd]={kunde}").Rows.Cast<DataRow>().Select(r => string.Join("|", r["Firma"], r["Strasse"], r["PLZ"], r["Ort"]))));
			// Über „Aufträge (verwalten)“ ▸ Bearbeiten wieder geöffnet zeigt die Lieferanschrift die Zeile des Vorgangs (vorher blieb sie leer).
			string nummer = (string)Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [VorgangNummer] FROM [TVorgang] WHERE [PersonID_Fremd]={kunde}").Rows[0][0];
			programm.Lauf.MenueeintragOeffnen("Aufträge (verwalten)");
			string bereit = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); bereit == null && DateTime.Now < bis; Thread.Sleep(500))
				bereit = programm.Lauf.ImFenster("VorgangVerwaltung", Bereit, argument: nummer);
			programm.Lauf.ImFenster("VorgangVerwaltung", Bearbeiten, nurAnstossen: true, argument: nummer);
			string liefer = null;
			for (int i = 0; i < 50 && liefer != "Markthalle Lager|Torweg 5"; i++, Thread.Sleep(200))
				liefer = programm.Lauf.ImFenster("VorgangDiskret", Lieferstrasse);
			Assert.Equal("Markthalle Lager|Torweg 5", liefer);
			// Beim Bearbeiten geändert und gespeichert landet die Straße in der Zeile.
			programm.Lauf.ImFenster("VorgangDiskret", Lieferstrasse, argument: "Torweg 7");
			Speichern(programm);
			Assert.Equal("Torweg 7", Db.Tabelle(programm.Lauf.MandantDb, "SELECT [TVorgangLieferAdresse].[Strasse] FROM [TVorgangLieferAdresse] " +
				$"INNER JOIN [TVorgang] ON [TVorgang].[VorgangID] = [TVorgangLieferAdresse].[VorgangID] WHERE [PersonID_Fremd]={kunde}").Rows[0][0]);
			// Beim Bearbeiten einen anderen Kunden (ohne Lieferadresse) gewählt und gespeichert: der Vorgang trägt ihn, ohne Lieferadresse (vorher
			// „Cannot make this change because constraints are enforced on relation TVorgang_TPersonFremdZusaetze …“, Unbehandelter Fehler).
			int zweiter = Kunde(programm, "Markthalle Drei");
			programm.Lauf.ImFenster("VorgangVerwaltung", Bearbeiten, nurAnstossen: true, argument: nummer);
			KundeSuchen(programm, zweiter, "Markthalle Drei");
			Speichern(programm);
			Assert.Equal($"{nummer}|Markthalle Drei|0", string.Join("|", Db.Tabelle(programm.Lauf.MandantDb, "SELECT [VorgangNummer],[Firma],(SELECT COUNT(*) FROM [TVorgangLieferAdresse] " +
				$"WHERE [TVorgangLieferAdresse].[VorgangID] = [TVorgang].[VorgangID]) FROM [TVorgang] WHERE [PersonID_Fremd]={zweiter}").Rows[0].ItemArray));
			programm.Lauf.ImFenster("VorgangVerwaltung", Schliessen, nurAnstossen: true);
			programm.Geschlossen("VorgangVerwaltung");
		}

		/// <summary>Die Lieferstraße der Kundensuche: mit Argument überschrieben, wie ein Benutzer das Feld (in Sicht gerollt) beschreibt; gibt Firma|Straße der Lieferanschrift.</summary>
		private static string Lieferstrasse(Form maske)
		{
			dynamic kunde = Feld(maske, "Kunde");
			var strasse = (Control)Feld(kunde, "_LieferStrasse");
			if (Programmlauf.Argument != null)
			{
				strasse.Focus();
				Application.DoEvents();
				Sichtbar(strasse).Text = Programmlauf.Argument;
			}
			return kunde.LieferFirma + "|" + kunde.LieferStrasse;
		}

		/// <summary>
		/// Im Auswahlfenster der Suche, sobald es die Zeilen der Nummern (Argument: durch Komma getrennt) zeigt: ohne Sortierung diese Zeilen
		/// markiert und OK; gibt die Überschriften seiner sichtbaren Spalten und, nach „/“, die der Preisansicht darunter.
		/// </summary>
		private static string UnsortiertWaehlen(Form fenster)
		{
			Button ok = fenster.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().FirstOrDefault(b => b.Text == "OK");
			DataGridView raster = fenster.Controls.OfType<DataGridView>().Single();
			string[] nummern = Programmlauf.Argument.Split(',');
			DataGridViewRow[] zeilen = raster.Rows.Cast<DataGridViewRow>().Where(z => nummern.Contains(z.Cells["Nummer"].Value as string)).ToArray();
			DataGridView preise = (DataGridView)Feld(Feld(fenster, "ExtraView"), "okGrid1");
			if (!fenster.Visible || ok == null || !ok.CanSelect || zeilen.Length != nummern.Length || preise.Rows.Count == 0)
				return null;
			string preisspalten = string.Join("|", Sichtbar(preise).Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.HeaderText));
			Sichtbar(raster).ClearSelection();
			foreach (DataGridViewRow zeile in zeilen)
				zeile.Selected = true;
			string spalten = string.Join("|", raster.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.HeaderText)) + " / " + preisspalten;
			Sichtbar(ok).PerformClick();
			return spalten;
		}

		/// <summary>
		/// „Rechnung (neu)“: drei im Auswahlfenster von „Artikel suchen...“ markierte Artikel, ohne das Fenster zu sortieren: sie kommen in
		/// der Reihenfolge, in der das Fenster sie zeigt (nach Nummer), mit den Positionen 1 bis 3 (vorher umgekehrt: ohne Sortierung nahm
		/// die Suche ihre Suchspalte absteigend). Das Fenster zeigt Nummer, Bezeichnung, Einheit und MWSt, nicht den Schlüssel und die Art,
		/// die die Übernahme unter ihrem Namen liest (vorher vorn „Artikel“ und „ArtikelTyp“); ebenso zeigt seine Preisansicht Netto und
		/// Brutto ohne die Schlüssel (vorher ArtikelPreisVK, Artikel, ArtikelPreisGruppe).
		/// </summary>
		[Fact]
		public void Drei_markierte_Artikel_ohne_Sortierung_kommen_in_der_Reihenfolge_des_Fensters()
		{
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
				foreach (string nummer in new[] { "UA-1", "UA-2", "UA-3" })
				{
					int artikel = db.InsertData("TArtikel", new[] { "ArtikelTyp_FixedChoiceID", "Nummer", "Bezeichnung", "DecimalPlace" }, new object[] { 1, nummer, "Unsortiert " + nummer, 2 }, true, false);
					db.InsertData("TArtikelPreisVK", new[] { "ArtikelID", "ArtikelPreisGruppe_FixedChoiceID", "Netto", "Brutto" }, new object[] { artikel, 1, 10m, 11.9m }, true, false);
				}
			programm.Lauf.MenueeintragOeffnen("Rechnung (neu)");
			programm.Lauf.ImFenster("VorgangDiskret", ArtikelSuchen, nurAnstossen: true);
			string gewaehlt = null;
			for (int i = 0; i < 100 && gewaehlt == null; i++, Thread.Sleep(200))
				gewaehlt = programm.Lauf.ImFenster("SearchWindow", UnsortiertWaehlen, argument: "UA-1,UA-2,UA-3");
			Assert.Equal("Nummer|Bezeichnung|Einheit|MWSt / Netto|Brutto", gewaehlt);
			programm.Geschlossen("SearchWindow");
			string zeilen = null;
			for (int i = 0; i < 50 && (zeilen ?? "").Split(',').Length < 3; i++, Thread.Sleep(200))
				zeilen = programm.Lauf.ImFenster("VorgangDiskret", m => string.Join(",", Sichtbar((DataGridView)Feld(m, "DGVPositionen")).Rows.Cast<DataGridViewRow>()
					.Where(r => !r.IsNewRow).Select(r => (DataRowView)r.DataBoundItem).Select(v => v["_vew_Position"] + "|" + v["_vew_Artikel Nr"])));
			programm.Lauf.ImFenster("VorgangDiskret", Abbrechen, nurAnstossen: true);
			programm.Geschlossen("VorgangDiskret");
			Assert.Equal("1|UA-1,2|UA-2,3|UA-3", zeilen);
		}

		/// <summary>
		/// Ohne Kunde speichert die Maske nicht: sie meldet es selbst und bleibt offen. Ihr Positionsraster zeigt schon beim Öffnen nur
		/// die Spalten der Position, nicht deren Schlüssel (Tab aus der letzten Spalte führt in „Position“ der neuen Zeile). Im rollenden
		/// Kundenteil bringt Tab jedes Feld ganz in Sicht.
		/// </summary>
		[Fact]
		public void Ohne_Kunde_meldet_die_Maske_den_fehlenden_Kunden()
		{
			programm.Lauf.MenueeintragOeffnen("Rechnung (neu)");
			Assert.Equal("Position|Anzahl|Artikel Nr|Einheit|Bezeichnung|Preis|MWSt", programm.Lauf.ImFenster("VorgangDiskret", Artikel.ArtikelMenueTests.Spalten, argument: "DGVPositionen"));
			// Der Kundenteil rollt: in „Vorname“ geklickt und mit Tab über Nachname, Firma nach „Zusatz1“ (unter dem Rand der Gruppe)
			// kommt jedes Feld ganz in Sicht und nimmt die Eingabe.
			Assert.Equal("_Vorname", programm.Lauf.ImFenster("VorgangDiskret", m => { Sichtbar((Control)Feld(Feld(m, "Kunde"), "_Vorname")).Focus(); return ((ContainerControl)Feld(m, "Kunde")).ActiveControl.Name; }));
			foreach (string feld in new[] { "_Nachname", "_Firma", "_Zusatz1" })
			{
				Assert.Null(programm.Lauf.ImFenster("VorgangDiskret", TabImKunden));
				Assert.Equal(feld, programm.Lauf.ImFenster("VorgangDiskret", m => ((ContainerControl)Feld(m, "Kunde")).ActiveControl.Name));
			}
			Assert.Equal("Hinterhaus", programm.Lauf.ImFenster("VorgangDiskret", m => { Control z = Sichtbar((Control)Feld(Feld(m, "Kunde"), "_Zusatz1")); z.Text = "Hinterhaus"; return z.Text; }));
			programm.Lauf.ImFenster("VorgangDiskret", Erfassen, argument: ";;1;2");
			programm.Lauf.ImFenster("VorgangDiskret", Ok, nurAnstossen: true);
			string meldung = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); meldung == null && DateTime.Now < bis; Thread.Sleep(200))
				try { meldung = programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen, TimeSpan.Zero); } catch (TimeoutException) { }
			Assert.Contains("muß ein Kunde ausgewählt werden", meldung);
			Assert.Equal("offen", programm.Lauf.ImFenster("VorgangDiskret", f => f.Visible ? "offen" : "zu"));
			programm.Lauf.ImFenster("VorgangDiskret", Abbrechen, nurAnstossen: true);
			programm.Geschlossen("VorgangDiskret");
		}

		/// <summary>Tab im Feld des Kundenteils, das den Fokus hat, wie die Tastatur (das Feld nimmt die Taste selbst).</summary>
		private static string TabImKunden(Form maske)
		{
			Control feld = ((ContainerControl)Feld(maske, "Kunde")).ActiveControl;
			typeof(Control).GetMethod("WndProc", Intern).Invoke(feld, new object[] { Message.Create(feld.Handle, 0x100, (IntPtr)Keys.Tab, IntPtr.Zero) });
			return null;
		}

		private static string Abbrechen(Form maske)
		{
			Sichtbar((Control)Feld(maske, "OkButtonCancel"));
			((Form)maske).DialogResult = DialogResult.Cancel;
			maske.Close();
			return null;
		}
	}
}
