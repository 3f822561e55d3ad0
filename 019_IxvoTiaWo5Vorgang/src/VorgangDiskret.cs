using IxvoTia.OfficeKit.GUIBase.BaseForms;

namespace IxvoTia.Wo5.Vorgang
{
    /// <summary>
    /// Die Maske eines Vorgangs (Plug-in "KIT.VorgangDiskret", Angebot/Auftrag/Lieferschein/Rechnung).
    /// Ihr Code steht nicht im Baum; hier steht nur der Typ, den der Stapeldruck der VorgangVerwaltung
    /// (PrintDistincs_ParallelExecutionState.PrintItems) und die gespeicherte E-Rechnung (PersitedZUGFeRD)
    /// nennen (README).
    /// </summary>
    public sealed partial class VorgangDiskret : Wo5MaskOnlyInputWindow
    {
    }
}
