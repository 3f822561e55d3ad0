/*
 * Picks and checks the folder that holds the database files. When the stage is entered,
 * InitStageFromPrevious fills an empty folder in one of two ways: from the server's record of an
 * existing database, for client installs that attach one, or otherwise with the application data
 * path. Validate runs the folder checks from GetValidateAsyncTask as a separate task. It hands the
 * filled ValidationEventArgs back on the UI synchronization context, but only while this stage's
 * control is still the frame's current one. The args object is the lock shared by Validate, the
 * task body and the continuation, so base validation finishes before the task body touches args.
 */
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUIBase.Wizard;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using System.Collections.ObjectModel;
using IxvoTia.OfficeKit.Remoting;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
    [WizardStageName("Daten-Verzeichnis")]
    class FirstStartStage5_DatenVerzeichnis : FirstStartStageBase
    {
        protected override bool InitStageFromPrevious(Wizard wizard, WizardSessionData currentSession)
        {
            // Runs only when base initialization succeeded; a false result from it passes through
            // unchanged.
            if (base.InitStageFromPrevious(wizard, currentSession))
            {
                var sess = mySess(currentSession);
                // A folder already in the session, for example from an earlier visit, is kept as
                // it is.
                if (string.IsNullOrWhiteSpace(sess.MandantVerzeichnis))
                {
                    if (sess.InstallType.HasFlag(InstallType.Client) && (sess.FirstStartTyp == FirstStartType.DbAnbinden || sess.FirstStartTyp == FirstStartType.DbCloudDbAnbinden))
                    {
                        try
                        {
							// A false result from either server lookup makes stage initialization
							// fail, with the folder still empty.
							if (MSSqlServer.IsServerValid(sess.Server2Use, out var ServerType))
							{
								// The last argument is true only for a LocalDb server; when the
								// named database is found, its file folder becomes the data folder
								// and is treated as a share.
								if (MSSqlServer.HasDbWithName(sess.DataBaseName, ServerType, sess.Server2Use, out var duplicateDbNames, out var DbDirectory, out var dbFileContents, ServerType == MSSqlServer.ServerType.SqlServerExpressLocalDb)) {
									sess.MandantVerzeichnis = DbDirectory;
									sess.MandantVerzeichnisIsShare = true;
								} else {
									return false;
								}
							}
							else {
								return false;
							}
                        }
                        catch (Exception) //Local Server noch nicht installiert, daher vorerst allgemein den Share annehmen
                        {
                            // The folder stays empty here and initialization still succeeds; only
                            // the share flag is set.
                            sess.MandantVerzeichnisIsShare = true;
                        }
                    }
                    else
                    {
                        // Other install or first-start types default to the application data path
                        // for the database section.
                        sess.MandantVerzeichnis = OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionDB);
                    }
                }
                return true;
            }
            return false;
        }
        protected override void Validate(IWizardControl sender, string ValidationKey, ValidationEventArgs args)
        {
            var sess = mySess(sender.BindToAttachedSession());
            // Marked async up front so that the continuation knows to notify the GUI; it is turned
            // back off below when the synchronous base validation has already succeeded.
            args.Async = true;
            var frame = sender.WFOwner;
            Trace.WriteLineIf(frame.GetPendingOrCurrentWizardControl() != sender, string.Format("Sender-WizardControl ist nicht im Frame registriert! frame.{0}, sender.{1}", frame.GetPendingOrCurrentWizardControl(), sender));
            // The task is created unstarted so that its continuation can be attached before it can
            // run.
            var taskResult = GetValidateAsyncTask(sess, ValidationKey, args);
            // FromCurrentSynchronizationContext needs Validate to be called on a thread with a
            // synchronization context, such as the UI thread, and throws InvalidOperationException
            // otherwise; the continuation runs back on that context.
            taskResult.ContinueWith(task =>
            {
                lock (args)
                {
                    // A result arriving after the user has moved to another stage is only traced,
                    // not shown.
                    if (frame.GetPendingOrCurrentWizardControl() == sender)
                    {
                        try //Fängt sonstige Fehler während der Asynchronen Auswertung
                        {
                            // Result rethrows a fault of the task wrapped in an
                            // AggregateException, which the catch below only traces.
                            var result = task.Result;
                            // Async is false when base validation had already passed
                            // synchronously; the GUI is then not notified again, but the callback
                            // still receives the result.
                            if (args.Async)
                            {
                                NotifyValidationResultToGUI(sender, ValidationKey, result);
                            }
                            if (args.AsyncCallback != null)
                            {
                                args.AsyncCallback(result);
                            }
                        }
                        catch (Exception vEx)
                        {
                            Trace.TraceError("#ERROR# AsyncNotifyValidationResult: {0} -> {1}", args.ErrorDescription, ErrorHandler.GetDebugInfo(vEx));
                        }
                    }
                    else
                    {
                        Trace.WriteLineIf(frame.GetPendingOrCurrentWizardControl() != sender, string.Format("AsyncCallback: Sender-WizardControl ist nicht im Frame registriert! frame.{0}, sender.{1}", frame.GetPendingOrCurrentWizardControl(), sender));
                        Trace.TraceError("AsyncNotifyValidationResult - late!: {0}", args.ErrorDescription);
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
            // Holding the lock while starting the task makes its body wait until base validation
            // and the Async reset are done.
            lock (args)
            {
                taskResult.Start();
                base.Validate(sender, ValidationKey, args);
                if (args.Validated)
                {
                    args.Async = false;
                }
            }
        }

        /// <summary>
        /// Error information put into Session.ErrorInformation when files of another or unreadable
        /// database sit in the chosen folder; it carries that database's server, name, file list
        /// and share.
        /// </summary>
        internal class DataBaseFilesPreventDataBaseCreation : DbFileErrorInformation<FirstStartWizard, FirstStartStage5_DatenVerzeichnis>
        {
            public DataBaseFilesPreventDataBaseCreation(string Message, string Server, string DbName, ReadOnlyCollection<string> DbFiles, string DbShare) 
                : base(Message, Server, DbName, DbFiles, DbShare) 
            { }
        }

        /// <summary>
        /// Returns an unstarted task whose body fills args.ErrorDescription and, for conflicting
        /// files, Session.ErrorInformation, then always sets args.Validated to true and returns
        /// args. A problem therefore shows only in the description or the error information, never
        /// in Validated.
        /// </summary>
        private Task<ValidationEventArgs> GetValidateAsyncTask(FirstStartWizardSession Session, string ValidationKey, ValidationEventArgs args)
        {
            return new Task<ValidationEventArgs>(() => //Anmeldung bzw. Datenbankprozedur evtl. aufwändig
            {
                lock (args) //Trennung zw. synchronem Übergang und Asyncrone Antwort
                {
                    try
                    {
                        // A relative path is resolved against the current directory here, so the
                        // rooted check below looks at the path as entered.
                        var FullPath = Path.GetFullPath(Session.MandantVerzeichnis);
                        // The relative-path error does not end the checks; the branches below
                        // still run and can set their own description.
                        if (!Path.IsPathRooted(Session.MandantVerzeichnis))
                        {
                            args.ErrorDescription = "Verzeichnispfad darf nicht relativ sein.";
                        }

                        // A folder that does not exist gets no file checks and so no error from
                        // them.
                        if (Directory<Admin>.Exists(FullPath))
                        {
                            // The expected database file name in that folder, which the cases
                            // below test for existence.
                            var FullDbFileName = MSSqlServer.CreateFullUserDbFileName(FullPath, "");
                            switch (Session.FirstStartTyp)
                            {
                                case FirstStartType.DbAnbinden:
                                    // For local installs the file must exist; if its recorded
                                    // server or database name differs from the chosen ones, only
                                    // Session.ErrorInformation is set and the description is left
                                    // as it is.
                                    if (Session.InstallType.HasFlag(InstallType.Local))
                                    {
                                        MSSqlServer.DbInfo Info = null;
										// Server names are compared case-insensitively, so a file
										// recorded for "PC1\SQL" matches a chosen "pc1\sql";
										// database names must match exactly, and a null Server2Use
										// skips the server test.
										if (!File.Exists(FullDbFileName)) {
											args.ErrorDescription = "Die Datenbank-Dateien liegen nicht mit den Standardbezeichnungen im gewählten Ordner. Das sollten sie jedoch!";
                                        } else if (MSSqlServer.GetEigenschaftenVonDbDatei(FullDbFileName, out Info) && (
                                            (Session.Server2Use != null && Info.ServerName.ToLower() != Session.Server2Use.ToLower()) || //nicht der gewählte Server
											(Info.DbName != Session.DataBaseName))) { //nicht die gewählte Datenbank
                                            Session.ErrorInformation = new DataBaseFilesPreventDataBaseCreation("Im Verzeichnis liegen Dateien von einer aktiven Datenbank, die nicht die gewählte ist (Server/Datenbankname). Eine Anbindung führt daher zu keiner Standard-Installation (Support ggf. kostenpflichtig!).",
                                                Info.ServerName, Info.DbName, Info.DataBaseFileNames, Info.Share);
                                        }
                                    }                                        
                                    else
                                    {
                                        // Attaching outside a local install clears the
                                        // description, including one set by the relative-path
                                        // check.
                                        args.ErrorDescription = null;
                                    }
                                    break;
                                // Filling a database allows no existing file at all, whether its
                                // database can be read or not.
                                case FirstStartType.DbBefuellen:
                                    {
                                        if (File.Exists(FullDbFileName))
                                        {
                                            MSSqlServer.DbInfo Info = null;
                                            if (MSSqlServer.GetEigenschaftenVonDbDatei(FullDbFileName, out Info))
                                            {
                                                Session.ErrorInformation = new DataBaseFilesPreventDataBaseCreation("Im Verzeichnis liegen Dateien von einer aktiven Datenbank. Da eine Cloud-Benutzer-Datenbank genutzt werden soll, darf dies nicht sein.",
                                                Info.ServerName, Info.DbName, Info.DataBaseFileNames, Info.Share);
                                            }
                                            else
                                            {
                                                Session.ErrorInformation = new DataBaseFilesPreventDataBaseCreation("Im Verzeichnis liegt mindestens Datei von einer nicht vollständig bestimmbaren Datenbank. Da eine Cloud-Benutzer-Datenbank genutzt werden soll, darf dies nicht sein.",
                                                Info.ServerName, Info.DbName, Info.DataBaseFileNames, Info.Share);
                                            }
                                            // Here the error text also goes into the description,
                                            // unlike in the attach case.
                                            args.ErrorDescription = Session.ErrorInformation.Message;
                                        }
                                    }
                                    break;
                                // Restoring from a backup is stopped only by a file whose database
                                // can't be read; a readable file of an active database passes.
                                case FirstStartType.DbAusBackupWiederherstellen:
                                    {
                                        if (File.Exists(FullDbFileName))
                                        {
                                            MSSqlServer.DbInfo Info = null;
                                            if (!MSSqlServer.GetEigenschaftenVonDbDatei(FullDbFileName, out Info))
                                            {
                                                Session.ErrorInformation = new DataBaseFilesPreventDataBaseCreation("Im Verzeichnis liegt mindestens eine Datei einer nicht vollständig bestimmbaren Datenbank. Diese verhindert das Einrichten einer neuen Datenbank an diesem Ort.",
                                                Info.ServerName, Info.DbName, Info.DataBaseFileNames, Info.Share);
                                                args.ErrorDescription = Session.ErrorInformation.Message;
                                            }
                                        }
                                    }
                                    break;
                                // Creating a new database, like filling one, is stopped by any
                                // existing file with the expected name.
                                case FirstStartType.DbErzeugen:
                                    if (File.Exists(FullDbFileName))
                                    {
                                        Trace.TraceInformation("Datei existiert: {0}", FullDbFileName);
                                        MSSqlServer.DbInfo Info = null;
                                        if (MSSqlServer.GetEigenschaftenVonDbDatei(FullDbFileName, out Info))
                                        {
                                            Trace.TraceInformation("Datei einer aktiven Datenbank: {0}, {1}", FullDbFileName, Info);
                                            Session.ErrorInformation = new DataBaseFilesPreventDataBaseCreation("Im Verzeichnis liegen Dateien von einer aktiven Datenbank. Diese verhindern das Einrichten einer neuen Datenbank an diesem Ort.",
                                            Info.ServerName, Info.DbName, Info.DataBaseFileNames, Info.Share);
                                        }
                                        else
                                        {
                                            Session.ErrorInformation = new DataBaseFilesPreventDataBaseCreation("Im Verzeichnis liegt mindestens eine Datei einer nicht vollständig bestimmbaren Datenbank. Diese verhindert das Einrichten einer neuen Datenbank an diesem Ort.",
                                            Info.ServerName, Info.DbName, Info.DataBaseFileNames, Info.Share);
                                        }

                                        args.ErrorDescription = Session.ErrorInformation.Message;
                                    }
                                    else
                                    {
                                        Trace.TraceInformation("Alles OK: Datei existiert nicht: {0}", FullDbFileName);
                                    }
                                    break;
                                // Other first-start types run no file checks.
                                default:
                                    break;
                            }
                        }
                    }
                    catch (Exception vEx)
                    {
                        // Any exception, for example from GetFullPath on a null or empty folder,
                        // becomes the description and is traced.
                        args.ErrorDescription = vEx.Message;
                        Trace.TraceInformation("#ERROR# AsyncValidation-Exception: {0}", ErrorHandler.GetDebugInfo(vEx));
                    }
                    // Validated is always set, even when there is an error; the description
                    // carries the outcome.
                    args.Validated = true;
                    return args;
                }
            });

        }

    }
}
