/*
 * Gives each licence-refresh stage control a common WizardControl base bound to
 * RefreshLicenseDataWizardSession, and disposes its component container along with the control.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.Wo5.GUIBase.Wizard;
using System.Windows.Forms;
using System.ComponentModel;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData
{
    /// <summary>
    /// Common base that ties each stage control to RefreshLicenseDataWizardSession.
    /// </summary>
    public class RefreshLicenseDataStageControlBase : WizardControl<RefreshLicenseDataWizardSession>
    {
        private global::System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on explicit disposal and only once
            // InitializeComponent has created it; base disposal runs either way.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            AutoScaleMode = AutoScaleMode.Font;
        }
    }

}
