/*
 * Drives the person entry mask, shaping its pages by ConfigIdF and then handling presets, focus,
 * printing and closing. At initialization, Lieferant and Vertreter lose the delivery address page
 * and the representative group, and the vehicle page is removed unless a valid add-on license is
 * found. The header groups are then bound to navigator indexes 0 to 3. DoPostBLInit runs once: it
 * copies constructor presets into the sub-controls and may start building a temporary customer
 * number on a worker thread. When the mask closes, OnValidateOnExit can cancel, and OnSaveOnExit
 * saves, clears vehicle references, records history and reports the person ID through a callback.
 */
namespace IxvoTia.Wo5.Personen
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using IxvoTia.OfficeKit.Krypton.Toolkit;
    using IxvoTia.OfficeKit.Krypton.Navigator;

    using SimmoTech.Utils.Data;

    using Wo5.Constants;
    using Wo5.GUITools;
    using OfficeKit.Data;
    using OfficeKit.Logon;
    using OfficeKit.DataBase.DataTableTyping;
    using OfficeKit.GUIBase.BaseForms;
    using OfficeKit.Plugin;
    using OfficeKit.Plugin.PluginInterfaces;
    using OfficeKit.Printing;
    using OfficeKit.LifetimeServices;
    using static OfficeKit.UserAccessRights;
    using OfficeKit.ErrorHandling;
    using static OfficeKit.Plugin.SettingsManager;
    using OfficeKit.Plugin.HandlingInterfaces;

    public sealed partial class PersonDiskret : Wo5MaskOnlyInputWindow, IModalServicePlugin
    {
        /// <summary>
        /// The base handling runs first, then the layout is adjusted for ConfigIdF. Kunde only
        /// relabels the representative info text. Lieferant and Vertreter get the same three
        /// changes: an account-only page title, no delivery address page and a hidden
        /// representative group. Any other value keeps the full layout, apart from the license
        /// check below.
        /// </summary>
        protected override void HandleConfigIdFsOnInitialization()
        {
            base.HandleConfigIdFsOnInitialization();
            switch (base.ConfigIdF)
            {
                case "Kunde":
                    Vertreter.InfoInfo.Text = "Kurzadresse:";
                    break;
                case "Lieferant":
                    PageKontoUndVertreter.Text = "Konto";
                    OkNavigatorContent.Pages.Remove(PageLieferadresse);
                    HGrpVertreter.Visible = false;
                    break;
                case "Vertreter":
                    PageKontoUndVertreter.Text = "Konto";
                    OkNavigatorContent.Pages.Remove(PageLieferadresse);
                    HGrpVertreter.Visible = false;
                    break;
            }
            // The vehicle page stays only when a license object is returned and its IsValid is
            // true; a null result removes the page just like an invalid license.
            AddonLicense validAddonLicense = PrincipalAccess.GetValidAddonLicense("OF.PL.Fahrzeugstamm");
            if (validAddonLicense == null || !validAddonLicense.IsValid)
            {
                OkNavigatorContent.Pages.Remove(PageFahrzeuge);
            }

        }


        /// <summary>
        /// Binds header groups to navigator page indexes: 0 holds master data, extras and remarks;
        /// 1 the delivery address; 2 account and representative; 3 vehicles.
        /// </summary>
        protected override void InitializeOkHeaderGroupForMaskNavigation()
        {
            base.InitializeOkHeaderGroupForMaskNavigation(new OKHeaderGroupForMask[]
            {
                HGrpStammdaten, HGrpZusaetze, HGrpBemerkungen
            }, 0);
            base.InitializeOkHeaderGroupForMaskNavigation(new OKHeaderGroupForMask[]
            {
                HGrpLieferAnschrift
            }, 1);
            base.InitializeOkHeaderGroupForMaskNavigation(new OKHeaderGroupForMask[]
            {
                HGrpKonto, HGrpVertreter
            }, 2);
            base.InitializeOkHeaderGroupForMaskNavigation(new OKHeaderGroupForMask[]
            {
                HGrpFahrzeuge
            }, 3);
        }

        #region BL
        /// <summary>
        /// The PostBLInitDone flag is set before any work, so every later call returns at once,
        /// even if applying the presets below throws.
        /// </summary>
        private void DoPostBLInit()
        {
            if (PostBLInitDone)
            {
                return;
            }
            PostBLInitDone = true;
            // Only Kunde passes presets to the delivery address control; master data and account
            // receive them for every configuration.
            if (CtorPresets != null)
            {
                switch (base.ConfigIdF)
                {
                    case "Kunde":
                        this.Lieferanschrift.SetValueDictionary(CtorPresets);
                        break;
                }
                this.Stammdaten.SetValueDictionary(CtorPresets);
                this.Konto.SetValueDictionary(CtorPresets);
                // A contact box is filled only when its control Name is a key in CtorPresets; a
                // box whose name is missing keeps its current text.
                OKTextboxBase[] array = new OKTextboxBase[]
                {
                    this.EMail,
                    this.Telefon1,
                    this.Telefon2,
                    this.Www,
                    this.Fax,
                    this.Mobil
                };
                for (int i = 0; i < array.Length; i++)
                {
                    OKTextboxBase oKTextboxBase = array[i];
                    if (CtorPresets.ContainsKey(oKTextboxBase.Name))
                    {
                        oKTextboxBase.Text = CtorPresets[oKTextboxBase.Name];
                    }
                }
            }

            // A temporary number is requested only for NeuAlsKopie and NeuVonTemplate, only when
            // master data has no customer number yet, and only when the Create_KundenNr global
            // setting is true.
            if ((base.ConfigIdP == "NeuAlsKopie") || (base.ConfigIdP == "NeuVonTemplate"))
            {
                if (string.IsNullOrEmpty(this.Stammdaten.Kundennummer))
                {
                    if ((bool)SettingsManager.GetSetting(GlobalSetting.Create_KundenNr))
                    {
                        TempKdNrInitHandling();
                    }
                }
            }
        }

        // Assigns a temporary customer number for a new record. When the form is shown the number is
        // built on a thread-pool thread and OK and Close stay disabled until the result is
        // marshalled back; otherwise (the SaveAndExit service, whose form has windows but is never
        // shown) the number is left to be created when saving.
        private void TempKdNrInitHandling()
        {
            if (this.Visible)
            {
                CmdOk.Enabled = CmdClose.Enabled = false;
                // The returned flag records whether this call took the number lock; the callback
                // calls KundennummerUnlock only in that case.
                var KdNrUnlock = this.Stammdaten.KundennummerLock();
                // Success and failure end the same way: OK and Close are enabled again and the
                // lock taken here is released, so the buttons never stay disabled after a failed
                // attempt.
                var mCallback = new Action<bool>((bool success) =>
                {
                    if (success)
                    {
                        CmdOk.Enabled = CmdClose.Enabled = true;
                        if (KdNrUnlock) this.Stammdaten.KundennummerUnlock();
                        return;
                    }
                    CmdOk.Enabled = CmdClose.Enabled = true;
                    if (KdNrUnlock) this.Stammdaten.KundennummerUnlock();
                    return;
                });
                System.Threading.ThreadPool.QueueUserWorkItem((a) =>
                {
                    if (this.IsHandleCreated)
                    {
                        // When the window handle already exists, the worker waits 250 ms before
                        // building the number; without a handle it starts at once.
                        System.Threading.Thread.Sleep(250);
                    }
                    // If the form was closed in the meantime, the worker returns without creating
                    // a number or posting the callback, and the buttons stay as they are.
                    if (this.Disposing || this.IsDisposed) return;
                    bool cbSuccess = false;
                    try
                    {
                        // Runs on the thread-pool thread, passing the own person ID as a typed
                        // TPerson key.
                        this.Stammdaten.CreateTempKundennummer(new TypedTableTypedKey<TPerson, int>(base.PersonID_Eigen));
                        cbSuccess = true;
                    }
                    catch (Exception expt)
                    {
                        // A failure is reported here and cbSuccess stays false, but the finally
                        // block still posts the callback so the buttons are never left disabled.
                        // Im Thread der Maske gezeigt (wie die Meldungen des Nummernkreises in OKMaskSearch.CreateTempKundennummer).
                        this.Invoke((Action)(() => ErrorHandler.ShowError(expt, "Kundennummer erzeugen")));
                    }
                    finally
                    {
                        // BeginInvoke queues the callback on the form's UI thread without waiting,
                        // so the buttons and the lock are changed only there.
                        if (!this.Disposing && !this.IsDisposed)
                            this.BeginInvoke(mCallback, cbSuccess);
                    }
                }, mCallback);
            }
            else
            {
                this.Stammdaten.CheckCreateKundennummerOnSave();
            }
        }

        #endregion

        #region GUI
        /// <summary>
        /// Gives every descriptive label the shared foreground color; SetLableBackColors covers the
        /// same set of labels, so a new label belongs in both.
        /// </summary>
        private void SetLableForeColors()
        {
            PreisgruppeLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            MeineKundennummerDortLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            Telefon1Lbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            Telefon2Lbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            MobilLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            FaxLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            EMailLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            WwwLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            BriefanredeLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            GruppenLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            ZahlungszielLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            SkontoLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            BemerkungLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            BewertungLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            SuchnotizInfoLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            SuchnotizLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            FahrzeugeBeschreibungLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            LeitwegIdLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            LeitwegIDStellenInfoLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
        }

        /// <summary>
        /// Same label set as SetLableForeColors, given the shared background color.
        /// </summary>
        private void SetLableBackColors()
        {
            PreisgruppeLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            MeineKundennummerDortLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            Telefon1Lbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            Telefon2Lbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            MobilLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            FaxLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            EMailLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            WwwLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            BriefanredeLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            GruppenLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            ZahlungszielLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            SkontoLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            BemerkungLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            BewertungLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            SuchnotizInfoLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            SuchnotizLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            FahrzeugeBeschreibungLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            LeitwegIdLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            LeitwegIDStellenInfoLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
        }

        /// <summary>
        /// Focuses the first input of the newly selected page by its Name; the cast expects the
        /// event to come from an OKNavigator.
        /// </summary>
        private void OkNavigatorContent_SelectedPageChanged(object sender, EventArgs e)
        {
            OKNavigator cNavContent;
            KryptonPage cPageContent;

            cNavContent = (OKNavigator)sender;
            cPageContent = cNavContent.SelectedPage;
            string pageName = cPageContent.Name;
            FocusFirstNeededControl(pageName);
        }

        /// <summary>
        /// Each known page name maps to one control, which GUIHelpers.TabControlTranslator turns
        /// into the focus target. Nothing is focused when that control cannot take focus, the
        /// translator returns null, or the name matches no case.
        /// </summary>
        private void FocusFirstNeededControl(string PageName)
        {
            try
            {
                Control myControl = null;
                switch (PageName)
                {
                    case PageName_PageStammdaten:
                        if (!this.Stammdaten.CanFocus) break;
                        myControl = GUIHelpers.TabControlTranslator(this.Stammdaten);
                        break;
                    case PageName_PageLieferadresse:
                        if (!this.Lieferanschrift.CanFocus) break;
                        myControl = GUIHelpers.TabControlTranslator(this.Lieferanschrift);
                        break;
                    case PageName_PageKontoUndVertreter:
                        if (!this.Konto.CanFocus) break;
                        myControl = GUIHelpers.TabControlTranslator(this.Konto);
                        break;
                    case PageName_PageFahrzeuge:
                        if (!this.DGVFahrzeuge.CanFocus) break;
                        myControl = GUIHelpers.TabControlTranslator(this.DGVFahrzeuge);
                        break;
                    case PageName_PageRechnung:
                        if (!this.Zahlungsziel.CanFocus) break;
                        myControl = GUIHelpers.TabControlTranslator(this.Zahlungsziel);
                        break;
                    case PageName_PageZusaetze:
                        if (this.LeitwegID.CanFocus) myControl = GUIHelpers.TabControlTranslator(this.LeitwegID);
                        break;
                }

                if (myControl != null)
                {
                    myControl.Focus();
                }
            }
            finally
            {
            }
        }
        #endregion
        #region Print


        /// <summary>
        /// Context menu items carry the print call type in their Tag, and any other sender uses
        /// Print_Main_Distinct. Distinct opens a preview and List goes straight to the printer,
        /// both printing a Stammdatenblatt card under the Adressen owner. Other types only show a
        /// message.
        /// </summary>
        protected override void CmdPrint_Execute(object sender, EventArgs e)
        {
            CallType_PrintSend cPST = CallType_PrintSend.Print_Main_Distinct;
            if (sender is KryptonContextMenuItem)
            {
                cPST = (CallType_PrintSend)((KryptonContextMenuItem)sender).Tag;
            }
            const string cPrintType = "Stammdatenblatt";
            const string PrintOwner = "Adressen";
            switch (cPST)
            {
                case CallType_PrintSend.Print_Main_Distinct:
                    Print(PrintOwner, cPrintType, PrintJob.Targets.Preview, PrintJob.Types.Card, true);
                    break;
                case CallType_PrintSend.Print_Main_List:
                    Print(PrintOwner, cPrintType, PrintJob.Targets.Printer, PrintJob.Types.Card, true);
                    break;
                default:
                    MessageBox.Show("Dieser Drucktyp wird nicht unterstützt.");
                    return;
            }
        }


        /// <summary>
        /// Passes the call straight to the base implementation.
        /// </summary>
        protected override KitPrintJobResult Print(string PrintOwner, string DisplayName)
        {
            return base.Print(PrintOwner, DisplayName);
        }


        /// <summary>
        /// Passes the print adapter, the job and the data set unchanged to the base implementation.
        /// </summary>
        protected override KitPrintJobResult PerformPrintJob(IPrintAdapter PA, PrintJob PJ, FastSerializableDataSet Data)
        {
            return base.PerformPrintJob(PA, PJ, Data);
        }

        #endregion
        #region ClosingLogic

        /// <summary>
        /// Closing is cancelled in two cases. With OK, it is cancelled when neither last name nor
        /// company is filled, unless ConfigIdP is Grundeinstellung. Otherwise, it is cancelled when
        /// the mask has unsaved changes and the user answers No. An event that is already cancelled
        /// is left untouched.
        /// </summary>
        protected override void OnValidateOnExit(FormClosingEventArgs e)
        {
            if (!e.Cancel)
            {
                StringBuilder mSB;

                mSB = new StringBuilder();
                if (this.DialogResult == DialogResult.OK)
                {
                    if (base.ConfigIdP != "Grundeinstellung")
                    {
                        if (string.IsNullOrEmpty(this.Stammdaten.Nachname) && string.IsNullOrEmpty(this.Stammdaten.Firma))
                        {
                            mSB.Append("Damit ein ");
                            mSB.Append(base.PluginTitle);
                            mSB.Append(" gespeichert werden kann muß mindestens der Nachname oder die Firmenbezeichnung eingegeben werden");
                            MessageBox.Show(mSB.ToString(), "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            // The mask switches to the master data page and focuses the last-name
                            // field. If that field cannot be translated to a control, the page's
                            // own first focus target from FocusFirstNeededControl is used instead.
                            this.OkNavigatorContent.SelectedPage = this.PageStammdaten;
                            Control cTabCtrl = null;
                            cTabCtrl = GUIHelpers.TabControlTranslator(this.Stammdaten._Nachname);
                            if (cTabCtrl != null)
                            {
                                cTabCtrl.Focus();
                            }
                            else
                            {
                                FocusFirstNeededControl(this.OkNavigatorContent.SelectedPage.Name);
                            }
                            e.Cancel = true;
                            return;
                        }
                    }
                }
                else
                {
                    if (this.IsDirty)
                    {
                        mSB.Append("Es sind Änderungen im ");
                        mSB.Append(base.PluginTitle);
                        mSB.Append("n gemacht worden, die noch nicht gespeichert wurden.");
                        mSB.Append(Environment.NewLine + Environment.NewLine + "Wollen Sie wirklich abbrechen?");
                        // No, as Button2, is the default answer, so pressing Enter keeps the mask
                        // open with its changes.
                        if (MessageBox.Show(mSB.ToString(), "Bestätigung", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                        {
                            e.Cancel = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The base handling runs first and may cancel. Saving happens only for OK, and the save
        /// result sets e.Cancel, so a failed save keeps the form open.
        /// </summary>
        protected override void OnSaveOnExit(FormClosingEventArgs e)
        {
            base.OnSaveOnExit(e);
            if (!e.Cancel)
            {
                if (this.DialogResult == DialogResult.OK)
                {
                    // Uniqueness is enforced directly only when the customer number was not edited
                    // by hand. For an edited number, SaveWorkingDataSet still takes the
                    // unique-number path if TestUniqueNumber(null) returns false.
                    e.Cancel = !SaveWorkingDataSet(!Stammdaten.IsEditedKundennummer());
                    // After a vehicle deletion, every TPersonFahrzeug row whose PersonID matches
                    // no TPerson row has its PersonID set to Null. This runs whatever the save
                    // result was.
                    if (this.FahrzeugDeleted)
                    {
                        using (var dbAccess = DbManager.CreateMainDbAccess("FDelFRef_exit"))
                        {
                            StringBuilder myFDel = new StringBuilder();
                            myFDel.Append("UPDATE TPersonFahrzeug SET TPersonFahrzeug.PersonID = Null ");
                            myFDel.Append("WHERE (((TPersonFahrzeug.PersonID) Not In (Select PersonID From TPerson)));");
                            dbAccess.ExecuteQueryExt(myFDel.ToString());
                        }
                    }
                    if (!e.Cancel)
                    {
                        // History is written only for real person records, not for
                        // Grundeinstellung or EigeneDaten.
                        if ((base.ConfigIdP != "Grundeinstellung") && (base.ConfigIdF != "EigeneDaten"))
                        {
                            this.createWindowHistory_Person();
                        }
                    }
                }
            }
            // This cleanup also runs when the mask closes without OK, as long as nothing cancelled
            // the close.
            if (!e.Cancel)
            {
                // The refresh service is disposed and set to null, so it is not disposed a second
                // time.
                if (this.WorkingDataSet_RefreshService != null)
                {
                    this.WorkingDataSet_RefreshService.Dispose();
                    this.WorkingDataSet_RefreshService = null;
                }
                // The ID is read from the primary key column of the first row in the first table
                // and cast to int. It is sent only when a callback exists and that table has at
                // least one row.
                if (this.NewPersonID_Callback != null && this.WorkingDataSet != null && this.WorkingDataSet.Tables[0].Rows.Count > 0)
                {
                    NewPersonID_Callback.SendMessage(new TypedTableTypedKey<TPerson, int>((int)this.WorkingDataSet.Tables[0].Rows[0][this.WorkingDataSet.Tables[0].PrimaryKey[0]]));
                }
                SaveState();
            }
        }

        /// <summary>
        /// Returns true when there is nothing to save. With changes,
        /// SaveWorkingDataSet_EnsureUniqueNumber is used when EnsureUniqueNumber is true or
        /// TestUniqueNumber(null) returns false; otherwise SaveWorkingDataSetImpl saves directly.
        /// Example: an edited number, passed as false, that passes the test goes straight to
        /// SaveWorkingDataSetImpl.
        /// </summary>
        private bool SaveWorkingDataSet(bool EnsureUniqueNumber)
        {
            bool myRegSuccess = true;
            if (this.WorkingDataSet != null && this.WorkingDataSet.HasChanges())
            {
                if ((EnsureUniqueNumber) || (!TestUniqueNumber(null)))
                {
                    myRegSuccess = SaveWorkingDataSet_EnsureUniqueNumber();
                }
                else
                {
                    myRegSuccess = SaveWorkingDataSetImpl();
                }
            }
            // History is also recorded when there were no changes, since myRegSuccess starts as
            // true.
            if (myRegSuccess)
            {
                if ((base.ConfigIdP != "Grundeinstellung") && (base.ConfigIdF != "EigeneDaten"))
                {
                    this.createWindowHistory_Person();
                }
            }
            return myRegSuccess;
        }


        #endregion
    }
}
