/*
 * Stores per-user window state, location and size. Each property reads and writes the
 * ApplicationSettingsBase indexer under its own property name, so the key string must match that
 * name. The attribute strings Normal and 0, 0 supply the values until a saved one exists.
 */
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.Wo5.Tools.Properties
{
    /// <summary>
    /// Benutzereinstellungen der Werkzeuge: Zustand, Lage und Größe des Filterfensters beim Öffnen.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the single shared instance so that its indexer can be used from
        /// several threads, and Default always returns that wrapper.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Normal")]
        public FormWindowState StartWindowState
        {
            get { return (FormWindowState)this["StartWindowState"]; }
            set { this["StartWindowState"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0, 0")]
        public Point MainMenuLocation
        {
            get { return (Point)this["MainMenuLocation"]; }
            set { this["MainMenuLocation"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0, 0")]
        public Size StartSize
        {
            get { return (Size)this["StartSize"]; }
            set { this["StartSize"] = value; }
        }
    }
}
