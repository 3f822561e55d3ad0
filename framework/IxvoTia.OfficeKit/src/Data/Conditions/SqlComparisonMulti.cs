namespace IxvoTia.OfficeKit.Data.Conditions
{
    using System;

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
