/*
 * License-assignment stage without members; btLizenzHolen is handled entirely in
 * MandantNeuStageBase.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
    [WizardStageName("Mandantenlizenz zuordnen")]
    public class StageLizenz : MandantNeuStageBase
    {
    }
}
