using System;
using System.Text;
using System.IO.Compression;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Windows;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using SimmoTech.Utils.Serialization;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Constants;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Data;

namespace IxvoTia.Wo5.Datenpflege
{
    [MenuListedPluginExt ("KIT", "DoppelteDSBereinigen", "Allgemein", "Doppelte Kunden-Datensätze zusammenführen", "", "Führen Sie doppelte Kunden-Datensätze auf einen Datensatz zusammen.", "#9B0EE2", MenuCategorys.Datenpflege, "Doppelte Kunden-Datensätze zusammenführen", "KIT1.0000", OfficeKit.UserAccessRights.StandardScopes.Mandant, OfficeKit.UserAccessRights.Right.ChangeDelete, "", false)]
    public sealed class DoppelteDSBereinigen : Wo5MaskOnlyInputWindow
    {
        private const string DGVMain_InfoGrid_NoData = "Es konnten keine mehrfach vorkommenden Datensätze ermittelt werden!";

        private IDbAccessHelpers dbAH = null;
        private DoppelteDSBereinigenState State = null;
        private const int OkBorderEdgeButtonBarWidth = 5; // Zusätzliche Breite der OkBorderEdgeButtonBar.
        private const int BE_Navigator_BTWidth = 1; // Breite von BE_Navigator_BT.

        private PluginColorStyle PCS = null;

        private const string cSQL_Select  = "SELECT TPerson.PersonID, TPerson.Firma, TPerson.VorName AS Vorname, TPerson.NachName AS Nachname, TPerson.Zusatz1, TPerson.Strasse, TPerson.PLZ, TPerson.Ort";
        private const string cSQL_From    = "FROM TPerson";
        private const string cSQL_Where   = "WHERE (((TPerson.PLZ) In (SELECT [PLZ] FROM [TPerson] As Tmp WHERE [Geloescht]=0";
        private const string cSQL_GroupBy = "GROUP BY [PLZ], Left([Strasse],4),Right([Strasse],2)  HAVING Count(*)>1 And [PLZ] = [TPerson].[PLZ] And Left([Strasse],4) = Left([TPerson].[Strasse],4) And Right([Strasse],2) = Right([TPerson].[Strasse],2))) AND ((TPerson.Geloescht)=0) AND ((TPerson.PersonTyp_FixedChoiceID)=1))";
        private const string cSQL_OrderBy = "ORDER BY TPerson.Strasse, TPerson.PLZ, TPerson.NachName, TPerson.Firma;";

        private ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();

        private int AdditionalButtonBarWidth   = 150;
        private int NavigatorHeight = 32;
        private int PaddingTop      = 15;
        private int SplitterDistance = 753;

        #region DPI-Support
        SizeF ConstsAtDpi = new SizeF (96.0f, 96.0f);

        bool AdjustConstsToDpi ()
        {
            if (object.Equals (ConstsAtDpi, CurrentAutoScaleDimensions))
                return false; // Bereits auf aktuelle DPI angepasst! *** RETURN ***
            
            AdditionalButtonBarWidth  = (int) Math.Round (AdditionalButtonBarWidth * AutoScaleFactor.Width);
            NavigatorHeight                       = (int) Math.Round (NavigatorHeight * AutoScaleFactor.Height);
            PaddingTop                            = (int) Math.Round (PaddingTop * AutoScaleFactor.Height);
            SplitterDistance                      = (int) Math.Round (SplitterDistance * AutoScaleFactor.Width);

            ConstsAtDpi = CurrentAutoScaleDimensions;
            return true;
        }

        protected override void ScaleControl (SizeF factor, BoundsSpecified specified)
        {
            if (AdjustConstsToDpi())
                base.ScaleControl (factor, specified);
        }
        #endregion DPI-Support

        public DoppelteDSBereinigen ()
            : base ()
        {
            this.SuspendLayout ();

            InitializeComponent ();

            this.AutoScaleDimensions = new System.Drawing.SizeF (96.0F, 96.0F);
            this.AutoScaleMode       = AutoScaleMode.Dpi;
            this.ResumeLayout (false);

            Bereinigen.Click += new EventHandler (this.OpenBereinigenFenster);
            this.SetGridLayout (DGVMain, GridAppearance.MasterReadOnly);
            DGVMain.DrawInfoNoData  = true;
            DGVMain.InfoGridNoData  = DGVMain_InfoGrid_NoData;
            CreateTabPagesMenu      = false; // Für Diskrete Eingabefenster grundsetzlich nur 1 Page ==> Kein Page-Menu!
        }

        protected override void CustomSettings ()
        {
            base.CustomSettings ();

            PCS = new PluginColorStyle (PluginColor);
            StyleHelper.ActiveStyleArtikelAuswertung   (Navigator, PCS);
            StyleHelper.ActiveStyle                    (DGVMain, PCS);

            OKSplitContainer.StateCommon.Separator.Back.ColorStyle = PaletteColorStyle.Solid;
            OKSplitContainer.StateCommon.Separator.Back.Color1     = PluginColor;

            OKSplitContainer.Panel1.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            OKSplitContainer.Panel1.StateCommon.Color1     = Wo5Colors.DetailFormBackColor;
            OKSplitContainer.Panel2.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            OKSplitContainer.Panel2.StateCommon.Color1     = Wo5Colors.DetailFormBackColor;

            BE_Navigator_BT.StateCommon.ColorStyle         = PaletteColorStyle.Solid;
            BE_Navigator_BT.StateCommon.Color1             = Wo5Colors.DetailFormBackColor;
        }

        protected override void OnShown (EventArgs e)
        {
            base.OnShown (e);

            fillMVDSDataGridView (false);
            SetStateToGrid ();
        }

        protected override void AfterLastAktionenItem ()
        {
            base.AfterLastAktionenItem ();

            AktionenMenu.DropDownItems.Add (CreateMenuSeparator ("DefaultSep"));
            var t4 = new ToolStripMenuItem ("Tabellenansichten auf Grundeinstellungen setzen", null, CmdResetConfig_Execute);
            AktionenMenu.DropDownItems.Add (t4);
        }

        protected override void InitializeNavigation ()
        {
            if (ConfigIdP == ConfigIdPraefix.Grundeinstellung)
            {
                // Umkehren um korrekten Fokus zu erhalten!
                InitializeNavigation (OkPanelButtonBar, new Control[] {OkButtonOK, OkButtonCancel});
                OkButtonOK.TabIndex     = 0;
                OkButtonCancel.TabIndex = 1;
            }
            else
                InitializeNavigation (OkPanelButtonBar, new Control[] {OkButtonClose});
        }

        protected override void OnLoad (EventArgs e)
        {
            base.OnLoad (e);

            State = GetStoredState (null) as DoppelteDSBereinigenState;
            if (State == null)
                State = new DoppelteDSBereinigenState ();
        }

        private void SetStateToGrid ()
        {
            if (Navigator.SelectedPage != null && State != null && DataTableInBindingSourceTools.DataAvailable (DGVMain.DataSource))
            {
                DGVMain.SetState (State.DoppelteDSBereinigenGridState);
            }
        }
        
        private void GetStateFromGrid ()
        {
            if (Navigator.SelectedPage != null && DataTableInBindingSourceTools.DataAvailable (DGVMain.DataSource))
                State.DoppelteDSBereinigenGridState = (Memento) DGVMain.GetState ();
        }

        // Wird in diesem Plugin zum Speichern der Grid-Einstellungen verwendet!
        protected override IMemento GetStoredState (string NameFormat)
        {
            var State = (IMemento) null;
            switch (ConfigIdP)
            {
                case ConfigIdPraefix.Print:
                case ConfigIdPraefix.PrintAsPDF:
                case ConfigIdPraefix.SendAsEMail:
                    break;
                default:
                    State = base.GetStoredState ("{0}.{1}.State_Default") as DoppelteDSBereinigenState;
                    break;
            }
            return State;
        }

        protected override bool SaveState (string NameFormat, Memento State)
        {
            return base.SaveState ("{0}.{1}.State_Default", State);
        }

        private void fillMVDSDataGridView (bool clear)
        {
            var DT   = new DataTable ("DDS");
            var BS   = new OKBindingSource ();
            var SQL1 = new StringBuilder ();

            SettingsManager.GetSetting (SettingsManager.GlobalSetting.Reference_EigeneDaten).ToString ();

            if (!clear)
            {
                if (dbAH == null)
                    dbAH = DbManager.CreateMainDbAccess ("DDS_flMVDSDG");

                SQL1.Append (cSQL_Select);
                SQL1.Append (" ");
                SQL1.Append (cSQL_From);
                SQL1.Append (" ");
                SQL1.Append (cSQL_Where);
                SQL1.Append (" ");
                SQL1.Append (cSQL_GroupBy);
                SQL1.Append (" ");
                SQL1.Append (cSQL_OrderBy);

                dbAH.FillTable (DT, SQL1.ToString ());

                if (DT != null && DT.Rows.Count > 1)
                    BS.DataSource = DT;
            }
            else
                BS.DataSource = null;

            DGVMain.DataSource = BS;
            BS.ResetBindings (false);
        }

        private bool CanOpenBereiningenFenster ()
        {
            int Rows;

            if (DataTableInBindingSourceTools.DataAvailable (DGVMain.DataSource))
            {
                Rows = DGVMain.SelectedRows.Count;
            }
            else
            {
                return false;
            }
            if (Rows == 2) return true;
            MessageBox.Show (string.Format ("Sie haben {0} Kunden ausgewählt.{1}{1}Bitte wählen Sie exakt 2 Kunden aus, deren Daten zusammengeführt werden sollen.{1}{1}Sie können Kunden mit gedrückter 'Strg'-Taste und einem Klick mit der linken Maustaste auswählen, bzw. die Auswahl aufheben.", Rows, Environment.NewLine), "Doppelte Kunden-Datensätze zusammenführen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return false;
        }

        private void OpenBereinigenFenster (Object sender, EventArgs e)
        {
            if (!CanOpenBereiningenFenster ()) return;

            var f = new DoppelteDSBereinigenDiskret ();

            DataRow DataRow1, DataRow2;
            if (DGVMain.SelectedRows[0].Index < DGVMain.SelectedRows[1].Index)
            {
                DataRow1 = DataTableInBindingSourceTools.GetDataRow (DGVMain.DataSource, DGVMain.SelectedRows[0].Index);
                DataRow2 = DataTableInBindingSourceTools.GetDataRow (DGVMain.DataSource, DGVMain.SelectedRows[1].Index);
            }
            else
            {
                DataRow1 = DataTableInBindingSourceTools.GetDataRow (DGVMain.DataSource, DGVMain.SelectedRows[1].Index);
                DataRow2 = DataTableInBindingSourceTools.GetDataRow (DGVMain.DataSource, DGVMain.SelectedRows[0].Index);
            }
            f.ID_Adresse_1 = (int)DataRow1["PersonID"];
            f.ID_Adresse_2 = (int)DataRow2["PersonID"];
            if (f.ShowDialog (this) == DialogResult.OK)
            {
                fillMVDSDataGridView (false);
            }
            f.Dispose ();
        }

        private void AdjustLayout ()
        {
            this.SuspendLayout ();
            try
            {
                OKSplitContainer.IsSplitterFixed = false;
                OKSplitContainer.SplitterDistance = SplitterDistance;
                OKSplitContainer.FixedPanel       = FixedPanel.Panel2;
                OKSplitContainer.IsSplitterFixed  = true;

                BE_Navigator_BT.Location         = new System.Drawing.Point (0,                         NavigatorHeight + PaddingTop);
                BE_Navigator_BT.Width            = OkPanelContent.Width - AdditionalButtonBarWidth;
                BE_Navigator_BT.Anchor           = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                // Anker zuerst: er hebt das Fill von SetGridLayout auf; Mono ließe sonst das Raster in voller Größe über den Reitern liegen
                DGVMain.Anchor                   = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                DGVMain.Location                 = new System.Drawing.Point (0,                         NavigatorHeight + PaddingTop + 1);
                DGVMain.Height                   = OkHeaderGroupMain.Panel.Height - NavigatorHeight - PaddingTop - 1;
                DGVMain.Width                    = OkPanelContent.Width - AdditionalButtonBarWidth;
            }
            finally
            {
                this.ResumeLayout (false);
            }
        }

        protected override void CustomLayout ()
        {
            base.CustomLayout ();

            AdjustLayout ();
        }

        protected override void OnFormClosed (FormClosedEventArgs e)
        {
            base.OnFormClosed (e);

            if (dbAH != null)
                dbAH.Dispose ();
        }

        protected override void OnValidateOnExit (FormClosingEventArgs e)
        {
            base.OnValidateOnExit (e);
        }

        protected override void OnSaveOnExit (FormClosingEventArgs e)
        {
            // *** Vor Save ***
            base.OnSaveOnExit (e);

            if (State != null)
            {
                GetStateFromGrid ();
                SecureSaveState (null, State);
            }
        }

        private void CmdResetConfig_Execute (Object sender, EventArgs e)
        {
            var DialogText = new StringBuilder ();
            DialogText.Append ("Wollen Sie wirklich die Tabellenansichten auf die Grundeinstellungen zurücksetzen?");
            DialogText.Append (Environment.NewLine);
            DialogText.Append ("(Die Einstellungen werden bei dem nächsten Öffnen dieses Fensters auf die Grundeinstelungen zurückgesetzt.)");

            if (MessageBox.Show (this, DialogText.ToString (), "Tabellenansichten", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                ResetConfigToDefault = true;
            }
        }

        private void GUI_Lock (bool _lock)
        {
        }

        protected override void Dispose (bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose ();
                }
                if (PCS != null)
                {
                    PCS.Dispose ();
                }
                PCS = null;
            }
            base.Dispose (disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private OKSplitContainer OKSplitContainer;
        private OKBorderEdge BE_Navigator_BT;
        private OKGrid DGVMain;
        private OKNavigator Navigator;
        private OKPage PageMDDS;
        private System.Windows.Forms.Label BereinigenFensterLbl;
        private OKButton Bereinigen;
        private OKBorderEdge okBorderEdge3;

        private void InitializeComponent ()
        {
            this.OKSplitContainer     = new OKSplitContainer ();
            this.Navigator            = new OKNavigator ();
            this.PageMDDS             = new OKPage ();
            this.DGVMain              = new OKGrid ();
            this.BE_Navigator_BT      = new OKBorderEdge ();
            this.BereinigenFensterLbl = new System.Windows.Forms.Label ();
            this.Bereinigen           = new OKButton ();
            this.okBorderEdge3        = new OKBorderEdge ();
            ((System.ComponentModel.ISupportInitialize) (this.OkNavigatorContent)).BeginInit ();
            this.OkNavigatorContent.SuspendLayout ();
            ((System.ComponentModel.ISupportInitialize) (this.OkPanelContent)).BeginInit ();
            this.OkPanelContent.SuspendLayout ();
            ((System.ComponentModel.ISupportInitialize) (this.OkHeaderGroupMain)).BeginInit ();
            ((System.ComponentModel.ISupportInitialize) (this.OkHeaderGroupMain.Panel)).BeginInit ();
            this.OkHeaderGroupMain.Panel.SuspendLayout ();
            this.OkHeaderGroupMain.SuspendLayout ();
            ((System.ComponentModel.ISupportInitialize) (this.OkPanelButtonBar)).BeginInit ();
            this.OkPanelButtonBar.SuspendLayout ();
            ((System.ComponentModel.ISupportInitialize) (this.OKSplitContainer)).BeginInit ();
            ((System.ComponentModel.ISupportInitialize) (this.OKSplitContainer.Panel1)).BeginInit ();
            this.OKSplitContainer.Panel1.SuspendLayout ();
            ((System.ComponentModel.ISupportInitialize) (this.OKSplitContainer.Panel2)).BeginInit ();
            this.OKSplitContainer.Panel2.SuspendLayout ();
            this.OKSplitContainer.SuspendLayout ();
            ((System.ComponentModel.ISupportInitialize) (this.Navigator)).BeginInit ();
            this.Navigator.SuspendLayout ();
            ((System.ComponentModel.ISupportInitialize) (this.PageMDDS)).BeginInit ();
            ((System.ComponentModel.ISupportInitialize) (this.DGVMain)).BeginInit ();
            this.SuspendLayout ();
            // 
            // OkNavigatorContent
            // 
            this.OkNavigatorContent.Bar.BarFirstItemInset     = 5;
            this.OkNavigatorContent.Bar.ItemMinimumSize       = new System.Drawing.Size (20, 33);
            this.OkNavigatorContent.Bar.TabBorderStyle        = TabBorderStyle.SquareEqualSmall;
            this.OkNavigatorContent.Bar.TabStyle              = TabStyle.Dock;
            this.OkNavigatorContent.Button.ButtonDisplayLogic = ButtonDisplayLogic.None;
            this.OkNavigatorContent.Button.CloseButtonAction  = CloseButtonAction.None;
            this.OkNavigatorContent.Button.CloseButtonDisplay = ButtonDisplay.Hide;
            this.OkNavigatorContent.Group.GroupBackStyle      = PaletteBackStyle.ControlClient;
            this.OkNavigatorContent.Group.GroupBorderStyle    = PaletteBorderStyle.ControlClient;
            this.OkNavigatorContent.Size                      = new System.Drawing.Size (895, 643);
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.DrawBorders = PaletteDrawBorders.Top;
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.Width       = 1;
            // 
            // OkNavigatorControllerContent
            // 
            this.OkNavigatorControllerContent.Location = new System.Drawing.Point (0, 643);
            this.OkNavigatorControllerContent.Size     = new System.Drawing.Size (895, 0);
            // 
            // OkPanelContent
            // 
            this.OkPanelContent.Anchor   = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.OkPanelContent.Controls.Add (this.OKSplitContainer);
            this.OkPanelContent.Location = new System.Drawing.Point (0, 0);
            this.OkPanelContent.Size     = new System.Drawing.Size (893, 643);
            // 
            // OkHeaderGroupMain
            // 
            this.OkHeaderGroupMain.Size = new System.Drawing.Size (1008, 682);
            this.OkHeaderGroupMain.StateCommon.Back.Color1                           = System.Drawing.Color.FromArgb (237, 237, 237);
            this.OkHeaderGroupMain.StateCommon.Back.ColorStyle                       = PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.Border.DrawBorders                    = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.Border.Width                          = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders      = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width            = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1     = System.Drawing.Color.WhiteSmoke;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding             = new System.Windows.Forms.Padding (-1, 7, -1, 5);
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Color1    = System.Drawing.Color.White;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Font      = new System.Drawing.Font ("Microsoft Sans Serif", 15.75F);
            this.OkHeaderGroupMain.StateNormal.Border.DrawBorders                    = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders      = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.ValuesPrimary.Description = "12.02.2008";
            this.OkHeaderGroupMain.ValuesPrimary.Heading     = "... PluginTitle";
            this.OkHeaderGroupMain.ValuesPrimary.Image       = null;
            this.OkHeaderGroupMain.ValuesSecondary.Heading   = "";
            // 
            // OkBorderEdgeButtonBar
            // 
            this.OkBorderEdgeButtonBar.Location = new System.Drawing.Point (897, 0);
            this.OkBorderEdgeButtonBar.Size     = new System.Drawing.Size (1, 643);
            // 
            // OkPanelButtonBar
            // 
            this.OkPanelButtonBar.Location = new System.Drawing.Point (898, 0);
            this.OkPanelButtonBar.Size     = new System.Drawing.Size (110, 643);
            // 
            // OkButtonSortSplit
            // 
            this.OkButtonSortSplit.Values.ExtraText = "Sortieren";
            this.OkButtonSortSplit.Values.Text      = "";
            // 
            // OkButtonSendSplit
            // 
            this.OkButtonSendSplit.Values.ExtraText = "Senden";
            this.OkButtonSendSplit.Values.Text      = "";
            // 
            // OkButtonExport
            // 
            this.OkButtonExport.Values.ExtraText = "Exportieren";
            this.OkButtonExport.Values.Text      = "";
            // 
            // OkButtonCancel
            // 
            this.OkButtonCancel.Values.ExtraText = "Abbrechen";
            this.OkButtonCancel.Values.Text      = "";
            // 
            // OkButtonOK
            // 
            this.OkButtonOK.Values.ExtraText = "OK";
            this.OkButtonOK.Values.Text      = "";
            // 
            // OkButtonOKSplit
            // 
            this.OkButtonOKSplit.Values.ExtraText = "OK";
            this.OkButtonOKSplit.Values.Text      = "";
            // 
            // OkButtonSettings
            // 
            this.OkButtonSettings.Values.ExtraText = "Einstellungen";
            this.OkButtonSettings.Values.Text      = "";
            // 
            // OkButtonFilterSplit
            // 
            this.OkButtonFilterSplit.Values.ExtraText = "Filtern";
            this.OkButtonFilterSplit.Values.Text      = "";
            // 
            // OkButtonPrintSplit
            // 
            this.OkButtonPrintSplit.Values.ExtraText = "Drucken";
            this.OkButtonPrintSplit.Values.Text      = "";
            // 
            // OkButtonNewSplit
            // 
            this.OkButtonNewSplit.Values.ExtraText = "Neu";
            this.OkButtonNewSplit.Values.Text      = "";
            // 
            // OkButtonPrint
            // 
            this.OkButtonPrint.Values.ExtraText = "Drucken";
            this.OkButtonPrint.Values.Text      = "";
            // 
            // OkButtonDelete
            // 
            this.OkButtonDelete.Values.ExtraText = "Löschen";
            this.OkButtonDelete.Values.Text      = "";
            // 
            // OkButtonEdit
            // 
            this.OkButtonEdit.Values.ExtraText = "Bearbeiten";
            this.OkButtonEdit.Values.Text      = "";
            // 
            // OkButtonNew
            // 
            this.OkButtonNew.Values.ExtraText = "Neu";
            this.OkButtonNew.Values.Text      = "";
            // 
            // OkButtonClose
            // 
            this.OkButtonClose.Values.ExtraText = "Schließen";
            this.OkButtonClose.Values.Text      = "";
            // 
            // OKSplitContainer
            // 
            this.OKSplitContainer.Cursor          = System.Windows.Forms.Cursors.Default;
            this.OKSplitContainer.Dock            = DockStyle.Fill;
            this.OKSplitContainer.FixedPanel      = FixedPanel.Panel2;
            this.OKSplitContainer.IsSplitterFixed = true;
            this.OKSplitContainer.Location        = new System.Drawing.Point (0, 0);
            this.OKSplitContainer.Name            = "OKSplitContainer";
            // 
            // OKSplitContainer.Panel1
            // 
            this.OKSplitContainer.Panel1.Controls.Add (this.Navigator);
            this.OKSplitContainer.Panel1.Controls.Add (this.DGVMain);
            this.OKSplitContainer.Panel1.Controls.Add (this.BE_Navigator_BT);
            this.OKSplitContainer.Panel1.PanelBackStyle = PaletteBackStyle.PanelClient;
            // 
            // OKSplitContainer.Panel2
            // 
            this.OKSplitContainer.Panel2.Controls.Add (this.BereinigenFensterLbl);
            this.OKSplitContainer.Panel2.Controls.Add (this.Bereinigen);
            this.OKSplitContainer.Panel2.Controls.Add (this.okBorderEdge3);
            this.OKSplitContainer.Panel2.PanelBackStyle = PaletteBackStyle.PanelClient;
            this.OKSplitContainer.Panel2MinSize    = 150;
            this.OKSplitContainer.Size             = new System.Drawing.Size (893, 643);
            this.OKSplitContainer.SplitterDistance = 742;
            this.OKSplitContainer.SplitterWidth    = 1;
            this.OKSplitContainer.TabIndex         = 0;
            // 
            // Navigator
            // 
            this.Navigator.Bar.BarFirstItemInset     = 5;
            this.Navigator.Bar.ItemMinimumSize       = new System.Drawing.Size (20, 34);
            this.Navigator.Bar.ItemSizing            = BarItemSizing.SameWidthAndHeight;
            this.Navigator.Bar.TabBorderStyle        = TabBorderStyle.RoundedEqualMedium;
            this.Navigator.Bar.TabStyle              = TabStyle.Dock;
            this.Navigator.Button.ButtonDisplayLogic = ButtonDisplayLogic.None;
            this.Navigator.Button.CloseButtonDisplay = ButtonDisplay.Hide;
            this.Navigator.Dock                      = DockStyle.Top;
            this.Navigator.Location                  = new System.Drawing.Point (0, 0);
            this.Navigator.Name                      = "Navigator";
            this.Navigator.NavigatorMode             = NavigatorMode.BarTabOnly;
            this.Navigator.PageBackStyle             = PaletteBackStyle.PanelClient;
            this.Navigator.Pages.AddRange (new KryptonPage[] {
            this.PageMDDS});
            this.Navigator.Size                      = new System.Drawing.Size (742, 33);
            this.Navigator.TabIndex                  = 0;
            this.Navigator.Text                      = "Umsätze";
            // 
            // PageMDDS
            // 
            this.PageMDDS.MinimumSize  = new System.Drawing.Size (50, 50);
            this.PageMDDS.Name         = "PageMDDS";
            this.PageMDDS.Size         = new System.Drawing.Size (758, 485);
            this.PageMDDS.Text         = "\"mehrfach\" Kunden";
            this.PageMDDS.ToolTipTitle = "Page ToolTip";
            this.PageMDDS.UniqueName   = "31FC22DD923D4A0731FC22DD923D4A07";
            // 
            // DGVMain
            // 
            this.DGVMain.AllowUserToOrderColumns     = true;
            this.DGVMain.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVMain.DrawInfoNoData              = false;
            this.DGVMain.Location                    = new System.Drawing.Point (102, 206);
            this.DGVMain.Name                        = "DGVMain";
            this.DGVMain.NonSortableMode             = false;
            this.DGVMain.RowHeadersWidth             = 20;
            this.DGVMain.RowHeadersWidthSizeMode     = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVMain.Size                        = new System.Drawing.Size (240, 84);
            this.DGVMain.TabIndex                    = 173;
            // 
            // BE_Navigator_BT
            // 
            this.BE_Navigator_BT.AutoSize           = false;
            this.BE_Navigator_BT.BorderStyle        = PaletteBorderStyle.ButtonNavigatorMini;
            this.BE_Navigator_BT.Location           = new System.Drawing.Point (172, 122);
            this.BE_Navigator_BT.Name               = "BE_Navigator_BT";
            this.BE_Navigator_BT.Size               = new System.Drawing.Size (200, 1);
            this.BE_Navigator_BT.StateCommon.Color1 = System.Drawing.Color.Silver;
            this.BE_Navigator_BT.TabIndex           = 172;
            this.BE_Navigator_BT.TabStop            = false;
            this.BE_Navigator_BT.Text               = "okBorderEdge4";
            // 
            // BereinigenFensterLbl
            // 
            this.BereinigenFensterLbl.BackColor = System.Drawing.Color.Transparent;
            this.BereinigenFensterLbl.Location  = new System.Drawing.Point (15, 14);
            this.BereinigenFensterLbl.Name      = "BereinigenFensterLbl";
            this.BereinigenFensterLbl.Size      = new System.Drawing.Size (120, 40);
            this.BereinigenFensterLbl.TabIndex  = 244;
            this.BereinigenFensterLbl.Text      = "Zusammenführen Fenster";
            this.BereinigenFensterLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Bereinigen
            // 
            this.Bereinigen.Location    = new System.Drawing.Point (18, 66);
            this.Bereinigen.Name        = "Bereinigen";
            this.Bereinigen.Size        = new System.Drawing.Size (117, 28);
            this.Bereinigen.TabIndex    = 0;
            this.Bereinigen.TabStop     = false;
            this.Bereinigen.Values.Text = "Öffnen...";
            // 
            // okBorderEdge3
            // 
            this.okBorderEdge3.AutoSize = false;
            this.okBorderEdge3.Location = new System.Drawing.Point (15, 57);
            this.okBorderEdge3.Name     = "okBorderEdge3";
            this.okBorderEdge3.Size     = new System.Drawing.Size (120, 1);
            this.okBorderEdge3.TabIndex = 242;
            this.okBorderEdge3.TabStop  = false;
            this.okBorderEdge3.Text     = "okBorderEdge3";
            // 
            // DoppelteDSBereinigen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF (6F, 13F);
            this.AutoScaleMode       = AutoScaleMode.Font;
            this.ClientSize          = new System.Drawing.Size (1008, 730);
            this.MaskViewMode        = ViewMode.WithButtonBar;
            this.Name                = "DoppelteDSBereinigen";
            this.Text                = "office freund  -  Mandant: ";
            ((System.ComponentModel.ISupportInitialize) (this.OkNavigatorContent)).EndInit ();
            this.OkNavigatorContent.ResumeLayout (false);
            ((System.ComponentModel.ISupportInitialize) (this.OkPanelContent)).EndInit ();
            this.OkPanelContent.ResumeLayout (false);
            ((System.ComponentModel.ISupportInitialize) (this.OkHeaderGroupMain.Panel)).EndInit ();
            this.OkHeaderGroupMain.Panel.ResumeLayout (false);
            this.OkHeaderGroupMain.Panel.PerformLayout ();
            ((System.ComponentModel.ISupportInitialize) (this.OkHeaderGroupMain)).EndInit ();
            this.OkHeaderGroupMain.ResumeLayout (false);
            ((System.ComponentModel.ISupportInitialize) (this.OkPanelButtonBar)).EndInit ();
            this.OkPanelButtonBar.ResumeLayout (false);
            ((System.ComponentModel.ISupportInitialize) (this.OKSplitContainer.Panel1)).EndInit ();
            this.OKSplitContainer.Panel1.ResumeLayout (false);
            ((System.ComponentModel.ISupportInitialize) (this.OKSplitContainer.Panel2)).EndInit ();
            this.OKSplitContainer.Panel2.ResumeLayout (false);
            ((System.ComponentModel.ISupportInitialize) (this.OKSplitContainer)).EndInit ();
            this.OKSplitContainer.ResumeLayout (false);
            ((System.ComponentModel.ISupportInitialize) (this.Navigator)).EndInit ();
            this.Navigator.ResumeLayout (false);
            ((System.ComponentModel.ISupportInitialize) (this.PageMDDS)).EndInit ();
            ((System.ComponentModel.ISupportInitialize) (this.DGVMain)).EndInit ();
            this.ResumeLayout (false);
        }

        #endregion

        // wird gebraucnht bei Memento
        [Serializable ()]
        private sealed class DoppelteDSBereinigenState : NoInternalDataMemento, IOwnedDataSerializableAndRecreatable, IOwnedDataSerializable, ISerializationDataNesting
        {
            // *** Daten ***
            internal Memento DoppelteDSBereinigenGridState = null;

            //  ADDitionals DEFine für IndexHelper - (ADDDEF) 
            private const int HasDoppelteDSBereinigenGridState = 0x1;

            public DoppelteDSBereinigenState () : base ()
            {
            }

            public override Type MementoOwnerType
            {
                get
                {
                    return typeof (DoppelteDSBereinigenState);
                }
            }

            private BitVector32 GetSerializationContext ()
            {
                BitVector32 Result = new BitVector32 ();
                Result[HasDoppelteDSBereinigenGridState] = DoppelteDSBereinigenGridState != null;
                return Result;
            }

            public void SerializeOwnedData (SerializationWriter writer, Object context)
            {
                BitVector32 Context = GetSerializationContext ();

                writer.WriteOptimized (Context);
                if (Context[HasDoppelteDSBereinigenGridState]) writer.WriteObject (DoppelteDSBereinigenGridState);
            }

            public void DeserializeOwnedData (SerializationReader reader, Object context)
            {
                BitVector32 Context = reader.ReadOptimizedBitVector32 ();

                if (Context[HasDoppelteDSBereinigenGridState]) DoppelteDSBereinigenGridState = reader.ReadObject () as Memento;
            }

            #region ISerializationDataNesting Member

            public override IEnumerable<NestedDataGetter> GetNestedData ()
            {
                if (DoppelteDSBereinigenGridState != null) yield return delegate { return DoppelteDSBereinigenGridState; };
            }
            #endregion ISerializationDataNesting Member
        }
    }
}
