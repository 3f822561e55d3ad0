/*
 * Makes a ToolStrip behave as a row of tabs, where at most one TabStripButton is the selected tab
 * and is drawn as an open tab. The strip's SelectedTab and each button's IsSelected flag keep each
 * other in sync: each setter calls the other, and the early equality checks stop the loop after
 * one round. Clicking a tab, adding a tab already marked as selected, or removing the selected tab
 * changes the selection, and each change raises SelectedTabChanged. A nested renderer reads the
 * owner's FlipButtons and UseVisualStyles settings on every paint to draw tab backgrounds and
 * text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// ToolStrip, dessen TabStripButtons sich wie Karteireiter verhalten: genau einer ist
    /// ausgewählt (SelectedTab) und wird als offener Reiter gezeichnet. FlipButtons zeichnet die
    /// Reiter nach unten offen (für Leisten am unteren Rand).
    /// </summary>
    public class OKTabStrip : ToolStrip
    {
        private TabStripButton _SelectedTab;
        private bool _FlipButtons;
        private bool _UseVisualStyles = true;

        public OKTabStrip()
        {
            GripStyle = ToolStripGripStyle.Hidden;
            // Assigning Renderer also switches RenderMode to Custom, so a new strip starts with
            // the tab renderer that RenderStyle reports as Custom.
            base.Renderer = new TabStripRenderer(this);
        }

        /// <summary>
        /// Der ausgewählte Reiter; null hebt die Auswahl auf.
        /// </summary>
        [DefaultValue(null)]
        public TabStripButton SelectedTab
        {
            get { return _SelectedTab; }
            set
            {
                if (value == _SelectedTab) return;
                // A tab not in this strip's Items is ignored without any error, and the selection
                // stays as it was.
                if (value != null && !Items.Contains(value)) return;
                // The old tab is cleared first; setting it false does not call back into the
                // strip, because IsSelected only calls back for true.
                if (_SelectedTab != null) _SelectedTab.IsSelected = false;
                _SelectedTab = value;
                // The new tab's IsSelected setter calls back into SelectedTab, and that call stops
                // at the equality check because _SelectedTab is already this tab.
                if (_SelectedTab != null) _SelectedTab.IsSelected = true;
                Invalidate();
                OnSelectedTabChanged(new SelectedTabChangedEventArgs(_SelectedTab));
            }
        }

        public event EventHandler<SelectedTabChangedEventArgs> SelectedTabChanged;

        protected virtual void OnSelectedTabChanged(SelectedTabChangedEventArgs e)
        {
            SelectedTabChanged?.Invoke(this, e);
        }

        [DefaultValue(false)]
        public bool FlipButtons
        {
            get { return _FlipButtons; }
            set { _FlipButtons = value; Invalidate(); }
        }

        /// <summary>
        /// Zeichnet die Reiter mit den Windows-Visual-Styles, wo sie verfügbar sind.
        /// </summary>
        [DefaultValue(true)]
        public bool UseVisualStyles
        {
            get { return _UseVisualStyles; }
            set { _UseVisualStyles = value; Invalidate(); }
        }

        /// <summary>
        /// Custom zeichnet die Reiter selbst; jede andere Einstellung nutzt den Standard-Renderer.
        /// </summary>
        [DefaultValue(ToolStripRenderMode.Custom)]
        public ToolStripRenderMode RenderStyle
        {
            get { return RenderMode == ToolStripRenderMode.Custom ? ToolStripRenderMode.Custom : RenderMode; }
            set
            {
                // Custom needs a fresh TabStripRenderer; any other mode goes through RenderMode,
                // which replaces the tab renderer.
                if (value == ToolStripRenderMode.Custom)
                    base.Renderer = new TabStripRenderer(this);
                else
                    RenderMode = value;
                Invalidate();
            }
        }

        protected override void OnItemClicked(ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem is TabStripButton tab)
                SelectedTab = tab;
            base.OnItemClicked(e);
        }

        protected override void OnItemAdded(ToolStripItemEventArgs e)
        {
            // By the time OnItemAdded runs, the tab is in Items, so the Contains check in
            // SelectedTab accepts it. A tab marked as selected while it had no owner becomes the
            // selection here.
            base.OnItemAdded(e);
            if (e.Item is TabStripButton tab && tab.IsSelected)
                SelectedTab = tab;
        }

        protected override void OnItemRemoved(ToolStripItemEventArgs e)
        {
            base.OnItemRemoved(e);
            // Removing the selected tab clears the selection and raises SelectedTabChanged with
            // null.
            if (e.Item == _SelectedTab)
                SelectedTab = null;
        }

        /// <summary>
        /// Zeichnet ausgewählte Reiter als offene Karteikarte, die anderen nur beim Überfahren.
        /// </summary>
        private sealed class TabStripRenderer : ToolStripProfessionalRenderer
        {
            private readonly OKTabStrip Owner;

            public TabStripRenderer(OKTabStrip owner)
            {
                Owner = owner;
                RoundedEdges = false;
            }

            protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
            {
                TabStripButton tab = e.Item as TabStripButton;
                if (tab == null)
                {
                    base.OnRenderButtonBackground(e);
                    return;
                }
                // The rectangle starts at the item's own origin rather than at its position on the
                // strip.
                Rectangle bounds = new Rectangle(Point.Empty, e.Item.Size);
                if (Owner.UseVisualStyles && VisualStyleRenderer.IsSupported)
                {
                    // IsSelected is the tab selection, while the item's Selected flag is the mouse
                    // highlight, so a highlighted tab that is not selected is drawn as Hot.
                    TabItemState state = tab.IsSelected ? TabItemState.Selected : (tab.Selected ? TabItemState.Hot : TabItemState.Normal);
                    if (Owner.FlipButtons)
                    {
                        // TabRenderer only draws tabs that open downward, so the tab is drawn into
                        // a bitmap of the item's size and mirrored vertically.
                        using (Bitmap bmp = new Bitmap(bounds.Width, bounds.Height))
                        {
                            using (Graphics g = Graphics.FromImage(bmp))
                                TabRenderer.DrawTabItem(g, bounds, state);
                            bmp.RotateFlip(RotateFlipType.RotateNoneFlipY);
                            e.Graphics.DrawImage(bmp, bounds);
                        }
                    }
                    else
                        TabRenderer.DrawTabItem(e.Graphics, bounds, state);
                    return;
                }
                // Without visual styles, a tab that is neither selected nor highlighted is left
                // unpainted.
                if (!tab.IsSelected && !tab.Selected) return;
                Color back = tab.IsSelected ? SystemColors.Window : SystemColors.ControlLight;
                using (SolidBrush brush = new SolidBrush(back))
                    e.Graphics.FillRectangle(brush, bounds);
                // For a 20-pixel-high item, unflipped gives top = 0 and side = 19, drawing a top
                // edge and two sides with the bottom left open. Flipped gives top = 19 and side =
                // 0, leaving the top open.
                int top = Owner.FlipButtons ? bounds.Bottom - 1 : bounds.Top;
                int side = Owner.FlipButtons ? bounds.Top : bounds.Bottom - 1;
                e.Graphics.DrawLine(SystemPens.ControlDark, bounds.Left, top, bounds.Right - 1, top);
                e.Graphics.DrawLine(SystemPens.ControlDark, bounds.Left, top, bounds.Left, side);
                e.Graphics.DrawLine(SystemPens.ControlDark, bounds.Right - 1, top, bounds.Right - 1, side);
            }

            protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
            {
                if (e.Item is TabStripButton tab)
                {
                    if (tab.IsSelected)
                    {
                        // The selected state wins over the highlight, so a selected tab under the
                        // mouse keeps SelectedTextColor.
                        e.TextColor = tab.SelectedTextColor;
                        if (tab.SelectedFont != null) e.TextFont = tab.SelectedFont;
                    }
                    else if (tab.Selected)
                        e.TextColor = tab.HotTextColor;
                }
                base.OnRenderItemText(e);
            }
        }
    }

    /// <summary>
    /// Reiter einer OKTabStrip.
    /// </summary>
    public class TabStripButton : ToolStripButton
    {
        private bool _IsSelected;

        public TabStripButton()
        {
            // Both colours default to the normal control text colour, so tabs look unchanged until
            // a caller sets them.
            HotTextColor = SystemColors.ControlText;
            SelectedTextColor = SystemColors.ControlText;
        }

        /// <summary>
        /// True für den ausgewählten Reiter; die OKTabStrip hält genau einen davon.
        /// </summary>
        [DefaultValue(false)]
        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                if (_IsSelected == value) return;
                _IsSelected = value;
                // Only true is passed on to the owning strip, and only when the owner is an
                // OKTabStrip.
                if (value && Owner is OKTabStrip strip)
                    strip.SelectedTab = this;
                Invalidate();
            }
        }

        /// <summary>
        /// Schriftfarbe unter der Maus.
        /// </summary>
        public Color HotTextColor { get; set; }

        /// <summary>
        /// Schriftfarbe des ausgewählten Reiters.
        /// </summary>
        public Color SelectedTextColor { get; set; }

        /// <summary>
        /// Schrift des ausgewählten Reiters (null: die normale Schrift).
        /// </summary>
        [DefaultValue(null)]
        public Font SelectedFont { get; set; }
    }
}
