/*
 * Shows correspondence records and letter templates in a filtered master-detail window, with a
 * rich-text preview of the current row beside the list. Initialize registers date preselections
 * for both data set keys, binds each key to its grid and defines five pages: four filter the
 * correspondence grid by type and one shows templates. The base class then loads the data and
 * calls back into GetDataSetLoaderInfos, DataSet_AttachServices and FinishInitDefault. Two
 * handlers rebuild the preview, reached through CurrentItemChanged or called directly with null
 * arguments after page changes, preselection, refresh, delete and distinct print, and they share
 * cached columns and string builders held in fields. New, copy and edit requests build a creation
 * id from CreationIdFormat before NewEdit, while list printing stores PrintContext under
 * PrintLock, which HandlePrintJob later switches on.
 */
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using static IxvoTia.OfficeKit.UserAccessRights;

namespace IxvoTia.Wo5.Korrespondenz
{
    [MenuListedPluginExtAttribute("KIT", "KorrespondenzVerwaltung", "Allgemein", "Schriftverkehr", "Brief", "Verwalten Sie Ihren Schriftverkehr.", "#8EE20E", MenuCategorys.Korrespondenz, "Schriftverkehr (verwalten)", "KIT0.0000", StandardScopes.Dokument, OfficeKit.UserAccessRights.Right.Read, "", false)]
    public sealed partial class KorrespondenzVerwaltung : Wo5MasterDetailFiltered
    {
        #region CreationIdStuff
        /// <summary>
        /// Format: company id, then action, then "+", then page name. Example:
        /// "KIT.KorrespondenzDiskret" with "Bearbeiten", "+" and "Fax" gives
        /// "KIT.KorrespondenzDiskret.Bearbeiten+Fax".
        /// </summary>
        private const string CreationIdFormat = "{0}.{1}{2}{3}";

        /// <summary>
        /// Prefix of every creation id built for the Brief, Kurzbrief, Fax and EMail pages, both in
        /// new and edit requests and in distinct printing; RemoveWindowHistoryEntries uses it
        /// without a page name.
        /// </summary>
        private const string CompanyID_PluginID_Korrespondenz = "KIT.KorrespondenzDiskret";
        /// <summary>
        /// Prefix used instead of the one above whenever the Standardbrief page is active, so
        /// template requests are told apart by this first part of the creation id.
        /// </summary>
        private const string CompanyID_PluginID_KorrespondenzVorlage = "KIT.KorrespondenzVorlage";
        #endregion CreationIdStuff

        #region privat members
        /// <summary>
        /// Passed to the base GetFinishInitPage only when no page is active yet; it starts empty
        /// and nothing in this class assigns it.
        /// </summary>
        private string StartPageMaster = string.Empty;

        /// <summary>
        /// Built from PluginColor in CustomSettings and handed to every StyleHelper call there;
        /// Dispose releases it and sets it back to null.
        /// </summary>
        private PluginColorStyle PCS = null;

        /// <summary>
        /// Third part of the print id on the correspondence pages, giving the form company id,
        /// plugin id, category joined by dots.
        /// </summary>
        private const string PrintCategory_Korrespondenzen = "Korrespondenzen";
        /// <summary>
        /// Used in place of the Korrespondenzen category when the selected page is Standardbrief.
        /// </summary>
        private const string PrintCategory_Standardbriefe = "Standardbriefe";

        /// <summary>
        /// Shared by both split buttons to build the placeholder heading they show on focus, before
        /// the real drop-down items exist.
        /// </summary>
        private ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();

        private Dictionary<string, KryptonPage> PageKeyToActualDetailPage = new Dictionary<string, KryptonPage>();

        /// <summary>
        /// Held while PrintContext is written and PrintList runs, so the call type and the job
        /// started with it belong together.
        /// </summary>
        private object PrintLock = new object();
        /// <summary>
        /// Set only in Prepare_PrintJob and read in HandlePrintJob; a value outside the four list
        /// call types makes HandlePrintJob throw.
        /// </summary>
        private Wo5MainWindow.CallType_PrintSend PrintContext;
        /// <summary>
        /// Backing field of the MainCall property, set to true by PrintMasterDistinct before a
        /// distinct print.
        /// </summary>
        private bool _MainCall;
        #endregion privat members

        /// <summary>
        /// Checked for null and disposed in Dispose before the color style is released.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Correspondence grid; the Brief, Kurzbrief, Fax and EMail pages all show this one grid
        /// and differ only in the type filter set in Initialize.
        /// </summary>
        private IxvoTia.Wo5.GUITools.OKGrid DGVMainKorrespondenz;
        /// <summary>
        /// Three-row detail panel: row 0 holds the heading, row 1 the short-letter box and row 2
        /// the main text box; row 1 is resized on each page switch.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel LPDetailKorrespondenz;
        /// <summary>
        /// Its heading is rewritten by the preview handlers: "Text", the short-letter heading for
        /// type 5, or a blank when no row is current.
        /// </summary>
        private IxvoTia.Wo5.GUITools.OKHeader HDetailKorrespondenz;
        /// <summary>
        /// Filled only for correspondence rows of type 5 with PNr above zero; the template handler
        /// clears it on each call.
        /// </summary>
        private IxvoTia.Wo5.GUITools.OKRichTextBox RtfDetailKurzBrief;
        /// <summary>
        /// Template grid shown only on the Standardbrief page and bound to the template data set
        /// key.
        /// </summary>
        private IxvoTia.Wo5.GUITools.OKGrid DGVMainKorrespondenzTextVorlagen;
        /// <summary>
        /// Main preview box shared by both handlers; whichever handler ran last decides what it
        /// shows.
        /// </summary>
        private IxvoTia.Wo5.GUITools.OKRichTextBox RtfDetailKorrespondenz;

        /// <summary>
        /// Builds the designer controls, switches to DPI scaling and wires navigator, split button
        /// and grid events; both grids share the same double-click and Delete-key handlers, which
        /// look at the selected page to pick the grid and rights.
        /// </summary>
        public KorrespondenzVerwaltung()
        {
            // Layout is suspended around InitializeComponent and the scaling change, and resumed
            // with false, so no layout pass runs in between.
            SuspendLayout();

            InitializeComponent();

            // InitializeComponent sets AutoScaleMode to Inherit; these two lines run after it and
            // replace that with DPI scaling at a 96 DPI base.
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;

            ResumeLayout(false);
            TabPagesMainMenuText = "&Schriftverkehrstypen";

            AttachContextInfos();

            // Both grids get the read-only master look, since editing happens in a separate plugin
            // opened through CmdEdit.
            this.SetGridLayout(this.DGVMainKorrespondenz, Wo5MainWindow.GridAppearance.MasterReadOnly);
            this.SetGridLayout(this.DGVMainKorrespondenzTextVorlagen, Wo5MainWindow.GridAppearance.MasterReadOnly);

            // Selecting runs before the page switch and fixes the layout and commands; Selected
            // runs after it and rebuilds the preview; SelectedPageChanged sets the commands again
            // for the page that ended up selected.
            this.OkNavigatorContent.Selected += new System.EventHandler<IxvoTia.OfficeKit.Krypton.Navigator.KryptonPageEventArgs>(this.OkNavigatorContent_Selected);
            this.OkNavigatorContent.Selecting += new System.EventHandler<IxvoTia.OfficeKit.Krypton.Navigator.KryptonPageCancelEventArgs>(this.OkNavigatorContent_Selecting);
            this.OkNavigatorContent.SelectedPageChanged += new System.EventHandler(this.OkNavigatorContent_SelectedPageChanged);

            // GotFocus replaces the menu with a placeholder, and DropDown builds the real items
            // for the current page when the menu opens.
            this.OkButtonNewSplit.GotFocus += new System.EventHandler(this.OkButtonNewSplit_GotFocus);
            this.OkButtonNewSplit.DropDown += new System.EventHandler<ContextPositionMenuArgs>(this.OkButtonNewSplit_DropDown);

            // Lets the detail panel size to its contents within its docked area.
            this.LPDetailKorrespondenz.AutoSize = true;

            // Both grids route double-clicks to one handler, which checks rights for the visible
            // page before running CmdEdit.
            this.DGVMainKorrespondenz.CellDoubleClick += new DataGridViewCellEventHandler(this.DGVXXX_CellDoubleClick);
            this.DGVMainKorrespondenzTextVorlagen.CellDoubleClick += new DataGridViewCellEventHandler(this.DGVXXX_CellDoubleClick);

            // The Delete key on either grid goes through CmdDelete_Execute, so it gets the same
            // Manage right check as the button.
            this.DGVMainKorrespondenz.KeyDown += new KeyEventHandler(this.DGVMainXXX_KeyDown);
            this.DGVMainKorrespondenzTextVorlagen.KeyDown += new KeyEventHandler(this.DGVMainXXX_KeyDown);

            // Same placeholder-then-build pattern as the new split button, for the print menu.
            this.OkButtonPrintSplit.GotFocus += new System.EventHandler(this.OkButtonPrintSplit_GotFocus);
            this.OkButtonPrintSplit.DropDown += new System.EventHandler<ContextPositionMenuArgs>(this.OkButtonPrintSplit_DropDown);
        }

        /// <summary>
        /// Forwards to the base handler and adds nothing of its own.
        /// </summary>
        protected override void OnContextInformation(object sender, OKInfoEventArgs e)
        {
            base.OnContextInformation(sender, e);
        }

        /// <summary>
        /// Attaches the preview handler to the grid's binding source once the base has finished
        /// binding the data set for this key.
        /// </summary>
        protected override bool FinishInitDefault(string DataSetKey, bool IsDataSetOnDemand)
        {
            // The base runs first because it is the step that sets the grid's DataSource; before
            // it there is nothing to attach to.
            bool Result = base.FinishInitDefault(DataSetKey, IsDataSetOnDemand);

            // Keys other than the two registered ones fall out of the switch and return the base
            // result without attaching anything.
            switch (DataSetKey)
            {

                case DataSetKey_Korrespondenz:
                    // If there is no data source yet, nothing is attached. The base result is
                    // still returned unchanged.
                    if (this.DGVMainKorrespondenz.DataSource == null) return Result;

                    // The handler is removed before it is added, so running FinishInitDefault
                    // again for the same key cannot attach it twice and render twice per row
                    // change.
                    this.DGVMainKorrespondenz.DataSource.CurrentItemChanged -= KorrespondenzDataSource_CurrentItemChanged;
                    this.DGVMainKorrespondenz.DataSource.CurrentItemChanged += KorrespondenzDataSource_CurrentItemChanged;

                    break;

                // Same guard and detach-then-attach pattern as above, for the template grid and
                // its own handler.
                case DataSetKey_KorrespondenzTextVorlagen:
                    if (this.DGVMainKorrespondenzTextVorlagen.DataSource == null) return Result;

                    this.DGVMainKorrespondenzTextVorlagen.DataSource.CurrentItemChanged -= KorrespondenzTextVorlagenDataSource_CurrentItemChanged;
                    this.DGVMainKorrespondenzTextVorlagen.DataSource.CurrentItemChanged += KorrespondenzTextVorlagenDataSource_CurrentItemChanged;

                break;

            }

            return Result;
        }

        /// <summary>
        /// Counterpart of FinishInitDefault: removes the preview handler for the given key, then
        /// lets the base unbind.
        /// </summary>
        protected override bool UnbindForReninitialization(string DataSetKey)
        {
            switch (DataSetKey)
            {

                case DataSetKey_Korrespondenz:
                    // The handler is detached before the base unbinds, because the data source may
                    // be replaced during reinitialization.
                    if (this.DGVMainKorrespondenz.DataSource == null) break;

                    this.DGVMainKorrespondenz.DataSource.CurrentItemChanged -= KorrespondenzDataSource_CurrentItemChanged;

                    break;

                // A null DataSource here only skips the detach; the base unbind still runs.
                case DataSetKey_KorrespondenzTextVorlagen:
                    if (this.DGVMainKorrespondenzTextVorlagen.DataSource == null) break;

                    this.DGVMainKorrespondenzTextVorlagen.DataSource.CurrentItemChanged -= KorrespondenzTextVorlagenDataSource_CurrentItemChanged;

                    break;
            }

            // Runs after the handler has been removed, so an old data source dropped by the base
            // no longer calls into the preview code.
            return base.UnbindForReninitialization(DataSetKey);
        }

        /// <summary>
        /// True while a preview handler is running; each handler saves the old value in Helper and
        /// puts it back in finally.
        /// </summary>
        private bool IsRefreshing;
        /// <summary>
        /// Holds the IsRefreshing value from before the current handler call, so finally can
        /// restore it.
        /// </summary>
        private bool Helper;
        /// <summary>
        /// bs, ds, Table and Mapping are set only while filling a column cache and are shared by
        /// both handlers, so they hold whatever the last cache fill found.
        /// </summary>
        private OKBindingSource bs;
        private FastSerializableDataSet ds;
        private DataTable Table;
        private DataColumnParser.ColumnMappingDictionary Mapping;
        /// <summary>
        /// Null means the correspondence column cache is not filled yet; the handler tests this
        /// field alone and then resolves all five correspondence columns together.
        /// </summary>
        private DataColumn Col_KorrespondenzTyp_FixedChoiceID;
        /// <summary>
        /// Null means the template column cache is not filled; it is filled together with
        /// Col_TextVorlagen.
        /// </summary>
        private DataColumn Col_KorrespondenzTextVorlagenTyp_FixedChoice;
        /// <summary>
        /// Col_Text and Col_TextVorlagen both come from a "Text" mapping, but from different
        /// tables, so they are kept apart.
        /// </summary>
        private DataColumn Col_Text;
        private DataColumn Col_TextVorlagen;
        /// <summary>
        /// Free-text enclosure, shown as the line for PNr bit 1024.
        /// </summary>
        private DataColumn Col_Anlage;
        /// <summary>
        /// Free-text request, shown as the line for PNr bit 16777216.
        /// </summary>
        private DataColumn Col_Bitte;
        /// <summary>
        /// Integer bit mask of short-letter options, read as Temp in the correspondence handler.
        /// </summary>
        private DataColumn Col_PNr;

        /// <summary>
        /// sB holds the whole short-letter Rtf document; sBTemp collects the lines of one option
        /// group before they are copied under that group's heading.
        /// </summary>
        private StringBuilder sB = new StringBuilder();
        private StringBuilder sBTemp = new StringBuilder();


        /// <summary>
        /// Shows the current template row's text in the main preview box and empties the
        /// short-letter box; it ignores its arguments, so it can be called with nulls.
        /// </summary>
        private void KorrespondenzTextVorlagenDataSource_CurrentItemChanged(object sender, EventArgs e)
        {
            // The column lookup runs only on the first call that finds a data set. After that the
            // cached DataColumn objects are reused, so they must stay valid across reloads of the
            // same table.
            if ((object)Col_KorrespondenzTextVorlagenTyp_FixedChoice == null)
            {
                // Here bs and ds are taken from the template grid, overwriting any values left
                // from the correspondence handler.
                bs = this.DGVMainKorrespondenzTextVorlagen.DataSource;
                ds = (FastSerializableDataSet)(bs.DataSource);
                // If nothing is bound yet, the handler leaves without rendering and leaves the
                // cache empty, so the next call tries again.
                if (ds == null) { return; }

                // The table name comes from a new TKorrespondenzTextVorlagen instance, and Mapping
                // is built from that table before the two columns are read from it.
                this.Table = ds.Tables[new TKorrespondenzTextVorlagen().Name];
                Mapping = DataColumnParser.GetMappingDictionary(this.Table);
                this.Col_KorrespondenzTextVorlagenTyp_FixedChoice = this.Mapping["KorrespondenzTextVorlagenTyp"];
                this.Col_TextVorlagen = this.Mapping["Text"];
            }

            // DetermineAttachInformations returns the current row view and its index for the given
            // grid, using the type column's name.
            DataRowView ActualAttachedRowView;
            int ActualAttachedRow;
            DetermineAttachInformations(DGVMainKorrespondenzTextVorlagen, this.Col_KorrespondenzTextVorlagenTyp_FixedChoice.ColumnName, out ActualAttachedRowView, out ActualAttachedRow);

            // The previous IsRefreshing value is saved and restored in finally rather than reset
            // to false, so nested calls, such as a refresh started from inside another refresh, do
            // not clear the outer flag.
            Helper = IsRefreshing;
            // The flag is set only after the column cache and row lookup, so an early return above
            // leaves it untouched.
            IsRefreshing = true;
            try
            {
                // Layout is held while heading and boxes change, so the panel lays out once after
                // all of them are set.
                this.LPDetailKorrespondenz.SuspendLayout();
                try
            {
                // Templates get no type-dependent heading; the heading reads "Text" whatever the
                // row holds.
                this.HDetailKorrespondenz.Values.Heading = "Text";
                // For templates the short-letter box is always cleared, since templates have no
                // enclosure options.
                this.RtfDetailKurzBrief.Clear();
                // A missing row and a row with empty text both end with an empty main box, so no
                // text from an earlier row stays visible.
                if (ActualAttachedRow != -1)
                {
                    // The text is read by the cached column's name from the row behind the view.
                    string KorrTxt = IDH.GetStr(this.Col_TextVorlagen.ColumnName, ActualAttachedRowView.Row);
                    // An empty template text clears the preview, as a missing row does in the
                    // else branch below.
                    if (!string.IsNullOrEmpty(KorrTxt))
                    {
                            // A temporary box turns the stored text, set through RtfExt, into
                            // plain Rtf. It is disposed right after its Rtf has been copied into
                            // the visible box.
                            using (OKRichTextBox RTFHelper = new OKRichTextBox())
                        {
                            RTFHelper.RtfExt = KorrTxt;
                                this.RtfDetailKorrespondenz.Rtf = RTFHelper.Rtf;
                        }
                    }
                    else
                    {
                        this.RtfDetailKorrespondenz.Rtf = string.Empty;
                    }
                }
                else
                {
                        this.RtfDetailKorrespondenz.Rtf = string.Empty;
                }

                }
                finally { this.LPDetailKorrespondenz.ResumeLayout(); }
            }
            finally { this.IsRefreshing = Helper; }
        }

        /// <summary>
        /// Shows the current correspondence row's text and, for type 5, builds the option list for
        /// the short-letter box; it ignores its arguments, like the template handler.
        /// </summary>
        private void KorrespondenzDataSource_CurrentItemChanged(object sender, EventArgs e)
        {
            // This is the same one-time column cache as in the template handler, but for the
            // correspondence table. It also resolves Anlage, Bitte and PNr, which the short-letter
            // preview needs.
            if ((object)Col_KorrespondenzTyp_FixedChoiceID == null)
            {
                // Here bs and ds are taken from the correspondence grid; a null data set leaves
                // the cache empty, so a later call tries again.
                bs = this.DGVMainKorrespondenz.DataSource;
                ds = (FastSerializableDataSet)(bs.DataSource);
                if (ds == null) { return; }

                // All five columns are taken from one mapping of the correspondence table, so they
                // are always resolved together.
                this.Table = ds.Tables[new TKorrespondenz().Name];
                Mapping = DataColumnParser.GetMappingDictionary(this.Table);
                this.Col_KorrespondenzTyp_FixedChoiceID = this.Mapping["KorrespondenzTyp"];
                this.Col_Text = this.Mapping["Text"];
                this.Col_Anlage = this.Mapping["Anlage"];
                this.Col_Bitte = this.Mapping["Bitte"];
                this.Col_PNr = this.Mapping["PNr"];
            }

            DataRowView ActualAttachedRowView;
            int ActualAttachedRow;
            // KorrTxt stays empty when no row is current, since it is assigned only inside the row
            // branch.
            string KorrTxt = String.Empty;
            // The type column's name is passed, so row lookup and the type test below use the same
            // column.
            DetermineAttachInformations(DGVMainKorrespondenz, this.Col_KorrespondenzTyp_FixedChoiceID.ColumnName, out ActualAttachedRowView, out ActualAttachedRow);

            Helper = IsRefreshing;
            IsRefreshing = true;
            try
            {
                // Suspended and resumed in the inner finally, so an exception while building the
                // Rtf still resumes layout before IsRefreshing is restored.
                this.LPDetailKorrespondenz.SuspendLayout();
                try
                {
                // -1 means no current row. In that case the heading is set to a blank and both
                // preview boxes are emptied.
                if (ActualAttachedRow != -1)
                {
                        // The text is read before the type test, so every correspondence type gets
                        // its main text shown.
                        KorrTxt = IDH.GetStr(this.Col_Text.ColumnName, ActualAttachedRowView.Row);
                    // Empty correspondence text clears the main box, so the previous row's text
                    // does not linger.
                    if (!string.IsNullOrEmpty(KorrTxt))
                    {
                        using (OKRichTextBox RTFHelper = new OKRichTextBox())
                        {
                            RTFHelper.RtfExt = KorrTxt;
                            this.RtfDetailKorrespondenz.Rtf = RTFHelper.Rtf;
                        }
                    }
                    else
                    {
                        this.RtfDetailKorrespondenz.Rtf = string.Empty;
                    }

                        // Type 5 is the short letter, the same value the Kurzbrief page filters on
                        // in Initialize. Only this type gets the options preview in the upper box.
                        if (IDH.GetInt(this.Col_KorrespondenzTyp_FixedChoiceID.ColumnName, ActualAttachedRowView.Row) == 5)
                        {
                        // The heading changes only in this branch; other types set it back to
                        // "Text" below.
                        this.HDetailKorrespondenz.Values.Heading = "Kurzbriefoptionen und Text";
                        sB.Length = 0;
                        // The document header is written first and EndDoc is written last, so
                        // option lines can be appended in between. sB is reset just above because
                        // it is a field shared by every call.
                        IDH.StartDoc(sB, _Size.pt8, this.RtfDetailKorrespondenz.Font.Name.ToString());

                            // Temp holds the option mask; bits at or below zero and the sign bit
                            // never reach the bit tests because of the check that follows.
                            Int32 Temp = IDH.GetInt(this.Col_PNr.ColumnName, ActualAttachedRowView.Row);
                        // With PNr at zero or below, no option lines are built, and sB is not
                        // finished or assigned. The short-letter box is then cleared.
                        if (Temp > 0)
                        {
                            // Cleared first because the request lines from the previous
                            // short-letter render are still in sBTemp; without this they would
                            // show under this row's enclosure heading.
                            sBTemp.Remove(0, sBTemp.Length);
                            // PNr is a bit mask: each set bit adds one "+ " line, tested as (bit |
                            // Temp) == Temp, which holds only when that bit is already set.
                            // Example: Temp = 1 + 4 + 1024 = 1029 lists Zeichnung, Kopie and the
                            // free text from Anlage.
                            if ((1 | Temp) == Temp)
                                {
                                    // Each option line is a bold black "+ " followed by the option
                                    // word as one paragraph; bit 1 gives "Zeichnung".
                                    IDH.AddSingleText(sBTemp, "+ ", System.Drawing.FontStyle.Bold, _Color.Black);
                                    IDH.AddParagraph(sBTemp, "Zeichnung", EmptyRendering.CREATE);
                            }

                            // Bit 2 gives "Original"; the enclosure group tests only bits 1, 2, 4,
                            // 16, 64, 256 and 1024, so bits 8, 32, 128 and 512 add no line.
                            if ((2 | Temp) == Temp)
                            {
                                    IDH.AddSingleText(sBTemp, "+ ", System.Drawing.FontStyle.Bold, _Color.Black);
                                    IDH.AddParagraph(sBTemp, "Original", EmptyRendering.CREATE);
                            }

                            // Bit 4 gives "Kopie"; with Temp = 6, bits 2 and 4 are set and the
                            // list shows Original and Kopie.
                            if ((4 | Temp) == Temp)
                            {
                                    IDH.AddSingleText(sBTemp, "+ ", System.Drawing.FontStyle.Bold, _Color.Black);
                                    IDH.AddParagraph(sBTemp, "Kopie", EmptyRendering.CREATE);
                            }

                            // Bit 16 gives "Prospekt".
                            if ((16 | Temp) == Temp)
                            {
                                    IDH.AddSingleText(sBTemp, "+ ", System.Drawing.FontStyle.Bold, _Color.Black);
                                    IDH.AddParagraph(sBTemp, "Prospekt", EmptyRendering.CREATE);
                            }

                            // Bit 64 gives "Muster".
                            if ((64 | Temp) == Temp)
                            {
                                    IDH.AddSingleText(sBTemp, "+ ", System.Drawing.FontStyle.Bold, _Color.Black);
                                    IDH.AddParagraph(sBTemp, "Muster", EmptyRendering.CREATE);
                            }

                            // Bit 256 gives "CD".
                            if ((256 | Temp) == Temp)
                            {
                                    IDH.AddSingleText(sBTemp, "+ ", System.Drawing.FontStyle.Bold, _Color.Black);
                                    IDH.AddParagraph(sBTemp, "CD", EmptyRendering.CREATE);
                            }

                                // Bit 1024 takes its line text from the Anlage column of the row
                                // instead of a fixed word.
                                if ((1024 | Temp) == Temp)
                            {
                                    IDH.AddSingleText(sBTemp, "+ ", System.Drawing.FontStyle.Bold, _Color.Black);
                                    IDH.AddParagraph(sBTemp, IDH.GetVal(this.Col_Anlage.ColumnName, ActualAttachedRowView.Row), EmptyRendering.CREATE);
                            }

                            // The enclosure lines (bits 1 to 1024) are collected in sBTemp and
                            // copied under the "Als Anlage erhalten Sie:" heading only if at least
                            // one was set, so an empty group gets no heading.
                            if (sBTemp.Length > 0)
                            {
                                    // Each group heading is bold and blue, unlike the black option
                                    // lines beneath it.
                                    IDH.AddSingleText(sB, "Als Anlage erhalten Sie:", System.Drawing.FontStyle.Bold, _Color.Blue);
                                    // A paragraph break after the heading puts the first option
                                    // line on its own line.
                                    IDH.AddParagraph(sB);
                                    // The collected lines are copied into sB after the heading,
                                    // keeping the order of the bit tests above.
                                    IDH.CopySB1ToSB2(sBTemp, sB);
                                    // sBTemp is cleared after copying because the request lines
                                    // (bits 4096 and up) are gathered in the same buffer; without
                                    // this the enclosure lines would show a second time under "Mit
                                    // der Bitte um:".
                                    sBTemp.Remove(0, sBTemp.Length);
                                    // The extra paragraph leaves a blank line between the
                                    // enclosure group and any request group that follows.
                                    IDH.AddParagraph(sB);
                            }

                            // Request bits start here. They are tested only after the enclosure
                            // group has been flushed, so moving any of these tests above that
                            // block would mix the two groups.
                            if ((4096 | Temp) == Temp)
                            {
                                    // Bit 4096 gives "Rücksprache"; with Temp = 4096 + 65536 =
                                    // 69632 only the request heading appears, listing Rücksprache
                                    // and Erledigung, and no enclosure heading is written.
                                    IDH.AddSingleText(sBTemp, "+ ", System.Drawing.FontStyle.Bold, _Color.Black);
                                    IDH.AddParagraph(sBTemp, "Rücksprache", EmptyRendering.CREATE);
                            }

                            // Bit 16384 gives "Kenntnisnahme"; bits 8192, 32768 and the other
                            // unlisted bits between the request bits add no line.
                            if ((16384 | Temp) == Temp)
                            {
                                    IDH.AddSingleText(sBTemp, "+ ", System.Drawing.FontStyle.Bold, _Color.Black);
                                    IDH.AddParagraph(sBTemp, "Kenntnisnahme", EmptyRendering.CREATE);
                            }

                            // Bit 65536 gives "Erledigung".
                            if ((65536 | Temp) == Temp)
                            {
                                    IDH.AddSingleText(sBTemp, "+ ", System.Drawing.FontStyle.Bold, _Color.Black);
                                    IDH.AddParagraph(sBTemp, "Erledigung", EmptyRendering.CREATE);
                            }

                            // Bit 262144 gives "Zusendung".
                            if ((262144 | Temp) == Temp)
                            {
                                    IDH.AddSingleText(sBTemp, "+ ", System.Drawing.FontStyle.Bold, _Color.Black);
                                    IDH.AddParagraph(sBTemp, "Zusendung", EmptyRendering.CREATE);
                            }

                            // Bit 1048576 gives "Stellungnahme".
                            if ((1048576 | Temp) == Temp)
                            {
                                    IDH.AddSingleText(sBTemp, "+ ", System.Drawing.FontStyle.Bold, _Color.Black);
                                    IDH.AddParagraph(sBTemp, "Stellungnahme", EmptyRendering.CREATE);
                            }

                            // Bit 4194304 gives "Anruf".
                            if ((4194304 | Temp) == Temp)
                            {
                                    IDH.AddSingleText(sBTemp, "+ ", System.Drawing.FontStyle.Bold, _Color.Black);
                                    IDH.AddParagraph(sBTemp, "Anruf", EmptyRendering.CREATE);
                            }

                                // Bit 16777216 takes its line text from the Bitte column instead
                                // of a fixed word, in the same way that bit 1024 uses Anlage.
                                if ((16777216 | Temp) == Temp)
                            {
                                    IDH.AddSingleText(sBTemp, "+ ", System.Drawing.FontStyle.Bold, _Color.Black);
                                    IDH.AddParagraph(sBTemp, IDH.GetVal(this.Col_Bitte.ColumnName, ActualAttachedRowView.Row), EmptyRendering.CREATE);
                            }

                            // sBTemp is not cleared after this copy. It is emptied again at the
                            // start of the next short-letter render, but only when PNr is above
                            // zero.
                            if (sBTemp.Length > 0)
                            {
                                    // Same heading, paragraph and copy steps as the enclosure
                                    // group, under the request heading.
                                    IDH.AddSingleText(sB, "Mit der Bitte um:", System.Drawing.FontStyle.Bold, _Color.Blue);
                                    IDH.AddParagraph(sB);
                                    IDH.CopySB1ToSB2(sBTemp, sB);
                            }

                                // EndDoc also runs when neither group got a line, for example PNr
                                // = 8, so the box then shows a document with only the header and
                                // no lines.
                                IDH.EndDoc(sB);

                                // The finished Rtf replaces the whole box content, so no lines
                                // from the previous row remain.
                                this.RtfDetailKurzBrief.Rtf = sB.ToString();
                    }
                    else
                    {
                        // PNr at zero or below empties the box, since the started document in sB
                        // is never finished or assigned.
                        this.RtfDetailKurzBrief.Rtf = string.Empty;
                    }
                }
                else
                {
                        // For types other than 5 the short-letter box is not touched here; it is
                        // hidden on every page except Kurzbrief by the Selecting handler.
                        this.HDetailKorrespondenz.Values.Heading = "Text";
                    }
                }
                else
                {
                        // A blank heading rather than "Text" marks that no row is current.
                        this.HDetailKorrespondenz.Values.Heading = " ";
                        this.RtfDetailKorrespondenz.Rtf = string.Empty;
                this.RtfDetailKurzBrief.Rtf = string.Empty;
                }
            }
                finally { this.LPDetailKorrespondenz.ResumeLayout(); }
        }
            finally { this.IsRefreshing = Helper; }
}

        // Während des Refresh hält das Raster die Listenereignisse seiner Quelle an (SuspendPaint), ihr CurrentItemChanged kommt
        // nicht an: die Vorschau der gewählten Zeile der sichtbaren Seite wird nach dem Einspielen neu gebaut (sonst blieb nach dem
        // Speichern eines aus der Liste bearbeiteten Kurzbriefs oder Standardbriefs die alte Vorschau stehen, bis die Seite wechselte).
        protected override void RefreshDataSetImp(IxvoTia.OfficeKit.Plugin.Communication.CallbackMessages<FastSerializableDataSet> sender, FastSerializableDataSet RefreshSet, string DataSetKey, bool CleanDS = true)
        {
            // The base loads the refreshed data first, so the handler below reads the new rows.
            base.RefreshDataSetImp(sender, RefreshSet, DataSetKey, CleanDS);
            // Example: on the Fax page the visible key is the correspondence key, so a refresh of
            // the template key returns here without touching the preview.
            if (IsDisposed || DataSetKey != (OkNavigatorContent.SelectedPage.Name == PageName_StandardBrief ? DataSetKey_KorrespondenzTextVorlagen : DataSetKey_Korrespondenz))
                return;
            if (DataSetKey == DataSetKey_KorrespondenzTextVorlagen)
                KorrespondenzTextVorlagenDataSource_CurrentItemChanged(null, null);
            else
                KorrespondenzDataSource_CurrentItemChanged(null, null);
        }

        /// <summary>
        /// Reloading through the filtered manager may not raise CurrentItemChanged, so the preview
        /// for the visible page is rebuilt by hand here.
        /// </summary>
        private void OkPreselectBarMaster_ApplyPreselect(object sender, EventArgs e)
        {
            // This handler is wired to both PreselectChanged and ApplyPreselect in
            // InitializeComponent, so either event sets up the manager again and then rebuilds the
            // preview.
            InitFilteredDataSetManager();

            if (OkNavigatorContent.SelectedPage.Name == PageName_StandardBrief)
                KorrespondenzTextVorlagenDataSource_CurrentItemChanged(null, null);
            else
                KorrespondenzDataSource_CurrentItemChanged(null, null);
        }

        /// <summary>
        /// The middle layout row holds the short-letter box. It gets 50 percent only on the
        /// Kurzbrief page; on every other page it is collapsed to height 0 so the text box fills
        /// the panel.
        /// </summary>
        private void OkNavigatorContent_Selecting(object sender, KryptonPageCancelEventArgs e)
        {
            // e.Item is the page about to be shown; SelectedPage still points at the old page
            // while this handler runs.
            if (e.Item.Name != PageName_KurzBrief)
            {
                this.RtfDetailKurzBrief.Hide();
                // Absolute with height 0 collapses the short-letter row, so the 70 percent text
                // row takes the space below the header.
                this.LPDetailKorrespondenz.RowStyles[1].SizeType = SizeType.Absolute;
                this.LPDetailKorrespondenz.RowStyles[1].Height = 0F;
            }
            else
            {
                this.RtfDetailKurzBrief.Show();
                // The designer sets row 2 to 70 percent, so the two percent rows split the space
                // below the header 50 to 70: about 42 percent for the short-letter box and 58 for
                // the text.
                this.LPDetailKorrespondenz.RowStyles[1].SizeType = SizeType.Percent;
                this.LPDetailKorrespondenz.RowStyles[1].Height = 50F;
            }

            // The first sort provider on each grid is labelled with the name of the page being
            // selected.
            this.DGVMainKorrespondenz.SortInfoProviders[0].HeaderText = e.Item.Name;
            this.DGVMainKorrespondenzTextVorlagen.SortInfoProviders[0].HeaderText = e.Item.Name;

            // Commands are set here before the switch and again in SelectedPageChanged after it.
            SetCmdsInAddictionToTabPageContext(e.Item.Name);
        }

        private void OkNavigatorContent_SelectedPageChanged(object sender, EventArgs e)
        {
            // SelectedPage can be null here, and then the commands keep their current state.
            if (this.OkNavigatorContent.SelectedPage != null)
                SetCmdsInAddictionToTabPageContext(this.OkNavigatorContent.SelectedPage.Name);
        }

        /// <summary>
        /// Rebuilds the preview for the page just shown, using the same page test as the other
        /// direct callers.
        /// </summary>
        private void OkNavigatorContent_Selected(object sender, KryptonPageEventArgs e)
        {
            // Every page except Standardbrief shows the correspondence grid, so it is enough to
            // tell the template page apart here.
            if (e.Item.Name != PageName_StandardBrief)
                KorrespondenzDataSource_CurrentItemChanged(null, null);
            else
                KorrespondenzTextVorlagenDataSource_CurrentItemChanged(null, null);
        }

        /// <summary>
        /// The buttons depend only on user rights, not on the page name passed in. Delete needs
        /// Verwalten, while new, copy, edit and print need only Suchen.
        /// </summary>
        private void SetCmdsInAddictionToTabPageContext(string mainPageName)
        {
            // Navigator layout is held while the command states change and resumed in finally.
            this.OkNavigatorContent.SuspendLayout();
            try
            {
                // Delete requires Right.Manage in the document scope.
                this.CmdDelete.Enabled = OfficeKit.UserAccessRights.HasUserRight(StandardScopes.Dokument, OfficeKit.UserAccessRights.Right.Manage, false);

                // New, copy, edit and print all depend on this one Right.Read check.
                bool CanEdit = OfficeKit.UserAccessRights.HasUserRight(StandardScopes.Dokument, OfficeKit.UserAccessRights.Right.Read, false);
                this.CmdNewSplit.Enabled = CanEdit;
                this.CmdNewAsCopy.Enabled = CanEdit;
                this.CmdEdit.Enabled = CanEdit;
                this.CmdPrintSplit.Enabled = CanEdit;
            }
            finally { this.OkNavigatorContent.ResumeLayout(); }
        }

        /// <summary>
        /// On focus, the drop-down gets a placeholder heading. The real items are built later in
        /// the DropDown handler for the current page.
        /// </summary>
        private void OkButtonNewSplit_GotFocus(object sender, EventArgs e)
        {
            // Clearing first keeps items from an earlier drop-down from showing together with the
            // placeholder.
            OkButtonNewSplit.KitContextMenuItems.Items.Clear();
            OkButtonNewSplit.KitContextMenuItems.Items.Add(this.CMCHelper.CreateMenuHeading("creating..."));
        }

        /// <summary>
        /// The real new-menu items are built for the selected page's name each time the menu opens.
        /// </summary>
        private void OkButtonNewSplit_DropDown(object sender, ContextPositionMenuArgs e)
        {
            this.CreateContextMenuItems(this.OkNavigatorContent.SelectedPage.Name);
        }

        /// <summary>
        /// Called by the base for each Aktionen menu index; the copy item is inserted when index 2
        /// comes by, then the base runs for the same index.
        /// </summary>
        protected override void AfterAktionenItem(int Index)
        {
            // The copy command is added to the Aktionen menu right after the item at index 2.
            if (Index == 2)
                this.AktionenMenu.DropDownItems.Add(this.CreateMenuItem(this.CmdNewAsCopy, "Aktionen"));

            base.AfterAktionenItem(Index);
        }

        /// <summary>
        /// Sets which buttons appear in the button bar and their tab order; the chosen list depends
        /// on ConfigIdP.
        /// </summary>
        protected override void InitializeNavigation()
        {
            // In the "Grundeinstellung" configuration only OK and Cancel are shown; the whole list
            // button bar is skipped.
            if (this.ConfigIdP == "Grundeinstellung")
            {
                // This branch returns early, so none of the list buttons get tab indexes or a
                // place in the bar.
                base.InitializeNavigation(this.OkPanelButtonBar, new Control[] { this.OkButtonOK, this.OkButtonCancel });
                this.OkButtonOK.TabIndex = 0;
                this.OkButtonCancel.TabIndex = 1;
                return;
            }

            // The null entries in this array are kept as they are; they separate the button groups
            // in the bar's layout.
            base.InitializeNavigation(this.OkPanelButtonBar, new Control[]
            {
                this.OkButtonClose, null, null, null,
                this.OkButtonNewSplit, this.OkButtonEdit, this.OkButtonDelete, null,
                this.OkButtonPrintSplit, null,
                this.OkButtonSortSplit, this.OkButtonFilterSplit
            });
            // Tab order runs Close, New, Edit, Delete, Print, Sort, Filter, the order the buttons
            // have in the array above.
            this.OkButtonClose.TabIndex = 0;
            this.OkButtonNewSplit.TabIndex = 1;
            this.OkButtonEdit.TabIndex = 2;
            this.OkButtonDelete.TabIndex = 3;
            this.OkButtonPrintSplit.TabIndex = 4;
            this.OkButtonSortSplit.TabIndex = 5;
            this.OkButtonFilterSplit.TabIndex = 6;
        }

        /// <summary>
        /// Applies the plugin color to the splitter, both text boxes, both grids, the detail panel
        /// and the navigator content, after the base settings.
        /// </summary>
        protected override void CustomSettings()
        {
            base.CustomSettings();

            // A new style is created on each call, and only the last one is kept in PCS for
            // Dispose.
            this.PCS = new PluginColorStyle(this.PluginColor);
            StyleHelper.ActiveStyle(this.OkSplitContainerMasterDetail, this.PCS);
            StyleHelper.ActiveStyle(this.RtfDetailKorrespondenz, this.PCS);
            StyleHelper.ActiveStyle(this.RtfDetailKurzBrief, this.PCS);
            StyleHelper.ActiveStyle(this.DGVMainKorrespondenz, this.PCS);
            StyleHelper.ActiveStyle(this.DGVMainKorrespondenzTextVorlagen, this.PCS);
            StyleHelper.ActiveStyle(this.LPDetailKorrespondenz, this.PCS);
            StyleHelper.ActiveStyleContent(this.OkNavigatorContent, this.PCS);
        }


        /// <summary>
        /// Names of the primary key columns, used for the key-based Zaehler fields of the
        /// preselections.
        /// </summary>
        private const string KorrespondenzID = "KorrespondenzID";
        private const string KorrespondenzTextVorlagenID = "KorrespondenzTextVorlagenID";

        /// <summary>
        /// Keys under which data sets, bindings, pages and preselection conditions are registered;
        /// every switch in this class compares against these two.
        /// </summary>
        private const string DataSetKey_Korrespondenz = "Korrespondenz";
        private const string DataSetKey_KorrespondenzTextVorlagen = "Korrespondezvorlagen";

        /// <summary>
        /// Table names passed to Add_DataSetBinding and used to find the tables when columns are
        /// hidden before binding.
        /// </summary>
        private const string DataSet_Korrespondenz = "TKorrespondenz";
        private const string DataSet_KorrespondenzTextVorlagen = "TKorrespondenzTextVorlagen";

        /// <summary>
        /// Page names double as navigator page names, parts of creation ids and the "Beschriftung"
        /// value in printing.
        /// </summary>
        private const string PageName_Brief = "Brief";
        private const string PageName_KurzBrief = "Kurzbrief";
        private const string PageName_Fax = "Fax";
        private const string PageName_EMail = "EMail";

        /// <summary>
        /// The type values used by the pages are 1 for Brief, 5 for Kurzbrief, 3 for Fax and 7 for
        /// EMail. The preview code tests for 5 too.
        /// </summary>
        private const string PageConditionFormat = "[KorrespondenzTyp_FixedChoiceID] = {0}";

        /// <summary>
        /// Template page name; it is the one page bound to the template data set, so most page
        /// tests in this class compare only against it.
        /// </summary>
        private const string PageName_StandardBrief = "Standardbrief";

        #region SWC : general static lookups
        /// <summary>
        /// Table names and primary keys are read once from new typed table instances and shared by
        /// all the static conditions below.
        /// </summary>
        private static string TableKorrespondenz = new TKorrespondenz().Name;
        private static string TableKorrespondenzTextVorlagen = new TKorrespondenzTextVorlagen().Name;

        private static string Col_ColumnName_KorrespondenzID = new TKorrespondenz().PrimaryKey;
        private static string Col_ColumnName_KorrespondenzTextVorlagenID = new TKorrespondenzTextVorlagen().PrimaryKey;

        #region Schriftverkehr
        /// <summary>
        /// Correspondence preselections compare the "[Datum]" field, while template preselections
        /// use "[TouchDate]".
        /// </summary>
        private static OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<DateTime> TouchDateKorrespondenz =
            new OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<DateTime>(TableKorrespondenz, "[Datum]");
        /// <summary>
        /// Keeps rows whose date is on or after DTI.LastSevenDays; the later MOREOREQUAL fields
        /// follow the same pattern with other DTI values.
        /// </summary>
        private static OfficeKit.Data.Conditions.SqlConditionObject<bool> LastSevenDaysKorrespondenz =
                        new OfficeKit.Data.Conditions.Compare.MOREOREQUAL<DateTime>(TouchDateKorrespondenz, DTI.LastSevenDays);

        private static OfficeKit.Data.Conditions.SqlConditionObject<bool> ThisQuarterYearKorrespondenz =
            new OfficeKit.Data.Conditions.Compare.MOREOREQUAL<DateTime>(TouchDateKorrespondenz, DTI.ThisQuarterYear);

        private static OfficeKit.Data.Conditions.SqlConditionObject<bool> ThisHalfYearKorrespondenz =
            new OfficeKit.Data.Conditions.Compare.MOREOREQUAL<DateTime>(TouchDateKorrespondenz, DTI.ThisHalfYear);

        private static OfficeKit.Data.Conditions.SqlConditionObject<bool> ThisYearKorrespondenz =
            new OfficeKit.Data.Conditions.Compare.MOREOREQUAL<DateTime>(TouchDateKorrespondenz, DTI.ThisYear);

        /// <summary>
        /// Last year is the half-open range from DTI.LastYear up to DTI.ThisYear, so the start of
        /// this year is excluded.
        /// </summary>
        private static OfficeKit.Data.Conditions.SqlConditionObject<bool> LastYearKorrespondenz =
            new OfficeKit.Data.Conditions.Logic.ALL(new OfficeKit.Data.Conditions.SqlConditionObjectArray<bool>(
                new OfficeKit.Data.Conditions.Compare.MOREOREQUAL<DateTime>(TouchDateKorrespondenz, DTI.LastYear),
                new OfficeKit.Data.Conditions.Compare.LESS<DateTime>(TouchDateKorrespondenz, DTI.ThisYear)
                )
            );

        /// <summary>
        /// The 12, 24 and 36 month conditions exist only for correspondence; the template section
        /// has no such fields.
        /// </summary>
        private static OfficeKit.Data.Conditions.SqlConditionObject<bool> Last12MonthKorrespondenz =
            new OfficeKit.Data.Conditions.Compare.MOREOREQUAL<DateTime>(TouchDateKorrespondenz, DTI.Last12Month);

        private static OfficeKit.Data.Conditions.SqlConditionObject<bool> Last24MonthKorrespondenz =
            new OfficeKit.Data.Conditions.Compare.MOREOREQUAL<DateTime>(TouchDateKorrespondenz, DTI.Last24Month);

        private static OfficeKit.Data.Conditions.SqlConditionObject<bool> Last36MonthKorrespondenz =
            new OfficeKit.Data.Conditions.Compare.MOREOREQUAL<DateTime>(TouchDateKorrespondenz, DTI.Last36Month);

        /// <summary>
        /// Strictly before DTI.LastYear; with the last-year range and ThisYearKorrespondenz, every
        /// date falls into exactly one of before last year, last year or this year.
        /// </summary>
        private static OfficeKit.Data.Conditions.SqlConditionObject<bool> BeforeLastYearKorrespondenz =
            new OfficeKit.Data.Conditions.Compare.LESS<DateTime>(TouchDateKorrespondenz, DTI.LastYear);

        /// <summary>
        /// Field for the correspondence primary key, qualified by table name, compared with -1 in
        /// NoKorrespondenz.
        /// </summary>
        private static OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<Int32> ZaehlerKorrespondenz =
            new OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<int>(TableKorrespondenz, KorrespondenzID);

        /// <summary>
        /// No row has the ID -1, so this preselection gives an empty list.
        /// </summary>
        private static OfficeKit.Data.Conditions.SqlConditionObject<bool> NoKorrespondenz =
            new OfficeKit.Data.Conditions.Compare.EQUAL<int>(ZaehlerKorrespondenz, new OfficeKit.Data.Conditions.Objects.LITERAL<int>(-1));
        #endregion Schriftverkehr
        #region StandardbrießeEweileErstmalSoWeiter
        /// <summary>
        /// Template counterpart of TouchDateKorrespondenz, built on the template table and its
        /// "[TouchDate]" column.
        /// </summary>
        private static OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<System.DateTime> TouchDateKorrespondenzTextVorlagen =
            new OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<System.DateTime>(TableKorrespondenzTextVorlagen, "[TouchDate]");
        private static OfficeKit.Data.Conditions.SqlConditionObject<bool> LastSevenDaysKorrespondenzTextVorlagen =
                        new OfficeKit.Data.Conditions.Compare.MOREOREQUAL<System.DateTime>(TouchDateKorrespondenzTextVorlagen, DTI.LastSevenDays);

        private static OfficeKit.Data.Conditions.SqlConditionObject<bool> ThisQuarterYearKorrespondenzTextVorlagen =
            new OfficeKit.Data.Conditions.Compare.MOREOREQUAL<System.DateTime>(TouchDateKorrespondenzTextVorlagen, DTI.ThisQuarterYear);

        private static OfficeKit.Data.Conditions.SqlConditionObject<bool> ThisHalfYearKorrespondenzTextVorlagen =
            new OfficeKit.Data.Conditions.Compare.MOREOREQUAL<System.DateTime>(TouchDateKorrespondenzTextVorlagen, DTI.ThisHalfYear);

        private static OfficeKit.Data.Conditions.SqlConditionObject<bool> ThisYearKorrespondenzTextVorlagen =
            new OfficeKit.Data.Conditions.Compare.MOREOREQUAL<System.DateTime>(TouchDateKorrespondenzTextVorlagen, DTI.ThisYear);

        /// <summary>
        /// Same half-open range as LastYearKorrespondenz, from DTI.LastYear up to but not including
        /// DTI.ThisYear, on the template touch date.
        /// </summary>
        private static OfficeKit.Data.Conditions.SqlConditionObject<bool> LastYearKorrespondenzTextVorlagen =
            new OfficeKit.Data.Conditions.Logic.ALL(new OfficeKit.Data.Conditions.SqlConditionObjectArray<bool>(
                new OfficeKit.Data.Conditions.Compare.MOREOREQUAL<System.DateTime>(TouchDateKorrespondenzTextVorlagen, DTI.LastYear),
                new OfficeKit.Data.Conditions.Compare.LESS<System.DateTime>(TouchDateKorrespondenzTextVorlagen, DTI.ThisYear)
                )
            );

        private static OfficeKit.Data.Conditions.SqlConditionObject<bool> BeforeLastYearKorrespondenzTextVorlagen =
            new OfficeKit.Data.Conditions.Compare.LESS<System.DateTime>(TouchDateKorrespondenzTextVorlagen, DTI.LastYear);

        /// <summary>
        /// Template primary key field, compared with -1 so the "Kein Schriftverkehr" preselection
        /// gives an empty template list as well.
        /// </summary>
        private static OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<Int32> ZaehlerKorrespondenzTextVorlagen =
            new OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<int>(TableKorrespondenzTextVorlagen, KorrespondenzTextVorlagenID);

        /// <summary>
        /// The template counterpart of NoKorrespondenz: no template row has the ID -1 either, so
        /// this condition matches nothing.
        /// </summary>
        private static OfficeKit.Data.Conditions.SqlConditionObject<bool> NoKorrespondenzTextVorlagen =
            new OfficeKit.Data.Conditions.Compare.EQUAL<int>(ZaehlerKorrespondenzTextVorlagen, new OfficeKit.Data.Conditions.Objects.LITERAL<int>(-1));
        #endregion StandardbrießeEweileErstmalSoWeiter
        #endregion SWC : general static lookups

        /// <summary>
        /// Registers the preselections, data set bindings and page definitions, and calls the base
        /// only after all of them are in place.
        /// </summary>
        protected override void Initialize()
        {
            // Preselect definieren

            OKPreselectBar.Preselection MasterPreselect_Korrespondenz_OK5 =
                           new OKPreselectBar.Preselection("Schriftverkehr der letzten 7 Tage");
            // Every preselection registers a condition for both data set keys, so switching
            // between the correspondence and template pages keeps the same date range.
            MasterPreselect_Korrespondenz_OK5.WhereConditions.Add(DataSetKey_Korrespondenz, LastSevenDaysKorrespondenz);
            // The template condition is added under the template key, so GetDataSetLoaderInfos
            // reads it back by that key.
            MasterPreselect_Korrespondenz_OK5.WhereConditions.Add(DataSetKey_KorrespondenzTextVorlagen, LastSevenDaysKorrespondenzTextVorlagen);

            // Each block below pairs the correspondence condition with the template condition of
            // the same name.
            OKPreselectBar.Preselection MasterPreselect_Korrespondenz_OK15 =
                           new OKPreselectBar.Preselection("Schriftverkehr aus diesem Quartal");
            MasterPreselect_Korrespondenz_OK15.WhereConditions.Add(DataSetKey_Korrespondenz, ThisQuarterYearKorrespondenz);
            MasterPreselect_Korrespondenz_OK15.WhereConditions.Add(DataSetKey_KorrespondenzTextVorlagen, ThisQuarterYearKorrespondenzTextVorlagen);

            OKPreselectBar.Preselection MasterPreselect_Korrespondenz_OK20 =
                           new OKPreselectBar.Preselection("Schriftverkehr aus diesem Halbjahr");
            MasterPreselect_Korrespondenz_OK20.WhereConditions.Add(DataSetKey_Korrespondenz, ThisHalfYearKorrespondenz);
            MasterPreselect_Korrespondenz_OK20.WhereConditions.Add(DataSetKey_KorrespondenzTextVorlagen, ThisHalfYearKorrespondenzTextVorlagen);

            OKPreselectBar.Preselection MasterPreselect_Korrespondenz_OK25 =
                           new OKPreselectBar.Preselection("Schriftverkehr aus diesem Jahr");
            MasterPreselect_Korrespondenz_OK25.WhereConditions.Add(DataSetKey_Korrespondenz, ThisYearKorrespondenz);
            MasterPreselect_Korrespondenz_OK25.WhereConditions.Add(DataSetKey_KorrespondenzTextVorlagen, ThisYearKorrespondenzTextVorlagen);

            OKPreselectBar.Preselection MasterPreselect_Korrespondenz_OK30 =
                           new OKPreselectBar.Preselection("Schriftverkehr aus dem letzten Jahr");
            MasterPreselect_Korrespondenz_OK30.WhereConditions.Add(DataSetKey_Korrespondenz, LastYearKorrespondenz);
            MasterPreselect_Korrespondenz_OK30.WhereConditions.Add(DataSetKey_KorrespondenzTextVorlagen, LastYearKorrespondenzTextVorlagen);

            OKPreselectBar.Preselection MasterPreselect_Korrespondenz_OK50 =
                           new OKPreselectBar.Preselection("Schriftverkehr vor dem letzten Jahr");
            MasterPreselect_Korrespondenz_OK50.WhereConditions.Add(DataSetKey_Korrespondenz, BeforeLastYearKorrespondenz);
            MasterPreselect_Korrespondenz_OK50.WhereConditions.Add(DataSetKey_KorrespondenzTextVorlagen, BeforeLastYearKorrespondenzTextVorlagen);

            OKPreselectBar.Preselection MasterPreselect_Korrespondenz_OK55 =
                           new OKPreselectBar.Preselection("Kein Schriftverkehr");
            MasterPreselect_Korrespondenz_OK55.WhereConditions.Add(DataSetKey_Korrespondenz, NoKorrespondenz);
            MasterPreselect_Korrespondenz_OK55.WhereConditions.Add(DataSetKey_KorrespondenzTextVorlagen, NoKorrespondenzTextVorlagen);

            // No condition is added for this preselection, so neither key gets a where condition
            // while it is active.
            OKPreselectBar.Preselection MasterPreselect_Korrespondenz_OK00 = new
                OKPreselectBar.Preselection("Kompletter Schriftverkehr");

            // The first argument 0 picks the first preselection listed, "Kompletter
            // Schriftverkehr", which carries no condition.
            OKPreselectBar.SessionInfo SessionInfoMaster =
                new OKPreselectBar.SessionInfo(
                    0,
                    MasterPreselect_Korrespondenz_OK00,
                    MasterPreselect_Korrespondenz_OK55,
                    MasterPreselect_Korrespondenz_OK5,
                    MasterPreselect_Korrespondenz_OK15,
                    MasterPreselect_Korrespondenz_OK20,
                    MasterPreselect_Korrespondenz_OK25,
                    MasterPreselect_Korrespondenz_OK30,
                    MasterPreselect_Korrespondenz_OK50
                );

            // The session state is set before the bindings, so the preselection conditions are
            // ready when data is first loaded.
            this.OkPreselectBarMaster.SessionState = SessionInfoMaster;
            
            // Each key is tied to its table name and to the grid that shows it.
            this.Add_DataSetBinding(DataSetKey_Korrespondenz, DataSet_Korrespondenz, this.DGVMainKorrespondenz);
            this.Add_DataSetBinding(DataSetKey_KorrespondenzTextVorlagen, DataSet_KorrespondenzTextVorlagen, this.DGVMainKorrespondenzTextVorlagen);

            // The four correspondence pages share this array, so they all show the same grid and
            // differ only in their filter.
            IComponent[] KorrespondenzComponents = new IComponent[] { this.DGVMainKorrespondenz };
            // With PageConditionFormat, type 1 gives the filter "[KorrespondenzTyp_FixedChoiceID]
            // = 1" for the Brief page.
            this.Add_PageDefinition(PageName_Brief,
                new Wo5MasterDetailFiltered.PageSource[] {new Wo5MasterDetailFiltered.PageSource(DataSetKey_Korrespondenz, string.Format(PageConditionFormat, 1))},
                KorrespondenzComponents);
            // Type 5 for Kurzbrief is the same value the correspondence preview tests for the
            // options list.
            this.Add_PageDefinition(PageName_KurzBrief,
                new Wo5MasterDetailFiltered.PageSource[] { new Wo5MasterDetailFiltered.PageSource(DataSetKey_Korrespondenz, string.Format(PageConditionFormat, 5)) },
                KorrespondenzComponents);
            this.Add_PageDefinition(PageName_Fax,
                new Wo5MasterDetailFiltered.PageSource[] { new Wo5MasterDetailFiltered.PageSource(DataSetKey_Korrespondenz, string.Format(PageConditionFormat, 3)) },
                KorrespondenzComponents);
            this.Add_PageDefinition(PageName_EMail,
                new Wo5MasterDetailFiltered.PageSource[] { new Wo5MasterDetailFiltered.PageSource(DataSetKey_Korrespondenz, string.Format(PageConditionFormat, 7)) },
                KorrespondenzComponents);

            IComponent[] TextVorlagenComponents = new IComponent[] { this.DGVMainKorrespondenzTextVorlagen };
            // The template page has no type filter, so it lists every template left after the
            // active preselection.
            this.Add_PageDefinition(PageName_StandardBrief,
                new Wo5MasterDetailFiltered.PageSource[] { new Wo5MasterDetailFiltered.PageSource(DataSetKey_KorrespondenzTextVorlagen) },
                TextVorlagenComponents);


            base.Initialize();
        }

        /// <summary>
        /// Hides columns before binding, so the grid does not show them while the code can still
        /// read them by name.
        /// </summary>
        protected override void FinishInitDefault_PreBinding(string DataSetKey, Dictionary<string, BindingSourceToDataGridMapping> Mappings)
        {
            base.FinishInitDefault_PreBinding(DataSetKey, Mappings);

            // Schlüssel (Auswahl nach Neu und Bearbeiten über die Bindung), Typ (Seitenfilter), Text und Zusätze des Kurzbriefs
            // (Vorschau), Empfänger und Löschvermerk liest der Code mit ihrem Namen aus der Zeile; das Raster zeigt sie nicht.
            FastSerializableDataSet Daten = GetDataSet(DataSetKey);
            // A key with no loaded data set leaves column mappings unchanged.
            if (Daten == null)
                return;
            if (DataSetKey == DataSetKey_Korrespondenz)
                foreach (string Innen in new[] { "KorrespondenzID", "KorrespondenzTyp_FixedChoiceID", "Text", "PersonID_Fremd", "Anlage", "Bitte", "PNr", "Geloescht" })
                    Daten.Tables[DataSet_Korrespondenz].Columns[Innen].ColumnMapping = MappingType.Hidden;
            else if (DataSetKey == DataSetKey_KorrespondenzTextVorlagen)
                foreach (string Innen in new[] { "KorrespondenzTextVorlagenID", "KorrespondenzTextVorlagenTyp_FixedChoiceID", "Text", "Geloescht" })
                    Daten.Tables[DataSet_KorrespondenzTextVorlagen].Columns[Innen].ColumnMapping = MappingType.Hidden;
        }

        /// <summary>
        /// After binding, focus moves to the search box when it can take focus.
        /// </summary>
        protected override void FinishInitDefault_PostBinding(string DataSetKey, Dictionary<string, BindingSourceToDataGridMapping> Mappings)
        {
            base.FinishInitDefault_PostBinding(DataSetKey, Mappings);

            if (this.OkSearchBarMaster.TextBoxSearch.CanFocus)
                this.OkSearchBarMaster.TextBoxSearch.Focus();
        }

        /// <summary>
        /// Forwards to the base and adds nothing.
        /// </summary>
        protected override void SplitContainerMasterDetail_SplitterMoved(object sender, SplitterEventArgs e)
        {
            base.SplitContainerMasterDetail_SplitterMoved(sender, e);
        }

        /// <summary>
        /// Forwards to the base and adds nothing.
        /// </summary>
        protected override void CleanupPageContents_PostStoreSelections(KryptonPage ActualPage, KryptonPage PageToShow)
        {
            base.CleanupPageContents_PostStoreSelections(ActualPage, PageToShow);
        }

        /// <summary>
        /// After the base has shown the new page, the preview is rebuilt for the grid of that page.
        /// </summary>
        protected override void AdjustPageContents_PostShown(KryptonPage PageToShow, List<GridSelectionRestoreInfos> GridsToPaint)
        {
            base.AdjustPageContents_PostShown(PageToShow, GridsToPaint);

            if (this.OkNavigatorContent.SelectedPage.Name == PageName_StandardBrief)
                KorrespondenzTextVorlagenDataSource_CurrentItemChanged(null, null);
            else
                KorrespondenzDataSource_CurrentItemChanged(null, null);
        }

        #region data & sql

        /// <summary>
        /// When ActualPage is set, FoundPage is left as the caller passed it, since the base is not
        /// called.
        /// </summary>
        protected override KryptonPage GetFinishInitPage(string ConfigId, ref bool FoundPage)
        {
            // The page that is already active wins over StartPageMaster, so reinitializing stays
            // on the current tab. The ConfigId parameter is ignored.
            return ActualPage ?? base.GetFinishInitPage(this.StartPageMaster, ref FoundPage);
        }

        /// <summary>
        /// Fills the loader settings for a data set key; both keys get the same attach callback and
        /// refresh mode and differ only in when they are loaded on demand.
        /// </summary>
        protected override DataSetLoaderInfos GetDataSetLoaderInfos(string DataSetKey)
        {
            DataSetLoaderInfos Infos = base.GetDataSetLoaderInfos(DataSetKey);

            switch (DataSetKey)
            {
                case DataSetKey_Korrespondenz:
                    // DataSet_AttachServices is called with this key when the data set is bound,
                    // to connect sources, search and filter menus.
                    Infos.AttachServices = this.DataSet_AttachServices;
                    Infos.Mode = DataSetLoaderMode.RefreshService;

                    // Each data set is marked on demand while its grid is not the visible one:
                    // correspondence while on Standardbrief, templates on every other page.
                    if (ActualPageName == PageName_StandardBrief)
                        Infos.DataSetOnDemand = true;

                    break;

                case DataSetKey_KorrespondenzTextVorlagen:
                    Infos.AttachServices = this.DataSet_AttachServices;
                    Infos.Mode = DataSetLoaderMode.RefreshService;

                    // Example: on the Brief page the template set is on demand while the
                    // correspondence set is loaded right away.
                    if (ActualPageName != PageName_StandardBrief)
                        Infos.DataSetOnDemand = true;

                    break;

                default:
                    // Only the two keys registered in Initialize are valid; any other key throws
                    // here.
                    throw new Exception($"Keine Definitionen für DataSetKey: {DataSetKey}");
            }

            // The where condition comes from the active preselection for this key. "Kompletter
            // Schriftverkehr" adds no condition.
            Infos.WhereCondition = this.OkPreselectBarMaster[DataSetKey];
            

            // Every path that reaches this line has set the attach callback and mode; unknown keys
            // throw in the switch above.
            return Infos;
        }

        protected override void GetDataSetAccessStrings(string DataSetKey, out string DataSetURL, out string FilterConfigName)
        {
            // Example: company "KIT", plugin "KorrespondenzVerwaltung" and key "Korrespondenz"
            // give "KIT.KorrespondenzVerwaltung_Korrespondenz".
            FilterConfigName = $"{this.PluginInit.CompanyId}.{this.PluginInit.PluginId}_{DataSetKey}";
            // The URL is built for the grid target from the plugin info, the filter config name
            // and "Allgemein".
            DataSetURL = IxvoTia.OfficeKit.Helpers.OfficeKitHelpers.GetDataSetURI(OfficeKit.Helpers.OfficeKitHelpers.DataSetTarget.grid,
                                                                                                                  ((OfficeKit.Plugin.HandlingInterfaces.IPluginHelperHandling)this).GetPluginInfo(), FilterConfigName, "Allgemein");
        }

        /// <summary>
        /// Binds each table of the data set to its grid mapping and returns the bound tables and
        /// the filter menu information through out parameters.
        /// </summary>
        private void DataSet_AttachServices(string DataSetKey, FastSerializableDataSet Data, OKBindingSource[] Sources, ISearchFilter[] Searches, out DataTable[] TablesForChangeService, out FilteredDataSetManager.FilterableObjectInfo[] ObjectsWithFilterDropDown)
        {
            List<DataTable> TablesList = new List<DataTable>();
            List<FilteredDataSetManager.FilterableObjectInfo> ObjectsWithFilterDropDownList = new List<FilteredDataSetManager.FilterableObjectInfo>();
            // Index i is the position both in Data.Tables and in the Sources and Searches arrays,
            // so their entries line up by table order.
            for (int i = 0; i < Data.Tables.Count; i++)
            {
                DataTable ActualTable = Data.Tables[i];

                // A direct binding for the table name is tried first; parent relation names are
                // the fallback.
                BindingSourceToDataGridMapping Mapping = base.GetBinding(DataSetKey, ActualTable.TableName);
                // If a table has no binding under its own name, each parent relation name is tried
                // in order until one matches.
                for (int j = 0; null == Mapping && j < ActualTable.ParentRelations.Count; j++)
                    Mapping = base.GetBinding(DataSetKey, ActualTable.ParentRelations[j].RelationName);
                if (null != Mapping)
                {
                    // Sources gets the binding source returned by BindToData; for tables without a
                    // mapping, Sources[i] is not set here.
                    Sources[i] = Mapping.BindToData(Data);

                    // Only the first table gets a search session and filter menus. Sources and
                    // Searches are indexed by table position, so the table order in the data set
                    // matters.
                    if (i == 0)
                    {
                        Searches[i] = this.OkSearchBarMaster.CreateSession(null);
                        // The filter drop-down is attached at two places: the first menu access of
                        // the grid's context menu and the first one of the filter split button.
                        KitContextMenuProviderBase.MenuAccess[] Menus = new KitContextMenuProviderBase.MenuAccess[]
                        {
                            ((IKitContextMenuProvider)Mapping.Grid).KitContextMenu.AvailableMenuAccesses[0],
                            ((IKitContextMenuProvider)this.OkButtonFilterSplit).KitContextMenu.AvailableMenuAccesses[0],
                        };

                        // Both keys use the same "{0} filtern" format.
                        string FilterFormStringFormat = null;
                        switch (DataSetKey)
                        {
                            case DataSetKey_Korrespondenz:
                                FilterFormStringFormat = "{0} filtern";
                                break;

                            case DataSetKey_KorrespondenzTextVorlagen:
                                FilterFormStringFormat = "{0} filtern";
                                break;
                        }

                        // One filter entry is added per call at most, since only table index 0
                        // reaches this line.
                        ObjectsWithFilterDropDownList.Add(new FilteredDataSetManager.FilterableObjectInfo(DataSetKey, FilterFormStringFormat, Menus, ActualTable));
                    }

                    // Only bound tables are added, so the output array can be shorter than
                    // Data.Tables.
                    TablesList.Add(ActualTable);
                }
            }

            // Only tables that found a binding are passed to the change service; unbound tables
            // are left out.
            TablesForChangeService = TablesList.ToArray();
            ObjectsWithFilterDropDown = ObjectsWithFilterDropDownList.ToArray();
        }

        protected override bool UpdateDataSet(string DataSetKey, OfficeKit.Data.RefreshType RefreshType)
        {
            // Only this exact key falls through to the base update. Every real key returns true
            // without a database update.
            if (DataSetKey == "DataSet braucht Db-Update")
                return base.UpdateDataSet(DataSetKey, RefreshType);

            return true;
        }

        #endregion data & sql

        /// <summary>
        /// Runs CmdEdit on double-click when the row is a data row and the user has the right
        /// needed for the visible page.
        /// </summary>
        private void DGVXXX_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // The initial value is overwritten in both branches below.
            bool CmdEnabled = true;
            // The template page needs Verwalten to edit by double-click, while the correspondence
            // pages need only Suchen.
            if (OkNavigatorContent.SelectedPage.Name == PageName_StandardBrief)
                CmdEnabled = GUIHelpers.HasUserRight(StandardScopes.Dokument, OfficeKit.UserAccessRights.Right.Manage, false);
            else
                CmdEnabled = GUIHelpers.HasUserRight(StandardScopes.Dokument, OfficeKit.UserAccessRights.Right.Read, false);

            // A row index of -1 is the header row; double-clicks there are ignored.
            if ((e.RowIndex != -1) && CmdEnabled)
                this.CmdEdit.PerformExecute();
        }

        //fuenktionen für die Plugins
        protected override void CmdNewEditRemote_FromGrid(object sender, EventArgs e)
        {
            // While a modal plugin is open, new or edit requests are dropped.
            if (ModalPluginOpened)
                return;

            // The whole request, from working out the call type to opening the editor, runs inside
            // the delegate given to CallWithoutConcurrentCalls.
            CallWithoutConcurrentCalls(() =>
            {
                // CM, PluginCreationId_AddId and PageName are set only in the switches below; the
                // defaults never reach NewEdit, because every other path returns first.
                Wo5MainWindow.CallMode CM = Wo5MainWindow.CallMode.EmptyNew_NoResult;
                Wo5MainWindow.CallType CT = Wo5MainWindow.CallType.Edit;
                string CompanyId = string.Empty;
                string PluginCreationId_AddId = string.Empty;
                string PageName = string.Empty;

                // Menu items carry their CallType in Tag. Commands are mapped by identity, and any
                // other sender keeps the Edit default.
                if (sender is KryptonContextMenuItem)
                    CT = (Wo5MainWindow.CallType)((KryptonContextMenuItem)sender).Tag;
                else if (sender is OKCommand)
                {
                    // CmdNewSplit and CmdNewAsCopy are checked by reference; any other OKCommand,
                    // such as CmdEdit, means Edit.
                    if (sender == CmdNewSplit)
                        CT = Wo5MainWindow.CallType.NewWithSettings;
                    else if (sender == CmdNewAsCopy)
                        CT = Wo5MainWindow.CallType.NewAsCopy;
                    else
                        CT = Wo5MainWindow.CallType.Edit;
                }

                // The company part of the creation id depends only on whether the template page is
                // active.
                if (ActualPageName == PageName_StandardBrief)
                    CompanyId = CompanyID_PluginID_KorrespondenzVorlage;
                else
                    CompanyId = CompanyID_PluginID_Korrespondenz;

                // PageName copies the active page name only when it is one of the five known
                // pages, so the creation id always ends with a known page.
                switch (this.ActualPageName)
                {
                    case PageName_Brief:
                        PageName = PageName_Brief;
                        break;

                    case PageName_Fax:
                        PageName = PageName_Fax;
                        break;

                    case PageName_EMail:
                        PageName = PageName_EMail;
                        break;

                    case PageName_KurzBrief:
                        PageName = PageName_KurzBrief;
                        break;

                    case PageName_StandardBrief:
                        PageName = PageName_StandardBrief;
                        break;

                    // A page without a known name shows an error and stops before anything is
                    // opened.
                    default:
                        MessageBox.Show("Es konnte kein Schriftverkehrs-Typ zu dem ausgewählten Datensatz gefunden werden", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                }

                switch (CT)
                {
                    case Wo5MainWindow.CallType.NewWithSettings:
                        // Example: a new template on the Brief page gives
                        // "KIT.KorrespondenzDiskret.NeuVonTemplate+Brief".
                        PluginCreationId_AddId = string.Format(CreationIdFormat, CompanyId, "NeuVonTemplate", "+", PageName);
                        // Each of the three call types is paired with one call mode: template new,
                        // new from an existing row, or edit.
                        CM = Wo5MainWindow.CallMode.TemplateNew_NoResult;
                        break;

                    case Wo5MainWindow.CallType.NewAsCopy:
                        // Example: copying on the Fax page gives
                        // "KIT.KorrespondenzDiskret.NeuAlsKopie+Fax".
                        PluginCreationId_AddId = string.Format(CreationIdFormat, CompanyId, "NeuAlsKopie", "+", PageName);
                        CM = Wo5MainWindow.CallMode.FromExistingNew_NoResult;
                        break;

                    case Wo5MainWindow.CallType.Edit:
                        PluginCreationId_AddId = string.Format(CreationIdFormat, CompanyId, "Bearbeiten", "+", PageName);
                        CM = Wo5MainWindow.CallMode.Edit_NoResult;
                        break;

                    // Call types other than these three do nothing.
                    default:
                        return;
                }

                // The template grid and key column are used on the Standardbrief page; every other
                // page goes through the correspondence grid.
                if (this.ActualPageName == PageName_StandardBrief)
                {
                    this.NewEdit<TKorrespondenzTextVorlagen>(this.DGVMainKorrespondenzTextVorlagen, Col_ColumnName_KorrespondenzTextVorlagenID,
                        PluginCreationId_AddId, CM, true);
                }
                else
                {
                    this.NewEdit<TKorrespondenz>(this.DGVMainKorrespondenz, Col_ColumnName_KorrespondenzID,
                        PluginCreationId_AddId, CM, true);
                }
            });
        }

        /// <summary>
        /// The Delete key calls the delete command directly with null arguments, for either grid.
        /// </summary>
        private void DGVMainXXX_KeyDown(object sender, KeyEventArgs e)
        {
            // The Delete key runs the same command as the button, with the same rights check.
            if (e.KeyCode == Keys.Delete)
                this.CmdDelete_Execute(null, null);
        }

        /// <summary>
        /// Deletes the selected rows of the visible grid and then rebuilds the preview through the
        /// callback passed to Delete.
        /// </summary>
        protected override void CmdDelete_Execute(object sender, EventArgs e)
        {
            // Deleting always needs Verwalten. Without it the command returns silently.
            if (GUIHelpers.HasUserRight(StandardScopes.Dokument, OfficeKit.UserAccessRights.Right.Manage, false))
            {
                // For templates no window-history callback is passed; only correspondence deletes
                // pass RemoveWindowHistoryEntries.
                if (this.OkNavigatorContent.SelectedPage.Name == PageName_StandardBrief)
                                this.Delete(DataSetKey_KorrespondenzTextVorlagen, this.DGVMainKorrespondenzTextVorlagen, null,
                    TKorrespondenzTextVorlagen.DeleteRows,
                    null,
                    null,
                    () => {
                        // After deleting, the preview is rebuilt so it no longer shows the removed
                        // row.
                        KorrespondenzTextVorlagenDataSource_CurrentItemChanged(null, null);
                    }
                );
            else
                                    this.Delete(DataSetKey_Korrespondenz, this.DGVMainKorrespondenz, null,
                        TKorrespondenz.DeleteRows,
                        this.RemoveWindowHistoryEntries,
                        null,
                        () => {
                            KorrespondenzDataSource_CurrentItemChanged(null, null);
                        }
                    );
            }
        }

        /// <summary>
        /// Removes edit-window history entries for deleted correspondence rows, keyed by the full
        /// type name of TKorrespondenz in the dictionary.
        /// </summary>
        private void RemoveWindowHistoryEntries(Dictionary<string, List<DataRow>> DeletedRows)
        {
            List<DataRow> DataRows;
            // If no correspondence rows were deleted, TryGetValue fails and nothing is removed.
            if (DeletedRows.TryGetValue(typeof(TKorrespondenz).FullName, out DataRows))
            {

                // Example: this gives "KIT.KorrespondenzDiskret.Bearbeiten+" with no page name,
                // unlike the ids built with CreationIdFormat, which end with the page name.
                string CreationId = string.Format(CompanyID_PluginID_Korrespondenz + ".{0}{1}",
                    "Bearbeiten", "+");

                // One history entry is removed per deleted row, each with the same creation id and
                // that row's own key.
                foreach (DataRow DataRow in DataRows)
                {
                    // The key is read from the first primary key column of the deleted row's
                    // table.
                    OfficeKit.DataBase.DataTableTyping.TableKey Key =
                        new OfficeKit.DataBase.DataTableTyping.TableKey(DataRow[OfficeKit.Plugin.DbManager.EnsurePrimaryKey(DataRow.Table, false)[0]]);

                    // RemoveEntry gets the creation id and the key built from the row's primary
                    // key value.
                    OfficeKit.HistoryService.WindowHistoryPusher.RemoveEntry(CreationId, Key);
                }
            }
        }

        /// <summary>
        /// The bool from Prepare_PrintJob is not used here.
        /// </summary>
        protected override void CmdPrint_Execute(object sender, EventArgs e)
        {
            Prepare_PrintJob(sender, e);
        }

        #region SWC : custom print handling

        /// <summary>
        /// Plain wrapper over _MainCall with no extra logic.
        /// </summary>
        private bool MainCall
        {
            get
            {
                return this._MainCall;
            }
            set
            {
                this._MainCall = value;
            }
        }


        /// <summary>
        /// Starts a list print for the visible grid; it returns false only when that grid has no
        /// data, and true after a print or when a modal plugin is open.
        /// </summary>
        private bool Prepare_PrintJob(object sender, EventArgs e)
        {
            if (ModalPluginOpened)
                return true;

            if (this.ActualPageName == PageName_StandardBrief)
            {
                // Nothing is printed when the active grid has no data; false is returned instead.
                if (false == DataTableInBindingSourceTools.DataAvailable(this.DGVMainKorrespondenzTextVorlagen.DataSource))
                    return false;
            }
            else
            {
                if (false == DataTableInBindingSourceTools.DataAvailable(this.DGVMainKorrespondenz.DataSource))
                    return false;
            }

            // Senders that are not menu items, such as the print command, print the main list.
            Wo5MainWindow.CallType_PrintSend CT = Wo5MainWindow.CallType_PrintSend.Print_Main_List;
            if (sender is KryptonContextMenuItem)
                CT = (Wo5MainWindow.CallType_PrintSend)((KryptonContextMenuItem)sender).Tag;

            string IdCategory = String.Empty;
            // PageName uses the page's display Text, while the category below is chosen by the
            // page Name.
            string PageName = this.OkNavigatorContent.SelectedPage.Text;

            if (this.OkNavigatorContent.SelectedPage.Name == PageName_StandardBrief)
                IdCategory = PrintCategory_Standardbriefe;
            else
                IdCategory = PrintCategory_Korrespondenzen;

            // Example: company "KIT", plugin "KorrespondenzVerwaltung" and the template page give
            // "KIT.KorrespondenzVerwaltung.Standardbriefe".
            string PrintId = string.Format("{0}.{1}.{2}", this.PluginInit.CompanyId, this.PluginInit.PluginId, IdCategory);


            // Edit and PrintAsPDF go to export, print and preview go to the printer. Any other
            // value throws.
            PrintJob.Targets Target = default(PrintJob.Targets);
            switch (CT)
            {
                case Wo5MainWindow.CallType_PrintSend.Print_Main_ListAsEXCEL:
                case Wo5MainWindow.CallType_PrintSend.Print_Main_ListAsPDF:
                    Target = PrintJob.Targets.PdfExport;
                    break;

                case Wo5MainWindow.CallType_PrintSend.Print_Main_List:
                case Wo5MainWindow.CallType_PrintSend.Print_Main_Distinct:
                    Target = PrintJob.Targets.Printer;
                    break;

                case Wo5MainWindow.CallType_PrintSend.Send_Main_DistinctAsEMail:
                    Target = PrintJob.Targets.Email;
                    break;

                // The detail list goes to the printer, like the main list.
                case Wo5MainWindow.CallType_PrintSend.Print_Detail_List:
                    Target = PrintJob.Targets.Printer;
                    break;

                default:
                    throw new NotImplementedException("Diese Druck-Ausgabe wird nicht unterstützt.");
            }

            if (Target != PrintJob.Targets.None)
            {
                // The print context is set and used under one lock, so HandlePrintJob sees the
                // call type chosen for this job.
                lock (this.PrintLock)
                {
                    this.PrintContext = CT;
                    // The list type and a null last argument are passed for every target chosen
                    // above.
                    this.PrintList(PrintId, PageName, Target, PrintJob.Types.List, null);
                }
            }
            return true;
        }


        protected override KitPrintJobResult HandlePrintJob(IPrintAdapter PA, PrintJob PJ, bool performPrint = true, PrintJob.Targets extra = PrintJob.Targets.None)
        {
            // Only the list outputs get past here (the print menu's printer, PDF and Excel, and the
            // detail list); every other call type throws.
            switch (PrintContext)
            {
                case Wo5MainWindow.CallType_PrintSend.Print_Main_List:
                case Wo5MainWindow.CallType_PrintSend.Print_Main_ListAsPDF:
                case Wo5MainWindow.CallType_PrintSend.Print_Main_ListAsEXCEL:
                case Wo5MainWindow.CallType_PrintSend.Print_Detail_List:
                    PJ.AllowSelectAllOrSelected = true;
                    break;

                default:
                    throw new NotImplementedException("Diese Ausgabe-Art wird nicht unterstützt.");
            }

            // Whether only the selected rows are printed is preset from the grid of the visible
            // page.
            if (OkNavigatorContent.SelectedPage.Name == PageName_StandardBrief)
            {
                PJ.PrintSelectedOnly = base.Preset_PrintSelectedOnly(DGVMainKorrespondenzTextVorlagen);
            }
            else
            {
                PJ.PrintSelectedOnly = base.Preset_PrintSelectedOnly(DGVMainKorrespondenz);
            }

            return base.HandlePrintJob(PA, PJ, performPrint);
        }

        /// <summary>
        /// Builds the printed data set from the visible page's grid; the Data argument is not used.
        /// </summary>
        protected override KitPrintJobResult PerformPrintJob(IPrintAdapter PA, PrintJob PJ, FastSerializableDataSet Data)
        {
            if (OkNavigatorContent.SelectedPage.Name == PageName_StandardBrief)
            {
                // The printed rows are the selected rows or all rows, following PrintSelectedOnly,
                // in the grid's current sort and filter.
                return base.PerformPrintJob(PA, PJ, GetSortedFilteredDataSet(this.GetDataSet(DataSetKey_KorrespondenzTextVorlagen),
                GetDataRowsToProceed(this.DGVMainKorrespondenzTextVorlagen, !PJ.PrintSelectedOnly)));
            }

            // On correspondence pages the page name is passed to the print layout as
            // "Beschriftung".
            Dictionary<string, object> temp = new Dictionary<string, object>();
            // The page Name, not the display Text, is passed as "Beschriftung".
            temp.Add("Beschriftung", this.OkNavigatorContent.SelectedPage.Name);
            // The dictionary is stored under "Dokument.Spezialdaten", replacing any value under
            // that key.
            PJ.ExtraSettings["Dokument.Spezialdaten"] = temp;
            return base.PerformPrintJob(PA, PJ, GetSortedFilteredDataSet(this.GetDataSet(DataSetKey_Korrespondenz),
                GetDataRowsToProceed(this.DGVMainKorrespondenz, !PJ.PrintSelectedOnly)));
        }

        /// <summary>
        /// Opens the remote plugin for the current row to print, export or send it, then selects
        /// the returned row again.
        /// </summary>
        private bool Print_Distinct(object sender, EventArgs e)
        {
            if (ModalPluginOpened)
                return true;

            if (this.OkNavigatorContent.SelectedPage.Name == PageName_StandardBrief)
            {
                if (!DataTableInBindingSourceTools.DataAvailable(this.DGVMainKorrespondenzTextVorlagen.DataSource)) return false;
            }
            else
            {
                if (!DataTableInBindingSourceTools.DataAvailable(this.DGVMainKorrespondenz.DataSource)) return false;
            }

            // Senders that are not menu items print the current row with the "Print" key.
            Wo5MainWindow.CallType_PrintSend CT = Wo5MainWindow.CallType_PrintSend.Print_Main_Distinct;
            if (sender is KryptonContextMenuItem)
                CT = (Wo5MainWindow.CallType_PrintSend)((KryptonContextMenuItem)sender).Tag;

            // Call types not listed here keep the "Print" key.
            string PluginKey = "Print";
            switch (CT)
            {
                case Wo5MainWindow.CallType_PrintSend.Print_Main_Distinct:
                    PluginKey = "Print";
                    break;

                case Wo5MainWindow.CallType_PrintSend.Print_Main_ListAsPDF:
                    PluginKey = "PrintAsPDF";
                    break;

                case Wo5MainWindow.CallType_PrintSend.Send_Main_DistinctAsEMail:
                    PluginKey = "SendAsEMail";
                    break;
            }
            // Temp, CreationId and ID are set in one of the two branches below; ID keeps -1 if no
            // branch produces a key.
            DataTableInBindingSourceTools.CurrentRowSelector Temp = null;
            string CreationId = String.Empty;
            int ID = -1;

            if (this.OkNavigatorContent.SelectedPage.Name == PageName_StandardBrief)
            {
                Temp = new DataTableInBindingSourceTools.CurrentRowSelector(this.DGVMainKorrespondenzTextVorlagen, Col_ColumnName_KorrespondenzTextVorlagenID);
                // Example: the template page with "Print" gives
                // "KIT.KorrespondenzVorlage.Print+Standardbrief".
                CreationId = string.Format(CreationIdFormat, CompanyID_PluginID_KorrespondenzVorlage,
                    PluginKey, "+", PageName_StandardBrief);

                // The selector is passed along with the grid and creation id; the returned ID is
                // used below to select the row again.
                ID = this.CmdNewEditRemote_FromGrid<TKorrespondenzTextVorlagen>(this.DGVMainKorrespondenzTextVorlagen,
                    CreationId, Wo5MainWindow.CallMode.Remoting_NoResult, Temp);
            }
            else
            {
                // If the page name matches none of these, PageName stays empty, and the creation
                // id ends in "+".
                string PageName = String.Empty;
                switch (this.OkNavigatorContent.SelectedPage.Name)
                {
                    case PageName_Brief:
                        PageName = PageName_Brief;
                        break;
                    case PageName_Fax:
                        PageName = PageName_Fax;
                        break;
                    case PageName_KurzBrief:
                        PageName = PageName_KurzBrief;
                        break;
                    case PageName_EMail:
                        PageName = PageName_EMail;
                        break;
                }

                // The selector works on the correspondence grid with its primary key column.
                Temp = new DataTableInBindingSourceTools.CurrentRowSelector(this.DGVMainKorrespondenz, Col_ColumnName_KorrespondenzID);
                CreationId = string.Format(CreationIdFormat, CompanyID_PluginID_Korrespondenz,
                    PluginKey, "+", PageName);

                ID = this.CmdNewEditRemote_FromGrid<TKorrespondenz>(this.DGVMainKorrespondenz,
                    CreationId, Wo5MainWindow.CallMode.Remoting_NoResult, Temp);
            }

            // A positive ID means a row was produced or touched. It is selected again, and the
            // preview is refreshed for it.
            if (ID > 0)
            {
                // The row is found again by key, since the grid's current row may have moved
                // during the remote call.
                Temp.SelectCurrentRowByKey(ID);

                if (this.OkNavigatorContent.SelectedPage.Name != PageName_StandardBrief)
                    KorrespondenzDataSource_CurrentItemChanged(null, null);
                else
                    KorrespondenzTextVorlagenDataSource_CurrentItemChanged(null, null);
            }

            return true;
        }

        /// <summary>
        /// Same placeholder pattern as the new split button, for the print menu.
        /// </summary>
        private void OkButtonPrintSplit_GotFocus(object sender, EventArgs e)
        {
            OkButtonPrintSplit.KitContextMenuItems.Items.Clear();
            OkButtonPrintSplit.KitContextMenuItems.Items.Add(this.CMCHelper.CreateMenuHeading("creating..."));
        }

        private void OkButtonPrintSplit_DropDown(object sender, ContextPositionMenuArgs e)
        {
            this.CreateCMI_MasterPrint();
        }

        /// <summary>
        /// Sets MainCall and starts a distinct print; the bool result of Print_Distinct is not
        /// used.
        /// </summary>
        private void PrintMasterDistinct(object sender, EventArgs e)
        {
            MainCall = true;
            Print_Distinct(sender, e);
        }

        #endregion SWC : custom print handling

        /// <summary>
        /// Releases the container and the color style before the base disposes the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The color style is disposed and set to null, so a second Dispose call does not
            // dispose it twice.
            if (disposing)
            {
                if (this.components != null)
                    this.components.Dispose();

                if (this.PCS != null)
                {
                    this.PCS.Dispose();
                    this.PCS = null;
                }
            }
            // The base runs after this class's own resources are released, for both disposing and
            // finalizer calls.
            base.Dispose(disposing);
        }

        #region Generated Code

        /// <summary>
        /// Creates both grids, the detail panel, its header and both text boxes, and sets the
        /// inherited controls; the panel's rows are header, short-letter box at 30 percent and text
        /// box at 70 percent, and both grids use OkButtonSortSplit as their first sort provider.
        /// </summary>
        private void InitializeComponent()
        {
            IxvoTia.Wo5.GUITools.OKGridBase.SortByColumnInfoProviderSetup sortByColumnInfoProviderSetup1 = new IxvoTia.Wo5.GUITools.OKGridBase.SortByColumnInfoProviderSetup();
            IxvoTia.Wo5.GUITools.OKGridBase.SortByColumnInfoProviderSetup sortByColumnInfoProviderSetup2 = new IxvoTia.Wo5.GUITools.OKGridBase.SortByColumnInfoProviderSetup();
            this.DGVMainKorrespondenz = new IxvoTia.Wo5.GUITools.OKGrid();
            this.LPDetailKorrespondenz = new System.Windows.Forms.TableLayoutPanel();
            this.RtfDetailKorrespondenz = new IxvoTia.Wo5.GUITools.OKRichTextBox();
            this.RtfDetailKurzBrief = new IxvoTia.Wo5.GUITools.OKRichTextBox();
            this.HDetailKorrespondenz = new IxvoTia.Wo5.GUITools.OKHeader();
            this.DGVMainKorrespondenzTextVorlagen = new IxvoTia.Wo5.GUITools.OKGrid();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel1)).BeginInit();
            this.OkSplitContainerMasterDetail.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel2)).BeginInit();
            this.OkSplitContainerMasterDetail.Panel2.SuspendLayout();
            this.OkSplitContainerMasterDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).BeginInit();
            this.OkNavigatorContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).BeginInit();
            this.OkHeaderGroupMain.Panel.SuspendLayout();
            this.OkHeaderGroupMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).BeginInit();
            this.OkPanelButtonBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVMainKorrespondenz)).BeginInit();
            this.LPDetailKorrespondenz.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVMainKorrespondenzTextVorlagen)).BeginInit();
            this.SuspendLayout();
            // 
            // OkSplitContainerMasterDetail
            // 
            this.OkSplitContainerMasterDetail.Orientation = System.Windows.Forms.Orientation.Vertical;
            // 
            // OkSplitContainerMasterDetail.Panel1
            // 
            this.OkSplitContainerMasterDetail.Panel1.Controls.Add(this.DGVMainKorrespondenzTextVorlagen);
            this.OkSplitContainerMasterDetail.Panel1.Controls.Add(this.DGVMainKorrespondenz);
            // 
            // OkSplitContainerMasterDetail.Panel2
            // 
            this.OkSplitContainerMasterDetail.Panel2.Controls.Add(this.LPDetailKorrespondenz);
            this.OkSplitContainerMasterDetail.Panel2.Padding = new System.Windows.Forms.Padding(0);
            this.OkSplitContainerMasterDetail.Size = new System.Drawing.Size(906, 363);
            this.OkSplitContainerMasterDetail.SplitterDistance = 541;
            // 
            // OkNavigatorContent
            // 
            this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
            this.OkNavigatorContent.Bar.ItemMinimumSize = new System.Drawing.Size(20, 33);
            this.OkNavigatorContent.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.None;
            this.OkNavigatorContent.Bar.TabStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.StandardProfile;
            this.OkNavigatorContent.Button.ButtonDisplayLogic = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
            this.OkNavigatorContent.Button.CloseButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
            this.OkNavigatorContent.Button.CloseButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Hide;
            this.OkNavigatorContent.Size = new System.Drawing.Size(906, 33);
            // 
            // OkSearchBarMaster
            // 
            this.OkSearchBarMaster.CombinationColumns = new string[] {
        "Nachname,PLZ",
        "PLZ,Nachname",
        "Firma,Nachname",
        "Nachname,Firma",
        "Vorname,Nachname,PLZ",
        "PLZ,Nachname,Vorname"};
            this.OkSearchBarMaster.Size = new System.Drawing.Size(557, 55);
            // 
            // OkPreselectBarMaster
            // 
            this.OkPreselectBarMaster.Location = new System.Drawing.Point(557, 33);
            this.OkPreselectBarMaster.PreselectChanged += new System.EventHandler(this.OkPreselectBarMaster_ApplyPreselect);
            this.OkPreselectBarMaster.ApplyPreselect += new IxvoTia.Wo5.GUITools.OKCombobox.EditButtonClickHandler(this.OkPreselectBarMaster_ApplyPreselect);
            // 
            // BorderSearchPreselectBottom
            // 
            this.BorderSearchPreselectBottom.StateCommon.Color1 = System.Drawing.Color.Silver;
            this.BorderSearchPreselectBottom.StateCommon.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.SolidRange;
            // 
            // OkHeaderGroupMain
            // 
            this.OkHeaderGroupMain.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.OkHeaderGroupMain.StateCommon.Back.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.SolidRange;
            this.OkHeaderGroupMain.StateCommon.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = System.Drawing.Color.WhiteSmoke;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.SolidRange;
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
            this.OkButtonNewSplit.Splitter = false;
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
            // DGVMainKorrespondenz
            // 
            this.DGVMainKorrespondenz.AllowUserToAddRows = false;
            this.DGVMainKorrespondenz.AllowUserToOrderColumns = true;
            this.DGVMainKorrespondenz.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVMainKorrespondenz.DrawInfoNoData = false;
            this.DGVMainKorrespondenz.Location = new System.Drawing.Point(31, 22);
            this.DGVMainKorrespondenz.Margin = new System.Windows.Forms.Padding(0);
            this.DGVMainKorrespondenz.Name = "DGVMainKorrespondenz";
            this.DGVMainKorrespondenz.NonSortableMode = false;
            this.DGVMainKorrespondenz.RowHeadersWidth = 20;
            this.DGVMainKorrespondenz.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVMainKorrespondenz.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVMainKorrespondenz.Size = new System.Drawing.Size(91, 79);
            sortByColumnInfoProviderSetup1.Provider = this.OkButtonSortSplit;
            this.DGVMainKorrespondenz.SortInfoProviders.Add(sortByColumnInfoProviderSetup1);
            this.DGVMainKorrespondenz.TabIndex = 6;
            // 
            // LPDetailKorrespondenz
            // 
            this.LPDetailKorrespondenz.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.LPDetailKorrespondenz.ColumnCount = 1;
            this.LPDetailKorrespondenz.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.LPDetailKorrespondenz.Controls.Add(this.RtfDetailKorrespondenz, 0, 2);
            this.LPDetailKorrespondenz.Controls.Add(this.RtfDetailKurzBrief, 0, 1);
            this.LPDetailKorrespondenz.Controls.Add(this.HDetailKorrespondenz, 0, 0);
            this.LPDetailKorrespondenz.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LPDetailKorrespondenz.Location = new System.Drawing.Point(0, 0);
            this.LPDetailKorrespondenz.Name = "LPDetailKorrespondenz";
            this.LPDetailKorrespondenz.RowCount = 3;
            this.LPDetailKorrespondenz.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LPDetailKorrespondenz.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.LPDetailKorrespondenz.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 70F));
            this.LPDetailKorrespondenz.Size = new System.Drawing.Size(358, 363);
            this.LPDetailKorrespondenz.TabIndex = 0;
            // 
            // RtfDetailKorrespondenz
            // 
            this.RtfDetailKorrespondenz.AcceptsTab = true;
            this.RtfDetailKorrespondenz.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RtfDetailKorrespondenz.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailKorrespondenz.ForeColor = System.Drawing.Color.Black;
            this.RtfDetailKorrespondenz.Location = new System.Drawing.Point(15, 130);
            this.RtfDetailKorrespondenz.Margin = new System.Windows.Forms.Padding(15, 0, 15, 15);
            this.RtfDetailKorrespondenz.Name = "RtfDetailKorrespondenz";
            this.RtfDetailKorrespondenz.ReadOnly = true;
            this.RtfDetailKorrespondenz.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.RtfDetailKorrespondenz.Size = new System.Drawing.Size(328, 218);
            this.RtfDetailKorrespondenz.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.RtfDetailKorrespondenz.StateCommon.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailKorrespondenz.StateCommon.Content.Padding = new System.Windows.Forms.Padding(10);
            this.RtfDetailKorrespondenz.TabIndex = 12;
            this.RtfDetailKorrespondenz.Text = "";
            // 
            // RtfDetailKurzBrief
            // 
            this.RtfDetailKurzBrief.AcceptsTab = true;
            this.RtfDetailKurzBrief.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RtfDetailKurzBrief.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailKurzBrief.ForeColor = System.Drawing.Color.Black;
            this.RtfDetailKurzBrief.Location = new System.Drawing.Point(15, 31);
            this.RtfDetailKurzBrief.Margin = new System.Windows.Forms.Padding(15, 0, 15, 15);
            this.RtfDetailKurzBrief.Name = "RtfDetailKurzBrief";
            this.RtfDetailKurzBrief.ReadOnly = true;
            this.RtfDetailKurzBrief.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.RtfDetailKurzBrief.Size = new System.Drawing.Size(328, 84);
            this.RtfDetailKurzBrief.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.RtfDetailKurzBrief.StateCommon.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailKurzBrief.StateCommon.Content.Padding = new System.Windows.Forms.Padding(10);
            this.RtfDetailKurzBrief.TabIndex = 11;
            this.RtfDetailKurzBrief.Text = "";
            // 
            // HDetailKorrespondenz
            // 
            this.HDetailKorrespondenz.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HDetailKorrespondenz.HeaderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.DockInactive;
            this.HDetailKorrespondenz.Location = new System.Drawing.Point(15, 0);
            this.HDetailKorrespondenz.Margin = new System.Windows.Forms.Padding(15, 0, 15, 0);
            this.HDetailKorrespondenz.Name = "HDetailKorrespondenz";
            this.HDetailKorrespondenz.Size = new System.Drawing.Size(328, 31);
            this.HDetailKorrespondenz.TabIndex = 10;
            this.HDetailKorrespondenz.Values.Description = "";
            this.HDetailKorrespondenz.Values.Heading = "Text";
            this.HDetailKorrespondenz.Values.Image = null;
            // 
            // DGVMainKorrespondenzTextVorlagen
            // 
            this.DGVMainKorrespondenzTextVorlagen.AllowUserToAddRows = false;
            this.DGVMainKorrespondenzTextVorlagen.AllowUserToOrderColumns = true;
            this.DGVMainKorrespondenzTextVorlagen.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVMainKorrespondenzTextVorlagen.DrawInfoNoData = false;
            this.DGVMainKorrespondenzTextVorlagen.Location = new System.Drawing.Point(200, 22);
            this.DGVMainKorrespondenzTextVorlagen.Margin = new System.Windows.Forms.Padding(0);
            this.DGVMainKorrespondenzTextVorlagen.Name = "DGVMainKorrespondenzTextVorlagen";
            this.DGVMainKorrespondenzTextVorlagen.NonSortableMode = false;
            this.DGVMainKorrespondenzTextVorlagen.RowHeadersWidth = 20;
            this.DGVMainKorrespondenzTextVorlagen.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVMainKorrespondenzTextVorlagen.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVMainKorrespondenzTextVorlagen.Size = new System.Drawing.Size(91, 79);
            sortByColumnInfoProviderSetup2.Provider = this.OkButtonSortSplit;
            this.DGVMainKorrespondenzTextVorlagen.SortInfoProviders.Add(sortByColumnInfoProviderSetup2);
            this.DGVMainKorrespondenzTextVorlagen.TabIndex = 7;
            // 
            // KorrespondenzVerwaltung
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "KorrespondenzVerwaltung";
            this.Text = "office freund  -  Mandant: ";
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel1)).EndInit();
            this.OkSplitContainerMasterDetail.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel2)).EndInit();
            this.OkSplitContainerMasterDetail.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail)).EndInit();
            this.OkSplitContainerMasterDetail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).EndInit();
            this.OkNavigatorContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).EndInit();
            this.OkHeaderGroupMain.Panel.ResumeLayout(false);
            this.OkHeaderGroupMain.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).EndInit();
            this.OkHeaderGroupMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).EndInit();
            this.OkPanelButtonBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVMainKorrespondenz)).EndInit();
            this.LPDetailKorrespondenz.ResumeLayout(false);
            this.LPDetailKorrespondenz.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVMainKorrespondenzTextVorlagen)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion Generated Code
    }
}
