/*
 * Builds the print and batch-edit menus of the article form and releases its sessions when the
 * form closes. The main print command and the detail-list menu both lead to Prepare_PrintJob, and
 * the shared MainCall flag is set beforehand to true or false to tell the two paths apart. The
 * print split button shows only a placeholder heading when it gets focus and fills its real
 * entries when it drops down. Get_ArtikelBatchDS turns the rows picked in the article grid into an
 * IN condition on the article primary key and wraps it in a refresh session for a named data set.
 */
namespace IxvoTia.Wo5.Artikel
{
    using System;
    using System.Data;
    using System.Windows.Forms;
    using IxvoTia.OfficeKit.Data;
    using IxvoTia.OfficeKit.Data.Conditions;
    using IxvoTia.OfficeKit.Data.Conditions.Compare;
    using IxvoTia.OfficeKit.Data.Conditions.Objects;
    using IxvoTia.OfficeKit.DataBase.DataTableTyping;
    using IxvoTia.OfficeKit.GUIBase.BaseForms;
    using IxvoTia.OfficeKit.Krypton.Navigator;
    using IxvoTia.OfficeKit.Krypton.Toolkit;
    using IxvoTia.OfficeKit.Plugin;
    using static IxvoTia.OfficeKit.Plugin.DbManager;
    using IxvoTia.Wo5.Constants;
    using IxvoTia.Wo5.GUITools;
    using SimmoTech.Utils.Data;

    public sealed partial class ArtikelVerwaltung : Wo5MasterDetailFiltered
    {

        private void OkButtonPrintSplit_GotFocus(object sender, EventArgs e)
        {
            // Clearing and adding a placeholder keeps stale items from an earlier drop-down from
            // showing; CreatePrintContextMenuItems adds the real entries on DropDown.
            OkButtonPrintSplit.KitContextMenuItems.Items.Clear();
            OkButtonPrintSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateMenuHeading("creating..."));
        }

        private void OkButtonPrintSplit_DropDown(object sender, ContextPositionMenuArgs e)
        {
            CreatePrintContextMenuItems();
        }

        protected override void CmdPrint_Execute(object sender, EventArgs e)
        {
            // PrintDetailList sets the same flag to false, so it must be set before each
            // Prepare_PrintJob call.
            MainCall = true;
            Prepare_PrintJob(sender, e);
        }

        private void CreateCMI_DetailPrint()
        {
            // Clearing first stops entries from piling up each time the detail print command runs.
            ContextMenuDetail.Items.Clear();
            KryptonContextMenuItems KryptonContextMenuItems = new KryptonContextMenuItems();
            ContextMenuDetail.PluginStyle = PCS;

            KryptonContextMenuItems.Items.Add(CMCHelper.CreateMenuHeading("Liste 'enthalten in Vorgängen'"));
            // All three entries share the handler PrintDetailList; only the Local_CallType_Print
            // value differs between print, PDF and Excel.
            KryptonContextMenuItems.Items.Add(CMCHelper.CreateItem("drucken", Local_CallType_Print.Print_Detail_List, PrintDetailList));
            KryptonContextMenuItems.Items.Add(CMCHelper.CreateItem("als PDF abspeichern", Properties.Resources.Pdf_16, Local_CallType_Print.Print_Detail_ListAsPDF, PrintDetailList));
            KryptonContextMenuItems.Items.Add(CMCHelper.CreateItem("in EXCEL Datei abspeichern", Properties.Resources.ExcelExport_16, Local_CallType_Print.Print_Detail_ListAsEXCEL, PrintDetailList));
            ContextMenuDetail.Items.Add(KryptonContextMenuItems);
            ContextMenuDetail.Show();
        }

        private void CmdPrintDetail_Execute(object sender, EventArgs e)
        {
            CreateCMI_DetailPrint();
        }

        private void PrintDetailList(object sender, EventArgs e)
        {
            MainCall = false;
            Prepare_PrintJob(sender, e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (dbAH != null)
            {
                dbAH.Dispose();
            }

            // The check is on the backing field, so only sessions whose field is set get disposed.
            if (_SessionArtikelEinerArtikelkombination != null)
            {
                SessionArtikelEinerArtikelkombination.Dispose();
            }

            if (_SessionArtikelInVorgaengenEnthalten != null)
            {
                SessionArtikelInVorgaengenEnthalten.Dispose();
            }

            if (_SessionPersonenAutoZugeordnet != null)
            {
                SessionPersonenAutoZugeordnet.Dispose();
            }

            if (_SessionFahrzeugeInVorgaengenEnthalten != null)
            {
                SessionFahrzeugeInVorgaengenEnthalten.Dispose();
            }
        }

        private RefreshServiceSession Get_ArtikelBatchDS(string DataSetKey)
        {
            string Table;
            // With no rows to process, the method skips the query setup and returns default.
            System.Data.DataRow[] rows = GetDataRowsToProceed(DGVMainArtikel, false);
            if (rows.Length > 0)
            {
                LITERAL<int>[] ParameterArray = new LITERAL<int>[rows.Length];
                // The key column comes from the first row's table, so every row is read through
                // that one column, and its value must cast to int.
                DataColumn PrimaryKey = DbManager.EnsurePrimaryKey(rows[0].Table, false)[0];
                for (int i = 0; i < rows.Length; i++)
                {
                    // Example: selected rows with keys 4, 9 and 12 give an IN condition on the
                    // article primary key with the values 4, 9 and 12.
                    ParameterArray[i] = new LITERAL<int>((int)rows[i][PrimaryKey]);
                }

                IN<int> InCondition = new IN<int>(new FULLYQUALIFIEDFIELD<int>(new TArtikel().FullyQualifiedPrimaryKey), new SqlConditionObjectArray<int>(ParameterArray));
                Table = string.Empty;
                // Only the table string is used; the second output is discarded.
                GetDataSetAccessStrings(DataSetKey, out Table, out string dummy);

                return new RefreshServiceSession(Table, InCondition, null, (DbManager)(object)base.ObjectBag.DataBaseManager);
            }

            return default;
        }

        private void DGVMainArtikel_MouseDown(object sender, MouseEventArgs e)
        {
            DGVMainArtikel.KitContextMenuItems.Items.Clear();

            // The menu is cleared on every mouse down, so it stays empty on other pages, on left
            // clicks and on a single-row selection.
            if (OkNavigatorContent.SelectedPage.Name == PageName_Artikel || OkNavigatorContent.SelectedPage.Name == "Freitext")
            {
                // All three conditions must hold: right button, data in the grid's binding source,
                // and more than one selected row.
                if (e.Button == MouseButtons.Right &&
                        DataTableInBindingSourceTools.DataAvailable((BindingSource)DGVMainArtikel.DataSource) &&
                         DGVMainArtikel.Rows.GetRowCount(DataGridViewElementStates.Selected) > 1
                         )
                {
                    DGVMainArtikel.KitContextMenuItems.Items.Add(CMCHelper.CreateMenuHeading("Gemeinsame Einstellungen ändern"));
                    // Only the label depends on the page; both entries use ArtikelBatch and
                    // FromContext.
                    if (OkNavigatorContent.SelectedPage.Name == PageName_Artikel)
                    {
                        DGVMainArtikel.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("Matchcode bzw. Bestand ändern...", Local_ContextMenuIdentifiers.ArtikelBatch, FromContext));
                    }
                    else
                    {
                        DGVMainArtikel.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("Typ, bzw. Bestand ändern...", Local_ContextMenuIdentifiers.ArtikelBatch, FromContext));
                    }
                }
            }
        }

    }
}
