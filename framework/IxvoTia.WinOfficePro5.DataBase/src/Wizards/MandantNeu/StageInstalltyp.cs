/*
 * Installation-type stage. The rbLocalDb and rbSqlServer commands remove or insert
 * StageServerSelect in the session's stage list and then attach the session again. Validate only
 * forwards to the base. The command override does not call the base handler, so the license and
 * takeover handling of MandantNeuStageBase does not run in this stage.
 */
using System;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
    [WizardStageName("office freund - Installationsart")]
    public class StageInstalltyp : MandantNeuStageBase
    {
        protected override void Validate(IWizardControl sender, string ValdidationKey, ValidationEventArgs args)
        {
            base.Validate(sender, ValdidationKey, args);
        }

        protected override void GUIControl_CommandCalled(IWizardControl sender, string CommandName, EventArgs args)
        {
            MandantNeuWizardSession Session = mySess(sender.Session); 
            switch (CommandName)
            {
                case "rbLocalDb":
                {
                    // Unlike the base class loop, this removes only one entry.
                    Session.RemoveLastStageWithKey(new StageKey<StageServerSelect, MandantNeuWizardSession>());
                    sender.WFOwner.AttachSession(Session);   
                    break;
                }
                case "rbSqlServer":
                {
                    Session.RemoveLastStageWithKey(new StageKey<StageServerSelect, MandantNeuWizardSession>());
                    // Removing before inserting keeps repeated rbSqlServer clicks from adding a
                    // second StageServerSelect.
                    Session.InsertNextStage(new StageKey<StageServerSelect, MandantNeuWizardSession>());
                    sender.WFOwner.AttachSession(Session);
                    break;
                }
                
            }
        }
    }
}
