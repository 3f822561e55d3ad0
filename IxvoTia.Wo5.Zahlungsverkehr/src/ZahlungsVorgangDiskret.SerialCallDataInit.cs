/*
 * Prepares the discrete payment form for one record of a serial run and resets it between records.
 * SerialCallDataInit first returns WorkingDataSet to the snapshot held in SerialCallInitSet,
 * unless SerialCallIsTemplateSet says the form is still fresh. It then applies the constructor
 * presets and copies payee, amount, date and reference lines from the source row into the header
 * row and the detail table. Clearing the flag at the end makes the next call restore the snapshot
 * first, so every record starts from the same state. CustomSettings builds one color style and
 * applies it to the customer control and the form's groups, panels and fields.
 */
using System;
using System.Collections.Generic;
using System.Data;

using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.GUIBase;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.UserAccessRights;

namespace IxvoTia.Wo5.Zahlungsverkehr
{
    public sealed partial class ZahlungsVorgangDiskret : Wo5MaskOnlyInputWindow
    {
        #region SerialCallDataInit

        /// <summary>
        /// Fills the form from one source row in three ordered steps: restore the template, apply
        /// CtorPresets, then copy the source columns. The presets must come first because the print
        /// flags they set decide whether the amount and date are written in the copy loop.
        /// </summary>
        internal bool SerialCallDataInit(DataRow SourceRow)
        {

            // The first call can skip the restore if the form is still untouched. Every later call
            // sees the flag cleared below and resets the data first, so values and detail rows
            // from the previous record do not carry over.
            if (!SerialCallIsTemplateSet)
                SerialCallRestoreTemplate();

            //Ein prüfen welche Spalten in der Quell- und Zieltabelle verfügbar sind
            var ZQT_Spalten = DataColumnParser.GetMappingDictionary(SourceRow.Table);

            // Header data goes to the first row of the first table. This assumes the restored
            // template leaves at least one row there.
            var mZahlungsVorgang = WorkingDataSet.Tables[0];
            var mZahlung = mZahlungsVorgang.Rows[0];
            // These ordinals are looked up once here. They are read only inside the matching case
            // of the source loop, which runs only for columns the source table actually has.
            var ZQS_PersonFremd = ZQT_Spalten["Person(Fremd)"];

            var ZQS_Datum = ZQT_Spalten["Rechnungsdatum"];

            var mZahlungBetrag = ZQT_Spalten["Zahlungbetrag"];

            var mRechnungsNr = ZQT_Spalten["RechnungsNr"];
            var mKundenNr = ZQT_Spalten["KundenNr"];

            var mAnrede = ZQT_Spalten["Anrede"];
            var mTitel = ZQT_Spalten["Titel"];
            var mVorname = ZQT_Spalten["Vorname"];
            var mNachname = ZQT_Spalten["Nachname"];
            var mFirma = ZQT_Spalten["Firma"];
            var mZusatz1 = ZQT_Spalten["Zusatz1"];
            var mZusatz2 = ZQT_Spalten["Zusatz2"];
            var mStrasse = ZQT_Spalten["Strasse"];
            var mPLZ = ZQT_Spalten["PLZ"];
            var mOrt = ZQT_Spalten["Ort"];
            var mLand = ZQT_Spalten["Land"];

            //Die für den Request benötigten Spalten im Ziel

            //Ein mapping erstellen um schnelleren zugriff auf die einzelnen Spalten des gefüllten Requests zu haben
            var ZST_Spalten = DataColumnParser.GetMappingDictionary(mZahlungsVorgang);
            // This key of the payment header is copied into every detail row created below, which
            // links the reference lines to the header.
            DataColumn ETZahlungsverkehrVorgang = ZST_Spalten["ZahlungsverkehrVorgang"];

            //Das es sich um eine Diskrete Zahlung handelt,
            //sind nur folgende Informationen relevant

            //Sollen Drucken Optionen anliegen
            var DruckeDatum = false;
            // Both flags default to false. Without a preset, no amount and no date are written to
            // the form.
            var DruckeBetrag = false;
            //Sind die Drucken Optionen nicht hinterlegt dann ist der Default Wert anzuwenden

            var mVorgangDetail = WorkingDataSet.Tables["TZahlungsverkehrVorgangDetail"];
            // The detail table holds the reference lines, one row per line, ordered by
            // ZeilenNummer.
            var ZQT_VD_Spalten = DataColumnParser.GetMappingDictionary(mVorgangDetail);
            var VDZahlungsverkehrVorgang = ZQT_VD_Spalten["ZahlungsverkehrVorgang"];
            var VDVerwendungsZweck = ZQT_VD_Spalten["VerwendungsZweck"];
            var VDZeilenNummer = ZQT_VD_Spalten["ZeilenNummer"];

            // These hold the reference texts built in the source loop.
            var wert = string.Empty;
            var wert2 = string.Empty;

            // Sind maybe Customoptions aktiv dann greifen diese 
            if (CtorPresets != null)
            {
                // Keys other than those listed are ignored. The bank and account presets write to
                // columns that the source loop never touches, so they stay in place after the
                // copy.
                foreach (var Pair in CtorPresets)
                {
                    switch (Pair.Key)
                    {
                        case "DruckeDatum":
                            // Convert.ToBoolean accepts a bool or a string such as "true" or
                            // "false".
                            DruckeDatum = Convert.ToBoolean(Pair.Value);
                            break;
                        case "DruckeBetrag":
                            DruckeBetrag = Convert.ToBoolean(Pair.Value);
                            break;
                        case "EKontoInhaber":
                            mZahlung[ZST_Spalten["EKontoInhaber"]] = Pair.Value.ToString();
                            break;
                        case "ENachName":
                            mZahlung[ZST_Spalten["ENachName"]] = Pair.Value.ToString();
                            break;
                        case "EKonto":
                            mZahlung[ZST_Spalten["EKonto"]] = Pair.Value.ToString();
                            break;
                        case "EBLZ":
                            mZahlung[ZST_Spalten["EBLZ"]] = Pair.Value.ToString();
                            break;
                        case "EBank":
                            mZahlung[ZST_Spalten["EBank"]] = Pair.Value.ToString();
                            break;
                        case "EIBAN":
                            mZahlung[ZST_Spalten["EIBAN"]] = Pair.Value.ToString();
                            break;
                        case "EBIC":
                            mZahlung[ZST_Spalten["EBIC"]] = Pair.Value.ToString();
                            break;
                        case "FIBAN":
                            mZahlung[ZST_Spalten["FIBAN"]] = Pair.Value.ToString();
                            break;
                        case "FBIC":
                            mZahlung[ZST_Spalten["FBIC"]] = Pair.Value.ToString();
                            break;
                        case "EZahlungsverkehrKontoID":
                            // This preset key differs from the target column name. The value is
                            // stored as an int in the own-account column.
                            mZahlung[ZST_Spalten["ZahlungsverkehrKonto(Eigen)"]] = Convert.ToInt32(Pair.Value);
                            break;
                    }
                }
            }

            //Schleife um Zugriff auf den Request zu erhalten
            foreach (var Pair in ZQT_Spalten)
            {
                // Source columns that are not handled here are skipped. Each handled source column
                // is copied into its F-prefixed payee column or one of the special targets below.
                switch (Pair.Key)
                {
                    // This key is unqualified, like the other source keys.
                    case "Person(Fremd)":
                        mZahlung[ZST_Spalten["Person(Fremd)"]] = SourceRow[ZQS_PersonFremd.Ordinal];
                        break;

                    case "Zahlungbetrag":
                        // The amount is copied only when a preset enabled DruckeBetrag.
                        if (DruckeBetrag != true) break;
                        mZahlung[ZST_Spalten["Betrag"]] = SourceRow[mZahlungBetrag.Ordinal];
                        break;

                    case "Rechnungsdatum":
                        if (DruckeDatum != true) break;
                        // The source's Rechnungsdatum value is not copied. Its presence only
                        // triggers writing today's date, formatted with the current culture's
                        // short date pattern.
                        mZahlung[ZST_Spalten[FieldName_Datum]] = DateTime.Today.ToShortDateString();
                        break;

                    case "RechnungsNr":
                        // The check looks at the source value, so an empty invoice number adds no
                        // reference line. The invoice number goes on reference line 1 and the
                        // customer number on line 2.
                        wert2 = "Rechnungs-Nr.: " + SourceRow[mRechnungsNr.Ordinal];
                        // DBNull also yields an empty string from ToString, so a null invoice
                        // number adds no line either. For example, "4711" adds the row
                        // "Rechnungs-Nr.: 4711" with line number 1.
                        if (SourceRow[mRechnungsNr.Ordinal].ToString() != string.Empty)
                        {
                            //Den Datensatz erstellen, und die Werte einfügen
                            var row = mVorgangDetail.NewRow();
                            row[VDZahlungsverkehrVorgang.Ordinal] = mZahlungsVorgang.Rows[0][ETZahlungsverkehrVorgang.Ordinal];
                            row[VDVerwendungsZweck.Ordinal] = wert2;
                            row[VDZeilenNummer.Ordinal] = 1;
                            mVorgangDetail.Rows.Add(row);
                        }
                        break;

                     case "KundenNr":
                        wert = "Kunden-Nr.: " + SourceRow[mKundenNr.Ordinal];
                        if (SourceRow[mKundenNr.Ordinal].ToString() != string.Empty)
                        {
                            //Den Datensatz erstellen, und die Werte einfügen
                            var row = mVorgangDetail.NewRow();
                            row[VDZahlungsverkehrVorgang.Ordinal] = mZahlungsVorgang.Rows[0][ETZahlungsverkehrVorgang.Ordinal];
                            row[VDVerwendungsZweck.Ordinal] = wert;
                            row[VDZeilenNummer.Ordinal] = 2;
                            mVorgangDetail.Rows.Add(row);
                        }
                        break;

                    case "Anrede":
                        mZahlung[ZST_Spalten["FAnrede"]] = SourceRow[mAnrede.Ordinal];
                        break;

                    case "Titel":
                        mZahlung[ZST_Spalten["FTitel"]] = SourceRow[mTitel.Ordinal];
                        break;

                    case "Vorname":
                        mZahlung[ZST_Spalten["FVorName"]] = SourceRow[mVorname.Ordinal];
                        break;

                    case "Nachname":
                        mZahlung[ZST_Spalten["FNachName"]] = SourceRow[mNachname.Ordinal];
                        break;

                    case "Firma":
                        mZahlung[ZST_Spalten["FFirma"]] = SourceRow[mFirma.Ordinal];
                        break;

                    case "Zusatz1":
                        mZahlung[ZST_Spalten["FZusatz1"]] = SourceRow[mZusatz1.Ordinal];
                        break;

                    case "Zusatz2":
                        mZahlung[ZST_Spalten["FZusatz2"]] = SourceRow[mZusatz2.Ordinal];
                        break;

                    case "Strasse":
                        mZahlung[ZST_Spalten["FStrasse"]] = SourceRow[mStrasse.Ordinal];
                        break;

                    case "PLZ":
                        mZahlung[ZST_Spalten["FPLZ"]] = SourceRow[mPLZ.Ordinal];
                        break;

                    case "Ort":
                        mZahlung[ZST_Spalten["FOrt"]] = SourceRow[mOrt.Ordinal];
                        break;

                    case "Land":
                        mZahlung[ZST_Spalten["FLand"]] = SourceRow[mLand.Ordinal];
                        break;
                }
            }

            // Clearing the flag forces SerialCallRestoreTemplate on the next call.
            SerialCallIsTemplateSet = false;
            return true;
        }

        /// <summary>
        /// Copies SerialCallInitSet back into WorkingDataSet row by row, pairing tables by index
        /// and rows by position. It also rebuilds each row's state so that only rows that were
        /// Added in the template count as new. This assumes the working set has at least as many
        /// tables as the template.
        /// </summary>
        private void SerialCallRestoreTemplate()
        {
            var cn = WorkingDataSet.EnforceConstraints;
            // Constraints and load mode are suspended so that rows may pass through interim states
            // while values are overwritten. The finally block restores both even if copying fails.
            WorkingDataSet.EnforceConstraints = false;
            foreach (DataTable t in WorkingDataSet.Tables) t.BeginLoadData();
            try
            {
                for (var tbl = 0; tbl < SerialCallInitSet.Tables.Count; tbl++)
                {
                    var s = SerialCallInitSet.Tables[tbl];
                    var d = WorkingDataSet.Tables[tbl];

                    var nLoop = Math.Min(s.Rows.Count, d.Rows.Count);
                    for (var r = 0; r < nLoop; r++)
                    {
                        var sr = s.Rows[r];
                        var dr = d.Rows[r];
                        switch (dr.RowState)
                        {
                            case DataRowState.Added:
                                // Accepting first makes the row Unchanged. The copy then marks it
                                // Modified, and the second AcceptChanges settles it as Unchanged.
                                dr.AcceptChanges();
                                dr.ItemArray = sr.ItemArray;
                                dr.AcceptChanges();
                                break;
                            case DataRowState.Deleted:
                                // A Deleted row cannot take new values, so the deletion is undone
                                // first.
                                dr.RejectChanges();
                                dr.ItemArray = sr.ItemArray;
                                dr.AcceptChanges();
                                break;
                            case DataRowState.Modified:
                                dr.ItemArray = sr.ItemArray;
                                dr.AcceptChanges();
                                break;
                            case DataRowState.Unchanged:
                                dr.ItemArray = sr.ItemArray;
                                dr.AcceptChanges();
                                break;
                            default:
                                // A Detached row is left alone and also skips the SetAdded step
                                // below.
                                continue;
                        }
                        // At this point the row is Unchanged, which SetAdded requires. This
                        // restores the template's Added state, so a later save still inserts the
                        // row.
                        if (sr.RowState == DataRowState.Added)
                            dr.SetAdded();

                    }
                    if (s.Rows.Count > nLoop)
                    {
                        for (var r = nLoop; r < s.Rows.Count; r++)
                        {
                            var sr = s.Rows[r];
                            // Rows.Add creates an Added row. Only template rows that were
                            // Unchanged are accepted, and every other state stays Added.
                            var dr = d.Rows.Add(sr.ItemArray);
                            if (sr.RowState == DataRowState.Unchanged)
                                dr.AcceptChanges();

                        }
                    }
                    else
                    {
                        // Surplus working rows are collected first and removed afterwards, because
                        // removing while iterating by index would shift the remaining rows.
                        // Rows.Remove drops them entirely instead of marking them Deleted, so no
                        // delete is recorded.
                        var removes = new System.Collections.Generic.Stack<DataRow>();
                        for (var r = nLoop; r < d.Rows.Count; r++)
                        {
                            removes.Push(d.Rows[r]);
                        }
                        while (removes.Count > 0)
                        {
                            d.Rows.Remove(removes.Pop());
                        }
                    }
                }
            }
            finally
            {
                foreach (DataTable t in WorkingDataSet.Tables) t.EndLoadData();
                // Setting EnforceConstraints back to true makes the DataSet check its constraints
                // again. That check fails if the restored data breaks them.
                WorkingDataSet.EnforceConstraints = cn;
            }
        }

        #endregion

        /// <summary>
        /// This Event is throw by the GUI in the parent Window (all other subwindows to raise
        /// the setting of the Context information to this windows in the context bar.        
        /// </summary>
        protected override void OnContextInformation(object sender, OKInfoEventArgs e)
        {
            // This only forwards to the base handler.
            base.OnContextInformation(sender, e);
        }

        private void AttachContextInfos()
        {
        }


        #region CustomSettings
        protected override void CustomSettings()
        {
            base.CustomSettings();

            // A new style object is built on each call and then shared by the customer control and
            // all styled controls below.
            PCS = new PluginColorStyle(PluginColor);

            Kunde.PCS = PCS;
            //Style setzen
            StyleHelper.ActiveStyle(this.DGVVZweck, PCS);

            StyleHelper.ActiveStyle(HGrpEigeneDaten, PCS);
            StyleHelper.ActiveStyle(HGrpKundenDaten, PCS);
            StyleHelper.ActiveStyle(HGrpZADaten, PCS);

            StyleHelper.ActiveStyle(this.PanelUebEigUebNN, PCS);
            StyleHelper.ActiveStyle(this.PanelScheckeinVScheck, PCS);

            StyleHelper.ActiveStyle(this.Bemerkung, PCS);
            StyleHelper.ActiveStyle(this.VZweck2, PCS);
            StyleHelper.ActiveStyle(this.Stueck, PCS);
            StyleHelper.ActiveStyle(this.VZweck1, PCS);
            StyleHelper.ActiveStyle(this.Gedruckt, PCS);

            // These are the own-account, cheque and amount fields of the form, all styled with the
            // same object.
            StyleHelper.ActiveStyle(this.EKontonummer, PCS);
            StyleHelper.ActiveStyle(this.EBank, PCS);
            StyleHelper.ActiveStyle(this.EBLZ, PCS);
            StyleHelper.ActiveStyle(this.ENachName, PCS);
            StyleHelper.ActiveStyle(this.EScheckEinreicherSchluesselNr, PCS);
            StyleHelper.ActiveStyle(this.EVScheckNr, PCS);
            StyleHelper.ActiveStyle(this.EKontoInhaber, PCS);
            StyleHelper.ActiveStyle(this.EIBAN, PCS);
            StyleHelper.ActiveStyle(this.EBIC, PCS);
            StyleHelper.ActiveStyle(this.Valuta, PCS);
            StyleHelper.ActiveStyle(this.Datum, PCS);
            StyleHelper.ActiveStyle(this.Betrag, PCS);
            StyleHelper.ActiveStyle(this.NNBetrag, PCS);
            StyleHelper.ActiveStyle(this.Scheckbetrag, PCS);
            StyleHelper.ActiveStyle(this.EigenesKonto, PCS);
        }
        #endregion
    }
}
