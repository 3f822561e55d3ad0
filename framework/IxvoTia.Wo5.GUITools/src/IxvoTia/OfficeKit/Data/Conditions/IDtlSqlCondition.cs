namespace IxvoTia.OfficeKit.Data.Conditions
{
    /// <summary>
    /// Bedingung über die Detaildatensätze einer Relation (DtlCONTAINS, DtlALL ...): die innere
    /// Bedingung und der Name der Relation, über die sie ausgewertet wird.
    /// </summary>
    public interface IDtlSqlCondition
    {
        SqlConditionObject<bool> SubCondtion { get; }

        string DetailRelationName { get; }
    }
}
