/*
 * Holds four user-scoped settings: a location and a size for each of two editors, read and written
 * through the ApplicationSettingsBase indexer by string key. Each default of "0, 0" converts to an
 * empty Point or Size. One synchronized instance is shared through Default.
 */
namespace IxvoTia.OfficeKit.Business.Properties
{
    /// <summary>
    /// Benutzereinstellungen des Business-Teils: Lage und Größe der Editoren für die
    /// Property- und Event-Zugriffe eines LateBinders (Leer = noch nicht gespeichert).
    /// </summary>
    internal sealed partial class Settings : System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that calls from several threads are serialized; the
        /// static field builds it once.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [System.Configuration.UserScopedSetting()]
        [System.Configuration.DefaultSettingValue("0, 0")]
        public System.Drawing.Point EventAccessCollectionLocation
        {
            // The indexer key must match the property name exactly, and the cast relies on the
            // stored value having the property's type.
            get { return ((System.Drawing.Point)(this["EventAccessCollectionLocation"])); }
            // Assigning only changes the value in memory; it is persisted when Save is called on
            // the instance.
            set { this["EventAccessCollectionLocation"] = value; }
        }

        [System.Configuration.UserScopedSetting()]
        [System.Configuration.DefaultSettingValue("0, 0")]
        public System.Drawing.Size EventAccessCollectionSize
        {
            get { return ((System.Drawing.Size)(this["EventAccessCollectionSize"])); }
            set { this["EventAccessCollectionSize"] = value; }
        }

        [System.Configuration.UserScopedSetting()]
        [System.Configuration.DefaultSettingValue("0, 0")]
        public System.Drawing.Point PropertyAccessCollectionLocation
        {
            get { return ((System.Drawing.Point)(this["PropertyAccessCollectionLocation"])); }
            set { this["PropertyAccessCollectionLocation"] = value; }
        }

        [System.Configuration.UserScopedSetting()]
        [System.Configuration.DefaultSettingValue("0, 0")]
        public System.Drawing.Size PropertyAccessCollectionSize
        {
            get { return ((System.Drawing.Size)(this["PropertyAccessCollectionSize"])); }
            set { this["PropertyAccessCollectionSize"] = value; }
        }
    }
}
