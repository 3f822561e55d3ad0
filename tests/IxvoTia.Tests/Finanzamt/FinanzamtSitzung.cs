using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.Tests.Framework;
using Xunit;

namespace IxvoTia.Tests.Finanzamt
{
	[CollectionDefinition("Finanzamt", DisableParallelization = true)]
	public sealed class FinanzamtSammlung { }

	/// <summary>
	/// Hinter der Lizenz (vorläufig, bis die gemeinsame Vorrichtung des Programms da ist): Mandantendatenbank aus dem
	/// Erststart, angemeldeter Mandant mit der Testlizenz des Programms, Zusatzlizenz OF.PL.IDEA nur hier erzeugt.
	/// </summary>
	public sealed class FinanzamtSitzung : IDisposable
	{
		private const BindingFlags Intern = BindingFlags.NonPublic | BindingFlags.Instance;
		private readonly Erststart erst = new Erststart();
		private readonly MainLicense lizenz = MainLicense.CreateTestLicense("OF");
		/// <summary>
		/// Das Plug-in im Ordner Plugins/KIT_Finanzamt des Testordners (der Build kopiert die Plug-ins des Programms dorthin),
		/// so wie im Programmordner.
		/// </summary>
		private static readonly string Pluginordner = Path.Combine(Path.GetDirectoryName(new Uri(typeof(FinanzamtSitzung).Assembly.CodeBase).LocalPath), "Plugins", "KIT_Finanzamt");
		/// <summary>Der Menüeintrag, wie der Plugin-Scanner ihn im Plugin-Ordner findet.</summary>
		private readonly PluginHostInfo menueeintrag = ((List<AssemblyInfo>)typeof(AssemblyInfo).Assembly.GetType("IxvoTia.OfficeKit.ComponentManager", true)
			.GetMethod("CheckFolderForPlugins", Intern, null, new[] { typeof(string) }, null).Invoke(
				typeof(AssemblyInfo).Assembly.GetType("IxvoTia.OfficeKit.ComponentManager").GetMethod("GetInstance", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null),
				new object[] { Pluginordner }))
			.SelectMany(a => a.PluginInfo).Single(p => p.InitInfo.PluginCreationId == "KIT.Finanzamt.Export");
		private readonly Type fenster = Assembly.LoadFrom(Path.Combine(Pluginordner, "IxvoTia.OfficeKit.Plugins.Finanzamt.dll"))
			.GetType("IxvoTia.OfficeKit.Plugins.Finanzamt.FinanzamtExport", true);

		public string Ordner => erst.Ordner;

		public FinanzamtSitzung()
		{
			// Die Fehlerbehandlung der Oberfläche, wie der Start des Programms sie einrichtet.
			Db.Typ("IxvoTia.OfficeKit.Startup").GetMethod("InitGlobalErrorHandling", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
			Thread.CurrentPrincipal = (IxvoTia.OfficeKit.OfficeKitPrincipal)typeof(IxvoTia.OfficeKit.OfficeKitPrincipal).GetConstructors(Intern).Single().Invoke(new object[]
				{ null, null, false, "OF_Muster", "Muster", lizenz.Clients_Unfiltered[0].ClientUID, erst.MandantDb, DataBaseTypes.SqlServer, erst.BenutzerDb, DataBaseTypes.SqlServer, lizenz, null });
			var einstellungen = SettingsManager.GetSettings();
			typeof(SettingsManager.SettingsDictionaryContainer).GetField("Dictionary", Intern).SetValue(einstellungen, new Dictionary<SettingsManager.GlobalSetting, object>());
		}

		/// <summary>
		/// Eigene Daten, Kunden, einen Artikel und eine Rechnung mit einer Position über die Datenschicht des Programms;
		/// die eigenen Daten werden als aktive Eigendaten gewählt (oder keine).
		/// </summary>
		public void Erfassen(int kunden, bool eigendatenGewaehlt = true)
		{
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
			{
				int eigen = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "Firma", "NachName", "PLZ", "Ort", "Geloescht" },
					new object[] { 7, "Muster GmbH", "Meier", "12345", "Musterstadt", false }, true, false);
				int kunde = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "VorName", "NachName", "Geloescht" }, new object[] { 1, "Anna", "Kunde \"A\"", false }, true, false);
				for (int i = 1; i < kunden; i++)
					db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "NachName", "Geloescht" }, new object[] { 1, "Kunde " + i, false }, true, false);
				int artikel = db.InsertData("TArtikel", new[] { "Nummer", "Bezeichnung" }, new object[] { "A-1", "Schraube\r\nverzinkt" }, true, false);
				int rechnung = db.InsertData("TVorgang", new[] { "Datum", "PersonID_Eigen", "PersonID_Fremd", "VorgangNummer", "BetragGesamt" },
					new object[] { new DateTime(2026, 3, 4), eigen, kunde, "R-1001", 11.9m }, true, false);
				db.InsertData("TVorgangDetail", new[] { "VorgangID", "ArtikelID", "Anzahl", "Bezeichnung", "Preis", "MWSt" },
					new object[] { rechnung, artikel, 2.5, "Schraube", 4.76m, 19.0 }, true, false);
				SettingsManager.GetSettings().Customize(SettingsManager.GlobalSetting.Reference_EigeneDaten, eigendatenGewaehlt ? eigen : -1);
			}
		}

		/// <summary>
		/// Die Zusatzlizenz OF.PL.IDEA des Mandanten (null: keine, sonst als Voll- oder Testlizenz), dann der Export, wie
		/// das Programm ihn aus seinem Menüeintrag öffnet; die Dialoge beantwortet <see cref="Dialoge"/>.
		/// </summary>
		public Dialoge Exportieren(bool? volleLizenz, string zip, string ini, Func<string, string, string> beschreibung = null)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(zip));
			Directory.CreateDirectory(Path.GetDirectoryName(ini));
			var mandant = lizenz.Clients_Unfiltered[0];
			var zusatz = new List<AddonLicense>();
			if (volleLizenz.HasValue)
				zusatz.Add((AddonLicense)typeof(AddonLicense).Assembly.GetType("IxvoTia.OfficeKit.Remoting.Logon.LicenseImpl.AddonLicenseImp", true).GetConstructors(Intern)
					.Single(c => c.GetParameters().Length == 6).Invoke(new object[] { mandant, "OF.PL.IDEA", 1, 1, DateTime.Today.AddDays(30), !volleLizenz.Value }));
			mandant.GetType().GetField("_Addons", Intern).SetValue(mandant, zusatz.AsReadOnly());

			var form = (Form)Activator.CreateInstance(fenster);
			((IPlugin)form).Initialize(menueeintrag.InitInfo, null);
			using (var dialoge = new Dialoge(form, titel => titel.StartsWith("Export.ini") ? ini : zip, beschreibung))
			{
				((IModalUIPlugin)form).OpenModal();
				return dialoge;
			}
		}

		public void Dispose() => erst.Dispose();
	}
}
