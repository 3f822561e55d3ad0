/*
 * First stage: leaving it forward picks the second stage from the session's Method. Any stage-2
 * keys inserted before are removed first, then exactly one key is inserted as the next stage.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.WinOfficePro5.DataBase.Facades;
using System.Windows.Forms;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData
{
    [WizardStageName("Lizenz-Informationen auffrischen")]
    public class Stage1 : RefreshLicenseDataWizardBase
    {
        /// <summary>
        /// Keys for the four stage-2 variants, built once and used for both removal and insertion.
        /// </summary>
        static readonly StageKey Stage2a = StageKey.New<Stage2a, RefreshLicenseDataWizardSession>();
        static readonly StageKey Stage2b = StageKey.New<Stage2b, RefreshLicenseDataWizardSession>();
        static readonly StageKey Stage2c = StageKey.New<Stage2c, RefreshLicenseDataWizardSession>();
        static readonly StageKey Stage2d = StageKey.New<Stage2d, RefreshLicenseDataWizardSession>();
        protected override bool ExitStageToNext(Wizard wizard, WizardSessionData currentSession)
        {
            var cSess = currentSession as RefreshLicenseDataWizardSession;
            // All four are cleared before inserting. Returning to this stage and choosing another
            // method then leaves no earlier variant in the stage list.
            currentSession.RemoveLastStageWithKey(Stage2a);
            currentSession.RemoveLastStageWithKey(Stage2b);
            currentSession.RemoveLastStageWithKey(Stage2c);
            currentSession.RemoveLastStageWithKey(Stage2d);

            StageKey nextStage;
            switch (cSess.Method)
            {
                case LicenseMethod.Online:
                    // The online method shows a notice telling the user to download a license file
                    // from the portal and load it. Whatever the dialog returns, the flow then goes
                    // to Stage2b, as for the text method.
                    IxvoTia.OfficeKit.GUIBase.BaseForms.HtmlPreview.Show(null, @"
                        <html>
                        <body>
                        <div style=""font-family: 'Segoe UI', Tahoma, Geneva, Verdana, sans-serif; max-width: 600px; line-height: 1.6;"">
  <h2>Wichtige Änderung zur Lizenzverwaltung</h2>
  <p>
    Die automatische Online-Aktivierung Ihrer Lizenz ist <strong>nicht mehr möglich</strong>.
  </p>
  <p>
    Bitte laden Sie Ihre Lizenzdatei im 
    <a href=""https://shop.example/login"" target=""_blank"" rel=""noopener noreferrer"">
      office freund Portal
    </a> herunter. Anschließend können Sie die Datei direkt in office freund auswählen und einlesen.
  </p>
  <p>
    Eine Schritt-für-Schritt-Anleitung finden Sie hier:<br>
    👉 <a href=""https://portal.example/Lizenzdatei-holen"" target=""_blank"" rel=""noopener noreferrer"">
      https://portal.example/Lizenzdatei-holen
    </a>
  </p>
</div>

                        </body>
                        </html>
                        ", "", "Lizenz online abrufen", MessageBoxButtons.OK
                                               , MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    nextStage = Stage2b;
                    break;
                case LicenseMethod.Text:
                    nextStage = Stage2b;
                    break;
                case LicenseMethod.Gruender:
                    nextStage = Stage2d;
                    break;
                default:
                    // Any other method chooses by the license. With License null, for example when
                    // nothing has been loaded yet, the next stage is Stage2c; with a license
                    // present it is Stage2b.
                    nextStage = cSess.License == null ? Stage2c : Stage2b;
                    break;
            }
            currentSession.InsertNextStage(nextStage);
            // The base returns true, so leaving this stage forward always succeeds.
            return base.ExitStageToNext(wizard, currentSession);
        }
    }
}
