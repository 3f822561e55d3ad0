/*
 * Handles printing and e-mailing for the open-items view and its dunning letters. Print commands
 * set a call type and reset the dunning flags before starting a list print. PerformPrintJob then
 * follows one of two paths. If a dunning flag is set, it builds a one-row dataset for the current
 * item, prepares new or existing dunning data, prints it, and writes back a touch date. Otherwise
 * it prints the sorted, filtered open-items rows.
 */
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Remoting;
using IxvoTia.OfficeKit.Remoting.Data;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.WinForms;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace IxvoTia.Wo5.Buchhaltung
{
    public sealed partial class OffenePostenVerwaltung : Wo5MasterDetailFiltered,IBankauszugGridAccess
    {

        /// <summary>
        /// Also runs when a dunning print finishes in the background, so the write-back to the
        /// database has to happen after the base print returns.
        /// </summary>
        protected override KitPrintJobResult PerformPrintJob( IPrintAdapter PA, PrintJob PJ, FastSerializableDataSet Data )
        {
            KitPrintJobResult res = default( KitPrintJobResult ); //In case of Background Mahnungsdruck: UpdateDataSet needs to be done after PrintJob
            const int nullconst = -1;
            int MahnungsAktionOfflinedokumentData_MahnungsdokumentId = nullconst;
            int MahnungsAktionOfflinedokumentData_OriginaldokumentId = nullconst;
            GetNeededMahnungAktionDetails( ref MahnungsAktionOfflinedokumentData_MahnungsdokumentId, ref MahnungsAktionOfflinedokumentData_OriginaldokumentId );
            // The two flags are set elsewhere. Prepare_PrintJob clears both, so a plain list print
            // always takes the else branch.
            if( CreateMahndetails || PrintCopyOfMahnDetail ) {

                int vId = ( int )GetPrimaryKeyOfCurrentRow<TVorgang>( DGVMainOffenePosten ).Key;

                FastSerializableDataSet F_DSForMahnung = GetDataSet_Mahnung( vId, DGVMainOffenePosten.CurrentRow );
                try {
                    // The callback shows errors with only an OK button. Other messages get OK and
                    // Cancel, so the helper can read a cancel as a decision.
                    MahnHelper MH = new MahnHelper( F_DSForMahnung, DGVMainOffenePosten.DataSource, ( string m, string h, bool iserr ) => ModalDialogUIHandling.ConvertDialogResult( MessageBox.Show( m, h, iserr ? MessageBoxButtons.OK : MessageBoxButtons.OKCancel,
                                  iserr ? MessageBoxIcon.Error : MessageBoxIcon.Information ) ) );

                    int? EigenId = null;
                    if( CreateMahndetails ) {
                        // Starts a new dunning record at the wanted dunning level. Any failure,
                        // here or below, returns PrintingError, but the finally block still cleans
                        // the dataset.
                        if( !MH.PrepareNew( vId,( TVorgangMahnungStufe_FixedChoice.ID ) wantedMahnstufe ) ) {
                            return KitPrintJobResult.PrintingError;
                        }
                        // The sender's own data is stored on the new record only for non-e-mail
                        // targets. For e-mail, EigenId stays null.
                        if( PJ.OutputTarget != PrintJob.Targets.Email ) {
                            EigenId = MH.PersistPersonEigenToNew();
                            if( !EigenId.HasValue ) {
                                return KitPrintJobResult.PrintingError;
                            }
                        }
                    } else {
                        // Reprinting a copy uses the row selected in the dunning-history grid.
                        // Prepare4Existing returns that record's stored sender id through EigenId.
                        int mId = ( int )GetPrimaryKeyOfCurrentRow<TVorgangMahnung>( DGVDetailMahnungsverlauf ).Key;
                        if( !MH.Prepare4Existing( vId, mId, out EigenId ) ) {
                             return KitPrintJobResult.PrintingError;
                        }
                    }
                    // Hands the helper's extra data to the print job under this key, so the print
                    // layout can use it.
                    PJ.ExtraSettings[ "Dokument.Spezialdaten" ] = MH.extraPrintSettings;

                    //Default Einstellungen basteln
                    SettingsManager.SettingsDictionaryContainer Settings = SettingsManager.GetSettings( false );
                    // The adjusted settings and the sender id are merged into the print job before
                    // printing.
                    PrintJobPersonEigenFremdHandling.AddEigenDatenDic2PrintJob( MH.AdjustSettings( Settings ), EigenId, PJ, Settings );

                    res = base.PerformPrintJob( PA, PJ, F_DSForMahnung );
                    // An e-mailed dunning letter skips the write-back, so its data stays as is
                    // until it is deleted.
                    if( res == KitPrintJobResult.Ok
                        && PJ.OutputTarget != PrintJob.Targets.Email ) /*Reminding's which are Mailed should remain cloned until they are deleted*/ {

                        // Row 0 of table 0 is the only row in the dunning dataset.
                        DataRow dAdrInDB = F_DSForMahnung.Tables[ 0 ].Rows[ 0 ]; //F_DSForMahnung hat nur eine Zeile
                        // The grid row index Y maps to the matching data row behind the binding
                        // source. That way the in-memory list shows the same change date as the
                        // database.
                        DataRow BSCurrentRowInMemDS = DataTableInBindingSourceTools.GetDataRow( ( BindingSource )DGVMainOffenePosten.DataSource, DGVMainOffenePosten.CurrentCellAddress.Y );
                        // One timestamp is written to both rows, so the database touch date and
                        // the grid's change date match exactly.
                        DateTime DtStnd = DbAccessHelpers.Db_Now_Short;
                        dAdrInDB[ DataColumnParser.FindColumn( "TouchDate", dAdrInDB.Table ) ] = DtStnd;
                        BSCurrentRowInMemDS[ DataColumnParser.FindColumn( "Änderungsdatum", BSCurrentRowInMemDS.Table ) ] = DtStnd;
                        // If saving fails, nothing is rolled back. The user is told the record
                        // will only be saved when the window is closed with the close button.
                        if( !UpdateDataSetWithLoader( "TVorgang", F_DSForMahnung, default( RefreshType ) ) ) {
                            MessageBox.Show( "Der Mahnungs-Vorgang konnte nicht in der Db angelegt werden! Die Speicherung erfolgt nur, wenn Sie das Offene-Posten Fenster mit Schließen beenden!"
                                              , "Verzögerte Speicherung!" );

                        }
                    }
                }
                finally {
                    // Runs on every exit from the try block, including the early PrintingError
                    // returns.
                    DataSetHelpers.CleanDS( F_DSForMahnung );
                }
            } else {
                // When the job is not set to print selected rows only, the true argument passed to
                // GetDataRowsToProceed means all rows are taken.
                FastSerializableDataSet FastSerializingDSToPrint = GetSortedFilteredDataSet( GetDataSet( DataSetKey_OffenePosten ),
                                                                                             GetDataRowsToProceed( DGVMainOffenePosten, !PJ.PrintSelectedOnly ), true );
                res = base.PerformPrintJob( PA, PJ, FastSerializingDSToPrint );
            }
            return res;
        }

        protected override void SendAsEmail( Dictionary<string,byte[]> Attachments )
        {
            // Finds the data row for the grid's current cell before handing the attachments to the
            // base class.
            DataRow CurrentRow = DataTableInBindingSourceTools.GetDataRow( ( BindingSource )DGVMainOffenePosten.DataSource, DGVMainOffenePosten.CurrentCellAddress.Y );
            DataColumn FremdIdCol = DataColumnParser.FindColumn( "Person(Fremd)", CurrentRow.Table );
            object FremdId = CurrentRow[ FremdIdCol ];
            base.SendAsEmail( Attachments );
        }

        /// <summary>
        /// Returns false only when no data is bound. When a modal plugin is open, it does nothing
        /// and still returns true.
        /// </summary>
        private bool Prepare_PrintJob( object sender, EventArgs e )
        {
            OffenePostenVerwaltung.Local_CallType_OffenePostenMahnen PrintCallType;
            if( !ModalPluginOpened ) {// open = modale Forms offen

                if( !DataTableInBindingSourceTools.DataAvailable( ( BindingSource )DGVMainOffenePosten.DataSource ) ) {
                    return false;
                }
                PrintCallType = Local_CallType_OffenePostenMahnen.Print_Main_List;
                // A context-menu item carries its call type in Tag. Any other sender, such as the
                // toolbar command, prints the main list to the printer.
                if( sender is KryptonContextMenuItem ) {
                    PrintCallType = ( Local_CallType_OffenePostenMahnen )( ( KryptonContextMenuItem )sender ).Tag;
                }
                // Example: company id C, plugin id P and category K give the print id "C.P.K".
                string PrintId = string.Format( "{0}.{1}.{2}", PluginInit.CompanyId, PluginInit.PluginId, PrintCategory_OffenePosten );
                PrintJob.Targets OutputTarget = PrintJob.Targets.Preview;
                // Each supported call type sets a non-preview target. Any other call type, such as
                // the dunning entries from the detail menu, throws.
                switch( PrintCallType ) {
                    case Local_CallType_OffenePostenMahnen.Print_Main_List:
                        OutputTarget = PrintJob.Targets.Printer;
                        break;
                    case Local_CallType_OffenePostenMahnen.Print_Main_ListAsPDF:
                        OutputTarget = PrintJob.Targets.PDF;
                        break;
                    case Local_CallType_OffenePostenMahnen.Print_Main_ListAsEXCEL:
                        OutputTarget = PrintJob.Targets.Excel;
                        break;
                    default:
                        throw new NotImplementedException( "Diese Druck-Ausgabe wird nicht unterstützt." );
                }
                CreateMahndetails = false;
                PrintCopyOfMahnDetail = false;
                if( OutputTarget != PrintJob.Targets.Preview ) {
                    // Holding PrintLock keeps PrintContext and the PrintList call together, so a
                    // second print cannot swap the context in between.
                    lock( PrintLock ) {
                        PrintContext = PrintCallType;
                        PrintList( PrintId, PrintDisplay_OffenePosten, OutputTarget, PrintJob.Types.List, null );
                    }
                }
            }
            return true;
        }

        private void OkButtonPrintSplit_GotFocus( object sender, EventArgs e )
        {
            // Rebuilds the master print menu every time the split button gets focus, so its
            // entries match the current state.
            CreateCMI_MasterPrint();
        }


        protected override void CmdPrint_Execute( object sender, EventArgs e )
        {
            // The result of Prepare_PrintJob is discarded here. An empty list just means nothing
            // is printed.
            Prepare_PrintJob( sender, e );
        }
        private void CmdPrintDetail_Execute( object sender, EventArgs e )
        {
            CreateCMI_DetailPrint();
        }
        private void CreateCMI_DetailPrint()
        {
            // Clearing first stops entries from piling up, because this menu is rebuilt on every
            // command.
            ContextMenuDetail.Items.Clear();
            KryptonContextMenuItems PrintPopupItems = new KryptonContextMenuItems();
            ContextMenuDetail.PluginStyle = PCS;

            PrintPopupItems.Items.Add( CMCHelper.CreateMenuHeading( "Mahnvorgang" ) );

            // All three entries route to Mahnen. The call type in each entry tells Mahnen whether
            // to print, save as PDF or e-mail the existing dunning letter.
            PrintPopupItems.Items.Add( CMCHelper.CreateItem( "drucken", IxvoTia.Wo5.Buchhaltung.Properties.Resources.Print_16, Local_CallType_OffenePostenMahnen.BestehendenMahnvorgang_Print, Mahnen ) );
            PrintPopupItems.Items.Add( CMCHelper.CreateItem( "als PDF abspeichern", IxvoTia.Wo5.Buchhaltung.Properties.Resources.Pdf_16, Local_CallType_OffenePostenMahnen.BestehendenMahnvorgang_AsPDF, Mahnen ) );
            PrintPopupItems.Items.Add( CMCHelper.CreateItem( "als EMail senden", IxvoTia.Wo5.Buchhaltung.Properties.Resources.SendMail_16, Local_CallType_OffenePostenMahnen.BestehendenMahnvorgang_AsEMail, Mahnen ) );

            ContextMenuDetail.Items.Add( PrintPopupItems ); //das/die Menü(s) an das Button hängen
            ContextMenuDetail.Show();
        }
        private void CmdNewDetail_Execute( object sender, EventArgs e )
        {
             // Builds the dunning menu with false. The mouse-down handler below passes true.
             CreateCMIDetail_Mahnen( false );
        }
        private void DGVMainOffenePosten_MouseDown( object sender, MouseEventArgs e )
        {
            CreateCMIDetail_Mahnen( true );
        }
    }
}
