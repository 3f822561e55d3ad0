// Stand-in für das Krypton-Toolkit (IxvoTia.OfficeKit.Krypton.Toolkit): Flächen, Gruppen, Köpfe,
// Trennkanten, Etiketten und das Fenster (KryptonPanel, KryptonGroup, KryptonHeaderGroup,
// KryptonHeader, KryptonSplitContainer, KryptonBorderEdge, KryptonLabel, KryptonLinkLabel,
// KryptonForm). Ersetzt die gezeichneten Krypton-Container durch Windows-Forms-Panels, die ihre
// Palettenfarben übernehmen, Rahmen und Köpfe selbst zeichnen.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.Krypton.Toolkit
{
	/// <summary>Eine Fläche mit Palettenhintergrund.</summary>
	public class KryptonPanel : Panel, VisualControlBase, ISupportInitialize
	{
		private int _InitCount;

		public KryptonPanel()
		{
			StateCommon = new PaletteBack();
			StateNormal = new PaletteBack();
			StateDisabled = new PaletteBack();
			foreach (var p in new[] { StateCommon, StateNormal, StateDisabled }) p.Changed += (s, e) => ApplyPalette();
		}

		public PaletteBack StateCommon { get; }
		public PaletteBack StateNormal { get; }
		public PaletteBack StateDisabled { get; }
		/// <summary>
		/// In this stub the style is only stored and never read, so it does not change the look.
		/// Krypton draws the panel background from the chosen back style.
		/// </summary>
		public PaletteBackStyle PanelBackStyle { get; set; } = PaletteBackStyle.PanelClient;
		public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
		public IPalette Palette { get; set; }
		public IPalette GetResolvedPalette() => KryptonManager.Resolve(PaletteMode, Palette);

		public virtual void BeginInit() { _InitCount++; }

		public virtual void EndInit()
		{
			if (_InitCount > 0) _InitCount--;
			if (_InitCount == 0) ApplyPalette();
		}

		protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); ApplyPalette(); }

		protected void ApplyPalette()
		{
			if (_InitCount > 0) return;
			PaletteApply.Back(this, Enabled ? null : StateDisabled, StateNormal, StateCommon);
		}
	}

	/// <summary>Die innere Fläche einer Gruppe oder Kopfgruppe.</summary>
	[ToolboxItem(false)]
	public class KryptonGroupPanel : KryptonPanel
	{
		public KryptonGroupPanel()
		{
			Dock = DockStyle.Fill;
			PanelBackStyle = PaletteBackStyle.ControlClient;
		}
	}

	/// <summary>Eine Seite eines geteilten Containers.</summary>
	[ToolboxItem(false)]
	public class KryptonSplitterPanel : KryptonPanel
	{
		public KryptonSplitterPanel()
		{
			Dock = DockStyle.Fill;
		}
	}

	/// <summary>Zeichnet Rahmen nach einer Rahmen-Palette.</summary>
	internal static class BorderDrawing
	{
		public static void Draw(Graphics g, Rectangle r, Color fallback, params PaletteBorder[] borders)
		{
			Color c = Color.Empty;
			PaletteDrawBorders sides = PaletteDrawBorders.Inherit;
			int width = -1;
			foreach (var b in borders)
			{
				if (b == null) continue;
				if (c.IsEmpty && !b.Color1.IsEmpty) c = b.Color1;
				if (sides == PaletteDrawBorders.Inherit && b.DrawBorders != PaletteDrawBorders.Inherit) sides = b.DrawBorders;
				if (width < 0 && b.Width >= 0) width = b.Width;
				if (b.Draw == InheritBool.False) return;
			}
			if (sides == PaletteDrawBorders.Inherit) sides = PaletteDrawBorders.All;
			if (c.IsEmpty) c = fallback;
			if (width < 0) width = 1;
			if (width == 0 || sides == PaletteDrawBorders.None || c.IsEmpty) return;
			using (var br = new SolidBrush(c))
			{
				if ((sides & PaletteDrawBorders.Top) != 0) g.FillRectangle(br, r.Left, r.Top, r.Width, width);
				if ((sides & PaletteDrawBorders.Bottom) != 0) g.FillRectangle(br, r.Left, r.Bottom - width, r.Width, width);
				if ((sides & PaletteDrawBorders.Left) != 0) g.FillRectangle(br, r.Left, r.Top, width, r.Height);
				if ((sides & PaletteDrawBorders.Right) != 0) g.FillRectangle(br, r.Right - width, r.Top, width, r.Height);
			}
		}
	}

	/// <summary>Eine Gruppe: Rahmen um eine innere Fläche.</summary>
	public class KryptonGroup : Panel, VisualControlBase, ISupportInitialize
	{
		public KryptonGroup()
		{
			StateCommon = new PaletteDouble();
			StateNormal = new PaletteDouble();
			StateDisabled = new PaletteDouble();
			foreach (var p in new[] { StateCommon, StateNormal, StateDisabled }) p.Changed += (s, e) => ApplyPalette();
			Panel = new KryptonGroupPanel();
			Padding = new Padding(1);
			Controls.Add(Panel);
			ResizeRedraw = true;
		}

		/// <summary>Die innere Fläche, die die Kindsteuerelemente aufnimmt.</summary>
		public KryptonGroupPanel Panel { get; }
		public PaletteDouble StateCommon { get; }
		public PaletteDouble StateNormal { get; }
		public PaletteDouble StateDisabled { get; }
		/// <summary>
		/// In this stub, GroupBackStyle and GroupBorderStyle are only stored. Colors come from the
		/// State palettes, and the border falls back to SystemColors.ControlDark, whereas Krypton
		/// picks background and border from these styles.
		/// </summary>
		public PaletteBackStyle GroupBackStyle { get; set; } = PaletteBackStyle.ControlClient;
		public PaletteBorderStyle GroupBorderStyle { get; set; } = PaletteBorderStyle.ControlClient;
		public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
		public IPalette Palette { get; set; }
		public IPalette GetResolvedPalette() => KryptonManager.Resolve(PaletteMode, Palette);

		public virtual void BeginInit() { Panel.BeginInit(); }
		public virtual void EndInit() { Panel.EndInit(); ApplyPalette(); }

		/// <summary>
		/// Die innere Fläche nimmt die neue Größe der Gruppe sofort an, auch während der Designer das Layout anhält (wie
		/// bei KryptonHeaderGroup): an ihrer Vorgabegröße gemessen rutschten rechts verankerte Felder aus der Gruppe.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			Panel.Bounds = DisplayRectangle;
		}

		private void ApplyPalette()
		{
			var st = Enabled ? StateNormal : StateDisabled;
			PaletteApply.Back(Panel, st.Back, StateCommon.Back);
			int w = st.Border.Width >= 0 ? st.Border.Width : StateCommon.Border.Width >= 0 ? StateCommon.Border.Width : 1;
			Padding = new Padding(w);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			var st = Enabled ? StateNormal : StateDisabled;
			BorderDrawing.Draw(e.Graphics, ClientRectangle, SystemColors.ControlDark, st.Border, StateCommon.Border);
		}
	}

	/// <summary>Überschrift, Beschreibung und Bild eines Kopfes.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class HeaderValues : ButtonValues
	{
		public HeaderValues() { Heading = "Heading"; Description = "Description"; }
	}

	/// <summary>Ein Kopf mit Überschrift, Beschreibung, Bild und Zusatzknöpfen.</summary>
	public class KryptonHeader : Panel, VisualControlBase
	{
		private readonly ButtonSpecHost<ButtonSpecAny> _Specs;

		public KryptonHeader()
		{
			Values = new HeaderValues();
			Values.Changed += (s, e) => Invalidate();
			StateCommon = new PaletteTriple();
			StateNormal = new PaletteTriple();
			StateDisabled = new PaletteTriple();
			foreach (var p in new[] { StateCommon, StateNormal, StateDisabled }) p.Changed += (s, e) => ApplyPalette();
			ButtonSpecs = new ButtonSpecCollection<ButtonSpecAny>();
			_Specs = new ButtonSpecHost<ButtonSpecAny>(this, ButtonSpecs, () => AllowButtonSpecToolTips);
			ResizeRedraw = true;
			Height = 25;
			BackColor = SystemColors.ControlDark;
			ForeColor = SystemColors.ControlLightLight;
			Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold);
		}

		public HeaderValues Values { get; }
		public PaletteTriple StateCommon { get; }
		public PaletteTriple StateNormal { get; }
		public PaletteTriple StateDisabled { get; }
		/// <summary>
		/// HeaderStyle is only stored here, so the header keeps the fixed bold font and system
		/// colors set in the constructor unless the state palettes override them. Krypton takes the
		/// header's font and colors from this value.
		/// </summary>
		public HeaderStyle HeaderStyle { get; set; } = HeaderStyle.Primary;
		public ButtonSpecCollection<ButtonSpecAny> ButtonSpecs { get; }
		public bool AllowButtonSpecToolTips { get; set; }
		public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
		public IPalette Palette { get; set; }
		public IPalette GetResolvedPalette() => KryptonManager.Resolve(PaletteMode, Palette);

		internal void ApplyPalette()
		{
			var st = Enabled ? StateNormal : StateDisabled;
			PaletteApply.Back(this, st.Back, StateCommon.Back);
			PaletteApply.Content(this, st.Content, StateCommon.Content);
			Invalidate();
		}

		internal static void PaintHeader(Control c, Graphics g, ButtonValues v, Rectangle r)
		{
			int x = r.Left + 4;
			if (v.Image != null)
			{
				g.DrawImage(v.Image, x, r.Top + (r.Height - v.Image.Height) / 2, v.Image.Width, v.Image.Height);
				x += v.Image.Width + 4;
			}
			var rt = new Rectangle(x, r.Top, Math.Max(0, r.Right - x), r.Height);
			var flags = TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine;
			TextRenderer.DrawText(g, v.Heading, c.Font, rt, c.ForeColor, flags);
			// This stub does not draw a description that still equals the default text
			// "Description", unlike Krypton, which shows the default heading and description side
			// by side.
			if (!string.IsNullOrEmpty(v.Description) && v.Description != "Description")
			{
				int w = TextRenderer.MeasureText(g, v.Heading ?? "", c.Font).Width + 8;
				var rd = new Rectangle(rt.Left + w, rt.Top, Math.Max(0, rt.Width - w), rt.Height);
				using (var f = new Font(c.Font, FontStyle.Regular))
					TextRenderer.DrawText(g, v.Description, f, rd, c.ForeColor, flags);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			PaintHeader(this, e.Graphics, Values, ClientRectangle);
		}
	}

	/// <summary>
	/// This enum has one member here, and this stub neither collapses nor reads CollapseTarget.
	/// Krypton also offers collapsing to the secondary header or to both headers.
	/// </summary>
	public enum HeaderGroupCollapsedTarget { CollapsedToPrimary }

	/// <summary>Eine Kopfgruppe: erster Kopf oben, zweiter unten, dazwischen die innere Fläche.</summary>
	public class KryptonHeaderGroup : Panel, VisualControlBase, ISupportInitialize
	{
		private readonly HeaderBar _Primary, _Secondary;
		private readonly ButtonSpecHost<ButtonSpecHeaderGroup> _Specs;
		private bool _HeaderVisiblePrimary = true, _HeaderVisibleSecondary = true;
		private int _InitCount;

		/// <summary>Ein Kopf der Gruppe.</summary>
		private sealed class HeaderBar : Panel
		{
			private readonly ButtonValues _Values;
			public HeaderBar(ButtonValues values)
			{
				_Values = values;
				values.Changed += (s, e) => Invalidate();
				ResizeRedraw = true;
				Height = 25;
			}
			protected override void OnPaint(PaintEventArgs e)
			{
				base.OnPaint(e);
				KryptonHeader.PaintHeader(this, e.Graphics, _Values, ClientRectangle);
			}
		}

		public KryptonHeaderGroup()
		{
			ValuesPrimary = new HeaderValues();
			ValuesSecondary = new HeaderValues();
			StateCommon = new PaletteHeaderGroupRedirect();
			StateNormal = new PaletteHeaderGroup();
			StateDisabled = new PaletteHeaderGroup();
			foreach (var p in new PaletteHeaderGroup[] { StateCommon, StateNormal, StateDisabled }) p.Changed += (s, e) => ApplyPalette();
			Panel = new KryptonGroupPanel();
			_Primary = new HeaderBar(ValuesPrimary) { Dock = DockStyle.Top, BackColor = SystemColors.ControlDark, ForeColor = SystemColors.ControlLightLight };
			_Primary.Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold);
			_Secondary = new HeaderBar(ValuesSecondary) { Dock = DockStyle.Bottom, Height = 22, BackColor = SystemColors.ControlLight };
			Controls.Add(Panel);
			Controls.Add(_Secondary);
			Controls.Add(_Primary);
			Padding = new Padding(1);
			ResizeRedraw = true;
			ButtonSpecs = new ButtonSpecCollection<ButtonSpecHeaderGroup>();
			_Specs = new ButtonSpecHost<ButtonSpecHeaderGroup>(_Primary, ButtonSpecs, () => AllowButtonSpecToolTips);
		}

		/// <summary>Die innere Fläche, die die Kindsteuerelemente aufnimmt.</summary>
		public KryptonGroupPanel Panel { get; }
		public HeaderValues ValuesPrimary { get; }
		public HeaderValues ValuesSecondary { get; }
		public PaletteHeaderGroupRedirect StateCommon { get; }
		public PaletteHeaderGroup StateNormal { get; }
		public PaletteHeaderGroup StateDisabled { get; }
		public ButtonSpecCollection<ButtonSpecHeaderGroup> ButtonSpecs { get; }
		public bool AllowButtonSpecToolTips { get; set; }
		public HeaderStyle HeaderStylePrimary { get; set; } = HeaderStyle.Primary;
		public HeaderStyle HeaderStyleSecondary { get; set; } = HeaderStyle.Secondary;
		public PaletteBackStyle GroupBackStyle { get; set; } = PaletteBackStyle.ControlClient;
		public PaletteBorderStyle GroupBorderStyle { get; set; } = PaletteBorderStyle.ControlClient;
		public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
		public IPalette Palette { get; set; }
		public IPalette GetResolvedPalette() => KryptonManager.Resolve(PaletteMode, Palette);

		/// <summary>Welche Köpfe beim Zuklappen stehen bleiben.</summary>
		public HeaderGroupCollapsedTarget CollapseTarget { get; set; } = HeaderGroupCollapsedTarget.CollapsedToPrimary;

		/// <summary>An welcher Kante der erste Kopf steht.</summary>
		public VisualOrientation HeaderPositionPrimary
		{
			get => _HeaderPositionPrimary;
			set
			{
				_HeaderPositionPrimary = value;
				_Primary.Dock = value == VisualOrientation.Bottom ? DockStyle.Bottom : value == VisualOrientation.Left ? DockStyle.Left
					: value == VisualOrientation.Right ? DockStyle.Right : DockStyle.Top;
			}
		}
		private VisualOrientation _HeaderPositionPrimary = VisualOrientation.Top;

		public bool HeaderVisiblePrimary
		{
			get => _HeaderVisiblePrimary;
			set { _HeaderVisiblePrimary = value; _Primary.Visible = value; }
		}

		public bool HeaderVisibleSecondary
		{
			get => _HeaderVisibleSecondary;
			set { _HeaderVisibleSecondary = value; _Secondary.Visible = value; }
		}

		public virtual void BeginInit() { _InitCount++; Panel.BeginInit(); }

		public virtual void EndInit()
		{
			Panel.EndInit();
			if (_InitCount > 0) _InitCount--;
			ApplyPalette();
		}

		protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); ApplyPalette(); }

		/// <summary>
		/// Die innere Fläche nimmt die neue Größe der Gruppe sofort an, auch während deren Layout ruht (Designer: Size zwischen
		/// SuspendLayout und ResumeLayout); sonst misst ResumeLayout der Fläche die Anker ihrer Kinder an der alten, kleinen
		/// Fläche, und unten oder rechts verankerte Kinder rücken mit dem späteren Andocken aus ihr heraus.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (_Secondary == null) return;
			Rectangle r = DisplayRectangle;
			foreach (var h in new[] { _HeaderVisiblePrimary ? _Primary : null, _HeaderVisibleSecondary ? _Secondary : null })
				if (h != null)
					r = h.Dock == DockStyle.Top ? Rectangle.FromLTRB(r.Left, r.Top + h.Height, r.Right, r.Bottom)
						: h.Dock == DockStyle.Bottom ? Rectangle.FromLTRB(r.Left, r.Top, r.Right, r.Bottom - h.Height)
						: h.Dock == DockStyle.Left ? Rectangle.FromLTRB(r.Left + h.Width, r.Top, r.Right, r.Bottom)
						: Rectangle.FromLTRB(r.Left, r.Top, r.Right - h.Width, r.Bottom);
			if (r.Width > 0 && r.Height > 0)
				Panel.Bounds = r;
		}

		private void ApplyPalette()
		{
			if (_InitCount > 0) return;
			var st = Enabled ? StateNormal : StateDisabled;
			PaletteApply.Back(Panel, st.Back, StateCommon.Back);
			PaletteApply.Back(_Primary, st.HeaderPrimary.Back, StateCommon.HeaderPrimary.Back);
			PaletteApply.Content(_Primary, st.HeaderPrimary.Content, StateCommon.HeaderPrimary.Content);
			PaletteApply.Back(_Secondary, st.HeaderSecondary.Back, StateCommon.HeaderSecondary.Back);
			PaletteApply.Content(_Secondary, st.HeaderSecondary.Content, StateCommon.HeaderSecondary.Content);
			int w = st.Border.Width >= 0 ? st.Border.Width : StateCommon.Border.Width >= 0 ? StateCommon.Border.Width : 1;
			Padding = new Padding(w);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			var st = Enabled ? StateNormal : StateDisabled;
			BorderDrawing.Draw(e.Graphics, ClientRectangle, SystemColors.ControlDark, st.Border, StateCommon.Border);
		}
	}

	/// <summary>Ein geteilter Container, dessen Seiten Krypton-Flächen sind.</summary>
	public class KryptonSplitContainer : SplitContainer, VisualControlBase
	{
		public KryptonSplitContainer()
		{
			Panel1 = new KryptonSplitterPanel();
			Panel2 = new KryptonSplitterPanel();
			base.Panel1.Controls.Add(Panel1);
			base.Panel2.Controls.Add(Panel2);
			StateCommon = new PaletteSplitContainer();
			StateNormal = new PaletteSplitContainer();
			StateDisabled = new PaletteSplitContainer();
			foreach (var p in new[] { StateCommon, StateNormal, StateDisabled }) p.Changed += (s, e) => ApplyPalette();
		}

		/// <summary>Die linke oder obere Seite.</summary>
		public new KryptonSplitterPanel Panel1 { get; }
		/// <summary>Die rechte oder untere Seite.</summary>
		public new KryptonSplitterPanel Panel2 { get; }
		public PaletteSplitContainer StateCommon { get; }
		public PaletteSplitContainer StateNormal { get; }
		public PaletteSplitContainer StateDisabled { get; }
		public PaletteBackStyle ContainerBackStyle { get; set; } = PaletteBackStyle.PanelClient;
		/// <summary>
		/// SeparatorStyle is only stored in this stub; the separator shows the container background
		/// chosen from the palettes. Krypton draws the separator in the look this style names.
		/// </summary>
		public SeparatorStyle SeparatorStyle { get; set; } = SeparatorStyle.LowProfile;
		public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
		public IPalette Palette { get; set; }
		public IPalette GetResolvedPalette() => KryptonManager.Resolve(PaletteMode, Palette);

		private int _SplitterWidth = 4;
		/// <summary>Die Breite des Trennbalkens; 0 (kein Balken) zeigt der Windows-Forms-Container als 1 Pixel.</summary>
		public new int SplitterWidth
		{
			get => _SplitterWidth;
			set { _SplitterWidth = value; base.SplitterWidth = Math.Max(1, value); }
		}

		private void ApplyPalette()
		{
			var st = Enabled ? StateNormal : StateDisabled;
			// Der Trennbalken zeigt den Hintergrund des Containers.
			PaletteApply.Back(this, st.Separator.Back, StateCommon.Separator.Back, st.Back, StateCommon.Back);
			foreach (var p in new[] { Panel1, Panel2 })
			{
				if (p.StateCommon.Color1.IsEmpty && p.StateNormal.Color1.IsEmpty)
					PaletteApply.Back(p, st.Back, StateCommon.Back);
			}
		}
	}

	/// <summary>Eine dünne Trennlinie.</summary>
	public class KryptonBorderEdge : Control, VisualControlBase
	{
		private Orientation _Orientation = Orientation.Horizontal;

		public KryptonBorderEdge()
		{
			StateCommon = new PaletteBorderEdge();
			StateNormal = new PaletteBorderEdge();
			StateDisabled = new PaletteBorderEdge();
			foreach (var p in new[] { StateCommon, StateNormal, StateDisabled }) p.Changed += (s, e) => { AdjustSize(); Invalidate(); };
			SetStyle(ControlStyles.Selectable, false);
			ResizeRedraw = true;
			TabStop = false;
			AutoSize = true;
			Size = new Size(50, 50);
		}

		public PaletteBorderEdge StateCommon { get; }
		public PaletteBorderEdge StateNormal { get; }
		public PaletteBorderEdge StateDisabled { get; }
		public PaletteBorderStyle BorderStyle { get; set; } = PaletteBorderStyle.ControlClient;
		public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
		public IPalette Palette { get; set; }
		public IPalette GetResolvedPalette() => KryptonManager.Resolve(PaletteMode, Palette);

		public Orientation Orientation
		{
			get => _Orientation;
			set { _Orientation = value; AdjustSize(); Invalidate(); }
		}

		public override bool AutoSize
		{
			get => base.AutoSize;
			set { base.AutoSize = value; AdjustSize(); }
		}

		private int Thickness
		{
			get
			{
				int w = StateNormal.Width >= 0 ? StateNormal.Width : StateCommon.Width;
				return w > 0 ? w : 1;
			}
		}

		/// <summary>Mit AutoSize ist die Linie so dick wie ihre Breite.</summary>
		private void AdjustSize()
		{
			if (!AutoSize) return;
			if (_Orientation == Orientation.Horizontal) { if (Height != Thickness) Height = Thickness; }
			else if (Width != Thickness) Width = Thickness;
		}

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			if (AutoSize)
			{
				if (_Orientation == Orientation.Horizontal) height = Thickness;
				else width = Thickness;
			}
			base.SetBoundsCore(x, y, width, height, specified);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			var st = Enabled ? StateNormal : StateDisabled;
			Color c = !st.Color1.IsEmpty ? st.Color1 : !StateCommon.Color1.IsEmpty ? StateCommon.Color1 : SystemColors.ControlDark;
			using (var br = new SolidBrush(c)) e.Graphics.FillRectangle(br, ClientRectangle);
		}
	}

	/// <summary>Übernimmt die Paletten eines Etiketts in Farbe, Schrift und Ausrichtung.</summary>
	internal static class LabelBehaviour
	{
		public static void Apply(Label l, bool enabled, PaletteContent normal, PaletteContent disabled, PaletteContent common)
		{
			var st = enabled ? normal : disabled;
			PaletteApply.Content(l, st, common);
			PaletteRelativeAlign h = st.ShortText.TextH != PaletteRelativeAlign.Inherit ? st.ShortText.TextH : common.ShortText.TextH;
			PaletteRelativeAlign v = st.ShortText.TextV != PaletteRelativeAlign.Inherit ? st.ShortText.TextV : common.ShortText.TextV;
			if (h == PaletteRelativeAlign.Inherit && v == PaletteRelativeAlign.Inherit) return;
			int col = h == PaletteRelativeAlign.Center ? 1 : h == PaletteRelativeAlign.Far ? 2 : 0;
			int row = v == PaletteRelativeAlign.Center || v == PaletteRelativeAlign.Inherit ? 1 : v == PaletteRelativeAlign.Far ? 2 : 0;
			var map = new[,]
			{
				{ ContentAlignment.TopLeft, ContentAlignment.TopCenter, ContentAlignment.TopRight },
				{ ContentAlignment.MiddleLeft, ContentAlignment.MiddleCenter, ContentAlignment.MiddleRight },
				{ ContentAlignment.BottomLeft, ContentAlignment.BottomCenter, ContentAlignment.BottomRight },
			};
			l.TextAlign = map[row, col];
		}
	}

	/// <summary>Ein Etikett mit Krypton-Werten und -Paletten.</summary>
	public class KryptonLabel : Label, VisualControlBase
	{
		private bool _Updating;

		public KryptonLabel()
		{
			Values = new LabelValues();
			Values.Changed += (s, e) => UpdateFromValues();
			StateCommon = new PaletteContent();
			StateNormal = new PaletteContent();
			StateDisabled = new PaletteContent();
			foreach (var p in new[] { StateCommon, StateNormal, StateDisabled }) p.Changed += (s, e) => ApplyPalette();
			AutoSize = true;
		}

		public LabelValues Values { get; }
		public PaletteContent StateCommon { get; }
		public PaletteContent StateNormal { get; }
		public PaletteContent StateDisabled { get; }
		/// <summary>
		/// LabelStyle is only stored here, so a label keeps its normal font whatever style is set.
		/// Krypton chooses font and colors from this style.
		/// </summary>
		public LabelStyle LabelStyle { get; set; } = LabelStyle.NormalControl;
		public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
		public IPalette Palette { get; set; }
		public IPalette GetResolvedPalette() => KryptonManager.Resolve(PaletteMode, Palette);

		public override string Text
		{
			get => base.Text;
			set { base.Text = value; if (!_Updating) { _Updating = true; Values.Text = value; _Updating = false; } }
		}

		private void UpdateFromValues()
		{
			if (_Updating) return;
			_Updating = true;
			try
			{
				base.Text = string.IsNullOrEmpty(Values.ExtraText) ? Values.Text : Values.Text + " " + Values.ExtraText;
				Image = Values.Image;
				if (Image != null) ImageAlign = ContentAlignment.MiddleLeft;
			}
			finally { _Updating = false; }
		}

		protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); ApplyPalette(); }

		private void ApplyPalette()
		{
			LabelBehaviour.Apply(this, Enabled, StateNormal, StateDisabled, StateCommon);
		}
	}

	/// <summary>Ein Verweis-Etikett mit Krypton-Werten und -Paletten.</summary>
	public class KryptonLinkLabel : LinkLabel, VisualControlBase
	{
		private bool _Updating;
		private KryptonLinkBehavior _LinkBehavior = KryptonLinkBehavior.AlwaysUnderline;

		public KryptonLinkLabel()
		{
			Values = new LabelValues();
			Values.Changed += (s, e) =>
			{
				if (_Updating) return;
				_Updating = true;
				// Only Values.Text reaches the displayed text here, and the ExtraText and Image of
				// Values are left out. Krypton's link label shows both, as KryptonLabel in this
				// stub does for its text and image.
				base.Text = Values.Text;
				_Updating = false;
			};
			StateCommon = new PaletteContent();
			StateNormal = new PaletteContent();
			StateDisabled = new PaletteContent();
			foreach (var p in new[] { StateCommon, StateNormal, StateDisabled }) p.Changed += (s, e) => LabelBehaviour.Apply(this, Enabled, StateNormal, StateDisabled, StateCommon);
			AutoSize = true;
		}

		public LabelValues Values { get; }
		public PaletteContent StateCommon { get; }
		public PaletteContent StateNormal { get; }
		public PaletteContent StateDisabled { get; }
		public LabelStyle LabelStyle { get; set; } = LabelStyle.NormalControl;
		public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
		public IPalette Palette { get; set; }
		public IPalette GetResolvedPalette() => KryptonManager.Resolve(PaletteMode, Palette);

		/// <summary>Wann der Verweis unterstrichen ist (hier: immer).</summary>
		public new KryptonLinkBehavior LinkBehavior
		{
			get => _LinkBehavior;
			set
			{
				_LinkBehavior = value;
				base.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			}
		}

		/// <summary>Wird beim Klick auf den Verweis ausgelöst.</summary>
		public new event EventHandler LinkClicked;

		protected override void OnLinkClicked(LinkLabelLinkClickedEventArgs e)
		{
			base.OnLinkClicked(e);
			LinkClicked?.Invoke(this, e);
		}

		public override string Text
		{
			get => base.Text;
			set { base.Text = value; if (!_Updating) { _Updating = true; Values.Text = value; _Updating = false; } }
		}
	}

	/// <summary>Angaben zu einem nötigen Neuzeichnen: ob auch neu angeordnet werden muss.</summary>
	public class NeedLayoutEventArgs : EventArgs
	{
		public NeedLayoutEventArgs(bool needLayout) { NeedLayout = needLayout; }
		public bool NeedLayout { get; }
	}

	/// <summary>Ein Fenster mit Krypton-Palette und Zusatzknöpfen oben rechts.</summary>
	public class KryptonForm : Form, VisualControlBase
	{
		private FlowLayoutPanel _SpecBar;
		private ButtonSpecHost<ButtonSpecAny> _Specs;

		private PaletteMode _PaletteMode = PaletteMode.Global;
		private IPalette _Palette;

		public PaletteBorderStyle GroupBorderStyle { get; set; } = PaletteBorderStyle.ControlClient;

		public KryptonForm()
		{
			ButtonSpecs = new ButtonSpecCollection<ButtonSpecAny>();
			ButtonSpecs.Changed += (s, e) => EnsureSpecBar();
			StateCommon = new PaletteDouble();
			StateCommon.Changed += (s, e) =>
			{
				PaletteApply.Back(this, StateCommon.Back);
				RaiseNeedPaint(false);
			};
		}

		public ButtonSpecCollection<ButtonSpecAny> ButtonSpecs { get; }
		public bool AllowButtonSpecToolTips { get; set; }
		public PaletteDouble StateCommon { get; }

		/// <summary>Woher das Fenster seine Palette nimmt; ein Wechsel zeichnet und ordnet neu.</summary>
		public PaletteMode PaletteMode
		{
			get => _PaletteMode;
			set { if (_PaletteMode == value) return; _PaletteMode = value; RaiseNeedPaint(true); }
		}

		public IPalette Palette
		{
			get => _Palette;
			set { if (_Palette == value) return; _Palette = value; RaiseNeedPaint(true); }
		}

		/// <summary>Meldet eine Palettenänderung, sobald das Fenster erzeugt ist (vorher ordnet das Zeigen ohnehin an).</summary>
		private void RaiseNeedPaint(bool needLayout)
		{
			if (IsHandleCreated) OnNeedPaint(this, new NeedLayoutEventArgs(needLayout));
		}

		/// <summary>Die Palette hat sich geändert: neu zeichnen, bei NeedLayout auch neu anordnen.</summary>
		protected virtual void OnNeedPaint(object sender, NeedLayoutEventArgs e)
		{
			if (e.NeedLayout) PerformLayout();
			Invalidate();
		}
		public IPalette GetResolvedPalette() => KryptonManager.Resolve(PaletteMode, Palette);

		private string _Text = "", _TextExtra = "";

		/// <summary>Der Titel des Fensters; die Titelleiste zeigt ihn mit dem Zusatztext.</summary>
		public override string Text
		{
			get => _Text;
			set { _Text = value ?? ""; UpdateCaption(); }
		}

		/// <summary>Zusatztext, der in der Titelleiste hinter dem Titel steht.</summary>
		public string TextExtra
		{
			get => _TextExtra;
			set { _TextExtra = value ?? ""; UpdateCaption(); }
		}

		private void UpdateCaption()
		{
			// Ohne ControlBox und Titel rechnet Mono ein Fenster mit festem Rahmen ohne Titelleiste; bekommt es seinen Titel
			// vor dem Anlegen (Designer: ClientSize, ControlBox, FormBorderStyle, Text), behält es die Größe und der Fläche
			// fehlt die Titelleiste (Knöpfe unten abgeschnitten). Wie unter Windows bleibt die gesetzte Fläche.
			System.Drawing.Size clientSize = ClientSize;
			base.Text = string.IsNullOrEmpty(_TextExtra) ? _Text : _Text + " - " + _TextExtra;
			if (!IsHandleCreated && !ControlBox && FormBorderStyle != FormBorderStyle.Sizable && FormBorderStyle != FormBorderStyle.SizableToolWindow)
				ClientSize = clientSize;
		}

		private void EnsureSpecBar()
		{
			if (_SpecBar != null || ButtonSpecs.Count == 0) return;
			// Here button specs appear in a 22-pixel strip docked at the top of the client area,
			// taking that height from the form's content. Krypton places them in the form's own
			// drawn caption bar.
			_SpecBar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 22, FlowDirection = FlowDirection.RightToLeft, WrapContents = false };
			Controls.Add(_SpecBar);
			var host = new Panel { Width = 200, Height = 20, Margin = Padding.Empty };
			_SpecBar.Controls.Add(host);
			_Specs = new ButtonSpecHost<ButtonSpecAny>(host, new ButtonSpecCollection<ButtonSpecAny>(), () => AllowButtonSpecToolTips);
			foreach (var s in ButtonSpecs) _Specs.Specs.Add(s);
			ButtonSpecs.Changed += (s, e) =>
			{
				_Specs.Specs.Clear();
				foreach (var b in ButtonSpecs) _Specs.Specs.Add(b);
			};
		}
	}
}
