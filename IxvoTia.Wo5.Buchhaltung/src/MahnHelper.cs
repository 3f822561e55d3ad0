/*
 * Creates a new dunning row for the invoice held in a data set, or reloads an existing one for a
 * copy print, and fills extraPrintSettings with the values a dunning printout needs. The
 * constructor resolves the dunning table, the invoice table and the dunning-detail settings table,
 * plus every column used later. PrepareNew chains the stage mapping, row creation, due-date
 * calculation, amount calculation and plausibility dialogs, then writes the results both into the
 * new row and into the dictionary. Prepare4Existing fills the same keys from a stored dunning row.
 * PersistPersonEigenToNew stamps a person history ID onto all newly added dunning rows. All
 * methods treat the first row of the invoice table as the invoice.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Vorgang;
using SimmoTech.Utils.Data;

namespace IxvoTia.Wo5.Buchhaltung
{
    internal class MahnHelper
    {
        /// <summary>
        /// Callback for user dialogs; for warnings, the returned result decides whether processing
        /// continues, and only Yes counts as consent.
        /// </summary>
        public delegate KitDialogResult MahnMessageCall(string Message, string Header, bool IsError);

        /// <summary>
        /// These keys index extraPrintSettings, but Frist, Aufschlag, TextOben and TextUnten are
        /// also used as column names of the dunning-detail table, so renaming one changes those
        /// lookups too.
        /// </summary>
        public const string PSKey_Faelligkeit = "Faelligkeit";
        public const string PSKey_Frist = "Frist";
        public const string PSKey_Aufschlag = "Aufschlag";
        public const string PSKey_Zahlbetrag = "Zahlbetrag";
        public const string PSKey_Gezahltbetrag = "BereitsGezahlt";
        public const string PSKey_ZahlbetragRechnung = "ZahlbetragRechnung";
        public const string PSKey_MahnungsDatum = "MahnungsDatum";
        public const string PSKey_TextOben = "TextOben";
        public const string PSKey_TextUnten = "TextUnten";

        /// <summary>
        /// May be null; ShowMessage then answers without any dialog.
        /// </summary>
        private MahnMessageCall showMessage;

        /// <summary>
        /// Maps a requested stage to the pair of IDs stored on a dunning row, e.g. ZweiteMahnung
        /// gives detail ID MahnungZweite and stage ID ZweiteMahnung.
        /// </summary>
        public static void GetNeededMahnungAktionDetails(TVorgangMahnungStufe_FixedChoice.ID wantedMahnstufe, out int VorgangMahnungDetail_FixedChoiceID, out int VorgangMahnungStufe_FixedChoiceID)
        {
            switch (wantedMahnstufe)
            {
                case TVorgangMahnungStufe_FixedChoice.ID.Zahlungserinnerung:
                    VorgangMahnungDetail_FixedChoiceID = (int)TVorgangMahnungDetail_FixedChoice.ID.Erinnerung;
                    VorgangMahnungStufe_FixedChoiceID = (int)TVorgangMahnungStufe_FixedChoice.ID.Zahlungserinnerung;
                    break;
                case TVorgangMahnungStufe_FixedChoice.ID.ErsteMahnung:
                    VorgangMahnungDetail_FixedChoiceID = (int)TVorgangMahnungDetail_FixedChoice.ID.MahnungErste;
                    VorgangMahnungStufe_FixedChoiceID = (int)TVorgangMahnungStufe_FixedChoice.ID.ErsteMahnung;
                    break;
                case TVorgangMahnungStufe_FixedChoice.ID.ZweiteMahnung:
                    VorgangMahnungDetail_FixedChoiceID = (int)TVorgangMahnungDetail_FixedChoice.ID.MahnungZweite;
                    VorgangMahnungStufe_FixedChoiceID = (int)TVorgangMahnungStufe_FixedChoice.ID.ZweiteMahnung;
                    break;
                case TVorgangMahnungStufe_FixedChoice.ID.DritteMahnung:
                    VorgangMahnungDetail_FixedChoiceID = (int)TVorgangMahnungDetail_FixedChoice.ID.MahnungDritte;
                    VorgangMahnungStufe_FixedChoiceID = (int)TVorgangMahnungStufe_FixedChoice.ID.DritteMahnung;
                    break;
                // Any other value, including an int that is not a named member, is handled as a
                // plain payment reminder.
                default:
                    VorgangMahnungDetail_FixedChoiceID = (int)TVorgangMahnungDetail_FixedChoice.ID.Erinnerung;
                    VorgangMahnungStufe_FixedChoiceID = (int)TVorgangMahnungStufe_FixedChoice.ID.Zahlungserinnerung;
                    break;
            }
        }

        /// <summary>
        /// Output shared with the print step. PrepareNew inserts its first keys with Add, so a
        /// second PrepareNew on the same instance throws on the duplicate key; the later keys and
        /// all of Prepare4Existing use the indexer and overwrite.
        /// </summary>
        public Dictionary<string, object> extraPrintSettings = new Dictionary<string, object>();

        /// <summary>
        /// Column lookups use display names through the mapping dictionary for the dunning table
        /// and FindColumn for the other two tables. The detail table is taken from the binding
        /// source's data set, not from MahnSet.
        /// </summary>
        public MahnHelper(FastSerializableDataSet MahnSet, OKBindingSource BS_MainOffenePosten, MahnMessageCall showMessage)
        {
            this.MahnSet = MahnSet;
            this.showMessage = showMessage;
            tVorgangMahnung = MahnSet.Tables[new TVorgangMahnung().Name];
            // Table 0 is taken as the invoice table; MainRow reads its first row, so the set has
            // to hold the invoice there.
            tVorgang = MahnSet.Tables[0];
            tVorgangMahnungDetail = BS_MainOffenePosten.GetAttachedDataTable().DataSet.Tables[new TVorgangMahnungDetail_FixedChoice().Name];
            DataColumnParser.ColumnMappingDictionary map = DataColumnParser.GetMappingDictionary(tVorgangMahnung);
            Col_VorgangID = map["Vorgang"];
            Col_Datum = map["Datum"];
            Col_VorgangMahnungDetail_FixedChoiceID = map["VorgangMahnungDetail"];
            Col_VorgangMahnungStufe_FixedChoiceID = map["VorgangMahnungStufe"];
            Col_Faelligkeit = map["Fällig"];
            Col_MahnungBetragZahlung = map["Betrag Zahlung"];
            Col_BetragGezahltPersist = map["Betrag gezahlt"];
            Col_PersonEigenHistID = map["PersonEigenHistorie"];
            Col_Aufschlag = map["Aufschlag"];
            Col_Frist = DataColumnParser.FindColumn(PSKey_Frist, tVorgangMahnungDetail);
            Col_FristTyp = DataColumnParser.FindColumn("VorgangMahnungVorgehen", tVorgangMahnungDetail);
            Col_RechnungDatum = DataColumnParser.FindColumn("Datum", tVorgang);
            Col_RechnungFaelligkeit = DataColumnParser.FindColumn("zahlbar bis", tVorgang);
            Col_RechungFrist = DataColumnParser.FindColumn(PSKey_Frist, tVorgang);
            Col_BetragZahlung = DataColumnParser.FindColumn("BetragZahlung", tVorgang);
            Col_BetragGezahlt = DataColumnParser.FindColumn("BetragGezahlt", tVorgang);
            Col_PersonEigenID = DataColumnParser.FindColumn("Person(Eigen)", tVorgang);
        }

        /// <summary>
        /// Returns false after an error or when the user declines a warning. The row from
        /// GetNewMahnRow is added before any check, so on false it stays in tVorgangMahnung with
        /// whatever values were already written.
        /// </summary>
        public bool PrepareNew(int Current_VorgangID, TVorgangMahnungStufe_FixedChoice.ID wantedMahnstufe)
        {
            GetNeededMahnungAktionDetails(wantedMahnstufe, out int VorgangMahnungDetail_FixedChoiceID, out int VorgangMahnungStufe_FixedChoiceID);

            DataRow mRow = GetNewMahnRow(Current_VorgangID, VorgangMahnungDetail_FixedChoiceID, VorgangMahnungStufe_FixedChoiceID);

            // Due date and term depend on the detail settings row for the chosen stage; a missing
            // row yields null and aborts here.
            DataRow Details = GetFaelligkeitUndFrist(VorgangMahnungDetail_FixedChoiceID, out DateTime Faelligkeit, out int FristDetail, out TVorgangMahnungVorgehen_FixedChoice.ID ApplyFristType, out DateTime FristOffset);

            if (Details == null)
            {
                ShowMessage("Es konnten keinen Mahnungs-Einstellungen (Texte, Frist, Aufschlag) bestimmt werden!", "Mahnwesen: Datenstruktur Fehler", true);
                return false;
            }
            // Date check comes before any amount is written, so declining it leaves only the key
            // fields and Datum on the new row.
            if (!CheckPlausibility(Faelligkeit, FristDetail, ApplyFristType, FristOffset))
            {
                return false;
            }
            mRow[Col_Faelligkeit] = Faelligkeit;
            extraPrintSettings.Add(PSKey_Faelligkeit, Faelligkeit);
            extraPrintSettings.Add(PSKey_Frist, FristDetail);

            // The returned row is MainRow, the invoice row, which also supplies the paid and
            // payable amounts below.
            DataRow rechnungsRow = GetZahlbetragUndAufschlag(Details, out decimal RechnungZahlbetrag, out decimal Aufschlag, out decimal MahnungZahlbetrag);

            if (!CheckPlausibility(Aufschlag, MahnungZahlbetrag, RechnungZahlbetrag))
            {
                return false;
            }

            mRow[Col_MahnungBetragZahlung] = MahnungZahlbetrag;

            extraPrintSettings.Add(PSKey_Zahlbetrag, MahnungZahlbetrag);

            mRow[Col_Aufschlag] = Aufschlag;
            extraPrintSettings.Add(PSKey_Aufschlag, Aufschlag);

            extraPrintSettings.Add(PSKey_TextOben, Details[PSKey_TextOben].ToString());
            extraPrintSettings.Add(PSKey_TextUnten, Details[PSKey_TextUnten].ToString());

            // The raw paid value, possibly DBNull, is stored on the dunning row so a later copy
            // print shows the amount paid at this time.
            object BetragGezahlt = rechnungsRow[Col_BetragGezahlt];

            mRow[Col_BetragGezahltPersist] = BetragGezahlt;

            extraPrintSettings[PSKey_Gezahltbetrag] = StaticHelper.GetNullable(typeof(decimal), BetragGezahlt);
            extraPrintSettings[PSKey_ZahlbetragRechnung] = rechnungsRow[Col_BetragZahlung];
            // Datum was set to today when the row was created.
            extraPrintSettings[PSKey_MahnungsDatum] = mRow[Col_Datum];

            return true;
        }

        /// <summary>
        /// Looks up a persisted ID for the invoice's own-person ID and writes it to every dunning
        /// row in Added state, not just the one from PrepareNew. The int cast fails if that invoice
        /// column holds no int. Returns null after an error message.
        /// </summary>
        public int? PersistPersonEigenToNew()
        {
            int? PersistedPersonID = PrintJobPersonEigenFremdHandling.GetPersistedPersonIDForCurrent((int)MainRow[Col_PersonEigenID], true);
            if (PersistedPersonID == null)
            {
                ShowMessage("Eigene Daten konnten nicht persistiert werden!", "Mahnvorgang: Persistierung", true);
                return null;
            }
            // Added state covers only rows created since the table last accepted its changes.
            foreach (DataRow mRow in tVorgangMahnung.Select(null, null, DataViewRowState.Added))
            {
                mRow[Col_PersonEigenHistID] = PersistedPersonID.Value;
            }
            return PersistedPersonID.Value;
        }

        /// <summary>
        /// Used for a copy print: all values come from the stored dunning row and the current
        /// detail settings, and the stored person history ID is handed back to the caller.
        /// </summary>
        public bool Prepare4Existing(int Current_VorgangID, int Current_MahnID, out int? PersonEigenHistID)
        {
            PersonEigenHistID = null;

            // Builds a filter on the first primary-key column, e.g. "[ID]=42" for Current_MahnID
            // 42.
            DataRow[] mRows = tVorgangMahnung.Select(string.Format("[{0}]={1}", DbManager.EnsurePrimaryKey(tVorgangMahnung, false)[0].ColumnName, Current_MahnID));

            if (mRows == null || mRows.Length == 0)
            {
                ShowMessage("Kein Mahnvorgang ausgewählt!", "Mahnwesen: Kopie-Druck", true);
                return false;
            }

            DataRow mahnsRow = mRows[0];
            // The invoice payable amount is read from the invoice row as it is now, not from the
            // dunning row.
            DataRow rechnungsRow = tVorgang.Rows[0];
            int VorgangMahnungDetail_FixedChoiceID = (int)mahnsRow[Col_VorgangMahnungDetail_FixedChoiceID];
            int VorgangMahnungStufe_FixedChoiceID = (int)mahnsRow[Col_VorgangMahnungStufe_FixedChoiceID];

            DataRow MahnDetailsRow = tVorgangMahnungDetail.Rows.Find(VorgangMahnungDetail_FixedChoiceID);
            if (MahnDetailsRow == null)
            {
                ShowMessage("Mahneinstellungen für den gewählten Mahnvorgang konnten nicht gefunden werden!", "Mahnwesen: Kopie-Druck", true);
                return false;
            }

            // Rows without an int person history ID cannot be reprinted; the check also guarantees
            // the int for PersonEigenHistID below.
            if (!(mahnsRow[Col_PersonEigenHistID] is int))
            {
                ShowMessage("Kopien von Mahnvorgängen aus Vorgängerversionen dieser Software können nicht erstellt werden, da notwendige Informationen fehlen!", "Mahnwesen: Kopie-Druck", true);
                return false;
            }

            extraPrintSettings[PSKey_Aufschlag] = mahnsRow[Col_Aufschlag];
            extraPrintSettings[PSKey_Zahlbetrag] = mahnsRow[Col_MahnungBetragZahlung];
            extraPrintSettings[PSKey_Faelligkeit] = mahnsRow[Col_Faelligkeit];
            // The term comes from the current detail settings, since it is not stored on the
            // dunning row.
            extraPrintSettings[PSKey_Frist] = MahnDetailsRow[Col_Frist];

            extraPrintSettings[PSKey_ZahlbetragRechnung] = rechnungsRow[Col_BetragZahlung];
            extraPrintSettings[PSKey_Gezahltbetrag] = StaticHelper.GetNullable(typeof(decimal), mahnsRow[Col_BetragGezahltPersist]);
            extraPrintSettings[PSKey_MahnungsDatum] = mahnsRow[Col_Datum];
            extraPrintSettings[PSKey_TextOben] = MahnDetailsRow[PSKey_TextOben];
            extraPrintSettings[PSKey_TextUnten] = MahnDetailsRow[PSKey_TextUnten];

            object pedb = mahnsRow[Col_PersonEigenHistID];
            PersonEigenHistID = pedb is int ? (int)pedb : (int?)null;

            return true;
        }

        /// <summary>
        /// Returns true unless a warning is shown and the answer is not Yes. With surcharge 5,
        /// invoice 0 gives 5 &lt;= 5 and the "smaller than surcharge" warning; invoice -10 gives -5
        /// and the "negative" warning. A zero surcharge skips every check, and a negative one
        /// always warns.
        /// </summary>
        private bool CheckPlausibility(decimal Aufschlag, decimal MahnungZahlBetrag, decimal RechnungZahlBetrag)
        {
            bool dialogResult = true;
            if (Aufschlag > 0)
            {
                if (MahnungZahlBetrag <= Aufschlag)
                {
                    if (MahnungZahlBetrag < 0)
                    {
                        dialogResult = ShowMessage(string.Format("Achtung!{0}Der ermittelte fällige Zahlbetrag ist negativ!{0}Ein Guthaben des Kunden kann nicht angemahnt werden!",
                            Environment.NewLine), "Mahnwesen: Zahlungsbetrag", false) == KitDialogResult.Yes;
                    }
                    else
                    {
                        dialogResult = ShowMessage(string.Format("Achtung!{0}Der ermittelte fällige Zahlbetrag ist kleiner als der Aufschlag!{0}Offenbar wird ein Guthaben oder eine bezahlte Rechnung des Kunden angemahnt!",
                            Environment.NewLine), "Mahnwesen: Zahlungsbetrag", false) == KitDialogResult.Yes;
                    }
                }
            }
            else if (Aufschlag < 0)
            {
                dialogResult = ShowMessage(string.Format("Achtung!{0}Der für diesen Mahnvorgang hinterlegte Aufschlag ist negativ - also eine Gutschrift!",
                            Environment.NewLine), "Mahnwesen: Zahlungsbetrag", false) == KitDialogResult.Yes;
            }

            return dialogResult;
        }

        /// <summary>
        /// Non-decimal values such as DBNull count as 0. Example: invoice 100 and surcharge 5 give
        /// a dunning amount of 105.
        /// </summary>
        private DataRow GetZahlbetragUndAufschlag(DataRow Details, out decimal RechnungZahlbetrag, out decimal Aufschlag, out decimal MahnungZahlbetrag)
        {
            object a = Details[PSKey_Aufschlag];
            Aufschlag = (a is decimal) ? (decimal)a : 0;

            object rZB = MainRow[Col_BetragZahlung];
            RechnungZahlbetrag = (rZB is decimal) ? (decimal)rZB : 0;

            MahnungZahlbetrag = RechnungZahlbetrag + Aufschlag;

            return MainRow;
        }

        /// <summary>
        /// Warns when the due date falls before today plus 7 days, with a sharper text once it is
        /// before today. For a due date exactly 7 days ahead, Compare returns 0, so no dialog
        /// appears; 3 days ahead gives the one-week warning.
        /// </summary>
        public bool CheckPlausibility(DateTime Faelligkeit, int MahnFrist, TVorgangMahnungVorgehen_FixedChoice.ID ApplyFristType, DateTime Offset)
        {
            bool dialogResult = true;
            if (DateTime.Compare(DateTime.Today.AddDays(7), Faelligkeit) > 0)
            {
                if (DateTime.Compare(DateTime.Today, Faelligkeit) > 0)
                {
                    dialogResult = ShowMessage(string.Format(
                        "Achtung!{0}Das ermittelte Faelligkeitsdatum ist bereits abgelaufen!",
                        Environment.NewLine, MahnFrist, Faelligkeit, Offset, ApplyFristType.ToString()), "Mahnwesen: Fälligkeit", false) == KitDialogResult.Yes;
                }
                else
                {
                    dialogResult = ShowMessage(
                        string.Format("Faelligkeitsdatum ist in weniger als einer Woche!",
                        Environment.NewLine, MahnFrist, Faelligkeit, Offset, ApplyFristType.ToString()), "Mahnwesen: Fälligkeit", false) == KitDialogResult.Yes;
                }
            }
            return dialogResult;
        }

        /// <summary>
        /// Finds the detail settings row by its primary key, picks a base date by the term type,
        /// and adds the term in days. When the row is missing, every out value is set to today or a
        /// default and null is returned. The int cast on the term column fails if it holds no int;
        /// a non-int term type falls back to enum value 1.
        /// </summary>
        private DataRow GetFaelligkeitUndFrist(int VorgangMahnungDetail_FixedChoiceID, out DateTime Faelligkeit,
            out int MahnFrist,
            out TVorgangMahnungVorgehen_FixedChoice.ID ApplyFristType,
            out DateTime Offset)
        {
            DataRow Details = tVorgangMahnungDetail.Rows.Find(VorgangMahnungDetail_FixedChoiceID);
            if (Details == null)
            {
                MahnFrist = 0;
                ApplyFristType = default(TVorgangMahnungVorgehen_FixedChoice.ID);
                Offset = DateTime.Today;
                Faelligkeit = Offset;
                return null;
            }
            MahnFrist = (int)Details[Col_Frist];
            ApplyFristType = (TVorgangMahnungVorgehen_FixedChoice.ID)(Details[Col_FristTyp] is int ? (int)Details[Col_FristTyp] : 1);

            // Today is the base for Frist_AufAktuellesDatum and whenever the invoice carries
            // neither a due date nor date plus term.
            Offset = DateTime.Today;
            switch (ApplyFristType)
            {
                case TVorgangMahnungVorgehen_FixedChoice.ID.Frist_AufRechnungsdatum:
                    // A stored due date on the invoice is the base; without one, invoice date
                    // plus the invoice term is used, e.g. invoice date plus 14 days.
                    if (MainRow[Col_RechnungFaelligkeit] is DateTime || (MainRow[Col_RechnungDatum] is DateTime && MainRow[Col_RechungFrist] is int))
                    {
                        Offset = MainRow[Col_RechnungFaelligkeit] is DateTime ? (DateTime)MainRow[Col_RechnungFaelligkeit] : ((DateTime)MainRow[Col_RechnungDatum]).AddDays((int)MainRow[Col_RechungFrist]);
                    }
                    break;

                case TVorgangMahnungVorgehen_FixedChoice.ID.Frist_AufLetztenMahnvorgang:
                    // MAX runs over every row of the dunning table; at this point PrepareNew has
                    // not yet written a due date to the row it just added.
                    object latestMahnung = tVorgangMahnung.Compute(string.Format("MAX([{0}])", Col_Faelligkeit.ColumnName), null);
                    if (latestMahnung is DateTime)
                    {
                        Offset = (DateTime)latestMahnung;
                        break;
                    }

                    // Without a previous dunning due date, the invoice-based base is used instead.
                    goto case TVorgangMahnungVorgehen_FixedChoice.ID.Frist_AufRechnungsdatum;

                case TVorgangMahnungVorgehen_FixedChoice.ID.Frist_AufAktuellesDatum:
                    break;
            }
            // Example: a base of day 10 with a term of 14 gives a due date of day 24.
            Faelligkeit = Offset.AddDays(MahnFrist);
            return Details;
        }

        /// <summary>
        /// BeginLoadData suspends notifications, index upkeep and constraint checks while the row
        /// is added; the finally block makes sure EndLoadData runs even if setting a value throws.
        /// </summary>
        private DataRow GetNewMahnRow(int Current_VorgangID, int VorgangMahnungDetail_FixedChoiceID, int VorgangMahnungStufe_FixedChoiceID)
        {
            DataRow mRow;
            tVorgangMahnung.BeginLoadData();
            try
            {
                mRow = tVorgangMahnung.NewRow();
                mRow[Col_VorgangID] = Current_VorgangID;
                mRow[Col_Datum] = DateTime.Today;
                mRow[Col_VorgangMahnungDetail_FixedChoiceID] = VorgangMahnungDetail_FixedChoiceID;
                mRow[Col_VorgangMahnungStufe_FixedChoiceID] = VorgangMahnungStufe_FixedChoiceID;
                tVorgangMahnung.Rows.Add(mRow);
            }
            finally
            {
                tVorgangMahnung.EndLoadData();
            }

            return mRow;
        }

        /// <summary>
        /// Without a callback, errors return Cancel and warnings Yes, so unattended runs accept
        /// every warning and still stop on errors.
        /// </summary>
        private KitDialogResult ShowMessage(string Message, string Header, bool IsError)
        {
            if (showMessage != null)
            {
                return showMessage(Message, Header, IsError);
            }
            else
            {
                return IsError ? KitDialogResult.Cancel : KitDialogResult.Yes;
            }
        }

        public FastSerializableDataSet MahnSet { get; set; }
        public DataTable tVorgangMahnung { get; set; }
        public DataTable tVorgang { get; set; }
        /// <summary>
        /// Throws if the invoice table has no rows.
        /// </summary>
        public DataRow MainRow => tVorgang.Rows[0];
        public DataTable tVorgangMahnungDetail { get; set; }
        public DataColumn Col_VorgangID { get; set; }
        public DataColumn Col_Datum { get; set; }
        public DataColumn Col_VorgangMahnungDetail_FixedChoiceID { get; set; }
        public DataColumn Col_VorgangMahnungStufe_FixedChoiceID { get; set; }
        public DataColumn Col_Faelligkeit { get; set; }
        public DataColumn Col_MahnungBetragZahlung { get; set; }
        /// <summary>
        /// Col_Frist and Col_FristTyp belong to the detail table; the Rechnung columns,
        /// BetragZahlung, BetragGezahlt and PersonEigenID belong to the invoice table; the rest
        /// belong to the dunning table.
        /// </summary>
        public DataColumn Col_Frist { get; set; }
        public DataColumn Col_FristTyp { get; set; }
        public DataColumn Col_RechnungDatum { get; set; }
        public DataColumn Col_RechnungFaelligkeit { get; set; }
        public DataColumn Col_RechungFrist { get; set; }
        public DataColumn Col_BetragZahlung { get; set; }
        public DataColumn Col_BetragGezahltPersist { get; set; }
        public DataColumn Col_PersonEigenHistID { get; set; }
        public DataColumn Col_BetragGezahlt { get; set; }
        public DataColumn Col_PersonEigenID { get; set; }
        public DataColumn Col_Aufschlag { get; set; }

        /// <summary>
        /// Passes the invoice row and the settings to the persistence helper and returns only its
        /// print-as value; the page-rendering flag and the third out value are discarded.
        /// </summary>
        internal int AdjustSettings(SettingsDictionaryContainer Settings)
        {
            VorgangPersistanceHelper.InitGlobalSettingsWithPersistanceData(MainRow, Settings,
                out bool switchOffPageRendering, out int applyPrintAs, out int _, true, null);

            return applyPrintAs;
        }
    }
}
