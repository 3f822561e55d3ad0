/*
 * Collects the texts for a sheet of folder spines and prints them, either seven narrow spines or
 * four wide ones, each with a top, middle and bottom field. The active format comes from ConfigId,
 * which holds the id of one of the two menu attributes on the class.
 * HandleConfigIdFsOnInitialization shows the matching panel, OnShown focuses its first field, and
 * the print command names the matching data source. PerformPrintJob then copies the active
 * format's texts into a dictionary stored on the print job and passes the base a one-row
 * placeholder data set. Each format has two buttons, one to clear all its fields and one to copy
 * spine 1 onto the others.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using static IxvoTia.OfficeKit.UserAccessRights;
using SimmoTech.Utils.Data;






namespace IxvoTia.Wo5.Sonstiges
{

    /// <summary>
    /// Maske zum Bedrucken von schmalen und breiten Ordnerrücken.
    /// </summary>
    [MenuListedPluginExtAttribute("KIT", "OrdnerRueckSchmal", "OrdnerRueckSchmal", "schmale (192x38 mm) Ordnerrücken bedrucken", "Neu", "Bedrucken Sie Ordnerrücken im Format 192x38 mm.", "#0EDBE2", MenuCategorys.Sonstiges, "Ordnerrücken-schmal (neu) ", "KIT1.0000", OfficeKit.UserAccessRights.StandardScopes.Allgemein, OfficeKit.UserAccessRights.Right.AddEdit, "", false)]
    [MenuListedPluginExtAttribute("KIT", "OrdnerRueckBreit", "OrdnerRueckBreit", "breite (192x61 mm) Ordnerrücken bedrucken", "", "Bedrucken Sie Ordnerrücken im Format 192x61 mm.", "#0EDBE2", MenuCategorys.Sonstiges, "Ordnerrücken-breit (neu)", "KIT1.0001", OfficeKit.UserAccessRights.StandardScopes.Allgemein, OfficeKit.UserAccessRights.Right.AddEdit, "", false)]

    public sealed class OrdnerRuecken : Wo5MaskOnlyInputWindow
    {

         #region "Private Felder"

        /// <summary>
        /// Kontextmenuverwaltung
        /// </summary>
        ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();

        /// <summary>
        /// Dispose releases this container only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds the 21 narrow text boxes in seven columns of top, middle and bottom, plus the copy
        /// and clear buttons. It starts hidden, and only HandleConfigIdFsOnInitialization makes it
        /// visible.
        /// </summary>
        private IxvoTia.Wo5.GUITools.OKPanel PanelOrdnerRueckenSchmal;
        private IxvoTia.Wo5.GUITools.OKButton BtnVonErstemOrdnerRueckenSchmal;
        private IxvoTia.Wo5.GUITools.OKButton BtnClearOrdnerRueckenSchmal;
        /// <summary>
        /// In these names the digit after L is the spine's column, and Top, Middle and Bottom map
        /// to the OBEN_n, MITTEL_n and FUSS_n keys that PerformPrintJob builds.
        /// </summary>
        private IxvoTia.Wo5.GUITools.OKTextbox L4_Schmal_Bottom;
        private IxvoTia.Wo5.GUITools.OKTextbox L4_Schmal_Middle;
        private IxvoTia.Wo5.GUITools.OKTextbox L4_Schmal_Top;
        private IxvoTia.Wo5.GUITools.OKTextbox L3_Schmal_Bottom;
        private IxvoTia.Wo5.GUITools.OKTextbox L3_Schmal_Middle;
        private IxvoTia.Wo5.GUITools.OKTextbox L3_Schmal_Top;
        private IxvoTia.Wo5.GUITools.OKTextbox L2_Schmal_Bottom;
        private IxvoTia.Wo5.GUITools.OKTextbox L2_Schmal_Middle;
        private IxvoTia.Wo5.GUITools.OKTextbox L2_Schmal_Top;
        private IxvoTia.Wo5.GUITools.OKTextbox L1_Schmal_Bottom;
        private IxvoTia.Wo5.GUITools.OKTextbox L1_Schmal_Middle;
        private IxvoTia.Wo5.GUITools.OKTextbox L1_Schmal_Top;
        private IxvoTia.Wo5.GUITools.OKTextbox L7_Schmal_Bottom;
        private IxvoTia.Wo5.GUITools.OKTextbox L7_Schmal_Middle;
        private IxvoTia.Wo5.GUITools.OKTextbox L7_Schmal_Top;
        private IxvoTia.Wo5.GUITools.OKTextbox L6_Schmal_Bottom;
        private IxvoTia.Wo5.GUITools.OKTextbox L6_Schmal_Middle;
        private IxvoTia.Wo5.GUITools.OKTextbox L6_Schmal_Top;
        private IxvoTia.Wo5.GUITools.OKTextbox L5_Schmal_Bottom;
        private IxvoTia.Wo5.GUITools.OKTextbox L5_Schmal_Middle;
        private IxvoTia.Wo5.GUITools.OKTextbox L5_Schmal_Top;
        /// <summary>
        /// Holds the 12 wide text boxes in four columns, plus its own copy and clear buttons. It
        /// also starts hidden.
        /// </summary>
        private IxvoTia.Wo5.GUITools.OKPanel PanelOrdnerRueckenBreit;
        private IxvoTia.Wo5.GUITools.OKButton BtnVonErstemOrdnerRueckenBreit;
        private IxvoTia.Wo5.GUITools.OKButton BtnClearOrdnerRueckenBreit;
        /// <summary>
        /// The wide fields follow the same naming as the narrow ones, with n running only from 1 to
        /// 4.
        /// </summary>
        private IxvoTia.Wo5.GUITools.OKTextbox L4_Breit_Bottom;
        private IxvoTia.Wo5.GUITools.OKTextbox L4_Breit_Middle;
        private IxvoTia.Wo5.GUITools.OKTextbox L4_Breit_Top;
        private IxvoTia.Wo5.GUITools.OKTextbox L3_Breit_Bottom;
        private IxvoTia.Wo5.GUITools.OKTextbox L3_Breit_Middle;
        private IxvoTia.Wo5.GUITools.OKTextbox L3_Breit_Top;
        private IxvoTia.Wo5.GUITools.OKTextbox L2_Breit_Bottom;
        private IxvoTia.Wo5.GUITools.OKTextbox L2_Breit_Middle;
        private IxvoTia.Wo5.GUITools.OKTextbox L2_Breit_Top;
        private IxvoTia.Wo5.GUITools.OKTextbox L1_Breit_Bottom;
        private IxvoTia.Wo5.GUITools.OKTextbox L1_Breit_Middle;
        private IxvoTia.Wo5.GUITools.OKTextbox L1_Breit_Top;
        #endregion

        #region "Private Eigenschaften"

        /// <summary>
        /// Pluginfarbschema für aktuelleste Farbgebung aus dem lokalen Programmeinstellungsarchiv.
        /// </summary>
        PluginColorStyle PCS;
      


		#endregion

		#region "Öffentliche Konstruktoren"

		/// <summary>
		/// Konstruktor.
		/// </summary>
        public OrdnerRuecken()
        {
            // For the WinForms Designer
            this.SuspendLayout();
            // InitializeComponent sets AutoScaleMode to Inherit. The two lines after it switch the
            // form to DPI scaling at 96 dpi, so they must stay after this call.
            InitializeComponent();
            // With DPI scaling the designer sizes are scaled by the screen dpi divided by 96. At
            // 96 dpi a 107 by 56 narrow box keeps its size, and at 144 dpi it grows by 1.5 to
            // about 160 by 84.
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;

            // ResumeLayout(false) lets the layout run later rather than now.
            this.ResumeLayout(false);



            // The handlers for both formats are always attached, even though only one panel is
            // shown.
            this.BtnClearOrdnerRueckenBreit.Click += new EventHandler(BtnClearOrdnerRueckenBreit_Click);
            // Each handler is attached once, here. Attaching it again anywhere else would run it
            // twice per click.
            this.BtnVonErstemOrdnerRueckenBreit.Click += new EventHandler(BtnVonErstemOrdnerRueckenBreit_Click);
            this.BtnClearOrdnerRueckenSchmal.Click += new EventHandler(BtnClearOrdnerRueckenSchmal_Click);
            this.BtnVonErstemOrdnerRueckenSchmal.Click += new EventHandler(BtnVonErstemOrdnerRueckenSchmal_Click);


            // Enter or Tab in the last field of each format moves on to the print button, so a
            // full pass through the fields ends on printing.
            this.L7_Schmal_Bottom.NextTabControl = this.OkButtonPrint;
            this.L4_Breit_Bottom.NextTabControl = this.OkButtonPrint;
            
        }

        /// <summary>
        /// Besondere Einstellungen für die Maske.
        /// </summary>
        protected override void CustomSettings()
        {
            // The base call comes first, so any panel colors it sets are replaced by the
            // assignments below.
            base.CustomSettings();

            #region "Style aus aktuelle Pluginfarbe erstellen."

            // PCS must exist before the ActiveStyle calls below. It is built from the current
            // plugin color and released in Dispose.
            this.PCS = new PluginColorStyle(this.PluginColor);
            
            // Both format panels and the content panel get the same solid color, so the hidden
            // panel matches if it is ever shown.
            this.PanelOrdnerRueckenBreit.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            // With the Solid color style, Color1 alone gives the panel's fill.
            this.PanelOrdnerRueckenBreit.StateCommon.Color1 = Wo5Colors.HeaderGroupForMaskColorActive;

            this.PanelOrdnerRueckenSchmal.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            this.PanelOrdnerRueckenSchmal.StateCommon.Color1 = Wo5Colors.HeaderGroupForMaskColorActive;

            
            // The content panel behind both format panels gets the same color, so no edge of a
            // different color shows around the docked panel.
            this.OkPanelContent.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            this.OkPanelContent.StateCommon.Color1 = Wo5Colors.HeaderGroupForMaskColorActive;


            // Every text box of both formats is styled, 21 narrow and 12 wide, whichever format is
            // active.
            StyleHelper.ActiveStyle(this.L1_Schmal_Top, PCS);
            // A text box added to the form also needs a call here, its own key in PerformPrintJob,
            // and lines in the clear and copy handlers of its format.
            StyleHelper.ActiveStyle(this.L2_Schmal_Top, PCS);
            StyleHelper.ActiveStyle(this.L3_Schmal_Top, PCS);
            StyleHelper.ActiveStyle(this.L4_Schmal_Top, PCS);
            StyleHelper.ActiveStyle(this.L5_Schmal_Top, PCS);
            StyleHelper.ActiveStyle(this.L6_Schmal_Top, PCS);
            StyleHelper.ActiveStyle(this.L7_Schmal_Top, PCS);


            StyleHelper.ActiveStyle(this.L1_Schmal_Middle, PCS);
            StyleHelper.ActiveStyle(this.L2_Schmal_Middle, PCS);
            StyleHelper.ActiveStyle(this.L3_Schmal_Middle, PCS);
            StyleHelper.ActiveStyle(this.L4_Schmal_Middle, PCS);
            StyleHelper.ActiveStyle(this.L5_Schmal_Middle, PCS);
            StyleHelper.ActiveStyle(this.L6_Schmal_Middle, PCS);
            StyleHelper.ActiveStyle(this.L7_Schmal_Middle, PCS);


            StyleHelper.ActiveStyle(this.L1_Schmal_Bottom, PCS);
            StyleHelper.ActiveStyle(this.L2_Schmal_Bottom, PCS);
            StyleHelper.ActiveStyle(this.L3_Schmal_Bottom, PCS);
            StyleHelper.ActiveStyle(this.L4_Schmal_Bottom, PCS);
            StyleHelper.ActiveStyle(this.L5_Schmal_Bottom, PCS);
            StyleHelper.ActiveStyle(this.L6_Schmal_Bottom, PCS);
            StyleHelper.ActiveStyle(this.L7_Schmal_Bottom, PCS);

            // The wide rows below style 4 boxes each, against 7 for each narrow row above.
            StyleHelper.ActiveStyle(this.L1_Breit_Top, PCS);
            StyleHelper.ActiveStyle(this.L2_Breit_Top, PCS);
            StyleHelper.ActiveStyle(this.L3_Breit_Top, PCS);
            StyleHelper.ActiveStyle(this.L4_Breit_Top, PCS);

            StyleHelper.ActiveStyle(this.L1_Breit_Middle, PCS);
            StyleHelper.ActiveStyle(this.L2_Breit_Middle, PCS);
            StyleHelper.ActiveStyle(this.L3_Breit_Middle, PCS);
            StyleHelper.ActiveStyle(this.L4_Breit_Middle, PCS);

            StyleHelper.ActiveStyle(this.L1_Breit_Bottom, PCS);
            StyleHelper.ActiveStyle(this.L2_Breit_Bottom, PCS);
            StyleHelper.ActiveStyle(this.L3_Breit_Bottom, PCS);
            StyleHelper.ActiveStyle(this.L4_Breit_Bottom, PCS);
            #endregion
        }

        /// <summary>
        /// Focus is set here rather than during initialization. A control can only take focus once
        /// it is visible, and before the form is shown CanFocus is false.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            //---------
            // Fokus im Ersteingabefeld
            //---------
            this.FocusFirstNeededControl(String.Empty);

            // The base runs after the focus is set, so the Shown handling it does sees the first
            // field already focused.
            base.OnShown(e);
        }

        /// <summary>
        /// This fills the side button bar. OkPanelButtonBar is the 110 pixel wide panel set up in
        /// InitializeComponent.
        /// </summary>
        protected override void InitializeNavigation()
        {
            // The array gives the button bar slots in order. The two null entries leave the middle
            // slots empty, with OK first and Print fourth.
            base.InitializeNavigation(this.OkPanelButtonBar, new Control[] { this.OkButtonOK, null, null, this.OkButtonPrint });
            // These tab indexes order the two buttons in the bar, OK before Print.
            this.OkButtonOK.TabIndex = 0;
            this.OkButtonPrint.TabIndex = 1;
            // The OK command is relabeled "Schließen" because this window only prints and saves
            // nothing.
            this.CmdOk.Text = "Schließen";

        }

        /// <summary>
        /// The visible panel is chosen here. Without this override both format panels would stay
        /// hidden.
        /// </summary>
        protected override void HandleConfigIdFsOnInitialization()
        {
            // ConfigId is read only after the base call.
            base.HandleConfigIdFsOnInitialization();

            // ConfigId holds the id from one of the two menu attributes on this class. Only the
            // matching panel is docked, shown and brought to the front. Any other id leaves both
            // panels hidden, since the designer sets Visible to false for both.
            switch (this.ConfigId)
            {
                // The switch compares strings exactly, including case. The labels must match the
                // ids in the menu attributes, so an id such as "ordnerrueckbreit" would show
                // neither panel.
                case "OrdnerRueckBreit":

                    // Fill docking replaces the designer location and size, so the panel takes the
                    // whole content area.
                    this.PanelOrdnerRueckenBreit.Dock = DockStyle.Fill;

                    this.PanelOrdnerRueckenBreit.Visible = true;
                    // BringToFront puts the panel on top of the z-order in OkPanelContent, so
                    // nothing else in the content panel draws over it.
                    this.PanelOrdnerRueckenBreit.BringToFront();

                    break;
                case "OrdnerRueckSchmal":

                    // Fill docking replaces the designer location of (29, 86) and size of 861 by
                    // 528 for the narrow panel as well.
                    this.PanelOrdnerRueckenSchmal.Dock = DockStyle.Fill;

                    this.PanelOrdnerRueckenSchmal.Visible = true;
                    this.PanelOrdnerRueckenSchmal.BringToFront();

                    break;
            }

        }



        /// <summary>
        /// Fokus auf das erste Eingabefeld des aktuellen Formats setzen.
        /// </summary>
        private void FocusFirstNeededControl(string PageName )
        {
            // CFocus stays null unless the chosen branch finds a control that can take focus.
            System.Windows.Forms.Control CFocus = null;
            
            

            // The narrow case is matched explicitly and every other id falls to the wide fields.
            // This differs from printing, where the narrow format is the fallback.
            switch (this.ConfigId)
            {
                case "OrdnerRueckSchmal":

                    // Focus goes only to a control that can take it at this moment. If CanFocus is
                    // false, or the translator returns null, no control is focused.
                    if (this.L1_Schmal_Top.CanFocus) CFocus = GUIHelpers.TabControlTranslator(this.L1_Schmal_Top);

                    break;

                default:

                    // An id that matches neither format also lands here. The wide panel is still
                    // hidden in that case, so CanFocus is false and no field gets focus.
                    if (this.L1_Breit_Top.CanFocus) CFocus = GUIHelpers.TabControlTranslator(this.L1_Breit_Top);

                    break;
            }

            // The null check covers both the CanFocus test and a null result from
            // TabControlTranslator.
            if (CFocus != null) CFocus.Focus();
        }

        #endregion


        #region "Drucken"


        protected override void CmdPrint_Execute(object sender, EventArgs e)
        {
                     
            // Both switch branches overwrite this start value, so it never reaches Print.
            string PrintDataSource = string .Empty ;


            // The data source name picks the layout for the format. Anything but the wide ConfigId
            // falls back to "schmale Ordner".
            switch (this.ConfigId)
            {
                // These two strings are the only data source names this form passes to Print.
                case "OrdnerRueckBreit":
                    PrintDataSource = "breite Ordner";
                    break ;
                default:
                    PrintDataSource = "schmale Ordner";
                    break;
            }

            // This prints straight to the first target without asking the user and without a
            // preview.
            this.Print(this.PrintOwner, PrintDataSource, PrintJob.Targets.PrintFirstTargetDoNotAsk, PrintJob.Types.PrintDirect, true);
        }

        /// <summary>
        /// PA passes through to the base unchanged. PJ only gains one extra setting, and the spine
        /// texts travel inside that setting.
        /// </summary>
        protected override KitPrintJobResult PerformPrintJob(IPrintAdapter PA, PrintJob PJ, FastSerializableDataSet Data)
        { 
        
           // The dictionary is rebuilt on every print. Keys follow OBEN_n, MITTEL_n and FUSS_n for
           // top, middle and bottom, with n from 1 to 4 for the wide format and 1 to 7 for the
           // narrow one, so 12 or 21 entries. Add throws on a duplicate key, so each key may
           // appear only once per branch.
           Dictionary<String,object> NewData = new Dictionary<String,object> ();

            // Any ConfigId other than "OrdnerRueckBreit" sends the seven narrow spines, matching
            // the data source chosen in CmdPrint_Execute.
            switch (this.ConfigId)
            {
                // For example, if L2_Breit_Middle holds the two lines "Rechnungen" and "Eingang",
                // MITTEL_2 carries both lines with the break between them. Keys for spines 5 to 7
                // are absent in this branch.
                case "OrdnerRueckBreit":

                    // Texts are taken as they stand in the boxes, including line breaks from the
                    // multiline fields. An empty box gives an empty string.
                    NewData.Add("OBEN_1", this.L1_Breit_Top.Text);
                    NewData.Add("MITTEL_1", this.L1_Breit_Middle.Text);
                    NewData.Add("FUSS_1", this.L1_Breit_Bottom.Text);

                    NewData.Add("OBEN_2", this.L2_Breit_Top.Text);
                    NewData.Add("MITTEL_2", this.L2_Breit_Middle.Text);
                    NewData.Add("FUSS_2", this.L2_Breit_Bottom.Text);

                    NewData.Add("OBEN_3", this.L3_Breit_Top.Text);
                    NewData.Add("MITTEL_3", this.L3_Breit_Middle.Text);
                    NewData.Add("FUSS_3", this.L3_Breit_Bottom.Text);

                    NewData.Add("OBEN_4", this.L4_Breit_Top.Text);
                    NewData.Add("MITTEL_4", this.L4_Breit_Middle.Text);
                    NewData.Add("FUSS_4", this.L4_Breit_Bottom.Text);

                    break;

                default:

                    // An id that is neither wide nor narrow also builds these 21 keys, in the same
                    // order as the narrow fields.
                    NewData.Add("OBEN_1", this.L1_Schmal_Top.Text);
                    NewData.Add("MITTEL_1", this.L1_Schmal_Middle.Text);
                    NewData.Add("FUSS_1", this.L1_Schmal_Bottom.Text);

                    NewData.Add("OBEN_2", this.L2_Schmal_Top.Text);
                    NewData.Add("MITTEL_2", this.L2_Schmal_Middle.Text);
                    NewData.Add("FUSS_2", this.L2_Schmal_Bottom.Text);

                    NewData.Add("OBEN_3", this.L3_Schmal_Top.Text);
                    NewData.Add("MITTEL_3", this.L3_Schmal_Middle.Text);
                    NewData.Add("FUSS_3", this.L3_Schmal_Bottom.Text);

                    NewData.Add("OBEN_4", this.L4_Schmal_Top.Text);
                    NewData.Add("MITTEL_4", this.L4_Schmal_Middle.Text);
                    NewData.Add("FUSS_4", this.L4_Schmal_Bottom.Text);

                    NewData.Add("OBEN_5", this.L5_Schmal_Top.Text);
                    NewData.Add("MITTEL_5", this.L5_Schmal_Middle.Text);
                    NewData.Add("FUSS_5", this.L5_Schmal_Bottom.Text);

                    NewData.Add("OBEN_6", this.L6_Schmal_Top.Text);
                    NewData.Add("MITTEL_6", this.L6_Schmal_Middle.Text);
                    NewData.Add("FUSS_6", this.L6_Schmal_Bottom.Text);

                    NewData.Add("OBEN_7", this.L7_Schmal_Top.Text);
                    NewData.Add("MITTEL_7", this.L7_Schmal_Middle.Text);
                    NewData.Add("FUSS_7", this.L7_Schmal_Bottom.Text);

                    break;
            }

            // The typed spine texts reach the report only through this extra setting under the key
            // "Dokument.Spezialdaten", not through the data set, so the report has to read them
            // from here.
            PJ.ExtraSettings["Dokument.Spezialdaten"] = NewData;

            // The caller's Data is not passed on. A placeholder set with one table "Leer" holding
            // a single row with an empty column is handed to the base instead, so the job still
            // gets a data source with exactly one row.
            using (FastSerializableDataSet DummyData = new FastSerializableDataSet("Dummy"))
            {
                // The table and column are both named "Leer".
                DataTable DummyTable = new DataTable("Leer");
                // Columns.Add with only a name creates a column of type string.
                DummyTable.Columns.Add("Leer");
                // LoadDataRow with true accepts the row at once, so the placeholder table has no
                // pending changes.
                DummyTable.LoadDataRow(new object[] { string.Empty }, true);
                // This is the only table in the placeholder set.
                DummyData.Tables.Add(DummyTable);


                // Returning inside the using block disposes DummyData only after the base print
                // job has returned.
                return base.PerformPrintJob(PA, PJ, DummyData);

            }
            

        }




        #endregion



        /// <summary>
        /// Only the 12 wide fields are cleared. The narrow panel keeps its texts.
        /// </summary>
        private void BtnClearOrdnerRueckenBreit_Click(object sender, EventArgs e)
        {
            // Assigning null empties the boxes. Because PerformPrintJob reads Text, a cleared
            // spine prints as empty.
            this.L1_Breit_Top.Text = null;
            this.L1_Breit_Middle.Text = null;
            this.L1_Breit_Bottom.Text = null;
            this.L2_Breit_Top.Text = null;
            this.L2_Breit_Middle.Text = null;
            this.L2_Breit_Bottom.Text = null;
            this.L3_Breit_Top.Text = null;
            this.L3_Breit_Middle.Text = null;
            this.L3_Breit_Bottom.Text = null;
            this.L4_Breit_Top.Text = null;
            this.L4_Breit_Middle.Text = null;
            this.L4_Breit_Bottom.Text = null;
        }

        /// <summary>
        /// For example, if spine 1 has top "A", an empty middle and bottom "B", then spines 2 to 4
        /// all become "A", empty and "B".
        /// </summary>
        private void BtnVonErstemOrdnerRueckenBreit_Click(object sender, EventArgs e)
        {
            // All fields of spines 2 to 4 are overwritten with spine 1, including any text already
            // there. Spine 1 itself stays unchanged.
            this.L2_Breit_Top.Text = this.L1_Breit_Top.Text;
            // The copies run in plain assignment order, and spine 1 is only read, so the order of
            // these lines does not change the result.
            this.L2_Breit_Middle.Text = this.L1_Breit_Middle.Text;
            this.L2_Breit_Bottom.Text = this.L1_Breit_Bottom.Text;
            this.L3_Breit_Top.Text = this.L1_Breit_Top.Text;
            this.L3_Breit_Middle.Text = this.L1_Breit_Middle.Text;
            this.L3_Breit_Bottom.Text = this.L1_Breit_Bottom.Text;
            this.L4_Breit_Top.Text = this.L1_Breit_Top.Text;
            this.L4_Breit_Middle.Text = this.L1_Breit_Middle.Text;
            this.L4_Breit_Bottom.Text = this.L1_Breit_Bottom.Text;
        }

        /// <summary>
        /// This is the narrow counterpart of the wide copy handler. It touches only the narrow
        /// panel.
        /// </summary>
        private void BtnVonErstemOrdnerRueckenSchmal_Click(object sender, EventArgs e)
        {
            // Spines 2 to 7 are overwritten with the three fields of spine 1. Empty fields in
            // spine 1 also clear the matching fields of the other spines.
            this.L2_Schmal_Top.Text = this.L1_Schmal_Top.Text;
            this.L2_Schmal_Middle.Text = this.L1_Schmal_Middle.Text;
            this.L2_Schmal_Bottom.Text = this.L1_Schmal_Bottom.Text;
            this.L3_Schmal_Top.Text = this.L1_Schmal_Top.Text;
            this.L3_Schmal_Middle.Text = this.L1_Schmal_Middle.Text;
            this.L3_Schmal_Bottom.Text = this.L1_Schmal_Bottom.Text;
            this.L4_Schmal_Top.Text = this.L1_Schmal_Top.Text;
            this.L4_Schmal_Middle.Text = this.L1_Schmal_Middle.Text;
            this.L4_Schmal_Bottom.Text = this.L1_Schmal_Bottom.Text;
            this.L5_Schmal_Top.Text = this.L1_Schmal_Top.Text;
            this.L5_Schmal_Middle.Text = this.L1_Schmal_Middle.Text;
            this.L5_Schmal_Bottom.Text = this.L1_Schmal_Bottom.Text;
            this.L6_Schmal_Top.Text = this.L1_Schmal_Top.Text;
            this.L6_Schmal_Middle.Text = this.L1_Schmal_Middle.Text;
            this.L6_Schmal_Bottom.Text = this.L1_Schmal_Bottom.Text;
            this.L7_Schmal_Top.Text = this.L1_Schmal_Top.Text;
            this.L7_Schmal_Middle.Text = this.L1_Schmal_Middle.Text;
            this.L7_Schmal_Bottom.Text = this.L1_Schmal_Bottom.Text;
        }

        private void BtnClearOrdnerRueckenSchmal_Click(object sender, EventArgs e)
        {
            // All 21 narrow fields are emptied. The wide panel keeps its contents.
            this.L1_Schmal_Top.Text = null;
            this.L1_Schmal_Middle.Text = null;
            this.L1_Schmal_Bottom.Text = null;

            this.L2_Schmal_Top.Text = null;
            this.L2_Schmal_Middle.Text = null;
            this.L2_Schmal_Bottom.Text = null;

            this.L3_Schmal_Top.Text = null;
            this.L3_Schmal_Middle.Text = null;
            this.L3_Schmal_Bottom.Text = null;


            this.L4_Schmal_Top.Text = null;
            this.L4_Schmal_Middle.Text = null;
            this.L4_Schmal_Bottom.Text = null;


            this.L5_Schmal_Top.Text = null;
            this.L5_Schmal_Middle.Text = null;
            this.L5_Schmal_Bottom.Text = null;


            this.L6_Schmal_Top.Text = null;
            this.L6_Schmal_Middle.Text = null;
            this.L6_Schmal_Bottom.Text = null;


            this.L7_Schmal_Top.Text = null;
            this.L7_Schmal_Middle.Text = null;
            this.L7_Schmal_Bottom.Text = null;
        }



        /// <summary>
        /// Managed resources are released only when disposing is true. A call with false skips
        /// straight to the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if ((components != null))
                {
                    // Disposing the container also disposes every component that was added to it.
                    components.Dispose();
                }
                // PCS is set to null after disposal, so a second Dispose call does not release it
                // again.
                if (!(PCS == null))
                {
                    PCS.Dispose();
                    PCS = null;
                }
            }
            // The base is disposed last, after the components container and the color style it
            // does not own.
            base.Dispose(disposing);
        }
        /// <summary>
        /// Creates all 33 text boxes and 4 buttons and places them in their panels. Both panels
        /// start hidden. Narrow columns start at x = 53 and step about 113 pixels (107 wide plus a
        /// gap), ending at 732. Wide columns start at 172 and step 128 pixels (122 plus 6), ending
        /// at 556. Tab indexes run column by column, top, middle, bottom: 0 to 20 in the narrow
        /// panel with the buttons at 21 and 22, and 0 to 11 in the wide panel with the buttons at
        /// 12 and 13. Every box is multiline, centered, and moves on with Enter.
        /// </summary>
        private void InitializeComponent()
        {
            this.PanelOrdnerRueckenSchmal = new IxvoTia.Wo5.GUITools.OKPanel();
            this.L7_Schmal_Bottom = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L7_Schmal_Middle = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L7_Schmal_Top = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L6_Schmal_Bottom = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L6_Schmal_Middle = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L6_Schmal_Top = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L5_Schmal_Bottom = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L5_Schmal_Middle = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L5_Schmal_Top = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.BtnVonErstemOrdnerRueckenSchmal = new IxvoTia.Wo5.GUITools.OKButton();
            this.BtnClearOrdnerRueckenSchmal = new IxvoTia.Wo5.GUITools.OKButton();
            this.L4_Schmal_Bottom = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L4_Schmal_Middle = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L4_Schmal_Top = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L3_Schmal_Bottom = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L3_Schmal_Middle = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L3_Schmal_Top = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L2_Schmal_Bottom = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L2_Schmal_Middle = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L2_Schmal_Top = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L1_Schmal_Bottom = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L1_Schmal_Middle = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L1_Schmal_Top = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.PanelOrdnerRueckenBreit = new IxvoTia.Wo5.GUITools.OKPanel();
            this.BtnVonErstemOrdnerRueckenBreit = new IxvoTia.Wo5.GUITools.OKButton();
            this.BtnClearOrdnerRueckenBreit = new IxvoTia.Wo5.GUITools.OKButton();
            this.L4_Breit_Bottom = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L4_Breit_Middle = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L4_Breit_Top = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L3_Breit_Bottom = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L3_Breit_Middle = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L3_Breit_Top = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L2_Breit_Bottom = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L2_Breit_Middle = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L2_Breit_Top = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L1_Breit_Bottom = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L1_Breit_Middle = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.L1_Breit_Top = new IxvoTia.Wo5.GUITools.OKTextbox();
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).BeginInit();
            this.OkNavigatorContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelContent)).BeginInit();
            this.OkPanelContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).BeginInit();
            this.OkHeaderGroupMain.Panel.SuspendLayout();
            this.OkHeaderGroupMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).BeginInit();
            this.OkPanelButtonBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelOrdnerRueckenSchmal)).BeginInit();
            this.PanelOrdnerRueckenSchmal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelOrdnerRueckenBreit)).BeginInit();
            this.PanelOrdnerRueckenBreit.SuspendLayout();
            this.SuspendLayout();
            // 
            // OkNavigatorContent
            // 
            this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
            this.OkNavigatorContent.Bar.ItemMinimumSize = new System.Drawing.Size(20, 33);
            this.OkNavigatorContent.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.SquareEqualSmall;
            this.OkNavigatorContent.Bar.TabStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.Dock;
            this.OkNavigatorContent.Button.ButtonDisplayLogic = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
            this.OkNavigatorContent.Button.CloseButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
            this.OkNavigatorContent.Button.CloseButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Hide;
            this.OkNavigatorContent.Group.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.TabHighProfile;
            this.OkNavigatorContent.Group.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.TabHighProfile;
            this.OkNavigatorContent.Size = new System.Drawing.Size(893, 643);
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top;
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.Width = 1;
            // 
            // OkNavigatorControllerContent
            // 
            this.OkNavigatorControllerContent.Location = new System.Drawing.Point(0, 643);
            this.OkNavigatorControllerContent.Size = new System.Drawing.Size(893, 0);
            // 
            // OkPanelContent
            // 
            this.OkPanelContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.OkPanelContent.Controls.Add(this.PanelOrdnerRueckenSchmal);
            this.OkPanelContent.Controls.Add(this.PanelOrdnerRueckenBreit);
            this.OkPanelContent.Location = new System.Drawing.Point(0, 0);
            this.OkPanelContent.Padding = new System.Windows.Forms.Padding(10);
            this.OkPanelContent.Size = new System.Drawing.Size(893, 643);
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
            // PanelOrdnerRueckenSchmal
            // 
            this.PanelOrdnerRueckenSchmal.Controls.Add(this.L7_Schmal_Bottom);
            this.PanelOrdnerRueckenSchmal.Controls.Add(this.L7_Schmal_Middle);
            this.PanelOrdnerRueckenSchmal.Controls.Add(this.L7_Schmal_Top);
            this.PanelOrdnerRueckenSchmal.Controls.Add(this.L6_Schmal_Bottom);
            this.PanelOrdnerRueckenSchmal.Controls.Add(this.L6_Schmal_Middle);
            this.PanelOrdnerRueckenSchmal.Controls.Add(this.L6_Schmal_Top);
            this.PanelOrdnerRueckenSchmal.Controls.Add(this.L5_Schmal_Bottom);
            this.PanelOrdnerRueckenSchmal.Controls.Add(this.L5_Schmal_Middle);
            this.PanelOrdnerRueckenSchmal.Controls.Add(this.L5_Schmal_Top);
            this.PanelOrdnerRueckenSchmal.Controls.Add(this.BtnVonErstemOrdnerRueckenSchmal);
            this.PanelOrdnerRueckenSchmal.Controls.Add(this.BtnClearOrdnerRueckenSchmal);
            this.PanelOrdnerRueckenSchmal.Controls.Add(this.L4_Schmal_Bottom);
            this.PanelOrdnerRueckenSchmal.Controls.Add(this.L4_Schmal_Middle);
            this.PanelOrdnerRueckenSchmal.Controls.Add(this.L4_Schmal_Top);
            this.PanelOrdnerRueckenSchmal.Controls.Add(this.L3_Schmal_Bottom);
            this.PanelOrdnerRueckenSchmal.Controls.Add(this.L3_Schmal_Middle);
            this.PanelOrdnerRueckenSchmal.Controls.Add(this.L3_Schmal_Top);
            this.PanelOrdnerRueckenSchmal.Controls.Add(this.L2_Schmal_Bottom);
            this.PanelOrdnerRueckenSchmal.Controls.Add(this.L2_Schmal_Middle);
            this.PanelOrdnerRueckenSchmal.Controls.Add(this.L2_Schmal_Top);
            this.PanelOrdnerRueckenSchmal.Controls.Add(this.L1_Schmal_Bottom);
            this.PanelOrdnerRueckenSchmal.Controls.Add(this.L1_Schmal_Middle);
            this.PanelOrdnerRueckenSchmal.Controls.Add(this.L1_Schmal_Top);
            this.PanelOrdnerRueckenSchmal.Location = new System.Drawing.Point(29, 86);
            this.PanelOrdnerRueckenSchmal.Name = "PanelOrdnerRueckenSchmal";
            this.PanelOrdnerRueckenSchmal.Size = new System.Drawing.Size(861, 528);
            this.PanelOrdnerRueckenSchmal.TabIndex = 1;
            this.PanelOrdnerRueckenSchmal.Visible = false;
            // 
            // L7_Schmal_Bottom
            // 
            this.L7_Schmal_Bottom.Chars_Allowed = "";
            this.L7_Schmal_Bottom.Location = new System.Drawing.Point(732, 403);
            this.L7_Schmal_Bottom.MarkTextOnEnter = true;
            this.L7_Schmal_Bottom.Multiline = true;
            this.L7_Schmal_Bottom.Name = "L7_Schmal_Bottom";
            this.L7_Schmal_Bottom.ProvidedInfo = "";
            this.L7_Schmal_Bottom.Size = new System.Drawing.Size(107, 56);
            this.L7_Schmal_Bottom.StateCommon.Content.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L7_Schmal_Bottom.TabIndex = 20;
            this.L7_Schmal_Bottom.TabOnEnterKey = true;
            this.L7_Schmal_Bottom.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L7_Schmal_Middle
            // 
            this.L7_Schmal_Middle.Chars_Allowed = "";
            this.L7_Schmal_Middle.Location = new System.Drawing.Point(732, 156);
            this.L7_Schmal_Middle.MarkTextOnEnter = true;
            this.L7_Schmal_Middle.Multiline = true;
            this.L7_Schmal_Middle.Name = "L7_Schmal_Middle";
            this.L7_Schmal_Middle.ProvidedInfo = "";
            this.L7_Schmal_Middle.Size = new System.Drawing.Size(107, 241);
            this.L7_Schmal_Middle.StateCommon.Content.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L7_Schmal_Middle.TabIndex = 19;
            this.L7_Schmal_Middle.TabOnEnterKey = true;
            this.L7_Schmal_Middle.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L7_Schmal_Top
            // 
            this.L7_Schmal_Top.Chars_Allowed = "";
            this.L7_Schmal_Top.Location = new System.Drawing.Point(732, 94);
            this.L7_Schmal_Top.MarkTextOnEnter = true;
            this.L7_Schmal_Top.Multiline = true;
            this.L7_Schmal_Top.Name = "L7_Schmal_Top";
            this.L7_Schmal_Top.ProvidedInfo = "";
            this.L7_Schmal_Top.Size = new System.Drawing.Size(107, 56);
            this.L7_Schmal_Top.StateCommon.Content.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L7_Schmal_Top.TabIndex = 18;
            this.L7_Schmal_Top.TabOnEnterKey = true;
            this.L7_Schmal_Top.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L6_Schmal_Bottom
            // 
            this.L6_Schmal_Bottom.Chars_Allowed = "";
            this.L6_Schmal_Bottom.Location = new System.Drawing.Point(619, 403);
            this.L6_Schmal_Bottom.MarkTextOnEnter = true;
            this.L6_Schmal_Bottom.Multiline = true;
            this.L6_Schmal_Bottom.Name = "L6_Schmal_Bottom";
            this.L6_Schmal_Bottom.ProvidedInfo = "";
            this.L6_Schmal_Bottom.Size = new System.Drawing.Size(107, 56);
            this.L6_Schmal_Bottom.StateCommon.Content.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L6_Schmal_Bottom.TabIndex = 17;
            this.L6_Schmal_Bottom.TabOnEnterKey = true;
            this.L6_Schmal_Bottom.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L6_Schmal_Middle
            // 
            this.L6_Schmal_Middle.Chars_Allowed = "";
            this.L6_Schmal_Middle.Location = new System.Drawing.Point(619, 156);
            this.L6_Schmal_Middle.MarkTextOnEnter = true;
            this.L6_Schmal_Middle.Multiline = true;
            this.L6_Schmal_Middle.Name = "L6_Schmal_Middle";
            this.L6_Schmal_Middle.ProvidedInfo = "";
            this.L6_Schmal_Middle.Size = new System.Drawing.Size(107, 241);
            this.L6_Schmal_Middle.StateCommon.Content.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L6_Schmal_Middle.TabIndex = 16;
            this.L6_Schmal_Middle.TabOnEnterKey = true;
            this.L6_Schmal_Middle.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L6_Schmal_Top
            // 
            this.L6_Schmal_Top.Chars_Allowed = "";
            this.L6_Schmal_Top.Location = new System.Drawing.Point(619, 94);
            this.L6_Schmal_Top.MarkTextOnEnter = true;
            this.L6_Schmal_Top.Multiline = true;
            this.L6_Schmal_Top.Name = "L6_Schmal_Top";
            this.L6_Schmal_Top.ProvidedInfo = "";
            this.L6_Schmal_Top.Size = new System.Drawing.Size(107, 56);
            this.L6_Schmal_Top.StateCommon.Content.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L6_Schmal_Top.TabIndex = 15;
            this.L6_Schmal_Top.TabOnEnterKey = true;
            this.L6_Schmal_Top.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L5_Schmal_Bottom
            // 
            this.L5_Schmal_Bottom.Chars_Allowed = "";
            this.L5_Schmal_Bottom.Location = new System.Drawing.Point(506, 403);
            this.L5_Schmal_Bottom.MarkTextOnEnter = true;
            this.L5_Schmal_Bottom.Multiline = true;
            this.L5_Schmal_Bottom.Name = "L5_Schmal_Bottom";
            this.L5_Schmal_Bottom.ProvidedInfo = "";
            this.L5_Schmal_Bottom.Size = new System.Drawing.Size(107, 56);
            this.L5_Schmal_Bottom.StateCommon.Content.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L5_Schmal_Bottom.TabIndex = 14;
            this.L5_Schmal_Bottom.TabOnEnterKey = true;
            this.L5_Schmal_Bottom.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L5_Schmal_Middle
            // 
            this.L5_Schmal_Middle.Chars_Allowed = "";
            this.L5_Schmal_Middle.Location = new System.Drawing.Point(506, 156);
            this.L5_Schmal_Middle.MarkTextOnEnter = true;
            this.L5_Schmal_Middle.Multiline = true;
            this.L5_Schmal_Middle.Name = "L5_Schmal_Middle";
            this.L5_Schmal_Middle.ProvidedInfo = "";
            this.L5_Schmal_Middle.Size = new System.Drawing.Size(107, 241);
            this.L5_Schmal_Middle.StateCommon.Content.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L5_Schmal_Middle.TabIndex = 13;
            this.L5_Schmal_Middle.TabOnEnterKey = true;
            this.L5_Schmal_Middle.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L5_Schmal_Top
            // 
            this.L5_Schmal_Top.Chars_Allowed = "";
            this.L5_Schmal_Top.Location = new System.Drawing.Point(506, 94);
            this.L5_Schmal_Top.MarkTextOnEnter = true;
            this.L5_Schmal_Top.Multiline = true;
            this.L5_Schmal_Top.Name = "L5_Schmal_Top";
            this.L5_Schmal_Top.ProvidedInfo = "";
            this.L5_Schmal_Top.Size = new System.Drawing.Size(107, 56);
            this.L5_Schmal_Top.StateCommon.Content.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L5_Schmal_Top.TabIndex = 12;
            this.L5_Schmal_Top.TabOnEnterKey = true;
            this.L5_Schmal_Top.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // BtnVonErstemOrdnerRueckenSchmal
            // 
            this.BtnVonErstemOrdnerRueckenSchmal.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Alternate;
            this.BtnVonErstemOrdnerRueckenSchmal.Location = new System.Drawing.Point(53, 483);
            this.BtnVonErstemOrdnerRueckenSchmal.Name = "BtnVonErstemOrdnerRueckenSchmal";
            this.BtnVonErstemOrdnerRueckenSchmal.Size = new System.Drawing.Size(221, 28);
            this.BtnVonErstemOrdnerRueckenSchmal.TabIndex = 21;
            this.BtnVonErstemOrdnerRueckenSchmal.Values.Text = "von erstem Ordner übernehmen >>";
            // 
            // BtnClearOrdnerRueckenSchmal
            // 
            this.BtnClearOrdnerRueckenSchmal.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Alternate;
            this.BtnClearOrdnerRueckenSchmal.Location = new System.Drawing.Point(53, 519);
            this.BtnClearOrdnerRueckenSchmal.Name = "BtnClearOrdnerRueckenSchmal";
            this.BtnClearOrdnerRueckenSchmal.Size = new System.Drawing.Size(221, 28);
            this.BtnClearOrdnerRueckenSchmal.TabIndex = 22;
            this.BtnClearOrdnerRueckenSchmal.Values.Text = "&Leeren";
            // 
            // L4_Schmal_Bottom
            // 
            this.L4_Schmal_Bottom.Chars_Allowed = "";
            this.L4_Schmal_Bottom.Location = new System.Drawing.Point(393, 403);
            this.L4_Schmal_Bottom.MarkTextOnEnter = true;
            this.L4_Schmal_Bottom.Multiline = true;
            this.L4_Schmal_Bottom.Name = "L4_Schmal_Bottom";
            this.L4_Schmal_Bottom.ProvidedInfo = "";
            this.L4_Schmal_Bottom.Size = new System.Drawing.Size(107, 56);
            this.L4_Schmal_Bottom.StateCommon.Content.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L4_Schmal_Bottom.TabIndex = 11;
            this.L4_Schmal_Bottom.TabOnEnterKey = true;
            this.L4_Schmal_Bottom.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L4_Schmal_Middle
            // 
            this.L4_Schmal_Middle.Chars_Allowed = "";
            this.L4_Schmal_Middle.Location = new System.Drawing.Point(393, 156);
            this.L4_Schmal_Middle.MarkTextOnEnter = true;
            this.L4_Schmal_Middle.Multiline = true;
            this.L4_Schmal_Middle.Name = "L4_Schmal_Middle";
            this.L4_Schmal_Middle.ProvidedInfo = "";
            this.L4_Schmal_Middle.Size = new System.Drawing.Size(107, 241);
            this.L4_Schmal_Middle.StateCommon.Content.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L4_Schmal_Middle.TabIndex = 10;
            this.L4_Schmal_Middle.TabOnEnterKey = true;
            this.L4_Schmal_Middle.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L4_Schmal_Top
            // 
            this.L4_Schmal_Top.Chars_Allowed = "";
            this.L4_Schmal_Top.Location = new System.Drawing.Point(393, 94);
            this.L4_Schmal_Top.MarkTextOnEnter = true;
            this.L4_Schmal_Top.Multiline = true;
            this.L4_Schmal_Top.Name = "L4_Schmal_Top";
            this.L4_Schmal_Top.ProvidedInfo = "";
            this.L4_Schmal_Top.Size = new System.Drawing.Size(107, 56);
            this.L4_Schmal_Top.StateCommon.Content.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L4_Schmal_Top.TabIndex = 9;
            this.L4_Schmal_Top.TabOnEnterKey = true;
            this.L4_Schmal_Top.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L3_Schmal_Bottom
            // 
            this.L3_Schmal_Bottom.Chars_Allowed = "";
            this.L3_Schmal_Bottom.Location = new System.Drawing.Point(280, 403);
            this.L3_Schmal_Bottom.MarkTextOnEnter = true;
            this.L3_Schmal_Bottom.Multiline = true;
            this.L3_Schmal_Bottom.Name = "L3_Schmal_Bottom";
            this.L3_Schmal_Bottom.ProvidedInfo = "";
            this.L3_Schmal_Bottom.Size = new System.Drawing.Size(107, 56);
            this.L3_Schmal_Bottom.StateCommon.Content.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L3_Schmal_Bottom.TabIndex = 8;
            this.L3_Schmal_Bottom.TabOnEnterKey = true;
            this.L3_Schmal_Bottom.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L3_Schmal_Middle
            // 
            this.L3_Schmal_Middle.Chars_Allowed = "";
            this.L3_Schmal_Middle.Location = new System.Drawing.Point(280, 156);
            this.L3_Schmal_Middle.MarkTextOnEnter = true;
            this.L3_Schmal_Middle.Multiline = true;
            this.L3_Schmal_Middle.Name = "L3_Schmal_Middle";
            this.L3_Schmal_Middle.ProvidedInfo = "";
            this.L3_Schmal_Middle.Size = new System.Drawing.Size(107, 241);
            this.L3_Schmal_Middle.StateCommon.Content.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L3_Schmal_Middle.TabIndex = 7;
            this.L3_Schmal_Middle.TabOnEnterKey = true;
            this.L3_Schmal_Middle.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L3_Schmal_Top
            // 
            this.L3_Schmal_Top.Chars_Allowed = "";
            this.L3_Schmal_Top.Location = new System.Drawing.Point(280, 94);
            this.L3_Schmal_Top.MarkTextOnEnter = true;
            this.L3_Schmal_Top.Multiline = true;
            this.L3_Schmal_Top.Name = "L3_Schmal_Top";
            this.L3_Schmal_Top.ProvidedInfo = "";
            this.L3_Schmal_Top.Size = new System.Drawing.Size(107, 56);
            this.L3_Schmal_Top.StateCommon.Content.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L3_Schmal_Top.TabIndex = 6;
            this.L3_Schmal_Top.TabOnEnterKey = true;
            this.L3_Schmal_Top.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L2_Schmal_Bottom
            // 
            this.L2_Schmal_Bottom.Chars_Allowed = "";
            this.L2_Schmal_Bottom.Location = new System.Drawing.Point(167, 403);
            this.L2_Schmal_Bottom.MarkTextOnEnter = true;
            this.L2_Schmal_Bottom.Multiline = true;
            this.L2_Schmal_Bottom.Name = "L2_Schmal_Bottom";
            this.L2_Schmal_Bottom.ProvidedInfo = "";
            this.L2_Schmal_Bottom.Size = new System.Drawing.Size(107, 56);
            this.L2_Schmal_Bottom.StateCommon.Content.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L2_Schmal_Bottom.TabIndex = 5;
            this.L2_Schmal_Bottom.TabOnEnterKey = true;
            this.L2_Schmal_Bottom.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L2_Schmal_Middle
            // 
            this.L2_Schmal_Middle.Chars_Allowed = "";
            this.L2_Schmal_Middle.Location = new System.Drawing.Point(167, 156);
            this.L2_Schmal_Middle.MarkTextOnEnter = true;
            this.L2_Schmal_Middle.Multiline = true;
            this.L2_Schmal_Middle.Name = "L2_Schmal_Middle";
            this.L2_Schmal_Middle.ProvidedInfo = "";
            this.L2_Schmal_Middle.Size = new System.Drawing.Size(107, 241);
            this.L2_Schmal_Middle.StateCommon.Content.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L2_Schmal_Middle.TabIndex = 4;
            this.L2_Schmal_Middle.TabOnEnterKey = true;
            this.L2_Schmal_Middle.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L2_Schmal_Top
            // 
            this.L2_Schmal_Top.Chars_Allowed = "";
            this.L2_Schmal_Top.Location = new System.Drawing.Point(167, 94);
            this.L2_Schmal_Top.MarkTextOnEnter = true;
            this.L2_Schmal_Top.Multiline = true;
            this.L2_Schmal_Top.Name = "L2_Schmal_Top";
            this.L2_Schmal_Top.ProvidedInfo = "";
            this.L2_Schmal_Top.Size = new System.Drawing.Size(107, 56);
            this.L2_Schmal_Top.StateCommon.Content.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L2_Schmal_Top.TabIndex = 3;
            this.L2_Schmal_Top.TabOnEnterKey = true;
            this.L2_Schmal_Top.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L1_Schmal_Bottom
            // 
            this.L1_Schmal_Bottom.Chars_Allowed = "";
            this.L1_Schmal_Bottom.Location = new System.Drawing.Point(53, 403);
            this.L1_Schmal_Bottom.MarkTextOnEnter = true;
            this.L1_Schmal_Bottom.Multiline = true;
            this.L1_Schmal_Bottom.Name = "L1_Schmal_Bottom";
            this.L1_Schmal_Bottom.ProvidedInfo = "";
            this.L1_Schmal_Bottom.Size = new System.Drawing.Size(107, 56);
            this.L1_Schmal_Bottom.StateCommon.Content.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L1_Schmal_Bottom.TabIndex = 2;
            this.L1_Schmal_Bottom.TabOnEnterKey = true;
            this.L1_Schmal_Bottom.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L1_Schmal_Middle
            // 
            this.L1_Schmal_Middle.Chars_Allowed = "";
            this.L1_Schmal_Middle.Location = new System.Drawing.Point(53, 156);
            this.L1_Schmal_Middle.MarkTextOnEnter = true;
            this.L1_Schmal_Middle.Multiline = true;
            this.L1_Schmal_Middle.Name = "L1_Schmal_Middle";
            this.L1_Schmal_Middle.ProvidedInfo = "";
            this.L1_Schmal_Middle.Size = new System.Drawing.Size(107, 241);
            this.L1_Schmal_Middle.StateCommon.Content.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L1_Schmal_Middle.TabIndex = 1;
            this.L1_Schmal_Middle.TabOnEnterKey = true;
            this.L1_Schmal_Middle.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L1_Schmal_Top
            // 
            this.L1_Schmal_Top.Chars_Allowed = "";
            this.L1_Schmal_Top.Location = new System.Drawing.Point(53, 94);
            this.L1_Schmal_Top.MarkTextOnEnter = true;
            this.L1_Schmal_Top.Multiline = true;
            this.L1_Schmal_Top.Name = "L1_Schmal_Top";
            this.L1_Schmal_Top.ProvidedInfo = "";
            this.L1_Schmal_Top.Size = new System.Drawing.Size(107, 56);
            this.L1_Schmal_Top.StateCommon.Content.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L1_Schmal_Top.TabIndex = 0;
            this.L1_Schmal_Top.TabOnEnterKey = true;
            this.L1_Schmal_Top.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // PanelOrdnerRueckenBreit
            // 
            this.PanelOrdnerRueckenBreit.Controls.Add(this.BtnVonErstemOrdnerRueckenBreit);
            this.PanelOrdnerRueckenBreit.Controls.Add(this.BtnClearOrdnerRueckenBreit);
            this.PanelOrdnerRueckenBreit.Controls.Add(this.L4_Breit_Bottom);
            this.PanelOrdnerRueckenBreit.Controls.Add(this.L4_Breit_Middle);
            this.PanelOrdnerRueckenBreit.Controls.Add(this.L4_Breit_Top);
            this.PanelOrdnerRueckenBreit.Controls.Add(this.L3_Breit_Bottom);
            this.PanelOrdnerRueckenBreit.Controls.Add(this.L3_Breit_Middle);
            this.PanelOrdnerRueckenBreit.Controls.Add(this.L3_Breit_Top);
            this.PanelOrdnerRueckenBreit.Controls.Add(this.L2_Breit_Bottom);
            this.PanelOrdnerRueckenBreit.Controls.Add(this.L2_Breit_Middle);
            this.PanelOrdnerRueckenBreit.Controls.Add(this.L2_Breit_Top);
            this.PanelOrdnerRueckenBreit.Controls.Add(this.L1_Breit_Bottom);
            this.PanelOrdnerRueckenBreit.Controls.Add(this.L1_Breit_Middle);
            this.PanelOrdnerRueckenBreit.Controls.Add(this.L1_Breit_Top);
            this.PanelOrdnerRueckenBreit.Location = new System.Drawing.Point(61, 37);
            this.PanelOrdnerRueckenBreit.Name = "PanelOrdnerRueckenBreit";
            this.PanelOrdnerRueckenBreit.Size = new System.Drawing.Size(780, 572);
            this.PanelOrdnerRueckenBreit.TabIndex = 2;
            this.PanelOrdnerRueckenBreit.Visible = false;
            // 
            // BtnVonErstemOrdnerRueckenBreit
            // 
            this.BtnVonErstemOrdnerRueckenBreit.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Alternate;
            this.BtnVonErstemOrdnerRueckenBreit.Location = new System.Drawing.Point(172, 373);
            this.BtnVonErstemOrdnerRueckenBreit.Name = "BtnVonErstemOrdnerRueckenBreit";
            this.BtnVonErstemOrdnerRueckenBreit.Size = new System.Drawing.Size(250, 28);
            this.BtnVonErstemOrdnerRueckenBreit.TabIndex = 12;
            this.BtnVonErstemOrdnerRueckenBreit.Values.Text = "von erstem Ordner übernehmen >>";
            // 
            // BtnClearOrdnerRueckenBreit
            // 
            this.BtnClearOrdnerRueckenBreit.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Alternate;
            this.BtnClearOrdnerRueckenBreit.Location = new System.Drawing.Point(172, 407);
            this.BtnClearOrdnerRueckenBreit.Name = "BtnClearOrdnerRueckenBreit";
            this.BtnClearOrdnerRueckenBreit.Size = new System.Drawing.Size(250, 28);
            this.BtnClearOrdnerRueckenBreit.TabIndex = 13;
            this.BtnClearOrdnerRueckenBreit.Values.Text = "&Leeren";
            // 
            // L4_Breit_Bottom
            // 
            this.L4_Breit_Bottom.Chars_Allowed = "";
            this.L4_Breit_Bottom.Location = new System.Drawing.Point(556, 305);
            this.L4_Breit_Bottom.MarkTextOnEnter = true;
            this.L4_Breit_Bottom.Multiline = true;
            this.L4_Breit_Bottom.Name = "L4_Breit_Bottom";
            this.L4_Breit_Bottom.ProvidedInfo = "";
            this.L4_Breit_Bottom.Size = new System.Drawing.Size(122, 62);
            this.L4_Breit_Bottom.StateCommon.Content.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L4_Breit_Bottom.TabIndex = 11;
            this.L4_Breit_Bottom.TabOnEnterKey = true;
            this.L4_Breit_Bottom.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L4_Breit_Middle
            // 
            this.L4_Breit_Middle.Chars_Allowed = "";
            this.L4_Breit_Middle.Location = new System.Drawing.Point(556, 153);
            this.L4_Breit_Middle.MarkTextOnEnter = true;
            this.L4_Breit_Middle.Multiline = true;
            this.L4_Breit_Middle.Name = "L4_Breit_Middle";
            this.L4_Breit_Middle.ProvidedInfo = "";
            this.L4_Breit_Middle.Size = new System.Drawing.Size(122, 146);
            this.L4_Breit_Middle.StateCommon.Content.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L4_Breit_Middle.TabIndex = 10;
            this.L4_Breit_Middle.TabOnEnterKey = true;
            this.L4_Breit_Middle.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L4_Breit_Top
            // 
            this.L4_Breit_Top.Chars_Allowed = "";
            this.L4_Breit_Top.Location = new System.Drawing.Point(556, 97);
            this.L4_Breit_Top.MarkTextOnEnter = true;
            this.L4_Breit_Top.Multiline = true;
            this.L4_Breit_Top.Name = "L4_Breit_Top";
            this.L4_Breit_Top.ProvidedInfo = "";
            this.L4_Breit_Top.Size = new System.Drawing.Size(122, 50);
            this.L4_Breit_Top.StateCommon.Content.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L4_Breit_Top.TabIndex = 9;
            this.L4_Breit_Top.TabOnEnterKey = true;
            this.L4_Breit_Top.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L3_Breit_Bottom
            // 
            this.L3_Breit_Bottom.Chars_Allowed = "";
            this.L3_Breit_Bottom.Location = new System.Drawing.Point(428, 305);
            this.L3_Breit_Bottom.MarkTextOnEnter = true;
            this.L3_Breit_Bottom.Multiline = true;
            this.L3_Breit_Bottom.Name = "L3_Breit_Bottom";
            this.L3_Breit_Bottom.ProvidedInfo = "";
            this.L3_Breit_Bottom.Size = new System.Drawing.Size(122, 62);
            this.L3_Breit_Bottom.StateCommon.Content.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L3_Breit_Bottom.TabIndex = 8;
            this.L3_Breit_Bottom.TabOnEnterKey = true;
            this.L3_Breit_Bottom.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L3_Breit_Middle
            // 
            this.L3_Breit_Middle.Chars_Allowed = "";
            this.L3_Breit_Middle.Location = new System.Drawing.Point(428, 153);
            this.L3_Breit_Middle.MarkTextOnEnter = true;
            this.L3_Breit_Middle.Multiline = true;
            this.L3_Breit_Middle.Name = "L3_Breit_Middle";
            this.L3_Breit_Middle.ProvidedInfo = "";
            this.L3_Breit_Middle.Size = new System.Drawing.Size(122, 146);
            this.L3_Breit_Middle.StateCommon.Content.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L3_Breit_Middle.TabIndex = 7;
            this.L3_Breit_Middle.TabOnEnterKey = true;
            this.L3_Breit_Middle.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L3_Breit_Top
            // 
            this.L3_Breit_Top.Chars_Allowed = "";
            this.L3_Breit_Top.Location = new System.Drawing.Point(428, 97);
            this.L3_Breit_Top.MarkTextOnEnter = true;
            this.L3_Breit_Top.Multiline = true;
            this.L3_Breit_Top.Name = "L3_Breit_Top";
            this.L3_Breit_Top.ProvidedInfo = "";
            this.L3_Breit_Top.Size = new System.Drawing.Size(122, 50);
            this.L3_Breit_Top.StateCommon.Content.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L3_Breit_Top.TabIndex = 6;
            this.L3_Breit_Top.TabOnEnterKey = true;
            this.L3_Breit_Top.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L2_Breit_Bottom
            // 
            this.L2_Breit_Bottom.Chars_Allowed = "";
            this.L2_Breit_Bottom.Location = new System.Drawing.Point(300, 305);
            this.L2_Breit_Bottom.MarkTextOnEnter = true;
            this.L2_Breit_Bottom.Multiline = true;
            this.L2_Breit_Bottom.Name = "L2_Breit_Bottom";
            this.L2_Breit_Bottom.ProvidedInfo = "";
            this.L2_Breit_Bottom.Size = new System.Drawing.Size(122, 62);
            this.L2_Breit_Bottom.StateCommon.Content.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L2_Breit_Bottom.TabIndex = 5;
            this.L2_Breit_Bottom.TabOnEnterKey = true;
            this.L2_Breit_Bottom.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L2_Breit_Middle
            // 
            this.L2_Breit_Middle.Chars_Allowed = "";
            this.L2_Breit_Middle.Location = new System.Drawing.Point(300, 153);
            this.L2_Breit_Middle.MarkTextOnEnter = true;
            this.L2_Breit_Middle.Multiline = true;
            this.L2_Breit_Middle.Name = "L2_Breit_Middle";
            this.L2_Breit_Middle.ProvidedInfo = "";
            this.L2_Breit_Middle.Size = new System.Drawing.Size(122, 146);
            this.L2_Breit_Middle.StateCommon.Content.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L2_Breit_Middle.TabIndex = 4;
            this.L2_Breit_Middle.TabOnEnterKey = true;
            this.L2_Breit_Middle.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L2_Breit_Top
            // 
            this.L2_Breit_Top.Chars_Allowed = "";
            this.L2_Breit_Top.Location = new System.Drawing.Point(300, 97);
            this.L2_Breit_Top.MarkTextOnEnter = true;
            this.L2_Breit_Top.Multiline = true;
            this.L2_Breit_Top.Name = "L2_Breit_Top";
            this.L2_Breit_Top.ProvidedInfo = "";
            this.L2_Breit_Top.Size = new System.Drawing.Size(122, 50);
            this.L2_Breit_Top.StateCommon.Content.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L2_Breit_Top.TabIndex = 3;
            this.L2_Breit_Top.TabOnEnterKey = true;
            this.L2_Breit_Top.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L1_Breit_Bottom
            // 
            this.L1_Breit_Bottom.Chars_Allowed = "";
            this.L1_Breit_Bottom.Location = new System.Drawing.Point(172, 305);
            this.L1_Breit_Bottom.MarkTextOnEnter = true;
            this.L1_Breit_Bottom.Multiline = true;
            this.L1_Breit_Bottom.Name = "L1_Breit_Bottom";
            this.L1_Breit_Bottom.ProvidedInfo = "";
            this.L1_Breit_Bottom.Size = new System.Drawing.Size(122, 62);
            this.L1_Breit_Bottom.StateCommon.Content.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L1_Breit_Bottom.TabIndex = 2;
            this.L1_Breit_Bottom.TabOnEnterKey = true;
            this.L1_Breit_Bottom.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L1_Breit_Middle
            // 
            this.L1_Breit_Middle.Chars_Allowed = "";
            this.L1_Breit_Middle.Location = new System.Drawing.Point(172, 153);
            this.L1_Breit_Middle.MarkTextOnEnter = true;
            this.L1_Breit_Middle.Multiline = true;
            this.L1_Breit_Middle.Name = "L1_Breit_Middle";
            this.L1_Breit_Middle.ProvidedInfo = "";
            this.L1_Breit_Middle.Size = new System.Drawing.Size(122, 146);
            this.L1_Breit_Middle.StateCommon.Content.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L1_Breit_Middle.TabIndex = 1;
            this.L1_Breit_Middle.TabOnEnterKey = true;
            this.L1_Breit_Middle.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // L1_Breit_Top
            // 
            this.L1_Breit_Top.Chars_Allowed = "";
            this.L1_Breit_Top.Location = new System.Drawing.Point(172, 97);
            this.L1_Breit_Top.MarkTextOnEnter = true;
            this.L1_Breit_Top.Multiline = true;
            this.L1_Breit_Top.Name = "L1_Breit_Top";
            this.L1_Breit_Top.ProvidedInfo = "";
            this.L1_Breit_Top.Size = new System.Drawing.Size(122, 50);
            this.L1_Breit_Top.StateCommon.Content.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L1_Breit_Top.TabIndex = 0;
            this.L1_Breit_Top.TabOnEnterKey = true;
            this.L1_Breit_Top.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // OrdnerRuecken
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.CreateTabPagesMenu = false;
            this.MaskViewMode = IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MaskOnlyInputWindow.ViewMode.StandardMask;
            this.Name = "OrdnerRuecken";
            this.Text = "OfficeFreund  -  Mandant: ";
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).EndInit();
            this.OkNavigatorContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelContent)).EndInit();
            this.OkPanelContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).EndInit();
            this.OkHeaderGroupMain.Panel.ResumeLayout(false);
            this.OkHeaderGroupMain.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).EndInit();
            this.OkHeaderGroupMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).EndInit();
            this.OkPanelButtonBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PanelOrdnerRueckenSchmal)).EndInit();
            this.PanelOrdnerRueckenSchmal.ResumeLayout(false);
            this.PanelOrdnerRueckenSchmal.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelOrdnerRueckenBreit)).EndInit();
            this.PanelOrdnerRueckenBreit.ResumeLayout(false);
            this.PanelOrdnerRueckenBreit.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
