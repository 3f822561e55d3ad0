/*
 * The tests drive the correspondence plugin's forms through reflection and check what those forms
 * write and show. The constructor inserts an own-company person and a customer, then points the
 * global own-data setting at the company. Maske and Aufruf build the host's init info; the tests
 * set the private controls and save through Speichern. The results are read back from
 * TKorrespondenz, from the grids the refresh service fills, or from print files. Druckumgebung
 * puts the print manager behind a Domaenengrenze proxy that copies values like a domain boundary,
 * and restores the old manager on dispose.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.Tests.Framework;
using Xunit;

namespace IxvoTia.Tests.Korrespondenz
{
	/// <summary>
	/// Die Maske eines Schriftverkehrs (006 KorrespondenzDiskret) auf Wo5MaskOnlyInputWindow, wie das Programm sie als Plugin
	/// "KIT.KorrespondenzDiskret.&lt;Aufruf&gt;+&lt;Art&gt;" öffnet: Voreinstellungen, neuer Brief danach, Liste, erneutes Öffnen.
	/// Hinter der Lizenz wie die Finanzamt-Tests (Testlizenz des Programms, Mandant aus dem Erststart).
	/// </summary>
	[Collection(DatenbankTests.Sammlung)]
	public class KorrespondenzTests : IClassFixture<Erststart>
	{
		/// <summary>
		/// Non-public instance members: every private field, constructor and method reached by
		/// reflection in this class is looked up with these flags.
		/// </summary>
		private const BindingFlags Intern = BindingFlags.NonPublic | BindingFlags.Instance;
		private readonly Erststart erst;
		/// <summary>
		/// Person keys inserted by the constructor; xUnit builds a new instance for each test, so
		/// each test inserts and uses its own pair.
		/// </summary>
		private readonly int eigen, kunde;

		public KorrespondenzTests(Erststart erst)
		{
			this.erst = erst;
			IxvoTia.Tests.Services.Angemeldet.Als(erst);
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
			{
				// The key InsertData returns is kept and reused as PersonID in the additional-data
				// table on the next line.
				eigen = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "Firma", "Geloescht" }, new object[] { 4, "Muster GmbH", false }, true, false);
				db.InsertData("TPersonEigenZusaetze", new[] { "PersonID" }, new object[] { eigen });
				kunde = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "VorName", "NachName", "Strasse", "PLZ", "Ort", "Geloescht" },
					new object[] { 1, "Erika", "Meier", "Hauptstraße 1", "12345", "Musterstadt", false }, true, false);
				db.InsertData("TPersonFremdZusaetze", new[] { "PersonID", "Nummer" }, new object[] { kunde, "10001" });
			}
			// Replaces the container's whole private dictionary with one holding only
			// Reference_EigeneDaten, so any other global setting loaded before is gone for these
			// tests; the letter test expects this key in PersonID_Eigen.
			typeof(SettingsManager.SettingsDictionaryContainer).GetField("Dictionary", Intern).SetValue(SettingsManager.GetSettings(),
				new Dictionary<SettingsManager.GlobalSetting, object> { { SettingsManager.GlobalSetting.Reference_EigeneDaten, eigen } });
		}

		/// <summary>
		/// Static, so the plugin assembly is loaded once, when the class is first used, and shared
		/// by all tests.
		/// </summary>
		private static readonly Assembly Plugin = Assembly.LoadFrom(Path.Combine(HinterDerLizenz.Testordner, "Plugins", "KIT_Korrespondenz", "IxvoTia.Wo5.Korrespondenz.dll"));

		/// <summary>
		/// With these flags GetField finds only private fields declared on the runtime type itself,
		/// not on base classes; an unknown name yields null and GetValue then throws.
		/// </summary>
		private static T Feld<T>(object ziel, string name) => (T)ziel.GetType().GetField(name, Intern).GetValue(ziel);

		/// <summary>Öffnet die Maske als Plugin "KIT.KorrespondenzDiskret.&lt;Konfiguration&gt;" (Schlüssel: zu bearbeitender Datensatz).</summary>
		private Form Maske(string konfiguration, int? schluessel, DataBaseManager manager)
		{
			// throwOnError true makes a missing type fail here with a TypeLoadException rather
			// than later.
			Type typ = Plugin.GetType("IxvoTia.Wo5.Korrespondenz.KorrespondenzDiskret", true);
			// Only used to select the two-parameter constructor below.
			Type rueckmeldung = typeof(IxvoTia.OfficeKit.Plugin.Communication.CallbackMessages<TypedTableTypedKey<TKorrespondenz, int>>);
			// With a key the one-parameter constructor opens that record; without one the
			// two-parameter constructor gets a null key and a null callback, which opens a new
			// record.
			var maske = schluessel.HasValue
				? (Form)typ.GetConstructor(new[] { typeof(TypedTableTypedKey<TKorrespondenz, int>) }).Invoke(new object[] { new TypedTableTypedKey<TKorrespondenz, int>(schluessel.Value) })
				: (Form)typ.GetConstructor(new[] { typeof(TypedTableTypedKey<TKorrespondenz, int>), rueckmeldung }).Invoke(new object[] { null, null });
			// PluginInitInfo has a non-public constructor with four parameters: the prefix "KIT",
			// the plugin name, the configuration such as "NeuVonTemplate+Brief", and null.
			var init = (PluginHostInfo.PluginInitInfo)typeof(PluginHostInfo.PluginInitInfo).GetConstructors(Intern).Single(c => c.GetParameters().Length == 4)
				.Invoke(new object[] { "KIT", "KorrespondenzDiskret", konfiguration, null });
			((IxvoTia.OfficeKit.GUIBase.BaseForms.KitPluginForm)maske).Initialize(init, new FrameworksGlobalObjects { DataBaseManager = manager });
			maske.Show();
			// Lets the load handlers and queued messages run before the caller reads or sets any
			// field.
			Application.DoEvents();
			return maske;
		}

		private static void Speichern(Form maske)
		{
			// OK before Close selects the saving path; Brief_ohne_Kunden uses Cancel instead and
			// then finds no new letter row.
			maske.DialogResult = DialogResult.OK;
			maske.Close();
			maske.Dispose();
		}

		[Fact]
		public void Brief_nach_Voreinstellungen_schreiben_speichern_finden_und_wieder_oeffnen()
		{
			// One manager serves both forms, so the new letter opens with the defaults saved just
			// before.
			using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
			{
				// Voreinstellungen des Briefs: die Anrede für neue Briefe.
				Form maske = Maske("Grundeinstellung+Brief", null, manager);
				Feld<Control>(maske, "Anrede").Text = "Sehr geehrte Damen und Herren,";
				Application.DoEvents();
				Speichern(maske);

				// Ein neuer Brief beginnt mit ihnen; Empfänger, Betreff und Text (Editor von 021) kommen dazu.
				maske = Maske("NeuVonTemplate+Brief", null, manager);
				// The new letter takes its salutation from the defaults saved above.
				Assert.Equal("Sehr geehrte Damen und Herren,", Feld<Control>(maske, "Anrede").Text);
				var kundeFeld = Feld<Control>(maske, "Kunde");
				// PersonID is set by reflection because the Kunde control's type is only known at
				// run time.
				kundeFeld.GetType().GetProperty("PersonID").SetValue(kundeFeld, kunde);
				Feld<Control>(maske, "Betreff").Text = "Ihr Angebot";
				var editor = Feld<Control>(maske, "Editor");
				((Control)editor.GetType().GetField("RtfBox").GetValue(editor)).Text = "vielen Dank fuer Ihr Angebot.";
				// Lets bound values reach their data before the form is saved.
				Application.DoEvents();
				Speichern(maske);
			}

			// Types 1 and 2 are read and the subject 'Unser Jubiläum' is excluded; ordered by
			// type, index 0 must be the letter and index 1 the saved defaults, each with the
			// salutation.
			DataTable briefe = Db.Tabelle(erst.MandantDb, "SELECT [KorrespondenzTyp_FixedChoiceID],[PersonID_Fremd],[PersonID_Eigen],[Anrede],[Betreff],[Text] FROM [TKorrespondenz] WHERE [KorrespondenzTyp_FixedChoiceID] IN (1, 2) AND ([Betreff] IS NULL OR [Betreff] <> 'Unser Jubiläum') ORDER BY [KorrespondenzTyp_FixedChoiceID]");
			Assert.Equal(2, briefe.Rows.Count);
			Assert.Equal("Sehr geehrte Damen und Herren,", briefe.Rows[1]["Anrede"]);
			DataRow brief = briefe.Rows[0];
			Assert.Equal("Sehr geehrte Damen und Herren,", brief["Anrede"]);
			Assert.Equal(kunde, Convert.ToInt32(brief["PersonID_Fremd"]));
			Assert.Equal(eigen, Convert.ToInt32(brief["PersonID_Eigen"]));
			Assert.Equal("Ihr Angebot", brief["Betreff"]);
			// Contains rather than Equal, so the stored Text may hold more than the entered
			// sentence.
			Assert.Contains("vielen Dank fuer Ihr Angebot.", (string)brief["Text"]);

			using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
			{
				// In der Liste des Schriftverkehrs (Beschreibung der Verwaltung, Filter ihrer Seite Brief) steht er mit seinem Empfänger ...
				var liste = KitService.GetService<IxvoTia.OfficeKit.Data.IRefreshService>((DbManager)manager, IxvoTia.OfficeKit.Helpers.OfficeKitHelpers.GetDataSetURI(
					IxvoTia.OfficeKit.Helpers.OfficeKitHelpers.DataSetTarget.grid, "Plugins/KIT_Korrespondenz/KIT.KorrespondenzVerwaltung_Korrespondenz.Allgemein"),
					new IxvoTia.OfficeKit.Data.Conditions.WrappedSqlConditionObject(new IxvoTia.OfficeKit.Data.Conditions.Compare.EQUAL<bool>(
						new IxvoTia.OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<bool>("TKorrespondenz", "Geloescht"), new IxvoTia.OfficeKit.Data.Conditions.Objects.LITERAL<bool>(false))), null)
					.GetDataSet(null, null, null, null).Tables["TKorrespondenz"];
				// The filtered view must yield exactly one row; Single fails on none or on
				// duplicates. Nachname comes with the row as the recipient's surname.
				DataRowView zeile = new DataView(liste, "[KorrespondenzTyp_FixedChoiceID] = 1 AND [Betreff] = 'Ihr Angebot'", null, DataViewRowState.CurrentRows).Cast<DataRowView>().Single();
				Assert.Equal("Ihr Angebot", zeile["Betreff"]);
				Assert.Equal("Meier", zeile["Nachname"]);
				// This key reopens the same letter for editing below.
				int schluessel = Convert.ToInt32(zeile["KorrespondenzID"]);

				// ... und öffnet sich wieder mit seinem Text.
				Form maske = Maske("Bearbeiten+Brief", schluessel, manager);
				Assert.Equal("Ihr Angebot", Feld<Control>(maske, "Betreff").Text);
				var editor = Feld<Control>(maske, "Editor");
				// Trim drops surrounding whitespace from the reloaded editor text before
				// comparing.
				Assert.Equal("vielen Dank fuer Ihr Angebot.", ((Control)editor.GetType().GetField("RtfBox").GetValue(editor)).Text.Trim());
				maske.Close();
			}
		}

		/// <summary>
		/// Ein gespeichertes Fax öffnet sich zum Senden (KIT.KorrespondenzDiskret.SendAsFax+Fax) mit seinem Inhalt, nicht als
		/// neues Fax nach den Voreinstellungen.
		/// </summary>
		[Fact]
		public void Fax_oeffnet_sich_zum_Senden_mit_seinem_Inhalt()
		{
			using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
			{
				Form maske = Maske("NeuVonTemplate+Fax", null, manager);
				var kundeFeld = Feld<Control>(maske, "Kunde");
				kundeFeld.GetType().GetProperty("PersonID").SetValue(kundeFeld, kunde);
				Feld<Control>(maske, "Betreff").Text = "Ihre Bestellung";
				Application.DoEvents();
				Speichern(maske);

				// Type 3 holds faxes; Single requires exactly one saved fax with this subject.
				int schluessel = Convert.ToInt32(Db.Tabelle(erst.MandantDb,
					"SELECT [KorrespondenzID] FROM [TKorrespondenz] WHERE [KorrespondenzTyp_FixedChoiceID] = 3 AND [Betreff] = 'Ihre Bestellung'").Rows.Cast<DataRow>().Single()[0]);
				// Opening with the key and SendAsFax must show the stored subject, not template
				// defaults.
				maske = Maske("SendAsFax+Fax", schluessel, manager);
				Assert.Equal("Ihre Bestellung", Feld<Control>(maske, "Betreff").Text);
				maske.Close();
			}
		}

		/// <summary>
		/// Ein Standardbrief (Plugin KIT.KorrespondenzVorlage.NeuVonTemplate+Standardbrief) mit Betreff und Text wird gespeichert
		/// und steht in der Liste der Standardbriefe der Verwaltung.
		/// </summary>
		[Fact]
		public void Standardbrief_anlegen_und_in_der_Liste_finden()
		{
			using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
			{
				// The template form is built with its parameterless constructor, unlike the forms
				// opened through Maske.
				var maske = (Form)Activator.CreateInstance(Plugin.GetType("IxvoTia.Wo5.Korrespondenz.KorrespondenzVorlage", true));
				((IxvoTia.OfficeKit.GUIBase.BaseForms.KitPluginForm)maske).Initialize(Aufruf("KorrespondenzVorlage", "NeuVonTemplate+Standardbrief"), new FrameworksGlobalObjects { DataBaseManager = manager });
				maske.Show();
				Application.DoEvents();
				Feld<Control>(maske, "Betreff").Text = "Zahlungserinnerung";
				var editor = Feld<Control>(maske, "Editor");
				((Control)editor.GetType().GetField("RtfBox").GetValue(editor)).Text = "leider ist Ihre Zahlung noch offen.";
				Application.DoEvents();
				Speichern(maske);

				var liste = KitService.GetService<IxvoTia.OfficeKit.Data.IRefreshService>((DbManager)manager, IxvoTia.OfficeKit.Helpers.OfficeKitHelpers.GetDataSetURI(
					IxvoTia.OfficeKit.Helpers.OfficeKitHelpers.DataSetTarget.grid, "Plugins/KIT_Korrespondenz/KIT.KorrespondenzVerwaltung_Korrespondezvorlagen.Allgemein"),
					new IxvoTia.OfficeKit.Data.Conditions.WrappedSqlConditionObject(new IxvoTia.OfficeKit.Data.Conditions.Compare.EQUAL<bool>(
						new IxvoTia.OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<bool>("TKorrespondenzTextVorlagen", "Geloescht"), new IxvoTia.OfficeKit.Data.Conditions.Objects.LITERAL<bool>(false))), null)
					.GetDataSet(null, null, null, null).Tables["TKorrespondenzTextVorlagen"];
				// Single expects exactly one template of type 1 in the list, the one saved above.
				DataRow brief = liste.Select("[KorrespondenzTextVorlagenTyp_FixedChoiceID] = 1").Single();
				Assert.Equal("Zahlungserinnerung", brief["Betreff"]);
				Assert.Contains("leider ist Ihre Zahlung noch offen.", (string)brief["Text"]);
			}
		}

		/// <summary>
		/// Ein Serienbrief an zwei ausgewählte Kunden (Plugin KIT.SerienKorrespondenz.Allgemein). Die Liste zeigt die
		/// Fremdadressen mit Anschrift; ohne Häkchen meldet das Fenster es und druckt nicht.
		/// </summary>
		[Fact]
		public void Serienbrief_an_zwei_Kunden()
		{
			int zweiter;
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
			{
				// A second customer, so the list must show both this one and the constructor's
				// customer.
				zweiter = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "Anrede", "VorName", "NachName", "Strasse", "PLZ", "Ort", "Geloescht" },
					new object[] { 1, "Herr", "Hans", "Schulz", "Nebenweg 2", "54321", "Beispielheim", false }, true, false);
				db.InsertData("TPersonFremdZusaetze", new[] { "PersonID", "Nummer" }, new object[] { zweiter, "10002" });
			}
			var meldungen = new List<string>();
			using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
			using (Druckumgebung(manager, meldungen))
			using (var serie = (Form)Activator.CreateInstance(Plugin.GetType("IxvoTia.Wo5.Korrespondenz.SerienKorrespondenz", true)))
			{
				((IxvoTia.OfficeKit.GUIBase.BaseForms.KitPluginForm)serie).Initialize(Aufruf("SerienKorrespondenz", "Allgemein"), new FrameworksGlobalObjects { DataBaseManager = manager });
				serie.Show();
				// Waits until the second customer's row is loaded; the first customer is then
				// checked in the same table.
				DataTable personen = Geladen(Feld<DataGridView>(serie, "DGVMainPersonen"), "[PersonID] = " + zweiter);
				Assert.Equal("Schulz", personen.Select("[PersonID] = " + zweiter).Single()["Nachname"]);
				Assert.Equal("Musterstadt", personen.Select("[PersonID] = " + kunde).Single()["Ort"]);
				var drucken = serie.GetType().GetMethod("CmdPrint_Execute", Intern);

				// Invoked directly with a null sender while no row is checked, so the form must
				// report it exactly once and not print.
				drucken.Invoke(serie, new object[] { null, EventArgs.Empty });
				Assert.Equal("Sie können nur Datensätze drucken für die ein Häckchen gesetzt wurde!", Assert.Single(meldungen));

				// Mit Häkchen an beiden: KorrespondenzMenueTests (aus dem Hauptmenü).
				serie.Close();
			}
		}

		/// <summary>
		/// Job: die Tagesliste (Plugin KIT.TagesKorrespondenz.Allgemein) zeigt die Adressen des heute gedruckten Schriftverkehrs
		/// (TTagesDruckliste, wie der Druck eines Briefs sie einträgt) zum Etikettendruck; ein Eintrag von vorgestern wird beim
		/// Öffnen entfernt. Ohne Häkchen meldet der Druck es; mit Häkchen druckt der Druck-Manager die Etiketten mit der Anschrift.
		/// </summary>
		[Fact]
		public void Tagesliste_zeigt_die_Adressen_des_Tages()
		{
			int heute, alt;
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
			{
				string[] spalten = { "TagesDrucklisteTyp_FixedChoiceID", "PersonID_Eigen", "PersonID_Fremd", "Datum" };
				// One entry dated today and one dated two days ago; only the first may appear in
				// the list.
				heute = db.InsertData("TTagesDruckliste", spalten, new object[] { 1, eigen, kunde, DateTime.Today }, true, false);
				alt = db.InsertData("TTagesDruckliste", spalten, new object[] { 1, eigen, kunde, DateTime.Today.AddDays(-2) }, true, false);
			}
			var meldungen = new List<string>();
			DateTime beginn;
			using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
			using (Druckumgebung(manager, meldungen))
			{
				// Schließen gibt das Fenster frei (wie im Programm).
				var liste = (Form)Activator.CreateInstance(Plugin.GetType("IxvoTia.Wo5.Korrespondenz.TagesKorrespondenz", true));
				((IxvoTia.OfficeKit.GUIBase.BaseForms.KitPluginForm)liste).Initialize(Aufruf("TagesKorrespondenz", "Allgemein"), new FrameworksGlobalObjects { DataBaseManager = manager });
				liste.Show();
				// Waits for today's entry; the older one must already be missing when the table
				// arrives.
				DataTable adressen = Geladen(Feld<DataGridView>(liste, "DGVMainPersonen"), "[TagesDrucklisteID] = " + heute);
				DataRow zeile = adressen.Select("[TagesDrucklisteID] = " + heute).Single();
				Assert.Equal("Meier", zeile["Nachname"]);
				Assert.Equal("Hauptstraße 1", zeile["Strasse"]);
				Assert.Empty(adressen.Select("[TagesDrucklisteID] = " + alt));
				var drucken = liste.GetType().GetMethod("CmdPrint_Execute", Intern);

				// Die leere Druckanzahl (Int32) meldet beim Anzeigen keinen Fehler des Grids.
				drucken.Invoke(liste, new object[] { null, EventArgs.Empty });
				Assert.Equal("Sie können nur Datensätze drucken für die ein Häckchen gesetzt wurde!", Assert.Single(meldungen));

				// Ticks the check column of the data row so the next print call has one row to
				// print.
				zeile["_vw_f_X"] = true;
				// One second earlier so the file write times of the print output are not missed
				// through timestamp rounding.
				beginn = DateTime.Now.AddSeconds(-1);
				drucken.Invoke(liste, new object[] { null, EventArgs.Empty });
				liste.Close();
				// The second print adds no message, so the checked row was printed instead of
				// reported.
				Assert.Single(meldungen);
			}
			// Die Etiketten gehen mit der Anschrift an den Stand-in der Engine.
			Assert.Contains(Druckausgaben(beginn), a => a.Contains("TTagesDruckliste.Nachname = Meier\n") && a.Contains("TTagesDruckliste.Strasse = Hauptstraße 1\n")
				&& a.Contains("TTagesDruckliste.PLZ = 12345\n") && a.Contains("TTagesDruckliste.Ort = Musterstadt\n"));
		}

		/// <summary>Wartet, bis die Liste geladen ist und eine Zeile den Filter erfüllt (höchstens 30 Sekunden); gibt ihre Tabelle.</summary>
		private static DataTable Geladen(DataGridView liste, string filter)
		{
			DataTable tabelle = null;
			// Polls every 20 ms for at most 30 seconds and stops once a row matches the filter.
			for (var ende = DateTime.Now.AddSeconds(30); DateTime.Now < ende && (tabelle == null || tabelle.Select(filter).Length == 0); System.Threading.Thread.Sleep(20))
			{
				Application.DoEvents();
				// Only a BindingSource over a DataView yields a table; any other data source gives
				// null, and after a timeout the caller gets null or a table without the row.
				tabelle = ((liste.DataSource as BindingSource)?.List as DataView)?.Table;
			}
			// The caller's Select or Single then fails on a table that never loaded the row.
			return tabelle;
		}

		/// <summary>
		/// Same non-public four-parameter constructor as in Maske, for plugins opened without a
		/// record key.
		/// </summary>
		private static PluginHostInfo.PluginInitInfo Aufruf(string plugin, string konfiguration) => (PluginHostInfo.PluginInitInfo)typeof(PluginHostInfo.PluginInitInfo)
			.GetConstructors(Intern).Single(c => c.GetParameters().Length == 4).Invoke(new object[] { "KIT", plugin, konfiguration, null });

		/// <summary>
		/// Was das laufende Programm dem Druck gibt (DruckTests.Druckumgebung: Einstellungen, Druck-Manager, Datenbank-Manager des
		/// Laders; Meldungen gelesen und bestätigt, Druckdialog und erstes Etikett „OK“) und den Auslieferungsstand des Druck-Managers
		/// (DruckTests.Ausliefern).
		/// </summary>
		private IDisposable Druckumgebung(DataBaseManager manager, List<string> meldungen)
		{
			// The dialog callback does nothing.
			IDisposable druck = PrintManager.DruckTests.Druckumgebung(erst, manager, meldungen, dialog => { });
			PrintManager.DruckTests.Ausliefern();
			// Im Programm liegt der Druck-Manager in seiner eigenen Domäne: Aufträge und Daten kommen dort als Kopie an.
			var geladen = (Dictionary<string, IxvoTia.OfficeKit.Plugin.PrintManager>)typeof(IxvoTia.OfficeKit.Plugin.PrintManager)
				.GetField("LoadedManagers", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			// Keeps the previous standard manager, if any, so disposing can restore it.
			geladen.TryGetValue(IxvoTia.OfficeKit.Plugin.PrintManager.StandardManagerCreationID, out var frueher);
			// The registry now hands out a proxy over a new print manager, so jobs and data reach
			// it as copies.
			geladen[IxvoTia.OfficeKit.Plugin.PrintManager.StandardManagerCreationID] =
				(IxvoTia.OfficeKit.Plugin.PrintManager)new Domaenengrenze(new IxvoTia.Wo5.PrintManager.LL12PrintManager()).GetTransparentProxy();
			// Restores the registry first, then disposes the print environment; without an earlier
			// manager the entry is removed.
			return new Aufraeumen(() =>
			{
				if (frueher == null)
					geladen.Remove(IxvoTia.OfficeKit.Plugin.PrintManager.StandardManagerCreationID);
				else
					geladen[IxvoTia.OfficeKit.Plugin.PrintManager.StandardManagerCreationID] = frueher;
				druck.Dispose();
			});
		}

		/// <summary>Was der Stand-in der Engine seit beginn als Druckauftrag ausgab (Text der Dateien, neueste zuerst).</summary>
		private static List<string> Druckausgaben(DateTime beginn) => Directory.GetFiles(Path.GetTempPath(), "*.druck.txt")
			.Where(f => File.GetLastWriteTime(f) >= beginn).OrderByDescending(File.GetLastWriteTime).Select(File.ReadAllText).ToList();

		/// <summary>
		/// Ein Objekt jenseits einer Domänengrenze: Aufrufe gehen an das Ziel, Werte als Kopie hin und zurück (wie
		/// Remoting sie serialisiert), gelieferte Dienste (MarshalByRefObject) wieder hinter einer solchen Grenze.
		/// </summary>
		private sealed class Domaenengrenze : System.Runtime.Remoting.Proxies.RealProxy
		{
			private readonly MarshalByRefObject ziel;
			/// <summary>
			/// The proxy takes the target's own class, so its transparent proxy can be cast to
			/// PrintManager.
			/// </summary>
			public Domaenengrenze(MarshalByRefObject ziel) : base(ziel.GetType()) { this.ziel = ziel; }

			public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage nachricht)
			{
				var aufruf = (System.Runtime.Remoting.Messaging.IMethodCallMessage)nachricht;
				// Arguments are copied before the call, so the target never shares the caller's
				// objects.
				object[] werte = aufruf.Args.Select(Kopie).ToArray();
				try
				{
					object ergebnis = aufruf.MethodBase.Invoke(ziel, werte);
					// A returned MarshalByRefObject is wrapped in a new boundary; every other
					// result is copied.
					ergebnis = ergebnis is MarshalByRefObject dienst ? new Domaenengrenze(dienst).GetTransparentProxy() : Kopie(ergebnis);
					// The argument array, possibly changed by the call through ref or out
					// parameters, is copied back as the out arguments.
					return new System.Runtime.Remoting.Messaging.ReturnMessage(ergebnis, werte.Select(Kopie).ToArray(), werte.Length, aufruf.LogicalCallContext, aufruf);
				}
				catch (TargetInvocationException e)
				{
					// Unwraps the target's exception so the caller sees it and not a
					// TargetInvocationException.
					return new System.Runtime.Remoting.Messaging.ReturnMessage(e.InnerException, aufruf);
				}
			}

			private static object Kopie(object wert)
			{
				// Null, remote objects, strings, primitives, enums and IntPtr pass unchanged;
				// everything else goes through serialization.
				if (wert == null || wert is MarshalByRefObject || wert is string || wert.GetType().IsPrimitive || wert.GetType().IsEnum || wert is IntPtr)
					return wert;
				var formatierer = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				using (var puffer = new MemoryStream())
				{
					// A value that is not serializable throws here.
					formatierer.Serialize(puffer, wert);
					// Rewinds the buffer so deserialization reads from the start.
					puffer.Position = 0;
					return formatierer.Deserialize(puffer);
				}
			}
		}

		private sealed class Aufraeumen : IDisposable
		{
			private readonly Action aktion;
			public Aufraeumen(Action aktion) { this.aktion = aktion; }
			/// <summary>
			/// Each Dispose call runs the action.
			/// </summary>
			public void Dispose() => aktion();
		}

		[Fact]
		public void Brief_ohne_Kunden_wird_nicht_gedruckt_sondern_gemeldet()
		{
			string meldung = null;
			// Counts letters of type 1 before and after, to prove the print attempt saved nothing.
			const string Briefe = "SELECT [KorrespondenzID] FROM [TKorrespondenz] WHERE [KorrespondenzTyp_FixedChoiceID] = 1";
			int vorher = Db.Tabelle(erst.MandantDb, Briefe).Rows.Count;
			using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
			using (var uhr = new System.Windows.Forms.Timer { Interval = 200 })
			{
				Form maske = Maske("NeuVonTemplate+Brief", null, manager);
				// Die Meldung der Maske wird gelesen und mit OK geschlossen.
				uhr.Tick += (s, e) =>
				{
					// The box is found by type name among the open forms; until it appears the
					// tick does nothing.
					var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
					if (box == null)
						return;
					meldung = (string)box.GetType().GetField("msgbox_text", Intern).GetValue(box);
					// Setting DialogResult ends the box's modal loop, which returns control to the
					// print method.
					box.DialogResult = DialogResult.OK;
				};
				// The Windows Forms timer ticks on the UI thread, also inside the message box's
				// modal loop, so its handler can read and close the box.
				uhr.Start();
				// Blocks until the box is closed, so meldung is set once this returns.
				maske.GetType().GetMethod("CmdPrint_Execute", Intern).Invoke(maske, new object[] { null, EventArgs.Empty });
				// Cancel makes closing discard the new letter instead of saving it.
				maske.DialogResult = DialogResult.Cancel;
				maske.Close();
			}
			Assert.EndsWith("gedruckt werden kann muß ein Kunde ausgewählt werden.", meldung);
			Assert.Equal(vorher, Db.Tabelle(erst.MandantDb, Briefe).Rows.Count);
		}
	}
}
