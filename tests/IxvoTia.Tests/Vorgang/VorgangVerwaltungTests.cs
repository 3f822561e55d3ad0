using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.Tests.Framework;
using Xunit;

namespace IxvoTia.Tests.Vorgang
{
	/// <summary>
	/// Die Liste der Vorgänge (019 VorgangVerwaltung, "Aufträge (verwalten)") im laufenden Programm hinter der Lizenz: ihre
	/// DataSets (KIT.VorgangVerwaltung_&lt;Key&gt;.Allgemein) laden, die Seite "Alle Vorgänge" zeigt die Vorgänge des Mandanten.
	/// Die Maske eines Vorgangs (VorgangDiskret) fehlt im Baum: die Vorgänge legt der Test darum mit dem Datenzugriff des
	/// Programms in der Mandantendatenbank an.
	/// </summary>
	[Collection("Programm")]
	public class VorgangVerwaltungTests
	{
		private const BindingFlags Intern = BindingFlags.NonPublic | BindingFlags.Instance;
		private readonly HinterDerLizenz programm;
		public VorgangVerwaltungTests(HinterDerLizenz programm) { this.programm = programm; }

		/// <summary>
		/// In der Domäne des Plug-ins: die Zeilen der Hauptliste (Art|Nummer|Status|Zahlbetrag je Zeile), sobald sie geladen
		/// sind; ein offener Dialog des Plug-ins (z.B. die Fehler der DataSet-Initialisierung) wird geschlossen und gemeldet.
		/// </summary>
		private static string Zeilen(Form liste)
		{
			Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != liste && f.Visible && f.Modal);
			if (dialog != null)
			{
				string text = dialog.GetType().GetField("msgbox_text", Intern)?.GetValue(dialog) as string ?? string.Join(" ", dialog.Controls.Cast<Control>().Select(c => c.Text));
				dialog.Close();
				return "Dialog: " + dialog.Text + ": " + text;
			}
			var grid = (DataGridView)liste.GetType().GetField("DGVMainVorgaenge", Intern).GetValue(liste);
			return string.Join("\n", grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow && r.DataBoundItem is DataRowView).Select(r =>
			{
				var zeile = (DataRowView)r.DataBoundItem;
				return $"{zeile["Vorgangsart"]}|{zeile["_ve_fs_Vorgangsnummer"]}|{zeile["Status"]}|{zeile["Zahlungsbetrag"]:0.00}";
			}));
		}

		private static string Schliessen(Form liste) { liste.Close(); return null; }

		/// <summary>
		/// Angebot, Auftragsbestätigung und Rechnung einer Vorgangskette stehen mit Art, Nummer, Status und Zahlbetrag in der
		/// Liste; die Rechnung einer anderen Art (ABO-Rechnung) steht nicht auf der Seite "Alle Vorgänge".
		/// </summary>
		[Fact]
		public void Alle_Vorgaenge_zeigen_Angebot_Auftrag_und_Rechnung_mit_ihrem_Status()
		{
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				int kunde = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "Firma", "NachName", "Geloescht" }, new object[] { 1, "Schreinerei Holz", "Holz", false }, true, false);
				int historie = db.InsertData("TVorgangHistorie", new[] { "PersonID_Fremd", "Bezeichnung", "Datum", "Geloescht" }, new object[] { kunde, "Küche Holz", DateTime.Today, false }, true, false);
				foreach (object[] v in new[] { new object[] { 3, 4, "A-1001" }, new object[] { 7, 2, "AB-1001" }, new object[] { 11, 1, "R-1001" }, new object[] { 31, 8, "ABO-1" } })
				{
					int vorgang = db.InsertData("TVorgang", new[] { "Datum", "VorgangTyp_FixedChoiceID", "VorgangStatus_FixedChoiceID", "VorgangNummer", "PersonID_Fremd", "Firma", "BetragZahlung", "Geloescht" },
						new object[] { DateTime.Today, v[0], v[1], v[2], kunde, "Schreinerei Holz", 119m, false }, true, false);
					db.InsertData("TVorgangHistorieDetail", new[] { "VorgangHistorieID", "VorgangID" }, new object[] { historie, vorgang }, true, false);
					db.InsertData("TVorgangDetail", new[] { "VorgangID", "PositionIntern", "Position", "VorgangDetailTyp_FixedChoiceID", "Bezeichnung", "Anzahl", "Preis", "MWSt" },
						new object[] { vorgang, "0001", "1", 1, "Arbeitsplatte", 1.0, 100m, 0.19 }, true, false);
				}
			}

			programm.Lauf.MenueeintragOeffnen("Aufträge (verwalten)");
			string zeilen = "";
			for (DateTime bis = DateTime.Now.AddSeconds(60); DateTime.Now < bis && !zeilen.Contains("R-1001") && !zeilen.StartsWith("Dialog"); Thread.Sleep(500))
				zeilen = programm.Lauf.ImFenster("VorgangVerwaltung", Zeilen);
			programm.Lauf.ImFenster("VorgangVerwaltung", Schliessen);

			string[] liste = zeilen.Split('\n');
			Assert.Contains("Angebot_netto|A-1001|fertig|119.00", liste.Select(z => z.Replace(',', '.')));
			Assert.Contains("Auftragsbestätigung_netto|AB-1001|wartend|119.00", liste.Select(z => z.Replace(',', '.')));
			Assert.Contains("Rechnung_netto|R-1001|keinStatus|119.00", liste.Select(z => z.Replace(',', '.')));
			Assert.DoesNotContain(liste, z => z.Contains("ABO-1"));
		}
	}
}
