namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
    partial class Wo5MainWindow
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CmdAbout.Execute -= new System.EventHandler(About);
                CmdBenutzerverwaltung.Execute -= new System.EventHandler(CmdBenutzerverwaltung_Execute);
                CmdCancel.Execute -= new System.EventHandler(CmdCancel_Execute);
                CmdClose.Execute -= new System.EventHandler(CmdClose_Execute);
                CmdDBReorganize.Execute -= new System.EventHandler(DBReorganize);
                CmdDBStructTest.Execute -= new System.EventHandler(DBStructTest);
                CmdDelete.Execute -= new System.EventHandler(CmdDelete_Execute);
                CmdEdit.Execute -= new System.EventHandler(CmdNewEditRemote_FromGrid);
                CmdExport.Execute -= new System.EventHandler(CmdExport_Execute);
                CmdNew.Execute -= new System.EventHandler(CmdNewEditRemote_FromGrid);
                CmdNewAsCopy.Execute -= new System.EventHandler(CmdNewEditRemote_FromGrid);
                CmdNewMandant.Execute -= new System.EventHandler(NewMandant);
                CmdNewSplit.Execute -= new System.EventHandler(CmdNewEditRemote_FromGrid);
                CmdOk.Execute -= new System.EventHandler(CmdOK_Execute);
                CmdOkSplit.Execute -= new System.EventHandler(CmdOK_Execute);
                CmdOpenMandant.Execute -= new System.EventHandler(OpenMandant);
                CmdPrint.Execute -= new System.EventHandler(CmdPrint_Execute);
                CmdPrintSplit.Execute -= new System.EventHandler(CmdPrint_Execute);
                CmdSendAsEMail.Execute -= new System.EventHandler(CmdSend_Execute);
                CmdSettings.Execute -= new System.EventHandler(OpenSettingsPluign);
                CmdShowHandbuch.Execute -= new System.EventHandler(ShowHandbuch);

                if (components != null) components.Dispose();
                if (PCS != null) PCS.Dispose();
                PCS = null;
            }
            base.Dispose(disposing);
        }
    }
}
