/*
 * Toolbar handlers and helpers for the person search control. The create-new handler gets a
 * creation plugin ID and opens a plugin session seeded with the control's exported values. It then
 * adopts the returned person ID, polls the database until that row can be read, and reloads the
 * search data. GetValueDictionary and SetValueDictionary move property values in and out of string
 * dictionaries, choosing properties by ValueExportAttribute filters built from the panels enabled
 * in ViewModeActivPanels. The remaining methods apply plugin styles and background colors, and
 * re-run the layout on resize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Remoting;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Business.Validation;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.Constants;

namespace IxvoTia.Wo5.GUITools
{
    public sealed partial class OKMaskSearch : UserControl, ISupportInitialize, IGUIPropertyAccessProvider, IGUIEventAccessProvider, IGUIAccessorProvider, IMementoOwner
    {
        #region ToolStrip
        private void AsNew_Click(object sender, EventArgs e)
        {
            try
            {
                // Gets the ID of the plugin that creates a person. The wait cursor is set only
                // after this call, and the finally block restores it whether or not anything is
                // created.
                string plguinID = GetNewPlugingCreationID(SearchMode, Search.All, ShowNewDialogOnNewCall);
                Cursor.Current = Cursors.WaitCursor;
                // An empty ID means no plugin is available or chosen, so nothing is created and
                // only the cursor is reset.
                if (plguinID != string.Empty)
                {
                    // The session is seeded with the unfiltered dictionary, so values from every
                    // exported panel are passed, not only the visible ones.
                    using (PluginCallSession<int> PCS = PluginCallSession<int>.CreateSession(plguinID, typeof(TPerson).FullName, null, GetValueDictionary(false)))
                    {
                        // Passed by ref so the plugin can write the new ID into it. The control's
                        // PersonID changes only when the result is accepted below.
                        int myPersonID = _PersonID;
                        if (ShowNewDialogOnNewCall)
                        {
                            // Only OK and Save adopt the returned ID. Any other result leaves the
                            // control unchanged.
                            switch (PCS.Call(this.FindForm(), ref myPersonID))
                            {
                                case KitDialogResult.OK:
                                case KitDialogResult.Save:
                                    PersonID = myPersonID;
                                    // Waits for the new row before the lookup so the reload can
                                    // find it. The bool result is ignored, so the lookup runs even
                                    // after the wait times out.
                                    WaitForID(PersonID);
                                    SearchComponent.LookupDataForPrimaryKeyCommand.PerformExecute();
                                    break;
                            }
                        }
                        else
                        {
                            // Runs the plugin's "SaveAndExit" service without showing a dialog.
                            // Interrupted is treated the same as Succeed.
                            KitServiceResult ret = PCS.InvokeService(this.FindForm(), ref myPersonID, "SaveAndExit");
                            if (ret == KitServiceResult.Succeed || ret == KitServiceResult.Interrupted)
                            {
                                PersonID = myPersonID;
                                WaitForID(PersonID);
                                SearchComponent.LookupDataForPrimaryKeyCommand.PerformExecute();
                                MessageBox.Show(this, "Das Anlegen der neuen Person war erfolgreich!", "Neue Person", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                            else
                                MessageBox.Show(this, "Die neue Person konnte nicht angelegt werden!", "Neue Person", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                    }
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Returns true as soon as a row with this primary key exists. Otherwise it checks 10 times
        /// with a MainDbWaitLazyWrite(500) after each miss, so a failure makes 10 checks and 10
        /// waits before returning false.
        /// </summary>
        private bool WaitForID(int PersonID)
        {
            using (var DbAccess = DbManager.CreateMainDbAccess("Srch_WFID"))
            {
                // The new instance is used only to supply the table name and primary key column
                // for the existence test.
                TPerson person = new TPerson();
                // The flag returned by Open is handed to Close in the finally block, so the close
                // matches this open even on an early return.
                bool opened = DbAccess.Open();
                try
                {
                    for (int i = 0; i < 10; i++)
                    {
                        if (DbAccess.TestExistance(person.Name, new string[] { person.PrimaryKey }, new object[] { PersonID }))
                            return true;
                        DbAccessHelpers.MainDbWaitLazyWrite(500);
                    }
                    return false;
                }
                finally { DbAccess.Close(opened); }
            }
        }



        /// <summary>
        /// Clears the search and field values through the shared Clear routine.
        /// </summary>
        private void ClearAll_Click(object sender, EventArgs e)
        {
            Clear();
        }


        /// <summary>
        /// Overload that fills and returns a new dictionary. The default is the filtered export.
        /// </summary>
        public Dictionary<string, string> GetValueDictionary(bool filtered = true)
        {
            Dictionary<string, string> _ret = new Dictionary<string, string>();
            GetValueDictionary(_ret, filtered);
            return _ret;
        }
        /// <summary>
        /// Writes into the caller's dictionary and overwrites any existing key with the same
        /// property name. Filtered mode exports only properties tagged for panels enabled in
        /// ViewModeActivPanels, while unfiltered mode asks for ActivPanels.All.
        /// </summary>
        public void GetValueDictionary(Dictionary<string, string> Values, bool filtered = true)
        {
            PropertyDescriptorCollection props = null;
            if (filtered)
            {
                // Each panel value is masked with JustPanels. Zero results, Info and panels not
                // enabled in the view mode are dropped.
                var filterValues = EnumProperties<ActivPanels>.GetAll().Select(e => e.Enum & ActivPanels.JustPanels).Where(e => e != 0 && e != ActivPanels.Info && ViewModeActivPanels.HasFlag(e));
                // Starts from OverlapAny and ORs in every remaining panel flag, so a single
                // attribute carries the whole combined mask.
                ActivPanels filterEnums = ActivPanels.OverlapAny;
                foreach (ActivPanels filterValue in filterValues)
                    filterEnums |= filterValue;
                props = TypeDescriptor.GetProperties(this, new Attribute[] { new ValueExportAttribute(filterEnums) });
            }
            else
                props = TypeDescriptor.GetProperties(this, new Attribute[] { new ValueExportAttribute(ActivPanels.All) });
            foreach (PropertyDescriptor prop in props)
            {
                object _value = prop.GetValue(this);
                // Properties that return null are never exported, in either mode.
                if (_value != null)
                {
                    string sv = _value.ToString();
                    // Filtered mode writes every non-null value. Unfiltered mode skips only a
                    // blank Kundennummer. Example: unfiltered, Kundennummer "  " gives false,
                    // false, false, so the key is not written; a blank Vorname is still written.
                    if (filtered || !string.IsNullOrWhiteSpace(sv) || prop.Name != "Kundennummer")
                        Values[prop.Name] = sv;
                }
            }
        }
        /// <summary>
        /// Properties with no matching key keep their current value, and extra keys are ignored.
        /// Unlike the export, it passes one ValueExportAttribute per enabled panel, using the
        /// unmasked enum values.
        /// </summary>
        public void SetValueDictionary(Dictionary<string, string> Values)
        {
            // Excludes zero, Info and panels not enabled in ViewModeActivPanels, the same rule the
            // filtered export applies.
            ValueExportAttribute[] vals = EnumProperties<ActivPanels>.GetAll().Where(e => e.Enum != 0 && e.Enum != ActivPanels.Info && ViewModeActivPanels.HasFlag(e.Enum))
                .Select(e => new ValueExportAttribute(e.Enum)).ToArray();
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(this, vals);
            foreach (PropertyDescriptor prop in props)
            {
                if (Values.TryGetValue(prop.Name, out string _value))
                {
                    // Convert.ChangeType turns the stored string into the property's type. If the
                    // text cannot be converted, an exception is thrown and the remaining
                    // properties are not set.
                    prop.SetValue(this, Convert.ChangeType(Values[prop.Name], prop.PropertyType));
                }
            }
        }
        /// <summary>
        /// Does nothing until a plugin session exists. It applies the session's style to the search
        /// inputs and to every edit field in each panel.
        /// </summary>
        private void SetPluginColorStyle()
        {
            if (_PCS != null)
            {
                StyleHelper.ActiveStyle(Suchfeld, PCS);
                StyleHelper.ActiveStyle(SucheInFeld, PCS);
                StyleHelper.ActiveStyle(_Kundennummer, PCS);
                StyleHelper.ActiveStyle(_UStId, PCS);
                // Some fields are cast so they are passed to ActiveStyle as OKTextboxLight.
                StyleHelper.ActiveStyle((OKTextboxLight)_Anrede, PCS);
                StyleHelper.ActiveStyle((OKTextboxLight)_Titel, PCS);
                StyleHelper.ActiveStyle(_Vorname, PCS);
                StyleHelper.ActiveStyle(_Nachname, PCS);
                StyleHelper.ActiveStyle(_Firma, PCS);
                StyleHelper.ActiveStyle(_Zusatz1, PCS);
                StyleHelper.ActiveStyle(_Zusatz2, PCS);
                StyleHelper.ActiveStyle(_Strasse, PCS);
                StyleHelper.ActiveStyle((OKTextboxLight)_PLZ, PCS);
                StyleHelper.ActiveStyle(_Ort, PCS);
                StyleHelper.ActiveStyle((OKTextboxLight)_Land, PCS);
                StyleHelper.ActiveStyle((OKTextboxLight)_LieferAnrede, PCS);
                StyleHelper.ActiveStyle((OKTextboxLight)_LieferTitel, PCS);
                StyleHelper.ActiveStyle(_LieferVorname, PCS);
                StyleHelper.ActiveStyle(_LieferNachname, PCS);
                StyleHelper.ActiveStyle(_LieferFirma, PCS);
                StyleHelper.ActiveStyle(_LieferZusatz1, PCS);
                StyleHelper.ActiveStyle(_LieferZusatz2, PCS);
                StyleHelper.ActiveStyle(_LieferStrasse, PCS);
                StyleHelper.ActiveStyle(_LieferPLZ, PCS);
                StyleHelper.ActiveStyle(_LieferOrt, PCS);
                StyleHelper.ActiveStyle((OKTextboxLight)_LieferLand, PCS);
                StyleHelper.ActiveStyle(_Beschreibung, PCS);
                StyleHelper.ActiveStyle(_Inhaber, PCS);
                StyleHelper.ActiveStyle(_BLZ, PCS);
                StyleHelper.ActiveStyle(_Bank, PCS);
                StyleHelper.ActiveStyle(_Kontonummer, PCS);
                StyleHelper.ActiveStyle(_IBAN, PCS);
                StyleHelper.ActiveStyle(_BIC, PCS);
                StyleHelper.ActiveStyle(_MandatsrefNr, PCS);
                StyleHelper.ActiveStyle(_Fax, PCS);
                StyleHelper.ActiveStyle(_EMail, PCS);

            }
        }

        /// <summary>
        /// Gives every description label the shared description text color and the control's
        /// current backColor, so labels blend with the panels that UpdateGUIColor paints.
        /// </summary>
        private void SetLableForeColors()
        {
            SucheInfo.ForeColor = Wo5Colors.DescriptionLableForeColor;
            SucheInfo.BackColor = backColor;
            SucheInFeldInfo.ForeColor = Wo5Colors.DescriptionLableForeColor;
            SucheInFeldInfo.BackColor = backColor;

            KundennummerLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            KundennummerLbl.BackColor = backColor;
            UStIdLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            UStIdLbl.BackColor = backColor;
            InfoInfo.ForeColor = Wo5Colors.DescriptionLableForeColor;
            InfoInfo.BackColor = backColor;

            AnredeTitelLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            AnredeTitelLbl.BackColor = backColor;
            VornameLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            VornameLbl.BackColor = backColor;
            NachnameLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            NachnameLbl.BackColor = backColor;
            FirmaLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            FirmaLbl.BackColor = backColor;
            Zusatz1Lbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            Zusatz1Lbl.BackColor = backColor;
            Zusatz2Lbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            Zusatz2Lbl.BackColor = backColor;
            StrasseLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            StrasseLbl.BackColor = backColor;
            LandPLZOrtLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            LandPLZOrtLbl.BackColor = backColor;

            LieferAnredeTitelLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            LieferAnredeTitelLbl.BackColor = backColor;
            LieferVornameLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            LieferVornameLbl.BackColor = backColor;
            LieferNachnameLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            LieferNachnameLbl.BackColor = backColor;
            LieferFirmaLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            LieferFirmaLbl.BackColor = backColor;
            LieferZusatzLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            LieferZusatzLbl.BackColor = backColor;
            LieferZusatz2Lbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            LieferZusatz2Lbl.BackColor = backColor;
            LieferStrasseLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            LieferStrasseLbl.BackColor = backColor;
            LieferLandPLZOrtLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            LieferLandPLZOrtLbl.BackColor = backColor;

            BeschreibungLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            BeschreibungLbl.BackColor = backColor;

            InhaberInfoLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            InhaberInfoLbl.BackColor = backColor;
            InhaberLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            InhaberLbl.BackColor = backColor;
            KontonummerLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            KontonummerLbl.BackColor = backColor;
            BankLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            BankLbl.BackColor = backColor;
            BLZLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            BLZLbl.BackColor = backColor;
            IBANLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            IBANLbl.BackColor = backColor;
            BICLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            BICLbl.BackColor = backColor;
            MandatsrefNrLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            MandatsrefNrLbl.BackColor = backColor;

            FaxLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            FaxLbl.BackColor = backColor;
            EMailLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            EMailLbl.BackColor = backColor;
        }

        /// <summary>
        /// Paints the search combo box, every panel group and the panel container with the same
        /// backColor used for the labels.
        /// </summary>
        private void UpdateGUIColor()
        {
            SucheInFeld.StateNormal.ComboBox.Back.Color1 = backColor;
            Suche.StateCommon.Color1 = backColor;
            Stammdaten.StateCommon.Color1 = backColor;
            LieferAnschrift.StateCommon.Color1 = backColor;
            Info.StateCommon.Color1 = backColor;
            Konto.StateCommon.Color1 = backColor;
            Kommunikation.StateCommon.Color1 = backColor;
            PanelContainer.StateCommon.Color1 = backColor;
        }
        #endregion ToolStrip

        #region control procedures
        /// <summary>
        /// The layout is recomputed on every size change.
        /// </summary>
        private void OKMaskSearch_SizeChanged(object sender, EventArgs e)
        {
            AdjustLayout();
        }
        #endregion control procedures
    }
}
