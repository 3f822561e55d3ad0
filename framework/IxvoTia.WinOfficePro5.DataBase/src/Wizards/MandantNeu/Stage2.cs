/*
 * Stage for choosing the mandant's data directory. When entered from the previous stage, it fills
 * in the standard path for the mandant name unless the user set a custom directory. The
 * btReset2Standard command restores that standard path. Validate resolves the path, asks
 * MandantFacade whether an existing mandant already uses it, and marks the directory as custom
 * when it differs from the standard path.
 */
using System;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
    [WizardStageName("Verzeichnis wählen")]
    public class Stage2 : MandantNeuStageBase
    {
        protected override bool InitStageFromPrevious(Wizard wizard, WizardSessionData currentSession)
        {

            if(base.InitStageFromPrevious(wizard, currentSession))
            {
                MandantNeuWizardSession cs =  mySess(currentSession);

                // MandantenName_AsUsed records which mandant name the standard path was built
                // from.
                if (string.IsNullOrWhiteSpace(cs.MandantVerzeichnis) || !cs.IsCustomVerzeichnis)
                {  
                    cs.MandantVerzeichnis = GetStandardPath(cs);
                    cs.MandantenName_AsUsed = cs.MandantenName;
                    cs.IsCustomVerzeichnis = false;
                }
                return true;
            }
            return false; 
        }

        private string GetStandardPath(MandantNeuWizardSession Session)
        {
            return MandantFacade.GetStandardDataPath(Session.MandantenName);
            
        }

        protected override void GUIControl_CommandCalled(IWizardControl sender, string CommandName, System.EventArgs args)
        {
            // The base handler runs first, so takeover-type and license commands keep working in
            // this stage.
            base.GUIControl_CommandCalled(sender, CommandName, args);
            
            if (CommandName == "btReset2Standard")
            {
                MandantNeuWizardSession cs =  mySess(sender.Session); 
                cs.MandantVerzeichnis = GetStandardPath(cs);
                cs.MandantenName_AsUsed =cs.MandantenName;
                cs.IsCustomVerzeichnis = false;
            }
        }
        

        protected override void Validate(IWizardControl sender, string ValdidationKey, ValidationEventArgs args)
        {
            MandantNeuWizardSession cs = mySess(sender.BindToAttachedSession());

            try
            {
                // GetFullPath throws for malformed paths; the catch below turns the exception
                // message into the error description.
                string fullpath = System.IO.Path.GetFullPath(cs.MandantVerzeichnis);
                string message = null;
                MandantFacade.PathCheckResult result = MandantFacade.DataPathUnusedByExistingMandant(fullpath, cs.MandantenName, out message);

                // Results other than Error and FileExists leave ErrorDescription as it came in.
                if (result == MandantFacade.PathCheckResult.Error || result == MandantFacade.PathCheckResult.FileExists)
                {
                    args.ErrorDescription = message;
                }

                // IsCustomVerzeichnis is only ever set to true here. Typing the standard path back
                // leaves it true; only the reset command and the stage entry code set it to false.
                if (!MSSqlServer.AreFilePathsEqual(fullpath, GetStandardPath(cs)))
                {
                    cs.IsCustomVerzeichnis = true;
                }
                
            }
            catch (Exception e)
            {
                args.ErrorDescription = e.Message;

            }
            // Validated is set even when an error description was filled in above.
            args.Validated = true;

            base.Validate(sender, ValdidationKey, args);

        }
    }
}
