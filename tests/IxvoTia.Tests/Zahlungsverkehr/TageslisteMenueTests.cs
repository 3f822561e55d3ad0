using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.Tests.Framework;
using static IxvoTia.Tests.Framework.ImPlugin;
using Xunit;

namespace IxvoTia.Tests.Zahlungsverkehr
{
	/// <summary>
	/// Die Tages-Eigenüberweisungsliste (011) im laufenden Programm hinter der Lizenz: ihren Eintrag schreibt der Druck einer
	/// Rechnung (019) mit dem Zusatz „In Tageseigenüberweisungsliste“.
	/// </summary>
	[Collection("Programm")]
	public class TageslisteMenueTests : IDisposable
	{
		private readonly HinterDerLizenz programm;
		public TageslisteMenueTests(HinterDerLizenz programm) { this.programm = programm; }

		public void Dispose() => programm.Aufraeumen("MessageBoxForm", "PrintSetupDialog", "VorgangDiskret", "VorgangVerwaltung", "EigenueberweisungTagesliste");

		/// <summary>In der Tagesliste: die Rechnungsnummern ihrer Einträge, sobald die Nummer (Argument) darunter ist (sonst null).</summary>
		private static string Eintraege(Form liste)
		{
			var nummern = ((DataGridView)Feld(liste, "DGVMain")).Rows.Cast<DataGridViewRow>().Where(r => r.DataBoundItem is DataRowView)
				.Select(r => ((DataRowView)r.DataBoundItem)["RechnungsNr"] as string).ToList();
			return nummern.Contains(Programmlauf.Argument) ? string.Join(",", nummern) : null;
		}

		/// <summary>
		/// Job: „Rechnung (neu)“ mit dem Zusatz „In Tageseigenüberweisungsliste“, gespeichert und aus „Aufträge (verwalten)“ gedruckt
		/// (Druckdialog „OK“): der Druck trägt sie in die Tagesliste ein (TTagesDruckliste Art 2 mit der Rechnung, heute), und
		/// „Tages - Eigenüberweisungsliste“ aus dem Hauptmenü zeigt ihre Nummer.
		/// </summary>
		[Fact]
		public void Gedruckte_Rechnung_mit_Zusatz_steht_in_der_Tagesliste()
		{
			string firma = "Tagesliste " + Guid.NewGuid().ToString("N").Substring(0, 8) + " OHG";
			var meldungen = new List<string>();
			DataTable Eintrag() => Db.Tabelle(programm.Lauf.MandantDb, "SELECT d.[TagesDrucklisteTyp_FixedChoiceID],d.[Datum],v.[VorgangNummer] FROM [TTagesDruckliste] d JOIN [TVorgang] v ON v.[VorgangID]=d.[VorgangID] "
				+ $"JOIN [TPerson] p ON p.[PersonID]=v.[PersonID_Fremd] WHERE p.[Firma]='{firma}'");
			string nummer = PrintManager.DruckMenueTests.RechnungAusgeben(programm, firma, "In Tageseigenüberweisungsliste", "Print", () => Eintrag().Rows.Count > 0, () =>
			{
				try { programm.Lauf.ImFenster("PrintSetupDialog", PrintManager.DruckMenueTests.DruckdialogOk, TimeSpan.Zero); } catch (TimeoutException) { }
				try { meldungen.Add(programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen, TimeSpan.Zero)); } catch (TimeoutException) { }
			});
			DataRow eintrag = Assert.Single(Eintrag().Rows.Cast<DataRow>());
			Assert.Equal(2, Convert.ToInt32(eintrag[0]));
			Assert.Equal(DateTime.Today, Convert.ToDateTime(eintrag[1]).Date);
			Assert.Equal(nummer, eintrag[2]);

			programm.Lauf.MenueeintragOeffnen("Tages - Eigenüberweisungsliste");
			string nummern = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); nummern == null && DateTime.Now < bis; Thread.Sleep(500))
				nummern = programm.Lauf.ImFenster("EigenueberweisungTagesliste", Eintraege, argument: nummer);
			programm.Lauf.ImFenster("EigenueberweisungTagesliste", Schliessen, nurAnstossen: true);
			programm.Geschlossen("EigenueberweisungTagesliste");
			Assert.True(nummern != null, "nicht in der Tagesliste. Meldungen: " + string.Join(" | ", meldungen.Concat(programm.Lauf.Meldungen())));
		}
	}
}
