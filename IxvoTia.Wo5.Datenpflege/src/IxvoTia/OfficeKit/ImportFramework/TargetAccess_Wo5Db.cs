/*
 * Serves as an import target backed by a database session, a database manager and a file
 * extension, all given to the constructor. Empty and filtered data sets are read through the
 * session, and alias lookups go to a static helper with that same session. Writing goes through a
 * file: the set is serialized into the application data folder and released from memory. The
 * database manager then updates from that file, which is deleted only when the update reports
 * success.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using SimmoTech.Utils.Data;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Remoting.Data;
using IxvoTia.Wo5.Constants;

namespace IxvoTia.OfficeKit.ImportFramework
{
  public sealed class TargetAccess_Wo5Db : TargetAccess
  {
		public string FileExtension { get; private set; } = String.Empty;

		public TargetAccess_Wo5Db(DbManager.ISession TargetDataSetSession, IDataBaseManager DbManager, string FileExtension)
		{
			this.TargetDataSetSession = TargetDataSetSession;
			DataBaseManager = DbManager;
			this.FileExtension = FileExtension;
		}

		public DbManager.ISession TargetDataSetSession { get; private set; } = null;
    public IDataBaseManager DataBaseManager { get; private set; } = null;

    public override FastSerializableDataSet GetEmptyTargetDataSet()
    {
      // Passes the constant false literal as the condition with no sorting, asking the session for
      // a set with no matching rows.
      var RetVal = TargetDataSetSession.GetDataSet(Data.Conditions.Objects.CONST_LITERAL.FALSE_BOOL,
                                                   (Data.Conditions.Sorting.SORT)null,
                                                   true);
      DbManager.SetMaxDbIDsForTables(RetVal);
      return RetVal;
    }

    public override bool WriteDataSetToTarget(FastSerializableDataSet TargetDataSet,
                                              DbManager.DbCallbackMessage[] Callbacks)
    {
      var   InvChars = Path.GetInvalidFileNameChars();
      // A GUID's 16 bytes become 24 Base64 characters ending in "==". Any character that is
      // invalid in a file name, such as '/', is dropped, so the name may be shorter than 24.
      var   FileName = System.Convert.ToBase64String(System.Guid.NewGuid().ToByteArray())
                                     .ToCharArray().Where(c => !InvChars.Contains(c)).ToArray();
      var   Target   = Path.Combine(OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionBase), new string(FileName) + FileExtension);
      bool  RetVal   = false;
      bool  Written  = false;

      try
      {
        var DataSetBytes = AdoNetHelper.SerializeDataSet(TargetDataSet);
        File.WriteAllBytes(Target, DataSetBytes);
        Written = true;
        // The byte array and the data set are dropped and collected before the update, so their
        // memory is not held while the manager works from the file.
        DataSetBytes = null;
        DataSetHelpers.CleanDS(TargetDataSet);
        TargetDataSet.Dispose();
        // This clears only the parameter. The caller's reference now points to a disposed set.
        TargetDataSet = null;
        GC.Collect();
        GC.Collect();
        RetVal = DataBaseManager.UpdateDataSet(Target, Callbacks);
      }
      finally
      {
        // Runs even when writing or updating throws; the file is reloaded only once it was fully
        // written. The reloaded set goes only to a local.
        if (Written)
        {
          TargetDataSet = (FastSerializableDataSet)AdoNetHelper.DeserializeDataSet(new FastSerializableDataSet(),
                                                                                   File.ReadAllBytes(Target));
        }
        if (RetVal)
        {
          // If the update returns false or throws, the file stays in the application data folder.
          File.Delete(Target);
        }
      }

      return RetVal;
    }

    public override Dictionary<string, string> GetAliasToDbFieldDictionary(DataTable TargetDataTable)
    {
      return DbManager.GetAliasToDbFieldDictionary(TargetDataSetSession, TargetDataTable);
    }

    public override FastSerializableDataSet GetTargetDataSet(IN<int> WHERE)
    {
      // Uses the same trailing flag as the empty-set query but filters by an IN condition over
      // integers.
      return TargetDataSetSession.GetDataSet(WHERE, (Data.Conditions.Sorting.SORT)null, true);
    }
  }
}
