/*
 * Creates, checks, repairs and seeds the database that holds users, logins, right scopes,
 * computers, profiles, connections and registered databases. CreateDB makes the empty Access file
 * or SQL Server database. CheckStructure then brings every table and column into shape and stamps
 * the TVersion row for company id KIT with version 1.4; MustCheckStructure and the
 * version-checking CheckStructure overload read that value back to skip later checks.
 * InsertAuthentification seeds a fresh database with the service value, the Administrator login
 * and the scope and right choices, and ReorganizeStructureIndifferences keeps ID 1 in the login,
 * scope and scope-detail tables reserved for that Administrator. All methods are static, and the
 * class holds no state beyond its name constants.
 */
using ImpersonatedIO = IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Remoting.Helpers;
using IxvoTia.OfficeKit.Security;
using IxvoTia.WinOfficePro5.DataBase;
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Text;
using static IxvoTia.OfficeKit.Security.CryptingHelpers;

namespace IxvoTia.OfficeKit.DataBase.Maintenance
{
  public class DataBaseWinOffice5Benutzer
  {
    /// <summary>
    /// Table name constants used to build the schema checks and queries below. The internal ones
    /// are also reachable from other classes in this assembly, so renaming one changes every query
    /// that uses it.
    /// </summary>
    private const string TVersion = "TVersion";
    internal const string TBenutzer = "TBenutzer";
    internal const string TAuthentifizierung = "TAuthentifizierung";
    internal const string TDataBasesForAuthentifizierung = "TDataBasesForAuthentifizierung";
    internal const string TAuthentifizierungRightScope = "TAuthentifizierungRightScope";
    internal const string TScope_Choice = "TScope_Choice";
    internal const string TAuthentifizierungRightScopeDetail = "TAuthentifizierungRightScopeDetail";
    internal const string TRight_FixedChoice = "TRight_FixedChoice";
    internal const string TComputer = "TComputer";
    internal const string TComputerComputerProfil = "TComputerComputerProfil";
    internal const string TComputerProfil = "TComputerProfil";
    private const string TComputerFirstLoginLog = "TComputerFirstLoginLog";
    private const string TRestrictions = "TRestrictions";
    private const string TRestrictionsRightScope = "TRestrictionsRightScope";
    private const string TRestrictionsRightScopeDetail = "TRestrictionsRightScopeDetail";
    internal const string TComputerProfilConnections = "TComputerProfilConnections";

    internal const string TDataBase = "TDataBase";
    internal const string TConnection = "TConnection";

    private const string TNetzwerkverteilung = "TNetzwerkverteilung";
    private const string TSharedFolder = "TSharedFolder";
    private const string TService = "TService";

    /// <summary>
    /// Column name constants. Several names, such as BenutzerID or Bezeichnung, are shared by more
    /// than one table, and the foreign-key columns use the same name as the primary key they refer
    /// to.
    /// </summary>
    private const string cVersionID = "VersionID";
    private const string cBenutzerID = "BenutzerID";
    internal const string cAuthentifizierungID = "AuthentifizierungID";
    private const string cDataBasesForAuthentifizierungID = "DataBasesForAuthentifizierungID";
    internal const string cDataBaseID = "DataBaseID";
    private const string cAuthentifizierungRightScopeID = "AuthentifizierungRightScopeID";
    private const string cScope_ChoiceID = "Scope_ChoiceID";
    private const string cAuthentifizierungRightScopeDetailID = "AuthentifizierungRightScopeDetailID";
    private const string cRight_FixedChoiceID = "Right_FixedChoiceID";
    private const string cComputerID = "ComputerID";
    private const string cComputerComputerProfilID = "ComputerComputerProfilID";
    internal const string cComputerProfilID = "ComputerProfilID";

    private const string cComputerFirstLoginLogID = "ComputerFirstLoginLogID";
    private const string cRestrictionsID = "RestrictionsID";
    private const string cRestrictionsRightScopeID = "RestrictionsRightScopeID";
    private const string cRestrictionsRightScopeDetailID = "RestrictionsRightScopeDetailID";
    private const string cComputerProfilConnectionsID = "ComputerProfilConnectionsID";
    internal const string cConnectionID = "ConnectionID";
    private const string cNetzwerkverteilungID = "NetzwerkverteilungID";
    private const string cSharedFolderID = "SharedFolderID";
    private const string cServiceID = "ServiceID";
    private const string cVersion = "Version";
    private const string cName = "Name";

    private const string cVisible = "Visible";
    private const string cVorName = "VorName";
    private const string cNachName = "NachName";
    private const string cAbteilung = "Abteilung";
    private const string cTelefon = "Telefon";
    private const string cGeloescht = "Geloescht";
    private const string cSignatur = "Signatur";
    private const string cEmail = "Email";

    private const string cNickName = "NickName";
    private const string cPWDHash = "PWDHash";
    internal const string cKeyHash = "KeyHash";
    internal const string cBezeichnung = "Bezeichnung";
    internal const string cDisplayName = "DisplayName";
    internal const string cSelected = "Selected";
    private const string cIdentityCode = "IdentityCode";
    private const string cCheckedByAdmin = "CheckedByAdmin";
    internal const string cConnectionString = "ConnectionString";
    internal const string cDbProvider = "DbProvider";
    private const string cCompanyId = "CompanyId";
    private const string cZeitStempel = "ZeitStempel";
    private const string cSharedFolderUNC = "SharedFolderUNC";
    internal const string cSetActiveDate = "SetActiveDate";
    internal const string cCSEncrypted = "ConStrEncrypted";
    private const string cValue = "Value";
    internal const string cHelper = "Helper";
    internal const string cDisabled = "Disabled";

    /// <summary>
    /// Creates the empty login database for the chosen engine and returns its path or the result of
    /// EnsureDataBase. Only MSAccess and SqlServer are handled; PostgreSQL and any other value
    /// throw NotSupportedException carrying the enum name.
    /// </summary>
    public static string CreateDB(IxvoTia.OfficeKit.Helpers.OperationThread.IOperationFeedback Feedback, string DatenDirectory, string BenutzerDbName,
                                                          DataBaseTypes DataBaseType, string Password, UndoActions UndoActions)
    {
      switch (DataBaseType)
      {
        case DataBaseTypes.MSAccess:
          Feedback.SendMessage("Access-Datenbank erzeugen.", KitMessageType.Status);
          // The Access file path is built from the data directory and database name. If the file
          // already exists, only an error message is sent, but the existing path is still returned
          // at the end of this case.
          string AccessPath = MSAccess.CreateFullFileName(DatenDirectory, BenutzerDbName);
          if (File.Exists(AccessPath) == false)
          {
            {
              // Creation is registered with UndoActions so that a failing setup can roll it back.
              // Access2000 is the fixed file format.
              MSAccess.CreateEmptyDatabase(AccessPath, Password,
                                            MSAccess.DbVersions.Access2000,
                                            UndoActions);
              // After creation the file attributes are reset and FullControl is granted to three
              // different impersonated identities (Admin, OFUser, OFAdmin). Each grant goes
              // through OfficeKitHelpers with its own type argument, so each one is a separate
              // call.
              OfficeKitHelpers<ImpersonatedIO.Admin>.SetFileNormal(AccessPath);
              OfficeKitHelpers<ImpersonatedIO.Admin>.AddFileSecurity(AccessPath,
                                               FileSystemRights.FullControl,
                                               AccessControlType.Allow);
              OfficeKitHelpers<ImpersonatedIO.OFUser>.AddFileSecurity(AccessPath,
                                               FileSystemRights.FullControl,
                                               AccessControlType.Allow);
              OfficeKitHelpers<ImpersonatedIO.OFAdmin>.AddFileSecurity(AccessPath,
                                               FileSystemRights.FullControl,
                                               AccessControlType.Allow);
              Feedback.SendMessage("Access-Datenbank erzeugt.", KitMessageType.Done);

            }

          }
          else
            Feedback.SendMessage("Access-Datenbank existiert bereits.", KitMessageType.Error);
          return AccessPath;

        case DataBaseTypes.SqlServer:
        {
          Feedback.SendMessage("SqlServer-Datenbank erzeugen.", KitMessageType.Status);
          // The existence test uses the local file name derived from the directory and name, even
          // though the database itself is created through the selected server.
          string filename = MSSqlServer.CreateFullUserDbFileName(DatenDirectory, BenutzerDbName);
          if (File.Exists(filename) == false)
          {
            // Server type, server name and credential come from the static DbServerSelectionInfo,
            // so that selection has to be made before CreateDB is called.
            MSSqlServer.ServerType type = DbServerSelectionInfo.SqlServerType;
            string serverOrFilename = DbServerSelectionInfo.SqlServerName;
            return MSSqlServer.EnsureDataBase(Feedback, DatenDirectory, BenutzerDbName, DbServerSelectionInfo.SqlCredential, type, serverOrFilename, UndoActions, false, false);
          }
          else
          {
            // In this branch nothing is returned from inside the case; control reaches the break
            // and CreateDB returns null, unlike the Access case, which returns the existing path.
            Feedback.SendMessage("SqlServer-Datenbankdatei existiert bereits: " + filename, KitMessageType.Error);
          }
        }
        break;
        case DataBaseTypes.PostgreSQL:
        default:
          throw new NotSupportedException(DataBaseType.ToString());
      }
      return null;
    }

    /// <summary>
    /// Entry point for maintenance: it first runs the ID-1 repair and only calls the two-argument
    /// CheckStructure when that repair returns true. The trace lines report the database type, the
    /// utility class and the current length of sErrors, or NULL when none was passed.
    /// </summary>
    internal static void ReorganizeCheckRepairInsert(IDbAccessHelpers Db, IDataBaseUtil DbUtil, StringBuilder sErrors = null)
    {
      Trace.TraceInformation("IN: ReorganizeCheckRepairInsert({0}, {1}, StringBuilder({2}))", Db.GetDbType(), DbUtil.GetType().Name,sErrors!=null ? sErrors.Length.ToString() : "NULL");

      Trace.TraceInformation("ReorganizeCheckRepairInsert => ReorganizeStructureIndifferences()");
      if (ReorganizeStructureIndifferences(Db, DbUtil,sErrors))
      {
        Trace.TraceInformation( "ReorganizeCheckRepairInsert => CheckStructure()");
        CheckStructure(Db, DbUtil);
      }

      Trace.TraceInformation("OUT: ReorganizeCheckRepairInsert({0}, {1}, StringBuilder({2}))", Db.GetDbType(), DbUtil.GetType().Name, sErrors != null ? sErrors.Length.ToString() : "NULL");
    }

    /// <summary>
    /// Repairs data that would break logins: removes orphaned database assignments and enforces
    /// that the Administrator login (ID 1) owns exactly scope 1 and scope 1 owns exactly detail 1.
    /// It throws if login 1 itself is missing. The returned flag is the local Changed value.
    /// </summary>
    internal static bool ReorganizeStructureIndifferences(IDbAccessHelpers Db, IDataBaseUtil DbUtil, StringBuilder sErrors)
    {
      DataBaseTypes dataBaseType = Db.GetDbType();
      bool Changed = false;
      DataTable tbl = new DataTable();
      StringBuilder sb = new StringBuilder();

      // The Status and Done messages here only report progress to the caller's feedback; they do
      // not change any data.
      Db.SendMessage("Fehler suchen...", "Preisgruppen", KitMessageType.Status);
      Db.SendMessage("Fehler suchen...", "Auswahl-Listen", KitMessageType.Status);

      Db.SendMessage("Fehler suchen...", "Auswahl-Listen", KitMessageType.Done);

      {
        // Removes assignments in TDataBasesForAuthentifizierung whose DataBaseID has no matching
        // row in TDataBase. The LEFT JOIN leaves b.DataBaseID NULL exactly for these orphans. The
        // count is only written to the trace.
        int i = Db.ExecuteQuery(@"DELETE a
  FROM [TDataBasesForAuthentifizierung] as a
  LEFT JOIN [TDataBase] as b ON a.DataBaseID = b.DataBaseID
  WHERE b.DataBaseID IS NULL",
  "verwaiste Authentifizierungszuweisungen auf gelöschte Datenbanken entfernen");
        Trace.Write("TDataBasesForAuthentifizierung wurden " + i + " verwaiste Einträge entfernt.");
      }

      // Login ID 1 is the fixed Administrator used by every rule below and by GetStandardAdmin.
      // Without it the database cannot be repaired here, so an InvalidDataException asks for a
      // fresh login database.
      if (Db.TestExistance(TAuthentifizierung, new string[] { cAuthentifizierungID }, new object[] { 1 }) == false)
        throw new InvalidDataException("Bitte erstellen Sie eine frische Anmeldedatenbank. Diese ist zu beschädigt!");

      // Details are deleted first because they are found through a join on the scope rows. If the
      // scopes of login 1 other than scope 1 were deleted first, their details could no longer be
      // reached by this join.
      Db.ExecuteQueryExt("DELETE a FROM TAuthentifizierungRightScopeDetail AS a INNER JOIN TAuthentifizierungRightScope AS b ON a.AuthentifizierungRightScopeID= b.AuthentifizierungRightScopeID WHERE b.AuthentifizierungID = 1 AND b.AuthentifizierungRightScopeID <> 1");
      // Two rules are applied together: login 1 keeps only scope 1, and scope 1 may belong only to
      // login 1. For example, a row (AuthentifizierungID 1, ScopeID 5) and a row
      // (AuthentifizierungID 3, ScopeID 1) are both removed.
      Db.ExecuteQueryExt("DELETE FROM TAuthentifizierungRightScope WHERE (AuthentifizierungID = 1 AND AuthentifizierungRightScopeID <> 1) OR (AuthentifizierungID <> 1 AND AuthentifizierungRightScopeID = 1)");
      // The same two-way rule one level down: scope 1 keeps only detail 1, and detail 1 may belong
      // only to scope 1.
      Db.ExecuteQueryExt("DELETE FROM TAuthentifizierungRightScopeDetail WHERE (AuthentifizierungRightScopeID = 1 AND AuthentifizierungRightScopeDetailID <> 1) OR (AuthentifizierungRightScopeID <> 1 AND AuthentifizierungRightScopeDetailID = 1)");
      // The reserved rows are inserted with their explicit ID 1 after the deletions, so login 1
      // ends up with scope 1, choice 1, and detail 1 with right choice 1. The two trailing flags
      // are passed as true for both inserts.
      Db.InsertData(DataBaseWinOffice5Benutzer.TAuthentifizierungRightScope, new string[] { DataBaseWinOffice5Benutzer.cAuthentifizierungRightScopeID, DataBaseWinOffice5Benutzer.cAuthentifizierungID, DataBaseWinOffice5Benutzer.cScope_ChoiceID },
                                               new object[] { 1, 1, 1 }, true, true);
      Db.InsertData(DataBaseWinOffice5Benutzer.TAuthentifizierungRightScopeDetail, new string[] { DataBaseWinOffice5Benutzer.cAuthentifizierungRightScopeDetailID, DataBaseWinOffice5Benutzer.cAuthentifizierungRightScopeID, DataBaseWinOffice5Benutzer.cRight_FixedChoiceID },
                                               new object[] { 1, 1, 1 }, true, true);
      return Changed;
    }

    /// <summary>
    /// Decides whether the schema check must run. It returns false only when the KIT row in
    /// TVersion has Version 1.4 or higher. A missing row, a lower version or any exception leads to
    /// true. Example: a stored 1.3 fails the comparison, so true is returned.
    /// </summary>
    internal static bool MustCheckStructure(IDbAccessHelpers Db)
    {
      var tbl = new DataTable("tempTable");
      try
      {
        // The company id is fixed to KIT, the same value that CheckStructure writes when it stamps
        // the version.
        Db.FillTable(tbl, string.Format("SELECT Version, CompanyId, ZeitStempel FROM TVersion WHERE CompanyId = '{0}'", "KIT"));
        // The cell is unboxed straight to double, which matches a float column; any other stored
        // type makes the cast throw, and the catch below then forces the check.
        if (tbl != null && tbl.Rows.Count > 0 && (double)tbl.Rows[0][cVersion] >= (double)1.4)
        {
          return false;
        }
      }
      catch (Exception ex)
      {
        // A failed version read is not passed on; it is only traced, and the method falls through
        // to true, so an unreadable TVersion table always leads to a structure check.
        Trace.TraceError("Strukturtest wird erzwungen ausgeführt, da Versionsprüfung nicht möglich:{0}{1}", Environment.NewLine, ErrorHandler.GetDebugInfo(ex));
      }
        return true;
    }

    /// <summary>
    /// Refuses to work with a database that WorksWithCurrentSoftware reports as incompatible for
    /// derivat OF, including the YesMustRepairStructure result. All other results fall through to
    /// the default branch.
    /// </summary>
    internal static bool CheckStructure(IDbAccessHelpers Db, IDataBaseUtil DbUtil, bool withVersionCheck)
    {
      VersionDerivatCompatibility compInfo = Db.WorksWithCurrentSoftware("OF");
      switch (compInfo)
      {
        case VersionDerivatCompatibility.YesMustRepairStructure:
          throw new VersionDerivatCompatibilityException("Die angebundene Datenbank ist nicht mit der Software kompatibel.");
        case VersionDerivatCompatibility.NoWrongDbVersion:
          throw new VersionDerivatCompatibilityException("Die angebundene Datenbank ist nicht mit der Software kompatibel.");
        case VersionDerivatCompatibility.NoWrongDbDerivat:
          throw new VersionDerivatCompatibilityException("Die angebundene Datenbank ist nicht mit der Software kompatibel.");
        default:
          // With withVersionCheck set, a stored KIT version of 1.4 or higher returns true at once
          // without checking the structure. Otherwise, or when reading fails, the full
          // two-argument CheckStructure runs.
          if (withVersionCheck)
          {
            var tbl = new DataTable("tempTable");
            try
            {
              Db.FillTable(tbl, string.Format("SELECT Version, CompanyId, ZeitStempel FROM TVersion WHERE CompanyId = '{0}'", "KIT"));
              if (tbl != null && tbl.Rows.Count > 0 && (double)tbl.Rows[0][cVersion] >= (double)1.4)
              {
                return true;
              }
            }
            catch (Exception ex)
            {
              Trace.TraceError("Strukturtest wird erzwungen ausgeführt, da Versionsprüfung nicht möglich:{0}{1}", Environment.NewLine, ErrorHandler.GetDebugInfo(ex));
            }
          }
          // This path is reached on a low or missing version, on an exception, or whenever
          // withVersionCheck is false.
          return CheckStructure(Db, DbUtil);
      }
    }
    /// <summary>
    /// Brings the schema up to date table by table through DbUtil, then, except in verify mode,
    /// stamps TVersion and ensures the unique database ID. The table order only affects the order
    /// of the progress messages, which carry the label built from DbUtil.Context.
    /// </summary>
    internal static bool CheckStructure(IDbAccessHelpers Db, IDataBaseUtil DbUtil)
    {
      string ExampleCompanyName = "Benutzer-" + DbUtil.Context;

      // These tables are dropped before the schema check; none of them is among the tables checked
      // below.
      DbUtil.DeleteTable(Db, "TBenutzerRollen");
      DbUtil.DeleteTable(Db, "TRolle");
      DbUtil.DeleteTable(Db, "TRolleDetail");
      DbUtil.DeleteTable(Db, "TRecht");
      DbUtil.DeleteTable(Db, "TComputerProfilVerweigerteRechte");
      DbUtil.DeleteTable(Db, "TComputerProfilVerweigerteRechte");
      DbUtil.CheckTable(Db, TVersion);
      // Each table's ID column is checked as int with the two extra flags set to true, while every
      // other column is checked with only a type.
      DbUtil.CheckColumn(Db, TVersion, cVersionID, "int", true, true);
      DbUtil.CheckColumn(Db, TVersion, cVersion, "float");
      DbUtil.CheckColumn(Db, TVersion, cCompanyId, "nvarchar(10)");
      DbUtil.CheckColumn(Db, TVersion, cZeitStempel, "smalldatetime");
      DbUtil.CheckColumn(Db, TVersion, "Derivat", "nvarchar(30)");
      // Each Done message names the table just processed; the second argument is the
      // Benutzer-Context label built above.
      Db.SendMessage(string.Format("Tabelle {0} wurde überprüfen bzw. erzeugt.", TVersion), ExampleCompanyName, KitMessageType.Done);

      DbUtil.CheckTable(Db, TBenutzer);
      DbUtil.CheckColumn(Db, TBenutzer, cBenutzerID, "int", true, true);
      DbUtil.CheckColumn(Db, TBenutzer, cVorName, "nvarchar(50)");
      DbUtil.CheckColumn(Db, TBenutzer, cNachName, "nvarchar(50)");
      DbUtil.CheckColumn(Db, TBenutzer, cAbteilung, "nvarchar(50)");
      DbUtil.CheckColumn(Db, TBenutzer, cTelefon, "nvarchar(50)");
      DbUtil.CheckColumn(Db, TBenutzer, cGeloescht, "bit");
      DbUtil.CheckColumn(Db, TBenutzer, cSignatur, "nvarchar(255)");
      DbUtil.CheckColumn(Db, TBenutzer, cEmail, "nvarchar(100)");
      Db.SendMessage(string.Format("Tabelle {0} wurde überprüfen bzw. erzeugt.", TBenutzer), ExampleCompanyName, KitMessageType.Done);

      DbUtil.CheckTable(Db, TAuthentifizierung);
      DbUtil.CheckColumn(Db, TAuthentifizierung, cAuthentifizierungID, "int", true, true);
      DbUtil.CheckColumn(Db, TAuthentifizierung, cNickName, "nvarchar(50)");
      DbUtil.CheckColumn(Db, TAuthentifizierung, cBenutzerID, "int");
      // PWDHash and KeyHash are stored as varbinary(50), which must be large enough for the hashes
      // InsertAuthentification writes.
      DbUtil.CheckColumn(Db, TAuthentifizierung, cPWDHash, "varbinary(50)");
      DbUtil.CheckColumn(Db, TAuthentifizierung, cKeyHash, "varbinary(50)");
      DbUtil.CheckColumn(Db, TAuthentifizierung, cVisible, "bit");
      Db.SendMessage(string.Format("Tabelle {0} wurde überprüfen bzw. erzeugt.", TAuthentifizierung), ExampleCompanyName, KitMessageType.Done);

      DbUtil.CheckTable(Db, TDataBasesForAuthentifizierung);
      DbUtil.CheckColumn(Db, TDataBasesForAuthentifizierung, cDataBasesForAuthentifizierungID, "int", true, true);
      DbUtil.CheckColumn(Db, TDataBasesForAuthentifizierung, cAuthentifizierungID, "int");
      DbUtil.CheckColumn(Db, TDataBasesForAuthentifizierung, cDataBaseID, "int");
      DbUtil.CheckColumn(Db, TDataBasesForAuthentifizierung, cHelper, "varbinary(50)");
      Db.SendMessage(string.Format("Tabelle {0} wurde überprüfen bzw. erzeugt.", TDataBasesForAuthentifizierung), ExampleCompanyName, KitMessageType.Done);

      DbUtil.CheckTable(Db, TAuthentifizierungRightScope);
      DbUtil.CheckColumn(Db, TAuthentifizierungRightScope, cAuthentifizierungRightScopeID, "int", true, true);
      DbUtil.CheckColumn(Db, TAuthentifizierungRightScope, cAuthentifizierungID, "int");
      DbUtil.CheckColumn(Db, TAuthentifizierungRightScope, cScope_ChoiceID, "int");
      Db.SendMessage(string.Format("Tabelle {0} wurde überprüfen bzw. erzeugt.", TAuthentifizierungRightScope), ExampleCompanyName, KitMessageType.Done);

      DbUtil.CheckTable(Db, TAuthentifizierungRightScopeDetail);
      DbUtil.CheckColumn(Db, TAuthentifizierungRightScopeDetail, cAuthentifizierungRightScopeDetailID, "int", true, true);
      DbUtil.CheckColumn(Db, TAuthentifizierungRightScopeDetail, cAuthentifizierungRightScopeID, "int");
      DbUtil.CheckColumn(Db, TAuthentifizierungRightScopeDetail, cRight_FixedChoiceID, "int");
      Db.SendMessage(string.Format("Tabelle {0} wurde überprüfen bzw. erzeugt.", TAuthentifizierungRightScopeDetail), ExampleCompanyName, KitMessageType.Done);

      DbUtil.CheckTable(Db, TScope_Choice);
      DbUtil.CheckColumn(Db, TScope_Choice, cScope_ChoiceID, "int", true, true);
      DbUtil.CheckColumn(Db, TScope_Choice, cBezeichnung, "nvarchar(255)");
      Db.SendMessage(string.Format("Tabelle {0} wurde überprüfen bzw. erzeugt.", TScope_Choice), ExampleCompanyName, KitMessageType.Done);

      DbUtil.CheckTable(Db, TRight_FixedChoice);
      DbUtil.CheckColumn(Db, TRight_FixedChoice, cRight_FixedChoiceID, "int", true, true);
      DbUtil.CheckColumn(Db, TRight_FixedChoice, cBezeichnung, "nvarchar(255)");
      Db.SendMessage(string.Format("Tabelle {0} wurde überprüfen bzw. erzeugt.", TRight_FixedChoice), ExampleCompanyName, KitMessageType.Done);



      DbUtil.CheckTable(Db, TComputer);
      DbUtil.CheckColumn(Db, TComputer, cComputerID, "int", true, true);
      DbUtil.CheckColumn(Db, TComputer, cBezeichnung, "nvarchar(255)");
      DbUtil.CheckColumn(Db, TComputer, cIdentityCode, "varbinary(50)");
      Db.SendMessage(string.Format("Tabelle {0} wurde überprüfen bzw. erzeugt.", TComputer), ExampleCompanyName, KitMessageType.Done);

      DbUtil.CheckTable(Db, TComputerComputerProfil);
      DbUtil.CheckColumn(Db, TComputerComputerProfil, cComputerComputerProfilID, "int", true, true);
      DbUtil.CheckColumn(Db, TComputerComputerProfil, cComputerProfilID, "int");
      DbUtil.CheckColumn(Db, TComputerComputerProfil, cComputerID, "int");
      Db.SendMessage(string.Format("Tabelle {0} wurde überprüfen bzw. erzeugt.", TComputerComputerProfil), ExampleCompanyName, KitMessageType.Done);

      DbUtil.CheckTable(Db, TComputerProfil);
      DbUtil.CheckColumn(Db, TComputerProfil, cComputerProfilID, "int", true, true);
      DbUtil.CheckColumn(Db, TComputerProfil, cBezeichnung, "nvarchar(255)");
      Db.SendMessage(string.Format("Tabelle {0} wurde überprüfen bzw. erzeugt.", TComputerProfil), ExampleCompanyName, KitMessageType.Done);

      DbUtil.CheckTable(Db, TComputerFirstLoginLog);
      DbUtil.CheckColumn(Db, TComputerFirstLoginLog, cComputerFirstLoginLogID, "int", true, true);
      DbUtil.CheckColumn(Db, TComputerFirstLoginLog, cBezeichnung, "nvarchar(255)");
      DbUtil.CheckColumn(Db, TComputerFirstLoginLog, cIdentityCode, "varbinary(20)");
      DbUtil.CheckColumn(Db, TComputerFirstLoginLog, cAuthentifizierungID, "int");
      DbUtil.CheckColumn(Db, TComputerFirstLoginLog, cCheckedByAdmin, "bit");
      DbUtil.CheckColumn(Db, TComputerFirstLoginLog, "ComputerID_redirect", "int");
      Db.SendMessage(string.Format("Tabelle {0} wurde überprüfen bzw. erzeugt.", TComputerFirstLoginLog), ExampleCompanyName, KitMessageType.Done);

      DbUtil.CheckTable(Db, TRestrictions);
      DbUtil.CheckColumn(Db, TRestrictions, cRestrictionsID, "int", true, true);
      DbUtil.CheckColumn(Db, TRestrictions, cComputerProfilID, "int");
      DbUtil.CheckColumn(Db, TRestrictions, cAuthentifizierungID, "int");
      DbUtil.CheckColumn(Db, TRestrictions, cDataBaseID, "int");
      Db.SendMessage(string.Format("Tabelle {0} wurde überprüfen bzw. erzeugt.", TRestrictions), ExampleCompanyName, KitMessageType.Done);

      DbUtil.CheckTable(Db, TRestrictionsRightScope);
      DbUtil.CheckColumn(Db, TRestrictionsRightScope, cRestrictionsRightScopeID, "int", true, true);
      DbUtil.CheckColumn(Db, TRestrictionsRightScope, cRestrictionsID, "int");
      DbUtil.CheckColumn(Db, TRestrictionsRightScope, cScope_ChoiceID, "int");
      Db.SendMessage(string.Format("Tabelle {0} wurde überprüfen bzw. erzeugt.", TRestrictionsRightScope), ExampleCompanyName, KitMessageType.Done);

      DbUtil.CheckTable(Db, TRestrictionsRightScopeDetail);
      DbUtil.CheckColumn(Db, TRestrictionsRightScopeDetail, cRestrictionsRightScopeDetailID, "int", true, true);
      DbUtil.CheckColumn(Db, TRestrictionsRightScopeDetail, cRestrictionsRightScopeID, "int");
      DbUtil.CheckColumn(Db, TRestrictionsRightScopeDetail, cRight_FixedChoiceID, "int");
      Db.SendMessage(string.Format("Tabelle {0} wurde überprüfen bzw. erzeugt.", TRestrictionsRightScopeDetail), ExampleCompanyName, KitMessageType.Done);

      DbUtil.CheckTable(Db, TComputerProfilConnections);
      DbUtil.CheckColumn(Db, TComputerProfilConnections, cComputerProfilConnectionsID, "int", true, true);
      DbUtil.CheckColumn(Db, TComputerProfilConnections, cComputerProfilID, "int");
      DbUtil.CheckColumn(Db, TComputerProfilConnections, cConnectionID, "int");
      Db.SendMessage(string.Format("Tabelle {0} wurde überprüfen bzw. erzeugt.", TComputerProfilConnections), ExampleCompanyName, KitMessageType.Done);

      DbUtil.CheckTable(Db, TConnection);
      DbUtil.CheckColumn(Db, TConnection, cConnectionID, "int", true, true);
      DbUtil.CheckColumn(Db, TConnection, cDataBaseID, "int");
      DbUtil.CheckColumn(Db, TConnection, cConnectionString, "nvarchar(1023)");
      // ConStrEncrypted is the only column here checked with the extra "False" and false
      // arguments.
      DbUtil.CheckColumn(Db, TConnection, cCSEncrypted, "bit", "False", false);
      Db.SendMessage(string.Format("Tabelle {0} wurde überprüfen bzw. erzeugt.", TConnection), ExampleCompanyName, KitMessageType.Done);

      DbUtil.CheckTable(Db, TDataBase);
      DbUtil.CheckColumn(Db, TDataBase, cDataBaseID, "int", true, true);
      DbUtil.CheckColumn(Db, TDataBase, cDbProvider, "nvarchar(255)");
      DbUtil.CheckColumn(Db, TDataBase, cBezeichnung, "nvarchar(255)");
      DbUtil.CheckColumn(Db, TDataBase, cDisplayName, "nvarchar(255)");
      DbUtil.CheckColumn(Db, TDataBase, "UniqueDbId", "varbinary(50)");
      DbUtil.CheckColumn(Db, TDataBase, "UniqueLicenseId", "varbinary(50)");
      DbUtil.CheckColumn(Db, TDataBase, DataBaseWinOffice5Benutzer.cSetActiveDate, "smalldatetime");
      DbUtil.CheckColumn(Db, TDataBase, DataBaseWinOffice5Benutzer.cDisabled, "smalldatetime");
      Db.SendMessage(string.Format("Tabelle {0} wurde überprüfen bzw. erzeugt.", TDataBase), ExampleCompanyName, KitMessageType.Done);

      DbUtil.CheckTable(Db, TNetzwerkverteilung);
      DbUtil.CheckColumn(Db, TNetzwerkverteilung, cNetzwerkverteilungID, "int", true, true);
      DbUtil.CheckColumn(Db, TNetzwerkverteilung, cIdentityCode, "varbinary(20)");
      DbUtil.CheckColumn(Db, TNetzwerkverteilung, "ShareTimeStamp", "smalldatetime");
      DbUtil.CheckColumn(Db, TNetzwerkverteilung, "Typ", "nvarchar(20)");
      DbUtil.CheckColumn(Db, TNetzwerkverteilung, "State", "int");
      DbUtil.CheckColumn(Db, TNetzwerkverteilung, "Daten", "image");
      DbUtil.CheckColumn(Db, TNetzwerkverteilung, "NetzwerkverteilungID_Owner", "int");
      // The unique-database-ID table is checked by the shared DataBaseUtils helper rather than by
      // a CheckTable call written in this method.
      DataBaseUtils.CheckTableTUniqueDbID(DbUtil, Db);

      DbUtil.CheckTable(Db, TSharedFolder);
      DbUtil.CheckColumn(Db, TSharedFolder, cSharedFolderID, "int", true, true);
      DbUtil.CheckColumn(Db, TSharedFolder, cSharedFolderUNC, "nvarchar(255)");

      DbUtil.CheckTable(Db, TService);
      DbUtil.CheckColumn(Db, TService, cServiceID, "int", true, true);
      DbUtil.CheckColumn(Db, TService, cValue, "varbinary(50)");



      // Go is called once after all table and column checks and before any data is written to
      // TVersion.
      DbUtil.Go();

      // When DbUtil is a DbVerifyUtil, no data is written: the version row and the unique database
      // ID stay untouched.
      if ((DbUtil is DbVerifyUtil) == false)
      {
        byte[] UniqueDbId;
        // The KIT row is updated if it exists and inserted otherwise, so there is at most one row
        // written per run. Version 1.4 written here is the threshold that MustCheckStructure
        // compares against, so the two values must be changed together.
        if (Db.TestExistance(TVersion, new string[] { cCompanyId }, new object[] { "KIT" }))
        {
          // The company id goes in as the parameter @_CompanyId, while the timestamp is passed as
          // the text CURRENT_TIMESTAMP wrapped in DbAccessHelpers.SqlInjection rather than as a
          // .NET DateTime.
          DbParameter par = Db.CreateParameter("KIT", "_CompanyId");
          Db.UpdateData(TVersion, "WHERE CompanyId = @_CompanyId",
            new string[] { cVersion, cZeitStempel, "Derivat" },
            new object[] { 1.4, new DbAccessHelpers.SqlInjection("CURRENT_TIMESTAMP"), "OF" }, new[] { par });
        }
        else
        {
          Db.InsertData(TVersion, new string[] { cVersion, cCompanyId, cZeitStempel, "Derivat" },
            new object[] { 1.4, "KIT", new DbAccessHelpers.SqlInjection("CURRENT_TIMESTAMP"), "OF" });
        }

        // The unique database ID is created and inserted only on this non-verify path, after the
        // version stamp.
        DataBaseUtils.TryCreateAndInsertUniqueDbID(Db, out UniqueDbId, false);
      }

      return true;
    }

    /// <summary>
    /// Seeds a new login database and returns the Administrator login ID, which is the literal 1 in
    /// every case. If any login row already exists, seeding is skipped when reuseBenutzer is true
    /// and refused with an exception otherwise.
    /// </summary>
    internal static int InsertAuthentification(IDbAccessHelpers Db, bool reuseBenutzer, byte[] InstallationKey)
    {
      int AuthentifizierungID = 1;

      // The SHA hash of the installation key is used twice below: in the XORed service value and
      // as the Administrator's KeyHash.
      byte[] offlineKey = IxvoTia.OfficeKit.Security.CryptingHelpers.CreateSHAHash(InstallationKey);

      // With empty column and value arrays this asks whether TAuthentifizierung has any row at
      // all, so a single existing login blocks seeding.
      if (Db.TestExistance(TAuthentifizierung, new string[0], new object[0]))
      {
        // Adding logins after the first setup is refused here unless reuseBenutzer is set; the
        // message says it is only allowed after a successful login.
        if (!reuseBenutzer)
          throw new Exception(string.Format("Es existieren bereits Anmeldungsdaten!{0}Das hinzufügen weiterer Anmeldungsdaten ist aus Sicherheitsgründen nur nach erfolgreichem Login möglich!", Environment.NewLine));
        Db.SendMessage("Anmeldungs- und Berechtigungsdaten wurden beibehalten.", "Voreinstellungen", KitMessageType.Done);
      }
      else
      {
        // The stored service value is InstallationKey XORed with its own SHA hash over the longer
        // of the two lengths. It is written only on first setup.
        byte[] value = XOR(InstallationKey, offlineKey, xor_mode.longerlength);
        Db.InsertData(TService, new string[] { cValue }, new object[] { value });

        //Wenn kein aktiver Benutzer angelegt ist.
        if (Db.TestExistance(TBenutzer, new string[] { cGeloescht }, new object[] { false }) == false)
        {
          // A placeholder user is created only when no user with Geloescht false exists; the
          // Administrator below is tied to BenutzerID 1 whether or not this insert ran.
          Db.InsertData(TBenutzer,
            new string[] { cVorName, cNachName, cAbteilung, cTelefon, cGeloescht, cSignatur, cEmail },
            new object[] { "Klaus", "Mustermann", "Abteilung Muster", "", false, "KM", "" }, false, false
            );
        }

        //eigentlichen Admin benutzer anlegen
        Db.InsertData(TAuthentifizierung,
          new string[] { cNickName, cPWDHash, cKeyHash, cBenutzerID, cVisible },
          new object[] { "Administrator", CreateSHAHash(string.Empty, InstallationKey), offlineKey, 1, -1 });


        //Standardbeschreibung für Berechtigungen
        foreach (UserAccessRights.DbScopeEnumProp RightScope in UserAccessRights.DbScopeEnumProp.GetAll())
        {
          Db.InsertData(TScope_Choice, new string[] { cBezeichnung }, new object[] { RightScope.DbName });
        }

        foreach (UserAccessRights.DbRightEnumProp RightFix in UserAccessRights.DbRightEnumProp.GetAll())
        {
          Db.InsertData(TRight_FixedChoice, new string[] { cBezeichnung }, new object[] { RightFix.DbName });
        }

        //full Control für administrator
        Db.InsertData(TAuthentifizierungRightScope, new string[] { cAuthentifizierungID, cScope_ChoiceID }, new object[] { 1, 1 });
        Db.InsertData(TAuthentifizierungRightScopeDetail, new string[] { cAuthentifizierungRightScopeID, cRight_FixedChoiceID }, new object[] { 1, 1 });

        // A placeholder computer with an empty identity code and a placeholder profile are linked
        // through IDs 1 and 1 in TComputerComputerProfil.
        Db.InsertData(TComputer, new string[] { cBezeichnung, cIdentityCode }, new object[] { "Unbekannter Computer", new byte[] { } });
        Db.InsertData(TComputerProfil, new string[] { cBezeichnung }, new object[] { "Unbekannter-Rechner" });
        Db.InsertData(TComputerComputerProfil, new string[] { cComputerProfilID, cComputerID }, new object[] { 1, 1 });

        Db.SendMessage("Standard Anmeldung und Berechtigungen wurden erzeugt.", "Voreinstellungen", KitMessageType.Done);
      }

      return AuthentifizierungID;
    }

    /// <summary>
    /// Returns the fixed Administrator ID 1, matching the ID that InsertAuthentification and the
    /// repair code reserve; the arguments do not affect the result.
    /// </summary>
    internal static int GetStandardAdmin(IDbAccessHelpers BenutzerDb, byte[] CompanyKeyHash)
    {
      return 1;
    }


    /// <summary>
    /// Keeps exactly one shared-folder row with ID 1. It is inserted with its explicit ID if
    /// missing and otherwise updated to the given UNC path, so calling it again replaces the stored
    /// path.
    /// </summary>
    internal static void SetSharedFolder(IDbAccessHelpers Db, IDataBaseUtil DbUpdateUtil, string CommonShare)
    {
      if (Db.TestExistance(TSharedFolder, new string[] { cSharedFolderID }, new object[] { 1 }) == false)
        Db.InsertData(TSharedFolder, new string[] { cSharedFolderID, cSharedFolderUNC }, new object[] { 1, CommonShare }, false, true);
      else
        Db.UpdateData(TSharedFolder, "WHERE SharedFolderID=1", new string[] { cSharedFolderUNC }, new object[] { CommonShare });

    }

  }
}
