/*
 * Renders a SELECT list with its entries joined by commas, so a and b give "SELECT a,b ".
 */
using System.Collections.Generic;
using System.Text;

namespace IxvoTia.OfficeKit.DataBase
{
	public sealed class sqlSELECT : sqlStatement
	{
		public List<string> Selects;

		public sqlSELECT(List<string> selects)
		{
			Selects = selects;
		}
		public override StringBuilder CreateSQLClause( StringBuilder sb )
		{
			sb.Append("SELECT ");
			foreach(var i in Selects)
				sb.Append(i)
					.Append(',');
			// The trailing comma becomes the separating space.
			sb[sb.Length - 1] = ' ';
				return sb;
		}

		public override bool ContainsData => Selects.Count>0;
	}
}
