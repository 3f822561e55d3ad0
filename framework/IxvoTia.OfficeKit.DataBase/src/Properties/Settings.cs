namespace IxvoTia.OfficeKit.DataBase.Properties
{
    /// <summary>Einstellungen des Datenbank-Managers (überschreibbar in der app.config).</summary>
    internal sealed partial class Settings : System.Configuration.ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        /// <summary>
        /// Bis zu diesem Abstand in der Besitz-Beziehung zweier Plugins läuft ein Refresh sofort im
        /// Vordergrund; weiter entfernte (oder unbekannte) Empfänger werden im Hintergrund aufgefrischt.
        /// </summary>
        [System.Configuration.ApplicationScopedSetting]
        [System.Configuration.DefaultSettingValue("1")]
        public int MaxSyncRelationDistance => (int)this[nameof(MaxSyncRelationDistance)];

        /// <summary>Plugin-ID des Dialogs, mit dem der Datenbank-Manager den Benutzer informiert.</summary>
        [System.Configuration.ApplicationScopedSetting]
        [System.Configuration.DefaultSettingValue("")]
        public string InformUserPlugin => (string)this[nameof(InformUserPlugin)];
    }
}
