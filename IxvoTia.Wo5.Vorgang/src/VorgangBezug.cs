/*
 * Shows a list of Vorgänge in DGVVorgaenge with a details grid, lets the user narrow the list by
 * free-text search and by a date-range preselection, and accepts the dialog with OK either through
 * BtnOk or by double-clicking a row. The caller must first bind DGVVorgaenge.DataSource to a
 * BindingSource over a DataTable and then call InitGUI, which connects the search bar to the
 * "_Search" column and installs the preselections. A search refresh and a preselection change both
 * end in okSearchBar1_GUIRefreshNeeded, which rebuilds the BindingSource filter. The three option
 * checkboxes round-trip through GetUserState and SetUserState as a VorgangBezugUserSettings
 * memento.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;

using SimmoTech.Utils.Serialization;

namespace IxvoTia.Wo5.Vorgang
{
  public sealed partial class VorgangBezug : KryptonForm
  {
    /// <summary>
    /// Set only by the styling constructor; it stays null when the parameterless constructor is
    /// used alone.
    /// </summary>
    public PluginColorStyle PCS { get; private set; }

    /// <summary>
    /// Layout stays suspended while InitializeComponent runs and scaling is switched from the
    /// designer's Inherit to Dpi with a 96 dpi base.
    /// </summary>
    public VorgangBezug()
    {
      this.SuspendLayout();
      this.InitializeComponent();
      this.AutoScaleDimensions = new SizeF(96f, 96f);
      this.AutoScaleMode = AutoScaleMode.Dpi;
      this.ResumeLayout(false);

      okPreselectBar1.OkComboBoxPreselect.ShowEditButton = false;
      this.DGVVorgaenge.CellDoubleClick += DGVVorgaenge_CellDoubleClick;
    }

    /// <summary>
    /// Chaining to this() ensures all controls exist before CustomSettings styles them.
    /// </summary>
    public VorgangBezug(PluginColorStyle pCS)
      : this()
    {
      this.PCS = pCS;
      this.CustomSettings();
    }

    /// <summary>
    /// Reads members of PCS directly, so the constructor needs a non-null pCS.
    /// </summary>
    private void CustomSettings()
    {
      StyleHelper.ActiveStyle(this.DGVDetails, PCS);
      StyleHelper.ActiveStyle(this.DGVVorgaenge, PCS);

      this.StateCommon.Border.Color1 = PCS.Dunkel;
      this.StateCommon.Back.Color1 = Wo5Colors.DetailFormBackColor ;
      this.okSplitContainer1.Panel2.StateCommon.Color1 = Wo5Colors.DetailFormBackColor; 

      this.BackColor = PCS.Mittel;

      this.okPreselectBar1.PCS = PCS;
      this.okPreselectBar1.BorderStyle = BorderStyle.None;
      this.okSearchBar1.PCS = PCS;
      this.okSearchBar1.BorderStyle = BorderStyle.None;

      this.SplitContainer.Panel2.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;

      this.okSplitContainer1.StateCommon.Separator.Back.ColorStyle = PaletteColorStyle.Solid;
      this.okSplitContainer1.StateCommon.Separator.Back.Color1 = PCS.Mittel;

      StyleHelper.ActiveStyle(this.HGrpVorgaenge, PCS);
      StyleHelper.ActiveStyle(this.HGrpOptions, PCS);
    }

    #region Private Fields

    /// <summary>
    /// Single key under which every preselection stores its where condition; okPreselectBar1[Key]
    /// reads the active one back when the filter is built.
    /// </summary>
    private const string Key = "_";

    #endregion

    #region Events

    /// <summary>
    /// Header clicks arrive with RowIndex -1 and are ignored; a double-click on a data row accepts
    /// the dialog just as BtnOk does.
    /// </summary>
    private void DGVVorgaenge_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
      if (e.RowIndex < 0)
        return;
      this.DialogResult = System.Windows.Forms.DialogResult.OK;
    }

    #endregion

    #region IModularDialog

    public Memento GetUserState()
    {
      return new VorgangBezugUserSettings
      {
        UseDescription = ChbBenennungszeile.Checked,
        UseEmptyLine = ChbLeerzeile.Checked,
        UseKopfFußtextUebernahme = ChbKopfUndFußUebernehmen.Checked
      };
    }

    /// <summary>
    /// Returns false and leaves the checkboxes unchanged for null or any other memento type.
    /// </summary>
    public bool SetUserState(Memento UserState)
    {
      if (!(UserState is VorgangBezugUserSettings set))
        return false;

      ChbLeerzeile.Checked = set.UseEmptyLine;
      ChbBenennungszeile.Checked = set.UseDescription;
      ChbKopfUndFußUebernehmen.Checked = set.UseKopfFußtextUebernahme;

      return true;
    }

    #endregion

    /// <summary>
    /// The filter is a DataColumn expression that requires the "_Search" column to be true and the
    /// active preselection's condition to hold, rendered as an expression. For example, with "Alle"
    /// selected the condition is the TRUE_BOOL literal, so only the search narrows the rows.
    /// </summary>
    private void okSearchBar1_GUIRefreshNeeded(object sender, EventArgs e)
    {
      ((BindingSource)this.DGVVorgaenge.DataSource).Filter = null;
      List<object> ParameterValuesWhere = null;
      ((BindingSource)this.DGVVorgaenge.DataSource).Filter = String.Format("[_Search] AND ({0})", okPreselectBar1[Key].Render<EXPRESSION_RenderingAttribute>(new StringBuilder(), ParameterValuesWhere, null).ToString());
    }

    private void DGVVorgaenge_OwnBindingComplete(object sender, EventArgs e)
    {
     
    }

    /// <summary>
    /// Expects DGVVorgaenge.DataSource to be a BindingSource with an attached DataTable that has a
    /// "_Search" column and a column found by "Vorgangsdatum".
    /// </summary>
    internal void InitGUI()
    {
      DataTable DTVorgaenge = DataTableInBindingSourceTools.GetAttachedDataTable((BindingSource)DGVVorgaenge.DataSource);

      // Search 
      this.okSearchBar1.Init(OKSearchBar.Mode.DataColumnExpression, DTVorgaenge, "_Search");
      // The search filter takes its display names from the grid's column headers.
      this.okSearchBar1.ActualSearchFilter.SetActualDisplayNames(this.DGVVorgaenge.Columns);

      // Preselection
      DBFIELD<DateTime> Datum = new DBFIELD<DateTime>(DataColumnParser.FindColumn("Vorgangsdatum", DTVorgaenge).ColumnName);
      // Uses a constant true condition, so this choice removes no rows.
      OKPreselectBar.Preselection Alle = new OKPreselectBar.Preselection("Alle") { WhereConditions = { { Key, CONST_LITERAL.TRUE_BOOL } } };
      // Rolling windows: Datum must be at or after a date relative to now, moved back by 7 or 14
      // days or, through TimeSpanExtra, by one month, three months or one year, with Day as the
      // start point.
      OKPreselectBar.Preselection _7Tage = new OKPreselectBar.Preselection("letzen 7 Tage") { WhereConditions = { { Key, new MOREOREQUAL<DateTime>(Datum, new RELATIVEDATELITERAL(new DateOffset(TimeSpan.FromDays(-7), DateOffset.OffsetStartPoint.Day))) } } };
      OKPreselectBar.Preselection _14Tage = new OKPreselectBar.Preselection("letzten 14 Tage") { WhereConditions = { { Key, new MOREOREQUAL<DateTime>(Datum, new RELATIVEDATELITERAL(new DateOffset(TimeSpan.FromDays(-14), DateOffset.OffsetStartPoint.Day))) } } };
      OKPreselectBar.Preselection Monat = new OKPreselectBar.Preselection("seit 1 Monat") { WhereConditions = { { Key, new MOREOREQUAL<DateTime>(Datum, new RELATIVEDATELITERAL(new DateOffset(new TimeSpanExtra(0, -1, 0), DateOffset.OffsetStartPoint.Day))) } } };
      OKPreselectBar.Preselection _3Monate = new OKPreselectBar.Preselection("seit 3 Monaten") { WhereConditions = { { Key, new MOREOREQUAL<DateTime>(Datum, new RELATIVEDATELITERAL(new DateOffset(new TimeSpanExtra(0, -3, 0), DateOffset.OffsetStartPoint.Day))) } } };
      OKPreselectBar.Preselection _1Jahr = new OKPreselectBar.Preselection("seit 1 Jahr") { WhereConditions = { { Key, new MOREOREQUAL<DateTime>(Datum, new RELATIVEDATELITERAL(new DateOffset(new TimeSpanExtra(-1, 0, 0), DateOffset.OffsetStartPoint.Day))) } } };

      // Current periods use a zero offset with a Week, Month, QuarterYear or Year start point.
      OKPreselectBar.Preselection aWoche = new OKPreselectBar.Preselection("aktuelle Woche") { WhereConditions = { { Key, new MOREOREQUAL<DateTime>(Datum, new RELATIVEDATELITERAL(new DateOffset(TimeSpan.FromDays(0), DateOffset.OffsetStartPoint.Week))) } } };
      OKPreselectBar.Preselection aMonat = new OKPreselectBar.Preselection("aktueller Monat") { WhereConditions = { { Key, new MOREOREQUAL<DateTime>(Datum, new RELATIVEDATELITERAL(new DateOffset(TimeSpan.FromDays(0), DateOffset.OffsetStartPoint.Month))) } } };
      OKPreselectBar.Preselection aQuartal = new OKPreselectBar.Preselection("aktuelles Quartal") { WhereConditions = { { Key, new MOREOREQUAL<DateTime>(Datum, new RELATIVEDATELITERAL(new DateOffset(new TimeSpanExtra(0, 0, 0), DateOffset.OffsetStartPoint.QuarterYear))) } } };
      OKPreselectBar.Preselection aJahr = new OKPreselectBar.Preselection("aktuelles Jahr") { WhereConditions = { { Key, new MOREOREQUAL<DateTime>(Datum, new RELATIVEDATELITERAL(new DateOffset(new TimeSpanExtra(0, 0, 0), DateOffset.OffsetStartPoint.Year))) } } };

      // Previous periods combine "at or after the start point moved back one period" with NOT of
      // the matching current-period condition, which removes rows from the current period. They
      // reuse that condition object, so the current periods must be built first.
      OKPreselectBar.Preselection lWoche = new OKPreselectBar.Preselection("letzte Woche") { WhereConditions = { { Key, new AND(new MOREOREQUAL<DateTime>(Datum, new RELATIVEDATELITERAL(new DateOffset(new TimeSpanExtra(0, 0, -7), DateOffset.OffsetStartPoint.Week))), new NOT(aWoche.WhereConditions[Key])) } } };
      OKPreselectBar.Preselection lMonat = new OKPreselectBar.Preselection("letzter Monat") { WhereConditions = { { Key, new AND(new MOREOREQUAL<DateTime>(Datum, new RELATIVEDATELITERAL(new DateOffset(new TimeSpanExtra(0, -1, 0), DateOffset.OffsetStartPoint.Month))), new NOT(aMonat.WhereConditions[Key])) } } };
      OKPreselectBar.Preselection lQuartal = new OKPreselectBar.Preselection("letztes Quartal") { WhereConditions = { { Key, new AND(new MOREOREQUAL<DateTime>(Datum, new RELATIVEDATELITERAL(new DateOffset(new TimeSpanExtra(0, -3, 0), DateOffset.OffsetStartPoint.QuarterYear))), new NOT(aQuartal.WhereConditions[Key])) } } };
      OKPreselectBar.Preselection lJahr = new OKPreselectBar.Preselection("letztes Jahr") { WhereConditions = { { Key, new AND(new MOREOREQUAL<DateTime>(Datum, new RELATIVEDATELITERAL(new DateOffset(new TimeSpanExtra(-1, 0, 0), DateOffset.OffsetStartPoint.Year))), new NOT(aJahr.WhereConditions[Key])) } } };

      // The array order is the order shown in the bar, with each current and previous period kept
      // next to each other.
      okPreselectBar1.SessionState = new OKPreselectBar.SessionInfo(0, new OKPreselectBar.Preselection[] {  
        Alle 
        , _7Tage
        , _14Tage
        , Monat
        , _3Monate
        , _1Jahr
        , aWoche
        , lWoche
        , aMonat
        , lMonat
        , aQuartal
        , lQuartal
        , aJahr
        , lJahr 
      });
    }

    /// <summary>
    /// Handles both PreselectChanged and ApplyPreselect, and sends them through the same filter
    /// rebuild that the search bar uses.
    /// </summary>
    private void okPreselectBar1_ApplyPreselect(object sender, EventArgs e)
    {
      this.okSearchBar1_GUIRefreshNeeded(sender, e);
    }

  }

}
