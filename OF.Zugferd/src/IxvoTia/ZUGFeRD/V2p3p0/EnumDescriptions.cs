/*
 * Holds descriptions for ZUGFeRD code lists as literal text, one code per line, mixing German and
 * English wording. The document-type list is split into an array when the type initialises, while
 * the other lists stay single strings. Each list uses its own separator layout, so code that reads
 * them must parse each one differently.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace IxvoTia.ZUGFeRD.V2p3p0
{
	internal static class EnumDescriptions
	{
		#region DocumentCodeType
		/// <summary>
		/// Splits on Environment.NewLine, which matches the embedded "\r\n" separators on Windows.
		/// This yields alternating entries: each code sits at an even index and its description at
		/// the next odd index, so "80" is at 0 and its text at 1.
		/// </summary>
		private static string[] descDocumentCodeType = "80\r\nDebit note related to goods or services\r\n81\r\nCredit note related to goods or services\r\n82\r\nMetered services invoice\r\n83\r\nCredit note related to financial adjustments\r\n84\r\nDebit note related to financial adjustments\r\n130\r\nRechnungsdatenblatt\r\n202\r\nVerkürzte Baurechnung\r\n203\r\nVorläufige Baurechnung\r\n204\r\nBaurechnung\r\n211\r\nZwischen-(abschlags-)rechnung\r\n261\r\nSelf billed credit note\r\n262\r\nConsolidated credit note - goods and services\r\n295\r\nPrice variation invoice\r\n296\r\nCredit note for price variation\r\n308\r\nDelcredere credit note\r\n325\r\nProformarechnung\r\n326\r\nTeilrechnung\r\n380\r\nHandelsrechnung\r\n381\r\nGutschriftanzeige\r\n383\r\nBelastungsanzeige\r\n384\r\nRechnungskorrektur\r\n385\r\nKonsolidierte Rechnung\r\n386\r\nVorauszahlungsrechnung\r\n387\r\nMietrechnung\r\n388\r\nSteuerrechnung\r\n389\r\nGutschrift (Selbst ausgestellte Rechnung)\r\n390\r\nDelkredere-Rechnung\r\n393\r\nInkasso-Rechnung\r\n394\r\nLeasing-Rechnung\r\n395\r\nKonsignationsrechnung\r\n396\r\nInkasso-Gutschrift\r\n420\r\nOptical Character Reading(OCR) payment credit note\r\n456\r\nBelastungsanzeige\r\n457\r\nStorno einer Belastung\r\n458\r\nStorno einer Gutschrift\r\n527\r\nSelf billed debit note\r\n575\r\nRechnung des Versicherers\r\n623\r\nSpeditionsrechnung\r\n633\r\nHafenkostenrechnung\r\n751\r\nInvoice information for accounting purposes\r\n780\r\nFrachtrechnung\r\n935\r\nZollrechnung".Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
		#endregion
		/// <summary>
		/// Each line reads "code : text" with a three-letter code.
		/// </summary>
		private static string descSubjectCode = "AAI : Allgemeine Informationen\r\nSUR : Anmerkungen des Verkäufers\r\nREG : Regulatorische Informationen\r\nABL : Rechtliche Informationen\r\nTXD : Informationen zur Steuer\r\nCUS : Zollinformationen";
		/// <summary>
		/// Each line reads "code : text", but spacing around the colon is not uniform and some
		/// descriptions carry trailing spaces, so both parts need trimming.
		/// </summary>
		private static string desPaymentMeansCode = "10 : Bargeld\r\n20 : Scheck\r\n30 : Überweisung\r\n42 : Payment to bank account\r\n48 : Kartenzahlung\r\n49 : Lastschrift\r\n57: Dauerauftrag\r\n58 : SEPA Credit Transfer\r\n59 : SEPA Direct Debit \r\n97 : Report ";
		/// <summary>
		/// Each line reads "code = text", with codes of one or two letters, so a parser must split
		/// at the equals sign rather than at a fixed width.
		/// </summary>
		private static string desTax = "S = Umsatzsteuer fällt mit Normalsatz an\r\nZ = nach dem Nullsatz zu versteuernde Waren\r\nE =  Steuerbefreit\r\nAE = Umkehrung der Steuerschuldnerschaft\r\nK = Kein Ausweis der Umsatzsteuer bei innergemeinschaftlichen Lieferungen\r\nG = Steuer nicht erhoben aufgrund von Export außerhalb der EU\r\nO = Außerhalb des Steueranwendungsbereichs\r\nL = IGIC (Kanarische Inseln) \r\nM = IPSI (Ceuta/Melilla)";
		/// <summary>
		/// Each line reads "code - text", with numeric codes of two or three digits.
		/// </summary>
		private static string desAllowanceChargeReasons = "41 - Bonus for works ahead of schedule\r\n42 - Other bonus\r\n60 - Manufacturer’s consumer discount\r\n62 - Due to military status\r\n63 - Due to work accident\r\n64 - Special agreement\r\n65 - Production error discount\r\n66 - New outlet discount\r\n67 - Sample discount\r\n68 - End-of-range discount\r\n70 - Incoterm discount\r\n71 - Point of sales threshold allowance\r\n88 - Material surcharge/deduction\r\n95 - Discount\r\n100 - Special rebate\r\n102 - Fixed long term\r\n103 - Temporary\r\n104 - Standard \r\n105 - Yearly turnover";
	}
}
