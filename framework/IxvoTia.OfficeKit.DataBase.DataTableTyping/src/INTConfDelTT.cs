/*
 * Fixes the configured-deleting base to int, so subclasses call GetDeleteDataSet_Configured<int>.
 */
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    [Serializable]
    public abstract class INTConfDelTT : DataSetConfiguredDeletingTableType<int> { }
}
