/*
 * Builds a TableKey for a table type, given either the Type or its full name; a name is resolved
 * within DbTableCreator's assembly.
 */
using System;
using SimmoTech.Utils.Data;
using System.Security.Permissions;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    public sealed class TableKeyCreator
    {
        public static TableKey CreateTypedTableKey(string TypeName, Object Key)
        {
            // An unknown name resolves to a null type, which is passed on unchanged.
            return CreateTypedTableKey(DbTableCreator.CreateDbTableType(TypeName), Key);
        }

        public static TableKey CreateTypedTableKey(Type TableType, Object Key)
        {
            return TableKey.CreateTypedTableKey(TableType, Key);
        }
    }
}
