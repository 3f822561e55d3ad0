/*
 * Builds the form's designer components: binding sources, a filter context menu, three commands
 * with shortcuts, and a FilteredDataSetManager whose events are wired to handlers on this form. It
 * then sets layout and captions on the inherited controls. These property changes run between
 * BeginInit/SuspendLayout and the matching EndInit/ResumeLayout, so the controls apply them as one
 * batch. A nested struct bundles the settings and callbacks for loading one data set.
 */
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using static IxvoTia.Wo5.GUIBase.Helpers.FilteredDataSetManager;
using Memento = IxvoTia.OfficeKit.Memento;

namespace IxvoTia.OfficeKit.GUIBase.BaseForms {
    public partial class Wo5MasterDetailFiltered : Wo5MasterDetailWindow, Memento::IMementoOwner {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.SubBindingSource = new IxvoTia.Wo5.GUITools.OKBindingSource(this.components);
            this.MainBindingSource = new IxvoTia.Wo5.GUITools.OKBindingSource(this.components);
            this.FilterContextMenu = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenu();
            this.filteredDataSetManager = new IxvoTia.Wo5.GUIBase.Helpers.FilteredDataSetManager(this.components);
            this.kryptonPage1 = new IxvoTia.Wo5.GUITools.OKPage();
            this.HistoryMainBindingSource = new IxvoTia.Wo5.GUITools.OKBindingSource(this.components);
            this.HistorySubBindingSource = new IxvoTia.Wo5.GUITools.OKBindingSource(this.components);
            this.CmdSearch = new IxvoTia.Wo5.GUITools.OKCommand();
            this.CmdPageConfig = new IxvoTia.Wo5.GUITools.OKCommand();
            this.CmdResetConfig = new IxvoTia.Wo5.GUITools.OKCommand();
            IxvoTia.Wo5.GUITools.OKPage okPage36 = new IxvoTia.Wo5.GUITools.OKPage();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel2)).BeginInit();
            this.OkSplitContainerMasterDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).BeginInit();
            this.OkNavigatorContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).BeginInit();
            this.OkHeaderGroupMain.Panel.SuspendLayout();
            this.OkHeaderGroupMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).BeginInit();
            this.OkPanelButtonBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(okPage36)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SubBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MainBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPage1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HistoryMainBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HistorySubBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // OkSplitContainerMasterDetail
            // 
            this.OkSplitContainerMasterDetail.Panel2.Padding = new System.Windows.Forms.Padding(10);
            this.OkSplitContainerMasterDetail.Panel2.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.GridBackgroundCustom3;
            this.OkSplitContainerMasterDetail.Size = new System.Drawing.Size(903, 629);
            this.OkSplitContainerMasterDetail.SplitterDistance = 200;
            this.OkSplitContainerMasterDetail.TabIndex = 3;
            // 
            // OkNavigatorContent
            // 
            this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
            this.OkNavigatorContent.Bar.ItemMinimumSize = new System.Drawing.Size(20, 33);
            this.OkNavigatorContent.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.SquareEqualSmall;
            this.OkNavigatorContent.Bar.TabStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.Dock;
            this.OkNavigatorContent.Button.CloseButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
            this.OkNavigatorContent.Button.CloseButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Hide;
            this.OkNavigatorContent.Pages.AddRange(new IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage[] {
            okPage36});
            this.OkNavigatorContent.Size = new System.Drawing.Size(903, 33);
            this.OkNavigatorContent.TabIndex = 0;
            // 
            // OkSearchBarMaster
            // 
            this.OkSearchBarMaster.CombinationColumns = new string[0];
            this.OkSearchBarMaster.SearchBarHeight = 55;
            this.OkSearchBarMaster.Size = new System.Drawing.Size(554, 55);
            this.OkSearchBarMaster.TabIndex = 1;
            // 
            // OkPreselectBarMaster
            // 
            this.OkPreselectBarMaster.Location = new System.Drawing.Point(554, 33);
            this.OkPreselectBarMaster.PreselectBarHeight = 55;
            this.OkPreselectBarMaster.Size = new System.Drawing.Size(349, 55);
            this.OkPreselectBarMaster.TabIndex = 2;
            // 
            // BorderSearchPreselectBottom
            // 
            this.BorderSearchPreselectBottom.Size = new System.Drawing.Size(893, 1);
            this.BorderSearchPreselectBottom.StateCommon.Color1 = System.Drawing.Color.Silver;
            this.BorderSearchPreselectBottom.StateCommon.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
            // 
            // Wo5StatusBarMain
            // 
            this.Wo5StatusBarMain.Location = new System.Drawing.Point(0, 706);
            this.Wo5StatusBarMain.Size = new System.Drawing.Size(1008, 24);
            // 
            // OkHeaderGroupMain
            // 
            this.OkHeaderGroupMain.Size = new System.Drawing.Size(1008, 682);
            this.OkHeaderGroupMain.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.OkHeaderGroupMain.StateCommon.Back.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = System.Drawing.Color.WhiteSmoke;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(-1, 7, -1, 5);
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Color1 = System.Drawing.Color.White;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
            this.OkHeaderGroupMain.StateNormal.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.ValuesPrimary.Description = "12.02.2008";
            this.OkHeaderGroupMain.ValuesPrimary.Heading = "... PluginTitle";
            this.OkHeaderGroupMain.ValuesPrimary.Image = null;
            this.OkHeaderGroupMain.ValuesSecondary.Heading = "";
            // 
            // OkBorderEdgeButtonBar
            // 
            this.OkBorderEdgeButtonBar.Location = new System.Drawing.Point(897, 0);
            this.OkBorderEdgeButtonBar.Size = new System.Drawing.Size(1, 643);
            // 
            // OkPanelButtonBar
            // 
            this.OkPanelButtonBar.Location = new System.Drawing.Point(898, 0);
            this.OkPanelButtonBar.Size = new System.Drawing.Size(110, 643);
            // 
            // OkButtonSortSplit
            // 
            this.OkButtonSortSplit.Values.ExtraText = "Sortieren";
            this.OkButtonSortSplit.Values.Text = "";
            // 
            // OkButtonSendSplit
            // 
            this.OkButtonSendSplit.Values.ExtraText = "Senden";
            this.OkButtonSendSplit.Values.Text = "";
            // 
            // OkButtonExport
            // 
            this.OkButtonExport.Values.ExtraText = "Exportieren";
            this.OkButtonExport.Values.Text = "";
            // 
            // OkButtonCancel
            // 
            this.OkButtonCancel.Values.ExtraText = "Abbrechen";
            this.OkButtonCancel.Values.Text = "";
            // 
            // OkButtonOK
            // 
            this.OkButtonOK.TabIndex = 12;
            this.OkButtonOK.Values.ExtraText = "OK";
            this.OkButtonOK.Values.Text = "";
            // 
            // OkButtonOKSplit
            // 
            this.OkButtonOKSplit.TabIndex = 0;
            this.OkButtonOKSplit.Values.ExtraText = "OK";
            this.OkButtonOKSplit.Values.Text = "";
            // 
            // OkButtonSettings
            // 
            this.OkButtonSettings.Values.ExtraText = "Einstellungen";
            this.OkButtonSettings.Values.Text = "";
            // 
            // OkButtonFilterSplit
            // 
            this.OkButtonFilterSplit.Values.ExtraText = "Filtern";
            this.OkButtonFilterSplit.Values.Text = "";
            // 
            // OkButtonPrintSplit
            // 
            this.OkButtonPrintSplit.Values.ExtraText = "Drucken";
            this.OkButtonPrintSplit.Values.Text = "";
            // 
            // OkButtonNewSplit
            // 
            this.OkButtonNewSplit.Values.ExtraText = "Neu";
            this.OkButtonNewSplit.Values.Text = "";
            // 
            // OkButtonPrint
            // 
            this.OkButtonPrint.Values.ExtraText = "Drucken";
            this.OkButtonPrint.Values.Text = "";
            // 
            // OkButtonDelete
            // 
            this.OkButtonDelete.Values.ExtraText = "Löschen";
            this.OkButtonDelete.Values.Text = "";
            // 
            // OkButtonEdit
            // 
            this.OkButtonEdit.Values.ExtraText = "Bearbeiten";
            this.OkButtonEdit.Values.Text = "";
            // 
            // OkButtonNew
            // 
            this.OkButtonNew.Values.ExtraText = "Neu";
            this.OkButtonNew.Values.Text = "";
            // 
            // OkButtonClose
            // 
            this.OkButtonClose.TabIndex = 0;
            this.OkButtonClose.Values.ExtraText = "Schließen";
            this.OkButtonClose.Values.Text = "";
            // 
            // CmdFilterDropDown
            // 
            this.CmdFilterDropDown.ImageSmall = global::IxvoTia.Wo5.GUIBase.Properties.Resources.Filter_16;
            // 
            // okPage36
            // 
            okPage36.MinimumSize = new System.Drawing.Size(50, 50);
            okPage36.Name = "ProtoType";
            okPage36.Size = new System.Drawing.Size(100, 100);
            okPage36.Text = "ProtoType";
            okPage36.ToolTipTitle = "Page ToolTip";
            okPage36.UniqueName = "4A500BDC4F014C714A500BDC4F014C71";
            // 
            // FilterContextMenu
            // 
            this.FilterContextMenu.Tag = null;
            // 
            // filteredDataSetManager
            // 
            this.filteredDataSetManager.AfterNewFilter += new System.EventHandler(this.filteredDataSetManager_AfterNewFilter);
            this.filteredDataSetManager.BeforeNewFilter += new System.EventHandler(filteredDataSetManager_BeforeNewFilter);
            this.filteredDataSetManager.FinishInit += new IxvoTia.Wo5.GUIBase.Helpers.FilteredDataSetManager.FinishInitEventHandler(filteredDataSetManager1_FinishInit);
            this.filteredDataSetManager.DataSetRequest += new IxvoTia.Wo5.GUIBase.Helpers.FilteredDataSetManager.DataSetRequestEventHandler(filteredDataSetManager1_DataSetRequest);
            this.filteredDataSetManager.RequestPageInfo += new IxvoTia.Wo5.GUIBase.Helpers.FilteredDataSetManager.RequestPageInfoEventHandler(filteredDataSetManager1_RequestPageInfo);
            this.filteredDataSetManager.TableFilterRefreshed += new IxvoTia.Wo5.GUIBase.Helpers.FilteredDataSetManager.TableFilterRefreshedHandler(filteredDataSetManager_TableFilterRefreshed);
            this.filteredDataSetManager.IsFilterContextMenuVisibleQuery += new IxvoTia.Wo5.GUIBase.Helpers.FilteredDataSetManager.IsFilterContextMenuVisibleHandler(filteredDataSetManager_IsFilterContextMenuVisibleQuery);

            // 
            // kryptonPage1
            // 
            this.kryptonPage1.MinimumSize = new System.Drawing.Size(50, 50);
            this.kryptonPage1.Name = "kryptonPage1";
            this.kryptonPage1.Size = new System.Drawing.Size(100, 100);
            this.kryptonPage1.Text = "Alle Vorgänge";
            this.kryptonPage1.ToolTipTitle = "Page ToolTip";
            this.kryptonPage1.UniqueName = "65F9DDF72E5E424C65F9DDF72E5E424C";
            // 
            // CmdSearch
            // 
            this.CmdSearch.ActiveForAutomaticMenuGeneration = true;
            this.CmdSearch.ExtraText = "";
            this.CmdSearch.ImageLarge = null;
            this.CmdSearch.ImageSmall = global::IxvoTia.Wo5.GUIBase.Properties.Resources.Search_16;
            this.CmdSearch.ShortcutKeyDisplayString = "Strg+F";
            this.CmdSearch.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
            this.CmdSearch.Text = "Suchen";
            this.CmdSearch.TextLine1 = "";
            this.CmdSearch.TextLine2 = "";
            this.CmdSearch.Execute += new System.EventHandler(this.CmdSearch_Execute);
            // 
            // CmdPageConfig
            // 
            this.CmdPageConfig.ActiveForAutomaticMenuGeneration = true;
            this.CmdPageConfig.ExtraText = "";
            this.CmdPageConfig.ImageLarge = null;
            this.CmdPageConfig.ImageSmall = null;
            this.CmdPageConfig.ShortcutKeyDisplayString = "F12";
            this.CmdPageConfig.ShortcutKeys = System.Windows.Forms.Keys.F12;
            this.CmdPageConfig.Text = "Seiten Konfiguration";
            this.CmdPageConfig.TextLine1 = "";
            this.CmdPageConfig.TextLine2 = "";
            this.CmdPageConfig.Execute += new System.EventHandler(this.CmdPageConfig_Execute);
            // 
            // CmdResetConfig
            // 
            this.CmdResetConfig.ActiveForAutomaticMenuGeneration = true;
            this.CmdResetConfig.ExtraText = "";
            this.CmdResetConfig.ImageLarge = null;
            this.CmdResetConfig.ImageSmall = null;
            this.CmdResetConfig.ShortcutKeyDisplayString = "";
            this.CmdResetConfig.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdResetConfig.Text = "Konfiguration zurücksetzen";
            this.CmdResetConfig.TextLine1 = "";
            this.CmdResetConfig.TextLine2 = "";
            this.CmdResetConfig.Execute += new System.EventHandler(this.CmdResetConfig_Execute);
            // 
            // Wo5MasterDetailFiltered
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.Name = "Wo5MasterDetailFiltered";
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail)).EndInit();
            this.OkSplitContainerMasterDetail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).EndInit();
            this.OkNavigatorContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).EndInit();
            this.OkHeaderGroupMain.Panel.ResumeLayout(false);
            this.OkHeaderGroupMain.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).EndInit();
            this.OkHeaderGroupMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).EndInit();
            this.OkPanelButtonBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(okPage36)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SubBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MainBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPage1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HistoryMainBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HistorySubBindingSource)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Assigning this struct copies its fields, but the condition objects and delegates inside
        /// it are still shared references.
        /// </summary>
        protected struct DataSetLoaderInfos {
            /// <summary>
            /// An implementation must assign both out arrays before it returns.
            /// </summary>
            public delegate void AttachServicesDelegate(string DataSetKey, FastSerializableDataSet Data, OKBindingSource[] BindingSources, ISearchFilter[] SearchSessions, out DataTable[] TablesForAlwaysShowChangesService, out FilterableObjectInfo[] FilterableObjects);
            public delegate Exception ErrorOnLoadDelegate(string DataSetKey, Exception e);
            /// <summary>
            /// FinishInit and GetPages both receive the on-demand flag along with the key, so a
            /// handler can tell the two loading styles apart without reading the struct.
            /// </summary>
            public delegate bool FinishInitDelegate(string DataSetKey, bool DataSetOnDemand);
            public delegate PageInfo[] GetPagesDelegate(string DataSetKey, bool DataSetOnDemand);

            public bool DataSetOnDemand;
            public string DataSetURL;
            public string ConfigName;
            public DataSetLoaderMode Mode;
            public SqlConditionObject<bool> WhereCondition;
            public SqlConditionObject<bool> ExtraRefreshWhereCondition;
            public KeyValuePair<string, SqlConditionObject>[] RequiredFilters;
            public SORT Sorting;
            public int Count; // Anzahl der zu ladenden Datensätze auf einmal
            public int Page; // Gibt die zu ladende Seite (im Bezug auf Count) an
            public AttachServicesDelegate AttachServices;
            public FinishInitDelegate FinishInit;
            public GetPagesDelegate GetPages;
            public ErrorOnLoadDelegate ErrorOnLoad;

            //Empty DataSet Info:
            public DataSetLoaderInfos(string DataSetURL, string ConfigName) {
                // Only the URL and config name come from the caller; every other field gets an
                // explicit default here.
                this.DataSetURL = DataSetURL;
                this.ConfigName = ConfigName;
                DataSetOnDemand = false;
                Mode = DataSetLoaderMode.Standard;
                // A TRUE literal as the where condition restricts no rows, so an info built with
                // this constructor selects the whole set.
                WhereCondition = CONST_LITERAL.TRUE_BOOL;
                ExtraRefreshWhereCondition = null;
                Count = -1;
                Page = 0;
                Sorting = null;
                AttachServices = null;
                FinishInit = null;
                GetPages = null;
                ErrorOnLoad = null;
                RequiredFilters = null;

            }
        }
    }
}
