/*
 * Holds a fixed set of public string constants and nothing else: no state, no methods. Because
 * they are const, their values are compiled into every calling assembly, so changing a value
 * requires rebuilding those callers.
 */
namespace IxvoTia.Wo5.Personen;

public static class ConfigIdFragment
{
    public const string Kunde = "Kunde";
    public const string Lieferant = "Lieferant";
    public const string Vertreter = "Vertreter";
    public const string EigeneDaten = "EigeneDaten";
    /// <summary>
    /// The value here is "AktuelleEigeneDaten", not the member name, and the two constants below
    /// extend this same value with an underscore suffix.
    /// </summary>
    public const string EigeneDatenDirekt = "AktuelleEigeneDaten";
    public const string EigeneDatenDirekt_Konten = "AktuelleEigeneDaten_Konten";
    public const string EigeneDatenDirekt_EMail = "AktuelleEigeneDaten_EMail";
    public const string Bemerkungen = "Bemerkungen";
    /// <summary>
    /// The member names put an underscore before "Aus", but the string values drop it, so callers
    /// must use the value.
    /// </summary>
    public const string ArtikelbezugEinesKunden_AusArtikel = "ArtikelbezugEinesKundenAusArtikel";
    public const string ArtikelEinesLieferanten_AusArtikel = "ArtikelEinesLieferantenAusArtikel";
    public const string ArtikelEinesVertreters_AusArtikel = "ArtikelEinesVertretersAusArtikel";
    public const string AutosEinesKunden = "AutosEinesKunden";
    public const string ArtikelbezugEinesKunden_AusMahnung = "ArtikelbezugEinesKundenAusMahnung";
    public const string ArtikelEinesLieferanten_AusMahnung = "ArtikelEinesLieferantenAusMahnung";
    public const string ArtikelEinesVertreters_AusMahnung = "ArtikelEinesVertretersAusMahnung";
    public const string EigeneKonten = "EigeneKonten";
    public const string FremdeKonten = "FremdeKonten";
}
