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

		/// <summary>
		/// Bei der ersten Anmeldung schreibt die Menü-Sitzung die gefundenen Plug-ins aus ihrer Domäne nach TPlugin; die
		/// Antwort des Datenbank-Managers bringt die vergebenen Schlüssel in ihren DataSet, und das Hauptmenü zeigt seine Seiten.
		/// </summary>
		[Fact]
		public void Hauptmenue_zeigt_bei_der_ersten_Anmeldung_seine_Seiten()
		{
			string seiten = programm.Lauf.ImFenster(Programmlauf.Hauptmenue, f =>
			{
				object navigator = f.GetType().GetField("OKNavigatorMenu", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
				var pages = (System.Collections.IEnumerable)navigator.GetType().GetProperty("Pages").GetValue(navigator);
				return string.Join("|", pages.Cast<Control>().Select(p => p.Text));
			});
			Assert.Contains("Adressen", seiten.Split('|'));
		}
	}
}
