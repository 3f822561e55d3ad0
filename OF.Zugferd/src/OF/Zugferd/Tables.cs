/*
 * Collects the tables an invoice export is checked against: five tables taken by name from one
 * DataSet (TVorgang, TVorgangDetail, TVorgangZahlungsZiel, TVorgangZusaetze,
 * TVorgangLieferAdresse), a seller and a buyer person table, and an XRechnung switch. The static
 * Validations array holds one rule group per area, written as nested Test and IfThenElseTest calls
 * that each yield a pass flag and a message. Validate runs every group and joins the failure
 * texts, or the hint texts when nothing failed. SerializeOwnedData and DeserializeOwnedData carry
 * the same state as a flag word followed by the DataSet and the two person tables, in that fixed
 * order.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Text;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;
using SimmoTech.Utils.Serialization;

namespace OF.Zugferd
{
    /// <summary>
    /// Holds references to the tables rather than copies, so the rules read whatever rows those
    /// tables contain at the moment Validate is called.
    /// </summary>
    sealed class Tables : IOwnedDataSerializableAndRecreatable, ISerializationDataNesting
    {
        /// <summary>
        /// Leaves every table null and IsXRechnung false; DeserializeOwnedData fills the instance
        /// afterwards.
        /// </summary>
        public Tables() { }

        /// <summary>
        /// PersonEigen is the seller table and PersonFremd the buyer table, as the validation
        /// messages use them; both are passed in apart from DS and are serialized apart from it.
        /// </summary>
        public Tables(FastSerializableDataSet DS, DataTable PersonEigen, DataTable PersonFremd, bool IsXRechnung)
        {
            this.InitFromDataSet(DS);
            this.PersonEigen = PersonEigen;
            this.PersonFremd = PersonFremd;
            this.IsXRechnung = IsXRechnung;
        }

        /// <summary>
        /// Resolves the five tables by name; a name that DS lacks leaves that field null, and the
        /// VorgangTyp query below needs TVorgang to exist because it reads Vorgang.Rows. Both the
        /// constructor and deserialization call this, so VorgangTyp is rederived from the rows in
        /// either case.
        /// </summary>
        private void InitFromDataSet(DataSet DS)
        {
            this.Vorgang = DS.Tables["TVorgang"];
            this.VorgangDetail = DS.Tables["TVorgangDetail"];
            this.VorgangZahlungsZiel = DS.Tables["TVorgangZahlungsZiel"];
            this.VorgangZusaetze = DS.Tables["TVorgangZusaetze"];
            this.VorgangLieferadresse = DS.Tables["TVorgangLieferAdresse"];

            // Reads VorgangTyp from each row as a nullable integer, drops nulls and casts the
            // first remaining value to the enum; with no rows, or only null values, DefaultIfEmpty
            // supplies Sonstiges. Example: rows holding null and 3 give the enum member with value
            // 3.
            this.VorgangTyp = this.Vorgang.Rows.Cast<DataRow>()
                .Select(r => PreValidateDataExtensions.GetNullable<Int32>(r, "VorgangTyp"))
                .Select(typ => typ == null ? (TVorgangTyp_FixedChoice.ID?) null : (TVorgangTyp_FixedChoice.ID) typ)
                .Where(typ => typ != null).Select(typ => typ.Value).DefaultIfEmpty(TVorgangTyp_FixedChoice.ID.Sonstiges).First();
        }

        /// <summary>
        /// Set only by InitFromDataSet; the payment-term rule group skips its checks when this
        /// equals Gutschrift.
        /// </summary>
        public TVorgangTyp_FixedChoice.ID VorgangTyp { get; private set; }

        /// <summary>
        /// Six rule groups, each mapping the instance to a pass flag and a message: the TVorgang
        /// row (buyer name or company, country code, for XRechnung a buyer reference, payment type
        /// and its ZUGFeRD code, an IBAN in PersonEigen when that code is 58), the seller row
        /// (name, country, tax id, email, and for XRechnung a valid email and a phone with three or
        /// more digits), line items (unique positions, descriptions, prices, net values, VAT rates
        /// and categories, units), the payment term unless the type is Gutschrift, a stored buyer
        /// with valid email for XRechnung, and at most one delivery address.
        /// </summary>
        internal static readonly Func<Tables, Tuple<bool,string>>[] Validations = new Func<Tables, Tuple<bool,string>>[]
        {
           t => t.Vorgang.Test(v => v != null && v.Rows.Count == 1, "Es muss einen Vorgangsdatensatz geben!",
               v => v.Rows[0].Test(r => !String.IsNullOrWhiteSpace(r.Get<String>("NachName", true)) || !String.IsNullOrWhiteSpace(r.Get<String>("Firma", true)),
                   "Der Nachname oder die Firma des Rechnungsempfängers muss gesetzt sein!"),
               v => v.Rows[0].Test(r => !String.IsNullOrWhiteSpace(r.Get<String>("Land", true)), "Das Land der Käuferadresse muss gesetzt sein!", r => r.Test(r2 => Settings.Codes.allCountryCodes.Value.Any(cc => cc.Equals(r.Get<String>("Land", true))), "Das Land in der Käuferadresse muss als Ländercode mit zwei Großbuchstaben angegeben sein.")),
               tv => tv.IfThenElseTest(a => t.IsXRechnung, a => a.All(v =>
                   v.Rows[0].Test(r =>
                           !String.IsNullOrWhiteSpace(r.Get<String>("LeitwegNr", true)) || !String.IsNullOrWhiteSpace(r.Get<String>("BestellNummer", true)) || !String.IsNullOrWhiteSpace(r.Get<String>("NummerBeiPerson", true)),
                       "Mindestens eines der folgenden Felder muss gesetzt sein:\r\n" +
                       "      1. die Leitweg-ID des Kunden in den Kundendaten \r\n" +
                       "         (zwingend bei Behörden als Kunde), \r\n" +
                       "      2. die Bestell-Nummer in Rechnungsdaten \r\n" +
                       "      3. die eigene Nummer beim Kunden\r\n" +
                       "    Wählen Sie die Nummer, die von ihrem Kunden für eine saubere Zuordnung der Rechnung gewünscht wird.\r\n" +
                       "    ",
                       r => r.CheckNeedsHint(r2 => !String.IsNullOrWhiteSpace(r2.Get<String>("LeitwegNr", true)),
                           "Die LeitwegID des Kunden ist nicht gesetzt. Dies ist bei Rechnungen an Behörden (B2G) in Deutschland jedoch zwingend erforderlich (Feld BT-10 BuyerReference).\r\n\r\n" +
                           "    Die Rechnung wird daher für nicht Behörden-Kunden (B2B) erzeugt.\r\n" +
                           "    Eingetragen wird zur Referenz für den Kunden daher \r\n\r\n" +
                           "    " +
                           Bt10.Info(new[]
                           {
                               new Tuple<Bt10.Options, String>(Bt10.Options.Bestellnummer, r.Get<String>("BestellNummer", true)),
                               new Tuple<Bt10.Options, String>(Bt10.Options.NummerBeiPerson, r.Get<String>("NummerBeiPerson", true))
                           }) +
                           ".\r\n\r\n" +
                           "    Bitte prüfen Sie, ob dies für Ihren Fall korrekt ist."))),
                   a => new Tuple<bool,string>(true, null)),

               v => v.Rows[0].Test(r =>
                       r.Get<Int32>("VorgangZahlungsArt", out var zahlarttid) && zahlarttid > 1,
                   "Die Zahlungsweise muss angegeben sein.",
                   r => r.Test(r2 => !String.IsNullOrWhiteSpace(r.GetLookup("TVorgang_TVorgangZahlungsArt_FixedChoice").Get<String>("ZUGFeRD", true)), "Bitte konfigurieren Sie Ihre ZUGFeRD Zahlungsarten.",
                       r2 => r2.Test(r3 => r3.GetLookup("TVorgang_TVorgangZahlungsArt_FixedChoice").Get<String>("ZUGFeRD", true) != "58" || t.PersonEigen.Has("IBAN"),
                           "Wenn die Zahlungsart Überweisung ist, müssen in Ihren Stammdaten Kontoinformationen hinterlegt sein.")))
           ),

           t => t.PersonEigen.Test(v => v != null && v.Rows.Count == 1, "Es muss einen Verkäufer-Datensatz geben!",
               v => v.Rows[0].Test(r => !String.IsNullOrWhiteSpace(r.Get<String>("Nachname", true)) || !String.IsNullOrWhiteSpace(r.Get<String>("Firma", true)),
                   "Der Nachname oder Firma des Verkäufers muss gesetzt sein!"),
               v => v.Rows[0].Test(r => !String.IsNullOrWhiteSpace(r.Get<String>("Land", true)), "Das Land der Verkäuferadresse muss gesetzt sein!", r => r.Test(r2 => Settings.Codes.allCountryCodes.Value.Any(cc => cc.Equals(r.Get<String>("Land", true))), "Das Land in der Verkäuferadresse muss als Ländercode mit zwei Großbuchstaben angegeben sein.")),
               v => v.Rows[0].Test(r => !String.IsNullOrWhiteSpace(r.Get<String>("USTIdNr", true)), "Die Verkäufer-Steuernummer muss gesetzt sein. (UStdID beginnend mit Länderkürzel oder Steuernummer)"),
               v => v.Rows[0].Test(r => !String.IsNullOrWhiteSpace(r.Get<String>("Email", true)), "Die E-Mail Adresse des Verkäufers muss gesetzt sein!", r=> r.Test(r2 => GUIHelpers.IsEmailValid(r.Get<String>("Email", true)), "Die Verkäufer E-Mail muss eine gültige E-Mail Adresse sein!")),
               tv => tv.IfThenElseTest(a => t.IsXRechnung, a => a.Rows[0].All(p => p.Test(r => GUIHelpers.IsEmailValid(r.Get<String>("Email", true)), "Der Verkäufer benötigt für XRechnung ab Version 3.0.2. zwingend eine technische Kommunikationsadresse (PEPPOL)!"),
                   p => p.Test(r =>
                       r.Get<String>("Telefon1", true).Test(tel => !String.IsNullOrWhiteSpace(tel), tel => tel.Where(c => Char.IsDigit(c)).Count() >= 3) ||
                       r.Get<String>("Telefon2", true).Test(tel => !String.IsNullOrWhiteSpace(tel), tel => tel.Where(c => Char.IsDigit(c)).Count() >= 3) ||
                       r.Get<String>("Mobil", true).Test(tel => !String.IsNullOrWhiteSpace(tel), tel => tel.Where(c => Char.IsDigit(c)).Count() >= 3), "Der Verkäufer benötigt für XRechnung zwingend eine Kontakt-Telefonnummer [BR-DE-6], die mindestens drei Ziffern enthalten soll.")), a=> NoError(a))
           ),

           t => t.VorgangDetail.Test(vd => vd != null && vd.Rows.Count > 0, "Es muss mindestens eine Artikelzeile geben",
               vd => vd.SelectArtikelgrid().Test(rs => true, "Positionsnummern",
                   rs => rs.Test(rs2 => rs.All(r => !String.IsNullOrWhiteSpace(r.Get<String>("Position", true))), "Alle Rechnungspositionen inkl. Freitexten und Zwischensummen müssen eine Positionsnummer besitzen!"),
                   rs => rs.Test(rs2 => rs.GroupBy(r => r.Get<String>("Position", true)).Select(g => g.Count()).All(c => c == 1), "Positionsnummern von Rechnungspositionen inkl. Freitexten und Zwischensummen müssen eindeutig sein!")),

               vd => vd.SelectArtikelgrid().Test(rs => true, "Artikelbezeichnung",
                   rs => rs.Test(rs2 => rs.All(r => !String.IsNullOrWhiteSpace(r.Get<String>("Bezeichnung", true)) || String.Empty == r.Get<String>("Bezeichnung", true) && r.GetNullable<Int32>("Typ") == 4), 
                       "Alle Rechnungspositionen müssen eine Bezeichnung enthalten!")),

               vd => vd.SelectPositionen().Test(rs => true, "Wert-Positionen",
                   rs => rs.Test(rs2 => rs2.All(r => r.GetNullable<Decimal>("Preis") is { } p && (p >= Decimal.Zero || !r.IsArtikelGridDetailRow())), "Alle in Rechnung gestellten Positionen müssen einen positiven Preis enthalten"),
                   rs => rs.Test(rs2 => rs2.All(r => r.GetNullable<Decimal>("Netto") != null), "Alle in Rechnung gestellten Positionen müssen eine Positionsmenge und einen berechneten Netto-Zeilenwert enthalten."),
                   rs => rs.IfThenElseTest(rs2 => rs2.All(r => r.GetNullable<Double>("MWSt") is { } mwst && mwst > 0),
                       rs2 => rs2.Test(rs3 => true, "Alle Rechnungen besitzen einen MWSt größer null",
                           rs3 => rs3.Test(rs4 => rs4.All(r => !String.IsNullOrWhiteSpace(r.Get<String>("ZF_Steuerkategorie", true))), "In allen in Rechnung gestellten Positionen muss ZF_Steuerkategorie gesetzt sein"),
                           rs3 => t.Test(t2=> !t2.IsVorgangZusatz(TVorgangZusaetzeTyp_FixedChoice.ID.DruckNachParagraph13b), 
                               "Paragraph 13b Rechnungen dürfen nur 0% Steuersätze auf Zeilenebene enthalten. Diese müssen auch alle dem ZUGFeRD Umsatzsteuertyp 'AE' (Umkehr der Steuerschuld) zugeordnet sein.")), 

                       rs2 => rs2.Test(rs3 => rs3.All(r => r.GetNullable<Double>("MWSt") is { } mwst && mwst >= 0), "Posten mit negativer MWSt sind nicht erlaubt",
                       
                           rs3 => rs3.Test(rs4 => rs4.All(r => (r.GetNullable<Double>("MWSt") is { } mwst && mwst > 0) || 
                                                              (r.GetNullable<Double>("MWSt") is { } mwst2 && mwst2 == 0 && !string.IsNullOrEmpty(r.Get<String>("ZF_Steuerkategorie", true)))), "Posten dürfen keinen MWSt > 0% besitzen"),
                           rs3 => rs3.Test(rs4 => rs4.All(r => !string.IsNullOrEmpty(r.Get<String>("ZF_Steuerkategorie", true))), "In allen in Rechnung gestellten Positionen muss ZF_Steuerkategorie gesetzt sein"),
                           rs3 => rs3.Test(rs4 => rs4.Select(r => r.Get<String>("ZF_Steuerkategorie", true)).Where(sk => !"S".Equals(sk, StringComparison.OrdinalIgnoreCase)).AllEqual(), "Die ZF_Steuerkategorie für 0% muss in allen Positionen identisch sein."),
                           rs3 => rs3.Test(rs4 => !String.IsNullOrWhiteSpace(rs4.Select(r => r.Get<String>("ZF_Steuerkategorie", true)).Where(sk => !"S".Equals(sk, StringComparison.OrdinalIgnoreCase)).Select(kat => kat switch
                               {
                                   "E" => PreValidateDataExtensions._Convert<String>(SettingsManager.GetSetting(SettingsManager.GlobalSetting.ZUGFeRD_VATEX_E), out var exempt) ? exempt : null,
                                   "AE" => PreValidateDataExtensions._Convert<String>(SettingsManager.GetSetting(SettingsManager.GlobalSetting.ZUGFeRD_VATEX_AE), out var reverseCharge) ? reverseCharge : null,
                                   "K" => PreValidateDataExtensions._Convert<String>(SettingsManager.GetSetting(SettingsManager.GlobalSetting.ZUGFeRD_VATEX_K), out var intraCommunity) ? intraCommunity : null,
                                   "G" => PreValidateDataExtensions._Convert<String>(SettingsManager.GetSetting(SettingsManager.GlobalSetting.ZUGFeRD_VATEX_G), out var outsideEU) ? outsideEU : null,
                                   "O" => PreValidateDataExtensions._Convert<String>(SettingsManager.GetSetting(SettingsManager.GlobalSetting.ZUGFeRD_VATEX_O), out var notSubject) ? notSubject : null,
                                   "S" => "<benötigt keine Begründung>",
                                   "Z" => "<benötigt keine Begründung>",
                                   _ => null
                               }).DefaultIfEmpty("<keine 0% Steuersätze - keine Konfig nötig>").First()),
                               "In den ZUGFeRD-Einstellungen müssen die Begründungen für die benutzen 0% MWSt Kategorien hinterlegt werden!"),
                           rs3 => rs3.SwitchTest(rs4 => rs4.Select(r => r.Get<String>("ZF_Steuerkategorie", true)).FirstOrDefault(),
                               (rs4, kat) =>
                               {
                                   // Ignores its row argument and checks whether the first
                                   // TVorgang row has a non-blank USTIdNr; an empty table gives
                                   // null from FirstOrDefault and so false. It is typed as a row
                                   // predicate so it can be handed to Test on each line below.
                                   var hasBuyerVATId =
                                       new Func<DataRow, bool>(dummy =>
                                           !String.IsNullOrWhiteSpace(
                                               t.Vorgang.AsEnumerable()
                                                   .Select(v => v.Get<String>("USTIdNr", true)).FirstOrDefault()));
                                   // Same check against the first row of PersonEigen, so every
                                   // line gets the same answer about the seller's VAT id.
                                   var hasSellerVATId =
                                       new Func<DataRow, bool>(dummy =>
                                           !String.IsNullOrWhiteSpace(
                                               t.PersonEigen.AsEnumerable()
                                                   .Select(v => v.Get<String>("USTIdNr", true)).FirstOrDefault()));
                                   
                                   // kat is the ZF_Steuerkategorie of the first selected line, or
                                   // null when there is none, so that one value decides which VAT
                                   // id rules run for the whole invoice.
                                   switch (kat)
                                   {
                                       // Category K needs both the buyer's and the seller's VAT
                                       // id. A result is built per line, but FirstOrDefault keeps
                                       // only the first one; since both predicates ignore the row,
                                       // each line would give the same result anyway. The outer
                                       // Test has a constant true predicate and only carries the
                                       // two nested checks.
                                       case "K":
                                           return rs4.Select(r =>
                                                   r.Test(
                                                       dummy => true,
                                                       "dummy -> provide multiple Tests below",
                                                       // VatId Käufer Test
                                                       r2 => r2.Test(hasBuyerVATId, "UStId des Käufers muss gesetzt sein bei innergemeinschaftlicher Lieferung."),
                                                       // VatId Verkäufer Test
                                                       r2 => r2.Test(hasSellerVATId, "UStId des Verkäufers muss gesetzt sein bei innergemeinschaftlicher Lieferung.")
                                                   )
                                               ).FirstOrDefault();
                                           
                                       // Category AE repeats the buyer and seller VAT id checks of
                                       // K, each with its own message.
                                       case "AE":
                                           return rs4.Select(r =>
                                                       r.Test(
                                                           dummy => true,
                                                           "dummy -> provide multiple Tests below",
                                                           //VatId Käufer Test
                                                           r2 => r2.Test(hasBuyerVATId, "UStId des Käufers muss gesetzt sein bei Umkehr der Steuerschuldnerschaft."),
                                                           
                                                           //VatId Verkäufer Test
                                                           r2 => r2.Test(hasSellerVATId, "UStId des Verkäufers muss gesetzt sein bei Umkehr der Steuerschuldnerschaft.")
                                                           )
                                               )
                                               .FirstOrDefault();

                                       // Category E checks only the seller's VAT id; the buyer's
                                       // is not looked at.
                                       case "E":
                                           return rs4.Select(r =>
                                                       r.Test(
                                                           dummy => true,
                                                           "dummy -> provide multiple Tests below",
                                                           //VatId Verkäufer Test
                                                           r2 => r2.Test(hasSellerVATId, "UStId des Verkäufers muss gesetzt sein bei Umsatzsteuerbefreiung.")
                                                       )
                                               )
                                               .FirstOrDefault();

                                       // Any other category, including S, Z, G, O and a null kat,
                                       // passes here with no message.
                                       default:
                                           return new Tuple<bool, String>(true, null);
                                   }
                               }
                           ),
                           rs3 => rs3.IfThenElseTest(r4 => t.IsVorgangZusatz(TVorgangZusaetzeTyp_FixedChoice.ID.DruckNachParagraph13b),
                               r4 => r4.Test(r5 => r5.All(r => string.Equals(r.Get<String>("ZF_Steuerkategorie", true), "AE")), "Wenn Druck nach 13b gewählt wurde, dann müssen alle MWSt Sätze mit der ZUGFeRD Kategorie 'AE' (Umkehr der Steuerschuld) gekennzeichnet sein."),
                               rs4 => rs4.Test(r5 => r5.All(r => !string.Equals(r.Get<String>("ZF_Steuerkategorie", true), "AE")), "Druck nach 13b muss gewählt werden, wenn MWSt Sätze mit der ZUGFeRD Kategorie 'AE' (Umkehr der Steuerschuld) gekennzeichnet sind.")))
                   ), 


                   rs => rs.Test(rs2 => rs2.All(r => !string.IsNullOrWhiteSpace(r.Get<String>("ZF_Einheit", true))), "In allen in Rechnung gestellten Positionen muss ZF_Einheit gesetzt sein")
               )
           ),

           t => t.IfThenElseTest(p => t.VorgangTyp != TVorgangTyp_FixedChoice.ID.Gutschrift,
               p => p.VorgangZahlungsZiel.Test(v => v != null && v.Rows.Count == 1, "Es muss ein Zahlungsziel geben!",
                   v => v.Rows[0].Test(r => r.GetNullable<DateTime>("Datum").HasValue, "Das Datum des Zahlungsziels muss gesetzt sein!"),
                   v => v.Rows[0].Test(r => r.GetNullable<DateTime>("Datum").HasValue && t.Vorgang.Rows.Count == 1 &&
                                            t.Vorgang.Rows[0].GetNullable<DateTime>("Datum").HasValue &&
                                            t.Vorgang.Rows[0].GetNullable<DateTime>("Datum").Value <= r.GetNullable<DateTime>("Datum").Value,
                       "Das Datum des Zahlungsziels muss nach oder gleich dem Rechnungsdatum sein!"),
                   v => v.Rows[0].Test(r => !String.IsNullOrEmpty(r.Get<String>("Beschreibung", true)), "Die Beschreibung des Zahlungsziels muss gesetzt sein!")),
               p => NoError(p)
           ),

           t => t.IfThenElseTest(a => t.IsXRechnung,
               a => a.PersonFremd.Test(p => p != null && p.Rows.Count == 1, "Für XRechnung muss der Rechnungsempfänger ein im System gespeicherter Kunde sein.",
                   p => p.Rows[0].Test(r => GUIHelpers.IsEmailValid(r.Get<String>("Email", true)), "Für XRechnung muss der Käufer über eine gültige Email verfügen")),
               a => NoError(a)),

           t => t.VorgangLieferadresse.Test(v => v != null && (v.Rows.Count == 0 || v.Rows.Count == 1), "Es darf maximal eine Lieferadresse geben!",
               v => v.AsEnumerable().Where(r => r.HasVersion(DataRowVersion.Current)).Any(rs => rs.Test(rows=> rows.Count() == 0, "Es darf keine Datenzeile für Lieferadressen geben."),
                   lr => lr.First().IsEmpty("Die Lieferadresse muss vollständig leer sein.", null),
                   flr => flr.First().All(r => r.Test(row => !String.IsNullOrWhiteSpace(row.Get<String>("Land", true)),
                           "Wenn beim Kunden eine Lieferadresse existiert, muss das Land der Lieferadresse gesetzt sein!", row => row.Test(r2 => Settings.Codes.allCountryCodes.Value.Any(cc => cc.Equals(r.Get<String>("Land", true))),
                               "Wenn beim Kunden eine Lieferadresse existiert, muss das Land in der Lieferadresse als Ländercode mit zwei Großbuchstaben angegeben sein.")),
                       r => r.Test(row => !String.IsNullOrWhiteSpace(row.Get<String>("Ort", true)) || !t.IsXRechnung,
                           "Wenn beim Kunden eine Lieferadresse existiert, muss der Ort der Lieferadresse gesetzt sein!"),
                       r => r.Test(row => !String.IsNullOrWhiteSpace(row.Get<String>("Strasse", true)) || !t.IsXRechnung,
                           "Wenn beim Kunden eine Lieferadresse existiert, muss die Straße der Lieferadresse gesetzt sein!"),
                       r => r.Test(row => !String.IsNullOrWhiteSpace(row.Get<String>("PLZ", true)) || (!t.IsXRechnung && String.IsNullOrEmpty(row.Get<String>("PLZ", true))),
                           "Wenn beim Kunden eine Lieferadresse existiert, muss die Postleitzahl der Lieferadresse gesetzt sein!")
                   ))
           )
        };

        /// <summary>
        /// Runs the shared Validations array against this instance; the static overload decides how
        /// the results combine.
        /// </summary>
        internal bool Validate(out string message, out string hint) => Validate(this, Validations, out message, out hint);

        /// <summary>
        /// Generic, so any rule array over any type can be run; each function's Item1 is its pass
        /// flag and Item2 its text.
        /// </summary>
        internal static bool Validate<type>(type t, Func<type, Tuple<Boolean, String>>[] validations, out string message, out string hint)
        {
            var count = 0;
            message = null;
            hint = null;

            // Starts as passed; a single failing rule turns it false for the rest of the loop.
            var ok = true;

            // The first builder gathers failure texts, the second gathers texts that came with
            // passing results.
            StringBuilder sessage = new StringBuilder();
            StringBuilder hessage = new StringBuilder();
            // Every rule runs even after a failure, so the message lists all failing groups, one
            // line each. Example: if the second and fourth groups fail, message has two lines and
            // hint stays null.
            foreach (var func in validations)
            {
                var res = func(t);
                if (!res.Item1)
                {
                    count++;
                    sessage.AppendLine(res.Item2);
                    ok = false;
                }
                else
                {
                    // A passing result may still carry text; only non-blank texts are kept as
                    // hints.
                    if (!string.IsNullOrWhiteSpace(res.Item2))
                    {
                        hessage.AppendLine(res.Item2);
                    }
                }
            }

            // Exactly one output is filled: on failure any hints are discarded and hint stays
            // null; on success message stays null and hint is an empty string when no rule gave
            // text.
            if (!ok)
            {
                message = sessage.ToString();
            }
            else
            {
                hint = hessage.ToString();
            }

            return ok;
        }

        /// <summary>
        /// Set by InitFromDataSet from a single DataSet; serialization writes that DataSet as a
        /// whole through Vorgang.DataSet.
        /// </summary>
        public DataTable Vorgang;
        public DataTable VorgangDetail;
        public DataTable VorgangZahlungsZiel;
        /// <summary>
        /// Set by the constructor or by deserialization; they are not part of the DataSet, so each
        /// has its own serialization block and flag bit.
        /// </summary>
        public DataTable PersonEigen;
        public DataTable PersonFremd;
        public DataTable VorgangZusaetze;
        public DataTable VorgangLieferadresse;


        /// <summary>
        /// Single-bit masks for BitVector32; the first three say which data blocks follow the flag
        /// word, the fourth stores IsXRechnung itself.
        /// </summary>
        const Int32 HasDataSet = 0b00001;
        const Int32 HasPersonEigen = 0b00010;
        const Int32 HasPersonFremd = 0b00100;
        const Int32 cIsXRechnung = 0b001000;

        /// <summary>
        /// Turns on the XRechnung-only rules: buyer reference, seller email and phone, a stored
        /// buyer with a valid email, and delivery address city, street and postal code.
        /// </summary>
        public bool IsXRechnung { get; private set; }

        /// <summary>
        /// Returns a pass with no message; used as the else branch where a rule only applies under
        /// some condition.
        /// </summary>
        public static Tuple<bool, string> NoError<type>(type dummy) => new Tuple<bool, string>(true, null);

        /// <summary>
        /// Builds the flag word that SerializeOwnedData writes first and DeserializeOwnedData reads
        /// first.
        /// </summary>
        BitVector32 GetSerializationFlags()
        {
            BitVector32 flags = new BitVector32();
            // The whole DataSet behind Vorgang is written, so this bit needs both Vorgang and its
            // DataSet; a Vorgang table that belongs to no DataSet is not serialized.
            flags[Tables.HasDataSet] = this.Vorgang != null && this.Vorgang.DataSet != null;
            flags[Tables.HasPersonEigen] = this.PersonEigen != null;
            flags[Tables.HasPersonFremd] = this.PersonFremd != null;
            flags[cIsXRechnung] = this.IsXRechnung;
            return flags;
        }

        /// <summary>
        /// Writes the flag word, then the DataSet, PersonEigen and PersonFremd, each only when its
        /// bit is set; DeserializeOwnedData reads them in the same order, so the two methods must
        /// change together.
        /// </summary>
        public void SerializeOwnedData(SerializationWriter writer, Object context)
        {
            BitVector32 flags = GetSerializationFlags();
            writer.WriteOptimized(flags);

            // This block carries all five DataSet tables, including VorgangZusaetze and
            // VorgangLieferadresse, which have no bit of their own.
            if(flags[Tables.HasDataSet])
                AdoNetHelper.SerializeDataSet(this.Vorgang.DataSet, writer);
            if(flags[Tables.HasPersonEigen])
                AdoNetHelper.SerializeDataTable(this.PersonEigen, writer);
            if(flags[Tables.HasPersonFremd])
                AdoNetHelper.SerializeDataTable(this.PersonFremd, writer);
        }

        /// <summary>
        /// Reads the flags and blocks in the order SerializeOwnedData wrote them; a cleared bit
        /// leaves the matching field as it was, which is null on an instance from the parameterless
        /// constructor.
        /// </summary>
        public void DeserializeOwnedData(SerializationReader reader, Object context)
        {
            BitVector32 flags = reader.ReadOptimizedBitVector32();
            // IsXRechnung is held in the flag word itself, so it is restored without reading any
            // data block.
            IsXRechnung = flags[cIsXRechnung];
            if (flags[Tables.HasDataSet])
            {
                // Fills a new FastSerializableDataSet, then InitFromDataSet picks the five tables
                // by name and recomputes VorgangTyp, which is not stored in the stream.
                DataSet DS = AdoNetHelper.DeserializeDataSet(new FastSerializableDataSet(), reader);
                this.InitFromDataSet(DS);
            }
            if (flags[Tables.HasPersonEigen])
                this.PersonEigen = AdoNetHelper.DeserializeDataTable(reader);
            if (flags[Tables.HasPersonFremd])
                this.PersonFremd = AdoNetHelper.DeserializeDataTable(reader);
        }

        /// <summary>
        /// Yields no accessors; the state travels through SerializeOwnedData and
        /// DeserializeOwnedData instead.
        /// </summary>
        public IEnumerable<Memento.Accessor> GetInternalData()
        {
            yield break;
        }

        /// <summary>
        /// Yields no nested data either; the tables are written inline by SerializeOwnedData.
        /// </summary>
        public IEnumerable<NestedDataGetter> GetNestedData()
        {
            yield break;
        }
    }
}
