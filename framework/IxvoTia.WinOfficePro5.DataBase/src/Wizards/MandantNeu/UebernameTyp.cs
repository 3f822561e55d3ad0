/*
 * Lists the import sources for a new Mandant. Each source has a filter value and a display label,
 * and each real source also has a file-name regex, a help text and a file pattern string.
 */
using System.ComponentModel;
using System.Web;

using IxvoTia.OfficeKit.Helpers;




namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
    public enum UebernameTyp
    {
        [Filter((MandantNeuWizardAllowance)0)]
        [EnumDisplayText("keine Übernahme")]
        None = 0,

        /// <summary>
        /// The regex requires the literal name Wo4Dat.lw. The dot is escaped, so it matches only a
        /// real dot.
        /// </summary>
        [Filter((MandantNeuWizardAllowance)4)]
        [EnumDisplayText("WinOffice pro 4.x")]
        [Description("Der Name der Quelldatei muss Wo4Dat.lw heißen.")]
        [RegexValidation(@"Wo4Dat\.lw")]
        [DefaultValue("WinOffice pro 4 Datenbank|*Wo4Dat*.lw")]
        Wo4x,

        /// <summary>
        /// The .gz group is optional, so both Wo5_Daten.lw and Wo5_Daten.lw.gz match. The
        /// DefaultValue string holds three label|pattern pairs, and a ';' joins two patterns in the
        /// first pair.
        /// </summary>
        [Filter((MandantNeuWizardAllowance)4)]
        [EnumDisplayText("WinOffice pro 5.x")]
        [Description("Der Name der Quelldatei muss Wo5_Daten.lw oder Wo5_Daten.lw.gz heißen.")]
        [RegexValidation(@"Wo5_Daten\.lw(\.gz)?")]
		[DefaultValue("alle WinOffice pro 5.x|*Wo5*Daten*.lw;*Wo5*Daten*.lw.gz|WinOffice pro 5.x Datenbank|*Wo5*Daten*.lw|WinOffice pro 5.x Mandant-Backup|*Wo5*Daten*.lw.gz")]
        Wo5x,

        [Filter((MandantNeuWizardAllowance)4)]
        [EnumDisplayText("office freund (Mandantensicherung)")]
        [Description("Der Name der Quelldatei muss enden auf: .dus.dump.mandant")]
        [RegexValidation(@"(\w)+\.of\.dump\.mandant")]
        [DefaultValue("Mandantensicherung|*.of.dump.mandant")]
        DUS,

        [Filter((MandantNeuWizardAllowance)4)]
        [EnumDisplayText("office freund (Vollsicherung)")]
        [Description("Der Name der Quelldatei muss enden auf: .dus.dump.komplett")]
        [RegexValidation(@"(\w)+\.of\.dump\.komplett")]
        [DefaultValue("Vollsicherung|*.of.dump.komplett")]
        DUS_FullBackup
    }

}
