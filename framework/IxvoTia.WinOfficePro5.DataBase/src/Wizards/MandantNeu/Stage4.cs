/*
 * Stage that the base handler inserts only for the full-backup takeover type; it adds no behaviour
 * of its own.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
    [WizardStageName("Datenübernahme - Mandantauswahl")]
    public class Stage4 : MandantNeuStageBase
    {
        
    }
}
