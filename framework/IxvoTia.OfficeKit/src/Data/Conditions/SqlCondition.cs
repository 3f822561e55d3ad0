namespace IxvoTia.OfficeKit.Data.Conditions
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Newtonsoft.Json;
    using IxvoTia.OfficeKit.Helpers;
    using IxvoTia.OfficeKit.Remoting.Caching;


    /// <summary>
    /// Typesafe SQL-Predicate with two Parameters
    /// </summary>
    /// <typeparam name="LeftInputType"></typeparam>
    /// <typeparam name="RightInputType"></typeparam>
    [Serializable]
    public class SqlCondition<LeftInputType, RightInputType>
        : SqlFunction<bool, LeftInputType, RightInputType>
    {
    }

    /// <summary>
    /// Typesafe SQL-Predicate with one Parameter
    /// </summary>
    /// <typeparam name="InputType"></typeparam>
    [Serializable]
    public class SqlCondition<InputType>
        : SqlFunction<bool, InputType>
    {
    }
}
