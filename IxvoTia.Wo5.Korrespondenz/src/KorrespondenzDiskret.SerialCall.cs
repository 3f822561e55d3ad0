/*
 * Drives the correspondence mask without showing it, so that one template can be filled and
 * printed, emailed or faxed once for each row of a serial data source. The file also holds
 * constructors, navigation, styling and shown-time setup for normal use. SerialCallInit loads the
 * template into the working data set and keeps a copy as a snapshot.
 * SerialCallFirstPrintWithInitData runs that init and prints the first row with user interaction,
 * and SerialCallFollowUpPrintWithInitData prints each later row quietly, reusing the job settings
 * the first print left behind. Before each row, SerialCallDataInit restores the snapshot through
 * SerialCallRestoreTemplate unless a flag says the working set still equals it, and then writes
 * the row's recipient and salutation; SerialCallInit must therefore run first.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using SimmoTech.Utils.Data;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Constants;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using IxvoTia.OfficeKit.Shared;


namespace IxvoTia.Wo5.Korrespondenz
{
    public sealed partial class KorrespondenzDiskret : Wo5MaskOnlyInputWindow
    {
        /// <summary>
        /// Delegates with no related record, so RelatedID stays null.
        /// </summary>
        public KorrespondenzDiskret(TypedTableTypedKey<TKorrespondenz, int> TemplateID, CallbackMessages<TypedTableTypedKey<TKorrespondenz, int>> NewKorrespondenzID_Callback, Dictionary<string, string> Presets) : this(TemplateID, NewKorrespondenzID_Callback, null, Presets) { }
        /// <summary>
        /// Only stores the arguments in fields, after the chained parameterless constructor has
        /// run.
        /// </summary>
        public KorrespondenzDiskret(TypedTableTypedKey<TKorrespondenz, int> TemplateID, CallbackMessages<TypedTableTypedKey<TKorrespondenz, int>> NewKorrespondenzID_Callback, TableKey RelatedID, Dictionary<string, string> Presets) : this()
        {
            this.CtorID = TemplateID;
            this.NewKorrespondenzID_Callback = NewKorrespondenzID_Callback;
            this.CtorPresets = Presets;
            this.RelatedID = RelatedID;
        }
        /// <summary>
        /// Opens a new entry for a person instead of a template: CtorID and the callback are
        /// cleared, the person becomes the related key, and the attachments are kept.
        /// </summary>
        public KorrespondenzDiskret(TypedTableTypedKey<TPerson, int> PersonID, string Subject, Dictionary<string, byte[]> Attachments, SettingsDictionaryContainer GlobalSettings) : this()
        {
            // A null argument leaves the settings already held unchanged, unlike SerialCallInit,
            // which assigns them unconditionally.
            if (GlobalSettings != null)
                PersistedGlobalSettings.Settings = GlobalSettings;

            this.CtorID = null;
            this.NewKorrespondenzID_Callback = null;
            // A null or empty subject means no presets at all; otherwise the subject is the only
            // preset, under the key Betreff.
            if (string.IsNullOrEmpty(Subject))
                this.CtorPresets = null;
            else
            {
                this.CtorPresets = new Dictionary<string, string>();
                this.CtorPresets.Add("Betreff", Subject);
            }
            this.RelatedID = PersonID;
            this.CtorAttachments = Attachments;

        }

        /// <summary>
        /// Prepares the mask for a serial run of the given correspondence type and records the
        /// result as the snapshot that every later row starts from. It returns true on every path.
        /// </summary>
        internal bool SerialCallInit(FrameworksGlobalObjects ObjectBag, TypedTableTypedKey<TKorrespondenz, int> TemplateID, KorrespondenzTyp Typ, Dictionary<string, string> Presets, Dictionary<string, byte[]> Attachments, SettingsDictionaryContainer GlobalSettings)
        {
            PersistedGlobalSettings.Settings = GlobalSettings;
            this.CtorAttachments = Attachments;
            this.CtorID = TemplateID;
            this.CtorPresets = Presets;

            this.SerialCallTyp = Typ;
            // The display text of the type becomes the form configuration id, which
            // InitializeNavigation compares with EMail and Fax to choose the send or the print
            // split button.
            this.configIdF = EnumProperties<KorrespondenzTyp>.GetDisplay(Typ);
            this.configIdP = "NeuVonTemplate";
            // The enum member's default value is cast to string, and the cast throws if that value
            // is not a string.
            this.PrintOwner = (string)EnumProperties<KorrespondenzTyp>.GetDefaultValue(Typ);

            // Die Maske wird nie gezeigt: ihre gebundenen Steuerelemente bekommen ihr Fenster selbst, sonst übertragen
            // ihre Bindungen (unter Mono) nichts in den Arbeits-DataSet.
            foreach (var Access in this.lateBinder1.BindingProperties.OfType<OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess>())
                if (Access.Owner is Control BoundControl && !BoundControl.IsHandleCreated)
                    BoundControl.Handle.ToString();
            // The window is never shown, so Load is raised by hand after Initialize. EndEditInput
            // then commits the control values so that the snapshot copy holds them.
            Initialize(null, ObjectBag);
            this.OnLoad(EventArgs.Empty);
            EndEditInput();


            // Marks the working set as equal to the snapshot, so the first SerialCallDataInit
            // skips the restore.
            this.SerialCallIsTemplateSet = true;
            // This copy of structure and data is what SerialCallRestoreTemplate writes back before
            // each later row.
            this.SerialCallInitSet = (FastSerializableDataSet)this.WorkingDataSet.Copy();
            return true;
        }

        /// <summary>
        /// Initializes from the template, applies the first source row and prints with user
        /// interaction. If either step fails, PrintingError is returned before anything is printed.
        /// </summary>
        internal KitPrintJobResult SerialCallFirstPrintWithInitData(IntPtr WndHandle, FrameworksGlobalObjects ObjectBag, TypedTableTypedKey<TKorrespondenz, int> TemplateID, KorrespondenzTyp Typ, Dictionary<string, string> Presets, Dictionary<string, byte[]> Attachments, SettingsDictionaryContainer GlobalSettings, DataRow SourceRow)
        {
            if (!SerialCallInit(ObjectBag, TemplateID, Typ, Presets, Attachments, GlobalSettings))
                return KitPrintJobResult.PrintingError;
            if (!SerialCallDataInit(SourceRow))
                return KitPrintJobResult.PrintingError;

            IsQuietEmail = false;
            var Result = ((IPrintRemoter)this).InvokeRemotePrinting(WndHandle, true, null);
            object o;
            // When the job succeeded and its extra settings hold attachments under
            // COM.Email.Attachments, they are kept. A value of another type becomes null through
            // the as cast.
            if (Result == KitPrintJobResult.Ok && ((IPrintAdapter)this).PrintJobInfos.ExtraSettings.TryGetValue("COM.Email.Attachments", out o))
                this.ChangedSerialEmailAttachments = o as Dictionary<string, byte[]>;

            return SerialCallPrintResult(Result);

        }

        /// <summary>
        /// Prints one later row with the job settings left by the first print and no user
        /// interaction, which is why IsQuietEmail is set to true.
        /// </summary>
        internal KitPrintJobResult SerialCallFollowUpPrintWithInitData(DataRow SourceRow)
        {
            if (!SerialCallDataInit(SourceRow))
                return KitPrintJobResult.PrintingError;
            var Me = ((IPrintAdapter)this);

            KitPrintJobResult Result = KitPrintJobResult.RequestRetryWithoutUserInteraction;
            IsQuietEmail = true;
            // Repeats the job as long as it asks for a retry without user interaction; any other
            // status ends the loop.
            while (Result == KitPrintJobResult.RequestRetryWithoutUserInteraction)
                Result = this.PerformPrintJob((IPrintAdapter)this, Me.PrintJobInfos, this.WorkingDataSet);
            
            return SerialCallPrintResult(Result);
        }

        /// <summary>
        /// Saves the working set as it stands after the last applied row.
        /// </summary>
        internal bool SerialCallStoreKorrespondenzData()
        {
            return this.SaveDataSetImp();
        }


        /// <summary>
        /// Maps a print status for the serial caller. A non-Ok status with Email or Fax output
        /// becomes the enum default, the member whose value is zero. A non-Ok status for any other
        /// target, and every Ok result, passes through unchanged.
        /// </summary>
        private KitPrintJobResult SerialCallPrintResult(KitPrintJobResult Result)
        {
            if (Result != KitPrintJobResult.Ok)
            {
                var val = ((IPrintAdapter)this).PrintJobInfos.OutputTarget;
                if (val == PrintJob.Targets.Email || val == PrintJob.Targets.Fax)
                    return default(KitPrintJobResult);
            }
            return Result;

        }

        /// <summary>
        /// Resets the working set to the snapshot if an earlier row changed it, and copies
        /// recipient and salutation from SourceRow into the first row of the first table. It then
        /// commits and clears the flag so the next call restores again. SourceRow must not be null,
        /// and the working table needs the mapped columns Person(Fremd) and Anrede, or the indexer
        /// throws.
        /// </summary>
        internal bool SerialCallDataInit(DataRow SourceRow)
        {
            if (!SerialCallIsTemplateSet)
                SerialCallRestoreTemplate();

            // The source columns are keyed by mapped name, and only these names drive the switch
            // below.
            Dictionary<string, DataColumn> SCC = DataColumnParser.GetMappingDictionary(SourceRow.Table);


            // Only the first row of the first table receives values, so that table must contain at
            // least one row.
            var table = this.WorkingDataSet.Tables[0];
            var Row0 = table.Rows[0];

            // These lookups yield null if the source table lacks any of these five mapped columns,
            // matching the switch below, which treats every column as optional.
            var PersonCol = SCC.ContainsKey("Person") ? SCC["Person"] : null;
            var AnredeCol = SCC.ContainsKey("Anrede") ? SCC["Anrede"] : null;

            var TitelCol = SCC.ContainsKey("Titel") ? SCC["Titel"] : null;
            var NachnameCol = SCC.ContainsKey("Nachname") ? SCC["Nachname"] : null;
            var REAGCol = SCC.ContainsKey("Anrede in Korrespondenz") ? SCC["Anrede in Korrespondenz"] : null;


            // The same mapping is built for the working table, to find the target columns by name.
            Dictionary<string, DataColumn> CC = DataColumnParser.GetMappingDictionary(table);


            string Anrede = string.Empty;
            string Titel = string.Empty;
            string Nachname = string.Empty;
            string REAG_Override = string.Empty;
            // Only the length is tested later, so an empty or DBNull value (whose ToString is
            // empty) counts as no override.
            int REAG_OverrideLength = 0;

            foreach (var col in SCC)
            {
                var SourceColumnName = col.Key;
                switch (SourceColumnName)
                {
                    case "Person":
                        {
                            // Constraints stay off while the foreign person key is written and the
                            // recipient data is reloaded. The previous setting is restored even if
                            // the import throws.
                            var EC = this.WorkingDataSet.EnforceConstraints;
                            this.WorkingDataSet.EnforceConstraints = false;

                            try
                            {
                                Row0[CC["Person(Fremd)"]] = SourceRow[PersonCol.Ordinal];
                                // The cached rows of the previous recipient are cleared before the
                                // row for the new key is requested and handed to the recipient
                                // control.
                                PersonEigenFremd.PersonFremd.Rows.Clear();
                                PersonEigenFremd.GetPersonFremdRow();
                                this.Kunde.ImportFremdAdresse(PersonEigenFremd.PersonFremd);
                            }
                            finally
                            {
                                this.WorkingDataSet.EnforceConstraints = EC;
                            }
                            break;
                        }
                    case "Anrede":
                        Anrede = SourceRow[AnredeCol.Ordinal].ToString();
                        break;
                    case "Anrede in Korrespondenz":
                        REAG_Override = SourceRow[REAGCol.Ordinal].ToString();
                        REAG_OverrideLength = REAG_Override.Length;

                        break;
                    case "Titel":
                        Titel = SourceRow[TitelCol.Ordinal].ToString();
                        break;
                    case "Nachname":
                        Nachname = SourceRow[NachnameCol.Ordinal].ToString();

                        break;
                    #region optional
                    // These columns, and any unknown ones, are mapped but not transferred.
                    case "PLZ":
                        break;
                    case "Ort":
                        break;
                    case "Fax":
                        break;
                    case "Land":
                        break;
                    #endregion optional
                    default:
                        break;
                }
            }

            // An explicit salutation from the source wins; otherwise one is built from Anrede,
            // Titel and Nachname, each empty if its column is missing. For example, an override of
            // "Liebe Anna" is written verbatim. An empty override with Anrede "Herr" and Nachname
            // "Muster" writes CreateBriefAnrede's result for those values.
            if (REAG_OverrideLength > 0)
                Row0[CC["Anrede"]] = REAG_Override;
            else
                Row0[CC["Anrede"]] = OfficeKitHelpers.CreateBriefAnrede(Anrede, Titel, Nachname, true);

            // Commits the new values before the flag is cleared, so the next row triggers a
            // restore.
            EndEditInput();
            SerialCallIsTemplateSet = false;
            return true;
        }

        /// <summary>
        /// Übernimmt die Eingaben der Steuerelemente in die Zeile des Arbeits-DataSets (wie das Schließen mit OK): die
        /// Kopien für Vorlage und Druckauftrag und das Speichern im Serienmodus enthalten sie sonst nicht.
        /// </summary>
        private void EndEditInput()
        {
            // Monos RTF-Feld meldet einen gesetzten Rtf-Text (Vorgabe "Text") nicht als Änderung: der Text geht
            // ausdrücklich in seine Bindung.
            foreach (Binding EditorBinding in this.Editor.DataBindings)
                EditorBinding.WriteValue();
            // Only the first binding of the subject field is ended, and nothing happens if its
            // manager is null.
            if (this.Betreff.DataBindings.Count > 0)
                this.Betreff.DataBindings[0].BindingManagerBase?.EndCurrentEdit();
            // Das Empfängerfeld bindet an die Spalte seines Namens (Kunde); Druck (Dokument.Fremddaten), Serienbrief und
            // Tagesliste lesen denselben Empfänger als Person(Fremd) (beide aus PersonID_Fremd): er steht in beiden.
            DataRow Row0 = this.WorkingDataSet.Tables[0].Rows[0];
            DataColumn Fremd = DataColumnParser.FindColumn("Person(Fremd)", Row0.Table);
            // Skipped when the recipient control has no positive id, so an empty recipient never
            // overwrites the stored key. On a change, the cached foreign person rows are dropped
            // so they no longer reflect the old recipient.
            if (this.Kunde.PersonID > 0 && !Equals(Row0[Fremd], this.Kunde.PersonID))
            {
                PersonEigenFremd.PersonFremd?.Clear();
                Row0[Fremd] = this.Kunde.PersonID;
            }
        }

        /// <summary>
        /// Copies the snapshot back into the working set table by table and row by row, matching
        /// both by index, so the working set keeps its own table and row objects. Constraints are
        /// off and load mode is on meanwhile, and both are restored in finally blocks.
        /// </summary>
        private void SerialCallRestoreTemplate()
        {
            var EC = this.WorkingDataSet.EnforceConstraints;
            this.WorkingDataSet.EnforceConstraints = false;
            try
            {
                for (int i = 0; i < this.SerialCallInitSet.Tables.Count; i++)
                {
                    var STable = this.SerialCallInitSet.Tables[i];
                    var TTable = this.WorkingDataSet.Tables[i];

                    TTable.BeginLoadData();

                    DataColumn[] ROCols = new DataColumn[0];
                    try
                    {
                        // Read-only columns are unlocked so that ItemArray can overwrite them.
                        // ToArray runs the lambda at once and records exactly which columns must
                        // be locked again in finally.
                        ROCols = TTable.Columns.Cast<DataColumn>().Where(c => c.ReadOnly).Select((DataColumn a) => { a.ReadOnly = false; return a; }).ToArray();
                        // Rows present in both tables are overwritten in place, and the remainder
                        // is handled after the loop.
                        int MinRows = Math.Min(STable.Rows.Count, TTable.Rows.Count);
                        for (int r = 0; r < MinRows; r++)
                        {
                            var SR = STable.Rows[r];
                            var TR = TTable.Rows[r];
                            switch (TR.RowState)
                            {
                                // Each case first brings the row to a state where ItemArray can be
                                // set and then accepts it, so the row ends Unchanged. An added row
                                // is accepted first, and a deleted row is revived by
                                // RejectChanges, because a deleted row's values cannot be set.
                                case DataRowState.Added:
                                    TR.AcceptChanges(); TR.ItemArray = SR.ItemArray; TR.AcceptChanges(); break;
                                case DataRowState.Deleted:
                                    TR.RejectChanges(); TR.ItemArray = SR.ItemArray; TR.AcceptChanges(); break;
                                case DataRowState.Modified:
                                    TR.ItemArray = SR.ItemArray; TR.AcceptChanges(); break;
                                case DataRowState.Unchanged:
                                    TR.ItemArray = SR.ItemArray; TR.AcceptChanges(); break;
                                // Detached rows are left untouched and keep their values.
                                case DataRowState.Detached:
                                    continue;
                                default:
                                    continue;
                            }
                            // Only an Added state in the snapshot is reproduced; snapshot rows in
                            // Modified or Deleted state end Unchanged here.
                            if (SR.RowState == DataRowState.Added)
                                TR.SetAdded();
                        }
                        // If the snapshot is longer, the extra rows are appended, which makes them
                        // Added, and are accepted only if they were Unchanged in the snapshot.
                        if (STable.Rows.Count > MinRows)
                        {
                            for (int r = MinRows; r < STable.Rows.Count; r++)
                            {
                                var SR = STable.Rows[r];
                                var TR = TTable.Rows.Add(SR.ItemArray);
                                if (SR.RowState == DataRowState.Unchanged)
                                    TR.AcceptChanges();
                            }
                        }
                        else
                        {
                            // If the working table is longer or equal, the surplus rows are
                            // collected first and then removed from the highest index down. For
                            // example, with 2 snapshot rows and 4 working rows, rows 3 and 2 are
                            // removed in that order; with equal counts nothing is removed.
                            Stack<DataRow> RemoveRows = new Stack<DataRow>();
                            for (int i2 = MinRows; i2 < TTable.Rows.Count; i2++)
                            {
                                RemoveRows.Push(TTable.Rows[i2]);
                            }
                            while (RemoveRows.Count > 0)
                            {
                                TTable.Rows.Remove(RemoveRows.Pop());
                            }
                        }
                    }
                    finally
                    {
                        foreach (var c in ROCols)
                            c.ReadOnly = true;

                        TTable.EndLoadData();
                    }

                }
            }
            finally
            {
                this.WorkingDataSet.EnforceConstraints = EC;
            }
        }

        /// <summary>
        /// Chooses the split button by form configuration: the send button for EMail or Fax, the
        /// print button otherwise. In the Grundeinstellung configuration, OK gets the first tab
        /// position and the split button the last. In every other configuration, including
        /// NeuVonTemplate set by SerialCallInit, the split button comes first.
        /// </summary>
        protected override void InitializeNavigation()
        {
            if (this.ConfigIdP == "Grundeinstellung")
            {
                if (this.ConfigIdF == "EMail" || this.ConfigIdF == "Fax")
                {
                    this.InitializeNavigation(this.OkPanelButtonBar, this.OkButtonOK, this.OkButtonCancel, null, null, this.OkButtonSendSplit);
                    this.OkButtonOK.TabIndex = 0;
                    this.OkButtonCancel.TabIndex = 1;
                    this.OkButtonSendSplit.TabIndex = 2;
                }
                else
                {
                    this.InitializeNavigation(this.OkPanelButtonBar, this.OkButtonOK, this.OkButtonCancel, null, null, this.OkButtonPrintSplit);
                    this.OkButtonOK.TabIndex = 0;
                    this.OkButtonCancel.TabIndex = 1;
                    this.OkButtonPrintSplit.TabIndex = 2;
                }

                return;
            }
            if (this.ConfigIdF == "EMail" || this.ConfigIdF == "Fax")
            {
                this.InitializeNavigation(this.OkPanelButtonBar, this.OkButtonOK, this.OkButtonCancel, null, null, this.OkButtonSendSplit);
                this.OkButtonSendSplit.TabIndex = 0;
                this.OkButtonOK.TabIndex = 1;
                this.OkButtonCancel.TabIndex = 2;
            }
            else
            {
                this.InitializeNavigation(this.OkPanelButtonBar, this.OkButtonOK, this.OkButtonCancel, null, null, this.OkButtonPrintSplit);
                this.OkButtonPrintSplit.TabIndex = 0;
                this.OkButtonOK.TabIndex = 1;
                this.OkButtonCancel.TabIndex = 2;
            }
        }

        protected override void OnContextInformation(object sender, OKInfoEventArgs e)
        {
            base.OnContextInformation(sender, e);

        }

        void AttachContextInfos()
        {

        }


        /// <summary>
        /// Builds one color style from the plugin color and shares that same instance with the
        /// recipient control and with the styled groups and fields.
        /// </summary>
        protected override void CustomSettings()
        {
            base.CustomSettings();
            PCS = new PluginColorStyle(this.PluginColor);
            this.Kunde.PCS = PCS;
            StyleHelper.ActiveStyle(HGrpDokument, PCS);
            StyleHelper.ActiveStyle(HGrpKunde, PCS);
            StyleHelper.ActiveStyle(HGrpSchriftverkehrSuchen, PCS);
            StyleHelper.ActiveStyle(Anrede, PCS);
            StyleHelper.ActiveStyle(Bitte, PCS);
            StyleHelper.ActiveStyle(Betreff, PCS);
            StyleHelper.ActiveStyle(Anlage, PCS);
            StyleHelper.ActiveStyle(Datum, PCS);
            StyleHelper.ActiveStyle(DatumVersand, PCS);
            this.BtnSignaturSplit.ActiveStyle(this.PCS);
            StyleHelper.ActiveStyle(Editor, PCS);
        }

        /// <summary>
        /// OnShownImpl is skipped for the direct print, PDF, Excel, email and fax configurations.
        /// The email and fax controls are updated in every case before Shown is raised.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            if (base.ConfigIdP != "Print" 
            &&  base.ConfigIdP != "PrintAsPDF" 
            &&  base.ConfigIdP != "PrintAsEXCEL" 
            && base.ConfigIdP != "SendAsEMail"
            && base.ConfigIdP != "SendAsFax")
            {
                this.OnShownImpl();
            }
            this.EnableDisable_EMailFax_Controls();
            base.OnShown(e);
        }


    }
}
