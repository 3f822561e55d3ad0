/*
 * Finds a type by its full name within this assembly and creates it through its parameterless
 * constructor, returning it as AnyTable.
 */
using System;
using System.Reflection;
using SimmoTech.Utils.Data;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    public sealed class DbTableCreator
    {
        public static AnyTable CreateDbTable(string TypeName)
        {
            // An unknown name gives a null type, which makes Activator throw; a type that does not
            // derive from AnyTable yields null.
            return Activator.CreateInstance(CreateDbTableType(TypeName)) as AnyTable;
        }

        public static Type CreateDbTableType(string TypeName)
        {
            return typeof(DbTableCreator).Assembly.GetType(TypeName);
        }
    }
}
