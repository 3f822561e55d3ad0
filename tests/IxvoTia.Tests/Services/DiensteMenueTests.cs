using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.Tests.Framework;
using static IxvoTia.Tests.Framework.ImPlugin;
using Xunit;

namespace IxvoTia.Tests.Services
{
	/// <summary>
	/// Die Dienste im laufenden Programm hinter der Lizenz: Wörterbuchpflege aus dem Hauptmenü (Grundeinstellungen), Rechtschreibung im
	/// Brief der Korrespondenz, Filterfenster über der Adressliste.
	/// </summary>
	[Collection("Programm")]
	public class DiensteMenueTests : IDisposable
	{
		private readonly HinterDerLizenz programm;
		public DiensteMenueTests(HinterDerLizenz programm) { this.programm = programm; }

		/// <summary>Was ein Test offen ließ, wird geschlossen (sonst bliebe das Hauptmenü für die folgenden Tests blockiert).</summary>
		public void Dispose() => programm.Aufraeumen("MessageBoxForm", "SpellDicMaintenance", "KorrespondenzDiskret", "PersonVerwaltung");

		/// <summary>Die Wörter im Raster der Pflege (okGrid1), wie es sie aus dem Wörterbuch liest.</summary>
		private static string Woerter(Form pflege)
		{
			var raster = (DataGridView)Feld(pflege, "okGrid1");
			return "|" + string.Join("|", raster.Rows.Cast<DataGridViewRow>().Select(r => (r.DataBoundItem as DataRowView)?[0])) + "|";
		}

		/// <summary>Im Brief: Text (Argument) in den Editor und die Rechtschreibprüfung eingeschaltet (der Editor holt KIT.Tools.Services).</summary>
		private static string PruefungEin(Form brief)
		{
			object editor = Feld(brief, "Editor");
			((Control)editor.GetType().GetField("RtfBox").GetValue(editor)).Text = Programmlauf.Argument;
			((dynamic)Feld(editor, "BtnSpellCheck")).Checked = true;
			return null;
		}

		/// <summary>Die markierten Wörter des Editors; das letzte angeklickt, dahinter nach „/“ seine Vorschläge.</summary>
		private static string Markiert(Form brief)
		{
			object editor = Feld(brief, "Editor");
			dynamic fehler = Feld(editor, "LBPossibleErrors"), vorschlaege = Feld(editor, "LBSuggestion");
			if (fehler.Items.Count == 0)
				return "";
			fehler.SelectedIndex = fehler.Items.Count - 1;
			editor.GetType().GetMethod("LBPossibleErrors_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { null, null });
			return string.Join("|", ((System.Collections.IEnumerable)fehler.Items).Cast<object>().Select(f => (string)fehler.GetItemText(f)))
				+ "/" + string.Join("|", ((System.Collections.IEnumerable)vorschlaege.Items).Cast<object>().Select(v => (string)vorschlaege.GetItemText(v)));
		}

		/// <summary>„Brief (neu)“ aus dem Menü, Text eingegeben und geprüft: was der Editor markiert (bis 30 s); der Brief wird ohne Speichern geschlossen.</summary>
		private string BriefGeprueft(string text)
		{
			programm.Lauf.MenueeintragOeffnen("Brief (neu)");
			programm.Lauf.ImFenster("KorrespondenzDiskret", PruefungEin, argument: text);
			string markiert = "";
			for (DateTime bis = DateTime.Now.AddSeconds(30); markiert == "" && DateTime.Now < bis; Thread.Sleep(300))
				markiert = programm.Lauf.ImFenster("KorrespondenzDiskret", Markiert);
			programm.Lauf.ImFenster("KorrespondenzDiskret", Verwerfen, nurAnstossen: true);
			programm.Geschlossen("KorrespondenzDiskret");
			return markiert;
		}

		/// <summary>Schließt den Brief ohne Speichern (Abbrechen).</summary>
		private static string Verwerfen(Form f)
		{
			f.DialogResult = DialogResult.Cancel;
			f.Close();
			return null;
		}

		/// <summary>
		/// In der Pflege, sobald ihr Raster die Wörter des Wörterbuchs zeigt: das Argument in die neue Zeile des Rasters getippt (wie ein
		/// Benutzer: Zelle der neuen Zeile, Eingabe, Eingabe beendet), danach mit „Schließen“ geschlossen.
		/// </summary>
		private static string WortAufnehmen(Form pflege)
		{
			if (!Woerter(pflege).Contains("|Rechnung|"))
				return null;
			var raster = Sichtbar((DataGridView)Feld(pflege, "okGrid1"));
			raster.CurrentCell = raster[0, raster.NewRowIndex];
			raster.BeginEdit(true);
			Sichtbar(raster.EditingControl).Text = Programmlauf.Argument;
			raster.EndEdit();
			((IButtonControl)Sichtbar((Control)Feld(pflege, "OkButtonClose"))).PerformClick();
			return "aufgenommen";
		}

		/// <summary>
		/// Rechtschreibung im laufenden Programm: im Text eines neuen Briefs (Korrespondenz, Editor mit Prüfung über KIT.Tools.Services
		/// aus Plugins/KIT_Required) sind „anbei“ (fehlt im Wörterbuch) und „Rechnnug“ markiert, zu „Rechnnug“ wird „Rechnung“
		/// vorgeschlagen; die Wörterbuchpflege aus dem Menü zeigt die Wörter des mitgelieferten Wörterbuchs, „anbei“ dort aufgenommen, ist im
		/// nächsten Brief nur noch „Rechnnug“ markiert.
		/// </summary>
		[Fact]
		public void Rechtschreibung_im_Brief_aus_dem_Menü_und_Wort_in_der_Pflege_aufgenommen()
		{
			const string Text = "Sehr geehrte Kunden, anbei die Rechnnug für Ihre Lieferung.";
			string[] vorher = BriefGeprueft(Text).Split('/');
			Assert.Equal("anbei|Rechnnug", vorher[0]);
			Assert.Contains("Rechnung", vorher[1].Split('|'));

			programm.Lauf.MenueeintragOeffnen("Wörterbuch (Rechtschreibung)");
			for (int i = 0; i < 100 && programm.Lauf.ImFenster("SpellDicMaintenance", WortAufnehmen, argument: "anbei") == null; i++)
				Thread.Sleep(300);
			programm.Geschlossen("SpellDicMaintenance");

			Assert.Equal("Rechnnug", BriefGeprueft(Text).Split('/')[0]);
		}

		/// <summary>In der Verwaltung: „Filter bearbeiten...“ im Filtermenü der Hauptliste (wie der Rechtsklick in die Liste es zeigt).</summary>
		private static string FilterBearbeiten(Form verwaltung)
		{
			object liste = ((DataGridView)Feld(verwaltung, "DGVMainPersonenFremd")).DataSource;
			object info = ((System.Collections.IEnumerable)Feld(Feld(verwaltung, "filteredDataSetManager"), "FilterInfos")).Cast<object>()
				.First(i => i.GetType().GetProperty("BindingSource").GetValue(i) == liste);
			dynamic menue = info.GetType().GetProperty("FilterMenu").GetValue(info);
			menue.Items[1].PerformClick();
			return null;
		}

		/// <summary>Im Filterfenster: erste Zeile „Feld gleich Wert“ (Argument „Feld|Wert“), Feld und Vergleich in ihren Auswahlspalten
		/// gewählt, dann „Anwenden“.</summary>
		private static string FilterAnwenden(Form filter)
		{
			string[] eingabe = Programmlauf.Argument.Split('|');
			((dynamic)Feld(filter, "CmdClearFilter")).PerformExecute();
			var raster = Sichtbar((DataGridView)Feld(filter, "OkDGVExtended"));
			FilterWaehlen(raster, "ColumnColumn", eingabe[0]);
			FilterWaehlen(raster, "OperationColumn", "gleich");
			((dynamic)Feld(filter, "FilterEditorSession")).FilterParts[0].Value = eingabe[1];
			((dynamic)Feld(filter, "CmdExecute")).PerformExecute();
			return null;
		}

		/// <summary>Die Schaltfläche „Schließen“ des Filterfensters (es verbirgt sich; die Liste ist wieder frei).</summary>
		private static string FilterSchliessen(Form filter)
		{
			((dynamic)Feld(filter, "CmdClose")).PerformExecute();
			return null;
		}

		/// <summary>Firma|Ort der Zeilen, die die Hauptliste der Verwaltung zeigt.</summary>
		private static string Gezeigt(Form verwaltung) => string.Join(",", ((DataGridView)Feld(verwaltung, "DGVMainPersonenFremd")).Rows.Cast<DataGridViewRow>()
			.Where(r => !r.IsNewRow).Select(r => ((DataRowView)r.DataBoundItem)["_v_f_Firma"] + "|" + ((DataRowView)r.DataBoundItem)["_v_f_Ort"]));

		/// <summary>Die Vorwahl über der Liste (Argument: ihr Index), wie ihre Auswahl sie wählt.</summary>
		private static string Vorwahl(Form verwaltung)
		{
			Sichtbar(((IxvoTia.Wo5.GUITools.OKPreselectBar)Feld(verwaltung, "OkPreselectBarMaster")).OkComboBoxPreselect).SelectedIndex = int.Parse(Programmlauf.Argument);
			return null;
		}

		/// <summary>Nach dem Neuladen der Liste: ein Meldungsfenster („Dialog: …“) oder die gezeigten Zeilen, sobald sie die erwartete
		/// Firma (Argument, leer: keine Zeile) zeigt.</summary>
		private static string NeuGeladen(Form verwaltung)
		{
			if (Application.OpenForms.Cast<Form>().FirstOrDefault(d => d != verwaltung && d.Visible && d.Modal) is Form dialog)
				return "Dialog: " + dialog.Text;
			string gezeigt = Gezeigt(verwaltung);
			return (bool)verwaltung.GetType().GetProperty("InitFinished", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(verwaltung) && !(bool)Feld(verwaltung, "IsFininshingInit")
				&& (string.IsNullOrEmpty(Programmlauf.Argument) ? gezeigt.Length == 0 : gezeigt.Contains(Programmlauf.Argument)) ? "geladen" : null;
		}

		/// <summary>
		/// Filter im laufenden Programm: „Adressen (verwalten)“ zeigt die Kunden; „Filter bearbeiten...“ aus dem Filtermenü der Liste
		/// öffnet das Filterfenster (KIT.Filterfenster.DataTable); „Ort gleich Filterstadt“ über die Auswahlspalten gewählt (die Beschreibung der
		/// Liste nannte kein Feld mit dem Zeichen des Filterfensters, die Auswahl war leer), angewandt und „Schließen“, zeigt die Liste nur noch die
		/// beiden Kunden aus Filterstadt.
		/// </summary>
		[Fact]
		public void Filter_der_Adressliste_aus_dem_Menü()
		{
			using (var db = IxvoTia.OfficeKit.Data.DbAccessHelpers.New("Test", programm.Lauf.MandantDb, IxvoTia.OfficeKit.Data.DataBaseTypes.SqlServer))
				foreach (string[] kunde in new[] { new[] { "Filter Eins GmbH", "Filterstadt" }, new[] { "Filter Zwei KG", "Anderswo" }, new[] { "Filter Drei AG", "Filterstadt" } })
					db.InsertData("TPerson", new[] { "PersonTyp_FixedChoiceID", "Firma", "Ort", "Geloescht" }, new object[] { 1, kunde[0], kunde[1], false }, true, false);
			programm.Lauf.MenueeintragOeffnen("Adressen (verwalten)");
			string gezeigt = "";
			for (DateTime bis = DateTime.Now.AddSeconds(30); !gezeigt.Contains("Filter Zwei KG") && DateTime.Now < bis; Thread.Sleep(300))
				gezeigt = programm.Lauf.ImFenster("PersonVerwaltung", Gezeigt);
			Assert.Contains("Filter Zwei KG|Anderswo", gezeigt);

			programm.Lauf.ImFenster("PersonVerwaltung", FilterBearbeiten, nurAnstossen: true);
			programm.Lauf.ImFenster("Filter", FilterAnwenden, TimeSpan.FromSeconds(30), argument: "Ort|Filterstadt");
			programm.Lauf.ImFenster("Filter", FilterSchliessen, nurAnstossen: true);
			Assert.Equal("Filter Eins GmbH|Filterstadt,Filter Drei AG|Filterstadt", programm.Lauf.ImFenster("PersonVerwaltung", Gezeigt));

			// Die Vorwahl „Keine Fremdadressen“ lädt die Liste leer, „Alle Fremdadressen“ wieder mit den Kunden, beides ohne Meldung (beim
			// Neuladen war die Quelle der Grids null: NullReferenceException aus dem Anzeigen der Detaildaten).
			programm.Lauf.ImFenster("PersonVerwaltung", Vorwahl, nurAnstossen: true, argument: "1");
			Assert.Equal("geladen", programm.Warten("PersonVerwaltung", NeuGeladen, ""));
			programm.Lauf.ImFenster("PersonVerwaltung", Vorwahl, nurAnstossen: true, argument: "0");
			Assert.Equal("geladen", programm.Warten("PersonVerwaltung", NeuGeladen, "Filter Zwei KG"));
			programm.Lauf.ImFenster("PersonVerwaltung", Schliessen, nurAnstossen: true);
			programm.Geschlossen("PersonVerwaltung");
		}
	}
}
