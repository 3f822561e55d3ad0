using System.Collections.Generic;
using System.Text;

namespace IxvoTia.OfficeKit.DataBase
{
	public abstract class sqlCondition : sqlStatement
	{

	}
	/// <summary>
	/// ands all of the given clauses
	/// </summary>
	public sealed class sqlAND : sqlCondition
	{
		public List<sqlCondition> Conditions;

		public sqlAND(List<sqlCondition> ANDConditions)
		{
			Conditions = ANDConditions;
		}
		/// <summary>
		/// Each member is wrapped in parentheses, so members' own AND/OR keep their grouping, e.g.
		/// "(a) AND (b)". An empty list renders nothing.
		/// </summary>
		public override StringBuilder CreateSQLClause(StringBuilder sb)
		{
			for( var idx = 0; idx < Conditions.Count -1; idx++)
			{
				Conditions[idx].CreateSQLClause(sb.Append('(')).Append(") AND ");
			}
			if(Conditions.Count > 0)
				Conditions[Conditions.Count -1].CreateSQLClause(sb.Append('(')).Append(')');
			return sb;
		}

		public override bool ContainsData => Conditions.Count > 0;
	}
	/// <summary>
	/// ors all of the given clauses
	/// </summary>
	public sealed class sqlOR : sqlCondition
	{
		public List<sqlCondition> Conditions;

		public sqlOR(List<sqlCondition> ORConditions)
		{
			Conditions = ORConditions;
		}
		/// <summary>
		/// Same layout as sqlAND, giving "(a) OR (b)".
		/// </summary>
		public override StringBuilder CreateSQLClause( StringBuilder sb )
		{
			for  (var idx = 0; idx < Conditions.Count - 1; idx++)
			{
				Conditions[idx].CreateSQLClause(sb.Append('(')).Append(") OR ");
			}

			if (Conditions.Count > 0)
				Conditions[Conditions.Count - 1].CreateSQLClause(sb.Append('(')).Append(')');
			return sb;
		}

		public override bool ContainsData => Conditions.Count > 0;
	}
	/// <summary>
	/// tests if the Column contains any of the given values (allowedValues) (like OR but only for one columnname on the left and more than one allowed value(s) on the right)
	/// </summary>
	public sealed class sqlIN : sqlCondition
	{
		public string left;
		public List<string> right;
		public sqlIN(string ColumnName, List<string> AllowedValues)
		{
			left = ColumnName;
			right = AllowedValues;
		}
		public sqlIN(string ColumnName, List<object> AllowedValues)
		{
			left = ColumnName;
			right = new List<string>();
			foreach (var item in AllowedValues)
				right.Add(item.ToString());
		}
		/// <summary>
		/// Values are inserted as given, with no quoting, so text values must already be quoted by
		/// the caller.
		/// </summary>
		public override StringBuilder CreateSQLClause(StringBuilder sb)
		{
			sb.Append(left).Append(" IN(");
	
			if (right.Count > 0)
			{
				foreach (var item in right)
					if (item != "") //skips empty entries
						sb.Append(item).Append(',');
			}
			else
				sb.Append(" -1 ");
			if (sb[sb.Length - 1] == '(') //every value was empty
				sb.Append(" -1 ");
				
			// Replaces the trailing comma (or trailing space) with the closing bracket.
			sb[sb.Length - 1] = ')';
			return sb;
		}

		public override bool ContainsData => !string.IsNullOrEmpty(left) && right.Count > 0;
	}
	public sealed class sqlConditionString : sqlCondition
	{
		public string Condition;
		public sqlConditionString(string Condition) { this.Condition = Condition; }
		/// <summary>
		/// The text is inserted verbatim; the parentheses come from the enclosing AND or OR.
		/// </summary>
		public override StringBuilder CreateSQLClause(StringBuilder sb)
		{
			return sb.Append(Condition);
		}

		public override bool ContainsData => !string.IsNullOrEmpty(Condition);
	}
}
