/*
 * Builds and shows the context menu of print, PDF, Excel and e-mail actions for the detail page of
 * the person management form that is currently active. CreateCMI_DetailPrint clears
 * ContextMenuDetail, fills one KryptonContextMenuItems group chosen by the page name, adds that
 * group and shows the menu. Each item carries a Local_CallType_PrintSend value and one of two
 * handlers, PrintDetailList or PrintDetailDistinct. Both handlers set MainCall to false before
 * handing the click on to Prepare_PrintJob or Print_Distinct. Most Excel entries appear only when
 * the user holds the ProgrammExterneSchnittstelle right, checked in a scope that differs from page
 * to page.
 */
using System;
using System.Windows.Forms;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Personen.Properties;

namespace IxvoTia.Wo5.Personen
{
	///<exclude/>
	public sealed partial class PersonVerwaltung : Wo5MasterDetailFiltered
	{
    #region FNs

    /// <summary>
    /// Matches detailPageName against the PageName constants. A name that matches no case, or
    /// PageName_PageDetailStammdatenFremd, leaves the group empty, yet the menu is still shown.
    /// </summary>
    private void CreateCMI_DetailPrint(string detailPageName)
    {
      // The same ContextMenuDetail is reused on every call, so entries from a previously shown
      // page must be removed before new ones are added.
      ContextMenuDetail.Items.Clear();

      var actionItems = new KryptonContextMenuItems();

      ContextMenuDetail.PluginStyle = PCS;

      switch (detailPageName)
      {
				#region Vorgänge
				case PageName_PageDetailVorgaenge:

					// The value -1 remains when the grid has no data. It matches neither ABO id,
					// so an empty Vorgänge grid still gets the normal menu.
					int vorgangTyp_FixedChoice = -1;
					if (DGVDetailVorgaenge.DataSource.DataAvailable())
					{
						vorgangTyp_FixedChoice = DGVDetailVorgaenge.GetGenericTyp_FixedChoiceID<TVorgangTyp_FixedChoice>();
					}

					// If the selected row's type is Rechnung_netto_ABO, the user sees the message
					// and break leaves actionItems empty. The empty group is still added and shown
					// at the end of the method.
					if (vorgangTyp_FixedChoice == (int) TVorgangTyp_FixedChoice.ID.Rechnung_netto_ABO || vorgangTyp_FixedChoice == (int) TVorgangTyp_FixedChoice.ID.Rechnung_brutto_ABO)
					{
						MessageBox.Show($"ABO Vorlagen können nicht gedruckt werden.", "ABO Vorlagen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						break;
					}

					actionItems.Items.Add(CMCHelper.CreateMenuHeading("Liste"));
					actionItems.Items.Add(CMCHelper.CreateItem("drucken", Local_CallType_PrintSend.Print_Detail_List, PrintDetailList));
					actionItems.Items.Add(CMCHelper.CreateItem("als PDF abspeichern", Resources.Pdf_16, Local_CallType_PrintSend.Print_Detail_ListAsPDF, PrintDetailList));
					// Only the Excel entries depend on the Vertrieb scope right. The print and PDF
					// entries are always offered for both the list and the single Vorgang.
					if (UserAccessRights.HasUserRight(StandardScopes.Vertrieb, OfficeKit.UserAccessRights.Right.ProgrammExterneSchnittstelle))
					{
						actionItems.Items.Add(CMCHelper.CreateItem("in EXCEL Datei abspeichern", Resources.ExcelExport_16, Local_CallType_PrintSend.Print_Detail_ListAsEXCEL, PrintDetailList));
					}
					actionItems.Items.Add(CMCHelper.CreateMenuHeading("Vorgang"));
					actionItems.Items.Add(CMCHelper.CreateItem("drucken", Local_CallType_PrintSend.Print_Detail_Distinct, PrintDetailDistinct));
					actionItems.Items.Add(CMCHelper.CreateItem("als PDF abspeichern", Resources.Pdf_16, Local_CallType_PrintSend.Print_Detail_DistinctAsPDF, PrintDetailDistinct));
					if (UserAccessRights.HasUserRight(StandardScopes.Vertrieb, OfficeKit.UserAccessRights.Right.ProgrammExterneSchnittstelle))
					{
						actionItems.Items.Add(CMCHelper.CreateItem("in EXCEL Datei abspeichern", Resources.ExcelExport_16, Local_CallType_PrintSend.Print_Detail_DistinctAsEXCEL, PrintDetailDistinct));
					}
					actionItems.Items.Add(CMCHelper.CreateSeparator());
					// Sending by e-mail goes through the same PrintDetailDistinct handler as
					// printing. Only the Local_CallType_PrintSend value on the item tells the two
					// apart.
					actionItems.Items.Add(CMCHelper.CreateItem("als EMail senden", Resources.SendMail_16, Local_CallType_PrintSend.Send_Detail_DistinctAsEMail, PrintDetailDistinct));
					break;
				#endregion

				#region Korrespondenz
				case PageName_PageDetailKorrespondenz:

					actionItems.Items.Add(CMCHelper.CreateMenuHeading("Liste"));
					actionItems.Items.Add(CMCHelper.CreateItem("drucken", Local_CallType_PrintSend.Print_Detail_List, PrintDetailList));
					actionItems.Items.Add(CMCHelper.CreateItem("als PDF abspeichern", Resources.Pdf_16, Local_CallType_PrintSend.Print_Detail_ListAsPDF, PrintDetailList));
					// Korrespondenz checks its Excel right in the OK5AdressDatensatz scope, not in
					// Vertrieb.
					if (UserAccessRights.HasUserRight(StandardScopes.OK5AdressDatensatz, OfficeKit.UserAccessRights.Right.ProgrammExterneSchnittstelle))
					{
						actionItems.Items.Add(CMCHelper.CreateItem("in EXCEL Datei abspeichern", Resources.ExcelExport_16, Local_CallType_PrintSend.Print_Detail_ListAsEXCEL, PrintDetailList));
					}

					// The type-specific heading appears only when the grid has data. Without data,
					// the single-record print entries follow the list entries with no heading of
					// their own.
					if (DGVDetailKorrespondenz.DataSource.DataAvailable())
					{
						string menueIDFragment = Constants.PCHelpers.GetConfigIdFragment_KorrespondenzTyp(DGVDetailKorrespondenz.GetGenericTyp_FixedChoiceID<TKorrespondenzTyp_FixedChoice>());

						actionItems.Items.Add(CMCHelper.CreateMenuHeading(menueIDFragment));

						// The send entry and its separator are placed above the print entries only
						// when the configured fragment for the selected correspondence type is
						// exactly "EMail".
						if (menueIDFragment == "EMail")
						{
							actionItems.Items.Add(CMCHelper.CreateItem("senden", Resources.SendMail_16, Local_CallType_PrintSend.Send_Detail_DistinctAsEMail, PrintDetailDistinct));
							actionItems.Items.Add(CMCHelper.CreateSeparator());
						}
					}
					actionItems.Items.Add(CMCHelper.CreateItem("drucken", Local_CallType_PrintSend.Print_Detail_Distinct, PrintDetailDistinct));
					actionItems.Items.Add(CMCHelper.CreateItem("als PDF abspeichern", Resources.Pdf_16, Local_CallType_PrintSend.Print_Detail_DistinctAsPDF, PrintDetailDistinct));
					if (UserAccessRights.HasUserRight(StandardScopes.OK5AdressDatensatz, OfficeKit.UserAccessRights.Right.ProgrammExterneSchnittstelle))
					{
						actionItems.Items.Add(CMCHelper.CreateItem("in EXCEL Datei abspeichern", Resources.ExcelExport_16, Local_CallType_PrintSend.Print_Detail_DistinctAsEXCEL, PrintDetailDistinct));
					}
					break;
				#endregion

				#region Umsätze
				case PageName_PageDetailUmsaetze:

				// Umsätze offers Excel export without any rights check. Its heading takes its text
				// from ActualPage.
				actionItems.Items.Add(CMCHelper.CreateMenuHeading($"Umsätze mit {ActualPage.Text}"));
					actionItems.Items.Add(CMCHelper.CreateItem("drucken", Local_CallType_PrintSend.Print_Detail_List, PrintDetailList));
					actionItems.Items.Add(CMCHelper.CreateItem("als PDF abspeichern", Resources.Pdf_16, Local_CallType_PrintSend.Print_Detail_ListAsPDF, PrintDetailList));
					actionItems.Items.Add(CMCHelper.CreateItem("in EXCEL Datei abspeichern", Resources.ExcelExport_16, Local_CallType_PrintSend.Print_Detail_ListAsEXCEL, PrintDetailList));
					break;
				#endregion

				#region Lieferanten und Artikel
				case PageName_PageDetailArtikel:

					actionItems.Items.Add(CMCHelper.CreateMenuHeading(OkNavigatorDetail.SelectedPage.Text + " Liste"));
					actionItems.Items.Add(CMCHelper.CreateItem("drucken", Local_CallType_PrintSend.Print_Detail_List, PrintDetailList));
					actionItems.Items.Add(CMCHelper.CreateItem("als PDF abspeichern", Resources.Pdf_16, Local_CallType_PrintSend.Print_Detail_ListAsPDF, PrintDetailList));
					actionItems.Items.Add(CMCHelper.CreateItem("in EXCEL Datei abspeichern", Resources.ExcelExport_16, Local_CallType_PrintSend.Print_Detail_ListAsEXCEL, PrintDetailList));

					// The price-list block also depends on the main content navigator. It appears
					// only when that navigator's selected page is Lieferanten and the user holds
					// the Vertrieb right. Its Excel entry further requires the right in the Preise
					// scope.
					if (OkNavigatorContent.SelectedPage.Name == PageName_Lieferanten && UserAccessRights.HasUserRight(StandardScopes.Vertrieb, OfficeKit.UserAccessRights.Right.ProgrammExterneSchnittstelle))
					{
						actionItems.Items.Add(CMCHelper.CreateMenuHeading("Preisliste (mit allen Preisen)"));
						actionItems.Items.Add(CMCHelper.CreateItem("drucken", Local_CallType_PrintSend.Print_Detail_ArtikelAllePreise_List, PrintDetailList));
						actionItems.Items.Add(CMCHelper.CreateItem("als PDF abspeichern", Resources.Pdf_16, Local_CallType_PrintSend.Print_Detail_ArtikelAllePreise_ListAsPDF, PrintDetailList));
						if (UserAccessRights.HasUserRight(StandardScopes.Preise, OfficeKit.UserAccessRights.Right.ProgrammExterneSchnittstelle))
						{
							actionItems.Items.Add(CMCHelper.CreateItem("in EXCEL Datei abspeichern", Resources.ExcelExport_16, Local_CallType_PrintSend.Print_Detail_ArtikelAllePreise_ListAsExcel, PrintDetailList));
						}
					}

					break;
				#endregion

				#region KundenVonVertreter und OffenerPosten
				// Both page names share one list-only menu: print, PDF and Excel, with no rights
				// check.
				case PageName_PageDetailArtikel0:
        case PageName_PageDetailKundenVonV:
          actionItems.Items.Add(CMCHelper.CreateMenuHeading(OkNavigatorDetail.SelectedPage.Text + " Liste"));
          actionItems.Items.Add(CMCHelper.CreateItem("drucken", Local_CallType_PrintSend.Print_Detail_List, PrintDetailList));
          actionItems.Items.Add(CMCHelper.CreateItem("als PDF abspeichern", Resources.Pdf_16, Local_CallType_PrintSend.Print_Detail_ListAsPDF, PrintDetailList));
          actionItems.Items.Add(CMCHelper.CreateItem("in EXCEL Datei abspeichern", Resources.ExcelExport_16, Local_CallType_PrintSend.Print_Detail_ListAsEXCEL, PrintDetailList));
          break;
        case PageName_PageDetailOffenePosten:
          actionItems.Items.Add(CMCHelper.CreateMenuHeading(OkNavigatorDetail.SelectedPage.Text + " Liste"));
          actionItems.Items.Add(CMCHelper.CreateItem("drucken", Local_CallType_PrintSend.Print_Detail_List, PrintDetailList));
          actionItems.Items.Add(CMCHelper.CreateItem("als PDF abspeichern", Resources.Pdf_16, Local_CallType_PrintSend.Print_Detail_ListAsPDF, PrintDetailList));
          // Offene Posten checks its Excel right in the OtherPersonsWithFinanceAssociation scope.
          if (UserAccessRights.HasUserRight(StandardScopes.OtherPersonsWithFinanceAssociation, OfficeKit.UserAccessRights.Right.ProgrammExterneSchnittstelle))
          {
            actionItems.Items.Add(CMCHelper.CreateItem("in EXCEL Datei abspeichern", Resources.ExcelExport_16, Local_CallType_PrintSend.Print_Detail_ListAsEXCEL, PrintDetailList));
          }
          break;
        // Foreign master data gets no entries, so an empty menu is shown.
        case PageName_PageDetailStammdatenFremd:
					break;
				#endregion

			}

      // The group is added even when no case added items to it, for example on the ABO branch or
      // on an unmatched page name.
      ContextMenuDetail.Items.Add(actionItems);
      ContextMenuDetail.Show();
    }

		/// <summary>
		/// Handles every list-level entry, including the price-list entries. It clears MainCall
		/// first, then passes sender and e through unchanged, so Prepare_PrintJob receives the menu
		/// item that was clicked.
		/// </summary>
		private void PrintDetailList(object sender, EventArgs e)
		{
			MainCall = false;
			Prepare_PrintJob(sender, e);
		}

		/// <summary>
		/// Handles the single-record entries, including e-mail sending. It clears MainCall in the
		/// same way before handing the unchanged sender and e to Print_Distinct.
		/// </summary>
		private void PrintDetailDistinct(object sender, EventArgs e)
		{
			MainCall = false;
			Print_Distinct(sender, e);
		}

    #endregion
  }
}
