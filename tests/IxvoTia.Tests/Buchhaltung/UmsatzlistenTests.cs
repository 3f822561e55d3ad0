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

namespace IxvoTia.Tests.Buchhaltung
{
	/// <summary>
	/// Die Umsatzlisten (022): für einen Zeitraum zeigt das Fenster die Summen der Rechnungen aus der Mandantendatenbank
	/// (Netto, Brutto, gezahlt), je Seite gruppiert. Hinter der Lizenz wie die Tests der freien Berechnungsliste.
	/// </summary>
	[Collection(DatenbankTests.Sammlung)]
	public class UmsatzlistenTests : IClassFixture<Erststart>
	{
		private const BindingFlags Intern = BindingFlags.NonPublic | BindingFlags.Instance;
		private readonly Erststart erst;

		public UmsatzlistenTests(Erststart erst)
		{
			this.erst = erst;
			var lizenz = MainLicense.CreateTestLicense("OF");
			Thread.CurrentPrincipal = (IxvoTia.OfficeKit.OfficeKitPrincipal)typeof(IxvoTia.OfficeKit.OfficeKitPrincipal).GetConstructors(Intern).Single().Invoke(new object[]
				{ null, null, false, "OF_Muster", "Muster", lizenz.Clients_Unfiltered[0].ClientUID, erst.MandantDb, DataBaseTypes.SqlServer, erst.BenutzerDb, DataBaseTypes.SqlServer, lizenz, null });
			typeof(SettingsManager.SettingsDictionaryContainer).GetField("Dictionary", Intern).SetValue(SettingsManager.GetSettings(),
				new Dictionary<SettingsManager.GlobalSetting, object> { { SettingsManager.GlobalSetting.Format_CurrencyShort, "0.00" } });
		}

		private static Type Fenster(string name) => Assembly.LoadFrom(Path.Combine(HinterDerLizenz.Testordner, "Plugins", "KIT_Buchhaltung", "IxvoTia.Wo5.Buchhaltung.dll"))
			.GetType("IxvoTia.Wo5.Buchhaltung." + name, true);

		private static T Feld<T>(object ziel, string name) => (T)ziel.GetType().GetField(name, Intern).GetValue(ziel);

		private static int Rechnung(IDbAccessHelpers db, int typ, string nummer, DateTime datum, double netto, double brutto, double gezahlt)
		{
			int vorgang = db.InsertData("TVorgang", new[] { "Datum", "VorgangTyp_FixedChoiceID", "VorgangStatus_FixedChoiceID", "VorgangNummer", "PersonNummer", "Firma", "NachName", "VorName", "BetragGezahlt", "Geloescht" },
				new object[] { datum, typ, 4, nummer, "10001", "Muster GmbH", "Muster", "Max", gezahlt, false }, true, false);
			db.InsertData("TVorgangSummen", new[] { "VorgangID", "BerechnungsGruppe_FixedChoiceID", "MWSt", "CalculationType", "Netto", "Brutto", "PercentOfTotal" },
				new object[] { vorgang, 1, 19.0, 1, netto, brutto, 1.0 }, true, false);
			return vorgang;
		}

		/// <summary>
		/// Öffnet das Fenster wie das Programm für die Plugin-Id KIT.Umsatzlisten.Allgemein, trägt den Zeitraum ein (Bezug:
		/// Rechnungsdatum), wählt die Seite und drückt „Anzeigen“; Meldungen des Fensters werden mit OK beantwortet und
		/// gesammelt. Pruefen sieht das Fenster danach.
		/// </summary>
		private List<string> Anzeigen(DateTime? von, DateTime? bis, string seite, Action<Form> pruefen)
		{
			var meldungen = new List<string>();
			using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
			using (var fenster = (Form)Activator.CreateInstance(Fenster("Umsatzlisten")))
			using (var uhr = new System.Windows.Forms.Timer { Interval = 200 })
			{
				var init = (PluginHostInfo.PluginInitInfo)typeof(PluginHostInfo.PluginInitInfo).GetConstructors(Intern).Single(c => c.GetParameters().Length == 4)
					.Invoke(new object[] { "KIT", "Umsatzlisten", "Allgemein", null });
				((IxvoTia.OfficeKit.GUIBase.BaseForms.KitPluginForm)fenster).Initialize(init, new FrameworksGlobalObjects { DataBaseManager = manager });
				fenster.Show();
				Application.DoEvents();
				var grid = Feld<DataGridView>(fenster, "DGVMain");
				uhr.Tick += (s, e) =>
				{
					var meldung = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
					if (meldung != null)
					{
						meldungen.Add((string)meldung.GetType().GetField("msgbox_text", Intern).GetValue(meldung));
						meldung.DialogResult = DialogResult.OK;
					}
				};
				uhr.Start();
				try
				{
					Feld<IxvoTia.Wo5.GUITools.OKDateBox>(fenster, "DatumVon").Date = von;
					Feld<IxvoTia.Wo5.GUITools.OKDateBox>(fenster, "DatumBis").Date = bis;
					// Bezug: das Rechnungsdatum (ohne Buchungsdatum der Rechnungen).
					Feld<IxvoTia.Wo5.GUITools.OKRadioButton>(fenster, "ReDatum").Checked = true;
					var navigator = Feld<IxvoTia.OfficeKit.Krypton.Navigator.KryptonNavigator>(fenster, "Navigator");
					navigator.SelectedPage = navigator.Pages.Cast<IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage>().Single(p => p.Name == seite);
					fenster.GetType().GetMethod("Anzeigen_Click", Intern).Invoke(fenster, new object[] { null, EventArgs.Empty });
					Application.DoEvents();
					pruefen(fenster);
				}
				finally
				{
					// Monos DataGridView meldet beim Entsorgen noch einen Auswahlwechsel, wenn das Grid seine Datenquelle schon
					// losgelassen hat; die Summen hängen daher vorher ab, wie beim Neuladen der Liste.
					fenster.GetType().GetMethod("UnbindCalculation", Intern).Invoke(fenster, new object[] { grid.DataSource });
				}
			}
			return meldungen;
		}

		[Fact]
		public void Umsatz_eines_Monats_aus_den_Rechnungen()
		{
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
			{
				db.InsertData("TBerechnungsGruppe_FixedChoice", new[] { "Bezeichnung", "Kuerzel", "Geloescht" }, new object[] { "Waren", "W", false }, true, false);
				Rechnung(db, 11, "R-1", new DateTime(2026, 3, 5), 100.0, 119.0, 119.0);
				Rechnung(db, 13, "R-2", new DateTime(2026, 3, 20), 50.0, 59.5, 0.0);
				// Korrekturrechnung: zählt mit umgekehrtem Vorzeichen; eine Rechnung außerhalb des Zeitraums zählt nicht.
				Rechnung(db, 15, "K-1", new DateTime(2026, 3, 25), 20.0, 23.8, 0.0);
				Rechnung(db, 11, "R-3", new DateTime(2026, 4, 2), 1000.0, 1190.0, 0.0);
			}

			var meldungen = Anzeigen(new DateTime(2026, 3, 1), new DateTime(2026, 3, 31), "PageDetailliert", fenster =>
			{
				var grid = Feld<DataGridView>(fenster, "DGVMain");
				Assert.Equal(new[] { "R-1", "R-2", "K-1" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Auftragsnummer"].Value));
				Assert.Equal("130.00", Feld<Control>(fenster, "SumNettoerloesGes").Text);
				Assert.Equal("154.70", Feld<Control>(fenster, "SumBruttoGes").Text);
				Assert.Equal("119.00", Feld<Control>(fenster, "SumGezahltGes").Text);
			});
			Assert.Empty(meldungen);
		}

		[Fact]
		public void Ohne_Zeitraum_meldet_das_Fenster_die_fehlenden_Daten()
		{
			var meldungen = Anzeigen(null, new DateTime(2026, 3, 31), "PageMonatsauswertung",
				fenster => Assert.Equal(0, Feld<DataGridView>(fenster, "DGVMain").Rows.Count));
			Assert.Equal(new[] { "Bitte tragen Sie jeweils für 'Datum von' und für 'Datum bis' Datumswerte ein" }, meldungen);
		}
	}
}
