/*
 * Shows the German modal message boxes used during logon and turns each answer into a return
 * value, a thrown exception or a written registry value. Most methods are independent one-shot
 * dialogs for license, first-start and database-version problems. The longest path starts in
 * UserDbNotAvailableForcesFirstStartDialog, which pings the machine taken from the connection
 * string's data source, looks at the SQL Server service there and may try to start or continue it.
 * It then either returns early with a wait notice or passes its findings to
 * ShowUserDbNotFoundDialog, which offers to rebind the program to a logon database. A repeat
 * counter read through CheckProblemRepeating under the key "AnmeldeDb" decides whether the user
 * sees a "please wait" hint or the rebind offer. The value
 * RequiredComponents.Registry_NewInstallation is the other shared state that these dialogs write.
 */
using static IxvoTia.OfficeKit.Managers;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.OfficeKit.Security;
using IxvoTia.wuapi;
using IxvoTia.Wo5.Constants;
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.ServiceProcess;
using System.Windows.Forms;


namespace IxvoTia.OfficeKit.Logon
{

    /// <summary>
    /// Stateless helper class: each method blocks on one or more modal MessageBox calls, so callers
    /// must run it on a thread that can show UI.
    /// </summary>
    internal static class UserManagementMessages
    {
        /// <summary>
        /// OK throws NeedMandantLicenseAbort so the caller unwinds into the client management,
        /// while Cancel returns normally and lets the caller carry on; SelectedDb must not be null
        /// because its Name is read for the text.
        /// </summary>
        internal static void KeineLizenzZugeordnet(UserManagement.DataBase SelectedDb)
        {
            MessageBoxButtons buttons = MessageBoxButtons.OKCancel;
            string message = "Dem Mandant " + SelectedDb.Name + " ist keine Lizenz zugeordnet!" + Environment.NewLine
                + "Dies kann vorkommen, wenn Sie den Lizenzbesitzer geändert haben." + Environment.NewLine
                + "Wir öffnen jetzt die Mandantenverwaltung." + Environment.NewLine
                + "Sie können dort das Problem zu beheben:" + Environment.NewLine
                + "Bearbeiten Sie den Mandanten und weisen Sie eine gültige Lizenz zu.";
            if (DialogResult.OK == MessageBox.Show(message, "Lizenz-Fehler", buttons)) 
            {
                throw new NeedMandantLicenseAbort();
            }
        }

        /// <summary>
        /// Returns true only after Retry and a second OK confirmation, having written 1 to
        /// Registry_NewInstallation; Ignore writes 0 and returns false; Abort, Cancel or a Cancel
        /// in the follow-up box throw ForceShutDownException, so a false result always means
        /// "continue the normal start".
        /// </summary>
        internal static bool ShouldRetryAbbortedFirstStart()
        {
            MessageBoxButtons buttons = MessageBoxButtons.AbortRetryIgnore;
            MessageBoxIcon icon = MessageBoxIcon.Exclamation;
            string message = "Wenn Sie vor diesem Start eine Ersteinrichtung durchgeführt hatten," + Environment.NewLine
                + "so ist der erste Start vermutlich nicht komplett ausgeführt worden" + Environment.NewLine + Environment.NewLine
                + "Bitte lesen Sie in der WinOffice FAQ im Internet (www.faq-portal.example), was in diesem Fall zu tun ist." + Environment.NewLine + Environment.NewLine
                + "Sollte dieser Dialog ohne eine vorhergehende Ersteinrichtung angezeigt werden," + Environment.NewLine
                + "können Sie mit einem Klick auf 'Ignorieren' dennoch starten.";
            switch (MessageBox.Show(message, "Abgebrochener erster Start?", buttons, icon))
            {
                case DialogResult.Cancel:
                case DialogResult.Abort:
                    throw new ErrorHandler.ForceShutDownException("Abbruch in 'Abgebrochener Erst-Start Dialog'");
                case DialogResult.Ignore:
                    // Ignore resets the new-installation value to 0 before the method falls out of
                    // the switch and returns false.
                    RequiredComponents.Registry_NewInstallation = 0;
                    break;
                case DialogResult.Retry:
                    // A second OK/Cancel box asks the user to back up and clean the data directory
                    // before continuing; only OK leads on to the retry.
                    if (DialogResult.Cancel == MessageBox.Show("Fahren Sie erst fort, wenn Sie das Daten-Verzeichnis gesichert und gesäubert haben!", 
                        "Erneute Erst-Einrichtung", 
                        MessageBoxButtons.OKCancel))
                    {
                        throw new ErrorHandler.ForceShutDownException("Abbruch in 'Abgebrochener Erst-Start Dialog'");
                    }
                    // This is the same property as the one written for Ignore, reached here
                    // through its full name rather than through the using static import.
                    IxvoTia.OfficeKit.Managers.RequiredComponents.Registry_NewInstallation = 1;
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true only for Yes; every other answer throws ForceShutDownException, so this
        /// method never returns false.
        /// </summary>
        internal static bool ExceptionWhileDeserializingLicenseFromUsersInfo(Exception e)
        {
            string message = (DateTime.Compare(DateTime.Now, default(DateTime)) < 0
                ? "{1} kann nicht gestartet werden.{0}{0}"
                    + "Nötige Voraussetzungen in Ihrem System liegen nicht mehr vor.{0}"
                    + "Sie müssen eine/Ihre Lizenz (erneut) freischalten.{0}{0}"
                    + "Sollten Sie mit einer Test-Lizenz gearbeitet haben,{0}"
                    + "so können Sie den Freischalt-Code leer lassen.{0}{0}"
                    + "Weitere Informationen und Optionen finden Sie in den FAQs im Internet.{0}{0}" 
                    + "Wollen Sie jetzt den Freischalt-Code eingeben?{0}{0}[JA] Lizenz eingeben (Administrator Rechte benötigt){0}[NEIN] {1} beenden"
                : "{1} kann nicht gestartet werden.{0}{0}"
                    + "Nötige Voraussetzungen in Ihrem System liegen nicht mehr vor.{0}"
                    + "Sie müssen eine/Ihre Lizenz (erneut) freischalten.{0}{0}"
                    + "Sollten Sie mit einer Test-Lizenz gearbeitet haben,{0}"
                    + "so müssen Sie nun auf eine Lizenz mit Freischalt Code umsteigen.{0}{0}"
                    + "Weitere Informationen und Optionen finden Sie in den FAQs im Internet.{0}{0}" 
                    + "Wollen Sie jetzt den Freischalt-Code eingeben?{0}{0}[JA] Lizenz eingeben (Administrator Rechte benötigt){0}[NEIN] {1} beenden"
                );
            // The chosen text is a format string: {0} becomes a line break and {1} the program
            // name, so both variants must keep only those two placeholders.
            var btn = MessageBox.Show(
                    string.Format(message, Environment.NewLine, "office freund"),
                    "Fehlerhafte Installation",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation);
            if (btn == DialogResult.OK || btn == DialogResult.Yes)
            {
                return true;
            }
            throw new ErrorHandler.ForceShutDownException("Fehlerhafte Installation");
        }

        internal static void RecreatingLicenseHasBeenAborted()
        {
            string message = "Die Wiederherstellung der Lizenz wurde abgebrochen." + Environment.NewLine
                + "Sie können den Vorgang zu einem späteren Zeitpunkt wiederholen." + Environment.NewLine + Environment.NewLine
                + "Bitte Informieren Sie sich auch im Internet in den FAQs!";
            MessageBox.Show(message, "Lizenz-Wiederherstellung", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Reports that the stored logon information cannot be decrypted; it only informs and
        /// leaves the next step to the caller.
        /// </summary>
        internal static void UsersInfoCannotBeDecrypted()
        {
            string message = "Die gefundenen " + "OF" + "-Anmeldeinformationen können nicht verwendet werden." + Environment.NewLine + Environment.NewLine
                + "Die Informationen wurden entweder von einem anderen System kopiert," + Environment.NewLine
                + "oder Ihr System wurde seit dem letzten Start massiv verändert." + Environment.NewLine + Environment.NewLine
                + "Bitte informieren Sie sich über weitere Schritte in den FAQs im Internet.";
            MessageBox.Show(message, "office freund" + " Status", MessageBoxButtons.OK, MessageBoxIcon.Question);
        }

        /// <summary>
        /// Gives the part before the first backslash and any comma-separated port, the machine of a "machine\instance" source,
        /// with "(localdb)" swapped for this machine's name. Split always yields at least one
        /// element, so null is never reached; an empty source gives an empty string.
        /// </summary>
        private static string GetMachineFromDataSource(string DataSource)
        {
            string[] parts = DataSource.Split('\\');
            if (parts.Length > 0)
            {
                parts[0] = parts[0].Split(',')[0];
                if (parts[0].ToLower() == "(localdb)")
                {
                    parts[0] = Environment.MachineName;
                }
                return parts[0];
            }
            return null;
        }

        /// <summary>
        /// Throws ArgumentException for a null or empty source before the try, so that error
        /// reaches the caller; any failure inside the try is logged under "Ping" and becomes
        /// IPStatus.Unknown, as does an empty machine part such as the one taken from "\inst".
        /// </summary>
        private static IPStatus ServerAvailable(string DataSource)
        {
            if (string.IsNullOrEmpty(DataSource))
            {
                throw new ArgumentException("Parameter muss gültige Serveradresse sein, ist jedoch leer.", nameof(DataSource));
            }
            try
            {
                // Example: "srv,1433\SQL" is split at the backslash into "srv,1433" and then cut
                // at the comma, which yields "srv".
                var computerName = GetMachineFromDataSource(DataSource);

                if (!string.IsNullOrEmpty(computerName))
                {
                    var pingSender = new Ping();
                    // A comma-separated port such as "srv,1433" has already been dropped from the
                    // host name here, so ping goes to the machine name alone.
                    var result = pingSender.Send(computerName, 3 * 1000); // Wait 3 seconds
                    return result.Status;
                }
            }
            catch (Exception e)
            {
                ErrorHandler.WriteMessageFileToLog("Ping",
                    "Pingrequest für " + DataSource + ":" + Environment.NewLine + e.Message,
                    (int)ErrorHandler.LogOption.SimpleText);
            }
            return IPStatus.Unknown;
        }

        /// <summary>
        /// Returns true only when the user agrees to rebind the program to a logon database through
        /// first-time setup; every wait notice, rename notice or refusal returns false. The
        /// branches depend first on whether the data source answers a ping, then on whether the
        /// connection string names LocalDB, then on whether this machine is a client.
        /// </summary>
        internal static bool UserDbNotAvailableForcesFirstStartDialog(string ConnectionString, System.Net.IPAddress[] ServerAdresses = null)
        {
            bool isClient = DbAccessHelpers.IsClient(DataBaseTypes.SqlServer, ConnectionString);
            // -1 marks the repeat counter as not yet read; ShowUserDbNotFoundDialog reads it
            // itself when it still gets -1.
            int count = -1;
            string sTestText = "";
            // An empty DataSource makes ServerAvailable throw, and this method does not catch
            // that, so the caller sees the ArgumentException.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(ConnectionString);
            string datasrc = builder.DataSource;
            var pingstatus = ServerAvailable(datasrc);
            ServiceController sql = null;
            if (pingstatus == IPStatus.Success)
            {
                // The check looks for the substring anywhere in the lowercased connection string,
                // not just in the data source.
                bool IsLocalDbInstance = ConnectionString.ToLower().Contains("localdb");
                string addMsgPart = "";
                if (IsLocalDbInstance)
                {
                    // The {0} placeholders in addMsgPart are not filled here;
                    // ShowUserDbNotFoundDialog joins the text into its own format string and
                    // replaces them with line breaks.
                    addMsgPart = ", unter Umständen klappt dies jedoch nach dem Beenden des Programms.{0}";
                }
                else if (isClient)
                {
                    var remote = GetMachineFromDataSource(datasrc);
                    // Client path: the instance service is opened on the remote machine named by
                    // the data source, and no controller is created if that name is empty.
                    sql = !string.IsNullOrEmpty(remote) ? new ServiceController("MSSQL$OFFICEFREUND_SQL", remote) : null;
                    if (sql != null)
                    {
                        bool sqlrestartresult = true;
                        System.Action sqlaction = null;
                        // Stopped or StopPending selects Start and Paused or PausePending selects
                        // Continue; Running, StartPending and other states leave the action null,
                        // so sqlrestartresult stays true.
                        switch (sql.Status)
                        {
                            case ServiceControllerStatus.Stopped:
                            case ServiceControllerStatus.StopPending:
                                sqlaction = sql.Start;
                                break;
                            case ServiceControllerStatus.PausePending:
                            case ServiceControllerStatus.Paused:
                                sqlaction = sql.Continue;
                                break;
                        }
                        if (sqlaction != null)
                        {
                            try
                            {
                                sqlaction.InvokeAs<OFAdmin>();
                            }
                            catch (Exception)
                            {
                                sqlrestartresult = false;
                            }
                        }
                        // True either when nothing had to be done or when the start or continue
                        // call returned without an exception; the user is then told to wait and
                        // the method returns false without touching the repeat counter.
                        if (sqlrestartresult)
                        {
                            MessageBox.Show("Ihr Server hat den Datenbank-Service noch nicht gestartet." + "\r\n\r\n" +
                                "Bitte warten Sie noch einen Moment und starten Sie " + "office freund" + " erneut.",
                                "Datenbank noch nicht erreichbar", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return false;
                        }
                        else
                        {
                            // Reached only when the start or continue call threw. The counter is
                            // capped at 3; with 0 or 1 the user is told to start the server and
                            // false is returned, and with 2 or more the code falls through and
                            // passes count on, so the dialog does not read the counter again.
                            count = Math.Min(
                                3,
                                IxvoTia.OfficeKit.RequiredComponentsManager.CheckProblemRepeating(
                                    "AnmeldeDb", true,
                                    string.Format(
                                      "Client({0}), Server({1}), Service({2})",
                                      isClient,
                                      pingstatus,
                                      sql != null ? sql.Status.ToString() : "NULL"
                                    )
                            ));
                            // Example: count 0 gives an empty prefix and count 1 gives "Versuch 2:
                            // ", a 1-based attempt number.
                            sTestText = count == 0 ? "" : ("Versuch " + (count + 1) + ": ");

                            if (count < 2)
                            {
                                MessageBox.Show("Auf Ihrem Server läuft der Datenbank-Service nicht." + "\r\n\r\n" +
                                    string.Format("Um das Problem zu lösen starten Sie bitte \r\n{0} auf Ihrem Server \r\noder starten Sie den Server neu.", "office freund") + "\r\n\r\n" +
                                    string.Format("({0} kann nach vollständig erfolgtem Start wieder beendet werden.)", "office freund"),
                                    "Datenbank nicht erreichbar", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return false;
                            }
                        }
                    }
                    // This overwrites addMsgPart for the client path. It is reached when no
                    // service controller was created or when the counter has reached 2 after a
                    // failed start.
                    addMsgPart = ", der Host-Computer ist jedoch erreichbar." + "{0}{0}" + "Bitte stellen Sie sicher, dass SqlServer und Datenbank auf dem Host verfügbar sind." + "{0}";
                }
                else //Owner-Instanz oder CryptedUsers.DAT passt nicht dazu:
                {
                    // Owner path: the same instance service is looked up on this machine.
                    sql = new ServiceController("MSSQL$OFFICEFREUND_SQL", Environment.MachineName);
                    if (sql != null)
                    {
                        bool sqlIsRunning = false;
                        bool serviceWasRunning = false;
                        System.Action SqlStatusAction = null;
                        // Running means the service is up while the database is missing, so only
                        // the support hint is set; StartPending and other states set no action and
                        // leave addMsgPart empty.
                        switch (sql.Status)
                        {
                            case ServiceControllerStatus.Running:
                                addMsgPart = ", die Anmeldedatenbank ist nicht verfügbar." + "{0}{0}" + "Bitte melden Sie sich beim Support.";
                                sqlIsRunning = true;
                                serviceWasRunning = true;
                                break;
                            case ServiceControllerStatus.PausePending:
                            case ServiceControllerStatus.Paused:
                                SqlStatusAction = () => sql.Continue();
                                break;
                            case ServiceControllerStatus.Stopped:
                            case ServiceControllerStatus.StopPending:
                                SqlStatusAction = () => sql.Start();
                                break;
                        }
                        if (SqlStatusAction != null)
                        {
                            try
                            {
                                // Success marks the service as running, so the later wait notice
                                // leaves out its "as administrator" hint; any exception counts as
                                // not running.
                                SqlStatusAction.InvokeAs<AdminOrOFAdmin>();
                                sqlIsRunning = true;
                            }
                            catch (Exception)
                            {
                                sqlIsRunning = false;
                            }
                        }
                        // The counter is read only when the service was not already running. A
                        // running service skips straight to the final dialog with count still -1,
                        // so the dialog reads the counter itself.
                        if (!serviceWasRunning)
                        {
                            count = Math.Min(
                                3,
                                IxvoTia.OfficeKit.RequiredComponentsManager.CheckProblemRepeating(
                                    "AnmeldeDb", true,
                                    string.Format(
                                      "Client({0}), Server({1}), Service({2})",
                                      isClient,
                                      pingstatus,
                                      sql != null ? sql.Status.ToString() : "NULL"
                                    )
                            ));
                            sTestText = count == 0 ? "" : ("Versuch " + (count + 1) + ": ");
                            if (count < 2)
                            {
                                MessageBox.Show("Ihr Windows-Betriebssystem hat den Datenbank-Service noch nicht gestartet." + "\r\n\r\n" +
                                    string.Format("Bitte warten Sie noch einen Moment und starten Sie {0} {1} erneut.", "office freund", sqlIsRunning ? "" : "als Administrator"),
                                    sTestText + "Datenbank noch nicht erreichbar", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return false;
                            }
                        }
                    }
                    else
                    {
                        addMsgPart += ", der Datenbank Service konnte nicht gefunden werden."
                            + "{0}{0}"
                            + "Bitte melden Sie sich beim Support."
                            ;
                    }
                }
                // Every ping-success path that did not return early arrives here with its message
                // part, service controller and, if it was read, the counter and prefix.
                return ShowUserDbNotFoundDialog(addMsgPart, builder, isClient, pingstatus, sql, count, sTestText);
            }
            else
            {
                // Ping failed: if other addresses were given, they are pinged to check whether a
                // renamed machine now answers at one of them.
                if ((ServerAdresses != null) && (ServerAdresses.Length > 0))
                {
                    try
                    {
                        // The pings run in parallel and ToArray waits for all of them; the reverse
                        // DNS lookups then run one after another and stop at the first entry with
                        // a host name. Without AsOrdered, "first" need not be the first address in
                        // the array.
                        var entry = ServerAdresses
                            .AsParallel()
                            .Select(ip => new { ip, ping = new Ping().Send(ip) })
                            .Where(a => a.ping.Status == IPStatus.Success)
                            .ToArray()
                            .Select(a => Dns.GetHostEntry(a.ip))
                            .Where(a => a is System.Net.IPHostEntry && !string.IsNullOrEmpty(a.HostName))
                            .FirstOrDefault()
                            ;
                        if (entry != null)
                        {
                            // Only the first DNS label is kept; for example "srv2.corp.local"
                            // becomes "srv2".
                            var NewServerName = entry.HostName.Split('.')[0];
                            var msg = string.Format("Ihr Server-Computer ist unter dem Namen"
                                + "{0}   {1}{0}" + "nicht mehr erreichbar." + "{0}{0}" + "Unter der alten Adresse des Servers ist jedoch{0}ein anders benannter Computer erreichbar." + "{0}{0}"
                                + "Prüfen Sie, ob Ihr Server in" + "{0}   {2}" + "{0}umbenannt wurde," + "{0}oder ob sich Ihr Netzwerk geändert hat."
                                + "{0}{0}" + "office freund" + " kann so aktuell nicht gestartet werden.",
                                Environment.NewLine, 
                                GetMachineFromDataSource(datasrc),
                                NewServerName);
                            MessageBox.Show(
                                msg, "Server nicht erreichbar", MessageBoxButtons.OK, MessageBoxIcon.Error
                                );
                            // The rename notice is also written to the "ServerUnavailable.err"
                            // log, and false is returned without offering the rebind dialog.
                            ErrorHandler.WriteMessageFileToLog(
                                "ServerUnavailable.err",
                                msg,
                                 (int)ErrorHandler.LogOption.SimpleText);
                            return false;
                        }
                    }
                    catch
                    {
                    }
                }
                // On this path sql is still null and count is still -1, so the dialog reads the
                // counter and reports the service as "NULL".
                var addMsgPart = "{0}{0}" 
                    + "Bitte stellen Sie sicher, dass Sie die Datenbank erreichen können (Netzwerkzugriff?, Internetzugriff?, Server verfügbar?)."
                    + "{0}"
                    ;
                return ShowUserDbNotFoundDialog(addMsgPart, builder, isClient, pingstatus, sql, count, sTestText);
            }
        }

        /// <summary>
        /// Chooses between a retry hint and the rebind offer. With count below 2 and a successful
        /// ping, a client gets a wait notice, a non-client with no controller gets a different one,
        /// and a non-client with a controller gets nothing; all three return false. With a failed
        /// ping, a client gets a network checklist and false, but a non-client goes on to the
        /// rebind offer even on early attempts.
        /// </summary>
        private static bool ShowUserDbNotFoundDialog(string addMsgPart, SqlConnectionStringBuilder builder, bool isClient, IPStatus pingstatus, ServiceController sql, int count, string sTestText)
        {
            // Example: if CheckProblemRepeating returns 5, Math.Min makes count 3 and the prefix
            // becomes "Versuch 4: ".
            if (count == -1)
            {
                count = Math.Min(
                    3,
                    IxvoTia.OfficeKit.RequiredComponentsManager.CheckProblemRepeating(
                        "AnmeldeDb", true,
                        string.Format(
                          "Client({0}), Server({1}), Service({2})",
                          isClient,
                          pingstatus,
                          sql != null ? sql.Status.ToString() : "NULL"
                        )
                    )
                );
                sTestText = count == 0 ? "" : ("Versuch " + (count + 1) + ": ");
            }
            if (count < 2)
            {
                if (pingstatus == IPStatus.Success)
                {
                    if (isClient)
                    {
                        MessageBox.Show("Ihr Server hat vermutlich den Datenbank-Service noch nicht gestartet." + "\r\n\r\n" +
                            string.Format("Bitte warten Sie noch einen Moment und starten Sie {0} erneut.", "office freund"),
                            sTestText + "Datenbank noch nicht erreichbar", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else if (sql == null)
                    {
                        MessageBox.Show("Aktuell kann auf Ihre Datenbank noch nicht zugegriffen werden." + "\r\n\r\n" +
                            string.Format("Bitte warten Sie noch einen Moment und starten Sie {0} erneut.", "office freund"),
                            sTestText + "Datenbank noch nicht erreichbar", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    return false;
                }
                else
                {
                    if (isClient)
                    {
                        MessageBox.Show("Aktuell kann nicht auf Ihren Server zugegriffen werden." + "\r\n\r\n" +
                            "Ist der Server angeschaltet?" + "\r\n" +
                            "Ist der Server mit dem Netzwerk verbunden?" + "\r\n" +
                            "Ist dieser Rechner mit dem Netzwerk verbunden?" + "\r\n" + "\r\n" +
                            "Klären Sie die Fragen und versuchen Sie es erneut.",
                            sTestText + "Datenbank noch nicht erreichbar", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                }
            }
            // One Format call fills {0} with line breaks and {3} with the program name, and this
            // includes the {0} placeholders inside addMsgPart; any other brace text in addMsgPart
            // would make Format throw.
            var message = string.Format("Die Anmeldedatenbank wurde nicht gefunden" + addMsgPart
                + "Starten Sie {3} anschließend neu." + "{0}{0}"
                + "Alternativ können Sie jetzt als Administrator neu starten und das Programm erneut an eine Anmeldedatenbank anbinden." + "{0}"
                + "Wählen Sie in der dann erscheinenden Ersteinrichtung als Einrichtungsart 'an bestehende Datenbank anbinden' aus," + "{0}"
                + "suchen Sie die korrekte Anmeldedatenbank und binden das Programm wieder an."
                + "{0}{0}Wollen Sie jetzt die Neuanbindung starten (benötigt Administratorrechte)?", Environment.NewLine, builder.DataSource, builder.InitialCatalog, "office freund");
            if (DialogResult.Yes == MessageBox.Show(message, sTestText + "Fehler bei der Anmeldung", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
            {
                // A user who is not a Windows administrator only gets a notice that an admin
                // restart will be tried; the method returns true either way and leaves the restart
                // to the caller.
                if (!FrameworkSecurityHelper.IsWindowsAdministrator())
                {
                    var msg = "Es wird jetzt ein Administrator-Neustart von " + "office freund" + " versucht," + Environment.NewLine + "um die Anbindung über die Ersteinrichtung zu ermöglichen.";
                    var caption = sTestText + "Fehler bei der Anmeldung";
                    var buttons = MessageBoxButtons.OK;
                    var icon = MessageBoxIcon.Asterisk;
                    MessageBox.Show(msg, caption, buttons, icon);
                }
                return true;
            }
            {
                // Runs only when the answer was not Yes, because the Yes branch has already
                // returned; the user is told the program will close and false is returned.
                var msg = "office freund" + " wird jetzt beendet. Starten Sie erneut, wenn die Datenbank wieder erreichbar ist.";
                var caption = sTestText + "Fehler bei der Anmeldung";
                var buttons = MessageBoxButtons.OK;
                var icon = MessageBoxIcon.Asterisk;
                MessageBox.Show(msg, caption, buttons, icon);
            }
            return false;
        }

        internal static void RecreatingLicenseAbortedTestLicenseCreated()
        {
            string message = "Die Lizenz-Wiederherstellung wurde abgebrochen." + Environment.NewLine + Environment.NewLine
                + "Es wurde eine frische TestLizenz erzeugt," + Environment.NewLine + "die Ihnen das Weiterarbeiten ermöglicht.";
            MessageBox.Show(message, "Lizenz-Wiederherstellung", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        internal static void VersionDerivatCompatibilityUpgradable()
        {
            string message = "Die als BenutzerDb angebundene Datenbank entspricht nicht der aktuellen Programmversion." + Environment.NewLine + "Sie wird für Ihre aktuelle Programmversion konvertiert.";
            MessageBox.Show(message, "Datenbankversion", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        internal static void VersionDerivatCompatibilityKnownIncompatibility()
        {
            string message = "Die als BenutzerDb angebundene Datenbank ist nicht kompatibel." + Environment.NewLine + "Nutzen Sie nur durch das Programm selbst erzeugte BenutzerDb Datenbanken.";
            MessageBox.Show(message, "Initialisierungsfehler!", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        internal static void VersionDerivatCompatibilityUnknownIncompatibility()
        {
            string message = "Die als BenutzerDb angebundene Datenbank ist nicht kompatibel." + Environment.NewLine + "Nutzen Sie nur durch das Programm selbst erzeugte BenutzerDb Datenbanken.";
            MessageBox.Show(message, "Initialisierungsfehler!", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        internal static void VersionDerivatCompatibilityUnknownProgramVersion()
        {
            string message = "Die als BenutzerDb angebundene Datenbank ist nicht kompatibel." + Environment.NewLine + "Nutzen Sie nur durch das Programm selbst erzeugte BenutzerDb Datenbanken.";
            MessageBox.Show(message, "Initialisierungsfehler!", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// First reports ex, if there is one, by its type: LogonAbortException shows nothing,
        /// LogonFailedException shows a fixed failure text, ForceShutDownException shows its own
        /// message only when ShowMessage is set, and any other exception goes to
        /// ErrorHandler.ShowError, whose own exceptions are swallowed. The license check below then
        /// runs whether or not ex was null.
        /// </summary>
        internal static void LogonValidationMessages(Exception ex, ClientLicense TestLicense)
        {
            if (ex != null)
            {
                if (!(ex is LogonAbortException))
                {
                    if (ex is UserManagement.LogonFailedException)
                    {
                        MessageBox.Show("Die Anmeldung ist fehlgeschlagen!", "Anmeldung", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else if (ex is ErrorHandler.ForceShutDownException)
                    {
                        if (((ErrorHandler.ForceShutDownException)ex).ShowMessage)
                        {
                            MessageBox.Show(ex.Message, "Anmeldung", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    else
                    {
                        try
                        {
                            ErrorHandler.ShowError(ex, "Benutzer Anmeldung", "Schwerer Fehler:");
                        }
                        catch
                        {
                        }
                    }
                }
            }
            string message = null;
            // The state is masked down to four flags before the switch, and a case is taken only
            // when the masked value equals that case exactly; with no default, any value that
            // matches no case leaves message null and shows no form.
            switch (UserManagementMessages_Logic.GetNeededLicenseMessageState(TestLicense) & (UserManagementMessages_Logic.NeededLicenseMessageState.NotValidForSoftware | UserManagementMessages_Logic.NeededLicenseMessageState.InvalidTestLicense | UserManagementMessages_Logic.NeededLicenseMessageState.NotifyEnd_GruenderLicense | UserManagementMessages_Logic.NeededLicenseMessageState.NotifySupportEnd_FullLicense))
            {
                case UserManagementMessages_Logic.NeededLicenseMessageState.None:
                    break;
                case UserManagementMessages_Logic.NeededLicenseMessageState.NoLicense:
                    {
                        message = "Die Version " + Wo5Consts.Version_Wo5 + " von " + "office freund" + " benötigt eine Lizenz." + Environment.NewLine + Environment.NewLine +
                              "Aktuell liegt hier wider erwarten keine Lizenz vor." + Environment.NewLine + Environment.NewLine +
                              "Bitte wenden Sie sich an den Support." + Environment.NewLine + Environment.NewLine;
                        break;
                    }
                case UserManagementMessages_Logic.NeededLicenseMessageState.InvaldidGruenderLicense:
                case UserManagementMessages_Logic.NeededLicenseMessageState.InvalidTestLicense:
                    {
                        // TestLicense is dereferenced in these branches, so a state that selects
                        // them requires a non-null license.
                        message = "Ihre " + (TestLicense.IsGruenderLicense ? "Gründer" : "Test") + "lizenz ist abgelaufen." + Environment.NewLine + Environment.NewLine +
                            "Bitte schalten Sie Ihre Lizenz frei!" + Environment.NewLine + Environment.NewLine;
                        break;
                    }
                case UserManagementMessages_Logic.NeededLicenseMessageState.InvalidFullLicense:
                    {
                        message = "Ihre Lizenz '" + TestLicense.ClientName + "' ist abgelaufen." + Environment.NewLine + Environment.NewLine +
                            "Bitte schalten Sie Ihre Lizenz frei!" + Environment.NewLine + Environment.NewLine;
                        break;
                    }
            }
            if (!string.IsNullOrEmpty(message))
            {
                // The license text is shown in a WarningAndOrder form, opened modally and disposed
                // by the using block when it closes.
                using (WarningAndOrder frm = new WarningAndOrder())
                {
                    frm.txtHinweis.Text = message;
                    _ = frm.ShowDialog();
                }
            }
        }

        internal static bool ShouldShareNewLicenseToNetwork()
        {
            if (MessageBox.Show("Soll die Lizenzinformation an weitere Netzwerkrechner verteilt werden?",
                "Lizenzverteilung", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A WuApiException shows its own message, is logged under "LogonInit" and returns early,
        /// so the Windows Update check below is skipped. Every other exception first reads the
        /// Windows Update state, then shows a message that depends on the exception type, then may
        /// show the update info, and finally writes one more "LogonInit" log entry.
        /// </summary>
        internal static void HandleGetDbAccessExceptions(Exception e)
        {
            if ((e is WuApiException wue))
            {
                MessageBox.Show(wue.Message, "Initialisierung der Anmeldung", MessageBoxButtons.OK, MessageBoxIcon.Error);
                ErrorHandler.WriteMessageFileToLog("LogonInit", ErrorHandler.GetDebugInfo(wue), (int)ErrorHandler.LogOption.SimpleText);
                return;
            }
            var WuInfo = WindowsUpdateCheck.GetInfo();
            var WuWarning = WindowsUpdateCheck.HasImportant() || WindowsUpdateCheck.IsBusy() || WindowsUpdateCheck.RebootRequired();
            var shutDownException = e as ErrorHandler.ForceShutDownException;
            // A ForceShutDownException with ShowMessage false shows no box here, but it is still
            // logged at the end.
            if ((shutDownException != null) && shutDownException.ShowMessage)
            {
                MessageBox.Show(shutDownException.Message,
                    "Initialisierung der Anmeldung", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Trace.TraceInformation("## {0}: {1}", e.GetType(), e.Message);
            }
            else if (shutDownException == null)
            {
                // Any exception that is not a ForceShutDownException is logged under "LoginError"
                // and answered with a generic initialization error.
                ErrorHandler.WriteMessageFileToLog("LoginError", ErrorHandler.GetDebugInfo(e), (int)ErrorHandler.LogOption.SimpleText);
                MessageBox.Show("Fehler bei der Initialisierung der Anmeldung!", "Initialisierung der Anmeldung", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (!string.IsNullOrEmpty(WuInfo) && WuWarning)
            {
                MessageBox.Show(WuInfo, "Info zu Windows-Updates");
            }
            // Without an update warning the log gets the exception's debug info, with null turned
            // into an empty string; with a warning it gets the update info followed by the search
            // results joined by line breaks.
            var dbgInfo = !WuWarning ? (ErrorHandler.GetDebugInfo(e) ?? "") : WuInfo + string.Join(Environment.NewLine, WindowsUpdateCheck.Search(true));
            ErrorHandler.WriteMessageFileToLog("LogonInit", dbgInfo, (int)ErrorHandler.LogOption.SimpleText);
        }

        /// <summary>
        /// Returns true only for Yes; No means starting with the old license.
        /// </summary>
        internal static bool AskAdminRestart4NewerLicense()
        {
            return DialogResult.Yes == MessageBox.Show("Es liegt eine neuere Lizenz zur Installation bereit!" + Environment.NewLine + Environment.NewLine +
                "Sie müssen als Windows-Administrator starten, um diese zu installieren." + Environment.NewLine +
                    "Dies sollten Sie bald tun, da die bereitstellung zeitlich begrenzt ist." + Environment.NewLine +
                        "Nach Ablauf der Bereitstellung kann die Lizenz erneut vom Shop geladen werden." + Environment.NewLine +
                            "Sie können jetzt aber auch mit der alten Lizenz starten." + Environment.NewLine + Environment.NewLine +
                                "Soll die Lizenz jetzt installiert werden? (Administrator-Neustart)?",
                                    "Lizenz installieren", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }
        internal static void PersistierungNeuerLizenzFehlgeschlagen()
        {
            MessageBox.Show("Neue Lizenz aus geteilter Lizenzdatei konnte jetzt nicht installiert werden!" + Environment.NewLine +
                    "Evtl. wurde noch eine neuere Lizenz zur Verfügung gestellt." + Environment.NewLine +
                    "Beim nächsten (Admin-)Start kann die Installation erneut versucht werden," + Environment.NewLine +
                    "falls die Lizenz weiterhin aktueller ist als die installierte.",
                    "Lizenz installieren", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Returns whether the client management should be opened. First start with UserInfoChanged
        /// returns true at once, with no dialog and no restart. Otherwise the question text depends
        /// on OfflineDbCount: exactly 1, more than 1, or 0 and below. When the user is not an
        /// administrator, the restart hint is appended to the question.
        /// </summary>
        internal static bool NoDataBaseAvailable_GoMandantenVerwaltung(bool looksLikeFirstStart, bool UserInfoChanged, 
            IInitInfo info, int UserID, int OfflineDbCount = 0)
        {
            var admin = FrameworkSecurityHelper.IsWindowsAdministrator();
            bool GoMandantenVerwaltung = false;
            var adminrestart = admin ? "" :
                Environment.NewLine + Environment.NewLine + "Hierfür muss das Programm erneut mit" + Environment.NewLine + "Windows-Administrationsrechten gestartet werden.";
            if (looksLikeFirstStart)
            {
                if (UserInfoChanged)
                {
                    return true;
                }
                // The first-start question uses OK/Cancel, while the later questions use Yes/No;
                // in every case only the positive button sets the flag.
                GoMandantenVerwaltung = 
                    MessageBox.Show("Ersteinrichtung? Es sind (noch) keine Datenbanken vorhanden!"
                    + Environment.NewLine + Environment.NewLine + "Wir öffnen jetzt für Sie die Mandantenverwaltung um Datenbanken einzurichten." + adminrestart, 
                    "Keine gültige Datenbank", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK;
            }
            else
            {
                if (OfflineDbCount == 1)
                {
                    GoMandantenVerwaltung = 
                        MessageBox.Show("Für den aktuellen Benutzer kann kein Mandant bearbeitet werden!"
                        + Environment.NewLine + Environment.NewLine + "In der Verwaltung gibt es jedoch einen offline geschalteten Mandanten."
                        + Environment.NewLine + Environment.NewLine + "Wollen Sie jetzt die Mandantenverwaltung öffnen, um den Mandanten online zu schalten?" + adminrestart,
                        "Keine gültige Datenbank", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                }
                else if (OfflineDbCount > 1)
                {
                    GoMandantenVerwaltung =
                        MessageBox.Show("Für den aktuellen Benutzer kann kein Mandant bearbeitet werden!"
                        + Environment.NewLine + Environment.NewLine + "In der Verwaltung gibt es jedoch offline geschaltete Mandanten."
                        + Environment.NewLine + Environment.NewLine + "Wollen Sie jetzt die Mandantenverwaltung öffnen, um Mandanten online zu schalten?" + adminrestart,
                        "Keine gültige Datenbank", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                }
                else
                {
                    GoMandantenVerwaltung =
                        MessageBox.Show("Für den aktuellen Benutzer konnte mit der aktuellen Lizenz keine gültige Datenbank gefunden werden!"
                        + Environment.NewLine + Environment.NewLine + "Wollen Sie jetzt die Mandantenverwaltung öffnen, um Lizenzen zuzuordnen?" + adminrestart,
                        "Keine gültige Datenbank", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                }
            }
            // Administrators get the user's choice back directly; for other users who accepted, an
            // admin restart into the client management is tried first.
            if (!admin && GoMandantenVerwaltung)
            {
                // A failed restart returns false; a successful one falls through and returns true.
                if (false == UserManagementTools.AdminRestart_Mandantenverwaltung(info, UserID))
                {
                    return false;
                }
            }
            return GoMandantenVerwaltung;
        }
    }
}
