/*
 * Checks how condition objects render into filter text: one nested AND/OR condition per SQL
 * dialect and as a DataTable filter expression, single literals per database, and several
 * condition kinds for SQL Server. Each test renders into a fresh StringBuilder and compares the
 * whole string; the dialect test also counts the values gathered in the parameter list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Convert;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using Xunit;

namespace IxvoTia.Tests.Framework
{
	[Collection(ConditionRenderingTests.Sammlung)]
	public class ConditionRenderingTests
	{
		/// <summary>Das Rendern legt Muster in einem ungesperrten statischen Dictionary ab: nicht parallel laufen lassen.</summary>
		public const string Sammlung = "Bedingungen rendern";

		/// <summary>Eine Bedingung, wie Datenbankzugriff (SQL Server, Access) und DataTable-Filter sie rendern.</summary>
		[Theory]
		[InlineData("SqlServer", "(([TPerson].[Name] = 'O''Neil') AND (([Backup] IS NULL) OR ([Alter] > @param0)))", 1)]
		[InlineData("MSAccess", "(([TPerson].[Name] = \"O'Neil\") AND (([Backup] IS NULL) OR ([Alter] > @param0)))", 1)]
		[InlineData("DataTable", "(([Name] = 'O''Neil') AND (([Backup] IS NULL) OR ([Alter] > 18)))", 0)]
		public void Bedingung_je_Dialekt(string dialekt, string erwartet, int parameterAnzahl)
		{
			// The condition covers quote escaping (O'Neil), a qualified field, IS NULL and a
			// PARAMETER inside OR, so each expected string shows both escaping and how the
			// parameter is written.
			SqlConditionObject<bool> bedingung = new AND(
				new EQUAL<string>(new FULLYQUALIFIEDFIELD<string>("[TPerson].[Name]"), new LITERAL<string>("O'Neil")),
				new OR(new ISNULL<int>(new DBFIELD<int>("Backup")), new MORE<int>(new DBFIELD<int>("Alter"), new PARAMETER<int>(18))));
			var sb = new StringBuilder();
			var parameter = new List<object>();

			// The DataTable case renders with the EXPRESSION attribute directly; per the expected
			// data, the parameter then appears inline as 18 and nothing is collected, while SQL
			// Server and Access write @param0 and collect one value.
			if (dialekt == "DataTable")
				bedingung.Render<EXPRESSION_RenderingAttribute>(sb, parameter, null);
			else
				DbAccessHelpers.RenderSqlCondition((DataBaseTypes)Enum.Parse(typeof(DataBaseTypes), dialekt), sb, bedingung, parameter);

			Assert.Equal(erwartet, sb.ToString());
			Assert.Equal(parameterAnzahl, parameter.Count);
		}

		/// <summary>
		/// SQL Server doubles single quotes, while Access wraps text in double quotes and doubles
		/// the inner ones. Booleans become 1 or TRUE, the DateTime becomes ISO text ending in Z,
		/// bytes become 0x hex, and null becomes NULL.
		/// </summary>
		public static IEnumerable<object[]> Literale => new[]
		{
			new object[] { DataBaseTypes.SqlServer, "Sag \"Ja\" O'Neil", "'Sag \"Ja\" O''Neil'" },
			new object[] { DataBaseTypes.MSAccess, "Sag \"Ja\" O'Neil", "\"Sag \"\"Ja\"\" O'Neil\"" },
			new object[] { DataBaseTypes.SqlServer, true, "1" },
			new object[] { DataBaseTypes.MSAccess, true, "TRUE" },
			new object[] { DataBaseTypes.SqlServer, new DateTime(2024, 3, 1, 13, 45, 0), "'2024-03-01T13:45:00Z'" },
			new object[] { DataBaseTypes.SqlServer, 12.5m, "12.5" },
			new object[] { DataBaseTypes.SqlServer, new byte[] { 1, 0xAB }, "0x01AB" },
			new object[] { DataBaseTypes.SqlServer, null, "NULL" },
		};

		[Theory]
		[MemberData(nameof(Literale))]
		public void Literal_je_Datenbank(DataBaseTypes datenbank, object wert, string erwartet)
		{
			Assert.Equal(erwartet, DbAccessHelpers.RenderSqlLiteral(datenbank, new StringBuilder(), new LITERAL<object>(wert)).ToString());
		}

		/// <summary>
		/// An empty ALL gives (1=1), and three items nest to the right as A AND (B AND C). NOTEQUAL
		/// becomes NOT (=), and NOTLIKE also rules out NULL names.
		/// </summary>
		public static IEnumerable<object[]> Bedingungsarten => new[]
		{
			new object[] { new IN<int>(new DBFIELD<int>("ID"), new SqlConditionObjectArray<int>(1, 2, 3)), "([ID] IN (1, 2, 3))" },
			new object[] { new ALL(new SqlConditionObjectArray<bool>(new SqlConditionObject<bool>[0])), "(1=1)" },
			new object[] { new ALL(new SqlConditionObjectArray<bool>(CONST_LITERAL.TRUE_BOOL, new ISNULL<int>(new DBFIELD<int>("A")), CONST_LITERAL.FALSE_BOOL)), "((1=1) AND (([A] IS NULL) AND (1=0)))" },
			new object[] { new NOTEQUAL<int>(new DBFIELD<int>("ID"), new LITERAL<int>(5)), "(NOT ([ID] = 5))" },
			new object[] { new NOTLIKE(new DBFIELD<string>("Name"), new LITERAL<string>("A%")), "(NOT ((NOT ([Name] IS NULL)) AND ([Name] LIKE 'A%')))" },
			new object[] { new TOSTRING<int>(new DBFIELD<int>("ID")), "CONVERT(nvarchar(max), [ID])" },
		};

		[Theory]
		[MemberData(nameof(Bedingungsarten))]
		public void Bedingungsarten_für_SQL_Server(SqlConditionObject bedingung, string erwartet)
		{
			// The call returns a StringBuilder whose text is compared in full.
			Assert.Equal(erwartet, DbAccessHelpers.RenderSqlConditionObject(DataBaseTypes.SqlServer, new StringBuilder(), bedingung).ToString());
		}
	}
}
