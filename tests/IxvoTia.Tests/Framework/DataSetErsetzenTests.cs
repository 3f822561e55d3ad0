using System;
using System.Data;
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
	}
}
