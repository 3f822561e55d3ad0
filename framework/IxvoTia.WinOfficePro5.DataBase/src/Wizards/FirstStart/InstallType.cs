/*
 * Defines one installation type for this machine as a flags enum with two kinds of values. Bits 0
 * to 11 are single features that can be combined. The named variants from bit 16 upward are
 * counters shifted left by 16, so each stands for exactly one variant.
 */
using System;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
	/// <summary>
	/// Art der Installation dieses Rechners. Die unteren Bits sind kombinierbare Merkmale (die
	/// Rohwerte in FirstStartType.DefaultValue bestehen aus ihnen); die übrigen Werte benennen
	/// einzelne Installationsvarianten und liegen außerhalb der Merkmalsbits.
	/// </summary>
	[Flags]
	public enum InstallType
	{
		None = 0,
		/// <summary>
		/// NotRelevant is an alias for None and has the value 0, meaning that no feature bit is
		/// set.
		/// </summary>
		NotRelevant = None,

		/// <summary>
		/// Each of these values occupies one bit, so features combine with OR. For example, Client
		/// | Local = 1 + 4 = 5.
		/// </summary>
		Client = 1 << 0,
		Server = 1 << 1,
		Local = 1 << 2,
		Workstation = 1 << 3,
		Standalone = 1 << 4,
		Terminal = 1 << 5,
		Automatic = 1 << 6,
		PrimaryDB = 1 << 7,
		Server2 = 1 << 8,
		MultiUserTable = 1 << 9,
		Team = 1 << 10,
		ShowSimplifiedInstallTypes = 1 << 11,

		/// <summary>
		/// Einzelplatz is an alias of Standalone, so both names carry the value 16.
		/// </summary>
		Einzelplatz = Standalone,

		/// <summary>
		/// The variants range from 1 &lt;&lt; 16 = 65536 up to 33 &lt;&lt; 16 = 2162688 and stay
		/// clear of bits 0 to 11. Compare them by equality: GlobalServerLocalClient (3 &lt;&lt; 16)
		/// contains the bits of both ClientCommonShare (1 &lt;&lt; 16) and GlobalServer (2 &lt;&lt;
		/// 16).
		/// </summary>
		ClientCommonShare = 1 << 16,
		GlobalServer = 2 << 16,
		GlobalServerLocalClient = 3 << 16,
		Institute = 4 << 16,

		Core_MasterClient = 5 << 16,
		Core_TrialClient = 6 << 16,
		Core_LicenceClient = 7 << 16,
		Core_TrialLocalDb = 8 << 16,
		Portable_X86 = 9 << 16,

		Tools = 10 << 16,
		Tools_Offline = 11 << 16,
		Tools4ConfigurationProcessing = 12 << 16,
		Tools4ConfigurationProcessingOffline = 13 << 16,
		Tools_AutoUpdate = 14 << 16,
		Tools_AutoUpdateOffline = 15 << 16,

		ClientMode = 16 << 16,
		ClientSQLExpress = 17 << 16,
		LocalMode = 18 << 16,
		RemoteMode = 19 << 16,
		TerminalLocal = 20 << 16,
		TerminalClient = 21 << 16,
		TerminalClientSQLExpress = 22 << 16,
		TerminalLocalAndRemote = 23 << 16,
		Internal_TerminalClient = 24 << 16,
		Internal_TerminalClientSQLExpress = 25 << 16,

		LocalDbEinzelplatz = 26 << 16,
		LocalExpressEinzelplatz = 27 << 16,
		LocalExpressServer = 28 << 16,
		LocalDBServer = 29 << 16,
		FullNetworkSqlServer = 30 << 16,
		VpnOverInternetSqlServer = 31 << 16,
		VpnOverInternetLocalDB = 32 << 16,
		SchulNetzwerkSqlServer = 33 << 16,
	}
}
