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

namespace IxvoTia.Tests.Buchhaltung
{
	/// <summary>
	/// Die Umsatzlisten (022) hinter der Lizenz: „Gesamtumsätze (ansehen)“ zeigt für einen Zeitraum die Summen der fertigen
	/// Rechnungen (Netto, Brutto, gezahlt); „Summen und Nettoerlöse neu berechnen ...“ rechnet die Vorgangssummen aus den Positionen neu.
	/// </summary>
	[Collection("Programm")]
	public class UmsatzlistenTests : IDisposable
	{
		private readonly HinterDerLizenz programm;
		public UmsatzlistenTests(HinterDerLizenz programm) { this.programm = programm; }

		public void Dispose() => programm.Aufraeumen("MessageBoxForm", "Umsatzlisten", "VorgangDiskret");

		/// <summary>Sobald das Fenster bedienbar ist: Seite „Detailliert“ und „Heute“ (Zeitraum: der heutige Tag).</summary>
		private static string Heute(Form liste)
		{
			var heute = (Button)Feld(liste, "Heute");
			if (!liste.Visible || !heute.CanSelect)
				return null;
			dynamic navigator = Feld(liste, "Navigator");
			foreach (dynamic seite in navigator.Pages)
				if (seite.Name == "PageDetailliert")
				{
					Sichtbar((Control)navigator);
					navigator.SelectedPage = seite;
				}
			Sichtbar(heute).PerformClick();
			return "heute";
		}

		/// <summary>„Anzeigen“: die Zeile der Rechnung (Argument) als Netto|Brutto|gezahlt, dazu die Summen unten; null, solange sie fehlt.</summary>
		private static string Anzeigen(Form liste)
		{
			Sichtbar((Button)Feld(liste, "Anzeigen")).PerformClick();
			DataRowView zeile = ((DataGridView)Feld(liste, "DGVMain")).Rows.Cast<DataGridViewRow>().Select(r => r.DataBoundItem as DataRowView)
				.FirstOrDefault(v => v != null && Equals(v["Auftragsnummer"], Programmlauf.Argument));
			if (zeile == null)
				return null;
			return string.Join("|", new[] { "_vecy_Detailumsatz", "_vecy_Brutto", "_vecy_Gezahlt" }.Select(s => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.00}", zeile[s])))
				+ " Summen " + string.Join("|", new[] { "SumNettoerloesGes", "SumBruttoGes", "SumGezahltGes" }.Select(s => ((Control)Feld(liste, s)).Text));
		}

		/// <summary>
		/// Die Spaltenköpfe des Rasters DGVMain liegen frei, nicht unter der Reiterleiste „Navigator“: „frei“, sonst beide Lagen auf dem
		/// Bildschirm.
		/// </summary>
		private static string SpaltenkoepfeFrei(Form liste)
		{
			var raster = Sichtbar((DataGridView)Feld(liste, "DGVMain"));
			var reiter = (Control)Feld(liste, "Navigator");
			var koepfe = raster.RectangleToScreen(new System.Drawing.Rectangle(0, 0, raster.Width, raster.ColumnHeadersHeight));
			var leiste = reiter.RectangleToScreen(reiter.ClientRectangle);
			return koepfe.IntersectsWith(leiste) ? koepfe + " unter " + leiste : "frei";
		}

		/// <summary>„Summen und Nettoerlöse neu berechnen ...“ und „Anzeigen“: die Meldung der Neuberechnung, dann was die Liste zeigt.</summary>
		private string NeuBerechnenUndAnzeigen(string nummer)
		{
			Assert.Equal("gedrückt", programm.Lauf.ImFenster("Umsatzlisten", Druecken, argument: "BtnUmsaetzeNeu"));
			Assert.Equal("Die Nettoerlöse und Vorgangssummen wurden neu berechnet. Sie können jetzt Ihre Umsätze bestimmen.",
				programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen, TimeSpan.FromSeconds(60)));
			string zeile = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); zeile == null && DateTime.Now < bis; Thread.Sleep(500))
				zeile = programm.Lauf.ImFenster("Umsatzlisten", Anzeigen, argument: nummer);
			return zeile;
		}

		/// <summary>Drückt die Schaltfläche (Argument), sobald bedienbar (danach: ihre Meldung ist modal).</summary>
		private static string Druecken(Form liste)
		{
			var knopf = (Button)Feld(liste, Programmlauf.Argument);
			if (!liste.Visible || !knopf.CanSelect)
				return null;
			liste.BeginInvoke(new Action(Sichtbar(knopf).PerformClick));
			return "gedrückt";
		}

		/// <summary>
		/// Eine Rechnung aus „Rechnung (neu)“ (2 × 50,00 zu 19 %, 1 × 100,00 zu 7 %), fertig (Status 4, den die Maske nicht setzt: README 019):
		/// nach „Summen und Nettoerlöse neu berechnen ...“ zeigt die Umsatzliste des Tages sie mit den Beträgen der Maske: 200,00 netto,
		/// 226,00 brutto, nichts gezahlt; ein zweites Neuberechnen ändert nichts an der Liste und ihren Summen.
		/// </summary>
		[Fact]
		public void Umsatzliste_des_Tages_zeigt_die_Betraege_der_Rechnung_und_Neuberechnen_aendert_sie_nicht()
		{
			string firma = "Umsatz " + Guid.NewGuid().ToString("N").Substring(0, 8) + " KG";
			int kunde = Vorgang.VorgangDiskretTests.Kunde(programm, firma);
			// Mit Zusätzen, wie „Kunde (neu)“ ihn anlegt: die fertige Rechnung steht danach auch in den offenen Posten.
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
				db.InsertData("TPersonFremdZusaetze", new[] { "PersonID", "Nummer" }, new object[] { kunde, "K_8" + kunde });
			programm.Lauf.MenueeintragOeffnen("Rechnung (neu)");
			Assert.Equal("200.00|26.00|226.00", programm.Lauf.ImFenster("VorgangDiskret", Vorgang.VorgangDiskretTests.Erfassen, argument: kunde + ";" + firma + ";;"));
			Vorgang.VorgangDiskretTests.Speichern(programm);
			string nummer;
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				nummer = (string)db.DbQueryTable("SELECT [VorgangNummer] FROM [TVorgang] WHERE [PersonID_Fremd]=@param0", kunde).Rows[0][0];
				db.ExecuteQuery("UPDATE [TVorgang] SET [VorgangStatus_FixedChoiceID]=4 WHERE [PersonID_Fremd]=@param0", null, kunde);
			}

			// Die Summen des neuen Vorgangs (TVorgangSummen) schreibt die Maske; das Neuberechnen rechnet sie aus den Positionen neu.
			programm.Lauf.MenueeintragOeffnen("Gesamtumsätze (ansehen)");
			string heute = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); heute == null && DateTime.Now < bis; Thread.Sleep(500))
				heute = programm.Lauf.ImFenster("Umsatzlisten", Heute);
			string zeile = NeuBerechnenUndAnzeigen(nummer);
			Assert.True(zeile != null && zeile.StartsWith("200.00|226.00| Summen "), zeile);
			// Die Spaltenköpfe liegen unter den Reitern frei (vorher lag das Raster gedockt unter ihnen, die erste Zeile halb verdeckt).
			Assert.Equal("frei", programm.Lauf.ImFenster("Umsatzlisten", SpaltenkoepfeFrei));
			// Noch einmal neu berechnet: dieselben Zahlen.
			Assert.Equal(zeile, NeuBerechnenUndAnzeigen(nummer));
			// „Drucken“ ▸ „Liste als PDF“: Formular „Standard“, die Datei hält die Rechnung (vorher „Angeforderter Bericht existiert nicht…“,
			// keine Datei; mit Bericht brach der Druck ab, die Zeilen der Liste stehen in keinem DataSet).
			string pdf = System.IO.Path.Combine(programm.Lauf.Ordner, "Umsatz.pdf");
			Assert.Equal("Standard", PrintManager.DruckMenueTests.ListeAlsPdf(programm, "Umsatzlisten", "OkButtonPrintSplit_GotFocus", pdf));
			Assert.Contains("Reporting.Auftragsnummer = " + nummer, System.IO.File.ReadAllText(pdf));
			programm.Lauf.ImFenster("Umsatzlisten", Schliessen, nurAnstossen: true);
			List<string> meldungen = programm.Geschlossen("Umsatzlisten");
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));
		}

		/// <summary>
		/// Zwei fertige Rechnungen aus „Rechnung (neu)“ (wie oben); die erste rundet ihre Summen auf 0 Stellen (eigene Rundung des Vorgangs,
		/// TVorgang.Rounding_Summen_DecimalPlace), die zweite hat keine eigene, ihre Artikel kosten 50,13 statt 50,00: nach „Summen und
		/// Nettoerlöse neu berechnen ...“ steht die zweite mit den zwei Stellen der Grundeinstellung, 200,26 netto und 226,31 brutto
		/// (vorher erbte sie die Rundung der ersten: 200,00 und 226,00).
		/// </summary>
		[Fact]
		public void Neuberechnen_rundet_die_naechste_Rechnung_nicht_mit_der_Rundung_der_vorigen()
		{
			string firma = "Rundung " + Guid.NewGuid().ToString("N").Substring(0, 8) + " KG";
			int kunde = Vorgang.VorgangDiskretTests.Kunde(programm, firma);
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
				db.InsertData("TPersonFremdZusaetze", new[] { "PersonID", "Nummer" }, new object[] { kunde, "K_8" + kunde });
			for (int i = 0; i < 2; i++)
			{
				programm.Lauf.MenueeintragOeffnen("Rechnung (neu)");
				Assert.Equal("200.00|26.00|226.00", programm.Lauf.ImFenster("VorgangDiskret", Vorgang.VorgangDiskretTests.Erfassen, argument: kunde + ";" + firma + ";;"));
				Vorgang.VorgangDiskretTests.Speichern(programm);
			}
			string nummer;
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				DataTable vorgaenge = db.DbQueryTable("SELECT [VorgangID],[VorgangNummer] FROM [TVorgang] WHERE [PersonID_Fremd]=@param0 ORDER BY [VorgangID]", kunde);
				Assert.Equal(2, vorgaenge.Rows.Count);
				nummer = (string)vorgaenge.Rows[1][1];
				db.ExecuteQuery("UPDATE [TVorgang] SET [Rounding_Summen_DecimalPlace]=0 WHERE [VorgangID]=@param0", null, vorgaenge.Rows[0][0]);
				db.ExecuteQuery("UPDATE [TVorgangDetail] SET [Preis]=@param0 WHERE [VorgangID]=@param1 AND [Preis]=@param2", null, 50.13m, vorgaenge.Rows[1][0], 50m);
				db.ExecuteQuery("UPDATE [TVorgang] SET [VorgangStatus_FixedChoiceID]=4 WHERE [PersonID_Fremd]=@param0", null, kunde);
			}

			programm.Lauf.MenueeintragOeffnen("Gesamtumsätze (ansehen)");
			string heute = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); heute == null && DateTime.Now < bis; Thread.Sleep(500))
				heute = programm.Lauf.ImFenster("Umsatzlisten", Heute);
			string zeile = NeuBerechnenUndAnzeigen(nummer);
			Assert.True(zeile != null && zeile.StartsWith("200.26|226.31| Summen "), zeile);
			programm.Lauf.ImFenster("Umsatzlisten", Schliessen, nurAnstossen: true);
			programm.Geschlossen("Umsatzlisten");
		}

		/// <summary>„Anzeigen“ ohne Zeitraum: das Fenster meldet die fehlenden Daten und zeigt keine Zeilen.</summary>
		[Fact]
		public void Ohne_Zeitraum_meldet_das_Fenster_die_fehlenden_Daten()
		{
			programm.Lauf.MenueeintragOeffnen("Gesamtumsätze (ansehen)");
			string gedrueckt = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); gedrueckt == null && DateTime.Now < bis; Thread.Sleep(500))
				gedrueckt = programm.Lauf.ImFenster("Umsatzlisten", Druecken, argument: "Anzeigen");
			string meldung = programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen, TimeSpan.FromSeconds(30));
			Assert.Equal("Bitte tragen Sie jeweils für 'Datum von' und für 'Datum bis' Datumswerte ein", meldung);
			Assert.Equal("0", programm.Lauf.ImFenster("Umsatzlisten", f => ((DataGridView)Feld(f, "DGVMain")).Rows.Count.ToString()));
			programm.Lauf.ImFenster("Umsatzlisten", Schliessen, nurAnstossen: true);
			programm.Geschlossen("Umsatzlisten");
		}
	}
}
