/*
 * Runs a database health check on a worker task while the calling thread keeps handling window
 * messages, then turns the outcome into service and dialog results. The constructor chosen decides
 * the target. With a connection string, the shared folder is read from that database. The
 * parameterless form takes the shared folder, database name and server from PrincipalAccess and
 * sets Force. InvokeService starts Check through CheckAsync, shows a progress window if the check
 * runs long, and maps the boolean to a KitServiceResult; OpenModal maps that again to a
 * KitDialogResult. Check reads a state file below the shared folder, runs quick or full checks,
 * and asks the user when the database is damaged or another check is running.
 */
using System;
using System.Windows.Forms;
using System.IO;

using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingImplementations;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.WinOfficePro5.DataBase.Facades;
using System.Threading.Tasks;

namespace IxvoTia.WinOfficePro5.DataBase.Plugins
{
    /// <summary>
    /// Das Plugin funktioniert in 2 varianten
    /// 1. es wird die Standard-Datenbank ChechDb angezeigt
    ///    damit ist Arbeitsverweigerung möglich
    /// 2. es wird eine externe Datenbank angezeigt
    ///    es ist eine weitere Aktion nötig in der vor
    ///    dem Ausführen der Aktion mit der externen Db gewechselt wird
    ///    (fall kommt nicht vor "new CheckDbPlugin(ConnectionString)")
    /// </summary>
    /// <remarks>
    /// Remotingobjekt istgleichzeitig ServicePlugin, da DbManager
    /// in OF-Core-App-Domain sein muss
    /// </remarks>
    [ServicePlugin("KIT", "DbAdminTools", "CheckDb", typeof(IDisposableModalServicePlugin))]
    public class CheckDbPlugin : KITDisposableMarshalByRefObject, IDisposableModalServicePlugin
    {
        private bool IsAuthenticatedCall;
        /// <summary>
        /// When true, every stored state except a running check leads to a full check, and a
        /// successful full check is announced to the user; Check clears it after a failed full
        /// check.
        /// </summary>
        private bool Force;

        /// <summary>
        /// Prüft die Datenbank bzw. zeigt eine Warnung an
        /// </summary>
        /// <param name="ConnectionString"></param>
        public CheckDbPlugin(string ConnectionString)
        {
            try
            {
                // Only this constructor sets ConnectionString, which makes GetDbAccess connect
                // with it; DbName stays null here, so Check uses a state file named just ".info".
                this.ConnectionString = ConnectionString;

                // This short-lived access only reads the shared folder, which fixes where the
                // CheckDb state files live; the using block disposes it at once.
                using (IDbAccessHelpers Db = DbAccessHelpers.New("gCmnShr", ConnectionString, DataBaseTypes.SqlServer))
                    CommonShare = Db.GetDbSharedFolder();
            }
            catch (Exception e)
            {
                ErrorHandler.WriteMessageFileToLog("CheckDbPlugin.err",
                    ErrorHandler.GetDebugInfo(e),
                    3
                );

                // After logging, the original exception is rethrown with its stack, so
                // construction fails instead of returning a plugin without a shared folder.
                throw;
            }
        }
        /// <summary>
        /// Prüft die Datenbank bzw. zeigt eine Warnung an
        /// </summary>
        public CheckDbPlugin(bool Force) : this()
        {
            // this() has already set Force to true, so this assignment alone decides whether
            // stored results are rechecked in full.
            this.Force = Force;
        }
        /// <summary>
        /// Prüft die Datenbank bzw. zeigt eine Warnung an
        /// </summary>
        public CheckDbPlugin()
        {
            CommonShare = PrincipalAccess.GlobalSharedFileFolderPath;
            DbName = PrincipalAccess.SelectedDataBase;
            DbName_Display = PrincipalAccess.SelectedDataBase_DisplayName;
            Server = PrincipalAccess.GetServer();
            // Construction fails here when PrincipalAccess yields no server name, before the
            // plugin can be used.
            if (string.IsNullOrEmpty(Server))
                throw new NotSupportedException("Hier nicht unterstützt: Server kann nicht ermittelt werden!");

            IsAuthenticatedCall = true;
            // The parameterless path therefore always forces a full check unless the bool
            // constructor overrides it.
            Force = true;
        }

        #region IPlugin

        /// <summary>
        /// Typ/Klasse des Plugins
        /// </summary>
        public Type PluginType { get { throw new NotImplementedException(); } }
        /// <summary>
        /// Die Methode wird nachdem Laden ausgeführt, um das Plugin mit Bestimmten Informations zu versorgen
        /// </summary>
        /// <param name="ObjectBag">Objekt für die Bereitstellung von Objekten der Host</param>
        public void Initialize(OfficeKit.RemoteLoader.PluginHostInfo.PluginInitInfo PluginInit, FrameworksGlobalObjects ObjectBag)
        { }

        #region IPluginEqualityHandling
        
        /// <summary>
        /// Gibt "true" zurück wenn das Plugin logisch gleich dem übergebenen entspricht
        /// (wird für Find und FindAll benötigt)
        /// </summary>
        /// <param name="Testee"></param>
        /// <returns></returns>
        public bool IsEqual(IPluginEqualityHandling Testee)
        {
            // Delegates to the static object.Equals with this instance and the testee.
            return Equals(this, Testee);
        }
        /// <summary>
        /// Gibt "true" zurück wenn das übergebene Plugin dasselbe ist
        /// </summary>
        /// <param name="Testee"></param>
        /// <returns></returns>
        public bool IsEqualInstance(IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqualInstance(this, Testee);
        }
        /// <summary>
        /// Gibt "true" zurück wenn die Plugins die selbe Klasse haben
        /// </summary>
        /// <param name="Testee"></param>
        /// <returns></returns>
        public bool IsEqualType(IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqualType(this, Testee);
        }
        #endregion
        #endregion
        #region IModalServicePlugin

        /// <summary>
        /// Wird aufgerufen, wenn Das Plugin einen Wert zurückgeben muss
        /// </summary>
        public KitServiceResult InvokeService(params object[] args)
        {
            // The progress form is created up front but shown only if the check runs long; the
            // using block disposes it on every exit path.
            using (CheckDbInProgress ProgressForm = new CheckDbInProgress())
                try
                {
                    ProgressForm.TopMost = true;
                    Task<bool> TaskToPerform = null;

                    // An empty or whitespace name passes null to Check, so the state file name
                    // becomes ".info" and, without a connection string, GetDbAccess picks main
                    // database access.
                    if (string.IsNullOrWhiteSpace(DbName))
                        TaskToPerform = CheckAsync(null);
                    else
                    {
                        // The display name is preferred for the progress form, with DbName as the
                        // fallback.
                        ProgressForm.DbName = string.IsNullOrEmpty(DbName_Display) ? DbName : DbName_Display;
                        TaskToPerform = CheckAsync(DbName);
                    }

                    int Ticks = 0;
                    // Each Wait(100) blocks at most 100 ms, so Ticks counts roughly tenths of a
                    // second; on the 20th tick, about two seconds in, the form is shown, and only
                    // once, since Ticks then grows past 20.
                    while (!TaskToPerform.Wait(100))
                    {
                        Ticks++;
                        if (Ticks == 2000 / 100) ProgressForm.Show();
                        // DoEvents keeps this thread's message queue moving while the worker runs,
                        // so the progress form repaints and responds.
                        Application.DoEvents();
                    }
                    // Continue means work can go on. Handled means the user chose to stop or the
                    // DB is damaged. A ForceShutDownException thrown inside Check arrives
                    // wrapped in an AggregateException and is passed on unwrapped, so the
                    // user's choice to quit ends the program.
                    return TaskToPerform.Result ? KitServiceResult.Continue : KitServiceResult.Handled;
                }
                catch (AggregateException ae) when (ae.InnerException is ErrorHandler.ForceShutDownException)
                {
                    throw ae.InnerException;
                }
                catch (Exception)
                {
                    // Any other failure while waiting, including an unhandled fault from the
                    // worker, only warns the user that work may go on and reports Failed.
                    MessageBox.Show("Bei der Routineüberprüfung der Datenbank ist ein Fehler aufgetreten.\r\n\r\nSie können weiterarbeiten.\r\n\r\nFalls dieses Problem erneut auftritt, \r\nwenden Sie sich bitte jedoch dringend an den Support!",
                        "Fehler: Routineprüfung der Datenbank", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return KitServiceResult.Failed;
                }
                finally
                {
                    // Closing only when visible covers the common case where the check ended
                    // within two seconds and the form was never shown.
                    if (ProgressForm.Visible)
                        ProgressForm.Close();
                }
        }

        private Task<bool> CheckAsync(string DataBaseName)
        {
            // Check runs on a thread-pool thread, so its message boxes are shown from that thread,
            // not from the caller.
            return Task.Run(() => Check(DataBaseName));
        }

        /// <summary>
        /// Returns true when work may go on and false when the user should stop; exceptions other
        /// than ForceShutDownException thrown in the try are logged and become true.
        /// </summary>
        private bool Check(string DataBaseName)
        {
            // Created lazily by the first case that needs it, reused across loop passes and goto
            // jumps, and disposed once in finally.
            IDbAccessHelpers DbAccess = null;
            try
            {
                // With DataBaseName "Mandant1" this is <CommonShare>\CheckDb\Mandant1.info; a null
                // name concatenates to ".info".
                string CheckPath = Path.Combine(CommonShare, "CheckDb", DataBaseName + ".info");
                string Msg;
                // Set while the user waits for another session's check; it keeps the do-while
                // polling the state file.
                bool WaitForOtherSession = false;

                do
                {
                    // The state stored at CheckPath picks the branch; Msg carries the text shown
                    // to the user in the error and running cases.
                    switch (SqlDbCheckFacade.AlreadyCheckedAndOK(CheckPath, out Msg))
                    {
                        case SqlDbCheckState.CheckedAndERROR:
                            {
                                WaitForOtherSession = false;
                                // With Force set, a stored error is rechecked in full instead of
                                // asking the user.
                                if (Force) goto case SqlDbCheckState.NeedsCheckingFULL;

                                bool YesNo = MessageBox.Show(
                                    Msg + Environment.NewLine + Environment.NewLine
                                    + "Sie sollten auf einer beschädigten Datenbank nicht weiterarbeiten!" + Environment.NewLine
                                    + "Jetzt beenden?",
                                    "Datenbank: Funktionsüberprüfung", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes;

                                // Yes ends the program through ForceShutDownException, which both
                                // catch levels pass on; No returns false, which InvokeService
                                // reports as Handled.
                                if (YesNo)
                                    throw new ErrorHandler.ForceShutDownException("CheckDb zeigt Fehler in Datenbank " + DataBaseName);

                                return false;

                            }
                        case SqlDbCheckState.CheckedAndOK:
                            {
                                if (Force) goto case SqlDbCheckState.NeedsCheckingFULL;

                                // The success note is shown only to a user who chose to wait for
                                // another session.
                                if (WaitForOtherSession)
                                    MessageBox.Show("Die Datenbank wurde erfolgreich überprüft.",
                                        "Datenbank: Funktionsüberprüfung", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                WaitForOtherSession = false;
                                // With WaitForOtherSession now false, the loop ends after this
                                // break and Check returns true.
                                break;

                            }
                        case SqlDbCheckState.NeedsCheckingFULL:
                            {
                                if (DbAccess == null)
                                    DbAccess = GetDbAccess(DataBaseName);

                                // FullCheck receives CheckPath, and on failure Msg holds the text
                                // the error case shows.
                                if (!SqlDbCheckFacade.FullCheck(DbAccess, CheckPath, DataBaseName, out Msg))
                                {
                                    // Clearing Force before jumping to the error case stops that
                                    // case from jumping straight back here, which would bounce
                                    // between the two cases without end; the user is asked
                                    // instead.
                                    Force = false;
                                    goto case SqlDbCheckState.CheckedAndERROR;
                                }

                                // A forced full check announces its success even when no one
                                // waited.
                                if (WaitForOtherSession || Force)
                                    MessageBox.Show("Die Datenbank wurde erfolgreich überprüft.",
                                        "Datenbank: Funktionsüberprüfung", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                WaitForOtherSession = false;
                                break;

                            }
                        case SqlDbCheckState.NeedsCheckingQUICK:
                            {
                                // Under Force the quick check is skipped in favour of the full
                                // one.
                                if (Force) goto case SqlDbCheckState.NeedsCheckingFULL;

                                if (DbAccess == null)
                                    DbAccess = GetDbAccess(DataBaseName);

                                // A failed quick check escalates to a full check rather than
                                // reporting damage directly.
                                if (!SqlDbCheckFacade.QuickCheck(DbAccess, CheckPath, DataBaseName, out Msg))
                                    goto case SqlDbCheckState.NeedsCheckingFULL;

                                if (WaitForOtherSession)
                                    MessageBox.Show("Die Datenbank wurde erfolgreich überprüft.",
                                        "Datenbank: Funktionsüberprüfung", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                WaitForOtherSession = false;
                                break;

                            }
                        case SqlDbCheckState.IsCurrentlyExecuted:
                            {
                                // The question is asked only on the first pass; later passes just
                                // wait and poll again.
                                if (!WaitForOtherSession)
                                {
                                    DialogResult res = MessageBox.Show(
                                        Msg + Environment.NewLine + Environment.NewLine + "Auf Überprüfungsergebnis warten?",
                                        "Datenbank: Funktionsüberprüfung", MessageBoxButtons.YesNo, MessageBoxIcon.Information);

                                    switch (res)
                                    {
                                        // Yes keeps polling, No returns true so work goes on
                                        // without a result, and closing the box any other way
                                        // returns false.
                                        case DialogResult.Yes: WaitForOtherSession = true; break;
                                        case DialogResult.No: return true;
                                        default: return false;
                                    }
                                }

                                // Waits half a second between polls of the state file while
                                // another session checks.
                                System.Threading.Thread.Sleep(500);
                                break;

                            }
                    }
                } while (WaitForOtherSession);

                return true;
            }
            catch (ErrorHandler.ForceShutDownException)
            {
                // ForceShutDownException is let through so InvokeService can end the program; the
                // general catch below would otherwise swallow it.
                throw;
            }
            catch (Exception e)
            {
                // Other failures are only logged, and returning true lets the user keep working.
                ErrorHandler.WriteMessageFileToLog("CheckDb.err",
                    ErrorHandler.GetDebugInfo(e),
                    3
                );
                // Wir nicht gemeldet -> keine Fehlermeldung für user
                return true;
            }
            finally
            {
                // The null-conditional call covers paths that never needed database access, such
                // as CheckedAndOK without Force.
                DbAccess?.Dispose();
            }
        }

        /// <summary>
        /// An explicit connection string wins; otherwise an empty DbName selects main database
        /// access and a set DbName selects logon access.
        /// </summary>
        private IDbAccessHelpers GetDbAccess(string DataBaseName)
        {
            if (!string.IsNullOrEmpty(ConnectionString))
                return DbAccessHelpers.New("CheckDb Logon CS", ConnectionString, DataBaseTypes.SqlServer);

            if (string.IsNullOrEmpty(this.DbName))
                return DbManager.CreateMainDbAccess($"CheckDb {DataBaseName}");
            else
                return DbManager.CreateLogonDbAccess("CheckDb Logon");
        }
        #endregion
        #region IDisposableModalServicePlugin

        /// <summary>
        /// Root of the CheckDb state files, set by each constructor.
        /// </summary>
        private string CommonShare { get; set; }

        public string ConnectionString { get; private set; }

        /// <summary>
        /// Server der Datenbank
        /// nur im Einzelplatzmodus belegt
        /// </summary>
        public string Server { get; private set; }
        /// <summary>
        /// Datenbankname der zu prüfenden Datenbank
        /// nur im Einzelplatzmodus belegt
        /// </summary>
        public string DbName { get; private set; }
        /// <summary>
        /// bevorzugter Anzeigename, wenn leer wird DbName verwendet
        /// </summary>
        public string DbName_Display { get; private set; }
        public RemoteEventHandler AddStateChangedEventHandler()
        {
            throw new NotImplementedException();
        }
        public bool RemoveStateChangedEventHandler(RemoteEventHandler Handler)
        {
            throw new NotImplementedException();
        }
        public KitDialogResult OpenModal()
        {
            // Maps InvokeService's result: Continue becomes Ignore, Handled becomes Cancel, Failed
            // becomes Abort, and any other value becomes Continue.
            switch (this.InvokeService())
            {
                case KitServiceResult.Continue: return KitDialogResult.Ignore;
                case KitServiceResult.Handled: return KitDialogResult.Cancel;
                case KitServiceResult.Failed: return KitDialogResult.Abort;
                default: return KitDialogResult.Continue;
            }
        }
        public event PluginStateChangedHandler PluginStateChanged;
        /// <summary>
        /// State des Modalen Plugins
        /// </summary>
        public State PluginState { get { throw new NotImplementedException(); } }
        #endregion
    }
}
