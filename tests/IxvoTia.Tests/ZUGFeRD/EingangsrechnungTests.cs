using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.Stubs.Mustang;
using IxvoTia.Tests.Framework;
using static IxvoTia.Tests.Framework.ImPlugin;
using Xunit;

namespace IxvoTia.Tests.ZUGFeRD
{
	/// <summary>
	/// Eine E-Rechnung als Eingangsrechnung einlesen, im laufenden Programm hinter der Lizenz: "E-Rechnung einlesen" (019
	/// VorgangEingang, NeuVonTemplate+ERechnung) aus dem Hauptmenü, Schaltfläche "E-Rechnung einlesen...", die Datei im
	/// Dateidialog; die Maske ruft den Dienst "Import" des ZUGFeRD-Druckers (Plug-in KIT_ZUGFeRD, E-Rechnungsdienst ohne
	/// Einstellung: dieser Rechner, Port 8080, hier der Stand-in), prüft, zeigt und ordnet den Lieferanten zu; der Test
	/// bestätigt ihre Fenster. Gespeichert steht die Eingangsrechnung mit Lieferant, MWSt-Aufstellung und Beträgen im Mandanten.
	/// </summary>
	[Collection("Programm")]
	public class EingangsrechnungTests : IDisposable
	{
		private const BindingFlags Intern = BindingFlags.NonPublic | BindingFlags.Instance;
		private readonly HinterDerLizenz programm;
		public EingangsrechnungTests(HinterDerLizenz programm) { this.programm = programm; }

		/// <summary>Was der Test offen ließ, wird geschlossen (sonst bliebe das Hauptmenü für die folgenden Tests blockiert).</summary>
		public void Dispose()
		{
			for (int i = 0; i < 20; i++, Thread.Sleep(200))
				try { programm.Lauf.ImFenster("VorgangEingang", Schliessen, TimeSpan.Zero, nurAnstossen: true); }
				catch (TimeoutException) { return; }
		}

		/// <summary>Schließt ein offenes Fenster über der Maske (Abbrechen, Nein), sonst die Maske.</summary>
		private static string Schliessen(Form maske)
		{
			Form oben = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != maske && f.Visible && f.GetType().Name != "Menu");
			if (oben != null)
				oben.DialogResult = oben.GetType().Name == "MessageBoxForm" ? DialogResult.No : DialogResult.Cancel;
			else
				maske.Close();
			return null;
		}

		/// <summary>In der Maske: "E-Rechnung einlesen..." (öffnet modal den Dateidialog).</summary>
		private static string Einlesen(Form maske)
		{
			((IButtonControl)Feld(maske, "BtnERechnung")).PerformClick();
			return null;
		}

		/// <summary>
		/// In der Domäne der Maske: das oberste sichtbare Fenster über ihr bedienen. Dateidialog: die Datei (Argument) wählen,
		/// sobald seine Schaltfläche bereit ist; Meldung, Vorschau, Lieferantenwahl: die erste Schaltfläche (OK/Ja, mit der
		/// ersten Zeile). Gibt zurück, was es tat ("" nichts).
		/// </summary>
		private static string Bedienen(Form maske)
		{
			Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != maske && f.Visible && f.GetType().Name != "Menu");
			switch (dialog?.GetType().Name)
			{
				case "DialogForm":
					return DateiWaehlen(dialog, Programmlauf.Argument) ? "Datei" : "";
				case "MessageBoxForm":
					string text = (string)dialog.GetType().GetField("msgbox_text", Intern).GetValue(dialog);
					dialog.DialogResult = text.Contains("annehmen") ? DialogResult.Yes : DialogResult.OK;
					return "Meldung: " + text;
				case null:
					return "";
				case "GridWindow":
					// Die erste Zeile: der gefundene Lieferant; dahinter der Text über der Liste.
					var zeilen = (DataGridView)dialog.GetType().GetField("grid", Intern).GetValue(dialog);
					zeilen.CurrentCell = zeilen.Rows[0].Cells[0];
					dialog.DialogResult = DialogResult.OK;
					return "Lieferant: " + string.Join(";", zeilen.Rows.Cast<DataGridViewRow>().Select(z => ((DataRowView)z.DataBoundItem)["Erfolgreiche Suchen"]))
						+ " / " + dialog.Controls.OfType<Label>().Single().Text;
				default:
					dialog.DialogResult = DialogResult.OK;
					return dialog.GetType().Name + ": " + dialog.Text;
			}
		}

		/// <summary>Was die Maske zeigt: Rechnungsnummer|Lieferant (PersonID)|Zahlbetrag|MWSt-Zeilen (Netto/Satz/Brutto).</summary>
		private static string Gezeigt(Form maske)
		{
			object lieferant = Feld(maske, "Lieferant");
			var daten = (DataSet)maske.GetType().GetProperty("WorkingDataSet", Intern | BindingFlags.Public).GetValue(maske);
			return string.Format(CultureInfo.InvariantCulture, "{0}|{1}|{2:0.00}|{3}", ((Control)Feld(maske, "RechnungsNummer")).Text, lieferant.GetType().GetProperty("PersonID").GetValue(lieferant),
				((dynamic)Feld(maske, "Zahlbetrag")).ValueText, string.Join(";", daten.Tables["TVorgangEingangDetail"].Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted)
					.Select(r => string.Format(CultureInfo.InvariantCulture, "{0:0.00}/{1}/{2:0.00}", r["_vewcy2_Netto"], r["_vewprc_MWSt"], r["_vewcy2_Brutto"]))));
		}

		/// <summary>Speichert mit dem Befehl OK der Maske.</summary>
		private static string Ok(Form maske)
		{
			((dynamic)Feld(maske, "CmdOk")).PerformExecute();
			return null;
		}

		private static string Offen(Form f) => string.Join(", ", Application.OpenForms.Cast<Form>().Select(x => x.GetType().Name + ":" + x.Visible));

		/// <summary>
		/// Liest die Datei über die Maske ein und bedient ihre Fenster, bis sie zeigt, was erwartet ist (siehe Gezeigt);
		/// speichert. Gibt die Fenster zurück, die der Test bediente.
		/// </summary>
		private List<string> EinlesenUndSpeichern(string datei, string erwartet) => EinlesenUndSpeichern(datei, () => erwartet);

		private List<string> EinlesenUndSpeichern(string datei, Func<string> erwartet)
		{
			programm.Lauf.MenueeintragOeffnen("E-Rechnung einlesen (neu)");
			programm.Lauf.ImFenster("VorgangEingang", Einlesen, nurAnstossen: true);
			var bedient = new List<string>();
			string gezeigt = null;
			// Höchstens zwei Minuten je Schritt: ein Fenster, das nicht antwortet, hält sonst jeden Aufruf zwei Minuten auf.
			DateTime bis = DateTime.Now.AddMinutes(2);
			for (; DateTime.Now < bis && gezeigt != erwartet(); Thread.Sleep(100))
			{
				string schritt = programm.Lauf.ImFenster("VorgangEingang", Bedienen, argument: datei);
				if (schritt != "")
					bedient.Add(schritt);
				else
					gezeigt = programm.Lauf.ImFenster("VorgangEingang", Gezeigt);
			}
			Assert.True(gezeigt == erwartet(), gezeigt + " / " + string.Join(" | ", bedient) + " / " + programm.Lauf.ImFenster("VorgangEingang", Offen));
			programm.Lauf.ImFenster("VorgangEingang", Ok, nurAnstossen: true);
			for (bis = DateTime.Now.AddMinutes(2); DateTime.Now < bis; Thread.Sleep(200))
			{
				try { string schritt = programm.Lauf.ImFenster("VorgangEingang", Bedienen, TimeSpan.Zero); if (schritt != "") bedient.Add(schritt); }
				catch (TimeoutException) { return bedient; }
			}
			throw new TimeoutException("Eingangsrechnung bleibt offen: " + gezeigt + " / " + string.Join(" | ", bedient));
		}

		/// <summary>Liest die Datei über die Maske ein, bis sie eine Meldung zeigt, und schließt sie; gibt die bedienten Fenster zurück.</summary>
		private string OhneDienstEinlesen(string datei)
		{
			programm.Lauf.MenueeintragOeffnen("E-Rechnung einlesen (neu)");
			programm.Lauf.ImFenster("VorgangEingang", Einlesen, nurAnstossen: true);
			var bedient = new List<string>();
			for (DateTime bis = DateTime.Now.AddMinutes(2); DateTime.Now < bis && !bedient.Any(b => b.StartsWith("Meldung")); Thread.Sleep(100))
			{
				string schritt = programm.Lauf.ImFenster("VorgangEingang", Bedienen, argument: datei);
				if (schritt != "")
					bedient.Add(schritt);
			}
			UngespeichertSchliessen();
			return string.Join(" | ", bedient);
		}

		/// <summary>Ein Lieferant, wie ihn die Zuordnung nach seiner USt-IdNr. findet.</summary>
		private int Lieferant(string firma, string ustId)
		{
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				if (!db.TestExistance("TPersonTyp_FixedChoice", new[] { "PersonTyp_FixedChoiceID" }, 3))
					db.InsertData("TPersonTyp_FixedChoice", new[] { "PersonTyp_FixedChoiceID", "Bezeichnung" }, new object[] { 3, "Lieferant" }, false, true);
				int lieferant = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "Firma", "UStIdNr", "Geloescht" }, new object[] { 3, firma, ustId, false }, true, false);
				db.InsertData("TPersonFremdZusaetze", new[] { "PersonID", "Nummer" }, new object[] { lieferant, 70000 + lieferant }, true, false);
				return lieferant;
			}
		}

		/// <summary>
		/// Die von Hand gemachte E-Rechnung (eine Position, 19 %) und die, die der Druckdienst für eine Rechnung mit zwei
		/// Positionen schreibt: je Lieferant, MWSt-Aufstellung, Zahlbetrag und Rechnungsnummer in der Maske und gespeichert.
		/// </summary>
		[Fact]
		public void Von_Hand_gemachte_und_geschriebene_E_Rechnung_als_Eingangsrechnung_einlesen_und_speichern()
		{
			int papier = Lieferant("Papier Lieferant KG", "DE111222333"), eigen = Lieferant("Eigen AG", "DE123456789");
			string vonHand = Path.Combine(programm.Lauf.Ordner, "L-77.xml"), geschrieben = Path.Combine(programm.Lauf.Ordner, "RE-2026-0042.xml");
			File.WriteAllText(vonHand, EinlesenTests.VonHand.Replace("20261130", DateTime.Today.ToString("yyyyMMdd")));

			// Ohne E-Rechnungsdienst: die Maske meldet, dass er nicht erreichbar ist (vorher ein unbehandelter Fehler: „The constructor to
			// deserialize an object of type 'System.Net.Http.HttpRequestException' was not found“).
			Assert.Contains("Meldung: Anmeldung beim Validierungsservice aktuell nicht möglich", OhneDienstEinlesen(vonHand));

			var bedient = new List<string>();
			using (Stand_in("http://localhost:8080/"))
			using (Stand_in("http://localhost:18431/"))
			{
				ERechnungTests.ERechnung(ERechnungTests.Rechnung(), ERechnungsdienst.Anmelden(programm.Lauf.MandantDb, programm.Lauf.BenutzerDb)).Save(geschrieben);
				bedient.AddRange(EinlesenUndSpeichern(vonHand, $"L-77|{papier}|59.50|50.00/0.19/59.50"));
				bedient.AddRange(EinlesenUndSpeichern(geschrieben, $"RE-2026-0042|{eigen}|261.80|220.00/0.19/261.80"));
			}

			foreach (var (lieferant, nummer, zahlbetrag, netto) in new[] { (papier, "L-77", 59.50m, 50m), (eigen, "RE-2026-0042", 261.80m, 220m) })
			{
				DataTable kopf = Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [VorgangEingangID],[RechnungsNummer],[BetragZahlung] FROM [TVorgangEingang] WHERE [PersonID_Fremd]={lieferant}");
				Assert.True(kopf.Rows.Count == 1, string.Join(" | ", bedient));
				Assert.Equal(nummer, kopf.Rows[0]["RechnungsNummer"]);
				Assert.Equal(zahlbetrag, Convert.ToDecimal(kopf.Rows[0]["BetragZahlung"]));
				DataTable mwst = Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [Netto_Betrag],[MWSt] FROM [TVorgangEingangDetail] WHERE [VorgangEingangID]={kopf.Rows[0]["VorgangEingangID"]}");
				Assert.Equal(netto, Convert.ToDecimal(Assert.Single(mwst.Rows.Cast<DataRow>())["Netto_Betrag"]));
			}
		}

		/// <summary>
		/// Ein Rechnungssteller, den die Zuordnung nicht findet: "Rechnungssteller neu anlegen" legt ihn mit den Daten der
		/// E-Rechnung als Lieferanten an (Firma, Ort, Nummer), die Maske zeigt ihn, gespeichert steht die Eingangsrechnung mit ihm.
		/// </summary>
		[Fact]
		public void E_Rechnung_eines_unbekannten_Rechnungsstellers_legt_ihn_als_Lieferanten_an()
		{
			string datei = Path.Combine(programm.Lauf.Ordner, "L-78.xml");
			File.WriteAllText(datei, EinlesenTests.VonHand.Replace("20261130", DateTime.Today.ToString("yyyyMMdd")).Replace("L-77", "L-78")
				.Replace("Papier Lieferant KG", "Neu Lieferant GmbH").Replace("DE111222333", "DE444555666"));
			// Der neue Lieferant ist die jüngste Person.
			Func<object> neu = () => Db.Tabelle(programm.Lauf.MandantDb, "SELECT MAX([PersonID]) FROM [TPerson]").Rows[0][0];

			List<string> bedient;
			using (Stand_in("http://localhost:8080/"))
				bedient = EinlesenUndSpeichern(datei, () => $"L-78|{neu()}|59.50|50.00/0.19/59.50");

			DataRow lieferant = Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [Firma],[Ort],[PersonTyp_FixedChoiceID] FROM [TPerson] WHERE [PersonID]={neu()}").Rows[0];
			Assert.True("Neu Lieferant GmbH".Equals(lieferant["Firma"]), string.Join(" | ", bedient));
			Assert.Equal("Hamburg", lieferant["Ort"]);
			Assert.Equal(3, Convert.ToInt32(lieferant["PersonTyp_FixedChoiceID"]));
			// Mit Lieferantennummer (die Zuordnung findet nur Personen mit Zusätzen).
			Assert.NotEqual("", Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [Nummer] FROM [TPersonFremdZusaetze] WHERE [PersonID]={neu()}").Rows[0][0].ToString());
			Assert.Equal("L-78", Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [RechnungsNummer] FROM [TVorgangEingang] WHERE [PersonID_Fremd]={neu()}").Rows[0][0]);
		}

		/// <summary>
		/// "E-Rechnung einlesen (neu)": eine E-Rechnung eingelesen (die Zuordnung findet den Lieferanten nach seiner USt-IdNr.,
		/// danach steht er in der Maske), dann dieselbe noch einmal: der Lieferant im Fenster ist der einzige Treffer und passt
		/// auch zur USt-IdNr.; die Zuordnung fragt wie beim einen Treffer (vorher meldete sie mehrere Treffer, von denen keiner
		/// mit dem im Fenster Eingangsrechnung ausgewählten Lieferanten übereinstimme).
		/// </summary>
		[Fact]
		public void E_Rechnung_zum_Lieferanten_im_Fenster_noch_einmal_eingelesen()
		{
			int kontor = Lieferant("Kontor Lieferant OHG", "DE222333444");
			string datei = Path.Combine(programm.Lauf.Ordner, "L-79.xml"), erwartet = $"L-79|{kontor}|59.50|50.00/0.19/59.50";
			File.WriteAllText(datei, EinlesenTests.VonHand.Replace("20261130", DateTime.Today.ToString("yyyyMMdd")).Replace("L-77", "L-79")
				.Replace("Papier Lieferant KG", "Kontor Lieferant OHG").Replace("DE111222333", "DE222333444"));

			var zuordnungen = new List<string>();
			var bedient = new List<string>();
			using (Stand_in("http://localhost:8080/"))
			{
				programm.Lauf.MenueeintragOeffnen("E-Rechnung einlesen (neu)");
				for (int lesung = 1; lesung <= 2; lesung++)
				{
					programm.Lauf.ImFenster("VorgangEingang", Einlesen, nurAnstossen: true);
					string gezeigt = null;
					// Bis die Zuordnung dieser Lesung bedient ist und die Maske die Rechnung mit dem Lieferanten zeigt.
					for (DateTime bis = DateTime.Now.AddMinutes(2); DateTime.Now < bis && (zuordnungen.Count < lesung || gezeigt != erwartet); Thread.Sleep(100))
					{
						string schritt = programm.Lauf.ImFenster("VorgangEingang", Bedienen, argument: datei);
						if (schritt.StartsWith("Lieferant: "))
							zuordnungen.Add(schritt);
						if (schritt != "")
							bedient.Add(schritt);
						else if (zuordnungen.Count == lesung)
							gezeigt = programm.Lauf.ImFenster("VorgangEingang", Gezeigt);
					}
					Assert.True(gezeigt == erwartet, gezeigt + " / " + string.Join(" | ", bedient));
				}
			}
			UngespeichertSchliessen();

			Assert.StartsWith("Lieferant: USTIdNr;Daten aus E-Rechnung / Der Rechnungssteller wurde in der Datenbank gefunden.", zuordnungen[0]);
			// Die zweite Lesung mit dem Lieferanten im Fenster: derselbe Treffer, dazu die Auswahl im Fenster.
			Assert.True(zuordnungen[1].StartsWith("Lieferant: USTIdNr, Auswahl im Fenster;Daten aus E-Rechnung / Der Rechnungssteller wurde in der Datenbank gefunden."), zuordnungen[1]);
		}

		/// <summary>
		/// "Eingangsrechnung (neu)": der Anfang der Firma ins Suchfeld des Lieferanten getippt (Suche in Feld „Firma,PLZ“), das
		/// Auswahlfenster am Feld zeigt ihn, OK trägt ihn in die Maske (vorher suchte das Feld in der PLZ und fand nichts).
		/// </summary>
		[Fact]
		public void Lieferant_ueber_den_Anfang_seiner_Firma_im_Suchfeld_gewaehlt()
		{
			int lorenz = Lieferant("Lorenz Holz KG", "DE777888999");
			programm.Lauf.MenueeintragOeffnen("Eingangsrechnung (neu)");
			programm.Lauf.ImFenster("VorgangEingang", m => { Sichtbar((Control)Feld(Feld(m, "Lieferant"), "Suchfeld")).Text = "Lor"; return null; }, nurAnstossen: true);
			ImAuswahlfensterWaehlen("Firma", "Lorenz Holz KG");
			string person = null;
			for (int i = 0; i < 50 && person != lorenz.ToString(); i++, Thread.Sleep(200))
				person = programm.Lauf.ImFenster("VorgangEingang", m => ((dynamic)Feld(m, "Lieferant")).PersonID.ToString());
			Assert.Equal(lorenz.ToString(), person);
			UngespeichertSchliessen();
		}

		/// <summary>Im Auswahlfenster der Suche, sobald es die Zeile mit wert in spalte zeigt: die Zeile gewählt und OK.</summary>
		private void ImAuswahlfensterWaehlen(string spalte, string wert)
		{
			string gewaehlt = null;
			for (int i = 0; i < 100 && gewaehlt == null; i++, Thread.Sleep(200))
				gewaehlt = programm.Lauf.ImFenster("SearchWindow", f =>
				{
					string[] gesucht = Programmlauf.Argument.Split('|');
					Button ok = f.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().FirstOrDefault(b => b.Text == "OK");
					DataGridViewRow zeile = f.Controls.OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>().FirstOrDefault(z => Equals(z.Cells[gesucht[0]].Value, gesucht[1]));
					if (!f.Visible || ok == null || !ok.CanSelect || zeile == null)
						return null;
					Sichtbar(zeile.DataGridView).CurrentCell = zeile.Cells[gesucht[0]];
					Sichtbar(ok).PerformClick();
					return "gewählt";
				}, argument: spalte + "|" + wert);
			Assert.Equal("gewählt", gewaehlt);
			programm.Geschlossen("SearchWindow");
		}

		/// <summary>Schließt die Maske ungespeichert: „Wollen Sie wirklich abbrechen?“ mit Ja.</summary>
		private void UngespeichertSchliessen()
		{
			for (int i = 0; i < 20; i++, Thread.Sleep(200))
				try
				{
					programm.Lauf.ImFenster("VorgangEingang", m =>
					{
						Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
						if (box != null) box.DialogResult = DialogResult.Yes; else m.Close();
						return null;
					}, TimeSpan.Zero, nurAnstossen: true);
				}
				catch (TimeoutException) { break; }
		}

		/// <summary>Die Zelle der Spalte spalte in der Zeile zeile der Teilbeträge.</summary>
		private static DataGridViewCell Teilbetrag(Form maske, int zeile, string spalte)
		{
			var raster = Sichtbar((DataGridView)Feld(maske, "DGVMWStDetails"));
			return raster.Rows[zeile < 0 ? raster.NewRowIndex : zeile].Cells.Cast<DataGridViewCell>().Single(c => c.OwningColumn.HeaderText == spalte);
		}

		/// <summary>
		/// "Eingangsrechnung (neu)", Teilbeträge: in der leeren neuen Zeile zuerst der Satz, „19“ in MWSt getippt und Tab: die
		/// Nachschlageliste zeigt ihn, OK trägt ihn in die Zeile, und Tab führt wie unter .NET in die nächste neue Zeile, die Eingabe
		/// bleibt im Raster (vorher ging Tab aus dem Raster, die Zeile wurde mitten in der Prüfung übernommen); dort Brutto 119 → Netto 100.
		/// Die Zeile zeigt den Satz in Prozent (19.00%); ein Satz, den die Liste nicht kennt („23“), bleibt mit Return als 23.00% stehen.
		/// </summary>
		[Fact]
		public void Teilbetrag_erst_den_Satz_aus_der_Nachschlageliste_dann_Brutto()
		{
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				db.InsertData("TArtikelMWSt_FixedChoice", new[] { "Bezeichnung", "Wert", "Geloescht" }, new object[] { "19 % Teilbetrag", 0.19, false }, true, false);
				// Ein zweiter Satz mit „19“: die Liste geht auf (einen einzigen Treffer übernimmt die Nachschlagesuche ohne sie).
				db.InsertData("TArtikelMWSt_FixedChoice", new[] { "Bezeichnung", "Wert", "Geloescht" }, new object[] { "19,5 % Teilbetrag", 0.195, false }, true, false);
			}
			programm.Lauf.MenueeintragOeffnen("Eingangsrechnung (neu)");
			// Tab kommt unter Mono über KeyDown des Eingabefelds an das Raster.
			programm.Lauf.ImFenster("VorgangEingang", m =>
			{
				DataGridView raster = Teilbetrag(m, -1, "MWSt").DataGridView;
				raster.Focus();
				raster.CurrentCell = Teilbetrag(m, -1, "MWSt");
				raster.BeginEdit(true);
				// Zeichen für Zeichen getippt: die Einfügemarke steht wie am Bildschirm dahinter.
				Control feld = Sichtbar(raster.EditingControl);
				foreach (char zeichen in "19")
					typeof(Control).GetMethod("WndProc", Intern).Invoke(feld, new object[] { Message.Create(feld.Handle, 0x102, (IntPtr)zeichen, IntPtr.Zero) });
				typeof(Control).GetMethod("OnKeyDown", Intern).Invoke(raster.EditingControl, new object[] { new KeyEventArgs(Keys.Tab) });
				return null;
			}, nurAnstossen: true);
			ImAuswahlfensterWaehlen("Bezeichnung", "19 % Teilbetrag");
			string stand = null;
			for (int i = 0; i < 50 && stand != "0.19|19.00%|1|True"; i++, Thread.Sleep(200))
				stand = programm.Lauf.ImFenster("VorgangEingang", m =>
				{
					DataGridView raster = Teilbetrag(m, 0, "MWSt").DataGridView;
					return Convert.ToString(Teilbetrag(m, 0, "MWSt").Value, CultureInfo.InvariantCulture) + "|" + Teilbetrag(m, 0, "MWSt").FormattedValue + "|" + raster.CurrentCellAddress.Y + "|" + raster.ContainsFocus;
				});
			// Die Zeile zeigt den Satz wie die Rechnung in Prozent (vorher den Anteil 0.19).
			Assert.Equal("0.19|19.00%|1|True", stand);
			programm.Lauf.ImFenster("VorgangEingang", m =>
			{
				DataGridView raster = Teilbetrag(m, 0, "Brutto").DataGridView;
				raster.CurrentCell = Teilbetrag(m, 0, "Brutto");
				raster.BeginEdit(true);
				Sichtbar(raster.EditingControl).Text = "119";
				raster.EndEdit();
				return null;
			});
			string netto = null;
			for (int i = 0; i < 50 && netto != "100.00"; i++, Thread.Sleep(200))
				netto = programm.Lauf.ImFenster("VorgangEingang", m => Convert.ToDecimal(Teilbetrag(m, 0, "Netto").Value).ToString("0.00", CultureInfo.InvariantCulture));
			Assert.Equal("100.00", netto);
			// Ein Satz, den die Liste nicht kennt („23“ in der neuen Zeile, Tab): sie öffnet wie in der Rechnung leer, Return lässt ihn
			// stehen, als Satz in Prozent wie dort (vorher stand die Zahl 23 als Anteil in der Zeile).
			programm.Lauf.ImFenster("VorgangEingang", m =>
			{
				DataGridView raster = Teilbetrag(m, -1, "MWSt").DataGridView;
				raster.CurrentCell = Teilbetrag(m, -1, "MWSt");
				raster.BeginEdit(true);
				Control feld = Sichtbar(raster.EditingControl);
				foreach (char zeichen in "23")
					typeof(Control).GetMethod("WndProc", Intern).Invoke(feld, new object[] { Message.Create(feld.Handle, 0x102, (IntPtr)zeichen, IntPtr.Zero) });
				typeof(Control).GetMethod("OnKeyDown", Intern).Invoke(raster.EditingControl, new object[] { new KeyEventArgs(Keys.Tab) });
				return null;
			}, nurAnstossen: true);
			string zeilen = null;
			for (int i = 0; i < 100 && zeilen == null; i++, Thread.Sleep(200))
				zeilen = programm.Lauf.ImFenster("SearchWindow", f => f.Visible ? Sichtbar(f.Controls.OfType<DataGridView>().Single()).Rows.Count.ToString() : null);
			Assert.Equal("0", zeilen);
			programm.Lauf.ImFenster("VorgangEingang", m =>
			{
				Control feld = Sichtbar(((DataGridView)Feld(m, "DGVMWStDetails")).EditingControl);
				typeof(Control).GetMethod("WndProc", Intern).Invoke(feld, new object[] { Message.Create(feld.Handle, 0x100, (IntPtr)Keys.Return, IntPtr.Zero) });
				return null;
			}, nurAnstossen: true);
			programm.Geschlossen("SearchWindow");
			string getippt = null;
			for (int i = 0; i < 50 && getippt != "0.23|23.00%"; i++, Thread.Sleep(200))
				getippt = programm.Lauf.ImFenster("VorgangEingang", m => Convert.ToString(Teilbetrag(m, 1, "MWSt").Value, CultureInfo.InvariantCulture) + "|" + Teilbetrag(m, 1, "MWSt").FormattedValue);
			Assert.Equal("0.23|23.00%", getippt);
			UngespeichertSchliessen();
		}

		/// <summary>Der Stand-in des E-Rechnungsdienstes: 8080 nimmt das Programm ohne Einstellung, 18431 der Druck im Test (App.config).</summary>
		internal static IDisposable Stand_in(string adresse)
		{
			try { return new MustangStandIn(adresse); }
			// Belegt: ein anderer Testlauf auf diesem Rechner hat den (zustandslosen) Stand-in dort schon gestartet.
			catch (System.Net.HttpListenerException) { return null; }
			catch (System.Net.Sockets.SocketException) { return null; }
		}
	}
}
