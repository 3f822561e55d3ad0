using IxvoTia.OfficeKit.Framework;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Security;
using IxvoTia.WinOfficePro5.DataBase.Facades;
using IxvoTia.Wo5.GUITools;
using System;
using System.Linq;
using System.Windows.Forms;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
    /// <summary>
    /// FirstStartStage2Control_Typ is the wizardframepanel when the type of installation is chosen by user.
    /// </summary>
    public partial class FirstStartStage2Control_Typ : FirstStartStageControlBase
    {
        /// dontcare
        public FirstStartStage2Control_Typ()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Version based styling 
        /// </summary>
        protected override void CustomSettings()
        {
            base.CustomSettings();

            cbxEinrichtungsart.ActiveStyle(PCS);
            rtbDescription.WizardInfoTextStyle(PCS, false);
            tbErklaerung.WizardInfoTextStyle(PCS);
        }

        InstallType oldIT = (InstallType)(-1);
        /// <summary>
        /// Load and convert the underlying session to the controls
        /// </summary>
        /// <param name="session"></param>
        public override void BindFromSession(FirstStartWizardSession session)
        {
            base.BindFromSession(session);
            if (session.QII != null)
            {
                Session.FirstStartTyp = session.QII.FirstStartType;
                if (oldIT != (InstallType)(-1))
                {
                    oldIT = Session.InstallType;
                }
                Session.InstallType = Session.QII.InstallType;
            }
            else if ((int)oldIT >= 0)
            {
                Session.InstallType = oldIT;
            }

            if (Session.InstallType == default(InstallType))
            {
                string installedServer;
                string installedFirstStartType;
                InstallType installType = OfficeKitHelpers.GetInstallTypeOfThisInstance(out installedServer, out installedFirstStartType);
                if (string.IsNullOrWhiteSpace(Session.Server2Use) && !string.IsNullOrWhiteSpace(installedServer))
                {
                    Session.Server2Use = installedServer.Trim();
                    Session.ServerInitiallySet = true;
                }

                if (!string.IsNullOrEmpty(installedFirstStartType) && Session.FirstStartTyp == default(FirstStartType) && Enum.TryParse(installedFirstStartType, out FirstStartType parsedType))
                {
                    Session.FirstStartTyp = parsedType;
                }
                Session.InstallType = installType;
            }

            if (Session.InstallType == InstallType.Team && Session.FirstStartTyp == FirstStartType.DbErzeugen)
            {
                IniFile_InMemory installationIni = OfficeKitHelpers.GetInstallationIni(true, null);
                if (!String.IsNullOrWhiteSpace(installationIni["database", "instancename"])
                 && !String.IsNullOrWhiteSpace(installationIni["database", "sa"])
                 && !String.IsNullOrWhiteSpace(installationIni["database", "sapw"])
                 && !String.IsNullOrWhiteSpace(installationIni["database", "dbfilepath"]))
                {
                    Session.Server2Use = installationIni["database", "instancename"];
                    cbxEinrichtungsart.DataSource = EnumProperties<FirstStartType>.GetAll().Where(a => a.Enum == FirstStartType.DbErzeugen).ToArray();
                }
                else
                {
                    cbxEinrichtungsart.DataSource = EnumProperties<FirstStartType>.GetAll().Where(a => ((InstallType)a.DefaultValue).HasFlag(Session.InstallType)).ToArray();
                }
            }
            else
            {
                cbxEinrichtungsart.DataSource = EnumProperties<FirstStartType>.GetAll().Where(a => ((InstallType)a.DefaultValue).HasFlag(Session.InstallType)).ToArray();
            }

            cbxEinrichtungsart.DisplayMember = "Display";
            cbxEinrichtungsart.ValueMember = "Enum";

            if (session.FirstStartTyp != default(FirstStartType))
            {
                cbxEinrichtungsart.SelectedValue = session.FirstStartTyp;
            }
        }

        /// <summary>
        /// Do whatever to prepare the checks for the steps.
        /// It is important to know, that this is the last step, which will be executed before the controll is used.
        /// Stage1 was already filled with data, when it comes to this method.
        /// Stage3 is not yet filled with data, when this method is executed.
        /// </summary>
        /// <param name="Owner"></param>
        public override void Initialize(IWizardFrame Owner)
        {
            base.Initialize(Owner);
            if (oldIT == (InstallType)(-1) && Session.FirstStartTyp == FirstStartType.DbAusBackupWiederherstellen)
            {
                oldIT = (InstallType)(-2);
                Owner.RequestNextStep(false);
            }

            cbxEinrichtungsart_SelectedIndexChanged(cbxEinrichtungsart, null);
        }

        /// <summary>
        /// Convert the visible content of controls in the session.
        /// </summary>
        /// <param name="session"></param>
        public override void BindToSession(FirstStartWizardSession session)
        {
            base.BindToSession(session);

            object enumval = cbxEinrichtungsart.SelectedValue;
            session.FirstStartTyp = enumval is FirstStartType typ ? typ : default(FirstStartType);
        }

        private void cbxEinrichtungsart_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (WFOwner != null)
            {
                OnCommandCalled(sender, new SelectedEnumITemChanged<EnumProperties<FirstStartType>>(cbxEinrichtungsart.SelectedItem as EnumProperties<FirstStartType>));
            }
        }

        /// <summary>
        /// relays the validation results for displaying information to user.
        /// </summary>
        /// <param name="control">the control which has functionality to display information</param>
        /// <param name="MessageShort">Targeted Info-Bubble short text</param>
        /// <param name="MessageDetailed">Targeted Info-Bubble detailed text</param>
        /// <returns></returns>
        protected override bool SetNotifyMessageFor(Control control, string MessageShort, string MessageDetailed)
        {
            if (control == cbxEinrichtungsart)
            {
                tbErklaerung.Text = MessageDetailed;
                return true;
            }

            return base.SetNotifyMessageFor(control, MessageShort, MessageDetailed);
        }
    }
    internal class SelectedEnumITemChanged<EnumPropsType> : EventArgs where EnumPropsType : EnumPropertiesBase
    {
        public SelectedEnumITemChanged(EnumPropsType Enum)
        {
            this.Enum = Enum;
        }

        public EnumPropsType Enum { get; private set; }
    }
}
