/*
 * Stage without members; the license refresh command is handled by MandantNeuStageBase.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
    [WizardStageName("Lizenz holen")]
    public class StageWantRefreshLicense : MandantNeuStageBase
    {
    }
}
