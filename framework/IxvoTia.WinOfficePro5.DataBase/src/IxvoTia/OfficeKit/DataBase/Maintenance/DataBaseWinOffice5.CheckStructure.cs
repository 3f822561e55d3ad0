/*
 * Walks a fixed schema for the main data database through a caller-supplied IDataBaseUtil, all
 * within one static method. For each table it calls CheckTable, then one CheckColumn per column,
 * choosing the overload by the arguments given, and then sends a success message. Tables that
 * carry the cTouchDate column also queue an action from CreateNetworkRefreshChangeColumn, which
 * runs after Go. Later passes merge duplicate TConfigAccessString rows and pair each orphan
 * cleanup with an index and a foreign key. Depending on the util's concrete type, the method then
 * runs default inserts and writes the KIT version row. The returned flag starts true and is never
 * reassigned.
 */
using IxvoTia.OfficeKit.Data;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using System;
using System.Collections.Generic;
using System.Data;

namespace IxvoTia.OfficeKit.DataBase.Maintenance
{
	public partial class DataBaseWinOffice5
	{
		/// <summary>
		/// Brings the whole schema up to the expected state. It checks tables and columns first,
		/// then runs the deferred per-table actions, then handles views, search indexes, orphan
		/// cleanup with foreign keys, data inserts, and finally the version row. Table and column
		/// checks must come before anything that indexes, joins or keys those columns.
		/// </summary>
		internal static bool CheckStructure(IDbAccessHelpers Db, WinOfficePro5.DataBase.IDataBaseUtil DbUtil, List<KeyValuePair<GlobalSetting, object>> GlobalSettingsCollection = null, params object[] args)
		{

			// Nothing below assigns this flag, and the bool results of the util calls are
			// discarded. So the method returns true whenever it returns at all, and a failing step
			// only shows up if it throws.
			bool result = true;
			// Used as the message source for every progress message this routine sends.
			string SolutionName = "Daten-" + DbUtil.Context;

			// Collects the steps returned by CreateNetworkRefreshChangeColumn for each table that
			// gets a cTouchDate column. They run only after all tables exist, DbUtil.Go has been
			// called and EnsureNetworkRefreshProcedures has run.
			var ChangingActions = new List<Action>(); 

			// Version-Tabelle
			DbUtil.CheckTable(Db, "TVersion");
			// The (Typ, true, true) overload marks the column as primary key and auto-increment.
			// The tables below open with such a column, named after the table without its leading
			// T (TVersion gives VersionID). The later indexes, cleanups and foreign keys refer to
			// these names.
			DbUtil.CheckColumn(Db, "TVersion", "VersionID", "int", true, true);
			// Version is float because the end of this method writes 2.6 into it. An integer
			// column could not hold the fraction.
			DbUtil.CheckColumn(Db, "TVersion", "Version", "float");
			// Ten characters hold the company key "KIT", which the version block at the end looks
			// up with TestExistance and matches through the _CompanyId parameter.
			DbUtil.CheckColumn(Db, "TVersion", "CompanyId", "nvarchar(10)");
			// At the end this column is filled with the server's CURRENT_TIMESTAMP. As
			// smalldatetime it keeps the time only to the minute.
			DbUtil.CheckColumn(Db, "TVersion", "ZeitStempel", "smalldatetime");
			// Receives the derivat code "OF" at the end of this method. The service uses the same
			// code when it calls WorksWithCurrentSoftware before coming here.
			DbUtil.CheckColumn(Db, "TVersion", "Derivat", "nvarchar(30)");
			// The interpolation only inlines a literal, so the message reads "Tabelle TVersion
			// wurde überprüft bzw. erzeugt.". It is sent whatever the column checks above
			// returned, because their results are never read.
			Db.SendMessage($"Tabelle {"TVersion"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// These two tables are handled by shared helpers in DataBaseUtils. The helpers take
			// the util first and the access second, the reverse of the DbUtil methods, and this
			// method sends no table message of its own for them.
			DataBaseUtils.CheckTableTMandantInfo(DbUtil, Db);
			DataBaseUtils.CheckTableTUniqueDbID(DbUtil, Db);

			// TLizenzUser-Tabelle
			DbUtil.CheckTable(Db, "TLizenzUser");
			// TLizenzUser and TLizenzComputer get no search index, cleanup or foreign key later in
			// this method. Only their columns are checked.
			DbUtil.CheckColumn(Db, "TLizenzUser", "LizenzUserID", "int", true, true);
			DbUtil.CheckColumn(Db, "TLizenzUser", "ZeitStempel", "smalldatetime");
			DbUtil.CheckColumn(Db, "TLizenzUser", "LizenzTyp", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TLizenzUser", "AnmeldeName", "nvarchar(50)");
			Db.SendMessage($"Tabelle {"TLizenzUser"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TLizenzComputer-Tabelle
			DbUtil.CheckTable(Db, "TLizenzComputer");
			DbUtil.CheckColumn(Db, "TLizenzComputer", "LizenzComputerID", "int", true, true);
			DbUtil.CheckColumn(Db, "TLizenzComputer", "ZeitStempel", "smalldatetime");
			DbUtil.CheckColumn(Db, "TLizenzComputer", "LizenzTyp", "nvarchar(255)");
			// ComputerUID is stored as bytes in varbinary(50), so it holds at most 50 bytes.
			// CompanyKeyHash, the plugin GUID, RequestUniqueID and Offen_ComputerID use the same
			// binary type.
			DbUtil.CheckColumn(Db, "TLizenzComputer", "ComputerUID", "varbinary(50)");
			Db.SendMessage($"Tabelle {"TLizenzComputer"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TConfigAccessLevelKeys-Tabelle
			DbUtil.CheckTable(Db, "TConfigAccessLevelKeys");
			// The four columns after this key each get a non-unique search index further down:
			// ID_UserID, ID_ComputerProfileID, ID_SecurityLevel and ID_CompanyKeyHash.
			DbUtil.CheckColumn(Db, "TConfigAccessLevelKeys", "ConfigAccessLevelKeysID", "int", true, true);
			DbUtil.CheckColumn(Db, "TConfigAccessLevelKeys", "UserID", "int");
			DbUtil.CheckColumn(Db, "TConfigAccessLevelKeys", "ComputerProfileID", "int");
			DbUtil.CheckColumn(Db, "TConfigAccessLevelKeys", "SecurityLevel", "int");
			DbUtil.CheckColumn(Db, "TConfigAccessLevelKeys", "CompanyKeyHash", "varbinary(50)");
			Db.SendMessage($"Tabelle {"TConfigAccessLevelKeys"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TConfigData-Tabelle
			DbUtil.CheckTable(Db, "TConfigData");
			// TConfigData links to TConfigAccessLevelKeys and TConfigAccessString by id. Only the
			// access-string link gets a cleanup pass and a foreign key, near the end, after the
			// duplicate strings are merged. The level-keys link gets only a search index.
			DbUtil.CheckColumn(Db, "TConfigData", "ConfigDataID", "int", true, true);
			DbUtil.CheckColumn(Db, "TConfigData", "ConfigAccessLevelKeysID", "int");
			// The merge UPDATE below rewrites this column with survivor ids. Those ids are read
			// with an (int) cast from the int key of TConfigAccessString, so this column has to
			// stay int to match.
			DbUtil.CheckColumn(Db, "TConfigData", "ConfigAccessStringID", "int");
			// VersionMajor and VersionMinor get search indexes later. VersionRevision does not.
			DbUtil.CheckColumn(Db, "TConfigData", "VersionMajor", "int");
			DbUtil.CheckColumn(Db, "TConfigData", "VersionMinor", "int");
			DbUtil.CheckColumn(Db, "TConfigData", "VersionRevision", "int");
			// Data uses image, the same large binary type as TVorgangAenderungen.Data, the logo
			// columns and TVorgang.ZUGFeRD.
			DbUtil.CheckColumn(Db, "TConfigData", "Data", "image");
			// Backup is tinyint (0 to 255) rather than bit, so it can hold more than two values.
			DbUtil.CheckColumn(Db, "TConfigData", "Backup", "tinyint");
			Db.SendMessage($"Tabelle {"TConfigData"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TConfigAccessString-Tabelle
			DbUtil.CheckTable(Db, "TConfigAccessString");
			DbUtil.CheckColumn(Db, "TConfigAccessString", "ConfigAccessStringID", "int", true, true);
			// AccessString is limited to 255 characters. The same column later carries the
			// non-unique index ID_AccessString and, once duplicates are merged, the unique index
			// of that name.
			DbUtil.CheckColumn(Db, "TConfigAccessString", "AccessString", "nvarchar(255)");
			Db.SendMessage($"Tabelle {"TConfigAccessString"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TPerson-Tabelle
			DbUtil.CheckTable(Db, "TPerson");
			// TPerson is the master of the person detail tables. Their orphan rows are cleared
			// against this PersonID before the foreign keys to it are added near the end.
			DbUtil.CheckColumn(Db, "TPerson", "PersonID", "int", true, true);
			// The column named by cTouchDate follows the key here and later gets the non-unique
			// index ID_TouchDate on TPerson.
			DbUtil.CheckColumn(Db, "TPerson", cTouchDate, "smalldatetime");
			// Registered now, invoked later in the loop after the structure pass. Register it only
			// after the cTouchDate column check on the same table.
			ChangingActions.Add(CreateNetworkRefreshChangeColumn(DbUtil, Db, "TPerson"));
			// BenutzerID gets no index or key on TPerson in this method, unlike
			// TVorgang.BenutzerID, which is indexed as ID_BenutzerID.
			DbUtil.CheckColumn(Db, "TPerson", "BenutzerID", "int");
			// Indexed later as ID_PersonTyp_FixedChoiceID. TPersonNummer uses the same index name
			// for its column of the same name.
			DbUtil.CheckColumn(Db, "TPerson", "PersonTyp_FixedChoiceID", "int");
			// The address names and widths here (Anrede 30, VorName 50, NachName 100, PLZ 10, Ort
			// 50, Land 10) repeat in TPersonEigenHistorie, TPersonAdresse, TVorgang and
			// TVorgangLieferAdresse. Each table's columns are separate calls, so a width changed
			// here does not reach the copies.
			DbUtil.CheckColumn(Db, "TPerson", "Anrede", "nvarchar(30)");
			DbUtil.CheckColumn(Db, "TPerson", "AnredeInKorrespondenz", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TPerson", "Titel", "nvarchar(30)");
			DbUtil.CheckColumn(Db, "TPerson", "VorName", "nvarchar(50)");
			// NachName is the leading column of the composite index ID_NachName_PLZ_Strasse
			// created later, so searches that start with the last name can use it.
			DbUtil.CheckColumn(Db, "TPerson", "NachName", "nvarchar(100)");
			// Firma with PLZ forms the composite ID_Firma_PLZ. TVorgang gets an index with the
			// same name and column pair.
			DbUtil.CheckColumn(Db, "TPerson", "Firma", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TPerson", "Zusatz1", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TPerson", "Zusatz2", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TPerson", "PLZ", "nvarchar(10)");
			DbUtil.CheckColumn(Db, "TPerson", "Strasse", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TPerson", "Ort", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TPerson", "OrtsTeil", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TPerson", "Land", "nvarchar(10)");
			// USTIdNr is nvarchar(100) here, in TVorgang and in TPersonEigenHistorie.
			DbUtil.CheckColumn(Db, "TPerson", "USTIdNr", "nvarchar(100)");
			// The (Typ, DefaultValue) overload passes the text "False" as default and leaves
			// isNullable at its default of true. Geloescht is later indexed as ID_Geloescht.
			DbUtil.CheckColumn(Db, "TPerson", "Geloescht", "bit", "False");
			// TVorgang, TKassenBuch and TInventur carry a column of the same name. On those tables
			// it is keyed to TPersonEigenHistorie with bDeleteCascade false.
			DbUtil.CheckColumn(Db, "TPerson", "PersonEigenHistorieID", "int");
			// Neither this choice id nor VorgangSkonto_ChoiceID below gets a search index or
			// foreign key in this method.
			DbUtil.CheckColumn(Db, "TPerson", "VorgangZahlungsZiel_ChoiceID", "int");
			DbUtil.CheckColumn(Db, "TPerson", "VorgangSkonto_ChoiceID", "int");
			Db.SendMessage($"Tabelle {"TPerson"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TPersonFremdZusaetze-Tabelle
			DbUtil.CheckTable(Db, "TPersonFremdZusaetze");
			// TPersonFremdZusaetze is one row per person. Its FK_PersonID index is created unique,
			// and the key to TPerson is added with bDeleteCascade true.
			DbUtil.CheckColumn(Db, "TPersonFremdZusaetze", "PersonFremdZusaetzeID", "int", true, true);
			DbUtil.CheckColumn(Db, "TPersonFremdZusaetze", "PersonID", "int");
			DbUtil.CheckColumn(Db, "TPersonFremdZusaetze", "PersonPreisGruppe_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TPersonFremdZusaetze", "PersonBewertung_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TPersonFremdZusaetze", "Bemerkung", "nvarchar(MAX)");
			DbUtil.CheckColumn(Db, "TPersonFremdZusaetze", "SuchNotiz", "nvarchar(255)");
			// Nummer and NummerBeiPerson are nvarchar(15), the width TVorgang uses for
			// PersonNummer and NummerBeiPerson.
			DbUtil.CheckColumn(Db, "TPersonFremdZusaetze", "Nummer", "nvarchar(15)");
			DbUtil.CheckColumn(Db, "TPersonFremdZusaetze", "NummerBeiPerson", "nvarchar(15)");
			// LeitwegNr is nvarchar(46) here and on TVorgang.
			DbUtil.CheckColumn(Db, "TPersonFremdZusaetze", "LeitwegNr", "nvarchar(46)");
			Db.SendMessage($"Tabelle {"TPersonFremdZusaetze"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TPersonNummer
			DbUtil.CheckTable(Db, "TPersonNummer");
			// TPersonNummer allows several rows per person, because its FK_PersonID index is
			// non-unique. Start, Aktuell and Maximum are int, while IncrementValue is tinyint, so
			// a step above 255 cannot be stored.
			DbUtil.CheckColumn(Db, "TPersonNummer", "PersonNummerID", "int", true, true);
			DbUtil.CheckColumn(Db, "TPersonNummer", "PersonID", "int");
			DbUtil.CheckColumn(Db, "TPersonNummer", "PersonTyp_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TPersonNummer", "Start", "int");
			DbUtil.CheckColumn(Db, "TPersonNummer", "Aktuell", "int");
			DbUtil.CheckColumn(Db, "TPersonNummer", "Maximum", "int");
			DbUtil.CheckColumn(Db, "TPersonNummer", "IncrementValue", "tinyint");
			// PraeFix, NummerFormat and PostFix are each limited to ten characters, the same as
			// the matching columns of TVorgangNummer.
			DbUtil.CheckColumn(Db, "TPersonNummer", "PraeFix", "nvarchar(10)");
			DbUtil.CheckColumn(Db, "TPersonNummer", "NummerFormat", "nvarchar(10)");
			DbUtil.CheckColumn(Db, "TPersonNummer", "PostFix", "nvarchar(10)");
			Db.SendMessage($"Tabelle {"TPersonNummer"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TPersonEigenZusaetze-Tabelle
			DbUtil.CheckTable(Db, "TPersonEigenZusaetze");
			// One row per person, through the unique FK_PersonID index added later. The key to
			// TPerson uses bDeleteCascade true.
			DbUtil.CheckColumn(Db, "TPersonEigenZusaetze", "PersonEigenZusaetzeID", "int", true, true);
			DbUtil.CheckColumn(Db, "TPersonEigenZusaetze", "PersonID", "int");
			DbUtil.CheckColumn(Db, "TPersonEigenZusaetze", "ZahlungsverkehrKontoID", "int");
			DbUtil.CheckColumn(Db, "TPersonEigenZusaetze", "FusszeilenText1", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TPersonEigenZusaetze", "FusszeilenText2", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TPersonEigenZusaetze", "FusszeilenText3", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TPersonEigenZusaetze", "FusszeilenText4", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TPersonEigenZusaetze", "Signatur", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TPersonEigenZusaetze", "AnschriftAbsenderKurz", "nvarchar(255)");
			// Logo is image with Logo_DPI as an int beside it. Both columns repeat in
			// TPersonEigenHistorie.
			DbUtil.CheckColumn(Db, "TPersonEigenZusaetze", "Logo", "image");
			DbUtil.CheckColumn(Db, "TPersonEigenZusaetze", "Logo_DPI", "int");
			// The five Print_ flags get text defaults here: "False", "True", "True", "True" and
			// "False" in this order. The same flags in TPersonEigenHistorie are checked without
			// defaults.
			DbUtil.CheckColumn(Db, "TPersonEigenZusaetze", "Print_AbsenderHeaderLogo", "bit", "False");
			DbUtil.CheckColumn(Db, "TPersonEigenZusaetze", "Print_AbsenderHeaderData", "bit", "True");
			DbUtil.CheckColumn(Db, "TPersonEigenZusaetze", "Print_AdresseNachDIN", "bit", "True");
			DbUtil.CheckColumn(Db, "TPersonEigenZusaetze", "Print_Fusszeilen", "bit", "True");
			DbUtil.CheckColumn(Db, "TPersonEigenZusaetze", "Print_AbsenderFaxData", "bit", "False");
			Db.SendMessage($"Tabelle {"TPersonEigenZusaetze"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TPersonEigenHistorie-Tabelle
			DbUtil.CheckTable(Db, "TPersonEigenHistorie");
			// TPersonEigenHistorie repeats, with the same types and widths, the columns of
			// TPersonEigenZusaetze, TPerson and TPersonKommunikationsDaten and the bank columns of
			// TZahlungsverkehrKonto. The copies are checked by separate calls, so a width change
			// has to be made on both sides.
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "PersonEigenHistorieID", "int", true, true);
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "PersonID", "int");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "ZahlungsverkehrKontoID", "int");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "FusszeilenText1", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "FusszeilenText2", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "FusszeilenText3", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "FusszeilenText4", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "Signatur", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "AnschriftAbsenderKurz", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "Logo", "image");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "Logo_DPI", "int");
			// Unlike in TPersonEigenZusaetze, these flags use the plain (Typ) overload, so no
			// default value is passed.
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "Print_AbsenderHeaderLogo", "bit");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "Print_AbsenderHeaderData", "bit");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "Print_AdresseNachDIN", "bit");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "Print_Fusszeilen", "bit");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "Print_AbsenderFaxData", "bit");

			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", cTouchDate, "smalldatetime");
			ChangingActions.Add(CreateNetworkRefreshChangeColumn(DbUtil, Db, "TPersonEigenHistorie"));
			// BenutzerID and PersonTyp_FixedChoiceID follow as in TPerson. Here they get no search
			// index: only the touch date and PersonID are indexed on this table.
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "BenutzerID", "int");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "PersonTyp_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "Anrede", "nvarchar(30)");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "AnredeInKorrespondenz", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "Titel", "nvarchar(30)");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "VorName", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "NachName", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "Firma", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "Zusatz1", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "Zusatz2", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "PLZ", "nvarchar(10)");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "Strasse", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "Ort", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "OrtsTeil", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "Land", "nvarchar(10)");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "USTIdNr", "nvarchar(100)");
			// From here the communication columns match TPersonKommunikationsDaten: Telefon1,
			// Telefon2, Fax and Mobil at 30, Email at 100 and WWW at 50.
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "Telefon1", "nvarchar(30)");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "Telefon2", "nvarchar(30)");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "Fax", "nvarchar(30)");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "Mobil", "nvarchar(30)");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "Email", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "WWW", "nvarchar(50)");
			// Inhaber, IBAN, BIC and Bank copy the widths of TZahlungsverkehrKonto: 50, 40, 15 and
			// 50.
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "Inhaber", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "IBAN", "nvarchar(40)");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "BIC", "nvarchar(15)");
			DbUtil.CheckColumn(Db, "TPersonEigenHistorie", "Bank", "nvarchar(50)");
			Db.SendMessage($"Tabelle {"TPersonEigenHistorie"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TEMailSettings-Tabelle
			DbUtil.CheckTable(Db, "TEMailSettings");
			// TEMailSettings is one row per person. Its FK_PersonID index is unique, and the key
			// to TPerson is created with bDeleteCascade true.
			DbUtil.CheckColumn(Db, "TEMailSettings", "EMailSettingsID", "int", true, true);
			DbUtil.CheckColumn(Db, "TEMailSettings", "PersonID", "int");
			// PopBeforeSmtp and the other bit flags of this table get the default text "False"
			// through the (Typ, DefaultValue) overload.
			DbUtil.CheckColumn(Db, "TEMailSettings", "PopBeforeSmtp", "bit", "False");
			DbUtil.CheckColumn(Db, "TEMailSettings", "PopServer", "nvarchar(50)");
			// 110 and 25 are the standard POP3 and SMTP ports.
			DbUtil.CheckColumn(Db, "TEMailSettings", "PopPort", "int", false, false, "110");
			DbUtil.CheckColumn(Db, "TEMailSettings", "PopUser", "nvarchar(50)");
			// Both passwords are varbinary(50), so they are kept as at most 50 bytes and not as
			// text.
			DbUtil.CheckColumn(Db, "TEMailSettings", "PopPassword", "varbinary(50)");
			DbUtil.CheckColumn(Db, "TEMailSettings", "SmtpServer", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TEMailSettings", "SmtpPort", "int", false, false, "25");
			DbUtil.CheckColumn(Db, "TEMailSettings", "SmtpUser", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TEMailSettings", "SmtpPassword", "varbinary(50)");
			// A missing column is created at nvarchar(100). An existing one is altered to that
			// width, so older databases with a different size are brought in line.
			if (DataBaseUtils.ExistColumn(Db, "TEMailSettings", "SenderEmail") == false)
			{
				DbUtil.CheckColumn(Db, "TEMailSettings", "SenderEmail", "nvarchar(100)");
			}
			else
			{
				// The bools returned by CheckColumn and AlterColumn are not read in this
				// create-or-alter block. The PercentOfTotal block of TVorgangSummen is the one
				// place here that acts on AlterColumn's result.
				DbUtil.AlterColumn(Db, "TEMailSettings", "SenderEmail", "nvarchar(100)");
			}
			DbUtil.CheckColumn(Db, "TEMailSettings", "PopSSL", "bit", "False");
			DbUtil.CheckColumn(Db, "TEMailSettings", "SmtpSSL", "bit", "False");
			DbUtil.CheckColumn(Db, "TEMailSettings", "AllowUserLevelSmtpSettings", "bit", "False");
			DbUtil.CheckColumn(Db, "TEMailSettings", "AnswerToUser", "bit", "False");
			DbUtil.CheckColumn(Db, "TEMailSettings", "AnswerToSender", "bit", "False");
			DbUtil.CheckColumn(Db, "TEMailSettings", "BCCToSender", "bit", "False");
			DbUtil.CheckColumn(Db, "TEMailSettings", "BCCToUser", "bit", "False");
			// AnzeigeName takes the same nvarchar(100) width as SenderEmail.
			DbUtil.CheckColumn(Db, "TEMailSettings", "AnzeigeName", "nvarchar(100)");
			// A default can only be passed together with the two flags through this seven-argument
			// overload. Here false, false mean not primary key and not auto-increment, and "0" is
			// the default text.
			DbUtil.CheckColumn(Db, "TEMailSettings", "AuthType", "int", false, false, "0");
			// This uses the same seven-argument overload with "0" as the default text, here on an
			// nvarchar(MAX) column.
			DbUtil.CheckColumn(Db, "TEMailSettings", "ExtraSettings", "nvarchar(MAX)", false, false, "0");
			Db.SendMessage($"Tabelle {"TEMailSettings"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TPersonKommunikationsDaten-Tabelle
			DbUtil.CheckTable(Db, "TPersonKommunikationsDaten");
			// One row per person through the unique FK_PersonID index. The key to TPerson is
			// created with bDeleteCascade true.
			DbUtil.CheckColumn(Db, "TPersonKommunikationsDaten", "PersonKommunikationsDatenID", "int", true, true);
			DbUtil.CheckColumn(Db, "TPersonKommunikationsDaten", "PersonID", "int");
			DbUtil.CheckColumn(Db, "TPersonKommunikationsDaten", "Telefon1", "nvarchar(30)");
			DbUtil.CheckColumn(Db, "TPersonKommunikationsDaten", "Telefon2", "nvarchar(30)");
			DbUtil.CheckColumn(Db, "TPersonKommunikationsDaten", "Fax", "nvarchar(30)");
			DbUtil.CheckColumn(Db, "TPersonKommunikationsDaten", "Mobil", "nvarchar(30)");
			DbUtil.CheckColumn(Db, "TPersonKommunikationsDaten", "Email", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TPersonKommunikationsDaten", "WWW", "nvarchar(50)");
			Db.SendMessage($"Tabelle {"TPersonKommunikationsDaten"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TPersonRelationZuPerson-Tabelle
			DbUtil.CheckTable(Db, "TPersonRelationZuPerson");
			// Only PersonID is cleaned, indexed and keyed against TPerson. PersonID_Related gets
			// no index or key in this method.
			DbUtil.CheckColumn(Db, "TPersonRelationZuPerson", "PersonRelationZuPersonID", "int", true, true);
			DbUtil.CheckColumn(Db, "TPersonRelationZuPerson", "PersonID", "int");
			DbUtil.CheckColumn(Db, "TPersonRelationZuPerson", "PersonID_Related", "int");
			Db.SendMessage($"Tabelle {"TPersonRelationZuPerson"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TPersonBewertung_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TPersonBewertung_FixedChoice");
			// Columns named after this table, such as
			// TPersonFremdZusaetze.PersonBewertung_FixedChoiceID, get no foreign key in this
			// method.
			DbUtil.CheckColumn(Db, "TPersonBewertung_FixedChoice", "PersonBewertung_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TPersonBewertung_FixedChoice", "Bezeichnung", "nvarchar(50)");
			Db.SendMessage($"Tabelle {"TPersonBewertung_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TPersonTyp_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TPersonTyp_FixedChoice");
			DbUtil.CheckColumn(Db, "TPersonTyp_FixedChoice", "PersonTyp_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TPersonTyp_FixedChoice", "Bezeichnung", "nvarchar(50)");
			// IsTemplate and Geloescht both default to "False". TVorgangTyp_FixedChoice has the
			// same pair and also indexes IsTemplate.
			DbUtil.CheckColumn(Db, "TPersonTyp_FixedChoice", "IsTemplate", "bit", "False");
			DbUtil.CheckColumn(Db, "TPersonTyp_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TPersonTyp_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TPersonGruppe_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TPersonGruppe_FixedChoice");
			// TPersonGruppe_FixedChoice and TArtikelGruppe_FixedChoice are the only FixedChoice
			// tables here that get a cleanup pass and a foreign key, each toward its
			// group-assignment table.
			DbUtil.CheckColumn(Db, "TPersonGruppe_FixedChoice", "PersonGruppe_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TPersonGruppe_FixedChoice", "Bezeichnung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TPersonGruppe_FixedChoice", "Geloescht", "bit", "False");
			// Visible defaults to "True", like TArtikelGruppe_FixedChoice.Visible.
			DbUtil.CheckColumn(Db, "TPersonGruppe_FixedChoice", "Visible", "bit", "True");
			Db.SendMessage($"Tabelle {"TPersonGruppe_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TPersonGruppenZuordnung-Tabelle
			DbUtil.CheckTable(Db, "TPersonGruppenZuordnung");
			// An assignment table that allows several rows per person and per group, because both
			// FK indexes are non-unique. Both id columns get keys with bDeleteCascade true.
			DbUtil.CheckColumn(Db, "TPersonGruppenZuordnung", "PersonGruppenZuordnungID", "int", true, true);
			DbUtil.CheckColumn(Db, "TPersonGruppenZuordnung", "PersonID", "int");
			DbUtil.CheckColumn(Db, "TPersonGruppenZuordnung", "PersonGruppe_FixedChoiceID", "int");
			Db.SendMessage($"Tabelle {"TPersonGruppenZuordnung"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TPersonAdresse-Tabelle
			DbUtil.CheckTable(Db, "TPersonAdresse");
			// The FK_PersonID index on TPersonAdresse is created unique, so each person has at
			// most one row here.
			DbUtil.CheckColumn(Db, "TPersonAdresse", "PersonAdresseID", "int", true, true);
			DbUtil.CheckColumn(Db, "TPersonAdresse", "PersonID", "int");
			// Indexed later as ID_PersonAdresseTyp_FixedChoiceID.
			DbUtil.CheckColumn(Db, "TPersonAdresse", "PersonAdresseTyp_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TPersonAdresse", "Anrede", "nvarchar(30)");
			DbUtil.CheckColumn(Db, "TPersonAdresse", "Titel", "nvarchar(30)");
			DbUtil.CheckColumn(Db, "TPersonAdresse", "VorName", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TPersonAdresse", "NachName", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TPersonAdresse", "Firma", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TPersonAdresse", "Zusatz1", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TPersonAdresse", "Zusatz2", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TPersonAdresse", "PLZ", "nvarchar(10)");
			DbUtil.CheckColumn(Db, "TPersonAdresse", "Strasse", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TPersonAdresse", "Ort", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TPersonAdresse", "OrtsTeil", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TPersonAdresse", "Land", "nvarchar(10)");
			Db.SendMessage($"Tabelle {"TPersonAdresse"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TPersonFahrzeug
			DbUtil.CheckTable(Db, "TPersonFahrzeug");
			// TPersonFahrzeug is cleaned against TPerson later, but neither PersonID nor
			// FahrzeugID gets an index or foreign key in this method.
			DbUtil.CheckColumn(Db, "TPersonFahrzeug", "PersonFahrzeugID", "int", true, true);
			DbUtil.CheckColumn(Db, "TPersonFahrzeug", "PersonID", "int");
			DbUtil.CheckColumn(Db, "TPersonFahrzeug", "FahrzeugID", "int");
			// Von and Bis are smalldatetime, so they keep minute precision and a narrower range
			// than datetime.
			DbUtil.CheckColumn(Db, "TPersonFahrzeug", "Von", "smalldatetime");
			DbUtil.CheckColumn(Db, "TPersonFahrzeug", "Bis", "smalldatetime");
			Db.SendMessage($"Tabelle {"TPersonFahrzeug"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TPersonAdresseTyp_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TPersonAdresseTyp_FixedChoice");
			DbUtil.CheckColumn(Db, "TPersonAdresseTyp_FixedChoice", "PersonAdresseTyp_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TPersonAdresseTyp_FixedChoice", "Bezeichnung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TPersonAdresseTyp_FixedChoice", "IsTemplate", "bit", "False");
			DbUtil.CheckColumn(Db, "TPersonAdresseTyp_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TPersonAdresseTyp_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TPersonPreisGruppe_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TPersonPreisGruppe_FixedChoice");
			// Bezeichnung and BezeichnungDefault are both nvarchar(50). TVorgangTyp_FixedChoice
			// and TArtikelPreisGruppe_FixedChoice carry the same pair.
			DbUtil.CheckColumn(Db, "TPersonPreisGruppe_FixedChoice", "PersonPreisGruppe_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TPersonPreisGruppe_FixedChoice", "Bezeichnung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TPersonPreisGruppe_FixedChoice", "BezeichnungDefault", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TPersonPreisGruppe_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TPersonPreisGruppe_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TPersonAnrede_LookUp-Tabelle
			DbUtil.CheckTable(Db, "TPersonAnrede_LookUp");
			// TPersonAnrede_LookUp and TPersonTitel_LookUp hold only a key and a 50-character
			// Bezeichnung. They get no index or key.
			DbUtil.CheckColumn(Db, "TPersonAnrede_LookUp", "PersonAnrede_LookUpID", "int", true, true);
			DbUtil.CheckColumn(Db, "TPersonAnrede_LookUp", "Bezeichnung", "nvarchar(50)");
			Db.SendMessage($"Tabelle {"TPersonAnrede_LookUp"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TPersonTitel_LookUp-Tabelle
			DbUtil.CheckTable(Db, "TPersonTitel_LookUp");
			DbUtil.CheckColumn(Db, "TPersonTitel_LookUp", "PersonTitel_LookUpID", "int", true, true);
			DbUtil.CheckColumn(Db, "TPersonTitel_LookUp", "Bezeichnung", "nvarchar(50)");
			Db.SendMessage($"Tabelle {"TPersonTitel_LookUp"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TPersonLand_LookUp-Tabelle
			DbUtil.CheckTable(Db, "TPersonLand_LookUp");
			DbUtil.CheckColumn(Db, "TPersonLand_LookUp", "PersonLand_LookUpID", "int", true, true);
			// Bezeichnung is nvarchar(30) here, narrower than the 50 used by the other person
			// lookups.
			DbUtil.CheckColumn(Db, "TPersonLand_LookUp", "Bezeichnung", "nvarchar(30)");
			// Kuerzel holds two characters and gets a unique index near the end. Building a unique
			// index fails while duplicate codes exist, so the table has to be free of them by
			// then.
			DbUtil.CheckColumn(Db, "TPersonLand_LookUp", "Kuerzel", "nvarchar(2)");
			Db.SendMessage($"Tabelle {"TPersonLand_LookUp"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgang-Tabelle
			DbUtil.CheckTable(Db, "TVorgang");
			// TVorgang is the master of fifteen detail tables. All fifteen are cleaned against its
			// VorgangID before their keys are added near the end.
			DbUtil.CheckColumn(Db, "TVorgang", "VorgangID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgang", cTouchDate, "smalldatetime");
			ChangingActions.Add(CreateNetworkRefreshChangeColumn(DbUtil, Db, "TVorgang"));
			// Datum is smalldatetime and gets the ID_Datum index.
			DbUtil.CheckColumn(Db, "TVorgang", "Datum", "smalldatetime");
			DbUtil.CheckColumn(Db, "TVorgang", "BenutzerID", "int");
			DbUtil.CheckColumn(Db, "TVorgang", "Waehrung_FixedChoiceID", "int");
			// PersonID_Eigen and PersonID_Fremd are indexed as ID_PersonID_Eigen and
			// ID_PersonID_Fremd, but this method adds no foreign key from them to TPerson.
			DbUtil.CheckColumn(Db, "TVorgang", "PersonID_Eigen", "int");
			DbUtil.CheckColumn(Db, "TVorgang", "PersonID_Fremd", "int");
			DbUtil.CheckColumn(Db, "TVorgang", "VorgangTyp_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TVorgang", "VorgangStatus_FixedChoiceID", "int");
			// Both rounding columns are tinyint, so each holds a count from 0 to 255.
			DbUtil.CheckColumn(Db, "TVorgang", "Rounding_Position_DecimalPlace", "tinyint");
			DbUtil.CheckColumn(Db, "TVorgang", "Rounding_Summen_DecimalPlace", "tinyint");
			DbUtil.CheckColumn(Db, "TVorgang", "VorgangBestellArt_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TVorgang", "VorgangZahlungsArt_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TVorgang", "VorgangVersandArt_FixedChoiceID", "int");
			// BetragGesamt, BetragZahlung, BetragGezahlt and NettoErloes use the fixed-point money
			// type, which keeps four decimal places, rather than float.
			DbUtil.CheckColumn(Db, "TVorgang", "BetragGesamt", "money");
			DbUtil.CheckColumn(Db, "TVorgang", "BetragZahlung", "money");
			DbUtil.CheckColumn(Db, "TVorgang", "BetragGezahlt", "money");
			// VorgangNummer is nvarchar(50) and gets the ID_VorgangNummer index.
			// TVorgangEingang.EigeneBestellung_VorgangNummer has the same width.
			DbUtil.CheckColumn(Db, "TVorgang", "VorgangNummer", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TVorgang", "NettoErloes", "money");
			// KopfText and FussText are nvarchar(MAX), the same type as the Text columns of
			// TVorgangKopfText_LookUp and TVorgangFussText_LookUp.
			DbUtil.CheckColumn(Db, "TVorgang", "KopfText", "nvarchar(MAX)");
			DbUtil.CheckColumn(Db, "TVorgang", "FussText", "nvarchar(MAX)");
			DbUtil.CheckColumn(Db, "TVorgang", "Anrede", "nvarchar(30)");
			DbUtil.CheckColumn(Db, "TVorgang", "Titel", "nvarchar(30)");
			DbUtil.CheckColumn(Db, "TVorgang", "VorName", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TVorgang", "NachName", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TVorgang", "Firma", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TVorgang", "Zusatz1", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TVorgang", "Zusatz2", "nvarchar(100)");
			if (DataBaseUtils.ExistColumn(Db, "TVorgang", "PLZ") == false)
			{
				// PLZ follows the create-or-alter pattern at nvarchar(10), the width TPerson and
				// the address tables use for PLZ.
				DbUtil.CheckColumn(Db, "TVorgang", "PLZ", "nvarchar(10)");
			}
			else
			{
				DbUtil.AlterColumn(Db, "TVorgang", "PLZ", "nvarchar(10)");
			}
			// Same pattern as SenderEmail: create if missing, otherwise alter the existing column
			// to nvarchar(100).
			if (DataBaseUtils.ExistColumn(Db, "TVorgang", "Strasse") == false)
			{
				DbUtil.CheckColumn(Db, "TVorgang", "Strasse", "nvarchar(100)");
			}
			else
			{
				DbUtil.AlterColumn(Db, "TVorgang", "Strasse", "nvarchar(100)");
			}
			DbUtil.CheckColumn(Db, "TVorgang", "Ort", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TVorgang", "OrtsTeil", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TVorgang", "Land", "nvarchar(10)");
			DbUtil.CheckColumn(Db, "TVorgang", "USTIdNr", "nvarchar(100)");
			// PersonNummer gets the ID_PersonNummer search index. NummerBeiPerson beside it is not
			// indexed.
			DbUtil.CheckColumn(Db, "TVorgang", "PersonNummer", "nvarchar(15)");
			DbUtil.CheckColumn(Db, "TVorgang", "NummerBeiPerson", "nvarchar(15)");
			DbUtil.CheckColumn(Db, "TVorgang", "LeitwegNr", "nvarchar(46)");
			// Create or alter to nvarchar(30). The existing note ties this width to SEPA, so check
			// that before widening it.
			if (DataBaseUtils.ExistColumn(Db, "TVorgang", "BestellNummer") == false)
			{
				DbUtil.CheckColumn(Db, "TVorgang", "BestellNummer", "nvarchar(30)"); // Achtung: Feldlänge für SEPA!!
			}
			else
			{
				DbUtil.AlterColumn(Db, "TVorgang", "BestellNummer", "nvarchar(30)"); // Achtung: Feldlänge für SEPA!!
			}
			// GedrucktAnzahl is tinyint, so the count it holds tops out at 255.
			DbUtil.CheckColumn(Db, "TVorgang", "GedrucktAnzahl", "tinyint");
			DbUtil.CheckColumn(Db, "TVorgang", "Geloescht", "bit", "False");
			// The key from TPersonEigenHistorie to this column is added near the end with
			// bDeleteCascade false.
			DbUtil.CheckColumn(Db, "TVorgang", "PersonEigenHistorieID", "int");
			// DatumSperrung is smalldatetime. TKassenBuch, TKassenBuchDetail, TKassenbericht and
			// TInventur carry the same column.
			DbUtil.CheckColumn(Db, "TVorgang", "DatumSperrung", "smalldatetime");
			DbUtil.CheckColumn(Db, "TVorgang", "ZUGFeRD", "image");
			// The (Typ, DefaultValue) overload gives CalculatorVersion the default text "0" and
			// leaves it nullable.
			DbUtil.CheckColumn(Db, "TVorgang", "CalculatorVersion", "tinyint", "0");
			// A null DefaultValue with isNullable true leaves this flag nullable with no default.
			// The update near the end of this method sets the NULL rows with
			// VorgangTyp_FixedChoiceID 16 to true.
			DbUtil.CheckColumn(Db, "TVorgang", "UseZUGFeRDKorrekturRechnung", "bit", null, true);
			Db.SendMessage($"Tabelle {"TVorgang"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangAenderungen-Tabelle
			DbUtil.CheckTable(Db, "TVorgangAenderungen");
			// TVorgangAenderungen allows several rows per Vorgang, because its FK_VorgangID index
			// is non-unique. It gets a touch-date column and deferred action of its own.
			DbUtil.CheckColumn(Db, "TVorgangAenderungen", "VorgangAenderungenID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangAenderungen", "VorgangID", "int");
			DbUtil.CheckColumn(Db, "TVorgangAenderungen", cTouchDate, "smalldatetime");
			ChangingActions.Add(CreateNetworkRefreshChangeColumn(DbUtil, Db, "TVorgangAenderungen"));
			DbUtil.CheckColumn(Db, "TVorgangAenderungen", "Persistiert", "bit");
			DbUtil.CheckColumn(Db, "TVorgangAenderungen", "BenutzerID", "int");
			DbUtil.CheckColumn(Db, "TVorgangAenderungen", "Data", "image");

			// TVorgangBemerkung-Tabelle
			DbUtil.CheckTable(Db, "TVorgangBemerkung");
			DbUtil.CheckColumn(Db, "TVorgangBemerkung", "VorgangBemerkungID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangBemerkung", "VorgangID", "int");
			DbUtil.CheckColumn(Db, "TVorgangBemerkung", "Bemerkung", "nvarchar(MAX)");
			Db.SendMessage($"Tabelle {"TVorgangBemerkung"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangSkonto-Tabelle
			DbUtil.CheckTable(Db, "TVorgangSkonto");
			// One row per Vorgang, because FK_VorgangID on TVorgangSkonto is unique. Frist is int
			// and Wert is float.
			DbUtil.CheckColumn(Db, "TVorgangSkonto", "VorgangSkontoID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangSkonto", "VorgangID", "int");
			DbUtil.CheckColumn(Db, "TVorgangSkonto", "Beschreibung", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TVorgangSkonto", "Frist", "int");
			DbUtil.CheckColumn(Db, "TVorgangSkonto", "Wert", "float");
			Db.SendMessage($"Tabelle {"TVorgangSkonto"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangZahlungsZiel-Tabelle
			DbUtil.CheckTable(Db, "TVorgangZahlungsZiel");
			// TVorgangZahlungsZiel is also one row per Vorgang, through a unique FK_VorgangID
			// index.
			DbUtil.CheckColumn(Db, "TVorgangZahlungsZiel", "VorgangZahlungsZielID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangZahlungsZiel", "VorgangID", "int");
			if (DataBaseUtils.ExistColumn(Db, "TVorgangZahlungsZiel", "Beschreibung") == false)
			{
				DbUtil.CheckColumn(Db, "TVorgangZahlungsZiel", "Beschreibung", "nvarchar(255)");
			}
			else
			{
				DbUtil.AlterColumn(Db, "TVorgangZahlungsZiel", "Beschreibung", "nvarchar(255)");
			}
			DbUtil.CheckColumn(Db, "TVorgangZahlungsZiel", "Frist", "int");
			// Datum is datetime here, finer than the one-minute smalldatetime used by
			// TVorgang.Datum.
			DbUtil.CheckColumn(Db, "TVorgangZahlungsZiel", "Datum", "datetime");
			Db.SendMessage($"Tabelle {"TVorgangZahlungsZiel"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangLieferAdresse-Tabelle
			DbUtil.CheckTable(Db, "TVorgangLieferAdresse");
			// One TVorgangLieferAdresse row per Vorgang, through a unique FK_VorgangID index. Its
			// Land column gets ID_Land, as on TVorgang.
			DbUtil.CheckColumn(Db, "TVorgangLieferAdresse", "VorgangLieferAdresseID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangLieferAdresse", "VorgangID", "int");
			DbUtil.CheckColumn(Db, "TVorgangLieferAdresse", "Anrede", "nvarchar(30)");
			DbUtil.CheckColumn(Db, "TVorgangLieferAdresse", "Titel", "nvarchar(30)");
			DbUtil.CheckColumn(Db, "TVorgangLieferAdresse", "VorName", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TVorgangLieferAdresse", "NachName", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TVorgangLieferAdresse", "Firma", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TVorgangLieferAdresse", "Zusatz1", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TVorgangLieferAdresse", "Zusatz2", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TVorgangLieferAdresse", "PLZ", "nvarchar(10)");
			DbUtil.CheckColumn(Db, "TVorgangLieferAdresse", "Strasse", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TVorgangLieferAdresse", "Ort", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TVorgangLieferAdresse", "OrtsTeil", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TVorgangLieferAdresse", "Land", "nvarchar(10)");
			Db.SendMessage($"Tabelle {"TVorgangLieferAdresse"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangFahrzeug
			DbUtil.CheckTable(Db, "TVorgangFahrzeug");
			// One TVorgangFahrzeug row per Vorgang, through the unique FK_VorgangID index.
			// FahrzeugID gets a non-unique index and a key to TFahrzeug.
			DbUtil.CheckColumn(Db, "TVorgangFahrzeug", "VorgangFahrzeugID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangFahrzeug", "VorgangID", "int");
			DbUtil.CheckColumn(Db, "TVorgangFahrzeug", "FahrzeugID", "int");
			// KFZKennzeichen (12) and FIN (17) use the same widths as in TFahrzeug, and both
			// columns are indexed on both tables.
			DbUtil.CheckColumn(Db, "TVorgangFahrzeug", "KFZKennzeichen", "nvarchar(12)");
			DbUtil.CheckColumn(Db, "TVorgangFahrzeug", "FIN", "nvarchar(17)");
			DbUtil.CheckColumn(Db, "TVorgangFahrzeug", "Erstzulassung", "smalldatetime");
			DbUtil.CheckColumn(Db, "TVorgangFahrzeug", "LetzterService", "smalldatetime");
			DbUtil.CheckColumn(Db, "TVorgangFahrzeug", "Laufleistung", "float");
			DbUtil.CheckColumn(Db, "TVorgangFahrzeug", "Einheit", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TVorgangFahrzeug", "Hersteller", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TVorgangFahrzeug", "Modell", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TVorgangFahrzeug", "HUAU", "smalldatetime");
			Db.SendMessage($"Tabelle {"TVorgangFahrzeug"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangDetail-Tabelle
			DbUtil.CheckTable(Db, "TVorgangDetail");
			// TVorgangDetail holds several rows per Vorgang, because its FK_VorgangID index is
			// non-unique.
			DbUtil.CheckColumn(Db, "TVorgangDetail", "VorgangDetailID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangDetail", "VorgangID", "int");
			DbUtil.CheckColumn(Db, "TVorgangDetail", "PositionIntern", "nvarchar(14)");    //Feldlänge ist genau, bitte beachten!!
			// A new Position column is created at nvarchar(15). An existing one is widened only on
			// non-Access databases; on MS Access it is left untouched and a message reports that
			// its width was not checked.
			if (DataBaseUtils.ExistColumn(Db, "TVorgangDetail", "Position") == false)
			{
				DbUtil.CheckColumn(Db, "TVorgangDetail", "Position", "nvarchar(15)");  //Feldlänge wird maximiert!!
			}
			else if (Db.GetDbType() != DataBaseTypes.MSAccess)
			{
				DbUtil.AlterColumn(Db, "TVorgangDetail", "Position", "nvarchar(15)");  //Feldlänge wird auf Max gesetzt!!
			}
			else
			{
				// The message is still sent as Success, because skipping the check on Access is
				// expected rather than an error.
				Db.SendMessage("TVorgangDetail.Position wurde NICHT auf Feldlänge überprüft.", "TVorgangDetail", Helpers.KitMessageType.Success);
			}
			// Sichtbar defaults to "True", as in TArtikelSetDetail.
			DbUtil.CheckColumn(Db, "TVorgangDetail", "Sichtbar", "bit", "True");
			// ArtikelID gets the ID_ArtikelID search index but no key. TVorgangDetail is also not
			// among the tables cleaned against TArtikel.
			DbUtil.CheckColumn(Db, "TVorgangDetail", "ArtikelID", "int");
			DbUtil.CheckColumn(Db, "TVorgangDetail", "VorgangDetailTyp_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TVorgangDetail", "BerechnungsGruppe_FixedChoiceID", "int");
			// Anzahl, MWSt and Abzug are float, while Preis below is money.
			DbUtil.CheckColumn(Db, "TVorgangDetail", "Anzahl", "float");
			DbUtil.CheckColumn(Db, "TVorgangDetail", "Nummer", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TVorgangDetail", "Einheit", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TVorgangDetail", "Bezeichnung", "nvarchar(MAX)");
			DbUtil.CheckColumn(Db, "TVorgangDetail", "Preis", "money");
			DbUtil.CheckColumn(Db, "TVorgangDetail", "MWSt", "float");
			DbUtil.CheckColumn(Db, "TVorgangDetail", "Abzug", "float");
			// The ZF_ columns, both nvarchar(10), also appear in TArtikelSetDetail with the same
			// widths.
			DbUtil.CheckColumn(Db, "TVorgangDetail", "ZF_Einheit", "nvarchar(10)");
			DbUtil.CheckColumn(Db, "TVorgangDetail", "ZF_Steuerkategorie", "nvarchar(10)");
			// EANCode is nvarchar(13), as in TArtikelZusaetze and TArtikelSetDetail.
			DbUtil.CheckColumn(Db, "TVorgangDetail", "EANCode", "nvarchar(13)");
			DbUtil.CheckColumn(Db, "TVorgangDetail", "BerechnungsVorschrift_FixedChoiceID", "int");
			Db.SendMessage($"Tabelle {"TVorgangDetail"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangSummen-Tabelle
			DbUtil.CheckTable(Db, "TVorgangSummen");
			// Several sum rows per Vorgang are allowed, because FK_VorgangID is non-unique here.
			DbUtil.CheckColumn(Db, "TVorgangSummen", "VorgangSummenID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangSummen", "VorgangID", "int");
			DbUtil.CheckColumn(Db, "TVorgangSummen", "BerechnungsGruppe_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TVorgangSummen", "MWSt", "float");
			// CalculationType is a plain int with no index or key.
			DbUtil.CheckColumn(Db, "TVorgangSummen", "CalculationType", "int");
			DbUtil.CheckColumn(Db, "TVorgangSummen", "Netto", "money");
			DbUtil.CheckColumn(Db, "TVorgangSummen", "Brutto", "money");
			// When PercentOfTotal is missing, both it and the PercentOfTotalCalculated flag
			// (default False) are created together.
			if (DataBaseUtils.ExistColumn(Db, "TVorgangSummen", "PercentOfTotal") == false)
			{
				DbUtil.CheckColumn(Db, "TVorgangSummen", "PercentOfTotal", "float");
				DbUtil.CheckColumn(Db, "TVorgangSummen", "PercentOfTotalCalculated", "bit", "False");
			}
			else if (DbUtil.AlterColumn(Db, "TVorgangSummen", "PercentOfTotal", "float") && DataBaseUtils.ExistColumn(Db, "TVorgangSummen", "PercentOfTotalCalculated"))
			{
				// Reached only when PercentOfTotal already existed, AlterColumn returned true and
				// the flag column exists. It then writes false into PercentOfTotalCalculated. The
				// condition text is string.Empty, where the other UpdateData calls in this method
				// pass a WHERE clause.
				Db.UpdateData("TVorgangSummen", string.Empty, new[] { "PercentOfTotalCalculated" }, new object[] { false });
			}
			else
			{
				// Otherwise, only the flag column's existence is ensured, without a default value.
				DbUtil.CheckColumn(Db, "TVorgangSummen", "PercentOfTotalCalculated", "bit");
			}
			Db.SendMessage($"Tabelle {"TVorgangSummen"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangDetailTyp_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TVorgangDetailTyp_FixedChoice");
			DbUtil.CheckColumn(Db, "TVorgangDetailTyp_FixedChoice", "VorgangDetailTyp_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangDetailTyp_FixedChoice", "Bezeichnung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TVorgangDetailTyp_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TVorgangDetailTyp_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TBerechnungsGruppe_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TBerechnungsGruppe_FixedChoice");
			DbUtil.CheckColumn(Db, "TBerechnungsGruppe_FixedChoice", "BerechnungsGruppe_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TBerechnungsGruppe_FixedChoice", "Bezeichnung", "nvarchar(50)");
			// Kuerzel is three characters here, as in TBerechnungsVorschrift_FixedChoice,
			// TArtikelTyp_FixedChoice and TFahrzeugTyp_FixedChoice.
			DbUtil.CheckColumn(Db, "TBerechnungsGruppe_FixedChoice", "Kuerzel", "nvarchar(3)");
			DbUtil.CheckColumn(Db, "TBerechnungsGruppe_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TBerechnungsGruppe_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TBerechnungsVorschrift_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TBerechnungsVorschrift_FixedChoice");
			DbUtil.CheckColumn(Db, "TBerechnungsVorschrift_FixedChoice", "BerechnungsVorschrift_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TBerechnungsVorschrift_FixedChoice", "Bezeichnung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TBerechnungsVorschrift_FixedChoice", "Kuerzel", "nvarchar(3)");
			DbUtil.CheckColumn(Db, "TBerechnungsVorschrift_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TBerechnungsVorschrift_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangUmrechnungsFaktor-Tabelle
			DbUtil.CheckTable(Db, "TVorgangUmrechnungsFaktor");
			DbUtil.CheckColumn(Db, "TVorgangUmrechnungsFaktor", "VorgangUmrechnungsFaktorID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangUmrechnungsFaktor", "VorgangID", "int");
			// One TVorgangUmrechnungsFaktor row per Vorgang, through the unique FK_VorgangID
			// index. The factor is float.
			DbUtil.CheckColumn(Db, "TVorgangUmrechnungsFaktor", "UmrechnungsFaktor", "float");
			Db.SendMessage($"Tabelle {"TVorgangUmrechnungsFaktor"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangZusaetze-Tabelle
			DbUtil.CheckTable(Db, "TVorgangZusaetze");
			DbUtil.CheckColumn(Db, "TVorgangZusaetze", "VorgangZusaetzeID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangZusaetze", "VorgangID", "int");
			DbUtil.CheckColumn(Db, "TVorgangZusaetze", "VorgangZusaetzeTyp_FixedChoiceID", "int");
			Db.SendMessage($"Tabelle {"TVorgangZusaetze"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangZusaetzeTyp_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TVorgangZusaetzeTyp_FixedChoice");
			DbUtil.CheckColumn(Db, "TVorgangZusaetzeTyp_FixedChoice", "VorgangZusaetzeTyp_FixedChoiceID", "int", true, true);
			// Bezeichnung is nvarchar(150), wider than the usual 50, and matches
			// TVorgangEingangZusaetzeTyp_FixedChoice.
			DbUtil.CheckColumn(Db, "TVorgangZusaetzeTyp_FixedChoice", "Bezeichnung", "nvarchar(150)");
			DbUtil.CheckColumn(Db, "TVorgangZusaetzeTyp_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TVorgangZusaetzeTyp_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangZusaetzeVerfuegbarFuerVorgangTyp-Tabelle
			DbUtil.CheckTable(Db, "TVorgangZusaetzeVerfuegbarFuerVorgangTyp");
			// Pairs a VorgangTyp id with a VorgangZusaetzeTyp id. Both columns get non-unique
			// search indexes, but neither gets a key.
			DbUtil.CheckColumn(Db, "TVorgangZusaetzeVerfuegbarFuerVorgangTyp", "VorgangZusaetzeVerfuegbarFuerVorgangTypID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangZusaetzeVerfuegbarFuerVorgangTyp", "VorgangTyp_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TVorgangZusaetzeVerfuegbarFuerVorgangTyp", "VorgangZusaetzeTyp_FixedChoiceID", "int");
			Db.SendMessage($"Tabelle {"TVorgangZusaetzeVerfuegbarFuerVorgangTyp"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangZuschlagAbzug-Tabelle
			DbUtil.CheckTable(Db, "TVorgangZuschlagAbzug");
			// Several TVorgangZuschlagAbzug rows per Vorgang. Wert and Prozent are both float.
			DbUtil.CheckColumn(Db, "TVorgangZuschlagAbzug", "VorgangZuschlagAbzugID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangZuschlagAbzug", "VorgangID", "int");
			DbUtil.CheckColumn(Db, "TVorgangZuschlagAbzug", "Bezeichnung", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TVorgangZuschlagAbzug", "Wert", "float");
			DbUtil.CheckColumn(Db, "TVorgangZuschlagAbzug", "Prozent", "float");
			DbUtil.CheckColumn(Db, "TVorgangZuschlagAbzug", "VorgangZuschlagAbzugZeitpunkt_FixedChoiceID", "int");
			Db.SendMessage($"Tabelle {"TVorgangZuschlagAbzug"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangZuschlagAbzugZeitpunkt_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TVorgangZuschlagAbzugZeitpunkt_FixedChoice");
			DbUtil.CheckColumn(Db, "TVorgangZuschlagAbzugZeitpunkt_FixedChoice", "VorgangZuschlagAbzugZeitpunkt_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangZuschlagAbzugZeitpunkt_FixedChoice", "Bezeichnung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TVorgangZuschlagAbzugZeitpunkt_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TVorgangZuschlagAbzugZeitpunkt_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangZuschlagAbzugArt_LookUp-Tabelle
			DbUtil.CheckTable(Db, "TVorgangZuschlagAbzugArt_LookUp");
			DbUtil.CheckColumn(Db, "TVorgangZuschlagAbzugArt_LookUp", "VorgangZuschlagAbzugArt_LookUpID", "int", true, true);
			// Carries the same Zeitpunkt id column as TVorgangZuschlagAbzug. No index or key is
			// set on it.
			DbUtil.CheckColumn(Db, "TVorgangZuschlagAbzugArt_LookUp", "VorgangZuschlagAbzugZeitpunkt_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TVorgangZuschlagAbzugArt_LookUp", "Bezeichnung", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TVorgangZuschlagAbzugArt_LookUp", "Wert", "float");
			DbUtil.CheckColumn(Db, "TVorgangZuschlagAbzugArt_LookUp", "Prozent", "float");
			Db.SendMessage($"Tabelle {"TVorgangZuschlagAbzugArt_LookUp"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangDatum-Tabelle
			DbUtil.CheckTable(Db, "TVorgangDatum");
			// The view A_Umsaetze_DatumBuchung reads this table and keeps the rows whose
			// VorgangDatumTyp_FixedChoiceID is NULL or 4.
			DbUtil.CheckColumn(Db, "TVorgangDatum", "VorgangDatumID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangDatum", "VorgangID", "int");
			DbUtil.CheckColumn(Db, "TVorgangDatum", "VorgangDatumTyp_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TVorgangDatum", "Datum", "datetime");
			Db.SendMessage($"Tabelle {"TVorgangDatum"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangDatumTyp_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TVorgangDatumTyp_FixedChoice");
			// Bezeichnung holds only 20 characters here, as in TVorgangEingangTyp_FixedChoice and
			// TFreieBerechnungsListeOperator_FixedChoice.
			DbUtil.CheckColumn(Db, "TVorgangDatumTyp_FixedChoice", "VorgangDatumTyp_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangDatumTyp_FixedChoice", "Bezeichnung", "nvarchar(20)");
			DbUtil.CheckColumn(Db, "TVorgangDatumTyp_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TVorgangDatumTyp_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangHistorie-Tabelle
			DbUtil.CheckTable(Db, "TVorgangHistorie");
			// TVorgangHistorie indexes PersonID, PersonID_Fremd, Geloescht and the touch date, but
			// keys neither person column to TPerson.
			DbUtil.CheckColumn(Db, "TVorgangHistorie", "VorgangHistorieID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangHistorie", "PersonID", "int");
			DbUtil.CheckColumn(Db, "TVorgangHistorie", "PersonID_Fremd", "int");
			DbUtil.CheckColumn(Db, "TVorgangHistorie", "Bezeichnung", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TVorgangHistorie", cTouchDate, "smalldatetime");
			ChangingActions.Add(CreateNetworkRefreshChangeColumn(DbUtil, Db, "TVorgangHistorie"));
			DbUtil.CheckColumn(Db, "TVorgangHistorie", "Datum", "datetime");
			DbUtil.CheckColumn(Db, "TVorgangHistorie", "Nummer", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TVorgangHistorie", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TVorgangHistorie"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangHistorieDetail-Tabelle
			DbUtil.CheckTable(Db, "TVorgangHistorieDetail");
			// VorgangHistorieID allows several rows per history entry. VorgangID gets a unique
			// index, so a Vorgang can appear in at most one history entry.
			DbUtil.CheckColumn(Db, "TVorgangHistorieDetail", "VorgangHistorieDetailID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangHistorieDetail", "VorgangHistorieID", "int");
			DbUtil.CheckColumn(Db, "TVorgangHistorieDetail", "VorgangID", "int");
			Db.SendMessage($"Tabelle {"TVorgangHistorieDetail"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangKopfText_LookUp-Tabelle
			DbUtil.CheckTable(Db, "TVorgangKopfText_LookUp");
			// The text itself is nvarchar(MAX), with a separate 50-character TextSort column
			// beside it. The foot-text lookup has the same layout.
			DbUtil.CheckColumn(Db, "TVorgangKopfText_LookUp", "VorgangKopfText_LookUpID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangKopfText_LookUp", "Text", "nvarchar(MAX)");
			DbUtil.CheckColumn(Db, "TVorgangKopfText_LookUp", "TextSort", "nvarchar(50)");
			Db.SendMessage($"Tabelle {"TVorgangKopfText_LookUp"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangFussText_LookUp-Tabelle
			DbUtil.CheckTable(Db, "TVorgangFussText_LookUp");
			DbUtil.CheckColumn(Db, "TVorgangFussText_LookUp", "VorgangFussText_LookUpID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangFussText_LookUp", "Text", "nvarchar(MAX)");
			DbUtil.CheckColumn(Db, "TVorgangFussText_LookUp", "TextSort", "nvarchar(50)");
			Db.SendMessage($"Tabelle {"TVorgangFussText_LookUp"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangTyp_FixedChoice
			DbUtil.CheckTable(Db, "TVorgangTyp_FixedChoice");
			// Deletable defaults to "False", and IsTemplate gets the ID_IsTemplate index.
			// Dependency is a plain int.
			DbUtil.CheckColumn(Db, "TVorgangTyp_FixedChoice", "VorgangTyp_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangTyp_FixedChoice", "Deletable", "bit", "False");
			DbUtil.CheckColumn(Db, "TVorgangTyp_FixedChoice", "Bezeichnung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TVorgangTyp_FixedChoice", "BezeichnungDefault", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TVorgangTyp_FixedChoice", "IsTemplate", "bit", "False");
			DbUtil.CheckColumn(Db, "TVorgangTyp_FixedChoice", "Geloescht", "bit", "False");
			DbUtil.CheckColumn(Db, "TVorgangTyp_FixedChoice", "Dependency", "int");
			Db.SendMessage($"Tabelle {"TVorgangTyp_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangStatus_FixedChoice
			DbUtil.CheckTable(Db, "TVorgangStatus_FixedChoice");
			DbUtil.CheckColumn(Db, "TVorgangStatus_FixedChoice", "VorgangStatus_FixedChoiceID", "int", true, true);
			// Kuerzel is nvarchar(50) here, wider than the three-character Kuerzel of the other
			// FixedChoice tables.
			DbUtil.CheckColumn(Db, "TVorgangStatus_FixedChoice", "Kuerzel", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TVorgangStatus_FixedChoice", "Bezeichnung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TVorgangStatus_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TVorgangStatus_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangBestellArt_FixedChoice
			DbUtil.CheckTable(Db, "TVorgangBestellArt_FixedChoice");
			DbUtil.CheckColumn(Db, "TVorgangBestellArt_FixedChoice", "VorgangBestellArt_FixedChoiceID", "int", true, true);
			// Bezeichnung is nvarchar(255) in TVorgangBestellArt_FixedChoice,
			// TVorgangVersandArt_FixedChoice and TVorgangZahlungsArt_FixedChoice.
			DbUtil.CheckColumn(Db, "TVorgangBestellArt_FixedChoice", "Bezeichnung", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TVorgangBestellArt_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TVorgangBestellArt_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangVersandArt_FixedChoice
			DbUtil.CheckTable(Db, "TVorgangVersandArt_FixedChoice");
			DbUtil.CheckColumn(Db, "TVorgangVersandArt_FixedChoice", "VorgangVersandArt_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangVersandArt_FixedChoice", "Bezeichnung", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TVorgangVersandArt_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TVorgangVersandArt_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangZahlungsArt_FixedChoice
			DbUtil.CheckTable(Db, "TVorgangZahlungsArt_FixedChoice");
			DbUtil.CheckColumn(Db, "TVorgangZahlungsArt_FixedChoice", "VorgangZahlungsArt_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangZahlungsArt_FixedChoice", "Bezeichnung", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TVorgangZahlungsArt_FixedChoice", "Geloescht", "bit", "False");
			// ZUGFeRD is nvarchar(10) here, as on TArtikelEinheit_FixedChoice.
			DbUtil.CheckColumn(Db, "TVorgangZahlungsArt_FixedChoice", "ZUGFeRD", "nvarchar(10)");
			Db.SendMessage($"Tabelle {"TVorgangZahlungsArt_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangZahlungsZiel_Choice-Tabelle
			DbUtil.CheckTable(Db, "TVorgangZahlungsZiel_Choice");
			DbUtil.CheckColumn(Db, "TVorgangZahlungsZiel_Choice", "VorgangZahlungsZiel_ChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangZahlungsZiel_Choice", "Frist", "int");
			DbUtil.CheckColumn(Db, "TVorgangZahlungsZiel_Choice", "Bezeichnung", "nvarchar(255)");
			Db.SendMessage($"Tabelle {"TVorgangZahlungsZiel_Choice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangSkonto_Choice-Tabelle
			DbUtil.CheckTable(Db, "TVorgangSkonto_Choice");
			// Bezeichnung is nvarchar(MAX) here, but nvarchar(255) in TVorgangZahlungsZiel_Choice.
			DbUtil.CheckColumn(Db, "TVorgangSkonto_Choice", "VorgangSkonto_ChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangSkonto_Choice", "Frist", "int");
			DbUtil.CheckColumn(Db, "TVorgangSkonto_Choice", "Wert", "float");
			DbUtil.CheckColumn(Db, "TVorgangSkonto_Choice", "Bezeichnung", "nvarchar(MAX)");
			Db.SendMessage($"Tabelle {"TVorgangSkonto_Choice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangNummer-Tabelle
			DbUtil.CheckTable(Db, "TVorgangNummer");
			// TVorgangNummer allows several rows per person. It is keyed to TPerson with
			// bDeleteCascade true and indexed on VorgangTyp_FixedChoiceID.
			DbUtil.CheckColumn(Db, "TVorgangNummer", "VorgangNummerID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangNummer", "PersonID", "int");
			DbUtil.CheckColumn(Db, "TVorgangNummer", "VorgangTyp_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TVorgangNummer", "NummerKodierungTyp_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TVorgangNummer", "Start", "int");
			DbUtil.CheckColumn(Db, "TVorgangNummer", "Aktuell", "int");
			DbUtil.CheckColumn(Db, "TVorgangNummer", "Maximum", "int");
			// IncrementValue is tinyint, as in TPersonNummer, so steps stay within 0 to 255.
			DbUtil.CheckColumn(Db, "TVorgangNummer", "IncrementValue", "tinyint");
			DbUtil.CheckColumn(Db, "TVorgangNummer", "PraeFix", "nvarchar(10)");
			DbUtil.CheckColumn(Db, "TVorgangNummer", "DateFormat", "nvarchar(10)");
			DbUtil.CheckColumn(Db, "TVorgangNummer", "NummerFormat", "nvarchar(10)");
			DbUtil.CheckColumn(Db, "TVorgangNummer", "PostFix", "nvarchar(10)");
			DbUtil.CheckColumn(Db, "TVorgangNummer", "AktuellKodiertesDatum", "smalldatetime");
			DbUtil.CheckColumn(Db, "TVorgangNummer", "Editierbar", "bit", "False");
			Db.SendMessage($"Tabelle {"TVorgangNummer"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TNummerKodierungTyp_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TNummerKodierungTyp_FixedChoice");
			DbUtil.CheckColumn(Db, "TNummerKodierungTyp_FixedChoice", "NummerKodierungTyp_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TNummerKodierungTyp_FixedChoice", "Bezeichnung", "nvarchar(50)");
			Db.SendMessage($"Tabelle {"TNummerKodierungTyp_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TNummerLocking-Tabelle
			DbUtil.CheckTable(Db, "TNummerLocking");
			// TNummerLocking gets no index, cleanup or key in this method.
			DbUtil.CheckColumn(Db, "TNummerLocking", "NummerLockingID", "int", true, true);
			DbUtil.CheckColumn(Db, "TNummerLocking", "LockTimeStamp", "smalldatetime");
			if (DataBaseUtils.ExistColumn(Db, "TNummerLocking", "LockNumberName") == false)
			{
				DbUtil.CheckColumn(Db, "TNummerLocking", "LockNumberName", "nvarchar(100)");
			}
			else
			{
				DbUtil.AlterColumn(Db, "TNummerLocking", "LockNumberName", "nvarchar(100)");
			}
			// RequestUniqueID is a varbinary(50) byte value, like the other binary ids here.
			DbUtil.CheckColumn(Db, "TNummerLocking", "RequestUniqueID", "varbinary(50)");
			Db.SendMessage($"Tabelle {"TNummerLocking"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangMahnung-Tabelle
			DbUtil.CheckTable(Db, "TVorgangMahnung");
			// Several TVorgangMahnung rows per Vorgang, through the non-unique FK_VorgangID index.
			DbUtil.CheckColumn(Db, "TVorgangMahnung", "VorgangMahnungID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangMahnung", "VorgangID", "int");
			DbUtil.CheckColumn(Db, "TVorgangMahnung", "VorgangMahnungDetail_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TVorgangMahnung", "VorgangMahnungStufe_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TVorgangMahnung", "Faellig", "datetime");
			// BetragZahlung, BetragGezahlt and Aufschlag are money, as on TVorgang.
			DbUtil.CheckColumn(Db, "TVorgangMahnung", "BetragZahlung", "money");
			DbUtil.CheckColumn(Db, "TVorgangMahnung", "Datum", "datetime");
			DbUtil.CheckColumn(Db, "TVorgangMahnung", "BetragGezahlt", "money");
			DbUtil.CheckColumn(Db, "TVorgangMahnung", "Aufschlag", "money");
			// PersonEigenHistorieID has neither index nor key here, unlike the same column on
			// TVorgang.
			DbUtil.CheckColumn(Db, "TVorgangMahnung", "PersonEigenHistorieID", "int");
			Db.SendMessage($"Tabelle {"TVorgangMahnung"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangMahnungDetail_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TVorgangMahnungDetail_FixedChoice");
			DbUtil.CheckColumn(Db, "TVorgangMahnungDetail_FixedChoice", "VorgangMahnungDetail_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangMahnungDetail_FixedChoice", "VorgangMahnungStufe_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TVorgangMahnungDetail_FixedChoice", "Frist", "int");
			DbUtil.CheckColumn(Db, "TVorgangMahnungDetail_FixedChoice", "Aufschlag", "money");
			DbUtil.CheckColumn(Db, "TVorgangMahnungDetail_FixedChoice", "TextOben", "nvarchar(MAX)"); //<-- MEMO
			DbUtil.CheckColumn(Db, "TVorgangMahnungDetail_FixedChoice", "TextUnten", "nvarchar(MAX)"); //<-- MEMO
			DbUtil.CheckColumn(Db, "TVorgangMahnungDetail_FixedChoice", "VorgangMahnungVorgehen_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TVorgangMahnungDetail_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TVorgangMahnungDetail_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangMahnungVorgehen_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TVorgangMahnungVorgehen_FixedChoice");
			DbUtil.CheckColumn(Db, "TVorgangMahnungVorgehen_FixedChoice", "VorgangMahnungVorgehen_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangMahnungVorgehen_FixedChoice", "Bezeichnung", "nvarchar(50)");
			Db.SendMessage($"Tabelle {"TVorgangMahnungVorgehen_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangMahnungStufe_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TVorgangMahnungStufe_FixedChoice");
			DbUtil.CheckColumn(Db, "TVorgangMahnungStufe_FixedChoice", "VorgangMahnungStufe_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangMahnungStufe_FixedChoice", "Bezeichnung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TVorgangMahnungStufe_FixedChoice", "Kuerzel", "nvarchar(5)");
			Db.SendMessage($"Tabelle {"TVorgangMahnungStufe_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangEingang-Tabelle
			DbUtil.CheckTable(Db, "TVorgangEingang");
			// TVorgangEingang is the master of TVorgangEingangDetail and TVorgangEingangZusaetze.
			// Both are cleaned against its VorgangEingangID before their keys are added.
			DbUtil.CheckColumn(Db, "TVorgangEingang", "VorgangEingangID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangEingang", cTouchDate, "smalldatetime");
			ChangingActions.Add(CreateNetworkRefreshChangeColumn(DbUtil, Db, "TVorgangEingang"));
			DbUtil.CheckColumn(Db, "TVorgangEingang", "EigeneBestellung_VorgangNummer", "nvarchar(50)");
			// VorgangID gets no index or key on this table in this method.
			DbUtil.CheckColumn(Db, "TVorgangEingang", "VorgangID", "int");
			DbUtil.CheckColumn(Db, "TVorgangEingang", "BestandGebucht", "bit", "False");
			// LaufendeNummer is int here, but nvarchar(50) in TKassenBuchDetail.
			DbUtil.CheckColumn(Db, "TVorgangEingang", "LaufendeNummer", "int");
			DbUtil.CheckColumn(Db, "TVorgangEingang", "PersonID_Eigen", "int");
			DbUtil.CheckColumn(Db, "TVorgangEingang", "PersonID_Fremd", "int");
			DbUtil.CheckColumn(Db, "TVorgangEingang", "VorgangEingangTyp_FixedChoiceID", "int");
			// RechnungsNummer gets the ID_RechnungsNummer index, and BuchungsDatum below gets
			// ID_BuchungsDatum.
			DbUtil.CheckColumn(Db, "TVorgangEingang", "RechnungsNummer", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TVorgangEingang", "VorgangEingangKonto_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TVorgangEingang", "RechnungsDatum", "smalldatetime");
			DbUtil.CheckColumn(Db, "TVorgangEingang", "BuchungsDatum", "smalldatetime");
			DbUtil.CheckColumn(Db, "TVorgangEingang", "FaelligkeitsDatum", "smalldatetime");
			DbUtil.CheckColumn(Db, "TVorgangEingang", "LfdNrErzeugungsDatum", "smalldatetime");
			DbUtil.CheckColumn(Db, "TVorgangEingang", "Rechnungsgegenstand", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TVorgangEingang", "Bemerkung", "nvarchar(MAX)");
			DbUtil.CheckColumn(Db, "TVorgangEingang", "BetragGesamtVorRabatt", "money");
			DbUtil.CheckColumn(Db, "TVorgangEingang", "ArtikelMWSt_FixedChoiceID", "int");
			// Rabatt is float, while Rabattbetrag is money.
			DbUtil.CheckColumn(Db, "TVorgangEingang", "Rabatt", "float");
			DbUtil.CheckColumn(Db, "TVorgangEingang", "Rabattbetrag", "money");
			DbUtil.CheckColumn(Db, "TVorgangEingang", "Anzahlung", "money");
			DbUtil.CheckColumn(Db, "TVorgangEingang", "BetragZahlung", "money");
			DbUtil.CheckColumn(Db, "TVorgangEingang", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TVorgangEingang"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangEingangKonto_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TVorgangEingangKonto_FixedChoice");
			DbUtil.CheckColumn(Db, "TVorgangEingangKonto_FixedChoice", "VorgangEingangKonto_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangEingangKonto_FixedChoice", "Bezeichnung", "nvarchar(30)");
			DbUtil.CheckColumn(Db, "TVorgangEingangKonto_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TVorgangEingangKonto_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangEingangGegenstand_LookUp-Tabelle
			DbUtil.CheckTable(Db, "TVorgangEingangGegenstand_LookUp");
			DbUtil.CheckColumn(Db, "TVorgangEingangGegenstand_LookUp", "VorgangEingangGegenstand_LookUpID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangEingangGegenstand_LookUp", "Bezeichnung", "nvarchar(50)");
			Db.SendMessage($"Tabelle {"TVorgangEingangGegenstand_LookUp"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangEingangTyp_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TVorgangEingangTyp_FixedChoice");
			DbUtil.CheckColumn(Db, "TVorgangEingangTyp_FixedChoice", "VorgangEingangTyp_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangEingangTyp_FixedChoice", "Bezeichnung", "nvarchar(20)");
			DbUtil.CheckColumn(Db, "TVorgangEingangTyp_FixedChoice", "IsTemplate", "bit", "False");
			DbUtil.CheckColumn(Db, "TVorgangEingangTyp_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TVorgangEingangTyp_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangEingangZusaetze-Tabelle
			DbUtil.CheckTable(Db, "TVorgangEingangZusaetze");
			// Several rows per VorgangEingang. The type column gets the
			// ID_VorgangEingangZusaetzeTyp_FixedChoiceID index.
			DbUtil.CheckColumn(Db, "TVorgangEingangZusaetze", "VorgangEingangZusaetzeID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangEingangZusaetze", "VorgangEingangID", "int");
			DbUtil.CheckColumn(Db, "TVorgangEingangZusaetze", "VorgangEingangZusaetzeTyp_FixedChoiceID", "int");
			Db.SendMessage($"Tabelle {"TVorgangEingangZusaetze"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangEingangZusaetzeTyp_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TVorgangEingangZusaetzeTyp_FixedChoice");
			DbUtil.CheckColumn(Db, "TVorgangEingangZusaetzeTyp_FixedChoice", "VorgangEingangZusaetzeTyp_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangEingangZusaetzeTyp_FixedChoice", "Bezeichnung", "nvarchar(150)");
			DbUtil.CheckColumn(Db, "TVorgangEingangZusaetzeTyp_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TVorgangEingangZusaetzeTyp_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangEingangZusaetzeVerfuegbarFuerVorgangTyp-Tabelle
			DbUtil.CheckTable(Db, "TVorgangEingangZusaetzeVerfuegbarFuerVorgangTyp");
			DbUtil.CheckColumn(Db, "TVorgangEingangZusaetzeVerfuegbarFuerVorgangTyp", "VorgangEingangZusaetzeVerfuegbarFuerVorgangTypID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangEingangZusaetzeVerfuegbarFuerVorgangTyp", "VorgangEingangTyp_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TVorgangEingangZusaetzeVerfuegbarFuerVorgangTyp", "VorgangEingangZusaetzeTyp_FixedChoiceID", "int");
			Db.SendMessage($"Tabelle {"TVorgangEingangZusaetzeVerfuegbarFuerVorgangTyp"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TVorgangEingangDetail-Tabelle
			DbUtil.CheckTable(Db, "TVorgangEingangDetail");
			// Several detail rows per TVorgangEingang. Brutto_Betrag and Netto_Betrag are money
			// and MWSt is float.
			DbUtil.CheckColumn(Db, "TVorgangEingangDetail", "VorgangEingangDetailID", "int", true, true);
			DbUtil.CheckColumn(Db, "TVorgangEingangDetail", "VorgangEingangID", "int");
			DbUtil.CheckColumn(Db, "TVorgangEingangDetail", "Brutto_Betrag", "money");
			DbUtil.CheckColumn(Db, "TVorgangEingangDetail", "Netto_Betrag", "money");
			DbUtil.CheckColumn(Db, "TVorgangEingangDetail", "MWSt", "float");

			// TArtikel-Tabelle
			DbUtil.CheckTable(Db, "TArtikel");
			// TArtikel is the master of five detail tables that are cleaned against ArtikelID.
			// TArtikelSetDetail is keyed to it through ArtikelID_Kopf without a cleanup pass.
			DbUtil.CheckColumn(Db, "TArtikel", "ArtikelID", "int", true, true);
			DbUtil.CheckColumn(Db, "TArtikel", cTouchDate, "smalldatetime");
			ChangingActions.Add(CreateNetworkRefreshChangeColumn(DbUtil, Db, "TArtikel"));
			DbUtil.CheckColumn(Db, "TArtikel", "ArtikelTyp_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TArtikel", "ArtikelEinheit_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TArtikel", "ArtikelMWSt_FixedChoiceID", "int");
			// DecimalPlace is tinyint, so it holds 0 to 255.
			DbUtil.CheckColumn(Db, "TArtikel", "DecimalPlace", "tinyint");
			// Nummer gets the non-unique ID_Nummer index, so two articles may share a number.
			DbUtil.CheckColumn(Db, "TArtikel", "Nummer", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TArtikel", "Bezeichnung", "nvarchar(MAX)");
			DbUtil.CheckColumn(Db, "TArtikel", "BerechnungsGruppe_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TArtikel", "BerechnungsVorschrift_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TArtikel", "VorgangDetailTyp_FixedChoiceID", "int");
			Db.SendMessage($"Tabelle {"TArtikel"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TArtikelTyp_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TArtikelTyp_FixedChoice");
			DbUtil.CheckColumn(Db, "TArtikelTyp_FixedChoice", "ArtikelTyp_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TArtikelTyp_FixedChoice", "Bezeichnung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TArtikelTyp_FixedChoice", "Kuerzel", "nvarchar(3)");
			DbUtil.CheckColumn(Db, "TArtikelTyp_FixedChoice", "IsTemplate", "bit", "False");
			DbUtil.CheckColumn(Db, "TArtikelTyp_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TArtikelTyp_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TArtikelBestand-Tabelle
			DbUtil.CheckTable(Db, "TArtikelBestand");
			// LagerOrt_FixedChoiceID gets no key here.
			DbUtil.CheckColumn(Db, "TArtikelBestand", "ArtikelBestandID", "int", true, true);
			DbUtil.CheckColumn(Db, "TArtikelBestand", "ArtikelID", "int");
			DbUtil.CheckColumn(Db, "TArtikelBestand", "BestandFrei", "float");
			DbUtil.CheckColumn(Db, "TArtikelBestand", "LagerOrt_FixedChoiceID", "int");
			Db.SendMessage($"Tabelle {"TArtikelBestand"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TArtikelEinkauf-Tabelle
			DbUtil.CheckTable(Db, "TArtikelEinkauf");
			// PersonID in TArtikelEinkauf is neither cleaned nor keyed against TPerson in this
			// method.
			DbUtil.CheckColumn(Db, "TArtikelEinkauf", "ArtikelEinkaufID", "int", true, true);
			DbUtil.CheckColumn(Db, "TArtikelEinkauf", "ArtikelID", "int");
			DbUtil.CheckColumn(Db, "TArtikelEinkauf", "PersonID", "int");
			DbUtil.CheckColumn(Db, "TArtikelEinkauf", "Netto", "money");
			DbUtil.CheckColumn(Db, "TArtikelEinkauf", "Marge", "float");
			DbUtil.CheckColumn(Db, "TArtikelEinkauf", "Nummer", "nvarchar(50)");
			Db.SendMessage($"Tabelle {"TArtikelEinkauf"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TArtikelPreisVK-Tabelle
			DbUtil.CheckTable(Db, "TArtikelPreisVK");
			// TArtikelPreisVK allows several rows per article, through a non-unique FK_ArtikelID
			// index.
			DbUtil.CheckColumn(Db, "TArtikelPreisVK", "ArtikelPreisVKID", "int", true, true);
			DbUtil.CheckColumn(Db, "TArtikelPreisVK", "ArtikelID", "int");
			DbUtil.CheckColumn(Db, "TArtikelPreisVK", "Netto", "money");
			DbUtil.CheckColumn(Db, "TArtikelPreisVK", "Brutto", "money");
			DbUtil.CheckColumn(Db, "TArtikelPreisVK", "Prozent", "float");
			DbUtil.CheckColumn(Db, "TArtikelPreisVK", "ArtikelPreisGruppe_FixedChoiceID", "int");
			Db.SendMessage($"Tabelle {"TArtikelPreisVK"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TArtikelPreisGruppe_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TArtikelPreisGruppe_FixedChoice");
			DbUtil.CheckColumn(Db, "TArtikelPreisGruppe_FixedChoice", "ArtikelPreisGruppe_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TArtikelPreisGruppe_FixedChoice", "BezeichnungDefault", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TArtikelPreisGruppe_FixedChoice", "Bezeichnung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TArtikelPreisGruppe_FixedChoice", "Prozent", "float");
			DbUtil.CheckColumn(Db, "TArtikelPreisGruppe_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TArtikelPreisGruppe_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TArtikelZusaetze-Tabelle
			DbUtil.CheckTable(Db, "TArtikelZusaetze");
			// EANCode and MatchCode are both 13 characters, the length of an EAN-13 code.
			DbUtil.CheckColumn(Db, "TArtikelZusaetze", "ArtikelZusaetzeID", "int", true, true);
			DbUtil.CheckColumn(Db, "TArtikelZusaetze", "ArtikelID", "int");
			DbUtil.CheckColumn(Db, "TArtikelZusaetze", "EANCode", "nvarchar(13)");
			DbUtil.CheckColumn(Db, "TArtikelZusaetze", "MatchCode", "nvarchar(13)");
			// Gewicht, Breite, Hoehe and Tiefe are float. This table has no unit column for them.
			DbUtil.CheckColumn(Db, "TArtikelZusaetze", "Gewicht", "float");
			DbUtil.CheckColumn(Db, "TArtikelZusaetze", "Breite", "float");
			DbUtil.CheckColumn(Db, "TArtikelZusaetze", "Hoehe", "float");
			DbUtil.CheckColumn(Db, "TArtikelZusaetze", "Tiefe", "float");
			Db.SendMessage($"Tabelle {"TArtikelZusaetze"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TArtikelSetDetail-Tabelle
			DbUtil.CheckTable(Db, "TArtikelSetDetail");
			// TArtikelSetDetail follows the TVorgangDetail position columns but holds Netto and
			// Brutto instead of Preis. Its ArtikelID_Kopf is keyed to TArtikel with bDeleteCascade
			// true, without a cleanup pass.
			DbUtil.CheckColumn(Db, "TArtikelSetDetail", "ArtikelSetDetailID", "int", true, true);
			DbUtil.CheckColumn(Db, "TArtikelSetDetail", "ArtikelID_Kopf", "int");
			DbUtil.CheckColumn(Db, "TArtikelSetDetail", "Sichtbar", "bit", "True");
			DbUtil.CheckColumn(Db, "TArtikelSetDetail", "PositionIntern", "nvarchar(4)");     //Feldlänge ist genau, bitte beachten!!
			DbUtil.CheckColumn(Db, "TArtikelSetDetail", "Position", "nvarchar(10)");      //Feldlänge ist genau, bitte beachten!!
			DbUtil.CheckColumn(Db, "TArtikelSetDetail", "ArtikelID", "int");
			DbUtil.CheckColumn(Db, "TArtikelSetDetail", "VorgangDetailTyp_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TArtikelSetDetail", "BerechnungsGruppe_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TArtikelSetDetail", "Anzahl", "float");
			DbUtil.CheckColumn(Db, "TArtikelSetDetail", "Nummer", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TArtikelSetDetail", "Einheit", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TArtikelSetDetail", "Bezeichnung", "nvarchar(MAX)");
			DbUtil.CheckColumn(Db, "TArtikelSetDetail", "Netto", "money");
			DbUtil.CheckColumn(Db, "TArtikelSetDetail", "Brutto", "money");
			DbUtil.CheckColumn(Db, "TArtikelSetDetail", "MWSt", "float");
			DbUtil.CheckColumn(Db, "TArtikelSetDetail", "Abzug", "float");
			DbUtil.CheckColumn(Db, "TArtikelSetDetail", "ZF_Einheit", "nvarchar(10)");
			DbUtil.CheckColumn(Db, "TArtikelSetDetail", "ZF_Steuerkategorie", "nvarchar(10)");
			DbUtil.CheckColumn(Db, "TArtikelSetDetail", "EANCode", "nvarchar(13)");
			DbUtil.CheckColumn(Db, "TArtikelSetDetail", "BerechnungsVorschrift_FixedChoiceID", "int");
			Db.SendMessage($"Tabelle {"TArtikelSetDetail"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TArtikelEinheit_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TArtikelEinheit_FixedChoice");
			DbUtil.CheckColumn(Db, "TArtikelEinheit_FixedChoice", "ArtikelEinheit_FixedChoiceID", "int", true, true);
			// Bezeichnung holds only 15 characters here.
			DbUtil.CheckColumn(Db, "TArtikelEinheit_FixedChoice", "Bezeichnung", "nvarchar(15)");
			DbUtil.CheckColumn(Db, "TArtikelEinheit_FixedChoice", "Geloescht", "bit", "False");
			DbUtil.CheckColumn(Db, "TArtikelEinheit_FixedChoice", "ZUGFeRD", "nvarchar(10)");
			Db.SendMessage($"Tabelle {"TArtikelEinheit_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TArtikelMWSt_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TArtikelMWSt_FixedChoice");
			DbUtil.CheckColumn(Db, "TArtikelMWSt_FixedChoice", "ArtikelMWSt_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TArtikelMWSt_FixedChoice", "Bezeichnung", "nvarchar(50)");
			// Wert is float. ZUGFeRD_Type and ZUGFeRD_Category below are nvarchar(10) each.
			DbUtil.CheckColumn(Db, "TArtikelMWSt_FixedChoice", "Wert", "float");
			DbUtil.CheckColumn(Db, "TArtikelMWSt_FixedChoice", "Geloescht", "bit", "False");
			DbUtil.CheckColumn(Db, "TArtikelMWSt_FixedChoice", "ZUGFeRD_Type", "nvarchar(10)");
			DbUtil.CheckColumn(Db, "TArtikelMWSt_FixedChoice", "ZUGFeRD_Category", "nvarchar(10)");
			Db.SendMessage($"Tabelle {"TArtikelMWSt_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TLagerOrt_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TLagerOrt_FixedChoice");
			DbUtil.CheckColumn(Db, "TLagerOrt_FixedChoice", "LagerOrt_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TLagerOrt_FixedChoice", "Bezeichnung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TLagerOrt_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TLagerOrt_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TArtikelGruppe_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TArtikelGruppe_FixedChoice");
			// TArtikelGruppe_FixedChoice gets a Geloescht index. Near the end it also gets a
			// cleanup of TArtikelGruppenZuordnung and a key to that table.
			DbUtil.CheckColumn(Db, "TArtikelGruppe_FixedChoice", "ArtikelGruppe_FixedChoiceID", "int", true, true);
			if (DataBaseUtils.ExistColumn(Db, "TArtikelGruppe_FixedChoice", "Bezeichnung") == false)
			{
				DbUtil.CheckColumn(Db, "TArtikelGruppe_FixedChoice", "Bezeichnung", "nvarchar(100)");
			}
			else
			{
				DbUtil.AlterColumn(Db, "TArtikelGruppe_FixedChoice", "Bezeichnung", "nvarchar(100)");
			}
			DbUtil.CheckColumn(Db, "TArtikelGruppe_FixedChoice", "Geloescht", "bit", "False");
			DbUtil.CheckColumn(Db, "TArtikelGruppe_FixedChoice", "Visible", "bit", "True");
			Db.SendMessage($"Tabelle {"TArtikelGruppe_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TArtikelGruppenZuordnung-Tabelle
			DbUtil.CheckTable(Db, "TArtikelGruppenZuordnung");
			// Allows several group rows per article and several articles per group, because both
			// FK indexes are non-unique.
			DbUtil.CheckColumn(Db, "TArtikelGruppenZuordnung", "ArtikelGruppenZuordnungID", "int", true, true);
			DbUtil.CheckColumn(Db, "TArtikelGruppenZuordnung", "ArtikelID", "int");
			DbUtil.CheckColumn(Db, "TArtikelGruppenZuordnung", "ArtikelGruppe_FixedChoiceID", "int");
			Db.SendMessage($"Tabelle {"TArtikelGruppenZuordnung"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TWaehrung_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TWaehrung_FixedChoice");
			// Symbol allows three characters and Kuerzel ten. Basic below defaults to "False".
			DbUtil.CheckColumn(Db, "TWaehrung_FixedChoice", "Waehrung_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TWaehrung_FixedChoice", "Bezeichnung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TWaehrung_FixedChoice", "Kuerzel", "nvarchar(10)");
			DbUtil.CheckColumn(Db, "TWaehrung_FixedChoice", "Symbol", "nvarchar(3)");
			DbUtil.CheckColumn(Db, "TWaehrung_FixedChoice", "Basic", "bit", "False");
			DbUtil.CheckColumn(Db, "TWaehrung_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TWaehrung_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TKorrespondenz-Tabelle
			DbUtil.CheckTable(Db, "TKorrespondenz");
			// TKorrespondenz is the master of TKorrespondenzZusaetze,
			// TKorrespondenzZusaetzeKurzbrief and TAttachment. It is itself cleaned and keyed
			// against TPerson through PersonID_Fremd.
			DbUtil.CheckColumn(Db, "TKorrespondenz", "KorrespondenzID", "int", true, true);
			DbUtil.CheckColumn(Db, "TKorrespondenz", cTouchDate, "smalldatetime");
			ChangingActions.Add(CreateNetworkRefreshChangeColumn(DbUtil, Db, "TKorrespondenz"));
			DbUtil.CheckColumn(Db, "TKorrespondenz", "BenutzerID", "int");
			DbUtil.CheckColumn(Db, "TKorrespondenz", "KorrespondenzTyp_FixedChoiceID", "int");
			// PersonID_Eigen gets no index or key on TKorrespondenz.
			DbUtil.CheckColumn(Db, "TKorrespondenz", "PersonID_Eigen", "int");
			DbUtil.CheckColumn(Db, "TKorrespondenz", "PersonID_Fremd", "int");
			DbUtil.CheckColumn(Db, "TKorrespondenz", "Datum", "datetime");
			DbUtil.CheckColumn(Db, "TKorrespondenz", "Betreff", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TKorrespondenz", "Anrede", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TKorrespondenz", "Text", "nvarchar(MAX)");
			DbUtil.CheckColumn(Db, "TKorrespondenz", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TKorrespondenz"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TKorrespondenzTyp_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TKorrespondenzTyp_FixedChoice");
			DbUtil.CheckColumn(Db, "TKorrespondenzTyp_FixedChoice", "KorrespondenzTyp_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TKorrespondenzTyp_FixedChoice", "Bezeichnung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TKorrespondenzTyp_FixedChoice", "IsTemplate", "bit", "False");
			DbUtil.CheckColumn(Db, "TKorrespondenzTyp_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TKorrespondenzTyp_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TKorrespondenzZusaetze-Tabelle
			DbUtil.CheckTable(Db, "TKorrespondenzZusaetze");
			// One TKorrespondenzZusaetze row per TKorrespondenz, through the unique
			// FK_KorrespondenzID index.
			DbUtil.CheckColumn(Db, "TKorrespondenzZusaetze", "KorrespondenzZusaetzeID", "int", true, true);
			DbUtil.CheckColumn(Db, "TKorrespondenzZusaetze", "KorrespondenzID", "int");
			DbUtil.CheckColumn(Db, "TKorrespondenzZusaetze", "Fax", "nvarchar(30)");
			DbUtil.CheckColumn(Db, "TKorrespondenzZusaetze", "Email", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TKorrespondenzZusaetze", "DatumVersand", "smalldatetime");
			Db.SendMessage($"Tabelle {"TKorrespondenzZusaetze"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TAttachment-Tabelle
			DbUtil.CheckTable(Db, "TAttachment");
			// Several TAttachment rows per TKorrespondenz, through a non-unique FK_KorrespondenzID
			// index. StorageLocation is limited to 255 characters.
			DbUtil.CheckColumn(Db, "TAttachment", "AttachmentID", "int", true, true);
			DbUtil.CheckColumn(Db, "TAttachment", "KorrespondenzID", "int");
			DbUtil.CheckColumn(Db, "TAttachment", "Beschreibung", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TAttachment", "StorageLocation", "nvarchar(255)");
			Db.SendMessage($"Tabelle {"TAttachment"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TKorrespondenzZusaetzeKurzbrief-Tabelle
			DbUtil.CheckTable(Db, "TKorrespondenzZusaetzeKurzbrief");
			// One row per TKorrespondenz, through a unique FK_KorrespondenzID index. PNr is int.
			DbUtil.CheckColumn(Db, "TKorrespondenzZusaetzeKurzbrief", "KorrespondenzZusaetzeKurzbriefID", "int", true, true);
			DbUtil.CheckColumn(Db, "TKorrespondenzZusaetzeKurzbrief", "KorrespondenzID", "int");
			DbUtil.CheckColumn(Db, "TKorrespondenzZusaetzeKurzbrief", "Anlage", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TKorrespondenzZusaetzeKurzbrief", "Bitte", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TKorrespondenzZusaetzeKurzbrief", "PNr", "int");
			Db.SendMessage($"Tabelle {"TKorrespondenzZusaetzeKurzbrief"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TKorrespondenzTextVorlagen-Tabelle
			DbUtil.CheckTable(Db, "TKorrespondenzTextVorlagen");
			// SchluesselWorte and Geloescht get search indexes, and the type column gets
			// ID_KorrespondenzTextVorlagenTyp_FixedChoiceID.
			DbUtil.CheckColumn(Db, "TKorrespondenzTextVorlagen", "KorrespondenzTextVorlagenID", "int", true, true);
			DbUtil.CheckColumn(Db, "TKorrespondenzTextVorlagen", "KorrespondenzTextVorlagenTyp_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TKorrespondenzTextVorlagen", "Betreff", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TKorrespondenzTextVorlagen", "Text", "nvarchar(MAX)");
			DbUtil.CheckColumn(Db, "TKorrespondenzTextVorlagen", "SchluesselWorte", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TKorrespondenzTextVorlagen", "GueltigBis", "datetime");
			// Here the touch-date column comes after GueltigBis rather than straight after the
			// key. Its deferred action still follows it.
			DbUtil.CheckColumn(Db, "TKorrespondenzTextVorlagen", cTouchDate, "smalldatetime");
			ChangingActions.Add(CreateNetworkRefreshChangeColumn(DbUtil, Db, "TKorrespondenzTextVorlagen"));
			DbUtil.CheckColumn(Db, "TKorrespondenzTextVorlagen", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TKorrespondenzTextVorlagen"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TKorrespondenzTextVorlagenTyp_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TKorrespondenzTextVorlagenTyp_FixedChoice");
			DbUtil.CheckColumn(Db, "TKorrespondenzTextVorlagenTyp_FixedChoice", "KorrespondenzTextVorlagenTyp_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TKorrespondenzTextVorlagenTyp_FixedChoice", "Bezeichnung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TKorrespondenzTextVorlagenTyp_FixedChoice", "IsTemplate", "bit", "False");
			DbUtil.CheckColumn(Db, "TKorrespondenzTextVorlagenTyp_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TKorrespondenzTextVorlagenTyp_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TZahlungsverkehrKonto-Tabelle
			DbUtil.CheckTable(Db, "TZahlungsverkehrKonto");
			// TZahlungsverkehrKonto is keyed to TPerson with bDeleteCascade true. It is itself the
			// master of TZahlungsverkehrKontoZusaetze.
			DbUtil.CheckColumn(Db, "TZahlungsverkehrKonto", "ZahlungsverkehrKontoID", "int", true, true);
			DbUtil.CheckColumn(Db, "TZahlungsverkehrKonto", cTouchDate, "smalldatetime");
			ChangingActions.Add(CreateNetworkRefreshChangeColumn(DbUtil, Db, "TZahlungsverkehrKonto"));
			DbUtil.CheckColumn(Db, "TZahlungsverkehrKonto", "PersonID", "int");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrKonto", "ZahlungsverkehrKontoTyp_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrKonto", "Waehrung_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrKonto", "Inhaber", "nvarchar(50)");
			// IBAN (40), BIC (15) and Bank (50) match TPersonEigenHistorie and the prefixed bank
			// columns of TZahlungsverkehrVorgang.
			DbUtil.CheckColumn(Db, "TZahlungsverkehrKonto", "IBAN", "nvarchar(40)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrKonto", "BIC", "nvarchar(15)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrKonto", "MandatsrefNr", "nvarchar(35)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrKonto", "Bank", "nvarchar(50)");
			// BLZ and Konto are nvarchar(20) text rather than numbers, so values with leading
			// zeros keep them.
			DbUtil.CheckColumn(Db, "TZahlungsverkehrKonto", "BLZ", "nvarchar(20)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrKonto", "Konto", "nvarchar(20)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrKonto", "Bezeichnung", "nvarchar(50)");
			Db.SendMessage($"Tabelle {"TZahlungsverkehrKonto"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TZahlungsverkehrKontoTyp_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TZahlungsverkehrKontoTyp_FixedChoice");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrKontoTyp_FixedChoice", "ZahlungsverkehrKontoTyp_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TZahlungsverkehrKontoTyp_FixedChoice", "Bezeichnung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrKontoTyp_FixedChoice", "IsTemplate", "bit", "False");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrKontoTyp_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TZahlungsverkehrKontoTyp_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TZahlungsverkehrKontoZusaetze-Tabelle
			DbUtil.CheckTable(Db, "TZahlungsverkehrKontoZusaetze");
			// One row per account, through a unique FK_ZahlungsverkehrKontoID index.
			DbUtil.CheckColumn(Db, "TZahlungsverkehrKontoZusaetze", "ZahlungsverkehrKontoZusaetzeID", "int", true, true);
			DbUtil.CheckColumn(Db, "TZahlungsverkehrKontoZusaetze", "ZahlungsverkehrKontoID", "int");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrKontoZusaetze", "Freischaltcode", "nvarchar(20)");
			// The seven-argument overload sets the default text "70". The same column in
			// TZahlungsverkehrVorgang has no default. The name contains ü, so any hand-written SQL
			// against it must use that exact spelling.
			DbUtil.CheckColumn(Db, "TZahlungsverkehrKontoZusaetze", "ScheckEinreicherSchlüsselNr", "nvarchar(5)", false, false, "70");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrKontoZusaetze", "VScheckNr", "nvarchar(15)");
			Db.SendMessage($"Tabelle {"TZahlungsverkehrKontoZusaetze"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TZahlungsverkehrVorgang-Tabelle
			DbUtil.CheckTable(Db, "TZahlungsverkehrVorgang");
			// TZahlungsverkehrVorgang is the master of TZahlungsverkehrVorgangDetail and
			// TZahlungsverkehrVorgangZusaetzeNN, which are cleaned and keyed near the end. Its own
			// ZahlungsverkehrKontoID_Eigen and PersonID_Fremd get no key.
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "ZahlungsverkehrVorgangID", "int", true, true);
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", cTouchDate, "smalldatetime");
			ChangingActions.Add(CreateNetworkRefreshChangeColumn(DbUtil, Db, "TZahlungsverkehrVorgang"));
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "ZahlungsverkehrVorgangTyp_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "BenutzerID", "int");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "Waehrung_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "ZahlungsverkehrKontoID_Eigen", "int");
			// The E-prefixed columns come after ZahlungsverkehrKontoID_Eigen and the F-prefixed
			// ones after PersonID_Fremd. Their widths match TZahlungsverkehrKonto and TPerson.
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "EKontoInhaber", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "ENachName", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "EBLZ", "nvarchar(20)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "EKonto", "nvarchar(20)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "EBank", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "EBIC", "nvarchar(15)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "EIBAN", "nvarchar(40)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "PersonID_Fremd", "int");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "FKontoInhaber", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "FAnrede", "nvarchar(30)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "FTitel", "nvarchar(30)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "FVorName", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "FNachName", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "FFirma", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "FZusatz1", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "FZusatz2", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "FPLZ", "nvarchar(10)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "FStrasse", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "FOrt", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "FOrtsTeil", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "FLand", "nvarchar(10)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "FBLZ", "nvarchar(20)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "FKonto", "nvarchar(20)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "FBank", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "FIBAN", "nvarchar(40)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "FBIC", "nvarchar(15)");
			// Datum and Valuta are smalldatetime. Datum gets the ID_Datum index.
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "Datum", "smalldatetime");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "Valuta", "smalldatetime");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "Betrag", "money");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "VScheckNr", "nvarchar(15)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "ScheckEinreicherSchlüsselNr", "nvarchar(5)");
			// Geloescht and Gedruckt both default to "False", but only Geloescht is indexed.
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "Geloescht", "bit", "False");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgang", "Gedruckt", "bit", "False");
			Db.SendMessage($"Tabelle {"TZahlungsverkehrVorgang"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TZahlungsverkehrVorgangTyp_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TZahlungsverkehrVorgangTyp_FixedChoice");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgangTyp_FixedChoice", "ZahlungsverkehrVorgangTyp_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgangTyp_FixedChoice", "Bezeichnung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgangTyp_FixedChoice", "IsTemplate", "bit", "False");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgangTyp_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TZahlungsverkehrVorgangTyp_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TZahlungsverkehrVorgangDetail-Tabelle
			DbUtil.CheckTable(Db, "TZahlungsverkehrVorgangDetail");
			// Several detail rows per TZahlungsverkehrVorgang, each with an int ZeilenNummer.
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgangDetail", "ZahlungsverkehrVorgangDetailID", "int", true, true);
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgangDetail", "ZahlungsverkehrVorgangID", "int");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgangDetail", "ZeilenNummer", "int");
			// VerwendungsZweck is limited to 54 characters per row.
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgangDetail", "VerwendungsZweck", "nvarchar(54)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgangDetail", "Brutto", "money");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgangDetail", "Skonto", "float");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgangDetail", "ScheckNr", "nvarchar(15)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgangDetail", "BLZ", "nvarchar(20)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgangDetail", "Konto", "nvarchar(20)");
			Db.SendMessage($"Tabelle {"TZahlungsverkehrVorgangDetail"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TZahlungsverkehrVorgangZusaetzeNN-Tabelle
			DbUtil.CheckTable(Db, "TZahlungsverkehrVorgangZusaetzeNN");
			// One TZahlungsverkehrVorgangZusaetzeNN row per TZahlungsverkehrVorgang, through a
			// unique FK_ZahlungsverkehrVorgangID index.
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgangZusaetzeNN", "ZahlungsverkehrVorgangZusaetzeNNID", "int", true, true);
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgangZusaetzeNN", "ZahlungsverkehrVorgangID", "int");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgangZusaetzeNN", "Bemerkung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TZahlungsverkehrVorgangZusaetzeNN", "Betrag", "money");
			Db.SendMessage($"Tabelle {"TZahlungsverkehrVorgangZusaetzeNN"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TFreieBerechnungsListe-Tabelle
			DbUtil.CheckTable(Db, "TFreieBerechnungsListe");
			// Its key to TFreieBerechnungsListeDetail is the only one in this method that passes
			// true for bUpdateCascade.
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListe", "FreieBerechnungsListeID", "int", true, true);
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListe", cTouchDate, "smalldatetime");
			ChangingActions.Add(CreateNetworkRefreshChangeColumn(DbUtil, Db, "TFreieBerechnungsListe"));
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListe", "PersonID", "int");
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListe", "FreieBerechnungsListeTyp_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListe", "Beschriftung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListe", "Bezeichnung", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListe", "HeaderDatum", "nvarchar(30)");
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListe", "HeaderBeschreibung", "nvarchar(30)");
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListe", "HeaderAnzahl", "nvarchar(30)");
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListe", "HeaderEinzelpreis", "nvarchar(30)");
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListe", "HeaderFaktor", "nvarchar(30)");
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListe", "HeaderSumme", "nvarchar(30)");
			// The two operator ids carry the suffixes _1 and _2. Neither gets a key to
			// TFreieBerechnungsListeOperator_FixedChoice.
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListe", "FreieBerechnungsListeOperator_FixedChoiceID_1", "int");
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListe", "FreieBerechnungsListeOperator_FixedChoiceID_2", "int");
			// GesamtSumme is float, as are Summe, EinzelPreis and Faktor in the detail table. None
			// of them uses money.
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListe", "GesamtSumme", "float");
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListe", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TFreieBerechnungsListe"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TFreieBerechnungsListeDetail-Tabelle
			DbUtil.CheckTable(Db, "TFreieBerechnungsListeDetail");
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListeDetail", "FreieBerechnungsListeDetailID", "int", true, true);
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListeDetail", "FreieBerechnungsListeID", "int");
			// Datum is nvarchar(50) text here, not a date type, so the database does not check its
			// values as dates.
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListeDetail", "Datum", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListeDetail", "Bezeichnung", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListeDetail", "Anzahl", "float");
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListeDetail", "EinzelPreis", "float");
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListeDetail", "Faktor", "float");
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListeDetail", "Summe", "float");
			Db.SendMessage($"Tabelle {"TFreieBerechnungsListeDetail"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TFreieBerechnungsListeOperator_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TFreieBerechnungsListeOperator_FixedChoice");
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListeOperator_FixedChoice", "FreieBerechnungsListeOperator_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListeOperator_FixedChoice", "Bezeichnung", "nvarchar(20)");
			// Operator holds at most three characters.
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListeOperator_FixedChoice", "Operator", "nvarchar(3)");
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListeOperator_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TFreieBerechnungsListeOperator_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TFreieBerechnungsListeTyp_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TFreieBerechnungsListeTyp_FixedChoice");
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListeTyp_FixedChoice", "FreieBerechnungsListeTyp_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListeTyp_FixedChoice", "Bezeichnung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListeTyp_FixedChoice", "IsTemplate", "bit", "False");
			DbUtil.CheckColumn(Db, "TFreieBerechnungsListeTyp_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TFreieBerechnungsListeTyp_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TKassenBuch-Tabelle
			DbUtil.CheckTable(Db, "TKassenBuch");
			// TKassenBuch is the master of TKassenBuchDetail and TKassenbericht. Both are cleaned
			// and keyed against KassenBuchID near the end.
			DbUtil.CheckColumn(Db, "TKassenBuch", "KassenBuchID", "int", true, true);
			DbUtil.CheckColumn(Db, "TKassenBuch", cTouchDate, "smalldatetime");
			ChangingActions.Add(CreateNetworkRefreshChangeColumn(DbUtil, Db, "TKassenBuch"));
			DbUtil.CheckColumn(Db, "TKassenBuch", "DatumSperrung", "smalldatetime");
			DbUtil.CheckColumn(Db, "TKassenBuch", "Waehrung_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TKassenBuch", "BenutzerID", "int");
			DbUtil.CheckColumn(Db, "TKassenBuch", "PersonID", "int");
			DbUtil.CheckColumn(Db, "TKassenBuch", "KassenBuchTyp_FixedChoiceID", "int");
			// DatumStart is datetime and gets the ID_DatumStart index.
			DbUtil.CheckColumn(Db, "TKassenBuch", "DatumStart", "datetime");
			DbUtil.CheckColumn(Db, "TKassenBuch", "BestandAnfang", "money");
			DbUtil.CheckColumn(Db, "TKassenBuch", "BestandEnde", "money");
			DbUtil.CheckColumn(Db, "TKassenBuch", "Beschriftung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TKassenBuch", "Geloescht", "bit", "False");
			DbUtil.CheckColumn(Db, "TKassenBuch", "PersonEigenHistorieID", "int");
			// The three Offen_ columns are a binary computer id, a smalldatetime and a user id.
			// None of them is indexed.
			DbUtil.CheckColumn(Db, "TKassenBuch", "Offen_ComputerID", "varbinary(50)");
			DbUtil.CheckColumn(Db, "TKassenBuch", "Offen_TimeStamp", "smalldatetime");
			DbUtil.CheckColumn(Db, "TKassenBuch", "Offen_BenutzerID", "int");
			Db.SendMessage($"Tabelle {"TKassenBuch"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TKassenBuchDetail-Tabelle
			DbUtil.CheckTable(Db, "TKassenBuchDetail");
			// Several detail rows per TKassenBuch, through a non-unique FK_KassenBuchID index.
			DbUtil.CheckColumn(Db, "TKassenBuchDetail", "KassenBuchDetailID", "int", true, true);
			DbUtil.CheckColumn(Db, "TKassenBuchDetail", "KassenBuchID", "int");
			DbUtil.CheckColumn(Db, "TKassenBuchDetail", "Datum", "datetime");
			// LaufendeNummer is nvarchar(50) here, unlike the int LaufendeNummer of TKassenbericht
			// and TVorgangEingang.
			DbUtil.CheckColumn(Db, "TKassenBuchDetail", "LaufendeNummer", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TKassenBuchDetail", "Verwendung", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TKassenBuchDetail", "Einnahme", "money");
			DbUtil.CheckColumn(Db, "TKassenBuchDetail", "Ausgabe", "money");
			DbUtil.CheckColumn(Db, "TKassenBuchDetail", "MWSt", "float");
			if (DataBaseUtils.ExistColumn(Db, "TKassenBuchDetail", "Konto") == false)
			{
				// The existing comment notes that this column currently holds the label text,
				// which is why it gets the same nvarchar(255) width as the lookup Bezeichnung
				// columns.
				DbUtil.CheckColumn(Db, "TKassenBuchDetail", "Konto", "nvarchar(255)"); // Enthält aktuell den Bezeichnung
			}
			else
			{
				DbUtil.AlterColumn(Db, "TKassenBuchDetail", "Konto", "nvarchar(255)"); // Enthält aktuell den Bezeichnung
			}
			DbUtil.CheckColumn(Db, "TKassenBuchDetail", "VorgangID", "int");
			// Indexed as FK_KassenBuchDetailID_Initial, and keyed with both cascade flags false.
			DbUtil.CheckColumn(Db, "TKassenBuchDetail", "KassenBuchDetailID_Initial", "int");
			// ZeitStempel is datetime here, finer than the smalldatetime ZeitStempel of TVersion
			// and the license tables.
			DbUtil.CheckColumn(Db, "TKassenBuchDetail", "ZeitStempel", "datetime");
			DbUtil.CheckColumn(Db, "TKassenBuchDetail", "Geloescht", "bit", "False");
			DbUtil.CheckColumn(Db, "TKassenBuchDetail", "BenutzerID", "int");
			DbUtil.CheckColumn(Db, "TKassenBuchDetail", "DatumSperrung", "smalldatetime");
			DbUtil.CheckColumn(Db, "TKassenBuchDetail", "KassenBuchDetailTyp_FixedChoiceID", "int");
			// KassenberichtID gets no index or key toward TKassenbericht in this method.
			DbUtil.CheckColumn(Db, "TKassenBuchDetail", "KassenberichtID", "int");
			Db.SendMessage($"Tabelle {"TKassenBuchDetail"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TKassenBuchDetailTyp_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TKassenBuchDetailTyp_FixedChoice");
			DbUtil.CheckColumn(Db, "TKassenBuchDetailTyp_FixedChoice", "KassenBuchDetailTyp_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TKassenBuchDetailTyp_FixedChoice", "Geloescht", "bit", "False");
			DbUtil.CheckColumn(Db, "TKassenBuchDetailTyp_FixedChoice", "Bezeichnung", "nvarchar(50)");
			Db.SendMessage($"Tabelle {"TKassenBuchDetailTyp_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TKassenBuchKonto_LookUp-Tabelle
			DbUtil.CheckTable(Db, "TKassenBuchKonto_LookUp");
			DbUtil.CheckColumn(Db, "TKassenBuchKonto_LookUp", "KassenBuchKonto_LookUpID", "int", true, true);
			if (DataBaseUtils.ExistColumn(Db, "TKassenBuchKonto_LookUp", "Bezeichnung") == false)
			{
				DbUtil.CheckColumn(Db, "TKassenBuchKonto_LookUp", "Bezeichnung", "nvarchar(255)");
			}
			else
			{
				DbUtil.AlterColumn(Db, "TKassenBuchKonto_LookUp", "Bezeichnung", "nvarchar(255)");
			}
			Db.SendMessage($"Tabelle {"TKassenBuchKonto_LookUp"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TKassenBuchTyp_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TKassenBuchTyp_FixedChoice");
			DbUtil.CheckColumn(Db, "TKassenBuchTyp_FixedChoice", "KassenBuchTyp_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TKassenBuchTyp_FixedChoice", "Bezeichnung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TKassenBuchTyp_FixedChoice", "IsTemplate", "bit", "False");
			DbUtil.CheckColumn(Db, "TKassenBuchTyp_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TKassenBuchTyp_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TKassenBuchVerwendung_LookUp-Tabelle
			DbUtil.CheckTable(Db, "TKassenBuchVerwendung_LookUp");
			DbUtil.CheckColumn(Db, "TKassenBuchVerwendung_LookUp", "KassenBuchVerwendung_LookUpID", "int", true, true);
			if (DataBaseUtils.ExistColumn(Db, "TKassenBuchVerwendung_LookUp", "Bezeichnung") == false)
			{
				DbUtil.CheckColumn(Db, "TKassenBuchVerwendung_LookUp", "Bezeichnung", "nvarchar(255)");
			}
			else
			{
				DbUtil.AlterColumn(Db, "TKassenBuchVerwendung_LookUp", "Bezeichnung", "nvarchar(255)");
			}
			DbUtil.CheckColumn(Db, "TKassenBuchVerwendung_LookUp", "MWSt", "float");
			// Konto is a plain CheckColumn at nvarchar(255) here, while TKassenBuchDetail.Konto
			// uses the create-or-alter pattern.
			DbUtil.CheckColumn(Db, "TKassenBuchVerwendung_LookUp", "Konto", "nvarchar(255)");
			Db.SendMessage($"Tabelle {"TKassenBuchVerwendung_LookUp"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TKassenBuchZaehlprotokollZahlungsmittel_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TKassenBuchZaehlprotokollZahlungsmittel_FixedChoice");
			DbUtil.CheckColumn(Db, "TKassenBuchZaehlprotokollZahlungsmittel_FixedChoice", "KassenBuchZaehlprotokollZahlungsmittel_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TKassenBuchZaehlprotokollZahlungsmittel_FixedChoice", "Bezeichnung", "nvarchar(50)");
			// Wert_EURO is money.
			DbUtil.CheckColumn(Db, "TKassenBuchZaehlprotokollZahlungsmittel_FixedChoice", "Wert_EURO", "money");
			DbUtil.CheckColumn(Db, "TKassenBuchZaehlprotokollZahlungsmittel_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TKassenBuchZaehlprotokollZahlungsmittel_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TKassenbericht-Tabelle
			DbUtil.CheckTable(Db, "TKassenbericht");
			// Several TKassenbericht rows per TKassenBuch, through a non-unique FK_KassenBuchID
			// index. LaufendeNummer is int.
			DbUtil.CheckColumn(Db, "TKassenbericht", "KassenberichtID", "int", true, true);
			DbUtil.CheckColumn(Db, "TKassenbericht", "KassenBuchID", "int");
			DbUtil.CheckColumn(Db, "TKassenbericht", "Datum", "datetime");
			DbUtil.CheckColumn(Db, "TKassenbericht", "DatumSperrung", "smalldatetime");
			DbUtil.CheckColumn(Db, "TKassenbericht", "LaufendeNummer", "int");


			// TZaehlprotokoll-Tabelle
			DbUtil.CheckTable(Db, "TZaehlprotokoll");
			// TZaehlprotokoll gets no cleanup, index or key in this method. KassenberichtID and
			// the Zahlungsmittel id are plain int columns.
			DbUtil.CheckColumn(Db, "TZaehlprotokoll", "ZaehlprotokollID", "int", true, true);
			DbUtil.CheckColumn(Db, "TZaehlprotokoll", "KassenberichtID", "int");
			DbUtil.CheckColumn(Db, "TZaehlprotokoll", "KassenBuchZaehlprotokollZahlungsmittel_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TZaehlprotokoll", "Anzahl", "int");

			// TInventur-Tabelle
			DbUtil.CheckTable(Db, "TInventur");
			// TInventur is the master of TInventurDetail. It carries a touch-date column, a
			// Geloescht index and a key from TPersonEigenHistorie without delete cascade.
			DbUtil.CheckColumn(Db, "TInventur", "InventurID", "int", true, true);
			DbUtil.CheckColumn(Db, "TInventur", "BenutzerID", "int");
			DbUtil.CheckColumn(Db, "TInventur", cTouchDate, "smalldatetime");
			ChangingActions.Add(CreateNetworkRefreshChangeColumn(DbUtil, Db, "TInventur"));
			DbUtil.CheckColumn(Db, "TInventur", "PersonID", "int");
			DbUtil.CheckColumn(Db, "TInventur", "InventurTyp_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TInventur", "Waehrung_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TInventur", "Beschriftung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TInventur", "Bezeichnung", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TInventur", "BetragNettoEKGesamt", "money");
			DbUtil.CheckColumn(Db, "TInventur", "Geloescht", "bit", "False");
			DbUtil.CheckColumn(Db, "TInventur", "PersonEigenHistorieID", "int");
			DbUtil.CheckColumn(Db, "TInventur", "DatumSperrung", "smalldatetime");
			Db.SendMessage($"Tabelle {"TInventur"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TInventurDetail-Tabelle
			DbUtil.CheckTable(Db, "TInventurDetail");
			DbUtil.CheckColumn(Db, "TInventurDetail", "InventurDetailID", "int", true, true);
			DbUtil.CheckColumn(Db, "TInventurDetail", "InventurID", "int");
			// MWSt and the two Bestand columns are float, while PreisEKNetto is money.
			DbUtil.CheckColumn(Db, "TInventurDetail", "MWSt", "float");
			DbUtil.CheckColumn(Db, "TInventurDetail", "Nummer", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TInventurDetail", "Bezeichnung", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TInventurDetail", "PreisEKNetto", "money");
			DbUtil.CheckColumn(Db, "TInventurDetail", "BestandLagerCalculated", "float");
			DbUtil.CheckColumn(Db, "TInventurDetail", "BestandLagerVerified", "float");
			DbUtil.CheckColumn(Db, "TInventurDetail", "LagerOrt_FixedChoiceID", "int");
			Db.SendMessage($"Tabelle {"TInventurDetail"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TInventurTyp_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TInventurTyp_FixedChoice");
			DbUtil.CheckColumn(Db, "TInventurTyp_FixedChoice", "InventurTyp_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TInventurTyp_FixedChoice", "Bezeichnung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TInventurTyp_FixedChoice", "IsTemplate", "bit", "False");
			DbUtil.CheckColumn(Db, "TInventurTyp_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TInventurTyp_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TMenue-Tabelle
			DbUtil.CheckTable(Db, "TMenue");
			// SortCode is varchar(10), the only non-Unicode text column in this method. The other
			// text columns are nvarchar.
			DbUtil.CheckColumn(Db, "TMenue", "MenueID", "int", true, true);
			DbUtil.CheckColumn(Db, "TMenue", "BenutzerID", "int");
			DbUtil.CheckColumn(Db, "TMenue", "PluginID", "int");
			DbUtil.CheckColumn(Db, "TMenue", "Category", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TMenue", "SortCode", "varchar(10)");
			DbUtil.CheckColumn(Db, "TMenue", "Hide", "bit", "False");
			Db.SendMessage($"Tabelle {"TMenue"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TPlugin-Tabelle
			DbUtil.CheckTable(Db, "TPlugin");
			DbUtil.CheckColumn(Db, "TPlugin", "PluginID", "int", true, true);
			// GUID and AssemblyPublicKey are varbinary(50) byte values. UsageAllowed defaults to
			// "False".
			DbUtil.CheckColumn(Db, "TPlugin", "GUID", "varbinary(50)");
			DbUtil.CheckColumn(Db, "TPlugin", "AssemblyPublicKey", "varbinary(50)");
			DbUtil.CheckColumn(Db, "TPlugin", "UsageAllowed", "bit", "False");
			Db.SendMessage($"Tabelle {"TPlugin"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TTableUpdateRequest and its detail table get indexes on TableName,
			// TableUpdateRequestID and ComputerID, but no key between them.
			DbUtil.CheckTable(Db, "TTableUpdateRequest");
			DbUtil.CheckColumn(Db, "TTableUpdateRequest", "TableUpdateRequestID", "int", true, true);
			DbUtil.CheckColumn(Db, "TTableUpdateRequest", "LastChange", "smalldatetime");
			DbUtil.CheckColumn(Db, "TTableUpdateRequest", "TableName", "nvarchar(50)");
			// ComputerID is nvarchar(128) text here, whereas Offen_ComputerID in TKassenBuch is
			// varbinary(50).
			DbUtil.CheckColumn(Db, "TTableUpdateRequest", "ComputerID", "nvarchar(128)");
			Db.SendMessage($"Tabelle {"TTableUpdateRequest"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			DbUtil.CheckTable(Db, "TTableUpdateRequestDetail");
			DbUtil.CheckColumn(Db, "TTableUpdateRequestDetail", "TableUpdateRequestDetailID", "int", true, true);
			DbUtil.CheckColumn(Db, "TTableUpdateRequestDetail", "TableUpdateRequestID", "int");
			DbUtil.CheckColumn(Db, "TTableUpdateRequestDetail", "ComputerID", "nvarchar(128)");
			DbUtil.CheckColumn(Db, "TTableUpdateRequestDetail", "LastCheckDate", "smalldatetime");
			Db.SendMessage($"Tabelle {"TTableUpdateRequestDetail"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// SettingName gets the ID_SettingName index. This table has no key.
			DbUtil.CheckTable(Db, "TSettingUpdateRequest");
			DbUtil.CheckColumn(Db, "TSettingUpdateRequest", "SettingUpdateRequestID", "int", true, true);
			DbUtil.CheckColumn(Db, "TSettingUpdateRequest", "LastChange", "smalldatetime");
			DbUtil.CheckColumn(Db, "TSettingUpdateRequest", "SettingName", "nvarchar(50)");
			Db.SendMessage($"Tabelle {"TSettingUpdateRequest"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			DbUtil.CheckTable(Db, "TSettingsMapping");
			DbUtil.CheckColumn(Db, "TSettingsMapping", "SettingsMappingID", "int", true, true);
			// CallID is nvarchar(100), and the name columns below are nvarchar(50).
			DbUtil.CheckColumn(Db, "TSettingsMapping", "CallID", "nvarchar(100)");
			// SettingsEditorTyp_FixedChoiceID gets no key to TSettingsEditorTyp_FixedChoice.
			DbUtil.CheckColumn(Db, "TSettingsMapping", "SettingsEditorTyp_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TSettingsMapping", "DataSetKey_Name", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TSettingsMapping", "GUI_Name", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TSettingsMapping", "Table_Name", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TSettingsMapping", "SortField_Name", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TSettingsMapping", "Config_Name", "nvarchar(50)");
			Db.SendMessage($"Tabelle {"TSettingsMapping"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			DbUtil.CheckTable(Db, "TSettingsEditorTyp_FixedChoice");
			DbUtil.CheckColumn(Db, "TSettingsEditorTyp_FixedChoice", "SettingsEditorTyp_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TSettingsEditorTyp_FixedChoice", "Bezeichnung", "nvarchar(50)");
			Db.SendMessage($"Tabelle {"TSettingsEditorTyp_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TTagesDruckliste-Tabelle
			DbUtil.CheckTable(Db, "TTagesDruckliste");
			// Carries person ids and a VorgangID but gets only its type index, with no key.
			DbUtil.CheckColumn(Db, "TTagesDruckliste", "TagesDrucklisteID", "int", true, true);
			DbUtil.CheckColumn(Db, "TTagesDruckliste", "TagesDrucklisteTyp_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TTagesDruckliste", "PersonID_Eigen", "int");
			DbUtil.CheckColumn(Db, "TTagesDruckliste", "PersonID_Fremd", "int");
			DbUtil.CheckColumn(Db, "TTagesDruckliste", "VorgangID", "int");
			DbUtil.CheckColumn(Db, "TTagesDruckliste", "Datum", "datetime");
			Db.SendMessage($"Tabelle {"TTagesDruckliste"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TTagesDrucklisteTyp_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TTagesDrucklisteTyp_FixedChoice");
			DbUtil.CheckColumn(Db, "TTagesDrucklisteTyp_FixedChoice", "TagesDrucklisteTyp_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TTagesDrucklisteTyp_FixedChoice", "Bezeichnung", "nvarchar(50)");
			Db.SendMessage($"Tabelle {"TTagesDrucklisteTyp_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TSharedFolder-Tabelle
			DbUtil.CheckTable(Db, "TSharedFolder");
			DbUtil.CheckColumn(Db, "TSharedFolder", "SharedFolderID", "int", true, true);
			// SharedFolderUNC holds paths of up to 255 characters.
			DbUtil.CheckColumn(Db, "TSharedFolder", "SharedFolderUNC", "nvarchar(255)");
			Db.SendMessage($"Tabelle {"TSharedFolder"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TJobDescription-Tabelle
			DbUtil.CheckTable(Db, "TJobDescription");
			// TJobDescription is the master of TJobSchedule and TJobZuordnungVorgang. Both are
			// cleaned and keyed against JobDescriptionID near the end.
			DbUtil.CheckColumn(Db, "TJobDescription", "JobDescriptionID", "int", true, true);
			DbUtil.CheckColumn(Db, "TJobDescription", "Description", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TJobDescription", "MatchCode", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TJobDescription", "DoJobCall", "nvarchar(255)");
			// DoJobArgs and ConfigureJobArgs are image columns beside the 255-character call
			// texts.
			DbUtil.CheckColumn(Db, "TJobDescription", "DoJobArgs", "image");
			DbUtil.CheckColumn(Db, "TJobDescription", "ConfigureJobCall", "nvarchar(255)");
			DbUtil.CheckColumn(Db, "TJobDescription", "ConfigureJobArgs", "image");
			// A null DefaultValue with isNullable true keeps DataID and DataIDTable nullable with
			// no default. Both get their own search index.
			DbUtil.CheckColumn(Db, "TJobDescription", "DataID", "int", null, true);
			DbUtil.CheckColumn(Db, "TJobDescription", "DataIDTable", "nvarchar(255)", null, true);
			DbUtil.CheckColumn(Db, "TJobDescription", "JobType", "int");
			// The five date columns are datetime. ActivationDate, EndDate and LastExecuted are
			// indexed, while StartDate and FirstExecuted are not.
			DbUtil.CheckColumn(Db, "TJobDescription", "ActivationDate", "datetime");
			DbUtil.CheckColumn(Db, "TJobDescription", "StartDate", "datetime");
			DbUtil.CheckColumn(Db, "TJobDescription", "EndDate", "datetime");
			DbUtil.CheckColumn(Db, "TJobDescription", "FirstExecuted", "datetime");
			DbUtil.CheckColumn(Db, "TJobDescription", "LastExecuted", "datetime");
			DbUtil.CheckColumn(Db, "TJobDescription", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TJobDescription"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TJobSchedule-Tabelle
			DbUtil.CheckTable(Db, "TJobSchedule");
			// Several schedule rows per TJobDescription row, through a non-unique
			// FK_JobDescriptionID index.
			DbUtil.CheckColumn(Db, "TJobSchedule", "JobScheduleID", "int", true, true);
			DbUtil.CheckColumn(Db, "TJobSchedule", "JobDescriptionID", "int");
			// Day and Month are tinyint (0 to 255), and Year is smallint (up to 32767).
			DbUtil.CheckColumn(Db, "TJobSchedule", "Day", "tinyint");
			DbUtil.CheckColumn(Db, "TJobSchedule", "Month", "tinyint");
			DbUtil.CheckColumn(Db, "TJobSchedule", "Year", "smallint");
			Db.SendMessage($"Tabelle {"TJobSchedule"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TJobZuordnungVorgang-Tabelle
			DbUtil.CheckTable(Db, "TJobZuordnungVorgang");
			// VorgangID gets a unique index named ID_Day and later a non-unique FK_VorgangID. The
			// unique one limits each Vorgang to one row here.
			DbUtil.CheckColumn(Db, "TJobZuordnungVorgang", "JobZuordnungVorgangID", "int", true, true);
			DbUtil.CheckColumn(Db, "TJobZuordnungVorgang", "JobDescriptionID", "int");
			DbUtil.CheckColumn(Db, "TJobZuordnungVorgang", "VorgangID", "int");
			DbUtil.CheckColumn(Db, "TJobZuordnungVorgang", "ExecutionDate", "datetime");
			DbUtil.CheckColumn(Db, "TJobZuordnungVorgang", "ScheduledDate", "datetime");
			Db.SendMessage($"Tabelle {"TJobZuordnungVorgang"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TFahrzeug
			DbUtil.CheckTable(Db, "TFahrzeug");
			// TFahrzeug gets a touch-date column and search indexes on FIN, KFZKennzeichen, HSN,
			// TSN, Erstzulassung, HUAU, LetzterService and Geloescht.
			DbUtil.CheckColumn(Db, "TFahrzeug", "FahrzeugID", "int", true, true);
			DbUtil.CheckColumn(Db, "TFahrzeug", cTouchDate, "smalldatetime");
			ChangingActions.Add(CreateNetworkRefreshChangeColumn(DbUtil, Db, "TFahrzeug"));
			DbUtil.CheckColumn(Db, "TFahrzeug", "FahrzeugTyp_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TFahrzeug", "FahrzeugHersteller_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TFahrzeug", "FahrzeugModellbezeichnung_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TFahrzeug", "KFZKennzeichen", "nvarchar(12)");
			DbUtil.CheckColumn(Db, "TFahrzeug", "FIN", "nvarchar(17)");
			// HSN holds four characters and TSN eight.
			DbUtil.CheckColumn(Db, "TFahrzeug", "HSN", "nvarchar(4)");
			DbUtil.CheckColumn(Db, "TFahrzeug", "TSN", "nvarchar(8)");
			DbUtil.CheckColumn(Db, "TFahrzeug", "Erstzulassung", "smalldatetime");
			DbUtil.CheckColumn(Db, "TFahrzeug", "HUAU", "smalldatetime");
			DbUtil.CheckColumn(Db, "TFahrzeug", "LetzterService", "smalldatetime");
			DbUtil.CheckColumn(Db, "TFahrzeug", "Laufleistung", "float");
			// The column name matches the key of TArtikelEinheit_FixedChoice, but no key to that
			// table is set.
			DbUtil.CheckColumn(Db, "TFahrzeug", "ArtikelEinheit_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TFahrzeug", "Bemerkung", "nvarchar(MAX)");
			DbUtil.CheckColumn(Db, "TFahrzeug", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TFahrzeug"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TFahrzeugTyp_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TFahrzeugTyp_FixedChoice");
			DbUtil.CheckColumn(Db, "TFahrzeugTyp_FixedChoice", "FahrzeugTyp_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TFahrzeugTyp_FixedChoice", "Bezeichnung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TFahrzeugTyp_FixedChoice", "Kuerzel", "nvarchar(3)");
			DbUtil.CheckColumn(Db, "TFahrzeugTyp_FixedChoice", "IsTemplate", "bit", "False");
			DbUtil.CheckColumn(Db, "TFahrzeugTyp_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TFahrzeugTyp_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TFahrzeugHersteller_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TFahrzeugHersteller_FixedChoice");
			DbUtil.CheckColumn(Db, "TFahrzeugHersteller_FixedChoice", "FahrzeugHersteller_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TFahrzeugHersteller_FixedChoice", "Bezeichnung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TFahrzeugHersteller_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TFahrzeugHersteller_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TFahrzeugModellbezeichnung_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TFahrzeugModellbezeichnung_FixedChoice");
			DbUtil.CheckColumn(Db, "TFahrzeugModellbezeichnung_FixedChoice", "FahrzeugModellbezeichnung_FixedChoiceID", "int", true, true);
			// Bezeichnung is nvarchar(100) here, wider than the 50 of
			// TFahrzeugHersteller_FixedChoice.
			DbUtil.CheckColumn(Db, "TFahrzeugModellbezeichnung_FixedChoice", "Bezeichnung", "nvarchar(100)");
			DbUtil.CheckColumn(Db, "TFahrzeugModellbezeichnung_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TFahrzeugModellbezeichnung_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);



			// TReifen-Tabelle
			DbUtil.CheckTable(Db, "TReifen");
			// TReifen allows several rows per TFahrzeug row. It is cleaned against TFahrzeug and
			// keyed to it with bDeleteCascade true.
			DbUtil.CheckColumn(Db, "TReifen", "ReifenID", "int", true, true);
			DbUtil.CheckColumn(Db, "TReifen", "FahrzeugID", "int");
			DbUtil.CheckColumn(Db, "TReifen", "LagerOrt_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TReifen", "DOT", "smallint");
			if (DataBaseUtils.ExistColumn(Db, "TReifen", "Groesse") == false)
			{
				DbUtil.CheckColumn(Db, "TReifen", "Groesse", "nvarchar(100)");
			}
			else
			{
				DbUtil.AlterColumn(Db, "TReifen", "Groesse", "nvarchar(100)");
			}
			// Profiltiefe is float. The four choice ids after it get no keys.
			DbUtil.CheckColumn(Db, "TReifen", "Profiltiefe", "float");
			DbUtil.CheckColumn(Db, "TReifen", "ReifenHersteller_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TReifen", "ReifenTyp_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TReifen", "ReifenEinsatzart_FixedChoiceID", "int");
			DbUtil.CheckColumn(Db, "TReifen", "ReifenPosition_FixedChoiceID", "int");
			Db.SendMessage($"Tabelle {"TReifen"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TReifenHersteller_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TReifenHersteller_FixedChoice");
			DbUtil.CheckColumn(Db, "TReifenHersteller_FixedChoice", "ReifenHersteller_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TReifenHersteller_FixedChoice", "Bezeichnung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TReifenHersteller_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TReifenHersteller_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TReifenTyp_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TReifenTyp_FixedChoice");
			DbUtil.CheckColumn(Db, "TReifenTyp_FixedChoice", "ReifenTyp_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TReifenTyp_FixedChoice", "Bezeichnung", "nvarchar(50)");
			DbUtil.CheckColumn(Db, "TReifenTyp_FixedChoice", "Geloescht", "bit", "False");
			Db.SendMessage($"Tabelle {"TReifenTyp_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TReifenEinsatzart_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TReifenEinsatzart_FixedChoice");
			DbUtil.CheckColumn(Db, "TReifenEinsatzart_FixedChoice", "ReifenEinsatzart_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TReifenEinsatzart_FixedChoice", "Bezeichnung", "nvarchar(50)");
			Db.SendMessage($"Tabelle {"TReifenEinsatzart_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// TReifenPosition_FixedChoice-Tabelle
			DbUtil.CheckTable(Db, "TReifenPosition_FixedChoice");
			DbUtil.CheckColumn(Db, "TReifenPosition_FixedChoice", "ReifenPosition_FixedChoiceID", "int", true, true);
			DbUtil.CheckColumn(Db, "TReifenPosition_FixedChoice", "Bezeichnung", "nvarchar(50)");
			Db.SendMessage($"Tabelle {"TReifenPosition_FixedChoice"} wurde überprüft bzw. erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// This is the first Go, called once every table and column check has been issued. The
			// deferred actions and the views, indexes and keys that follow all come after it.
			DbUtil.Go();

			// BackTrigger hinzufügen
			EnsureNetworkRefreshProcedures(DbUtil, Db);

			// Go runs after every single deferred action, so each table's change completes before
			// the next table's action starts.
			foreach (var aItteratingAction in ChangingActions)
			{
				// There are fifteen actions, each returned by CreateNetworkRefreshChangeColumn for
				// one table, in the order the tables were checked: TPerson first and TFahrzeug
				// last. If one action throws, the foreach stops and the later actions do not run.
				aItteratingAction.Invoke();
				DbUtil.Go();
			}

			// "A_Umsaetze_DatumBuchung"
			#region "A_Umsaetze_DatumBuchung"

			DbUtil.CheckView(Db, "A_Umsaetze_DatumBuchung", "SELECT TVorgangDatum.VorgangID, TVorgangDatum.Datum, TVorgangDatum.VorgangDatumTyp_FixedChoiceID FROM TVorgangDatum WHERE (((TVorgangDatum.VorgangDatumTyp_FixedChoiceID) Is Null Or (TVorgangDatum.VorgangDatumTyp_FixedChoiceID)=4)) GROUP BY TVorgangDatum.VorgangID, TVorgangDatum.Datum, TVorgangDatum.VorgangDatumTyp_FixedChoiceID");

			#endregion

			#region "A_Umsaetze_Paragraph13b"

			// This name, A_TeilzahlungenSummen and A_VorgangSummen are passed to DeleteTable on
			// every run. That leaves A_Umsaetze_DatumBuchung as the only A_ object this method
			// checks into place.
			DbUtil.DeleteTable(Db, "A_Umsaetze_Paragraph13b");

			#endregion

			#region "A_TeilzahlungenSummen"

			DbUtil.DeleteTable(Db, "A_TeilzahlungenSummen");

			#endregion

			#region "A_VorgangSummen"

			DbUtil.DeleteTable(Db, "A_VorgangSummen");

			#endregion

			// Suchindizes erzeugen
			DbUtil.CheckIndex(Db, "TZahlungsverkehrVorgang", "ZahlungsverkehrVorgangTyp_FixedChoiceID", "ID_ZahlungsverkehrVorgangTyp_FixedChoiceID", false);
			// Most FixedChoice type columns get a non-unique index named ID_ plus the column name.
			// These names repeat across tables: for example, ID_PersonTyp_FixedChoiceID exists on
			// both TPerson and TPersonNummer.
			DbUtil.CheckIndex(Db, "TFreieBerechnungsListe", "FreieBerechnungsListeTyp_FixedChoiceID", "ID_FreieBerechnungsListeTyp_FixedChoiceID", false);
			DbUtil.CheckIndex(Db, "TKassenBuch", "KassenBuchTyp_FixedChoiceID", "ID_KassenBuchTyp_FixedChoiceID", false);
			DbUtil.CheckIndex(Db, "TPerson", "PersonTyp_FixedChoiceID", "ID_PersonTyp_FixedChoiceID", false);
			DbUtil.CheckIndex(Db, "TKassenBuchDetail", "KassenBuchDetailTyp_FixedChoiceID", "ID_KassenBuchDetailTyp_FixedChoiceID", false);
			DbUtil.CheckIndex(Db, "TVorgangNummer", "VorgangTyp_FixedChoiceID", "ID_VorgangTyp_FixedChoiceID", false);
			DbUtil.CheckIndex(Db, "TPersonNummer", "PersonTyp_FixedChoiceID", "ID_PersonTyp_FixedChoiceID", false);
			DbUtil.CheckIndex(Db, "TVorgangEingang", "VorgangEingangTyp_FixedChoiceID", "ID_VorgangEingangTyp_FixedChoiceID", false);
			DbUtil.CheckIndex(Db, "TInventur", "InventurTyp_FixedChoiceID", "ID_InventurTyp_FixedChoiceID", false);
			DbUtil.CheckIndex(Db, "TVorgangEingangZusaetze", "VorgangEingangZusaetzeTyp_FixedChoiceID", "ID_VorgangEingangZusaetzeTyp_FixedChoiceID", false);
			DbUtil.CheckIndex(Db, "TPersonAdresse", "PersonAdresseTyp_FixedChoiceID", "ID_PersonAdresseTyp_FixedChoiceID", false);
			DbUtil.CheckIndex(Db, "TTagesDruckliste", "TagesDrucklisteTyp_FixedChoiceID", "ID_TagesDrucklisteTyp_FixedChoiceID", false);
			DbUtil.CheckIndex(Db, "TKorrespondenz", "KorrespondenzTyp_FixedChoiceID", "ID_KorrespondenzTyp_FixedChoiceID", false);
			DbUtil.CheckIndex(Db, "TVorgangZusaetze", "VorgangZusaetzeTyp_FixedChoiceID", "ID_VorgangZusaetzeTyp_FixedChoiceID", false);
			DbUtil.CheckIndex(Db, "TKorrespondenzTextVorlagen", "KorrespondenzTextVorlagenTyp_FixedChoiceID", "ID_KorrespondenzTextVorlagenTyp_FixedChoiceID", false);
			DbUtil.CheckIndex(Db, "TZahlungsverkehrKonto", "ZahlungsverkehrKontoTyp_FixedChoiceID", "ID_ZahlungsverkehrKontoTyp_FixedChoiceID", false);
			// A composite index: the column list is passed as one comma-separated string, and the
			// column order in that string is the index key order.
			DbUtil.CheckIndex(Db, "TPerson", "NachName, PLZ, Strasse", "ID_NachName_PLZ_Strasse", false);
			DbUtil.CheckIndex(Db, "TPerson", "Firma, PLZ", "ID_Firma_PLZ", false);
			DbUtil.CheckIndex(Db, "TPerson", "Geloescht", "ID_Geloescht", false);
			// Seven of the fifteen touch-date tables get this index, and each copy is named
			// ID_TouchDate.
			DbUtil.CheckIndex(Db, "TPerson", cTouchDate, "ID_TouchDate", false);
			DbUtil.CheckIndex(Db, "TPersonEigenHistorie", cTouchDate, "ID_TouchDate", false);
			// Non-unique, so two TArtikel rows may share a Nummer.
			DbUtil.CheckIndex(Db, "TArtikel", "Nummer", "ID_Nummer", false);
			DbUtil.CheckIndex(Db, "TArtikel", "ArtikelTyp_FixedChoiceID", "ID_ArtikelTyp_FixedChoiceID", false);
			DbUtil.CheckIndex(Db, "TArtikelGruppe_FixedChoice", "Geloescht", "ID_Geloescht", false);
			// TVorgang gets the most search indexes of any table here. They cover number, date,
			// Firma with PLZ, PersonNummer, Geloescht, touch date, user, currency, both person
			// ids, type, Land and status.
			DbUtil.CheckIndex(Db, "TVorgang", "VorgangNummer", "ID_VorgangNummer", false);
			DbUtil.CheckIndex(Db, "TVorgang", "Datum", "ID_Datum", false);
			DbUtil.CheckIndex(Db, "TVorgang", "Firma, PLZ", "ID_Firma_PLZ", false);
			DbUtil.CheckIndex(Db, "TVorgang", "PersonNummer", "ID_PersonNummer", false);
			DbUtil.CheckIndex(Db, "TVorgang", "Geloescht", "ID_Geloescht", false);
			DbUtil.CheckIndex(Db, "TVorgang", cTouchDate, "ID_TouchDate", false);
			DbUtil.CheckIndex(Db, "TVorgang", "BenutzerID", "ID_BenutzerID", false);
			DbUtil.CheckIndex(Db, "TVorgang", "Waehrung_FixedChoiceID", "ID_Waehrung_FixedChoiceID", false);
			DbUtil.CheckIndex(Db, "TVorgang", "PersonID_Eigen", "ID_PersonID_Eigen", false);
			DbUtil.CheckIndex(Db, "TVorgang", "PersonID_Fremd", "ID_PersonID_Fremd", false);
			DbUtil.CheckIndex(Db, "TVorgang", "VorgangTyp_FixedChoiceID", "ID_VorgangTyp_FixedChoiceID", false);
			DbUtil.CheckIndex(Db, "TVorgang", "Land", "ID_Land", false);
			DbUtil.CheckIndex(Db, "TVorgang", "VorgangStatus_FixedChoiceID", "ID_VorgangStatus_FixedChoiceID", false);
			DbUtil.CheckIndex(Db, "TVorgangDetail", "ArtikelID", "ID_ArtikelID", false);
			DbUtil.CheckIndex(Db, "TVorgangDetail", "VorgangDetailTyp_FixedChoiceID", "ID_VorgangDetailTyp_FixedChoiceID", false);
			DbUtil.CheckIndex(Db, "TVorgangZusaetzeVerfuegbarFuerVorgangTyp", "VorgangTyp_FixedChoiceID", "ID_VorgangTyp_FixedChoiceID", false);
			DbUtil.CheckIndex(Db, "TVorgangZusaetzeVerfuegbarFuerVorgangTyp", "VorgangZusaetzeTyp_FixedChoiceID", "ID_VorgangZusaetzeTyp_FixedChoiceID", false);
			DbUtil.CheckIndex(Db, "TVorgangTyp_FixedChoice", "IsTemplate", "ID_IsTemplate", false);
			DbUtil.CheckIndex(Db, "TVorgangEingang", "RechnungsNummer", "ID_RechnungsNummer", false);
			DbUtil.CheckIndex(Db, "TVorgangEingang", "BuchungsDatum", "ID_BuchungsDatum", false);
			DbUtil.CheckIndex(Db, "TVorgangEingang", "Geloescht", "ID_Geloescht", false);
			DbUtil.CheckIndex(Db, "TVorgangEingangZusaetzeVerfuegbarFuerVorgangTyp", "VorgangEingangTyp_FixedChoiceID", "ID_VorgangEingangTyp_FixedChoiceID", false);
			DbUtil.CheckIndex(Db, "TVorgangEingangZusaetzeVerfuegbarFuerVorgangTyp", "VorgangEingangZusaetzeTyp_FixedChoiceID", "ID_VorgangEingangZusaetzeTyp_FixedChoiceID", false);
			DbUtil.CheckIndex(Db, "TVorgangLieferAdresse", "Land", "ID_Land", false);
			// This is unique, so each Vorgang can have at most one Bemerkung row.
			DbUtil.CheckIndex(Db, "TVorgangBemerkung", "VorgangID", "ID_VorgangID", true);
			DbUtil.CheckIndex(Db, "TVorgangHistorie", "Geloescht", "ID_Geloescht", false);
			DbUtil.CheckIndex(Db, "TVorgangHistorie", "PersonID", "ID_PersonID", false);
			DbUtil.CheckIndex(Db, "TVorgangHistorie", "PersonID_Fremd", "ID_PersonID_Fremd", false);
			DbUtil.CheckIndex(Db, "TVorgangHistorie", cTouchDate, "ID_TouchDate", false);
			DbUtil.CheckIndex(Db, "TKorrespondenz", "Datum", "ID_Datum", false);
			DbUtil.CheckIndex(Db, "TKorrespondenz", "Geloescht", "ID_Geloescht", false);
			DbUtil.CheckIndex(Db, "TKorrespondenz", "KorrespondenzTyp_FixedChoiceID", "ID_KorrespondenzTyp_FixedChoiceID", false);
			DbUtil.CheckIndex(Db, "TKorrespondenzTextVorlagen", "Geloescht", "ID_Geloescht", false);
			DbUtil.CheckIndex(Db, "TKorrespondenzTextVorlagen", "SchluesselWorte", "ID_SchluesselWorte", false);
			DbUtil.CheckIndex(Db, "TInventur", cTouchDate, "ID_TouchDate", false);
			DbUtil.CheckIndex(Db, "TInventur", "Geloescht", "ID_Geloescht", false);
			DbUtil.CheckIndex(Db, "TKassenBuch", "DatumStart", "ID_DatumStart", false);
			// The Geloescht index on TKassenBuch is named ID_TKassenBuch, not ID_Geloescht as on
			// the other tables.
			DbUtil.CheckIndex(Db, "TKassenBuch", "Geloescht", "ID_TKassenBuch", false);
			DbUtil.CheckIndex(Db, "TZahlungsverkehrVorgang", "Datum", "ID_Datum", false);
			DbUtil.CheckIndex(Db, "TZahlungsverkehrVorgang", "Geloescht", "ID_Geloescht", false);
			DbUtil.CheckIndex(Db, "TZahlungsverkehrVorgang", cTouchDate, "ID_TouchDate", false);
			DbUtil.CheckIndex(Db, "TFreieBerechnungsListe", cTouchDate, "ID_TouchDate", false);
			DbUtil.CheckIndex(Db, "TFreieBerechnungsListe", "Geloescht", "ID_Geloescht", false);
			DbUtil.CheckIndex(Db, "TTableUpdateRequest", "TableName", "ID_TableName", false);
			DbUtil.CheckIndex(Db, "TSettingUpdateRequest", "SettingName", "ID_SettingName", false);
			DbUtil.CheckIndex(Db, "TConfigAccessLevelKeys", "UserID", "ID_UserID", false);
			DbUtil.CheckIndex(Db, "TConfigAccessLevelKeys", "ComputerProfileID", "ID_ComputerProfileID", false);
			DbUtil.CheckIndex(Db, "TConfigAccessLevelKeys", "SecurityLevel", "ID_SecurityLevel", false);
			DbUtil.CheckIndex(Db, "TConfigAccessLevelKeys", "CompanyKeyHash", "ID_CompanyKeyHash", false);
			DbUtil.CheckIndex(Db, "TTableUpdateRequestDetail", "TableUpdateRequestID", "ID_TableUpdateRequestID", false);
			DbUtil.CheckIndex(Db, "TTableUpdateRequestDetail", "ComputerID", "ID_ComputerID", false);
			DbUtil.CheckIndex(Db, "TConfigAccessString", "AccessString", "ID_AccessString", false);
			// ConfigAccessLevelKeysID is indexed here but never keyed to TConfigAccessLevelKeys in
			// this method.
			DbUtil.CheckIndex(Db, "TConfigData", "ConfigAccessLevelKeysID", "ID_ConfigAccessLevelKeysID", false);
			DbUtil.CheckIndex(Db, "TConfigData", "VersionMajor", "ID_VersionMajor", false);
			DbUtil.CheckIndex(Db, "TConfigData", "VersionMinor", "ID_VersionMinor", false);
			// Merges duplicate access strings. The query sorts by AccessString and then by ID, so
			// the first row of each run of equal strings has the lowest ID and becomes the
			// survivor. For rows ("A",3), ("A",7), ("B",5), the TConfigData rows that point at 7
			// are moved to 3, and "B" starts a new run with 5 as its survivor.
			string SQL = "SELECT TConfigAccessString.AccessString, TConfigAccessString.ConfigAccessStringID FROM TConfigAccessString ORDER BY TConfigAccessString.AccessString, TConfigAccessString.ConfigAccessStringID;";
			// DT is assigned here and passed to FillTable by value, so the null test below always
			// holds. An empty table skips the loop, and the orphan delete still runs.
			System.Data.DataTable DT = new System.Data.DataTable();
			Db.FillTable(DT, SQL);
			// An empty LastValue marks that no survivor has been chosen yet.
			string LastValue = string.Empty;
			string ActualValue = string.Empty;
			// The -1 start value is never written anywhere. A row always sets LastRecord before
			// the UPDATE branch can use it, because that branch needs a non-empty LastValue.
			int LastRecord = -1;
			int ActualRecord = -1;
			if (DT != null && DT.Rows.Count > 0)
			{
				for (int I = 0; I < DT.Rows.Count; I++)
				{
					ActualValue = DT.Rows[I]["AccessString"].ToString();
					// The (int) cast unboxes the value and needs a boxed Int32, which the int key
					// column supplies.
					ActualRecord = (int)DT.Rows[I]["ConfigAccessStringID"];
					// The first row read starts the first run. From then on, a row with the same
					// string as the current survivor is folded into it, and any other string
					// starts a new run.
					if (LastValue == string.Empty)
					{
						// A NULL AccessString reads as an empty string through ToString, the same
						// as an empty one. Each such row re-enters this branch and replaces the
						// survivor, so rows with NULL or empty strings are never merged into one
						// another.
						LastValue = ActualValue;
						LastRecord = ActualRecord;
					}
					else if (LastValue == ActualValue)
					{
						//'Datensätze anhängen
						SQL = string.Format("UPDATE TConfigData SET TConfigData.ConfigAccessStringID = {0} WHERE (((TConfigData.ConfigAccessStringID)={1}));", LastRecord, ActualRecord);
						// Only the TConfigData references move here. The duplicate
						// TConfigAccessString row stays until the orphan delete below removes it.
						Db.ExecuteQueryExt(SQL);
					}
					else
					{
						LastValue = ActualValue;
						LastRecord = ActualRecord;
					}
				}
			}
			// Deletes every access string that no TConfigData row references. That covers the
			// duplicates just merged and any string that was already unused.
			SQL = "DELETE FROM TConfigAccessString WHERE TConfigAccessString.ConfigAccessStringID IN(SELECT TConfigAccessString.ConfigAccessStringID FROM TConfigAccessString LEFT JOIN TConfigData ON TConfigAccessString.ConfigAccessStringID = TConfigData.ConfigAccessStringID WHERE TConfigData.ConfigAccessStringID IS NULL);";
			// Runs even when DT held no rows, so unreferenced access strings are removed on every
			// call.
			Db.ExecuteQueryExt(SQL);

			// The unique index on AccessString can only be built after the merge and delete above
			// have left one row per string. The non-unique index of the same name was checked
			// earlier, before the duplicates were resolved.
			DbUtil.CheckIndex(Db, "TConfigAccessString", "AccessString", "ID_AccessString", true);

			// The TFahrzeug and TVorgangFahrzeug indexes mirror each other on FIN, KFZKennzeichen,
			// Erstzulassung and LetzterService. Only TFahrzeug adds HSN, TSN, HUAU and Geloescht.
			DbUtil.CheckIndex(Db, "TFahrzeug", "FIN", "ID_FIN", false);
			DbUtil.CheckIndex(Db, "TFahrzeug", "KFZKennzeichen", "ID_KFZKennzeichen", false);
			DbUtil.CheckIndex(Db, "TFahrzeug", "HSN", "ID_HSN", false);
			DbUtil.CheckIndex(Db, "TFahrzeug", "TSN", "ID_TSN", false);
			DbUtil.CheckIndex(Db, "TFahrzeug", "Erstzulassung", "ID_Erstzulassung", false);
			DbUtil.CheckIndex(Db, "TFahrzeug", "HUAU", "ID_HUAU", false);
			DbUtil.CheckIndex(Db, "TFahrzeug", "LetzterService", "ID_LetzterService", false);
			DbUtil.CheckIndex(Db, "TFahrzeug", "Geloescht", "ID_Geloescht", false);
			DbUtil.CheckIndex(Db, "TVorgangFahrzeug", "FIN", "ID_FIN", false);
			DbUtil.CheckIndex(Db, "TVorgangFahrzeug", "KFZKennzeichen", "ID_KFZKennzeichen", false);
			DbUtil.CheckIndex(Db, "TVorgangFahrzeug", "Erstzulassung", "ID_Erstzulassung", false);
			DbUtil.CheckIndex(Db, "TVorgangFahrzeug", "LetzterService", "ID_LetzterService", false);
			// DataIDTable and DataID are indexed separately, not as one composite index.
			DbUtil.CheckIndex(Db, "TJobDescription", "DataIDTable", "ID_DataIDTable", false);
			DbUtil.CheckIndex(Db, "TJobDescription", "DataID", "ID_DataID", false);
			DbUtil.CheckIndex(Db, "TJobDescription", "JobType", "ID_JobType", false);
			DbUtil.CheckIndex(Db, "TJobDescription", "ActivationDate", "ID_ActivationDate", false);
			DbUtil.CheckIndex(Db, "TJobDescription", "EndDate", "ID_EndDate", false);
			DbUtil.CheckIndex(Db, "TJobDescription", "LastExecuted", "ID_LastExecuted", false);
			DbUtil.CheckIndex(Db, "TJobDescription", "MatchCode", "ID_MatchCode", false);
			DbUtil.CheckIndex(Db, "TJobSchedule", "JobDescriptionID", "ID_JobDescriptionID", false);
			// Day, Month and Year are bracketed because they are reserved words in SQL.
			DbUtil.CheckIndex(Db, "TJobSchedule", "[Day]", "ID_Day", false);
			DbUtil.CheckIndex(Db, "TJobSchedule", "[Month]", "ID_Month", false);
			DbUtil.CheckIndex(Db, "TJobSchedule", "[Year]", "ID_Year", false);
			DbUtil.CheckIndex(Db, "TJobZuordnungVorgang", "JobDescriptionID", "ID_JobDescriptionID", false);
			// This unique index on VorgangID shares its name with the [Day] index of TJobSchedule,
			// which is on another table. ExecutionDate and ScheduledDate likewise take ID_Month
			// and ID_Year.
			DbUtil.CheckIndex(Db, "TJobZuordnungVorgang", "VorgangID", "ID_Day", true);
			DbUtil.CheckIndex(Db, "TJobZuordnungVorgang", "ExecutionDate", "ID_Month", false);
			DbUtil.CheckIndex(Db, "TJobZuordnungVorgang", "ScheduledDate", "ID_Year", false);

			// Sent once after all the index checks, regardless of their results.
			Db.SendMessage("Suchindizes wurden erzeugt", SolutionName, Helpers.KitMessageType.Success);

			// 'Datensätze die ID nicht mehr existieren festlegen
			CleanLostDetails(Db, "TArtikel", "ArtikelID", new[] { "TArtikelBestand", "TArtikelEinkauf", "TArtikelGruppenZuordnung", "TArtikelPreisVK", "TArtikelZusaetze" });
			// Unique here, so an article can have at most one TArtikelBestand row. TArtikelEinkauf
			// and TArtikelZusaetze are likewise one per article, while group assignments, sale
			// prices and set details allow several rows.
			DbUtil.CheckIndex(Db, "TArtikelBestand", "ArtikelID", "FK_ArtikelID", true);
			// The five-argument form passes bDeleteCascade true and leaves bUpdateCascade at its
			// default of false, as most keys here do.
			DbUtil.CheckForeignKey(Db, "TArtikel", "ArtikelID", "TArtikelBestand", "ArtikelID", true);
			DbUtil.CheckIndex(Db, "TArtikelEinkauf", "ArtikelID", "FK_ArtikelID", true);
			DbUtil.CheckForeignKey(Db, "TArtikel", "ArtikelID", "TArtikelEinkauf", "ArtikelID", true);
			DbUtil.CheckIndex(Db, "TArtikelGruppenZuordnung", "ArtikelID", "FK_ArtikelID", false);
			DbUtil.CheckForeignKey(Db, "TArtikel", "ArtikelID", "TArtikelGruppenZuordnung", "ArtikelID", true);
			DbUtil.CheckIndex(Db, "TArtikelPreisVK", "ArtikelID", "FK_ArtikelID", false);
			DbUtil.CheckForeignKey(Db, "TArtikel", "ArtikelID", "TArtikelPreisVK", "ArtikelID", true);
			DbUtil.CheckIndex(Db, "TArtikelSetDetail", "ArtikelID_Kopf", "FK_ArtikelID_Kopf", false);
			// The key column ArtikelID_Kopf differs in name from the master's ArtikelID.
			// TArtikelSetDetail was not in the cleanup list above.
			DbUtil.CheckForeignKey(Db, "TArtikel", "ArtikelID", "TArtikelSetDetail", "ArtikelID_Kopf", true);
			DbUtil.CheckIndex(Db, "TArtikelZusaetze", "ArtikelID", "FK_ArtikelID", true);
			DbUtil.CheckForeignKey(Db, "TArtikel", "ArtikelID", "TArtikelZusaetze", "ArtikelID", true);

			CleanLostDetails(Db, "TFreieBerechnungsListe", "FreieBerechnungsListeID", new[] { "TFreieBerechnungsListeDetail" });
			DbUtil.CheckIndex(Db, "TFreieBerechnungsListeDetail", "FreieBerechnungsListeID", "FK_FreieBerechnungsListeID", false);
			DbUtil.CheckForeignKey(Db, "TFreieBerechnungsListe", "FreieBerechnungsListeID", "TFreieBerechnungsListeDetail", "FreieBerechnungsListeID", true, true);

			// TKorrespondenz references the person through PersonID_Fremd, so it is cleaned in a
			// separate call that names that column.
			CleanLostDetails(Db, "TPerson", "PersonID", new[] { "TPersonAdresse", "TPersonEigenZusaetze", "TPersonFremdZusaetze", "TPersonGruppenZuordnung", "TPersonKommunikationsDaten", "TPersonNummer", "TPersonRelationZuPerson", "TVorgangNummer", "TZahlungsverkehrKonto", "TEMailSettings", "TPersonFahrzeug" });
			// The fifth argument names the detail column when it differs from the master key. The
			// other calls leave it out because their detail column carries the key's own name.
			CleanLostDetails(Db, "TPerson", "PersonID", new[] { "TKorrespondenz" }, "PersonID_Fremd");
			DbUtil.CheckIndex(Db, "TPersonAdresse", "PersonID", "FK_PersonID", true);
			DbUtil.CheckForeignKey(Db, "TPerson", "PersonID", "TPersonAdresse", "PersonID", true);
			DbUtil.CheckIndex(Db, "TPersonEigenZusaetze", "PersonID", "FK_PersonID", true);
			DbUtil.CheckForeignKey(Db, "TPerson", "PersonID", "TPersonEigenZusaetze", "PersonID", true);
			DbUtil.CheckIndex(Db, "TPersonFremdZusaetze", "PersonID", "FK_PersonID", true);
			DbUtil.CheckForeignKey(Db, "TPerson", "PersonID", "TPersonFremdZusaetze", "PersonID", true);
			DbUtil.CheckIndex(Db, "TPersonGruppenZuordnung", "PersonID", "FK_PersonID", false);
			DbUtil.CheckForeignKey(Db, "TPerson", "PersonID", "TPersonGruppenZuordnung", "PersonID", true);
			DbUtil.CheckIndex(Db, "TPersonKommunikationsDaten", "PersonID", "FK_PersonID", true);
			DbUtil.CheckForeignKey(Db, "TPerson", "PersonID", "TPersonKommunikationsDaten", "PersonID", true);
			DbUtil.CheckIndex(Db, "TPersonNummer", "PersonID", "FK_PersonID", false);
			DbUtil.CheckForeignKey(Db, "TPerson", "PersonID", "TPersonNummer", "PersonID", true);
			DbUtil.CheckIndex(Db, "TPersonRelationZuPerson", "PersonID", "FK_PersonID", false);
			DbUtil.CheckForeignKey(Db, "TPerson", "PersonID", "TPersonRelationZuPerson", "PersonID", true);
			DbUtil.CheckIndex(Db, "TVorgangNummer", "PersonID", "FK_PersonID", false);
			DbUtil.CheckForeignKey(Db, "TPerson", "PersonID", "TVorgangNummer", "PersonID", true);
			DbUtil.CheckIndex(Db, "TZahlungsverkehrKonto", "PersonID", "FK_PersonID", false);
			DbUtil.CheckForeignKey(Db, "TPerson", "PersonID", "TZahlungsverkehrKonto", "PersonID", true);
			DbUtil.CheckIndex(Db, "TEMailSettings", "PersonID", "FK_PersonID", true);
			DbUtil.CheckForeignKey(Db, "TPerson", "PersonID", "TEMailSettings", "PersonID", true);
			// On TKorrespondenz the index on PersonID_Fremd is named FK_PersonID, after the key's
			// master column rather than its own.
			DbUtil.CheckIndex(Db, "TKorrespondenz", "PersonID_Fremd", "FK_PersonID", false);
			DbUtil.CheckForeignKey(Db, "TPerson", "PersonID", "TKorrespondenz", "PersonID_Fremd", true);
			DbUtil.CheckIndex(Db, "TPersonEigenHistorie", "PersonID", "FK_PersonID", false);
			// This key uses bDeleteCascade false, and TPersonEigenHistorie was not in the TPerson
			// cleanup list, so its rows are not cleared here.
			DbUtil.CheckForeignKey(Db, "TPerson", "PersonID", "TPersonEigenHistorie", "PersonID", false);
			// Only an index is ensured here; no foreign key is created from
			// TPerson.PersonEigenHistorieID.
			DbUtil.CheckIndex(Db, "TPerson", "PersonEigenHistorieID", "FK_PersonEigenHistorieID", false);
			// The PersonEigenHistorieID keys on TVorgang, TKassenBuch and TInventur all pass
			// bDeleteCascade false. None of these tables is cleaned against TPersonEigenHistorie
			// first.
			DbUtil.CheckIndex(Db, "TVorgang", "PersonEigenHistorieID", "FK_PersonEigenHistorieID", false);
			DbUtil.CheckForeignKey(Db, "TPersonEigenHistorie", "PersonEigenHistorieID", "TVorgang", "PersonEigenHistorieID", false);
			DbUtil.CheckIndex(Db, "TKassenBuch", "PersonEigenHistorieID", "FK_PersonEigenHistorieID", false);
			DbUtil.CheckForeignKey(Db, "TPersonEigenHistorie", "PersonEigenHistorieID", "TKassenBuch", "PersonEigenHistorieID", false);
			DbUtil.CheckIndex(Db, "TInventur", "PersonEigenHistorieID", "FK_PersonEigenHistorieID", false);
			DbUtil.CheckForeignKey(Db, "TPersonEigenHistorie", "PersonEigenHistorieID", "TInventur", "PersonEigenHistorieID", false);
			// Unique, so a country code can appear only once in the lookup.
			DbUtil.CheckIndex(Db, "TPersonLand_LookUp", "Kuerzel", "ID_Kuerzel", true);

			CleanLostDetails(Db, "TZahlungsverkehrKonto", "ZahlungsverkehrKontoID", new[] { "TZahlungsverkehrKontoZusaetze" });
			DbUtil.CheckIndex(Db, "TZahlungsverkehrKontoZusaetze", "ZahlungsverkehrKontoID", "FK_ZahlungsverkehrKontoID", true);
			DbUtil.CheckForeignKey(Db, "TZahlungsverkehrKonto", "ZahlungsverkehrKontoID", "TZahlungsverkehrKontoZusaetze", "ZahlungsverkehrKontoID", true);

			CleanLostDetails(Db, "TZahlungsverkehrVorgang", "ZahlungsverkehrVorgangID", new[] { "TZahlungsverkehrVorgangDetail", "TZahlungsverkehrVorgangZusaetzeNN" });
			DbUtil.CheckIndex(Db, "TZahlungsverkehrVorgangDetail", "ZahlungsverkehrVorgangID", "FK_ZahlungsverkehrVorgangID", false);
			DbUtil.CheckForeignKey(Db, "TZahlungsverkehrVorgang", "ZahlungsverkehrVorgangID", "TZahlungsverkehrVorgangDetail", "ZahlungsverkehrVorgangID", true);
			DbUtil.CheckIndex(Db, "TZahlungsverkehrVorgangZusaetzeNN", "ZahlungsverkehrVorgangID", "FK_ZahlungsverkehrVorgangID", true);
			DbUtil.CheckForeignKey(Db, "TZahlungsverkehrVorgang", "ZahlungsverkehrVorgangID", "TZahlungsverkehrVorgangZusaetzeNN", "ZahlungsverkehrVorgangID", true);

			// TVorgangHistorieDetail, TJobZuordnungVorgang and TVorgangFahrzeug are cleaned here,
			// but their VorgangID keys are added further down next to their other masters.
			CleanLostDetails(Db, "TVorgang", "VorgangID", new[] { "TVorgangAenderungen", "TVorgangBemerkung", "TVorgangDatum", "TVorgangDetail", "TVorgangHistorieDetail", "TVorgangLieferAdresse", "TVorgangMahnung", "TVorgangSkonto", "TVorgangUmrechnungsFaktor", "TVorgangZahlungsZiel", "TVorgangZusaetze", "TVorgangZuschlagAbzug", "TJobZuordnungVorgang", "TVorgangSummen", "TVorgangFahrzeug" });
			// Each pair in this block checks the index first and then the key. The index is named
			// FK_VorgangID on every detail table.
			DbUtil.CheckIndex(Db, "TVorgangDetail", "VorgangID", "FK_VorgangID", false);
			DbUtil.CheckForeignKey(Db, "TVorgang", "VorgangID", "TVorgangDetail", "VorgangID", true);
			DbUtil.CheckIndex(Db, "TVorgangSummen", "VorgangID", "FK_VorgangID", false);
			DbUtil.CheckForeignKey(Db, "TVorgang", "VorgangID", "TVorgangSummen", "VorgangID", true);
			DbUtil.CheckIndex(Db, "TVorgangAenderungen", "VorgangID", "FK_VorgangID", false);
			DbUtil.CheckForeignKey(Db, "TVorgang", "VorgangID", "TVorgangAenderungen", "VorgangID", true);
			DbUtil.CheckIndex(Db, "TVorgangDatum", "VorgangID", "FK_VorgangID", false);
			DbUtil.CheckForeignKey(Db, "TVorgang", "VorgangID", "TVorgangDatum", "VorgangID", true);
			DbUtil.CheckIndex(Db, "TVorgangLieferAdresse", "VorgangID", "FK_VorgangID", true);
			DbUtil.CheckForeignKey(Db, "TVorgang", "VorgangID", "TVorgangLieferAdresse", "VorgangID", true);
			// TVorgangBemerkung.VorgangID therefore carries two unique indexes: ID_VorgangID from
			// the search-index block and FK_VorgangID here.
			DbUtil.CheckIndex(Db, "TVorgangBemerkung", "VorgangID", "FK_VorgangID", true);
			DbUtil.CheckForeignKey(Db, "TVorgang", "VorgangID", "TVorgangBemerkung", "VorgangID", true);
			DbUtil.CheckIndex(Db, "TVorgangMahnung", "VorgangID", "FK_VorgangID", false);
			DbUtil.CheckForeignKey(Db, "TVorgang", "VorgangID", "TVorgangMahnung", "VorgangID", true);
			DbUtil.CheckIndex(Db, "TVorgangSkonto", "VorgangID", "FK_VorgangID", true);
			DbUtil.CheckForeignKey(Db, "TVorgang", "VorgangID", "TVorgangSkonto", "VorgangID", true);
			DbUtil.CheckIndex(Db, "TVorgangUmrechnungsFaktor", "VorgangID", "FK_VorgangID", true);
			DbUtil.CheckForeignKey(Db, "TVorgang", "VorgangID", "TVorgangUmrechnungsFaktor", "VorgangID", true);
			DbUtil.CheckIndex(Db, "TVorgangZahlungsZiel", "VorgangID", "FK_VorgangID", true);
			DbUtil.CheckForeignKey(Db, "TVorgang", "VorgangID", "TVorgangZahlungsZiel", "VorgangID", true);
			DbUtil.CheckIndex(Db, "TVorgangZusaetze", "VorgangID", "FK_VorgangID", false);
			DbUtil.CheckForeignKey(Db, "TVorgang", "VorgangID", "TVorgangZusaetze", "VorgangID", true);
			DbUtil.CheckIndex(Db, "TVorgangZuschlagAbzug", "VorgangID", "FK_VorgangID", false);
			DbUtil.CheckForeignKey(Db, "TVorgang", "VorgangID", "TVorgangZuschlagAbzug", "VorgangID", true);

			CleanLostDetails(Db, "TVorgangEingang", "VorgangEingangID", new[] { "TVorgangEingangDetail", "TVorgangEingangZusaetze" });
			DbUtil.CheckIndex(Db, "TVorgangEingangDetail", "VorgangEingangID", "FK_VorgangEingangID", false);
			DbUtil.CheckForeignKey(Db, "TVorgangEingang", "VorgangEingangID", "TVorgangEingangDetail", "VorgangEingangID", true);
			DbUtil.CheckIndex(Db, "TVorgangEingangZusaetze", "VorgangEingangID", "FK_VorgangEingangID", false);
			DbUtil.CheckForeignKey(Db, "TVorgangEingang", "VorgangEingangID", "TVorgangEingangZusaetze", "VorgangEingangID", true);
			// Unique on the pair, so each Vorgang has at most one date per date type.
			DbUtil.CheckIndex(Db, "TVorgangDatum", "VorgangID, VorgangDatumTyp_FixedChoiceID", "ID_VorgangID_DatumTyp", true);

			// TInventurDetail allows several rows per TInventur.
			CleanLostDetails(Db, "TInventur", "InventurID", new[] { "TInventurDetail" });
			DbUtil.CheckIndex(Db, "TInventurDetail", "InventurID", "FK_InventurID", false);
			DbUtil.CheckForeignKey(Db, "TInventur", "InventurID", "TInventurDetail", "InventurID", true);

			// TKassenbericht is cleaned against TKassenBuch, but TZaehlprotokoll is not cleaned
			// against TKassenbericht.
			CleanLostDetails(Db, "TKassenBuch", "KassenBuchID", new[] { "TKassenBuchDetail", "TKassenbericht" });
			DbUtil.CheckIndex(Db, "TKassenBuchDetail", "KassenBuchID", "FK_KassenBuchID", false);
			DbUtil.CheckForeignKey(Db, "TKassenBuch", "KassenBuchID", "TKassenBuchDetail", "KassenBuchID", true);
			DbUtil.CheckIndex(Db, "TKassenBuchDetail", "KassenBuchDetailID_Initial", "FK_KassenBuchDetailID_Initial", false);
			// A self-reference: KassenBuchDetailID_Initial points at another row of the same
			// table.
			DbUtil.CheckForeignKey(Db, "TKassenBuchDetail", "KassenBuchDetailID", "TKassenBuchDetail", "KassenBuchDetailID_Initial", false, false);
			DbUtil.CheckIndex(Db, "TKassenbericht", "KassenBuchID", "FK_KassenBuchID", false);
			DbUtil.CheckForeignKey(Db, "TKassenBuch", "KassenBuchID", "TKassenbericht", "KassenBuchID", true);

			CleanLostDetails(Db, "TKorrespondenz", "KorrespondenzID", new[] { "TKorrespondenzZusaetze", "TKorrespondenzZusaetzeKurzbrief", "TAttachment" });
			DbUtil.CheckIndex(Db, "TKorrespondenzZusaetze", "KorrespondenzID", "FK_KorrespondenzID", true);
			DbUtil.CheckForeignKey(Db, "TKorrespondenz", "KorrespondenzID", "TKorrespondenzZusaetze", "KorrespondenzID", true);
			DbUtil.CheckIndex(Db, "TKorrespondenzZusaetzeKurzbrief", "KorrespondenzID", "FK_KorrespondenzID", true);
			DbUtil.CheckForeignKey(Db, "TKorrespondenz", "KorrespondenzID", "TKorrespondenzZusaetzeKurzbrief", "KorrespondenzID", true);
			DbUtil.CheckIndex(Db, "TAttachment", "KorrespondenzID", "FK_KorrespondenzID", false);
			DbUtil.CheckForeignKey(Db, "TKorrespondenz", "KorrespondenzID", "TAttachment", "KorrespondenzID", true);

			// The history detail is cleaned only against TVorgangHistorie here. Its VorgangID was
			// already cleaned in the TVorgang pass above.
			CleanLostDetails(Db, "TVorgangHistorie", "VorgangHistorieID", new[] { "TVorgangHistorieDetail" });
			DbUtil.CheckIndex(Db, "TVorgangHistorieDetail", "VorgangHistorieID", "FK_VorgangHistorieID", false);
			DbUtil.CheckForeignKey(Db, "TVorgangHistorie", "VorgangHistorieID", "TVorgangHistorieDetail", "VorgangHistorieID", true);
			DbUtil.CheckIndex(Db, "TVorgangHistorieDetail", "VorgangID", "FK_VorgangID", true);
			DbUtil.CheckForeignKey(Db, "TVorgang", "VorgangID", "TVorgangHistorieDetail", "VorgangID", true);

			// By this point every TConfigAccessString row is referenced by some TConfigData row.
			// This call works the other way round and clears TConfigData rows whose access string
			// no longer exists, so the foreign key below can be added.
			CleanLostDetails(Db, "TConfigAccessString", "ConfigAccessStringID", new[] { "TConfigData" });

			DbUtil.CheckIndex(Db, "TConfigData", "ConfigAccessStringID", "FK_ConfigAccessStringID", false);
			DbUtil.CheckForeignKey(Db, "TConfigAccessString", "ConfigAccessStringID", "TConfigData", "ConfigAccessStringID", true);

			// Only TReifen is cleaned against TFahrzeug. TVorgangFahrzeug gets its foreign keys
			// below without a cleanup pass of its own, beyond the TVorgang cleanup earlier.
			CleanLostDetails(Db, "TFahrzeug", "FahrzeugID", new[] { "TReifen" });
			DbUtil.CheckIndex(Db, "TReifen", "FahrzeugID", "FK_FahrzeugID", false);
			DbUtil.CheckForeignKey(Db, "TFahrzeug", "FahrzeugID", "TReifen", "FahrzeugID", true);

			DbUtil.CheckIndex(Db, "TVorgangFahrzeug", "VorgangID", "FK_VorgangID", true);
			DbUtil.CheckForeignKey(Db, "TVorgang", "VorgangID", "TVorgangFahrzeug", "VorgangID", true);
			DbUtil.CheckIndex(Db, "TVorgangFahrzeug", "FahrzeugID", "FK_FahrzeugID", false);
			DbUtil.CheckForeignKey(Db, "TFahrzeug", "FahrzeugID", "TVorgangFahrzeug", "FahrzeugID", true);

			CleanLostDetails(Db, "TArtikelGruppe_FixedChoice", "ArtikelGruppe_FixedChoiceID", new[] { "TArtikelGruppenZuordnung" });
			DbUtil.CheckIndex(Db, "TArtikelGruppenZuordnung", "ArtikelGruppe_FixedChoiceID", "FK_ArtikelGruppe_FixedChoiceID", false);
			DbUtil.CheckForeignKey(Db, "TArtikelGruppe_FixedChoice", "ArtikelGruppe_FixedChoiceID", "TArtikelGruppenZuordnung", "ArtikelGruppe_FixedChoiceID", true);
			CleanLostDetails(Db, "TPersonGruppe_FixedChoice", "PersonGruppe_FixedChoiceID", new[] { "TPersonGruppenZuordnung" });
			DbUtil.CheckIndex(Db, "TPersonGruppenZuordnung", "PersonGruppe_FixedChoiceID", "FK_PersonGruppe_FixedChoiceID", false);
			DbUtil.CheckForeignKey(Db, "TPersonGruppe_FixedChoice", "PersonGruppe_FixedChoiceID", "TPersonGruppenZuordnung", "PersonGruppe_FixedChoiceID", true);

			// TJobSchedule and TJobZuordnungVorgang are cleaned against TJobDescription here.
			// TJobZuordnungVorgang was also in the TVorgang cleanup list.
			CleanLostDetails(Db, "TJobDescription", "JobDescriptionID", new[] { "TJobSchedule", "TJobZuordnungVorgang" });
			DbUtil.CheckIndex(Db, "TJobSchedule", "JobDescriptionID", "FK_JobDescriptionID", false);
			DbUtil.CheckForeignKey(Db, "TJobDescription", "JobDescriptionID", "TJobSchedule", "JobDescriptionID", true);
			DbUtil.CheckIndex(Db, "TJobZuordnungVorgang", "JobDescriptionID", "FK_JobDescriptionID", false);
			DbUtil.CheckForeignKey(Db, "TJobDescription", "JobDescriptionID", "TJobZuordnungVorgang", "JobDescriptionID", true);
			// This non-unique FK_VorgangID sits beside the unique ID_Day index on the same column.
			// The unique index is the one that limits rows.
			DbUtil.CheckIndex(Db, "TJobZuordnungVorgang", "VorgangID", "FK_VorgangID", false);
			DbUtil.CheckForeignKey(Db, "TVorgang", "VorgangID", "TJobZuordnungVorgang", "VorgangID", true);

			Db.SendMessage("Keys wurden erzeugt.", SolutionName, Helpers.KitMessageType.Success);

			// Default inserts and the ZUGFeRD flag update run only for utilities other than
			// DbVerifyUtil and TSQLDbStrutureUpdateAndImportUtil.
			if (!(DbUtil is WinOfficePro5.DataBase.DbVerifyUtil) && !(DbUtil is WinOfficePro5.DataBase.TSQLDbStrutureUpdateAndImportUtil))
			{

				// v2.5 Specials überprüfen
				Inserts(Db, DbUtil, Insertpoint.Pre, null, GlobalSettingsCollection, args);

				// v2.5 NEU Zugferd Korrekturrechnung NULL werte --> TRUE setzen (keine manuelle Auswahl mehr möglich)
				Db.UpdateData("TVorgang", $"WHERE [VorgangTyp_FixedChoiceID]={16} AND [UseZUGFeRDKorrekturRechnung] IS NULL", new[] { "UseZUGFeRDKorrekturRechnung" }, new object[] { true });

			}

			// Version setzen
			if (!(DbUtil is WinOfficePro5.DataBase.DbVerifyUtil))
			{
				// KIT -Version immer aktualisieren        
				string derivat = "OF";

				// One version row is kept per CompanyId "KIT". It is updated in place when present
				// and inserted otherwise, so repeated runs never add a second row.
				if (Db.TestExistance("TVersion", new[] { "CompanyId" }, new object[] { "KIT" }))
				{
					// derivat is a local set to "OF" just above, so this test is false and the
					// else branch runs. The first branch would only be reached if that assignment
					// changed.
					if (string.IsNullOrEmpty(derivat))
					{
						// This branch writes only Version and ZeitStempel, so Derivat would keep
						// its old value.
						var parameter = Db.CreateParameter("KIT", "_CompanyId");
						// The company id goes in as a parameter. The timestamp is passed as the
						// CURRENT_TIMESTAMP expression, so the database server supplies the time.
						Db.UpdateData("TVersion", $"WHERE CompanyId = @_CompanyId", new[] { "Version", "ZeitStempel" }, new object[] { 2.6, new DbAccessHelpers.SqlInjection("CURRENT_TIMESTAMP") }, new[] { parameter });
					}
					else
					{
						var parameter = Db.CreateParameter("KIT", "_CompanyId");
						// With derivat "OF", this sets Version to 2.6, ZeitStempel to the server
						// time and Derivat to "OF" on the row whose CompanyId is "KIT".
						Db.UpdateData("TVersion", $"WHERE CompanyId = @_CompanyId", new[] { "Version", "ZeitStempel", "Derivat" }, new object[] { 2.6, new DbAccessHelpers.SqlInjection("CURRENT_TIMESTAMP"), derivat }, new[] { parameter });
					}
				}
				else
				{
					// The first run on a database creates the row with version 2.6, the server
					// timestamp and the derivat code.
					Db.InsertData("TVersion", new[] { "Version", "CompanyId", "ZeitStempel", "Derivat" }, new object[] { 2.6, "KIT", new DbAccessHelpers.SqlInjection("CURRENT_TIMESTAMP"), derivat });
				}
			}

			return result;
		}
	}
}
