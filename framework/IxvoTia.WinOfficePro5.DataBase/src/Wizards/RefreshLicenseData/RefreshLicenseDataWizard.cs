/*
 * Wizard that holds the license refresh stages and exposes the license and blob those stages end
 * with. The constructor that takes a license hands its values to the base constructor through a
 * pre-init action. RegisterGUIElements then copies them into the single session shared by the
 * Stage2b and Stage3 controls.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Logon;
using System;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData
{
    public class RefreshLicenseDataWizard : Wizard
    {
        protected MainLicense License { get; private set; }
        protected OnlineLicenseCheckResult CallContext { get; private set; }

        public RefreshLicenseDataWizard(PluginColorStyle PCS, Action<Wizard> PreInitAction = null)
            : base(new AdministrationWizardBase(PCS), PreInitAction)
        {
        }

        /// <summary>
        /// The action casts the wizard it receives and assigns License and CallContext there; the
        /// constructor body itself does nothing.
        /// </summary>
        public RefreshLicenseDataWizard(MainLicense License,  OnlineLicenseCheckResult CallContext, PluginColorStyle PCS)
            : this(PCS, me =>
            {
                var lme = me as RefreshLicenseDataWizard;
                lme.License = License;
                lme.CallContext = CallContext;
            })
        {
            
        }

        protected override void RegisterGUIElements()
        {
            RegisterGUIFrame(new AdministrationWizardBase());

            var sess = SetInitialGUIElement<RefreshLicenseDataStage2bControl, Stage2b, RefreshLicenseDataWizardSession>();
            if(this.License != null)
            {
                sess.LicenseUser = License.UserName;
                sess.LicenseEmail = License.UserEmail;
                sess.LicenseUserID = License.UserID;
                sess.LicenseGuid = License.VersionGuid;
            }
            sess.CallContext = CallContext;
            AppendGUIElement<RefreshLicenseDataStage3Control, Stage3, RefreshLicenseDataWizardSession>(sess);
            RegisterOptionalGUIElement<RefreshLicenseDataStage2bControl, Stage2b, RefreshLicenseDataWizardSession>(sess);
            // Assigning License through the session setter sets LicenseChanged. The next line
            // resets it, so the starting license counts as unchanged.
            sess.License = this.License;
            sess.LicenseChanged = false;
        }

        public override string Name
        {
            get
            {
                return "office freund Lizenzen";
            }
        }

        /// <summary>
        /// FinalizeWizard in RefreshLicenseDataWizardBase fills this from the session's License,
        /// and fills ResultLicenseBlob from LicenseBlob.
        /// </summary>
        public MainLicense ResultLicense
        {
            get;
            internal set;
        }


        public string ResultLicenseBlob
        {
            get;
            internal set;
        }
    }

}
