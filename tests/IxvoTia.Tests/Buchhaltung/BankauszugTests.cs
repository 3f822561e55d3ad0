using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.ImportFramework;
using IxvoTia.Tests.Framework;
using static IxvoTia.Tests.Framework.ImPlugin;
using Xunit;

namespace IxvoTia.Tests.Buchhaltung
{
	/// <summary>
	/// Bankauszug-Import (022 ImportBankauszug) auf der Seite „Automatisch buchen“ der offenen Posten hinter der Lizenz. Die Leser
	/// des Frameworks für CSV und Excel gehen über den Jet-OLE-DB-Treiber, den Mono nicht hat (README, „Was hier nicht geht“): die
	/// Datei liest der Testleser der Datenpflege-Tests; Felderzuordnung, Import in den Auszug, Zuordnung zur Rechnung und Speichern
	/// laufen durch die Fenster des Programms.
	/// </summary>
	[Collection("Programm")]
	public class BankauszugTests : IDisposable
	{
		private readonly HinterDerLizenz programm;
		public BankauszugTests(HinterDerLizenz programm) { this.programm = programm; }

		public void Dispose() => programm.Aufraeumen("MessageBoxForm", "ImportBankauszug", "OffenePostenVerwaltung");

		/// <summary>Sobald die Rechnung (Argument) in der Liste steht: Seite „Automatisch buchen“, „Auszug einlesen“.</summary>
		private static string AuszugEinlesen(Form liste)
		{
			if (OffenePostenTests.Waehlen(liste) == null)
				return null;
			dynamic navigator = Feld(liste, "OkNavigatorDetail");
			Sichtbar((Control)navigator);
			navigator.SelectedPage = (dynamic)Feld(liste, "PageDetailAutomatischBuchen");
			var einlesen = (Button)Feld(liste, "BtnBankauszugEinlesen");
			if (!einlesen.CanSelect)
				return "Seite " + navigator.SelectedPage.Name + ", Schaltfläche sichtbar: " + einlesen.Visible + ", frei: " + einlesen.Enabled;
			liste.BeginInvoke(new Action(Sichtbar(einlesen).PerformClick));
			return "eingelesen";
		}

		/// <summary>
		/// Im Import-Fenster, sobald bedienbar: die Datei (Argument) lesen wie „Datei öffnen“ nach der Wahl des Lesers (hier der
		/// Testleser), in der Felderzuordnung jeder Spalte der Datei das gleichnamige Zielfeld geben; gibt die Zielfelder der Zuordnung.
		/// </summary>
		private static string Lesen(Form import)
		{
			if (!import.Visible || !((Button)Feld(import, "BtnImportStarten")).CanSelect)
				return null;
			object helfer = Feld(import, "ImportHelper");
			helfer.GetType().GetProperty("ImportReader").SetValue(helfer, new Datenpflege.DatenpflegeTests.CsvLeser { Datei = Programmlauf.Argument });
			helfer.GetType().GetMethod("LoadImportData").Invoke(helfer, new object[] { ((CheckBox)Feld(import, "ChFirstRowContainsFieldlNames")).Checked });
			var zuordnung = (ImportMapping)((ImportSession)helfer.GetType().GetProperty("Session").GetValue(helfer)).Mapping;
			foreach (DataRow zeile in zuordnung.MappingTable.Rows)
				foreach (DataRow ziel in zuordnung.MappingTargets.Select("[" + ImportMapping.ColumnName_Disp + "]='" + zeile[ImportMapping.ColumnName_SourceName] + "'"))
					zeile[ImportMapping.ColumnName_TargetID] = ziel[ImportMapping.ColumnName_TargetsID];
			return string.Join("|", zuordnung.MappingTable.Rows.Cast<DataRow>().Select(z => z.GetParentRow(ImportMapping.RelationName_Mapping2Targets)[ImportMapping.ColumnName_Disp]));
		}

		/// <summary>„Import starten“ (die Optionen nach Argument: beide an oder beide aus).</summary>
		private static string ImportStarten(Form import)
		{
			// Beide Optionen sind verborgen (Designer), die Maske hakt sie selbst an; nur der Fall „ohne Option“ nimmt sie ihr weg.
			if (Programmlauf.Argument != "an")
				((CheckBox)Feld(import, "ChNichtVorhandeneDatenAnlegen")).Checked = ((CheckBox)Feld(import, "ChBestehendeDatenAktualisieren")).Checked = false;
			var starten = Sichtbar((Button)Feld(import, "BtnImportStarten"));
			import.BeginInvoke(new Action(starten.PerformClick));
			return "gestartet";
		}

		/// <summary>In den offenen Posten: Betrag gezahlt|Restbetrag der Rechnung (Argument) und die Zuordnung der Zeile des Auszugs.</summary>
		private static string Gebucht(Form liste)
		{
			DataRowView zeile = OffenePostenTests.Waehlen(liste);
			var auszug = (DataGridView)Feld(liste, "DGVDetailAutomatischBuchen");
			// Die Spalte _Zuordnung legt erst das Zuordnen nach dem Import an.
			if (zeile == null || auszug.Rows.Count == 0 || !(auszug.Rows[0].DataBoundItem is DataRowView bank && bank.Row.Table.Columns.Contains("_Zuordnung")))
				return null;
			object zuordnung = bank["_Zuordnung"];
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.00}|{1:0.00} ", zeile["_vewcy_f_Betrag gezahlt"], zeile["_vcy_Restbetrag"])
				+ zuordnung?.GetType().GetProperty("MatchState").GetValue(zuordnung);
		}

		/// <summary>Eine Datei mit einer Zeile des Auszugs: Datum, Verwendungszweck mit der Rechnungsnummer, Empfänger, Betrag.</summary>
		private string Auszug(string verwendungszweck, string betrag)
		{
			string datei = Path.Combine(programm.Lauf.Ordner, Path.GetRandomFileName() + ".csv");
			File.WriteAllLines(datei, new[] { "Datum;Verwendungszweck;Empfänger 1;Betrag", DateTime.Today.ToString("yyyy-MM-dd") + ";" + verwendungszweck + ";Gärtnerei Moos;" + betrag });
			return datei;
		}

		/// <summary>Öffnet die offenen Posten mit der Rechnung und darin den Import des Auszugs (Datei gelesen, Felder zugeordnet).</summary>
		private void ImportOeffnen(string nummer, string datei)
		{
			programm.Lauf.MenueeintragOeffnen("Offene Posten und Mahnungsverlauf (verwalten)");
			string eingelesen = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); eingelesen == null && DateTime.Now < bis; Thread.Sleep(500))
				eingelesen = programm.Lauf.ImFenster("OffenePostenVerwaltung", AuszugEinlesen, argument: nummer);
			Assert.Equal("eingelesen", eingelesen);
			string zuordnung = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); zuordnung == null && DateTime.Now < bis; Thread.Sleep(500))
				zuordnung = programm.Lauf.ImFenster("ImportBankauszug", Lesen, argument: datei);
			Assert.Equal("Datum|Verwendungszweck|Empfänger 1|Betrag", zuordnung);
		}

		/// <summary>
		/// Job: eine offene Rechnung über 238,00; der Auszug zahlt 238,00 mit ihrer Nummer im Verwendungszweck. Nach dem Import ordnen
		/// die offenen Posten die Zahlung der Rechnung zu (voller Treffer) und buchen sie: gezahlt 238,00, Rest 0,00; OK speichert sie
		/// als gebucht, mit dem Buchungsdatum, das die Umsatzlisten lesen.
		/// </summary>
		[Fact]
		public void Zahlung_aus_dem_Bankauszug_wird_ihrer_Rechnung_zugeordnet_und_gebucht()
		{
			string nummer = "RE-BA-" + DateTime.Now.Ticks % 100000;
			int rechnung = OffenePostenTests.Rechnung(programm, nummer);
			ImportOeffnen(nummer, Auszug("Zahlung " + nummer + " danke", "238.00"));
			programm.Lauf.ImFenster("ImportBankauszug", ImportStarten, argument: "an");
			var meldungen = programm.Geschlossen("ImportBankauszug");
			string gebucht = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); gebucht == null && DateTime.Now < bis; Thread.Sleep(500))
				gebucht = programm.Lauf.ImFenster("OffenePostenVerwaltung", Gebucht, argument: nummer);
			Assert.True(gebucht == "238.00|0.00 FullMatch", gebucht + " Meldungen: " + string.Join(" | ", meldungen));
			programm.Lauf.ImFenster("OffenePostenVerwaltung", OffenePostenTests.Ok, nurAnstossen: true);
			meldungen.AddRange(programm.Geschlossen("OffenePostenVerwaltung"));
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));
			// Gespeichert: gezahlt 238,00, Status gebucht (5); die Rechnung ist kein offener Posten mehr.
			DataRow gespeichert = Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [BetragGezahlt],[VorgangStatus_FixedChoiceID] FROM [TVorgang] WHERE [VorgangID]={rechnung}").Rows[0];
			Assert.Equal("238|5", Convert.ToDecimal(gespeichert[0]).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "|" + gespeichert[1]);
			// Das Buchungsdatum (der Tag des Auszugs) steht, wo „Gesamtumsätze“ mit „Bu-Datum“ es lesen (vorher unter einer anderen
			// Datumsart: die Umsatzliste zeigte die Rechnung ohne Buchungsdatum und fand sie mit „Bu-Datum“ nicht).
			Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), string.Join(",", Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [Datum] FROM [A_Umsaetze_DatumBuchung] WHERE [VorgangID]={rechnung}")
				.Rows.Cast<DataRow>().Select(r => Convert.ToDateTime(r[0]).ToString("yyyy-MM-dd"))));
		}

		/// <summary>„Import starten“ ohne „Bestehende Daten aktualisieren“ und „Nicht vorhandene Daten anlegen“: die Maske nennt beide Optionen.</summary>
		[Fact]
		public void Import_ohne_Option_meldet_die_Maske()
		{
			string nummer = "RE-BO-" + DateTime.Now.Ticks % 100000;
			OffenePostenTests.Rechnung(programm, nummer);
			ImportOeffnen(nummer, Auszug("Zahlung " + nummer, "238.00"));
			programm.Lauf.ImFenster("ImportBankauszug", ImportStarten, argument: "aus");
			string meldung = programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen, TimeSpan.FromSeconds(30));
			Assert.StartsWith("Damit Daten importiert werden können muss mindestens eine der beiden Optionen", meldung);
			programm.Lauf.ImFenster("ImportBankauszug", Schliessen, nurAnstossen: true);
			programm.Geschlossen("ImportBankauszug");
			programm.Lauf.ImFenster("OffenePostenVerwaltung", Schliessen, nurAnstossen: true);
			programm.Geschlossen("OffenePostenVerwaltung");
		}
	}
}
