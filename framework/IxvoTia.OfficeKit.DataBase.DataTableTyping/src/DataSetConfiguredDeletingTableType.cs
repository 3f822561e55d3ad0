/*
 * Base for table types that build their delete data set through GetDeleteDataSet_Configured,
 * called with the primary-key value type given as the type argument.
 */
using SimmoTech.Utils.Data;
using System;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    [Serializable]
    public abstract class DataSetConfiguredDeletingTableType<PrimaryKeyType> : AnyTable
		where PrimaryKeyType : struct
	{
        protected override FastSerializableDataSet GetDeleteDataSet(TableKey[] KeysForDelete)
        {
            return GetDeleteDataSet_Configured<PrimaryKeyType>(KeysForDelete);
        }
    }
}
