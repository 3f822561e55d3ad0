/*
 * Declares the three concrete stages of the delete wizard. Each is only a marker subclass of
 * MandantLoeschenStageBase, and its WizardStageName attribute supplies the stage's name. The
 * wizard registers the stages in step order.
 */
#region Using Directives

using IxvoTia.OfficeKit.Framework.Shared.Wizard;

#endregion

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantLoeschen
{
    #region Steps (concrete Stages)
    #region Step 1 - Daten sichern
    [WizardStageName("Daten sichern")]
    internal class MandantLoeschenStage1_Backup : MandantLoeschenStageBase
    {
    }
    #endregion

    #region Step 2 - Art des Löschens
    [WizardStageName("Art des Löschens")]
    internal class MandantLoeschenStage2_Typ : MandantLoeschenStageBase
    {
    }
    #endregion

    #region wizard step 3
    [WizardStageName("Löschen bestätigen")]
    internal class MandantLoeschenStage3_Bestaetigen : MandantLoeschenStageBase
    {

    }
    #endregion
    #endregion
}
