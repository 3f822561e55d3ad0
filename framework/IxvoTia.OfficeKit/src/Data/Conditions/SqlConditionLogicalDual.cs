/*
 * Base for boolean operators over two boolean operands, which it stores and exposes as left and
 * right side. The multi-operand variant below takes a boolean array as its input instead.
 */
namespace IxvoTia.OfficeKit.Data.Conditions
{
    using System;


    /// <summary>
    /// SQL logical with two operators
    /// </summary>
    [Serializable]
    public abstract class SqlConditionLogicalDual
        : SqlCondition<bool, bool>
    {
        protected SqlConditionObject<bool> LeftSide;
        protected SqlConditionObject<bool> RightSide;

        protected SqlConditionLogicalDual(SqlConditionObject<bool> LeftSide, SqlConditionObject<bool> RightSide)
        {
            this.LeftSide = LeftSide;
            this.RightSide = RightSide;
        }

        public override SqlConditionObject GetLeftSide()
        {
            return LeftSide;
        }

        public override SqlConditionObject GetRightSide()
        {
            return RightSide;
        }
    }

    /// <summary>
    /// SQL mulitiple logical operation
    /// </summary>
    [Serializable]
    public class SqlConditionLogicalMulti
        : SqlCondition<bool[]>
    {
    }
}
