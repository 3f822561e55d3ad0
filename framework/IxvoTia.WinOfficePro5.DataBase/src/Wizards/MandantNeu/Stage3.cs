/*
 * Checks the chosen takeover source before the wizard may leave this stage. ExitStageToNext opens
 * the source according to the takeover type. It returns false to keep the wizard here and reports
 * the problem through the "tbFehler" control. A DUS archive must hold exactly one mandant, whose
 * key is stored; a full backup must hold at least one. A Wo5x source, optionally a .gz backup,
 * must open as an Access database containing four expected tables. Other takeover types pass
 * unchecked.
 */
using System;
using System.Data;
using System.Linq;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.WinOfficePro5.DataBase.BackupArchives;
using IxvoTia.WinOfficePro5.DataBase.Facades;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
    [WizardStageName("Datenübernahme")]
    public class Stage3 : MandantNeuStageBase
    {
        protected override bool ExitStageToNext(Wizard wizard, WizardSessionData currentSession)
        {
            UebernameTyp ut = mySess(currentSession).UebernameTyp;
            
            switch (ut)
            {
                case UebernameTyp.DUS:
                {
                    try
                    {
                        // The archive is disposed when the try block ends, including on the early
                        // returns.
                        using var da = new DUSArchive(mySess(currentSession).UebernahmeQuelle);
                        // Zero or several mandants are rejected, and the message shows the actual
                        // count, for example "2 Mandanten".
                        if (da.Mandanten.Count == 1)
                        {
                            // With exactly one entry, First() takes the only key in Mandanten.
                            mySess(currentSession).UeberameArchivKey = da.Mandanten.Keys.First();
                            ((IWizardInternal)wizard).NotifyWizardGUI(null, null, "tbFehler", true);
                            return true;
                        }
                        ((IWizardInternal)wizard).NotifyWizardGUI("Kein gültiger Mandant-Export!", "Im gewählten Paket sind " + da.Mandanten.Count + " Mandanten enthalten, es müsste jedoch genau einer sein!", "tbFehler", true);
                        return false;
                    }
                    catch (Exception e)
                    {
                        
                        ((IWizardInternal)wizard).NotifyWizardGUI("Fehler beim Öffnen des Mandant-Export!", "Fehlermeldung: " + e.Message, "tbFehler", true);
                        return false;
                    }
                }
                case UebernameTyp.DUS_FullBackup:
                {
                    try
                    {
                        using var da = new DUSArchive(mySess(currentSession).UebernahmeQuelle);
                        // A full backup may contain several mandants; only an empty one is
                        // rejected.
                        if (da.Mandanten.Count >= 1)
                        {
                            ((IWizardInternal)wizard).NotifyWizardGUI(null, null, "tbFehler", true);
                            return true;
                        }
                        ((IWizardInternal)wizard).NotifyWizardGUI("Kein gültiges Backup!", "Im gewählten Paket sind keine Mandanten enthalten!", "tbFehler", true);
                        return false;
                    }
                    catch (Exception e)
                    {
                        ((IWizardInternal)wizard).NotifyWizardGUI("Fehler beim Öffnen des Backups!", "Fehlermeldung: " + e.Message, "tbFehler", true);
                        return false;
                    }
                }
                case UebernameTyp.Wo5x:
                {
                    Wo5BackupFacade.Wo5BackupContent bup = null;

                    try
                    {
                        string currentFilesource = mySess(currentSession).UebernahmeQuelle;

                        // The .gz test ignores case through ToLower and requires the file to
                        // exist. Then the path from DestinationFile is opened instead of the
                        // archive path.
                        if ((currentFilesource != null) 
                            && (currentFilesource.ToLower().EndsWith(".gz"))
                            && System.IO.File.Exists(currentFilesource))
                        {
                            bup = new Wo5BackupFacade.Wo5BackupContent(currentFilesource);
                            currentFilesource = bup.DestinationFile;
                        }

                        string MS_Access_Connection =
                            MSAccess.GetConnectionString(currentFilesource, "", MSAccess.DbVersions.Access2000);

                        using (var dbAccess = DbAccessHelpers.New("Wo5ImpValidate", MS_Access_Connection))
                        {
                            // All four tables must be present for the source to count as a valid
                            // database.
                            string[] tables = new string[] { "TVersion","TVorgang", "TArtikel", "TPerson"};
                            
                            var dt = dbAccess.GetTables();
                            var colTableName = dt.Columns["TABLE_NAME"];
                            // Each required name must equal the TABLE_NAME of some row. The
                            // comparison is case-sensitive, and non-string cells become null
                            // through "as" and never match.
                            bool bRes = tables.All(name => dt.Rows.Cast<DataRow>().Any(row => name.Equals(row[colTableName] as string)));
                            if (!bRes)
                            {
                                ((IWizardInternal)wizard).NotifyWizardGUI("Keine gültige WinOffice pro 5.x Datenbank!", "Die Datenbank konnte geöffnet werden, jedoch wurden darin nicht die erwarteten Tabellen gefunden.", "tbFehler", true);
                            }
                            else
                            {
                                ((IWizardInternal)wizard).NotifyWizardGUI(null, null, "tbFehler", true);
                            }
                            return bRes;
                        }
                    }
                    catch (Exception e)
                    {
                        ((IWizardInternal)wizard).NotifyWizardGUI("Fehler beim Öffnen der der WinOffice pro 5.x Datenbank!", "Fehlermeldung: " + e.Message, "tbFehler", true);
                        return false;
                    }
                    finally
                    {
                        // The finally block disposes the backup content on every path, including
                        // the return from inside the using block and the catch.
                        bup?.Dispose();
                    }
                }
                // The other takeover types need no source check, so any old error text is cleared
                // and the move is allowed.
                default:
                {
                    ((IWizardInternal)wizard).NotifyWizardGUI(null, null, "tbFehler", true);
                    return true;
                }
            }
        }

    }
}
