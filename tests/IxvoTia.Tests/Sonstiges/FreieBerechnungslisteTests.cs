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
using IxvoTia.Wo5.GUITools;
using Xunit;

namespace IxvoTia.Tests.Sonstiges
{
	/// <summary>
	/// Die Maske der freien Berechnungsliste (023) auf Wo5MaskOnlyInputWindow: sie lädt ihren Datensatz über den
	/// DataBaseManager, zeigt ihn in ihren Steuerelementen, merkt Änderungen und schreibt sie beim Schließen mit OK zurück.
	/// Hinter der Lizenz wie die Finanzamt-Tests (Testlizenz des Programms, Mandant aus dem Erststart).
	/// </summary>
	[Collection(DatenbankTests.Sammlung)]
	public class FreieBerechnungslisteTests : IClassFixture<Erststart>
	{
		private const BindingFlags Intern = BindingFlags.NonPublic | BindingFlags.Instance;
		private readonly Erststart erst;

		public FreieBerechnungslisteTests(Erststart erst)
		{
			this.erst = erst;
			IxvoTia.Tests.Services.Angemeldet.Als(erst);
			typeof(SettingsManager.SettingsDictionaryContainer).GetField("Dictionary", Intern).SetValue(SettingsManager.GetSettings(), new Dictionary<SettingsManager.GlobalSetting, object>());
		}

		/// <summary>Die Maske aus dem Plugin-Ordner des Programms (Plugins der Tests zeigt dorthin), wie der Plugin-Scanner sie findet.</summary>
		private static Type Maske() => Assembly.LoadFrom(Path.Combine(HinterDerLizenz.Testordner, "Plugins", "KIT_Sonstiges", "IxvoTia.Wo5.Sonstiges.dll"))
			.GetType("IxvoTia.Wo5.Sonstiges.FreieBerechnungslisteDiskret", true);

		private static T Feld<T>(object ziel, string name) => (T)ziel.GetType().GetField(name, Intern).GetValue(ziel);

		private static PluginHostInfo.PluginInitInfo Aufruf(string plugin, string konfiguration) => (PluginHostInfo.PluginInitInfo)typeof(PluginHostInfo.PluginInitInfo)
			.GetConstructors(Intern).Single(c => c.GetParameters().Length == 4).Invoke(new object[] { "KIT", plugin, konfiguration, null });

		/// <summary>Wartet, bis die Oberfläche bedingung erfüllt (Laden im Hintergrund), höchstens 30 Sekunden.</summary>
		private static void Warten(Func<bool> bedingung)
		{
			for (var ende = DateTime.Now.AddSeconds(30); !bedingung() && DateTime.Now < ende; Thread.Sleep(20))
				Application.DoEvents();
			Assert.True(bedingung());
		}

		/// <summary>Die Gesamtsumme, wie die Maske sie anzeigt.</summary>
		private static double Gesamt(Form maske)
		{
			object feld = Feld<Control>(maske, "Gesamt");
			return double.Parse(((string)feld.GetType().GetProperty("ValueText").GetValue(feld)).Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Einstellungen (Seiten, Druckvorlagen) liest das Programm über ConfigAccess, dem es den DataBaseManager als Plugin
		/// KIT.DataBaseManager.Default gibt; hier der des Tests, bis zum Dispose.
		/// </summary>
		private static IDisposable Konfiguration(DataBaseManager manager)
		{
			FieldInfo feld = typeof(IxvoTia.OfficeKit.Memento.ConfigAccess).GetField("dataBaseManager", BindingFlags.NonPublic | BindingFlags.Static);
			feld.SetValue(null, manager);
			return new Aufraeumen(() => feld.SetValue(null, null));
		}

		private sealed class Aufraeumen : IDisposable
		{
			private readonly Action aktion;
			public Aufraeumen(Action aktion) { this.aktion = aktion; }
			public void Dispose() => aktion();
		}

		private static bool IstGeaendert(Form maske) => (bool)typeof(IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5BasisWindow).GetProperty("IsDirty", Intern).GetValue(maske);

		[Fact]
		public void Datensatz_bearbeiten_und_zurueckschreiben()
		{
			int liste;
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
			{
				liste = db.InsertData("TFreieBerechnungsListe", new[] { "PersonID", "FreieBerechnungsListeTyp_FixedChoiceID", "Beschriftung", "Bezeichnung", "HeaderDatum",
					"HeaderBeschreibung", "HeaderAnzahl", "HeaderEinzelpreis", "HeaderFaktor", "HeaderSumme",
					"FreieBerechnungsListeOperator_FixedChoiceID_1", "FreieBerechnungsListeOperator_FixedChoiceID_2", "GesamtSumme", "Geloescht" },
					new object[] { -1, 1, "Keller", "Fliesen", "Datum", "Beschreibung", "Anzahl", "Preis", "Faktor", "Summe", 1, 1, 0.0, false }, true, false);
				db.InsertData("TFreieBerechnungsListeDetail", new[] { "FreieBerechnungsListeID", "Datum", "Bezeichnung", "Anzahl", "EinzelPreis", "Faktor", "Summe" },
					new object[] { liste, "01.03.2026", "Bodenfliesen", 2.0, 10.0, 1.0, 20.0 }, true, false);
			}

			Type typ = Maske();
			var schluessel = new TypedTableTypedKey<TFreieBerechnungsListe, int>(liste);
			using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
			using (var maske = (Form)Activator.CreateInstance(typ, schluessel))
			{
				((IxvoTia.OfficeKit.GUIBase.BaseForms.KitPluginForm)maske).Initialize(Aufruf("FreieBerechnungslisteDiskret", "Bearbeiten+Standard"), new FrameworksGlobalObjects { DataBaseManager = manager });
				maske.Show();
				Application.DoEvents();

				// Geladen und gebunden: die Steuerelemente zeigen den Datensatz, die Positionen stehen im Grid; nichts geändert.
				Control beschriftung = Feld<Control>(maske, "Beschriftung");
				Assert.Equal("Keller", beschriftung.Text);
				Assert.Equal("Fliesen", Feld<Control>(maske, "Beschreibung").Text);
				Assert.Equal(1, Feld<DataGridView>(maske, "DGVPositionen").Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
				Assert.False(IstGeaendert(maske));

				beschriftung.Text = "Dachboden";
				Application.DoEvents();
				Assert.True(IstGeaendert(maske));

				maske.DialogResult = DialogResult.OK;
				maske.Close();
			}

			DataTable gespeichert = Db.Tabelle(erst.MandantDb, $"SELECT [Beschriftung],[Bezeichnung] FROM [TFreieBerechnungsListe] WHERE [FreieBerechnungsListeID]={liste}");
			Assert.Equal("Dachboden", gespeichert.Rows[0]["Beschriftung"]);
			Assert.Equal("Fliesen", gespeichert.Rows[0]["Bezeichnung"]);
		}

		/// <summary>
		/// Job: eine freie Berechnungsliste mit drei Zeilen neu aus der Voreinstellung (Menüeintrag NeuVonTemplate, die Verwaltung
		/// ruft ihn mit der Rückmeldung der neuen Id), Summen rechnet die Maske (Anzahl * Einzelpreis * Faktor, Operatoren der
		/// Voreinstellung), Sortieren nach Datum, Speichern mit OK; die zurückgemeldete Id ist die gespeicherte: unter ihr in der Verwaltung gefunden und wieder geöffnet.
		/// </summary>
		[Fact]
		public void Liste_anlegen_rechnen_sortieren_speichern_finden_und_wieder_oeffnen()
		{
			Type typ = Maske();
			Type schluesselTyp = typeof(TypedTableTypedKey<TFreieBerechnungsListe, int>);
			Type rueckTyp = typeof(IxvoTia.OfficeKit.Plugin.Communication.CallbackMessages<TypedTableTypedKey<TFreieBerechnungsListe, int>>);
			int neu = 0;
			using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
			{
				var globale = new FrameworksGlobalObjects { DataBaseManager = manager };
				using (var rueckmeldung = new IxvoTia.OfficeKit.Plugin.Communication.CallbackMessages<TypedTableTypedKey<TFreieBerechnungsListe, int>>(this, (s, k) => neu = k.TypedKey))
				using (var maske = (Form)typ.GetConstructor(new[] { schluesselTyp, rueckTyp }).Invoke(new object[] { null, rueckmeldung }))
				{
					((IxvoTia.OfficeKit.GUIBase.BaseForms.KitPluginForm)maske).Initialize(Aufruf("FreieBerechnungslisteDiskret", "NeuVonTemplate+Standard"), globale);
					maske.Show();
					Application.DoEvents();
					Feld<Control>(maske, "Beschreibung").Text = "Dachausbau";
					Feld<Control>(maske, "Beschriftung").Text = "Müller";
					var quelle = (BindingSource)Feld<DataGridView>(maske, "DGVPositionen").DataSource;
					// Drei Zeilen in die Positionen (neue Zeilen der Tabelle unter der Liste, wie das Grid sie anlegt).
					DataTable positionen = DataTableInBindingSourceTools.GetAttachedDataTable(quelle);
					DataRelation zuListe = positionen.ParentRelations["TFreieBerechnungsListe_TFreieBerechnungsListeDetail"];
					foreach (object[] zeile in new[] { new object[] { "03.05.2026", "Dachlatten", 10.0, 2.5, 1.0 }, new object[] { "01.05.2026", "Ziegel", 200.0, 0.8, 1.5 }, new object[] { "02.05.2026", "Folie", 3.0, 19.9, 1.0 } })
					{
						DataRow neueZeile = positionen.NewRow();
						string[] spalten = { "_vewdt_Datum", "_vew_Beschreibung", "_vewflt2_Anzahl", "_vewflt2_Einzelpreis", "_vewflt2_Faktor" };
						for (int i = 0; i < spalten.Length; i++)
							neueZeile[spalten[i]] = zeile[i];
						neueZeile.SetParentRow(zuListe.ParentTable.Rows[0], zuListe);
						positionen.Rows.Add(neueZeile);
					}
					// Sortieren (Datum, Beschreibung) rechnet die Zeilen und die Gesamtsumme.
					Feld<Control>(maske, "BtnSortierung").GetType().GetMethod("PerformClick", Type.EmptyTypes).Invoke(Feld<Control>(maske, "BtnSortierung"), null);
					Application.DoEvents();
					Assert.Equal(new[] { "Ziegel", "Folie", "Dachlatten" }, quelle.Cast<DataRowView>().Where(r => !r.IsNew).Select(r => (string)r["_vew_Beschreibung"]));
					Assert.Equal(new[] { 240.0, 59.7, 25.0 }, quelle.Cast<DataRowView>().Where(r => !r.IsNew).Select(r => Math.Round((double)r["_veflt2_Summe"], 6)));
					Assert.Equal(324.7, Gesamt(maske));

					// Inzwischen legt ein anderer eine Liste an: die Datenbank vergibt der neuen einen anderen Schlüssel als den vorläufigen.
					using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
						db.InsertData("TFreieBerechnungsListe", new[] { "PersonID", "FreieBerechnungsListeTyp_FixedChoiceID", "Bezeichnung", "GesamtSumme", "Geloescht" },
							new object[] { -1, 1, "Anderswo", 0.0, false }, true, false);
					maske.DialogResult = DialogResult.OK;
					maske.Close();
				}
				Assert.True(neu > 0);

				// Die Verwaltung zeigt die Liste mit ihren drei Einträgen.
				using (Konfiguration(manager))
				using (var verwaltung = (Form)Activator.CreateInstance(typ.Assembly.GetType("IxvoTia.Wo5.Sonstiges.FreieBerechnungslisteVerwalten", true)))
				{
					((IxvoTia.OfficeKit.GUIBase.BaseForms.KitPluginForm)verwaltung).Initialize(Aufruf("FreieBerechnungslisteVerwaltung", "Allgemein"), globale);
					verwaltung.Show();
					var liste = Feld<DataGridView>(verwaltung, "DGVMain");
					Func<DataGridViewRow> zeile = () => liste.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => !r.IsNewRow && neu.Equals(Convert.ToInt32(((DataRowView)r.DataBoundItem)["FreieBerechnungsListeID"])));
					Warten(() => zeile() != null);
					Assert.Equal("Dachausbau", zeile().Cells["_v_fs_Beschreibung"].Value);
					liste.CurrentCell = zeile().Cells["_v_fs_Beschreibung"];
					Warten(() => Feld<DataGridView>(verwaltung, "DGVDetail").Rows.Count == 3);
					verwaltung.Close();
				}

				// Wieder geöffnet (Bearbeiten der gefundenen Liste): die drei Zeilen, nach Datum sortiert, und ihre Summe.
				using (var maske = (Form)Activator.CreateInstance(typ, new TypedTableTypedKey<TFreieBerechnungsListe, int>(neu)))
				{
					((IxvoTia.OfficeKit.GUIBase.BaseForms.KitPluginForm)maske).Initialize(Aufruf("FreieBerechnungslisteDiskret", "Bearbeiten+Standard"), globale);
					maske.Show();
					Application.DoEvents();
					Assert.Equal("Dachausbau", Feld<Control>(maske, "Beschreibung").Text);
					var quelle = (BindingSource)Feld<DataGridView>(maske, "DGVPositionen").DataSource;
					Assert.Equal(new[] { "Ziegel", "Folie", "Dachlatten" }, quelle.Cast<DataRowView>().Where(r => !r.IsNew).Select(r => (string)r["_vew_Beschreibung"]));
					Assert.Equal(324.7, Gesamt(maske));
					maske.DialogResult = DialogResult.Cancel;
					maske.Close();
				}
			}
		}

		/// <summary>
		/// Fehlerweg: eine neue Liste ohne Beschreibung wird mit OK nicht gespeichert; die Maske meldet es mit ihrem eigenen Text und bleibt offen.
		/// </summary>
		[Fact]
		public void Neue_Liste_ohne_Beschreibung_wird_nicht_gespeichert()
		{
			Type typ = Maske();
			var meldungen = new List<string>();
			Func<int> listen = () => Db.Tabelle(erst.MandantDb, "SELECT [FreieBerechnungsListeID] FROM [TFreieBerechnungsListe] WHERE [FreieBerechnungsListeTyp_FixedChoiceID]=1").Rows.Count;
			int vorher = listen();
			using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
			using (var maske = (Form)Activator.CreateInstance(typ))
			{
				((IxvoTia.OfficeKit.GUIBase.BaseForms.KitPluginForm)maske).Initialize(Aufruf("FreieBerechnungslisteDiskret", "NeuVonTemplate+Standard"), new FrameworksGlobalObjects { DataBaseManager = manager });
				maske.Show();
				Application.DoEvents();
				Feld<Control>(maske, "Beschriftung").Text = "Müller";
				using (var uhr = new System.Windows.Forms.Timer { Interval = 200 })
				{
					uhr.Tick += (s, e) =>
					{
						var meldung = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
						if (meldung == null)
							return;
						meldungen.Add((string)meldung.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(meldung));
						meldung.DialogResult = DialogResult.OK;
					};
					uhr.Start();
					maske.DialogResult = DialogResult.OK;
					maske.Close();
				}
				Assert.Equal(new[] { "Damit die freie Berechnungsliste gespeichert werden kann muß mindestens in der Beschreibung etwas eingegeben werden." }, meldungen);
				Assert.True(maske.Visible);
				maske.DialogResult = DialogResult.Cancel;
				var uhr2 = new System.Windows.Forms.Timer { Interval = 200 };
				uhr2.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) f.DialogResult = DialogResult.Yes; };
				uhr2.Start();
				maske.Close();
				uhr2.Dispose();
			}
			Assert.Equal(vorher, listen());
		}

		/// <summary>
		/// Job: ein breiter und ein schmaler Ordnerrücken mit zwei Zeilen Text (Menüeinträge OrdnerRueckBreit, OrdnerRueckSchmal). Der Druck
		/// geht mit den Texten und dem Format über den Standard-Druck-Manager (008), den das Programm dem Fenster gibt; bestätigt der
		/// Benutzer dessen Druckdialog, verlangt der Druck-Manager zuerst das Briefpapier (die mitgelieferten Layouts fehlen hier).
		/// </summary>
		[Fact]
		public void Ordnerruecken_breit_und_schmal_drucken()
		{
			Type typ = Maske().Assembly.GetType("IxvoTia.Wo5.Sonstiges.OrdnerRuecken", true);
			IxvoTia.OfficeKit.RemoteLoader.RequestPluginHandler druckManager = (id, p) => id == IxvoTia.OfficeKit.Plugin.PrintManager.StandardManagerCreationID
				? System.Runtime.Remoting.RemotingServices.Marshal(new IxvoTia.Wo5.PrintManager.LL12PrintManager()) : null;
			IxvoTia.OfficeKit.Plugin.PrintManager.CallToLocalComponentManager += druckManager;
			try
			{
				using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
				using (Konfiguration(manager))
				{
					foreach (string format in new[] { "OrdnerRueckBreit", "OrdnerRueckSchmal" })
					{
						string breite = format == "OrdnerRueckBreit" ? "Breit" : "Schmal";
						using (var maske = (Form)Activator.CreateInstance(typ))
						{
							((IxvoTia.OfficeKit.GUIBase.BaseForms.KitPluginForm)maske).Initialize(Aufruf(format, format), new FrameworksGlobalObjects { DataBaseManager = manager });
							maske.Show();
							Application.DoEvents();
							Feld<Control>(maske, "L1_" + breite + "_Top").Text = "Rechnungen";
							Feld<Control>(maske, "L1_" + breite + "_Middle").Text = "2026";
							Control drucken = Feld<Control>(maske, "OkButtonPrint");
							// Im Druckdialog des Druck-Managers "Drucken" (OK), wie der Benutzer.
							using (var bestaetigen = new System.Windows.Forms.Timer { Interval = 200 })
							{
								bestaetigen.Tick += (s, e) =>
								{
									foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "PrintSetupDialog").ToList())
										dialog.DialogResult = DialogResult.OK;
								};
								bestaetigen.Start();
								var fehler = Assert.ThrowsAny<Exception>(() => drucken.GetType().GetMethod("PerformClick", Type.EmptyTypes).Invoke(drucken, null));
								Assert.Equal("Zuerst Briefpapier erstellen, dann drucken!", fehler.GetBaseException().Message);
							}
							Application.DoEvents();
							maske.Close();
						}
					}
				}
			}
			finally
			{
				IxvoTia.OfficeKit.Plugin.PrintManager.CallToLocalComponentManager -= druckManager;
			}
		}
	}
}
