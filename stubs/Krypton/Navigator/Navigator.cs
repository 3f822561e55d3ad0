// Stand-in für den Krypton-Navigator (IxvoTia.OfficeKit.Krypton.Navigator): KryptonNavigator mit
// seinen Seiten (KryptonPage), Ereignisargumenten und Einstellungen für Leiste, Knöpfe, Kopf und
// Gruppe. Ersetzt den gezeichneten Krypton-Navigator durch ein Windows-Forms-TabControl: jede
// sichtbare Seite ist ein Reiter, unsichtbare Seiten bleiben in Pages, ohne Reiter.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.OfficeKit.Krypton.Navigator
{
	/// <summary>
	/// Only two modes exist here, and the mode set on the navigator changes nothing, since the stub
	/// shows a TabControl whatever it is; Krypton's navigator has further modes, such as panel,
	/// header group, outlook and stack layouts, and lays itself out by the mode.
	/// </summary>
	public enum NavigatorMode { BarTabGroup, BarTabOnly }
	public enum ButtonDisplay { Hide, ShowEnabled, Logic, None }
	public enum ButtonDisplayLogic { None, NextPrevious }
	public enum CloseButtonAction { None }
	public enum ContextButtonAction { SelectPage }
	public enum DirectionButtonAction { ModeAppropriateAction }
	public enum MapKryptonPageText { None, TextTitle }
	public enum MapKryptonPageImage { Small }
	public enum BarItemSizing { SameHeight, SameWidthAndHeight }

	/// <summary>Angaben zu einer Seite (Auswahl, Abwahl).</summary>
	public class KryptonPageEventArgs : EventArgs
	{
		public KryptonPageEventArgs(KryptonPage page, int index)
		{
			Item = page;
			Index = index;
		}

		public KryptonPage Item { get; }
		public int Index { get; }
	}

	/// <summary>Angaben zu einer Seite, deren Auswahl oder Abwahl der Empfänger abbrechen kann.</summary>
	public class KryptonPageCancelEventArgs : KryptonPageEventArgs
	{
		public KryptonPageCancelEventArgs(KryptonPage page, int index) : base(page, index) { }

		public bool Cancel { get; set; }
	}

	/// <summary>Eine Seite des Navigators.</summary>
	public class KryptonPage : TabPage, ISupportInitialize
	{
		private bool _Visible = true;
		private string _TextTitle = "", _TextDescription = "", _ToolTipTitle = "";

		public KryptonPage()
		{
			UniqueName = Guid.NewGuid().ToString("N").ToUpperInvariant();
			StateCommon = new PaletteNavigator();
			StateNormal = new PaletteNavigator();
			StateDisabled = new PaletteNavigator();
			StateTracking = new PaletteNavigator();
			StatePressed = new PaletteNavigator();
			StateSelected = new PaletteNavigator();
			OverrideFocus = new PaletteNavigator();
			// Only the page and panel backgrounds of StateCommon and StateNormal are applied; the
			// disabled, tracking, pressed, selected and focus states are kept but unused, unlike
			// Krypton, which paints a page from the state it is in.
			foreach (var p in new[] { StateCommon, StateNormal }) p.Changed += (s, e) => ApplyPalette();
			UseVisualStyleBackColor = false;
		}

		public KryptonPage(string text) : this() { Text = text; }

		/// <summary>Der Navigator, der die Seite hält.</summary>
		internal KryptonNavigator Navigator { get; set; }

		public string UniqueName { get; set; }
		public string TextTitle { get => _TextTitle; set => _TextTitle = value ?? ""; }
		public string TextDescription { get => _TextDescription; set => _TextDescription = value ?? ""; }
		/// <summary>
		/// The title becomes the tab's plain ToolTipText, shown only while the TabControl's
		/// ShowToolTips is on, and ToolTipStyle is not used, whereas Krypton shows its own tooltip
		/// styled by ToolTipStyle.
		/// </summary>
		public string ToolTipTitle { get => _ToolTipTitle; set { _ToolTipTitle = value ?? ""; ToolTipText = _ToolTipTitle; } }
		public LabelStyle ToolTipStyle { get; set; } = LabelStyle.ToolTip;
		/// <summary>Das kleine Bild der Seite; der Reiter zeigt es.</summary>
		public Image ImageSmall
		{
			get => _ImageSmall;
			set { _ImageSmall = value; Navigator?.RefreshImage(this); }
		}
		private Image _ImageSmall;

		public PaletteNavigator StateCommon { get; }
		public PaletteNavigator StateNormal { get; }
		public PaletteNavigator StateDisabled { get; }
		public PaletteNavigator StateTracking { get; }
		public PaletteNavigator StatePressed { get; }
		public PaletteNavigator StateSelected { get; }
		public PaletteNavigator OverrideFocus { get; }

		/// <summary>Ob die Seite einen Reiter hat. Eine unsichtbare Seite bleibt in Pages.</summary>
		public new bool Visible
		{
			get => _Visible;
			set
			{
				if (_Visible == value) return;
				_Visible = value;
				Navigator?.SyncTabs();
				OnVisibleChanged(EventArgs.Empty);
			}
		}

		/// <summary>Ob die Seite zu sehen ist (sichtbar und im Navigator ausgewählt).</summary>
		internal bool IsShown => base.Visible;

		private int _InitCount;
		public void BeginInit() { _InitCount++; }
		public void EndInit() { if (_InitCount > 0) _InitCount--; if (_InitCount == 0) ApplyPalette(); }

		private void ApplyPalette()
		{
			if (_InitCount > 0) return;
			PaletteApply.Back(this, StateNormal.Page, StateCommon.Page, StateNormal.Panel, StateCommon.Panel);
		}
	}

	/// <summary>Die Seiten eines Navigators, auch die unsichtbaren.</summary>
	public class KryptonPageCollection : Collection<KryptonPage>
	{
		private readonly KryptonNavigator _Owner;

		internal KryptonPageCollection(KryptonNavigator owner) { _Owner = owner; }

		/// <summary>Die Seite mit diesem Namen oder eindeutigen Namen, sonst null.</summary>
		public KryptonPage this[string name]
		{
			get
			{
				foreach (var p in this) if (p.Name == name) return p;
				foreach (var p in this) if (p.UniqueName == name) return p;
				return null;
			}
		}

		public void AddRange(KryptonPage[] pages)
		{
			foreach (var p in pages) Add(p);
		}

		public List<KryptonPage> FindAll(Predicate<KryptonPage> match)
		{
			var r = new List<KryptonPage>();
			foreach (var p in this) if (match(p)) r.Add(p);
			return r;
		}

		protected override void InsertItem(int index, KryptonPage item)
		{
			if (item == null) throw new ArgumentNullException(nameof(item));
			base.InsertItem(index, item);
			item.Navigator = _Owner;
			if (item.ImageSmall != null) _Owner.RefreshImage(item);
			_Owner.SyncTabs();
		}

		protected override void SetItem(int index, KryptonPage item)
		{
			this[index].Navigator = null;
			base.SetItem(index, item);
			item.Navigator = _Owner;
			_Owner.SyncTabs();
		}

		protected override void RemoveItem(int index)
		{
			this[index].Navigator = null;
			base.RemoveItem(index);
			_Owner.SyncTabs();
		}

		protected override void ClearItems()
		{
			foreach (var p in this) p.Navigator = null;
			base.ClearItems();
			_Owner.SyncTabs();
		}
	}

	/// <summary>Einstellungen der Reiterleiste.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class NavigatorBar
	{
		private readonly KryptonNavigator _Owner;
		private Size _ItemMinimumSize = new Size(20, 20), _ItemMaximumSize = new Size(200, 200);
		private VisualOrientation _BarOrientation = VisualOrientation.Top;

		internal NavigatorBar(KryptonNavigator owner) { _Owner = owner; }

		/// <summary>Welcher Seitentext auf dem Reiter steht (der Reiter zeigt hier stets Text).</summary>
		public MapKryptonPageText BarMapText { get; set; } = MapKryptonPageText.TextTitle;
		/// <summary>
		/// Extra text and image mapping are only stored: the tab shows no extra text and uses
		/// ImageSmall whatever is set, while Krypton maps both into its bar items.
		/// </summary>
		public MapKryptonPageText BarMapExtraText { get; set; } = MapKryptonPageText.None;
		public MapKryptonPageImage BarMapImage { get; set; } = MapKryptonPageImage.Small;
		public int BarFirstItemInset { get; set; }
		public VisualOrientation BarOrientation
		{
			get => _BarOrientation;
			set
			{
				_BarOrientation = value;
				_Owner.Alignment = value == VisualOrientation.Bottom ? TabAlignment.Bottom
					: value == VisualOrientation.Left ? TabAlignment.Left
					: value == VisualOrientation.Right ? TabAlignment.Right : TabAlignment.Top;
			}
		}
		/// <summary>
		/// Like BarFirstItemInset, these styles are only stored and the tabs are drawn by Windows
		/// Forms, whereas Krypton draws its bar items with them.
		/// </summary>
		public ButtonStyle CheckButtonStyle { get; set; } = ButtonStyle.Standalone;
		public ButtonOrientation ItemOrientation { get; set; } = ButtonOrientation.Auto;
		public BarItemSizing ItemSizing { get; set; } = BarItemSizing.SameHeight;
		public TabBorderStyle TabBorderStyle { get; set; } = TabBorderStyle.RoundedOutsizeMenuLookAndFeel;
		public TabStyle TabStyle { get; set; } = TabStyle.StandardProfile;

		/// <summary>Kleinste Reitergröße: die Reiter werden mindestens so groß.</summary>
		public Size ItemMinimumSize
		{
			get => _ItemMinimumSize;
			set { _ItemMinimumSize = value; _Owner.ApplyItemSize(); }
		}

		public Size ItemMaximumSize
		{
			get => _ItemMaximumSize;
			set { _ItemMaximumSize = value; _Owner.ApplyItemSize(); }
		}
	}

	/// <summary>Einstellungen der Knöpfe des Navigators.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class NavigatorButton
	{
		/// <summary>
		/// None of these buttons is shown or acts here, as the TabControl has no close, context,
		/// next or previous buttons; Krypton shows and runs them by these settings.
		/// </summary>
		public ButtonDisplayLogic ButtonDisplayLogic { get; set; } = ButtonDisplayLogic.None;
		public CloseButtonAction CloseButtonAction { get; set; } = CloseButtonAction.None;
		public ButtonDisplay CloseButtonDisplay { get; set; } = ButtonDisplay.Logic;
		public ContextButtonAction ContextButtonAction { get; set; } = ContextButtonAction.SelectPage;
		public ButtonDisplay ContextButtonDisplay { get; set; } = ButtonDisplay.Logic;
		public MapKryptonPageImage ContextMenuMapImage { get; set; } = MapKryptonPageImage.Small;
		public MapKryptonPageText ContextMenuMapText { get; set; } = MapKryptonPageText.TextTitle;
		public DirectionButtonAction NextButtonAction { get; set; } = DirectionButtonAction.ModeAppropriateAction;
		public ButtonDisplay NextButtonDisplay { get; set; } = ButtonDisplay.Logic;
		public DirectionButtonAction PreviousButtonAction { get; set; } = DirectionButtonAction.ModeAppropriateAction;
		public ButtonDisplay PreviousButtonDisplay { get; set; } = ButtonDisplay.Logic;
	}

	/// <summary>Einstellungen der Köpfe des Navigators.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class NavigatorHeader
	{
		/// <summary>
		/// These header styles, like the group and panel styles below, are only stored; Krypton
		/// paints its headers, group and panel with them.
		/// </summary>
		public HeaderStyle HeaderStyleBar { get; set; } = HeaderStyle.Secondary;
		public HeaderStyle HeaderStylePrimary { get; set; } = HeaderStyle.Primary;
		public HeaderStyle HeaderStyleSecondary { get; set; } = HeaderStyle.Secondary;
	}

	/// <summary>Einstellungen der Gruppe um den Navigator.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class NavigatorGroup
	{
		public PaletteBackStyle GroupBackStyle { get; set; } = PaletteBackStyle.ControlClient;
		public PaletteBorderStyle GroupBorderStyle { get; set; } = PaletteBorderStyle.ControlClient;
	}

	/// <summary>Einstellungen der Fläche des Navigators.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class NavigatorPanel
	{
		public PaletteBackStyle PanelBackStyle { get; set; } = PaletteBackStyle.PanelClient;
	}

	/// <summary>Ein Navigator: Seiten mit Reitern, von denen eine ausgewählt ist.</summary>
	public class KryptonNavigator : TabControl, VisualControlBase, ISupportInitialize
	{
		private int _InitCount;
		private bool _Syncing;
		private KryptonPage _LastSelected;

		public KryptonNavigator()
		{
			Pages = new KryptonPageCollection(this);
			Bar = new NavigatorBar(this);
			Button = new NavigatorButton();
			Header = new NavigatorHeader();
			Group = new NavigatorGroup();
			Panel = new NavigatorPanel();
			StateCommon = new PaletteNavigator();
			StateNormal = new PaletteNavigator();
			StateDisabled = new PaletteNavigator();
			StateTracking = new PaletteNavigator();
			StatePressed = new PaletteNavigator();
			StateSelected = new PaletteNavigator();
			foreach (var p in new[] { StateCommon, StateNormal }) p.Changed += (s, e) => ApplyPalette();
		}

		/// <summary>Alle Seiten, auch die ohne Reiter.</summary>
		public KryptonPageCollection Pages { get; }
		public NavigatorBar Bar { get; }
		public NavigatorButton Button { get; }
		public NavigatorHeader Header { get; }
		public NavigatorGroup Group { get; }
		public NavigatorPanel Panel { get; }
		public NavigatorMode NavigatorMode { get; set; } = NavigatorMode.BarTabGroup;
		public PaletteBackStyle PageBackStyle { get; set; } = PaletteBackStyle.ControlClient;
		public PaletteNavigator StateCommon { get; }
		public PaletteNavigator StateNormal { get; }
		public PaletteNavigator StateDisabled { get; }
		public PaletteNavigator StateTracking { get; }
		public PaletteNavigator StatePressed { get; }
		public PaletteNavigator StateSelected { get; }
		public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
		public IPalette Palette { get; set; }
		public IPalette GetResolvedPalette() => KryptonManager.Resolve(PaletteMode, Palette);

		/// <summary>Vor dem Wechsel auf eine Seite; abbrechbar.</summary>
		public event EventHandler<KryptonPageCancelEventArgs> Selecting;
		/// <summary>Nach dem Wechsel auf eine Seite.</summary>
		public new event EventHandler<KryptonPageEventArgs> Selected;
		/// <summary>Vor dem Verlassen einer Seite; abbrechbar.</summary>
		public new event EventHandler<KryptonPageCancelEventArgs> Deselecting;
		/// <summary>Nach dem Verlassen einer Seite.</summary>
		public new event EventHandler<KryptonPageEventArgs> Deselected;
		/// <summary>Wenn die ausgewählte Seite gewechselt hat.</summary>
		public event EventHandler SelectedPageChanged;

		/// <summary>Die ausgewählte Seite, oder null.</summary>
		public KryptonPage SelectedPage
		{
			get => SelectedTab as KryptonPage;
			set
			{
				if (value == null) return;
				if (!Pages.Contains(value)) throw new ArgumentOutOfRangeException(nameof(value), "Die Seite gehört nicht zum Navigator.");
				if (!value.Visible) return;
				SelectedTab = value;
				// Ohne Fenster-Handle meldet das TabControl die Auswahl nicht (kein OnSelected); sie gilt trotzdem als die
				// zuletzt gemeldete, sonst bliebe ein späterer Klick auf die vorher gemeldete Seite ohne SelectedPageChanged.
				if (!_Syncing) _LastSelected = SelectedPage;
			}
		}

		/// <summary>Die Stelle der ausgewählten Seite in Pages, oder -1.</summary>
		public new int SelectedIndex
		{
			get { var p = SelectedPage; return p == null ? -1 : Pages.IndexOf(p); }
			set
			{
				if (value < 0 || value >= Pages.Count) return;
				SelectedPage = Pages[value];
			}
		}

		public void BeginInit() { _InitCount++; }

		public void EndInit()
		{
			if (_InitCount > 0) _InitCount--;
			if (_InitCount == 0) { SyncTabs(); ApplyPalette(); }
		}

		/// <summary>Wählt die nächste sichtbare, freigegebene Seite nach startPage; wrap: am Ende vorne weiter.</summary>
		public bool SelectNextPage(KryptonPage startPage, bool wrap)
		{
			return SelectStep(startPage, wrap, 1);
		}

		/// <summary>Wählt die vorige sichtbare, freigegebene Seite vor startPage; wrap: am Anfang hinten weiter.</summary>
		public bool SelectPreviousPage(KryptonPage startPage, bool wrap)
		{
			return SelectStep(startPage, wrap, -1);
		}

		private bool SelectStep(KryptonPage startPage, bool wrap, int step)
		{
			int n = Pages.Count;
			int start = startPage == null ? (step > 0 ? -1 : n) : Pages.IndexOf(startPage);
			for (int k = 1; k <= n; k++)
			{
				int i = start + step * k;
				if (i < 0 || i >= n)
				{
					if (!wrap) return false;
					i = ((i % n) + n) % n;
				}
				var p = Pages[i];
				if (p == startPage) return false;
				if (p.Visible && p.Enabled)
				{
					SelectedPage = p;
					return SelectedPage == p;
				}
			}
			return false;
		}

		/// <summary>Gleicht die Reiter an die sichtbaren Seiten in Pages an.</summary>
		internal void SyncTabs()
		{
			if (_Syncing) return;
			_Syncing = true;
			try
			{
				var selected = SelectedTab;
				var want = new List<TabPage>();
				foreach (var p in Pages) if (p.Visible) want.Add(p);
				bool same = want.Count == TabPages.Count;
				for (int i = 0; same && i < want.Count; i++) same = TabPages[i] == want[i];
				if (!same)
				{
					SuspendLayout();
					TabPages.Clear();
					foreach (var p in want) TabPages.Add(p);
					if (selected != null && want.Contains(selected)) SelectedTab = selected;
					ResumeLayout();
				}
			}
			finally { _Syncing = false; }
			// Wählt der Abgleich selbst eine Seite (die erste, die hinzukommt), meldet er sie wie jede Auswahl: erst Selecting.
			if (SelectedPage != _LastSelected && SelectedPage != null)
				Selecting?.Invoke(this, new KryptonPageCancelEventArgs(SelectedPage, Pages.IndexOf(SelectedPage)));
			if (SelectedPage != _LastSelected) RaiseSelectionChanged();
		}

		/// <summary>Zeigt das kleine Bild einer Seite auf ihrem Reiter.</summary>
		internal void RefreshImage(KryptonPage p)
		{
			if (p.ImageSmall == null) { p.ImageKey = ""; return; }
			if (ImageList == null) ImageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
			if (ImageList.Images.ContainsKey(p.UniqueName)) ImageList.Images.RemoveByKey(p.UniqueName);
			ImageList.Images.Add(p.UniqueName, p.ImageSmall);
			p.ImageKey = p.UniqueName;
		}

		/// <summary>
		/// Only the minimum height is applied, by raising the tab height; the minimum width and
		/// ItemMaximumSize are ignored, whereas Krypton keeps each bar item between both sizes.
		/// </summary>
		internal void ApplyItemSize()
		{
			var min = Bar.ItemMinimumSize;
			if (min.Width > 0 && min.Height > 0)
			{
				SizeMode = TabSizeMode.Normal;
				if (ItemSize.Height < min.Height) ItemSize = new Size(ItemSize.Width, min.Height);
			}
		}

		private void ApplyPalette()
		{
			if (_InitCount > 0) return;
			PaletteApply.Back(this, StateNormal.Panel, StateCommon.Panel);
			foreach (var p in Pages)
			{
				if (p.StateCommon.Page.Color1.IsEmpty && p.StateNormal.Page.Color1.IsEmpty)
					PaletteApply.Back(p, StateNormal.Page, StateCommon.Page, StateNormal.Panel, StateCommon.Panel);
			}
		}

		protected override void OnDeselecting(TabControlCancelEventArgs e)
		{
			base.OnDeselecting(e);
			if (_Syncing || e.Cancel) return;
			var page = e.TabPage as KryptonPage;
			if (page == null) return;
			var args = new KryptonPageCancelEventArgs(page, Pages.IndexOf(page));
			Deselecting?.Invoke(this, args);
			e.Cancel = args.Cancel;
		}

		protected override void OnDeselected(TabControlEventArgs e)
		{
			base.OnDeselected(e);
			var page = e.TabPage as KryptonPage;
			if (page != null && !_Syncing) Deselected?.Invoke(this, new KryptonPageEventArgs(page, Pages.IndexOf(page)));
		}

		protected override void OnSelecting(TabControlCancelEventArgs e)
		{
			base.OnSelecting(e);
			if (_Syncing || e.Cancel) return;
			var page = e.TabPage as KryptonPage;
			if (page == null) return;
			var args = new KryptonPageCancelEventArgs(page, Pages.IndexOf(page));
			Selecting?.Invoke(this, args);
			e.Cancel = args.Cancel;
		}

		protected override void OnSelected(TabControlEventArgs e)
		{
			base.OnSelected(e);
			if (_Syncing) return;
			RaiseSelectionChanged();
		}

		private void RaiseSelectionChanged()
		{
			var page = SelectedPage;
			if (page == _LastSelected) return;
			_LastSelected = page;
			if (page != null) Selected?.Invoke(this, new KryptonPageEventArgs(page, Pages.IndexOf(page)));
			OnSelectedPageChanged(EventArgs.Empty);
		}

		protected virtual void OnSelectedPageChanged(EventArgs e)
		{
			SelectedPageChanged?.Invoke(this, e);
		}
	}
}
