using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.Tests.Framework;
using static IxvoTia.Tests.Framework.ImPlugin;
using Xunit;

namespace IxvoTia.Tests.Sonstiges
{
	/// <summary>
	/// Sonstiges (023) aus dem Hauptmenü des laufenden Programms (hinter der Lizenz): freie Berechnungsliste (neu) und (verwalten).
	/// Die Aktionen laufen in der Domäne des Plug-ins (KIT_Sonstiges).
	/// </summary>
	[Collection("Programm")]
	public class SonstigesMenueTests : IDisposable
	{
		private readonly HinterDerLizenz programm;
		public SonstigesMenueTests(HinterDerLizenz programm) { this.programm = programm; }

		public void Dispose() => programm.Aufraeumen("MessageBoxForm", "LabelOffsetDialog", "PrintSetupDialog", "OrdnerRuecken", "FreieBerechnungslisteDiskret", "FreieBerechnungslisteVerwalten");

		/// <summary>Führt den Befehl der Maske aus, dessen sichtbare Schaltfläche das Argument nennt („Schaltfläche|Befehl“).</summary>
		private static string Befehl(Form maske)
		{
			string[] a = Programmlauf.Argument.Split('|');
			Sichtbar((Control)Feld(maske, a[0]));
			((dynamic)Feld(maske, a[1])).PerformExecute();
			return null;
		}

		/// <summary>Beschreibungen, Summen der Zeilen und Gesamtsumme, wie die Maske sie zeigt; null, solange sie lädt.</summary>
		private static string Gezeigt(Form maske)
		{
			if (!(((DataGridView)Feld(maske, "DGVPositionen")).DataSource is BindingSource quelle))
				return null;
			var zeilen = quelle.Cast<DataRowView>().Where(r => !r.IsNew).ToList();
			object gesamt = Feld(maske, "Gesamt");
			return ((Control)Feld(maske, "Beschreibung")).Text + "|" + string.Join(",", zeilen.Select(r => r["_vew_Beschreibung"])) + "|"
				+ string.Join(";", zeilen.Select(r => Math.Round(Convert.ToDouble(r["_veflt2_Summe"]), 2).ToString(System.Globalization.CultureInfo.InvariantCulture))) + "|" + ((string)gesamt.GetType().GetProperty("ValueText").GetValue(gesamt)).Replace(',', '.');
		}

		/// <summary>In der neuen Liste: Beschreibung, Beschriftung und drei Zeilen eingegeben, „Sortieren“; gibt, was die Maske zeigt.</summary>
		private static string Anlegen(Form maske)
		{
			if (!(((DataGridView)Feld(maske, "DGVPositionen")).DataSource is BindingSource quelle) || !maske.Visible || !((Control)Feld(maske, "BtnSortierung")).Visible)
				return null;
			Sichtbar((Control)Feld(maske, "Beschreibung")).Text = "Dachausbau Menü";
			Sichtbar((Control)Feld(maske, "Beschriftung")).Text = "Müller";
			DataTable positionen = IxvoTia.Wo5.GUITools.DataTableInBindingSourceTools.GetAttachedDataTable(quelle);
			DataRelation zuListe = positionen.ParentRelations["TFreieBerechnungsListe_TFreieBerechnungsListeDetail"];
			foreach (object[] zeile in new[] { new object[] { "03.05.2026", "Dachlatten", 10.0, 2.5, 1.0 }, new object[] { "01.05.2026", "Ziegel", 200.0, 0.8, 1.5 }, new object[] { "02.05.2026", "Folie", 3.0, 19.9, 1.0 } })
			{
				DataRow neu = positionen.NewRow();
				string[] spalten = { "_vewdt_Datum", "_vew_Beschreibung", "_vewflt2_Anzahl", "_vewflt2_Einzelpreis", "_vewflt2_Faktor" };
				for (int i = 0; i < spalten.Length; i++)
					neu[spalten[i]] = zeile[i];
				neu.SetParentRow(zuListe.ParentTable.Rows[0], zuListe);
				positionen.Rows.Add(neu);
			}
			object sortieren = Sichtbar((Control)Feld(maske, "BtnSortierung"));
			sortieren.GetType().GetMethod("PerformClick", Type.EmptyTypes).Invoke(sortieren, null);
			return Gezeigt(maske);
		}

		/// <summary>In der Verwaltung: die Liste (Beschreibung im Argument) gewählt; gibt die Zahl ihrer Einträge im Detail, null solange nicht da.</summary>
		private static string Waehlen(Form verwaltung)
		{
			var liste = (DataGridView)Feld(verwaltung, "DGVMain");
			if (!verwaltung.Visible || !liste.Visible)
				return null;
			Sichtbar(liste);
			DataGridViewRow zeile = liste.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => (r.Cells["_v_fs_Beschreibung"].Value as string) == Programmlauf.Argument);
			if (zeile == null)
				return null;
			if (liste.CurrentRow != zeile)
				liste.CurrentCell = zeile.Cells["_v_fs_Beschreibung"];
			int eintraege = ((DataGridView)Feld(verwaltung, "DGVDetail")).Rows.Count;
			return eintraege == 3 ? "3" : null;
		}

		/// <summary>Die Summe der gewählten Liste in der Verwaltung.</summary>
		private static string Summe(Form verwaltung) =>
			Convert.ToString(((DataGridView)Feld(verwaltung, "DGVMain")).CurrentRow.Cells["_vflt2_f_GesamtSumme"].Value, System.Globalization.CultureInfo.InvariantCulture);

		/// <summary>
		/// In der wieder geöffneten Liste: das Datum der Zeile (Beschreibung im Argument) in seiner Zelle neu eingegeben, wie ein Benutzer
		/// (Zelle gewählt, bearbeitet, übernommen); gibt das Datum der Zeile danach.
		/// </summary>
		private static string DatumEingeben(Form maske)
		{
			var raster = Sichtbar((DataGridView)Feld(maske, "DGVPositionen"));
			DataGridViewRow zeile = raster.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.DataBoundItem is DataRowView z && (z["_vew_Beschreibung"] as string) == Programmlauf.Argument);
			if (zeile == null)
				return null;
			raster.CurrentCell = zeile.Cells["_vewdt_Datum"];
			if (!raster.IsCurrentCellInEditMode && !raster.BeginEdit(true))
				throw new InvalidOperationException("Das Datum lässt sich nicht bearbeiten");
			raster.EditingControl.Text = "04.05.2026";
			raster.EndEdit();
			return Convert.ToString(((DataRowView)zeile.DataBoundItem)["_vewdt_Datum"]);
		}

		/// <summary>
		/// Job: „freie Berechnungsliste (neu)“ mit drei Zeilen; Summen (Anzahl * Einzelpreis * Faktor) und Sortierung (Datum) rechnet die
		/// Maske, OK speichert. In „freie Berechnungsliste (verwalten)“ steht sie mit ihren drei Einträgen; „Bearbeiten“ öffnet sie wieder,
		/// ein neues Datum lässt sich in seine Zelle eingeben (Abbrechen verwirft es).
		/// </summary>
		[Fact]
		public void Liste_aus_dem_Menue_anlegen_speichern_finden_und_wieder_oeffnen()
		{
			programm.Lauf.MenueeintragOeffnen("freie Berechnungsliste (neu)");
			Assert.Equal("Dachausbau Menü|Ziegel,Folie,Dachlatten|240;59.7;25|324.7", programm.Warten("FreieBerechnungslisteDiskret", Anlegen));
			// Die Schlüssel der Einträge sind keine Spalten des Benutzers (Tab aus der letzten Spalte führt ins Datum der neuen Zeile).
			Assert.Equal("Datum|Beschreibung|Anzahl|Einzelpreis|Faktor|Summe", programm.Lauf.ImFenster("FreieBerechnungslisteDiskret", Artikel.ArtikelMenueTests.Spalten, argument: "DGVPositionen"));
			// „Drucken“ ▸ „ExportToPDF“: Formular „Standard“, die Datei hält Beschreibung, Zeilen und Summe der Maske (vorher fragte der
			// Druck-Manager „Angeforderter Bericht existiert nicht…“; mit einem Bericht kam nur der Kopf ohne Zeilen und ohne die Eingaben).
			string pdf = System.IO.Path.Combine(programm.Lauf.Ordner, "Berechnungsliste.pdf");
			Assert.Equal("Standard", PrintManager.DruckMenueTests.ListeAlsPdf(programm, "FreieBerechnungslisteDiskret", "OkButtonPrintSplit_GotFocus", pdf, "ExportToPDF"));
			string gedruckt = System.IO.File.ReadAllText(pdf);
			Assert.Contains("TFreieBerechnungsListe.Beschreibung = Dachausbau Menü", gedruckt);
			Assert.Contains("TFreieBerechnungsListeDetail.Beschreibung = Ziegel", gedruckt);
			Assert.Contains("TFreieBerechnungsListe.Gesamt = 324.7", gedruckt);
			programm.Lauf.ImFenster("FreieBerechnungslisteDiskret", Befehl, nurAnstossen: true, argument: "OkButtonOK|CmdOk");
			List<string> meldungen = programm.Geschlossen("FreieBerechnungslisteDiskret");
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));

			programm.Lauf.MenueeintragOeffnen("freie Berechnungsliste (verwalten)");
			Assert.Equal("3", programm.Warten("FreieBerechnungslisteVerwalten", Waehlen, "Dachausbau Menü"));
			// Die Liste zeigt Beschreibung, Beschriftung und Summe, nicht Schlüssel, Typ, Änderungsdatum, Überschriften der Einträge und Löschvermerk.
			string spalten = programm.Lauf.ImFenster("FreieBerechnungslisteVerwalten", Artikel.ArtikelMenueTests.Spalten, argument: "DGVMain");
			Assert.Equal("Beschreibung|Beschriftung|GesamtSumme", spalten);
			// Die Summe der Liste ist gespeichert (sie stand mit 0.00 da).
			Assert.Equal("324.7", programm.Lauf.ImFenster("FreieBerechnungslisteVerwalten", Summe));
			// „Drucken“ ▸ „Liste als PDF“: Formular „Standard“, OK, ein Dateiname; die Datei hält die Liste (vorher fragte der
			// Druck-Manager „Angeforderter Bericht existiert nicht…“, und es entstand nichts).
			string datei = System.IO.Path.Combine(programm.Lauf.Ordner, "Berechnungslisten.pdf");
			Assert.Equal("Standard", PrintManager.DruckMenueTests.ListeAlsPdf(programm, "FreieBerechnungslisteVerwalten", "OkButtonPrintSplit_GotFocus", datei));
			Assert.Contains("Dachausbau Menü", System.IO.File.ReadAllText(datei));
			// Die Voreinstellung (ohne Beschreibung) ist keine Liste der Verwaltung (sie stand als leere Zeile darin).
			Assert.DoesNotContain("", programm.Lauf.ImFenster("FreieBerechnungslisteVerwalten", Beschreibungen).Split('|'));
			Assert.DoesNotContain("Header", spalten);
			Assert.DoesNotContain("TouchDate", spalten);
			Assert.DoesNotContain("Typ", spalten);
			Assert.Equal("Datum|Beschreibung|Anzahl|Einzelpreis|Faktor|Summe", programm.Lauf.ImFenster("FreieBerechnungslisteVerwalten", Artikel.ArtikelMenueTests.Spalten, argument: "DGVDetail"));
			programm.Lauf.ImFenster("FreieBerechnungslisteVerwalten", Befehl, nurAnstossen: true, argument: "OkButtonEdit|CmdEdit");
			Assert.Equal("Dachausbau Menü|Ziegel,Folie,Dachlatten|240;59.7;25|324.7", programm.Warten("FreieBerechnungslisteDiskret", Gezeigt));
			Assert.NotEqual("03.05.2026", programm.Warten("FreieBerechnungslisteDiskret", DatumEingeben, "Dachlatten"));
			programm.Lauf.ImFenster("FreieBerechnungslisteDiskret", Schliessen, nurAnstossen: true);
			programm.Geschlossen("FreieBerechnungslisteDiskret");
			programm.Lauf.ImFenster("FreieBerechnungslisteVerwalten", Schliessen, nurAnstossen: true);
			programm.Geschlossen("FreieBerechnungslisteVerwalten");
		}

		/// <summary>Die Verwaltung, sobald ihre Liste geladen (gebunden) ist, auch ohne Listen.</summary>
		private static string Geladen(Form verwaltung) => verwaltung.Visible && ((DataGridView)Feld(verwaltung, "DGVMain")).DataSource != null ? "geladen" : null;

		/// <summary>In der neuen Liste, sobald sie bedienbar ist: die Beschreibung (Argument) eingegeben.</summary>
		private static string Beschreiben(Form maske)
		{
			if (!maske.Visible || !((Control)Feld(maske, "Beschreibung")).Visible)
				return null;
			Sichtbar((Control)Feld(maske, "Beschreibung")).Text = Programmlauf.Argument;
			return "eingegeben";
		}

		/// <summary>„gewählt“, sobald die aktuelle Zeile der Verwaltung die Liste mit der Beschreibung im Argument ist.</summary>
		private static string Gewaehlt(Form verwaltung) =>
			((DataGridView)Feld(verwaltung, "DGVMain")).CurrentRow?.Cells["_v_fs_Beschreibung"].Value as string == Programmlauf.Argument ? "gewählt" : null;

		/// <summary>
		/// Job: in „freie Berechnungsliste (verwalten)“ „Neu“, die Beschreibung eingegeben und OK: die Verwaltung zeigt die neue Liste
		/// als aktuelle Zeile (das Plugin meldet ihre Id, bevor der Refresh sie in die Liste bringt); „Löschen“ mit Ja nimmt sie aus der
		/// Liste, auch nach neuem Öffnen.
		/// </summary>
		[Fact]
		public void Neue_Liste_aus_der_Verwaltung_ist_danach_gewaehlt()
		{
			string name = "Neu " + Guid.NewGuid().ToString("N").Substring(0, 6);
			programm.Lauf.MenueeintragOeffnen("freie Berechnungsliste (verwalten)");
			Assert.Equal("geladen", programm.Warten("FreieBerechnungslisteVerwalten", Geladen));
			programm.Lauf.ImFenster("FreieBerechnungslisteVerwalten", Befehl, nurAnstossen: true, argument: "OkButtonNewSplit|CmdNewSplit");
			Assert.Equal("eingegeben", programm.Warten("FreieBerechnungslisteDiskret", Beschreiben, name));
			programm.Lauf.ImFenster("FreieBerechnungslisteDiskret", Befehl, nurAnstossen: true, argument: "OkButtonOK|CmdOk");
			List<string> meldungen = programm.Geschlossen("FreieBerechnungslisteDiskret");
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));
			Assert.Equal("gewählt", programm.Warten("FreieBerechnungslisteVerwalten", Gewaehlt, name));
			// Gelöscht (Löschen, Ja) steht sie auch in der wieder geöffneten Verwaltung nicht mehr (vorher mit Haken „Geloescht“).
			programm.Lauf.ImFenster("FreieBerechnungslisteVerwalten", Befehl, nurAnstossen: true, argument: "OkButtonDelete|CmdDelete");
			Assert.Equal("Soll der ausgewählte Datensatz gelöscht werden?", programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen));
			programm.Lauf.ImFenster("FreieBerechnungslisteVerwalten", Schliessen, nurAnstossen: true);
			programm.Geschlossen("FreieBerechnungslisteVerwalten");
			programm.Lauf.MenueeintragOeffnen("freie Berechnungsliste (verwalten)");
			Assert.Equal("geladen", programm.Warten("FreieBerechnungslisteVerwalten", Geladen));
			Assert.DoesNotContain(name, programm.Lauf.ImFenster("FreieBerechnungslisteVerwalten", Beschreibungen));
			programm.Lauf.ImFenster("FreieBerechnungslisteVerwalten", Schliessen, nurAnstossen: true);
			programm.Geschlossen("FreieBerechnungslisteVerwalten");
		}

		/// <summary>Die Beschreibungen der Listen, die die Verwaltung zeigt.</summary>
		private static string Beschreibungen(Form verwaltung) => string.Join("|", Sichtbar((DataGridView)Feld(verwaltung, "DGVMain")).Rows.Cast<DataGridViewRow>()
			.Select(r => r.Cells["_v_fs_Beschreibung"].Value as string));

		/// <summary>Im Ordnerrücken (Argument: Breit oder Schmal, dann der Text): zwei Zeilen Text eingegeben, dann „Drucken“.</summary>
		private static string OrdnerrueckenDrucken(Form maske)
		{
			string[] teile = Programmlauf.Argument.Split('|');
			Sichtbar((Control)Feld(maske, "L1_" + teile[0] + "_Top")).Text = teile[1];
			Sichtbar((Control)Feld(maske, "L1_" + teile[0] + "_Middle")).Text = "2026";
			object drucken = Sichtbar((Control)Feld(maske, "OkButtonPrint"));
			drucken.GetType().GetMethod("PerformClick", Type.EmptyTypes).Invoke(drucken, null);
			return null;
		}

		/// <summary>Im Druckdialog (Domäne des Druck-Managers), sobald er bedienbar ist: gibt das vorgewählte Formular und drückt „OK“.</summary>
		private static string DruckdialogOk(Form dialog)
		{
			var ok = (Button)Feld(dialog, "BtnOK");
			if (!dialog.Visible || !ok.CanSelect)
				return null;
			string formular = ((ComboBox)Feld(dialog, "CbxFormular")).Text;
			Sichtbar(ok).PerformClick();
			return formular;
		}

		/// <summary>Bedient bis 60 s Druckdialog und Frage nach dem ersten Etikett, bis der Stand-in der Engine den Text ausgab; gibt Formulare und Ausgabe.</summary>
		private string Druckauftrag(DateTime beginn, string text, List<string> formulare)
		{
			for (DateTime bis = DateTime.Now.AddSeconds(60); DateTime.Now < bis; Thread.Sleep(300))
			{
				try { if (programm.Lauf.ImFenster("PrintSetupDialog", DruckdialogOk, TimeSpan.Zero) is string formular) formulare.Add(formular); } catch (TimeoutException) { }
				try { programm.Lauf.ImFenster("LabelOffsetDialog", f => { f.DialogResult = DialogResult.OK; return null; }, TimeSpan.Zero); } catch (TimeoutException) { }
				if (IxvoTia.Tests.PrintManager.DruckTests.Druckausgabe(beginn, text) is string ausgabe)
					return ausgabe;
			}
			return null;
		}

		/// <summary>
		/// Job: Ordnerrücken aus dem Menü drucken, breit und schmal, mit zwei Zeilen Text. Der Start hat den Auslieferungsstand des
		/// Druck-Managers eingespielt (KIT.ConfigDeployment.Default): im Druckdialog steht das Formular „Standard“, „OK“ druckt; der
		/// Stand-in der Engine gibt die Texte und die Anschrift der eigenen Firma aus.
		/// </summary>
		[Fact]
		public void Ordnerruecken_breit_und_schmal_aus_dem_Menue_drucken()
		{
			foreach (string[] format in new[] { new[] { "Ordnerrücken-breit (neu)", "Breit" }, new[] { "Ordnerrücken-schmal (neu) ", "Schmal" } })
			{
				string text = "Ordner " + Guid.NewGuid().ToString("N").Substring(0, 8);
				DateTime beginn = DateTime.Now.AddSeconds(-1);
				programm.Lauf.MenueeintragOeffnen(format[0]);
				programm.Lauf.ImFenster("OrdnerRuecken", OrdnerrueckenDrucken, nurAnstossen: true, argument: format[1] + "|" + text);
				var formulare = new List<string>();
				string ausgabe = Druckauftrag(beginn, text, formulare);
				Assert.True(ausgabe != null, format[1] + ": keine Druckausgabe. Meldungen: " + string.Join(" | ", programm.Lauf.Meldungen()));
				Assert.Equal(new[] { "Standard" }, formulare);
				Assert.Contains("Dokument.Spezialdaten.MITTEL_1 = 2026", ausgabe);
				Assert.Contains("Dokument.Eigendaten.Firma = Muster GmbH", ausgabe);
				// Das Format: vier breite (192x61 mm) oder sieben schmale (192x38 mm) Rücken je Bogen.
				Assert.Equal(format[1] == "Breit", !ausgabe.Contains("Dokument.Spezialdaten.FUSS_5"));
				Assert.Contains("Dokument.Spezialdaten.FUSS_" + (format[1] == "Breit" ? 4 : 7), ausgabe);
				programm.Lauf.ImFenster("OrdnerRuecken", Schliessen, nurAnstossen: true);
				programm.Geschlossen("OrdnerRuecken");
			}
		}
	}
}
