using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace IxvoTia.Tests.Finanzamt
{
	/// <summary>
	/// Der Datenexport für die Steuerprüfung (007 FinanzamtExport, "KIT.Finanzamt.Export") hinter der Lizenz, seine Regeln (der Export
	/// selbst aus dem Hauptmenü: FinanzamtMenueTests): Daten
	/// über die Datenschicht des Programms erfasst, Export über den Knopf des Fensters; die Dialoge (Beschreibungen,
	/// Speicherorte, Meldung) beantwortet <see cref="Dialoge"/> wie ein Benutzer.
	/// </summary>
	[Collection("Finanzamt")]
	public class FinanzamtExportTests : IClassFixture<FinanzamtSitzung>
	{
		private readonly FinanzamtSitzung sitzung;
		public FinanzamtExportTests(FinanzamtSitzung sitzung) { this.sitzung = sitzung; }

		private string Datei(string name) => Path.Combine(sitzung.Ordner, Path.GetRandomFileName(), name);

		private static Dictionary<string, string> Entpacken(string zip)
		{
			using (ZipArchive archiv = ZipFile.OpenRead(zip))
				return archiv.Entries.ToDictionary(e => e.FullName, e => new StreamReader(e.Open()).ReadToEnd());
		}

		[Fact]
		public void Export_ini_mit_den_im_Editor_geänderten_Beschreibungen_wird_dort_geschrieben_wo_der_Benutzer_es_wählt()
		{
			sitzung.Erfassen(kunden: 1);
			string zip = Datei("Finanzamt.zip"), ini = Datei("Beschreibungen.ini");
			sitzung.Exportieren(volleLizenz: true, zip, ini, (tabelle, spalte) => tabelle == "TArtikel" && spalte == "Nummer" ? "Artikelnummer" : null);

			string[] zeilen = File.ReadAllLines(ini);
			Assert.Contains("TPerson=Personen: Kunden, Lieferanten und eigene Daten", zeilen);
			Assert.Contains("TConfigData=-", zeilen);
			Assert.Contains("Nummer=Artikelnummer", zeilen.SkipWhile(z => z != "[TArtikel]").TakeWhile(z => z.Length > 0));
			Assert.Contains("PersonID_Eigen=-", zeilen.SkipWhile(z => z != "[TVorgang]").TakeWhile(z => z.Length > 0));
			Assert.Contains("<Name>Nummer</Name><Description>Artikelnummer</Description>", Entpacken(zip)["index.xml"]);
		}

		[Fact]
		public void Testlizenz_exportiert_höchstens_fünf_Zeilen_je_Tabelle()
		{
			sitzung.Erfassen(kunden: 7);
			string zip = Datei("Finanzamt.zip");
			sitzung.Exportieren(volleLizenz: false, zip, Datei("Export.ini"));

			Assert.Equal(1 + 5, Entpacken(zip)["TPerson.csv"].Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Length);
		}

		[Fact]
		public void Ohne_gültige_Eigendaten_meldet_der_Export_seinen_Fehler_und_schreibt_kein_Zip()
		{
			sitzung.Erfassen(kunden: 1, eigendatenGewaehlt: false);
			string zip = Datei("Finanzamt.zip");
			var dialoge = sitzung.Exportieren(volleLizenz: true, zip, Datei("Export.ini"));

			Assert.EndsWith("\r\n\r\nDer IDEA Export ist fehlgeschlagen.\r\nWeitere Infos finden Sie im Logbuch.", Assert.Single(dialoge.Meldungen));
			Assert.Empty(dialoge.Dateidialoge);
			Assert.False(File.Exists(zip));
		}
	}

	/// <summary>
	/// Beantwortet die Dialoge des Exports auf dem Zeitgeber der Oberfläche: im Editor der Beschreibungen trägt
	/// Beschreibung(tabelle, spalte) Texte ein (null: unverändert) und übernimmt; im Speichern-Dialog der Pfad nach
	/// dessen Titel; Meldungen werden gemerkt und geschlossen.
	/// </summary>
	public sealed class Dialoge : IDisposable
	{
		private const BindingFlags Intern = BindingFlags.NonPublic | BindingFlags.Instance;
		public readonly List<string> Meldungen = new List<string>(), Dateidialoge = new List<string>();
		private readonly Timer zeitgeber = new Timer { Interval = 100 };

		public Dialoge(Form fenster, Func<string, string> pfadFuerTitel, Func<string, string, string> beschreibung)
		{
			string lizenzstatus = fenster.Controls["rtbInfo"].Text;
			zeitgeber.Tick += (s, e) =>
			{
				// Hat das Fenster seinen Lizenzhinweis gezeigt, klickt der Benutzer "Exportieren".
				if (fenster.Visible && fenster.Enabled && fenster.Controls["rtbInfo"].Text != lizenzstatus && Meldungen.Count == 0 && Dateidialoge.Count == 0)
				{
					lizenzstatus = null;
					fenster.BeginInvoke(new Action(((Button)fenster.Controls["btnExport"]).PerformClick));
				}
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != fenster && f.Visible).ToArray())
				{
					if (f.GetType().Name == "Editor")
					{
						var tabelle = (DataGridView)f.Controls.Cast<Control>().Single(c => c is DataGridView);
						foreach (DataGridViewRow zeile in tabelle.Rows)
						{
							string text = beschreibung?.Invoke((string)zeile.Cells[0].Value, (string)zeile.Cells[1].Value);
							if (text != null)
								zeile.Cells[2].Value = text;
						}
						((IButtonControl)f.AcceptButton).PerformClick();
					}
					else if (f.GetType().Name == "DialogForm")
					{
						object dialog = f.GetType().GetField("owner", Intern).GetValue(f);
						Dateidialoge.Add(f.Text);
						((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Intern).GetValue(dialog)).Text = pfadFuerTitel(f.Text);
						((Button)typeof(FileDialog).GetField("openSaveButton", Intern).GetValue(dialog)).PerformClick();
					}
					else if (f.GetType().Name == "MessageBoxForm")
					{
						// Fragen beantwortet der Benutzer mit Nein.
						Meldungen.Add((string)f.GetType().GetField("msgbox_text", Intern).GetValue(f));
						f.DialogResult = DialogResult.No;
					}
				}
			};
			zeitgeber.Start();
		}

		public void Dispose() => zeitgeber.Dispose();
	}
}
