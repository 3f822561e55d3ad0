using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.DataBase;
using Xunit;

namespace IxvoTia.Tests.Framework
{
	/// <summary>
	/// Die DataSet-Beschreibungen, die der Build aus &lt;Teil&gt;/DataSets/*.xml macht (tools/DataSetDefinitionen), liest der
	/// DataBaseManager über ihre Adresse in die Tabellen und Beziehungen ihrer Quelle.
	/// </summary>
	[Collection(DatenbankTests.Sammlung)]
	public class DataSetBeschreibungTests : IClassFixture<Erststart>
	{
		private readonly Erststart erst;
		public DataSetBeschreibungTests(Erststart erst) { this.erst = erst; }

		/// <summary>Jede Beschreibung der Quelle: ihre Tabellen, die Spalten ihrer SELECTs und ihre Beziehungen (privateDetail und Choice umgedreht).</summary>
		[Fact]
		public void Beschreibungen_aus_dem_Build_ergeben_Tabellen_und_Beziehungen_ihrer_Quelle()
		{
			string wurzel = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
			XElement quelle = XDocument.Load(Path.Combine(wurzel, "framework/IxvoTia.WinOfficePro5.DataBase/DataSets/BenutzerVerwaltung.xml")).Root;
			var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.BenutzerDb);
			foreach (XElement beschreibung in quelle.Elements("DataSet"))
			{
				var daten = manager.GetDataSet($"grid://localhost/{(string)quelle.Attribute("Ordner")}/{(string)beschreibung.Attribute("ID")}", CONST_LITERAL.TRUE_BOOL, SORT.Empty, null);
				XElement[] tabellen = beschreibung.Elements("Table").ToArray();
				Assert.Equal(tabellen.Select(t => (string)t.Attribute("Name")).OrderBy(n => n), daten.Tables.Cast<DataTable>().Select(t => t.TableName).OrderBy(n => n));
				foreach (XElement t in tabellen)
					Assert.Equal(Regex.Matches((string)t.Element("Select"), @"\]\.\[(\w+)\](?: AS \[(\w+)\])?").Cast<Match>().Select(m => m.Groups[2].Success ? m.Groups[2].Value : m.Groups[1].Value),
						daten.Tables[(string)t.Attribute("Name")].Columns.Cast<DataColumn>().Select(c => c.ColumnName));

				var erwartet = tabellen.SelectMany(t => t.Elements("Relation").Select(r => (string)r.Attribute("Type") != "sharedDetail"
					? ((string)r.Attribute("Name"), (string)r.Attribute("Child"), (string)r.Attribute("ChildKey"), (string)t.Attribute("Name"), (string)r.Attribute("Key"))
					: ((string)r.Attribute("Name"), (string)t.Attribute("Name"), (string)r.Attribute("Key"), (string)r.Attribute("Child"), (string)r.Attribute("ChildKey"))));
				Assert.Equal(erwartet.OrderBy(r => r.Item1), daten.Relations.Cast<DataRelation>().Select(r => (r.RelationName, r.ParentTable.TableName,
					r.ParentColumns.Single().ColumnName, r.ChildTable.TableName, r.ChildColumns.Single().ColumnName)).OrderBy(r => r.Item1));
			}
		}

		/// <summary>Der Tabellenbaum der Fabrik: ein Vorfahr, der nur über den zweiten Elternknoten erreicht wird, wird gefunden (so schließt keine Beziehung unbemerkt einen Kreis).</summary>
		[Fact]
		public void Vorfahr_ueber_den_zweiten_Elternknoten_wird_gefunden()
		{
			Type knoten = typeof(DataBaseManager).GetNestedType("DataSetFactory", BindingFlags.NonPublic).GetNestedType("TreeNode", BindingFlags.NonPublic);
			object vorfahr = Activator.CreateInstance(knoten), erster = Activator.CreateInstance(knoten), zweiter = Activator.CreateInstance(knoten), kind = Activator.CreateInstance(knoten);
			IList Eltern(object k) => (IList)knoten.GetField("Parents").GetValue(k);
			Eltern(kind).Add(erster);
			Eltern(kind).Add(zweiter);
			Eltern(zweiter).Add(vorfahr);
			Assert.Equal(true, knoten.GetMethod("IsAncestorOf", new[] { knoten }).Invoke(vorfahr, new[] { kind }));
		}

		/// <summary>
		/// Eine Choice-Beziehung (Artikel.KategorieID auf Kategorie.ID): wer sich am ReferenceIdChanged des Auswahlobjekts
		/// anmeldet, hört, wenn die Auswahl eine andere Kategorie in den Artikel schreibt.
		/// </summary>
		[Fact]
		public void Auswahlobjekt_meldet_die_geänderte_Referenz()
		{
			var daten = new SimmoTech.Utils.Data.FastSerializableDataSet { DataSetName = "Auswahltest" };
			DataTable kategorie = daten.Tables.Add("Kategorie"), artikel = daten.Tables.Add("Artikel");
			kategorie.PrimaryKey = new[] { kategorie.Columns.Add("ID", typeof(int)) };
			kategorie.Columns.Add("Name", typeof(string));
			artikel.PrimaryKey = new[] { artikel.Columns.Add("ID", typeof(int)) };
			daten.Relations.Add("Kategorie_Artikel", kategorie.Columns["ID"], artikel.Columns.Add("KategorieID", typeof(int)));
			kategorie.Rows.Add(1, "Werkzeug");
			kategorie.Rows.Add(2, "Holz");
			artikel.Rows.Add(7, 1);

			var bo = IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase.BusinessClassFactory(artikel, typeof(IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase), 0);
			var auswahl = (IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase.ChoiceBusinessObject)bo.GetType().GetProperty("KategorieID").GetValue(bo);
			int gemeldet = 0;
			auswahl.ReferenceIdChanged += (s, e) => gemeldet++;
			auswahl.ChoiceIndex = 1;
			Assert.Equal(2, artikel.Rows[0]["KategorieID"]);
			Assert.Equal(1, gemeldet);
		}

		/// <summary>
		/// Eine Choice-Beziehung auf eine Textspalte außerhalb des Primärschlüssels (Kunde.Land "DE" auf Land.Kürzel): das
		/// Auswahlobjekt wählt das Land "DE"; vorher stand der Wert ungequotet im Filter, der daran warf.
		/// </summary>
		[Fact]
		public void Auswahlobjekt_über_eine_Textspalte_wählt_die_Zeile_des_Werts()
		{
			var daten = new SimmoTech.Utils.Data.FastSerializableDataSet { DataSetName = "Auswahltexttest" };
			DataTable land = daten.Tables.Add("Land"), kunde = daten.Tables.Add("Kunde");
			land.PrimaryKey = new[] { land.Columns.Add("ID", typeof(int)) };
			kunde.PrimaryKey = new[] { kunde.Columns.Add("ID", typeof(int)) };
			daten.Relations.Add("Land_Kunde", land.Columns.Add("Kürzel", typeof(string)), kunde.Columns.Add("Land", typeof(string)));
			land.Rows.Add(1, "AT");
			land.Rows.Add(2, "DE");
			kunde.Rows.Add(7, "DE");

			var bo = IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase.BusinessClassFactory(kunde, typeof(IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase), 0);
			Assert.Equal(1, ((IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase.ChoiceBusinessObject)bo.GetType().GetProperty("Land").GetValue(bo)).ChoiceIndex);
			Assert.Equal("DE", kunde.Rows[0]["Land"]);
		}

		/// <summary>
		/// Eine Tabelle, deren Primärschlüssel zugleich Fremdschlüssel ist (Kundendaten.KundeID auf Kunde.ID): ihr Typ wird
		/// erzeugt und liest den Kunden; vorher blieb die Eigenschaft für das Schlüsselattribut null und das Erzeugen warf.
		/// </summary>
		[Fact]
		public void Typ_einer_Tabelle_mit_Fremdschlüssel_als_Primärschlüssel_wird_erzeugt()
		{
			var daten = new SimmoTech.Utils.Data.FastSerializableDataSet { DataSetName = "Schlüsseltest" };
			DataTable kunde = daten.Tables.Add("Kunde"), kundendaten = daten.Tables.Add("Kundendaten");
			kunde.PrimaryKey = new[] { kunde.Columns.Add("ID", typeof(int)) };
			kundendaten.PrimaryKey = new[] { kundendaten.Columns.Add("KundeID", typeof(int)) };
			daten.Relations.Add("Kunde_Kundendaten", kunde.Columns["ID"], kundendaten.Columns["KundeID"]);
			kunde.Rows.Add(4);
			kunde.Rows.Add(5);
			kundendaten.Rows.Add(5);

			var bo = IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase.BusinessClassFactory(kundendaten, typeof(IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase), 0);
			Assert.Equal(1, ((IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase.ChoiceBusinessObject)bo.GetType().GetProperty("KundeID").GetValue(bo)).ChoiceIndex);
		}

		/// <summary>
		/// Ein neues Geschäftsobjekt (BusinessClassFactoryNew) auf einer Tabelle mit zwei Pflichtspalten ohne Vorgabe: die neue
		/// Zeile kommt erst mit den Vorgaben aller Spalten in die Tabelle; vorher wurde sie nach der ersten gesetzten Spalte
		/// angehängt und das Anhängen warf für die zweite (NoNullAllowedException).
		/// </summary>
		[Fact]
		public void Neues_Geschäftsobjekt_legt_die_Zeile_mit_allen_Pflichtspalten_an()
		{
			var daten = new SimmoTech.Utils.Data.FastSerializableDataSet { DataSetName = "Neuanlagetest" };
			DataTable position = daten.Tables.Add("Position");
			DataColumn id = position.Columns.Add("ID", typeof(int));
			id.AutoIncrement = true;
			position.PrimaryKey = new[] { id };
			position.Columns.Add("Bezeichnung", typeof(string)).AllowDBNull = false;
			position.Columns.Add("Menge", typeof(decimal)).AllowDBNull = false;

			var bo = IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase.BusinessClassFactoryNew(position, typeof(IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase));
			Assert.Equal(string.Empty, bo.GetType().GetProperty("Bezeichnung").GetValue(bo));
			DataRow zeile = Assert.Single(position.Rows.Cast<DataRow>());
			Assert.Equal(0m, zeile["Menge"]);
		}

		/// <summary>
		/// Ein neues Geschäftsobjekt auf einer leeren Tabelle, deren Schlüssel (int) nicht hochzählt: die erste Zeile bekommt
		/// den Schlüssel 1; vorher las getUnique die Zeile -1 und warf.
		/// </summary>
		[Fact]
		public void Neues_Geschäftsobjekt_in_leerer_Tabelle_nummeriert_den_Schlüssel()
		{
			var daten = new SimmoTech.Utils.Data.FastSerializableDataSet { DataSetName = "Erstanlagetest" };
			DataTable lager = daten.Tables.Add("Lager");
			lager.PrimaryKey = new[] { lager.Columns.Add("Nr", typeof(int)) };

			var bo = IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase.BusinessClassFactoryNew(lager, typeof(IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase));
			Assert.Equal(1, bo.GetType().GetProperty("Nr").GetValue(bo));
			Assert.Equal(1, Assert.Single(lager.Rows.Cast<DataRow>())["Nr"]);
		}

		/// <summary>
		/// Leere Spalten vom Typ Single, Int64 und Int16 lesen sich über die erzeugte Eigenschaft wie Double und Int32 als
		/// 0 und -1; vorher gab getDefault null und das Auspacken warf.
		/// </summary>
		[Fact]
		public void Leere_Single_Int64_und_Int16_Spalten_lesen_sich_als_Vorgabe()
		{
			var daten = new SimmoTech.Utils.Data.FastSerializableDataSet { DataSetName = "Zahlentest" };
			DataTable messung = daten.Tables.Add("Messung");
			messung.PrimaryKey = new[] { messung.Columns.Add("ID", typeof(int)) };
			messung.Columns.Add("Gewicht", typeof(float));
			messung.Columns.Add("Zähler", typeof(long));
			messung.Columns.Add("Stufe", typeof(short));
			messung.Rows.Add(1);

			var bo = IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase.BusinessClassFactory(messung, typeof(IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase), 0);
			Assert.Equal(0f, bo.GetType().GetProperty("Gewicht").GetValue(bo));
			Assert.Equal(-1L, bo.GetType().GetProperty("Zähler").GetValue(bo));
			Assert.Equal((short)-1, bo.GetType().GetProperty("Stufe").GetValue(bo));
		}

		/// <summary>
		/// Detailbeziehungen über einen Text- und einen Datumsschlüssel (Kunde.Nr "K-1" auf Beleg.KundeNr, Kunde.Seit auf
		/// Beleg.Datum, deutsche Daten): die Detaillisten zeigen die Belege des Schlüssels; vorher stand der Wert ungequotet im
		/// Filter, der daran warf.
		/// </summary>
		[Fact]
		public void Detailliste_über_Text_und_Datum_zeigt_die_Zeilen_des_Schlüssels()
		{
			var daten = new SimmoTech.Utils.Data.FastSerializableDataSet { DataSetName = "Detailtexttest", Locale = new System.Globalization.CultureInfo("de-DE") };
			DataTable kunde = daten.Tables.Add("Kunde"), beleg = daten.Tables.Add("Beleg");
			kunde.PrimaryKey = new[] { kunde.Columns.Add("Nr", typeof(string)) };
			beleg.PrimaryKey = new[] { beleg.Columns.Add("ID", typeof(int)) };
			daten.Relations.Add("Kunde_Beleg", kunde.Columns["Nr"], beleg.Columns.Add("KundeNr", typeof(string)));
			daten.Relations.Add("Tag_Beleg", kunde.Columns.Add("Seit", typeof(DateTime)), beleg.Columns.Add("Datum", typeof(DateTime)));
			kunde.Rows.Add("K-1", new DateTime(2026, 5, 1));
			kunde.Rows.Add("K-2", new DateTime(2026, 5, 2));
			beleg.Rows.Add(1, "K-1", new DateTime(2026, 5, 2));
			beleg.Rows.Add(2, "K-2", new DateTime(2026, 5, 1));
			beleg.Rows.Add(3, "K-1", new DateTime(2026, 5, 1));

			var bo = IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase.BusinessClassFactory(kunde, typeof(IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase), 0);
			Assert.Equal(2, ((IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassCollection)bo.GetType().GetProperty("Kunde_Beleg").GetValue(bo)).Count);
			Assert.Equal(2, ((IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassCollection)bo.GetType().GetProperty("Tag_Beleg").GetValue(bo)).Count);
		}

		/// <summary>Ein Anbieter, der die Eigenschaft "Text" auf ein Feld abbildet.</summary>
		private sealed class Anbieter : IxvoTia.OfficeKit.Business.IGUIPropertyAccessProvider
		{
			public System.Windows.Forms.Control Feld;
			public IxvoTia.OfficeKit.Business.GUIAccessParams this[string PropertyName] =>
				new IxvoTia.OfficeKit.Business.GUIAccessParams { InternalAccessName = PropertyName, InternalOwner = Feld };
		}

		/// <summary>
		/// Ein Textzugriff (ControlText_GUIPA), dessen ValueChanged schon besteht, bekommt einen Anbieter: das Ereignis hört
		/// danach auf das Feld des Anbieters; vorher hörte es weiter auf das alte Feld.
		/// </summary>
		[Fact]
		public void Textzugriff_meldet_nach_dem_Wechsel_des_Anbieters_dessen_Feld()
		{
			System.Windows.Forms.TextBox alt = new System.Windows.Forms.TextBox(), neu = new System.Windows.Forms.TextBox();
			var binder = new IxvoTia.OfficeKit.Business.LateBinder();
			var text = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA("Kunde", alt);
			binder.BindingProperties.Add(text);
			int gemeldet = 0;
			binder.BindingEvents["Kunde.ValueChanged"].Trigger += e => { gemeldet++; return IxvoTia.OfficeKit.Business.Logic.FlowDescision.next; };

			text.Provider = new Anbieter { Feld = neu };
			neu.Text = "neu";
			Assert.Equal(1, gemeldet);
			alt.Text = "alt";
			Assert.Equal(1, gemeldet);
		}

		/// <summary>
		/// Zwei Geschäftsobjekte auf Artikeln mit einer Choice-Beziehung auf Kategorie teilen die Auswahlliste: wird das eine
		/// freigegeben, wählt das andere weiter; vorher gab die Freigabe die geteilte Liste mit frei und das andere warf.
		/// </summary>
		[Fact]
		public void Freigabe_eines_Geschäftsobjekts_lässt_die_Auswahl_der_anderen_stehen()
		{
			var daten = new SimmoTech.Utils.Data.FastSerializableDataSet { DataSetName = "Freigabetest" };
			DataTable kategorie = daten.Tables.Add("Kategorie"), artikel = daten.Tables.Add("Artikel");
			kategorie.PrimaryKey = new[] { kategorie.Columns.Add("ID", typeof(int)) };
			artikel.PrimaryKey = new[] { artikel.Columns.Add("ID", typeof(int)) };
			daten.Relations.Add("Kategorie_Artikel", kategorie.Columns["ID"], artikel.Columns.Add("KategorieID", typeof(int)));
			kategorie.Rows.Add(1);
			kategorie.Rows.Add(2);
			artikel.Rows.Add(7, 1);
			artikel.Rows.Add(8, 1);

			var erster = IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase.BusinessClassFactory(artikel, typeof(IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase), 0);
			var zweiter = IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase.BusinessClassFactory(artikel, typeof(IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase), 1);
			erster.GetType().GetProperty("KategorieID").GetValue(erster);
			var auswahl = (IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase.ChoiceBusinessObject)zweiter.GetType().GetProperty("KategorieID").GetValue(zweiter);
			erster.Dispose();
			auswahl.ChoiceIndex = 1;
			Assert.Equal(2, artikel.Rows[1]["KategorieID"]);
		}

		/// <summary>
		/// Ein freigegebenes Geschäftsobjekt meldet sich von RowChanged und ColumnChanged seiner Tabelle ab; vorher blieben
		/// die Handler dort und hielten das Objekt fest, solange die Tabelle lebte.
		/// </summary>
		[Fact]
		public void Freigegebenes_Geschäftsobjekt_hängt_nicht_mehr_an_seiner_Tabelle()
		{
			var daten = new SimmoTech.Utils.Data.FastSerializableDataSet { DataSetName = "Abmeldetest" };
			DataTable kunde = daten.Tables.Add("Kunde");
			kunde.PrimaryKey = new[] { kunde.Columns.Add("ID", typeof(int)) };
			kunde.Rows.Add(1);

			IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase.BusinessClassFactory(kunde, typeof(IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase), 0).Dispose();
			Assert.Null(typeof(DataTable).GetField("_onRowChangedDelegate", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(kunde));
			Assert.Null(typeof(DataTable).GetField("_onColumnChangedDelegate", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(kunde));
		}

		/// <summary>
		/// Zwei DataSets gleichen Namens, deren Tabelle Kunde verschiedene Spalten hat: das Geschäftsobjekt des zweiten liest
		/// seine eigene Spalte (vorher bekam es den Typ des ersten mit dessen Spalten); ein Zeilenindex hinter dem Ende der
		/// Tabelle wird abgewiesen (vorher band das Objekt still die erste Zeile).
		/// </summary>
		[Fact]
		public void Geschäftsobjekt_folgt_der_Form_seiner_Tabelle_und_weist_eine_fehlende_Zeile_ab()
		{
			DataTable Kunde(string spalte, Type typ, object wert)
			{
				var daten = new SimmoTech.Utils.Data.FastSerializableDataSet { DataSetName = "Formtest" };
				DataTable tabelle = daten.Tables.Add("Kunde");
				tabelle.PrimaryKey = new[] { tabelle.Columns.Add("ID", typeof(int)) };
				tabelle.Columns.Add(spalte, typ);
				tabelle.Rows.Add(1, wert);
				return tabelle;
			}
			DataTable erste = Kunde("Umsatz", typeof(decimal), 5m), zweite = Kunde("Name", typeof(string), "Meier");

			IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase.BusinessClassFactory(erste, typeof(IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase), 0);
			var bo = IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase.BusinessClassFactory(zweite, typeof(IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase), 0);
			Assert.Equal("Meier", bo.GetType().GetProperty("Name")?.GetValue(bo));
			var fehler = Assert.Throws<TargetInvocationException>(() => IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase.BusinessClassFactory(zweite, typeof(IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase), 1));
			Assert.IsType<ArgumentOutOfRangeException>(fehler.InnerException);
		}

		/// <summary>
		/// IEditableObject eines Geschäftsobjekts: ein nach BeginEdit gesetzter Wert wird von CancelEdit verworfen (vorher stand er
		/// schon in der Zeile), ein EndEdit danach ohne neues BeginEdit wirft nicht (vorher NullReferenceException), und erst
		/// EndEdit schreibt einen Wert in die Zeile.
		/// </summary>
		[Fact]
		public void Abgebrochene_Bearbeitung_nimmt_den_Wert_zurück()
		{
			var daten = new SimmoTech.Utils.Data.FastSerializableDataSet { DataSetName = "Bearbeitungstest" };
			DataTable kunde = daten.Tables.Add("Kunde");
			kunde.PrimaryKey = new[] { kunde.Columns.Add("ID", typeof(int)) };
			kunde.Columns.Add("Name", typeof(string));
			kunde.Rows.Add(1, "Alt");

			var bo = IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase.BusinessClassFactory(kunde, typeof(IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase), 0);
			var name = bo.GetType().GetProperty("Name");
			var bearbeitung = (System.ComponentModel.IEditableObject)bo;
			bearbeitung.BeginEdit();
			name.SetValue(bo, "Neu");
			Assert.Equal("Neu", name.GetValue(bo));
			bearbeitung.CancelEdit();
			Assert.Equal("Alt", kunde.Rows[0]["Name"]);
			bearbeitung.EndEdit();
			Assert.Equal("Alt", name.GetValue(bo));

			bearbeitung.BeginEdit();
			name.SetValue(bo, "Neu");
			Assert.Equal("Alt", kunde.Rows[0]["Name"]);
			bearbeitung.EndEdit();
			Assert.Equal("Neu", kunde.Rows[0]["Name"]);
		}

		/// <summary>
		/// Ein Eigenschaftszugriff (BusinessPropertyAccess) setzt einen Text, der länger ist, als die Spalte erlaubt: der Fehler
		/// des Setters kommt beim Aufrufer an und der alte Wert bleibt; vorher stand er nur im Trace.
		/// </summary>
		[Fact]
		public void Eigenschaftszugriff_meldet_den_Fehler_des_Setters()
		{
			var daten = new SimmoTech.Utils.Data.FastSerializableDataSet { DataSetName = "Setzertest" };
			DataTable kunde = daten.Tables.Add("Kunde");
			kunde.PrimaryKey = new[] { kunde.Columns.Add("ID", typeof(int)) };
			kunde.Columns.Add("Kurzname", typeof(string)).MaxLength = 4;
			kunde.Rows.Add(1, "Abc");

			var bo = IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase.BusinessClassFactory(kunde, typeof(IxvoTia.OfficeKit.Business.BusinessObjects.BusinessClassBase), 0);
			var zugriff = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.BusinessPropertyAccess(bo.GetType().GetProperty("Kurzname"), bo);
			((IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.IPropertyAccess)zugriff).SetBusinessLogicSync(new System.Threading.ReaderWriterLock());
			Assert.Throws<TargetInvocationException>(() => zugriff.set("Zu lang"));
			Assert.Equal("Abc", kunde.Rows[0]["Kurzname"]);
		}
	}
}
