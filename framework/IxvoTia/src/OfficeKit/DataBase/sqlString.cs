/*
 * Wraps raw SQL text, appending it plus a trailing space when non-empty, and nothing when null or
 * empty.
 */
using System.Text;

namespace IxvoTia.OfficeKit.DataBase
{
	public sealed class sqlString : sqlStatement
	{
		public string Value;
		public sqlString(string sqlString)
		{
			Value = sqlString;
		}
		public override StringBuilder CreateSQLClause( StringBuilder sb )
		{
			if(this.ContainsData)
				sb.Append(Value)
				.Append(' ');
			return sb;
		}

		public override bool ContainsData => !string.IsNullOrEmpty(Value);
	}
}
