/*
 * Lists the ways a Mandant can be removed, from permanent deletion down to only hiding it in
 * office freund. Each way has a display label and a German explanation.
 */
using System.Web;

using IxvoTia.OfficeKit.Helpers;


namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantLoeschen
{
    public enum MandantLoeschenType
    {
        /// <summary>
        /// None is 0, the default of an unset field, so a result that still holds it means no
        /// removal mode was picked.
        /// </summary>
        None = 0,
        /// <summary>
        /// The values 1 to 3 are explicit, so the stored numbers do not shift if members are
        /// reordered.
        /// </summary>
        [EnumDisplayText("Vollständiges, endgültiges Löschen der Daten")]
        [System.ComponentModel.Description("Alle Daten und Dateien des Mandanten werden endgültig vom System gelöscht (und damit Speicherplatz auf dem Server freigegeben). Dieser Vorgang kann nicht ohne ein Backup rückgängig gemacht werden!")]
        FullDelete = 1,
        [EnumDisplayText("Entfernen der Sichbarkeit in office freund, Netzwerk und DbServer")]
        [System.ComponentModel.Description("Es werden keine Daten oder Dateien gelöscht, jedoch wird deren Verteilung im Netzwerk über SqlServer und Dateifreigaben unterbunden. Dieser Vorgang kann nur mit großer Schwierigkeit ohne Backup rückgängig gemacht werden (nicht im kostenlosen Support enthalten!)")]
        Remove = 2,
        [EnumDisplayText("Entfernen der Sichtbarkeit aus office freund")]
        [System.ComponentModel.Description("Es werden keine Daten oder Dateien gelöscht, jedoch wird die Verfügbarkeit des Mandanten in office freund unterbunden. Die Dateien des Mandanten bleiben im Netzwerk verfügbar. Sie können den Mandanten später erneut anbinden oder über ein Backup wiederherstellen.")]
        Deregister = 3,
    }
}
