/*
 * Holds description texts for several code lists, such as document types, subject codes, payment
 * means, tax categories and allowance or charge reasons, in a mix of German and English. Only the
 * document code list is split into an array. The other lists stay as single multi-line strings
 * with one "code separator text" entry per line.
 */
using System;

namespace IxvoTia.ZUGFeRD.V2p1p1 {
    internal static class EnumDescriptions {
        /// <summary>
        /// The split yields alternating entries: even indexes hold codes and odd indexes hold their
        /// descriptions, so index 0 is "80" and index 1 describes it. The split only separates
        /// entries when the source file's line breaks match Environment.NewLine on the running
        /// platform.
        /// </summary>
        static string[] descDocumentCodeType = @"80
Debit note related to goods or services
81
Credit note related to goods or services
82
Metered services invoice
83
Credit note related to financial adjustments
84
Debit note related to financial adjustments
130
Rechnungsdatenblatt
202
Verkürzte Baurechnung
203
Vorläufige Baurechnung
204
Baurechnung
211
Zwischen-(abschlags-)rechnung
261
Self billed credit note
262
Consolidated credit note - goods and services
295
Price variation invoice
296
Credit note for price variation
308
Delcredere credit note
325
Proformarechnung
326
Teilrechnung
380
Handelsrechnung
381
Gutschriftanzeige
383
Belastungsanzeige
384
Rechnungskorrektur
385
Konsolidierte Rechnung
386
Vorauszahlungsrechnung
387
Mietrechnung
388
Steuerrechnung
389
Gutschrift (Selbst ausgestellte Rechnung)
390
Delkredere-Rechnung
393
Inkasso-Rechnung
394
Leasing-Rechnung
395
Konsignationsrechnung
396
Inkasso-Gutschrift
420
Optical Character Reading(OCR) payment credit note
456
Belastungsanzeige
457
Storno einer Belastung
458
Storno einer Gutschrift
527
Self billed debit note
575
Rechnung des Versicherers
623
Speditionsrechnung
633
Hafenkostenrechnung
751
Invoice information for accounting purposes
780
Frachtrechnung
935
Zollrechnung".Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

        /// <summary>
        /// Subject codes are separated from their texts by " : ".
        /// </summary>
        static string descSubjectCode = @"AAI : Allgemeine Informationen
SUR : Anmerkungen des Verkäufers
REG : Regulatorische Informationen
ABL : Rechtliche Informationen
TXD : Informationen zur Steuer
CUS : Zollinformationen";

        /// <summary>
        /// Separators vary: entry 57 has no space before the colon, and some lines end with
        /// trailing spaces.
        /// </summary>
        static string desPaymentMeansCode = @"10 : Bargeld
20 : Scheck
30 : Überweisung
42 : Payment to bank account
48 : Kartenzahlung
49 : Lastschrift
57: Dauerauftrag
58 : SEPA Credit Transfer
59 : SEPA Direct Debit 
97 : Report ";

        /// <summary>
        /// Tax category lines use "=" as the separator, and the spacing after it varies.
        /// </summary>
        static string desTax = @"S = Umsatzsteuer fällt mit Normalsatz an
Z = nach dem Nullsatz zu versteuernde Waren
E =  Steuerbefreit
AE = Umkehrung der Steuerschuldnerschaft
K = Kein Ausweis der Umsatzsteuer bei innergemeinschaftlichen Lieferungen
G = Steuer nicht erhoben aufgrund von Export außerhalb der EU
O = Außerhalb des Steueranwendungsbereichs
L = IGIC (Kanarische Inseln) 
M = IPSI (Ceuta/Melilla)";

        /// <summary>
        /// Reason codes use " - " as the separator, and the code has two or three digits.
        /// </summary>
        static string desAllowanceChargeReasons = @"41 - Bonus for works ahead of schedule
42 - Other bonus
60 - Manufacturer’s consumer discount
62 - Due to military status
63 - Due to work accident
64 - Special agreement
65 - Production error discount
66 - New outlet discount
67 - Sample discount
68 - End-of-range discount
70 - Incoterm discount
71 - Point of sales threshold allowance
88 - Material surcharge/deduction
95 - Discount
100 - Special rebate
102 - Fixed long term
103 - Temporary
104 - Standard 
105 - Yearly turnover";
    }
}
