/*
 * Defines the choices for a first-start setup. Each choice carries attributes for a display label,
 * a German help text and an InstallType default value, so one member serves both to show the
 * option and to map it to an install type.
 */
using System.ComponentModel;

using IxvoTia.OfficeKit.Helpers;



namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
	/// <summary>
	/// The members have no explicit numbers, so they count from 0 in declaration order, with None
	/// as 0 and DbErzeugen as 6. Inserting or reordering members changes the numbers of every
	/// member after that point.
	/// </summary>
	public enum FirstStartType
	{
		/// <summary>
		/// None carries InstallType.None and a "please choose" label, so it is the unselected
		/// placeholder and not a real setup option.
		/// </summary>
		[DefaultValue(InstallType.None)]
		[EnumDisplayText("<< Bitte wählen! >>")]
		[Description("Bitte wählen Sie eine zutreffende Auswahl!")]
		None,

		[DefaultValue((InstallType)627)]
		[EnumDisplayText("An bestehende office freund Benutzer-Datenbank anbinden.")]
		[Description("Wählen Sie dies, zur Einrichtung von Arbeitsplätzen in einer Mehrplatzumgebung\r\nund ebenso, wenn eine Einzelplatz-, Server- oder Client-Installation (wieder) an eine bereits bestehende office freund Benutzer-Datenbank angebunden werden soll.")]
		DbAnbinden,



		/// <summary>
		/// DbBefuellen and DbCloudDbAnbinden both describe cloud database setups in their texts,
		/// but they carry different InstallType values, 257 and 259.
		/// </summary>
		[DefaultValue((InstallType)257)]
		[EnumDisplayText("Bestehende (leere) Datenbank als Benutzer-Datenbank einrichten und anbinden.")]
		[Description("Wählen Sie dies, wenn Sie auf einem in der Cloud befindlichen SqlServer eine bereitgestellte Leer-Datenbank als office freund Benutzer-Datenbank einrichten wollen.")]
		DbBefuellen,



		[DefaultValue((InstallType)259)]
		[EnumDisplayText("Bestehende office freund Benutzer-Datenbank in der Cloud anbinden.")]
		[Description("Wählen Sie dies, zur Einrichtung von Arbeitsplätzen in einer Mehrplatzumgebung mit Cloud-Datenbanken\r\nund ebenso, wenn eine Einzelplatz-, Server- oder Client-Installation (wieder) an eine bereits bestehende Cloud office freund Benutzer-Datenbank angebunden werden soll.")]
		DbCloudDbAnbinden,



		/// <summary>
		/// This member and the two after it share InstallType 609. Any mapping from that value back
		/// to a member cannot tell restore from backup, restore from move package and new creation
		/// apart. Code that needs the exact choice must keep the FirstStartType itself.
		/// </summary>
		[DefaultValue((InstallType)609)]
		[EnumDisplayText("office freund Benutzer-Datenbank aus Backup wiederherstellen und anbinden.")]
		[Description("Wählen Sie dies, um auf dem Server die office freund Benutzer-Datenbank aus einem Backup zu erzeugen.\r\nBeachten Sie, dass bereits bestehende Arbeitsplätze u.U. mit einer zuvor aktiven OfficeFreund Benutzer-Datenbank verbunden bleiben, bis Sie die Arbeitsplätz neu anbinden.")]
		DbAusBackupWiederherstellen,

		[DefaultValue((InstallType)609)]
		[EnumDisplayText("office freund Benutzer-Datenbank aus Umzugspaket wiederherstellen und anbinden.")]
		[Description("Wählen Sie dies, um auf dem Server die office freund Benutzer-Datenbank aus einem Umzugspaket zu erzeugen.\r\nBeachten Sie, dass bereits bestehende Arbeitsplätze u.U. mit einer zuvor aktiven OfficeFreund Benutzer-Datenbank verbunden bleiben, bis Sie die Arbeitsplätz neu anbinden.")]
		DbAusUmzugspaketWiederherstellen,

		[DefaultValue((InstallType)609)]
		[EnumDisplayText("Neue office freund Benutzer-Datenbank erzeugen und anbinden.")]
		[Description("Wählen Sie dies, um auf dem Server die office freund Benutzer-Datenbank neu zu erzeugen.")]
		DbErzeugen
	}
}
