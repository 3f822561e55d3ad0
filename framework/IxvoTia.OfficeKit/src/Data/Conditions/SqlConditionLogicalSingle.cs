/*
 * Base for boolean operators with one boolean operand. The constructor stores the operand, which
 * is returned as the left side; no right side is defined here.
 */
namespace IxvoTia.OfficeKit.Data.Conditions
{
    using System;

    /// <summary>
    /// SQL logical with one operator
    /// </summary>
    [Serializable]
    public abstract class SqlConditionLogicalSingle
        : SqlCondition<bool>
    {
        protected SqlConditionObject<bool> Input;

        protected SqlConditionLogicalSingle(SqlConditionObject<bool> Input)
        {
            this.Input = Input;
        }

        public override SqlConditionObject GetLeftSide()
        {
            return Input;
        }

    }
}
