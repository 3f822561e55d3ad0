/*
 * Sends mail through an SmtpClient with up to three attempts, optionally preceded by a POP3 login
 * on each attempt, and probes which port and TLS mode an SMTP server answers on. SmtpAccess and
 * Pop3Access carry the connection settings. SendEmail(MailMessage, SmtpAccess) turns them into a
 * configured SmtpClient and hands off to the retrying overload, which runs PopBeforeSMTP before
 * each send when the flag is set. PopBeforeSMTP drives the POP3 dialogue through SendUserPassQuit,
 * ExpectOkResponse and SendCommand over a plain or TLS stream. SMTPTest.TestMailServer walks a
 * fixed list of port and TLS combinations through AttemptMailServer and reports the first one
 * whose first line starts with 220.
 */
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.RemoteLoader;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Mail;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;

namespace IxvoTia.OfficeKit.Helpers
{
    public static class EMailHelper
    {
        /// <summary>
        /// Holds the POP3 host, port, login and TLS choice for the login that precedes sending;
        /// ToString puts all five fields into one line.
        /// </summary>
        public class Pop3Access
        {
            public string PopServer;
            public int PopPort;
            public string PopUser;
            public string PopPassword;
            public bool PopSSL;
            public Pop3Access(string Server, int Port, string User, string Pwd, bool SSL)
            {
                PopServer = Server;
                PopPort = Port;
                PopUser = User;
                PopPassword = Pwd;
                PopSSL = SSL;
            }

            public override string ToString()
            {
                return string.Format("Server {0}:{1} | User: {2} | Password: {3} | SSL: {4} ", PopServer, PopPort, PopUser, PopPassword, PopSSL);
            }
        }
        /// <summary>
        /// PopBeforeSmtp is set by the constructor from whether a Pop3Access was passed, but both
        /// are public fields that can later be changed independently, and the retrying SendEmail
        /// decides by the flag, not by a null check on Pop3.
        /// </summary>
        public class SmtpAccess
        {
            public string SmtpServer;
            public int SmtpPort;
            public string SmtpUser;
            public string SmtpPassword;
            public bool SmtpSSL;
            public bool PopBeforeSmtp;
            public Pop3Access Pop3;
            public SmtpAccess(string Server, int Port, string User, string Pwd, bool SSL, Pop3Access Pop3 = null)
            {
                SmtpServer = Server;
                SmtpPort = Port;
                SmtpUser = User;
                SmtpPassword = Pwd;
                SmtpSSL = SSL;
                PopBeforeSmtp = Pop3 != null;
                this.Pop3 = Pop3;
            }
            public override string ToString()
            {
                // string.Format renders a null Pop3 as an empty string, so without POP3 settings
                // the text ends with "=> ".
                return string.Format("Server {0}:{1} | User: {2} | Password: {3} | SSL: {4} | PopBeforeSmtp: {5} => {6}", SmtpServer, SmtpPort, SmtpUser, SmtpPassword, SmtpSSL, PopBeforeSmtp, Pop3);
            }
        }
        /// <summary>
        /// Probes the configured host and port, with other ports allowed as fallbacks, then sends a
        /// message whose body embeds SmtpAcc.ToString(); the probe's result does not change what is
        /// sent.
        /// </summary>
        public static void test()
        {
            string MailFrom = "sender@mail.example";
            string MailTo = "support@mail.example";
            SmtpAccess SmtpAcc = new SmtpAccess("securesmtp.t-online.de", 25, MailFrom, "<PASSWORD>", false);
            SMTPTest.TestMailServer(SmtpAcc.SmtpServer, SmtpAcc.SmtpPort, true);
            SendEmail(new MailMessage(MailFrom, MailTo, "Sende-Test office freund", $"Dies ist ein Test für die Email-Konto-Einstellungen: {SmtpAcc.ToString()}"), SmtpAcc);
        }
        /// <summary>
        /// Builds an SmtpClient from the settings and delegates to the retrying overload; the
        /// client is disposed only when this method returns, after all attempts are done.
        /// </summary>
        public static bool SendEmail(MailMessage Message, SmtpAccess Smtp)
        {
            using SmtpClient SC = new SmtpClient(Smtp.SmtpServer, Smtp.SmtpPort);
            SC.EnableSsl = Smtp.SmtpSSL;
            // Credentials are set only when a password is present; with a null password the client
            // keeps its default credential settings, and the TLS settings below are not touched
            // either.
            if (Smtp.SmtpPassword != null)
            {
                SC.UseDefaultCredentials = false;
                SC.Credentials = new System.Net.NetworkCredential(Smtp.SmtpUser, Smtp.SmtpPassword);
                if (SC.EnableSsl)
                {
                    // ServicePointManager settings are static, so the TLS 1.2 choice and the
                    // certificate callback stay in effect for later connections in the whole
                    // process, not just for this client.
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                    System.Net.ServicePointManager.ServerCertificateValidationCallback = ValidateServerCertificate;
                }
            }
            return SendEmail(Message, SC, Smtp.PopBeforeSmtp, Smtp.Pop3);
        }

        /// <summary>
        /// Stops at the first attempt that raises no exception; if all three fail, the third
        /// attempt's exception is rethrown, so the method either returns true or throws and never
        /// returns false.
        /// </summary>
        public static bool SendEmail(MailMessage Message, SmtpClient SC, bool PopBeforeSmtp, Pop3Access Pop3)
        {
            // Holds the latest attempt's exception; it is reset to null after a successful send so
            // that the break test and the final rethrow see only the latest outcome.
            Exception trgXcptn = null;
            for (int i = 0; i < 3; i++)
            {
                Trace.WriteIf(Loader.PublicTrace.TraceVerbose, $"Senderoutine: {i + 1}. von 3 Versuchen", "Email");
                try
                {
                    // The POP3 login runs inside the loop, so a failed login counts as a failed
                    // attempt and is repeated together with the send.
                    if (PopBeforeSmtp)
                    {
                        Trace.WriteIf(Loader.PublicTrace.TraceVerbose, $"PopBeforeSmtp vorbereiten.", "Email(PopBeforeSmtp)");
                        string PopServer;
                        int PopPort;
                        string PopUser;
                        string PopPassword;
                        bool PopSSL;
                        // A null Pop3 surfaces here as a NullReferenceException, which is logged
                        // and replaced by an SmtpException; that exception lands in the outer
                        // catch and is retried like any other failure.
                        try
                        {
                            PopServer = Pop3.PopServer;
                            PopPort = Pop3.PopPort;
                            PopUser = Pop3.PopUser;
                            PopPassword = Pop3.PopPassword;
                            PopSSL = Pop3.PopSSL;
                        }
                        catch (Exception ex1)
                        {
                            Trace.WriteIf(Loader.PublicTrace.TraceError, $"Authentifizierungsinformationen PopBeforeSmtp fehlerhaft:{Environment.NewLine}{ErrorHandler.GetDebugInfo(ex1)}", "Email");
                            throw new System.Net.Mail.SmtpException("Die Einstellungen für die Authentifizierung sind fehlerhaft oder unvollständig. Bitte überprüfen Sie diese im aktuellen Eigen-Datensatz!");
                        }
                        // A false result (failed handshake, stream error or missing +OK) becomes
                        // an SmtpException, so it takes the same retry and rethrow path as a
                        // failed send.
                        if (PopBeforeSMTP(PopServer, PopPort, PopUser, PopPassword, PopSSL))
                        {
                            Trace.WriteIf(Loader.PublicTrace.TraceVerbose, "Email wird versendet", "Email(PopBeforeSmtp)");
                            SC.Send(Message);
                            Trace.WriteIf(Loader.PublicTrace.TraceVerbose, "Email wurde versendet", "Email(PopBeforeSmtp)");
                        }
                        else
                        {
                            Trace.WriteIf(Loader.PublicTrace.TraceError, "Die Authentifizierung ist fehlgeschlagen! Die Email wurde nicht gesendet!", "Email");
                            throw new System.Net.Mail.SmtpException("Die Authentifizierung ist fehlgeschlagen! Die Email wurde nicht gesendet!");
                        }
                    }
                    else
                    {
                        Trace.WriteIf(Loader.PublicTrace.TraceVerbose, "Email wird versendet", "Email");
                        SC.Send(Message);
                        Trace.WriteIf(Loader.PublicTrace.TraceVerbose, "Email wurde versendet", "Email(PopBeforeSmtp)");
                    }
                    trgXcptn = null;
                }
                catch (Exception ex)
                {
                    Trace.WriteIf(Loader.PublicTrace.TraceError, $"Exception bei {i + 1}. von 3 Versuchen:{Environment.NewLine}{ErrorHandler.GetDebugInfo(ex)}", "Email");
                    trgXcptn = ex;
                }
                if (trgXcptn == null)
                    break;
            }
            // Rethrowing with "throw trgXcptn" restarts the exception's stack trace at this line;
            // the trace output written in the loop keeps the details of each attempt.
            if (trgXcptn != null)
                throw trgXcptn;

            return true;
        }

        /// <summary>
        /// Opens a POP3 connection and writes USER, PASS and QUIT. The greeting and the replies to
        /// USER and PASS must start with +OK, otherwise the result is false. Exceptions
        /// from the TcpClient constructor, such as an unknown host, are not caught here and reach
        /// the caller's retry loop.
        /// </summary>
        private static bool PopBeforeSMTP(string server, int PopPort, string userName, string password, bool SSL)
        {
            // The TcpClient constructor opens the connection. Exceptions from GetStream also fall
            // outside the try blocks below and propagate to the caller.
            using (System.Net.Sockets.TcpClient client = new TcpClient(server, PopPort))
            {
                // Get the stream
                using (Stream stream = client.GetStream())
                {
                    // Check for SSL    
                    if (SSL)
                    {
                        // Any exception other than a failed handshake, such as the IOException
                        // raised for a reply without +OK, is caught here and also yields false.
                        try
                        {
                            // leaveInnerStreamOpen is false, so disposing the SslStream also
                            // closes the network stream; ValidateServerCertificate decides on the
                            // certificate and makes AuthenticateAsClient throw when it returns
                            // false.
                            using (SslStream SSLstream = new SslStream(stream, false, ValidateServerCertificate, null))
                            {
                                try
                                {
                                    // The host name given here is the name the server certificate
                                    // must match.
                                    SSLstream.AuthenticateAsClient(server);
                                }
                                catch (System.Security.Authentication.AuthenticationException ex)
                                {
                                    Trace.WriteLine($"SSL Connection failed:{Environment.NewLine}{ErrorHandler.GetDebugInfo(ex)}", "Email-PopBeforeSmtp-SSL");
                                    return false;
                                }
                                SendUserPassQuit(SSLstream, userName, password);
                                SSLstream.Close();
                            }
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine($"Pop Authentication failed: {Environment.NewLine}{ErrorHandler.GetDebugInfo(ex)}", "Email-PopBeforeSmtp-SSL");
                            return false;
                        }
                    }
                    else
                        try
                        {
                            // Runs the same dialogue directly on the network stream; any failure
                            // in it yields false.
                            SendUserPassQuit(stream, userName, password);
                            stream.Close();
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine($"Pop Authentication failed: {Environment.NewLine}{ErrorHandler.GetDebugInfo(ex)}", "Email-PopBeforeSmtp");
                            return false;
                        }
                }
                client.Close();
            }
            // True only means that the greeting and the replies to USER and PASS began with +OK;
            // the reply to QUIT is never read.
            return true;
        }



        /// <summary>
        /// Certificate callback for the POP3 TLS stream and, once SendEmail has registered it, for
        /// ServicePointManager. It accepts a certificate only when no policy errors are reported,
        /// so a name mismatch, an untrusted chain or a missing certificate all return false and
        /// make the handshake fail.
        /// </summary>
        private static bool ValidateServerCertificate(System.Object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == SslPolicyErrors.None)
                return true;
            Trace.WriteLine($"Certificate error: {sslPolicyErrors}", "Mail-PopBeforeSmtp-SSL");

            // Do not allow this client to communicate with unauthenticated servers.
            return false;
        }

        /// <summary>
        /// Each command is sent only after the previous reply was checked, so an error greeting
        /// stops the dialogue before the user name is written.
        /// </summary>
        private static void SendUserPassQuit(Stream stream, string uN, string pd)
        {
            ExpectOkResponse(stream);
            SendCommand(stream, "USER", uN);
            ExpectOkResponse(stream);
            SendCommand(stream, "PASS", pd);
            ExpectOkResponse(stream);
            SendCommand(stream, "QUIT", string.Empty);
        }
        /// <summary>
        /// Reads one reply line; a reply other than +OK throws, which the caller turns into false.
        /// </summary>
        private static void ExpectOkResponse(Stream stream)
        {
            // Reads one byte at a time up to the first '\n' and maps each byte directly to a char.
            // For "+OK ready\r\n" the line becomes "+OK ready\r", which passes the check. A stream
            // that ends before any byte arrives gives an empty line, which fails the check.
            var line = new System.Text.StringBuilder();
            int b;
            while ((b = stream.ReadByte()) != -1 && b != '\n')
                line.Append((char)b);
            if (!line.ToString().StartsWith("+OK", StringComparison.Ordinal))
                throw new IOException($"POP3: {line.ToString().TrimEnd()}");
        }
        private static void SendCommand(Stream stream, string command, string parameter)
        {
            // For USER with "u1" this yields "USER u1\r\n"; QUIT with an empty parameter becomes
            // "QUIT \r\n" with a trailing space. ASCII encoding turns any character outside ASCII
            // into '?'.
            var cmd = $"{command} {parameter}\r\n";
            var authbytes = System.Text.Encoding.ASCII.GetBytes(cmd.ToCharArray());
            stream.Write(authbytes, 0, authbytes.Length);
        }

        /// <summary>
        /// Found tells whether any combination that was tried answered with 220. FinalPort and
        /// UsedSSL give the combination that answered, and OriginalPortSuccess tells whether it was
        /// the requested port. Response holds the first line or the exception message of the last
        /// attempt made.
        /// </summary>
        public struct SMTPTestResult
        {
            public string Server;
            public bool Found;
            public bool OriginalPortSuccess;
            public int FinalPort;
            public bool UsedSSL;
            public string Response;
        }

        public class SMTPTest
        {
            public static SMTPTestResult TestMailServer(string MailServer)
            {
                // Starts on port 25 and lets the fallback list run.
                return TestMailServer(MailServer, 25, true);
            }

            /// <summary>
            /// Tries the requested port plain, then with TLS. If TryOtherPorts is set, it then
            /// tries 465 with TLS, 25 plain and with TLS, and 587 plain and with TLS, skipping
            /// entries whose port equals the requested one. The first success returns. Example: for
            /// port 587 the order is 587 plain, 587 TLS, 465 TLS, 25 plain, 25 TLS.
            /// </summary>
            public static SMTPTestResult TestMailServer(string MailServer, int Port, bool TryOtherPorts)
            {
                SMTPTestResult result = new SMTPTestResult();
                result.Server = MailServer;
                if (AttemptMailServer(MailServer, Port, false, out result.Response))
                {
                    result.Found = true;
                    result.UsedSSL = false;
                    result.OriginalPortSuccess = true;
                    result.FinalPort = Port;
                    return result;
                }
                else
                {
                    if (AttemptMailServer(MailServer, Port, true, out result.Response))
                    {
                        result.Found = true;
                        result.UsedSSL = true;
                        result.OriginalPortSuccess = true;
                        result.FinalPort = Port;
                        return result;
                    }
                    else if (TryOtherPorts && Port != 465 && AttemptMailServer(MailServer, 465, true, out result.Response))
                    {
                        result.Found = true;
                        result.UsedSSL = true;
                        result.OriginalPortSuccess = false;
                        result.FinalPort = 465;
                        return result;
                    }
                    else if (TryOtherPorts && Port != 25 && AttemptMailServer(MailServer, 25, false, out result.Response))
                    {
                        result.Found = true;
                        result.UsedSSL = false;
                        result.OriginalPortSuccess = false;
                        result.FinalPort = 25;
                        return result;
                    }
                    else if (TryOtherPorts && Port != 25 && AttemptMailServer(MailServer, 25, true, out result.Response))
                    {
                        result.Found = true;
                        result.UsedSSL = true;
                        result.OriginalPortSuccess = false;
                        result.FinalPort = 25;
                        return result;
                    }
                    else if (TryOtherPorts && Port != 587 && AttemptMailServer(MailServer, 587, false, out result.Response))
                    {
                        result.Found = true;
                        result.UsedSSL = false;
                        result.OriginalPortSuccess = false;
                        result.FinalPort = 587;
                        return result;
                    }
                    else if (TryOtherPorts && Port != 587 && AttemptMailServer(MailServer, 587, true, out result.Response))
                    {
                        result.Found = true;
                        result.UsedSSL = true;
                        result.OriginalPortSuccess = false;
                        result.FinalPort = 587;
                        return result;
                    }
                    else
                    {
                        // When nothing answered, UsedSSL keeps its default false and Response
                        // holds the text from the last combination tried.
                        result.Found = false;
                        result.OriginalPortSuccess = false;
                        result.FinalPort = Port;
                        return result;
                    }
                }
            }

            /// <summary>
            /// Opens a fresh connection for one port and mode, writes EHLO and counts the line read
            /// back as success if it starts with "220". SMTP servers send a 220 greeting on
            /// connect, so the line read is normally that greeting rather than the EHLO reply.
            /// Every exception, including a refused connection or a TLS failure, turns into false
            /// with its message in strResponse.
            /// </summary>
            private static bool AttemptMailServer(string strMailServer, int intPort, bool blnSSL, out string strResponse)
            {
                try
                {
                    if (blnSSL == false)
                    {
                        using (System.Net.Sockets.TcpClient tcpTemp = new System.Net.Sockets.TcpClient())
                        {
                            tcpTemp.Connect(strMailServer, intPort);
                            using (System.Net.Sockets.NetworkStream ns = tcpTemp.GetStream())
                            {
                                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(ns))
                                {
                                    using (System.IO.StreamReader sr = new System.IO.StreamReader(ns))
                                    {
                                        sw.WriteLine("EHLO " + strMailServer);
                                        sw.Flush();
                                        strResponse = sr.ReadLine();
                                        // A null line means the server closed the connection
                                        // without sending anything; throwing routes this into the
                                        // catch so strResponse receives the message.
                                        if (strResponse == null)
                                        {
                                            throw new Exception("No Valid Connection");
                                        }
                                        else
                                        {
                                            ns.Close();
                                            tcpTemp.Close();
                                            if (strResponse.StartsWith("220"))
                                            {
                                                return true;
                                            }
                                            else
                                            {
                                                return false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        using (System.Net.Sockets.TcpClient tcpTemp = new System.Net.Sockets.TcpClient())
                        {
                            tcpTemp.Connect(strMailServer, intPort);
                            using (System.Net.Sockets.NetworkStream ns = tcpTemp.GetStream())
                            {
                                // This SslStream has no validation callback, so the default
                                // certificate checks apply and any policy error makes
                                // AuthenticateAsClient throw, which counts as a failed attempt.
                                // TLS starts right after connecting, so only a server that speaks
                                // TLS from the first byte passes here.
                                using (System.Net.Security.SslStream ssl = new System.Net.Security.SslStream(ns))
                                {
                                    ssl.AuthenticateAsClient(strMailServer);
                                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(ssl))
                                    {
                                        using (System.IO.StreamReader sr = new System.IO.StreamReader(ssl))
                                        {
                                            sw.WriteLine("EHLO " + strMailServer);
                                            sw.Flush();
                                            strResponse = sr.ReadLine();
                                            if (strResponse == null)
                                            {
                                                throw new Exception("No Valid Connection");
                                            }
                                            else
                                            {
                                                ns.Close();
                                                tcpTemp.Close();
                                                if (strResponse.StartsWith("220"))
                                                {
                                                    return true;
                                                }
                                                else
                                                {
                                                    return false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception Exc)
                {
                    strResponse = Exc.Message;
                    return false;
                }
            }
        }

    }
}
