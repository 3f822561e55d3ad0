/*
 * Provides a modeless, always-on-top window for filtering data the host has already loaded. The
 * user either builds a condition in the extended grid or picks a date range. The window stores
 * that condition in the shared Filters store and then tells the host, through
 * ApplyFilter.SendMessage, which named entry to apply, or "_ShowAll_" to drop filtering. The
 * extended page writes the FN_FreeFilter slot, the date page writes the FN_DateFilter slot, and
 * FilterSession converts between grid rows (FilterParts) and condition objects. Construction runs
 * in a fixed order: colour style and callback, session, the list of stored filters, bindings, then
 * page removal and layout. Window position, size and state live in application settings and reach
 * disk only on close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Tools.Properties;
using SimmoTech.Utils.Data;
using OkCtrls = IxvoTia.OfficeKit.Krypton.Toolkit;
using OkFrms = IxvoTia.OfficeKit.Krypton.Toolkit;
using OkNav = IxvoTia.OfficeKit.Krypton.Navigator;
using OkDgvCol = IxvoTia.OfficeKit.Krypton.Toolkit.KryptonDataGridViewButtonColumn;
using Objects = IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.Wo5.Constants;

namespace IxvoTia.Wo5.Tools
{
    [GUIPlugin("KIT", "Filterfenster", "DataTable", "Filter", "Grid", "filtert bereits geholte Daten", "")]
    public class Filter :KitModelessWindow
    {
        #region declarations

        /// <summary>
        /// One table backs both AvailableFiltersSource and AvailableTemplatesSource.
        /// CreateFilterSource adds its seven columns on the first call and afterwards only replaces
        /// rows, so its schema is fixed once the window is built.
        /// </summary>
        private DataTable AvailableFiltersTable = new DataTable();

        /// <summary>
        /// These two slot names play three roles. They are keys into Filters, they are the message
        /// sent to the host after Apply, and the IsDateFilter and IsFreeFilter expression columns
        /// compare Name against them. Changing a text changes all three together.
        /// </summary>
        private const string FN_DateFilter = "letzter Datums-Filter";
        private const string FN_FreeFilter = "letzter erweiterter Filter";

        /// <summary>
        /// Each of these strings must equal the Name set on the matching stepping button in
        /// InitializeComponent, because IncAddDate picks its case by comparing sender.Name against
        /// them.
        /// </summary>
        private const string Name_IncDayDatumVon = "DatumVonIncDay";
        private const string Name_AddDayDatumVon = "DatumVonAddDay";
        private const string Name_IncDayDatumBis = "DatumBisIncDay";
        private const string Name_AddDayDatumBis = "DatumBisAddDay";

        /// <summary>
        /// The month and year stepping names follow the same rule. A button whose Name matches no
        /// case falls through the switch in IncAddDate and leaves both dates unchanged.
        /// </summary>
        private const string Name_IncMonthDatumVon = "DatumVonIncMonth";
        private const string Name_AddMonthDatumVon = "DatumVonAddMonth";
        private const string Name_IncMonthDatumBis = "DatumBisIncMonth";
        private const string Name_AddMonthDatumBis = "DatumBisAddMonth";
        private const string Name_IncYearDatumVon = "DatumVonIncYear";
        private const string Name_AddYearDatumVon = "DatumVonAddYear";
        private const string Name_IncYearDatumBis = "DatumBisIncYear";
        private const string Name_AddYearDatumBis = "DatumBisAddYear";

        /// <summary>
        /// These must equal the Name of the six preset buttons. CreateDateTimeIntervall switches on
        /// them, and an unmatched name leaves both date boxes as they were.
        /// </summary>
        private const string Name_AktuellerMonat = "DatumPreAktMonth";
        private const string Name_LetzterMonat = "DatumPreLastMonth";
        private const string Name_AktuellesQuartal = "DatumPreAktQuartal";
        private const string Name_LetztesQuartal = "DatumPreLastQuartal";
        private const string Name_AktuellesJahr = "DatumPreAktYear";
        private const string Name_LetztesJahr = "DatumPreLastYear";

        /// <summary>
        /// This is a minimum, not a maximum. Padding in OkDGVExtended_LoadFilter only adds rows, so
        /// a stored filter with 7 parts keeps all 7 and gets no blank rows.
        /// </summary>
        private const int EmptyFilterRowCount = 5;

        /// <summary>
        /// CmdClearFilter and CmdExecute compare SelectedPage.Name with these values. A selected
        /// page whose Name matches neither checked value makes both commands return without sending
        /// anything.
        /// </summary>
        private const string PageName_PageExtended = "PageExtended";
        private const string PageName_PageDateInterval = "PageDateInterval";
        private const string PageName_PageSimple = "PageSimple";

        /// <summary>
        /// This is the host callback. Every clear, apply or show-all sends it one string, and for
        /// the two slot names the condition has already been written into Filters under that same
        /// key, so the host can read it back by name.
        /// </summary>
        private ICallbackMessages ApplyFilter;
        /// <summary>
        /// The session owns the grid's row list (FilterParts), the field, operation and detail-type
        /// lists bound to the drop-down columns, and the conversion between rows and a condition
        /// object through SetFilter, GetFilter and GetFilterParts.
        /// </summary>
        private FilterSession FilterEditorSession;

        /// <summary>
        /// This is the named store shared with the host. Its indexer is read and written by the
        /// load, clear, apply, save and delete paths, and GetAvailableFilters supplies the rows for
        /// CreateFilterSource.
        /// </summary>
        private IxvoTia.OfficeKit.Data.IFilterObjectTreeAccess Filters;

        private DataColumnCollection Columns;

        /// <summary>
        /// This is set by the main constructor and read by Initialize and StyleHelper. Dispose
        /// releases it and sets it to null, so later code must not assume it is present.
        /// </summary>
        private PluginColorStyle PCS;

        private string InactiveFilter = "True";

        #endregion

        #region Filter

        /// <summary>
        /// Constructor
        /// </summary>
        private Filter()
        {
            // Layout stays suspended until the DPI scaling mode is set, so the designer sizes are
            // laid out only once, under the final scaling.
            this.SuspendLayout();
            this.InitializeComponent();
            // After InitializeComponent, these two lines replace the designer's Inherit mode with
            // DPI scaling relative to 96 dpi. At 144 dpi, for example, designer sizes are scaled
            // by 1.5.
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            // Passing false resumes layout without forcing an immediate layout pass. The next pass
            // then runs when the window is shown or resized.
            this.ResumeLayout(false);
            // This overrides the designer's EditOnEnter setting. Cells enter edit mode only
            // through the CellClick handler, which calls BeginEdit.
            this.OkDGVExtended.EditMode = DataGridViewEditMode.EditProgrammatically;
            // ErrorText that validation places on grid rows is therefore not drawn as a row glyph,
            // and the row headers are hidden by the designer anyway.
            this.OkDGVExtended.ShowRowErrors = false;
            // Minimized is never stored by UpdateStartupSettings, so only Maximized can arrive
            // here. Normal is already the default and needs no assignment.
            if (Properties.Settings.Default.StartWindowState != FormWindowState.Normal)
                this.WindowState = Properties.Settings.Default.StartWindowState;
            // An empty point means no position has been stored yet. In that case the window
            // centres on its parent instead of opening at the top-left corner.
            if (Properties.Settings.Default.MainMenuLocation != System.Drawing.Point.Empty)
            {
                // StartPosition has to be Manual for the assigned Location to take effect when the
                // form is shown. Otherwise the designer value WindowsDefaultBounds would let the
                // system choose the position.
                this.StartPosition = FormStartPosition.Manual;
                this.Location = Properties.Settings.Default.MainMenuLocation;
            }
            else
            {
                this.StartPosition = FormStartPosition.CenterParent;
            }
            // An empty size means nothing has been stored yet. The designer's client size then
            // stays in effect.
            if (Properties.Settings.Default.StartSize != System.Drawing.Size.Empty)
                this.ClientSize = Properties.Settings.Default.StartSize;
            // All six presets share one handler, which tells them apart by the button's Name.
            // Renaming a button in the designer would silently break its preset.
            DatumPreAktMonth.Click += new EventHandler(this.CreateDateTimeIntervall);
            DatumPreLastMonth.Click += new EventHandler(this.CreateDateTimeIntervall);
            DatumPreAktQuartal.Click += new EventHandler(this.CreateDateTimeIntervall);
            DatumPreLastQuartal.Click += new EventHandler(this.CreateDateTimeIntervall);
            DatumPreAktYear.Click += new EventHandler(this.CreateDateTimeIntervall);
            DatumPreLastYear.Click += new EventHandler(this.CreateDateTimeIntervall);
            // All twelve stepping buttons share IncAddDate and are also dispatched by Name. The
            // "Add" buttons step forward and the "Inc" buttons step backward.
            DatumVonAddDay.Click += new EventHandler(this.IncAddDate);
            DatumBisAddDay.Click += new EventHandler(this.IncAddDate);
            DatumVonIncDay.Click += new EventHandler(this.IncAddDate);
            DatumBisIncDay.Click += new EventHandler(this.IncAddDate);
            DatumVonAddMonth.Click += new EventHandler(this.IncAddDate);
            DatumBisAddMonth.Click += new EventHandler(this.IncAddDate);
            DatumVonIncMonth.Click += new EventHandler(this.IncAddDate);
            DatumBisIncMonth.Click += new EventHandler(this.IncAddDate);
            DatumVonAddYear.Click += new EventHandler(this.IncAddDate);
            DatumBisAddYear.Click += new EventHandler(this.IncAddDate);
            DatumVonIncYear.Click += new EventHandler(this.IncAddDate);
            DatumBisIncYear.Click += new EventHandler(this.IncAddDate);

        }

        /// <summary>
        /// These convenience overloads pass a null NameMapping through to the main constructor.
        /// </summary>
        public Filter(
              FilterService_DataTable Filters
            , FastSerializableDataSet SetStructure
            , string TableName
            , ICallbackMessages ApplyFilter
            , Color PluginColor)
            : this(Filters, SetStructure, TableName, null, ApplyFilter, PluginColor)
        {
        }

        public Filter(
              FilterService_DataTable Filters
            , FastSerializableDataSet SetStructure
            , string TableName
            , ICallbackMessages ApplyFilter
            , Color PluginColor
            , string Title)
            : this(Filters, SetStructure, TableName, null, ApplyFilter, PluginColor, Title)
        {
        }

        // The actual constructor
        public Filter(
              FilterService_DataTable Filters
            , FastSerializableDataSet SetStructure
            , string TableName
            , Dictionary<string, string> NameMapping
            , ICallbackMessages ApplyFilter
            , Color PluginColor)
            : this()
        {
            // PCS is set here, before the base class calls Initialize. This stops Initialize from
            // falling back to its black default colour style.
            this.PCS = new PluginColorStyle(PluginColor, OkCtrls.PCSAdjustment.BGTransparentControl);
            // The callback has to be stored before CmdClearFilter.PerformExecute further down,
            // because that handler sends "_ShowAll_" through it.
            this.ApplyFilter = ApplyFilter;

            // This outer suspension covers all binding and page changes below. It is resumed
            // exactly once in the finally block, even if a step throws.
            this.SuspendLayout();

            try
            {
                // A missing or trivially true stored filter is normalised to the TRUE literal.
                // Later code can then read both slots without checking for null.
                if (SqlConditionObject<bool>.IsNullOrTRUE(Filters.Objects[FN_FreeFilter]) == true)
                    Filters.Objects[FN_FreeFilter] = Objects.CONST_LITERAL.TRUE_BOOL;
                if (SqlConditionObject<bool>.IsNullOrTRUE(Filters.Objects[FN_DateFilter]) == true)
                    Filters.Objects[FN_DateFilter] = Objects.CONST_LITERAL.TRUE_BOOL;

                // The indexer is expected to return the named table. If it does not, the next
                // lines fail, because every grid binding depends on this column set.
                DataTable dt = SetStructure.Tables[TableName];

                // Filters must be assigned before CreateFilterSource, which reads this.Filters
                // rather than the parameter.
                this.Filters = Filters;
                this.Columns = dt.Columns;

                // The session must exist before CreateFilterSource and CmdClearFilter run, because
                // both read its state.
                this.FilterEditorSession = new FilterSession(dt.Columns, NameMapping);
                // On this first call, CreateFilterSource adds the table's columns. Both binding
                // sources are attached to the table only afterwards, so they never see an empty
                // schema.
                CreateFilterSource(this.Filters.GetAvailableFilters());

                TemplateSelector.SuspendLayout();
                try
                {
                    // The data source is detached first, so that changing DisplayMember and
                    // ValueMember does not rebind against the designer's member names. It is
                    // reattached last, once both members fit the table's columns.
                    this.TemplateSelector.DataSource = null;
                    // AvailableTemplatesSource keeps its designer filter "[IsTemplate] OR
                    // [IsFreeFilter]" and sort "[IsFreeFilter]". The selector therefore lists only
                    // templates and the free-filter slot, with the slot last, because false sorts
                    // before true.
                    this.AvailableFiltersSource.DataSource = this.AvailableFiltersTable;
                    this.AvailableTemplatesSource.DataSource = this.AvailableFiltersTable;
                    // Display holds GetDisplayName(Name) and Filter holds the condition object, so
                    // the box shows readable names while SelectedValue yields the condition
                    // itself.
                    this.TemplateSelector.DisplayMember = "Display";
                    this.TemplateSelector.ValueMember = "Filter";
                    this.TemplateSelector.DataSource = this.AvailableTemplatesSource;
                }
                finally
                {
                    TemplateSelector.ResumeLayout();
                }

                // This runs the clear handler for whichever page is selected at this moment. That
                // is before the simple page is removed and the extended page is selected below.
                // The host receives "_ShowAll_" while the window is still being built.
                this.CmdClearFilter.PerformExecute();

                // Only fields that pass the session's own filter and whose type name is DateTime
                // are offered on the date page.
                string SortList = $"({this.FilterEditorSession.Filter}) AND ([TpN]='{nameof(DateTime)}')";

                // Despite its name, SortList is used here as the DataView's row filter. The sort
                // order is the separate "Disp" argument, so the date fields are listed
                // alphabetically by display name.
                DataView dvDate = new DataView(this.FilterEditorSession.FilterFields, SortList, "Disp", DataViewRowState.CurrentRows);

                OKBindingSource DateSource = new OKBindingSource(dvDate, null);
                // Monos BindingSource setzt beim Binden seinen (leeren) Filter auf die DataView: der Datumsbereich bot jede Spalte an.
                DateSource.Filter = SortList;

                // Without any DateTime field, the date range page would have nothing to choose
                // from, so it is removed entirely.
                if ((dvDate.Count == 0)
                && (this.OKNavigatorFilter.Pages.IndexOf(PageDateInterval) > -1))
                    OKNavigatorFilter.Pages.Remove(PageDateInterval);

                // The field drop-down in the grid lists every row of FilterFields, not only
                // DateTime ones, ordered by display name.
                this.ColumnBindingSource.DataSource = this.FilterEditorSession.FilterFields;
                this.ColumnBindingSource.Sort = "Disp";

                // OperationColumn draws its items from TypeOperations. It shows Funktion and
                // writes FncType into each part's Operation property, through the designer's
                // DataPropertyName "Operation".
                this.OperationBindingSource.DataSource = this.FilterEditorSession.TypeOperations;

                // ColumnColumn shows Disp and stores DBF into the part's FilterField property.
                // That DBF value is the same one GetDateFilter later casts to SqlConditionObject.
                this.ColumnColumn.ValueMember = "DBF";
                this.ColumnColumn.DisplayMember = "Disp";
                this.OperationColumn.ValueMember = "FncType";
                this.OperationColumn.DisplayMember = "Funktion";

                // The detail comparison types are sorted by Dsp. The VglTyp column stores CdT into
                // each part's DtlVglType property.
                this.VglTypeBindingSource.DataSource = this.FilterEditorSession.DtlTypes;
                this.VglTypeBindingSource.Sort = "Dsp";
                this.VglTyp.ValueMember = "CdT";
                this.VglTyp.DisplayMember = "Dsp";

                // Here both members are set before DataSource, so the combo binds once with the
                // right names. SetDateFilter later selects an item by SelectedValue, which is
                // matched against DBF.
                this.DateSourceSelector.ValueMember = "DBF";
                this.DateSourceSelector.DisplayMember = "Disp";
                this.DateSourceSelector.DataSource = DateSource;

                // From here on, each element of FilterParts is one grid row. Parts added to or
                // replaced in FilterParts by SetFilter or by padding show up directly as rows.
                this.OkDGVExtended.DataSource = this.FilterEditorSession.FilterParts;
                // The static FilterPart handlers are attached before the session's handlers. Both
                // sets fire for the same event in this order.
                this.OkDGVExtended.CellBeginEdit += new DataGridViewCellCancelEventHandler(FilterPart.FilterEditorDataGridView_CellBeginEdit);
                this.OkDGVExtended.CellEndEdit += new DataGridViewCellEventHandler(FilterPart.FilterEditorDataGridView_CellEndEdit);
                this.OkDGVExtended.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.FilterEditorSession.FilterEditorDataGridView_CellBeginEdit);
                this.OkDGVExtended.CellEndEdit += new DataGridViewCellEventHandler(this.FilterEditorSession.FilterEditorDataGridView_CellEndEdit);
                // Only the session handles CellValidated. Painting is left to the static
                // FilterPart handler on the next line.
                this.OkDGVExtended.CellValidated += new DataGridViewCellEventHandler(this.FilterEditorSession.FilterEditorDataGridView_CellValidated);
                this.OkDGVExtended.CellPainting += new DataGridViewCellPaintingEventHandler(FilterPart.FilterEditorDataGridView_CellPainting);

                // The simple page is removed at runtime. As a result, CmdDeleteFilter's page check
                // cannot pass once construction has finished.
                if (this.OKNavigatorFilter.Pages.IndexOf(this.PageSimple) > -1)
                    this.OKNavigatorFilter.Pages.Remove(this.PageSimple);
                // From this point the extended page is the selected page, so CmdExecute and
                // CmdClearFilter act on the grid until the user switches tabs.
                this.OKNavigatorFilter.SelectedPage = this.PageExtended;

                // All four labels share one description colour from Wo5Colors. This colour is set
                // here in code rather than in the designer.
                this.DatumKriteriumLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
                this.InfoLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
                this.DatumVonLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
                this.DatumBisLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;


                // The value false means no extra suspend here, because layout is already suspended
                // by the enclosing try block.
                this.AdjustLayout(false);
            }
            finally
            {
                // This ResumeLayout runs whether construction succeeded or threw, so the form is
                // never left with layout suspended.
                this.ResumeLayout();
            }

        }

        public Filter(
              FilterService_DataTable Filters
            , FastSerializableDataSet SetStructure
            , string TableName
            , Dictionary<string, string> NameMapping
            , ICallbackMessages ApplyFilter
            , Color PluginColor
            , string Title)
            : this(Filters, SetStructure, TableName, NameMapping, ApplyFilter, PluginColor)
        {
            // A null or empty title keeps the default caption "Filter".
            if (!string.IsNullOrEmpty(Title))
                this.Text = Title;
        }
        #endregion

        #region Form Handling
        /// <summary>
        /// Every move passes through UpdateStartupSettings, which applies the handle and
        /// window-state checks before anything is recorded.
        /// </summary>
        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            UpdateStartupSettings();
        }

        /// <summary>
        /// Client-size changes go through the same path as moves, including those caused by
        /// maximizing or restoring.
        /// </summary>
        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged(e);
            UpdateStartupSettings();
        }

        /// <summary>
        /// This copies the window's placement into Properties.Settings.Default in memory only. The
        /// constructor reads these values back on the next opening.
        /// </summary>
        private void UpdateStartupSettings()
        {
            // Before the handle exists, location and size changes come from InitializeComponent
            // and the constructor. Storing those would overwrite the saved settings before they
            // had been read.
            if (!this.IsHandleCreated) return;
            switch (this.WindowState)
            {
                // Minimized, and any other state, is never stored. This keeps the window from
                // reopening minimized.
                default:
                    return;
                // When maximized, only the state is stored. The last Normal location and size are
                // kept, so restoring returns to them.
                case FormWindowState.Maximized:
                    Properties.Settings.Default.StartWindowState = this.WindowState;
                    break;
                case FormWindowState.Normal:
                    // Normal records all three values. A window that is restored from maximized
                    // and then moved therefore overwrites StartWindowState back to Normal.
                    Properties.Settings.Default.MainMenuLocation = this.Location;
                    Properties.Settings.Default.StartSize = this.ClientSize;
                    Properties.Settings.Default.StartWindowState = this.WindowState;
                    break;
            }
        }


        /// <summary>
        /// The base handler runs first, then the final placement is captured, and only then is
        /// everything persisted, so the last position reaches disk.
        /// </summary>
        protected override void OnSaveOnExit(FormClosingEventArgs e)
        {
            base.OnSaveOnExit(e);
            UpdateStartupSettings();

            // Settings are written to disk only when the window closes. Moving or resizing only
            // updates them in memory.
            Settings.Default.Save();
        }
        #endregion

        #region FilterHandling

        /// <summary>
        /// This builds the table of stored filters on the first call, and on later calls clears its
        /// rows and refills them. The computed columns classify each name by pattern: "Template_*",
        /// "Preset_*", and the two fixed slot names.
        /// </summary>
        private void CreateFilterSource(
            KeyValuePair<string, SqlConditionObject>[] KVs
            )
        {
            // BeginLoadData suspends notifications, index maintenance and constraints while rows
            // are replaced. EndLoadData in the finally block turns them back on even if adding a
            // row throws.
            AvailableFiltersTable.BeginLoadData();
            try {
                // A column count of zero marks the first call. Later calls reuse the existing
                // schema and only swap rows.
                if (AvailableFiltersTable.Columns.Count == 0)
                {
                    // In these expressions "*" is the wildcard and "_" is literal.
                    // "Template_Monat" therefore counts as a template, but "Templates" does not.
                    AvailableFiltersTable.Columns.AddRange(new DataColumn[] {
                    new DataColumn("Name", typeof(string)),
                    new DataColumn("Display", typeof(string)),
                    new DataColumn("Filter", typeof(SqlConditionObject<bool>)),
                    new DataColumn("IsTemplate", typeof(bool), "[Name] LIKE 'Template_*'"),
                    new DataColumn("IsPreset", typeof(bool), "[Name] LIKE 'Preset_*'"),
                    new DataColumn("IsDateFilter", typeof(bool), $"[Name] = '{FN_DateFilter}'"),
                    new DataColumn("IsFreeFilter", typeof(bool), $"[Name] = '{FN_FreeFilter}'")
                    });
                }
                else
                {
                    // Clearing rows keeps the expression columns, which then re-evaluate for each
                    // new row from its Name.
                    AvailableFiltersTable.Rows.Clear();
                }
                // The explicit cast to SqlConditionObject<bool> throws if a stored entry is a
                // different condition type. That aborts the refill, although EndLoadData still
                // runs.
                foreach (var item in KVs)
                {
                    // Only the first three columns take values. The classification columns are
                    // expressions that are evaluated from Name.
                    AvailableFiltersTable.Rows.Add(new object[] {
                    item.Key,
                    FilterService_DataTable.GetDisplayName(item.Key),
                    (SqlConditionObject<bool>)item.Value
                    });
                }
                // Both binding sources share one table. Each must be reset so that its Filter and
                // Sort are applied again to the new rows.
                AvailableFiltersSource.ResetBindings(false);
                AvailableTemplatesSource.ResetBindings(false);
                // The selector is redrawn because rows may have changed while notifications were
                // off.
                TemplateSelector.Refresh();
            } finally {
                AvailableFiltersTable.EndLoadData();
            }
        }

        /// <summary>
        /// While this is true, TemplateSelector_SelectedIndexChanged returns at once.
        /// RefreshFilterSource and OkDGVExtended_LoadFilterAsTemplate set it temporarily, and
        /// Dispose sets it permanently.
        /// </summary>
        private bool SuppressFilterSourceEvents;
        /// <summary>
        /// This is the guarded form of CreateFilterSource. Refilling the list can move the
        /// selector's selection, and without suppression that would load a filter into the grid.
        /// </summary>
        private void RefreshFilterSource()
        {
            // The previous flag value is saved and restored rather than cleared. This keeps nested
            // suppression, for example from SaveAs during a template load, intact.
            bool tmpFlg = this.SuppressFilterSourceEvents;
            this.SuppressFilterSourceEvents = true;
            try
            {
                CreateFilterSource(this.Filters.GetAvailableFilters());
            }
            finally
            {
                this.SuppressFilterSourceEvents = tmpFlg;
            }
        }

        /// <summary>
        /// This sizes the grid to fill the page below the top padding, leaving room for the options
        /// panel and the border line. With the designer values, 247 - 15 - 73 - 1 gives a grid
        /// height of 158.
        /// </summary>
        private void AdjustLayout(bool suspendLayout)
        {
            // Pass true only when the caller has not already suspended layout.
            if (suspendLayout)
                this.SuspendLayout();
            try
            {
                // The grid starts below the page's top padding, which the designer sets to 15.
                this.OkDGVExtended.Location = new Point(0, this.PageExtended.Padding.Top);
                this.OkDGVExtended.Width = this.PageExtended.Width;
                this.OkDGVExtended.Height = this.PageExtended.Height
                    - this.PageExtended.Padding.Top
                    - this.ErweitertExtraPanel.Height
                    - this.BEErweitert.Height;
                // The border line sits directly under the grid, so its top is the grid height plus
                // the top padding.
                this.BEErweitert.Location = new Point(0, this.OkDGVExtended.Height + this.PageExtended.Padding.Top);
                // The border line stretches across the page width, directly under the computed
                // grid height.
                this.BEErweitert.Width = this.PageExtended.Width;
                this.BEErweitert.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                // The grid is anchored on all four sides, so after this one-time sizing it grows
                // and shrinks with the page. The border line is anchored to the top, so it keeps
                // the position set here.
                this.OkDGVExtended.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
                // Drop-down lists are made exactly as wide as their column, so they line up with
                // the cell.
                this.ColumnColumn.DropDownWidth = this.ColumnColumn.Width;
                this.OperationColumn.DropDownWidth = this.OperationColumn.Width;
            }
            finally
            {
                if (suspendLayout)
                    this.ResumeLayout(false);
            }
        }
        #endregion

        #region GuiHandling

        protected override void Initialize()
        {
            // The base initialization runs before the navigator, split container and grids take
            // colours from PCS below.
            base.Initialize();
            // If the window was built without the colour constructor, a black base colour is used
            // as a fallback.
            if (this.PCS==null)
                this.PCS = new PluginColorStyle(ColorTranslator.FromHtml("#000000"));

            // Dunkel and Hell are the two shades derived from PCS. The navigator background uses
            // Dunkel, and hovered tabs use Hell for both fill and border.
            this.OKNavigatorFilter.StateNormal.Back.Color1 = PCS.Dunkel;

            // The selected tab takes DetailFormBackColor for both fill and border. Rounding 0 on
            // the lines below gives square corners.
            this.OKNavigatorFilter.StateSelected.Tab.Back.Color1 = Wo5Colors.DetailFormBackColor;

            this.OKNavigatorFilter.StateSelected.Tab.Border.Color1 = Wo5Colors.DetailFormBackColor;
            this.OKNavigatorFilter.StateSelected.Tab.Border.DrawBorders = PaletteDrawBorders.All;
            this.OKNavigatorFilter.StateSelected.Tab.Border.Rounding = 0;

            this.OKNavigatorFilter.StateTracking.Tab.Back.Color1 = PCS.Hell;
            this.OKNavigatorFilter.StateTracking.Tab.Border.Color1 = PCS.Hell;
            this.OKNavigatorFilter.StateTracking.Tab.Border.DrawBorders= PaletteDrawBorders.All;
            this.OKNavigatorFilter.StateTracking.Tab.Border.Rounding = 0;

            // The separator uses the darker shade, while the navigator's panel and the button
            // panel use the lighter one.
            this.SplitContainer0.StateCommon.Separator.Back.ColorStyle = PaletteColorStyle.Solid;
            this.SplitContainer0.StateCommon.Separator.Back.Color1 = PCS.Dunkel;

            this.SplitContainer0.Panel1.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            this.SplitContainer0.Panel1.StateCommon.Color1 = PCS.Hell;

            this.ButtonContainer.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            this.ButtonContainer.StateCommon.Color1 = PCS.Hell;

            // The same PCS instance is applied to both grids and the three date-page inputs.
            // Releasing PCS in Dispose therefore affects all of them.
            StyleHelper.ActiveStyle(this.OkDGVSimple, this.PCS);
            StyleHelper.ActiveStyle(this.OkDGVExtended, this.PCS);
            StyleHelper.ActiveStyle(this.DateSourceSelector, this.PCS);
            StyleHelper.ActiveStyle(this.DateSelectorFirst, this.PCS);
            StyleHelper.ActiveStyle(this.DateSelectorLast, this.PCS);    
        }
        #endregion



        /// <summary>
        /// The combination is stored as a signed value. The magnitude is AND or OR, and a negative
        /// sign means the result is inverted. For example, "all criteria" with inversion checked
        /// yields -(int)AND.
        /// </summary>
        private int CombinationMode
        {
            get
            {
                // B carries only the sign, taken from the inversion check box.
                int B = this.checkBoxInverted.Checked ? -1 : 1;
                // The sign survives only when the chosen enum value is non-zero. For example, "any
                // criteria" without inversion yields +(int)OR.
                return B * (
                          this.OkRBtnAllCriteria.Checked
                        ? (int)ConditionObjects.AND
                        : (int)ConditionObjects.OR);
            }
            set
            {
                // The sign is stripped before matching, so both inverted and plain values map to a
                // radio button. Any other magnitude throws.
                switch (System.Math.Abs(value))
                {
                    // Only these two magnitudes are accepted. The cast in OkDGVExtended_LoadFilter
                    // passes whatever SetFilter returns straight into this setter.
                    case (int)ConditionObjects.AND:
                        this.OkRBtnAllCriteria.Checked = true;
                        break;
                    case (int)ConditionObjects.OR:
                        this.OkRBtnAnyCriteria.Checked = true;
                        break;
                    default:
                        throw new ArgumentException("Wert kann nicht in AND oder OR umgewandelt werden.", nameof(value));
                }
                // Zero never reaches this point, because it cannot match AND or OR in the switch
                // above.
                this.checkBoxInverted.Checked = value < 0;
            }
        }

        /// <summary>
        /// This holds the name of the filter currently loaded into the grid. It is used to skip
        /// reloading the same selection.
        /// </summary>
        private string actualFilter;
        /// <summary>
        /// This handler loads the entry picked in the selector into the grid, as a template or as a
        /// full filter.
        /// </summary>
        private void TemplateSelector_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selection changes caused by refilling the source, or by setting Text in code, are
            // ignored here.
            if (SuppressFilterSourceEvents)
                return;
            // SelectedItem is a DataRowView from AvailableTemplatesSource. If nothing is selected
            // it is null, and reading .Row throws.
            DataRow dr = ((DataRowView)this.TemplateSelector.SelectedItem).Row;
            string FN = (string)dr["Name"];
            if (FN == this.actualFilter)
                return;
            // Templates are loaded with their criteria values blanked. Any other entry is loaded
            // as-is.
            if ((bool)dr["IsTemplate"])
                this.OkDGVExtended_LoadFilterAsTemplate(FN);
            else
                this.OkDGVExtended_LoadFilter(FN);
        }

        /// <summary>
        /// This keeps the template's fields and operations but clears every criterion value, so the
        /// user only fills in values.
        /// </summary>
        private void OkDGVExtended_LoadFilterAsTemplate(string TemplateName)
        {
            this.OkDGVExtended.SuspendLayout();
            try
            {
                // LoadFilter already sets actualFilter to the template name and pads the grid to
                // EmptyFilterRowCount rows. The loop below then blanks the Value cell of every
                // row, including the padded ones.
                this.OkDGVExtended_LoadFilter(TemplateName);

                // Cells are addressed by the column Name "ValueColumn", which must match the Name
                // given to that column in InitializeComponent.
                for(int D = 0; D < this.OkDGVExtended.RowCount; D++)
                    this.OkDGVExtended.Rows[D].Cells["ValueColumn"].Value = null;
            }
            finally
            {
                this.OkDGVExtended.ResumeLayout();
            }
            // Setting Text can change the selection. Suppression keeps that change from triggering
            // a load again.
            bool tmpFlg = this.SuppressFilterSourceEvents;
            this.SuppressFilterSourceEvents = true;
            try
            {
                this.TemplateSelector.Text = "freier Filter";
            }
            finally
            {
                this.SuppressFilterSourceEvents = tmpFlg;
            }
        }

        private void OkDGVExtended_LoadFilter(string FilterName)
        {
            // This loads the named condition into the grid and sets the combination controls to
            // match it.
            this.OkDGVExtended.SuspendLayout();
            try
            {
                // A missing entry, a non-boolean entry, or a trivially true entry is replaced by
                // an empty ALL. This gives the grid a valid, editable structure.
                SqlConditionObject<bool> x = this.Filters[FilterName] as SqlConditionObject<bool>;
                if (SqlConditionObject<bool>.IsNullOrTRUE(x))
                    x = this.CreateEmptyFilter();

                if (!string.IsNullOrEmpty(this.actualFilter) && !this.actualFilter.Equals(FilterName))
                    OptionalSaveAs(this.actualFilter);

                // The selection is cleared before SetFilter replaces the row list, so no stale
                // current-cell selection remains on the new rows.
                this.OkDGVExtended.ClearSelection();
                // SetFilter returns the filter's signed combination, which sets the radio buttons
                // and the inverted check box together.
                this.CombinationMode = (int)this.FilterEditorSession.SetFilter(x);

                // Users cannot add rows to this grid, so it is padded with empty parts to
                // EmptyFilterRowCount rows. For example, a filter with 2 criteria gets 3 blank
                // rows.
                for (int D = this.FilterEditorSession.FilterParts.Count; D < EmptyFilterRowCount; D++)
                    this.FilterEditorSession.FilterParts.Add(new FilterPart());
                // actualFilter is updated before Text is set. If setting Text raises
                // SelectedIndexChanged, the handler then sees the same name and returns early.
                this.actualFilter = FilterName;
                // The selector shows the display form of the name, not the raw key. "_ShowAll_",
                // for example, appears as whatever GetDisplayName returns for it.
                this.TemplateSelector.Text = FilterService_DataTable.GetDisplayName(FilterName);
            } finally {
                this.OkDGVExtended.ResumeLayout();
            }
        }

        private void OptionalSaveAs(string FilterName)
        {
        }

        private void SaveAs(string FilterName)
        {
            // This stores the current grid as a filter under the given name and makes it the
            // active one. The source is then refreshed so the name appears in the selector.
            SqlConditionObject<bool> fltr = this.FilterEditorSession.GetFilter((ConditionObjects)this.CombinationMode);
            this.Filters[FilterName] = fltr;
            this.actualFilter = FilterName;

            // Refilling under suppression keeps the rebuilt list's selection change from reloading
            // the grid that was just saved.
            this.RefreshFilterSource();
        }

        /// <summary>
        /// An ALL over an empty array holds no criteria, so it constrains nothing.
        /// </summary>
        private SqlConditionObject<bool> CreateEmptyFilter()
        {
            return new ALL(new SqlConditionObjectArray<bool>(new bool[0]));
        }

        private void CheckBoxColumnFilter_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void CmdSaveToPlugin_Execute(object sender, System.EventArgs e)
        {
        }

        private void CmdClearFilter_Execute(object sender, System.EventArgs e)
        {
            // Pages are told apart by Name, so these names must match the PageName_ constants.
            string FN = this.OKNavigatorFilter.SelectedPage.Name;
            if (FN == PageName_PageExtended)
            {
                // Loading "_ShowAll_" as a filter goes through the empty-filter fallback in
                // OkDGVExtended_LoadFilter. The stored free-filter slot is then reset as well.
                OkDGVExtended_LoadFilter("_ShowAll_");
                // The free slot receives whatever the store holds under "_ShowAll_", the same key
                // that is sent to the host next.
                Filters[FN_FreeFilter] = Filters["_ShowAll_"];
                ApplyFilter.SendMessage("_ShowAll_");
            }
            else if(FN== PageName_PageDateInterval)
            {
                // Clearing the text boxes means CmdExecute will not apply a date filter until both
                // dates have been entered again.
                DateSelectorFirst.Text = string.Empty;
                // The date slot is reset the same way as the free slot. The field choice in
                // DateSourceSelector stays as it was.
                DateSelectorLast.Text = string.Empty;
                Filters[FN_DateFilter] = Filters["_ShowAll_"];
                ApplyFilter.SendMessage("_ShowAll_");
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// The cast reaches Pause through the interface, which also works if the base class
        /// implements that member explicitly.
        /// </summary>
        private void CmdClose_Execute(object sender, System.EventArgs e)
        {
            ((IModelessDialogUIHandling)this).Pause();
        }

        private void CmdDeleteFilter_Execute(object sender, EventArgs e)
        {
            // Deletion is only possible from the simple page's grid. Setting a filter to null
            // removes it, after which the list is rebuilt.
            if(this.OKNavigatorFilter.SelectedPage != this.PageSimple) return;
            // This reads the "Name" cell of the row that holds the current cell. A value that is
            // not a string becomes null through "as", and the method returns without deleting.
            string filterName= this.OkDGVSimple.Rows[this.OkDGVSimple.CurrentCellAddress.Y].Cells["Name"].Value as string;
            if(filterName==null) return;
            Filters[filterName] = null;
            // After deletion the list is rebuilt under suppression, so the removed name disappears
            // from the selector without reloading the grid.
            this.RefreshFilterSource();
        }

        private void CmdExecute_Execute(object sender, System.EventArgs e)
        {
            // The selected page decides which slot is written and which name the host receives.
            string FN = this.OKNavigatorFilter.SelectedPage.Name;
            if (FN == PageName_PageExtended)
            {
                // The slot is overwritten on every Apply, even when the result turns out to be the
                // "(True)" case below.
                Filters[FN_FreeFilter] = this.FilterEditorSession.GetFilter((ConditionObjects)this.CombinationMode);
                // The session renders a filter without criteria as "(True)". In that case the host
                // is told to show everything instead of applying a no-op filter.
                if(  Filters[FN_FreeFilter].ToString() == "(True)" )
                {
                    ApplyFilter.SendMessage("_ShowAll_");
                }
                else
                {
                    ApplyFilter.SendMessage(FN_FreeFilter);
                }
            }
            else if (FN == PageName_PageDateInterval)
            {
                // Both ends are required. A half-open range is never sent.
                if (!string.IsNullOrEmpty(this.DateSelectorFirst.Text)
                && !string.IsNullOrEmpty(this.DateSelectorLast.Text))
                {
                    // GetDateFilter reads the selected field and both boxes. It is reached only
                    // after both texts have been checked as non-empty, but not yet as valid dates.
                    Filters[FN_DateFilter] = GetDateFilter();
                    ApplyFilter.SendMessage(FN_DateFilter);
                }
            }
            else
            {
                return;
            }
        }

        private void CmdShowAll_Execute(object sender, System.EventArgs e)
        {
            // Unlike CmdClearFilter, this leaves both stored slots, the grid and the date boxes
            // unchanged. A later Apply therefore restores the previous condition from the current
            // inputs.
            ApplyFilter.SendMessage("_ShowAll_");
        }

        /// <summary>
        /// This builds a closed range on the selected date field as an AND of two parts: at or
        /// after the first date, and at or before the end of the last day.
        /// </summary>
        private SqlConditionObject GetDateFilter()
        {
            // The row comes from the DateSource view, so DBF is always a DateTime field when this
            // runs.
            DataRow dr = ((DataRowView)this.DateSourceSelector.SelectedItem).Row;
            // For a range from 1 April to 30 April, the second part compares against 30 April
            // 23:59:59. A value at 23:59:59.5 on that day therefore falls outside the range.
            FilterPart[] prts = new FilterPart[]{
                  new  FilterPart(
                           (SqlConditionObject)dr["DBF"]
                           , typeof ( MOREOREQUAL<> )
                           , (DateTime)this.DateSelectorFirst.Date
                           , null )

                  , new FilterPart(
                           (SqlConditionObject)dr["DBF"]
                           , typeof ( LESSOREQUAL<> )
                           , ((DateTime)this.DateSelectorLast.Date).Date.Add( new TimeSpan(23, 59, 59) )
                           , null )
                  };

            // The parts are passed explicitly, so the date filter is built without touching the
            // grid's FilterParts.
            List<FilterPart> prtl = new List<FilterPart>(prts);
            return this.FilterEditorSession.GetFilter(ConditionObjects.AND, prtl);
        }


        /// <summary>
        /// The stored date filter is shown in the page only if it has exactly the shape
        /// GetDateFilter produces: AND, two parts, MOREOREQUAL then LESSOREQUAL on the same
        /// DateTime field. Any other shape, or any exception, leaves the page unchanged and returns
        /// false.
        /// </summary>
        private bool SetDateFilter()
        {
            try
            {
                List<FilterPart> f = new List<FilterPart>();
                // GetFilterParts fills f with the stored condition's parts and returns its
                // combination. The cast throws if the slot does not hold a boolean condition, and
                // the catch below then returns false.
                if (ConditionObjects.AND == this.FilterEditorSession.GetFilterParts((SqlConditionObject<bool>)this.Filters[FN_DateFilter], f)
                && f.Count == 2
                && f[0].Operation == typeof(MOREOREQUAL<DateTime>)
                && f[1].Operation == typeof(LESSOREQUAL<DateTime>)
                && f[0].FilterField.Equals(f[1].FilterField)
                && typeof(DateTime).IsAssignableFrom(f[0].ValueType)
                )
                {
                    // SelectedValue is matched against DBF, the ValueMember set in the
                    // constructor.
                    this.DateSourceSelector.SelectedValue = f[0].FilterField;
                    DateSelectorFirst.Text = f[0].Value;
                    DateSelectorLast.Text = f[1].Value;
                    return true;
                }
            } catch { }
            return false;
        }

        /// <summary>
        /// The stored date filter is read into the page only on the first visit. After that, the
        /// user's edits on the page are kept.
        /// </summary>
        bool DatePageNotInitialized = true;

        /// <summary>
        /// This runs when the date page is entered, and reads the stored date filter into the page
        /// only the first time.
        /// </summary>
        private void PageDateInterval_Enter(object sender, EventArgs e)
        {
            if (this.DatePageNotInitialized)
            {
                SetDateFilter();
                // The flag is cleared whether or not SetDateFilter succeeded, so a stored filter
                // of another shape is not retried on later visits.
                this.DatePageNotInitialized = false;
            }
        }

        private void PageDateInterval_Leave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// This fills both dates from the preset button. Offsets are counted from the first day of
        /// the current month or year, using the year, month, day order these calls use.
        /// </summary>
        private void CreateDateTimeIntervall(object sender, System.EventArgs e)
        {
            // One DateOffset is reused for both ends. Each case sets Amount and StartPoint again
            // before every GetResultDateTime call.
            DateOffset offset = new DateOffset();
            int quartal = 0;
            switch (((OKButton)sender).Name)
            {
                case Name_AktuellerMonat:
                    offset.Amount = new TimeSpanExtra(TimeSpan.Zero);
                    offset.StartPoint = DateOffset.OffsetStartPoint.Month;
                    // "Current month" runs from the first of the month to today rather than to
                    // month end. On 14 May, for example, it gives 1 May to 14 May.
                    this.DateSelectorFirst.Date = offset.GetResultDateTime().ToShortDateString();
                    this.DateSelectorLast.Date = DateTime.Now.ToShortDateString();
                    break;
                case Name_LetzterMonat:
                    // The start is one month before the first of this month. The end is one day
                    // before the first of this month. For example, in May this gives 01.04. to
                    // 30.04.
                    offset.Amount = new TimeSpanExtra(0, -1, 0); // 1 Month
                    offset.StartPoint = DateOffset.OffsetStartPoint.Month;
                    this.DateSelectorFirst.Date = offset.GetResultDateTime().ToShortDateString();
                    offset.Amount = new TimeSpanExtra(TimeSpan.FromDays(-1));
                    offset.StartPoint = DateOffset.OffsetStartPoint.Month;
                    this.DateSelectorLast.Date = offset.GetResultDateTime().ToShortDateString();
                    break;
                // In August the quarter is 3. The start is 6 months after 1 January, which is 1
                // July. The end is 9 months minus 1 day, which is 30 September.
                case Name_AktuellesQuartal:
                    quartal = GetAktQuartal();
                    offset.Amount = new TimeSpanExtra(0, (quartal - 1) * 3, 0);
                    offset.StartPoint = DateOffset.OffsetStartPoint.Year;
                    this.DateSelectorFirst.Date = offset.GetResultDateTime().ToShortDateString();
                    offset.Amount = new TimeSpanExtra(0, quartal * 3, -1);
                    offset.StartPoint = DateOffset.OffsetStartPoint.Year;
                    this.DateSelectorLast.Date = offset.GetResultDateTime().ToShortDateString();
                    break;
                case Name_LetztesQuartal:
                    quartal = GetAktQuartal();
                    // Before April the previous quarter lies in the prior year. One year back plus
                    // 9 months gives 1 October, and plus 12 months minus 1 day gives 31 December.
                    if (quartal == 1)
                    {
                        offset.Amount = new TimeSpanExtra(-1, 9, 0);
                        offset.StartPoint = DateOffset.OffsetStartPoint.Year;
                        this.DateSelectorFirst.Date = offset.GetResultDateTime().ToShortDateString();
                        offset.Amount = new TimeSpanExtra(-1, 12, -1);
                        offset.StartPoint = DateOffset.OffsetStartPoint.Year;
                        this.DateSelectorLast.Date = offset.GetResultDateTime().ToShortDateString();
                    }
                    else
                    {
                        // For later quarters the same formulas are applied to the previous quarter
                        // number. In August, 3 becomes 2, giving 1 April (3 months after 1
                        // January) to 30 June (6 months minus 1 day).
                        quartal = quartal - 1;
                        offset.Amount = new TimeSpanExtra(0, (quartal - 1) * 3, 0);
                        offset.StartPoint = DateOffset.OffsetStartPoint.Year;
                        this.DateSelectorFirst.Date = offset.GetResultDateTime().ToShortDateString();
                        offset.Amount = new TimeSpanExtra(0, quartal * 3, -1);
                        offset.StartPoint = DateOffset.OffsetStartPoint.Year;
                        this.DateSelectorLast.Date = offset.GetResultDateTime().ToShortDateString();
                    }
                    break;
                case Name_AktuellesJahr:
                    // The offset is zero, so the first date is 1 January of the current year.
                    offset.Amount = new TimeSpanExtra(TimeSpan.Zero);
                    offset.StartPoint = DateOffset.OffsetStartPoint.Year;
                    this.DateSelectorFirst.Date = offset.GetResultDateTime().ToShortDateString();
                    // One year minus one day after 1 January gives 31 December of the current
                    // year.
                    offset.Amount = new TimeSpanExtra(1, 0, -1);
                    offset.StartPoint = DateOffset.OffsetStartPoint.Year;
                    this.DateSelectorLast.Date = offset.GetResultDateTime().ToShortDateString();
                    break;
                case Name_LetztesJahr:
                    // The first date is 1 January of the previous year, one whole year before this
                    // year's start.
                    offset.Amount = new TimeSpanExtra(-1, 0, 0);
                    offset.StartPoint = DateOffset.OffsetStartPoint.Year;
                    this.DateSelectorFirst.Date = offset.GetResultDateTime().ToShortDateString();
                    // One day before 1 January of this year is the last day of the previous year.
                    offset.Amount = new TimeSpanExtra(0, 0, -1);
                    offset.StartPoint = DateOffset.OffsetStartPoint.Year;
                    this.DateSelectorLast.Date = offset.GetResultDateTime().ToShortDateString();
                    break;
            }
        }

        /// <summary>
        /// The stepping buttons move one end of the range. Text that does not parse as a date is
        /// left untouched. AddMonths clamps to month end, so 31.01. plus one month gives the last
        /// day of February.
        /// </summary>
        private void IncAddDate(object sender, System.EventArgs e)
        {
            DateOffset offset = new DateOffset();
            switch (((OKButton)sender).Name)
            {

                // Each case parses the box's Text twice, once inside IsDate as a check and once
                // here to step it. The result is written back through Date as a short date string,
                // and .Date drops any time part.
                case Name_AddDayDatumVon:
                    if (IsDate(this.DateSelectorFirst.Text))
                        this.DateSelectorFirst.Date = DateTime.Parse(this.DateSelectorFirst.Text)
                            .AddDays(1).Date.ToShortDateString();
                    break;
                case Name_IncDayDatumVon:
                    if (IsDate(this.DateSelectorFirst.Text))
                        this.DateSelectorFirst.Date = DateTime.Parse(this.DateSelectorFirst.Text)
                            .AddDays(-1).Date.ToShortDateString();
                    break;
                case Name_AddDayDatumBis:
                    if (IsDate(this.DateSelectorLast.Text))
                        this.DateSelectorLast.Date = DateTime.Parse(this.DateSelectorLast.Text)
                            .AddDays(1).Date.ToShortDateString();
                    break;
                case Name_IncDayDatumBis:
                    if (IsDate(this.DateSelectorLast.Text))
                        this.DateSelectorLast.Date = DateTime.Parse(this.DateSelectorLast.Text)
                            .AddDays(-1).Date.ToShortDateString();
                    break;
                // Month steps start from the parsed date itself, not from a month start. 15 March
                // minus one month is therefore 15 February.
                case Name_AddMonthDatumVon:
                    if (IsDate(this.DateSelectorFirst.Text))
                        this.DateSelectorFirst.Date = DateTime.Parse(this.DateSelectorFirst.Text)
                            .AddMonths(1).Date.ToShortDateString();
                    break;
                case Name_IncMonthDatumVon:
                    if (IsDate(this.DateSelectorFirst.Text))
                        this.DateSelectorFirst.Date = DateTime.Parse(this.DateSelectorFirst.Text)
                            .AddMonths(-1).Date.ToShortDateString();
                    break;
                case Name_AddMonthDatumBis:
                    if (IsDate(this.DateSelectorLast.Text))
                        this.DateSelectorLast.Date = DateTime.Parse(this.DateSelectorLast.Text)
                            .AddMonths(1).Date.ToShortDateString();
                    break;
                case Name_IncMonthDatumBis:
                    if (IsDate(this.DateSelectorLast.Text))
                        this.DateSelectorLast.Date = DateTime.Parse(this.DateSelectorLast.Text)
                            .AddMonths(-1).Date.ToShortDateString();
                    break;
                // AddYears also clamps. 29 February plus one year gives 28 February.
                case Name_AddYearDatumVon:
                    if (IsDate(this.DateSelectorFirst.Text))
                        this.DateSelectorFirst.Date = DateTime.Parse(this.DateSelectorFirst.Text)
                            .AddYears(1).Date.ToShortDateString();
                    break;
                case Name_IncYearDatumVon:
                    if (IsDate(this.DateSelectorFirst.Text))
                        this.DateSelectorFirst.Date = DateTime.Parse(this.DateSelectorFirst.Text)
                            .AddYears(-1).Date.ToShortDateString();
                    break;
                case Name_AddYearDatumBis:
                    if (IsDate(this.DateSelectorLast.Text))
                        this.DateSelectorLast.Date = DateTime.Parse(this.DateSelectorLast.Text)
                            .AddYears(1).Date.ToShortDateString();
                    break;
                case Name_IncYearDatumBis:
                    if (IsDate(this.DateSelectorLast.Text))
                        this.DateSelectorLast.Date = DateTime.Parse(this.DateSelectorLast.Text)
                            .AddYears(-1).Date.ToShortDateString();
                    break;
            }
        }

        /// <summary>
        /// Parsing uses the current culture. The extreme values MinValue and MaxValue are rejected
        /// as well as text that fails to parse.
        /// </summary>
        private static bool IsDate(Object obj)
        {
            // ToString is called outside the try block, so a null argument throws instead of
            // returning false.
            string strDate = obj.ToString();
            try
            {
                DateTime dt = DateTime.Parse(strDate);
                if (dt != DateTime.MinValue && dt != DateTime.MaxValue)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// The quarter is derived from today's month: 1 to 3 gives 1, 4 to 6 gives 2, and so on.
        /// </summary>
        private int GetAktQuartal()
        {
            // DateTime.Today uses the local clock, so the quarter changes at local midnight.
            int AktMonat = DateTime.Today.Month;
            int ErsteQuartalFinstern = 1;
            switch (AktMonat)
            {
                case 1:
                case 2:
                case 3:
                    return 1;
                case 4:
                case 5:
                case 6:
                    return 2;
                case 7:
                case 8:
                case 9:
                    return 3;
                case 10:
                case 11:
                case 12:
                    return 4;
                default:
                    return ErsteQuartalFinstern;
            }
        }

        /// <summary>
        /// Navigator page selection is forwarded to the page Enter and Leave handlers, because page
        /// switching does not always move focus into the page.
        /// </summary>
        private void OKNavigatorFilter_Deselected(object sender, OkNav.KryptonPageEventArgs e)
        {
            if (e.Item==this.PageDateInterval)
                this.PageDateInterval_Leave(this.PageDateInterval,e);
        }

        private void OKNavigatorFilter_Selected(object sender, OkNav.KryptonPageEventArgs e)
        {
            // With both this handler and the page's own Enter event, the date page can be entered
            // twice for one tab switch. DatePageNotInitialized limits SetDateFilter to a single
            // run.
            if (e.Item==this.PageDateInterval)
                this.PageDateInterval_Enter(this.PageDateInterval,e);
        }

        /// <summary>
        /// Starts edit mode when a cell is clicked
        /// </summary>
        private void OkDGVExtended_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Because EditMode is EditProgrammatically, this is the only place where a click opens
            // a cell editor.
            this.OkDGVExtended.BeginEdit(false);
        }

        /// <summary>
        /// Handlers, data sources and the colour style are released. SuppressFilterSourceEvents is
        /// set so that unbinding cannot trigger filter loads.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.OkDGVExtended.Dispose();
                this.OkDGVExtended.CellBeginEdit -= new DataGridViewCellCancelEventHandler(FilterPart.FilterEditorDataGridView_CellBeginEdit);
                this.OkDGVExtended.CellEndEdit -= new DataGridViewCellEventHandler(FilterPart.FilterEditorDataGridView_CellEndEdit);
                this.OkDGVExtended.CellBeginEdit -= new DataGridViewCellCancelEventHandler(this.FilterEditorSession.FilterEditorDataGridView_CellBeginEdit);
                this.OkDGVExtended.CellEndEdit -= new DataGridViewCellEventHandler(this.FilterEditorSession.FilterEditorDataGridView_CellEndEdit);
                this.SuppressFilterSourceEvents = true;
                // Setting DataSource to null detaches the grid and both drop-down columns from the
                // session's lists.
                this.OkDGVExtended.DataSource = null;
                this.ColumnColumn.DataSource = null;
                this.OperationColumn.DataSource = null;
                // PCS is released here and set to null, so any later Initialize would fall back to
                // its black default.
                if (this.PCS != null)
                    this.PCS.Dispose();
                this.PCS = null;
            }
            // The five binding sources created with new OKBindingSource(this.components) in
            // InitializeComponent are handed this container.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            // base.Dispose runs last, after this class has released its own resources.
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The navigator holds three pages in designer order: simple, date interval and extended.
        /// The constructor always removes the simple page, and removes the date page when no
        /// DateTime field exists.
        /// </summary>
        private OKNavigator OKNavigatorFilter;
        private OKGridLight EntriesForLastItems;
        private OKCommand CmdExecute;
        private OKCommand CmdShowAll;
        private OKCommand CmdClearFilter;
        private OKCommand CmdClose;
        private OKLabel OkLableInfo;
        private OKPanel ErweitertExtraPanel;
        /// <summary>
        /// This is the extended grid. Users cannot add, delete or resize rows or columns, and its
        /// six columns bind to FilterPart properties through DataPropertyName.
        /// </summary>
        private OKGridLight OkDGVExtended;
        /// <summary>
        /// This is the only grid CmdDeleteFilter reads. Its context menu item CMItemDeleteRow runs
        /// that command.
        /// </summary>
        private OKGrid OkDGVSimple;
        private OKRadioButton OkRBtnAnyCriteria;
        /// <summary>
        /// AllCriteria is checked in the designer, so a new window starts with AND until SetFilter
        /// reports another combination.
        /// </summary>
        private OKRadioButton OkRBtnAllCriteria;
        private OKDateBox DateSelectorLast;
        /// <summary>
        /// Both date boxes start with Date null, so the date page sends nothing until both texts
        /// are filled in.
        /// </summary>
        private OKDateBox DateSelectorFirst;
        /// <summary>
        /// This uses DropDownList style, so only fields from the DateSource view can be chosen,
        /// never typed text.
        /// </summary>
        private OKCombobox DateSourceSelector;
        private OKBindingSource AvailableFiltersSource;
        /// <summary>
        /// Its SelectedIndexChanged loads the chosen entry into the grid. While the list is
        /// refilled or Text is set in code, SuppressFilterSourceEvents mutes it.
        /// </summary>
        private OKCombobox TemplateSelector;
        private OKBindingSource AvailableTemplatesSource;
        private OKBindingSource ColumnBindingSource;
        private OKBindingSource OperationBindingSource;
        private OKCommand CmdSaveToPlugin;
        /// <summary>
        /// This button spec sits on TemplateSelector's edge and runs CmdSaveToPlugin, the same
        /// command as BtnSaveFilterAs.
        /// </summary>
        private ButtonSpecAny SpecialSaveToPlugin;
        private OKCommand CmdDeleteFilter;
        private KryptonContextMenuItem CMItemDeleteRow;
        /// <summary>
        /// The container is split horizontally with a fixed splitter at 288 and width 0. The top
        /// panel holds the navigator and the bottom panel holds the buttons.
        /// </summary>
        private OKSplitContainer SplitContainer0;
        private OKPanel ButtonContainer;
        private System.Windows.Forms.CheckBox CheckBoxColumnFilter;
        private OKButton OkButtonClearFilter;
        private OKButton OkButtonClose;
        private OKButton OkButtonShowAll;
        private OKButton OkButtonExecute;
        /// <summary>
        /// Its checked state becomes the sign of CombinationMode, and the setter restores it from a
        /// negative value.
        /// </summary>
        private OKCheckBox checkBoxInverted;
        private OKButton DatumBisIncYear;
        private OKButton DatumBisIncMonth;
        private OKButton DatumBisIncDay;
        private OKButton DatumVonIncYear;
        private OKButton DatumVonIncMonth;
        private OKButton DatumVonIncDay;
        private OKButton DatumBisAddYear;
        private OKButton DatumBisAddMonth;
        private OKButton DatumBisAddDay;
        private OKButton DatumVonAddYear;
        private OKButton DatumVonAddMonth;
        private OKButton DatumVonAddDay;
        private System.Windows.Forms.Label DatumVonLbl;
        private System.Windows.Forms.Label DatumBisLbl;
        private System.Windows.Forms.Label DatumKriteriumLbl;
        private OKButton DatumPreLastYear;
        private OKButton DatumPreAktYear;
        private OKButton DatumPreLastQuartal;
        private OKButton DatumPreAktQuartal;
        private OKButton DatumPreLastMonth;
        private OKButton DatumPreAktMonth;
        /// <summary>
        /// This one-pixel border edge is placed directly under the grid by AdjustLayout. Its
        /// designer location is replaced there.
        /// </summary>
        private OKBorderEdge BEErweitert;
        private System.Windows.Forms.Label InfoLbl;
        private OKPage PageSimple;
        private OKPage PageDateInterval;
        /// <summary>
        /// The top padding of 15 on this page is the offset that AdjustLayout uses for the grid.
        /// </summary>
        private OKPage PageExtended;
        private OKButton BtnSaveFilterAs;
        private OKBindingSource VglTypeBindingSource;
        private System.Windows.Forms.FilterEditorGUI_DropDownColumn ColumnColumn;
        private System.Windows.Forms.FilterEditorGUI_DropDownColumn VglTyp;
        private System.Windows.Forms.FilterEditorGUI_DropDownColumn OperationColumn;
        /// <summary>
        /// This column fills the remaining width and binds to Value.
        /// OkDGVExtended_LoadFilterAsTemplate blanks it by its Name "ValueColumn".
        /// </summary>
        private FilterEditorGUI_DataGridViewValueColumn ValueColumn;
        /// <summary>
        /// This hidden, read-only column binds to each part's ValueType.
        /// </summary>
        private DataGridViewTextBoxColumn ValueTyp;
        private OkDgvCol SpecialEditor;

        /// <summary>
        /// Builds every control. MinimumSize and MaximumSize are both 600 x 400, so a stored
        /// StartSize cannot change the window's outer size. The constructor replaces AutoScaleMode,
        /// StartPosition, the grid's EditOnEnter mode and the selector's DisplayMember after this
        /// runs. TopMost keeps the window above others.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.CmdClearFilter = new IxvoTia.Wo5.GUITools.OKCommand();
            this.CmdClose = new IxvoTia.Wo5.GUITools.OKCommand();
            this.CmdShowAll = new IxvoTia.Wo5.GUITools.OKCommand();
            this.CmdExecute = new IxvoTia.Wo5.GUITools.OKCommand();
            this.OKNavigatorFilter = new Wo5.GUITools.OKNavigator();
            this.PageSimple = new IxvoTia.Wo5.GUITools.OKPage();
            this.OkDGVSimple = new Wo5.GUITools.OKGrid();
            this.CMItemDeleteRow = new OkCtrls.KryptonContextMenuItem();
            this.CmdDeleteFilter = new Wo5.GUITools.OKCommand();
            this.OkLableInfo = new Wo5.GUITools.OKLabel();
            this.EntriesForLastItems = new Wo5.GUITools.OKGridLight();
            this.PageDateInterval = new IxvoTia.Wo5.GUITools.OKPage();
            this.DatumPreLastYear = new IxvoTia.Wo5.GUITools.OKButton();
            this.DatumPreAktYear = new IxvoTia.Wo5.GUITools.OKButton();
            this.DatumPreLastQuartal = new IxvoTia.Wo5.GUITools.OKButton();
            this.DatumPreAktQuartal = new IxvoTia.Wo5.GUITools.OKButton();
            this.DatumPreLastMonth = new IxvoTia.Wo5.GUITools.OKButton();
            this.DatumPreAktMonth = new IxvoTia.Wo5.GUITools.OKButton();
            this.DatumVonLbl = new System.Windows.Forms.Label();
            this.DatumBisLbl = new System.Windows.Forms.Label();
            this.DatumKriteriumLbl = new System.Windows.Forms.Label();
            this.DatumBisIncYear = new IxvoTia.Wo5.GUITools.OKButton();
            this.DatumBisIncMonth = new IxvoTia.Wo5.GUITools.OKButton();
            this.DatumBisIncDay = new IxvoTia.Wo5.GUITools.OKButton();
            this.DatumVonIncYear = new IxvoTia.Wo5.GUITools.OKButton();
            this.DatumVonIncMonth = new IxvoTia.Wo5.GUITools.OKButton();
            this.DatumVonIncDay = new IxvoTia.Wo5.GUITools.OKButton();
            this.DatumBisAddYear = new IxvoTia.Wo5.GUITools.OKButton();
            this.DatumBisAddMonth = new IxvoTia.Wo5.GUITools.OKButton();
            this.DatumBisAddDay = new IxvoTia.Wo5.GUITools.OKButton();
            this.DatumVonAddYear = new IxvoTia.Wo5.GUITools.OKButton();
            this.DatumVonAddMonth = new IxvoTia.Wo5.GUITools.OKButton();
            this.DatumVonAddDay = new IxvoTia.Wo5.GUITools.OKButton();
            this.DateSourceSelector = new Wo5.GUITools.OKCombobox();
            this.DateSelectorLast = new IxvoTia.Wo5.GUITools.OKDateBox();
            this.DateSelectorFirst = new IxvoTia.Wo5.GUITools.OKDateBox();
            this.PageExtended = new IxvoTia.Wo5.GUITools.OKPage();
            this.BEErweitert = new IxvoTia.Wo5.GUITools.OKBorderEdge();
            this.ErweitertExtraPanel = new IxvoTia.Wo5.GUITools.OKPanel();
            this.checkBoxInverted = new Wo5.GUITools.OKCheckBox();
            this.TemplateSelector = new Wo5.GUITools.OKCombobox();
            this.SpecialSaveToPlugin = new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny();
            this.CmdSaveToPlugin = new IxvoTia.Wo5.GUITools.OKCommand();
            this.AvailableTemplatesSource = new Wo5.GUITools.OKBindingSource(this.components);
            this.OkRBtnAnyCriteria = new Wo5.GUITools.OKRadioButton();
            this.OkRBtnAllCriteria = new Wo5.GUITools.OKRadioButton();
            this.OkDGVExtended = new Wo5.GUITools.OKGridLight();
            this.ColumnColumn = new System.Windows.Forms.FilterEditorGUI_DropDownColumn();
            this.ColumnBindingSource = new Wo5.GUITools.OKBindingSource(this.components);
            this.VglTyp = new System.Windows.Forms.FilterEditorGUI_DropDownColumn();
            this.VglTypeBindingSource = new Wo5.GUITools.OKBindingSource(this.components);
            this.OperationColumn = new System.Windows.Forms.FilterEditorGUI_DropDownColumn();
            this.OperationBindingSource = new Wo5.GUITools.OKBindingSource(this.components);
            this.ValueColumn = new Wo5.GUITools.FilterEditorGUI_DataGridViewValueColumn();
            this.ValueTyp = new DataGridViewTextBoxColumn();
            this.SpecialEditor = new OkDgvCol();
            this.AvailableFiltersSource = new Wo5.GUITools.OKBindingSource(this.components);
            this.SplitContainer0 = new Wo5.GUITools.OKSplitContainer();
            this.ButtonContainer = new Wo5.GUITools.OKPanel();
            this.BtnSaveFilterAs = new Wo5.GUITools.OKButton();
            this.InfoLbl = new System.Windows.Forms.Label();
            this.CheckBoxColumnFilter = new System.Windows.Forms.CheckBox();
            this.OkButtonClearFilter = new Wo5.GUITools.OKButton();
            this.OkButtonClose = new Wo5.GUITools.OKButton();
            this.OkButtonShowAll = new Wo5.GUITools.OKButton();
            this.OkButtonExecute = new Wo5.GUITools.OKButton();
            ((System.ComponentModel.ISupportInitialize)(this.OKNavigatorFilter)).BeginInit();
            this.OKNavigatorFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PageSimple)).BeginInit();
            this.PageSimple.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkDGVSimple)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EntriesForLastItems)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDateInterval)).BeginInit();
            this.PageDateInterval.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PageExtended)).BeginInit();
            this.PageExtended.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ErweitertExtraPanel)).BeginInit();
            this.ErweitertExtraPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AvailableTemplatesSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkDGVExtended)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ColumnBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.VglTypeBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OperationBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AvailableFiltersSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer0.Panel1)).BeginInit();
            this.SplitContainer0.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer0.Panel2)).BeginInit();
            this.SplitContainer0.Panel2.SuspendLayout();
            this.SplitContainer0.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ButtonContainer)).BeginInit();
            this.ButtonContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // CmdClearFilter
            // 
            this.CmdClearFilter.ActiveForAutomaticMenuGeneration = true;
            this.CmdClearFilter.ExtraText = "";
            this.CmdClearFilter.ImageLarge = null;
            this.CmdClearFilter.ImageSmall = null;
            this.CmdClearFilter.ShortcutKeyDisplayString = "";
            this.CmdClearFilter.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdClearFilter.Text = "Filter leeren";
            this.CmdClearFilter.TextLine1 = "";
            this.CmdClearFilter.TextLine2 = "";
            this.CmdClearFilter.Execute += new System.EventHandler(this.CmdClearFilter_Execute);
            // 
            // CmdClose
            // 
            this.CmdClose.ActiveForAutomaticMenuGeneration = true;
            this.CmdClose.ExtraText = "";
            this.CmdClose.ImageLarge = null;
            this.CmdClose.ImageSmall = null;
            this.CmdClose.ShortcutKeyDisplayString = "";
            this.CmdClose.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdClose.Text = "Schließen";
            this.CmdClose.TextLine1 = "";
            this.CmdClose.TextLine2 = "";
            this.CmdClose.Execute += new System.EventHandler(this.CmdClose_Execute);
            // 
            // CmdShowAll
            // 
            this.CmdShowAll.ActiveForAutomaticMenuGeneration = true;
            this.CmdShowAll.ExtraText = "";
            this.CmdShowAll.ImageLarge = null;
            this.CmdShowAll.ImageSmall = null;
            this.CmdShowAll.ShortcutKeyDisplayString = "";
            this.CmdShowAll.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdShowAll.Text = "Alle anzeigen";
            this.CmdShowAll.TextLine1 = "";
            this.CmdShowAll.TextLine2 = "";
            this.CmdShowAll.Execute += new System.EventHandler(this.CmdShowAll_Execute);
            // 
            // CmdExecute
            // 
            this.CmdExecute.ActiveForAutomaticMenuGeneration = true;
            this.CmdExecute.ExtraText = "";
            this.CmdExecute.ImageLarge = null;
            this.CmdExecute.ImageSmall = global::IxvoTia.Wo5.Tools.Properties.Resources.Check_16;
            this.CmdExecute.ShortcutKeyDisplayString = "";
            this.CmdExecute.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdExecute.Text = "Anwenden";
            this.CmdExecute.TextLine1 = "";
            this.CmdExecute.TextLine2 = "";
            this.CmdExecute.Execute += new System.EventHandler(this.CmdExecute_Execute);
            // 
            // OKNavigatorFilter
            // 
            this.OKNavigatorFilter.Bar.BarFirstItemInset = 5;
            this.OKNavigatorFilter.Bar.BarMapExtraText = OkNav.MapKryptonPageText.None;
            this.OKNavigatorFilter.Bar.BarMapImage = OkNav.MapKryptonPageImage.Small;
            this.OKNavigatorFilter.Bar.BarMapText = OkNav.MapKryptonPageText.TextTitle;
            this.OKNavigatorFilter.Bar.CheckButtonStyle = OkFrms.ButtonStyle.Standalone;
            this.OKNavigatorFilter.Bar.ItemMinimumSize = new System.Drawing.Size(20, 25);
            this.OKNavigatorFilter.Bar.ItemSizing = OkNav.BarItemSizing.SameHeight;
            this.OKNavigatorFilter.Bar.TabBorderStyle = OkFrms.TabBorderStyle.SquareEqualSmall;
            this.OKNavigatorFilter.Bar.TabStyle = OkFrms.TabStyle.Dock;
            this.OKNavigatorFilter.Button.ButtonDisplayLogic = OkNav.ButtonDisplayLogic.None;
            this.OKNavigatorFilter.Button.CloseButtonAction = OkNav.CloseButtonAction.None;
            this.OKNavigatorFilter.Button.CloseButtonDisplay = OkNav.ButtonDisplay.Hide;
            this.OKNavigatorFilter.Button.ContextButtonAction = OkNav.ContextButtonAction.SelectPage;
            this.OKNavigatorFilter.Button.ContextButtonDisplay = OkNav.ButtonDisplay.Logic;
            this.OKNavigatorFilter.Button.ContextMenuMapImage = OkNav.MapKryptonPageImage.Small;
            this.OKNavigatorFilter.Button.ContextMenuMapText = OkNav.MapKryptonPageText.TextTitle;
            this.OKNavigatorFilter.Button.NextButtonAction = OkNav.DirectionButtonAction.ModeAppropriateAction;
            this.OKNavigatorFilter.Button.NextButtonDisplay = OkNav.ButtonDisplay.Logic;
            this.OKNavigatorFilter.Button.PreviousButtonAction = OkNav.DirectionButtonAction.ModeAppropriateAction;
            this.OKNavigatorFilter.Button.PreviousButtonDisplay = OkNav.ButtonDisplay.Logic;
            this.OKNavigatorFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.OKNavigatorFilter.Group.GroupBackStyle = OkFrms.PaletteBackStyle.PanelStandalone;
            this.OKNavigatorFilter.Group.GroupBorderStyle = OkFrms.PaletteBorderStyle.ControlGroupBox;
            this.OKNavigatorFilter.Header.HeaderStyleBar = OkFrms.HeaderStyle.Secondary;
            this.OKNavigatorFilter.Header.HeaderStylePrimary = OkFrms.HeaderStyle.Primary;
            this.OKNavigatorFilter.Header.HeaderStyleSecondary = OkFrms.HeaderStyle.Secondary;
            this.OKNavigatorFilter.Location = new System.Drawing.Point(15, 10);
            this.OKNavigatorFilter.Name = "OKNavigatorFilter";
            this.OKNavigatorFilter.NavigatorMode = OkNav.NavigatorMode.BarTabGroup;
            this.OKNavigatorFilter.PageBackStyle = OkFrms.PaletteBackStyle.ButtonNavigatorStack;
            this.OKNavigatorFilter.Pages.AddRange(new OkNav.KryptonPage[] {
            this.PageSimple,
            this.PageDateInterval,
            this.PageExtended});
            this.OKNavigatorFilter.PaletteMode = OkFrms.PaletteMode.Global;
            this.OKNavigatorFilter.Panel.PanelBackStyle = OkFrms.PaletteBackStyle.PanelClient;
            this.OKNavigatorFilter.Size = new System.Drawing.Size(554, 273);
            this.OKNavigatorFilter.StateCommon.HeaderGroup.Border.DrawBorders = OkCtrls.PaletteDrawBorders.All;
            this.OKNavigatorFilter.StateCommon.HeaderGroup.Border.ImageStyle = OkCtrls.PaletteImageStyle.Inherit;
            this.OKNavigatorFilter.StateCommon.HeaderGroup.Border.Width = 1;
            this.OKNavigatorFilter.TabIndex = 0;
            this.OKNavigatorFilter.Text = "OKNavigatorLastItems";
            this.OKNavigatorFilter.Selected += new System.EventHandler<OkNav.KryptonPageEventArgs>(this.OKNavigatorFilter_Selected);
            this.OKNavigatorFilter.Deselected += new System.EventHandler<OkNav.KryptonPageEventArgs>(this.OKNavigatorFilter_Deselected);
            // 
            // PageSimple
            // 
            this.PageSimple.Controls.Add(this.OkDGVSimple);
            this.PageSimple.Controls.Add(this.OkLableInfo);
            this.PageSimple.Controls.Add(this.EntriesForLastItems);
            this.PageSimple.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageSimple.Name = "PageSimple";
            this.PageSimple.Size = new System.Drawing.Size(552, 246);
            this.PageSimple.Text = "Einfach";
            this.PageSimple.TextDescription = "";
            this.PageSimple.TextTitle = "";
            this.PageSimple.ToolTipStyle = OkFrms.LabelStyle.ToolTip;
            this.PageSimple.ToolTipTitle = "Page ToolTip";
            this.PageSimple.UniqueName = "8444023119D04E0D8444023119D04E0D";
            // 
            // OkDGVSimple
            // 
            this.OkDGVSimple.AllowUserToAddRows = false;
            this.OkDGVSimple.AllowUserToOrderColumns = true;
            this.OkDGVSimple.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.OkDGVSimple.Dock = System.Windows.Forms.DockStyle.Fill;
            this.OkDGVSimple.DrawInfoNoData = false;
            this.OkDGVSimple.GridStyles.Style = OkFrms.DataGridViewStyle.List;
            this.OkDGVSimple.GridStyles.StyleBackground = OkFrms.PaletteBackStyle.GridBackgroundList;
            this.OkDGVSimple.GridStyles.StyleColumn = OkFrms.GridStyle.List;
            this.OkDGVSimple.GridStyles.StyleDataCells = OkFrms.GridStyle.List;
            this.OkDGVSimple.GridStyles.StyleRow = OkFrms.GridStyle.List;
            this.OkDGVSimple.KitContextMenuItems.Items.AddRange(new OkCtrls.KryptonContextMenuItemBase[] {
            this.CMItemDeleteRow});
            this.OkDGVSimple.Location = new System.Drawing.Point(0, 0);
            this.OkDGVSimple.Name = "OkDGVSimple";
            this.OkDGVSimple.NonSortableMode = false;
            this.OkDGVSimple.PaletteMode = OkFrms.PaletteMode.Global;
            this.OkDGVSimple.PluginStyle = null;
            this.OkDGVSimple.RowHeadersWidth = 20;
            this.OkDGVSimple.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.OkDGVSimple.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.OkDGVSimple.Size = new System.Drawing.Size(552, 216);
            this.OkDGVSimple.TabIndex = 4;
            // 
            // CMItemDeleteRow
            // 
            this.CMItemDeleteRow.KryptonCommand = this.CmdDeleteFilter;
            this.CMItemDeleteRow.Text = "Menu Item";
            // 
            // CmdDeleteFilter
            // 
            this.CmdDeleteFilter.ActiveForAutomaticMenuGeneration = true;
            this.CmdDeleteFilter.ExtraText = "";
            this.CmdDeleteFilter.ImageLarge = null;
            this.CmdDeleteFilter.ImageSmall = null;
            this.CmdDeleteFilter.ShortcutKeyDisplayString = "";
            this.CmdDeleteFilter.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdDeleteFilter.Text = "Filter löschen";
            this.CmdDeleteFilter.TextLine1 = "";
            this.CmdDeleteFilter.TextLine2 = "";
            this.CmdDeleteFilter.Execute += new System.EventHandler(this.CmdDeleteFilter_Execute);
            // 
            // OkLableInfo
            // 
            this.OkLableInfo.AutoSize = false;
            this.OkLableInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.OkLableInfo.LabelStyle = OkFrms.LabelStyle.NormalControl;
            this.OkLableInfo.Location = new System.Drawing.Point(0, 216);
            this.OkLableInfo.Name = "OkLableInfo";
            this.OkLableInfo.PaletteMode = OkFrms.PaletteMode.Global;
            this.OkLableInfo.Size = new System.Drawing.Size(552, 30);
            this.OkLableInfo.TabIndex = 1;
            this.OkLableInfo.TabStop = false;
            this.OkLableInfo.Values.Text = "Es werden nur Kriterien der aktuellen Tabreiterseite verwendet.";
            // 
            // EntriesForLastItems
            // 
            this.EntriesForLastItems.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.EntriesForLastItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EntriesForLastItems.DrawInfoNoData = false;
            this.EntriesForLastItems.GridStyles.Style = OkFrms.DataGridViewStyle.Custom1;
            this.EntriesForLastItems.GridStyles.StyleBackground = OkFrms.PaletteBackStyle.ControlClient;
            this.EntriesForLastItems.GridStyles.StyleColumn = OkFrms.GridStyle.Custom1;
            this.EntriesForLastItems.GridStyles.StyleDataCells = OkFrms.GridStyle.Custom1;
            this.EntriesForLastItems.GridStyles.StyleRow = OkFrms.GridStyle.Custom1;
            this.EntriesForLastItems.HideOuterBorders = true;
            this.EntriesForLastItems.Location = new System.Drawing.Point(0, 0);
            this.EntriesForLastItems.Name = "EntriesForLastItems";
            this.EntriesForLastItems.PaletteMode = OkFrms.PaletteMode.Global;
            this.EntriesForLastItems.PluginStyle = null;
            this.EntriesForLastItems.RowHeadersWidth = 20;
            this.EntriesForLastItems.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.EntriesForLastItems.Size = new System.Drawing.Size(552, 246);
            this.EntriesForLastItems.TabIndex = 0;
            // 
            // PageDateInterval
            // 
            this.PageDateInterval.Controls.Add(this.DatumPreLastYear);
            this.PageDateInterval.Controls.Add(this.DatumPreAktYear);
            this.PageDateInterval.Controls.Add(this.DatumPreLastQuartal);
            this.PageDateInterval.Controls.Add(this.DatumPreAktQuartal);
            this.PageDateInterval.Controls.Add(this.DatumPreLastMonth);
            this.PageDateInterval.Controls.Add(this.DatumPreAktMonth);
            this.PageDateInterval.Controls.Add(this.DatumVonLbl);
            this.PageDateInterval.Controls.Add(this.DatumBisLbl);
            this.PageDateInterval.Controls.Add(this.DatumKriteriumLbl);
            this.PageDateInterval.Controls.Add(this.DatumBisIncYear);
            this.PageDateInterval.Controls.Add(this.DatumBisIncMonth);
            this.PageDateInterval.Controls.Add(this.DatumBisIncDay);
            this.PageDateInterval.Controls.Add(this.DatumVonIncYear);
            this.PageDateInterval.Controls.Add(this.DatumVonIncMonth);
            this.PageDateInterval.Controls.Add(this.DatumVonIncDay);
            this.PageDateInterval.Controls.Add(this.DatumBisAddYear);
            this.PageDateInterval.Controls.Add(this.DatumBisAddMonth);
            this.PageDateInterval.Controls.Add(this.DatumBisAddDay);
            this.PageDateInterval.Controls.Add(this.DatumVonAddYear);
            this.PageDateInterval.Controls.Add(this.DatumVonAddMonth);
            this.PageDateInterval.Controls.Add(this.DatumVonAddDay);
            this.PageDateInterval.Controls.Add(this.DateSourceSelector);
            this.PageDateInterval.Controls.Add(this.DateSelectorLast);
            this.PageDateInterval.Controls.Add(this.DateSelectorFirst);
            this.PageDateInterval.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDateInterval.Name = "PageDateInterval";
            this.PageDateInterval.Size = new System.Drawing.Size(552, 247);
            this.PageDateInterval.Text = "Datumsbereich";
            this.PageDateInterval.TextDescription = "";
            this.PageDateInterval.TextTitle = "";
            this.PageDateInterval.ToolTipStyle = OkFrms.LabelStyle.ToolTip;
            this.PageDateInterval.ToolTipTitle = "Page ToolTip";
            this.PageDateInterval.UniqueName = "F007F9D97A764E87F007F9D97A764E87";
            this.PageDateInterval.Enter += new System.EventHandler(this.PageDateInterval_Enter);
            this.PageDateInterval.Leave += new System.EventHandler(this.PageDateInterval_Leave);
            // 
            // DatumPreLastYear
            // 
            this.DatumPreLastYear.ButtonStyle = OkFrms.ButtonStyle.LowProfile;
            this.DatumPreLastYear.Location = new System.Drawing.Point(385, 115);
            this.DatumPreLastYear.Name = "DatumPreLastYear";
            this.DatumPreLastYear.PaletteMode = OkFrms.PaletteMode.Global;
            this.DatumPreLastYear.Size = new System.Drawing.Size(106, 29);
            this.DatumPreLastYear.TabIndex = 6;
            this.DatumPreLastYear.TabStop = false;
            this.DatumPreLastYear.Values.Text = "letztes Jahr";
            // 
            // DatumPreAktYear
            // 
            this.DatumPreAktYear.ButtonStyle = OkFrms.ButtonStyle.LowProfile;
            this.DatumPreAktYear.Location = new System.Drawing.Point(385, 80);
            this.DatumPreAktYear.Name = "DatumPreAktYear";
            this.DatumPreAktYear.PaletteMode = OkFrms.PaletteMode.Global;
            this.DatumPreAktYear.Size = new System.Drawing.Size(106, 29);
            this.DatumPreAktYear.TabIndex = 5;
            this.DatumPreAktYear.TabStop = false;
            this.DatumPreAktYear.Values.Text = "aktuelles Jahr";
            // 
            // DatumPreLastQuartal
            // 
            this.DatumPreLastQuartal.ButtonStyle = OkFrms.ButtonStyle.LowProfile;
            this.DatumPreLastQuartal.Location = new System.Drawing.Point(226, 115);
            this.DatumPreLastQuartal.Name = "DatumPreLastQuartal";
            this.DatumPreLastQuartal.PaletteMode = OkFrms.PaletteMode.Global;
            this.DatumPreLastQuartal.Size = new System.Drawing.Size(153, 29);
            this.DatumPreLastQuartal.TabIndex = 4;
            this.DatumPreLastQuartal.TabStop = false;
            this.DatumPreLastQuartal.Values.Text = "letztes Quartal";
            // 
            // DatumPreAktQuartal
            // 
            this.DatumPreAktQuartal.ButtonStyle = OkFrms.ButtonStyle.LowProfile;
            this.DatumPreAktQuartal.Location = new System.Drawing.Point(226, 80);
            this.DatumPreAktQuartal.Name = "DatumPreAktQuartal";
            this.DatumPreAktQuartal.PaletteMode = OkFrms.PaletteMode.Global;
            this.DatumPreAktQuartal.Size = new System.Drawing.Size(153, 29);
            this.DatumPreAktQuartal.TabIndex = 3;
            this.DatumPreAktQuartal.TabStop = false;
            this.DatumPreAktQuartal.Values.Text = "aktuelles Quartal";
            // 
            // DatumPreLastMonth
            // 
            this.DatumPreLastMonth.ButtonStyle = OkFrms.ButtonStyle.LowProfile;
            this.DatumPreLastMonth.Location = new System.Drawing.Point(114, 115);
            this.DatumPreLastMonth.Name = "DatumPreLastMonth";
            this.DatumPreLastMonth.PaletteMode = OkFrms.PaletteMode.Global;
            this.DatumPreLastMonth.Size = new System.Drawing.Size(106, 29);
            this.DatumPreLastMonth.TabIndex = 2;
            this.DatumPreLastMonth.TabStop = false;
            this.DatumPreLastMonth.Values.Text = "letzter Monat";
            // 
            // DatumPreAktMonth
            // 
            this.DatumPreAktMonth.ButtonStyle = OkFrms.ButtonStyle.LowProfile;
            this.DatumPreAktMonth.Location = new System.Drawing.Point(114, 80);
            this.DatumPreAktMonth.Name = "DatumPreAktMonth";
            this.DatumPreAktMonth.PaletteMode = OkFrms.PaletteMode.Global;
            this.DatumPreAktMonth.Size = new System.Drawing.Size(106, 29);
            this.DatumPreAktMonth.TabIndex = 1;
            this.DatumPreAktMonth.TabStop = false;
            this.DatumPreAktMonth.Values.Text = "aktueller Monat";
            // 
            // DatumVonLbl
            // 
            this.DatumVonLbl.BackColor = System.Drawing.Color.Transparent;
            this.DatumVonLbl.Location = new System.Drawing.Point(58, 171);
            this.DatumVonLbl.Name = "DatumVonLbl";
            this.DatumVonLbl.Size = new System.Drawing.Size(50, 20);
            this.DatumVonLbl.TabIndex = 19;
            this.DatumVonLbl.Text = "von:";
            this.DatumVonLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // DatumBisLbl
            // 
            this.DatumBisLbl.BackColor = System.Drawing.Color.Transparent;
            this.DatumBisLbl.Location = new System.Drawing.Point(58, 205);
            this.DatumBisLbl.Name = "DatumBisLbl";
            this.DatumBisLbl.Size = new System.Drawing.Size(50, 20);
            this.DatumBisLbl.TabIndex = 18;
            this.DatumBisLbl.Text = "bis:";
            this.DatumBisLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // DatumKriteriumLbl
            // 
            this.DatumKriteriumLbl.BackColor = System.Drawing.Color.Transparent;
            this.DatumKriteriumLbl.Location = new System.Drawing.Point(26, 33);
            this.DatumKriteriumLbl.Name = "DatumKriteriumLbl";
            this.DatumKriteriumLbl.Size = new System.Drawing.Size(220, 20);
            this.DatumKriteriumLbl.TabIndex = 17;
            this.DatumKriteriumLbl.Text = "Nach welchem Datum soll gefiltert werden:";
            this.DatumKriteriumLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // DatumBisIncYear
            // 
            this.DatumBisIncYear.ButtonStyle = OkFrms.ButtonStyle.LowProfile;
            this.DatumBisIncYear.Location = new System.Drawing.Point(114, 199);
            this.DatumBisIncYear.Name = "DatumBisIncYear";
            this.DatumBisIncYear.PaletteMode = OkFrms.PaletteMode.Global;
            this.DatumBisIncYear.Size = new System.Drawing.Size(60, 28);
            this.DatumBisIncYear.TabIndex = 16;
            this.DatumBisIncYear.TabStop = false;
            this.DatumBisIncYear.Values.Text = "<<<";
            // 
            // DatumBisIncMonth
            // 
            this.DatumBisIncMonth.ButtonStyle = OkFrms.ButtonStyle.LowProfile;
            this.DatumBisIncMonth.Location = new System.Drawing.Point(180, 199);
            this.DatumBisIncMonth.Name = "DatumBisIncMonth";
            this.DatumBisIncMonth.PaletteMode = OkFrms.PaletteMode.Global;
            this.DatumBisIncMonth.Size = new System.Drawing.Size(40, 28);
            this.DatumBisIncMonth.TabIndex = 15;
            this.DatumBisIncMonth.TabStop = false;
            this.DatumBisIncMonth.Values.Text = "<<";
            // 
            // DatumBisIncDay
            // 
            this.DatumBisIncDay.ButtonStyle = OkFrms.ButtonStyle.LowProfile;
            this.DatumBisIncDay.Location = new System.Drawing.Point(226, 199);
            this.DatumBisIncDay.Name = "DatumBisIncDay";
            this.DatumBisIncDay.PaletteMode = OkFrms.PaletteMode.Global;
            this.DatumBisIncDay.Size = new System.Drawing.Size(20, 28);
            this.DatumBisIncDay.TabIndex = 8;
            this.DatumBisIncDay.TabStop = false;
            this.DatumBisIncDay.Values.Text = "<";
            // 
            // DatumVonIncYear
            // 
            this.DatumVonIncYear.ButtonStyle = OkFrms.ButtonStyle.LowProfile;
            this.DatumVonIncYear.Location = new System.Drawing.Point(114, 168);
            this.DatumVonIncYear.Name = "DatumVonIncYear";
            this.DatumVonIncYear.PaletteMode = OkFrms.PaletteMode.Global;
            this.DatumVonIncYear.Size = new System.Drawing.Size(60, 28);
            this.DatumVonIncYear.TabIndex = 13;
            this.DatumVonIncYear.TabStop = false;
            this.DatumVonIncYear.Values.Text = "<<<";
            // 
            // DatumVonIncMonth
            // 
            this.DatumVonIncMonth.ButtonStyle = OkFrms.ButtonStyle.LowProfile;
            this.DatumVonIncMonth.Location = new System.Drawing.Point(180, 168);
            this.DatumVonIncMonth.Name = "DatumVonIncMonth";
            this.DatumVonIncMonth.PaletteMode = OkFrms.PaletteMode.Global;
            this.DatumVonIncMonth.Size = new System.Drawing.Size(40, 28);
            this.DatumVonIncMonth.TabIndex = 12;
            this.DatumVonIncMonth.TabStop = false;
            this.DatumVonIncMonth.Values.Text = "<<";
            // 
            // DatumVonIncDay
            // 
            this.DatumVonIncDay.ButtonStyle = OkFrms.ButtonStyle.LowProfile;
            this.DatumVonIncDay.Location = new System.Drawing.Point(226, 168);
            this.DatumVonIncDay.Name = "DatumVonIncDay";
            this.DatumVonIncDay.PaletteMode = OkFrms.PaletteMode.Global;
            this.DatumVonIncDay.Size = new System.Drawing.Size(20, 28);
            this.DatumVonIncDay.TabIndex = 7;
            this.DatumVonIncDay.TabStop = false;
            this.DatumVonIncDay.Values.Text = "<";
            // 
            // DatumBisAddYear
            // 
            this.DatumBisAddYear.ButtonStyle = OkFrms.ButtonStyle.LowProfile;
            this.DatumBisAddYear.Location = new System.Drawing.Point(431, 199);
            this.DatumBisAddYear.Name = "DatumBisAddYear";
            this.DatumBisAddYear.PaletteMode = OkFrms.PaletteMode.Global;
            this.DatumBisAddYear.Size = new System.Drawing.Size(60, 28);
            this.DatumBisAddYear.TabIndex = 10;
            this.DatumBisAddYear.TabStop = false;
            this.DatumBisAddYear.Values.Text = ">>>";
            // 
            // DatumBisAddMonth
            // 
            this.DatumBisAddMonth.ButtonStyle = OkFrms.ButtonStyle.LowProfile;
            this.DatumBisAddMonth.Location = new System.Drawing.Point(385, 199);
            this.DatumBisAddMonth.Name = "DatumBisAddMonth";
            this.DatumBisAddMonth.PaletteMode = OkFrms.PaletteMode.Global;
            this.DatumBisAddMonth.Size = new System.Drawing.Size(40, 28);
            this.DatumBisAddMonth.TabIndex = 9;
            this.DatumBisAddMonth.TabStop = false;
            this.DatumBisAddMonth.Values.Text = ">>";
            // 
            // DatumBisAddDay
            // 
            this.DatumBisAddDay.ButtonStyle = OkFrms.ButtonStyle.LowProfile;
            this.DatumBisAddDay.Location = new System.Drawing.Point(359, 199);
            this.DatumBisAddDay.Name = "DatumBisAddDay";
            this.DatumBisAddDay.PaletteMode = OkFrms.PaletteMode.Global;
            this.DatumBisAddDay.Size = new System.Drawing.Size(20, 28);
            this.DatumBisAddDay.TabIndex = 8;
            this.DatumBisAddDay.TabStop = false;
            this.DatumBisAddDay.Values.Text = ">";
            // 
            // DatumVonAddYear
            // 
            this.DatumVonAddYear.ButtonStyle = OkFrms.ButtonStyle.LowProfile;
            this.DatumVonAddYear.Location = new System.Drawing.Point(431, 168);
            this.DatumVonAddYear.Name = "DatumVonAddYear";
            this.DatumVonAddYear.PaletteMode = OkFrms.PaletteMode.Global;
            this.DatumVonAddYear.Size = new System.Drawing.Size(60, 28);
            this.DatumVonAddYear.TabIndex = 7;
            this.DatumVonAddYear.TabStop = false;
            this.DatumVonAddYear.Values.Text = ">>>";
            // 
            // DatumVonAddMonth
            // 
            this.DatumVonAddMonth.ButtonStyle = OkFrms.ButtonStyle.LowProfile;
            this.DatumVonAddMonth.Location = new System.Drawing.Point(385, 168);
            this.DatumVonAddMonth.Name = "DatumVonAddMonth";
            this.DatumVonAddMonth.PaletteMode = OkFrms.PaletteMode.Global;
            this.DatumVonAddMonth.Size = new System.Drawing.Size(40, 28);
            this.DatumVonAddMonth.TabIndex = 6;
            this.DatumVonAddMonth.TabStop = false;
            this.DatumVonAddMonth.Values.Text = ">>";
            // 
            // DatumVonAddDay
            // 
            this.DatumVonAddDay.ButtonStyle = OkFrms.ButtonStyle.LowProfile;
            this.DatumVonAddDay.Location = new System.Drawing.Point(359, 168);
            this.DatumVonAddDay.Name = "DatumVonAddDay";
            this.DatumVonAddDay.PaletteMode = OkFrms.PaletteMode.Global;
            this.DatumVonAddDay.Size = new System.Drawing.Size(20, 28);
            this.DatumVonAddDay.TabIndex = 5;
            this.DatumVonAddDay.TabStop = false;
            this.DatumVonAddDay.Values.Text = ">";
            // 
            // DateSourceSelector
            // 
            this.DateSourceSelector.AlwaysActive = false;
            this.DateSourceSelector.DropBackStyle = OkFrms.PaletteBackStyle.InputControlStandalone;
            this.DateSourceSelector.DropButtonStyle = OkFrms.ButtonStyle.ListItem;
            this.DateSourceSelector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DateSourceSelector.DropDownWidth = 166;
            this.DateSourceSelector.FormattingEnabled = false;
            this.DateSourceSelector.InputControlStyle = OkFrms.InputControlStyle.Standalone;
            this.DateSourceSelector.ItemStyle = OkFrms.ButtonStyle.InputControl;
            this.DateSourceSelector.Location = new System.Drawing.Point(252, 33);
            this.DateSourceSelector.MarkTextOnEnter = true;
            this.DateSourceSelector.Name = "DateSourceSelector";
            this.DateSourceSelector.PaletteMode = OkFrms.PaletteMode.Global;
            this.DateSourceSelector.PCS = null;
            this.DateSourceSelector.ProvidedInfo = "";
            this.DateSourceSelector.ShowEditButton = false;
            this.DateSourceSelector.Size = new System.Drawing.Size(239, 21);
            this.DateSourceSelector.TabIndex = 0;
            this.DateSourceSelector.TabOnEnterKey = true;
            // 
            // DateSelectorLast
            // 
            this.DateSelectorLast.Chars_Allowed = "";
            this.DateSelectorLast.Date = null;
            this.DateSelectorLast.InputControlStyle = OkFrms.InputControlStyle.Standalone;
            this.DateSelectorLast.Location = new System.Drawing.Point(252, 203);
            this.DateSelectorLast.MarkTextOnEnter = true;
            this.DateSelectorLast.Name = "DateSelectorLast";
            this.DateSelectorLast.PaletteMode = OkFrms.PaletteMode.Global;
            this.DateSelectorLast.PCS = null;
            this.DateSelectorLast.ProvidedInfo = "";
            this.DateSelectorLast.Size = new System.Drawing.Size(100, 20);
            this.DateSelectorLast.TabIndex = 2;
            this.DateSelectorLast.TabOnEnterKey = true;
            // 
            // DateSelectorFirst
            // 
            this.DateSelectorFirst.Chars_Allowed = "";
            this.DateSelectorFirst.Date = null;
            this.DateSelectorFirst.InputControlStyle = OkFrms.InputControlStyle.Standalone;
            this.DateSelectorFirst.Location = new System.Drawing.Point(252, 172);
            this.DateSelectorFirst.MarkTextOnEnter = true;
            this.DateSelectorFirst.Name = "DateSelectorFirst";
            this.DateSelectorFirst.PaletteMode = OkFrms.PaletteMode.Global;
            this.DateSelectorFirst.PCS = null;
            this.DateSelectorFirst.ProvidedInfo = "";
            this.DateSelectorFirst.Size = new System.Drawing.Size(100, 20);
            this.DateSelectorFirst.TabIndex = 1;
            this.DateSelectorFirst.TabOnEnterKey = true;
            // 
            // PageExtended
            // 
            this.PageExtended.Controls.Add(this.BEErweitert);
            this.PageExtended.Controls.Add(this.ErweitertExtraPanel);
            this.PageExtended.Controls.Add(this.OkDGVExtended);
            this.PageExtended.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageExtended.Name = "PageExtended";
            this.PageExtended.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.PageExtended.Size = new System.Drawing.Size(552, 247);
            this.PageExtended.Text = "Erweitert";
            this.PageExtended.TextDescription = "";
            this.PageExtended.TextTitle = "";
            this.PageExtended.ToolTipStyle = OkFrms.LabelStyle.ToolTip;
            this.PageExtended.ToolTipTitle = "Page ToolTip";
            this.PageExtended.UniqueName = "F1EECBC8596C4259F1EECBC8596C4259";
            // 
            // BEErweitert
            // 
            this.BEErweitert.BorderStyle = OkFrms.PaletteBorderStyle.HeaderGroup;
            this.BEErweitert.Location = new System.Drawing.Point(44, 146);
            this.BEErweitert.Name = "BEErweitert";
            this.BEErweitert.PaletteMode = OkFrms.PaletteMode.Global;
            this.BEErweitert.Size = new System.Drawing.Size(50, 1);
            this.BEErweitert.TabIndex = 5;
            this.BEErweitert.TabStop = false;
            this.BEErweitert.Text = "okBorderEdge1";
            // 
            // ErweitertExtraPanel
            // 
            this.ErweitertExtraPanel.Controls.Add(this.checkBoxInverted);
            this.ErweitertExtraPanel.Controls.Add(this.TemplateSelector);
            this.ErweitertExtraPanel.Controls.Add(this.OkRBtnAnyCriteria);
            this.ErweitertExtraPanel.Controls.Add(this.OkRBtnAllCriteria);
            this.ErweitertExtraPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ErweitertExtraPanel.Location = new System.Drawing.Point(0, 174);
            this.ErweitertExtraPanel.Name = "ErweitertExtraPanel";
            this.ErweitertExtraPanel.PaletteMode = OkFrms.PaletteMode.Global;
            this.ErweitertExtraPanel.PanelBackStyle = OkFrms.PaletteBackStyle.ButtonNavigatorStack;
            this.ErweitertExtraPanel.Size = new System.Drawing.Size(552, 73);
            this.ErweitertExtraPanel.TabIndex = 4;
            // 
            // checkBoxInverted
            // 
            this.checkBoxInverted.LabelStyle = OkFrms.LabelStyle.NormalControl;
            this.checkBoxInverted.Location = new System.Drawing.Point(13, 43);
            this.checkBoxInverted.Name = "checkBoxInverted";
            this.checkBoxInverted.PaletteMode = OkFrms.PaletteMode.Global;
            this.checkBoxInverted.Size = new System.Drawing.Size(406, 20);
            this.checkBoxInverted.TabIndex = 2;
            this.checkBoxInverted.Values.Text = "Filterergebnis umkehren (alle die nicht den Filterkriterien entsprechen)";
            // 
            // TemplateSelector
            // 
            this.TemplateSelector.AlwaysActive = false;
            this.TemplateSelector.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.TemplateSelector.ButtonSpecs.AddRange(new OkFrms.ButtonSpecAny[] {
            this.SpecialSaveToPlugin});
            this.TemplateSelector.DataSource = this.AvailableTemplatesSource;
            this.TemplateSelector.DisplayMember = "Filter";
            this.TemplateSelector.DropBackStyle = OkFrms.PaletteBackStyle.InputControlStandalone;
            this.TemplateSelector.DropButtonStyle = OkFrms.ButtonStyle.ListItem;
            this.TemplateSelector.DropDownWidth = 245;
            this.TemplateSelector.FormattingEnabled = false;
            this.TemplateSelector.InputControlStyle = OkFrms.InputControlStyle.Standalone;
            this.TemplateSelector.ItemStyle = OkFrms.ButtonStyle.InputControl;
            this.TemplateSelector.Location = new System.Drawing.Point(279, 9);
            this.TemplateSelector.MarkTextOnEnter = true;
            this.TemplateSelector.Name = "TemplateSelector";
            this.TemplateSelector.PaletteMode = OkFrms.PaletteMode.Global;
            this.TemplateSelector.PCS = null;
            this.TemplateSelector.ProvidedInfo = "";
            this.TemplateSelector.ShowEditButton = false;
            this.TemplateSelector.Size = new System.Drawing.Size(261, 21);
            this.TemplateSelector.TabIndex = 3;
            this.TemplateSelector.TabOnEnterKey = true;
            this.TemplateSelector.ValueMember = "Filter";
            this.TemplateSelector.Visible = false;
            this.TemplateSelector.SelectedIndexChanged += new System.EventHandler(this.TemplateSelector_SelectedIndexChanged);
            // 
            // SpecialSaveToPlugin
            // 
            this.SpecialSaveToPlugin.Enabled = OkFrms.ButtonEnabled.True;
            this.SpecialSaveToPlugin.KryptonCommand = this.CmdSaveToPlugin;
            this.SpecialSaveToPlugin.Orientation = OkFrms.PaletteButtonOrientation.Inherit;
            this.SpecialSaveToPlugin.Style = OkFrms.PaletteButtonStyle.InputControl;
            this.SpecialSaveToPlugin.ToolTipStyle = OkFrms.LabelStyle.ToolTip;
            this.SpecialSaveToPlugin.Type = OkFrms.PaletteButtonSpecStyle.Generic;
            this.SpecialSaveToPlugin.UniqueName = "9D6CC3CDF7F24E5F9D6CC3CDF7F24E5F";
            // 
            // CmdSaveToPlugin
            // 
            this.CmdSaveToPlugin.ActiveForAutomaticMenuGeneration = true;
            this.CmdSaveToPlugin.ExtraText = "";
            this.CmdSaveToPlugin.ImageLarge = null;
            this.CmdSaveToPlugin.ImageSmall = global::IxvoTia.Wo5.Tools.Properties.Resources.FileNew_16;
            this.CmdSaveToPlugin.ShortcutKeyDisplayString = "";
            this.CmdSaveToPlugin.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdSaveToPlugin.Text = "";
            this.CmdSaveToPlugin.TextLine1 = "";
            this.CmdSaveToPlugin.TextLine2 = "";
            this.CmdSaveToPlugin.Execute += new System.EventHandler(this.CmdSaveToPlugin_Execute);
            // 
            // AvailableTemplatesSource
            // 
            this.AvailableTemplatesSource.Filter = "[IsTemplate] OR [IsFreeFilter]";
            this.AvailableTemplatesSource.Sort = "[IsFreeFilter]";
            // 
            // OkRBtnAnyCriteria
            // 
            this.OkRBtnAnyCriteria.LabelStyle = OkFrms.LabelStyle.NormalControl;
            this.OkRBtnAnyCriteria.Location = new System.Drawing.Point(121, 13);
            this.OkRBtnAnyCriteria.Name = "OkRBtnAnyCriteria";
            this.OkRBtnAnyCriteria.PaletteMode = OkFrms.PaletteMode.Global;
            this.OkRBtnAnyCriteria.Size = new System.Drawing.Size(122, 20);
            this.OkRBtnAnyCriteria.TabIndex = 1;
            this.OkRBtnAnyCriteria.Values.Text = "beliebige Kriterien";
            // 
            // OkRBtnAllCriteria
            // 
            this.OkRBtnAllCriteria.Checked = true;
            this.OkRBtnAllCriteria.LabelStyle = OkFrms.LabelStyle.NormalControl;
            this.OkRBtnAllCriteria.Location = new System.Drawing.Point(13, 13);
            this.OkRBtnAllCriteria.Name = "OkRBtnAllCriteria";
            this.OkRBtnAllCriteria.PaletteMode = OkFrms.PaletteMode.Global;
            this.OkRBtnAllCriteria.Size = new System.Drawing.Size(90, 20);
            this.OkRBtnAllCriteria.TabIndex = 0;
            this.OkRBtnAllCriteria.Values.Text = "alle Kriterien";
            // 
            // OkDGVExtended
            // 
            this.OkDGVExtended.AllowUserToAddRows = false;
            this.OkDGVExtended.AllowUserToDeleteRows = false;
            this.OkDGVExtended.AllowUserToResizeColumns = false;
            this.OkDGVExtended.AllowUserToResizeRows = false;
            this.OkDGVExtended.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.OkDGVExtended.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnColumn,
            this.VglTyp,
            this.OperationColumn,
            this.ValueColumn,
            this.ValueTyp,
            this.SpecialEditor});
            this.OkDGVExtended.DrawInfoNoData = false;
            this.OkDGVExtended.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.OkDGVExtended.GridStyles.Style = OkFrms.DataGridViewStyle.List;
            this.OkDGVExtended.GridStyles.StyleBackground = OkFrms.PaletteBackStyle.GridBackgroundList;
            this.OkDGVExtended.GridStyles.StyleColumn = OkFrms.GridStyle.List;
            this.OkDGVExtended.GridStyles.StyleDataCells = OkFrms.GridStyle.List;
            this.OkDGVExtended.GridStyles.StyleRow = OkFrms.GridStyle.List;
            this.OkDGVExtended.Location = new System.Drawing.Point(14, 34);
            this.OkDGVExtended.MultiSelect = false;
            this.OkDGVExtended.Name = "OkDGVExtended";
            this.OkDGVExtended.PaletteMode = OkFrms.PaletteMode.Global;
            this.OkDGVExtended.PluginStyle = null;
            this.OkDGVExtended.RowHeadersVisible = false;
            this.OkDGVExtended.RowHeadersWidth = 20;
            this.OkDGVExtended.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.OkDGVExtended.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.OkDGVExtended.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.OkDGVExtended.Size = new System.Drawing.Size(526, 96);
            this.OkDGVExtended.StandardTab = true;
            this.OkDGVExtended.TabIndex = 0;
            this.OkDGVExtended.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OkDGVExtended_CellClick);
            // 
            // ColumnColumn
            // 
            this.ColumnColumn.DataPropertyName = "FilterField";
            this.ColumnColumn.DataSource = this.ColumnBindingSource;
            this.ColumnColumn.HeaderText = "Feld";
            this.ColumnColumn.MaxDropDownItems = 20;
            this.ColumnColumn.Name = "ColumnColumn";
            this.ColumnColumn.Width = 210;
            // 
            // VglTyp
            // 
            this.VglTyp.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.VglTyp.DataPropertyName = "DtlVglType";
            this.VglTyp.DataSource = this.VglTypeBindingSource;
            this.VglTyp.HeaderText = "Details";
            this.VglTyp.Name = "VglTyp";
            this.VglTyp.ToolTipText = "Vergleichstyp bei Suche in Detaildatensätzen";
            this.VglTyp.Width = 52;
            // 
            // OperationColumn
            // 
            this.OperationColumn.DataPropertyName = "Operation";
            this.OperationColumn.DataSource = this.OperationBindingSource;
            this.OperationColumn.HeaderText = "Vergleich";
            this.OperationColumn.MaxDropDownItems = 20;
            this.OperationColumn.Name = "OperationColumn";
            this.OperationColumn.Width = 143;
            // 
            // ValueColumn
            // 
            this.ValueColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ValueColumn.DataPropertyName = "Value";
            this.ValueColumn.HeaderText = "Kriterium";
            this.ValueColumn.Name = "ValueColumn";
            this.ValueColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // ValueTyp
            // 
            this.ValueTyp.DataPropertyName = "ValueType";
            this.ValueTyp.HeaderText = "Typ";
            this.ValueTyp.Name = "ValueTyp";
            this.ValueTyp.ReadOnly = true;
            this.ValueTyp.Visible = false;
            // 
            // SpecialEditor
            // 
            this.SpecialEditor.ButtonStyle = OkFrms.ButtonStyle.Standalone;
            this.SpecialEditor.HeaderText = "SpezialEditor";
            this.SpecialEditor.Name = "SpecialEditor";
            this.SpecialEditor.Visible = false;
            // 
            // SplitContainer0
            // 
            this.SplitContainer0.ContainerBackStyle = OkFrms.PaletteBackStyle.PanelClient;
            this.SplitContainer0.Cursor = System.Windows.Forms.Cursors.Default;
            this.SplitContainer0.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SplitContainer0.IsSplitterFixed = true;
            this.SplitContainer0.Location = new System.Drawing.Point(0, 0);
            this.SplitContainer0.Name = "SplitContainer0";
            this.SplitContainer0.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.SplitContainer0.PaletteMode = OkFrms.PaletteMode.Global;
            // 
            // SplitContainer0.Panel1
            // 
            this.SplitContainer0.Panel1.Controls.Add(this.OKNavigatorFilter);
            this.SplitContainer0.Panel1.Padding = new System.Windows.Forms.Padding(15, 10, 15, 5);
            this.SplitContainer0.Panel1.PaletteMode = OkFrms.PaletteMode.Global;
            this.SplitContainer0.Panel1.PanelBackStyle = OkFrms.PaletteBackStyle.PanelClient;
            // 
            // SplitContainer0.Panel2
            // 
            this.SplitContainer0.Panel2.Controls.Add(this.ButtonContainer);
            this.SplitContainer0.Panel2.PaletteMode = OkFrms.PaletteMode.Global;
            this.SplitContainer0.Panel2.PanelBackStyle = OkFrms.PaletteBackStyle.PanelClient;
            this.SplitContainer0.SeparatorStyle = OkFrms.SeparatorStyle.LowProfile;
            this.SplitContainer0.Size = new System.Drawing.Size(584, 366);
            this.SplitContainer0.SplitterDistance = 288;
            this.SplitContainer0.SplitterWidth = 0;
            this.SplitContainer0.TabIndex = 0;
            // 
            // ButtonContainer
            // 
            this.ButtonContainer.Controls.Add(this.BtnSaveFilterAs);
            this.ButtonContainer.Controls.Add(this.InfoLbl);
            this.ButtonContainer.Controls.Add(this.CheckBoxColumnFilter);
            this.ButtonContainer.Controls.Add(this.OkButtonClearFilter);
            this.ButtonContainer.Controls.Add(this.OkButtonClose);
            this.ButtonContainer.Controls.Add(this.OkButtonShowAll);
            this.ButtonContainer.Controls.Add(this.OkButtonExecute);
            this.ButtonContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ButtonContainer.Location = new System.Drawing.Point(0, 0);
            this.ButtonContainer.Name = "ButtonContainer";
            this.ButtonContainer.Padding = new System.Windows.Forms.Padding(15, 0, 15, 0);
            this.ButtonContainer.PaletteMode = OkFrms.PaletteMode.Global;
            this.ButtonContainer.PanelBackStyle = OkFrms.PaletteBackStyle.PanelClient;
            this.ButtonContainer.Size = new System.Drawing.Size(584, 78);
            this.ButtonContainer.TabIndex = 3;
            // 
            // BtnSaveFilterAs
            // 
            this.BtnSaveFilterAs.ButtonStyle = OkFrms.ButtonStyle.Standalone;
            this.BtnSaveFilterAs.KryptonCommand = this.CmdSaveToPlugin;
            this.BtnSaveFilterAs.Location = new System.Drawing.Point(351, 39);
            this.BtnSaveFilterAs.Name = "BtnSaveFilterAs";
            this.BtnSaveFilterAs.PaletteMode = OkFrms.PaletteMode.Global;
            this.BtnSaveFilterAs.Size = new System.Drawing.Size(32, 29);
            this.BtnSaveFilterAs.TabIndex = 7;
            this.BtnSaveFilterAs.Values.Text = "okButton2";
            this.BtnSaveFilterAs.Visible = false;
            // 
            // InfoLbl
            // 
            this.InfoLbl.BackColor = System.Drawing.Color.Transparent;
            this.InfoLbl.Dock = System.Windows.Forms.DockStyle.Top;
            this.InfoLbl.Location = new System.Drawing.Point(15, 0);
            this.InfoLbl.Name = "InfoLbl";
            this.InfoLbl.Size = new System.Drawing.Size(554, 23);
            this.InfoLbl.TabIndex = 6;
            this.InfoLbl.Text = "Es werden nur Kriterien der aktuellen Tabreiterseite verwendet.";
            this.InfoLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CheckBoxColumnFilter
            // 
            this.CheckBoxColumnFilter.Location = new System.Drawing.Point(215, 39);
            this.CheckBoxColumnFilter.Name = "CheckBoxColumnFilter";
            this.CheckBoxColumnFilter.Size = new System.Drawing.Size(130, 20);
            this.CheckBoxColumnFilter.TabIndex = 5;
            this.CheckBoxColumnFilter.Text = "Alle Felder zeigen";
            this.CheckBoxColumnFilter.UseVisualStyleBackColor = true;
            this.CheckBoxColumnFilter.Visible = false;
            // 
            // OkButtonClearFilter
            // 
            this.OkButtonClearFilter.ButtonStyle = OkFrms.ButtonStyle.LowProfile;
            this.OkButtonClearFilter.KryptonCommand = this.CmdClearFilter;
            this.OkButtonClearFilter.Location = new System.Drawing.Point(115, 39);
            this.OkButtonClearFilter.Name = "OkButtonClearFilter";
            this.OkButtonClearFilter.PaletteMode = OkFrms.PaletteMode.Global;
            this.OkButtonClearFilter.Size = new System.Drawing.Size(94, 29);
            this.OkButtonClearFilter.TabIndex = 2;
            this.OkButtonClearFilter.Values.Text = "okButton2";
            // 
            // OkButtonClose
            // 
            this.OkButtonClose.ButtonStyle = OkFrms.ButtonStyle.Standalone;
            this.OkButtonClose.KryptonCommand = this.CmdClose;
            this.OkButtonClose.Location = new System.Drawing.Point(482, 39);
            this.OkButtonClose.Name = "OkButtonClose";
            this.OkButtonClose.PaletteMode = OkFrms.PaletteMode.Global;
            this.OkButtonClose.Size = new System.Drawing.Size(94, 29);
            this.OkButtonClose.TabIndex = 3;
            this.OkButtonClose.Values.Text = "okButton2";
            // 
            // OkButtonShowAll
            // 
            this.OkButtonShowAll.ButtonStyle = OkFrms.ButtonStyle.LowProfile;
            this.OkButtonShowAll.KryptonCommand = this.CmdShowAll;
            this.OkButtonShowAll.Location = new System.Drawing.Point(15, 39);
            this.OkButtonShowAll.Name = "OkButtonShowAll";
            this.OkButtonShowAll.PaletteMode = OkFrms.PaletteMode.Global;
            this.OkButtonShowAll.Size = new System.Drawing.Size(94, 29);
            this.OkButtonShowAll.TabIndex = 1;
            this.OkButtonShowAll.Values.Text = "okButton2";
            // 
            // OkButtonExecute
            // 
            this.OkButtonExecute.ButtonStyle = OkFrms.ButtonStyle.Standalone;
            this.OkButtonExecute.KryptonCommand = this.CmdExecute;
            this.OkButtonExecute.Location = new System.Drawing.Point(382, 39);
            this.OkButtonExecute.Name = "OkButtonExecute";
            this.OkButtonExecute.PaletteMode = OkFrms.PaletteMode.Global;
            this.OkButtonExecute.Size = new System.Drawing.Size(94, 29);
            this.OkButtonExecute.TabIndex = 0;
            this.OkButtonExecute.Values.Text = "okButton1";
            // 
            // Filter
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(584, 366);
            this.ControlBox = false;
            this.Controls.Add(this.SplitContainer0);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(600, 400);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(600, 400);
            this.Name = "Filter";
            this.StartPosition = System.Windows.Forms.FormStartPosition.WindowsDefaultBounds;
            this.Text = "Filter";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.OKNavigatorFilter)).EndInit();
            this.OKNavigatorFilter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PageSimple)).EndInit();
            this.PageSimple.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkDGVSimple)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EntriesForLastItems)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDateInterval)).EndInit();
            this.PageDateInterval.ResumeLayout(false);
            this.PageDateInterval.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PageExtended)).EndInit();
            this.PageExtended.ResumeLayout(false);
            this.PageExtended.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ErweitertExtraPanel)).EndInit();
            this.ErweitertExtraPanel.ResumeLayout(false);
            this.ErweitertExtraPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AvailableTemplatesSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkDGVExtended)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ColumnBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.VglTypeBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OperationBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AvailableFiltersSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer0.Panel1)).EndInit();
            this.SplitContainer0.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer0.Panel2)).EndInit();
            this.SplitContainer0.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer0)).EndInit();
            this.SplitContainer0.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ButtonContainer)).EndInit();
            this.ButtonContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
