/*
 * Handles part of the correspondence form: it enables the owner-dependent buttons and styles the
 * e-mail and fax fields depending on whether a person is selected, reacts to a successful person
 * search, and keeps the preferred output call type for each configuration id in an INI file under
 * the application data path. The setter writes only to an existing file, so
 * CreateVoreinstellungInfoFile has to run before a choice can be saved. The getter falls back to a
 * default for the configuration when the file is missing or the stored value is not a defined enum
 * member. Dispose releases attachment processes, the editor, the components and PCS.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using IxvoTia.OfficeKit.DataBase.Migration;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.GUITools;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Remoting;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.Korrespondenz
{
    sealed public partial class KorrespondenzDiskret : Wo5MaskOnlyInputWindow
    {
        #region private

        private void EnableDisable_EMailFax_Controls()
        {
            #region The following buttons will be disabled if the print record has no owner
            // A PersonID of 0 or any negative value counts as having no owner, and all five
            // buttons get the same enabled state.
            if (Kunde.PersonID < 1)
            {
                StandardbriefSuchen.Enabled = false;
                AlleBriefeSuchen.Enabled = false;
                LetzterInhalt.Enabled = false;
                AnEmpfaenger.Enabled = false;
                LetzterAnEmpfaenger.Enabled = false;
            }
            else
            {
                StandardbriefSuchen.Enabled = true;
                AlleBriefeSuchen.Enabled = true;
                LetzterInhalt.Enabled = true;
                AnEmpfaenger.Enabled = true;
                LetzterAnEmpfaenger.Enabled = true;
            }
            #endregion

            #region The EMail and fax fields will be coloured if there is no owner, otherwise an empty address gets the focus
            // Any ConfigIdF other than "EMail" or "Fax" leaves field styling and focus untouched.
            if (ConfigIdF == "EMail" || ConfigIdF == "Fax")
            {
                if (Kunde.PersonID < 1)
                {
                    Kunde._Fax.SetInputControlInfoStyle(Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor, true);
                    Kunde._EMail.SetInputControlInfoStyle(Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor, true);
                }
                else
                {
                    Kunde._Fax.SetInputControlInfoStyle(Backcolor1, ContentShortTextColor1, false);
                    Kunde._EMail.SetInputControlInfoStyle(Backcolor1, ContentShortTextColor1, false);
                    // Focus moves only when the address for the current configuration is null or
                    // empty and its field can take focus. If TabControlTranslator returns null,
                    // focus stays where it is.
                    Control focusme = null;
                    if (ConfigIdF == "Fax")
                    {
                        if ((Kunde.Fax == null || Kunde.Fax.Length < 1) && Kunde._Fax.CanFocus)
                        {
                            focusme = GUIHelpers.TabControlTranslator(Kunde._Fax);
                        }
                    }
                    else
                    {
                        if ((Kunde.EMail == null || Kunde.EMail.Length < 1) && Kunde._EMail.CanFocus)
                        {
                            focusme = GUIHelpers.TabControlTranslator(Kunde._EMail);
                        }
                    }
                    if (focusme != null)
                    {
                        focusme.Focus();
                    }
                }
            }
            #endregion
        }

        private void Kunde_SearchSuccessful(object sender, EventArgs e)
        {
            // The salutation is built first and Betreff is focused, but
            // EnableDisable_EMailFax_Controls runs afterwards and can move focus again to an empty
            // fax or e-mail field.
            CreateAnrede_Click(sender, EventArgs.Empty);
            if (Betreff.CanFocus)
            {
                Betreff.Focus();
            }
            EnableDisable_EMailFax_Controls();

            #region Clear the foreign person if exists
            // The null check covers the case where no foreign person object exists.
            if (PersonEigenFremd.PersonFremd != null) { PersonEigenFremd.PersonFremd.Clear(); }
            #endregion
        }

        /// <summary>
        /// Creates a file in the application data directory which will be
        /// used to save the persitent output parameters for the actual plugin type.
        /// </summary>
        private void CreateVoreinstellungInfoFile()
        {
            // The same path expression appears in the getter and the setter, so all three must
            // change together or they will point at different files.
            var f = Path.Combine(Path.Combine(OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionBase), "Plugins\\KIT_Korrespondenz"), KorrespondenzAusgabeVoreinstellungInfoFile);
            if (!File<OFAdmin>.Exists(f))
            {
                // A failed create is swallowed; reads then fall back to the type defaults and
                // writes are skipped. The plug-in's folder in the application data folder is made here as
                // when an attachment is opened; the new file is closed at once, or it would lock out both.
                try
                {
                    OfficeKitHelpers<OFAdmin>.EnsureDirectoryExists(Path.GetDirectoryName(f), null);
                    File<OFAdmin>.Create(f).DoOn(stream => stream.Close());
                }
                catch
                { }
            }
        }

        private CallType_PrintSend GetVoreinstellungAusgabeCtype()
        {
            var f = Path.Combine(Path.Combine(OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionBase), "Plugins\\KIT_Korrespondenz"), KorrespondenzAusgabeVoreinstellungInfoFile);
            if (File<OFAdmin>.Exists(f))
            {
                Int32 x = 0;
                var ini = new IniFile(f);
                // The integer is checked with Enum.IsDefined, so a stored value that is not a
                // defined CallType_PrintSend member, for example 999, falls through to the default
                // switch instead of being cast.
                x = ini.ReadInteger(AusgabeVoreinstellung_Section, ConfigIdF);
                if (Enum.IsDefined(typeof(CallType_PrintSend), x))
                {
                    return (CallType_PrintSend)x;
                }
            }
            #region if something went wrong we use a save default for creatin nre records
            // For example, ConfigIdF "Fax" with no usable stored value returns
            // Send_Main_DistinctAsFax, while a configuration such as "Brief" returns
            // Print_Main_Distinct.
            switch (ConfigIdF)
            {
                case "Fax":
                    return CallType_PrintSend.Send_Main_DistinctAsFax;

                case "EMail":
                    return CallType_PrintSend.Send_Main_DistinctAsEMail;

                default:
                    return CallType_PrintSend.Print_Main_Distinct;
            }
            #endregion
        }

        private void SetVoreinstellung_AusgabeCType(CallType_PrintSend CType)
        {
            var f = Path.Combine(Path.Combine(OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionBase), "Plugins\\KIT_Korrespondenz"), KorrespondenzAusgabeVoreinstellungInfoFile);
            // The enum's integer value is what gets stored and what the getter reads back, so
            // renumbering CallType_PrintSend would change what existing files mean.
            Int32 x = (Int32)CType;
            // If the file does not exist, the value is dropped without any error.
            if (File<OFAdmin>.Exists(f))
            {
                var ini = new IniFile(f);
                ini.IniWriteValue(AusgabeVoreinstellung_Section, ConfigIdF, x.ToString());
            }
        }

        public Dictionary<String, byte[]> ChangedSerialEmailAttachments { get; set; }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Managed members are released only when disposing is true. On the finalizer path,
            // only the base class runs.
            if (disposing)
            {
                CleanOpenAttachmentProcesses();
                Editor.Dispose();
                if (components != null)
                {
                    components.Dispose();
                }
                if (!ReferenceEquals(PCS, null))
                {
                    PCS.Dispose();
                    // PCS is set to null so that a repeated Dispose call skips it.
                    PCS = null;
                }
            }
            // The base Dispose runs last, after the members of this form have been released.
            base.Dispose(disposing);
        }
    }
}
