/*
 * Defines a compact input window with one test button and a private helper that reads an Outlook
 * folder into a DataTable. The helper uses the Jet OLE DB provider in Exchange mode. It selects
 * every row of the folder and fills a new table named after that folder.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;
using System.Data.SqlClient;
using System.Data.OleDb;


namespace IxvoTia.Wo5.Datenpflege
{
	/// <summary>
	/// Summary description for OutlookConnect.
	/// </summary>
	public sealed class OutlookConnect : Wo5MaskOnlyInputWindow
	{
		private System.ComponentModel.IContainer components = null;
        private OKButton BtnTest;

        public OutlookConnect()
		{
			//
			// Required for Windows Form Designer support
			SuspendLayout();
			//
			InitializeComponent();

            // These lines run after InitializeComponent, which sets AutoScaleMode to Inherit, so
            // here Dpi scaling with a 96 dpi baseline replaces that setting.
            AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;

			ResumeLayout(false);
            //
            BtnTest.Click += new EventHandler(BtnTest_Click);
		}

        private void BtnTest_Click(object sender, EventArgs e)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        
        protected override void InitializeNavigation() {
			// Only the Close button takes part in keyboard navigation, and it gets tab index 0.
			InitializeNavigation(this.OkPanelButtonBar, new Control[] { this.OkButtonClose });
			this.OkButtonClose.TabIndex = 0;
		}

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
        }


        protected override void OnSaveOnExit(FormClosingEventArgs e) {
			base.OnSaveOnExit(e);
		}

        private DataTable GetOutlookFolderData(string mapiProfile, string displayUserName, string folderName)
        {
            // The display name goes into MAPILEVEL, the profile into PROFILE, and DATABASE gets
            // the TEMP environment variable's value.
            string connectionString = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;" + "Exchange 4.0;" + "MAPILEVEL=Postfach - {0}|;" + "PROFILE={1};" + "TABLETYPE=0;" + "DATABASE={2};", displayUserName, mapiProfile, System.Environment.GetEnvironmentVariable("TEMP"));
            // A null folder name becomes empty, and each ']' is doubled so the name stays one
            // bracketed identifier, e.g. "A]B" becomes "[A]]B]".
            string sqlString = string.Format("SELECT * FROM [{0}]", (folderName ?? string.Empty).Replace("]", "]]"));

            DataTable outlookFolderData;

            using (OleDbConnection connection = new OleDbConnection(connectionString))
            {
                outlookFolderData = new DataTable(folderName);

                OleDbDataAdapter adapter = new OleDbDataAdapter(sqlString, connection);
                // Fill opens and closes the connection itself, and the using block disposes it
                // afterwards.
                adapter.Fill(outlookFolderData);
            }

			return outlookFolderData;
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The designer container is released only on an explicit dispose, not on a finalizer
			// call.
			if (disposing)
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Each BeginInit and SuspendLayout here is matched by an EndInit and ResumeLayout at the
		/// end of the method.
		/// </summary>
		private void InitializeComponent()
		{
            this.BtnTest = new OKButton();

            ((System.ComponentModel.ISupportInitialize)OkNavigatorContent).BeginInit();
            OkNavigatorContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)OkPanelContent).BeginInit();
            OkPanelContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)OkHeaderGroupMain).BeginInit();
            ((System.ComponentModel.ISupportInitialize)OkHeaderGroupMain.Panel).BeginInit();
            OkHeaderGroupMain.Panel.SuspendLayout();
            OkHeaderGroupMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)OkPanelButtonBar).BeginInit();
            OkPanelButtonBar.SuspendLayout();
            SuspendLayout();
            //
            // OkNavigatorContent
            //
            this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
            this.OkNavigatorContent.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.SquareEqualSmall;
            this.OkNavigatorContent.Bar.TabStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.Dock;
            this.OkNavigatorContent.Button.ButtonDisplayLogic = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
            this.OkNavigatorContent.Button.CloseButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
            this.OkNavigatorContent.Button.CloseButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Hide;
            this.OkNavigatorContent.Group.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.OkNavigatorContent.Group.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.FormClientArea;
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top;
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.Width = 1;
            //
            // OkPanelContent
            //
            this.OkPanelContent.Anchor = (AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right;
            this.OkPanelContent.Controls.Add(this.BtnTest);
            this.OkPanelContent.Location = new System.Drawing.Point(0, 0);
            this.OkPanelContent.Size = new System.Drawing.Size(903, 647);
            //
            // OkHeaderGroupMain
            //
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
            // OkButtonSortSplit
            //
            this.OkButtonSortSplit.Values.ExtraText = "Sortieren";
            this.OkButtonSortSplit.Values.Text = "";
            //
            // OkButtonCancel
            //
            this.OkButtonCancel.Values.ExtraText = "Abbrechen";
            this.OkButtonCancel.Values.Text = "";
            //
            // OkButtonOK
            //
            this.OkButtonOK.Values.ExtraText = "OK";
            this.OkButtonOK.Values.Text = "";
            //
            // OkButtonOKSplit
            //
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
            this.OkButtonClose.Values.ExtraText = "Schließen";
            this.OkButtonClose.Values.Text = "";
            //
            // BtnTest
            //
            this.BtnTest.Location = new System.Drawing.Point(45, 36);
            this.BtnTest.Name = "BtnTest";
            this.BtnTest.Size = new System.Drawing.Size(184, 25);
            this.BtnTest.TabIndex = 0;
            this.BtnTest.Values.Text = "Test Read Outlook Data";
            // 
            // OutlookConnect
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
			
			this.ClientSize = new System.Drawing.Size(1016, 734);
			this.CreateTabPagesMenu = false;
			this.Location = new System.Drawing.Point(0, 0);
			this.MaskViewMode = IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MaskOnlyInputWindow.ViewMode.Compact;
			this.Name = "OutlookConnect";
			this.Text = "OutlookConnect";
            ((System.ComponentModel.ISupportInitialize)OkNavigatorContent).EndInit();
            OkNavigatorContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)OkPanelContent).EndInit();
            OkPanelContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)OkHeaderGroupMain.Panel).EndInit();
            OkHeaderGroupMain.Panel.ResumeLayout(false);
            OkHeaderGroupMain.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)OkHeaderGroupMain).EndInit();
            OkHeaderGroupMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)OkPanelButtonBar).EndInit();
            OkPanelButtonBar.ResumeLayout(false);
            ResumeLayout(false);
		}
	}
}
