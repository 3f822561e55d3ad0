/*
 * Declares metadata for extra invoice settings as three attribute-laden enums plus a syntax list.
 * Each ExtraSettings entry gives a label, the target fields it may fill, the one it fills by
 * default, and the kind of input it accepts. ExtraSettingsTargets lists those target fields as bit
 * flags, each with a default name string and a scope. ExtraSettingsSynthax lists the accepted
 * input patterns for each kind of input. The enums link only through attributes: an entry names a
 * target flag and a syntax kind, and those carry the rest.
 */
using System;
using System.ComponentModel;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace OF.Zugferd.ExtraSettings
{
    /// <summary>
    /// Entries are grouped by target: several German aliases, then one member named after the
    /// target code. That member's display text (for example "BG-14") equals the DefaultValue string
    /// of the matching ExtraSettingsTargets member. Values run from 1 to 28 without gaps.
    /// </summary>
    enum ExtraSettings
    {
        /// <summary>
        /// Carries no attributes, so it has no label, target or syntax to look up.
        /// </summary>
        None = 0,

        /// <summary>
        /// Every entry has an empty Description, so its label comes only from EnumDisplayText. Here
        /// AllowedTargets and DefaultTarget both name BG_14, the single target of the four
        /// DateRange entries.
        /// </summary>
        [EnumDisplayText("Leistungszeitraum")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BG_14)]
        [DefaultTarget(ExtraSettingsTargets.BG_14)]
        [SynthaxType(ExtraSettingsSynthax.DateRange)]
        Leistungszeitraum = 1,

        [EnumDisplayText("Leistungsperiode")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BG_14)]
        [DefaultTarget(ExtraSettingsTargets.BG_14)]
        [SynthaxType(ExtraSettingsSynthax.DateRange)]
        Leistungsperiode = 2,

        [EnumDisplayText("Abrechnungszeitraum")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BG_14)]
        [DefaultTarget(ExtraSettingsTargets.BG_14)]
        [SynthaxType(ExtraSettingsSynthax.DateRange)]
        Abrechnungszeitraum = 3,

        [EnumDisplayText("BG-14")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BG_14)]
        [DefaultTarget(ExtraSettingsTargets.BG_14)]
        [SynthaxType(ExtraSettingsSynthax.DateRange)]
        BG_14 = 4,

        /// <summary>
        /// BT_73 entries take one date rather than a range; the BT_74 group from Leistungsende on
        /// follows the same shape.
        /// </summary>
        [EnumDisplayText("Leistungsbeginn")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BT_73)]
        [DefaultTarget(ExtraSettingsTargets.BT_73)]
        [SynthaxType(ExtraSettingsSynthax.Date)]
        Leistungsbeginn = 5,

        [EnumDisplayText("Leistungsstart")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BT_73)]
        [DefaultTarget(ExtraSettingsTargets.BT_73)]
        [SynthaxType(ExtraSettingsSynthax.Date)]
        Leistungsstart = 6,

        [EnumDisplayText("Projektstart")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BT_73)]
        [DefaultTarget(ExtraSettingsTargets.BT_73)]
        [SynthaxType(ExtraSettingsSynthax.Date)]
        Projektstart = 7,

        [EnumDisplayText("Leistungsdatum")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BT_73)]
        [DefaultTarget(ExtraSettingsTargets.BT_73)]
        [SynthaxType(ExtraSettingsSynthax.Date)]
        Leistungsdatum = 8,

        [EnumDisplayText("BT-73")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BT_73)]
        [DefaultTarget(ExtraSettingsTargets.BT_73)]
        [SynthaxType(ExtraSettingsSynthax.Date)]
        BT_73 = 9,

        [EnumDisplayText("Leistungsende")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BT_74)]
        [DefaultTarget(ExtraSettingsTargets.BT_74)]
        [SynthaxType(ExtraSettingsSynthax.Date)]
        Leistungsende = 10,

        [EnumDisplayText("Leistungsabschluss")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BT_74)]
        [DefaultTarget(ExtraSettingsTargets.BT_74)]
        [SynthaxType(ExtraSettingsSynthax.Date)]
        Leistungsabschluss = 11,

        [EnumDisplayText("Projektende")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BT_74)]
        [DefaultTarget(ExtraSettingsTargets.BT_74)]
        [SynthaxType(ExtraSettingsSynthax.Date)]
        Projektende = 12,

        [EnumDisplayText("BT-74")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BT_74)]
        [DefaultTarget(ExtraSettingsTargets.BT_74)]
        [SynthaxType(ExtraSettingsSynthax.Date)]
        BT_74 = 13,

        /// <summary>
        /// Entries 14 to 17 fill BT_34 and entries 25 to 28 fill BT_49, and both groups accept the
        /// EAddress syntax.
        /// </summary>
        [EnumDisplayText("Verkäufer-E-Adresse")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BT_34)]
        [DefaultTarget(ExtraSettingsTargets.BT_34)]
        [SynthaxType(ExtraSettingsSynthax.EAddress)]
        VerkäuferEAdresse = 14,

        [EnumDisplayText("Elektronische Adresse (Verkäufer)")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BT_34)]
        [DefaultTarget(ExtraSettingsTargets.BT_34)]
        [SynthaxType(ExtraSettingsSynthax.EAddress)]
        ElektronischeAdresse_Verkäufer_ = 15,

        [EnumDisplayText("E-Adresse (Verkäufer)")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BT_34)]
        [DefaultTarget(ExtraSettingsTargets.BT_34)]
        [SynthaxType(ExtraSettingsSynthax.EAddress)]
        EAdresse_Verkäufer_ = 16,

        [EnumDisplayText("BT-34")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BT_34)]
        [DefaultTarget(ExtraSettingsTargets.BT_34)]
        [SynthaxType(ExtraSettingsSynthax.EAddress)]
        BT_34 = 17,

        /// <summary>
        /// AllowedTargets is a bitwise OR of two flags (16 | 64 = 80), so these three aliases may
        /// fill either BT_46 or BT_71, with BT_46 as the default.
        /// </summary>
        [EnumDisplayText("Käufernummer")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BT_46 | ExtraSettingsTargets.BT_71)]
        [DefaultTarget(ExtraSettingsTargets.BT_46)]
        [SynthaxType(ExtraSettingsSynthax.Nummer)]
        Käufernummer = 18,

        [EnumDisplayText("Käuferfiliale")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BT_46 | ExtraSettingsTargets.BT_71)]
        [DefaultTarget(ExtraSettingsTargets.BT_46)]
        [SynthaxType(ExtraSettingsSynthax.Nummer)]
        Käuferfiliale = 19,

        [EnumDisplayText("Filialnummer")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BT_46 | ExtraSettingsTargets.BT_71)]
        [DefaultTarget(ExtraSettingsTargets.BT_46)]
        [SynthaxType(ExtraSettingsSynthax.Nummer)]
        Filialnummer = 20,

        /// <summary>
        /// Unlike the three aliases above it, this code-named entry allows only BT_46.
        /// </summary>
        [EnumDisplayText("BT-46")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BT_46)]
        [DefaultTarget(ExtraSettingsTargets.BT_46)]
        [SynthaxType(ExtraSettingsSynthax.Nummer)]
        BT_46 = 21,

        /// <summary>
        /// Lieferfiliale and Empfängerfiliale allow only BT_71, so unlike Käuferfiliale they cannot
        /// point at BT_46.
        /// </summary>
        [EnumDisplayText("Lieferfiliale")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BT_71)]
        [DefaultTarget(ExtraSettingsTargets.BT_71)]
        [SynthaxType(ExtraSettingsSynthax.Nummer)]
        Lieferfiliale = 22,

        [EnumDisplayText("Empfängerfiliale")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BT_71)]
        [DefaultTarget(ExtraSettingsTargets.BT_71)]
        [SynthaxType(ExtraSettingsSynthax.Nummer)]
        Empfängerfiliale = 23,

        [EnumDisplayText("BT-71")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BT_71)]
        [DefaultTarget(ExtraSettingsTargets.BT_71)]
        [SynthaxType(ExtraSettingsSynthax.Nummer)]
        BT_71 = 24,

        [EnumDisplayText("Käufer-E-Adresse")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BT_49)]
        [DefaultTarget(ExtraSettingsTargets.BT_49)]
        [SynthaxType(ExtraSettingsSynthax.EAddress)]
        KäuferEAdresse = 25,

        [EnumDisplayText("Elektronische Adresse (Käufer)")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BT_49)]
        [DefaultTarget(ExtraSettingsTargets.BT_49)]
        [SynthaxType(ExtraSettingsSynthax.EAddress)]
        ElektronischeAdresse_Käufer_ = 26,

        [EnumDisplayText("E-Adresse (Käufer)")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BT_49)]
        [DefaultTarget(ExtraSettingsTargets.BT_49)]
        [SynthaxType(ExtraSettingsSynthax.EAddress)]
        EAdresse_Käufer_ = 27,

        [EnumDisplayText("BT-49")]
        [Description("")]
        [AllowedTargets(ExtraSettingsTargets.BT_49)]
        [DefaultTarget(ExtraSettingsTargets.BT_49)]
        [SynthaxType(ExtraSettingsSynthax.EAddress)]
        BT_49 = 28,
    }

    /// <summary>
    /// Values are distinct powers of two (1 to 64), so one value can hold any set of targets, as
    /// AllowedTargets does; None = 0 is the empty set. Each DefaultValue string matches the display
    /// text of the code-named ExtraSettings entry.
    /// </summary>
    [Flags]
    enum ExtraSettingsTargets
    {
        None = 0,

        /// <summary>
        /// A "-&gt;" in a display text marks a part of a parent field, such as the start and end of
        /// Leistungszeitraum. Every target here has Global scope.
        /// </summary>
        [EnumDisplayText("Leistungszeitraum")]
        [DefaultValue("BG-14")]
        [Scope(ExtraSettingsScope.Global)]
        BG_14 = 1,

        [EnumDisplayText("Leistungszeitraum -> Start")]
        [DefaultValue("BT-73")]
        [Scope(ExtraSettingsScope.Global)]
        BT_73 = 2,

        [EnumDisplayText("Leistungszeitraum -> Ende")]
        [DefaultValue("BT-74")]
        [Scope(ExtraSettingsScope.Global)]
        BT_74 = 4,

        [EnumDisplayText("Ihre E-Rechnungsadresse")]
        [DefaultValue("BT-34")]
        [Scope(ExtraSettingsScope.Global)]
        BT_34 = 8,

        [EnumDisplayText("Käufer -> Globale ID")]
        [DefaultValue("BT-46")]
        [Scope(ExtraSettingsScope.Global)]
        BT_46 = 16,

        [EnumDisplayText("Käufer -> E-Rechnungsadresse")]
        [DefaultValue("BT-49")]
        [Scope(ExtraSettingsScope.Global)]
        BT_49 = 32,

        [EnumDisplayText("Lieferungsziel -> Globale ID")]
        [DefaultValue("BT-71")]
        [Scope(ExtraSettingsScope.Global)]
        BT_71 = 64
    }

    /// <summary>
    /// Marked Flags, but the members take the implicit values Global = 0 and Position = 1. No
    /// target above uses Position.
    /// </summary>
    [Flags]
    enum ExtraSettingsScope
    {
        Global,
        Position
    }

    /// <summary>
    /// Each member lists its accepted input patterns as repeated Synthax attributes, which the
    /// language allows only if that attribute permits multiple use. The arguments are pattern,
    /// short form, hint (empty when there is none) and a flag. Every pattern whose flag is false
    /// appends a "|" and {1} to the base pattern, while patterns with the flag true contain only
    /// {0}.
    /// </summary>
    enum ExtraSettingsSynthax
    {
        /// <summary>
        /// Date has a single pattern, tt.mm.jjjj, and no form with {1}.
        /// </summary>
        [Synthax("#{0}: tt.mm.jjjj", "Datum", "", true)]
        Date = 0,
        /// <summary>
        /// The four range forms each appear twice, once plain and once with {1}. The hint on the
        /// month-only forms states that the year is taken from the invoice date.
        /// </summary>
        [Synthax("#{0}: tt.mm.jjjj - tt.mm.jjjj", "[Datum] - [Datum]", "", true)]
        [Synthax("#{0}: tt.mm.jjjj bis tt.mm.jjjj", "[Datum] bis [Datum]", "", true)]
        [Synthax("#{0}: mmmm jjjj", "[Monatsname] [Jahr]", "Monatsname: 3 Buchstaben oder ausgeschrieben", true)]
        [Synthax("#{0}: mmmm", "[Monatsname]", "Monatsname: 3 Buchstaben oder ausgeschrieben | Das Jahr wir vom Rechnungsdatum übernommen", true)]

        [Synthax("#{0}: tt.mm.jjjj - tt.mm.jjjj | {1}", "[Datum] - [Datum]", "", false)]
        [Synthax("#{0}: tt.mm.jjjj bis tt.mm.jjjj | {1}", "[Datum] bis [Datum]", "", false)]
        [Synthax("#{0}: mmmm jjjj | {1}", "[Monatsname] [Jahr]", "Monatsname: 3 Buchstaben oder ausgeschrieben", false)]
        [Synthax("#{0}: mmmm | {1}", "[Monatsname]", "Monatsname: 3 Buchstaben oder ausgeschrieben | Das Jahr wir vom Rechnungsdatum übernommen", false)]
        DateRange = 1,

        /// <summary>
        /// EAddress has no {1} form; the second pattern adds an address scheme after "|".
        /// </summary>
        [Synthax("#{0}: <E-Rechnungsadresse>", "E-Rechnungsadresse als E-Mail- oder FTP-Adresse", "", true)]
        [Synthax("#{0}: <E-Rechnungsadresse>|<Schema>", "E-Rechnungsadresse: Adresse | Adressschema", "Adresse in einem der erlaubten Adressschemata", true)]
        EAddress = 2,

        /// <summary>
        /// Nummer always needs a scheme after the number; the second pattern only adds {1}.
        /// </summary>
        [Synthax("#{0}: <Nummer>|<Schema>", "[Nummer im Format eines Schemas]|[Nummernschema]", "", true)]
        [Synthax("#{0}: <Nummer>|<Schema>|{1}", "[Nummer im Format eines Schemas]|[Nummernschema]", "", false)]
        Nummer = 3
    }
}
