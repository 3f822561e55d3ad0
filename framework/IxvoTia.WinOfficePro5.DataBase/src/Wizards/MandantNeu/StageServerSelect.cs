/*
 * Server stage that StageInstalltyp adds to the stage list only when rbSqlServer is chosen; it has
 * no members of its own.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
    [WizardStageName("office freund - Server")]
    public class StageServerSelect : MandantNeuStageBase
    { 

    }
}
