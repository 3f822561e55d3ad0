/*
 * Assembles a whole query by rendering SELECT, FROM, WHERE and a free-text tail into one
 * StringBuilder, in that order, skipping any part that is null.
 */
using System.Text;

namespace IxvoTia.OfficeKit.DataBase
{
	public sealed class SQLClause : sqlStatement
	{
		public sqlSELECT Select;
		public sqlFROM From;
		public sqlWHERE Where;
		public sqlStatement Rest;

		public SQLClause(sqlSELECT select, sqlFROM from, sqlWHERE where, string rest)
		{
			Select = select;
			From = from;
			Where = where;
			// Wrapping the tail in sqlString makes a null or empty tail render nothing.
			Rest = new sqlString(rest);
		}

		public override StringBuilder CreateSQLClause(StringBuilder sb)
		{
			if(Select != null)
				Select.CreateSQLClause(sb);
			if(From != null)
				From.CreateSQLClause(sb);
			if (Where != null)
				Where.CreateSQLClause(sb);
			if (Rest != null)
				Rest.CreateSQLClause(sb);
			return sb;
		}

		public override bool ContainsData => this.Select.ContainsData && this.From.ContainsData;
	}
}
