/*
 * Loads a correspondence record (letter, fax, e-mail or short letter) and shapes the input form
 * around it. GetDataSet checks that the loaded row's type matches the type derived from ConfigIdF
 * and ConfigIdP, sets up handling of the own and foreign person, and stores the record's own
 * person in the persisted settings. New rows and template rows take their type, user, persons and
 * date from the same configuration and settings. The form's height chooses a detailed or simple
 * layout, which sets the customer view, the tab order and a fixed splitter height. The customer's
 * rating and remark set the look and tooltip of the customer header.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Helpers;
using static IxvoTia.OfficeKit.HistoryService;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using SimmoTech.Utils.Data;
using Resources = IxvoTia.Wo5.Korrespondenz.Properties.Resources;

namespace IxvoTia.Wo5.Korrespondenz
{
    public sealed partial class KorrespondenzDiskret : Wo5MaskOnlyInputWindow
    {
        /// <summary>
        /// Returns the base data set, after checking the record's type against the configuration
        /// and preparing person data; throws InvalidOperationException when they disagree.
        /// </summary>
        protected override FastSerializableDataSet GetDataSet(SqlConditionObject<bool> Condition)
        {
            var MyDataSet = base.GetDataSet(Condition);

            // An empty result is returned unchanged. A history entry is removed only when a
            // positive key was passed in, meaning the record existed but is gone now.
            if (MyDataSet.Tables[0].Rows.Count == 0)
            {
                if (CtorID != null && CtorID.TypedKey > 0)//Nur WENN der Datensatz beim Update gelöscht wurde, diesen aus der Historie entfernen!
                {
                    // Builds the history key as CompanyId.PluginId.Bearbeiten+ConfigIdF, so for
                    // ConfigIdF "Brief" it ends in "Bearbeiten+Brief".
                    var pluginElementId = string.Format("{0}.{1}.{2}{3}{4}", PluginInit.CompanyId, PluginInit.PluginId, "Bearbeiten", "+", ConfigIdF);
                    WindowHistoryPusher.RemoveEntry(pluginElementId, CtorID);
                }
                return MyDataSet;//DS leer, also hier nichts machen
            }

            var dtTyp = new TKorrespondenzTyp_FixedChoice();

            var ok = false;
            // Only the relation from the type table to the main table counts; if none is found, ok
            // stays false and the exception below is thrown.
            foreach (DataRelation Rel in MyDataSet.Tables[dtTyp.Name].ChildRelations)
            {
                if (Rel.ChildTable == MyDataSet.Tables[0])
                {
                    // Integer division by two pairs neighbouring ids: 1 and 2 give 1, 3 and 4 give
                    // 2. Example: row type 2 and KorrespondenzTypeID 1 (Brief, not
                    // Grundeinstellung) give 3/2 = 1 and 2/2 = 1, so they match. The check
                    // compares the correspondence kind and ignores the base-setting variant.
                    ok = ((int)Rel.ChildTable.Rows[0][dtTyp.PrimaryKey] + 1) / 2 == (KorrespondenzTypeID + 1) / 2;
                    break;
                }
            }
            if (!ok)
            {
                throw new System.InvalidOperationException("ConfigID und DatenSatz widersprechen sich im Korrespondenztyp!");
            }

            PersonEigenFremd = new PrintJobPersonEigenFremdHandling(MyDataSet, true);

            // The value is read as an object, so a missing value (not an int) leaves the default
            // assumption below in place.
            var eigenPersonID = MyDataSet.Tables[0].Rows[0][DataColumnParser.FindColumn("Person(Eigen)", MyDataSet.Tables[0])];
            var isDefSettingPersonEigen = true; //default setting eigene Person angenommen
            // The own person counts as differing from the default only when the row holds an int
            // id that is not equal to the Reference_EigeneDaten setting.
            if (eigenPersonID is int id
                && (int)SettingsManager.GetSettings(false)[SettingsManager.GlobalSetting.Reference_EigeneDaten] != id)
            {
                isDefSettingPersonEigen = false;
            }

            switch (ConfigIdP)
            {
                // A copy returns early. It skips the "Angelegt durch" info and the settings update
                // that the other cases reach.
                case "NeuAlsKopie":
                    if (!isDefSettingPersonEigen)//nur wenn die eigene Person verschieden ist vom default und wenn beim Kopieren entfernt werden soll
                    {
                        PersonEigenFremd.PersonEigen.Rows.Clear();
                    }
                    return MyDataSet;
                // A template clears the own person in the same way but falls through, so the info
                // text and settings update still run.
                case "NeuVonTemplate":
                    if (!isDefSettingPersonEigen)//nur wenn die eigene Person verschieden ist vom default und wenn beim neu Erstellen entfernt werden soll 
                    {
                        PersonEigenFremd.PersonEigen.Rows.Clear();
                    }
                    break;
                default:
                    break;
            }

            if (!isDefSettingPersonEigen)
            {
                // The cast holds because the flag is false only when eigenPersonID matched the int
                // pattern above.
                EigPersonInfo = $"Angelegt durch: {GetEigPersonInfo((int)eigenPersonID)}";
            }

            // Records the record's own person under Reference_EigeneDaten, so later reads of that
            // setting (such as MakeTemplateChildTables) see it.
            PersistedGlobalSettings.Settings.Customize(SettingsManager.GlobalSetting.Reference_EigeneDaten, eigenPersonID);
            return MyDataSet;
        }
        
        /// <summary>
        /// Without PluginInit, the URI is built for target bo from the plugin info, the name
        /// "KIT.KorrespondenzDiskret" and UriConfigID.
        /// </summary>
        protected override string GetDataSetURI()
        {
            if (PluginInit != null)
            {
                return base.GetDataSetURI();
            }
            return OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.bo, ((IPluginHelperHandling)this).GetPluginInfo(), string.Format("{0}.{1}", "KIT", "KorrespondenzDiskret"),
                                           UriConfigID);
        }

        /// <summary>
        /// Maps ConfigIdF to a type id. Grundeinstellung gives the even id (Brief 2, Kurzbrief 6,
        /// Fax 4, EMail 8) and any other ConfigIdP gives the odd id one below it. An unknown
        /// ConfigIdF throws, which also makes GetDataSet and GetNewMainRow throw.
        /// </summary>
        private int KorrespondenzTypeID
        {
            get
            {
                switch (ConfigIdF)
                {
                    case "Brief":
                        return (ConfigIdP == "Grundeinstellung" ? 0 : -1) + 2;
                    case "Fax":
                        return (ConfigIdP == "Grundeinstellung" ? 0 : -1) + 4;
                    case "EMail":
                        return (ConfigIdP == "Grundeinstellung" ? 0 : -1) + 8;
                    case "Kurzbrief":
                        return (ConfigIdP == "Grundeinstellung" ? 0 : -1) + 6;
                    default:
                        throw new System.InvalidOperationException("Dieser Schriftverkehrs-Typ wird nicht unterstützt!");
                }
            }
        }

        protected override DataRow GetNewMainRow(DataTable MainTable)
        {
            var RetVal = base.GetNewMainRow(MainTable);
            // Adding 1 when not Grundeinstellung undoes the -1 above, so a new row always gets the
            // even id. Example: Brief with another ConfigIdP gives 1 + 1 = 2.
            RetVal[cKorrespondenzTyp_FixedChoiceID] = KorrespondenzTypeID + (ConfigIdP == "Grundeinstellung" ? 0 : 1);
            return RetVal;
        }

        /// <summary>
        /// Fills the first row of the template's main table with defaults; other tables are only
        /// handled by the base class.
        /// </summary>
        protected override void MakeTemplateChildTables(DataTable Table)
        {
            base.MakeTemplateChildTables(Table);

            if (Table.TableName == new TKorrespondenz().Name) //Vorlagefall: Persönliche Voreinstellung
            {
                if (RelatedID != null)
                {
                    // The foreign person comes from the related record's key when one was passed
                    // in; otherwise the field keeps its prior value.
                    Table.Rows[0][FieldName_PersonID_Fremd] = (int)RelatedID.Key; //Fremde Person im Brief liegt im selben Brief 
                }
                var settings = SettingsManager.GetSettings(false);
                Table.Rows[0][FieldName_BenutzerID] = PrincipalAccess.CurrentIdentity.BenutzerID;
                // The own person is read from the Reference_EigeneDaten setting and cast to int.
                Table.Rows[0][FieldName_PersonID_Eigen] = (int)settings[SettingsManager.GlobalSetting.Reference_EigeneDaten];//Setting:Person(Eigene) liegt im Brief(aber aus dem Settings 514 holen)
                Table.Rows[0][FieldName_Datum] = DateTime.Today; //DATUM setzen
            }
        }
        
        protected override void InitializeOkHeaderGroupForMaskNavigation()
        {
            // Sets the navigation order customer, search, document, starting at the first group.
            base.InitializeOkHeaderGroupForMaskNavigation(new OKHeaderGroupForMask[] { HGrpKunde, HGrpSchriftverkehrSuchen, HGrpDokument }, 0);
        }

        /// <summary>
        /// With no customer chosen (PersonID below 1), focus goes to the customer search and
        /// nothing else runs. Otherwise it goes to the e-mail field for EMail or the fax field for
        /// other types, and falls back to the subject when that field cannot take focus.
        /// </summary>
        private void FocusFirstNeededControl(string PageName)
        {
            if (Kunde.PersonID < 1)
            {
                if (Kunde.CanFocus)
                {
                    Kunde.Focus();
                }
                return;//--------------------------------------------->
            }

            Control SetFocusTo = null;
            if (ConfigIdF == "EMail")
            {
                if (Kunde._EMail.CanFocus)
                {
                    SetFocusTo = Kunde._EMail.TabControlTranslator();
                }
                else
                {
                    SetFocusTo = Betreff.TabControlTranslator();
                }
            }
            else
            {
                if (Kunde._Fax.CanFocus)
                {
                    SetFocusTo = Kunde._Fax.TabControlTranslator();
                }
                else
                {
                    SetFocusTo = Betreff.TabControlTranslator();
                }
            }
            SetFocusTo?.Focus();
        }

        /// <summary>
        /// switchHeight splits the form height into two bands. AdjustLayout runs only when the band
        /// changes, so resizing within one band does not repeat the layout work.
        /// </summary>
        private void KorrespondenzDiskret_SizeChanged(object sender, EventArgs e)
        {
            if (Height >= switchHeight)
            {
                DetailedLayout = LayoutStyle.detailed;
            }
            else
            {
                DetailedLayout = LayoutStyle.simple;
            }

            if (lastStateDetailed != DetailedLayout)
            {
                lastStateDetailed = DetailedLayout;
                AdjustLayout();
            }
        }

        private void AdjustLayout()
        {
            // The minimum height stays in effect for the simple Brief and Kurzbrief layouts and
            // for unknown types.
            int NeededHeight = _NeededHeight_Min;

            SuspendLayout();
            try
            {
                // Each type sets the customer view and where Tab goes after the last customer
                // field, so the tab order leads into the next field the form shows.
                switch (ConfigIdF)
                {
                    case "Brief":
                        if (DetailedLayout == LayoutStyle.detailed)
                        {
                            NeededHeight = _NeededHeight_Brief;
                            Kunde.ViewMode = OKMaskSearch.View.Stammdaten;
                            Kunde.ShowMode = OKMaskSearch.Mode.search_editable_with_editbutton;
                            // In the detailed view the tab chain runs from the customer's place
                            // field to the subject; the simple view starts it from the search
                            // field instead.
                            Kunde._Ort.NextTabControl = Betreff.TabControlTranslator();
                        }
                        else
                        {
                            Kunde.ViewMode = OKMaskSearch.View.Info;
                            Kunde.ShowMode = OKMaskSearch.Mode.search_editable_with_editbutton;
                            Kunde.Suchfeld.NextTabControl = Betreff.TabControlTranslator();
                        }
                        break;
                    case "Fax":
                        // Fax and EMail use their own height regardless of the detailed or simple
                        // layout.
                        NeededHeight = _NeededHeight_Fax;
                        Kunde.ViewMode = OKMaskSearch.View.Info_Kommunikation;
                        // Only the fax number is shown for faxes, so the e-mail label and field
                        // are hidden.
                        Kunde.EMailLbl.Visible = false;
                        Kunde._EMail.Visible = false;
                        Kunde._Fax.NextTabControl = Betreff.TabControlTranslator();
                        break;
                    case "EMail":
                        NeededHeight = _NeededHeight_EMail;
                        //Attachment for EMail only
                        AnhangLbl.Visible = true;
                        AnhaengeGrp.Visible = true;
                        BtnAnhangHinzufügen.Visible = true;

                        Kunde.FaxLbl.Visible = false;
                        Kunde._Fax.Visible = false;
                        Kunde.ViewMode = OKMaskSearch.View.Info_Kommunikation;
                        Kunde._EMail.NextTabControl = Betreff.TabControlTranslator();
                        break;
                    case "Kurzbrief":
                        // Short letters have no subject or salutation, so their customer tab chain
                        // ends at the date field instead of the subject.
                        BetreffLbl.Visible = false;
                        Betreff.Visible = false;
                        AnredeLbl.Visible = false;
                        Anrede.Visible = false;
                        Datum.NextTabControl = Zeichnung;//Datum direkt zu Zeichnung ohne Betreff
                        if (DetailedLayout == LayoutStyle.detailed)
                        {
                            NeededHeight = _NeededHeight_Brief;
                            Kunde.ViewMode = OKMaskSearch.View.Stammdaten;
                            Kunde.ShowMode = OKMaskSearch.Mode.search_editable_with_editbutton;
                            Kunde._Ort.NextTabControl = Datum.TabControlTranslator();
                        }
                        else
                        {
                            Kunde.ViewMode = OKMaskSearch.View.Info;
                            Kunde.ShowMode = OKMaskSearch.Mode.search_editable_with_editbutton;
                            Kunde.Suchfeld.NextTabControl = Datum.TabControlTranslator();
                        }
                        break;
                    default:
                        break;
                }
                // Adds the panel's top and bottom padding to the content height. Example: 200 plus
                // padding 5 and 5 gives a splitter distance of 210.
                NeededHeight += SplitContainer.Panel1.Padding.Bottom + SplitContainer.Panel1.Padding.Top;
                // The splitter is unlocked only long enough to move it, then locked again so the
                // user cannot drag it.
                SplitContainer.IsSplitterFixed = false;
                SplitContainer.SplitterDistance = NeededHeight;
                SplitContainer.IsSplitterFixed = true;
            }
            finally
            {
                // Resuming in finally keeps layout from staying suspended if any step above
                // throws.
                ResumeLayout(performLayout: true);
            }
        }

        /// <summary>
        /// Refreshes the customer header whenever the customer's rating changes.
        /// </summary>
        private void Kunde_PersonBewertung_FixedChoiceIDChanged(object sender, EventArgs e)
        {
            SetBemerkungInfo();
        }

        /// <summary>
        /// Sets the customer header's icon, background and heading from the rating, and puts the
        /// customer's remark, or a no-remarks note, into the icon's tooltip.
        /// </summary>
        private void SetBemerkungInfo()
        {
            switch (Kunde.PersonBewertung_FixedChoiceID)
            {
                // Good, like the default case, uses a plain solid header with the heading
                // "Kundendaten"; only good shows an icon.
                case (int)GlobalContainers.APersonBewertung.peBoty_Good_:
                    HGrpKunde.ButtonSpecs[0].Image = Resources.Good_16;
                    HGrpKunde.StateNormal.HeaderPrimary.Back.Color1 = Color.Transparent;
                    HGrpKunde.StateNormal.HeaderPrimary.Back.ColorAngle = (float)0.0;
                    HGrpKunde.StateNormal.HeaderPrimary.Back.ColorStyle = PaletteColorStyle.Solid;
                    HGrpKunde.ValuesPrimary.Heading = "Kundendaten";
                    break;
                case (int)GlobalContainers.APersonBewertung.peBoty_Warning_:
                    HGrpKunde.ButtonSpecs[0].Image = Resources.Warning_16;
                    HGrpKunde.StateNormal.HeaderPrimary.Back.Color1 = Color.Transparent;
                    // Warning and stop use a diagonal two-colour background at 120 degrees, yellow
                    // for warning and red for stop.
                    HGrpKunde.StateNormal.HeaderPrimary.Back.Color2 = Color.FromArgb(234, 234, 0);
                    HGrpKunde.StateNormal.HeaderPrimary.Back.ColorAngle = 120;
                    HGrpKunde.StateNormal.HeaderPrimary.Back.ColorStyle = PaletteColorStyle.SolidRightDiagonalMiddle;
                    HGrpKunde.ValuesPrimary.Heading = "Kunde ist auffällig";
                    break;
                case (int)GlobalContainers.APersonBewertung.peBoty_Stop_:
                    HGrpKunde.ButtonSpecs[0].Image = Resources.Stop_16;
                    HGrpKunde.StateNormal.HeaderPrimary.Back.Color1 = Color.Transparent;
                    HGrpKunde.StateNormal.HeaderPrimary.Back.Color2 = Color.Red;
                    HGrpKunde.StateNormal.HeaderPrimary.Back.ColorAngle = 120;
                    HGrpKunde.StateNormal.HeaderPrimary.Back.ColorStyle = PaletteColorStyle.SolidRightDiagonalMiddle;
                    HGrpKunde.ValuesPrimary.Heading = "Kunde ist gesperrt";
                    break;
                default:
                    // An unknown or unset rating removes the icon.
                    HGrpKunde.ButtonSpecs[0].Image = null;
                    HGrpKunde.StateNormal.HeaderPrimary.Back.Color1 = Color.Transparent;
                    HGrpKunde.StateNormal.HeaderPrimary.Back.ColorAngle = (float)0.0;
                    HGrpKunde.StateNormal.HeaderPrimary.Back.ColorStyle = PaletteColorStyle.Solid;
                    HGrpKunde.ValuesPrimary.Heading = "Kundendaten";
                    break;
            }

            // A null or empty remark gets the fixed text, so the tooltip never keeps the previous
            // customer's remark.
            if (Kunde.Bemerkung != null && Kunde.Bemerkung.Length > 0)
            {
                HGrpKunde.ButtonSpecs[0].ToolTipBody = Kunde.Bemerkung;
            }
            else
            {
                HGrpKunde.ButtonSpecs[0].ToolTipBody = "Es sind keine Bemerkungen vorhanden.";
            }
        }
    }
}
