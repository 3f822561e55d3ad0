using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.Tests.Framework;
using Xunit;

namespace IxvoTia.Tests.Vorgang
{
	/// <summary>
	/// Die Eingangsrechnung (019 VorgangEingang) hinter der Lizenz wie die Tests der freien Berechnungsliste: neu über den
	/// Menüeintrag "NeuVonTemplate+Standard", Lieferant und MWSt-Aufstellung eingetragen, ein Beleg über den Dialog der
	/// Schaltfläche "Beleg" angehängt, mit OK gespeichert: Zahlbetrag und Nettobetrag rechnet die Maske selbst.
	/// </summary>
	[Collection(DatenbankTests.Sammlung)]
	public class VorgangEingangTests : IClassFixture<Erststart>
	{
		private const BindingFlags Intern = BindingFlags.NonPublic | BindingFlags.Instance;
		private readonly Erststart erst;

		public VorgangEingangTests(Erststart erst)
		{
			this.erst = erst;
			var lizenz = MainLicense.CreateTestLicense("OF");
			Thread.CurrentPrincipal = (IxvoTia.OfficeKit.OfficeKitPrincipal)typeof(IxvoTia.OfficeKit.OfficeKitPrincipal).GetConstructors(Intern).Single().Invoke(new object[]
				{ null, Rechte(), false, "OF_Muster", "Muster", lizenz.Clients_Unfiltered[0].ClientUID, erst.MandantDb, DataBaseTypes.SqlServer, erst.BenutzerDb, DataBaseTypes.SqlServer, lizenz, null });
			int eigen;
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
				eigen = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "Firma", "NachName", "Geloescht" }, new object[] { 1, "Muster Büro", "Muster", false }, true, false);
			typeof(SettingsManager.SettingsDictionaryContainer).GetField("Dictionary", Intern).SetValue(SettingsManager.GetSettings(), new Dictionary<SettingsManager.GlobalSetting, object>
			{
				[SettingsManager.GlobalSetting.Reference_EigeneDaten] = eigen,
				[SettingsManager.GlobalSetting.Calculation_RoundingDecimalPlaceSum] = 2,
				[SettingsManager.GlobalSetting.Format_WaehrungKuerzel] = "EUR"
			});
		}

		/// <summary>Vollzugriff (die Maske prüft Rechte, z.B. für den Beleg).</summary>
		private static RightFlagDictionary Rechte() => new RightFlagDictionary
			{ [UserAccessRights.StandardScopesDb.Vollzugriff.ToString()] = UserAccessRights.Right.FullAccess };

		private static Type Maske() => Assembly.LoadFrom(Path.Combine(HinterDerLizenz.Testordner, "Plugins", "KIT_Vorgang", "IxvoTia.Wo5.Vorgang.dll"))
			.GetType("IxvoTia.Wo5.Vorgang.VorgangEingang", true);

		private static object Ruf(object ziel, string methode) => ziel.GetType().GetMethod(methode, Intern).Invoke(ziel, null);

		/// <summary>Wählt im nächsten Dateidialog (Mono: DialogForm der FileDialog) die Datei pfad und bestätigt.</summary>
		private static void DateiImDialogWaehlen(string pfad)
		{
			var timer = new System.Windows.Forms.Timer { Interval = 50 };
			timer.Tick += (s, e) =>
			{
				// Erst wenn der Dialog sichtbar ist: vorher verwirft PerformClick den Klick, und der Dialog bliebe offen.
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm" && f.Visible);
				if (dialog == null)
					return;
				timer.Stop();
				if (!ImPlugin.DateiWaehlen(dialog, pfad))
					timer.Start();
			};
			timer.Start();
		}

		/// <summary>Eine neue Eingangsrechnung, wie der Menüeintrag "Eingangsrechnung (neu)" sie öffnet, oder mit id eine gespeicherte zum Bearbeiten.</summary>
		private static Form NeueEingangsrechnung(DataBaseManager manager, int? id = null)
		{
			var maske = (Form)Maske().GetConstructors().Single(c => c.GetParameters().Length == 3)
				.Invoke(new object[] { id.HasValue ? new TypedTableTypedKey<TVorgangEingang, int>(id.Value) : null, null, null });
			var init = (PluginHostInfo.PluginInitInfo)typeof(PluginHostInfo.PluginInitInfo).GetConstructors(Intern).Single(c => c.GetParameters().Length == 4)
				.Invoke(new object[] { "KIT", "VorgangEingang", id.HasValue ? "Bearbeiten+Standard" : "NeuVonTemplate+Standard", null });
			((IxvoTia.OfficeKit.GUIBase.BaseForms.KitPluginForm)maske).Initialize(init, new FrameworksGlobalObjects { DataBaseManager = manager });
			maske.Show();
			Application.DoEvents();
			return maske;
		}

		/// <summary>Ohne Lieferant speichert die Maske nicht: sie meldet es selbst und bleibt offen.</summary>
		[Fact]
		public void Ohne_Lieferant_meldet_die_Maske_den_fehlenden_Lieferanten_und_speichert_nicht()
		{
			int vorher = Db.Tabelle(erst.MandantDb, "SELECT [VorgangEingangID] FROM [TVorgangEingang]").Rows.Count;
			string meldung = null;
			var timer = new System.Windows.Forms.Timer { Interval = 50 };
			timer.Tick += (s, e) =>
			{
				Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
				if (box == null)
					return;
				timer.Stop();
				meldung = (string)box.GetType().GetField("msgbox_text", Intern).GetValue(box);
				box.Close();
			};
			using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
			using (Form maske = NeueEingangsrechnung(manager))
			{
				timer.Start();
				maske.DialogResult = DialogResult.OK;
				maske.Close();
				Assert.True(maske.Visible);
			}
			Assert.Contains("mindestens ein Lieferant", meldung);
			Assert.Equal(vorher, Db.Tabelle(erst.MandantDb, "SELECT [VorgangEingangID] FROM [TVorgangEingang]").Rows.Count);
		}

		/// <summary>
		/// Der Zahlbetrag zieht den Rabattbetrag ab, den die Maske zeigt: ein Rabatt von -10 % auf 119 zeigt 0 als Rabattbetrag,
		/// der Zahlbetrag bleibt 119 (vorher 130,90); ein Rabatt von 10 % (107,10), wieder auf 0 % gesetzt, ebenso (vorher 107,10).
		/// </summary>
		[Fact]
		public void Zahlbetrag_zieht_nur_den_gezeigten_Rabattbetrag_ab()
		{
			using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
			using (Form maske = NeueEingangsrechnung(manager))
			{
				var daten = (DataSet)maske.GetType().GetProperty("WorkingDataSet", Intern | BindingFlags.Public).GetValue(maske);
				DataTable mwst = daten.Tables["TVorgangEingangDetail"];
				DataRow zeile = mwst.NewRow();
				zeile["_i_VorgangEingangID"] = daten.Tables["TVorgangEingang"].Rows[0]["VorgangEingangID"];
				mwst.Rows.Add(zeile);
				zeile["_vewprc_MWSt"] = 0.19;
				zeile["_vewcy2_Brutto"] = 119m;
				Application.DoEvents();

				dynamic Box(string name) => maske.GetType().GetField(name, Intern).GetValue(maske);
				Box("Rabatt").ValueText = -0.1m;
				Assert.Equal(0m, Convert.ToDecimal(Box("Rabattbetrag").ValueText));
				Assert.Equal(119m, Convert.ToDecimal(Box("Zahlbetrag").ValueText));
				Box("Rabatt").ValueText = 0.1m;
				Assert.Equal(107.10m, Convert.ToDecimal(Box("Zahlbetrag").ValueText));
				Box("Rabatt").ValueText = 0m;
				Assert.Equal(0m, Convert.ToDecimal(Box("Rabattbetrag").ValueText));
				Assert.Equal(119m, Convert.ToDecimal(Box("Zahlbetrag").ValueText));
			}
		}

		[Fact]
		public void Eingangsrechnung_erfassen_und_speichern()
		{
			int lieferant;
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
			{
				lieferant = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "Firma", "NachName", "Geloescht" }, new object[] { 3, "Holz Maier GmbH", "Maier", false }, true, false);
				db.InsertData("TPersonFremdZusaetze", new[] { "PersonID", "Nummer" }, new object[] { lieferant, 70001 }, true, false);
			}

			string vorlaeufig, beleg;
			using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
			using (Form maske = NeueEingangsrechnung(manager))
			{

				var daten = (DataSet)maske.GetType().GetProperty("WorkingDataSet", Intern | BindingFlags.Public).GetValue(maske);
				// Der Lieferant wie aus seiner Suche gewählt.
				object suche = maske.GetType().GetField("Lieferant", Intern).GetValue(maske);
				suche.GetType().GetProperty("PersonID").SetValue(suche, lieferant);
				daten.Tables["TVorgangEingang"].Rows[0]["DateRechnung"] = DateTime.Today;
				DataTable mwst = daten.Tables["TVorgangEingangDetail"];
				DataRow zeile = mwst.NewRow();
				zeile["_i_VorgangEingangID"] = daten.Tables["TVorgangEingang"].Rows[0]["VorgangEingangID"];
				mwst.Rows.Add(zeile);
				zeile["_vewprc_MWSt"] = 0.19;
				zeile["_vewcy2_Brutto"] = 119m;
				// Die Notiz im Feld "Bemerkungen".
				((Control)maske.GetType().GetField("Bemerkungen", Intern).GetValue(maske)).Text = "Lieferung vollständig";
				Application.DoEvents();

				// Der Beleg: eine Datei, über den Dialog der Schaltfläche "Beleg" vorläufig abgelegt.
				beleg = Path.Combine(erst.Ordner, "Rechnung-4711.pdf");
				File.WriteAllText(beleg, "%PDF Rechnung 4711");
				DateiImDialogWaehlen(beleg);
				vorlaeufig = (string)Ruf(maske, "AttachedFile_Add");
				Assert.NotNull(vorlaeufig);
				Assert.Single((string[])Ruf(maske, "AttachedFile_GetFiles"));

				maske.DialogResult = DialogResult.OK;
				maske.Close();
			}

			DataTable kopf = Db.Tabelle(erst.MandantDb, $"SELECT [VorgangEingangID],[PersonID_Fremd],[BetragZahlung],[LaufendeNummer],[LfdNrErzeugungsDatum],[Bemerkung] FROM [TVorgangEingang] WHERE [PersonID_Fremd]={lieferant}");
			Assert.Equal(1, kopf.Rows.Count);
			Assert.Equal(lieferant, Convert.ToInt32(kopf.Rows[0]["PersonID_Fremd"]));
			Assert.Equal(119m, Convert.ToDecimal(kopf.Rows[0]["BetragZahlung"]));
			Assert.Equal("Lieferung vollständig", kopf.Rows[0]["Bemerkung"]);
			DataTable mwstZeilen = Db.Tabelle(erst.MandantDb, $"SELECT [Brutto_Betrag],[Netto_Betrag],[MWSt] FROM [TVorgangEingangDetail] WHERE [VorgangEingangID]={kopf.Rows[0]["VorgangEingangID"]}");
			Assert.Equal(100m, Convert.ToDecimal(mwstZeilen.Rows[0]["Netto_Betrag"]));
			// Der Beleg kam aus der vorläufigen Ablage in die der gespeicherten Rechnung, in den Ordner mit ihrem Schlüssel.
			Assert.False(File.Exists(vorlaeufig));
			string ablage = vorlaeufig.Substring(0, vorlaeufig.IndexOf("Vorgang-Eingang") + "Vorgang-Eingang".Length);
			string gespeichert = Assert.Single(Directory.GetFiles(ablage, "Rechnung-4711.pdf", SearchOption.AllDirectories));
			Assert.EndsWith(Convert.ToInt32(kopf.Rows[0]["VorgangEingangID"]).ToString().PadLeft(4, '0'), Path.GetDirectoryName(gespeichert));
			// Die laufende Nummer des Jahres (die erste) ist gespeichert.
			Assert.Equal(1, Convert.ToInt32(kopf.Rows[0]["LaufendeNummer"]));
			Assert.Equal(DateTime.Today, Convert.ToDateTime(kopf.Rows[0]["LfdNrErzeugungsDatum"]));

			// Wieder geöffnet zum Bearbeiten: Lieferant, Datum, Beträge und laufende Nummer stehen in der Maske.
			using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
			using (Form maske = NeueEingangsrechnung(manager, Convert.ToInt32(kopf.Rows[0]["VorgangEingangID"])))
			{
				var daten = (DataSet)maske.GetType().GetProperty("WorkingDataSet", Intern | BindingFlags.Public).GetValue(maske);
				object suche = maske.GetType().GetField("Lieferant", Intern).GetValue(maske);
				Assert.Equal(lieferant, (int)suche.GetType().GetProperty("PersonID").GetValue(suche));
				Assert.Equal(DateTime.Today, (DateTime)daten.Tables["TVorgangEingang"].Rows[0]["DateRechnung"]);
				Assert.Equal(119m, Convert.ToDecimal(daten.Tables["TVorgangEingangDetail"].Rows[0]["_vewcy2_Brutto"]));
				Assert.Equal("Lieferung vollständig", ((Control)maske.GetType().GetField("Bemerkungen", Intern).GetValue(maske)).Text);
				var nummer = (NumericUpDown)maske.GetType().GetField("LaufendeNr", Intern).GetValue(maske);
				Assert.Equal(1m, nummer.Value);
				object datum = maske.GetType().GetField("DateLfdNrErzeugung", Intern).GetValue(maske);
				Assert.Equal(DateTime.Today, datum.GetType().GetProperty("Date").GetValue(datum));
				// Was das Laden nachrechnet, macht die Maske nicht "geändert" (Abbrechen fragt nicht nach).
				Assert.False(((IxvoTia.OfficeKit.GUIBase.BaseForms.IDirtyHandling)maske).IsDirty);
				// Der Beleg lag ohne Datum in der Maske unter "[Jahr fehlt]": jetzt in der Ablage des Rechnungsdatums.
				gespeichert = Assert.Single(Directory.GetFiles(Path.Combine(ablage, DateTime.Today.Year.ToString(), DateTime.Today.ToString("MM")), "Rechnung-4711.pdf", SearchOption.AllDirectories));

				// „Beleg öffnen“ (Menü der Schaltfläche „Beleg“, Eintrag der abgelegten Datei): das Programm legt eine eigene Kopie der
				// abgelegten Datei an (Temp unter seinen Anwendungsdaten) und startet sie (Process.Start); die Datei aus dem Dialog gibt es
				// nicht mehr. Ein Programm, das sie zeigt, gibt es hier nicht: die Maske meldet es selbst, die Kopie bleibt.
				File.Delete(beleg);
				string meldung = null;
				var uhr = new System.Windows.Forms.Timer { Interval = 50 };
				uhr.Tick += (s, e) =>
				{
					Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
					if (box == null)
						return;
					uhr.Stop();
					meldung = box.Text + ": " + box.GetType().GetField("msgbox_text", Intern).GetValue(box);
					box.Close();
				};
				uhr.Start();
				var menue = (IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItems)((dynamic)maske.GetType().GetField("AttachedFile_Split", Intern).GetValue(maske)).KitContextMenuItems;
				menue.Items.OfType<IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem>().First(e => e.Text == "Beleg öffnen" && Equals(e.Tag, gespeichert)).PerformClick();
				uhr.Dispose();
				string anwendungsdaten = IxvoTia.OfficeKit.Helpers.OfficeKitHelpers.GetApplicationDataPath(IxvoTia.Wo5.Constants.Wo5Consts.PrgSectionBase);
				string geoeffnet = Assert.Single(Directory.GetFiles(anwendungsdaten, "Rechnung-4711.pdf", SearchOption.AllDirectories));
				Assert.Equal("Temp", Path.GetFileName(Path.GetDirectoryName(geoeffnet)));
				Assert.Equal(File.ReadAllText(gespeichert), File.ReadAllText(geoeffnet));
				Assert.StartsWith("Anhang: Rechnung-4711.pdf: Anhang konnte nicht geöffnet werden:", meldung);
				maske.DialogResult = DialogResult.OK;
				maske.Close();
			}
			// Nochmals gespeichert bleibt das Datum der laufenden Nummer.
			Assert.Equal(DateTime.Today, Convert.ToDateTime(Db.Tabelle(erst.MandantDb, $"SELECT [LfdNrErzeugungsDatum] FROM [TVorgangEingang] WHERE [PersonID_Fremd]={lieferant}").Rows[0][0]));
		}
	}
}
