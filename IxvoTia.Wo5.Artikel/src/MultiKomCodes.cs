namespace IxvoTia.Wo5.Artikel
{
    /// <summary>
    /// Die Befehle, die andere Plugins über InvokeService an ein Fenster senden (z.B. OKMaskSearch:
    /// "SaveAndExit" speichert die Eingabe und schließt das Fenster).
    /// </summary>
    internal static class MultiKomCodes
    {
        public const string SaveAndExit = "SaveAndExit";
    }
}
