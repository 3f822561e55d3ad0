/*
 * Turns integer fixed-choice IDs for document types into the config-ID fragment strings defined in
 * ConfigIdFragment_Vorgang and ConfigIdFragment_Korrespondenz. Each method is a switch over the
 * known IDs. Any other ID, including 0, throws a plain System.Exception, so a caller that wants to
 * handle an unknown type has to catch Exception itself.
 */
using System;

namespace IxvoTia.Wo5.Constants
{
    /// <summary>
    /// Enthält Literale zur Bestimmung von Anwendungszielen etc.
    /// </summary>
    public static class PCHelpers
    {
        /// <summary>
        /// Only IDs 1 (Standard) and 3 (ERechnung) are mapped; for example, 2 throws.
        /// </summary>
        public static string GetConfigIdFragment_VorgangEingangTyp(int VorgangEingangTyp_FixedChoiceID)
        {
            switch (VorgangEingangTyp_FixedChoiceID)
            {
                case 1: return ConfigIdFragment_Vorgang.Standard;
                case 3: return ConfigIdFragment_Vorgang.ERechnung;
                default: throw new Exception("There was no valid Vorgang-Eingang-Typ for the selected Data.");
            }
        }

        public static string GetConfigIdFragment_VorgangTyp(int VorgangTyp_FixedChoiceID)
        {
            // Net and gross variants come in pairs where the gross ID is the net ID plus 2, e.g.
            // 11 gives RechnungNetto and 13 gives RechnungBrutto; 1 (Lieferschein) has no pair.
            switch (VorgangTyp_FixedChoiceID)
            {
                case 3: return ConfigIdFragment_Vorgang.AngebotNetto;
                case 5: return ConfigIdFragment_Vorgang.AngebotBrutto;
                case 23: return ConfigIdFragment_Vorgang.KostenschaetzungNetto;
                case 25: return ConfigIdFragment_Vorgang.KostenschaetzungBrutto;
                case 7: return ConfigIdFragment_Vorgang.AuftragsbestätigungNetto;
                case 9: return ConfigIdFragment_Vorgang.AuftragsbestätigungBrutto;
                case 1: return ConfigIdFragment_Vorgang.Lieferschein;
                case 11: return ConfigIdFragment_Vorgang.RechnungNetto;
                case 13: return ConfigIdFragment_Vorgang.RechnungBrutto;
                // IDs 15 and 17 return the Korrekturrechnung constants, whose string values are
                // GutschriftNetto and GutschriftBrutto.
                case 15: return ConfigIdFragment_Vorgang.KorrekturrechnungNetto;
                case 17: return ConfigIdFragment_Vorgang.KorrekturrechnungBrutto;
                case 19: return ConfigIdFragment_Vorgang.BestellungNetto;
                case 21: return ConfigIdFragment_Vorgang.BestellungBrutto;
                case 27: return ConfigIdFragment_Vorgang.SchlussrechnungNetto;
                case 29: return ConfigIdFragment_Vorgang.SchlussrechnungBrutto;
                case 33: return ConfigIdFragment_Vorgang.RechnungBrutto_ABO;  // neu
                case 31: return ConfigIdFragment_Vorgang.RechnungNetto_ABO;  // neu
                default: throw new Exception("There was no valid Vorgang-Typ for the selected Data.");
            }
        }

        public static string GetConfigIdFragment_KorrespondenzTyp(int KorrespondenzTyp_FixedChoiceID)
        {
            // Brief, Kurzbrief, Fax, Email
            switch (KorrespondenzTyp_FixedChoiceID)
            {
                // The cases are listed out of numeric order: 1 Brief, 3 Fax, 5 Kurzbrief, 7 EMail.
                case 1: return ConfigIdFragment_Korrespondenz.Brief;
                case 5: return ConfigIdFragment_Korrespondenz.Kurzbrief;
                case 3: return ConfigIdFragment_Korrespondenz.Fax;
                case 7: return ConfigIdFragment_Korrespondenz.EMail;
                default: throw new Exception("There was no valid Korrespondenz-Typ for the selected Data.");
            }
        }
    }
}
