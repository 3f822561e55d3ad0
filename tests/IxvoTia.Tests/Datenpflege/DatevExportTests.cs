using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.Tests.Framework;
using Xunit;

namespace IxvoTia.Tests.Datenpflege
{
	/// <summary>
	/// DATEV-Exporte (009) im Mandanten der Importe: Eingangsrechnungen und ein Kassenbuch, wie sie die Masken speichern,
	/// in der Liste der Exportmaske markiert und mit ihrem Befehl „Exportieren“ in die Datei geschrieben.
	/// </summary>
	public partial class ImportTests
	{
		/// <summary>
		/// Führt den Export der Maske aus: die Frage nach den markierten Zeilen (zeigt das Grid seine Eingabezeile, sind nicht alle
		/// markiert) mit Ja, im Dateidialog die Datei datei (erst wenn er sichtbar ist und seine Schaltfläche wählbar), die übrigen
		/// Meldungen gesammelt und bestätigt; nach 30 s wird jedes noch offene Fenster abgebrochen.
		/// </summary>
		private static List<string> Exportieren(Form maske, string datei)
		{
			var meldungen = new List<string>();
			var uhr = Stopwatch.StartNew();
			using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
			{
				timer.Tick += (s, e) =>
				{
					Form offen = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
					if (offen == null)
						return;
					if (uhr.Elapsed.TotalSeconds > 30)
						offen.DialogResult = DialogResult.Cancel;
					else if (offen.GetType().Name == "DialogForm")
					{
						object dialog = offen.GetType().GetField("owner", Intern).GetValue(offen);
						var knopf = (Button)typeof(FileDialog).GetField("openSaveButton", Intern).GetValue(dialog);
						if (knopf == null || !knopf.CanSelect)
							return;
						((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Intern).GetValue(dialog)).Text = datei;
						knopf.PerformClick();
					}
					else if (offen.GetType().GetField("msgbox_text", Intern)?.GetValue(offen) is string frage && frage.StartsWith("Sollen nur die ausgewählten"))
						offen.DialogResult = DialogResult.Yes;
					else if (offen.GetType().GetField("msgbox_text", Intern)?.GetValue(offen) is string text)
					{
						meldungen.Add(text);
						offen.DialogResult = DialogResult.OK;
					}
				};
				timer.Start();
				maske.GetType().GetMethod("CmdExport_Execute", Intern).Invoke(maske, new object[] { null, EventArgs.Empty });
			}
			return meldungen;
		}

		/// <summary>
		/// Öffnet die Exportmaske: ConfigAccess (Seitenzustand der Liste) liest über den DataBaseManager des Mandanten, wie in
		/// den Drucktests; danach sind seine statischen Zugänge wieder frei. Die Klassen aus 019 und 022 lädt im Programm die
		/// Domäne des Plug-ins aus ihren Suchpfaden, hier das Testprogramm aus den Plugin-Ordnern.
		/// </summary>
		private void MitMaske(string maske, string namensraum, Action<Form> bedienen)
		{
			foreach (var (ordner, dll) in new[] { ("KIT_Vorgang", "IxvoTia.Wo5.Vorgang.dll"), ("KIT_Buchhaltung", "IxvoTia.Wo5.Buchhaltung.dll") })
				System.Reflection.Assembly.LoadFrom(Path.Combine(HinterDerLizenz.Testordner, "Plugins", ordner, dll));
			System.Reflection.FieldInfo[] zugang = typeof(IxvoTia.OfficeKit.Memento.ConfigAccess).GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
				.Where(f => f.FieldType == typeof(DbManager) || f.FieldType.DeclaringType == typeof(DbManager) || f.FieldType == typeof(IDbAccessHelpers)).ToArray();
			CultureInfo kultur = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
				{
					foreach (var f in zugang)
						f.SetValue(null, f.Name == "dataBaseManager" ? manager : null);
					using (var form = Oeffnen(maske, manager, namensraum))
					{
						bedienen(form);
						form.Close();
					}
				}
			}
			finally
			{
				foreach (var f in zugang)
					f.SetValue(null, null);
				Thread.CurrentThread.CurrentCulture = kultur;
			}
		}

		/// <summary>
		/// Wartet (höchstens 20 s), bis das Grid der Maske Zeilen zeigt, markiert die gespeicherten Zeilen (ohne die Eingabezeile
		/// und die leere neue Zeile, die das Grid je nach Zeitpunkt schon zeigt) und gibt ihre Zahl zurück.
		/// </summary>
		private static int Markieren(Form maske, string grid)
		{
			var dgv = Feld<DataGridView>(maske, grid);
			var uhr = Stopwatch.StartNew();
			while (dgv.Rows.Count == 0 && uhr.Elapsed.TotalSeconds < 20)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			dgv.ClearSelection();
			foreach (DataGridViewRow zeile in dgv.Rows)
				zeile.Selected = zeile.DataBoundItem is System.Data.DataRowView satz && !satz.IsNew;
			return dgv.SelectedRows.Count;
		}

		[Fact]
		public void Eingangsrechnungen_nach_DATEV_exportieren()
		{
			// Ein Lieferant mit Nummer, ein Konto der Eingangsrechnungen und eine Rechnung mit einer Steuerzeile (119 brutto, 19 %).
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
			{
				int lieferant = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "Firma", "NachName", "Geloescht" }, new object[] { 2, "Holz Maier GmbH", "Maier", false }, true, false);
				db.InsertData("TPersonFremdZusaetze", new[] { "PersonID", "Nummer" }, new object[] { lieferant, 70001 }, true, false);
				int konto = db.InsertData("TVorgangEingangKonto_FixedChoice", new[] { "Bezeichnung", "Geloescht" }, new object[] { "4930 Bürobedarf", false }, true, false);
				int rechnung = db.InsertData("TVorgangEingang", new[] { "PersonID_Fremd", "RechnungsNummer", "RechnungsDatum", "BuchungsDatum", "LaufendeNummer", "Rechnungsgegenstand", "VorgangEingangKonto_FixedChoiceID", "Geloescht" },
					new object[] { lieferant, "RE-2026/17", new DateTime(2026, 3, 5), new DateTime(2026, 3, 6), 17, "Papier und Toner", konto, false }, true, false);
				db.InsertData("TVorgangEingangDetail", new[] { "VorgangEingangID", "Brutto_Betrag", "Netto_Betrag", "MWSt" }, new object[] { rechnung, 119m, 100m, 0.19 }, true, false);
			}

			string datei = Path.Combine(erst.Ordner, "Eingangsrechnungen.csv");
			MitMaske("DatevExportEingangsrechnungen", "IxvoTia.Wo5.Datenpflege", maske =>
			{
				Assert.Equal(1, Markieren(maske, "DGVVorgaenge"));
				Assert.Equal(new[] { "Es wurde eine DATEV Datei für die ausgewählten Eingangsrechnungen erzeugt." + Environment.NewLine + Environment.NewLine + "Exportdatei: " + datei },
					Exportieren(maske, datei));
			});
			// Umsatz; Name; BU-Schlüssel; Lieferantenkonto; Rechnungsnummer; Belegfeld 2; Belegdatum; Ware/Leistung; Sachkonto; Belegtext; VorSt. in %,
			// dahinter laufende Nummer, Buchungs- und Fälligkeitsdatum, wie die Datei sie schreibt.
			Assert.Equal(new[] { "119,00;\"Holz Maier GmbH Maier\";;70001;\"RE-2026/17\";;05032026;\"Papier und Toner\";4930;;19,00;17;06032026;" }, File.ReadAllLines(datei));
		}

		[Fact]
		public void Kassenbuch_nach_DATEV_exportieren()
		{
			// Ein Kassenbuch (Normal) mit einer Ausgabe und einer Einnahme, wie die Kassenbuchmaske sie speichert.
			int buch;
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
			{
				buch = db.InsertData("TKassenBuch", new[] { "KassenBuchTyp_FixedChoiceID", "DatumStart", "Beschriftung", "BestandAnfang", "Geloescht" }, new object[] { 1, new DateTime(2026, 3, 1), "März", 100m, false }, true, false);
				foreach (var (nr, tag, text, ein, aus, konto) in new[] { ("1", 5, "Briefmarken", 0m, 25.5m, "4910 Porto"), ("2", 7, "Barverkauf", 119m, 0m, "8400 Erlöse") })
					db.InsertData("TKassenBuchDetail", new[] { "KassenBuchID", "Datum", "LaufendeNummer", "Verwendung", "Einnahme", "Ausgabe", "MWSt", "Konto", "ZeitStempel", "Geloescht" },
						new object[] { buch, new DateTime(2026, 3, tag), nr, text, ein, aus, 0.19, konto, DateTime.Now, false }, true, false);
			}

			string datei = Path.Combine(erst.Ordner, "Kassenbuch.csv");
			MitMaske("DatevExportKassenbuecher", "IxvoTia.Wo5.Buchhaltung", maske =>
			{
				Markieren(maske, "DGVMainKassenbuch");
				Assert.Equal(2, Markieren(maske, "DGVDetailKassenbucheintraege"));
				Feld<ComboBox>(maske, "Kassenkonto").SelectedItem = "1600";
				Assert.Equal(new[] { "Es wurde eine DATEV Datei für die ausgewählten offene Laden-Kassenbucheinträge erzeugt." + Environment.NewLine + Environment.NewLine + "Exportdatei: " + datei },
					Exportieren(maske, datei));
			});
			// Umsatz (Ausgabe negativ); BU-Schlüssel; Kassenkonto; Rechnungsnummer; Belegdatum; Sach-/Personenkonto; Buchungstext; USt in %,
			// dahinter Kassenbuch, laufende Nummer und Beginn des Kassenbuchs, nach Datum sortiert.
			Assert.Equal(new[] { $"-25,50;;1600;;05032026;4910;\"Briefmarken\";19,00;{buch};\"1\";01032026;", $"119,00;;1600;;07032026;8400;\"Barverkauf\";19,00;{buch};\"2\";01032026;" },
				File.ReadAllLines(datei));
		}
	}
}
