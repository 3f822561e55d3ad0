namespace IxvoTia.OfficeKit.Data
{
    /// <summary>Meldet eine ausgeführte Abfrage (für die Protokollierung).</summary>
    public delegate void ExecutedQueryEventHandler(DataBaseTypes DbType, string Query, object[] Parameters);
}
