/*
 * Builds deferred ContextAwareJob lists for bringing restored Mandant databases, the currently
 * available Mandant databases and the Mandant registrations stored in a BenutzerDb into line with
 * each other. CreateInfraStructureJobs runs the matching stages in a fixed order: full matches on
 * Name, DbName and DataBaseID, then name-only matches, unmatched restored Mandants, unmatched
 * current Mandants and unmatched registered entries. After each stage, registration jobs are
 * derived by comparing the stage's Mandants with the registered list. Jobs are split into four
 * outputs: the BenutzerDb, the file system, restored databases and current databases. Nothing runs
 * at build time except the matching and the share checks; the jobs' lambdas run later and may push
 * compensations onto UndoActions. Several jobs only append text to the static Messages dictionary,
 * which is guarded by its own monitor and can be held across calls through GetMessageSession.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Helpers;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart;
using IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu;
using IxvoTia.OfficeKit.ErrorHandling;
using System.IO;
using IxvoTia.OfficeKit.Security;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.Remoting.Helpers;

namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
    /// <summary>
    /// Holds no instance state; the only shared state is the Messages dictionary, so the job
    /// builders depend only on their arguments and the file system or share state they inspect.
    /// </summary>
    public static class InfrastructureFacade
    {
        /// <summary>
        /// Outcome of TestShare for a restored Mandant's shared folder;
        /// CreateChangeShareInFileSystem maps CreateShare and RenameShare to a share-creation job
        /// and CreateLocalFolder to a folder-creation job, while NothingToDo entries are filtered
        /// out before it is called.
        /// </summary>
        public enum ShareTestResult
        {
            NothingToDo,
            RenameShare,
            CreateShare,
            MoveShare,
            RepairShare,
            CreateLocalFolder
        };

        /// <summary>
        /// Text collected per Mandant by SetMessage and flushed by WriteMessages. Every access
        /// locks on this dictionary itself, and MessageSession enters the same monitor, so while a
        /// session is open other threads block in SetMessage or WriteMessages; the owning thread
        /// can still call them because monitors are reentrant. Key matching uses the Equals and
        /// GetHashCode of whatever identity object is passed in.
        /// </summary>
        static Dictionary<IMandantIdentity, StringBuilder> Messages = new Dictionary<IMandantIdentity, StringBuilder>();

        /// <summary>
        /// Holds the Messages monitor from construction until Dispose. Monitor.Exit must run on the
        /// thread that entered, so the session has to be disposed on the thread that created it, or
        /// Exit throws SynchronizationLockException.
        /// </summary>
        sealed class MessageSession : IDisposable
        {
            /// <summary>
            /// Set after the first real release, so a second Dispose call does not run Monitor.Exit
            /// again and drop a lock count that belongs to another enter.
            /// </summary>
            bool disposed;

            public MessageSession()
            {
                System.Threading.Monitor.Enter(Messages);
            }

            #region IDisposable Members

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            #endregion

            /// <summary>
            /// Only the explicit path (v true) releases the monitor. The finalizer runs on the
            /// finalizer thread, which does not own the lock, so it passes false and skips Exit; a
            /// session that is never disposed keeps the monitor held.
            /// </summary>
            private void Dispose(bool v)
            {
                if (!this.disposed && v)
                {
                    System.Threading.Monitor.Exit(Messages);
                    this.disposed = true;
                }
            }
            ~MessageSession()
            {
                Dispose(false);
            }


        }

        /// <summary>
        /// Outcome of TestRegistration: Name finds the registered entry and DataBaseID decides
        /// whether that entry is correct or must be changed.
        /// </summary>
        enum RegistrationTestResult
        {
            RegistrationIsCorrect,
            RegistrationNeedsToBeChanged,
            RegistrationIsMissing,
            Error
        }

        #region InfrastructureJobs

        /// <summary>
        /// Each stage fills the temp out variables, and the results are appended with Concat.
        /// Concat captures the sequence object the temp variable holds at that moment, so reusing
        /// the temps for the next stage leaves earlier results intact. The first stage that returns
        /// false ends the whole method with false, and the outputs hold only what was gathered up
        /// to that point. The caller receives the four job groups and decides when to enumerate and
        /// run them.
        /// </summary>
        internal static bool CreateInfraStructureJobs(
            IBenutzerDbInfo SourceForTargetBenutzerDb,
            IEnumerable<IMandantIdentity> CurrentRegisteredMandantsOnSourceForTargetBenutzerDb,
            IEnumerable<IRestoredMandantDbInfo> InfosOfMandantDbsToBeRestoredFromBackup,
            IEnumerable<IMandantDbInfo> InfosOfMandantDbsOfCurrentlyAvailable,
            System.Func<KitMessage, bool> Callback,
            out IEnumerable<ContextAwareJob> JobsTransformingBenutzerDb,
            out IEnumerable<ContextAwareJob> JobsActingOnTheFileSystem,
            out IEnumerable<ContextAwareJob> JobsTransformingRestoredMandants,
            out IEnumerable<ContextAwareJob> JobsTransformingCurrentMandants,
            UndoActions UndoActions)

        {
            // Out parameters get empty arrays before any stage so they are assigned on every early
            // return false, as C# requires for out parameters.
            JobsActingOnTheFileSystem = new ContextAwareJob[0];
            IEnumerable<ContextAwareJob> tempJobsActingOnTheFileSystem;
            IEnumerable<ContextAwareJob> tempJobsTransformingBenutzerDb;
            IEnumerable<ContextAwareJob> tempJobsTransformingRestoredMandants;
            IEnumerable<ContextAwareJob> tempJobsTransformingCurrentMandants;

            IEnumerable<Tuple<IRestoredMandantDbInfo, IMandantDbInfo>> FullMandantMatches;
            IEnumerable<Tuple<IRestoredMandantDbInfo, IMandantDbInfo>> NameMandantMatches;
            IEnumerable<IRestoredMandantDbInfo> UnmatchedRestoredMandants;
            IEnumerable<IMandantDbInfo> UnmatchedCurrentMandantsToKeep;
            IEnumerable<IMandantDbInfo> UnmatchedCurrentMandantsToRemove;
            IEnumerable<IMandantIdentity> UnmatchedRegisteredMandants;

            JobsTransformingRestoredMandants = new ContextAwareJob[0];
            JobsTransformingBenutzerDb = JobsTransformingCurrentMandants = new ContextAwareJob[0];

            // Stage one pairs restored and current Mandants that agree on Name, DbName and
            // DataBaseID; its pairs feed the registration check that follows.
            if (!CreateInfraStructureJobsForFullMandantMatches(
                InfosOfMandantDbsToBeRestoredFromBackup,
                InfosOfMandantDbsOfCurrentlyAvailable,     // : Not necessarily complete lists, could contain None-inside! 
                Callback,
                out FullMandantMatches,
                out tempJobsActingOnTheFileSystem,
                out tempJobsTransformingRestoredMandants,
                out tempJobsTransformingCurrentMandants,
                UndoActions)) return false;

            JobsActingOnTheFileSystem = JobsActingOnTheFileSystem.Concat(tempJobsActingOnTheFileSystem);
            JobsTransformingRestoredMandants = JobsTransformingRestoredMandants.Concat(tempJobsTransformingRestoredMandants);
            JobsTransformingCurrentMandants = JobsTransformingCurrentMandants.Concat(tempJobsTransformingCurrentMandants);

            // Registration jobs for the fully matched restored Mandants. A name hit with an equal
            // DataBaseID needs nothing, a different DataBaseID yields a change job, no hit yields
            // a register job, and a duplicated name aborts with false.
            if (!CreateBenutzerDbRegistrationJobs(
                SourceForTargetBenutzerDb,
                CurrentRegisteredMandantsOnSourceForTargetBenutzerDb,
                FullMandantMatches.Select(a => a.Item1),  // : the restored db will have the same Registration-Row as the current Db 
                Callback,  // : Back-Communication
                out tempJobsTransformingBenutzerDb,
                UndoActions)) return false;

            JobsTransformingBenutzerDb = JobsTransformingBenutzerDb.Concat(tempJobsTransformingBenutzerDb);


            // Now we deal with the RESTORED db's that only have a name match within the CURRENT mandants!

            if (!CreateInfraStructureJobsForNameMatchesOnly(
                InfosOfMandantDbsToBeRestoredFromBackup,
                InfosOfMandantDbsOfCurrentlyAvailable,  // : Not necessarily complete lists, could contain None-inside! 
                Callback,
                out NameMandantMatches,
                out tempJobsActingOnTheFileSystem,
                out tempJobsTransformingRestoredMandants,
                out tempJobsTransformingCurrentMandants,
                UndoActions)) return false;

            JobsActingOnTheFileSystem = JobsActingOnTheFileSystem.Concat(tempJobsActingOnTheFileSystem);
            JobsTransformingRestoredMandants = JobsTransformingRestoredMandants.Concat(tempJobsTransformingRestoredMandants);
            JobsTransformingCurrentMandants = JobsTransformingCurrentMandants.Concat(tempJobsTransformingCurrentMandants);

            if (!CreateBenutzerDbRegistrationJobs(
                SourceForTargetBenutzerDb,
                CurrentRegisteredMandantsOnSourceForTargetBenutzerDb,
                NameMandantMatches.Select(a => a.Item1), // : the restored db will have the same Registration-Row as the current Db 
                Callback, // : Back-Communication
                out tempJobsTransformingBenutzerDb,
                UndoActions)) return false;

            JobsTransformingBenutzerDb = JobsTransformingBenutzerDb.Concat(tempJobsTransformingBenutzerDb);


            // Stage three covers restored Mandants whose Name appears in no current Mandant; they
            // are then passed on for registration, so a missing entry becomes a register job.
            if (!CreateInfraStructureJobsForUnmatchedRestoredMandants(
                InfosOfMandantDbsToBeRestoredFromBackup,
                InfosOfMandantDbsOfCurrentlyAvailable,  // : Not necessarily complete lists, could contain None-inside! 
                Callback,
                out UnmatchedRestoredMandants,
                out tempJobsActingOnTheFileSystem,
                out tempJobsTransformingRestoredMandants,
                UndoActions)) return false;

            JobsActingOnTheFileSystem = JobsActingOnTheFileSystem.Concat(tempJobsActingOnTheFileSystem);
            JobsTransformingRestoredMandants = JobsTransformingRestoredMandants.Concat(tempJobsTransformingRestoredMandants);

            if (!CreateBenutzerDbRegistrationJobs(
                SourceForTargetBenutzerDb,
                CurrentRegisteredMandantsOnSourceForTargetBenutzerDb,
                UnmatchedRestoredMandants, // : implicitly create the registration for the unmatched restore mandants
                Callback, // : Back-Communication
                out tempJobsTransformingBenutzerDb,
                UndoActions)) return false;
            JobsTransformingBenutzerDb = JobsTransformingBenutzerDb.Concat(tempJobsTransformingBenutzerDb);

            // Now we deal with the CURRENT mandants that don't have a name- or id match within the RESTORED mandants!

            if (!CreateInfraStructureJobsForUnmatchedCurrentMandants(
                InfosOfMandantDbsToBeRestoredFromBackup,
                InfosOfMandantDbsOfCurrentlyAvailable,  // : Not necessarily complete lists, could contain None-inside! 
                Callback,
                out UnmatchedCurrentMandantsToKeep,
                out UnmatchedCurrentMandantsToRemove,
                out tempJobsActingOnTheFileSystem,
                out tempJobsTransformingCurrentMandants,
                UndoActions)) return false;

            JobsActingOnTheFileSystem = JobsActingOnTheFileSystem.Concat(tempJobsActingOnTheFileSystem);
            JobsTransformingCurrentMandants = JobsTransformingCurrentMandants.Concat(tempJobsTransformingCurrentMandants);

            // Uses the overload with a remove list: kept Mandants get register or change jobs, and
            // removed Mandants that have a registration row of the same name get deregister jobs.
            if (!CreateBenutzerDbRegistrationJobs(
                SourceForTargetBenutzerDb,
                CurrentRegisteredMandantsOnSourceForTargetBenutzerDb,
                UnmatchedCurrentMandantsToKeep, // : implicitly create the registration for the unmatched current mandants,  
                UnmatchedCurrentMandantsToRemove,// : but remove the registration if no db exists
                Callback, // : Back-Communication
                out tempJobsTransformingBenutzerDb,
                UndoActions)) return false;

            JobsTransformingBenutzerDb = JobsTransformingBenutzerDb.Concat(tempJobsTransformingBenutzerDb);

            // Now we deal with the REGISTERED mandants that don't have a name- or id match within the CURRENT mandants!

            if (!CreateInfraStructureJobsForUnmatchedRegisteredMandants(
                CurrentRegisteredMandantsOnSourceForTargetBenutzerDb,
                InfosOfMandantDbsToBeRestoredFromBackup,
                InfosOfMandantDbsOfCurrentlyAvailable,  // : Not necessarily complete lists, could contain None-inside! 
                Callback,
                out UnmatchedRegisteredMandants,
                out tempJobsActingOnTheFileSystem,
                UndoActions)) return false;

            JobsActingOnTheFileSystem = JobsActingOnTheFileSystem.Concat(tempJobsActingOnTheFileSystem);

            if (!CreateBenutzerDbDeRegisterJobs(
                SourceForTargetBenutzerDb,
                UnmatchedRegisteredMandants,
                Callback, // : Back-Communication
                out tempJobsTransformingBenutzerDb,
                UndoActions)) return false;

            JobsTransformingBenutzerDb = JobsTransformingBenutzerDb.Concat(tempJobsTransformingBenutzerDb);

            // Extra steps only apply when the BenutzerDb itself comes from a backup.
            if (SourceForTargetBenutzerDb is IRestoredBenutzerDbInfo restoredUserDb)
            {
                // string.Equals on two strings is ordinal and case-sensitive, so "SRV01" against
                // "srv01" counts as a server change and adds the connection-string and
                // global-share jobs.
                if (!string.Equals(restoredUserDb.OriginalServerName, restoredUserDb.Server))
                {
                    JobsTransformingBenutzerDb = JobsTransformingBenutzerDb.Concat(CreateBenutzerDbFixConnectionStringJobs(restoredUserDb, UndoActions));
                    JobsTransformingBenutzerDb = JobsTransformingBenutzerDb.Concat(CreateBenutzerDbFixGlobalShareRegistration(restoredUserDb, UndoActions));
                }
                // Adds one job per restored Mandant from the three restored groups. Each job asks
                // for a configuration deployment by passing the Mandant name to the helper
                // together with the restored BenutzerDb's shared folder. The Select is lazy, so
                // these jobs are built only when the caller enumerates the result.
                JobsActingOnTheFileSystem = JobsActingOnTheFileSystem.Concat(
                        FullMandantMatches.Select(a => a.Item1)
                        .Concat(NameMandantMatches.Select(a => a.Item1))
                        .Concat(UnmatchedRestoredMandants)
                        .Select(a => new ContextAwareJob("Konfigurationsüberprüfung anfordern", a, () =>
                        {
                            return ForceConfigDeploymentJob(a, restoredUserDb.SharedFolder);
                        })));

            }
            return true;
        }

        /// <summary>
        /// Returns the helper's bool as the job result, with the fixed file name and the Mandant
        /// name as arguments.
        /// </summary>
        private static bool ForceConfigDeploymentJob(IRestoredMandantDbInfo mandant, string globalShare)
        {
            return OfficeKitHelpers.Create_Force_Update_Deployment_And_PluginsScan_File(globalShare, "_ForceDeploymentAndPluginsScan.txt", mandant.Name);
        }

        /// <summary>
        /// Overload with no Mandants to remove, so it can produce only register and change jobs, or
        /// false on a duplicated registration.
        /// </summary>
        private static bool CreateBenutzerDbRegistrationJobs(
            IBenutzerDbInfo sourceForTargetBenutzerDb,
            IEnumerable<IMandantIdentity> currentRegisteredMandantsOnSourceForTargetBenutzerDb,
            IEnumerable<IMandantDbInfo> MandantsToRegister,
            Func<KitMessage, bool> callback,
            out IEnumerable<ContextAwareJob> tempJobsTransformingBenutzerDb,
            UndoActions UndoActions)
        {
            return CreateBenutzerDbRegistrationJobs
                (sourceForTargetBenutzerDb, currentRegisteredMandantsOnSourceForTargetBenutzerDb, MandantsToRegister, new IMandantDbInfo[0], callback,
                out tempJobsTransformingBenutzerDb,
                UndoActions);
        }

        /// <summary>
        /// Keep pass: each Mandant is tested against the registered entries and gets a change or
        /// register job, or none if it is already correct. Remove pass: a Mandant gets a deregister
        /// job for its matched row whenever a row with its name exists, whether or not the
        /// DataBaseID matches; a missing row yields nothing. An Error result from either pass
        /// returns false at once.
        /// </summary>
        private static bool CreateBenutzerDbRegistrationJobs(
                        IBenutzerDbInfo BenutzerDb,
                        IEnumerable<IMandantIdentity> RegisteredMandants,
                        IEnumerable<IMandantDbInfo> MandantsToKeep,
                        IEnumerable<IMandantDbInfo> MandantsToRemove,
                        Func<KitMessage, bool> callback,
                        out IEnumerable<ContextAwareJob> tempJobsTransformingBenutzerDb,
                        UndoActions UndoActions)
        {
            var jobs = new List<ContextAwareJob>();
            // The out parameter points at the list before the loops, so it is assigned on the
            // early false return and jobs added later are visible through it.
            tempJobsTransformingBenutzerDb = jobs;
            foreach (IMandantDbInfo Mandant in MandantsToKeep)
            {
                // registrationMatch and Mandant are fresh variables in each iteration, so every
                // lambda captures its own pair rather than the last one in the loop.
                switch (TestRegistration(RegisteredMandants, Mandant, callback, out IMandantIdentity registrationMatch))
                {
                    case RegistrationTestResult.RegistrationNeedsToBeChanged:
                        jobs.Add(new ContextAwareJob("Mandantenregistrierung ändern", Mandant, () => { return ChangeMandantRegistration(BenutzerDb, Mandant, registrationMatch, true, UndoActions); }));
                        break;
                    case RegistrationTestResult.RegistrationIsMissing:
                        jobs.Add(new ContextAwareJob("Mandant registrieren", Mandant, () => { return RegisterMandant(BenutzerDb, Mandant, true, UndoActions); }));
                        break;
                    case RegistrationTestResult.Error:
                        return false;
                    case RegistrationTestResult.RegistrationIsCorrect:
                    default:
                        break;
                }
            }

            foreach (IMandantDbInfo Mandant in MandantsToRemove)
            {
                switch (TestRegistration(RegisteredMandants, Mandant, callback, out IMandantIdentity registrationMatch))
                {
                    case RegistrationTestResult.RegistrationIsCorrect:
                        // Deregister jobs take the BenutzerDb as their context, since the row
                        // being removed lives there.
                        jobs.Add(new ContextAwareJob("Mandant " + registrationMatch.Name + " deregistrieren", BenutzerDb, () => { return DeregisterMandant(BenutzerDb, registrationMatch, UndoActions); }));
                        break;
                    case RegistrationTestResult.RegistrationNeedsToBeChanged:
                        jobs.Add(new ContextAwareJob("Mandant " + registrationMatch.Name + " deregistrieren", BenutzerDb, () => { return DeregisterMandant(BenutzerDb, registrationMatch, UndoActions); }));
                        break;
                    case RegistrationTestResult.Error:
                        return false;
                }
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Iterator with a single yield; the job object is created only when the sequence is
        /// enumerated, and a new one on each enumeration.
        /// </summary>
        private static IEnumerable<ContextAwareJob> CreateBenutzerDbFixConnectionStringJobs(IRestoredBenutzerDbInfo benutzerDb, UndoActions UndoActions)
        {
            yield return new ContextAwareJob("Registrierung für neuen Server korrigieren", benutzerDb, () => { return FixConnectionStrings(benutzerDb, UndoActions); });
        }

        private static IEnumerable<ContextAwareJob> CreateBenutzerDbFixGlobalShareRegistration(IRestoredBenutzerDbInfo benutzerDb, UndoActions UndoActions)
        {
            yield return new ContextAwareJob("Registrierung für GlobalShare korrigieren", benutzerDb, () => { return CreateChangeGlobalShareInDb(benutzerDb, UndoActions); });
        }

        private static IEnumerable<ContextAwareJob> CreateQuickInstallInfoRefresh(IRestoredBenutzerDbInfo benutzerDb, UndoActions UndoActions)
        {
            yield return new ContextAwareJob("QuickInstallInfo korrigieren", benutzerDb, () => { return CreateQuickInstallInfoRefreshImp(benutzerDb, UndoActions); });
        }

        /// <summary>
        /// Builds a QuickInstallInfo from the BenutzerDb and the SQL credential in use and writes
        /// it into the BenutzerDb's shared folder; any exception from these calls propagates to the
        /// job runner.
        /// </summary>
        private static bool CreateQuickInstallInfoRefreshImp(IRestoredBenutzerDbInfo benutzerDb, UndoActions undoActions)
        {
            var qii = new QuickInstallInfo(benutzerDb, OfficeKit.DataBase.Maintenance.DbServerSelectionInfo.SqlCredential);
            qii.SerializeToFile(benutzerDb.SharedFolder);
            return true;
        }

        /// <summary>
        /// Opens a connection to the BenutzerDb with the SQL credential from the server selection
        /// and stores benutzerDb.SharedFolder as the shared folder. Any exception is turned into a
        /// false result, and an error message is sent if the info object also implements
        /// IOperationFeedback.
        /// </summary>
        private static bool CreateChangeGlobalShareInDb(IRestoredBenutzerDbInfo benutzerDb, UndoActions undoActions)
        {
            IOperationFeedback Feedback = benutzerDb as IOperationFeedback;

            try
            {
                var connectionString = MSSqlServer.GetConnectionString(benutzerDb.ServerType, benutzerDb.Server, benutzerDb.DbName, OfficeKit.DataBase.Maintenance.DbServerSelectionInfo.SqlCredential, false, true);

                using (IDbAccessHelpers helper = DbAccessHelpers.New("BckpSetShare", connectionString, DataBaseTypes.SqlServer))
                {
                    OfficeKit.DataBase.Maintenance.DataBaseWinOffice5.SetSharedFolder(helper, null, benutzerDb.SharedFolder);
                }
                return true;
            }
            catch (Exception ex)
            {
                if (Feedback != null)
                    Feedback.SendMessage(string.Format("Fehler bei Eintragen der Freigabe {1}{0}{2}", Environment.NewLine, benutzerDb.SharedFolder, ex.Message), KitMessageType.eError);
                return false;
            }
        }

        private static bool FixConnectionStrings(IRestoredBenutzerDbInfo benutzerDb, UndoActions UndoActions)
        {
            // Each of these session helpers opens its own access session per call; the using block
            // disposes it after the session method returns or throws, and the bool from the
            // session is the job result.
            using (IBenutzerDbAccessSession session = benutzerDb.GetDbTodosAccessSession())
            {
                return session.FixConnectionStrings(UndoActions);
            }
        }

        private static bool DeregisterMandant(IBenutzerDbInfo benutzerDb, IMandantIdentity mandant, UndoActions UndoActions)
        {
            using (IBenutzerDbAccessSession session = benutzerDb.GetDbTodosAccessSession())
            {
                return session.DeregisterMandant(mandant, UndoActions);
            }
        }

        private static bool RegisterMandant(IBenutzerDbInfo benutzerDb, IMandantDbInfo mandant, bool IsOffline, UndoActions UndoActions)
        {
            using (IBenutzerDbAccessSession session = benutzerDb.GetDbTodosAccessSession())
            {
                return session.RegisterMandant(mandant, IsOffline, UndoActions);
            }
        }

        private static bool ChangeMandantRegistration(IBenutzerDbInfo benutzerDb, IMandantDbInfo mandant, IMandantIdentity registrationMatch, bool ChangedIsOffline, UndoActions UndoActions)
        {
            using (IBenutzerDbAccessSession session = benutzerDb.GetDbTodosAccessSession())
            {
                return session.ChangeMandantRegistration(mandant, registrationMatch, ChangedIsOffline, UndoActions);
            }
        }

        /// <summary>
        /// Looks for registered entries with the same Name (ordinal, case-sensitive) and then
        /// compares DataBaseID bytes. Example: registered {A, id 1}; Mandant {A, id 1} gives
        /// RegistrationIsCorrect, {A, id 2} gives RegistrationNeedsToBeChanged with
        /// registrationMatch set, {B, ...} gives RegistrationIsMissing with registrationMatch null,
        /// and two registered "A" rows give Error after reporting through the callback. The
        /// callback's return value is not used.
        /// </summary>
        private static RegistrationTestResult TestRegistration(IEnumerable<IMandantIdentity> registeredMandants, IMandantDbInfo mandant, Func<KitMessage, bool> callback, out IMandantIdentity registrationMatch)
        {
            registrationMatch = null;
            IMandantIdentity[] nameMatches = registeredMandants.Where(a => a.Name.Equals(mandant.Name)).ToArray();
            if (nameMatches.Length == 1)
            {
                registrationMatch = nameMatches[0];
                if (CryptingHelpers.ByteArraysEqual(registrationMatch.DataBaseID, mandant.DataBaseID))
                {
                    // Also das ist korrekt;
                    return RegistrationTestResult.RegistrationIsCorrect;
                }
                else
                {
                    return RegistrationTestResult.RegistrationNeedsToBeChanged;
                }
            }
            else if (nameMatches.Length > 1)
            {
                callback(new KitMessage("Interner Mandantname ist mehrfach in BenutzerDatenbank hinterlegt: " + mandant.Name, "Überprüfung der Mandantenregistrierung", KitMessageType.eError));
                return RegistrationTestResult.Error;
            }
            return RegistrationTestResult.RegistrationIsMissing;
        }

        /// <summary>
        /// Creates one deregister job per given entry with no further checks and always returns
        /// true; the foreach variable is fresh per iteration, so each job removes its own entry.
        /// </summary>
        private static bool CreateBenutzerDbDeRegisterJobs(
            IBenutzerDbInfo BenutzerDb,
            IEnumerable<IMandantIdentity> MandantsToDeregister,
            Func<KitMessage, bool> callback,
            out IEnumerable<ContextAwareJob> tempJobsTransformingBenutzerDb,
            UndoActions UndoActions)
        {
            var jobs = new List<ContextAwareJob>();
            tempJobsTransformingBenutzerDb = jobs;
            foreach (var mandant in MandantsToDeregister)
            {
                jobs.Add(new ContextAwareJob("Mandant " + mandant.Name + " deregistrieren", BenutzerDb, () => { return DeregisterMandant(BenutzerDb, mandant, UndoActions); }));
            }
            return true;
        }

        #region RestoredMandantsJobs

        /// <summary>
        /// Keeps a registered entry only if no restored and no current Mandant has its Name.
        /// Example: registered {A, B, C}, restored {A}, current {B} gives {C}. No file system jobs
        /// result from this stage.
        /// </summary>
        private static bool CreateInfraStructureJobsForUnmatchedRegisteredMandants(
            IEnumerable<IMandantIdentity> currentRegisteredMandantsOnSourceForTargetBenutzerDb,
            IEnumerable<IRestoredMandantDbInfo> infosOfMandantDbsToBeRestoredFromBackup,
            IEnumerable<IMandantDbInfo> infosOfMandantDbsOfCurrentlyAvailable,
            Func<KitMessage, bool> callback,
            out IEnumerable<IMandantIdentity> unmatchedRegisteredMandants,
            out IEnumerable<ContextAwareJob> tempJobsActingOnTheFileSystem,
            UndoActions UndoActions)
        {
            // At this point in time we deal with the REGISTERED mandants that don't have a name- or id match within the CURRENT mandants!
            var unmatchedRegisteredMandantsEntries = currentRegisteredMandantsOnSourceForTargetBenutzerDb.Where(a => // a = registeredMandantsOnSourceForTargetBenutzerDb!

                infosOfMandantDbsToBeRestoredFromBackup.All(b => b.Name != a.Name) // is not in restore
                &&
                infosOfMandantDbsOfCurrentlyAvailable.All(b => b.Name != a.Name)   // is not in current
                ).ToArray();
            var naka = unmatchedRegisteredMandantsEntries.Select(a => new
            {
                registered = a,
                RestoredDbIdMatches = infosOfMandantDbsToBeRestoredFromBackup.Where(restored => object.Equals(restored.DataBaseID, a.DataBaseID)).ToArray(),
                CurrentDbIdMatches = currentRegisteredMandantsOnSourceForTargetBenutzerDb.Where(current => object.Equals(current.DataBaseID, a.DataBaseID)).ToArray(),
            }).ToArray();
            unmatchedRegisteredMandants = unmatchedRegisteredMandantsEntries;
            tempJobsActingOnTheFileSystem = new ContextAwareJob[0];
            return true;
        }

        /// <summary>
        /// Takes the current Mandants whose Name is absent from the restored list and looks up, for
        /// each one, the restored entries with the same DataBaseID bytes and the restored entry
        /// with the same DbName.
        /// </summary>
        private static bool CreateInfraStructureJobsForUnmatchedCurrentMandants(
            IEnumerable<IRestoredMandantDbInfo> infosOfMandantDbsToBeRestoredFromBackup,
            IEnumerable<IMandantDbInfo> infosOfMandantDbsOfCurrentlyAvailable,
            Func<KitMessage, bool> callback,
            out IEnumerable<IMandantDbInfo> unmatchedCurrentMandantsToKeep,
            out IEnumerable<IMandantDbInfo> unmatchedCurrentMandantsToRemove,
            out IEnumerable<ContextAwareJob> tempJobsActingOnTheFileSystem,
            out IEnumerable<ContextAwareJob> tempJobsTransformingCurrentMandants,
            UndoActions UndoActions)
        {
            // At this point in time we deal with the CURRENT mandants that don't have a name- or id match within the RESTORED mandants!
            var unmatchedCurrentMandantEntries = infosOfMandantDbsOfCurrentlyAvailable.Where(a => // a = infosOfMandantDbsOfCurrentlyAvailable
                infosOfMandantDbsToBeRestoredFromBackup.All(b => b.Name != a.Name) // is not in restore
                ).ToArray();
            var naka = unmatchedCurrentMandantEntries.Select(current => new
            {
                current,
                RestoredDbIdMatches = infosOfMandantDbsToBeRestoredFromBackup.Where(restored => CryptingHelpers.ByteArraysEqual(restored.DataBaseID, current.DataBaseID)).ToArray(),
                SameNameDbOnServer = infosOfMandantDbsToBeRestoredFromBackup.SingleOrDefault(restored => current.DbName.Equals(restored.DbName)), // There can be only 1 DB on a server with a specified name
            }).ToArray();

            // Case 1: Zombie
            naka.Where(a => a.SameNameDbOnServer != null && a.RestoredDbIdMatches.Length == 0);

            // Case 3: Sensible match ( Auch hier wird der DbName updatet, allerdings existiert 0 in restored mit dem jetzigen Ziel-DBNamen)
            // Kriterien 
            // (namenMatchHinsichtlichAlt && idMatchHinsichtlichNeu) == no Name && ID-Match to new Db
            // (namenMatchHinsichtlichAlt && dbIdMatchHinsichtlichNeu) == no Name && DB-ID-Match to new Db
            naka.Where(a => a.SameNameDbOnServer == null && a.RestoredDbIdMatches.Length != 0);


            // Case 2.1 -> Sensible Merge
            // Kriterien
            // (namenMatchHinsichtlichAlt && idMatchHinsichtlichAlt) == no Name but ID-Match to new but not necessarily to old db 
            // (namenMatchHinsichtlichAlt && idMatchHinsichtlichAlt) == no Name but ID-Match to new but not necessarily to old DB-ID 
            naka.Where(a => a.SameNameDbOnServer == null && a.RestoredDbIdMatches.Length != 0 && a.RestoredDbIdMatches.Contains(a.SameNameDbOnServer));

            // Case 2 Aber nicht mehr offen--> Alt Zeit für IdMatch leichte Veränderungen am Ziel (weil Mandanten-Name und DB-Name hier - einmalig wichtig sind, wenn nur mehr der DB-Name gleich ist, dann wird der Mandant wohl, nicht mehr gewünscht sein.)
            naka.Where(a => a.SameNameDbOnServer == null && a.RestoredDbIdMatches.Length != 0 && !a.RestoredDbIdMatches.Contains(a.SameNameDbOnServer));


            // Case 4.3 (auf line --> ab in die Tonne)
            var kakaNochNeunSieben = naka.Where(a => a.SameNameDbOnServer == null && a.RestoredDbIdMatches.Length == 0).ToArray();
            // When every unmatched current Mandant has neither a DataBaseID nor a DbName match
            // among the restored ones, all of them are kept for registration and no jobs are
            // built. An empty input also takes this path because 0 equals 0. Example: current X
            // (dbX, id 7) and restored Y (dbY, id 9) leave X with no matches, so X is kept.
            if (kakaNochNeunSieben.Length == naka.Length)
            {
                tempJobsTransformingCurrentMandants = new ContextAwareJob[0];
                tempJobsActingOnTheFileSystem = new ContextAwareJob[0];
                unmatchedCurrentMandantsToKeep = naka.Select(a => a.current).ToArray(); // weil nichts anderes hier an der Lokation übrig ist wird, dieser mit der Änderungen übernommen!
                unmatchedCurrentMandantsToRemove = new IMandantDbInfo[0];
                return true;
            }

            throw new NotImplementedException("Spezialfälle 1-4 werden noch nicht behandelt!");
        }

        /// <summary>
        /// Opens a session holding the Messages monitor. The caller must dispose it on the same
        /// thread; until then other threads' SetMessage and WriteMessages calls wait.
        /// </summary>
        public static IDisposable GetMessageSession()
        {
            return new MessageSession();
        }

        /// <summary>
        /// Takes the restored Mandants whose Name is absent from the current list and looks up
        /// matching current databases by DataBaseID bytes and by DbName.
        /// </summary>
        private static bool CreateInfraStructureJobsForUnmatchedRestoredMandants(
            IEnumerable<IRestoredMandantDbInfo> infosOfMandantDbsToBeRestoredFromBackup,
            IEnumerable<IMandantDbInfo> infosOfMandantDbsOfCurrentlyAvailable,
            Func<KitMessage, bool> callback,
            out IEnumerable<IRestoredMandantDbInfo> unmatchedRestoredMandants,
            out IEnumerable<ContextAwareJob> tempJobsActingOnTheFileSystem,
            out IEnumerable<ContextAwareJob> tempJobsTransformingRestoredMandants,
            UndoActions UndoActions)
        {
            // At this point in time we deal with the RESTORED mandants that don't have a name- or id match within the CURRENT mandants!
            var unmatchedRestoredMandantEntries = infosOfMandantDbsToBeRestoredFromBackup.Where(a => // a = infosOfMandantDbsToBeRestoredFromBackup
                infosOfMandantDbsOfCurrentlyAvailable.All(b => b.Name != a.Name) // is not in current
                ).ToArray();
            var naka = unmatchedRestoredMandantEntries.Select(restored => new
            {
                restored,
                DbIdMatches = infosOfMandantDbsOfCurrentlyAvailable.Where(current => CryptingHelpers.ByteArraysEqual(current.DataBaseID, restored.DataBaseID)).ToArray(),
                DbNameMatch = infosOfMandantDbsOfCurrentlyAvailable.SingleOrDefault(current => restored.DbName.Equals(current.DbName)), // There can be only 1 Db with a specified Name on MS SQL Server Only
            }).ToArray();

            // Case 1.0 Zombie
            naka.Where(a => a.DbNameMatch != null && a.DbIdMatches.Length == 0);

            // Case 2.0 offline übernehmen
            naka.Where(a => a.DbNameMatch == null && a.DbIdMatches.Length != 0);

            // Case 2.1 offline übernehmen
            naka.Where(a => a.DbNameMatch == null && a.DbIdMatches.Length != 0 && a.DbIdMatches.Contains(a.DbNameMatch));

            // Case 2.2 offline Auflösung im Zweifel weg mit dem Zeugs - Jetzt Merge Problem 
            naka.Where(a => a.DbNameMatch == null && a.DbIdMatches.Length != 0 && !a.DbIdMatches.Contains(a.DbNameMatch));

            // Case 3 Sicher
            var tonnenFuellen = naka.Where(a => a.DbNameMatch == null && a.DbIdMatches.Length == 0).ToArray();
            // Path for restored Mandants with neither kind of match. Those whose SharedFolder
            // differs from OriginalSharedFolder get a job that writes the new folder into their
            // database. Every one whose share check is not NothingToDo gets a file system job. All
            // of them are returned for registration.
            if (tonnenFuellen.Length == naka.Length)
            {
                tempJobsTransformingRestoredMandants = tonnenFuellen
                    .Where(a => !ArePathsEqual(a.restored.SharedFolder, a.restored.OriginalSharedFolder))
                    .Select(a => CreateChangeShareInDbJob(a.restored, a.restored.SharedFolder, UndoActions)).ToArray();
                // TestShare runs here while the jobs are being built, because of ToArray, so it
                // inspects the folders and network shares as they are at planning time, not when
                // the jobs later run.
                tempJobsActingOnTheFileSystem = tonnenFuellen
                    .Select(a => new { restored = a.restored, share = TestShare(a.restored) })
                    .Where(a => a.share != ShareTestResult.NothingToDo)
                    .Select(a => CreateChangeShareInFileSystem(a.share, a.restored, UndoActions)).ToArray();
                unmatchedRestoredMandants = naka.Select(a => a.restored).ToArray();
                return true; // restored nur zum Freigabe ändern 
            }

            throw new NotImplementedException("Spezialfälle 1-4 werden noch nicht behandelt!");
        }

        /// <summary>
        /// Outputs are set to empty arrays first so the early false return leaves them assigned.
        /// </summary>
        private static bool CreateInfraStructureJobsForNameMatchesOnly(
            IEnumerable<IRestoredMandantDbInfo> infosOfMandantDbsToBeRestoredFromBackup,
            IEnumerable<IMandantDbInfo> infosOfMandantDbsOfCurrentlyAvailable,
            Func<KitMessage, bool> callback,
            out IEnumerable<Tuple<IRestoredMandantDbInfo, IMandantDbInfo>> nameMandantMatches,
            out IEnumerable<ContextAwareJob> tempJobsActingOnTheFileSystem,
            out IEnumerable<ContextAwareJob> tempJobsTransformingRestoredMandants,
            out IEnumerable<ContextAwareJob> tempJobsTransformingCurrentMandants,
            UndoActions UndoActions)
        {

            nameMandantMatches = new Tuple<IRestoredMandantDbInfo, IMandantDbInfo>[0];
            tempJobsActingOnTheFileSystem = new ContextAwareJob[0];
            tempJobsTransformingCurrentMandants = new ContextAwareJob[0];
            tempJobsTransformingRestoredMandants = new ContextAwareJob[0];


            // For each restored Mandant, collects the current entries with the same Name whose
            // DbName or DataBaseID differs (full matches drop out), keeps restored Mandants with
            // at least one such entry, and notes the first of them with an equal DbName. Example:
            // restored {A, dbA, id 1} and current {A, dbA2, id 1} give one entry with DbNameEqual
            // false and IdEqual true, and currentDbNameMatch null.
            var __Round2 = infosOfMandantDbsToBeRestoredFromBackup.Select(restored => new
            {
                restored,
                current = infosOfMandantDbsOfCurrentlyAvailable.Select(currt => new
                {
                    current = currt,
                    NameEqual = restored.Name.Equals(currt.Name),
                    DbNameEqual = restored.DbName.Equals(currt.DbName),
                    IdEqual = CryptingHelpers.ByteArraysEqual(restored.DataBaseID, currt.DataBaseID)
                }).Where(a => a.NameEqual && (!a.DbNameEqual || !a.IdEqual)).Select(a => new { a.current, a.DbNameEqual, a.IdEqual }).ToArray()
            }).Where(a => a.current != null && a.current.Length != 0).Select(a => new { a.restored, a.current, currentDbNameMatch = a.current.Where(b => b.DbNameEqual).FirstOrDefault() }).ToArray();
            // hier hab ich mehrfach bzw. Name und beleihi Dbname oder ID


            // Case B - Übriggebliebene 
            var namUnmatchedRestored = __Round2
                .Where(a => a.current.Length > 1 && a.currentDbNameMatch == null).ToArray();
            // A restored Mandant with two or more same-name candidates, none of which shares its
            // DbName, cannot be assigned, so the count is reported as an error and the whole build
            // stops with false.
            if (namUnmatchedRestored.Length != 0)
            {
                callback(new KitMessage(namUnmatchedRestored.Length.ToString() + " wiederhergestellte Db(s) können nicht eindeutig zugeordnet werden!", null, KitMessageType.eError));
                return false;
            }


            // Case A - Überbliebene Arbeit
            var aaU = __Round2.Where(a => a.currentDbNameMatch == null && a.current[0].IdEqual);
            var aaM = __Round2.Where(a => a.currentDbNameMatch != null && a.current.All(b => !b.IdEqual));

            // Case 1.2.x - diffuse situations - restore: DbName changed, DataBaseID unchanged, mandant.DbName matched 
            var aaUM = __Round2.Where(a => a.currentDbNameMatch == null && !a.current[0].IdEqual);

            if (__Round2.Length != 0) throw new NotImplementedException("TODO: Handle Name-only matches!");


            return true;
        }

        /// <summary>
        /// Pairs each restored Mandant with the single current one equal in Name, DbName and
        /// DataBaseID bytes; SingleOrDefault throws if two current entries match all three. Tuple
        /// slots from the helpers map to the outputs: Item1 to the file system, Item2 to restored
        /// databases and Item3 to current databases, with null slots filtered out.
        /// </summary>
        private static bool CreateInfraStructureJobsForFullMandantMatches(
                                    IEnumerable<IRestoredMandantDbInfo> infosOfMandantDbsToBeRestoredFromBackup,
                                    IEnumerable<IMandantDbInfo> infosOfMandantDbsOfCurrentlyAvailable,
                                    Func<KitMessage, bool> callback,
                                    out IEnumerable<Tuple<IRestoredMandantDbInfo, IMandantDbInfo>> fullMandantMatches,
                                    out IEnumerable<ContextAwareJob> tempJobsActingOnTheFileSystem,
                                    out IEnumerable<ContextAwareJob> tempJobsTransformingRestoredMandants,
                                    out IEnumerable<ContextAwareJob> tempJobsTransformingCurrentMandants,
                                    UndoActions UndoActions)
        {
            var NameMandantIdMatch = infosOfMandantDbsToBeRestoredFromBackup.Select(restored =>
                new { restored = restored, current = infosOfMandantDbsOfCurrentlyAvailable.SingleOrDefault(currt => restored.Name.Equals(currt.Name) && restored.DbName.Equals(currt.DbName) && CryptingHelpers.ByteArraysEqual(restored.DataBaseID, currt.DataBaseID)) }
            ).Where(a => a.current != null).ToArray();

            // Pairs whose shared folders differ get a share-cleanup job for the current Mandant.
            var NotMatchingShare = NameMandantIdMatch.Where(a => !ArePathsEqual(a.restored.SharedFolder, a.current.SharedFolder));
            // Database files mismatch if either list is null, the counts differ, or any position
            // holds a different path. Order matters: restored [a.mdf, a_log.ldf] against current
            // [a_log.ldf, a.mdf] is a mismatch, and so is [a.mdf, a_log.ldf] against [a.mdf].
            var NotMatchingDbFiles = NameMandantIdMatch.Where(a =>
                    a.restored.DbDateien == null || a.current.DbDateien == null || a.restored.DbDateien.Length != a.current.DbDateien.Length || !a.restored.DbDateien.Select((r, i) => new { restored = r, index = i }).All(r => ArePathsEqual(r.restored, a.current.DbDateien[r.index]))
                );
            // Lazy Select: the restored-share registration jobs are built on each enumeration of
            // the output, while the share and file jobs come from the arrays materialised below.
            IEnumerable<ContextAwareJob> tempRestoredShares = NameMandantIdMatch
                    .Where(a => !ArePathsEqual(a.restored.OriginalSharedFolder, a.restored.SharedFolder))
                    .Select(a => CreateChangeShareInDbJob(a.restored, a.restored.SharedFolder, UndoActions));

            var otherWay = NotMatchingShare.Select(a => CreateChangedShareJobs(callback, a.restored, a.current, UndoActions)).ToArray();
            var otherWay2 = NotMatchingDbFiles.Select(a => CreateChangedDbFilesJobs(callback, a.restored, a.current, UndoActions)).ToArray();
            // The file-jobs tuples are not null-filtered in Item1 because CreateChangedDbFilesJobs
            // fills that slot for every pair.
            tempJobsActingOnTheFileSystem = otherWay.Select(a => a.Item1).Where(a => a != null).Concat(otherWay2.Select(a => a.Item1));
            tempJobsTransformingRestoredMandants = otherWay.Select(a => a.Item2).Where(a => a != null).Concat(otherWay2.Select(a => a.Item2).Where(a => a != null)).Concat(tempRestoredShares);
            tempJobsTransformingCurrentMandants = otherWay.Select(a => a.Item3).Where(a => a != null).Concat(otherWay2.Select(a => a.Item3).Where(a => a != null));
            // Matched pairs are returned so the caller can run the registration check on the
            // restored side.
            fullMandantMatches = NameMandantIdMatch.Select(a => new Tuple<IRestoredMandantDbInfo, IMandantDbInfo>(a.restored, a.current)).ToArray();
            return true;
        }



        /// <summary>
        /// Returns a files-cleanup job for the file system slot, nothing for the restored slot, and
        /// a delete job for the current database. Both jobs only append a line under the current
        /// Mandant in Messages.
        /// </summary>
        private static Tuple<ContextAwareJob, ContextAwareJob, ContextAwareJob> CreateChangedDbFilesJobs(Func<KitMessage, bool> callback, IRestoredMandantDbInfo restored, IMandantDbInfo current, UndoActions UndoActions)
        {
            // case 3.1.3 = e) Save
            // Restored Database files unchanged when bringing back again after was necessarily removed. (Using removal with files to avoid the last bits of Mandant out of the system)
            // Aktion: Da dies hier als erkannt wurde, gibt es aktuell eine DbFiles bei der Freigabe
            // Aktion: Restored Db:  das ist hin
            // Aktion: Current db: fileren und löschen - korrigieren auf restored
            return new Tuple<ContextAwareJob, ContextAwareJob, ContextAwareJob>(CreateCleanupDbFilesJob(current), null, CreateDeleteCurrentDbJob(current));
        }



        /// <summary>
        /// When run, this job records "CurrentDb: DeleteDb" in Messages for the Mandant and reports
        /// success.
        /// </summary>
        private static ContextAwareJob CreateDeleteCurrentDbJob(IMandantDbInfo current)
        {
            return new ContextAwareJob("Mandanten-Datenbank löschen", current, () => { return SetMessage(current, "CurrentDb: DeleteDb"); });
        }

        /// <summary>
        /// When run, this job records "CurrentDb: CleanupDbFiles" in Messages for the Mandant and
        /// reports success.
        /// </summary>
        private static ContextAwareJob CreateCleanupDbFilesJob(IMandantDbInfo current)
        {
            return new ContextAwareJob("Mandanten-Dateien löschen", current, () => { return SetMessage(current, "CurrentDb: CleanupDbFiles"); });
        }





        /// <summary>
        /// Fills only the file system slot, with a share-cleanup job for the current Mandant; the
        /// restored and current database slots stay null and are filtered out by the caller.
        /// </summary>
        private static Tuple<ContextAwareJob, ContextAwareJob, ContextAwareJob> CreateChangedShareJobs(Func<KitMessage, bool> callback, IRestoredMandantDbInfo restored, IMandantDbInfo current, UndoActions UndoActions)
        {

            // case 1.1.1 = a) not Save
            // Restored V-Dir can be aligned without being afraid of the current mandant - because currently there are non-files there
            // Aktion: Da dies hier als erkannt wurde, gibt es aktuell keine storedConfigFile bei der Freigabe
            // Aktion: das Ziel bzw. der Name der Freigabe ist noch frei
            // Aktion: Restored Db: Steht auf neue Freigabe (hier gibt es verschiedene Anzeichen): 
            //  - Die alte Freigabe ist über den geg. neuen Namen nicht zu auffindbar bzw. gibt es sie überhaupt, hier ist das eine der Indizien für den Fall, weil  ja nicht zwangsweise ein StoredConfigJob eine notwendige Folge der Aktion sein muss
            //  - Die alte Freigabe ist nicht vom Server her freigegeben, hier ist das eine der Indizien für den Fall
            // Aktion: Current db: löschen


            // case 2.2.1 = c) Save
            // Restored V-Dir can be aligned without being afraid of the current mandant - because currently there are non-files there
            // Aktion: Da dies hier als erkannt wurde, gibt es aktuell eine storedConfigFile bei der Freigabe
            // Aktion: das Ziel bzw. der Name der Freigabe ist noch frei 
            // Aktion: Restored Db: Steht auf neue Freigabe
            // Aktion: Current db: neuen StoredConfigName den der Restored-V-Dir mitgibt
            return new Tuple<ContextAwareJob, ContextAwareJob, ContextAwareJob>(CreateCleanupShareJob(current, UndoActions), null, null);
        }

        /// <summary>
        /// Turns a share test result into one file system job for the restored Mandant. The share
        /// path and share name are computed while the job is built, not when it runs.
        /// </summary>
        private static ContextAwareJob CreateChangeShareInFileSystem(ShareTestResult shareTestResult, IRestoredMandantDbInfo restored, UndoActions UndoActions)
        {
            switch (shareTestResult)
            {
                case ShareTestResult.RenameShare:
                case ShareTestResult.CreateShare:
                    // Local path of the share, derived from the Mandant's data directory and Name
                    // by MandantFacade.
                    var path = MandantFacade.GetShareFromDbPath(restored.DatenDirectory, restored.Name);
                    // For a path with a trailing separator, GetFileName returns an empty string,
                    // so the trailing separators are trimmed first; e.g. "\\\\srv\\M1\\" gives
                    // "M1", and "\\\\srv\\M1" gives "M1".
                    var share = Path.GetFileName(restored.SharedFolder.TrimEnd('\\', '/'));
                    return new ContextAwareJob("Mandanten-Dateifreigabe erzeugen", restored, () =>
                    {
                        // The job succeeds only if the share that was actually created resolves to
                        // the same path as restored.SharedFolder, compared with the same path rule
                        // used elsewhere.
                        var currentShare = UserRequestHandlers.CreateMandantShare<DbDataRights, MandantShareRights>(true, path, share, UndoActions);
                        return MSSqlServer.AreFilePathsEqual(restored.SharedFolder, currentShare);
                    });
                case ShareTestResult.CreateLocalFolder:
                    return new ContextAwareJob("Lokalen Mandanten-Dateienordner erzeugen", restored, () =>
                    {
                        // EnsureDirectoryExists fills this list with the folders it creates, and
                        // the undo lambda later reads the same list, so only folders that this job
                        // made are removed on undo.
                        List<string> CreatedFolders = new List<string>();
                        if (OfficeKitHelpers<OFAdmin>.EnsureDirectoryExists(restored.SharedFolder, true, CreatedFolders))
                        {
                            if (UndoActions != null)
                            {
                                UndoActions.Push(() =>
                                {
                                    foreach (string DirName in CreatedFolders)
                                    {
                                        // The Exists check lets undo skip folders that are already
                                        // gone; deletion is recursive, so files written into them
                                        // later are removed too.
                                        if (Directory<Admin>.Exists(DirName))
                                            Directory<Admin>.Delete(DirName, true);
                                    }
                                });
                            }
                            return true;
                        }

                        return true;
                    });
                case ShareTestResult.MoveShare:
                case ShareTestResult.RepairShare:
                default:
                    throw new NotImplementedException("Der erforderliche Vorgang wird noch nicht unterstützt!");
            }
        }

        /// <summary>
        /// Decision table: for a single-workstation or LocalDb setup, an existing folder gives
        /// NothingToDo and a missing one gives CreateLocalFolder. Otherwise a missing folder gives
        /// CreateShare, and for an existing folder the network share named after its last path
        /// segment is checked. Example: SharedFolder \\srv\M1 with DatenDirectory D:\Daten; share
        /// M1 at D:\Daten\M1 gives NothingToDo, at E:\Alt\M1 gives MoveShare, and no share M1 gives
        /// RepairShare.
        /// </summary>
        private static ShareTestResult TestShare(IRestoredMandantDbInfo restored)
        {
            var sqlServerLocalDb = restored.IsEinzelplatzEinrichtung || restored.ServerType == MSSqlServer.ServerType.SqlServerExpressLocalDb;
            if (Directory<OFAdmin>.Exists(restored.SharedFolder))
            {
                if (sqlServerLocalDb)
                {
                    return ShareTestResult.NothingToDo;
                }
                else
                {
                    var allShares = NetworkHelpers.AdminEnumNetShares(null);
                    var netName = Path.GetFileName(restored.SharedFolder);
                    // Both sides are lower-cased so the share name comparison ignores case.
                    netName = netName.ToLower();
                    // The cast to a nullable struct lets FirstOrDefault return null when no share
                    // matches, instead of a default SHARE_INFO_2 that would look like a real
                    // entry.
                    var share = allShares.Where(a => a.shi2_netname.ToLower().Equals(netName)).Cast<NetworkHelpers.SHARE_INFO_2?>().FirstOrDefault();

                    if (share.HasValue)
                    {
                        // The share counts as in place when the parent of its local path equals
                        // the data directory, so its folder name alone is not compared.
                        if (ArePathsEqual(Path.GetDirectoryName(share.Value.shi2_path), restored.DatenDirectory))
                        {
                            return ShareTestResult.NothingToDo;
                        }
                        return ShareTestResult.MoveShare;

                    }
                    else
                    {
                        return ShareTestResult.RepairShare;
                    }
                }
            }
            else
            {
                if (sqlServerLocalDb)
                {
                    return ShareTestResult.CreateLocalFolder;
                }
                else
                {
                    return ShareTestResult.CreateShare;
                }
            }
        }

        #endregion

        #region Messages

        /// <summary>
        /// Creates the builder on the first message for a key and appends one line per call; it
        /// always returns true so jobs can use it directly as their result.
        /// </summary>
        private static bool SetMessage(IMandantIdentity mandant, string Message)
        {
            lock (Messages)
            {
                if (!Messages.TryGetValue(mandant, out StringBuilder sb))
                {
                    sb = new StringBuilder();
                    Messages[mandant] = sb;
                }
                sb.AppendLine(Message);
                return true;
            }
        }

        /// <summary>
        /// Concatenates every collected block, each wrapped in the opening and closing tags for its
        /// key type, writes the text to a fixed log file name through ErrorHandler and then empties
        /// the dictionary, all under the same lock.
        /// </summary>
        private static bool WriteMessages()
        {
            lock (Messages)
            {
                StringBuilder sb = new StringBuilder();
                foreach (var kvp in Messages)
                {
                    WriteInitMessage(sb, kvp.Key);
                    sb.AppendLine(kvp.Value.ToString());
                    WriteExitMessage(sb, kvp.Key);
                }
                ErrorHandler.WriteMessageFileToLog("TODOsRestoreBackup(Mandanten).log", sb.ToString());
                Messages.Clear();
                return true;
            }
        }

        /// <summary>
        /// Tests IRestoredMandantDbInfo before IMandantDbInfo, the same order as WriteInitMessage,
        /// so an object implementing both gets a matching opening and closing tag.
        /// </summary>
        private static void WriteExitMessage(StringBuilder sb, IMandantIdentity key)
        {
            if (key is IRestoredMandantDbInfo)
            {
                sb.AppendLine("</RestoreMandantDbInfo>");
                return;
            }
            if (key is IMandantDbInfo)
            {
                sb.AppendLine("</MandantDbInfo>");
                return;
            }
            else
            {
                sb.AppendLine("</MandantIdentity>");
                return;
            }
        }

        /// <summary>
        /// Writes an opening tag with the key's fields as attributes; the tag name and field set
        /// follow the key's most specific interface, checked in the same order as WriteExitMessage.
        /// DataBaseID is written in Base64, and a null DataBaseID, data directory or file list is
        /// shown as {NULL}.
        /// </summary>
        private static void WriteInitMessage(StringBuilder sb, IMandantIdentity key)
        {
            if (key is IRestoredMandantDbInfo Restored)
            {
                sb.Append("<RestoreMandantDbInfo ")
                    .Append("Name='").Append(Restored.Name).Append("' ")
                    .Append("DbName='").Append(Restored.DbName).Append("' ")
                    .Append("Server='").Append(Restored.Server).Append("' ")
                    .Append("ServerType='").Append(Restored.ServerType).Append("' ")
                    .Append("SharedFolder='").Append(Restored.SharedFolder).Append("' ")
                    .Append("DataBaseID='").Append(Restored.DataBaseID == null ? "{NULL}" : Convert.ToBase64String(Restored.DataBaseID)).Append("' ")
                    .Append("DatenDirectory='").Append(Restored.DatenDirectory == null ? "{NULL}" : Restored.DatenDirectory).Append("' ")
                    .Append("DbDateien='").Append(Restored.DbDateien == null ? "{NULL}" : string.Concat(Restored.DbDateien.Select((a, i) => (i > 0 ? " ;" : "") + Path.GetFileName(a)))).Append("' ")
                    .AppendLine(">");
            }
            else if (key is IMandantDbInfo current)
            {
                sb.Append("<MandantDbInfo ")
                    .Append("Name='").Append(current.Name).Append("' ")
                    .Append("DbName='").Append(current.DbName).Append("' ")
                    .Append("Server='").Append(current.Server).Append("' ")
                    .Append("ServerType='").Append(current.ServerType).Append("' ")
                    .Append("SharedFolder='").Append(current.SharedFolder).Append("' ")
                    .Append("DataBaseID='").Append(current.DataBaseID == null ? "{NULL}" : Convert.ToBase64String(current.DataBaseID)).Append("' ")
                    .Append("DatenDirectory='").Append(current.DatenDirectory == null ? "{NULL}" : current.DatenDirectory).Append("' ")
                    .Append("DbDateien='").Append(current.DbDateien == null ? "{NULL}" : string.Concat(current.DbDateien.Select((a, i) => (i > 0 ? " ;" : "") + Path.GetFileName(a)))).Append("' ")
                    .AppendLine(">");
            }
            else
            {
                IMandantIdentity mandant = key;
                sb.Append("<MandantIdentity ")
                    .Append("Name='").Append(mandant.Name).Append("' ")
                    .Append("DataBaseID='").Append(mandant.DataBaseID == null ? "{NULL}" : Convert.ToBase64String(mandant.DataBaseID)).Append("' ")
                    .AppendLine(">");
            }
        }

        #endregion


        /// <summary>
        /// When run, this job records "Mandant: CleanupShare" under the Mandant in Messages and
        /// reports success.
        /// </summary>
        private static ContextAwareJob CreateCleanupShareJob(IMandantDbInfo mandant, UndoActions UndoAction)
        {
            return new ContextAwareJob("Mandanten-Dateifreigabe löschen", mandant, () => { return SetMessage(mandant, "Mandant: CleanupShare"); });
        }


        /// <summary>
        /// Builds a tagged block describing the restored Mandant and stores it under the other
        /// Mandant's key, so WriteMessages nests the restored tag inside that Mandant's block.
        /// </summary>
        private static ContextAwareJob CreateCleanupShareJob(IMandantDbInfo mandant, IRestoredMandantDbInfo restored, UndoActions UndoActions)
        {
            return new ContextAwareJob("Mandanten-Dateifreigabe umziehen", restored, () =>
            {
                var sb = new StringBuilder();
                WriteInitMessage(sb, restored);
                sb.AppendLine("Restored: MoveShareToParent");
                WriteExitMessage(sb, restored);

                return SetMessage(mandant, sb.ToString());
            });
        }

        /// <summary>
        /// The feedback target is taken when the job is created. The connection string is built
        /// inside the lambda, so it uses the Mandant's server and DbName as they are when the job
        /// runs.
        /// </summary>
        private static ContextAwareJob CreateChangeShareInDbJob(IMandantDbInfo current, string SharedFolder, UndoActions UndoActions)
        {
            IOperationFeedback Feedback = current as IOperationFeedback;

            Func<bool> job = () =>
            {
                try
                {
                    var connectionString = MSSqlServer.GetConnectionString(current.ServerType, current.Server, current.DbName, OfficeKit.DataBase.Maintenance.DbServerSelectionInfo.SqlCredential, false, true);

                    using (IDbAccessHelpers helper = DbAccessHelpers.New("BckpSetShare", connectionString, DataBaseTypes.SqlServer))
                    {
                        OfficeKit.DataBase.Maintenance.DataBaseWinOffice5.SetSharedFolder(helper, null, SharedFolder);
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    if (Feedback != null)
                        Feedback.SendMessage(string.Format("Fehler bei Eintragen der Freigabe {1}{0}{2}", Environment.NewLine, SharedFolder, ex.Message), KitMessageType.eError);


                    // Besides the feedback message, the failed change is also recorded in
                    // Messages, so it reaches the log even when the info object offers no
                    // feedback.
                    SetMessage(current, "Mandant: ChangeShareRegistration -> " + SharedFolder);
                    return false;
                }
            };
            return new ContextAwareJob("Registrierung der Datenfreigabe korrigieren", current, job);
        }

        /// <summary>
        /// All path comparisons here go through this one helper, so share, folder and database-file
        /// checks use a single notion of path equality.
        /// </summary>
        private static bool ArePathsEqual(string path1, string path2)
        {
            return MSSqlServer.AreFilePathsEqual(path1, path2);
        }

    }
}
