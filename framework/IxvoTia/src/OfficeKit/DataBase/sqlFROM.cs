/*
 * Renders a FROM part with its sources joined by commas, so sources t1 and t2 give "FROM t1,t2 ".
 */
using System.Collections.Generic;
using System.Text;

namespace IxvoTia.OfficeKit.DataBase
{
	public sealed class sqlFROM : sqlStatement
	{
		public List<string> Sources;

		public sqlFROM(string Source)
		{
			Sources = new List<string>();
			Sources.Add(Source);
		}
		public sqlFROM(List<string> sources)
		{
			Sources = sources;
		}

		public override StringBuilder CreateSQLClause(StringBuilder sb)
		{
			sb.Append("FROM ");
			foreach(var arr in Sources)
				sb.Append(arr)
					.Append(',');
			// Turns the trailing comma into the space that separates the next part.
			sb[sb.Length - 1] = ' ';
			return sb;
		}

		public override bool ContainsData => Sources.Count > 0;
	}

}
