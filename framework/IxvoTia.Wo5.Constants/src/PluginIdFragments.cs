namespace IxvoTia.Wo5.Constants
{
    // Plugin-ID-Namen für Menu und Form, Unterscheiden zum Verwalterr-Kommunikationslink, der Landing
    public static class ConfigIdFragment_DBAdmin
    {
        public const string CheckStructure = "CheckStructure";
    }

    public static class ConfigIdFragment_Korrespondenz
    {
        /// <summary>
        /// Values may contain spaces and umlauts. They are id fragments, so changing the text
        /// changes the id, not just a label.
        /// </summary>
        public const string AlleKorrespondenzen = "Alle Korrespondenzen";   // Name der Korrespondenz-Masterpage
        public const string Brief = "Brief";
        public const string Kurzbrief = "Kurzbrief";
        public const string Fax = "Fax";
        public const string EMail = "EMail";
        public const string Standardbrief = "Standardbrief"; // Brief ohne Anhänge später relevant
        /// <summary>
        /// The value uses a capital B, so a case-sensitive comparison tells it apart from
        /// "Serienbrief".
        /// </summary>
        public const string Serienbrief = "SerienBrief"; // Brief mit Serienbriefvariablen
    }

    public static class ConfigIdFragment_Vorgang
    {
        public const string AlleVorgaenge = "Alle Vorgänge";
        public const string Angebot = "Angebot";
        public const string Kostenschätzung = "Kostenschätzung";
        public const string Auftragsbestätigung = "Auftragsbestätigung";
        public const string Lieferschein = "Lieferschein";
        public const string Rechnung = "Rechnung";
        public const string Rechnung_ABO = "ABO Rechnung";
        public const string Bestellung = "Bestellung";
        /// <summary>
        /// Names and values differ here: Gutschrift holds "Korrekturrechnung", while the
        /// Korrekturrechnung constants below hold "Gutschrift..." values. Renaming a constant keeps
        /// its id; changing a value changes it.
        /// </summary>
        public const string Gutschrift = "Korrekturrechnung";
        /// <summary>
        /// In fast jeder Webanwendung eingebaut deren Ziel die Kommunikation zum Besucher/Kunde ist wird diese View vorgehalten.
        /// Wird ein Objekt editiert werden zwangsläufig immer auch dessen Bewegungsdaten mit Historie betroffen sein und spiegeln 
        /// sich an diese Stelle wieder.
        /// Bsp.  - Bei einem Kunden rechnen wir sein Erscheinen sowie Anruf, kommen dann auch sein gefordertes Angebot und seine zurückkommende
        ///         Auftragsbestätigung. Die restlichen Funktionen werden uns hier ausgeblendet.
        /// </summary>
        public const string History = "Historie";
        public const string MahnungEinerRechnung = "PageDetailMahnungsablauf";
        #region Brutto/Netto-Scheme - Fixed
        /// <summary>
        /// These are what PCHelpers.GetConfigIdFragment_VorgangTyp returns for its numeric ids, so
        /// every Brutto and Netto value must stay distinct.
        /// </summary>
        public const string AngebotBrutto = "AngebotBrutto";
        public const string KostenschaetzungBrutto = "KostenschaetzungBrutto";
        public const string AuftragsbestätigungBrutto = "AuftragsbestätigungBrutto";
        public const string RechnungBrutto = "RechnungBrutto";
        public const string RechnungBrutto_ABO = "RechnungBrutto_ABO";
        public const string BestellungBrutto = "BestellungBrutto";
        public const string KorrekturrechnungBrutto = "GutschriftBrutto"; // Neu nach ZUGFeRD-CIO gref. GutschriftBrutto;
        public const string SchlussrechnungBrutto = "SchlussrechnungBrutto";
        #endregion
        #region Netto-Scheme - Fixed
        public const string AngebotNetto = "AngebotNetto";
        public const string KostenschaetzungNetto = "KostenschaetzungNetto";
        public const string AuftragsbestätigungNetto = "AuftragsbestätigungNetto";
        public const string RechnungNetto = "RechnungNetto";
        public const string RechnungNetto_ABO = "RechnungNetto_ABO";
        public const string BestellungNetto = "BestellungNetto";
        public const string KorrekturrechnungNetto = "GutschriftNetto"; // Neu nach ZUGFeRD-CIO gref. KorrekturrechnungNetto;
        public const string SchlussrechnungNetto = "SchlussrechnungNetto";
        #endregion

        #region Erisierende Scheme
        /// <summary>
        /// Returned by PCHelpers.GetConfigIdFragment_VorgangEingangTyp for ids 1 and 3.
        /// </summary>
        public const string Standard = "Standard";
        public const string ERechnung = "ERechnung";
        public const string DatevExport = "Datev Export";
        #endregion
    }
}
