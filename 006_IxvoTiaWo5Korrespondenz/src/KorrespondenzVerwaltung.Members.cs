using IxvoTia.OfficeKit.GUIBase.BaseForms;

namespace IxvoTia.Wo5.Korrespondenz
{
    public sealed partial class KorrespondenzVerwaltung
    {
        /// <summary>
        /// Das Menü des Schalters "Neu" für die gewählte Seite: ein neuer Schriftverkehr mit Voreinstellungen oder als
        /// Kopie des markierten (der Tag trägt die Aufrufart für CmdNewEditRemote_FromGrid).
        /// </summary>
        private void CreateContextMenuItems(string PageName)
        {
            OkButtonNewSplit.KitContextMenuItems.Items.Clear();
            OkButtonNewSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateMenuHeading(PageName + " neu"));
            OkButtonNewSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("mit Voreinstellungen", Wo5MainWindow.CallType.NewWithSettings, CmdNewEditRemote_FromGrid));
            OkButtonNewSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("als Kopie des markierten Datensatzes", Wo5MainWindow.CallType.NewAsCopy, CmdNewEditRemote_FromGrid));
        }
    }
}
