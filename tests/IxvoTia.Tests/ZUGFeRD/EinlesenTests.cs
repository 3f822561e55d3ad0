/*
 * Sends e-invoice XML to the "Import" service of the ZUGFeRD plug-in and checks what comes back:
 * the unified XML under the key "uXML", other files by name, and the messages. The helper Einlesen
 * gathers both callback streams, so each test only has to parse "uXML" or search the messages.
 * VonHand is a minimal invoice that the failure tests change by text replacement before they send
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using IxvoTia.OfficeKit.Framework.Shared.ZUGFeRD;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using Xunit;

namespace IxvoTia.Tests.ZUGFeRD
{
	/// <summary>
	/// Eine E-Rechnung einlesen (Dienst "Import" des ZUGFeRD-Plug-ins): geprüft und als einheitliches XML (uXML)
	/// zurück, das die Eingangsrechnung mit den Lesern des Programms (UnifiedXmlExtensions) übernimmt.
	/// </summary>
	[Collection("E-Rechnungsdienst")]
	public sealed class EinlesenTests
	{
		/// <summary>
		/// The login comes from the shared fixture. Only the first test uses it, to build an
		/// invoice through ERechnungTests.ERechnung.
		/// </summary>
		readonly IxvoTia.OfficeKit.OfficeKitPrincipal anmeldung;

		public EinlesenTests(ERechnungsdienst dienst) { anmeldung = dienst.Anmeldung; }

		/// <summary>
		/// Calls the service with the XML as UTF-8 bytes. It returns the service result, the
		/// delivered files keyed by name, and all messages in the order they arrived. A file name
		/// sent twice keeps its last content. The return is inside both using blocks, so the tuple
		/// is built before the callbacks are disposed.
		/// </summary>
		static (KitServiceResult, Dictionary<string, byte[]>, string[]) Einlesen(string xml)
		{
			var dateien = new Dictionary<string, byte[]>();
			var meldungen = new List<string>();
			var dienst = VorpruefungTests.Dienst("Import");
			using (var dateiRueckruf = new CallbackMessages<Tuple<string, byte[]>>(null, (s, d) => dateien[d.Item1] = d.Item2))
			using (var meldungRueckruf = new CallbackMessages<string[]>(null, (s, m) => meldungen.AddRange(m)))
				return (dienst.InvokeService(Encoding.UTF8.GetBytes(xml), dateiRueckruf.Marshalled, meldungRueckruf.Marshalled), dateien, meldungen.ToArray());
		}

		/// <summary>
		/// One line of 10 at 50.00 net and 19 %. The tax is 50.00 × 0.19 = 9.50, and the grand and
		/// due total is 50.00 + 9.50 = 59.50, which the first test expects as BT-112. The failure
		/// tests alter this text with string.Replace, which does nothing if the searched text is
		/// absent. The buyer name and the TaxTotalAmount element must therefore stay written
		/// exactly as here.
		/// </summary>
		internal const string VonHand = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<rsm:CrossIndustryInvoice xmlns:rsm=""urn:un:unece:uncefact:data:standard:CrossIndustryInvoice:100"" xmlns:ram=""urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100"" xmlns:udt=""urn:un:unece:uncefact:data:standard:UnqualifiedDataType:100"">
 <rsm:ExchangedDocument><ram:ID>L-77</ram:ID><ram:TypeCode>380</ram:TypeCode><ram:IssueDateTime><udt:DateTimeString format=""102"">20261130</udt:DateTimeString></ram:IssueDateTime></rsm:ExchangedDocument>
 <rsm:SupplyChainTradeTransaction>
  <ram:IncludedSupplyChainTradeLineItem><ram:AssociatedDocumentLineDocument><ram:LineID>1</ram:LineID></ram:AssociatedDocumentLineDocument><ram:SpecifiedTradeProduct><ram:Name>Papier A4</ram:Name></ram:SpecifiedTradeProduct>
   <ram:SpecifiedLineTradeDelivery><ram:BilledQuantity unitCode=""XPK"">10</ram:BilledQuantity></ram:SpecifiedLineTradeDelivery>
   <ram:SpecifiedLineTradeSettlement><ram:ApplicableTradeTax><ram:TypeCode>VAT</ram:TypeCode><ram:CategoryCode>S</ram:CategoryCode><ram:RateApplicablePercent>19</ram:RateApplicablePercent></ram:ApplicableTradeTax><ram:SpecifiedTradeSettlementLineMonetarySummation><ram:LineTotalAmount>50.00</ram:LineTotalAmount></ram:SpecifiedTradeSettlementLineMonetarySummation></ram:SpecifiedLineTradeSettlement></ram:IncludedSupplyChainTradeLineItem>
  <ram:ApplicableHeaderTradeAgreement>
   <ram:SellerTradeParty><ram:Name>Papier Lieferant KG</ram:Name><ram:PostalTradeAddress><ram:CityName>Hamburg</ram:CityName><ram:CountryID>DE</ram:CountryID></ram:PostalTradeAddress><ram:SpecifiedTaxRegistration><ram:ID schemeID=""VA"">DE111222333</ram:ID></ram:SpecifiedTaxRegistration></ram:SellerTradeParty>
   <ram:BuyerTradeParty><ram:Name>Eigen AG</ram:Name><ram:PostalTradeAddress><ram:CityName>München</ram:CityName><ram:CountryID>DE</ram:CountryID></ram:PostalTradeAddress></ram:BuyerTradeParty>
  </ram:ApplicableHeaderTradeAgreement>
  <ram:ApplicableHeaderTradeSettlement><ram:InvoiceCurrencyCode>EUR</ram:InvoiceCurrencyCode>
   <ram:ApplicableTradeTax><ram:CalculatedAmount>9.50</ram:CalculatedAmount><ram:TypeCode>VAT</ram:TypeCode><ram:BasisAmount>50.00</ram:BasisAmount><ram:CategoryCode>S</ram:CategoryCode><ram:RateApplicablePercent>19</ram:RateApplicablePercent></ram:ApplicableTradeTax>
   <ram:SpecifiedTradeSettlementHeaderMonetarySummation><ram:LineTotalAmount>50.00</ram:LineTotalAmount><ram:TaxBasisTotalAmount>50.00</ram:TaxBasisTotalAmount><ram:TaxTotalAmount currencyID=""EUR"">9.50</ram:TaxTotalAmount><ram:GrandTotalAmount>59.50</ram:GrandTotalAmount><ram:DuePayableAmount>59.50</ram:DuePayableAmount></ram:SpecifiedTradeSettlementHeaderMonetarySummation>
  </ram:ApplicableHeaderTradeSettlement>
 </rsm:SupplyChainTradeTransaction>
</rsm:CrossIndustryInvoice>";

		[Fact]
		public void Geschriebene_und_von_Hand_gemachte_E_Rechnung_bringen_Lieferant_Positionen_und_Summen_mit()
		{
			// Round trip: an invoice written by the program's own generator must come back through
			// Import with the same number, the same seller, the position names in order, and the
			// same total.
			var (ergebnis, dateien, _) = Einlesen(ERechnungTests.ERechnung(ERechnungTests.Rechnung(), anmeldung).ToString());
			Assert.Equal(KitServiceResult.OK, ergebnis);
			var rechnung = XDocument.Parse(Encoding.UTF8.GetString(dateien["uXML"]));
			Assert.Equal("RE-2026-0042", rechnung.GetString("BT-1"));
			Assert.Equal("Erika Eigen", rechnung.GetChildrenWithID("BG-4").Single().GetString("BT-27"));
			Assert.Equal(new[] { "Beratung", "Material" }, rechnung.GetChildrenWithID("BG-25").Select(p => p.GetString("BT-153")));
			Assert.Equal(261.80m, rechnung.TryGetDecimal("BT-112"));
			// Besides uXML, the service also hands over files named oXML and HTML.
			Assert.Contains("oXML", dateien.Keys);
			Assert.Contains("HTML", dateien.Keys);

			(ergebnis, dateien, _) = Einlesen(VonHand);
			Assert.Equal(KitServiceResult.OK, ergebnis);
			rechnung = XDocument.Parse(Encoding.UTF8.GetString(dateien["uXML"]));
			var lieferant = rechnung.GetChildrenWithID("BG-4").Single();
			Assert.Equal("Papier Lieferant KG", lieferant.GetString("BT-27"));
			Assert.Equal("DE111222333", lieferant.GetString("BT-31"));
			Assert.Equal("Papier A4", rechnung.GetChildrenWithID("BG-25").Single().GetString("BT-153"));
			Assert.Equal(59.50m, rechnung.TryGetDecimal("BT-112"));
		}

		[Fact]
		public void Einlesen_einer_E_Rechnung_ohne_Kaeufer_meldet_den_Fehler_der_Pruefung()
		{
			// Without the buyer's name the check fails, and one of the collected messages must
			// name BT-44.
			var (ergebnis, _, meldungen) = Einlesen(VonHand.Replace("<ram:Name>Eigen AG</ram:Name>", ""));
			Assert.Equal(KitServiceResult.Error, ergebnis);
			Assert.Contains(meldungen, m => m.Contains("BT-44"));
		}

		[Fact]
		public void Einlesen_einer_E_Rechnung_an_der_die_Pruefung_scheitert_meldet_den_Fehler()
		{
			// Emptying TaxTotalAmount makes the validation reject the document, and the messages
			// must mention "Validierungsservice".
			var (ergebnis, dateien, meldungen) = Einlesen(VonHand.Replace("<ram:TaxTotalAmount currencyID=\"EUR\">9.50</ram:TaxTotalAmount>", "<ram:TaxTotalAmount currencyID=\"EUR\"></ram:TaxTotalAmount>"));
			Assert.Equal(KitServiceResult.Error, ergebnis);
			Assert.Contains(meldungen, m => m.Contains("Validierungsservice"));
			// Even on this error, an oXML file still arrives through the file callback.
			Assert.Contains("oXML", dateien.Keys);
		}
	}
}
