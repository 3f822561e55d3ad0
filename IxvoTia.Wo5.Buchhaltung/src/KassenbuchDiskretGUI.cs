/*
 * Runs the load-time setup and lock-dependent behaviour of a cash book window that has a positions
 * grid and a history grid. OnLoad wires grid and data table events, restores the stored layout,
 * recalculates, and then calls SetGUISperrung. SetGUISperrung sets button visibility, enablement
 * and input styles from the lock state and the user's accounting rights. Cell validation records
 * the edited row in CellValidating; CellValidated then triggers Calculate for numeric columns or
 * updates row-type read-only states for the Typ column. Moving to another row rebuilds a history
 * view for that row. Grid layouts, search settings and the description option are kept in a
 * KassenbuchDiskretState, which output configurations neither load nor save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.Buchhaltung
{
    public sealed partial class KassenbuchDiskret : Wo5MaskOnlyInputWindow
    {
        /// <summary>
        /// Order matters here: the stored grid state is restored before Calculate runs and before
        /// SetGUISperrung. The read-only flag is read from IsLocked once and reused for both the
        /// style snapshot and SetGUISperrung. Most event wiring is skipped when IsRemote is set.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            bool ro = IsLocked;
            // Assigning through the property also copies the positions grid's current back color,
            // fore color and read-only flag into _DGVBackColor, _DGVForeColor and _DGVReadOnly
            // before SetGUISperrung restyles the grid. The editable branch there uses this copy to
            // restore the original look.
            _firstGUIReadOnlyCall = ro;

            if (!IsRemote)
            {
                DGVPositionen.CellValidated += DGVPositionen_CellValidated;
                DGVPositionen.CellValidating += DGVPositionen_CellValidating;
                DGVPositionen.Sorted += DGVPositionen_Sorted;
                // The history grid reuses the positions handler, which paints rows whose Geloescht
                // column is true in pink.
                DGVHistorie.RowPrePaint += DGVPositionen_RowPrePaint;
            }

            DGVPositionen.DataSource.ResetBindings(false);
            if (!IsRemote)
            {
                DGVPositionen.CurrentCellChanged += DGVPositionen_CurrentCellChanged;
                // Throws a fatal plugin error if no positions grid layout can be loaded, so a
                // local window does not open with an unconfigured positions grid.
                this.GetStoredState();
                // Runs before the Click subscription further down, so the history view is prepared
                // once without a button click.
                BtnHistorie_Click(null, null); //sofort initialisieren
                // The lock and receipt marker columns are pinned as the first two frozen columns,
                // so they stay visible while scrolling horizontally.
                SperrungPic.DisplayIndex = 0;
                SperrungPic.Frozen = true;
                BelegPic.DisplayIndex = 1;
                BelegPic.Frozen = true;
            }

            // -1 is passed here and after sorting, in contrast to the single row index passed from
            // CellValidated.
            Calculate(-1);

            if (!IsRemote)
            {
                DataTable dt = DGVPositionen.DataSource.GetAttachedDataTable();
                dt.TableNewRow += new DataTableNewRowEventHandler(KassenbuchDetail_TableNewRow);
                dt.RowChanged += new DataRowChangeEventHandler(KassenbuchDetail_RowChanged);

                // The date column uses the cash book start date as its reference date when a start
                // date is set and the configuration is not Zusatz; otherwise it uses today's date.
                if (DatumStart.Date is DateTime && ConfigIdF != "Zusatz")
                {
                    ((OKDateColumn)DGVPositionen.Columns[Col_Datum.ColumnName]).ReferenceDate = (DateTime)DatumStart.Date;
                }
                else
                {
                    ((OKDateColumn)DGVPositionen.Columns[Col_Datum.ColumnName]).ReferenceDate = DateTime.Today;
                }
            }
            #region Buttons, die das offene Laden-Kassenbuch absichern und die Ansicht verwalten
            if (!IsRemote)
            {
                BtnKassenbuchSperren.Click += new EventHandler(BtnKassenbuchSperren_Click);
                BtnHistorie.Click += new EventHandler(BtnHistorie_Click);
                BtnZaehlprotokoll.Click += new EventHandler(BtnZaehlprotokoll_Click);
                // The lower panel of the master/detail split starts collapsed.
                OkSplitContainer_MasterDetail.Panel2Collapsed = true;
            }

            // In the base settings configuration, the lock, history and count protocol controls
            // are hidden and deleting is disabled. SetGUISperrung is not called and RTH is not
            // created here, so the RTH checks in the validation and column-change handlers skip
            // their work.
            if (Local_ConfigIdP == "Grundeinstellung")
            {
                BtnKassenbuchSperren.Visible = false;
                BtnHistorie.Visible = false;
                BtnZaehlprotokoll.Visible = false;
                LblDatumSperrung.Visible = false;
                DatumSperrung.Visible = false;
                CmdDelete.Enabled = false;
            }
            else
            {
                SetGUISperrung(ro);
                RTH = new KassenbuchDetail_RowTypesHelper(this, DGVPositionen, SperrungPic, BelegPic);
                // A newly created, unlocked, local cash book outside the Zusatz configuration is
                // saved right away.
                if (!IsRemote && ro == false && IsNewlyCreatedKassenbuch && ConfigIdF != "Zusatz")
                    SaveWorkingDataSetImpl(false);
            }
            #endregion
        }

        /// <summary>
        /// Holds the primary key value of the row whose history was last prepared.
        /// CurrentCellChanged compares against it, so moving between cells of the same row does not
        /// rebuild the history view.
        /// </summary>
        private object _lastRowID = null;

        private void DGVPositionen_CurrentCellChanged(object sender, EventArgs e)
        {
            // Y is -1 when the grid has no current cell.
            if (DGVPositionen.CurrentCellAddress.Y == -1)
                return;
            DataRow dr = DGVPositionen.DataSource.GetDataRow(DGVPositionen.CurrentCellAddress.Y);
            if (dr == null)
                return;
            // Only the first primary key column is compared, so a composite key is identified by
            // its first part alone.
            if (Object.Equals(_lastRowID, dr[DbManager.EnsurePrimaryKey(dr.Table, false)[0]]))
                return; //Keine Änderung aufgetreten Abbruch.

            _lastRowID = dr[DbManager.EnsurePrimaryKey(dr.Table, false)[0]];

            // The history binding is stored as a deferred action in SetHistoryDataSource together
            // with the captured row. It runs immediately only when the history grid is visible;
            // otherwise it waits until the delegate is invoked.
            SetHistoryDataSource = delegate () 
            {
                DataView dv = KassenbuchDetailHelper.GetHistorieDataView(dr);
                if (dv == null)
                    return;

                CleanUpDataSource(DGVHistorie);
                // The filter is read from the view before the view is wrapped, so it can be
                // applied again to the new binding source.
                string filter = dv.RowFilter;
                OKBindingSource dataSource = new OKBindingSource(dv);
                // Monos BindingSource setzt beim Binden seinen (leeren) Filter auf die DataView: die Historie zeigte jede Position.
                dataSource.Filter = filter;
                DGVHistorie.DataSource = dataSource;
                DGVHistorie.SetLastState();
            };

            if (DGVHistorie.Visible)
                SetHistoryDataSource();
        }

        private void CleanUpDataSource(OKGrid DGV)
        {
        }

        private Nullable<Boolean> __firstGUIReadOnlyCall = null;
        /// <summary>
        /// Stays null until the first assignment. SetGUISperrung falls back to this read-only state
        /// when it is called with null.
        /// </summary>
        private Nullable<Boolean> _firstGUIReadOnlyCall
        {
            get
            {
                return __firstGUIReadOnlyCall;
            }
            set
            {
                __firstGUIReadOnlyCall = value;
                GUIHelpers.GetInputControlStyleParameters(DGVPositionen, out _DGVBackColor, out _DGVForeColor, out _DGVReadOnly);
            }
        }

        #region zum pflegen der GUI Bestandteile in Abhängigkeit der Sperrung des Kassenbuches!
        /// <summary>
        /// Applies the lock and rights rules to the controls in a fixed order, and later blocks
        /// override earlier ones: first the edit-right block, then the administrator block, the
        /// lock date visibility, the read-only block, and finally the opening-balance and
        /// column-change handling. Passing null reuses the first recorded read-only state; if none
        /// was recorded, nothing is changed.
        /// </summary>
        private void SetGUISperrung(Nullable<Boolean> ReadOnly)
        {
            if (_firstGUIReadOnlyCall == null)
                _firstGUIReadOnlyCall = ReadOnly;
            if (ReadOnly == null)
                ReadOnly = _firstGUIReadOnlyCall;
            if (ReadOnly == null)
                return;

            // IsSperrung reflects the current lock, while ReadOnly may be a value recorded
            // earlier; the code below uses both.
            bool IsSperrung = this.IsLocked;
            OKPaletteAccess.GetBackColor1(dummy, PaletteBackStyle.ButtonCustom2CheckedButton, PaletteState.Normal);
            OKPaletteAccess.GetContentShortTextColor1(dummy, PaletteContentStyle.LabelStandalone, PaletteState.Normal);

            if (UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.Buchhaltung, UserAccessRights.Right.Edit, false))
            {
                //Button "Sperren"!
                BtnKassenbuchSperren.Visible = !ReadOnly.Value;
                BtnHistorie.Visible = true;
                if (ConfigIdF == "Normal")
                    BtnZaehlprotokoll.Enabled = !BtnHistorie.Checked;

                BtnSortierung.Enabled = !ReadOnly.Value;
                CmdDelete.Enabled = !ReadOnly.Value;

                // The handler is removed before it is added, so repeated calls leave exactly one
                // subscription.
                if (ReadOnly == false)
                {
                    DGVPositionen.KeyDown -= DGVPositionen_KeyDown;
                    DGVPositionen.KeyDown += DGVPositionen_KeyDown;
                }
            }
            else
            {
                BtnKassenbuchSperren.Visible = false;
                BtnHistorie.Visible = false;
                BtnZaehlprotokoll.Visible = false;
                BtnSortierung.Enabled = false;
                CmdDelete.Enabled = false;

                GUIHelpers.SetInputControlInfoStyle(Beschreibung, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
                GUIHelpers.SetInputControlInfoStyle(BestandVormonat, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
                GUIHelpers.SetInputControlInfoStyle(DGVPositionen, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor, true, false);
                GUIHelpers.SetInputControlInfoStyle(DatumSperrung, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor); ;

                // Forcing _DGVReadOnly here makes the read-only block further down run even when
                // ReadOnly is false. As a result, users without the edit right always end up with
                // the info styling.
                _DGVReadOnly = true;

                DGVPositionen.KeyDown -= DGVPositionen_KeyDown;
            }

            // For administrators, the opening balance field gets the active back color but is
            // read-only when the book is read-only or BestandVormonatGesperrt is set. Without that
            // right, the field gets only the info style and the lock button is disabled. Example:
            // a user with the edit right but not the administrator right on an unlocked book sees
            // the lock button but cannot press it.
            if (UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.Buchhaltung, UserAccessRights.Right.Administrator, false))
            {
                GUIHelpers.SetInputControlInfoStyle(BestandVormonat, Wo5Colors.InputControlActiveBack, Wo5Colors.InfoForeColor, (ReadOnly.Value || BestandVormonatGesperrt));
                BtnKassenbuchSperren.Enabled = true;
                BtnHistorie.Enabled = true;
            }
            else
            {
                GUIHelpers.SetInputControlInfoStyle(BestandVormonat, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
                BtnKassenbuchSperren.Enabled = false;
            }

            // The lock date label and field are shown only while the cash book is actually locked.
            LblDatumSperrung.Visible = IsSperrung;
            DatumSperrung.Visible = IsSperrung;

            if (ReadOnly == true || _DGVReadOnly == true)
            {
                // This block runs after the rights blocks, so it overrides their button
                // visibility: the lock button is visible exactly when the book is not yet locked.
                BtnKassenbuchSperren.Visible = !IsSperrung;

                BtnSortierung.Enabled = false;
                CmdDelete.Enabled = false;

                GUIHelpers.SetInputControlInfoStyle(Beschreibung, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
                GUIHelpers.SetInputControlInfoStyle(BestandVormonat, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
                GUIHelpers.SetInputControlInfoStyle(DGVPositionen, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor, true ,false);
                GUIHelpers.SetInputControlInfoStyle(DatumSperrung, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);

                DGVPositionen.KeyDown -= DGVPositionen_KeyDown;
            }
            else
            {
                GUIHelpers.SetInputControlInfoStyle(Beschreibung, Wo5Colors.InputControlActiveBack, Wo5Colors.InfoForeColor, false);
                // Restores the style copied when _firstGUIReadOnlyCall was set, so a grid that was
                // editable before becomes editable again.
                GUIHelpers.SetInputControlInfoStyle(DGVPositionen, _DGVBackColor, _DGVForeColor, _DGVReadOnly, false);

                if (IsGrundeinstellungen)
                {
                    // In base settings mode the grid stays editable, but no new rows can be added.
                    DGVPositionen.AllowUserToAddRows = false;
                }
            }
            // If KBSH reports the period of the start date as locked, the opening balance is shown
            // in info style. Otherwise, for an editable book, ColumnChanged is watched, so that
            // entering a lock date in a position later does the same.
            if (ReadOnly == false && KBSH != null && DatumStart.Date is DateTime && KBSH.IsGesperrt(((DateTime)DatumStart.Date).Date))
            {
                GUIHelpers.SetInputControlInfoStyle(BestandVormonat, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            }
            else if (ReadOnly == false)
            {
                //Monitoring um eine Änderung des "Zu-Lezt-Geändert-Wertes" zu triggern wird hier implementiert!
                DataTable dt = DGVPositionen.DataSource.GetAttachedDataTable();
                dt.ColumnChanged += new DataColumnChangeEventHandler(t_ColumnChanged);
            }
        }

        /// <summary>
        /// Reacts only to RTH's lock date column, and only when the new value is a DateTime;
        /// clearing the date does not restore the editable style.
        /// </summary>
        private void t_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (RTH != null && RTH.colSperrDatum != null && e.Column == RTH.colSperrDatum && e.Row[e.Column] is DateTime)
                GUIHelpers.SetInputControlInfoStyle(BestandVormonat, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
        }

        private DataGridViewCellStyle _lastDefaultCellStyle = null;
        private DataGridViewCellStyle _geloeschtCellStyle = null;
        /// <summary>
        /// Reads the current style through SharedRow, which does not unshare the row. It assigns
        /// through Rows[index] only when the style actually differs, which keeps unchanged rows
        /// shared.
        /// </summary>
        private void DGVPositionen_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            OKGrid dgv = (OKGrid)sender;
            DataRow dr = dgv.DataSource.GetDataRow(e.RowIndex);
            if (dr != null)
            {
                DataColumn dcGeloescht = DataColumnParser.FindColumn("Geloescht", dr.Table);
                if (dcGeloescht != null)
                {
                    object o = dr[dcGeloescht];
                    // A DBNull or any other non-bool value counts as not deleted.
                    if (!(o is bool))
                        o = false;
                    if ((bool)o)
                    {
                        // DataGridViewCellStyle.Equals compares property values, so a newly built
                        // pink style that matches the one already set causes no further
                        // assignment.
                        if (!dgv.Rows.SharedRow(e.RowIndex).DefaultCellStyle.Equals(GeloeschtCellStyle(dgv.RowTemplate.DefaultCellStyle)))
                        {
                            dgv.Rows[e.RowIndex].DefaultCellStyle = GeloeschtCellStyle(dgv.RowTemplate.DefaultCellStyle);
                        }
                    }
                    else
                    {
                        // Non-deleted rows are compared by reference against the template style
                        // and reset to it, which removes any pink style left from an earlier
                        // paint.
                        if (dgv.Rows.SharedRow(e.RowIndex).DefaultCellStyle != dgv.RowTemplate.DefaultCellStyle)
                        {
                            dgv.Rows[e.RowIndex].DefaultCellStyle = dgv.RowTemplate.DefaultCellStyle;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a copy of DefaultStyle with a light pink background and selection background, so
        /// deleted rows stay pink even when selected, and keeps it in _geloeschtCellStyle.
        /// </summary>
        private DataGridViewCellStyle GeloeschtCellStyle(DataGridViewCellStyle DefaultStyle)
        {
            if (_lastDefaultCellStyle != DefaultStyle || _geloeschtCellStyle == null)
            {
                _geloeschtCellStyle = new DataGridViewCellStyle(DefaultStyle) { BackColor = Color.LightPink, SelectionBackColor = Color.LightPink };
            }
            return _geloeschtCellStyle;
        }

        #endregion

        #region Neuberechnen des Salden der jeweils gedachten Zeile bei Sortierung
        /// <summary>
        /// Sorting changes the row order, so the whole grid is recalculated rather than a single
        /// row.
        /// </summary>
        private void DGVPositionen_Sorted(object sender, EventArgs e)
        {
            //Modell soll neuen generellen Mechanismus für Berechnung darstellen.
            Calculate(-1);
        }
        #endregion

        #region Berechnungen und Validierungen triggern

        #region Eigentliche CellValidierung in Abhängigkeit der verwendeten Zusatzspalten durchführen

        /// <summary>
        /// Records the row whose dirty value is being committed. -1 marks a cancelled or unchanged
        /// edit, and CellValidated then does nothing. Example: editing an amount in row 4 stores 4.
        /// </summary>
        private void DGVPositionen_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (!e.Cancel && this.DGVPositionen.IsCurrentCellDirty)
                RowForCalculationRefresh = this.DGVPositionen.CurrentCellAddress.Y;
            else
                RowForCalculationRefresh = -1;
        }

        private void DGVPositionen_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            // Guards against re-entry, since EndEdit and Calculate below can raise further
            // validation events on the same grid.
            if (IsCalculating)
                return;
            if (RowForCalculationRefresh == -1)
                return;

            // Unbound columns have no DataPropertyName and are ignored.
            string fieldName = this.DGVPositionen.Columns[e.ColumnIndex].DataPropertyName;
            if (String.IsNullOrEmpty(fieldName))
                return;
            DataColumn validatedColumn = DGVPositionen.DataSource.GetAttachedDataTable().Columns[fieldName];
            if (validatedColumn != null)
            {
                // Only decimal and double columns trigger a recalculation. When the validated row
                // is still the current dirty row, the pending edit is committed first, so
                // Calculate sees the new value. The finally block resets the guard even if
                // Calculate throws.
                if (validatedColumn.DataType == typeof(decimal) || validatedColumn.DataType == typeof(double))
                {
                    IsCalculating = true;
                    try
                    {
                        if (RowForCalculationRefresh == this.DGVPositionen.CurrentCellAddress.Y && this.DGVPositionen.IsCurrentRowDirty)
                            this.DGVPositionen.EndEdit();
                        Calculate(RowForCalculationRefresh);
                    }
                    finally
                    {
                        IsCalculating = false;
                    }
                }
                else
                {
                    // Other columns are matched by the extension part of their parsed name. A
                    // change in the Typ column commits the edit and lets RTH update which cells of
                    // that row are read-only.
                    DataColumnParser.DataColumnParseResult dcpr = new DataColumnParser.DataColumnParseResult(validatedColumn.ColumnName);
                    if (dcpr.ExtDataColumnName == "Typ")
                    {
                        if (RowForCalculationRefresh == this.DGVPositionen.CurrentCellAddress.Y && this.DGVPositionen.IsCurrentRowDirty)
                            this.DGVPositionen.EndEdit();
                        if (RTH != null)
                        {
                            DataRow dr = DGVPositionen.DataSource.GetDataRow(e.RowIndex);
                            RTH.EnsureColumnReadOnlyStates(dr, true, e.RowIndex);
                        }
                    }
                }
            }
        }
        #endregion
        #endregion

        #region Getter und Setter für das KassenbuchDiskretState Objekt

        [EditorBrowsable(EditorBrowsableState.Never)]
        private System.Collections.Generic.Dictionary<string, DataRow> _additionalDataRows = null;
        /// <summary>
        /// Assembles the same state object as SaveState without saving it. When the positions grid
        /// is read-only, the cached state loaded at startup is used instead of the grid's own
        /// state; a missing state throws.
        /// </summary>
        private KassenbuchDiskretState GetCurrentState()
        {
            DataGridView dgv = DGVHistorie.Visible ? DGVHistorie : DGVPositionen;

            KassenbuchDiskretState state = new KassenbuchDiskretState();
            Memento currentGridState = DGVPositionen.ReadOnly ? DGVPositionenStateCache : (Memento)DGVPositionen.GetState();
            if (currentGridState == null)
                throw new InvalidDataException("Kassenbuch Positionen Grid Konfiguration fehlt! Bitte wenden Sie sich an den Support!");
            state.PositionenGridState = currentGridState;
            state.HistoryGridState = (Memento)DGVHistorie.GetState();
            state.KassenbuchDiskretSearchStates = SearchConfig;
            state.UseExtraDescriptionValues = this.Beschreibung_AdditionalValues.Checked;

            return state;
        }

        /// <summary>
        /// Print, PDF, Excel and e-mail configurations keep the grid's default layout and never
        /// read a stored state. This also bypasses the missing-configuration check at the end.
        /// </summary>
        private void GetStoredState()
        {
            string cfgIdP = base.ConfigIdP;
            if (cfgIdP == "Print" || cfgIdP == "PrintAsPDF" || cfgIdP == "PrintAsEXCEL" || cfgIdP == "SendAsEMail")
                return;

            object o = this.GetStoredState(null);
            KassenbuchDiskretState state = o as KassenbuchDiskretState;
            // The positions layout is cached separately because GetCurrentState and SaveState fall
            // back to it while the positions grid is read-only.
            if (state != null)
            {
                //Set excluesive Infos:
                DGVPositionenStateCache = state.PositionenGridState;

                this.AttachState(state);
            }
            // Also thrown when a state was found but carried no positions grid layout.
            if (DGVPositionenStateCache == null)
                throw new ErrorHandler.FatalPluginErrorException(new InvalidDataException("Grid für Kassenbuchpositionen ist unkonfiguriert. Bitte wenden Sie sich an den Support!"));
        }

        private void AttachState(KassenbuchDiskretState State)
        {
            DGVPositionen.SetState(State.PositionenGridState);
            DGVHistorie.SetState(State.HistoryGridState);

            // Search settings are taken over only when they have the expected type; otherwise the
            // current SearchConfig stays.
            if (State.KassenbuchDiskretSearchStates is KassenbuchDiskretSearchStates)
                SearchConfig = (KassenbuchDiskretSearchStates)State.KassenbuchDiskretSearchStates;

            this.Beschreibung_AdditionalValues.Checked = State.UseExtraDescriptionValues;
            // The two description options are kept mutually exclusive by deriving the basic one
            // from the additional one.
            this.Beschreibung_OnlyBasic.Checked = !this.Beschreibung_AdditionalValues.Checked;
        }

        #endregion
        //--------------------------> Store State
        //- Lokal und Serverseitig
        protected override IMemento GetStoredState(string NameFormat)
        {
            // The NameFormat argument is not used: the state is always read under the fixed
            // State_Default name, and null is returned for print, PDF, Excel and e-mail
            // configurations.
            KassenbuchDiskretState state = null;

            string cfgIdP = base.ConfigIdP;
            if (cfgIdP != "Print" && cfgIdP != "PrintAsPDF" && cfgIdP != "PrintAsEXCEL" &&  cfgIdP != "SendAsEMail")
            {
                //Wird der State für den Druck und das Suchen nach einer Historie abgerufen so werden:
                // - die nutzerabhängigen Einstellunge nicht geladen!
                state = base.GetStoredState("{0}.{1}.State_Default") as KassenbuchDiskretState;
                // When the static configuration file exists, its settings are merged with the
                // per-user state; without the file, the user state is returned as loaded.
                if (File.Exists(StaticConfigPath))
                {
                    KassenbuchDiskretState staticState = Memento.Deserializer.FromDisk(StaticConfigPath, false) as KassenbuchDiskretState;
                    state = MergeStaticWithUserState(staticState, state);
                }
            }

            return state;
        }

        /// <summary>
        /// Skips the same output configurations as GetStoredState, builds the state from the
        /// current grids, search settings and description option, and hands it to SecureSaveState.
        /// </summary>
        private void SaveState()
        {
            string _cfgIdP = base.ConfigIdP;
            if (_cfgIdP == "Print" || _cfgIdP == "PrintAsPDF" || _cfgIdP == "PrintAsEXCEL" || _cfgIdP == "SendAsEMail")
                return;

            KassenbuchDiskretState state = new KassenbuchDiskretState();
            Memento currentGridState = DGVPositionen.ReadOnly ? DGVPositionenStateCache : (Memento)DGVPositionen.GetState();
            if (currentGridState == null)
                throw new InvalidDataException("Kassenbuch Positionen Grid Konfiguration fehlt! Bitte wenden Sie sich an den Support!");
            state.PositionenGridState = currentGridState;
            state.HistoryGridState = (Memento)DGVHistorie.GetState();
            state.KassenbuchDiskretSearchStates = SearchConfig;
            state.UseExtraDescriptionValues = this.Beschreibung_AdditionalValues.Checked;

            this.SecureSaveState(null, state);

            return;
        }

        //Serverseite Respektiert die konfigurationsunterschiede der einzelnen Plugins dieser Klasse!
        protected override bool SaveState(string NameFormat, Memento State)
        {
            // Remote windows and output configurations report success without writing anything.
            if (!IsRemote)
            {
                string _cfgIdP = base.ConfigIdP;
                if (_cfgIdP != "Print" && _cfgIdP != "PrintAsPDF" && _cfgIdP != "PrintAsEXCEL" && _cfgIdP != "SendAsEMail")
                {
                    // Strips the static search settings from State in place before the user part
                    // is saved; the returned static part is not used here.
                    this.SeperateStaticFromUserState((KassenbuchDiskretState)State);
                
                    //Memento gesäubert von den systemweit gültigen Einstellungen!
                    return base.SaveState("{0}.{1}.State_Default", State);
                }
            }
            return true;
        }

        /// <summary>
        /// Moves FullState's search settings into a new state object and leaves FullState with only
        /// the user part returned by SeperateUserFromStaticState. Returns null when FullState had
        /// no search settings; otherwise returns the new object holding the full original settings.
        /// </summary>
        private KassenbuchDiskretState SeperateStaticFromUserState(KassenbuchDiskretState FullState)
        {
            KassenbuchDiskretState weXtractedStaticConfig = new KassenbuchDiskretState();
            bool bActionPerformed = false;
            if (FullState.KassenbuchDiskretSearchStates != null)
            {
                weXtractedStaticConfig.KassenbuchDiskretSearchStates = FullState.KassenbuchDiskretSearchStates;
                FullState.KassenbuchDiskretSearchStates = KassenbuchDiskretSearchStates.SeperateUserFromStaticState(weXtractedStaticConfig.KassenbuchDiskretSearchStates as KassenbuchDiskretSearchStates);
                bActionPerformed = weXtractedStaticConfig.KassenbuchDiskretSearchStates != null;
            }

            //Alle Werte entfernt die von der Serverkonfiguration abgelöst wurden.

            if (!bActionPerformed)
                return null;
            return weXtractedStaticConfig;
        }
        //Ende Serverseite Respektiert die konfigurationsunterschiede der einzelnen Plugins dieser Klasse!
        //--------------------------- o
    }
}
