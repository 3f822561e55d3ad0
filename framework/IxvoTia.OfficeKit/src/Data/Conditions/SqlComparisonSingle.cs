namespace IxvoTia.OfficeKit.Data.Conditions
{
    using System;

    /// <summary>
    /// SQL predicate with one operator
    /// </summary>
    /// <typeparam name="CompareType"></typeparam>
    [Serializable]
    public class SqlComparisonSingle<CompareType>
        : SqlCondition<CompareType>
    {
        /// <summary>
        /// The single operand is exposed as the left side. No right side is set here.
        /// </summary>
        protected SqlConditionObject<CompareType> Input;

        /// <summary>
        /// Protected constructor
        /// </summary>
        /// <param name="Input"></param>
        protected SqlComparisonSingle(SqlConditionObject<CompareType> Input)
        {
            this.Input = Input;
        }

        public override SqlConditionObject GetLeftSide()
        {
            return Input;
        }

    }
}
