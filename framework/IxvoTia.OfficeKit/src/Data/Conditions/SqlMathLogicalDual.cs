/*
 * Base for arithmetic operators on two operands of one numeric type, with a result of that same
 * type. It stores both operands and returns them as left and right side.
 */
namespace IxvoTia.OfficeKit.Data.Conditions
{
    using System;

    [Serializable]
    public abstract class SqlMathLogicalDual<NumType>
        : SqlFunction<NumType, NumType, NumType>
    {
        protected SqlConditionObject<NumType> LeftSide;
        protected SqlConditionObject<NumType> RightSide;

        protected SqlMathLogicalDual(SqlConditionObject<NumType> LeftSide, SqlConditionObject<NumType> RightSide)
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
}
