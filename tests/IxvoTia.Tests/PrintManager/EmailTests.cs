using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.Wo5.Email;
using Xunit;

namespace IxvoTia.Tests.PrintManager
{
	/// <summary>Ein SMTP-Empfänger auf 127.0.0.1 (freier Port), der jede Nachricht mitschreibt.</summary>
	internal sealed class SmtpEmpfaenger : IDisposable
	{
		/// <summary>
		/// Port 0 lets the operating system pick a free port; Port reads the chosen one once Start
		/// has run.
		/// </summary>
		readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		readonly Thread thread;
		public readonly List<string> Nachrichten = new List<string>();
		public readonly List<string> Empfaenger = new List<string>();

		public SmtpEmpfaenger()
		{
			listener.Start();
			// A background thread cannot keep the test process alive if the accept call is still
			// blocking at the end.
			thread = new Thread(Bedienen) { IsBackground = true };
			thread.Start();
		}

		public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

		void Bedienen()
		{
			try
			{
				// Connections are served one after another, so a second client waits until the
				// first sends QUIT or disconnects.
				while (true)
					using (var client = listener.AcceptTcpClient())
					using (var stream = client.GetStream())
					using (var reader = new StreamReader(stream, Encoding.ASCII))
					using (var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
					{
						// The client waits for this greeting before it sends its first command.
						writer.WriteLine("220 localhost Test-SMTP");
						string zeile;
						while ((zeile = reader.ReadLine()) != null)
						{
							// Only the comparison is upper-cased; the original line is kept so
							// that recorded addresses keep their case.
							string befehl = zeile.ToUpperInvariant();
							if (befehl.StartsWith("EHLO") || befehl.StartsWith("HELO"))
								writer.WriteLine("250 localhost");
							else if (befehl.StartsWith("RCPT TO:"))
							{
								lock (Empfaenger) Empfaenger.Add(zeile.Substring(8).Trim(' ', '<', '>'));
								writer.WriteLine("250 OK");
							}
							else if (befehl.StartsWith("DATA"))
							{
								writer.WriteLine("354 Daten");
								var daten = new StringBuilder();
								// A line holding only "." ends the DATA block; every line before
								// it goes into the recorded message.
								while ((zeile = reader.ReadLine()) != null && zeile != ".")
									daten.AppendLine(zeile);
								lock (Nachrichten) Nachrichten.Add(daten.ToString());
								writer.WriteLine("250 OK");
							}
							else if (befehl.StartsWith("QUIT"))
							{
								writer.WriteLine("221 Tschüss");
								break;
							}
							else
								writer.WriteLine("250 OK");
						}
					}
			}
			catch (SocketException) { }
			catch (ObjectDisposedException) { }
			catch (InvalidOperationException) { }
		}

		/// <summary>
		/// Stopping the listener makes the blocked AcceptTcpClient throw, and the catch blocks then
		/// let the thread end.
		/// </summary>
		public void Dispose() => listener.Stop();
	}

	/// <summary>Ein POP3-Server auf 127.0.0.1 (freier Port), der USER annimmt und das Kennwort abweist.</summary>
	internal sealed class Pop3Abweiser : IDisposable
	{
		readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

		public Pop3Abweiser()
		{
			listener.Start();
			// Bedienen accepts one connection only, which is all a single check needs.
			new Thread(Bedienen) { IsBackground = true }.Start();
		}

		public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

		void Bedienen()
		{
			try
			{
				using (var client = listener.AcceptTcpClient())
				using (var stream = client.GetStream())
				using (var reader = new StreamReader(stream, Encoding.ASCII))
				using (var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
				{
					writer.WriteLine("+OK POP3 bereit");
					string zeile;
					// PASS is the only command answered with -ERR, so USER succeeds and the login
					// fails; QUIT or a closed stream ends the loop without a reply.
					while ((zeile = reader.ReadLine()) != null && !zeile.StartsWith("QUIT"))
						writer.WriteLine(zeile.StartsWith("PASS") ? "-ERR Anmeldung fehlgeschlagen" : "+OK");
				}
			}
			catch (IOException) { }
			catch (SocketException) { }
			catch (ObjectDisposedException) { }
			catch (InvalidOperationException) { }
		}

		public void Dispose() => listener.Stop();
	}

	/// <summary>
	/// Der SMTP-Dienst des Druck-Managers (SmtpCheckService, über EmailFacade und MailKit), so wie der
	/// Einstellungsdialog der eigenen Daten ihn mit den SMTP-Einstellungen aufruft.
	/// </summary>
	public class EmailTests
	{
		/// <summary>
		/// Each call builds a new service instance, passing "Test" and "SMTP" to its constructor.
		/// </summary>
		static IModalServicePlugin Dienst() => (IModalServicePlugin)Activator.CreateInstance(
			typeof(IxvoTia.Wo5.PrintManager.LL12PrintManager).Assembly.GetType("IxvoTia.Wo5.Email.SmtpCheckService", true), "Test", "SMTP");

		static (List<string> meldungen, ICallbackMessages<string> dialog, ICallbackMessages<KitMessage> fortschritt) Rueckkanaele()
		{
			var meldungen = new List<string>();
			// Dialog texts are collected for the assertions, while progress messages are
			// discarded.
			return (meldungen, new CallbackMessages<string>(null, (s, m) => meldungen.Add(m)), new CallbackMessages<KitMessage>(null, (s, m) => { }));
		}

		[Fact]
		public void Testmail_kommt_beim_SMTP_Server_der_Einstellungen_an()
		{
			using (var server = new SmtpEmpfaenger())
			{
				var smtp = new SmtpSettings { SmtpServer = "127.0.0.1", SmtpPort = server.Port, SmtpSSL = false };
				var (meldungen, dialog, fortschritt) = Rueckkanaele();

				var ergebnis = Dienst().InvokeService(smtp, dialog, "buero@example.org", "Rechnung 4711", "Anbei Ihre Rechnung.", fortschritt);

				Assert.Equal(KitServiceResult.Success, ergebnis);
				Assert.Empty(meldungen);
				Assert.Contains("buero@example.org", server.Empfaenger);
				Assert.Contains(server.Nachrichten, n => n.Contains("Subject: Rechnung 4711") && n.Contains("Anbei Ihre Rechnung."));
			}
		}

		[Fact]
		public void Falscher_Server_gibt_die_Meldung_des_Codes()
		{
			int freierPort;
			// The server is opened and closed only to obtain a port that was free and now has no
			// listener, so the connection attempt fails.
			using (var server = new SmtpEmpfaenger())
				freierPort = server.Port;
			var smtp = new SmtpSettings { SmtpServer = "127.0.0.1", SmtpPort = freierPort, SmtpSSL = false };
			var (meldungen, dialog, fortschritt) = Rueckkanaele();

			var ergebnis = Dienst().InvokeService(smtp, dialog, fortschritt);

			Assert.Equal(KitServiceResult.ActionError, ergebnis);
			Assert.Contains(meldungen, m => m.Contains("Verbindungsversuche fehlgeschlagen:"));
		}

		[Fact]
		public void Abgewiesenes_POP_Kennwort_macht_die_Pruefung_ungueltig()
		{
			using (var pop = new Pop3Abweiser())
			using (var kennwort = new SimmoTech.Utils.Serialization.SerializationWriter())
			{
				// PopPassword holds bytes, so the password text is written with
				// SerializationWriter and its array is passed on.
				kennwort.WriteOptimized("falsch");
				var smtp = new SmtpSettings { SmtpServer = "127.0.0.1", PopBeforeSmtp = true, PopServer = "127.0.0.1", PopPort = pop.Port, PopUser = "buero", PopPassword = kennwort.ToArray(), PopSSL = false };
				var (meldungen, dialog, fortschritt) = Rueckkanaele();

				var ergebnis = Dienst().InvokeService(smtp, dialog, fortschritt);

				Assert.Equal(KitServiceResult.ActionError, ergebnis);
				Assert.Contains(meldungen, m => m.StartsWith("Smtp Daten ungültig"));
			}
		}

		[Fact]
		public void Unbekannte_Parameter_geben_Schnittstellenfehler()
		{
			// A single text argument does not match any parameter shape the service accepts, so it
			// returns SchnittstellenError.
			Assert.Equal(KitServiceResult.SchnittstellenError, Dienst().InvokeService("nur ein Text"));
		}
	}
}
