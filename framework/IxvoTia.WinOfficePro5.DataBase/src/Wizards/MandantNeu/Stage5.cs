/*
 * Final stage with no members of its own, relying entirely on MandantNeuStageBase.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
    [WizardStageName("Mandant erstellen")]
    public class Stage5 : MandantNeuStageBase
    {

    }
}
