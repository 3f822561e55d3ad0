/*
 * Holds the condition tree of a WHERE part and grows it with AND or OR. An empty root is replaced
 * outright. Otherwise the root is wrapped in a new sqlAND or sqlOR unless it already has that
 * type, and incoming nodes of the same type are flattened into it. Rendering adds " WHERE ", the
 * tree and a space, or nothing when the tree is empty.
 */
using System.Text;

namespace IxvoTia.OfficeKit.DataBase
{
	public sealed class sqlWHERE : sqlStatement
	{
		public sqlCondition Condition;

		public sqlWHERE()
		{
			// Starting with an empty sqlAND lets the first added condition simply replace it.
			Condition = new sqlAND(new System.Collections.Generic.List<sqlCondition>());
		}
		public sqlWHERE(sqlCondition condition)
		{
			Condition = condition;
		}

		public void AddWithAND(sqlCondition Condition)
		{
			if(!this.Condition.ContainsData)
			{
				this.Condition = Condition;
				return;
			}
			// With root a, adding b gives AND[a,b], rendered "(a) AND (b)". Adding AND[c,d] then
			// gives AND[a,b,c,d], not a nested group.
			if (Condition is sqlAND and)
			{
				if (!(this.Condition is sqlAND))
				{
					sqlAND newAnd = new sqlAND(new System.Collections.Generic.List<sqlCondition>());
					newAnd.Conditions.Add(this.Condition);
					this.Condition = newAnd;
				}
				((sqlAND)this.Condition).Conditions.AddRange(and.Conditions);
			}
			else
			{
				if(!(this.Condition is sqlAND))
				{
					sqlAND newAnd = new sqlAND(new System.Collections.Generic.List<sqlCondition>());
					newAnd.Conditions.Add(this.Condition);
					this.Condition = newAnd;
				}
				((sqlAND)this.Condition).Conditions.Add(Condition);
			}
		}
		public void AddWithOR(sqlCondition Condition)
		{
			if(!this.Condition.ContainsData)
			{
				this.Condition = Condition;
				return;
			}
			if(Condition is sqlOR or)
			{
				if (!(this.Condition is sqlOR))
				{
					sqlOR newOr = new sqlOR(new System.Collections.Generic.List<sqlCondition>());
					newOr.Conditions.Add(this.Condition);
					this.Condition = newOr;
				}
				((sqlOR)this.Condition).Conditions.AddRange(or.Conditions);
			}
			else
			{
				if (!(this.Condition is sqlOR))
				{
					sqlOR newOr = new sqlOR(new System.Collections.Generic.List<sqlCondition>());
					newOr.Conditions.Add(this.Condition);
					this.Condition = newOr;
				}
				((sqlOR)this.Condition).Conditions.Add(Condition);
			}
		}

		public override StringBuilder CreateSQLClause(StringBuilder sb)
		{
			if(!this.ContainsData) return sb;
			return Condition.CreateSQLClause(sb.Append(" WHERE ")).Append(' ');
		}

		public override bool ContainsData => this.Condition.ContainsData;
	}
}
