using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using IxvoTia.OfficeKit.Data;
using IxvoTia.Tests.Framework;
using static IxvoTia.Tests.Framework.ImPlugin;
using Xunit;

namespace IxvoTia.Tests.Finanzamt
{
	/// <summary>Der Export aus dem Eintrag des Hauptmenüs, im laufenden Programm hinter der Lizenz.</summary>
	[Collection("Programm")]
	public class FinanzamtMenueTests : IDisposable
	{
		private const BindingFlags Intern = BindingFlags.NonPublic | BindingFlags.Instance;
		private readonly HinterDerLizenz programm;
		public FinanzamtMenueTests(HinterDerLizenz programm) { this.programm = programm; }

		public void Dispose()
		{
			programm.Aufraeumen("MessageBoxForm", "FinanzamtExport");
			programm.Lauf.Zusatzlizenzen();
		}

		/// <summary>
		/// Liest die Meldung im Meldungsfenster (in der Domäne des Plug-ins) und antwortet mit Nein; davor, ob die Anmeldung dort die
		/// Zusatzlizenz OF.PL.IDEA trägt (so, wie die Prüfung des Plug-ins sie erfragt).
		/// </summary>
		private static string Nein(Form meldung)
		{
			var lizenz = IxvoTia.OfficeKit.Logon.PrincipalAccess.GetValidAddonLicense("OF.PL.IDEA");
			meldung.DialogResult = DialogResult.No;
			return (lizenz != null && lizenz.IsValid ? "Zusatzlizenz|" : "keine Zusatzlizenz|")
				+ (string)meldung.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(meldung);
		}

		/// <summary>
		/// Die Lizenzprüfung des Plug-ins bleibt in Kraft: die Testlizenz des Programms trägt die Zusatzlizenz OF.PL.IDEA nicht, also
		/// weist das Plug-in den Benutzer mit seiner Meldung ab; auf Nein (keine Testlizenz beantragen) schließt es.
		/// </summary>
		[Fact]
		public void Ohne_Zusatzlizenz_meldet_das_Plugin_aus_dem_Hauptmenue_die_fehlende_Lizenz()
		{
			programm.Lauf.MenueeintragOeffnen("Finanzamt-Export (IDEA Datenformat)");
			Assert.StartsWith("keine Zusatzlizenz|Zur Nutzung dieser Komponente liegt keine gültige Lizenz vor.", programm.Lauf.ImFenster("MessageBoxForm", Nein));
		}

		/// <summary>
		/// In der Domäne des Plug-ins: das oberste sichtbare Fenster über dem Export bedienen. Ohne eins: "Exportieren", sobald das
		/// Fenster seinen Lizenzhinweis zeigt; Editor der Beschreibungen: übernehmen; Dateidialog: der Pfad aus dem Argument
		/// (zip|ini) nach seinem Titel, erst wenn er sichtbar ist und seine Schaltfläche wählbar; Meldung: Nein. Gibt zurück, was es tat.
		/// </summary>
		private static string Bedienen(Form fenster)
		{
			Form oben = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != fenster && f.Visible && f.GetType().Name != "Menu");
			string[] pfade = Programmlauf.Argument.Split('|');
			switch (oben?.GetType().Name)
			{
				case null:
					var knopf = (Button)fenster.Controls["btnExport"];
					if (!fenster.Visible || !fenster.Enabled || !knopf.Enabled || fenster.Controls["rtbInfo"].Text == "")
						return "warten" + fenster.Visible + fenster.Enabled + knopf.Enabled + fenster.Controls["rtbInfo"].Text + string.Join(",", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + ":" + f.Visible));
					fenster.BeginInvoke(new Action(Sichtbar(knopf).PerformClick));
					return "Exportieren";
				case "Editor":
					((IButtonControl)Sichtbar((Control)oben.AcceptButton)).PerformClick();
					return "Editor";
				case "DialogForm":
					return DateiWaehlen(oben, oben.Text.StartsWith("Export.ini") ? pfade[1] : pfade[0]) ? "Datei: " + oben.Text : "";
				case "MessageBoxForm":
					oben.DialogResult = DialogResult.No;
					return "Meldung: " + (string)oben.GetType().GetField("msgbox_text", Intern).GetValue(oben);
				default:
					return oben.GetType().Name + ": " + oben.Text;
			}
		}

		/// <summary>
		/// Mit der Zusatzlizenz (nur in der Testlizenz dieses Laufs) exportiert der Eintrag des Hauptmenüs die Daten des Mandanten:
		/// Kunde, Artikel und Rechnung, vorher erfasst, stehen in den Datendateien des Zips, index.xml nennt ihre Tabellen; Export.ini
		/// liegt, wo der Benutzer sie hinlegt.
		/// </summary>
		[Fact]
		public void Mit_Zusatzlizenz_exportiert_der_Eintrag_des_Hauptmenues_Zip_und_Export_ini_an_die_gewaehlten_Orte()
		{
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				int kunde = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "VorName", "NachName", "Geloescht" }, new object[] { 1, "Anna", "Prüfkunde", false }, true, false);
				int artikel = db.InsertData("TArtikel", new[] { "Nummer", "Bezeichnung" }, new object[] { "FA-1", "Prüfschraube" }, true, false);
				int rechnung = db.InsertData("TVorgang", new[] { "Datum", "PersonID_Fremd", "VorgangNummer", "BetragGesamt" }, new object[] { new DateTime(2026, 3, 4), kunde, "R-FA-1", 11.9m }, true, false);
				db.InsertData("TVorgangDetail", new[] { "VorgangID", "ArtikelID", "Anzahl", "Bezeichnung", "Preis", "MWSt" }, new object[] { rechnung, artikel, 2.5, "Prüfschraube", 4.76m, 19.0 }, true, false);
			}
			string ordner = Path.Combine(programm.Lauf.Ordner, "Finanzamt"), zip = Path.Combine(ordner, "Pruefung.zip"), ini = Path.Combine(ordner, "Beschreibungen.ini");
			Directory.CreateDirectory(ordner);
			programm.Lauf.Zusatzlizenzen("OF.PL.IDEA");
			programm.Lauf.MenueeintragOeffnen("Finanzamt-Export (IDEA Datenformat)");
			var bedient = new List<string>();
			for (DateTime bis = DateTime.Now.AddMinutes(2); ; Thread.Sleep(200))
			{
				Assert.True(DateTime.Now < bis, string.Join(" | ", bedient));
				string schritt;
				try { schritt = programm.Lauf.ImFenster("FinanzamtExport", Bedienen, bedient.Count == 0 ? (TimeSpan?)null : TimeSpan.Zero, argument: zip + "|" + ini); }
				catch (TimeoutException) when (bedient.Count > 0) { break; }
				if (schritt != "" && (schritt != "Exportieren" || !bedient.Contains(schritt)))
					bedient.Add(schritt);
			}
			Assert.Equal(new[] { "Exportieren", "Editor", "Datei: Export.ini speichern", "Datei: Zip-File mit Daten für das Finanzamt speichern", "Meldung: Export erfolgreich abgeschlossen." }, bedient);

			Assert.Contains("TPerson=Personen: Kunden, Lieferanten und eigene Daten", File.ReadAllLines(ini));
			Dictionary<string, string> inhalt;
			using (ZipArchive archiv = ZipFile.OpenRead(zip))
				inhalt = archiv.Entries.ToDictionary(e => e.FullName, e => new StreamReader(e.Open()).ReadToEnd());
			// index.xml ist gültig gegen die mitgelieferte DTD und nennt je Tabelle Spalten, Schlüssel und Datendatei.
			File.WriteAllText(Path.Combine(ordner, "index.xml"), inhalt["index.xml"]);
			File.WriteAllText(Path.Combine(ordner, "gdpdu-01-08-2002.dtd"), inhalt["gdpdu-01-08-2002.dtd"]);
			using (var leser = XmlReader.Create(Path.Combine(ordner, "index.xml"), new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, ValidationType = ValidationType.DTD, XmlResolver = new XmlUrlResolver() }))
				while (leser.Read()) { }
			XElement index = XElement.Parse(inhalt["index.xml"].TrimStart('\uFEFF'));
			Assert.Equal("Muster GmbH", (string)index.Element("DataSupplier").Element("Name"));
			var tabellen = index.Element("Media").Elements("Table").ToDictionary(t => (string)t.Element("Name"));
			Assert.DoesNotContain("TConfigData", tabellen.Keys);
			XElement positionen = tabellen["TVorgangDetail"].Element("VariableLength");
			Assert.Equal("VorgangDetailID", (string)positionen.Element("VariablePrimaryKey").Element("Name"));
			Assert.Contains("Preis", positionen.Elements("VariableColumn").Select(c => (string)c.Element("Name")));
			Assert.Contains(positionen.Elements("ForeignKey"), f => (string)f.Element("Name") == "ArtikelID" && (string)f.Element("References") == "TArtikel");
			foreach (var t in tabellen.Values)
				Assert.True(inhalt.ContainsKey((string)t.Element("URL")));
			Assert.Contains("\"Prüfkunde\"", inhalt["TPerson.csv"]);
			Assert.Contains("\"FA-1\";\"Prüfschraube\"", inhalt["TArtikel.csv"]);
			Assert.Contains(";2026-03-04;", inhalt["TVorgang.csv"]);
			Assert.Contains("\"R-FA-1\"", inhalt["TVorgang.csv"]);
			Assert.Contains(";2.5;", inhalt["TVorgangDetail.csv"]);
			Assert.Contains(";4.76;19;", inhalt["TVorgangDetail.csv"]);
		}
	}
}
