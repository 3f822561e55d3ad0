namespace IxvoTia.OfficeKit.Plugin
{
    /// <summary>
    /// Wert einer Ja/Nein/Nachfragen-Einstellung (z.B. GlobalSetting.FZUGFeRDPDF_Hybrid).
    /// </summary>
    public enum YesOrNoAsk
    {
        /// <summary>Noch nicht festgelegt.</summary>
        None = 0,
        /// <summary>Ja, wenn es geht, sonst nachfragen.</summary>
        YesNoFallbackAsk = 1,
    }
}
