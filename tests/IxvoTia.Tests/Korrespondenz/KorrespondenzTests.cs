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
		private const BindingFlags Intern = BindingFlags.NonPublic | BindingFlags.Instance;
		private readonly Erststart erst;
		private readonly int eigen, kunde;

		public KorrespondenzTests(Erststart erst)
		{
			this.erst = erst;
			IxvoTia.Tests.Services.Angemeldet.Als(erst);
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
			{
				eigen = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "Firma", "Geloescht" }, new object[] { 4, "Muster GmbH", false }, true, false);
				kunde = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "VorName", "NachName", "Strasse", "PLZ", "Ort", "Geloescht" },
					new object[] { 1, "Erika", "Meier", "Hauptstraße 1", "12345", "Musterstadt", false }, true, false);
			}
			typeof(SettingsManager.SettingsDictionaryContainer).GetField("Dictionary", Intern).SetValue(SettingsManager.GetSettings(),
				new Dictionary<SettingsManager.GlobalSetting, object> { { SettingsManager.GlobalSetting.Reference_EigeneDaten, eigen } });
		}

		private static readonly Assembly Plugin = Assembly.LoadFrom(Path.Combine(HinterDerLizenz.Testordner, "Plugins", "KIT_Korrespondenz", "IxvoTia.Wo5.Korrespondenz.dll"));

		private static T Feld<T>(object ziel, string name) => (T)ziel.GetType().GetField(name, Intern).GetValue(ziel);

		/// <summary>Öffnet die Maske als Plugin "KIT.KorrespondenzDiskret.&lt;Konfiguration&gt;" (Schlüssel: zu bearbeitender Datensatz).</summary>
		private Form Maske(string konfiguration, int? schluessel, DataBaseManager manager)
		{
			Type typ = Plugin.GetType("IxvoTia.Wo5.Korrespondenz.KorrespondenzDiskret", true);
			Type rueckmeldung = typeof(IxvoTia.OfficeKit.Plugin.Communication.CallbackMessages<TypedTableTypedKey<TKorrespondenz, int>>);
			var maske = schluessel.HasValue
				? (Form)typ.GetConstructor(new[] { typeof(TypedTableTypedKey<TKorrespondenz, int>) }).Invoke(new object[] { new TypedTableTypedKey<TKorrespondenz, int>(schluessel.Value) })
				: (Form)typ.GetConstructor(new[] { typeof(TypedTableTypedKey<TKorrespondenz, int>), rueckmeldung }).Invoke(new object[] { null, null });
			var init = (PluginHostInfo.PluginInitInfo)typeof(PluginHostInfo.PluginInitInfo).GetConstructors(Intern).Single(c => c.GetParameters().Length == 4)
				.Invoke(new object[] { "KIT", "KorrespondenzDiskret", konfiguration, null });
			((IxvoTia.OfficeKit.GUIBase.BaseForms.KitPluginForm)maske).Initialize(init, new FrameworksGlobalObjects { DataBaseManager = manager });
			maske.Show();
			Application.DoEvents();
			return maske;
		}

		private static void Speichern(Form maske)
		{
			maske.DialogResult = DialogResult.OK;
			maske.Close();
			maske.Dispose();
		}

		[Fact]
		public void Brief_nach_Voreinstellungen_schreiben_speichern_finden_und_wieder_oeffnen()
		{
			using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
			{
				// Voreinstellungen des Briefs: die Anrede für neue Briefe.
				Form maske = Maske("Grundeinstellung+Brief", null, manager);
				Feld<Control>(maske, "Anrede").Text = "Sehr geehrte Damen und Herren,";
				Application.DoEvents();
				Speichern(maske);

				// Ein neuer Brief beginnt mit ihnen; Empfänger, Betreff und Text (Editor von 021) kommen dazu.
				maske = Maske("NeuVonTemplate+Brief", null, manager);
				Assert.Equal("Sehr geehrte Damen und Herren,", Feld<Control>(maske, "Anrede").Text);
				var kundeFeld = Feld<Control>(maske, "Kunde");
				kundeFeld.GetType().GetProperty("PersonID").SetValue(kundeFeld, kunde);
				Feld<Control>(maske, "Betreff").Text = "Ihr Angebot";
				var editor = Feld<Control>(maske, "Editor");
				((Control)editor.GetType().GetField("RtfBox").GetValue(editor)).Text = "vielen Dank fuer Ihr Angebot.";
				Application.DoEvents();
				Speichern(maske);
			}

			DataTable briefe = Db.Tabelle(erst.MandantDb, "SELECT [KorrespondenzTyp_FixedChoiceID],[PersonID_Fremd],[PersonID_Eigen],[Anrede],[Betreff],[Text] FROM [TKorrespondenz] WHERE [KorrespondenzTyp_FixedChoiceID] IN (1, 2) ORDER BY [KorrespondenzTyp_FixedChoiceID]");
			Assert.Equal(2, briefe.Rows.Count);
			Assert.Equal("Sehr geehrte Damen und Herren,", briefe.Rows[1]["Anrede"]);
			DataRow brief = briefe.Rows[0];
			Assert.Equal("Sehr geehrte Damen und Herren,", brief["Anrede"]);
			Assert.Equal(kunde, Convert.ToInt32(brief["PersonID_Fremd"]));
			Assert.Equal(eigen, Convert.ToInt32(brief["PersonID_Eigen"]));
			Assert.Equal("Ihr Angebot", brief["Betreff"]);
			Assert.Contains("vielen Dank fuer Ihr Angebot.", (string)brief["Text"]);

			using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
			{
				// In der Liste des Schriftverkehrs (Beschreibung der Verwaltung, Filter ihrer Seite Brief) steht er mit seinem Empfänger ...
				var liste = KitService.GetService<IxvoTia.OfficeKit.Data.IRefreshService>((DbManager)manager, IxvoTia.OfficeKit.Helpers.OfficeKitHelpers.GetDataSetURI(
					IxvoTia.OfficeKit.Helpers.OfficeKitHelpers.DataSetTarget.grid, "Plugins/KIT_Korrespondenz/KIT.KorrespondenzVerwaltung_Korrespondenz.Allgemein"),
					new IxvoTia.OfficeKit.Data.Conditions.WrappedSqlConditionObject(new IxvoTia.OfficeKit.Data.Conditions.Compare.EQUAL<bool>(
						new IxvoTia.OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<bool>("TKorrespondenz", "Geloescht"), new IxvoTia.OfficeKit.Data.Conditions.Objects.LITERAL<bool>(false))), null)
					.GetDataSet(null, null, null, null).Tables["TKorrespondenz"];
				DataRowView zeile = new DataView(liste, "[KorrespondenzTyp_FixedChoiceID] = 1", null, DataViewRowState.CurrentRows).Cast<DataRowView>().Single();
				Assert.Equal("Ihr Angebot", zeile["Betreff"]);
				Assert.Equal("Meier", zeile["Nachname"]);
				int schluessel = Convert.ToInt32(zeile["KorrespondenzID"]);

				// ... und öffnet sich wieder mit seinem Text.
				Form maske = Maske("Bearbeiten+Brief", schluessel, manager);
				Assert.Equal("Ihr Angebot", Feld<Control>(maske, "Betreff").Text);
				var editor = Feld<Control>(maske, "Editor");
				Assert.Equal("vielen Dank fuer Ihr Angebot.", ((Control)editor.GetType().GetField("RtfBox").GetValue(editor)).Text.Trim());
				maske.Close();
			}
		}

		[Fact]
		public void Brief_ohne_Kunden_wird_nicht_gedruckt_sondern_gemeldet()
		{
			string meldung = null;
			const string Briefe = "SELECT [KorrespondenzID] FROM [TKorrespondenz] WHERE [KorrespondenzTyp_FixedChoiceID] = 1";
			int vorher = Db.Tabelle(erst.MandantDb, Briefe).Rows.Count;
			using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
			using (var uhr = new System.Windows.Forms.Timer { Interval = 200 })
			{
				Form maske = Maske("NeuVonTemplate+Brief", null, manager);
				// Die Meldung der Maske wird gelesen und mit OK geschlossen.
				uhr.Tick += (s, e) =>
				{
					var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
					if (box == null)
						return;
					meldung = (string)box.GetType().GetField("msgbox_text", Intern).GetValue(box);
					box.DialogResult = DialogResult.OK;
				};
				uhr.Start();
				maske.GetType().GetMethod("CmdPrint_Execute", Intern).Invoke(maske, new object[] { null, EventArgs.Empty });
				maske.DialogResult = DialogResult.Cancel;
				maske.Close();
			}
			Assert.EndsWith("gedruckt werden kann muß ein Kunde ausgewählt werden.", meldung);
			Assert.Equal(vorher, Db.Tabelle(erst.MandantDb, Briefe).Rows.Count);
		}
	}
}
