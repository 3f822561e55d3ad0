/*
 * Models the leaf operands of SQL conditions: field and table names, qualified fields, literal and
 * parameter values, fixed booleans and bits, and relations between tables. Each operand renders
 * itself for a dialect chosen by a generic rendering-attribute type. RenderingTools tests that
 * type against the attribute hierarchy. Expression and Access dialects get TRUE/FALSE and the
 * others 1/0. Dialects deriving from ParameterAsObject get @paramN placeholders. Names are stored
 * without brackets and written with them, and name equality ignores case.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using IxvoTia.OfficeKit.Remoting.Caching;

namespace IxvoTia.OfficeKit.Data.Conditions.Objects
{
	/// <summary>
	/// Wert einer Bit-Spalte (SQL Server bit, Access Ja/Nein, DataTable bool).
	/// </summary>
	public enum eBit
	{
		False = 0,
		True = 1
	}

	/// <summary>
	/// Wahrheitswert als Enum, damit er als generischer Parameter serialisiert werden kann.
	/// </summary>
	public enum eBool
	{
		False = 0,
		True = 1
	}

	/// <summary>
	/// Hilfen für die Darstellung von Werten in den einzelnen Dialekten.
	/// </summary>
	internal static class RenderingTools
	{
		/// <summary>
		/// True for EXPRESSION_RenderingAttribute and any type derived from it.
		/// </summary>
		internal static bool IsExpression<PatternSourceType>()
		{
			return typeof(EXPRESSION_RenderingAttribute).IsAssignableFrom(typeof(PatternSourceType));
		}

		/// <summary>
		/// True for ACCESS_RenderingAttribute and its subclasses, but not for WHERE, its base.
		/// </summary>
		internal static bool IsAccess<PatternSourceType>()
		{
			return typeof(ACCESS_RenderingAttribute).IsAssignableFrom(typeof(PatternSourceType));
		}

		/// <summary>
		/// True for ParameterAsObject, WHERE and ACCESS, because the latter two derive from it.
		/// False for COMMON and EXPRESSION, which therefore always get literals.
		/// </summary>
		internal static bool UsesParameters<PatternSourceType>()
		{
			return typeof(ParameterAsObject_RenderingAttribute).IsAssignableFrom(typeof(PatternSourceType));
		}

		/// <summary>
		/// Setzt einen Namen in eckige Klammern, sofern er sie nicht schon trägt: Kunde wird [Kunde].
		/// </summary>
		internal static StringBuilder AppendName(StringBuilder sb, string Name)
		{
			// Both brackets must be present to count as already bracketed, so "[Kunde" is wrapped
			// again and becomes "[[Kunde]".
			if (Name.StartsWith("[") && Name.EndsWith("]"))
				return sb.Append(Name);
			return sb.Append('[').Append(Name).Append(']');
		}

		/// <summary>
		/// Entfernt umschließende eckige Klammern: [Kunde] wird Kunde.
		/// </summary>
		internal static string StripBrackets(string Name)
		{
			// Trimming first lets " [Kunde] " be recognised. Only one outer pair is removed, so
			// "[[A]]" becomes "[A]".
			Name = Name.Trim();
			if (Name.StartsWith("[") && Name.EndsWith("]"))
				return Name.Substring(1, Name.Length - 2);
			return Name;
		}

		internal static void AppendBool<PatternSourceType>(StringBuilder sb, bool Value)
		{
			// Same choice as BOOL.RenderValue, but without the (1=1) wrapping, because here the
			// value is an operand and not a whole condition.
			if (IsExpression<PatternSourceType>() || IsAccess<PatternSourceType>())
				sb.Append(Value ? "TRUE" : "FALSE");
			else
				sb.Append(Value ? "1" : "0");
		}

		/// <summary>
		/// Schreibt einen Wert als Literal im Format des Dialekts. Texte werden gequotet, wobei das
		/// Quote-Zeichen im Text verdoppelt wird.
		/// </summary>
		internal static void AppendLiteral<PatternSourceType>(StringBuilder sb, object Value)
		{
			// null and DBNull are handled before any type test, so they never reach the format
			// lookup.
			if (Value == null || Value is DBNull)
			{
				sb.Append("NULL");
				return;
			}
			// A DateOffset is resolved to its DateTime here and then takes the generic format path
			// below.
			if (Value is DateOffset dateOffset)
				Value = dateOffset.GetResultDateTime();

			switch (Value)
			{
				// The bool, eBit and eBool cases all funnel into AppendBool, so they render as
				// TRUE/FALSE or 1/0 depending on the dialect.
				case bool b:
					AppendBool<PatternSourceType>(sb, b);
					return;
				// eBit and eBool are enums, so these cases must stay above the general Enum case
				// or they would be written as numbers.
				case eBit bit:
					AppendBool<PatternSourceType>(sb, bit == eBit.True);
					return;
				case eBool eb:
					AppendBool<PatternSourceType>(sb, eb == eBool.True);
					return;
				// Any other enum is written as its underlying number, e.g. a member with value 3
				// becomes 3.
				case Enum e:
					sb.Append(System.Convert.ToInt64(e, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
					return;
				// Bytes are written as a hex literal, two uppercase digits each: {0x0A, 0xFF}
				// becomes 0x0AFF, and an empty array becomes just 0x.
				case byte[] bytes:
					sb.Append("0x");
					foreach (byte by in bytes)
						sb.Append(by.ToString("X2"));
					return;
			}

			// The composite format comes from LITERAL_Helpers per value type and dialect. Its
			// first character decides which quote character is escaped in strings.
			string Format = LITERAL_Helpers.GetFormat(Value.GetType(), typeof(PatternSourceType));
			if (Value is string s)
			{
				// Doubling the quote keeps the text inside the literal: O'Neil with a format
				// starting with ' becomes O''Neil. Formats starting with neither quote leave the
				// text unchanged.
				if (Format.StartsWith("\""))
					s = s.Replace("\"", "\"\"");
				else if (Format.StartsWith("'"))
					s = s.Replace("'", "''");
				Value = s;
			}
			// The invariant culture keeps numbers and dates independent of the machine locale,
			// e.g. a decimal point rather than a comma.
			sb.AppendFormat(CultureInfo.InvariantCulture, Format, Value);
		}
	}

	/// <summary>
	/// Ein Feld einer Tabelle, ohne Tabellenangabe: [Name].
	/// </summary>
	[Serializable]
	public sealed class DBFIELD<FieldType> : SqlConditionObject<FieldType>
	{
		/// <summary>
		/// Held without brackets, so "[Name]" and "Name" build equal objects.
		/// </summary>
		private readonly string _FieldName;

		public DBFIELD(string FieldName)
		{
			if (string.IsNullOrEmpty(FieldName))
				throw new ArgumentNullException(nameof(FieldName));
			_FieldName = RenderingTools.StripBrackets(FieldName);
		}

		public string FieldName => _FieldName;
		public string ColumnName => _FieldName;

		public override object GetValueObject()
		{
			// Returns the bare name, not the bracketed rendering.
			return _FieldName;
		}

		protected override void RenderValue<PatternSourceType>(StringBuilder sb, List<object> parameters, List<object> SubSelectInfos)
		{
			RenderingTools.AppendName(sb, _FieldName);
		}

		public override ConditionObjects GetCorrespondingEnum() => ConditionObjects.DBFIELD;

		public override bool Equals(object obj)
		{
			// Names match case-insensitively, and the type pattern also requires the same
			// FieldType.
			return obj is DBFIELD<FieldType> other && string.Equals(other._FieldName, _FieldName, StringComparison.OrdinalIgnoreCase);
		}

		public override int GetHashCode()
		{
			// Upper-casing makes names that differ only in case hash alike, in line with Equals.
			// XOR with FieldType spreads equal names of different types.
			return _FieldName.ToUpperInvariant().GetHashCode() ^ typeof(FieldType).GetHashCode();
		}
	}

	/// <summary>
	/// Eine Tabelle der Datenbank: [TPerson].
	/// </summary>
	[Serializable]
	public sealed class DBTABLE : SqlConditionObject<DataTable>
	{
		private readonly string _TableName;

		public DBTABLE(string TableName)
		{
			if (string.IsNullOrEmpty(TableName))
				throw new ArgumentNullException(nameof(TableName));
			_TableName = RenderingTools.StripBrackets(TableName);
		}

		public string TableName => _TableName;

		public override object GetValueObject()
		{
			return _TableName;
		}

		protected override void RenderValue<PatternSourceType>(StringBuilder sb, List<object> parameters, List<object> SubSelectInfos)
		{
			RenderingTools.AppendName(sb, _TableName);
		}

		public override ConditionObjects GetCorrespondingEnum() => ConditionObjects.DBTABLE;

		public override bool Equals(object obj)
		{
			return obj is DBTABLE other && string.Equals(other._TableName, _TableName, StringComparison.OrdinalIgnoreCase);
		}

		public override int GetHashCode()
		{
			// Upper-cased for the same reason as DBFIELD, so the case-insensitive Equals keeps
			// hash consistency.
			return _TableName.ToUpperInvariant().GetHashCode();
		}
	}

	/// <summary>
	/// Ein Feld mit Tabellenangabe: [TPerson].[Name]. In DataTable-Ausdrücken wird nur das Feld
	/// geschrieben.
	/// </summary>
	[Serializable]
	public sealed class FULLYQUALIFIEDFIELD<FieldType> : SqlConditionObject<FieldType>
	{
		private readonly DBTABLE Table;
		private readonly DBFIELD<FieldType> Field;

		public FULLYQUALIFIEDFIELD(DBTABLE Table, DBFIELD<FieldType> Field)
		{
			// Both parts are required; Equals and GetHashCode dereference them without checks.
			this.Table = Table ?? throw new ArgumentNullException(nameof(Table));
			this.Field = Field ?? throw new ArgumentNullException(nameof(Field));
		}

		public FULLYQUALIFIEDFIELD(string TableName, string FieldName)
			: this(new DBTABLE(TableName), new DBFIELD<FieldType>(FieldName))
		{
		}

		/// <summary>
		/// Nimmt den vollen Namen in der Form [Tabelle].[Feld] oder Tabelle.Feld.
		/// </summary>
		public FULLYQUALIFIEDFIELD(string FullyQualifiedName)
		{
			if (string.IsNullOrEmpty(FullyQualifiedName))
				throw new ArgumentNullException(nameof(FullyQualifiedName));
			string Name = FullyQualifiedName.Trim();
			// "[TPerson].[Name]" finds "].[" at index 8, and Split moves to the dot at 9, giving
			// "[TPerson]" and "[Name]", which the constructors strip. Without that token the last
			// dot splits, so "dbo.T.F" gives table "dbo.T" and field "F".
			int Split = Name.IndexOf("].[", StringComparison.Ordinal);
			if (Split >= 0)
				Split++;
			else
				Split = Name.LastIndexOf('.');
			// No dot (-1), a leading dot (0) or a trailing dot leaves one side empty and is
			// rejected.
			if (Split <= 0 || Split >= Name.Length - 1)
				throw new ArgumentException($"'{FullyQualifiedName}' ist kein Feldname mit Tabellenangabe.", nameof(FullyQualifiedName));
			Table = new DBTABLE(Name.Substring(0, Split));
			Field = new DBFIELD<FieldType>(Name.Substring(Split + 1));
		}

		public string TableName => Table.TableName;
		public string FieldName => Field.FieldName;

		/// <summary>
		/// The table is exposed as the left side and the field as the right side.
		/// </summary>
		public override SqlConditionObject GetLeftSide() => Table;
		public override SqlConditionObject GetRightSide() => Field;

		public override ConditionObjects GetCorrespondingEnum() => ConditionObjects.FULLYQUALIFIEDFIELD;

		public override bool Equals(object obj)
		{
			// Delegates to the case-insensitive comparisons of DBTABLE and DBFIELD.
			return obj is FULLYQUALIFIEDFIELD<FieldType> other && other.Table.Equals(Table) && other.Field.Equals(Field);
		}

		public override int GetHashCode()
		{
			return Table.GetHashCode() ^ Field.GetHashCode();
		}
	}

	/// <summary>
	/// Ein fester Wert, der als Literal in den Text geschrieben wird.
	/// </summary>
	[Serializable]
	public class LITERAL<ValueType> : SqlConditionObject<ValueType>
	{
		private readonly ValueType Value;

		public LITERAL(ValueType Value)
		{
			this.Value = Value;
		}

		public override object GetValueObject()
		{
			return Value;
		}

		protected override void RenderValue<PatternSourceType>(StringBuilder sb, List<object> parameters, List<object> SubSelectInfos)
		{
			RenderingTools.AppendLiteral<PatternSourceType>(sb, Value);
		}

		public override ConditionObjects GetCorrespondingEnum() => ConditionObjects.LITERAL;

		public override bool Equals(object obj)
		{
			// The static object.Equals handles a null Value on either side; GetHashCode returns 0
			// for null to match.
			return obj is LITERAL<ValueType> other && Equals(other.Value, Value);
		}

		public override int GetHashCode()
		{
			return Value == null ? 0 : Value.GetHashCode();
		}
	}

	/// <summary>
	/// Ein Wert, der als Parameter (@param0, @param1 ...) an den Befehl geht. Wo keine Parameter möglich
	/// sind (DataTable-Ausdrücke), wird er als Literal geschrieben.
	/// </summary>
	[Serializable]
	public sealed class PARAMETER<ValueType> : SqlConditionObject<ValueType>
	{
		private readonly ValueType Value;

		public PARAMETER(ValueType Value)
		{
			this.Value = Value;
		}

		public override object GetValueObject()
		{
			return Value;
		}

		protected override void RenderValue<PatternSourceType>(StringBuilder sb, List<object> parameters, List<object> SubSelectInfos)
		{
			// The placeholder number is the list count before the add, so the first value is
			// @param0 and the next @param1, and the list index equals the number. Without a list,
			// or for a non-parameter dialect, the value is inlined as a literal.
			if (parameters != null && RenderingTools.UsesParameters<PatternSourceType>())
			{
				sb.Append("@param").Append(parameters.Count.ToString(CultureInfo.InvariantCulture));
				parameters.Add(Value);
			}
			else
				RenderingTools.AppendLiteral<PatternSourceType>(sb, Value);
		}

		public override ConditionObjects GetCorrespondingEnum() => ConditionObjects.PARAMETER;
	}

	/// <summary>
	/// Eine feste Bedingung: TRUE oder FALSE.
	/// </summary>
	[Serializable]
	public sealed class BOOL : SqlConditionObject<bool>
	{
		private readonly bool Value;

		public BOOL(bool Value)
		{
			this.Value = Value;
		}

		public BOOL(eBool Value) : this(Value == eBool.True)
		{
		}

		public override object GetValueObject()
		{
			return Value;
		}

		/// <summary>
		/// SQL Server kennt keine Wahrheitswerte als Ausdruck, daher dort 1=1 bzw. 1=0.
		/// </summary>
		protected override void RenderValue<PatternSourceType>(StringBuilder sb, List<object> parameters, List<object> SubSelectInfos)
		{
			// Written as a complete condition, so SQL Server gets a comparison that can stand
			// alone in a WHERE clause.
			if (RenderingTools.IsExpression<PatternSourceType>() || RenderingTools.IsAccess<PatternSourceType>())
				sb.Append(Value ? "TRUE" : "FALSE");
			else
				sb.Append(Value ? "(1=1)" : "(1=0)");
		}

		public override ConditionObjects GetCorrespondingEnum() => ConditionObjects.BOOL;

		public override bool Equals(object obj)
		{
			return obj is BOOL other && other.Value == Value;
		}

		public override int GetHashCode()
		{
			return Value.GetHashCode();
		}
	}

	/// <summary>
	/// Ein fester Bit-Wert (1/0) für den Vergleich mit Bit-Spalten.
	/// </summary>
	[Serializable]
	public sealed class BIT : SqlConditionObject<eBit>
	{
		private readonly eBit Value;

		public BIT(eBit Value)
		{
			this.Value = Value;
		}

		public BIT(bool Value) : this(Value ? eBit.True : eBit.False)
		{
		}

		public override object GetValueObject()
		{
			return Value;
		}

		protected override void RenderValue<PatternSourceType>(StringBuilder sb, List<object> parameters, List<object> SubSelectInfos)
		{
			// Written as an operand through AppendBool: 1/0 for SQL Server, TRUE/FALSE for
			// expression and Access dialects.
			RenderingTools.AppendBool<PatternSourceType>(sb, Value == eBit.True);
		}

		public override ConditionObjects GetCorrespondingEnum() => ConditionObjects.BIT;

		public override bool Equals(object obj)
		{
			return obj is BIT other && other.Value == Value;
		}

		public override int GetHashCode()
		{
			return Value.GetHashCode();
		}
	}

	/// <summary>
	/// Die festen Werte als gemeinsame Instanzen.
	/// </summary>
	public static class CONST_LITERAL
	{
		/// <summary>
		/// Shared immutable instances; Equals compares values, so new instances with the same value
		/// still compare equal.
		/// </summary>
		public static readonly BOOL TRUE_BOOL = new BOOL(true);
		public static readonly BOOL FALSE_BOOL = new BOOL(false);
		public static readonly BIT TRUE_BIT = new BIT(eBit.True);
		public static readonly BIT FALSE_BIT = new BIT(eBit.False);
	}

	/// <summary>
	/// Beziehung zwischen einer Eltern- und einer Detailtabelle. Der Name folgt der Regel
	/// Elterntabelle_Detailtabelle, z.B. TVorgang_TVorgangHistorieDetail.
	/// </summary>
	[Serializable]
	public abstract class RELATION : SqlConditionObject<bool>
	{
		public abstract string ParentTableName { get; }
		public abstract string ChildTableName { get; }

		public string RelationName => ParentTableName + "_" + ChildTableName;
	}

	/// <summary>
	/// Beziehung über ein Feld der Eltern- und ein Feld der Detailtabelle; als Bedingung die
	/// Verknüpfung beider Felder.
	/// </summary>
	[Serializable]
	public sealed class RELATION<KeyType> : RELATION
	{
		private readonly FULLYQUALIFIEDFIELD<KeyType> ParentField;
		private readonly FULLYQUALIFIEDFIELD<KeyType> ChildField;

		public RELATION(FULLYQUALIFIEDFIELD<KeyType> ParentField, FULLYQUALIFIEDFIELD<KeyType> ChildField)
		{
			this.ParentField = ParentField ?? throw new ArgumentNullException(nameof(ParentField));
			this.ChildField = ChildField ?? throw new ArgumentNullException(nameof(ChildField));
		}

		/// <summary>
		/// The table names come from the two qualified fields, so RelationName is built from
		/// ParentField's table and ChildField's table.
		/// </summary>
		public override string ParentTableName => ParentField.TableName;
		public override string ChildTableName => ChildField.TableName;

		/// <summary>
		/// The parent field is the left side and the child field the right side.
		/// </summary>
		public override SqlConditionObject GetLeftSide() => ParentField;
		public override SqlConditionObject GetRightSide() => ChildField;

		public override ConditionObjects GetCorrespondingEnum() => ConditionObjects.RELATION;
	}

	/// <summary>
	/// Ein Feld, das über eine Relation in einer Detailtabelle liegt.
	/// </summary>
	public interface IRELATEDFIELD
	{
		RELATION Relation { get; }
		string ColumnName { get; }
		string TableName { get; }
		SqlConditionObject AsDBFIELD { get; }
	}

	/// <summary>
	/// Pairs a relation with a bare field of the child table. TableName reports the relation's
	/// child table, and AsDBFIELD gives the unqualified field.
	/// </summary>
	[Serializable]
	public sealed class RELATEDFIELD<FieldType> : SqlConditionObject<FieldType>, IRELATEDFIELD
	{
		private readonly RELATION _Relation;
		private readonly DBFIELD<FieldType> Field;

		public RELATEDFIELD(RELATION Relation, DBFIELD<FieldType> Field)
		{
			_Relation = Relation ?? throw new ArgumentNullException(nameof(Relation));
			this.Field = Field ?? throw new ArgumentNullException(nameof(Field));
		}

		public RELATION Relation => _Relation;
		public string ColumnName => Field.FieldName;
		/// <summary>
		/// Die Detailtabelle, in der das Feld liegt.
		/// </summary>
		public string TableName => _Relation.ChildTableName;
		public SqlConditionObject AsDBFIELD => Field;

		/// <summary>
		/// The left side is the relation itself, so a renderer walking the tree reaches both joined
		/// fields before the field.
		/// </summary>
		public override SqlConditionObject GetLeftSide() => _Relation;
		public override SqlConditionObject GetRightSide() => Field;

		public override ConditionObjects GetCorrespondingEnum() => ConditionObjects.RELATEDFIELD;
	}
}
