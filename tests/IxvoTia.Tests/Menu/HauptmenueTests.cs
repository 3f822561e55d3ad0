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

		/// <summary>
		/// "Menü anpassen" aus den Einstellungen des Hauptmenüs: auf der Seite Grundeinstellungen ein Eintrag ausgeblendet, ein
		/// anderer nach oben geschoben, mit OK gespeichert. Das Hauptmenü zeigt die Seite danach so; "Menü anpassen", neu
		/// geöffnet, liest die Änderung wieder aus der Datenbank.
		/// </summary>
		[Fact]
		public void Menue_anpassen_blendet_aus_und_sortiert_um()
		{
			EinstellungenKlicken();
			string seite = Warten("MenuVerwaltung", s => s != null);
			Assert.True(seite != null, "„Menü anpassen“ lud seine Seite nicht. Meldungen: " + string.Join(" | ", programm.Lauf.Meldungen()));
			Assert.Contains("|Auftragsnummern|Auftragstypen|Preisgruppen|Kundennummern|", seite);
			Assert.Contains("|Auftragstypen|Auftragsnummern|Preisgruppen (aus)|Kundennummern|", programm.Lauf.ImFenster("MenuVerwaltung", Aendern));
			programm.Lauf.ImFenster("MenuVerwaltung", f => Klicken(f, "OkButtonOK"), nurAnstossen: true);

			Assert.Contains("|Auftragstypen|Auftragsnummern|Kundennummern|", Warten(Programmlauf.Hauptmenue, s => s != null && !s.Contains("|Preisgruppen|")));

			EinstellungenKlicken();
			string wieder = Warten("MenuVerwaltung", s => s != null);
			programm.Lauf.ImFenster("MenuVerwaltung", f => Klicken(f, "OkButtonCancel"), nurAnstossen: true);
			Assert.Contains("|Auftragstypen|Auftragsnummern|Preisgruppen (aus)|Kundennummern|", wieder);

			// Nach einer neuen Anmeldung liest das Hauptmenü die Änderung aus der Datenbank.
			string neu = null;
			programm.NeuAnmelden(lauf => neu = Warten(Programmlauf.Hauptmenue, s => s != null, lauf));
			Assert.Contains("|Auftragstypen|Auftragsnummern|Kundennummern|", neu);
			Assert.DoesNotContain("|Preisgruppen|", neu);
		}

		/// <summary>
		/// Das Hauptmenü einer neuen Anmeldung geschlossen, wie der Benutzer sich abmeldet: das Programm endet ohne Fehlerfenster (vorher
		/// „Unbehandelter Fehler: Cannot call Invoke or BeginInvoke …“, als das Framework das geschlossene Menü von seinem Faden entsorgte).
		/// </summary>
		[Fact]
		public void Schliessen_des_Hauptmenues_beendet_das_Programm_ohne_Fehlermeldung()
		{
			programm.NeuAnmelden(lauf => { });
			using (var protokoll = new System.IO.StreamReader(new System.IO.FileStream(System.IO.Path.Combine(programm.Lauf.Ordner, "trace-2.log"),
				System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite)))
				Assert.DoesNotContain("Unbehandelter Fehler", protokoll.ReadToEnd());
		}

		/// <summary>Wartet (bis zu einer Minute), bis die Seite Grundeinstellungen des Fensters (im Programm lauf, sonst im ersten) so weit ist.</summary>
		private string Warten(string fenster, Func<string, bool> fertig, Programmlauf lauf = null, Func<Form, string> lesen = null)
		{
			string seite = null;
			for (DateTime bis = DateTime.Now.AddMinutes(1); DateTime.Now < bis && !fertig(seite); System.Threading.Thread.Sleep(300))
				seite = (lauf ?? programm.Lauf).ImFenster(fenster, lesen ?? Seite);
			return seite;
		}

		/// <summary>"Einstellungen" des Hauptmenüs, sobald es wieder wählbar ist (nach dem Schließen eines modalen Fensters).</summary>
		private void EinstellungenKlicken()
		{
			Warten(Programmlauf.Hauptmenue, s => s != null, lesen: f => ((Button)Feld(f, "OkButtonSettings")).CanSelect ? "" : null);
			programm.Lauf.ImFenster(Programmlauf.Hauptmenue, f => Klicken(f, "OkButtonSettings"), nurAnstossen: true);
		}

		private static string Klicken(Form f, string schaltflaeche)
		{
			ImPlugin.Sichtbar((Button)Feld(f, schaltflaeche)).PerformClick();
			return null;
		}

		private static object Feld(Form f, string name)
		{
			for (Type t = f.GetType(); t != null; t = t.BaseType)
				if (t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is FieldInfo feld)
					return feld.GetValue(f);
			throw new MissingFieldException(f.GetType().Name, name);
		}

		/// <summary>
		/// Wählt die Seite Grundeinstellungen und gibt ihre Einträge, wie das Raster sie zeigt (ausgeblendete mit "(aus)"); null,
		/// solange die Sitzung noch lädt.
		/// </summary>
		private static string Seite(Form f)
		{
			var navigator = (TabControl)Feld(f, "OKNavigatorMenu");
			var raster = (DataGridView)Feld(f, "EntriesForCategory");
			TabPage seite = navigator.TabPages.Cast<TabPage>().FirstOrDefault(p => p.Text == "Grundeinstellungen");
			if (seite == null || raster.DataSource == null)
				return null;
			navigator.SelectedTab = seite;
			// Noch leer (die Einträge kamen erst nach dem Seitenwechsel): eine andere Seite, beim nächsten Mal wieder diese, wie ein Benutzer klickt.
			if (raster.Rows.Count == 0)
			{
				navigator.SelectedTab = navigator.TabPages.Cast<TabPage>().FirstOrDefault(p => p != seite) ?? seite;
				return null;
			}
			return "|" + string.Join("|", raster.Rows.Cast<DataGridViewRow>().Select(r => ((System.Data.DataRowView)r.DataBoundItem).Row)
				.Where(r => (int)r["CreationIndex"] >= 0).Select(r => r["DisplayText"] + ((bool)r["Hide"] ? " (aus)" : ""))) + "|";
		}

		/// <summary>
		/// In "Menü anpassen": die Einträge zeigen "sichtbar" angehakt; bei Preisgruppen der Haken entfernt (die Spalte ist an Hide
		/// gebunden, TrueValue false), Auftragstypen markiert und mit "Aufwärts" eins nach oben; der Wechsel der Zeile übernimmt die
		/// Änderung in die Zeile der Daten. Null, wenn ein Eintrag nicht als sichtbar angehakt war.
		/// </summary>
		private static string Aendern(Form f)
		{
			var raster = ImPlugin.Sichtbar((DataGridView)Feld(f, "EntriesForCategory"));
			DataGridViewRow Zeile(string text) => raster.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["DisplayText"].Value == text);
			if (raster.Rows.Cast<DataGridViewRow>().Any(r => (int)((System.Data.DataRowView)r.DataBoundItem).Row["CreationIndex"] >= 0 && !true.Equals(r.Cells["Hide"].Value)))
				return null;
			raster.CurrentCell = Zeile("Preisgruppen").Cells["Hide"];
			raster.CurrentCell.Value = false;
			raster.CurrentCell = Zeile("Auftragstypen").Cells["DisplayText"];
			ImPlugin.Sichtbar((Button)Feld(f, "OkButtonUp")).PerformClick();
			return Seite(f);
		}
	}
}
