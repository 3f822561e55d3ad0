/*
 * Two-operand comparisons. The two-type class stores a typed left and right operand and exposes
 * them through GetLeftSide and GetRightSide. The one-type class fixes both operands to the same
 * type.
 */
namespace IxvoTia.OfficeKit.Data.Conditions
{
    using System;

    /// <summary>
    /// Forwards both operands unchanged to the two-type base. It differs from that base only in
    /// taking a single type argument for both sides.
    /// </summary>
    [Serializable]
    public class SqlComparison<CompareType>
        : SqlComparison<CompareType, CompareType>
    {
        protected SqlComparison(SqlConditionObject<CompareType> LeftSide, SqlConditionObject<CompareType> RightSide) : base(LeftSide, RightSide)
        {
        }
    }

    /// <summary>
    /// Typesafe SQL-Comparison
    /// </summary>
    /// <typeparam name="CompareType1"></typeparam>
    /// <typeparam name="CompareType2"></typeparam>
    [Serializable]
    public class SqlComparison<CompareType1, CompareType2>
        : SqlCondition<CompareType1, CompareType2>
    {
        protected SqlConditionObject<CompareType1> LeftSide;
        protected SqlConditionObject<CompareType2> RightSide;

        #region Constructors

        /// <summary>
        /// Protected constructor
        /// </summary>
        /// <param name="LeftSide"></param>
        /// <param name="RightSide"></param>
        protected SqlComparison(SqlConditionObject<CompareType1> LeftSide, SqlConditionObject<CompareType2> RightSide)
        {
            this.LeftSide = LeftSide;
            this.RightSide = RightSide;
        }

        #endregion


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
