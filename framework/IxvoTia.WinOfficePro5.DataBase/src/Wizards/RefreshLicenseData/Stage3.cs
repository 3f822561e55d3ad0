/*
 * Wizard stage whose name marks it for showing license information; it adds nothing and inherits
 * all behavior from RefreshLicenseDataWizardBase.
 */
using IxvoTia.OfficeKit.Logon;
using IxvoTia.Wo5.GUIBase;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUIBase.Wizard;
using IxvoTia.Wo5.GUITools;


using IxvoTia.OfficeKit.Framework.Shared.Wizard;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData
{
    [WizardStageName("Lizenz-Informationen anzeigen")]
    public class Stage3 : RefreshLicenseDataWizardBase
    {
    }
}
