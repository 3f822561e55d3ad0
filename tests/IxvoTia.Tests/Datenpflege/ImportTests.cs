using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.ImportFramework;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.Tests.Framework;
using SimmoTech.Utils.Data;
using Xunit;

namespace IxvoTia.Tests.Datenpflege
{
	/// <summary>
	/// Datenpflege (009) hinter der Lizenz wie die Tests der freien Berechnungsliste (Testlizenz des Programms, Benutzer 1,
	/// Mandant aus dem Erststart); die Masken aus dem Plugin-Ordner, mit dem DataBaseManager des Mandanten.
	/// Import von Personen aus einer CSV-Datei über die Maske ImportPersonen: die Leser des Frameworks gehen über den
	/// Jet-OLE-DB-Treiber, den Mono nicht hat (README); die Datei liest hier <see cref="CsvLeser"/>, alles danach
	/// (Felderzuordnung aus einer Zuordnungsdatei, Prüfung, Abgleich, Schreiben) läuft durch die Maske.
	/// </summary>
	public abstract class DatenpflegeTests
	{
		protected const BindingFlags Intern = BindingFlags.NonPublic | BindingFlags.Instance;
		protected readonly Erststart erst;

		protected DatenpflegeTests(Erststart erst)
		{
			this.erst = erst;
			var lizenz = MainLicense.CreateTestLicense("OF");
			Thread.CurrentPrincipal = (IxvoTia.OfficeKit.OfficeKitPrincipal)typeof(IxvoTia.OfficeKit.OfficeKitPrincipal).GetConstructors(Intern).Single().Invoke(new object[]
				{ new PrincipalAccess.OfficeKitIdentity("Admin", "Test", new byte[] { 1, 2, 3, 4 }, 1, "", "Admin", "", "", "", "", 1, erst.FirmenSchluessel), null, false, "OF_Muster", "Muster", lizenz.Clients_Unfiltered[0].ClientUID, erst.MandantDb, DataBaseTypes.SqlServer, erst.BenutzerDb, DataBaseTypes.SqlServer, lizenz, null });
			typeof(SettingsManager.SettingsDictionaryContainer).GetField("Dictionary", Intern).SetValue(SettingsManager.GetSettings(), new Dictionary<SettingsManager.GlobalSetting, object>());
		}

		/// <summary>Liest eine Datei mit Semikolon als Trennzeichen wie der Textreiber: erste Zeile Spaltennamen (sonst F1, F2 …), Werte als Text.</summary>
		internal sealed class CsvLeser : ImportDataSetReader
		{
			public override FastSerializableDataSet GetDataSet(string file, bool UseHeaders, ref string Sheetname)
			{
				var ds = new FastSerializableDataSet();
				DataTable t = ds.Tables.Add(Sheetname = "import#csv");
				string[] zeilen = File.ReadAllLines(file);
				string[] namen = zeilen[0].Split(';');
				for (int i = 0; i < namen.Length; i++)
					t.Columns.Add(UseHeaders ? namen[i] : "F" + (i + 1), typeof(string));
				foreach (string zeile in zeilen.Skip(UseHeaders ? 1 : 0))
					t.Rows.Add(zeile.Split(';'));
				return ds;
			}

			/// <summary>Statt des Dateidialogs: die Datei des Tests.</summary>
			protected override string GetImportFilePath_Imp(out string DisplaySource) => DisplaySource = Datei;
			public string Datei;
		}

		protected static T Feld<T>(object ziel, string name) => (T)ziel.GetType().GetField(name, Intern).GetValue(ziel);
		private static object Eigenschaft(object ziel, string name) => ziel.GetType().GetProperty(name).GetValue(ziel);

		/// <summary>Öffnet die Maske aus Plugins/KIT_Datenpflege (wie der Plugin-Scanner sie findet) und zeigt sie.</summary>
		protected static Form Oeffnen(string maske, DataBaseManager manager, string namensraum = "IxvoTia.Wo5.Datenpflege")
		{
			var form = (Form)Activator.CreateInstance(Assembly.LoadFrom(Path.Combine(HinterDerLizenz.Testordner, "Plugins", "KIT_Datenpflege", "IxvoTia.Wo5.Datenpflege.dll"))
				.GetType(namensraum + "." + maske, true));
			var init = (PluginHostInfo.PluginInitInfo)typeof(PluginHostInfo.PluginInitInfo).GetConstructors(Intern).Single(k => k.GetParameters().Length == 4)
				.Invoke(new object[] { "KIT", maske, "Allgemein", null });
			((IxvoTia.OfficeKit.GUIBase.BaseForms.KitPluginForm)form).Initialize(init, new FrameworksGlobalObjects { DataBaseManager = manager });
			form.Show();
			Application.DoEvents();
			return form;
		}

		/// <summary>
		/// Öffnet ImportPersonen, liest die Datei, lädt die Zuordnung (Quellspalte -> Zielfeld, * = Abgleichsfeld) und
		/// startet den Import mit der Schaltfläche der Maske; gibt die Meldungen des Imports zurück.
		/// </summary>
		protected List<string> Importieren(string[] zeilen, params string[] zuordnung) =>
			Importieren("ImportPersonen", "OfficeFreund - IMPORTMAPPING PERSON", true, zeilen, zuordnung);

		protected List<string> Importieren(string maskenName, string kopf, bool kopfzeile, string[] zeilen, params string[] zuordnung)
		{
			string datei = Path.Combine(erst.Ordner, Path.GetRandomFileName() + ".csv");
			File.WriteAllLines(datei, zeilen);
			string zuordnungsdatei = datei + ".zuordnung.txt";
			File.WriteAllLines(zuordnungsdatei, new[] { kopf, "", "" }.Concat(zuordnung));
			var meldungen = new List<string>();
			// Die Personentypen (Auswahltabelle; der Erststart legt sie nicht an) und die Mehrwertsteuer, wie sie in den
			// Grundeinstellungen angelegt wird (der Erststart legt keine an).
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
			{
				foreach (var typ in new[] { 1, 3, 5 })
					if (!db.TestExistance("TPersonTyp_FixedChoice", new[] { "PersonTyp_FixedChoiceID" }, typ))
						db.InsertData("TPersonTyp_FixedChoice", new[] { "PersonTyp_FixedChoiceID", "Bezeichnung" }, new object[] { typ, ((IxvoTia.OfficeKit.DataBase.DataTableTyping.TPersonTyp_FixedChoice.ID)typ).ToString() }, false, true);
				if (!db.TestExistance("TArtikelMWSt_FixedChoice", new[] { "ArtikelMWSt_FixedChoiceID" }, 1))
					db.InsertData("TArtikelMWSt_FixedChoice", new[] { "ArtikelMWSt_FixedChoiceID", "Bezeichnung", "Wert", "Geloescht" }, new object[] { 1, "19%", 0.19, false }, false, true);
			}

			using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
			using (var maske = Oeffnen(maskenName, manager))
			{
				object helfer = maske.GetType().GetField("ImportHelper", Intern)?.GetValue(maske) ?? Feld<object>(maske, "DATANORMHelper");
				helfer.GetType().GetProperty("ImportReader").SetValue(helfer, new CsvLeser { Datei = datei });
				helfer.GetType().GetMethod("LoadImportData").Invoke(helfer, new object[] { kopfzeile });
				if (NachDemLaden != null)
				{
					Application.DoEvents();
					NachDemLaden(maske);
				}

				// Die Frage, ob Zeilen mit nicht zuweisbaren Werten doch importiert werden sollen: Nein (ohne sie weiter); die Frage,
				// ob von einer nicht ganz passenden Zuordnung die möglichen Zuordnungen übernommen werden sollen: Ja.
				using (Dialoge(f => { string text = (string)f.GetType().GetField("msgbox_text", Intern).GetValue(f); meldungen.Add(text);
					f.DialogResult = text.Contains("trotzdem importiert") ? DialogResult.No : text.Contains("trotzdem übernommen") ? DialogResult.Yes : DialogResult.OK; }))
				{
					Assert.True(((ImportSession)Eigenschaft(helfer, "Session")).LoadImportMapping(new FileInfo(zuordnungsdatei)));
					Application.DoEvents();
					Feld<IButtonControl>(maske, "BtnImportStarten").PerformClick();
					NachDemImport?.Invoke(maske);
				}
				maske.Close();
			}
			return meldungen;
		}

		/// <summary>Sieht die Maske an, nachdem sie die Datei geladen hat (vor der Zuordnung).</summary>
		protected Action<Form> NachDemLaden;

		/// <summary>Bedient die Maske nach dem ersten Import weiter (vor dem Schließen; ihre Meldungen werden mitgezählt).</summary>
		protected Action<Form> NachDemImport;

		/// <summary>
		/// Behandelt jedes modale Fenster (Meldung), sobald es sichtbar ist, bis zum Dispose; nach 60 s wird ein noch offenes
		/// abgebrochen (kein Test bleibt an einem Dialog stehen).
		/// </summary>
		protected static IDisposable Dialoge(Action<Form> behandeln)
		{
			var uhr = new System.Windows.Forms.Timer { Interval = 100 };
			var dauer = System.Diagnostics.Stopwatch.StartNew();
			uhr.Tick += (s, e) =>
			{
				Form offen = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
				if (offen != null && dauer.Elapsed.TotalSeconds > 60)
					offen.DialogResult = DialogResult.Cancel;
				else if (offen != null)
					behandeln(offen);
			};
			uhr.Start();
			return uhr;
		}
	}

	/// <summary>Die Importe nacheinander in einem Mandanten (jeder Import lädt nur die Zeilen seiner eigenen Zielsätze).</summary>
	[Collection(DatenbankTests.Sammlung)]
	public partial class ImportTests : DatenpflegeTests, IClassFixture<Erststart>
	{
		public ImportTests(Erststart erst) : base(erst) { }

		[Fact]
		public void Personen_aus_CSV_importieren()
		{
			var meldungen = Importieren(new[] { "Name;Vorname;Strasse;PLZ;Ort", "Meier;Anna;Bahnhofstr. 1;10115;Berlin",
				"Schulz;Bernd;Marktplatz 3;20095;Hamburg", "Weber;Clara;Lindenweg 7;80331;München" },
				"*\"Name\" -> \"NachName\":\"\"", "\"Vorname\" -> \"VorName\":\"\"", "\"Strasse\" -> \"Strasse\":\"\"",
				"\"PLZ\" -> \"PLZ\":\"\"", "\"Ort\" -> \"Ort\":\"\"");

			Assert.Equal(new[] { "Von 3 Datensätzen wurden 3 verarbeitet (neu: 3, aktualisiert: 0 )." + Environment.NewLine }, meldungen);
			// Kunden (Personentyp 1) mit ihren Zusätzen, wie die Adressliste (026) sie liest.
			DataTable personen = Db.Tabelle(erst.MandantDb, "SELECT [TPerson].[VorName],[TPerson].[NachName],[TPerson].[Ort],[TPerson].[PersonTyp_FixedChoiceID],[TPersonFremdZusaetze].[PersonPreisGruppe_FixedChoiceID] " +
				"FROM [TPerson] INNER JOIN [TPersonFremdZusaetze] ON [TPersonFremdZusaetze].[PersonID]=[TPerson].[PersonID] WHERE [NachName] IN ('Meier','Schulz','Weber') ORDER BY [NachName]");
			Assert.Equal(new[] { "Anna Meier Berlin 1 1", "Bernd Schulz Hamburg 1 1", "Clara Weber München 1 1" },
				personen.Rows.Cast<DataRow>().Select(r => $"{r[0]} {r[1]} {r[2]} {r[3]} {r[4]}").ToArray());
		}


		[Fact]
		public void Zeile_ohne_Name_meldet_der_Import_und_laesst_sie_aus()
		{
			var meldungen = Importieren(new[] { "Name;Vorname;Ort", "Lang;Eva;Bonn", ";Dora;Köln" },
				"*\"Name\" -> \"NachName\":\"\"", "\"Vorname\" -> \"VorName\":\"\"", "\"Ort\" -> \"Ort\":\"\"");

			// Die Frage der Maske nennt die Spalte der Datei; mit „Nein“ geht der Import ohne die Zeile weiter.
			Assert.Equal(2, meldungen.Count);
			Assert.StartsWith("Im Feld 'Name' existieren Werte, die nicht zugewiesen werden können." + Environment.NewLine + "Betroffen sind hiervon 1 Daten-Zeilen.", meldungen[0]);
			Assert.StartsWith("Von 1 Datensätzen wurden 1 verarbeitet (neu: 1, aktualisiert: 0 ).", meldungen[1]);
			Assert.Equal(new object[] { "Eva" }, Db.Tabelle(erst.MandantDb, "SELECT [VorName] FROM [TPerson] WHERE [VorName] IN ('Eva','Dora')").Rows.Cast<DataRow>().Select(r => r[0]).ToArray());
		}

		[Fact]
		public void Zeile_ohne_Name_und_Firma_laesst_der_Import_aus()
		{
			// Zwei Felder der Zeile sind nicht zuweisbar: zwei Fragen, beide „Nein“; die zweite entfernt dieselbe Zeile noch einmal.
			var meldungen = Importieren(new[] { "Name;Firma;Vorname", "Kern;;Jan", ";;Tom" },
				"*\"Name\" -> \"NachName\":\"\"", "\"Firma\" -> \"Firma\":\"\"", "\"Vorname\" -> \"VorName\":\"\"");

			Assert.Equal(3, meldungen.Count);
			Assert.StartsWith("Von 1 Datensätzen wurden 1 verarbeitet (neu: 1, aktualisiert: 0 ).", meldungen[2]);
			Assert.Equal(new object[] { "Jan" }, Db.Tabelle(erst.MandantDb, "SELECT [VorName] FROM [TPerson] WHERE [VorName] IN ('Jan','Tom')").Rows.Cast<DataRow>().Select(r => r[0]).ToArray());
		}


		[Fact]
		public void Zuordnung_mit_fehlender_Spalte_uebernimmt_die_moeglichen_Zuordnungen()
		{
			// Die Zuordnungsdatei nennt die Spalte „Stadt“, die in der Datei fehlt: die Maske fragt mit ihrer Meldung, ob die
			// möglichen Zuordnungen übernommen werden sollen; mit „Ja“ importiert sie die Person ohne Ort.
			var meldungen = Importieren(new[] { "Name;Vorname", "Roth;Ida" },
				"*\"Name\" -> \"NachName\":\"\"", "\"Vorname\" -> \"VorName\":\"\"", "\"Stadt\" -> \"Ort\":\"\"");

			Assert.Equal(2, meldungen.Count);
			Assert.StartsWith("Fehler bei Übernahme der Zuordnung:" + Environment.NewLine + Environment.NewLine + "Nicht alle Zuordnungen können auf die importierten Daten angewendet werden.", meldungen[0]);
			Assert.StartsWith("Von 1 Datensätzen wurden 1 verarbeitet (neu: 1, aktualisiert: 0 ).", meldungen[1]);
			Assert.Equal(new object[] { "Ida" }, Db.Tabelle(erst.MandantDb, "SELECT [VorName] FROM [TPerson] WHERE [NachName]='Roth'").Rows.Cast<DataRow>().Select(r => r[0]).ToArray());
		}


		[Fact]
		public void Artikel_aus_CSV_importieren()
		{
			var meldungen = Importieren("ImportArtikel", "OfficeFreund - IMPORTMAPPING ARTIKEL", true, new[] { "Nr;Text;Preis;Steuer;Einheit",
				"A-100;Schraube M6;0.50;19%;Stück", "A-200;Dübel 8 mm;0.20;19%;Stück" },
				"*\"Nr\" -> \"Nummer\":\"\"", "\"Text\" -> \"Bezeichnung\":\"\"", "\"Preis\" -> \"VK.Netto1\":\"\"",
				"\"Steuer\" -> \"MWSt\":\"\"", "\"Einheit\" -> \"Einheit\":\"\"");

			Assert.Equal(new[] { "Von 2 Datensätzen wurden 2 verarbeitet (neu: 2, aktualisiert: 0 )." + Environment.NewLine }, meldungen);
			// Wie die Artikelliste (027) sie liest: Artikel mit Verkaufspreis der Preisgruppe 1.
			DataTable artikel = Db.Tabelle(erst.MandantDb, "SELECT [TArtikel].[Nummer],[TArtikel].[Bezeichnung],[TArtikelPreisVK].[Netto],[TArtikelMWSt_FixedChoice].[Wert] FROM [TArtikel] " +
				"INNER JOIN [TArtikelPreisVK] ON [TArtikelPreisVK].[ArtikelID]=[TArtikel].[ArtikelID] AND [TArtikelPreisVK].[ArtikelPreisGruppe_FixedChoiceID]=1 " +
				"INNER JOIN [TArtikelMWSt_FixedChoice] ON [TArtikelMWSt_FixedChoice].[ArtikelMWSt_FixedChoiceID]=[TArtikel].[ArtikelMWSt_FixedChoiceID] WHERE [Nummer] LIKE 'A-%' ORDER BY [Nummer]");
			Assert.Equal(new[] { "A-100 Schraube M6 0.5 0.19", "A-200 Dübel 8 mm 0.2 0.19" },
				artikel.Rows.Cast<DataRow>().Select(r => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1} {2} {3}", r[0], r[1], r[2], r[3])).ToArray());
		}
	
		[Fact]
		public void Artikelimport_zeigt_Mehrwertsteuer_und_Einheit_mit_ihrer_Bezeichnung()
		{
			// Die Auswahlen binden ihre Quelle (mit Spalte „Geloescht“) nach, sobald sie Daten hat; dabei ging DisplayMember
			// verloren, und sie zeigten „System.Data.DataRowView“ statt der Bezeichnung.
			string[] anzeige = null;
			NachDemLaden = maske => anzeige = new[] { Feld<ComboBox>(maske, "MWSt").DisplayMember, Feld<ComboBox>(maske, "Einheit").DisplayMember };
			Importieren("ImportArtikel", "OfficeFreund - IMPORTMAPPING ARTIKEL", true, new[] { "Nr;Text", "A-300;Mutter M6" },
				"*\"Nr\" -> \"Nummer\":\"\"", "\"Text\" -> \"Bezeichnung\":\"\"");

			Assert.Equal(new[] { "Bezeichnung", "Bezeichnung" }, anzeige);
		}

		[Fact]
		public void Artikel_aus_DATANORM_importieren()
		{
			// Sätze der Art A (Artikel) einer DATANORM-Datei: Satzart, Kennzeichen, Artikelnummer, Textkennzeichen, Kurztext 1 und 2,
			// Preiskennzeichen, Preiseinheit, Mengeneinheit, Preis …; ohne Kopfzeile (Spalten F1, F2 …).
			var meldungen = Importieren("ArtikelDATANORM", "OfficeFreund - IMPORTMAPPING DATANORM", false, new[] {
				"A;N;D-300;00;Kupferrohr 15 mm;;1;0;lfm;000001250;;;", "A;N;D-310;00;Kupferbogen 90 Grad;;1;0;Stück;000000380;;;" },
				"*\"F3\" -> \"Nummer\":\"\"", "\"F5\" -> \"Bezeichnung\":\"\"", "\"F9\" -> \"Einheit\":\"\"");

			Assert.Equal(new[] { "Von 2 Datensätzen wurden 2 verarbeitet (neu: 2, aktualisiert: 0 )." + Environment.NewLine }, meldungen);
			// Die neue Mengeneinheit „lfm“ legt der Import als Einheit an.
			DataTable artikel = Db.Tabelle(erst.MandantDb, "SELECT [TArtikel].[Nummer],[TArtikel].[Bezeichnung],[TArtikelEinheit_FixedChoice].[Bezeichnung] FROM [TArtikel] " +
				"INNER JOIN [TArtikelEinheit_FixedChoice] ON [TArtikelEinheit_FixedChoice].[ArtikelEinheit_FixedChoiceID]=[TArtikel].[ArtikelEinheit_FixedChoiceID] WHERE [Nummer] LIKE 'D-%' ORDER BY [Nummer]");
			Assert.Equal(new[] { "D-300 Kupferrohr 15 mm lfm", "D-310 Kupferbogen 90 Grad Stück" },
				artikel.Rows.Cast<DataRow>().Select(r => $"{r[0]} {r[1]} {r[2]}").ToArray());
		}
	
		/// <summary>Ein zweiter Import in derselben Maske ohne „Bestehende Daten aktualisieren“ lässt den schon importierten Artikel unverändert.</summary>
		[Fact]
		public void Zweiter_DATANORM_Import_ohne_Aktualisieren_aktualisiert_nichts()
		{
			NachDemImport = maske =>
			{
				Feld<dynamic>(maske, "ChBestehendeDatenAktualisieren").Checked = false;
				Application.DoEvents();
				Feld<IButtonControl>(maske, "BtnImportStarten").PerformClick();
			};
			var meldungen = Importieren("ArtikelDATANORM", "OfficeFreund - IMPORTMAPPING DATANORM", false, new[] { "A;N;D-330;00;Kupferrohr 22 mm;;1;0;lfm;000001900;;;" },
				"*\"F3\" -> \"Nummer\":\"\"", "\"F5\" -> \"Bezeichnung\":\"\"", "\"F9\" -> \"Einheit\":\"\"");

			// Dazwischen meldet unter Mono das Raster der Zuordnung Fehler (der zweite Start lädt die Zuordnung neu); hier zählt das Ergebnis.
			Assert.StartsWith("Von 1 Datensätzen wurden 1 verarbeitet (neu: 1, aktualisiert: 0 ).", meldungen.First());
			Assert.StartsWith("Es wurden keine Daten importiert.", meldungen.Last());
		}

		[Fact]
		public void Bestand_zweier_Artikel_importieren()
		{
			// Zwei Artikel mit Bestand (5 und 2), in der Gruppe „Alle“, wie die Artikelmaske sie speichert.
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
				foreach (var (id, nummer, bestand) in new[] { (901, "B-1", 5.0), (902, "B-2", 2.0) })
				{
					db.InsertData("TArtikel", new[] { "ArtikelID", "ArtikelTyp_FixedChoiceID", "Nummer", "Bezeichnung" }, new object[] { id, 1, nummer, "Lagerartikel " + nummer }, false, true);
					db.InsertData("TArtikelBestand", new[] { "ArtikelID", "BestandFrei" }, new object[] { id, bestand });
					db.InsertData("TArtikelGruppenZuordnung", new[] { "ArtikelID", "ArtikelGruppe_FixedChoiceID" }, new object[] { id, 1 });
				}

			// Voreinstellung der Maske: die Mengen werden mit dem Bestand verrechnet.
			var meldungen = Importieren("ArtikelBestand", "OfficeFreund - IMPORTMAPPING ARTIKELBESTAND", true, new[] { "Nr;Menge", "B-1;3", "B-2;4" },
				"*\"Nr\" -> \"Artikelnummer\":\"\"", "\"Menge\" -> \"BestandFrei\":\"\"");

			Assert.StartsWith("Von 2 Datensätzen wurden 2 verarbeitet", Assert.Single(meldungen));
			Assert.Equal(new[] { "901 8", "902 6" }, Db.Tabelle(erst.MandantDb, "SELECT [ArtikelID],[BestandFrei] FROM [TArtikelBestand] WHERE [ArtikelID] IN (901,902) ORDER BY [ArtikelID]")
				.Rows.Cast<DataRow>().Select(r => $"{r[0]} {r[1]}").ToArray());
		}

		/// <summary>Führt den Schritt wie an einem deutschen Arbeitsplatz aus (Dezimalkomma), auch im Faden des Imports.</summary>
		private static void Deutsch(Action schritt)
		{
			var vorher = (Thread.CurrentThread.CurrentCulture, System.Globalization.CultureInfo.DefaultThreadCurrentCulture);
			Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.DefaultThreadCurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try { schritt(); }
			finally { (Thread.CurrentThread.CurrentCulture, System.Globalization.CultureInfo.DefaultThreadCurrentCulture) = vorher; }
		}

		/// <summary>Ein Bestand mit Nachkommastelle (2,5) wird an einem deutschen Arbeitsplatz mit dem Bestand (5) verrechnet.</summary>
		[Fact]
		public void Bestand_mit_Dezimalkomma_verrechnen()
		{
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
			{
				db.InsertData("TArtikel", new[] { "ArtikelID", "ArtikelTyp_FixedChoiceID", "Nummer", "Bezeichnung" }, new object[] { 903, 1, "B-3", "Lagerartikel B-3" }, false, true);
				db.InsertData("TArtikelBestand", new[] { "ArtikelID", "BestandFrei" }, new object[] { 903, 5.0 });
				db.InsertData("TArtikelGruppenZuordnung", new[] { "ArtikelID", "ArtikelGruppe_FixedChoiceID" }, new object[] { 903, 1 });
			}

			List<string> meldungen = null;
			Deutsch(() => meldungen = Importieren("ArtikelBestand", "OfficeFreund - IMPORTMAPPING ARTIKELBESTAND", true, new[] { "Nr;Menge", "B-3;2,5" },
				"*\"Nr\" -> \"Artikelnummer\":\"\"", "\"Menge\" -> \"BestandFrei\":\"\""));

			Assert.StartsWith("Von 1 Datensätzen wurden 1 verarbeitet", Assert.Single(meldungen));
			Assert.Equal(7.5, Convert.ToDouble(Db.Tabelle(erst.MandantDb, "SELECT [BestandFrei] FROM [TArtikelBestand] WHERE [ArtikelID]=903").Rows[0][0]));
		}

		/// <summary>Der Steuersatz 0.19 ist an einem deutschen Arbeitsplatz der vorhandene Satz von 19 % (kein neuer von 1900 %), im CSV- wie im DATANORM-Import.</summary>
		[Fact]
		public void Steuersatz_mit_Dezimalpunkt_ist_der_vorhandene_Satz()
		{
			Deutsch(() =>
			{
				Importieren("ImportArtikel", "OfficeFreund - IMPORTMAPPING ARTIKEL", true, new[] { "Nr;Text;Steuer", "A-300;Mutter M6;0.19" },
					"*\"Nr\" -> \"Nummer\":\"\"", "\"Text\" -> \"Bezeichnung\":\"\"", "\"Steuer\" -> \"MWSt\":\"\"");
				Importieren("ArtikelDATANORM", "OfficeFreund - IMPORTMAPPING DATANORM", false, new[] { "A;N;D-320;00;Muffe 15 mm;;1;0;Stück;000000120;0.19;;" },
					"*\"F3\" -> \"Nummer\":\"\"", "\"F5\" -> \"Bezeichnung\":\"\"", "\"F11\" -> \"MWSt\":\"\"");
			});

			DataTable artikel = Db.Tabelle(erst.MandantDb, "SELECT [TArtikel].[Nummer],[TArtikelMWSt_FixedChoice].[Wert] FROM [TArtikel] INNER JOIN [TArtikelMWSt_FixedChoice] " +
				"ON [TArtikelMWSt_FixedChoice].[ArtikelMWSt_FixedChoiceID]=[TArtikel].[ArtikelMWSt_FixedChoiceID] WHERE [Nummer] IN ('A-300','D-320') ORDER BY [Nummer]");
			Assert.Equal(new[] { "A-300 0.19", "D-320 0.19" },
				artikel.Rows.Cast<DataRow>().Select(r => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}", r[0], r[1])).ToArray());
		}
	}
}
