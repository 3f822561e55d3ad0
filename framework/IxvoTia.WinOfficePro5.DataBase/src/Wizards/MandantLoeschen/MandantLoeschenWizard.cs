/*
 * Runs a three-stage wizard for deleting a Mandant: backup, deletion type and confirmation. All
 * stages share one MandantLoeschenWizardSession created during registration. The public
 * constructor then fills that session with the database info and backup infos. When the wizard
 * finishes, FinalizeImpl exposes the session as Result for the caller.
 */
#region Using Directives

using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.WinOfficePro5.DataBase.Facades;

using System;

#endregion

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantLoeschen
{
    public class MandantLoeschenWizard
        : Wizard
    {
        private MandantLoeschenWizardSession LoeschenSession;
        private string _Name;

        private MandantLoeschenWizard(PluginColorStyle PCS, System.Action<Wizard> PreInitAction = null) 
            : base(new AdministrationWizardBase(PCS), PreInitAction)
        {
        }

        public MandantLoeschenWizard(OFDataBaseInfo minf, IBackupBeforeDeleteInfos bbdInfos, PluginColorStyle PCS) 
            : this(PCS)
        {
            // Relies on LoeschenSession already being assigned by RegisterGUIElements during the
            // chained construction; if it were not, this line would throw.
            this.LoeschenSession.MandantInfo = minf;
            this.LoeschenSession.BackupBeforeDeleteInfos = bbdInfos;
            _Name = string.Format("Mandant '{0}' löschen", minf.AnzeigeName);
        }

        #region RegisterGUIElements
        protected override void RegisterGUIElements()
        {
            // The session returned for the first stage is passed to each appended stage, so all
            // three stages work on the same object.
            var session = base.SetInitialGUIElement<MandantLoeschenStage1Control_Backup, MandantLoeschenStage1_Backup, MandantLoeschenWizardSession>();
            base.AppendGUIElement<MandantLoeschenStage2Control_Typ, MandantLoeschenStage2_Typ, MandantLoeschenWizardSession>(session);
            base.AppendGUIElement<MandantLoeschenStage3Control_Bestaetigen, MandantLoeschenStage3_Bestaetigen, MandantLoeschenWizardSession>(session);
            LoeschenSession = session;
        }

        public override string Name { get { return _Name; } }

        protected override void FinalizeImpl(WizardSessionData Session)
        {
            base.FinalizeImpl(Session);
            // The as-cast yields null if the framework hands over a session of another type.
            this.Result = Session as MandantLoeschenWizardSession;
        }

        public MandantLoeschenWizardSession Result { get; private set; }
        #endregion
    }
}
