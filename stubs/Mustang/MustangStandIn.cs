// Stand-in für den E-Rechnungsdienst (MUSTANG/Eigor), den das ZUGFeRD-Plug-in (033, Mustang.ImportSession) über HTTP
// anruft. Kein Nachbau des Dienstes: er prüft eine CII-Rechnung auf Form und die Pflichtangaben, die er liest
// (Nummer, Datum, Währung, Verkäufer, Käufer mit Land, Positionen, Summen und deren Rechenregeln), zeigt sie als
// schlichtes HTML und gibt sie als einheitliches XML (Elemente nach BT/BG der EN 16931) zurück. Schematron-Regeln,
// UBL und PDF/A (Einbetten, Auslesen, Vorschau-PDF) kennt er nicht und antwortet darauf mit einem Fehler.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace IxvoTia.Stubs.Mustang
{
    public sealed class MustangStandIn : IDisposable
    {
        static readonly XNamespace rsm = "urn:un:unece:uncefact:data:standard:CrossIndustryInvoice:100";
        static readonly XNamespace ram = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100";
        static readonly XNamespace udt = "urn:un:unece:uncefact:data:standard:UnqualifiedDataType:100";

        readonly HttpListener listener = new HttpListener();
        readonly Thread thread;

        /// <summary>Lauscht unter prefix (z.B. http://localhost:8080/), bis Dispose.</summary>
        public MustangStandIn(string prefix)
        {
            listener.Prefixes.Add(prefix);
            listener.Start();
            thread = new Thread(Loop) { IsBackground = true, Name = "Mustang-Stand-in" };
            thread.Start();
        }

        public static void Main(string[] args)
        {
            using (new MustangStandIn(args.Length > 0 ? args[0] : "http://localhost:8080/"))
            {
                Console.WriteLine("E-Rechnungsdienst (Stand-in) läuft; Ende mit Eingabe.");
                Console.ReadLine();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext c;
                try { c = listener.GetContext(); }
                catch (Exception) { return; }
                try { Handle(c); }
                catch (Exception e) { Answer(c, 500, "text/plain", "Error: " + e.Message); }
            }
        }

        void Handle(HttpListenerContext c)
        {
            string path = c.Request.Url.AbsolutePath.TrimEnd('/');
            string body;
            using (var reader = new StreamReader(c.Request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();
            if (path.EndsWith("/ping"))
            {
                Answer(c, 200, "text/plain", "pong");
                return;
            }
            string xml = path.EndsWith("/eigor") ? body : FilePart(c.Request.ContentType, body);
            XDocument doc;
            try { doc = XDocument.Parse(xml.Trim('\uFEFF', ' ', '\r', '\n')); }
            catch (Exception e)
            {
                Answer(c, 200, "text/plain", Report(new[] { "Kein wohlgeformtes XML: " + e.Message }));
                return;
            }
            if (path.EndsWith("/validate"))
                Answer(c, 200, "text/plain", Report(Check(doc)));
            else if (path.EndsWith("/xmltohtml"))
                Answer(c, 200, "text/html", Html(doc));
            else if (path.EndsWith("/eigor") && c.Request.QueryString["destFormat"] == "xmlcen" && doc.Root.Name == rsm + "CrossIndustryInvoice")
                Answer(c, 200, "application/xml", Unified(doc).ToString());
            else
                Answer(c, 400, "text/plain", "Error: vom Stand-in nicht unterstützt: " + path);
        }

        /// <summary>Der Inhalt des Teils "file" (oder des ersten Teils) einer multipart/form-data-Anfrage.</summary>
        static string FilePart(string contentType, string body)
        {
            var boundary = (contentType ?? "").Split(';').Select(p => p.Trim()).Where(p => p.StartsWith("boundary=")).Select(p => p.Substring(9).Trim('"')).FirstOrDefault();
            if (boundary == null)
                return body;
            foreach (var part in body.Split(new[] { "--" + boundary }, StringSplitOptions.RemoveEmptyEntries))
            {
                int head = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (head < 0 || !part.Substring(0, head).Contains("name="))
                    continue;
                return part.Substring(head + 4).TrimEnd('\r', '\n', '-');
            }
            return body;
        }

        static void Answer(HttpListenerContext c, int status, string mime, string text)
        {
            var data = Encoding.UTF8.GetBytes(text);
            c.Response.StatusCode = status;
            c.Response.ContentType = mime + "; charset=utf-8";
            c.Response.ContentLength64 = data.Length;
            c.Response.OutputStream.Write(data, 0, data.Length);
            c.Response.Close();
        }

        static string Report(IList<string> errors)
        {
            return new XElement("validation",
                new XElement("messages", errors.Select(e => new XElement("error", e))),
                new XElement("summary", new XAttribute("status", errors.Count == 0 ? "valid" : "invalid"))).ToString();
        }

        static string Text(XContainer e, params string[] names)
        {
            XElement x = e as XElement ?? (e as XDocument)?.Root;
            foreach (var n in names)
            {
                x = x?.Elements().FirstOrDefault(y => y.Name.LocalName == n);
            }
            return x?.Value.Trim();
        }

        static decimal? Amount(XContainer e, params string[] names)
        {
            var t = Text(e, names);
            return decimal.TryParse(t, NumberStyles.Number, CultureInfo.InvariantCulture, out var d) ? d : (decimal?)null;
        }

        static IEnumerable<XElement> Lines(XDocument doc) => doc.Root.Descendants(ram + "IncludedSupplyChainTradeLineItem");

        /// <summary>Die Pflichtangaben und Rechenregeln (BR-..., EN 16931), die der Stand-in prüft.</summary>
        static List<string> Check(XDocument doc)
        {
            var errors = new List<string>();
            if (doc.Root.Name != rsm + "CrossIndustryInvoice")
            {
                errors.Add("Keine CII-Rechnung (rsm:CrossIndustryInvoice).");
                return errors;
            }
            void Need(string value, string rule) { if (string.IsNullOrWhiteSpace(value)) errors.Add(rule); }
            var tx = "SupplyChainTradeTransaction";
            Need(Text(doc, "ExchangedDocument", "ID"), "[BR-02] Die Rechnungsnummer (BT-1) fehlt.");
            Need(Text(doc, "ExchangedDocument", "IssueDateTime", "DateTimeString"), "[BR-03] Das Rechnungsdatum (BT-2) fehlt.");
            Need(Text(doc, tx, "ApplicableHeaderTradeSettlement", "InvoiceCurrencyCode"), "[BR-05] Der Währungscode (BT-5) fehlt.");
            Need(Text(doc, tx, "ApplicableHeaderTradeAgreement", "SellerTradeParty", "Name"), "[BR-06] Der Name des Verkäufers (BT-27) fehlt.");
            Need(Text(doc, tx, "ApplicableHeaderTradeAgreement", "BuyerTradeParty", "Name"), "[BR-07] Der Name des Käufers (BT-44) fehlt.");
            Need(Text(doc, tx, "ApplicableHeaderTradeAgreement", "SellerTradeParty", "PostalTradeAddress", "CountryID"), "[BR-09] Der Ländercode des Verkäufers (BT-40) fehlt.");
            Need(Text(doc, tx, "ApplicableHeaderTradeAgreement", "BuyerTradeParty", "PostalTradeAddress", "CountryID"), "[BR-11] Der Ländercode des Käufers (BT-55) fehlt.");
            if (!Lines(doc).Any())
                errors.Add("[BR-16] Die Rechnung hat keine Position (BG-25).");
            var sum = new[] { "ApplicableHeaderTradeSettlement", "SpecifiedTradeSettlementHeaderMonetarySummation" };
            var s = doc.Root.Element(rsm + tx)?.Element(ram + sum[0])?.Element(ram + sum[1]);
            if (s == null)
            {
                errors.Add("[BR-12] Die Summen der Rechnung (BG-22) fehlen.");
                return errors;
            }
            var lineTotal = Amount(s, "LineTotalAmount");
            // A line without a net amount (BT-131) counts as 0 here and is not reported, although
            // EN 16931 makes that amount mandatory on every invoice line.
            var lines = Lines(doc).Select(l => Amount(l, "SpecifiedLineTradeSettlement", "SpecifiedTradeSettlementLineMonetarySummation", "LineTotalAmount") ?? 0).Sum();
            if (lineTotal != lines)
                errors.Add($"[BR-CO-10] Die Summe der Positionen (BT-106 = {lineTotal}) ist nicht die Summe der Positionsbeträge ({lines}).");
            var basis = Amount(s, "TaxBasisTotalAmount");
            if (basis != lineTotal - (Amount(s, "AllowanceTotalAmount") ?? 0) + (Amount(s, "ChargeTotalAmount") ?? 0))
                errors.Add("[BR-CO-13] Der Rechnungsbetrag ohne Umsatzsteuer (BT-109) stimmt nicht.");
            var tax = s.Elements(ram + "TaxTotalAmount").Select(t => decimal.Parse(t.Value, CultureInfo.InvariantCulture)).DefaultIfEmpty(0).Sum();
            var vat = doc.Root.Element(rsm + tx)?.Element(ram + sum[0])?.Elements(ram + "ApplicableTradeTax").Select(t => Amount(t, "CalculatedAmount") ?? 0).Sum() ?? 0;
            if (tax != vat)
                errors.Add($"[BR-CO-14] Die Umsatzsteuer (BT-110 = {tax}) ist nicht die Summe der Aufschlüsselung ({vat}).");
            if (Amount(s, "GrandTotalAmount") != basis + tax)
                errors.Add("[BR-CO-15] Der Rechnungsbetrag mit Umsatzsteuer (BT-112) stimmt nicht.");
            // Only the presence of BT-115 is checked; the EN 16931 rule that derives it from
            // BT-112, the paid amount and the rounding amount (BR-CO-16) is not applied, so any
            // value passes.
            if (Amount(s, "DuePayableAmount") == null)
                errors.Add("[BR-15] Der fällige Betrag (BT-115) fehlt.");
            return errors;
        }

        static string Html(XDocument doc)
        {
            var u = Unified(doc);
            var sb = new StringBuilder("<html><body><table>");
            foreach (var e in u.Descendants().Where(e => !e.HasElements))
                sb.Append("<tr><td>").Append(WebUtility.HtmlEncode(e.Name.LocalName)).Append("</td><td>").Append(WebUtility.HtmlEncode(e.Value)).Append("</td></tr>");
            return sb.Append("</table></body></html>").ToString();
        }

        /// <summary>Die gelesenen Angaben als einheitliches XML: Elemente nach den BT/BG der EN 16931.</summary>
        static XElement Unified(XDocument doc)
        {
            var tx = doc.Root.Element(rsm + "SupplyChainTradeTransaction");
            var agr = tx?.Element(ram + "ApplicableHeaderTradeAgreement");
            var set = tx?.Element(ram + "ApplicableHeaderTradeSettlement");
            XElement Bt(string id, string value) => string.IsNullOrEmpty(value) ? null : new XElement(id, value);
            XElement Party(string bg, XElement p, string name, string country) => p == null ? null : new XElement(bg,
                Bt(name, Text(p, "Name")),
                Bt(bg == "BG-4" ? "BT-31" : "BT-48", p.Elements(ram + "SpecifiedTaxRegistration").Select(t => Text(t, "ID")).FirstOrDefault()),
                new XElement(bg == "BG-4" ? "BG-5" : "BG-8",
                    Bt(bg == "BG-4" ? "BT-35" : "BT-50", Text(p, "PostalTradeAddress", "LineOne")),
                    Bt(bg == "BG-4" ? "BT-37" : "BT-52", Text(p, "PostalTradeAddress", "CityName")),
                    Bt(bg == "BG-4" ? "BT-38" : "BT-53", Text(p, "PostalTradeAddress", "PostcodeCode")),
                    Bt(country, Text(p, "PostalTradeAddress", "CountryID"))));
            var s = set?.Element(ram + "SpecifiedTradeSettlementHeaderMonetarySummation");
            return new XElement("Invoice",
                Bt("BT-1", Text(doc, "ExchangedDocument", "ID")),
                Bt("BT-2", FormatDate(Text(doc, "ExchangedDocument", "IssueDateTime", "DateTimeString"))),
                Bt("BT-3", Text(doc, "ExchangedDocument", "TypeCode")),
                Bt("BT-5", Text(set, "InvoiceCurrencyCode")),
                Bt("BT-10", Text(agr, "BuyerReference")),
                Bt("BT-13", Text(agr, "BuyerOrderReferencedDocument", "IssuerAssignedID")),
                Party("BG-4", agr?.Element(ram + "SellerTradeParty"), "BT-27", "BT-40"),
                Party("BG-7", agr?.Element(ram + "BuyerTradeParty"), "BT-44", "BT-55"),
                new XElement("BG-16", Bt("BT-81", Text(set, "SpecifiedTradeSettlementPaymentMeans", "TypeCode")),
                    Bt("BT-84", Text(set, "SpecifiedTradeSettlementPaymentMeans", "PayeePartyCreditorFinancialAccount", "IBANID"))),
                new XElement("BG-22",
                    Bt("BT-106", Text(s, "LineTotalAmount")), Bt("BT-107", Text(s, "AllowanceTotalAmount")), Bt("BT-108", Text(s, "ChargeTotalAmount")),
                    Bt("BT-109", Text(s, "TaxBasisTotalAmount")), Bt("BT-110", Text(s, "TaxTotalAmount")),
                    Bt("BT-112", Text(s, "GrandTotalAmount")), Bt("BT-115", Text(s, "DuePayableAmount"))),
                set?.Elements(ram + "ApplicableTradeTax").Select(t => new XElement("BG-23",
                    Bt("BT-116", Text(t, "BasisAmount")), Bt("BT-117", Text(t, "CalculatedAmount")),
                    Bt("BT-118", Text(t, "CategoryCode")), Bt("BT-119", Text(t, "RateApplicablePercent")), Bt("BT-121", Text(t, "ExemptionReasonCode")))),
                Lines(doc).Select(l => new XElement("BG-25",
                    Bt("BT-126", Text(l, "AssociatedDocumentLineDocument", "LineID")),
                    Bt("BT-129", Text(l, "SpecifiedLineTradeDelivery", "BilledQuantity")),
                    Bt("BT-130", (string)l.Element(ram + "SpecifiedLineTradeDelivery")?.Element(ram + "BilledQuantity")?.Attribute("unitCode")),
                    Bt("BT-131", Text(l, "SpecifiedLineTradeSettlement", "SpecifiedTradeSettlementLineMonetarySummation", "LineTotalAmount")),
                    Bt("BT-146", Text(l, "SpecifiedLineTradeAgreement", "NetPriceProductTradePrice", "ChargeAmount")),
                    Bt("BT-151", Text(l, "SpecifiedLineTradeSettlement", "ApplicableTradeTax", "CategoryCode")),
                    Bt("BT-152", Text(l, "SpecifiedLineTradeSettlement", "ApplicableTradeTax", "RateApplicablePercent")),
                    Bt("BT-153", Text(l, "SpecifiedTradeProduct", "Name")),
                    Bt("BT-155", Text(l, "SpecifiedTradeProduct", "SellerAssignedID")))));
        }

        static string FormatDate(string yyyymmdd) =>
            DateTime.TryParseExact(yyyymmdd, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d.ToString("yyyy-MM-dd") : yyyymmdd;
    }
}
