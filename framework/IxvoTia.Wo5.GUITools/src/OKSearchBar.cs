/*
 * Provides a search bar control with a text box for the search text and a drop-down for the column
 * to search. Its state lives in Session objects, and each session filters one DataTable through a
 * boolean column. Init or CreateSession create sessions. Assigning ActualSearchFilter writes the
 * bar's current input into the previous session, rebinds the controls to the new one and listens
 * for its value changes. Typing or picking a column stores the input into the session and restarts
 * timer1, whose tick calls ApplyFilter. ApplyFilter raises ConnectHandlingOnDemand; then, if
 * Connected is true, it raises SearchSessionTriggered, otherwise the session sets its filter
 * column's Expression and asks for a GUI refresh.
 */
namespace IxvoTia.Wo5.GUITools;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Shared;

public sealed partial class OKSearchBar : UserControl, ISearchFilterOwner {

    /// <summary>
    /// Chooses how Session.ApplyFilter acts. DataColumnExpression writes the rendered condition
    /// into the filter column's Expression; FixedCalculation returns without touching the column or
    /// raising a GUI refresh.
    /// </summary>
    public enum Mode {
        DataColumnExpression, FixedCalculation
    }

    #region AdjustConstsToDpi

    /// <summary>
    /// Layout sizes in pixels at 96 DPI. AdjustConstsToDpi rescales them in place, so after scaling
    /// they hold device pixels; SearchBarHeight reads and writes this same field.
    /// </summary>
    private int _SearchBarHeight = 40;
    private int cComboboxHeight = 23;
    private int cTextboxHeight = 23;

    private int cPaddingBetweenControls = 20;
    private int cPaddingBetweenRelatedControls = 3;

    private int cPaddingLeftRight = 15;

    /// <summary>
    /// The DPI the constants above currently match, compared with CurrentAutoScaleDimensions to
    /// decide whether another rescale is due.
    /// </summary>
    private SizeF ConstsAtDpi = new SizeF(96, 96);

    /// <summary>
    /// Multiplies each constant by AutoScaleFactor and rounds with Math.Round, which rounds halves
    /// to even. At 144 DPI the factor is 1.5, so 40 becomes 60, 23 becomes 34 (34.5 rounded to
    /// even), 3 becomes 4 and 15 becomes 22. Returns false and changes nothing when the DPI already
    /// matches ConstsAtDpi.
    /// </summary>
    bool AdjustConstsToDpi() {
        if (Equals(ConstsAtDpi, CurrentAutoScaleDimensions)) {
            return false;
        }
        _SearchBarHeight = (int)Math.Round(_SearchBarHeight * AutoScaleFactor.Height);
        cComboboxHeight = (int)Math.Round(cComboboxHeight * AutoScaleFactor.Height);
        cTextboxHeight = (int)Math.Round(cTextboxHeight * AutoScaleFactor.Height);
        cPaddingBetweenControls = (int)Math.Round(cPaddingBetweenControls * AutoScaleFactor.Width);
        cPaddingBetweenRelatedControls = (int)Math.Round(cPaddingBetweenRelatedControls * AutoScaleFactor.Width);
        cPaddingLeftRight = (int)Math.Round(cPaddingLeftRight * AutoScaleFactor.Width);
        ConstsAtDpi = CurrentAutoScaleDimensions;
        return true;
    }
    /// <summary>
    /// Base scaling of the child controls runs only when AdjustConstsToDpi reports a DPI change, so
    /// a repeated scale request at the same DPI leaves the controls as they are.
    /// </summary>
    protected override void ScaleControl(SizeF factor, BoundsSpecified specified) {
        if (AdjustConstsToDpi()) {
            base.ScaleControl(factor, specified);
        }
    }

    #endregion

    /// <summary>
    /// InitializeComponent sets AutoScaleMode to Inherit; the lines after it switch to DPI scaling
    /// with 96 DPI as the baseline. This all happens inside SuspendLayout, and ResumeLayout(false)
    /// does not force a layout pass.
    /// </summary>
    public OKSearchBar() {
        SuspendLayout();
        this.InitializeComponent();
        this.AutoScaleDimensions = new System.Drawing.SizeF(96, 96);
        this.AutoScaleMode = AutoScaleMode.Dpi;
        ResumeLayout(false);

        // AdjustLayout is called here only when DesignMode is true; otherwise positions are set
        // from OKSearchBar_Layout.
        if (DesignMode) {
            AdjustLayout();
        }
        LabelSearch1.StateNormal.ShortText.Color1 = IxvoTia.Wo5.Constants.Wo5Colors.DescriptionLableForeColor;
        LabelSearch2.ForeColor = IxvoTia.Wo5.Constants.Wo5Colors.DescriptionLableForeColor;
        BtnSpcAlle.Click += this.BtnSpcAlle_Click;
        this.ComboboxSearch.ProvidedInfo = "Wählen Sie die Spalte aus, in der gesucht werden soll.";
        this.TextBoxSearch.ProvidedInfo = "Geben Sie einen Suchtext ein. Mit <STRG+ENTER> wechseln Sie zu der Spaltenauswahl <in Feld:>.";
    }

    #region Appearance

    /// <summary>
    /// Read by AdjustLayout and ControlTop. The ShowTopBorder setter only stores it, so a change
    /// shows on the next layout pass.
    /// </summary>
    private bool _ShowTopBorder;

    private PluginColorStyle _PCS;

    [Category("KIT.Appearance")]
    [Description("Provides PluginColorStyle ")]
    public PluginColorStyle PCS {
        get {
            return _PCS;
        }
        // Stores the style and applies it to the text box and the combobox through StyleHelper.
        // Assigning null only clears the field and leaves the controls' current style.
        set {
            _PCS = value;
            if (_PCS != null) {
                StyleHelper.ActiveStyle(TextBoxSearch, _PCS);
                StyleHelper.ActiveStyle(ComboboxSearch, _PCS);
            }
        }
    }

    [Category("KIT.Appearance")]
    [Description("Decide if the TopBorder should be visible")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public bool ShowTopBorder {
        get {
            return _ShowTopBorder;
        }
        set {
            _ShowTopBorder = value;
        }
    }

    [Category("KIT.Appearance")]
    [Description("Sets the height of the Control.")]
    public int SearchBarHeight {
        get {
            return _SearchBarHeight;
        }
        // Stores the height and calls UpdateGUI, which lets the current session reapply its filter
        // when text or column is empty. The control itself takes the new height in AdjustLayout.
        set {
            _SearchBarHeight = value;
            UpdateGUI();
        }
    }

    #endregion

    #region SearchFilter

    /// <summary>
    /// Set while RefreshGUI assigns values to the controls, so that TextBoxSearch_TextChanged
    /// ignores those programmatic text changes instead of storing them back and starting the timer.
    /// </summary>
    bool IsRefreshingGUI = false;

    /// <summary>
    /// The session the bar currently shows and is subscribed to; null means the controls are
    /// cleared and unbound.
    /// </summary>
    private Session _ActualSession;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ISearchFilter ActualSearchFilter {
        get {
            return (this._ActualSession);
        }
        // Only Session instances or null are accepted; any other ISearchFilter throws outside
        // design mode and is ignored in the designer. Assigning the same session does nothing. The
        // old session is still subscribed while the bar's input is stored into it, so a change it
        // reports reaches ActualSession_SessionValuesChanged. After that the handlers are moved
        // and RefreshGUI loads the new session.
        set {
            if (value is Session || value == null) {
                if (this._ActualSession != value) {
                    StoreStateToSession(this._ActualSession);

                    if (this._ActualSession != null) {
                        this._ActualSession.SessionValuesChanged -= ActualSession_SessionValuesChanged;
                    }

                    this._ActualSession = (Session)value;

                    if (this._ActualSession != null) {
                        this._ActualSession.SessionValuesChanged += ActualSession_SessionValuesChanged;
                    }

                    RefreshGUI();
                }
            } else {
                if (!DesignMode) {
                    throw new ArgumentException("Nur ISearchFilter die von OKSearchBar erzeugt wurden können zugewiesen werden!");
                }
            }
        }
    }

    /// <summary>
    /// True while TextBoxSearch_TextChanged stores input into the session, so the value-changed
    /// handler this triggers updates the controls but leaves filtering to the timer.
    /// </summary>
    bool IsInsideTimerTrigger = false;
    /// <summary>
    /// Copies the session's column and text back into the controls and, unless the change came from
    /// typing, applies the filter at once. A column value containing a comma is selected by Text,
    /// any other by SelectedValue. A failure of either is swallowed, and if nothing ends up
    /// selected the first entry is taken.
    /// </summary>
    private void ActualSession_SessionValuesChanged(object sender, EventArgs e) {
        this.SuspendLayout();
        try {

            if (!string.IsNullOrEmpty(_ActualSession.ComboboxSearchColumn))
                try {
                    if (_ActualSession.ComboboxSearchColumn.Contains(",")) {
                        ComboboxSearch.Text = _ActualSession.ComboboxSearchColumn;
                    } else {
                        ComboboxSearch.SelectedValue = _ActualSession.ComboboxSearchColumn;
                    }
                } catch { }
            if (ComboboxSearch.SelectedIndex < 0 && ComboboxSearch.Items.Count > 0) {
                ComboboxSearch.SelectedIndex = 0;
            }
            TextBoxSearch.Text = _ActualSession.SearchText;
            if (!IsInsideTimerTrigger) {
                ApplyFilter((Session)sender);
            }
        } finally {
            this.ResumeLayout();
        }
    }

    /// <summary>
    /// Writes the selected column and the search text into S with value changes suspended, so
    /// setting both raises at most one SessionValuesChanged, fired by ResumeValueChanges. An entry
    /// with a Nam value is stored by that value, an entry whose value is null or DBNull by its Disp
    /// text, and no selection stores null.
    /// </summary>
    private void StoreStateToSession(Session S) {
        if (S == null) {
            return;
        }
        this.SuspendLayout();
        S.SuspendValueChanges();
        try {

            if (ComboboxSearch.SelectedValue != null && !(ComboboxSearch.SelectedValue is DBNull)) {
                S.ComboboxSearchColumn = ComboboxSearch.SelectedValue as string;
            } else if (ComboboxSearch.SelectedItem != null) {
                // The DataRowView cast relies on the combobox being bound to a DataTable view, as
                // RefreshGUI binds it to the session's FilterFields.
                S.ComboboxSearchColumn = ((DataRowView)ComboboxSearch.SelectedItem)["Disp"] as string;
            } else {
                S.ComboboxSearchColumn = null;
            }

            S.SearchText = TextBoxSearch.Text;

        } finally {
            S.ResumeValueChanges(); this.ResumeLayout();
        }
    }

    /// <summary>
    /// Reloads the controls from _ActualSession. IsRefreshingGUI is saved and restored rather than
    /// reset to false, so a nested call does not end the suppression of the outer one.
    /// </summary>
    private void RefreshGUI() {
        var a = _ActualSession;
        this.SuspendLayout();

        bool Tmp = IsRefreshingGUI;
        IsRefreshingGUI = true;
        try {

            // Entries show their Disp column and carry Nam as their value; CreateFilterExpressions
            // accepts either name when it looks up the chosen column.
            ComboboxSearch.DisplayMember = "Disp";
            ComboboxSearch.ValueMember = "Nam";

            if (a == null) {
                ComboboxSearch.DataSource = null;
                TextBoxSearch.Text = string.Empty;
                ComboboxSearch.Text = string.Empty;
            } else {

                ComboboxSearch.DataSource = a.ComboboxSearchSource;

                // The bar is enabled only when the session's column list, filtered to rows with V
                // true, has at least one entry.
                this.Enabled = (a.ComboboxSearchSource.Count > 0);

                // Same selection rule as in ActualSession_SessionValuesChanged: a stored Disp text
                // with a comma goes through Text, a Nam value through SelectedValue.
                if (!string.IsNullOrEmpty(a.ComboboxSearchColumn)) {
                    try {
                        if (a.ComboboxSearchColumn.Contains(",")) {
                            ComboboxSearch.Text = a.ComboboxSearchColumn;
                        } else {
                            ComboboxSearch.SelectedValue = a.ComboboxSearchColumn;
                        }
                    } catch { }
                }

                if (ComboboxSearch.SelectedIndex < 0 && ComboboxSearch.Items.Count > 0) {
                    ComboboxSearch.SelectedIndex = 0;
                }
                TextBoxSearch.Text = a.SearchText;

                // Writes the resulting selection back, so a session with no column or an unmatched
                // one now holds the first entry selected above.
                StoreStateToSession(_ActualSession);
            }

            this.BackColor = System.Drawing.Color.Transparent;

            // UpdateGUI reapplies the filter when the session has no search text or no column. In
            // DataColumnExpression mode without Connected, that sets the filter column's
            // expression to TRUE.
            UpdateGUI();
        } finally { this.ResumeLayout(); IsRefreshingGUI = Tmp; }
    }

    /// <summary>
    /// Creates a session owned by this bar without attaching it. Context is used only in the
    /// session's ToString.
    /// </summary>
    public ISearchFilter CreateSession(string Context = null) {
        return new Session(this, Context);
    }

    /// <summary>
    /// Erzeugt in <paramref name="dataTable"/> die <paramref name="SearchColumnName"/> - mit dem Type <see cref="bool"/> - sofern diese noch nicht existiert oder nocht nicht vom Type <see cref="bool"/>.
    /// </summary>
    public ISearchFilter Init(Mode mode, DataTable dataTable, string SearchColumnName) {
        // Creates the session and lets it add or check the boolean column and build its column
        // list. It then makes the session current, which binds the controls.
        var a = CreateSession();
        a.Init(mode, dataTable, SearchColumnName);
        ActualSearchFilter = a;
        return a;
    }

    /// <summary>
    /// Delegates to the session, which applies the filter only when text or column is empty;
    /// nothing happens in the designer or without a session.
    /// </summary>
    private void UpdateGUI() {
        if (!DesignMode && _ActualSession != null) {
            _ActualSession.UpdateGUI(this);
        }
    }

    #endregion

    #region Layout

    /// <summary>
    /// Lays the controls out again only for layout events that name both an affected control and an
    /// affected property; other layout events are ignored.
    /// </summary>
    private void OKSearchBar_Layout(object sender, LayoutEventArgs e) {
        if (e.AffectedControl is not null && e.AffectedProperty is not null) {
            this.AdjustLayout();
        }
    }

    /// <summary>
    /// Places the controls left to right on one line, each centred vertically on half of
    /// SearchBarHeight. At 96 DPI with the designer widths, LabelSearch1 starts at 15,
    /// TextBoxSearch at 15+56+3=74, LabelSearch2 at 74+115+20=209 and ComboboxSearch at
    /// 209+52+3=264.
    /// </summary>
    private void AdjustLayout() {

        TopBorder.Visible = this.ShowTopBorder;

        int CenterLine = SearchBarHeight / 2;
        this.SuspendLayout();
        try {

            // Sets the control's own height to SearchBarHeight on every layout pass.
            this.Height = SearchBarHeight;

            int LabelSearch1LeftOffset = this.cPaddingLeftRight;
            LabelSearch1.Top = ControlTop(LabelSearch1.Height, CenterLine);
            LabelSearch1.Left = LabelSearch1LeftOffset;

            TextBoxSearch.Top = ControlTop(TextBoxSearch.Height, CenterLine);
            TextBoxSearch.Left = this.cPaddingLeftRight + LabelSearch1.Width + this.cPaddingBetweenRelatedControls;
            TextBoxSearch.Height = this.cTextboxHeight;

            LabelSearch2.Top = ControlTop(LabelSearch2.Height, CenterLine);
            LabelSearch2.Left = this.cPaddingLeftRight + LabelSearch1.Width + this.cPaddingBetweenRelatedControls + this.TextBoxSearch.Width + this.cPaddingBetweenControls;

            ComboboxSearch.Top = ControlTop(ComboboxSearch.Height, CenterLine);
            ComboboxSearch.Left = this.cPaddingLeftRight + LabelSearch1.Width + this.cPaddingBetweenRelatedControls + TextBoxSearch.Width + this.cPaddingBetweenControls + LabelSearch2.Width + this.cPaddingBetweenRelatedControls;
            ComboboxSearch.Height = this.cComboboxHeight;
        } finally {
            this.ResumeLayout(true);
        }
    }

    /// <summary>
    /// Returns the top that centres a control of ControlHeight on CenterLineY, moved down by the
    /// border's height when the top border is shown. For a 40-pixel bar and a 20-pixel control that
    /// is 20-10=10, or 11 with the 1-pixel border.
    /// </summary>
    private int ControlTop(int ControlHeight, int CenterLineY) {
        if (_ShowTopBorder) {
            return CenterLineY - (ControlHeight / 2) + TopBorder.Height;
        }
        return CenterLineY - (ControlHeight / 2);
    }

    #endregion

    #region EventsHandling

    //----- open events for specific handling on behalf of host/owner  --------

    /// <summary>
    /// passively triggered event that invokes the opportunity
    ///  of connecting the CommandSource-DataTable of SearchFilter to its DatabaseConnection/DataSource.
    /// </summary>
    public event ConnectHandlingOnDemandHandler ConnectHandlingOnDemand;
    /// <summary>
    /// Carries the session whose filter is about to be applied, so a handler can connect its source
    /// and set Connected before ApplyFilter reads it.
    /// </summary>
    public class ConnectHandlingOnDemandEventArgs : EventArgs {

        private ISearchFilter S;

        public ConnectHandlingOnDemandEventArgs(ISearchFilter S) {
            this.S = S;
        }

        public ISearchFilter SearchFilter {
            get {
                return this.S;
            }
        }
    }
    public delegate void ConnectHandlingOnDemandHandler(object sender, ConnectHandlingOnDemandEventArgs e);


    /// <summary>
    /// ruft das Event <see cref="ConnectHandlingOnDemand"/> auf; falls ein Handler zugewiesen ist.
    ///  helfer-methode die innerhalb von <see cref="OKSearchBar"/> zu verwenden ist, anstatt das Event direkt aufzurufen.
    /// </summary>
    private void OnConnectHandlingOnDemand(Session S) {
        if (ConnectHandlingOnDemand != null) {
            ConnectHandlingOnDemand.Invoke(this, new ConnectHandlingOnDemandEventArgs(S));
        }
    }

    /// <summary>
    /// ruft das Event GUIRefreshNeeded der Session <paramref name="S"/> auf;
    /// hat diese keinen Handler, so wird das Event <see cref="GUIRefreshNeeded"/> dieses SearchBars aufgerufen.
    /// helfer-methode die innerhalb von <see cref="OKSearchBar"/> zu verwenden ist, anstatt das Event direkt aufzurufen.
    /// </summary>
    private void OnGUIRefreshNeeded(Session S) {
        if (S.OnGUIRefreshNeeded()) {
            return;
        }
        if (GUIRefreshNeeded != null) {
            GUIRefreshNeeded.Invoke(this, System.EventArgs.Empty);
        }
    }
    public event EventHandler GUIRefreshNeeded;

    #endregion

    #region GUIEvents

    /// <summary>
    /// Ignored without a session and during RefreshGUI. Otherwise it stops timer1, stores the
    /// controls' state into the session and restarts the timer with the session in Tag. Each
    /// keystroke therefore pushes the filter back by the full interval (300 ms in
    /// InitializeComponent), and only the session current at the last change is filtered.
    /// </summary>
    private void TextBoxSearch_TextChanged(object sender, EventArgs e) {
        if (_ActualSession == null) {
            return;
        }
        if (IsRefreshingGUI) {
            return;
        }
        this.IsInsideTimerTrigger = true;
        try {
            this.timer1.Enabled = false;
            this.StoreStateToSession(_ActualSession);
            this.timer1.Tag = _ActualSession;
            this.timer1.Enabled = true;
        } finally {
            this.IsInsideTimerTrigger = false;
        }
    }

    /// <summary>
    /// Passes null arguments into the text-changed path to store the new column and restart the
    /// timer. Then, if the text box can take focus, it focuses the control that
    /// GUIHelpers.TabControlTranslator returns for it.
    /// </summary>
    private void ComboboxSearch_SelectionChangeCommitted(object sender, EventArgs e) {
        TextBoxSearch_TextChanged(null, null);

        Cursor.Current = Cursors.Arrow;
        Control ctrl = null;

        if (TextBoxSearch.CanFocus) {
            ctrl = GUIHelpers.TabControlTranslator(this.TextBoxSearch);
        }
        ctrl?.Focus();
    }

    private void ComboboxSearch_KeyDown(object sender, KeyEventArgs e) {

    }

    /// <summary>
    /// Ctrl+Enter moves focus to the column combobox. Handled and SuppressKeyPress keep the key
    /// from reaching the text box, whose TabOnEnterKey is set in InitializeComponent.
    /// </summary>
    private void TextBoxSearch_KeyDown(object sender, KeyEventArgs e) {
        if (e.Control && e.KeyCode == System.Windows.Forms.Keys.Return) {
            e.Handled = true;
            e.SuppressKeyPress = true;
            ComboboxSearch.Focus();
        }
    }

    /// <summary>
    /// Klick setzt ein ' ' in die TextBox und markiert es.
    /// </summary>
    private void BtnSpcAlle_Click(object sender, EventArgs e) {
        // Focuses first, then writes a single space, which also goes through
        // TextBoxSearch_TextChanged and the timer. For a column without combination, Trim in
        // ApplyEscapesAndStandardWildCard reduces that space to the wildcard alone: '*' for
        // DataTable filters or '%' for database searches.
        Control control = null;
        if (TextBoxSearch.CanFocus) {
            control = GUIHelpers.TabControlTranslator(this.TextBoxSearch);
        }

        control?.Focus();

        TextBoxSearch.Text = " ";
        TextBoxSearch.SelectAll();
    }


    #endregion

    #region Query
    /// <summary>
    /// Chooses the route in ApplyFilter. True hands the session to SearchSessionTriggered and makes
    /// CreateFilterExpressions build database conditions; false filters the DataTable locally.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool Connected {
        get {
            return this._Connected;
        }
        set {
            this._Connected = value;
        }
    }

    private bool _Connected;

    /// <summary>
    /// Stops the timer so it fires once, takes the session saved in Tag and clears Tag before
    /// filtering.
    /// </summary>
    private void timer1_Tick(object sender, EventArgs e) {
        (sender as Timer).Enabled = false;

        var t = sender as Timer;
        var S = t.Tag as Session;
        t.Tag = null;
        ApplyFilter(S);
    }

    /// <summary>
    /// Stopping timer1 first drops any pending delayed run, so an immediate call is not repeated by
    /// a later tick. ConnectHandlingOnDemand runs before Connected is read. Local filtering runs
    /// with the parent's layout suspended.
    /// </summary>
    private void ApplyFilter(Session S) {
        timer1.Enabled = false;
        if (S != null) {
            OnConnectHandlingOnDemand(S);// just in case we're not yet connected, so this instance can decide wether it should be triggered or not
            if (Connected) {
                if (SearchSessionTriggered != null) {
                    SearchSessionTriggered.Invoke(S, EventArgs.Empty);
                }
            } else {
                this.Parent?.SuspendLayout();
                try {
                    S.ApplyFilter(this);
                } finally { this.Parent?.ResumeLayout(); }
            }
        }
    }


    /// <summary>
    /// Raised with the session as sender and empty arguments when Connected is true. The session's
    /// GetSearchCondition builds the conditions with alias resolution.
    /// </summary>
    public event EventHandler SearchSessionTriggered;

    /// <summary>
    /// Applies the current session's filter immediately, without the timer delay.
    /// </summary>
    public void RefreshSearchFilter() {
        if (_ActualSession != null) {
            ApplyFilter(_ActualSession);
        }
    }

    /// <summary>
    /// Each entry is a comma-separated list of column display names. The setter splits and trims
    /// each entry and keeps it only when it has at least two names and none is empty: "A, B"
    /// becomes ["A","B"], while "A" or "A,,B" is dropped. The getter joins the kept lists back with
    /// commas and no spaces.
    /// </summary>
    [Category("KIT.Behavior")]
    [Description("Defines DropDownEntries for Combined Columns. Use the Columns DisplayNames seperated by colons.")]
    public string[] CombinationColumns {
        get {
            if (this._CombinationColumnNames == null || this._CombinationColumnNames.Length == 0) {
                return Array.Empty<string>();
            }
            var L = new List<string>();
            var SB = new System.Text.StringBuilder();
            for (int i = 0; i < this._CombinationColumnNames.Length; i++) {
                if (this._CombinationColumnNames[i].Length != 0) {
                    SB.Length = 0;
                    SB.Append(this._CombinationColumnNames[i][0]);
                    for (int j = 1; j < this._CombinationColumnNames[i].Length; j++) {
                        SB.Append(',');
                        SB.Append(this._CombinationColumnNames[i][j]);
                    }
                    L.Add(SB.ToString());
                }
            }
            return L.ToArray();
        }
        set {
            var L = new List<string[]>();
            foreach (var i in value) {
                var s = i.Split(',');
                if (s.Length > 1) {
                    for (int j = 0; j < s.Length; j++) {
                        s[j] = s[j].Trim();
                    }
                    if (Array.TrueForAll(s, Testee => !string.IsNullOrEmpty(Testee))) {
                        L.Add(s);
                    }
                }
            }
            this._CombinationColumnNames = L.ToArray();
        }
    }

    /// <summary>
    /// Combination lists read by each session's CreateDropDownSource; a change reaches a session
    /// only when its column list is built again.
    /// </summary>
    string[][] _CombinationColumnNames;

    /// <summary>
    /// Returns the stored array itself, not a copy, or an empty array when none is set.
    /// </summary>
    public string[][] GetCombinationColumnNames() {
        if (this._CombinationColumnNames != null) {
            return _CombinationColumnNames;
        }
        return new string[0][];
    }




    /// <summary>
    /// Detaches the bar only when Caller is the current session. Detaching stores the input into
    /// that session and clears the controls while its column list is rebuilt.
    /// </summary>
    public void BeginRefreshingColumnSource(ISearchFilter Caller) {
        if (ReferenceEquals(Caller, ActualSearchFilter)) {
            ActualSearchFilter = null;
        }
    }

    /// <summary>
    /// Reattaches Caller only if the bar has no session, so a session that was not current, or was
    /// replaced meanwhile, is not made current.
    /// </summary>
    public void EndRefreshingColumnSource(ISearchFilter Caller) {
        if (ActualSearchFilter == null) {
            ActualSearchFilter = Caller;
        }
    }

    #endregion

    #region Session

    /// <summary>
    /// Holds one search: the DataTable, its boolean filter column, the mode, the searchable column
    /// list and the entered text and column. Value changes are reported through
    /// SessionValuesChanged and can be batched with SuspendValueChanges.
    /// </summary>
    private sealed class Session : ISearchFilter {

        private ISearchFilterOwner _Owner;

        private Mode _SearchBarMode;

        private DataTable _AttachedDataTable;
        private DataColumn _FilterColumn;

        private string _SearchText;
        private string _ComboboxSearchColumn;

        /// <summary>
        /// Binding source for the combobox; Init filters it to rows whose V is true.
        /// </summary>
        private OKBindingSource _ComboboxSearchSource = new OKBindingSource();

        private DataTable _FilterFields;

        /// <summary>
        /// Leaves Owner null, so ShowSearchFilter returns false for such a session.
        /// </summary>
        public Session() {
        }

        public Session(ISearchFilterOwner Owner, string Context = null) {
            this._Owner = Owner;
            this.Context = Context;
        }

        public ISearchFilterOwner Owner {
            get {
                return this._Owner;
            }
        }

        public string Context { get; private set; }

        /// <summary>
        /// Accepts only a column that already belongs to a table and is of type bool; otherwise it
        /// throws.
        /// </summary>
        public void Init(Mode SearchBarMode, DataColumn Column) {
            if (Column.Table != null) {
                if (Column.DataType == typeof(bool)) {
                    Init(SearchBarMode, Column.Table, Column);
                } else {
                    throw new ArgumentException("Spalte für Searchbar muss einen WahrheitsTyp enthalten.");
                }
            } else {
                throw new ArgumentException("Spalte für Searchbar muss einem Table hinzugefügt sein.");
            }
        }

        /// <summary>
        /// Adds a boolean column of that name when the table lacks one; an existing column of
        /// another type throws.
        /// </summary>
        public void Init(Mode SearchBarMode, DataTable Table, string ColumnName) {
            var Column = Table.Columns[ColumnName];

            if (Column == null) {
                Column = Table.Columns.Add(ColumnName, typeof(bool));
            } else {
                if (Column.DataType != typeof(bool)) {
                    throw new ArgumentException("Spalte für gegebenen SpaltenNamen existiert, enthält jedoch keinen WahrheitsTyp.");
                }
            }

            Init(SearchBarMode, Table, Column);
        }

        /// <summary>
        /// Does nothing when Table is null. The drop-down source is built before its Filter is set.
        /// String.Format writes true as True, so the filter reads [V]=True.
        /// </summary>
        private void Init(Mode SearchBarMode, DataTable Table, DataColumn Column) {
            if (Table == null) {
                return;
            }

            _AttachedDataTable = Table;
            _FilterColumn = (Column);
            _SearchBarMode = SearchBarMode;
            CreateDropDownSource(Table.Columns);
            ComboboxSearchSource.Filter = String.Format("[V]={0}", true);
        }

        internal OKBindingSource ComboboxSearchSource {
            get {
                return _ComboboxSearchSource;
            }
            set {
                _ComboboxSearchSource = value;
            }
        }

        public DataColumn FilterColumn {
            get {
                return _FilterColumn;
            }
        }

        /// <summary>
        /// Setting a different value raises SessionValuesChanged, or marks it pending while changes
        /// are suspended; an equal value raises nothing. SearchText follows the same rule.
        /// </summary>
        public string ComboboxSearchColumn {
            get {
                return _ComboboxSearchColumn;
            }
            set {
                if (value != _ComboboxSearchColumn) {
                    _ComboboxSearchColumn = value;
                    OnSessionValuesChanged(new EventArgs());
                }
            }
        }

        public string SearchText {
            get {
                return _SearchText;
            }
            set {
                if (value != _SearchText) {
                    _SearchText = value;
                    OnSessionValuesChanged(new EventArgs());
                }
            }
        }

        internal Mode FilterMode {
            get {
                return _SearchBarMode;
            }
        }

        private void CreateDropDownSource(DataColumnCollection Columns) {
            CreateDropDownSource(Columns, null);
        }

        /// <summary>
        /// Creates FilterFields on the first call, sorted by Disp, and refreshes it through
        /// RefreshSource afterwards. It then adds one entry per owner combination whose names all
        /// match a Disp value, doubling quotes for the Select expression and skipping any
        /// combination with an unmatched name. Finally the binding source is set to null and back
        /// to make the combobox rebind.
        /// </summary>
        private void CreateDropDownSource(DataColumnCollection Columns, System.Windows.Forms.DataGridViewColumnCollection DGVColumnsForMapping) {
            if (FilterFields == null) {
                _FilterFields = FilterableColumnsSource.CreateSource(Columns, false, false, FilterableColumnsSource.VisibilityType.Search, DGVColumnsForMapping);
                FilterFields.DefaultView.Sort = "Disp ASC";
            } else {
                FilterableColumnsSource.RefreshSource(ref this._FilterFields, Columns, false, false, FilterableColumnsSource.VisibilityType.Search, DGVColumnsForMapping);
            }

            var ComboColumns = Owner.GetCombinationColumnNames();
            if (ComboColumns.Length != 0) {
                FilterFields.BeginLoadData();
                try {
                    foreach (var cc in ComboColumns) {
                        var C = new DataRow[cc.Length];

                        bool Found = true;

                        for (int i = 0; i < cc.Length; i++) {
                            var comboColumns = FilterFields.Select(String.Format("[{0}]='{1}'", "Disp", cc[i].Trim().Replace("'", "''")));
                            // Found keeps the result of the last lookup, so after the loop it is
                            // true only if every name matched.
                            if (!(Found = comboColumns.Length != 0)) {
                                break;
                            }
                            C[i] = comboColumns[0];
                        }
                        if (Found) {
                            FilterableColumnsSource.AddCombiSource(FilterFields, cc, C, ',');
                        }
                    }
                } finally {
                    FilterFields.EndLoadData();
                }
            }

            ComboboxSearchSource.DataSource = null;
            ComboboxSearchSource.DataSource = FilterFields;
            ComboboxSearchSource.ResetBindings(true);
        }

        internal DataTable FilterFields => _FilterFields;


        /// <summary>
        /// Takes Owner as the new owner and filters only when text or column is empty, so a cleared
        /// search is applied without waiting for the timer.
        /// </summary>
        internal void UpdateGUI(OKSearchBar Owner) {
            _Owner = Owner;
            if (string.IsNullOrEmpty(SearchText) || string.IsNullOrEmpty(ComboboxSearchColumn)) {
                Owner.ApplyFilter(this);
            }
        }

        /// <summary>
        /// Invokes the session's own GUIRefreshNeeded and returns true. Without handlers it returns
        /// false, so OKSearchBar.OnGUIRefreshNeeded raises the bar's event instead.
        /// </summary>
        internal bool OnGUIRefreshNeeded() {
            if (GUIRefreshNeeded == null) {
                return false;
            }
            GUIRefreshNeeded.Invoke(this, System.EventArgs.Empty);
            return true;
        }

        public event EventHandler GUIRefreshNeeded;

        /// <summary>
        /// Builds the conditions without alias resolution. In DataColumnExpression mode the filter
        /// column's Expression becomes the rendered condition, or TRUE when text or column is
        /// empty. In any other mode the method returns before requesting a GUI refresh.
        /// </summary>
        internal void ApplyFilter(OKSearchBar Owner) {
            _Owner = Owner;

            CreateFilterExpressions(null, out SqlConditionObject<bool> Expression, out SqlConditionObject<bool> NotExpression);

            switch (FilterMode) {
                case Mode.DataColumnExpression:
                    FilterColumn.Expression = (Expression == null ? "TRUE" : Expression.Render<EXPRESSION_RenderingAttribute>(new StringBuilder(), null, null).ToString());
                    break;
                default:
                    return;
            }

            Owner.OnGUIRefreshNeeded(this);
        }
       /// <summary>
       /// Regex whose matches DbEscapingMatchEvaluator rewrites when a search text is escaped for a
       /// database search.
       /// </summary>
       static readonly System.Text.RegularExpressions.Regex FilterEscapes = new IxvoTia.RegularExpression.HasWildcardsParser_DataColumnExpression();

        /// <summary>
        /// Finds the FilterFields row whose Nam or Disp equals the chosen column and throws when
        /// there is none. A plain row pairs itself with the search text; a row with Combi entries
        /// lets DataBaseSearch.Parse split the text at commas across the combined rows. Each value
        /// is then split at '|' into alternatives, each escaped and given a trailing wildcard.
        /// Expression is built with StringOnly and NotExpression with NoString.
        /// </summary>
        private void CreateFilterExpressions(Dictionary<string, string> AliasResolve, out SqlConditionObject<bool> Expression, out SqlConditionObject<bool> NotExpression) {
            // Requires Owner to be an OKSearchBar; its Connected decides between database and
            // DataTable syntax.
            var DBSearching = ((OKSearchBar)Owner).Connected;

            Expression = null;
            NotExpression = null;
            if (string.IsNullOrEmpty(SearchText) || string.IsNullOrEmpty(ComboboxSearchColumn)) {
                return;
            }
            var Rows = FilterFields.Select(String.Format("[{0}]='{2}' OR [{1}]='{2}'", "Nam", "Disp", ComboboxSearchColumn.Replace("'", "''")));
            if (Rows.Length == 0) {
                throw new Exception("Keine Suchvorgänge definiert für selektierte Such-Spalte!");
            }
            var DataRow = Rows[0];

            var SearchValue = this.SearchText;

            if (string.IsNullOrEmpty(SearchValue)) {
                return;
            }

            var Colla = (DataRow["Combi"] == null) || (DataRow["Combi"] is DBNull) ?
                (new KeyValuePair<DataRow, object>[] { new KeyValuePair<DataRow, object>(DataRow, SearchValue) })
                : DataBaseSearch.Parse((DataRow[])DataRow["Combi"],
                    SearchValue, new string[] { "," }, DataBaseSearch.FilterFilters.StringOnly);

            for (int i = 0; i < Colla.Length; i++) {
                var Dta = (string)Colla[i].Value;
                var DSto = Dta.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                // Without a database, "Mei|Mul" becomes two alternatives, "Mei*" and "Mul*", on
                // the same row. "Mei|" has a single part that differs from the original, so it
                // becomes "Mei*". A value made only of '|' yields no parts and falls to the last
                // branch.
                if (DSto.Length > 1) {
                    var Objk = new KeyValuePair<DataRow, object>[DSto.Length];
                    var DryU = Colla[i].Key;

                    for (int j = 0; j < DSto.Length; j++) {
                        Objk[j] = new KeyValuePair<DataRow, object>(DryU, ApplyEscapesAndStandardWildCard(DSto[j], DBSearching, AutoWildCards.Back));
                    }
                    Colla[i] = new KeyValuePair<DataRow, object>(DryU, Objk);
                } else if ((DSto.Length == 1) && !String.Equals(DSto[0], Dta)) {
                    Colla[i] = new KeyValuePair<DataRow, object>(Colla[i].Key, ApplyEscapesAndStandardWildCard(DSto[0], DBSearching, AutoWildCards.Back));
                } else {
                    Colla[i] = new KeyValuePair<DataRow, object>(Colla[i].Key, ApplyEscapesAndStandardWildCard(Dta, DBSearching, AutoWildCards.Back));
                }
            }

            Expression = DataBaseSearch.CreateFilter(Colla, true, DataBaseSearch.FilterFilters.StringOnly, DBSearching, DBSearching ? AliasResolve : null);
            NotExpression = DataBaseSearch.CreateFilter(Colla, false, DataBaseSearch.FilterFilters.NoString, DBSearching, DBSearching ? AliasResolve : null);
        }

        private enum AutoWildCards {
            None = 0, Front = 1, Back = 2
        }

        /// <summary>
        /// Trims the value, escapes it for the target syntax and adds the standard wildcard at the
        /// requested ends unless it is already there. For a database search the wildcard is '%', so
        /// "Mei" becomes "Mei%", and a trailing '*' that DbEscapingMatchEvaluator turns into '%'
        /// gets no second wildcard. For DataTable expressions the wildcard is '*'.
        /// </summary>
        private static string ApplyEscapesAndStandardWildCard(string value, bool IsDataBaseSearch, AutoWildCards ApplyWildCards) {
            value = value.Trim();
            string StdWildCard;
            if (IsDataBaseSearch) {
                value = FilterEscapes.Replace(value, DbEscapingMatchEvaluator);
                StdWildCard = "%";
            } else {
                value = OfficeKit.Framework.Shared.Helpers.DataTableExpressionHelpers.ExpressionStringLiteralEscaping(value);
                StdWildCard = "*";
            }

            if ((ApplyWildCards & AutoWildCards.Front) == AutoWildCards.Front) {
                value = value.StartsWith(StdWildCard) ? value : StdWildCard + value;
            }

            if ((ApplyWildCards & AutoWildCards.Back) == AutoWildCards.Back) {
                value = value.EndsWith(StdWildCard) ? value : value + StdWildCard;
            }
            return value;
        }

        /// <summary>
        /// Maps matched characters from DataTable-style wildcards to SQL LIKE syntax: '*' to '%',
        /// '?' to '_', and literal '#', '_' and '%' into brackets. Any other match stays as it is.
        /// </summary>
        private static string DbEscapingMatchEvaluator(System.Text.RegularExpressions.Match m) {
            switch (m.Value) {
                case "*":
                    return "%";
                case "?":
                    return "_";
                case "#":
                    return "[#]";
                case "_":
                    return "[_]";
                case "%":
                    return "[%]";
            }
            return m.Value;
        }

        /// <summary>
        /// Set the FilterColumn of the matching rows in to the given value
        /// </summary>
        private object[] ApplyFilterToRows(string Expression, bool FilterValue) {
            var Rows = _AttachedDataTable.Select(Expression);

            var States = ApplyFilterToRows(Rows, FilterValue);

            return new object[] { Rows, States };
        }

        /// <summary>
        /// Records each row's RowState before the write, since assigning a value to an unchanged
        /// row marks it as modified.
        /// </summary>
        private DataRowState[] ApplyFilterToRows(DataRow[] Rows, bool FilterValue) {
            var States = new DataRowState[Rows.Length];

            for (int i = 0; i < Rows.Length; i++) {
                var Row = Rows[i];
                States[i] = Row.RowState;
                Row[_FilterColumn] = FilterValue;
            }

            return States;
        }

        /// <summary>
        /// Restores the states recorded by ApplyFilterToRows through EnsureRowState; Rows and
        /// States must have the same length and order.
        /// </summary>
        private void ResetRowStates(DataRow[] Rows, DataRowState[] States) {
            for (int i = 0; i < Rows.Length; i++) {
                IxvoTia.OfficeKit.Helpers.OfficeKitHelpers.EnsureRowState(Rows[i], States[i]);
            }
        }

        private bool Suspended {
            get {
                return SuspendCount > 0;
            }
        }

        /// <summary>
        /// Nested calls are counted, and each one must be matched by ResumeValueChanges.
        /// </summary>
        public void SuspendValueChanges() {
            SuspendCount += 1;
        }

        /// <summary>
        /// When the count returns to zero and a value changed meanwhile, raises a single
        /// SessionValuesChanged.
        /// </summary>
        public void ResumeValueChanges() {
            SuspendCount -= 1;
            if (!Suspended && ValuesChanged) {
                OnSessionValuesChanged(new EventArgs());
            }
        }
        private int SuspendCount;
        private bool ValuesChanged;
        /// <summary>
        /// While suspended, only marks the change as pending; otherwise raises the event and clears
        /// the pending flag.
        /// </summary>
        protected void OnSessionValuesChanged(EventArgs e) {
            if (Suspended) {
                ValuesChanged = true;
                return;
            }

            SessionValuesChanged?.Invoke(this, e);

            ValuesChanged = false;
        }

        public event EventHandler SessionValuesChanged;

        /// <summary>
        /// Makes this session the owner's current one; returns false for a session created without
        /// an owner.
        /// </summary>
        public bool ShowSearchFilter() {
            if (Owner == null) {
                return false;
            }

            Owner.ActualSearchFilter = this;
            return true;
        }

        public DataTable SearchableColumnSource => _FilterFields;

        /// <summary>
        /// AliasResolve is passed on only when the owning bar is Connected.
        /// </summary>
        public void GetSearchCondition(Dictionary<string, string> AliasResolve, out SqlConditionObject<bool> Expression, out SqlConditionObject<bool> NotExpression) {
            CreateFilterExpressions(AliasResolve, out Expression, out NotExpression);
        }

        /// <summary>
        /// Rebuilds the column list with display names from the grid columns. Value changes are
        /// suspended, and the owner detaches from this session and reattaches afterwards, so the
        /// combobox rebinds to the refreshed list. At most one change event follows from the final
        /// resume.
        /// </summary>
        public void SetActualDisplayNames(System.Windows.Forms.DataGridViewColumnCollection DGVColumns_NameSource) {
            this.SuspendValueChanges();
            Owner.BeginRefreshingColumnSource(this);
            try {
                CreateDropDownSource(_AttachedDataTable.Columns, DGVColumns_NameSource);
            } finally {
                Owner.EndRefreshingColumnSource(this);
                ResumeValueChanges();
            }
        }

        /// <summary>
        /// debug-helper used to identify cascaded filters in debug helper
        /// </summary>
        public override string ToString() {
            return $"Searchsession({Context}, {ComboboxSearchColumn}, {FilterColumn?.ColumnName}, {_AttachedDataTable?.TableName})";
        }
    }
    #endregion
}
