/*
 * Builds the data side of a form that edits either a single article or a free text, chosen by
 * ConfigIdF, in a mode given by ConfigIdP such as the template "Grundeinstellung",
 * "NeuVonTemplate", "NeuAlsKopie" or "Bearbeiten". ConfigIdF first sets the business class and
 * lookup ids and hides the pricing, EAN and dimension parts that free texts lack. ArtikelTypeID
 * then turns both settings into a numeric type code, which drives template loading, the type check
 * on loaded data and the stamp on new rows. Closing goes through a validation hook that may set
 * e.Cancel, and a save hook that writes the data set, records the saved key and reports it through
 * a callback. The edit buttons next to storage place, VAT and unit open modal settings plugins and
 * rebind their selections afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SimmoTech.Utils.Data;

using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;

using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Objects;

using IxvoTia.OfficeKit.DataBase.DataTableTyping;

using IxvoTia.OfficeKit.GUIBase.BaseForms;

using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;

using static IxvoTia.OfficeKit.UserAccessRights;

using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.Artikel
{
    public sealed partial class ArtikelDiskret : Wo5MaskOnlyInputWindow
    {
        protected override void HandleConfigIdFsOnInitialization()
        {
            // The base setup runs first and the switch adjusts the layout after it. A ConfigIdF
            // other than the two handled values leaves BC_Type and the layout unchanged here, but
            // ArtikelTypeID throws for it as soon as it is read.
            base.HandleConfigIdFsOnInitialization();
            switch (ConfigIdF)
            {
                case "Einzelartikel":
					// Articles use "Artikel" for both lookup ids and the article business class;
					// the supplier field gets its article label.
					CostumBLId = "Artikel";
					UriConfigID = "Artikel";
                    BC_Type = typeof(ArtikelBusinessClass);
                    Lieferant.InfoInfo.Text = "Lieferant:";
                    break;
                case "Freitext":
                    // Free texts get no tab page menu and use "Freitext" for both lookup ids and
                    // the free-text business class.
                    CreateTabPagesMenu = false;
                    CostumBLId = "Freitext";
                    UriConfigID = "Freitext";
                    BC_Type = typeof(FreitextBusinessClass);
                    // Diese Seite gibt es bei einem freitext nicht.
                    OkNavigatorContent.Pages.Remove(PagePreiskalkulation);
                    OkNavigatorContent.Pages.Remove(PageEinfuegeoptionen);
                    // Hides unit, VAT, storage place, purchase price, the net and gross sale
                    // prices VK1 to VK5, matchcode, EAN with check digit, weight and the three
                    // dimensions. CalculateWeiterPreise is hidden too, so its click, which selects
                    // the removed calculation page, cannot be reached.
                    Einheit.Visible = false;
                    EinheitLbl.Visible = false;
                    MWSt.Visible = false;
                    MWStLbl.Visible = false;
                    Lagerort.Visible = false;
                    LagerortLbl.Visible = false;
                    EK.Visible = false;
                    EKLbl.Visible = false;
                    BerechungsInfoLbl.Visible = false;
                    NettoLbl.Visible = false;
                    BruttoLbl.Visible = false;
                    BE_Preis.Visible = false;
                    VK1Lbl.Visible = false;
                    VK2Lbl.Visible = false;
                    VK3Lbl.Visible = false;
                    VK4Lbl.Visible = false;
                    VK5Lbl.Visible = false;
                    NettoVK1.Visible = false;
                    NettoVK2.Visible = false;
                    NettoVK3.Visible = false;
                    NettoVK4.Visible = false;
                    NettoVK5.Visible = false;
                    BruttoVK1.Visible = false;
                    BruttoVK2.Visible = false;
                    BruttoVK3.Visible = false;
                    BruttoVK4.Visible = false;
                    BruttoVK5.Visible = false;
                    CalculateWeiterPreise.Visible = false;
                    MatchcodeLbl.Visible = false;
                    Matchcode.Visible = false;
                    EANCodeLbl.Visible = false;
                    EANCode.Visible = false;
                    EANCodeStellenInfoLbl.Visible = false;
                    EANCodePlusLbl.Visible = false;
                    EANCodePruefzifferLbl.Visible = false;
                    EANCodePruefziffer.Visible = false;
                    GewichtLbl.Visible = false;
                    Gewicht.Visible = false;
                    BreiteLbl.Visible = false;
                    Breite.Visible = false;
                    HoeheLbl.Visible = false;
                    Hoehe.Visible = false;
                    TiefeLbl.Visible = false;
                    Tiefe.Visible = false;
                    // The remaining labels are reworded so the general page speaks of a free text
                    // instead of an article.
                    ArtikelnummerLbl.Text = "Freitextnummer:";
                    GruppenLbl.Text = "Freitext gehört zu den folgenden Gruppen:";
                    break;
            }
        }

        /// <summary>
        /// Selects template rows by the type column of the given table, always with the template
        /// code of the current kind.
        /// </summary>
        protected override SqlConditionObject<bool> GetTemplateCondition(AnyTable TableType)
		{
            // The added 1 lifts the non-template code to the template code: an article in
            // "Bearbeiten" has ArtikelTypeID 1 and compares with 1 + 1 = 2, and a free text has 7
            // + 1 = 8; in "Grundeinstellung" the codes are already 2 and 8.
            return new EQUAL<int>(
				new FULLYQUALIFIEDFIELD<int>(TableType.Name, ArtikelTyp_FixedChoiceID),
				new LITERAL<int>(ArtikelTypeID + (ConfigIdP == "Grundeinstellung" ? 0 : 1))
				);
		}

        protected override FastSerializableDataSet GetDataSet(SqlConditionObject<bool> Condition)
		{
			FastSerializableDataSet DataSet = base.GetDataSet(Condition);
			// The choice table object only supplies its Name and PrimaryKey, which are used to
			// find the type table and the type value in the loaded data set.
			TArtikelTyp_FixedChoice ChoiceTable = new TArtikelTyp_FixedChoice();

			// Wenn der Datensatz keine Zeilen enthält, ist keine Prüfung möglich.
			if (DataSet.Tables[0].Rows.Count == 0)
				return DataSet;

			// Überprüfen, ob der Artikeltyp des Datensatzes der ConfigID entspricht.
			bool Validation = false;
			// Looks for the relation from the type table to the main table, Tables[0]. If no such
			// relation exists, Validation stays false and the method throws.
			foreach (DataRelation Rel in DataSet.Tables[ChoiceTable.Name].ChildRelations)
			{
                if (Rel.ChildTable == DataSet.Tables[0])
				{
					// Integer division pairs each normal code with its template code, so both
					// count as the same kind. Example: a row with type 2 in a form with
					// ArtikelTypeID 1 gives (2 + 1) / 2 = 1 and (1 + 1) / 2 = 1, which passes; a
					// free-text row with type 8 gives 9 / 2 = 4, which fails. Only the first row
					// of the main table is checked.
					Validation = ((int)Rel.ChildTable.Rows[0][ChoiceTable.PrimaryKey] + 1) / 2 == (ArtikelTypeID + 1) / 2;
					break;
				}
			}
			// A mismatched kind aborts the load with an exception instead of showing, for example,
			// a free text in the article layout.
			if (!Validation)
				throw new InvalidOperationException("ConfigID und DatenSatz widersprechen sich im Artikeltyp!");
			return DataSet;
		}

        protected override DataRow GetNewMainRow(DataTable MainTable)
		{
			DataRow ReturnValue = base.GetNewMainRow(MainTable);
			// Stamps the new main row with the type of this form's mode: 2 for articles and 8 for
			// free texts in Grundeinstellung (the template), 1 and 7 otherwise.
			ReturnValue[ArtikelTyp_FixedChoiceID] = ArtikelTypeID;
			return ReturnValue;
		}

        /// <summary>
        /// Adds nothing to the base behaviour and only delegates to it.
        /// </summary>
        protected override void MakeTemplateChildTables(DataTable Table)
        {
            base.MakeTemplateChildTables(Table);
        }

        /// <summary>
        /// Maps ConfigIdF and ConfigIdP to the type code that GetTemplateCondition, GetDataSet and
        /// GetNewMainRow use.
        /// </summary>
        private int ArtikelTypeID
		{
			get
			{
				switch (ConfigIdF)
				{
					case "Einzelartikel":
						// The template mode keeps the base value and every other mode subtracts
						// one: "Grundeinstellung" gives 2 and "Bearbeiten" gives 1 for an article.
						return (ConfigIdP == "Grundeinstellung" ? 0 : -1) + 2;
					case "Freitext":
						return (ConfigIdP == "Grundeinstellung" ? 0 : -1) + 8;
					default:
						// Any other ConfigIdF is rejected, so every caller of this property throws
						// for it.
						throw new InvalidOperationException("Dieser Artikeltyp wird nicht unterstützt!");
				}
			}
		}

        protected override void InitializeNavigation()
        {
            // Both modes register the same two buttons in the same order with the button bar's
            // navigation and then fix their tab order.
            if (ConfigIdP == "Grundeinstellung")
            {
                this.InitializeNavigation(
                    OkPanelButtonBar,
                    new Control[]
                    {
                        OkButtonOK,
                        OkButtonCancel
                    }
                );
                // OK gets tab index 0 and Cancel gets 1, so OK is reached first within the bar.
                OkButtonOK.TabIndex = 0;
                OkButtonCancel.TabIndex = 1;
            }
            else
            {
                this.InitializeNavigation(
                    OkPanelButtonBar,
                    new Control[]
                    {
                        OkButtonOK,
                        OkButtonCancel
                    }
                );
                OkButtonOK.TabIndex = 0;
                OkButtonCancel.TabIndex = 1;
            }
        }

        protected override void InitializeOkHeaderGroupForMaskNavigation()
        {
            // Gruppe der Page PageAllgemein
            base.InitializeOkHeaderGroupForMaskNavigation(
                    new OKHeaderGroupForMask[] 
                    { 
                        HGrpHauptdaten, HGrpZusaetze
                    },
                    0
            );
            // The header groups of the second page are registered only for articles, because the
            // free-text setup removes the calculation and insert-option pages.
            if (ConfigIdF == "Einzelartikel")
            {
                // Gruppe der Page PageKalkulation
                base.InitializeOkHeaderGroupForMaskNavigation(
                        new OKHeaderGroupForMask[] 
                        { 
                            HGrpKalkulation, HGrpLieferant, HGrpEinfuegeoptionen
                        },
                        1
                );
            }
        }

        private void MWStWert_TextChanged(object sender, System.EventArgs e)
        {
            decimal W;
            // Text that does not parse as a decimal is left as typed and triggers no
            // recalculation.
            if (decimal.TryParse(MWStWert.Text, out W))
            {
                // Rewrites the entered value with the global float format setting, so the field
                // always shows the same number of places.
                MWStWert.Text = W.ToString((string)PersistedGlobalSettings.Settings[GlobalSetting.Format_Float]);
                // Only the first VAT value field starts the recalculation, under the key "MWSt".
                NeuBerechnen("MWSt");
            }
        }

        private void MWStWert1_TextChanged(object sender, System.EventArgs e)
        {
            decimal W;
            if (decimal.TryParse(MWStWert1.Text, out W))
            {
                // The second VAT value field is only reformatted and does not start a
                // recalculation.
                MWStWert1.Text = W.ToString((string)PersistedGlobalSettings.Settings[GlobalSetting.Format_Float]);
            }
        }

        private void CalculateWeiterPreise_Click(object sender, EventArgs e)
        {
            // Switches to the price calculation page; selecting it raises the page change handler,
            // which moves focus there.
            OkNavigatorContent.SelectedPage = PagePreiskalkulation;
        }

        private void OkNavigatorContent_SelectedPageChanged(object sender, System.EventArgs e)
        {
            // The sender must be the navigator and its selected page a Control, because the page's
            // Name chooses the control to focus.
            string PageName = ((Control)((OKNavigator)sender).SelectedPage).Name;
            this.FocusFirstNeededControl(PageName);
        }

        private void FocusFirstNeededControl(string PageName)
        {
            try
            {
                Control FocusControl = null;

                // Page names other than the three constants leave focus where it is.
                switch (PageName)
                {
                    case Artikel.ArtikelDiskret.PageName_PageAllgemein:
                        // A control is chosen only when it can take focus right now, and
                        // GUIHelpers.TabControlTranslator supplies the control that actually
                        // receives it.
                        if (Artikelnummer.CanFocus) FocusControl = GUIHelpers.TabControlTranslator(Artikelnummer);
                        break;
                    case Artikel.ArtikelDiskret.PageName_PageKalkulationUndLieferant:
                        if (EK1.CanFocus) FocusControl = GUIHelpers.TabControlTranslator(EK1);
                        break;
                    case Artikel.ArtikelDiskret.PageName_PageEinfuegeoptionen:
                        if (Gruppe.CanFocus) FocusControl = GUIHelpers.TabControlTranslator(Gruppe);
                        break;
                }

                // Nothing is focused when no control was found or it could not take focus.
                if (FocusControl != null)
                    FocusControl.Focus();

            }
            finally
            {
            }

        }


        protected override void OnValidateOnExit(System.Windows.Forms.FormClosingEventArgs e)
        {
            // A close that is already cancelled skips every check and question.
            if (!e.Cancel)
            {
                // Prüfen, ob DialogResult OK ist
                StringBuilder Errorbuilder = new StringBuilder();
                // Confirming with OK leads to the save checks; any other result leads to the
                // question about unsaved changes.
                if (this.DialogResult == System.Windows.Forms.DialogResult.OK)
                {

                    // Template records ("Grundeinstellung") are saved without a number and without
                    // the duplicate check.
                    if (ConfigIdP != "Grundeinstellung")
                    {
                        // An empty number stops the close: the user sees a hint, the general page
                        // is selected, its number field gets focus and e.Cancel is set.
                        if (string.IsNullOrEmpty(Artikelnummer.Text))
                        {
                            Errorbuilder.Append("Damit ein");
                            if(ConfigIdF == "Einzelartikel")
                            {
                                Errorbuilder.Append(" Artikel ");
                            }
                            else
                            {
                                Errorbuilder.Append(" Freitext ");
                            }
                            Errorbuilder.Append("gespeichert werden kann muß mindestens eine");
                            if (ConfigIdF == "Einzelartikel")
                            {
                                Errorbuilder.Append(" Artikelnummer ");
                            }
                            else
                            {
                                Errorbuilder.Append(" Freitextnummer ");
                            }
                            Errorbuilder.Append("eingegeben werden.");                            
                            MessageBox.Show(Errorbuilder.ToString(), "Hinweis",
                                System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.Information);
                            OkNavigatorContent.SelectedPage = PageAllgemein;
                            FocusFirstNeededControl(OkNavigatorContent.SelectedPage.Name);
                            e.Cancel = true;
                            return;
                        }

                        // Prüfen, ob ein doppelter Datensatz ensteht und Sicherheitsabfrage
                        if (ConfigIdP == "NeuVonTemplate" || ConfigIdP == "NeuAlsKopie" || ConfigIdP == "Bearbeiten")
                        {
                            // The normal type code of the current kind is searched, so template
                            // records are not counted as duplicates.
                            int ArtikelTyp = (int)TArtikelTyp_FixedChoice.ID.Artikel;
                            if(ConfigIdF == "Freitext")
                            {
                                ArtikelTyp = (int)TArtikelTyp_FixedChoice.ID.Freitext;
                            }
                            // Doubling single quotes keeps the number inside the SQL string
                            // literal: a number O'Neil becomes 'O''Neil'.
                            string Nummer = Artikelnummer.Text.Replace("'", "''");
                            string selectText = string.Empty;
                            // When editing, the record's own key is excluded, so a record saved
                            // again under its unchanged number does not count as a duplicate of
                            // itself.
                            if (configIdP == @"Bearbeiten")
                            {
                                // Without CtorID the query text stays empty and the duplicate
                                // check is skipped.
                                if (this.CtorID != null)
                                {
                                    selectText = string.Format(@"SELECT TArtikel.ArtikelTyp_"
                                        + "FixedChoiceID, TArtikel.Nummer " +
                                        @"FROM TArtikel " +
                                        @"WHERE (TArtikel.Nummer = '{0}') AND (TArtikel.ArtikelTyp_"
                                        + @"FixedChoiceID = {1}) AND (TArtikel.ArtikelID <> {2})",
                                        Nummer, ArtikelTyp, CtorID.TypedKey);
                                }
                            }
                            else
                            {
                                selectText = string.Format(@"SELECT TArtikel.ArtikelTyp_"
                                       + "FixedChoiceID, TArtikel.Nummer " +
                                       @"FROM TArtikel " +
                                       @"WHERE TArtikel.Nummer = '{0}' AND TArtikel.ArtikelTyp_"
                                       + @"FixedChoiceID = {1}", Nummer, 
                                       ArtikelTyp);
                            }
                            // The temporary table is filled only when a query was built.
                            if (selectText != string.Empty)
                            {
                                DataTable dtTemp = new DataTable("dtTemp");
                                // The database access object is disposed right after FillTable,
                                // before the result rows are checked.
                                using (IDbAccessHelpers DbAccess = DbManager.CreateMainDbAccess("ArtD_exit"))
                                {
                                    DbAccess.FillTable(dtTemp, selectText);
                                }
                                if(dtTemp != null)
                                {
                                    // Any returned row means another record of the same kind
                                    // already has this number.
                                    if (dtTemp.Rows.Count > 0)
                                    {
                                        Errorbuilder.Append("Es gibt bereits einen"); 
                                        if(ConfigIdF == "Einzelartikel")
                                        {
                                            Errorbuilder.Append(" Artikel ");
                                        }
                                        else
                                        {
                                            Errorbuilder.Append(" Freitext ");
                                        }
                                        Errorbuilder.Append("mit der gleichen Nummer."); 
                                        Errorbuilder.Append(Environment.NewLine);
                                        Errorbuilder.Append(Environment.NewLine);
                                        Errorbuilder.Append("Wollen Sie trotzdem speichern?");
                                        // Button2 makes "No" the default, and "No" cancels the
                                        // close; "Yes" lets the save go on despite the duplicate
                                        // number.
                                        if (MessageBox.Show(Errorbuilder.ToString(), "Doppelter Datensatz",
                                            MessageBoxButtons.YesNo, MessageBoxIcon.Stop,
                                            MessageBoxDefaultButton.Button2) == DialogResult.No)
                                        {
                                            e.Cancel = true;
                                            return;

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if (this.IsDirty)
                {
                    // Leaving without OK asks for confirmation only when IsDirty is set; "No", the
                    // default button, keeps the form open.
                    Errorbuilder.Append("Es sind Änderungen im");
                    if (ConfigIdF == "Einzelartikel")
                    {
                        Errorbuilder.Append(" Artikel ");
                    }
                    else
                    {
                        Errorbuilder.Append(" Freitext ");
                    }
                    Errorbuilder.Append("die noch nicht gespeichert wurden.");
                    Errorbuilder.Append(Environment.NewLine);
                    Errorbuilder.Append(Environment.NewLine);
                    Errorbuilder.Append("Wollen Sie wirklich abbrechen?");
                    if (MessageBox.Show(Errorbuilder.ToString(), "Bestätigung",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                            MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        protected override void OnSaveOnExit(FormClosingEventArgs e)
        {
            // Stays true when no refresh service exists, so the data then counts as saved and
            // IsDirty is cleared.
            bool RowsUpdated = true;
            // The base save logic runs first and may already set e.Cancel, which skips the update
            // below.
            base.OnSaveOnExit(e);
            // Writes only on an OK close with a data set that has changes; otherwise only the
            // cleanup below applies.
            if (!e.Cancel && DialogResult == DialogResult.OK && WorkingDataSet != null && WorkingDataSet.HasChanges())
            {
                // The inside-update flag is set for the duration of the write and reset in the
                // finally block, even when the update throws.
                WorkingDataSet_IsInsideUpdate = true;
                ApplyTouchDate("TouchDate");
                try
                {
                    if (WorkingDataSet_RefreshService != null)
                    {
                        // With the refresh of its own answer the new article gets the key the database gave it.
                        RowsUpdated = false;
                        // Presetting false on the line before means that if UpdateDataSet throws,
                        // the finally block still sees a failed update, starts the concurrency
                        // handling and keeps the form dirty.
                        RowsUpdated = WorkingDataSet_RefreshService.UpdateDataSet(WorkingDataSet, null, default(RefreshType));
                        // A failed update cancels the close, so the form stays open with its
                        // unsaved data.
                        e.Cancel = !RowsUpdated;
                        if (WorkingDataSet.Tables.Count > 0 && WorkingDataSet.Tables[0].Rows.Count > 0)
                        {
                            // CtorID takes the first primary-key column of the first row of
                            // Tables[0], which must hold an int.
                            CtorID = new OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<TArtikel, int>((int)WorkingDataSet.Tables[0].Rows[0][WorkingDataSet.Tables[0].PrimaryKey[0]]);
                        }
                    }
                }
                finally
                {
                    // The concurrency handling runs only when the update failed or threw.
                    if (!RowsUpdated)
                    {
                        // Die Behandlung von Konkurrenz erfolgt, falls kein Update möglich ist.
                        GUIHelpers.KonkurrenzSimpleHandling(this);
                    }
                    // IsDirty mirrors the outcome: cleared after a successful write, kept after a
                    // failed one.
                    IsDirty = !RowsUpdated;
                    WorkingDataSet_IsInsideUpdate = false;
                }
            }
            // Aufräumen und Callback
            if (!e.Cancel)
            {
                // The refresh service is disposed and dropped only when the form really closes,
                // which includes a close without OK.
                if (WorkingDataSet_RefreshService != null)
                {
                    this.WorkingDataSet_RefreshService.Dispose();
                    this.WorkingDataSet_RefreshService = null;
                }
                // The callback, when set, receives the first main row's key after any close that
                // is not cancelled, also when nothing was written.
                if (this.NewArtikelID_Callback != null && this.WorkingDataSet != null && this.WorkingDataSet.Tables[0].Rows.Count > 0)
                    NewArtikelID_Callback.SendMessage(new TypedTableTypedKey<TArtikel, int>((int)this.WorkingDataSet.Tables[0].Rows[0][this.WorkingDataSet.Tables[0].PrimaryKey[0]]));
            }
        }

        private void OkButtonOKSplit_GotFocus(object sender, EventArgs e)
        {
            // The split button's menu is rebuilt every time the button gets focus.
            CreateContextMenuItems();
        }

        private void CreateContextMenuItems()
        {
            // Clearing first keeps repeated focus changes from adding the same entries twice.
            OkButtonOKSplit.KitContextMenuItems.Items.Clear();
            if (ConfigIdF == "Einzelartikel")
            {
                OkButtonOKSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateMenuHeading("speichern!" + (Environment.NewLine) + "und weiteren Artikel anlegen"));
                // The item carries CallType.NewAsCopy and is handled by NewArtikel, which casts
                // the clicked item's Tag back to CallType.
                OkButtonOKSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("als Kopie dieses Artikels",
                    Wo5MainWindow.CallType.NewAsCopy, NewArtikel));
            }
            else
            {
                OkButtonOKSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateMenuHeading("speichern" + (Environment.NewLine) + "und weiteren Freitext anlegen"));
                OkButtonOKSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("als Kopie dieses Freitextes",
                    Wo5MainWindow.CallType.NewAsCopy, NewArtikel));
            }
        }

        /// <summary>
        /// A sender that is not a menu item defaults to NewAsCopy. The form is then reinitialised
        /// from the current data set with the business class that matches ConfigIdF.
        /// </summary>
        private void NewArtikel(object sender, EventArgs e)
        {
            Wo5MainWindow.CallType ArtType = Wo5MainWindow.CallType.NewAsCopy;
            if (sender is KryptonContextMenuItem)
                ArtType = (Wo5MainWindow.CallType)((KryptonContextMenuItem)sender).Tag;
            // Only NewAsCopy is handled; any other CallType leaves the form unchanged.
            switch (ArtType)
            {
                case Wo5MainWindow.CallType.NewAsCopy:
                    if (ConfigIdF == "Einzelartikel")
                    {
                        this.ReinitializeWithOldDataSet(typeof(ArtikelBusinessClass), this.lateBinder1);
                    }
                    else
                    {
                        this.ReinitializeWithOldDataSet(typeof(FreitextBusinessClass), this.lateBinder1);
                    }
                    break;
            }
        }

        private void Lagerort_EditButtonClick(object sender, EventArgs e)
        {
            // The callback result starts at -1, which the code below treats as no selection.
            using (TypedPrimaryKeyCallback<TLagerOrt_FixedChoice, int> Callback = new TypedPrimaryKeyCallback<TLagerOrt_FixedChoice, int>(this, -1))
            {
                // The stock table may be missing from the data set, in which case the lookup
                // returns null and the plugin opens with -1.
                DataTable TArtikelBestand = WorkingDataSet.Tables["TArtikelBestand"];
                int LagerOrtID = -1;
                // Index 0 of the selection counts as no choice, so the stored storage place is
                // passed only when a later entry is selected; Convert.ToInt16 requires the id to
                // fit into a short.
                if (TArtikelBestand != null && TArtikelBestand.Rows.Count > 0 && Lagerort.SelectedIndex > 0)
                    LagerOrtID = Convert.ToInt16(TArtikelBestand.Rows[0]["LagerOrt_FixedChoiceID"]);
                // The selection is held while the modal plugin is open and released in the finally
                // block, even if the plugin throws.
                Lagerort.SuspendChanges();
                try
                {
                    GUIHelpers.ShowModalPlugin("KIT.Settings.Artikel_Lagerort", TableKeyCreator.CreateTypedTableKey(typeof(TLagerOrt_FixedChoice), LagerOrtID), Callback.CallBack);
                }
                finally
                {
                    Lagerort.ResumeChanges();
                }
                // Nothing is rebound when the plugin returned nothing or returned -1.
                if (Callback.ResultReceived && Callback.Result != -1)
                {
                    // Die Auswahl liest ihre Zeilen neu (auch ein eben angelegter Lagerort steht darin).
                    BindLagerort();
                    // Selects the entry whose first column equals the returned id; if no entry
                    // matches, the selection stays as BindLagerort left it.
                    for (int k = 0; k < Lagerort.Items.Count; k++)
                        if ((int)((DataRowView)Lagerort.Items[k])[0] == Callback.Result)
                            Lagerort.SelectedIndex = k;
                }
            }
        }

        private void MWSt_EditButtonClick(object sender, EventArgs e)
        {
            using (TypedPrimaryKeyCallback<TArtikelMWSt_FixedChoice, int> Callback = new TypedPrimaryKeyCallback<TArtikelMWSt_FixedChoice, int>(this, -1))
            {
                // The current VAT id is read from the first TArtikel row, so that row must exist
                // before the picker opens; without a VAT yet (new article) it opens with -1, like the storage place.
                object MWStIDWert = WorkingDataSet.Tables["TArtikel"].Rows[0]["ArtikelMWSt_FixedChoiceID"];
                // Convert.ToInt16 requires the stored VAT id to fit into a short.
                int MWStID = Convert.IsDBNull(MWStIDWert) ? -1 : Convert.ToInt16(MWStIDWert);
                // Both VAT selections are held while the plugin is open and released in reverse
                // order in the finally block, even if the plugin throws.
                MWSt.SuspendChanges();
                MWSt1.SuspendChanges();
                try
                {
                    GUIHelpers.ShowModalPlugin("KIT.Settings.Artikel_MWSt", TableKeyCreator.CreateTypedTableKey(typeof(TArtikelMWSt_FixedChoice), MWStID), Callback.CallBack);
                }
                finally
                {
                    MWSt1.ResumeChanges();
                    MWSt.ResumeChanges();
                }
                if (Callback.ResultReceived && Callback.Result != -1)
                {
                    // Wie bei der Einheit: beide Auswahlen zeigen den übernommenen Satz (auch einen eben angelegten), die Preise rechnen mit ihm.
                    BindChoice(MWSt, WorkingDataSet.Tables["TArtikel"], "TArtikelMWSt_FixedChoice", Callback.Result);
                    // The second VAT selection is rebound against the same TArtikel table, but
                    // without the returned id.
                    BindChoice(MWSt1, WorkingDataSet.Tables["TArtikel"], "TArtikelMWSt_FixedChoice");
                }
            }
        }

        private void Einheit_EditButtonClick(object sender, EventArgs e)
        {
            using (TypedPrimaryKeyCallback<TArtikelEinheit_FixedChoice, int> Callback = new TypedPrimaryKeyCallback<TArtikelEinheit_FixedChoice, int>(this, -1))
            {
                // Like the VAT id, the unit id is read from the first TArtikel row, which must
                // exist; a missing unit opens the picker with -1, and Convert.ToInt16 requires the
                // id to fit into a short.
                object EinheitIDWert = WorkingDataSet.Tables["TArtikel"].Rows[0]["ArtikelEinheit_FixedChoiceID"];
                int EinheitID = Convert.IsDBNull(EinheitIDWert) ? -1 : Convert.ToInt16(EinheitIDWert);
                // The unit selection is held for the duration of the modal plugin and released in
                // the finally block, even if the plugin throws.
                Einheit.SuspendChanges();
                try
                {
                    GUIHelpers.ShowModalPlugin("KIT.Settings.Artikel_Einheit", TableKeyCreator.CreateTypedTableKey(typeof(TArtikelEinheit_FixedChoice), EinheitID), Callback.CallBack);
                }
                finally
                {
                    Einheit.ResumeChanges();
                }
                if (Callback.ResultReceived && Callback.Result != -1)
                {
                    // Die Auswahl liest ihre Zeilen neu und zeigt die übernommene Einheit (auch eine eben angelegte).
                    BindChoice(Einheit, WorkingDataSet.Tables["TArtikel"], "TArtikelEinheit_FixedChoice", Callback.Result);
                }
            }
        }
    }
}
