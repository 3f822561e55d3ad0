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
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.Tests.Framework;
using Xunit;

namespace IxvoTia.Tests.Datenpflege
{
	/// <summary>
	/// Datenpflege (009) „Doppelte Kunden-Datensätze zusammenführen“: die Liste findet Kunden mit gleicher PLZ und gleichem
	/// Anfang und Ende der Straße; zwei davon gewählt, führt der Dialog sie zusammen. Hinter der Lizenz wie die Tests der
	/// freien Berechnungsliste (Testlizenz des Programms, Mandant aus dem Erststart).
	/// </summary>
	[Collection(DatenbankTests.Sammlung)]
	public class DoppelteDatensaetzeTests : IClassFixture<Erststart>
	{
		private const BindingFlags Intern = BindingFlags.NonPublic | BindingFlags.Instance;
		private readonly Erststart erst;

		public DoppelteDatensaetzeTests(Erststart erst)
		{
			this.erst = erst;
			var lizenz = MainLicense.CreateTestLicense("OF");
			Thread.CurrentPrincipal = (IxvoTia.OfficeKit.OfficeKitPrincipal)typeof(IxvoTia.OfficeKit.OfficeKitPrincipal).GetConstructors(Intern).Single().Invoke(new object[]
				{ null, null, false, "OF_Muster", "Muster", lizenz.Clients_Unfiltered[0].ClientUID, erst.MandantDb, DataBaseTypes.SqlServer, erst.BenutzerDb, DataBaseTypes.SqlServer, lizenz, null });
			typeof(SettingsManager.SettingsDictionaryContainer).GetField("Dictionary", Intern).SetValue(SettingsManager.GetSettings(), new Dictionary<SettingsManager.GlobalSetting, object>());
		}

		private static Assembly Plugin() => Assembly.LoadFrom(Path.Combine(HinterDerLizenz.Testordner, "Plugins", "KIT_Datenpflege", "IxvoTia.Wo5.Datenpflege.dll"));

		private static T Feld<T>(object ziel, string name) => (T)ziel.GetType().GetField(name, Intern).GetValue(ziel);

		private static int Kunde(IDbAccessHelpers db, string nachname, string strasse, string plz) => db.InsertData("TPerson",
			new[] { "PersonTyp_FixedChoiceID", "Firma", "VorName", "NachName", "Strasse", "PLZ", "Ort", "Geloescht" },
			new object[] { 1, "", "Erika", nachname, strasse, plz, "Musterstadt", false }, true, false);

		[Fact]
		public void Doppelte_Kunden_finden_und_zusammenfuehren()
		{
			int a, b, c, oben;
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
			{
				a = Kunde(db, "Muster", "Hauptstraße 12", "12345");
				b = Kunde(db, "Mustermann", "Hauptstr. 12", "12345");
				c = Kunde(db, "Muster", "Hauptstraße 12", "54321");
				db.InsertData("TVorgangHistorie", new[] { "PersonID" }, new object[] { b }, true, false);
			}

			using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
			using (var maske = (Form)Activator.CreateInstance(Plugin().GetType("IxvoTia.Wo5.Datenpflege.DoppelteDSBereinigen", true)))
			{
				var init = (PluginHostInfo.PluginInitInfo)typeof(PluginHostInfo.PluginInitInfo).GetConstructors(Intern).Single(k => k.GetParameters().Length == 4)
					.Invoke(new object[] { "KIT", "DoppelteDSBereinigen", "Allgemein", null });
				((IxvoTia.OfficeKit.GUIBase.BaseForms.KitPluginForm)maske).Initialize(init, new FrameworksGlobalObjects { DataBaseManager = manager });
				maske.Show();
				Application.DoEvents();

				// Gefunden: die beiden Kunden mit PLZ 12345 und „Haup…12“, nicht der mit anderer PLZ.
				var liste = Feld<DataGridView>(maske, "DGVMain");
				int[] gefunden = liste.Rows.Cast<DataGridViewRow>().Select(r => (int)((DataRowView)r.DataBoundItem)["PersonID"]).OrderBy(i => i).ToArray();
				Assert.Equal(new[] { a, b }, gefunden);

				// Einer gewählt: die Meldung der Maske, kein Dialog.
				string meldung = null;
				liste.ClearSelection();
				liste.Rows[0].Selected = true;
				Dialoge(f => { meldung = f.Text; f.Close(); });
				Feld<IButtonControl>(maske, "Bereinigen").PerformClick();
				Assert.Equal("Doppelte Kunden-Datensätze zusammenführen", meldung);

				// Beide gewählt: der Dialog führt mit OK in den oberen zusammen (Vorgabe „Adresse 1“).
				oben = gefunden.Single(i => i == (int)((DataRowView)liste.Rows[0].DataBoundItem)["PersonID"]);
				liste.Rows[1].Selected = true;
				Dialoge(f => f.AcceptButton.PerformClick());
				Feld<IButtonControl>(maske, "Bereinigen").PerformClick();
				maske.Close();
			}

			DataTable personen = Db.Tabelle(erst.MandantDb, $"SELECT [PersonID],[Geloescht] FROM [TPerson] WHERE [PersonID] IN ({a},{b},{c}) ORDER BY [PersonID]");
			Assert.Equal(new[] { a != oben, b != oben, false }, personen.Rows.Cast<DataRow>().Select(r => Convert.ToBoolean(r["Geloescht"])).ToArray());
			Assert.Equal(oben, Convert.ToInt32(Db.Tabelle(erst.MandantDb, $"SELECT [PersonID] FROM [TVorgangHistorie] WHERE [PersonID] IN ({a},{b})").Rows[0][0]));
		}

		/// <summary>Behandelt das nächste modale Fenster (Meldung oder Dialog), sobald es offen ist.</summary>
		private static void Dialoge(Action<Form> behandeln)
		{
			var uhr = new System.Windows.Forms.Timer { Interval = 100 };
			uhr.Tick += (s, e) =>
			{
				Form offen = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
				if (offen == null) return;
				uhr.Stop();
				uhr.Dispose();
				behandeln(offen);
			};
			uhr.Start();
		}
	}
}
