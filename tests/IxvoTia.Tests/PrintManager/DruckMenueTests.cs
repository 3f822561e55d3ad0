using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.Tests.Framework;
using static IxvoTia.Tests.Framework.ImPlugin;
using Xunit;

namespace IxvoTia.Tests.PrintManager
{
	/// <summary>
	/// Der Druck-Manager (008) aus dem Hauptmenü des laufenden Programms (hinter der Lizenz): eine Liste als Excel-Datei. Den
	/// Auslieferungsstand (Briefpapier, Bericht „Standard“ der Adressliste) hat der Start eingespielt.
	/// </summary>
	[Collection("Programm")]
	public class DruckMenueTests : IDisposable
	{
		private readonly HinterDerLizenz programm;
		public DruckMenueTests(HinterDerLizenz programm) { this.programm = programm; }

		public void Dispose() => programm.Aufraeumen("MessageBoxForm", "DialogForm", "PrintSetupDialog", "EmailDialog", "PersonVerwaltung", "VorgangDiskret", "VorgangVerwaltung");

		/// <summary>In der Verwaltung: die Firmen der Hauptliste, sobald die Firma (Argument) darin steht (sonst null).</summary>
		private static string Gelistet(Form verwaltung)
		{
			var firmen = ((DataGridView)Feld(verwaltung, "DGVMainPersonenFremd")).Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
				.Select(r => ((System.Data.DataRowView)r.DataBoundItem)["_v_f_Firma"] as string).ToList();
			return firmen.Contains(Programmlauf.Argument) ? string.Join(",", firmen) : null;
		}

		/// <summary>Das Druckmenü der Hauptliste, wie es beim Aufklappen entsteht; klickt seinen Eintrag (Argument).</summary>
		private static string Druckmenue(Form verwaltung)
		{
			verwaltung.GetType().GetMethod("CreateCMI_MainPrint", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(verwaltung, null);
			dynamic knopf = Feld(verwaltung, "OkButtonPrintSplit");
			foreach (object eintrag in (System.Collections.IEnumerable)knopf.KitContextMenuItems.Items)
				if (eintrag.GetType().GetProperty("Text")?.GetValue(eintrag) as string == Programmlauf.Argument)
				{
					// Wie ein Mausklick: ein Fehler des Eintrags geht an die Fehlerbehandlung der Oberfläche (ThreadException).
					try { eintrag.GetType().GetMethod("PerformClick").Invoke(eintrag, null); }
					catch (TargetInvocationException e) { Application.OnThreadException(e.InnerException); }
					return "geklickt";
				}
			return "kein Eintrag";
		}

		/// <summary>Im Druckdialog, sobald bedienbar: gibt Formular und Ausgabe und drückt „OK“.</summary>
		internal static string DruckdialogOk(Form dialog)
		{
			var ok = (Button)Feld(dialog, "BtnOK");
			if (!dialog.Visible || !ok.CanSelect)
				return null;
			string gezeigt = ((ComboBox)Feld(dialog, "CbxFormular")).Text;
			ok.PerformClick();
			return gezeigt;
		}

		/// <summary>In Monos Dateidialog (Domäne des Druck-Managers), sobald bedienbar: den vollen Dateinamen (Argument) eingetippt, „Speichern“.</summary>
		internal static string Speichern(Form form) => DateiWaehlen(form, Programmlauf.Argument) ? "gespeichert" : null;

		/// <summary>
		/// In der Verwaltung oder Maske (fenster) „Drucken“ ▸ „Liste als PDF“ oder eintrag (das Menü baut die Methode menue); im Druckdialog „OK“, im Dateidialog
		/// datei. Gibt das Formular des Druckdialogs, sobald die Datei da ist, sonst „keine Datei“ mit den Meldungen. Ein anderes Menü bedient
		/// klicken (Argument wie oben).
		/// </summary>
		internal static string ListeAlsPdf(HinterDerLizenz programm, string fenster, string menue, string datei, string eintrag = "Liste als PDF", string ueberschrift = "", Func<Form, string> klicken = null)
		{
			programm.Lauf.ImFenster(fenster, klicken ?? ListeAlsPdfKlicken, nurAnstossen: true, argument: menue + "|" + eintrag + "|" + ueberschrift);
			string formular = null;
			var meldungen = new List<string>();
			for (DateTime bis = DateTime.Now.AddSeconds(60); !File.Exists(datei) && DateTime.Now < bis; Thread.Sleep(300))
			{
				try { formular = programm.Lauf.ImFenster("PrintSetupDialog", DruckdialogOk, TimeSpan.Zero) ?? formular; } catch (TimeoutException) { }
				try { programm.Lauf.ImFenster("DialogForm", Speichern, TimeSpan.Zero, argument: datei); } catch (TimeoutException) { }
				try { meldungen.Add(programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen, TimeSpan.Zero)); } catch (TimeoutException) { }
			}
			return File.Exists(datei) ? formular : "keine Datei. Meldungen: " + string.Join(" | ", meldungen);
		}

		/// <summary>Das Menü von „Drucken“, wie die Methode im Argument es baut („Methode|Eintrag|Überschrift“); klickt den ersten Eintrag
		/// (unter der Überschrift, falls genannt).</summary>
		internal static string ListeAlsPdfKlicken(Form fenster)
		{
			string[] methodeUndEintrag = Programmlauf.Argument.Split('|');
			dynamic knopf = Sichtbar((Control)Feld(fenster, "OkButtonPrintSplit"));
			MethodInfo methode = fenster.GetType().GetMethod(methodeUndEintrag[0], BindingFlags.Instance | BindingFlags.NonPublic);
			methode.Invoke(fenster, new object[methode.GetParameters().Length]);
			bool darunter = methodeUndEintrag[2] == "";
			foreach (object eintrag in (IEnumerable)knopf.KitContextMenuItems.Items)
			{
				string text = eintrag.GetType().GetProperty("Text")?.GetValue(eintrag) as string;
				darunter |= text == methodeUndEintrag[2];
				if (darunter && text == methodeUndEintrag[1])
				{
					eintrag.GetType().GetMethod("PerformClick").Invoke(eintrag, null);
					break;
				}
			}
			return null;
		}

		/// <summary>
		/// Job: eine Liste als Excel-Datei. „Adressen (verwalten)“, im Druckmenü der Hauptliste „in EXCEL Datei abspeichern“: der
		/// Druckdialog zeigt den Bericht „Standard“, „OK“; im Dateidialog ein Dateiname. Die Datei (vom Stand-in der Engine geschrieben)
		/// enthält den Kunden der Liste. Ebenso „Adress-Stammdaten“ als PDF.
		/// </summary>
		[Fact]
		public void Adressliste_aus_dem_Menue_als_Excel_Datei()
		{
			string firma = KundeInAdressen("Export ");
			string datei = Path.Combine(programm.Lauf.Ordner, "Adressen.xls");
			programm.Lauf.ImFenster("PersonVerwaltung", Druckmenue, nurAnstossen: true, argument: "in EXCEL Datei abspeichern");
			var formulare = new List<string>();
			var meldungen = new List<string>();
			for (DateTime bis = DateTime.Now.AddSeconds(60); !File.Exists(datei) && DateTime.Now < bis; Thread.Sleep(300))
			{
				try { if (programm.Lauf.ImFenster("PrintSetupDialog", DruckdialogOk, TimeSpan.Zero) is string formular) formulare.Add(formular); } catch (TimeoutException) { }
				try { programm.Lauf.ImFenster("DialogForm", Speichern, TimeSpan.Zero, argument: datei); } catch (TimeoutException) { }
				try { meldungen.Add(programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen, TimeSpan.Zero)); } catch (TimeoutException) { }
			}
			Assert.True(File.Exists(datei), "keine Datei. Meldungen: " + string.Join(" | ", meldungen.Concat(programm.Lauf.Meldungen())));
			Assert.Equal(new[] { "Standard" }, formulare);
			Assert.Contains(firma, File.ReadAllText(datei));
			// „Adress-Stammdaten“ ▸ „als PDF abspeichern“: Formular „Standard“, die Datei hält den Kunden (vorher „Angeforderter Bericht
			// existiert nicht…“, keine Datei).
			string pdf = Path.Combine(programm.Lauf.Ordner, "Adress-Stammdaten.pdf");
			Assert.Equal("Standard", ListeAlsPdf(programm, "PersonVerwaltung", "CreateCMI_MainPrint", pdf, "als PDF abspeichern", "Adress-Stammdaten"));
			Assert.Contains(firma, File.ReadAllText(pdf));
			programm.Lauf.ImFenster("PersonVerwaltung", Schliessen, nurAnstossen: true);
			programm.Geschlossen("PersonVerwaltung");
		}

		/// <summary>Legt einen Kunden an (Firma: Präfix und Zufall) und öffnet „Adressen (verwalten)“, bis er darin steht (die Liste lädt nach dem
		/// Öffnen im Hintergrund, auf einer langsamen Maschine über 30 s); gibt die Firma.</summary>
		private string KundeInAdressen(string praefix)
		{
			string firma = praefix + Guid.NewGuid().ToString("N").Substring(0, 8) + " GmbH";
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				int kunde = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "Firma", "Ort", "Geloescht" }, new object[] { 1, firma, "Köln", false }, true, false);
				db.InsertData("TPersonFremdZusaetze", new[] { "PersonID", "Nummer" }, new object[] { kunde, "K_9" + kunde });
			}
			programm.Lauf.MenueeintragOeffnen("Adressen (verwalten)");
			string liste = null;
			for (DateTime bis = DateTime.Now.AddMinutes(3); liste == null && DateTime.Now < bis; Thread.Sleep(200))
				liste = programm.Lauf.ImFenster("PersonVerwaltung", Gelistet, argument: firma);
			Assert.NotNull(liste);
			return firma;
		}

		/// <summary>Ein Meldungsfenster (Frage): liest seinen Text und antwortet „Nein“.</summary>
		internal static string Nein(Form meldung)
		{
			meldung.DialogResult = DialogResult.No;
			return (string)meldung.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(meldung);
		}

		/// <summary>Bedient den Druckdialog (druckdialog) und, falls genannt, den Dialog danach, bis eine Meldung kommt; antwortet „Nein“ und gibt ihren Text.</summary>
		internal static string DruckdialogBisFrage(Programmlauf lauf, Func<Form, string> druckdialog, string dialog = null, Func<Form, string> imDialog = null)
		{
			string gefragt = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); gefragt == null && DateTime.Now < bis; Thread.Sleep(300))
			{
				try { lauf.ImFenster("PrintSetupDialog", druckdialog, TimeSpan.Zero); } catch (TimeoutException) { }
				if (dialog != null)
					try { lauf.ImFenster(dialog, imDialog, TimeSpan.Zero); } catch (TimeoutException) { }
				try { gefragt = lauf.ImFenster("MessageBoxForm", Nein, TimeSpan.Zero); } catch (TimeoutException) { }
			}
			return gefragt;
		}

		/// <summary>Bedient den Druckdialog („OK“) bis zur Ausgabe des Stand-ins der Engine seit beginn, die text enthält; gibt sie, sonst „keine
		/// Ausgabe“ mit den Meldungen (jede Frage: „Nein“).</summary>
		internal static string DruckdialogBisAusgabe(Programmlauf lauf, DateTime beginn, string text)
		{
			string ausgabe = null;
			var meldungen = new List<string>();
			for (DateTime bis = DateTime.Now.AddSeconds(60); ausgabe == null && DateTime.Now < bis; Thread.Sleep(300))
			{
				try { lauf.ImFenster("PrintSetupDialog", DruckdialogOk, TimeSpan.Zero); } catch (TimeoutException) { }
				try { meldungen.Add(lauf.ImFenster("MessageBoxForm", Nein, TimeSpan.Zero)); } catch (TimeoutException) { }
				ausgabe = DruckTests.Druckausgabe(beginn, text);
			}
			return ausgabe ?? "keine Ausgabe. Meldungen: " + string.Join(" | ", meldungen);
		}

		/// <summary>
		/// Ein Kunde in „Adressen (verwalten)“, im Druckmenü der Eintrag: bedient den Druckdialog (druckdialog) und, falls genannt, den
		/// Dialog danach, bis eine Meldung kommt, und antwortet „Nein“. Sie ist die Frage, danach kommt keine weitere Meldung, die Liste
		/// bleibt offen.
		/// </summary>
		private void NeinAufFrage(string eintrag, Func<Form, string> druckdialog, string frage, string dialog = null, Func<Form, string> imDialog = null)
		{
			KundeInAdressen("Frage ");
			programm.Lauf.ImFenster("PersonVerwaltung", Druckmenue, nurAnstossen: true, argument: eintrag);
			Assert.Equal(frage, DruckdialogBisFrage(programm.Lauf, druckdialog, dialog, imDialog));
			var meldungen = new List<string>();
			for (DateTime bis = DateTime.Now.AddSeconds(8); DateTime.Now < bis; Thread.Sleep(300))
				try { meldungen.Add(programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen, TimeSpan.Zero)); } catch (TimeoutException) { }
			Assert.Empty(meldungen);
			programm.Lauf.ImFenster("PersonVerwaltung", Schliessen, nurAnstossen: true);
			Assert.Empty(programm.Geschlossen("PersonVerwaltung"));
		}

		/// <summary>
		/// Job: ein Druck, zu dem der Druck-Manager keinen Bericht hat. „Adressen (verwalten)“, im Druckmenü „Adress-Stammdaten (jede
		/// Adresse eine Seite)“, im Druckdialog (ohne Formular) „OK“: der Adapter fragt „Angeforderter Bericht existiert nicht. Soll er
		/// erstellt werden?“ (unter Mono warf die Frage, ihr Besitzer lag in einer anderen Domäne); „Nein“ bricht den Druck ohne weitere
		/// Meldung ab, die Liste bleibt offen.
		/// </summary>
		[Fact]
		public void Druck_ohne_Bericht_fragt_und_bricht_mit_Nein_ab() =>
			NeinAufFrage("Adress-Stammdaten (jede Adresse eine Seite)", DruckdialogOk, "Angeforderter Bericht existiert nicht. Soll er erstellt werden?");

		/// <summary>Im Druckdialog, sobald bedienbar: wählt die Ausgabe „EMail“ und drückt „OK“.</summary>
		private static string DruckdialogEMail(Form dialog)
		{
			if (dialog.Visible && ((Button)Feld(dialog, "BtnOK")).CanSelect)
				Sichtbar((ComboBox)Feld(dialog, "CbxZiel")).SelectedItem = "EMail";
			return DruckdialogOk(dialog);
		}

		/// <summary>Im E-Mail-Dialog (Domäne des Druck-Managers), sobald bedienbar: „Einstellungen“.</summary>
		private static string EMailEinstellungen(Form dialog)
		{
			var knopf = (Button)Feld(dialog, "BtnEinstellungen");
			bool bedienbar = dialog.Visible && knopf.CanSelect;
			if (bedienbar)
				Sichtbar(knopf).PerformClick();
			return bedienbar ? "geklickt" : null;
		}

		/// <summary>
		/// Job: die Versandeinstellungen aus dem E-Mail-Dialog. „Adressen (verwalten)“, im Druckmenü „drucken“, im Druckdialog die Ausgabe
		/// „EMail“ und „OK“, im E-Mail-Dialog „Einstellungen“: der Adapter fragt „Wollen Sie jetzt die Email-Versandeinstellungen
		/// editieren?“ (unter Mono warf die Frage, ihr Besitzer lag in einer anderen Domäne); „Nein“ bricht ohne weitere Meldung ab.
		/// </summary>
		[Fact]
		public void EMail_Einstellungen_fragt_und_bricht_mit_Nein_ab() =>
			NeinAufFrage("drucken", DruckdialogEMail, "Wollen Sie jetzt die Email-Versandeinstellungen editieren?", "EmailDialog", EMailEinstellungen);

		/// <summary>In der Vorgangsmaske: hakt den Zusatz (Argument) an.</summary>
		private static string ZusatzAnhaken(Form maske)
		{
			var zusaetze = Sichtbar((CheckedListBox)Feld(maske, "Zusaetze"));
			for (int i = 0; i < zusaetze.Items.Count; i++)
				if (zusaetze.Items[i].ToString() == Programmlauf.Argument)
				{
					zusaetze.SetItemChecked(i, true);
					return "angehakt";
				}
			return "kein Zusatz: " + string.Join(", ", zusaetze.Items.Cast<object>());
		}

		/// <summary>
		/// In der Vorgangsliste („Alle Vorgänge“): wählt die Zeile mit der Nummer (Argument); null, solange sie fehlt oder die Liste auffrischt
		/// (Statuszeile „Daten werden aktualisiert!“, z. B. nach einem Druck): das Auffrischen stellt danach die Zeile wieder her, die es vorfand,
		/// und der nächste Druck gab den vorigen Vorgang aus.
		/// </summary>
		internal static string VorgangWaehlen(Form liste)
		{
			if (Feld(liste, "_InsideRefreshDataSetMRE") != null)
				return null;
			var grid = (DataGridView)Feld(liste, "DGVMainVorgaenge");
			DataGridViewRow zeile = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.DataBoundItem is DataRowView v && Equals(v["_ve_fs_Vorgangsnummer"], Programmlauf.Argument));
			if (zeile == null)
				return null;
			grid.CurrentCell = zeile.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
			return "gewählt";
		}

		/// <summary>Das Druckmenü der Vorgangsliste, wie es beim Aufklappen entsteht; klickt den Eintrag mit der Ausgabe (Argument) unter „Vorgang“.</summary>
		internal static string VorgangDruckmenue(Form liste)
		{
			liste.GetType().GetMethod("CreateCMI_MasterPrint", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Invoke(liste, null);
			dynamic knopf = Feld(liste, "OkButtonPrintSplit");
			foreach (object eintrag in (IEnumerable)knopf.KitContextMenuItems.Items)
				if (eintrag.GetType().GetProperty("Tag")?.GetValue(eintrag)?.ToString() == Programmlauf.Argument)
				{
					eintrag.GetType().GetMethod("PerformClick").Invoke(eintrag, null);
					return "geklickt";
				}
			return "kein Eintrag";
		}

		/// <summary>
		/// Job: die Vorgangsliste in eine Datei. Angebot und Auftragsbestätigung einer Historie; „Aufträge (verwalten)“, im Druckmenü
		/// unter „Liste“ „als PDF abspeichern“: Druckdialog „OK“, im Dateidialog ein Dateiname. Die Datei hält beide Vorgänge (vorher
		/// meldete der Druck „A child row has multiple parents.“: die Liste verknüpft die Vorgänge einer Historie untereinander).
		/// </summary>
		[Fact]
		public void Vorgangsliste_mit_einer_Historie_in_eine_Datei()
		{
			string angebot = "LA-" + Guid.NewGuid().ToString("N").Substring(0, 6), auftrag = "LB-" + angebot.Substring(3);
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				int historie = db.InsertData("TVorgangHistorie", new[] { "Bezeichnung", "Datum", "Geloescht" }, new object[] { "Liste", DateTime.Today, false }, true, false);
				foreach (object[] v in new[] { new object[] { 3, angebot }, new object[] { 7, auftrag } })
					db.InsertData("TVorgangHistorieDetail", new[] { "VorgangHistorieID", "VorgangID" }, new object[] { historie, db.InsertData("TVorgang",
						new[] { "Datum", "VorgangTyp_FixedChoiceID", "VorgangStatus_FixedChoiceID", "VorgangNummer", "Firma", "BetragZahlung", "Geloescht" },
						new object[] { DateTime.Today, v[0], 1, v[1], "Liste GmbH", 10m, false }, true, false) }, true, false);
			}
			programm.Lauf.MenueeintragOeffnen("Aufträge (verwalten)");
			string gewaehlt = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); gewaehlt == null && DateTime.Now < bis; Thread.Sleep(300))
				gewaehlt = programm.Lauf.ImFenster("VorgangVerwaltung", VorgangWaehlen, argument: auftrag);
			Assert.Equal("gewählt", gewaehlt);
			string datei = Path.Combine(programm.Lauf.Ordner, "Vorgaenge.pdf");
			programm.Lauf.ImFenster("VorgangVerwaltung", VorgangDruckmenue, nurAnstossen: true, argument: "ToFile");
			var meldungen = new List<string>();
			for (DateTime bis = DateTime.Now.AddSeconds(60); !File.Exists(datei) && DateTime.Now < bis; Thread.Sleep(300))
			{
				try { programm.Lauf.ImFenster("PrintSetupDialog", DruckdialogOk, TimeSpan.Zero); } catch (TimeoutException) { }
				try { programm.Lauf.ImFenster("DialogForm", Speichern, TimeSpan.Zero, argument: datei); } catch (TimeoutException) { }
				try { meldungen.Add(programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen, TimeSpan.Zero)); } catch (TimeoutException) { }
			}
			Assert.True(File.Exists(datei), "keine Datei. Meldungen: " + string.Join(" | ", meldungen.Concat(programm.Lauf.Meldungen())));
			Assert.Contains(angebot, File.ReadAllText(datei));
			Assert.Contains(auftrag, File.ReadAllText(datei));
			// Seite „Historie“, die Kette gewählt, am Drucken der Detailliste „Vorgänge“ unter „Liste“ „als PDF abspeichern“: Formular
			// „Standard“, die Datei hält die Vorgänge der Kette (vorher bot das Menü nur „Vorgang“).
			gewaehlt = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); gewaehlt == null && DateTime.Now < bis; Thread.Sleep(300))
				gewaehlt = programm.Lauf.ImFenster("VorgangVerwaltung", KetteWaehlen, argument: auftrag);
			Assert.Equal("gewählt", gewaehlt);
			string kette = Path.Combine(programm.Lauf.Ordner, "VorgaengeEinerHistorie.pdf");
			Assert.Equal("Standard", ListeAlsPdf(programm, "VorgangVerwaltung", "", kette, "als PDF abspeichern", "Liste", DetailDruckmenueKlicken));
			Assert.Contains("Vorgangsnummer = " + angebot + "\n", File.ReadAllText(kette));
			Assert.Contains("Vorgangsnummer = " + auftrag + "\n", File.ReadAllText(kette));
			programm.Lauf.ImFenster("VorgangVerwaltung", Schliessen, nurAnstossen: true);
			programm.Geschlossen("VorgangVerwaltung");
		}

		/// <summary>
		/// In der Vorgangsliste die Seite „Historie“ und die Kette mit dem Vorgang (Argument); „gewählt“, sobald ihre Detailliste „Vorgänge“
		/// ihn zeigt (sonst null).
		/// </summary>
		private static string KetteWaehlen(Form liste)
		{
			dynamic navigator = Feld(liste, "OkNavigatorContent");
			dynamic seite = ((IEnumerable)navigator.Pages).Cast<Control>().Single(p => p.Name == "Historie");
			if (navigator.SelectedPage != seite)
			{
				navigator.SelectedPage = seite;
				return null;
			}
			var ketten = (DataGridView)Feld(liste, "DGVMainHistory");
			DataGridViewRow zeile = ketten.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.DataBoundItem is DataRowView v
				&& v.Row.GetChildRows("TVorgangHistorie_TVorgangHistorieDetail").Any(d => Equals(d["Vorgangsnummer"], Programmlauf.Argument)));
			if (zeile == null)
				return null;
			if (ketten.CurrentRow != zeile)
			{
				Sichtbar(ketten).CurrentCell = zeile.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
				return null;
			}
			return ((DataGridView)Feld(liste, "DGVDetailVorgaenge")).Rows.Cast<DataGridViewRow>()
				.Any(r => r.DataBoundItem is DataRowView v && Equals(v["Vorgangsnummer"], Programmlauf.Argument)) ? "gewählt" : null;
		}

		/// <summary>Das Menü am Drucken-Knopf der Detailliste, wie es beim Klick entsteht; klickt den Eintrag unter der Überschrift (Argument wie
		/// bei ListeAlsPdfKlicken).</summary>
		private static string DetailDruckmenueKlicken(Form liste)
		{
			string[] argument = Programmlauf.Argument.Split('|');
			Sichtbar((Control)Feld(liste, "BtnPrintDetail"));
			((dynamic)Feld(liste, "CmdPrintDetail")).PerformExecute();
			dynamic menue = Feld(liste, "ContextMenuDetail");
			bool darunter = false;
			foreach (dynamic gruppe in (IEnumerable)menue.Items)
				foreach (object eintrag in (IEnumerable)gruppe.Items)
				{
					string text = eintrag.GetType().GetProperty("Text")?.GetValue(eintrag) as string;
					darunter |= text == argument[2];
					if (darunter && text == argument[1])
					{
						menue.Close();
						eintrag.GetType().GetMethod("PerformClick").Invoke(eintrag, null);
						return null;
					}
				}
			menue.Close();
			return null;
		}

		/// <summary>Was die Vorprüfung der E-Rechnung nach der Ausgabe der letzten Rechnung meldete (RechnungAusgeben).</summary>
		internal static string ERechnungGemeldet;

		/// <summary>
		/// „Rechnung (neu)“ für einen neuen Kunden mit zwei Artikelpositionen und einer Freitextzeile und dem Zusatz (falls gegeben),
		/// gespeichert; in „Aufträge (verwalten)“ gewählt und im Druckmenü unter „Vorgang“ ausgegeben (Ausgabe: Print, PrintAsPDF,
		/// SendAsEMail). Gibt die Nummer der Rechnung; die Dialoge der Ausgabe bedient imDialog, bis fertig() gilt. Mit erfassen
		/// erfasst dieses (mit dem Kunden) die Rechnung in der Maske statt der Positionen oben.
		/// </summary>
		internal static string RechnungAusgeben(HinterDerLizenz programm, string firma, string zusatz, string ausgabe, Func<bool> fertig, Action imDialog, Action<int> erfassen = null)
		{
			int kunde = Vorgang.VorgangDiskretTests.Kunde(programm, firma);
			// Mit Kundennummer, wie „Kunde (neu)“ ihn anlegt (Zusätze des Kunden: seine Anschrift im Druck).
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
				db.InsertData("TPersonFremdZusaetze", new[] { "PersonID", "Nummer" }, new object[] { kunde, "K_9" + kunde });
			programm.Lauf.MenueeintragOeffnen("Rechnung (neu)");
			if (erfassen != null)
				erfassen(kunde);
			else
				Assert.Equal("200.00|26.00|226.00", programm.Lauf.ImFenster("VorgangDiskret", Vorgang.VorgangDiskretTests.Erfassen, argument: kunde + ";" + firma + ";;"));
			if (zusatz != null)
				Assert.Equal("angehakt", programm.Lauf.ImFenster("VorgangDiskret", ZusatzAnhaken, argument: zusatz));
			Vorgang.VorgangDiskretTests.Speichern(programm);
			string nummer = (string)Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [VorgangNummer] FROM [TVorgang] WHERE [PersonID_Fremd]={kunde}").Rows[0][0];

			programm.Lauf.MenueeintragOeffnen("Aufträge (verwalten)");
			string gewaehlt = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); gewaehlt == null && DateTime.Now < bis; Thread.Sleep(500))
				gewaehlt = programm.Lauf.ImFenster("VorgangVerwaltung", VorgangWaehlen, argument: nummer);
			Assert.NotNull(gewaehlt);
			programm.Lauf.ImFenster("VorgangVerwaltung", VorgangDruckmenue, nurAnstossen: true, argument: ausgabe);
			for (DateTime bis = DateTime.Now.AddSeconds(60); !fertig() && DateTime.Now < bis; Thread.Sleep(300))
				imDialog();
			// Nach der Ausgabe die E-Rechnung: die Meldung ihrer Vorprüfung bestätigt (sonst bliebe die Liste offen), oder sie steht im Vorgang.
			ERechnungGemeldet = null;
			for (DateTime bis = DateTime.Now.AddSeconds(20); ERechnungGemeldet == null && ERechnung(programm, nummer) == null && DateTime.Now < bis; Thread.Sleep(300))
				try { ERechnungGemeldet = programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen, TimeSpan.Zero); } catch (TimeoutException) { }
			programm.Lauf.ImFenster("VorgangVerwaltung", Schliessen, nurAnstossen: true);
			programm.Geschlossen("VorgangVerwaltung");
			return nummer;
		}

		/// <summary>Die E-Rechnung, die die Maske nach dem Druck im Vorgang (Nummer) speicherte (TVorgang.ZUGFeRD), sonst null.</summary>
		internal static byte[] ERechnung(HinterDerLizenz programm, string nummer) =>
			Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [ZUGFeRD] FROM [TVorgang] WHERE [VorgangNummer]='{nummer}'").Rows[0][0] as byte[];

		/// <summary>
		/// Job: eine Rechnung (019) in eine Datei. „Rechnung (neu)“ (Kunde, Positionen), gespeichert; in „Aufträge (verwalten)“ im
		/// Druckmenü „als PDF abspeichern“: die Maske druckt als Druckdienst (KIT.VorgangDiskret.PrintAsPDF+RechnungNetto), der
		/// Druckdialog zeigt den Bericht „Standard“, im Dateidialog der Dateiname. Die Datei (vom Stand-in der Engine) hält die
		/// Variablen der Rechnung und ihre Positionen.
		/// </summary>
		[Fact]
		public void Rechnung_aus_dem_Menue_in_eine_Datei()
		{
			string firma = "Druck " + Guid.NewGuid().ToString("N").Substring(0, 8) + " KG";
			string datei = Path.Combine(programm.Lauf.Ordner, firma + ".pdf");
			var formulare = new List<string>();
			var meldungen = new List<string>();
			string nummer = RechnungAusgeben(programm, firma, null, "PrintAsPDF", () => File.Exists(datei), () =>
			{
				try { if (programm.Lauf.ImFenster("PrintSetupDialog", DruckdialogOk, TimeSpan.Zero) is string formular) formulare.Add(formular); } catch (TimeoutException) { }
				try { programm.Lauf.ImFenster("DialogForm", Speichern, TimeSpan.Zero, argument: datei); } catch (TimeoutException) { }
				try { meldungen.Add(programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen, TimeSpan.Zero)); } catch (TimeoutException) { }
			});
			Assert.True(File.Exists(datei), "keine Datei. Meldungen: " + string.Join(" | ", meldungen.Concat(programm.Lauf.Meldungen())));
			Assert.Equal(new[] { "Standard" }, formulare);
			// Ausgegeben ist die Rechnung ausgestellt: „fertig“ (Status 4), wie offene Posten und Umsatzlisten sie lesen.
			Assert.Equal(4, (int)Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [VorgangStatus_FixedChoiceID] FROM [TVorgang] WHERE [VorgangNummer]='{nummer}'").Rows[0][0]);
			// Der Kopf als Zeile der Rechnung, darunter je Position eine Zeile ihrer Tabelle.
			string inhalt = File.ReadAllText(datei);
			Assert.Contains("TVorgang.VorgangNummer = " + nummer + "\n", inhalt);
			Assert.Contains("TVorgang.BetragZahlung = 226\n", inhalt);
			string[] positionen = inhalt.Split(new[] { "[Zeile " }, StringSplitOptions.None).Where(z => z.Contains(" TVorgangDetail]")).ToArray();
			Assert.Equal(3, positionen.Length);
			Assert.Contains("TVorgangDetail.Bezeichnung = Brötchenkorb\n", positionen[0]);
			Assert.Contains("TVorgangDetail.Anzahl = 2\n", positionen[0]);
			Assert.Contains("TVorgangDetail.Bezeichnung = Mehl 25 kg\n", positionen[1]);
			Assert.Contains("TVorgangDetail.Bezeichnung = Lieferung frei Haus\n", positionen[2]);
			// Im Kopf Absender und Kunde mit Anschrift.
			Assert.Contains("Dokument.Eigendaten.Firma = Muster GmbH\n", inhalt);
			Assert.Contains("Dokument.Fremddaten.Firma = " + firma + "\n", inhalt);
			// Nach dem Druck die E-Rechnung (Druckdienst „ZUGFeRD XML“): der Kunde hat kein Land, die Vorprüfung meldet es.
			Assert.Contains("Das Land der Käuferadresse muss gesetzt sein!", ERechnungGemeldet ?? string.Join(" | ", meldungen));
		}

		/// <summary>Auf der Seite „Rechnung“ der Vorgangsliste die Rechnungen mit den Nummern (Argument, durch Komma getrennt) markiert, wie mit Umschalt+Klick.</summary>
		private static string RechnungenMarkieren(Form liste)
		{
			object navigator = Feld(liste, "OkNavigatorContent");
			PropertyInfo gewaehlt = navigator.GetType().GetProperty("SelectedPage");
			Control seite = ((IEnumerable)navigator.GetType().GetProperty("Pages").GetValue(navigator)).Cast<Control>().Single(p => p.Name == "Rechnung");
			if (gewaehlt.GetValue(navigator) != seite)
			{
				gewaehlt.SetValue(navigator, seite);
				return null;
			}
			var grid = (DataGridView)Feld(liste, "DGVMainVorgaenge");
			string[] nummern = Programmlauf.Argument.Split(',');
			var zeilen = grid.Rows.Cast<DataGridViewRow>().Where(r => r.DataBoundItem is DataRowView v && nummern.Contains(v["_ve_fs_Vorgangsnummer"] as string)).ToList();
			if (zeilen.Count != nummern.Length)
				return null;
			grid.CurrentCell = zeilen[0].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
			zeilen.ForEach(z => z.Selected = true);
			return grid.SelectedRows.Count.ToString();
		}

		/// <summary>
		/// Job: zwei Rechnungen auf einmal drucken. In „Aufträge (verwalten)“ auf der Seite „Rechnung“ beide markiert, im Druckmenü unter
		/// „Vorgang“ „drucken“, die Frage „alle ausgewählten“ mit Ja, der Druckdialog der ersten „OK“; die zweite folgt mit ihren
		/// Einstellungen. Jede Drucksitzung gibt mit ihrer Maske die Sperre der Engine frei (sonst wartete die zweite auf sie): beide
		/// Rechnungen sind danach „fertig“, „Ausgabe erfolgreich.“.
		/// </summary>
		[Fact]
		public void Zwei_markierte_Rechnungen_drucken()
		{
			string firma = "Stapel " + Guid.NewGuid().ToString("N").Substring(0, 8) + " KG";
			int kunde = Vorgang.VorgangDiskretTests.Kunde(programm, firma);
			for (int i = 0; i < 2; i++)
			{
				programm.Lauf.MenueeintragOeffnen("Rechnung (neu)");
				Assert.Equal("200.00|26.00|226.00", programm.Lauf.ImFenster("VorgangDiskret", Vorgang.VorgangDiskretTests.Erfassen, argument: kunde + ";" + firma + ";;"));
				Vorgang.VorgangDiskretTests.Speichern(programm);
			}
			string status = $"SELECT [VorgangStatus_FixedChoiceID] FROM [TVorgang] WHERE [PersonID_Fremd]={kunde} ORDER BY [VorgangID]";
			string[] nummern = Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [VorgangNummer] FROM [TVorgang] WHERE [PersonID_Fremd]={kunde} ORDER BY [VorgangID]").Rows.Cast<DataRow>().Select(r => (string)r[0]).ToArray();
			Assert.Equal(2, nummern.Length);

			programm.Lauf.MenueeintragOeffnen("Aufträge (verwalten)");
			string markiert = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); markiert == null && DateTime.Now < bis; Thread.Sleep(500))
				markiert = programm.Lauf.ImFenster("VorgangVerwaltung", RechnungenMarkieren, argument: string.Join(",", nummern));
			Assert.Equal("2", markiert);
			programm.Lauf.ImFenster("VorgangVerwaltung", VorgangDruckmenue, nurAnstossen: true, argument: "Print");
			var meldungen = new List<string>();
			for (DateTime bis = DateTime.Now.AddSeconds(90); !meldungen.Contains("Ausgabe erfolgreich.") && DateTime.Now < bis; Thread.Sleep(300))
			{
				// Der Druckdialog gehört dem Faden der ersten Rechnung: nur bis sie gedruckt ist.
				if ((int)Db.Tabelle(programm.Lauf.MandantDb, status).Rows[0][0] != 4)
					try { programm.Lauf.ImFenster("PrintSetupDialog", DruckdialogOk, TimeSpan.Zero); } catch (TimeoutException) { }
				try { meldungen.Add(programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen, TimeSpan.Zero)); } catch (TimeoutException) { }
			}
			Assert.True(meldungen.Contains("Ausgabe erfolgreich."), "nicht fertig. Meldungen: " + string.Join(" | ", meldungen.Concat(programm.Lauf.Meldungen())));
			Assert.Equal(new[] { 4, 4 }, Db.Tabelle(programm.Lauf.MandantDb, status).Rows.Cast<DataRow>().Select(r => (int)r[0]));
			programm.Lauf.ImFenster("VorgangVerwaltung", Schliessen, nurAnstossen: true);
			programm.Geschlossen("VorgangVerwaltung");
		}

		/// <summary>
		/// Der Absender: die Adresse der eigenen Daten (LL.MAIL.From; andere Tests setzen sie), ohne sie die der SMTP-Einstellungen
		/// mit Anzeigename.
		/// </summary>
		internal static string Absender(IDbAccessHelpers db, int eigen)
		{
			string adresse = db.DbQueryTable("SELECT [Email] FROM [TPersonKommunikationsDaten] WHERE [PersonID]=@param0", eigen).Rows.Cast<DataRow>()
				.Select(r => r[0] as string).FirstOrDefault(a => !string.IsNullOrEmpty(a));
			return "From: " + (adresse == null ? "Muster GmbH <buero@muster.example>" : System.Text.RegularExpressions.Regex.Escape(adresse));
		}

		/// <summary>Im E-Mail-Dialog (Domäne des Druck-Managers), sobald bedienbar: „Senden“ an den vorbelegten Empfänger.</summary>
		private static string EMailSenden(Form dialog)
		{
			var senden = (Button)Feld(dialog, "BtnSenden");
			if (!dialog.Visible || !senden.CanSelect)
				return null;
			// Scheiterte das Senden schon, steht der Grund in der Statuszeile: abbrechen.
			string status = ((Label)Feld(dialog, "LblStatus")).Text;
			if (status != "")
			{
				dialog.DialogResult = DialogResult.Cancel;
				return status;
			}
			senden.PerformClick();
			return ((Label)Feld(dialog, "LblStatus")).Text;
		}

		/// <summary>
		/// Job: eine Rechnung als E-Mail. In „Aufträge (verwalten)“ im Druckmenü unter „Vorgang“ „als EMail senden“ (Druckdienst
		/// KIT.VorgangDiskret.SendAsEMail+RechnungNetto): Druckdialog „OK“, im E-Mail-Dialog die Adresse des Kunden und „Senden“; MailKit liefert
		/// sie an den SMTP-Server der eigenen Daten (ein Empfänger des Tests), ihr Text ist der Bericht der Rechnung.
		/// </summary>
		[Fact]
		public void Rechnung_aus_dem_Menue_als_EMail()
		{
			string firma = "Post " + Guid.NewGuid().ToString("N").Substring(0, 8) + " KG";
			int eigen = (int)Db.Tabelle(programm.Lauf.MandantDb, "SELECT [PersonID] FROM [TPersonEigenZusaetze]").Rows[0][0];
			// Unter Mono teilen die Domänen die Assembly des Druck-Managers aus dem Testordner: die Beschreibung seiner
			// SMTP-Einstellungen sucht er darum im gemeinsamen Ordner Plugins (wie KorrespondenzTests.EMail_an_Kunden_senden).
			File.Copy(Path.Combine(HinterDerLizenz.Testordner, "Plugins", "KIT_PrintManager", "LL12.Email.SMTP.grid"), Path.Combine(HinterDerLizenz.Testordner, "Plugins", "LL12.Email.SMTP.grid"), true);
			using (var server = new SmtpEmpfaenger())
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				// Die SMTP-Einstellungen der eigenen Firma zeigen auf den Empfänger; frühere (anderer Tests) danach zurück.
				DataTable frueher = db.DbQueryTable("SELECT * FROM [TEMailSettings] WHERE [PersonID]=@param0", eigen);
				db.ExecuteQueryExt("DELETE FROM [TEMailSettings] WHERE [PersonID]=@param0", eigen);
				db.InsertData("TEMailSettings", new[] { "PersonID", "SmtpServer", "SmtpPort", "SmtpSSL", "SenderEmail", "AnzeigeName", "AuthType" },
					new object[] { eigen, "127.0.0.1", server.Port, false, "buero@muster.example", "Muster GmbH", 0 });
				try
				{
					var meldungen = new List<string>();
					string nummer = RechnungAusgeben(programm, firma, null, "SendAsEMail", () => server.Nachrichten.Count > 0, () =>
					{
						try { programm.Lauf.ImFenster("PrintSetupDialog", DruckdialogOk, TimeSpan.Zero); } catch (TimeoutException) { }
						try { meldungen.Add(programm.Lauf.ImFenster("EmailDialog", EMailSenden, TimeSpan.Zero)); } catch (TimeoutException) { }
						try { meldungen.Add(programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen, TimeSpan.Zero)); } catch (TimeoutException) { }
					}, kunde =>
					{
						// Der Kunde mit E-Mail-Adresse: der E-Mail-Dialog trägt sie als Empfänger ein (LL.MAIL.To).
						db.InsertData("TPersonKommunikationsDaten", new[] { "PersonID", "Email" }, new object[] { kunde, "einkauf@post.example" });
						Assert.Equal("200.00|26.00|226.00", programm.Lauf.ImFenster("VorgangDiskret", Vorgang.VorgangDiskretTests.Erfassen, argument: kunde + ";" + firma + ";;"));
					});
					Assert.True(server.Nachrichten.Count == 1, "keine E-Mail. Meldungen: " + string.Join(" | ", meldungen.Concat(programm.Lauf.Meldungen())));
					Assert.Equal(new[] { "einkauf@post.example" }, server.Empfaenger);
					string nachricht = server.Nachrichten[0];
					Assert.Matches(Absender(db, eigen), nachricht);
					// Der Text ist der Bericht (HTML-Export des Stand-ins), als UTF-16 in Base64.
					string text = System.Text.Encoding.Unicode.GetString(Convert.FromBase64String(nachricht.Substring(nachricht.IndexOf("\n\n") + 2).Replace("\n", "")));
					Assert.Contains("TVorgang.VorgangNummer = " + nummer, text);
					Assert.Contains("Dokument.Fremddaten.Firma = " + firma, text);
				}
				finally
				{
					db.ExecuteQueryExt("DELETE FROM [TEMailSettings] WHERE [PersonID]=@param0", eigen);
					foreach (DataRow zeile in frueher.Rows)
					{
						var spalten = frueher.Columns.Cast<DataColumn>().Where(c => c.ColumnName != "EMailSettingsID" && !(zeile[c] is DBNull)).ToArray();
						db.InsertData("TEMailSettings", spalten.Select(c => c.ColumnName).ToArray(), spalten.Select(c => zeile[c]).ToArray());
					}
				}
			}
		}
	}
}
