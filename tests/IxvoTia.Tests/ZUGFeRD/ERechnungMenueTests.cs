using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using IxvoTia.OfficeKit.Data;
using IxvoTia.Tests.Framework;
using IxvoTia.Tests.PrintManager;
using static IxvoTia.Tests.Framework.ImPlugin;
using Xunit;

namespace IxvoTia.Tests.ZUGFeRD
{
	/// <summary>
	/// Die E-Rechnung einer Rechnung aus dem Hauptmenü des laufenden Programms (hinter der Lizenz): nach dem Druck holt die
	/// Vorgangsmaske (019) sie beim Druckdienst „ZUGFeRD XML“ (033, E-Rechnungsdienst ohne Einstellung: dieser Rechner, Port 8080,
	/// hier der Stand-in) und speichert sie im Vorgang.
	/// </summary>
	[Collection("Programm")]
	public class ERechnungMenueTests : IDisposable
	{
		private readonly HinterDerLizenz programm;
		public ERechnungMenueTests(HinterDerLizenz programm) { this.programm = programm; }

		public void Dispose() => programm.Aufraeumen("MessageBoxForm", "DialogForm", "PrintSetupDialog", "SearchWindow", "VorgangDiskret", "VorgangVerwaltung", "CodeSelect", "ZUGFeRDSettings");

		/// <summary>In der Vorgangsmaske: die Zahlungsart (Argument) in ihrer Auswahl gewählt.</summary>
		private static string ZahlungsartWaehlen(Form maske)
		{
			var auswahl = Sichtbar((ComboBox)Feld(maske, "Zahlungsart"));
			auswahl.SelectedIndex = auswahl.FindStringExact(Programmlauf.Argument);
			return auswahl.SelectedIndex < 0 ? "keine Zahlungsart: " + string.Join(", ", auswahl.Items.Cast<object>()) : "gewählt";
		}

		/// <summary>
		/// Die Stammdaten der Rechnung: die eigene Firma mit Land, USt-IdNr., E-Mail und Konto; Einheit „Stück“ (H87)
		/// und die Steuersätze 19 % und 7 % (Kategorie S) mit ihren ZUGFeRD-Codes, wie die ZUGFeRD-Einstellungen sie zuordnen; die Artikel
		/// ER-1 (50,00, 19 %) und ER-2 (100,00, 7 %); die Zahlungsart „Überweisung“ (58). Gibt das Zahlungsziel „14 Tage netto“.
		/// </summary>
		private int Stammdaten()
		{
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				int eigen = Convert.ToInt32(db.DbQueryTable("SELECT [PersonID] FROM [TPersonEigenZusaetze]").Rows[0][0]);
				db.ExecuteQueryExt("UPDATE [TPerson] SET [Land]='DE',[USTIdNr]='DE123456789' WHERE [PersonID]=@param0", eigen);
				if (db.DbQueryTable("SELECT [PersonID] FROM [TPersonKommunikationsDaten] WHERE [PersonID]=@param0", eigen).Rows.Count == 0)
					db.InsertData("TPersonKommunikationsDaten", new[] { "PersonID" }, new object[] { eigen });
				db.ExecuteQueryExt("UPDATE [TPersonKommunikationsDaten] SET [Email]='buero@muster.example' WHERE [PersonID]=@param0", eigen);
				int konto = db.InsertData("TZahlungsverkehrKonto", new[] { "PersonID", "Inhaber", "IBAN", "BIC", "Bank" }, new object[] { eigen, "Muster GmbH", "DE02120300000000202051", "BYLADEM1001", "Testbank" }, true, false);
				db.ExecuteQueryExt("UPDATE [TPersonEigenZusaetze] SET [ZahlungsverkehrKontoID]=@param0 WHERE [PersonID]=@param1", konto, eigen);
				int stueck = db.InsertData("TArtikelEinheit_FixedChoice", new[] { "Bezeichnung", "ZUGFeRD", "Geloescht" }, new object[] { "Stück", "H87", false }, true, false);
				foreach (object[] a in new[] { new object[] { "ER-1", "Brötchenkorb", 0.19, 50m }, new object[] { "ER-2", "Mehl 25 kg", 0.07, 100m } })
				{
					int mwst = db.InsertData("TArtikelMWSt_FixedChoice", new[] { "Bezeichnung", "Wert", "ZUGFeRD_Category", "Geloescht" }, new object[] { a[2] + " E-Rechnung", a[2], "S", false }, true, false);
					int artikel = db.InsertData("TArtikel", new[] { "ArtikelTyp_FixedChoiceID", "Nummer", "Bezeichnung", "ArtikelEinheit_FixedChoiceID", "ArtikelMWSt_FixedChoiceID", "DecimalPlace" },
						new object[] { 1, a[0], a[1], stueck, mwst, 2 }, true, false);
					db.InsertData("TArtikelPreisVK", new[] { "ArtikelID", "ArtikelPreisGruppe_FixedChoiceID", "Netto", "Brutto" }, new object[] { artikel, 1, a[3], (decimal)a[3] * (1 + Convert.ToDecimal(a[2])) }, true, false);
				}
				db.InsertData("TVorgangZahlungsArt_FixedChoice", new[] { "Bezeichnung", "ZUGFeRD", "Geloescht" }, new object[] { "Überweisung", "58", false }, true, false);
				return db.InsertData("TVorgangZahlungsZiel_Choice", new[] { "Bezeichnung", "Frist" }, new object[] { "14 Tage netto", 14 }, true, false);
			}
		}

		/// <summary>
		/// In „ZUGFeRD-Einstellungen“ (Argument: Zuordnung|Bezeichnung), sobald die Liste geladen ist: die Zuordnung in der Liste gewählt und
		/// im Raster die Zeile mit der Bezeichnung; gibt die Spalten des Rasters und den Code der Zeile.
		/// </summary>
		private static string ZuordnungWaehlen(Form einstellungen)
		{
			string[] a = Programmlauf.Argument.Split('|');
			var liste = (ListBox)Feld(einstellungen, "ListEinheiten_Codes");
			var raster = (DataGridView)Feld(einstellungen, "DGV_Details");
			if (liste.Items.Count == 0)
				return null;
			Sichtbar(liste).SelectedIndex = liste.FindStringExact(a[0]);
			var zeile = raster.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => Equals(((System.Data.DataRowView)r.DataBoundItem)["Bezeichnung"], a[1]));
			if (zeile == null)
				return null;
			Sichtbar(raster).CurrentCell = zeile.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
			return string.Join(",", raster.Columns.Cast<DataGridViewColumn>().Select(c => c.DataPropertyName).OrderBy(n => n)) + ":" + ((System.Data.DataRowView)zeile.DataBoundItem)["ZUGFeRD"];
		}

		/// <summary>Der Knopf (Argument) des Fensters, sobald es sichtbar und er wählbar ist: geklickt (mit nurAnstossen, wenn er ein modales Fenster öffnet).</summary>
		private static string Klicken(Form fenster)
		{
			var knopf = (Button)Feld(fenster, Programmlauf.Argument);
			if (!fenster.Visible || !knopf.CanSelect)
				return null;
			Sichtbar(knopf).PerformClick();
			return "geklickt";
		}

		/// <summary>Im Codeauswahlfenster (CodeSelect), sobald es sichtbar ist: die Zeile mit dem Code (Argument) gewählt; gibt den Titel.</summary>
		private static string CodeWaehlen(Form auswahl)
		{
			var raster = (DataGridView)Feld(auswahl, "okGridLight");
			if (!auswahl.Visible || !((Control)Feld(auswahl, "btOK")).CanSelect)
				return null;
			Sichtbar(raster).CurrentCell = raster.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == Programmlauf.Argument).Cells[0];
			return ((Control)Feld(auswahl, "lbsTitel")).Text;
		}

		/// <summary>
		/// „Rechnung (neu)“ für einen neuen Kunden mit Land, USt-IdNr., Lieferadresse, dem Zahlungsziel „14 Tage netto“ und 2 % Skonto in 10 Tagen: der Kunde über seine Suche, ER-1
		/// und ER-2 über „Artikel suchen...“, die Zahlungsart gewählt; gespeichert und in „Aufträge (verwalten)“ als PDF ausgegeben. Gibt das
		/// XML der E-Rechnung, die die Maske danach im Vorgang speicherte (PersitedZUGFeRD), und die Nummer der Rechnung.
		/// </summary>
		private XDocument ERechnungAusDemMenue(int ziel, string zahlungsart, out string nummer)
		{
			string firma = "E-Rechnung " + Guid.NewGuid().ToString("N").Substring(0, 8) + " KG";
			string datei = Path.Combine(programm.Lauf.Ordner, firma + ".pdf");
			var meldungen = new List<string>();
			using (EingangsrechnungTests.Stand_in("http://localhost:8080/"))
				nummer = DruckMenueTests.RechnungAusgeben(programm, firma, null, "PrintAsPDF", () => File.Exists(datei), () =>
				{
					try { programm.Lauf.ImFenster("PrintSetupDialog", DruckMenueTests.DruckdialogOk, TimeSpan.Zero); } catch (TimeoutException) { }
					try { programm.Lauf.ImFenster("DialogForm", DruckMenueTests.Speichern, TimeSpan.Zero, argument: datei); } catch (TimeoutException) { }
					try { meldungen.Add(programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen, TimeSpan.Zero)); } catch (TimeoutException) { }
				}, kunde =>
				{
					using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
					{
						db.ExecuteQueryExt("UPDATE [TPerson] SET [Land]='DE',[USTIdNr]='DE987654321',[VorgangZahlungsZiel_ChoiceID]=@param0 WHERE [PersonID]=@param1", ziel, kunde);
						int skonto = db.InsertData("TVorgangSkonto_Choice", new[] { "Bezeichnung", "Frist", "Wert" }, new object[] { "2 % Skonto", 10, 0.02 }, true, false);
						db.ExecuteQueryExt("UPDATE [TPerson] SET [VorgangSkonto_ChoiceID]=@param0 WHERE [PersonID]=@param1", skonto, kunde);
						db.ExecuteQueryExt("UPDATE [TPersonFremdZusaetze] SET [PersonPreisGruppe_FixedChoiceID]=1 WHERE [PersonID]=@param0", kunde);
						db.InsertData("TPersonAdresse", new[] { "PersonID", "PersonAdresseTyp_FixedChoiceID", "Firma", "Strasse", "PLZ", "Ort", "Land" }, new object[] { kunde, 1, "Backstube Lager", "Mühlenweg 5", "20457", "Hamburg", "DE" }, true, false);
					}
					Vorgang.VorgangDiskretTests.KundeSuchen(programm, kunde, firma);
					Vorgang.VorgangDiskretTests.ArtikelEinfuegen(programm, "ER-1");
					Assert.Equal("150.00|16.50|166.50", Vorgang.VorgangDiskretTests.ArtikelEinfuegen(programm, "ER-2"));
					Assert.Equal("gewählt", programm.Lauf.ImFenster("VorgangDiskret", ZahlungsartWaehlen, argument: zahlungsart));
				});
			byte[] gespeichert = DruckMenueTests.ERechnung(programm, nummer);
			Assert.True(gespeichert != null, "keine E-Rechnung: " + string.Join(" | ", new[] { DruckMenueTests.ERechnungGemeldet }.Concat(meldungen).Concat(programm.Lauf.Meldungen())));
			Assembly.LoadFrom(Path.Combine(HinterDerLizenz.Testordner, "Plugins", "KIT_Vorgang", "IxvoTia.Wo5.Vorgang.dll"));
			object erechnung = IxvoTia.OfficeKit.Memento.Memento.Deserializer.FromBuffer(gespeichert);
			return XDocument.Parse((string)erechnung.GetType().GetProperty("xml").GetValue(erechnung));
		}

		/// <summary>
		/// Jobs: eine gültige E-Rechnung; eine in den ZUGFeRD-Einstellungen geänderte Zuordnung steht in der nächsten. Erst in
		/// „ZUGFeRD-Einstellungen“ die Zuordnung „Zahlungsart“ gewählt (das Raster zeigt Bezeichnung und Code, nicht den Schlüssel; vorher
		/// stand „VorgangZahlungsArt“ davor), „Überweisung“ bekommt über „Bearbeiten...“ in der Codeauswahl
		/// statt 58 den Code 30, „zeige ZUGFeRD Menüeinträge“ angehakt, „Schließen“ speichert (mit dem Haken passt es auch die Vorgangs-Voreinstellungen an;
		/// vorher endete das mit „no such table: of.TVorgangDetail“ und speicherte nichts). Dann eine Rechnung aus dem Menü (ERechnungAusDemMenue) mit der Zahlungsart
		/// „Überweisung“: die E-Rechnung im Vorgang trägt Verkäufer (mit Konto), Käufer, seine Lieferadresse, beide Positionen, die MWSt-Aufstellung, die
		/// Summen der Rechnung und den neuen Code.
		/// </summary>
		[Fact]
		public void Rechnung_aus_dem_Menue_ergibt_gueltige_E_Rechnung()
		{
			int ziel = Stammdaten();
			programm.Lauf.MenueeintragOeffnen("ZUGFeRD-Einstellungen");
			Assert.Equal("Bezeichnung,ZUGFeRD:58", programm.Warten("ZUGFeRDSettings", ZuordnungWaehlen, "Zahlungsart|Überweisung"));
			Assert.Equal("wählbar", programm.Warten("ZUGFeRDSettings", f => ((Control)Feld(f, "ButtonEdit")).CanSelect ? "wählbar" : null));
			programm.Lauf.ImFenster("ZUGFeRDSettings", Klicken, nurAnstossen: true, argument: "ButtonEdit");
			Assert.Equal("Zuordnung für Zahlungsart Überweisung", programm.Warten("CodeSelect", CodeWaehlen, "30"));
			Assert.Equal("geklickt", programm.Warten("CodeSelect", Klicken, "btOK"));
			Assert.Equal("Bezeichnung,ZUGFeRD:30", programm.Warten("ZUGFeRDSettings", ZuordnungWaehlen, "Zahlungsart|Überweisung"));
			Assert.Equal("angehakt", programm.Lauf.ImFenster("ZUGFeRDSettings", f =>
			{
				var haken = Sichtbar((CheckBox)Feld(f, "cbxZUGFeRDzeigen"));
				if (!haken.Enabled) return "gesperrt";
				haken.Checked = true;
				return "angehakt";
			}));
			programm.Lauf.ImFenster("ZUGFeRDSettings", Klicken, nurAnstossen: true, argument: "OkButtonClose");
			Assert.Empty(programm.Geschlossen("ZUGFeRDSettings"));

			var xml = ERechnungAusDemMenue(ziel, "Überweisung", out string nummer);
			XNamespace ram = ERechnungTests.ram;
			decimal Betrag(XContainer x, params string[] pfad) => decimal.Parse(ERechnungTests.Wert(x, pfad), CultureInfo.InvariantCulture);
			var tx = xml.Root.Elements().Single(e => e.Name.LocalName == "SupplyChainTradeTransaction");
			Assert.Equal(nummer, ERechnungTests.Wert(xml, "ExchangedDocument", "ID"));
			var vereinbarung = tx.Element(ram + "ApplicableHeaderTradeAgreement");
			Assert.Equal("Muster GmbH", ERechnungTests.Wert(vereinbarung, "SellerTradeParty", "SpecifiedLegalOrganization", "TradingBusinessName"));
			Assert.Equal("DE123456789", ERechnungTests.Wert(vereinbarung, "SellerTradeParty", "SpecifiedTaxRegistration", "ID"));
			Assert.Equal(Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [Firma] FROM [TVorgang] WHERE [VorgangNummer]='{nummer}'").Rows[0][0],
				ERechnungTests.Wert(vereinbarung, "BuyerTradeParty", "SpecifiedLegalOrganization", "TradingBusinessName"));
			Assert.Equal("DE", ERechnungTests.Wert(vereinbarung, "BuyerTradeParty", "PostalTradeAddress", "CountryID"));
			// Die Lieferadresse des Kunden als Lieferort (vorher kam sie nicht in den Vorgang).
			var lieferort = tx.Element(ram + "ApplicableHeaderTradeDelivery")?.Element(ram + "ShipToTradeParty");
			Assert.Equal("Backstube Lager|Mühlenweg 5|20457|Hamburg|DE", string.Join("|", ERechnungTests.Wert(lieferort, "Name"), ERechnungTests.Wert(lieferort, "PostalTradeAddress", "LineOne"),
				ERechnungTests.Wert(lieferort, "PostalTradeAddress", "PostcodeCode"), ERechnungTests.Wert(lieferort, "PostalTradeAddress", "CityName"), ERechnungTests.Wert(lieferort, "PostalTradeAddress", "CountryID")));
			var positionen = tx.Elements(ram + "IncludedSupplyChainTradeLineItem").ToDictionary(p => ERechnungTests.Wert(p, "SpecifiedTradeProduct", "Name"));
			Assert.Equal(new[] { "Brötchenkorb", "Mehl 25 kg" }, positionen.Keys.OrderBy(n => n));
			Assert.Equal(50m, Betrag(positionen["Brötchenkorb"], "SpecifiedLineTradeSettlement", "SpecifiedTradeSettlementLineMonetarySummation", "LineTotalAmount"));
			Assert.Equal(100m, Betrag(positionen["Mehl 25 kg"], "SpecifiedLineTradeSettlement", "SpecifiedTradeSettlementLineMonetarySummation", "LineTotalAmount"));
			Assert.Equal("H87", positionen["Mehl 25 kg"].Descendants(ram + "BilledQuantity").Single().Attribute("unitCode")?.Value);
			var abrechnung = tx.Element(ram + "ApplicableHeaderTradeSettlement");
			Assert.Equal("EUR", ERechnungTests.Wert(abrechnung, "InvoiceCurrencyCode"));
			Assert.Equal("30", ERechnungTests.Wert(abrechnung, "SpecifiedTradeSettlementPaymentMeans", "TypeCode"));
			// Das Skonto des Kunden in den Zahlungsbedingungen (die Zuordnung liest den Wert als Anteil).
			Assert.Contains("#SKONTO#TAGE=10#PROZENT=2.00#BASISBETRAG=166.50#", ERechnungTests.Wert(abrechnung, "SpecifiedTradePaymentTerms", "Description"));
			Assert.Equal("DE02120300000000202051", ERechnungTests.Wert(abrechnung, "SpecifiedTradeSettlementPaymentMeans", "PayeePartyCreditorFinancialAccount", "IBANID"));
			Assert.Equal(new[] { "7:7.00:S", "19:9.50:S" }, abrechnung.Elements(ram + "ApplicableTradeTax").Select(s => string.Format(CultureInfo.InvariantCulture, "{0:0.##}:{1:0.00}:{2}",
				Betrag(s, "RateApplicablePercent"), Betrag(s, "CalculatedAmount"), ERechnungTests.Wert(s, "CategoryCode"))).OrderBy(s => s.Length));
			var summen = abrechnung.Element(ram + "SpecifiedTradeSettlementHeaderMonetarySummation");
			Assert.Equal(150m, Betrag(summen, "LineTotalAmount"));
			Assert.Equal(166.50m, Betrag(summen, "GrandTotalAmount"));
			Assert.Equal(166.50m, Betrag(summen, "DuePayableAmount"));
		}
	}
}
