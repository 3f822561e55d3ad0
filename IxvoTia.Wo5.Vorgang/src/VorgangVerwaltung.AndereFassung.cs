/*
 * Builds the print request of the transaction window from the tabs that are selected, and hides
 * three navigators before context information goes to the base handler. OnPrint first turns the
 * selected main tab, and then the selected detail tab, into a print category and a report name. It
 * then writes the source, context, report name and data of the passed request. Which values it
 * writes depends on whether a master-side direct print was asked for. For detail prints it reads
 * the first column of the current master and detail rows as integer keys. It returns false only
 * when the detail grid is hidden or empty; in every other case it returns true, telling the caller
 * that a preview or print job can follow.
 */
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Krypton.Navigator;
using static IxvoTia.OfficeKit.Plugin.DbManager;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Plugin;
using System.ComponentModel;

namespace IxvoTia.Wo5.Vorgang
{
    // Zwei Glieder aus einer anderen Fassung, außerhalb des Builds (README): OnPrint liest CallType_PrintSend als
    // Klasse (PrintSource, RequestContext, RequestParam, RequestDataObj), hier ist es die Aufzählung des Frameworks,
    // und nichts ruft OnPrint; OnContextInformation blendet drei Navigatoren (OkNavigatorMain...) aus, die weder
    // dieses Fenster noch seine Basis hat.
    public sealed partial class VorgangVerwaltung
    {
        /// <summary>
        /// CallType ist ZASAction_MainWindow.PrintMasterDetailView() entspricht einem Druck
        /// über das normale Druck-Icon in der Toolbar. <br/>
        /// 
        /// Der Rückgabewert zeigt dabei an ob ein PrintVorgang sinnvoll ist (true)  - bzw. Kann erwarter werden
        /// das eine PrintVorschau erstellt, bzw. ein Druckauftrag gestartet wird
        /// </summary>
        protected bool OnPrint(Wo5MainWindow.CallType_PrintSend printContext)
        {
            // Stored in PrintContext on entry, before any branch sets its fields.
            PrintContext = printContext;

            // Every branch of the page checks below assigns printCategory, so it is set before the
            // later switch and comparison read it.
            string printCategory;

            // Stays empty only for the VEinerH category, which is the one case that never assigns
            // it.
            string reportFileName = "";

            string BusinessArea;
            string reportFileNameDetail = "";

            // The main tab decides first: the list tab gives Vorgaenge with "VorgaengeListe", and
            // the history tab gives Historien with "HistorienListe". The detail tab counts only
            // when neither of these is selected.
            if (tcPagesMain.SelectedPage.Name == "PageTabMainVorgang")
            {
                printCategory = PrintCategory_Vorgaenge;
                reportFileName = "VorgaengeListe";
            }
            else
            {
                if (tcPagesMain.SelectedPage.Name == "PageTabMainHistory")
                {
                    printCategory = PrintCategory_Historien;
                    reportFileName = "HistorienListe";
                }
                else
                {
                    // Seven document detail pages each map to their own list report. Any other
                    // detail page, for example the history page, falls through to
                    // PrintCategory_VEinerH with no report name.
                    if ((tcPagesDetail.SelectedPage.Name == PageName_Angebot)
                    || (tcPagesDetail.SelectedPage.Name == PageName_Kostenschaetzung)
                    || (tcPagesDetail.SelectedPage.Name == PageName_Auftragsbestaetigung)
                    || (tcPagesDetail.SelectedPage.Name == PageName_Rechnung)
                    || (tcPagesDetail.SelectedPage.Name == PageName_Rechnung_ABO)
                    || (tcPagesDetail.SelectedPage.Name == PageName_Lieferschein)
                    || (tcPagesDetail.SelectedPage.Name == PageName_Gutschrift))
                    {
                        // Example: the PageName_Gutschrift page yields the report
                        // "KorrekturrechnungListe", which is a fixed name and not one built from
                        // the page name.
                        BusinessArea = tcPagesDetail.SelectedPage.Name;
                        switch (BusinessArea)
                        {
                            case PageName_Angebot:
                                {
                                    reportFileNameDetail = "Angebotsliste";
                                    break;
                                }

                            case PageName_Kostenschaetzung:
                                {
                                    reportFileNameDetail = "KostenschaetzungListe";
                                    break;
                                }

                            case PageName_Auftragsbestaetigung:
                                {
                                    reportFileNameDetail = "AuftragsbestaetigungListe";
                                    break;
                                }

                            case PageName_Rechnung:
                                {
                                    reportFileNameDetail = "RechnungListe";
                                    break;
                                }

                            case PageName_Rechnung_ABO:
                                {
                                    reportFileNameDetail = "ABORechnungListe";
                                    break;
                                }

                            case PageName_Lieferschein:
                                {
                                    reportFileNameDetail = "LieferscheinListe";
                                    break;
                                }

                            case PageName_Gutschrift:
                                {
                                    reportFileNameDetail = "KorrekturrechnungListe";
                                    break;
                                }


                            default:
                                {
                                    reportFileNameDetail = "DetailListe";

                                    break;
                                }
                        }

                        // A document detail page gets a category of its own, made by joining both
                        // category constants with an underscore, and its list report becomes
                        // reportFileName.
                        printCategory = PrintCategory_Historien + "_" + PrintCategory_Vorgaenge;
                        reportFileName = reportFileNameDetail;
                    }
                    else
                    {
                        // VEinerH is the only category that sends the preview branch to the fixed
                        // multi-type print.
                        printCategory = PrintCategory_VEinerH;
                    }
                }
            }

            // The single & evaluates both sides. The second side, !PrintPreviewRequested == true,
            // is true exactly when no preview is requested. So only a master-sourced direct print
            // enters here; a detail source or any preview goes to the else branch.
            if (printContext.PrintSource == Wo5MainWindow.ZasRequestContext.Master & !printContext.PrintPreviewRequested == true)
            {
                // Set to Master up front. The default case below changes PrintSource but leaves
                // this context as it is.
                printContext.RequestContext = StandardPdfType.Master;
                // Only the two list categories return at once with their list report. Every other
                // category value is turned into a detail print of the current rows.
                switch (printCategory)
                {
                    case PrintCategory_Vorgaenge:
                        {
                            printContext.RequestParam = reportFileName;
                            return true;
                        }

                    case PrintCategory_Historien:
                        {
                            printContext.RequestParam = reportFileName;
                            return true;
                        }

                    default:
                        {
                            // Switched to Detail, except on the history detail page. There the
                            // source goes back to Master and the report name from the main-tab
                            // choice is used instead.
                            printContext.PrintSource = Wo5MainWindow.ZasRequestContext.Detail;

                            //Unterscheidung nach welcher Datenquelle gedruckt wird für eine Historie.
                            if (tcPagesDetail.SelectedPage.Name == PageName_History)
                            {
                                printContext.PrintSource = Wo5MainWindow.ZasRequestContext.Master;
                                reportFileNameDetail = reportFileName;
                            }

                            // Without a visible, non-empty detail grid there is no row to print,
                            // so false tells the caller that no job follows.
                            if (!objdgvDGVDetail.Visible || objdgvDGVDetail.Rows.Count == 0)
                            {
                                return false;
                            }


                            // The current cells of both grids give the selected rows. Column 0 of
                            // each bound DataRowView is then parsed as an integer key. int.Parse
                            // throws FormatException when the trimmed text is not an integer, as
                            // with an empty or DBNull value.
                            var r_CurrentMaster = objdgvDGVMaster.CurrentCell.RowIndex;
                            var r_CurrentDetail = objdgvDGVDetail.CurrentCell.RowIndex;
                            var drv_Master = (DataRowView)objdgvDGVMaster[0, r_CurrentMaster].OwningRow.DataBoundItem;

                            var drv_Detail = (DataRowView)objdgvDGVDetail[0, r_CurrentDetail].OwningRow.DataBoundItem;


                            // Both arrays hold the same two keys, detail first and master second.
                            // For example, detail key 17 and master key 4 give {17, 4} in each.
                            // They become Item1 (FilterResult) and Item2 (VorgaengeInfosToPrint)
                            // of the tuple.
                            dynamic[] VorgaengeInfosToPrint =
                            {
                                        int.Parse(drv_Detail[0].ToString().Trim()), //VorgangsID
                                        int.Parse(drv_Master[0].ToString().Trim()), //ZahlungsID

                                    };
                            dynamic[] FilterResult =
                            {
                                        int.Parse(drv_Detail[0].ToString().Trim()), //VorgangsID
                                        int.Parse(drv_Master[0].ToString().Trim()), //ZahlungsID

                                    };

                            printContext.RequestDataObj = Tuple.Create(FilterResult, VorgaengeInfosToPrint);

                            printContext.RequestParam = reportFileNameDetail;
                            // Leaves the switch and reaches the final return true.
                            break;
                        }
                }
            }
            else
            {
                //print preview with detail data
                //currently posible for detail data only
                if (printCategory == PrintCategory_VEinerH)
                {
                    printContext.PrintSource = Wo5MainWindow.ZasRequestContext.Detail;

                    // A single null entry as the filter result, unlike the two keys of the detail
                    // path.
                    dynamic[] FilterResult = 
                    {
                        null
                    };

                    var r_CurrentMaster = objdgvDGVMaster.CurrentCell.RowIndex;
                    var drv_Master = (DataRowView)objdgvDGVMaster[0, r_CurrentMaster].OwningRow.DataBoundItem;

                    // Three document type codes followed by the master row's key. For example,
                    // master key 4 gives the three enum values and then 4.
                    dynamic[] VorgaengeInfosToPrint =
                    {
                        (int)VorgangTyp_FixedChoice.RECHNUNG,
                        (int)VorgangTyp_FixedChoice.ABO_RECHNUNG,
                        (int)VorgangTyp_FixedChoice.LIEFERSCHEIN,
                        int.Parse(drv_Master[0].ToString().Trim())
                    };


                    printContext.RequestDataObj = Tuple.Create(FilterResult, VorgaengeInfosToPrint);
                    printContext.RequestParam = "PrintAndremasV2";
                    printContext.RequestContext = "EinBruttoUndMehrereRträge";

                    return true;
                }
                else
                {
                    // Forced to Detail with StandardPdfType.Detail, whatever the source of the
                    // request was.
                    printContext.PrintSource = Wo5MainWindow.ZasRequestContext.Detail;
                    printContext.RequestContext = StandardPdfType.Detail;

                    // The same check as in the master branch: no visible detail row means no job.
                    if (!objdgvDGVDetail.Visible || objdgvDGVDetail.Rows.Count == 0)
                    {
                        return false;
                    }


                    var r_CurrentMaster = objdgvDGVMaster.CurrentCell.RowIndex;
                    var r_CurrentDetail = objdgvDGVDetail.CurrentCell.RowIndex;
                    var drv_Master = (DataRowView)objdgvDGVMaster[0, r_CurrentMaster].OwningRow.DataBoundItem;

                    var drv_Detail = (DataRowView)objdgvDGVDetail[0, r_CurrentDetail].OwningRow.DataBoundItem;


                    // The same key pair as in the master branch. RequestParam then takes
                    // reportFileName, which is the list report of the main tab or of the document
                    // page.
                    dynamic[] VorgaengeInfosToPrint =
                    {
                        int.Parse(drv_Detail[0].ToString().Trim()), //VorgangsID
                        int.Parse(drv_Master[0].ToString().Trim()), //ZahlungsID

                    };
                    dynamic[] FilterResult =
                    {
                        int.Parse(drv_Detail[0].ToString().Trim()), //VorgangsID
                        int.Parse(drv_Master[0].ToString().Trim()), //ZahlungsID

                    };

                    printContext.RequestDataObj = Tuple.Create(FilterResult, VorgaengeInfosToPrint);

                    printContext.RequestParam = reportFileName;
                }
            }

            // Reached from the master branch's default case after a detail request has been
            // filled.
            return true;
        }

        /// <summary>
        /// Hides three navigators first and then passes the information to the base handler, so
        /// they are already hidden when the base reacts.
        /// </summary>
        protected override void OnContextInformation(object sender, OKInfoEventArgs e)
        {
            base.OkNavigatorMainVorgaenge.Visible = false;
            base.OkNavigatorMainABOVorgaenge.Visible = false;
            base.OkNavigatorMainHistory.Visible = false;

            base.OnContextInformation(sender, e);
        }
    }
}
