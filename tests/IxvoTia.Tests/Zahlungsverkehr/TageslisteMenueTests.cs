using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.Tests.Framework;
using static IxvoTia.Tests.Framework.ImPlugin;
using Xunit;

namespace IxvoTia.Tests.Zahlungsverkehr
{
	/// <summary>
	/// Der Zahlungsverkehr (011) im laufenden Programm hinter der Lizenz: „SEPA-Überweisung (neu)“ und die Tages-Eigenüberweisungsliste
	/// (ihren Eintrag schreibt der Druck einer Rechnung (019) mit dem Zusatz „In Tageseigenüberweisungsliste“).
	/// </summary>
	[Collection("Programm")]
	public class TageslisteMenueTests : IDisposable
	{
		private readonly HinterDerLizenz programm;
		public TageslisteMenueTests(HinterDerLizenz programm) { this.programm = programm; }

		public void Dispose() => programm.Aufraeumen("MessageBoxForm", "LabelOffsetDialog", "PrintSetupDialog", "VorgangDiskret", "VorgangVerwaltung", "EigenueberweisungTagesliste", "ZahlungsVorgangDiskret");

		private const string Geschaeftskonto = "Menü-Geschäftskonto";

		/// <summary>Die eigene Firma des Programms (Einstellung Reference_EigeneDaten, im Menü gelesen).</summary>
		private static string EigeneFirma(Form menue) => Convert.ToString(SettingsManager.GetSetting(SettingsManager.GlobalSetting.Reference_EigeneDaten));

		/// <summary>Ein Konto der eigenen Firma (einmal angelegt, wie „Eigene Konten“ es tut; nicht ihr Standardkonto).</summary>
		private int EigenesKonto()
		{
			DataTable konten = Db.Tabelle(programm.Lauf.MandantDb, $"SELECT [ZahlungsverkehrKontoID] FROM [TZahlungsverkehrKonto] WHERE [Bezeichnung]='{Geschaeftskonto}'");
			if (konten.Rows.Count > 0)
				return Convert.ToInt32(konten.Rows[0][0]);
			int eigen = int.Parse(programm.Lauf.ImFenster(Programmlauf.Hauptmenue, EigeneFirma));
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
				return db.InsertData("TZahlungsverkehrKonto", new[] { "PersonID", "Bezeichnung", "Inhaber", "Bank", "IBAN", "BIC" },
					new object[] { eigen, Geschaeftskonto, "Muster GmbH", "Musterbank", "DE89370400440532013000", "COBADEFFXXX" }, true, false);
		}

		/// <summary>In „SEPA-Überweisung (neu)“ (Argument: Konto): das eigene Konto gewählt; gibt die IBAN, die die Maske zu ihm zeigt.</summary>
		private static string Empfaenger(Form maske)
		{
			Sichtbar((ComboBox)Feld(maske, "EigenesKonto")).SelectedValue = int.Parse(Programmlauf.Argument);
			return Sichtbar((Control)Feld(maske, "EIBAN")).Text;
		}

		/// <summary>In der Maske: ins Feld gehen und den Text eingeben (Argument: Feld=Text; ohne Text nur hinein), wie ein Benutzer; beim Verlassen übernimmt die Bindung ihn.</summary>
		private static string Eingeben(Form maske)
		{
			string[] a = Programmlauf.Argument.Split('=');
			var feld = Sichtbar((Control)Feld(maske, a[0]));
			feld.Focus();
			if (a[1] != "")
				feld.Text = a[1];
			return null;
		}

		private static string Ok(Form maske)
		{
			Sichtbar((Control)Feld(maske, "OkButtonOK"));
			((dynamic)Feld(maske, "CmdOk")).PerformExecute();
			return null;
		}

		/// <summary>
		/// Job: „SEPA-Überweisung (neu)“ aus dem Hauptmenü an einen Lieferanten (über die Personensuche gewählt, mit seinem Konto: IBAN, BIC),
		/// vom eigenen Konto, Betrag und zwei Zeilen Verwendungszweck, mit OK gespeichert: der Auftrag (Art 11) steht mit Empfänger (Konto,
		/// Name und Anschrift), eigenem Konto, Betrag und Zwecken in der Datenbank. Eine Prüfung der IBAN hat der Code nicht.
		/// </summary>
		[Fact]
		public void SEPA_Ueberweisung_aus_dem_Menue_speichern()
		{
			string firma = "Holz " + Guid.NewGuid().ToString("N").Substring(0, 8) + " KG";
			int konto = EigenesKonto(), lieferant;
			using (var db = DbAccessHelpers.New("Test", programm.Lauf.MandantDb, DataBaseTypes.SqlServer))
			{
				lieferant = db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "Firma", "NachName", "Strasse", "PLZ", "Ort", "Geloescht" },
					new object[] { 3, firma, "Holz", "Waldweg 3", "79098", "Freiburg", false }, true, false);
				db.InsertData("TZahlungsverkehrKonto", new[] { "PersonID", "Inhaber", "IBAN", "BIC" }, new object[] { lieferant, firma, "DE02120300000000202051", "BYLADEM1001" }, true, false);
			}
			programm.Lauf.MenueeintragOeffnen("SEPA-Überweisung (neu)");
			Vorgang.VorgangDiskretTests.KundeSuchen(programm, lieferant, firma, "ZahlungsVorgangDiskret");
			Assert.Equal("DE89370400440532013000", programm.Lauf.ImFenster("ZahlungsVorgangDiskret", Empfaenger, argument: konto.ToString()));
			foreach (string eingabe in new[] { "Betrag=250", "VZweck1=Rechnung 4711", "VZweck2=Kunde 99", "Datum=" })
				programm.Lauf.ImFenster("ZahlungsVorgangDiskret", Eingeben, argument: eingabe);
			programm.Lauf.ImFenster("ZahlungsVorgangDiskret", Ok, nurAnstossen: true);
			List<string> meldungen = programm.Geschlossen("ZahlungsVorgangDiskret");
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));

			DataRow zeile = Db.Tabelle(programm.Lauf.MandantDb, $"SELECT * FROM [TZahlungsverkehrVorgang] WHERE [PersonID_Fremd]={lieferant}").Rows.Cast<DataRow>().Single();
			Assert.Equal(11, Convert.ToInt32(zeile["ZahlungsverkehrVorgangTyp_FixedChoiceID"]));
			Assert.Equal(firma + "|DE02120300000000202051|BYLADEM1001", $"{zeile["FKontoInhaber"]}|{zeile["FIBAN"]}|{zeile["FBIC"]}");
			// Name und Anschrift des Empfängers aus der Suche (vorher leer: die Suche lieferte keine Anschrift für die Liefer-Felder).
			Assert.Equal(firma + "|Holz|Waldweg 3|79098|Freiburg", $"{zeile["FFirma"]}|{zeile["FNachName"]}|{zeile["FStrasse"]}|{zeile["FPLZ"]}|{zeile["FOrt"]}");
			Assert.Equal(konto, Convert.ToInt32(zeile["ZahlungsverkehrKontoID_Eigen"]));
			Assert.Equal("DE89370400440532013000|COBADEFFXXX", $"{zeile["EIBAN"]}|{zeile["EBIC"]}");
			Assert.Equal(250m, Convert.ToDecimal(zeile["Betrag"]));
			Assert.Equal("Rechnung 4711|Kunde 99", string.Join("|", Db.Tabelle(programm.Lauf.MandantDb,
				$"SELECT [VerwendungsZweck] FROM [TZahlungsverkehrVorgangDetail] WHERE [ZahlungsverkehrVorgangID]={zeile["ZahlungsverkehrVorgangID"]} ORDER BY [ZeilenNummer]").Rows.Cast<DataRow>().Select(r => r[0])));
		}

		/// <summary>In der Maske: das eigene Konto (Argument) gewählt.</summary>
		private static string KontoWaehlen(Form maske)
		{
			Sichtbar((ComboBox)Feld(maske, "EigenesKonto")).SelectedValue = int.Parse(Programmlauf.Argument);
			return null;
		}

		/// <summary>In der Maske: der Bearbeiten-Knopf im Auswahlfeld des eigenen Kontos (sein Zusatzknopf), wie ein Klick darauf.</summary>
		private static string KontoBearbeiten(Form maske)
		{
			var konto = Sichtbar((ComboBox)Feld(maske, "EigenesKonto"));
			Sichtbar(konto.Controls.OfType<Button>().Single()).PerformClick();
			return null;
		}

		/// <summary>
		/// Job: in „Verrechnungsscheck (neu)“ öffnet der Bearbeiten-Knopf am eigenen Konto die Konten der eigenen Daten (PersonEigen aus
		/// der Domäne der Personen, modal über GUIHelpers.ShowModalPlugin); geschlossen, steht wieder die Maske da.
		/// </summary>
		[Fact]
		public void Bearbeiten_am_eigenen_Konto_oeffnet_die_eigenen_Konten()
		{
			int konto = EigenesKonto();
			programm.Lauf.MenueeintragOeffnen("Verrechnungsscheck (neu)");
			programm.Lauf.ImFenster("ZahlungsVorgangDiskret", KontoWaehlen, argument: konto.ToString());
			programm.Lauf.ImFenster("ZahlungsVorgangDiskret", KontoBearbeiten, nurAnstossen: true);
			Assert.Equal("PersonEigen", programm.Warten("PersonEigen", f => f.Visible ? f.GetType().Name : null));
			// Geschlossen kehrt der Faden in die Domäne der Maske zurück; die der Personen holt ihre Nachrichten erst beim nächsten
			// Fenster dort wieder ab (ein Auftrag an das geschlossene Fenster bliebe unbeantwortet): gewartet wird auf die Maske.
			programm.Lauf.ImFenster("PersonEigen", Schliessen, nurAnstossen: true);
			programm.Lauf.ImFenster("ZahlungsVorgangDiskret", Schliessen, nurAnstossen: true);
			programm.Geschlossen("ZahlungsVorgangDiskret");
		}

		/// <summary>
		/// Job: „Nachnahme (neu)“ aus dem Hauptmenü vom eigenen Konto, Verwendungszweck, Betrag, Nachnahmebetrag und Bemerkung, mit OK
		/// gespeichert: Nachnahmebetrag und Bemerkung stehen in den Zusätzen (TZahlungsverkehrVorgangZusaetzeNN) des Auftrags (Art 9).
		/// </summary>
		[Fact]
		public void Nachnahme_aus_dem_Menue_speichern()
		{
			int konto = EigenesKonto();
			string bemerkung = "bar " + Guid.NewGuid().ToString("N").Substring(0, 8);
			programm.Lauf.MenueeintragOeffnen("Nachnahme (neu)");
			programm.Lauf.ImFenster("ZahlungsVorgangDiskret", KontoWaehlen, argument: konto.ToString());
			foreach (string eingabe in new[] { "VZweck1=Lieferung 815", "Betrag=40", "NNBetrag=42", "Bemerkung=" + bemerkung, "Datum=" })
				programm.Lauf.ImFenster("ZahlungsVorgangDiskret", Eingeben, argument: eingabe);
			programm.Lauf.ImFenster("ZahlungsVorgangDiskret", Ok, nurAnstossen: true);
			List<string> meldungen = programm.Geschlossen("ZahlungsVorgangDiskret");
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));

			DataRow nn = Db.Tabelle(programm.Lauf.MandantDb, $"SELECT n.[Betrag],v.[ZahlungsverkehrVorgangTyp_FixedChoiceID],v.[Betrag] AS [VBetrag] FROM [TZahlungsverkehrVorgangZusaetzeNN] n "
				+ $"JOIN [TZahlungsverkehrVorgang] v ON v.[ZahlungsverkehrVorgangID]=n.[ZahlungsverkehrVorgangID] WHERE n.[Bemerkung]='{bemerkung}'").Rows.Cast<DataRow>().Single();
			Assert.Equal(42m, Convert.ToDecimal(nn[0]));
			Assert.Equal(9, Convert.ToInt32(nn[1]));
			Assert.Equal(40m, Convert.ToDecimal(nn[2]));
		}

		/// <summary>In „Verrechnungsscheck (neu)“: die erste Zeile des Schecks im Raster ausgefüllt (Argument: Schecknummer).</summary>
		private static string ScheckZeile(Form maske)
		{
			var raster = Sichtbar((DataGridView)Feld(maske, "DGVVZweck"));
			var zeile = (DataRowView)raster.Rows[0].DataBoundItem;
			foreach (var wert in new Dictionary<string, object> { { "_vew_ScheckNr", Programmlauf.Argument }, { "_vew_VerwendungsZweck", "Rechnung 77" },
				{ "_vewcy_Brutto", 120m }, { "_vew_BLZ", "50010517" }, { "_vew_Konto", "12345678" } })
			{
				Assert.False(raster.Columns[wert.Key].ReadOnly, wert.Key);
				zeile[wert.Key] = wert.Value;
			}
			zeile.EndEdit();
			return null;
		}

		/// <summary>
		/// Job: „Verrechnungsscheck (neu)“ aus dem Hauptmenü: das Raster zeigt die Zeilen des Schecks, die erste ausgefüllt (Schecknummer,
		/// Verwendungszweck, Betrag, BLZ, Konto), mit OK gespeichert: die Zeile steht beim Auftrag (Art 5) in der Datenbank.
		/// </summary>
		[Fact]
		public void Verrechnungsscheck_aus_dem_Menue_speichern()
		{
			int konto = EigenesKonto();
			string scheck = new Random().Next(100000, 999999).ToString();
			programm.Lauf.MenueeintragOeffnen("Verrechnungsscheck (neu)");
			programm.Lauf.ImFenster("ZahlungsVorgangDiskret", KontoWaehlen, argument: konto.ToString());
			programm.Lauf.ImFenster("ZahlungsVorgangDiskret", ScheckZeile, argument: scheck);
			programm.Lauf.ImFenster("ZahlungsVorgangDiskret", Ok, nurAnstossen: true);
			List<string> meldungen = programm.Geschlossen("ZahlungsVorgangDiskret");
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));

			DataRow zeile = Db.Tabelle(programm.Lauf.MandantDb, "SELECT d.[ZeilenNummer],d.[VerwendungsZweck],d.[Brutto],v.[ZahlungsverkehrVorgangTyp_FixedChoiceID] FROM [TZahlungsverkehrVorgangDetail] d "
				+ $"JOIN [TZahlungsverkehrVorgang] v ON v.[ZahlungsverkehrVorgangID]=d.[ZahlungsverkehrVorgangID] WHERE d.[ScheckNr]='{scheck}'").Rows.Cast<DataRow>().Single();
			Assert.Equal("1|Rechnung 77|120|5", $"{zeile[0]}|{zeile[1]}|{Convert.ToDecimal(zeile[2])}|{zeile[3]}");
		}

		/// <summary>
		/// In „Scheckeinreicher (neu)“ getippt wie am Bildschirm (xdotool): in der ersten Zeile in den Verwendungszweck geklickt, der
		/// Verwendungszweck (Argument), Tab, gleich der Betrag 120 und Tab. Die Aktion hält die Oberfläche an: die Tasten nach dem ersten
		/// Tab stehen schon an, bevor die nächste Zelle ihr Eingabefeld hat.
		/// </summary>
		private static string ZweckUndBetragTippen(Form maske)
		{
			var raster = Sichtbar((DataGridView)Feld(maske, "DGVVZweck"));
			raster.CurrentCell = raster.Rows[0].Cells["_vew_VerwendungsZweck"];
			raster.BeginEdit(true);
			Control feld = Sichtbar(raster.EditingControl);
			Point mitte = feld.PointToScreen(new Point(feld.Width / 2, feld.Height / 2));
			using (Process xdotool = Process.Start(new ProcessStartInfo("xdotool",
				$"mousemove {mitte.X} {mitte.Y} click 1 type --delay 20 \"{Programmlauf.Argument}\t120\t\"") { UseShellExecute = false }))
				xdotool.WaitForExit();
			return null;
		}

		/// <summary>Verwendungszweck|Brutto der ersten Zeile, sobald dort der Verwendungszweck (Argument) steht (sonst null).</summary>
		private static string ErsteZeile(Form maske)
		{
			var zeile = (DataRowView)((DataGridView)Feld(maske, "DGVVZweck")).Rows[0].DataBoundItem;
			return Equals(zeile["_vew_VerwendungsZweck"], Programmlauf.Argument) ? string.Format(CultureInfo.InvariantCulture, "{0}|{1:0.##}", zeile["_vew_VerwendungsZweck"], zeile["_vewcy_Brutto"]) : null;
		}

		/// <summary>
		/// Job: „Scheckeinreicher (neu)“ aus dem Hauptmenü: die erste Scheckzeile ausgefüllt, mit OK gespeichert: der Auftrag (Art 7) steht
		/// einmal in der Datenbank, mit der Summe seiner Schecks als Betrag und der Zeile. Das Raster zeigt nur die Spalten einer Scheckzeile,
		/// nicht deren Schlüssel. Vorher getippt: „Tab 120“ in einem Zug aus dem Verwendungszweck kommt ganz im Betrag an (vorher gingen die
		/// Tasten mit dem Eingabefeld der Zelle unter dem Zeiger verloren).
		/// </summary>
		[Fact]
		public void Scheckeinreicher_aus_dem_Menue_speichern()
		{
			int konto = EigenesKonto();
			string scheck = new Random().Next(100000, 999999).ToString();
			programm.Lauf.MenueeintragOeffnen("Scheckeinreicher (neu)");
			Assert.Equal("VerwendungsZweck|Brutto|Skonto|ScheckNr|Konto|BLZ", programm.Lauf.ImFenster("ZahlungsVorgangDiskret", Artikel.ArtikelMenueTests.Spalten, argument: "DGVVZweck"));
			programm.Lauf.ImFenster("ZahlungsVorgangDiskret", KontoWaehlen, argument: konto.ToString());
			programm.Lauf.ImFenster("ZahlungsVorgangDiskret", ZweckUndBetragTippen, argument: "Rechnung 77");
			Assert.Equal("Rechnung 77|120", programm.Warten("ZahlungsVorgangDiskret", ErsteZeile, "Rechnung 77"));
			programm.Lauf.ImFenster("ZahlungsVorgangDiskret", ScheckZeile, argument: scheck);
			programm.Lauf.ImFenster("ZahlungsVorgangDiskret", Ok, nurAnstossen: true);
			List<string> meldungen = programm.Geschlossen("ZahlungsVorgangDiskret");
			Assert.True(meldungen.Count == 0, string.Join(" | ", meldungen));

			DataRow zeile = Db.Tabelle(programm.Lauf.MandantDb, "SELECT v.[ZahlungsverkehrVorgangTyp_FixedChoiceID],v.[Betrag],d.[Brutto] FROM [TZahlungsverkehrVorgangDetail] d "
				+ $"JOIN [TZahlungsverkehrVorgang] v ON v.[ZahlungsverkehrVorgangID]=d.[ZahlungsverkehrVorgangID] WHERE d.[ScheckNr]='{scheck}'").Rows.Cast<DataRow>().Single();
			Assert.Equal("7|120|120", $"{zeile[0]}|{Convert.ToDecimal(zeile[1])}|{Convert.ToDecimal(zeile[2])}");
		}

		/// <summary>In der Tagesliste: die Rechnungsnummern ihrer Einträge, sobald die Nummer (Argument) darunter ist (sonst null).</summary>
		private static string Eintraege(Form liste)
		{
			var nummern = ((DataGridView)Feld(liste, "DGVMain")).Rows.Cast<DataGridViewRow>().Where(r => r.DataBoundItem is DataRowView)
				.Select(r => ((DataRowView)r.DataBoundItem)["RechnungsNr"] as string).ToList();
			return nummern.Contains(Programmlauf.Argument) ? string.Join(",", nummern) : null;
		}

		/// <summary>In der Tagesliste: null, wenn die waagrechte Bildlaufleiste der Liste sichtbar über den Zusatzeinstellungen liegt.</summary>
		private static string RasterUeberDenZusatzeinstellungen(Form liste)
		{
			var raster = (DataGridView)Feld(liste, "DGVMain");
			var leiste = (Control)typeof(DataGridView).GetProperty("HorizontalScrollBar", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(raster);
			var zusatz = (Control)Feld(liste, "Panel_Detail");
			try { Sichtbar(leiste); } catch (InvalidOperationException e) { return e.Message; }
			return raster.Bottom <= zusatz.Top ? null : "Liste bis " + raster.Bottom + ", Zusatzeinstellungen ab " + zusatz.Top;
		}

		/// <summary>
		/// In der Tagesliste (Argument: Nummer;Konto): die Zeile der Rechnung angehakt, das eigene Konto gewählt und „Drucken“ (öffnet den
		/// Druckdialog modal); in einem Schritt, damit kein Neuladen der Liste dazwischen den Haken nimmt.
		/// </summary>
		private static string AnkreuzenUndDrucken(Form liste)
		{
			string[] a = Programmlauf.Argument.Split(';');
			foreach (DataGridViewRow r in Sichtbar((DataGridView)Feld(liste, "DGVMain")).Rows)
				if (r.DataBoundItem is DataRowView v && Equals(v["RechnungsNr"], a[0]))
					v.Row["_vw_f_X"] = true;
			Sichtbar((ComboBox)Feld(liste, "EigenesKonto")).SelectedValue = int.Parse(a[1]);
			Sichtbar((Control)Feld(liste, "OkButtonPrint"));
			liste.GetType().GetMethod("CmdPrint_Execute", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(liste, new object[] { null, EventArgs.Empty });
			return null;
		}

		/// <summary>
		/// Job: „Rechnung (neu)“ mit dem Zusatz „In Tageseigenüberweisungsliste“, gespeichert und aus „Aufträge (verwalten)“ gedruckt
		/// (Druckdialog „OK“): der Druck trägt sie in die Tagesliste ein (TTagesDruckliste Art 2 mit der Rechnung, heute), und
		/// „Tages - Eigenüberweisungsliste“ aus dem Hauptmenü zeigt ihre Nummer. Ihre Zeile angehakt, das eigene Konto gewählt,
		/// „Drucken“, im Druckdialog „OK“ (erstes Etikett des Bogens: „OK“): der Stand-in der Engine schreibt den Vordruck (eigenes
		/// Konto, Betrag und Rechnungsnummer als Verwendungszweck).
		/// </summary>
		[Fact]
		public void Gedruckte_Rechnung_mit_Zusatz_steht_in_der_Tagesliste_und_druckt_den_Vordruck()
		{
			string firma = "Tagesliste " + Guid.NewGuid().ToString("N").Substring(0, 8) + " OHG";
			int konto = EigenesKonto();
			var meldungen = new List<string>();
			DataTable Eintrag() => Db.Tabelle(programm.Lauf.MandantDb, "SELECT d.[TagesDrucklisteTyp_FixedChoiceID],d.[Datum],v.[VorgangNummer] FROM [TTagesDruckliste] d JOIN [TVorgang] v ON v.[VorgangID]=d.[VorgangID] "
				+ $"JOIN [TPerson] p ON p.[PersonID]=v.[PersonID_Fremd] WHERE p.[Firma]='{firma}'");
			Action imDialog = () =>
			{
				try { programm.Lauf.ImFenster("PrintSetupDialog", PrintManager.DruckMenueTests.DruckdialogOk, TimeSpan.Zero); } catch (TimeoutException) { }
				try { programm.Lauf.ImFenster("LabelOffsetDialog", f => { f.DialogResult = DialogResult.OK; return null; }, TimeSpan.Zero); } catch (TimeoutException) { }
				try { meldungen.Add(programm.Lauf.ImFenster("MessageBoxForm", Bestaetigen, TimeSpan.Zero)); } catch (TimeoutException) { }
			};
			string nummer = PrintManager.DruckMenueTests.RechnungAusgeben(programm, firma, "In Tageseigenüberweisungsliste", "Print", () => Eintrag().Rows.Count > 0, imDialog);
			DataRow eintrag = Assert.Single(Eintrag().Rows.Cast<DataRow>());
			Assert.Equal(2, Convert.ToInt32(eintrag[0]));
			Assert.Equal(DateTime.Today, Convert.ToDateTime(eintrag[1]).Date);
			Assert.Equal(nummer, eintrag[2]);

			programm.Lauf.MenueeintragOeffnen("Tages - Eigenüberweisungsliste");
			string nummern = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); nummern == null && DateTime.Now < bis; Thread.Sleep(500))
				nummern = programm.Lauf.ImFenster("EigenueberweisungTagesliste", Eintraege, argument: nummer);
			Assert.True(nummern != null, "nicht in der Tagesliste. Meldungen: " + string.Join(" | ", meldungen.Concat(programm.Lauf.Meldungen())));
			// Ohne die Schlüssel der Einträge (vorher vorn TagesDruckliste|TagesDrucklisteTyp|Person|Person|Vorgang, hinten das Konto).
			Assert.Equal("Datum|Rechnungsdatum|RechnungsNr|KundenNr|Zahlungbetrag|Anrede|Titel|Vorname|Nachname|Firma|Zusatz1|Zusatz2|Strasse|PLZ|Ort|Land|X",
				programm.Lauf.ImFenster("EigenueberweisungTagesliste", Artikel.ArtikelMenueTests.Spalten, argument: "DGVMain"));
			// Die Liste endet über den Zusatzeinstellungen: ihre Bildlaufleiste (das Häkchen X steht rechts) ist zu sehen und zu greifen.
			Assert.Null(programm.Lauf.ImFenster("EigenueberweisungTagesliste", RasterUeberDenZusatzeinstellungen));

			DateTime beginn = DateTime.Now.AddSeconds(-1);
			programm.Lauf.ImFenster("EigenueberweisungTagesliste", AnkreuzenUndDrucken, nurAnstossen: true, argument: nummer + ";" + konto);
			string vordruck = null;
			for (DateTime bis = DateTime.Now.AddSeconds(60); vordruck == null && DateTime.Now < bis; Thread.Sleep(300))
			{
				imDialog();
				// lud die Liste gerade neu, fand „Drucken“ keine Zeile mit Häkchen: noch einmal, wenn sie wieder steht
				Predicate<string> ohneHaekchen = m => m != null && m.StartsWith("Sie können nur Datensätze drucken");
				if (meldungen.Exists(ohneHaekchen) && programm.Lauf.ImFenster("EigenueberweisungTagesliste", Eintraege, argument: nummer) != null
					&& meldungen.RemoveAll(ohneHaekchen) > 0)
					programm.Lauf.ImFenster("EigenueberweisungTagesliste", AnkreuzenUndDrucken, nurAnstossen: true, argument: nummer + ";" + konto);
				vordruck = PrintManager.DruckTests.Druckausgabe(beginn, "Rechnungs-Nr.: " + nummer);
			}
			programm.Lauf.ImFenster("EigenueberweisungTagesliste", Schliessen, nurAnstossen: true);
			programm.Geschlossen("EigenueberweisungTagesliste");
			Assert.True(vordruck != null, "kein Vordruck. Meldungen: " + string.Join(" | ", meldungen.Concat(programm.Lauf.Meldungen())));
			foreach (string zeile in new[] { "Dokument.Spezialdaten.VZweck1 = Rechnungs-Nr.: " + nummer, "TZahlungsverkehrVorgang.EIBAN = DE89370400440532013000", "TZahlungsverkehrVorgang.Betrag = 226" })
				Assert.True(vordruck.Contains(zeile + "\n"), zeile + " fehlt im Vordruck:\n" + vordruck);
		}
	}
}
