using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Business.BusinessGUI;
using IxvoTia.OfficeKit.Business.Logic;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.Remoting.Data;
using Xunit;

namespace IxvoTia.Tests.Framework
{
	public class DataSetErsetzenTests
	{
		private static DataSet Ergebnis(Type typ, params object[] summen)
		{
			var ds = new DataSet();
			DataTable tabelle = ds.Tables.Add("Artikel");
			tabelle.Columns.Add("Gesamtanzahl", typ);
			foreach (object summe in summen)
				tabelle.Rows.Add(summe);
			return ds;
		}

		/// <summary>
		/// Artikelbezug eines Kunden: die erste Abfrage (ohne Zeilen) gibt der Summe den Typ Object, die eines Kunden mit
		/// Rechnung Double, die eines Kunden ohne wieder Object. Die Tabelle des gehaltenen DataSets bleibt dieselbe.
		/// </summary>
		[Fact]
		public void Summen_nach_leerer_Abfrage_werden_übernommen()
		{
			DataSet gehalten = Ergebnis(typeof(object));
			DataTable tabelle = gehalten.Tables["Artikel"];

			DataSetHelpers.ReplaceDataInDataSet(gehalten, Ergebnis(typeof(double), 3.0));
			Assert.Equal(3.0, tabelle.Rows[0]["Gesamtanzahl"]);

			DataSetHelpers.ReplaceDataInDataSet(gehalten, Ergebnis(typeof(object)));
			Assert.Empty(tabelle.Rows);

			DataSetHelpers.ReplaceDataInDataSet(gehalten, Ergebnis(typeof(double), 5.0));
			Assert.Same(tabelle, gehalten.Tables["Artikel"]);
			Assert.Equal(5.0, tabelle.Rows[0]["Gesamtanzahl"]);
		}

		/// <summary>
		/// Gewählte Zeile eines Suchergebnisses mit Details: Detail ist, was „Haupttabelle_“ heißt; eine Relation mit kürzerem
		/// Namen (hier der vorgegebene „Relation1“) ist keines und brach das Zusammenstellen ab (IndexOutOfRange).
		/// </summary>
		[Fact]
		public void Minimiertes_Suchergebnis_nimmt_nur_benannte_Details_mit()
		{
			var ds = new SimmoTech.Utils.Data.FastSerializableDataSet();
			DataTable adressbuch = ds.Tables.Add("TAdressbuch"), eintrag = ds.Tables.Add("TEintrag"), notiz = ds.Tables.Add("TNotiz");
			adressbuch.PrimaryKey = new[] { adressbuch.Columns.Add("ID", typeof(int)) };
			eintrag.Columns.Add("AdressbuchID", typeof(int));
			notiz.Columns.Add("AdressbuchID", typeof(int));
			ds.Relations.Add("TAdressbuch_TEintrag", adressbuch.Columns["ID"], eintrag.Columns["AdressbuchID"]);
			ds.Relations.Add(adressbuch.Columns["ID"], notiz.Columns["AdressbuchID"]);
			eintrag.Rows.Add(adressbuch.Rows.Add(1)["ID"]);
			notiz.Rows.Add(1);

			DataSet minimiert = IxvoTia.OfficeKit.Shared.DataBaseSearch.GetMinimizedDataSetForRow(adressbuch.Rows[0], ds);
			Assert.Equal(1, minimiert.Tables["TEintrag"].Rows.Count);
			Assert.Empty(minimiert.Tables["TNotiz"].Rows);
		}

		/// <summary>Parameter und Ereignis einer Aufgabe, wie die Geschäftslogik sie ihr reicht.</summary>
		private sealed class Zugriff : IPropertyAccessGetValue, IEventAccess
		{
			public object Value { get; set; }
			public object sender { get; set; }
			public EventArgs EventArgs { get; set; }
			public string Name => null;
			public Type PropertyType => typeof(string);
			public bool hasReadAccess => true;
			public bool hasWriteAccess => false;
			public Type EventArgsType => typeof(DataGridViewCellValueEventArgs);
			public EventAccessCategory EventCategory => EventAccessCategory.valueEvent;
			public IPropertyAccess ParentPropertyAccess => null;
			public event TaskTriggeringEventHandler Trigger { add { } remove { } }
			public void SetBusinessLogicSync(ReaderWriterLock readerWriterLock) { }
			public void Dispose() { }
		}

		/// <summary>
		/// Rasterzelle aus der Elternzeile (KIT CellValueNeededBinding): wechselt die Schlüsselspalte, gilt deren Relation, und
		/// ohne eine Relation bleibt die Zelle leer; vorher blieb die alte Relation (und Anzeigespalte) stehen.
		/// </summary>
		[Fact]
		public void Rasterzelle_liest_die_Elternzeile_über_die_Relation_der_aktuellen_Schlüsselspalte()
		{
			var ds = new DataSet();
			DataTable person = ds.Tables.Add("TPerson"), firma = ds.Tables.Add("TFirma"), eintrag = ds.Tables.Add("TEintrag");
			foreach (DataTable eltern in new[] { person, firma }) { eltern.Columns.Add("ID", typeof(int)); eltern.Columns.Add("Name"); }
			foreach (string spalte in new[] { "Person", "Firma", "Ohne" }) eintrag.Columns.Add(spalte, typeof(int));
			ds.Relations.Add(person.Columns["ID"], eintrag.Columns["Person"]);
			ds.Relations.Add(firma.Columns["ID"], eintrag.Columns["Firma"]);
			person.Rows.Add(1, "Hans"); firma.Rows.Add(2, "Muster GmbH"); eintrag.Rows.Add(1, 2, 3);
			var raster = new DataGridView { AutoGenerateColumns = false };
			raster.Columns.Add("Anzeige", "Anzeige");
			raster.DataSource = new BindingSource { DataSource = eintrag };
			var schlüssel = new Zugriff();
			var aufgabe = new global::OfficeKit.IxvoTia.GlobalTasks.CellValueNeededBinding { [0] = schlüssel, [1] = new Zugriff { Value = "Name" }, [2] = new Zugriff { Value = "Anzeige" } };
			var zelle = new DataGridViewCellValueEventArgs(0, 0);
			var ereignis = new Zugriff { sender = raster, EventArgs = zelle };

			schlüssel.Value = "Person";
			Assert.Equal(FlowDescision.next, aufgabe.Invoke(ereignis));
			Assert.Equal("Hans", zelle.Value);
			schlüssel.Value = "Firma";
			Assert.Equal(FlowDescision.next, aufgabe.Invoke(ereignis));
			Assert.Equal("Muster GmbH", zelle.Value);
			schlüssel.Value = "Ohne";
			Assert.Equal(FlowDescision.exit, aufgabe.Invoke(ereignis));
		}

		/// <summary>
		/// Rasterzelle einer Detailzeile (KIT CellValueNeededBinding) über die gefilterte Liste mit mehreren Zeilen und einem
		/// Textschlüssel: die Elternzeile wird über den Schlüssel in Anführung gesucht, ohne Schlüssel bleibt die Zelle leer;
		/// vorher stand der Wert ohne Anführung im Filter ("[Kuerzel]=DE" bzw. "[Kuerzel]=") und Select warf.
		/// </summary>
		[Fact]
		public void Rasterzelle_einer_Detailzeile_findet_die_Elternzeile_zum_Textschlüssel()
		{
			var ds = new DataSet();
			DataTable land = ds.Tables.Add("TLand"), anschrift = ds.Tables.Add("TAnschrift");
			land.Columns.Add("Kuerzel"); land.Columns.Add("Name");
			anschrift.Columns.Add("Ort"); anschrift.Columns.Add("Land").DefaultValue = "DE";
			ds.Relations.Add(land.Columns["Kuerzel"], anschrift.Columns["Land"]);
			land.Rows.Add("DE", "Deutschland"); land.Rows.Add("AT", "Österreich");
			anschrift.Rows.Add("Berlin", "DE"); anschrift.Rows.Add("Wien", "AT");
			var detail = new DetailBindingCombinationObject { Owner = new OKDetailBusinessObjectToControlBinder { DataSource = anschrift } };
			var raster = new DataGridView { AutoGenerateColumns = false };
			raster.Columns.Add("Anzeige", "Anzeige");
			raster.DataSource = new BindingSource { DataSource = new List<DetailBindingCombinationObject> { detail } };
			var aufgabe = new global::OfficeKit.IxvoTia.GlobalTasks.CellValueNeededBinding { [0] = new Zugriff { Value = "Land" }, [1] = new Zugriff { Value = "Name" }, [2] = new Zugriff { Value = "Anzeige" } };
			var zelle = new DataGridViewCellValueEventArgs(0, 0);
			var ereignis = new Zugriff { sender = raster, EventArgs = zelle };

			Assert.Equal(FlowDescision.next, aufgabe.Invoke(ereignis));
			Assert.Equal("Deutschland", zelle.Value);
			anschrift.Columns["Land"].DefaultValue = DBNull.Value;
			Assert.Equal(FlowDescision.exit, aufgabe.Invoke(ereignis));
		}

		/// <summary>
		/// Rasterzelle einer Detailzeile (KIT CellValueNeededBinding), nachdem dieselbe Aufgabe eine normale Zeile gelesen hat: die
		/// Detailzeile liest über die gefilterte Liste ihres Binders; vorher nahm sie die gemerkte Liste des Rasters und blieb leer.
		/// Liest der Binder eine andere Tabelle (hier das Lager), gilt für die normale Zeile danach wieder ihre eigene Relation;
		/// vorher blieb die des Binders stehen und GetParentRow warf, beim Lesen wie beim Zurückschreiben.
		/// </summary>
		[Fact]
		public void Rasterzelle_einer_Detailzeile_nach_einer_normalen_Zeile_liest_die_Liste_des_Binders()
		{
			var ds = new DataSet();
			DataTable land = ds.Tables.Add("TLand"), anschrift = ds.Tables.Add("TAnschrift"), lager = ds.Tables.Add("TLager");
			land.Columns.Add("Kuerzel"); land.Columns.Add("Name");
			anschrift.Columns.Add("Ort"); anschrift.Columns.Add("Land"); lager.Columns.Add("Land");
			ds.Relations.Add(land.Columns["Kuerzel"], anschrift.Columns["Land"]);
			ds.Relations.Add(land.Columns["Kuerzel"], lager.Columns["Land"]);
			land.Rows.Add("DE", "Deutschland"); land.Rows.Add("AT", "Österreich");
			anschrift.Rows.Add("Berlin", "DE"); anschrift.Rows.Add("Wien", "AT"); lager.Rows.Add("DE");
			var quelle = new BindingSource { DataSource = anschrift };
			var raster = new DataGridView { AutoGenerateColumns = false };
			raster.Columns.Add("Anzeige", "Anzeige");
			raster.DataSource = quelle;
			var aufgabe = new global::OfficeKit.IxvoTia.GlobalTasks.CellValueNeededBinding { [0] = new Zugriff { Value = "Land" }, [1] = new Zugriff { Value = "Name" }, [2] = new Zugriff { Value = "Anzeige" } };
			var ereignis = new Zugriff { sender = raster };
			Func<int, object> zelle = zeile =>
			{
				var werte = new DataGridViewCellValueEventArgs(0, zeile);
				ereignis.EventArgs = werte;
				return aufgabe.Invoke(ereignis) == FlowDescision.next ? werte.Value : "leer";
			};

			Assert.Equal("Österreich", zelle(1));
			quelle.DataSource = new List<DetailBindingCombinationObject> { new DetailBindingCombinationObject { Owner = new OKDetailBusinessObjectToControlBinder { DataSource = anschrift, Filter = "[Ort] = 'Berlin'" } } };
			Assert.Equal("Deutschland", zelle(0));
			quelle.DataSource = new List<DetailBindingCombinationObject> { new DetailBindingCombinationObject { Owner = new OKDetailBusinessObjectToControlBinder { DataSource = lager } } };
			Assert.Equal("Deutschland", zelle(0));
			quelle.DataSource = anschrift;
			Assert.Equal("Österreich", zelle(1));

			// Ebenso beim Zurückschreiben (KIT CellValuePushedBinding): der Wert landet in der Elternzeile.
			var schreiben = new global::OfficeKit.IxvoTia.GlobalTasks.CellValuePushedBinding { [0] = new Zugriff { Value = "Land" }, [1] = new Zugriff { Value = "Name" }, [2] = new Zugriff { Value = "Anzeige" } };
			Func<int, string, FlowDescision> setze = (zeile, wert) =>
			{
				ereignis.EventArgs = new DataGridViewCellValueEventArgs(0, zeile) { Value = wert };
				return schreiben.Invoke(ereignis);
			};
			Assert.Equal(FlowDescision.next, setze(1, "Austria"));
			quelle.DataSource = new List<DetailBindingCombinationObject> { new DetailBindingCombinationObject { Owner = new OKDetailBusinessObjectToControlBinder { DataSource = lager } } };
			Assert.Equal(FlowDescision.next, setze(0, "Germany"));
			quelle.DataSource = anschrift;
			Assert.Equal(FlowDescision.next, setze(1, "Österreich"));
			Assert.Equal(new object[] { "Germany", "Österreich" }, new[] { land.Rows[0]["Name"], land.Rows[1]["Name"] });
		}
	}
}
