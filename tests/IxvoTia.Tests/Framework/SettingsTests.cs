using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using Xunit;
using GlobalSetting = IxvoTia.OfficeKit.Plugin.SettingsManager.GlobalSetting;

namespace IxvoTia.Tests.Framework
{
	[Collection(DatenbankTests.Sammlung)]
	public class SettingsTests : IClassFixture<Erststart>
	{
		private readonly Erststart erst;
		public SettingsTests(Erststart erst) { this.erst = erst; }

		private static KeyValuePair<GlobalSetting, object> Wert(GlobalSetting einstellung, object wert) => new KeyValuePair<GlobalSetting, object>(einstellung, wert);

		[Fact]
		public void Einstellungen_gehen_in_eine_Datei_und_zurück()
		{
			string datei = Path.Combine(Path.GetTempPath(), "IxvoTia.Tests", Path.GetRandomFileName(), "Einstellungen.bin");
			var werte = new[]
			{
				Wert(GlobalSetting.Format_WaehrungSymbol, "$"),
				Wert(GlobalSetting.Search_MaxDataCount, 250),
				Wert(GlobalSetting.SettingsRefreshMode, SettingsManager.SettingsRefreshMode.NoNetworkPublish),
			};
			try
			{
				Assert.True(SettingsManager.StoreSettings2File<OFAdmin>(werte, datei));

				Assert.True(SettingsManager.TryGetSettingsFromFile(datei, out KeyValuePair<GlobalSetting, object>[] gelesen));
				Assert.Equal(werte, gelesen);
				Assert.False(SettingsManager.TryGetSettingsFromFile(datei + ".fehlt", out _));
			}
			finally
			{
				Directory.Delete(Path.GetDirectoryName(datei), true);
			}
		}

		[Fact]
		public void Einstellungen_mit_Vorgabe_Umwandlung_und_unabhängiger_Kopie()
		{
			var einstellungen = new SettingsManager.SettingsDictionaryContainer(new Dictionary<GlobalSetting, object>());
			Assert.Equal("d", einstellungen[GlobalSetting.Format_DateShort]);

			einstellungen.Customize(GlobalSetting.SettingsRefreshRateInSeconds, "90");
			einstellungen.Customize(GlobalSetting.SettingsRefreshRateInSeconds, "neunzig");
			Assert.Equal(90, einstellungen[GlobalSetting.SettingsRefreshRateInSeconds]);

			SettingsManager.SettingsDictionaryContainer kopie = einstellungen.GetIndependenCopy();
			einstellungen.Customize(GlobalSetting.SettingsRefreshRateInSeconds, 5);
			Assert.Equal(90, kopie[GlobalSetting.SettingsRefreshRateInSeconds]);
			Assert.Equal("d", kopie[GlobalSetting.Format_DateShort]);
		}

		/// <summary>
		/// Job: der Dienst der Einstellungen (KIT.SettingsManager.Default, aus Plugins/KIT_Required) prüft im Takt seines Zeitgebers
		/// (Thread des Pools) auf Änderungen anderer Arbeitsplätze; die Datenbank des Mandanten ist gerade nicht erreichbar (es gibt sie
		/// nicht). Die Prüfung gibt den Fehler nicht aus dem Rückruf hinaus (dort beendete er den ganzen Prozess), der Zeitgeber steht
		/// wieder für die nächste Prüfung. Geladen sind die Einstellungen „Abgleich alle paar Minuten“, eine Stunde.
		/// </summary>
		[Fact]
		public void Pruefung_im_Zeitgeber_ohne_Datenbank_laeuft_spaeter_wieder()
		{
			const BindingFlags Intern = BindingFlags.NonPublic | BindingFlags.Instance;
			Assembly plugin = Assembly.Load(File.ReadAllBytes(Path.Combine(HinterDerLizenz.Testordner, "Plugins", "KIT_Required", "IxvoTia.Wo5.ConfigurationManager.dll")));
			var dienst = (SettingsManager)Activator.CreateInstance(plugin.GetType("IxvoTia.Wo5.ConfigurationManager.SettingsManager", true));
			string fehlt = @"Data Source=(localdb)\MSSQLLocalDB;Initial Catalog=OF_Fehlt_" + Guid.NewGuid().ToString("N") + ";Integrated Security=True";
			dienst.GetType().GetField("ObjectBag", Intern).SetValue(dienst, new FrameworksGlobalObjects { DataBaseManager = new DataBaseManager(DataBaseTypes.SqlServer, fehlt) });
			dienst.GetType().GetField("_Settings", Intern).SetValue(dienst, new Dictionary<GlobalSetting, object>
				{ { GlobalSetting.SettingsRefreshMode, SettingsManager.SettingsRefreshMode.LazyNetworkPublish }, { GlobalSetting.SettingsRefreshRateInSeconds, 3600 } });
			var identitaet = new IxvoTia.OfficeKit.Logon.PrincipalAccess.OfficeKitIdentity("Admin", "KIT", new byte[0], 1, "Admin", "Muster", "", "", "", "", 1, new byte[8]);
			var benutzer = (System.Security.Principal.IPrincipal)Activator.CreateInstance(typeof(IxvoTia.OfficeKit.OfficeKitPrincipal), Intern, null,
				new object[] { identitaet, null, false, "OF_Muster", "Muster GmbH", Guid.Empty, fehlt, DataBaseTypes.SqlServer, fehlt, DataBaseTypes.SqlServer, null, null }, null);
			// Der Zugang zur Anmeldung merkt sich den ersten Principal, den ein Thread ohne eigenen nachfragt, der der Konfigurationen
			// Datenbank und Sitzungen, beide für die ganze Domäne; danach gilt wieder, was vorher galt.
			var zugang = new[] { typeof(IxvoTia.OfficeKit.Logon.PrincipalAccess), typeof(IxvoTia.OfficeKit.Memento.ConfigAccess) }
				.SelectMany(t => t.GetFields(BindingFlags.NonPublic | BindingFlags.Static)).Where(f => !f.IsInitOnly && !f.IsLiteral).ToArray();
			object[] vorher = zugang.Select(f => f.GetValue(null)).ToArray();
			Exception fehler = null;
			var zeitgeber = new Thread(() =>
			{
				Thread.CurrentPrincipal = benutzer;
				try { dienst.GetType().GetMethod("TimerCall", Intern).Invoke(dienst, new object[] { null }); }
				catch (TargetInvocationException e) { fehler = e.InnerException; }
			});
			zeitgeber.Start();
			zeitgeber.Join();
			try
			{
				Assert.Null(fehler);
				Assert.NotNull(dienst.GetType().GetField("SettingsCheckTimer", Intern).GetValue(dienst));
			}
			finally
			{
				dienst.InvokeService("SHUTDOWN");
				for (int i = 0; i < zugang.Length; i++) zugang[i].SetValue(null, vorher[i]);
			}
		}

		/// <summary>
		/// Job: Grundeinstellungen, Seite „Netzwerk“: aus „keine automatische Aktualisierung“ (Never) wird „automatisch“ mit einem Abstand
		/// von einer Stunde; SetSettings speichert beides in der Datenbank des Mandanten. Der Zeitgeber der Prüfung auf Änderungen läuft
		/// danach (ohne den Mend blieb er aus, bis das Programm neu startete).
		/// </summary>
		[Fact]
		public void Aktualisierung_von_Never_auf_periodisch_stellt_den_Zeitgeber()
		{
			const BindingFlags Intern = BindingFlags.NonPublic | BindingFlags.Instance;
			// Die schon geladene Assembly des Dienstes: aus einer zweiten Kopie kämen die gespeicherten Einstellungen beim Lesen nicht
			// als deren Memento zurück (das Lesen löst den Typ über den Namen auf, also in der ersten).
			Assembly plugin = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "IxvoTia.Wo5.ConfigurationManager")
				?? Assembly.Load(File.ReadAllBytes(Path.Combine(HinterDerLizenz.Testordner, "Plugins", "KIT_Required", "IxvoTia.Wo5.ConfigurationManager.dll")));
			var dienst = (SettingsManager)Activator.CreateInstance(plugin.GetType("IxvoTia.Wo5.ConfigurationManager.SettingsManager", true));
			dienst.GetType().GetField("ObjectBag", Intern).SetValue(dienst, new FrameworksGlobalObjects { DataBaseManager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb) });
			var identitaet = new IxvoTia.OfficeKit.Logon.PrincipalAccess.OfficeKitIdentity("Admin", "KIT", new byte[0], 1, "Admin", "Muster", "", "", "", "", 1, erst.FirmenSchluessel);
			var benutzer = (System.Security.Principal.IPrincipal)Activator.CreateInstance(typeof(IxvoTia.OfficeKit.OfficeKitPrincipal), Intern, null,
				new object[] { identitaet, null, false, "OF_Muster", "Muster GmbH", Guid.Empty, erst.MandantDb, DataBaseTypes.SqlServer, erst.BenutzerDb, DataBaseTypes.SqlServer, null, null }, null);
			var zugang = new[] { typeof(IxvoTia.OfficeKit.Logon.PrincipalAccess), typeof(IxvoTia.OfficeKit.Memento.ConfigAccess) }
				.SelectMany(t => t.GetFields(BindingFlags.NonPublic | BindingFlags.Static)).Where(f => !f.IsInitOnly && !f.IsLiteral).ToArray();
			object[] vorher = zugang.Select(f => f.GetValue(null)).ToArray();
			// Den Datenbank-Manager der Konfigurationen lädt im Programm der Lader als Plug-in.
			typeof(IxvoTia.OfficeKit.Memento.ConfigAccess).GetField("dataBaseManager", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb));
			var gesetzt = new List<bool>();
			object zeitgeber = null;
			Exception fehler = null;
			var arbeitsplatz = new Thread(() =>
			{
				Thread.CurrentPrincipal = benutzer;
				try
				{
					gesetzt.Add(dienst.SetSettings(new[] { Wert(GlobalSetting.SettingsRefreshMode, SettingsManager.SettingsRefreshMode.Never) }));
					gesetzt.Add(dienst.SetSettings(new[] { Wert(GlobalSetting.SettingsRefreshMode, SettingsManager.SettingsRefreshMode.LazyNetworkPublish), Wert(GlobalSetting.SettingsRefreshRateInSeconds, 3600) }));
					zeitgeber = dienst.GetType().GetField("SettingsCheckTimer", Intern).GetValue(dienst);
				}
				catch (Exception e) { fehler = e; }
			});
			arbeitsplatz.Start();
			arbeitsplatz.Join();
			try
			{
				Assert.Null(fehler);
				Assert.Equal(new[] { true, true }, gesetzt);
				Assert.NotNull(zeitgeber);
			}
			finally
			{
				dienst.InvokeService("SHUTDOWN");
				for (int i = 0; i < zugang.Length; i++) zugang[i].SetValue(null, vorher[i]);
			}
		}
	}
}
