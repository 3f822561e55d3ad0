/*
 * Collects the program's fixed names: message texts, license add-on names, product and edition
 * names, directory and file names, name format strings that take a Mandant number, backup settings
 * keys and web addresses. Most members are public const, which the compiler copies into every
 * assembly that uses them, so changing a value needs those assemblies rebuilt. The static
 * properties near the end instead compute their value on each read, from other constants,
 * BuildVersion, OfficeKitConsts, the current date or the embedded resources. Nothing holds state,
 * so no call order is needed.
 */
using IxvoTia.OfficeKit.Build;
using System;

namespace IxvoTia.Wo5.Constants
{
    public static class Wo5Consts
    {
        #region Texte mit Parametern, Message f. Modals: Zahlungsausgleich
        /// <summary>
        /// Format string with three placeholders: {0} appears four times between the text blocks,
        /// {1} twice and {2} once, so string.Format needs at least three arguments or it throws
        /// FormatException.
        /// </summary>
        public const string InfoMsgGridDefaults = @"Voreinstellungen für neue Datenzeilen im:{0}- {1} -{0}{0}Die Einstellungen, die Sie in dieser Tabellenzeile vornehmen werden{0}bei jeder neuen Zeile {2} {1} als Voreinstellung verwendet.";
        #endregion

        public const string cPWd = "";

        #region Lizenz AddOn Namen
        /// <summary>
        /// License names for add-ons; each follows the pattern of the short program name, a PL
        /// segment and the add-on name.
        /// </summary>
        public const string Addon_LizenzName_Fahrzeugstamm = "OF.PL.Fahrzeugstamm";
        public const string Addon_LizenzName_Datev = "OF.PL.DATEV";
        public const string Addon_LizenzName_ZUGFeRD = "OF.PL.ZUGFeRD";
        public const string Addon_LizenzName_IDEA = "OF.PL.IDEA";
        #endregion

        #region Programm - Namen und Versions-Bezeichnungen
        /// <summary>
        /// These short names are returned by the PrgSectionBase_Version5x properties further down.
        /// </summary>
        public const string PrgName_Short_Version5 = "Wo5";
        public const string PrgName_Short_Version51 = "Wo51";
        public const string PrgName_Short_Version52 = "Wo52";
        public const string PrgName_Short_Version53 = "Wo53";
        /// <summary>
        /// PrgDerivat and PrgName_Short hold the same value, and PrgName_Short_ToLower is a
        /// separate literal rather than derived from them, so these must be kept in step by hand.
        /// </summary>
        public const string PrgDerivat = "OF";
        public const string PrgName_Short = "OF";
        public const string PrgName_Short_ToLower = "of";
        public const string PrgName_Full = "office freund";
        public const string PrgName_UncriticalTechnical = "OfficeFreund";
        public const string PrgName_Technical = "OfficeFreund";
        public const string PrgSubVersion_Test = "Test";
        public const string PrgSubVersion_Gruender = "Gründer";
        public const string PrgSubVersion_Standard = "Einzelbenutzer";
        public const string PrgSubVersion_Mehrbenutzer = "Mehrbenutzer";
        public const string InternName_DBData = "OF_Standard";
        public const string PluginsCacheFile = "Plugins.cache";
        #endregion

        #region Programm - FirmenInformationen
        public const string Company = "Musterfirma";
        public const string Company_Full = "Musterfirma est. 1999 GmbH";
        /// <summary>
        /// Recomputed on each read; the range ends with the year of DateTime.Today, so it advances
        /// without a code change.
        /// </summary>
        public static string Copyright { get { return $"Copyright 2007-{DateTime.Today.Year}"; } }
        #endregion

        #region Konzepterstellung f. Section IniWo4 * Path*
        // --------------------------------------------
        public const string DefaultDbUser = "OFUser";
        /// <summary>
        /// DirName_StandardFreigabe and FileName_AccessDBData share the OF_Daten stem but are
        /// separate literals.
        /// </summary>
        public const string DirName_StandardFreigabe = "OF_Daten";
        public const string DirName_Data = "Daten";
        public const string DirName_Backup = "Backup";
        public const string DirName_Logging = "LogBuch";
        public const string DirName_Plugins = "Plugins";
        public const string DirName_Verknuepfte_Dateien = "Verknuepfte_Dateien";
        /// <summary>
        /// Both file names end in .lw, the same base extension that Backup_Ext extends with .gz.
        /// </summary>
        public const string FileName_DBWo4x = "Wo4dat.lw";
        public const string FileName_DBWo5x = "Wo5_Daten.lw";
        public const string FileName_AccessDBData = "OF_Daten.of";
        public const string FileName_AccessDBBenutzer = "OF_Benutzer.of";
        public const string FileName_Handbuch = "OfficeFreund Handbuch.pdf";
        /// <summary>
        /// Falls diese existiert, wird nach einem Update eine Initalisierung des Installationsfordner durchgeführt
        /// und auch wird die Datenbank Versionskontollen im Upgrade-Verfahren überspringt (er sitzt im DatenVerzeichniss)
        /// </summary>
        public const string FileName_Force_Update_Deployment_And_PluginsScan = "_ForceDeploymentAndPluginsScan.txt";
        // --------------------------------------------
        #endregion

        #region File Extentions
        public const string FileExt_DB = ".ofdb";
        /// <summary>
        /// FileNameFormat_DBLog and FileNameFormat_DBUserLog hard-code the same .ldf, as the data
        /// formats do with .ofdb, so changing these extension constants does not change the
        /// formatted names.
        /// </summary>
        public const string FileExt_DB_LogFile = ".ldf";
        public const string FileName_UsersInfo_Name = "Users.info";  // Wird der Info-Speicherort für Remote-Anwendungen definiert
        #endregion

        #region Version Data- & Log-Files
        public const double Version_DBData = 2.5;
        public const double Version_DBBenutzer = 1.4;
        #endregion

        #region Backup
        // --------------------------------------------
        public const string Backup_Info_FileName = "Backup_Info.ini";
        public const string IniKey_AktBackupDate = "AktBackupDate";
        public const string IniKey_LastBackupDate = "LastBackupDate";
        public const string IniKey_BackupDir = "BackupDir";
        public const string IniKey_BackupStrategie = "BackupStrategie";
        public const string IniKey_BackupErinnern = "BackupErinnern";
        public const string IniKey_BackupErinnernStartDate = "BackupErinnernStartDate";
        public const string IniKey_BackupErinnernAlleXTage = "BackupErinnernAlleXTage";
        public const string KeyValue_BackupStrategie_Alternate = "Alternate";
        public const string KeyValue_BackupStrategie_Diskret = "Diskret";
        /// <summary>
        /// Path.GetExtension on a name like Wo5_Daten.lw.gz returns only .gz, so code matching
        /// backups by this two-part extension has to compare the end of the name rather than use
        /// GetExtension.
        /// </summary>
        public const string Backup_Ext = ".lw.gz";
        public const string Backup_AktuellSubDir = "Aktuell";
        public const string Backup_LetzteSubDir = "Letzte";
        public const string Backup_RestoreBackupSubDir = "Restore";
        public const string NickName_Administrator = "Administrator";
        // --------------------------------------------
        #endregion

        #region Konzepterstellung f. Section Ini und Reg
        // --------------------------------------------
        /// <summary>
        /// " - "
        /// </summary>
        public const string VorgangHistorySeperator = " - ";
        /// <summary>
        /// * 'NEU* als label seperator + DIV Wert* deprecated
        /// </summary>
        public const string VorgangHistorySeperator2 = " — ";  //" — " DIV Wert
        /// <summary>
        /// OF_GlobalShare
        /// </summary>
        public const string DirName_CommonShare = "OF_GlobalShare";
        /// <summary>
        /// OF_GlobalShare
        /// </summary>
        public const string DirName_CommonShareFreigabe = "OF_GlobalShare";
        /// <summary>
        /// OF-Mandant_{0}
        /// </summary>
        public const string DirNameFormat_MandantRahmen = "OF-Mandant_{0}";
        /// <summary>
        /// OF_{Mandantnummer}_Daten
        /// </summary>
        public const string DirNameFormat_Mandant = "OF_{0}_Daten";
        /// <summary>
        /// OF_{Mandantnummer}_Daten
        /// </summary>
        public const string DirNameFormat_MandantFreigabe = "OF_{0}_Daten";
        /// <summary>
        /// OF_{Mandantnummer}Data.ofdb
        /// </summary>
        public const string FileNameFormat_DBData = "OF_{0}Data.ofdb";
        /// <summary>
        /// OF_{Mandantnummer}Log.ldf
        /// </summary>
        public const string FileNameFormat_DBLog = "OF_{0}Log.ldf";
        /// <summary>
        /// OF_{Mandantnummer}Benutzer
        /// </summary>
        public const string DbNameFormat_DbUser = "OF_{0}Benutzer";
        /// <summary>
        /// OF_LOG
        /// </summary>
        public const string DbLogicalLDF = "OF_LOG"; // Update für neue Datenbanken deren Pfad oder Namen Geändert wurde
        /// <summary>
        /// OF_DATA
        /// </summary>
        public const string DbLogicalOFDB = "OF_DATA"; // Update für neue Datenbanken deren Pfad oder Namen Geändert wurde
        /// <summary>
        /// With Mandant number 7, DbNameFormat_DbUser gives OF_7Benutzer and this format gives
        /// OF_7Benutzer.ofdb; there is no separator between the number and the text, unlike
        /// DirNameFormat_Mandant, which gives OF_7_Daten.
        /// </summary>
        public const string FileNameFormat_DBUser = "OF_{0}Benutzer.ofdb";
        public const string FileNameFormat_DBUserLog = "OF_{0}BenutzerLog.ldf";
        public const string AutoAnbindenInfoFile = "AutoAnbinden.ini";
        // --------------------------------------------
        #endregion

        #region Prg-Names
        public static string PrgSectionBase { get { return PrgName_Technical; } }
        /// <summary>
        /// These return the const short names unchanged; as properties they are read at run time
        /// rather than copied into callers.
        /// </summary>
        public static string PrgSectionBase_Version5 { get { return PrgName_Short_Version5; } }
        public static string PrgSectionBase_Version51 { get { return PrgName_Short_Version51; } }
        public static string PrgSectionBase_Version52 { get { return PrgName_Short_Version52; } }
        public static string PrgSectionBase_Version53 { get { return PrgName_Short_Version53; } }
        /// <summary>
        /// Joins PrgSectionBase and DirName_Logging with a backslash, giving the technical program
        /// name followed by \LogBuch; PrgSectionDB does the same with \Daten.
        /// </summary>
        public static string PrgSectionLogging { get { return PrgSectionBase + @"\" + DirName_Logging; } }
        public static string PrgSectionDB { get { return PrgSectionBase + @"\" + DirName_Data; } }
        # endregion Prg-Names

        #region Version
        public static string Version_Wo5 { get { return BuildVersion.VersionsText_Programm; } }  // exakt identisch mit BoW, um auf Änderungen zu reagieren
        /// <summary>
        /// Read from BuildVersion on every access; nothing is cached here.
        /// </summary>
        public static DateTime Version_ReleaseDate
        {
            get
            {
                return BuildVersion.Version_SoftwareReleaseDate;
            }
        }
        #endregion

        #region Shop, Service und Definitionen

        /// <summary>
        /// Wird u.a. benutzt beim Return/Eingang eines On-Line-Tasks im Auftragsmodul
        /// </summary>
        public static string OrderURL { get { return OfficeKit.OfficeKitConsts.SHOP_Location; } }

        /// <summary>
        /// WaitURL, OrderURL and Web_Site pass OfficeKitConsts values through unchanged.
        /// </summary>
        public static string WaitURL { get { return OfficeKit.OfficeKitConsts.WAITDIALOG_Location; } }
        public static string Web_Site
        {
            get
            {
                return OfficeKit.OfficeKitConsts.WWW_Location;
            }
        }
        /// <summary>
        /// Each of these appends a fixed path to Web_Site on every read, e.g. Web_Site plus /shop,
        /// so all of them follow any change to OfficeKitConsts.WWW_Location.
        /// </summary>
        public static string Web_Shop { get { return $"{Web_Site}/shop"; } }
        public static string Web_Service { get { return $"{Web_Site}/service"; } }
        public static string Web_Datenschutz { get { return $"{Web_Site}/datenschutz"; } }
        public static string Web_AGB { get { return $"{Web_Site}/agb"; } }
        public static string Web_BenutzerAccount { get { return $"{Web_Site}/account"; } }
        #endregion

        #region Logo
        /// <summary>
        /// Returns the Logo_breit bitmap through Properties.Resources, whose ResourceManager is
        /// created on first use and queried with resourceCulture on every read.
        /// </summary>
        public static System.Drawing.Image PrgLogo { get { return Properties.Resources.Logo_breit; } }
        #endregion
    }
}
