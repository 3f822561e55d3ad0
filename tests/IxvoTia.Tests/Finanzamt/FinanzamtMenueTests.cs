using System.Reflection;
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

		/// <summary>
		/// Liest die Meldung im Meldungsfenster (in der Domäne des Plug-ins) und antwortet mit Nein; davor, ob die Anmeldung dort die
		/// Zusatzlizenz OF.PL.IDEA trägt (so, wie die Prüfung des Plug-ins sie erfragt).
		/// </summary>
		private static string Nein(Form meldung)
		{
			var lizenz = IxvoTia.OfficeKit.Logon.PrincipalAccess.GetValidAddonLicense("OF.PL.IDEA");
			meldung.DialogResult = DialogResult.No;
			return (lizenz != null && lizenz.IsValid ? "Zusatzlizenz|" : "keine Zusatzlizenz|")
				+ (string)meldung.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(meldung);
		}

		/// <summary>
		/// Die Lizenzprüfung des Plug-ins bleibt in Kraft: die Testlizenz des Programms trägt die Zusatzlizenz OF.PL.IDEA nicht, also
		/// weist das Plug-in den Benutzer mit seiner Meldung ab; auf Nein (keine Testlizenz beantragen) schließt es. (Mit der
		/// Zusatzlizenz exportiert es: FinanzamtExportTests.)
		/// </summary>
		[Fact]
		public void Ohne_Zusatzlizenz_meldet_das_Plugin_aus_dem_Hauptmenue_die_fehlende_Lizenz()
		{
			programm.Lauf.MenueeintragOeffnen("Finanzamt-Export (IDEA Datenformat)");
			Assert.StartsWith("keine Zusatzlizenz|Zur Nutzung dieser Komponente liegt keine gültige Lizenz vor.", programm.Lauf.ImFenster("MessageBoxForm", Nein));
		}
	}
}
