/*
 * Builds a two-position invoice as an in-memory DataSet with print settings, runs it through the
 * ZUGFeRD print adapter's virtual print under a test-license login, and checks the returned XML
 * and validation message. The ERechnungsdienst fixture starts the local validation service and
 * creates the login once. The test class receives the fixture through its constructor, and tests
 * in the collection never run in parallel. Rechnung, ERechnung and Wert are internal static so the
 * incoming-invoice tests can produce and read the same document, and each test here first alters
 * the DataSet, then reads values out of the XML.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Threading;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.Tests.Framework;
using System.Xml.Linq;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.Stubs.Mustang;
using OF.Zugferd;
using SimmoTech.Utils.Data;
using Xunit;

namespace IxvoTia.Tests.ZUGFeRD
{
	/// <summary>
	/// Der Stand-in des E-Rechnungsdienstes (stubs/Mustang) unter der Adresse aus App.config, einmal für alle Tests, die
	/// ihn brauchen; dazu hinter der Lizenz (vorläufig, wie FinanzamtSitzung): Mandantendatenbank aus dem Erststart und
	/// die Anmeldung mit der Testlizenz des Programms, deren gemeinsamer Ordner die Zuordnungsdatei der E-Rechnung aufnimmt.
	/// </summary>
	public sealed class ERechnungsdienst : IDisposable
	{
		/// <summary>
		/// Stays null when the port was already taken; Dispose copes with that through the
		/// null-conditional call.
		/// </summary>
		readonly MustangStandIn dienst;
		/// <summary>
		/// Supplies the tenant and user database names for the login and is disposed with the
		/// fixture.
		/// </summary>
		readonly Erststart erst = new Erststart();
		public readonly OfficeKitPrincipal Anmeldung;

		public ERechnungsdienst()
		{
			// Only the two exceptions below are swallowed; any other start failure fails the whole
			// collection.
			try { dienst = new MustangStandIn("http://localhost:18431/"); }
			// Der Port ist belegt: ein anderer Testlauf auf diesem Rechner hat den (zustandslosen) Stand-in schon gestartet.
			catch (System.Net.Sockets.SocketException) { }
			catch (System.Net.HttpListenerException) { }
			// Runs after the service attempt, so the login exists whether or not the port was
			// free.
			Anmeldung = Anmelden(erst.MandantDb, erst.BenutzerDb);
		}

		/// <summary>Die Anmeldung mit der Testlizenz am Mandanten (Datenbanken aus einem Erststart).</summary>
		internal static OfficeKitPrincipal Anmelden(string mandantDb, string benutzerDb)
		{
			// The tenant passed on is the first client of this test license, taken from the
			// unfiltered list.
			var lizenz = MainLicense.CreateTestLicense("OF");
			// Reflection takes the only non-public instance constructor; Single throws if there
			// are none or several, and the twelve arguments must match its parameter order and
			// types exactly.
			return (OfficeKitPrincipal)typeof(OfficeKitPrincipal).GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance).Single().Invoke(new object[]
				{ null, null, false, "OF_Muster", "Muster", lizenz.Clients_Unfiltered[0].ClientUID, mandantDb, DataBaseTypes.SqlServer, benutzerDb, DataBaseTypes.SqlServer, lizenz, null });
		}

		public void Dispose()
		{
			// The service is released first, then the databases the login relied on.
			dienst?.Dispose();
			erst.Dispose();
		}
	}

	/// <summary>
	/// With parallelization off, tests sharing this fixture and its fixed port never run at the
	/// same time.
	/// </summary>
	[CollectionDefinition("E-Rechnungsdienst", DisableParallelization = true)]
	public sealed class ERechnungsdienstSammlung : ICollectionFixture<ERechnungsdienst> { }

	/// <summary>
	/// Die E-Rechnung einer Rechnung mit zwei Positionen, wie der Druck sie beim Druckdienst "ZUGFeRD XML" holt
	/// (ZUGFeRDServices, IPrintAdapter mit PrintJob): Daten der Rechnung (TVorgang mit Positionen, Summen,
	/// Zahlungsziel und Auswahllisten) und Extra-Einstellungen (eigene Daten, Kundendaten). Die Prüfung übernimmt
	/// der Stand-in des E-Rechnungsdienstes (stubs/Mustang) unter der Adresse aus App.config.
	/// </summary>
	[Collection("E-Rechnungsdienst")]
	public sealed class ERechnungTests
	{
		/// <summary>
		/// Wert looks up elements in this namespace first and falls back to the local name for
		/// others.
		/// </summary>
		internal static readonly XNamespace ram = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100";
		readonly OfficeKitPrincipal anmeldung;

		/// <summary>
		/// The fixture is created once per collection, so all tests here share one login.
		/// </summary>
		public ERechnungTests(ERechnungsdienst dienst) { anmeldung = dienst.Anmeldung; }

		/// <summary>
		/// zahlungsart becomes the ZUGFeRD code of the single payment-type row, and
		/// einheitPosition1 becomes the unit code of the first position; both are written as given.
		/// </summary>
		internal static FastSerializableDataSet Rechnung(string zahlungsart = "58", string einheitPosition1 = "HUR")
		{
			var ds = new FastSerializableDataSet();
			// The first column is the integer key named after the table without its first letter,
			// so TVorgang gets VorgangID. A further column is either "Name" for a string, or
			// "Name:Type" for a System type, so "Anzahl:Decimal" becomes System.Decimal.
			DataTable Tabelle(string name, params string[] spalten)
			{
				var t = ds.Tables.Add(name);
				t.Columns.Add(name.Substring(1) + "ID", typeof(int));
				foreach (var s in spalten)
				{
					var teile = s.Split(':');
					t.Columns.Add(teile[0], teile.Length > 1 ? Type.GetType("System." + teile[1]) : typeof(string));
				}
				return t;
			}
			var v = Tabelle("TVorgang", "VorgangNummer", "Datum:DateTime", "VorgangTyp:Int32", "PersonNummer", "Anrede", "Titel", "VorName", "NachName", "Firma",
				"Strasse", "Zusatz1", "Zusatz2", "PLZ", "Ort", "Land", "USTIdNr", "BestellNummer", "NummerBeiPerson", "LeitwegNr", "KopfText", "FussText",
				"WaehrungID:Int32", "ZahlungsArtID:Int32", "SkontoID:Int32", "ZahlungszielID:Int32", "BestellDatumID:Int32", "LieferDatumID:Int32", "BestellArtID:Int32", "VersandArtID:Int32");
			// Values follow the declared column order, key first. The null foreign keys for
			// discount, order date, delivery date, order type and dispatch type leave those
			// relations without a parent row.
			v.Rows.Add(1, "RE-2026-0042", new DateTime(2026, 12, 1), 2, "K-1001", "Herr", "", "Max", "Muster", "Muster GmbH",
				"Hauptstr. 1", "", "", "10115", "Berlin", "DE", "DE987654321", "B-7", "L-55", "", "Vielen Dank für Ihren Auftrag.", "",
				1, 1, null, 1, null, null, null, null);
			// Each position points at the invoice through VorgangID 1 in its second column.
			var d = Tabelle("TVorgangDetail", "VorgangID:Int32", "Sorting:Int32", "Typ:Int32", "Gruppe:Int32", "Berechnungsvorschrift:Int32", "Position", "Anzahl:Decimal",
				"ZF_Einheit", "Einheit", "Artikel Nr", "EANCode", "Bezeichnung", "Preis:Decimal", "Netto:Decimal", "Brutto:Decimal", "Abzug:Decimal", "MWSt:Decimal", "ZF_Steuerkategorie");
			// Quantity 2 at price 80 gives net 160, and 160 × 1.19 gives gross 190.40 at rate
			// 0.19, category S.
			d.Rows.Add(1, 1, 1, 1, 1, 1, "1", 2m, einheitPosition1, "Std", "A-100", "", "Beratung", 80m, 160m, 190.40m, 0m, 0.19m, "S");
			// 3 × 20 gives net 60 and gross 71.40; together with the first position that makes 220
			// net and 261.80 gross.
			d.Rows.Add(2, 1, 2, 1, 1, 1, "2", 3m, "C62", "Stk", "A-200", "", "Material", 20m, 60m, 71.40m, 0m, 0.19m, "S");
			var summen = Tabelle("TVorgangSummen", "VorgangID:Int32", "Netto:Decimal", "Brutto:Decimal", "MWSt:Decimal", "CalculationType:Int32");
			// Totals row for invoice 1: 220 net plus 41.80 tax gives 261.80 gross.
			summen.Rows.Add(1, 1, 220m, 261.80m, 0.19m, 1);
			// Created empty so the relations below can reference them; a missing table would be
			// returned as null when looked up.
			Tabelle("TVorgangZuschlagAbzug", "VorgangID:Int32", "Bezeichnung", "Prozent:Decimal", "Wert:Decimal");
			Tabelle("TVorgangFahrzeug", "VorgangID:Int32", "KFZKennzeichen", "Hersteller", "Modell", "FIN");
			var waehrung = Tabelle("TWaehrung_FixedChoice", "Kuerzel", "Bezeichnung");
			waehrung.Rows.Add(1, "EUR", "Euro");
			var zahlungsArt = Tabelle("TVorgangZahlungsArt_FixedChoice", "Bezeichnung", "ZUGFeRD");
			zahlungsArt.Rows.Add(1, "Überweisung", zahlungsart);
			// The discount, date, order-type and dispatch-type tables stay empty, and the invoice
			// row points at none of them.
			var skonto = Tabelle("TVorgangSkonto", "Beschreibung", "Frist:Int32", "Wert:Decimal", "Datum:DateTime");
			var ziel = Tabelle("TVorgangZahlungsZiel", "Beschreibung", "Frist:Int32", "Wert:Decimal", "Datum:DateTime");
			// Payment term with key 1, referenced by the invoice's ZahlungszielID: 14 days, due
			// two weeks after the invoice date.
			ziel.Rows.Add(1, "Zahlbar innerhalb von 14 Tagen", 14, 0m, new DateTime(2026, 12, 15));
			var datum = Tabelle("TVorgangDatum", "Datum:DateTime");
			var bestellArt = Tabelle("TVorgangBestellArt_FixedChoice", "Bezeichnung");
			var versandArt = Tabelle("TVorgangVersandArt_FixedChoice", "Bezeichnung");
			// Relations are added without constraints, so rows with null or unmatched keys are
			// accepted.
			void Bezug(string name, DataTable eltern, string spalte, DataTable kind, string kindSpalte) =>
				ds.Relations.Add(name, eltern.Columns[spalte], kind.Columns[kindSpalte], false);
			Bezug("TVorgang_TVorgangDetail", v, "VorgangID", d, "VorgangID");
			Bezug("TVorgang_TVorgangSummen", v, "VorgangID", summen, "VorgangID");
			Bezug("TVorgang_TVorgangZuschlagAbzug", v, "VorgangID", ds.Tables["TVorgangZuschlagAbzug"], "VorgangID");
			Bezug("TVorgang_TVorgangFahrzeug", v, "VorgangID", ds.Tables["TVorgangFahrzeug"], "VorgangID");
			// For lookups the list table is the parent and TVorgang the child, joined on the list
			// key against the invoice's foreign key.
			Bezug("TVorgang_TWaehrung_FixedChoice", waehrung, "Waehrung_FixedChoiceID", v, "WaehrungID");
			Bezug("TVorgang_TVorgangZahlungsArt_FixedChoice", zahlungsArt, "VorgangZahlungsArt_FixedChoiceID", v, "ZahlungsArtID");
			// The suffix after the colon names the foreign-key column, which keeps the two
			// relations from the same date table apart.
			Bezug("TVorgangSkonto_TVorgang:SkontoID", skonto, "VorgangSkontoID", v, "SkontoID");
			Bezug("TVorgangZahlungsZiel_TVorgang:ZahlungszielID", ziel, "VorgangZahlungsZielID", v, "ZahlungszielID");
			Bezug("TVorgangDatum_TVorgang:BestellDatumID", datum, "VorgangDatumID", v, "BestellDatumID");
			Bezug("TVorgangDatum_TVorgang:LieferDatumID", datum, "VorgangDatumID", v, "LieferDatumID");
			Bezug("TVorgang_TVorgangBestellArt_FixedChoice", bestellArt, "VorgangBestellArt_FixedChoiceID", v, "BestellArtID");
			Bezug("TVorgang_TVorgangVersandArt_FixedChoice", versandArt, "VorgangVersandArt_FixedChoiceID", v, "VersandArtID");
			return ds;
		}

		/// <summary>
		/// Each call returns fresh dictionaries, so a test can change them without affecting
		/// another.
		/// </summary>
		internal static Dictionary<string, object> Extras() => new Dictionary<string, object>
		{
			["Dokument.Eigendaten"] = new Dictionary<string, object>
			{
				["Firma"] = "Eigen AG", ["Vorname"] = "Erika", ["Nachname"] = "Eigen", ["Strasse"] = "Werkstr. 5", ["Zusatz1"] = "", ["Zusatz2"] = "",
				["PLZ"] = "80331", ["Ort"] = "München", ["Land"] = "DE", ["USTIdNr"] = "DE123456789", ["Email"] = "info@eigen.example",
				["Telefon1"] = "089 123456", ["Telefon2"] = "", ["Mobil"] = "", ["Fax"] = "", ["IBAN"] = "DE02120300000000202051", ["BIC"] = "BYLADEM1001",
				["Bank"] = "Testbank", ["Inhaber"] = "Eigen AG", ["WWW"] = "", ["Fusszeilentext1"] = "", ["Fusszeilentext2"] = "", ["Fusszeilentext3"] = "", ["Fusszeilentext4"] = "",
			},
			["Dokument.Fremddaten"] = new Dictionary<string, object> { ["Email"] = "einkauf@muster.example" },
			["Dokument.Spezialdaten"] = Summen(),
		};

		/// <summary>
		/// Die Summen der Rechnung, wie die Berechnung (021 ArtikelCalculationManager.ResultDictionary) sie dem Druck
		/// mitgibt: je Summe Brutto, Netto, MWSt und die Quellen je Gruppe und Steuersatz.
		/// </summary>
		static Dictionary<string, object> Summen()
		{
			var d = new Dictionary<string, object> { ["ARTIKELPROZ.MitAbZuProzent"] = false, ["ARTIKELPROZ.MitAbZuAbsolut"] = false };
			// Fills source index 0 only; without a source every amount is 0, the count 0, the
			// group empty and the tax type -1.
			void Summe(string name, bool mitQuelle)
			{
				d[name + ".Summe.Brutto"] = mitQuelle ? 261.80m : 0m;
				d[name + ".Summe.Netto"] = mitQuelle ? 220m : 0m;
				d[name + ".Summe.MWSt"] = mitQuelle ? 41.80m : 0m;
				d[name + ".Quellen.Anzahl"] = mitQuelle ? 1 : 0;
				d[name + ".Quellen.0.Gruppe"] = mitQuelle ? "Neutral" : "";
				d[name + ".Quellen.0.MWStTyp"] = mitQuelle ? 0.19m : -1m;
				d[name + ".Quellen.0.Brutto"] = mitQuelle ? 261.80m : 0m;
				d[name + ".Quellen.0.Netto"] = mitQuelle ? 220m : 0m;
				d[name + ".Quellen.0.MWSt"] = mitQuelle ? 41.80m : 0m;
			}
			// The article, percentage and discount totals each carry the invoice amounts: 220 net,
			// 41.80 tax, 261.80 gross at 0.19.
			foreach (var name in new[] { "ARTIKELTOTAL", "ARTIKELPROZ", "ARTIKELSKONTO" })
				Summe(name, true);
			// The surcharge, deduction and non-discountable totals are present but empty.
			foreach (var name in new[] { "ZUSCHLABABSOLUT", "ABSCHLAG", "ARTIKELTOTAL.NichtRabattierbar", "ARTIKELTOTAL.DurchlaufNichtRabattierbar" })
				Summe(name, false);
			return d;
		}

		/// <summary>Das XML, das der Druckdienst für die Rechnung erzeugt.</summary>
		XDocument ERechnung(FastSerializableDataSet rechnung) => ERechnung(rechnung, anmeldung);

		/// <summary>
		/// Das XML, das der Druckdienst für die Rechnung erzeugt (virtueller Druck, wie PrintHandling ihn aufruft); pruefung ist
		/// die erwartete Meldung der Prüfung (null: keine).
		/// </summary>
		internal static XDocument ERechnung(FastSerializableDataSet rechnung, OfficeKitPrincipal anmeldung, string pruefung = null)
		{
			var plugin = new ZUGFeRDServices();
			// The plug-in hands the adapter out as a remoting reference; Unmarshal turns it into a
			// proxy that the calls below go through.
			var adapter = (IPrintAdapter)RemotingServices.Unmarshal(plugin.GetService(typeof(IPrintAdapter).FullName, new object[] { IntPtr.Zero }));
			// The print job must be set before the extras, since they are written into its
			// ExtraSettings.
			adapter.PrintJobInfos = new PrintJob("Rechnung", "Rechnung", rechnung);
			foreach (var x in Extras())
				adapter.PrintJobInfos.ExtraSettings[x.Key] = x.Value;
			// The printing code runs under the thread principal; the previous one is restored in
			// finally, even when an assertion fails.
			var vorher = Thread.CurrentPrincipal;
			Thread.CurrentPrincipal = anmeldung;
			try
			{
				// The XML is read from ExtraSettings; the out byte array is not used.
				Assert.Equal(KitPrintJobResult.FinishedSuccessfully, adapter.PerformVirtualPrintJob(out byte[] xml));
				// With pruefung null, the validation entry must be null as well, so any unexpected
				// message fails the test.
				Assert.Equal(pruefung, adapter.PrintJobInfos.ExtraSettings["ZUGFeRD.Validation.SCHEMATRON"]);
				return XDocument.Parse((string)adapter.PrintJobInfos.ExtraSettings["ZUGFeRD.XML"]);
			}
			finally
			{
				Thread.CurrentPrincipal = vorher;
			}
		}

		/// <summary>
		/// Starts at the document root or at the given element. Each step takes the child in the
		/// ram namespace, otherwise the first child with that local name. A missing step turns
		/// everything after it into null, so Wert returns null; for example, "ExchangedDocument",
		/// "ID" goes root → ExchangedDocument → ID.
		/// </summary>
		internal static string Wert(XContainer x, params string[] pfad) =>
			pfad.Aggregate((XElement)(x as XDocument)?.Root ?? (XElement)x, (e, n) => e?.Element(ram + n) ?? e?.Elements().FirstOrDefault(c => c.Name.LocalName == n))?.Value;

		[Fact]
		public void Rechnung_mit_zwei_Positionen_ergibt_E_Rechnung_mit_Parteien_Positionen_Steuer_und_Summen()
		{
			var xml = ERechnung(Rechnung());
			// Single fails if the root holds no transaction element or several.
			var tx = xml.Root.Elements().Single(e => e.Name.LocalName == "SupplyChainTradeTransaction");
			Assert.Equal("RE-2026-0042", Wert(xml, "ExchangedDocument", "ID"));
			Assert.Equal("Eigen AG", Wert(tx, "ApplicableHeaderTradeAgreement", "SellerTradeParty", "SpecifiedLegalOrganization", "TradingBusinessName"));
			Assert.Equal("DE", Wert(tx, "ApplicableHeaderTradeAgreement", "BuyerTradeParty", "PostalTradeAddress", "CountryID"));
			var positionen = tx.Elements(ram + "IncludedSupplyChainTradeLineItem").ToArray();
			Assert.Equal(new[] { "Beratung", "Material" }, positionen.Select(p => Wert(p, "SpecifiedTradeProduct", "Name")));
			// Amounts are parsed with the invariant culture because the XML writes a decimal
			// point.
			Assert.Equal(new[] { 160m, 60m }, positionen.Select(p => decimal.Parse(Wert(p, "SpecifiedLineTradeSettlement", "SpecifiedTradeSettlementLineMonetarySummation", "LineTotalAmount"), System.Globalization.CultureInfo.InvariantCulture)));
			// Both positions share rate 0.19 and category S, so a single tax block is expected:
			// 220 net gives 41.80 tax.
			var steuer = tx.Element(ram + "ApplicableHeaderTradeSettlement").Elements(ram + "ApplicableTradeTax").Single();
			Assert.Equal("S", Wert(steuer, "CategoryCode"));
			Assert.Equal(41.80m, decimal.Parse(Wert(steuer, "CalculatedAmount"), System.Globalization.CultureInfo.InvariantCulture));
			var summen = tx.Element(ram + "ApplicableHeaderTradeSettlement").Element(ram + "SpecifiedTradeSettlementHeaderMonetarySummation");
			Assert.Equal(220m, decimal.Parse(Wert(summen, "LineTotalAmount"), System.Globalization.CultureInfo.InvariantCulture));
			Assert.Equal(261.80m, decimal.Parse(Wert(summen, "GrandTotalAmount"), System.Globalization.CultureInfo.InvariantCulture));
			Assert.Equal(261.80m, decimal.Parse(Wert(summen, "DuePayableAmount"), System.Globalization.CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Ein Käufer mit USt-IdNr., aber ohne Land in der Adresse: die E-Rechnung entsteht mit der USt-IdNr. ohne Länderkennung
		/// davor, die Prüfung meldet das fehlende Land des Käufers (vorher brach der Druck mit einer NullReferenceException ab).
		/// </summary>
		[Fact]
		public void Kaeufer_mit_USt_IdNr_ohne_Land_ergibt_E_Rechnung_mit_Pruefmeldung()
		{
			var rechnung = Rechnung();
			// DBNull in Land, together with a VAT number without country letters, must yield a
			// document plus a validation message.
			rechnung.Tables["TVorgang"].Rows[0]["Land"] = DBNull.Value;
			rechnung.Tables["TVorgang"].Rows[0]["USTIdNr"] = "987654321";
			var xml = ERechnung(rechnung, anmeldung, "1. [BR-11] Der Ländercode des Käufers (BT-55) fehlt.");
			// The ID is written as given, with no country prefix added.
			Assert.Equal("987654321", Wert(xml, "SupplyChainTradeTransaction", "ApplicableHeaderTradeAgreement", "BuyerTradeParty", "SpecifiedTaxRegistration", "ID"));
		}

		/// <summary>
		/// Der Leistungszeitraum aus dem Kopftext der Rechnung („#Leistungszeitraum: …“): zwei Daten „von - bis“ stehen als BG-14 in
		/// der E-Rechnung; ein einzelnes Datum ist kein Zeitraum und wird als Formatfehler gemeldet, nicht als das ganze Jahr geschrieben.
		/// </summary>
		[Fact]
		public void Leistungszeitraum_im_Kopftext_steht_in_der_E_Rechnung_ein_einzelnes_Datum_ist_ein_Formatfehler()
		{
			FastSerializableDataSet MitKopftext(string text)
			{
				var r = Rechnung();
				r.Tables["TVorgang"].Rows[0]["KopfText"] = text;
				return r;
			}
			var zeitraum = ERechnung(MitKopftext("#Leistungszeitraum: 01.11.2026 - 30.11.2026")).Descendants(ram + "BillingSpecifiedPeriod").Single();
			// Dates come out as yyyyMMdd; start and end are joined with a bar so one comparison
			// checks both.
			Assert.Equal("20261101|20261130", Wert(zeitraum, "StartDateTime") + "|" + Wert(zeitraum, "EndDateTime"));

			// ThrowsAny is used because the error surfaces wrapped; GetBaseException reaches the
			// FormatException inside.
			var fehler = Assert.ThrowsAny<Exception>(() => ERechnung(MitKopftext("#Leistungszeitraum: 15.11.2026")));
			Assert.Equal("#Leistungszeitraum muss ein gültiges Format besitzen.", Assert.IsType<FormatException>(fehler.GetBaseException()).Message);
		}

		/// <summary>
		/// Die Zahlungsart kommt aus der Auswahlliste TVorgangZahlungsArt_FixedChoice, deren ZUGFeRD-Code die
		/// ZUGFeRD-Einstellungen setzen: die Zahlungsart "Bar" (ID 2 vom Erststart) ohne Code im Mandanten, die automatischen Einstellungen
		/// (ZUGFeRDSettingsFacade.DoAutoSettingsFor, Zuordnung "Zahlungsart") ordnen sie nach der Bezeichnung zu und
		/// speichern sie (Store, wie DoAutoSettings in einer Transaktion); die nächste E-Rechnung mit ihr trägt den Code.
		/// </summary>
		[Fact]
		public void Geaenderte_Zuordnung_der_Zahlungsart_steht_in_der_naechsten_E_Rechnung()
		{
			XElement Zahlung(XDocument x) => x.Descendants(ram + "SpecifiedTradeSettlementPaymentMeans").Single();
			var vorher = Zahlung(ERechnung(Rechnung()));
			Assert.Equal("58", Wert(vorher, "TypeCode"));
			// The account is the IBAN from Dokument.Eigendaten.
			Assert.Equal("DE02120300000000202051", Wert(vorher, "PayeePartyCreditorFinancialAccount", "IBANID"));

			// The settings types are internal to the plug-in assembly, so they are reached by name
			// through reflection.
			Assembly zugferd = typeof(ZUGFeRDServices).Assembly;
			Type zuordnungTyp = zugferd.GetType("OF.Zugferd.Settings.ZahlungsartSettingsContextItem");
			MethodInfo speichern = zuordnungTyp.GetMethod("Store", BindingFlags.NonPublic | BindingFlags.Instance);
			DataRow Bar(object zuordnung) => ((DataTable)zuordnungTyp.GetProperty("Table").GetValue(zuordnung)).Rows.Cast<DataRow>().Single(r => (string)r["Bezeichnung"] == "Bar");
			var principal = Thread.CurrentPrincipal;
			Thread.CurrentPrincipal = anmeldung;
			DataRow gespeichert;
			try
			{
				// Inserts a "Bar" payment type into the tenant database only when the lookup finds
				// none.
				using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
					if (!db.TestExistance("TVorgangZahlungsArt_FixedChoice", new[] { "Bezeichnung" }, new object[] { "Bar" }))
						db.InsertData("TVorgangZahlungsArt_FixedChoice", new[] { "Bezeichnung", "Geloescht" }, new object[] { "Bar", false }, true, false);
				// DoAutoSettingsFor takes an array of the base type, here with one element built
				// by the non-public constructor.
				var zuordnung = Array.CreateInstance(zuordnungTyp.BaseType, 1);
				zuordnung.SetValue(Activator.CreateInstance(zuordnungTyp, true), 0);
				// Before the automatic settings run, the row must have no code.
				Assert.True(Bar(zuordnung.GetValue(0))["ZUGFeRD"] is DBNull);
				// The second slot is read back after the call and used as the assertion message if
				// storing fails.
				var argumente = new object[] { zuordnung, null };
				zugferd.GetType("OF.Zugferd.Settings.ZUGFeRDSettingsFacade").GetMethod("DoAutoSettingsFor", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, argumente);
				using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
				{
					// Open's result is handed back to Close, and ok decides how CloseTransaction
					// ends the transaction.
					bool offen = db.Open();
					db.OpenTransaction();
					bool ok = (bool)speichern.Invoke(zuordnung.GetValue(0), new object[] { db });
					db.CloseTransaction(ok);
					db.Close(offen);
					Assert.True(ok, (string)argumente[1]);
				}
				// Neu gelesen, wie die Einstellungen sie zeigen und ein Vorgang sie lädt.
				gespeichert = Bar(Activator.CreateInstance(zuordnungTyp, true));
			}
			finally
			{
				Thread.CurrentPrincipal = principal;
			}
			// Checked after the principal is restored: mapping by name is expected to give "Bar"
			// the code 10.
			Assert.Equal("10", gespeichert["ZUGFeRD"]);

			// The next invoice uses the stored code and name, so its payment row matches the
			// tenant's entry.
			var rechnung = Rechnung(zahlungsart: (string)gespeichert["ZUGFeRD"]);
			rechnung.Tables["TVorgangZahlungsArt_FixedChoice"].Rows[0]["Bezeichnung"] = gespeichert["Bezeichnung"];
			var nachher = Zahlung(ERechnung(rechnung));
			Assert.Equal("10", Wert(nachher, "TypeCode"));
			Assert.Equal("Bar", Wert(nachher, "Information"));
			// With this payment code the seller account is left out, although the IBAN is still in
			// the extras.
			Assert.Null(nachher.Element(ram + "PayeePartyCreditorFinancialAccount"));
		}
	}
}
