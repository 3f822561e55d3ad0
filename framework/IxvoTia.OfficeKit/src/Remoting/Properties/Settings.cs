namespace IxvoTia.OfficeKit.Remoting.Properties
{
    using System;
    using System.Configuration;

    /// <summary>
    /// Benutzereinstellungen des Remoting-Teils (user.config), wie sie der Einstellungs-Designer anlegt.
    /// </summary>
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// Erster Tag der Woche für relative Datumsangaben (DateOffset); Vorgabe Montag.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Monday")]
        public DayOfWeek WeekStartpoint
        {
            get
            {
                return (DayOfWeek)this["WeekStartpoint"];
            }
            set
            {
                this["WeekStartpoint"] = value;
            }
        }
    }
}
