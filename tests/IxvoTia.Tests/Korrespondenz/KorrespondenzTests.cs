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
				db.InsertData("TPersonFremdZusaetze", new[] { "PersonID", "Nummer" }, new object[] { kunde, "10001" });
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

		/// <summary>
		/// Job: eine E-Mail an einen Kunden senden ("Senden" der Maske KIT.KorrespondenzDiskret.NeuVonTemplate+EMail). Erst mit
		/// ungültiger Adresse: die Maske meldet es und sendet nicht; dann mit gültiger: sie gibt den Auftrag (Ziel E-Mail) an den
		/// Standard-Druck-Manager (008), der den Text erst über das Briefpapier erzeugt, bevor er über EmailFacade sendet; das
		/// Briefpapier (mitgelieferte Layouts) fehlt hier.
		/// </summary>
		[Fact]
		public void EMail_an_Kunden_senden()
		{
			var meldungen = new List<string>();
			Exception fehler = null;
			IxvoTia.OfficeKit.RemoteLoader.RequestPluginHandler druckManager = (id, p) => id == IxvoTia.OfficeKit.Plugin.PrintManager.StandardManagerCreationID
				? System.Runtime.Remoting.RemotingServices.Marshal(new IxvoTia.Wo5.PrintManager.LL12PrintManager()) : null;
			IxvoTia.OfficeKit.Plugin.PrintManager.CallToLocalComponentManager += druckManager;
			// Der Druck liest die eigenen Daten über den Datenbank-Manager, den der Lader des Programms erzeugt (KIT.DataBaseManager.Default).
			object lader = Loader.GetLocalLoader();
			EventInfo anfrage = lader.GetType().GetEvent("PluginCreationRequested", Intern);
			RequestPluginHandler datenbank = (id, p) => id == "KIT.DataBaseManager.Default"
				? System.Runtime.Remoting.RemotingServices.Marshal(new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb)) : null;
			anfrage.GetAddMethod(true).Invoke(lader, new object[] { datenbank });
			try
			{
				FieldInfo konfiguration = typeof(IxvoTia.OfficeKit.Memento.ConfigAccess).GetField("dataBaseManager", BindingFlags.NonPublic | BindingFlags.Static);
				using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
				using (var uhr = new System.Windows.Forms.Timer { Interval = 200 })
				{
					// Die Einstellungen des Druck-Managers liest ConfigAccess über den DataBaseManager (wie im laufenden Programm).
					konfiguration.SetValue(null, manager);
					// Meldungen werden gelesen und bestätigt, den Druckdialog des Druck-Managers bestätigt der Benutzer mit OK.
					uhr.Tick += (s, e) =>
					{
						foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
							if (f.GetType().Name == "MessageBoxForm" && f.DialogResult == DialogResult.None)
							{
								meldungen.Add((string)f.GetType().GetField("msgbox_text", Intern).GetValue(f));
								f.DialogResult = DialogResult.OK;
							}
							else if (f.GetType().Name == "PrintSetupDialog")
								f.DialogResult = DialogResult.OK;
					};
					uhr.Start();
					Form maske = Maske("NeuVonTemplate+EMail", null, manager);
					var kundeFeld = Feld<Control>(maske, "Kunde");
					kundeFeld.GetType().GetProperty("PersonID").SetValue(kundeFeld, kunde);
					Feld<Control>(maske, "Betreff").Text = "Ihre Anfrage";
					var senden = maske.GetType().GetMethod("CmdSend_Execute", Intern);

					kundeFeld.GetType().GetProperty("EMail").SetValue(kundeFeld, "erika.meier");
					senden.Invoke(maske, new object[] { null, EventArgs.Empty });
					Assert.EndsWith("gesendet werden kann muß ein Kunde ausgewählt werden und eine gültige eMail-Adresse angegeben werden.", Assert.Single(meldungen));

					kundeFeld.GetType().GetProperty("EMail").SetValue(kundeFeld, "erika.meier@example.org");
					try { senden.Invoke(maske, new object[] { null, EventArgs.Empty }); }
					catch (TargetInvocationException e) { fehler = e.GetBaseException(); }
					maske.DialogResult = DialogResult.Cancel;
					maske.Close();
				}
			}
			finally
			{
				typeof(IxvoTia.OfficeKit.Memento.ConfigAccess).GetField("dataBaseManager", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
				IxvoTia.OfficeKit.Plugin.PrintManager.CallToLocalComponentManager -= druckManager;
				anfrage.GetRemoveMethod(true).Invoke(lader, new object[] { datenbank });
			}
			Assert.Equal("Zuerst Briefpapier erstellen, dann drucken!", fehler?.Message);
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
