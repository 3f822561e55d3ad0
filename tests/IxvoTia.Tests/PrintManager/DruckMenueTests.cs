using System;
using System.Collections.Generic;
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

		public void Dispose() => programm.Aufraeumen("MessageBoxForm", "DialogForm", "PrintSetupDialog", "PersonVerwaltung");

		/// <summary>In der Verwaltung: die Firmen der Hauptliste, sobald die Firma (Argument) darin steht (sonst null).</summary>
		private static string Gelistet(Form verwaltung)
		{
			var firmen = ((DataGridView)Feld(verwaltung, "DGVMainPersonenFremd")).Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
				.Select(r => ((System.Data.DataRowView)r.DataBoundItem)["Firma"] as string).ToList();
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
					eintrag.GetType().GetMethod("PerformClick").Invoke(eintrag, null);
					return "geklickt";
				}
			return "kein Eintrag";
		}

		/// <summary>Im Druckdialog, sobald bedienbar: gibt Formular und Ausgabe und drückt „OK“.</summary>
		private static string DruckdialogOk(Form dialog)
		{
			var ok = (Button)Feld(dialog, "BtnOK");
			if (!dialog.Visible || !ok.CanSelect)
				return null;
			string gezeigt = ((ComboBox)Feld(dialog, "CbxFormular")).Text;
			ok.PerformClick();
			return gezeigt;
		}

		/// <summary>In Monos Dateidialog (Domäne des Druck-Managers), sobald bedienbar: den vollen Dateinamen (Argument) eingetippt, „Speichern“.</summary>
		private static string Speichern(Form form) => DateiWaehlen(form, Programmlauf.Argument) ? "gespeichert" : null;

		/// <summary>
		/// Job: eine Liste als Excel-Datei. „Adressen (verwalten)“, im Druckmenü der Hauptliste „in EXCEL Datei abspeichern“: der
		/// Druckdialog zeigt den Bericht „Standard“, „OK“; im Dateidialog ein Dateiname. Die Datei (vom Stand-in der Engine geschrieben)
		/// enthält den Kunden der Liste.
		/// </summary>
		[Fact]
		public void Adressliste_aus_dem_Menue_als_Excel_Datei()
		{
			string firma = "Export " + Guid.NewGuid().ToString("N").Substring(0, 8) + " GmbH";
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				int kunde = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "Firma", "Ort", "Geloescht" }, new object[] { 1, firma, "Köln", false }, true, false);
				db.InsertData("TPersonFremdZusaetze", new[] { "PersonID", "Nummer" }, new object[] { kunde, "K_9" + kunde });
			}
			string datei = Path.Combine(programm.Lauf.Ordner, "Adressen.xls");
			programm.Lauf.MenueeintragOeffnen("Adressen (verwalten)");
			string liste = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); liste == null && DateTime.Now < bis; Thread.Sleep(200))
				liste = programm.Lauf.ImFenster("PersonVerwaltung", Gelistet, argument: firma);
			Assert.NotNull(liste);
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
			programm.Lauf.ImFenster("PersonVerwaltung", Schliessen, nurAnstossen: true);
			programm.Geschlossen("PersonVerwaltung");
		}
	}
}
