/*
 * Drives the payment-transaction plugin forms end to end against the client database of the
 * Erststart fixture. The constructor installs a logged-on principal, inserts an own person with a
 * default account and points the global settings at it; each test then adds its own rows. Bedienen
 * runs ZahlungsVorgangDiskret modally on a separate STA thread and feeds it queued UI steps from a
 * timer. TageslisteOeffnen shows the daily list and pumps messages until its grid holds a given
 * entry. Assertions read back the stored rows or the print output.
 */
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

namespace IxvoTia.Tests.Zahlungsverkehr
{
	/// <summary>
	/// Der Zahlungsverkehr (011): die Maske ZahlungsVorgangDiskret aus dem Plugin-Ordner des Programms, wie ihr Menüeintrag sie
	/// öffnet (Konfiguration, DataBaseManager des Mandanten), bedient und mit OK geschlossen. Hinter der Lizenz wie die übrigen
	/// Masken-Tests (Testlizenz des Programms, Mandant aus dem Erststart); die eigenen Daten stehen in den Einstellungen.
	/// </summary>
	[Collection(DatenbankTests.Sammlung)]
	public class ZahlungsverkehrTests : IClassFixture<Erststart>
	{
		/// <summary>
		/// Non-public instance members, used for every reflective access here: private fields,
		/// constructors and handlers of the forms and framework types.
		/// </summary>
		private const BindingFlags Intern = BindingFlags.NonPublic | BindingFlags.Instance;
		private readonly Erststart erst;
		/// <summary>
		/// IDs of the own person and its account. They are inserted anew for each test because
		/// xUnit builds a new instance of the class per test, and tests compare stored rows against
		/// konto.
		/// </summary>
		private readonly int eigen, konto;

		public ZahlungsverkehrTests(Erststart erst)
		{
			this.erst = erst;
			// Der angemeldete Administrator mit dem Mandanten des Erststarts, wie UserManagement.SetPrincipal ihn baut.
			var identitaet = new PrincipalAccess.OfficeKitIdentity("Administrator", "KIT", new byte[0], 1, "Klaus", "Mustermann", "Abteilung Muster", "", "", "KM", 1, erst.FirmenSchluessel);
			// The rights dictionary is read from the user database while this connection is open.
			// The principal is built through its non-public constructor with a test license and
			// both database names, then set on the test thread.
			using (var db = DbAccessHelpers.New("Test", erst.BenutzerDb, DataBaseTypes.SqlServer))
				Thread.CurrentPrincipal = (System.Security.Principal.IPrincipal)Activator.CreateInstance(typeof(IxvoTia.OfficeKit.OfficeKitPrincipal), Intern, null,
					new object[] { identitaet, UserAccessRights.FillRightsDictionary(db, 1, 1, 1), false, "OF_Muster", "Muster GmbH", Guid.Empty, erst.MandantDb,
						DataBaseTypes.SqlServer, erst.BenutzerDb, DataBaseTypes.SqlServer, MainLicense.CreateTestLicense("OF"), null }, null);
			// Own data: a person, its account and a row in TPersonEigenZusaetze naming that
			// account as the default. The test without a default account deletes that last row
			// again.
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
			{
				eigen = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "NachName", "Firma", "Geloescht" }, new object[] { 1, "Muster", "Muster GmbH", false }, true, false);
				konto = db.InsertData("TZahlungsverkehrKonto", new[] { "PersonID", "Bezeichnung", "Inhaber", "Bank", "IBAN", "BIC" },
					new object[] { eigen, "Geschäftskonto", "Muster GmbH", "Musterbank", "DE89370400440532013000", "COBADEFFXXX" }, true, false);
				db.InsertData("TPersonEigenZusaetze", new[] { "PersonID", "ZahlungsverkehrKontoID" }, new object[] { eigen, konto }, true, false);
			}
			// Replaces the whole settings dictionary by reflection, so afterwards only these two
			// settings exist: own data pointing at eigen and currency 1. It has to run after the
			// inserts because it needs eigen.
			typeof(SettingsManager.SettingsDictionaryContainer).GetField("Dictionary", Intern).SetValue(SettingsManager.GetSettings(),
				new Dictionary<SettingsManager.GlobalSetting, object> { { SettingsManager.GlobalSetting.Reference_EigeneDaten, eigen }, { SettingsManager.GlobalSetting.Reference_Waehrung, 1 } });
		}

		/// <summary>
		/// Reads a private instance field, typically a control of a form. If no field has that
		/// name, GetField returns null and the call throws.
		/// </summary>
		private static T Feld<T>(object ziel, string name) => (T)ziel.GetType().GetField(name, Intern).GetValue(ziel);

		/// <summary>Öffnet die Tagesliste der Eigenüberweisungen und wartet, bis ihr Eintrag <paramref name="eintrag"/> in der Liste steht.</summary>
		private static Form TageslisteOeffnen(DataBaseManager manager, int eintrag, out DataTable eintraege)
		{
			// Loads the plugin assembly from the test folder and creates the list form. Initialize
			// gets a PluginInitInfo built through its four-parameter non-public constructor, with
			// configuration "Allgemein" and the caller's DataBaseManager.
			var liste = (Form)Activator.CreateInstance(Assembly.LoadFrom(Path.Combine(HinterDerLizenz.Testordner, "Plugins", "KIT_Zahlungsverkehr", "IxvoTia.Wo5.Zahlungsverkehr.dll"))
				.GetType("IxvoTia.Wo5.Zahlungsverkehr.EigenueberweisungTagesliste", true));
			((IxvoTia.OfficeKit.GUIBase.BaseForms.KitPluginForm)liste).Initialize((PluginHostInfo.PluginInitInfo)typeof(PluginHostInfo.PluginInitInfo).GetConstructors(Intern)
				.Single(c => c.GetParameters().Length == 4).Invoke(new object[] { "KIT", "EigenueberweisungTagesliste", "Allgemein", null }), new FrameworksGlobalObjects { DataBaseManager = manager });
			liste.Show();
			eintraege = null;
			// Polls for up to 30 seconds in 20 ms steps, pumping messages so the form can load. It
			// stops once the grid's BindingSource exposes a DataView whose table has a row with
			// the requested TagesDrucklisteID. On timeout the table may be null or lack the row,
			// and the caller's Select or Single then fails.
			for (var ende = DateTime.Now.AddSeconds(30); DateTime.Now < ende && (eintraege == null || eintraege.Select("[TagesDrucklisteID] = " + eintrag).Length == 0); Thread.Sleep(20))
			{
				Application.DoEvents();
				// If any of these casts yields null, eintraege stays null and the loop keeps
				// going.
				eintraege = ((Feld<DataGridView>(liste, "DGVMain").DataSource as BindingSource)?.List as DataView)?.Table;
			}
			return liste;
		}

		/// <summary>
		/// Öffnet ZahlungsVorgangDiskret mit der Konfiguration (wie der Menüeintrag KIT.ZahlungsVorgangDiskret.&lt;Konfiguration&gt;) und den
		/// Parametern des Aufrufs, führt die Schritte aus, schließt die Maske mit OK (lehnt sie das ab: bricht ab) und gibt die
		/// Meldungen zurück, die sie zeigte (jeweils mit OK geschlossen).
		/// </summary>
		private List<string> Bedienen(string konfiguration, object[] parameter, Func<Form, Action[]> bedienung)
		{
			// Filled on the dialog thread by the timer and read only after Join.
			var meldungen = new List<string>();
			Exception fehler = null;
			// Captured here and set again inside the new thread, so the form sees the same
			// principal as the test thread.
			var angemeldet = Thread.CurrentPrincipal;
			var faden = new Thread(() =>
			{
				try
				{
					Thread.CurrentPrincipal = angemeldet;
					// Eingaben wie an einem deutschen Arbeitsplatz (Dezimalkomma).
					Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
					Type typ = Assembly.LoadFrom(Path.Combine(HinterDerLizenz.Testordner, "Plugins", "KIT_Zahlungsverkehr", "IxvoTia.Wo5.Zahlungsverkehr.dll"))
						.GetType("IxvoTia.Wo5.Zahlungsverkehr.ZahlungsVorgangDiskret", true);
					// The manager and the form are disposed when the dialog returns, whether it
					// closed with OK or Cancel.
					using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
					using (var maske = (Form)Activator.CreateInstance(typ, parameter))
					{
						// The configuration is the part after the plugin name of the menu entry,
						// e.g. "NeuVonTemplate+SEPA-Überweisung". The parameter array goes to the
						// form's constructor: it is empty for a new record, and holds a typed key
						// and null for a copy.
						var init = (PluginHostInfo.PluginInitInfo)typeof(PluginHostInfo.PluginInitInfo).GetConstructors(Intern).Single(c => c.GetParameters().Length == 4)
							.Invoke(new object[] { "KIT", "ZahlungsVorgangDiskret", konfiguration, null });
						((IxvoTia.OfficeKit.GUIBase.BaseForms.KitPluginForm)maske).Initialize(init, new FrameworksGlobalObjects { DataBaseManager = manager });
						// The test's steps run in order and are followed by a final step. That
						// step validates all child controls so pending bindings commit, then sets
						// DialogResult OK, which closes the modal form if the form accepts.
						var schritte = new Queue<Action>(bedienung(maske));
						schritte.Enqueue(() => { maske.ValidateChildren(); maske.DialogResult = DialogResult.OK; });
						// Ticks on the dialog's own message loop every 200 ms. Each tick does at
						// most one thing: close a shown message box, post the next step through
						// BeginInvoke, or queue the cancel step once the OK step has left the form
						// visible.
						var uhr = new System.Windows.Forms.Timer { Interval = 200 };
						uhr.Tick += (s, e) =>
						{
							// Message boxes are checked first, so a box opened by a step is
							// recorded and closed with OK before the next step runs. Its text is
							// read from the private field msgbox_text.
							var meldung = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
							if (meldung != null)
							{
								meldungen.Add((string)meldung.GetType().GetField("msgbox_text", Intern).GetValue(meldung));
								meldung.DialogResult = DialogResult.OK;
							}
							else if (schritte.Count > 0 && maske.Visible)
								maske.BeginInvoke(schritte.Dequeue());
							else if (schritte.Count == 0 && maske.Visible)
							{
								// Lehnte die Maske das Schließen mit OK ab, bricht der Benutzer ab (außerhalb des Takts: eine Meldung
								// darin hielte die Uhr an).
								schritte.Enqueue(() => { maske.DialogResult = DialogResult.Cancel; maske.Close(); });
							}
						};
						uhr.Start();
						// ShowDialog blocks this thread in a modal loop that keeps the timer
						// ticking, and returns once a step sets DialogResult.
						maske.ShowDialog();
						uhr.Dispose();
					}
				}
				catch (Exception e) { fehler = e; }
			});
			// Windows Forms dialogs need a single-threaded apartment. A separate thread also lets
			// Join put a two-minute limit on a hanging form.
			faden.SetApartmentState(ApartmentState.STA);
			faden.Start();
			Assert.True(faden.Join(TimeSpan.FromMinutes(2)), "ZahlungsVorgangDiskret hängt");
			if (fehler != null)
				throw new InvalidOperationException("ZahlungsVorgangDiskret", fehler);
			return meldungen;
		}

		/// <summary>Wie ein Benutzer: ins Feld gehen und den Text eingeben (beim Verlassen übernimmt die Bindung ihn).</summary>
		private static void Eingeben(Control feld, string text)
		{
			// Focus comes first so that moving the focus away in a later step commits the text
			// through the binding. The last field entered therefore needs another step that moves
			// the focus.
			feld.Focus();
			feld.Text = text;
		}

		/// <summary>
		/// Die Personensuche der Maske (Kunde) findet person mit ihrem Konto: das Ergebnis geht durch ihre eigene Übernahme
		/// (Adresse, Konto, SearchSuccessful), wie es die Suche liefert.
		/// </summary>
		private static void Gefunden(Control suche, int person, string inhaber, string iban, string bic)
		{
			// Builds the result set the search would deliver: a TPerson table with ID and company,
			// and a TZahlungsverkehrKonto table with holder, IBAN and BIC, one row each.
			var ergebnis = new SimmoTech.Utils.Data.FastSerializableDataSet();
			DataTable personen = ergebnis.Tables.Add("TPerson");
			personen.Columns.Add("PersonID", typeof(int));
			personen.Columns.Add("Firma");
			personen.Rows.Add(person, inhaber);
			DataTable konten = ergebnis.Tables.Add("TZahlungsverkehrKonto");
			foreach (string spalte in new[] { "Inhaber", "IBAN", "BIC" })
				konten.Columns.Add(spalte);
			konten.Rows.Add(inhaber, iban, bic);
			var infos = new IxvoTia.OfficeKit.Shared.DataBaseSearch.SearchResultInfos { ResultSet = ergebnis, Action = IxvoTia.OfficeKit.Shared.DataBaseSearch.RequestedAction.VIEW };
			// Calls the control's private handler directly with a null sender and a VIEW action,
			// so the form's own code takes over the address, the account and the success flag.
			suche.GetType().GetMethod("_SearchComponent_FullSearchTrigger_SearchResultDataAvailable", Intern).Invoke(suche,
				new object[] { null, new IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventArgs(infos) });
		}

		[Fact]
		public void SEPA_Ueberweisung_anlegen_und_speichern()
		{
			// Supplier person of this test; its ID must come back as PersonID_Fremd.
			int lieferant;
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
				lieferant = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "NachName", "Firma", "Geloescht" }, new object[] { 3, "Holz", "Holz KG", false }, true, false);
			// The steps are: search result, amount, two purpose lines, then focus on Datum only to
			// commit VZweck2. Under de-DE, "123,45" is parsed as 123.45.
			var meldungen = Bedienen("NeuVonTemplate+SEPA-Überweisung", new object[0], maske => new Action[]
			{
				() => Gefunden(Feld<Control>(maske, "Kunde"), lieferant, "Holz KG", "DE02120300000000202051", "BYLADEM1001"),
				() => Eingeben(Feld<Control>(maske, "Betrag"), "123,45"),
				() => Eingeben(Feld<Control>(maske, "VZweck1"), "Rechnung 4711"),
				() => Eingeben(Feld<Control>(maske, "VZweck2"), "Kunde 99"),
				() => Feld<Control>(maske, "Datum").Focus(),
			});
			Assert.Empty(meldungen);

			// The newest row by ID is taken as the one this save created.
			DataTable vorgang = Db.Tabelle(erst.MandantDb, "SELECT * FROM [TZahlungsverkehrVorgang] WHERE [ZahlungsverkehrVorgangID]=(SELECT MAX([ZahlungsverkehrVorgangID]) FROM [TZahlungsverkehrVorgang])");
			DataRow zeile = vorgang.Rows[0];
			Assert.Equal(11, Convert.ToInt32(zeile["ZahlungsverkehrVorgangTyp_FixedChoiceID"]));
			// The own side must match the constructor's default account, although no step chose an
			// account.
			Assert.Equal(konto, Convert.ToInt32(zeile["ZahlungsverkehrKontoID_Eigen"]));
			Assert.Equal("DE89370400440532013000", zeile["EIBAN"]);
			Assert.Equal("COBADEFFXXX", zeile["EBIC"]);
			Assert.Equal(123.45m, Convert.ToDecimal(zeile["Betrag"]));
			// Der Empfänger aus der Personensuche.
			Assert.Equal(lieferant, Convert.ToInt32(zeile["PersonID_Fremd"]));
			Assert.Equal("Holz KG", zeile["FKontoInhaber"]);
			Assert.Equal("DE02120300000000202051", zeile["FIBAN"]);
			Assert.Equal("BYLADEM1001", zeile["FBIC"]);
			DataTable zwecke = Db.Tabelle(erst.MandantDb, $"SELECT [ZeilenNummer],[VerwendungsZweck] FROM [TZahlungsverkehrVorgangDetail] WHERE [ZahlungsverkehrVorgangID]={zeile["ZahlungsverkehrVorgangID"]} ORDER BY [ZeilenNummer]");
			// The detail rows, ordered by ZeilenNummer, must hold VZweck1 and then VZweck2.
			Assert.Equal(new[] { "Rechnung 4711", "Kunde 99" }, zwecke.Rows.Cast<DataRow>().Select(r => (string)r["VerwendungsZweck"]));
		}

		/// <summary>
		/// Job: die Tages-Eigenüberweisungsliste (Plugin KIT.EigenueberweisungTagesliste.Allgemein) zeigt die Rechnungen des Tages
		/// (TTagesDruckliste Typ 2 mit ihrem Vorgang, wie der Druck einer Rechnung mit dem Zusatz „In Tageseigenüberweisungsliste“
		/// sie einträgt: die Vorgangsmaske steht nicht im Baum); ein Eintrag von vorgestern wird beim Öffnen entfernt. Der Druck der
		/// angehakten Zeile mit dem eigenen Konto geht über ZahlungsVorgangDiskret (Serie) an den Druck-Manager, der Stand-in der
		/// Engine schreibt den Vordruck.
		/// </summary>
		[Fact]
		public void Tagesliste_druckt_die_Eigenueberweisungen_des_Tages()
		{
			// A random six-hex-digit invoice number keeps this run's print output apart from any
			// other.
			string nummer = "R-" + Guid.NewGuid().ToString("N").Substring(0, 6);
			int heute, alt;
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
			{
				int rechnung = db.InsertData("TVorgang", new[] { "VorgangTyp_FixedChoiceID", "PersonID_Eigen", "Datum", "VorgangNummer", "PersonNummer", "BetragZahlung", "Firma", "Strasse", "PLZ", "Ort", "Geloescht" },
					new object[] { 4, eigen, DateTime.Today, nummer, "K-77", 99.5m, "Kunde AG", "Hauptstraße 1", "12345", "Musterstadt", false }, true, false);
				string[] spalten = { "TagesDrucklisteTyp_FixedChoiceID", "PersonID_Eigen", "VorgangID", "Datum" };
				// Two entries for the same invoice: one dated today and one two days back, which
				// the list must drop when it opens.
				heute = db.InsertData("TTagesDruckliste", spalten, new object[] { 2, eigen, rechnung, DateTime.Today }, true, false);
				alt = db.InsertData("TTagesDruckliste", spalten, new object[] { 2, eigen, rechnung, DateTime.Today.AddDays(-2) }, true, false);
			}
			var meldungen = new List<string>();
			// Set one second before the start, so output written from now on falls after the
			// cut-off passed to Druckausgabe.
			DateTime beginn = DateTime.Now.AddSeconds(-1);
			using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
			using (PrintManager.DruckTests.Druckumgebung(erst, manager, meldungen, dialog => { }))
			{
				PrintManager.DruckTests.Ausliefern();
				Form liste = TageslisteOeffnen(manager, heute, out DataTable eintraege);
				DataRow zeile = eintraege.Select("[TagesDrucklisteID] = " + heute).Single();
				Assert.Equal(nummer, zeile["RechnungsNr"]);
				Assert.Empty(eintraege.Select("[TagesDrucklisteID] = " + alt));
				// Without any choice by the user, the list must preselect the default account from
				// TPersonEigenZusaetze.
				Assert.Equal(konto, ((ComboBox)Feld<Control>(liste, "EigenesKonto")).SelectedValue);
				// Setting this column to true ticks the row. CmdPrint_Execute is then invoked
				// directly with a null sender.
				zeile["_vw_f_X"] = true;
				liste.GetType().GetMethod("CmdPrint_Execute", Intern).Invoke(liste, new object[] { null, EventArgs.Empty });
				liste.Close();
			}
			// The message list handed to the print environment must still be empty after opening
			// and printing.
			Assert.Empty(meldungen);
			// Der Vordruck: Zahler (Anschrift der Rechnung), eigenes Konto als Empfänger, Betrag und Verwendungszweck aus der Rechnung.
			string vordruck = PrintManager.DruckTests.Druckausgabe(beginn, nummer);
			Assert.NotNull(vordruck);
			Assert.Contains("Dokument.Spezialdaten.VZweck1 = Rechnungs-Nr.: " + nummer, vordruck);
			Assert.Contains("Dokument.Spezialdaten.VZweck2 = Kunden-Nr.: K-77", vordruck);
			Assert.Contains("TZahlungsverkehrVorgang.FFirma = Kunde AG", vordruck);
			Assert.Contains("TZahlungsverkehrVorgang.EIBAN = DE89370400440532013000", vordruck);
			// Contains matches this as a prefix, so the amount 99.5 passes whether it is printed
			// as 99,5 or as 99.5.
			Assert.Contains("TZahlungsverkehrVorgang.Betrag = 99", vordruck);
		}

		/// <summary>
		/// Die Tagesliste mit einer Rechnung ohne Kundennummer: der Vordruck nimmt den Kunden des Eintrags als Zahler, und eine Zeile
		/// „Kunden-Nr.:“ ohne Nummer steht nicht im Verwendungszweck.
		/// </summary>
		[Fact]
		public void Tagesliste_ohne_Kundennummer_druckt_den_Kunden_ohne_leere_Zeile()
		{
			string nummer = "R-" + Guid.NewGuid().ToString("N").Substring(0, 6);
			int kunde, heute;
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
			{
				// Customer whose ID the print must show as Person(Fremd). No TPersonFremdZusaetze
				// row is inserted, so this customer has no customer number.
				kunde = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "NachName", "Firma", "Geloescht" }, new object[] { 2, "Kunz", "Kunz OHG", false }, true, false);
				int rechnung = db.InsertData("TVorgang", new[] { "VorgangTyp_FixedChoiceID", "PersonID_Eigen", "PersonID_Fremd", "Datum", "VorgangNummer", "BetragZahlung", "Firma", "Geloescht" },
					new object[] { 4, eigen, kunde, DateTime.Today, nummer, 12m, "Kunz OHG", false }, true, false);
				heute = db.InsertData("TTagesDruckliste", new[] { "TagesDrucklisteTyp_FixedChoiceID", "PersonID_Eigen", "PersonID_Fremd", "VorgangID", "Datum" },
					new object[] { 2, eigen, kunde, rechnung, DateTime.Today }, true, false);
			}
			var meldungen = new List<string>();
			DateTime beginn = DateTime.Now.AddSeconds(-1);
			using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
			using (PrintManager.DruckTests.Druckumgebung(erst, manager, meldungen, dialog => { }))
			{
				PrintManager.DruckTests.Ausliefern();
				Form liste = TageslisteOeffnen(manager, heute, out DataTable eintraege);
				foreach (DataRow zeile in eintraege.Rows)
					zeile["_vw_f_X"] = (int)zeile["TagesDrucklisteID"] == heute;
				liste.GetType().GetMethod("CmdPrint_Execute", Intern).Invoke(liste, new object[] { null, EventArgs.Empty });
				liste.Close();
			}
			Assert.Empty(meldungen);
			string vordruck = PrintManager.DruckTests.Druckausgabe(beginn, nummer);
			Assert.NotNull(vordruck);
			Assert.Contains("TZahlungsverkehrVorgang.Person(Fremd) = " + kunde, vordruck);
			// A "Kunden-Nr.:" line without a number must not appear at all.
			Assert.DoesNotContain("Kunden-Nr.:", vordruck);
		}

		/// <summary>Eigene Daten ohne Zeile der Zusätze (kein Standardkonto): die Tagesliste bietet ihre Konten doch zur Wahl an.</summary>
		[Fact]
		public void Tagesliste_ohne_Standardkonto_bietet_die_eigenen_Konten_an()
		{
			int heute;
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
			{
				// Removes the default-account row, so the list has no preselected account; the
				// account itself stays.
				db.ExecuteQueryExt("DELETE FROM [TPersonEigenZusaetze] WHERE [PersonID]=@param0", eigen);
				int rechnung = db.InsertData("TVorgang", new[] { "VorgangTyp_FixedChoiceID", "PersonID_Eigen", "Datum", "VorgangNummer", "BetragZahlung", "Geloescht" },
					new object[] { 4, eigen, DateTime.Today, "R-" + Guid.NewGuid().ToString("N").Substring(0, 6), 5m, false }, true, false);
				heute = db.InsertData("TTagesDruckliste", new[] { "TagesDrucklisteTyp_FixedChoiceID", "PersonID_Eigen", "VorgangID", "Datum" }, new object[] { 2, eigen, rechnung, DateTime.Today }, true, false);
			}
			using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
			using (PrintManager.DruckTests.Druckumgebung(erst, manager, new List<string>(), dialog => { }))
			{
				Form liste = TageslisteOeffnen(manager, heute, out _);
				var konten = (ComboBox)Feld<Control>(liste, "EigenesKonto");
				// If the combo box did not list konto, SelectedValue would not read back as konto.
				konten.SelectedValue = konto;
				object gewaehlt = konten.SelectedValue;
				// Closed before the assertion, so the form does not stay open when the assertion
				// fails.
				liste.Close();
				Assert.Equal(konto, gewaehlt);
			}
		}

		[Fact]
		public void Ohne_eigenes_Konto_wird_nicht_gespeichert()
		{
			// Row count before the run, compared afterwards to show that nothing was saved.
			int vorher = Db.Tabelle(erst.MandantDb, "SELECT * FROM [TZahlungsverkehrVorgang]").Rows.Count;
			// Clearing the own account with SelectedIndex -1 after entering an amount makes the
			// form refuse the final OK step. The timer in Bedienen then records the message and
			// cancels.
			var meldungen = Bedienen("NeuVonTemplate+SEPA-Überweisung", new object[0], maske => new Action[]
			{
				() => Eingeben(Feld<Control>(maske, "Betrag"), "10,00"),
				() => ((ComboBox)Feld<Control>(maske, "EigenesKonto")).SelectedIndex = -1,
			});
			// The refusal message must be the first one recorded.
			Assert.Contains("gespeichert werden kann muß mindestens ein eigenes Konto ausgewählt werden.", meldungen.First());
			Assert.Equal(vorher, Db.Tabelle(erst.MandantDb, "SELECT * FROM [TZahlungsverkehrVorgang]").Rows.Count);
		}

		[Fact]
		public void Neu_als_Kopie_gibt_einen_zweiten_Auftrag()
		{
			// The original record is dated, marked as printed and has one purpose line. Its
			// supplier has a number in TPersonFremdZusaetze.
			int original;
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
			{
				int lieferant = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "NachName", "Firma", "Geloescht" }, new object[] { 3, "Holz", "Holz KG", false }, true, false);
				db.InsertData("TPersonFremdZusaetze", new[] { "PersonID", "Nummer" }, new object[] { lieferant, "L-1" }, true, false);
				original = db.InsertData("TZahlungsverkehrVorgang", new[] { "ZahlungsverkehrVorgangTyp_FixedChoiceID", "BenutzerID", "Waehrung_FixedChoiceID",
					"ZahlungsverkehrKontoID_Eigen", "EKontoInhaber", "EIBAN", "EBIC", "PersonID_Fremd", "FFirma", "FIBAN", "FBIC", "Datum", "Betrag", "Geloescht", "Gedruckt" },
					new object[] { 11, 1, 1, konto, "Muster GmbH", "DE89370400440532013000", "COBADEFFXXX", lieferant, "Holz KG", "DE02120300000000202051", "BYLADEM1001",
						new DateTime(2026, 12, 1), 250.0m, false, true }, true, false);
				db.InsertData("TZahlungsverkehrVorgangDetail", new[] { "ZahlungsverkehrVorgangID", "ZeilenNummer", "VerwendungsZweck" }, new object[] { original, 1, "Rechnung 815" }, true, false);
			}

			string gezeigt = null;
			// The constructor arguments are the original's typed key and null. The single step
			// reads the IBAN shown by the Kunde control while the form is open, before OK saves
			// the copy.
			var meldungen = Bedienen("NeuAlsKopie+SEPA-Überweisung", new object[] { new TypedTableTypedKey<TZahlungsverkehrVorgang, int>(original), null }, maske => new Action[]
			{
				() => { var kunde = Feld<Control>(maske, "Kunde"); gezeigt = (string)kunde.GetType().GetProperty("IBAN").GetValue(kunde); },
			});
			Assert.Empty(meldungen);
			// Die Personensuche zeigt den Empfänger der Kopie.
			Assert.Equal("DE02120300000000202051", gezeigt);

			// The copy is found as any row other than the original that carries the supplier's
			// IBAN.
			DataTable kopie = Db.Tabelle(erst.MandantDb, $"SELECT * FROM [TZahlungsverkehrVorgang] WHERE [ZahlungsverkehrVorgangID]<>{original} AND [FIBAN]='DE02120300000000202051'");
			Assert.Equal(1, kopie.Rows.Count);
			DataRow zeile = kopie.Rows[0];
			Assert.Equal(250m, Convert.ToDecimal(zeile["Betrag"]));
			Assert.Equal("Holz KG", zeile["FFirma"]);
			Assert.Equal("DE89370400440532013000", zeile["EIBAN"]);
			// Eine Kopie ist noch nicht datiert und nicht gedruckt.
			Assert.True(zeile["Datum"] is DBNull);
			Assert.False(Convert.ToBoolean(zeile["Gedruckt"]));
			DataTable zwecke = Db.Tabelle(erst.MandantDb, $"SELECT [VerwendungsZweck] FROM [TZahlungsverkehrVorgangDetail] WHERE [ZahlungsverkehrVorgangID]={zeile["ZahlungsverkehrVorgangID"]}");
			// The purpose line must be copied as a detail row of the new record.
			Assert.Equal("Rechnung 815", zwecke.Rows.Cast<DataRow>().Single()["VerwendungsZweck"]);
		}
	}
}
