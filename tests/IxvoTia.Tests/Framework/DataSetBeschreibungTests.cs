using System;
using System.Data;
using System.IO;
using System.Linq;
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

		[Fact]
		public void Beschreibung_aus_dem_Build_ergibt_Tabellen_und_Beziehungen_ihrer_Quelle()
		{
			string wurzel = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
			XElement quelle = XDocument.Load(Path.Combine(wurzel, "031_IxvoTiaWinOfficePro5DataBase/DataSets/BenutzerVerwaltung.xml")).Root;
			XElement beschreibung = quelle.Elements("DataSet").First(d => (string)d.Attribute("ID") == "KIT.BenutzerVerwaltung_Mandanten.Allgemein");

			var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.BenutzerDb);
			var daten = manager.GetDataSet("grid://localhost/Tools/KIT_DbAdminTools/KIT.BenutzerVerwaltung_Mandanten.Allgemein", CONST_LITERAL.TRUE_BOOL, SORT.Empty, null);

			Assert.Equal(beschreibung.Elements("Table").Select(t => (string)t.Attribute("Name")), daten.Tables.Cast<DataTable>().Select(t => t.TableName));
			Assert.Equal(new[] { "DataBaseID", "DbProvider", "Bezeichnung", "Name", "_UniqueDbId", "_UniqueLicenseId", "SetActiveDate", "Disabled" },
				daten.Tables["TDataBase"].Columns.Cast<DataColumn>().Select(c => c.ColumnName));
			DataRelation beziehung = daten.Relations.Cast<DataRelation>().Single();
			Assert.Equal(("TDataBase_TConnection", "TDataBase", "DataBaseID", "TConnection", "DataBaseID"),
				(beziehung.RelationName, beziehung.ParentTable.TableName, beziehung.ParentColumns.Single().ColumnName, beziehung.ChildTable.TableName, beziehung.ChildColumns.Single().ColumnName));
		}
	}
}
