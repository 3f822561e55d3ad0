/*
 * Edits one letter template record in a mode chosen by the config prefix and config feature; the
 * record holds keywords, a subject, a valid-until date, a disabled change date and a rich text
 * body. HandleConfigIdPsOnInitialization maps the prefix to a load mode and builds WorkingDataSet
 * through CreatedBusinessLogic, using CtorID and the control bindings held by lateBinder1. The
 * overrides GetTemplateCondition, GetDataSet and GetNewMainRow tie the record's type column to a
 * value derived from the config. OnShown starts dirty tracking only after loading. When the form
 * closes, OnValidateOnExit requires a subject or asks before edits are discarded, and OnSaveOnExit
 * writes through the refresh service and reports the stored key to the callback.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;

using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Printing;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Objects;

namespace IxvoTia.Wo5.Korrespondenz
{
    [IxvoTia.OfficeKit.Plugin.GUIPluginAttribute("KIT", @"KorrespondenzVorlage", @"Bearbeiten+Standardbrief", @"Standardbrief", @"bearbeiten", @"Bearbeiten Sie diesen Standardbrief.", "#8EE20E")]
    [MenuListedPluginExt("KIT", @"KorrespondenzVorlage", @"NeuVonTemplate+Standardbrief", @"Standardbrief", @"Neu", @"Erstellen Sie einen neuen Standardbrief.", "#8EE20E", MenuCategorys.Korrespondenz, @"Standardbrief (neu)", "KIT3.0000", StandardScopes.Dokument, OfficeKit.UserAccessRights.Right.Read, "", false)]
    [IxvoTia.OfficeKit.Plugin.GUIPluginAttribute("KIT", @"KorrespondenzVorlage", @"NeuAlsKopie+Standardbrief", @"Standardbrief", @"Neu als Kopie", @"Erstellen Sie einen neuen Standardbrief als Kopie eines bestehenden.", "#8EE20E")]
    [MenuListedPluginExt("KIT", @"KorrespondenzVorlage", @"Grundeinstellung+Standardbrief", @"Standardbrief", @"Grundeinstellungen", @"Verändern Sie die Voreinstellungen für neue Standardbriefe.", "#270EE2", MenuCategorys.Grundeinstellungen, @"Standardbrief (Voreinstellungen)", "KIT7.0004", StandardScopes.Dokument, OfficeKit.UserAccessRights.Right.Administrator, "", false)]
    [IxvoTia.OfficeKit.Plugin.ServicePluginAttribute("KIT", @"KorrespondenzVorlage", @"Print+Standardbrief", typeof(IPrintRemoter))]
    [IxvoTia.OfficeKit.Plugin.ServicePluginAttribute("KIT", @"KorrespondenzVorlage", @"PrintAsPDF+Standardbrief", typeof(IPrintRemoter))]
    public sealed partial class KorrespondenzVorlage : Wo5MaskOnlyInputWindow
    {
        #region KorrespondenzVorlage

        #region Ctors

        /// <summary>
        /// Every other constructor chains to this one, so layout, styling and tab wiring are in
        /// place before the ID, callback and presets are stored.
        /// </summary>
        public KorrespondenzVorlage()
        {
            // Layout is suspended while the component setup and DPI scaling are applied.
            // ResumeLayout(false) resumes it without forcing an immediate layout pass.
            SuspendLayout();

            InitializeComponent();
            // InitializeComponent sets AutoScaleMode to Inherit. These two lines run after it, so
            // they replace that setting with DPI scaling based on 96 dpi.
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;

            ResumeLayout(false);

            // Tells the base class that the working data set uses a Geloescht flag.
            base.WorkingDataSetUsesGeloeschtFlag = true;

            AttachContextInfos();
            // InitializeComponent makes DatumAenderung disabled and takes it out of the tab order,
            // so it only shows a value. It gets the info colours here instead of the plugin style
            // that CustomSettings gives the editable fields.
            IxvoTia.Wo5.GUITools.GUIHelpers.SetInputControlInfoStyle(DatumAenderung, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            // The print split button's menu depends on the current state, so it is rebuilt on
            // focus instead of once at construction.
            OkButtonPrintSplit.GotFocus += OkButtonPrintSplit_GotFocus;
            // Tab from GueltigBis moves into the inner rich text box rather than the editor
            // control itself.
            GueltigBis.NextTabControl = IxvoTia.Wo5.GUITools.GUIHelpers.TabControlTranslator(Editor.RtfBox);
            // These limits apply to the subject and keyword text boxes.
            SchluesselWoerter.MaxLength = 255;
            Betreff.MaxLength = 255;
        }
        /// <summary>
        /// Used for a new record: no source ID is given, so CtorID stays null, and the caller
        /// learns the new key through the callback.
        /// </summary>
        public KorrespondenzVorlage(CallbackMessages<TypedTableTypedKey<TKorrespondenzTextVorlagen, int>> NewKorrespondenzTextVorlagenID_Callback)
            : this(null, NewKorrespondenzTextVorlagenID_Callback) { }
        /// <summary>
        /// Used to open an existing record without reporting its key back.
        /// </summary>
        public KorrespondenzVorlage(TypedTableTypedKey<TKorrespondenzTextVorlagen, int> ExistingID)
            : this(ExistingID, null) { }
        public KorrespondenzVorlage(TypedTableTypedKey<TKorrespondenzTextVorlagen, int> TemplateID, CallbackMessages<TypedTableTypedKey<TKorrespondenzTextVorlagen, int>> NewKorrespondenzTextVorlagenID_Callback)
            : this(TemplateID, NewKorrespondenzTextVorlagenID_Callback, null) { }
        /// <summary>
        /// These fields are stored after all controls exist. CtorID is read when the data set is
        /// created, and the callback is used when the form closes with OK.
        /// </summary>
        public KorrespondenzVorlage(TypedTableTypedKey<TKorrespondenzTextVorlagen, int> TemplateID, CallbackMessages<TypedTableTypedKey<TKorrespondenzTextVorlagen, int>> NewKorrespondenzTextVorlagenID_Callback, Dictionary<string, string> Presets)
            : this()
        {
            this.CtorID = TemplateID;
            this.NewKorrespondenzTextVorlagenID_Callback = NewKorrespondenzTextVorlagenID_Callback;
            this.CtorPresets = Presets;
        }

        #endregion Ctors

        #region Fields

        /// <summary>
        /// Null until CustomSettings runs. Dispose checks for null before it disposes the style.
        /// </summary>
        private PluginColorStyle PCS;

        /// <summary>
        /// The key of the source record: the record to edit, or the record to copy. After a
        /// successful update it is replaced by the key read back from the main row.
        /// </summary>
        TypedTableTypedKey<TKorrespondenzTextVorlagen, int> CtorID;
        /// <summary>
        /// May be null. OnSaveOnExit sends the main row's key only when a callback was supplied.
        /// </summary>
        CallbackMessages<TypedTableTypedKey<TKorrespondenzTextVorlagen, int>> NewKorrespondenzTextVorlagenID_Callback;

        Dictionary<string, string> CtorPresets;

        private System.ComponentModel.IContainer components;
        private OKPanel PanelKopf;
        private System.Windows.Forms.Label BetreffLbl;
        private OKTextboxLight Betreff;
        private OKTextboxLight SchluesselWoerter;
        private System.Windows.Forms.Label SchluesselWoerterLbl;
        private OKRichTextEditorLight Editor;
        private IxvoTia.OfficeKit.Business.LateBinder lateBinder1;
        private System.Windows.Forms.Label DatumAenderungLbl;
        private OKDateBox DatumAenderung;
        private System.Windows.Forms.Label GueltigBisLbl;
        private OKDateBox GueltigBis;

        #endregion Fields

        #region Zusatzfunktionen / Methoden

        protected override void InitializeNavigation()
        {
            if (ConfigIdP == @"Grundeinstellung")
            {
                // Default settings mode offers only OK and Cancel. The other modes also place the
                // print split button, after two empty slots.
                base.InitializeNavigation(OkPanelButtonBar, new Control[] { OkButtonOK, OkButtonCancel });
                OkButtonOK.TabIndex = 0;
                OkButtonCancel.TabIndex = 1;
            }
            else
            {
                // The print split button is first in tab order in these modes.
                base.InitializeNavigation(OkPanelButtonBar, new Control[] { OkButtonOK, OkButtonCancel, null, null, OkButtonPrintSplit });
                OkButtonPrintSplit.TabIndex = 0;
                OkButtonOK.TabIndex = 1;
                OkButtonCancel.TabIndex = 2;
            }
        }

        protected override void OnContextInformation(object sender, OKInfoEventArgs e)
        {
            base.OnContextInformation(sender, e);
        }
        private void AttachContextInfos()
        {
        }

        /// <summary>
        /// The plugin colour style is built from PluginColor after the base settings. It is applied
        /// only to the editor and the three editable fields.
        /// </summary>
        protected override void CustomSettings()
        {
            base.CustomSettings();

            // Krypton Style mit Plugin Farbe 
            PCS = new PluginColorStyle(PluginColor);

            // Krypton StyleManager
            StyleHelper.ActiveStyle(Editor, PCS);

            // Both panels get a solid DetailFormBackColor, independent of the plugin colour.
            PanelKopf.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            PanelKopf.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;

            OkPanelContent.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            OkPanelContent.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;

            StyleHelper.ActiveStyle(SchluesselWoerter, PCS);
            StyleHelper.ActiveStyle(Betreff, PCS);
            StyleHelper.ActiveStyle(GueltigBis, PCS);
        }
        protected override void OnShown(EventArgs e)
        {
            // Focus is set and the change handlers are attached before IsDirty is reset, so values
            // loaded before Shown do not count as user edits. Attaching the handlers earlier would
            // make a cancel right after opening ask for confirmation.
            FocusFirstNeededControl(String.Empty);

            // The Shown event occurs only the first time a form is displayed, so these handlers
            // are attached once per window.
            SchluesselWoerter.TextChanged += this.SetIsDirty;
            Betreff.TextChanged += this.SetIsDirty;
            GueltigBis.TextChanged += this.SetIsDirty;
            Editor.TextChanged += this.SetIsDirty;

            IsDirty = false;

            base.OnShown(e);
        }

        protected override void HandleConfigIdPsOnInitialization()
        {
            base.HandleConfigIdPsOnInitialization();

            WorkingDataSetType DSLoadMode = default(Wo5MaskOnlyInputWindow.WorkingDataSetType);

            // Unknown prefixes keep the enum default as load mode. VonSichSelbst throws before any
            // data set is created.
            switch (base.ConfigIdP)
            {
                // The copy and template modes create a new record. A new record has no stored key
                // until OnSaveOnExit reads it back.
                case @"NeuAlsKopie":
                    DSLoadMode = Wo5MaskOnlyInputWindow.WorkingDataSetType.CreateAsCopyOfExisting;
                    break;
                case @"NeuVonTemplate":
                    DSLoadMode = Wo5MaskOnlyInputWindow.WorkingDataSetType.CreateFromTemplate;
                    break;
                case @"VonSichSelbst":
                    throw new InvalidOperationException("ConfigIdPraefix.VonSichSelbst ist nicht implementiert!");
                // All four of these prefixes load the record named by CtorID. Print, PrintAsPDF
                // and SendAsEMail differ only in the target chosen in InvokeRemotePrinting.
                case @"SendAsEMail":
                case @"Print":
                case @"PrintAsPDF":
                case @"Bearbeiten":
                    DSLoadMode = Wo5MaskOnlyInputWindow.WorkingDataSetType.UseExisting;
                    break;
                // The default settings record is loaded in its own mode. GetTemplateCondition and
                // GetNewMainRow treat this prefix separately.
                case @"Grundeinstellung":
                    DSLoadMode = Wo5MaskOnlyInputWindow.WorkingDataSetType.DefaultSetting;
                    break;
                default:
                    break;
            }

            // Custom BLid and BLidFormat
            BLidFormat = "{0}.{1}.{5}"; // ProgrammId.MaksenTypId.BLId
            CostumBLId = @"Allgemein";
            // CtorID is null when the form was built with the callback-only constructor.
            // lateBinder1 carries the property and change-event accessors that InitializeComponent
            // set up for the controls.
            WorkingDataSet = CreatedBusinessLogic<TKorrespondenzTextVorlagen>(CtorID, DSLoadMode, typeof(BusinessClassBase), lateBinder1);

            // Runs after CreatedBusinessLogic so that it overwrites the type key of the row copied
            // from the template; in this mode the property yields 1.
            if (DSLoadMode == Wo5MaskOnlyInputWindow.WorkingDataSetType.CreateFromTemplate)
            {
                WorkingDataSet.Tables[0].Rows[0][new TKorrespondenzTextVorlagenTyp_FixedChoice().PrimaryKey] = this.KorrespondenzTextVorlagenTypeID;
            }
        }

        /// <summary>
        /// Builds an equality condition on the fully qualified type column of the given table, for
        /// example TableName.KorrespondenzTextVorlagenTyp_FixedChoiceID = 2.
        /// </summary>
        protected override SqlConditionObject<bool> GetTemplateCondition(AnyTable TableType)
        {
            // Yields type 2 in both modes: Grundeinstellung gives 2 + 0, every other mode gives 1
            // + 1. The template row is therefore always looked up by type 2.
            return new EQUAL<int>
                (
                    new FULLYQUALIFIEDFIELD<int>(TableType.Name, KorrespondenzTextVorlagenTyp_FixedChoiceID),
                    new LITERAL<int>(this.KorrespondenzTextVorlagenTypeID + (this.ConfigIdP == @"Grundeinstellung" ? 0 : 1))
                );
        }
        /// <summary>
        /// Rejects a loaded record whose type belongs to a different template pair than the current
        /// config.
        /// </summary>
        protected override SimmoTech.Utils.Data.FastSerializableDataSet GetDataSet(SqlConditionObject<bool> Condition)
        {
            // The base class loads the data first; the type check below runs on the loaded result.
            SimmoTech.Utils.Data.FastSerializableDataSet Result = base.GetDataSet(Condition);

            // This instance supplies two names: the name of the type table inside the data set and
            // the type key column that the main table shares.
            TKorrespondenzTextVorlagenTyp_FixedChoice Typ = new TKorrespondenzTextVorlagenTyp_FixedChoice();

            // An empty result skips the type check, so no record and a new record are not
            // rejected.
            if (Result.Tables[0].Rows.Count == 0) return Result;

            bool OKType = false;

            // Looks among the type table's child relations for the one whose child is the main
            // table. Only the type value of the first main row is compared, and the loop stops at
            // the first match.
            foreach (DataRelation thisRel in Result.Tables[Typ.Name].ChildRelations)
            {
                if (thisRel.ChildTable == Result.Tables[0])
                {
                    // Integer division pairs the types: (1+1)/2 = 1 and (2+1)/2 = 1, but (3+1)/2 =
                    // 2. A record of type 1 or 2 therefore fits either Standardbrief mode, while
                    // types 3 and 4 form a different pair.
                    OKType = ((int)thisRel.ChildTable.Rows[0][Typ.PrimaryKey] + 1) / 2 == (this.KorrespondenzTextVorlagenTypeID + 1) / 2;
                    break;
                }
            }
            // Also throws when no child relation from the type table points at the main table,
            // because OKType then stays false.
            if (!OKType) throw new InvalidOperationException("ConfigID und Datensatz widersprechen sich im KorrespondenzTextVorlagentyp!");

            return Result;
        }

        protected override DataRow GetNewMainRow(DataTable MainTable)
        {
            // The base row is created first, so its type column can then be overwritten.
            DataRow Result = base.GetNewMainRow(MainTable);

            // The same arithmetic as GetTemplateCondition, so a new main row gets type 2 in both
            // modes (2 + 0 or 1 + 1).
            Result[KorrespondenzTextVorlagenTyp_FixedChoiceID] = this.KorrespondenzTextVorlagenTypeID + (this.ConfigIdP == @"Grundeinstellung" ? 0 : 1) ;

            return Result;
        }

        /// <summary>
        /// The column name is shared by the template condition and the new main row, so both read
        /// and write the same type column.
        /// </summary>
        private const string KorrespondenzTextVorlagenTyp_FixedChoiceID = "KorrespondenzTextVorlagenTyp_FixedChoiceID";

        private int KorrespondenzTextVorlagenTypeID
        {
            get
            {
                // Standardbrief maps to 2 in Grundeinstellung mode and to 1 in every other mode;
                // any other ConfigIdF throws, so every caller of this property requires a
                // Standardbrief config.
                if (base.ConfigIdF == @"Standardbrief") return (this.ConfigIdP == @"Grundeinstellung" ? 0 : -1) + 2;
                throw new InvalidOperationException("Dieser KorrespondenzTextVorlagentyp wird nicht unterstützt!");
            }
        }

        private void FocusFirstNeededControl(String PageName)
        {
            Control focusControl = null;

            // If SchluesselWoerter cannot take focus, or the translator yields null, no control
            // gets focus.
            if (SchluesselWoerter.CanFocus) focusControl = GUIHelpers.TabControlTranslator(SchluesselWoerter);

            if (focusControl != null) focusControl.Focus();
        }

        /// <summary>
        /// Maps the config prefix to a print target. Modes without a print prefix, such as
        /// Bearbeiten, get UnclearDestination.
        /// </summary>
        protected override KitPrintJobResult InvokeRemotePrinting(Boolean performPrint = true, Dictionary<String, Object> extraParams = null)
        {
            PrintJob.Targets type;
            switch (base.ConfigIdP)
            {
                // Each branch changes only the target. The job type is Card in every case, and the
                // default branch uses PrintJob.Targets.None.
                case @"Print":
                    type = PrintJob.Targets.Printer;
                    break;
                case @"PrintAsPDF":
                    type = PrintJob.Targets.PDF;
                    break;
                case @"SendAsEMail":
                    type = PrintJob.Targets.Email;
                    break;
                default:
                    type = PrintJob.Targets.None;
                    break;
            }

            // performPrint is passed through unchanged, so a caller can build the job without
            // printing it.
            return base.Print(this.PrintOwner, base.ConfigIdF, type, PrintJob.Types.Card, performPrint);
        }

        /// <summary>
        /// The print menu items are rebuilt each time the split button gets focus.
        /// </summary>
        void OkButtonPrintSplit_GotFocus(Object sender, EventArgs e)
        {
            CreatePrintContextMenuItems();
        }
        protected override void CmdPrint_Execute(Object sender, EventArgs e)
        {
            // This value is used when the command comes from the split button itself rather than
            // from one of its menu items.
            CallType_PrintSend thisCT = CallType_PrintSend.KorrespondenzVorlage_Printer;

            // A menu item's Tag must hold a CallType_PrintSend value, or the cast throws. Any
            // sender that is not a menu item prints to the printer.
            if (sender is KryptonContextMenuItem) thisCT = (CallType_PrintSend)((KryptonContextMenuItem)sender).Tag;

            // Only Printer and PDF are handled here. Any other tag value shows the message box and
            // prints nothing.
            switch (thisCT)
            {
                case CallType_PrintSend.KorrespondenzVorlage_Printer:
                    this.Print(this.PrintOwner, base.ConfigIdF, PrintJob.Targets.Printer, PrintJob.Types.Card, true);
                    break;
                case CallType_PrintSend.KorrespondenzVorlage_PDF:
                    this.Print(this.PrintOwner, base.ConfigIdF, PrintJob.Targets.PDF, PrintJob.Types.Card, true);
                    break;
                default:
                    MessageBox.Show("Dieser Drucktyp wird nicht unterstützt.");
                    break;
            }
        }

        protected override IxvoTia.OfficeKit.Printing.KitPrintJobResult Print(string PrintOwner, string DisplayName)
        {
            return base.Print(PrintOwner, DisplayName);
        }
        protected override void OnValidateOnExit(FormClosingEventArgs e)
        {
            // A close that an earlier step already cancelled is not validated again and shows no
            // prompt.
            if (e.Cancel) return;

            StringBuilder _sb = new StringBuilder();

            // The two branches split on how the form closes: an OK close checks the subject, and
            // any other DialogResult checks for unsaved edits.
            if (this.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                // A subject is required only for real templates; the default settings record may
                // be saved without one.
                if (ConfigIdP != @"Grundeinstellung" && String.IsNullOrEmpty(Betreff.Text))
                {
                    // The message names the window by PluginTitle, so the same text fits whatever
                    // the window's title is.
                    _sb.Append("Damit ein "); _sb.Append(base.PluginTitle); _sb.Append(" gespeichert werden kann muß mindestens ein Betreff eingegeben werden.");
                    MessageBox.Show(_sb.ToString(), @"Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Control focusControl = null;
                    if (Betreff.CanFocus)
                    {
                        focusControl = GUIHelpers.TabControlTranslator(Betreff);
                        if (focusControl != null) focusControl.Focus();
                    }
                    else
                    {
                        // The page name is passed on, but FocusFirstNeededControl ignores it and
                        // always tries SchluesselWoerter.
                        FocusFirstNeededControl((OkNavigatorContent.SelectedPage).Name);
                    }

                    // Keeps the window open so the user can enter the subject.
                    e.Cancel = true;
                    // Returning here keeps the dirty prompt below from also appearing on an OK
                    // close.
                    return;
                }
            }
            else if (IsDirty)
            {
                // Reached by any close other than OK with IsDirty set. A clean close other than OK
                // passes through with no prompt.
                _sb.Append("Es sind Änderungen im "); _sb.Append(base.PluginTitle); _sb.Append(" gemacht worden, die noch nicht gespeichert wurden.");
                _sb.Append(Environment.NewLine); _sb.Append(Environment.NewLine);
                _sb.Append("Wollen Sie wirklich abbrechen?");
                // No is the default button, so pressing Enter keeps the window open instead of
                // discarding the edits.
                if (MessageBox.Show(_sb.ToString(), @"Bestätigung", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    // Answering No cancels the close. Answering Yes returns normally and lets the
                    // window close without saving.
                    e.Cancel = true;
                    return;
                }
            } // else if (IsDirty)
        }

        /// <summary>
        /// Saves only on OK with pending changes. If the update fails, the close is cancelled and
        /// the window stays dirty.
        /// </summary>
        protected override void OnSaveOnExit(FormClosingEventArgs e)
        {
            // Starts as true. When there is no refresh service, the finally block therefore skips
            // conflict handling and sets IsDirty to false.
            Boolean wasSaved = true;

            // The base step runs first. If it sets e.Cancel, the save below is skipped and the
            // refresh service is kept.
            base.OnSaveOnExit(e);

            // Saving requires four conditions: the close was not cancelled, the user chose OK, a
            // data set exists, and that data set has changes. An OK close with no changes skips
            // the update.
            if (!e.Cancel && this.DialogResult == System.Windows.Forms.DialogResult.OK && WorkingDataSet != null && WorkingDataSet.HasChanges())
            {
                // The flag stays set for the whole update, including ApplyTouchDate; the finally
                // block always clears it.
                WorkingDataSet_IsInsideUpdate = true;

                base.ApplyTouchDate(@"TouchDate");

                try
                {
                    // Without a refresh service, nothing is written inside the try block.
                    if (WorkingDataSet_RefreshService != null)
                    {
                        // A false result cancels the close and is handled as an update conflict in
                        // the finally block.
                        wasSaved = false;
                        wasSaved = WorkingDataSet_RefreshService.UpdateDataSet(WorkingDataSet);
                        e.Cancel = !wasSaved;
                        if (WorkingDataSet.Tables.Count > 0 && WorkingDataSet.Tables[0].Rows.Count > 0)
                        {
                           // Reads the key back after the update so that CtorID holds the stored
                           // ID, which may differ from the ID before the save when the record is
                           // new.
                           CtorID = new TypedTableTypedKey<TKorrespondenzTextVorlagen, int>((int)WorkingDataSet.Tables[0].Rows[0][WorkingDataSet.Tables[0].PrimaryKey[0]]);
                        }
                    }
                }
                finally
                {
                    // Also runs when UpdateDataSet throws; wasSaved has been set to false before
                    // the call, so conflict handling takes place.
                    if (!wasSaved)
                    {
                        IxvoTia.Wo5.GUITools.GUIHelpers.KonkurrenzSimpleHandling(this);
                    }
                    IsDirty = !wasSaved;
                    WorkingDataSet_IsInsideUpdate = false;
                }
            }

            // The refresh service is released only when the window really closes; a cancelled
            // close keeps it for the next attempt.
            if (!e.Cancel)
            {
                if (WorkingDataSet_RefreshService != null)
                {
                    WorkingDataSet_RefreshService.Dispose();
                    WorkingDataSet_RefreshService = null;
                }

                // Reports the primary key of the first main row to the caller on every completed
                // close with OK, including saves with no changes.
                if (this.DialogResult == System.Windows.Forms.DialogResult.OK && NewKorrespondenzTextVorlagenID_Callback != null && WorkingDataSet != null && WorkingDataSet.Tables[0].Rows.Count > 0)
                    NewKorrespondenzTextVorlagenID_Callback.SendMessage(new TypedTableTypedKey<TKorrespondenzTextVorlagen, int>((int)WorkingDataSet.Tables[0].Rows[0][WorkingDataSet.Tables[0].PrimaryKey[0]]));
            }
        }

        /// <summary>
        /// PCS is created in CustomSettings and owned by this form, so it is disposed here together
        /// with the components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    // components holds the designer-created components. It is disposed only on an
                    // explicit dispose, not from a finalizer.
                    components.Dispose();
                }
                if (PCS != null) { PCS.Dispose(); PCS = null; }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Lays out the window: a top-docked header panel holds the keyword, subject, valid-until
        /// and change-date fields, and the editor fills the rest. lateBinder1 receives property and
        /// value-changed accessors for the editor's RtfExt and Text, for the Date and Text of both
        /// date boxes, and for the Text of both text boxes, plus a Load trigger on the form.
        /// </summary>
        private void InitializeComponent()
        {
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess1 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess2 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess1 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess3 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess2 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA1 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA1 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA2 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA2 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA3 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA3 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA4 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA4 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA5 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA5 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess4 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess3 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            this.Editor = new Wo5.GUITools.OKRichTextEditorLight();
            this.DatumAenderung = new Wo5.GUITools.OKDateBox();
            this.SchluesselWoerter = new Wo5.GUITools.OKTextboxLight();
            this.Betreff = new Wo5.GUITools.OKTextboxLight();
            this.GueltigBis = new Wo5.GUITools.OKDateBox();
            this.PanelKopf = new Wo5.GUITools.OKPanel();
            this.GueltigBisLbl = new System.Windows.Forms.Label();
            this.DatumAenderungLbl = new System.Windows.Forms.Label();
            this.BetreffLbl = new System.Windows.Forms.Label();
            this.SchluesselWoerterLbl = new System.Windows.Forms.Label();
            this.lateBinder1 = new IxvoTia.OfficeKit.Business.LateBinder();
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).BeginInit();
            this.OkNavigatorContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelContent)).BeginInit();
            this.OkPanelContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).BeginInit();
            this.OkHeaderGroupMain.Panel.SuspendLayout();
            this.OkHeaderGroupMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).BeginInit();
            this.OkPanelButtonBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelKopf)).BeginInit();
            this.PanelKopf.SuspendLayout();
            this.SuspendLayout();
            // 
            // OkNavigatorContent
            // 
            this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
            this.OkNavigatorContent.Bar.ItemMinimumSize = new System.Drawing.Size(20, 33);
            this.OkNavigatorContent.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.SquareEqualSmall;
            this.OkNavigatorContent.Bar.TabStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.Dock;
            this.OkNavigatorContent.Button.ButtonDisplayLogic = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
            this.OkNavigatorContent.Button.CloseButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
            this.OkNavigatorContent.Button.CloseButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Hide;
            this.OkNavigatorContent.Group.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.OkNavigatorContent.Group.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.ControlClient;
            this.OkNavigatorContent.Size = new System.Drawing.Size(903, 647);
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top;
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.Width = 1;
            // 
            // OkNavigatorControllerContent
            // 
            this.OkNavigatorControllerContent.Location = new System.Drawing.Point(0, 647);
            this.OkNavigatorControllerContent.Size = new System.Drawing.Size(906, 1);
            // 
            // OkPanelContent
            // 
            this.OkPanelContent.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.OkPanelContent.Controls.Add(this.Editor);
            this.OkPanelContent.Controls.Add(this.PanelKopf);
            this.OkPanelContent.Location = new System.Drawing.Point(0, 0);
            this.OkPanelContent.Padding = new System.Windows.Forms.Padding(15);
            this.OkPanelContent.Size = new System.Drawing.Size(893, 643);
            // 
            // OkHeaderGroupMain
            // 
            this.OkHeaderGroupMain.Size = new System.Drawing.Size(1008, 682);
            this.OkHeaderGroupMain.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.OkHeaderGroupMain.StateCommon.Back.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = System.Drawing.Color.WhiteSmoke;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(-1, 7, -1, 5);
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Color1 = System.Drawing.Color.White;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
            this.OkHeaderGroupMain.StateNormal.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.ValuesPrimary.Description = "12.02.2008";
            this.OkHeaderGroupMain.ValuesPrimary.Heading = "... PluginTitle";
            this.OkHeaderGroupMain.ValuesPrimary.Image = null;
            this.OkHeaderGroupMain.ValuesSecondary.Heading = "";
            // 
            // OkBorderEdgeButtonBar
            // 
            this.OkBorderEdgeButtonBar.Location = new System.Drawing.Point(897, 0);
            this.OkBorderEdgeButtonBar.Size = new System.Drawing.Size(1, 643);
            // 
            // OkPanelButtonBar
            // 
            this.OkPanelButtonBar.Location = new System.Drawing.Point(898, 0);
            this.OkPanelButtonBar.Size = new System.Drawing.Size(110, 643);
            // 
            // OkButtonSortSplit
            // 
            this.OkButtonSortSplit.Values.ExtraText = "Sortieren";
            this.OkButtonSortSplit.Values.Text = "";
            // 
            // OkButtonSendSplit
            // 
            this.OkButtonSendSplit.Values.ExtraText = "Senden";
            this.OkButtonSendSplit.Values.Text = "";
            // 
            // OkButtonExport
            // 
            this.OkButtonExport.Values.ExtraText = "Exportieren";
            this.OkButtonExport.Values.Text = "";
            // 
            // OkButtonCancel
            // 
            this.OkButtonCancel.Values.ExtraText = "Abbrechen";
            this.OkButtonCancel.Values.Text = "";
            // 
            // OkButtonOK
            // 
            this.OkButtonOK.Values.ExtraText = "OK";
            this.OkButtonOK.Values.Text = "";
            // 
            // OkButtonOKSplit
            // 
            this.OkButtonOKSplit.Values.ExtraText = "OK";
            this.OkButtonOKSplit.Values.Text = "";
            // 
            // OkButtonSettings
            // 
            this.OkButtonSettings.Values.ExtraText = "Einstellungen";
            this.OkButtonSettings.Values.Text = "";
            // 
            // OkButtonFilterSplit
            // 
            this.OkButtonFilterSplit.Values.ExtraText = "Filtern";
            this.OkButtonFilterSplit.Values.Text = "";
            // 
            // OkButtonPrintSplit
            // 
            this.OkButtonPrintSplit.Splitter = true;
            this.OkButtonPrintSplit.Values.ExtraText = "Drucken";
            this.OkButtonPrintSplit.Values.Text = "";
            // 
            // OkButtonNewSplit
            // 
            this.OkButtonNewSplit.Values.ExtraText = "Neu";
            this.OkButtonNewSplit.Values.Text = "";
            // 
            // OkButtonPrint
            // 
            this.OkButtonPrint.Values.ExtraText = "Drucken";
            this.OkButtonPrint.Values.Text = "";
            // 
            // OkButtonDelete
            // 
            this.OkButtonDelete.Values.ExtraText = "Löschen";
            this.OkButtonDelete.Values.Text = "";
            // 
            // OkButtonEdit
            // 
            this.OkButtonEdit.Values.ExtraText = "Bearbeiten";
            this.OkButtonEdit.Values.Text = "";
            // 
            // OkButtonNew
            // 
            this.OkButtonNew.Values.ExtraText = "Neu";
            this.OkButtonNew.Values.Text = "";
            // 
            // OkButtonClose
            // 
            this.OkButtonClose.Values.ExtraText = "Schließen";
            this.OkButtonClose.Values.Text = "";
            // 
            // Editor
            // 
            this.Editor.BackColor_ButtonBar = System.Drawing.Color.LightGray;
            this.Editor.BackColor_Splitter = System.Drawing.Color.Empty;
            this.Editor.BackColor_TLSpellCheck = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.Editor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Editor.Location = new System.Drawing.Point(15, 74);
            this.Editor.Name = "Editor";
            this.Editor.Rtf = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil\\fcharset0 Microsoft Sans Serif;}}\r\n" +
    "\\viewkind4\\uc1\\pard\\f0\\fs17\\par\r\n}\r\n";
            this.Editor.RtfExt = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil\\fcharset0 Microsoft Sans Serif;}}\r\n" +
    "\\viewkind4\\uc1\\pard\\f0\\fs17\\par\r\n}\r\n";
            this.Editor.Size = new System.Drawing.Size(863, 554);
            this.Editor.TabIndex = 1;
            // 
            // DatumAenderung
            // 
            this.DatumAenderung.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.DatumAenderung.Chars_Allowed = "";
            this.DatumAenderung.Date = null;
            this.DatumAenderung.Enabled = false;
            this.DatumAenderung.Location = new System.Drawing.Point(761, 27);
            this.DatumAenderung.MarkTextOnEnter = true;
            this.DatumAenderung.Name = "DatumAenderung";
            this.DatumAenderung.ProvidedInfo = "";
            this.DatumAenderung.Size = new System.Drawing.Size(101, 20);
            this.DatumAenderung.TabIndex = 0;
            this.DatumAenderung.TabOnEnterKey = true;
            this.DatumAenderung.TabStop = false;
            // 
            // SchluesselWoerter
            // 
            this.SchluesselWoerter.Chars_Allowed = "";
            this.SchluesselWoerter.Location = new System.Drawing.Point(96, 2);
            this.SchluesselWoerter.MarkTextOnEnter = true;
            this.SchluesselWoerter.Name = "SchluesselWoerter";
            this.SchluesselWoerter.ProvidedInfo = "";
            this.SchluesselWoerter.Size = new System.Drawing.Size(394, 20);
            this.SchluesselWoerter.TabIndex = 0;
            this.SchluesselWoerter.TabOnEnterKey = true;
            // 
            // Betreff
            // 
            this.Betreff.Chars_Allowed = "";
            this.Betreff.Location = new System.Drawing.Point(96, 27);
            this.Betreff.MarkTextOnEnter = true;
            this.Betreff.Name = "Betreff";
            this.Betreff.ProvidedInfo = "";
            this.Betreff.Size = new System.Drawing.Size(394, 20);
            this.Betreff.TabIndex = 1;
            this.Betreff.TabOnEnterKey = true;
            // 
            // GueltigBis
            // 
            this.GueltigBis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.GueltigBis.Chars_Allowed = "";
            this.GueltigBis.Date = null;
            this.GueltigBis.Location = new System.Drawing.Point(761, 4);
            this.GueltigBis.MarkTextOnEnter = true;
            this.GueltigBis.Name = "GueltigBis";
            this.GueltigBis.ProvidedInfo = "";
            this.GueltigBis.Size = new System.Drawing.Size(101, 20);
            this.GueltigBis.TabIndex = 2;
            this.GueltigBis.TabOnEnterKey = true;
            // 
            // PanelKopf
            // 
            this.PanelKopf.Controls.Add(this.GueltigBisLbl);
            this.PanelKopf.Controls.Add(this.GueltigBis);
            this.PanelKopf.Controls.Add(this.DatumAenderungLbl);
            this.PanelKopf.Controls.Add(this.DatumAenderung);
            this.PanelKopf.Controls.Add(this.BetreffLbl);
            this.PanelKopf.Controls.Add(this.Betreff);
            this.PanelKopf.Controls.Add(this.SchluesselWoerter);
            this.PanelKopf.Controls.Add(this.SchluesselWoerterLbl);
            this.PanelKopf.Dock = System.Windows.Forms.DockStyle.Top;
            this.PanelKopf.Location = new System.Drawing.Point(15, 15);
            this.PanelKopf.Name = "PanelKopf";
            this.PanelKopf.Size = new System.Drawing.Size(863, 59);
            this.PanelKopf.TabIndex = 0;
            // 
            // GueltigBisLbl
            // 
            this.GueltigBisLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.GueltigBisLbl.BackColor = System.Drawing.Color.Transparent;
            this.GueltigBisLbl.Location = new System.Drawing.Point(654, 3);
            this.GueltigBisLbl.Name = "GueltigBisLbl";
            this.GueltigBisLbl.Size = new System.Drawing.Size(101, 21);
            this.GueltigBisLbl.TabIndex = 0;
            this.GueltigBisLbl.Text = "Gültig bis:";
            this.GueltigBisLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // DatumAenderungLbl
            // 
            this.DatumAenderungLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.DatumAenderungLbl.BackColor = System.Drawing.Color.Transparent;
            this.DatumAenderungLbl.Location = new System.Drawing.Point(654, 26);
            this.DatumAenderungLbl.Name = "DatumAenderungLbl";
            this.DatumAenderungLbl.Size = new System.Drawing.Size(101, 21);
            this.DatumAenderungLbl.TabIndex = 0;
            this.DatumAenderungLbl.Text = "Änderungsdatum:";
            this.DatumAenderungLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BetreffLbl
            // 
            this.BetreffLbl.BackColor = System.Drawing.Color.Transparent;
            this.BetreffLbl.Location = new System.Drawing.Point(2, 28);
            this.BetreffLbl.Name = "BetreffLbl";
            this.BetreffLbl.Size = new System.Drawing.Size(88, 19);
            this.BetreffLbl.TabIndex = 0;
            this.BetreffLbl.Text = "Betreff:";
            this.BetreffLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // SchluesselWoerterLbl
            // 
            this.SchluesselWoerterLbl.BackColor = System.Drawing.Color.Transparent;
            this.SchluesselWoerterLbl.Location = new System.Drawing.Point(2, 3);
            this.SchluesselWoerterLbl.Name = "SchluesselWoerterLbl";
            this.SchluesselWoerterLbl.Size = new System.Drawing.Size(88, 19);
            this.SchluesselWoerterLbl.TabIndex = 0;
            this.SchluesselWoerterLbl.Text = "Schlüsselwörter:";
            this.SchluesselWoerterLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lateBinder1
            // 
            guiEventAccess1.Event = @"Load";
            guiEventAccess1.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.TriggerAction;
            guiEventAccess1.Name = @"KorrespondenzVorlage.Load";
            guiEventAccess1.Owner = this;
            guiEventAccess2.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess2.Name = @"Editor.RtfExt.ValueChanged";
            guiEventAccess2.Owner = this.Editor;
            guiPropertyAccess1.Name = @"Editor.RtfExt";
            guiPropertyAccess1.Owner = this.Editor;
            guiPropertyAccess1.Property = "RtfExt";
            guiEventAccess2.ParentPropertyAccess = guiPropertyAccess1;
            guiEventAccess3.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess3.Name = @"DatumAenderung.Date.ValueChanged";
            guiEventAccess3.Owner = this.DatumAenderung;
            guiPropertyAccess2.Name = @"DatumAenderung.Date";
            guiPropertyAccess2.Owner = this.DatumAenderung;
            guiPropertyAccess2.Property = "Date";
            guiEventAccess3.ParentPropertyAccess = guiPropertyAccess2;
            controlText_GUIEA1.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA1.Name = @"SchluesselWoerter.Text.ValueChanged";
            controlText_GUIEA1.Owner = this.SchluesselWoerter;
            controlText_GUIPA1.Name = @"SchluesselWoerter.Text";
            controlText_GUIPA1.Owner = this.SchluesselWoerter;
            controlText_GUIEA1.ParentPropertyAccess = controlText_GUIPA1;
            controlText_GUIEA2.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA2.Name = @"Betreff.Text.ValueChanged";
            controlText_GUIEA2.Owner = this.Betreff;
            controlText_GUIPA2.Name = @"Betreff.Text";
            controlText_GUIPA2.Owner = this.Betreff;
            controlText_GUIEA2.ParentPropertyAccess = controlText_GUIPA2;
            controlText_GUIEA3.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA3.Name = @"Editor.Text.ValueChanged";
            controlText_GUIEA3.Owner = this.Editor;
            controlText_GUIPA3.Name = @"Editor.Text";
            controlText_GUIPA3.Owner = this.Editor;
            controlText_GUIEA3.ParentPropertyAccess = controlText_GUIPA3;
            controlText_GUIEA4.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA4.Name = @"DatumAenderung.Text.ValueChanged";
            controlText_GUIEA4.Owner = this.DatumAenderung;
            controlText_GUIPA4.Name = @"DatumAenderung.Text";
            controlText_GUIPA4.Owner = this.DatumAenderung;
            controlText_GUIEA4.ParentPropertyAccess = controlText_GUIPA4;
            controlText_GUIEA5.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA5.Name = @"GueltigBis.Text.ValueChanged";
            controlText_GUIEA5.Owner = this.GueltigBis;
            controlText_GUIPA5.Name = @"GueltigBis.Text";
            controlText_GUIPA5.Owner = this.GueltigBis;
            controlText_GUIEA5.ParentPropertyAccess = controlText_GUIPA5;
            guiEventAccess4.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess4.Name = @"GueltigBis.Date.ValueChanged";
            guiEventAccess4.Owner = this.GueltigBis;
            guiPropertyAccess3.Name = @"GueltigBis.Date";
            guiPropertyAccess3.Owner = this.GueltigBis;
            guiPropertyAccess3.Property = "Date";
            guiEventAccess4.ParentPropertyAccess = guiPropertyAccess3;
            this.lateBinder1.BindingEvents.Add(guiEventAccess1);
            this.lateBinder1.BindingEvents.Add(guiEventAccess2);
            this.lateBinder1.BindingEvents.Add(guiEventAccess3);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA1);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA2);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA3);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA4);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA5);
            this.lateBinder1.BindingEvents.Add(guiEventAccess4);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA1);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA2);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA3);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess1);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA4);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess2);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA5);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess3);
            this.lateBinder1.ConfigDialogLocation = new System.Drawing.Point(0, 0);
            this.lateBinder1.ConfigDialogSize = new System.Drawing.Size(697, 395);
            this.lateBinder1.EditOnSelect = false;
            // 
            // KorrespondenzVorlage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.CreateTabPagesMenu = false;
            this.MaskViewMode = IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MaskOnlyInputWindow.ViewMode.GridView;
            this.Name = "KorrespondenzVorlage";
            this.OptimizedResolution = new System.Drawing.Size(1024, 1030);
            this.Text = "office freund  -  Mandant: ";
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).EndInit();
            this.OkNavigatorContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelContent)).EndInit();
            this.OkPanelContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).EndInit();
            this.OkHeaderGroupMain.Panel.ResumeLayout(false);
            this.OkHeaderGroupMain.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).EndInit();
            this.OkHeaderGroupMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).EndInit();
            this.OkPanelButtonBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PanelKopf)).EndInit();
            this.PanelKopf.ResumeLayout(false);
            this.PanelKopf.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion Zusatzfunktionen / Methoden

        #region Zusatzproperties / -variablen

        private ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();

        #endregion Zusatzproperties / -variablen

        #endregion KorrespondenzVorlage
    }
}
