/*
 * Reads the seller block of an e-invoice XML document into properties, looks that seller up in the
 * person tables with up to ten SQL searches, and lets the user confirm or pick a match in a grid
 * dialog. GetAndMatchLieferant builds the instance from the XML and calls TryGetLieferantFromDb.
 * That method runs every search that has a value, merges the hits per PersonID, scores each person
 * by the summed Ranking of the searches that found it, and appends the invoice's own data as a
 * last row. SelectLieferant turns the chosen grid row back into a key from the sorted key list.
 * The static na descriptors drive the SELECT list, the grid columns and the invoice row alike.
 */
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Framework.Shared.ZUGFeRD;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace IxvoTia.Wo5.Vorgang.ZUGFeRD
{
    public class ZF_LieferantInfo
    {
        /// <summary>
        /// Each descriptor holds a table alias, a column name, an alias that serves as both the SQL
        /// result name and the grid header, and optionally an accessor that yields the invoice's
        /// value for the invoice row. The data type defaults to string; only PersonID is typed int.
        /// </summary>
        static readonly na cnPersonID = new na("p", "PersonID", alias: "PersonID", null, typeof(int));
        static readonly na cnBezeichnung = new na("t", "Bezeichnung", alias: "Typ");
        static readonly na cnFirma = new na("p", "Firma", "Firma", a => a.sellerFirma);
        static readonly na cnAnrede = new na("p", "Anrede", alias: "Anrede");
        static readonly na cnTitel = new na("p", "Titel", alias: "Titel");
        static readonly na cnVorName = new na("p", "VorName", alias: "Vorname");
        static readonly na cnNachName = new na("p", "NachName", alias: "Nachname", a => a.sellerAnsprechName);
        static readonly na cnZusatz1 = new na("p", "Zusatz1", alias: "Zusatz1", a => a.sellerAddressLine2);
        static readonly na cnZusatz2 = new na("p", "Zusatz2", alias: "Zusatz2", a => a.sellerAddressLine3);
        static readonly na cnStrasse = new na("p", "Strasse", alias: "Straße", a => a.sellerAddressLine1);
        static readonly na cnPLZ = new na("p", "PLZ", alias: "PLZ", a => a.sellerZipCode);
        static readonly na cnOrt = new na("p", "Ort", alias: "Ort", a => a.sellerPlace);
        static readonly na cnLand = new na("p", "Land", alias: "Land", a => a.sellerCountry);
        /// <summary>
        /// This and the next descriptor select the same k.[Email] column under two aliases. In the
        /// invoice row, the first column shows the invoice e-mail and the second shows the
        /// electronic address.
        /// </summary>
        static readonly na cnEMail = new na("k", "Email", alias: "E-Mail", a => a.sellerEmail);
        static readonly na cnUniversalCommunication = new na("k", "Email", alias: "Elektronische Adresse", a => a.sellerUniversalCommunication);
        static readonly na cnTelefon1 = new na("k", "Telefon1", alias: "Telefon1", a => a.sellerTel);
        static readonly na cnTelefon2 = new na("k", "Telefon2", alias: "Telefon2");
        static readonly na cnMobil = new na("k", "Mobil", alias: "Mobil");
        static readonly na cnFax = new na("k", "Fax", alias: "Fax");
        static readonly na cnWWW = new na("k", "WWW", alias: "WWW");
        static readonly na cnUSTIdNr = new na("p", "USTIdNr", "USTIdNr", a => a.sellerUStID);
        /// <summary>
        /// Selects the same p.[USTIdNr] column as cnUSTIdNr under another alias. It is part of
        /// mainQuery but not of colUsed, so it never becomes a grid column; the same holds for
        /// cnNummer2.
        /// </summary>
        static readonly na cnStNr = new na("p", "USTIdNr", "Steuernummer", a => a.sellerStNr);
        static readonly na cnLeitwegNr = new na("z", "LeitwegNr", "LeitwegNr", a => a.buyerReferenz);
        static readonly na cnNummer = new na("z", "Nummer", "Nummer", a => a.sellerID);
        /// <summary>
        /// Joins all global ID values with ", " into one display string, e.g. two IDs "A1" and "B2"
        /// give "A1, B2".
        /// </summary>
        static readonly na cnNummer2 = new na("z", "Nummer", "Nummer (globale)", a => string.Join(", ", a.sellerGlobalIDs));
        static readonly na cnNummerBeiPerson = new na("z", "NummerBeiPerson", "Eigene KdNr");
        static readonly na cnSuchNotiz = new na("z", "SuchNotiz", "Suchnotiz");
        static readonly na cnBemerkung = new na("z", "Bemerkung", "Bemerkung");
        /// <summary>
        /// Appended after mainQuery's last join, it adds one more join to TVorgang and a WHERE
        /// clause. The join can yield several rows per person, and these are collapsed later by the
        /// grouping on PersonID.
        /// </summary>
        const string BestellQuery = @" INNER JOIN [TVorgang] v ON p.[PersonID] = v.[PersonID_Fremd]
        WHERE 
        v.[VorgangTyp_FixedChoiceID] IN(19,21)
        AND v.[VorgangNummer] = {0}";
        
        /// <summary>
        /// Builds one SELECT-list entry plus a line break, e.g. cnPLZ gives "p.[PLZ] AS [PLZ]," and
        /// the last entry leaves out the comma so FROM can follow.
        /// </summary>
        private static string col(na ColDef, bool isLast = false)
        {
            return string.Format("{0}.[{1}] AS [{2}]{3}" + Environment.NewLine, ColDef.t, ColDef.n, ColDef.a, isLast ? "" : ",");
        }

        //1=nichts , 2 = 1 Treffer, 4 = mehrere Treffer, 256 = mit User Wahl
        [Flags]
        public enum MatchStatus { noMatch = 1, oneLikelyMatch = 2, multipleMatches = 4, withGivenPrimaryKey = 256 }

        /// <summary>
        /// Defines which aliases become grid columns, in this order. It must stay below the cn*
        /// fields: static initializers run in textual order, so an earlier position would copy
        /// default na structs whose strings are still null.
        /// </summary>
        static readonly na[] colUsed = new na[]{
            cnPersonID,
            cnBezeichnung,
            cnFirma,
            cnAnrede,
            cnTitel,
            cnVorName,
            cnNachName,
            cnZusatz1,
            cnZusatz2,
            cnStrasse,
            cnLand,
            cnPLZ,
            cnOrt,
            cnEMail,
            cnUniversalCommunication,
            cnWWW,
            cnTelefon1,
            cnTelefon2,
            cnMobil,
            cnFax,
            cnUSTIdNr,
            cnLeitwegNr,
            cnNummer,
            cnNummerBeiPerson,
            cnBemerkung
        };
        /// <summary>
        /// Same ordering rule as colUsed: every col call reads a cn* field that must already be
        /// initialized. Persons are limited by type and by Geloescht &lt;&gt; 1, and must have a
        /// TPersonFremdZusaetze row because of the inner join. The left joins can repeat a person
        /// once per communication or account row; the later grouping by PersonID and by search
        /// index keeps that repetition from raising a score.
        /// </summary>
        static readonly string mainQuery = 
@"SELECT "
            + col(cnPersonID)
            + col(cnBezeichnung)
            + col(cnFirma)
            + col(cnAnrede)
            + col(cnTitel)
            + col(cnVorName)
            + col(cnNachName)
            + col(cnZusatz1)
            + col(cnZusatz2)
            + col(cnStrasse)
            + col(cnLand)
            + col(cnPLZ)
            + col(cnOrt)
            + col(cnEMail)
            + col(cnUniversalCommunication)
            + col(cnWWW)
            + col(cnTelefon1)
            + col(cnTelefon2)
            + col(cnMobil)
            + col(cnFax)
            + col(cnUSTIdNr)
            + col(cnStNr)
            + col(cnLeitwegNr)
            + col(cnNummer)
            + col(cnNummer2)
            + col(cnNummerBeiPerson)
            + col(cnBemerkung, true)
            + @"      FROM [TPerson] p
        INNER JOIN TPersonTyp_FixedChoice t ON (t.PersonTyp_FixedChoiceID = p.PersonTyp_FixedChoiceID AND t.PersonTyp_FixedChoiceID IN(1,3,5) AND p.Geloescht <> 1)
        INNER JOIN TPersonFremdZusaetze z ON p.PersonID = z.PersonID
        LEFT JOIN TPersonKommunikationsDaten k ON k.PersonID = p.PersonID
        LEFT JOIN TZahlungsverkehrKonto b ON b.PersonID = p.PersonID"
            ;
        /// <summary>
        /// Entry point for the match step. It returns everything SelectLieferant needs, and the key
        /// order matches the row order of MatchedLieferantenData.
        /// </summary>
        public static ZF_LieferantInfoMatchResult GetAndMatchLieferant(IDbAccessHelpers db, XDocument xml, int? PrimaryKey)
        {
            ZF_LieferantInfo data = new ZF_LieferantInfo(xml);
            DataTable matchedLieferantenData;
            int[] sortedPKs;
            // Passing the new instance again as fromXml makes TryGetLieferantFromDb append the
            // invoice row after all database rows.
            MatchStatus matchStatus = data.TryGetLieferantFromDb(db, out sortedPKs, out matchedLieferantenData, PrimaryKey, data);

            return new ZF_LieferantInfoMatchResult()
            {
                LieferantData = data,
                MatchedLieferantenData = matchedLieferantenData,
                MatchStatus = matchStatus,
                sortedPrimaryKeys = sortedPKs
            };
        }

        /// <summary>
        /// Every branch shows the candidate table and waits for OK or Cancel. On OK it returns true
        /// and derives sellerDbId from the selected row index; on Cancel it returns false with a
        /// null id and a cancellation message.
        /// </summary>
        public static bool SelectLieferant(IPluginColorStyleOwner owner, ZF_LieferantInfoMatchResult matchResult, out int? sellerDbId, out string message, bool allowAutoSelection = true)
        {
            MatchStatus matchStatus = matchResult.MatchStatus;
            int[] sortedPKs = matchResult.sortedPrimaryKeys;
            DataTable matchedLieferantenData = matchResult.MatchedLieferantenData;
            message = null;
            switch (matchStatus)
            {
                //1=nichts , 2 = ein wahrscheinlicher Treffer, 4 = mehrere Treffer
                case ZF_LieferantInfo.MatchStatus.noMatch:
                    message = @"Der Rechnungssteller wurde nicht automatisch in der Datenbank gefunden.{0}{0}Rechnungssteller als neuen Lieferanten anlegen und E-Rechnung importieren?";
                    // result and selectedIndex are declared here and reused by the later sections,
                    // because all sections of a switch share one scope. Removing or moving this
                    // section needs new declarations elsewhere.
                    DialogResult result = GridWindow.Show(owner, matchedLieferantenData, string.Format(message, Environment.NewLine), "Zuordnung des Lieferanten", out int selectedIndex, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, new string[] { "Rechnungssteller neu anlegen" });
                    if (result == DialogResult.OK)
                    {
                        message = null;
                        // Maps the grid row to a key. With sortedPKs [17, 42] and the invoice row
                        // third, index 0 gives 17, and index 2 gives an empty Skip and so null. In
                        // this noMatch branch the key list is empty, so every choice yields null.
                        sellerDbId = sortedPKs?.Select(a => (int?)a).Skip(selectedIndex).DefaultIfEmpty().FirstOrDefault();
                        return true;
                    }
                    else
                    {
                        sellerDbId = null;
                        message = "E-Rechnung Import abgebrochen";
                        return false;
                    }
                case ZF_LieferantInfo.MatchStatus.oneLikelyMatch:
                // Der im Fenster gewählte Lieferant ist der einzige Treffer und passt auch zu Suchen der Rechnung.
                case ZF_LieferantInfo.MatchStatus.oneLikelyMatch | ZF_LieferantInfo.MatchStatus.withGivenPrimaryKey:
                    message = @"Der Rechnungssteller wurde in der Datenbank gefunden.{0}{0}Bitte überprüfen Sie die Übereinstimmung Ihres Datensatzes mit den Daten in der Rechnung.{0}- Wählen Sie den ersten Eintrag in der Liste, um der Rechnung den gefundenen Datensatz zuzuordnen. {0}{0}- Wählen Sie den zweiten Eintrag, um mit den Daten aus der Rechnung einen neuen Lieferanten anzulegen. {0}{0}E-Rechnung jetzt mit ausgewählten Daten importieren?";
                    if ((result = GridWindow.Show(owner, matchedLieferantenData,
                        string.Format(message, Environment.NewLine),
                        "Zuordnung des Lieferanten", out selectedIndex, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, new string[] { "Mit Auswahl importieren" })) == DialogResult.OK)
                    {
                        message = null;
                        sellerDbId = sortedPKs?.Select(a => (int?)a).Skip(selectedIndex).DefaultIfEmpty().FirstOrDefault();
                        return true;
                    }
                    else
                    {
                        sellerDbId = null;
                        message = "E-Rechnung Import abgebrochen";
                        return false;
                    }
                // Reached when one person has a strictly higher score than the rest; the sort puts
                // that person in the first grid row.
                case ZF_LieferantInfo.MatchStatus.oneLikelyMatch | ZF_LieferantInfo.MatchStatus.multipleMatches:
                case ZF_LieferantInfo.MatchStatus.oneLikelyMatch | ZF_LieferantInfo.MatchStatus.multipleMatches | ZF_LieferantInfo.MatchStatus.withGivenPrimaryKey:
                    message = @"Mehrere mögliche Rechnungssteller wurden in der Datenbank gefunden.{0}{0}Der erste Eintrag ist vermutlich der beste Treffer.{0}{0}Bitte überprüfen Sie die Übereinstimmung der gefundenen Datensatze mit den Daten in der Rechnung (letzte Zeile).{0}- Wählen Sie einen gefundenen Datensatz, um diesen der Rechnung zuzuordnen. {0}{0}- Wählen Sie den letzten Eintrag in der Liste, um mit den Daten aus der Rechnung einen neuen Lieferanten anzulegen. {0}{0}E-Rechnung jetzt mit ausgewählten Daten importieren?";
                    if ((result = GridWindow.Show(owner, matchedLieferantenData, string.Format(message, Environment.NewLine),
                        "Zuordnung des Lieferanten", out selectedIndex,
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, new string[] { "Mit Auswahl importieren" })) == DialogResult.OK)
                    {
                        sellerDbId = sortedPKs?.Select(a => (int?)a).Skip(selectedIndex).DefaultIfEmpty().FirstOrDefault();
                        return true;
                    }
                    else
                    {
                        sellerDbId = null;
                        message = "E-Rechnung Import abgebrochen";
                        return false;
                    }
                case ZF_LieferantInfo.MatchStatus.multipleMatches:
                    message = @"Mehrere mögliche Rechnungssteller wurden in der Datenbank gefunden.{0}{0}Bitte überprüfen Sie die Übereinstimmung der gefundenen Datensatze mit den Daten in der Rechnung (letzte Zeile).{0}- Wählen Sie die beste Übereinstimmung, um diesen gefundenen Datensatz der Rechnung zuzuordnen. {0}{0}- Wählen Sie den letzten Eintrag in der Liste, um den Daten aus der Rechnung einen neuen Lieferanten anzulegen. {0}{0}E-Rechnung jetzt mit ausgewählten Daten importieren?";
                    result = GridWindow.Show(owner, matchedLieferantenData,
                        "Es gibt mehrere Treffer in Ihrer Datenbank für den Rechnungssteller/Lieferanten."
                        + Environment.NewLine + Environment.NewLine
                        + "Bitte wählen Sie den korrekten Lieferantendatensatz aus.",
                        "Zuordnung des Lieferanten", out selectedIndex,
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, new string[] { "Auswahl übernehmen" });
                    message = null;
                    if (result == DialogResult.OK)
                    {
                        sellerDbId = sortedPKs?.Select(a => (int?)a).Skip(selectedIndex).DefaultIfEmpty().FirstOrDefault();
                        return true;
                    }
                    else
                    {
                        sellerDbId = null;
                        message = "Sie haben den Rechnungsimport abgebrochen.";
                        return false;
                    }
                case ZF_LieferantInfo.MatchStatus.noMatch | ZF_LieferantInfo.MatchStatus.withGivenPrimaryKey:
                case ZF_LieferantInfo.MatchStatus.noMatch | ZF_LieferantInfo.MatchStatus.multipleMatches | ZF_LieferantInfo.MatchStatus.withGivenPrimaryKey:
                // Also catches any flag combination not listed above, so each status returns
                // through a dialog.
                default:
                    if ((result = GridWindow.Show(owner, matchedLieferantenData,
                    "Es gibt mehrere Treffer in Ihrer Datenbank für den Rechnungssteller/Lieferanten."
                    + Environment.NewLine +
                    "Keiner davon stimmt mit dem von Ihnen im Fenster Eingangsrechnung ausgewählten Lieferanten überein." + Environment.NewLine + Environment.NewLine
                    + "Bitte wählen sie den korrekten"
                    + " Lieferantendatensatz aus.",
                    "Zuordnung des Lieferanten", out selectedIndex,
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, new string[] { "Auswahl übernehmen" })) == DialogResult.OK)
                    {
                        sellerDbId = sortedPKs?.Select(a => (int?)a).Skip(selectedIndex).DefaultIfEmpty().FirstOrDefault();
                        return true;
                    }
                    else
                    {
                        sellerDbId = null;
                        message = "Sie haben den Rechnungsimport abgebrochen.";
                        return false;
                    }
            }
        }

        #region Implementation

        /// <summary>
        /// The seller group is read once for the element itself and again for the BT-29
        /// identifiers. Only sellerFirma is read through that seller element; the other values are
        /// read through the whole document.
        /// </summary>
        public ZF_LieferantInfo(XDocument xml)
        {
            seller = xml.GetChildrenWithID("BG-4").FirstOrDefault();
            // Takes the first BT-29 value that carries no scheme_identifier attribute at all.
            sellerID = xml.GetChildrenWithID("BG-4")
                .FirstOrDefault()
                .GetChildrenWithID("BT-29")
                .Where(e => !e.Attributes().Any(a => a.Name.LocalName == "scheme_identifier"))
                .Select(e => e.Value)
                .FirstOrDefault();
            // Keeps only BT-29 entries whose scheme_identifier is present and non-empty. A BT-29
            // with an empty scheme attribute lands in neither sellerID nor this array.
            sellerGlobalIDs = xml.GetChildrenWithID("BG-4")
                .FirstOrDefault()
                .GetChildrenWithID("BT-29")
                .Select(e => new { id = e.Value, schema = e.Attributes().Where(a => a.Name.LocalName == "scheme_identifier").FirstOrDefault() })
                .Where(e => e.schema != null && !string.IsNullOrEmpty(e.schema.Value))
                .Select(e => new ZF_LieferantInfo.globalId() { id = e.id, scheme = e.schema.Value })
                .ToArray();
            sellerUStID = xml.GetString("BT-31");
            sellerStNr = xml.GetString("BT-32");
            buyerReferenz = xml.GetString("BT-10");

            sellerFirma = seller.GetString("BT-27");
            sellerAnsprechName = xml.GetString("BT-41");
            bestellNr = xml.GetString("BT-13");
            sellerCountry = xml.GetString("BT-40");
            sellerAddressLine1 = xml.GetString("BT-35");
            sellerAddressLine2 = xml.GetString("BT-36");
            sellerAddressLine3 = xml.GetString("BT-162");
            sellerZipCode = xml.GetString("BT-38");
            sellerPlace = xml.GetString("BT-37");
            sellerEmail = xml.GetString("BT-43");
            sellerTel = xml.GetString("BT-42");
            sellerUniversalCommunication = xml.GetString("BT-34");
            sellerAccountName = xml.GetString("BT-85");
            sellerBIC = xml.GetString("BT-86");
            sellerIBAN = xml.GetString("BT-84");
        }

        public XElement seller { get; private set; }
        public string sellerID { get; private set; }
        public globalId[] sellerGlobalIDs { get; private set; }
        public string sellerUStID { get; private set; }
        public string sellerStNr { get; private set; }
        public string buyerReferenz { get; private set; }
        public string sellerFirma { get; private set; }
        public string sellerAnsprechName { get; private set; }
        public string bestellNr { get; private set; }
        public string sellerCountry { get; private set; }
        public string sellerAddressLine1 { get; private set; }
        public string sellerAddressLine2 { get; private set; }
        public string sellerAddressLine3 { get; private set; }
        public string sellerZipCode { get; private set; }
        public string sellerPlace { get; private set; }
        public string sellerEmail { get; private set; }
        public string sellerTel { get; private set; }
        public string sellerUniversalCommunication { get; private set; }
        public string sellerAccountName { get; private set; }
        public string sellerBIC { get; private set; }
        /// <summary>
        /// Getter-only, so the constructor is the only place that can assign it.
        /// </summary>
        public string sellerIBAN { get; }
        /// <summary>
        /// One identifier with its scheme value, filled from a BT-29 element and its
        /// scheme_identifier attribute.
        /// </summary>
        public struct globalId
        {
            public string id;
            public string scheme;
        }

        /// <summary>
        /// Runs the searches, builds the grid table and returns the status. On return, sortedPKs[i]
        /// is the PersonID of row i in results, and the invoice row, when present, sits at index
        /// sortedPKs.Length.
        /// </summary>
        internal MatchStatus TryGetLieferantFromDb(IDbAccessHelpers db, out int[] sortedPKs, out DataTable results, int? PrimaryKey = null, ZF_LieferantInfo fromXml = null)
        {
            // A key of zero or below is treated as no window selection, so that search entry is
            // built with null.
            if (PrimaryKey.HasValue && PrimaryKey.Value <= 0) PrimaryKey = null;
            // The array index is the search identity: merged hits store it and later look up Name
            // and Ranking through queries_data[index]. Tied persons are also ordered by the lowest
            // index that found them. Composite searches pass this instance with their descriptors
            // instead of a single value.
            var queries_data = new Iqd[]
            {
                //0
                qd.q(db,cnUSTIdNr.a, sellerUStID, mainQuery + " WHERE p.[UStIdNr] = {0}", 2),
                //1
                qd.q(db, String.Join("+", new [] { cnStNr.a, cnLand.a }), this, new[] { cnStNr, cnLand }, mainQuery + " WHERE p.[UStIdNr] = {0} AND p.[" + cnLand.n + "] = {1}", 2),
                //2
                qd.q(db,cnNummer.a, sellerID, mainQuery + " WHERE z.[Nummer] = {0}", 1),
                //3
                qd.q(db,cnNummer2.a, sellerGlobalIDs.Select(a => a.id).ToArray(), mainQuery + " WHERE z.[Nummer] IN ({0})", 2),
                //4
                qd.q(db,"Käuferreferenz", buyerReferenz, mainQuery + " WHERE z.[SuchNotiz] = {0}", 1),
                //5
                qd.q(db, "Bestellnummer", bestellNr, mainQuery + BestellQuery, 4),
                //6
                qd.q(db, String.Join("+", new [] { cnFirma.a, cnPLZ.a, cnOrt.a, cnLand.a }), this, new []{ cnFirma, cnPLZ, cnOrt, cnLand}, mainQuery + " WHERE p.["+ cnFirma.n + "] = {0} AND p.["+ cnPLZ.n + "] = {1} AND p.["+ cnOrt.n + "] = {2} AND p.["+ cnLand.n + "] = {3}", 2),
                //7
                qd.q(db, cnEMail.a, this, new []{ cnEMail }, mainQuery + " WHERE "+ cnEMail.t +".["+ cnEMail.n + "] = {0}", 1),
                //8
                qd.q(db, cnUniversalCommunication.a, this, new []{ cnUniversalCommunication }, mainQuery + " WHERE "+ cnUniversalCommunication.t +".["+ cnUniversalCommunication.n + "] = {0}", 3),
                //9
                qd.q(db,"Auswahl im Fenster", PrimaryKey,mainQuery + " WHERE p.[PersonID] = {0}", 1000)
            };
            // Entries whose HasValue is false are never queried, and empty results are dropped.
            // The statement that follows flattens all rows into (search index, search, row)
            // triples and groups them by PersonID. For each person it keeps the distinct search
            // indices and the first row, then sorts by summed Ranking in descending order. The
            // LINQ sort is stable, so equal sums keep their first-appearance order.
            var results_ = queries_data.Select((q, i) => new { index = i, q = q})
                .Where(a => a.q.HasValue)
                .Select(a => new { index = a.index, q = a.q, data = a.q.Query(db) })
                .Where(a => a.data != null && a.data.Rows.Count > 0).ToArray();
            // all result tables are now united into one set of all databases and a list what brought the match
            var resultsPerId = results_.Select(a => new { index = a.index, q = a.q, rows = a.data.Select() })
                .Aggregate(
                    new Tuple<int,Iqd,DataRow>[0].AsEnumerable(), 
                    (a, b) => a.Concat(
                        b.rows.Select(c => new Tuple<int,Iqd,DataRow>(b.index,b.q,c))
                        )
                    ).GroupBy(a => (int)a.Item3["PersonID"]).Select(a =>
                    new
                    {
                        id = a.Key,
                        matches = a.GroupBy(b => b.Item1).Select(b => b.Key).ToArray(),
                        row = a.Select(b => b.Item3).First()
                    })
                .OrderByDescending(a => a.matches.Select(b => queries_data[b]).Sum(b => b.Ranking)).ToArray();
            // Grid layout is the search names first, then the colUsed aliases, then the score.
            DataTable dt = new DataTable();
            int maxRanking = -1;
            // Counts how many persons share the top score. It starts at 1 because the first row
            // always sets the maximum.
            int resultCountWithMaxRanking = 1;
            dt.Columns.Add("Erfolgreiche Suchen", typeof(string));
            foreach (var c in ZF_LieferantInfo.colUsed)
            {
                // DataColumnCollection.Add throws on a repeated column name, so an alias already
                // present is skipped.
                if (!dt.Columns.Contains(c.a))
                    dt.Columns.Add(c.a, c.DataType);
            }
            dt.Columns.Add("Suchergebnis Stärke", typeof(int));
            foreach (var result in resultsPerId)
            {
                // test for ambiguuous data
                var searches = string.Join(", ", result.matches.Select(a => queries_data[a].Name));
                var rank = result.matches.Select(a => queries_data[a]).Sum(a => a.Ranking);
                // Rows arrive sorted, so only the first row raises the maximum and each later
                // equal score increments the tie count. Scores [4, 4, 1] end with maxRanking 4 and
                // a count of 2.
                if (maxRanking < rank)
                {
                    maxRanking = rank;
                    resultCountWithMaxRanking = 1;
                }
                else if (maxRanking == rank)
                {
                    resultCountWithMaxRanking++;
                }
                var r = dt.NewRow();
                foreach (DataColumn c in dt.Columns)
                {
                    switch (c.ColumnName)
                    {
                        case "Suchergebnis Stärke":
                            r[c] = rank;
                            break;
                        case "Erfolgreiche Suchen":
                            r[c] = searches;
                            break;
                        default:
                            // Copies by alias from the person's first merged row; this works
                            // because mainQuery selects every colUsed alias.
                            r[c] = result.row[c.ColumnName];
                            break;
                    }
                }
                dt.Rows.Add(r);
            }
            // The invoice row goes last with score 0 so the grid can be compared against it. Each
            // cell comes from the descriptor's accessor, or DBNull.
            if (fromXml != null)
            {
                var r = dt.NewRow();
                foreach (DataColumn c in dt.Columns)
                {
                    switch (c.ColumnName)
                    {
                        case "Suchergebnis Stärke":
                            r[c] = "0";
                            break;
                        case "Erfolgreiche Suchen":
                            r[c] = "Daten aus E-Rechnung";
                            break;
                        default:
                            r[c] = GetDataForColumnName(c.ColumnName);
                            break;
                    }
                }
                dt.Rows.Add(r);
            }
            // Taken from the same sequence the rows were built from, which keeps grid index and
            // key index aligned.
            sortedPKs = resultsPerId.Select(a => a.id).ToArray();
            results = dt;
            // A top score of exactly 1000, the figure passed with the PrimaryKey search, yields a
            // noMatch plus withGivenPrimaryKey status. A top score above 1000 yields
            // oneLikelyMatch plus withGivenPrimaryKey; in both cases multipleMatches is added when
            // more than one person was found. Otherwise, scores [4, 4, 1] give multipleMatches,
            // [4, 1] gives oneLikelyMatch plus multipleMatches, a single hit gives oneLikelyMatch,
            // and no hit gives noMatch.
            if (1000 == maxRanking)
                return sortedPKs.Length == 1 ? MatchStatus.noMatch | MatchStatus.withGivenPrimaryKey : MatchStatus.noMatch | MatchStatus.multipleMatches | MatchStatus.withGivenPrimaryKey;
            else if (1000 < maxRanking)
                return sortedPKs.Length > 1 ? MatchStatus.oneLikelyMatch | MatchStatus.multipleMatches | MatchStatus.withGivenPrimaryKey : MatchStatus.oneLikelyMatch | MatchStatus.withGivenPrimaryKey;
            else if (sortedPKs.Length > 1)
                return resultCountWithMaxRanking > 1 ? MatchStatus.multipleMatches : MatchStatus.oneLikelyMatch | MatchStatus.multipleMatches;
            else if (sortedPKs.Length == 1)
                return MatchStatus.oneLikelyMatch;
            else
                return MatchStatus.noMatch;
        }
        /// <summary>
        /// An alias missing from colUsed makes FirstOrDefault return a default na, whose
        /// PropertyAccess is null, so the result is DBNull. A null from the accessor also becomes
        /// DBNull, which DataRow accepts where null would not fit.
        /// </summary>
        private object GetDataForColumnName(string columnName)
        {
            var c = ZF_LieferantInfo.colUsed.Where(a => a.a.Equals(columnName)).FirstOrDefault();
            if (c.PropertyAccess != null)
            {
                var val = c.PropertyAccess(this);
                if (val != null)
                    return val;
                return DBNull.Value;
            }
            return DBNull.Value;
        }
        /// <summary>
        /// Column descriptor whose t, n and a feed the SQL text and whose alias a also names the
        /// DataTable column.
        /// </summary>
        internal struct na
        {
            public na(string table, string name, string alias, Func<ZF_LieferantInfo, object> propAccess = null, Type dataType = null)
            {
                // The null default is replaced here because a Type cannot be a constant default
                // parameter value.
                if (dataType == null)
                    dataType = typeof(string);
                t = table; n = name; this.a = alias; this.PropertyAccess = propAccess;
                DataType = dataType;
            }
            public Type DataType { get; private set; }
            public string t { get; private set; }
            public string n { get; private set; }
            public string a { get; private set; }
            public Func<ZF_LieferantInfo, object> PropertyAccess { get; private set; }
        }
        #endregion
    }
}
