namespace IxvoTia.OfficeKit.Data.Conditions
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Newtonsoft.Json;
    using IxvoTia.OfficeKit.Helpers;

    /// <summary>
    /// SQL convert with one SQL input
    /// </summary>
    /// <typeparam name="ResultType"></typeparam>
    /// <typeparam name="ObjType"></typeparam>
    [Serializable]
    public abstract class SqlConvertSingle<ResultType, ObjType>
        : SqlFunction<ResultType, ObjType>
    {
        /// <summary>
        /// The single operand is exposed as the left side for rendering and tree walking.
        /// </summary>
        protected SqlConditionObject<ObjType> Input;

        protected SqlConvertSingle(SqlConditionObject<ObjType> Input)
        {
            this.Input = Input;
        }

        public override SqlConditionObject GetLeftSide()
        {
            return Input;
        }

    }

    /// <summary>
    /// SQL convert with one SQL-String input and string output
    /// </summary>
    /// <typeparam name="ObjType"></typeparam>
    [Serializable]
    public abstract class SqlStringConvertSingle<ObjType>
        : SqlConvertSingle<string, ObjType>
    {
        /// <summary>
        /// Output is always string, whatever the input type.
        /// </summary>
        protected SqlStringConvertSingle(SqlConditionObject<ObjType> Input) : base(Input)
        {
        }
    }
}
