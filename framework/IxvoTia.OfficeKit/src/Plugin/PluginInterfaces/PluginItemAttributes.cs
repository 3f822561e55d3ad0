using System;

namespace IxvoTia.OfficeKit.Plugin.PluginInterfaces
{
    /// <summary>
    /// Text, unter dem ein Plugin (Fenster, Verwaltungsseite) in einem Menü erscheint.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class PluginItemCaptionAttribute : Attribute
    {
        public PluginItemCaptionAttribute(string Caption)
        {
            this.Caption = Caption;
        }

        public string Caption { get; }
    }

    /// <summary>
    /// Wie ein Plugin im Menü eingeordnet wird: mit Trennlinie davor oder in einem Untermenü.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class PluginItemFlagAttribute : Attribute
    {
        public enum PluginFlags
        {
            /// <summary>Vor dem Eintrag steht eine Trennlinie.</summary>
            MenueSeparator,
            /// <summary>Der Eintrag steht im Untermenü <see cref="SubMenu"/>.</summary>
            SubMenu,
        }

        public PluginItemFlagAttribute(PluginFlags Flag)
            : this(Flag, null)
        {
        }

        public PluginItemFlagAttribute(PluginFlags Flag, string SubMenu)
        {
            this.Flag = Flag;
            this.SubMenu = SubMenu;
        }

        public PluginFlags Flag { get; }
        /// <summary>Name des Untermenüs (nur bei <see cref="PluginFlags.SubMenu"/>).</summary>
        public string SubMenu { get; }
    }
}
