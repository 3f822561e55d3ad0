/*
 * Records change history per owner row in an Aenderungen table and reads it back for XML export.
 * HandleChanges runs on one connection. It first seeds a persisted baseline row for records that
 * have a lock date, marks entries dated after the touch day as persisted, and then either merges
 * the new change set into the same user's open entry for that day or adds a new row. GetEntries
 * and TryGetDataFromEntry read rows back. ChangeHistory turns the TVorgangAenderungen rows of one
 * TVorgang key into a creator header plus numbered change items, and XMLSerialize writes them as
 * XML with ChangeUser and DataSetCompareInfoExt as elements.
 */
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Remoting.Data;
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using static IxvoTia.OfficeKit.Logon.PrincipalAccess;
using System.Collections.Generic;

namespace IxvoTia.OfficeKit.Framework.Shared.Data
{
  /// <summary>
  /// Column names are fixed constants. The table name and the owner key column come from one
  /// TableType instance created per closed generic type, so every query and update of that type
  /// uses the same table.
  /// </summary>
  public static class ChangesHandling<TableType, OwnerTableType>
    where TableType : AenderungenTableType<OwnerTableType>, new()
    where OwnerTableType : AnyTable, new()
  {
    private static readonly TableType Table = new TableType();
    public const string colData = "Data";
    public const string colPersistent = "Persistiert";
    public const string colUserID = "BenutzerID";
    public const string colTouchDate = "TouchDate";
    static DBFIELD<DateTime> sqlQueryFieldTouchDate = new DBFIELD<DateTime>(colTouchDate);

    /// <summary>
    /// BaseSelect also serves as the select command that UpdateDataTable uses to write rows back.
    /// BaseQuery keeps a {0} placeholder that GetEntries fills with the owner key.
    /// </summary>
    static readonly string BaseSelect = "SELECT * FROM [" + Table.Name + "]";
    static readonly string BaseQuery = BaseSelect + " WHERE [" + Table.OwnerPrimaryKey + "]={0}";

    /// <summary>
    /// At most one row per owner, day and user stays open. Example: a call for day D by user 5
    /// reuses D's newest row only if that row is unpersisted and belongs to user 5, and no row is
    /// dated from D+1 00:00 on. Otherwise a new row is added.
    /// </summary>
    public static void HandleChanges(DataSetCompareInfo StoredChangeSet, int PKMainRow, DateTime TouchDate, int UserID, bool IsPersisted, DateTime? OrgSperrDatum)
    {
      using (var db = DbManager.CreateMainDbAccess("HandleChanges"))
      {
        db.Open();

        // When the owner has a lock date but no history yet, a persisted row without data, stamped
        // with that date, is stored first. ChangeHistory reads that row as creator and creation
        // date.
        EnsureFirstEntry4OldData(db, PKMainRow, OrgSperrDatum);

        var rows = FindNonPersistentEntryOfTouchDateDay(db, TouchDate, PKMainRow, UserID);
        // Every row dated from the next midnight on is flagged persisted by this call. If any
        // existed, the day's open row is dropped from the table, so the change goes into a fresh
        // row.
        if (PersistEntriesExistingAfterTouchDateDay(db, TouchDate, PKMainRow))
          rows.Rows.Clear();

        DataRow r = null;

        if (rows.Rows.Count == 1)
        {
          r = rows.Rows[0];
        }
        else if (rows.Rows.Count > 1)
        {
          // FindNonPersistentEntryOfTouchDateDay leaves zero or one row, so reaching this branch
          // means that rule was broken.
          throw new InvalidProgramException("FindNonPersistentEntryOfToday returns more than one Value!");
        }
        else
        {
          string OwnerPK = Table.OwnerPrimaryKey;
          r = rows.NewRow();
          r[OwnerPK] = PKMainRow;
          rows.Rows.Add(r);
        }

        // DBNull data, as on the baseline row, skips the merge. Otherwise the diff already stored
        // in the reused row is folded into the new change set before it is minimized and
        // compressed.
        if (r[colData] is byte[] ExistingData)
        {
          var EmergentDataSet = DataSetCompareInfo.DecompressXMLSerialization(ExistingData);

          if (EmergentDataSet != null)
            StoredChangeSet.IncludeDiffToPrevVersion(EmergentDataSet);
        }
        StoredChangeSet.MinimizeData();
        byte[] xml = StoredChangeSet.CompressedXMLSerialization();

        r[colData] = xml;
        // The reused row takes the newest touch date, user and flag, so a later call on the same
        // day finds it again as the most recent entry.
        r[colTouchDate] = TouchDate;
        r[colUserID] = UserID;
        r[colPersistent] = IsPersisted;
        StoreChangesEntry(db, rows);
      }
    }

    private static void EnsureFirstEntry4OldData(IDbAccessHelpers db, int PKMainRow, DateTime? OrgSperrDatum)
    {
      if (OrgSperrDatum.HasValue)
      {
        var rows = GetEntries(PKMainRow);
        if (rows.Rows.Count == 0)
        {
          var PKName = Table.OwnerPrimaryKey;
          var r = rows.NewRow();
          r[PKName] = PKMainRow;
          r[colTouchDate] = OrgSperrDatum.Value;
          r[colPersistent] = true;
          rows.Rows.Add(r);
          StoreChangesEntry(db, rows);
        }
      }
    }

    /// <summary>
    /// Builds an UPDATE that sets the persisted flag to true where the owner key equals PKMainRow
    /// and TouchDate is at or after the midnight following TouchDate. Example: 14:30 on day D gives
    /// the bound D+1 00:00. The literals are rendered for the connection's database type, and a
    /// positive affected-row count tells the caller that later rows exist.
    /// </summary>
    private static bool PersistEntriesExistingAfterTouchDateDay(IDbAccessHelpers db, DateTime TouchDate, int PKMainRow)
    {
      StringBuilder sb = new StringBuilder("UPDATE [");
      sb.Append(Table.Name).Append("] SET [").Append(colPersistent).Append("]=");
      DbAccessHelpers.RenderSqlConditionObject(db.GetDbType(), sb, new BIT(true));
      sb.Append(" WHERE [")
        .Append(Table.OwnerPrimaryKey)
        .Append("]=")
        .Append(PKMainRow)
        .Append(" AND ");
      DbAccessHelpers.RenderSqlConditionObject(db.GetDbType(), sb,
        new MOREOREQUAL<DateTime>(sqlQueryFieldTouchDate, new LITERAL<DateTime>(TouchDate.Date.AddDays(1))));

      var ret = db.ExecuteQueryExt(sb.ToString());
      return ret > 0;
    }

    /// <summary>
    /// Each RowUpdated event overwrites failed, so the result reflects the last row reported.
    /// HandleChanges and EnsureFirstEntry4OldData ignore it.
    /// </summary>
    private static bool StoreChangesEntry(IDbAccessHelpers db, DataTable t)
    {
      bool failed = false;
      db.UpdateDataTable(t, BaseSelect, rowUpdated: (sender, args) => { failed = args.EventArgs.Status == UpdateStatus.ErrorsOccurred; });
      return !failed;
    }


    /// <summary>
    /// Reduces the day's rows to zero or one. Sorted newest first, the newest row is kept only when
    /// its flag is not true (null counts as false) and its user equals UserID. Every other row is
    /// removed.
    /// </summary>
    private static DataTable FindNonPersistentEntryOfTouchDateDay(IDbAccessHelpers db, DateTime TouchDate, int PKMainRow, int UserID)
    {
      var dt = GetEntriesOfTouchDateDay(db, TouchDate, PKMainRow);

      var rws = dt.Select(null, "TouchDate DESC");

      if (rws.Length > 0)
      {
        int StartIndex = 0;
        var mostRecentRow = rws[0];
        if (!(mostRecentRow[colPersistent] is bool mostRecentEntryIsPersistent && mostRecentEntryIsPersistent))
        {
          if (mostRecentRow[colUserID] is int mostRecentEntryUser && mostRecentEntryUser.Equals(UserID))
          {
            StartIndex = 1;
          }
        }

        for (var i = StartIndex; i < rws.Length; i++)
        {
          // Rows.Remove detaches the row rather than marking it deleted, so the later update
          // leaves its database record untouched.
          dt.Rows.Remove(rws[i]);
        }
      }
      return dt;
    }

    public static DataTable GetEntriesOfTouchDateDay(DateTime TouchDate, int PKMainRow)
    {
      using (var db = DbManager.CreateMainDbAccess("ChangesHandling"))
      {
        return GetEntriesOfTouchDateDay(db, TouchDate, PKMainRow);
      }
    }
    /// <summary>
    /// The day is the half-open range from TouchDate's midnight to the next midnight, so an entry
    /// at exactly the next midnight belongs to the next day.
    /// </summary>
    public static DataTable GetEntriesOfTouchDateDay(IDbAccessHelpers db, DateTime TouchDate, int PKMainRow)
    {
      return GetEntries(db, PKMainRow, TouchDate.Date, TouchDate.Date.AddDays(1));
    }

    public static DataTable GetEntries(int PKMainRow, DateTime? FromDate = null, DateTime? TillDate_excluding = null, int? ByUser = null)
    {
      using (var db = DbManager.CreateMainDbAccess("GetChangeEntries"))
      {
        return GetEntries(db, PKMainRow, FromDate, TillDate_excluding, ByUser);
      }
    }
    /// <summary>
    /// Each optional filter that has a value joins one ALL condition, appended with AND to the
    /// owner key filter. FromDate is inclusive and TillDate_excluding is exclusive. With no
    /// filters, all rows of the owner are returned.
    /// </summary>
    public static DataTable GetEntries(IDbAccessHelpers db, int PKMainRow, DateTime? FromDate = null, DateTime? TillDate_excluding = null, int? ByUser = null)
    {
      StringBuilder q = new StringBuilder(string.Format(BaseQuery, PKMainRow));
      List<SqlConditionObject<bool>> conditions = new List<SqlConditionObject<bool>>();
      if (FromDate.HasValue)
        conditions.Add(new MOREOREQUAL<DateTime>(sqlQueryFieldTouchDate, new LITERAL<DateTime>(FromDate.Value)));
      if (TillDate_excluding.HasValue)
        conditions.Add(new LESS<DateTime>(sqlQueryFieldTouchDate, new LITERAL<DateTime>(TillDate_excluding.Value)));
      if (ByUser.HasValue)
        conditions.Add(new EQUAL<int>(new DBFIELD<int>(colUserID), new LITERAL<int>(ByUser.Value)));

      if (conditions.Count > 0)
      {
        var condition = new IxvoTia.OfficeKit.Data.Conditions.Logic.ALL(new SqlConditionObjectArray<bool>(conditions.ToArray()));
        DbAccessHelpers.RenderSqlConditionObject(db.GetDbType(), q.Append(" AND "), condition);
      }

      var tbl = db.DbQueryTable(q.ToString());
      // The result is named TVorgangAenderungen whatever TableType is.
      tbl.TableName = "TVorgangAenderungen";
      return tbl;
    }

    /// <summary>
    /// Each column is read on its own, so a failed cast only leaves that output null and makes the
    /// result false, while the other outputs are still set. Example: a baseline row with DBNull in
    /// Data and BenutzerID still yields TouchDate and IsPersisted.
    /// </summary>
    public static bool TryGetDataFromEntry(DataRow Entry
      , out DataSetCompareInfo Data
      , out DateTime? TouchDate
      , out int? UserID
      , out bool? IsPersisted)
    {
      bool ret = true;
      Data = null;
      TouchDate = null;
      UserID = null;
      IsPersisted = null;
      try
      {
        Data = DataSetCompareInfo.DecompressXMLSerialization((byte[])Entry[colData]);
      }
      catch { ret = false; }

      try
      {
        TouchDate = (DateTime)Entry[colTouchDate];
      }
      catch { ret = false; }

      try
      {
        UserID = (int)Entry[colUserID];
      }
      catch { ret = false; }

      try
      {
        IsPersisted = (bool)Entry[colPersistent];
      }
      catch { ret = false; }

      return ret;
    }
  }

  [XmlRoot("AenderungsHistorie"), XmlType("AenderungsHistorie")]
  public sealed class ChangeHistory
  {
    static XmlSerializer _serializer;

    public ChangeHistory()
    {

    }
    /// <summary>
    /// Rows are ordered by VorgangAenderungenID. The first row supplies creator and creation date,
    /// and each later row i becomes Changes[i - 1] with index i. Example: three rows give two
    /// changes indexed 1 and 2, one row gives an empty array, and no rows leave Changes null.
    /// </summary>
    public ChangeHistory(int PrimaryKey)
    {
      var tbl = ChangesHandling<TVorgangAenderungen, TVorgang>.GetEntries(PrimaryKey);
      var rws = tbl.Select(null, "[VorgangAenderungenID]");
      if (rws.Length == 0)
        return;

      Changes = new DataSetCompareInfoExt[rws.Length - 1];
      for (var i = 0; i < rws.Length; i++)
      {
        var Entry = rws[i];
        if (i == 0)
        {
          ChangesHandling<TVorgangAenderungen, TVorgang>.TryGetDataFromEntry(Entry, out var Data, out var TouchDate, out var UserID, out var IsPersisted);
          InitialPrintDate = TouchDate;
          if (UserID != null)
            InitialUser = new ChangeUser(PrincipalAccess.QueryUserInfoFor(UserID.Value));
        }
        else
        {
          // When reading fails, the entry is still kept with whatever was read. ErrorInfo then
          // tells whether a change set was decoded (possibly incomplete) or none at all.
          if (ChangesHandling<TVorgangAenderungen, TVorgang>.TryGetDataFromEntry(Entry, out var Data, out var TouchDate, out var UserID, out var IsPersisted))
          {
            Changes[i - 1] = new DataSetCompareInfoExt(Data, TouchDate.Value, new ChangeUser(PrincipalAccess.QueryUserInfoFor(UserID.Value)), IsPersisted.Value, i);
          }
          else
          {
            (Changes[i - 1] = new DataSetCompareInfoExt(Data, TouchDate, UserID.HasValue ? new ChangeUser(PrincipalAccess.QueryUserInfoFor(UserID.Value)) : null, IsPersisted, i)).ErrorInfo = Data != null ? "ChangeSet ist evtl. nicht vollständig." : "Es liegen keine gültigen Änderungsinformationen vor!";
          }
        }
      }
    }

    [XmlElement("Ersteller")]
    public ChangeUser InitialUser { get; set; }
    [XmlArray("Aenderungen"), XmlArrayItem("Eintrag")]
    public DataSetCompareInfoExt[] Changes { get; set; }
    [XmlIgnore]
    public DateTime? InitialPrintDate { get; set; }
    /// <summary>
    /// Holds the date as text in the current culture's format. On reading, empty or unparsable text
    /// yields null instead of an error.
    /// </summary>
    [XmlAttribute("Erstellt_am")]
    public string _InitialPrintDate
    {
      get
      {
        if (!InitialPrintDate.HasValue)
          return null;
        return InitialPrintDate.Value.ToString();
      }
      set
      {
        if (string.IsNullOrEmpty(value))
          InitialPrintDate = null;
        else if (DateTime.TryParse(value, out var ret))
          InitialPrintDate = ret;
        else
          InitialPrintDate = null;
      }
    }

    /// <summary>
    /// Created on first use and cached, with DBNull registered as an extra known type.
    /// </summary>
    private static XmlSerializer serializer
    {
      get
      {
        if (_serializer == null)
        {
          _serializer = new XmlSerializer(typeof(ChangeHistory), new Type[] { typeof(DBNull) });
        }
        return _serializer;
      }
    }

    public string XMLSerialize()
    {
      using (var sr = new StringWriter())
      {
        serializer.Serialize(sr, this);
        return sr.ToString();
      }
    }
  }

  [XmlType("Aenderer")]
  public sealed class ChangeUser
  {
    public ChangeUser()
    {

    }

    /// <summary>
    /// Copies the display fields of an identity. XmlSerializer needs the parameterless constructor
    /// above.
    /// </summary>
    public ChangeUser(OfficeKitIdentity officeKitIdentity)
    {
      Alias = officeKitIdentity.Name;
      Vorname = officeKitIdentity.Vorname;
      Nachname = officeKitIdentity.Nachname;
      Abteilung = officeKitIdentity.Abteilung;
    }

    [XmlAttribute]
    public string Alias { get; set; }
    [XmlAttribute]
    public string Vorname { get; set; }
    [XmlAttribute]
    public string Nachname { get; set; }
    [XmlAttribute]
    public string Abteilung { get; set; }
  }

  public class DataSetCompareInfoExt : DataSetCompareInfo
  {
    public DataSetCompareInfoExt() : base() { }
    /// <summary>
    /// Only Differences is taken from Info, and a null Info leaves it null. A null IsPersisted
    /// becomes Printed false.
    /// </summary>
    public DataSetCompareInfoExt(DataSetCompareInfo Info, DateTime? ChangeDate, ChangeUser User, bool? IsPersisted, int Aenderungsnummer) : this()
    {
      Differences = Info?.Differences;
      this.ChangeDate = ChangeDate;
      Aenderer = User;
      Printed = IsPersisted != null ? IsPersisted.Value : false;
      this.Aenderungsnummer = Aenderungsnummer;
    }
    [XmlAttribute("Index")]
    public int Aenderungsnummer { get; set; }
    [XmlIgnore]
    public DateTime? ChangeDate { get; set; }
    /// <summary>
    /// Uses the same text mapping as ChangeHistory._InitialPrintDate: current-culture format, with
    /// null for empty or unparsable input.
    /// </summary>
    [XmlAttribute("Aenderungsdatum")]
    public string _ChangeDate
    {
      get
      {
        if (!ChangeDate.HasValue)
          return null;
        return ChangeDate.Value.ToString();
      }
      set { if (string.IsNullOrEmpty(value)) ChangeDate = null; else { if (DateTime.TryParse(value, out DateTime ret)) ChangeDate = ret; else ChangeDate = null; } }
    }

    [XmlElement("Aenderer")]
    public ChangeUser Aenderer { get; set; }
    [XmlAttribute("Gedruckt")]
    public bool Printed { get; set; }

    [XmlElement("Fehler")]
    public string ErrorInfo { get; set; }
  }
}
