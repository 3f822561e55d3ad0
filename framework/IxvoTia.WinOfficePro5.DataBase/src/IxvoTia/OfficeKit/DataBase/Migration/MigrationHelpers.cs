/*
 * Prepares and removes the database objects used when moving data from an older schema, whose
 * tables carry a caller-given prefix, into the new one. CheckWo4Structure passes every old table,
 * and each column with its expected SQL type string, to an IDataBaseUtil. DeleteWo4Structure drops
 * those tables again through the static DataBaseUtils. CheckReferenceTablesAndViews creates the
 * OldRefNr/NewRefNr mapping tables and the views that join each one to a new table, and
 * DeleteReferenceTablesAndViews removes the same set; the private name constants are all these two
 * methods share. The two views that name Wo4_ tables directly only have rows to read while those
 * old tables still exist, and ConvertPlainTextToRTF stands apart, turning plain text into RTF
 * through a rich text box.
 */
using System;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUITools;
using IxvoTia.WinOfficePro5.DataBase;

namespace IxvoTia.OfficeKit.DataBase.Migration
{
    /// <summary>
    /// Every member is static and the only fields are constants, so one call affects another only
    /// through the tables and views it leaves in the database.
    /// </summary>
    public class MigrationHelpers
    {
        /// <summary>
        /// Each mapping table comes with an *_Incl_References view that joins it to the new table.
        /// The same constants are used for both creation and removal, so renaming one here renames
        /// it in both places.
        /// </summary>
        private const string cVorgangBestellArt_References = "A_VorgangBestellArt_References";
        /// <summary>
        /// Each view name is its mapping table's name with New inserted before _Incl_References.
        /// For example, A_VorgangBestellArt_References becomes
        /// A_VorgangBestellArtNew_Incl_References, and both CheckReferenceTablesAndViews and
        /// DeleteReferenceTablesAndViews read these two constants.
        /// </summary>
        private const string cVorgangBestellArtNew_Incl_References = "A_VorgangBestellArtNew_Incl_References";

        private const string cVorgangVersandArt_References = "A_VorgangVersandArt_References";
        /// <summary>
        /// Pair for VorgangVersandArt; its view joins TVorgangVersandArt_FixedChoice on
        /// VorgangVersandArt_FixedChoiceID, the same pattern as the BestellArt pair above.
        /// </summary>
        private const string cVorgangVersandArtNew_Incl_References = "A_VorgangVersandArtNew_Incl_References";

        private const string cVorgangZahlungsArt_References = "A_VorgangZahlungsArt_References";
        private const string cVorgangZahlungsArtNew_Incl_References = "A_VorgangZahlungsArtNew_Incl_References";

        private const string cVorgang_References = "A_Vorgang_References";
        /// <summary>
        /// Unlike the first three pairs, whose views join *_FixedChoice tables, this pair's view
        /// joins the full TVorgang table on VorgangID.
        /// </summary>
        private const string cVorgangNew_Incl_References = "A_VorgangNew_Incl_References";

        /// <summary>
        /// These two names are not mapping pairs. One is a net-sum view over old order lines and
        /// the other a result table for net revenue.
        /// </summary>
        private const string cNettoPreis_Aus_BruttoDetail_Sum = "A_NettoPreis_Aus_BruttoDetail_Sum";
        /// <summary>
        /// Unlike every other name here, this one is built with CreateTable and CreateColumn rather
        /// than CreateReferenceTable, so its columns are Nr and Summe instead of OldRefNr and
        /// NewRefNr.
        /// </summary>
        private const string cNettoErloes_AusBrutto = "A_NettoErloes_AusBrutto";

        private const string cVorgangAusLieferscheinKombiNr_References = "A_VorgangAusLieferscheinKombiNr_References";
        /// <summary>
        /// Its view also joins TVorgang on VorgangID, so one VorgangID can appear both here and in
        /// the A_Vorgang view, each time with its own OldRefNr.
        /// </summary>
        private const string cVorgangAusLieferscheinKombiNrNew_Incl_References = "A_VorgangAusLieferscheinKombiNrNew_Incl_References";

        private const string cVorgangHistorie_References = "A_VorgangHistorie_References";
        /// <summary>
        /// Pair for TVorgangHistorie; the view joins on VorgangHistorieID.
        /// </summary>
        private const string cVorgangHistorieNew_Incl_References = "A_VorgangHistorieNew_Incl_References";

        private const string cArtikel_References = "A_Artikel_References";
        /// <summary>
        /// Pair for TArtikel, joined on ArtikelID. A_ArtikelAusArtikelSet_References maps onto the
        /// same ArtikelID column through a separate table.
        /// </summary>
        private const string cArtikelNew_Incl_References = "A_ArtikelNew_Incl_References";

        private const string cArtikelAusArtikelSet_References = "A_ArtikelAusArtikelSet_References";
        private const string cArtikelAusArtikelSetNew_Incl_References = "A_ArtikelAusArtikelSetNew_Incl_References";

        private const string cArtikelSet_References = "A_ArtikelSet_References";
        private const string cArtikelSetNew_Incl_References = "A_ArtikelSetNew_Incl_References";

        private const string cArtikelGruppe_References = "A_ArtikelGruppe_References";
        /// <summary>
        /// Unlike cArtikel_References, this pair maps onto TArtikelGruppe_FixedChoice, so its
        /// NewRefNr values are ArtikelGruppe_FixedChoiceID values, not ArtikelID values.
        /// </summary>
        private const string cArtikelGruppeNew_Incl_References = "A_ArtikelGruppeNew_Incl_References";

        private const string cMWSt_References = "A_MWSt_References";
        private const string cMWStNew_Incl_References = "A_MWStNew_Incl_References";

        private const string cPersonFremd_References = "A_PersonFremd_References";
        /// <summary>
        /// PersonFremd, PersonEigen and PersonFremdAusZahlungEmpfaenger all join TPerson on
        /// PersonID. The name of the mapping table is the only thing that tells their rows apart.
        /// </summary>
        private const string cPersonFremdNew_Incl_References = "A_PersonFremdNew_Incl_References";

        private const string cPersonEigen_References = "A_PersonEigen_References";
        private const string cPersonEigenNew_Incl_References = "A_PersonEigenNew_Incl_References";

        private const string cPersonFremdAusZahlungEmpfaenger_References = "A_PersonFremdAusZahlungEmpfaenger_References";
        /// <summary>
        /// Spelled with ae rather than ä, so this name and its view name stay ASCII, unlike several
        /// of the old table names checked further down.
        /// </summary>
        private const string cPersonFremdAusZahlungEmpfaengerNew_Incl_References = "A_PersonFremdAusZahlungEmpfaengerNew_Incl_References";

        private const string cPersonGruppe_References = "A_PersonGruppe_References";
        /// <summary>
        /// Pair for TPersonGruppe_FixedChoice, joined on PersonGruppe_FixedChoiceID.
        /// </summary>
        private const string cPersonGruppeNew_Incl_References = "A_PersonGruppeNew_Incl_References";

        private const string cEigeneKonten_References = "A_EigeneKonten_References";
        /// <summary>
        /// Its view joins TZahlungsverkehrKonto on ZahlungsverkehrKontoID, not a table whose name
        /// contains Konten.
        /// </summary>
        private const string cEigeneKontenNew_Incl_References = "A_EigeneKontenNew_Incl_References";

        private const string cKorrespondenz_References = "A_Korrespondenz_References";
        private const string cKorrespondenzNew_Incl_References = "A_KorrespondenzNew_Incl_References";

        private const string cFreieBerechnungsListe_References = "A_FreieBerechnungsListe_References";
        private const string cFreieBerechnungsListeNew_Incl_References = "A_FreieBerechnungsListeNew_Incl_References";

        private const string cKassenbuch_References = "A_Kassenbuch_References";
        private const string cKassenbuchNew_Incl_References = "A_KassenbuchNew_Incl_References";

        private const string cInventur_References = "A_Inventur_References";
        /// <summary>
        /// Pair for TInventur, joined on InventurID. The totals view named next does not read this
        /// pair; it reads Wo4_TInventurDetail.
        /// </summary>
        private const string cInventurNew_Incl_References = "A_InventurNew_Incl_References";

        /// <summary>
        /// A helper view for inventory totals with no mapping table of its own.
        /// </summary>
        private const string cInventurCreateGesamtSummen = "A_InventurCreateGesamtSummen";

        private const string cUeberweisung_References = "A_Ueberweisung_References";
        private const string cUeberweisungNew_Incl_References = "A_UeberweisungNew_Incl_References";

        private const string cVScheck_References = "A_VScheck_References";
        /// <summary>
        /// Last pair; both the create and the delete method handle it last.
        /// </summary>
        private const string cVScheckNew_Incl_References = "A_VScheckNew_Incl_References";

        /// <summary>
        /// The box is cleared first so that earlier content does not end up in the result. The
        /// conversion uses the box's own RTF handling, so the given box is left holding the
        /// converted text after the call. The return value is the box's Rtf at that point.
        /// </summary>
        internal static string ConvertPlainTextToRTF(string PlainText, OKRichTextBox RTFBox)
        {
            // A null RTFBox throws a NullReferenceException here, before any text is touched.
            RTFBox.Clear();
            // This method adds no handling of its own for a null or empty PlainText; what
            // InsertTextAsRtf does with such input decides the result.
            RTFBox.InsertTextAsRtf(PlainText);
            // The result is read back from the box rather than built here, so it carries whatever
            // RTF markup the box wraps around the text.
            return RTFBox.Rtf;
        }

        /// <summary>
        /// Walks the old program's tables one by one and checks each table and its columns under
        /// the given prefix. Table and column names, including umlauts and ß, must match the old
        /// schema character for character. The shown code always returns true.
        /// </summary>
        internal static bool CheckWo4Structure(IDbAccessHelpers Db, IDataBaseUtil DbUtil, string pref)
        {
            // --> TAARDefaults <Tabelle>
            DbUtil.CheckTable(Db, pref + "TAARDefaults");
            // Nr is passed with two extra true arguments. In this method every table's Nr column,
            // and TSysNumber's ID, is checked this way.
            DbUtil.CheckColumn(Db, pref + "TAARDefaults", "Nr", "int", true, true);
            // RefNr is checked as smallint here, while TInventurDetail, TKasseDetail, TKonten and
            // the two payment detail tables check a column of the same name as int.
            DbUtil.CheckColumn(Db, pref + "TAARDefaults", "RefNr", "smallint");
            DbUtil.CheckColumn(Db, pref + "TAARDefaults", "Typ", "varchar(50)");
            // TxtValue is checked as text, like Bemerkung, Text, Brieftext, TextOben and TextUnten
            // elsewhere in this method, rather than as a sized varchar.
            DbUtil.CheckColumn(Db, pref + "TAARDefaults", "TxtValue", "text");
            DbUtil.CheckColumn(Db, pref + "TAARDefaults", "SortTxtValue", "varchar(50)");
            // NumValue and NumValue2 are varchar(50) despite the name. Each is followed by a
            // varchar(10) NumValueType column.
            DbUtil.CheckColumn(Db, pref + "TAARDefaults", "NumValue", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TAARDefaults", "NumValueType", "varchar(10)");
            DbUtil.CheckColumn(Db, pref + "TAARDefaults", "NumValue2", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TAARDefaults", "NumValueType2", "varchar(10)");
            // --> TAGR <Tabelle>
            DbUtil.CheckTable(Db, pref + "TAGR");
            // TAGR is checked with four columns. TAGRDetail, checked next, carries an int
            // GruppeRefNr column next to its smallint Gruppe.
            DbUtil.CheckColumn(Db, pref + "TAGR", "Nr", "int", true, true);
            DbUtil.CheckColumn(Db, pref + "TAGR", "LfdNr", "smallint");
            DbUtil.CheckColumn(Db, pref + "TAGR", "KeyButton", "smallint");
            DbUtil.CheckColumn(Db, pref + "TAGR", "Name", "varchar(50)");
            // --> TAGRDetail <Tabelle>
            DbUtil.CheckTable(Db, pref + "TAGRDetail");
            DbUtil.CheckColumn(Db, pref + "TAGRDetail", "Nr", "int", true, true);
            // Gruppe is smallint while GruppeRefNr beside it is int. A smallint column only holds
            // values from -32768 to 32767, so a number such as 40000 fits the second column but
            // not the first.
            DbUtil.CheckColumn(Db, pref + "TAGRDetail", "Gruppe", "smallint");
            DbUtil.CheckColumn(Db, pref + "TAGRDetail", "GruppeRefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TAGRDetail", "Anordnung", "smallint");
            DbUtil.CheckColumn(Db, pref + "TAGRDetail", "ArtikelRefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TAGRDetail", "PosNr", "varchar(10)");
            DbUtil.CheckColumn(Db, pref + "TAGRDetail", "ArtikelNr", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TAGRDetail", "ArtikelBez", "varchar(255)");
            DbUtil.CheckColumn(Db, pref + "TAGRDetail", "Einheit", "varchar(255)");
            // The price block in this table (NettoPreis, Rabatt, Anz, MWSt, BruttoPreis) is float
            // throughout, whereas TAuftragDetail checks NettoPreis and BruttoPreis as money.
            DbUtil.CheckColumn(Db, pref + "TAGRDetail", "NettoPreis", "float");
            DbUtil.CheckColumn(Db, pref + "TAGRDetail", "Rabatt", "float");
            DbUtil.CheckColumn(Db, pref + "TAGRDetail", "Anz", "float");
            DbUtil.CheckColumn(Db, pref + "TAGRDetail", "MWSt", "float");
            DbUtil.CheckColumn(Db, pref + "TAGRDetail", "BruttoPreis", "float");
            DbUtil.CheckColumn(Db, pref + "TAGRDetail", "BruttoGrund", "smallint");
            // --> TAGruppe <Tabelle>
            DbUtil.CheckTable(Db, pref + "TAGruppe");
            // TAGruppe has only Nr and Beschreibung. The int GruppeRefNr column checked in
            // TArtikel next has the same name as the one in TAGRDetail.
            DbUtil.CheckColumn(Db, pref + "TAGruppe", "Nr", "int", true, true);
            DbUtil.CheckColumn(Db, pref + "TAGruppe", "Beschreibung", "varchar(100)");
            // --> TArtikel <Tabelle>
            DbUtil.CheckTable(Db, pref + "TArtikel");
            DbUtil.CheckColumn(Db, pref + "TArtikel", "Nr", "int", true, true);
            // ArtikelNr is varchar(50) here and in TAGRDetail, TAuftragDetail and TInventurDetail
            // alike, so article numbers have the same width in all four tables.
            DbUtil.CheckColumn(Db, pref + "TArtikel", "ArtikelNr", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TArtikel", "Name", "varchar(255)");
            DbUtil.CheckColumn(Db, pref + "TArtikel", "GruppeRefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TArtikel", "Bestand", "float");
            DbUtil.CheckColumn(Db, pref + "TArtikel", "Gewicht", "float");
            DbUtil.CheckColumn(Db, pref + "TArtikel", "LieferantRefNr", "int");
            // MWStGruppe is an int column, while every MWSt column in the detail tables
            // (TAGRDetail, TAuftragDetail, TInventurDetail, TKasseDetail) is float.
            DbUtil.CheckColumn(Db, pref + "TArtikel", "MWStGruppe", "int");
            // The five Preis columns are money, while the five KalkulationPreis columns in
            // TKalkulationsStufung are float.
            DbUtil.CheckColumn(Db, pref + "TArtikel", "Preis1", "money");
            DbUtil.CheckColumn(Db, pref + "TArtikel", "Preis2", "money");
            DbUtil.CheckColumn(Db, pref + "TArtikel", "Preis3", "money");
            DbUtil.CheckColumn(Db, pref + "TArtikel", "Preis4", "money");
            DbUtil.CheckColumn(Db, pref + "TArtikel", "Preis5", "money");
            DbUtil.CheckColumn(Db, pref + "TArtikel", "Einheit", "varchar(255)");
            // ArtikelEinheit_FixedChoiceID and PersonTyp_FixedChoiceID in TKDaten are the only two
            // columns in this check that use the _FixedChoiceID naming of the new tables.
            DbUtil.CheckColumn(Db, pref + "TArtikel", "ArtikelEinheit_FixedChoiceID", "int");
            // --> TAuftrag <Tabelle>
            DbUtil.CheckTable(Db, pref + "TAuftrag");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "Nr", "int", true, true);
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "AuftragsNr", "varchar(20)");
            // LieferscheinKombiNr shares its name with the A_VorgangAusLieferscheinKombiNr mapping
            // pair. Here it is only checked as varchar(20), the same width as AuftragsNr.
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "LieferscheinKombiNr", "varchar(20)");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "VorgangsNr", "int");
            // A column name with an umlaut. It is passed unchanged, so the database must accept
            // non-ASCII identifiers.
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "Gelöscht", "bit");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "Art", "int");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "KundenRefNr", "int");
            // The K block and the L block below check the same address fields with the same
            // widths, except that only the K block has KKundenNummer. PLZ is spelled KPlz in one
            // block and LPLZ in the other, and each is passed exactly as written.
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "KKundenNummer", "varchar(15)");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "KAnrede", "varchar(30)");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "KTitel", "varchar(30)");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "KVorname", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "KNachname", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "KZusatz1", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "KZusatz2", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "KPlz", "varchar(8)");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "KStrasse", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "KOrt", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "KLand", "varchar(10)");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "LAnrede", "varchar(30)");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "LTitel", "varchar(30)");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "LVorname", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "LNachname", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "LZusatz1", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "LZusatz2", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "LPLZ", "varchar(8)");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "LStrasse", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "LOrt", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "LLand", "varchar(10)");
            // Five datetime columns follow. BuchungsDatum and DatumBuchung are two separate
            // columns, and both are checked.
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "Datum", "datetime");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "LieferDatum", "datetime");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "BestellDatum", "datetime");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "BuchungsDatum", "datetime");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "DatumBuchung", "datetime");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "BearbeiterRefNr", "int");
            // BestellartRefNr, ZahlungsartRefNr and VersandartRefNr share their stems, apart from
            // letter case, with the three FixedChoice mapping pairs at the top of the class.
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "BestellartRefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "ZahlungsartRefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "VersandartRefNr", "int");
            // Frist is smallint, while ZahlFrist further down is datetime.
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "Frist", "smallint");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "Status", "bit");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "Gebucht", "bit");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "ZahlungsZiel", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "Bemerkung", "text");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "Skonto", "float");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "SkontoText", "varchar(100)");
            // EinmaligerRabatt is money, while Skonto above it is float.
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "EinmaligerRabatt", "money");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "EinmaligerRabattText", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "Betrag", "money");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "InfoText", "varchar(255)");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "MahnungRefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "Zahlungsbetrag", "money");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "ZahlFrist", "datetime");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "WaehrungsKuerzel", "varchar(50)");
            // UmrechFaktor is float. The money columns ending in _E after IsEuro form a second set
            // of amounts next to Zahlungsbetrag and Betrag.
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "UmrechFaktor", "float");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "IsEuro", "bit");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "Zahlungsbetrag_E", "money");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "Betrag_E", "money");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "RefKNr", "varchar(15)");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "USTIdNr", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "SkontoNeu", "varchar(255)");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "FristSkontoNeu", "smallint");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "WertSkontoNeu", "float");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "IsParagraph13b", "bit");
            // NettoErloes is money here, while the A_NettoErloes_AusBrutto table created later
            // holds its Summe as double.
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "NettoErloes", "money");
            DbUtil.CheckColumn(Db, pref + "TAuftrag", "BetragGezahlt", "money");
            // --> TAuftragAbzug <Tabelle>
            DbUtil.CheckTable(Db, pref + "TAuftragAbzug");
            // Four Bemerkung/Betrag pairs are checked, with each amount as float rather than
            // money.
            DbUtil.CheckColumn(Db, pref + "TAuftragAbzug", "Nr", "int", true, true);
            DbUtil.CheckColumn(Db, pref + "TAuftragAbzug", "AuftragRefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TAuftragAbzug", "Bemerkung1", "varchar(255)");
            DbUtil.CheckColumn(Db, pref + "TAuftragAbzug", "Betrag1", "float");
            DbUtil.CheckColumn(Db, pref + "TAuftragAbzug", "Bemerkung2", "varchar(255)");
            DbUtil.CheckColumn(Db, pref + "TAuftragAbzug", "Betrag2", "float");
            DbUtil.CheckColumn(Db, pref + "TAuftragAbzug", "Bemerkung3", "varchar(255)");
            DbUtil.CheckColumn(Db, pref + "TAuftragAbzug", "Betrag3", "float");
            DbUtil.CheckColumn(Db, pref + "TAuftragAbzug", "Bemerkung4", "varchar(255)");
            DbUtil.CheckColumn(Db, pref + "TAuftragAbzug", "Betrag4", "float");
            // --> TAuftragDetail <Tabelle>
            DbUtil.CheckTable(Db, pref + "TAuftragDetail");
            DbUtil.CheckColumn(Db, pref + "TAuftragDetail", "Nr", "int", true, true);
            // Both reference columns are int. The net-sum view joins Wo4_TAuftragDetail to
            // Wo4_TAuftrag through AuftragRefNr = Nr.
            DbUtil.CheckColumn(Db, pref + "TAuftragDetail", "ArtikelRefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TAuftragDetail", "AuftragRefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TAuftragDetail", "PosNr", "varchar(10)");
            // Status is varchar(3) in this table, while TAuftrag's Status is bit. The net-sum view
            // filters on the TAuftrag one.
            DbUtil.CheckColumn(Db, pref + "TAuftragDetail", "Status", "varchar(3)");
            DbUtil.CheckColumn(Db, pref + "TAuftragDetail", "ArtikelNr", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TAuftragDetail", "ArtikelBez", "varchar(255)");
            DbUtil.CheckColumn(Db, pref + "TAuftragDetail", "Einheit", "varchar(255)");
            // NettoPreis, Anz and Rabatt are the three columns the net-sum view combines as
            // NettoPreis * Anz * (1 - Rabatt). NettoPreis is money here and the other two are
            // float.
            DbUtil.CheckColumn(Db, pref + "TAuftragDetail", "NettoPreis", "money");
            DbUtil.CheckColumn(Db, pref + "TAuftragDetail", "Rabatt", "float");
            DbUtil.CheckColumn(Db, pref + "TAuftragDetail", "Anz", "float");
            DbUtil.CheckColumn(Db, pref + "TAuftragDetail", "MWSt", "float");
            DbUtil.CheckColumn(Db, pref + "TAuftragDetail", "BruttoPreis", "money");
            DbUtil.CheckColumn(Db, pref + "TAuftragDetail", "BruttoGrund", "smallint");
            // --> TAuftragstypen <Tabelle>
            DbUtil.CheckTable(Db, pref + "TAuftragstypen");
            DbUtil.CheckColumn(Db, pref + "TAuftragstypen", "Nr", "int", true, true);
            // Kürzel has an umlaut and Default is a reserved word in SQL. Both are passed as plain
            // strings, so whatever quoting the database needs is left to CheckColumn.
            DbUtil.CheckColumn(Db, pref + "TAuftragstypen", "Kürzel", "smallint");
            DbUtil.CheckColumn(Db, pref + "TAuftragstypen", "Klartext", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TAuftragstypen", "Default", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TAuftragstypen", "TitelText", "varchar(255)");
            // --> TBerechneteListe <Tabelle>
            DbUtil.CheckTable(Db, pref + "TBerechneteListe");
            DbUtil.CheckColumn(Db, pref + "TBerechneteListe", "Nr", "int", true, true);
            DbUtil.CheckColumn(Db, pref + "TBerechneteListe", "Datum", "datetime");
            DbUtil.CheckColumn(Db, pref + "TBerechneteListe", "RefNrEigDat", "int");
            DbUtil.CheckColumn(Db, pref + "TBerechneteListe", "Beschriftung", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TBerechneteListe", "Beschreibung", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TBerechneteListe", "OperatorRefNr1", "int");
            DbUtil.CheckColumn(Db, pref + "TBerechneteListe", "ÜBeschreibung", "varchar(30)");
            DbUtil.CheckColumn(Db, pref + "TBerechneteListe", "ÜZahl", "varchar(30)");
            DbUtil.CheckColumn(Db, pref + "TBerechneteListe", "ÜSumme", "varchar(30)");
            DbUtil.CheckColumn(Db, pref + "TBerechneteListe", "ÜDatum", "varchar(30)");
            DbUtil.CheckColumn(Db, pref + "TBerechneteListe", "ÜAnzahl", "varchar(30)");
            DbUtil.CheckColumn(Db, pref + "TBerechneteListe", "ÜEinzelpreis", "varchar(30)");
            DbUtil.CheckColumn(Db, pref + "TBerechneteListe", "FormatRefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TBerechneteListe", "OperatorRefNr2", "int");
            // --> TBerechneteListeDetail <Tabelle>
            DbUtil.CheckTable(Db, pref + "TBerechneteListeDetail");
            DbUtil.CheckColumn(Db, pref + "TBerechneteListeDetail", "Nr", "int", true, true);
            // This column has the same name as its table. It is checked under that exact name.
            DbUtil.CheckColumn(Db, pref + "TBerechneteListeDetail", "TBerechneteListeDetail", "int");
            DbUtil.CheckColumn(Db, pref + "TBerechneteListeDetail", "BeschreibungD", "varchar(255)");
            // Datum is varchar(50) in this detail table, unlike the datetime Datum columns
            // elsewhere, so the check expects text here.
            DbUtil.CheckColumn(Db, pref + "TBerechneteListeDetail", "Zahl", "float");
            DbUtil.CheckColumn(Db, pref + "TBerechneteListeDetail", "Datum", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TBerechneteListeDetail", "Anzahl", "float");
            DbUtil.CheckColumn(Db, pref + "TBerechneteListeDetail", "EinzelPreis", "float");
            // --> TBOperator <Tabelle>
            DbUtil.CheckTable(Db, pref + "TBOperator");
            DbUtil.CheckColumn(Db, pref + "TBOperator", "Nr", "int", true, true);
            DbUtil.CheckColumn(Db, pref + "TBOperator", "Beschreibung", "varchar(20)");
            DbUtil.CheckColumn(Db, pref + "TBOperator", "Operator", "varchar(3)");
            // --> TBrief <Tabelle>
            DbUtil.CheckTable(Db, pref + "TBrief");
            DbUtil.CheckColumn(Db, pref + "TBrief", "Nr", "int", true, true);
            // Art is smallint in TBrief, int in TAuftrag, varchar(20) in TMahnung and varchar(15)
            // in TSysNumber, so the same name is checked with four different type strings.
            DbUtil.CheckColumn(Db, pref + "TBrief", "Art", "smallint");
            DbUtil.CheckColumn(Db, pref + "TBrief", "PNr", "int");
            DbUtil.CheckColumn(Db, pref + "TBrief", "KNr", "int");
            DbUtil.CheckColumn(Db, pref + "TBrief", "Betreff", "varchar(255)");
            DbUtil.CheckColumn(Db, pref + "TBrief", "Anrede", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TBrief", "Text", "text");
            DbUtil.CheckColumn(Db, pref + "TBrief", "Datum", "datetime");
            DbUtil.CheckColumn(Db, pref + "TBrief", "Anlage", "varchar(15)");
            DbUtil.CheckColumn(Db, pref + "TBrief", "Bitte", "varchar(15)");
            // --> TDruckliste <Tabelle>
            DbUtil.CheckTable(Db, pref + "TDruckliste");
            // TDruckliste and TDrucklisteEÜ share KRefNr, Datum, drucken, Druckzahl and
            // IsGedruckt. drucken is written in lower case and is checked that way.
            DbUtil.CheckColumn(Db, pref + "TDruckliste", "Nr", "int", true, true);
            DbUtil.CheckColumn(Db, pref + "TDruckliste", "KRefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TDruckliste", "Datum", "datetime");
            DbUtil.CheckColumn(Db, pref + "TDruckliste", "drucken", "bit");
            DbUtil.CheckColumn(Db, pref + "TDruckliste", "Druckzahl", "smallint");
            DbUtil.CheckColumn(Db, pref + "TDruckliste", "IsGedruckt", "bit");
            // --> TDrucklisteEÜ <Tabelle>
            DbUtil.CheckTable(Db, pref + "TDrucklisteEÜ");
            DbUtil.CheckColumn(Db, pref + "TDrucklisteEÜ", "Nr", "int", true, true);
            DbUtil.CheckColumn(Db, pref + "TDrucklisteEÜ", "KRefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TDrucklisteEÜ", "KontoRefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TDrucklisteEÜ", "Datum", "datetime");
            DbUtil.CheckColumn(Db, pref + "TDrucklisteEÜ", "VZweck1", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TDrucklisteEÜ", "VZweck2", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TDrucklisteEÜ", "Betrag", "money");
            DbUtil.CheckColumn(Db, pref + "TDrucklisteEÜ", "Druckzahl", "smallint");
            DbUtil.CheckColumn(Db, pref + "TDrucklisteEÜ", "drucken", "bit");
            DbUtil.CheckColumn(Db, pref + "TDrucklisteEÜ", "IsGedruckt", "bit");
            DbUtil.CheckColumn(Db, pref + "TDrucklisteEÜ", "IsEuro", "bit");
            // --> TEDaten <Tabelle>
            DbUtil.CheckTable(Db, pref + "TEDaten");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "Nr", "int", true, true);
            // Each varchar(3) Präfix column here pairs with an int Laufende counter: AnNrPräfix
            // with LaufendeSAnNr, AuNrPräfix with LaufendeSAuNr, and likewise for L, A, B and G.
            // KNrPräfix further down sits next to LaufendeAKNr, and LaufendeSKNr is checked
            // separately.
            DbUtil.CheckColumn(Db, pref + "TEDaten", "AnNrPräfix", "varchar(3)");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "LaufendeSAnNr", "int");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "AuNrPräfix", "varchar(3)");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "LaufendeSAuNr", "int");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "LNrPräfix", "varchar(3)");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "LaufendeSLNr", "int");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "ANrPräfix", "varchar(3)");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "LaufendeSANr", "int");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "BNrPräfix", "varchar(3)");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "LaufendeSBNr", "int");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "GNrPräfix", "varchar(3)");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "LaufendeSGNr", "int");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "Vorname", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "Nachname", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "Zusatz1", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "Zusatz2", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "KontoRefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "PLZ", "varchar(8)");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "Strasse", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "Ort", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "Land", "varchar(10)");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "Tel", "varchar(30)");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "Fax", "varchar(30)");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "Unterschrift_Floskel", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "Unterschrift_Name", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "Fußzeilentext1", "varchar(255)");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "Fußzeilentext2", "varchar(255)");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "Fußzeilentext3", "varchar(255)");
            // Logo is the only image column in the method. LogoPath further down is a varchar(255)
            // column beside it.
            DbUtil.CheckColumn(Db, pref + "TEDaten", "Logo", "image");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "Handy", "varchar(30)");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "Brieffuß", "bit");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "WelcheKopfdaten", "varchar(10)");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "LaufendeSKNr", "int");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "AdressFeldKopf", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "KNrPräfix", "varchar(3)");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "LaufendeAKNr", "int");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "EigenesBPapier", "bit");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "LogoPath", "varchar(255)");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "EMail", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "USTID", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TEDaten", "Leerzeile", "bit");
            // --> TInventur <Tabelle>
            DbUtil.CheckTable(Db, pref + "TInventur");
            DbUtil.CheckColumn(Db, pref + "TInventur", "Nr", "int", true, true);
            // Anordnung is checked as datetime here, while TAGRDetail checks it as smallint.
            DbUtil.CheckColumn(Db, pref + "TInventur", "Anordnung", "datetime");
            DbUtil.CheckColumn(Db, pref + "TInventur", "RefNrEigDat", "int");
            DbUtil.CheckColumn(Db, pref + "TInventur", "Beschriftung", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TInventur", "Beschreibung", "varchar(100)");
            // BetragGesamt appears both here and in TInventurDetail. The totals view sums the
            // detail column for each RefNr.
            DbUtil.CheckColumn(Db, pref + "TInventur", "BetragGesamt", "money");
            // --> TInventurDetail <Tabelle>
            DbUtil.CheckTable(Db, pref + "TInventurDetail");
            DbUtil.CheckColumn(Db, pref + "TInventurDetail", "Nr", "int", true, true);
            // RefNr is the column the totals view groups by, so each distinct RefNr in the detail
            // rows gives one totals row.
            DbUtil.CheckColumn(Db, pref + "TInventurDetail", "RefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TInventurDetail", "MWSt", "float");
            DbUtil.CheckColumn(Db, pref + "TInventurDetail", "ArtikelName", "varchar(255)");
            DbUtil.CheckColumn(Db, pref + "TInventurDetail", "Betrag", "money");
            DbUtil.CheckColumn(Db, pref + "TInventurDetail", "Bestand", "float");
            DbUtil.CheckColumn(Db, pref + "TInventurDetail", "ArtikelNr", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TInventurDetail", "Betrag_E", "money");
            DbUtil.CheckColumn(Db, pref + "TInventurDetail", "BetragGesamt", "money");
            // --> TKalkulationsStufung <Tabelle>
            DbUtil.CheckTable(Db, pref + "TKalkulationsStufung");
            // This is the only table here checked without a Nr column. Only the five
            // KalkulationPreis columns are listed.
            DbUtil.CheckColumn(Db, pref + "TKalkulationsStufung", "KalkulationPreis1", "float");
            DbUtil.CheckColumn(Db, pref + "TKalkulationsStufung", "KalkulationPreis2", "float");
            DbUtil.CheckColumn(Db, pref + "TKalkulationsStufung", "KalkulationPreis3", "float");
            DbUtil.CheckColumn(Db, pref + "TKalkulationsStufung", "KalkulationPreis4", "float");
            DbUtil.CheckColumn(Db, pref + "TKalkulationsStufung", "KalkulationPreis5", "float");
            // --> TKasse <Tabelle>
            DbUtil.CheckTable(Db, pref + "TKasse");
            DbUtil.CheckColumn(Db, pref + "TKasse", "Nr", "int", true, true);
            DbUtil.CheckColumn(Db, pref + "TKasse", "StartDatum", "datetime");
            DbUtil.CheckColumn(Db, pref + "TKasse", "Anfangsbestand", "money");
            DbUtil.CheckColumn(Db, pref + "TKasse", "Endbestand", "money");
            DbUtil.CheckColumn(Db, pref + "TKasse", "NormKasse", "bit");
            DbUtil.CheckColumn(Db, pref + "TKasse", "Beschriftung", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TKasse", "IsEuro", "bit");
            // --> TKasseDetail <Tabelle>
            DbUtil.CheckTable(Db, pref + "TKasseDetail");
            DbUtil.CheckColumn(Db, pref + "TKasseDetail", "Nr", "int", true, true);
            DbUtil.CheckColumn(Db, pref + "TKasseDetail", "AktBestand", "money");
            DbUtil.CheckColumn(Db, pref + "TKasseDetail", "RefNr", "int");
            // lfdNr is varchar(50) and starts in lower case, while TAGR's LfdNr is smallint; the
            // two names differ only in case.
            DbUtil.CheckColumn(Db, pref + "TKasseDetail", "lfdNr", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TKasseDetail", "Datum", "datetime");
            DbUtil.CheckColumn(Db, pref + "TKasseDetail", "Einnahme", "money");
            DbUtil.CheckColumn(Db, pref + "TKasseDetail", "Ausgabe", "money");
            DbUtil.CheckColumn(Db, pref + "TKasseDetail", "MWSt", "float");
            DbUtil.CheckColumn(Db, pref + "TKasseDetail", "Konto", "varchar(30)");
            DbUtil.CheckColumn(Db, pref + "TKasseDetail", "Beschreibung", "varchar(255)");
            // --> TKasseVorgaben <Tabelle>
            DbUtil.CheckTable(Db, pref + "TKasseVorgaben");
            DbUtil.CheckColumn(Db, pref + "TKasseVorgaben", "Nr", "int", true, true);
            DbUtil.CheckColumn(Db, pref + "TKasseVorgaben", "Eintrag", "varchar(50)");
            // --> TKDaten <Tabelle>
            DbUtil.CheckTable(Db, pref + "TKDaten");
            // TKDaten has the same address columns as TKLieferAd and, apart from Land,
            // TZahlungEmpfänger. PLZ is varchar(8) and Land, where present, is varchar(10) in each
            // of them.
            DbUtil.CheckColumn(Db, pref + "TKDaten", "Nr", "int", true, true);
            DbUtil.CheckColumn(Db, pref + "TKDaten", "Anrede", "varchar(30)");
            DbUtil.CheckColumn(Db, pref + "TKDaten", "Titel", "varchar(30)");
            DbUtil.CheckColumn(Db, pref + "TKDaten", "Nachname", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TKDaten", "Vorname", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TKDaten", "Zusatz1", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TKDaten", "Zusatz2", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TKDaten", "PLZ", "varchar(8)");
            DbUtil.CheckColumn(Db, pref + "TKDaten", "Strasse", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TKDaten", "Ort", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TKDaten", "Land", "varchar(10)");
            DbUtil.CheckColumn(Db, pref + "TKDaten", "Tel", "varchar(30)");
            DbUtil.CheckColumn(Db, pref + "TKDaten", "Fax", "varchar(30)");
            DbUtil.CheckColumn(Db, pref + "TKDaten", "GruppeRefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TKDaten", "VertreterRefAdNr", "int");
            DbUtil.CheckColumn(Db, pref + "TKDaten", "KontoRefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TKDaten", "Status", "varchar(3)");
            DbUtil.CheckColumn(Db, pref + "TKDaten", "Bemerkungen", "text");
            DbUtil.CheckColumn(Db, pref + "TKDaten", "Suchnotiz", "varchar(255)");
            DbUtil.CheckColumn(Db, pref + "TKDaten", "PreisGruppeRefNr", "int");
            // Kundennummer is varchar(15), the same width as TAuftrag's KKundenNummer and RefKNr
            // and this table's own RefKNr.
            DbUtil.CheckColumn(Db, pref + "TKDaten", "Kundennummer", "varchar(15)");
            DbUtil.CheckColumn(Db, pref + "TKDaten", "LieferRefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TKDaten", "Briefanrede", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TKDaten", "Serienbrief", "bit");
            DbUtil.CheckColumn(Db, pref + "TKDaten", "Handy", "varchar(30)");
            DbUtil.CheckColumn(Db, pref + "TKDaten", "EMail", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TKDaten", "RefKNr", "varchar(15)");
            DbUtil.CheckColumn(Db, pref + "TKDaten", "USTIdNr", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TKDaten", "PersonTyp_FixedChoiceID", "int");
            // --> TKGruppe <Tabelle>
            DbUtil.CheckTable(Db, pref + "TKGruppe");
            DbUtil.CheckColumn(Db, pref + "TKGruppe", "Nr", "int", true, true);
            DbUtil.CheckColumn(Db, pref + "TKGruppe", "Beschreibung", "varchar(50)");
            // --> TKLieferAd <Tabelle>
            DbUtil.CheckTable(Db, pref + "TKLieferAd");
            DbUtil.CheckColumn(Db, pref + "TKLieferAd", "Nr", "int", true, true);
            // KundenRefNr is int, matching TAuftrag's KundenRefNr.
            DbUtil.CheckColumn(Db, pref + "TKLieferAd", "KundenRefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TKLieferAd", "Anrede", "varchar(30)");
            DbUtil.CheckColumn(Db, pref + "TKLieferAd", "Titel", "varchar(30)");
            DbUtil.CheckColumn(Db, pref + "TKLieferAd", "Vorname", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TKLieferAd", "Nachname", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TKLieferAd", "Zusatz1", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TKLieferAd", "Zusatz2", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TKLieferAd", "PLZ", "varchar(8)");
            DbUtil.CheckColumn(Db, pref + "TKLieferAd", "Strasse", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TKLieferAd", "Ort", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TKLieferAd", "Land", "varchar(10)");
            // --> TKonten <Tabelle>
            DbUtil.CheckTable(Db, pref + "TKonten");
            // TKonten checks its bank fields as fixed-width strings: BLZ varchar(8), KtoNr
            // varchar(10), VScheckNr varchar(13) and Textschlüssel varchar(2).
            DbUtil.CheckColumn(Db, pref + "TKonten", "Nr", "int", true, true);
            DbUtil.CheckColumn(Db, pref + "TKonten", "RefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TKonten", "BankName", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TKonten", "BLZ", "varchar(8)");
            DbUtil.CheckColumn(Db, pref + "TKonten", "KtoNr", "varchar(10)");
            DbUtil.CheckColumn(Db, pref + "TKonten", "Beschreibung", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TKonten", "Freischaltcode", "varchar(10)");
            DbUtil.CheckColumn(Db, pref + "TKonten", "VScheckNr", "varchar(13)");
            DbUtil.CheckColumn(Db, pref + "TKonten", "Textschlüssel", "varchar(2)");
            // --> TMahnung <Tabelle>
            DbUtil.CheckTable(Db, pref + "TMahnung");
            // Art is varchar(20) here. TextOben and TextUnten are text, each with a matching _E
            // text column checked at the end of the table.
            DbUtil.CheckColumn(Db, pref + "TMahnung", "Nr", "int", true, true);
            DbUtil.CheckColumn(Db, pref + "TMahnung", "Art", "varchar(20)");
            DbUtil.CheckColumn(Db, pref + "TMahnung", "Farbe", "smallint");
            DbUtil.CheckColumn(Db, pref + "TMahnung", "TextOben", "text");
            DbUtil.CheckColumn(Db, pref + "TMahnung", "TextUnten", "text");
            DbUtil.CheckColumn(Db, pref + "TMahnung", "Beschreibung", "varchar(30)");
            DbUtil.CheckColumn(Db, pref + "TMahnung", "Überschrift", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TMahnung", "Fälligkeitsfrist", "smallint");
            DbUtil.CheckColumn(Db, pref + "TMahnung", "txtZahlfrist", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TMahnung", "TextOben_E", "text");
            DbUtil.CheckColumn(Db, pref + "TMahnung", "TextUnten_E", "text");
            // --> TMahnungAktion <Tabelle>
            DbUtil.CheckTable(Db, pref + "TMahnungAktion");
            DbUtil.CheckColumn(Db, pref + "TMahnungAktion", "Nr", "int", true, true);
            // AuftragsNr is varchar(20), the same width as in TAuftrag.
            DbUtil.CheckColumn(Db, pref + "TMahnungAktion", "AuftragsNr", "varchar(20)");
            DbUtil.CheckColumn(Db, pref + "TMahnungAktion", "Datum", "datetime");
            DbUtil.CheckColumn(Db, pref + "TMahnungAktion", "MahnungRefNr", "int");
            // --> TMWSt <Tabelle>
            DbUtil.CheckTable(Db, pref + "TMWSt");
            DbUtil.CheckColumn(Db, pref + "TMWSt", "Nr", "int", true, true);
            // Betrag in TMWSt is float, while the Betrag columns in TAuftrag and the payment
            // tables are money.
            DbUtil.CheckColumn(Db, pref + "TMWSt", "Betrag", "float");
            DbUtil.CheckColumn(Db, pref + "TMWSt", "Beschreibung", "varchar(100)");
            // --> TNachnahme <Tabelle>
            DbUtil.CheckTable(Db, pref + "TNachnahme");
            DbUtil.CheckColumn(Db, pref + "TNachnahme", "Nr", "int", true, true);
            DbUtil.CheckColumn(Db, pref + "TNachnahme", "KRefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TNachnahme", "KontoRefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TNachnahme", "Betrag", "money");
            DbUtil.CheckColumn(Db, pref + "TNachnahme", "Datum", "datetime");
            // VZWeck1 has a capital W here and in TZahlungEigenÜberweisung, but VZweck2 does not.
            // Each name is checked exactly as written.
            DbUtil.CheckColumn(Db, pref + "TNachnahme", "VZWeck1", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TNachnahme", "VZweck2", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TNachnahme", "Bemerkung", "varchar(30)");
            DbUtil.CheckColumn(Db, pref + "TNachnahme", "NNBetrag", "money");
            // --> TPreisGruppe <Tabelle>
            DbUtil.CheckTable(Db, pref + "TPreisGruppe");
            DbUtil.CheckColumn(Db, pref + "TPreisGruppe", "Nr", "int", true, true);
            DbUtil.CheckColumn(Db, pref + "TPreisGruppe", "Beschreibung", "varchar(50)");
            // --> TStandardBriefe <Tabelle>
            DbUtil.CheckTable(Db, pref + "TStandardBriefe");
            DbUtil.CheckColumn(Db, pref + "TStandardBriefe", "Nr", "int", true, true);
            DbUtil.CheckColumn(Db, pref + "TStandardBriefe", "Betreff", "varchar(255)");
            DbUtil.CheckColumn(Db, pref + "TStandardBriefe", "Brieftext", "text");
            DbUtil.CheckColumn(Db, pref + "TStandardBriefe", "Suchbegriffe", "varchar(200)");
            DbUtil.CheckColumn(Db, pref + "TStandardBriefe", "Typ", "varchar(3)");
            // --> TSysNumber <Tabelle>
            DbUtil.CheckTable(Db, pref + "TSysNumber");
            // TSysNumber uses ID where the other tables use Nr.
            DbUtil.CheckColumn(Db, pref + "TSysNumber", "ID", "int", true, true);
            // Jahr, Monat and Nummer are smallint, so Nummer cannot exceed 32767; for example,
            // 40000 would not fit.
            DbUtil.CheckColumn(Db, pref + "TSysNumber", "Art", "varchar(15)");
            DbUtil.CheckColumn(Db, pref + "TSysNumber", "Jahr", "smallint");
            DbUtil.CheckColumn(Db, pref + "TSysNumber", "Monat", "smallint");
            DbUtil.CheckColumn(Db, pref + "TSysNumber", "Nummer", "smallint");
            // --> TVersion <Tabelle>
            DbUtil.CheckTable(Db, pref + "TVersion");
            // TVersion is checked with a single int Version column next to Nr.
            DbUtil.CheckColumn(Db, pref + "TVersion", "Nr", "int", true, true);
            DbUtil.CheckColumn(Db, pref + "TVersion", "Version", "int");
            // --> TZahlungEigenÜberweisung <Tabelle>
            DbUtil.CheckTable(Db, pref + "TZahlungEigenÜberweisung");
            DbUtil.CheckColumn(Db, pref + "TZahlungEigenÜberweisung", "Nr", "int", true, true);
            DbUtil.CheckColumn(Db, pref + "TZahlungEigenÜberweisung", "KRefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TZahlungEigenÜberweisung", "KontoRefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TZahlungEigenÜberweisung", "Betrag", "money");
            DbUtil.CheckColumn(Db, pref + "TZahlungEigenÜberweisung", "Datum", "datetime");
            DbUtil.CheckColumn(Db, pref + "TZahlungEigenÜberweisung", "VZWeck1", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TZahlungEigenÜberweisung", "VZweck2", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TZahlungEigenÜberweisung", "IsEuro", "bit");
            // --> TZahlungEmpfänger <Tabelle>
            DbUtil.CheckTable(Db, pref + "TZahlungEmpfänger");
            // TZahlungEmpfänger has no Land column, unlike TKDaten and TKLieferAd. Konto, BLZ and
            // Bank follow the address fields.
            DbUtil.CheckColumn(Db, pref + "TZahlungEmpfänger", "Nr", "int", true, true);
            DbUtil.CheckColumn(Db, pref + "TZahlungEmpfänger", "Anrede", "varchar(30)");
            DbUtil.CheckColumn(Db, pref + "TZahlungEmpfänger", "Titel", "varchar(30)");
            DbUtil.CheckColumn(Db, pref + "TZahlungEmpfänger", "Nachname", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TZahlungEmpfänger", "Vorname", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TZahlungEmpfänger", "Zusatz1", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TZahlungEmpfänger", "Zusatz2", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TZahlungEmpfänger", "PLZ", "varchar(8)");
            DbUtil.CheckColumn(Db, pref + "TZahlungEmpfänger", "Strasse", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TZahlungEmpfänger", "Ort", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TZahlungEmpfänger", "Konto", "varchar(10)");
            DbUtil.CheckColumn(Db, pref + "TZahlungEmpfänger", "BLZ", "varchar(8)");
            DbUtil.CheckColumn(Db, pref + "TZahlungEmpfänger", "Bank", "varchar(50)");
            // --> TZahlungScheckeinreichung <Tabelle>
            DbUtil.CheckTable(Db, pref + "TZahlungScheckeinreichung");
            // Stück is a smallint column whose name has an umlaut. Valuta is a second datetime
            // column next to Datum.
            DbUtil.CheckColumn(Db, pref + "TZahlungScheckeinreichung", "Nr", "int", true, true);
            DbUtil.CheckColumn(Db, pref + "TZahlungScheckeinreichung", "KontoRefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TZahlungScheckeinreichung", "Stück", "smallint");
            DbUtil.CheckColumn(Db, pref + "TZahlungScheckeinreichung", "Datum", "datetime");
            DbUtil.CheckColumn(Db, pref + "TZahlungScheckeinreichung", "Betrag", "money");
            DbUtil.CheckColumn(Db, pref + "TZahlungScheckeinreichung", "Valuta", "datetime");
            DbUtil.CheckColumn(Db, pref + "TZahlungScheckeinreichung", "gedruckt", "bit");
            DbUtil.CheckColumn(Db, pref + "TZahlungScheckeinreichung", "IsEuro", "bit");
            // --> TZahlungScheckeinreichungDetail <Tabelle>
            DbUtil.CheckTable(Db, pref + "TZahlungScheckeinreichungDetail");
            DbUtil.CheckColumn(Db, pref + "TZahlungScheckeinreichungDetail", "Nr", "int", true, true);
            // RefNr is int and EBetrag is the one money column in this detail table.
            DbUtil.CheckColumn(Db, pref + "TZahlungScheckeinreichungDetail", "RefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TZahlungScheckeinreichungDetail", "VZweck", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TZahlungScheckeinreichungDetail", "Schecknummer", "varchar(15)");
            DbUtil.CheckColumn(Db, pref + "TZahlungScheckeinreichungDetail", "KontoNr", "varchar(15)");
            DbUtil.CheckColumn(Db, pref + "TZahlungScheckeinreichungDetail", "BLZ", "varchar(8)");
            DbUtil.CheckColumn(Db, pref + "TZahlungScheckeinreichungDetail", "EBetrag", "money");
            // --> TZahlungÜberweisung <Tabelle>
            DbUtil.CheckTable(Db, pref + "TZahlungÜberweisung");
            DbUtil.CheckColumn(Db, pref + "TZahlungÜberweisung", "Nr", "int", true, true);
            DbUtil.CheckColumn(Db, pref + "TZahlungÜberweisung", "KontoRefNr", "int");
            // Empfänger is a varchar(50) column with an umlaut, in a table whose name also has
            // one.
            DbUtil.CheckColumn(Db, pref + "TZahlungÜberweisung", "Empfänger", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TZahlungÜberweisung", "Konto", "varchar(10)");
            DbUtil.CheckColumn(Db, pref + "TZahlungÜberweisung", "BLZ", "varchar(8)");
            DbUtil.CheckColumn(Db, pref + "TZahlungÜberweisung", "Bank", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TZahlungÜberweisung", "VZweck1", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TZahlungÜberweisung", "VZweck2", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TZahlungÜberweisung", "Betrag", "money");
            DbUtil.CheckColumn(Db, pref + "TZahlungÜberweisung", "Datum", "datetime");
            DbUtil.CheckColumn(Db, pref + "TZahlungÜberweisung", "gedruckt", "bit");
            DbUtil.CheckColumn(Db, pref + "TZahlungÜberweisung", "IsEuro", "bit");
            // --> TZahlungVScheck <Tabelle>
            DbUtil.CheckTable(Db, pref + "TZahlungVScheck");
            DbUtil.CheckColumn(Db, pref + "TZahlungVScheck", "Nr", "int", true, true);
            DbUtil.CheckColumn(Db, pref + "TZahlungVScheck", "KontoRefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TZahlungVScheck", "Anrede", "varchar(30)");
            DbUtil.CheckColumn(Db, pref + "TZahlungVScheck", "Titel", "varchar(30)");
            DbUtil.CheckColumn(Db, pref + "TZahlungVScheck", "Nachname", "varchar(100)");
            // Vorname is varchar(100) here, while TKDaten, TKLieferAd, TZahlungEmpfänger and
            // TEDaten check it as varchar(50).
            DbUtil.CheckColumn(Db, pref + "TZahlungVScheck", "Vorname", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TZahlungVScheck", "Zusatz1", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TZahlungVScheck", "Zusatz2", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TZahlungVScheck", "PLZ", "varchar(8)");
            DbUtil.CheckColumn(Db, pref + "TZahlungVScheck", "Strasse", "varchar(100)");
            DbUtil.CheckColumn(Db, pref + "TZahlungVScheck", "Ort", "varchar(50)");
            DbUtil.CheckColumn(Db, pref + "TZahlungVScheck", "Betrag", "money");
            DbUtil.CheckColumn(Db, pref + "TZahlungVScheck", "Datum", "datetime");
            DbUtil.CheckColumn(Db, pref + "TZahlungVScheck", "gedruckt", "bit");
            // VScheckNr is varchar(13), the same width as in TKonten.
            DbUtil.CheckColumn(Db, pref + "TZahlungVScheck", "VScheckNr", "varchar(13)");
            DbUtil.CheckColumn(Db, pref + "TZahlungVScheck", "IsEuro", "bit");
            // --> TZahlungVScheckDetail <Tabelle>
            DbUtil.CheckTable(Db, pref + "TZahlungVScheckDetail");
            DbUtil.CheckColumn(Db, pref + "TZahlungVScheckDetail", "Nr", "int", true, true);
            DbUtil.CheckColumn(Db, pref + "TZahlungVScheckDetail", "RefNr", "int");
            DbUtil.CheckColumn(Db, pref + "TZahlungVScheckDetail", "VZweck", "varchar(50)");
            // Brutto is money and Skonto is float, the same split of types as between TAuftrag's
            // money amounts and its float Skonto.
            DbUtil.CheckColumn(Db, pref + "TZahlungVScheckDetail", "Brutto", "money");
            DbUtil.CheckColumn(Db, pref + "TZahlungVScheckDetail", "Skonto", "float");
            return true;
        }

        /// <summary>
        /// Drops the old program's tables under the given prefix. The order here does not track the
        /// order of CheckWo4Structure. The shown code always returns true.
        /// </summary>
        internal static bool DeleteWo4Structure(IDbAccessHelpers Db, string pref)
        {
            //Tablen des Wo4 Programms Löschen
            DataBaseUtils.DeleteTable(Db, pref + "TAARDefaults");
            // DeleteTable goes through the static DataBaseUtils rather than the IDataBaseUtil
            // passed to CheckWo4Structure, so this method needs no DbUtil argument. Main tables
            // are dropped before their detail tables, for example TAuftrag before TAuftragAbzug
            // and TAuftragDetail.
            DataBaseUtils.DeleteTable(Db, pref + "TAGR");
            DataBaseUtils.DeleteTable(Db, pref + "TAGRDetail");
            DataBaseUtils.DeleteTable(Db, pref + "TAGruppe");
            DataBaseUtils.DeleteTable(Db, pref + "TArtikel");
            // When pref is Wo4_, this drop and the TAuftragDetail drop below remove the tables
            // A_NettoPreis_Aus_BruttoDetail_Sum names. Any read of that view therefore belongs
            // before this step.
            DataBaseUtils.DeleteTable(Db, pref + "TAuftrag");
            DataBaseUtils.DeleteTable(Db, pref + "TAuftragAbzug");
            DataBaseUtils.DeleteTable(Db, pref + "TAuftragDetail");
            DataBaseUtils.DeleteTable(Db, pref + "TAuftragstypen");
            DataBaseUtils.DeleteTable(Db, pref + "TBerechneteListe");
            DataBaseUtils.DeleteTable(Db, pref + "TBerechneteListeDetail");
            DataBaseUtils.DeleteTable(Db, pref + "TBOperator");
            DataBaseUtils.DeleteTable(Db, pref + "TBrief");
            DataBaseUtils.DeleteTable(Db, pref + "TDruckliste");
            DataBaseUtils.DeleteTable(Db, pref + "TDrucklisteEÜ");
            DataBaseUtils.DeleteTable(Db, pref + "TEDaten");
            DataBaseUtils.DeleteTable(Db, pref + "TInventur");
            // A_InventurCreateGesamtSummen reads this table under the name Wo4_TInventurDetail.
            // When pref is Wo4_, its totals are gone once this drop runs.
            DataBaseUtils.DeleteTable(Db, pref + "TInventurDetail");
            // This name has no prefix and is always dropped under the fixed name
            // Wo4_TInventurSummen, whatever pref is.
            DataBaseUtils.DeleteTable(Db, "Wo4_TInventurSummen");
            DataBaseUtils.DeleteTable(Db, pref + "TKalkulationsStufung");
            DataBaseUtils.DeleteTable(Db, pref + "TKasse");
            DataBaseUtils.DeleteTable(Db, pref + "TKasseDetail");
            DataBaseUtils.DeleteTable(Db, pref + "TKasseVorgaben");
            DataBaseUtils.DeleteTable(Db, pref + "TKDaten");
            DataBaseUtils.DeleteTable(Db, pref + "TKGruppe");
            DataBaseUtils.DeleteTable(Db, pref + "TKLieferAd");
            DataBaseUtils.DeleteTable(Db, pref + "TKonten");
            DataBaseUtils.DeleteTable(Db, pref + "TMahnung");
            DataBaseUtils.DeleteTable(Db, pref + "TMahnungAktion");
            DataBaseUtils.DeleteTable(Db, pref + "TMWSt");
            DataBaseUtils.DeleteTable(Db, pref + "TNachnahme");
            DataBaseUtils.DeleteTable(Db, pref + "TPreisGruppe");
            // TReportsPassWord and TReportsUser are dropped here, but CheckWo4Structure does not
            // check them.
            DataBaseUtils.DeleteTable(Db, pref + "TReportsPassWord");
            DataBaseUtils.DeleteTable(Db, pref + "TReportsUser");
            DataBaseUtils.DeleteTable(Db, pref + "TStandardBriefe");
            DataBaseUtils.DeleteTable(Db, pref + "TSysNumber");
            DataBaseUtils.DeleteTable(Db, pref + "TVersion");
            DataBaseUtils.DeleteTable(Db, pref + "TZahlungEigenÜberweisung");
            DataBaseUtils.DeleteTable(Db, pref + "TZahlungEmpfänger");
            DataBaseUtils.DeleteTable(Db, pref + "TZahlungScheckeinreichung");
            DataBaseUtils.DeleteTable(Db, pref + "TZahlungScheckeinreichungDetail");
            DataBaseUtils.DeleteTable(Db, pref + "TZahlungÜberweisung");
            DataBaseUtils.DeleteTable(Db, pref + "TZahlungVScheck");
            DataBaseUtils.DeleteTable(Db, pref + "TZahlungVScheckDetail");

            return true;
        }

        #region Referenzen zwischen alten und neuen Datenbanktabellen

        /// <summary>
        /// Builds every mapping table and view the migration reads. Each view joins a new table to
        /// its mapping table, so each mapping table is created before the view that reads it. The
        /// views return the new record's columns followed by OldRefNr and NewRefNr, so code that
        /// looks up a new record by its old number can read both sides from one row. The shown code
        /// always returns true.
        /// </summary>
        public static bool CheckReferenceTablesAndViews(IDbAccessHelpers Con)
        {
            // No result of these calls is read, so unless a call throws, every pair is attempted
            // in turn whatever happened to the one before.
            CreateReferenceTable(Con, cVorgangBestellArt_References);
            // The join key is the new table's ID column matched to NewRefNr. Rows with no mapping
            // entry do not appear in the view.
            DataBaseUtils.CreateView(Con, cVorgangBestellArtNew_Incl_References, "SELECT TVorgangBestellArt_FixedChoice.*, A_VorgangBestellArt_References.* FROM TVorgangBestellArt_FixedChoice INNER JOIN A_VorgangBestellArt_References ON TVorgangBestellArt_FixedChoice.VorgangBestellArt_FixedChoiceID = A_VorgangBestellArt_References.NewRefNr");
            
            // Same shape as the BestellArt pair: the mapping table first, then the view joining
            // TVorgangVersandArt_FixedChoice on its ID column.
            CreateReferenceTable(Con, cVorgangVersandArt_References);
            DataBaseUtils.CreateView(Con, cVorgangVersandArtNew_Incl_References, "SELECT TVorgangVersandArt_FixedChoice.*, A_VorgangVersandArt_References.* FROM TVorgangVersandArt_FixedChoice INNER JOIN A_VorgangVersandArt_References ON TVorgangVersandArt_FixedChoice.VorgangVersandArt_FixedChoiceID = A_VorgangVersandArt_References.NewRefNr");
            
            CreateReferenceTable(Con, cVorgangZahlungsArt_References);
            DataBaseUtils.CreateView(Con, cVorgangZahlungsArtNew_Incl_References, "SELECT TVorgangZahlungsArt_FixedChoice.*, A_VorgangZahlungsArt_References.* FROM TVorgangZahlungsArt_FixedChoice INNER JOIN A_VorgangZahlungsArt_References ON TVorgangZahlungsArt_FixedChoice.VorgangZahlungsArt_FixedChoiceID = A_VorgangZahlungsArt_References.NewRefNr");

            // VAT rates are mapped onto TArtikelMWSt_FixedChoice. The mapping table name uses
            // MWSt, not Artikel.
            CreateReferenceTable(Con, cMWSt_References);
            DataBaseUtils.CreateView(Con, cMWStNew_Incl_References, "SELECT TArtikelMWSt_FixedChoice.*, A_MWSt_References.* FROM TArtikelMWSt_FixedChoice INNER JOIN A_MWSt_References ON TArtikelMWSt_FixedChoice.ArtikelMWSt_FixedChoiceID = A_MWSt_References.NewRefNr");

            // Per-order net total of the old order lines, counting only orders whose Status is
            // True. Each line is rounded to two places before summing. Example: NettoPreis 10, Anz
            // 3, Rabatt 0.1 gives 10 * 3 * (1 - 0.1) = 27.00, and a second line of 5 * 2 * 1 =
            // 10.00 gives a sum of 37.00 for that order. Rabatt is used as a fraction, so 0.1
            // means ten percent. The inner join leaves out orders that have no detail lines. This
            // text names the Wo4_ tables directly and does not use a prefix.
            DataBaseUtils.CreateView(Con, cNettoPreis_Aus_BruttoDetail_Sum, "SELECT Sum(Round(([NettoPreis]*[Anz])*(1-[Rabatt]),2)) AS Summe, Wo4_TAuftrag.Nr FROM Wo4_TAuftrag INNER JOIN Wo4_TAuftragDetail ON Wo4_TAuftrag.Nr = Wo4_TAuftragDetail.AuftragRefNr WHERE (((Wo4_TAuftrag.Status)=True)) GROUP BY Wo4_TAuftrag.Nr");

            // Result table for the net revenue per old order, with one Nr and one Summe per row.
            DataBaseUtils.CreateTable(Con, cNettoErloes_AusBrutto);
            // The default -1 marks a row whose order number was never set.
            DataBaseUtils.CreateColumn(Con, cNettoErloes_AusBrutto, "Nr", "int", "-1");
            // Summe starts at 0, so a row with no value written still adds nothing when totals are
            // added up.
            DataBaseUtils.CreateColumn(Con, cNettoErloes_AusBrutto, "Summe", "double", "0");
            
            // None of these views reads another A_ object, so the order of the pairs after this
            // point is not forced by the SQL. Only each mapping table before its own view matters.
            CreateReferenceTable(Con, cVorgang_References);
            // Two mapping tables point at TVorgang. The one on the next pair keeps a separate set
            // of numbers for orders reached through LieferscheinKombiNr.
            DataBaseUtils.CreateView(Con, cVorgangNew_Incl_References, "SELECT TVorgang.*, A_Vorgang_References.* FROM TVorgang INNER JOIN A_Vorgang_References ON TVorgang.VorgangID = A_Vorgang_References.NewRefNr");

            // Both TVorgang views select TVorgang.* first, so their columns match apart from the
            // mapping table appended after them.
            CreateReferenceTable(Con, cVorgangAusLieferscheinKombiNr_References);
            DataBaseUtils.CreateView(Con, cVorgangAusLieferscheinKombiNrNew_Incl_References, "SELECT TVorgang.*, A_VorgangAusLieferscheinKombiNr_References.* FROM TVorgang INNER JOIN A_VorgangAusLieferscheinKombiNr_References ON TVorgang.VorgangID = A_VorgangAusLieferscheinKombiNr_References.NewRefNr");

            // TVorgangHistorie is joined on VorgangHistorieID, its own ID column.
            CreateReferenceTable(Con, cVorgangHistorie_References);
            DataBaseUtils.CreateView(Con, cVorgangHistorieNew_Incl_References, "SELECT TVorgangHistorie.*, A_VorgangHistorie_References.* FROM TVorgangHistorie INNER JOIN A_VorgangHistorie_References ON TVorgangHistorie.VorgangHistorieID = A_VorgangHistorie_References.NewRefNr");

            // A_Artikel_References is created before the ArtikelGruppe and ArtikelAusArtikelSet
            // pairs, though none of these three views reads another.
            CreateReferenceTable(Con, cArtikel_References);
            DataBaseUtils.CreateView(Con, cArtikelNew_Incl_References, "SELECT TArtikel.*, A_Artikel_References.* FROM TArtikel INNER JOIN A_Artikel_References ON TArtikel.ArtikelID = A_Artikel_References.NewRefNr");

            CreateReferenceTable(Con, cArtikelGruppe_References);
            DataBaseUtils.CreateView(Con, cArtikelGruppeNew_Incl_References, "SELECT TArtikelGruppe_FixedChoice.*, A_ArtikelGruppe_References.* FROM TArtikelGruppe_FixedChoice INNER JOIN A_ArtikelGruppe_References ON TArtikelGruppe_FixedChoice.ArtikelGruppe_FixedChoiceID = A_ArtikelGruppe_References.NewRefNr");

            // Articles reached from article sets have their own mapping table, separate from
            // A_Artikel_References, though both join TArtikel.
            CreateReferenceTable(Con, cArtikelAusArtikelSet_References);
            DataBaseUtils.CreateView(Con, cArtikelAusArtikelSetNew_Incl_References, "SELECT TArtikel.*, A_ArtikelAusArtikelSet_References.* FROM TArtikel INNER JOIN A_ArtikelAusArtikelSet_References ON TArtikel.ArtikelID = A_ArtikelAusArtikelSet_References.NewRefNr");

            CreateReferenceTable(Con, cPersonGruppe_References);
            DataBaseUtils.CreateView(Con, cPersonGruppeNew_Incl_References, "SELECT TPersonGruppe_FixedChoice.*, A_PersonGruppe_References.* FROM TPersonGruppe_FixedChoice INNER JOIN A_PersonGruppe_References ON TPersonGruppe_FixedChoice.PersonGruppe_FixedChoiceID = A_PersonGruppe_References.NewRefNr");

            // Three mapping tables join TPerson: foreign persons, own persons and payment
            // recipients. Each keeps its own old number range apart from the others.
            CreateReferenceTable(Con, cPersonFremd_References);
            DataBaseUtils.CreateView(Con, cPersonFremdNew_Incl_References, "SELECT TPerson.*, A_PersonFremd_References.* FROM TPerson INNER JOIN A_PersonFremd_References ON TPerson.PersonID = A_PersonFremd_References.NewRefNr");

            CreateReferenceTable(Con, cPersonEigen_References);
            DataBaseUtils.CreateView(Con, cPersonEigenNew_Incl_References, "SELECT TPerson.*, A_PersonEigen_References.* FROM TPerson INNER JOIN A_PersonEigen_References ON TPerson.PersonID = A_PersonEigen_References.NewRefNr");

            CreateReferenceTable(Con, cPersonFremdAusZahlungEmpfaenger_References);
            DataBaseUtils.CreateView(Con, cPersonFremdAusZahlungEmpfaengerNew_Incl_References, "SELECT TPerson.*, A_PersonFremdAusZahlungEmpfaenger_References.* FROM TPerson INNER JOIN A_PersonFremdAusZahlungEmpfaenger_References ON TPerson.PersonID = A_PersonFremdAusZahlungEmpfaenger_References.NewRefNr");

            // The EigeneKonten pair targets TZahlungsverkehrKonto, joined on
            // ZahlungsverkehrKontoID.
            CreateReferenceTable(Con, cEigeneKonten_References);
            DataBaseUtils.CreateView(Con, cEigeneKontenNew_Incl_References, "SELECT TZahlungsverkehrKonto.*, A_EigeneKonten_References.* FROM TZahlungsverkehrKonto INNER JOIN A_EigeneKonten_References ON TZahlungsverkehrKonto.ZahlungsverkehrKontoID = A_EigeneKonten_References.NewRefNr");

            // TKorrespondenz is joined on KorrespondenzID.
            CreateReferenceTable(Con, cKorrespondenz_References);
            DataBaseUtils.CreateView(Con, cKorrespondenzNew_Incl_References, "SELECT TKorrespondenz.*, A_Korrespondenz_References.* FROM TKorrespondenz INNER JOIN A_Korrespondenz_References ON TKorrespondenz.KorrespondenzID = A_Korrespondenz_References.NewRefNr");

            // FreieBerechnungsListe and Kassenbuch, next, each map onto a table with the same stem
            // and are joined on that table's own ID column.
            CreateReferenceTable(Con, cFreieBerechnungsListe_References);
            DataBaseUtils.CreateView(Con, cFreieBerechnungsListeNew_Incl_References, "SELECT TFreieBerechnungsListe.*, A_FreieBerechnungsListe_References.* FROM TFreieBerechnungsListe INNER JOIN A_FreieBerechnungsListe_References ON TFreieBerechnungsListe.FreieBerechnungsListeID = A_FreieBerechnungsListe_References.NewRefNr");

            CreateReferenceTable(Con, cKassenbuch_References);
            DataBaseUtils.CreateView(Con, cKassenbuchNew_Incl_References, "SELECT TKassenbuch.*, A_Kassenbuch_References.* FROM TKassenbuch INNER JOIN A_Kassenbuch_References ON TKassenbuch.KassenbuchID = A_Kassenbuch_References.NewRefNr");

            // The inventory pair is created before the totals view. The totals view does not read
            // TInventur or this mapping table; it reads Wo4_TInventurDetail.
            CreateReferenceTable(Con, cInventur_References);
            DataBaseUtils.CreateView(Con, cInventurNew_Incl_References, "SELECT TInventur.*, A_Inventur_References.* FROM TInventur INNER JOIN A_Inventur_References ON TInventur.InventurID = A_Inventur_References.NewRefNr");

            // Total BetragGesamt per inventory, grouped by the detail rows' RefNr. An inventory
            // with no detail rows has no row here. This view also names Wo4_TInventurDetail
            // directly, without a prefix.
            DataBaseUtils.CreateView(Con, cInventurCreateGesamtSummen, "SELECT Wo4_TInventurDetail.RefNr, Sum(Wo4_TInventurDetail.BetragGesamt) AS SummevonBetragGesamt FROM Wo4_TInventurDetail GROUP BY Wo4_TInventurDetail.RefNr");

            // Transfers and cheques both map onto TZahlungsverkehrVorgang, each through its own
            // mapping table.
            CreateReferenceTable(Con, cUeberweisung_References);
            // Both views select TZahlungsverkehrVorgang.*, so a record found through either shows
            // the same new columns. Only the mapping table tells a transfer apart from a cheque.
            DataBaseUtils.CreateView(Con, cUeberweisungNew_Incl_References, "SELECT TZahlungsverkehrVorgang.*, A_Ueberweisung_References.* FROM TZahlungsverkehrVorgang INNER JOIN A_Ueberweisung_References ON TZahlungsverkehrVorgang.ZahlungsverkehrVorgangID = A_Ueberweisung_References.NewRefNr");

            CreateReferenceTable(Con, cVScheck_References);
            DataBaseUtils.CreateView(Con, cVScheckNew_Incl_References, "SELECT TZahlungsverkehrVorgang.*, A_VScheck_References.* FROM TZahlungsverkehrVorgang INNER JOIN A_VScheck_References ON TZahlungsverkehrVorgang.ZahlungsverkehrVorgangID = A_VScheck_References.NewRefNr");

            return true;
        }

        /// <summary>
        /// Removes every mapping table and view that CheckReferenceTablesAndViews creates. Once
        /// they are gone, the link from old record numbers to new ones is lost, so this belongs
        /// after the migration no longer needs those lookups. Each name is dropped by its own call,
        /// so the table and view lists here must match the create method.
        /// </summary>
        public static void DeleteReferenceTablesAndViews(IDbAccessHelpers Db)
        {
            // The mapping table is dropped before the view that joins it. The view text refers to
            // the table by name only.
            DataBaseUtils.DeleteTable(Db, cVorgangBestellArt_References);
            // Pairs follow the same order as in CheckReferenceTablesAndViews, so the two lists can
            // be compared name by name.
            DataBaseUtils.DeleteView(Db, cVorgangBestellArtNew_Incl_References);

            DataBaseUtils.DeleteTable(Db, cVorgangVersandArt_References);
            DataBaseUtils.DeleteView(Db, cVorgangVersandArtNew_Incl_References);

            DataBaseUtils.DeleteTable(Db, cVorgangZahlungsArt_References);
            DataBaseUtils.DeleteView(Db, cVorgangZahlungsArtNew_Incl_References);

            DataBaseUtils.DeleteTable(Db, cMWSt_References);
            DataBaseUtils.DeleteView(Db, cMWStNew_Incl_References);

            // Dropped by name alone. This view reads Wo4_ tables rather than a mapping table, so
            // no mapping table goes with it.
            DataBaseUtils.DeleteView(Db, cNettoPreis_Aus_BruttoDetail_Sum);
            // The net revenue result table goes in the same step as the net price name above it.
            DataBaseUtils.DeleteTable(Db, cNettoErloes_AusBrutto);

            DataBaseUtils.DeleteTable(Db, cVorgang_References);
            DataBaseUtils.DeleteView(Db, cVorgangNew_Incl_References);

            DataBaseUtils.DeleteTable(Db, cVorgangAusLieferscheinKombiNr_References);
            DataBaseUtils.DeleteView(Db, cVorgangAusLieferscheinKombiNrNew_Incl_References);

            DataBaseUtils.DeleteTable(Db, cVorgangHistorie_References);
            DataBaseUtils.DeleteView(Db, cVorgangHistorieNew_Incl_References);

            // The Artikel, ArtikelGruppe and ArtikelAusArtikelSet pairs are dropped as three
            // separate pairs, even though two of their views join TArtikel.
            DataBaseUtils.DeleteTable(Db, cArtikel_References);
            DataBaseUtils.DeleteView(Db, cArtikelNew_Incl_References);

            DataBaseUtils.DeleteTable(Db, cArtikelGruppe_References);
            DataBaseUtils.DeleteView(Db, cArtikelGruppeNew_Incl_References);

            DataBaseUtils.DeleteTable(Db, cArtikelAusArtikelSet_References);
            DataBaseUtils.DeleteView(Db, cArtikelAusArtikelSetNew_Incl_References);

            DataBaseUtils.DeleteTable(Db, cPersonGruppe_References);
            DataBaseUtils.DeleteView(Db, cPersonGruppeNew_Incl_References);

            // Each of the three TPerson pairs is dropped on its own, so removing one leaves the
            // other two views and their number mappings in place until their own calls run.
            DataBaseUtils.DeleteTable(Db, cPersonFremd_References);
            DataBaseUtils.DeleteView(Db, cPersonFremdNew_Incl_References);

            DataBaseUtils.DeleteTable(Db, cPersonEigen_References);
            DataBaseUtils.DeleteView(Db, cPersonEigenNew_Incl_References);

            DataBaseUtils.DeleteTable(Db, cPersonFremdAusZahlungEmpfaenger_References);
            DataBaseUtils.DeleteView(Db, cPersonFremdAusZahlungEmpfaengerNew_Incl_References);

            DataBaseUtils.DeleteTable(Db, cEigeneKonten_References);
            DataBaseUtils.DeleteView(Db, cEigeneKontenNew_Incl_References);

            DataBaseUtils.DeleteTable(Db, cKorrespondenz_References);
            DataBaseUtils.DeleteView(Db, cKorrespondenzNew_Incl_References);

            DataBaseUtils.DeleteTable(Db, cFreieBerechnungsListe_References);
            DataBaseUtils.DeleteView(Db, cFreieBerechnungsListeNew_Incl_References);

            DataBaseUtils.DeleteTable(Db, cKassenbuch_References);
            DataBaseUtils.DeleteView(Db, cKassenbuchNew_Incl_References);

            DataBaseUtils.DeleteTable(Db, cInventur_References);
            DataBaseUtils.DeleteView(Db, cInventurNew_Incl_References);
            // The inventory totals view has no mapping table of its own and is dropped together
            // with the inventory pair.
            DataBaseUtils.DeleteView(Db, cInventurCreateGesamtSummen);

            // The last two pairs are removed in the same order in which they are created.
            DataBaseUtils.DeleteTable(Db, cUeberweisung_References);
            DataBaseUtils.DeleteView(Db, cUeberweisungNew_Incl_References);

            DataBaseUtils.DeleteTable(Db, cVScheck_References);
            DataBaseUtils.DeleteView(Db, cVScheckNew_Incl_References);
        }

        /// <summary>
        /// Creates an empty two-column mapping table: OldRefNr holds a record number from the old
        /// program, NewRefNr the number of the record it became. Both columns are plain int with no
        /// key or constraint, so duplicate pairs and nulls are accepted. Every *_Incl_References
        /// view joins on NewRefNr, so that column name must not change without changing every view
        /// text in CheckReferenceTablesAndViews.
        /// </summary>
        private static void CreateReferenceTable(IDbAccessHelpers Db, string TableName)
        {
            // The table name is put into the SQL text as it is, with no quoting. Every caller in
            // this class passes one of the constants above, so names with spaces or special
            // characters never reach this line.
            string SQL = string.Format("CREATE TABLE {0} (OldRefNr int, NewRefNr int)", TableName);
            // Nothing here checks whether the table already exists. What happens on a second run
            // depends on ExecuteQueryExt and the database.
            Db.ExecuteQueryExt(SQL);
        }

        #endregion
    }
}
