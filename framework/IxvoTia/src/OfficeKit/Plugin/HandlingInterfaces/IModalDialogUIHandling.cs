namespace IxvoTia.OfficeKit.Plugin.HandlingInterfaces
{
    /// <summary>
    /// Eine Oberfläche, die modal geöffnet wird; OpenModal kehrt erst nach dem Schließen zurück.
    /// </summary>
    public interface IModalDialogUIHandling
    {
        KitDialogResult OpenModal();
    }
}
