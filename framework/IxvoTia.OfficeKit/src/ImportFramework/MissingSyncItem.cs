/*
 * Wraps sync columns in items for comparison: MissingItemsFor returns one item per given column in
 * the same order, and each item's hash code is taken from its column.
 */
using System.Data;

namespace IxvoTia.OfficeKit.ImportFramework
{
    public class MissingSyncItem
    {
        public static MissingSyncItem[] MissingItemsFor(DataColumn[] SyncColumns)
        {
            MissingSyncItem[] ReturnArray = new MissingSyncItem[SyncColumns.Length];
            for (int i = 0; i < SyncColumns.Length; i++)
                ReturnArray[i] = new MissingSyncItem(SyncColumns[i]);
            return ReturnArray;
        }

        DataColumn SyncColumn;
        MissingSyncItem(DataColumn SyncColumn){
            // A null column is replaced by a new DataColumn, so Equals and GetHashCode never
            // dereference null.
            this.SyncColumn = SyncColumn ?? new DataColumn();
        }
        public override bool Equals(object obj)
        {
            MissingSyncItem that = obj as MissingSyncItem;
            if(that == null)
                return false;
            return SyncColumn.Equals(that.SyncColumn) && base.Equals(obj);
        }
        public override int GetHashCode()
        {
            return SyncColumn.GetHashCode();
        }
    }
}
