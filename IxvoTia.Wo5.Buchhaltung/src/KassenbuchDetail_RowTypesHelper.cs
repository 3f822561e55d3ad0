/*
 * Manages the cash-book detail grid's per-row behaviour: it colours rows by entry type and
 * deletion flag, locks cells of rows that carry a lock date, and keeps the VAT cell at zero for
 * non-manual entry types. It also supplies the lock and receipt icons for two image columns and
 * rejects dates that fall inside the locked range. Its receipt context menu adds, opens and
 * deletes files attached to a row. New rows key their attachment folder by a Guid and saved rows
 * by their original key and running number, and the zip and cleanup helpers back up or restore the
 * attachment folder tree. Row states read from the grid are cached across current-cell changes and
 * cleared whenever the grid is read-only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using IxvoTia.Wo5.GUITools;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Remoting;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.Wo5.Buchhaltung.Properties;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.Wo5.GUITools.Controls.OKGridColumns;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Plugin;

namespace IxvoTia.Wo5.Buchhaltung
{
    /// <summary>
    /// Subscribes to the grid, binding source and receipt column's menu in its constructor, so one
    /// instance serves one detail grid for the grid's lifetime.
    /// </summary>
    internal class KassenbuchDetail_RowTypesHelper
    {
        /// <summary>
        /// Form that supplies the attachment root folder and the wait cursor, and that receives the
        /// VAT recalculation calls and the invokes posted to the UI thread.
        /// </summary>
        KassenbuchDiskret Owner;

        OKGrid DGV;
        OKBindingSource BS;

        /// <summary>
        /// Data columns located by name in the bound table; any of them may be null when the table
        /// lacks that column, and several handlers are hooked only when the needed ones exist.
        /// </summary>
        public DataColumn colSperrDatum { get; private set; }
        public DataColumn colDetailTyp { get; private set; }
        public DataColumn colGeloescht { get; private set; }
        public DataColumn colDatum { get; private set; }
        public DataColumn colMWSt { get; private set; }
        /// <summary>
        /// Key for attachments of rows not yet saved; a column named "_Guid" is added when the
        /// table has none.
        /// </summary>
        public DataColumn colGuid { get; private set; }

        public DataColumn colLfdNr { get; private set; }
        public DataColumn colPK { get; private set; }
        /// <summary>
        /// Column read through its Original version by the attachment code, so a saved row's folder
        /// key stays stable while the row is being edited.
        /// </summary>
        public DataColumn colPK_Original { get; private set; }

        /// <summary>
        /// Cache of the last inspected current row: its grid index, entry type and whether it
        /// carries a lock date. All three are cleared while the grid is read-only, and a null
        /// read-only state forces a fresh read.
        /// </summary>
        int? LastCurrentRow = null;
        TKassenBuchDetailTyp_FixedChoice.ID? LastRowType = null;
        bool? LastReadOnlyState = null;

        DataGridViewImageColumn SperrungPic;
        OKImageWithContextMenuColumn BelegPic;
        AttachSingleFilePerDetail AttachedFiles;

        /// <summary>
        /// Style of the first row painted, kept as the look for manual entries; the other styles
        /// below are built lazily from the grid's rows default style.
        /// </summary>
        DataGridViewCellStyle ManualStyle;
        DataGridViewCellStyle _GeloeschtCellStyle;
        DataGridViewCellStyle _ReadOnlyStyle;
        DataGridViewCellStyle _KontoStyle;
        DataGridViewCellStyle _PrivatStyle;
        DataGridViewCellStyle _BarStyle;
        /// <summary>
        /// Menu part registered once with the receipt column's context menu and refilled every time
        /// that menu opens.
        /// </summary>
        KryptonContextMenuItems BelegPicMenu = new KryptonContextMenuItems();

        /// <summary>
        /// Marker left in a file-name variable when no add, open or delete action ran, which is how
        /// the menu handlers tell failure apart from success or cancel.
        /// </summary>
        const string cUnknownError = "# Error!";

        /// <summary>
        /// Signature used to post the VAT reset through Owner.BeginInvoke when the caller is not
        /// allowed to change the row directly.
        /// </summary>
        private delegate void FixMWStColumnForDetailTypeInvoker(DataGridViewColumn dgvColMWSt, DataRow r, int? RowToInvalidate);

        public KassenbuchDetail_RowTypesHelper(KassenbuchDiskret Owner, OKGrid DetailGrid, DataGridViewImageColumn SperrPic, OKImageWithContextMenuColumn BelegPic)
        {
            this.DGV = DetailGrid;
            this.SperrungPic = SperrPic;
            this.BelegPic = BelegPic;
            this.Owner = Owner;
            var dirname = Owner.GetAttachedFilesMainFolderName();
            // The empty callback and the rights check are handed to the attachment handler; all
            // attachment actions below go through this one instance.
            AttachedFiles = new AttachSingleFilePerDetail(Owner, dirname, "Kassenbuch", () => { }, AttachedFiles_HasUserRights);
            Initialize();
        }

        private void Initialize()
        {
            BS = DGV.DataSource;
            var tb = BS.GetAttachedDataTable();

            // Column lookups are by name, so a renamed column turns the matching property into
            // null rather than failing here.
            this.colSperrDatum = DataColumnParser.FindColumn("DatumSperrung", tb);
            this.colDetailTyp = DataColumnParser.FindColumn("Typ", tb);
            this.colGeloescht = DataColumnParser.FindColumn("Geloescht", tb);
            this.colDatum = DataColumnParser.FindColumn("Datum", tb);
            this.colMWSt = DataColumnParser.FindColumn("MWSt", tb);
            this.colGuid = DataColumnParser.FindColumn("Guid", tb);
            if (this.colGuid == null)
            {
                // New rows need a Guid to name their temporary attachment folder before a database
                // key exists.
                this.colGuid = tb.Columns.Add("_Guid", typeof(Guid));
            }

            this.colPK = DbManager.EnsurePrimaryKey(tb, false)[0];
            this.colPK_Original = DataColumnParser.FindColumn("KassenBuchDetail(cal" + "cInit" + ")", tb);
            this.colLfdNr = DataColumnParser.FindColumn("lfd " + "Num" + "mer", tb);

            // Painting, icon and menu handlers need all six of these objects, so none of them is
            // hooked unless every one is present.
            if (colDetailTyp != null && colSperrDatum != null && SperrungPic != null && BelegPic != null && colGeloescht != null &&
                colMWSt != null)
            {
                DGV.CurrentCellChanged += DetailGrid_CurrentCellChanged;
                DGV.RowPrePaint += DGV_RowPrePaint;
                DGV.CellValueNeeded += DGV_CellValueNeeded;
                DGV.CellPainting += DGV_CellPainting;
                // Registers the shared menu part under the first available menu name and refills
                // it from the first access point's showing event.
                BelegPic.KitContextMenu.RegisterMenuPart(BelegPic.KitContextMenu.AvailableMenuNames[0], BelegPicMenu);
                BelegPic.KitContextMenu.AvailableMenuAccesses[0].ContextMenuShowing += BelegPicCell_ContextMenuShowing;
                BelegPic.InitMenuTrigger();
            }
            if (colDatum != null)
            {
                // Date validation is the only handler that needs just the date column.
                DGV.CellValidating += DGV_CellValidating;
            }
        }

        /// <summary>
        /// Rejects a date on or before the latest date among locked rows and moves the editor to
        /// the following day. Example: if the latest locked entry is dated the 10th, entering the
        /// 10th shows the message, the editor is set to the 11th and validation is cancelled, so
        /// the user stays in the cell.
        /// </summary>
        private void DGV_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (DGV.Columns[e.ColumnIndex].DataPropertyName == colDatum.ColumnName)
            {
                DateTime? candidate = null;
                // The formatted value is a DateTime only for some editors; otherwise the date is
                // read from the custom date editing control, and any other editor leaves the
                // candidate null so nothing is checked.
                if (e.FormattedValue is DateTime)
                {
                    candidate = (DateTime)e.FormattedValue;
                }
                else if (DGV.EditingControl is OKDateEditingControl)
                {
                    candidate = ((OKDateEditingControl)DGV.EditingControl).Date as DateTime?;
                }

                if (candidate is DateTime)
                {
                    // DataTable.Compute returns DBNull when no row has a lock date, which fails
                    // the DateTime test below and lets every date through.
                    var max = BS.GetAttachedDataTable().Compute($@"MAX([{colDatum.ColumnName}])",$@"NOT ([{colSperrDatum.ColumnName}] IS NULL)");
                    if (max is DateTime && (DateTime)max >= (DateTime)candidate)
                    {
                        MessageBox.Show("Das Datum darf nicht im gesperrten Bereich des offene Laden-Kassenbuches liegen",
                            "Datum Kassenbuch-Eintrag", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        if (DGV.EditingControl is IDataGridViewEditingControl)
                        {
                            var ctrl = ((IDataGridViewEditingControl)DGV.EditingControl);
                            var newValue = (DateTime)max;
                            newValue = newValue.AddDays(1);
                            ctrl.EditingControlFormattedValue = newValue.Date;
                        }
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// For the new-row placeholder, while it is not the current row, the two image columns are
        /// painted with background, border, selection and focus only; ContentForeground is masked
        /// out, so no lock or receipt icon appears there.
        /// </summary>
        private void DGV_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.ColumnIndex == SperrungPic.Index)
            {
                if (DGV.NewRowIndex != DGV.CurrentCellAddress.Y
                    && e.RowIndex == DGV.NewRowIndex)
                {
                    e.Paint(e.ClipBounds,
                        e.PaintParts &
                        (DataGridViewPaintParts.Background | DataGridViewPaintParts.Border |
                         DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ErrorIcon | DataGridViewPaintParts.Focus |
                         DataGridViewPaintParts.SelectionBackground));
                    e.Handled = true;
                }
            }
            if (e.ColumnIndex == BelegPic.Index)
            {
                if (DGV.NewRowIndex != DGV.CurrentCellAddress.Y
                    && e.RowIndex == DGV.NewRowIndex)
                {
                    e.Paint(e.ClipBounds,
                        e.PaintParts &
                        (DataGridViewPaintParts.Background | DataGridViewPaintParts.Border |
                         DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ErrorIcon | DataGridViewPaintParts.Focus |
                         DataGridViewPaintParts.SelectionBackground));
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Picks a row style before each row is painted: light pink for deleted rows, otherwise by
        /// entry type, with Manuell and unknown types keeping the captured default style.
        /// </summary>
        private void DGV_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            if (DGV.ReadOnly)
                return;

            // Captured from the first row painted; SharedRow reads the style without unsharing
            // that row.
            if(ManualStyle == null)
            {
                DataGridViewRow mR = DGV.Rows.SharedRow(e.RowIndex);
                ManualStyle = mR.DefaultCellStyle;
            }

            var index = e.RowIndex;
            if (index < 0)
                return;

            bool isREadOnlyRow, geloescht;
            TKassenBuchDetailTyp_FixedChoice.ID rowType;
            // The lock flag returned here is not used for colouring; only the deletion flag and
            // entry type decide the style.
            var r = GetRowProperties(index, out isREadOnlyRow, out geloescht, out rowType);
            if (r == null)
                return;

            System.Windows.Forms.DataGridViewCellStyle STYLE = null;
            if (geloescht)
            {
                STYLE = GeloeschtCellStyle;
            }
            else
            {
                switch (rowType)
                {
                    case TKassenBuchDetailTyp_FixedChoice.ID.Bar:
                        STYLE = BarStyle;
                        break;
                    case TKassenBuchDetailTyp_FixedChoice.ID.Bank:
                        STYLE = KontoStyle;
                        break;
                    case TKassenBuchDetailTyp_FixedChoice.ID.Privat:
                        STYLE = PrivatStyle;
                        break;
                    case TKassenBuchDetailTyp_FixedChoice.ID.Manuell:
                    default:
                        STYLE = ManualStyle;
                        break;
                }
            }

            // Assigning through Rows[index] unshares the row, so the style is written only when
            // the shared row does not already hold the same style instance; the cached styles make
            // this reference comparison stable.
            if (DGV.Rows.SharedRow(e.RowIndex).DefaultCellStyle != STYLE)
                DGV.Rows[e.RowIndex].DefaultCellStyle = STYLE;
        }

        /// <summary>
        /// Reads entry type, lock state and deletion flag from the bound row at a grid index, with
        /// defaults of Manuell, unlocked and not deleted. It returns null when the binding source
        /// has no row there, and the out values then keep those defaults.
        /// </summary>
        private DataRow GetRowProperties(int RowIndex, out bool gesperrt, out bool geloescht, out TKassenBuchDetailTyp_FixedChoice.ID rowType)
        {
            gesperrt = false;
            geloescht = false;
            rowType = TKassenBuchDetailTyp_FixedChoice.ID.Manuell;

            var r = BS.GetDataRow(RowIndex);
            if (r == null)
                return null;

            var typeB = r[colDetailTyp];
            // DBNull or a non-integer type value is treated as Manuell.
            if (!(typeB is Int32))
                typeB = (int)TKassenBuchDetailTyp_FixedChoice.ID.Manuell;
            rowType = (TKassenBuchDetailTyp_FixedChoice.ID)(int)typeB;

            var sperrB = r[colSperrDatum];
            // A row counts as locked as soon as any DateTime sits in the lock-date column, whether
            // saved or only just set.
            gesperrt = sperrB is DateTime;

            var gelB = r[colGeloescht];
            if (!(gelB is Boolean))
                gelB = false;
            geloescht = (Boolean)gelB;


            return r;
        }

        /// <summary>
        /// Cloned once from the rows default style and then reused, so each call returns the same
        /// instance.
        /// </summary>
        private DataGridViewCellStyle GeloeschtCellStyle
        {
            get
            {
                if (_GeloeschtCellStyle == null)
                {
                    _GeloeschtCellStyle = DGV.RowsDefaultCellStyle.Clone();
                    _GeloeschtCellStyle.BackColor = Color.LightPink;
                    _GeloeschtCellStyle.SelectionBackColor = Color.LightPink;
                }
                return _GeloeschtCellStyle;
            }
        }

        /// <summary>
        /// Built like the other styles, but the row painter never selects it.
        /// </summary>
        private DataGridViewCellStyle ReadOnlyStyle
        {
            get
            {
                if (_ReadOnlyStyle == null)
                {
                    _ReadOnlyStyle = DGV.RowsDefaultCellStyle.Clone();
                    _ReadOnlyStyle.BackColor = Color.FromArgb(84, 190, 126);
                }
                return _ReadOnlyStyle;
            }
        }

        private DataGridViewCellStyle KontoStyle
        {
            get
            {
                if (_KontoStyle == null)
                {
                    _KontoStyle = DGV.RowsDefaultCellStyle.Clone();
                    _KontoStyle.BackColor = Color.FromArgb(221, 190, 126);
                }
                return _KontoStyle;
            }
        }

        private DataGridViewCellStyle PrivatStyle
        {
            get
            {
                if (_PrivatStyle == null)
                {
                    _PrivatStyle = DGV.RowsDefaultCellStyle.Clone();
                    _PrivatStyle.BackColor = Color.FromArgb(144, 216, 227);
                }
                return _PrivatStyle;
            }
        }

        private DataGridViewCellStyle BarStyle
        {
            get
            {
                if (_BarStyle == null)
                {
                    _BarStyle = DGV.RowsDefaultCellStyle.Clone();
                    _BarStyle.BackColor = Color.Khaki;
                }
                return _BarStyle;
            }
        }

        /// <summary>
        /// Sets the read-only state of the newly current cell. Row properties are re-read only when
        /// the row index differs from the cached one or the cache was cleared. A locked row makes
        /// the cell read-only. In an unlocked row the VAT cell also becomes read-only, and its
        /// value is reset to zero, for any entry type other than Manuell.
        /// </summary>
        private void DetailGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            if (DGV.ReadOnly)
            {
                LastCurrentRow = null;
                LastReadOnlyState = null;
                LastRowType = null;
                return;
            }
            var index = DGV.CurrentCellAddress.Y;
            if (index < 0)
                return;
            var subIndex = DGV.CurrentCellAddress.X;
            DataRow r = null;
            // Equals on the boxed nullable handles the first call, where LastCurrentRow is still
            // null.
            if (!Equals(index, LastCurrentRow) || !LastReadOnlyState.HasValue)
            {
                bool geloescht;
                TKassenBuchDetailTyp_FixedChoice.ID rowType;
                // The first out value is the lock flag, so "read-only" here means "carries a lock
                // date".
                r = GetRowProperties(index, out bool IsReadOnlyRow, out geloescht, out rowType);
                if (r == null)
                    return;
                LastCurrentRow = index;
                LastRowType = rowType;
                LastReadOnlyState = IsReadOnlyRow;
            }

            // Cells of columns that are read-only as a whole are left alone.
            if (DGV.RowCount > index && !DGV.Columns[subIndex].ReadOnly)
            {
                var RowReadOnly = LastReadOnlyState.Value;
                if (!RowReadOnly && subIndex == DGV.Columns[colMWSt.ColumnName].Index)
                {
                    if (r == null)
                        r = DGV.DataSource.GetDataRow(index);
                    // The VAT check may zero the value and reports true for non-manual types,
                    // which adds to the lock-based read-only state.
                    RowReadOnly |= EnsureColumnReadOnlyStates(r, RowToInvalidate: index);
                }
                DGV[subIndex, index].ReadOnly = RowReadOnly;
            }
        }

        /// <summary>
        /// Returns whether the row's VAT cell must be read-only, resetting a non-zero VAT to zero
        /// when it must. With needInvoke the reset is posted to the UI thread instead of being run
        /// at once. A read-only grid returns true without touching the row.
        /// </summary>
        internal bool EnsureColumnReadOnlyStates(DataRow row, bool needInvoke = false, int? RowToInvalidate = null)
        {
            if (DGV.ReadOnly)
                return true;
            var dgvColMWSt = DGV.Columns[colMWSt.ColumnName];
            return EnsureColumnReadOnlyStates(dgvColMWSt, colDetailTyp, row, needInvoke, RowToInvalidate);
        }

        bool EnsureColumnReadOnlyStates(DataGridViewColumn dgvColMWSt, DataColumn colTyp, DataRow r, bool needInvoke = false, int? RowToInvalidate = null)
        {
            var typeB = r[colTyp];
            // Unknown or missing types fall back to Manuell, the only type whose VAT stays
            // editable.
            var rowType = typeB is Int32 ? (int)typeB : (int)TKassenBuchDetailTyp_FixedChoice.ID.Manuell;
            switch ((TKassenBuchDetailTyp_FixedChoice.ID)rowType)
            {
                case TKassenBuchDetailTyp_FixedChoice.ID.Manuell:
                    return DGV.ReadOnly;// not required for this row type
                case TKassenBuchDetailTyp_FixedChoice.ID.Sperreintrag:
                case TKassenBuchDetailTyp_FixedChoice.ID.Bar:
                case TKassenBuchDetailTyp_FixedChoice.ID.Bank:
                case TKassenBuchDetailTyp_FixedChoice.ID.Privat:
                    break;
                default:
                    break;
            }
            var v = r[colMWSt];
            // Equals compares the boxed cell value with a boxed int zero, so the reset runs
            // whenever the stored object is not equal to that int zero.
            if (!v.Equals(0))
            {
                if (needInvoke)
                {
                    Owner.BeginInvoke(new FixMWStColumnForDetailTypeInvoker(FixMWStColumnForDetailType), new object[] { dgvColMWSt, r, RowToInvalidate });
                }
                else
                {
                    FixMWStColumnForDetailType(dgvColMWSt, r, RowToInvalidate);
                }
            }
            // Every non-manual type reports read-only, whether or not a reset was needed.
            return true;
        }

        /// <summary>
        /// Writes zero into the VAT column and, when a valid index of an existing row before the
        /// new-row placeholder is given, calls Owner.CallCalculate for that row index so dependent
        /// values follow.
        /// </summary>
        private void FixMWStColumnForDetailType(DataGridViewColumn dgvColMWSt, DataRow r, int? RowToInvalidate)
        {
            var v = r[colMWSt];
            // Checked again because a posted call may run after the value has already been
            // changed.
            if (!v.Equals(0.0))
            {
                r[colMWSt] = 0;
                if (RowToInvalidate != null && RowToInvalidate >= 0 && RowToInvalidate < DGV.NewRowIndex)
                    Owner.CallCalculate(RowToInvalidate.Value);
            }
        }

        /// <summary>
        /// Supplies the icons of the two image columns; header cells (index -1) and other columns
        /// are ignored.
        /// </summary>
        private void DGV_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.ColumnIndex == -1 || e.RowIndex == -1)
                return;

            if (DGV.Columns[e.ColumnIndex] == SperrungPic)
            {
                CellValue_SperrungPic(e);
            }
            else if (DGV.Columns[e.ColumnIndex] == BelegPic)
            {
                CellValue_BelegPic(e);
            }
        }

        /// <summary>
        /// Chooses the lock icon. A lock date that was already in the row's original version gives
        /// Lock_16, a lock date set only in the current edit gives Lock_Designated_16, and no date
        /// gives Unlock_16; indices past the binding source, such as the new-row placeholder, get
        /// the unlocked icon.
        /// </summary>
        private void CellValue_SperrungPic(DataGridViewCellValueEventArgs e)
        {
            DataRow r = null;
            if (e.RowIndex < BS.Count)
                r = BS.GetDataRow(e.RowIndex);

            object v = null;
            if (r != null)
            {
                v = r[colSperrDatum];
            }
            if (v is DateTime)
            {
                // Added rows have no Original version and reading it would throw, so they are
                // checked by state first and always get the designated icon.
                if (r.RowState != DataRowState.Added && r[colSperrDatum, DataRowVersion.Original] is DateTime)
                    e.Value = Resources.Lock_16;
                else
                    e.Value = Resources.Lock_Designated_16;
            }
            else
            {
                e.Value = Resources.Unlock_16;
            }
        }

        /// <summary>
        /// Shows the receipt icon when at least one attached file is found for the row;
        /// out-of-range indices leave the value unset.
        /// </summary>
        private void CellValue_BelegPic(DataGridViewCellValueEventArgs e)
        {
            DataRow r = null;
            if (e.RowIndex < BS.Count && e.RowIndex >= 0)
                r = BS.GetDataRow(e.RowIndex);
            else
                return;

            string[] files;
            if (this.HasBeleg(r, out files))
            {
                e.Value = Resources.Beleg_16;
            }
            else
            {
                e.Value = Resources.NoBeleg_16;
            }
        }

        /// <summary>
        /// Looks up attached files for a row. Added rows are looked up by their Guid, saved rows
        /// that are Unchanged or Modified by their original key and running number, and deleted,
        /// detached or null rows report none. Returns true only when a non-empty file list came
        /// back.
        /// </summary>
        public bool HasBeleg(DataRow row, out string[] files)
        {
            files = null;
            if (row == null)
                return false;

            // New rows have no original key yet, so the value is read as nullable here.
            var pk = row[colPK_Original] as int?;

            switch (row.RowState)
            {
                case DataRowState.Added:
                    if (this.colGuid == null)
                        return false;
                    var guidObj = row[colGuid];
                    if (!(guidObj is Guid))
                        return false;
                    files = AttachedFiles.GetFiles((Guid)guidObj);
                    return files != null && files.Length != 0;
                case DataRowState.Unchanged:
                case DataRowState.Modified:
                    // Only Unchanged and Modified rows reach this cast, so the original key column
                    // is expected to hold an int here.
                    var id = (int)row[colPK_Original];
                    var info = row[colLfdNr].ToString();
                    files = AttachedFiles.GetFiles(id, info);
                    return files != null && files.Length != 0;
                case DataRowState.Detached:
                case DataRowState.Deleted:
                default:
                    return false;
            }
        }

        /// <summary>
        /// Rebuilds the receipt menu for the current row each time it opens. Every attached file
        /// gets a separator, a heading with its file name, and delete and open items tagged with a
        /// (row, path) tuple. A row without files gets a heading and an add item tagged with the
        /// row alone.
        /// </summary>
        private void BelegPicCell_ContextMenuShowing(object sender, EventArgs e)
        {
            BelegPicMenu.Items.Clear();

            var index = DGV.CurrentCellAddress.Y;
            // Rows at or after the new-row index get an empty menu.
            if (index < 0 || index >= DGV.NewRowIndex)
                return;

            var CellAtPointerPos = DGV.DataSource.GetDataRow(index);

            var menutool = new ContextMenuCreationHelper();
            string[] files = null;
            if (HasBeleg(CellAtPointerPos, out files))
            {
                foreach (var f in files)
                {
                    BelegPicMenu.Items.Add(menutool.CreateSeparator());
                    var FileName = Path.GetFileName(f);
                    BelegPicMenu.Items.Add(menutool.CreateMenuHeading("Beleg: " + FileName));
                    BelegPicMenu.Items.Add(menutool.CreateItem("Beleg löschen", new Tuple<DataRow, string>(CellAtPointerPos, f), BelegPicMenu_DeleteBeleg));
                    BelegPicMenu.Items.Add(menutool.CreateItem("Beleg öffnen", new Tuple<DataRow, string>(CellAtPointerPos, f), BelegPicMenu_OpenBeleg));
                }
            }
            else
            {
                BelegPicMenu.Items.Add(menutool.CreateMenuHeading("kein Beleg vorhanden"));
                BelegPicMenu.Items.Add(menutool.CreateItem("Beleg hinzufügen", CellAtPointerPos, BelegPicMenu_AddBeleg));
            }
        }

        /// <summary>
        /// Menu items carry either a bare DataRow (add) or a (row, path) tuple (open, delete);
        /// these two helpers read one shape each and return null for the other.
        /// </summary>
        DataRow GetRowTag(KryptonContextMenuItem sender)
        {
            if (sender == null)
                return null;
            return sender.Tag as DataRow;
        }
        Tuple<DataRow, string> GetRowTagTuple(KryptonContextMenuItem sender)
        {
            if (sender == null)
                return null;
            return sender.Tag as Tuple<DataRow, string>;
        }

        /// <summary>
        /// Resolves the item's tag to a row and optional path, then runs one of three actions by
        /// row state. Detached and Added rows run the first action, the value (DataRowState)(-1)
        /// runs the error action, and every other state runs the existing-row action. A tag of
        /// neither shape runs nothing.
        /// </summary>
        void CallByRowStateFromTag(KryptonContextMenuItem sender, Action<DataRow, string> AddedAction, Action<DataRow, string> ExistingAction, Action<DataRow, string> ErrorAction)
        {
            var row = GetRowTag(sender);
            string path = null;
            // A bare DataRow tag leaves the path null, which is how the add item arrives.
            if (row == null)
            {
                var tuple = GetRowTagTuple(sender);
                if (tuple == null)
                    return;
                row = tuple.Item1;
                path = tuple.Item2;
            }

            var state = row.RowState;
            switch (state)
            {
                case DataRowState.Detached:
                case DataRowState.Added:
                    AddedAction.Invoke(row, path);
                    break;
                case (DataRowState)(-1):
                    ErrorAction.Invoke(row, path);
                    break;
                default:
                    ExistingAction.Invoke(row, path);
                    break;
            }
        }

        /// <summary>
        /// Attaches a new file to the row under the wait cursor, which the finally block restores
        /// even when the add throws. Each action writes the resulting file name; if none did,
        /// fileName keeps the error marker and the failure message is shown.
        /// </summary>
        private void BelegPicMenu_AddBeleg(object sender, EventArgs e)
        {
            string fileName = cUnknownError;
            this.Owner.Cursor = Cursors.WaitCursor;
            try
            {
                CallByRowStateFromTag(sender as KryptonContextMenuItem,
                    (row, _) =>
                    {
                        // Without a Guid column an unsaved row has no folder key, so nothing is
                        // added and the failure message follows.
                        if (colGuid == null)
                            return;
                        Guid guid;
                        if (row[colGuid] is Guid)
                            guid = (Guid)(row[colGuid]);
                        else
                        {
                            // A Guid is created and stored on demand, so later lookups in HasBeleg
                            // find this row's temporary folder.
                            guid = Guid.NewGuid();
                            row[colGuid] = guid;
                        }
                        fileName = this.AttachedFiles.NewVerknuepfteDatei(guid);
                    },
                    (row, _) =>
                    {
                        // Existing rows are keyed by their original key and running number,
                        // matching the lookup in HasBeleg.
                        var pk = (int)row[colPK_Original];
                        if (colLfdNr == null)
                            return;
                        fileName = this.AttachedFiles.NewVerknuepfteDatei(pk, row[colLfdNr].ToString());
                    },
                    (row, _) =>
                    {
                    }
                );
            }
            finally
            {
                this.Owner.Cursor = Cursors.Default;
            }

            // Marks the current cell as changed so the grid treats the row as edited after the
            // attachment changed.
            DGV.NotifyCurrentCellDirty(true);
            if (fileName == cUnknownError)
                MessageBox.Show("Hinzufügen einer Datei fehlgeschlagen.");
            else
                MessageBox.Show("Datei wurde hinzugefügt: " + Path.GetFileName(fileName));
        }

        /// <summary>
        /// Opens the tagged file; both row-state branches do the same thing and only the error
        /// branch leaves the marker, which then produces the failure message.
        /// </summary>
        private void BelegPicMenu_OpenBeleg(object sender, EventArgs e)
        {
            var fileName = cUnknownError;
            CallByRowStateFromTag(sender as KryptonContextMenuItem,
                (row, path) =>
                {
                    this.AttachedFiles.ShowVerknuepfteDatei(path);
                    fileName = path;
                },
                (row, path) =>
                {
                    this.AttachedFiles.ShowVerknuepfteDatei(path);
                    fileName = path;
                },
                (row, path) =>
                {
                }
                );

            if (fileName == cUnknownError)
                MessageBox.Show("Öffnen der angehängten Datei fehlgeschlagen.");
            else
                MessageBox.Show("Datei wurde geöffnet: " + Path.GetFileName(fileName));
        }

        /// <summary>
        /// Deletes the tagged file after confirmation. A declined confirmation sets fileName to
        /// null, which differs from the error marker, so cancelling shows no message; only a tag
        /// that ran no action reports failure.
        /// </summary>
        private void BelegPicMenu_DeleteBeleg(object sender, EventArgs e)
        {
            var fileName = cUnknownError;
            CallByRowStateFromTag(sender as KryptonContextMenuItem,
                (row, path) =>
                {
                    if (ReensureDeletion(path))
                    {
                        this.AttachedFiles.DeleteVerknuepfteDatei(path);
                        fileName = path;
                    }
                    else
                    {
                        fileName = null;
                    }
                },
                (row, path) =>
                {
                    if (ReensureDeletion(path))
                    {
                        this.AttachedFiles.DeleteVerknuepfteDatei(path);
                        fileName = path;
                    }
                    else
                    {
                        fileName = null;
                    }
                },
                (row, path) =>
                {
                }
                );
            DGV.NotifyCurrentCellDirty(true);
            if (fileName == cUnknownError)
                MessageBox.Show("Löschen der angehängten Datei fehlgeschlagen.");
        }

        /// <summary>
        /// Asks for confirmation with "No" as the default button, so pressing Enter keeps the file.
        /// </summary>
        bool ReensureDeletion(string path)
        {
            var FileName = Path.GetFileName(path);
            if (DialogResult.Yes == MessageBox.Show("Möchten Sie wirklich die Datei " + FileName + " endgültig löschen?", "Angehängte Datei löschen?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rights check passed to the attachment handler: adding, deleting, opening and renaming
        /// all require the edit right in the Buchhaltung scope, and any other action is refused.
        /// </summary>
        private bool AttachedFiles_HasUserRights(AttachedFilesHandlingBase.SecuredActions arg)
        {
            switch (arg)
            {
                case AttachedFilesHandlingBase.SecuredActions.AddFile:
                    return OfficeKit.UserAccessRights.HasUserRight(OfficeKit.UserAccessRights.StandardScopes.Buchhaltung, OfficeKit.UserAccessRights.Right.Edit);
                case AttachedFilesHandlingBase.SecuredActions.DeleteFile:
                    return OfficeKit.UserAccessRights.HasUserRight(OfficeKit.UserAccessRights.StandardScopes.Buchhaltung, OfficeKit.UserAccessRights.Right.Edit);
                case AttachedFilesHandlingBase.SecuredActions.OpenFile:
                    return OfficeKit.UserAccessRights.HasUserRight(OfficeKit.UserAccessRights.StandardScopes.Buchhaltung, OfficeKit.UserAccessRights.Right.Edit);
                case AttachedFilesHandlingBase.SecuredActions.RenameFile:
                    return OfficeKit.UserAccessRights.HasUserRight(OfficeKit.UserAccessRights.StandardScopes.Buchhaltung, OfficeKit.UserAccessRights.Right.Edit);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Moves each row's attachment folder to its final name through RenameDetailFolder, passing
        /// Guid, original key, running number and whether the row is still temporary. A rename
        /// failure is rethrown as an IOException naming the Guid, key and running number, and ends
        /// the loop. Returns true once every row was handled.
        /// </summary>
        public bool AttachedFiles_RenameFolders()
        {
            var rootName = Owner.GetAttachedFilesMainFolderName();

            // The rows are copied into an array first because the loop writes to the Guid column
            // of the rows it visits.
            foreach (var fileInfo in DGV.DataSource
                .GetAttachedDataView().Cast<DataRowView>().Select(drv => drv.Row).Select(r => new AttachedFilesInfo(this, r))
                .ToArray())
            {
                try
                {
                    if (AttachedFiles.RenameDetailFolder(fileInfo.Guid, fileInfo.FinalPrimaryKey, fileInfo.LfdNr, fileInfo.isTemp))
                    {
                        // Clearing the Guid means a later run no longer passes a Guid for this
                        // row; the previous row state is applied again afterwards, so this
                        // clearing does not leave the row in a different state.
                        if (fileInfo.Guid != null)//don't rerun the renaming
                        {
                            var oldState = fileInfo.State;
                            fileInfo.row[colGuid] = DBNull.Value;
                            fileInfo.row.EnsureRowState(oldState);
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new IOException($"Umbenennung nicht möglich für {fileInfo.Guid} nach {fileInfo.FinalPrimaryKey} mit Info {fileInfo.LfdNr}", ex);
                }
            }
            return true;
        }

        /// <summary>
        /// Snapshot view of one bound row for the folder routines: its state, whether it is still
        /// temporary, its final key, its running number and its Guid.
        /// </summary>
        class AttachedFilesInfo
        {
            public AttachedFilesInfo(KassenbuchDetail_RowTypesHelper Owner, DataRow row)
            {
                this.Owner = Owner;

                this.row = row;
            }

            public KassenbuchDetail_RowTypesHelper Owner;
            public DataRow row { get; private set; }
            public DataRowState State
            {
                get
                {
                    if (row == null)
                        return (DataRowState)(-1);
                    else
                        return row.RowState;
                }
            }
            /// <summary>
            /// Only Unchanged and Modified rows have a saved key; every other state, including the
            /// missing-row value, counts as temporary.
            /// </summary>
            public bool isTemp
            {
                get
                {
                    switch (this.State)
                    {
                        case DataRowState.Unchanged:
                        case DataRowState.Modified:
                            return false;
                        case DataRowState.Detached:
                        case DataRowState.Added:
                        case DataRowState.Deleted:
                        default:
                            return true;
                    }
                }
            }
            /// <summary>
            /// Null for temporary rows; callers that filter out temporary rows first can read
            /// .Value safely.
            /// </summary>
            public int? FinalPrimaryKey
            {
                get
                {
                    switch (this.State)
                    {
                        case DataRowState.Unchanged:
                        case DataRowState.Modified:
                            return (int)row[Owner.colPK_Original];
                        case DataRowState.Deleted:
                        case DataRowState.Detached:
                        case DataRowState.Added:
                        default:
                            return null;
                    }
                }
            }
            public string LfdNr
            {
                get
                {
                    return row[Owner.colLfdNr].ToString();
                }
            }
            public Guid? Guid
            {
                get
                {
                    var g = row[Owner.colGuid];
                    if (g is Guid)
                        return (Guid)g;
                    else
                        return null;
                }
            }
        }

        /// <summary>
        /// Rebuilds DirName.zip from the folder after cleaning it, keeping the previous zip as .bak
        /// until the new one exists. In the finally block the backup is deleted if a zip exists and
        /// the build either succeeded or never moved the old zip; otherwise any partial zip is
        /// removed and the backup is moved back. Example: when CreateFromDirectory throws after the
        /// old zip was moved, created is false and moved is true, so the .bak becomes the zip
        /// again.
        /// </summary>
        private static void AttachedFiles_CreateZip(string DirName, string[] cleanupPKs)
        {
            AttachedFiles_CleanupFolders(DirName, cleanupPKs);
            var DirNameZip = DirName + ".zip";
            var DirNameZipBak = DirNameZip + ".bak";

            var srcF = DirName;
            bool moved = false;
            bool created = false;
            try
            {
                // A .bak left over from an earlier run is removed so File.Move below does not fail
                // on an existing target.
                if (File.Exists(DirNameZipBak))
                    File.Delete(DirNameZipBak);
                if (File.Exists(DirNameZip))
                {
                    File.Move(DirNameZip, DirNameZipBak);
                    moved = true;
                }
                System.IO.Compression.ZipFile.CreateFromDirectory(srcF, DirNameZip);
                created = true;
            }
            finally
            {
                if (File.Exists(DirNameZipBak))
                {
                    if (File.Exists(DirNameZip) && (created || !moved))
                        File.Delete(DirNameZipBak);
                    else
                    {
                        if (File.Exists(DirNameZip))
                            File.Delete(DirNameZip);
                        File.Move(DirNameZipBak, DirNameZip);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the folder with the contents of its zip when the zip exists, parking the
        /// current folder as "_Backup" until extraction finishes. The finally block drops the
        /// parked copy on success and moves it back on failure, mirroring the zip builder. Without
        /// a zip the folder is only cleaned up.
        /// </summary>
        private static void AttachedFiles_RestoreFromZip(string DirName, string[] cleanupPKs)
        {
            var DirNameZip = DirName + ".zip";
            if (File.Exists(DirNameZip))
            {
                var DirNameBak = DirName;
                var DirNameTemp = DirNameBak + "_Backup";
                bool moved = false;
                bool extracted = false;

                try
                {
                    if (Directory.Exists(DirNameTemp))
                        Directory.Delete(DirNameTemp, true);
                    if (Directory.Exists(DirNameBak))
                    {
                        Directory.Move(DirNameBak, DirNameTemp);
                        moved = true;
                    }
                    System.IO.Compression.ZipFile.ExtractToDirectory(DirNameZip, DirNameBak);
                    extracted = true;
                }
                finally
                {
                    if (Directory.Exists(DirNameTemp))
                    {
                        if (Directory.Exists(DirNameBak) && (extracted || !moved))
                            Directory.Delete(DirNameTemp, true);
                        else
                        {
                            if (Directory.Exists(DirNameBak))
                                Directory.Delete(DirNameBak, true);
                            Directory.Move(DirNameTemp, DirNameBak);
                        }
                    }
                }
            }
            else
            {
                AttachedFiles_CleanupFolders(DirName, cleanupPKs);
            }

        }

        /// <summary>
        /// Collects the formatted keys of all saved rows and then, on a thread-pool task run as
        /// OFAdmin, either restores the folder tree from its zip or cleans it and builds a new zip.
        /// The method returns without waiting for that task, so callers do not see its result or
        /// its exceptions.
        /// </summary>
        public void AttachedFiles_CleanupFolders(bool RestorePreviousVersion)
        {
            var dataRows = DGV.DataSource.GetAttachedDataView().Cast<DataRowView>().Select(drv => drv.Row);
            var cleanupInfos = dataRows
                .Select(r => new AttachedFilesInfo(this, r))
                .Where(a => !a.isTemp)
                .Select(a => AttachedFiles.GetFormattedKey(a.FinalPrimaryKey.Value))
                .ToArray();

            var DirName = AttachedFiles.DirName;
            var FullDirName = AttachedFiles.GetFullPath("");
            Task.Run(() =>
                {
                    ImpersonatedIOExtensions.InvokeAs<OFAdmin>(() =>
                    {
                        if (RestorePreviousVersion)
                            AttachedFiles_RestoreFromZip(FullDirName, cleanupInfos);
                        else
                            AttachedFiles_CreateZip(FullDirName, cleanupInfos);
                    });
                });
        }
        /// <summary>
        /// Deletes every file attached to the given row by way of the attachment handler; rows
        /// without attachments are left alone.
        /// </summary>
        public void AttachedFiles_CleanupFolderFor(DataRow r)
        {
            string[] files;
            if (this.HasBeleg(r, out files))
            {
                foreach (var file in files)
                {
                    AttachedFiles.DeleteVerknuepfteDatei(file);
                }
            }
            this.HasBeleg(r, out files);
        }

        /// <summary>
        /// Deletes all "Temp_*" folders, then every "LfNr * ID *" folder whose name does not end in
        /// "ID " plus one of the given keys. For each key only the first matching folder is kept;
        /// an empty key list deletes every such folder.
        /// </summary>
        private static void AttachedFiles_CleanupFolders(string DirName, string[] cleanupPKs)
        {
            if (Directory.Exists(DirName))
            {
                foreach (var path in Directory.GetDirectories(DirName, "Temp_*"))
                {
                    Directory.Delete(path, true);
                }

                var Eintraege = Directory.GetDirectories(DirName, "LfNr * ID *").ToList();
                foreach (var key in cleanupPKs)
                {
                    var existing = Eintraege.Where(dir => dir.EndsWith("ID " + key)).FirstOrDefault();
                    if (existing != null)
                        Eintraege.Remove(existing);
                }
                foreach (var path in Eintraege)
                {
                    Directory.Delete(path, true);
                }
            }
        }

        /// <summary>
        /// True when the current row is known to be unlocked or has not been inspected yet; a row
        /// cached as locked cannot be deleted.
        /// </summary>
        public bool CanDeleteRow => LastReadOnlyState != true;

        /// <summary>
        /// Locks every entry dated on or before the given day and, unless one of those entries is
        /// dated exactly that day, adds a Sperreintrag row for it. Example: entries dated the 1st,
        /// 3rd and 5th with a lock date of the 4th: the first two receive today's date as lock
        /// date, the 5th stays open, and because no entry is dated the 4th a new lock row dated the
        /// 4th is added.
        /// </summary>
        internal void ZeilenSperren(DateTime SperrDatum)
        {
            SperrDatum = SperrDatum.Date;
            var dv = BS.GetAttachedDataView();
            var col_LfdNr = IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn("lfd Num" + "mer", dv.Table);
            var letzterSperreintrag = "";

            // ggf. vorhanden Zeile prüfen, ob ein Sperr-Zeile mit dem selben Datum vorhanden ist, ist sind eh korrekt hinterlegt...
            bool hatSperrzeile = false;
            foreach (DataRowView drv in dv)
            {
                DataRow r = drv.Row;
                var d = r[colDatum];
                var s = r[colSperrDatum];
                // The time part is dropped on both sides, so an entry at any time on the lock day
                // counts as on or before it.
                if (d is DateTime && SperrDatum >= ((DateTime)d).Date)
                {
                    if (SperrDatum == ((DateTime)d).Date)
                        hatSperrzeile = true;
                    if (!(s is DateTime))
                    {
                        // Rows already locked keep their earlier lock date; newly locked rows get
                        // today's date rather than the chosen lock day.
                        r[colSperrDatum] = DateTime.Today;
                        var i = r[col_LfdNr].ToString();
                        // Tracks the highest running number among the newly locked rows using the
                        // cash book's own running-number ordering; the empty string is the
                        // starting value.
                        if (KassenbuchDetailSorting.CompareLfdNummer(letzterSperreintrag, i) < 0)
                            letzterSperreintrag = i;
                    }
                }
            }

            if (!hatSperrzeile)
            {
                var colBeschrieb = IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn("Beschreibung", dv.Table);
                var newRow = BS.CreateNewShownDataRow();
                newRow[colDatum] = SperrDatum;
                newRow[colSperrDatum] = SperrDatum;
                newRow[colGeloescht] = false;
                newRow[colDetailTyp] = TKassenBuchDetailTyp_FixedChoice.ID.Sperreintrag;
                newRow[colBeschrieb] = "Sperreintrag: Dieses Datum und frühere Tage wurden gesperrt.";
                // The row is added to the table before its running number is set; the number is
                // the last locked number followed by "*", so it sorts right after the rows it
                // closes.
                dv.Table.Rows.Add(newRow);
                newRow[col_LfdNr] = letzterSperreintrag + "*";

                // Columns set above, plus the key column, which the fill loop below must not
                // overwrite.
                var ColumnsAlreadyFilled = new List<DataColumn>(new[]
                {
                    dv.Table.PrimaryKey[0],colSperrDatum,colDatum,colDetailTyp,colGeloescht,
                    colBeschrieb,col_LfdNr
                });

                //// alle Spalten füllen die Leer sind
                foreach (DataColumn c in dv.Table.Columns)
                {
                    // Read-only and expression columns are computed by the table, and columns that
                    // disallow nulls already hold a default, so only the remaining nullable
                    // columns are explicitly cleared to DBNull.
                    if (c.ReadOnly)
                        continue; // Expressionfilled und id incrementor spalten
                    if (!string.IsNullOrEmpty(c.Expression))
                        continue; // Expressionfilled
                    if (!c.AllowDBNull)
                        continue; // ersatzwert bereits gegeben
                    if (ColumnsAlreadyFilled.Contains(c))
                        continue;

                    newRow[c] = DBNull.Value;
                }
            }
            // Repaints the first column, whose cells show the icons derived from the lock dates
            // that were just set.
            DGV.InvalidateColumn(0);
        }
    }
}
