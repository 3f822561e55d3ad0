using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.Tests.Framework;
using Xunit;

namespace IxvoTia.Tests.Buchhaltung
{
	/// <summary>
	/// Das offene Laden-Kassenbuch (022) aus dem Hauptmenü im laufenden Programm hinter der Lizenz: Einnahme und Ausgabe
	/// eingeben, wie ein Benutzer es im Grid der Positionen tut; Summen und Bestand rechnet die Maske, OK speichert sie.
	/// </summary>
	[Collection("Programm")]
	public class KassenbuchTests
	{
		private readonly HinterDerLizenz programm;
		public KassenbuchTests(HinterDerLizenz programm) { this.programm = programm; }

		/// <summary>
		/// Das Hauptmenü schreibt nach der ersten Anmeldung die gefundenen Plug-ins im Hintergrund nach TPlugin und gleicht
		/// sich dabei im Oberflächen-Thread ab; bis zum Ende dieses Speicherns hält es die Schreibsperre der (SQLite-)Datei.
		/// Erst danach öffnen (sonst wartet das Kassenbuch in seinem ersten Speichern auf die Sperre, das Menü auf die Oberfläche).
		/// </summary>
		private void HauptmenueBereit()
		{
			for (DateTime bis = DateTime.Now.AddMinutes(1); DateTime.Now < bis && programm.Lauf.ImFenster(Programmlauf.Hauptmenue, f =>
			{
				using (var db = IxvoTia.OfficeKit.Plugin.DbManager.CreateMainDbAccess("Test"))
					return Convert.ToString(db.ExecuteScalarExt("SELECT COUNT(*) FROM [TPlugin]"));
			}) == "0"; )
				Thread.Sleep(200);
		}

		/// <summary>In der Domäne, die das Fenster zeigt: die Werte der ersten Zeile der Abfrage (Argument) auf der Mandantendatenbank.</summary>
		private static string Abfrage(Form fenster)
		{
			using (var db = IxvoTia.OfficeKit.Plugin.DbManager.CreateMainDbAccess("Test"))
				return string.Join("|", db.DbQueryTable(Programmlauf.Argument).Rows[0].ItemArray.Select(w => w is DateTime d ? d.ToString("yyyy-MM-dd")
					: w is decimal z ? z.ToString("0.00", CultureInfo.InvariantCulture) : Convert.ToString(w, CultureInfo.InvariantCulture)));
		}

		/// <summary>Die Maske ist sichtbar und zeigt im Positionen-Grid die Vorlagezeile des neuen Buchs (ohne Beschreibung).</summary>
		private static string Positionen(Form maske)
		{
			var grid = (DataGridView)ImPlugin.Feld(maske, "DGVPositionen");
			return maske.Visible && grid.DataSource != null ? grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow) + ":"
				+ grid.Rows[0].Cells[grid.Columns.Cast<DataGridViewColumn>().First(c => c.DataPropertyName.EndsWith("_Beschreibung")).Index].Value : null;
		}

		/// <summary>
		/// Einnahme (120,50) und Ausgabe (20,25) als neue Zeilen der Positionen, wie das Grid sie anlegt (die Maske füllt sie aus der
		/// Vorlagezeile); „Neu sortieren“ rechnet Summen und Bestand. Gibt Einnahmen|Ausgaben|Bestand der Maske zurück.
		/// </summary>
		private static string Buchen(Form maske)
		{
			var quelle = (BindingSource)ImPlugin.Sichtbar((DataGridView)ImPlugin.Feld(maske, "DGVPositionen")).DataSource;
			foreach (var buchung in new[] { new object[] { "Wechselgeld", "_vewcy_Einnahme", 120.50m }, new object[] { "Porto", "_vewcy_Ausgabe", 20.25m } })
			{
				var zeile = (System.Data.DataRowView)quelle.AddNew();
				zeile["_vewdt_Datum"] = DateTime.Today;
				zeile["_vew_Beschreibung"] = buchung[0];
				zeile[(string)buchung[1]] = buchung[2];
				zeile.EndEdit();
			}
			Klicken(maske, "BtnSortierung");
			return string.Join("|", new[] { "SummeEinnahmen", "SummeAusgaben", "AktuellerBestand" }.Select(n => ((Control)ImPlugin.Feld(maske, n)).Text));
		}

		/// <summary>
		/// Kontextmenü der Positionen (wie der Rechtsklick es baut) an der Ausgabe „Porto“: „aktuelle Zeile kopieren“, dann erneut
		/// aufgeklappt „am Ende anhängen“. Gibt Positionen|Bestand der Maske zurück.
		/// </summary>
		private static string ZeileKopierenUndAnhaengen(Form maske)
		{
			var grid = ImPlugin.Sichtbar((DataGridView)ImPlugin.Feld(maske, "DGVPositionen"));
			grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => r.DataBoundItem is System.Data.DataRowView v && Equals(v["_vew_Beschreibung"], "Porto"))
				.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
			foreach (string eintrag in new[] { "aktuelle Zeile kopieren", "am Ende anhängen" })
			{
				maske.GetType().GetMethod("ExtrasMenuShowing", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(maske, new object[] { grid, EventArgs.Empty });
				dynamic menue = ImPlugin.Feld(maske, "ExtrasMenu");
				object punkt = ((System.Collections.IEnumerable)menue.Items).Cast<object>().Single(i => i.GetType().GetProperty("Text")?.GetValue(i) as string == eintrag);
				punkt.GetType().GetMethod("PerformClick").Invoke(punkt, null);
			}
			return grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow) + "|" + ((Control)ImPlugin.Feld(maske, "AktuellerBestand")).Text;
		}

		/// <summary>
		/// Die erste Ausgabe „Porto“ gewählt (wie ein Klick auf ihre Zeile), dann „Änderungen“; sobald die Historie unter den
		/// Positionen sichtbar ist: die Beschreibungen ihrer Zeilen.
		/// </summary>
		private static string Historie(Form maske)
		{
			if (Positionen(maske) == null)
				return null;
			var historie = (DataGridView)ImPlugin.Feld(maske, "DGVHistorie");
			if (!historie.Visible)
			{
				var grid = ImPlugin.Sichtbar((DataGridView)ImPlugin.Feld(maske, "DGVPositionen"));
				grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => r.DataBoundItem is System.Data.DataRowView v && Equals(v["_vew_Beschreibung"], "Porto"))
					.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
				Klicken(maske, "BtnHistorie");
				return null;
			}
			return string.Join("|", ImPlugin.Sichtbar(historie).Rows.Cast<DataGridViewRow>().Select(r => ((System.Data.DataRowView)r.DataBoundItem)["_vew_Beschreibung"]));
		}

		private static void Klicken(Form maske, string knopf)
		{
			object k = ImPlugin.Sichtbar((Control)ImPlugin.Feld(maske, knopf));
			k.GetType().GetMethod("PerformClick", Type.EmptyTypes).Invoke(k, null);
		}

		/// <summary>„Sperren“ (die Maske fragt nach oder meldet, warum nicht).</summary>
		private static string Sperren(Form maske)
		{
			Klicken(maske, "BtnKassenbuchSperren");
			return null;
		}

		private static string Abbrechen(Form maske)
		{
			Klicken(maske, "OkButtonCancel");
			return null;
		}

		/// <summary>
		/// „Aktuelles offenes Laden-Kassenbuch“ legt das Buch des Monats an und speichert es sofort (Typ 1, Beginn am Ersten,
		/// Anfangsbestand aus dem Endbestand des letzten, hier 0, Beschriftung „Erzeugt am …“; erste Position: die Kopie der
		/// Vorlagezeile; das Grid zeigt nur die Spalten des Benutzers); beim Laden speichert die Maske ein zweites Mal: das Buch trägt dort schon den Schlüssel der Datenbank, der
		/// eigene Schreibzugriff gilt (kein „… hat zu lange gedauert!“), die Positionen stehen unter dem Buch. Eine Einnahme und eine
		/// Ausgabe, „Neu sortieren“: Summen und Bestand rechnet die Maske. „Sperren“ lehnt die Maske ab (das Buch des laufenden Monats
		/// erst im Folgemonat); OK speichert den Bestand. Ein zweites Öffnen zeigt das Buch unverändert; die Ausgabe, über das
		/// Kontextmenü kopiert und am Ende angehängt, speichert OK als vierte Position dieses Buchs. Beim dritten Öffnen zeigen
		/// „Änderungen“ an der Ausgabe nur ihre eigene Zeile.
		/// </summary>
		[Fact]
		public void Aktuelles_Kassenbuch_anlegen_Einnahme_und_Ausgabe_buchen()
		{
			HauptmenueBereit();
			programm.Lauf.MenueeintragOeffnen("Aktuelles offenes Laden-Kassenbuch");
			try
			{
				string positionen = null;
				for (DateTime bis = DateTime.Now.AddMinutes(1); (positionen = programm.Lauf.ImFenster("KassenbuchDiskret", Positionen)) == null && DateTime.Now < bis; )
					Thread.Sleep(200);
				Assert.Equal("1:", positionen);
				// Die inneren Spalten der Positionen (Schlüssel, Historie, Sperre, Typ) sind keine Spalten des Benutzers: Tab aus „Konto“ geht weiter.
				Assert.Equal("||Datum|lfd Nummer|Beschreibung|Einnahme|Ausgabe|MWSt|Konto|MWSt Ausgabe|MWSt Einnahme|aktueller Bestand|Bestandsänderung",
					programm.Lauf.ImFenster("KassenbuchDiskret", Artikel.ArtikelMenueTests.Spalten, argument: "DGVPositionen"));
				const string buch = "SELECT b.[DatumStart], b.[BestandAnfang], SUBSTRING(b.[Beschriftung], 1, 11), (SELECT COUNT(*) FROM [TKassenBuchDetail] d WHERE d.[KassenBuchID] = b.[KassenBuchID]), b.[BestandEnde] "
					+ "FROM [TKassenBuch] b WHERE b.[KassenBuchTyp_FixedChoiceID] = 1";
				string erster = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).ToString("yyyy-MM-dd");
				Assert.StartsWith(erster + "|0.00|Erzeugt am |1|", programm.Lauf.ImFenster("KassenbuchDiskret", Abfrage, argument: buch));

				Assert.Equal("120.50 €|20.25 €|100.25 €", programm.Lauf.ImFenster("KassenbuchDiskret", Buchen));
				programm.Lauf.ImFenster("KassenbuchDiskret", Sperren, nurAnstossen: true);
				Assert.Equal("Das aktuelle offene Laden-Kassenbuches kann nicht gesperrt werden. Sie können das offene Laden-Kassenbuch erst sperren nachdem der neue Monat begonnen hat!",
					programm.Lauf.ImFenster("MessageBoxForm", ImPlugin.Bestaetigen));
				// OK speichert ein drittes Mal: die Antwort auf das zweite Speichern trug das neue Änderungsdatum (keine Konkurrenzmeldung).
				programm.Lauf.ImFenster("KassenbuchDiskret", f => { Klicken(f, "OkButtonOK"); return null; }, nurAnstossen: true);
				Assert.Empty(programm.Geschlossen("KassenbuchDiskret"));
				Assert.Equal(100.25m, Convert.ToDecimal(Db.Tabelle(programm.Lauf.MandantDb, "SELECT [BestandEnde] FROM [TKassenBuch] WHERE [KassenBuchTyp_FixedChoiceID] = 1").Rows[0][0]));

				// Zum zweiten Mal geöffnet: dieselben drei Positionen (Vorlagezeile, Einnahme, Ausgabe); mit der angehängten Kopie der Ausgabe
				// speichert OK vier, das Voreinstellungs-Kassenbuch behält seine eine Vorlagezeile.
				programm.Lauf.MenueeintragOeffnen("Aktuelles offenes Laden-Kassenbuch");
				for (DateTime bis = DateTime.Now.AddMinutes(1); (positionen = programm.Lauf.ImFenster("KassenbuchDiskret", Positionen)) == null && DateTime.Now < bis; )
					Thread.Sleep(200);
				Assert.Equal("3:", positionen);
				// Die Ausgabe kopiert und am Ende angehängt: eine vierte Position dieses Buchs (vorher kam sie mit dem Schlüssel der
				// Vorlagezeile ins Voreinstellungs-Kassenbuch, und das Setzen der Zelle warf unter Mono „Value cannot be null“).
				Assert.Equal("4|80.00 €", programm.Lauf.ImFenster("KassenbuchDiskret", ZeileKopierenUndAnhaengen));
				programm.Lauf.ImFenster("KassenbuchDiskret", f => { Klicken(f, "OkButtonOK"); return null; }, nurAnstossen: true);
				Assert.Empty(programm.Geschlossen("KassenbuchDiskret"));
				Assert.Equal("1", Convert.ToString(Db.Tabelle(programm.Lauf.MandantDb, "SELECT COUNT(*) FROM [TKassenBuchDetail] d JOIN [TKassenBuch] b ON b.[KassenBuchID] = d.[KassenBuchID] "
					+ "WHERE b.[KassenBuchTyp_FixedChoiceID] = 2").Rows[0][0]));
				Assert.Equal("4|80.00", string.Join("|", Db.Tabelle(programm.Lauf.MandantDb, "SELECT (SELECT COUNT(*) FROM [TKassenBuchDetail] d WHERE d.[KassenBuchID] = b.[KassenBuchID] AND d.[Geloescht] = 0), "
					+ "b.[BestandEnde] FROM [TKassenBuch] b WHERE b.[KassenBuchTyp_FixedChoiceID] = 1").Rows[0].ItemArray.Select(w => w is decimal z ? z.ToString("0.00", CultureInfo.InvariantCulture) : Convert.ToString(w))));

				// Zum dritten Mal geöffnet, „Änderungen“ an der Ausgabe: die Historie zeigt nur diesen Eintrag (vorher jede Position des
				// Buchs – Monos BindingSource hob beim Binden den Filter der DataView auf).
				programm.Lauf.MenueeintragOeffnen("Aktuelles offenes Laden-Kassenbuch");
				Assert.Equal("Porto", Warten("KassenbuchDiskret", Historie, "Porto"));
			}
			finally
			{
				programm.Aufraeumen("MessageBoxForm", "KassenbuchDiskret");
			}
		}

		/// <summary>
		/// Sobald die Maske ihre Positionen zeigt: die erste auf heute und „T.-Abschluss“ (das Zählprotokoll öffnet zur Zeile der
		/// aktuellen Zelle, in einem eigenen Fenster). Gibt die Aufschrift des Knopfs zurück.
		/// </summary>
		private static string TagesabschlussOeffnen(Form maske)
		{
			if (Positionen(maske) == null)
				return null;
			var grid = ImPlugin.Sichtbar((DataGridView)ImPlugin.Feld(maske, "DGVPositionen"));
			grid.CurrentCell = grid.Rows[0].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
			((System.Data.DataRowView)grid.Rows[0].DataBoundItem)["_vewdt_Datum"] = DateTime.Today;
			((System.Data.DataRowView)grid.Rows[0].DataBoundItem)["_vew_lfd Nummer"] = "1";
			Klicken(maske, "BtnZaehlprotokoll");
			return ((Control)ImPlugin.Feld(maske, "BtnZaehlprotokoll")).Text;
		}

		/// <summary>Zeilen des sichtbaren Zählprotokolls; die Anzahl (Argument) in „Anzahl“ der ersten Zeile: ihr Wert und ihr Zahlungsmittel.</summary>
		private static string Zaehlen(Form fenster)
		{
			var grid = (DataGridView)ImPlugin.Feld(fenster, "DGVZaehlprotokoll");
			if (!fenster.Visible || !grid.Visible || grid.Rows.Count == 0)
				return null;
			ImPlugin.Sichtbar(grid).CurrentCell = grid.Rows[0].Cells.Cast<DataGridViewCell>().Single(c => c.OwningColumn.HeaderText == "Anzahl");
			grid.BeginEdit(true);
			ImPlugin.Sichtbar(grid.EditingControl).Text = Programmlauf.Argument;
			grid.EndEdit();
			return grid.Rows.Count + "|" + string.Join("|", new[] { "Wert", "Zahlungsmittel" }.Select(s => grid.Rows[0].Cells.Cast<DataGridViewCell>().Single(c => c.OwningColumn.HeaderText == s).FormattedValue));
		}

		/// <summary>
		/// „T.-Abschluss“ an einer Position von heute öffnet das Zählprotokoll (vorher fehlten im DataSet der Maske Zählprotokoll,
		/// Zahlungsmittel und Zeilenarten: NullReferenceException beim Laden; unter Mono sortierte und band die Liste des neuen
		/// Kassenberichts nicht): je Zahlungsmittel des Erststarts (Euro-Scheine und -Münzen, zuerst 500 Euro) eine Zeile zum Zählen;
		/// die Spalte Zahlungsmittel zeigt den Namen (vorher die Nummer). Das Fenster läuft im Thread seines Kassenbuchs (in einem
		/// eigenen zeigte das erste Aufklappen von „Drucken“ nur einen schmalen Streifen).
		/// </summary>
		[Fact]
		public void Tagesabschluss_Zaehlprotokoll_zaehlen()
		{
			HauptmenueBereit();
			programm.Lauf.MenueeintragOeffnen("Aktuelles offenes Laden-Kassenbuch");
			try
			{
				Assert.Equal("T.-Abschluss", Warten("KassenbuchDiskret", TagesabschlussOeffnen, "T.-Abschluss"));
				Assert.Equal("15|1,000.00 €|500 Euro", Warten("Zaehlprotokoll", Zaehlen, "15|1,000.00 €|500 Euro", "2"));
				Assert.Equal("False", programm.Lauf.ImFenster("Zaehlprotokoll", f => f.Owner.InvokeRequired.ToString()));
			}
			finally
			{
				programm.Aufraeumen("MessageBoxForm", "Zaehlprotokoll", "KassenbuchDiskret");
			}
		}

		/// <summary>
		/// Im Fenster die Schaltfläche Drucken (Argument: Knopf|Methode, die ihr Menü baut): der Eintrag „drucken“ ihres Menüs, wie der
		/// Code es beim Aufklappen baut.
		/// </summary>
		private static string Drucken(Form fenster)
		{
			string[] knopfUndMenue = Programmlauf.Argument.Split('|');
			dynamic knopf = ImPlugin.Sichtbar((Control)ImPlugin.Feld(fenster, knopfUndMenue[0]));
			fenster.GetType().GetMethod(knopfUndMenue[1], BindingFlags.Instance | BindingFlags.NonPublic).Invoke(fenster, null);
			foreach (object eintrag in (System.Collections.IEnumerable)knopf.KitContextMenuItems.Items)
				if (eintrag.GetType().GetProperty("Text")?.GetValue(eintrag) as string == "drucken")
					eintrag.GetType().GetMethod("PerformClick").Invoke(eintrag, null);
			return null;
		}

		/// <summary>
		/// Kassenbericht drucken: im Zählprotokoll so viel gezählt, wie das Kassenbuch hat (0), das Zählprotokoll gedruckt, „Weiter >“, im Menü
		/// „Drucken“ des Tagesabschlusses „drucken“: der Druckdialog, „OK“ gibt den Kassenbericht aus. Vorher brach der Druck davor ab (die
		/// Prüfung der laufenden Nummern las eine Spalte ohne Tabelle; die Kopie des Zählprotokolls für den Druck fand die Beziehung
		/// ihrer Rechenspalte nicht).
		/// </summary>
		[Fact]
		public void Tagesabschluss_Kassenbericht_drucken()
		{
			HauptmenueBereit();
			programm.Lauf.MenueeintragOeffnen("Aktuelles offenes Laden-Kassenbuch");
			try
			{
				Assert.Equal("T.-Abschluss", Warten("KassenbuchDiskret", TagesabschlussOeffnen, "T.-Abschluss"));
				Assert.Equal("15|0.00 €|500 Euro", Warten("Zaehlprotokoll", Zaehlen, "15|0.00 €|500 Euro", "0"));
				// Zählprotokoll „drucken“ (Bericht „Standard“; vorher fragte der Druck-Manager „Angeforderter Bericht existiert nicht…“, mit
				// Bericht brach der Druck ab: die Sortierhilfe „Zahlungsmittel (Text)“ der Kopie kann er nicht als Feld benennen).
				DateTime beginn = DateTime.Now;
				programm.Lauf.ImFenster("Zaehlprotokoll", Drucken, nurAnstossen: true, argument: "OkButtonPrintZaehlprotokollSplit|CreatePrintZaehlprotokollContextMenuItems");
				Assert.Contains(".Bezeichnung = 500 Euro", PrintManager.DruckMenueTests.DruckdialogBisAusgabe(programm.Lauf, beginn, "Dokument.Spezialdaten.ZaehlProtokollSumme = 0"));
				programm.Lauf.ImFenster("Zaehlprotokoll", f => { Klicken(f, "BtnForewardOK"); return null; });
				// Kassenbericht „drucken“ (Bericht „Standard“; vorher fragte der Druck-Manager „Angeforderter Bericht existiert nicht…“).
				beginn = DateTime.Now;
				programm.Lauf.ImFenster("Zaehlprotokoll", Drucken, nurAnstossen: true, argument: "OkButtonPrintTagesberichtSplit|CreatePrintTagesberichtContextMenuItems");
				Assert.Contains("TKassenbericht.LaufendeNummer = 1", PrintManager.DruckMenueTests.DruckdialogBisAusgabe(programm.Lauf, beginn, "Dokument.Spezialdaten.KassenbuchSoll = 0"));
			}
			finally
			{
				programm.Aufraeumen("MessageBoxForm", "PrintSetupDialog", "Zaehlprotokoll", "KassenbuchDiskret");
			}
		}

		/// <summary>Führt aktion im Fenster aus, bis sie erwartet zurückgibt (bis 1 min), und gibt das Letzte zurück.</summary>
		private string Warten(string fenster, Func<Form, string> aktion, string erwartet, string argument = null)
		{
			string ergebnis = null;
			for (DateTime bis = DateTime.Now.AddMinutes(1); (ergebnis = programm.Lauf.ImFenster(fenster, aktion, argument: argument)) != erwartet && DateTime.Now < bis; )
				Thread.Sleep(200);
			return ergebnis;
		}

		/// <summary>Bestand des Vormonats|aktueller Bestand, sobald die Maske sichtbar ist und ihre Positionen zeigt.</summary>
		private static string Bestaende(Form maske) => Positionen(maske) == null ? null
			: ((Control)ImPlugin.Feld(maske, "BestandVormonat")).Text + "|" + ((Control)ImPlugin.Feld(maske, "AktuellerBestand")).Text;

		/// <summary>
		/// Text in einer Spalte der ersten Position und Tab (Argument: Spalte|Text), wie die Tastatur sie der Tabelle gibt (die
		/// Datumsbox nimmt beim Bearbeiten den Fokus nicht, die Tabelle reicht ihr die Tasten weiter): gibt die Spalte zurück, in
		/// der die Zelle danach steht.
		/// </summary>
		private static string EingabeUndTab(Form maske)
		{
			string[] eingabe = Programmlauf.Argument.Split('|');
			var grid = ImPlugin.Sichtbar((DataGridView)ImPlugin.Feld(maske, "DGVPositionen"));
			grid.CurrentCell = grid.Rows[0].Cells.Cast<DataGridViewCell>().Single(c => c.OwningColumn.HeaderText == eingabe[0]);
			grid.BeginEdit(true);
			ImPlugin.Sichtbar(grid.EditingControl).Text = eingabe[1];
			typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { Message.Create(grid.Handle, 0x100, (IntPtr)Keys.Tab, IntPtr.Zero) });
			return grid.CurrentCell.OwningColumn.HeaderText;
		}

		/// <summary>Die Bildschirmmitten der Zellen (Argument: Spalte|Spalte) der ersten Position („x y x y“ für xdotool).</summary>
		private static string ZellenAmBildschirm(Form maske)
		{
			var grid = ImPlugin.Sichtbar((DataGridView)ImPlugin.Feld(maske, "DGVPositionen"));
			return string.Join(" ", Programmlauf.Argument.Split('|').Select(s =>
			{
				System.Drawing.Rectangle zelle = grid.GetCellDisplayRectangle(grid.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == s).Index, 0, true);
				System.Drawing.Point mitte = grid.PointToScreen(new System.Drawing.Point(zelle.X + zelle.Width / 2, zelle.Y + zelle.Height / 2));
				return mitte.X + " " + mitte.Y;
			}));
		}

		private static void Xdotool(string befehl)
		{
			using (var xdotool = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("xdotool", befehl) { UseShellExecute = false }))
				xdotool.WaitForExit();
		}

		/// <summary>
		/// „offenes Laden-Zusatzkassenbuch (neu)“ beginnt mit dem Bestand 0 (vorher decimal.MinValue, danach lud die Kassenbuchliste
		/// nicht mehr) und speichert mit Beschreibung und OK; „offenes Laden-Kassenbuch (Voreinstellungen)“ öffnet mit dem Bestand 0
		/// (vorher brach die Maske beim Laden ab: Anfangsbestand des Voreinstellungs-Kassenbuchs NULL) und schließt mit OK.
		/// Tab aus dem Datum einer Position geht in „lfd Nummer“ (vorher zwei Zellen weiter, in die Beschreibung). Tab aus dem Konto
		/// öffnet seine Nachschlageliste (vorher fehlte ihre DataSet-Beschreibung); OK ohne Treffer lässt das Konto, die Zelle geht
		/// weiter in „MWSt Ausgabe“ (vorher in die innere Spalte „Vorgang“). Ein Mausklick aus der getippten Beschreibung in die Einnahme
		/// übernimmt den Text (xdotool); eine neue Beschreibung mit Tab ebenso, nach OK im Fenster ohne Treffer.
		/// </summary>
		[Fact]
		public void Zusatzkassenbuch_und_Voreinstellungen_beginnen_mit_Bestand_0()
		{
			HauptmenueBereit();
			programm.Lauf.MenueeintragOeffnen("offenes Laden-Zusatzkassenbuch (neu)");
			try
			{
				Assert.Equal("0.00 €|0.00 €", Warten("KassenbuchDiskret", Bestaende, "0.00 €|0.00 €"));
				Assert.Equal("lfd Nummer", programm.Lauf.ImFenster("KassenbuchDiskret", EingabeUndTab, argument: "Datum|14"));
				programm.Lauf.ImFenster("KassenbuchDiskret", EingabeUndTab, nurAnstossen: true, argument: "Konto|4910");
				Assert.Equal("OK", Warten("SearchWindow", SucheOk, "OK"));
				Assert.Equal("MWSt Ausgabe|4910", Warten("KassenbuchDiskret", f => { var grid = (DataGridView)ImPlugin.Feld(f, "DGVPositionen");
					return grid.CurrentCell.OwningColumn.HeaderText + "|" + grid.Rows[0].Cells.Cast<DataGridViewCell>().Single(c => c.OwningColumn.HeaderText == "Konto").Value; }, "MWSt Ausgabe|4910"));
				// Am Bildschirm (xdotool): in die Beschreibung der Position geklickt, „Porto“ getippt und in die Einnahme geklickt: der Text bleibt
				// (vorher öffnete das Verlassen die Nachschlageliste, das Loslassen des Klicks brach sie ab und verwarf ihn).
				string[] punkte = programm.Lauf.ImFenster("KassenbuchDiskret", ZellenAmBildschirm, argument: "Beschreibung|Einnahme").Split(' ');
				Xdotool($"mousemove {punkte[0]} {punkte[1]} click 1 sleep 1 type --delay 60 Porto");
				Thread.Sleep(1000);
				Xdotool($"mousemove {punkte[2]} {punkte[3]} click 1");
				Assert.Equal("Porto", Warten("KassenbuchDiskret", f => Convert.ToString(((DataGridView)ImPlugin.Feld(f, "DGVPositionen")).Rows[0].Cells.Cast<DataGridViewCell>()
					.Single(c => c.OwningColumn.HeaderText == "Beschreibung").Value), "Porto"));
				// Eine neue Beschreibung mit Tab: die Nachschlageliste sucht den getippten Text, ohne Treffer kommt das Fenster, OK lässt den Text
				// (vorher suchte sie den „*“ ihres BeforeSearchCall, und die eine Zeile der Liste, die leere Vorlageposition, ersetzte ihn per Auto-OK).
				programm.Lauf.ImFenster("KassenbuchDiskret", EingabeUndTab, nurAnstossen: true, argument: "Beschreibung|Miete Lager");
				Assert.Equal("OK", Warten("SearchWindow", SucheOk, "OK"));
				Assert.Equal("Miete Lager", Warten("KassenbuchDiskret", f => Convert.ToString(((DataGridView)ImPlugin.Feld(f, "DGVPositionen")).Rows[0].Cells.Cast<DataGridViewCell>()
					.Single(c => c.OwningColumn.HeaderText == "Beschreibung").Value), "Miete Lager"));
				programm.Lauf.ImFenster("KassenbuchDiskret", f => { ImPlugin.Sichtbar((Control)ImPlugin.Feld(f, "Beschreibung")).Text = "Zusatzkasse"; Klicken(f, "OkButtonOK"); return null; }, nurAnstossen: true);
				Assert.Empty(programm.Geschlossen("KassenbuchDiskret"));
				Assert.Equal("0.00", Convert.ToDecimal(Db.Tabelle(programm.Lauf.MandantDb, "SELECT [BestandAnfang] FROM [TKassenBuch] WHERE [KassenBuchTyp_FixedChoiceID] = 3").Rows[0][0]).ToString("0.00", CultureInfo.InvariantCulture));

				programm.Lauf.MenueeintragOeffnen("offenes Laden-Kassenbuch (Voreinstellungen)");
				Assert.Equal("0.00 €|0.00 €", Warten("KassenbuchDiskret", Bestaende, "0.00 €|0.00 €"));
				programm.Lauf.ImFenster("KassenbuchDiskret", f => { Klicken(f, "OkButtonOK"); return null; }, nurAnstossen: true);
				Assert.Empty(programm.Geschlossen("KassenbuchDiskret"));
			}
			finally
			{
				programm.Aufraeumen("MessageBoxForm", "SearchWindow", "KassenbuchDiskret");
			}
		}

		/// <summary>
		/// „offenes Laden-Zusatzkassenbuch (neu)“, Beschreibung, im Menü „Drucken“ „drucken“ (vorher war das Menü leer), im Druckdialog
		/// OK (Bericht „Standard“; vorher fragte der Druck-Manager „Angeforderter Bericht existiert nicht…“): der Druck hält die Beschreibung
		/// und speichert das neue Buch mit ihr (vorher ohne sie und ohne Endbestand, und danach galten beide als gespeichert).
		/// </summary>
		[Fact]
		public void Zusatzkassenbuch_drucken_speichert_Beschreibung()
		{
			HauptmenueBereit();
			programm.Lauf.MenueeintragOeffnen("offenes Laden-Zusatzkassenbuch (neu)");
			try
			{
				Assert.Equal("0.00 €|0.00 €", Warten("KassenbuchDiskret", Bestaende, "0.00 €|0.00 €"));
				programm.Lauf.ImFenster("KassenbuchDiskret", f => { ImPlugin.Sichtbar((Control)ImPlugin.Feld(f, "Beschreibung")).Text = "Zusatzdruck"; return null; });
				DateTime beginn = DateTime.Now.AddSeconds(-1);
				programm.Lauf.ImFenster("KassenbuchDiskret", Drucken, nurAnstossen: true, argument: "OkButtonPrintSplit|CreatePrintContextMenuItems");
				Assert.Contains("TKassenBuch.Beschriftung = Zusatzdruck", PrintManager.DruckMenueTests.DruckdialogBisAusgabe(programm.Lauf, beginn, "Zusatzdruck"));
				Assert.Equal("Zusatzdruck", programm.Lauf.ImFenster("KassenbuchDiskret", Abfrage, argument: "SELECT [Beschriftung] FROM [TKassenBuch] WHERE [KassenBuchTyp_FixedChoiceID] = 3 ORDER BY [KassenBuchID] DESC"));
			}
			finally
			{
				programm.Aufraeumen("MessageBoxForm", "PrintSetupDialog", "KassenbuchDiskret");
			}
		}

		/// <summary>Das Auswahlfenster der Suche am Feld: OK, sobald es sichtbar ist (ohne Treffer bleibt der getippte Text).</summary>
		private static string SucheOk(Form f)
		{
			Button ok = f.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().FirstOrDefault(b => b.Text == "OK");
			if (!f.Visible || ok == null || !ok.CanSelect)
				return null;
			ImPlugin.Sichtbar(ok).PerformClick();
			return "OK";
		}

		/// <summary>Die Kassenbuchliste hat geladen und ist mit dem vorigen Neu/Bearbeiten fertig (bis dahin verwirft sie jeden weiteren, auch
		/// „Bearbeiten“): wählt das Buch, das am Ersten des Vormonats beginnt; gibt sein Sperrdatum („-“: keins da).</summary>
		private static string VormonatWaehlen(Form liste)
		{
			var grid = (DataGridView)ImPlugin.Feld(liste, "DGVMainKassenbuch");
			if (!liste.Visible || grid.DataSource == null || !((Control)ImPlugin.Feld(liste, "OkButtonNew")).CanSelect || (bool)ImPlugin.Feld(liste, "_callInProgress"))
				return null;
			DateTime vormonat = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
			DataGridViewRow zeile = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(z => Equals(((System.Data.DataRowView)z.DataBoundItem)["_vdt_f_Startdatum"], vormonat));
			if (zeile == null)
				return "-";
			ImPlugin.Sichtbar(grid).CurrentCell = zeile.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
			return ((System.Data.DataRowView)zeile.DataBoundItem)["_vdt_f_Sperrdatum"] is DateTime d ? d.ToString("yyyy-MM-dd") : "";
		}

		/// <summary>Der Befehl (Argument) der Liste, wie sein Knopf ihn ausführt.</summary>
		private static string Befehl(Form liste)
		{
			// Den Befehl führt sein Knopf aus (CmdNew: OkButtonNew …).
			ImPlugin.Sichtbar((Control)ImPlugin.Feld(liste, "OkButton" + Programmlauf.Argument.Substring(3)));
			((dynamic)ImPlugin.Feld(liste, Programmlauf.Argument)).PerformExecute();
			return null;
		}

		/// <summary>In der Liste: der Eintrag (Argument, etwa „Filter bearbeiten...“) im Filtermenü der Bücher, wie der Rechtsklick in die
		/// Liste es zeigt.</summary>
		private static string Filtermenue(Form liste)
		{
			object buecher = ((DataGridView)ImPlugin.Feld(liste, "DGVMainKassenbuch")).DataSource;
			object info = ((System.Collections.IEnumerable)ImPlugin.Feld(ImPlugin.Feld(liste, "filteredDataSetManager"), "FilterInfos")).Cast<object>()
				.First(i => i.GetType().GetProperty("BindingSource").GetValue(i) == buecher);
			foreach (dynamic eintrag in ((dynamic)info.GetType().GetProperty("FilterMenu").GetValue(info)).Items)
				if (eintrag.GetType().GetProperty("Text")?.GetValue(eintrag) == Programmlauf.Argument)
					eintrag.PerformClick();
			return null;
		}

		/// <summary>Im Filterfenster, Seite „Datumsbereich“: nach Startdatum, „letztes Jahr“, beide Grenzen mit „&lt;&lt;&lt;“ ein Jahr
		/// früher (dort beginnt kein Buch), „Anwenden“.</summary>
		private static string VorvorjahrFiltern(Form filter)
		{
			((dynamic)ImPlugin.Feld(filter, "OKNavigatorFilter")).SelectedPage = (dynamic)ImPlugin.Feld(filter, "PageDateInterval");
			var datum = ImPlugin.Sichtbar((ComboBox)ImPlugin.Feld(filter, "DateSourceSelector"));
			datum.SelectedIndex = datum.FindStringExact("Startdatum");
			foreach (string knopf in new[] { "DatumPreLastYear", "DatumVonIncYear", "DatumBisIncYear" })
				Klicken(filter, knopf);
			((dynamic)ImPlugin.Feld(filter, "CmdExecute")).PerformExecute();
			return null;
		}

		/// <summary>Die Zeilen der Bücher|die der Positionen darunter, wie die Liste sie zeigt.</summary>
		private static string Gezeigt(Form liste) => string.Join("|", new[] { "DGVMainKassenbuch", "DGVDetailKassenbucheintraege" }
			.Select(g => ((DataGridView)ImPlugin.Feld(liste, g)).Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow)));

		/// <summary>Der Dialog „Neu“ der Liste: „letzter Monat“ und OK, sobald OK wählbar ist.</summary>
		private static string LetzterMonat(Form dialog)
		{
			var ok = (Control)ImPlugin.Feld(dialog, "BtnOk");
			if (!dialog.Visible || !ok.CanSelect)
				return null;
			ImPlugin.Sichtbar((RadioButton)ImPlugin.Feld(dialog, "OpLetzterMonat")).Checked = true;
			Klicken(dialog, "BtnOk");
			return "OK";
		}

		/// <summary>Ein gesperrtes Buch: Positionen|Positionen schreibgeschützt|„Sperren“ sichtbar|Sperrdatum der Maske.</summary>
		private static string Gesperrt(Form maske) => Positionen(maske) == null ? null : string.Join("|", Positionen(maske), ((DataGridView)ImPlugin.Feld(maske, "DGVPositionen")).ReadOnly,
			((Control)ImPlugin.Feld(maske, "BtnKassenbuchSperren")).Visible, ((DateTime?)((dynamic)ImPlugin.Feld(maske, "DatumSperrung")).Date)?.ToString("yyyy-MM-dd"));

		/// <summary>
		/// „offene Laden-Kassenbücher (verwalten)“, „Neu“ mit „letzter Monat“: das Buch des Vormonats; Einnahme und Ausgabe, „Drucken“, „Sperren“
		/// (Rückfrage: Ja), OK speichert die Sperre mit dem heutigen Datum; die Liste zeigt es mit seinen drei Positionen. „Löschen“ lehnt die Liste ab; mit „Bearbeiten“ wieder geöffnet
		/// zeigt die Maske es gesperrt: die Positionen sind schreibgeschützt, „Sperren“ ist fort.
		/// </summary>
		[Fact]
		public void Kassenbuch_des_Vormonats_aus_der_Liste_sperren()
		{
			HauptmenueBereit();
			programm.Lauf.MenueeintragOeffnen("offene Laden-Kassenbücher (verwalten)");
			int buch = 0;
			try
			{
				Assert.Equal("-", Warten("KassenbuchVerwaltung", VormonatWaehlen, "-"));
				programm.Lauf.ImFenster("KassenbuchVerwaltung", Befehl, nurAnstossen: true, argument: "CmdNew");
				Assert.Equal("OK", Warten("KassenbuchNew", LetzterMonat, "OK"));
				Assert.Equal("1:", Warten("KassenbuchDiskret", Positionen, "1:"));
				Assert.Equal("120.50 €|20.25 €|100.25 €", programm.Lauf.ImFenster("KassenbuchDiskret", Buchen));
				// „Drucken“ speichert Einnahme und Ausgabe; die Liste, verborgen hinter der Maske, bekommt sie über ihren Refresh-Dienst. Der Druck
				// (Bericht „Standard“) hält die Positionen (vorher „Angeforderter Bericht existiert nicht…“).
				DateTime beginn = DateTime.Now.AddSeconds(-1);
				programm.Lauf.ImFenster("KassenbuchDiskret", Drucken, nurAnstossen: true, argument: "OkButtonPrintSplit|CreatePrintContextMenuItems");
				string gedruckt = PrintManager.DruckMenueTests.DruckdialogBisAusgabe(programm.Lauf, beginn, "TKassenBuchDetail.Beschreibung = Porto");
				Assert.Contains("TKassenBuchDetail.Beschreibung = Wechselgeld", gedruckt);
				programm.Lauf.ImFenster("KassenbuchDiskret", Sperren, nurAnstossen: true);
				Assert.StartsWith("Sind Sie sicher, daß Sie das offene Laden-Kassenbuch sperren wollen?", programm.Lauf.ImFenster("MessageBoxForm", ImPlugin.Bestaetigen));
				programm.Lauf.ImFenster("KassenbuchDiskret", f => { Klicken(f, "OkButtonOK"); return null; }, nurAnstossen: true);
				Assert.Empty(programm.Geschlossen("KassenbuchDiskret"));
				string heute = DateTime.Today.ToString("yyyy-MM-dd");
				object[] gesperrt = Db.Tabelle(programm.Lauf.MandantDb, "SELECT [KassenBuchID], [DatumStart], [DatumSperrung] FROM [TKassenBuch] WHERE [DatumSperrung] IS NOT NULL").Rows[0].ItemArray;
				buch = Convert.ToInt32(gesperrt[0]);
				Assert.Equal(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1).ToString("yyyy-MM-dd") + "|" + heute,
					string.Join("|", gesperrt.Skip(1).Select(w => ((DateTime)w).ToString("yyyy-MM-dd"))));

				// Die offene Liste bekommt das gesperrte Buch über ihren Refresh-Dienst, ohne Aktualisieren.
				Assert.Equal(heute, Warten("KassenbuchVerwaltung", VormonatWaehlen, heute));
				// Darunter seine drei Positionen: auch die erste aus seinem ersten Speichern, dessen Refresh die Liste verborgen hinter
				// der Maske erreicht (vorher verwarf sie ihn, es fehlte die Vorlagezeile).
				Assert.Equal("3", Warten("KassenbuchVerwaltung", l => Gezeigt(l).Split('|')[1], "3"));
				// Die Bücher ohne ihren Schlüssel (vorher „KassenBuch“ vorn); gewählt und mit „Bearbeiten“ geöffnet wird es weiter (unten).
				Assert.Equal("SperrPic|Startdatum|Beschriftung|Anfangsbestand|Endbestand|Sperrdatum", programm.Lauf.ImFenster("KassenbuchVerwaltung", Artikel.ArtikelMenueTests.Spalten, argument: "DGVMainKassenbuch"));
				// Die Einträge ohne Schlüssel und innere Spalten (vorher vorn „KassenBuchDetail“, „KassenBuch“, weiter rechts Historie,
				// Zeitstempel, Löschvermerk, Benutzer und die errechneten Spalten der Historie).
				Assert.Equal("Datum|lfd Nummer|Beschreibung|Einnahme|Ausgabe|MWSt|Konto|Sperrdatum", programm.Lauf.ImFenster("KassenbuchVerwaltung", Artikel.ArtikelMenueTests.Spalten, argument: "DGVDetailKassenbucheintraege"));
				// „Drucken“ ▸ „Liste als PDF“: Formular „Standard“, die Datei hält das Buch mit seinen Positionen (vorher „Angeforderter
				// Bericht existiert nicht…“, keine Datei).
				string datei = System.IO.Path.Combine(programm.Lauf.Ordner, "Kassenbuecher.pdf");
				Assert.Equal("Standard", PrintManager.DruckMenueTests.ListeAlsPdf(programm, "KassenbuchVerwaltung", "CreateCMI_MasterPrint", datei));
				Assert.Contains("Porto", System.IO.File.ReadAllText(datei));
				string vorher = programm.Lauf.ImFenster("KassenbuchVerwaltung", Gezeigt);
				// Ein Filter, der kein Buch übrig lässt: auch die Positionen darunter sind leer (unter Mono blieben die des gewählten Buchs
				// stehen); „Alle anzeigen“ zeigt das Buch wieder mit den Positionen wie vor dem Filter.
				programm.Lauf.ImFenster("KassenbuchVerwaltung", Filtermenue, nurAnstossen: true, argument: "Filter bearbeiten...");
				programm.Lauf.ImFenster("Filter", VorvorjahrFiltern, TimeSpan.FromSeconds(30));
				programm.Lauf.ImFenster("Filter", f => { ((dynamic)ImPlugin.Feld(f, "CmdClose")).PerformExecute(); return null; }, nurAnstossen: true);
				Assert.Equal("0|0", Warten("KassenbuchVerwaltung", Gezeigt, "0|0"));
				programm.Lauf.ImFenster("KassenbuchVerwaltung", Filtermenue, argument: "Alle anzeigen");
				Assert.Equal(heute, Warten("KassenbuchVerwaltung", VormonatWaehlen, heute));
				Assert.Equal(vorher, Warten("KassenbuchVerwaltung", Gezeigt, vorher));
				programm.Lauf.ImFenster("KassenbuchVerwaltung", Befehl, nurAnstossen: true, argument: "CmdDelete");
				Assert.Equal("Ein gesperrtes offene Laden-Kassenbuch kann nicht gelöscht werden!", programm.Lauf.ImFenster("MessageBoxForm", ImPlugin.Bestaetigen));
				programm.Lauf.ImFenster("KassenbuchVerwaltung", Befehl, nurAnstossen: true, argument: "CmdEdit");
				Assert.Equal("3:|True|False|" + heute, Warten("KassenbuchDiskret", Gesperrt, "3:|True|False|" + heute));
			}
			finally
			{
				programm.Aufraeumen("MessageBoxForm", "PrintSetupDialog", "KassenbuchNew", "KassenbuchDiskret", "KassenbuchVerwaltung");
				// Der Bestand dieses Buchs wäre sonst der Anfangsbestand eines danach angelegten Buchs des laufenden Monats.
				using (var db = IxvoTia.OfficeKit.Data.DbAccessHelpers.New("Test", programm.Lauf.MandantDb, IxvoTia.OfficeKit.Data.DataBaseTypes.SqlServer))
					foreach (string tabelle in new[] { "TKassenBuchDetail", "TKassenBuch" })
						db.ExecuteQueryExt("DELETE FROM [" + tabelle + "] WHERE [KassenBuchID]=@param0", buch);
			}
		}
	}
}
