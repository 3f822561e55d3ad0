/*
 * Builds five rich-text documents for the detail view of a person record: main address, delivery
 * address, contact and group data, bank accounts, and remarks. Each section empties the shared
 * builder sB, and when ID is not -1 writes an RTF document through IDH from columns of drv.Row or
 * from rows of related tables selected by the person ID, then assigns the builder's text to its
 * box. When ID is -1 each box still receives the emptied builder, which replaces the previous
 * record's content. Layout of the enclosing panel is suspended for the whole run and IsRefreshing
 * is held true, and finally blocks restore both even if building throws.
 */
using System.Data;
using System.Drawing;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.Personen
{
    public sealed partial class PersonVerwaltung : Wo5MasterDetailFiltered
    {
        /// <summary>
        /// drv supplies the record's own columns, while ID serves both as the no-record value -1
        /// and as the key in the filter text for the related tables, so it has to equal the
        /// person's value in the PersonID column.
        /// </summary>
        private void RefreshDetailStammDatenFremdAndAttach(DataRowView drv, int ID)
        {
            // Helper keeps the flag's earlier value so the outer finally puts that value back
            // instead of forcing false.
            Helper = IsRefreshing;
            IsRefreshing = true;


            // s1 takes single strings from GetStr in the account section; FirstTime records
            // whether the current group of contact lines wrote anything.
            string s1 = string.Empty;
            bool FirstTime = false;

            try
            {
                // Suspending layout while the boxes are rewritten avoids a relayout per
                // assignment; the inner finally resumes it before the flag is restored, even on an
                // exception.
                LPDetailStammdatenFremd.SuspendLayout();

                try
                {
                    #region Hauptdaten Rtf

                    // sB is reused by all five sections; setting Length to zero empties it so each
                    // box gets only its own document.
                    sB.Length = 0; // Clear;

                    if (ID != -1)
                    {
                        // Each document is started at 8 pt with the font name of the box it is
                        // meant for, so the generated text matches that control.
                        _ = IDH.StartDoc(sB, _Size.pt8, RtfDetailFremdHauptdaten.Font.Name.ToString());

                        // The array overload of GetVal takes salutation, title and first name
                        // together so they are written as a single paragraph.
                        IDH.AddParagraph(sB, IDH.GetVal(new string[] { Col_FAnrede.ColumnName, Col_FTitel.ColumnName, Col_FVorname.ColumnName }, drv.Row), EmptyRendering.Zero);

                        IDH.AddParagraph(sB, IDH.GetVal(Col_FNachname.ColumnName, drv.Row), FontStyle.Bold, EmptyRendering.Zero);
                        IDH.AddParagraph(sB, IDH.GetVal(Col_FFirma.ColumnName, drv.Row), EmptyRendering.Zero);

                        IDH.AddParagraph(sB, IDH.GetVal(Col_FZusatz1.ColumnName, drv.Row), EmptyRendering.Zero);
                        IDH.AddParagraph(sB, IDH.GetVal(Col_FZusatz2.ColumnName, drv.Row), EmptyRendering.Zero);

                        IDH.AddParagraph(sB, IDH.GetVal(Col_FStrasse.ColumnName, drv.Row), EmptyRendering.Zero);

                        IDH.AddParagraph(sB, IDH.GetVal(new string[] { Col_FLand.ColumnName, Col_FPLZ.ColumnName, Col_FOrt.ColumnName }, drv.Row), EmptyRendering.Zero);

                        IDH.AddParagraph(sB);

                        // s holds an indexable result of GetVal; the customer-number line is
                        // written only when that result has at least one entry.
                        s = IDH.GetVal(Col_FNummer.ColumnName, drv.Row);

                        if (s.Length != 0)
                        {
                            IDH.AddSingleText(sB, "Kundennummer: ", FontStyle.Regular, _Color.Gray);
                            IDH.AddParagraph(sB, s, FontStyle.Bold, EmptyRendering.Zero);
                        }

                        _ = IDH.EndDoc(sB);
                    }
                    // This assignment sits outside the ID check, so with ID -1 the box is given
                    // the emptied builder and loses the prior record's text.
                    RtfDetailFremdHauptdaten.Rtf = sB.ToString();

                    #endregion Hauptdaten Rtf

                    #region Lierferdaten Rtf

                    sB.Length = 0; // Clear;

                    if (ID != -1)
                    {
                        _ = IDH.StartDoc(sB, _Size.pt8, RtfDetailFremdLieferdaten.Font.Name.ToString());

                        // The delivery block mirrors the main address with the L-prefixed columns,
                        // but has no customer-number line and no trailing blank paragraph.
                        IDH.AddParagraph(sB, IDH.GetVal(new string[] { Col_LAnrede.ColumnName, Col_LTitel.ColumnName, Col_LVorname.ColumnName }, drv.Row), EmptyRendering.Zero);

                        IDH.AddParagraph(sB, IDH.GetVal(Col_LNachname.ColumnName, drv.Row), FontStyle.Bold, EmptyRendering.Zero);
                        IDH.AddParagraph(sB, IDH.GetVal(Col_LFirma.ColumnName, drv.Row), EmptyRendering.Zero);

                        IDH.AddParagraph(sB, IDH.GetVal(Col_LZusatz1.ColumnName, drv.Row), EmptyRendering.Zero);
                        IDH.AddParagraph(sB, IDH.GetVal(Col_LZusatz2.ColumnName, drv.Row), EmptyRendering.Zero);

                        IDH.AddParagraph(sB, IDH.GetVal(Col_LStrasse.ColumnName, drv.Row), EmptyRendering.Zero);

                        IDH.AddParagraph(sB, IDH.GetVal(new string[] { Col_LLand.ColumnName, Col_LPLZ.ColumnName, Col_LOrt.ColumnName }, drv.Row), EmptyRendering.Zero);

                        _ = IDH.EndDoc(sB);
                    }
                    RtfDetailFremdLieferdaten.Rtf = sB.ToString();

                    #endregion Lierferdaten Rtf

                    #region Zusatzdaten Rtf

                    sB.Length = 0; // Clear;

                    if (ID != -1)
                    {
                        _ = IDH.StartDoc(sB, _Size.pt8, RtfDetailFremdZusaetze.Font.Name.ToString());

                        s = IDH.GetVal(Col_FTelefon1.ColumnName, drv.Row);

                        // The first test guards the index into s and short-circuits on an empty
                        // result; the second skips a value that is present but has zero length.
                        if (s.Length != 0 && s[0].Length > 0)
                        {
                            IDH.AddSingleText(sB, "Tel 1: ", FontStyle.Regular, _Color.Gray);
                            IDH.Tab(sB);
                            IDH.AddParagraph(sB, s, EmptyRendering.INCLUDE_ADDEMPTYLINE);

                            // Marks that the phone group wrote a line, which decides whether a
                            // separator follows the group.
                            FirstTime = true;
                        }
                        s = IDH.GetVal(Col_FTelefon2.ColumnName, drv.Row);

                        if (s.Length != 0 && s[0].Length > 0)
                        {
                            IDH.AddSingleText(sB, "Tel 2: ", FontStyle.Regular, _Color.Gray);
                            IDH.Tab(sB);
                            IDH.AddParagraph(sB, s, EmptyRendering.INCLUDE_ADDEMPTYLINE);

                            FirstTime = true;
                        }

                        s = IDH.GetVal(Col_FFax.ColumnName, drv.Row);

                        if (s.Length != 0 && s[0].Length > 0)
                        {
                            IDH.AddSingleText(sB, "Fax: ", FontStyle.Regular, _Color.Gray);
                            IDH.Tab(sB);
                            IDH.AddParagraph(sB, s, EmptyRendering.INCLUDE_ADDEMPTYLINE);

                            FirstTime = true;
                        }

                        s = IDH.GetVal(Col_FMobil.ColumnName, drv.Row);

                        if (s.Length != 0 && s[0].Length > 0)
                        {
                            IDH.AddSingleText(sB, "Mobil: ", FontStyle.Regular, _Color.Gray);
                            IDH.Tab(sB);
                            IDH.AddParagraph(sB, s, EmptyRendering.INCLUDE_ADDEMPTYLINE);

                            FirstTime = true;
                        }

                        // The separator is added only when the group wrote something: with only
                        // Mobil filled, one Mobil line and one blank paragraph appear; with none
                        // filled, nothing appears, so the box does not start with a blank line.
                        if (FirstTime) { IDH.AddParagraph(sB); }

                        // Reset so the next group decides its own separator independently.
                        FirstTime = false;

                        s = IDH.GetVal(Col_FEmail.ColumnName, drv.Row);

                        if (s.Length != 0 && s[0].Length > 0)
                        {
                            IDH.AddSingleText(sB, "EMail: ", FontStyle.Regular, _Color.Gray);
                            IDH.Tab(sB);
                            IDH.AddParagraph(sB, s, EmptyRendering.INCLUDE_ADDEMPTYLINE);

                            FirstTime = true;
                        }

                        s = IDH.GetVal(Col_FWww.ColumnName, drv.Row);

                        if (s.Length != 0 && s[0].Length > 0)
                        {
                            IDH.AddSingleText(sB, "Web: ", FontStyle.Regular, _Color.Gray);
                            IDH.Tab(sB);
                            IDH.AddParagraph(sB, s, EmptyRendering.INCLUDE_ADDEMPTYLINE);

                            FirstTime = true;
                        }

                        if (FirstTime) { IDH.AddParagraph(sB); }

                        FirstTime = false;

                        s = IDH.GetVal(Col_FUStIdNr.ColumnName, drv.Row);

                        if (s.Length != 0 && s[0].Length > 0)
                        {
                            IDH.AddSingleText(sB, "UStId: ", FontStyle.Regular, _Color.Gray);
                            IDH.Tab(sB);
                            IDH.AddParagraph(sB, s, EmptyRendering.INCLUDE_ADDEMPTYLINE);

                            FirstTime = true;
                        }

                        s = IDH.GetVal(Col_FNummerBeiPerson.ColumnName, drv.Row);

                        if (s.Length != 0 && s[0].Length > 0)
                        {
                            // Unlike the other labels this one is written as a whole paragraph, so
                            // the tab and the value start on the following line.
                            IDH.AddParagraph(sB, "meine Kundennumer dort: ", FontStyle.Regular, _Color.Gray, EmptyRendering.INCLUDE_ADDEMPTYLINE);
                            IDH.Tab(sB);
                            IDH.AddParagraph(sB, s, EmptyRendering.INCLUDE_ADDEMPTYLINE);

                            FirstTime = true;
                        }

                        if (FirstTime) { IDH.AddParagraph(sB); }

                        FirstTime = false;

                        dt = new DataTable("Gruppen");
                        // The group assignments come from the table
                        // TableName_PersonGruppenZuordnung in the dataset under
                        // DataSetKey_PersonenFremd.
                        dt = GetDataSet(DataSetKey_PersonenFremd).Tables[TableName_PersonGruppenZuordnung];

                        // The filter compares the PersonID column with the numeric text of ID, and
                        // the rows come back sorted ascending by the group label column.
                        DataRow[] PersonGruppenZuordnung = dt.Select(Col_ColumnName_PersonID + " = " + ID.ToString(), Col_FGBezeichnung.ColumnName);

                        if (PersonGruppenZuordnung.Length != 0)
                        {
                            bool First = true;

                            foreach (DataRow AktRow in PersonGruppenZuordnung)
                            {
                                // Rows whose visibility flag is false are skipped, and the header
                                // is written only before the first visible row: with three rows
                                // where the first is hidden, the header appears just before the
                                // second; if all are hidden, neither header nor entries appear.
                                if (IDH.GetBool(Col_FGVisible.ColumnName, AktRow))
                                {
                                    if (First)
                                    {
                                        IDH.AddParagraph(sB, "Gruppen:", FontStyle.Regular, _Color.Gray, EmptyRendering.INCLUDE_ADDEMPTYLINE);

                                        First = false;
                                    }

                                    IDH.Tab(sB);
                                    IDH.AddSingleText(sB, "+ ", FontStyle.Bold, _Color.Black);

                                    IDH.AddParagraph(sB, IDH.GetVal(Col_FGBezeichnung.ColumnName, AktRow), EmptyRendering.Zero);
                                }
                            }
                        }

                        _ = IDH.EndDoc(sB);
                    }
                    RtfDetailFremdZusaetze.Rtf = sB.ToString();

                    #endregion Zusatzdaten Rtf

                    #region Kontodaten Rtf

                    sB.Length = 0; // Clear;

                    if (ID != -1)
                    {
                        _ = IDH.StartDoc(sB, _Size.pt8, RtfDetailFremdKonto.Font.Name.ToString());

                        dt = new DataTable("FremdKonten");
                        dt = GetDataSet(DataSetKey_PersonenFremd).Tables[TableName_ZahlungsverkehrKonto];

                        // Rows gets every account row of the person; no sort column is passed, so
                        // they appear in the order Select returns them.
                        Rows = dt.Select(Col_ColumnName_PersonID + " = " + ID.ToString());

                        if (Rows.Length != 0)
                        {
                            foreach (DataRow AktRow in Rows)
                            {
                                IDH.AddParagraph(sB, IDH.GetVal(Col_FKBezeichnung.ColumnName, AktRow), FontStyle.Bold, EmptyRendering.Zero);
                                IDH.AddSingleText(sB, "KInh.:", FontStyle.Regular, _Color.Gray);
                                IDH.Tab(sB);

                                s1 = IDH.GetStr(Col_FKInhaber.ColumnName, AktRow);

                                // An empty holder falls back to the person's last name taken from
                                // drv.Row rather than from the account row.
                                if (string.IsNullOrEmpty(s1))
                                    IDH.AddParagraph(sB, IDH.GetVal(Col_FNachname.ColumnName, drv.Row), EmptyRendering.INCLUDE_ADDEMPTYLINE);
                                else
                                    IDH.AddParagraph(sB, s1, EmptyRendering.INCLUDE_ADDEMPTYLINE);

                                // Sort code, bank and account number are written for every account
                                // even when empty, while IBAN, BIC and mandate reference below
                                // appear only when non-empty.
                                IDH.AddSingleText(sB, "BLZ: ", FontStyle.Regular, _Color.Gray);
                                IDH.Tab(sB);
                                IDH.AddParagraph(sB, IDH.GetVal(Col_FKBLZ.ColumnName, AktRow), EmptyRendering.INCLUDE_ADDEMPTYLINE);

                                IDH.AddSingleText(sB, "Bank: ", FontStyle.Regular, _Color.Gray);
                                IDH.Tab(sB);
                                IDH.AddParagraph(sB, IDH.GetVal(Col_FKBank.ColumnName, AktRow), EmptyRendering.INCLUDE_ADDEMPTYLINE);

                                IDH.AddSingleText(sB, "Konto: ", FontStyle.Regular, _Color.Gray);
                                IDH.Tab(sB);
                                IDH.AddParagraph(sB, IDH.GetVal(Col_FKKonto.ColumnName, AktRow), EmptyRendering.INCLUDE_ADDEMPTYLINE);

                                s1 = IDH.GetStr(Col_FKIBAN.ColumnName, AktRow);

                                if (!string.IsNullOrEmpty(s1))
                                {
                                    IDH.AddSingleText(sB, "IBAN:", FontStyle.Regular, _Color.Gray);
                                    IDH.Tab(sB);
                                    IDH.AddParagraph(sB, s1, EmptyRendering.INCLUDE_ADDEMPTYLINE);
                                }

                                s1 = IDH.GetStr(Col_FKBIC.ColumnName, AktRow);

                                if (!string.IsNullOrEmpty(s1))
                                {
                                    IDH.AddSingleText(sB, "BIC:", FontStyle.Regular, _Color.Gray);
                                    IDH.Tab(sB);
                                    IDH.AddParagraph(sB, s1, EmptyRendering.INCLUDE_ADDEMPTYLINE);
                                }

                                s1 = IDH.GetStr(Col_FMandatsrefNr.ColumnName, AktRow);

                                if (!string.IsNullOrEmpty(s1))
                                {
                                    IDH.AddSingleText(sB, "Mand.-Nr.:", FontStyle.Regular, _Color.Gray);
                                    IDH.Tab(sB);
                                    IDH.AddParagraph(sB, s1, EmptyRendering.INCLUDE_ADDEMPTYLINE);
                                }

                                // One blank paragraph after each account keeps consecutive
                                // accounts apart.
                                IDH.AddParagraph(sB);
                            }
                        }

                        _ = IDH.EndDoc(sB);
                    }
                    RtfDetailFremdKonto.Rtf = sB.ToString();

                    #endregion Kontodaten Rtf

                    #region Bemerkung Rtf

                    sB.Length = 0; // Clear;

                    if (ID != -1)
                    {
                        _ = IDH.StartDoc(sB, _Size.pt8, RtfDetailFremdBemerkungen.Font.Name.ToString());

                        s = IDH.GetVal(Col_FBemerkung.ColumnName, drv.Row);

                        if (s.Length != 0)
                        {
                            // rgxLines splits the first entry of the remark result, and each
                            // resulting piece is written as its own paragraph.
                            sLines = rgxLines.Split(s[0]);

                            for (int k = 0; k < sLines.Length; k++)
                            {
                                IDH.AddParagraph(sB, sLines[k], EmptyRendering.INCLUDE_ADDEMPTYLINE);
                            }
                        }

                        // This blank paragraph is written unconditionally, also when there is no
                        // remark.
                        IDH.AddParagraph(sB);

                        s = IDH.GetVal(Col_FSuchnotiz.ColumnName, drv.Row);

                        // Only checks that GetVal returned at least one entry, not that its first
                        // entry has any characters.
                        if (s.Length != 0)
                        {
                            IDH.AddSingleText(sB, "Suchnotiz: ", FontStyle.Regular, _Color.Gray);
                            IDH.AddParagraph(sB, s, EmptyRendering.INCLUDE_ADDEMPTYLINE);
                        }

                        _ = IDH.EndDoc(sB);
                    }
                    RtfDetailFremdBemerkungen.Rtf = sB.ToString();
                    #endregion Bemerkung Rtf
                }
                finally
                {
                    // Resuming in the inner finally restarts layout before IsRefreshing is set
                    // back.
                    LPDetailStammdatenFremd.ResumeLayout();
                }
            }
            finally
            {
                // Restores the flag saved in Helper at the start, whether the method finished
                // normally or threw.
                IsRefreshing = Helper;
            }
        }
    }
}
