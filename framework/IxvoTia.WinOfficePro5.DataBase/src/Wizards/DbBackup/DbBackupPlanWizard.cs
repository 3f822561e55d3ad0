/*
 * Defines an automatic database backup wizard made of an administration frame only, with
 * finalization left to the base class.
 */
namespace IxvoTia.WinOfficePro5.DataBase.Wizards.DbBackup
{
	using IxvoTia.OfficeKit.Framework.Shared.Wizard;

	using System;

	public class DbBackupPlanWizard : Wizard
	{
		#region Konstruktoren / Destruktor

		/// <summary>
		/// The optional pre-init action goes to the base constructor together with a newly created
		/// frame.
		/// </summary>
		public DbBackupPlanWizard(Action<Wizard> PreInitAction = null)
			: base(new AdministrationWizardBase(), PreInitAction)
		{
		}

		#endregion

		#region überschreibbare Properties

		public override string Name
		{
			get { return "Automatische Sicherung der Datenbank"; }
		}

		#endregion

		#region überschreibbare Methoden

		/// <summary>
		/// Only the frame: the wizard has no steps of its own.
		/// </summary>
		protected override void RegisterGUIElements()
		{
			RegisterGUIFrame(new AdministrationWizardBase());
		}

		protected override void FinalizeImpl(WizardSessionData Session)
		{
			base.FinalizeImpl(Session);
		}

		#endregion
	}
}
