/*
 * Drives an OKNavigator as a wizard or input mask, with Back and Forward buttons that step only
 * through pages left checked in a context menu opened by the settings button. Init stores the
 * navigator, builds one checkable menu item per page, marks unchecked pages with a cross icon,
 * subscribes to the navigator's Selected event, refreshes the buttons and lays them out. UpdateGUI
 * recomputes button visibility, enabled state and text whenever a page is selected, a check
 * changes or a property changes. In Wizard mode the last reachable page turns the buttons into
 * Cancel and OK, which raise CancelClick and OKClick instead of navigating. Hosts can also trigger
 * Forward through Next().
 */
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// OKWizardController-Class
    /// </summary>	
    public sealed class OKWizardController : UserControl, GUIHelpers.ICustomTabOrder
    {
        /// <summary>
        /// Wizard keeps Back visible and ends on OK/Cancel buttons; InputMask hides Back, applies
        /// ButtonStyle.Custom3 and hides Forward on the last reachable page. Fields default to
        /// InputMask until Init sets the mode.
        /// </summary>
        public enum Mode
        { 
            Wizard,
            InputMask
        }
        
        public OKWizardController()
        {
            InitializeComponent();
        }

        #region public METHODS

        /// <summary>
        /// Same as the two-argument Init, and also reports the first page a caller may start on,
        /// which FirstAvailableTabPageIndex currently gives as 0.
        /// </summary>
        public void Init(Mode WizardMode, OKNavigator ControlledNavigator, ref int FirstPossibleIndex)
        {
            Init(WizardMode, ControlledNavigator);
            FirstPossibleIndex = FirstAvailableTabPageIndex();
        }

        /// <summary>
        /// Does nothing in the designer or when the navigator is null, so until it succeeds
        /// UpdateGUI and the property setters have no effect. Menu items must exist before
        /// ShowHideSkipPics and UpdateGUI run, since both read them by page index.
        /// </summary>
        public void Init(Mode WizardMode, OKNavigator ControlledNavigator)
        {
            if (!DesignMode)
            {
                if (ControlledNavigator != null)
                {
                    _ControlledNavigator = ControlledNavigator;
                    _WizardMode = WizardMode;
                    this.BackColor = Color.Gainsboro;
                    ButtonSettings.Values.Image = ImageList.Images["CrossDoc_16.png"];

                    CreateContextMenuPagesItems();
                    ShowHideSkipPics();
                    AttachEvents();
                    UpdateGUI();

                    AdjustLayout();
                }
            }
        }
        #endregion
        #region private METHODS

        /// <summary>
        /// Forward sits flush against the right padding and Back just left of it. For example,
        /// Width 906, button widths 100, padding 10 and gap 5 give Forward.Left = 796 and Back.Left
        /// = 691.
        /// </summary>
        private void AdjustLayout()
        {
            this.SuspendLayout();

            try
            {
                int VertPos = 0;

                VertPos = 0;

                this.Height = _ControllerHeight;

                // The label starts below the top border edge and fills the rest of the controller
                // height.
                LabelInfo.Top = OkBorderEdgeTop.Height;
                LabelInfo.Left = cPaddingLeft;
                LabelInfo.Height = _ControllerHeight - OkBorderEdgeTop.Height;

                ButtonSettings.Top = VertPos;
                ButtonSettings.Left = LabelInfo.Width + cPaddingLeft + cHorizontalPaddingBetweenControls;
                ButtonSettings.Height = cButtonHeight;


                ButtonBack.Top = VertPos;
                ButtonBack.Left = this.Width - ButtonBack.Width - ButtonForward.Width - cPaddingRight - cHorizontalPaddingBetweenControls;
                ButtonBack.Height = cButtonHeight;

                ButtonForward.Top = VertPos;
                ButtonForward.Left = this.Width - ButtonForward.Width - cPaddingRight;
                ButtonForward.Height = cButtonHeight;   

                // Anchors are set after the positions are computed, so later resizes keep the
                // label stretching and Back and Forward pinned to the right.
                LabelInfo.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                ButtonSettings.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                ButtonBack.Anchor = AnchorStyles.Right | AnchorStyles.Top;
                ButtonForward.Anchor = AnchorStyles.Right | AnchorStyles.Top;

            }
            finally
            { this.ResumeLayout(true); }
        }

        /// <summary>
        /// When AdjustConstsToDpi reports no DPI change, base scaling is skipped entirely, so
        /// neither this control's height nor its children are scaled.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            if (AdjustConstsToDpi())
            {
                _ControllerHeight = (int)Math.Round(_ControllerHeight * factor.Height);
                base.ScaleControl(factor, specified);
            }
        }

        /// <summary>
        /// Converts the pixel fields, which are defined at 96 dpi, to the current DPI and records
        /// that DPI. A repeated call at the same DPI then returns false, so the values are not
        /// scaled twice.
        /// </summary>
        private bool AdjustConstsToDpi()
        {
            //every const is specified -> 96dpi -> Scalingfactor = 1

            this.AutoScaleMode = AutoScaleMode.Dpi;
            
            if (Object.Equals(ConstsAtDpi, this.CurrentAutoScaleDimensions))
            {
                return false;
            }

            // At 144 dpi the factor is 1.5: button height 30 becomes 45, the paddings 10 become
            // 15, and the gap 5 becomes 8 because Math.Round rounds 7.5 to the even value.
            SizeF factor = new SizeF(
                    this.CurrentAutoScaleDimensions.Width / ConstsAtDpi.Width,
                    this.CurrentAutoScaleDimensions.Height / ConstsAtDpi.Height);
            
            this.AutoScaleMode = AutoScaleMode.Inherit;

            cButtonHeight = (int)Math.Round(cButtonHeight * factor.Height);
            cHorizontalPaddingBetweenControls = (int)Math.Round(cHorizontalPaddingBetweenControls * factor.Width);
            cPaddingLeft = (int)Math.Round(cPaddingLeft * factor.Width);
            cPaddingRight = (int)Math.Round(cPaddingRight * factor.Width);

            ConstsAtDpi = this.CurrentAutoScaleDimensions;
            return true;
        }
        
        /// <summary>
        /// Called after every navigation, check change and property change. bSkipSettingsVisible
        /// ends false whenever no further step forward is possible, and it then decides whether the
        /// control takes a tab stop.
        /// </summary>
        private void UpdateGUI()
        {
            bool bSkipSettingsVisible = true;

            if (!DesignMode)
            {
                if (_ControlledNavigator != null)
                {
                    // In Wizard mode, the later branch shows Back again but leaves it disabled.
                    if (_ControlledNavigator.Pages.Count == 1)
                    {
                        //nothing to skip or queue
                        LabelInfo.Visible = false;
                        ButtonSettings.Visible = false;
                        ButtonBack.Enabled = false;
                        ButtonForward.Enabled = false;
                        ButtonBack.Visible = false;
                        ButtonForward.Visible = false;

                        bSkipSettingsVisible = false;
                    }
                    else
                    {
                        // When ShowSettings is true, the label and settings button keep whatever
                        // visibility they already have.
                        if (!_ShowSettings)
                        {
                            LabelInfo.Visible = _ShowInfo;
                            ButtonSettings.Visible = false;
                        }

                        LabelInfo.Values.Text = _InfoText;
                        ButtonBack.Enabled = true;
                        ButtonForward.Enabled = true;
                        ButtonForward.Visible = true;

                        // On the first page Back stays enabled only if it already reads as Cancel.
                        // Forward is hidden when every later page is unchecked.
                        if (_ControlledNavigator.SelectedIndex == 0)
                        {
                            if (ButtonBack.Text != cCancelText)
                            {
                                ButtonBack.Enabled = false;
                            }
                            if (NextAvailableTabPageIndex(true) == -1)
                            {
                                ButtonForward.Visible = false;
                                bSkipSettingsVisible = false;
                            }
                        }
                        else
                        {
                            // Either the physical last page or no checked page ahead counts as the
                            // end of the sequence.
                            if ((_ControlledNavigator.SelectedIndex == _ControlledNavigator.Pages.Count - 1) ||
                                (NextAvailableTabPageIndex(true) == -1))
                            {
                                if (_WizardMode == Mode.Wizard)
                                {
                                    ButtonForward.Visible = true;
                                    ButtonBack.Text = cCancelText;
                                    ButtonForward.Text = cOKText;
                                }
                                else
                                {
                                    ButtonForward.Visible = false;
                                }

                                bSkipSettingsVisible = false;
                            }
                        }
                    }

                    if (_WizardMode == Mode.InputMask)
                    {
                        ButtonBack.Visible = false;
                        ButtonSettings.ButtonStyle = ButtonStyle.Custom3;
                        ButtonBack.ButtonStyle = ButtonStyle.Custom3;
                        ButtonForward.ButtonStyle = ButtonStyle.Custom3;
                    }
                    else
                    {
                        ButtonBack.Visible = true;
                    }

                    // The controller is a tab stop only while Forward can still move to another
                    // page.
                    TabStop = bSkipSettingsVisible;
                }
            }
        }

        /// <summary>
        /// Items are added in page order, so item i belongs to page i. NextAvailableTabPageIndex
        /// and ShowHideSkipPics rely on that alignment, and the separator and close item always
        /// come after the page items. Clearing first lets repeated calls rebuild the list without
        /// duplicates.
        /// </summary>
        private void CreateContextMenuPagesItems()
        {
            if (_ControlledNavigator != null)
            {
                ContextMenuePagesItems.Items.Clear();

                for (int i = 0; i < _ControlledNavigator.Pages.Count; i++)
                {
                    KryptonContextMenuItem ContextMenueItem = new KryptonContextMenuItem();
                    // AutoClose false keeps the menu open so several pages can be toggled in one
                    // visit. Every page starts checked, meaning included.
                    ContextMenueItem.AutoClose = false;
                    ContextMenueItem.Checked = true;
                    ContextMenueItem.CheckOnClick = true;
                    ContextMenueItem.CheckState = CheckState.Checked;
                    ContextMenueItem.ImageTransparentColor = Color.Empty;
                    ContextMenueItem.Text = _ControlledNavigator.Pages[i].Text;
                    ContextMenueItem.Tag = i;
                    ContextMenueItem.CheckedChanged += new EventHandler(OnCheckChanged);
                    ContextMenuePagesItems.Items.Add(ContextMenueItem);
                }
                KryptonContextMenuSeparator ContextMenueSeperator = new KryptonContextMenuSeparator();
                ContextMenuePagesItems.Items.Add(ContextMenueSeperator);

                // The close item is the only one with AutoClose set, so choosing it dismisses the
                // menu.
                KryptonContextMenuItem ContextMenueItemClose = new KryptonContextMenuItem("Schließen");
                ContextMenueItemClose.Checked = false;
                ContextMenueItemClose.CheckOnClick = false;
                ContextMenueItemClose.AutoClose = true;
                ContextMenuePagesItems.Items.Add(ContextMenueItemClose);
            }
        }

        private void OnPageSelected(object sender, KryptonPageEventArgs e)
        {
            if (_ControlledNavigator != null)
            {
                UpdateGUI();
            }
        }

        /// <summary>
        /// Unchecking a page can change whether a next or previous page exists, so the icons and
        /// buttons are both refreshed.
        /// </summary>
        private void OnCheckChanged(object sender, EventArgs e)
        {
            ShowHideSkipPics();
            UpdateGUI();
        }

        private void AttachEvents()
        {
            if (_ControlledNavigator != null)
            {
                _ControlledNavigator.Selected += new EventHandler<KryptonPageEventArgs>(this.OnPageSelected);
            }
        }

        private void DetachEvents()
        {
            if (_ControlledNavigator != null)
            {
                _ControlledNavigator.Selected -= new EventHandler<KryptonPageEventArgs>(this.OnPageSelected);
            }
        }

        /// <summary>
        /// The bound Count - 1 leaves out the trailing close item, and the separator fails the type
        /// test, so PageIndex advances only for page items. Before any items exist the loop does
        /// not run.
        /// </summary>
        private void ShowHideSkipPics()
        {
            int PageIndex = 0;
            for (int i = 0; i < ContextMenuePagesItems.Items.Count - 1; i++)
            {
                if (ContextMenuePagesItems.Items[i] is KryptonContextMenuItem)
                {
                    if (((KryptonContextMenuItem)(ContextMenuePagesItems.Items[i])).Checked)
                    {
                        _ControlledNavigator.Pages[PageIndex].ImageSmall = null;
                    }
                    else
                    {
                        _ControlledNavigator.Pages[PageIndex].ImageSmall = ImageList.Images["CrossDoc_16.png"];
                    }
                    PageIndex ++;
                }
            }
        }

        /// <summary>
        /// Both buttons share this handler and tell themselves apart by control name. The button
        /// text, not the page position, decides whether a click navigates or raises OKClick or
        /// CancelClick.
        /// </summary>
        private void ButtonClick(object sender, EventArgs e)
        {
            int TargetIndex = 0;

            if (((OKButton)sender).Name == "ButtonBack")
            {
                if (ButtonBack.Text == cCancelText)
                {
                    OnCancelClick();
                    return;
                }
                else
                {
                    // Finds the nearest checked page before the current one. For example, with
                    // page 1 unchecked and page 2 selected, the target is 0.
                    TargetIndex = NextAvailableTabPageIndex(false);

                    if (TargetIndex == _ControlledNavigator.Pages.Count - 1)
                    {
                        TargetIndex = -1;
                    }

                    if (TargetIndex != -1)
                    {
                        _ControlledNavigator.SelectPreviousPage(_ControlledNavigator.Pages[TargetIndex+1],false);  
                        _ControlledNavigator.SelectedIndex = TargetIndex;
                        // Moves keyboard focus into the newly selected page's tab order.
                        _ControlledNavigator.SelectNextControl(_ControlledNavigator.SelectedPage, true, true, true, false);
                    }
                }
            }
            else
            //ButtonForward
            {
                if (ButtonForward.Text == cOKText)
                {
                    OnOKClick();
                    return;
                }
                else
                {
                    // Finds the nearest checked page after the current one. For example, with page
                    // 1 unchecked and page 0 selected, the target is 2.
                    TargetIndex = NextAvailableTabPageIndex(true);
                    
                    if (TargetIndex == 0)
                    {
                        TargetIndex = -1;
                    }
                    if (TargetIndex != -1)
                    {
                        // A hidden target page is made visible before selection, inside
                        // SuspendSelect/ResumeSelect.
                        if (!_ControlledNavigator.Pages[TargetIndex].Visible)
                        {
                            _ControlledNavigator.SuspendSelect();
                            _ControlledNavigator.Pages[TargetIndex].Visible = true;
                            _ControlledNavigator.ResumeSelect(_ControlledNavigator.Pages[TargetIndex].Name);
                        }
                        _ControlledNavigator.SelectNextPage(_ControlledNavigator.Pages[TargetIndex - 1], false);
                        _ControlledNavigator.SelectedIndex = TargetIndex;
                        _ControlledNavigator.SelectNextControl(_ControlledNavigator.SelectedPage, true, true, true, false);
                    }
                }
            }
        }
            
        /// <summary>
        /// Walks from the selected index one step at a time in the given direction and returns the
        /// first page whose menu item is checked, or -1 if there is none. The current page itself
        /// is never returned.
        /// </summary>
        private int NextAvailableTabPageIndex(bool Forward)
        {
            int ControlledNavigatorIndex = _ControlledNavigator.SelectedIndex;

            if (Forward)
            {
                while (ControlledNavigatorIndex < _ControlledNavigator.Pages.Count - 1)
                {
                    ControlledNavigatorIndex++;

                    // The cast is valid because indices below Pages.Count always refer to page
                    // items.
                    if (((KryptonContextMenuItem)(ContextMenuePagesItems.Items[ControlledNavigatorIndex])).Checked)
                    {
                        return ControlledNavigatorIndex;
                    }
                }
            }
            else
            {
                while (ControlledNavigatorIndex > 0)
                {
                    ControlledNavigatorIndex--;

                    if (((KryptonContextMenuItem)(ContextMenuePagesItems.Items[ControlledNavigatorIndex])).Checked)
                    {
                        return ControlledNavigatorIndex;
                    }
                }
            }

            return -1;
        }

        private int FirstAvailableTabPageIndex()
        {
            return 0;
        }

        /// <summary>
        /// Opens the page menu below the button, right-aligned to its screen rectangle.
        /// </summary>
        private void ButtonSettings_Click(object sender, EventArgs e)
        {
            ContextMenuePages.Show(((OKButton)sender).RectangleToScreen(((OKButton)sender).ClientRectangle),
                KryptonContextMenuPositionH.Right,
                KryptonContextMenuPositionV.Bottom);

            ShowHideSkipPics();     //because CheckedChanged-Event has gone when Context-Menue is closed.
        }
        #endregion
        #region eventdeclarations & methods

        /// <summary>
        /// Raised when Forward is clicked while it reads OK, which happens only in Wizard mode on
        /// the last reachable page.
        /// </summary>
        [Browsable(true), Category("KIT.Event"), EditorBrowsable(EditorBrowsableState.Always)]
        public event EventHandler OKClick;
        private void OnOKClick()
        {
            if (OKClick != null)
            {
                OKClick(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raised when Back is clicked while it reads as Cancel.
        /// </summary>
        [Browsable(true), Category("KIT.Event"), EditorBrowsable(EditorBrowsableState.Always)]
        public event EventHandler CancelClick;
        private void OnCancelClick()
        {
            if (CancelClick != null)
            {
                CancelClick(this, EventArgs.Empty);
            }
        }
        #endregion

        #region properties

        /// <summary>
        /// Shown only when there is more than one page. It replaces the designer's standard text
        /// once UpdateGUI runs, and it defaults to empty.
        /// </summary>
        [Description("Text that is displayed in the Info-Label."), Category("KIT.Behavior")]
        public string InfoText
        {
            get
            {
                return _InfoText;
            }
            set
            {
                if (_InfoText != value)
                {
                    _InfoText = value;
                    UpdateGUI();
                }
            }
        }
        private OKNavigator _ControlledNavigator = null;

        /// <summary>
        /// Has an effect only while ShowSettings is false and the navigator has more than one page.
        /// </summary>
        [Description("Determine, if you want to show the Info Label outside Settings Context."), Category("KIT.Behavior")]
        public bool ShowInfo
        {
            get
            {
                return _ShowInfo;
            }
            set
            {
                if (_ShowInfo != value)
                {
                    _ShowInfo = value;
                    UpdateGUI();
                }
            }
        }
        private bool _ShowInfo = false;
        private const string StandardInfoText = "Schließen Sie Registerseiten aus der normalen Bearbeitungsreihenfolge aus bzw. wieder ein:";

        [Description("Determine, if you want to show the Skip-Settings ore not."), Category("KIT.Behavior")]
        public bool ShowSettings
        {
            get
            {
                return _ShowSettings;
            }
            set
            {
                if (_ShowSettings != value)
                {
                    _ShowSettings = value;
                    UpdateGUI();
                }
            }
        }
        private bool _ShowSettings = false;

        /// <summary>
        /// The height is applied by AdjustLayout, which runs here only after a successful Init and
        /// outside the designer.
        /// </summary>
        [Description("Sets the height of the Control."), Category("KIT.Appearance")]
        public int ControllerHeight
        {
            get
            {
                return _ControllerHeight;
            }
            set
            {
                if (_ControllerHeight != value)
                {
                    _ControllerHeight = value;
                    UpdateGUI();
                    if (!DesignMode && _ControlledNavigator != null)
                    {
                        AdjustLayout();
                    }
                }
            }
        }

        /// <summary>
        /// The fields marked DPI-relevant hold 96-dpi pixel values and are rescaled in place by
        /// AdjustConstsToDpi.
        /// </summary>
        private int cPaddingRight = 10;   //DPI-relevant
        private const string cOKText = "OK";
        private const string cCancelText = "Abbrechen";
        private int _ControllerHeight = 30;
        private string _InfoText = string.Empty;
        private int cButtonHeight = 30; //DPI-relevant

        private int cPaddingLeft = 10;   //DPI-relevant
        private int cHorizontalPaddingBetweenControls = 5;  //DPI-relevant

        /// <summary>
        /// The DPI the pixel fields currently match. It is updated after each rescale.
        /// </summary>
        private SizeF ConstsAtDpi = new SizeF(96, 96);

        [Description("Next Control or ControlContainer in TAB-Order"), Category("KIT.Behavior")]
        [DefaultValue(null)]
        public Control NextTabControl
        {
            get { return _NextTabControl; }
            set { _NextTabControl = value; }
        }
        private Control _NextTabControl = null;

        [Description("Previous Control or ControlContainer in TAB-Order"), Category("KIT.Behavior")]
        [DefaultValue(null)]
        public Control PreviousTabControl
        {
            get { return _PreviousTabControl; }
            set { _PreviousTabControl = value; }
        }
        private Control _PreviousTabControl = null;

        private Mode _WizardMode = Mode.InputMask;

        #endregion

        #region ICustomTabOrder - Member

        /// <summary>
        /// Called through ICustomTabOrder and acts like a Forward click, so on the last reachable
        /// page in Wizard mode it raises OKClick. Returns false when Forward is hidden or disabled.
        /// </summary>
        public bool Next()
        {
            if (ButtonForward.Enabled && ButtonForward.Visible)
            {
                ButtonClick(ButtonForward, EventArgs.Empty);
                return true;
            }
            return false;
        }

        #endregion


        /// <summary>
        /// Unsubscribes from the navigator before base disposal. The references are cleared
        /// afterwards so the navigator is not held by this control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                DetachEvents();
                components.Dispose();
            }
            base.Dispose(disposing);

            if (disposing)
            {
                _ControlledNavigator = null;
                OkPanelContainer = null;
            }
        }

        #region designer

        private IContainer components;
        private OKContextMenu ContextMenuePages;
        private KryptonContextMenuHeading ContextMenuePagesHeading;
        private KryptonContextMenuItems ContextMenuePagesItems;
        private ImageList ImageList;
        private OKLabel LabelInfo;
        private OKButton ButtonSettings;
        public OKButton ButtonForward;
        public OKButton ButtonBack;
        public OKPanel OkPanelContainer;
        public OKBorderEdge OkBorderEdgeTop;

        /// <summary>
        /// Designer setup: the ImageList keys name the icons looked up by key elsewhere, and both
        /// navigation buttons route to ButtonClick.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OKWizardController));
            this.ImageList = new ImageList(this.components);
            this.OkPanelContainer = new OKPanel();
            this.OkBorderEdgeTop = new OKBorderEdge();
            this.LabelInfo = new OKLabel();
            this.ButtonSettings = new OKButton();
            this.ButtonForward = new OKButton();
            this.ButtonBack = new OKButton();
            this.ContextMenuePages = new OKContextMenu();
            this.ContextMenuePagesHeading = new KryptonContextMenuHeading();
            this.ContextMenuePagesItems = new KryptonContextMenuItems();
            ((ISupportInitialize)(this.OkPanelContainer)).BeginInit();
            this.OkPanelContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // ImageList
            // 
            this.ImageList.ImageStream = ((ImageListStreamer)(resources.GetObject("ImageList.ImageStream")));
            this.ImageList.TransparentColor = Color.Transparent;
            this.ImageList.Images.SetKeyName(0, "Annotate_16.png");
            this.ImageList.Images.SetKeyName(1, "RightDocBlue_16.png");
            this.ImageList.Images.SetKeyName(2, "CrossDoc_16.png");
            // 
            // OkPanelContainer
            // 
            this.OkPanelContainer.Controls.Add(this.OkBorderEdgeTop);
            this.OkPanelContainer.Controls.Add(this.LabelInfo);
            this.OkPanelContainer.Controls.Add(this.ButtonSettings);
            this.OkPanelContainer.Controls.Add(this.ButtonForward);
            this.OkPanelContainer.Controls.Add(this.ButtonBack);
            this.OkPanelContainer.Dock = DockStyle.Fill;
            this.OkPanelContainer.Location = new Point(0, 0);
            this.OkPanelContainer.Name = "OkPanelContainer";
            this.OkPanelContainer.PanelBackStyle = PaletteBackStyle.PanelAlternate;
            this.OkPanelContainer.Size = new Size(906, 51);
            this.OkPanelContainer.StateCommon.Color1 = Color.Gainsboro;
            this.OkPanelContainer.TabIndex = 0;
            // 
            // OkBorderEdgeTop
            // 
            this.OkBorderEdgeTop.Dock = DockStyle.Top;
            this.OkBorderEdgeTop.Location = new Point(0, 0);
            this.OkBorderEdgeTop.Name = "OkBorderEdgeTop";
            this.OkBorderEdgeTop.Size = new Size(906, 1);
            this.OkBorderEdgeTop.StateCommon.Color1 = Color.Silver;
            this.OkBorderEdgeTop.StateCommon.Color2 = Color.Silver;
            this.OkBorderEdgeTop.TabIndex = 15;
            this.OkBorderEdgeTop.TabStop = false;
            this.OkBorderEdgeTop.Text = "okBorderEdge1";
            // 
            // LabelInfo
            // 
            this.LabelInfo.AutoSize = false;
            this.LabelInfo.Location = new Point(14, 11);
            this.LabelInfo.Name = "LabelInfo";
            this.LabelInfo.Size = new Size(670, 37);
            this.LabelInfo.StateCommon.ShortText.MultiLine = InheritBool.True;
            this.LabelInfo.StateCommon.ShortText.MultiLineH = PaletteRelativeAlign.Far;
            this.LabelInfo.StateCommon.ShortText.TextH = PaletteRelativeAlign.Near;
            this.LabelInfo.StateCommon.ShortText.TextV = PaletteRelativeAlign.Center;
            this.LabelInfo.TabIndex = 14;
            this.LabelInfo.TabStop = false;
            this.LabelInfo.Values.Text = StandardInfoText;
            // 
            // ButtonSettings
            // 
            this.ButtonSettings.Anchor = AnchorStyles.Right;
            this.ButtonSettings.Location = new Point(499, 11);
            this.ButtonSettings.Name = "ButtonSettings";
            this.ButtonSettings.Size = new Size(136, 27);
            this.ButtonSettings.TabIndex = 13;
            this.ButtonSettings.TabStop = false;
            this.ButtonSettings.Values.Text = "Ein- / Ausschließen";
            this.ButtonSettings.Click += new EventHandler(this.ButtonSettings_Click);
            // 
            // ButtonForward
            // 
            this.ButtonForward.Anchor = AnchorStyles.Right;
            this.ButtonForward.Location = new Point(799, 9);
            this.ButtonForward.Name = "ButtonForward";
            this.ButtonForward.Size = new Size(100, 27);
            this.ButtonForward.TabIndex = 11;
            this.ButtonForward.Values.Text = "weiter >>";
            this.ButtonForward.Click += new EventHandler(this.ButtonClick);
            // 
            // ButtonBack
            // 
            this.ButtonBack.Anchor = AnchorStyles.Right;
            this.ButtonBack.Location = new Point(690, 9);
            this.ButtonBack.Name = "ButtonBack";
            this.ButtonBack.Size = new Size(100, 27);
            this.ButtonBack.TabIndex = 12;
            this.ButtonBack.TabStop = false;
            this.ButtonBack.Values.Text = "<< zurück";
            this.ButtonBack.Click += new EventHandler(this.ButtonClick);
            // 
            // ContextMenuePages
            // 
            this.ContextMenuePages.Items.AddRange(new KryptonContextMenuItemBase[] {
                this.ContextMenuePagesHeading,
                this.ContextMenuePagesItems});
            this.ContextMenuePages.Tag = null;
            // 
            // ContextMenuePagesHeading
            // 
            this.ContextMenuePagesHeading.ExtraText = "";
            this.ContextMenuePagesHeading.Text = "Registerseiten aus der\r\nBearbeitungsreihenfolge\r\nEin- / Ausschließen.";
            // 
            // OKWizardController
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.BackColor = Color.FromArgb(237, 237, 237);
            this.Controls.Add(this.OkPanelContainer);
            this.Name = "OKWizardController";
            this.Size = new Size(906, 51);
            ((ISupportInitialize)(this.OkPanelContainer)).EndInit();
            this.OkPanelContainer.ResumeLayout(false);
            this.OkPanelContainer.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
