/*
 * Builds the detail panes of the person management form for the selected person. For the
 * own-master-data tab, one shared builder sB is filled and emptied three times in turn, yielding
 * the main address, the additional texts (short sender address, signature, footer texts, VAT ID)
 * and the bank accounts, plus a logo image; an ID of -1 leaves every pane empty. The other three
 * refresh methods load related data (Vorgaenge, vehicles, correspondence) through lazily created
 * database sessions, each filtered by "person column equals master ID", and attach the result to a
 * detail grid. The correspondence refresh also resolves its column mappings once and rewires a
 * current-item handler.
 */
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.Wo5.Personen
{
    public sealed partial class PersonVerwaltung : Wo5MasterDetailFiltered
    {
        private void RefreshDetailStammDatenEigenAndAttach(DataRowView drv, int ID)
        {
            string my_string = string.Empty;
            // The previous IsRefreshing value is saved in Helper and put back in the outer
            // finally, so a call nested inside another refresh hands the flag back unchanged
            // instead of forcing it to false.
            Helper = IsRefreshing;
            IsRefreshing = true;
            try
            {
                // Layout stays suspended while the three RTF boxes and the logo change, and the
                // finally block resumes it even if building a document throws.
                LPDetailStammdatenEigen.SuspendLayout();
                try
                {
                    // sB is shared by all three documents, so it must be emptied before each one
                    // or text from the previous pane would carry over.
                    sB.Length = 0;
                    // ID -1 means no person is selected: nothing is appended and the empty builder
                    // content is assigned to the box below.
                    if (ID != -1)
                    {
                        IDH.StartDoc(sB, _Size.pt10, RtfDetailEigenHauptdaten.Font.Name.ToString());
                        // Title and first name come from two columns and end up in one paragraph,
                        // followed by the last name in bold.
                        IDH.AddParagraph(sB, IDH.GetVal(new string[] { Col_ETitel.ColumnName, Col_EVorname.ColumnName }, drv.Row), EmptyRendering.Zero);
                        IDH.AddParagraph(sB, IDH.GetVal(Col_ENachname.ColumnName, drv.Row), FontStyle.Bold, EmptyRendering.Zero);
                        IDH.AddParagraph(sB, IDH.GetVal(Col_EFirma.ColumnName, drv.Row), EmptyRendering.CREATE);
                        IDH.AddParagraph(sB, IDH.GetVal(Col_EZusatz1.ColumnName, drv.Row), EmptyRendering.CREATE);
                        IDH.AddParagraph(sB, IDH.GetVal(Col_EZusatz2.ColumnName, drv.Row), EmptyRendering.CREATE);
                        IDH.AddParagraph(sB, IDH.GetVal(Col_EStrasse.ColumnName, drv.Row), EmptyRendering.CREATE);
                        IDH.AddParagraph(sB, IDH.GetVal(new string[] { Col_ELand.ColumnName, Col_EPLZ.ColumnName, Col_EOrt.ColumnName }, drv.Row), EmptyRendering.CREATE);
                        IDH.EndDoc(sB);
                    }
                    RtfDetailEigenHauptdaten.Rtf = sB.ToString();
                    if (ID != -1)
                    {
                        PBEigenLogo.Image = IDH.GetImg(Col_ELogo.ColumnName, drv.Row, 74);
                    }
                    else
                    {
                        // Without a person the logo is cleared, so the image of the previously
                        // shown person does not remain.
                        PBEigenLogo.Image = null;
                    }
                    sB.Length = 0;
                    if (ID != -1)
                    {
                        IDH.StartDoc(sB, _Size.pt10, RtfDetailEigenZusaetze.Font.Name.ToString());
                        s = IDH.GetVal(Col_EAnschriftAbsenderKurz.ColumnName, drv.Row);
                        // The blue label is written only when a short address exists; otherwise
                        // two empty paragraphs take the place of label and value.
                        if (s.Length != 0)
                        {
                            IDH.AddParagraph(sB, "kurze Anschrift in Adressfeld: ", FontStyle.Regular, _Color.Blue, EmptyRendering.Zero);
                            IDH.AddParagraph(sB, s, EmptyRendering.CREATE);
                        }
                        else
                        {
                            IDH.AddParagraph(sB, EmptyRendering.Zero);
                            IDH.AddParagraph(sB, EmptyRendering.Zero);
                        }
                        IDH.AddParagraph(sB, EmptyRendering.Zero);
                        s = IDH.GetVal(Col_ESignatur.ColumnName, drv.Row);
                        if (s.Length != 0)
                        {
                            IDH.AddParagraph(sB, "Signatur: ", FontStyle.Regular, _Color.Blue, EmptyRendering.Zero);
                            // Only the first element of s is split by rgxLines, and each resulting
                            // line becomes its own paragraph under the label.
                            sLines = rgxLines.Split(s[0]);
                            for (int i = 0; (i < sLines.Length); i = (i + 1))
                            {
                                IDH.AddParagraph(sB, sLines[i], EmptyRendering.Zero);
                            }
                        }
                        else
                        {
                            IDH.AddParagraph(sB, EmptyRendering.Zero);
                            IDH.AddParagraph(sB, EmptyRendering.Zero);
                        }
                        IDH.AddParagraph(sB, EmptyRendering.Zero);
                        string[] fusszeile1 = IDH.GetVal(Col_EFusszeilenText1.ColumnName, drv.Row);
                        string[] fusszeile2 = IDH.GetVal(Col_EFusszeilenText2.ColumnName, drv.Row);
                        string[] fusszeile3 = IDH.GetVal(Col_EFusszeilenText3.ColumnName, drv.Row);
                        string[] fusszeile4 = IDH.GetVal(Col_EFusszeilenText4.ColumnName, drv.Row);
                        // The heading appears if at least one of the four footer texts is
                        // non-empty; in that case all four are written, including empty ones.
                        if ((fusszeile1.Length != 0 
                                    | (fusszeile2.Length != 0 
                                    | (fusszeile3.Length != 0 
                                    | fusszeile4.Length != 0))))
                        {
                            IDH.AddParagraph(sB, "Fußzeilentexte: ", FontStyle.Regular, _Color.Blue, EmptyRendering.Zero);
                            IDH.AddParagraph(sB, fusszeile1, EmptyRendering.CREATE);
                            IDH.AddParagraph(sB, fusszeile2, EmptyRendering.CREATE);
                            IDH.AddParagraph(sB, fusszeile3, EmptyRendering.CREATE);
                            IDH.AddParagraph(sB, fusszeile4, EmptyRendering.CREATE);
                        }
                        IDH.AddParagraph(sB, EmptyRendering.Zero);
                        s = IDH.GetVal(Col_EUStIdNr.ColumnName, drv.Row);
                        if (s.Length != 0)
                        {
                            // The label goes out with AddSingleText and the value with
                            // AddParagraph, the same label-then-value pattern used for the account
                            // fields.
                            IDH.AddSingleText(sB, "UStId: ", FontStyle.Regular, _Color.Blue);
                            IDH.AddParagraph(sB, s, EmptyRendering.CREATE);
                        }
                        IDH.EndDoc(sB);
                    }
                    RtfDetailEigenZusaetze.Rtf = sB.ToString();
                    sB.Length = 0;
                    if (ID != -1)
                    {
                        IDH.StartDoc(sB, _Size.pt10, RtfDetailFremdKonto.Font.Name.ToString());
                        dt = new DataTable("EigeneKonten");
                        // The account table is read from the already loaded PersonenEigen dataset,
                        // not queried from the database here.
                        dt = GetDataSet(DataSetKey_PersonenEigen).Tables[TableName_ZahlungsverkehrKonto];
                        // Select filters and sorts in memory; for ID 42 the filter reads
                        // "<PersonID column> = 42" and the rows come back ordered by account
                        // designation, so accounts of other persons are excluded.
                        DataRow[] kontoRows = dt.Select(((Col_ColumnName_PersonID + " = " 
                                        + (ID.ToString() + ""))), Col_EKBezeichnung.ColumnName);
                        // With no matching accounts the document holds only its start and end.
                        if (kontoRows.Length != 0)
                        {
                            foreach (DataRow kontoRow in kontoRows)
                            {
                                IDH.AddParagraph(sB, IDH.GetVal(Col_EKBezeichnung.ColumnName, kontoRow), FontStyle.Bold, EmptyRendering.CREATE);
                                IDH.AddSingleText(sB, "KInh.:", FontStyle.Regular, _Color.Blue);
                                IDH.Tab(sB, 1);
                                my_string = IDH.GetStr(Col_EKInhaber.ColumnName, kontoRow);
                                // An empty account holder falls back to the person's last name, so
                                // the holder line is never left blank for an account.
                                if (string.IsNullOrEmpty(my_string))
                                {
                                    IDH.AddParagraph(sB, IDH.GetVal(Col_ENachname.ColumnName, drv.Row), EmptyRendering.Zero);
                                }
                                else
                                {
                                    IDH.AddParagraph(sB, my_string, EmptyRendering.Zero);
                                }
                                IDH.AddSingleText(sB, "BLZ: ", FontStyle.Regular, _Color.Blue);
                                IDH.Tab(sB, 1);
                                IDH.AddParagraph(sB, IDH.GetVal(Col_EKBLZ.ColumnName, kontoRow), EmptyRendering.Zero);
                                IDH.AddSingleText(sB, "Bank: ", FontStyle.Regular, _Color.Blue);
                                IDH.Tab(sB, 1);
                                IDH.AddParagraph(sB, IDH.GetVal(Col_EKBank.ColumnName, kontoRow), EmptyRendering.Zero);
                                IDH.AddSingleText(sB, "Konto: ", FontStyle.Regular, _Color.Blue);
                                IDH.Tab(sB, 1);
                                IDH.AddParagraph(sB, IDH.GetVal(Col_EKKonto.ColumnName, kontoRow), EmptyRendering.Zero);
                                my_string = IDH.GetStr(Col_EKIBAN.ColumnName, kontoRow);
                                // IBAN and BIC lines are added only when the column holds a value;
                                // account number and bank code are always written.
                                if (!string.IsNullOrEmpty(my_string))
                                {
                                    IDH.AddSingleText(sB, "IBAN:", FontStyle.Regular, _Color.Blue);
                                    IDH.Tab(sB, 1);
                                    IDH.AddParagraph(sB, my_string, EmptyRendering.Zero);
                                }
                                my_string = IDH.GetStr(Col_EKBIC.ColumnName, kontoRow);
                                if (!string.IsNullOrEmpty(my_string))
                                {
                                    IDH.AddSingleText(sB, "BIC:", FontStyle.Regular, _Color.Blue);
                                    IDH.Tab(sB, 1);
                                    IDH.AddParagraph(sB, my_string, EmptyRendering.Zero);
                                }
                                // An empty paragraph separates one account block from the next.
                                IDH.AddParagraph(sB, EmptyRendering.Zero);
                            }
                        }
                        IDH.EndDoc(sB);
                    }
                    // Assigned even when ID is -1, in which case the builder is empty.
                    RtfDetailEigenKonto.Rtf = sB.ToString();
                }
                finally
                {
                    LPDetailStammdatenEigen.ResumeLayout();
                }
            }
            finally
            {
                // Restores the flag saved at the start, after layout has been resumed.
                IsRefreshing = Helper;
            }
        }

        /// <summary>
        /// The session is created on first read and cached in the backing field; later reads return
        /// the same instance. The table name comes from the Vorgaenge dataset key and the session
        /// applies VorgaengeEinesKundenSorting.
        /// </summary>
        public DbManager.ISession SessionVorgaengeEinesKunden
        {
            get
            {
                if ((this._SessionVorgaengeEinesKunden == null))
                {
                    string tableName = string.Empty;
                    string dataSetName = string.Empty;
                    GetDataSetAccessStrings(DataSetKey_Vorgaenge, out tableName, out dataSetName);
                    this._SessionVorgaengeEinesKunden = DbManager.CreateSession(this.ObjectBag.DataBaseManager, tableName, VorgaengeEinesKundenSorting);
                }
                return this._SessionVorgaengeEinesKunden;
            }
        }

        private void RefreshDetailVorgaengeAndAttach(DataRowView drv, int ID)
        {
            // PersonIDMaster and the condition are shared fields and are rebuilt on every refresh,
            // so they always reflect the last ID passed in.
            PersonIDMaster = new LITERAL<int>(ID);
            PersonID_FremdDetailGleichMaster = new EQUAL<int>(PersonID_FremdDetailVorgang, PersonIDMaster);
            // Only rows whose person reference equals the master ID are returned; for ID 42 that
            // is the condition "PersonID_FremdDetailVorgang = 42".
            FastSerializableDataSet result = this.SessionVorgaengeEinesKunden.GetDataSet(PersonID_FremdDetailGleichMaster);
            AttachDataToDetailGrid(result, TableName_Vorgang, DGVDetailVorgaenge, DataSetKey_Vorgaenge);
        }

        /// <summary>
        /// Lazily created and cached like the Vorgaenge session, using the Autos dataset key and
        /// AutosEinesKundenSorting.
        /// </summary>
        public DbManager.ISession SessionAutosEinesKunden
        {
            get
            {
                if ((this._SessionAutosEinesKunden == null))
                {
                    string tableName = string.Empty;
                    string dataSetName = string.Empty;
                    GetDataSetAccessStrings(DataSetKey_Autos, out tableName, out dataSetName);
                    this._SessionAutosEinesKunden = DbManager.CreateSession(this.ObjectBag.DataBaseManager, tableName, AutosEinesKundenSorting);
                }
                return this._SessionAutosEinesKunden;
            }
        }

        private void RefreshDetailAutosAndAttach(DataRowView drv, int ID)
        {
            PersonIDMaster = new LITERAL<int>(ID);
            // Vehicles are matched through the person-to-vehicle relation column, and the result
            // is stored in PersonID_RelatedGleichMaster rather than the condition field the other
            // two refreshes use.
            PersonID_RelatedGleichMaster = new EQUAL<int>(PersonID_FremdDetailAuto, PersonIDMaster);
            FastSerializableDataSet result = this.SessionAutosEinesKunden.GetDataSet(PersonID_RelatedGleichMaster);
            // This call passes no dataset key, unlike the Vorgaenge and correspondence
            // attachments.
            AttachDataToDetailGrid(result, TableName_PersonRelationZuFahrzeug, DGVDetailAutos);
        }

        /// <summary>
        /// Lazily created and cached like the other sessions, using the Korrespondenz dataset key
        /// and KorrespondenzEinesKundenSorting.
        /// </summary>
        public DbManager.ISession SessionKorrespondenzEinesKunden
        {
            get
            {
                if ((this._SessionKorrespondenzEinesKunden == null))
                {
                    string tableName = string.Empty;
                    string dataSetName = string.Empty;
                    GetDataSetAccessStrings(DataSetKey_Korrespondenz, out tableName, out dataSetName);
                    this._SessionKorrespondenzEinesKunden = DbManager.CreateSession(this.ObjectBag.DataBaseManager, tableName, KorrespondenzEinesKundenSorting);
                }
                return this._SessionKorrespondenzEinesKunden;
            }
        }

        private void RefreshDetailKorrespondenzAndAttach(DataRowView drv, int ID)
        {
            PersonIDMaster = new LITERAL<int>(ID);
            PersonID_FremdDetailGleichMaster = new EQUAL<int>(PersonID_FremdDetailKorrespondenz, PersonIDMaster);
            FastSerializableDataSet result = this.SessionKorrespondenzEinesKunden.GetDataSet(PersonID_FremdDetailGleichMaster);
            // Column mappings are resolved only on the first call, while the type column is still
            // null; later refreshes reuse the same column objects, which relies on every result
            // having the same table layout.
            if ((Col_KorrespondenzTyp_FixedChoiceID == null))
            {
                this.Table = result.Tables[new TKorrespondenz().Name];
                this.Mapping = DataColumnParser.GetMappingDictionary(this.Table);
                // Columns are looked up by their names in the mapping built from the
                // correspondence table of this result.
                Col_KorrespondenzTyp_FixedChoiceID = this.Mapping["Typ"];
                Col_Text = this.Mapping["Text"];
                Col_Anlage = this.Mapping["Anlage"];
                Col_Bitte = this.Mapping["Bitte"];
                Col_PNr = this.Mapping["PNr"];
            }
            AttachDataToDetailGrid(result, TableName_Korrespondenz, DGVDetailKorrespondenz, DataSetKey_Korrespondenz);
            if ((DGVDetailKorrespondenz.DataSource != null))
            {
                // Removing the handler before adding it keeps exactly one subscription no matter
                // how many times the grid is refreshed.
                DGVDetailKorrespondenz.DataSource.CurrentItemChanged -= new EventHandler(DataSource_CurrentItemChanged);
                DGVDetailKorrespondenz.DataSource.CurrentItemChanged += new EventHandler(DataSource_CurrentItemChanged);
                // The handler is called directly so anything that depends on the current
                // correspondence row is updated right after attaching; it receives null sender and
                // arguments and must cope with both.
                DataSource_CurrentItemChanged(null, null);
            }
        }
    }
}
