/*
 * Drives the network refresh of tables through TTableUpdateRequest and its detail table.
 * InitNetworkRefresh first adds a request row for each base table that has a _RefreshTimeStamp
 * column and no row yet, then runs the InitNetworkRefresh procedure. GetDataSetWithNeededRefreshes
 * loads a dataset from a procedure inside a registered transaction and labels each table with its
 * name, namespace and select query. CleanOwnDetailEntries clears LastCheckDate on this computer's
 * detail rows.
 */
using System;
using System.Data;
using System.Data.Common;
using SimmoTech.Utils.Data;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Logon;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
	[Serializable]
	public sealed class TTableUpdateRequest : INTHardDelNoRelTT
	{
		#region Fields & Constants
		private const string TimeStampField = "LastChange";
		private const string KeyField = "TableName";
		private const string ComputerIDField = "ComputerID";
		private const string LastCheckDateField = "LastCheckDate";
		private const string SelectFormat = "SELECT * FROM [{1}] ORDER BY [{0}]";
		/// <summary>
		/// Workstation id cached by GetComputerID on first use.
		/// </summary>
		private static string _sComputerID = null;
		/// <summary>
		/// New rows get LastChange 1753-01-01, the earliest SQL Server datetime, and ComputerID
		/// 'dummy'; the NOT IN subquery keeps a table that already has a row from being added
		/// again.
		/// </summary>
		private const string EnsureTableUpdateRequestEntries =
@"INSERT INTO [TTableUpdateRequest] (TableName, LastChange, ComputerID)
    SELECT t.TABLE_NAME, cast('1753-1-1' as datetime), 'dummy' 
    FROM INFORMATION_SCHEMA.TABLES as t
    INNER JOIN INFORMATION_SCHEMA.COLUMNS as c
    ON t.TABLE_NAME = c.TABLE_NAME
    WHERE   t.TABLE_TYPE='BASE TABLE' 
        AND COLUMN_NAME = '_RefreshTimeStamp'
        AND NOT (t.TABLE_NAME IN(
	        SELECT tur.TableName FROM [TTableUpdateRequest] as tur
            ))";
		#endregion //Fields & Constants
		#region Methods
		private static string GetComputerID()
		{
			if(_sComputerID == null)
			{
				_sComputerID = PrincipalAccess.WSID;
			}
			return _sComputerID;
		}

		public static void InitNetworkRefresh(IDbAccessHelpers Db)
		{
			Db.ExecuteQueryExt(EnsureTableUpdateRequestEntries);
			Db.CallProcedureNonQuery("InitNetworkRefresh");
		}
		
		public static FastSerializableDataSet GetDataSetWithNeededRefreshes(IDbAccessHelpers Db)
		{
			bool bClose = Db.OpenRegisterTransaction();
			bool bCommit = true;
			try
			{
				// If OpenRegisterTransaction returns false, nothing is read and null is returned;
				// the finally block still runs.
				if(!bClose) return null;
				FastSerializableDataSet fssRet = Db.GetDataSetFromProcedure("GetNetworkRefreshDataSet");
				string strNamespace = typeof(AnyTable).Namespace + ".";
				foreach(DataTable dtCur in fssRet.Tables)
				{
					string strColumn = dtCur.Columns[0].ColumnName;
					// The table name comes from the first column: 'T' plus the column name without
					// its last two characters, e.g. column KundeID gives TKunde; a name shorter
					// than two characters throws and leads to the catch.
					string strTable = "T" + strColumn.Substring(0, strColumn.Length - "ID".Length);
					string strNamespaceDetails = strNamespace + strTable;
					// For the example above, this gives SELECT [TKunde].[KundeID] FROM [TKunde].
					string strSelectQuery = string.Format("SELECT [{1}].[{0}] FROM [{1}]", strColumn, strTable);
					dtCur.TableName = strTable;
					dtCur.Namespace = strNamespaceDetails;
					dtCur.ExtendedProperties["SELECT"] = strSelectQuery;
					dtCur.ExtendedProperties["NETWORK"] = true;
				}
				return fssRet;
			}
			catch
			{
				// Any failure blocks the commit and returns null instead of throwing.
				bCommit = false;
				return null;
			}
			finally
			{
				// Commits only when this call opened the transaction and no exception occurred.
				Db.CloseUnregisterTransaction(bClose & bCommit);
			}
		}

		public static void CleanOwnDetailEntries(IDbAccessHelpers Db)
		{
			bool bClose = Db.Open();
			try
			{
				// Single quotes in the workstation id are doubled; LastCheckDate becomes a typed
				// DB null on every detail row of this computer.
				Db.UpdateData("TTableUpdateRequestDetail", $"WHERE [{ComputerIDField}]='{GetComputerID()?.Replace("'", "''")}'", new string[] {LastCheckDateField}, new object[] {TypedDbNull<DateTime>.Value});
			}
			finally
			{
				Db.Close(bClose);
			}
		}
		#endregion //Methods
	}
}
