/*
 * Adjusts the inherited configured delete data set: the first table's SELECT reads only the key
 * and Geloescht columns, and TJobDescription rows naming other tables are rejected.
 */
using System;
using SimmoTech.Utils.Data;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
	[Serializable]
	public sealed class TVorgang : INTConfDelTT
    {
		protected override FastSerializableDataSet GetDeleteDataSet(TableKey[] KeysForDelete)
		{
			FastSerializableDataSet ret = base.GetDeleteDataSet(KeysForDelete);

			ret.Tables[0].ExtendedProperties["SELECT"] = string.Format(
				"SELECT [{2}].[{0}],[{2}].[{1}] FROM [{2}]",
				PrimaryKey,
				"Geloescht",
				Name
				);

			// Select() returns an array copy, so a RejectChanges call that removes an added row
			// cannot break the loop; a DBNull DataIDTable also fails Equals and is rejected.
			foreach (System.Data.DataRow sRow in ret.Tables["TJobDescription"].Select())
			{
				if (!sRow["DataIDTable"].Equals(nameof(TVorgang)))
				{
					sRow.RejectChanges();
				}
			}

			return ret;
		}

		public TVorgang() { }
    }
}
