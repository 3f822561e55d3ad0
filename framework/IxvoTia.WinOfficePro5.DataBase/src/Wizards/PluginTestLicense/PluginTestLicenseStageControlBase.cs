/*
 * Fixes the wizard control base to PluginTestLicenseWizardSession, so stage controls read their
 * Session as that type. Dispose releases the components container when one exists.
 */
using IxvoTia.Wo5.GUIBase.Wizard;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.PluginTestLicense
{
    public class PluginTestLicenseStageControlBase : WizardControl<PluginTestLicenseWizardSession>
    {
        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        public PluginTestLicenseStageControlBase()
        {
        }
    }
}
