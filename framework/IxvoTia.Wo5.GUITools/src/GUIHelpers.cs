/*
 * Shared static helpers for WinForms screens that show business records ("Vorgang") in OKGrid
 * controls, plus small style, tab-order, plugin and access-right utilities. Grid helpers read rows
 * through the grid's binding source and rely on a grid row index also being an index into that
 * source. The "Bezug auf" methods fit together in a chain: GetVArtAndExistRechnungFromHistorie
 * supplies vArt and existRechnung, and CreateBezugAufContextMenu uses them to fill the grid's
 * context menu. That menu is filled only when checkPossibleContext accepts the current or selected
 * rows; getBezugAufIDs and ExistAlreadyVorgang then turn those rows into table keys, with -1
 * marking "none". Two queries read the history tables directly through DbManager.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Net.Mail;
using System.ComponentModel;

using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Shared;


namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// Stateless helper class; every member is static, so methods share nothing between calls
    /// except the controls, grids and database they are given.
    /// </summary>
    public static class GUIHelpers
    {
        #region Methods
        /// <summary>
        /// Returns false unconditionally, whatever process or designer host is running.
        /// </summary>
        public static bool IsDesignTime()
        {
            return false;
        }

        #region Context Methods
        // global BeginInit() for everything
        public static void FullContextBeginInit(Control Control)
        {
            // Recurses up the parent chain before calling BeginInit, so the Form gets BeginInit
            // first and each container below it follows, down to the given control. FindForm
            // returns a Form itself when called on it, which ends the recursion. The control must
            // sit on a Form, or the walk runs out of parents.
            Form frm = Control.FindForm();
            Control Parent = Control.Parent;

            if (frm != Control)
                FullContextBeginInit(Parent);

            // call InitEvents
            if (Control is ISupportInitialize)
                ((ISupportInitialize)Control).BeginInit();
        }

        /// <summary>
        /// Mirror image of FullContextBeginInit: EndInit runs on the given control first and then
        /// on each parent up to and including its Form, closing the scopes in reverse order of
        /// opening. Call it only after FullContextBeginInit on the same control.
        /// </summary>
        public static void FullContextEndInit(Control Control)
        {
            // call InitEvents
            if (Control is ISupportInitialize)
                ((ISupportInitialize)Control).EndInit();

            Form frm = Control.FindForm();
            Control Parent = Control.Parent;

            if (frm != Control)
                FullContextEndInit(Parent);
        }
        #endregion

        #region Modals
        /// <summary>
        /// Shows the wait cursor while the local loader creates the plugin named by CreationID with
        /// Params. If the result is not a MarshalByRefObject, nothing is shown and only the cursor
        /// is reset at the end. Otherwise the plugin opens modally inside a PluginContainer that
        /// the using block disposes on every exit. Any exception from OpenModal is swallowed;
        /// before that, a plugin that implements IFatalErrorDispose gets FatalErrorDispose called,
        /// and the method returns without rethrowing.
        /// </summary>
        public static void ShowModalPlugin(String CreationID, params object[] Params)
        {
            Cursor.Current = Cursors.WaitCursor;

            MarshalByRefObject loadedObject = Loader.GetLocalLoader().CreatePluginInstance(CreationID, Params) as MarshalByRefObject;
            if (loadedObject != null)
            {
                using (PluginContainer<IModalUIPlugin> Container = new PluginContainer<IModalUIPlugin>(loadedObject))
                {
                    try
                    {
                        // Reset before OpenModal, because the modal loop does not return until the
                        // dialog closes and the wait cursor would stay over it.
                        Cursor.Current = Cursors.Default;
                        // Über IModalUIPlugin, als das das Plugin aus seiner Domäne kommt (Monos Proxy lässt sich nur in
                        // dessen Schnittstellen wandeln, nicht in IModalDialogUIHandling).
                        Container.Plugin.OpenModal();
                        return;
                    }
                    catch
                    {
                        if (Container.Plugin is IFatalErrorDispose)
                            ((IFatalErrorDispose)Container.Plugin).FatalErrorDispose();
                        return;
                    }
                }
            }

            Cursor.Current = Cursors.Default;
        }
        #endregion




        #region TabStop
        /// <summary>
        /// Has the same signature as GoToNextControlInTabOrder, so that method can be passed
        /// wherever this delegate type is expected.
        /// </summary>
        public delegate void GoToNextControlInTabOrderDelegate(Control startControl, bool forwards);

        /// <summary>
        /// Nested interface with a settable next and previous Control; no member of this class
        /// reads it.
        /// </summary>
        public interface ICustomTabOrder
        {
            Control NextTabControl { get; set; }
            Control PreviousTabControl { get; set; }
        }

        /// <summary>
        /// Moves focus to the next (forwards) or previous control in the form's tab order. It works
        /// in terms of the native controls that TabControlTranslator finds inside Krypton wrappers.
        /// If GetNextControl runs past either end it wraps around to the first or last control. The
        /// form must hold at least one control whose translated form can be selected and has
        /// TabStop, or the loop keeps cycling.
        /// </summary>
        public static void GoToNextControlInTabOrder(Control startControl, bool forwards)
        {
            Control lastCtrl = startControl;
            Control activeCtrl = TabControlTranslator(startControl);
            Form frm = startControl.FindForm();
            // Forwards, the search starts from the inner control: starting from a wrapper would
            // step into its children and land on the same field again. Backwards, it starts from
            // the wrapper: starting from the inner control would usually return its parent
            // wrapper, which translates back to the same field.
            do
            {
                // track the "actual control" as well as the "translated control"
                lastCtrl = frm.GetNextControl(forwards ? activeCtrl : lastCtrl, forwards);
                // A null result means the end of the tab order was reached; GetNextControl(null,
                // ...) restarts at the first control when going forwards or the last one when
                // going backwards.
                if (lastCtrl == null)
                {
                    lastCtrl = frm.GetNextControl(null, forwards);
                }


                activeCtrl = TabControlTranslator(lastCtrl);
            }
            while (!activeCtrl.CanSelect || !activeCtrl.TabStop);

            activeCtrl.Select();
        }

        /// <summary>
        /// Extension method that maps the four Krypton wrapper controls to the native TextBox,
        /// ComboBox, NumericUpDown or RichTextBox they host. Those inner controls are the ones that
        /// actually take focus. Any other control, including null, is returned unchanged.
        /// </summary>
        public static Control TabControlTranslator(this Control ctrl)
        {
            if (ctrl is KryptonTextBox)
            {
                ctrl = ((KryptonTextBox)ctrl).TextBox;
            }
            else if (ctrl is KryptonComboBox)
            {
                ctrl = ((KryptonComboBox)ctrl).ComboBox;
            }
            else if (ctrl is KryptonNumericUpDown)
            {
                ctrl = ((KryptonNumericUpDown)ctrl).NumericUpDown;
            }
            else if (ctrl is KryptonRichTextBox)
            {
                ctrl = ((KryptonRichTextBox)ctrl).RichTextBox;
            }

            return ctrl;
        }
        #endregion

        #region Calculation
        /// <summary>
        /// Sums SourceColumn over the rows the grid currently shows. It walks the grid's DataView,
        /// so that view's RowFilter, Sort and RowStateFilter decide which rows count. The
        /// enumerator converts each SourceType value to decimal, and AddPositions adds them onto
        /// the zero start value. The binding source's list must be a DataView; the as-cast yields
        /// null for anything else.
        /// </summary>
        public static decimal CalculateColumnSum<SourceType>(this OKGrid DGV, DataColumn SourceColumn, bool IgnoreErrors) where SourceType : IConvertible
        {
            var myRelevantDataView = DGV.DataSource.List as System.Data.DataView;
            decimal summe = decimal.Zero;
            
            var calc = new Calculations.DataColumnValuesEnumerator<decimal, SourceType>(SourceColumn, myRelevantDataView);
            // Forwarded unchanged to the enumerator, which decides how conversion failures are
            // treated.
            calc.IgnoreErrors = IgnoreErrors;

            return Calculations.AddPositions(summe, calc);
        }

        /// <summary>
        /// Like the first overload, but narrows the rows with an extra Condition on top of whatever
        /// filter the grid already applies. The grid's own view is left untouched because the sum
        /// runs over a new DataView.
        /// </summary>
        public static decimal CalculateColumnSum<SourceType>(this OKGrid DGV, DataColumn SourceColumn, string Condition,  bool IgnoreErrors)
        {
            var defaultDataView = DGV.DataSource.List as System.Data.DataView;

            String FilterCondition;
            // Both parts are wrapped in parentheses so an OR inside either one cannot bind across
            // the AND. Example: RowFilter "Menge > 0" and Condition "Typ = 1 OR Typ = 2" give
            // "(Menge > 0) AND (Typ = 1 OR Typ = 2)".
            if (!string.IsNullOrEmpty(Condition))
            {
                if (!string.IsNullOrEmpty(defaultDataView.RowFilter))
                {
                    FilterCondition = string.Format("({0}) AND ({1})", defaultDataView.RowFilter, Condition);
                }
                else
                {
                    FilterCondition = Condition;
                }
            }
            else
            {
                FilterCondition = defaultDataView.RowFilter; // could be empty, thats fine
            }

            // Built on the same table with the same Sort and RowStateFilter as the grid's view, so
            // only the filter differs. Deleted or otherwise hidden row states are treated exactly
            // as the grid treats them.
            var FilteredView = new System.Data.DataView(defaultDataView.Table, FilterCondition, defaultDataView.Sort, defaultDataView.RowStateFilter);
            decimal summe = decimal.Zero;
            
            var calc = new Calculations.DataColumnValuesEnumerator<decimal, SourceType>(SourceColumn, FilteredView);
            calc.IgnoreErrors = IgnoreErrors;

            return Calculations.AddPositions(summe, calc);
        }

        /// <summary>
        /// Sums SourceColumn over the selected grid rows only, ignoring the view's other rows. It
        /// throws InvalidCastException when the binding source's list is not a DataView.
        /// </summary>
        public static decimal CaluculateColumnSum_SelectedRows<SourceType>(this OKGrid DGV, DataColumn SourceColumn, bool IgnoreErrors) where SourceType : IConvertible
        {

            OKBindingSource dataSource = DGV.DataSource;
            if (!(dataSource.List is System.Data.DataView))
            {
                throw (new InvalidCastException("Datenquelle muss DataView sein!"));
            }

            // Sized to the selected row count, and filled by walking the selection in ascending
            // row index. Each grid row index is used directly as an index into the binding source.
            DataRowView[] drv = new DataRowView[DGV.Rows.GetRowCount(DataGridViewElementStates.Selected)];
            int i = 0;
            for (int rowindex = DGV.Rows.GetFirstRow(DataGridViewElementStates.Selected); rowindex >= 0; rowindex = DGV.Rows.GetNextRow(rowindex, DataGridViewElementStates.Selected))
            {
                drv[i++] = (DataRowView)dataSource[rowindex];
            }

            decimal summe = decimal.Zero;
            
            var calc = new Calculations.DataColumnValuesEnumerator<decimal, SourceType>(SourceColumn, drv);
            calc.IgnoreErrors = IgnoreErrors;

            return Calculations.AddPositions(summe, calc);
        }
        #endregion

        #region Bezug auf
        /// <summary>
        /// Identifies the "Bezug auf" menu actions. CreateBezugAufContextMenu passes each value to
        /// CMCHelper.CreateItem together with the FromContext handler; that method uses only the
        /// first ten members.
        /// </summary>
        public enum BezugAuf_LCMI
        {
            Netto_OpenCreate,
            Netto_Print,
            NettoSammel_OpenCreate,
            NettoSammel_Print,
            Brutto_OpenCreate,
            Brutto_Print,
            BruttoSammel_OpenCreate,
            BruttoSammel_Print,
            Lieferschein_OpenCreate,
            Lieferschein_Print,
            // Folgevorgänge aus einem Angebot oder einem anderen Vorgang (Kontextmenü der Adressen)
            AB_Netto_VonAngebot,
            AB_Netto_VonVorgang,
            AB_Brutto_VonAngebot,
            AB_Brutto_VonVorgang,
            NeuRechnungNettoVonAngebot,
            NeuRechnungNettoVonVorgang,
            NeuRechnungBruttoVonAngebot,
            NeuRechnungBruttoVonVorgang,
            NeuLieferscheinVonAngebot,
            NeuLieferscheinVonVorgang,
        }

        /// <summary>
        /// Net/gross kind of a history. neutral (0) is the default when no history or no deciding
        /// record type is found, and it makes the context menu offer both net and gross entries.
        /// </summary>
        public enum VArt
        {
            neutral = 0,
            netto = 1,
            brutto = 2
        }

        /// <summary>
        /// Reads every record of history HistorieID and derives two values from their types. vArt
        /// comes from the last row whose type appears in the switch; rows with other types, such as
        /// delivery notes, leave it as it was. existRechnung becomes true once any NettoRechnung or
        /// Rechnung row is seen and is never reset. Example: rows Lieferschein, NettoRechnung give
        /// netto and true; rows Lieferschein, Teilrechnung give brutto and false.
        /// </summary>
        public static void GetVArtAndExistRechnungFromHistorie(int HistorieID, out VArt vArt, out bool existRechnung)
        {
            vArt = VArt.neutral;
            existRechnung = false;

            // IDs below 1 cannot be a stored history, so the defaults neutral/false are returned
            // without opening a database connection.
            if (HistorieID < 1)
                return;

            var dt = new System.Data.DataTable("HistorieCheck");
            int vTyp = -1;
            // Joins each history through its detail rows to the records it contains, giving one
            // row per record with that record's type.
            string sqlCheck = "SELECT TVorgangHistorie.VorgangHistorieID, TVorgang.VorgangTyp_FixedChoiceID FROM (TVorgangHistorie INNER JOIN TVorgangHistorieDetail ON TVorgangHistorie.VorgangHistorieID = TVorgangHistorieDetail.VorgangHistorieID) INNER JOIN TVorgang ON TVorgangHistorieDetail.VorgangID = TVorgang.VorgangID WHERE TVorgangHistorie.VorgangHistorieID = " + HistorieID.ToString();

            using (IDbAccessHelpers dbCore = DbManager.CreateMainDbAccess("GUIH_GVArt"))
            {
                dbCore.FillTable(dt, sqlCheck);

                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // The direct cast needs VorgangTyp_FixedChoiceID to hold a non-null int in
                        // every row.
                        vTyp = (int)dt.Rows[i]["VorgangTyp_FixedChoiceID"];
                        switch (vTyp)
                        {
                            case (int)VorgangTyp_FixedChoice.NettoRechnung:
                                vArt = VArt.netto;
                                existRechnung = true;
                                break;

                            case (int)VorgangTyp_FixedChoice.Auftragsbestaetigung:
                            case (int)VorgangTyp_FixedChoice.Bestellung:
                            case (int)VorgangTyp_FixedChoice.Bestelleingang:
                            case (int)VorgangTyp_FixedChoice.Gutschriftsanzeige:
                            case (int)VorgangTyp_FixedChoice.Schlussrechnung:
                                vArt = VArt.netto;
                                break;
                            case (int)VorgangTyp_FixedChoice.Rechnung:
                                vArt = VArt.brutto;
                                existRechnung = true;
                                break;
                            case (int)VorgangTyp_FixedChoice.Abschlagsrechnung:
                            case (int)VorgangTyp_FixedChoice.Teilrechnung:
                            case (int)VorgangTyp_FixedChoice.Zwischenrechnung:
                            case (int)VorgangTyp_FixedChoice.Abschlussrechnung:
                            case (int)VorgangTyp_FixedChoice.Gutschrift:
                                vArt = VArt.brutto;
                                break;
                        }
                    }
                }
            }
        }

        

        /// <summary>
        /// Decides whether the "Bezug auf" entries may be offered for the current row
        /// (testOnlyCurrentRow) or for all selected rows. It returns true only when every checked
        /// row has type vorgangTyp, all rows share one history ID or none of them has one, and all
        /// rows share one foreign person ID. The three column arguments are keys into the mapping
        /// dictionary of the attached DataTable, not necessarily column names; a missing key throws
        /// KeyNotFoundException. Throws InvalidCastException when the grid's list is not a
        /// DataView.
        /// </summary>
        public static bool checkPossibleContext(bool testOnlyCurrentRow, int vorgangTyp, OKGrid dgv, string colVorgangHistorieID, string colVorgangTyp, string colPersonID_Fremd)
        {
            var dataSource = dgv.DataSource;
            if (!(dataSource.List is System.Data.DataView))
            {
                throw (new InvalidCastException("Datenquelle muss DataView sein!"));
            }

            // One row in current-row mode, otherwise as many slots as there are selected rows.
            int rc = 1;
            if (!testOnlyCurrentRow)
                rc = dgv.Rows.GetRowCount(DataGridViewElementStates.Selected);

            // get initialized columns
            System.Data.DataTable dt = DataTableInBindingSourceTools.GetAttachedDataTable(dgv.DataSource);
            System.Data.DataColumn VorgangHChk_DC_VorgangHistorieID;
            System.Data.DataColumn VorgangHChk_DC_VorgangTyp;
            System.Data.DataColumn VorgangHChk_DC_PersonID_Fremd;
            // An empty or missing table means there is nothing to act on, so the check fails
            // before any columns are resolved.
            if (dt != null && dt.Rows.Count > 0)
            {
                System.Collections.Generic.Dictionary<string, System.Data.DataColumn> colMapping = (System.Collections.Generic.Dictionary<string, System.Data.DataColumn>)DataColumnParser.GetMappingDictionary(dt);

                VorgangHChk_DC_VorgangHistorieID = colMapping[colVorgangHistorieID];
                VorgangHChk_DC_VorgangTyp = colMapping[colVorgangTyp];
                VorgangHChk_DC_PersonID_Fremd = colMapping[colPersonID_Fremd];
            }
            else
            {
                return false;
            }

            

            // In current-row mode the grid must have a CurrentRow; in selection mode the slots are
            // filled in ascending row index.
            DataRowView[] dataRows = new DataRowView[rc];
            if (!testOnlyCurrentRow)
            {
                for (int rowindex = dgv.Rows.GetFirstRow(DataGridViewElementStates.Selected), i = 0; rowindex >= 0; rowindex = dgv.Rows.GetNextRow(rowindex, DataGridViewElementStates.Selected))
                {
                    dataRows[i++] = (DataRowView)dataSource[rowindex];
                }
            }
            else
            {
                dataRows[0] = (DataRowView)dataSource[dgv.CurrentRow.Index];
            }

            // -1 means "no value seen yet" for both trackers. For the history tracker, -2 means
            // "rows so far had no history". Example: histories 7, 7 pass; histories 7 and none
            // fail at the second row.
            int lastPersonFremdID = -1;
            int lastVorgangHistorieID = -1;
            int curID = 0;

            for (int i = 0; i < dataRows.Length; i++)
            {
                if (dataRows[i][VorgangHChk_DC_VorgangHistorieID.ColumnName] is System.Int32)
                {
                    curID = (int)dataRows[i][VorgangHChk_DC_VorgangHistorieID.ColumnName];
                    if (lastVorgangHistorieID == -1)
                    {
                        lastVorgangHistorieID = curID;
                    }
                    else
                    {
                        if (lastVorgangHistorieID != curID)
                            return false;
                        lastVorgangHistorieID = curID;
                    }
                }
                else
                {
                    // A row without a history after one that had a history breaks the rule. The
                    // marker -2 makes a later row with a history break it as well.
                    if (lastVorgangHistorieID != -1 && lastVorgangHistorieID != -2)
                        return false;
                    lastVorgangHistorieID = -2;
                }

                // The type column must hold an int; a null there makes the cast throw instead of
                // returning false.
                if ((int)dataRows[i][VorgangHChk_DC_VorgangTyp.ColumnName] != vorgangTyp)
                    return false;

                if (dataRows[i][VorgangHChk_DC_PersonID_Fremd.ColumnName] is System.Int32)
                {
                    curID = (int)dataRows[i][VorgangHChk_DC_PersonID_Fremd.ColumnName];
                    if (lastPersonFremdID == -1)
                    {
                        lastPersonFremdID = curID;
                    }
                    else
                    {
                        if (lastPersonFremdID != curID)
                            return false;
                        lastPersonFremdID = curID;
                    }
                }
                else
                {
                    // A row without a person fails the check as soon as it is reached, unless an
                    // earlier row held person ID 0. This includes the case where it is the first
                    // row.
                    if (lastPersonFremdID == -1)
                    {
                        lastPersonFremdID = 0;
                        return false;
                    }
                    else if (lastPersonFremdID != 0)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Get the Value for "Bezug auf" IDs
        /// </summary>
        public static void getBezugAufIDs(bool testOnlyCurrentRow, OKGrid dgv, string colVorgangID, string colVorgangHistorieID, string colPersonID_Fremd, out TableKey RelatedID, out TypedTableTypedKey<TVorgang, int>[] BezugAuf_ImportIDs, out TypedTableTypedKey<TVorgangHistorie, int> BezugAuf_History)
        {
            // Collects the keys needed to create or open a follow-up record, using the same row
            // gathering as checkPossibleContext. Person and history come only from the first
            // gathered row, while BezugAuf_ImportIDs gets one TVorgang key per row in selection
            // order. Callers that ran checkPossibleContext first already know all rows share that
            // person and history. The attached table must contain rows, or the column variables
            // stay null and the first column access fails.
            var dataSource = dgv.DataSource;
            if (!(dataSource.List is System.Data.DataView))
            {
                throw (new InvalidCastException("Datenquelle muss DataView sein!"));
            }

            int rc = 1;
            if (!testOnlyCurrentRow)
                rc = dgv.Rows.GetRowCount(DataGridViewElementStates.Selected);

            // Initialised before the table check so every out parameter has a value on each path
            // the method completes.
            RelatedID = null;
            BezugAuf_ImportIDs = new TypedTableTypedKey<TVorgang, int>[rc];
            BezugAuf_History = null;
            System.Data.DataTable dt;
            System.Data.DataColumn BezugAufColumn_VorgangID = null;
            System.Data.DataColumn BezugAufColumn_VorgangHID = null;
            System.Data.DataColumn BezugAufColumn_Person_Fremd = null;

            dt = DataTableInBindingSourceTools.GetAttachedDataTable(dgv.DataSource);
            if (dt != null && dt.Rows.Count > 0)
            {
                System.Collections.Generic.Dictionary<string, System.Data.DataColumn> cMapping = (System.Collections.Generic.Dictionary<string, System.Data.DataColumn>)DataColumnParser.GetMappingDictionary(dt);
                BezugAufColumn_VorgangID = cMapping[colVorgangID];
                BezugAufColumn_VorgangHID = cMapping[colVorgangHistorieID];
                BezugAufColumn_Person_Fremd = cMapping[colPersonID_Fremd];
            }

            // Same rule as in checkPossibleContext: current-row mode needs a CurrentRow, and
            // selection mode fills slots in ascending row index.
            DataRowView[] dataRows = new DataRowView[rc];
            if (!testOnlyCurrentRow)
            {
                for (int rowindex = dgv.Rows.GetFirstRow(DataGridViewElementStates.Selected), i = 0; rowindex >= 0; rowindex = dgv.Rows.GetNextRow(rowindex, DataGridViewElementStates.Selected))
                {
                    dataRows[i++] = (DataRowView)dataSource[rowindex];
                }
            }
            else
            {
                dataRows[0] = (DataRowView)dataSource[dgv.CurrentRow.Index];
            }

            // IDs da
            object tmpP = null;
            object tmpH = null;
            object tmpV = null;
            for (int i = 0; i < dataRows.Length; i++)
            {
                // Wir erlauben vorerst Mehrfachvorgabe, das ist recht einfach was Tracking angeht
                // solange wir keine Mischung aus Vorgangshistorie- und "Vorgang direkt"-Referenz haben. Ein- und Auslesen ist unaufwaending.
                if (i == 0)
                {
                    // A DBNull or null person leaves RelatedID null. Otherwise the created key is
                    // cast to TypedTableTypedKey<TPerson, int>, and that cast yields null if the
                    // creator returns another key type.
                    tmpP = dataRows[i][BezugAufColumn_Person_Fremd.ColumnName];
                    if (tmpP != null && !(tmpP is System.DBNull))
                    {
                        RelatedID = TableKeyCreator.CreateTypedTableKey(typeof(TPerson), tmpP) as TypedTableTypedKey<TPerson, int>;
                    }
                    else
                    {
                        RelatedID = null;
                    }
                }

                // A missing history still produces a key, with the value -1; ExistAlreadyVorgang
                // treats that value as "no history" and skips its query.
                if (i == 0)
                {
                    tmpH = dataRows[i][BezugAufColumn_VorgangHID.ColumnName];
                    BezugAuf_History = TableKeyCreator.CreateTypedTableKey(typeof(TVorgangHistorie), tmpH is System.Int32 ? (int)tmpH : -1) as TypedTableTypedKey<TVorgangHistorie, int>;
                }

                // The record ID is cast directly, so every gathered row must carry an int record
                // ID.
                tmpV = dataRows[i][BezugAufColumn_VorgangID.ColumnName];
                BezugAuf_ImportIDs[i] = TableKeyCreator.CreateTypedTableKey(typeof(TVorgang), (int)tmpV) as TypedTableTypedKey<TVorgang, int>;
            }
        }

        

        /// <summary>
        /// Right-click handler body that rebuilds the grid's context menu with "Bezug auf" entries.
        /// Which entries appear depends on the grid's record type, the selection, vArt and whether
        /// an invoice already exists. FromContext is attached to every action entry, and the
        /// entry's BezugAuf_LCMI value distinguishes them. Clicks with other buttons do nothing.
        /// </summary>
        public static void CreateBezugAufContextMenu(object sender, MouseEventArgs e, OKGrid dgv, VArt vArt, bool existRechnung, ref ContextMenuCreationHelper CMCHelper, EventHandler FromContext)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Without the Execute right on AuftragBearbeiten the method returns before
                // clearing, so the menu keeps whatever entries it already had.
                if (!UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.AuftragBearbeiten, UserAccessRights.Right.Execute))
                {
                    return;
                }

                // Setup the context menu entries
                int vorgangTyp = -1;
                // Cleared even when no data is available or the record type has no entries,
                // leaving an empty menu in those cases.
                dgv.KitContextMenuItems.Items.Clear();

                if (DataTableInBindingSourceTools.DataAvailable(dgv.DataSource))
                {
                    vorgangTyp = DataTableInBindingSourceTools.GetGenericTyp_FixedChoiceID<TVorgangTyp_FixedChoice>(dgv);

                    // Mapping keys that checkPossibleContext resolves through the attached table's
                    // column mapping.
                    String colVorgangHistorieID = "VorgangHistorie";
                    String colVorgangTyp = "VorgangTyp";
                    String colPersonID_Fremd = "Person(Fremd)";


                    switch (vorgangTyp)
                    {
                        // Delivery notes only get invoice entries while no invoice exists yet
                        // (existRechnung false). With more than one selected row, the entries are
                        // for a collective invoice over all selected notes. Otherwise they are for
                        // a single invoice for the current row; this also covers the case of no
                        // selection.
                        case (int)VorgangTyp_FixedChoice.Lieferschein:
                            {
                                if (!existRechnung)
                                {
                                    int rc = dgv.Rows.GetRowCount(DataGridViewElementStates.Selected);
                                    if (rc > 1)
                                    {
                                        if (checkPossibleContext(false, vorgangTyp, dgv, colVorgangHistorieID, colVorgangTyp, colPersonID_Fremd))
                                        {
                                            dgv.KitContextMenuItems.Items.Add(CMCHelper.CreateMenuHeading("Zu den ausgewählten Lieferscheinen"));

                                            // netto shows only net entries and brutto only gross
                                            // entries, while neutral shows both groups. The inner
                                            // test is true only for neutral, so the separator
                                            // appears only when both groups follow. Example:
                                            // neutral with three matching notes yields a heading,
                                            // two net items, a separator and two gross items.
                                            if (vArt == VArt.netto || vArt == VArt.neutral)
                                            {
                                                dgv.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("Netto Sammelrechnung erzeugen bzw. öffnen", GUIHelpers.BezugAuf_LCMI.NettoSammel_OpenCreate, FromContext));
                                                dgv.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("Netto Sammelrechnung drucken", GUIHelpers.BezugAuf_LCMI.NettoSammel_Print, FromContext));

                                                if (vArt == VArt.brutto || vArt == VArt.neutral)
                                                {
                                                    dgv.KitContextMenuItems.Items.Add(CMCHelper.CreateSeparator());
                                                }
                                            }

                                            if (vArt == VArt.brutto || vArt == VArt.neutral)
                                            {
                                                dgv.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("Brutto Sammelrechnung erzeugen bzw. öffnen", GUIHelpers.BezugAuf_LCMI.BruttoSammel_OpenCreate, FromContext));
                                                dgv.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("Brutto Sammelrechnung drucken", GUIHelpers.BezugAuf_LCMI.BruttoSammel_Print, FromContext));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Current-row mode: only the row under the grid's
                                        // CurrentRow is checked, not the selection.
                                        if (checkPossibleContext(true, vorgangTyp, dgv, colVorgangHistorieID, colVorgangTyp, colPersonID_Fremd))
                                        {
                                            dgv.KitContextMenuItems.Items.Add(CMCHelper.CreateMenuHeading("Zu dem ausgewählten Lieferschein"));

                                            if (vArt == VArt.netto || vArt == VArt.neutral)
                                            {
                                                dgv.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("Netto Rechnung erzeugen bzw. öffnen", GUIHelpers.BezugAuf_LCMI.Netto_OpenCreate, FromContext));
                                                dgv.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("Netto Rechnung drucken", GUIHelpers.BezugAuf_LCMI.Netto_Print, FromContext));

                                                if (vArt == VArt.brutto || vArt == VArt.neutral)
                                                {
                                                    dgv.KitContextMenuItems.Items.Add(CMCHelper.CreateSeparator());
                                                }
                                            }

                                            if (vArt == VArt.brutto || vArt == VArt.neutral)
                                            {
                                                dgv.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("Brutto Rechnung erzeugen bzw. öffnen", GUIHelpers.BezugAuf_LCMI.Brutto_OpenCreate, FromContext));
                                                dgv.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("Brutto Rechnung drucken", GUIHelpers.BezugAuf_LCMI.Brutto_Print, FromContext));
                                            }
                                        }
                                    }
                                }
                            }
                            break;

                        // Net and gross invoices offer delivery-note entries for the current row.
                        // Any other record type leaves the menu empty.
                        case (int)VorgangTyp_FixedChoice.NettoRechnung:
                        case (int)VorgangTyp_FixedChoice.Rechnung:
                            {
                                if (checkPossibleContext(true, vorgangTyp, dgv, colVorgangHistorieID, colVorgangTyp, colPersonID_Fremd))
                                {
                                    dgv.KitContextMenuItems.Items.Add(CMCHelper.CreateMenuHeading("Zu der ausgewählten Rechnung"));

                                    dgv.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("Lieferschein erzeugen bzw. öffnen", GUIHelpers.BezugAuf_LCMI.Lieferschein_OpenCreate, FromContext));
                                    dgv.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("Lieferschein drucken", GUIHelpers.BezugAuf_LCMI.Lieferschein_Print, FromContext));
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the VorgangHistorieID of the binding source's current row, or -1 in any of these
        /// cases: no binding source, no position, a current item that is not a DataRowView, or a
        /// value that is not an int such as DBNull. Unlike the mapped lookups above, it reads the
        /// literal column name "VorgangHistorieID".
        /// </summary>
        public static int GetVorgangHistorieID(OKGrid dgv)
        {
            int VorgangHistorieID = -1;

            OKBindingSource dataSource = dgv.DataSource;
            if (dataSource == null || dataSource.Position < 0)
            {
                return VorgangHistorieID;
            }

            DataRowView drv = dataSource.Current as DataRowView;
            if (drv == null)
            {
                return VorgangHistorieID;
            }

            // drv is already known to be non-null here; the is-test is what turns DBNull into the
            // -1 result.
            if (drv != null && drv["VorgangHistorieID"] is System.Int32)
            {
                VorgangHistorieID = (int)(drv["VorgangHistorieID"]);
            }

            return VorgangHistorieID;
        }

        /// <summary>
        /// Looks up an existing record in history BezugAuf_History so a menu action can open it
        /// instead of creating a new one. ConfigIDFragment "Lieferschein" selects the delivery
        /// note; any other value selects the net or gross invoice. PKey always receives a TVorgang
        /// key, holding -1 when there is no history or no record of the wanted kind. Example: a
        /// history with Lieferschein 17 and Rechnung 23 gives 17 for "Lieferschein" and 23
        /// otherwise.
        /// </summary>
        public static void ExistAlreadyVorgang(string ConfigIDFragment, TypedTableTypedKey<TVorgangHistorie, int> BezugAuf_History, out TypedTableTypedKey<TVorgang, int> PKey)
        {
            // -1 is the key value getBezugAufIDs stores when the first row had no history.
            if (BezugAuf_History == null || (int)BezugAuf_History.Key == -1)
            {
                PKey = TableKeyCreator.CreateTypedTableKey(typeof(TVorgang), -1) as TypedTableTypedKey<TVorgang, int>;
                return;
            }

            string sqlCheck = "SELECT TVorgang.VorgangTyp_FixedChoiceID, TVorgangHistorieDetail.VorgangID, TVorgangHistorie.VorgangHistorieID FROM "
                            + "TVorgangHistorie INNER JOIN (TVorgangHistorieDetail INNER JOIN TVorgang ON TVorgangHistorieDetail.VorgangID = TVorgang.VorgangID) "
                            + "ON TVorgangHistorie.VorgangHistorieID = TVorgangHistorieDetail.VorgangHistorieID "
                            + "WHERE TVorgangHistorie.VorgangHistorieID = " + ((int)(BezugAuf_History.Key)).ToString();
            int backUpID = -1;
            int VorgangID = -1;
            System.Data.DataTable dt = new System.Data.DataTable("temp");
            using (IDbAccessHelpers dbCore = DbManager.CreateMainDbAccess("GUIH_AlrdyVg"))
            {
                dbCore.FillTable(dt, sqlCheck);

                if (dt != null && dt.Rows.Count > 0)
                {
                    // When several records of the same kind exist, the last row returned wins.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        switch ((int)dt.Rows[i]["VorgangTyp_FixedChoiceID"])
                        {
                            case (int)VorgangTyp_FixedChoice.Lieferschein:
                                VorgangID = (int)dt.Rows[i]["VorgangID"];
                                break;

                            case (int)VorgangTyp_FixedChoice.NettoRechnung:
                            case (int)VorgangTyp_FixedChoice.Rechnung:
                                backUpID = (int)dt.Rows[i]["VorgangID"];
                                break;
                        }
                    }
                }
            }

            // obj always holds a boxed int here, so the is-test always passes and -1 comes from
            // the initial values when nothing matched.
            object obj = null;
            if (ConfigIDFragment == "Lieferschein")
            {
                obj = VorgangID;
            }
            else
            {
                obj = backUpID;
            }
            PKey = TableKeyCreator.CreateTypedTableKey(typeof(TVorgang), obj is System.Int32 ? (int)obj : -1) as TypedTableTypedKey<TVorgang, int>;
        }

        #endregion

        #region Style

        #region TextBox
        /// <summary>
        /// Extension overload that applies the read-only info style (ReadOnly true).
        /// </summary>
        public static void SetInputControlInfoStyle(this OKTextboxLight Ctrl, Color BackColor, Color ForeColor)
        {
            SetInputControlInfoStyle(Ctrl, BackColor, ForeColor, true);
        }

        /// <summary>
        /// Gives the normal, active and disabled states the same background, so a focused or
        /// disabled field looks the same as an idle one. Only the normal state gets ForeColor.
        /// </summary>
        public static void SetInputControlInfoStyle(this OKTextboxLight Ctrl, Color BackColor, Color ForeColor, bool ReadOnly)
        {
            Ctrl.StateNormal.Back.Color1 = BackColor;
            Ctrl.StateNormal.Content.Color1 = ForeColor;
            Ctrl.StateActive.Back.Color1 = BackColor;
            Ctrl.StateDisabled.Back.Color1 = BackColor;
            // Kept enabled and locked through ReadOnly instead, so the disabled look is not what
            // marks an info field.
            Ctrl.Enabled = true;
            Ctrl.ReadOnly = ReadOnly;
            // Read-only fields drop out of tab navigation, while editable ones join it;
            // GoToNextControlInTabOrder relies on this flag too.
            Ctrl.TabStop = !ReadOnly;
        }
        #endregion

        #region TextBox
        /// <summary>
        /// Same two-argument shortcut for OKTextbox, defaulting to read-only.
        /// </summary>
        public static void SetInputControlInfoStyle(OKTextbox Ctrl, Color BackColor, Color ForeColor)
        {
            SetInputControlInfoStyle(Ctrl, BackColor, ForeColor, true);
        }

        /// <summary>
        /// Same steps as the OKTextboxLight variant, for OKTextbox.
        /// </summary>
        public static void SetInputControlInfoStyle(OKTextbox Ctrl, Color BackColor, Color ForeColor, bool ReadOnly)
        {
            Ctrl.StateNormal.Back.Color1 = BackColor;
            Ctrl.StateNormal.Content.Color1 = ForeColor;
            Ctrl.StateActive.Back.Color1 = BackColor;
            Ctrl.StateDisabled.Back.Color1 = BackColor;
            Ctrl.Enabled = true;
            Ctrl.ReadOnly = ReadOnly;
            Ctrl.TabStop = !ReadOnly;
        }
        #endregion

        #region FormatBox
        /// <summary>
        /// Two-argument shortcut for OKFormatBox, defaulting to read-only.
        /// </summary>
        public static void SetInputControlInfoStyle(OKFormatBox Ctrl, Color BackColor, Color ForeColor)
        {
            SetInputControlInfoStyle(Ctrl, BackColor, ForeColor, true);
        }

        /// <summary>
        /// Same colour, Enabled, ReadOnly and TabStop steps as the text box variants.
        /// </summary>
        public static void SetInputControlInfoStyle(OKFormatBox Ctrl, Color BackColor, Color ForeColor, bool ReadOnly)
        {
            Ctrl.StateNormal.Back.Color1 = BackColor;
            Ctrl.StateNormal.Content.Color1 = ForeColor;
            Ctrl.StateActive.Back.Color1 = BackColor;
            Ctrl.StateDisabled.Back.Color1 = BackColor;
            Ctrl.Enabled = true;
            Ctrl.ReadOnly = ReadOnly;
            Ctrl.TabStop = !ReadOnly;
        }
        #endregion

        #region DateBox
        /// <summary>
        /// Two-argument shortcut for OKDateBox, defaulting to read-only.
        /// </summary>
        public static void SetInputControlInfoStyle(OKDateBox Ctrl, Color BackColor, Color ForeColor)
        {
            SetInputControlInfoStyle(Ctrl, BackColor, ForeColor, true);
        }

        /// <summary>
        /// Like the text box variants, with one extra step that also switches the first button
        /// spec.
        /// </summary>
        public static void SetInputControlInfoStyle(OKDateBox Ctrl, Color BackColor, Color ForeColor, bool ReadOnly)
        {
            Ctrl.StateNormal.Back.Color1 = BackColor;
            Ctrl.StateNormal.Content.Color1 = ForeColor;
            Ctrl.StateActive.Back.Color1 = BackColor;
            Ctrl.StateDisabled.Back.Color1 = BackColor;
            Ctrl.Enabled = true;
            Ctrl.ReadOnly = ReadOnly;
            Ctrl.TabStop = !ReadOnly;
            // Index 0 must exist, so the date box needs at least one button spec. That button is
            // disabled while read-only, so the date cannot be changed through it either.
            Ctrl.ButtonSpecs[0].Enabled = ReadOnly ? ButtonEnabled.False : ButtonEnabled.True;
        }
        #endregion

        #region AutoCompleteBox
        /// <summary>
        /// Two-argument shortcut for OKAutoCompleteBox, defaulting to read-only.
        /// </summary>
        public static void SetInputControlInfoStyle(OKAutoCompleteBox Ctrl, Color BackColor, Color ForeColor)
        {
            SetInputControlInfoStyle(Ctrl, BackColor, ForeColor, true);
        }

        /// <summary>
        /// Same colour, Enabled, ReadOnly and TabStop steps as the text box variants.
        /// </summary>
        public static void SetInputControlInfoStyle(OKAutoCompleteBox Ctrl, Color BackColor, Color ForeColor, bool ReadOnly)
        {
            Ctrl.StateNormal.Back.Color1 = BackColor;
            Ctrl.StateNormal.Content.Color1 = ForeColor;
            Ctrl.StateActive.Back.Color1 = BackColor;
            Ctrl.StateDisabled.Back.Color1 = BackColor;
            Ctrl.Enabled = true;
            Ctrl.ReadOnly = ReadOnly;
            Ctrl.TabStop = !ReadOnly;
        }
        #endregion

        #region NumericUpDown
        /// <summary>
        /// Two-argument shortcut for OKNumericUpDown, defaulting to read-only.
        /// </summary>
        public static void SetInputControlInfoStyle(OKNumericUpDown Ctrl, Color BackColor, Color ForeColor)
        {
            SetInputControlInfoStyle(Ctrl, BackColor, ForeColor, true);
        }

        /// <summary>
        /// Same colour, Enabled, ReadOnly and TabStop steps as the text box variants.
        /// </summary>
        public static void SetInputControlInfoStyle(OKNumericUpDown Ctrl, Color BackColor, Color ForeColor, bool ReadOnly)
        {
            Ctrl.StateNormal.Back.Color1 = BackColor;
            Ctrl.StateNormal.Content.Color1 = ForeColor;
            Ctrl.StateActive.Back.Color1 = BackColor;
            Ctrl.StateDisabled.Back.Color1 = BackColor;
            Ctrl.Enabled = true;
            Ctrl.ReadOnly = ReadOnly;
            Ctrl.TabStop = !ReadOnly;
        }
        #endregion

        #region Combobox
        /// <summary>
        /// Two-argument shortcut for OKCombobox, defaulting to read-only.
        /// </summary>
        public static void SetInputControlInfoStyle(OKCombobox Ctrl, Color BackColor, Color ForeColor)
        {
            SetInputControlInfoStyle(Ctrl, BackColor, ForeColor, true);
        }

        /// <summary>
        /// The combo box has no ReadOnly flag here, so read-only is done by disabling it. The
        /// disabled state therefore also gets ForeColor, because that is the state an info field
        /// shows in.
        /// </summary>
        public static void SetInputControlInfoStyle(OKCombobox Ctrl, Color BackColor, Color ForeColor, bool ReadOnly)
        {
            Ctrl.StateNormal.ComboBox.Back.Color1 = BackColor;
            Ctrl.StateNormal.ComboBox.Content.Color1 = ForeColor;
            Ctrl.StateActive.ComboBox.Back.Color1 = BackColor;
            Ctrl.StateDisabled.ComboBox.Back.Color1 = BackColor;
            Ctrl.StateDisabled.ComboBox.Content.Color1 = ForeColor;
            Ctrl.TabStop = !ReadOnly;
            Ctrl.Enabled = !ReadOnly;
        }
        #endregion

        #region CheckListBox
        /// <summary>
        /// Two-argument shortcut for OKCheckListBox, defaulting to read-only.
        /// </summary>
        public static void SetInputControlInfoStyle(OKCheckListBox Ctrl, Color BackColor, Color ForeColor)
        {
            SetInputControlInfoStyle(Ctrl, BackColor, ForeColor, true);
        }

        /// <summary>
        /// Like the combo box, read-only means disabled, so the disabled item text receives
        /// ForeColor as well as the normal state.
        /// </summary>
        public static void SetInputControlInfoStyle(OKCheckListBox Ctrl, Color BackColor, Color ForeColor, bool ReadOnly)
        {
            Ctrl.StateNormal.Back.Color1 = BackColor;
            Ctrl.StateNormal.Item.Content.ShortText.Color1 = ForeColor;
            Ctrl.StateActive.Back.Color1 = BackColor;
            Ctrl.StateDisabled.Back.Color1 = BackColor;
            Ctrl.StateDisabled.Item.Content.ShortText.Color1 = ForeColor;
            Ctrl.TabStop = !ReadOnly;
            Ctrl.Enabled = !ReadOnly;
        }
        #endregion

        #region DataGridView
        /// <summary>
        /// Extension overload that applies the read-only info style to a grid; it leaves
        /// AllowUserToDeleteRows unchanged because the optional flag defaults to false.
        /// </summary>
        public static void SetInputControlInfoStyle(this OKGrid Ctrl, Color BackColor, Color ForeColor)
        {
            SetInputControlInfoStyle(Ctrl, BackColor, ForeColor, true);
        }

        /// <summary>
        /// Colours only the normal data cells, so headers and selection keep their look. Read-only
        /// also turns off the new-row line, and turns off row deletion only when
        /// modifyAllowUserToDeleteRows is true.
        /// </summary>
        public static void SetInputControlInfoStyle(this OKGrid Ctrl, Color BackColor, Color ForeColor, bool ReadOnly, Boolean modifyAllowUserToDeleteRows=false)
        {
            Ctrl.StateNormal.DataCell.Back.Color1 = BackColor;
            Ctrl.StateNormal.DataCell.Content.Color1 = ForeColor;
            Ctrl.ReadOnly = ReadOnly;
            Ctrl.AllowUserToAddRows = !ReadOnly;
            if (modifyAllowUserToDeleteRows)
            {
                Ctrl.AllowUserToDeleteRows = !ReadOnly;
            }
            Ctrl.TabStop = !ReadOnly;
        }

        /// <summary>
        /// Reads back the three values the grid overloads set, so a caller can save them and
        /// restore them later with SetInputControlInfoStyle.
        /// </summary>
        public static void GetInputControlStyleParameters(this OKGrid Ctrl, out Color BackColor, out Color ForeColor, out bool ReadOnly)
        {
            BackColor = Ctrl.StateNormal.DataCell.Back.Color1;
            ForeColor = Ctrl.StateNormal.DataCell.Content.Color1;
            ReadOnly = Ctrl.ReadOnly;
        }
        #endregion
        #endregion

        #region Data Handling
        /// <summary>
        /// True when MailAddress can parse the text, which includes the "Name &lt;address&gt;"
        /// form. Null, empty or malformed input makes the constructor throw, and every exception
        /// maps to false.
        /// </summary>
        public static Boolean IsEmailValid(this string EMail)
        {
            try
            {
                MailAddress m = new MailAddress(EMail);
                return true;
            }
            catch
            {
                return false;
            }
        }
               
        /// <summary>
        /// Deletes the selected grid rows, skipping the new-row placeholder. With a "Geloescht"
        /// column the rows are only flagged, and rows whose "DatumSperrung" holds a DateTime are
        /// left alone. Without that column, the grid rows are removed. The cleanup callback runs
        /// for each row before it is flagged or removed; its exceptions are swallowed, so a failing
        /// cleanup never stops the deletion. Painting is suspended throughout and resumed in the
        /// finally block even if an exception escapes.
        /// </summary>
        public static void DeleteRows(OKGrid DGV, Action<DataRow>optionalCleanupBeforeRowDelete=null)
        {   
            // Replaced by a no-op so the loops below can call it without null checks.
            if (optionalCleanupBeforeRowDelete == null)
            {
                optionalCleanupBeforeRowDelete = (r) => {/*no cleanup action given*/};
            }
 
            DGV.SuspendPaint();
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                var dataView = DataTableInBindingSourceTools.GetAttachedDataView(DGV.DataSource);
                // Both lookups may return null; a null "Geloescht" column selects the removal
                // path, and a null "DatumSperrung" column disables the lock test.
                var deletionColumn = DataColumnParser.FindColumn("Geloescht", dataView.Table);
                var dateLockedColumn = DataColumnParser.FindColumn("DatumSperrung", dataView.Table);
                if (deletionColumn != null)
                {
                    Stack<DataRow> rowStack = new Stack<DataRow>();
                    // Rows are collected before any change, because flagging or removing can alter
                    // the view and its row indexes while the selection is still being walked. The
                    // grid row index is used directly as the DataView index.
                    for (int rowIndex = DGV.Rows.GetFirstRow(DataGridViewElementStates.Selected); rowIndex > -1; rowIndex = DGV.Rows.GetNextRow(rowIndex, DataGridViewElementStates.Selected))
                    {
                        if (DGV.NewRowIndex != rowIndex && dateLockedColumn != null && (dataView[rowIndex].Row[dateLockedColumn] is System.DateTime))
                        {
                            continue;
                        }
                        if (DGV.NewRowIndex != rowIndex)
                        {
                            rowStack.Push(dataView[rowIndex].Row);
                        }
                    }

                    while (rowStack.Count > 0)
                    {
                        DataRow r = rowStack.Pop();
                        // Cleanup runs before the flag is set, while the row still has its
                        // undeleted values.
                        try { optionalCleanupBeforeRowDelete(r); }
                        catch { }
                        r[deletionColumn] = true;
                    }
                }
                else
                {
                    // Fallback without a deletion flag: grid rows are removed directly, and locked
                    // rows are not excluded on this path.
                    Stack<DataGridViewRow> rowStack = new Stack<DataGridViewRow>();
                    for (int rowIndex = DGV.Rows.GetFirstRow(DataGridViewElementStates.Selected); rowIndex > -1; rowIndex = DGV.Rows.GetNextRow(rowIndex, DataGridViewElementStates.Selected))
                    {
                        if (DGV.NewRowIndex != rowIndex)
                        {
                            rowStack.Push(DGV.Rows[rowIndex]);
                        }
                    }

                    while (rowStack.Count > 0)
                    {
                        DataGridViewRow r = rowStack.Pop();
                        try
                        {
                            var dataRow = DataTableInBindingSourceTools.GetDataRow(r);
                            optionalCleanupBeforeRowDelete(dataRow);
                        }
                        catch { }
                        // Removing a row from a bound grid also removes it from the underlying
                        // list.
                        DGV.Rows.Remove(r);
                    }
                }

                Cursor.Current = Cursors.Default;
            }
            finally
            {
                DGV.ResumePaint(true);
            }
        }


        /// <summary>
        /// Shows a fixed, OK-only concurrency notice as a modal message box over owner. It neither
        /// changes data nor reports a choice back; string.Format only passes the concatenated text
        /// through, since the text has no placeholders.
        /// </summary>
        public static void KonkurrenzSimpleHandling(IWin32Window owner)
        {
            MessageBox.Show(owner, string.Format
                (
                    "Die Daten dieses Datensatzes wurden zwischenzeitlich von einem anderen Benutzer verändert." + Environment.NewLine + Environment.NewLine +
                    "Sie können diese Änderungen mit Ihren Änderungen überschreiben, indem Sie erneut speichern." + Environment.NewLine + Environment.NewLine +
                    "Sie können Ihre Änderungen verwerfen, indem Sie den Vorgang mit der 'Abbrechen'-Schaltfläche verlassen und später erneut öffnen." + Environment.NewLine + Environment.NewLine +
                    "Ein erneutes Drucken, bzw. Schließen des Vorganges speichert die eigenen Änderungen ab." + Environment.NewLine + Environment.NewLine +
                    "Bitte überprüfen Sie die Daten nach dem Schließen durch erneutes Öffnen des Datensatzes."
                )
                , "Speichern: Konkurrenzzugriff", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        #endregion

        #region UserAccessRights
        /// <summary>
        /// Forwards the check to UserAccessRights, passing IgnoreReadOnly on. When
        /// ShowDeniedMessage is set and access is denied, it shows a fixed message box with no
        /// owner window before returning false.
        /// </summary>
        public static Boolean HasUserRight(UserAccessRights.StandardScopes scope, UserAccessRights.Right right, bool ShowDeniedMessage, bool IgnoreReadOnly = false)
        {
            var retVal = UserAccessRights.HasUserRight(scope, right, IgnoreReadOnly);
            if (ShowDeniedMessage && !retVal)
            {
                MessageBox.Show("Diese Funktion kann mit dem aktuell angemeldeten Benutzer nicht ausgeführt werden!", "Benutzer-Rechte", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            return retVal;
        }
        #endregion

        /// <summary>
        /// Removes invoice and credit-note records that already have a number from DeleteRows by
        /// setting their slots to null. Rows numbered "Neu" are never removed. It returns true only
        /// when nothing was removed, or when some were and the user answers Yes; otherwise it
        /// returns false after the prompt or a notice. Callers must skip the null entries left in
        /// the array.
        /// </summary>
        public static bool shouldDeletePurifiedVorgangRows(string ColName_Vorgangsnummer, string ColName_VorgangTyp_FixedChoiceID, ref DataRow[] DeleteRows, bool bShowFilterMsg)
        {
            int vFCID = -1;

            // An empty array makes counter equal max (0 == 0), so it ends in the "none can be
            // deleted" notice and returns false.
            int max = DeleteRows.Length;
            int counter = 0;
            for (int i = 0; i < max; i++)
            {
                // filters "Neu" status
                if (IDH.GetStr(ColName_Vorgangsnummer, DeleteRows[i]) != "Neu")
                {
                    // Only records already numbered reach this point; the type value decides
                    // whether the record is kept out of the deletion.
                    vFCID = IDH.GetInt(ColName_VorgangTyp_FixedChoiceID, DeleteRows[i]);
                    switch (vFCID)
                    {
                        case (int)VorgangTyp_FixedChoice.NettoRechnung:
                        case (int)VorgangTyp_FixedChoice.Rechnung:
                        case (int)VorgangTyp_FixedChoice.Gutschriftsanzeige:
                        case (int)VorgangTyp_FixedChoice.Gutschrift:
                        case (int)VorgangTyp_FixedChoice.NettoSammelrechnung:
                        case (int)VorgangTyp_FixedChoice.Sammelrechnung:
                            {
                                counter++;
                                // Nulling the slot changes the caller's array in place, so after a
                                // true result it holds only the rows that may be deleted.
                                DeleteRows[i] = null;
                                continue;
                            }
                        default: break;
                    }
                }
            }

            string msg = string.Empty;
            // Mixed selection: some rows are kept back. Example: four rows, one numbered Rechnung,
            // gives counter 1 < 4 and a prompt whose default button is No.
            if (counter != 0 && counter < max)
            {
                if (bShowFilterMsg)
                {
                    msg = "Es können nicht alle Datensätze gelöscht werden, da Sie 'nicht löschbare Datensätze' ausgewählt haben." + Environment.NewLine + Environment.NewLine
                          + "(Mit der Schaltfläche" + Environment.NewLine + "'Filter -> Filter anwenden -> Nur löschbare Vorgänge'" + Environment.NewLine + "können Sie die angezeigten Daten auf die löschbaren Datensätze reduzieren)" + Environment.NewLine 
                          + Environment.NewLine + "Sollen jetzt alle löschbaren Datensätze gelöscht werden?";
                }
                else
                {
                    msg = "Es können nicht Alle Datensätze gelöscht werden, da Sie 'nicht löschbare Datensätze' ausgewählt haben." + Environment.NewLine + Environment.NewLine + "Sollen jetzt alle löschbaren Datensätze gelöscht werden?";
                }

                if (MessageBox.Show(msg, "Datensätze löschen", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    return false;
                }
            }
            else if (counter == max)
            {
                // Every row was kept back, so there is nothing to ask and the method only informs
                // the user before returning false.
                if (bShowFilterMsg)
                {
                    msg = "Es kann keiner der von Ihnen ausgewählten Datensätze gelöscht werden, da Sie nur 'nicht löschbare Datensätze' ausgewählt haben." + Environment.NewLine + Environment.NewLine
                          + "(Mit der Schaltfläche" + Environment.NewLine + "'Filter -> Filter anwenden -> Nur löschbare Vorgänge'" + Environment.NewLine + "können Sie die angezeigten Daten auf die löschbaren Datensätze reduzieren)";
                }
                else
                {
                    msg = "Es kann keiner der von Ihnen ausgewählten Datensätze gelöscht werden, da Sie nur 'nicht löschbare Datensätze' ausgewählt haben.";
                }

                MessageBox.Show(msg, "Datensätze löschen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // Reached when counter is 0 with a non-empty array, or when the user agreed to delete
            // the remaining rows.
            return true;
        }
        #endregion
    }
}
