/*
 * Builds the help text for a settings window from the current ConfigId and shows it in the Info
 * control. A StringBuilder is started with a header from IDH.StartDoc and then filled by one
 * switch case. Each case appends styled inline pieces and paragraphs through IDH. The finished
 * string is assigned to Info.Rtf in a single step at the end.
 */
using System.Drawing;
using IxvoTia.Wo5.Constants;
using System.Windows.Forms;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.Wo5.GUITools;
using static IxvoTia.OfficeKit.UserAccessRights;
using System.Text;

namespace IxvoTia.Wo5.Grundeinstellungen
{
    public sealed partial class Settings : Wo5MaskOnlyInputWindow
    {
        /// <summary>
        /// Needs ConfigId and the Info control to be set before it runs. It replaces the whole Info
        /// content on each call. If ConfigId matches no case, including when it is null, nothing is
        /// added after StartDoc, and that bare document is still assigned.
        /// </summary>
        private void CreateInfoText()
        {
            StringBuilder sb = new StringBuilder();
            // StartDoc must run before any text is appended. It gets a size constant and the name
            // of Info's current font, so the help text uses the control's font family.
            IDH.StartDoc(sb, _Size.SIZE14, Info.Font.Name.ToString());
            // The switch matches whole strings, case-sensitively. A key with different spelling or
            // casing falls through silently, because there is no default branch.
            switch (ConfigId)
            {

                // -------------------------------------

                case "Vorgang_Vorgangsnummern":

                    IDH.AddParagraph(sb, "In diesem Fenster können Sie die Einstellungen für die Erzeugung der Vorgangsnummern bearbeiten.");
                    // Calling AddParagraph with only the builder is how this method separates text
                    // blocks. Every case uses it the same way.
                    IDH.AddParagraph(sb);
                    // One sentence is assembled from consecutive AddSingleText segments, and the
                    // AddParagraph that follows carries its last words. This lets a single word,
                    // here "blauer", get its own bold blue style. The calls must stay in this
                    // order, or the rendered sentence is scrambled.
                    IDH.AddSingleText(sb, "In den Spalten mit");
                    IDH.AddSingleText(sb, "blauer", FontStyle.Bold, _Color.Blue);
                    IDH.AddParagraph(sb, "Überschrift können Sie die Tabellenwerte bearbeiten.");
                    IDH.AddParagraph(sb);
                    IDH.AddParagraph(sb, "Sie können eine Auftragsnummer automatisch");
                    // The "+ " markers are bold segments placed in front of the two generation
                    // modes. Only the two paragraphs after them pass EmptyRendering.Normal.
                    IDH.AddSingleText(sb, "+ ", FontStyle.Bold);
                    IDH.AddParagraph(sb, "fortlaufend, bzw. ", EmptyRendering.Normal);
                    IDH.AddSingleText(sb, "+ ", FontStyle.Bold);
                    IDH.AddParagraph(sb, "datumskodiert erzeugen.", EmptyRendering.Normal);
                    IDH.AddParagraph(sb);
                    IDH.AddParagraph(sb, "Der Aufbau einer automatisch erzeugten Auftragsnummer ist ohne (-)");
                    IDH.AddSingleText(sb, "Präfix-Aktuell-Postfix", FontStyle.Bold);
                    IDH.AddParagraph(sb, "bzw.");
                    IDH.AddParagraph(sb, "Präfix-Aktuelles Datum-fortlaufende Nummer-Postfix", FontStyle.Bold);
                    IDH.AddParagraph(sb);
                    // The explanation of the "Aktuell" part and the date-coded format runs over
                    // many segments, so that each key term can be set in bold inside a continuous
                    // text.
                    IDH.AddSingleText(sb, "...dabei stellt");
                    IDH.AddSingleText(sb, "Aktuell", FontStyle.Bold);
                    IDH.AddParagraph(sb, "den inkrementierten Teil der zuletzt vergebenen Auftragsnummer dar.");
                    IDH.AddSingleText(sb, "In Abhängigkeit der");
                    IDH.AddSingleText(sb, "Kodierung", FontStyle.Bold);
                    IDH.AddSingleText(sb, "wird");
                    IDH.AddSingleText(sb, "Aktuell", FontStyle.Bold);
                    IDH.AddSingleText(sb, "im Nummernformat bzw. das");
                    IDH.AddSingleText(sb, "aktuelle Datum", FontStyle.Bold);
                    IDH.AddSingleText(sb, "im Datumsformat + fortlaufender Nummer dargestellt.");
                    IDH.AddSingleText(sb, "Bei");
                    IDH.AddSingleText(sb, "datumskodiert", FontStyle.Bold);
                    IDH.AddParagraph(sb, "wird die fortlaufende Nummer jeden Monat neu gestartet.");
                    IDH.AddParagraph(sb);
                    IDH.AddSingleText(sb, "Falls Sie");
                    IDH.AddSingleText(sb, "Editierbar", FontStyle.Bold);
                    IDH.AddParagraph(sb, "ausgewählt haben können Sie die erzeugte Auftragsnummer editieren.");
                    // This is the only paragraph in this case with an explicit regular style and
                    // blue colour. It sets the closing caution apart from the bold terms above it.
                    IDH.AddParagraph(sb, "(Bitte verwenden Sie diese Einstellung nur im Ausnahmefall.)", FontStyle.Regular, _Color.Blue);
                    break;

                // -------------------------------------

                case "Vorgang_Typ":

                    // This case and the next two are the intro sentence plus the same blue-column
                    // hint. The hint is repeated in each case rather than shared, so changing its
                    // wording means editing every copy.
                    IDH.AddParagraph(sb, "In diesem Fenster können Sie die Bezeichnung für Auftragstypen bearbeiten.");
                    IDH.AddParagraph(sb);
                    IDH.AddSingleText(sb, "In den Spalten mit");
                    IDH.AddSingleText(sb, "blauer", FontStyle.Bold, _Color.Blue);
                    IDH.AddParagraph(sb, "Überschrift können Sie die Tabellenwerte bearbeiten.");
                    break;

                // -------------------------------------

                case "Artikel_Preisgruppen":

                    IDH.AddParagraph(sb, "In diesem Fenster können Sie die prozentuale Stufung der Preisgruppen und deren Bezeichnung ändern.");
                    IDH.AddParagraph(sb);
                    IDH.AddSingleText(sb, "In den Spalten mit");
                    IDH.AddSingleText(sb, "blauer", FontStyle.Bold, _Color.Blue);
                    IDH.AddParagraph(sb, "Überschrift können Sie die Tabellenwerte bearbeiten.");
                    break;

                // -------------------------------------

                case "Vorgang_Waehrung":

                    IDH.AddParagraph(sb, "In diesem Fenster können Sie die Währungseinstellungen verändern.");
                    IDH.AddParagraph(sb);
                    IDH.AddSingleText(sb, "In den Spalten mit");
                    IDH.AddSingleText(sb, "blauer", FontStyle.Bold, _Color.Blue);
                    IDH.AddParagraph(sb, "Überschrift können Sie die Tabellenwerte bearbeiten.");
                    break;

                // -------------------------------------

                case "Person_Kundennummern":

                    // This case repeats the intro and blue-column hint from the order-number case.
                    // It adds only the plain structure line, without the date-coded variant.
                    IDH.AddParagraph(sb, "In diesem Fenster können Sie die Einstellungen für die Erzeugung von Kundennummern bearbeiten.");
                    IDH.AddParagraph(sb);
                    IDH.AddSingleText(sb, "In den Spalten mit");
                    IDH.AddSingleText(sb, "blauer", FontStyle.Bold, _Color.Blue);
                    IDH.AddParagraph(sb, "Überschrift können Sie die Tabellenwerte bearbeiten.");
                    IDH.AddParagraph(sb);
                    IDH.AddParagraph(sb, "Der Aufbau einer automatisch erzeugten Kundennummer ist ohne (-)");
                    IDH.AddSingleText(sb, "Präfix-Aktuell-Postfix", FontStyle.Bold);
                    break;

                // -------------------------------------

                case "Netzwerk":

                    // The network case describes two choices, each as a plain sentence followed by
                    // the option name in bold.
                    IDH.AddParagraph(sb, "In diesem Fenster können Sie Einstellungen zur Aktualisierung von Daten im Netzwerk vornehmen.");
                    IDH.AddParagraph(sb);

                    IDH.AddParagraph(sb, "Falls Sie OfficeFreund im Einzelplatzbetrieb verwenden wählen Sie:");
                    IDH.AddParagraph(sb, "Nicht automatisch aktualisieren  (Einzelplatzbetrieb)", FontStyle.Bold);
                    IDH.AddParagraph(sb);

                    IDH.AddParagraph(sb);

                    IDH.AddParagraph(sb, "Falls Sie OfficeFreund im Netzwerkbetrieb verwenden wählen Sie:");
                    IDH.AddParagraph(sb, "Automatisch aktualisieren (Netzwerkbetrieb)", FontStyle.Bold);
                    // "Aktualisierungszeit" is split out so that it can be coloured blue while
                    // staying regular weight. The closing words of the sentence follow in the
                    // AddParagraph call.
                    IDH.AddSingleText(sb, "Falls Sie dann z.B. die Auftragsverwaltung geöffnet haben werden neue bzw. bearbeitete Vorgänge von anderen Arbeitsplätzen im Abstand der eingetragenen");
                    IDH.AddSingleText(sb, "Aktualisierungszeit", FontStyle.Regular, _Color.Blue);
                    IDH.AddParagraph(sb, "automatisch aktualisiert");
                    break;

                // -------------------------------------

                case "Sucheinstellungen":

                    IDH.AddParagraph(sb, "In diesem Fenster können Sie Einstellungen zum Suchverhalten in Schnellsuchfeldern vornehmen.");
                    IDH.AddParagraph(sb);

                    // The record-count figures in this case are advice text only. Nothing in this
                    // method checks real data counts or selects a setting.
                    IDH.AddParagraph(sb, "Falls Sie in OfficeFreund wenige Artikel und Adressdatensätze (< 5.000) haben, sollten Sie die Einstellung:");
                    IDH.AddParagraph(sb, ">>Suche nach dem zweiten eingegebenen Zeichen starten<< auswählen.", FontStyle.Bold);
                    IDH.AddParagraph(sb);
                 
                    IDH.AddParagraph(sb);
                    IDH.AddParagraph(sb, "Falls Sie in OfficeFreund z.B. sehr viele Artikel haben (> 20.000), sollten Sie die Einstellung:");
                    IDH.AddParagraph(sb, ">>Suche erst bei 'Enter', bzw. 'Strg+F' ausführen<< auswählen.", FontStyle.Bold);
                    break;

            }

            // The assignment happens once, after the switch, so the control receives the complete
            // document at a time rather than partial text.
            Info.Rtf = sb.ToString();
        }

    }
}
