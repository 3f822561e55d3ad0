/*
 * Links a table type to the owner table type given as type argument. Each closed generic type
 * keeps one static TableType instance, which supplies the owner's primary key and table name.
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    [Serializable]
    public abstract class AenderungenTableType<TableType> : INTHardDelNoRelTT where TableType: AnyTable, new()
    {
        private static TableType OwnerType = new TableType();

        public TableType OwnerTableType { get { return OwnerType; } }
        public string OwnerPrimaryKey { get { return OwnerTableType.PrimaryKey; } }
        public string OwnerTableName { get { return OwnerTableType.Name; } }
    }
}
