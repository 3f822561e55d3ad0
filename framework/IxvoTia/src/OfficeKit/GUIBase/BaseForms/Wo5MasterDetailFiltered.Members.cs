using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;
using static IxvoTia.Wo5.GUITools.DataTableInBindingSourceTools;

namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
    /// <summary>
    /// Zurückschreiben der DataSets und Anlegen/Bearbeiten aus einem Grid.
    /// </summary>
    public partial class Wo5MasterDetailFiltered
    {
        // Namen der Detailseiten, die die Listenfenster der Artikel vergeben (Seite PageDetail<Name>).
        public const string PageName_DetailDetails = "PageDetailDetails";
        public const string PageName_DetailAuswahlArtikel = "PageDetailAuswahlArtikel";
        public const string PageName_DetailFreitext = "PageDetailFreitext";
        public const string PageName_DetailEnthaltenIn = "PageDetailEnthaltenIn";
        public const string PageName_DetailAuswertung = "PageDetailAuswertung";
        public const string PageName_DetailFahrzeuge = "PageDetailFahrzeuge";
        public const string PageName_DetailFahrzeugeInVorgaengenEnthalten = "PageDetailFahrzeugeInVorgaengenEnthalten";
        public const string PageName_DetailFahrzeugePersonenZugeordnet = "PageDetailFahrzeugePersonenZugeordnet";

        /// <summary>
        /// Schreibt die Änderungen des DataSets über seinen Lade-Helfer zurück: über den
        /// Refresh-Dienst mit der verlangten Refresh-Art, sonst über den Datenbank-Manager. Während
        /// des Schreibens gilt das DataSet als "in eigener Aktualisierung" (IsInsideDbUpdate), so
        /// dass die eigenen Änderungen nicht als fremde Refreshs ankommen. Ohne Änderungen: true.
        /// </summary>
        protected virtual bool UpdateDataSetWithLoader(string DataSetKey, FastSerializableDataSet dataSet, RefreshType RefreshType)
        {
            if (dataSet == null || !dataSet.HasChanges())
                return true;

            object LoaderHelper;
            DataSetKey2LoaderHelpers.TryGetValue(DataSetKey, out LoaderHelper);

            lock (InsideDbUpdateLock)
            {
                string Previous = InsideDbUpdate;
                InsideDbUpdate = DataSetKey;
                try
                {
                    if (LoaderHelper is IRefreshService RefreshService)
                        return RefreshService.UpdateDataSet(dataSet, null, RefreshType);
                    return ObjectBag.DataBaseManager.UpdateDataSet(dataSet, null);
                }
                finally
                {
                    InsideDbUpdate = Previous;
                }
            }
        }

        /// <summary>
        /// Öffnet das Plugin creationId zum Anlegen oder Bearbeiten der aktuellen Zeile von DGV.
        /// Die vom Plugin gemeldete Id wird im Grid gewählt; im Haupt-Grid werden danach die
        /// Details der Zeile neu gelesen. extraAction erhält Id, Zeilenwähler und Dialogergebnis.
        /// </summary>
        protected void NewEdit<TableType>(OKGrid DGV, String primaryKeyColumnName, String creationId, Wo5MainWindow.CallMode mode, TableKey RelatedID, Boolean IsMainGrid, Dictionary<String, String> Presets, Action<int, CurrentRowSelector, KitDialogResult> extraAction) where TableType : AnyTable, new()
        {
            CurrentRowSelector Selector = new CurrentRowSelector(DGV, primaryKeyColumnName);
            KitDialogResult Result;
            int ID = CmdNewEditRemote_FromGrid<TableType>(DGV, creationId, mode, Selector, RelatedID, Presets, out Result);
            // Eine Detailliste lädt ihre Sitzung nur auf Anforderung (ohne Refresh-Dienst): ihre Seite wird vor dem Wählen neu gelesen,
            // die übrigen Detailseiten beim nächsten Zeigen.
            if (ID > 0 && !IsMainGrid)
            {
                foreach (string DetailPageName in DetailPages.Keys.ToList())
                    ForceNextDetailPageRefresh(DetailPageName);
                UpdateOnDemandDetailDataHandler(TriggerTyp.CurrentItemChanged, RefreshData.Always, String.Empty);
            }
            // Der Refresh, der eine neue Zeile bringt, kommt meist erst nach der Rückmeldung des Plugins: sie wird dann nach ihm gewählt.
            SelectAfterRefresh = ID > 0 && !Selector.SelectCurrentRowByKey(ID) ? Tuple.Create(DGV, (Func<bool>)(() => Selector.SelectCurrentRowByKey(ID))) : null;
            if (ID > 0 && IsMainGrid)
                UpdateOnDemandDetailDataHandler(TriggerTyp.CurrentItemChanged, RefreshData.Always, String.Empty);
            extraAction?.Invoke(ID, Selector, Result);
        }

        private Tuple<OKGrid, Func<bool>> SelectAfterRefresh;

        /// <summary>Nach dem Refresh eines DataSets: wählt die von NewEdit vorgemerkte Zeile, wenn ihr Grid an diesem DataSet hängt (bis ein Refresh sie bringt).</summary>
        private void SelectNewRowAfterRefresh(string DataSetKey)
        {
            var Pending = SelectAfterRefresh;
            if (Pending != null && DataSetKey2BindingSourceToDataGridMappings.TryGetValue(DataSetKey, out var Mappings)
                && Mappings.Values.Any(Mapping => Mapping.Grid == Pending.Item1) && Pending.Item2())
                SelectAfterRefresh = null;
        }

        /// <summary>
        /// Das Menü des Schalters "Neu" für die Seite PageName: ein neuer Datensatz mit Voreinstellungen
        /// oder als Kopie des markierten; der Tag trägt die Aufrufart für CmdNewEditRemote_FromGrid.
        /// </summary>
        protected void CreateContextMenuItems(string PageName)
        {
            var Helper = new ContextMenuCreationHelper();
            var Page = OkNavigatorContent.Pages[PageName];
            OkButtonNewSplit.KitContextMenuItems.Items.Clear();
            OkButtonNewSplit.KitContextMenuItems.Items.Add(Helper.CreateMenuHeading((Page != null && !string.IsNullOrEmpty(Page.Text) ? Page.Text : PageName) + " neu"));
            OkButtonNewSplit.KitContextMenuItems.Items.Add(Helper.CreateItem("mit Voreinstellungen", Wo5MainWindow.CallType.NewWithSettings, CmdNewEditRemote_FromGrid));
            OkButtonNewSplit.KitContextMenuItems.Items.Add(Helper.CreateItem("als Kopie des markierten Datensatzes", Wo5MainWindow.CallType.NewAsCopy, CmdNewEditRemote_FromGrid));
        }
    }
}
