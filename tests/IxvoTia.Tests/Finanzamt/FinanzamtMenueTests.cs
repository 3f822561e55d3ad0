using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.Tests.Framework;
using Xunit;

namespace IxvoTia.Tests.Finanzamt
{
	/// <summary>Der Export aus dem Eintrag des Hauptmenüs, im laufenden Programm hinter der Lizenz.</summary>
	[Collection("Programm")]
	public class FinanzamtMenueTests
	{
		private readonly HinterDerLizenz programm;
		public FinanzamtMenueTests(HinterDerLizenz programm) { this.programm = programm; }

		/// <summary>Liest die Meldung im Meldungsfenster (in der Domäne des Plug-ins) und antwortet mit Nein.</summary>
		private static string Nein(Form meldung)
		{
			meldung.DialogResult = DialogResult.No;
			return (string)meldung.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(meldung);
		}

		/// <summary>Die Zusatzlizenz OF.PL.IDEA, wie die Anmeldung sie dem Plug-in gibt: keine, Test oder Voll.</summary>
		private static string Zusatzlizenz(Form fenster)
		{
			var lizenz = IxvoTia.OfficeKit.Logon.PrincipalAccess.GetValidAddonLicense("OF.PL.IDEA");
			return lizenz == null || !lizenz.IsValid ? "keine" : lizenz.IsFullLicense ? "Voll" : "Test";
		}

		/// <summary>Der Lizenzhinweis des Fensters; null, solange es ihn noch ermittelt.</summary>
		private static string Hinweis(Form fenster)
		{
			string text = fenster.Controls["rtbInfo"].Text;
			return text == "Lizenzstatus wird ermittelt..." ? null : text;
		}

		/// <summary>
		/// Die Lizenzprüfung des Plug-ins bleibt in Kraft: ohne die Zusatzlizenz OF.PL.IDEA (die Testlizenz des Programms trägt
		/// keine) weist es den Benutzer mit seiner Meldung ab und schließt auf Nein (keine Testlizenz beantragen); mit ihr zeigt
		/// das Fenster den Hinweis seiner Lizenz (Voll: vollständiger Export, Test: höchstens fünf Zeilen je Tabelle).
		/// </summary>
		[Fact]
		public void Menueeintrag_prueft_die_Zusatzlizenz_des_Exports()
		{
			programm.Lauf.MenueeintragOeffnen("Finanzamt-Export (IDEA Datenformat)");
			string lizenz = programm.Lauf.ImFenster("FinanzamtExport", Zusatzlizenz);
			if (lizenz == "keine")
			{
				Assert.StartsWith("Zur Nutzung dieser Komponente liegt keine gültige Lizenz vor.", programm.Lauf.ImFenster("MessageBoxForm", Nein));
				return;
			}
			string hinweis = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); hinweis == null && DateTime.Now < bis; Thread.Sleep(200))
				hinweis = programm.Lauf.ImFenster("FinanzamtExport", Hinweis);
			programm.Lauf.ImFenster("FinanzamtExport", f => { f.Close(); return null; }, nurAnstossen: true);
			Assert.StartsWith(lizenz == "Voll" ? "LIZENZ GÜLTIG:" : "ACHTUNG - TEST-LIZENZ:", hinweis);
		}
	}
}
