/*
 * Lays out a master–detail window by stacking a tab navigator, a search bar with a preselect bar
 * to its right, a one-pixel separator and a horizontal split container from top to bottom inside
 * the main header group panel, to the left of the button bar. The constructor routes info events
 * from the search and preselect inputs, and Initialize builds the tab menu and hooks the navigator
 * and splitter events. CustomLayout then calls AdjustLayout, which works out positions from the
 * visibility flags and heights held in the private fields behind the designer properties.
 * Switching tabs updates the plugin subtitle, the splitter is kept at or above a minimum distance,
 * and a DPI change rescales the stored search bar height once per new scale.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Krypton.Navigator;
using System.Windows.Forms;
using System.ComponentModel;
using IxvoTia.Wo5.Constants;
using KryptonControls = System.Windows.Forms;

namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
    /// <summary>
    /// Base for all Master - Detail "Plugin-Windows" is calles via Wo5MainWindow.dll
    /// </summary>
    public partial class Wo5MasterDetailWindow : Wo5MainWindow
    {

        #region Einstellung der Padding

        /// <summary>
        /// Width reserved for the edge between the content and the button bar; AdjustLayout
        /// subtracts it and OkPanelButtonBar.Width from the panel width to get the width shared by
        /// the navigator, bars and split container.
        /// </summary>
        private const int OkBorderEdgeButtonBarWidth = 5;

        #endregion


        #region Größen für Searchbar, Navigator etc.

        /// <summary>
        /// AdjustLayout reads these flags; the property setters only store them, so a change shows
        /// up on the next CustomLayout pass.
        /// </summary>
        private bool _ShowOkSearchBarMaster = true;
        private bool _ShowOkPreselectBarMaster = true;
        private bool _ShowOkNavigatorContent = true;

        /// <summary>
        /// The navigator height drives every vertical offset in AdjustLayout, while the search bar
        /// height reaches the control only through the OkSearchBarMasterHeight setter or the DPI
        /// adjustment.
        /// </summary>
        private int _OkNavigatorContentHeight = 34;
        private int _OkSearchBarMasterHeight = 55;
        #endregion


        #region Methoden für Berechnung bei unterschiedlichen DPI (Min-Width > 100 % rauslöschen )

        /// <summary>
        /// Smallest splitter distance allowed after the user drags the separator.
        /// </summary>
        int SplitContainerMasterDetailMinSplitterDistance = 100;           // Anzahl Pixel
        /// <summary>
        /// DPI that the stored constants currently match, starting from the Windows Forms baseline
        /// of 96.
        /// </summary>
        SizeF ConstsAtDpi = new SizeF(96F, 96F);
        /// <summary>
        /// Returns false when the current scaling equals the recorded DPI; otherwise it rescales
        /// the stored search bar height and records the new DPI, so a second call at the same DPI
        /// does nothing. Example: 55 at factor 1.25 gives Math.Round(68.75) = 69.
        /// </summary>
        private bool AdjustConstsToDpi()
        {
            if (object.Equals(ConstsAtDpi, CurrentAutoScaleDimensions))
                return false;

            _OkSearchBarMasterHeight = (int)Math.Round(_OkSearchBarMasterHeight * AutoScaleFactor.Height);

            ConstsAtDpi = CurrentAutoScaleDimensions;
            return true;
        }

        /// <summary>
        /// Base scaling runs only when AdjustConstsToDpi reports a DPI change, so repeated calls at
        /// an unchanged DPI leave the control bounds as they are.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            if (AdjustConstsToDpi())
                base.ScaleControl(factor, specified);
        }
        #endregion


        #region Constructor, Initialize,  editable Properties



        public Wo5MasterDetailWindow()
        {
            #region Required initialization Forms Designer support

            // Must come first, because the handlers below attach to sub-controls created here.
            InitializeComponent();
            // Info requests from the search combo, the search text box and the preselect combo all
            // go through OnContextInformation.
            OkSearchBarMaster.ComboboxSearch.ProvidInfo += OnContextInformation;
            OkSearchBarMaster.TextBoxSearch.ProvidInfo += OnContextInformation;

            OkPreselectBarMaster.OkComboBoxPreselect.ProvidInfo += OnContextInformation;
            #endregion
        }

        protected override void Initialize()
        {
            // With zero or one navigator page the tab menu is hidden; otherwise entries are built
            // with OnMenuItemClick as their click handler. AdjustLayout applies the same
            // page-count rule to the navigator.
            base.Initialize();

            if (OkNavigatorContent.Pages.Count <= 1)
                TabPagesMenu.Visible = false;
            else
            {
                CreateAndAttachTabMenuEntries(OkNavigatorContent, OnMenuItemClick);
                TabPagesMenu.Visible = true;
            }

            OkNavigatorContent.SelectedPageChanged += PageChanged;
            OkNavigatorContent.KeyDown += HandlePageKeyDown;

            // Keeps the master part of the split from being shrunk below
            // SplitContainerMasterDetailMinSplitterDistance.
            OkSplitContainerMasterDetail.SplitterMoved += SplitContainerMasterDetail_SplitterMoved;

        }

        /// <summary>
        /// (Mit Swing-Tab-Focus-Reihenfolge)
        /// </summary>
        protected override void InitializeNavigation()
        {
            // For this configuration only OK and Cancel take part in navigation, with tab indexes
            // 0 and 1.
            if (ConfigIdP == "Grundeinstellung")   // Sonderfall Settings
            {
                InitializeNavigation(OkPanelButtonBar, new Control[] { OkButtonOK, OkButtonCancel });    // Swing - Reihenfolge = Tag - Reihenfolge

                OkButtonOK.TabIndex = 0;
                OkButtonCancel.TabIndex = 1;
            }
            else
            {
                // Reihenfolge des Arrays = Swing - Reihenfolge beim Drücken von TAB !!!!!

                InitializeNavigation(OkPanelButtonBar, new Control[] { OkButtonClose, null, null, null, OkButtonNewSplit, OkButtonEdit, OkButtonDelete, null, OkButtonPrintSplit, OkButtonExport, OkButtonSendSplit, null, OkButtonSortSplit, OkButtonFilterSplit });

                // TabIndex values follow the array order with the null entries skipped, from Close
                // at 0 to the filter button at 8.
                OkButtonClose.TabIndex = 0;
                OkButtonNewSplit.TabIndex = 1;
                OkButtonEdit.TabIndex = 2;
                OkButtonDelete.TabIndex = 3;
                OkButtonPrintSplit.TabIndex = 4;
                OkButtonExport.TabIndex = 5;
                OkButtonSendSplit.TabIndex = 6;
                OkButtonSortSplit.TabIndex = 7;
                OkButtonFilterSplit.TabIndex = 8;
            }
        }

        protected override void CustomSettings()
        {
            base.CustomSettings();

            // The separator colour comes from PluginColor through ModifyLuminance with 4, so it
            // follows the plugin's own colour.
            OkSplitContainerMasterDetail.StateCommon.Separator.Back.ColorStyle = PaletteColorStyle.Solid;
            OkSplitContainerMasterDetail.StateCommon.Separator.Back.Color1 = OKColorConverter.ModifyLuminance(PluginColor, 4) ;

            // The panel and the search bar get the same back colour, which overrides the colours
            // set in the designer.
            OkHeaderGroupMain.Panel.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            OkHeaderGroupMain.Panel.StateCommon.Color1 = Wo5Colors.SearchBarMasterBackColor;
            OkSearchBarMaster.BackColor = Wo5Colors.SearchBarMasterBackColor;
        }


        protected override void OnContextInformation(object sender, OKInfoEventArgs e)
        {
            // Hilfetext = der Controls selbst ! 
            base.OnContextInformation(sender, e);
        }

        #endregion


        #region Event-Handler

        protected virtual void SplitContainerMasterDetail_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Example: a drop at 60 px is reset to 100; a drop at 150 px is kept.
            if (OkSplitContainerMasterDetail.SplitterDistance < SplitContainerMasterDetailMinSplitterDistance)
            {
                OkSplitContainerMasterDetail.SplitterDistance = SplitContainerMasterDetailMinSplitterDistance;
            }
        }

        protected void ResetTitle()
        {
            // The title is refreshed only when there was a sub-subtitle to clear.
            if (PluginSubSubTitle != string.Empty)
            {
                PluginSubSubTitle = string.Empty;
                UpdatePluginTitelValues();
            }
        }

        private void OnMenuItemClick(object sender, EventArgs e)
        {
            // Expects Tag to be a boxed int page index; any other Tag makes the cast throw.
            int pageIndex = (int)((OKToolStripMenuItem)sender).Tag;

            // Clicks on disabled pages are ignored; after a switch, focus goes to the search bar
            // if it can take it, else to the navigator.
            if (OkNavigatorContent.Pages[pageIndex] != null && OkNavigatorContent.Pages[pageIndex].Enabled)
            {
                OkNavigatorContent.SelectedIndex = pageIndex;

                if (OkSearchBarMaster.CanFocus)
                    OkSearchBarMaster.Focus();
                else
                    OkNavigatorContent.Focus();
            }
        }

        private void HandlePageKeyDown(object sender, KeyEventArgs e)
        {
            // Down or Enter on the tab strip moves focus into the search bar and is marked handled
            // even when the search bar cannot take focus; every other key passes through.
            if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Enter)
            {
                if (OkSearchBarMaster.CanFocus)
                    OkSearchBarMaster.Focus();

                e.Handled = true;
            }
            else
                e.Handled = false;
        }

        private void PageChanged(object sender, EventArgs e)
        {
            // The subtitle follows the selected page's text; the sender cast ties this handler to
            // navigator events.
            PluginSubTitle = ((OKNavigator)sender).SelectedPage.Text;
            UpdatePluginTitelValues();
        }

        #endregion


        #region öffentliche Eigenschaften

        /// <summary>
        /// Set the visbility / accessability flags for the OkNavigatorContent.
        /// </summary>
        [Category("KIT.Appearance"), Description("Determine if the OkNavigatorContent is shown (and available) or not."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool ShowOkNavigatorContent
        {
            get
            {
                return _ShowOkNavigatorContent;
            }
            set
            {
                _ShowOkNavigatorContent = value;
            }
        }

        /// <summary>
        /// Set the visbility / accessability flags for the OkSearchBarMaster.
        /// </summary>
        [Category("KIT.Appearance"), Description("Determine if the OkSearchBarMaster is shown (and available) or not."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool ShowOkSearchBarMaster
        {
            get
            {
                return _ShowOkSearchBarMaster;
            }
            set
            {
                _ShowOkSearchBarMaster = value;
            }
        }

        /// <summary>
        /// Set the visbility / accessability flags for the OkPreselectBarMaster.
        /// </summary>
        [Category("KIT.Appearance"), Description("Determine if the OkPreselectBarMaster is shown or not."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool ShowOkPreselectBarMaster
        {
            get
            {
                return _ShowOkPreselectBarMaster;
            }
            set
            {
                _ShowOkPreselectBarMaster = value;
            }
        }

        /// <summary>
        /// Set the height of the OkNavigatorContent.
        /// </summary>
        [Category("KIT.Appearance"), Description("Set the height of the OkNavigatorContent."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int OkNavigatorContentHeight
        {
            get
            {
                return _OkNavigatorContentHeight;
            }
            set
            {
                _OkNavigatorContentHeight = value;
            }
        }

        /// <summary>
        /// Set the height of the OkSearchBarMaster.
        /// </summary>
        [Category("KIT.Appearance"), Description("Set the height of the OkSearchBarMasterHeight."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int OkSearchBarMasterHeight
        {
            get
            {
                return _OkSearchBarMasterHeight;
            }
            set
            {
                _OkSearchBarMasterHeight = value;
                // Also pushed to the control, because AdjustLayout reads
                // OkSearchBarMaster.SearchBarHeight rather than this field.
                OkSearchBarMaster.SearchBarHeight = value;
            }
        }

        #endregion


        #region öffentliche Methoden

        public PluginCall GetPluginCall(string pluginId, string configIdPraefix, string idDiv, string configIdFragment, CallMode mode, OKGrid dgv, string colId_ColumnName)
        {
            // Forwards to the eight-argument form with -1 as the last argument.
            return new PluginCall(pluginId, configIdPraefix, idDiv, configIdFragment, mode, dgv, colId_ColumnName, -1);
        }

        public PluginCall GetPluginCall(string pluginId, string configIdPraefix, string idDiv, string configIdFragment, CallMode mode, OKGrid dgv, string colId_ColumnName, int LocalMenueIdentifier)
        {
            return new PluginCall(pluginId, configIdPraefix, idDiv, configIdFragment, mode, dgv, colId_ColumnName, LocalMenueIdentifier);
        }
        #endregion



        #region designergenerierter Code

        /// <summary>
        /// Der Monster Layout-Code muss als erstes laufen.
        /// </summary>
        protected override void CustomLayout()
        {
            // The base layout runs first, so AdjustLayout works with the final panel and button
            // bar sizes.
            base.CustomLayout();
            AdjustLayout();
        }


        private void AdjustLayout()
        {
            // Layout is suspended while the bounds change and resumed in finally even on error;
            // ResumeLayout(false) skips an immediate layout pass.
            SuspendLayout();

            try
            {
                #region berechne neuen Position und Layout für Master - Detail


                // Basisdaten 
                bool ShowOkNavigatorContent = true;
                // In the designer the flag alone decides; at run time the navigator is also hidden
                // when it has one page or none.
                if (GUIHelpers.IsDesignTime())
                    ShowOkNavigatorContent = _ShowOkNavigatorContent;
                else if (!_ShowOkNavigatorContent || OkNavigatorContent.Pages.Count <= 1)
                    ShowOkNavigatorContent = false;



                // Everything to the right of the content, the edge and the button bar, is taken
                // off the panel width.
                int HeaderGroupWidth = 0;

                // The separator line under the bars is one pixel tall.
                int SearchBarPreselectBottomHeight = 1;

                // Alles was rechts vom Navigator / SearchBar steht rausrechnen
                HeaderGroupWidth = OkHeaderGroupMain.Panel.Width - OkBorderEdgeButtonBarWidth - OkPanelButtonBar.Width;

                // Example: panel height 600, navigator 34, search bar 53 gives a split container
                // 600 - 34 - 53 - 1 = 512 tall at Y 88, with the navigator at 0 and the bars at
                // 34.
                int OkSearchResultsHeight = OkHeaderGroupMain.Panel.Height - OkNavigatorContentHeight - OkSearchBarMaster.SearchBarHeight - SearchBarPreselectBottomHeight;


                int OkNavigatorContentLocationY = 0;

                int OkSearchBarMasterLocationY = OkNavigatorContentHeight;

                int OkSearchResultsLocationY = OkSearchBarMaster.SearchBarHeight + OkNavigatorContentHeight + SearchBarPreselectBottomHeight;


                // Höhe anpassen, falls Navigator nicht angezeigt wird
                if (!ShowOkNavigatorContent)
                {
                    // A hidden navigator moves everything up by its height: in the example the
                    // split container becomes 546 tall at Y 54 and the bars sit at 0.
                    OkSearchResultsHeight += OkNavigatorContentHeight;
                    OkSearchResultsLocationY -= OkNavigatorContentHeight;
                    OkSearchBarMasterLocationY -= OkNavigatorContentHeight;
                }

                // Höhe anpassen, falls SearchBarPreselectBottom nicht angezeigt wird
                if (!_ShowOkSearchBarMaster && !_ShowOkPreselectBarMaster)
                {
                    // With both bars hidden, the split container also takes the bar height and the
                    // one-pixel separator.
                    BorderSearchPreselectBottom.Visible = false;

                    OkSearchResultsHeight += OkSearchBarMaster.SearchBarHeight + SearchBarPreselectBottomHeight;
                    OkSearchResultsLocationY -= OkSearchBarMaster.SearchBarHeight + SearchBarPreselectBottomHeight;
                }



                #endregion

                #region setze Layout (Navigator, SearchBar, Searcresults)

                if (ShowOkNavigatorContent)
                {
                    OkNavigatorContent.Location = new Point(0, OkNavigatorContentLocationY);
                    OkNavigatorContent.Height = OkNavigatorContentHeight;
                    OkNavigatorContent.Width = HeaderGroupWidth;
                    OkNavigatorContent.Anchor = (AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right);
                    // The minimum tab height set here replaces the 33 from the designer.
                    OkNavigatorContent.Bar.ItemMinimumSize = new Size(20, 34);
                }
                else
                    OkNavigatorContent.Visible = false;


                // The preselect bar keeps its own width at the right edge and the search bar fills
                // the rest; both take the search bar's height. Example: width 800 and preselect
                // width 343 put the preselect bar at X 457 and make the search bar 457 wide.
                if (_ShowOkSearchBarMaster || _ShowOkPreselectBarMaster)
                {
                    // Anzeige der Suchleiste und Preselectbar kann unabhängg von einander gestaltet werden
                    OkSearchBarMaster.Location = new Point(0, OkSearchBarMasterLocationY);
                    OkSearchBarMaster.Height = OkSearchBarMaster.SearchBarHeight;
                    OkSearchBarMaster.Width = HeaderGroupWidth - OkPreselectBarMaster.Width;
                    OkSearchBarMaster.Anchor = (AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right);

                    OkPreselectBarMaster.Location = new Point(HeaderGroupWidth - OkPreselectBarMaster.Width, OkSearchBarMasterLocationY);
                    OkPreselectBarMaster.Height = OkSearchBarMaster.SearchBarHeight;
                    OkPreselectBarMaster.Anchor = (AnchorStyles.Right | AnchorStyles.Top);

                    BorderSearchPreselectBottom.Location = new Point(0, OkSearchBarMasterLocationY + this.OkSearchBarMaster.SearchBarHeight);  // fest
                    BorderSearchPreselectBottom.Width = HeaderGroupWidth;
                    BorderSearchPreselectBottom.Anchor = (AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right);
                }

                // Each bar's visibility is set on its own; the positions above are the same either
                // way, so when only one bar is shown the other's slot stays reserved.
                OkSearchBarMaster.Visible = _ShowOkSearchBarMaster;
                OkPreselectBarMaster.Visible = _ShowOkPreselectBarMaster;

                // Anchored on all four sides, so after this pass the split container grows with
                // the panel in both directions, while the controls above stretch only
                // horizontally.
                OkSplitContainerMasterDetail.Location = new Point(0, OkSearchResultsLocationY);
                OkSplitContainerMasterDetail.Height = OkSearchResultsHeight;
                OkSplitContainerMasterDetail.Width = HeaderGroupWidth;
                OkSplitContainerMasterDetail.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom);

                #endregion
            }
            finally
            {
                ResumeLayout(false);
            }

        }
        #endregion
    }

}
