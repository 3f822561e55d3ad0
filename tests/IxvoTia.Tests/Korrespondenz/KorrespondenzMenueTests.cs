using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IxvoTia.Tests.Framework;
using Xunit;

namespace IxvoTia.Tests.Korrespondenz
{
	/// <summary>Die Korrespondenz aus dem Hauptmenü des laufenden Programms (hinter der Lizenz), in der Domäne des Plug-ins (KIT_Korrespondenz).</summary>
	[Collection("Programm")]
	public class KorrespondenzMenueTests : IDisposable
	{
		private readonly HinterDerLizenz programm;
		public KorrespondenzMenueTests(HinterDerLizenz programm) { this.programm = programm; }

		/// <summary>Was der Test offen ließ, wird geschlossen (sonst bliebe das Hauptmenü für die folgenden Tests blockiert).</summary>
		public void Dispose()
		{
			foreach (string fenster in new[] { "MessageBoxForm", "KorrespondenzDiskret" })
				try { programm.Lauf.ImFenster(fenster, Schliessen, TimeSpan.Zero, nurAnstossen: true); }
				catch (TimeoutException) { }
		}

		private static string Schliessen(Form f)
		{
			f.DialogResult = DialogResult.Cancel;
			f.Close();
			return null;
		}

		/// <summary>Die Einträge des Hauptmenüs der Seite Schriftverkehr (Anzeigetexte).</summary>
		private static string Eintraege(Form menue)
		{
			var eintraege = (Array)typeof(IxvoTia.OfficeKit.RemoteLoader.MainMenuBase).GetField("CtorMenuEntries", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(menue);
			return string.Join("|", eintraege.Cast<object>().Where(e => e.GetType().GetProperty("Category").GetValue(e).ToString() == "Schriftverkehr")
				.Select(e => e.GetType().GetProperty("DisplayText").GetValue(e)));
		}

		/// <summary>Die Maske: ihre Art (Konfiguration) und ob der Betreff eingegeben werden kann.</summary>
		private static string Brief(Form maske)
		{
			const BindingFlags Intern = BindingFlags.Instance | BindingFlags.NonPublic;
			return maske.GetType().GetProperty("ConfigIdF", Intern | BindingFlags.Public).GetValue(maske) + "|" + ((Control)maske.GetType().GetField("Betreff", Intern).GetValue(maske)).Enabled;
		}

		/// <summary>
		/// Job: einen Brief aus dem Hauptmenü öffnen. Die Seite Schriftverkehr zeigt die Einträge der Korrespondenz; „Brief (neu)“
		/// öffnet die Maske KorrespondenzDiskret für einen neuen Brief.
		/// </summary>
		[Fact]
		public void Brief_neu_aus_dem_Hauptmenue()
		{
			string[] eintraege = programm.Lauf.ImFenster(Programmlauf.Hauptmenue, Eintraege).Split('|');
			Assert.Contains("Schriftverkehr (verwalten)", eintraege);
			Assert.Contains("Brief (neu)", eintraege);

			programm.Lauf.MenueeintragOeffnen("Brief (neu)");
			Assert.Equal("Brief|True", programm.Lauf.ImFenster("KorrespondenzDiskret", Brief));
		}
	}
}
