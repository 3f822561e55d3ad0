/*
 * Binds the article form's controls to the working data set and tracks edits to them.
 * HandleConfigIdPsOnInitialization picks the kind of working data set from ConfigIdP, creates it
 * and calls BindDetailsAndChoices. That method attaches the price, purchase, stock and extras
 * detail sources to the article's binding source and fills the choice lists for unit, VAT, storage
 * place and groups by reading their tables from the database. In OnLoad the form hooks the price
 * list events, fills the three calculation combo boxes for the "Einzelartikel" configuration, and
 * restyles or disables what the user may not edit. OnShown runs after OnLoad, attaches the
 * dirty-tracking handlers last and clears IsDirty, so none of the earlier filling counts as a user
 * change.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;

using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.GUITools;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Business;

namespace IxvoTia.Wo5.Artikel
{
    public sealed partial class ArtikelDiskret : Wo5MaskOnlyInputWindow
    {
        /// <summary>
        /// Builds a Bezeichnung-to-key list from the named reference table and binds it by hand to
        /// the article row instead of through data binding. FilterToValues keeps only keys for
        /// which object.Equals is true, so their boxed type must match the key column's type: an
        /// int 9 does not match a long 9. If WorkingDataSet is null, nothing is bound and no
        /// handlers are attached.
        /// </summary>
        private void SetCBXDataSource(OKCombobox cbx, string TableName, object[] FilterToValues = null)
        {
            if (WorkingDataSet != null)
            {

                // The table is looked up by name without regard to case, so
                // "tberechnungsgruppe_fixedchoice" finds TBerechnungsGruppe_FixedChoice.
                DataTable RefTble = ((DataSet)WorkingDataSet).Tables.Cast<DataTable>().Where(a => String.Equals(a.TableName, TableName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                DataColumn RefKeyCol = DataColumnParser.FindColumn("Bezeichnung", RefTble);
                DataColumn RefValueCol = DbManager.EnsurePrimaryKey(RefTble, false)[0];

                // The key is cast with (string), so a row whose Bezeichnung is DBNull makes the
                // cast throw. Sorting by the displayed text happens before the extra entry is
                // inserted.
                List<KeyValuePair<string, object>> Display = RefTble.Rows.Cast<DataRow>().Select(r => new KeyValuePair<string, object>((string)r[RefKeyCol], r[RefValueCol])).Where(kv => FilterToValues == null || FilterToValues.Any(a => object.Equals(a, kv.Value))).OrderBy(kv => kv.Key).ToList();
                Display.Insert(0, new KeyValuePair<string, object>("<nicht überschreiben>", DBNull.Value));

                cbx.DataSource = Display;
                cbx.DisplayMember = "Key";
                cbx.ValueMember = "Value";
                
                // The article itself is the first row of the first table, which is the same row
                // BindChoice and BindGruppen use.
                DataTable WTbl = ((DataSet)WorkingDataSet).Tables[0];
                DataColumn TargetCol = WTbl.Columns[RefValueCol.ColumnName];
                DataRow row = WTbl.Rows[0];

                // The initial selection is made before the SelectedIndexChanged handler exists, so
                // it does not write back to the row.
                CBX_BindToGUI(cbx, row, TargetCol);
                
                // Each call adds one more handler to CBXRefresh. Invoking it puts the row's
                // current value back into the combo box, for example after the data set has been
                // reloaded.
                CBXRefresh += () =>
                {
                    CBX_BindToGUI(cbx, row, TargetCol);
                };

                // Every change of index, including one caused by CBXRefresh, writes the selected
                // key back into the article column.
                cbx.SelectedIndexChanged += (s, args) =>
                {
                    CBX_SelectedIndexChanged(cbx, row, TargetCol);
                };
            }
        }

        /// <summary>
        /// Die Bindungen, die die Geschäftslogik-Konfiguration der Maske herstellte (sie liegt nicht vor): Verkaufspreise, Einkauf,
        /// Bestand und Zusätze an ihre Detailtabelle des Artikels (die Felder NettoVK1/BruttoVK1 an die Preisgruppe 1, die Kalkulation
        /// an alle Preisgruppen), die Felder an ihre DetailBindings, Einheit und Mehrwertsteuer als Auswahl ihrer Spalte des Artikels.
        /// </summary>
        private void BindDetailsAndChoices()
        {
            DataTable Artikel = ((DataSet)WorkingDataSet).Tables[0];
            // Main is the binding source that sits behind the price list's current source. If the
            // list has no such source, the method returns here, so no detail sources, choice
            // lists, storage place or groups get bound at all.
            var Main = ((BindingSource)FixedSizeBindingList_PreisGruppe.DataSource)?.DataSource as BindingSource;
            if (Main == null)
                return;
            // Detail uses the first child relation of the article table whose child table has the
            // given name. First throws InvalidOperationException if no such relation exists.
            Func<string, OKBindingSource> Detail = Table => new OKBindingSource(Main, Artikel.ChildRelations.Cast<DataRelation>().First(r => r.ChildTable.TableName == Table).RelationName);
            OKBindingSource Preise = Detail("TArtikelPreisVK");
            // Die Spalten der Kalkulation entstehen aus der Preistabelle (neu, sobald die Liste sich zurücksetzt): ihre Stellen neu suchen.
            DGVKalkulation.ColumnAdded += (s, e) => nettoPreisColIndex = bruttoPreisColIndex = prozentColIndex = -1;
            // Schlüssel, Preisgruppe und gespeicherte Prozente der Preiszeilen liest die Kalkulation aus ihren Zellen; das Raster zeigt sie
            // nicht (die Prozente zeigt „% von (EK+fester Aufschlag)“).
            DGVKalkulation.DataBindingComplete += (s, e) =>
            {
                foreach (DataGridViewColumn Innen in DGVKalkulation.Columns)
                    if (new[] { "ArtikelPreisVKID", "ArtikelID", "Prozent", "ArtikelPreisGruppe_FixedChoiceID" }.Contains(Innen.DataPropertyName))
                        Innen.Visible = false;
            };
            // Bezeichnung und Prozent jeder Preisgruppe liest die Kalkulation aus dem Arbeits-DataSet; geladen sind nur die der
            // vorhandenen Preiszeilen: alle dazu (sonst schrieb das Raster einer neuen Preiszeile keinen Prozentsatz); ein Freitext hat keine.
            DataTable PreisGruppen = ((DataSet)WorkingDataSet).Tables["TArtikelPreisGruppe_FixedChoice"];
            // The missing groups are added with LoadDataRow(..., true), which accepts the rows at
            // once; they stay Unchanged and are not saved as new rows. Values are taken by column
            // name from each info row, so every column of PreisGruppen must exist in that row's
            // table.
            if (PreisGruppen != null)
                foreach (DataRow Gruppe in ArtikelDiskretCalculator.GetPreisGruppenInfos((TArtikelPreisGruppe_FixedChoice.ID[])Enum.GetValues(typeof(TArtikelPreisGruppe_FixedChoice.ID)), null))
                    if (PreisGruppen.Select("[ArtikelPreisGruppe_FixedChoiceID]=" + Gruppe["ArtikelPreisGruppe_FixedChoiceID"]).Length == 0)
                        PreisGruppen.LoadDataRow(PreisGruppen.Columns.Cast<DataColumn>().Select(c => Gruppe[c.ColumnName]).ToArray(), true);
            FixedSizeBindingList_PreisGruppe.DataSource = Preise;
            DGVKalkulation.DataSource = Preise;
            VKDetailsToControlBinder.DataSource = Preise;
            // The price detail controls show only the rows that pass the fixed-size list's first
            // row filter, not all price rows.
            VKDetailsToControlBinder.Filter = FixedSizeBindingList_PreisGruppe.RowFilters[0];
            EKDetailsToControlBinder.DataSource = Detail("TArtikelEinkauf");
            BestandDetailsToControlBinder.DataSource = Detail("TArtikelBestand");
            ArtikelZusätzeToControlBinder.DataSource = Detail("TArtikelZusaetze");
            // EK and EK1 are both bound to DB_EK, so the two boxes always show the same purchase
            // price.
            foreach (var Bound in new Dictionary<Control, OKDetailBusinessObjectToControlBinder.DetailBinding> { { NettoVK1, DB_NettoVK1 }, { BruttoVK1, DB_BruttoVK1 },
                { EK, DB_EK }, { EK1, DB_EK }, { Marge, DB_Marge }, { ArtikelnummerBeiLieferant, DB_NummerDort }, { BestandFrei, DB_Bestand }, { Matchcode, DB_MatchCode },
                { EANCode, DB_EANCode }, { Gewicht, DB_Gewicht }, { Breite, DB_Breite }, { Hoehe, DB_Hoehe }, { Tiefe, DB_Tiefe } })
            {
                // OKFormatBox controls bind through ValueText and all other controls through Text.
                string Property = Bound.Key is OKFormatBox ? "ValueText" : "Text";
                // Clearing first matters because WinForms refuses a second binding to the same
                // property. Without it, calling this method again would throw.
                Bound.Key.DataBindings.Clear();
                // OnPropertyChanged writes each keystroke into the binding at once rather than
                // waiting for validation.
                Bound.Key.DataBindings.Add(Property, Bound.Value, "ValueObject", true, DataSourceUpdateMode.OnPropertyChanged);
            }
            // Der gewählte Lieferant in die Einkaufszeile (ohne Lieferant 0).
            Lieferant.DataBindings.Clear();
            // The last argument, 0, is the binding's null value, so a supplier that is null or
            // DBNull shows as PersonID 0.
            Lieferant.DataBindings.Add("PersonID", DB_LieferantID, "ValueObject", true, DataSourceUpdateMode.OnPropertyChanged, 0);
            BindChoice(Einheit, Artikel, "TArtikelEinheit_FixedChoice");
            // MWSt and MWSt1 both receive the same table's DefaultView from BindChoice. Within the
            // form's BindingContext they share one position, so choosing in one also moves the
            // other.
            BindChoice(MWSt, Artikel, "TArtikelMWSt_FixedChoice");
            BindChoice(MWSt1, Artikel, "TArtikelMWSt_FixedChoice");
            BindLagerort();
            BindGruppen();
        }

        /// <summary>
        /// Der Lagerort zeigt die Zeilen seiner festen Auswahl (ID 1: keine Angabe) und schreibt den Schlüssel in den Bestand des Artikels
        /// (die Bindung, die die fehlende Konfiguration der Maske herstellte). Auch nach dem Knopf am Lagerort: liest die Zeilen neu.
        /// </summary>
        private void BindLagerort()
        {
            // A new table is read on every call, ordered by key. This is how pressing the storage
            // place button picks up newly created entries.
            var LagerOrte = new DataTable("TLagerOrt_FixedChoice");
            using (IxvoTia.OfficeKit.Data.IDbAccessHelpers Db = DbManager.CreateMainDbAccess("ArtD_Choice"))
                Db.FillTable(LagerOrte, "SELECT * FROM [TLagerOrt_FixedChoice] ORDER BY [LagerOrt_FixedChoiceID]");
            DB_LagerOrt.ColumnName = "LagerOrt_FixedChoiceID";
            Lagerort.DataBindings.Clear();
            Lagerort.DataSource = LagerOrte;
            Lagerort.DisplayMember = "Bezeichnung";
            Lagerort.ValueMember = "LagerOrt_FixedChoiceID";
            // DataSource, DisplayMember and ValueMember are set first so that SelectedValue can
            // map keys to rows. The null value 1 makes a storage place that is DBNull show as ID
            // 1.
            Lagerort.DataBindings.Add("SelectedValue", DB_LagerOrt, "ValueObject", true, DataSourceUpdateMode.OnPropertyChanged, 1);
        }

        /// <summary>
        /// Die Gruppen zeigen die Artikelgruppen außer „Alle“ (ID 1: ihr gehört jeder Artikel an, wie im Import, StdALLEGroupHandler); jede
        /// angehakte hat eine Zeile der Zuordnung des Artikels. Auch nach „. . .“: liest die Gruppen neu.
        /// </summary>
        private void BindGruppen()
        {
            // Der Arbeits-DataSet hält nur die Zuordnung dieses Artikels; neue Zeilen gehören ihm (auch mit dem vorläufigen Schlüssel eines
            // neuen Artikels, den die Liste nicht aus einem Filter nehmen kann).
            DataTable Zuordnung = ((DataSet)WorkingDataSet).Tables["TArtikelGruppenZuordnung"];
            Zuordnung.Columns["ArtikelID"].DefaultValue = ((DataSet)WorkingDataSet).Tables[0].Rows[0]["ArtikelID"];
            // Every article keeps a row for group 1. If it is missing, the row is added with state
            // Added, so it is saved together with the article.
            if (Zuordnung.Select("[ArtikelGruppe_FixedChoiceID] = 1").Length == 0)
            {
                DataRow Alle = Zuordnung.NewRow();
                Alle["ArtikelGruppe_FixedChoiceID"] = 1;
                Zuordnung.Rows.Add(Alle);
            }
            var ArtikelGruppen = new DataTable("TArtikelGruppe_FixedChoice");
            using (IxvoTia.OfficeKit.Data.IDbAccessHelpers Db = DbManager.CreateMainDbAccess("ArtD_Choice"))
                Db.FillTable(ArtikelGruppen, "SELECT * FROM [TArtikelGruppe_FixedChoice]");
            Gruppen.DataSource = new BindingSource(ArtikelGruppen, null) { Sort = "Bezeichnung" };
            Gruppen.DisplayMember = "Bezeichnung";
            Gruppen.Filter = "[ArtikelGruppe_FixedChoiceID] <> 1";
            Gruppen.CommonMember = "ArtikelGruppe_FixedChoiceID";
            Gruppen.ResultDataSource = new BindingSource(Zuordnung, null);
        }

        /// <summary>
        /// Die Auswahl cbx zeigt alle Zeilen der Auswahltabelle (Bezeichnung) und schreibt den Schlüssel der gewählten in die Zeile
        /// des Artikels (ebenso des Fahrzeugs, FahrzeugstammDiskret). Der Arbeits-DataSet hält nur die Zeile des Artikels; die übrigen kommen
        /// unverändert dazu, damit jede gewählte ihre Zeile dort hat. Wert (der am Knopf übernommene Schlüssel) kommt erst danach in die
        /// Zeile: ein eben angelegter Eintrag verlangt beim Bearbeiten seine Zeile in der Auswahl (die Beziehung zu ihr).
        /// </summary>
        internal static void BindChoice(OKCombobox cbx, DataTable Artikel, string TableName, object Wert = null)
        {
            DataTable Choices = Artikel.DataSet.Tables[TableName];
            // Nothing is bound when the data set has no such choice table or the article table has
            // no row.
            if (Choices == null || Artikel.Rows.Count == 0)
                return;
            // All rows of the choice table are read from the database, with the table name placed
            // into the SQL text as given.
            var Read = new DataTable(TableName);
            using (IxvoTia.OfficeKit.Data.IDbAccessHelpers Db = DbManager.CreateMainDbAccess("ArtD_Choice"))
                Db.FillTable(Read, "SELECT * FROM [" + TableName + "]");
            // The first primary key column of the choice table is the key. The article row is read
            // and written through a column of the same name, so the article table must have one.
            string Key = DbManager.EnsurePrimaryKey(Choices, false)[0].ColumnName;
            foreach (DataRow Choice in Read.Rows)
                if (Choices.Rows.Find(Choice[Key]) == null)
                    Choices.LoadDataRow(Choices.Columns.Cast<DataColumn>().Select(c => Choice[c.ColumnName]).ToArray(), true);
            DataRow Row = Artikel.Rows[0];
            if (Wert != null)
                Row[Key] = Wert;
            // A second call for the same table, as for MWSt and MWSt1, binds to the same
            // DefaultView.
            cbx.DataSource = Choices.DefaultView;
            cbx.DisplayMember = DataColumnParser.FindColumn("Bezeichnung", Choices).ColumnName;
            // FindIndex returns -1 when no view row has the article's key, for example when the
            // key is DBNull, and SelectedIndex -1 clears the selection. If the article key is 19
            // and the view holds keys 7 and 19 in that order, index 1 is selected.
            Action Waehlen = () => cbx.SelectedIndex = Choices.DefaultView.Cast<DataRowView>().ToList().FindIndex(r => Equals(r[Key], Row[Key]));
            Waehlen();
            // Ein Refresh des Arbeits-DataSets (etwa nachdem am Knopf ein Eintrag angelegt ist) setzt die Zeilen der Auswahl zurück; unter
            // Mono steht die Auswahl danach leer: sie wählt wieder die Zeile des Artikels.
            Choices.DefaultView.ListChanged += (s, args) => { if (args.ListChangedType == ListChangedType.Reset) Waehlen(); };
            // This handler is attached after the first Waehlen, so the initial selection writes
            // nothing. An empty selection has no SelectedItem and is never written.
            cbx.SelectedIndexChanged += (s, args) =>
            {
                // The value is written only when it differs, so a reselection after a Reset leaves
                // the row untouched.
                if (cbx.SelectedItem is DataRowView Choice && !Equals(Row[Key], Choice[Key]))
                    Row[Key] = Choice[Key];
            };
        }

        /// <summary>
        /// Setting SelectedValue looks up the entry whose Value equals the column value: DBNull
        /// finds "&lt;nicht überschreiben&gt;", and a value with no entry leaves the box with no
        /// selection.
        /// </summary>
        private void CBX_BindToGUI(OKCombobox cbx, DataRow row, DataColumn col)
        {
            cbx.SelectedValue = row[col];
        }

        /// <summary>
        /// Writes the selected entry's key into the article row, and DBNull when the top entry is
        /// chosen.
        /// </summary>
        private void CBX_SelectedIndexChanged(OKCombobox cbx, DataRow row, DataColumn col)
        {
            row[col] = cbx.SelectedValue;
        }

        protected override void OnShown(EventArgs e)
        {
            FocusFirstNeededControl(PageName_PageAllgemein);
            // Each time the article number loses focus, the window title is rebuilt from it.
            Artikelnummer.LostFocus += this.CustomPluginTitle;
            // All these handlers are attached only now, after the load and the bindings, so none
            // of the values filled in earlier raises SetIsDirty.
            Artikelnummer.TextChanged += SetIsDirty;
            Bezeichnung.TextChanged += SetIsDirty;
            Einheit.SelectedIndexChanged += SetIsDirty;
            BestandFrei.TextChanged += SetIsDirty;
            Lagerort.SelectedIndexChanged += SetIsDirty;
            EK.TextChanged += SetIsDirty;
            NettoVK1.TextChanged += SetIsDirty;
            MWSt.SelectedIndexChanged += SetIsDirty;
            BruttoVK1.TextChanged += SetIsDirty;
            Matchcode.TextChanged += SetIsDirty;
            EANCode.TextChanged += SetIsDirty;
            Gewicht.TextChanged += SetIsDirty;
            Breite.TextChanged += SetIsDirty;
            Hoehe.TextChanged += SetIsDirty;
            Tiefe.TextChanged += SetIsDirty;
            Gruppen.SelectedIndexChanged += SetIsDirty;
            EK1.TextChanged += SetIsDirty;
            MWSt1.SelectedIndexChanged += SetIsDirty;
            Marge.TextChanged += SetIsDirty;
            Decimalplaces.ValueChanged += SetIsDirty;
            Lieferant.PersonIDChanged += SetIsDirty;
            ArtikelnummerBeiLieferant.TextChanged += SetIsDirty;
            DGVKalkulation.CurrentCellDirtyStateChanged += SetIsDirty;
            // Clears any dirty flag set while the form was being built. This runs before
            // base.OnShown, so handlers of the Shown event already see a clean form.
            IsDirty = false;
            base.OnShown(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            // The base load runs first, and the title and widths below are set afterwards.
            base.OnLoad(e);

            CustomPluginTitle(null, EventArgs.Empty);

            // Each drop-down list is made exactly as wide as its combo box.
            Einheit.DropDownWidth = Einheit.Width;
            Lagerort.DropDownWidth = Lagerort.Width;
            MWSt.DropDownWidth = MWSt.Width;
            MWSt1.DropDownWidth = MWSt1.Width;

            // The price handlers are wired only when the list has a source. The cast on the next
            // line requires that source to be a BindingSource.
            if (FixedSizeBindingList_PreisGruppe.DataSource != null)
            { //Preisdetails
                
                ((BindingSource)FixedSizeBindingList_PreisGruppe.DataSource).ListChanged += VKDetailsToControlBinder_FilteredSource_ListChanged;
                // Both VK1 bindings share one handler, which turns an emptied field into 0.
                DB_BruttoVK1.ValueObjectChanged += VK1_ValueObjectChanged;
                DB_NettoVK1.ValueObjectChanged += VK1_ValueObjectChanged;

                FixedSizeBindingList_PreisGruppe.SetDeleteIfEmpty(0, false);
                // The handler is run once with a Reset event, so the price controls match the list
                // before the first real change arrives.
                VKDetailsToControlBinder_FilteredSource_ListChanged(FixedSizeBindingList_PreisGruppe, new ListChangedEventArgs(ListChangedType.Reset, -1));

            }
            // The three calculation combo boxes are filled only in the "Einzelartikel"
            // configuration. Typ offers only the entries whose key is 9 or 12.
            if (ConfigIdF == "Einzelartikel")
            {
                SetCBXDataSource(Gruppe, "TBerechnungsGruppe_FixedChoice");
                SetCBXDataSource(Typ, "TVorgangDetailTyp_FixedChoice", new object[] { 9, 12 });
                SetCBXDataSource(Berechnungsvorschrift, "TBerechnungsVorschrift_FixedChoice");
            }

            CalculationActive = true;

            // Without the edit right for article management, the labels and both purchase price
            // boxes take the info style.
            if (!OfficeKit.UserAccessRights.HasUserRight(OfficeKit.UserAccessRights.StandardScopes.Artikelverwaltung, OfficeKit.UserAccessRights.Right.Edit))
            {
                BerechungsInfoLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
                EKLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
                EK1Lbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
                GUIHelpers.SetInputControlInfoStyle(EK, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
                GUIHelpers.SetInputControlInfoStyle(EK1, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            }

            // Without the edit right for prices, the calculation fields also take the info style
            // and the calculation buttons and price group editing are disabled. EK1 and its label
            // are styled by either missing right.
            if (!OfficeKit.UserAccessRights.HasUserRight(OfficeKit.UserAccessRights.StandardScopes.Preise, OfficeKit.UserAccessRights.Right.Edit))
            {
                KalkulationInfoLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
                EK1Lbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
                MWSt1Lbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
                FesterAufschlagLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
                FesterAufschlagInfoLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
                KalkulationLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
                DecimalplacesLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
                GUIHelpers.SetInputControlInfoStyle(EK1, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
                GUIHelpers.SetInputControlInfoStyle(MWSt1, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
                GUIHelpers.SetInputControlInfoStyle(Marge, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
                GUIHelpers.SetInputControlInfoStyle(DGVKalkulation, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
                GUIHelpers.SetInputControlInfoStyle(Decimalplaces, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);

                BtnPreiseBerechnen.Enabled = false;
                BtnAlleErzeugen.Enabled = false;
                BtnVorhandeneErzeugen.Enabled = false;
                BtnVorhandeneErzeugen_0.Enabled = false;
                BtnStandardPreisStufenEinlesen.Enabled = false;
                PreisGruppenEdit.Enabled = false;
            }
        }

        /// <summary>
        /// Does nothing while the data set is being refreshed. The cast requires the sender to be a
        /// DetailBinding, which holds for DB_BruttoVK1 and DB_NettoVK1, the only two bindings it is
        /// attached to.
        /// </summary>
        private void VK1_ValueObjectChanged(object sender, EventArgs e)
        {
            if (RefreshingDataSet)
                return;

            var Binding = (OKDetailBusinessObjectToControlBinder.DetailBinding)sender;
            // An empty string is replaced by 0.0. Setting ValueObject raises this event again, but
            // that second call stops here because 0.0 is not an empty string.
            if (object.Equals(Binding.ValueObject, String.Empty))
                Binding.ValueObject = (double)0;
        }


        /// <summary>
        /// Gives every description label on the form the shared description foreground color.
        /// </summary>
        private void SetLableForeColors()
        {
            ArtikelnummerLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            BezeichnungLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            EinheitLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            MWStLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            MWStWert.ForeColor = Wo5Colors.DescriptionLableForeColor;
            BestandFreiLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            LagerortLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            EKLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            NettoLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            BruttoLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            VK1Lbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            VK2Lbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            VK3Lbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            VK4Lbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            VK5Lbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            MatchcodeLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            EANCodeLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            EANCodePruefzifferLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            EANCodeErgebnisLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            EANCodeStellenInfoLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            EANCodePlusLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            FesterAufschlagInfoLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            GewichtLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            BreiteLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            HoeheLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            TiefeLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            GruppenLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            EK1Lbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            BerechungsInfoLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            KalkulationInfoLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            MWSt1Lbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            MWStWert1.ForeColor = Wo5Colors.DescriptionLableForeColor;
            FesterAufschlagLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            KalkulationLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            DecimalplacesLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            ArtikelnummerBeiLieferantLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
        }
        /// <summary>
        /// Gives the same labels as SetLableForeColors the shared description background color.
        /// </summary>
        private void SetLableBackColors()
        {
            ArtikelnummerLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            BezeichnungLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            EinheitLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            MWStLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            MWStWert.BackColor = Wo5Colors.DescriptionLableBackColor;
            BestandFreiLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            LagerortLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            EKLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            NettoLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            BruttoLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            VK1Lbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            VK2Lbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            VK3Lbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            VK4Lbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            VK5Lbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            MatchcodeLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            EANCodeLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            EANCodePruefzifferLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            EANCodeErgebnisLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            EANCodeStellenInfoLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            EANCodePlusLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            FesterAufschlagInfoLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            GewichtLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            BreiteLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            HoeheLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            TiefeLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            GruppenLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            EK1Lbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            BerechungsInfoLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            KalkulationInfoLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            MWSt1Lbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            MWStWert1.BackColor = Wo5Colors.DescriptionLableBackColor;
            FesterAufschlagLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            KalkulationLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            DecimalplacesLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            ArtikelnummerBeiLieferantLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
        }

        protected override void HandleConfigIdPsOnInitialization()
        {
            // The base handling runs first, and the working data set is created afterwards.
            base.HandleConfigIdPsOnInitialization();

            WorkingDataSetType DesiredWorkingDataSetType;
            // The ConfigIdP prefix decides where the working data set comes from: "Bearbeiten"
            // loads the stored article with a timestamp check, while "Grundeinstellung" reads
            // fresh from the database.
            switch (ConfigIdP)
            {
                case "Bearbeiten":
                    DesiredWorkingDataSetType = WorkingDataSetType.FromMainKeyWithTimestampCheck;
                    break;
                case "NeuAlsKopie":
                    DesiredWorkingDataSetType = WorkingDataSetType.FromOtherBusinessLogic;
                    break;
                case "NeuVonTemplate":
                    DesiredWorkingDataSetType = WorkingDataSetType.FromOtherDataSet;
                    break;
                case "VonSichSelbst":
                    // Opening the form with the prefix "VonSichSelbst" always throws.
                    throw new InvalidOperationException("ConfigIdPraefix.VonSichSelbst ist nicht implementiert!");
                case "Grundeinstellung":
                    DesiredWorkingDataSetType = WorkingDataSetType.FreshFromDB;
                    break;
                default:
                    // Any other prefix passes 0, which is not one of the named choices above.
                    DesiredWorkingDataSetType = 0;
                    break;
            }


            BLidFormat = "{0}.{1}.{5}";
            WorkingDataSet = CreatedBusinessLogic<TArtikel>((TypedTableKey<TArtikel>)CtorID, DesiredWorkingDataSetType, BC_Type, lateBinder1);
            BindDetailsAndChoices();

            // A form started from a template writes ArtikelTypeID into the article row's type
            // column. The column name is taken from the primary key of a new
            // TArtikelTyp_FixedChoice.
            if (DesiredWorkingDataSetType == WorkingDataSetType.FromOtherDataSet)
                ((DataSet)WorkingDataSet).Tables[0].Rows[0][((AnyTable)new TArtikelTyp_FixedChoice()).PrimaryKey] = ArtikelTypeID;

        }



    }
}
