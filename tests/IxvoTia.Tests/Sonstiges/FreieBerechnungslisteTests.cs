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
			var lizenz = MainLicense.CreateTestLicense("OF");
			Thread.CurrentPrincipal = (IxvoTia.OfficeKit.OfficeKitPrincipal)typeof(IxvoTia.OfficeKit.OfficeKitPrincipal).GetConstructors(Intern).Single().Invoke(new object[]
				{ null, null, false, "OF_Muster", "Muster", lizenz.Clients_Unfiltered[0].ClientUID, erst.MandantDb, DataBaseTypes.SqlServer, erst.BenutzerDb, DataBaseTypes.SqlServer, lizenz, null });
			typeof(SettingsManager.SettingsDictionaryContainer).GetField("Dictionary", Intern).SetValue(SettingsManager.GetSettings(), new Dictionary<SettingsManager.GlobalSetting, object>());
		}

		/// <summary>Die Maske aus dem Plugin-Ordner, wie der Plugin-Scanner sie findet, im Programmordner der Tests.</summary>
		private static Type Maske()
		{
			string test = Path.GetDirectoryName(new Uri(typeof(FreieBerechnungslisteTests).Assembly.CodeBase).LocalPath);
			string ordner = Path.Combine(test, "Plugins", "KIT_Sonstiges");
			Directory.CreateDirectory(ordner);
			string dll = Path.Combine(ordner, "IxvoTia.Wo5.Sonstiges.dll");
			if (!File.Exists(dll))
				File.Copy(Path.GetFullPath(Path.Combine(test, "../../../../bin/Program/Plugins/KIT_Sonstiges/IxvoTia.Wo5.Sonstiges.dll")), dll);
			return Assembly.LoadFrom(dll).GetType("IxvoTia.Wo5.Sonstiges.FreieBerechnungslisteDiskret", true);
		}

		private static T Feld<T>(object ziel, string name) => (T)ziel.GetType().GetField(name, Intern).GetValue(ziel);

		private static bool IstGeaendert(Form maske) => (bool)typeof(IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5BasisWindow).GetProperty("IsDirty", Intern).GetValue(maske);

		[Fact]
		public void Datensatz_bearbeiten_und_zurueckschreiben()
		{
			int liste;
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
			{
				db.InsertData("TFreieBerechnungsListeTyp_FixedChoice", new[] { "Bezeichnung", "IsTemplate", "Geloescht" }, new object[] { "Liste", false, false }, true, false);
				db.InsertData("TFreieBerechnungsListeTyp_FixedChoice", new[] { "Bezeichnung", "IsTemplate", "Geloescht" }, new object[] { "Vorlage", true, false }, true, false);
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
				var init = (PluginHostInfo.PluginInitInfo)typeof(PluginHostInfo.PluginInitInfo).GetConstructors(Intern).Single(c => c.GetParameters().Length == 4)
					.Invoke(new object[] { "KIT", "FreieBerechnungslisteDiskret", "Bearbeiten+Standard", null });
				((IxvoTia.OfficeKit.GUIBase.BaseForms.KitPluginForm)maske).Initialize(init, new FrameworksGlobalObjects { DataBaseManager = manager });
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
	}
}
