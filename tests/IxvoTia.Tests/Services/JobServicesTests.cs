/*
 * Tests the job services against a fresh client database created per test and signed in as Admin.
 * Job rows point at the id "KIT.Test.Monatsrechnung". Ausfuehren hooks the local loader so that
 * requests for this id get a remoting-marshalled Monatsrechnung, runs one service call, then
 * unhooks. Every executed schedule appends to the static Termine list, which the tests compare. A
 * separate test races two threads on NetworkFileLock through a Barrier.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Plugins.Services;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.Tests.Framework;
using Xunit;

namespace IxvoTia.Tests.Services
{
	/// <summary>
	/// Tests in one xUnit collection never run in parallel, so they do not compete for the shared
	/// databases or the static Termine list.
	/// </summary>
	[Collection(DatenbankTests.Sammlung)]
	public class JobServicesTests : IDisposable
	{
		/// <summary>
		/// The field initializer runs before the constructor, and xUnit builds a new instance per
		/// test, so each test gets its own Erststart.
		/// </summary>
		private readonly Erststart erst = new Erststart();

		public JobServicesTests()
		{
			// Sets the thread principal that the service reads; the first test expects
			// "User=Admin" in the status file.
			Angemeldet.Als(erst);
		}

		public void Dispose() => erst.Dispose();

		/// <summary>Ein Job-Plugin (JobType 1, wie eine Abo-Rechnung): legt je Termin "eine Rechnung" an und meldet deren ID.</summary>
		public sealed class Monatsrechnung : MarshalByRefObject, IPlugin, IJobServiceCalls, IDisposable
		{
			/// <summary>
			/// Static so that the instances the loader creates report into one list; Ausfuehren
			/// clears it before each call.
			/// </summary>
			public static readonly List<string> Termine = new List<string>();
			private readonly ICallbackMessages<TypedTableTypedKey<TVorgang, int>> meldung;
			private readonly Dictionary<string, string> angaben;

			/// <summary>
			/// The loader's parameters must fit this signature, because Activator.CreateInstance
			/// picks the constructor from the argument types; the template and the schedule are
			/// ignored.
			/// </summary>
			public Monatsrechnung(TypedTableTypedKey<TVorgang, int> vorlage, ICallbackMessages<TypedTableTypedKey<TVorgang, int>> meldung,
				TypedTableTypedKey<TJobSchedule, int> termin, Dictionary<string, string> angaben)
			{
				this.meldung = meldung;
				this.angaben = angaben;
			}

			public KitServiceResult ExecuteScheduledJob()
			{
				// Each entry reads "<job ID> yyyy-MM-dd"; DateTime.Parse uses the current culture.
				Termine.Add(angaben[KitJobServices.AboID] + " " + DateTime.Parse(angaben[KitJobServices.ScheduledTime]).ToString("yyyy-MM-dd"));
				meldung.SendMessage(new TypedTableTypedKey<TVorgang, int>(4711));
				return KitServiceResult.Success;
			}

			public Type PluginType => typeof(IJobServiceCalls);
			public void Initialize(PluginHostInfo.PluginInitInfo PluginInit, FrameworksGlobalObjects ObjectBag) { }
			public void Dispose() { }
		}

		/// <summary>Wie der ComponentManager: Plugin-Anforderungen des Loaders beantworten (hier nur "KIT.Test.Monatsrechnung").</summary>
		private static ObjRef PluginAnfordern(string id, ParamContainer parameter)
		{
			if (id != "KIT.Test.Monatsrechnung")
				return null;
			// The parameter container is cast to the constructor arguments, and the new plugin is
			// returned as an ObjRef.
			return RemotingServices.Marshal((MarshalByRefObject)Activator.CreateInstance(typeof(Monatsrechnung), (object[])parameter));
		}

		/// <summary>
		/// A Day of null lets the job run on each day from activation onward, as the first test
		/// shows; the ID returned by InsertData links the schedule row.
		/// </summary>
		private static int Job(string beschreibung, bool geloescht, DateTime aktiv, DateTime? ende = null, int? tag = null)
		{
			using (var db = DbManager.CreateMainDbAccess("Test"))
			{
				int job = db.InsertData("TJobDescription", new[] { "Description", "DoJobCall", "JobType", "ActivationDate", "StartDate", "EndDate", "Geloescht" },
					new object[] { beschreibung, "KIT.Test.Monatsrechnung", 1, aktiv, aktiv, ende, geloescht }, true, false);
				db.InsertData("TJobSchedule", new[] { "JobDescriptionID", "Day" }, new object[] { job, tag }, true, false);
				return job;
			}
		}

		/// <summary>Der Dienst der Job-Services (KIT.JobServices.Default) über der Datenbank des Mandanten; der Loader reicht Job-Plugins.</summary>
		private bool Ausfuehren(Func<IJobService, bool> aufruf)
		{
			object loader = typeof(Loader).GetMethod("GetLocalLoaderObject", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
			EventInfo anforderung = loader.GetType().GetEvent("PluginCreationRequested", BindingFlags.NonPublic | BindingFlags.Instance);
			// The same delegate instance is added here and removed in the finally block.
			RequestPluginHandler handler = PluginAnfordern;
			anforderung.GetAddMethod(true).Invoke(loader, new object[] { handler });
			Monatsrechnung.Termine.Clear();
			try
			{
				// A new JobServices instance is bound to the client database through a SqlServer
				// DataBaseManager.
				return aufruf(KitService.GetService<IJobService>(new JobServices(), new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb)));
			}
			finally
			{
				// Removed even when the call throws, so that later tests do not inherit this
				// handler.
				anforderung.GetRemoveMethod(true).Invoke(loader, new object[] { handler });
			}
		}

		[Fact]
		public void Geplanter_Job_läuft_an_jedem_fälligen_Tag_und_meldet_sein_Ende()
		{
			// Activated two days ago, so three runs are due: two days ago, yesterday and today.
			int job = Job("Monatsrechnung", false, DateTime.Today.AddDays(-2));
			// A deleted job must leave no entry in Termine.
			Job("gelöscht", true, DateTime.Today.AddDays(-2));

			Assert.True(Ausfuehren(dienst => dienst.DoJobsAutomaticCall()));

			// Range(-2, 3) yields -2, -1 and 0, which gives three dates in order, all for the live
			// job.
			Assert.Equal(Enumerable.Range(-2, 3).Select(t => $"{job} {DateTime.Today.AddDays(t):yyyy-MM-dd}"), Monatsrechnung.Termine);
			string status = File.ReadAllText(Path.Combine(PrincipalAccess.SharedFileFolderPath, "JobService", "Status.ini"));
			Assert.Contains("User=Admin", status);
			// Das Ende des Laufs meldet der Dienst im Status (LastSuccess, sonst LastFail).
			Assert.Contains("LastSuccess=", status);
			Assert.DoesNotContain("LastFail=", status);
		}

		/// <summary>Ein Termin am 31. fällt in kürzeren Monaten auf deren letzten Tag; es laufen nur die Termine im gewählten Zeitraum.</summary>
		[Fact]
		public void Termin_am_Monatsende_im_gewählten_Zeitraum()
		{
			// Day 31, and the window starts and ends outside the range that is requested below.
			int job = Job("Monatsende", false, new DateTime(2025, 12, 1), new DateTime(2026, 12, 31), 31);

			Assert.True(Ausfuehren(dienst => dienst.DoJobs(new DateTime(2026, 1, 15), new DateTime(2026, 5, 31), null)));

			// February yields the 28th and April the 30th; January still runs, because the 31st
			// lies after the range start on the 15th.
			Assert.Equal(new[] { $"{job} 2026-01-31", $"{job} 2026-02-28", $"{job} 2026-03-31", $"{job} 2026-04-30", $"{job} 2026-05-31" }, Monatsrechnung.Termine);
		}

		/// <summary>
		/// Die Netzwerksperre, unter der DoJobsAutomaticCall läuft: warten zwei auf dieselbe Sperre und sehen sie in derselben
		/// Runde frei werden, erhält sie nur einer; der andere meldet sie belegt (TimeoutException).
		/// </summary>
		[Fact]
		public void Frei_gewordene_Netzwerksperre_erhält_nur_einer_der_Wartenden()
		{
			string datei = Path.Combine(erst.Ordner, "Locks", "JobService.DoJobs");
			Directory.CreateDirectory(Path.GetDirectoryName(datei));
			// An existing .lock file beside the path makes the lock appear held at first.
			File.WriteAllText(datei + ".lock", "");
			// Beide warten gemeinsam die erste Runde ab (danach ist die Sperre frei) und prüfen dann zugleich.
			var runde = new System.Threading.Barrier(2, b => { if (b.CurrentPhaseNumber == 0) File.Delete(datei + ".lock"); });
			int erhalten = 0, belegt = 0;
			var wartende = Enumerable.Range(0, 2).Select(_ => new System.Threading.Thread(() =>
			{
				int aufrufe = 0;
				try
				{
					// An 800 ms timeout; the first two callback calls per thread wait at the
					// barrier for up to 5 s, and later calls return at once.
					using (new Wo5.Tools.NetworkFileLock(datei, TimeSpan.FromMilliseconds(800), false,
						x => { if (aufrufe++ < 2) runde.SignalAndWait(5000); }, TimeSpan.FromHours(2)))
					{
						// Interlocked, because both threads update the shared counters.
						System.Threading.Interlocked.Increment(ref erhalten);
						// Holding the lock for 1.5 s, longer than the other thread's 800 ms
						// timeout, forces that thread into TimeoutException.
						System.Threading.Thread.Sleep(1500);
					}
				}
				catch (TimeoutException) { System.Threading.Interlocked.Increment(ref belegt); }
			})).ToList();
			wartende.ForEach(t => t.Start());
			wartende.ForEach(t => t.Join());
			// Exactly one thread acquired the lock and exactly one timed out.
			Assert.Equal((1, 1), (erhalten, belegt));
		}
	}
}
