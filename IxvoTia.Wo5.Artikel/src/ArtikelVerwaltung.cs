/*
 * Builds the read-only rich-text detail panes for the selected article and keeps the on-demand
 * detail refresh wired to the grids' selection. FinishInitDefault and UnbindForReninitialization
 * attach and detach UpdateOnDemandDetailDataHandler on the BindingSource behind the article and
 * vehicle grids, so a change of the current row can trigger a detail update. The two refresh
 * methods read the article row and its related rows (purchase data, sale prices, group
 * assignments) from the "Artikel" DataSet. They build RTF text in the shared StringBuilders sB and
 * sBTemp through IDH and assign it to the panel's RTF boxes. Both set IsRefreshing for the
 * duration of the work, restore its previous value afterwards, and suspend their panel's layout
 * while the boxes are written.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Constants;



namespace IxvoTia.Wo5.Artikel {
    #region Verwaltung
    public sealed partial class ArtikelVerwaltung : Wo5MasterDetailFiltered {

        /// <summary>
        /// Runs the base initialization first and then subscribes to the current-item change of the
        /// grid that belongs to the given dataset key; any other key gets only the base behavior,
        /// and the base result is returned unchanged.
        /// </summary>
        protected override bool FinishInitDefault(string DataSetKey,
                                                  bool IsDataSetOnDemand) {
            bool bret;

            bret = base.FinishInitDefault(DataSetKey,
                                          IsDataSetOnDemand);

            switch (DataSetKey) {
                // A grid without a data source has nothing to subscribe to. Otherwise the
                // DataSource is cast to BindingSource and the handler is removed before it is
                // added, so repeated initialization of the same dataset still leaves exactly one
                // subscription instead of one per call.
                case "Artikel":
                    if (DGVMainArtikel.DataSource == null)
                        break;
                    ((BindingSource)DGVMainArtikel.DataSource).CurrentItemChanged -= UpdateOnDemandDetailDataHandler;
                    ((BindingSource)DGVMainArtikel.DataSource).CurrentItemChanged += UpdateOnDemandDetailDataHandler;
                    break;
                // Same remove-then-add pattern for the vehicle grid, written with an inverted null
                // check.
                case "Fahrzeug":
                    if (DGVMainFahrzeuge.DataSource != null) {
                        ((BindingSource)DGVMainFahrzeuge.DataSource).CurrentItemChanged -= UpdateOnDemandDetailDataHandler;
                        ((BindingSource)DGVMainFahrzeuge.DataSource).CurrentItemChanged += UpdateOnDemandDetailDataHandler;
                    }
                    break;
            }

            return bret;
        }

        /// <summary>
        /// Mirrors FinishInitDefault. The handler is detached from the current BindingSource before
        /// the base unbinds the dataset, so the old source no longer calls it. Removing a handler
        /// that was never added has no effect in .NET.
        /// </summary>
        protected override bool UnbindForReninitialization(string DataSetKey) {
            switch (DataSetKey) {
                case "Artikel":
                    if (DGVMainArtikel.DataSource == null)
                        break;
                    ((BindingSource)DGVMainArtikel.DataSource).CurrentItemChanged -= UpdateOnDemandDetailDataHandler;
                    break;
                case "Fahrzeug":
                    if (DGVMainFahrzeuge.DataSource != null)
                        ((BindingSource)DGVMainFahrzeuge.DataSource).CurrentItemChanged -= UpdateOnDemandDetailDataHandler;
                    break;
            }
            return base.UnbindForReninitialization(DataSetKey);
        }




        /// <summary>
        /// Fills four RTF boxes for the article with this ID: description, purchase data, sale
        /// prices and extras. With ID -1 nothing is appended, so each box receives an empty string
        /// and the previous article's text is cleared; drv is only read when ID is not -1.
        /// </summary>
        private void RefreshDetailDetailsAndAttach(DataRowView drv,
                                                   int ID) {
            string vsTemp;
            decimal deciTemp;
            double dblTemp;
            bool Had = false;

            // The previous flag value is kept so the outer finally can restore it; IsRefreshing is
            // reset even when building the text throws.
            WasRefreshing = IsRefreshing;
            IsRefreshing = true;
            try {
                // Layout fuer schnellere Performance aussetzen
                LPDetail.SuspendLayout();
                // The inner try makes sure ResumeLayout runs for every exit path once
                // SuspendLayout has been called.
                try {
                    // sB is a field reused for every pane, so it must be emptied before each new
                    // document.
                    sB.Length = 0; // Reset StringBuilder

                    if (ID != -1) {
                        IDH.StartDoc(sB,
                                     _Size.SIZE14,
                                     RtfDetailBeschreibung.Font.Name.ToString());

                        s = IDH.GetVal(Col_Bezeichnung.ColumnName, drv.Row);
                        if (s.Length > 0) {
                            // The first element of the description value is split into lines by
                            // rgxLines, and each line becomes its own paragraph; a two-line
                            // description yields two paragraphs.
                            sLines = rgxLines.Split(s[0]);
                            for (int i = 0; i < sLines.Length; i++)
                                IDH.AddParagraph(sB,
                                                 sLines[i],
                                                 FontStyle.Regular);
                        }
                        IDH.EndDoc(sB);
                    }
                    RtfDetailBeschreibung.Rtf = sB.ToString();

                    sB.Length = 0; // Reset StringBuilder
                    // Purchase and sale panes are built in the same pass: sB collects the purchase
                    // text and sBTemp the sale text, because the fixed surcharge read from each
                    // purchase row belongs to the sale pane.
                    sBTemp.Remove(0, sBTemp.Length); // Reset StringBuilder

                    if (ID != -1) {
                        string vsCurrencyFormat;

                        // The decimal-places column is read as a double and converted through its
                        // string form to Int16; a stored 2 gives "2" and then 2, which selects the
                        // currency format used for every price in both panes.
                        dblTemp = IDH.GetDouble(Col_Nachkommastellen.ColumnName, drv.Row);
                        vsCurrencyFormat = FloatFormatHelpers.GetCurrencyFormat(Convert.ToInt16(dblTemp.ToString()),
                                                                                SettingsManager.GetSettings(false));

                        // Each document is started with the font of the box it will be shown in.
                        IDH.StartDoc(sB,
                                     _Size.SIZE14,
                                     RtfDetailEinkauf.Font.Name.ToString());
                        IDH.StartDoc(sBTemp,
                                     _Size.SIZE14,
                                     RtfDetailVerkauf.Font.Name.ToString());

                        // Bestellnummer und EK hingegen von ArtikelEinkauf holen
                        dt = new DataTable("Einkauf");
                        dt = ((DataSet)GetDataSet("Artikel")).Tables[TableName_ArtikelEinkauf];

                        // The filter string joins the article-ID column name with the integer ID,
                        // for example the column name followed by " = 42". No sort is given, so
                        // purchase rows come in table order.
                        Rows = dt.Select(Col_ColumnName_ArtikelID + " = " + ID.ToString());
                        if (Rows.Length > 0) {
                            // Every purchase row appends its own block, so an article with several
                            // purchase rows shows the blocks one after another in the same box.
                            foreach (DataRow row in Rows) {
                                s = IDH.GetVal(Col_LArtikelNummer.ColumnName, row);
                                if (s.Length > 0) {
                                    IDH.AddSingleText(sB,
                                                      "BestellNr.: ",
                                                      FontStyle.Regular,
                                                      _Color.Blue);
                                    IDH.Tab(sB, 1);
                                    IDH.AddParagraph(sB, s);
                                }

                                dblTemp = IDH.GetDouble(Col_NettoEK.ColumnName, row);
                                vsTemp = dblTemp.ToString(vsCurrencyFormat);
                                if (vsTemp.Length > 0) {
                                    IDH.AddSingleText(sB,
                                                      "EK (Netto): ",
                                                      FontStyle.Regular,
                                                      _Color.Blue);
                                    IDH.Tab(sB, 1);
                                    IDH.AddParagraph(sB,
                                                     vsTemp,
                                                     FontStyle.Bold);
                                }
                                // The supplier block is written only when a supplier is linked.
                                // The EmptyRendering.Zero lines below drop address parts that are
                                // empty, so they leave no blank lines.
                                if (IDH.GetInt(Col_LPersonID.ColumnName, row) > 0) {
                                    // An empty paragraph separates the supplier address from the
                                    // order number and net purchase price above it.
                                    IDH.AddParagraph(sB);
                                    IDH.AddParagraph(sB,
                                                     "Lieferant:",
                                                     FontStyle.Regular,
                                                     _Color.Blue);
                                    IDH.AddParagraph(sB,
                                                     IDH.GetVal(Col_LFirma.ColumnName, row),
                                                     FontStyle.Bold,
                                                     EmptyRendering.Zero);
                                    // Salutation, title and first name are read together and
                                    // written as one paragraph.
                                    IDH.AddParagraph(sB,
                                                     IDH.GetVal(new string[] { Col_LAnrede.ColumnName, Col_LTitel.ColumnName, Col_LVorname.ColumnName }, row),
                                                     EmptyRendering.Zero);
                                    IDH.AddParagraph(sB,
                                                     IDH.GetVal(Col_LNachname.ColumnName, row),
                                                     FontStyle.Regular,
                                                     EmptyRendering.Zero);
                                    IDH.AddParagraph(sB,
                                                     IDH.GetVal(Col_LZusatz1.ColumnName, row),
                                                     EmptyRendering.Zero);
                                    IDH.AddParagraph(sB,
                                                     IDH.GetVal(Col_LZusatz2.ColumnName, row),
                                                     EmptyRendering.Zero);
                                    IDH.AddParagraph(sB,
                                                     IDH.GetVal(Col_LStrasse.ColumnName, row),
                                                     EmptyRendering.Zero);
                                    IDH.AddParagraph(sB,
                                                     IDH.GetVal(new string[] { Col_LLand.ColumnName, Col_LPLZ.ColumnName, Col_LOrt.ColumnName }, row),
                                                     EmptyRendering.Zero);
                                }

                                // The fixed surcharge is formatted with the article's currency
                                // format and written to the sale pane, not the purchase pane.
                                s = IDH.GetVal(Col_Marge.ColumnName, row);
                                dblTemp = IDH.GetDouble(Col_Marge.ColumnName, row);
                                vsTemp = dblTemp.ToString(vsCurrencyFormat);
                                if (vsTemp.Length > 0) {
                                    IDH.AddSingleText(sBTemp,
                                                      "fester Aufschlag: ",
                                                      FontStyle.Regular,
                                                      _Color.Blue);
                                    IDH.AddParagraph(sBTemp,
                                                     vsTemp);
                                }
                            }
                        }

                        // jetzt die Verkaufspreise
                        dt = new DataTable("VKs");
                        dt = ((DataSet)GetDataSet("Artikel")).Tables[TableName_ArtikelPreisVK];

                        // Sale price rows are sorted by the price group column, so the list
                        // appears in price group order.
                        Rows = dt.Select(Col_ColumnName_ArtikelID + " = " + ID.ToString(),
                                         Col_Preisgruppe.ColumnName);
                        if (Rows.Length > 0) {
                            // NotHad makes the column heading appear only once, before the first
                            // price row.
                            bool NotHad = true;

                            vsTemp = string.Empty;
                            foreach (DataRow row in Rows) {
                                if (NotHad) {
                                    IDH.AddParagraph(sBTemp);
                                    IDH.AddSingleText(sBTemp,
                                                      "Preisgr: ",
                                                      FontStyle.Regular,
                                                      _Color.Blue);
                                    IDH.Tab(sBTemp, 1);
                                    IDH.AddSingleText(sBTemp,
                                                      "VK (Netto - Brutto): ",
                                                      FontStyle.Regular,
                                                      _Color.Blue);
                                    // vsTemp was set to empty just before the loop, so this call
                                    // only closes the heading line.
                                    IDH.AddParagraph(sBTemp,
                                                     vsTemp);
                                    NotHad = false;
                                    // Had set here is cleared again before the extras box is
                                    // built.
                                    Had = true;
                                }

                                // Each price row becomes one line of group name, two tabs, net
                                // price, " - " and gross price; for example net 10 and gross 11.9
                                // with a two-decimal format give "10.00 - 11.90", with the decimal
                                // separator set by the culture.
                                vsTemp = IDH.GetStr(Col_Preisgruppe.ColumnName, row);
                                if (vsTemp.Length > 0)
                                    IDH.AddSingleText(sBTemp,
                                                      vsTemp);
                                IDH.Tab(sBTemp, 2);
                                dblTemp = IDH.GetDouble(Col_NettoVK.ColumnName, row);
                                vsTemp = dblTemp.ToString(vsCurrencyFormat);
                                IDH.AddSingleText(sBTemp,
                                                  vsTemp);
                                IDH.AddSingleText(sBTemp,
                                                  " - ");

                                dblTemp = IDH.GetDouble(Col_BruttoVK.ColumnName, row);
                                vsTemp = dblTemp.ToString(vsCurrencyFormat);
                                IDH.AddParagraph(sBTemp,
                                                 vsTemp,
                                                 EmptyRendering.Zero);
                            }
                        }
                        // Both documents are closed only when they were started; for ID -1 both
                        // builders stay empty.
                        IDH.EndDoc(sB);
                        IDH.EndDoc(sBTemp);
                    }
                    // sBTemp is assigned before sB is reset. It is not cleared here and is next
                    // emptied at the start of the following call.
                    RtfDetailVerkauf.Rtf = sBTemp.ToString();
                    RtfDetailEinkauf.Rtf = sB.ToString();

                    sB.Length = 0; // Reset StringBuilder

                    if (ID != -1) {
                        IDH.StartDoc(sB,
                                     _Size.SIZE14,
                                     RtfDetailZusaetze.Font.Name.ToString());

                        // Gruppen
                        Had = false;
                        // From here, Had records whether the section just written produced output,
                        // so a blank separator paragraph follows only sections that are not empty.
                        dt = new DataTable("Gruppen");
                        dt = ((DataSet)GetDataSet("Artikel")).Tables[TableName_ArtikelGruppenZuordnung];

                        Rows = dt.Select(Col_ColumnName_ArtikelID + " = " + ID.ToString(),
                                         Col_GBezeichnung.ColumnName);
                        if (Rows.Length > 0) {
                            bool NotHad = true;

                            foreach (DataRow row in Rows) {
                                // Only groups flagged visible are listed, and the heading is
                                // written with the first visible one; an article whose groups are
                                // all hidden shows no group heading.
                                if (IDH.GetBool(Col_GVisible.ColumnName, row)) {
                                    if (NotHad) {
                                        IDH.AddParagraph(sB,
                                                         "Gruppen:",
                                                         FontStyle.Regular,
                                                         _Color.Blue);
                                        NotHad = false;
                                        Had = true;
                                    }
                                    IDH.Tab(sB, 1);
                                    IDH.AddSingleText(sB, "+ ", FontStyle.Bold);
                                    IDH.AddParagraph(sB,
                                                     IDH.GetVal(Col_GBezeichnung.ColumnName, row),
                                                     EmptyRendering.Zero);
                                }
                            }
                        }
                        if (Had)
                            IDH.AddParagraph(sB);
                        Had = false;

                        // EANCode
                        s = IDH.GetVal(Col_EANCode.ColumnName, drv.Row);
                        // EAN code and matchcode each appear only when the value is not empty, and
                        // either one sets Had for the separator below.
                        if (s.Length > 0) {
                            IDH.AddSingleText(sB,
                                              "EAN Code: ",
                                              FontStyle.Regular,
                                              _Color.Blue);
                            IDH.Tab(sB, 1);
                            IDH.AddParagraph(sB, s);
                            Had = true;
                        }

                        // Matchcode
                        s = IDH.GetVal(Col_Matchcode.ColumnName, drv.Row);
                        if (s.Length > 0) {
                            IDH.AddSingleText(sB,
                                              "Matchcode: ",
                                              FontStyle.Regular,
                                              _Color.Blue);
                            IDH.Tab(sB, 1);
                            IDH.AddParagraph(sB, s);
                            Had = true;
                        }
                        // These locals are separate from the price block's variables of the same
                        // name. The currency format here comes from the global short currency
                        // setting rather than from the article's decimal places, and it is used to
                        // format the dimensions.
                        string vsCurrencyFormat, vsWeightlFormat;

                        vsCurrencyFormat = (string)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Format_CurrencyShort);
                        vsWeightlFormat = (string)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Format_Weight_Kg);
                        // The blank separator is added only when an EAN code or matchcode was
                        // written.
                        if (Had)
                            IDH.AddParagraph(sB, string.Empty);// wir trennen die Daten
                        Had = false;
                        // Gewicht
                        deciTemp = IDH.GetDecimal(Col_Gewicht.ColumnName, drv.Row);
                        // A weight of zero or less is left out. Breadth, height and depth below
                        // follow the same rule, so an article without measurements adds nothing
                        // after the codes.
                        if (deciTemp > 0)
                        {
                            vsTemp = deciTemp.ToString(vsWeightlFormat);
                            IDH.AddSingleText(sB,
                                              "Gewicht: ",
                                              FontStyle.Regular,
                                              _Color.Blue);
                            IDH.Tab(sB, 1);
                            IDH.AddParagraph(sB, vsTemp);
                        }
                        // Breite
                        dblTemp = IDH.GetDouble(Col_Breite.ColumnName, drv.Row);
                        if (dblTemp > 0)
                        {
                            vsTemp = dblTemp.ToString(vsCurrencyFormat);
                            IDH.AddSingleText(sB,
                                              "Breite: ",
                                              FontStyle.Regular,
                                              _Color.Blue);
                            // The dimension labels use two tabs, while the weight label uses one.
                            IDH.Tab(sB, 2);
                            IDH.AddParagraph(sB, vsTemp);
                        }
                        // Höhe
                        dblTemp = IDH.GetDouble(Col_Hoehe.ColumnName, drv.Row);
                        if (dblTemp > 0)
                        {
                            vsTemp = dblTemp.ToString(vsCurrencyFormat);
                            IDH.AddSingleText(sB,
                                              "Höhe: ",
                                              FontStyle.Regular,
                                              _Color.Blue);
                            IDH.Tab(sB, 2);
                            IDH.AddParagraph(sB, vsTemp);
                        }
                        // Tiefe
                        dblTemp = IDH.GetDouble(Col_Tiefe.ColumnName, drv.Row);
                        if (dblTemp > 0)
                        {
                            vsTemp = dblTemp.ToString(vsCurrencyFormat);
                            IDH.AddSingleText(sB,
                                              "Tiefe: ",
                                              FontStyle.Regular,
                                              _Color.Blue);
                            IDH.Tab(sB, 2);
                            IDH.AddParagraph(sB, vsTemp);
                        }
                        IDH.EndDoc(sB);
                    }
                    // This is the last box filled; with ID -1 it receives the empty builder.
                    RtfDetailZusaetze.Rtf = sB.ToString();
                } finally {
                    // Runs even when building the text throws, so the panel never stays with
                    // layout suspended.
                    LPDetail.ResumeLayout();
                }
            } finally {
                // Restores the value saved on entry instead of clearing the flag, so a caller that
                // was already refreshing keeps its state.
                IsRefreshing = WasRefreshing;
            }
        }

        /// <summary>
        /// Fills the free-text tab: the description box and a box listing group memberships, using
        /// the same ID -1 convention, so both boxes are cleared when no article is selected.
        /// </summary>
        private void RefreshDetailFreitextAndAttach(DataRowView drv,
                                                    int ID) {
            WasRefreshing = IsRefreshing;

            IsRefreshing = true;
            try {
                // Layout fuer schnellere Performance aussetzen
                LPText.SuspendLayout();
                try {
                    sB.Length = 0; // Reset StringBuilder

                    // This follows the same steps as the description pane in
                    // RefreshDetailDetailsAndAttach, but writes to the free-text tab's box.
                    if (ID != -1) {
                        IDH.StartDoc(sB,
                                     _Size.SIZE14,
                                     RtfDetailTextBeschreibung.Font.Name.ToString());

                        s = IDH.GetVal(Col_Bezeichnung.ColumnName, drv.Row);
                        if (s.Length > 0) {
                            // Each line of the first description value becomes its own paragraph,
                            // as on the detail pane.
                            sLines = rgxLines.Split(s[0]);
                            for (int i = 0; i < sLines.Length; i++)
                                IDH.AddParagraph(sB,
                                                 sLines[i],
                                                 FontStyle.Regular);
                        }
                        IDH.EndDoc(sB);
                    }
                    RtfDetailTextBeschreibung.Rtf = sB.ToString();

                    sB.Length = 0; // Reset StringBuilder

                    if (ID != -1) {
                        IDH.StartDoc(sB,
                                     _Size.SIZE14,
                                     RtfDetailTextZusaetze.Font.Name.ToString());

                        dt = new DataTable("Gruppen");
                        dt = ((DataSet)GetDataSet("Artikel")).Tables[TableName_ArtikelGruppenZuordnung];

                        Rows = dt.Select(Col_ColumnName_ArtikelID + " = " + ID.ToString(),
                                         Col_GBezeichnung.ColumnName);
                        // Unlike the extras pane, the heading depends only on whether any group
                        // rows exist. An article whose groups are all hidden shows the heading
                        // with no entries below it.
                        if (Rows.Length > 0) {
                            IDH.AddParagraph(sB,
                                             "Gruppenzugehörigkeit:",
                                             FontStyle.Regular,
                                             _Color.Blue);
                            foreach (DataRow row in Rows) {
                                // Only visible groups are written, one per line, sorted by group
                                // name through the Select call above.
                                if (IDH.GetBool(Col_GVisible.ColumnName, row))
                                    IDH.AddParagraph(sB,
                                                     IDH.GetVal(Col_GBezeichnung.ColumnName, row),
                                                     EmptyRendering.Zero);
                            }
                        }
                        IDH.EndDoc(sB);
                    }
                    // With ID -1 the builder was reset and left empty, so the box is cleared.
                    RtfDetailTextZusaetze.Rtf = sB.ToString();
                } finally {
                    // Resumes the text panel's layout even when building the text throws.
                    LPText.ResumeLayout();
                }
            } finally {
                // Restores the refresh flag saved on entry, as in the detail method.
                IsRefreshing = WasRefreshing;
            }
        }
    }
    #endregion Verwaltung
}
