/*
 * Keeps a separate settings container rebuilt from the global SettingsManager settings.
 * RefreshSettings serializes the current settings into a byte buffer and deserializes those bytes
 * into a newly created container. That container replaces the previous one. The constructor calls
 * it, so Settings is filled as soon as the component exists, and callers can refresh it again or
 * replace it through the setter.
 */
using System.ComponentModel;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.ErrorHandling;

namespace IxvoTia.Wo5.GUITools.Controls
{
    public sealed class OKPersistedGlobalSettings : Component
    {
        public OKPersistedGlobalSettings()
        {
            this.RefreshSettings();
        }

        SettingsManager.SettingsDictionaryContainer _Settings;

        public void RefreshSettings()
        {
            using( SimmoTech.Utils.Serialization.SerializationWriter writer = new SimmoTech.Utils.Serialization.SerializationWriter() )
            {
                // The current global settings are written into the in-memory writer, whose bytes
                // feed the reader below.
                SettingsManager.GetSettings( false ).SerializeOwnedData( writer, null );

                using( SimmoTech.Utils.Serialization.SerializationReader reader = new SimmoTech.Utils.Serialization.SerializationReader( writer.ToArray() ) )
                {
                    // Casting null to the dictionary type selects this constructor overload and
                    // starts from an empty container.
                    this._Settings = new SettingsManager.SettingsDictionaryContainer( ( System.Collections.Generic.Dictionary<SettingsManager.GlobalSetting, object> )null ); // Leeren Container herstellen
                    // Any earlier container has already been replaced at this point, so a failure
                    // here leaves a partly filled one.
                    this._Settings.DeserializeOwnedData( reader, null );
                }
            }
        }



        // Nicht zur grafischen Visualisierung vorgesehen.
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public SettingsManager.SettingsDictionaryContainer Settings
        {
            get
            {
                return this._Settings;
            }
            set
            {
                this._Settings = value;
            }
        }
    }
}
