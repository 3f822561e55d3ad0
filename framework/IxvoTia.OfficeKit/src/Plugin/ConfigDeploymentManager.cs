/*
 * Serves as the abstract base for plugins that deploy versioned configuration blobs, keyed by
 * access string, into a database-backed config table. A derived plugin loads config rows into a
 * FastSerializableDataSet through ConfigAccess and ranks each stored version against an incoming
 * one with CompareConfigVersion. It then edits rows in memory with UpdateToNewVersion,
 * CopyToNewVersion or the two batch methods, and finally writes the whole data set back with
 * WriteUpdatesToDb. Versions live in the VersionMajor, VersionMinor and VersionRevision columns,
 * and the access string is reached through the TConfigData_TConfigAccessString parent relation.
 * Plugin equality checks are delegated to PluginEqualityHandling, and SaveBackup dumps a row's
 * Data bytes to a .mem file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Runtime.Remoting.Lifetime;
using System.Text;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin.HandlingImplementations;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using static IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo;
using SimmoTech.Utils.Data;

namespace IxvoTia.OfficeKit.Plugin
{
    public abstract class ConfigDeploymentManager : KITDisposableMarshalByRefObject, IDisposableModalServicePlugin, IPluginEqualityHandling
    {
        /// <summary>
        /// The sign gives the direction (negative is older, positive is newer) and the magnitude
        /// ranks the most significant differing part, so major outranks minor and minor outranks
        /// build. NoVersionAvailable is a separate positive value for an access string that has no
        /// stored rows.
        /// </summary>
        protected enum VersionCompareResult
        {
            MajorVersionDowngrade = -4,
            MinorVersionDowngrade = -2,
            BuildVersionDowngrade = -1,
            VersionsIdentical = 0,
            BuildVersionUpgrade = 1,
            MinorVersionUpgrade = 2,
            MajorVersionUpgrade = 4,
            NoVersionAvailable = 0x80,
        }

        /// <summary>
        /// Collects access string and version pairs for BatchCopyToNewMajorVersion. Add appends to
        /// all lists together, so one index i names the same entry in every getter.
        /// </summary>
        protected sealed class BatchCopyToNewMajorVersionInfo
        {
            private List<string> AccessStrings = new List<string>();
            private List<LITERAL<string>> AccessStringLiterals = new List<LITERAL<string>>();
            private List<Version> Versions = new List<Version>();

            public Version GetVersion(int i)
            {
                return this.Versions[i];
            }

            public string GetAccessString(int i)
            {
                return this.AccessStrings[i];
            }

            /// <summary>
            /// Builds "field IN (literals)" over every added access string. With no entries it
            /// returns a constant false condition, so an empty batch matches no access string.
            /// </summary>
            public SqlConditionObject<bool> GetAccessStringConditon(FULLYQUALIFIEDFIELD<string> AccessStringField)
            {
                if (this.AccessStringLiterals.Count > 0)
                {
                    SqlConditionObject<string>[] Literals = this.AccessStringLiterals.ToArray();
                    return new IN<string>(AccessStringField, new SqlConditionObjectArray<string>(Literals));
                }
                else
                {
                    return CONST_LITERAL.FALSE_BOOL;
                }
            }

            public void Add(string AccessString, Version Version)
            {
                this.AccessStringLiterals.Add(new LITERAL<string>(AccessString));
                this.AccessStrings.Add(AccessString);
                this.Versions.Add(Version);
            }

            public int Count
            {
                get { return this.AccessStrings.Count; }
            }
        }

        /// <summary>
        /// Collects access string, data and version triples for BatchAddNewGlobalConfig in parallel
        /// lists kept aligned by Add, so GetAccessString(i), GetData(i) and GetVersion(i) describe
        /// one entry.
        /// </summary>
        protected sealed class BatchAddNewGlobalConfigInfo
        {
            private List<string> AccessStrings = new List<string>();
            private List<LITERAL<string>> AccessStringLiterals = new List<LITERAL<string>>();
            private List<byte[]> DataArrays = new List<byte[]>();
            private List<Version> Versions = new List<Version>();

            public Version GetVersion(int i)
            {
                return this.Versions[i];
            }

            public byte[] GetData(int i)
            {
                return this.DataArrays[i];
            }

            public string GetAccessString(int i)
            {
                return this.AccessStrings[i];
            }

            public SqlConditionObject<bool> GetAccessStringConditon(FULLYQUALIFIEDFIELD<string> AccessStringField)
            {
                if (this.AccessStringLiterals.Count > 0)
                {
                    SqlConditionObject<string>[] Literals = this.AccessStringLiterals.ToArray();
                    return new IN<string>(AccessStringField, new SqlConditionObjectArray<string>(Literals));
                }
                else
                {
                    return CONST_LITERAL.FALSE_BOOL;
                }
            }

            public void Add(string AccessString, byte[] Data, Version Version)
            {
                this.AccessStringLiterals.Add(new LITERAL<string>(AccessString));
                this.AccessStrings.Add(AccessString);
                this.DataArrays.Add(Data);
                this.Versions.Add(Version);
            }

            public int Count
            {
                get { return this.AccessStrings.Count; }
            }
        }

        /// <summary>
        /// Marker stored in the Backup column of rows created by BatchAddNewGlobalConfig;
        /// IsDeployedVersion tests for it.
        /// </summary>
        private const int LASTFALLBACK = 0xFF;
        public abstract Type PluginType { get; }
        public abstract void Initialize(PluginInitInfo PluginInit, FrameworksGlobalObjects ObjectBag);
        public abstract RemoteLoader.RemoteEventHandler AddStateChangedEventHandler();
        public abstract bool RemoveStateChangedEventHandler(RemoteLoader.RemoteEventHandler Handler);
        public abstract event PluginStateChangedHandler PluginStateChanged;
        public abstract KitServiceResult InvokeService(params object[] Params);

        /// <summary>
        /// Backing value for PluginState, which derived plugins are expected to set.
        /// </summary>
        protected State State = State.undefined;

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted string literal in a
        /// DataTable.Select filter, for example it's becomes it''s. Null passes through as null.
        /// </summary>
        private static string EscapeFilterValue(string Value)
        {
            return Value == null ? null : Value.Replace("'", "''");
        }

        /// <summary>
        /// Fetches the global-level rows through the batch write data set, which is the one to edit
        /// and hand back to WriteUpdatesToDb.
        /// </summary>
        protected FastSerializableDataSet GetGlobalConfigsFromDb(LITERAL<string>[] AccessStrings, Version Version)
        {
            return ConfigAccess.GetConfigBatchWriteDataSet(AccessStrings, DbConfigLevel.Global, Version);
        }

        protected FastSerializableDataSet GetConfigsFromDb(LITERAL<string>[] AccessStrings, DbConfigLevel Level, Version Version)
        {
            return ConfigAccess.GetConfigBatchReadDataSet(AccessStrings, Level, Version);
        }

        protected bool GetInfos(FastSerializableDataSet ConfigsForPack, string ConfigAccessString, out byte[] Data, out Version Version)
        {
            return ConfigAccess.GetInfos(ConfigsForPack, ConfigAccessString, out Data, out Version);
        }

        /// <summary>
        /// The sort order (major, minor, revision, all descending) puts the highest stored version
        /// in ConfigVersions[0]. UpdateToNewVersion and CopyToNewVersion with a row array depend on
        /// this order, so callers pass the returned array on to them.
        /// </summary>
        protected VersionCompareResult CompareConfigVersion(FastSerializableDataSet PresentConfigs, string AccessString, Version Version, out DataRow[] ConfigVersions)
        {
            ConfigVersions = PresentConfigs.Tables[0].Select(
                string.Format("parent({0}).{1} = '{2}'", "TConfigData_TConfigAccessString", "AccessString", EscapeFilterValue(AccessString)),
                string.Format("[{0}] DESC, [{1}] DESC, [{2}] DESC", "VersionMajor", "VersionMinor", "VersionRevision"));

            if (ConfigVersions.Length == 0)
            {
                return VersionCompareResult.NoVersionAvailable;
            }
            else
            {
                Version PreviousVersion = this.GetVersion(ConfigVersions[0]);
                return this.CompareConfigVersion(PreviousVersion, Version);
            }
        }

        /// <summary>
        /// Compares part by part and returns at the first difference, so lower parts are ignored
        /// once a higher part differs. For old 2.3.5 and new 2.4.0, the majors match and the minor
        /// 4 beats 3, which gives MinorVersionUpgrade even though the build went down.
        /// Version.Build is matched against the stored VersionRevision column.
        /// </summary>
        protected VersionCompareResult CompareConfigVersion(Version OldVersion, Version NewVersion)
        {
            int CompareResult = NewVersion.Major.CompareTo(OldVersion.Major);

            if (CompareResult < 0)
            {
                return VersionCompareResult.MajorVersionDowngrade;
            }
            else if (CompareResult > 0)
            {
                return VersionCompareResult.MajorVersionUpgrade;
            }

            CompareResult = NewVersion.Minor.CompareTo(OldVersion.Minor);

            if (CompareResult < 0)
            {
                return VersionCompareResult.MinorVersionDowngrade;
            }
            else if (CompareResult > 0)
            {
                return VersionCompareResult.MinorVersionUpgrade;
            }

            CompareResult = NewVersion.Build.CompareTo(OldVersion.Build);

            if (CompareResult < 0)
            {
                return VersionCompareResult.BuildVersionDowngrade;
            }
            else if (CompareResult > 0)
            {
                return VersionCompareResult.BuildVersionUpgrade;
            }

            return VersionCompareResult.VersionsIdentical;
        }

        /// <summary>
        /// Overwrites the row in place and leaves VersionMajor untouched, so it is meant for
        /// changes within one major version.
        /// </summary>
        protected void UpdateToNewVersion(DataRow ConfigDataRow, byte[] Data, int NewMinorVersion, int NewBuildVersion)
        {
            ConfigDataRow["Data"] = Data;
            ConfigDataRow["VersionMinor"] = NewMinorVersion;
            ConfigDataRow["VersionRevision"] = NewBuildVersion;
        }

        /// <summary>
        /// Changes every leading row that shares the first row's version and stops at the first row
        /// that differs. With rows sorted by CompareConfigVersion, this touches exactly the rows
        /// holding the top version, one per level key. The array must not be empty, and Data is
        /// left as it is.
        /// </summary>
        protected void UpdateToNewVersion(DataRow[] ConfigDataRows, int NewMinorVersion, int NewBuildVersion)
        {
            DataRow FirstRow = ConfigDataRows[0];
            DataTable TargetTable = FirstRow.Table;
            DataColumn MajorVersionColumn = TargetTable.Columns["VersionMajor"];
            DataColumn MinorVersionColumn = TargetTable.Columns["VersionMinor"];
            DataColumn RevisionColumn = TargetTable.Columns["VersionRevision"];
            int FirstMajor = (int)FirstRow[MajorVersionColumn];
            int FirstMinor = (int)FirstRow[MinorVersionColumn];
            int FirstRevision = (int)FirstRow[RevisionColumn];

            for (int i = 0; i < ConfigDataRows.Length; i++)
            {
                FirstRow = ConfigDataRows[i];

                if (FirstRevision != (int)FirstRow[RevisionColumn]
                    || FirstMinor != (int)FirstRow[MinorVersionColumn]
                    || FirstMajor != (int)FirstRow[MajorVersionColumn])
                {
                    break;
                }

                FirstRow[MinorVersionColumn] = NewMinorVersion;
                FirstRow[RevisionColumn] = NewBuildVersion;
            }
        }

        /// <summary>
        /// Sets Data, minor and revision through the overload above, then the major, so the row can
        /// move across major versions.
        /// </summary>
        protected void UpdateToNewVersion(DataRow ConfigDataRow, byte[] Data, Version NewVersion)
        {
            this.UpdateToNewVersion(ConfigDataRow, Data, NewVersion.Minor, NewVersion.Build);
            ConfigDataRow["VersionMajor"] = NewVersion.Major;
        }

        /// <summary>
        /// The new row is added before it is filled, then every column except the first primary key
        /// column and the two version columns it sets is copied by name from the source row.
        /// VersionRevision and Data therefore come from the source unless the caller overwrites
        /// them. The source row may belong to another table, provided that table has columns with
        /// the same names.
        /// </summary>
        protected DataRow CopyToNewVersion(DataTable TargetTable, DataRow ConfigDataRow, Version NewVersion)
        {
            DataRow NewRow = TargetTable.NewRow();
            TargetTable.Rows.Add(NewRow);
            DataColumn PrimaryKeyColumn = TargetTable.PrimaryKey.Length > 0 ? TargetTable.PrimaryKey[0] : null;
            DataColumn MajorVersionColumn = TargetTable.Columns["VersionMajor"];
            DataColumn MinorVersionColumn = TargetTable.Columns["VersionMinor"];
            NewRow[MajorVersionColumn] = NewVersion.Major;
            NewRow[MinorVersionColumn] = NewVersion.Minor;

            foreach (DataColumn CurrentColumn in TargetTable.Columns)
            {
                if (CurrentColumn != PrimaryKeyColumn
                    && CurrentColumn != MajorVersionColumn
                    && CurrentColumn != MinorVersionColumn)
                {
                    // Looked up by column name, so a source column missing from the target's
                    // schema throws here.
                    NewRow[CurrentColumn] = ConfigDataRow[CurrentColumn.ColumnName];
                }
            }

            return NewRow;
        }

        /// <summary>
        /// Duplicates the row inside its own table under the new major and minor version and
        /// replaces its Data. The revision is still copied from the source row.
        /// </summary>
        protected DataRow CopyToNewVersion(DataRow ConfigDataRow, byte[] Data, Version NewVersion)
        {
            DataRow TargetRow = this.CopyToNewVersion(ConfigDataRow.Table, ConfigDataRow, NewVersion);
            TargetRow["Data"] = Data;
            return TargetRow;
        }

        /// <summary>
        /// Copies the leading rows that share the top version (the same grouping as the array
        /// overload of UpdateToNewVersion) into the same table and stamps each copy with the full
        /// new version. The rows are appended to the table while the loop runs, but the loop walks
        /// the array from Select, so the copies are never visited. The array must not be empty.
        /// </summary>
        protected void CopyToNewVersion(DataRow[] ConfigDataRows, Version NewVersion)
        {
            DataRow FirstRow = ConfigDataRows[0];
            DataTable TargetTable = FirstRow.Table;
            DataColumn MajorVersionColumn = TargetTable.Columns["VersionMajor"];
            DataColumn MinorVersionColumn = TargetTable.Columns["VersionMinor"];
            DataColumn RevisionColumn = TargetTable.Columns["VersionRevision"];
            int FirstMajor = (int)FirstRow[MajorVersionColumn];
            int FirstMinor = (int)FirstRow[MinorVersionColumn];
            int FirstRevision = (int)FirstRow[RevisionColumn];

            for (int i = 0; i < ConfigDataRows.Length; i++)
            {
                FirstRow = ConfigDataRows[i];

                if (FirstRevision != (int)FirstRow[RevisionColumn] ||
                    FirstMinor != (int)FirstRow[MinorVersionColumn] ||
                    FirstMajor != (int)FirstRow[MajorVersionColumn])
                {
                    break;
                }

                DataRow NewRow = this.CopyToNewVersion(FirstRow.Table, FirstRow, NewVersion);
                // The column copy above takes the revision from the source, so it is replaced with
                // NewVersion.Build here.
                NewRow[RevisionColumn] = NewVersion.Build;
            }
        }

        /// <summary>
        /// Queries, at the top version and across all batch access strings, the rows that do not
        /// satisfy every global read-key condition, which are the non-global levels. Each row whose
        /// major is lower than the batch entry's major is copied into TargetTable with the batch
        /// entry's major and minor version.
        /// </summary>
        protected void BatchCopyToNewMajorVersion(DataTable TargetTable, BatchCopyToNewMajorVersionInfo BatchInfo)
        {
            List<SqlConditionObject<bool>> ReadKeyConditions = new List<SqlConditionObject<bool>>(ConfigAccess.GetReadKeyConditions(DbConfigLevel.Global));
            AND FinalCondition = new AND(
                BatchInfo.GetAccessStringConditon(ConfigAccess.ConfigString),
                new NOT(
                    new ALL(new SqlConditionObjectArray<bool>(ReadKeyConditions.ToArray()))));

            // The query result is only read to find source rows, and it is disposed when the
            // method ends; the copies live in TargetTable.
            using (FastSerializableDataSet SetNewExist = ConfigAccess.GetConfigDataSet(ConfigAccess.TopVersionUserSession, FinalCondition))
            {
                for (int i = 0; i < BatchInfo.Count; i++)
                {
                    Version FirstVersion = BatchInfo.GetVersion(i);
                    // No sort order is given here, so rows come back in the table's own order.
                    DataRow[] ConfigDataRows = SetNewExist.Tables[0].Select(
                        string.Format("parent({0}).{1} = '{2}'",
                        "TConfigData_TConfigAccessString",
                        "AccessString",
                        EscapeFilterValue(BatchInfo.GetAccessString(i))));

                    if (ConfigDataRows.Length > 0)
                    {
                        // Tracks the level-key IDs already copied for this access string, so each
                        // level gets at most one copy: the first qualifying row in Select order.
                        Dictionary<int, object> ConfigAccessLevelKeysIDs = new Dictionary<int, object>();

                        for (int j = 0; j < ConfigDataRows.Length; j++)
                        {
                            DataRow CurrentRow = ConfigDataRows[j];
                            Version CurrentVersion = new Version((int)CurrentRow["VersionMajor"], (int)CurrentRow["VersionMinor"], (int)CurrentRow["VersionRevision"]);
                            VersionCompareResult Result = this.CompareConfigVersion(CurrentVersion, FirstVersion);

                            // Only a strictly higher major in the batch version triggers a copy.
                            // Equal majors and downgrades are skipped, so running the method again
                            // after the target already holds that major copies nothing new from
                            // these rows.
                            if (Result == VersionCompareResult.MajorVersionUpgrade)
                            {
                                int ConfigAccessLevelKeysID = (int)CurrentRow["ConfigAccessLevelKeysID"];
                                object DummyValue;

                                if (!ConfigAccessLevelKeysIDs.TryGetValue(ConfigAccessLevelKeysID, out DummyValue))
                                {
                                    ConfigAccessLevelKeysIDs.Add(ConfigAccessLevelKeysID, null);
                                    this.CopyToNewVersion(TargetTable, CurrentRow, FirstVersion);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes batch entries into the global level of TargetSet. It finds or creates the global
        /// level-keys row, then finds or creates each access string row, and adds one config row
        /// per access string and major version.
        /// </summary>
        protected void BatchAddNewGlobalConfig(FastSerializableDataSet TargetSet, BatchAddNewGlobalConfigInfo BatchInfo)
        {
            DataTable TargetTable = TargetSet.Tables[0];
            DataTable ConfigAccessStringTargetTable = TargetSet.Tables["TConfigAccessString"];
            DataTable ConfigAccessLevelKeysTargetTable = TargetSet.Tables["TConfigAccessLevelKeys"];
            ALL KeyConditions = new ALL(new SqlConditionObjectArray<bool>(ConfigAccess.GetReadKeyConditionsFromDataSet(DbConfigLevel.Global)));
            int LevelKeysID = -1;
            StringBuilder SB = new StringBuilder();
            List<object> Parameters = null;
            // Renders the global key conditions as a DataTable filter expression, so the
            // level-keys row is found in memory rather than in the database.
            KeyConditions.Render<EXPRESSION_RenderingAttribute>(SB, Parameters, null);
            DataRow[] Rows = ConfigAccessLevelKeysTargetTable.Select(SB.ToString());

            if (Rows.Length == 0)
            {
                // Nothing matched, so a level-keys row is built from the global write key objects,
                // whose first element is taken as the row's ConfigAccessLevelKeysID.
                object[] NewKeys = ConfigAccess.GetWriteKeyObjects(DbConfigLevel.Global);
                ConfigAccessLevelKeysTargetTable.Rows.Add(NewKeys);
                LevelKeysID = (int)NewKeys[0];
            }
            else
            {
                LevelKeysID = (int)Rows[0]["ConfigAccessLevelKeysID"];
            }

            // Maps each access string to its ConfigAccessStringID and to the config rows this call
            // created, one per major version. The access string table is searched only the first
            // time each string appears in the batch.
            Dictionary<string, KeyValuePair<int, Dictionary<int, DataRow>>> StringInfos = new Dictionary<string, KeyValuePair<int, Dictionary<int, DataRow>>>();

            for (int i = 0; i < BatchInfo.Count; i++)
            {
                string CurrentAccessString = BatchInfo.GetAccessString(i);
                byte[] CurrentData = BatchInfo.GetData(i);
                Version CurrentVersion = BatchInfo.GetVersion(i);
                KeyValuePair<int, Dictionary<int, DataRow>> StringInfo;

                if (!StringInfos.TryGetValue(CurrentAccessString, out StringInfo))
                {
                    EQUAL<string> Cond = new EQUAL<string>(new DBFIELD<string>("AccessString"), new LITERAL<string>(CurrentAccessString));
                    SB.Length = 0;
                    Parameters = null;
                    Cond.Render<EXPRESSION_RenderingAttribute>(SB, Parameters, null);
                    // The rendered EQUAL condition puts the access string into the filter
                    // expression.
                    DataRow[] StringRows = ConfigAccessStringTargetTable.Select(SB.ToString());
                    DataRow Row;

                    if (StringRows.Length == 0)
                    {
                        Row = ConfigAccessStringTargetTable.NewRow();
                        Row["AccessString"] = CurrentAccessString;
                        ConfigAccessStringTargetTable.Rows.Add(Row);
                    }
                    else
                    {
                        Row = StringRows[0];
                    }

                    int ConfigAccessStringID = (int)Row["ConfigAccessStringID"];
                    StringInfo = new KeyValuePair<int, Dictionary<int, DataRow>>(ConfigAccessStringID, new Dictionary<int, DataRow>());
                    StringInfos.Add(CurrentAccessString, StringInfo);
                }

                int ID = StringInfo.Key;
                Dictionary<int, DataRow> Majors = StringInfo.Value;
                DataRow MajorRow;

                // Majors holds only rows created during this call, so a second entry with the same
                // string and major reuses that row and the later values win. For example, "A"
                // 1.2.0 followed by "A" 1.3.1 yields one row at minor 3, revision 1, while "A"
                // 2.0.0 adds a second row.
                if (!Majors.TryGetValue(CurrentVersion.Major, out MajorRow))
                {
                    MajorRow = TargetTable.NewRow();
                    TargetTable.Rows.Add(MajorRow);
                    Majors.Add(CurrentVersion.Major, MajorRow);
                    MajorRow["ConfigAccessStringID"] = ID;
                    MajorRow["ConfigAccessLevelKeysID"] = LevelKeysID;
                    MajorRow["VersionMajor"] = CurrentVersion.Major;
                    // Marks the new row so IsDeployedVersion reports it as deployed.
                    MajorRow["Backup"] = LASTFALLBACK;
                }

                MajorRow["Data"] = CurrentData;
                MajorRow["VersionMinor"] = CurrentVersion.Minor;
                MajorRow["VersionRevision"] = CurrentVersion.Build;
            }
        }

        /// <summary>
        /// Completes the load-edit-write sequence by passing the edited data set, with all its
        /// added and changed rows, to ConfigAccess.
        /// </summary>
        protected void WriteUpdatesToDb(FastSerializableDataSet PresentConfigs)
        {
            ConfigAccess.SetConfigDataSet(PresentConfigs);
        }

        public virtual bool IsEqual(IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqual(this, Testee);
        }

        public virtual bool IsEqualInstance(IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqualInstance(this, Testee);
        }

        public virtual bool IsEqualType(IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqualType(this, Testee);
        }

        public virtual State PluginState
        {
            get { return this.State; }
        }

        /// <summary>
        /// The Backup value must be boxed as a byte. DBNull or any other type gives false, not an
        /// exception.
        /// </summary>
        public bool IsDeployedVersion(DataRow ConfigVersion)
        {
            object Value = ConfigVersion["Backup"];
            if (!(Value is byte)) return false;
            return ((byte)Value) == ConfigDeploymentManager.LASTFALLBACK;
        }

        /// <summary>
        /// Builds the version with VersionRevision as Version.Build, the same mapping that
        /// CompareConfigVersion and the update methods use.
        /// </summary>
        public Version GetVersion(DataRow ConfigVersion)
        {
            return new Version((int)ConfigVersion["VersionMajor"], (int)ConfigVersion["VersionMinor"], (int)ConfigVersion["VersionRevision"]);
        }

        /// <summary>
        /// The file name takes the form access-major.minor.revision(Backup).mem, for example
        /// Cfg-1.2.3(255).mem when Backup holds LASTFALLBACK. A row whose Data is not a byte array
        /// writes nothing and logs nothing.
        /// </summary>
        public void SaveBackup(string ConfigAccessString, string path, DataRow ConfigDataRow)
        {
            string FinalPath = string.Format("{0}-{1}({2}).mem", ConfigAccessString, new Version((int)ConfigDataRow["VersionMajor"], (int)ConfigDataRow["VersionMinor"], (int)ConfigDataRow["VersionRevision"]), ConfigDataRow["Backup"]);
            byte[] Data = ConfigDataRow["Data"] as byte[];

            if (Data != null)
            {
                string BackupFile = System.IO.Path.Combine(path, FinalPath);
                Trace.TraceWarning("Möglicher ConfigFehler. DbConfig wird als Backup geschrieben: " + BackupFile);

                // The bytes are written inside a file access rights session opened on the backup
                // path, and the write goes to Session.File rather than directly to BackupFile.
                using (IxvoTia.OfficeKit.Helpers.FileAccessRightsSession<IxvoTia.OfficeKit.Helpers.AccessInfo<IxvoTia.OfficeKit.Helpers.PrgDataBaseRights>> Session =
                    IxvoTia.OfficeKit.Helpers.FileAccessRightsSession<IxvoTia.OfficeKit.Helpers.AccessInfo<IxvoTia.OfficeKit.Helpers.PrgDataBaseRights>>
                        .New<IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO.OFAdmin>(BackupFile, true, false, null))
                {
                    IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO.File<IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO.OFAdmin>.WriteAllBytes(Session.File, Data);
                }
            }
        }
    }
}
