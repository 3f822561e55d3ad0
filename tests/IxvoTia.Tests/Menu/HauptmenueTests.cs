using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IxvoTia.Tests.Framework;
using Xunit;

namespace IxvoTia.Tests.Menu
{
	[Collection("Programm")]
	public class HauptmenueTests
	{
		private readonly HinterDerLizenz programm;
		public HauptmenueTests(HinterDerLizenz programm) { this.programm = programm; }

		/// <summary>Die Menüeinträge, die das Programm dem Hauptmenü übergab (Kategorie/Anzeigetext).</summary>
		private static string Eintraege(Form menue)
		{
			var eintraege = (Array)menue.GetType().BaseType.GetField("CtorMenuEntries", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(menue);
			return string.Join("|", eintraege.Cast<object>().Select(e => e.GetType().GetProperty("Category").GetValue(e) + "/" + e.GetType().GetProperty("DisplayText").GetValue(e)));
		}

		/// <summary>
		/// Hinter der Lizenz öffnet der Start das Hauptmenü (018, KIT.Menu.Allgemein) mit den Menüeinträgen der Plug-ins,
		/// die der Scanner in Plugins findet (030 Grundeinstellungen, 026 Adressen, 007 Finanzamt, 019 Vorgänge, 022 Buchhaltung ...).
		/// </summary>
		[Fact]
		public void Hauptmenue_erhaelt_die_Eintraege_der_gebauten_Plugins()
		{
			Assert.Equal("Hauptmenü", programm.Lauf.ImFenster(Programmlauf.Hauptmenue, f => f.Text));
			string[] eintraege = programm.Lauf.ImFenster(Programmlauf.Hauptmenue, Eintraege).Split('|');
			Assert.Contains("Grundeinstellungen/Auftragsnummern", eintraege);
			Assert.Contains("Adressen/Adressen (verwalten)", eintraege);
			Assert.Contains("Schnittstellen/Finanzamt-Export (IDEA Datenformat)", eintraege);
			Assert.Contains("Auftrag/Aufträge (verwalten)", eintraege);
			// 022 Buchhaltung: ihre Masken melden sich auch als Druckdienste (MarshalType IPrintRemoter).
			Assert.Contains("Buchhaltung/Aktuelles offenes Laden-Kassenbuch", eintraege);
			Assert.Contains("Buchhaltung/Inventurliste (neu)", eintraege);
		}
	}
}
