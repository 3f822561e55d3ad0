/*
 * Reads and writes the LastChange timestamp of a named global settings configuration in the table
 * named by TSettingUpdateRequest's Name. Both public methods throw on a null Db and load the
 * matching rows through QueryTimeStamp, which filters SettingName with a query parameter.
 * GetTimeStamp returns the first row's value. SetTimeStamp changes or adds the row and writes the
 * table back.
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

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
	[Serializable]
	public sealed class TSettingUpdateRequest : INTHardDelNoRelTT
	{
		#region Constants
		private const string TimeStampField = "LastChange";
		private const string KeyField = "SettingName";
		/// <summary>
		/// Takes the table name as argument {1}; SetTimeStamp uses it as the select command when
		/// writing the table back.
		/// </summary>
		private const string SelectFormat = "SELECT * FROM [{1}]";
		private const string WhereFormat = " WHERE [{2}]=@param0";
		#endregion //Constants
		#region Methods
		public static DateTime GetTimeStamp(IDbAccessHelpers Db, string GlobalSettingsConfigName)
		{
			if(Db == null) throw new NullReferenceException("SettingsManager konnte keinen Datenbankzugriff bekommen!");
			DataTable dt = QueryTimeStamp(Db, GlobalSettingsConfigName);
			
			// An absent row and a non-DateTime value such as DBNull both give DateTime.MinValue.
			if(dt.Rows.Count < 1) return DateTime.MinValue;
			object objTS = dt.Rows[0][TimeStampField];
			if(!(objTS is DateTime)) return DateTime.MinValue;
			return (DateTime)objTS;
		}
		
		private static DataTable QueryTimeStamp(IDbAccessHelpers Db, string GlobalSettingsConfigName)
		{
			// A new instance supplies the table name through its Name property; the filled
			// DataTable takes that name as well.
			string strTable = (new TSettingUpdateRequest()).Name;
			DataTable dt = new DataTable(strTable);
			// AddWithKey loads the key schema together with the rows, which the later write-back
			// relies on.
			Db.FillTable(dt, $"SELECT * FROM [{strTable}] WHERE [{KeyField}]=@param0", MissingSchemaAction.AddWithKey, GlobalSettingsConfigName);
			return dt;
		}

		public static bool SetTimeStamp(IDbAccessHelpers Db, string GlobalSettingsConfigName, DateTime TimeStamp)
		{
			if(Db == null) throw new NullReferenceException("SettingsManager konnte keinen Datenbankzugriff bekommen!");
			DataTable dt = QueryTimeStamp(Db, GlobalSettingsConfigName);

			DbManager.EnsurePrimaryKey(dt);
			DataRow dr;
			// With no existing row, a new row keyed by the config name is added, so the write-back
			// inserts instead of updating.
			if(dt.Rows.Count == 0)
			{
				dr = dt.NewRow();
				dt.Rows.Add(dr);
				dr[KeyField] = GlobalSettingsConfigName;
			}
			else dr = dt.Rows[0];

			bool bFail = false;

			dr[TimeStampField] = TimeStamp;
			// The callback stops at the first row that reports errors by setting
			// SkipAllRemainingRows and records the failure, which makes the method return false.
			Db.UpdateDataTable(dt, string.Format(SelectFormat, TimeStampField, new TSettingUpdateRequest().Name), (sender, args) =>
			{
				if(args.EventArgs.Status == UpdateStatus.ErrorsOccurred)
				{
					args.EventArgs.Status = UpdateStatus.SkipAllRemainingRows;
					bFail = true;
				}
			});
			return !bFail;
		}
		#endregion //Methods
	}
}
