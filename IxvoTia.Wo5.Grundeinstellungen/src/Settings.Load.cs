/*
 * Part of the settings window that colours its controls and, on load, fills the category list from
 * TSettingsMapping, selects a category by CallID, loads its details and, if a calling key was
 * passed, moves the detail grid to that row. CustomSettings creates the colour style PCS, and
 * every later styling call reads it. OnLoad depends on a fixed order: initialize_KategorieList
 * binds the list, then a category is selected and the heading set, then load_Details runs, and
 * only then is a row searched by key. The database handle dbAH is created lazily and kept on the
 * form for later calls.
 */
using IxvoTia.OfficeKit.Krypton.Toolkit;
using System;
using System.Data;
using System.Windows.Forms;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Constants;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.GUIBase;
namespace IxvoTia.Wo5.Grundeinstellungen
{
    /// <summary>
    /// Plugin für alle Grundeinstellungen die nicht direkt  bei den Funktionsmodulen
    /// eingestellt werden können bzw. sollten, z.B. Auswahlboxen wie MwSt, Versandart...
    /// </summary>
    public sealed partial class Settings : Wo5MaskOnlyInputWindow
    {

        /// <summary>
        /// Builds the plugin colour style from PluginColor and applies it to the inputs, the grid
        /// and the category list, while the container panels get a solid fill in the shared detail
        /// background colour.
        /// </summary>
        protected override void CustomSettings()
        {
            base.CustomSettings();
            // PCS must be assigned before any ActiveStyle call below and before the header panel
            // colour, since all of them read it.
            PCS = new PluginColorStyle(PluginColor);
            StyleHelper.ActiveStyle(Info, PCS);
            StyleHelper.ActiveStyle(HGpDetail, PCS);
            StyleHelper.ActiveStyle(HGpKategorie, PCS);
            StyleHelper.ActiveStyle(DGV_Details, PCS);
            StyleHelper.ActiveStyle(FristTxt, PCS);
            StyleHelper.ActiveStyle(AktualisierungsIntervall, PCS);
            StyleHelper.ActiveStyle(MaxDataSuche, PCS);
            StyleHelper.ActiveStyle(MaxDataFenster, PCS);
            StyleHelper.ActiveStyle(WertTxt, PCS);
            StyleHelper.ActiveStyle(MWStTxt, PCS);
            StyleHelper.ActiveStyle(KuerzelTxt, PCS);
            StyleHelper.ActiveStyle(TextTxt, PCS);
            StyleHelper.ActiveStyle(InfoTxt, PCS);
            StyleHelper.ActiveStyle(NummerPreview, PCS);
            StyleHelper.ActiveStyle(KontoTxt, PCS);
            // These panels use a solid fill in the common detail background instead of the plugin
            // style, so the detail area looks the same whatever PluginColor is.
            Details.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            Details.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            SplitContainer1.Panel2.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            SplitContainer1.Panel2.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            NetzwerkExtras.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            NetzwerkExtras.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            KundennummerExtras.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            KundennummerExtras.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            ExtrasPanel.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            ExtrasPanel.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            PanelButtonDetailMode.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            PanelButtonDetailMode.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            PanelButtonEditMode.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            PanelButtonEditMode.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            PanelNummerPreview.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            PanelNummerPreview.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            StandardEditor.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            StandardEditor.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            SucheinstellungenExtras.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            SucheinstellungenExtras.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            // Only the main header group's panel takes the medium shade of the plugin style;
            // setting Color1 here does not change its ColorStyle.
            OkHeaderGroupMain.Panel.StateCommon.Color1 = PCS.Mittel;
            StyleHelper.ActiveStyle(ListKategorie, PCS);
            
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // -1 means that no row is preselected; only a value above 0 reaches the row search at
            // the end.
            int initialKey = -1;
            // Stays empty if the runtime type of CallingPrimaryKey matches none of the branches
            // below.
            string sortierfeld = string.Empty;

            // Must run first, because the Items.Count check below depends on the data source this
            // call binds.
            initialize_KategorieList();

            // With an empty category list nothing else happens: no category is selected, no
            // details are loaded and no row is searched.
            if (ListKategorie.Items.Count > 0)
            {
                if (CallingPrimaryKey != null)
                {
                    // The branches compare the exact runtime type, so each matches only a
                    // TypedTableTypedKey over that table type with an int key, and a derived key
                    // type matches none of them.
                    Type datarow = CallingPrimaryKey.GetType();

                    // Each branch creates an instance of the matching typed table only to read its
                    // PrimaryKey name, which becomes the column that the row selection below
                    // searches.
                    if (datarow == typeof(IxvoTia.OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgangVersandArt_FixedChoice, int>))
                        sortierfeld = (new IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgangVersandArt_FixedChoice()).PrimaryKey;
                    else if (datarow == typeof(IxvoTia.OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgangBestellArt_FixedChoice, int>))
                        sortierfeld = (new IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgangBestellArt_FixedChoice()).PrimaryKey;
                    else if (datarow == typeof(IxvoTia.OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgangZahlungsArt_FixedChoice, int>))
                        sortierfeld = (new IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgangZahlungsArt_FixedChoice()).PrimaryKey;
                    else if (datarow == typeof(IxvoTia.OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgangKopfText_LookUp, int>))
                        sortierfeld = (new IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgangKopfText_LookUp()).PrimaryKey;
                    else if (datarow == typeof(IxvoTia.OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgangFussText_LookUp, int>))
                        sortierfeld = (new IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgangFussText_LookUp()).PrimaryKey;
                    else if (datarow == typeof(IxvoTia.OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgangZahlungsZiel_Choice, int>))
                        sortierfeld = (new IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgangZahlungsZiel_Choice()).PrimaryKey;
                    else if (datarow == typeof(IxvoTia.OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgangSkonto_Choice, int>))
                        sortierfeld = (new IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgangSkonto_Choice()).PrimaryKey;
                    else if (datarow == typeof(IxvoTia.OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgangZuschlagAbzugArt_LookUp, int>))
                        sortierfeld = (new IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgangZuschlagAbzugArt_LookUp()).PrimaryKey;
                    else if (datarow == typeof(IxvoTia.OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgangEingangKonto_FixedChoice, int>))
                        sortierfeld = (new IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgangEingangKonto_FixedChoice()).PrimaryKey;
                    else if (datarow == typeof(IxvoTia.OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgangEingangGegenstand_LookUp, int>))
                        sortierfeld = (new IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgangEingangGegenstand_LookUp()).PrimaryKey;
                    else if (datarow == typeof(IxvoTia.OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<IxvoTia.OfficeKit.DataBase.DataTableTyping.TArtikelMWSt_FixedChoice, int>))
                        sortierfeld = (new IxvoTia.OfficeKit.DataBase.DataTableTyping.TArtikelMWSt_FixedChoice()).PrimaryKey;
                    else if (datarow == typeof(IxvoTia.OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<IxvoTia.OfficeKit.DataBase.DataTableTyping.TArtikelGruppe_FixedChoice, int>))
                        sortierfeld = (new IxvoTia.OfficeKit.DataBase.DataTableTyping.TArtikelGruppe_FixedChoice()).PrimaryKey;
                    else if (datarow == typeof(IxvoTia.OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<IxvoTia.OfficeKit.DataBase.DataTableTyping.TArtikelEinheit_FixedChoice, int>))
                        sortierfeld = (new IxvoTia.OfficeKit.DataBase.DataTableTyping.TArtikelEinheit_FixedChoice()).PrimaryKey;
                    else if (datarow == typeof(IxvoTia.OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<IxvoTia.OfficeKit.DataBase.DataTableTyping.TLagerOrt_FixedChoice, int>))
                        sortierfeld = (new IxvoTia.OfficeKit.DataBase.DataTableTyping.TLagerOrt_FixedChoice()).PrimaryKey;
                    else if (datarow == typeof(IxvoTia.OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<IxvoTia.OfficeKit.DataBase.DataTableTyping.TFahrzeugHersteller_FixedChoice, int>))
                        sortierfeld = (new IxvoTia.OfficeKit.DataBase.DataTableTyping.TFahrzeugHersteller_FixedChoice()).PrimaryKey;
                    else if (datarow == typeof(IxvoTia.OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<IxvoTia.OfficeKit.DataBase.DataTableTyping.TFahrzeugModellbezeichnung_FixedChoice, int>))
                        sortierfeld = (new IxvoTia.OfficeKit.DataBase.DataTableTyping.TFahrzeugModellbezeichnung_FixedChoice()).PrimaryKey;
                    else if (datarow == typeof(IxvoTia.OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<IxvoTia.OfficeKit.DataBase.DataTableTyping.TReifenHersteller_FixedChoice, int>))
                        sortierfeld = (new IxvoTia.OfficeKit.DataBase.DataTableTyping.TReifenHersteller_FixedChoice()).PrimaryKey;
                    else if (datarow == typeof(IxvoTia.OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<IxvoTia.OfficeKit.DataBase.DataTableTyping.TReifenTyp_FixedChoice, int>))
                        sortierfeld = (new IxvoTia.OfficeKit.DataBase.DataTableTyping.TReifenTyp_FixedChoice()).PrimaryKey;
                    else if (datarow == typeof(IxvoTia.OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<IxvoTia.OfficeKit.DataBase.DataTableTyping.TPersonGruppe_FixedChoice, int>))
                        sortierfeld = (new IxvoTia.OfficeKit.DataBase.DataTableTyping.TPersonGruppe_FixedChoice()).PrimaryKey;
                    else if (datarow == typeof(IxvoTia.OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<IxvoTia.OfficeKit.DataBase.DataTableTyping.TPersonAnrede_LookUp, int>))
                        sortierfeld = (new IxvoTia.OfficeKit.DataBase.DataTableTyping.TPersonAnrede_LookUp()).PrimaryKey;
                    else if (datarow == typeof(IxvoTia.OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<IxvoTia.OfficeKit.DataBase.DataTableTyping.TPersonTitel_LookUp, int>))
                        sortierfeld = (new IxvoTia.OfficeKit.DataBase.DataTableTyping.TPersonTitel_LookUp()).PrimaryKey;
                    else if (datarow == typeof(IxvoTia.OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<IxvoTia.OfficeKit.DataBase.DataTableTyping.TPersonLand_LookUp, int>))
                        sortierfeld = (new IxvoTia.OfficeKit.DataBase.DataTableTyping.TPersonLand_LookUp()).PrimaryKey;
                    else if (datarow == typeof(IxvoTia.OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<IxvoTia.OfficeKit.DataBase.DataTableTyping.TKassenBuchVerwendung_LookUp, int>))
                        sortierfeld = (new IxvoTia.OfficeKit.DataBase.DataTableTyping.TKassenBuchVerwendung_LookUp()).PrimaryKey;
                    else if (datarow == typeof(IxvoTia.OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<IxvoTia.OfficeKit.DataBase.DataTableTyping.TKassenBuchKonto_LookUp, int>))
                        sortierfeld = (new IxvoTia.OfficeKit.DataBase.DataTableTyping.TKassenBuchKonto_LookUp()).PrimaryKey;

                    // Runs whether or not a branch matched, so a key can be taken even when
                    // sortierfeld has stayed empty.
                    initialKey = (int)CallingPrimaryKey.Key;

                    // wird 1 übergeben, dann soll in diesem speziellen Fall kein Wert gesucht werden
                    if (initialKey == 1)
                        initialKey = -1;

                }

                // The SelectedValueChanged handler is already attached by
                // initialize_KategorieList, so this change of selection goes through it if the
                // list raises that event.
                ListKategorie.SelectedIndex = GetListIndexFromCallID(this.CallID);
                // Items are DataRowView objects because the list is bound to a DataTable, so the
                // heading is read from the selected row's GUI name column.
                HGpDetail.ValuesPrimary.Heading = ((DataRowView)ListKategorie.Items[ListKategorie.SelectedIndex]).Row[ColName_GUI].ToString();

                // Details are loaded after the category is chosen, so the row search below works
                // on the grid contents for that category.
                load_Details();

                // Only positive keys are searched. A passed 1 was mapped to -1 above and is
                // skipped, while a passed 7 leads to a search for 7 in the sortierfeld column,
                // provided the grid has rows.
                if (initialKey > 0)
                {
                    if (DGV_Details.RowCount > 0)
                    {
                        // The selector is given the grid and the key column name chosen by the
                        // type checks above.
                        IxvoTia.Wo5.GUITools.DataTableInBindingSourceTools.CurrentRowSelector currentRowSelector = new IxvoTia.Wo5.GUITools.DataTableInBindingSourceTools.CurrentRowSelector(DGV_Details, sortierfeld);
                        currentRowSelector.SelectCurrentRowByKey(initialKey);
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the category query by ConfigId, fills a new table through dbAH, binds it to
        /// ListKategorie when it has rows, and then attaches the selection handler.
        /// </summary>
        private void initialize_KategorieList()
        {
            string sql = string.Empty;
            // For the nine listed config IDs every TSettingsMapping row is listed; for any other
            // ID only rows with SettingsEditorTyp_FixedChoiceID 1 are listed. Both queries sort by
            // GUI_Name and return the same seven columns.
            switch (this.ConfigId)
            {
                case "Artikel_Preisgruppen":
                case "Person_Kundennummern":
                case "Netzwerk":
                case "Vorgang_Typ":
                case "Vorgang_ZuschlagAbzugNRB":
                case "Vorgang_ZuschlagAbzugVRB":
                case "Vorgang_Waehrung":
                case "Sucheinstellungen":
                case "Vorgang_Vorgangsnummern":
                    sql = "SELECT TSettingsMapping.CallID, TSettingsMapping.SettingsEditorTyp_FixedChoiceID, TSettingsMapping.DataSetKey_Name, TSettingsMapping.GUI_Name, TSettingsMapping.Table_Name, TSettingsMapping.SortField_Name, TSettingsMapping.Config_Name FROM TSettingsMapping ORDER BY TSettingsMapping.GUI_Name;";
                    break;
                default:
                    // The filter value comes from 1.ToString(), so the resulting condition is
                    // "SettingsEditorTyp_FixedChoiceID = 1".
                    sql = "SELECT TSettingsMapping.CallID, TSettingsMapping.SettingsEditorTyp_FixedChoiceID, TSettingsMapping.DataSetKey_Name, TSettingsMapping.GUI_Name, TSettingsMapping.Table_Name, TSettingsMapping.SortField_Name, TSettingsMapping.Config_Name FROM TSettingsMapping WHERE SettingsEditorTyp_FixedChoiceID = " + 1.ToString() + " ORDER BY TSettingsMapping.GUI_Name;";
                    break;
            }

            // The access object is created only on the first call and is reused later.
            if (dbAH == null)
                dbAH = DbManager.CreateMainDbAccess("Sttgs_Ktgs");

            // A new table is built on every call, so the rows of an earlier call are not kept in
            // it.
            DataTable dtKategorie = new DataTable("Kategorie");
            dbAH.FillTable(dtKategorie, sql);

            // With no rows the DataSource is left as it was, so on a first load Items.Count stays
            // 0 and OnLoad skips selection and detail loading.
            if (dtKategorie.Rows.Count > 0)
            {
                ListKategorie.DataSource = dtKategorie;
                // Only the display column is set here; no ValueMember is assigned, so
                // SelectedValue is not tied to a single column in this method.
                ListKategorie.DisplayMember = base.ColName_GUI;
            }

            // The handler is attached after binding, so setting DataSource above does not reach
            // it. Each call to this method adds one more subscription.
            ListKategorie.SelectedValueChanged += new EventHandler(ListKategorie_SelectedValueChanged);

        }


    }
}
