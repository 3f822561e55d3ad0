using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.OfficeKit.Security;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Security.Principal;
using System.Text;

namespace IxvoTia.OfficeKit.Helpers
{
    /// <summary>
    /// Erbindet diverse Hilfsfunktionen für Sicherheit und Manipulation von Dateien, etc.
    /// ACHTUNG: Kopien dieser Datei auf den ControlClients beachten!
    /// </summary>
    public static class OfficeKitHelpers<Impersonator> where Impersonator : Remoting.Helpers.ImpersonatedIO.ImpersonatorBase, new()
    {


        /// <summary>
        ///     Wenn die Datei ExistingFilePath nicht existiert oder NewFilePath bereits existiert,
        ///     dann wird eine Exception geworfen, wenn nicht die entsprechenden Parameter gesetzt werden
        /// </summary>
        /// <param name="ExistingFilePath">RelativerPfad UND Endung der Datei, die umbenannt werden soll</param>
        /// <param name="NewFilePath">Ziel-RelativerPfad incl. Endung</param>
        /// <param name="showMessage">Hier kann man einstellen, ob wann Exceptions geworfen werden sollen</param>
        /// <returns>Erfolgreich umbenannt</returns>
        public static bool Rename(string ExistingFilePath, string NewFilePath, bool showMessage)
        {
            try
            {

                Remoting.Helpers.ImpersonatedIO.File<Impersonator>.Move(ExistingFilePath, NewFilePath);
                return true;
            }
            catch (Exception exc)
            {
                if (showMessage)
                {
                    StringBuilder sb = new StringBuilder(exc.Message);
                    Exception _ExceptionFilltering = exc;
                    // Messages of the whole inner exception chain are collected. For example, an
                    // IOException caused by an UnauthorizedAccessException yields both messages,
                    // each on its own line after "ausgelöst durch:".
                    while (_ExceptionFilltering.InnerException != null)
                    {
                        _ExceptionFilltering = _ExceptionFilltering.InnerException;
                        sb.AppendLine().AppendLine("ausgelöst durch: ").Append(_ExceptionFilltering.Message);
                    }
                    throw new IOException(
                        $"Die Datei '{ExistingFilePath}' konnte nicht in '{NewFilePath}' umbenannt werden. {Environment.NewLine}" +
                        $"Ursache: {sb.ToString()}");
                }

            }
            // This is reached only when the move failed and showMessage is false. With showMessage
            // true, a failure always throws.
            return false;

        }


        /// <summary>
        ///     Gibt der Datei einfach "normale" Dateirechte.
        ///     Gilt für Datei-Voll-Pfad
        /// </summary>
        /// <param name="filePath">Voll-Pfad der Datei</param>
        public static void SetFileNormal(string filePath)
        {
            // A missing file is silently skipped.
            if (Remoting.Helpers.ImpersonatedIO.File<Impersonator>.Exists(filePath))
                Remoting.Helpers.ImpersonatedIO.File<Impersonator>.SetAttributes(new FileInfo(filePath).FullName, FileAttributes.Normal);
        }

        /// <summary>
        ///     Gibt die Information zurück, ob die Datei normale Dateirechte hat.
        /// </summary>
        /// <param name="filePath">Voll-Pfad der Datei</param>
        public static bool HasFileNormal(string filePath)
        {
            // This is an exact comparison, so a file that carries any other flag, for example
            // Archive or ReadOnly, counts as not normal. A missing file also gives false.
            if (Remoting.Helpers.ImpersonatedIO.File<Impersonator>.Exists(filePath) && (Remoting.Helpers.ImpersonatedIO.File<Impersonator>.GetAttributes(new FileInfo(filePath).FullName) == FileAttributes.Normal))
                return true;
            return false;
        }

        /// <summary>
        ///     Stellt sicher das alle Verzeichnisse in einem Pfad existieren
        ///     und erstellt sie<br/>
        ///     eine unvollständiger Pfad (ohne Rautezeichen, gilt als absoluter Pfad in der
        ///     Anwendungs-Struktur)
        /// </summary>
        /// <param name="path">Pfad mit  Ordnern</param>
        /// <returns>wahr, wenn Verzeichnisse erstellt wurden</returns>
        public static bool EnsureDirectoryExists(string path, bool allowOutOfApplicationScopePathes, List<String> CreatedFolders = null)
        {
            Stack<String> FolderStack = new Stack<string>();

            // A null list is replaced by a local one, so created folders are simply not reported
            // back.
            if (CreatedFolders == null)
                CreatedFolders = new List<string>();

            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException("No Path given!");

            // Rooted paths must start with the installation folder or the application data folder,
            // or be a known in-scope path, compared without regard to case. Anything else needs
            // allowAccess plus a strong-named caller.
            if (Path.IsPathRooted(path))
            {
                if (!path.StartsWith(OfficeKitHelpers.GetInstallationBasePath(), StringComparison.InvariantCultureIgnoreCase) &&  // Häufiger Pfad ist: Installtionsornder
                    !path.StartsWith(OfficeKitHelpers.GetApplicationDataPath("OfficeFreund"), StringComparison.InvariantCultureIgnoreCase) &&   // Zadtenordner
                    !OfficeKitHelpers.IsKnowInScopePath(path)
                ) // Bekannte elementare Pfade
                {
                    if (allowOutOfApplicationScopePathes)
                    {
                        // Dann MUSS das aufrufende Programm
                        // ebenfalls strongnamed sein
                        if (!FrameworkSecurityHelper.IsSaveCaller(out System.Reflection.AssemblyName CallerAssembly))
                        {
                            Trace.TraceError("##Creating out of Scope Directories not allowed for: " + CallerAssembly.FullName);
                            throw new InvalidOperationException("Only strongnamed Assemblies can create outside Scope Directories!");
                        }
                    }
                    else
                        throw new InvalidOperationException("Only Directories within the Scope of this Application are allowed!");

                    // Sonst ist es ok !
                }
            }
            else
                path = Path.Combine(OfficeKitHelpers.GetApplicationDataPath("OfficeFreund"), path);

            // The stack holds the requested folder and then missing ancestors above it. Folders
            // are created from the top down, so CreatedFolders ends up ordered outermost first.
            // The caller's list is appended to and never cleared.
            FolderStack.Push(path);
            bool Result = false;
            while (FolderStack.Count > 0)
            {

                String CurrentCheckDir = FolderStack.Peek();
                if (Remoting.Helpers.ImpersonatedIO.Directory<Impersonator>.Exists(CurrentCheckDir))
                {
                    FolderStack.Pop();
                    continue;
                }

                // Übergeordnetes Verzeichnis holen und sehen ob es existiert
                String ParentFolder = null;
                try
                {
                    // GetDirectoryName throws for invalid characters or over-long paths. That is
                    // reported as an invalid path.
                    ParentFolder = Path.GetDirectoryName(CurrentCheckDir);
                }
                catch
                {
                    throw new ArgumentException("Path not valid: " + path);
                }
                // GetDirectoryName gives null for a root such as "C:\" or "\\server\share". That
                // means the walk upward found no existing folder at all, so nothing can be
                // created. A missing UNC share is reported as DirectoryNotFoundException, any
                // other case as an invalid path.
                if (string.IsNullOrEmpty(ParentFolder))
                {
                    Exception _ex = null;
                    if (path != null && path.StartsWith(@"\\")) // UNC Freigabe
                        _ex = new DirectoryNotFoundException("Die zugrundeliegende Freigabe existiert nicht: " + path);
                    else
                        _ex = new ArgumentException("Path not valid: " + path);
                    _ex.Data["Directory"] = CurrentCheckDir;
                    _ex.Data["ImpersonatorType"] = typeof(Impersonator).Name;
                    _ex.Data["NotExistingImpersonated"] = string.Join(", ", FolderStack);
                    try
                    {
                        // This checks without impersonation only to add detail to the exception,
                        // so the log shows whether the folder is missing for everyone or only for
                        // the impersonated user.
                        bool NotImpersonatedCheck = Directory.Exists(CurrentCheckDir);
                        _ex.Data["DirectoryNoImpersonation"] = (NotImpersonatedCheck ? "Exists: " : "Missing: ") + CurrentCheckDir;
                    }
                    catch (Exception exKnownEr)
                    {
                        _ex.Data["DirectoryNoImpersonation"] = ErrorHandler.GetErrorMessages(exKnownEr);
                    }

                    throw _ex;
                }

                if (!Remoting.Helpers.ImpersonatedIO.Directory<Impersonator>.Exists(ParentFolder))
                {
                    FolderStack.Push(ParentFolder);
                    continue;
                }


                try
                {
                    Remoting.Helpers.ImpersonatedIO.Directory<Impersonator>.CreateDirectory(CurrentCheckDir);
                    CreatedFolders.Add(CurrentCheckDir);
                    Result = true;
                    FolderStack.Pop();
                }
                catch (Exception ex)
                {
                    // The UnauthorizedAccessException is taken out of the impersonation wrapper
                    // and rethrown with the directory and impersonator type attached, so callers
                    // can catch the plain access error.
                    if (ex is ImpersonationAccessException && ex.InnerException is UnauthorizedAccessException tmEx)
                    {
                        tmEx.Data["Directory"] = CurrentCheckDir;
                        tmEx.Data["ImpersonatorType"] = typeof(Impersonator).Name;
                        throw tmEx;
                    }
                    else
                    {
                        // Pushing the parent makes the loop check the parent again and then retry
                        // creating the current folder. If the parent is already waiting on the
                        // stack, the error is rethrown instead.
                        if (!string.IsNullOrEmpty(ParentFolder))
                            if (FolderStack.Contains(ParentFolder))
                                throw;
                            else
                                FolderStack.Push(ParentFolder);
                        else
                            throw;
                    }
                }

            }


            // True only if at least one folder was created. A path that already existed gives
            // false.
            return Result;
        }

        public static bool EnsureDirectoryExists(string path, List<String> CreatedFolders = null)
        {
            return EnsureDirectoryExists(path, false, CreatedFolders);
        }
        /// <summary>
        ///     Setzt die AccessControl-Einträge der angeben Datei,
        ///     in dem sie einen neuen Eintrag auf den aktuellen Eintrag hinzufügt,
        ///     werfen.<br/>
        ///     Darf für alle User ausgeführt werden.
        /// </summary>
        /// <param name="filePath">Voller, absoluter Dateipfad</param>
        /// <param name="rights">Rechte, die gesetzt werden sollen</param>
        /// <param name="controlType">Erlauben oder Verbieten Rechtemäßig</param>
        public static void AddFileSecurity(string filePath, FileSystemRights rights, AccessControlType controlType)
        {
            // This defaults to the World SID, which means everyone.
            AddFileSecurity(filePath, rights, controlType, WellKnownSidType.WorldSid);
        }

        /// <summary>
        ///     Setzt die AccessControl-Einträge der angeben Datei,
        ///     in dem sie einen neuen Eintrag auf den aktuellen Eintrag hinzufügt,
        ///     werfen.<br/>
        ///     Darf für alle User ausgeführt werden.
        /// </summary>
        /// <param name="filePath">Dateipfad</param>
        /// <param name="rights">Rechte, die gesetzt werden sollen</param>
        /// <param name="controlType">Erlauben oder Verbieten Rechtemäßig</param>
        /// <param name="sidType">Well-known SID-Wert z.B. Jeder oder Authorisierte Benutzer</param>
        public static void AddFileSecurity(string filePath, FileSystemRights rights, AccessControlType controlType, WellKnownSidType sidType)
        {
            // A null domain SID only works for well-known types that need no domain.
            // Domain-relative types make the constructor throw.
            SecurityIdentifier sid = new SecurityIdentifier(sidType, null);
            AddFileSecurity(filePath, rights, controlType, sid);
        }

        /// <summary>
        ///     Setzt die AccessControl-Einträge der angeben Datei,
        ///     in dem sie einen neuen Eintrag auf den aktuellen Eintrag hinzufügt,
        ///     werfen.<br/>
        ///     Darf für alle User ausgeführt werden.
        /// </summary>
        /// <param name="filePath">Dateipfad</param>
        /// <param name="rights">Rechte, die gesetzt werden sollen</param>
        /// <param name="controlType">Erlauben oder Verbieten Rechtemäßig</param>
        /// <param name="sid">SID des Accounts</param>
        public static void AddFileSecurity(string filePath, FileSystemRights rights, AccessControlType controlType, SecurityIdentifier sid)
        {
            // A missing file is reported as DirectoryNotFoundException, not FileNotFoundException.
            if (!Remoting.Helpers.ImpersonatedIO.File<Impersonator>.Exists(filePath))
                throw new System.IO.DirectoryNotFoundException("Die Datei " + filePath + " existiert nicht!");
            FileSecurity oFileSec = Remoting.Helpers.ImpersonatedIO.File<Impersonator>.GetAccessControl(filePath);
            IEnumerable<FileSystemAccessRule> ExistingEntries = oFileSec.GetAccessRules(true, true, typeof(SecurityIdentifier)).OfType<FileSystemAccessRule>().Where(r => r.IdentityReference.Value.Equals(sid.Value));

            var Allowed = ExistingEntries.Where(r => r.AccessControlType == AccessControlType.Allow).ToArray();
            if (Allowed.Length > 0)
            {
                FileSystemRights _existing = 0;
                foreach (var item in Allowed)
                {
                    _existing = _existing | item.FileSystemRights;
                }
                // Returns early when the union of all Allow rules for this SID already holds every
                // requested bit. For example, if Read comes from one rule and Write from another,
                // a request for Read|Write adds nothing.
                if ((rights & _existing) == rights)
                    return;
            }
            // Neuen Zugriff definieren
            FileSystemAccessRule oRule = new FileSystemAccessRule(sid, rights, controlType);
            Trace.TraceInformation("FSAR-doing: {0} -> ({1} -> {2}) für {3}", sid, rights, controlType, filePath);
            // AddAccessRule merges the new rule with existing rules in the in-memory descriptor.
            // Nothing changes on disk until SetAccessControl succeeds.
            oFileSec.AddAccessRule(oRule);
            try
            {
                // Zugriff an das Dateisicherheitsobjekt anhängen
                Remoting.Helpers.ImpersonatedIO.File<Impersonator>.SetAccessControl(filePath, oFileSec);
                Trace.TraceInformation("FSAR-done: {0} -> ({1} -> {2}) für {3}", sid, rights, controlType, filePath);
            }
            catch (Exception)
            {

                Trace.TraceError("FSAR-error: {0} -> ({1} -> {2}) für {3}", sid, rights, controlType, filePath);
                throw;
            }
        }

        /// <summary>
        ///     Setzt die AccessControl-Einträge der angeben Datei,
        ///     in dem sie einen neuen Eintrag auf den aktuellen Eintrag hinzufügt,
        ///     werfen.<br/>
        ///     Darf für alle User ausgeführt werden.
        /// </summary>
        /// <typeparam name="Rights">Schemata, um die Rechtesetzungen einzutragen</typeparam>
        /// <param name="filePath">Dateipfad</param>

        public static void AddFileSecurity<Rights>(string filePath) where Rights : RightsCollectionBase, new()
        {
            AddFileSecurity(Remoting.Caching.StaticCache<RightsCollectionBase, Rights>.GetValue(() => new Rights()), filePath);
        }

        /// <summary>
        ///     Setzt die AccessControl-Einträge der angeben Datei,
        ///     in dem sie einen neuen Eintrag auf den aktuellen Eintrag hinzufügt,
        ///     werfen.<br/>
        ///     Darf für alle User ausgeführt werden.
        /// </summary>
        /// <param name="rights">Schemata, um die Rechtesetzungen einzutragen</param>
        /// <param name="filePath">Dateipfad</param>
        public static void AddFileSecurity(RightsCollectionBase rights, string filePath)
        {
            // When impersonation must not be used, no rights are set at all and the call returns
            // silently.
            if (ImpersonatorBase.MustNotImpersonate)
                return;
            foreach (var (identity, accessRight, accessControlType, propagations) in rights.GetEntries(filePath))
            {
                AddFileSecurity(filePath, accessRight, accessControlType, identity);
            }
        }



        /// <summary>
        /// Legt für ein Verzeichnis in persistenter(die selbe Gültigkeit wie die ursprünglichen die Gruppenrichtlinie) Form
        /// Rechte an. 
        /// </summary>
        /// <param name="dirPath">Der Verzeichnis-Pfad als Voll-Pfad d.h. mit Rautezeichen</param>
        /// <param name="rights">Welche Rechte vergeben werden sollen z.B. 
        ///                  FileSystemRights.FullControl, d.h. alle Verzeichnis-Rechte</param>
        /// <param name="controlType">Welches Konto-Recht vergeben werden soll z.B. 
        ///                  AccessControlType.Allow, d.h. Zugriff erlauben</param>
        /// <param name="sidType">Für welchen Nutzerkreis die Rechte gelten sollen z.B. 
        ///                  WellKnownSidType.LocalSid, d.h. diese Rechte gerlten 
        ///                  für Account mit der SID: "S-1-3-0"(enspricht BUILTIN\Jeder)</param>
        /// <param name="propagation">z.B. PropagationFlags.InheritOnly, d.h. die vererbung 
        ///                  ist gültig nur für untergeordneter Ordner und Dateien</param>
        [FrameworkSecurityHelper.KnownStrongNamePermission(
            SecurityAction.LinkDemand,
            Key = FrameworkSecurityHelper.KnownPublicKeys.FrameworkKey |
                FrameworkSecurityHelper.KnownPublicKeys.RequiredComponentsKey |
                FrameworkSecurityHelper.KnownPublicKeys.ImplementationKey)]
        public static void AddDirectorySecurity(string dirPath, FileSystemRights rights, AccessControlType controlType, WellKnownSidType sidType, PropagationFlags propagation = PropagationFlags.InheritOnly)
        {
            SecurityIdentifier sid = new SecurityIdentifier(sidType, null);
            AddDirectorySecurity(dirPath, rights, controlType, sid, propagation);
        }
        /// <summary>
        /// Legt für ein Verzeichnis in persistenter(die selbe Gültigkeit wie die ursprünglichen die Gruppenrichtlinie) Form
        /// Rechte an. 
        /// </summary>
        /// <param name="dirPath">Der Verzeichnis-Pfad als Voll-Pfad d.h. mit Rautezeichen</param>
        /// <param name="rights">Welche Rechte vergeben werden sollen z.B. 
        ///                  FileSystemRights.FullControl, d.h. alle Verzeichnis-Rechte</param>
        /// <param name="controlType">Welches Konto-Recht vergeben werden soll z.B. 
        ///                  AccessControlType.Allow, d.h. Zugriff erlauben</param>
        /// <param name="sid">Für welchen Nutzerkreis die Rechte gelten sollen, 
        ///                  d.h.Account mit der SID: "S-1-3-0"(enspricht BUILTIN\Jeder)</param>
        /// <param name="propagation">z.B. PropagationFlags.InheritOnly, d.h. die vererbung 
        ///                  ist gültig nur für untergeordneter Ordner und Dateien</param>
        public static void AddDirectorySecurity(string dirPath, FileSystemRights rights, AccessControlType controlType, SecurityIdentifier sid, PropagationFlags propagation = PropagationFlags.InheritOnly)
        {
            try
            {
                FileIOPermission fioPerm = new FileIOPermission(PermissionState.Unrestricted);
                // Demand throws a SecurityException unless every caller on the stack holds
                // unrestricted file IO permission. That exception is handled like any other
                // failure below.
                fioPerm.Demand();
                // Prüfe ob das Verzeichnis vorhanden ist
                if (!Remoting.Helpers.ImpersonatedIO.Directory<Impersonator>.Exists(dirPath))
                    throw new System.IO.DirectoryNotFoundException("Das Verzeichnis " + dirPath + " existiert nicht!");
                // Hole DirectoryInfo + DirectorySecurity Objekt
                DirectoryInfo oDirInfo = new DirectoryInfo(dirPath);
                DirectorySecurity oDirSec = Remoting.Helpers.ImpersonatedIO.Directory<Impersonator>.GetAccessControl(oDirInfo.FullName);
                // Existing rules are only written to the trace for diagnosis and do not affect
                // what is set.
                foreach (AuthorizationRule ex in oDirSec.GetAccessRules(true, true, typeof(SecurityIdentifier)))
                {
                    if (ex is FileSystemAccessRule r)
                        System.Diagnostics.Trace.WriteLine($"Directory: {dirPath} - {r.IdentityReference.Value} - {r.FileSystemRights}");
                }
                // Neuen Zugriff definieren
                Trace.TraceInformation("FSAR-doing: {0} -> ({1} -> {2}) für {3}", sid, rights, controlType, dirPath);
                // SetAccessRule replaces every existing rule with the same identity and access
                // type instead of adding to it. ContainerInherit makes the rule pass to subfolders
                // only, not to files, and the given propagation flags decide whether the folder
                // itself is covered.
                oDirSec.SetAccessRule(new FileSystemAccessRule(sid, rights, InheritanceFlags.ContainerInherit, propagation, controlType));

                // Zugriff an das Dateisicherheitsobjekt anhängen
                Remoting.Helpers.ImpersonatedIO.Directory<Impersonator>.SetAccessControl(oDirInfo.FullName, oDirSec);
                Trace.TraceInformation("FSAR-done: {0} -> ({1} -> {2}) für {3}", sid, rights, controlType, dirPath);
            }
            catch (Exception Ex)
            {
                Trace.TraceError("FSAR-error: {0} -> ({1} -> {2}) für {3}", sid, rights, controlType, dirPath);
                // Errors are only rethrown, as FatalPluginErrorException, when the error handler
                // answers Abort. Otherwise the method returns normally with the rights unchanged.
                switch (ErrorHandler.ShowError(Ex, "Zugriffsrechte setzen"))
                {
                    case ErrorHandler.ErrorHandlingResults.Abort:
                        throw new ErrorHandler.FatalPluginErrorException(Ex);
                    case ErrorHandler.ErrorHandlingResults.TryToHandle:
                    default:

                        break;
                }

            }
        }

        /// <summary>
        /// Legt für ein Verzeichnis in persistenter(die selbe Gültigkeit wie die ursprünglichen die Gruppenrichtlinie) Form
        /// Rechte an. 
        /// </summary>
        /// <param name="dirPath">Der Verzeichnis-Pfad als Voll-Pfad d.h. mit Rautezeichen</param>
        /// <param name="rights">Welche Rechte vergeben werden sollen z.B. 
        ///                  FileSystemRights.FullControl, d.h. alle Verzeichnis-Rechte</param>
        /// <param name="controlType">Welches Konto-Recht vergeben werden soll z.B. 
        ///                  AccessControlType.Allow, d.h. Zugriff erlauben</param>
        /// <param name="propagation">z.B. PropagationFlags.InheritOnly, d.h. die vererbung 
        ///                  ist gültig nur für untergeordneter Ordner und Dateien</param>
        public static void AddDirectorySecurity(string dirPath, FileSystemRights rights, AccessControlType controlType, PropagationFlags propagation = PropagationFlags.InheritOnly)
        {
            AddDirectorySecurity(dirPath, rights, controlType, WellKnownSidType.WorldSid, propagation);
        }

        /// <summary>
        ///     Setzt die AccessControl-Einträge der angegeben Datei,
        ///     in dem die angegebenen Zugriffsrechte aus dem angebenen <br/>
        ///     AccessControlSchema gesetzt werden.
        /// </summary>
        /// <typeparam name="Rights">Schemata, um die Rechtesetzungen einzutragen</typeparam>
        /// <param name="dirPath">Der Verzeichnis-Pfad als Voll-Pfad d.h. mit Rautezeichen</param>

        public static void AddDirectorySecurity<Rights>(string dirPath) where Rights : RightsCollectionBase, new()
        {
            AddDirectorySecurity(Remoting.Caching.StaticCache<RightsCollectionBase, Rights>.GetValue(() => new Rights()), dirPath);
        }

        /// <summary>
        ///     Setzt die AccessControl-Einträge der angegeben Datei,
        ///     in dem die angegebenen Zugriffsrechte aus dem angebenen <br/>
        ///     AccessControlSchema gesetzt werden.
        /// </summary>
        /// <param name="rights">Schemata, um die Rechtesetzungen einzutragen</param>
        /// <param name="dirPath">Der Verzeichnis-Pfad als Voll-Pfad d.h. mit Rautezeichen</param>
        public static void AddDirectorySecurity(RightsCollectionBase rights, string dirPath)
        {
            // When impersonation must not be used, no rights are set at all and the call returns
            // silently.
            if (ImpersonatorBase.MustNotImpersonate)
                return;
            foreach (var (Identity, AccessRight, AccessControlType, PropagationRights) in rights.GetEntries(dirPath))
            {
                AddDirectorySecurity(dirPath, AccessRight, AccessControlType, Identity, PropagationRights);
            }
        }

        /// <summary>
        ///     Versucht die angegebene Datei zu öffen
        /// </summary>
        /// <param name="FilePath">Voll-Pfad der Datei</param>
        /// <returns>Wahr, wenn erfolgreich geöffnet</returns>
        public static bool CanOpenDatabase_Exclusive(string FilePath)
        {
            string LockFilePath = System.IO.Path.ChangeExtension(FilePath, ".ldb");
            try
            {
                // The lock file can only be deleted while no process keeps it open, so a failed
                // delete is read as "database in use". For "data.mdb" the lock file is "data.ldb".
                Remoting.Helpers.ImpersonatedIO.File<Impersonator>.Delete(LockFilePath);
            }
            catch (Exception)
            {
                return false;
            }

            // If the lock file is still there after the delete, it is also treated as in use.
            if (Remoting.Helpers.ImpersonatedIO.File<Impersonator>.Exists(LockFilePath))
            {
                return false;
            }
            return true;
        }

        public static bool RepaireDatabase_With_JetComp(OperationThread.IOperationFeedback Feedback, string FilePath)
        {
            // The working names all share the database name. For "C:\Daten\kunden.mdb" they are
            // kunden.new, kunden.old and kunden.ldb in the same folder.
            string NewFilePath = System.IO.Path.ChangeExtension(FilePath, ".new");
            string OrigFilePath = System.IO.Path.ChangeExtension(FilePath, ".old");
            string LockFilePath = System.IO.Path.ChangeExtension(FilePath, ".ldb");


            // Leftover .new and .old files from an earlier run are removed first, so JetComp can
            // write its destination and the rename to .old finds a free name.
            if (Remoting.Helpers.ImpersonatedIO.File<Impersonator>.Exists(NewFilePath))
            {
                Feedback.SendMessage("Lösche Datei: " + NewFilePath, KitMessageType.Doing);
                Remoting.Helpers.ImpersonatedIO.File<Impersonator>.Delete(NewFilePath);
                Feedback.SendMessage("Datei gelöscht: " + NewFilePath, KitMessageType.Done);

            }
            if (Remoting.Helpers.ImpersonatedIO.File<Impersonator>.Exists(OrigFilePath))
            {
                Feedback.SendMessage("Lösche Datei: " + OrigFilePath, KitMessageType.Doing);
                Remoting.Helpers.ImpersonatedIO.File<Impersonator>.Delete(OrigFilePath);
                Feedback.SendMessage("Datei gelöscht: " + OrigFilePath, KitMessageType.Done);
            }




            System.Diagnostics.ProcessStartInfo PSI = new System.Diagnostics.ProcessStartInfo();
            PSI.FileName = System.IO.Path.Combine(OfficeKitHelpers.GetInstallationBasePath(), "JetComp.exe");

            if (!Remoting.Helpers.ImpersonatedIO.File<Impersonator>.Exists(PSI.FileName))
            {
                Feedback.SendMessage("JetComp.exe existiert nicht im erwarteten Pfad: " + PSI.FileName, KitMessageType.Error);
                return false;
            }
            PSI.Arguments = $"-src: \"{FilePath}\" -dest: \"{NewFilePath}\"";

            try
            {
                Feedback.SendMessage("JetComp ausführen... ", KitMessageType.Doing);
                ImpersonatedIOExtensions.InvokeAs<Impersonator>(() =>
                {
                    // WaitForExit makes sure JetComp has finished writing the .new file before the
                    // files are swapped.
                    System.Diagnostics.Process.Start(PSI).WaitForExit();
                });
                Feedback.SendMessage("JetComp wurde ausführt", KitMessageType.Done);

                Feedback.SendMessage("Dateien aus Temp- ins Arbeitsverzeichnis verschieben...", KitMessageType.Doing);
                // The order matters. The original is moved aside to .old before the compacted .new
                // takes its name, and .old is deleted only after rights are set. Passing true
                // makes a failed rename throw into the catch below, so no half-swapped state
                // counts as success.
                OfficeKitHelpers<Impersonator>.Rename(FilePath, OrigFilePath, true);
                OfficeKitHelpers<Impersonator>.Rename(NewFilePath, FilePath, true);
                Feedback.SendMessage("Dateien aus Temp- ins Arbeitsverzeichnis verschoben.", KitMessageType.Done);

                Feedback.SendMessage("Dateirechte setzen: " + FilePath, KitMessageType.Doing);
                OfficeKitHelpers<Impersonator>.SetFileNormal(FilePath);
                // This uses the WorldSid overload, so everyone gets Modify on the repaired file.
                OfficeKitHelpers<Impersonator>.AddFileSecurity(FilePath, FileSystemRights.Modify, System.Security.AccessControl.AccessControlType.Allow);
                Feedback.SendMessage("Dateirechte gesetzt: " + FilePath, KitMessageType.Done);

                if (Remoting.Helpers.ImpersonatedIO.File<Impersonator>.Exists(OrigFilePath))
                {
                    Feedback.SendMessage("Lösche Datei: " + OrigFilePath, KitMessageType.Doing);
                    Remoting.Helpers.ImpersonatedIO.File<Impersonator>.Delete(OrigFilePath);
                    Feedback.SendMessage("Datei gelöscht: " + OrigFilePath, KitMessageType.Done);
                    
                }

                if (Remoting.Helpers.ImpersonatedIO.File<Impersonator>.Exists(LockFilePath))
                {
                    Feedback.SendMessage("Lösche Datei: " + LockFilePath, KitMessageType.Doing);
                    Remoting.Helpers.ImpersonatedIO.File<Impersonator>.Delete(LockFilePath);
                    Feedback.SendMessage("Datei gelöscht: " + LockFilePath, KitMessageType.Done);
                }
            }
            catch (Exception ex)
            {
                // Any failure in the run, swap or rights step is logged together with the feedback
                // messages collected so far, and the method reports false instead of throwing.
                ErrorHandler.WriteMessageFileToLog("RepairDatabase_With_JetComp.err", Feedback.GetMessageLog() + Environment.NewLine + ErrorHandler.GetDebugInfo(ex));
                Feedback.SendMessage(ErrorHandler.GetErrorMessages(ex), KitMessageType.Error);
                return false;
            }
            return true;
        }
    }
}
