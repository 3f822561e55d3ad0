/*
 * Handles the edit, delete and print commands of the article management view, which shows
 * articles, free texts, article combinations and vehicles on separate navigator pages. Edit
 * commands pick a plugin name and a call type from the active page and the sender, build a context
 * string with CreationIdFormat and open the row through NewEdit. Printing runs in three steps:
 * Prepare_PrintJob maps the menu choice to a print category and output target and stores the
 * choice in PrintContext under PrintLock, HandlePrintJob presets the selected-only flag, and
 * PerformPrintJob builds the data set. MainCall decides throughout whether the main article grid
 * or the 'contained in' detail grid is the source.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;

using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Remoting.Data;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using PCH = IxvoTia.Wo5.Constants.PCHelpers;

using FSDS = SimmoTech.Utils.Data.FastSerializableDataSet;

namespace IxvoTia.Wo5.Artikel
{
    #region ArtikelVerwaltung

    [MenuListedPluginExtAttribute("KIT", "ArtikelVerwaltung", "Allgemein+Einzelartikel", "Artikel", "Einzelartikel", "Verwalten Sie Ihre Artikel.", "#E2C10E", MenuCategorys.Artikel, "Artikel (verwalten)", "KIT0.0000", StandardScopes.Artikelverwaltung, OfficeKit.UserAccessRights.Right.Read, "")]
    [MenuListedPluginExtAttribute("KIT", "ArtikelVerwaltung", "Allgemein+Freitext", "Artikel", "Freitext", "Verwalten Sie Ihre Artikelfreitexte.", "#E2C10E", MenuCategorys.Artikel, "Artikelfreitexte (verwalten)", "KIT1.0000", StandardScopes.Artikelverwaltung, OfficeKit.UserAccessRights.Right.Read, "")]
    [MenuListedPluginExtAttribute("KIT", "ArtikelVerwaltung", "Allgemein+Artikelkombination", "Artikel", "Artikelombination", "Verwalten Sie Ihre Artikelkombinationen.", "#E2C10E", MenuCategorys.Artikel, "Artikelkombinationen (verwalten)", "KIT3.0000", StandardScopes.Artikelverwaltung, OfficeKit.UserAccessRights.Right.Read, "")]
    [MenuListedPluginExtAttribute("KIT", "ArtikelVerwaltung", "Allgemein+Fahrzeug", "Artikel", "Fahrzeuge", "Verwalten Sie Ihre Fahrzeuge.", "#E2C10E", MenuCategorys.Artikel, "Fahrzeuge (verwalten)", "KIT2.0000", StandardScopes.Artikelverwaltung, OfficeKit.UserAccessRights.Right.Read, "")]
    public sealed partial class ArtikelVerwaltung : Wo5MasterDetailFiltered
    {
        #region Conent
        /// <summary>
        /// Rebuilds the drop-down entries of the split New button each time it opens, so they match
        /// the page selected at that moment.
        /// </summary>
        private void OkButtonNewSplit_DropDown(object sender, ContextPositionMenuArgs e)
        {
          CreateContextMenuItems(OkNavigatorContent.SelectedPage.Name);
        }
        /// <summary>
        /// Opens the row for editing only when the user has edit rights on the article scope.
        /// Clicks on the header row (row index -1) are ignored.
        /// </summary>
        private void DGVMain_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
          if(GUIHelpers.HasUserRight(StandardScopes.Artikelverwaltung, OfficeKit.UserAccessRights.Right.Edit, false))
            if(e.RowIndex != -1)
              CmdEdit.PerformExecute();
        }

        /// <summary>
        /// Shared handler for New-from-template, New-as-copy and Edit. It does nothing while a
        /// modal plugin is open, and the work runs inside CallWithoutConcurrentCalls.
        /// </summary>
        protected override void CmdNewEditRemote_FromGrid(object sender, EventArgs e)
        {
          if(!ModalPluginOpened)
          {
            CallWithoutConcurrentCalls(
                delegate()
                {
                  // Defaults for a sender that is neither a context-menu item nor an OKCommand.
                  // Both values are overwritten by the switch on ct further down.
                  Wo5MainWindow.CallMode cm = Wo5MainWindow.CallMode.EmptyNew_ResultingId;
                  // 1 .. NeuVonTemplate, 2 .. NeuAlsKopie, 3 .. Bearbeiten
                  Wo5MainWindow.CallType ct = Wo5MainWindow.CallType.NewWithSettings;
                  string contextFunctionality = string.Empty;

                  // Welcher Plugin-Aufruf getätigt wurde
                  string PluginName = string.Empty;
                  {
                    // The Freitext page shares the plain article plugin with the Artikel page;
                    // only combinations and vehicles get their own plugin.
                    if(ActualPageName == "Artikelkombination")
                      PluginName = "KIT.ArtikelKombinationDiskret";
                    else if(ActualPageName == "Fahrzeug")
                      PluginName = "KIT.FahrzeugstammDiskret";
                    else
                      PluginName = "KIT.ArtikelDiskret";
                  }

                  // A context-menu item carries its CallType in Tag. A command button is mapped by
                  // identity, and any command other than CmdNewSplit or CmdNewAsCopy is treated as
                  // Edit.
                  if(sender is KryptonContextMenuItem)
                    ct = (Wo5MainWindow.CallType)((KryptonContextMenuItem)sender).Tag;
                  else if(sender is GUITools.OKCommand)
                  {
                    // relevant, wenn es mehrere Buttons gibt, die je einer Menü-Funktionalität entsprechen
                    if(Equals(sender, CmdNewSplit))
                      ct = Wo5MainWindow.CallType.NewWithSettings;
                    else if(Equals(sender, CmdNewAsCopy))
                      ct = Wo5MainWindow.CallType.NewAsCopy;
                    else
                      ct = Wo5MainWindow.CallType.Edit;
                  }
                  string EditTypeName = string.Empty;
                  // The page name is copied unchanged into EditTypeName. An unknown page shows an
                  // error and returns before any plugin is called.
                  switch(ActualPageName)
                  {
                      case ArtikelVerwaltung.PageName_Artikel:
                          EditTypeName = ArtikelVerwaltung.PageName_Artikel;
                          break;
                      case "Freitext":
                          EditTypeName = "Freitext";
                          break;
                      case "Artikelkombination":
                          EditTypeName = "Artikelkombination";
                          break;
                      case "Fahrzeug":
                          EditTypeName = "Fahrzeug";
                          break;
                      default:
                        MessageBox.Show("Es konnte kein Artikel-Typ zu dem ausgewählten Datensatz gefunden werden", "Fehler",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                  }

                  // Each call type pairs a context keyword with a call mode. For example,
                  // NewAsCopy on the Freitext page formats CreationIdFormat with
                  // KIT.ArtikelDiskret, NeuAlsKopie, + and Freitext, and uses
                  // FromExistingNew_ResultingId. Any other call type returns without opening
                  // anything.
                  switch(ct)
                  {
                      case Wo5MainWindow.CallType.NewWithSettings:
                        contextFunctionality = string.Format(CreationIdFormat, PluginName, "NeuVonTemplate", "+", EditTypeName);
                        cm = Wo5MainWindow.CallMode.TemplateNew_ResultingId;
                        break;
                      case Wo5MainWindow.CallType.NewAsCopy:
                        contextFunctionality = string.Format(CreationIdFormat, PluginName, "NeuAlsKopie", "+", EditTypeName);
                        cm = Wo5MainWindow.CallMode.FromExistingNew_ResultingId;
                        break;
                      case Wo5MainWindow.CallType.Edit:
                        contextFunctionality = string.Format(CreationIdFormat, PluginName, "Bearbeiten", "+", EditTypeName);
                        cm = Wo5MainWindow.CallMode.Edit_NoResult;
                        break;
                      default:
                        return;
                  }

                  // Vehicles come from their own grid and are keyed by the FahrzeugID column. All
                  // other pages edit TArtikel rows from the article grid.
                  if(ActualPageName == "Fahrzeug")
                    NewEdit<TFahrzeug>(DGVMainFahrzeuge, Col_ColumnName_FahrzeugID, contextFunctionality, cm, true);
                  else
                    NewEdit<TArtikel>(DGVMainArtikel, Col_ColumnName_ArtikelID, contextFunctionality, cm, true);
                 });
          }
        }
        /// <summary>
        /// Double-clicking the detail grid edits the Vorgang that contains the article. The header
        /// row is ignored.
        /// </summary>
        private void DGVDetailEnthaltenIn_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
          if(-1 != e.RowIndex)
            CmdEditDetail_Execute(null, EventArgs.Empty);
        }
        /// <summary>
        /// Opens the Vorgang behind the current detail row. Its VorgangTyp fixed-choice id selects
        /// the configuration fragment appended to the context string.
        /// </summary>
        private void CmdEditDetail_Execute(object sender, EventArgs e)
        {
          if(!DataTableInBindingSourceTools.DataAvailable(DGVDetailEnthaltenIn.DataSource))
            return;
          // Stays -1 when the detail grid has no current DataRowView, and in that case no editor
          // is opened.
          int vorgangTypFixedChoiceID = -1;

          if(DGVDetailEnthaltenIn.DataSource != null && DGVDetailEnthaltenIn.DataSource.Position >= 0 &&
              DGVDetailEnthaltenIn.DataSource.Current is DataRowView)
            vorgangTypFixedChoiceID = (int)((DataRowView)DGVDetailEnthaltenIn.DataSource.Current).Row[FieldName_VorgangTyp_FixedChoiceID];

          string contextFunctionality = string.Format(CreationIdFormat, CompanyID_PluginID_Vorgang, "Bearbeiten", "+", PCH.GetConfigIdFragment_VorgangTyp(vorgangTypFixedChoiceID));
          if(-1 != vorgangTypFixedChoiceID)
            NewEdit<TVorgang>(DGVDetailEnthaltenIn, Col_ColumnName_VorgangID, contextFunctionality, Wo5MainWindow.CallMode.Edit_NoResult, false);
        }
        /// <summary>
        /// The Delete key in the main grid runs the same delete command as the toolbar, including
        /// its rights check.
        /// </summary>
        private void DGVMain_KeyDown(object sender, KeyEventArgs e)
        {
          if(Keys.Delete == e.KeyCode)
            CmdDelete_Execute(null, null);
        }

        /// <summary>
        /// Requires delete rights and then deletes from the grid of the active page. Every
        /// non-vehicle page uses the article grid, and the Fahrzeug page uses the vehicle grid.
        /// </summary>
        protected override void CmdDelete_Execute(object sender, EventArgs e)
        {
          if(GUIHelpers.HasUserRight(StandardScopes.Artikelverwaltung, OfficeKit.UserAccessRights.Right.Delete, true))
          {
              if(OkNavigatorContent.SelectedPage.Name != "Fahrzeug" && DataTableInBindingSourceTools.DataAvailable(DGVMainArtikel.DataSource))
              {
                  // Rows are deleted through base.Delete with the Artikel table name, the selected
                  // detail page name and AnyTable.DeleteRows as handler.
                  if(OkNavigatorContent.SelectedPage.Name == PageName_Artikel || OkNavigatorContent.SelectedPage.Name == "Freitext" || OkNavigatorContent.SelectedPage.Name == "Artikelkombination")
                      base.Delete("Artikel", DGVMainArtikel, OkNavigatorDetail.SelectedPage.Name,
                          new AnyTable.DeleteHandler(AnyTable.DeleteRows));

                  // On every non-vehicle page except Artikelkombination, this step removes
                  // set-detail rows whose ArtikelID no longer exists in TArtikel. That keeps
                  // combination entries from pointing to articles that were just deleted.
                  if(OkNavigatorContent.SelectedPage.Name != "Artikelkombination")
                  {
                      // The database access object is created on first use and then reused;
                      // PerformPrintJob fills the same field the same way.
                      if(null == dbAH)
                          dbAH = DbManager.CreateMainDbAccess("ArtV_Shared(cmdDl)");
                      StringBuilder sb = new StringBuilder();
                      sb.Append("DELETE TArtikelSetDetail.ArtikelID ");
                      sb.Append("FROM TArtikelSetDetail ");
                      sb.Append("WHERE (((TArtikelSetDetail.ArtikelID) Not In (Select ArtikelID From TArtikel)));");
                      dbAH.ExecuteQueryExt(sb.ToString());
                  }
              }
              // Vehicles are handled in a separate check because the block above excludes the
              // Fahrzeug page.
              if(OkNavigatorContent.SelectedPage.Name == "Fahrzeug" && DataTableInBindingSourceTools.DataAvailable(DGVMainFahrzeuge.DataSource))
                  base.Delete("Fahrzeug", DGVMainFahrzeuge, OkNavigatorDetail.SelectedPage.Name,
                      new AnyTable.DeleteHandler(AnyTable.DeleteRows));
            }
        }
        #endregion

        #region Drucken

        /// <summary>
        /// True when printing from the main article grid, false for the detail grid.
        /// Prepare_PrintJob, HandlePrintJob and PerformPrintJob all read it, so it must hold the
        /// intended value before a print starts.
        /// </summary>
        private bool MainCall { get { return _MainCall; } set { _MainCall = value; } }

        /// <summary>
        /// Returns true when the request was handled, or skipped because a modal plugin is open.
        /// Returns false only when the source grid chosen by MainCall has no data.
        /// </summary>
        private bool Prepare_PrintJob(object sender, EventArgs e)
        {
          if(ModalPluginOpened) return true;
          if(MainCall ? (!DataTableInBindingSourceTools.DataAvailable(DGVMainArtikel.DataSource)) : (!DataTableInBindingSourceTools.DataAvailable(DGVDetailEnthaltenIn.DataSource)))
            return false;

          // Without a context-menu sender, the default is the printer list with all prices.
          Local_CallType_Print localCt = Local_CallType_Print.Print_Main_ArtikelAllePreise_List;
          if(sender is KryptonContextMenuItem)
            localCt = (Local_CallType_Print)((KryptonContextMenuItem)sender).Tag;

          string PrintCategory = string.Empty, PrintDisplay = string.Empty;
          // Maps the page and the menu choice to a print category and a display title; the
          // category becomes part of the unique print name. On the Artikel page, a call type not
          // listed below leaves both values empty.
          switch(OkNavigatorContent.SelectedPage.Name)
          {
          case PageName_Artikel:
            if(MainCall)
              switch(localCt)
              {
                  case Local_CallType_Print.Print_Main_ArtikelAllePreise_List:
                  case Local_CallType_Print.Print_Main_ArtikelAllePreise_ListAsPDF:
                  case Local_CallType_Print.Print_Main_ArtikelAllePreise_ListAsExcel:
                      PrintCategory = "ArtikelMitAllenPreisen";
                      PrintDisplay = PrintDisplay_ArtikelMitAllenPreisen;
                      break;
                  case Local_CallType_Print.Print_Main_Preis_List:
                  case Local_CallType_Print.Print_Main_Preis_ListAsPDF:
                  case Local_CallType_Print.Print_Main_Preis_ListAsEXCEL:
                      PrintCategory = "Preise";
                      PrintDisplay = "Preise";
                      break;
                  case Local_CallType_Print.Print_Main_Artikel_List:
                  case Local_CallType_Print.Print_Main_Artikel_ListAsPDF:
                  case Local_CallType_Print.Print_Main_Artikel_ListAsEXCEL:
                      PrintCategory = "Artikel";
                      PrintDisplay = "Artikel";
                      break;
                  case Local_CallType_Print.Print_Main_Bestand_List:
                  case Local_CallType_Print.Print_Main_Bestand_ListAsPDF:
                  case Local_CallType_Print.Print_Main_Bestand_ListAsEXCEL:
                      PrintCategory = PrintCategory_Bestaende;
                      PrintDisplay = PrintDisplay_Bestaende;
                      break;
                  case Local_CallType_Print.Print_Main_Etiketten:
                      PrintCategory = "Etiketten";
                      PrintDisplay = "Etiketten";
                      break;
                  default:
                      break;
              }
            else
            {
              // Detail printing ignores the call type when choosing the category and uses the
              // page's contained-in category instead.
              PrintCategory = PrintCategory_EnthalteneArtikel;
              PrintDisplay = PrintDisplay_EnthalteneArtikel;
            }
            break;
          case "Freitext":
            if(MainCall)
            {
              PrintCategory = "Freitext";
              PrintDisplay = "Freitext";
            }
            else
            {
              PrintCategory = PrintCategory_EnthalteneFreitexte;
              PrintDisplay = PrintDisplay_EnthalteneFreitexte;
            }
            break;
          case "Artikelkombination":
            if(MainCall)
            {
              PrintCategory = "Artikelkombination";
              PrintDisplay = "Artikelkombination";
            }
            else
            {
              PrintCategory = PrintCategory_EnthalteneArtikelkombinationen;
              PrintDisplay = PrintDisplay_EnthalteneArtikelkombinationen;
            }
            break;
          // The vehicle page and unknown pages throw here, so they never reach the target switch.
          case "Fahrzeug":
            throw new NotImplementedException("Für Fahrzeuge wird der Ausdruck noch nicht unterstützt.");
          default:
            throw new NotImplementedException("Dieser Artikeltyp wird nicht unterstützt.");
          }

          // Joins the company id, the plugin id and the category with dots, so the Preise category
          // ends in .Preise.
          string uniquePrintName = string.Format("{0}.{1}.{2}", PluginInit.CompanyId, PluginInit.PluginId, PrintCategory);
          PrintJob.Targets target = PrintJob.Targets.None; // nothing yet chosen
          // The call-type suffix picks the output: a plain list or labels go to the printer, AsPDF
          // goes to PDF and AsEXCEL goes to Excel. Labels have no PDF or Excel variant, and any
          // unlisted value throws.
          switch(localCt)
          {
            case Local_CallType_Print.Print_Main_List:
            case Local_CallType_Print.Print_Main_ArtikelAllePreise_List:
            case Local_CallType_Print.Print_Main_Preis_List:
            case Local_CallType_Print.Print_Main_Artikel_List:
            case Local_CallType_Print.Print_Main_Bestand_List:
            case Local_CallType_Print.Print_Detail_List:
            case Local_CallType_Print.Print_Main_Etiketten:
              target = PrintJob.Targets.Printer; break;

            case Local_CallType_Print.Print_Main_ListAsPDF:
            case Local_CallType_Print.Print_Main_ArtikelAllePreise_ListAsPDF:
            case Local_CallType_Print.Print_Main_Preis_ListAsPDF:
            case Local_CallType_Print.Print_Main_Artikel_ListAsPDF:
            case Local_CallType_Print.Print_Main_Bestand_ListAsPDF:
            case Local_CallType_Print.Print_Detail_ListAsPDF:
              target = PrintJob.Targets.PDF; break;

            case Local_CallType_Print.Print_Main_ListAsEXCEL:
            case Local_CallType_Print.Print_Main_ArtikelAllePreise_ListAsExcel:
            case Local_CallType_Print.Print_Main_Preis_ListAsEXCEL:
            case Local_CallType_Print.Print_Main_Artikel_ListAsEXCEL:
            case Local_CallType_Print.Print_Main_Bestand_ListAsEXCEL:
            case Local_CallType_Print.Print_Detail_ListAsEXCEL:
              target = PrintJob.Targets.Excel; break;
            default:
              throw new NotImplementedException("Diese Druck-Ausgabe wird nicht unterstützt.");
          }

          // PrintContext is written under PrintLock before PrintList runs, because PerformPrintJob
          // later reads it to choose the dialog and the data set.
          if(target != PrintJob.Targets.None)
            lock(PrintLock)
            {
              PrintContext = localCt;

              // Labels use the Label job type; every other choice prints as a List.
              if(PrintContext == Local_CallType_Print.Print_Main_Etiketten)
                PrintList(uniquePrintName, PrintDisplay, target, PrintJob.Types.Label, null);
              else
                PrintList(uniquePrintName, PrintDisplay, target, PrintJob.Types.List, null);
            }

          return true;
        }

        /// <summary>
        /// Lets the user choose between all rows and selected rows, and presets that choice from
        /// the grid MainCall selects. The extra target passed in is replaced by None for the base
        /// call.
        /// </summary>
        protected override KitPrintJobResult HandlePrintJob(IPrintAdapter PA, PrintJob PJ, bool performPrint = true, PrintJob.Targets extra = PrintJob.Targets.None)
        {
          PJ.AllowSelectAllOrSelected = true;

          if(MainCall)
            PJ.PrintSelectedOnly = Preset_PrintSelectedOnly(DGVMainArtikel);
          else
            PJ.PrintSelectedOnly = Preset_PrintSelectedOnly(DGVDetailEnthaltenIn);

          return base.HandlePrintJob(PA, PJ, performPrint, PrintJob.Targets.None);
        }
        /// <summary>
        /// Builds the data for the document. For the main grid it may ask for a price group and net
        /// or gross, then chooses the data set. For the detail grid it adds header values of the
        /// current article and prints the contained-in rows.
        /// </summary>
        protected override KitPrintJobResult PerformPrintJob(IPrintAdapter PA, PrintJob PJ, FSDS Data)
        {
          #region Main-Content
          if(MainCall)
          {
            // default-werte artikel
            int preisgruppe = 1;
            bool isNetto = true;

            // The price-group dialog appears only for price lists and labels, and never on the
            // combinations page. Cancelling returns UserAborted before any data is collected.
            if(OkNavigatorContent.SelectedPage.Name != "Artikelkombination")
              if(PrintContext == Local_CallType_Print.Print_Main_Preis_List
              || PrintContext == Local_CallType_Print.Print_Main_Preis_ListAsPDF
              || PrintContext == Local_CallType_Print.Print_Main_Preis_ListAsEXCEL
              || PrintContext == Local_CallType_Print.Print_Main_Etiketten)
              {
                  ArtikelListChoices choices = new ArtikelListChoices();
                  if(DialogResult.OK == choices.ShowDialog(this))
                  {
                    // The choice reaches the document as special data under Dokument.Spezialdaten.
                    // preisgruppe and isNetto are also kept for the label prices computed below.
                    Dictionary<string, object> dictSpecial = new Dictionary<string, object>();
                    isNetto = choices.RbNetto.Checked;
                    preisgruppe = (int)choices.CbxPreisgruppe.SelectedValue;
                    dictSpecial.Add(cEinzelpreise_Netto, isNetto);
                    dictSpecial.Add(cPreisgruppe, preisgruppe);
                    PJ.ExtraSettings["Dokument.Spezialdaten"] = dictSpecial;
                    choices.Dispose();
                  }
                  else
                  {
                      choices.Dispose();
                      return KitPrintJobResult.UserAborted;
                  }
              }

            // FSDS Podukt (kann auch DataSet in DataSet enthalten)
            if(OkNavigatorContent.SelectedPage.Name == "Freitext")
              return base.PerformPrintJob(PA, PJ, GetSortedFilteredDataSet(DGVMainArtikel, GetDataRowsToProceed(DGVMainArtikel, !PJ.PrintSelectedOnly)));

            // FSDS Produkt (kann auch DataSet in DataSet enthalten)
            FSDS LDS;
            // The Freitext page has already returned with its grid's sorted, filtered rows. For
            // the other pages, all-prices lists use the special all-prices data set and every
            // other list uses the Artikel data set. Both are restricted to all rows or only the
            // selected ones, per PJ.PrintSelectedOnly.
            if(PrintContext == Local_CallType_Print.Print_Main_ArtikelAllePreise_List
                    || PrintContext == Local_CallType_Print.Print_Main_ArtikelAllePreise_ListAsPDF
                    || PrintContext == Local_CallType_Print.Print_Main_ArtikelAllePreise_ListAsExcel)
              LDS = Get_SpecialDS("ArtikelMitAllenPreisen", GetDataRowsToProceed(DGVMainArtikel, !PJ.PrintSelectedOnly), true);
            else
              LDS = GetSortedFilteredDataSet(GetDataSet("Artikel"), GetDataRowsToProceed(DGVMainArtikel, !PJ.PrintSelectedOnly), true);

            // find the price to print
            FSDS Data2;
            // Labels need one flat table: the Artikel table from LDS gets a Preis VK column filled
            // from the VK price table for the chosen price group.
            if(PrintContext == Local_CallType_Print.Print_Main_Etiketten)
            {
              // one table only: Artikel, but with column Preis VK
              Data2 = new FSDS("ArtikelEtiketten");
              DataTable dtArtikel = LDS.Tables[TableName_Artikel];
              DataTable dtPreise = LDS.Tables[TableName_ArtikelPreisVK];

              // extract valid artikel only and erase any further columns
              DataSetHelpers.ExtractFromDataSet(dtArtikel);

              // The column is created without a type, so it takes the DataColumn default of string
              // and holds each price in text form.
              DataColumn dcArtikelPreis = new DataColumn("Preis VK");
              dtArtikel.Columns.Add(dcArtikelPreis);

              // The price-group column is looked up by cPreisgruppe in the price table, so the
              // filter below uses its actual column name.
              string preisgruppeCName = DataColumnParser.FindColumn(cPreisgruppe, dtPreise).ColumnName;

              // For example, article 42 and price group 2 give a filter on article id 42 and price
              // group 2. Exactly one match writes its net or gross VK; no match or several matches
              // write 0.
              for(int i = 0; i < dtArtikel.Rows.Count; i++)
              {
                DataRow[] drsResult = dtPreise.Select(string.Format("{0}={1} AND {2}={3}", Col_ColumnName_ArtikelID, (int)dtArtikel.Rows[i][Col_ColumnName_ArtikelID], preisgruppeCName, preisgruppe));
                if(null != drsResult && 1 == drsResult.Length)
                {
                  DataRow artikelpreis = drsResult[0];
                  if(isNetto)
                    dtArtikel.Rows[i][dcArtikelPreis] = IDH.GetDouble(Col_NettoVK.ColumnName, artikelpreis);
                  else
                    dtArtikel.Rows[i][dcArtikelPreis] = IDH.GetDouble(Col_BruttoVK.ColumnName, artikelpreis);
                }
                else
                  dtArtikel.Rows[i][dcArtikelPreis] = 0;
              }

              // The label data set holds only this article table; the price table is not passed
              // on.
              Data2.Tables.Add(dtArtikel);
            }
            else
              Data2 = LDS;

            // create document
            return base.PerformPrintJob(PA, PJ, Data2);
          }
          #endregion

        #region Detail-Content
          // Preset: Titel in Ausdruck einfügen
          else
          {
            // Detail printing takes its header data from the article currently selected in the
            // main grid. A key of -1 skips the header lookup.
            TypedTableTypedKey<TArtikel, int> pkArticle = GetPrimaryKeyOfCurrentRow<TArtikel>(DGVMainArtikel);
            if(-1 != (int)pkArticle.Key)
            {
              // Get Artikel-Data
              Dictionary<string, object> d_Param = new Dictionary<string, object>();
              DataTable dt_SD_Artikel = new DataTable();

              // On the Artikel page, the query also joins the unit and VAT fixed choices, adding
              // the Einheit, MWSt Bezeichnung and MWSt columns. Other pages read only number and
              // name.
              if(OkNavigatorContent.SelectedPage.Name == PageName_Artikel)
                sqlSelect = string.Format(@"SELECT TArtikel.Nummer, TArtikel.Bezeichnung, TArtikelEinheit_FixedChoice.Bezeichnung AS Einheit, TArtikelMWSt_FixedChoice.Bezeichnung AS [MWSt Bezeichnung], TArtikelMWSt_FixedChoice.Wert AS MWSt FROM (TArtikel INNER JOIN TArtikelEinheit_FixedChoice ON TArtikel.ArtikelEinheit_FixedChoiceID = TArtikelEinheit_FixedChoice.ArtikelEinheit_FixedChoiceID) INNER JOIN TArtikelMWSt_FixedChoice ON TArtikel.ArtikelMWSt_FixedChoiceID = TArtikelMWSt_FixedChoice.ArtikelMWSt_FixedChoiceID WHERE (((TArtikel.ArtikelID)={0}));", (int)pkArticle.Key);
              else
                sqlSelect = string.Format(@"SELECT TArtikel.Nummer, TArtikel.Bezeichnung FROM TArtikel WHERE (((TArtikel.ArtikelID)={0}));", (int)pkArticle.Key);
              
              if(null == dbAH)
                  dbAH = DbManager.CreateMainDbAccess("ArtV_Shared(PPJ)");
              // The header values are used only when exactly one row comes back. Each column
              // becomes a d_Param entry named after the column, and the result replaces any
              // special data stored under the same key.
              dbAH.FillTable(dt_SD_Artikel, sqlSelect);
              // Fill to d_Param
              if(null != dt_SD_Artikel && 1 == dt_SD_Artikel.Rows.Count)
              {
                  foreach(DataColumn dc in dt_SD_Artikel.Columns)
                      d_Param.Add(dc.ColumnName, dt_SD_Artikel.Rows[0][dc]);
                  
                  if(d_Param.Count > 0) // set preset values from Stammdaten for use with "Print Document"-command
                      PJ.ExtraSettings["Dokument.Spezialdaten"] = d_Param;
              }
            }
            // The detail print runs whether or not header data was found, with all or only the
            // selected rows of the detail grid.
            return base.PerformPrintJob(PA, PJ, GetSortedFilteredDataSet(DGVDetailEnthaltenIn, GetDataRowsToProceed(DGVDetailEnthaltenIn, !PJ.PrintSelectedOnly)));
          }
        #endregion
        }
        #endregion
    }
    #endregion
}
