using System;

namespace OF.Zugferd.ExtraSettings
{
    /// <summary>
    /// Ziele (BT/BG), in die ein Merker einer Rechnung geschrieben werden darf.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    sealed class AllowedTargetsAttribute : Attribute
    {
        public readonly ExtraSettingsTargets target;
        public AllowedTargetsAttribute(ExtraSettingsTargets target) { this.target = target; }
    }

    /// <summary>
    /// Ziel, das ein Merker ohne Zielangabe füllt.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    sealed class DefaultTargetAttribute : Attribute
    {
        public readonly ExtraSettingsTargets target;
        public DefaultTargetAttribute(ExtraSettingsTargets target) { this.target = target; }
    }

    /// <summary>
    /// Schreibweise (ExtraSettingsSynthax), in der der Wert eines Merkers steht.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    sealed class SynthaxTypeAttribute : Attribute
    {
        public readonly ExtraSettingsSynthax synthax;
        public SynthaxTypeAttribute(ExtraSettingsSynthax synthax) { this.synthax = synthax; }
    }

    /// <summary>
    /// Geltungsbereich eines Ziels: ganze Rechnung oder Position.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    sealed class ScopeAttribute : Attribute
    {
        public readonly ExtraSettingsScope scope;
        public ScopeAttribute(ExtraSettingsScope scope) { this.scope = scope; }
    }

    /// <summary>
    /// Eine erlaubte Eingabeform: Formatvorgabe ({0} = Merker, {1} = Ziel), Anzeige, Beschreibung und ob sie
    /// für das Standardziel (ohne Zielangabe) gilt.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    sealed class SynthaxAttribute : Attribute
    {
        public readonly string synthax;
        public readonly string display;
        public readonly string description;
        public readonly bool isDefaultTargetSynthax;
        public SynthaxAttribute(string synthax, string display, string description, bool isDefaultTargetSynthax)
        {
            this.synthax = synthax;
            this.display = display;
            this.description = description;
            this.isDefaultTargetSynthax = isDefaultTargetSynthax;
        }
    }
}
