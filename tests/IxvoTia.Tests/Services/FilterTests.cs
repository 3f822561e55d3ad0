using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Tools;
using SimmoTech.Utils.Data;
using Xunit;

namespace IxvoTia.Tests.Services
{
	[Collection(IxvoTia.Tests.Framework.DatenbankTests.Sammlung)]
	public class FilterTests
	{
		private static T Feld<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

		[Fact]
		public void Filterfenster_filtert_die_Liste_nach_der_eingegebenen_Bedingung()
		{
			var daten = new FastSerializableDataSet();
			DataTable liste = daten.Tables.Add("TArtikel");
			liste.Columns.Add("ArtikelID", typeof(int));
			liste.Columns.Add("Bezeichnung", typeof(string));
			liste.Rows.Add(1, "Schraube");
			liste.Rows.Add(2, "Mutter");
			liste.Rows.Add(3, "Schraube");
			var filter = new FilterService_DataTable(liste, "_Filter");

			// Wie FilterService_DataTable.CreateFilterEditorGUI das Filterfenster (KIT.Filterfenster.DataTable) erzeugt.
			using (var fenster = new Filter(filter, (FastSerializableDataSet)daten.Clone(), liste.TableName, null,
				Feld<ICallbackMessages>(filter, "ApplyFilterCallback"), Color.SteelBlue, "Filter: Artikel"))
			{
				fenster.Show();
				// Die Seite "erweitert": "Filter leeren" gibt die leeren Zeilen für die Bedingungen.
				Feld<OKCommand>(fenster, "CmdClearFilter").PerformExecute();
				FilterSession sitzung = Feld<FilterSession>(fenster, "FilterEditorSession");
				DataRow feld = sitzung.FilterFields.Rows.Cast<DataRow>().Single(r => (string)r["Disp"] == "Bezeichnung");
				// Die erste Zeile, wie der Benutzer sie ausfüllt: Feld "Bezeichnung", "gleich", "Schraube"; dann "Anwenden".
				FilterPart zeile = sitzung.FilterParts[0];
				zeile.FilterField = (IxvoTia.OfficeKit.Data.Conditions.SqlConditionObject)feld["DBF"];
				zeile.Operation = typeof(EQUAL<>);
				zeile.Value = "Schraube";
				Feld<OKCommand>(fenster, "CmdExecute").PerformExecute();
			}

			Assert.Equal(new[] { true, false, true }, liste.Rows.Cast<DataRow>().Select(r => true.Equals(r["_Filter"])).ToArray());
		}
	}
}
