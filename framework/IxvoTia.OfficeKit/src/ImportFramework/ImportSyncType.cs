/*
 * AddAndSync equals AddUnmatchedData combined with SynchronizeMatchedData (1 | 2 = 3).
 */
namespace IxvoTia.OfficeKit.ImportFramework
{
    public enum ImportSyncType
    {
        None = 0x00,
        AddUnmatchedData = 0x01,
        SynchronizeMatchedData = 0x02,
        AddAndSync = 0x03,
    }
}
