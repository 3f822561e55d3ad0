/*
 * Tests FilterService_DataTable against a small four-row table. Named condition trees are stored
 * in its Objects, ApplyFilter renders one into the expression of a boolean filter column, and the
 * tests read which rows that column marks. Each test applies conditions in sequence, so a later
 * result depends on the earlier one: inversion with "!", union with the previous filter, and
 * recovery after a filter that fails. The last test round-trips the stored conditions through a
 * memento buffer and reapplies one on a fresh table.
 */
using System.Data;
using System.Linq;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Memento;
using Xunit;

namespace IxvoTia.Tests.Framework
{
	/// <summary>
	/// Being in the same xUnit collection as ConditionRenderingTests means xUnit never runs the two
	/// classes in parallel.
	/// </summary>
	[Collection(ConditionRenderingTests.Sammlung)]
	public class DataTableFilterTests
	{
		/// <summary>
		/// Row 7 is open, but its ID lies outside the set used by Offen, and row 4 has a null
		/// status, so the two conditions split the rows differently.
		/// </summary>
		private static DataTable Vorgänge()
		{
			var tabelle = new DataTable("TVorgang");
			tabelle.Columns.Add("ID", typeof(int));
			tabelle.Columns.Add("Status", typeof(string));
			tabelle.Rows.Add(1, "offen");
			tabelle.Rows.Add(2, "erledigt");
			tabelle.Rows.Add(4, null);
			tabelle.Rows.Add(7, "offen");
			return tabelle;
		}

		/// <summary>
		/// Only a cell holding a boxed true counts; false, null and DBNull all give false.
		/// </summary>
		private static bool[] Markiert(FilterService_DataTable filter)
		{
			// Mono rechnet "NULL AND FALSE" zu NULL (.NET: FALSE); nicht markiert ist beides.
			return filter.TableToFilter.Rows.Cast<DataRow>().Select(r => true.Equals(r[filter.FilterColumn])).ToArray();
		}

		private static FilterService_DataTable FilterMitZweiBedingungen()
		{
			var filter = new FilterService_DataTable(Vorgänge(), "_Filter");
			var status = new DBFIELD<string>("Status");
			filter.Objects["Offen"] = new AND(new EQUAL<string>(status, new LITERAL<string>("offen")), new IN<int>(new DBFIELD<int>("ID"), new SqlConditionObjectArray<int>(1, 2, 3)));
			filter.Objects["NichtOffen"] = new NOTLIKE(status, new LITERAL<string>("off%"));
			return filter;
		}

		[Fact]
		public void Filter_markiert_Zeilen_und_kehrt_mit_Ausrufezeichen_um()
		{
			FilterService_DataTable filter = FilterMitZweiBedingungen();

			filter.ApplyFilter("Offen", DataTableFilterMode.UseNormal);
			// Only row 1 is both 'offen' and has an ID in 1, 2, 3.
			Assert.Equal("(([Status] = 'offen') AND ([ID] IN (1, 2, 3)))", filter.FilterColumn.Expression);
			Assert.Equal(new[] { true, false, false, false }, Markiert(filter));

			// The leading "!" inverts NichtOffen and stays part of the selected name.
			filter.ApplyFilter("!NichtOffen", DataTableFilterMode.UseNormal);
			Assert.Equal("!NichtOffen", filter.SelectedFilter);
			Assert.Equal(new[] { true, false, false, true }, Markiert(filter));

			// Two marks cancel, so the result equals plain NichtOffen, which also marks row 4 with
			// its null status.
			filter.ApplyFilter("!!NichtOffen", DataTableFilterMode.UseNormal);
			Assert.Equal(new[] { false, true, true, false }, Markiert(filter));
		}

		/// <summary>
		/// Die Auswahl nennt den allein angewandten Filter, mit „!“ auch beim Umkehr-Bit; ein verknüpfter Filter (hier „oder“) wird nicht zur Auswahl und verknüpft mit dem vorigen Filter.
		/// </summary>
		[Fact]
		public void Auswahl_nennt_Umkehrung_und_bleibt_beim_verknüpften_Filter()
		{
			FilterService_DataTable filter = FilterMitZweiBedingungen();

			filter.ApplyFilter("Offen", DataTableFilterMode.UseNormal | DataTableFilterMode.InvertFilter);
			Assert.Equal("!Offen", filter.SelectedFilter);

			filter.ApplyFilter("Offen", DataTableFilterMode.UseNormal);
			// UnionOld ORs the new marks into those of Offen: [T,F,F,F] with [F,T,T,F] gives
			// [T,T,T,F], while the selection keeps naming Offen.
			filter.ApplyFilter("NichtOffen", DataTableFilterMode.UnionOld);
			Assert.Equal("Offen", filter.SelectedFilter);
			Assert.Equal(new[] { true, true, true, false }, Markiert(filter));
		}

		/// <summary>
		/// Ein Filter mit Unterabfrage (Hilfsspalte in den Positionen), dessen Ausdruck am Ende scheitert, wird zurückgenommen; der
		/// nächste Filter gilt. Vorher blieb er als letzter stehen, und der nächste wollte seine schon entfernte Hilfsspalte entfernen.
		/// </summary>
		[Fact]
		public void Nach_gescheitertem_Filter_mit_Unterabfrage_gilt_der_nächste()
		{
			FilterService_DataTable filter = FilterMitZweiBedingungen();
			DataTable position = new DataSet().Tables.Add("TPosition");
			// The filtered table must sit in the positions' DataSet before the relation from ID to
			// VorgangID can be added; the one position belongs to Vorgang 2.
			position.DataSet.Tables.Add(filter.TableToFilter);
			position.Columns.Add("VorgangID", typeof(int));
			position.Columns.Add("Menge", typeof(int));
			position.DataSet.Relations.Add("TVorgang_TPosition", filter.TableToFilter.Columns["ID"], position.Columns["VorgangID"]);
			position.Rows.Add(2, 5);
			var beziehung = new RELATION<int>(new FULLYQUALIFIEDFIELD<int>("TVorgang", "ID"), new FULLYQUALIFIEDFIELD<int>("TPosition", "VorgangID"));
			var mitFünf = new DtlCONTAINS<int>(new RELATEDFIELD<int>(beziehung, new DBFIELD<int>("_Fuenf")), new EQUAL<int>(new DBFIELD<int>("Menge"), new LITERAL<int>(5)));
			// The second half names a column Fehlt that the table lacks, so the expression fails
			// after the subquery part has added its helper column _Fuenf.
			filter.Objects["Kaputt"] = new AND(mitFünf, new EQUAL<string>(new DBFIELD<string>("Fehlt"), new LITERAL<string>("x")));

			filter.ApplyFilter("Kaputt", DataTableFilterMode.UseNormal);
			// The failed filter must have removed its helper column again.
			Assert.False(position.Columns.Contains("_Fuenf"));
			filter.ApplyFilter("NichtOffen", DataTableFilterMode.UseNormal);
			Assert.Equal("NichtOffen", filter.SelectedFilter);
			Assert.Equal(new[] { false, true, true, false }, Markiert(filter));
		}

		[Fact]
		public void Gespeicherte_Filter_kommen_als_Memento_zurück()
		{
			FilterService_DataTable original = FilterMitZweiBedingungen();
			byte[] puffer = FilterService_DataTable.GetState(original).SerializeToBuffer();

			FilterService_DataTable geladen = FilterService_DataTable.GetFilterService(Memento.Deserializer.FromBuffer(puffer));

			Assert.NotNull(geladen);
			// The names are sorted before comparing, so the order they come back in does not
			// matter.
			Assert.Equal(new[] { "NichtOffen", "Offen" }, geladen.GetAvailableFilterNames().OrderBy(n => n));
			foreach (string name in original.GetAvailableFilterNames())
				Assert.Equal(original.Renderer[name].RenderedString, geladen.Renderer[name].RenderedString);
			// The loaded service holds only conditions and needs a table before a filter can be
			// applied.
			geladen.Init(Vorgänge(), "_Filter");
			geladen.ApplyFilter("NichtOffen", DataTableFilterMode.UseNormal);
			Assert.Equal(new[] { false, true, true, false }, Markiert(geladen));
		}
	}
}
