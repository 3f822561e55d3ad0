/*
 * Checks incoming electronic invoices in the ZUGFeRD/XRechnung XML format, imports them, and fills
 * the unit and VAT category codes of outgoing document detail rows. For incoming invoices,
 * ValidateShowImport loads the XML bytes and runs DoValidations against the user's own master
 * data. It then shows the result and an HTML preview, matches the seller against the database and
 * calls Import. For detail rows, VorgangDiskretValidation filters rows by type and runs
 * HandleEinheit and HandleMWSt on each row against configuration tables read from the main
 * database, and VorgangDiskretValidation_GetMessages turns the combined flags into user text.
 * Remote service plugins found under the "ZUGFeRD XML" printer are reached through
 * GetZUGFeRDService or the cached CodesService, and their results come back through
 * CallbackMessages proxies. The static Lazy fields hold code lists, so those lists are fetched at
 * most once and then shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using IxvoTia.OfficeKit.Framework.Shared.ZUGFeRD;
using System.Data;
using System.Text;
using static IxvoTia.OfficeKit.Framework.Shared.ZUGFeRD.UnifiedXmlExtensions;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using System.Runtime.Remoting;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.GUIBase;
using IxvoTia.OfficeKit.Framework.Shared;
using IxvoTia.OfficeKit.Remoting.Data;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;
using DataBase = IxvoTia.OfficeKit.DataBase;
using Plugin = IxvoTia.OfficeKit.Plugin;
using BaseForms = IxvoTia.OfficeKit.GUIBase.BaseForms;

namespace IxvoTia.Wo5.Vorgang.ZUGFeRD
{
    public static class ZF_Helper
    {
        /// <summary>
        /// Detail row types that GetDetailsRows4ZFTest keeps. Rows of any other type are never
        /// passed to HandleEinheit or HandleMWSt.
        /// </summary>
        internal static readonly DataBase.DataTableTyping.TVorgangDetailTyp_FixedChoice.ID[] typesForZFTest =
            new[]
            {
                DataBase.DataTableTyping.TVorgangDetailTyp_FixedChoice.ID.Normal,
                DataBase.DataTableTyping.TVorgangDetailTyp_FixedChoice.ID.Rabatt,
                DataBase.DataTableTyping.TVorgangDetailTyp_FixedChoice.ID.Rahmen,
                DataBase.DataTableTyping.TVorgangDetailTyp_FixedChoice.ID.Skonto_Rabatt,
                DataBase.DataTableTyping.TVorgangDetailTyp_FixedChoice.ID.Sub_Skonto,
                DataBase.DataTableTyping.TVorgangDetailTyp_FixedChoice.ID.Sub_Rabatt
            };

        /// <summary>
        /// Unit code that HandleEinheit writes into ZF_Einheit when the row's unit has no
        /// configured code or no configuration row at all, but only in Neu mode with ForceUser set
        /// and Locked clear.
        /// </summary>
        public const string cEinheitFallbackCode = "C62";

        /// <summary>
        /// Resolved on first use by GetCodes and then reused. It is held through a WeakReference,
        /// so TryGetTarget can later fail; GetCodes then returns null instead of looking the
        /// service up again.
        /// </summary>
        static Lazy<WeakReference<IModalServicePlugin>> CodesService = new Lazy<WeakReference<IModalServicePlugin>>(() =>
            new WeakReference<IModalServicePlugin>(PrintManager.Find("ZUGFeRD XML").GetService<IModalServicePlugin>("ValidCodes")));
        /// <summary>
        /// Unit codes keyed by themselves, or null when the service gives no list. In the null case
        /// HandleEinheit skips every "is this a known code" test.
        /// </summary>
        internal static Lazy<Dictionary<string, string>> allEinheiten = new Lazy<Dictionary<string, string>>(() =>
            GetCodes("Einheiten").ToDictionaryOrNull());
        /// <summary>
        /// VAT codes fetched the same way as allEinheiten, with the same null result when the
        /// service gives no list.
        /// </summary>
        internal static Lazy<Dictionary<string, string>> allMWSt = new Lazy<Dictionary<string, string>>(() =>
            GetCodes("MWSt").ToDictionaryOrNull());

        /// <summary>
        /// Ties the MemoryStream to the parsed XDocument, so a single using block releases both.
        /// </summary>
        class XDocWrapper : IDisposable
        {
            private MemoryStream ms;
            /// <summary>
            /// XDocument.Load throws on bytes that are not well-formed XML, and no caller in this
            /// class catches that, so the exception leaves Validate or ValidateShowImport.
            /// </summary>
            public XDocWrapper(byte[] data)
            {
                ms = new MemoryStream(data);
                this.xml = XDocument.Load(ms);
            }

            /// <summary>
            /// Set to null by Dispose, so reading it after the using block yields null.
            /// </summary>
            public XDocument xml { get; private set; }

            public void Dispose()
            {
                Dispose(true);
            }
            private void Dispose(bool disposing)
            {
                if (ms != null)
                    ms.Dispose();
                xml = null;
            }

            ~XDocWrapper()
            {
                GC.SuppressFinalize(this);
                this.Dispose(false);
            }
        }

        /// <summary>
        /// With null bytes it returns false with one message and never reads master data; otherwise
        /// it parses the bytes and returns whatever DoValidations reports.
        /// </summary>
        internal static bool Validate(byte[] bXml,
            IOperationFeedback feedback, int eigenID, int? eigenHistorieID, Plugin.SettingsManager.SettingsDictionaryContainer settings,
            out string[] messages, out string[] infos) 
        {
            if (bXml != null)
                using (var xdoc = new XDocWrapper(bXml))
                    return DoValidations(xdoc.xml, feedback, eigenID, eigenHistorieID, settings, out messages, out infos);
            else
            {
                messages = new[] { "Keine eRechnung Xml Daten vorhanden." };
                infos = new string[] { };
                return false;
            }
        }

        /// <summary>
        /// Returns true only if a BT-2 date exists, BT-3 is one of the four supported type codes, a
        /// BT-5 currency equals the configured one, and the buyer name and address checks pass.
        /// Some messages only warn and leave the result unchanged: the date being out of range, a
        /// UStID mismatch and a non-S tax category. The messages are meant for display; infos carry
        /// the document kind and the hint about the recipient.
        /// </summary>
        internal static bool DoValidations(XDocument xml, 
            IOperationFeedback feedback, int eigenID, int? eigenHistorieID, Plugin.SettingsManager.SettingsDictionaryContainer settings,
            out string[] messages, out string[] infos) 
        {
            Dictionary<string, object> eigenDaten;
            var msg = new List<string>();
            var info = new List<string>();

            // The history snapshot of the user's own data is used only when a history ID is given
            // and the lookup returns a dictionary. In every other case the current data for
            // eigenID is used. The empty block is the branch in which the assignment inside the
            // condition already supplied eigenDaten.
            if (eigenHistorieID != null && (eigenDaten = (Dictionary<string, object>)PrintJobPersonEigenFremdHandling.GetEigenHistorieDatenDic(eigenHistorieID.Value, settings)) != null)
            { }
            else
                eigenDaten = PrintJobPersonEigenFremdHandling.GetEigenDatenDic(eigenID, settings);

            bool ok = true;
            DateTime? senddatum;

            {
                feedback.SendMessage("Allgemeine inhaltliche Prüfungen...", KitMessageType.WorkInProgress);


                #region prüfe Belegdatum

                // Only a missing date clears ok. A date older than three months or more than 30
                // days ahead of today just adds a warning; for example, a date 40 days ahead warns
                // but can still pass.
                senddatum = xml.TryGetDateTime("BT-2");
                if (senddatum.HasValue == false)
                {
                    ok = false;
                    msg.Add("Kein Rechnungsdatum.");
                }
                else if (senddatum.Value < DateTime.Today.AddMonths(-3))
                    msg.Add(string.Format("Rechnungsdatum älter als {0} Monat{1}.", 3, "e"));
                else if (senddatum.Value > DateTime.Today.AddDays(30))
                    msg.Add(string.Format("Rechnungsdatum ist mehr als {0} Tag{1} in der Zukunft.", 30, "e"));
                #endregion

                // Only the first BT-3 value counts. In EN 16931 the codes 380, 381, 384 and 389
                // are invoice, credit note, corrected invoice and self-billed invoice, and the
                // info text uses the same order to pick its label.
                var tt = xml.GetValuesWithID("BT-3").FirstOrDefault();

                bool isInvoice = tt.Matches("380");
                bool isCreditnote = tt.Matches("381");
                bool isKorrekturRechnung = tt.Matches("384");
                bool isSelbstabrechnung = tt.Matches("389");
                if (isInvoice == false && isCreditnote == false && isKorrekturRechnung == false && isSelbstabrechnung == false)
                {
                    ok = false;
                    info.Add("Dies ist kein unterstütztes E-Dokument, sondern ggf. ein anderes E-Dokument.");
                }
                else
                    info.Add("Das Dokument ist eine formal gültige " +
                        (isInvoice ? "Rechnung" : isCreditnote ? "Gutschrift" : isKorrekturRechnung ? "Korrektur" : "Self billed Invoice"));

                // The currency passes if any BT-5 value equals the configured short code, ignoring
                // case. A document with no BT-5 value fails.
                var myCurr = (string)settings[Plugin.SettingsManager.GlobalSetting.Format_WaehrungKuerzel];

                // BT-5 Währung
                if (!xml.GetValuesWithID("BT-5")
                        .Any(curr => string.Equals(curr, myCurr, StringComparison.OrdinalIgnoreCase)))
                {
                    ok = false;
                    msg.Add("Die Rechnung unterstützt nicht die aktuelle Standardwährung " + myCurr + ".");
                }
            }

            #region prüfe auf gleichen Rechnungsempfänger
            feedback.SendMessage("Eigene Stammdaten mit Rechnungsempfänger abgleichen", KitMessageType.WorkInProgress);

            bool buyerOk = true;
            // Only the first BG-7 buyer group is checked. If there is none, buyerOk is false and a
            // single message is added.
            var usTBuyerParty = xml.GetChildrenWithID("BG-7").FirstOrDefault();
            if (usTBuyerParty != null)
            {
                // The BT-44 buyer name may match the company, the surname, or "first name surname"
                // built from the user's own data; matching any one of these is enough.
                var firmenMatch = usTBuyerParty.GetValuesWithID("BT-44").FirstOrDefault().MatchesAny(eigenDaten.Get("Firma"), eigenDaten.Get("Nachname"), $"{eigenDaten.Get("Vorname")} {eigenDaten.Get("Nachname")}");
                // A UStID mismatch only adds a message. Unlike the name, it does not feed buyerOk.
                var ustMatch = usTBuyerParty.GetValuesWithID("BT-46").Any(id => id.Matches(eigenDaten.Get("USTIdNr")));
                if (ustMatch == false)
                    msg.Add("Kein Match mit UStID.");
                if (firmenMatch == false)
                    msg.Add("Kein übereinstimmender Käufername.");
                buyerOk &= firmenMatch;

                // Whether a BG-8 address group exists decides if the address checks run at all.
                // Without one, the buyer check fails outright.
                var useBAddress = usTBuyerParty.GetChildrenWithID("BG-8").FirstOrDefault() != null;
                if (useBAddress)
                {
                    string street = usTBuyerParty.GetValuesWithID("BT-52").FirstOrDefault(),
                        zip = usTBuyerParty.GetValuesWithID("BT-53").FirstOrDefault(),
                        country = usTBuyerParty.GetValuesWithID("BT-55").FirstOrDefault();

                    // The country must be present and match. The BT-53 and BT-52 checks count as
                    // passed when the value is absent, so a document giving only the country can
                    // still pass.
                    bool matchCountry = country != null && country.Matches(eigenDaten.Get("Land")),
                        matchZip = zip == null || zip.Matches(eigenDaten.Get("PLZ")),
                        matchCity = street == null || street.Matches(eigenDaten.Get("Ort"));
                    if (matchCountry == false)
                        msg.Add("Keine Übereinstimmung des Käuferlandes.");
                    if (matchZip == false)
                        msg.Add("Keine Übereinstimmung der Käufer Postleitzahl.");
                    if (matchCity == false)
                        msg.Add("Keine Übereinstimmung der Käuferstadt.");
                    // All three flags are already computed, so the non-short-circuit & just
                    // combines them; one false is enough to clear buyerOk.
                    buyerOk &= matchCountry & matchCity & matchZip;
                }
                else
                {
                    buyerOk = false;
                    msg.Add("Keine Käuferadresse.");
                }
            }
            else
            {
                buyerOk = false;
                msg.Add("Keine Käuferinformationen gefunden.");
            }
            #endregion
            // The hint is an info, not a message, so it appears in the summary text of
            // ValidateShowImport.
            if (!buyerOk)
                info.Add("Prüfen: Sind Sie der Rechnungsempfänger?");
            ok &= buyerOk;

            // Every BG-23 VAT breakdown whose BT-118 category is not S adds one warning that lists
            // the categories; this never changes ok.
            var taxElements = xml.GetChildrenWithID("BG-23");
            if (taxElements != null)
            {
                if (taxElements.Any(e => !string.Equals(e.GetString("BT-118"), "S", StringComparison.OrdinalIgnoreCase)))
                {
                    var categories = taxElements.Select(e => e.GetString("BT-118")).Where(e => !string.Equals(e, "S")).ToArray();
                    var categoryList = string.Join(",", categories);
                    msg.Add("ACHTUNG: Aktuell in Eingangsrechnung nicht unterstützte Steuerkategorie: " + categoryList);
                }
            }

            // The lists are copied to arrays on every path, so callers get empty arrays rather
            // than null when nothing was reported.
            messages = msg.ToArray();
            infos = info.ToArray();
            return ok;
        }

        /// <summary>
        /// Forwards to the document's own import with the seller data from the match and the chosen
        /// database ID, which may be null.
        /// </summary>
        static void Import(VorgangEingang me,  XDocument xml, ZF_LieferantInfo li, int? lieferantPk)
        {

            me.ImportEInvoice(xml, li, lieferantPk);

        }


       

        /// <summary>
        /// Returns true for Yes or OK, false for No, and null for Cancel, an error-free close or
        /// any other result. The in-app preview offers only OK and Cancel, so from that dialog the
        /// result is true or null. The false result can only come from the fallback dialog.
        /// </summary>
        internal static bool? ShowHtml(IPluginColorStyleOwner owner, IOperationFeedback feedback, byte[] html)
        {
            string content = Encoding.UTF8.GetString(html);
            DialogResult result = DialogResult.None;
            feedback.SendMessage("Visuelle Überprüfung der Rechnung", KitMessageType.WorkInProgress);
            try
            {
                result = BaseForms.HtmlPreview.Show(owner, content, "Soll die E-Rechnung angenommen werden?", "Prüfen: E-Rechnung annehmen?", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            }
            catch
            {
                // If the in-app preview throws, the HTML is opened in the default browser and a
                // separate Yes/No/Cancel box asks the question. Cancel is its default button, so
                // pressing Enter gives null.
                OpenHtmlInStandardBrowser(content);
                result = MessageBox.Show("Soll die E-Rechnung angenommen werden?", "Prüfen: E-Rechnung annehmen?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3);
            }
            // Sent whether the preview or the fallback was used.
            feedback.SendMessage("Rechnung visuell überprüft", KitMessageType.Completed);
            switch (result)
            {
                case DialogResult.Yes:
                case DialogResult.OK:
                    return true;
                case DialogResult.No:
                    return false;

                case DialogResult.Cancel:
                case DialogResult.Ignore:
                case DialogResult.Retry:
                case DialogResult.None:
                default:
                    return null;
            }
        }
        private static void OpenHtmlInStandardBrowser(string htmlContent)
        {

            // The GUID prefix gives each preview its own file in the temp folder, so several
            // previews do not overwrite one another.
            string tempFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + "-ofpreview.html");

            try
            {

                File.WriteAllText(tempFilePath, htmlContent, Encoding.UTF8);

                // Process.Start on a file path goes through the file association. It returns null
                // when no new process is started, and then no Exited handler is attached.
                Process p = Process.Start(tempFilePath);
                if (p == null)
                    return;
                p.Exited += (s, a) =>
                {
                    try
                    {
                        File.Delete(tempFilePath);
                        p.Dispose();
                    }
                    catch { }
                };
            }
            catch (Exception x)
            {
                // Write or start failures are shown to the user in a message box rather than
                // thrown, so ShowHtml carries on and asks its question anyway.
                MessageBox.Show($"Fehler beim Versuch eine Vorschau-Html-Datei im Standard Browser zu öffnen: {Environment.NewLine}{Environment.NewLine}{x.Message}", "E-Rechnung Vorschau", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Returns false when there is no XML, when the user rejects the invoice, when seller
        /// selection fails, or when import was not requested. It returns true only after Import has
        /// run, and it never returns null.
        /// </summary>
        internal static bool? ValidateShowImport(IDbAccessHelpers db, VorgangEingang me, IOperationFeedback feedback, int? auswahlLieferant, bool importIfValid,
            byte[] uXml, byte[] html, byte[] json)
        {
            string[] msg;

            // A non-positive preselected seller ID counts as no preselection.
            if (auswahlLieferant.HasValue && auswahlLieferant.Value <= 0)
                auswahlLieferant = null;

            if (uXml == null)
            {
                msg = new[] { $"Keine Erechnung Xml Daten vorhanden." };
                return false;
            }
            else
                using (var xdoc = new XDocWrapper(uXml))
                {
                    string[] info;
                    // Passes null as the history ID, so the current own master data is used and no
                    // history snapshot is read.
                    bool valid = DoValidations(xdoc.xml,
                        feedback, me.PersonID_Eigen, null, me.PersistedGlobalSettings.Settings, 
                        out msg, out info);

                    if (valid)
                    {
                        me.Await(() => MessageBox.Show($"E-Rechnung ist gültig!{Environment.NewLine}{Environment.NewLine}{string.Join(Environment.NewLine, info.Select(i => "- " + i))}", "E-Rechnung"));

                        // Preview result true keeps the invoice valid, and false marks it invalid.
                        // Null from Cancel keeps valid true but turns off import, so the method
                        // then ends with false without importing.
                        if (me.Await<bool?>(() => ShowHtml(me, feedback, html)) is bool ok)
                            (valid, importIfValid) = ok ? (true, importIfValid) : (false, importIfValid);
                        else
                            (valid, importIfValid) = (true, false);
                    }
                    else
                    {
                        // The user can still view an invalid document. Accepting it in the preview
                        // sets valid to true, so an invoice that failed validation can be imported
                        // after user approval. Declining to view leaves valid false.
                        if (me.Await(() => MessageBox.Show(me, $"{string.Join(Environment.NewLine + Environment.NewLine, info)}{Environment.NewLine}{Environment.NewLine}Details:{Environment.NewLine}{Environment.NewLine}{string.Join(Environment.NewLine, msg.Select(m => " - " + m))}{Environment.NewLine}{Environment.NewLine}Inhalte ansehen?", "E-Rechnung", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1)) == DialogResult.OK)
                            if (me.Await<bool?>(() => ShowHtml(me, feedback, html)) is bool ok2)
                                (valid, importIfValid) = ok2 ? (true, importIfValid) : (false, importIfValid);
                            else
                                (valid, importIfValid) = (true, false);
                    }

                    if (valid && importIfValid)
                    {
                        feedback.SendMessage("Abgleichen des Rechnungsstellers mit der Datenbank", KitMessageType.WorkInProgress);
                            string message = null;
                            int? sellerDbId = null;

                            // Matches the invoice's seller against the database; a positive
                            // auswahlLieferant is passed as the preselected seller.
                            ZF_LieferantInfoMatchResult mr = ZF_LieferantInfo.GetAndMatchLieferant(db, xdoc.xml, auswahlLieferant);

                            feedback.SendMessage("Rechnungssteller zuordnen", KitMessageType.WorkInProgress);
                            // When selection fails, any message is shown with the newline passed
                            // as its {0} argument, and the method returns false without importing.
                            if (me.Await(() => ZF_LieferantInfo.SelectLieferant(me, mr, out sellerDbId, out message, true)) == false)
                            {
                                if (string.IsNullOrEmpty(message) == false)
                                    me.Await(() => MessageBox.Show(me, string.Format(message, Environment.NewLine), "E-Rechnung", MessageBoxButtons.OK, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1));
                                return false;
                            }
                            feedback.SendMessage("Werte aus eRechnung importieren", KitMessageType.WorkInProgress);
                        // The seller data from the match and the ID chosen in SelectLieferant are
                        // both passed on; the ID may still be null.
                        me.Await(() => Import(me, xdoc.xml, mr.LieferantData, sellerDbId));
                            return true;
                    }

                    return false;
                }
        }

        /// <summary>
        /// Adds one breakdown row from a BG-23 element. Netto = sign·BT-116, Brutto = sign·(BT-116
        /// + BT-117), MWSt = BT-119/100 without the sign, and enth. MWSt = sign·BT-117. For
        /// example, 100, 19, 19 % with sign −1 gives −100, −119, 0.19 and −19. Columns are looked
        /// up by display name through the mapping dictionary. The returned tuple holds the BT-118
        /// category and an empty exemption text.
        /// </summary>
        internal static Tuple<string, string> AddVatBreakDownRow(this BindingSource bs, XElement e, int sign = 1)
        {
            var vatIdForSum = 100;
            var netSum = e.TryGetDecimal("BT-116");
            var vatSum = e.TryGetDecimal("BT-117");
            var vatVal = e.TryGetDecimal("BT-119");
            var catKey = e.GetString("BT-118");
            string vatExemption = "";

            var lDV = vatVal / vatIdForSum;
            DataTable tam = bs.GetAttachedDataTable();
            var dLookUp = tam.GetMappingDictionary();
            var hi = bs.CreateNewShownDataRow();
            hi[dLookUp["Netto"]] = sign * netSum;
            hi[dLookUp["Brutto"]] = sign * (netSum + vatSum);
            hi[dLookUp["MWSt"]] = lDV;
            hi[dLookUp["enth. MWSt"]] = sign * vatSum;
            tam.Rows.Add(hi);


            return new Tuple<string, string>(catKey, vatExemption);
        }

        /// <summary>
        /// Opens and disposes a new main database connection on each call. It returns only rows not
        /// marked as deleted from the VAT and unit configuration tables.
        /// </summary>
        private static void GetKonfigurationTables(out DataTable tArtikelMWst, out DataTable tArtikelEinheit)
        {
            using (var db = DbManager.CreateMainDbAccess("ZUGFeRD-Check"))
            {
                tArtikelMWst = db.DbQueryTable("SELECT * FROM TArtikelMWSt_FixedChoice WHERE Geloescht<>1");
                tArtikelEinheit = db.DbQueryTable("SELECT * FROM TArtikelEinheit_FixedChoice WHERE Geloescht<>1");
            }
        }

        /// <summary>
        /// AllButForceUser is 127, which covers bits 0–6. Masking with it removes ForceUser (bit 7)
        /// and Locked (bit 8). For example, Neu|ForceUser|Locked = 2+128+256 = 386, and 386 &amp;
        /// 127 = 2, which is Neu.
        /// </summary>
        [Flags]
        public enum VorgangDiskretValidationMode
        {
            None = 0,
            Settings = 1 << 0,
            Neu = 1 << 1,
            AllButForceUser = 127,
            ForceUser = 1 << 7,
            Locked = 1 << 8
        }

        /// <summary>
        /// Summary flags produced by one validation pass; VorgangDiskretValidation_GetMessages
        /// compares the flags of two passes.
        /// </summary>
        [Flags]
        public enum VorgangDiskretValidationStatus
        {
            None = 0,
            ShowWarningMWSt = 1 << 0,
            ShowWarningEinheit = 1 << 1,
            ShowWarningKonfig = 1 << 2
        }

        /// <summary>
        /// Copy and template configurations map to Neu, "Grundeinstellung" maps to Settings, and
        /// anything else maps to None, which makes the callers skip the checks entirely.
        /// </summary>
        static VorgangDiskretValidationMode GetMode(string ConfigIdP)
        {
            var mode = VorgangDiskretValidationMode.None;
            switch (ConfigIdP)
            {
                case "NeuAlsKopie":
                case "NeuVonTemplate":
                case "CreateFromJob":
                    mode = VorgangDiskretValidationMode.Neu;
                    break;
                case "Grundeinstellung":
                    mode = VorgangDiskretValidationMode.Settings;
                    break;
                default:
                    break;
            }
            return mode;
        }

        /// <summary>
        /// Keeps rows whose Typ value is in typesForZFTest. A row with no Typ value is read as 0.
        /// </summary>
        internal static DataRow[] GetDetailsRows4ZFTest(this DataTable tVorgangDetails)
        {
            var cTyp = DataColumnParser.FindColumn("Typ", tVorgangDetails);

            return tVorgangDetails.Select().Where(r => typesForZFTest.Contains((DataBase.DataTableTyping.TVorgangDetailTyp_FixedChoice.ID)r.GetValueOrDefault(cTyp, (int)0))).ToArray();
        }

        /// <summary>
        /// Mode None returns true without touching the database. Otherwise the same pass runs twice
        /// on the same table: the first may write codes into rows, and the second shows what is
        /// still wrong afterwards. The method is true only when both passes report None. The two
        /// statuses are meant for VorgangDiskretValidation_GetMessages.
        /// </summary>
        internal static bool VorgangDiskretValidation(DataSet Set, VorgangDiskretValidationMode mode, out VorgangDiskretValidationStatus first, out VorgangDiskretValidationStatus second)
        {
            if (mode == VorgangDiskretValidationMode.None)
            {
                first = second = VorgangDiskretValidationStatus.None;
                return true;
            }

            DataTable tam, tae, tvd;
            GetKonfigurationTables(out tam, out tae);
            tvd = Set.Tables[new DataBase.DataTableTyping.TVorgangDetail().Name];
            first = VorgangDiskretValidation(tvd, tam, tae, mode);
            second = VorgangDiskretValidation(tvd, tam, tae, mode);

            return second == first && second == VorgangDiskretValidationStatus.None;
        }

        /// <summary>
        /// Überprüft die Detaildatensätze auf ZF Hinweise und setzt diese ggf. auf automatik
        /// </summary>
        internal static VorgangDiskretValidationStatus VorgangDiskretValidation(DataSet Set, string ConfigIdP)
        {

            // Unlike the bool overload, this overload runs a single pass and returns its flags
            // directly.
            var mode = GetMode(ConfigIdP);
            if (mode == VorgangDiskretValidationMode.None)
                return VorgangDiskretValidationStatus.None;
            DataTable tam, tae;
            GetKonfigurationTables(out tam, out tae);
            return VorgangDiskretValidation(Set.Tables[new DataBase.DataTableTyping.TVorgangDetail().Name], tam, tae, mode);
        }


        /// <summary>
        /// Returns false without changes when the row already holds a known ZF code, or any
        /// non-blank code when the list is missing. It also returns false when the masked mode is
        /// neither exactly Neu nor exactly Settings; Neu|Settings together falls into default. True
        /// means the row was examined, and the ref flags are only ever set to true, never cleared.
        /// </summary>
        internal static bool HandleEinheit(this DataRow dRow, DataTable tae,
            VorgangDiskretValidationMode m,
            ref bool showWarningEinheit, ref bool showWarningKonfig)
        {
            bool forceUser = m.HasFlag(VorgangDiskretValidationMode.ForceUser),
                locked = m.HasFlag(VorgangDiskretValidationMode.Locked);

            VorgangDiskretValidationMode mode = m & VorgangDiskretValidationMode.AllButForceUser;

            DataTable tvd = dRow.Table;

            //DetailZeilen ZUGFeRD-Einheit
            var cvd_ZF = DataColumnParser.FindColumn("ZF_Einheit", tvd);
            var ctae_ZF = DataColumnParser.FindColumn("ZUGFeRD", tae);

            string zfCode = dRow.GetValue<string>(cvd_ZF);

            if (string.IsNullOrWhiteSpace(zfCode) || allEinheiten.Value != null && allEinheiten.Value.ContainsKey(zfCode) == false)
            {
                var cvd_wo5Code = DataColumnParser.FindColumn("Einheit", tvd);
                var ctae_Bezeichnung = DataColumnParser.FindColumn("Bezeichnung", tae);

                var x = dRow[cvd_wo5Code].ToString();
                //in Tabelle ArtikelEinheit alle DataRows zur gleichen Bezeichnung           
                var tae_Rows = tae.Rows.Cast<DataRow>().Where(r => r[ctae_Bezeichnung].ToString() == x).ToArray();

                // Collects the distinct non-blank ZUGFeRD codes of those rows. Zero codes means
                // the unit is not configured, and more than one means it is ambiguous.
                var tae_claimedZFCodes = tae_Rows.Select(r => r[ctae_ZF].ToString()).Where(o => string.IsNullOrWhiteSpace(o) == false).Distinct().ToArray();

                switch (mode)
                {
                    case VorgangDiskretValidationMode.Neu:
                    case VorgangDiskretValidationMode.Settings:
                        break;
                    default:
                        return false;
                }

                // No configuration row exists for the unit. The fallback code is written only in
                // Neu with ForceUser and not Locked; otherwise the row is left as is and only the
                // warning is set.
                if (tae_Rows.Length == 0)
                {
                    showWarningEinheit = true;
                    if (mode == VorgangDiskretValidationMode.Neu &&
                        forceUser && !locked)
                        dRow[cvd_ZF] = cEinheitFallbackCode; 
                }
                else if (tae_claimedZFCodes.Length == 0)
                {
                    // Configuration rows exist but none carries a code, so the configuration
                    // warning is also set.
                    showWarningEinheit = true;
                    showWarningKonfig = true;

                    if (mode == VorgangDiskretValidationMode.Neu &&
                        forceUser && !locked)
                        dRow[cvd_ZF] = cEinheitFallbackCode;
                }
                else if (tae_claimedZFCodes.Length > 1)
                {
                    // With several candidate codes, the row's own Einheit is cleared instead of
                    // choosing one, so the user has to pick the unit again.
                    showWarningEinheit = true;
                    showWarningKonfig = true;
                    if (mode == VorgangDiskretValidationMode.Neu && forceUser && !locked)
                        dRow[cvd_wo5Code] = DBNull.Value;
                }
                else
                {
                    if (!locked)
                    {
                        // Exactly one code is written unless the row is locked. In Neu without
                        // ForceUser, AcceptChanges makes an automatically filled row that was
                        // already Modified count as unchanged. AcceptChanges commits all pending
                        // edits of the row, not just this column, and rows in the Added state are
                        // left as they are.
                        dRow[cvd_ZF] = tae_claimedZFCodes[0];
                        if (mode == VorgangDiskretValidationMode.Neu
                            && forceUser == false
                            && dRow.RowState == DataRowState.Modified)
                                dRow.AcceptChanges();
                    }
                    else
                        showWarningEinheit = true;

                    // Even a single configured code is flagged when the service's code list exists
                    // and does not contain it.
                    if (allEinheiten.Value != null && allEinheiten.Value.ContainsKey(tae_claimedZFCodes[0]) == false)
                    {
                        showWarningKonfig = true;
                        showWarningEinheit = true;
                    }
                }
            }
            else
                return false;
            return true;
        }
        /// <summary>
        /// Maps each code to itself; null input stays null. Duplicate codes make ToDictionary
        /// throw, and that throw happens outside the try block in GetCodes.
        /// </summary>
        internal static Dictionary<string, string> ToDictionaryOrNull(this string[] codes)
        {
            return codes?.ToDictionary(k => k, k => k);
        }
        internal static string[] GetCodes(string Key)
        {
            try
            {
                // Any failure, including a missing service, gives null instead of throwing. The
                // service is invoked with the given key.
                if (CodesService.Value.TryGetTarget(out IModalServicePlugin service))
                {
                    // Codes arrive only through the callback. They are returned only when the
                    // service reports OK, which is null if OK came without a callback.
                    string[] codes = null;
                    using (var callback = new CallbackMessages<string[]>("zugferdCodes", (s, d) => codes = d))
                        if (service.InvokeService(Key, callback.Marshalled) == KitServiceResult.OK)
                            return codes;
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Returns false when the masked mode is not exactly Neu or Settings, checked before any
        /// column lookups. It also returns false when ZF_Steuerkategorie already holds any
        /// non-blank value, which is not checked against the code list.
        /// </summary>
        internal static bool HandleMWSt(this DataRow dRow, DataTable tam, VorgangDiskretValidationMode m,
            ref bool showWarningMWSt, ref bool showWarningKonfig)
        {
            bool forceUser = m.HasFlag(VorgangDiskretValidationMode.ForceUser),
                locked = m.HasFlag(VorgangDiskretValidationMode.Locked);

            VorgangDiskretValidationMode mode = m & VorgangDiskretValidationMode.AllButForceUser;

            switch (mode)
            {
                case VorgangDiskretValidationMode.Neu:
                case VorgangDiskretValidationMode.Settings:
                    break;
                default:
                    return false;
            }

            DataTable tvd = dRow.Table;

            var ctam_ZF = DataColumnParser.FindColumn("ZUGFeRD_Category", tam);

            //DetailZeilen
            var cvd_ZF = DataColumnParser.FindColumn("ZF_Steuerkategorie", tvd);

            // DBNull.ToString() gives an empty string, so a null category counts as blank.
            if (string.IsNullOrWhiteSpace(dRow[cvd_ZF].ToString()))
            {
                var cvd_wo5Value = DataColumnParser.FindColumn("MWSt", tvd);
                var ctam_Bezeichnung = DataColumnParser.FindColumn("Wert", tam);

                // Two values are equal when both are null or both have exactly the same double
                // value. No tolerance is applied, so 19 and 19.0000001 differ.
                Func<double?, double?, bool> equal = (a, b) => a.HasValue && b.HasValue && a.Value == b.Value || !a.HasValue && !b.HasValue;

                var val = dRow.GetNullableValue<double>(cvd_wo5Value);

                // A row with no percentage only sets the warning and stays unchanged.
                if (!val.HasValue)
                {
                    showWarningMWSt = true;
                    return true;
                }

                // Configuration rows whose Wert equals the row's MWSt percentage.
                var tam_Rows = tam.Rows.Cast<DataRow>().Where(r => equal(r.GetNullableValue<double>(ctam_Bezeichnung), val)).ToArray();

                var tam_claimedZFCodes = tam_Rows.Select(r => r[ctam_ZF].ToString()).Where(o => string.IsNullOrWhiteSpace(o) == false).Distinct().ToArray();

                // No configuration row matches. A zero rate is cleared when ForceUser is set and
                // the row is not locked, in either mode. A non-zero rate, for example 19 with no
                // entry, gets category "S" unless the row is locked.
                if (tam_Rows.Length == 0)
                {
                    showWarningMWSt = true;

                    if (val == 0)
                    {
                        if (forceUser && !locked)
                            dRow[cvd_wo5Value] = DBNull.Value;
                    }
                    else
                        if (!locked)
                    {
                        dRow[cvd_ZF] = "S";
                        if (mode == VorgangDiskretValidationMode.Neu
                            && forceUser == false
                            && dRow.RowState == DataRowState.Modified)
                            dRow.AcceptChanges();
                    }

                }
                else if (tam_claimedZFCodes.Length == 0)
                {
                    // Configuration rows match but none has a category. Here a zero rate is
                    // cleared only in Neu with ForceUser, and a non-zero rate gets "S" unless
                    // locked.
                    showWarningMWSt = true;
                    showWarningKonfig = true;

                    if (val == 0)
                    {
                        if (mode == VorgangDiskretValidationMode.Neu && forceUser && !locked)
                            dRow[cvd_wo5Value] = DBNull.Value;
                    }
                    else if (!locked)
                    {
                        dRow[cvd_ZF] = "S";
                        if (mode == VorgangDiskretValidationMode.Neu
                            && forceUser == false
                            && dRow.RowState == DataRowState.Modified)
                            dRow.AcceptChanges();
                    }
                }
                else if (tam_claimedZFCodes.Length > 1)
                {
                    // Several categories fit the percentage, so the row's own MWSt is cleared when
                    // ForceUser is set and the row is not locked.
                    showWarningMWSt = true;
                    showWarningKonfig = true;
                    if (forceUser && !locked)
                        dRow[cvd_wo5Value] = DBNull.Value;
                }
                else
                {
                    if (!locked)
                    {
                        // The single category is written unless the row is locked. The
                        // AcceptChanges rule is the same as in HandleEinheit.
                        dRow[cvd_ZF] = tam_claimedZFCodes[0];
                        if (mode == VorgangDiskretValidationMode.Neu
                            && forceUser == false
                            && dRow.RowState == DataRowState.Modified)
                            dRow.AcceptChanges();
                    }

                    else
                        showWarningMWSt = true;

                    // Flags a mismatch between rate and category. For example, 19 mapped to "Z"
                    // and 0 mapped to "S" both set the warnings, while 19 mapped to "S" does not.
                    if (val != null 
                        && 
                        (
                            (val != 0 && tam_claimedZFCodes[0] != "S")
                            || (val == 0 && tam_claimedZFCodes[0] == "S")
                        ))
                    {
                        showWarningKonfig = true;
                        showWarningMWSt = true;
                    }
                }
            }
            else
                return false;
            return true;
        }
        /// <summary>
        /// Both handlers run on every filtered row and share showWarningKonfig. A flag set by any
        /// row stays set for the whole pass, and the three flags are ORed into one status.
        /// </summary>
        internal static VorgangDiskretValidationStatus VorgangDiskretValidation(DataTable tvd, DataTable tam, DataTable tae, VorgangDiskretValidationMode mode)
        {
            bool showWarningMWSt = false, showWarningEinheit = false, showWarningKonfig = false;

            var rows = GetDetailsRows4ZFTest(tvd);

            foreach (var row in rows)
            {
                HandleEinheit(row, tae, mode, ref showWarningEinheit, ref showWarningKonfig);
                HandleMWSt(row, tam, mode, ref showWarningMWSt, ref showWarningKonfig);
            }

            return (showWarningMWSt ? VorgangDiskretValidationStatus.ShowWarningMWSt : VorgangDiskretValidationStatus.None) |
            (showWarningEinheit ? VorgangDiskretValidationStatus.ShowWarningEinheit : VorgangDiskretValidationStatus.None) |
            (showWarningKonfig ? VorgangDiskretValidationStatus.ShowWarningKonfig : VorgangDiskretValidationStatus.None);
        }

        /// <summary>
        /// Reports a unit or VAT problem only when it appears in both passes. The configuration
        /// advice is added only if the first pass had Konfig and some text was already written. For
        /// example, first Einheit|Konfig and second Einheit give the unit text plus the advice.
        /// First MWSt and second Einheit give null, because no warning appears in both.
        /// </summary>
        internal static string VorgangDiskretValidation_GetMessages(
            VorgangDiskretValidationStatus firstRun, VorgangDiskretValidationStatus secondRun)
        {
            var sb = new StringBuilder();

            if (secondRun == VorgangDiskretValidationStatus.None)
                return null;

            if (firstRun.HasFlag(VorgangDiskretValidationStatus.ShowWarningEinheit) &&
                secondRun.HasFlag(VorgangDiskretValidationStatus.ShowWarningEinheit))
                sb.AppendLine("In Positionszeilen gab es Probleme mit Einheiten.")
                    .AppendLine("Bitte weisen Sie die Einheiten ggf. erneut zu.");

            if (firstRun.HasFlag(VorgangDiskretValidationStatus.ShowWarningMWSt) &&
                secondRun.HasFlag(VorgangDiskretValidationStatus.ShowWarningMWSt))
            {
                if (sb.Length > 0)
                    sb.AppendLine();
                sb.AppendLine("In Positionszeilen gab es Probleme mit MWSt Prozentsätzen.")
                    .AppendLine("Bitte weisen Sie die MWSt Prozentsätze ggf. erneut zu.");
            }

            if (sb.Length > 0 &&
                firstRun.HasFlag(VorgangDiskretValidationStatus.ShowWarningKonfig))
                sb.AppendLine().AppendLine("Um derartige Meldungen zu vermeiden, empfehlen wir:")
                    .AppendLine("- Konfigurieren Sie die ZUGFeRD Einstellungen")
                    .AppendLine("- Für 'Neue eRechnungen als Kopie':")
                    .AppendLine("  wählen Sie als Quelle eine aktuelle eRechnungen.");

            if (sb.Length > 0)
                return sb.ToString();

            return null;
        }
        /// <summary>
        /// Returns null when the embedding service cannot be found; otherwise the call goes to
        /// _EmbedXmlIntoPDF.
        /// </summary>
        internal static byte[] EmbedXmlIntoPDF(object owner, byte[] xml, KeyValuePair<string, byte[]> pdf, string token, DateTime? date,IOperationFeedback feeback)
        {
            var service = GetZUGFeRDService("EmbedInvoiceXmlInPdf");
            if (service == null)
                return null;
            return _EmbedXmlIntoPDF(service, owner, xml, pdf, token, date, feeback);
        }
        /// <summary>
        /// Only the PDF bytes of the pair are sent. The embedded result comes through the callback
        /// and is returned only when the service reports OK. Progress is forwarded through the
        /// feedback callback while the call runs.
        /// </summary>
        internal static byte[] _EmbedXmlIntoPDF(IModalServicePlugin service, object owner, byte[] xml, KeyValuePair<string, byte[]> pdf, string token, DateTime? date, IOperationFeedback feeback)
        {
            byte[] pdfResult = null;
            using (var feedbackHandler = feeback.GetFeedbackCallback())
                using (var actProxy = new CallbackMessages<byte[]>(owner, (s, r) => pdfResult = r))
                    return service.InvokeService(xml, pdf.Value, token, date, actProxy.Marshalled,
                    feedbackHandler.Marshalled)
                    == KitServiceResult.OK ? pdfResult : null;
        }
        /// <summary>
        /// Null means no service was found. Otherwise the dictionaries from all callbacks are
        /// collected, and the service result code is not checked, so an empty array can mean
        /// nothing was delivered.
        /// </summary>
        internal static Dictionary<string, string>[] ParseText4ExtraValues(this string text,
            System.Windows.Forms.IWin32Window owner, string filter)
        {
            var service = GetZUGFeRDService("ParseText4ExtraValues");
            if (service != null)
            {
                var extraValues = new List<Dictionary<string, string>>();
                using (var callback = new CallbackMessages<Dictionary<string, string>[]>(owner, (x, m) => extraValues.AddRange(m)))
                    service.InvokeService(text, filter, callback.Marshalled);
                return extraValues.ToArray();
            }
            return null;
        }


        /// <summary>
        /// Returns false only when the service is missing. On OK, xml and token are replaced only
        /// if the token callback changed the "&lt;reuse&gt;" value; otherwise both stay unchanged
        /// and the result is still true. Any other result throws, with the collected messages in
        /// Data["Meldungen"].
        /// </summary>
        internal static bool ChangeEInvoiceType(System.Windows.Forms.IWin32Window owner,
            ref byte[] xml, ref string token, bool needXRechnung, DateTime rechnungsDatum)
        {
            var text = xml.GetText();
            var service = GetZUGFeRDService("ChangeType");
            if (service != null)
            {
                byte[] oXml = null, uXml = null, json = null, html = null, pdf = null;
                byte[] xmlBytes = null;
                string resultToken = "<reuse>";
                List<string> messages = new List<string>();
                using (var xmlCallback = new CallbackMessages<byte[]>(owner, (x, d) => xmlBytes = d))
                using (var tokenCallback = new CallbackMessages<string>(owner, (x, tkn) => resultToken = tkn))
                using (var msgCallback = new CallbackMessages<string[]>(owner, (x, m) => messages.AddRange(m)))
                using (var prevCallback = new CallbackMessages<Tuple<string, byte[]>>(owner, (x, m) =>
                {
                    // Preview outputs arrive as tagged tuples, and unknown tags or null tuples are
                    // ignored. Only the JSON output is used afterwards, when it is written to the
                    // error log.
                    if (m != null)
                        switch (m.Item1)
                        {
                            case "oXML":
                                oXml = m.Item2;
                                break;
                            case "uXML":
                                uXml = m.Item2;
                                break;
                            case "JSON":
                                json = m.Item2;
                                break;
                            case "HTML":
                                html = m.Item2;
                                break;
                            case "PDF":
                                pdf = m.Item2;
                                break;
                        }
                }))
                {
                    var result = service.InvokeService(xml, needXRechnung, token, rechnungsDatum, xmlCallback.Marshalled, tokenCallback.Marshalled,
                prevCallback.Marshalled, msgCallback.Marshalled);
                    switch (result)
                    {
                        case KitServiceResult.OK:
                            if (resultToken != "<reuse>")
                            {
                                token = resultToken;
                                xml = xmlBytes;
                            }
                            return true;
                        case KitServiceResult.ServiceNotHandled:
                        case KitServiceResult.Error:
                        default:
                            //if we previously had created a Korrekturrechnung in the GD and then switch the flag later,
                            //we can not really change the values from bottom up again.
                            //So no further support for this at the time beeing

                            var exception = new Exception($"" +
                                $"Die gespeicherte eRechnung (ZUGFeRD) kann nicht in eine gültige XRechnung umgewandelt werden.{Environment.NewLine}{Environment.NewLine}" +
                                $"Hierfür wäre es notwendig die Rechnung davor zu entsperren.{Environment.NewLine}" +
                                $"Wurde bereits eine eRechnung versendet,{Environment.NewLine}" +
                                $"ist dies rechtlich nicht erlaubt. In diesem Fall muss die Rechnung storniert und neu erzeugt werden.");
                            exception.Data["Meldungen"] = string.Join(Environment.NewLine, messages.Select(m => "- " + m));
                            if (json != null)
                                ErrorHandler.WriteBytesFileToLog("ZUGFeRD2XRechnung.err.json", json, 3);
                            throw exception;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns whatever data set the callback delivered for the scope. The result is null if
        /// the service is missing or the callback never fires.
        /// </summary>
        internal static DataSet GetExtraSettingsForScope(this System.Windows.Forms.IWin32Window owner, string scope = "global")
        {
            var service = GetZUGFeRDService("ExtraSettings");
            if (service != null)
            {
                DataSet ds = null;
                using (var callback = new CallbackMessages<FastSerializableDataSet>(owner, (x, m) => ds = m))
                    service.InvokeService(scope, callback.Marshalled);
                return ds;
            }
            return null;

        }

        /// <summary>
        /// Each step returns null on failure: no printer, no ObjRef, or an unmarshalled .NET
        /// Remoting object that does not implement IModalServicePlugin.
        /// </summary>
        internal static IModalServicePlugin GetZUGFeRDService(string serviceName)
        {
            var ZFPrinter = PrintManager.Find("ZUGFeRD XML");
            if (ZFPrinter == null)
                return null;

            ObjRef objref = ZFPrinter.GetService(serviceName, new object[0]);

            if (objref == null)
                return null;

            object m = RemotingServices.Unmarshal(objref);
            if (m is IModalServicePlugin ms)
                return ms;

            return null;
        }

        /// <summary>
        /// True only for configurations starting with "GutschriftNetto" whose first row of the
        /// first table has a UseZUGFeRDKorrekturRechnung value that reads as true. Any missing
        /// table, row or column gives false.
        /// </summary>
        internal static bool IsZUGFeRDAllowedKorrekturRechnung(this FastSerializableDataSet workingDataSet, string configIdF)
        {
            return
                configIdF.StartsWith("GutschriftNetto")
                &&
                workingDataSet is FastSerializableDataSet ds &&
                    ds.Tables.TryGetAt(0, out DataTable tvi)
                    && tvi.Rows.TryGetAt(0, out DataRow rVi)
                    && DataColumnParser.TryFindColumn("UseZUGFeRDKorrekturRechnung", tvi, out DataColumn cVi)
                && rVi.TryGetValue(cVi, out bool v) && v;
        }

        /// <summary>
        /// The box is hidden for every other configuration. It can be changed only in the
        /// Grundeinstellungen while both Alt and Ctrl are held at the moment of setup, because
        /// HasFlag needs both bits.
        /// </summary>
        internal static void InitZUGFeRDKorrekturRechnungFlag(this GUITools.OKCheckBox zfCheckBox, 
            BaseForms.IDirtyHandling owner, FastSerializableDataSet workingDataSet, string configIdF, bool isGrundeinstellungen)
        {

            if (configIdF.StartsWith("GutschriftNetto") == false)
            {
                zfCheckBox.Visible = false;
                return;
            }

            zfCheckBox.Checked = workingDataSet.IsZUGFeRDAllowedKorrekturRechnung(configIdF);
            zfCheckBox.Enabled = isGrundeinstellungen && Control.ModifierKeys.HasFlag(Keys.Alt | Keys.Control);

            // The delegates are kept in variables so OnDisposed removes the same instances it
            // added. The local functions may be used before their declarations.
            EventHandler checkedChangedHandler = OnCheckedChanged;
            EventHandler disposedHandler = null;
            disposedHandler = OnDisposed;

            zfCheckBox.CheckedChanged += checkedChangedHandler;
            // Writes back only when the table, row and column exist and the current value reads as
            // bool; it then marks the owner dirty.
            void OnCheckedChanged(object s, EventArgs e)
            {
                DataRow rVi = null; DataColumn cVi = null;
                if (workingDataSet is FastSerializableDataSet ds &&
                    ds.Tables.TryGetAt(0, out DataTable tvi)
                    && tvi.Rows.TryGetAt(0, out rVi)
                    && DataColumnParser.TryFindColumn("UseZUGFeRDKorrekturRechnung", tvi, out cVi)
                && rVi.TryGetValue(cVi, out bool v))
                {
                    rVi[cVi] = zfCheckBox.Checked;
                    owner.SetIsDirty(null, null);
                }
            }
            zfCheckBox.Disposed += disposedHandler;
            // Removes both handlers and drops the owner reference captured by the closures.
            void OnDisposed(object s, EventArgs e)
            {
                zfCheckBox.CheckedChanged -= checkedChangedHandler;
                zfCheckBox.Disposed -= disposedHandler;
                owner = null;
            }
        }
    }
}
