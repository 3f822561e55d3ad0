/*
 * Fits a SqlConditionObject<bool> into the sqlCondition tree, so it can sit inside AND, OR and
 * WHERE parts. Rendering is handed to DbAccessHelpers.RenderSqlCondition with the stored database
 * type and the caller's parameter list.
 */
using IxvoTia.OfficeKit.Data.Conditions;
using System.Collections.Generic;
using System.Text;

namespace IxvoTia.OfficeKit.DataBase
{
	public sealed class sqlConditionObjectWrapper : sqlCondition
	{
		public SqlConditionObject<bool> Value;
		readonly Data.DataBaseTypes RendererType;
		readonly List<object> Parameters;

		/// <summary>
		/// Resolves the database type once, at construction, from the given helper.
		/// </summary>
		public sqlConditionObjectWrapper(SqlConditionObject<bool> Condition, Data.DbAccessHelpers Db, List<object> Parameters) : this(Condition, Db.GetDbType(), Parameters) { }
		public sqlConditionObjectWrapper(SqlConditionObject<bool> Condition, Data.DataBaseTypes DbType, List<object> Parameters)
		{
			Value = Condition;
			RendererType = DbType;
			this.Parameters = Parameters;
		}
		public override StringBuilder CreateSQLClause(StringBuilder sb)
		{
			if (this.ContainsData)
				return Data.DbAccessHelpers.RenderSqlCondition(RendererType, sb, Value, Parameters);
			return sb;
		}

		public override bool ContainsData => this.Value != null;
	}
}
