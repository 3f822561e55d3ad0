using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugins.Services;
using IxvoTia.Tests.Framework;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.GUITools.Controls.OKRichTextEditor;
using Xunit;

namespace IxvoTia.Tests.Services
{
	/// <summary>
	/// Angemeldet (vorläufig, bis die gemeinsame Vorrichtung hinter der Lizenz da ist): Mandant aus dem Erststart mit der
	/// Testlizenz des Programms; die Rechtschreibung kommt vom Dienst KIT.Tools.Services, das Wörterbuch aus 014_IxvoTia/Spelling.
	/// </summary>
	[Collection(DatenbankTests.Sammlung)]
	public class RechtschreibungTests : IDisposable
	{
		private const BindingFlags Intern = BindingFlags.NonPublic | BindingFlags.Instance;
		private readonly Erststart erst = new Erststart();

		public RechtschreibungTests()
		{
			Angemeldet.Als(erst);
		}

		public void Dispose() => erst.Dispose();

		/// <summary>Das Textfeld mit eingeschalteter Prüfung: die markierten Wörter und die Vorschläge zum letzten.</summary>
		private static (string[] Markiert, string[] Vorschlaege) Pruefen(string text)
		{
			using (var form = new Form())
			using (var editor = new OKRichTextEditorLight())
			{
				form.Controls.Add(editor);
				form.Show();
				// Wie OKRichTextEditorLight den Dienst holt (SpellingService.CreateService über KIT.Tools.Services).
				typeof(OKRichTextEditorLight).GetField("_Speller", Intern).SetValue(editor, KitService.GetService<ISpellingService>(new WindowingServices()));
				editor.RtfBox.Text = text;
				((OKCheckButton)typeof(OKRichTextEditorLight).GetField("BtnSpellCheck", Intern).GetValue(editor)).Checked = true;
				Application.DoEvents();

				var fehler = (OKListBox)typeof(OKRichTextEditorLight).GetField("LBPossibleErrors", Intern).GetValue(editor);
				var vorschlaege = (OKListBox)typeof(OKRichTextEditorLight).GetField("LBSuggestion", Intern).GetValue(editor);
				fehler.SelectedIndex = fehler.Items.Count - 1;
				typeof(OKRichTextEditorLight).GetMethod("LBPossibleErrors_Click", Intern).Invoke(editor, new object[] { null, null });
				return (fehler.Items.Cast<object>().Select(f => fehler.GetItemText(f)).ToArray(),
					vorschlaege.Items.Cast<object>().Select(v => vorschlaege.GetItemText(v)).ToArray());
			}
		}

		[Fact]
		public void Falsch_geschriebenes_Wort_wird_markiert_mit_Vorschlag_und_nach_der_Wörterbuchpflege_nicht_mehr()
		{
			const string Text = "Sehr geehrte Kunden, anbei die Rechnnug für Ihre Lieferung.";
			var vorher = Pruefen(Text);
			Assert.Equal(new[] { "anbei", "Rechnnug" }, vorher.Markiert);
			Assert.Contains("Rechnung", vorher.Vorschlaege);

			// Wörterbuchpflege: neue Zeile "anbei" im Raster, mit OK schließen.
			using (var pflege = new IxvoTia.Wo5.Tools.SpellDicMaintenance())
			{
				pflege.Show();
				var raster = (OKGrid)pflege.GetType().GetField("okGrid1", Intern).GetValue(pflege);
				raster.DataSource.GetAttachedDataTable().Rows.Add("anbei");
				pflege.DialogResult = DialogResult.OK;
				pflege.Close();
			}

			Assert.Equal(new[] { "Rechnnug" }, Pruefen(Text).Markiert);
		}
	}
}
