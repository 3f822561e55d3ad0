/*
 * Checks the SQL text the clause builders produce, where conditions join with AND or OR and a
 * wrapped condition object writes its values into a shared parameter list.
 */
using System.Collections.Generic;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.DataBase;
using Xunit;

namespace IxvoTia.Tests.Framework
{
	/// <summary>
	/// Shares the xUnit collection with ConditionRenderingTests, so the two never run in parallel.
	/// </summary>
	[Collection(ConditionRenderingTests.Sammlung)]
	public class SqlBuilderTests
	{
		[Fact]
		public void Select_mit_IN_Liste_und_Bedingungsobjekt_samt_Parameter()
		{
			// The wrapper appends values here; the first, "Müller", is named @param0.
			var parameter = new List<object>();
			var where = new sqlWHERE();
			where.AddWithAND(new sqlIN("[ID]", new List<string> { "1", "", "2" }));
			where.AddWithAND(new sqlConditionObjectWrapper(new EQUAL<string>(new DBFIELD<string>("Name"), new PARAMETER<string>("Müller")), DataBaseTypes.SqlServer, parameter));

			string sql = new SQLClause(new sqlSELECT(new List<string> { "[ID]", "[Name]" }), new sqlFROM("[TPerson]"), where, "ORDER BY [Name]").CreateSQLClause();

			// The empty value is dropped, so {"1","","2"} renders as IN(1,2).
			Assert.Equal("SELECT [ID],[Name] FROM [TPerson]  WHERE ([ID] IN(1,2)) AND (([Name] = @param0)) ORDER BY [Name] ", sql);
			Assert.Equal(new object[] { "Müller" }, parameter);
		}

		[Fact]
		public void WHERE_flacht_UND_ab_und_setzt_es_unter_ODER_als_Gruppe()
		{
			var where = new sqlWHERE();
			Assert.Equal("", where.CreateSQLClause());

			where.AddWithAND(new sqlConditionString("a=1"));
			where.AddWithAND(new sqlAND(new List<sqlCondition> { new sqlConditionString("b=2"), new sqlConditionString("c=3") }));
			Assert.Equal(" WHERE (a=1) AND (b=2) AND (c=3) ", where.CreateSQLClause());

			where.AddWithOR(new sqlConditionString("d=4"));
			// OR wraps the AND chain built so far in one more pair of parentheses.
			Assert.Equal(" WHERE ((a=1) AND (b=2) AND (c=3)) OR (d=4) ", where.CreateSQLClause());
		}

		[Fact]
		public void Leere_IN_Liste_wird_zu_minus_eins()
		{
			// An empty list still renders the value -1 between the parentheses.
			Assert.Equal("[ID] IN( -1)", new sqlIN("[ID]", new List<string>()).CreateSQLClause());
		}

		[Fact]
		public void IN_Liste_nur_mit_leeren_Werten_wird_zu_minus_eins()
		{
			Assert.Equal("[ID] IN( -1)", new sqlIN("[ID]", new List<string> { "", "" }).CreateSQLClause());
		}
	}
}
