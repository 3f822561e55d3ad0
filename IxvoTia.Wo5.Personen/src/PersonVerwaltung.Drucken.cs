/*
 * Handles printing and exporting for the person management form, for both the main person lists
 * and the detail grids. HandlePrintJob accepts only the listed print contexts, marks whether
 * master detail data is needed, and presets PrintSelectedOnly from the grid that matches the open
 * page before passing the job to the base class. PerformPrintJob builds the dataset to print from
 * the same pages: own persons become repeated label rows, other persons get extra label settings,
 * and detail pages print their current grid. The methods share MainCall, PrintContext and
 * DetailDataNeeded, so MainCall must be set, as CmdPrint_Execute does, before the job is prepared.
 * Print_Distinct and the menu handlers start the per-record and context-menu print paths.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using SimmoTech.Utils.Data;

using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.Personen
{
    public sealed partial class PersonVerwaltung : Wo5MasterDetailFiltered
    {
        #region Print
        /// <summary>
        /// Prepares a print job for the current PrintContext and the selected page; it does not
        /// build any data itself.
        /// </summary>
        protected override KitPrintJobResult HandlePrintJob(IPrintAdapter PA, PrintJob PJ, bool performPrint = true, PrintJob.Targets extra = 0)
        {
            switch (PrintContext)
            {
                // The list and label contexts print grid rows only, so they just let the user
                // choose between all and selected rows.
                case Local_CallType_PrintSend.Print_Main_List:
                case Local_CallType_PrintSend.Print_Main_ListAsPDF:
                case Local_CallType_PrintSend.Print_Main_ListAsEXCEL:
                case Local_CallType_PrintSend.Print_Main_Eti70x50_8_MitStammdaten:
                case Local_CallType_PrintSend.Print_Main_Eti70x42_2_MitStammdaten:
                case Local_CallType_PrintSend.Print_Main_Eti148x105_MitStammdaten:
                case Local_CallType_PrintSend.Print_Main_Visitenkarten:
                case Local_CallType_PrintSend.Print_Main_Eti70x50_8_MitLieferdaten:
                case Local_CallType_PrintSend.Print_Main_Eti70x42_2_MitLieferdaten:
                case Local_CallType_PrintSend.Print_Main_Eti148x105_MitLieferdaten:
                    PJ.AllowSelectAllOrSelected = true;
                    break;
                // The master-data contexts also need the detail data of each person, so
                // DetailDataNeeded is set and later passed on when the dataset is built in
                // PerformPrintJob.
                case Local_CallType_PrintSend.Print_Main_Stammdaten:
                case Local_CallType_PrintSend.Print_Main_StammdatenAsPDF:
                case Local_CallType_PrintSend.Print_Main_StammdatenAsEXCEL:
                case Local_CallType_PrintSend.Print_Main_Stammdaten_JedesAufSeite:
                case Local_CallType_PrintSend.Print_Main_StammdatenAsPDF_JedesAufSeite:
                case Local_CallType_PrintSend.Print_Main_StammdatenAsEXCEL_JedesAufSeite:
                    DetailDataNeeded = true;
                    PJ.AllowSelectAllOrSelected = true;
                    break;
                case Local_CallType_PrintSend.Print_Detail_List:
                case Local_CallType_PrintSend.Print_Detail_ListAsPDF:
                case Local_CallType_PrintSend.Print_Detail_ListAsEXCEL:
                case Local_CallType_PrintSend.Print_Detail_ArtikelAllePreise_List:
                case Local_CallType_PrintSend.Print_Detail_ArtikelAllePreise_ListAsPDF:
                case Local_CallType_PrintSend.Print_Detail_ArtikelAllePreise_ListAsExcel:
                    PJ.AllowSelectAllOrSelected = true;
                    break;
                // Any context not listed, including every distinct or e-mail context, stops the
                // job here with an exception instead of printing.
                default:
                    throw new NotImplementedException("Diese Ausgabe-Art wird nicht unterstützt.");
            }

            // MainCall chooses between the main person grids and the detail grids; the default for
            // selected-only printing is taken from the grid that will later supply the rows.
            if (MainCall)
            {
                if (OkNavigatorContent.SelectedPage.Name == PageName_Eigen)
                {
                    PJ.PrintSelectedOnly = Preset_PrintSelectedOnly(this.DGVMainPersonenEigen);
                }
                else
                {
                    PJ.PrintSelectedOnly = Preset_PrintSelectedOnly(this.DGVMainPersonenFremd);
                }
            }
            else
            {
                // The detail page chosen here must match the switch in PerformPrintJob, otherwise
                // the preset and the printed rows would come from different grids.
                switch (OkNavigatorDetail.SelectedPage.Name)
                {
                    case PageName_PageDetailVorgaenge:
                        PJ.PrintSelectedOnly = Preset_PrintSelectedOnly(this.DGVDetailVorgaenge);
                        break;
                    case PageName_PageDetailKorrespondenz:
                        PJ.PrintSelectedOnly = Preset_PrintSelectedOnly(this.DGVDetailKorrespondenz);
                        break;
                    case PageName_PageDetailUmsaetze:
                        PJ.PrintSelectedOnly = Preset_PrintSelectedOnly(this.DGVDetailUmsaetze);
                        break;
                    case PageName_PageDetailArtikel0:
                        PJ.PrintSelectedOnly = Preset_PrintSelectedOnly(this.DGVDetailArtikel0);
                        break;
                    case PageName_PageDetailArtikel:
                        // The article page shows a different grid depending on the main page:
                        // DGVDetailArtikel for the customer page, DGVDetailArtikel1 for every
                        // other page.
                        if (OkNavigatorContent.SelectedPage.Name == PageName_Kunden)
                        {
                            PJ.PrintSelectedOnly = Preset_PrintSelectedOnly(this.DGVDetailArtikel);
                        }
                        else
                        {
                            PJ.PrintSelectedOnly = Preset_PrintSelectedOnly(this.DGVDetailArtikel1);
                        }
                        break;
                    case PageName_PageDetailKundenVonV:
                        PJ.PrintSelectedOnly = Preset_PrintSelectedOnly(this.DGVDetailKundenVonV);
                        break;
                    case PageName_PageDetailOffenePosten:
                        PJ.PrintSelectedOnly = Preset_PrintSelectedOnly(this.DGVDetailOffenePosten);
                        break;
                    // A detail page with no grid listed here cannot be printed, and the exception
                    // ends the job.
                    default:
                        throw new NotImplementedException("Von dieser Detailseite aus kann nicht gedruckt werden.");
                }
            }

            return base.HandlePrintJob(PA, PJ, performPrint, 0);
        }

        /// <summary>
        /// Builds the dataset for the job prepared by HandlePrintJob and hands it to the base
        /// class; the rows come from the grid of the current page and are limited to the selected
        /// ones when PJ.PrintSelectedOnly is set.
        /// </summary>
        protected override KitPrintJobResult PerformPrintJob(IPrintAdapter PA, PrintJob PJ, FastSerializableDataSet Data)
        {
            // Extra values for the print document; they are stored in PJ.ExtraSettings under
            // "Dokument.Spezialdaten" on the paths that need them.
            Dictionary<string, object> spezialDaten = new Dictionary<string, object>();

            if (MainCall)
            {
                // On the own-persons page every person is printed as a full block of
                // Zl_EtiketetenAufEinenBlatt identical label rows, and the method returns early.
                if (OkNavigatorContent.SelectedPage.Name == PageName_Eigen)
                {
                    int Zl_EtiketetenAufEinenBlatt = 10;

                    FastSerializableDataSet PersonenEigenSortFil0 = this.GetSortedFilteredDataSet(this.GetDataSet(PersonVerwaltung.DataSetKey_PersonenEigen), this.GetDataRowsToProceed(this.DGVMainPersonenEigen, !PJ.PrintSelectedOnly), DetailDataNeeded);
                    FastSerializableDataSet PersonenEigenSortFil1 = new FastSerializableDataSet("EigenEtiketten");

                    // The person table is copied and then cloned, so the new rows go into an empty
                    // table with the same columns while the source dataset stays as it was.
                    DataTable D_T_No_Fil = PersonenEigenSortFil0.Tables[PersonVerwaltung.TableName_Person].Copy();
                    DataTable D_T_Fil = D_T_No_Fil.Clone();
                    DataRow R_Neu = null;

                    // Each source row is copied Zl_EtiketetenAufEinenBlatt times, and column 0
                    // gets a running number. With 10 labels, row r = 0 gives the values 10 to 19
                    // and row r = 1 gives 20 to 29, so every copy has its own value.
                    for (int r = 0; r < D_T_No_Fil.Rows.Count; r++)
                    {
                        for (int e = 0; e < Zl_EtiketetenAufEinenBlatt; e++)
                        {
                            R_Neu = D_T_Fil.NewRow();
                            R_Neu.ItemArray = D_T_No_Fil.Rows[r].ItemArray.ToArray();
                            R_Neu[0] = (((r + 1) * Zl_EtiketetenAufEinenBlatt) + e);
                            D_T_Fil.Rows.Add(R_Neu);
                        }
                    }

                    // Only the expanded person table goes into the new dataset named
                    // "EigenEtiketten"; no other tables from the sorted and filtered set are
                    // passed on.
                    PersonenEigenSortFil1.Tables.Add(D_T_Fil);
                    return base.PerformPrintJob(PA, PJ, PersonenEigenSortFil1);
                }

                // The two 148x105 label contexts first ask for label settings; every other main
                // context only passes the name of the current page as "Beschriftung".
                if (PrintContext == Local_CallType_PrintSend.Print_Main_Eti148x105_MitStammdaten || PrintContext == Local_CallType_PrintSend.Print_Main_Eti148x105_MitLieferdaten)
                {
                    VerEtiEinstellungen VEE = new VerEtiEinstellungen();

                    // Cancelling the dialog ends the job with UserAborted before any data is read.
                    // On OK the frame option and the selected shipping type are put into the extra
                    // data.
                    if (VEE.ShowDialog(this) == DialogResult.OK)
                    {
                        bool DruckeUmrandung = VEE.ChDruckeUmrandung.Checked;
                        string Versandart = VEE.CbbVersandart.SelectedValue.ToString();

                        spezialDaten.Add("DruckeUmrandung", DruckeUmrandung);
                        spezialDaten.Add("Versandart", Versandart);
                        PJ.ExtraSettings["Dokument.Spezialdaten"] = spezialDaten;
                        VEE.Dispose();
                    }
                    else
                    {
                        VEE.Dispose();
                        return KitPrintJobResult.UserAborted;
                    }
                }
                else
                {
                    spezialDaten.Add("Beschriftung", OkNavigatorContent.SelectedPage.Name);
                }

                // Stored again here so that the "Beschriftung" branch also reaches the print
                // document.
                PJ.ExtraSettings["Dokument.Spezialdaten"] = spezialDaten;

                // The other-persons path prints the sorted and filtered rows of
                // DGVMainPersonenFremd, together with detail data when HandlePrintJob asked for
                // it.
                return base.PerformPrintJob(PA, PJ, base.GetSortedFilteredDataSet(this.GetDataSet(PersonVerwaltung.DataSetKey_PersonenFremd), this.GetDataRowsToProceed(this.DGVMainPersonenFremd, !PJ.PrintSelectedOnly), DetailDataNeeded));
            }

            // Chooses the grid to print in the same way as HandlePrintJob, so the rows match the
            // selected-only preset made there.
            OKGrid DG_Print = null;
            switch (OkNavigatorDetail.SelectedPage.Name)
            {
                case PageName_PageDetailVorgaenge:
                    DG_Print = DGVDetailVorgaenge;
                    break;
                case PageName_PageDetailKorrespondenz:
                    DG_Print = DGVDetailKorrespondenz;
                    break;
                case PageName_PageDetailUmsaetze:
                    DG_Print = DGVDetailUmsaetze;
                    break;
                case PageName_PageDetailArtikel0:
                    DG_Print = DGVDetailArtikel0;
                    break;
                case PageName_PageDetailArtikel:
                    if (OkNavigatorContent.SelectedPage.Name == PageName_Kunden)
                    {
                        DG_Print = DGVDetailArtikel;
                    }
                    else
                    {
                        DG_Print = DGVDetailArtikel1;
                    }
                    break;
                case PageName_PageDetailKundenVonV:
                    DG_Print = DGVDetailKundenVonV;
                    break;
                case PageName_PageDetailOffenePosten:
                    DG_Print = DGVDetailOffenePosten;
                    break;
                default:
                    throw new NotImplementedException("Von dieser Detailseite aus kann nicht gedruckt werden.");
            }

            // Both article pages pass the visible text of the detail tab as their heading.
            if (OkNavigatorDetail.SelectedPage.Name == PageName_PageDetailArtikel0 || OkNavigatorDetail.SelectedPage.Name == PageName_PageDetailArtikel)
            {
                spezialDaten.Add("Beschriftung", OkNavigatorDetail.SelectedPage.Text);
                PJ.ExtraSettings["Dokument.Spezialdaten"] = spezialDaten;
            }

            // The detail data belongs to the person in the current row of DGVMainPersonenFremd;
            // its key is used to load that person's data into the job.
            TypedTableTypedKey<TPerson, int> TK_PundPers = GetPrimaryKeyOfCurrentRow<TPerson>(this.DGVMainPersonenFremd);

            PrintJobPersonEigenFremdHandling.GetFremdDatenDic(PJ, (int)TK_PundPers.Key, SettingsManager.GetSettings(false));

            OKBindingSource BiSrc = DG_Print.DataSource;

            // On the article page, the three all-prices contexts print a separate dataset from
            // DataSetKey_ArtikelMitAllenPreisen for the chosen rows and skip the general path
            // below.
            if (OkNavigatorDetail.SelectedPage.Name == PageName_PageDetailArtikel)
            {
                if (PrintContext == Local_CallType_PrintSend.Print_Detail_ArtikelAllePreise_List || PrintContext == Local_CallType_PrintSend.Print_Detail_ArtikelAllePreise_ListAsExcel || PrintContext == Local_CallType_PrintSend.Print_Detail_ArtikelAllePreise_ListAsPDF)
                {
                    return base.PerformPrintJob(PA, PJ, this.Get_SpecialDS(DataSetKey_ArtikelMitAllenPreisen, GetDataRowsToProceed(DG_Print, !PJ.PrintSelectedOnly), true));
                }
            }

            FastSerializableDataSet FSDS = null;

            // With an empty DataMember the grid itself supplies the sorted and filtered rows.
            // Otherwise the binding source's DataSource is taken as a FastSerializableDataSet, and
            // rows are filtered without detail data.
            if (BiSrc != null && BiSrc.DataMember.Length == 0)
            {
                FSDS = GetSortedFilteredDataSet(DG_Print, this.GetDataRowsToProceed(DG_Print, !PJ.PrintSelectedOnly));
            }
            else
            {
                FastSerializableDataSet fastDs = (FastSerializableDataSet)BiSrc.DataSource;
                FSDS = GetSortedFilteredDataSet(fastDs, this.GetDataRowsToProceed(DG_Print, !PJ.PrintSelectedOnly), false);
            }

            // For article pages the "TArtikel" table is renamed "Artikel" when it exists; a
            // dataset without that table prints unchanged.
            if (OkNavigatorDetail.SelectedPage.Name == PageName_PageDetailArtikel0 || OkNavigatorDetail.SelectedPage.Name == PageName_PageDetailArtikel)
            {
                DataTable T_ArtNr = FSDS.Tables["TArtikel"];
                if (T_ArtNr != null)
                {
                    T_ArtNr.TableName = "Artikel";
                }
            }
            return base.PerformPrintJob(PA, PJ, FSDS);
        }
        #endregion
        #region Print - Distinct
        /// <summary>
        /// Opens the Vorgang or Korrespondenz plugin for the current detail row to print, export or
        /// mail it as a single document. It returns false only when the relevant grid has no data;
        /// it returns true when a modal plugin is already open, without doing anything.
        /// </summary>
        private  bool Print_Distinct(object sender, EventArgs e)
        {
            if (!ModalPluginOpened)
            {
                // Any detail page other than Vorgaenge is handled as the Korrespondenz grid, both
                // in this check and below.
                if (OkNavigatorDetail.SelectedPage == PageDetailVorgaenge)
                {
                    if (!DataTableInBindingSourceTools.DataAvailable(this.DGVDetailVorgaenge.DataSource))
                    {
                        // Hiersource ist leer, mache nichts
                        return false;
                    }
                }
                else
                {
                    if (!DataTableInBindingSourceTools.DataAvailable(this.DGVDetailKorrespondenz.DataSource))
                    {
                        // Hiersource ist leer, mache nichts
                        return false;
                    }
                }

                // Without a context menu item as sender the call type stays Print_Main_List, and
                // the switch below then keeps PerfString at "Print".
                CallType_PrintSend CallType = CallType_PrintSend.Print_Main_List;
                if (sender is KryptonContextMenuItem)
                {
                    CallType = (CallType_PrintSend)((KryptonContextMenuItem)sender).Tag;
                }

                string PerfString = "Print";
                // Maps the call type to the action name used in the creation id; call types not
                // listed here also give "Print".
                switch (CallType)
                {
                    case CallType_PrintSend.Print_Detail_Distinct:
                        PerfString = "Print";
                        break;
                    case CallType_PrintSend.Print_Detail_DistinctAsPDF:
                        PerfString = "PrintAsPDF";
                        break;
                    case CallType_PrintSend.Print_Detail_DistinctAsEXCEL:
                        PerfString = "PrintAsEXCEL";
                        break;
                    case CallType_PrintSend.Send_Detail_DistinctAsEMail:
                        PerfString = "SendAsEMail";
                        break;
                }

                DataTableInBindingSourceTools.CurrentRowSelector CRS_Select = null;
                string creationId = string.Empty;
                int key = -1;
                // The creation id is built from the plugin id, the action name, "+" and a fragment
                // for the fixed type of the current row. The plugin is then opened from the
                // current grid row without returning a result.
                if (OkNavigatorDetail.SelectedPage == PageDetailVorgaenge)
                {
                    CRS_Select = new DataTableInBindingSourceTools.CurrentRowSelector(DGVDetailVorgaenge, Col_ColumnName_VorgangID);
                    creationId = String.Format(CreationIdFormat, CompanyID_PluginID_Vorgang, PerfString, "+", Constants.PCHelpers.GetConfigIdFragment_VorgangTyp(DataTableInBindingSourceTools.GetGenericTyp_FixedChoiceID<TVorgangTyp_FixedChoice>(this.DGVDetailVorgaenge)));
                    key = this.CmdNewEditRemote_FromGrid<TVorgang>(this.DGVDetailVorgaenge, creationId, CallMode.FromExistingNew_NoResult, CRS_Select);
                }
                else
                {
                    CRS_Select = new DataTableInBindingSourceTools.CurrentRowSelector(DGVDetailKorrespondenz, Col_ColumnName_KorrespondenzID);
                    creationId = String.Format(CreationIdFormat, CompanyID_PluginID_Korrespondenz, PerfString, "+", Constants.PCHelpers.GetConfigIdFragment_KorrespondenzTyp(DataTableInBindingSourceTools.GetGenericTyp_FixedChoiceID<TKorrespondenzTyp_FixedChoice>(this.DGVDetailKorrespondenz)));
                    key = this.CmdNewEditRemote_FromGrid<TKorrespondenz>(this.DGVDetailKorrespondenz, creationId, CallMode.FromExistingNew_NoResult, CRS_Select);
                }

                // A positive key means a record came back. The detail data of the current page is
                // then always reloaded, and the row with that key is selected again, because
                // reloading replaces the grid rows.
                if (key > 0)
                {
                    base.UpdateOnDemandDetailDataHandler(TriggerTyp.CurrentItemChanged, RefreshData.Always, OkNavigatorDetail.SelectedPage.Name);
                    CRS_Select.SelectCurrentRowByKey(key);
                }
            }
            return true;
        }
        #endregion
        #region OkAction, Print - Context - Menu
        /// <summary>
        /// Replaces the split button menu with a single "creating..." heading when the button gets
        /// focus; the real entries are added only when the menu drops down.
        /// </summary>
        private void OkButtonPrintSplit_GotFocus(object sender, EventArgs e)
        {
            ((TypedCollection<KryptonContextMenuItemBase>)this.OkButtonPrintSplit.KitContextMenuItems.Items).Clear();
            ((TypedCollection<KryptonContextMenuItemBase>)this.OkButtonPrintSplit.KitContextMenuItems.Items).Add(this.CMCHelper.CreateMenuHeading("creating..."));
        }

        /// <summary>
        /// Fills the main print menu each time it opens, which replaces the placeholder set on
        /// focus.
        /// </summary>
        private void OkButtonPrintSplit_DropDown(object sender, ContextPositionMenuArgs e)
        {
            CreateCMI_MainPrint();
        }
        /// <summary>
        /// Sets MainCall before preparing the job, so HandlePrintJob and PerformPrintJob use the
        /// main person grids.
        /// </summary>
        protected override void CmdPrint_Execute(object sender, EventArgs e)
        {
            this.MainCall = true;
            Prepare_PrintJob(sender, e);
        }

        /// <summary>
        /// Builds the detail print menu for the current detail page only; MainCall is not changed
        /// here.
        /// </summary>
        private void CmdPrintDetail_Execute(object sender, EventArgs e)
        {
            this.CreateCMI_DetailPrint(this.OkNavigatorDetail.SelectedPage.Name);
        }
        #endregion
    }
}
