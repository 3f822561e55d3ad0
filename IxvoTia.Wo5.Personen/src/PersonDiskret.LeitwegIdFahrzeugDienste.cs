/*
 * Checks and completes a Leitweg-ID typed into the person mask, and wires up the vehicle search,
 * the window subtitle, a "SaveAndExit" service and disposal. The Leitweg-ID button splits the
 * input on dashes and keeps the first two parts. It turns letters into two-digit numbers, computes
 * a modulo 11 check digit over the first 12 digits, and writes the ID back with the new digit.
 * Before each call the vehicle search receives a stored search configuration, which a one-shot
 * handler copies back afterwards, and a confirmed result becomes a new row in the person's vehicle
 * table. The "SaveAndExit" service loads, validates and saves the form without showing it, and
 * opens it modally only when that path throws or is cancelled.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Plugin;
using System.Data;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using System.ComponentModel;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.RemoteLoader;
using static IxvoTia.OfficeKit.Shared.DataBaseSearch;
using IxvoTia.OfficeKit.Shared;

namespace IxvoTia.Wo5.Personen
{
    public sealed partial class PersonDiskret : Wo5MaskOnlyInputWindow, IKitLifetimeClient, IModalServicePlugin, IPluginStateHandling, IInvokeServiceHandling
    {
        /// <summary>
        /// Reads LeitwegID.Text twice: once for the first two parts kept as typed for the output,
        /// and once for the cleaned digit string the check digit is computed from. For example,
        /// "04011000-1234512345-06" keeps "04011000-1234512345", and its old last part is replaced
        /// by the newly computed digit.
        /// </summary>
        void BtnLeitwegIDPruefen_Click(object sender, EventArgs e)
        {
            string leitwegID = string.Empty;

            // Keeps letters and the dash between the parts as typed, while the check digit below
            // is computed from the letter-converted string.
            string gobadressierung_feinadressierung = Extract_Gobadressierung_Feinadressierung(LeitwegID.Text);

            // Leitweg bereinigen.
            leitwegID = CleanLeitwegId(LeitwegID.Text);

            // The cleaned ID is empty when the input does not split into two or three
            // dash-separated parts, and also when those parts are themselves empty, as for "-".
            if (leitwegID == string.Empty)
            {
                LeitwegIDPruefungLbl.Text = "Bitte geben Sie eine korrekte Leitweg-ID ein.";
                return;
            }

            int checksum = CalculateLeitwegIDChecksum(leitwegID);
            // A result of -1 is only produced when the rest was 1, and it is reported to the user
            // as an invalid check digit.
            if (checksum == -1)
            {
                LeitwegIDPruefungLbl.Text = "Prüfziffer nicht korrekt!";
                return;
            }

            // The check digit is 0 to 9 at this point, so the new third part is one character,
            // such as "-7", whatever the third part held before.
            LeitwegID.Text = gobadressierung_feinadressierung + '-' + checksum.ToString();
        }

        // Funktion zur Bestimmung der Prüfziffer separat
        static int CalculateLeitwegIDChecksum(string leitwegID_clean)
        {
            // Entferne eventuelle nicht-numerische Zeichen
            string pureDigits = new string(leitwegID_clean.Where(char.IsDigit).ToArray());

            // Multiplikatoren für die Berechnung
            int[] multiplicators = { 2, 3, 4, 5, 6, 7, 8, 9, 2, 3, 4, 5 };
            // Only the digits of the cleaned string count, and shorter inputs are not rejected
            // here. For example, "123" gives 1*2 + 2*3 + 3*4 = 20, rest 9 and check digit 2.
            int sumAll = 0;

            // Berechnung der gewichteten Summe
            for (int i = 0; i < 12 && i < pureDigits.Length; i++)
            {
                // Weighs at most the first 12 digits after cleaning, and digits past the twelfth
                // are ignored.
                int digValue = pureDigits[i] - '0';
                // The multiplier index equals the digit index, so the first eight digits get
                // weights 2 to 9, and the ninth digit is weighed with 2 again.
                sumAll += digValue * multiplicators[i];
            }

            // Berechnung des Prüfsumme-Teils
            int rest = sumAll % 11;
            // Modulo 11 check digit. For example, a sum of 100 leaves rest 1, giving 10, which
            // becomes -1 (no valid digit). A rest of 0 gives 11, which becomes 0.
            int checksum = (11 - rest) % 11;
            if (checksum == 10)
            {
                checksum = -1;
            }

            return checksum;
        }

        // Funktion zum Ersetzen von Buchstaben durch Positionen im Alphabet
        private static string ReplaceLettersWithPositions(string input)
        {
            // Builds the result by concatenating one character at a time. The result can be longer
            // than the input, because each letter becomes two digits.
            string result = "";

            foreach (char c in input)
            {
                if (char.IsLetter(c))
                {
                    // For A to Z this gives 10 to 35, so "AB1" becomes "10111". Lowercase letters
                    // give the same numbers as uppercase ones.
                    int position = char.ToUpper(c) - 'A' + 10; // UPPERCASE!!!
                    result += position.ToString();
                }
                else
                {
                    // Digits, spaces and any other non-letters pass through unchanged; the
                    // checksum method later drops everything that is not a digit.
                    result += c.ToString();
                }
            }
            return result;
        }

        // Funktion zum Entfernen von Bindestrichen
        private string CleanLeitwegId(string leitwegID)
        {
            // Two or three parts are accepted, so any part after a second dash, where the old
            // check digit stands, is dropped. Four or more parts, or no dash at all, leave the
            // result empty. For example, "ABC-12-3" gives "ABC12", which becomes "10111212" after
            // the letters are replaced.
            string[] parts = leitwegID.Split('-');

            string cleaned = string.Empty;

            if(parts.Length >= 2 && parts.Length<= 3)
            {
                 cleaned = parts[0] + parts[1];
            }


            // Buchstaben in Positionen umwandeln
            cleaned = ReplaceLettersWithPositions(cleaned);

            return cleaned;
        }

        // Funktion zum Extrahieren der Gobadressierung und Feinadressierung
        private string Extract_Gobadressierung_Feinadressierung(string leitwegID)
        {
            // Applies the same two-or-three-part rule as CleanLeitwegId, and any input outside
            // that rule gives an empty string.
            string[] parts = leitwegID.Split('-');

            string result = string.Empty;

            if (parts.Length >= 2 && parts.Length <= 3)
            {
                result = parts[0] + '-' + parts[1];
            }



            return result;
        }

        /// <summary>
        /// The stored SearchConfig.Fahrzeug is handed to the search owner as its memento here and
        /// read back after the call, so settings changed during one vehicle search carry over into
        /// the next.
        /// </summary>
        void searchTrigger_FahrzeugSuchen_BeforeSearchCall(object sender, CancelEventArgs e)
        {
            // A sender that is not a SearchTrigger is ignored and the search stays unconfigured.
            // This handler never sets e.Cancel.
            OKDataBaseSearch.SearchTrigger Trigger = sender as OKDataBaseSearch.SearchTrigger;
            if (Trigger == null) return;
            Trigger.Owner.Settings.CallingPluginColor = this.PCS.refColor;
            Trigger.SearchColumn = "TSN,FSN,HSN";
            Trigger.Owner.Settings.Preselect = null;
            Trigger.Owner.Settings.UseEditButton = true;
            Trigger.Owner.Settings.NewButtonSplitEntries = new string[] { "" };
            Trigger.Owner.Settings.SearchBehavior = SearchSettings.Behavior.Search;
            Trigger._InitialSearchText = null;
            Trigger.Owner.SearchMemento = SearchConfig.Fahrzeug;

            Trigger.Owner.Settings.CallingPluginColor = this.PCS.refColor;

            // Declared as null first so that the delegate assigned next can refer to itself when
            // it unsubscribes.
            EventHandler AfterSearchCall_Once = null;
            // A new handler is attached on every BeforeSearchCall, so removing it after its first
            // run keeps handlers from piling up across searches.
            AfterSearchCall_Once = new EventHandler(delegate(object Sender, EventArgs Args)
            {
                // Das EventHandler ist nur 'Once', und sorgt nach dem ersten Aufruf für die Aufhebung des Eventhandlers.
                Trigger.AfterSearchCall -= AfterSearchCall_Once;
                // Die Suchkonfiguration wird für das Fahrzeug wieder aktualisiert.
                SearchConfig.Fahrzeug = Trigger.Owner.SearchMemento;
            });
            Trigger.AfterSearchCall += AfterSearchCall_Once;
        }

        void searchTrigger_FahrzeugSuchen_SearchResultDataAvailable(object sender, OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventArgs e)
        {
            // Only a confirmed search (RequestedAction.Ok) with a result set adds a vehicle; every
            // other action leaves the vehicle table unchanged.
            switch (e.Action)
            {
                case RequestedAction.Ok:
                    break;
                default:
                    return;
            }
            if (!e.HasResultSet) return;
            // Only the first table of the result set is read, and further down only its first row
            // is copied.
            DataTable SearchResult = e.GetFullDataSet().Tables[0];
            if (SearchResult == null) return;

            // neue Zeile für PersonFahrzeug erstellen
            DataTable PersonFahrzeug = WorkingDataSet.Tables[new TPersonFahrzeug().Name];
            // Each DoMapping call looks up a column by name. The null checks further down treat a
            // null result as a column the search result does not have.
            DataColumnParser.ColumnMappingDictionary SearchResultMapping = DataColumnParser.GetMappingDictionary(SearchResult);
            DataColumnParser.ColumnMappingDictionary PersonFahrzeugMapping = DataColumnParser.GetMappingDictionary(PersonFahrzeug);
            DataColumn colSearchResult_Fahrzeug = DataColumnParser.DoMapping("Fahrzeug", SearchResultMapping);
            DataColumn colSearchResult_FahrzeugTyp = DataColumnParser.DoMapping("FahrzeugTyp", SearchResultMapping);
            DataColumn colSearchResult_FahrzeugHersteller = DataColumnParser.DoMapping("FahrzeugHersteller", SearchResultMapping);
            DataColumn colSearchResult_FahrzeugModellbezeicehnung = DataColumnParser.DoMapping("FahrzeugModellbezeichnung", SearchResultMapping);
            DataColumn colSearchResult_KFZKennzeichen = DataColumnParser.DoMapping("KFZKennzeichen", SearchResultMapping);
            DataColumn colSearchResult_FIN = DataColumnParser.DoMapping("FIN", SearchResultMapping);
            DataColumn colSearchResult_HSN = DataColumnParser.DoMapping("HSN", SearchResultMapping);
            DataColumn colSearchResult_TSN = DataColumnParser.DoMapping("TSN", SearchResultMapping);
            DataColumn colSearchResult_Erstzulassung = DataColumnParser.DoMapping("Erstzulassung", SearchResultMapping);
            DataColumn colSearchResult_HUAU = DataColumnParser.DoMapping("HUAU", SearchResultMapping);
            DataColumn colSearchResult_LetzterService = DataColumnParser.DoMapping("LetzterService", SearchResultMapping);
            DataColumn colSearchResult_ArtikelEinheit = DataColumnParser.DoMapping("ArtikelEinheit", SearchResultMapping);
            DataColumn colSearchResult_Bemerkung = DataColumnParser.DoMapping("Bemerkung", SearchResultMapping);
            DataColumn colSearchResult_Laufleistung = DataColumnParser.DoMapping("Laufleistung", SearchResultMapping);

            // Only the search-result side is checked for null below, so PersonFahrzeug must have
            // Person and every other mapped column.
            DataColumn colPersonFahrzeug_Person = DataColumnParser.DoMapping("Person", PersonFahrzeugMapping);
            DataColumn colPersonFahrzeug_Fahrzeug = DataColumnParser.DoMapping("Fahrzeug", PersonFahrzeugMapping);
            DataColumn colPersonFahrzeug_FahrzeugTyp = DataColumnParser.DoMapping("FahrzeugTyp", PersonFahrzeugMapping);
            DataColumn colPersonFahrzeug_FahrzeugHersteller = DataColumnParser.DoMapping("FahrzeugHersteller", PersonFahrzeugMapping);
            DataColumn colPersonFahrzeug_FahrzeugModellbezeicehnung = DataColumnParser.DoMapping("FahrzeugModellbezeichnung", PersonFahrzeugMapping);
            DataColumn colPersonFahrzeug_KFZKennzeichen = DataColumnParser.DoMapping("KFZKennzeichen", PersonFahrzeugMapping);
            DataColumn colPersonFahrzeug_FIN = DataColumnParser.DoMapping("FIN", PersonFahrzeugMapping);
            DataColumn colPersonFahrzeug_HSN = DataColumnParser.DoMapping("HSN", PersonFahrzeugMapping);
            DataColumn colPersonFahrzeug_TSN = DataColumnParser.DoMapping("TSN", PersonFahrzeugMapping);
            DataColumn colPersonFahrzeug_Erstzulassung = DataColumnParser.DoMapping("Erstzulassung", PersonFahrzeugMapping);
            DataColumn colPersonFahrzeug_HUAU = DataColumnParser.DoMapping("HUAU", PersonFahrzeugMapping);
            DataColumn colPersonFahrzeug_LetzterService = DataColumnParser.DoMapping("LetzterService", PersonFahrzeugMapping);
            DataColumn colPersonFahrzeug_ArtikelEinheit = DataColumnParser.DoMapping("ArtikelEinheit", PersonFahrzeugMapping);
            DataColumn colPersonFahrzeug_Bemerkung = DataColumnParser.DoMapping("Bemerkung", PersonFahrzeugMapping);
            DataColumn colPersonFahrzeug_Laufleistung = DataColumnParser.DoMapping("Laufleistung", PersonFahrzeugMapping);

            // Takes the person key from the first primary-key column of the first row of the
            // dataset's first table. That row must exist and its key must hold an int.
            int personId = (int)WorkingDataSet.Tables[0].Rows[0][WorkingDataSet.Tables[0].PrimaryKey[0]];

            // The new row is created from the grid's data source. Person is always set, and the
            // other fields only when the search result has that column. At the end the row is
            // added to PersonFahrzeug only while it is still detached, because
            // DataRowCollection.Add throws for a row that already belongs to a table.
            DataRow DRAdded = DataTableInBindingSourceTools.CreateNewShownDataRow(DGVFahrzeuge.DataSource);
            DRAdded[colPersonFahrzeug_Person.ColumnName] = personId;
            if (colSearchResult_Fahrzeug != null)
                DRAdded[colPersonFahrzeug_Fahrzeug.ColumnName] = SearchResult.Rows[0][colSearchResult_Fahrzeug];
            if (colSearchResult_FahrzeugTyp != null)
                DRAdded[colPersonFahrzeug_FahrzeugTyp.ColumnName] = SearchResult.Rows[0][colSearchResult_FahrzeugTyp];
            if (colSearchResult_FahrzeugHersteller != null)
                DRAdded[colPersonFahrzeug_FahrzeugHersteller.ColumnName] = SearchResult.Rows[0][colSearchResult_FahrzeugHersteller];
            if (colSearchResult_FahrzeugModellbezeicehnung != null)
                DRAdded[colPersonFahrzeug_FahrzeugModellbezeicehnung.ColumnName] = SearchResult.Rows[0][colSearchResult_FahrzeugModellbezeicehnung];
            if (colSearchResult_KFZKennzeichen != null)
                DRAdded[colPersonFahrzeug_KFZKennzeichen.ColumnName] = SearchResult.Rows[0][colSearchResult_KFZKennzeichen];
            if (colSearchResult_FIN != null)
                DRAdded[colPersonFahrzeug_FIN.ColumnName] = SearchResult.Rows[0][colSearchResult_FIN];
            if (colSearchResult_HSN != null)
                DRAdded[colPersonFahrzeug_HSN.ColumnName] = SearchResult.Rows[0][colSearchResult_HSN];
            if (colSearchResult_TSN != null)
                DRAdded[colPersonFahrzeug_TSN.ColumnName] = SearchResult.Rows[0][colSearchResult_TSN];
            if (colSearchResult_Erstzulassung != null)
                DRAdded[colPersonFahrzeug_Erstzulassung.ColumnName] = SearchResult.Rows[0][colSearchResult_Erstzulassung];
            if (colSearchResult_HUAU != null)
                DRAdded[colPersonFahrzeug_HUAU.ColumnName] = SearchResult.Rows[0][colSearchResult_HUAU];
            if (colSearchResult_LetzterService != null)
                DRAdded[colPersonFahrzeug_LetzterService.ColumnName] = SearchResult.Rows[0][colSearchResult_LetzterService];
            if (colSearchResult_ArtikelEinheit != null)
                DRAdded[colPersonFahrzeug_ArtikelEinheit.ColumnName] = SearchResult.Rows[0][colSearchResult_ArtikelEinheit];
            if (colSearchResult_Bemerkung != null)
                DRAdded[colPersonFahrzeug_Bemerkung.ColumnName] = SearchResult.Rows[0][colSearchResult_Bemerkung];
            if (colSearchResult_Laufleistung != null)
                DRAdded[colPersonFahrzeug_Laufleistung.ColumnName] = SearchResult.Rows[0][colSearchResult_Laufleistung];


            // Fahrzeug zum Datatable hinzufügen
            if (DRAdded.RowState == DataRowState.Detached)
                PersonFahrzeug.Rows.Add(DRAdded);
        }

        /// <summary>
        /// Gibt den Titel des Plugins an.
        /// </summary>
        void CustomPluginTitle(object sender, EventArgs e)
        {
            // Acts only in the "Bearbeiten" configuration and leaves the titles untouched
            // otherwise. The subtitle holds the customer number, then the company, or the surname
            // when no company is set. For example, Kundennummer "1001", an empty Firma and
            // Nachname "N" give "1001, N", and with only "1001" set it stays "1001" with no comma.
            StringBuilder titleBuilder = new StringBuilder();

            if (this.ConfigIdP == "Bearbeiten")
            {
                this.PluginTitle = String.Empty;

                titleBuilder.Append(this.Stammdaten.Kundennummer);
                if (this.Stammdaten.Kundennummer.Length > 0)
                {
                    if (this.Stammdaten.Nachname.Length > 0 || this.Stammdaten.Firma.Length > 0)
                    {
                        titleBuilder.Append(", ");
                    }
                }
                if (this.Stammdaten.Firma.Length > 0)
                {
                    titleBuilder.Append(this.Stammdaten.Firma);
                }
                else
                {
                    titleBuilder.Append(this.Stammdaten.Nachname);
                }
                this.PluginSubTitle = titleBuilder.ToString();
                this.PluginSubSubTitle = String.Empty;
                // All title fields are set first and then pushed out with this one call.
                this.UpdatePluginTitelValues();
            }
        }

        public State PluginState
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public RemoteEventHandler AddStateChangedEventHandler()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool RemoveStateChangedEventHandler(RemoteEventHandler Handler)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public event PluginStateChangedHandler PluginStateChanged;

        /// <summary>
        /// Accepts exactly one parameter equal to the string "SaveAndExit"; a non-string parameter
        /// compares as null and fails too. Success means either the silent save went through or the
        /// user confirmed the modal window with OK.
        /// </summary>
        public KitServiceResult InvokeService(params object[] Params)
        {
            if (Params.Length != 1)
                return KitServiceResult.Failed;
            if (Params[0] as string != "SaveAndExit")
                return KitServiceResult.Failed;

            try
            {
                // The form is not shown here, and bindings take values only from controls that
                // have a window. The windows are created first, otherwise the values preset from
                // CtorPresets would not reach the record that is saved.
                void CreateWindows(Control control)
                {
                    // Reading Handle creates each control's window, and the recursion reaches
                    // controls nested in containers.
                    _ = control.Handle;
                    foreach (Control child in control.Controls)
                        CreateWindows(child);
                }
                CreateWindows(this);
                // Runs the load logic directly, because the form is never shown on this path; Load
                // handlers receive null instead of event arguments.
                this.OnLoad(null);
                try
                {
                    // Simulates the user closing with OK: saving runs only if validation did not
                    // cancel, and a cancel at either step falls through to the modal window.
                    FormClosingEventArgs closingArgs = new FormClosingEventArgs(CloseReason.UserClosing, false);
                    this.DialogResult = DialogResult.OK;
                    this.OnValidateOnExit(closingArgs);
                    if (!closingArgs.Cancel)
                    {
                        this.OnSaveOnExit(closingArgs);
                        if (!closingArgs.Cancel)
                            return KitServiceResult.Success;
                    }
                }
                catch (Exception ex)
                {
                    // An exception during validation or saving is shown to the user and then also
                    // leads to the modal window rather than to an immediate failure.
                    MessageBox.Show("Bitte überprüfen Sie die Daten und speichern Sie mit OK:" + Environment.NewLine
                        + "Folgender Fehler wurde ausgelöst:" + Environment.NewLine + ex.Message,
                        "Fehler beim Anlegen der Person", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

                // Bei Fehlern wird das Fenster modal zur Korrektur geöffnet.
                if (this.OpenModal() == KitDialogResult.OK)
                    return KitServiceResult.Success;
                return KitServiceResult.Failed;
            }
            catch (Exception ex)
            {
                // Exceptions outside the inner try, such as from creating the windows, loading or
                // the modal window itself, are only traced and reported as Failed.
                Trace.WriteLineIf(Loader.PublicTrace.TraceError, ex.Message, "PersonDiskret.InvokeService.SaveAndExit");
                return KitServiceResult.Failed;
            }
        }

        /// <summary>
        /// PCS is set to null after disposal so that a second Dispose call does not dispose it
        /// again. base.Dispose runs last, after the form's own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                if (PCS != null)
                {
                    PCS.Dispose();
                    PCS = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
