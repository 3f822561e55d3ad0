/*
 * Tests the precompiled Regex subclasses. A theory creates each type through its parameterless
 * constructor, matches one input and compares one named or numbered group. A fact runs both SELECT
 * parsers over one bracketed SQL query and checks field, alias, table and join captures.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using IxvoTia.RegularExpression;
using Xunit;

namespace IxvoTia.Tests
{
	public class RegularExpressionTests
	{
		/// <summary>Jede vorkompilierte Regex-Klasse auf einer Eingabe: Erwartet ist "Gruppe=Wert" (oder "0=Wert" für den ganzen Treffer), leer für keinen Treffer.</summary>
		[Theory]
		[InlineData(typeof(CombiningReplacer), "Name: {ALL, }", "Delimiter=, ")]
		[InlineData(typeof(FindReplaceSelectEntries), "SELECT [db].[Name] AS [N] FROM x", "Alias=[N]")]
		[InlineData(typeof(WordSearch), "12 Straße", "0=Straße")]
		[InlineData(typeof(GetDecimalsFromFormatPattern), ".00#", "0=.00#")]
		[InlineData(typeof(FindNumberFormatControlChars), "x%", "0=%")]
		[InlineData(typeof(FindNumberFormatControlChars), "Stk 0", "0=0")]
		[InlineData(typeof(FindNumberFormatEscapedChars), "a\\%", "0=\\%")]
		[InlineData(typeof(FindNumberFormatEscapedChars), "a\\0", "0=\\0")]
		[InlineData(typeof(ConfigPackParser_Version), "Setup_2_10_7.ConfigPack", "minor=10")]
		[InlineData(typeof(HtmlSpecialCharacterParser), "A &amp; B", "0=&amp;")]
		[InlineData(typeof(DataColumnNameParser), "_vedt_Datum", "ColumnType=dt")]
		[InlineData(typeof(DataColumnNameParser), "Kunde_FixedChoiceID", "Postfix=_FixedChoiceID")]
		[InlineData(typeof(FilterParser_BindingSource), "[Ist Aktiv] = True", "Bool=True")]
		[InlineData(typeof(HasBracketsParser), "a]b", "0=]")]
		[InlineData(typeof(HasWildcardsParser_DataColumnExpression), "[*]a%", "0=%")]
		[InlineData(typeof(HasWildcardsParser_Standard), "ab", "")]
		[InlineData(typeof(LL12_RelationFieldParser), "Daten.Kunde@Daten.Rechnung:Betrag", "Child=Daten.Rechnung")]
		[InlineData(typeof(MementoFileExtensionParser), "liste.GRID", "0=.GRID")]
		[InlineData(typeof(InvalidLicenseBlobChars), "QUJD-", "0=-")]
		[InlineData(typeof(ValidateBase64), "QUJD", "0=QUJD")]
		[InlineData(typeof(ValidateBase64), "QUJ", "")]
		[InlineData(typeof(PreINTPost_Split), "RE-2024a", "INT=2024")]
		[InlineData(typeof(StartingNumber), "42 Stück", "0=42")]
		[InlineData(typeof(ResourcesFinder), "<img src=\"bild.png\">", "Path=bild.png")]
		[InlineData(typeof(SQLFullNameFinder), "WHERE [Kunde].[Post Leitzahl] = 1", "Name=Post Leitzahl")]
		[InlineData(typeof(SortStringParser), "0001.0002:0003", "Sub=0003")]
		[InlineData(typeof(SqlConditionPatternFinder), "x = {HEUTE}", "0={HEUTE}")]
		[InlineData(typeof(getIniValue), "Server=localhost", "value=localhost")]
		[InlineData(typeof(getIniSection), "[Datenbank] ", "section=Datenbank")]
		[InlineData(typeof(EnumNameParser), "  Kunde ", "0=Kunde")]
		[InlineData(typeof(MatchLastDecimalPoint), "1.234,5.67", "0=.234,5.67")]
		[InlineData(typeof(EscapeMatch), "1,5", "0=,")]
		[InlineData(typeof(DefaultConstraintNameMatcher), "Constraint12", "idx=12")]
		[InlineData(typeof(ExpressionColumn_RelationExpression), "Sum(child.Betrag)", "0=child.")]
		public void Regex_findet_Gruppe(Type regexTyp, string eingabe, string erwartet)
		{
			// Activator.CreateInstance needs a public parameterless constructor; the cast fails if
			// the type is not a Regex. Match returns only the first match in the input.
			Match m = ((Regex)Activator.CreateInstance(regexTyp)).Match(eingabe);
			// An empty expectation means the pattern must not match at all, as for
			// HasWildcardsParser_Standard on "ab".
			if (erwartet == string.Empty)
			{
				Assert.False(m.Success);
				return;
			}

			// The split count of 2 cuts only at the first '=', so a value that itself contains '='
			// stays whole. For example, "value=localhost" gives the group "value" and the text
			// "localhost", and "0=.234,5.67" asks for the whole match through group name "0".
			string[] teile = erwartet.Split(new[] { '=' }, 2);
			// Success is checked first, so that a failed match is reported as such rather than as
			// an empty-string mismatch.
			Assert.True(m.Success);
			// A group name that the pattern does not define yields an unmatched group with an
			// empty Value, so a misspelled name fails here as a value mismatch.
			Assert.Equal(teile[1], m.Groups[teile[0]].Value);
		}

		[Fact]
		public void SelectParser_zerlegt_Felder_Tabellen_und_Joins()
		{
			// The query has three fields, one alias, a parenthesised FROM with a table alias, and
			// a LEFT JOIN.
			const string sql = "SELECT [Kunde].[ID],[Kunde].[Name] AS [KName],[Ort].[PLZ] FROM ([Kunde] AS [K] LEFT JOIN [Ort] ON [Kunde].[OrtID] = [Ort].[ID])";
			// Both parsers must give the same breakdown of the same query.
			foreach (Regex parser in new Regex[] { new SelectParser_NoQueries(), new SelectParser_Queries() })
			{
				Match m = parser.Match(sql);
				// The parser's type name is the assertion message, so a failure shows which of the
				// two broke.
				Assert.True(m.Success, parser.GetType().Name);
				// Captures holds every repetition of the Field group in order;
				// Groups["Field"].Value alone would give only the last one.
				Assert.Equal(new[] { "[Kunde].[ID]", "[Kunde].[Name]", "[Ort].[PLZ]" }, m.Groups["Field"].Captures.Cast<Capture>().Select(c => c.Value));
				// Empty captures are skipped, so the first non-empty alias is compared; the
				// expected value carries no brackets.
				Assert.Equal("KName", m.Groups["FieldAlias"].Captures.Cast<Capture>().Select(c => c.Value).First(v => v.Length > 0));
				// The main table is expected without its alias [K].
				Assert.Equal("Kunde", m.Groups["MainTable"].Value);
				Assert.Equal("LEFT", m.Groups["JoinType"].Value);
				// ChildKey is the right-hand side of the ON condition.
				Assert.Equal("[Ort].[ID]", m.Groups["ChildKey"].Value);
				// A star field list with an unbracketed table must not match either parser.
				Assert.False(parser.IsMatch("SELECT * FROM Kunde"));
			}
		}
	}
}
