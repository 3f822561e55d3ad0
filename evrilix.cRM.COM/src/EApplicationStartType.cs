namespace evrilix.cRM.COM
{
    /// <summary>
    /// How <see cref="cRMApplication"/> reaches the cRM program: attach to the running instance,
    /// or start a new one.
    /// </summary>
    public enum EApplicationStartType
    {
        GetActiveInstance = 0,
        CreateAlwaysNewInstance = 1
    }
}
