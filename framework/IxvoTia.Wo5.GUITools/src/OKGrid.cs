/*
 * Implements a data grid that binds only to an OKBindingSource and, after binding, rebuilds its
 * columns into typed grid columns chosen from each parsed DataPropertyName: text, currency,
 * percent, date, rich text, or a drop-down showing the parent row's "Bezeichnung". The DataSource
 * setter and OnDataSourceChanged keep gridBS and the base DataSource in step, and
 * OnDataBindingComplete starts DoOwnBinding, which swaps columns while paint and layout are
 * suspended and then restores the saved layout as a memento. A shared context menu is rebuilt on
 * each trigger with copy, column visibility and row height entries. Rows are sized either by fixed
 * multiples of a base height or to their content, the latter deferred through BeginInvoke. The
 * grid also tracks validation and focus loss to mark selection changes as untrusted, keeps a
 * record count text, and turns DataRow error XML into cell error texts.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Remoting.Helpers;
using static IxvoTia.OfficeKit.Shared.DataColumnParser;
using IxvoTia.Wo5.GUITools.Controls;
using static IxvoTia.OfficeKit.Shared.DataRowErrorHandling;
using IxvoTia.OfficeKit.Memento;

using static IxvoTia.OfficeKit.UserAccessRights;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using SettingsManager = IxvoTia.OfficeKit.Plugin.SettingsManager;
using IxvoTia.OfficeKit.Remoting.Caching;
using System.Text;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.RemoteLoader;

#endregion

namespace IxvoTia.Wo5.GUITools
{
	/// <summary>
	/// Gridsteuerelement für Office-Freund-Programme.
	/// </summary>
	public sealed partial class OKGrid : OKGridBase, IMementoOwner
	{

		#region Datendeklarationen
		/// <summary>
		/// Row template height minus the default vertical cell padding, taken once in
		/// DefaultValues; SetRowHeightMode uses it as the Normal height and as the base for the
		/// Double and Triple heights.
		/// </summary>
		private int defaultRowHeightMeasure;
		/// <summary>
		/// Current row height mode. While the grid is hidden the RowHeightMode setter only stores
		/// the value here and sets RowHeightModeChanged.
		/// </summary>
		private RowHeightEnum rowHeight;
		/// <summary>
		/// Set when RowHeightMode was given a different value while the grid was hidden;
		/// OnVisibleChanged_RowHeightMode applies the stored mode and clears it.
		/// </summary>
		private bool RowHeightModeChanged;
		/// <summary>
		/// True for the whole of DoOwnBinding. It makes AllowOwnBinding false (blocking re-entry),
		/// makes the cell event overrides return without calling the base, and makes OnDataError
		/// cancel errors silently.
		/// </summary>
		private bool DoingOwnBindings;
		/// <summary>
		/// Menu part registered with the grid's context menu in the constructor;
		/// OKGrid_ContextMenuTriggered clears and refills it on each trigger, and column visibility
		/// provider setups attach to it.
		/// </summary>
		private KryptonContextMenuItems ColumnConfigAccess = new KryptonContextMenuItems();
		private Hashtable PendingDataColumnAdding = new Hashtable();
		/// <summary>
		/// Product of all scale factors passed to ScaleControl. GetKonfiguration divides fixed
		/// column widths by it and SetKonfiguration multiplies them back, so stored widths stay
		/// unscaled: at 1.25, a 125 px column is stored as 100.
		/// </summary>
		private SizeF actualScaleFactor = new SizeF(1f, 1f);
		#endregion
		#region Konstruktoren / Dispose / Create

		/// <summary>
		/// Runs once for the type. The cache set up here creates a DataColumnParseResult from a
		/// DataPropertyName on first request; DoOwnBinding reads parse results through it instead
		/// of parsing each column again.
		/// </summary>
		static OKGrid()
		{
			RegisterWithAssemblyInfo.Register();
			CachedMethodResults<OKGrid, string, DataColumnParseResult>.Initialize(name => new DataColumnParseResult(name), null);
		}

		/// <summary>
		/// DefaultValues runs before InitializeComponent, so the row template height it reads is
		/// the initial one. Both menu parts are registered on the first menu access, and the
		/// trigger handler refills them every time the menu opens.
		/// </summary>
		public OKGrid()
		{
			DefaultValues();
			InitializeComponent();
			KitContextMenu.AvailableMenuAccesses[0].RegisterMenuPart(Zeilenhoehe);
			KitContextMenu.AvailableMenuAccesses[0].RegisterMenuPart(ColumnConfigAccess);
			KitContextMenu.AvailableMenuAccesses[0].ContextMenuTriggered += OKGrid_ContextMenuTriggered;
		}
		#endregion

		#region Column Visibility ContextMenu management
		/// <summary>
		/// Designer-serialized setups; only those whose menu access names an owner are attached, by
		/// AttachColumnVisibilityProviders.
		/// </summary>
		[Category("KIT.ColumnVisibility")]
		[Description("Provider of the ContextMenu displaying the ColumnVisibility")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public List<ColumnVisibilityInfoProviderSetup> ColumnVisibilityProviders
		{
			// Returns the same list instance each time and has no setter, so the designer fills it
			// by adding items.
			get { return _ColumnVisibilityProviders; }
		}
		private List<ColumnVisibilityInfoProviderSetup> _ColumnVisibilityProviders = new List<ColumnVisibilityInfoProviderSetup>();
		[Category("KIT.ColumnVisibility")]
		[Description("Provider of the ContextMenu displaying the ColumnVisibility")]
		[DefaultValue((string)null)]
		public string ColumnVisibilityDefaultHeader
		{
			get { return _ColumnVisibilityDefaultHeader; }
			set { _ColumnVisibilityDefaultHeader = value; }
		}
		private string _ColumnVisibilityDefaultHeader = null;


		/// <summary>
		/// Detaches any earlier set first, so a second call does not attach a setup twice.
		/// OnVisibleChanged calls it when the grid becomes visible and nothing is attached yet.
		/// </summary>
		public void AttachColumnVisibilityProviders()
		{
			if (AttachedColumnVisibilityProviders != null) RemoveColumnVisibilityProviders();
			List<ColumnVisibilityInfoProviderSetup> LIST = new List<ColumnVisibilityInfoProviderSetup>();
			foreach (ColumnVisibilityInfoProviderSetup setup in ColumnVisibilityProviders)
			{
				// Setups with an empty OwnerAsString are skipped and not remembered, so
				// RemoveColumnVisibilityProviders will not touch them.
				if (!string.IsNullOrEmpty(setup.ContextMenuAccess.OwnerAsString))
				{
					setup.Attach(this);
					LIST.Add(setup);
				}
			}
			// Records exactly the setups attached here; RemoveColumnVisibilityProviders detaches
			// this list.
			AttachedColumnVisibilityProviders = LIST.ToArray();
		}

		/// <summary>
		/// Expects a prior attach: it iterates AttachedColumnVisibilityProviders without a null
		/// check, and AttachColumnVisibilityProviders only calls it when that array is set.
		/// </summary>
		public void RemoveColumnVisibilityProviders()
		{
			foreach (ColumnVisibilityInfoProviderSetup setup in AttachedColumnVisibilityProviders)
				setup.Remove(this);
			AttachedColumnVisibilityProviders = null;
		}

		/// <summary>
		/// Null means not attached; OnVisibleChanged uses the null as the signal to attach.
		/// </summary>
		private ColumnVisibilityInfoProviderSetup[] AttachedColumnVisibilityProviders = null;


		/// <summary>
		/// Links an external context menu provider to the grid's ColumnConfigAccess part. Its
		/// trigger is forwarded to the owner's handler, which gives only the column check items
		/// unless the sender is a menu access owned by the grid's own KitContextMenu.
		/// </summary>
		public class ColumnVisibilityInfoProviderSetup : KitContextMenuProviderBase.ContextMenuProviderSetup
		{
			private OKGrid Owner;

			public ColumnVisibilityInfoProviderSetup()
			{
			}

			public ColumnVisibilityInfoProviderSetup(IKitContextMenuProvider Provider, int ContextMenuIndex) : base(Provider, ContextMenuIndex)
			{
			}

			public ColumnVisibilityInfoProviderSetup(KitContextMenuProviderBase.MenuAccess MenuAccess) : base(MenuAccess)
			{
			}

			internal void Attach(OKGrid Owner)
			{
				// The owner is stored before attaching so that a trigger raised after Attach can
				// already be forwarded.
				this.Owner = Owner;
				Attach(Owner.ColumnConfigAccess);
			}

			protected override void ContextMenuAccess_ContextMenuTriggered(object sender, EventArgs e)
			{
				Owner.OKGrid_ContextMenuTriggered(sender, e);
			}

			/// <summary>
			/// Detaches from the menu part first and then drops the owner reference, so no
			/// forwarding happens after removal.
			/// </summary>
			internal void Remove(OKGrid Owner)
			{
				Remove(Owner.ColumnConfigAccess);
				this.Owner = null;
			}
		}

		#endregion
		#region Ereignisse
		#region VisibleChanged

		/// <summary>
		/// Providers are attached lazily on becoming visible, before the base raises VisibleChanged
		/// to subscribers.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			if (Visible)
			{
				if (AttachedColumnVisibilityProviders == null) AttachColumnVisibilityProviders();
			}
			base.OnVisibleChanged(e);
		}
		#endregion
		#region ContextMenu Management

		/// <summary>
		/// The select-all and row copy entries exist only when MultiSelect is on, and the row copy
		/// entries also need the user right checked here. CopySelectRowsToClipBoard reads the
		/// false/true argument back from the item's Tag to decide on header text. Cell copy is
		/// always offered.
		/// </summary>
		private void ContextMenu_CreateMultiSelect(KryptonContextMenuItems MenuItems)
		{
			MenuItems.Items.Add(CMCHelper.CreateMenuHeading("Allgemein"));
			if (MultiSelect)
			{
				MenuItems.Items.Add(CMCHelper.CreateItem("Alles markieren", null, SelectAllRowsInGrid));
				if (GUIHelpers.HasUserRight(StandardScopes.Applications, IxvoTia.OfficeKit.UserAccessRights.Right.SecurityOfficeFreundXp, false, false))
				{
					MenuItems.Items.Add(CMCHelper.CreateItem("Zeilen kopieren", false, CopySelectRowsToClipBoard));
					MenuItems.Items.Add(CMCHelper.CreateItem("Zeilen kopieren (inklusive Überschriften)", true, CopySelectRowsToClipBoard));
				}
			}
			MenuItems.Items.Add(CMCHelper.CreateItem("Zelleninhalt kopieren", false, CopyCellContentToClipBoard));
		}

		/// <summary>
		/// Puts the column check items into a submenu. The "show all" entry is added to
		/// ColumnConfigAccess itself, which is also the list the only caller passes in; it appears
		/// only when at least one listed column is hidden.
		/// </summary>
		private void ContextMenu_CreateColumnVisibility(KryptonContextMenuItems MenuItems)
		{
			MenuItems.Items.Add(CMCHelper.CreateMenuHeading("Spalten Sichtbarkeit"));
			KryptonContextMenuItem Ein_und_Ausblenden = CMCHelper.CreateItem("Spalten ein/ausblenden");
			KryptonContextMenuItems DropDown1 = new KryptonContextMenuItems();
			Ein_und_Ausblenden.Items.Add(DropDown1);
			MenuItems.Items.Add(Ein_und_Ausblenden);
			if (ContextMenu_CreateColumnVisibilityItems(DropDown1))
			{
				ColumnConfigAccess.Items.Add(CMCHelper.CreateItem("Alle Spalten anzeigen", null, showAllCols));
			}
		}

		/// <summary>
		/// Lists each column whose parse result is grid-editable as a check item tagged with the
		/// column, and starts a new menu column with a vertical separator every 15 items: with 20
		/// such columns the check at the 16th item sees Count 15 &gt; 14, adds a separator and
		/// resets, giving 15 + 5. Returns true when any listed column is hidden.
		/// </summary>
		private bool ContextMenu_CreateColumnVisibilityItems(KryptonContextMenuItems DropDown)
		{
			int Count = 0;
			const int Elements_per_Column = 15;
			bool ret = false;
			foreach (DataGridViewColumn column in Columns)
			{
				DataColumnParseResult Result = new DataColumnParseResult(column.DataPropertyName);
				if (Result.IsGridEditable)
				{
					bool Checked = column.Visible;
					if (!Checked) ret = true;
					string Text;
					if (Count > Elements_per_Column - 1)
					{
						DropDown.Items.Add(new KryptonContextMenuSeparator { Horizontal = false });
						Count = 0;
					}
					Text = column.HeaderText;
					DropDown.Items.Add(CMCHelper.CreateCheckItem(Text, column, Checked, false, this.item_CheckedChanged));
					Count++;
				}
			}
			return ret;
		}

		/// <summary>
		/// FromMe is true only when the sender is a MenuAccess owned by this grid's KitContextMenu.
		/// ColumnConfigAccess is cleared on every trigger, so entries never pile up between
		/// openings.
		/// </summary>
		private void OKGrid_ContextMenuTriggered(object sender, EventArgs e)
		{
			bool FromMe;
			if (sender is KitContextMenuProviderBase.MenuAccess)
				FromMe = ((KitContextMenuProviderBase.MenuAccess)sender).IsOwner(KitContextMenu);
			else
				FromMe = false;

			ColumnConfigAccess.Items.Clear();

			// Own menu: headings, copy entries, the visibility submenu and row height entries. Any
			// other menu gets only the bare column check items, without heading or submenu.
			if (FromMe)
			{
				ContextMenu_CreateMultiSelect(ColumnConfigAccess);
				ContextMenu_CreateColumnVisibility(ColumnConfigAccess);
				// Zeilenhoehe is cleared and refilled only for the own menu; it stays as it was
				// for other senders.
				Zeilenhoehe.Items.Clear();
				// Only the Normal and Optimal modes are offered here; Double and Triple can be set
				// through RowHeightMode.
				if (RowHeightModeEditable)
				{
					Zeilenhoehe.Items.Add(CMCHelper.CreateMenuHeading("Zeilenhöhe"));
					Zeilenhoehe.Items.Add(new RowHeightToolStripMenuItem(this, RowHeightEnum.Normal));
					Zeilenhoehe.Items.Add(new RowHeightToolStripMenuItem(this, RowHeightEnum.Optimal));
				}
			}
			else
			{
				ContextMenu_CreateColumnVisibilityItems(ColumnConfigAccess);
			}

		}

		#endregion

		private void SelectAllRowsInGrid(object sender, EventArgs e)
		{
			SelectAll();
		}

		/// <summary>
		/// Returns without touching the clipboard when there is no current cell (either coordinate
		/// -1) or the value is null or its text is empty.
		/// </summary>
		private void CopyCellContentToClipBoard(object sender, EventArgs e)
		{
			if (CurrentCellAddress.X < 0 || CurrentCellAddress.Y < 0) return;
			object cellValue = Rows[CurrentCellAddress.Y].Cells[CurrentCellAddress.X].Value;
			if (cellValue == null || string.IsNullOrEmpty(cellValue.ToString())) return;
			Clipboard.SetText(cellValue.ToString());
		}

		/// <summary>
		/// The copy mode set here stays on the grid after the copy. Nothing happens when no cell is
		/// selected. On ExternalException, which Clipboard.SetDataObject raises when the clipboard
		/// cannot be opened, showMessage is cleared so only the error box appears; otherwise the
		/// finally block shows the success box.
		/// </summary>
		private void CopySelectRowsToClipBoard(object sender, EventArgs e)
		{
			bool showMessage = true;
			// The sender must be a KryptonContextMenuItem whose Tag is a bool, as created in
			// ContextMenu_CreateMultiSelect; any other sender fails the cast.
			if (((bool)(((KryptonContextMenuItem)sender).Tag)))
				ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
			else
				ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;

			if (GetCellCount(DataGridViewElementStates.Selected) > 0)
			{
				try
				{
					// Add the selection to the clipboard.
					Cursor.Current = Cursors.WaitCursor;
					Clipboard.SetDataObject(GetClipboardContent());
				}
				catch (ExternalException)
				{
					Cursor.Current = Cursors.Default;
					showMessage = false;
					MessageBox.Show(@"Es ist ein Fehler bei dem kopieren der Daten in die Zwischenablage aufgetreten. Bitte nochmals probieren", @"office freund", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				finally
				{
					Cursor.Current = Cursors.Default;

					if (showMessage)
					{
						StringBuilder ShowText = new StringBuilder();
						ShowText.Append(@"Die ausgewählten Daten wurden in die Zwischenablage kopiert.");
						ShowText.AppendLine(Environment.NewLine);
						ShowText.AppendLine(@"Sie können jetzt diese Daten (z.B. in Excel) direkt einfügen und verwenden.");
						MessageBox.Show(ShowText.ToString(), @"office freund", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
				}
			}
		}

		/// <summary>
		/// Affects the same grid-editable columns the visibility menu lists; other hidden columns
		/// stay hidden.
		/// </summary>
		private void showAllCols(object sender, EventArgs e)
		{
			foreach (DataGridViewColumn current in Columns)
			{
				DataColumnParseResult Result = new DataColumnParseResult(current.DataPropertyName);
				if (Result.IsGridEditable)
				{
					current.Visible = true;
				}
			}
		}

		/// <summary>
		/// Reacts only to menu items tagged with a DataGridViewColumn and mirrors the check state
		/// into the column's visibility.
		/// </summary>
		private void item_CheckedChanged(object sender, EventArgs e)
		{
			KryptonContextMenuItem mi = sender as KryptonContextMenuItem;
			if (mi == null) return;
			DataGridViewColumn col = mi.Tag as DataGridViewColumn;
			if (col == null) return;
			col.Visible = mi.Checked;
		}


		/// <summary>
		/// Called before InitializeComponent. With a template height of 22 and padding of 2 at top
		/// and bottom, defaultRowHeightMeasure becomes 18. MinimumHeight is pinned to the initial
		/// template height.
		/// </summary>
		private void DefaultValues()
		{
			AllowUserToResizeRows = true;
			AllowUserToOrderColumns = true;
			AllowUserToDeleteRows = true;
			AllowUserToAddRows = true;
			DefaultCellStyle.WrapMode = DataGridViewTriState.True;
		
			defaultRowHeightMeasure = this.RowTemplate.Height - this.DefaultCellStyle.Padding.Vertical; 
			this.RowTemplate.MinimumHeight = this.RowTemplate.Height;
		}

		/// <summary>
		/// Detaches all five handlers from the editing control last seen; does nothing when there
		/// is none.
		/// </summary>
		private void UnregisterEditingControlEvents()
		{
			if (_EditingControl == null) return;
			_EditingControl.TextChanged -= EditingControl_TextChanged;
			_EditingControl.PreviewKeyDown -= EditingControl_PreviewKeyDown;
			_EditingControl.KeyDown -= EditingControl_KeyDown;
			_EditingControl.KeyPress -= EditingControl_KeyPress;
			_EditingControl.KeyUp -= EditingControl_KeyUp;
		}

		/// <summary>
		/// Editing control that the forwarding handlers are attached to, from
		/// OnEditingControlShowing until OnCellEndEdit.
		/// </summary>
		private Control _EditingControl = null;

		/// <summary>
		/// DataGridView reuses editing controls across cells, so handlers are removed before being
		/// added again; removing an absent handler does nothing, and without this step each edit
		/// would add another subscription. Afterwards a text editor's MaxLength is taken from the
		/// bound DataColumn or, when the source has no DataTable, from the current item's
		/// ISourcePropertyInfo.
		/// </summary>
		protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
		{
			_EditingControl = e.Control;
			UnregisterEditingControlEvents();
			_EditingControl.TextChanged += EditingControl_TextChanged;
			_EditingControl.PreviewKeyDown += EditingControl_PreviewKeyDown;
			_EditingControl.KeyDown += EditingControl_KeyDown;
			_EditingControl.KeyPress += EditingControl_KeyPress;
			_EditingControl.KeyUp += EditingControl_KeyUp;

			base.OnEditingControlShowing(e);

			// The column is looked up by the current cell's column index, which is the cell being
			// edited.
			DataGridViewColumn c = Columns[CurrentCellAddress.X];
			if (c.ValueType == typeof(string))
			{
				DataTable dt = DataTableInBindingSourceTools.GetAttachedDataTable(DataSource);
				if (dt != null)
				{
					DataColumn dc = dt.Columns[c.DataPropertyName];
					// Only a positive MaxLength is applied; a DataColumn reports -1 when its
					// length is unlimited. The else-if chain picks the first matching editor type.
					if (dc != null && dc.MaxLength > 0)
						if (e.Control is TextBoxBase)
							((TextBoxBase)e.Control).MaxLength = dc.MaxLength;
						else if (e.Control is KryptonTextBox)
							((KryptonTextBox)e.Control).MaxLength = dc.MaxLength;
						else if (e.Control is KryptonRichTextBox)
							((KryptonRichTextBox)e.Control).MaxLength = dc.MaxLength;
				}
				else
				{
					// Without a DataTable, the current item itself may describe its properties and
					// their maximum lengths.
					object o = DataSource.Current;
					if (o is ISourcePropertyInfo)
					{
						ISourcePropertyInfo sFactory = (ISourcePropertyInfo)o;
						PropertyDescriptor p = sFactory.GetProperty(c.DataPropertyName);
						if (e.Control is TextBoxBase)
							((TextBoxBase)e.Control).MaxLength = sFactory.GetMaxLength(p);
						else if (e.Control is KryptonTextBox)
							((KryptonTextBox)e.Control).MaxLength = sFactory.GetMaxLength(p);
						else if (e.Control is KryptonRichTextBox)
							((KryptonRichTextBox)e.Control).MaxLength = sFactory.GetMaxLength(p);
					}
				}
			}
		}

		/// <summary>
		/// Handlers are detached before the base raises CellEndEdit. In Optimal mode the edited row
		/// is fitted to all its cells again, because the edited text may change its line count.
		/// </summary>
		protected override void OnCellEndEdit(DataGridViewCellEventArgs e)
		{
			UnregisterEditingControlEvents();
			_EditingControl = null;
			base.OnCellEndEdit(e);

			if (RowHeightMode == RowHeightEnum.Optimal)
			{
				AutoResizeRow(e.RowIndex, DataGridViewAutoSizeRowMode.AllCells);
			}
		}

		public delegate void EditingControlStandardEventHandler(object sender, EditingControlStandardEventArgs e);

		/// <summary>
		/// Carries the editing control, the current cell and the original key or text event
		/// arguments of a forwarded editing-control event.
		/// </summary>
		public class EditingControlStandardEventArgs : EventArgs
		{
			private Control EditingControl;
			private DataGridViewCell CurrentCell;
			private EventArgs ChildEventArgs;

			public EditingControlStandardEventArgs(Control EditingControl, DataGridViewCell CurrentCell, EventArgs ChildEventArgs)
			{
				this.EditingControl = EditingControl;
				this.CurrentCell = CurrentCell;
				this.ChildEventArgs = ChildEventArgs;
			}
		}

		/// <summary>
		/// Each forwarding handler returns when the base grid has no editing control, raises only
		/// when subscribed, and uses the grid as sender with the original arguments inside.
		/// </summary>
		public event EditingControlStandardEventHandler EditingControlKeyUp;
		private void EditingControl_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (EditingControl == null) return;
			if (EditingControlKeyUp != null)
				EditingControlKeyUp(this, new EditingControlStandardEventArgs(EditingControl, CurrentCell, e));
		}

		public event EditingControlStandardEventHandler EditingControlKeyPress;
		private void EditingControl_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (EditingControl == null) return;
			if (EditingControlKeyPress != null)
				EditingControlKeyPress(this, new EditingControlStandardEventArgs(EditingControl, CurrentCell, e));
		}

		public event EditingControlStandardEventHandler EditingControlKeyDown;
		private void EditingControl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (EditingControl == null) return;
			if (EditingControlKeyDown != null)
				EditingControlKeyDown(this, new EditingControlStandardEventArgs(EditingControl, CurrentCell, e));
		}

		public event EditingControlStandardEventHandler EditingControlPreviewKeyDown;
		private void EditingControl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			if (EditingControl == null) return;
			if (EditingControlPreviewKeyDown != null)
				EditingControlPreviewKeyDown(this, new EditingControlStandardEventArgs(EditingControl, CurrentCell, e));
		}

		public event EditingControlStandardEventHandler EditingControlTextChanged;
		private void EditingControl_TextChanged(object sender, EventArgs e)
		{
			if (EditingControl == null) return;
			if (EditingControlTextChanged != null)
				EditingControlTextChanged(this, new EditingControlStandardEventArgs(EditingControl, CurrentCell, e));
		}

		/// <summary>
		/// The base AutoGenerateColumns is restored from the requested value because DoOwnBinding
		/// switches it off. When the source came through the base property rather than the new
		/// setter, it must be an OKBindingSource or null and is adopted as gridBS.
		/// </summary>
		protected override void OnDataSourceChanged(EventArgs e)
		{
			base.AutoGenerateColumns = AutoGenerateColumns; 
			if (!OKDataSourceSet)
			{
				if (!(base.DataSource is OKBindingSource) && (base.DataSource != null))
				{
					throw new System.ArgumentException("OKGrid arbeitet nur mit OKBindingSource als DataSource!");
				}
				RemoveBindingSource();
				// Wie im Setter wird null zur leeren Quelle (die Verwaltungen lösen beim Neuladen die Grids über die DataSource des
				// DataGridView; danach las ihr Anzeigen der Detaildaten über einer leeren Liste null: NullReferenceException).
				gridBS = (OKBindingSource)base.DataSource ?? new OKBindingSource(null, String.Empty);
				AddBindingSource();
			}
			base.OnDataSourceChanged(e);
			// Schedules a column rebuild on the next binding completion and drops the saved-state
			// flag, so the next DoOwnBinding does not reapply a layout taken for the old source.
			CheckColumns = AutoGenerateColumns;
			PerserveState = false;
		}

		/// <summary>
		/// Same handling as a source change: a new member means new columns, so the rebuild is
		/// scheduled and state is not preserved.
		/// </summary>
		protected override void OnDataMemberChanged(EventArgs e)
		{
			base.AutoGenerateColumns = AutoGenerateColumns; 
			base.OnDataMemberChanged(e);
			CheckColumns = AutoGenerateColumns;
			PerserveState = false;
		}

		/// <summary>
		/// Restores the requested column generation before the control is created and schedules a
		/// rebuild.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.AutoGenerateColumns = AutoGenerateColumns;
			base.OnCreateControl();
			CheckColumns = AutoGenerateColumns;
		}

		/// <summary>
		/// Starts as an empty source; the setter replaces null with a new empty source, so it stays
		/// non-null until Dispose clears it.
		/// </summary>
		private OKBindingSource gridBS = new OKBindingSource(null, String.Empty);
		
		/// <summary>
		/// set this to true, if you use ISourcePropertyInfo (ie. OKTableDataSetEntityFactory), because typically
		/// the are no Grid columns defined, then
		/// </summary>
		public new bool AutoGenerateColumns
		{
			get
			{
				// The compound assignment makes the value sticky: when the field is false but the
				// base is true, the getter returns true and sets the field to true. DoOwnBinding
				// turns the base off afterwards, and the field keeps the requested value for the
				// change handlers to copy back.
				return _AutoGenerateColumns |= base.AutoGenerateColumns;
			}
			set
			{
				// Setting stores the request and applies it to the base at once.
				_AutoGenerateColumns = value;
				base.AutoGenerateColumns = value;
			}
		}
		private bool _AutoGenerateColumns = true;

		/// <summary>
		/// OnDataBindingComplete runs DoOwnBinding only while this is true; source, member and
		/// control creation set it from AutoGenerateColumns, and DoOwnBinding clears it.
		/// </summary>
		internal bool CheckColumns = true;

		private void AddBindingSource()
		{ 
		}

		private void RemoveBindingSource()
		{ 
		}

		/// <summary>
		/// Gets or sets the data-bound control's list of items.
		/// </summary>
		public new OKBindingSource DataSource
		{
			get
			{
				// Returns gridBS, which can differ from base.DataSource while the setter is still
				// swapping sources.
				return gridBS;
			}
			// Assigning the current source again does nothing. OKDataSourceSet stays true while
			// the base is assigned, so OnDataSourceChanged skips its own type check and adoption,
			// and OnDataBindingComplete stores its arguments in BindingBeimSetzen instead of
			// handling them.
			set
			{
				if (value != null)
				{
					if (gridBS != value)
					{
						RemoveBindingSource();
						gridBS = value;
						AddBindingSource();
						OKDataSourceSet = true;
						try
						{
							// Mono erzeugt die Spalten schon beim Setzen (nicht erst in OnDataSourceChanged) und entfernt dabei nur selbst
							// erzeugte; wie unter .NET fallen gebundene Spalten ohne Feld in der neuen Quelle weg.
							base.AutoGenerateColumns = AutoGenerateColumns;
							// Bound columns whose DataPropertyName is not a property of the new
							// list are removed before binding; ToArray fixes the list first,
							// because removing while enumerating the column collection is not
							// allowed.
							PropertyDescriptorCollection felder = ((ITypedList)gridBS).GetItemProperties(null);
							foreach (DataGridViewColumn alt in base.Columns.Cast<DataGridViewColumn>().Where(c => c.IsDataBound && felder.Find(c.DataPropertyName, false) == null).ToArray())
								base.Columns.Remove(alt);
							base.DataSource = gridBS;
							// Cleared before the replay below so OnDataBindingComplete handles the
							// stored arguments instead of storing them again.
							OKDataSourceSet = false;
							// Eine ganz angehaltene Quelle (Bindung und Listenereignisse, wie die der Importmasken und der Detailseiten) meldet das
							// Binden erst mit ihrem Zurücksetzen nach dem Fortsetzen (ResetBindings: .NET meldet es bei jedem Reset, Monos Raster nicht).
							if (BindingBeimSetzen != null && !(gridBS.IsBindingSuspended && !gridBS.RaiseListChangedEvents))
								OnDataBindingComplete(BindingBeimSetzen);
							else if (BindingBeimSetzen != null)
								gridBS.ListChanged += BindenBeimZuruecksetzen;
						}
						catch (Exception)
						{
						}
						finally
						{
							// Runs after the catch block, which discards any exception from the
							// swap, so later binding events are never left deferred by a failed
							// assignment.
							OKDataSourceSet = false;
						}
					}
				}
				else
				{
					// A null assignment becomes a fresh empty source and goes through the normal
					// setter path.
					DataSource = new OKBindingSource(null, String.Empty);
				}
			}
		}
		/// <summary>
		/// True only inside the setter's assignment to the base DataSource.
		/// </summary>
		private bool OKDataSourceSet = false;
		/// <summary>
		/// Binding-complete arguments held back during the setter; OnDataBindingComplete clears
		/// them when it handles any binding, so a late replay does nothing.
		/// </summary>
		private DataGridViewBindingCompleteEventArgs BindingBeimSetzen;

		/// <summary>Das beim Setzen einer ganz angehaltenen Quelle gekommene Binden, gemeldet mit deren erstem Zurücksetzen.</summary>
		private void BindenBeimZuruecksetzen(object sender, ListChangedEventArgs e)
		{
			// Only a Reset counts; the handler unsubscribes at its first Reset, so it replays at
			// most once, and only if the sender is still gridBS and the arguments are still
			// pending.
			if (e.ListChangedType != ListChangedType.Reset)
				return;
			((OKBindingSource)sender).ListChanged -= BindenBeimZuruecksetzen;
			if (sender == gridBS && BindingBeimSetzen != null)
				OnDataBindingComplete(BindingBeimSetzen);
		}


		/// <summary>
		/// Applied at once when visible; otherwise stored and applied by
		/// OnVisibleChanged_RowHeightMode, with RowHeightModeChanged recording whether the value
		/// differs from the stored one.
		/// </summary>
		[Description("Sets the Default RowHeight Mode. This value may be overriden by a user configuration.")]
		[DefaultValue(RowHeightEnum.Normal)]
		[Category("KIT.Design")]
		public RowHeightEnum RowHeightMode
		{
			get
			{
				return GetRowHeightMode();
			}
			set
			{
				if (Visible)
				{
					SetRowHeightMode(value);
				}
				else
				{
					RowHeightModeChanged = ( !(value == rowHeight) );
					rowHeight = value;
				}
			}
			
			
		}

		/// <summary>
		/// Applies a mode stored while the grid was hidden, once, and clears the flag.
		/// </summary>
		private void OnVisibleChanged_RowHeightMode()
		{
			if (Visible && RowHeightModeChanged)
			{
				SetRowHeightMode(rowHeight);
				RowHeightModeChanged = false;
			}
		}

		/// <summary>
		/// Decides whether the own context menu shows the row height entries.
		/// </summary>
		[Description("If true, RowHeightMode is available with ContextMenu.")]
		[DefaultValue(false)]
		[Category("KIT.Design")]
		public bool RowHeightModeEditable
		{
			get
			{
				return _RowHeightModeEditable;
			}
			set
			{
				_RowHeightModeEditable = value;
			}
		}

		private bool _RowHeightModeEditable = false;

		/// <summary>
		/// The Description texts become the menu item texts in RowHeightToolStripMenuItem.
		/// </summary>
		public enum RowHeightEnum
		{
			[Description("einzeilig")]
			Normal,
			[Description("zweizeilig")]
			Double,
			[Description("dreizeilig")]
			Triple,
			[Description("optimal Höhe")]
			Optimal
		}

		/// <summary>
		/// For Double and Triple the base height less padding and 4 is multiplied and padding and 4
		/// are added back: with a measure of 18 and padding 4, Double gives (18-4-4)*2+4+4 = 28 and
		/// Triple 10*3+8 = 38. Optimal switches off automatic row sizing and fits only the rows now
		/// displayed, so scrolling and resizing must call it again.
		/// </summary>
		private void SetRowHeightMode(RowHeightEnum rh)
		{
			rowHeight = rh;

			switch (rowHeight)
			{ 
				case RowHeightEnum.Normal :
					RowTemplate.Height = defaultRowHeightMeasure;
					break;
				case RowHeightEnum.Double :
					RowTemplate.Height = (defaultRowHeightMeasure - DefaultCellStyle.Padding.Vertical - 4) * 2 + DefaultCellStyle.Padding.Vertical + 4;
					break;
				case RowHeightEnum.Triple :
					RowTemplate.Height = (defaultRowHeightMeasure - DefaultCellStyle.Padding.Vertical - 4) * 3 + DefaultCellStyle.Padding.Vertical + 4;
					break;
				case RowHeightEnum.Optimal :
					DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
					AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
					AutoResizeRows(DataGridViewAutoSizeRowsMode.DisplayedCells, true);
					break;
			}

			// RowTemplate only shapes newly created rows, so the bindings are reset to rebuild the
			// rows with the new height and top alignment.
			if (rh != RowHeightEnum.Optimal)
			{
				AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
				RowTemplate.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
				gridBS.ResetBindings(false);
			}
		}

		private RowHeightEnum GetRowHeightMode()
		{
			return rowHeight;
		}

		/// <summary>
		/// One entry per column. Fixed-width columns store their width divided by the current scale
		/// factor (1.5 and 150 px store 100); auto-sized columns store their mode and FillWeight
		/// instead. Style values are stored only when the column has its own style, and the sort
		/// glyph is stored as the sort order.
		/// </summary>
		private OKGridConfiguration GetKonfiguration()
		{
			OKGridConfiguration Konfig = new OKGridConfiguration();

			foreach (DataGridViewColumn col in this.Columns)
			{
				OKGridColumnConfiguration ColNeu = new OKGridColumnConfiguration();

				ColNeu.DataPropertyName = col.DataPropertyName;
				ColNeu.HeaderText = col.HeaderText;
				ColNeu.Name = col.Name;
				ColNeu.ReadOnly = col.ReadOnly;
				if (col.AutoSizeMode == DataGridViewAutoSizeColumnMode.NotSet)
				{
					ColNeu.AutoSizeColumnMode = DataGridViewAutoSizeColumnMode.NotSet;
					ColNeu.Width = actualScaleFactor.Width != 1f ? (int)Math.Round(col.Width / actualScaleFactor.Width) : col.Width;
				}
				else
				{
					ColNeu.AutoSizeColumnMode = col.AutoSizeMode;
					ColNeu.FillWeight = col.FillWeight;
				}
				if (col.HasDefaultCellStyle)
				{
					ColNeu.BackColor = col.DefaultCellStyle.BackColor;
					ColNeu.Font = col.DefaultCellStyle.Font;
					ColNeu.ForeColor = col.DefaultCellStyle.ForeColor;
					ColNeu.SelectionForeColor = col.DefaultCellStyle.SelectionForeColor;
					ColNeu.Alignment = col.DefaultCellStyle.Alignment;
				}
				ColNeu.DisplayIndex = col.DisplayIndex;
				ColNeu.Visible = col.Visible;
				ColNeu.Frozen = col.Frozen;
				ColNeu.SortOrder = col.HeaderCell.SortGlyphDirection;

				Konfig.ColumnConfList.Add(ColNeu);
			}
			Konfig.DefaultRowHeight = GetRowHeightMode();

			return Konfig;
		}

		/// <summary>
		/// Null or an empty column list leaves the grid unchanged. The row height mode is applied
		/// first; entries are then sorted by DisplayIndex so that assigning them in ascending order
		/// keeps their relative positions.
		/// </summary>
		private void SetKonfiguration(OKGridConfiguration value)
		{
			if (value == null) return;

			if (value.ColumnConfList.Count == 0) return;

			if (RowHeightMode != value.DefaultRowHeight)
				RowHeightMode = value.DefaultRowHeight;

			bool flag = false;
			int ColumnIndexSort = -1;
			ListSortDirection direction = ListSortDirection.Ascending;

			value.ColumnConfList.Sort((c1, c2) => Comparer<int>.Default.Compare(c1.DisplayIndex, c2.DisplayIndex));
			// Frozen is cleared on all columns before reordering; each matched column gets its
			// stored value back in the loop.
			foreach (DataGridViewColumn col in Columns)
				col.Frozen = false;

			foreach (OKGridColumnConfiguration ColNeu in value.ColumnConfList)
			{
				// Entries are matched by Name; entries without a matching column are skipped, and
				// columns without an entry keep their settings.
				DataGridViewColumn col = Columns[ColNeu.Name];
				if (col != null)
				{
					col.DataPropertyName = ColNeu.DataPropertyName;
					col.HeaderText = ColNeu.HeaderText;
					col.Name = ColNeu.Name;
					try
					{
						// A ReadOnly assignment that throws is traced and the remaining settings
						// are still applied.
						col.ReadOnly = ColNeu.ReadOnly;
					}
					catch (Exception ex)
					{
						System.Diagnostics.Trace.TraceError("DataColumn : " + col.Name + " => " + ex.Message);
					}
					// Clamped to the last index: with 5 columns a stored index of 7 becomes 4.
					col.DisplayIndex = Math.Min(Columns.Count - 1, ColNeu.DisplayIndex);
					if (ColNeu.AutoSizeColumnMode.Equals(DataGridViewAutoSizeColumnMode.NotSet))
					{
						col.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
						// Stored widths are unscaled, so they are multiplied by the current
						// factor: 100 at 1.25 becomes 125.
						col.Width = actualScaleFactor.Width != 1f ? (int)Math.Round(ColNeu.Width * actualScaleFactor.Width) : ColNeu.Width;
					}
					else
					{
						col.AutoSizeMode = ColNeu.AutoSizeColumnMode;
						col.FillWeight = ColNeu.FillWeight;
					}
					col.Frozen = ColNeu.Frozen;
					col.Visible = ColNeu.Visible;
					// When several entries carry a sort order, the last one in display order wins.
					// In NonSortableMode every glyph is cleared instead.
					if (!NonSortableMode)
					{
						col.HeaderCell.SortGlyphDirection = ColNeu.SortOrder;
						if (ColNeu.SortOrder != SortOrder.None)
						{
							ColumnIndexSort = col.Index;
							flag = true;
							direction = (ColNeu.SortOrder == SortOrder.Ascending) ? ListSortDirection.Ascending : ListSortDirection.Descending;
						}
					}
					else
					{
						col.HeaderCell.SortGlyphDirection = SortOrder.None;
					}
					// The style values are written even for entries stored without a column style,
					// then the base class's special column style is reapplied on top.
					col.DefaultCellStyle.Font = ColNeu.Font;
					col.DefaultCellStyle.BackColor = ColNeu.BackColor;
					col.DefaultCellStyle.ForeColor = ColNeu.ForeColor;
					col.DefaultCellStyle.SelectionForeColor = ColNeu.SelectionForeColor;
					col.DefaultCellStyle.Alignment = ColNeu.Alignment;
					
					ApplySpecialColumnCellStyle(col);
				}
			}
			// The remembered sort is replayed through this class's Sort override, so SortRequest
			// subscribers can still cancel it; without any stored sort, a sort on a source that
			// supports sorting is removed.
			if (!NonSortableMode)
			{
				if (flag)
				{
					DataGridViewColumn column = Columns[ColumnIndexSort];
					if (column.IsDataBound)
					{
						Sort(column, direction);
					}
				}
				else if (gridBS.SupportsSorting)
				{
					gridBS.RemoveSort();
				}
			}
		}

		/// <summary>
		/// The setter changes SortMode only on visible columns; hidden columns keep their previous
		/// mode. Sort also checks the flag at call time.
		/// </summary>
		public bool NonSortableMode
		{
			get
			{
				return nonSortableMode;
			}
			set
			{
				nonSortableMode = value;
				DataGridViewColumnSortMode dataGridViewColumnSortMode;
				if (nonSortableMode)
				{
					dataGridViewColumnSortMode = DataGridViewColumnSortMode.NotSortable;
				}
				else
				{
					dataGridViewColumnSortMode = DataGridViewColumnSortMode.Automatic;
				}
				foreach (DataGridViewColumn current in Columns)
				{
					if (current.Visible)
					{
						current.SortMode = dataGridViewColumnSortMode;
					}
				}
			}
		}

		private bool nonSortableMode;
		/// <summary>
		/// Re-entry guard for AutoSizeRows.
		/// </summary>
		private bool inOnScroll;

		public enum RowMoveDirection
		{
			Up,
			Down
		}

		private enum TextBoxColumnTypes
		{
			Text,
			FixedChoiceIndex,
			RTF,
			DateTime,
			Currency,
			Blind
		}

		/// <summary>
		/// Vertauscht die Werte der nicht schreibgeschützten Zellen der aktuellen Zeile mit denen der Nachbarzeile in der angegebenen Richtung
		/// </summary>
		public void MoveRow(RowMoveDirection MRD)
		{
			// Needs a current row. The neighbour index is checked, so Up on row 0 or Down on the
			// last row does nothing; the rows themselves stay in place and only editable cell
			// values are exchanged.
			DataGridViewRow r = CurrentRow;
			// The row above or below the current one is used, depending on the direction. Only
			// cells that are not read only swap their values.
			int targetIndex = MRD == RowMoveDirection.Up ? r.Index - 1 : r.Index + 1;
			if (targetIndex < 0 || targetIndex >= Rows.Count) return;
			DataGridViewRow rNext = Rows[targetIndex];
			for (int i = 0; i < r.Cells.Count; i++)
			{
				if (!r.Cells[i].ReadOnly)
				{
					object c = r.Cells[i].Value;
					object cNext = rNext.Cells[i].Value;
					r.Cells[i].Value = cNext;
					rNext.Cells[i].Value = c;
				}
			}
		}


		

		#endregion

		/// <summary>
		/// Applies the chosen mode directly, without the Visible check that the RowHeightMode
		/// setter makes.
		/// </summary>
		private void ZeilenHoeheSub_Click(object sender, EventArgs e)
		{
			SetRowHeightMode(((RowHeightToolStripMenuItem)sender).RowHeightEnumValue);
		}

		/// <summary>
		/// Menu entry for one row height mode, labelled with the enum's Description and checked
		/// when it is the current mode.
		/// </summary>
		private sealed class RowHeightToolStripMenuItem : KryptonContextMenuItem
		{
			public RowHeightEnum RowHeightEnumValue;

			public RowHeightToolStripMenuItem(OKGrid parent, RowHeightEnum rowHeightEnumValue)
				: base(EnumProperties<RowHeightEnum>.GetDescription(rowHeightEnumValue), parent.ZeilenHoeheSub_Click)
			{
				RowHeightEnumValue = rowHeightEnumValue;
				Checked = parent.RowHeightMode == rowHeightEnumValue;
			}
		}


    #region ownAutoSize
    /// <summary>
    /// Optimal mode fits only displayed rows, so rows scrolled into view are fitted on each
    /// vertical scroll.
    /// </summary>
    protected override void OnScroll(System.Windows.Forms.ScrollEventArgs e)
		{
			if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
				AutoSizeRows();

			base.OnScroll(e);
		}

		/// <summary>
		/// A size change can show other rows or rewrap text, so rows are fitted again.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			AutoSizeRows();
			base.OnSizeChanged(e);
		}

		internal void AutoSizeRows()
		{
			// inOnScroll blocks re-entry while SetRowHeightMode resizes rows, since that can cause
			// scroll or size events. It is cleared only by the call that set it.
			if (!inOnScroll && rowHeight == RowHeightEnum.Optimal)
			{
				this.inOnScroll = true;
				try
				{
					SetRowHeightMode(RowHeightEnum.Optimal);
				}
				finally
				{
					this.inOnScroll = false;
				}
			}
		}
    #endregion

    protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
		{
			// Mono meldet das Binden schon beim Setzen der Quelle, vor DataSourceChanged (.NET danach): der Setter meldet es nach
			// DataSourceChanged, wenn dessen Handler (ArtikelGridHelper) schon auf OwnBindingComplete warten.
			if (OKDataSourceSet)
			{
				BindingBeimSetzen = e;
				return;
			}
			// Clearing the held arguments here means a pending replay in BindenBeimZuruecksetzen
			// will not handle this binding a second time.
			BindingBeimSetzen = null;
			// Columns are rebuilt only when a rebuild is scheduled and the binding is a reset or a
			// schema change, not on single row changes.
			if (CheckColumns && (e.ListChangedType == ListChangedType.Reset || e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorChanged))
			{
				DoOwnBinding();
			}
			base.OnDataBindingComplete(e);
			// Row fitting is queued through BeginInvoke rather than done during binding; the info
			// text follows the new row count.
			InvokeAutoResizeRows();
			CreateInfo();
		}

		/// <summary>
		/// A refresh also queues Optimal row fitting.
		/// </summary>
		public override void Refresh()
		{
			base.Refresh();
			InvokeAutoResizeRows();
		}

		/// <summary>
		/// returns the DataRowView connected with the RowIndex. The Indizes of rows and rowviews are not nessesary the same
		/// </summary>
		/// <param name="RowIndex"></param>
		/// <returns></returns>
		private System.Data.DataRowView GetDataRowViewItemAtIndex(int RowIndex)
		{
			// An index past the source's count or below zero gives null, as does an item that is
			// not a DataRowView.
			int Count = DataSource.Count;

			//RowIndex can be -1: then there is no current row in effect.
			if (RowIndex < 0) return null;
			if (RowIndex >= Count) return null;

			//note that we cannot call DataGridView.Rows[RowIndex] here, because validating event of DataGridView
			//calls validatingevent of the DataGridViewTextBoxEditingControl, which uses the
			//BindingContext.
			return DataSource[RowIndex] as System.Data.DataRowView;
		}
		
		/// <summary>
		/// The current cell captured by OnValidating and cleared after base validation;
		/// OnSelectionChanged reads it when validation changes the selection.
		/// </summary>
		private DataGridViewCell ValidatingCell = null;
		private bool ValidatingCellIsNew = false;

		/// <summary>
		/// The cell and its new-row state are captured before base validation because
		/// SelectionChanged can fire during it. A row counts as new when its row view is both in
		/// edit and new, which is a row being added and not yet committed.
		/// </summary>
		protected override void OnValidating(CancelEventArgs e)
		{
			ValidatingCell = CurrentCell;
			System.Data.DataRowView ValidatingLine = GetDataRowViewItemAtIndex(CurrentCellAddress.Y);
			bool IsNewLineToAdd = ValidatingLine != null ? ValidatingLine.IsEdit && ValidatingLine.IsNew : false;
			ValidatingCellIsNew = IsNewLineToAdd;
			
		
			base.OnValidating(e);
			ValidatingCell = null;
			LeavingFromNewRow = false;
		}

		/// <summary>
		/// LeavingFromNewRow is set before the base raises Leave and Validating, so
		/// OnSelectionChanged can tell that focus is leaving a row still being added.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			System.Data.DataRowView ValidatingLine = GetDataRowViewItemAtIndex(CurrentCellAddress.Y);
			bool IsNewLineToAdd = ValidatingLine != null && ValidatingLine.IsEdit && ValidatingLine.IsNew;
			LeavingFromNewRow = IsNewLineToAdd;
			LostFocusOnCellAddress = null;

			base.OnLeave(e);
			// Mono: verlässt der Fokus das Raster, übernimmt es die Änderungen der aktuellen Zeile nicht in die Datenquelle
			// (.NET: RowValidated, EndCurrentEdit); Speichern fand die Zeile dann unverändert.
			if (Type.GetType("Mono.Runtime") != null && ValidatingLine != null && ValidatingLine.IsEdit && !ValidatingLine.IsNew)
				ValidatingLine.EndEdit();
		}

		/// <summary>
		/// If the Grid lost Focus when moving to another Cell or dataRow this Property keeps the CellAddress that was the target position while
		/// losing the Focus. If the focus was moved to a position outside the Grid the Property keeps Null
		/// </summary>
		public Point? LostFocusOnCellAddress { get; private set; }

		/// <summary>
		/// Set by OnLeave and cleared at the end of OnValidating.
		/// </summary>
		private bool LeavingFromNewRow = false;

		/// <summary>
		/// A selection change is marked untrusted when it happens during validation of a new row
		/// while focus is leaving, or inside a selection change region; the target cell is then
		/// kept in LostFocusOnCellAddress. Inside a region the base event is not raised at all.
		/// </summary>
		protected override void OnSelectionChanged(EventArgs e)
		{
			//Note: focused editing control causes validating and the RowIndex may be -1 when validating.
			if ((ValidatingCell != null && !Focused && ValidatingCellIsNew && LeavingFromNewRow) ||
				(IsInSelectionChangeRegion))
			{
				this.LastSelectionChangedCanBeTrusted = false;
				this.LostFocusOnCellAddress = ValidatingCell == null ? (Point?)null : new Point(ValidatingCell.ColumnIndex, ValidatingCell.RowIndex);
			}
			else
			{
				this.LastSelectionChangedCanBeTrusted = true;
				this.LostFocusOnCellAddress = null;
			}
			if (!IsInSelectionChangeRegion)
				base.OnSelectionChanged(e);

			CreateInfo(); 

		}

		/// <summary>
		/// While Focus is being lost because a new Record was created and the Source Row (ValidatingCell.RowIndex) was a NewRow, and DataGridView
		/// checks if the Grid still has the Focus, AutoGenerated Columns caused the update of the Gridcontent. During the update the whole Grid
		/// changes remarkably. So it triggers an OnSelectionChangedEvent
		/// trusted == false indicates, that this Event should be handled with great suspicion
		/// </summary>
		public bool LastSelectionChangedCanBeTrusted { get; private set; }

		/// <summary>
		/// Regions nest by count and calls must be paired: Begin, Begin, End leaves the count at 1
		/// and events still suppressed; the second End reaches 0 and builds any deferred info text.
		/// </summary>
		public void BeginSelectionChange()
		{
			SelectionChangeRegionCount++;
		}

		public void EndSelectionChange()
		{
			SelectionChangeRegionCount--;
			if (SelectionChangeRegionCount == 0 && PendingCreateInfo)
			{
				CreateInfo();
			}
		}

		private int SelectionChangeRegionCount = 0;

		public bool IsInSelectionChangeRegion
		{
			get
			{
				return SelectionChangeRegionCount > 0;
			}
		}

		/// <summary>
		/// Set when CreateInfo was deferred; cleared at the end of every CreateInfo run, even one
		/// that throws.
		/// </summary>
		private bool PendingCreateInfo = false;

		/// <summary>
		/// Deferred while painting is suspended or inside a selection change region; OnPaint and
		/// EndSelectionChange catch up. With 12 rows and 3 selected the text reads "12 Datensätze
		/// vorhanden, 3 Datensätze markiert". RowCount includes the new-row placeholder when adding
		/// rows is allowed.
		/// </summary>
		private void CreateInfo()
		{
			if (PaintSuspended || this.IsInSelectionChangeRegion)
			{
				PendingCreateInfo = true;
				return;
			}
			try
			{
				if (this.RowCount > 0)
				{
					if (this.RowCount == 1)
					{
						if (this.Rows.GetRowCount(DataGridViewElementStates.Selected) == 1)
						{
							ProvidedInfo = "ein Datensatz vorhanden und markiert";
						}
						else
						{
							ProvidedInfo = "ein Datensatz vorhanden";
						}
					}
					else if (this.Rows.GetRowCount(DataGridViewElementStates.Selected) == 0)
					{
						ProvidedInfo = string.Format("{0} Datensätze vorhanden", this.RowCount);
					}
					else if (this.Rows.GetRowCount(DataGridViewElementStates.Selected) == 1)
					{
						ProvidedInfo = string.Format("{0} Datensätze vorhanden, ein Datensatz markiert", this.RowCount);
					}
					else
					{
						ProvidedInfo = string.Format("{0} Datensätze vorhanden, {1} Datensätze markiert", this.RowCount, this.Rows.GetRowCount(DataGridViewElementStates.Selected));
					}
					InfoGridNoData = string.Empty;
				}
				else
				{
					// With no rows, a TOMANYROWS extended property on the source table switches to
					// the too-many-rows texts; an InfoGridNoData text already set is kept.
					var dthelper = this.DataSource == null ? null : DataTableInBindingSourceTools.GetAttachedDataTable(this.DataSource);
					var toomuch = dthelper != null && dthelper.ExtendedProperties.ContainsKey("TOMANYROWS");
					ProvidedInfo = toomuch ? "zu viele Datensätze" : "kein Datensatz";
					if (string.IsNullOrEmpty(InfoGridNoData))
					{
						InfoGridNoData = toomuch ? "zu viele Datensätze vorhanden, bitte wählen Sie bei der Vorauswahl eine kleinere Gruppe aus" : "kein Datensatz vorhanden";
					}
				}
			}
			finally
			{
				PendingCreateInfo = false;
			}
		}

		/// <summary>
		/// Builds an info text deferred while painting was suspended before the grid is painted.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (!PaintSuspended)
			{
				if (PendingCreateInfo)
				{
					CreateInfo();
				}
			}
			base.OnPaint(e);
		}

		/// <summary>
		/// Public entry for a column rebuild; still subject to AllowOwnBinding.
		/// </summary>
		public void DoOfficeKitColumnBinding()
		{
			DoOwnBinding();
		}

		/// <summary>
		/// Counted, so calls must be paired with ResumeOwnBinding; any count of 1 or more blocks
		/// DoOwnBinding.
		/// </summary>
		public void SuspendOwnBinding()
		{
			blockOwnBindingCount++;
		}

		public void ResumeOwnBinding()
		{
			blockOwnBindingCount--;
		}

		private int blockOwnBindingCount = 0;


		public bool AllowOwnBinding
		{
			get { return !DoingOwnBindings && blockOwnBindingCount < 1; }
		}
		/// <summary>
		/// Steps: guard, suspend paint and layout, capture state if a rebuild already ran and the
		/// base is not generating columns, map each column through CheckColumn, add replacements,
		/// remove old columns, style new bound columns, restore state, then raise
		/// OwnBindingComplete after everything is resumed.
		/// </summary>
		internal void DoOwnBinding()
		{
			if (!AllowOwnBinding)
			{
				if (Loader.PublicTrace.TraceVerbose)
					Trace.WriteLine("Recursive Grid.DoOwnBinding blocked!", "OKGrid");
				return;
			}

			DoingOwnBindings = true;
			if (Loader.PublicTrace.TraceVerbose)
				Trace.WriteLine("(in) Grid.DoOwnBinding", "OKGrid");

			SuspendPaint();
			base.SuspendLayout();
			try
			{
				IMemento MRestat = PerserveState && (!base.AutoGenerateColumns) ? GetState() : null;
				Stack<DataGridViewColumn> OldColumns = new Stack<DataGridViewColumn>();
				List<DataGridViewColumn> NewColumns = new List<DataGridViewColumn>();

				// Die Spalten werden nacheinander im Thread des Rasters geprüft (parallel legten fremde Threads die
				// Steuerelement-Spalten an: je Lauf blieben andere Spalten mit ihren inneren Namen stehen); NewColumns
				// folgt der Reihenfolge des Rasters, DisplayIndex kopiert CopyColumnProperties.
				foreach (DataGridViewColumn Column in base.Columns.Cast<DataGridViewColumn>())
				{
					DataColumnParseResult Result = CachedMethodResults<OKGrid, string, DataColumnParseResult>.GetValue(Column.DataPropertyName);
					// Columns whose parse result is not a grid column are queued for removal and
					// get no replacement.
					if (!Result.IsGridColumn)
					{
						lock (OldColumns)
							OldColumns.Push(Column);
						continue;
					}

					DataGridViewColumn[] NewColChecked = CheckColumn(Column, Result);
					DataGridViewColumn newColumn = NewColChecked.Length > 0 ? NewColChecked[0] : null;
					lock (OldColumns)
					{
						// When CheckColumn returns the column itself, it stays; otherwise it is
						// removed and the first result takes its place, and further results are
						// added behind it.
						if (newColumn != Column)
						{
							OldColumns.Push(Column);
							if (newColumn != null)
								NewColumns.Add(newColumn);
						}
						for (int i = 1; i < NewColChecked.Length; i++)
							NewColumns.Add(NewColChecked[i]);
					}
				}

				//Hinzufügen der neuen Spalten (vor dem Entfernen: Mono leert die Zeilen des Rasters, wenn seine letzte Spalte geht,
				//und füllt sie erst beim nächsten Zurücksetzen der Bindung; bis dahin stand die aktuelle Zelle in der Neuzeile und legte eine Zeile an)
				Columns.AddRange(NewColumns.ToArray());

				//Entfernen der alten Spalten
				while (OldColumns.Count > 0)
					try
					{
						// Pop runs before Remove, so a column whose removal throws is already off
						// the stack; the outer loop then continues with the remaining columns.
						while (OldColumns.Count > 0)
							base.Columns.Remove(OldColumns.Pop());
					}
					catch { }

				//Erfolg
				CheckColumns = false;
				bool unboundResetDone = false;
				foreach (DataGridViewColumn c in NewColumns)
				{
					// The first new column that is not data bound turns auto generation off and
					// resets the bindings once. ApplySpecialColumnCellStyle is not called for
					// columns that are not data bound.
					if (!c.IsDataBound)
					{
						if (!unboundResetDone)
						{
							base.AutoGenerateColumns = false;
							DataSource.ResetBindings(false);
							unboundResetDone = true;
						}
						continue;
					}
					ApplySpecialColumnCellStyle(c);
				}

				// Reapplies the layout captured before the rebuild by column name, since the
				// replacement columns carry the old names.
				if (MRestat != null) SetState(MRestat);
			}
			finally
			{

				// The finally block restores layout, paint and flags even when the rebuild throws,
				// and leaves base column generation off so later bindings do not regenerate
				// columns; the requested value stays in _AutoGenerateColumns.
				base.ResumeLayout();
				PaintSuspendedScrollBarsNeedReset = true;
				ResumePaint(false);
				DoingOwnBindings = false;
				CheckColumns = false;
				base.AutoGenerateColumns = false;
			}

			// From now on a rebuild keeps the user's layout, until a source or member change
			// clears the flag again.
			PerserveState = true;
			if (Loader.PublicTrace.TraceVerbose)
				Trace.WriteLine("(out) Grid.DoOwnBinding", "OKGrid");
			OnOwnBindingComplete(EventArgs.Empty);
		}

		void OnOwnBindingComplete(EventArgs eventArgs)
		{
			if (OwnBindingComplete != null) OwnBindingComplete(this, eventArgs);
		}

		public event EventHandler OwnBindingComplete;

		/// <summary>
		/// True after a completed rebuild; DoOwnBinding captures and restores state only then.
		/// </summary>
		private bool PerserveState = false;

		/// <summary>
		/// During a rebuild data errors are cancelled without exception or dialog, and no DataError
		/// event is raised.
		/// </summary>
		protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
		{
			if (DoingOwnBindings)
			{
				e.ThrowException = false;
				e.Cancel = true;
				displayErrorDialogIfNoHandler = false;
				return;
			}
			base.OnDataError(displayErrorDialogIfNoHandler, e);
		}

		/// <summary>
		/// This and the following cell overrides skip the base handlers and their events while
		/// DoOwnBinding replaces columns.
		/// </summary>
		protected override void OnCellEnter(DataGridViewCellEventArgs e)
		{
			if (DoingOwnBindings) return;
			base.OnCellEnter(e);
		}

		protected override void OnCellLeave(DataGridViewCellEventArgs e)
		{
			if (DoingOwnBindings) return;
			base.OnCellLeave(e);
		}

		protected override void OnCellValidated(DataGridViewCellEventArgs e)
		{
			if (DoingOwnBindings) return;
			base.OnCellValidated(e);
		}

		protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e)
		{
			if (DoingOwnBindings) return;
			base.OnCellValidating(e);
		}

		protected override void OnCurrentCellChanged(EventArgs e)
		{
			if (DoingOwnBindings) return;
			base.OnCurrentCellChanged(e);
		}

		protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
		{
			if (DoingOwnBindings) return;
			base.OnCellBeginEdit(e);
		}

		protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
		{
			if (DoingOwnBindings) return;
			base.OnCellValueChanged(e);
		}

		protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
		{
			if (DoingOwnBindings) return;
			base.OnCellFormatting(e);
		}

		protected override void OnCellParsing(DataGridViewCellParsingEventArgs e)
		{
			if (DoingOwnBindings) return;
			base.OnCellParsing(e);
		}

		protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
		{
			// Mono bindet (und fragt Werte ab: EditOnEnter beginnt die Bearbeitung der ersten Zelle) schon beim Setzen der Quelle
			// über die Basis, bevor OnDataSourceChanged sie als DataSource übernimmt; bis dahin nennt DataSource die alte Quelle.
			if (DoingOwnBindings || base.DataSource != gridBS) return;
			base.OnCellValueNeeded(e);
		}

		protected override void OnCellValuePushed(DataGridViewCellValueEventArgs e)
		{
			if (DoingOwnBindings) return;
			base.OnCellValuePushed(e);
		}

		protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
		{
			if (DoingOwnBindings) return;
			base.OnCellPainting(e);
		}

		/// <summary>
		/// Überprüft die Spalte anhand ihres DataPropertyName und ersetzt sie ggf. durch eine passende Gridspalte
		/// </summary>
		private DataGridViewColumn[] CheckColumn(DataGridViewColumn Column, DataColumnParseResult Result)
		{
			// Returns the columns that take the place of Column: an empty array drops it, and the
			// column itself means keep. Matching uses the exact runtime type name, so derived
			// column types go to the default branch.
			List<DataGridViewColumn> cols = null;
			DataGridViewColumn ColNeu;
			DataGridViewContentAlignment ContentAlignment;

			ColNeu = Column;
			ContentAlignment = DataGridViewContentAlignment.MiddleCenter;

			switch (Column.GetType().Name)
			{
				case "DataGridViewTextBoxColumn":
					switch (Result.IDType)
					{
						// CheckForDirectAddDetails returns null, so both values end up null, the
						// result is an empty array and DoOwnBinding drops the column.
						case IDTypes.IDForeignKeyComboBox:
							cols = CheckForDirectAddDetails(Column, Result);
							ColNeu = null;
							Column = null;
							break;
						case IDTypes.IDForeignKeyTextBox:
						case IDTypes.IDForeignKeyTextBoxBlind:
							// TryCreateDisplayColumn copies the properties itself; Column is
							// nulled to skip the copy below. A null result (no parent relation
							// with "Bezeichnung") yields an empty array and drops the column.
							ColNeu = TryCreateDisplayColumn(Column, Result);
							Column = null;
							break;
						// Eine feste Auswahl (…_FixedChoiceID), deren Tabelle im DataSet Elter mit „Bezeichnung“ ist, zeigt den Text;
						// ohne solche Beziehung bleibt sie eine Zahlenspalte.
						case IDTypes.FixedChoice when TryCreateDisplayColumn(Column, Result) is DataGridViewColumn Anzeige:
							// When TryCreateDisplayColumn returns null the case does not match and
							// the column is handled by the type switch under default.
							ColNeu = Anzeige;
							Column = null;
							break;
						default:
							switch (Result.GridColumnType)
							{
								// Text, integer and float types all become Krypton text columns
								// aligned right, strings included; float types also get a format
								// from the settings when one exists.
								case ColumnTypes.TextBox:
								case ColumnTypes.Integer:
								case ColumnTypes.Float:
									ColNeu = new KryptonDataGridViewTextBoxColumn();
									ColNeu.ValueType = Column.ValueType;
									if (Column.ValueType == typeof(string))
										ContentAlignment = DataGridViewContentAlignment.MiddleRight;
									else if (Column.ValueType == typeof(int) || Column.ValueType == typeof(long) || Column.ValueType == typeof(byte))
										ContentAlignment = DataGridViewContentAlignment.MiddleRight;
									else if (Column.ValueType == typeof(decimal) || Column.ValueType == typeof(float) || Column.ValueType == typeof(double))
									{
										ContentAlignment = DataGridViewContentAlignment.MiddleRight;
										string strFormat = FloatFormatHelpers.GetFloatFormat(Result.TypeNumParameter, Settings);
										if (strFormat != null)
											((KryptonDataGridViewTextBoxColumn)ColNeu).DefaultCellStyle.Format = strFormat;
									}
									break;
								case ColumnTypes.TextBoxBlind:
									ColNeu = new KryptonDataGridViewTextBoxColumn();
									ColNeu.ValueType = Column.ValueType;
									if (Column.ValueType == typeof(string))
										ContentAlignment = DataGridViewContentAlignment.MiddleRight;
									else if (Column.ValueType == typeof(int) || Column.ValueType == typeof(long) || Column.ValueType == typeof(byte) || Column.ValueType == typeof(decimal) || Column.ValueType == typeof(float) || Column.ValueType == typeof(double))
									{
										ContentAlignment = DataGridViewContentAlignment.MiddleRight;
										((KryptonDataGridViewTextBoxColumn)ColNeu).DefaultCellStyle.Format = (string)Settings[GlobalSetting.IDBlindEncrypted];
									}
									break;
								case ColumnTypes.TextBoxReadOnly:
									ColNeu = new KryptonDataGridViewTextBoxColumn();
									ColNeu.ValueType = Column.ValueType;
									if (Column.ValueType == typeof(string))
									{
										ContentAlignment = DataGridViewContentAlignment.MiddleLeft;
									}
									else if (Column.ValueType == typeof(int) || Column.ValueType == typeof(long) || Column.ValueType == typeof(byte))
										ContentAlignment = DataGridViewContentAlignment.MiddleRight;
									else if (Column.ValueType == typeof(decimal) || Column.ValueType == typeof(float) || Column.ValueType == typeof(double))
										ContentAlignment = DataGridViewContentAlignment.MiddleRight;
									break;
								case ColumnTypes.RichText:
									ColNeu = new OKRichTextBoxDataGridViewColumn();
									ColNeu.ValueType = Column.ValueType;
									ContentAlignment = DataGridViewContentAlignment.MiddleLeft;
									break;
								case ColumnTypes.DateTime:
									ColNeu = new OKDateColumn();
									ColNeu.ValueType = Column.ValueType;
									break;
								case ColumnTypes.Currency:
									// Persisted settings take precedence over the grid's settings
									// for currency columns.
									if (_PersistedGlobalSettings != null)
										ColNeu = new OKCurrencyColumn(_PersistedGlobalSettings);
									else
										ColNeu = new OKCurrencyColumn(Settings);
									ColNeu.ValueType = Column.ValueType;
									ContentAlignment = DataGridViewContentAlignment.MiddleRight;
									string _currencyFormat = FloatFormatHelpers.GetCurrencyFormat(Result.TypeNumParameter, Settings);
									if (_currencyFormat != null)
										((OKCurrencyColumn)ColNeu).DefaultCellStyle.Format = _currencyFormat;
									break;
								case ColumnTypes.Percent:
									ColNeu = new OKPercentColumn();
									ColNeu.ValueType = Column.ValueType;
									ContentAlignment = DataGridViewContentAlignment.MiddleRight;
									string _percentFormat = FloatFormatHelpers.GetPercentFormat(Result.TypeNumParameter, Settings);
									if (_percentFormat != null)
										((OKPercentColumn)ColNeu).DefaultCellStyle.Format = _percentFormat;
									break;
								case ColumnTypes.Weight_kg:
									ColNeu = new KryptonDataGridViewTextBoxColumn();
									ColNeu.ValueType = Column.ValueType;
									if (Column.ValueType == typeof(string))
										ContentAlignment = DataGridViewContentAlignment.MiddleRight;
									else if (Column.ValueType == typeof(int) || Column.ValueType == typeof(long) || Column.ValueType == typeof(byte))
										ContentAlignment = DataGridViewContentAlignment.MiddleRight;
									else if (Column.ValueType == typeof(decimal) || Column.ValueType == typeof(float) || Column.ValueType == typeof(double))
									{
										ContentAlignment = DataGridViewContentAlignment.MiddleRight;
										string strFormat = FloatFormatHelpers.GetWeight_KgFormat(Result.TypeNumParameter, Settings);
										if (strFormat != null)
											((KryptonDataGridViewTextBoxColumn)ColNeu).DefaultCellStyle.Format = strFormat;
									}
									break;
								default:
									break;
							}
							break;
					}
					break;
				// Standard button, check box and link columns are replaced by their Krypton
				// counterparts and keep the centre alignment.
				case "DataGridViewButtonColumn":
					ColNeu = new KryptonDataGridViewButtonColumn();
					ColNeu.ValueType = Column.ValueType;
					break;
				case "DataGridViewCheckBoxColumn":
					ColNeu = new KryptonDataGridViewCheckBoxColumn();
					ColNeu.ValueType = Column.ValueType;
					break;
				case "DataGridViewLinkColumn":
					ColNeu = new KryptonDataGridViewLinkColumn();
					ColNeu.ValueType = Column.ValueType;
					break;
				default:
					// Other column types are kept as they are; from DoOwnBinding only grid columns
					// arrive here. Percent and currency columns get their format or settings
					// refreshed in place.
					if (Result.IsGridColumn)
					{
						if (Column is OKPercentColumn)
						{
							string _percentFormat = FloatFormatHelpers.GetPercentFormat(Result.TypeNumParameter, Settings);
							if (_percentFormat != null)
								((OKPercentColumn)ColNeu).DefaultCellStyle.Format = _percentFormat;
						}
						else if (Column is OKCurrencyColumn)
						{
							if (_PersistedGlobalSettings != null)
								((OKCurrencyColumn)Column).PersistedGlobalSettings = _PersistedGlobalSettings;
							else
								((OKCurrencyColumn)Column).Settings = Settings;
						}
					}
					else
					{
						ColNeu = null;
					}
					break;
			}

			// Copying and alignment apply only to a real replacement; kept columns keep their
			// alignment, and columns built by TryCreateDisplayColumn have already copied their
			// properties.
			if (ColNeu != null && Column != null && ColNeu != Column)
			{
				CopyColumnProperties(Column, ColNeu, Result);
				ColNeu.CellTemplate.Style.Alignment = ContentAlignment;
			}
			if (cols == null) cols = new List<DataGridViewColumn>();
			if (ColNeu != null)
			{
				cols.Add(ColNeu);
			}

			return cols.ToArray();
		}


        private List<DataGridViewColumn> CheckForDirectAddDetails(DataGridViewColumn Column, DataColumnParseResult Result)
        {
			return null;
		}
		#region Sortieren

		/// <summary>
		/// Occurs before a column's sort order change is initiated.
		/// </summary>
		[Description("Allows to intercept the OkGrid.Sort() method")]
		public event SortRequestHandler SortRequest;

		/// <summary>
		/// Cancelable arguments for SortRequest, carrying the column and direction about to be
		/// sorted.
		/// </summary>
		public class SortRequestEventArgs : System.ComponentModel.CancelEventArgs
		{
			private DataGridViewColumn _ColumnToSort;

			public DataGridViewColumn ColumnToSort { get { return _ColumnToSort; } }
			private ListSortDirection _SortDirection;
			public ListSortDirection SortDirection { get { return _SortDirection; } }

			public SortRequestEventArgs(DataGridViewColumn dataGridViewColumn, ListSortDirection direction)
				: base()
			{
				_ColumnToSort = dataGridViewColumn;
				_SortDirection = direction;
			}
		}
		public delegate void SortRequestHandler(object sender, SortRequestEventArgs e);

		private void OnSortRequest(SortRequestEventArgs e)
		{
			if (SortRequest != null) SortRequest(this, e);
		}

		/// <summary>
		/// In NonSortableMode the column is made unsortable and nothing is sorted. Otherwise
		/// SortRequest subscribers may cancel first. A choice drop-down column sorts by its helper
		/// column, created on demand, so rows order by that column rather than by the raw key.
		/// </summary>
		public override void Sort(DataGridViewColumn dataGridViewColumn, ListSortDirection direction)
		{
			if (NonSortableMode)
			{
				dataGridViewColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
			}
			else
			{
				SortRequestEventArgs sortArgs = new SortRequestEventArgs(dataGridViewColumn, direction);
				OnSortRequest(sortArgs);
				if (!sortArgs.Cancel)
				{
					OKChoiceDropDownColumn ch = dataGridViewColumn as OKChoiceDropDownColumn;
					if ((ch != null) && (ch.HasSortHelperColumn || ch.CreateSortHelperColumn()))
					{
						// The direction comes from the argument. The sort uses the helper column
						// of the data view by name, with " DESC" appended for descending order.
						var col = ch.SortHelperColumn;
						// Ascending on a helper column named N gives the sort string "N",
						// descending gives "N DESC".
						var sortdir = direction == ListSortDirection.Ascending ? col.ColumnName : col.ColumnName + " DESC";
						DataSource.Sort = sortdir;
						dataGridViewColumn.HeaderCell.SortGlyphDirection = direction == ListSortDirection.Ascending ? SortOrder.Ascending : SortOrder.Descending;
					}
					else
						try { base.Sort(dataGridViewColumn, direction); }
						catch (Exception ex)
						{
							// Diagnostic data on the failing column, row count, table and all
							// columns is attached, written to the GridSort.err log and rethrown
							// wrapped; a failure while collecting it is ignored.
							ex.Data["SortColumn"] = string.Format("{0}({1}) ", dataGridViewColumn.Name, dataGridViewColumn.DataPropertyName);
							ex.Data["DataCount"] = RowCount;
							try
							{
								if (DataSource != null)
								{
									var tbl = GetSourceDataTable(DataSource);
									if ( tbl != null) ex.Data["Table"] = tbl.TableName;
								}
								ex.Data["Columns"] = string.Join (", ", this.Columns.Cast<DataGridViewColumn>().Select(a => string.Format("{0}({1}) ", a.Name, a.DataPropertyName)));
							}
							catch { }
							ErrorHandler.WriteMessageFileToLog("GridSort.err", ErrorHandler.GetDebugInfo(ex));
							throw new Exception("Fehler bei Sortierung der Daten", ex);
						}

					//Hier entsteht die displayed Grid vs. Binder Sortierungs-Mismatch-Problematik
					if (DataSource.List is DataView && !(string.Equals(DataSource.Sort, ((DataView)(DataSource.List)).Sort)))
						DataSource.Sort = ((DataView)(DataSource.List)).Sort;
				}
			}
		}


		#endregion


		#region ChoiceDropDown
		/// <summary>
		/// Erzeugt für eine Fremdschlüsselspalte eine Auswahlspalte, die die "Bezeichnung" aus der übergeordneten Tabelle anzeigt
		/// </summary>
		/// <param name="Column"></param>
		/// <returns></returns>
		private DataGridViewColumn TryCreateDisplayColumn(DataGridViewColumn Column, DataColumnParseResult Result)
		{
			// Uses the first parent relation whose first child column name equals the
			// DataPropertyName; only the first column of a relation is compared. The parent table
			// needs a "Bezeichnung" column. Any exception gives null, which callers read as no
			// display column.
			try
			{
				DataTable dtS = GetSourceDataTable();

				if (dtS == null) return null;

				DataRelation drFound = null;

				foreach (DataRelation dr in dtS.ParentRelations)
				{
					if (dr.ChildColumns[0].ColumnName == Column.DataPropertyName)
					{
						drFound = dr;
						break;
					}
				}
				if (drFound == null) return null;

				if (!drFound.ParentTable.Columns.Contains("Bezeichnung")) return null;

				OKChoiceDropDownColumn colNeu = new OKChoiceDropDownColumn();


				// The drop-down gets its own binding source over the parent table, so its position
				// is separate from the grid's source.
				OKBindingSource bs = new OKBindingSource(dtS.DataSet, drFound.ParentTable.TableName);

				CopyColumnProperties(Column, colNeu, Result);
				colNeu.ValueType = Column.ValueType;
				colNeu.DataSource = bs;
				colNeu.DisplayMember = "Bezeichnung";
				colNeu.ValueMember = drFound.ParentColumns[0].ColumnName;
				colNeu.ReadOnly = Column.ReadOnly || Result.IsReadOnly;

				return colNeu;
			}
			catch
			{
				return null;
			}
		}
		#endregion

		private DataTable GetSourceDataTable()
		{
			return GetSourceDataTable(this.DataSource);
		}

		private DataTable GetSourceDataTable(System.Windows.Forms.BindingSource DataSource)
		{
			return DataTableInBindingSourceTools.GetAttachedDataTable(DataSource);
		}


		/// <summary>
		/// For a bound column, header text, read-only state and visibility come from the parse
		/// result; for an unbound one, from the old column. Read-only is kept if either the column
		/// or the result says so.
		/// </summary>
		private void CopyColumnProperties(DataGridViewColumn Column, DataGridViewColumn ColNeu, DataColumnParseResult Result)
		{
			if (!string.IsNullOrEmpty(Column.DataPropertyName))
			{
				ColNeu.HeaderText = Result.DataColumnName;
				ColNeu.ReadOnly = Column.ReadOnly || Result.IsReadOnly;
				ColNeu.Visible = Result.IsGridVisible;
			}
			else
			{
				ColNeu.HeaderText = Column.HeaderText;
				ColNeu.ReadOnly = Column.ReadOnly;
				ColNeu.Visible = Column.Visible;
			}
			ColNeu.DataPropertyName = Column.DataPropertyName;
			ColNeu.DisplayIndex = Column.DisplayIndex;
			ColNeu.Name = Column.Name;
		}


		/// <summary>
		/// When set, the Settings getter returns its settings and currency columns receive it.
		/// </summary>
		[DefaultValue((string)null)]
		[Category("KIT.Behavior")]
		[Description("If set, the PersistedSettings are used for Formatting")]
		public OKPersistedGlobalSettings PersistedGlobalSettings
		{
			get
			{
				return _PersistedGlobalSettings;
			}
			set
			{
				_PersistedGlobalSettings = value;

			}
		}

		private OKPersistedGlobalSettings _PersistedGlobalSettings = null;
		private SettingsDictionaryContainer _Settings = null;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SettingsDictionaryContainer Settings
		{
			// Persisted settings replace the stored value on every read; otherwise global settings
			// are loaded once. Setting null makes the next read load them again.
			get
			{
				if (_PersistedGlobalSettings != null)
				{
					_Settings = _PersistedGlobalSettings.Settings;
				}
				if (_Settings == null)
				{
					_Settings = SettingsManager.GetSettings();
				}
				return _Settings;
			}
			set
			{
				_Settings = value;
			}
		}





		#region IMementoOwner
		/// <summary>
		/// Without a source or underlying data, the last state given to SetState is returned,
		/// possibly null, instead of a snapshot of the current columns.
		/// </summary>
		public IMemento GetState()
		{
			if ((DataSource == null)||(DataSource.DataSource == null)) return LastSetState;
			return GetKonfiguration();
		}

		public bool SetLastState()
		{
			return SetState(LastSetState);
		}



		/// <summary>
		/// The state is remembered even when it cannot be applied, so SetLastState and a later
		/// GetState without data return it. Returns false for anything that is not an
		/// OKGridConfiguration.
		/// </summary>
		public bool SetState(IMemento State)
		{
			OKGridConfiguration NewState = State as OKGridConfiguration;
			LastSetState = State;
			if ((NewState==null)) return false;
			if (DataSource == null) return false;
			SetKonfiguration(NewState);
			return true;
		}

		/// <summary>
		/// Writes a snapshot of the current columns, not the last state set.
		/// </summary>
		public void SerializeState(string Path)
		{
			((Memento)GetKonfiguration()).SerializeToDisk(Path);
		}

		/// <summary>
		/// The read memento goes through SetState, so it also becomes LastSetState.
		/// </summary>
		public bool DeserializeState(string Path)
		{
			IMemento m = Memento.Deserializer.FromDisk(Path, false);
			return SetState(m);
		}
		private IMemento LastSetState;

		#endregion

		/// <summary>
		/// Out-of-range rows return without calling the base. The row error comes from the cached
		/// error info, which is passed in to be reused. When reading fails, the index check is
		/// repeated and otherwise the base still runs.
		/// </summary>
		protected override void OnRowErrorTextNeeded(DataGridViewRowErrorTextNeededEventArgs e)
		{
			try
			{
				if (e.RowIndex >= DataSource.Count) return;
				System.Data.DataRowView dv = this.DataSource[e.RowIndex] as System.Data.DataRowView;
				if ((dv != null) && dv.Row.HasErrors)
				{
					RowErrorInfoCache = DataRowErrorInfo.GetActualDataErrorInfo(RowErrorInfoCache, dv.Row);
					e.ErrorText = RowErrorInfoCache.Error;
				}
			}
			catch
			{
				if (e.RowIndex >= DataSource.Count) return;
			}
			base.OnRowErrorTextNeeded(e);
		}

		/// <summary>
		/// Shared by the row and cell error handlers; released by Dispose.
		/// </summary>
		private DataRowErrorInfo RowErrorInfoCache = null;


		/// <summary>
		/// For bound columns only: each typed error entry for the column becomes "Key: name(value),
		/// ..." from its XML attributes, and several entries are joined with " - " without
		/// repeating an identical text. For key Range with Min="1" and Max="9" it reads "Range:
		/// Min(1), Max(9)", each value formatted for the column.
		/// </summary>
		protected override void OnCellErrorTextNeeded(DataGridViewCellErrorTextNeededEventArgs e)
		{
			try
			{
				if (e.RowIndex >= DataSource.Count) return;
				System.Data.DataRowView dv = this.DataSource[e.RowIndex] as System.Data.DataRowView;
				if ((dv != null) && dv.Row.HasErrors)
				{
					System.Windows.Forms.DataGridViewColumn Col = Columns[e.ColumnIndex];
					if (Col == null || !Col.IsDataBound) return;
					RowErrorInfoCache = DataRowErrorInfo.GetActualDataErrorInfo(RowErrorInfoCache, dv.Row);
					TypeErrorDictionary TEI = RowErrorInfoCache.GetTypedErrorInfos(Col.DataPropertyName);
					if (TEI != null)
					{
						foreach (KeyValuePair<string, XmlNode> kvp in TEI)
						{
							XmlNode xn = kvp.Value;
							StringBuilder ErrorMessage = new StringBuilder();
							// A clone of the cell template formats the values, so no real grid
							// cell is changed.
							DataGridViewCell HelperCell = (DataGridViewCell)Col.CellTemplate.Clone();
							GetFormattedValueHelper Formatter = null;
							if (HelperCell is DataGridViewComboBoxCell)
							{
								// For combo cells the raw value is converted with the value
								// property's converter and looked up in the cell's list to return
								// the display text; without a match the raw text is returned.
								Formatter = new GetFormattedValueHelper((string ec) =>
								{
									DataGridViewComboBoxCell cbc = (DataGridViewComboBoxCell)HelperCell;
									IList l = cbc.DataSource as IList;
									if (l != null && l.Count > 0)
									{
										var props = TypeDescriptor.GetProperties(l[0]);
										var propdisplay = props[cbc.DisplayMember];
										var propvalue = props[cbc.ValueMember];
										object value = propvalue.Converter.ConvertFromString(ec);
										foreach (object o in l) if (propvalue.GetValue(o).Equals(value)) return propdisplay.GetValue(o) as string;
									}
									return ec;
								});
							}
							else
							{
								// Other cells convert the raw text to the cell's value type and
								// use the formatted value; when conversion fails or yields
								// nothing, the raw text is returned.
								Formatter = new GetFormattedValueHelper((string ec) =>
								{
									string result = null;
									try
									{
										HelperCell.Value = Convert.ChangeType(ec, HelperCell.ValueType);
										result = HelperCell.FormattedValue as String;
									}
									catch { };
									if (!string.IsNullOrEmpty(result)) return result;
									return ec;
								});
							}

							foreach (XmlAttribute xa in xn.Attributes)
							{
								if (ErrorMessage.Length > 0) ErrorMessage.Append(", ");
								ErrorMessage.AppendFormat("{0}({1})", xa.Name, Formatter(xa.Value));
							}
							string result_Message = ErrorMessage.Insert(0, kvp.Key + ": ").ToString();
							e.ErrorText = (!string.IsNullOrEmpty(e.ErrorText) && e.ErrorText != result_Message) ? e.ErrorText + " - " + result_Message : result_Message;
						}
					}
				}
			}
			catch { };
			base.OnCellErrorTextNeeded(e);
		}

		private delegate string GetFormattedValueHelper(string AttributValue);

		/// <summary>
		/// The target cell is worked out from the current cell address and the action, then
		/// navigated to.
		/// </summary>
		public void Navigate(CellNav_StandardAction NavigationAction)
		{
			CellNavigation_Perform(CalculateNavigationTargetCellAddress(CurrentCellAddress, NavigationAction));
		}

		#region ownAutoResizeRows
		/// <summary>
		/// BeginInvoke needs a window handle, so nothing is queued before it exists. Each call
		/// replaces the ticket, so of several calls queued before the message loop runs only the
		/// last one resizes.
		/// </summary>
		internal void InvokeAutoResizeRows()
		{
			if (!IsHandleCreated) return;
			if (this.rowHeight != RowHeightEnum.Optimal) return;
			if (OwnAutoSizeTicket is InvokeTicket)
			{
				((InvokeTicket)OwnAutoSizeTicket).CleanUp();
			}
			OwnAutoSizeTicket = new InvokeTicket();
			BeginInvoke(new ParameterizedThreadStart(OwnAutoSize), OwnAutoSizeTicket);
		}

		private object OwnAutoSizeTicket = null;

		/// <summary>
		/// Stale tickets and disposed grids are ignored; the mode is checked again because it may
		/// have changed since queuing.
		/// </summary>
		private void OwnAutoSize(object Ticket)
		{
			if (this.Disposing || this.IsDisposed) return;
			if (this.OwnAutoSizeTicket != Ticket) return;
			this.OwnAutoSizeTicket = null;
			if (this.rowHeight == RowHeightEnum.Optimal)
			{
				AutoResizeRows(DataGridViewAutoSizeRowsMode.DisplayedCells, true);
			}
		}
		#endregion

		#region scaling
		/// <summary>
		/// The state is taken with the old factor and reapplied with the new one: a 100 px column
		/// stored at factor 1 comes back as 150 after scaling by 1.5. Without data, GetState
		/// returns the last set state instead.
		/// </summary>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			// rewrite column widths after precomputed scaling
			var tmpConfig = GetState();
			base.ScaleControl(factor, specified);
			actualScaleFactor = new SizeF(actualScaleFactor.Width * factor.Width, actualScaleFactor.Height * factor.Height);
			SetState(tmpConfig);
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Managed references are released only when disposing and components exists. After the
		/// base dispose, a task about 100 ms later nulls all reference fields of the instance.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
				gridBS = null;
				if (GridKonfig != null) GridKonfig.Dispose();
				CMCHelper = null;
				if (ColumnConfigAccess != null) ColumnConfigAccess.Dispose();
				LastSetState = null;
				PersistedGlobalSettings = null;
				if (RowErrorInfoCache != null)
					RowErrorInfoCache.Destroy();
				RowErrorInfoCache = null;
				Settings = null;
			}

			base.Dispose(disposing);
			if (disposing)
			{
				Task.Delay(100).ContinueWith((task) =>
				{
					CleanupHelpers<OKGrid>.NullAllRefFields(this);
				});
			}
    }
		#endregion
	}
}
