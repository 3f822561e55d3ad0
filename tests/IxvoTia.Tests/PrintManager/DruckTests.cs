using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.Tests.Framework;
using Xunit;

namespace IxvoTia.Tests.PrintManager
{
	/// <summary>
	/// Drucken über den Standard-Druck-Manager (008) mit dem Auslieferungsstand (Briefpapier, Berichte), den der Build als
	/// ConfigPack neben das Plug-in legt und den der Start (KIT.ConfigDeployment.Default) in den Mandanten überträgt; der
	/// Druckauftrag geht an den Stand-in der Berichts-Engine, der ihn als Text ausgibt. Mandant aus dem Erststart.
	/// </summary>
	[Collection(DatenbankTests.Sammlung)]
	public class DruckTests : IClassFixture<Erststart>
	{
		private const BindingFlags Intern = BindingFlags.NonPublic | BindingFlags.Instance;
		private readonly Erststart erst;

		public DruckTests(Erststart erst)
		{
			this.erst = erst;
			IxvoTia.Tests.Services.Angemeldet.Als(erst);
			// Die eigene Firma (Person vom Typ 7 mit ihren Zusätzen), wie der Start sie wählt: ihre Anschrift druckt jeder Bericht.
			int eigen;
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
			{
				eigen = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "Firma", "Strasse", "PLZ", "Ort", "Geloescht" },
					new object[] { 7, "Muster GmbH", "Musterweg 1", "12345", "Musterstadt", false }, true, false);
				db.InsertData("TPersonEigenZusaetze", new[] { "PersonID" }, new object[] { eigen });
			}
			typeof(SettingsManager.SettingsDictionaryContainer).GetField("Dictionary", Intern).SetValue(SettingsManager.GetSettings(),
				new Dictionary<SettingsManager.GlobalSetting, object> { { SettingsManager.GlobalSetting.Reference_EigeneDaten, eigen } });
		}

		private static T Feld<T>(object ziel, string name) => (T)ziel.GetType().GetField(name, Intern).GetValue(ziel);

		/// <summary>
		/// Der Auslieferungsstand wie beim Start: der Dienst KIT.ConfigDeployment.Default (aus Plugins/KIT_Required, aus den Bytes
		/// geladen, siehe README „Tests hinter der Lizenz“) überträgt die ConfigPacks unter dem Programmordner in den Mandanten.
		/// </summary>
		internal static void Ausliefern()
		{
			Assembly plugin = Assembly.Load(File.ReadAllBytes(Path.Combine(HinterDerLizenz.Testordner, "Plugins", "KIT_Required", "IxvoTia.Wo5.ConfigurationManager.dll")));
			var dienst = (IModalServicePlugin)Activator.CreateInstance(plugin.GetType("IxvoTia.Wo5.ConfigurationManager.ConfigDeploymentManager", true));
			using (var rueckmeldung = new CallbackMessages(null, (s, m) => { }))
				Assert.Equal(KitServiceResult.Succeeded, dienst.InvokeService(rueckmeldung));
		}

		/// <summary>
		/// Wie im Programm: Einstellungen und Briefpapier liest ConfigAccess über den DataBaseManager, Sitzungen des Druck-Managers
		/// holen ihn als Plugin KIT.DataBaseManager.Default, der Druck den Standard-Druck-Manager (008). Im Druckdialog „OK“ wie der
		/// Benutzer, ebenso in der Frage nach dem ersten Etikett des Bogens; Meldungen des Programms werden bestätigt und gesammelt.
		/// </summary>
		internal static IDisposable Druckumgebung(Erststart erst, DataBaseManager manager, List<string> meldungen, Action<Form> imDruckdialog)
		{
			// Anwendungsdaten (erledigte ConfigPacks, Vorgaben des Druckdialogs) im Ordner des Mandanten.
			string anwendungsdaten = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(erst.Ordner, "appdata"));
			// ConfigAccess hält Datenbankzugang und Sitzungen statisch, an den Mandanten des ersten Gebrauchs gebunden: für
			// diesen Mandanten neu, danach wieder frei für den nächsten.
			FieldInfo[] zugang = typeof(IxvoTia.OfficeKit.Memento.ConfigAccess).GetFields(BindingFlags.NonPublic | BindingFlags.Static)
				.Where(f => f.FieldType == typeof(DbManager) || f.FieldType.DeclaringType == typeof(DbManager) || f.FieldType == typeof(IDbAccessHelpers)).ToArray();
			foreach (FieldInfo f in zugang)
				f.SetValue(null, f.Name == "dataBaseManager" ? manager : null);
			RequestPluginHandler druckManager = (id, p) => id == IxvoTia.OfficeKit.Plugin.PrintManager.StandardManagerCreationID
				? System.Runtime.Remoting.RemotingServices.Marshal(new IxvoTia.Wo5.PrintManager.LL12PrintManager()) : null;
			IxvoTia.OfficeKit.Plugin.PrintManager.CallToLocalComponentManager += druckManager;
			object lader = Loader.GetLocalLoader();
			EventInfo anfrage = lader.GetType().GetEvent("PluginCreationRequested", Intern);
			RequestPluginHandler datenbank = (id, p) => id == "KIT.DataBaseManager.Default"
				? System.Runtime.Remoting.RemotingServices.Marshal(new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb)) : null;
			anfrage.GetAddMethod(true).Invoke(lader, new object[] { datenbank });
			var uhr = new Timer { Interval = 200 };
			uhr.Tick += (s, e) =>
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.DialogResult == DialogResult.None).ToList())
					if (f.GetType().Name == "MessageBoxForm")
					{
						meldungen.Add((string)f.GetType().GetField("msgbox_text", Intern).GetValue(f));
						f.DialogResult = DialogResult.OK;
					}
					else if (f.GetType().Name == "PrintSetupDialog" && f.Visible && Feld<Button>(f, "BtnOK").CanSelect)
					{
						imDruckdialog(f);
						Feld<Button>(f, "BtnOK").PerformClick();
					}
					else if (f.GetType().Name == "LabelOffsetDialog")
						f.DialogResult = DialogResult.OK;
			};
			uhr.Start();
			return new Aufraeumen(() =>
			{
				uhr.Dispose();
				foreach (FieldInfo f in zugang)
					f.SetValue(null, null);
				Environment.SetEnvironmentVariable("XDG_DATA_HOME", anwendungsdaten);
				IxvoTia.OfficeKit.Plugin.PrintManager.CallToLocalComponentManager -= druckManager;
				anfrage.GetRemoveMethod(true).Invoke(lader, new object[] { datenbank });
			});
		}

		private sealed class Aufraeumen : IDisposable
		{
			private readonly Action aktion;
			public Aufraeumen(Action aktion) { this.aktion = aktion; }
			public void Dispose() => aktion();
		}

		/// <summary>Was der Stand-in der Engine seit beginn als Druckauftrag ausgab und text enthält (null: nichts).</summary>
		internal static string Druckausgabe(DateTime beginn, string text) => Directory.GetFiles(Path.GetTempPath(), "*.druck.txt")
			.Where(f => File.GetLastWriteTime(f) >= beginn).Select(File.ReadAllText).FirstOrDefault(t => t.Contains(text));

		/// <summary>Der Ordnerrücken im Format (OrdnerRueckBreit, OrdnerRueckSchmal) mit text oben im ersten, gedruckt über „Drucken“.</summary>
		private void Ordnerruecken(DataBaseManager manager, string format, string text)
		{
			Type typ = Assembly.LoadFrom(Path.Combine(HinterDerLizenz.Testordner, "Plugins", "KIT_Sonstiges", "IxvoTia.Wo5.Sonstiges.dll")).GetType("IxvoTia.Wo5.Sonstiges.OrdnerRuecken", true);
			string breite = format == "OrdnerRueckBreit" ? "Breit" : "Schmal";
			using (var maske = (Form)Activator.CreateInstance(typ))
			{
				var init = (PluginHostInfo.PluginInitInfo)typeof(PluginHostInfo.PluginInitInfo).GetConstructors(Intern).Single(c => c.GetParameters().Length == 4)
					.Invoke(new object[] { "KIT", format, format, null });
				((IxvoTia.OfficeKit.GUIBase.BaseForms.KitPluginForm)maske).Initialize(init, new FrameworksGlobalObjects { DataBaseManager = manager });
				maske.Show();
				Application.DoEvents();
				Feld<Control>(maske, "L1_" + breite + "_Top").Text = text;
				Feld<Control>(maske, "L1_" + breite + "_Middle").Text = "2026";
				Control drucken = Feld<Control>(maske, "OkButtonPrint");
				drucken.GetType().GetMethod("PerformClick", Type.EmptyTypes).Invoke(drucken, null);
				Application.DoEvents();
				maske.Close();
			}
		}

		/// <summary>
		/// Job: einen Bericht drucken. Der breite Ordnerrücken (023, Menüeintrag OrdnerRueckBreit) mit zwei Zeilen Text geht an den
		/// Standard-Druck-Manager; im Druckdialog steht das Formular „Standard“ des Auslieferungsstands, „OK“ druckt. Der Stand-in
		/// der Engine schreibt den Druckauftrag (Variablen der Seite) als Text; darin stehen die Texte des Ordnerrückens und die
		/// Anschrift der eigenen Firma.
		/// </summary>
		[Fact]
		public void Ordnerruecken_drucken_mit_dem_ausgelieferten_Briefpapier()
		{
			string text = "Rechnungen " + Guid.NewGuid().ToString("N").Substring(0, 8);
			DateTime beginn = DateTime.Now.AddSeconds(-1);
			var meldungen = new List<string>();
			var formulare = new List<string>();
			using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
			using (Druckumgebung(erst, manager, meldungen, dialog => formulare.Add(Feld<ComboBox>(dialog, "CbxFormular").Text)))
			{
				Ausliefern();
				Ordnerruecken(manager, "OrdnerRueckBreit", text);
			}
			Assert.Empty(meldungen);
			Assert.Equal(new[] { "Standard" }, formulare);
			string ausgabe = Druckausgabe(beginn, text);
			Assert.NotNull(ausgabe);
			Assert.Contains("Dokument.Spezialdaten.MITTEL_1 = 2026", ausgabe);
			Assert.Contains("Dokument.Eigendaten.Firma = Muster GmbH", ausgabe);
		}

		/// <summary>
		/// Job: eine Druckeinstellung ändern und beim nächsten Druckauftrag wiederfinden. Im Druckdialog des schmalen Ordnerrückens
		/// zwei Exemplare statt einem: der Adapter druckt zwei (die Ausgabe des Stand-ins ist die des zweiten Exemplars). Der nächste
		/// Druck (neue Maske, neue Drucksitzung) zeigt die gespeicherte Vorgabe des Auftraggebers, zwei Exemplare, und druckt sie.
		/// </summary>
		[Fact]
		public void Geaenderte_Exemplare_gelten_beim_naechsten_Druck()
		{
			var meldungen = new List<string>();
			var kopien = new List<decimal>();
			var ausgaben = new List<string>();
			using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
			using (Druckumgebung(erst, manager, meldungen, dialog =>
			{
				var exemplare = Feld<NumericUpDown>(dialog, "NudKopien");
				kopien.Add(exemplare.Value);
				if (kopien.Count == 1)
					exemplare.Value = 2;
			}))
			{
				Ausliefern();
				foreach (string text in new[] { "Belege " + Guid.NewGuid().ToString("N").Substring(0, 8), "Verträge " + Guid.NewGuid().ToString("N").Substring(0, 8) })
				{
					DateTime beginn = DateTime.Now.AddSeconds(-1);
					Ordnerruecken(manager, "OrdnerRueckSchmal", text);
					ausgaben.Add(Druckausgabe(beginn, text));
				}
			}
			Assert.Empty(meldungen);
			Assert.Equal(new decimal[] { 1, 2 }, kopien);
			Assert.All(ausgaben, a => Assert.Contains("Global.Einstellungen.NumberOfActualCopy = 1", a));
		}

		/// <summary>
		/// Job: einen Bericht in den Einstellungen speichern, umbenennen und löschen, solange der Auftraggeber keine eigenen Berichte
		/// hat. Ohne Paket „User…“ im Mandanten meldet die Drucksitzung „Der Bericht … kann nicht gespeichert werden!“ bzw. „…
		/// umbenannt werden!“ und gibt null zurück; nach dem Löschen des letzten eigenen Berichts (das Paket ohne Berichte liest sich
		/// ohne Liste zurück) meldet Löschen, dass er zum System gehört. Vorher warf sie, weil sie die fehlende Liste las (und unter
		/// Mono die Meldung mit dem Besitzer aus der Domäne des Aufrufers).
		/// </summary>
		[Fact]
		public void Bericht_ohne_eigene_Berichte_speichern_umbenennen_und_loeschen_meldet()
		{
			var meldungen = new List<string>();
			var ergebnisse = new List<object>();
			using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
			using (Druckumgebung(erst, manager, meldungen, dialog => { }))
			{
				Assembly druck = typeof(IxvoTia.Wo5.PrintManager.LL12PrintManager).Assembly;
				Type adapterTyp = druck.GetType("IxvoTia.Wo5.PrintManager.LL12PrintAdapter", true);
				object adapter = Activator.CreateInstance(adapterTyp, new IxvoTia.Wo5.PrintManager.LL12PrintManager(), IntPtr.Zero);
				adapterTyp.GetProperty("PrintJobInfos").SetValue(adapter, new IxvoTia.OfficeKit.Printing.PrintJob("Test.Bericht" + Guid.NewGuid().ToString("N").Substring(0, 8), "Test", null));
				object bericht = Activator.CreateInstance(adapterTyp.GetNestedType("ReportContainer", BindingFlags.NonPublic), true);
				bericht.GetType().GetProperty("DisplayName").SetValue(bericht, "Standard");
				ergebnisse.Add(adapterTyp.GetMethod("StoreReportChanges").Invoke(adapter, new[] { bericht, false }));
				ergebnisse.Add(adapterTyp.GetMethod("RenameReport").Invoke(adapter, new[] { bericht }));
				ergebnisse.Add(adapterTyp.GetMethod("AddReportAsFromEinstellungen").Invoke(adapter, new[] { bericht }));
				adapterTyp.GetMethod("DeleteReport").Invoke(adapter, new[] { bericht });
				adapterTyp.GetMethod("DeleteReport").Invoke(adapter, new[] { bericht });
			}
			Assert.Equal(new object[] { null, null, "Standard" }, ergebnisse);
			Assert.Equal(new[] { "Der Bericht Standard kann nicht gespeichert werden!", "Der Bericht Standard kann nicht umbenannt werden!",
				"Der Bericht \"Standard\" kann nicht gelöscht werden, da er mit zum System gehört!" }, meldungen);
		}

		/// <summary>Eine Zeile der Liste im Fall unten: ein Artikel mit Preis.</summary>
		public sealed class Listenzeile
		{
			public string Bezeichnung { get; set; }
			public decimal Preis { get; set; }
		}

		/// <summary>
		/// Job: Daten eines Drucks aus einer Liste von Objekten. Der Druck-Manager macht aus ihnen über GenericListHelper einen DataSet,
		/// eine Tabelle mit einer Zeile je Objekt; hier aus dem Ergebnis einer LINQ-Abfrage (vorher warf Reset des frischen
		/// Enumerators NotSupportedException, und es entstand kein DataSet).
		/// </summary>
		[Fact]
		public void Liste_aus_einer_Abfrage_wird_eine_Tabelle_des_Drucks()
		{
			var helfer = Activator.CreateInstance(typeof(IxvoTia.Wo5.PrintManager.LL12PrintManager).Assembly.GetType("IxvoTia.evrilix.ListLabel12.GenericListHelper", true), true);
			IEnumerable<Listenzeile> abfrage = new[] { "Schraube", "Mutter" }.Select(b => new Listenzeile { Bezeichnung = b, Preis = b.Length });
			var daten = (System.Data.DataSet)helfer.GetType().GetMethod("ReturnDatasetFromEnumInterface").Invoke(helfer, new object[] { abfrage, typeof(Listenzeile), "" });
			Assert.Equal(new[] { "Schraube", "Mutter" }, daten.Tables["Listenzeile"].Rows.Cast<System.Data.DataRow>().Select(r => (string)r["Bezeichnung"]));
		}

		/// <summary>Ein Auftrag im Fall unten: Mengen je Artikel (Dictionary als Eigenschaft), Preise je Artikel (Dictionary als
		/// öffentliches Feld) und Stichworte (Liste von Texten).</summary>
		public sealed class Auftrag
		{
			public Dictionary<string, int> Mengen { get; set; }
			public Dictionary<string, decimal> Preise;
			public List<string> Stichworte { get; set; }
		}

		/// <summary>
		/// Job wie oben, ein Objekt mit Dictionaries und einer Liste von Texten: je Glied eine Untertabelle. Ein Dictionary wird
		/// eine Tabelle seiner Paare (Key, Value; vorher wurde sie aus dem ersten Typargument gebaut, und das Lesen der Paare warf,
		/// als Eigenschaft wie als Feld), die Liste von Texten eine Tabelle mit dem Text je Zeile in „Value“ (vorher standen dort
		/// nur Length und Empty des Typs string).
		/// </summary>
		[Fact]
		public void Dictionaries_und_Textlisten_eines_Objekts_werden_Tabellen_des_Drucks()
		{
			var helfer = Activator.CreateInstance(typeof(IxvoTia.Wo5.PrintManager.LL12PrintManager).Assembly.GetType("IxvoTia.evrilix.ListLabel12.GenericListHelper", true), true);
			var auftrag = new Auftrag { Mengen = new Dictionary<string, int> { { "Schraube", 3 } }, Preise = new Dictionary<string, decimal> { { "Mutter", 0.5m } },
				Stichworte = new List<string> { "eilig", "Abholung" } };
			var daten = (System.Data.DataSet)helfer.GetType().GetMethod("ReturnDatasetFromEnumInterface").Invoke(helfer, new object[] { new List<Auftrag> { auftrag }, typeof(Auftrag), "" });
			Func<string, string[], object[]> werte = (tabelle, spalten) => daten.Tables[tabelle].Rows.Cast<System.Data.DataRow>().SelectMany(r => spalten.Select(s => r[s])).ToArray();
			Assert.Equal(new object[] { "Schraube", 3 }, werte("Auftrag_Mengen", new[] { "Key", "Value" }));
			Assert.Equal(new object[] { "Mutter", 0.5m }, werte("Auftrag_Preise", new[] { "Key", "Value" }));
			Assert.Equal(new object[] { "eilig", "Abholung" }, werte("Auftrag_Stichworte", new[] { "Value" }));
		}

		/// <summary>
		/// Job: ein Druck auf einem Thread, nachdem eine Berichts-Engine auf einem anderen Thread gebaut und auf einem dritten
		/// freigegeben wurde (vorher blieb die Drucksperre des Prozesses beim bauenden Thread, der neue Druck wartete zwei Minuten
		/// und warf TimeoutException).
		/// </summary>
		[Fact]
		public void Druck_nach_Freigabe_einer_Engine_auf_einem_anderen_Thread()
		{
			IxvoTia.evrilix.ListLabel12.ListLabel engine = null;
			var bauen = new System.Threading.Thread(() => engine = new IxvoTia.evrilix.ListLabel12.ListLabel());
			bauen.Start();
			bauen.Join();
			engine.Dispose();
			var drucken = System.Threading.Tasks.Task.Run(() => new IxvoTia.evrilix.ListLabel12.ListLabel().Dispose());
			Assert.True(drucken.Wait(TimeSpan.FromSeconds(20)), "Die Drucksperre blieb nach der Freigabe belegt.");
		}
	}
}
