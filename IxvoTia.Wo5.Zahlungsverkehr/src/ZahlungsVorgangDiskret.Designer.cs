namespace IxvoTia.Wo5.Zahlungsverkehr
{
    using System;
    using static IxvoTia.OfficeKit.UserAccessRights;
    using System.Data;
    using System.Windows.Forms;
    using IxvoTia.OfficeKit.DataBase.DataTableTyping;
    using IxvoTia.OfficeKit.Krypton.Toolkit;
    using IxvoTia.OfficeKit.Plugin;
    using IxvoTia.OfficeKit.Plugin.Communication;
    using IxvoTia.OfficeKit.Printing;
    using IxvoTia.OfficeKit.Shared;
    using IxvoTia.Wo5.Constants;
    using IxvoTia.Wo5.GUITools;
    using IxvoTia.OfficeKit.GUIBase.BaseForms;

    /// <summary>
    /// Plugin zum Eingeben von Zahlungsverkehr
    /// </summary>
    public sealed partial class ZahlungsVorgangDiskret : Wo5MaskOnlyInputWindow
    {
        private string GetBetragInWorten(decimal Betrag)
        {
            long BetragL = 0;
            System.Text.StringBuilder BetragW = new System.Text.StringBuilder();
            string BetragS = string.Empty;
            BetragL = (long)Betrag;
            BetragS = BetragL.ToString();
            BetragW.Append("***");
            if (BetragS.Length > 0)
            {
                for (int i = 0; i < BetragS.Length; i++)
                {

                    char Zeichen = BetragS[i];
                    string s = Zeichen.ToString();
                    if (s != null)
                    {
                        if (s.Length == 1)
                        {
                            Zeichen = s[0];
                            switch (Zeichen)
                            {
                                case '0': BetragW.Append("null"); break;
                                case '1': BetragW.Append("eins"); break;
                                case '2': BetragW.Append("zwei"); break;
                                case '3': BetragW.Append("drei"); break;
                                case '4': BetragW.Append("vier"); break;
                                case '5': BetragW.Append("fünf"); break;
                                case '6': BetragW.Append("sechs"); break;
                                case '7': BetragW.Append("sieben"); break;
                                case '8': BetragW.Append("acht"); break;
                                case '9': BetragW.Append("neun"); break;
                                default: break;
                            }
                        }
                    }
                    BetragW.Append("*");
                }
            }
            else
            {
                BetragW.Append("null");
            }
            BetragW.Append("***");
            return BetragW.ToString();
        }
        private string GetOCR(decimal Betrag, string VScheckNr, string EKonto, string EBLZ)
        {
            string sOCR = string.Empty;

            if ((EKonto.Length == 0) || (EBLZ.Length == 0))
                return sOCR;
            decimal VS = Convert.ToDecimal(VScheckNr);
            decimal KN = Convert.ToDecimal(EKonto.Replace(" ", ""));
            decimal BLZ = Convert.ToDecimal(EBLZ.Replace(" ", ""));
            sOCR = string.Format("{0:0000000000000}s {1:0000000000}h {2:00000000000}y {3:00000000}s 01h", VS, KN, Betrag * 100, BLZ);
            return sOCR;
        }

        private string GetOCR_IBAN(decimal Betrag, string VScheckNr, string EIBAN, string EBIC)
        {
            string sOCR = string.Empty;

            if ((EIBAN.Length == 0) || (EBIC.Length == 0))
                return sOCR;
            decimal VS = Convert.ToDecimal(VScheckNr);
            string KN = EIBAN.Replace(" ", "");
            string BLZ = EBIC.Replace(" ", "");

            string chr193 = (Convert.ToChar(193)).ToString();
            string chr194 = (Convert.ToChar(194)).ToString();
            string chr195 = (Convert.ToChar(195)).ToString();
            sOCR = string.Format("{0:0000000000000}" + chr195 + " {1:0000000000000000000000}" + chr193 + " {2:00000000000}" + chr194 + " BC" + chr193 + "", VS, KN, Betrag * 100);
            return sOCR;
        }


        private void EditNNBetrag_Click(object sender, EventArgs e)
        {
            MessageBox.Show("NNBetrag Fenster aufrufen");
        }

        private void EigenesKonto_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!EigenesKonto.Enabled)
                return;

            DataTable KontenTabelle = new DataTable("TZahlungsverkehrKonto_Temp");
            KontenTabelle = (DataTable)((DataSet)this.WorkingDataSet).Tables["TZahlungsverkehrKonto"];

            if (KontenTabelle != null)
            {
                if (KontenTabelle.Rows.Count > 0)
                {
                    DataColumnParser.ColumnMappingDictionary mapping = DataColumnParser.GetMappingDictionary(KontenTabelle);
                    DataRowView AktuellesKonto = (DataRowView)this.EigenesKonto.SelectedItem;
                    if (AktuellesKonto != null)
                    {
                        DataColumn dcInhaber = mapping["Inhaber"];
                        DataColumn dcNachName = mapping["NachName"];
                        DataColumn dcBLZ = mapping["BLZ"];
                        DataColumn dcKto = mapping["Konto"];
                        DataColumn dcBank = mapping["Bank"];
                        DataColumn dcVSchecknr = null;
                        DataColumn dcIBAN = null;
                        DataColumn dcBIC = null;
                        DataColumn dcSN = null;

                        switch (this.ConfigIdF)
                        {
                            case "Verrechnungsscheck":
                                dcVSchecknr = mapping[FieldName_VScheckNr];
                                dcIBAN = mapping["IBAN"];
                                EIBAN.Text = AktuellesKonto.Row[dcIBAN].ToString();
                                dcBIC = mapping["BIC"];
                                EBIC.Text = AktuellesKonto.Row[dcBIC].ToString();
                                break;
                            case "SEPA-Überweisung":
                            case "SEPA-Eigenüberweisung":
                                dcIBAN = mapping["IBAN"];
                                EIBAN.Text = AktuellesKonto.Row[dcIBAN].ToString();
                                dcBIC = mapping["BIC"];
                                EBIC.Text = AktuellesKonto.Row[dcBIC].ToString();
                                break;
                            case "Scheckeinreicher":
                                dcSN = mapping["ScheckEinreicherSchlüsselNr"];
                                EScheckEinreicherSchluesselNr.Text = AktuellesKonto.Row[dcSN].ToString();
                                // Verborgenes Feld wie Inhaber und Name unten: der Textschlüssel geht unmittelbar in den Vorgang.
                                WorkingDataSet.Tables[0].Rows[0]["ScheckEinreicherSchlüsselNr"] = EScheckEinreicherSchluesselNr.Text;
                                break;
                            default:
                                break;
                        }
                        EKontoInhaber.Text = AktuellesKonto.Row[dcInhaber].ToString();
                        ENachName.Text = AktuellesKonto.Row[dcNachName].ToString();
                        // Inhaber und Name sind verborgene Felder: unter Mono schreibt ihre Bindung nicht in den Vorgang (der Druck fand
                        // keinen Auftraggeber), die Werte gehen unmittelbar hinein.
                        WorkingDataSet.Tables[0].Rows[0]["EKontoInhaber"] = EKontoInhaber.Text;
                        WorkingDataSet.Tables[0].Rows[0]["ENachName"] = ENachName.Text;
                        EBLZ.Text = AktuellesKonto.Row[dcBLZ].ToString();
                        EKontonummer.Text = AktuellesKonto.Row[dcKto].ToString();
                        EBank.Text = AktuellesKonto.Row[dcBank].ToString();
                    }
                }
            }
        }

        private void EigenesKonto_EditButtonClick(object sender, System.EventArgs e)
        {
            if (GUIHelpers.HasUserRight(OfficeKit.UserAccessRights.StandardScopes.Eigene, OfficeKit.UserAccessRights.Right.Edit, true, false))
            {
                using (TypedPrimaryKeyCallback<TZahlungsverkehrKonto, int> PrimaryKeyCallback = new TypedPrimaryKeyCallback<TZahlungsverkehrKonto, int>(this, -1))
                {
                    int ZahlungsverkehrKontoID = -1;
                    if (EigenesKonto.SelectedIndex > -1)
                    {
                        DataRowView rowview = EigenesKonto.SelectedItem as DataRowView;
                        if (rowview != null)
                        {
                            if (rowview.Row.Table != null)
                            {
                                DataRow OneRow = rowview.Row;
                                if (OneRow != null)
                                    ZahlungsverkehrKontoID = (int)OneRow[FieldName_ZahlungsverkehrKontoID];
                            }
                        }
                    }

                    GUIHelpers.ShowModalPlugin(string.Format(
                       CreationIdFormat,
                       CompanyID_PluginID_EigeneDaten,
                       "Bearbeiten",
                       "+",
                       "AktuelleEigeneDaten_Konten"),
                       TableKeyCreator.CreateTypedTableKey(typeof(TZahlungsverkehrKonto), ZahlungsverkehrKontoID),
                       PrimaryKeyCallback.CallBack);

                    if (PrimaryKeyCallback.ResultReceived)
                    {
                        this.FillEigenesKonto();
                        for (int index = 0; index < EigenesKonto.Items.Count; index++)
                        {
                            if ((int)((DataRowView)EigenesKonto.Items[index])[0] == PrimaryKeyCallback.Result)
                            {
                                EigenesKonto.SelectedIndex = index;
                            }
                        }
                    }
                }

            }
        }

        /*grid selection changed */
        private void DGVVZweck_RowEnterRowLeave(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            if (this.ConfigIdF == "Scheckeinreicher" || this.ConfigIdF == "Verrechnungsscheck")
            {
                DataTable _Position = (DataTable)((DataSet)this.WorkingDataSet).Tables["TZahlungsverkehrVorgangDetail"];
                string calcField = "";
                DataColumn _dc;
                DataRow[] _dr;
                if (this.ConfigIdF == "Scheckeinreicher")
                {
                    if (_Position != null)
                    {
                        DataColumnParser.ColumnMappingDictionary mapping = DataColumnParser.GetMappingDictionary(_Position);
                        calcField = calcField = mapping["Brutto"]?.ToString();
                        var view = new DataView(_Position, calcField + " > 0", string.Empty, DataViewRowState.CurrentRows);
                        this.Stueck.Text = view.Count.ToString();
                        _dr = _Position.Select();
                        _dc = DataColumnParser.FindColumn("Brutto", _Position);
                        this.Scheckbetrag.ValueText = Calculations.AddPositions(0M, _dc, _dr);
                    }
                    else
                    {
                        this.Stueck.Text = "0";
                    }
                }
                else if (this.ConfigIdF == "Verrechnungsscheck")
                {
                    if (_Position != null)
                    {
                        _dr = _Position.Select();
                        _dc = DataColumnParser.FindColumn("Netto", _Position);
                        this.Scheckbetrag.ValueText = Calculations.AddPositions(0M, _dc, _dr);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
