/*
 * Builds the stage sequence of the wizard that creates a new client, depending on whether a usable
 * database server and a main license were supplied. The license-taking constructor passes a
 * callback to the base constructor that stores License and InitWithServer on the instance, and
 * RegisterGUIElements then reads both. RegisterGUIElements creates one session through the first
 * stage and passes that same object to every appended stage. FinalizeImpl exposes the finished
 * session as Result.
 */
using System;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.WinOfficePro5.DataBase.Facades;
using IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart;
using IxvoTia.Wo5.GUITools;

using IxvoTia.Wo5.Constants;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
    public class MandantNeuWizard : Wizard
    {

        protected MainLicense License;

        
        public MandantNeuWizard(PluginColorStyle PCS, Action<Wizard> PreInitAction = null) : base(new AdministrationWizardBase(PCS), PreInitAction: PreInitAction)
        {
            
            
        }

        public MandantNeuWizard(MainLicense License, PluginColorStyle PCS, string DbServer = null) : this(PCS, (me) =>
        {
            ((MandantNeuWizard)me).License = License;
            ((MandantNeuWizard)me).InitWithServer = DbServer;
        })
        {
            
        }


        protected override void RegisterGUIElements()
        {

            // A server name is only tested when one was given. A valid server skips the server
            // selection stage and starts directly at Stage1.
            bool isServerValid = false;
            if (!string.IsNullOrEmpty(InitWithServer))
                isServerValid = MSSqlServer.IsServerValid(InitWithServer, out _);

            MandantNeuWizardSession s;

            if (isServerValid)
            {
                s = SetInitialGUIElement<MandantNeuStage1Control, Stage1, MandantNeuWizardSession>();
                s.MainLicense = License;
                AppendGUIElement<MandantNeuStage2Control, Stage2, MandantNeuWizardSession>(s);
                

            }
            else
            {
                s = SetInitialGUIElement<MandantNeuServerSelectControl, StageServerSelect, MandantNeuWizardSession>();
                s.MainLicense = License;
                AppendGUIElement<MandantNeuStage1Control, Stage1, MandantNeuWizardSession>(s);

                AppendGUIElement<MandantNeuStage2Control, Stage2, MandantNeuWizardSession>(s);
            }


            // Without a license, LicenseContext keeps its default value.
            if (License != null)
                s.LicenseContext = License.CanGetNewerVersion;
            

            s.Server2Use = InitWithServer;
            // The check above uses IsNullOrEmpty, while this line uses IsNullOrWhiteSpace. A name
            // of only spaces is therefore still tested against MSSqlServer but counts as not
            // initially set.
            s.ServerInitiallySet = !string.IsNullOrWhiteSpace(InitWithServer);


            // The refresh stage is added in three cases: there is no license; a newer version may
            // exist, unless the database is being created at first start with more client licenses
            // than existing clients; or only an expired test license exists. Example: a valid full
            // license with NoNewerVersion adds no refresh stage. A null License short-circuits
            // before any member is read.
            if(License == null || (s.LicenseContext != OnlineLicenseCheckResult.NoNewerVersion
                                   && 
                                   !(
                                        FirstStartFacade.FirstStartType == FirstStart.FirstStartType.DbErzeugen && License.Clients.Count > MandantFacade.MandantCount
                                   ))
                                   || (License.OnlyTestLicenses && !License.IsValid))
                AppendGUIElement<MandantNeuStageWantRefreshLicense, StageWantRefreshLicense, MandantNeuWizardSession>(s);

            
            // The license selection, Stage3 and Stage5 follow on every path; Stage4 is only
            // registered as optional.
            AppendGUIElement<MandantNeuStageLizenzControl, StageLizenz, MandantNeuWizardSession>(s);


            AppendGUIElement<MandantNeuStage3Control, Stage3, MandantNeuWizardSession>(s);
            AppendGUIElement<MandantNeuStage5Control, Stage5, MandantNeuWizardSession>(s);


            RegisterOptionalGUIElement<MandantNeuStage4Control, Stage4, MandantNeuWizardSession>(s);


        }

        public override string Name => "Neuen Mandanten anlegen";

        public MandantNeuWizardSession Result { get; private set; }
        public string InitWithServer { get; set; }

        protected override void FinalizeImpl(WizardSessionData Session)
        {
            base.FinalizeImpl(Session);
            // The as-cast leaves Result null if the session is of another type.
            this.Result = Session as MandantNeuWizardSession;
        }
    }
}
