using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.Tests.Framework;
using static IxvoTia.Tests.Framework.ImPlugin;
using Xunit;

namespace IxvoTia.Tests.Artikel
{
	/// <summary>
	/// Die Artikel aus dem Hauptmenü des laufenden Programms (hinter der Lizenz): „Artikel (neu)“ und „Artikel (verwalten)“,
	/// „Renner und Penner (ansehen)“.
	/// Die Aktionen laufen in der Domäne des Plug-ins (KIT_Artikel).
	/// </summary>
	[Collection("Programm")]
	public class ArtikelMenueTests : IDisposable
	{
		private readonly HinterDerLizenz programm;
		public ArtikelMenueTests(HinterDerLizenz programm) { this.programm = programm; }

		public void Dispose() => programm.Aufraeumen("MessageBoxForm", "SearchWindow", "Settings", "ArtikelDiskret", "FahrzeugstammDiskret", "ArtikelKombinationDiskret", "ArtikelAuswertung", "ArtikelListChoices", "LabelOffsetDialog", "PrintSetupDialog", "ArtikelVerwaltung");

		/// <summary>In der Maske, sobald sie sichtbar ist: die Felder des Arguments (Feld=Wert|…) eingeben; gibt den Text des ersten Feldes.</summary>
		private static string Eingeben(Form maske)
		{
			if (!maske.Visible)
				return null;
			string[][] felder = Programmlauf.Argument.Split('|').Select(f => f.Split('=')).ToArray();
			foreach (string[] feld in felder)
				Sichtbar(ArtikelMasken.Feld<Control>(maske, feld[0])).Text = feld[1];
			return ArtikelMasken.Feld<Control>(maske, felder[0][0]).Text;
		}

		/// <summary>Schließt die Maske mit ihrem Befehl OK (speichert; seine Schaltfläche sichtbar).</summary>
		private static string Ok(Form maske)
		{
			Sichtbar(ArtikelMasken.Feld<Control>(maske, "OkButtonOK"));
			ArtikelMasken.Feld<dynamic>(maske, "CmdOk").PerformExecute();
			return null;
		}

		/// <summary>Die Werte einer Spalte (Argument Raster|Spalte) einer Liste der Verwaltung (leer, solange sie im Hintergrund lädt).</summary>
		private static string Spalte(Form verwaltung)
		{
			string[] liste = Programmlauf.Argument.Split('|');
			return string.Join(",", ArtikelMasken.Feld<DataGridView>(verwaltung, liste[0]).Rows.Cast<DataGridViewRow>()
				.Where(r => !r.IsNewRow).Select(r => ((DataRowView)r.DataBoundItem)[liste[1]]));
		}

		/// <summary>
		/// Öffnet den Menüeintrag neu, gibt die Felder ein (bis die Maske den ersten Wert zeigt) und speichert mit OK ohne Meldung;
		/// dann listet die Verwaltung des Menüeintrags verwaltung den ersten Wert in ihrer Liste (Raster|Spalte).
		/// </summary>
		private void AnlegenUndFinden(string neu, string maske, string felder, string verwaltung, string liste)
		{
			programm.Lauf.MenueeintragOeffnen(neu);
			Oeffnen(maske, felder);
			Speichern(maske);
			Finden(felder.Split('|')[0].Split('=')[1], verwaltung, liste);
		}

		/// <summary>Gibt in der geöffneten Maske die Felder ein (bis sie den ersten Wert zeigt).</summary>
		private void Oeffnen(string maske, string felder)
		{
			string wert = felder.Split('|')[0].Split('=')[1];
			string gezeigt = null;
			for (int i = 0; i < 50 && gezeigt != wert; i++, Thread.Sleep(200))
				gezeigt = programm.Lauf.ImFenster(maske, Eingeben, argument: felder);
			Assert.Equal(wert, gezeigt);
		}

		/// <summary>OK in der Maske: sie schließt sich ohne Meldung.</summary>
		private void Speichern(string maske)
		{
			programm.Lauf.ImFenster(maske, Ok, nurAnstossen: true);
			List<string> meldungen = programm.Geschlossen(maske);
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));
		}

		/// <summary>Die Verwaltung des Menüeintrags listet den Wert in ihrer Liste (Raster|Spalte); ist drucken genannt (die Überschrift im Menü
		/// „Drucken“), gibt deren „als PDF abspeichern“ mit dem Formular „Standard“ eine Datei, die den Wert hält.</summary>
		private void Finden(string wert, string verwaltung, string liste, string drucken = null)
		{
			programm.Lauf.MenueeintragOeffnen(verwaltung);
			string werte = "";
			for (int i = 0; i < 50 && !werte.Split(',').Contains(wert); i++, Thread.Sleep(200))
				werte = programm.Lauf.ImFenster("ArtikelVerwaltung", Spalte, argument: liste);
			Assert.Contains(wert, werte.Split(','));
			if (drucken != null)
			{
				string pdf = System.IO.Path.Combine(programm.Lauf.Ordner, drucken + ".pdf");
				Assert.Equal("Standard", PrintManager.DruckMenueTests.ListeAlsPdf(programm, "ArtikelVerwaltung", "OkButtonPrintSplit_DropDown", pdf, "als PDF abspeichern", drucken));
				Assert.Contains("TArtikel.Nummer = " + wert, System.IO.File.ReadAllText(pdf));
			}
			programm.Lauf.ImFenster("ArtikelVerwaltung", Schliessen, nurAnstossen: true);
			programm.Geschlossen("ArtikelVerwaltung");
		}

		/// <summary>
		/// Renner und Penner, sobald sichtbar: das Jahr des Arguments ausgewertet; gibt die Zahl der Zeilen, ohne Zeilen den Hinweis des
		/// Rasters, sonst je Zeile Nummer, Umsatz und Nettoerlös.
		/// </summary>
		private static string Auswerten(Form maske)
		{
			if (!maske.Visible)
				return null;
			int jahr = int.Parse(Programmlauf.Argument);
			((dynamic)Sichtbar(ArtikelMasken.Feld<Control>(maske, "DatumVon"))).Date = new DateTime(jahr, 1, 1);
			((dynamic)Sichtbar(ArtikelMasken.Feld<Control>(maske, "DatumBis"))).Date = new DateTime(jahr, 12, 31);
			((Button)Sichtbar(ArtikelMasken.Feld<Control>(maske, "Anzeigen"))).PerformClick();
			dynamic raster = ArtikelMasken.Feld<DataGridView>(maske, "DGVMain");
			DataTable zeilen = ((BindingSource)((DataGridView)raster).DataSource)?.DataSource as DataTable;
			int anzahl = ((DataGridView)raster).Rows.Count;
			return anzahl + (anzahl == 0 ? "|" + raster.InfoGridNoData : "") + string.Concat((zeilen?.Rows.Cast<DataRow>() ?? new DataRow[0])
				.Select(z => string.Format(CultureInfo.InvariantCulture, "|{0}:{1:0.00}:{2:0.00}", z["Nummer"], z["_vecy_Umsatz"], z["_vecy_Netto_Erloes"])));
		}

		/// <summary>
		/// „Renner und Penner (ansehen)“: 2001 (ohne Vorgänge) zeigt keine Zeile, nur den Hinweis des Rasters; 2002 mit einer gedruckten
		/// Rechnung über 5 × 12 € des Artikels RM-1 (Einkauf 8 €) zeigt ihn mit Umsatz 60 € und Nettoerlös 20 €.
		/// </summary>
		[Fact]
		public void Renner_und_Penner_aus_dem_Menue_rechnet_aus_den_Rechnungen_und_ist_ohne_Vorgaenge_leer()
		{
			using (var db = IxvoTia.OfficeKit.Data.DbAccessHelpers.New("Test", programm.Lauf.MandantDb, IxvoTia.OfficeKit.Data.DataBaseTypes.SqlServer))
			{
				int artikel = db.InsertData("TArtikel", new[] { "ArtikelTyp_FixedChoiceID", "Nummer", "Bezeichnung" }, new object[] { 1, "RM-1", "Rennerartikel" }, true, false);
				db.InsertData("TArtikelEinkauf", new[] { "ArtikelID", "Netto" }, new object[] { artikel, 8m }, true, false);
				if (!db.TestExistance("TVorgangStatus_FixedChoice", new[] { "VorgangStatus_FixedChoiceID" }, new object[] { 4 }))
					db.InsertData("TVorgangStatus_FixedChoice", new[] { "VorgangStatus_FixedChoiceID", "Bezeichnung" }, new object[] { 4, "gedruckt" }, false, true);
				int rechnung = db.InsertData("TVorgang", new[] { "Datum", "VorgangTyp_FixedChoiceID", "VorgangStatus_FixedChoiceID", "VorgangNummer", "Geloescht" },
					new object[] { new DateTime(2002, 3, 2), 11, 4, "RE-2002-1", false }, true, false);
				db.InsertData("TVorgangDetail", new[] { "VorgangID", "ArtikelID", "VorgangDetailTyp_FixedChoiceID", "Anzahl", "Nummer", "Bezeichnung", "Preis", "MWSt" },
					new object[] { rechnung, artikel, 1, 5.0, "RM-1", "Rennerartikel", 12m, 0.19 }, true, false);
			}
			programm.Lauf.MenueeintragOeffnen("Renner und Penner (ansehen)");
			foreach (var (jahr, erwartet) in new[] { ("2001", "0|Für diesen Zeitraum gibt es keine Renner, bzw. Penner!"), ("2002", "1|RM-1:60.00:20.00") })
			{
				string ergebnis = null;
				for (int i = 0; i < 50 && ergebnis == null; i++, Thread.Sleep(200))
					ergebnis = programm.Lauf.ImFenster("ArtikelAuswertung", Auswerten, argument: jahr);
				Assert.Equal(erwartet, ergebnis);
			}
			// „Drucken“ ▸ „Liste als PDF“: Formular „Standard“, die Datei hält den Renner (vorher bot der Druckdialog „EMail“ statt PDF, ohne
			// Formular; mit Bericht brach der Druck ab, die Zeilen der Liste stehen in keinem DataSet).
			string pdf = System.IO.Path.Combine(programm.Lauf.Ordner, "Renner.pdf");
			Assert.Equal("Standard", PrintManager.DruckMenueTests.ListeAlsPdf(programm, "ArtikelAuswertung", "OkButtonPrintSplit_GotFocus", pdf));
			Assert.Contains("Reporting.Nummer = RM-1", System.IO.File.ReadAllText(pdf));
			programm.Lauf.ImFenster("ArtikelAuswertung", Schliessen, nurAnstossen: true);
			Assert.Empty(programm.Geschlossen("ArtikelAuswertung"));
			// „Artikel (verwalten)“, RM-1, Detailseite „in Vorgängen enthalten“: die Rechnung (die Seite blieb leer); ihr „Drucken“ ▸ „als PDF
			// abspeichern“ mit dem Formular „Standard“ gibt eine Datei mit der Nummer (vorher weder Zeile noch Datei).
			programm.Lauf.MenueeintragOeffnen("Artikel (verwalten)");
			Assert.Equal("RE-2002-1: Rechnung_netto", programm.Warten("ArtikelVerwaltung", ArtikelDetail, "RM-1|PageDetailEnthaltenIn|DGVDetailEnthaltenIn|Nummer|Typ"));
			Assert.Equal("Typ|Nummer|Datum|Firma", programm.Lauf.ImFenster("ArtikelVerwaltung", Spalten, argument: "DGVDetailEnthaltenIn"));
			pdf = System.IO.Path.Combine(programm.Lauf.Ordner, "EnthaltenIn.pdf");
			Assert.Equal("Standard", PrintManager.DruckMenueTests.ListeAlsPdf(programm, "ArtikelVerwaltung", "PageDetailEnthaltenIn", pdf, "als PDF abspeichern",
				"Liste 'enthalten in Vorgängen'", Personen.PersonenMenueTests.DetailDrucken));
			Assert.Contains("TVorgang.Nummer = RE-2002-1", System.IO.File.ReadAllText(pdf));
			programm.Lauf.ImFenster("ArtikelVerwaltung", Schliessen, nurAnstossen: true);
			Assert.Empty(programm.Geschlossen("ArtikelVerwaltung"));
		}

		/// <summary>In der Artikelmaske die Mehrwertsteuer (Argument: ihre Bezeichnung) wählen.</summary>
		private static string Mehrwertsteuer(Form maske)
		{
			var auswahl = Sichtbar(ArtikelMasken.Feld<ComboBox>(maske, "MWSt"));
			auswahl.SelectedIndex = auswahl.Items.Cast<object>().ToList().FindIndex(e => auswahl.GetItemText(e) == Programmlauf.Argument);
			return auswahl.Text;
		}

		/// <summary>
		/// In der Artikelmaske die Seite „Preiskalkulation und Lieferant“ gewählt: der Satz ihrer Mehrwertsteuer und die Sätze ihrer
		/// Auswahl (Satz|Satz,Satz…); danach wieder die erste Seite.
		/// </summary>
		private static string KalkulationMehrwertsteuer(Form maske)
		{
			dynamic seiten = ArtikelMasken.Feld<Control>(maske, "OkNavigatorContent");
			seiten.SelectedPage = ArtikelMasken.Feld<dynamic>(maske, "PagePreiskalkulation");
			var auswahl = Sichtbar(ArtikelMasken.Feld<ComboBox>(maske, "MWSt1"));
			string gezeigt = auswahl.Text + "|" + string.Join(",", auswahl.Items.Cast<object>().Select(auswahl.GetItemText));
			seiten.SelectedPage = seiten.Pages[0];
			return gezeigt;
		}

		/// <summary>
		/// In der Artikelmaske die Seite „Preiskalkulation und Lieferant“ gewählt und ihr Raster gezeichnet: der Prozentsatz der ersten
		/// Preisgruppe, wie das Raster ihn zeigt.
		/// </summary>
		private static string Kalkulation(Form maske)
		{
			dynamic seiten = ArtikelMasken.Feld<Control>(maske, "OkNavigatorContent");
			seiten.SelectedPage = ArtikelMasken.Feld<dynamic>(maske, "PagePreiskalkulation");
			var raster = Sichtbar(ArtikelMasken.Feld<DataGridView>(maske, "DGVKalkulation"));
			raster.Refresh();
			return Convert.ToString(raster.Rows[0].Cells["ProzentVonEKColumn"].FormattedValue);
		}

		/// <summary>
		/// In der Artikelmaske auf der Seite „Preiskalkulation und Lieferant“ „Alle Preise berechnen bzw. erzeugen“ geklickt (die Meldung
		/// danach ist modal).
		/// </summary>
		private static string AllePreiseErzeugen(Form maske)
		{
			dynamic seiten = ArtikelMasken.Feld<Control>(maske, "OkNavigatorContent");
			seiten.SelectedPage = ArtikelMasken.Feld<dynamic>(maske, "PagePreiskalkulation");
			maske.BeginInvoke(new Action(Sichtbar(ArtikelMasken.Feld<Button>(maske, "BtnAlleErzeugen")).PerformClick));
			return null;
		}

		/// <summary>Die Zeilen der Kalkulation (Preisgruppe|Netto, durch Komma getrennt), wie ihr Raster sie zeigt.</summary>
		private static string KalkulationZeilen(Form maske) => string.Join(",", Sichtbar(ArtikelMasken.Feld<DataGridView>(maske, "DGVKalkulation")).Rows
			.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => (DataRowView)r.DataBoundItem)
			.Select(v => string.Format(CultureInfo.InvariantCulture, "{0}|{1:0.00}", v["ArtikelPreisGruppe_FixedChoiceID"], v["Netto"])));

		/// <summary>Die Bildschirmmitte des Feldes (Argument) der Artikelmaske, bei einer Spalte der Kalkulation (…Column) ihrer Zelle in der
		/// ersten Zeile, die Seite gewählt („x y“ für xdotool); null, solange es nicht zu sehen ist.</summary>
		private static string AmBildschirm(Form maske)
		{
			Control feld = Programmlauf.Argument.EndsWith("Column") ? ArtikelMasken.Feld<DataGridView>(maske, "DGVKalkulation") : ArtikelMasken.Feld<Control>(maske, Programmlauf.Argument);
			if (feld is DataGridView)
				ArtikelMasken.Feld<dynamic>(maske, "OkNavigatorContent").SelectedPage = ArtikelMasken.Feld<dynamic>(maske, "PagePreiskalkulation");
			Rectangle r = feld is DataGridView raster ? raster.GetCellDisplayRectangle(raster.Columns[Programmlauf.Argument].Index, 0, true) : feld.ClientRectangle;
			if (!maske.Visible || !feld.Visible || r.Width == 0)
				return null;
			Point p = Sichtbar(feld).PointToScreen(new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
			return p.X + " " + p.Y;
		}

		/// <summary>„Abbrechen“ der Maske (seine Schaltfläche sichtbar).</summary>
		private static string MaskeAbbrechen(Form maske)
		{
			((dynamic)Sichtbar(ArtikelMasken.Feld<Control>(maske, "OkButtonCancel"))).PerformClick();
			return null;
		}

		/// <summary>
		/// In der Artikelmaske, sobald er zu sehen ist, den Knopf des Arguments geklickt („GruppenEdit“: „. . .“ neben den Gruppen; sonst
		/// der Knopf an der Auswahl dieses Namens); er öffnet die Grundeinstellungen modal.
		/// </summary>
		internal static string Knopf(Form maske)
		{
			Control feld = (Control)Feld(maske, Programmlauf.Argument);
			Button knopf = feld as Button ?? feld.Controls.OfType<Button>().Single();
			if (!knopf.Visible || !knopf.IsHandleCreated)
				return null;
			maske.BeginInvoke(new Action(Sichtbar(knopf).PerformClick));
			return "geklickt";
		}

		/// <summary>In den Grundeinstellungen, sobald ihr Raster gebunden ist: die Seite, auf der sie öffneten.</summary>
		private static string Seite(Form f) => ((DataGridView)Feld(f, "DGV_Details")).DataSource is BindingSource && ((Control)Feld(f, "OkButtonCancel")).Visible
			? Convert.ToString(((DataRowView)((ListBox)Feld(f, "ListKategorie")).SelectedItem)?["GUI_Name"]) : null;

		/// <summary>In den Grundeinstellungen, sobald ihr Raster gebunden ist: „Neu“, die Bezeichnung des Arguments, OK, „Übernehmen“.</summary>
		private static string NeuUebernehmen(Form f)
		{
			if (Seite(f) == null || !((Control)Feld(f, "ButtonNew")).Visible)
				return null;
			Sichtbar((Button)Feld(f, "ButtonNew")).PerformClick();
			Sichtbar((Control)Feld(f, "TextTxt")).Text = Programmlauf.Argument;
			Sichtbar((Button)Feld(f, "ButtonOK")).PerformClick();
			f.BeginInvoke(new Action(((IButtonControl)Sichtbar((Control)Feld(f, "OkButtonOK"))).PerformClick));
			return "übernommen";
		}

		/// <summary>In den Grundeinstellungen, sobald ihr Raster die Zeile der Bezeichnung (Argument) zeigt: diese Zeile gewählt, „Übernehmen“.</summary>
		internal static string ZeileUebernehmen(Form f)
		{
			var raster = (DataGridView)Feld(f, "DGV_Details");
			DataGridViewRow zeile = raster.Rows.Cast<DataGridViewRow>().FirstOrDefault(z => z.Cells.Cast<DataGridViewCell>().Any(c => Equals(c.Value, Programmlauf.Argument)));
			if (Seite(f) == null || zeile == null)
				return null;
			Sichtbar(raster).CurrentCell = zeile.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
			f.BeginInvoke(new Action(((IButtonControl)Sichtbar((Control)Feld(f, "OkButtonOK"))).PerformClick));
			return "übernommen";
		}

		/// <summary>Der Knopf (Argument von Knopf) der offenen Artikelmaske: gibt die Seite der Grundeinstellungen, dort „Abbrechen“ (mit
		/// aktion: diese mit dem Argument, NeuUebernehmen oder ZeileUebernehmen).</summary>
		private string Grundeinstellung(string knopf, Func<Form, string> aktion = null, string argument = null, string maske = "ArtikelDiskret")
		{
			string geklickt = null;
			for (int i = 0; i < 50 && geklickt == null; i++, Thread.Sleep(200))
				geklickt = programm.Lauf.ImFenster(maske, Knopf, argument: knopf);
			string seite = null;
			for (int i = 0; i < 150 && seite == null; i++, Thread.Sleep(200))
				seite = programm.Lauf.ImFenster("Settings", Seite);
			if (aktion == null)
				programm.Lauf.ImFenster("Settings", MaskeAbbrechen, nurAnstossen: true);
			else
			{
				string getan = null;
				for (int i = 0; i < 50 && getan == null; i++, Thread.Sleep(200))
					getan = programm.Lauf.ImFenster("Settings", aktion, argument: argument);
				Assert.Equal("übernommen", getan);
			}
			Assert.Empty(programm.Geschlossen("Settings"));
			return seite;
		}

		/// <summary>Der Lagerort, die angehakten Gruppen und alle Gruppen der Liste (Lagerort|Gruppe,…|Gruppe,…), wie die Artikelmaske sie zeigt.</summary>
		private static string LagerortUndGruppen(Form maske)
		{
			var gruppen = Sichtbar(ArtikelMasken.Feld<CheckedListBox>(maske, "Gruppen"));
			return Sichtbar(ArtikelMasken.Feld<ComboBox>(maske, "Lagerort")).Text + "|" + string.Join(",", gruppen.CheckedItems.Cast<object>().Select(gruppen.GetItemText))
				+ "|" + string.Join(",", gruppen.Items.Cast<object>().Select(gruppen.GetItemText));
		}

		/// <summary>Der Bruttopreis der Preisgruppe 1, wie die Maske ihn zeigt.</summary>
		private static string Brutto(Form maske) => ArtikelMasken.Feld<Control>(maske, "BruttoVK1").Text;

		/// <summary>Wartet (bis 10 s), bis die Maske den Bruttopreis zeigt (sie rechnet nach der Eingabe); gibt den gezeigten.</summary>
		private string BruttoGezeigt(string erwartet)
		{
			string gezeigt = null;
			for (int i = 0; i < 50 && gezeigt?.Contains(erwartet) != true; i++, Thread.Sleep(200))
				gezeigt = programm.Lauf.ImFenster("ArtikelDiskret", Brutto);
			return gezeigt;
		}

		/// <summary>In der Verwaltung, sobald die Liste die Nummer (Argument) zeigt: ihre Zeile markieren; gibt die Verkaufspreise der Details.</summary>
		private static string Markieren(Form verwaltung)
		{
			var liste = ArtikelMasken.Feld<DataGridView>(verwaltung, "DGVMainArtikel");
			DataGridViewRow zeile = liste.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => !r.IsNewRow && Equals(((DataRowView)r.DataBoundItem)["Nummer"], Programmlauf.Argument));
			if (zeile == null)
				return null;
			Sichtbar(liste).ClearSelection();
			liste.CurrentCell = zeile.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
			zeile.Selected = true;
			return ArtikelMasken.Feld<Control>(verwaltung, "RtfDetailVerkauf").Text;
		}

		/// <summary>Die Nummer des gewählten Artikels der Liste (ohne gewählte Zeile null).</summary>
		private static string Gewaehlt(Form verwaltung) => (Sichtbar(ArtikelMasken.Feld<DataGridView>(verwaltung, "DGVMainArtikel")).CurrentRow?.DataBoundItem as DataRowView)?["Nummer"] as string;

		/// <summary>„Neu“ (seine Schaltfläche sichtbar), im Menü, wie es beim Aufklappen entsteht, „mit Voreinstellungen“; öffnet die Maske modal.</summary>
		private static string NeuMitVoreinstellungen(Form verwaltung)
		{
			dynamic knopf = Sichtbar(ArtikelMasken.Feld<Control>(verwaltung, "OkButtonNewSplit"));
			verwaltung.GetType().GetMethod("CreateContextMenuItems", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).Invoke(verwaltung, new object[] { "Einzelartikel" });
			foreach (object eintrag in (System.Collections.IEnumerable)knopf.KitContextMenuItems.Items)
				if (eintrag is IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem e && e.Text == "mit Voreinstellungen")
					e.PerformClick();
			return null;
		}

		/// <summary>Ein Befehl der Verwaltung (Argument: CmdEdit, CmdDelete; seine Schaltfläche OkButtonEdit/-Delete sichtbar); öffnet ein modales Fenster.</summary>
		private static string Befehl(Form verwaltung)
		{
			Sichtbar(ArtikelMasken.Feld<Control>(verwaltung, "OkButton" + Programmlauf.Argument.Substring(3)));
			ArtikelMasken.Feld<dynamic>(verwaltung, Programmlauf.Argument).PerformExecute();
			return null;
		}

		/// <summary>„Freitext (neu)“: FT-M1 „Montagehinweis“ gespeichert, „Artikelfreitexte (verwalten)“ listet ihn (die Maske warf beim Öffnen
		/// „Object reference …“: ein Freitext hat keine Preisgruppen).</summary>
		[Fact]
		public void Freitext_aus_dem_Menue_angelegt_steht_in_der_Verwaltung()
		{
			AnlegenUndFinden("Freitext (neu)", "ArtikelDiskret", "Artikelnummer=FT-M1|Bezeichnung=Montagehinweis", "Artikelfreitexte (verwalten)", "DGVMainArtikel|Nummer");
		}

		/// <summary>
		/// „Artikel (neu)“: M-1 mit 20 € netto zu 7 % (die Maske rechnet brutto 21,40), gespeichert; „Artikel (verwalten)“ listet ihn
		/// und zeigt seine Verkaufspreise in den Details; „Bearbeiten“ öffnet ihn, 30 € netto gespeichert (brutto 32,10), die Details
		/// zeigen den neuen Preis; wieder bearbeitet, zu 19 % (Netto nach Brutto: Ja) brutto 35,70 gezeigt und gespeichert; „Neu“ ▸ „mit
		/// Voreinstellungen“: der gespeicherte M-2 ist gewählt und wird bearbeitet (dann gelöscht); „Löschen“
		/// fragt nach, mit Ja ist er aus Liste und Datenbank fort.
		/// </summary>
		[Fact]
		public void Artikel_aus_dem_Menue_angelegt_steht_in_der_Verwaltung()
		{
			using (var db = IxvoTia.OfficeKit.Data.DbAccessHelpers.New("Test", programm.Lauf.MandantDb, IxvoTia.OfficeKit.Data.DataBaseTypes.SqlServer))
			{
				db.InsertData("TArtikelMWSt_FixedChoice", new[] { "Bezeichnung", "Wert", "Geloescht" }, new object[] { "7 % Menü", 0.07, false }, true, false);
				db.InsertData("TArtikelMWSt_FixedChoice", new[] { "Bezeichnung", "Wert", "Geloescht" }, new object[] { "19 % Menü", 0.19, false }, true, false);
			}
			programm.Lauf.MenueeintragOeffnen("Artikel (neu)");
			Oeffnen("ArtikelDiskret", "Artikelnummer=M-1|Bezeichnung=Menüartikel");
			// „. . .“ neben den Gruppen und der Knopf am Lagerort öffnen die Grundeinstellungen auf ihrer Seite (beide öffneten auf „Anrede“);
			// dort „Dachbau“ bzw. „Halle 1“ angelegt und übernommen: die Gruppe ist angehakt, der Lagerort gewählt (beide Listen blieben leer),
			// die Gruppe „Alle“ steht nicht zur Wahl.
			Assert.Equal("Artikelgruppen", Grundeinstellung("GruppenEdit", NeuUebernehmen, "Dachbau"));
			Assert.Equal("Lagerort", Grundeinstellung("Lagerort", NeuUebernehmen, "Halle 1"));
			Assert.Equal("Halle 1|Dachbau|Dachbau", programm.Lauf.ImFenster("ArtikelDiskret", LagerortUndGruppen));
			// Am Knopf der Einheit „Stk.“ neu angelegt und übernommen: die Auswahl zeigt sie (sie blieb leer, gespeichert wurde die Einheit doch).
			Assert.Equal("Einheit", Grundeinstellung("Einheit", NeuUebernehmen, "Stk."));
			Assert.Equal("Stk.", programm.Lauf.ImFenster("ArtikelDiskret", m => ArtikelMasken.Feld<ComboBox>(m, "Einheit").Text));
			Assert.Equal("7 % Menü", programm.Lauf.ImFenster("ArtikelDiskret", Mehrwertsteuer, argument: "7 % Menü"));
			// Am Knopf der Mehrwertsteuer „19 % Menü“ gewählt und übernommen: die Auswahl zeigt ihn (sie zeigte weiter 7 %, die Zeile hielt 19 %);
			// danach wieder 7 %.
			Assert.Equal("MWSt", Grundeinstellung("MWSt", ZeileUebernehmen, "19 % Menü"));
			Assert.Equal("19 % Menü", programm.Lauf.ImFenster("ArtikelDiskret", m => ArtikelMasken.Feld<ComboBox>(m, "MWSt").Text));
			Assert.Equal("7 % Menü", programm.Lauf.ImFenster("ArtikelDiskret", Mehrwertsteuer, argument: "7 % Menü"));
			// Die Seite „Einfügeoptionen“: Typ (die Zuschläge 9 und 12), Gruppe (7) und Berechnungsvorschrift (4) bieten nach „<nicht überschreiben>“
			// ihre Einträge (vorher nur diesen).
			Assert.Equal("3|8|5", programm.Lauf.ImFenster("ArtikelDiskret", m =>
			{
				ArtikelMasken.Feld<dynamic>(m, "OkNavigatorContent").SelectedPage = ArtikelMasken.Feld<dynamic>(m, "PageEinfuegeoptionen");
				string gezeigt = string.Join("|", new[] { "Typ", "Gruppe", "Berechnungsvorschrift" }.Select(n => Sichtbar(ArtikelMasken.Feld<ComboBox>(m, n)).Items.Count));
				ArtikelMasken.Feld<dynamic>(m, "OkNavigatorContent").SelectedPage = ArtikelMasken.Feld<dynamic>(m, "PageAllgemein");
				return gezeigt;
			}));
			Oeffnen("ArtikelDiskret", "NettoVK1=20|BestandFrei=17");
			Assert.Contains("21.40", BruttoGezeigt("21.40"));
			// Auf der Seite „Preiskalkulation und Lieferant“ „Bre“ ins Suchfeld des Lieferanten (die Auswahl „in Feld“ ist dort nicht zu sehen,
			// es sucht in „Firma (Nachname),PLZ“): das Auswahlfenster zeigt die Lieferantin ohne Firma, OK trägt sie ein, gespeichert steht sie im
			// Einkauf des Artikels (vorher suchte das Feld nur in der Firma, das Fenster blieb leer).
			int brettner;
			using (var db = IxvoTia.OfficeKit.Data.DbAccessHelpers.New("Test", programm.Lauf.MandantDb, IxvoTia.OfficeKit.Data.DataBaseTypes.SqlServer))
				brettner = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "VorName", "NachName", "PLZ", "Geloescht" }, new object[] { 3, "Anna", "Brettner", "12345", false }, true, false);
			programm.Lauf.ImFenster("ArtikelDiskret", m =>
			{
				ArtikelMasken.Feld<dynamic>(m, "OkNavigatorContent").SelectedPage = ArtikelMasken.Feld<dynamic>(m, "PagePreiskalkulation");
				Sichtbar((Control)Feld(Feld(m, "Lieferant"), "Suchfeld")).Text = "Bre";
				return null;
			}, nurAnstossen: true);
			string lieferantGewaehlt = null;
			for (int i = 0; i < 100 && lieferantGewaehlt == null; i++, Thread.Sleep(200))
				lieferantGewaehlt = programm.Lauf.ImFenster("SearchWindow", f =>
				{
					Button ok = f.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().FirstOrDefault(b => b.Text == "OK");
					DataGridViewRow zeile = f.Controls.OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>().FirstOrDefault(z => Equals(z.Cells["Nachname"].Value, "Brettner"));
					if (!f.Visible || ok == null || !ok.CanSelect || zeile == null)
						return null;
					Sichtbar(zeile.DataGridView).CurrentCell = zeile.Cells["Nachname"];
					Sichtbar(ok).PerformClick();
					return "gewählt";
				});
			Assert.Equal("gewählt", lieferantGewaehlt);
			programm.Geschlossen("SearchWindow");
			string lieferant = null;
			for (int i = 0; i < 50 && lieferant != brettner.ToString(); i++, Thread.Sleep(200))
				lieferant = programm.Lauf.ImFenster("ArtikelDiskret", m => ((dynamic)Feld(m, "Lieferant")).PersonID.ToString());
			Assert.Equal(brettner.ToString(), lieferant);
			Speichern("ArtikelDiskret");
			Assert.Equal(brettner, Convert.ToInt32(Db.Tabelle(programm.Lauf.MandantDb, "SELECT e.[PersonID] FROM [TArtikelEinkauf] e JOIN [TArtikel] a ON a.[ArtikelID]=e.[ArtikelID] WHERE a.[Nummer]='M-1'").Rows[0][0]));
			const string Preis = "SELECT [Netto],[Brutto] FROM [TArtikel] INNER JOIN [TArtikelPreisVK] ON [TArtikelPreisVK].[ArtikelID] = [TArtikel].[ArtikelID] " +
				"WHERE [Nummer]='M-1' AND [ArtikelPreisGruppe_FixedChoiceID]=1";
			Func<string> preis = () => string.Join("|", Db.Tabelle(programm.Lauf.MandantDb, Preis).Rows.Cast<DataRow>()
				.SelectMany(z => new[] { z[0], z[1] }).Select(w => Math.Round(Convert.ToDecimal(w), 2).ToString("0.00", CultureInfo.InvariantCulture)));
			Assert.Equal("20.00|21.40", preis());
			// Die Preiszeile trägt den Prozentsatz ihrer Preisgruppe, auch ohne gezeigte Kalkulation (sie blieb leer, und „Preisgruppen neu
			// berechnen“ der Sammeländerung brach mit „Prozent von Einkauf+Zuschlag wurde nicht gesetzt …“ ab).
			Assert.Equal("1|1", string.Join("|", Db.Tabelle(programm.Lauf.MandantDb, "SELECT p.[Prozent],g.[Prozent] FROM [TArtikelPreisVK] p JOIN [TArtikel] a ON a.[ArtikelID]=p.[ArtikelID] " +
				"JOIN [TArtikelPreisGruppe_FixedChoice] g ON g.[ArtikelPreisGruppe_FixedChoiceID]=p.[ArtikelPreisGruppe_FixedChoiceID] WHERE a.[Nummer]='M-1'").Rows[0].ItemArray.Select(Convert.ToString)));
			// Gespeichert: der Lagerort im Bestand, die Gruppe und „Alle“ (ihr gehört jeder Artikel an) in der Zuordnung.
			Assert.Equal("Halle 1|Alle,Dachbau", Db.Tabelle(programm.Lauf.MandantDb, "SELECT l.[Bezeichnung] FROM [TLagerOrt_FixedChoice] l JOIN [TArtikelBestand] b "
				+ "ON b.[LagerOrt_FixedChoiceID]=l.[LagerOrt_FixedChoiceID] JOIN [TArtikel] a ON a.[ArtikelID]=b.[ArtikelID] WHERE a.[Nummer]='M-1'").Rows[0][0] + "|"
				+ string.Join(",", Db.Tabelle(programm.Lauf.MandantDb, "SELECT g.[Bezeichnung] FROM [TArtikelGruppe_FixedChoice] g JOIN [TArtikelGruppenZuordnung] z "
				+ "ON z.[ArtikelGruppe_FixedChoiceID]=g.[ArtikelGruppe_FixedChoiceID] JOIN [TArtikel] a ON a.[ArtikelID]=z.[ArtikelID] WHERE a.[Nummer]='M-1' "
				+ "ORDER BY g.[Bezeichnung]").Rows.Cast<DataRow>().Select(z => z[0])));

			programm.Lauf.MenueeintragOeffnen("Artikel (verwalten)");
			string details = null;
			for (int i = 0; i < 50 && details?.Contains("21") != true; i++, Thread.Sleep(200))
				details = programm.Lauf.ImFenster("ArtikelVerwaltung", Markieren, argument: "M-1");
			Assert.Matches("20[.,]00.*21[.,]40", details);
			// „Drucken“ ▸ „Artikel“ ▸ „als PDF abspeichern“: Formular „Standard“, die Datei hält den Artikel (vorher „Angeforderter Bericht
			// existiert nicht…“, keine Datei).
			string pdf = System.IO.Path.Combine(programm.Lauf.Ordner, "Artikel.pdf");
			Assert.Equal("Standard", PrintManager.DruckMenueTests.ListeAlsPdf(programm, "ArtikelVerwaltung", "OkButtonPrintSplit_DropDown", pdf, "als PDF abspeichern", "Artikel"));
			Assert.Contains("TArtikel.Bezeichnung = Menüartikel", System.IO.File.ReadAllText(pdf));
			// Ebenso „Bestände“ ▸ „als PDF abspeichern“ (vorher die Frage, keine Datei); die Datei hält den Bestand (sie hielt ihn nicht).
			pdf = System.IO.Path.Combine(programm.Lauf.Ordner, "Bestaende.pdf");
			Assert.Equal("Standard", PrintManager.DruckMenueTests.ListeAlsPdf(programm, "ArtikelVerwaltung", "OkButtonPrintSplit_DropDown", pdf, "als PDF abspeichern", "Bestände"));
			Assert.Contains("TArtikel.Bezeichnung = Menüartikel", System.IO.File.ReadAllText(pdf));
			Assert.Contains("TArtikelBestand.BestandFrei = 17", System.IO.File.ReadAllText(pdf));
			// „Artikel mit allen Preisen“: die Datei hält den Artikel mit seinem Preis (vorher „Informationen zur DatenStruktur
			// <KIT.ArtikelVerwaltung_ArtikelMitAllenPreisen.Allgemein.grid> konnten nicht gefunden werden!“, keine Datei).
			pdf = System.IO.Path.Combine(programm.Lauf.Ordner, "AllePreise.pdf");
			Assert.Equal("Standard", PrintManager.DruckMenueTests.ListeAlsPdf(programm, "ArtikelVerwaltung", "OkButtonPrintSplit_DropDown", pdf, "als PDF abspeichern", "Artikel mit allen Preisen"));
			Assert.Contains("TArtikelPreisVK.NettoVK = 20", System.IO.File.ReadAllText(pdf));
			// „Etiketten“ ▸ „drucken“: Formular „Standard“, Preise (netto, Preisgruppe 1) und erstes Etikett mit „OK“: das Etikett hält M-1 mit
			// seinem Preis (vorher „Fehler bei Druckvorgang: Object reference not set to an instance of an object“).
			DateTime beginn = DateTime.Now;
			programm.Lauf.ImFenster("ArtikelVerwaltung", PrintManager.DruckMenueTests.ListeAlsPdfKlicken, nurAnstossen: true, argument: "OkButtonPrintSplit_DropDown|drucken|Etiketten");
			string etikett = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); etikett == null && DateTime.Now < bis; Thread.Sleep(300))
			{
				try { programm.Lauf.ImFenster("PrintSetupDialog", PrintManager.DruckMenueTests.DruckdialogOk, TimeSpan.Zero); } catch (TimeoutException) { }
				try { programm.Lauf.ImFenster("ArtikelListChoices", f => { ((Button)Sichtbar(ArtikelMasken.Feld<Control>(f, "BtnOk"))).PerformClick(); return null; }, TimeSpan.Zero); } catch (TimeoutException) { }
				try { programm.Lauf.ImFenster("LabelOffsetDialog", f => { f.DialogResult = DialogResult.OK; return null; }, TimeSpan.Zero); } catch (TimeoutException) { }
				etikett = PrintManager.DruckTests.Druckausgabe(beginn, "TArtikel.Nummer = M-1");
			}
			Assert.Contains("TArtikel.Preis VK = 20", etikett ?? "keine Ausgabe");
			// Die Liste zeigt den Satz in Prozent wie die Vorgänge (sie zeigte 0.07).
			Assert.Equal("7.00%", programm.Lauf.ImFenster("ArtikelVerwaltung", v => ArtikelMasken.Feld<DataGridView>(v, "DGVMainArtikel").Rows.Cast<DataGridViewRow>()
				.Single(r => !r.IsNewRow && Equals(((DataRowView)r.DataBoundItem)["Nummer"], "M-1")).Cells.Cast<DataGridViewCell>()
				.Single(c => c.OwningColumn.HeaderText == "MWSt").FormattedValue.ToString()));
			// Ohne Schlüssel, Typ und Nachkommastellen des Artikels (vorher „Artikel“ und „ArtikelTyp“ vorn, „DecimalPlace“ nach der Bezeichnung).
			Assert.Equal("Nummer|Bezeichnung|Einheit|MWSt|Matchcode|EANCode|Gewicht|Breite|Hoehe|Tiefe", programm.Lauf.ImFenster("ArtikelVerwaltung", Spalten, argument: "DGVMainArtikel"));
			// „Bearbeiten“ (zeigt Lagerort und Gruppe), die Kalkulation angesehen, „Abbrechen“ ohne Änderung: die Maske schließt ohne Rückfrage (das Raster der Kalkulation
			// schrieb beim Zeichnen, auch verdeckt, den Prozentsatz der Preisgruppe 1 in die Zeile; ein Feld der Seite ohne Wert meldete beim
			// ersten Zeigen eine Änderung).
			programm.Lauf.ImFenster("ArtikelVerwaltung", Befehl, nurAnstossen: true, argument: "CmdEdit");
			Assert.Contains("21.40", BruttoGezeigt("21.40"));
			Assert.Equal("Halle 1|Dachbau|Dachbau", programm.Lauf.ImFenster("ArtikelDiskret", LagerortUndGruppen));
			Assert.Equal("100.00%", programm.Lauf.ImFenster("ArtikelDiskret", Kalkulation));
			// Das Raster der Kalkulation ohne Schlüssel, Preisgruppe und gespeicherte Prozente der Preiszeile (vorher „ArtikelPreisVK|Artikel“
			// nach den Prozenten, „Prozent|ArtikelPreisGruppe“ hinten).
			Assert.Equal("Preisgruppe|% von (EK+fester Aufschlag)||Netto|Brutto", programm.Lauf.ImFenster("ArtikelDiskret", Spalten, argument: "DGVKalkulation"));
			programm.Lauf.ImFenster("ArtikelDiskret", MaskeAbbrechen, nurAnstossen: true);
			Assert.Empty(programm.Geschlossen("ArtikelDiskret"));
			// Die Nachkommastellen des Artikels zeigt „Bearbeiten“ im Feld der Kalkulation (es zeigte immer 0) und speichert sie wieder.
			using (var db = IxvoTia.OfficeKit.Data.DbAccessHelpers.New("Test", programm.Lauf.MandantDb, IxvoTia.OfficeKit.Data.DataBaseTypes.SqlServer))
				db.ExecuteQuery("UPDATE [TArtikel] SET [DecimalPlace]=3 WHERE [Nummer]='M-1'", null);
			programm.Lauf.ImFenster("ArtikelVerwaltung", Befehl, nurAnstossen: true, argument: "CmdEdit");
			// Erst eingeben, wenn die Maske den Artikel geladen hat (sonst überschreibt das Laden die Eingabe).
			Assert.Contains("21.40", BruttoGezeigt("21.40"));
			Assert.Equal("3", programm.Lauf.ImFenster("ArtikelDiskret", m => Convert.ToString(ArtikelMasken.Feld<NumericUpDown>(m, "Decimalplaces").Value)));
			// Die Mehrwertsteuer der Kalkulation bietet die Sätze an und zeigt den des Artikels (ihre Auswahl war leer).
			string kalkulation = programm.Lauf.ImFenster("ArtikelDiskret", KalkulationMehrwertsteuer);
			Assert.StartsWith("7 % Menü|", kalkulation);
			Assert.Contains("19 % Menü", kalkulation);
			// Am Knopf der Einheit „Karton“ neu angelegt und übernommen: die Auswahl zeigt ihn (sie stand nach dem Refresh der Maske leer),
			// gespeichert hält der Artikel ihn (beim Bearbeiten vorher „ForeignKeyConstraint TArtikel_TArtikelEinheit_FixedChoice requires
			// the child key values …“, er behielt „Stk.“).
			Assert.Equal("Einheit", Grundeinstellung("Einheit", NeuUebernehmen, "Karton"));
			Thread.Sleep(1000); // der Refresh der Maske kommt nach dem Übernehmen
			Assert.Equal("Karton", programm.Lauf.ImFenster("ArtikelDiskret", m => ArtikelMasken.Feld<ComboBox>(m, "Einheit").Text));
			Oeffnen("ArtikelDiskret", "NettoVK1=30");
			Assert.Contains("32.10", BruttoGezeigt("32.10"));
			Speichern("ArtikelDiskret");
			Assert.Equal("30.00|32.10", preis());
			Assert.Equal("Karton", Db.Tabelle(programm.Lauf.MandantDb, "SELECT e.[Bezeichnung] FROM [TArtikelEinheit_FixedChoice] e JOIN [TArtikel] a "
				+ "ON a.[ArtikelEinheit_FixedChoiceID]=e.[ArtikelEinheit_FixedChoiceID] WHERE a.[Nummer]='M-1'").Rows[0][0]);
			Assert.Equal(3L, Convert.ToInt64(Db.Tabelle(programm.Lauf.MandantDb, "SELECT [DecimalPlace] FROM [TArtikel] WHERE [Nummer]='M-1'").Rows[0][0]));
			// Die offene Liste zeichnet die Seite „Details“ nach dem Refresh der gespeicherten Zeile neu.
			for (int i = 0; i < 50 && details?.Contains("32") != true; i++, Thread.Sleep(200))
				details = programm.Lauf.ImFenster("ArtikelVerwaltung", Markieren, argument: "M-1");
			Assert.Matches("30[.,]00.*32[.,]10", details);
			// Ein anderer Satz beim Bearbeiten: „Netto nach Brutto“ mit Ja rechnet die Preise neu, die Maske zeigt und speichert sie.
			programm.Lauf.ImFenster("ArtikelVerwaltung", Befehl, nurAnstossen: true, argument: "CmdEdit");
			Assert.Contains("32.10", BruttoGezeigt("32.10"));
			Assert.Equal("19 % Menü", programm.Lauf.ImFenster("ArtikelDiskret", Mehrwertsteuer, argument: "19 % Menü"));
			Assert.StartsWith("Berechnung von Netto nach Brutto", programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen));
			Assert.Contains("35.70", BruttoGezeigt("35.70"));
			Speichern("ArtikelDiskret");
			Assert.Equal("30.00|35.70", preis());

			// „Neu“ ▸ „mit Voreinstellungen“, während M-1 gewählt ist: M-2 gespeichert, die Liste wählt M-2, „Bearbeiten“ öffnet ihn (die Maske
			// speicherte ohne die Antwort des Datenbank-Managers, meldete den vorläufigen Schlüssel 0, und die Auswahl blieb auf M-1).
			Assert.Equal("M-1", programm.Lauf.ImFenster("ArtikelVerwaltung", Gewaehlt));
			programm.Lauf.ImFenster("ArtikelVerwaltung", NeuMitVoreinstellungen, nurAnstossen: true);
			Oeffnen("ArtikelDiskret", "Artikelnummer=M-2|Bezeichnung=Zweiter Menüartikel");
			// Am Bildschirm (xdotool): EK 2, Netto 3 und Bestand „-5“ je mit Tab, am Knopf der Mehrwertsteuer 7 % übernommen; in der Kalkulation
			// „187.5“ mit Return in „% von (EK+fester Aufschlag)“, ein Klick in die Rechnen-Zelle: Netto 3,75, gespeichert ohne Meldung (vorher
			// „Unbehandelter Fehler“ aus DataView.OnListChanged: das Feld Brutto schrieb den gerundeten Preis 4,01 mitten in die Meldung der
			// Preiszeile zurück, „DataTable internal index is corrupted“).
			foreach (string[] f in new[] { new[] { "EK", "2" }, new[] { "NettoVK1", "3" }, new[] { "BestandFrei", "-5" } })
			{
				Vorgang.VorgangDiskretTests.Xdotool($"mousemove {programm.Warten("ArtikelDiskret", AmBildschirm, f[0])} click 1 sleep 0.5 key ctrl+a");
				Vorgang.VorgangDiskretTests.Xdotool($"type --delay 60 -- {f[1]}");
				Vorgang.VorgangDiskretTests.Xdotool("key Tab sleep 0.5");
			}
			Assert.Equal("MWSt", Grundeinstellung("MWSt", ZeileUebernehmen, "7 % Menü"));
			Thread.Sleep(1000); // der Refresh der Maske kommt nach dem Übernehmen
			Vorgang.VorgangDiskretTests.Xdotool($"mousemove {programm.Warten("ArtikelDiskret", AmBildschirm, "ProzentVonEKColumn")} click --repeat 2 --delay 80 1 sleep 1 key ctrl+a");
			Vorgang.VorgangDiskretTests.Xdotool("type --delay 60 187.5");
			Vorgang.VorgangDiskretTests.Xdotool($"key Return sleep 1 mousemove {programm.Warten("ArtikelDiskret", AmBildschirm, "TriggerRowCalcColumn")} click 1 sleep 1");
			Assert.Equal("1|3.75", programm.Lauf.ImFenster("ArtikelDiskret", KalkulationZeilen));
			Speichern("ArtikelDiskret");
			string gewaehlt = null;
			for (int i = 0; i < 50 && gewaehlt != "M-2"; i++, Thread.Sleep(200))
				gewaehlt = programm.Lauf.ImFenster("ArtikelVerwaltung", Gewaehlt);
			Assert.Equal("M-2", gewaehlt);
			programm.Lauf.ImFenster("ArtikelVerwaltung", Befehl, nurAnstossen: true, argument: "CmdEdit");
			string geoeffnet = null;
			for (int i = 0; i < 50 && geoeffnet != "M-2"; i++, Thread.Sleep(200))
				geoeffnet = programm.Lauf.ImFenster("ArtikelDiskret", m => m.Visible ? ArtikelMasken.Feld<Control>(m, "Artikelnummer").Text : null);
			Assert.Equal("M-2", geoeffnet);
			programm.Lauf.ImFenster("ArtikelDiskret", MaskeAbbrechen, nurAnstossen: true);
			Assert.Empty(programm.Geschlossen("ArtikelDiskret"));
			// M-2 wieder gelöscht, dann M-1.
			programm.Lauf.ImFenster("ArtikelVerwaltung", Befehl, nurAnstossen: true, argument: "CmdDelete");
			Assert.StartsWith("Soll der ausgewählte Datensatz gelöscht werden?", programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen));
			for (int i = 0; i < 50 && programm.Lauf.ImFenster("ArtikelVerwaltung", Spalte, argument: "DGVMainArtikel|Nummer").Split(',').Contains("M-2"); i++)
				Thread.Sleep(200);
			Assert.Empty(Db.Tabelle(programm.Lauf.MandantDb, "SELECT [Nummer] FROM [TArtikel] WHERE [Nummer]='M-2'").Rows);
			Assert.NotNull(programm.Lauf.ImFenster("ArtikelVerwaltung", Markieren, argument: "M-1"));

			programm.Lauf.ImFenster("ArtikelVerwaltung", Befehl, nurAnstossen: true, argument: "CmdDelete");
			Assert.StartsWith("Soll der ausgewählte Datensatz gelöscht werden?", programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen));
			string werte = "M-1";
			for (int i = 0; i < 50 && werte.Split(',').Contains("M-1"); i++, Thread.Sleep(200))
				werte = programm.Lauf.ImFenster("ArtikelVerwaltung", Spalte, argument: "DGVMainArtikel|Nummer");
			Assert.DoesNotContain("M-1", werte.Split(','));
			Assert.Empty(Db.Tabelle(programm.Lauf.MandantDb, "SELECT [Nummer] FROM [TArtikel] WHERE [Nummer]='M-1'").Rows);
			programm.Lauf.ImFenster("ArtikelVerwaltung", Schliessen, nurAnstossen: true);
			Assert.Empty(programm.Geschlossen("ArtikelVerwaltung"));
		}

		/// <summary>In der Artikelkombination: Preisvorgabe aus Preisgruppe 1.</summary>
		private static string Preisgruppe(Form maske)
		{
			Sichtbar(ArtikelMasken.Feld<RadioButton>(maske, "RbPreisAusPreisgruppe")).Checked = true;
			Sichtbar(ArtikelMasken.Feld<ComboBox>(maske, "CbxPreisgruppe")).SelectedValue = 1;
			return Convert.ToString(ArtikelMasken.Feld<ComboBox>(maske, "CbxPreisgruppe").SelectedValue);
		}

		/// <summary>In der Artikelkombination „suchen…“ der Stückliste (Schaltfläche ArtikelSearch; öffnet das Auswahlfenster der Suche modal).</summary>
		private static string Suchen(Form maske)
		{
			Sichtbar(ArtikelMasken.Feld<Control>(maske, "ArtikelSearch"));
			ArtikelMasken.Feld<dynamic>(maske, "CmdSearchArtikel").PerformExecute();
			return null;
		}

		/// <summary>
		/// Im Auswahlfenster der Suche (Domäne KIT_Required), sobald es sichtbar ist und die Zeile der Nummer (Argument) zeigt: diese
		/// Zeile und OK.
		/// </summary>
		internal static string Waehlen(Form fenster)
		{
			Button ok = fenster.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().FirstOrDefault(b => b.Text == "OK");
			DataGridViewRow zeile = fenster.Controls.OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>()
				.FirstOrDefault(z => Equals(z.Cells["Nummer"].Value, Programmlauf.Argument));
			if (!fenster.Visible || ok == null || !ok.CanSelect || zeile == null)
				return null;
			Sichtbar(zeile.DataGridView).CurrentCell = zeile.Cells["Nummer"];
			Sichtbar(ok).PerformClick();
			return "gewählt";
		}

		/// <summary>
		/// Im Auswahlfenster der Suche, sobald es die Zeilen der Nummern (Argument: durch Komma getrennt) zeigt: nach „Nummer“ aufsteigend
		/// sortiert (Klick auf die Überschrift), diese Zeilen markiert und OK.
		/// </summary>
		internal static string SortiertWaehlen(Form fenster)
		{
			Button ok = fenster.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().FirstOrDefault(b => b.Text == "OK");
			DataGridView raster = fenster.Controls.OfType<DataGridView>().Single();
			string[] nummern = Programmlauf.Argument.Split(',');
			Func<DataGridViewRow[]> zeilen = () => raster.Rows.Cast<DataGridViewRow>().Where(z => nummern.Contains(z.Cells["Nummer"].Value as string)).ToArray();
			if (!fenster.Visible || ok == null || !ok.CanSelect || zeilen().Length != nummern.Length)
				return null;
			Sichtbar(raster).Sort(raster.Columns["Nummer"], System.ComponentModel.ListSortDirection.Ascending);
			raster.ClearSelection();
			foreach (DataGridViewRow zeile in zeilen())
				zeile.Selected = true;
			Sichtbar(ok).PerformClick();
			return "gewählt";
		}

		/// <summary>Im Auswahlfenster der Suche, sobald es Zeilen zeigt: seine sichtbaren Spalten ab „Nummer“.</summary>
		private static string SuchSpalten(Form fenster)
		{
			DataGridView raster = fenster.Controls.OfType<DataGridView>().Single();
			if (!fenster.Visible || raster.Rows.Count == 0)
				return null;
			return string.Join("|", Sichtbar(raster).Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.HeaderText).SkipWhile(u => u != "Nummer"));
		}

		/// <summary>
		/// Das Fahrzeug (Argument: Kennzeichen|Seite|Feld[|Spalte|Spalte]) in der Liste gewählt, seine Detailseite gezeigt: der Text des Felds
		/// (Zeilen mit „|“) bzw. die erste Zeile des Rasters („Spalte: Spalte“), sobald sie dastehen.
		/// </summary>
		private static string FahrzeugDetail(Form maske)
		{
			string[] a = Programmlauf.Argument.Split('|');
			var liste = Sichtbar(ArtikelMasken.Feld<DataGridView>(maske, "DGVMainFahrzeuge"));
			DataGridViewRow zeile = liste.Rows.Cast<DataGridViewRow>().FirstOrDefault(z => (z.DataBoundItem as DataRowView)?["KFZKennzeichen"] as string == a[0]);
			if (zeile == null)
				return null;
			if (liste.CurrentRow != zeile)
				liste.CurrentCell = zeile.Cells["KFZKennzeichen"];
			dynamic navigator = Feld(maske, "OkNavigatorDetail");
			navigator.SelectedPage = navigator.Pages[a[1]];
			if (a.Length == 3)
			{
				string text = Sichtbar(ArtikelMasken.Feld<Control>(maske, a[2])).Text;
				return text.Length == 0 ? null : text.Replace("\n", "|");
			}
			var raster = ArtikelMasken.Feld<DataGridView>(maske, a[2]);
			return !raster.Visible || raster.Rows.Count == 0 ? null : Sichtbar(raster).Rows[0].Cells[a[3]].Value + ": " + raster.Rows[0].Cells[a[4]].Value;
		}

		/// <summary>Wie FahrzeugDetail für den Artikel der Liste mit der Nummer im Argument (Nummer|Seite|Raster|Spalte|Spalte).</summary>
		private static string ArtikelDetail(Form maske)
		{
			string[] a = Programmlauf.Argument.Split('|');
			var liste = ArtikelMasken.Feld<DataGridView>(maske, "DGVMainArtikel");
			DataGridViewRow zeile = liste.Rows.Cast<DataGridViewRow>().FirstOrDefault(z => (z.DataBoundItem as DataRowView)?["Nummer"] as string == a[0]);
			if (zeile == null)
				return null;
			if (Sichtbar(liste).CurrentRow != zeile)
				liste.CurrentCell = zeile.Cells["Nummer"];
			dynamic navigator = Feld(maske, "OkNavigatorDetail");
			navigator.SelectedPage = navigator.Pages[a[1]];
			var raster = ArtikelMasken.Feld<DataGridView>(maske, a[2]);
			return !raster.Visible || raster.Rows.Count == 0 ? null : Sichtbar(raster).Rows[0].Cells[a[3]].Value + ": " + raster.Rows[0].Cells[a[4]].Value;
		}

		/// <summary>Die Nummern der Stückliste der Artikelkombination.</summary>
		/// <summary>Die sichtbaren Spalten des Rasters (Argument: sein Feld) in der Reihenfolge, in der die Maske sie zeigt.</summary>
		internal static string Spalten(Form maske) => string.Join("|", Sichtbar((DataGridView)Feld(maske, Programmlauf.Argument)).Columns.Cast<DataGridViewColumn>()
			.Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.HeaderText));

		private static string Stueckliste(Form maske) => string.Join(",", ArtikelMasken.Feld<DataGridView>(maske, "DGVArtikel").Rows.Cast<DataGridViewRow>()
			.Where(r => !r.IsNewRow).Select(r => ((DataRowView)r.DataBoundItem)["_vew_Artikel Nr"]));

		/// <summary>
		/// „Artikelkombination (neu)“ aus zwei Artikeln, die „Artikel (neu)“ mit Nettopreis anlegt (der erste mit „Alle Preise berechnen bzw.
		/// erzeugen“: Preise aller Preisgruppen): beide über „suchen…“ der Stückliste im
		/// Auswahlfenster der Suche gewählt, mit der Preisvorgabe aus Preisgruppe 1 tragen die Zeilen die Preise der Artikel in dieser Gruppe;
		/// gespeichert (Artikeltyp 5), „Artikelkombinationen (verwalten)“ listet sie.
		/// </summary>
		[Fact]
		public void Artikelkombination_aus_dem_Menue_mit_zwei_Artikeln_aus_der_Suche_steht_in_der_Verwaltung()
		{
			foreach (string teil in new[] { "Artikelnummer=MK-1|Bezeichnung=Rahmen|NettoVK1=10", "Artikelnummer=MK-2|Bezeichnung=Glas|NettoVK1=4" })
			{
				programm.Lauf.MenueeintragOeffnen("Artikel (neu)");
				Oeffnen("ArtikelDiskret", teil);
				if (teil.Contains("MK-1"))
				{
					// „Alle Preise berechnen bzw. erzeugen“ der Kalkulation: je Preisgruppe eine Zeile, 10,00 mal ihr Prozentsatz, so gespeichert
					// (das Raster des neuen Artikels zeigte nur die Zeile der Preisgruppe 1 und der Knopf legte keine an).
					string erwartet = string.Join(",", Db.Tabelle(programm.Lauf.MandantDb, "SELECT [ArtikelPreisGruppe_FixedChoiceID],[Prozent] FROM [TArtikelPreisGruppe_FixedChoice] " +
						"ORDER BY [ArtikelPreisGruppe_FixedChoiceID]").Rows.Cast<DataRow>().Select(z => string.Format(CultureInfo.InvariantCulture, "{0}|{1:0.00}", z[0], 10m * Convert.ToDecimal(z[1]))));
					programm.Lauf.ImFenster("ArtikelDiskret", AllePreiseErzeugen, nurAnstossen: true);
					Assert.StartsWith("Alle Preise wurden berechnet", programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen));
					Assert.Equal(erwartet, programm.Lauf.ImFenster("ArtikelDiskret", KalkulationZeilen));
					Speichern("ArtikelDiskret");
					Assert.Equal(erwartet, string.Join(",", Db.Tabelle(programm.Lauf.MandantDb, "SELECT [ArtikelPreisGruppe_FixedChoiceID],[Netto] FROM [TArtikelPreisVK] INNER JOIN [TArtikel] " +
						"ON [TArtikel].[ArtikelID] = [TArtikelPreisVK].[ArtikelID] WHERE [Nummer]='MK-1' ORDER BY [ArtikelPreisGruppe_FixedChoiceID]").Rows.Cast<DataRow>()
						.Select(z => string.Format(CultureInfo.InvariantCulture, "{0}|{1:0.00}", z[0], Convert.ToDecimal(z[1])))));
					continue;
				}
				Speichern("ArtikelDiskret");
			}
			programm.Lauf.MenueeintragOeffnen("Artikelkombination (neu)");
			Oeffnen("ArtikelKombinationDiskret", "Nummer=MKS-1|Bezeichnung=Menüfenster");
			// Die Schlüssel der Stückliste sind keine Spalten des Benutzers (Tab aus der letzten Spalte führt in „Position“ der neuen Zeile).
			Assert.Equal("Position|Anzahl|Artikel Nr|Einheit|Bezeichnung|Netto Preis|Brutto Preis|MWSt", programm.Lauf.ImFenster("ArtikelKombinationDiskret", Spalten, argument: "DGVArtikel"));
			Assert.Equal("1", programm.Lauf.ImFenster("ArtikelKombinationDiskret", Preisgruppe));
			string zeilen = "";
			foreach (string teil in new[] { "MK-1", "MK-2" })
			{
				programm.Lauf.ImFenster("ArtikelKombinationDiskret", Suchen, nurAnstossen: true);
				string gewaehlt = null;
				for (int i = 0; i < 100 && gewaehlt == null; i++, Thread.Sleep(200))
					gewaehlt = programm.Lauf.ImFenster("SearchWindow", Waehlen, argument: teil);
				Assert.Equal("gewählt", gewaehlt);
				programm.Geschlossen("SearchWindow");
				string erwartet = zeilen + (zeilen == "" ? "" : ",") + teil;
				for (int i = 0; i < 50 && zeilen != erwartet; i++, Thread.Sleep(200))
					zeilen = programm.Lauf.ImFenster("ArtikelKombinationDiskret", Stueckliste);
				Assert.Equal(erwartet, zeilen);
			}
			Speichern("ArtikelKombinationDiskret");

			const string Preise = "SELECT [TArtikel].[Nummer],[Netto],[Brutto] FROM [TArtikel] INNER JOIN [TArtikelPreisVK] ON [TArtikelPreisVK].[ArtikelID] = [TArtikel].[ArtikelID] " +
				"WHERE [TArtikel].[Nummer] IN ('MK-1','MK-2') AND [ArtikelPreisGruppe_FixedChoiceID]=1 ORDER BY [TArtikel].[Nummer]";
			const string Zeilen = "SELECT [TArtikelSetDetail].[Nummer],[Netto],[Brutto] FROM [TArtikelSetDetail] INNER JOIN [TArtikel] ON [TArtikel].[ArtikelID] = [TArtikelSetDetail].[ArtikelID_Kopf] " +
				"WHERE [TArtikel].[Nummer]='MKS-1' AND [TArtikel].[ArtikelTyp_FixedChoiceID]=5 ORDER BY [PositionIntern]";
			Func<string, string[]> lesen = sql => Db.Tabelle(programm.Lauf.MandantDb, sql).Rows.Cast<DataRow>().Select(z => z["Nummer"] + "|" +
				Math.Round(Convert.ToDecimal(z["Netto"]), 2).ToString("0.00", CultureInfo.InvariantCulture) + "|" +
				Math.Round(Convert.ToDecimal(z["Brutto"]), 2).ToString("0.00", CultureInfo.InvariantCulture)).ToArray();
			string[] teile = lesen(Preise);
			Assert.Equal(new[] { "MK-1|10.00", "MK-2|4.00" }, teile.Select(t => t.Substring(0, t.LastIndexOf('|'))));
			Assert.Equal(teile, lesen(Zeilen));
			// Dort „Drucken“ ▸ „Artikelkombination“ ▸ „als PDF abspeichern“ (vorher „Angeforderter Bericht existiert nicht…“, keine Datei).
			Finden("MKS-1", "Artikelkombinationen (verwalten)", "DGVMainArtikel|Nummer", "Artikelkombination");
		}

		/// <summary>
		/// „Artikelkombination (neu)“: zwei im Auswahlfenster von „suchen…“ markierte Artikel kommen in der Sortierung des Fensters (nach
		/// „Nummer“ aufsteigend) in die Stückliste, so gespeichert.
		/// </summary>
		[Fact]
		public void Artikelkombination_aus_dem_Menue_mit_zwei_markierten_Artikeln_in_der_Sortierung_des_Auswahlfensters()
		{
			foreach (string teil in new[] { "Artikelnummer=MKM-1|Bezeichnung=Deckel", "Artikelnummer=MKM-2|Bezeichnung=Boden" })
			{
				programm.Lauf.MenueeintragOeffnen("Artikel (neu)");
				Oeffnen("ArtikelDiskret", teil);
				Speichern("ArtikelDiskret");
			}
			programm.Lauf.MenueeintragOeffnen("Artikelkombination (neu)");
			Oeffnen("ArtikelKombinationDiskret", "Nummer=MKM-S|Bezeichnung=Markiert");
			programm.Lauf.ImFenster("ArtikelKombinationDiskret", Suchen, nurAnstossen: true);
			// Das Auswahlfenster zeigt nicht die Arten, die das Einfügen liest (vorher VorgangDetailTyp, BerechnungsGruppe/-Vorschrift).
			string spalten = null;
			for (int i = 0; i < 100 && spalten == null; i++, Thread.Sleep(200))
				spalten = programm.Lauf.ImFenster("SearchWindow", SuchSpalten);
			Assert.Equal("Nummer|Bezeichnung|Einheit|MWSt", spalten);
			string gewaehlt = null;
			for (int i = 0; i < 100 && gewaehlt == null; i++, Thread.Sleep(200))
				gewaehlt = programm.Lauf.ImFenster("SearchWindow", SortiertWaehlen, argument: "MKM-1,MKM-2");
			Assert.Equal("gewählt", gewaehlt);
			programm.Geschlossen("SearchWindow");
			string zeilen = "";
			for (int i = 0; i < 50 && zeilen.Split(',').Length < 2; i++, Thread.Sleep(200))
				zeilen = programm.Lauf.ImFenster("ArtikelKombinationDiskret", Stueckliste);
			Assert.Equal("MKM-1,MKM-2", zeilen);
			Speichern("ArtikelKombinationDiskret");
			Assert.Equal(new[] { "MKM-1", "MKM-2" }, Db.Tabelle(programm.Lauf.MandantDb, "SELECT [TArtikelSetDetail].[Nummer] FROM [TArtikelSetDetail] INNER JOIN [TArtikel] " +
				"ON [TArtikel].[ArtikelID] = [TArtikelSetDetail].[ArtikelID_Kopf] WHERE [TArtikel].[Nummer]='MKM-S' ORDER BY [PositionIntern]").Rows.Cast<DataRow>().Select(z => (string)z[0]));
		}

		/// <summary>Auf der Seite „Reifen / Lagerung“ des Fahrzeugs: das Argument in „Größe“ der neuen Zeile getippt; gibt die Spalten des Rasters.</summary>
		private static string ReifenTippen(Form maske)
		{
			dynamic navigator = Feld(maske, "OkNavigatorContent");
			navigator.SelectedPage = navigator.Pages["PageReifen"];
			var raster = Sichtbar(ArtikelMasken.Feld<DataGridView>(maske, "DGVReifenAllgemein"));
			raster.CurrentCell = raster.Rows[raster.NewRowIndex].Cells.Cast<DataGridViewCell>().Single(c => c.OwningColumn.HeaderText == "Größe");
			raster.BeginEdit(true);
			Sichtbar(raster.EditingControl).Text = Programmlauf.Argument;
			raster.EndEdit();
			return string.Join("|", raster.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.HeaderText));
		}

		/// <summary>In der Maske in der Auswahl (Argument: Feld=Eintrag) den Eintrag gewählt; gibt ihren Text.</summary>
		private static string AuswahlWaehlen(Form maske)
		{
			string[] teile = Programmlauf.Argument.Split('=');
			var auswahl = Sichtbar(ArtikelMasken.Feld<ComboBox>(maske, teile[0]));
			auswahl.SelectedIndex = auswahl.Items.Cast<object>().ToList().FindIndex(e => auswahl.GetItemText(e) == teile[1]);
			return auswahl.Text;
		}

		/// <summary>Auf der Seite „Reifen / Lagerung“ in der Zeile des Reifens: in der Auswahl der Spalte (Argument: Spalte=Eintrag) den Eintrag gewählt; gibt die Einträge der Auswahl.</summary>
		private static string ReifenWaehlen(Form maske)
		{
			string[] teile = Programmlauf.Argument.Split('=');
			var raster = Sichtbar(ArtikelMasken.Feld<DataGridView>(maske, "DGVReifenAllgemein"));
			raster.CurrentCell = raster.Rows[0].Cells.Cast<DataGridViewCell>().Single(c => c.OwningColumn.HeaderText == teile[0]);
			raster.BeginEdit(true);
			var auswahl = (ComboBox)Sichtbar(raster.EditingControl);
			var eintraege = auswahl.Items.Cast<object>().Select(auswahl.GetItemText).ToList();
			if (!eintraege.Contains(teile[1]))
			{
				raster.CancelEdit();
				return string.Join("|", eintraege);
			}
			auswahl.SelectedIndex = eintraege.IndexOf(teile[1]);
			raster.EndEdit();
			return string.Join("|", eintraege);
		}

		/// <summary>In der Stückliste: das Argument in „Artikel Nr“ der neuen Zeile getippt und die Eingabe beendet (sucht die Nummer).</summary>
		private static string NummerTippen(Form maske)
		{
			var raster = Sichtbar(ArtikelMasken.Feld<DataGridView>(maske, "DGVArtikel"));
			raster.CurrentCell = raster.Rows[raster.NewRowIndex].Cells.Cast<DataGridViewCell>().Single(c => c.OwningColumn.HeaderText == "Artikel Nr");
			raster.BeginEdit(true);
			Sichtbar(raster.EditingControl).Text = Programmlauf.Argument;
			raster.EndEdit();
			return null;
		}

		/// <summary>Im Auswahlfenster der Suche, sobald es sichtbar ist und keine Zeile zeigt: „Abbrechen“.</summary>
		private static string Abbrechen(Form fenster)
		{
			Button abbrechen = fenster.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().FirstOrDefault(b => b.Text == "Abbrechen");
			if (!fenster.Visible || abbrechen == null || !abbrechen.CanSelect || fenster.Controls.OfType<DataGridView>().Single().Rows.Count > 0)
				return null;
			Sichtbar(abbrechen).PerformClick();
			return "abgebrochen";
		}

		/// <summary>In der Stückliste die Zeile der Nummer (Argument) gewählt und „aufwärts“ (Schaltfläche ArtikelUp); gibt die Stückliste.</summary>
		private static string Aufwaerts(Form maske)
		{
			var raster = Sichtbar(ArtikelMasken.Feld<DataGridView>(maske, "DGVArtikel"));
			raster.CurrentCell = raster.Rows.Cast<DataGridViewRow>().Single(r => !r.IsNewRow && Equals(((DataRowView)r.DataBoundItem)["_vew_Artikel Nr"], Programmlauf.Argument))
				.Cells.Cast<DataGridViewCell>().Single(c => c.OwningColumn.HeaderText == "Bezeichnung");
			Sichtbar(ArtikelMasken.Feld<Control>(maske, "ArtikelUp"));
			ArtikelMasken.Feld<dynamic>(maske, "CmdArtikelUp").PerformExecute();
			return Stueckliste(maske) + "|" + ((DataRowView)raster.CurrentRow.DataBoundItem)["_vew_Artikel Nr"];
		}

		/// <summary>Kontextmenü der Stückliste (wie der Rechtsklick es baut): „Position (Nummern)“ „setzen, bzw. aktualisieren“; gibt die Spalte Position.</summary>
		private static string PositionenSetzen(Form maske)
		{
			var raster = Sichtbar(ArtikelMasken.Feld<DataGridView>(maske, "DGVArtikel"));
			object helfer = Feld(maske, "artikelGridHelper");
			helfer.GetType().GetMethod("ArtikelPositionsnummernMenuShowing", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(helfer, new object[] { raster, EventArgs.Empty });
			dynamic menue = Feld(helfer, "ArtikelPositionsnummernMenu");
			object punkt = ((System.Collections.IEnumerable)menue.Items).Cast<object>().Single(i => i.GetType().GetProperty("Text")?.GetValue(i) as string == "setzen, bzw. aktualisieren");
			punkt.GetType().GetMethod("PerformClick").Invoke(punkt, null);
			return string.Join(",", raster.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => ((DataRowView)r.DataBoundItem)["_vew_Position"]));
		}

		/// <summary>
		/// In der Verwaltung der Artikelkombinationen die Kombination (Argument) gewählt; gibt, sobald die Seite „Artikel“ sie zeigt, die
		/// Nummern ihrer Teile.
		/// </summary>
		private static string Teile(Form verwaltung)
		{
			var liste = ArtikelMasken.Feld<DataGridView>(verwaltung, "DGVMainArtikel");
			var teile = ArtikelMasken.Feld<DataGridView>(verwaltung, "DGVDetailArtikelAuswahl");
			DataGridViewRow zeile = liste.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => !r.IsNewRow && Equals(((DataRowView)r.DataBoundItem)["Nummer"], Programmlauf.Argument));
			if (!liste.Visible || zeile == null)
				return null;
			if (liste.CurrentRow != zeile)
			{
				Sichtbar(liste).CurrentCell = zeile.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
				return null;
			}
			return teile.Visible ? string.Join(",", Sichtbar(teile).Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => ((DataRowView)r.DataBoundItem)["Artikel Nr"])) : null;
		}

		/// <summary>
		/// „Artikelkombination (neu)“ ohne Voreinstellungen, eine Artikelnummer in die neue Zeile der Stückliste getippt: eine unbekannte
		/// öffnet das Auswahlfenster leer, abgebrochen bleibt die Stückliste leer; die Nummer eines Artikels zeigt ihn dort, gewählt steht er
		/// mit seiner Bezeichnung in der Zeile und gespeichert in der Stückliste. Eine zweite getippte Nummer kommt ans Ende, „aufwärts“
		/// stellt sie vor die erste (der Cursor bleibt auf ihr), „Position (Nummern)“ setzt 1 und 2, gespeichert in dieser Reihenfolge
		/// (PositionIntern); „Artikelkombinationen (verwalten)“ zeigt die Teile in dieser Reihenfolge.
		/// </summary>
		[Fact]
		public void Artikelkombination_aus_dem_Menue_mit_getippter_Artikelnummer()
		{
			foreach (string teil in new[] { "Artikelnummer=MKT-1|Bezeichnung=Scharnier", "Artikelnummer=MKT-2|Bezeichnung=Riegel" })
			{
				programm.Lauf.MenueeintragOeffnen("Artikel (neu)");
				Oeffnen("ArtikelDiskret", teil);
				Speichern("ArtikelDiskret");
			}
			programm.Lauf.MenueeintragOeffnen("Artikelkombination (neu)");
			Oeffnen("ArtikelKombinationDiskret", "Nummer=MKT-S|Bezeichnung=Getippt");
			foreach (var (nummer, aktion, erwartet) in new (string, Func<Form, string>, string)[] { ("MKT-0", Abbrechen, "abgebrochen"), ("MKT-1", Waehlen, "gewählt"), ("MKT-2", Waehlen, "gewählt") })
			{
				programm.Lauf.ImFenster("ArtikelKombinationDiskret", NummerTippen, nurAnstossen: true, argument: nummer);
				string antwort = null;
				for (int i = 0; i < 100 && antwort == null; i++, Thread.Sleep(200))
					antwort = programm.Lauf.ImFenster("SearchWindow", aktion, argument: nummer);
				Assert.Equal(erwartet, antwort);
				programm.Geschlossen("SearchWindow");
			}
			string zeilen = "";
			for (int i = 0; i < 50 && zeilen != "MKT-1,MKT-2"; i++, Thread.Sleep(200))
				zeilen = programm.Lauf.ImFenster("ArtikelKombinationDiskret", Stueckliste);
			Assert.Equal("MKT-1,MKT-2", zeilen);
			Assert.Equal("MKT-2,MKT-1|MKT-2", programm.Lauf.ImFenster("ArtikelKombinationDiskret", Aufwaerts, argument: "MKT-2"));
			Assert.Equal("1,2", programm.Lauf.ImFenster("ArtikelKombinationDiskret", PositionenSetzen));
			Speichern("ArtikelKombinationDiskret");
			Assert.Equal(new[] { "MKT-2|Riegel|True|1", "MKT-1|Scharnier|True|2" }, Db.Tabelle(programm.Lauf.MandantDb, "SELECT [TArtikelSetDetail].[Nummer],[TArtikelSetDetail].[Bezeichnung],[PositionIntern],[Position] FROM [TArtikelSetDetail] " +
				"INNER JOIN [TArtikel] ON [TArtikel].[ArtikelID] = [TArtikelSetDetail].[ArtikelID_Kopf] WHERE [TArtikel].[Nummer]='MKT-S' ORDER BY [PositionIntern]").Rows.Cast<DataRow>().Select(z => z[0] + "|" + z[1] + "|" + (z[2] is string) + "|" + z[3]));
			programm.Lauf.MenueeintragOeffnen("Artikelkombinationen (verwalten)");
			string teile = null;
			for (int i = 0; i < 50 && teile != "MKT-2,MKT-1"; i++, Thread.Sleep(200))
				teile = programm.Lauf.ImFenster("ArtikelVerwaltung", Teile, argument: "MKT-S");
			Assert.Equal("MKT-2,MKT-1", teile);
			// Ohne die Schlüssel der Teile und der Kombination (vorher vorn „ArtikelSetDetail|Artikel“).
			Assert.Equal("Position|Artikel Nr|Bezeichnung|Anzahl|Einheit", programm.Lauf.ImFenster("ArtikelVerwaltung", Spalten, argument: "DGVDetailArtikelAuswahl"));
			programm.Lauf.ImFenster("ArtikelVerwaltung", Schliessen, nurAnstossen: true);
			programm.Geschlossen("ArtikelVerwaltung");
		}

		/// <summary>Liest die Meldung der Lizenzprüfung und beantwortet sie mit Nein (keine Testlizenz online beantragen).</summary>
		private static string Nein(Form meldung)
		{
			meldung.DialogResult = DialogResult.No;
			return (string)meldung.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(meldung);
		}

		private static readonly FieldInfo Tastaturfang = typeof(Application).GetField("keyboard_capture", BindingFlags.Static | BindingFlags.NonPublic);

		/// <summary>Rechtsklick in die Liste (Argument: ihr Raster); „gezeigt“, sobald ihr Kontextmenü offen ist.</summary>
		private static string Rechtsklick(Form verwaltung)
		{
			var liste = ArtikelMasken.Feld<DataGridView>(verwaltung, Programmlauf.Argument);
			if (!liste.Visible)
				return null;
			Sichtbar(liste);
			typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(liste, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 20, 40, 0) });
			return (Tastaturfang.GetValue(null) as ToolStrip)?.Visible == true ? "gezeigt" : null;
		}

		/// <summary>
		/// Wie am Bildschirm (xdotool) in der Liste (Argument: Raster|Befehl): „rechts“ klickt rechts in ihre Mitte, „daneben“ links
		/// daneben in die Liste, sonst die Taste; null, solange die Liste nicht sichtbar ist.
		/// </summary>
		private static string Xdotool(Form verwaltung)
		{
			string[] a = Programmlauf.Argument.Split('|');
			var liste = ArtikelMasken.Feld<DataGridView>(verwaltung, a[0]);
			if (!liste.Visible)
				return null;
			Sichtbar(liste);
			Point p = liste.PointToScreen(new Point(liste.Width / 2, liste.Height / 2));
			string befehl = a[1] == "rechts" ? $"mousemove {p.X} {p.Y} click 3" : a[1] == "daneben" ? $"mousemove {p.X - 150} {p.Y} click 1" : "key " + a[1];
			using (Process xdotool = Process.Start(new ProcessStartInfo("xdotool", befehl) { UseShellExecute = false }))
				xdotool.WaitForExit();
			return "";
		}

		/// <summary>„offen“, solange ein Kontextmenü des Plug-ins gezeigt ist, sonst „zu“.</summary>
		private static string Menue(Form verwaltung) => (Tastaturfang.GetValue(null) as ToolStrip)?.Visible == true ? "offen" : "zu";

		/// <summary>Wartet (bis 5 s), bis das Kontextmenü der Verwaltung im Zustand ist („offen“ oder „zu“); gibt den letzten Zustand.</summary>
		private string MenueWarten(string zustand)
		{
			string ist = null;
			for (int i = 0; i < 25 && ist != zustand; i++, Thread.Sleep(200))
				ist = programm.Lauf.ImFenster("ArtikelVerwaltung", Menue);
			return ist;
		}

		/// <summary>Auf der Lizenzmeldung „Nein“; vorn „entsorgt“, wenn ein entsorgtes Menü den nächsten Klick oder Tastendruck des Plug-ins bekäme.</summary>
		private static string FangUndNein(Form meldung) => ((Tastaturfang.GetValue(null) as Control)?.IsDisposed == true ? "entsorgt: " : "") + Nein(meldung);

		/// <summary>
		/// „Fahrzeug (neu)“ verlangt die Zusatzlizenz OF.PL.Fahrzeugstamm: ohne sie meldet die Lizenzprüfung der Maske (die Testlizenz
		/// der Anmeldung trägt keine Zusatzlizenz) und schließt sie, auch nach dem Kontextmenü der Liste in „Fahrzeuge (verwalten)“ (das sich vorher am Bildschirm mit Escape und einem Klick daneben schließt). Mit ihr (im Test gegeben, `Lauf.Zusatzlizenzen`) wird ein Fahrzeug aus dem Menü
		/// mit Hersteller (am Knopf angelegt), Modellbezeichnung und Einheit und einem Reifen (Seite „Reifen / Lagerung“, Position und Einsatzart aus ihren Auswahlen gewählt) angelegt; „Fahrzeuge (verwalten)“ listet es. Ein Fahrzeug mit Rechnung und Kunde: in der Liste gewählt zeigen die Detailseiten
		/// Details (seine Daten und Reifen), „in Vorgängen enthalten“ (die Rechnung) und „Personen zugeordnet“ (den Kunden); vorher blieben alle drei leer.
		/// </summary>
		[Fact]
		public void Fahrzeug_aus_dem_Menue_braucht_die_Zusatzlizenz_und_steht_dann_in_der_Verwaltung()
		{
			string kennzeichen = "E-D " + Guid.NewGuid().ToString("N").Substring(0, 4).ToUpper();
			using (var db = IxvoTia.OfficeKit.Data.DbAccessHelpers.New("Test", programm.Lauf.MandantDb, IxvoTia.OfficeKit.Data.DataBaseTypes.SqlServer))
			{
				int kunde = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "Firma", "Ort", "Geloescht" }, new object[] { 1, "Halter " + kennzeichen, "Essen", false }, true, false);
				// Mit seinen Zusätzen wie jeder Kunde (die Liste der offenen Posten bindet die Rechnung an sie).
				db.InsertData("TPersonFremdZusaetze", new[] { "PersonID", "Nummer" }, new object[] { kunde, 80000 + kunde }, true, false);
				int rechnung = db.InsertData("TVorgang", new[] { "Datum", "VorgangTyp_FixedChoiceID", "VorgangStatus_FixedChoiceID", "VorgangNummer", "PersonID_Fremd", "Firma", "Geloescht" },
					new object[] { DateTime.Today, 11, 4, "R-" + kennzeichen, kunde, "Halter " + kennzeichen, false }, true, false);
				int auto = db.InsertData("TFahrzeug", new[] { "FahrzeugTyp_FixedChoiceID", "KFZKennzeichen", "FIN", "Laufleistung", "Geloescht" },
					new object[] { 1, kennzeichen, "WVWZZZ1JZXW000042", 45000d, false }, true, false);
				db.InsertData("TPersonFahrzeug", new[] { "PersonID", "FahrzeugID", "Von" }, new object[] { kunde, auto, DateTime.Today });
				db.InsertData("TVorgangFahrzeug", new[] { "VorgangID", "FahrzeugID", "KFZKennzeichen" }, new object[] { rechnung, auto, kennzeichen });
				int hersteller = db.InsertData("TReifenHersteller_FixedChoice", new[] { "Bezeichnung", "Geloescht" }, new object[] { "Hersteller " + kennzeichen, false }, true, false);
				db.InsertData("TReifen", new[] { "FahrzeugID", "ReifenHersteller_FixedChoiceID", "Groesse", "DOT", "Profiltiefe" }, new object[] { auto, hersteller, "205/55 R16", (short)2319, 6.5d });
				db.InsertData("TFahrzeugModellbezeichnung_FixedChoice", new[] { "Bezeichnung", "Geloescht" }, new object[] { "Golf " + kennzeichen, false }, true, false);
				db.InsertData("TArtikelEinheit_FixedChoice", new[] { "Bezeichnung", "Geloescht" }, new object[] { "km " + kennzeichen, false }, true, false);
			}
			// Vorher das Kontextmenü der Liste (Rechtsklick) und die Verwaltung geschlossen: das mit ihr entsorgte Menü bekäme sonst den
			// nächsten Klick des Plug-ins („Nein“ auf die Lizenzmeldung: „Cannot access a disposed object“, die Maske blieb gesperrt).
			programm.Lauf.MenueeintragOeffnen("Fahrzeuge (verwalten)");
			// Wie am Bildschirm: Escape und ein Klick daneben schließen das Kontextmenü (in der Schleife der Plug-in-Fenster blieb es offen).
			foreach (string schliessen in new[] { "Escape", "daneben" })
			{
				Assert.Equal("", programm.Warten("ArtikelVerwaltung", Xdotool, "DGVMainFahrzeuge|rechts"));
				Assert.Equal("offen", MenueWarten("offen"));
				Assert.Equal("", programm.Warten("ArtikelVerwaltung", Xdotool, "DGVMainFahrzeuge|" + schliessen));
				Assert.Equal("zu", MenueWarten("zu"));
			}
			string gezeigt = null;
			for (int i = 0; i < 50 && gezeigt != "gezeigt"; i++, Thread.Sleep(200))
				gezeigt = programm.Lauf.ImFenster("ArtikelVerwaltung", Rechtsklick, argument: "DGVMainFahrzeuge");
			Assert.Equal("gezeigt", gezeigt);
			// Ohne Schlüssel, Typ und Löschvermerk des Fahrzeugs (vorher „Fahrzeug“ und „FahrzeugTyp“ vorn, „Geloescht“ hinten).
			Assert.Equal("KFZKennzeichen|FIN|HSN|TSN|Erstzulassung|HUAU|LetzterService|Laufleistung|Bemerkung", programm.Lauf.ImFenster("ArtikelVerwaltung", Spalten, argument: "DGVMainFahrzeuge"));
			// Die Detailseiten des gewählten Fahrzeugs (vorher blieben alle drei leer).
			Assert.Contains("FIN: WVWZZZ1JZXW000042", programm.Warten("ArtikelVerwaltung", FahrzeugDetail, kennzeichen + "|PageDetailFahrzeuge|RtfDetailAuto"));
			Assert.StartsWith(kennzeichen, programm.Warten("ArtikelVerwaltung", FahrzeugDetail, kennzeichen + "|PageDetailFahrzeuge|RtfDetailAuto"));
			// Daneben das Raster „Reifen“ mit seinen Reifen (vorher blieb es leer).
			Assert.Equal("Hersteller " + kennzeichen + ": 205/55 R16", programm.Warten("ArtikelVerwaltung", FahrzeugDetail, kennzeichen + "|PageDetailFahrzeuge|DGVDetailReifen|Hersteller|Größe"));
			Assert.Equal("Position|Hersteller|Typ|Einsatzart|Größe|DOT|Profiltiefe|Lagerort", programm.Lauf.ImFenster("ArtikelVerwaltung", Spalten, argument: "DGVDetailReifen"));
			Assert.Equal("R-" + kennzeichen + ": Halter " + kennzeichen, programm.Warten("ArtikelVerwaltung", FahrzeugDetail, kennzeichen + "|PageDetailFahrzeugeInVorgaengenEnthalten|DGVDetailFahrzeugeInVorgaengenEnthalten|Nummer|Firma"));
			Assert.Equal("Nummer|Datum|Firma|Laufleistung|Einheit", programm.Lauf.ImFenster("ArtikelVerwaltung", Spalten, argument: "DGVDetailFahrzeugeInVorgaengenEnthalten"));
			Assert.Equal("Halter " + kennzeichen + ": Essen", programm.Warten("ArtikelVerwaltung", FahrzeugDetail, kennzeichen + "|PageDetailFahrzeugePersonenZugeordnet|DGVDetailFahrzeugePersonenZugeordnet|Firma|Ort"));
			Assert.Equal("Firma|Vorname|Nachname|Ort|Von|Bis", programm.Lauf.ImFenster("ArtikelVerwaltung", Spalten, argument: "DGVDetailFahrzeugePersonenZugeordnet"));
			// Löschen (vorher „Informationen zur DatenStruktur <KIT.TFahrzeugDelete.Memento.grid> …“): als gelöscht markiert, fort aus der Liste.
			programm.Lauf.ImFenster("ArtikelVerwaltung", Befehl, nurAnstossen: true, argument: "CmdDelete");
			Assert.StartsWith("Soll der ausgewählte Datensatz gelöscht werden?", programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen));
			for (int i = 0; i < 50 && programm.Lauf.ImFenster("ArtikelVerwaltung", Spalte, argument: "DGVMainFahrzeuge|KFZKennzeichen").Split(',').Contains(kennzeichen); i++)
				Thread.Sleep(200);
			Assert.DoesNotContain(kennzeichen, programm.Lauf.ImFenster("ArtikelVerwaltung", Spalte, argument: "DGVMainFahrzeuge|KFZKennzeichen").Split(','));
			Assert.Equal("True", Db.Tabelle(programm.Lauf.MandantDb, "SELECT [Geloescht] FROM [TFahrzeug] WHERE [KFZKennzeichen]='" + kennzeichen + "'").Rows[0][0].ToString());
			programm.Lauf.ImFenster("ArtikelVerwaltung", Schliessen, nurAnstossen: true);
			Assert.Empty(programm.Geschlossen("ArtikelVerwaltung"));
			programm.Lauf.MenueeintragOeffnen("Fahrzeug (neu)");
			Assert.StartsWith("Zur Nutzung dieser Komponente liegt keine gültige Lizenz vor.", programm.Lauf.ImFenster("MessageBoxForm", FangUndNein));
			programm.Geschlossen("FahrzeugstammDiskret");
			programm.Lauf.Zusatzlizenzen("OF.PL.Fahrzeugstamm");
			try
			{
				// Auf der Seite „Reifen / Lagerung“ ein Reifen eingetragen und mit dem Fahrzeug gespeichert (vorher blieb das Raster leer, ohne Spalten).
				programm.Lauf.MenueeintragOeffnen("Fahrzeug (neu)");
				Oeffnen("FahrzeugstammDiskret", "KFZKennzeichen=M-FZ 1|FIN=WVWZZZ1JZXW000009");
				// Am Knopf des Herstellers „VW“ angelegt und übernommen: die Auswahl zeigt ihn (vorher „Object cannot be cast from DBNull to other
				// types“, das neue Fahrzeug hat noch keinen); Modellbezeichnung und Einheit aus ihren Auswahlen gewählt (vorher waren alle drei leer).
				Assert.Equal("Fahrzeughersteller", Grundeinstellung("Hersteller", NeuUebernehmen, "VW", "FahrzeugstammDiskret"));
				Assert.Equal("VW", programm.Lauf.ImFenster("FahrzeugstammDiskret", m => ArtikelMasken.Feld<ComboBox>(m, "Hersteller").Text));
				Assert.Equal("Golf " + kennzeichen, programm.Lauf.ImFenster("FahrzeugstammDiskret", AuswahlWaehlen, argument: "Modellbezeichnung=Golf " + kennzeichen));
				Assert.Equal("km " + kennzeichen, programm.Lauf.ImFenster("FahrzeugstammDiskret", AuswahlWaehlen, argument: "LaufleistungEinheit=km " + kennzeichen));
				Assert.Equal("Position|Hersteller|Typ|Einsatzart|Größe|DOT|Lagerort|Profiltiefe", programm.Lauf.ImFenster("FahrzeugstammDiskret", ReifenTippen, argument: "195/65 R15"));
				// Position und Einsatzart aus ihren Auswahlen gewählt (vorher waren beide leer).
				Assert.Equal("Vorne|Hinten", programm.Lauf.ImFenster("FahrzeugstammDiskret", ReifenWaehlen, argument: "Position=Hinten"));
				Assert.Equal("Sommer|Winter|Ganzjahr", programm.Lauf.ImFenster("FahrzeugstammDiskret", ReifenWaehlen, argument: "Einsatzart=Winter"));
				Speichern("FahrzeugstammDiskret");
				Finden("M-FZ 1", "Fahrzeuge (verwalten)", "DGVMainFahrzeuge|KFZKennzeichen");
				Assert.Equal("195/65 R15", Db.Tabelle(programm.Lauf.MandantDb, "SELECT [Groesse] FROM [TReifen] INNER JOIN [TFahrzeug] ON [TFahrzeug].[FahrzeugID] = [TReifen].[FahrzeugID] " +
					"WHERE [KFZKennzeichen]='M-FZ 1'").Rows[0][0]);
				Assert.Equal("Hinten|Winter", string.Join("|", Db.Tabelle(programm.Lauf.MandantDb, "SELECT [TReifenPosition_FixedChoice].[Bezeichnung], [TReifenEinsatzart_FixedChoice].[Bezeichnung] FROM [TReifen] " +
					"INNER JOIN [TFahrzeug] ON [TFahrzeug].[FahrzeugID] = [TReifen].[FahrzeugID] INNER JOIN [TReifenPosition_FixedChoice] ON [TReifenPosition_FixedChoice].[ReifenPosition_FixedChoiceID] = [TReifen].[ReifenPosition_FixedChoiceID] " +
					"INNER JOIN [TReifenEinsatzart_FixedChoice] ON [TReifenEinsatzart_FixedChoice].[ReifenEinsatzart_FixedChoiceID] = [TReifen].[ReifenEinsatzart_FixedChoiceID] WHERE [KFZKennzeichen]='M-FZ 1'").Rows[0].ItemArray));
				Assert.Equal("M-FZ 1|VW|Golf " + kennzeichen + "|km " + kennzeichen, string.Join("|", Db.Tabelle(programm.Lauf.MandantDb, "SELECT [KFZKennzeichen], [TFahrzeugHersteller_FixedChoice].[Bezeichnung], " +
					"[TFahrzeugModellbezeichnung_FixedChoice].[Bezeichnung], [TArtikelEinheit_FixedChoice].[Bezeichnung] FROM [TFahrzeug] " +
					"INNER JOIN [TFahrzeugHersteller_FixedChoice] ON [TFahrzeugHersteller_FixedChoice].[FahrzeugHersteller_FixedChoiceID] = [TFahrzeug].[FahrzeugHersteller_FixedChoiceID] " +
					"INNER JOIN [TFahrzeugModellbezeichnung_FixedChoice] ON [TFahrzeugModellbezeichnung_FixedChoice].[FahrzeugModellbezeichnung_FixedChoiceID] = [TFahrzeug].[FahrzeugModellbezeichnung_FixedChoiceID] " +
					"INNER JOIN [TArtikelEinheit_FixedChoice] ON [TArtikelEinheit_FixedChoice].[ArtikelEinheit_FixedChoiceID] = [TFahrzeug].[ArtikelEinheit_FixedChoiceID]").Rows[0].ItemArray));
			}
			finally
			{
				programm.Lauf.Zusatzlizenzen();
			}
		}
	}
}
