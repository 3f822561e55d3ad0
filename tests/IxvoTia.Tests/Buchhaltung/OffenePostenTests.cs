using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.Tests.Framework;
using static IxvoTia.Tests.Framework.ImPlugin;
using Xunit;

namespace IxvoTia.Tests.Buchhaltung
{
	/// <summary>
	/// Offene Posten und Mahnlauf (022 OffenePostenVerwaltung) hinter der Lizenz: eine fertige, unbezahlte Rechnung steht in den
	/// offenen Posten; eine Teilzahlung lässt den Rest stehen; ein Mahnlauf schreibt mit den Mahneinstellungen die Mahnung, die
	/// die Seite Mahnungsverlauf der Vorgänge (019) danach zeigt.
	/// </summary>
	[Collection("Programm")]
	public class OffenePostenTests : IDisposable
	{
		private const BindingFlags Intern = BindingFlags.NonPublic | BindingFlags.Instance;
		private readonly HinterDerLizenz programm;
		public OffenePostenTests(HinterDerLizenz programm) { this.programm = programm; }

		public void Dispose() => programm.Aufraeumen("MessageBoxForm", "PrintSetupDialog", "OffenePostenVerwaltung", "VorgangVerwaltung", "MahnungEinstellungen");

		/// <summary>Eine fertige (gedruckte) Rechnung über 238,00 an einen neuen Kunden, 40 Tage alt, von der eigenen Firma. Die Zusätze des
		/// Kunden tragen wie nach „Kunde (neu)“ nur seine Nummer, keine Bemerkung.</summary>
		internal static int Rechnung(HinterDerLizenz programm, string nummer)
		{
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				int kunde = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "Firma", "NachName", "Geloescht" }, new object[] { 1, "Gärtnerei Moos", "Moos", false }, true, false);
				db.InsertData("TPersonFremdZusaetze", new[] { "PersonID", "Nummer" }, new object[] { kunde, "K_" + kunde }, true, false);
				object eigen = Db.Tabelle(programm.Lauf.MandantDb, "SELECT [PersonID] FROM [TPerson] WHERE [PersonTyp_FixedChoiceID]=7").Rows[0][0];
				return db.InsertData("TVorgang", new[] { "Datum", "VorgangTyp_FixedChoiceID", "VorgangStatus_FixedChoiceID", "VorgangNummer", "PersonID_Fremd", "PersonID_Eigen", "Firma",
					"BetragGesamt", "BetragZahlung", "Waehrung_FixedChoiceID", "Geloescht" },
					new object[] { DateTime.Today.AddDays(-40), 11, 4, nummer, kunde, eigen, "Gärtnerei Moos", 238m, 238m, 1, false }, true, false);
			}
		}

		/// <summary>In den offenen Posten: wählt die Zeile der Nummer (Argument); null, solange sie fehlt.</summary>
		internal static DataRowView Waehlen(Form liste)
		{
			var grid = (DataGridView)Feld(liste, "DGVMainOffenePosten");
			DataGridViewRow zeile = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.DataBoundItem is DataRowView v && Equals(v["_ve_fs_Rechnungsnummer"], Programmlauf.Argument));
			if (zeile == null || !liste.Visible)
				return null;
			Sichtbar(grid);
			if (grid.CurrentRow != zeile)
				grid.CurrentCell = zeile.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
			return (DataRowView)zeile.DataBoundItem;
		}

		/// <summary>Trägt in der Spalte „Betrag gezahlt“ 100,00 ein wie ein Benutzer (Zelle gewählt, bearbeitet, übernommen; scheitert an
		/// einem Raster nur zum Lesen); gibt Zahlbetrag|Rest (die Ausdrucksspalte der Liste).</summary>
		private static string Teilzahlung(Form liste)
		{
			// Ein Dialog des Plug-ins (z.B. die Fehler der DataSet-Initialisierung) wird geschlossen und gemeldet.
			if (Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != liste && f.Visible && f.Modal) is Form dialog)
			{
				dialog.Close();
				return "Dialog: " + dialog.Text + ": " + (dialog.GetType().GetField("msgbox_text", Intern)?.GetValue(dialog) as string ?? string.Join(" ", dialog.Controls.Cast<Control>().Select(c => c.Text)));
			}
			DataRowView zeile = Waehlen(liste);
			if (zeile == null)
				return null;
			var grid = (DataGridView)Feld(liste, "DGVMainOffenePosten");
			// Die Spalte steht rechts: die Tabelle rollt beim Wählen der Zelle dorthin, das Eingabefeld steht danach an ihr.
			DataGridViewCell zelle = grid.CurrentRow.Cells["_vewcy_f_Betrag gezahlt"];
			if (grid.CurrentCell != zelle)
			{
				grid.CurrentCell = zelle;
				return null;
			}
			// Monos Eingabefeld steht noch, wo die Zelle vor dem Rollen war: wie ein Klick in die nun sichtbare Zelle.
			grid.EndEdit();
			if (grid.CurrentCell.ReadOnly || !grid.BeginEdit(true))
				throw new InvalidOperationException("„Betrag gezahlt“ lässt sich nicht bearbeiten");
			Sichtbar(grid.EditingControl).Text = "100";
			grid.EndEdit();
			zeile.EndEdit();
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.00}|{1:0.00}", zeile["_vecy_f_Zahlungsbetrag"], zeile["_vcy_Restbetrag"]);
		}

		/// <summary>Der Mahnlauf der gewählten Rechnung: „Zahlungserinnerung drucken“ aus dem Kontextmenü der Liste.</summary>
		private static string Erinnern(Form liste) => Mahnen(liste, "Zahlungserinnerung_Print");

		/// <summary>Der Mahnlauf der gewählten Rechnung mit dem Eintrag (mahnart) aus dem Kontextmenü der Liste.</summary>
		private static string Mahnen(Form liste, string mahnart)
		{
			Waehlen(liste);
			Type art = liste.GetType().GetNestedType("Local_CallType_OffenePostenMahnen", BindingFlags.NonPublic | BindingFlags.Public);
			var eintrag = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem { Tag = Enum.Parse(art, mahnart) };
			liste.GetType().GetMethod("Mahnen", Intern).Invoke(liste, new object[] { eintrag, EventArgs.Empty });
			return null;
		}

		/// <summary>Im Druckdialog, sobald bedienbar: „OK“.</summary>
		private static string DruckdialogOk(Form dialog)
		{
			var ok = (Button)Feld(dialog, "BtnOK");
			if (!dialog.Visible || !ok.CanSelect)
				return null;
			Sichtbar(ok).PerformClick();
			return "ok";
		}

		/// <summary>Seite „Detailinformationen“: die Mahnstufen im Mahnungsverlauf der gewählten Rechnung; null, solange er leer ist.</summary>
		private static string Verlauf(Form liste)
		{
			Waehlen(liste);
			string[] stufen = Sichtbar((DataGridView)Feld(liste, "DGVDetailMahnungsverlauf")).Rows.Cast<DataGridViewRow>()
				.Where(r => r.DataBoundItem is DataRowView).Select(r => "Stufe " + ((DataRowView)r.DataBoundItem)["Mahnstufe_FixedChoiceID"]).ToArray();
			return stufen.Length == 0 ? null : string.Join("|", stufen);
		}

		internal static string Ok(Form liste)
		{
			Sichtbar((Control)Feld(liste, "OkButtonOK"));
			liste.DialogResult = DialogResult.OK;
			liste.Close();
			return null;
		}

		/// <summary>
		/// Die Rechnung (238,00) steht in „Offene Posten und Mahnungsverlauf“; 100,00 gezahlt lassen 138,00 offen, gespeichert mit
		/// OK. Die Zahlungserinnerung legt mit der Einstellung der Erinnerung (Frist 14 Tage ab heute, kein Aufschlag) die Mahnung
		/// an: Stufe Zahlungserinnerung, fällig in 14 Tagen, Zahlbetrag 238,00, bisher gezahlt 100,00; die Seite „Detailinformationen“
		/// der Liste zeigt sie gleich (vorher erst nach erneutem Öffnen).
		/// </summary>
		[Fact]
		public void Teilzahlung_und_Zahlungserinnerung_einer_offenen_Rechnung()
		{
			string nummer = "RE-OP-" + DateTime.Now.Ticks % 100000;
			int rechnung = Rechnung(programm, nummer);
			programm.Lauf.MenueeintragOeffnen("Offene Posten und Mahnungsverlauf (verwalten)");
			string betraege = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); betraege == null && DateTime.Now < bis; Thread.Sleep(500))
				betraege = programm.Lauf.ImFenster("OffenePostenVerwaltung", Teilzahlung, argument: nummer);
			Assert.True(betraege == "238.00|138.00", betraege);
			programm.Lauf.ImFenster("OffenePostenVerwaltung", Ok, nurAnstossen: true);
			List<string> meldungen = programm.Geschlossen("OffenePostenVerwaltung");
			Assert.Equal(100m, Convert.ToDecimal(Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [BetragGezahlt] FROM [TVorgang] WHERE [VorgangID]={rechnung}").Rows[0][0]));

			programm.Lauf.MenueeintragOeffnen("Offene Posten und Mahnungsverlauf (verwalten)");
			string bereit = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); bereit == null && DateTime.Now < bis; Thread.Sleep(500))
				bereit = programm.Lauf.ImFenster("OffenePostenVerwaltung", f => Waehlen(f) == null ? null : "ja", argument: nummer);
			programm.Lauf.ImFenster("OffenePostenVerwaltung", Erinnern, nurAnstossen: true, argument: nummer);
			Func<DataTable> mahnungen = () => Db.Tabelle(programm.Lauf.MandantDb, $"SELECT * FROM [TVorgangMahnung] WHERE [VorgangID]={rechnung}");
			for (DateTime bis = DateTime.Now.AddSeconds(60); DateTime.Now < bis && mahnungen().Rows.Count == 0; Thread.Sleep(500))
			{
				try { programm.Lauf.ImFenster("PrintSetupDialog", DruckdialogOk, TimeSpan.Zero); } catch (TimeoutException) { }
				try { meldungen.Add(programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen, TimeSpan.Zero)); } catch (TimeoutException) { }
			}
			// Die offene Liste zeigt die Mahnung gleich (Refresh-Dienst), nicht erst nach erneutem Öffnen.
			string verlaufListe = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); DateTime.Now < bis && verlaufListe == null; Thread.Sleep(500))
				verlaufListe = programm.Lauf.ImFenster("OffenePostenVerwaltung", Verlauf, argument: nummer);
			Assert.Equal("Stufe 2", verlaufListe);
			// Liste und Mahnungsverlauf ohne ihre inneren Spalten (vorher „Vorgang“ nach „Datum Buchung“, „Vorgangstyp|VorgangStatus|Person|Person“
			// nach dem Fälligkeitsdatum, „Geloescht“ nach „Betrag gezahlt“; im Verlauf vorn „VorgangMahnung|Vorgang“).
			Assert.Equal("Gebucht|Datum Buchung|Änderungsdatum|Rechnungsnummer|Rechnungsdatum|Fälligkeit|Kundennummer|Firma|Nachname|Gesamtbetrag|Zahlungsbetrag|Betrag gezahlt|Mahnstufe|Aktuelle Fälligkeit|Restbetrag|Restbetrag(Skonto)",
				programm.Lauf.ImFenster("OffenePostenVerwaltung", Artikel.ArtikelMenueTests.Spalten, argument: "DGVMainOffenePosten"));
			Assert.Equal("Datum|Mahnstufe|Fällig|Zahlungsbetrag|Betrag gezahlt|Aufschlag", programm.Lauf.ImFenster("OffenePostenVerwaltung", Artikel.ArtikelMenueTests.Spalten, argument: "DGVDetailMahnungsverlauf"));
			// Der Mahnlauf stempelt die Zeile der Liste (Änderungsdatum); OK speichert sie ohne Konflikt mit dem Mahnlauf.
			programm.Lauf.ImFenster("OffenePostenVerwaltung", Ok, nurAnstossen: true);
			meldungen.AddRange(programm.Geschlossen("OffenePostenVerwaltung"));
			Assert.Empty(meldungen);
			DataRow mahnung = mahnungen().Rows.Cast<DataRow>().Single();
			Assert.Equal(2, Convert.ToInt32(mahnung["VorgangMahnungStufe_FixedChoiceID"]));
			Assert.Equal(DateTime.Today.AddDays(14), Convert.ToDateTime(mahnung["Faellig"]));
			Assert.Equal(238m, Convert.ToDecimal(mahnung["BetragZahlung"]));
			Assert.Equal(100m, Convert.ToDecimal(mahnung["BetragGezahlt"]));

			// Die Seite Mahnungsverlauf der Vorgänge (019) zeigt die Mahnung der Rechnung.
			programm.Lauf.MenueeintragOeffnen("Mahnungsverlauf einer Rechnung (ansehen)");
			string verlauf = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); DateTime.Now < bis && string.IsNullOrEmpty(verlauf); Thread.Sleep(500))
				verlauf = programm.Lauf.ImFenster("VorgangVerwaltung", Vorgang.VorgangVerwaltungTests.Mahnungen, argument: nummer);
			// Sein Raster zeigt die Überschriften der Beschreibung ohne die inneren Spalten (es zeigte die Namen der Spalten, auch _i_…).
			string spalten = programm.Lauf.ImFenster("VorgangVerwaltung", Artikel.ArtikelMenueTests.Spalten, argument: "DGVDetailMahnungsablauf");
			programm.Lauf.ImFenster("VorgangVerwaltung", Schliessen);
			Assert.Equal("Stufe 2", verlauf);
			Assert.Contains("|Stufe|Fällig|", "|" + spalten + "|");
			Assert.DoesNotContain("_", spalten);
			Assert.DoesNotContain("VorgangID", spalten);

			// Danach „1.te Mahnung drucken“: der Druckdialog gibt sie mit dem Bericht „Standard“ aus (vorher „Angeforderter Bericht existiert
			// nicht. Soll er erstellt werden?“, keine Ausgabe).
			programm.Lauf.MenueeintragOeffnen("Offene Posten und Mahnungsverlauf (verwalten)");
			Assert.Equal("ja", programm.Warten("OffenePostenVerwaltung", f => Waehlen(f) == null ? null : "ja", nummer));
			DateTime beginn = DateTime.Now;
			programm.Lauf.ImFenster("OffenePostenVerwaltung", f => Mahnen(f, "ErsteMahnung_Print"), nurAnstossen: true, argument: nummer);
			Assert.Contains(nummer, PrintManager.DruckMenueTests.DruckdialogBisAusgabe(programm.Lauf, beginn, nummer));
			programm.Lauf.ImFenster("OffenePostenVerwaltung", Ok, nurAnstossen: true);
			programm.Geschlossen("OffenePostenVerwaltung");
		}

		/// <summary>Die Liste ist geladen und gebunden (davor lehnt ein Wechsel der Vorwahl mit „System ausgelastet“ ab).</summary>
		private static bool Geladen(Form liste) => (bool)liste.GetType().GetProperty("InitFinished", Intern).GetValue(liste)
			&& !(bool)liste.GetType().BaseType.GetField("IsFininshingInit", Intern).GetValue(liste);

		/// <summary>
		/// Zwei Rechnungen mit Zahlungserinnerung, eine 40 Tage alt, eine von heute; in der Liste die letzte Zeile gewählt, dann die
		/// Vorwahl „Offene Posten der letzten 7 Tage“: die Liste lädt ohne Meldung, mit der heutigen und ihrem Mahnungsverlauf, ohne die
		/// alte. Vorher kamen die Mahnungen über Mahnstufen und Mahneinstellungen ohne ihre Rechnung in die Liste („Beziehung
		/// TVorgang_TVorgangMahnung … kann nicht angelegt werden“), danach warf das Binden der kürzeren Liste „list position“.
		/// </summary>
		[Fact]
		public void Vorwahl_der_letzten_7_Tage_nach_einer_Mahnung()
		{
			long zeichen = DateTime.Now.Ticks % 100000;
			string alt = "RE-OPA-" + zeichen, neu = "RE-OPN-" + zeichen;
			int[] rechnungen = { Rechnung(programm, alt), Rechnung(programm, neu) };
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				db.ExecuteQueryExt("UPDATE [TVorgang] SET [Datum]=@param0 WHERE [VorgangID]=@param1", DateTime.Today, rechnungen[1]);
				foreach (int rechnung in rechnungen)
					db.InsertData("TVorgangMahnung", new[] { "VorgangID", "VorgangMahnungStufe_FixedChoiceID", "VorgangMahnungDetail_FixedChoiceID", "Datum", "Faellig", "BetragZahlung" },
						new object[] { rechnung, 2, 1, DateTime.Today, DateTime.Today.AddDays(14), 238m }, true, false);
			}
			programm.Lauf.MenueeintragOeffnen("Offene Posten und Mahnungsverlauf (verwalten)");
			Assert.Equal("ja", programm.Warten("OffenePostenVerwaltung", f =>
			{
				if (Waehlen(f) == null || !Geladen(f))
					return null;
				var grid = (DataGridView)Feld(f, "DGVMainOffenePosten");
				grid.CurrentCell = grid.Rows[grid.Rows.Count - 1].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
				return "ja";
			}, alt));
			programm.Lauf.ImFenster("OffenePostenVerwaltung", f =>
			{
				Sichtbar(((IxvoTia.Wo5.GUITools.OKPreselectBar)Feld(f, "OkPreselectBarMaster")).OkComboBoxPreselect).SelectedIndex = 1;
				return null;
			}, nurAnstossen: true);
			Assert.Equal("Stufe 2|ohne " + alt, programm.Warten("OffenePostenVerwaltung", f => Application.OpenForms.Cast<Form>().FirstOrDefault(d => d != f && d.Visible && d.Modal) is Form dialog
				? "Dialog: " + dialog.Text : Geladen(f) && Verlauf(f) is string verlauf
				? verlauf + (((DataGridView)Feld(f, "DGVMainOffenePosten")).Rows.Cast<DataGridViewRow>().Any(r => r.DataBoundItem is DataRowView v
				&& Equals(v["_ve_fs_Rechnungsnummer"], Programmlauf.Argument.Replace("OPN", "OPA"))) ? "|mit " : "|ohne ") + Programmlauf.Argument.Replace("OPN", "OPA") : null, neu));
			// Nach der Vorwahl die erste Bemerkung zur heutigen Rechnung: „AB“ getippt, „Schließen“ speichert sie (vorher ging sie verloren).
			Assert.Equal("AB", programm.Lauf.ImFenster("OffenePostenVerwaltung", f =>
			{
				Waehlen(f);
				var feld = Sichtbar((TextBox)Feld(f, "TxtDetailDetailBemAuftrag"));
				feld.Focus();
				feld.SelectedText = "A";
				feld.SelectedText = "B";
				Sichtbar((Control)Feld(f, "OkButtonOK")).Focus();
				return feld.Text;
			}, argument: neu));
			programm.Lauf.ImFenster("OffenePostenVerwaltung", Ok, nurAnstossen: true);
			List<string> meldungen = programm.Geschlossen("OffenePostenVerwaltung");
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));
			Assert.Equal("AB", Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [Bemerkung] FROM [TVorgangBemerkung] WHERE [VorgangID]={rechnungen[1]}").Rows.Cast<DataRow>().Single()[0]);
		}

		/// <summary>
		/// „Filter bearbeiten...“ aus dem Filtermenü der Liste, im Filterfenster „Rechnungsnummer gleich &lt;Nummer&gt;“ (Argument), Feld und
		/// Vergleich in ihren Auswahlspalten gewählt: die Zeile zeigt beide, „Anwenden“ und „Schließen“ ohne Meldung, die Liste zeigt nur noch diese
		/// Rechnung (die Seite der Liste ließ den Filter des Filterfensters aus ihrer Sicht, es galt nur die Suchleiste). Unter Mono gab die Auswahlzelle
		/// den gewählten Text statt seines Werts weiter („Object of type 'System.String' cannot be converted to type …SqlConditionObject“)
		/// und zeigte den leeren Vergleich als „System.DBNull“.
		/// </summary>
		[Fact]
		public void Filterfenster_Rechnungsnummer_gleich()
		{
			string eine = "RE-OPF-" + DateTime.Now.Ticks % 100000, andere = "RE-OPG-" + DateTime.Now.Ticks % 100000;
			Rechnung(programm, eine);
			Rechnung(programm, andere);
			programm.Lauf.MenueeintragOeffnen("Offene Posten und Mahnungsverlauf (verwalten)");
			Assert.Equal("ja", programm.Warten("OffenePostenVerwaltung", f => Waehlen(f) == null || !Geladen(f) ? null : "ja", andere));
			programm.Lauf.ImFenster("OffenePostenVerwaltung", f =>
			{
				object liste = ((DataGridView)Feld(f, "DGVMainOffenePosten")).DataSource;
				// Die Liste ändert sich nur im Thread ihres Fensters (aus dem des Filterfensters zeichnete das Raster daneben: „Object reference …“ aus OnPaint).
				int eigener = Thread.CurrentThread.ManagedThreadId;
				((BindingSource)liste).ListChanged += (s, e) =>
				{
					if (Thread.CurrentThread.ManagedThreadId != eigener)
						AppDomain.CurrentDomain.SetData("OPFremd", AppDomain.CurrentDomain.GetData("OPFremd") ?? Environment.StackTrace);
				};
				object info = ((System.Collections.IEnumerable)Feld(Feld(f, "filteredDataSetManager"), "FilterInfos")).Cast<object>()
					.First(i => i.GetType().GetProperty("BindingSource").GetValue(i) == liste);
				// Der Name des Filters, wenn der Filterdienst die Liste neu filtern lässt (danach liest ihn die Statuszeile).
				dynamic dienst = info.GetType().GetProperty("FilterService").GetValue(info);
				((IxvoTia.OfficeKit.Data.FilterService_DataTable)dienst).GUIRefreshNeeded += (s, e) => AppDomain.CurrentDomain.SetData("OPName", dienst.SelectedFilter);
				((dynamic)info.GetType().GetProperty("FilterMenu").GetValue(info)).Items[1].PerformClick();
				return null;
			}, nurAnstossen: true);
			// Der Datumsbereich bietet nur die Datumsfelder der Liste an (vorher jede Spalte: Monos BindingSource hob den Filter der Auswahl auf).
			Assert.Equal("Aktuelle Fälligkeit|Fälligkeit|Rechnungsdatum", programm.Lauf.ImFenster("Filter", f =>
			{
				dynamic navigator = Feld(f, "OKNavigatorFilter");
				navigator.SelectedPage = (dynamic)Feld(f, "PageDateInterval");
				string felder = string.Join("|", Sichtbar((ComboBox)Feld(f, "DateSourceSelector")).Items.Cast<DataRowView>().Select(z => z["Disp"]));
				navigator.SelectedPage = (dynamic)Feld(f, "PageExtended");
				return felder;
			}, TimeSpan.FromSeconds(30)));
			Assert.Equal("Rechnungsnummer|gleich", programm.Lauf.ImFenster("Filter", f =>
			{
				var raster = Sichtbar((DataGridView)Feld(f, "OkDGVExtended"));
				Assert.Equal(" ", raster.Rows[0].Cells["OperationColumn"].FormattedValue);
				FilterWaehlen(raster, "ColumnColumn", "Rechnungsnummer");
				FilterWaehlen(raster, "OperationColumn", "gleich");
				((dynamic)Feld(f, "FilterEditorSession")).FilterParts[0].Value = Programmlauf.Argument;
				((dynamic)Feld(f, "CmdExecute")).PerformExecute();
				return raster.Rows[0].Cells["ColumnColumn"].FormattedValue + "|" + raster.Rows[0].Cells["OperationColumn"].FormattedValue;
			}, TimeSpan.FromSeconds(30), argument: eine));
			programm.Lauf.ImFenster("Filter", f => { ((dynamic)Feld(f, "CmdClose")).PerformExecute(); return null; }, nurAnstossen: true);
			string fremd = programm.Lauf.ImFenster("OffenePostenVerwaltung", f => (string)AppDomain.CurrentDomain.GetData("OPFremd"));
			Assert.True(fremd == null, "Liste aus fremdem Thread geändert: " + fremd);
			// Die Statuszeile nennt den angewandten Filter (sie las ihn manchmal, bevor der Filterdienst ihn gesetzt hatte: „_ShowAll_“).
			Assert.Equal("letzter erweiterter Filter", programm.Lauf.ImFenster("OffenePostenVerwaltung", f => (string)AppDomain.CurrentDomain.GetData("OPName")));
			Assert.Equal("Hauptdaten Filter: letzter erweiterter Filter.", programm.Warten("OffenePostenVerwaltung",
				f => ((dynamic)Feld(f, "Wo5StatusBarMain")).WorkInfo is string info && info.Contains("erweiterter") ? info : null));
			Assert.Equal(eine, programm.Lauf.ImFenster("OffenePostenVerwaltung", f => string.Join(",", ((DataGridView)Feld(f, "DGVMainOffenePosten")).Rows
				.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => ((DataRowView)r.DataBoundItem)["_ve_fs_Rechnungsnummer"]))));
			// „Alle anzeigen“ aus dem Filtermenü: beide Rechnungen stehen wieder da, der Knopf zeigt „Filter“, die Statuszeile nichts (vorher
			// „Gefiltert“ und „Hauptdaten Filter: _ShowAll_.“).
			programm.Lauf.ImFenster("OffenePostenVerwaltung", f =>
			{
				object liste = ((DataGridView)Feld(f, "DGVMainOffenePosten")).DataSource;
				object info = ((System.Collections.IEnumerable)Feld(Feld(f, "filteredDataSetManager"), "FilterInfos")).Cast<object>()
					.First(i => i.GetType().GetProperty("BindingSource").GetValue(i) == liste);
				((System.Collections.IEnumerable)((dynamic)info.GetType().GetProperty("FilterMenu").GetValue(info)).Items).Cast<dynamic>()
					.First(i => i.GetType().Name == "KryptonContextMenuItem" && i.Text == "Alle anzeigen").PerformClick();
				return null;
			}, nurAnstossen: true);
			programm.Warten("OffenePostenVerwaltung", f => ((DataGridView)Feld(f, "DGVMainOffenePosten")).Rows.Cast<DataGridViewRow>()
				.Any(r => r.DataBoundItem is DataRowView v && Equals(v["_ve_fs_Rechnungsnummer"], Programmlauf.Argument)) ? "" : null, andere);
			Assert.Equal("Filter|", programm.Lauf.ImFenster("OffenePostenVerwaltung", f => ((dynamic)Feld(f, "CmdFilterDropDown")).Text + "|"
				+ ((dynamic)Feld(f, "Wo5StatusBarMain")).WorkInfo));
			programm.Lauf.ImFenster("OffenePostenVerwaltung", Ok, nurAnstossen: true);
			List<string> meldungen = programm.Geschlossen("OffenePostenVerwaltung");
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));
		}

		/// <summary>
		/// „Auftrag (Bemerkung)“ der zweiten offenen Rechnung, die noch keine Bemerkung hat: „A“ und „B“ getippt legen die Bemerkungszeile
		/// an, „Schließen“ speichert „AB“ (die neue Zeile schrieb ihren leeren Wert ins Feld, der erste Buchstabe ging verloren); die erste
		/// Zeile gewählt, zeigt das Feld deren (leere) Bemerkung, die zweite wieder „AB“. Die zweite Zeile und die Wechsel, weil die Bemerkung
		/// unter Mono bei dem Vorgang blieb, an den sie anfangs gebunden war, und ihr Text im Feld bei einem Vorgang ohne Bemerkung stehen blieb.
		/// </summary>
		[Fact]
		public void Erste_Bemerkung_zum_Auftrag()
		{
			Rechnung(programm, "RE-OPB-" + DateTime.Now.Ticks % 100000);
			Rechnung(programm, "RE-OPC-" + DateTime.Now.Ticks % 100000);
			programm.Lauf.MenueeintragOeffnen("Offene Posten und Mahnungsverlauf (verwalten)");
			string getippt = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); getippt == null && DateTime.Now < bis; Thread.Sleep(500))
				getippt = programm.Lauf.ImFenster("OffenePostenVerwaltung", f =>
				{
					var grid = (DataGridView)Feld(f, "DGVMainOffenePosten");
					if (!f.Visible || grid.Rows.Count < 2)
						return null;
					Sichtbar(grid).CurrentCell = grid.Rows[1].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
					var feld = Sichtbar((TextBox)Feld(f, "TxtDetailDetailBemAuftrag"));
					feld.Focus();
					feld.SelectedText = "A";
					feld.SelectedText = "B";
					string zweite = feld.Text + "|" + ((DataRowView)grid.CurrentRow.DataBoundItem)["VorgangID"];
					// Wie ein Klick in die erste Zeile: das Raster nimmt den Fokus, das Feld übernimmt den Text und zeigt danach die Bemerkung der ersten.
					grid.Focus();
					grid.CurrentCell = grid.Rows[0].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
					string erste = feld.Text;
					grid.CurrentCell = grid.Rows[1].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
					return zweite + "|" + erste + "|" + feld.Text;
				});
			string[] text = getippt.Split('|');
			Assert.Equal("AB", text[0]);
			Assert.Equal("|AB", text[2] + "|" + text[3]);
			// Wie ein Klick auf „Schließen“: der Knopf nimmt den Fokus, das Feld wird verlassen und übernimmt den Text.
			programm.Lauf.ImFenster("OffenePostenVerwaltung", f => { Sichtbar((Control)Feld(f, "OkButtonOK")).Focus(); return Ok(f); }, nurAnstossen: true);
			Assert.Empty(programm.Geschlossen("OffenePostenVerwaltung"));
			Assert.Equal("AB", Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [Bemerkung] FROM [TVorgangBemerkung] WHERE [VorgangID]={text[1]}").Rows.Cast<DataRow>().Single()[0]);
		}

		/// <summary>
		/// Eine Suche, die keine Rechnung findet, leert die Liste; ein Klick auf „Schließen“ schließt sie beim ersten Mal. Vorher schrieb
		/// Monos Bindung beim Validieren des Formulars das unberührte leere Feld „Kunde (Bemerkung)“ als "" über die leere Bemerkung eines
		/// Kunden, ihr Änderungsdatum suchte den Vorgang der leeren Liste (NullReferenceException), und Mono brach das Schließen ab.
		/// </summary>
		[Fact]
		public void Schliessen_ueber_leerer_Liste()
		{
			Rechnung(programm, "RE-OPL-" + DateTime.Now.Ticks % 100000);
			programm.Lauf.MenueeintragOeffnen("Offene Posten und Mahnungsverlauf (verwalten)");
			Assert.Equal("leer", programm.Warten("OffenePostenVerwaltung", f =>
			{
				object suche = Feld(f, "OkSearchBarMaster");
				var grid = (DataGridView)Feld(f, "DGVMainOffenePosten");
				if (!f.Visible || !Geladen(f) || Feld(suche, "_ActualSession") == null)
					return null;
				if (grid.Rows.Cast<DataGridViewRow>().Any(r => r.DataBoundItem is DataRowView))
				{
					var feld = Sichtbar((Control)Feld(suche, "TextBoxSearch"));
					if (feld.Text != "keine solche Firma")
						feld.Text = "keine solche Firma";
					return null;
				}
				return "leer";
			}));
			// Wie ein Klick auf „Schließen“: der Knopf nimmt den Fokus und löst aus.
			programm.Lauf.ImFenster("OffenePostenVerwaltung", f => { var knopf = Sichtbar((Button)Feld(f, "OkButtonOK")); knopf.Focus(); knopf.PerformClick(); return null; }, nurAnstossen: true);
			Assert.Empty(programm.Geschlossen("OffenePostenVerwaltung"));
		}

		/// <summary>
		/// „Dritte Mahnung (Text)“ zeigt die Einstellung der dritten Mahnung (Frist und Fristbeginn aus den Standarddaten); 21 Tage ab
		/// Rechnungsdatum, OK speichert sie.
		/// </summary>
		[Fact]
		public void Mahneinstellung_der_dritten_Mahnung_aendern()
		{
			programm.Lauf.MenueeintragOeffnen("Dritte Mahnung (Text)");
			string frist = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); frist == null && DateTime.Now < bis; Thread.Sleep(500))
				frist = programm.Lauf.ImFenster("MahnungEinstellungen", f => f.Visible ? ((NumericUpDown)Feld(f, "Frist")).Value + "|" + ((ComboBox)Feld(f, "CbxApplyFristType")).Text : null);
			DataRow gespeichert = Db.Tabelle(programm.Lauf.MandantDb, "SELECT [Frist], [VorgangMahnungVorgehen_FixedChoiceID] FROM [TVorgangMahnungDetail_FixedChoice] WHERE [VorgangMahnungDetail_FixedChoiceID]=4").Rows[0];
			Assert.Equal(gespeichert[0] + "|" + (TVorgangMahnungVorgehen_FixedChoice.ID)Convert.ToInt32(gespeichert[1]), frist);
			programm.Lauf.ImFenster("MahnungEinstellungen", f =>
			{
				Sichtbar((NumericUpDown)Feld(f, "Frist")).Value = 21;
				Sichtbar((ComboBox)Feld(f, "CbxApplyFristType")).SelectedIndex = 0;
				return Ok(f);
			}, nurAnstossen: true);
			List<string> meldungen = programm.Geschlossen("MahnungEinstellungen");
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));
			Assert.Equal("21|1", string.Join("|", Db.Tabelle(programm.Lauf.MandantDb, "SELECT [Frist], [VorgangMahnungVorgehen_FixedChoiceID] FROM [TVorgangMahnungDetail_FixedChoice] WHERE [VorgangMahnungDetail_FixedChoiceID]=4").Rows[0].ItemArray));
		}

		/// <summary>
		/// „Erinnerung (Text)“: Tab in der Frist führt zum Fristbeginn (unter Mono gibt die Schleife des Plug-in-Fensters Tab nicht an
		/// das Formular; der Fokus blieb in der Frist, die nächste Eingabe ging hinein).
		/// </summary>
		[Fact]
		public void Tab_in_der_Frist_geht_zum_Fristbeginn()
		{
			programm.Lauf.MenueeintragOeffnen("Erinnerung (Text)");
			string fokus = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); fokus == null && DateTime.Now < bis; Thread.Sleep(500))
				fokus = programm.Lauf.ImFenster("MahnungEinstellungen", f =>
				{
					if (!f.Visible) return null;
					Control frist = Sichtbar((Control)Feld(f, "Frist"));
					frist.Focus();
					typeof(Control).GetMethod("OnKeyDown", Intern).Invoke(frist, new object[] { new KeyEventArgs(Keys.Tab) });
					return frist.ContainsFocus + "|" + ((Control)Feld(f, "CbxApplyFristType")).ContainsFocus;
				});
			Assert.Equal("False|True", fokus);
		}

		/// <summary>
		/// „Zweite Mahnung (Text)“: der ganze Text im oberen Textblock überschrieben (er endet dann ohne Absatzmarke) und die Frist, mit OK
		/// gespeichert, stehen beim erneuten Öffnen wieder da, ohne Meldung (Monos RTF-Feld ließ die Einfügemarke nach dem Laden am Ende,
		/// und beim Anlegen des Fensters warf die Abfrage der Ausrichtung: das Fenster öffnete nicht).
		/// </summary>
		[Fact]
		public void Mahntext_gespeichert_und_wieder_geoeffnet()
		{
			programm.Lauf.MenueeintragOeffnen("Zweite Mahnung (Text)");
			programm.Warten("MahnungEinstellungen", f =>
			{
				if (!f.Visible) return null;
				var box = Sichtbar((RichTextBox)Feld(Feld(f, "EditorTextblockOben"), "RtfBox"));
				box.Focus();
				box.SelectedText = "Alter Text.";
				box.SelectAll();
				box.SelectedText = "Bitte zahlen Sie bis zum Termin.";
				Sichtbar((NumericUpDown)Feld(f, "Frist")).Value = 10;
				Sichtbar((Control)Feld(f, "OkButtonOK")).Focus();
				return Ok(f) ?? "";
			});
			Assert.Empty(programm.Geschlossen("MahnungEinstellungen"));
			DataRow gespeichert = Db.Tabelle(programm.Lauf.MandantDb, "SELECT [Frist], [TextOben] FROM [TVorgangMahnungDetail_FixedChoice] WHERE [VorgangMahnungDetail_FixedChoiceID]=3").Rows[0];
			Assert.Equal(10, Convert.ToInt32(gespeichert[0]));
			Assert.Contains("Bitte zahlen Sie bis zum Termin.\\par", (string)gespeichert[1]);

			programm.Lauf.MenueeintragOeffnen("Zweite Mahnung (Text)");
			var meldungen = new List<string>();
			string text = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); text == null && DateTime.Now < bis; Thread.Sleep(500))
			{
				try { meldungen.Add(programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen, TimeSpan.Zero)); continue; }
				catch (TimeoutException) { }
				text = programm.Lauf.ImFenster("MahnungEinstellungen", f => f.Visible ? Sichtbar((Control)Feld(Feld(f, "EditorTextblockOben"), "RtfBox")).Text + "|" + ((NumericUpDown)Feld(f, "Frist")).Value : null);
			}
			programm.Lauf.ImFenster("MahnungEinstellungen", Ok, nurAnstossen: true);
			meldungen.AddRange(programm.Geschlossen("MahnungEinstellungen"));
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));
			Assert.Equal("Bitte zahlen Sie bis zum Termin.|10", text);
		}

		/// <summary>
		/// „Erste Mahnung (Text)“: je Öffnen eine Zeile mit Absatzmarke am Ende des oberen Textblocks angefügt und mit OK gespeichert;
		/// beim Wiederöffnen steht der Text so da, wie er gespeichert wurde (Monos RTF-Feld machte aus der letzten Absatzmarke beim Laden
		/// einen weiteren Absatz: der Text wuchs bei jedem Speichern um einen).
		/// </summary>
		[Fact]
		public void Mahntext_mit_Absatzmarke_am_Ende_waechst_nicht()
		{
			var gezeigt = new List<string>();
			foreach (string zeile in new[] { "Sehr geehrte Damen und Herren,\n", "bitte zahlen Sie.\n", "" })
			{
				programm.Lauf.MenueeintragOeffnen("Erste Mahnung (Text)");
				gezeigt.Add(programm.Warten("MahnungEinstellungen", f =>
				{
					if (!f.Visible) return null;
					var box = Sichtbar((RichTextBox)Feld(Feld(f, "EditorTextblockOben"), "RtfBox"));
					string text = box.Text;
					box.Focus();
					box.Select(box.TextLength, 0);
					box.SelectedText = Programmlauf.Argument;
					Ok(f);
					return text;
				}, zeile));
				Assert.Empty(programm.Geschlossen("MahnungEinstellungen"));
			}
			Assert.Equal(new[] { "Sehr geehrte Damen und Herren,\n", "Sehr geehrte Damen und Herren,\nbitte zahlen Sie.\n" }, gezeigt.Skip(1));
		}
	}
}
