using System;
using System.Data.Common;
using SimmoTech.Utils.Data;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Helpers;
namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
	[Serializable]
	public sealed class TEMailSettings : INTHardDelNoRelTT
	{
		#region Nested
#pragma warning disable S2342 // Enumeration types should comply with a naming convention
        /// <summary>
        /// The values are stored in the mail settings table; OAuth2 is 0x20, which is 32, set apart
        /// from the connection modes.
        /// </summary>
        public enum AuthType : int
		{
			/// <summary>
			/// Value 0 is the default of a new row, so unset records fall into this mode.
			/// </summary>
			[EnumDisplayText("Alter Modus")]
			Guess = 0,
			/// <summary>
			/// Standardmäßig: SendOnConnect bei Port 465, StartTLSWhenAvailable bei Port 587, sonst wenn nicht Kompatibel ersteres
			/// nicht standatdmäßig: wenn Kompatibel SendOnConnect bei Port 25, sonst StartTLSWhenAvailable
			/// </summary>
			[EnumDisplayText("Verbindungsart nach Port")]
			Auto = 1,
			[EnumDisplayText("SSL on Connect")]
			SslOnConnect = 2,
			[EnumDisplayText("StartTLS")]
			StartTLS = 3,
			[EnumDisplayText("StartTLS (wenn verfügbar)")]
			StartTLSWhenAvailable = 4,
			/// <summary>
			/// Microsoft O365 Exchange
			/// </summary>
			[EnumDisplayText("OAuth2 (Microsoft Exchange)")]
			OAuth2 = 0x20,
			// Namen, unter denen die E-Mail-Fassade (008) die Verbindungsarten wählt.
			_Auto = Auto,
			_SslOnConnect = SslOnConnect,
			_StartTls = StartTLS,
			_StartTlsWhenAvailable = StartTLSWhenAvailable,
#pragma warning restore S2342 // Enumeration types should comply with a naming convention
		}
		#endregion //Nested
	}
}
