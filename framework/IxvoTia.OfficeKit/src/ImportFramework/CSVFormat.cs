/*
 * Enumerates import file formats: Description holds a German display label and DefaultValue holds
 * a schema.ini-style format token. The definition-file and Installed entries have no DefaultValue.
 */
using System.ComponentModel;

namespace IxvoTia.OfficeKit.ImportFramework
{
    public enum CSVFormat
    {
        [Description("Strichpunkt-getrennt")]
        [DefaultValue(@"Delimited(;)")]
        SemiColonDelimited = 0x00,

        [Description("Komma-getrennt")]
        [DefaultValue(@"CSVDelimited")]
        ColonDelimited = 0x01,

        [Description("Tab-getrennt")]
        [DefaultValue(@"TabDelimited")]
        TabDelimited = 0x02,

        [Description("Leerzeichen-getrennt")]
        [DefaultValue(@"Delimited( )")]
        SpaceDelimited = 0x03,

        [Description("Definitions Datei")]
        Schema_ini = 0x04,

        Installed = 0x05
    }
}
