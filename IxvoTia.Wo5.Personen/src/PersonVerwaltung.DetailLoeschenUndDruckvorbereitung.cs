/*
 * Handles deleting rows or linked files from the selected detail page of the person form, and
 * prepares print and export jobs for its main or detail grids. The delete handler branches on the
 * selected detail page. Vorgaenge and Korrespondenz rows are removed through AnyTable.DeleteRows
 * while InsideDbUpdateLock is held and InsideDbUpdate names the data set being changed, and the
 * returned rows then drop matching window-history entries. Linked files are deleted from disk.
 * Prepare_PrintJob uses MainCall to pick the main or detail grid, derives a call type, and maps it
 * to a print category, display name and output target before calling PrintList under PrintLock.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.IO;
using System.Windows.Forms;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using static IxvoTia.OfficeKit.HistoryService;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Remoting;
using IxvoTia.OfficeKit.Remoting.Helpers;
using IxvoTia.OfficeKit.Security;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Personen;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using SimmoTech.Utils.Data;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Krypton.Navigator;
#endregion

namespace IxvoTia.Wo5.Personen
{
  public sealed partial class PersonVerwaltung : Wo5MasterDetailFiltered
  {
    /// <summary>
    /// Deletes the selection on the active detail page. Any page other than Vorgaenge or linked
    /// files falls through to the Korrespondenz branch. The affected grid is refreshed after the
    /// database branches, and after a file has been deleted.
    /// </summary>
    private void CmdDeleteDetail_Execute( object sender, EventArgs e )
    {
      // Only the two database branches set this. It decides the message shown by
      // InformDeletionResult.
      bool DeletedOne = false;

      if ( OkNavigatorDetail.SelectedPage.Name == PageName_PageDetailVorgaenge )
      {
        // Vorgaenge deletion is gated by the MahnWesen delete right. The other two branches check
        // the Adressen right instead.
        if ( DGVDetailVorgaenge.DataSource.DataAvailable() &&
            GUIHelpers.HasUserRight( StandardScopes.MahnWesen, OfficeKit.UserAccessRights.Right.CanDelete, true ) )
          if ( ConfirmDeletion( DGVDetailVorgaenge, false ) )
            lock ( InsideDbUpdateLock )
            {
              // Marks which data set is being updated while the lock is held. The outer finally
              // resets it to null on every exit, including the early return below.
              InsideDbUpdate = DataSetKey_Vorgaenge;

              try
              {
                DataRow[] RightRows = GetDataRowsToProceed( DGVDetailVorgaenge, false );
                // The filter may replace RightRows through ref. A false result aborts before the
                // cursor or painting has been touched, so only the outer finally runs.
                if ( !GUIHelpers.shouldDeletePurifiedVorgangRows( "_ve_fs_Vorgangsnummer", "_v_fs_VorgangTyp_FixedChoiceID", ref RightRows, false ) )
                  return;

                Cursor.Current = Cursors.WaitCursor;
                // Painting stays suspended while rows disappear. The inner finally always resumes
                // it.
                DGVDetailVorgaenge.SuspendPaint();

                try
                {
                  // DeleteRows fills this map. RemoveWindowHistoryEntries reads it by the full
                  // type names of TVorgang, TPerson and TKorrespondenz.
                  Dictionary<string, List<DataRow>> DeletedRows = new Dictionary<string, List<DataRow>>();
                  AnyTable.CleanUpUsedDataSetHandler CleanUp;
                  // Returns whether at least one row was deleted, and hands back a CleanUp
                  // delegate that is invoked after the result has been reported.
                  DeletedOne = AnyTable.DeleteRows( null, RightRows, false, DeletedRows, out CleanUp );
                  if ( DeletedOne )
                  {
                    DGVDetailVorgaenge.ClearSelection();
                    RemoveWindowHistoryEntries( DeletedRows );
                  }
                  // The cursor is reset here as well as in finally, so the default cursor is
                  // already back while the deletion result is reported.
                  Cursor.Current = Cursors.Default;
                  InformDeletionResult( DeletedOne );
                  // Reached only when nothing above has thrown. On an exception the finally blocks
                  // still restore painting and refresh the page, but CleanUp is not called.
                  CleanUp();
                  return;
                }
                finally
                {
                  Cursor.Current = Cursors.Default;
                  DGVDetailVorgaenge.ResumePaint();
                  // In this branch the refresh runs while InsideDbUpdate still holds
                  // DataSetKey_Vorgaenge, because the outer finally clears it afterwards.
                  UpdateOnDemandDetailDataHandler( Wo5MasterDetailFiltered.TriggerTyp.ActualDetailPage, RefreshData.IfNeeded, OkNavigatorDetail.SelectedPage.Name );
                }
              }
              finally
              {
                InsideDbUpdate = null;
              }
            }
      }
      else if ( OkNavigatorDetail.SelectedPage.Name == PageName_PageDetailVerknuepfteDateien )
      {
        if ( GUIHelpers.HasUserRight( StandardScopes.Adressen, OfficeKit.UserAccessRights.Right.CanDelete, true ) )
          if ( DGVDetailVerknuepfteDateien.Rows.Count > 0 && DGVDetailVerknuepfteDateien.CurrentRow != null )
            if ( MessageBox.Show( "Soll die ausgewählte Datei wirklich gelöscht werden?", "Verknüpfte Dateien",
                                  MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2 ) == DialogResult.OK )
              if ( DGVDetailVerknuepfteDateien.CurrentRow.Cells[ "colDateiPath" ].Value.ToString() is { } file )
              {
                File<OFAdmin>.Delete( file );
                // The grid is refreshed right after the file is gone, before its folder is
                // examined.
                UpdateOnDemandDetailDataHandler( Wo5MasterDetailFiltered.TriggerTyp.ActualDetailPage, RefreshData.IfNeeded, OkNavigatorDetail.SelectedPage.Name );
                var d = Directory<OFAdmin>.GetDirectories(Path.GetDirectoryName(file));
                var f = Directory<OFAdmin>.GetFiles(Path.GetDirectoryName(file));
                // The containing folder is removed only when it has neither subfolders nor files
                // left. A folder that still holds other linked files is kept.
                if ( d.Length == 0 && f.Length == 0)
                  Directory<OFAdmin>.Delete(Path.GetDirectoryName(file));
              }
      }
      else
      {
        if ( DGVDetailKorrespondenz.DataSource.DataAvailable() &&
            GUIHelpers.HasUserRight( StandardScopes.Adressen, OfficeKit.UserAccessRights.Right.CanDelete, true ) )
          if ( ConfirmDeletion( DGVDetailKorrespondenz, false ) )
            lock ( InsideDbUpdateLock )
            {
              // The same lock and marker scheme as the Vorgaenge branch. Here painting is
              // suspended before the try, and there is no row filter.
              InsideDbUpdate = DataSetKey_Korrespondenz;
              DGVDetailKorrespondenz.SuspendPaint();

              try
              {
                Cursor.Current = Cursors.WaitCursor;
                Dictionary<string, List<DataRow>> DeletedRows = new Dictionary<string, List<DataRow>>();
                AnyTable.CleanUpUsedDataSetHandler CleanUp;
                DeletedOne = AnyTable.DeleteRows( null, GetDataRowsToProceed( DGVDetailKorrespondenz, false ), false, DeletedRows, out CleanUp );
                if ( DeletedOne )
                {
                  DGVDetailKorrespondenz.ClearSelection();
                  RemoveWindowHistoryEntries( DeletedRows );
                }
                Cursor.Current = Cursors.Default;
                InformDeletionResult( DeletedOne );
                CleanUp();
                return;
              }
              finally
              {
                DGVDetailKorrespondenz.ResumePaint();
                InsideDbUpdate = null;
                // Unlike the Vorgaenge branch, this refresh runs after InsideDbUpdate has been
                // cleared.
                UpdateOnDemandDetailDataHandler( Wo5MasterDetailFiltered.TriggerTyp.ActualDetailPage, RefreshData.IfNeeded, OkNavigatorDetail.SelectedPage.Name );
              }
            }
      }

    }

    /// <summary>
    /// Removes window-history entries for deleted Vorgang, Person and Korrespondenz records. Each
    /// type is looked up by its full type name, and types absent from the map are skipped.
    /// </summary>
    private void RemoveWindowHistoryEntries( Dictionary<string, List<DataRow>> DeletedRows )
    {
      string ContextID = String.Empty;
      List<DataRow> DeletedRecords;

      if ( DeletedRows.TryGetValue( typeof( TVorgang ).FullName, out DeletedRecords ) )
      {
        // The format yields "KIT.VorgangDiskret.Bearbeiten+". The other two blocks build the same
        // pattern for PersonDiskret and KorrespondenzDiskret.
        ContextID = string.Format( "KIT.VorgangDiskret.{0}{1}", "Bearbeiten", "+" );

        foreach ( DataRow dRow in DeletedRecords )
        {
          // The history key is the value of the first primary-key column that EnsurePrimaryKey
          // reports for the row's table. A composite key contributes only its first column.
          TableKey Original = new TableKey( dRow[ DbManager.EnsurePrimaryKey( dRow.Table, false )[ 0 ] ] );
          WindowHistoryPusher.RemoveEntry( ContextID, Original );
        }
      }

      if ( DeletedRows.TryGetValue( typeof( TPerson ).FullName, out DeletedRecords ) )
      {
        ContextID = string.Format( "KIT.PersonDiskret.{0}{1}", "Bearbeiten", "+" );

        foreach ( DataRow dRow in DeletedRecords )
        {
          TableKey Original = new TableKey( dRow[ DbManager.EnsurePrimaryKey( dRow.Table, false )[ 0 ] ] );
          WindowHistoryPusher.RemoveEntry( ContextID, Original );
        }
      }

      if ( DeletedRows.TryGetValue( typeof( TKorrespondenz ).FullName, out DeletedRecords ) )
      {
        ContextID = string.Format( "KIT.KorrespondenzDiskret.{0}{1}", "Bearbeiten", "+" );

        foreach ( DataRow dRow in DeletedRecords )
        {
          TableKey Original = new TableKey( dRow[ DbManager.EnsurePrimaryKey( dRow.Table, false )[ 0 ] ] );
          WindowHistoryPusher.RemoveEntry( ContextID, Original );
        }
      }
    }

    /// <summary>
    /// Chooses between the main grids and the detail grids in Prepare_PrintJob.
    /// </summary>
    bool MainCall
    {
      get { return _MainCall; }
      set { _MainCall = value; }
    }

    /// <summary>
    /// Returns true when a modal plugin is open, since nothing is printed then. Returns false when
    /// the relevant grid has no data, and true once a print job has been handed on.
    /// </summary>
    private bool Prepare_PrintJob( object sender, EventArgs e )
    {
      // Modaler Dialog darf nicht offen sein
      if ( ModalPluginOpened )
        return true;

      // Stays the call type unless the own-persons page or a context-menu item's Tag overrides it
      // below.
      Local_CallType_PrintSend CallType = Local_CallType_PrintSend.Print_Main_List;

      if ( MainCall )
      {
        // The main check picks the foreign or the own persons grid, based on ActualPageName.
        if ( ActualPageName != PageName_Eigen )
        {
          if ( !DGVMainPersonenFremd.DataSource.DataAvailable() )
            return false;
        }
        else
        {
          if ( !DGVMainPersonenEigen.DataSource.DataAvailable() )
            return false;
        }
      }
      else
      {
        // Detail pages missing from this switch pass without a data check.
        switch ( this.OkNavigatorDetail.SelectedPage.Name )
        {
          case PageName_PageDetailVorgaenge:
          {
            if ( !DGVDetailVorgaenge.DataSource.DataAvailable() )
              return false;
            break;
          }
          case PageName_PageDetailKorrespondenz:
          {
            if ( !DGVDetailKorrespondenz.DataSource.DataAvailable() )
              return false;
            break;
          }
          case PageName_PageDetailUmsaetze:
          {
            if ( !DGVDetailUmsaetze.DataSource.DataAvailable() )
              return false;
            break;
          }
          case PageName_PageDetailOffenePosten:
          {
            if ( !DGVDetailOffenePosten.DataSource.DataAvailable() )
              return false;
            break;
          }
          case PageName_PageDetailArtikel0:
          {
            if ( !DGVDetailArtikel0.DataSource.DataAvailable() )
              return false;
            break;
          }
          case PageName_PageDetailKundenVonV:
          {
            if ( !DGVDetailKundenVonV.DataSource.DataAvailable() )
              return false;
            break;
          }
          case PageName_PageDetailArtikel:
          {
            if ( ActualPageName == PageName_Kunden )
            {
              if ( !DGVDetailArtikel.DataSource.DataAvailable() )
                return false;
            }
            else
            {
              if ( !DGVDetailArtikel1.DataSource.DataAvailable() )
                return false;
            }
            break;
          }
          // The Autos page passes this check, but the category switch below has no Autos case.
          // Printing from it reaches that switch's default and throws.
          case PageName_PageDetailAutos:
          {
            if ( !DGVDetailAutos.DataSource.DataAvailable() )
              return false;
            break;
          }
          default:
            break;
        }
      }

      // The own-persons page always prints business cards, whatever the sender's Tag holds.
      if ( OkNavigatorContent.SelectedPage.Name == PageName_Eigen )
      {
        CallType = Local_CallType_PrintSend.Print_Main_Visitenkarten;
      }
      else
      {
        // A context-menu item carries its call type in Tag. Any other sender, such as a toolbar
        // button, keeps Print_Main_List.
        if ( sender is KryptonContextMenuItem )
          CallType = (Local_CallType_PrintSend)( sender as KryptonContextMenuItem ).Tag;
      }

      string PrintCategory = string.Empty;
      string PrintDisplay = string.Empty;
      // In main mode the category follows the call type. In detail mode it follows the selected
      // detail page, and the call type only splits the supplier-article case.
      if ( MainCall )
      {
        switch ( CallType )
        {
          case Local_CallType_PrintSend.Print_Main_Visitenkarten:
          {
            PrintCategory = PrintCategory_VKarten;
            PrintDisplay = PrintDisplay_VKarten;
            break;
          }
          case Local_CallType_PrintSend.Print_Main_List:
          case Local_CallType_PrintSend.Print_Main_ListAsPDF:
          case Local_CallType_PrintSend.Print_Main_ListAsEXCEL:
          {
            PrintCategory = "Adressen";
            PrintDisplay = "Adressen";
            break;
          }
          case Local_CallType_PrintSend.Print_Main_Stammdaten:
          case Local_CallType_PrintSend.Print_Main_StammdatenAsPDF:
          case Local_CallType_PrintSend.Print_Main_StammdatenAsEXCEL:
          {
            PrintCategory = PrintCategory_Stammdaten;
            PrintDisplay = PrintDisplay_Stammdaten;
            break;
          }
          case Local_CallType_PrintSend.Print_Main_Stammdaten_JedesAufSeite:
          case Local_CallType_PrintSend.Print_Main_StammdatenAsPDF_JedesAufSeite:
          case Local_CallType_PrintSend.Print_Main_StammdatenAsEXCEL_JedesAufSeite:
          {
            PrintCategory = PrintCategory_Stammdaten_JedesAufSeite;
            PrintDisplay = PrintDisplay_Stammdaten_JedesAufSeite;
            break;
          }
          case Local_CallType_PrintSend.Print_Main_Eti70x50_8_MitStammdaten:
          {
            PrintCategory = PrintCategory_Eti70x50_8_MitStammdaten;
            PrintDisplay = PrintDisplay_Eti70x50_8_MitStammdaten;
            break;
          }
          case Local_CallType_PrintSend.Print_Main_Eti70x50_8_MitLieferdaten:
          {
            PrintCategory = PrintCategory_Eti70x50_8_MitLieferdaten;
            PrintDisplay = PrintDisplay_Eti70x50_8_MitLieferdaten;
            break;
          }
          case Local_CallType_PrintSend.Print_Main_Eti70x42_2_MitStammdaten:
          {
            PrintCategory = PrintCategory_Eti70x42_2_MitStammdaten;
            PrintDisplay = PrintDisplay_Eti70x42_2_MitStammdaten;
            break;
          }
          case Local_CallType_PrintSend.Print_Main_Eti70x42_2_MitLieferdaten:
          {
            PrintCategory = PrintCategory_Eti70x42_2_MitLieferdaten;
            PrintDisplay = PrintDisplay_Eti70x42_2_MitLieferdaten;
            break;
          }
          case Local_CallType_PrintSend.Print_Main_Eti148x105_MitStammdaten:
          {
            PrintCategory = PrintCategory_Eti148x105_MitStammdaten;
            PrintDisplay = PrintDisplay_Eti148x105_MitStammdaten;
            break;
          }
          case Local_CallType_PrintSend.Print_Main_Eti148x105_MitLieferdaten:
          {
            PrintCategory = PrintCategory_Eti148x105_MitLieferdaten;
            PrintDisplay = PrintDisplay_Eti148x105_MitLieferdaten;
            break;
          }
          default:
            // Call types not listed here, including the Print_Detail_ values, throw when MainCall
            // is set.
            throw new NotImplementedException( "Dieser Vorgangstyp wird nicht unterstützt." );
        }
      }
      else
      {
        switch ( this.OkNavigatorDetail.SelectedPage.Name )
        {
          case PageName_PageDetailVorgaenge:
          {
            PrintCategory = PrintCategory_Vorgaenge;
            PrintDisplay = PrintDisplay_Vorgaenge;
            break;
          }
          case PageName_PageDetailKorrespondenz:
          {
            PrintCategory = "Schriftverkehr";
            PrintDisplay = "Schriftverkehr";
            break;
          }
          case PageName_PageDetailUmsaetze:
          {
            PrintCategory = PrintCategory_Umsaetze;
            PrintDisplay = "Umsätze";
            break;
          }
          case PageName_PageDetailArtikel0:
          {
            PrintCategory = PrintCategory_ArtikelBezug_Kunde;
            PrintDisplay = PrintDisplay_ArtikelAngeboten_Kunde;
            break;
          }
          case PageName_PageDetailArtikel:
          {
            // On the customers page the article tab prints purchase references. For suppliers, the
            // three ArtikelAllePreise call types switch to the all-prices report.
            if ( this.ActualPage.Name == PageName_Kunden )
            {
              PrintCategory = PrintCategory_ArtikelBezug_Kunde;
              PrintDisplay = PrintDisplay_ArtikelBezug_Kunde;
            }
            else
            {
              if ( CallType is Local_CallType_PrintSend.Print_Detail_ArtikelAllePreise_List or
                  Local_CallType_PrintSend.Print_Detail_ArtikelAllePreise_ListAsPDF or
                  Local_CallType_PrintSend.Print_Detail_ArtikelAllePreise_ListAsExcel )
              {
                PrintCategory = PrintCategory_ArtikelMitAllenPreisenVon_Lieferant;
                PrintDisplay = PrintDisplay_ArtikelMitAllenPreiseVon_Lieferant;
              }
              else
              {
                PrintCategory = PrintCategory_ArtikelVon_Lieferant;
                PrintDisplay = PrintDisplay_ArtikelVon_Lieferant;
              }
            }
            break;
          }
          case PageName_PageDetailKundenVonV:
          {
            PrintCategory = "KundenVonV";
            PrintDisplay = PrintDisplay_KundenVon_Vertreter;
            break;
          }
          case PageName_PageDetailOffenePosten:
          {
            PrintCategory = PrintCategory_OffenePosten;
            PrintDisplay = PrintDisplay_OffenePosten;
            break;
          }
          default:
            // Any detail page without a mapping throws, Autos included.
            throw new NotImplementedException( "Von dieser Detailseite aus kann nicht gedruckt werden." );
        }
      }

      // Example: with PrintCategory "Adressen" the path becomes CompanyId.PluginId.Adressen.
      string ContextPath = string.Format( "{0}.{1}.{2}", PluginInit.CompanyId, PluginInit.PluginId, PrintCategory );
      PrintJob.Targets DestinationType = PrintJob.Targets.None;
      // Maps the call type to an output target. A detail print triggered without a menu Tag keeps
      // Print_Main_List and therefore goes to the printer.
      switch ( CallType )
      {
        case Local_CallType_PrintSend.Print_Main_List:
        case Local_CallType_PrintSend.Print_Detail_List:
        case Local_CallType_PrintSend.Print_Main_Stammdaten:
        case Local_CallType_PrintSend.Print_Main_Eti70x50_8_MitStammdaten:
        case Local_CallType_PrintSend.Print_Main_Eti70x42_2_MitStammdaten:
        case Local_CallType_PrintSend.Print_Main_Eti148x105_MitStammdaten:
        case Local_CallType_PrintSend.Print_Main_Visitenkarten:
        case Local_CallType_PrintSend.Print_Main_Stammdaten_JedesAufSeite:
        case Local_CallType_PrintSend.Print_Main_Eti70x50_8_MitLieferdaten:
        case Local_CallType_PrintSend.Print_Main_Eti70x42_2_MitLieferdaten:
        case Local_CallType_PrintSend.Print_Main_Eti148x105_MitLieferdaten:
        case Local_CallType_PrintSend.Print_Detail_ArtikelAllePreise_List:
        {
          DestinationType = PrintJob.Targets.Printer;
          break;
        }
        case Local_CallType_PrintSend.Print_Main_ListAsPDF:
        case Local_CallType_PrintSend.Print_Detail_ListAsPDF:
        case Local_CallType_PrintSend.Print_Main_StammdatenAsPDF:
        case Local_CallType_PrintSend.Print_Main_StammdatenAsPDF_JedesAufSeite:
        case Local_CallType_PrintSend.Print_Detail_ArtikelAllePreise_ListAsPDF:
        {
          DestinationType = PrintJob.Targets.PDF;
          break;
        }
        case Local_CallType_PrintSend.Print_Main_ListAsEXCEL:
        case Local_CallType_PrintSend.Print_Detail_ListAsEXCEL:
        case Local_CallType_PrintSend.Print_Main_StammdatenAsEXCEL:
        case Local_CallType_PrintSend.Print_Main_StammdatenAsEXCEL_JedesAufSeite:
        case Local_CallType_PrintSend.Print_Detail_ArtikelAllePreise_ListAsExcel:
        {
          DestinationType = PrintJob.Targets.Excel;
          break;
        }
        default:
          throw new NotImplementedException( "Diese Druck-Ausgabe wird nicht unterstützt." );
      }

      // Each case that does not throw sets a target other than None, so this block runs whenever
      // the switch above completes.
      if ( DestinationType != PrintJob.Targets.None )
      {
        lock ( PrintLock )
        {
          // PrintContext records the call type under PrintLock before PrintList runs. Labels,
          // business cards and lists are all passed with PrintJob.Types.List.
          PrintContext = CallType;
          if ( CallType == Local_CallType_PrintSend.Print_Main_Eti70x50_8_MitStammdaten ||
               CallType == Local_CallType_PrintSend.Print_Main_Eti70x42_2_MitStammdaten ||
               CallType == Local_CallType_PrintSend.Print_Main_Eti148x105_MitStammdaten ||
               CallType == Local_CallType_PrintSend.Print_Main_Eti70x50_8_MitLieferdaten ||
               CallType == Local_CallType_PrintSend.Print_Main_Eti70x42_2_MitLieferdaten ||
               CallType == Local_CallType_PrintSend.Print_Main_Eti148x105_MitLieferdaten ||
               CallType == Local_CallType_PrintSend.Print_Main_Visitenkarten
             )
            PrintList( ContextPath, PrintDisplay, DestinationType, PrintJob.Types.List, null );
          else
            PrintList( ContextPath, PrintDisplay, DestinationType, PrintJob.Types.List, null );
        }
      }
      return true;
    }
  }
}
