/*
 * Sends and tests email over SMTP, using per-owner mail settings read from a local data set.
 * GetSmtpSettings turns the first matching settings row into an SmtpSettings object. The MailKit
 * test and send paths both log on through ConnectAndAuthenticateAsync. That method either gets an
 * OAuth2 token, cached in static fields under a lock, and authenticates with SASL, or tries a list
 * of connection modes and logs on with user and decoded password. SendEmailWithDotNet uses
 * System.Net.Mail with a retry loop instead, and both it and the test path can run a POP3 login
 * first (PopBeforeSMTP) when the settings ask for it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Net.Mail;
using System.Diagnostics;
using SimmoTech.Utils.Serialization;
using SimmoTech.Utils.Data;
using Microsoft.Identity.Client;
using MailKit;
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using static IxvoTia.OfficeKit.Plugin.DbManager;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Remoting.Data;
using static IxvoTia.OfficeKit.Shared.DataColumnParser;
using SmtpClient = MailKit.Net.Smtp.SmtpClient;

namespace IxvoTia.Wo5.Email
{
    /// <summary>
    /// Hide direct <see cref="MailKit"/> and <see cref="System.Net.Mail"/> usage as a facade.
    /// </summary>
    internal static class EmailFacade
    {
        /// <summary>
        /// Lock object guarding CachedAuthToken and CachedSmtpSettings, which GetOAuth2TokenAsync
        /// reads and writes as a pair.
        /// </summary>
        static object CacheSyncRoot = new object();
        /// <summary>
        /// Last OAuth2 token acquired; it is reused only while CachedSmtpSettings matches the
        /// serialized settings of the current call.
        /// </summary>
        static AuthenticationResult CachedAuthToken = null;
        /// <summary>
        /// Byte-array key built from the serialized SmtpSettings that produced CachedAuthToken;
        /// null means nothing is cached.
        /// </summary>
        static ArrayKey<byte> CachedSmtpSettings = null;

        /// <summary>
        /// Backing field for SmtpSettingsSession; it is created on first access and then reused for
        /// every later settings query.
        /// </summary>
        static ISession _SmtpSettingsSession;
        /// <summary>
        /// Creates the session from a database manager plugin for the selected main database,
        /// pointed at a local data set file in the caller assembly's folder.
        /// </summary>
        static ISession SmtpSettingsSession =>
            _SmtpSettingsSession ?? (_SmtpSettingsSession = DbManager.CreateSession((DbManager)Loader.GetLocalLoader().CreatePluginInstance("KIT.DataBaseManager.Default", PrincipalAccess.GetMainDbType(), PrincipalAccess.SelectedDataBase), OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.Lokal, Path.Combine(OfficeKitHelpers.GetCallerAssemblyFolder(), $"LL12.{nameof(Email)}.SMTP"))));

        /// <summary>
        /// Returns the mail settings whose person key equals eigenDatenID, or null when no row
        /// matches; if several rows match, only the first is used.
        /// </summary>
        internal static SmtpSettings GetSmtpSettings(int eigenDatenID)
        {
            // The condition compares the TEMailSettings table's field, named after TPerson's
            // primary key, with the literal eigenDatenID, so only that owner's rows are loaded.
            using (var dataSet = SmtpSettingsSession.GetDataSet(new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>(new DBTABLE(new TEMailSettings().Name), new DBFIELD<int>(new TPerson().PrimaryKey)), new LITERAL<int>(eigenDatenID))))
            {
                // Only the first table of the data set is read; the mapping dictionary resolves
                // logical column names to the table's actual columns.
                var dataTable = dataSet.Tables[0];
                var mapping = dataTable.GetMappingDictionary();

                // Sender and SenderEmail read the same column in different ways: for a DBNull
                // value, ToString gives an empty string in Sender, while "as string" gives null in
                // SenderEmail.
                return dataTable.Select()
                    .Select(
                        r => new
                        {
                            Row = r,
                            smtp = new SmtpSettings
                            {
                                Sender = r[mapping["SenderEmail"]].ToString(),
                                SenderInfo = r[mapping["AnzeigeName"]].ToString(),
                                SenderEmail = r[mapping["SenderEmail"]] as string,
                                SmtpServer = r[mapping["SmtpServer"]] as string,
                                SmtpPort = r.GetNullableValue<int>(mapping["SmtpPort"]),
                                SmtpUser = r[mapping["SmtpUser"]] as string,
                                SmtpPassword = r[mapping["SmtpPassword"]] as byte[],
                                SmtpSSL = r.GetNullableValue<bool>(mapping["SmtpSSL"]),
                                AuthType = r.GetValueOrDefault<int>(mapping["AuthType"]),
                                _cOAuthSettings = r.GetValue<string>(mapping["ExtraSettings"]),
                                PopBeforeSmtp = r.GetNullableValue<bool>(mapping["PopBeforeSmtp"]),
                                PopServer = r[mapping["PopServer"]] as string,
                                PopPort = r.GetNullableValue<int>(mapping["PopPort"]),
                                PopUser = r[mapping["PopUser"]] as string,
                                PopPassword = r[mapping["PopPassword"]] as byte[],
                                PopSSL = r.GetNullableValue<bool>(mapping["PopSSL"])
                            }
                        }
                    ).FirstOrDefault()?.smtp;
            };
        }

        //Use lambdas for clean Mail-Server specific interface adaptation
        //(yes, this looks like overkill and only works because all relevant methods have equal signatures, but then
        // we get clean and compact code for an entire mechanism interface, which we can easy swap by support an enum and if)
        private static bool Connect(this SmtpClient client, ICallbackMessages<KitMessage> feedback, SmtpSettings smtp, out string status, bool throwExceptions = true)
        {
            // Chooses the ordered list of connection attempts; only the default auth type has two
            // entries (the SSL flag, then StartTls), the others try a single mode, and unknown
            // values throw NotSupportedException.
            var options = smtp.GetAuthType() switch
                {
                default(TEMailSettings.AuthType) => new Tuple<string, Action>[] {
                    new Tuple<string, Action>(
                        $"Automatischer Modus für Port {smtp.iSmtpPort} mit SSL {smtp.bSmtpSSL}",
                        () => client.Connect(smtp.SmtpServer, smtp.iSmtpPort, smtp.bSmtpSSL)
                    ),
                    new Tuple<string, Action>(
                        $"StartTls für Port {smtp.iSmtpPort}",
                        () => client.Connect(smtp.SmtpServer, smtp.iSmtpPort, SecureSocketOptions.StartTls)
                    )
                },
                TEMailSettings.AuthType._StartTls =>  new Tuple<string, Action>[] {
                    new Tuple<string, Action>(
                        $"StartTls für Port {smtp.iSmtpPort}",
                        () => client.Connect(smtp.SmtpServer, smtp.iSmtpPort, SecureSocketOptions.StartTls)
                    )
                },
                TEMailSettings.AuthType._StartTlsWhenAvailable =>  new Tuple<string, Action>[] {
                    new Tuple<string, Action>(
                        $"StartTls für Port {smtp.iSmtpPort}",
                        () => client.Connect(smtp.SmtpServer, smtp.iSmtpPort, SecureSocketOptions.StartTlsWhenAvailable)
                    )
                },
                TEMailSettings.AuthType._Auto =>  new Tuple<string, Action>[] {
                    new Tuple<string, Action>(
                        $"StartTls für Port {smtp.iSmtpPort}",
                        () => client.Connect(smtp.SmtpServer, smtp.iSmtpPort, SecureSocketOptions.Auto)
                    )
                },
                TEMailSettings.AuthType._SslOnConnect =>  new Tuple<string, Action>[] {
                    new Tuple<string, Action>(
                        $"StartTls für Port {smtp.iSmtpPort}",
                        () => client.Connect(smtp.SmtpServer, smtp.iSmtpPort, SecureSocketOptions.SslOnConnect)
                    )
                },
                _ => throw new NotSupportedException($"Die gewählte Verbindungsmethode wird nicht unterstützt: {smtp.GetAuthType()}")
                };

            // One slot per attempt, so each failure can be reported against the attempt that
            // produced it.
            var exceptions = new Exception[options.Length];
            // Select is lazy and First stops at the first true, so later attempts run only when
            // earlier ones failed; for example, with port 25 and SSL off, StartTls on port 25 runs
            // only after the plain connect has thrown.
            bool success = options.Select((c, i) => //this lambda allows to break the process and lets us collect meaningful exceptions
            {
                try
                {
                    // Each attempt is reported to the trace and to the feedback channel before it
                    // runs, so a hang can be traced to one mode.
                    Trace.TraceInformation("SmtpServer-Connect: Verbindung herstellen mit: {0}", c.Item1);
                    feedback.Doing($"Server Verbindung mit: {c.Item1}");
                    c.Item2();//execute the delegate
                }
                catch (Exception ex)
                {
                    // The failure is logged with full debug info, but only the exception is kept
                    // for the status text built below.
                    Trace.TraceWarning("SmtpServer-Connect: {1}:{0}{2}", Environment.NewLine, c.Item1, ex.GetDebugInfo());
                    feedback.Doing($"Server Verbindung fehlgeschlagen: {c.Item1}");
                    // On failure every attempt has run, so every slot is filled when the status is
                    // joined.
                    exceptions[i] = ex;
                    return false;
                }
                // True ends the enumeration through Where and First, so this connected client is
                // the one the caller goes on to use.
                return true;//Logic-AND the process was successful
            }).Where(c => c).DefaultIfEmpty(false).First();
            // DefaultIfEmpty(false) makes success false when no attempt returned true, instead of
            // First throwing.
            if (!success)
            {
                feedback.Doing("Keine Server Verbindung möglich.");
                // Builds one block per failed attempt, separated by blank lines; the first is
                // labelled by the SSL flag and any further one as StartTLS.
                status = string.Join(Environment.NewLine + Environment.NewLine, // just a compact way to join exception messages
                                exceptions.Select((e, i) => $"{(i == 0 ? (smtp.bSmtpSSL ? "SSL:" : "Unverschlüsselt:") : "StartTLS:")}{Environment.NewLine}{e.Message}").ToArray()
                    );
                // When throwing, all collected exceptions go into one AggregateException whose
                // message carries the same status text.
                if (throwExceptions)
                {
                    throw new AggregateException($"Verbindungsversuche fehlgeschlagen:{Environment.NewLine}{status}", exceptions);
                }
                return false;
            }
            // On success no status is reported.
            status = null;
            return true;
        }

        /// <summary>
        /// Returns a token for the settings, from the cache while it has more than 30 seconds left,
        /// otherwise from MSAL; the new token is then cached under the same key.
        /// </summary>
        private static async System.Threading.Tasks.Task<AuthenticationResult> GetOAuth2TokenAsync(SmtpSettings smtp, bool throwExceptions = true)
        {
            // The key is computed inside the lock but used again after the awaits, when the new
            // token is stored under it.
            ArrayKey<byte> key;
            lock (CacheSyncRoot)
            {
                // Serializing the settings' own data gives a byte key, so any change to server,
                // user, password or OAuth values misses the cache.
                using (var hashInput = new SerializationWriter())
                {
                    smtp.SerializeOwnedData(hashInput, null);

                    //Caching is done for the same user only. Different password or user will always force new authentication!
                    key = new ArrayKey<byte>(hashInput.ToArray()); // currently smtp is the main criterium
                    // A hit requires the same key, a stored token and an expiry more than 30
                    // seconds after now, so a token is not handed out just before it expires.
                    if (key.Equals(CachedSmtpSettings) && CachedAuthToken != null
                        && CachedAuthToken.ExpiresOn > DateTimeOffset.UtcNow.Add(TimeSpan.FromSeconds(30)))
                    {
                        return CachedAuthToken;
                    }
                    // Clearing the cache on a miss means a stale token is never returned if the
                    // acquisition below fails.
                    CachedSmtpSettings = null;
                    CachedAuthToken = null;
                }
            }

            // The lock is not held during the awaits, so concurrent callers that miss can each
            // acquire a token; the last one stored stays in the cache.
            string[] scopes = smtp.OAuthScopes;

            AuthenticationResult result = null;
            // An empty or missing password selects a public client that signs in a user; a stored
            // password is used as the client secret of a confidential client.
            if (smtp.SmtpPassword == null || smtp.SmtpPassword.Length == 0)
            {
                // App ID, directory ID and redirect URI all come from the settings' OAuth fields.
                var app = PublicClientApplicationBuilder
                        .CreateWithApplicationOptions(new PublicClientApplicationOptions { ClientId = smtp.OAuthAppID, TenantId = smtp.OAuthDirID, RedirectUri = smtp.OAuthRedirUri }).Build();

                try
                {
                    // Tries the MSAL token cache for the account named by SmtpUser before any user
                    // interaction.
                    result = await app.AcquireTokenSilent(scopes, smtp.SmtpUser).ExecuteAsync();
                }
                catch (MsalUiRequiredException)
                {
                    // Only when MSAL says user interaction is required does an interactive sign-in
                    // open, prefilled with SmtpUser.
                    result = await app.AcquireTokenInteractive(scopes).WithLoginHint(smtp.SmtpUser).ExecuteAsync();
                }
            }
            else
            {
                // The client secret is the decoded stored password, so GetPWD must be able to read
                // SmtpPassword here.
                var app = ConfidentialClientApplicationBuilder
                        .CreateWithApplicationOptions(new ConfidentialClientApplicationOptions { ClientId = smtp.OAuthAppID, TenantId = smtp.OAuthDirID, RedirectUri = smtp.OAuthRedirUri, ClientSecret = GetPWD(smtp.SmtpPassword) }).Build();

                try
                {
                    // Same silent attempt as the public client, keyed by SmtpUser.
                    result = await app.AcquireTokenSilent(scopes, smtp.SmtpUser).ExecuteAsync();
                }
                catch (MsalUiRequiredException)
                {
                    // Falls back to the client-credentials flow, which acts as the application and
                    // not as a user.
                    result = await app.AcquireTokenForClient(scopes).ExecuteAsync();
                }
            }

            // Token and key are stored together under the lock so a reader never sees one without
            // the other.
            lock (CacheSyncRoot)
            {
                //Caching is done for the same user only. Different password or user will always force new authentication!
                CachedAuthToken = result;
                CachedSmtpSettings = key; // currently smtp is the main criterium
            }

            return result;
        }

        /// <summary>
        /// Gets a token, connects and authenticates with SASL OAuth2; returns (true, null) on
        /// success, or (false, message) when throwExceptions is false.
        /// </summary>
        private static async System.Threading.Tasks.Task<Tuple<bool, string>> ConnectOAuth2(this SmtpClient client, ICallbackMessages<KitMessage> feedback, SmtpSettings smtp, bool throwExceptions = true)
        {
            try
            {
                var auth = await GetOAuth2TokenAsync(smtp, throwExceptions: throwExceptions);

                // The OAuth2 path always connects with StartTls on port 587, whatever SmtpPort and
                // SmtpSSL hold.
                await client.ConnectAsync(smtp.SmtpServer, 587, SecureSocketOptions.StartTls);
                // The user name for SASL is taken from the token's account, or from SmtpUser when
                // the token has no account.
                var oauth2 = new SaslMechanismOAuth2(auth.Account?.Username ?? smtp.SmtpUser, auth.AccessToken);

                await client.AuthenticateAsync(oauth2);
            }
            catch (Exception ex)
            {
                // With throwExceptions the original exception is rethrown unchanged; otherwise
                // only its message reaches the caller.
                if (throwExceptions)
                {
                    throw;
                }
                return new Tuple<bool, string>(false, ex.Message);
            }
            return new Tuple<bool, string>(true, null);
        }

        /// <summary>
        /// Connect and authenticate SmtpClient
        /// </summary>
        /// <remarks><see cref="SmtpClient"/> can not be supplied by a factory due to compile constraints of a static class. So special care
        /// must be taken that the caller uses this method to allow interception of the connection process here.</remarks>
        /// <returns>the meaningful cause of eventual errors</returns>
        internal static async System.Threading.Tasks.Task<Tuple<bool, string>> ConnectAndAuthenticateAsync(this SmtpClient client, ICallbackMessages<KitMessage> feedback, SmtpSettings smtp, bool throwExceptions = true)
        {
            // OAuth2 is the only auth type that skips the connection-attempt list and the
            // user/password login.
            if (smtp.GetAuthType() == TEMailSettings.AuthType.OAuth2)
            {
                 // The OAuth path does its own logon, so nothing further is done here after it
                 // returns.
                 return await client.ConnectOAuth2(feedback, smtp, throwExceptions);
            }
            else
            {
                // This Connect is synchronous, so the whole non-OAuth path runs synchronously
                // inside this async method.
                if (!client.Connect(feedback, smtp, out string status, throwExceptions: throwExceptions))
                {
                    // The reason for the connection failure is already captured in the status
                    return new Tuple<bool, string>(false, status);
                }

                feedback.Doing("Email: anmelden...");
                // A null password means the server is used without logging on; an empty array is
                // not null and still triggers Authenticate.
                if (smtp.SmtpPassword != null) // <= Sonderfall: Server stellt keine Authentifizierung bereit.
                {
                    client.Authenticate(smtp.SmtpUser, GetPWD(smtp.SmtpPassword));
                }
            }
            return new Tuple<bool, string>(true, null);
        }

        /// <summary>
        /// Connects, checks the resulting state and disconnects, returning true only for a
        /// connected, authenticated session that is secure when SSL is configured; status receives
        /// a readable explanation.
        /// </summary>
        internal static bool TestSmtpWithMailKit(this SmtpSettings smtp, ICallbackMessages<KitMessage> feedback, out string status, bool throwExceptions = true)
        {
            status = null;
            try
            {
                // With PopBeforeSmtp set, only the POP3 login is tested and no SMTP connection is
                // made.
                if (!smtp.bPopBeforeSmtp)
                {
                    using (var client = new SmtpClient())
                    {
                        feedback.Doing("Email: verbinden...");
                        // Blocking on Result runs the async logon synchronously; an exception from
                        // it surfaces wrapped in an AggregateException and is caught below.
                        var task = client.ConnectAndAuthenticateAsync(feedback, smtp, throwExceptions);
                        // isSuccess is read, but the outcome returned is computed from the
                        // client's state below.
                        var isSuccess = task.Result.Item1; // Status Information is in Item2
                        status = task.Result.Item2;

                        feedback.Doing("Email: Verbindung prüfen...");
                        // Security is required only when SmtpSSL is set; an unencrypted connection
                        // without SSL configured still passes.
                        var success = client.IsAuthenticated && client.IsConnected && (client.IsSecure || !smtp.bSmtpSSL);
                        // The status from the logon is replaced here, either by a hint about what
                        // is missing or by the state summary.
                        if (!client.IsAuthenticated)
                        {
                            bool hasUser = !string.IsNullOrEmpty(smtp.SmtpUser);
                            bool hasPassword = smtp.SmtpPassword != null && smtp.SmtpPassword.Length > 0;

                            // Picks the hint from which credentials are present, for example user
                            // set and password empty gives the missing-password text.
                            status = hasUser && hasPassword ? "Smtp Kontoname oder Kennwort fehlerhaft"
                                   : hasUser ? "Smtp Kennwort fehlt"
                                   : hasPassword ? "Smtp Kontoname fehlt"
                                   : "Smtp Nutzer und Kennwort fehlen";
                        }
                        else
                        {
                            status = $"Verbunden: {client.IsConnected}{Environment.NewLine}Sicher: {client.IsSecure}{Environment.NewLine}Authentifiziert: {client.IsAuthenticated}{Environment.NewLine}Verschlüsselt: {client.IsEncrypted}{Environment.NewLine}Signiert: {client.IsSigned}";
                        }
                        feedback.Doing($"Email: {status}");
                        // Disconnect(true) sends QUIT before closing, so the test leaves no open
                        // session on the server.
                        client.Disconnect(true);

                        return success;
                    }
                }
                else
                {
                    feedback.Doing("Email: Teste veralteten Verbindungsaufbau: PopBeforeSmtp");
                    // The POP password is decoded here, so a null PopPassword is passed on as a
                    // null string.
                    return PopBeforeSMTP(smtp.PopServer, smtp.iPopPort, smtp.PopUser, GetPWD(smtp.PopPassword), smtp.bPopSSL);
                }
            }
            catch (Exception ex)
            {
                // The error is written to a log file before status is set and the exception is
                // rethrown.
                ErrorHandler.WriteMessageFileToLog("TestSmtp.err", ex.GetDebugInfo());
                status = ex.Message;
                if (throwExceptions)
                {
                    throw;
                }
            }
            // Reached only when an exception was caught with throwExceptions false.
            return false;
        }

        /// <summary>
        /// Connects through ConnectAndAuthenticateAsync, converts the System.Net.Mail message to
        /// MIME, sends it and disconnects; returns false on a failed connection or a caught error
        /// when throwExceptions is false.
        /// </summary>
        internal static async System.Threading.Tasks.Task<bool> SendEmailWithMailKit(this SmtpSettings smtp, ICallbackMessages<KitMessage> feedback, MailMessage message, bool throwExceptions = true)
        {
            try
            {
                using (var client = new SmtpClient())
                {
                    feedback.Doing("Email: Verbindung aufbauen...");

                    // This path connects and logs on through ConnectAndAuthenticateAsync, so OAuth2
                    // settings are handled here as well.
                    var connected = await client.ConnectAndAuthenticateAsync(feedback, smtp, throwExceptions);
                    // With throwExceptions set, a failed connection has already thrown, so this
                    // return is reached only in non-throwing mode.
                    if (!connected.Item1)
                    {
                        return false;
                    }

                    feedback.Doing("Email: Nachricht erzeugen...");

                    // CreateFromMailMessage lets callers keep building System.Net.Mail messages
                    // while sending goes through MailKit.
                    MimeMessage msg = MimeMessage.CreateFromMailMessage(message);

                    feedback.Doing("Email: Nachricht senden...");
                    await client.SendAsync(msg);

                    feedback.Doing("Email: Verbindung trennen...");
                    client.Disconnect(true);

                    return true;
                }
            }
            catch (Exception ex)
            {
                // Failures are reported to feedback, the trace and an error log file before the
                // throwExceptions check.
                feedback.Doing("Email: Senden fehlgeschlagen");
                string msg = ex.GetDebugInfo();
                Trace.TraceError("Email: Fehler beim Senden: {0}{1}", Environment.NewLine, msg);
                ErrorHandler.WriteMessageFileToLog("SendEmail.err", msg);
                if (throwExceptions)
                {
                    throw;
                }
            }
            return false;
        }

        /// <summary>
        /// Sends with System.Net.Mail, up to the given number of attempts, with an optional POP3
        /// login before each attempt; returns true once a send succeeds.
        /// </summary>
        internal static bool SendEmailWithDotNet(this SmtpSettings smtp, MailMessage Message, int tries = 3, bool throwExceptions = true)
        {
            // Server, port and SSL flag come straight from the settings; no connection-mode
            // fallback is tried on this path.
            using var sc = new System.Net.Mail.SmtpClient(smtp.SmtpServer, smtp.iSmtpPort);
            sc.EnableSsl = smtp.bSmtpSSL;

            // As in the MailKit path, a null password means no credentials are set.
            if (smtp.SmtpPassword != null) // <= Sonderfall: Server stellt keine Authentifizierung bereit.
            {
                sc.Credentials = new NetworkCredential(smtp.SmtpUser, GetPWD(smtp.SmtpPassword));
            }
            Trace.WriteIf(Loader.PublicTrace.TraceVerbose, "Bereit für Senderoutine.", "Email");

            Exception exc = null;
            // Each attempt repeats the optional POP3 login and the send; success clears exc and
            // leaves the loop.
            for (int i = 0; i < tries; i++)
            {
                Trace.WriteIf(Loader.PublicTrace.TraceVerbose, $"Senderoutine: {i + 1}. von 3 Versuchen", "Email");
                try
                {
                    // Email über Pop-Before-Smtp versenden falls aktiviert.
                    if (smtp.bPopBeforeSmtp)
                    {
                        string popServer, popUser;
                        int popPort;
                        byte[] popPassword;
                        bool popSsl;

                        Trace.WriteIf(Loader.PublicTrace.TraceVerbose, "PopBeforeSmtp vorbereiten.", "Email(PopBeforeSmtp)");
                        // PopBeforeSmtp AuthentifizierungsInformationen vorhanden?
                        try
                        {
                            popServer = smtp.PopServer;
                            popPort = smtp.iPopPort;
                            popUser = smtp.PopUser;
                            popPassword = smtp.PopPassword;
                            popSsl = smtp.bPopSSL;
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteIf(Loader.PublicTrace.TraceError, $"Authentifizierungsinformationen PopBeforeSmtp fehlerhaft:{Environment.NewLine}{ex.GetDebugInfo()}", "Email");
                            throw new SmtpException("Die Einstellungen für die Authentifizierung sind fehlerhaft oder unvollständig. Bitte überprüfen Sie diese im aktuellen Eigen-Datensatz!");
                        }

                        // Authentifizieren
                        if (PopBeforeSMTP(popServer, popPort, popUser, GetPWD(popPassword), popSsl))
                        {
                            Trace.WriteIf(Loader.PublicTrace.TraceVerbose, "Email wird versendet", "Email(PopBeforeSmtp)");
                            sc.Send(Message);
                            Trace.WriteIf(Loader.PublicTrace.TraceVerbose, "Email wurde versendet", "Email(PopBeforeSmtp)");
                        }
                        else
                        {
                            Trace.WriteIf(Loader.PublicTrace.TraceError, "Die Authentifizierung ist fehlgeschlagen! Die Email wurde nicht gesendet!", "Email");
                            throw new SmtpException("Die Authentifizierung ist fehlgeschlagen! Die Email wurde nicht gesendet!");
                        }
                    }
                    else
                    {
                        Trace.WriteIf(Loader.PublicTrace.TraceVerbose, "Email wird versendet", "Email");
                        sc.Send(Message);
                        Trace.WriteIf(Loader.PublicTrace.TraceVerbose, "Email wurde versendet", "Email(PopBeforeSmtp)");
                    }
                    // Clearing exc here means an earlier failed attempt is not reported after a
                    // later success.
                    exc = null;
                    break;
                }
                catch (Exception ex)
                {
                    var msg = ex.GetDebugInfo();
                    // Every failed attempt is written to the error log file, not only the last
                    // one.
                    ErrorHandler.WriteMessageFileToLog("SendEmail(alt).err", msg);

                    Trace.WriteIf(Loader.PublicTrace.TraceError, $"Exception bei {i + 1}. von 3 Versuchen:{Environment.NewLine}{msg}", "Email");

                    exc = ex;
                }
            }
            // After the loop, the last failure is rethrown whatever throwExceptions holds; with
            // tries at 0 the loop does not run and true is returned without sending.
            if (exc != null)
            {
                throw exc;
            }

            return true;
        }

        #region PopBeforeSMTP
        /// <summary>
        /// Logs on to a POP3 server with USER and PASS, optionally over SSL, and returns false for
        /// SSL or protocol failures; an error during the TCP connect itself is not caught and
        /// reaches the caller.
        /// </summary>
        private static bool PopBeforeSMTP(string server, int PopPort, string userName, string password, bool SSL)
        {
            // The POP login sends USER, PASS and QUIT. The greeting and the replies to USER and
            // PASS must start with +OK, otherwise false is returned, as for SSL or stream failures.
            using (TcpClient client = new TcpClient(server, PopPort))
            {
                using (Stream networkStream = client.GetStream())
                {
                    // With SSL the POP3 dialogue runs over an SslStream wrapping the network
                    // stream; otherwise it uses the plain stream.
                    if (SSL)  // SSL Transfer for spop3
                    {
                        try
                        {
                            // ValidateServerCertificate decides whether the server certificate is
                            // accepted during the handshake.
                            using (SslStream sslStream = new SslStream(networkStream, false, new RemoteCertificateValidationCallback(ValidateServerCertificate), null))
                            {
                                try
                                {
                                    // The server name given here is checked against the
                                    // certificate.
                                    sslStream.AuthenticateAsClient(server);
                                }
                                catch (System.Security.Authentication.AuthenticationException ex)
                                {
                                    Trace.WriteLine($"SSL Connection failed:{Environment.NewLine}{ex.GetDebugInfo()}", "Email-PopBeforeSmtp-SSL");
                                    return false;
                                }

                                // Any non-OK reply makes SendUserPassQuit throw, which the outer
                                // catch turns into false.
                                SendUserPassQuit(sslStream, userName, password);
                                sslStream.Close();
                            }
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine($"Pop Authentication failed: {Environment.NewLine}{ex.GetDebugInfo()}", "Email-PopBeforeSmtp-SSL");
                            return false;
                        }
                    }
                    else
                    {
                        try
                        {
                            // Same dialogue without encryption, so user and password travel in
                            // plain text over the connection.
                            SendUserPassQuit(networkStream, userName, password);
                            networkStream.Close();
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine($"Pop Authentication failed: {Environment.NewLine}{ex.GetDebugInfo()}", "Email-PopBeforeSmtp");
                            return false;
                        }
                    }
                }
                client.Close();
            }

            return true;

        }

        /// <summary>
        /// Accepts the server certificate only when SslPolicyErrors is None; any error is traced
        /// and rejects the connection.
        /// </summary>
        private static bool ValidateServerCertificate(
        object sender,
        X509Certificate certificate,
        X509Chain chain,
        SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == SslPolicyErrors.None)
            {
                return true;
            }
            Trace.WriteLine($"Certificate error: {sslPolicyErrors}", "Mail-PopBeforeSmtp-SSL");
            // Do not allow this client to communicate with unauthenticated servers.
            return false;
        }

        /// <summary>
        /// Runs the POP3 login in protocol order: server greeting, USER, PASS, then QUIT; each
        /// reply before the next command must be positive.
        /// </summary>
        private static void SendUserPassQuit(Stream stream, string uN, string pd)
        {
            // The first read consumes the server greeting, which must also start with +OK.
            ExpectOkResponse(stream);
            SendCommand(stream, "USER", uN);
            ExpectOkResponse(stream);
            SendCommand(stream, "PASS", pd);
            ExpectOkResponse(stream);
            // The reply to QUIT is not read; the stream is closed by the caller right afterwards.
            SendCommand(stream, "QUIT", string.Empty);
        }

        /// <summary>
        /// Reads one reply line byte by byte up to the newline or the end of the stream and throws
        /// an IOException carrying the line unless it starts with "+OK".
        /// </summary>
        private static void ExpectOkResponse(Stream stream)
        {
            var line = new System.Text.StringBuilder();
            int b;
            // Each byte becomes one char, which is enough for the ASCII prefix test.
            while ((b = stream.ReadByte()) != -1 && b != '\n')
            {
                line.Append((char)b);
            }
            // An ordinal comparison keeps the test byte-exact, so "-ERR" and empty lines both
            // fail.
            if (!line.ToString().StartsWith("+OK", StringComparison.Ordinal))
            {
                throw new IOException($"POP3: {line.ToString().TrimEnd()}");
            }
        }

        /// <summary>
        /// Writes "COMMAND parameter" followed by CRLF as ASCII; with an empty parameter, as for
        /// QUIT, a trailing space stays before the CRLF.
        /// </summary>
        private static void SendCommand(Stream stream, string command, string parameter)
        {
            string ss = $"{command} {parameter}\r\n";
            // Encoding.ASCII replaces non-ASCII characters with '?', so such characters in the
            // user name or password do not reach the server unchanged.
            var ar = System.Text.Encoding.ASCII.GetBytes(ss.ToCharArray());
            stream.Write(ar, 0, ar.Length);
        }
        #endregion
        /// <summary>
        /// Decodes a stored password by reading one optimized string from the serialized bytes;
        /// null input gives null.
        /// </summary>
        private static string GetPWD(byte[] PWD)
        {
            if (PWD == null)
            {
                return null;
            }

            using (var sr = new SerializationReader(PWD))
            {
                return sr.ReadOptimizedString();
            }
        }
    }
}
