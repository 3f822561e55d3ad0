/*
 * Adds nothing, so license text is handled by the inherited "webBrowser" command logic.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData
{
    [WizardStageName("Daten aus E-Mail übertragen")]
    public class Stage2b : RefreshLicenseDataWizardBase
    {

    }
}
