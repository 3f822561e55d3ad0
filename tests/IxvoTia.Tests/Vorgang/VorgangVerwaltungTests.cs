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
	/// Die Vorgänge legt der Test mit dem Datenzugriff des Programms in der Mandantendatenbank an (Anlegen); Vorgänge aus ihrer
	/// Maske: VorgangDiskretTests.
	/// </summary>
	[Collection("Programm")]
	public class VorgangVerwaltungTests
	{
		private const BindingFlags Intern = BindingFlags.NonPublic | BindingFlags.Instance;
		private readonly HinterDerLizenz programm;
		public VorgangVerwaltungTests(HinterDerLizenz programm)
		{
			this.programm = programm;
			// Die Vorgänge beider Tests entstehen vor dem ersten Öffnen der Liste: was sie noch im Hintergrund liest, hält
			// die Mandantendatenbank, und ein späteres Schreiben aus dem Test wartete darauf.
			lock (typeof(VorgangVerwaltungTests))
				if (!angelegt)
				{
					Anlegen(programm.Lauf.MandantDb);
					angelegt = true;
				}
		}

		private static bool angelegt;

		/// <summary>
		/// Eine Vorgangskette (Angebot, Auftragsbestätigung, Rechnung, ABO-Rechnung mit je einer Position) eines Kunden und zwei
		/// unbezahlte Rechnungen, die zweite mit einer ersten Mahnung, wie ein Mahnlauf sie in TVorgangMahnung schreibt.
		/// </summary>
		private static void Anlegen(string mandant)
		{
			using (var db = DbAccessHelpers.New("Test", mandant, DataBaseTypes.SqlServer))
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
				// Eine ABO-Rechnung ohne Kette mit ihrem (nicht aktivierten) Auftrag der Aufgabenplanung, die der Test löscht.
				int abo = db.InsertData("TVorgang", new[] { "Datum", "VorgangTyp_FixedChoiceID", "VorgangStatus_FixedChoiceID", "VorgangNummer", "PersonID_Fremd", "Firma", "BetragZahlung", "Geloescht" },
					new object[] { DateTime.Today, 31, 8, "ABO-2", kunde, "Schreinerei Holz", 119m, false }, true, false);
				int auftrag = db.InsertData("TJobDescription", new[] { "Description", "MatchCode", "DataID", "DataIDTable", "JobType", "Geloescht" },
					new object[] { "Wartung monatlich", "ABO-2", abo, "TVorgang", 1, false }, true, false);
				db.InsertData("TJobZuordnungVorgang", new[] { "JobDescriptionID", "VorgangID" }, new object[] { auftrag, abo }, true, false);
				foreach (string nummer in new[] { "R-2001", "R-2002" })
				{
					// Ein zweites Angebot der Kette, das der Test löscht, in der Liste vor der letzten Zeile (wie am Bildschirm gesehen: danach
					// wählt das Raster die letzte).
					if (nummer == "R-2002")
					{
						int angebot = db.InsertData("TVorgang", new[] { "Datum", "VorgangTyp_FixedChoiceID", "VorgangStatus_FixedChoiceID", "VorgangNummer", "PersonID_Fremd", "Firma", "BetragZahlung", "Geloescht" },
							new object[] { DateTime.Today, 3, 4, "A-1002", kunde, "Schreinerei Holz", 119m, false }, true, false);
						db.InsertData("TVorgangHistorieDetail", new[] { "VorgangHistorieID", "VorgangID" }, new object[] { historie, angebot }, true, false);
					}
					int rechnung = db.InsertData("TVorgang", new[] { "Datum", "VorgangTyp_FixedChoiceID", "VorgangStatus_FixedChoiceID", "VorgangNummer", "BetragZahlung", "BetragGezahlt", "Geloescht" },
						new object[] { DateTime.Today.AddDays(-40), 11, 1, nummer, 50m, 0m, false }, true, false);
					if (nummer == "R-2002")
					{
						db.InsertData("TVorgangMahnung", new[] { "VorgangID", "VorgangMahnungStufe_FixedChoiceID", "Datum", "Faellig", "BetragZahlung" },
							new object[] { rechnung, (int)IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgangMahnungStufe_FixedChoice.ID.ErsteMahnung, DateTime.Today, DateTime.Today.AddDays(14), 50m }, true, false);
						db.InsertData("TVorgangDetail", new[] { "VorgangID", "PositionIntern", "VorgangDetailTyp_FixedChoiceID", "Bezeichnung", "Preis" },
							new object[] { rechnung, "0002", 9, "Frachtzuschlag", 7.5m }, true, false);
						db.InsertData("TVorgangZuschlagAbzug", new[] { "VorgangID", "Bezeichnung", "Wert" }, new object[] { rechnung, "Skonto", -3.0 }, true, false);
						db.InsertData("TVorgangZuschlagAbzug", new[] { "VorgangID", "Bezeichnung", "Prozent" }, new object[] { rechnung, "Rabatt", -0.1 }, true, false);
						db.InsertData("TVorgangFahrzeug", new[] { "VorgangID", "KFZKennzeichen", "Hersteller", "Modell" }, new object[] { rechnung, "KI-HZ 12", "VW", "Golf" }, true, false);
					}
				}
			}
		}

		/// <summary>
		/// In der Domäne des Plug-ins: die Zeilen der Hauptliste (Art|Nummer|Status|Zahlbetrag je Zeile), sobald sie geladen
		/// sind; ein offener Dialog des Plug-ins (z.B. die Fehler der DataSet-Initialisierung) wird geschlossen und gemeldet.
		/// </summary>
		private static string Zeilen(Form liste)
		{
			if (DialogSchliessen(liste) is string dialog)
				return dialog;
			var grid = (DataGridView)liste.GetType().GetField("DGVMainVorgaenge", Intern).GetValue(liste);
			return string.Join("\n", grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow && r.DataBoundItem is DataRowView).Select(r =>
			{
				var zeile = (DataRowView)r.DataBoundItem;
				return $"{zeile["Vorgangsart"]}|{zeile["_ve_fs_Vorgangsnummer"]}|{zeile["Status"]}|{zeile["Zahlungsbetrag"]:0.00}";
			}));
		}

		private static string Schliessen(Form liste) { liste.Close(); return null; }

		/// <summary>Wählt die Seite „ABO Rechnung“ (Argument) und gibt die Nummern ihrer Liste (Nummer,Nummer), sobald sie gewählt ist;
		/// vorher null, ein offener Dialog wird gemeldet.</summary>
		private static string AboZeilen(Form liste)
		{
			string seite = SeiteWaehlen(liste);
			if (seite != "")
				return seite;
			var grid = ImPlugin.Sichtbar((DataGridView)liste.GetType().GetField("DGVMainABOVorgaenge", Intern).GetValue(liste));
			return string.Join(",", grid.Rows.Cast<DataGridViewRow>().Where(r => r.DataBoundItem is DataRowView).Select(r => ((DataRowView)r.DataBoundItem)["Vorgangsnummer"]));
		}

		/// <summary>In der Liste der Seite „ABO Rechnung“ die Zeile der Nummer (Argument) gewählt und Entf, wie die Tastatur.</summary>
		private static string EntfInDerAboListe(Form liste)
		{
			var grid = ImPlugin.Sichtbar((DataGridView)liste.GetType().GetField("DGVMainABOVorgaenge", Intern).GetValue(liste));
			grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => r.DataBoundItem is DataRowView z && Equals(z["Vorgangsnummer"], Programmlauf.Argument)).Cells
				.Cast<DataGridViewCell>().First(c => c.Visible);
			grid.Focus();
			typeof(Control).GetMethod("WndProc", Intern).Invoke(grid, new object[] { Message.Create(grid.Handle, 0x100, (IntPtr)Keys.Delete, IntPtr.Zero) });
			return null;
		}

		/// <summary>In der Liste die Zeile der Nummer (Argument) gewählt und Entf, wie die Tastatur.</summary>
		private static string EntfInDerListe(Form liste)
		{
			var grid = ImPlugin.Sichtbar((DataGridView)liste.GetType().GetField("DGVMainVorgaenge", Intern).GetValue(liste));
			grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => r.DataBoundItem is DataRowView z && Equals(z["_ve_fs_Vorgangsnummer"], Programmlauf.Argument)).Cells
				.Cast<DataGridViewCell>().First(c => c.Visible);
			grid.Focus();
			typeof(Control).GetMethod("WndProc", Intern).Invoke(grid, new object[] { Message.Create(grid.Handle, 0x100, (IntPtr)Keys.Delete, IntPtr.Zero) });
			return null;
		}

		/// <summary>
		/// Die Zeilen der Liste ohne Vorgang (am Bildschirm leer) und die „Summe Zahlungsbeträge“ im Fuß neben der Summe der gezeigten
		/// Vorgänge, je nur die Ziffern („leer: n, Fuß: Ziffern, Liste: Ziffern“).
		/// </summary>
		private static string Fuss(Form liste)
		{
			var grid = ImPlugin.Sichtbar((DataGridView)liste.GetType().GetField("DGVMainVorgaenge", Intern).GetValue(liste));
			var fuss = ImPlugin.Sichtbar((Control)liste.GetType().GetField("SumZahlungsbetraege", Intern).GetValue(liste));
			var zeilen = grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).ToList();
			decimal summe = zeilen.Select(r => r.DataBoundItem).OfType<DataRowView>().Sum(v => v["Zahlungsbetrag"] is DBNull ? 0m : Convert.ToDecimal(v["Zahlungsbetrag"]));
			Func<string, string> ziffern = text => new string(text.Where(char.IsDigit).ToArray());
			return $"leer: {zeilen.Count(r => !(r.DataBoundItem is DataRowView))}, Fuß: {ziffern(fuss.Text)}, Liste: {ziffern(summe.ToString("0.00"))}";
		}

		/// <summary>
		/// In der Domäne des Plug-ins: wechselt auf die Seite "Historie" und gibt, sobald sie geladen ist, die Vorgangsketten
		/// mit den Nummern ihrer Vorgänge zurück (Bezeichnung: Nummer,Nummer je Kette), dazu die Nummern, die die Detailliste
		/// „Vorgänge“ zur gewählten Kette „Küche Holz“ zeigt (Liste: Nummer,Nummer).
		/// </summary>
		private static string Historie(Form liste)
		{
			if (DialogSchliessen(liste) is string dialog)
				return dialog;
			Type typ = liste.GetType();
			while (typ.GetField("OkNavigatorContent", Intern) == null) typ = typ.BaseType;
			object navigator = typ.GetField("OkNavigatorContent", Intern).GetValue(liste);
			Control seite = ((System.Collections.IEnumerable)navigator.GetType().GetProperty("Pages").GetValue(navigator)).Cast<Control>().Single(p => p.Text == "Historie" || p.Name == "Historie");
			if (navigator.GetType().GetProperty("SelectedPage").GetValue(navigator) != seite)
			{
				navigator.GetType().GetProperty("SelectedPage").SetValue(navigator, seite);
				return null;
			}
			var grid = (DataGridView)liste.GetType().GetField("DGVMainHistory", Intern).GetValue(liste);
			// Die Kette des Tests gewählt (andere Tests legen weitere an); ihre Detailliste „Vorgänge“ zeigt ihre Vorgänge: die
			// Nummern, wie ihre Zellen sie zeigen.
			DataGridViewRow gewaehlt = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.DataBoundItem is DataRowView v && Equals(v["Bezeichnung"], "Küche Holz"));
			if (gewaehlt != null && grid.CurrentRow != gewaehlt)
			{
				ImPlugin.Sichtbar(grid).CurrentCell = gewaehlt.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
				return null;
			}
			var vorgaenge = ImPlugin.Sichtbar((DataGridView)liste.GetType().GetField("DGVDetailVorgaenge", Intern).GetValue(liste));
			string gezeigt = string.Join(",", vorgaenge.Rows.Cast<DataGridViewRow>().Where(r => r.Visible && vorgaenge.Columns.Contains("Vorgangsnummer"))
				.Select(r => r.Cells["Vorgangsnummer"].FormattedValue).OrderBy(n => n));
			return string.Join("\n", grid.Rows.Cast<DataGridViewRow>().Where(r => r.DataBoundItem is DataRowView).Select(r =>
			{
				DataRow kette = ((DataRowView)r.DataBoundItem).Row;
				return kette["Bezeichnung"] + ": " + string.Join(",", kette.GetChildRows("TVorgangHistorie_TVorgangHistorieDetail").Select(v => v["Vorgangsnummer"]).OrderBy(n => n));
			})) + "\nListe: " + gezeigt;
		}

		/// <summary>
		/// In der Domäne des Plug-ins: wechselt auf die Seite mit dem Text (Argument) und gibt "", sobald sie gewählt ist; ein
		/// offener Dialog wird geschlossen und gemeldet.
		/// </summary>
		private static string SeiteWaehlen(Form liste)
		{
			if (DialogSchliessen(liste) is string dialog)
				return dialog;
			Type typ = liste.GetType();
			while (typ.GetField("OkNavigatorContent", Intern) == null) typ = typ.BaseType;
			var navigator = (TabControl)typ.GetField("OkNavigatorContent", Intern).GetValue(liste);
			TabPage seite = ImPlugin.Sichtbar(navigator).TabPages.Cast<TabPage>().Single(p => p.Text == Programmlauf.Argument);
			if (navigator.SelectedTab == seite)
				return "";
			navigator.GetType().GetProperty("SelectedPage").SetValue(navigator, seite);
			return null;
		}

		/// <summary>In der Domäne des Plug-ins: wählt die Detailseite mit dem Text (Argument) und gibt, sobald sie gewählt ist, die Namen
		/// ihrer Raster von oben nach unten, wenn jedes auf dem Bildschirm in der Seite steht; vorher null.</summary>
		private static string DetailseiteRaster(Form liste)
		{
			Type typ = liste.GetType();
			while (typ.GetField("OkNavigatorDetail", Intern) == null) typ = typ.BaseType;
			var navigator = (TabControl)typ.GetField("OkNavigatorDetail", Intern).GetValue(liste);
			TabPage seite = ImPlugin.Sichtbar(navigator).TabPages.Cast<TabPage>().Single(p => p.Text == Programmlauf.Argument);
			if (navigator.SelectedTab != seite)
			{
				navigator.GetType().GetProperty("SelectedPage").SetValue(navigator, seite);
				return null;
			}
			return string.Join(" / ", seite.Controls.OfType<DataGridView>().OrderBy(r => r.Top).Select(r => ImPlugin.Sichtbar(r).Name));
		}

		/// <summary>Schließt einen offenen Dialog des Plug-ins (sonst antwortet das Hauptmenü nicht mehr) und gibt seinen Text.</summary>
		private static string DialogSchliessen(Form liste)
		{
			Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != liste && f.Visible && f.Modal);
			if (dialog == null)
				return null;
			string text = dialog.GetType().GetField("msgbox_text", Intern)?.GetValue(dialog) as string ?? string.Join(" ", dialog.Controls.Cast<Control>().Select(c => c.Text));
			dialog.Close();
			return "Dialog: " + dialog.Text + ": " + text;
		}

		/// <summary>
		/// In der Domäne des Plug-ins: wählt in der Hauptliste den Vorgang mit der Nummer (Argument) und gibt die Zeilen des
		/// Mahnungsverlaufs (Stufe je Zeile) zurück, die die Detailseite zu ihm lud; null, solange die Liste nicht geladen ist.
		/// </summary>
		internal static string Mahnungen(Form liste)
		{
			if (DialogSchliessen(liste) is string dialog)
				return dialog;
			var grid = (DataGridView)liste.GetType().GetField("DGVMainVorgaenge", Intern).GetValue(liste);
			DataGridViewRow zeile = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.DataBoundItem is DataRowView v && Equals(v["_ve_fs_Vorgangsnummer"], Programmlauf.Argument));
			if (zeile == null)
				return null;
			var mahnungen = (DataGridView)liste.GetType().GetField("DGVDetailMahnungsablauf", Intern).GetValue(liste);
			// Die Liste und das Raster des Mahnungsverlaufs füllen die Breite ihres Bereichs (nicht ihre Designer-Größe).
			if (grid.Width < grid.Parent.ClientSize.Width || mahnungen.Width < mahnungen.Parent.ClientSize.Width)
				return $"Liste {grid.Size} in {grid.Parent.ClientSize}, Mahnungsverlauf {mahnungen.Size} in {mahnungen.Parent.ClientSize}";
			if (grid.CurrentRow != zeile)
			{
				ImPlugin.Sichtbar(grid).CurrentCell = zeile.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
				return null;
			}
			return string.Join(",", mahnungen.Rows.Cast<DataGridViewRow>().Where(r => r.DataBoundItem is DataRowView).Select(r =>
			{
				var v = (DataRowView)r.DataBoundItem;
				return Equals(v["_i_VorgangID"], ((DataRowView)zeile.DataBoundItem)["VorgangID"]) ? "Stufe " + v["_i_VorgangMahnungStufe_FixedChoiceID"] : "fremd";
			}));
		}

		/// <summary>
		/// In der Domäne des Plug-ins: wählt in der Hauptliste den Vorgang (Argument: Nummer|Text der Detailseite) und die Detailseite
		/// und gibt, sobald ihre Raster Zeilen haben, deren sichtbare Überschriften (Überschrift|… je Raster, durch „ / “ getrennt).
		/// </summary>
		private static string DetailSpalten(Form liste)
		{
			if (DialogSchliessen(liste) is string dialog)
				return dialog;
			string[] argument = Programmlauf.Argument.Split('|');
			var grid = (DataGridView)liste.GetType().GetField("DGVMainVorgaenge", Intern).GetValue(liste);
			DataGridViewRow zeile = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.DataBoundItem is DataRowView v && Equals(v["_ve_fs_Vorgangsnummer"], argument[0]));
			if (zeile == null)
				return null;
			if (grid.CurrentRow != zeile)
			{
				ImPlugin.Sichtbar(grid).CurrentCell = zeile.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
				return null;
			}
			Type typ = liste.GetType();
			while (typ.GetField("OkNavigatorDetail", Intern) == null) typ = typ.BaseType;
			var navigator = (TabControl)typ.GetField("OkNavigatorDetail", Intern).GetValue(liste);
			TabPage seite = ImPlugin.Sichtbar(navigator).TabPages.Cast<TabPage>().Single(p => p.Text == argument[1]);
			if (navigator.SelectedTab != seite)
			{
				navigator.GetType().GetProperty("SelectedPage").SetValue(navigator, seite);
				return null;
			}
			var raster = seite.Controls.OfType<DataGridView>().OrderBy(r => r.Top).ToList();
			if (raster.Any(r => !r.Rows.Cast<DataGridViewRow>().Any(z => z.DataBoundItem is DataRowView)))
				return null;
			return string.Join(" / ", raster.Select(r => string.Join("|", ImPlugin.Sichtbar(r).Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.HeaderText))));
		}

		/// <summary>
		/// In der Domäne des Plug-ins: wählt in der Hauptliste den Vorgang mit der Nummer (Argument) und rollt, sobald seine Positionen
		/// geladen sind, deren Raster wie ein Klick ans rechte Ende seiner Rollleiste; gibt "" zurück, wenn danach die letzte Spalte
		/// ganz im Raster steht, sonst was zu sehen ist; null, solange die Liste nicht geladen ist.
		/// </summary>
		private static string PositionenRollen(Form liste)
		{
			if (DialogSchliessen(liste) is string dialog)
				return dialog;
			var grid = (DataGridView)liste.GetType().GetField("DGVMainVorgaenge", Intern).GetValue(liste);
			DataGridViewRow zeile = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.DataBoundItem is DataRowView v && Equals(v["_ve_fs_Vorgangsnummer"], Programmlauf.Argument));
			if (zeile == null)
				return null;
			if (grid.CurrentRow != zeile)
			{
				ImPlugin.Sichtbar(grid).CurrentCell = zeile.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
				return null;
			}
			var positionen = ImPlugin.Sichtbar((DataGridView)liste.GetType().GetField("DGVDetailPositions", Intern).GetValue(liste));
			if (!positionen.Rows.Cast<DataGridViewRow>().Any(r => r.DataBoundItem is DataRowView))
				return null;
			// Passen alle Spalten (ohne Leiste), gibt es nichts zu rollen.
			ScrollBar leiste = positionen.Controls.OfType<HScrollBar>().Single();
			if (leiste.Visible)
			{
				int ende = ImPlugin.Sichtbar(leiste).Maximum - leiste.LargeChange + 1;
				typeof(ScrollBar).GetMethod("OnScroll", Intern).Invoke(leiste, new object[] { new ScrollEventArgs(ScrollEventType.LargeIncrement, ende) });
				leiste.Value = ende;
			}
			DataGridViewColumn letzte = positionen.Columns.Cast<DataGridViewColumn>().Where(s => s.Visible).OrderBy(s => s.DisplayIndex).Last();
			var rechteck = positionen.GetCellDisplayRectangle(letzte.Index, -1, false);
			int rand = leiste.Visible ? leiste.Right : positionen.ClientSize.Width;
			return rechteck.Right <= rand ? "" : $"{letzte.HeaderText} bei {rechteck}, Raster bis {rand}";
		}

		/// <summary>Die Bildschirmmitte der ersten sichtbaren Zelle in der Zeile der Liste mit der Nummer des Arguments („x y“ für xdotool).</summary>
		private static string ZeileAmBildschirm(Form liste)
		{
			var grid = ImPlugin.Sichtbar((DataGridView)liste.GetType().GetField("DGVMainVorgaenge", Intern).GetValue(liste));
			DataGridViewCell zelle = grid.Rows.Cast<DataGridViewRow>().First(r => r.DataBoundItem is DataRowView z && Equals(z["_ve_fs_Vorgangsnummer"], Programmlauf.Argument)).Cells
				.Cast<DataGridViewCell>().First(c => c.Visible);
			System.Drawing.Rectangle rechteck = grid.GetCellDisplayRectangle(zelle.ColumnIndex, zelle.RowIndex, true);
			System.Drawing.Point mitte = grid.PointToScreen(new System.Drawing.Point(rechteck.X + rechteck.Width / 2, rechteck.Y + rechteck.Height / 2));
			return mitte.X + " " + mitte.Y;
		}

		/// <summary>In der Domäne des Plug-ins: je Zeile der Zu-/Abschläge ihre Bezeichnung und der Text ihrer Zelle Prozent („Bezeichnung: Text|…“).</summary>
		private static string AbzuegeProzent(Form liste)
		{
			var raster = ImPlugin.Sichtbar((DataGridView)liste.GetType().GetField("DGVDetailAbzuegeZuschlaege", Intern).GetValue(liste));
			DataGridViewColumn prozent = raster.Columns.Cast<DataGridViewColumn>().First(s => s.Visible && s.HeaderText == "Prozent");
			return string.Join("|", raster.Rows.Cast<DataGridViewRow>().Where(z => z.DataBoundItem is DataRowView)
				.Select(z => ((DataRowView)z.DataBoundItem)["Bezeichnung"] + ": " + z.Cells[prozent.Index].FormattedValue));
		}

		/// <summary>
		/// In der Domäne des Plug-ins: die Überschriften der sichtbaren Spalten der Positionen in ihrer Reihenfolge und der Text der
		/// Zelle MWSt ihrer ersten Zeile („Überschrift|…: Text“).
		/// </summary>
		private static string PositionenSpalten(Form liste)
		{
			var positionen = ImPlugin.Sichtbar((DataGridView)liste.GetType().GetField("DGVDetailPositions", Intern).GetValue(liste));
			var spalten = positionen.Columns.Cast<DataGridViewColumn>().Where(s => s.Visible).OrderBy(s => s.DisplayIndex).ToList();
			DataGridViewColumn mwst = spalten.FirstOrDefault(s => s.HeaderText == "MWSt");
			return string.Join("|", spalten.Select(s => s.HeaderText)) + ": " + (mwst == null || positionen.RowCount == 0 ? "" : positionen.Rows[0].Cells[mwst.Index].FormattedValue);
		}

		/// <summary>
		/// Angebot, Auftragsbestätigung und Rechnung einer Vorgangskette stehen mit Art, Nummer, Status und Zahlbetrag in der
		/// Liste; die Rechnung einer anderen Art (ABO-Rechnung) steht nicht auf der Seite "Alle Vorgänge". Die Seite "Historie"
		/// zeigt die Kette mit ihren Vorgängen. Die Positionen der gewählten Rechnung rollen ans rechte Ende ihrer Leiste (ihr Überhang
		/// ist schmaler als die erste Spalte; Mono rollte da nicht, Preis blieb abgeschnitten) und zeigen ihre Spalten ohne Schlüssel,
		/// den Satz der MWSt in Prozent. Entf mit „Ja“ löscht ein Angebot und auf der Seite „ABO Rechnung“ eine ABO-Rechnung: sie
		/// stehen als gelöscht in der Datenbank und auch nach dem Wiederöffnen nicht in der Liste.
		/// </summary>
		[Fact]
		public void Alle_Vorgaenge_zeigen_Angebot_Auftrag_und_Rechnung_mit_ihrem_Status()
		{
			programm.Lauf.MenueeintragOeffnen("Aufträge (verwalten)");
			string zeilen = "";
			for (DateTime bis = DateTime.Now.AddSeconds(60); DateTime.Now < bis && !zeilen.Contains("R-1001") && !zeilen.StartsWith("Dialog"); Thread.Sleep(500))
				zeilen = programm.Lauf.ImFenster("VorgangVerwaltung", Zeilen);
			string spalten = programm.Lauf.ImFenster("VorgangVerwaltung", Artikel.ArtikelMenueTests.Spalten, argument: "DGVMainVorgaenge");
			// Entf auf dem Angebot und „Nein“: es bleibt in der Liste (das Raster löschte die Zeile selbst aus der Ansicht).
			programm.Lauf.ImFenster("VorgangVerwaltung", EntfInDerListe, nurAnstossen: true, argument: "A-1001");
			Assert.Equal("Soll der ausgewählte Datensatz gelöscht werden?", programm.Warten("MessageBoxForm", f => { f.DialogResult = DialogResult.No; return (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f); }));
			Thread.Sleep(1000);
			Assert.Equal(zeilen, programm.Lauf.ImFenster("VorgangVerwaltung", Zeilen));
			// Am Bildschirm (xdotool) auf das Angebot geklickt und noch einmal Entf: die Rückfrage kommt wieder, „Nein“ (vorher kam nach
			// der ersten Rückfrage keine Taste mehr im Raster an, auch nicht nach einem Klick hinein).
			VorgangDiskretTests.Xdotool($"mousemove {programm.Lauf.ImFenster("VorgangVerwaltung", ZeileAmBildschirm, argument: "A-1001")} click 1 sleep 0.5 key Delete");
			Assert.Equal("Soll der ausgewählte Datensatz gelöscht werden?", programm.Lauf.ImFenster("MessageBoxForm", f => { f.DialogResult = DialogResult.No; return (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f); }, TimeSpan.FromSeconds(20)));
			// Entf auf dem zweiten Angebot und „Ja“: es verschwindet aus der Liste, steht als gelöscht in der Datenbank und auch
			// wieder geöffnet nicht in der Liste (vorher lud sie die gelöschten Vorgänge mit).
			programm.Lauf.ImFenster("VorgangVerwaltung", EntfInDerListe, nurAnstossen: true, argument: "A-1002");
			Assert.Equal("Soll der ausgewählte Datensatz gelöscht werden?", programm.Warten("MessageBoxForm", f => { f.DialogResult = DialogResult.Yes; return (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f); }));
			string geloescht = zeilen;
			for (DateTime bis = DateTime.Now.AddSeconds(30); DateTime.Now < bis && geloescht.Contains("A-1002"); Thread.Sleep(500))
				geloescht = programm.Lauf.ImFenster("VorgangVerwaltung", Zeilen);
			Assert.DoesNotContain("A-1002", geloescht);
			// Keine leere Zeile am Ende und die „Summe Zahlungsbeträge“ ohne das gelöschte Angebot (vorher blieben beide: Monos Raster
			// wählte beim Entfernen der Zeile eine hinter dem Ende der Liste, die Summe der markierten warf).
			string fuss = programm.Lauf.ImFenster("VorgangVerwaltung", Fuss);
			Assert.Matches("^leer: 0, Fuß: (\\d+), Liste: \\1$", fuss);
			Assert.Equal("True", string.Join(",", Db.Tabelle(programm.Lauf.MandantDb, "SELECT [Geloescht] FROM [TVorgang] WHERE [VorgangNummer]='A-1002'").Rows.Cast<DataRow>().Select(r => r[0])));
			// Die Positionen der gewählten Rechnung, ans rechte Ende gerollt: ihre letzte Spalte steht ganz im Raster.
			string gerollt = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); DateTime.Now < bis && gerollt == null; Thread.Sleep(500))
				gerollt = programm.Lauf.ImFenster("VorgangVerwaltung", PositionenRollen, argument: "R-1001");
			string positionen = programm.Lauf.ImFenster("VorgangVerwaltung", PositionenSpalten);
			// Erst die Seite "Historie", zurück auf "Alle Vorgänge" und dann zum ersten Mal die Detailseite „Abzüge und Zuschläge“: beide
			// Raster stehen auf der Seite (vorher lag das obere außerhalb, am Bildschirm blieb seine Fläche leer).
			string historieZuerst = null, alleZuerst = null, abzuegeNachHistorie = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); DateTime.Now < bis && historieZuerst == null; Thread.Sleep(500))
				historieZuerst = programm.Lauf.ImFenster("VorgangVerwaltung", SeiteWaehlen, argument: "Historie");
			for (DateTime bis = DateTime.Now.AddSeconds(30); DateTime.Now < bis && alleZuerst == null; Thread.Sleep(500))
				alleZuerst = programm.Lauf.ImFenster("VorgangVerwaltung", SeiteWaehlen, argument: "Alle Vorgänge");
			for (DateTime bis = DateTime.Now.AddSeconds(30); DateTime.Now < bis && abzuegeNachHistorie == null; Thread.Sleep(500))
				abzuegeNachHistorie = programm.Lauf.ImFenster("VorgangVerwaltung", DetailseiteRaster, argument: "Abzüge und Zuschläge");
			var detailseiten = new[] { "Abzüge und Zuschläge", "Mahnungsverlauf", "Autos" }.Select(seite =>
			{
				string spalten = null;
				for (DateTime bis = DateTime.Now.AddSeconds(30); DateTime.Now < bis && spalten == null; Thread.Sleep(500))
					spalten = programm.Lauf.ImFenster("VorgangVerwaltung", DetailSpalten, argument: "R-2002|" + seite);
				return spalten;
			}).ToList();
			// Der Satz eines Abzugs auf der Seite „Abzüge und Zuschläge“ in Prozent wie in der Maske (vorher -0.1).
			string abzugProzent = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); DateTime.Now < bis && abzugProzent == null; Thread.Sleep(500))
				abzugProzent = programm.Lauf.ImFenster("VorgangVerwaltung", DetailSpalten, argument: "R-2002|Abzüge und Zuschläge") == null ? null
					: programm.Lauf.ImFenster("VorgangVerwaltung", AbzuegeProzent);
			string ketten = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); DateTime.Now < bis && !((ketten ?? "").Contains("Küche Holz") && !ketten.EndsWith("Liste: ")) && !(ketten ?? "").StartsWith("Dialog"); Thread.Sleep(500))
				ketten = programm.Lauf.ImFenster("VorgangVerwaltung", Historie);
			string kettenSpalten = programm.Lauf.ImFenster("VorgangVerwaltung", Artikel.ArtikelMenueTests.Spalten, argument: "DGVMainHistory");
			// Eine andere Seite und zurück auf "Historie": ohne Meldung, die Detailliste zeigt wieder die Vorgänge der Kette
			// (zurück meldete die Liste „CurrentRow Index der BindingSource außerhalb der möglichen DataGridView Rows.“).
			string gewechselt = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); DateTime.Now < bis && gewechselt == null; Thread.Sleep(500))
				gewechselt = programm.Lauf.ImFenster("VorgangVerwaltung", SeiteWaehlen, argument: "Alle Vorgänge");
			string zurueck = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); DateTime.Now < bis && !((zurueck ?? "").Contains("Küche Holz") && !zurueck.EndsWith("Liste: ")) && !(zurueck ?? "").StartsWith("Dialog"); Thread.Sleep(500))
				zurueck = programm.Lauf.ImFenster("VorgangVerwaltung", Historie);
			// „Bearbeiten“ auf der Kette: die Maske der Historie zeigt ihre Bezeichnung, eine neue mit „Schließen“ gespeichert (vorher öffnete
			// nichts, im Protokoll: „Informationen zur DatenStruktur <KIT.VorgangHistorie.Allgemein.bo> konnten nicht gefunden werden!“).
			programm.Lauf.ImFenster("VorgangVerwaltung", f => { ImPlugin.Sichtbar((Control)ImPlugin.Feld(f, "OkButtonEdit")); ((dynamic)ImPlugin.Feld(f, "CmdEdit")).PerformExecute(); return null; }, nurAnstossen: true);
			string bezeichnung = programm.Lauf.ImFenster("VorgangHistorie", f => { var feld = ImPlugin.Sichtbar((Control)ImPlugin.Feld(f, "Beschreibung")); string alt = feld.Text; feld.Text = "Küche Holz, Eiche"; return alt; }, TimeSpan.FromSeconds(60));
			programm.Lauf.ImFenster("VorgangHistorie", f => { ((IButtonControl)ImPlugin.Sichtbar((Control)ImPlugin.Feld(f, "OkButtonOK"))).PerformClick(); return null; }, nurAnstossen: true);
			var historieMeldungen = programm.Geschlossen("VorgangHistorie");
			string umbenannt = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); DateTime.Now < bis && !(umbenannt ?? "").Contains("Küche Holz, Eiche: ") && !(umbenannt ?? "").StartsWith("Dialog"); Thread.Sleep(500))
				umbenannt = programm.Lauf.ImFenster("VorgangVerwaltung", Historie);
			// Bei offener Historie auf "Alle Vorgänge" Entf auf A-1001 und „Ja“, zurück auf "Historie": die Kette ohne A-1001, auch in der
			// Detailliste „Vorgänge“ (vorher stand es dort bis zum Wiederöffnen der Liste).
			string alle = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); DateTime.Now < bis && alle == null; Thread.Sleep(500))
				alle = programm.Lauf.ImFenster("VorgangVerwaltung", SeiteWaehlen, argument: "Alle Vorgänge");
			programm.Lauf.ImFenster("VorgangVerwaltung", EntfInDerListe, nurAnstossen: true, argument: "A-1001");
			Assert.Equal("Soll der ausgewählte Datensatz gelöscht werden?", programm.Warten("MessageBoxForm", f => { f.DialogResult = DialogResult.Yes; return (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f); }));
			string ohneAngebot = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); DateTime.Now < bis && !((ohneAngebot ?? "").Contains("Küche Holz, Eiche: ") && !ohneAngebot.Contains("A-1001")) && !(ohneAngebot ?? "").StartsWith("Dialog"); Thread.Sleep(500))
				ohneAngebot = programm.Lauf.ImFenster("VorgangVerwaltung", Historie);
			// Seite „ABO Rechnung“, Entf auf der ABO-Rechnung und „Ja“ (vorher fragte Entf dort nicht: das Raster nahm die Zeile
			// nur aus der Ansicht, in der Datenbank blieb sie): sie steht als gelöscht in der Datenbank, auch wieder geöffnet nicht in der Liste.
			string abo = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); DateTime.Now < bis && !(abo ?? "").Contains("ABO-2") && !(abo ?? "").StartsWith("Dialog"); Thread.Sleep(500))
				abo = programm.Lauf.ImFenster("VorgangVerwaltung", AboZeilen, argument: "ABO Rechnung");
			Assert.Contains("ABO-2", abo);
			programm.Lauf.ImFenster("VorgangVerwaltung", EntfInDerAboListe, nurAnstossen: true, argument: "ABO-2");
			Assert.Equal("Soll der ausgewählte Datensatz gelöscht werden?", programm.Warten("MessageBoxForm", f => { f.DialogResult = DialogResult.Yes; return (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f); }));
			for (DateTime bis = DateTime.Now.AddSeconds(30); DateTime.Now < bis && (abo ?? "").Contains("ABO-2"); Thread.Sleep(500))
				abo = programm.Lauf.ImFenster("VorgangVerwaltung", AboZeilen, argument: "ABO Rechnung");
			Assert.DoesNotContain("ABO-2", abo);
			Assert.Equal("True", string.Join(",", Db.Tabelle(programm.Lauf.MandantDb, "SELECT [Geloescht] FROM [TVorgang] WHERE [VorgangNummer]='ABO-2'").Rows.Cast<DataRow>().Select(r => r[0])));
			programm.Lauf.ImFenster("VorgangVerwaltung", Schliessen);
			programm.Lauf.MenueeintragOeffnen("Aufträge (verwalten)");
			string wieder = "";
			for (DateTime bis = DateTime.Now.AddSeconds(60); DateTime.Now < bis && !wieder.Contains("R-1001") && !wieder.StartsWith("Dialog"); Thread.Sleep(500))
				wieder = programm.Lauf.ImFenster("VorgangVerwaltung", Zeilen);
			string aboWieder = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); DateTime.Now < bis && aboWieder == null; Thread.Sleep(500))
				aboWieder = programm.Lauf.ImFenster("VorgangVerwaltung", AboZeilen, argument: "ABO Rechnung");
			Thread.Sleep(2000);
			aboWieder = programm.Lauf.ImFenster("VorgangVerwaltung", AboZeilen, argument: "ABO Rechnung");
			programm.Lauf.ImFenster("VorgangVerwaltung", Schliessen);

			Assert.Equal("", gerollt);
			// Die Hauptlisten ohne Schlüssel, Typ, Person, Historie und Löschvermerk (vorher „Vorgang“, „VorgangTyp“ und „Person“ vorn,
			// weiter rechts „VorgangHistorie“, „Geloescht“ und „VorgangHistorieChild“; in der Historie „VorgangHistorie“, „Person“ und
			// „Geloescht“).
			Assert.Equal("Vorgangsart|Vorgangsnummer|Vorgangsdatum|Status|Kundennummer|Firma|Vorname|Nachname|PLZ|Ort|Netto|Gesamtbetrag|Zahlungsbetrag|Gezahlt", spalten);
			Assert.Equal("Bezeichnung|Nummer|Datum", kettenSpalten);
			// Ohne die Schlüssel der Positionen (vorher „VorgangDetail“, „Vorgang“ vorn), der Satz in Prozent wie in der Maske (vorher 0.19).
			Assert.Equal("Position|Nummer|Bezeichnung|Anzahl|Einheit|MWSt|Preis: 19.00%", positionen);
			// Die Detailseiten der Rechnung mit Mahnung ohne ihre Schlüssel (vorher vorn „VorgangZuschlagAbzug“, „VorgangDetail“,
			// „VorgangMahnung“, „VorgangFahrzeug“ und je „Vorgang“).
			Assert.Equal(new[] { "Bezeichnung|Wert|Prozent / Bezeichnung|Betrag", "Datum|Stufe|Fällig|Zahlungsbetrag|Aufschlag|Gezahlt",
				"Kennzeichen|FIN|Hersteller|Modell|Erstzulassung|Einheit|Laufleistung" }, detailseiten);
			Assert.Equal("DGVDetailAbzuegeZuschlaege / DGVDetailAbzuegeZuschlaegeBetragsmaessig", abzuegeNachHistorie);
			Assert.Contains("Rabatt: -10.00%", (abzugProzent ?? "").Split('|'));
			// Die Kette auf der Seite "Historie": ihre vier Vorgänge, auch in ihrer Detailliste „Vorgänge“ (unter Mono blieb sie leer), ohne
			// das gelöschte Angebot A-1002 (vorher stand es weiter darin).
			Assert.Contains("Küche Holz: A-1001,AB-1001,ABO-1,R-1001", (ketten ?? "").Split('\n'));
			Assert.Contains("Liste: A-1001,AB-1001,ABO-1,R-1001", (ketten ?? "").Split('\n'));
			Assert.Equal("", gewechselt);
			Assert.Contains("Liste: A-1001,AB-1001,ABO-1,R-1001", (zurueck ?? "").Split('\n'));
			Assert.Equal("Küche Holz", bezeichnung);
			Assert.Empty(historieMeldungen);
			Assert.Contains("Küche Holz, Eiche: A-1001,AB-1001,ABO-1,R-1001", (umbenannt ?? "").Split('\n'));
			Assert.Contains("Küche Holz, Eiche: AB-1001,ABO-1,R-1001", (ohneAngebot ?? "").Split('\n'));
			Assert.Contains("Liste: AB-1001,ABO-1,R-1001", (ohneAngebot ?? "").Split('\n'));
			Assert.Contains("Küche Holz, Eiche", Db.Tabelle(programm.Lauf.MandantDb, "SELECT [Bezeichnung] FROM [TVorgangHistorie]").Rows.Cast<DataRow>().Select(r => r[0]));
			string[] liste = zeilen.Split('\n');
			Assert.Contains("Angebot_netto|A-1001|fertig|119.00", liste.Select(z => z.Replace(',', '.')));
			Assert.Contains("Auftragsbestätigung_netto|AB-1001|wartend|119.00", liste.Select(z => z.Replace(',', '.')));
			Assert.Contains("Rechnung_netto|R-1001|keinStatus|119.00", liste.Select(z => z.Replace(',', '.')));
			Assert.DoesNotContain(liste, z => z.Contains("ABO-1"));
			Assert.Contains("R-1001", wieder);
			Assert.DoesNotContain("A-1002", wieder);
			Assert.Equal("", aboWieder);
		}

		/// <summary>
		/// "Mahnungsverlauf einer Rechnung (ansehen)" öffnet die Rechnungen mit der Seite des Mahnungsverlaufs: zur Rechnung
		/// mit Mahnung steht dort ihre Mahnung (erste Mahnung, wie ein Mahnlauf sie in TVorgangMahnung schreibt), danach zur Rechnung ohne Mahnung nichts.
		/// </summary>
		[Fact]
		public void Mahnungsverlauf_zeigt_die_Mahnungen_der_gewaehlten_Rechnung()
		{
			programm.Lauf.MenueeintragOeffnen("Mahnungsverlauf einer Rechnung (ansehen)");
			try
			{
				Assert.Equal("Stufe " + (int)IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgangMahnungStufe_FixedChoice.ID.ErsteMahnung, Warten("R-2002", z => z != ""));
				Assert.Equal("", Warten("R-2001", z => z == ""));
			}
			finally { programm.Lauf.ImFenster("VorgangVerwaltung", Schliessen); }
		}

		/// <summary>Der Mahnungsverlauf der Rechnung, sobald er erfüllt, was erwartet wird (höchstens 30 Sekunden).</summary>
		private string Warten(string rechnung, Func<string, bool> erwartet)
		{
			string zeilen = null;
			for (DateTime bis = DateTime.Now.AddSeconds(30); DateTime.Now < bis && !(zeilen != null && erwartet(zeilen)); Thread.Sleep(500))
				zeilen = programm.Lauf.ImFenster("VorgangVerwaltung", Mahnungen, argument: rechnung);
			return zeilen;
		}
	}
}
