/*
 * Base of the SQL parts; each appends itself to a StringBuilder and reports ContainsData.
 */
using System.Text;

namespace IxvoTia.OfficeKit.DataBase
{
	public abstract class sqlStatement
	{
		public abstract StringBuilder CreateSQLClause( StringBuilder sb );
		public string CreateSQLClause()
		{
			return CreateSQLClause(new StringBuilder()).ToString();
		}
		public abstract bool ContainsData { get; }
	}
}
