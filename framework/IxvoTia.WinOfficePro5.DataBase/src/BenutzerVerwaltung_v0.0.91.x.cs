/*
 * Holds the declarations used by the user administration form: a holder passed as
 * backup-before-delete info, table, column and relation names, German weekday names, a static
 * flag, and enums and delegate types for backup calls, tenant states and delete confirmation. Two
 * column names come from typed table definitions; the rest are fixed strings.
 */
using System;
using System.Data;
using System.Collections.Generic;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.WinOfficePro5.DataBase.Facades;
using IxvoTia.WinOfficePro5.DataBase.Wizards.MandantLoeschen;

namespace IxvoTia.WinOfficePro5.DataBase
{
    public sealed partial class BenutzerVerwaltung : Wo5MasterDetailFiltered
    {
        #region private Klassen
        /// <summary>
        /// Carries the executing user's name and ID as one pair, plus the full set of database
        /// infos; both are set in the constructor, and the private setters keep outside code from
        /// changing them.
        /// </summary>
        private class BBDInf : IBackupBeforeDeleteInfos
        {
            public BBDInf(
                string BenutzerName, int BenutzerID,
                IEnumerable<OFDataBaseInfo> FullSetOfDBInfo)
            {
                InfoOfExecutingUser = new Tuple<string, int>(BenutzerName, BenutzerID);
                this.FullSetOfDBInfo = FullSetOfDBInfo;
            }
            public Tuple<string, int> InfoOfExecutingUser { get; private set; }
            public IEnumerable<OFDataBaseInfo> FullSetOfDBInfo { get; private set; }
        }
        #endregion
        /// <summary>
        /// The primary key names are read from new typed table instances, which are created once
        /// during static initialization.
        /// </summary>
        private static string Col_ColumnName_DataBaseID = new TDataBase().PrimaryKey;
        private static string Col_ColumnName_AuthentifizierungID = new TAuthentifizierung().PrimaryKey;

        private static string TableName_AuthRightScopeDetail = "TAuthentifizierungRightScopeDetail";
        private static string ColumnName_ScopeOffRight = "Anwendungsbereich";
        private static string ColumnName_AuthentifizierungID = "AuthentifizierungID";
        private static string RelationName_RightScope2Details =
            "TAuthentifizierungRightScope_TAuthentifizierungRightScopeDetail";

        /// <summary>
        /// Index 0 is Sunday, matching System.DayOfWeek, so (int)DayOfWeek picks the name.
        /// </summary>
        private static readonly string[] TageDerWoche = new[] { "Sonntag", "Montag", "Dienstag", "Mittwoch", "Donnerstag", "Freitag", "Samstag" };
        private static bool hasWrittenBenutzerDbInfo = false;

        private enum Local_CallType_Backup
        {
            Konfigurieren = 1,
            Ausfuehren_All = 2,
            Ausfuehren_Selected = 3,
            Einlesen = 4,
            Export = 5,
        }
        /// <summary>
        /// Bit 0b001 means online, 0b010 active and 0b100 pending; for example, Online_Active
        /// (0b011) is Online | Active, and None has the same value as Offline_Passive.
        /// </summary>
        [Flags]
        private enum MandantState
        {
            None = 0,
            Offline_Passive       = 0b000,
            Offline_Active        = 0b010,
            Online_Passiv         = 0b001,
            Online_Active         = 0b011,
            Pending               = 0b100,
            Online = 0b001,
            Active = 0b010,
            Online_Pending = 0b111,
            Offline_Pending = 0b110,
        }
        private delegate bool DelAllowedCall(DataRow[] RowsForDelete);
        private delegate bool DelRowCall(
            IDataBaseManager DBM, DataRow[] Rows, bool Flag, String TableTypeAssemblyName);
        private enum DeletConfirmation { Cancle, OK, OK_WithData }
    }
}
