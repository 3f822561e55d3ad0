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
		private readonly Type fenster = Assembly.LoadFrom(Path.GetFullPath(Path.Combine(Path.GetDirectoryName(new Uri(typeof(FinanzamtSitzung).Assembly.CodeBase).LocalPath),
			"../../../../bin/Program/Plugins/KIT_Finanzamt/IxvoTia.OfficeKit.Plugins.Finanzamt.dll"))).GetType("IxvoTia.OfficeKit.Plugins.Finanzamt.FinanzamtExport", true);

		public string Ordner => erst.Ordner;

		public FinanzamtSitzung()
		{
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

		/// <summary>Öffnet den Export mit der Zusatzlizenz, klickt "Exportieren" und beantwortet die Dialoge.</summary>
		public Dialoge Exportieren(bool volleLizenz, string zip, string ini, Func<string, string, string> beschreibung = null)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(zip));
			Directory.CreateDirectory(Path.GetDirectoryName(ini));
			var client = lizenz.Clients_Unfiltered[0];
			object zusatz = typeof(AddonLicense).Assembly.GetType("IxvoTia.OfficeKit.Remoting.Logon.LicenseImpl.AddonLicenseImp", true).GetConstructors(Intern)
				.Single(c => c.GetParameters().Length == 6).Invoke(new object[] { client, "OF.PL.IDEA", 1, 1, null, !volleLizenz });
			using (var form = (Form)Activator.CreateInstance(fenster))
			{
				fenster.GetMethod("InitializeWithLicense", Intern).Invoke(form, new[] { zusatz });
				using (var dialoge = new Dialoge(form, titel => titel.StartsWith("Export.ini") ? ini : zip, beschreibung))
				{
					form.Shown += (s, e) => ((Button)fenster.GetField("btnExport", Intern).GetValue(form)).PerformClick();
					form.ShowDialog();
					return dialoge;
				}
			}
		}

		public void Dispose() => erst.Dispose();
	}
}
