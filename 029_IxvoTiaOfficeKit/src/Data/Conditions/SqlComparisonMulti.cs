namespace IxvoTia.OfficeKit.Data.Conditions
{
    using System;
    using IxvoTia.OfficeKit.Data.Conditions.Tools;

    /// <summary>
    /// Typesafe class for SQL IN statements, implements the Operators: IN, IN, EXISTS
    /// </summary>
    /// <typeparam name="CompareType"></typeparam>
    [Serializable]
    public class SqlComparisonMulti<CompareType>
        : SqlCondition<CompareType, CompareType[]>
    {

    }
}
