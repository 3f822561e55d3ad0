/*
 * Reads and writes one lock row per number group in the TNummerLocking table, keyed by
 * LockNumberName and holding a lock timestamp and a request id. SetDbTimeStamp updates the
 * existing row for the key or inserts one if none exists. GetDbTimeStamp reads the row back, maps
 * a missing row to DateTime.MinValue and null, and raises an error on duplicates.
 */
using System;
using System.Data.Common;
using SimmoTech.Utils.Data;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using System.Data;
using System.Text;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
	[Serializable]
	public sealed class TNummerLocking : INTHardDelNoRelTT
	{
		#region Constants & Fields
		private const string TSTable = "TNummerLocking";
		private const string TSValue = "LockTimeStamp";
		private const string UID = "RequestUniqueID";
		#endregion //Constants & Fields
		private const string TSKey = "LockNumberName";
		
		internal static void SetDbTimeStamp(IDbAccessHelpers Db, string NumberGroupID, DateTime TimeStamp, byte[] UniqueID)
		{
			// A timestamp of DateTime.MinValue is stored as a typed DB null; any later value is
			// rendered as an SQL literal for the connected database type and passed on as raw SQL.
			object TSValueObj = TypedDbNull<DateTime>.Value;
			if(TimeStamp > DateTime.MinValue)
			{
				LITERAL<DateTime> param = new LITERAL<DateTime>(TimeStamp);
				TSValueObj = new DbAccessHelpers.SqlInjection(DbAccessHelpers.RenderSqlLiteral(Db.GetDbType(), new StringBuilder(), param).ToString());
			}
			
			if(Db.TestExistance(TSTable, new string[] {TSKey}, NumberGroupID))
			{
				// Single quotes in the key are doubled so it stays one string literal, e.g. A'B
				// becomes 'A''B'; a null UniqueID is written as a typed DB null.
				Db.UpdateData(TSTable, $"WHERE [{TSKey}]='{NumberGroupID?.Replace("'", "''")}'", new string[] {TSValue, UID}, new object[] {TSValueObj, UniqueID == null ? TypedDbNull<byte[]>.Value : (object)UniqueID});
			}
			else
			{
				Db.InsertData(TSTable, new string[] {TSValue, TSKey, UID}, new object[3] {TSValueObj, NumberGroupID, UniqueID == null ? TypedDbNull<byte[]>.Value : (object)UniqueID});
			}
		}
		
		internal static void GetDbTimeStamp(IDbAccessHelpers Db, string NumberGroupID, out DateTime TimeStamp, out byte[] UniqueID)
		{
			string strQuery = $"SELECT [{TSValue}], [{UID}] FROM [{TSTable}] WHERE [{TSKey}]='{NumberGroupID?.Replace("'", "''")}'";
			DataTable dt = Db.DbQueryTable(strQuery);

			if(dt.Rows.Count == 1)
			{
				object obj = dt.Rows[0][TSValue];
				// A DBNull or any non-DateTime value gives DateTime.MinValue, the same result as a
				// missing row.
				TimeStamp = (obj != null && obj is DateTime) ? (DateTime)obj : DateTime.MinValue;
				UniqueID = dt.Rows[0][UID] as Byte[];
			}
			else if(dt.Rows.Count == 0)
			{
				TimeStamp = DateTime.MinValue;
				UniqueID = null;
			}
			else
			{
				// More than one row for the key breaks the one-row-per-group rule, so the method
				// throws instead of choosing a row.
				throw new InvalidOperationException($"Nummernkreis: Datenbank fehlerhaft!{Environment.NewLine}Es darf nur ein Eintrag für '{NumberGroupID}' in '{TSTable}' existieren! Es wurden jedoch {dt.Rows.Count} Einträge gefunden!");
			}
		}
	}
}
