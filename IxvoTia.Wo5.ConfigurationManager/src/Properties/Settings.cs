namespace IxvoTia.Wo5.SettingsManager.Properties
{
    /// <summary>Einstellungen des Einstellungs-Managers (überschreibbar in der plugin.config).</summary>
    internal sealed partial class Settings : System.Configuration.ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        /// <summary>
        /// Die Palette der Programmoberfläche: eine Palettendatei neben dem Plugin, sonst der Name
        /// eines PaletteMode; leer lädt die Palette über den Import-Dialog.
        /// </summary>
        [System.Configuration.ApplicationScopedSetting]
        [System.Configuration.DefaultSettingValue("WinOfficeDefault.xml")]
        public string PaletteName => (string)this[nameof(PaletteName)];
    }
}
