/*
 * Sets up the plugin test license wizard with two stages that share one session. The longer
 * constructor hands the base a PreInitAction that stores the license identification, the license
 * and the call context on the instance. RegisterGUIElements copies these values into the session
 * of the initial stage 2a, appends stage 3 on that same session and assigns the license last.
 * ResultLicense and ResultLicenseBlob are filled by the stage handler when the wizard finishes.
 */
using IxvoTia.OfficeKit.Logon;
using IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu;
using IxvoTia.Wo5.GUITools;
using System;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.PluginTestLicense
{
    public class PluginTestLicenseWizard : Wizard
    {
        #region geerbter Code
        /// <summary>
        /// These properties are set only inside the PreInitAction lambda of the longer constructor,
        /// because their setters are private.
        /// </summary>
        protected MainLicense License { get; private set; }
        protected OnlineLicenseCheckResult CallContext { get; private set; }
        protected string LizenzKennung { get; private set; }
        protected int? Level { get; private set; }

        // wir erwarten die PCS bei Erstellung und reichen sie direkt weiter...

        public PluginTestLicenseWizard(PluginColorStyle PCS, Action<Wizard> PreInitAction = null)
            : base(new AdministrationWizardBase(PCS), PreInitAction)
        {
        }

        // so müssen spezifische Daten für den Wizard initial übergeben werden.
        public PluginTestLicenseWizard(string LizenzKennung, MainLicense License, OnlineLicenseCheckResult CallContext, PluginColorStyle PCS, int? Level = null)
            : this(PCS, (Wizard me) =>
            {
                ((PluginTestLicenseWizard)me).License = License;
                ((PluginTestLicenseWizard)me).CallContext = CallContext;
                ((PluginTestLicenseWizard)me).LizenzKennung = LizenzKennung;
            }) { }
        #endregion

        #region registrierung der Form
        protected override void RegisterGUIElements()
        {
            // den zusätzlichen gui handler für diesen wizard
            RegisterGUIFrame(new AdministrationWizardBase());

            // jetzt alle Formulare & Eigenschaften
            PluginTestLicenseWizardSession stageS = SetInitialGUIElement<PluginTestLicenseStage2aControl, Stage2a, PluginTestLicenseWizardSession>();
            // Without a license, the user, email, ID and version GUID in the session keep their
            // default values.
            if (this.License != null)
            {
                stageS.LicenseUser = License.UserName;
                stageS.LicenseEmail = License.UserEmail;
                stageS.LicenseUserID = License.UserID;
                stageS.LicenseGuid = License.VersionGuid;
            }

            stageS.CallContext = CallContext;
            stageS.LizenzKennung = LizenzKennung;

            AppendGUIElement<PluginTestLicenseStage3Control, Stage3, PluginTestLicenseWizardSession>(stageS);
            // The License setter sets LicenseChanged, so resetting the flag straight afterwards
            // marks the starting license as unchanged. Only a later assignment, such as a newly
            // read blob, leaves the flag true.
            stageS.License = License;
            stageS.LicenseChanged = false;
        }
        #endregion

        #region Eigenschaften des Wizards
        public override string Name
        {
            get
            {
                return "office freund Plugin-Testlizenzen";
            }
        }

        public MainLicense ResultLicense { get; internal set; }
        public string ResultLicenseBlob { get; internal set; }
        #endregion
    }

}
