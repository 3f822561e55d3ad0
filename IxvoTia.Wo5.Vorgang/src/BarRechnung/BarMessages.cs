/*
 * Shows HTML notices about deactivated cash-invoice functions, each one until the user declines to
 * see it again. Both public methods pass their own dialog flag, text and header to HandleDialog,
 * which keeps the opt-outs of all notices as bit flags in one integer global setting,
 * BAR_DisabledDialogs. Reading and updating that shared value in one place keeps the opt-out of
 * one notice from clearing another.
 */
using System;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using IxvoTia.OfficeKit.Remoting;
using System.Windows.Forms;

namespace IxvoTia.Wo5.Vorgang.BarRechnung
{
    internal static class BarMessages
    {
        /// <summary>
        /// Each member is its own bit so several opt-outs fit in one stored int; a new notice needs
        /// the next free bit, 1 &lt;&lt; 2, since a reused bit would hide two notices with one
        /// answer.
        /// </summary>
        [Flags]
        private enum DialogID
        {
            None = 0,
            InformiereBeiNeuemVorgang = 1 << 0,
            InformiereBeiGrundeinstellungen = 1 << 1
        }

        /// <summary>
        /// Shows the detailed notice, with the legal background and the list of disabled functions,
        /// unless the user has opted out of it.
        /// </summary>
        public static void InformiereBeiNeuemVorgang(IPluginColorStyleOwner owner, ISettingsManager settingsManager)
        {
            HandleDialog(
                DialogID.InformiereBeiNeuemVorgang,
                owner,
                settingsManager,
@"<html><body><div style=""font-family:'Segoe UI', sans-serif;"">
  <h3 style=""color:#b00020;"">⚠️ Hinweis zur Kassenmeldepflicht ab 31.07.2025</h3>
  <p><strong>Sehr geehrte Kunden,</strong></p>
  <p>Vor dem Hintergrund der <strong style=""color:#b00020;"">endgültigen Kassenmeldepflicht ab dem 31.07.2025</strong> wird an Office Freund häufig die Frage gestellt, ob das <strong>Office Freund Kassenbuch</strong> als elektronisches Aufzeichnungssystem im Sinne des § 146a (1) AO einzustufen ist.</p>
  <p><strong style=""color:green;"">Nach aktueller rechtlicher Auslegung</strong> und durch entsprechende Funktionseinschränkung erfüllt das Office Freund Kassenbuch <strong>nicht die Voraussetzungen eines elektronischen Aufzeichnungssystems</strong> gemäß § 146a AO i. V. m. § 1 Satz 1 KassenSichV. Es dient ausschließlich der <strong>manuellen Dokumentation des Kassenbestands</strong> und der <strong>revisionssicheren Kassensturzfähigkeit</strong> nach den GoBD.</p>
  <p>Da keine automatische, manipulationssichere Erfassung von Geschäftsvorfällen erfolgt, unterliegt das Kassenbuch <strong>weder der TSE-Pflicht</strong> (§ 146a Abs. 1 S. 2 AO) noch der <strong>Meldepflicht</strong> (§ 146a Abs. 4 AO).</p>

  <div style=""background-color:#fff3cd; border:1px solid #ffeeba; padding:10px; border-radius:5px; margin:15px 0;"">
    <p style=""margin:0;""><strong>🚫 Aus aktuellem Anlass deaktiviert:</strong></p>
    <ul style=""margin-top:5px;"">
      <li>„Bar Rechnungen automatisch in das Kassenbuch übertragen“</li>
      <li>„Bar Rechnungen sofort buchen“</li>
    </ul>
    <p style=""margin:5px 0 0 0;"">Diese Funktionen wurden vorsorglich entfernt, da sie potenziell als elektronische Aufzeichnungen gewertet werden könnten und somit unter § 146a AO fallen könnten.</p>
  </div>

  <div style=""background-color:#f8d7da; border:1px solid #f5c6cb; padding:10px; border-radius:5px; margin:15px 0;"">
    <p style=""margin:0;""><strong>❗ Hinweis zur Voreinstellung:</strong> Die genannten Funktionen sind <strong>auch im Voreinstellungsfenster</strong> nicht mehr auswählbar.</p>
  </div>

  <p>Für unsere <strong>zukünftige Cloud-Version</strong> mit erweiterten Kassenfunktionen ist eine <strong>TSE-Zertifizierung</strong> vorgesehen – <em>sofern die gesetzlichen Anforderungen dies erfordern</em>.</p>
</div>
</body></html>",
                "Hinweis: Geänderter Umgang mit Barzahlung"
            );
        }

        /// <summary>
        /// Shows the short notice listing the functions that are no longer available; its opt-out
        /// is kept apart from the detailed notice.
        /// </summary>
        public static void InformiereBeiGrundeinstellungen(IPluginColorStyleOwner owner, ISettingsManager settingsManager)
        {
            HandleDialog(
                DialogID.InformiereBeiGrundeinstellungen,
                owner,
                settingsManager,
@"<html><body><div style=""font-family:'Segoe UI', sans-serif;"">
  <div style=""background-color:#f8d7da; border:1px solid #f5c6cb; padding:10px; border-radius:5px;"">
    <p style=""margin:0;""><strong>❗ Hinweis:</strong> Die folgenden Funktionen sind nicht mehr verfügbar:</p>
    <ul style=""margin-top:5px;"">
      <li>„Bar Rechnungen automatisch in das Kassenbuch übertragen“</li>
      <li>„Bar Rechnungen sofort buchen“</li>
    </ul>
    <p style=""margin:5px 0 0 0;"">Hintergrund ist die gesetzliche Klarstellung zur Kassenmeldepflicht (§ 146a AO). Die Funktionen wurden vorsorglich deaktiviert, da sie potenziell als elektronische Aufzeichnungen gewertet werden könnten.</p>
    <p style=""margin:5px 0 0 0;"">Eine Wiederverfügbarkeit ist für die <strong>Cloud-Nachfolgeversion</strong> geplant – inklusive <strong>TSE-Zertifizierung</strong>, sofern gesetzlich erforderlich.</p>
  </div>
</div>
</body></html>",
                "Hinweis: Geänderter Umgang mit Barzahlung"
            );
        }

        /// <summary>
        /// Reads the stored opt-out bits, shows the dialog when the bit for dialogID is not set,
        /// and stores the bit when the user answers No.
        /// </summary>
        private static void HandleDialog(DialogID dialogID, IPluginColorStyleOwner owner, ISettingsManager settingsManager, string html, string header)
        {
            const GlobalSetting SETTING_DIALOG = GlobalSetting.BAR_DisabledDialogs;
            // A stored value that is not an int is treated like a missing one.
            var obj = settingsManager.Settings[SETTING_DIALOG];
            var displayedDialogs = (int)(obj != null && obj is int v ? v : (int)DialogID.None); // WENN KEINE SETTINGS EXISTIEREN -> WIRD EINMALIG NDIE DIALOG FENSTER ANGEZEIGT.

            // A stored 1 hides InformiereBeiNeuemVorgang while InformiereBeiGrundeinstellungen is
            // still shown.
            var show = !((DialogID)displayedDialogs).HasFlag(dialogID);
            // The && skips the dialog entirely when the notice is suppressed; the dialog asks
            // whether to show the message again, so Yes leaves the setting unchanged and the
            // notice appears on the next call.
            if (show && HtmlPreview.Show(owner, html, "Diese Nachricht erneut anzeigen?", header, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.No)
            {
                // OR-ing into the value read above keeps earlier opt-outs: a stored 2 plus this
                // notice's bit 1 saves 3.
                settingsManager.SetSetting(SETTING_DIALOG, (int)displayedDialogs | (int)dialogID);
            }
        }
    }
}
