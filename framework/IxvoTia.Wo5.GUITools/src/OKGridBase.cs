/*
 * Extends a Krypton data grid with a sort menu built from its columns, suspendable painting, info
 * text drawn on the background, guarded data-error dialogs, clipboard copy and paste, and cell
 * navigation driven by keys and clicks. Sort-menu providers are attached when the grid becomes
 * visible and none are attached yet; each trigger of their context menu rebuilds SortInfoMenu from
 * the columns. SuspendPaint and ResumePaint share a nesting counter. The outermost suspend holds
 * back list-change events of an OKGrid's data source, takes a bitmap that OnPaint draws while
 * suspended, and can take the scrollbars away; the matching resume undoes all of this and replays
 * the paints that arrived meanwhile. Navigation state from keys, clicks and edit events is packed
 * into one BitVector32, the target cell is computed from it, and the move runs later through
 * BeginInvoke, where a ticket lets only the newest queued move run.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Remoting.Helpers;
using IxvoTia.Wo5.GUITools.Helpers;
using IxvoTia.OfficeKit.Helpers;
using System.Diagnostics;
using static IxvoTia.OfficeKit.Shared.DataColumnParser;

namespace IxvoTia.Wo5.GUITools
{
	/// <summary>
	/// Every grid instance owns its Krypton context-menu provider (menu id 0) and a list of
	/// sort-menu provider setups, and keeps its own set of suppressed data errors.
	/// </summary>
	public class OKGridBase : KryptonDataGridView, IKitContextMenuProvider, IPositionEditingControlEventProvider
	{

		/// <summary>
		/// Signature of the ProvidInfo event, which carries ProvidedInfo in OKInfoEventArgs.
		/// </summary>
		public delegate void ProvidInfoHandler(object sender, OKInfoEventArgs e);
		/// <summary>
		/// Provider setup that hooks the owning grid's SortInfoMenu into a context menu and asks
		/// the grid to rebuild that menu each time the context menu is triggered.
		/// </summary>
		public class SortByColumnInfoProviderSetup : KitContextMenuProviderBase.ContextMenuProviderSetup
		{
			/// <summary>
			/// Set by Attach and cleared by Remove; the trigger handler reaches the grid through
			/// it, so triggers are only expected between those two calls.
			/// </summary>
			OKGridBase Owner;
			public SortByColumnInfoProviderSetup()
				: base()
			{
			}
			public SortByColumnInfoProviderSetup(IKitContextMenuProvider Provider, int ContextMenuIndex)
				: base(Provider, ContextMenuIndex)
			{
			}
			public SortByColumnInfoProviderSetup(KitContextMenuProviderBase.MenuAccess MenuAccess)
				: base(MenuAccess)
			{
			}

			/// <summary>
			/// Owner is stored before the base attaches SortInfoMenu, so the trigger handler
			/// already has a grid to call once the menu is live.
			/// </summary>
			internal void Attach(OKGridBase Owner)
			{
				this.Owner = Owner;
				base.Attach(Owner.SortInfoMenu);
			}

			/// <summary>
			/// Passes this setup's HeaderText as the menu heading; an empty or null HeaderText
			/// makes the grid fall back to SortInfoDefaultHeader.
			/// </summary>
			protected override void ContextMenuAccess_ContextMenuTriggered(object sender, EventArgs e)
			{
				Owner.SortInfoMenuTriggered(this.HeaderText);
			}

			/// <summary>
			/// Detaches the menu first and only then drops the owner reference.
			/// </summary>
			internal void Remove(OKGridBase Owner)
			{
				base.Remove(Owner.SortInfoMenu);
				this.Owner = null;
			}
		}


		/// <summary>
		/// Builds the headings and items that SortInfoMenuTriggered puts into the sort menu.
		/// </summary>
		protected ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();

		/// <summary>
		/// Gates only the no-data text; InfoGrid text is drawn whether this is set or not (see
		/// UpdateInfoRectangle).
		/// </summary>
		private bool _DrawInfoNoData = false;

		/// <summary>
		/// Default colour for alternating rows; the constructor copies it into
		/// AlternatingRowsDefaultCellStyle.
		/// </summary>
		private Color _AlternateRowBackColor = Color.FromArgb(245, 245, 240);
		/// <summary>
		/// Text handed to the ProvidInfo event; it is only sent after the next paint that runs
		/// while painting is not suspended.
		/// </summary>
		private string _ProvidedInfo = string.Empty;
		private Font _InfoFontNoData = new Font("Arial", 12);
		private Brush _InfoBrushNoData = Brushes.DarkGray;
		private string _InfoGridNoData = string.Empty;
		private Font _InfoGridFont = new Font("Arial", 12, FontStyle.Regular);
		private Brush _InfoGridBrush = Brushes.Navy;
		private string _InfoGrid = string.Empty;
		/// <summary>
		/// Centred box for the info text, recalculated on each background paint that has info text
		/// to draw.
		/// </summary>
		private RectangleF InfoRectangle = Rectangle.Empty;
		/// <summary>
		/// Client area below the column headers, invalidated when either info text changes. It
		/// keeps its last computed size and stays empty until the first background paint that has
		/// info text.
		/// </summary>
		private Rectangle UpdateRectangle = new Rectangle();

		/// <summary>
		/// When true, right clicks skip the Krypton context menu and go straight to the base click
		/// handling.
		/// </summary>
		private bool _HideKontextMenu;

		private System.ComponentModel.IContainer components;

		[Category("KIT.Appearance")]
		[Description("If set no KontextMenu was shown")]
		[DefaultValue(false)]
		public bool HideKontextMenu
		{
			get { return _HideKontextMenu; }
			set { _HideKontextMenu = value; }
		}

		/// <summary>
		/// Hidden from the designer and with a setter that discards the value, so callers can only
		/// change the base style through the object the getter returns, for example through
		/// AlternateRowBackColor.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new DataGridViewCellStyle AlternatingRowsDefaultCellStyle
		{
			get { return base.AlternatingRowsDefaultCellStyle; }
			set { }
		}

		/// <summary>
		/// A change here does not invalidate the grid; it shows at the next background paint.
		/// </summary>
		[Category("KIT.Appearance")]
		[Description("if InfoNoData should be drawn or not.")]
		public bool DrawInfoNoData
		{
			get { return _DrawInfoNoData; }
			set { _DrawInfoNoData = value; }
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Font used with InfoGridNoData.")]
		public Font InfoFontNoData
		{
			get { return _InfoFontNoData; }
			set { _InfoFontNoData = value; }
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Brush used with InfoGridNoData.")]
		public Brush InfoBrushNoData
		{
			get { return _InfoBrushNoData; }
			set { _InfoBrushNoData = value; }
		}
		[Description("InfoGridNoData is drawn on the Grid-Background.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string InfoGridNoData
		{
			get { return _InfoGridNoData; }
			set
			{
				// Repaints the info area only when the text really changes.
				if (_InfoGridNoData != value)
				{
					_InfoGridNoData = value;
					Invalidate(UpdateRectangle);
				}
			}
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Font used with InfoGrid.")]
		public Font InfoGridFont
		{
			get { return _InfoGridFont; }
			set { _InfoGridFont = value; }
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Brush used with InfoGrid.")]
		public Brush InfoGridBrush
		{
			get { return _InfoGridBrush; }
			set { _InfoGridBrush = value; }
		}
		/// <summary>
		/// When both texts are non-empty, this one is measured and drawn instead of InfoGridNoData.
		/// </summary>
		[Description("InfoGrid is drawn on the Grid-Background.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string InfoGrid
		{
			get { return _InfoGrid; }
			set
			{
				if (_InfoGrid != value)
				{
					_InfoGrid = value;
					Invalidate(UpdateRectangle);
				}
			}
		}

		[Description("BackColor from the alternate Row.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color AlternateRowBackColor
		{
			get { return _AlternateRowBackColor; }
			set
			{
				// Writes straight into the base alternating style, because the hidden override
				// above ignores assignments.
				AlternatingRowsDefaultCellStyle.BackColor = value;
				_AlternateRowBackColor = value;
			}
		}
		[Description("Provides Info Text for ProvideInfo Event. Use it for Context-Informations provided in OKStatusBar.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ProvidedInfo
		{
			get { return _ProvidedInfo; }
			// Setting the text only marks it as pending; OnPaint raises ProvidInfo after the next
			// paint that runs while painting is not suspended.
			set
			{
				_ProvidedInfo = value;
				AssignProvidInfo(false);
			}
		}

		KryptonContextMenuItems _SortInfoMenu;
		/// <summary>
		/// Created on first access, so providers and the menu builder always get the same instance.
		/// </summary>
		public KryptonContextMenuItems SortInfoMenu
		{
			get
			{
				if (_SortInfoMenu == null)
					_SortInfoMenu = new KryptonContextMenuItems();
				return _SortInfoMenu;
			}
		}

		string _SortInfoDefaultHeader;

		/// <summary>
		/// Rebuilds the sort menu from scratch on each trigger. If the grid is hidden, the menu is
		/// hidden and left untouched. Otherwise it gets a heading and one item per listed column in
		/// display order: sortable columns are clickable and show their current sort direction, the
		/// others are disabled. After every 15 items a vertical separator starts a new menu column.
		/// With 32 listed columns the menu shows items 1–15, a separator, items 16–30, a separator,
		/// then items 31–32.
		/// </summary>
		void SortInfoMenuTriggered(string Header)
		{
			if (!Visible)
			{
				SortInfoMenu.Visible = false;
				return;
			}
			SortInfoMenu.Visible = true;

			// Number of items per menu column; the heading is not counted.
			int lMax = 15;
			int lCnt = 0;

			SortInfoMenu.Items.Clear();
			SortInfoMenu.Items.Add(CMCHelper.CreateMenuHeading(string.IsNullOrEmpty(Header) ? SortInfoDefaultHeader : Header));

			// Slots are filled by DisplayIndex, so the display indexes must be unique and run from
			// 0 to Columns.Count - 1.
			DataGridViewColumn[] lColumnsDisplayIndexOrder = new DataGridViewColumn[Columns.Count];

			foreach (DataGridViewColumn lOriginalColumn in Columns)
			{
				lColumnsDisplayIndexOrder[lOriginalColumn.DisplayIndex] = lOriginalColumn;
			}


			foreach (DataGridViewColumn lColumn in lColumnsDisplayIndexOrder)
			{
				// The column's DataPropertyName is parsed to decide whether the column is listed
				// at all and which suffix it gets.
				DataColumnParseResult DataBinding =
					new DataColumnParseResult(lColumn.DataPropertyName);

				// Columns that are not grid-visible, grid-editable or filter-visible are left out
				// of the menu completely.
				if (DataBinding.IsGridVisible || DataBinding.IsGridEditable || DataBinding.IsFilterVisible)
				{
					if (lColumn.SortMode == DataGridViewColumnSortMode.Automatic)
					{
						if (lCnt > lMax - 1)
						{
							KryptonContextMenuSeparator lsep = new KryptonContextMenuSeparator();
							lsep.Horizontal = false;
							SortInfoMenu.Items.Add(lsep);
							lCnt = 0;
						}
						string lItemText = lColumn.HeaderText;
						// Columns not shown in the grid get one of two suffixes: one when they are
						// editable, the other when they are only filter-visible.
						if (!DataBinding.IsGridVisible)
						{
							if (DataBinding.IsGridEditable)
							{
								lItemText = lItemText + " (ausgeblendet)";
							}
							else
							{
								lItemText = lItemText + " (unsichtbar)";
							}
						}
						// The column is stored on the item so SortInfoItem_Click can find it
						// again.
						KryptonContextMenuItem lit =
							CMCHelper.CreatePictureItem(lItemText, lColumn,
							GetSortInfoImage(lColumn.HeaderCell.SortGlyphDirection),
							new EventHandler(SortInfoItem_Click));
						SortInfoMenu.Items.Add(lit);
						lCnt++;
					}
					else
					{
						if (lCnt > lMax - 1)
						{
							KryptonContextMenuSeparator lsep = new KryptonContextMenuSeparator();
							lsep.Horizontal = false;
							SortInfoMenu.Items.Add(lsep);
							lCnt = 0;
						}
						KryptonContextMenuItem lit =
							CMCHelper.CreateItem(
							lColumn.HeaderText,
							lColumn,
							null);
						// Columns without automatic sort mode are listed for completeness but
						// cannot be clicked.
						lit.Enabled = false;
						SortInfoMenu.Items.Add(lit);
						lCnt++;

					}
				}
			}
		}

		/// <summary>
		/// Toggles the sort of the clicked column. An ascending column becomes descending, and an
		/// unsorted or descending column becomes ascending. Senders that are not items, or that
		/// carry no column, are ignored.
		/// </summary>
		void SortInfoItem_Click(object sender, EventArgs e)
		{
			KryptonContextMenuItem li = sender as KryptonContextMenuItem;
			if (li == null)
				return;//must be some Header

			DataGridViewColumn lsc = li.Tag as DataGridViewColumn;
			if (lsc == null)
				return;
			SortOrder lso = lsc.HeaderCell.SortGlyphDirection;
			Sort(lsc,
				lso == SortOrder.Ascending ?
					ListSortDirection.Descending :
						ListSortDirection.Ascending);
		}


		/// <summary>
		/// Maps a header's sort glyph to a menu picture; unsorted columns get no picture.
		/// </summary>
		Image GetSortInfoImage(SortOrder sortOrder)
		{
			switch (sortOrder)
			{
				case SortOrder.Ascending:
					return Properties.Resources.UpBlue_16;
				case SortOrder.Descending:
					return Properties.Resources.DownBlue_16;
				case SortOrder.None:
				default:
					return null;
			}
		}

		/// <summary>
		/// Provider setups configured in the designer (serialized as content); only those with an
		/// owner name are attached.
		/// </summary>
		List<SortByColumnInfoProviderSetup> _SortInfoProviders = new List<SortByColumnInfoProviderSetup>();
		[Category("KIT.SortingByColumn")]
		[Description("Provider of the ContextMenu in which the SortInfo")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public List<SortByColumnInfoProviderSetup> SortInfoProviders
		{
			get { return _SortInfoProviders; }
		}

		[Category("KIT.SortingByColumn")]
		[Description("Provider of the ContextMenu in which the SortInfo")]
		[DefaultValue(null)]
		public string SortInfoDefaultHeader
		{
			get { return _SortInfoDefaultHeader; }
			set { _SortInfoDefaultHeader = value; }
		}

		SortByColumnInfoProviderSetup[] AttachedSortInfoProviders;
		/// <summary>
		/// Detaches any attached set first, so calling this again never attaches a provider twice.
		/// </summary>
		public void AttachSortInfoProviders()
		{
			if (AttachedSortInfoProviders != null)
			{
				RemoveSortInfoProviders();
			}
			List<SortByColumnInfoProviderSetup> tmpAttachedSortInfoProviders = new List<SortByColumnInfoProviderSetup>();
			foreach (SortByColumnInfoProviderSetup pro in SortInfoProviders)
			{
				// Providers without an owner name have no context menu to hook into and are
				// skipped.
				if (!string.IsNullOrEmpty(pro.ContextMenuAccess.OwnerAsString))
				{
					pro.Attach(this);
					tmpAttachedSortInfoProviders.Add(pro);
				}
			}
			// The snapshot array, even when empty, marks the providers as attached.
			// OnVisibleChanged then does not try again, and RemoveSortInfoProviders detaches
			// exactly this set even if SortInfoProviders changes later.
			AttachedSortInfoProviders = tmpAttachedSortInfoProviders.ToArray();

		}

		/// <summary>
		/// Attaches the sort providers the first time the grid becomes visible, and again after
		/// they were removed.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			if (Visible)
			{
				if (AttachedSortInfoProviders == null)
				{
					AttachSortInfoProviders();
				}
			}

			base.OnVisibleChanged(e);
		}

		/// <summary>
		/// Expects an attached set; the callers in this class check for null before calling.
		/// </summary>
		public void RemoveSortInfoProviders()
		{
			foreach (SortByColumnInfoProviderSetup pro in AttachedSortInfoProviders)
			{
				pro.Remove(this);
			}
			AttachedSortInfoProviders = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataGridViewCellStyle EditableColumnCellStyle
		{
			get { return _EditableColumnCellStyle; }
			set { _EditableColumnCellStyle = value; }
		}

		DataGridViewCellStyle _EditableColumnCellStyle = new DataGridViewCellStyle();

		/// <summary>
		/// Colour scheme for header cells; when null, ApplySpecialColumnCellStyle falls back to
		/// fixed colours.
		/// </summary>
		public PluginColorStyle PCS;

		/// <summary>
		/// Colours a column header by editability: active colours when neither the grid nor the
		/// column is read-only, disabled colours otherwise. Without PCS, editable headers get light
		/// grey with dark blue text, and read-only headers lose their own style.
		/// </summary>
		public void ApplySpecialColumnCellStyle(DataGridViewColumn Column)
		{
			if (!ReadOnly && !Column.ReadOnly)
			{
				if (PCS != null)
				{
					Column.HeaderCell.Style.BackColor = PCS.HeaderCellActiveBack;
					Column.HeaderCell.Style.ForeColor = PCS.HeaderCellActiveFore;
				}
				else
				{
					Column.HeaderCell.Style.BackColor = Color.FromArgb(230, 230, 230);
					Column.HeaderCell.Style.ForeColor = Color.DarkBlue;
				}
			}
			else
			{
				if (PCS != null)
				{
					Column.HeaderCell.Style.BackColor = PCS.HeaderCellDisabledBack;
					Column.HeaderCell.Style.ForeColor = PCS.HeaderCellDisabledFore;
				}
				else
				{
					Column.HeaderCell.Style = null;
				}
			}
		}

		/// <summary>
		/// Two-step hand-off of ProvidedInfo. With false it only marks the text as pending. With
		/// true it clears the mark and raises ProvidInfo, but only when someone is subscribed and
		/// the text is not empty. The commit path reads ProvidedInfo.Length, so the text must not
		/// be null by then.
		/// </summary>
		void AssignProvidInfo(bool commit)
		{
			if (commit)
			{
				ProvidedInfoNeedsCommit = false;
				if (ProvidInfo != null && ProvidedInfo.Length > 0)
				{
					OkIEArg.ProvidedInfo = ProvidedInfo;
					ProvidInfo(this, OkIEArg);
				}
			}
			else
			{
				ProvidedInfoNeedsCommit = true;
			}
		}

		/// <summary>
		/// One args object is reused for every raise, so handlers should not keep it.
		/// </summary>
		OKInfoEventArgs OkIEArg = new OKInfoEventArgs();

		[Category("KIT.Event")]
		[Description("If a control has ProvidedInfo set and gets the focus.")]
		public event ProvidInfoHandler ProvidInfo;

		/// <summary>
		/// Measures the text to draw (InfoGrid first, else InfoGridNoData when DrawInfoNoData is
		/// set) and centres it in the area below the headers. For a 400×300 grid with 23-pixel
		/// headers and text of 120×18, X = 200 - 60 = 140 and Y = 277 / 2 (integer: 138) - 9 + 23 =
		/// 152. Returns false, leaving both rectangles as they were, when there is nothing to draw.
		/// </summary>
		bool UpdateInfoRectangle(Graphics g)
		{
			if ((DrawInfoNoData && _InfoGridNoData.Length > 0) ||
					(_InfoGrid.Length > 0))
			{
				SizeF lsize;
				if (_InfoGrid.Length > 0)
				{
					lsize = g.MeasureString(_InfoGrid, InfoGridFont);
				}
				else
				{
					lsize = g.MeasureString(_InfoGridNoData, InfoFontNoData);
				}

				// Hidden column headers take no space, so the text is centred over the whole grid.
				int Headerh = ColumnHeadersVisible ? ColumnHeadersHeight : 0;
				InfoRectangle.Height = lsize.Height;
				InfoRectangle.Width = lsize.Width;
				UpdateRectangle.Height = ClientRectangle.Height - Headerh;
				UpdateRectangle.Width = ClientRectangle.Width;
				InfoRectangle.X = (Width / 2) - (lsize.Width / 2);
				InfoRectangle.Y = ((Height - Headerh) / 2) - (lsize.Height / 2) + Headerh;
				UpdateRectangle.X = ClientRectangle.Left;
				UpdateRectangle.Y = ClientRectangle.Top + Headerh;
				return true;
			}
			return false;
		}


		/// <summary>
		/// Called by the drop-down cell's editing control; forwards the button click to subscribers
		/// of CellEditingButtonClick.
		/// </summary>
		internal void OnCellEditingButtonClick(OKChoiceDropDownCell Cell, OKChoiceDropDownEditingControl EditingControl)
		{
			if (CellEditingButtonClick != null)
				CellEditingButtonClick(this, new CellEditingButtonClickEventArgs(Cell, EditingControl));
		}
		public event CellEditingButtonClickEventHandler CellEditingButtonClick;


		/// <summary>
		/// Suspension nests: painting resumes only when every SuspendPaint has been matched by a
		/// ResumePaint.
		/// </summary>
		protected bool PaintSuspended
		{
			get { return PaintSuspendCount > 0; }
		}

		/// <summary>
		/// If the data source changes while a suspension is holding back list-change events, the
		/// hold moves with it: the old OKBindingSource is resumed and the new one suspended, so
		/// ResumePaint later resumes the right one.
		/// </summary>
		protected override void OnDataSourceChanged(EventArgs e)
		{
			var DS = DataSource;
			if (PaintSuspendedWithSuspendListChangedEvents && lastDS != DS)
			{
				if (lastDS is OKBindingSource)
					((OKBindingSource)lastDS).ResumeListChangedEvents();
				if (DS is OKBindingSource)
					((OKBindingSource)DS).SuspendListChangedEvents();
			}

			// Tells ResumePaint not to put saved scroll offsets back onto what may now be
			// different data.
			PaintSuspendedScrollBarsNeedReset = true;
			lastDS = DS;
			base.OnDataSourceChanged(e);
		}

		/// <summary>
		/// Data source seen at the last change, compared with the new one above.
		/// </summary>
		protected object lastDS = null;
		protected bool PaintSuspendedWithSuspendListChangedEvents = false;
		/// <summary>
		/// While true, ResumePaint skips restoring the saved scroll offsets; assigning HScrollValue
		/// or VScrollValue during suspension clears it.
		/// </summary>
		protected bool PaintSuspendedScrollBarsNeedReset;

		int PaintSuspendCount = 0;
		/// <summary>
		/// Scrollbar mode saved while painting is suspended. -1 means the scrollbars were not taken
		/// away, so ResumePaint leaves them alone.
		/// </summary>
		ScrollBars SuspendedScrollBars = (ScrollBars)(-1);
		/// <summary>
		/// Bitmap that OnPaint draws while painting is suspended; it exists from the outermost
		/// suspend to its matching resume.
		/// </summary>
		Image PaintSuspendImg;

		/// <summary>
		/// Suspends painting with a picture of the current look, so the grid keeps showing its last
		/// appearance until resumed.
		/// </summary>
		public void SuspendPaintWithSnapshot()
		{
			SuspendPaint(true, true);
		}

		/// <summary>
		/// Suspends painting and removes the scrollbars, showing an empty bitmap meanwhile.
		/// </summary>
		public void SuspendPaint()
		{
			SuspendPaint(true, false);
		}
		/// <summary>
		/// Only the outermost call does real work (not disposed, count zero, no bitmap yet). For an
		/// OKGrid it suspends the data source's list-change events, creates the bitmap, and
		/// optionally saves the scroll offsets and removes the scrollbars. Nested calls, and calls
		/// on a disposed grid, only raise the counter. Every call must be matched by one
		/// ResumePaint.
		/// </summary>
		public void SuspendPaint(bool DisableScrollbars, bool WithSnapshot = false)
		{
			if (Loader.PublicTrace.TraceError)
			{
				// A negative count means more resumes than suspends so far.
				Trace.WriteLineIf(PaintSuspendCount < 0, string.Format("SuspendPaint: #Error# PaintSuspendCount < 0"), "OKGridBase");
			}

			if (!IsDisposed && !Disposing && !PaintSuspended)
			{
				if (this is OKGrid)
				{
					var OKG = ((OKGrid)this);
					if (OKG.DataSource != null)
					{
						OKG.DataSource.SuspendListChangedEvents();
						PaintSuspendedWithSuspendListChangedEvents = true;
					}
					else
						PaintSuspendedWithSuspendListChangedEvents = false;

				}


				if (PaintSuspendImg == null)
				{
					if (Loader.PublicTrace.TraceVerbose)
					{
						Trace.WriteLine(string.Format("SuspendPaint: -> do suspend (DisableScrollbars({0}))", DisableScrollbars), "OKGridBase");
					}

					CreatePaintSuspendImg(WithSnapshot);

					// The counter goes up before the offsets are read; the overridden ScrollBars
					// still returns the old saved mode at this point, so the getters below read
					// the live offsets.
					PaintSuspendCount++;
					if (DisableScrollbars)
					{
						PaintSuspendedScrollBarsNeedReset = false;
						// Read while the base scrollbars are still in place. Once the field is set
						// to None, HScrollValue and VScrollValue return these saved values
						// instead.
						this._HScrollValue = HScrollValue;
						this._VScrollValue = VScrollValue;

						SuspendedScrollBars = base.ScrollBars;
						try
						{
							// Writes the base field directly, bypassing the base property setter;
							// any failure leaves the scrollbars as they were.
							SetScrollBarsInternal(ScrollBars.None);
						}
						catch (Exception)
						{
						}
					}
					else
					{
						SuspendedScrollBars = (ScrollBars)(-1);
					}
					return;
				}
			}
			PaintSuspendCount++;
		}

		/// <summary>
		/// Sets DataGridView's private scrollBars field through reflection.
		/// </summary>
		private void SetScrollBarsInternal(ScrollBars value)
		{
			_scrollbars.Value.SetValue(this, value);
		}
		/// <summary>
		/// Looked up once per process on first use; if the field does not exist, the resulting
		/// exception is caught by the caller's try.
		/// </summary>
		static Lazy<FieldInfo> _scrollbars = new Lazy<FieldInfo>(() =>
		{
			return typeof(DataGridView).GetField("scrollBars", BindingFlags.NonPublic | BindingFlags.Instance);
		});

		/// <summary>
		/// Creates the bitmap shown while painting is suspended. With a snapshot, the grid renders
		/// itself into it via WM_PRINT (children, client area, non-client area and background);
		/// without one, the bitmap stays empty. A zero width or height gives a 1×1 bitmap, because
		/// a Bitmap needs a positive size.
		/// </summary>
		private void CreatePaintSuspendImg(bool CreateGUISnapshot = false)
		{
			if (Width == 0 || Height == 0)
			{
				PaintSuspendImg = new Bitmap(1, 1);
				return;
			}

			// WM_PRINT needs a window handle, so one is created here if the control has none yet. The parent's (a page never shown)
			// comes first: without it Mono creates the grid's window outside and never re-parents it later (.NET does).
			if (!IsHandleCreated)
			{
				if (Parent != null && !Parent.IsHandleCreated)
					_ = Parent.Handle;
				this.CreateHandle();
			}
			// Size is taken after the handle exists, and later suspended paints draw this bitmap
			// at 0,0.
			int w = Width;
			int h = Height;
			var res = new Bitmap(w, h);

			if (CreateGUISnapshot)
			{
				using (var g = Graphics.FromImage(res))
				{
					var dc = g.GetHdc();
					try
					{
						var res2 = Helpers.PI.SendMessage(new System.Runtime.InteropServices.HandleRef(this, this.Handle), Helpers.PI.WM.PRINT, dc, (IntPtr)(Helpers.PI.PRF.CHILDREN | Helpers.PI.PRF.CLIENT | Helpers.PI.PRF.ERASEBKGND | Helpers.PI.PRF.NONCLIENT));
					}
					finally
					{
						// Releases the device context from GetHdc even if SendMessage throws.
						g.ReleaseHdcInternal(dc);
					}
				}
			}
			PaintSuspendImg = res;
		}

		/// <summary>
		/// While painting is suspended, reads and writes go to SuspendedScrollBars, so changes made
		/// meanwhile are applied by ResumePaint rather than to the grid. A read during a suspension
		/// that left the scrollbars alone returns the -1 marker.
		/// </summary>
		public new ScrollBars ScrollBars
		{
			get
			{
				if (PaintSuspended)
					return SuspendedScrollBars;
				return base.ScrollBars;
			}
			set
			{
				if (PaintSuspended)
				{
					SuspendedScrollBars = value;
				}
				else
				{
					base.ScrollBars = value;
				}
			}
		}

		/// <summary>
		/// Set when a paint arrived while suspended; PRR collects the union of those paints' clip
		/// rectangles for ResumePaint to replay.
		/// </summary>
		bool PaintRequested = false;
		bool ProvidedInfoNeedsCommit = false;
		Rectangle? PRR;

		/// <summary>
		/// Resumes and also resets the data source's bindings.
		/// </summary>
		public void ResumePaint()
		{
			ResumePaint(true);
		}
		/// <summary>
		/// Lowers the counter; only the resume that brings it to zero, with a bitmap present,
		/// undoes the suspension. That resume releases the bitmap, restores the scrollbars, lines
		/// up an OKGrid's data-source position with its current row, and resumes list-change events
		/// (optionally resetting bindings). It then restores the saved offsets and replays any
		/// paint that arrived while suspended.
		/// </summary>
		public void ResumePaint(bool DataSourceResetBindings)
		{
			PaintSuspendCount--;
			if (!IsDisposed && !Disposing)
			{
				bool changedscrollpos = false;
				if (!PaintSuspended && PaintSuspendImg != null)
				{
					PaintSuspendImg.Dispose();
					PaintSuspendImg = null;
					if (Loader.PublicTrace.TraceVerbose)
					{
						Trace.WriteLine(string.Format("ResumePaint: -> do resume (ResetBindings({0}))", DataSourceResetBindings), "OKGridBase");
					}

					// Not suspended any more, so ScrollBars reports the base mode. Example: Both
					// was saved when the field was set to None, so base None plus a saved mode
					// other than -1 means the scrollbars must be restored here.
					if (this.ScrollBars == ScrollBars.None && SuspendedScrollBars != (ScrollBars)(-1))
					{
						if (this is OKGrid)
						{
							var lokg = ((OKGrid)this);
							if (lokg.DataSource != null)
							{


								// 1. Erste Korrektur der Current-Cell, damit der BindingSource angelegt wird, falls notwendig.
								if (lokg.CurrentCellAddress.Y != -1)
								{
									// When the grid's current row and the data source's position
									// differ, the position is first set to the row through
									// SmuggleInPosition.
									if (lokg.CurrentCellAddress.Y != lokg.DataSource.Position)
									{
										try
										{
											lokg.DataSource.SmuggleInPosition(lokg.CurrentCellAddress.Y);
										}
										catch
										{
											if (lokg.CurrentCellAddress.Y != lokg.DataSource.Position)
											{
												try
												{
													Point lp = lokg.CurrentCellAddress;

													// If that fails, the current cell hops to the
													// source's position row and back, so the grid itself
													// reassigns the current cell.
													lokg.CurrentCell = lokg[lp.X, lokg.DataSource.Position];
													lokg.CurrentCell = lokg[lp.X, lp.Y];
												}
												catch
												{
												}
											}
										}
									}
								}
							}
						}

						// Not suspended any more, so this assignment reaches the base setter.
						if (ScrollBars != SuspendedScrollBars)
						{
							try
							{
								ScrollBars = SuspendedScrollBars;
							}
							catch
							{
							}
						}
						if (SuspendedScrollBars == ScrollBars.None)
						{
							/*
							 * Dieser PerformLayout-Aufruf ist zwingend notwendig,
							 * da sonst nach Reset der Scrollwerte die SelectionStates nicht wiederhergestellt werden.
							 * Weitere Voraussetzung ist aber offensichtlich, dass die ScrollBars zurückgesetzt
							 * wurden, da sonst die Scrollposition noch nicht wiederhergestellt wurde!
							 */
							PerformLayout();
							Invalidate();
						}
						else
						{
							// For other saved modes the offsets are put back further down, after
							// the bindings are resumed.
							changedscrollpos = true;
						}
					}
					else
					{
						if (Loader.PublicTrace.TraceWarning)
						{
							if (ScrollBars == ScrollBars.None)
							{
								Trace.WriteLine(string.Format("ResumePaint: -> ScrollBars: SuspendedScrollBars == -1!"), "OKGridBase");
							}
							else
							{
								Trace.WriteLine(string.Format("ResumePaint: -> ScrollBars: External Scrollbar Change!"), "OKGridBase");
							}
						}
					}

					if (this is OKGrid)
					{
						var lokg = ((OKGrid)this);
						// Resumes only what this suspension held back; the flag is cleared for the
						// next cycle.
						if (lokg.DataSource != null && PaintSuspendedWithSuspendListChangedEvents)
						{
							lokg.DataSource.ResumeListChangedEvents();
							// Makes bound consumers reread the list, since change notifications
							// were held back while painting was suspended.
							if (DataSourceResetBindings)
								lokg.DataSource.ResetBindings(false);
						}
						PaintSuspendedWithSuspendListChangedEvents = false;
					}

					if (PaintRequested)
					{
						// Offsets are restored with layout suspended; ResumeLayout runs a layout
						// only when the bindings were reset.
						SuspendLayout();
						try
						{
							if (changedscrollpos && !PaintSuspendedScrollBarsNeedReset)
							{
								HScrollValue = _HScrollValue;
								VScrollValue = _VScrollValue;
							}
						}
						finally
						{
							ResumeLayout(DataSourceResetBindings);
						}
						using (Graphics g = CreateGraphics())
						{
							// Replays the paints that arrived while suspended, over the union of
							// their clip rectangles, or over Bounds when none was recorded.
							OnPaint(new PaintEventArgs(g, PRR.HasValue ? PRR.Value : this.Bounds));
						}
					}
					else
					{
						// No paint to replay, so only the saved offsets are put back, and only if
						// nothing marked them as outdated.
						if (changedscrollpos && !PaintSuspendedScrollBarsNeedReset)
						{
							HScrollValue = _HScrollValue;
							VScrollValue = _VScrollValue;
						}
					}
				}
			}
			if (Loader.PublicTrace.TraceError)
			{
				Trace.WriteLineIf(PaintSuspendCount < 0, string.Format("ResumePaint: #Error# PaintSuspendCount < 0"), "OKGridBase");
			}
		}


		/// <summary>
		/// After the base background, fills the clip area with BackgroundColor as a solid colour.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			base.OnPaintBackground(pevent);

			using (var lBrush = new SolidBrush(BackgroundColor))
			{
				pevent.Graphics.FillRectangle(lBrush, pevent.ClipRectangle);
			}
		}
		/// <summary>
		/// When painting is not suspended it paints normally, clears the pending replay and raises
		/// a pending ProvidInfo. When suspended it draws the bitmap and records the paint for
		/// ResumePaint. If the clip is taller than the bitmap, the strip below is filled: with a
		/// 400×300 bitmap and a 400×350 clip at the top, the band from y = 300, 50 pixels high, is
		/// WhiteSmoke.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (!PaintSuspended)
			{
				base.OnPaint(e);
				PaintRequested = false;
				PRR = null;
				if (ProvidedInfoNeedsCommit)
				{
					AssignProvidInfo(true);
				}
			}
			else
			{
				e.Graphics.DrawImage(PaintSuspendImg, 0, 0);
				if (e.ClipRectangle.Height > PaintSuspendImg.Height)
				{
					e.Graphics.FillRectangle(Brushes.WhiteSmoke, 0, PaintSuspendImg.Height, e.ClipRectangle.Width, e.ClipRectangle.Height - PaintSuspendImg.Height);
				}
				PaintRequested = true;
				PRR = PRR.HasValue ? Rectangle.Union(PRR.Value, e.ClipRectangle) : e.ClipRectangle;
			}
			// A showing tooltip is brought to the front again after each paint, whether or not
			// painting is suspended.
			if (ShowingToolTip)
			{
				BringToolTipToFront();
			}
		}

		/// <summary>
		/// Scroll offsets saved while the scrollbars are taken away; applied by ResumePaint.
		/// </summary>
		int _HScrollValue;
		int _VScrollValue;

		static Lazy<PropertyInfo> _HorizontalOffset = new Lazy<PropertyInfo>(() =>
		{
			// The getter casts whatever this property returns to int.
			return typeof(DataGridView).GetProperty("HorizontalOffset", BindingFlags.Instance | BindingFlags.NonPublic) ?? typeof(DataGridView).GetProperty("HorizontalScrollingOffset"); // Mono: nur HorizontalScrollingOffset
		});


		/// <summary>
		/// While painting is suspended with the scrollbars removed (the overridden mode differs and
		/// the base mode is None), reading and writing use the saved field. A write there also
		/// clears the reset flag, so ResumePaint applies it. Otherwise the offset is read through
		/// reflection and written only when the horizontal scrollbar is visible, or when the grid
		/// is hidden, with errors ignored. A write to a visible grid with no visible horizontal bar
		/// is dropped.
		/// </summary>
		public int HScrollValue
		{
			get
			{
				if ((ScrollBars != base.ScrollBars) && (base.ScrollBars == ScrollBars.None))
					return _HScrollValue;
				return (int)_HorizontalOffset.Value.GetValue(this);
			}
			set
			{
				if ((ScrollBars != base.ScrollBars) && (base.ScrollBars == ScrollBars.None))
				{
					_HScrollValue = value;
					PaintSuspendedScrollBarsNeedReset = false;
					return;
				}
				if (HorizontalScrollBar.Visible)
				{
					_HorizontalOffset.Value.SetValue(this, value);
					return;
				}
				else if (Visible == false)
				{
					try
					{
						_HorizontalOffset.Value.SetValue(this, value);
					}
					catch (Exception)
					{

					}
				}
			}
		}
		static Lazy<PropertyInfo> _VerticalOffset = new Lazy<PropertyInfo>(() =>
		{
			return typeof(DataGridView).GetProperty("VerticalOffset", BindingFlags.Instance | BindingFlags.NonPublic) ?? typeof(DataGridView).GetProperty("VerticalScrollingOffset"); // Mono: nur VerticalScrollingOffset
		});

		/// <summary>
		/// Same rules as HScrollValue for the vertical offset. In addition, a visible scrollbar's
		/// offset is only written when the property can be written.
		/// </summary>
		public int VScrollValue
		{
			get
			{
				if ((ScrollBars != base.ScrollBars) && (base.ScrollBars == ScrollBars.None))
					return _VScrollValue;
				return (int)_VerticalOffset.Value.GetValue(this);
			}
			set
			{
				if ((ScrollBars != base.ScrollBars) && (base.ScrollBars == ScrollBars.None))
				{
					_VScrollValue = value;
					PaintSuspendedScrollBarsNeedReset = false;
					return;
				}
				if (VerticalScrollBar.Visible)
				{
					if (_VerticalOffset.Value.CanWrite) // Mono: VerticalScrollingOffset ist nur lesbar, der Bildlauf bleibt stehen
						_VerticalOffset.Value.SetValue(this, value);
					return;
				}
				else if (Visible == false)
				{
					try
					{
						_VerticalOffset.Value.SetValue(this, value);
					}
					catch (Exception)
					{

					}
				}
			}
		}

		/// <summary>
		/// Draws the info text after the base background, but only when the text box meets the clip
		/// bounds; InfoGrid wins over InfoGridNoData, and drawing errors are ignored.
		/// </summary>
		protected override void PaintBackground(Graphics graphics, Rectangle clipBounds, Rectangle gridBounds)
		{
			base.PaintBackground(graphics, clipBounds, gridBounds);
			if (UpdateInfoRectangle(graphics))
				if (InfoRectangle.IntersectsWith(clipBounds))
				{
					RectangleF.Intersect(graphics.ClipBounds, UpdateRectangle);
					try
					{
						if (_InfoGrid.Length > 0)
						{
							graphics.DrawString(_InfoGrid, InfoGridFont, InfoGridBrush, InfoRectangle);
						}
						else
						{
							graphics.DrawString(_InfoGridNoData, InfoFontNoData, InfoBrushNoData, InfoRectangle);
						}
					}
					catch (Exception)
					{
					}
				}
		}






		/// <summary>
		/// Type and message of the data error being handled. An identical error raised again while
		/// it is open, for example while its dialog is showing, is dropped without a dialog; it is
		/// cleared once handling ends.
		/// </summary>
		ArrayKey CurrentDataError { get; set; }
		/// <summary>
		/// Handles data errors in three groups. Invalid input asks the user to retry or to restore
		/// the old value. Errors thrown while the CurrencyManager reads an item are cancelled
		/// silently. Everything else gets a dialog unless its key was suppressed before. Invalid
		/// input returns without calling the base, so DataError handlers do not see it.
		/// </summary>
		protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
		{
			ArrayKey arrayKey = new ArrayKey(e.Exception.GetType(), e.Exception.Message);
			if (arrayKey.Equals(CurrentDataError))
			{
				e.ThrowException = false;
				displayErrorDialogIfNoHandler = false;
				return;
			}
			CurrentDataError = arrayKey;
			try
			{
				{
					if (e.Exception is FormatException)
					{
						// Names the column's header when the index is in range; otherwise the
						// message uses a generic field wording.
						String lDetails = e.ColumnIndex >= 0 && e.ColumnIndex < this.Columns.Count ? "das Feld " + this.Columns[e.ColumnIndex].HeaderText : "dieses Feld";

						switch (MessageBox.Show(this,
							"Ihre Eingabe ist für " + lDetails + " nicht gültig!", "Eingabefehler!", MessageBoxButtons.RetryCancel,
							MessageBoxIcon.Asterisk))
						{
							case DialogResult.OK:
							case DialogResult.Retry:
							case DialogResult.Yes:
								e.ThrowException = false;
								return;
							case DialogResult.None:
							case DialogResult.No:
							case DialogResult.Abort:
							case DialogResult.Cancel:
							default:
								// Monos EndEdit übernimmt den Text des Eingabefelds ohne Rücksicht auf den Kontext (die Meldung kam
								// sonst immer wieder): das Eingabefeld bekommt erst den alten Wert der Zelle zurück.
								if (this.EditingControl != null)
								{
									// Puts the cell's formatted value back into the editor and
									// marks the editor as unchanged, so the edit can end with the
									// old value.
									this.EditingControl.Text = Convert.ToString(this.CurrentCell.FormattedValue);
									((IDataGridViewEditingControl)this.EditingControl).EditingControlValueChanged = false;
								}
								this.NotifyCurrentCellDirty(false);
								this.EndEdit(DataGridViewDataErrorContexts.InitialValueRestoration);
								e.ThrowException = false;
								return;
						}
					}

					// Matches exceptions thrown by the CurrencyManager indexer getter, that is,
					// while reading a list item at a position.
					if (e.Exception.TargetSite != null)
						if (string.Equals(e.Exception.TargetSite.Name, "get_Item") &&
							e.Exception.TargetSite.DeclaringType == typeof(CurrencyManager))
						{
							e.Cancel = true;
							e.ThrowException = false;//muss deaktiviert sein, wenn Fehler unterdrückt werden soll!
							base.OnDataError(false, e);//Fehler nicht anzeigen
							return;
						}

					// Keys land in a per-grid dictionary, so a suppressed error is never prompted
					// for again on this grid instance.
					if (!SuppressedGridExceptions.ContainsKey(arrayKey))
					{
						// Stays true on Retry, leaving ThrowException set for the base handling;
						// Abort and any other result clear it.
						e.ThrowException = true;//default-Wert
						switch (MessageBox.Show(string.Format("{1}{0}{0}Sie haben die Wahl zwischen:" +
								"Wiederholen:{0} Details Anzeigen und diesen Fehler weiterhin melden." +
								"{2}{0}{0}Ignorieren:{0} Details Anzeigen und diesen Fehler in Zukunft unterdrücken." +
								"{0}{0}Abbrechen:{0} Keine Details und diesen Fehler in Zukunft unterdrücken." +
								"{0}{0}", Environment.NewLine, e.Exception.Message,
								Debugger.IsAttached ? " (Ein Debugger-Breakpoint wird angesprungen)" : string.Empty),
							"Grid-Fehler",
							MessageBoxButtons.AbortRetryIgnore))
						{
							case DialogResult.Retry:
								// Retry breaks into an attached debugger and keeps reporting this
								// error in future.
								if (Debugger.IsAttached)
								{
									Debugger.Break();
								}
								break;
							case DialogResult.Ignore:
								SuppressedGridExceptions[arrayKey] = e.Exception;
								break;
							default:
							case DialogResult.Abort:
								e.ThrowException = false;
								displayErrorDialogIfNoHandler = false;
								// Abort falls through to Ignore, so it also records the error as
								// suppressed.
								goto case DialogResult.Ignore;
						}
					}
					else
					{
						e.ThrowException = false;
						displayErrorDialogIfNoHandler = false;
					}

					base.OnDataError(displayErrorDialogIfNoHandler, e);
				}
			}
			finally
			{
				CurrentDataError = null;
			}
		}





		/// <summary>
		/// Errors the user chose to ignore, keyed by exception type and message.
		/// </summary>
		Dictionary<ArrayKey, Exception> SuppressedGridExceptions = new Dictionary<ArrayKey, Exception>();


		internal event DataGridViewCellValidatingEventHandler CellPreValidating;

		/// <summary>
		/// CellPreValidating runs before the base raises CellValidating, so internal handlers see
		/// the args, and can set Cancel, before public handlers run.
		/// </summary>
		protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e)
		{
			if (CellPreValidating != null)
				CellPreValidating(this, e);
			base.OnCellValidating(e);
		}









		/// <summary>
		/// A right click first asks the Krypton trigger for menu 0; when the trigger returns true,
		/// the base click, and with it the MouseClick event, is skipped.
		/// </summary>
		protected override void OnMouseClick(System.Windows.Forms.MouseEventArgs e)
		{
			if (this.HideKontextMenu == false)
			{
				if (e.Button == System.Windows.Forms.MouseButtons.Right)
				{
					if (KitContextMenuTriggers.ContextMenuTrigger(0))
					{
						return;
					}
				}
			}
			base.OnMouseClick(e);
		}

		/// <summary>
		/// Always null: both accessors clear the base menu, so only the Krypton context menu
		/// appears on this grid.
		/// </summary>
		[Browsable(false)]
		public override ContextMenu ContextMenu
		{
			get
			{
				base.ContextMenu = null;
				return null;
			}
			set
			{
				base.ContextMenu = null;
			}
		}

		/// <summary>
		/// Same for ContextMenuStrip: both accessors clear the base strip and the getter returns
		/// null.
		/// </summary>
		[Browsable(false)]
		public override ContextMenuStrip ContextMenuStrip
		{
			get
			{
				base.ContextMenuStrip = null;
				return null;
			}
			set
			{
				base.ContextMenuStrip = null;
			}
		}





		/// <summary>
		/// Items of menu 0, filled in the designer (serialized as content).
		/// </summary>
		KryptonContextMenuItems _KitContextMenuItems = new KryptonContextMenuItems();
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public KryptonContextMenuItems KitContextMenuItems
		{
			get { return _KitContextMenuItems; }
		}

		/// <summary>
		/// Callback for the menu provider: returns the items only for menu id 0 and only when there
		/// is at least one item, so an empty list shows no menu.
		/// </summary>
		private KryptonContextMenuItems GetKitContextMenu(int MenuId)
		{
			if (MenuId == 0 && _KitContextMenuItems.Items.Count > 0)
			{
				return _KitContextMenuItems;
			}
			return null;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public KitContextMenuProviderBase KitContextMenu
		{
			get { return _KitContextMenu; }
		}
		KitContextMenuProvider _KitContextMenu;
		/// <summary>
		/// Handed out by the provider's constructor; OnMouseClick uses it to fire menu 0.
		/// </summary>
		KitContextMenuProvider.ITriggerAccess KitContextMenuTriggers;

		/// <summary>
		/// Forwards to the menu provider; after Dispose the getter returns null and the setter does
		/// nothing.
		/// </summary>
		public PluginColorStyle PluginStyle
		{
			get
			{
				if (this.KitContextMenu != null)
				{
					return this.KitContextMenu.PluginStyle;
				}
				return null;
			}
			set
			{
				if (this.KitContextMenu != null)
				{
					this.KitContextMenu.PluginStyle = value;
				}
			}
		}

		/// <summary>
		/// The provider gets one menu name, whose index 0 matches the id that GetKitContextMenu
		/// serves. Row headers are fixed at 20 pixels wide.
		/// </summary>
		public OKGridBase()
		{
			InitializeComponent();

			this.RowsDefaultCellStyle.BackColor = StateCommon.DataCell.Back.Color1;
			this.AlternatingRowsDefaultCellStyle.BackColor = AlternateRowBackColor;
			this.RowHeadersWidth = 20;
			this.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;

			_KitContextMenu = new KitContextMenuProvider
			(
				new string[] { "Haupt Kontextmenü" },
				GetKitContextMenu, out KitContextMenuTriggers
			);

			this.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(SetEditingControlStyle);
		}

		private void SetEditingControlStyle(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
		}

		#region Cell-Navigation-Begin
		/// <summary>
		/// HasFocus and Focussed share bit 0x01 and HasChanged adds 0x02, so every value fits the
		/// two-bit focus section.
		/// </summary>
		protected enum CellNav_Focus
		{
			HasFocus = 0x01,
			UnFocussed = 0x00,
			Focussed = 0x01,

			HasChanged = 0x02,
			LostFocus = UnFocussed | HasChanged,
			GotFocus = Focussed | HasChanged,
		}
		/// <summary>
		/// Values up to 7 fit the three-bit click section.
		/// </summary>
		protected enum CellNav_Click
		{
			None = 0x00,
			Unknown = 0x01,
			Left = 0x02,
			DblLeft = 0x03,
			Right = 0x04,
			DblRight = 0x05,
			Middle = 0x06,
			DblMiddle = 0x07,
		}
		/// <summary>
		/// Values up to 10 fit the four-bit key section.
		/// </summary>
		protected enum CellNav_Keys
		{
			None = 0x00,
			Up = 0x01,
			Down = 0x02,
			Left = 0x03,
			Right = 0x04,
			PageUp = 0x05,
			PageDown = 0x06,
			Enter = 0x07,
			Escape = 0x08,
			Tab = 0x09,
			ShiftTab = 0x0A,
		}

		/// <summary>
		/// Values up to 3 fit the two-bit edit-state section.
		/// </summary>
		protected enum CellNav_EditState
		{
			None = 0x00,
			Cancel = 0x01,
			Commit = 0x02,
			Editing = 0x03
		}

		/// <summary>
		/// DoWrap is the lowest bit and every direction is even, so Action &amp; ~DoWrap gives the
		/// direction back: TabForward = 8 | 1 = 9, and 9 &amp; ~1 = 8 = Right.
		/// </summary>
		public enum CellNav_StandardAction
		{
			None = 0x00,
			DoWrap = 0x01,
			Up = 0x02,
			Down = 0x04,
			Left = 0x06,
			Right = 0x08,
			Top = 0x0a,
			Bottom = 0x0c,
			First = 0x0e,
			Last = 0x10,
			/// <summary>
			/// Wie die Tab-Taste: nach rechts, am Zeilenende in die nächste Zeile.
			/// </summary>
			TabForward = Right | DoWrap,
			/// <summary>
			/// Nach der Übernahme eines Drop-Down-Suchergebnisses: weiter wie mit Tab.
			/// </summary>
			DropDownSearchResult = TabForward,
		}
		/// <summary>
		/// Packs four navigation fields into one integer: focus in bits 0–1, click in bits 2–4,
		/// edit state in bits 5–6 and key in bits 7–10.
		/// </summary>
		BitVector32 CellNavigationFlags;
		static BitVector32.Section CellNavigationSection_Focus = BitVector32.CreateSection(3);
		static BitVector32.Section CellNavigationSection_Click = BitVector32.CreateSection(7, CellNavigationSection_Focus);
		static BitVector32.Section CellNavigationSection_EditState = BitVector32.CreateSection(3, CellNavigationSection_Click);
		static BitVector32.Section CellNavigationSection_Key = BitVector32.CreateSection(15, CellNavigationSection_EditState);

		protected CellNav_Focus CellNavigation_Focus
		{
			get { return (CellNav_Focus)CellNavigationFlags[CellNavigationSection_Focus]; }
			set { CellNavigationFlags[CellNavigationSection_Focus] = (int)value; }
		}
		protected CellNav_Click CellNavigation_CellClick
		{
			get { return (CellNav_Click)CellNavigationFlags[CellNavigationSection_Click]; }
			set { CellNavigationFlags[CellNavigationSection_Click] = (int)value; }
		}
		protected CellNav_Keys CellNavigation_CellKey
		{
			get { return (CellNav_Keys)CellNavigationFlags[CellNavigationSection_Key]; }
			set { CellNavigationFlags[CellNavigationSection_Key] = (int)value; }
		}
		protected CellNav_EditState CellNavigation_EditState
		{
			get { return (CellNav_EditState)CellNavigationFlags[CellNavigationSection_EditState]; }
			set { CellNavigationFlags[CellNavigationSection_EditState] = (int)value; }
		}
		/// <summary>
		/// Derived only from the last recorded key. Enter and Tab move right and wrap, Shift+Tab
		/// moves left and wraps, PageUp and PageDown go to the top and bottom rows, and Escape or
		/// no key means no navigation. Subclasses can override the mapping.
		/// </summary>
		protected virtual CellNav_StandardAction CellNavigation_StandardAction
		{
			get
			{
				switch (CellNavigation_CellKey)
				{
					case CellNav_Keys.Up:
						return CellNav_StandardAction.Up;
					case CellNav_Keys.Down:
						return CellNav_StandardAction.Down;
					case CellNav_Keys.Left:
						return CellNav_StandardAction.Left;
					case CellNav_Keys.ShiftTab:
						return CellNav_StandardAction.Left | CellNav_StandardAction.DoWrap;
					case CellNav_Keys.Right:
						return CellNav_StandardAction.Right;
					case CellNav_Keys.Enter:
					case CellNav_Keys.Tab:
						return CellNav_StandardAction.Right | CellNav_StandardAction.DoWrap;
					case CellNav_Keys.PageUp:
						return CellNav_StandardAction.Top;
					case CellNav_Keys.PageDown:
						return CellNav_StandardAction.Bottom;
					default:
						return CellNav_StandardAction.None;
				}
			}
		}
		/// <summary>
		/// Moves the current-cell address without setting the anchor, validating the old cell or
		/// treating it as a mouse click.
		/// </summary>
		public void SneekInCurrentCell(int index, int rowIndex)
		{
			SetCurrentCellAddressCore(index, rowIndex, false, false, false);
		}

		/// <summary>
		/// Lets a CalculateNavigationTarget handler replace the default target: it sets Target and
		/// Handled.
		/// </summary>
		public class CalcCellNavEventArgs : HandledEventArgs
		{
			private Point _OriginalCellAdress;
			private Point _Target;
			private CellNav_StandardAction _Action;


			public CalcCellNavEventArgs(Point OriginalCellAdress, CellNav_StandardAction Action)
				: base(false)
			{
				this._OriginalCellAdress = OriginalCellAdress;
				this._Action = Action;
				// Target starts at (0,0), so a handler that sets Handled without a Target sends
				// the navigation to cell 0,0.
				this.Target = Point.Empty;
			}

			public Point OriginalCellAdress
			{
				get { return _OriginalCellAdress; }
			}

			public Point Target
			{
				get { return _Target; }
				set { _Target = value; }
			}

			public CellNav_StandardAction Action
			{
				get { return _Action; }
			}
		}

		public delegate void CalcCellNavEventHandler(object sender, CalcCellNavEventArgs e);

		public event CalcCellNavEventHandler CalculateNavigationTarget;

		/// <summary>
		/// Raised before a wrap to the next or previous row with column -1 and the new row index
		/// (which may be -1); setting Cancel keeps the navigation in the current row.
		/// </summary>
		public event DataGridViewCellCancelEventHandler CalculateNavigationWrapsRow;

		/// <summary>
		/// Asks CalculateNavigationTarget first. Without a current row it returns the first
		/// displayed cell, or (-1,-1) when there are no rows or columns. Otherwise it moves by
		/// direction; the target stays the original cell when no row or column can be found. Right
		/// and Left only land on visible, writable columns. Example: Tab in the last writable
		/// column of row 4 finds no next column and wraps to the first writable column of row 5.
		/// </summary>
		protected Point CalculateNavigationTargetCellAddress(Point OriginalCellAdress, CellNav_StandardAction Action)
		{
			CalcCellNavEventArgs ea = new CalcCellNavEventArgs(OriginalCellAdress, Action);
			this.OnCalculateNavigationTarget(ea);
			if (ea.Handled)
				return ea.Target;

			int lr = OriginalCellAdress.Y;
			if (lr == -1)
			{
				if (RowCount > 0)
				{
					if (ColumnCount > 0)
					{
						return new Point(FirstDisplayedScrollingColumnIndex, FirstDisplayedScrollingRowIndex);
					}
				}
				return new Point(-1, -1);
			}


			DataGridViewColumn lc = Columns[OriginalCellAdress.X];
			// The DoWrap bit is masked off so the switch sees only the direction.
			switch (Action & ~CellNav_StandardAction.DoWrap)
			{
				case CellNav_StandardAction.Up:
					lr = Rows.GetPreviousRow(OriginalCellAdress.Y, DataGridViewElementStates.Visible);
					if (lr == -1)
						return OriginalCellAdress;
					return new Point(lc.Index, lr);
				case CellNav_StandardAction.Down:
					lr = Rows.GetNextRow(OriginalCellAdress.Y, DataGridViewElementStates.Visible);
					if (lr == -1)
						return OriginalCellAdress;
					return new Point(lc.Index, lr);
				case CellNav_StandardAction.Right:
					lc = Columns.GetNextColumn(lc, DataGridViewElementStates.Visible, DataGridViewElementStates.ReadOnly) ?? SpalteNeben(lc, false);
					if (lc == null)
					{
						if ((Action & CellNav_StandardAction.DoWrap) == CellNav_StandardAction.DoWrap)
						{
							// Leaving the new-row placeholder by wrapping first reports its
							// current cell to the grid as dirty.
							if (OriginalCellAdress.Y == NewRowIndex)
							{
								NotifyCurrentCellDirty(true);
							}

							lr = Rows.GetNextRow(OriginalCellAdress.Y, DataGridViewElementStates.Visible);
							DataGridViewCellCancelEventArgs args = new DataGridViewCellCancelEventArgs(-1, lr);

							if (CalculateNavigationWrapsRow != null)
								CalculateNavigationWrapsRow(this, args);
							if (!args.Cancel)
								lc = Columns.GetFirstColumn(DataGridViewElementStates.Visible, DataGridViewElementStates.ReadOnly) ?? SpalteNeben(null, false);
						}
						if (lc == null || lr == -1)
						{
							return OriginalCellAdress;
						}
					}
					return new Point(lc.Index, lr);
				case CellNav_StandardAction.Left:
					lc = Columns.GetPreviousColumn(lc, DataGridViewElementStates.Visible, DataGridViewElementStates.ReadOnly) ?? SpalteNeben(lc, true);
					if (lc == null)
					{
						if ((Action & CellNav_StandardAction.DoWrap) == CellNav_StandardAction.DoWrap)
						{
							lr = Rows.GetPreviousRow(OriginalCellAdress.Y, DataGridViewElementStates.Visible);
							DataGridViewCellCancelEventArgs args = new DataGridViewCellCancelEventArgs(-1, lr);

							if (CalculateNavigationWrapsRow != null)
								CalculateNavigationWrapsRow(this, args);
							if (!args.Cancel)
								lc = Columns.GetLastColumn(DataGridViewElementStates.Visible, DataGridViewElementStates.ReadOnly) ?? SpalteNeben(null, true);
						}
						if (lc == null || lr == -1)
						{
							return OriginalCellAdress;
						}
					}
					return new Point(lc.Index, lr);
				// Top and Bottom keep the column and take the first or last visible row, which is
				// -1 when there is none.
				case CellNav_StandardAction.Top:
					lr = Rows.GetFirstRow(DataGridViewElementStates.Visible);
					return new Point(lc.Index, lr);
				case CellNav_StandardAction.Bottom:
					lr = Rows.GetLastRow(DataGridViewElementStates.Visible);
					return new Point(lc.Index, lr);
				// First and Last stay in the row and return column -1 when no visible, writable
				// column exists.
				case CellNav_StandardAction.First:
					{
						lc = Columns.GetFirstColumn(DataGridViewElementStates.Visible, DataGridViewElementStates.ReadOnly);
						if (lc == null)
						{
							return new Point(-1, lr);
						}
						return new Point(lc.Index, lr);
					}
				case CellNav_StandardAction.Last:
					{
						lc = Columns.GetLastColumn(DataGridViewElementStates.Visible, DataGridViewElementStates.ReadOnly);
						if (lc == null)
						{
							return new Point(-1, lr);
						}
						return new Point(lc.Index, lr);
					}
				default:
					return OriginalCellAdress;
			}
		}

		// Mono: Columns.GetNextColumn/GetPreviousColumn (ebenso GetFirst-/GetLastColumn) geben immer null; die Zelle blieb nach
		// einer Nachschlageliste stehen (TabForward). Wie unter .NET: die nächste sichtbare, beschreibbare Spalte in Anzeigereihenfolge
		// nach (Zurueck: vor) Start, ohne Start die erste (letzte).
		private DataGridViewColumn SpalteNeben(DataGridViewColumn Start, bool Zurueck)
		{
			DataGridViewColumn Gefunden = null;
			// Keeps the closest candidate in display order: with display indexes 0–3 and Start at
			// 1, going forward, both 2 and 3 qualify and 2 wins.
			foreach (DataGridViewColumn c in Columns)
				if (c.Visible && !c.ReadOnly && (Start == null || (Zurueck ? c.DisplayIndex < Start.DisplayIndex : c.DisplayIndex > Start.DisplayIndex))
					&& (Gefunden == null || (Zurueck ? c.DisplayIndex > Gefunden.DisplayIndex : c.DisplayIndex < Gefunden.DisplayIndex)))
					Gefunden = c;
			return Gefunden;
		}

		private void OnCalculateNavigationTarget(CalcCellNavEventArgs args)
		{
			if (CalculateNavigationTarget != null)
				CalculateNavigationTarget(this, args);
		}

		protected override void OnCellLeave(DataGridViewCellEventArgs e)
		{
			base.OnCellLeave(e);
		}
		/// <summary>
		/// Computes the target from the recorded navigation state. When it differs from the cell
		/// and is a real cell, the move is queued with BeginInvoke, so it runs after the current
		/// edit or validation event has finished. A pending earlier move is cleaned up and its
		/// ticket replaced, so only the newest queued move runs.
		/// </summary>
		protected void CellNavigation_Invoke(DataGridViewCellEventArgs e)
		{
			Point lcp = new Point(e.ColumnIndex, e.RowIndex);
			Point lnewcp = CalculateNavigationTargetCellAddress(lcp, CellNavigation_StandardAction);

			if (lnewcp.Equals(lcp))
			{
				return;
			}
			if (lnewcp.X != -1 && lnewcp.Y != -1)
			{
				if (CellNavigation_PerformTicket is InvokeTicket)
					((InvokeTicket)CellNavigation_PerformTicket).CleanUp();
				CellNavigation_PerformTicket = new InvokeTicket();
				BeginInvoke(new CellNavigationPerformWithTicketDelegate(CellNavigation_PerformWithTicket), lnewcp, CellNavigation_PerformTicket);
			}
		}

		/// <summary>
		/// Führt eine Standard-Navigation von der aktuellen Zelle aus (eingereiht wie die
		/// Tastatur-Navigation).
		/// </summary>
		public void PerformCellNavigation(CellNav_StandardAction Action)
		{
			// Needs a current cell; like key navigation, the move is queued rather than done at
			// once.
			Point lcp = CurrentCellAddress;
			if (lcp.X < 0 || lcp.Y < 0) return;
			Point lnewcp = CalculateNavigationTargetCellAddress(lcp, Action);
			if (lnewcp.Equals(lcp) || lnewcp.X == -1 || lnewcp.Y == -1) return;
			if (CellNavigation_PerformTicket is InvokeTicket)
				((InvokeTicket)CellNavigation_PerformTicket).CleanUp();
			CellNavigation_PerformTicket = new InvokeTicket();
			BeginInvoke(new CellNavigationPerformWithTicketDelegate(CellNavigation_PerformWithTicket), lnewcp, CellNavigation_PerformTicket);
		}

		/// <summary>
		/// Identifies the only queued move that may still run; replacing it makes older queued
		/// calls return without effect.
		/// </summary>
		object CellNavigation_PerformTicket = null;
		private void CellNavigation_PerformWithTicket(Point NextCellAddress, object Ticket)
		{
			// A stale ticket means a newer move was queued, so this one is dropped.
			if (CellNavigation_PerformTicket != Ticket) return;
			CellNavigation_PerformTicket = null;
			CellNavigation_Perform(NextCellAddress);
			CellNavigation_PerformTicket = null;
		}

		/// <summary>
		/// Set while CurrentCell is being assigned; a nested navigation during that assignment is
		/// ignored.
		/// </summary>
		Point? CellNavigationInProgress;
		protected void CellNavigation_Perform(Point NextCellAddress)
		{
			if (CellNavigationInProgress != null) return;
			try
			{
				CellNavigationInProgress = NextCellAddress;
				// Any exception from setting the cell is swallowed, and the guard is always
				// cleared in finally.
				CurrentCell = this[NextCellAddress.X, NextCellAddress.Y];
			}
			catch
			{

			}
			finally
			{
				CellNavigationInProgress = null;
			}
		}


		/// <summary>
		/// Records how the user reached a new cell, but only when the click lands on a cell other
		/// than the current one. The button is read from Control.MouseButtons at click time, the
		/// recorded key is cleared, and the grid's focus is noted.
		/// </summary>
		protected override void OnCellClick(DataGridViewCellEventArgs e)
		{
			Point lcp = CurrentCellAddress;

			if (lcp.X != e.ColumnIndex || lcp.Y != e.RowIndex)
			{
				CellNav_Click lClick = CellNav_Click.Left;
				switch (Control.MouseButtons)
				{
					case MouseButtons.None:
						lClick = CellNav_Click.None;
						break;
					case MouseButtons.Left:
						lClick = CellNav_Click.Left;
						break;
					case MouseButtons.Right:
						lClick = CellNav_Click.Right;
						break;
					case MouseButtons.Middle:
						lClick = CellNav_Click.Middle;
						break;
					default:
						lClick = CellNav_Click.Unknown;
						break;
				}
				CellNavigation_CellClick = lClick;
				CellNavigation_CellKey = CellNav_Keys.None;
				CellNavigation_Focus = Focused ? CellNav_Focus.Focussed : CellNav_Focus.UnFocussed;
			}
			base.OnCellClick(e);
		}

		/// <summary>
		/// A double click often opens a mask modally: the mouse the grid took on the click is released first
		/// (under Mono the grid kept it, and a mask of another plug-in got no mouse click).
		/// </summary>
		protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
		{
			Capture = false;
			base.OnCellDoubleClick(e);
		}

		/// <summary>
		/// Readable dump of the packed navigation state, for diagnostics.
		/// </summary>
		string CellNavigationInfo
		{
			get
			{
				return string.Format("{0}<Focus({1}), EditState({2}), CellKey({3}), CellClick({4})>", CellNavigation_StandardAction, CellNavigation_Focus, CellNavigation_EditState, CellNavigation_CellKey, CellNavigation_CellClick);
			}
		}

		/// <summary>
		/// Clears the edit state, key and click on entering a cell, so the next navigation starts
		/// from a clean state.
		/// </summary>
		protected override void OnCellEnter(DataGridViewCellEventArgs e)
		{
			base.OnCellEnter(e);
			CellNavigation_EditState = CellNav_EditState.None;
			CellNavigation_CellKey = CellNav_Keys.None;
			CellNavigation_CellClick = CellNav_Click.None;
		}
		#endregion


		protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
		{
			base.OnCellBeginEdit(e);
			// A cancelled begin-edit leaves the state as it was.
			if (!e.Cancel)
			{
				CellNavigation_EditState = CellNav_EditState.Editing;
			}
		}
		/// <summary>
		/// Any end of edit that OnCellValidated did not mark as Commit counts as Cancel. The
		/// editor's key hook is then removed and navigation is run with the last recorded key.
		/// </summary>
		protected override void OnCellEndEdit(DataGridViewCellEventArgs e)
		{
			base.OnCellEndEdit(e);

			if (CellNavigation_EditState != CellNav_EditState.Commit)
			{
				CellNavigation_EditState = CellNav_EditState.Cancel;
			}
			CellNavigation_RemoveEditingControlEvents();
			CellNavigation_EditingControl = null;
			CellNavigation_Invoke(e);
		}

		protected override void OnCellValidated(DataGridViewCellEventArgs e)
		{
			base.OnCellValidated(e);
			// Navigation is invoked here only when the cell was not being edited, since the
			// end-edit path invokes it otherwise; Commit is set so OnCellEndEdit does not turn it
			// into Cancel.
			bool lneedsinvoke = CellNavigation_EditState != CellNav_EditState.Editing;
			CellNavigation_EditState = CellNav_EditState.Commit;
			if (lneedsinvoke)
				CellNavigation_Invoke(e);
		}
		Control CellNavigation_EditingControl;

		/// <summary>
		/// Hooks PreviewKeyDown of the editing control, so keys pressed inside the editor are
		/// recorded too; OnCellEndEdit removes the hook again.
		/// </summary>
		protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
		{
			base.OnEditingControlShowing(e);
			CellNavigation_EditingControl = e.Control;
			CellNavigation_AttachEditingControlEvents();
		}

		protected override void OnCurrentCellChanged(EventArgs e)
		{
			base.OnCurrentCellChanged(e);
		}

		private void CellNavigation_AttachEditingControlEvents()
		{
			CellNavigation_EditingControl.PreviewKeyDown += CellNavigation_PreviewKeyDown;
		}
		private void CellNavigation_RemoveEditingControlEvents()
		{
			if (CellNavigation_EditingControl != null)
			{
				CellNavigation_EditingControl.PreviewKeyDown -= CellNavigation_PreviewKeyDown;
			}
		}

		/// <summary>
		/// Keys pressed on the grid itself are recorded the same way as keys in the editor.
		/// </summary>
		protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
		{
			base.OnPreviewKeyDown(e);
			CellNavigation_PreviewKeyDown(this, e);
		}
		/// <summary>
		/// Handles Ctrl+V, Ctrl+C and plain Delete. Paste needs the grid, the column and the cell
		/// to be writable. Clipboard data of the cell's value type goes through an edit; otherwise
		/// clipboard text is converted and set directly, or placed into the editor when conversion
		/// fails. Copy stores the cell value under its value type. A plain Delete arms a one-shot
		/// KeyUp handler; any other key disarms it.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// Mono ohne Fenstermanager gibt dem Fenster nach der Rückfrage des Entf („… löschen?“) den Fokus nicht zurück, auch ein
			// Klick ins Raster nicht (ContainerControl fokussiert nur, wenn das Fenster ihn schon hat): das nächste Entf ging ins Leere.
			// Wie unter Windows behält das Raster ihn.
			if (e.KeyCode == Keys.Delete && !ContainsFocus) Focus();

			if (e.Modifiers == Keys.Control && e.KeyCode == Keys.V)
			{
				if (!ReadOnly && !e.Handled && !e.SuppressKeyPress)
				{
					if (CurrentCell != null)
					{
						if (!this.Columns[this.CurrentCellAddress.X].ReadOnly && !CurrentCell.ReadOnly)
						{
							object lObject = Clipboard.GetDataObject().GetData(CurrentCell.ValueType);
							if (lObject != null)
							{
								BeginEdit(true);
								try
								{
									object lFromCell = CurrentCell.Value;
									try
									{
										// The cell holds the pasted value only long enough to get
										// its formatted text into the editor; finally restores the
										// old value, so the cell changes only when the edit ends.
										CurrentCell.Value = Convert.ChangeType(lObject, CurrentCell.ValueType);
										((IDataGridViewEditingControl)EditingControl).EditingControlFormattedValue = CurrentCell.FormattedValue;
									}
									finally
									{
										CurrentCell.Value = lFromCell;
									}
								}
								finally
								{
									// Queued even if conversion threw, so the current edit is
									// always ended afterwards.
									BeginInvoke(new ThreadStart(ValueCopyEnd));
								}
								e.SuppressKeyPress = true;
								e.Handled = true;
								return;
							}
							else
							{
								object lPastedString;
								// Fallback when the clipboard holds nothing of the cell's value
								// type: its text is used instead.
								lPastedString = Clipboard.GetDataObject().GetData(typeof(string));
								if (lPastedString != null)
								{
									try
									{
										lObject = Convert.ChangeType(lPastedString, CurrentCell.ValueType);
										if (lObject != null)
										{
											// Conversion worked, so the value is set without an
											// edit and the cell is marked dirty.
											CurrentCell.Value = lObject;
											NotifyCurrentCellDirty(true);
											e.SuppressKeyPress = true;
											e.Handled = true;
											return;
										}
									}
									catch
									{
									}
									// Conversion failed or gave null, so the raw text goes into
									// the editor; if the editor rejects it, the edit is cancelled.
									BeginEdit(true);
									try
									{
										((IDataGridViewEditingControl)EditingControl).EditingControlFormattedValue = lPastedString;
									}
									catch (Exception)
									{
										CancelEdit();
									}
								}
							}
						}
					}
				}
			}
			else if (e.Modifiers == Keys.Control && e.KeyCode == Keys.C)
			{
				if (CurrentCell != null)
				{
					// Proceeds unless the key is both handled and suppressed.
					if (!e.Handled || !e.SuppressKeyPress)
					{
						DataObject lObject = new DataObject();
						lObject.SetData(CurrentCell.ValueType, CurrentCell.Value);

						// Copies the data so it stays on the clipboard, retrying 3 times, 10 ms
						// apart, if the clipboard is busy.
						Clipboard.SetDataObject(lObject, true, 3, 10);
						e.SuppressKeyPress = true;
						e.Handled = true;
					}
				}
			}
			if (e.Modifiers == Keys.None && e.KeyCode == Keys.Delete)
			{
				// Removing before adding keeps exactly one subscription even when auto-repeat
				// sends several key-downs.
				this.KeyUp -= new KeyEventHandler(OKGridBase_DeleteKeyUp);
				this.KeyUp += new KeyEventHandler(OKGridBase_DeleteKeyUp);
			}
			else
			{
				this.KeyUp -= new KeyEventHandler(OKGridBase_DeleteKeyUp);
			}
		}

		/// <summary>
		/// Ends a paste edit by moving the current cell away and straight back. The other cell is
		/// the first visible column, or the last one when the first is the current column; with no
		/// other column the current cell is set to null. Errors are swallowed.
		/// </summary>
		private void ValueCopyEnd()
		{
			if (this.EditingControl == null)
				return;

			DataGridViewCell lCurCell = this.CurrentCell;
			try
			{
				DataGridViewColumn lColumn = Columns.GetFirstColumn(DataGridViewElementStates.Visible);
				if (lColumn == null || lColumn.Index == CurrentCellAddress.X)
				{
					lColumn = Columns.GetLastColumn(DataGridViewElementStates.Visible, DataGridViewElementStates.None);
				}
				if (lColumn != null && lColumn.Index != CurrentCellAddress.X)
				{
					CurrentCell = this[lColumn.Index, CurrentCellAddress.Y];
				}
				else
				{
					CurrentCell = null;
				}
				CurrentCell = lCurCell;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Records the pressed key as a navigation key. It is reset first, so unmapped keys and
		/// other modifier combinations, such as Ctrl+Right, record None.
		/// </summary>
		private void CellNavigation_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{

			CellNavigation_CellKey = CellNav_Keys.None;
			switch (e.KeyData)
			{
				case Keys.Right:
					CellNavigation_CellKey = CellNav_Keys.Right;
					break;
				case Keys.Left:
					CellNavigation_CellKey = CellNav_Keys.Left;
					break;
				case Keys.Down:
					CellNavigation_CellKey = CellNav_Keys.Down;
					break;
				case Keys.Up:
					CellNavigation_CellKey = CellNav_Keys.Up;
					break;
				case Keys.Enter:
					CellNavigation_CellKey = CellNav_Keys.Enter;
					break;
				case Keys.Escape:
					CellNavigation_CellKey = CellNav_Keys.Escape;
					break;
				case Keys.Tab:
					CellNavigation_CellKey = CellNav_Keys.Tab;
					break;
				case Keys.Shift | Keys.Tab:
					CellNavigation_CellKey = CellNav_Keys.ShiftTab;
					break;
				case Keys.PageDown:
					CellNavigation_CellKey = CellNav_Keys.PageDown;
					break;
				case Keys.PageUp:
					CellNavigation_CellKey = CellNav_Keys.PageUp;
					break;
				default:
					break;
			}


			// While a combo drop-down is open the key still gets recorded, but no navigation is
			// started.
			if (EditingControl is ComboBox && ((ComboBox)EditingControl).DroppedDown)
				return;
			if (EditingControl is KryptonComboBox && ((KryptonComboBox)EditingControl).DroppedDown)
				return;

			// On the new-row placeholder, navigation runs right on the key press instead of
			// waiting for validation or end of edit.
			if (NewRowIndex == CurrentCellAddress.Y)
			{
				CellNavigation_Invoke(new DataGridViewCellEventArgs(CurrentCellAddress.X, CurrentCellAddress.Y));
			}
		}
		/// <summary>
		/// One-shot handler armed by OnKeyDown. It unsubscribes itself, does nothing while a cell
		/// is being edited, and raises CellDeleteKeyExecuted only for a plain Delete.
		/// </summary>
		void OKGridBase_DeleteKeyUp(object sender, KeyEventArgs e)
		{
			this.KeyUp -= new KeyEventHandler(OKGridBase_DeleteKeyUp);
			if (IsCurrentCellInEditMode)
				return;

			if (e.Modifiers == Keys.None)
			{
				if (e.KeyCode == Keys.Delete)
				{
					if (this.CellDeleteKeyExecuted != null)
						this.CellDeleteKeyExecuted(sender, e);
				}
			}
		}
		public event KeyEventHandler CellDeleteKeyExecuted;


		/// <summary>
		/// Return and Escape are first offered to their events; a handled key is consumed. keyData
		/// includes the modifiers, so only a bare Return or Escape matches, and an unhandled Return
		/// moves like Tab.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			HandledEventArgs e = new HandledEventArgs();

			switch (keyData)
			{
				case Keys.Return:
					if (DGVKey_Return != null)
						DGVKey_Return(this, e);
					break;
				case Keys.Escape:
					if (DGVKey_Escape != null)
						DGVKey_Escape(this, e);
					break;
			}
			if (e.Handled)
				return true;
			if (keyData == Keys.Return)
			{
				return this.ProcessTabKey(keyData);
			}
			return base.ProcessDialogKey(keyData);
		}
		/// <summary>
		/// Matches on KeyCode, so Return and Escape with modifiers reach the events too. An
		/// unhandled Return moves like Tab; when no further cell exists, focus goes to the next
		/// control in tab order. Either way Return counts as processed.
		/// </summary>
		protected override bool ProcessDataGridViewKey(KeyEventArgs e)
		{
			HandledEventArgs ea = new HandledEventArgs(false);

			switch (e.KeyCode)
			{
				case Keys.Return:
					if (DGVKey_Return != null)
						DGVKey_Return(this, ea);
					break;
				case Keys.Escape:
					if (DGVKey_Escape != null)
						DGVKey_Escape(this, ea);
					break;
			}
			if (ea.Handled)
				return true;
			if (e.KeyCode == Keys.Return)
			{
				if (!this.ProcessTabKey(e.KeyCode))
				{
					GUIHelpers.GoToNextControlInTabOrder(this, true);
				}
				return true;
			}
			return base.ProcessDataGridViewKey(e);
		}
		public event HandledEventHandler DGVKey_Escape;
		public event HandledEventHandler DGVKey_Return;

		/// <summary>
		/// Forwards an editing cell's position request to subscribers of
		/// PositionEditingControlEvent.
		/// </summary>
		public void Raise(object senderCell, PositionEditingControlEventArgs e)
		{
			if (PositionEditingControlEvent != null)
				PositionEditingControlEvent(senderCell, e);
		}

		[Description("Allows to influence the position of the editing Control")]
		public event PositionEditingControlEventHandler PositionEditingControlEvent;


		private delegate void CellNavigationPerformWithTicketDelegate(Point NextCellAddress, object Ticket);

		/// <summary>
		/// Disposes the designer container and the base first, then this grid's own resources. It
		/// destroys the menu provider, detaches the sort providers and disposes their menu,
		/// disposes the suspend bitmap, and drops every event subscriber so no handlers are called
		/// or kept alive afterwards.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);//important for clean dispose

			if (disposing)
			{
				#region Releasing resources //and unhandling events...
				// Both info fonts are disposed, including fonts assigned from outside through
				// their properties, so such fonts must not be shared with other controls.
				_InfoFontNoData.Dispose();
				_InfoGridFont.Dispose();
				_EditableColumnCellStyle = null;

				if (_KitContextMenu != null)
				{
					_KitContextMenu.Destroy();
					KitContextMenuTriggers = null;
					_KitContextMenu = null;
				}

				if (AttachedSortInfoProviders != null)
				{
					RemoveSortInfoProviders();
					AttachedSortInfoProviders = null;
				}

				if (_SortInfoMenu != null)
				{
					_SortInfoMenu.Dispose();
					_SortInfoMenu = null;
				}

				if (_SortInfoProviders != null)
				{
					_SortInfoProviders = null;
				}


				if (PaintSuspendImg != null)
				{
					PaintSuspendImg.Dispose();
				}


				lastDS = null;

				ProvidInfo = null;
				CalculateNavigationTarget = null;
				CalculateNavigationWrapsRow = null;
				CellDeleteKeyExecuted = null;
				CellEditingButtonClick = null;
				CellPreValidating = null;
				DGVKey_Escape = null;
				DGVKey_Return = null;
				PositionEditingControlEvent = null;
				if (PCS != null)
				{
					PCS = null;
				}
				#endregion
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
