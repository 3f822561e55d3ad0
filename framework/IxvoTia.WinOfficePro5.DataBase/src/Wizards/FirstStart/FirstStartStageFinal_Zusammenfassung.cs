/*
 * Summary stage with no overrides; all its behavior is FirstStartStageBase's.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
    [WizardStageName("Zusammenfassung")]
    class FirstStartStageFinal_Zusammenfassung : FirstStartStageBase
    {
    }
}
