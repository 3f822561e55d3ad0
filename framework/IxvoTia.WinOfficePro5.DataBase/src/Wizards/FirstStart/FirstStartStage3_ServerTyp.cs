/*
 * Reacts to the server-type choice by reshaping the stages that follow it in the session. The
 * "rbLocalDb" command first removes the instance and connection-string stages. Outside the
 * simplified install types, it then inserts the connection-string stage for filling or cloud
 * attachment, or nothing for a server install that already names a server. Otherwise it inserts
 * the instance stage, unless the installation ini forces its configured instance. Each change is
 * followed by reattaching the session to the frame, and "rbSqlServer" changes nothing.
 */
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Helpers;
using System;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
    [WizardStageName("Servertyp wählen")]
    class FirstStartStage3_ServerTyp : FirstStartStageBase
    {
        protected override void Validate(IWizardControl sender, string ValdidationKey, ValidationEventArgs args)
        {
            base.Validate(sender, ValdidationKey, args);
        }
        protected override void GUIControl_CommandCalled(IWizardControl sender, string CommandName, EventArgs args)
        {
            FirstStartWizardSession sess = mySess(sender.Session);
            switch (CommandName) {
                case "rbLocalDb":
                    if (sess.InstallType.HasFlag(InstallType.ShowSimplifiedInstallTypes)) {
                        // Both stages are taken out first so that repeated clicks start from the
                        // same stage list; simplified install types get neither of them back.
                        sess.RemoveLastStageWithKey(new StageKey<FirstStartStage4b_ConnectionString, FirstStartWizardSession>());
                        sess.RemoveLastStageWithKey(new StageKey<FirstStartStage4a_Server, FirstStartWizardSession>());
                        sender.WFOwner.AttachSession(sess);
                    }
                    else {
						sess.RemoveLastStageWithKey(new StageKey<FirstStartStage4b_ConnectionString, FirstStartWizardSession>());
						sess.RemoveLastStageWithKey(new StageKey<FirstStartStage4a_Server, FirstStartWizardSession>());
                        if (sess.FirstStartTyp == FirstStartType.DbBefuellen || sess.FirstStartTyp == FirstStartType.DbCloudDbAnbinden) {
                            sess.InsertNextStage(new StageKey<FirstStartStage4b_ConnectionString, FirstStartWizardSession>());
                        }
                        else if (sess.FirstStartTyp == FirstStartType.DbErzeugen && sess.InstallType == InstallType.Server && !string.IsNullOrEmpty(sess.Server2Use)) {
                            //kein serverSelect benötigt
                        }
                        else
						{
                            var ini = OfficeKitHelpers.GetInstallationIni(true, null);
							bool forceSQlServer = false;
							// A missing or unreadable forcesqlserver entry sets the flag when an
							// instance name is configured; otherwise the instance choice stage is shown.
							if (!bool.TryParse(ini["support", "forcesqlserver"], out forceSQlServer) && !string.IsNullOrEmpty(ini["database", "instancename"])) {
								forceSQlServer = true;
							}
							// A parsed entry wins: "true" takes the ini instance without showing
							// the stage, and "false" shows the stage even when an instance name is
							// configured.
							if (!forceSQlServer) {
                                sess.InsertNextStage(new StageKey<FirstStartStage4a_Server, FirstStartWizardSession>());
                            }
                            else {
                                sess.Server2Use = ini["database", "instancename"];
                            }
                        }
                        // Reattaching lets the frame pick up the stage list changed above.
                        sender.WFOwner.AttachSession(sess);
                    }
                    break;
                case "rbSqlServer":
                    break;
            }
        }
    }
}
