/*
 * Turns plugin creation requests into remoting object references. Ids without a leading "#" go to
 * the generic creation path. Ids that start with "#" are internal commands: they show dialogs,
 * marshal locally built forms, or relaunch the executable with command-line arguments. The generic
 * path holds a reader lock on the domain access lock, resolves a host info and an app-domain info,
 * loads the assembly into that domain when required, asks the domain's loader for the plugin and
 * releases the lock in a finally block. Restarts stop the current flow by throwing a
 * forced-shutdown exception once the new process has started.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Remoting;
using IxvoTia.OfficeKit.Security;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;

#endregion

namespace IxvoTia.OfficeKit.ComponentManagerTools
{
    /// <summary>
    /// Every instance method reaches plugin lookup, app domains and management actions through the
    /// access object handed to the constructor. The static restart helper is the one member that
    /// works without it.
    /// </summary>
    internal class PluginFactory
    {
        #region Private members

        /// <summary>
        /// Set once in the constructor and never replaced. Its DomainAccessLock is shared with
        /// whatever else locks domains, which is why plugin creation only takes a reader lock on
        /// it.
        /// </summary>
        private readonly IComponentManagerToolAccess ME;

        #endregion

        #region Constructor

        public PluginFactory(IComponentManagerToolAccess ME)
        {
            this.ME = ME;
        }

        #endregion

        /// <summary>
        /// Returns an ObjRef when a plugin or form was created and marshalled. It returns null when
        /// a command only has side effects, the id is unknown, or a rights check or confirmation
        /// fails. Some commands report their outcome by throwing instead. DebuggerStepThrough makes
        /// the debugger step over this method.
        /// </summary>
        [DebuggerStepThrough]
        internal ObjRef RemoteLoader_PluginCreationRequested(string PluginCreationId, OfficeKit.RemoteLoader.ParamContainer CtorParams)
        {
            // An empty id also takes this path, because "".StartsWith("#") is false. A null id
            // throws NullReferenceException here.
            if (!PluginCreationId.StartsWith("#")) // Versorgungs-Plugins (Datenbank-Abfragen) dürfen immer erstellt werden, aber keine Sonder-Commands
                return CreatePlugin(PluginCreationId, CtorParams);

            object[] ctorParams;

            // Every case either returns, throws, or breaks to the final return null below the
            // switch.
            switch (PluginCreationId)
            {
                #region Send Commands

                case "#Internal.ShowFrameworkManagement":
                    ME.ShowFrameworkManagement();
                    return null;

                case "#Internal.CleanMementoCache":
                    // Only the first parameter is read, and it must be a string or the cast throws
                    // InvalidCastException.
                    ME.CleanMementoCachesInAllDomains((string)((object[])CtorParams)[0]);
                    return null;

                case "#Internal.DoFullGarbageCollection":
                    ME.TryUnloadAllDomains();
                    return null;

                #endregion

                #region Self-special

                case "#Internal.OperationFeedback":
                    object[] dr = ((object[])CtorParams);
                    // The number of parameters picks the form constructor: 2 elements means
                    // (string, TimeSpan), 3 elements means (string, string, TimeSpan). Any other
                    // count throws NotSupportedException. Marshal with a null URI registers the
                    // new form and returns an ObjRef that exposes only IOperationFeedback.
                    if (dr.Length == 2)
                    {
                        return RemotingServices.Marshal(new OfficeKit.Helpers.OperationFeedbackForm((string)dr[0], (TimeSpan)dr[1]), null, typeof(IOperationFeedback));
                    }
                    if (dr.Length == 3)
                    {
                        return RemotingServices.Marshal(new OfficeKit.Helpers.OperationFeedbackForm((string)dr[0], (string)dr[1], (TimeSpan)dr[2]), null, typeof(IOperationFeedback));
                    }
                    throw new NotSupportedException("Kein Ctor für die Anzahl der Parameter unterstützt!");

                case "#Internal.LizenceFeedback":
                    return RemotingServices.Marshal(new OfficeKit.Logon.WaitAbortForm(), null, typeof(PrincipalAccess.LicenseManagement.ILizenceFeedback));

                case "#Internal.Lizence.Test":
                    // A passed test yields null. A failed test is reported to the caller as an
                    // AbortException rather than a return value.
                    if (PrincipalAccess.LicenseManagement.TestUsersAndComputers())
                        return null;
                    throw new ErrorHandler.AbortException();

                case "#Internal.ShowError":
                    DialogResult errorResult;
                    try
                    {
                        // The parameters are copied into a list so that the last element can be
                        // swapped before the ErrorForm constructor sees it.
                        List<object> ctorList = new List<object>((object[])CtorParams);
                        // A trailing bool is replaced: true becomes a text block with the GC log,
                        // false becomes an empty string. A non-bool last element is passed on
                        // unchanged. For example, ["msg", true] becomes ["msg", "\r\n\r\nGC
                        // Log:\r\n" followed by each log line]. An empty array throws at Count -
                        // 1, and the catch below turns that into null.
                        if (ctorList[ctorList.Count - 1] is bool) //Soll ein Log im Info mit gesendet werden?
                            if ((bool)ctorList[ctorList.Count - 1])
                            {
                                StringBuilder bGCLog = new StringBuilder();
                                bGCLog.AppendLine().AppendLine().AppendLine("GC Log:");
                                // The log is copied with ToArray while the lock is held, so the
                                // loop enumerates a snapshot. Writers that lock the same object
                                // cannot change the log during the copy.
                                lock (PluginGarbageCollection.GCLog)
                                    foreach (string logLine in PluginGarbageCollection.GCLog.ToArray())
                                        bGCLog.AppendLine(logLine);
                                ctorList[ctorList.Count - 1] = bGCLog.ToString();
                            }
                            else
                                ctorList[ctorList.Count - 1] = string.Empty;
                        // Activator picks the ErrorForm constructor that matches the runtime types
                        // of the list items. If none matches it throws, which also ends in null.
                        // ShowDialog blocks until the user closes the form.
                        errorResult = ((Form)Activator.CreateInstance(typeof(ErrorForm), ctorList.ToArray())).ShowDialog();
                    }
                    catch
                    {
                        // Any failure while building or showing the dialog returns null, so the
                        // caller gets no retry or abort decision.
                        return null;
                    }
                    // The user's choice is returned as an exception type. OK, Retry, Ignore and
                    // Yes mean the caller should try to handle the error, and every other result
                    // means abort.
                    switch (errorResult)
                    {
                        case DialogResult.OK:
                        case DialogResult.Retry:
                        case DialogResult.Ignore:
                        case DialogResult.Yes:
                            throw new ErrorHandler.TryToHandleException();

                        default: //None, Abort, Cancel, No
                            throw new ErrorHandler.AbortException();
                    }

                case "#Internal.CallChangeInfoHandling":
                    // The rights check comes first, and && short-circuits, so a user without the
                    // right never sees the question. This case also passes the ComputerUID,
                    // converted by SecurityCodeNumbers, as the second restart argument.
                    if (Wo5.GUITools.GUIHelpers.HasUserRight(UserAccessRights.StandardScopes.Administration, UserAccessRights.Right.Delete, true) &&
                        DialogResult.Yes == MessageBox.Show("Programm beenden und neu Einrichten (Erster Start)?",
                                                            "Sicherheits-Rückfrage", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                        RestartWithAdminAndArgs(new string[] { "CHANGEINFO", Remoting.FrameworkSecurity.SecurityCodeNumbers.ToString(PrincipalAccess.CurrentIdentity.ComputerUID) });
                    return null;

                case "#Internal.CallFirstStartHandling":
                    // Same rights check and question as the case above, but the restart carries
                    // only the single FIRSTSTART argument.
                    if (Wo5.GUITools.GUIHelpers.HasUserRight(UserAccessRights.StandardScopes.Administration, UserAccessRights.Right.Delete, true) &&
                        DialogResult.Yes == MessageBox.Show("Programm beenden und neu Einrichten (Erster Start)?",
                                                            "Sicherheits-Rückfrage", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                        RestartWithAdminAndArgs(new string[] { "FIRSTSTART" });
                    return null;

                // Accepted as a command but does nothing and returns null.
                case "#Internal.CallChangeLisenceInfoHandling":
                    return null;

                case "#Internal.RequestAdminRestart":
                    // Unlike the neighbouring cases, no confirmation is asked. A user with the
                    // right is restarted with no arguments.
                    if (Wo5.GUITools.GUIHelpers.HasUserRight(UserAccessRights.StandardScopes.Administration, UserAccessRights.Right.Delete, true))
                        RestartWithAdminAndArgs(new string[0]);
                    return null;

                #endregion

                #region Management-Pages

                case "#Internal.DbAdminTools":
                case "#Internal.DbAdminTools.DB_Backup":

                    // The backup id is rewritten into a DbAdminTools request whose first parameter
                    // is "DB_Backup", so both ids run through the same checks below.
                    if (PluginCreationId == "#Internal.DbAdminTools.DB_Backup")
                        CtorParams = new ParamContainer(new object[] { "DB_Backup" });

                    // At least one parameter is required. An empty array throws
                    // IndexOutOfRangeException at ctorParams[0].
                    ctorParams = (object[])CtorParams;

                    UserAccessRights.Right needRight;
                    // The task name sets the right needed in the Database scope. Restoring needs
                    // Delete, the backup, reorganize, repair and automatic tasks need Execute, and
                    // any other name needs Read.
                    switch (ctorParams[0].ToString())
                    {
                        case "DB_RestoreBackup":
                            needRight = UserAccessRights.Right.Delete;
                            break;

                        case "DB_Backup":
                        case "DB_Reorganize":
                        case "DB_MdacMsjetRepair":
                        case "DB_BackupAutomatic":
                        case "DB_BackupAutomaticCheck":
                            needRight = UserAccessRights.Right.Execute;
                            break;

                        default:
                            needRight = UserAccessRights.Right.Read;
                            break;
                    }

                    // The two automatic tasks use the four-argument rights check with both flags
                    // false, while interactive tasks use the three-argument form. A failed check
                    // breaks out and the method returns null.
                    if (ctorParams[0].ToString() == "DB_BackupAutomatic" || ctorParams[0].ToString() == "DB_BackupAutomaticCheck")
                    {
                        if (!Wo5.GUITools.GUIHelpers.HasUserRight(UserAccessRights.StandardScopes.Database, needRight, false, false))
                            break; //Case-Block
                    }
                    else
                        if (!Wo5.GUITools.GUIHelpers.HasUserRight(
                            UserAccessRights.StandardScopes.Database, needRight, true))
                            break; //Case-Block

                    bool adminWithoutQuery = false;

                    // A second parameter equal to "WithoutQuery" skips the restart confirmation.
                    // Any other second value still asks.
                    if (ctorParams.Length > 1)
                        if (ctorParams[1].ToString() == "WithoutQuery")
                            adminWithoutQuery = true;

                    if (!adminWithoutQuery && DialogResult.Yes != MessageBox.Show(
                        "Um diese Aufgaben ausführen zu können muß neu gestartet werden. Soll jetzt neu gestartet werden?",
                        "Sicherheits-Rückfrage", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                        break; //Case-Block

                    // Only slots 0 to 4 are filled. With one parameter the array has exactly five
                    // slots. With more parameters the extra slots stay null, and the argument join
                    // turns each of them into a trailing space.
                    string[] adminWithPublicArgs = new string[
                        ctorParams.Length + 4];
                    adminWithPublicArgs[0] = "DBADMINISTRATION";
                    adminWithPublicArgs[1] = Remoting.FrameworkSecurity.SecurityCodeNumbers.ToString(
                        PrincipalAccess.CurrentIdentity.ComputerUID);
                    adminWithPublicArgs[2] = ctorParams[0].ToString();
                    // The database name is wrapped in quotes so that a name with spaces stays one
                    // command-line argument. The join in RestartWithAdminAndArgs adds no quoting
                    // of its own.
                    adminWithPublicArgs[3] = "\"" + PrincipalAccess.SelectedDataBase + "\"";
                    adminWithPublicArgs[4] = PrincipalAccess.CurrentIdentity.BenutzerID.ToString();

                    RestartWithAdminAndArgs(adminWithPublicArgs);
                    break; //Case-Block

                case "#Internal.UserManagement.Allgemein+Benutzer":
                    // A missing right or any answer other than Yes breaks out before the arguments
                    // are built.
                    if (!Wo5.GUITools.GUIHelpers.HasUserRight(UserAccessRights.StandardScopes.UserManagement, UserAccessRights.Right.Execute, true, true) ||
                        DialogResult.Yes != MessageBox.Show("Um diese Aufgaben ausführen zu können muß neu gestartet werden. Soll jetzt neu gestartet werden?",
                        "Sicherheits-Rückfrage", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                       )
                        break; //Case-Block

                    // Same five-slot layout as the database tasks. Slot 2 carries a quoted dotted
                    // page path instead of a task name.
                    string[] userManagAdminWithPublicArgs = new string[5];
                    userManagAdminWithPublicArgs[0] = "DBADMINISTRATION";
                    userManagAdminWithPublicArgs[1] = Remoting.FrameworkSecurity.SecurityCodeNumbers.ToString(PrincipalAccess.CurrentIdentity.ComputerUID);
                    // Yields "\"KIT.BenutzerVerwaltung.Allgemein+Benutzer\"", with the quotes
                    // included in the argument.
                    userManagAdminWithPublicArgs[2] = string.Format("\"{0}.{1}.{2}\"",
                                                                    "KIT",
                                                                    "BenutzerVerwaltung",
                                                                    "Allgemein+Benutzer");
                    userManagAdminWithPublicArgs[3] = string.Format("\"{0}\"", PrincipalAccess.SelectedDataBase);
                    userManagAdminWithPublicArgs[4] = PrincipalAccess.CurrentIdentity.BenutzerID.ToString();

                    RestartWithAdminAndArgs(userManagAdminWithPublicArgs);
                    break; //Case-Block

                case "#Internal.MandantenManagement.Allgemein+Mandanten":
                    // Same pattern as user management, but the right is checked in the Database
                    // scope.
                    if (!Wo5.GUITools.GUIHelpers.HasUserRight(UserAccessRights.StandardScopes.Database, UserAccessRights.Right.Execute, true, true) ||
                        DialogResult.Yes != MessageBox.Show("Um diese Aufgaben ausführen zu können muß neu gestartet werden. Soll jetzt neu gestartet werden?",
                        "Sicherheits-Rückfrage", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                       )
                        break; //Case-Block

                    string[] mandantAdminWithPublicArgs = new string[5];
                    mandantAdminWithPublicArgs[0] = "DBADMINISTRATION";
                    mandantAdminWithPublicArgs[1] = Remoting.FrameworkSecurity.SecurityCodeNumbers.ToString(PrincipalAccess.CurrentIdentity.ComputerUID);
                    // Yields "\"KIT.MandantenVerwaltung.Allgemein+Mandanten\"" as the page
                    // argument.
                    mandantAdminWithPublicArgs[2] = string.Format("\"{0}.{1}.{2}\"",
                                                                    "KIT",
                                                                    "MandantenVerwaltung",
                                                                    "Allgemein+Mandanten");
                    mandantAdminWithPublicArgs[3] = string.Format("\"{0}\"", PrincipalAccess.SelectedDataBase);
                    mandantAdminWithPublicArgs[4] = PrincipalAccess.CurrentIdentity.BenutzerID.ToString();

                    RestartWithAdminAndArgs(mandantAdminWithPublicArgs);
                    break; //Case-Block

                case "#Internal.Backup.Restore":
                    // Restore needs Delete in the Database scope and uses the three-argument
                    // check, stricter than the Execute checks of the two cases above.
                    if (!Wo5.GUITools.GUIHelpers.HasUserRight(UserAccessRights.StandardScopes.Database, UserAccessRights.Right.Delete, true) || DialogResult.Yes != MessageBox.Show("Um diese Aufgaben ausführen zu können muß neu gestartet werden. Soll jetzt neu gestartet werden?",
                        "Sicherheits-Rückfrage", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                       )
                        break; //Case-Block

                    string[] restoreAdminWithPublicArgs = new string[5];
                    restoreAdminWithPublicArgs[0] = "DBADMINISTRATION";
                    restoreAdminWithPublicArgs[1] = Remoting.FrameworkSecurity.SecurityCodeNumbers.ToString(PrincipalAccess.CurrentIdentity.ComputerUID);
                    restoreAdminWithPublicArgs[2] = string.Format("\"{0}.{1}.{2}\"",
                                                                    "KIT",
                                                                    "Backup",
                                                                    "Restore");
                    restoreAdminWithPublicArgs[3] = string.Format("\"{0}\"", PrincipalAccess.SelectedDataBase);
                    restoreAdminWithPublicArgs[4] = PrincipalAccess.CurrentIdentity.BenutzerID.ToString();

                    RestartWithAdminAndArgs(restoreAdminWithPublicArgs);
                    break; //Case-Block

                case "#Internal.SkinSelect":
                    // The skin selection form is marshalled so that callers see only
                    // IModalUIPlugin.
                    return RemotingServices.Marshal(new ManagementPages.SelectSkin(), null, typeof(OfficeKit.Plugin.PluginInterfaces.IModalUIPlugin));

                #endregion

                #region Internal

                case Plugin.PrintManager.FindCommand:
                    // A plugin domain asks for a print manager by its display name; the search
                    // runs here, where all print managers are known.
                    string printManagerId = Plugin.PrintManager.FindCreationID((string)((object[])CtorParams)[0]);
                    // An unknown display name yields null. A match is created through the generic
                    // path with an empty parameter container.
                    return printManagerId == null ? null : CreatePlugin(printManagerId, new ParamContainer());

                case "#Internal.BlockConnections":
                    // The whole parameter array is passed on unchanged. The case then breaks, so
                    // the caller always receives null.
                    ME.BlockConnections((object[])CtorParams);
                    break; //Case-Block

                #endregion

                default:
                    // Unknown "#" ids are ignored rather than treated as errors.
                    return null;
            }

            // Reached by every case that ends with break, including failed rights checks and
            // declined confirmations.
            return null;
        }

        #region Static

        /// <summary>
        /// Starts a new instance of the current executable. The "runas" verb is set only when the
        /// current user is not a Windows administrator, which asks the shell to elevate.
        /// </summary>
        internal static void RestartWithAdminAndArgs(string[] Args)
        {
            ProcessStartInfo psr = new ProcessStartInfo(Application.ExecutablePath);
            if (!FrameworkSecurityHelper.IsWindowsAdministrator())
                psr.Verb = "runas";

            // A null or empty array leaves Arguments unset. Otherwise the elements are joined with
            // single spaces, so {"A", "B"} becomes "A B". Callers quote any element that must stay
            // together.
            if (Args != null && Args.Length > 0)
            {
                StringBuilder argsBuilder = new StringBuilder();
                argsBuilder.Append(Args[0]);
                for (int i = 1; i < Args.Length; i++)
                    argsBuilder.Append(' ').Append(Args[i]);
                psr.Arguments = argsBuilder.ToString();
            }

            // Only a started process ends the current flow, through ForceShutDownException. When
            // Process.Start returns null, the method returns normally and the caller goes on.
            if (Process.Start(psr) != null) // Die Anwendung neu starten
                throw new ErrorHandler.ForceShutDownException("RestartWithAdminAndArgs", false);
        }

        #endregion

        #region "external" Methodes

        /// <summary>
        /// Typed overload without server access. It delegates to the three-argument version with
        /// null.
        /// </summary>
        internal PluginInterfaceType CreatePlugin<PluginInterfaceType>(string PluginCreationId, object[] CtorParams) where PluginInterfaceType : class
        {
            return CreatePlugin<PluginInterfaceType>(PluginCreationId, CtorParams, null);
        }

        internal PluginInterfaceType CreatePlugin<PluginInterfaceType>(string PluginCreationId, object[] CtorParams, ServerObjectAccess ServerAccess) where PluginInterfaceType : class
        {
            // The object array is turned into a ParamContainer by cast before the untyped path
            // runs.
            ObjRef objRef = CreatePlugin(PluginCreationId, (ParamContainer)CtorParams, ServerAccess);
            if (objRef == null)
                return null;
            // The as cast yields null when the proxy does not implement the requested interface,
            // so a type mismatch looks the same as a failed creation.
            return RemotingServices.Unmarshal(objRef) as PluginInterfaceType;
        }

        internal PluginInterfaceType CreatePlugin<PluginInterfaceType>(string PluginCreationId) where PluginInterfaceType : class
        {
            // Uses an empty parameter array, so the plugin is created with no constructor
            // arguments.
            return CreatePlugin<PluginInterfaceType>(PluginCreationId, new object[] { });
        }

        internal ObjRef CreatePlugin(string PluginCreationId, ParamContainer CtorParams)
        {
            // Same as the three-argument version, but no server access object is wired up.
            return CreatePlugin(PluginCreationId, CtorParams, null);
        }

        internal ObjRef CreatePlugin(string PluginCreationId, ParamContainer CtorParams, ServerObjectAccess ServerAccess)
        {
            // Creation takes only a reader lock, so several plugins can be created at once while
            // writers are kept out.
            ReaderWriterLock dalLock = ME.DomainAccessLock;
            // Waits at most 20000 ms. On timeout AcquireReaderLock throws before the try is
            // entered, so the finally never releases a lock that was not taken.
            dalLock.AcquireReaderLock((int)TimeSpan.FromSeconds(20d).TotalMilliseconds);
            try
            {
                #region pluginHostInfo auslesen
                PluginHostInfo pluginHostInfo = ME.PS.FindPluginHostInfo(PluginCreationId);
                // An id that yields no host info ends with null and no trace.
                if (pluginHostInfo == null)//Wenn Plugin nicht gelöst wurde, abbrechen
                    return null;
                #endregion
                IAppDomainInfo domainInfo = ME.ADC.GetAppDomainInfoForPlugin(pluginHostInfo);
                // Unlike a missing host info, a missing domain info is traced before null is
                // returned.
                if (domainInfo == null)
                {
                    Trace.TraceError("##Creating Plugin " + PluginCreationId + " failed: DomainInfo not found!");
                    return null;//Wenn die Domain nicht gelödst wird abbrechen
                }

                #region ##DomainAssembly Info
                // The assembly is loaded explicitly only into a real domain info, and only when it
                // is external or the host info sets PutInRequiredComponents.
                if (domainInfo.isAppDomainInfoReal)
                    if (domainInfo.isExternal || pluginHostInfo.PutInRequiredComponents)
                        domainInfo.RemoteLoader.Load(pluginHostInfo.AssemblyPath);
                #endregion
                #region Plugin erstellen
                ObjRef remotePluginObjRef = null;
                try
                {
                    remotePluginObjRef = domainInfo.RemoteLoader.GetPlugin(new CreationParams(pluginHostInfo, CtorParams));
                    // A null ObjRef without an exception is traced with the reason returned by
                    // RemovePluginFailReason, and null is passed on to the caller.
                    if (remotePluginObjRef == null)
                        Trace.TraceError("##Creating Plugin " + PluginCreationId + " failed: " + PluginFailReasonMessage.RemovePluginFailReason().ToString());
                }
                catch (RemotingException remEx)
                {
                    //AppDomain-RemoteLoader wieder auf einen gültigen Stand bringen:
                    domainInfo.RecreateRemoteLoader();
                    // The loader has already been recreated at this point. The original remoting
                    // exception is kept as the inner exception, and the finally still releases the
                    // lock.
                    throw new Exception("Plugin-System instabil." + Environment.NewLine +
                                        "Wiederherstellung des Systems wird versucht." + Environment.NewLine + Environment.NewLine +
                                        "Neustart empfohlen.", remEx);
                }
                catch (System.Reflection.TargetInvocationException ex)
                {
                    // Walks to the innermost exception, since reflection wraps the real failure in
                    // one or more layers.
                    Exception e = ex;
                    while (e.InnerException != null)
                        e = e.InnerException;

                    // Only this exception type propagates. Rethrowing e starts a new stack trace
                    // from here.
                    if (e is VersionDerivatCompatibilityException)
                        throw e;

                    // Any other inner failure is traced and written to the PluginCreation.err log.
                    // The method then goes on and returns null.
                    Trace.TraceError("##Creating Plugin " + PluginCreationId + " failed: " + e.Message);
                    ErrorHandler.WriteMessageFileToLog("PluginCreation.err", PluginCreationId + Environment.NewLine + ErrorHandler.GetDebugInfo(ex), 3, null);
                }
                #endregion
                #region ServerAccess

                // The server access object is given the loader's access even when creation failed
                // and the result is null.
                if (ServerAccess != null)
                    ServerAccess.SetAccess(domainInfo.RemoteLoader.ServerPluginAccess);
                #endregion

                return remotePluginObjRef;
            }
            finally
            {
                // Runs on every exit path after the lock was acquired, including the early null
                // returns and the rethrown exceptions.
                dalLock.ReleaseReaderLock();
            }
        }

        #endregion
    }
}
