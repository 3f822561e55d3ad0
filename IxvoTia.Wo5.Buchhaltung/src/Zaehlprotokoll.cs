/*
 * Shows a modeless window for a cash book's counting protocol and daily closing, working on a
 * DataSet handed in by its owning KassenbuchDiskret window. The public constructor builds and
 * styles the controls and wires the print, lock and forward buttons. The internal constructor runs
 * it first, then applies the colour style, picks the needed tables and columns, and binds
 * TKassenbericht, sorted by date, through BS. Each change of content page calls InitGUI and then
 * links the current day's cash-book positions to the current report row, so the expense grid lists
 * only that report's current, non-deleted expense rows. The relation and the grid's filtered
 * binding source are built once per window and then reused.
 */
using IxvoTia.OfficeKit.GUIBase;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace IxvoTia.Wo5.Buchhaltung
{
	public partial class Zaehlprotokoll : OfficeKit.GUIBase.BaseForms.KitModelessWindow
	{
		#region Properties
		/// <summary>
		/// Colour style passed to the internal constructor; CustomSettings reads it for nearly
		/// every colour it sets, so it must be assigned before that call.
		/// </summary>
		public IxvoTia.OfficeKit.Krypton.Toolkit.PluginColorStyle PCS { get; private set; }

		/// <summary>
		/// Hides the base Owner with a typed view: the getter yields null when the base owner is
		/// not a KassenbuchDiskret, and the private setter stores the value as the base Owner.
		/// </summary>
		public KassenbuchDiskret Owner
		{
			get { return base.Owner as KassenbuchDiskret; }
			private set { base.Owner = value; }
		}
		#endregion

		#region Member variables
		private DataTable ZaehlProtTable;
		private ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();

		private readonly GetTagesabschlussDataHandler GetData;
		private readonly SaveWorkingDataSet4KassenberichtSperrungHandler SaveCurrentKassenBuchChanges;

		private FastSerializableDataSet DS;
		/// <summary>
		/// Date-sorted view of TKassenbericht that BS binds; BS.Current is the report row whose
		/// positions the expense grid shows.
		/// </summary>
		private DataView DV;
		private DataTable TKassenbericht;
		private DataTable TKassenBuch;
		private DataTable TKassenBuchZaehlprotokollZahlungsmittel_FixedChoice;
		private OKBindingSource BS;

		private KassenbuchDetail_RowTypesHelper rth;
		private DataColumn colDatum;
		private DataColumn colLaufendeNummer;
		private DataColumn colDatumSperrung;
		private DataColumn colPersonID;
		private DataColumn colPersonEigenHistID;

		private DateTime InitDatum;
		private int[] _cacheCurrentZahlungsmittelIDs;
		/// <summary>
		/// Relation from TKassenbericht to the detail table, set on first use by
		/// EnsureRelationKassenberichtKassenbuchdetail; once it is non-null, that method neither
		/// rebuilds the relation nor rebinds the grid.
		/// </summary>
		private DataRelation relKBericht2KBPositionen;
		private bool IsInitializedPage3 = false;

		private DataColumn colZaehlAnzahl;
		private object CalcInvokeTicket;
		private object CalcSyncRoot = new object();
		private DateTime? CurrentSelectedDay;
		private TagesabschlussData CurrentData;
		private bool? _isZusatzkassenbuch;
		private int? _EigenHistID;
		private object RefreshInvokeTicket;
		/// <summary>
		/// Static, so a single value is shared by every instance of this window.
		/// </summary>
		private static Zaehlprotokoll.KassenberichtMemento _Memento;
		private StringBuilder sB = new StringBuilder();
		private StringBuilder sBInfo = new StringBuilder();
		#endregion

		#region Controls
		private IContainer components;
		private GUITools.Controls.OKPersistedGlobalSettings PersistedGlobalSettings;
		private OKFormatBox fbSumme;
		private OKButton btClose;
		private OKNavigator OKNavigatorContent;
		private IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage PageKassenbuchInformationen;
		private IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage PageZaehlprotokoll;
		private IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage PageTagesabschluss;
		private OKFormatBox fbTagesdifferenz;
		private OKFormatBox fbKassenanfangsbestand;
		private OKFormatBox fbKassenendbestand;
		private OKGrid DGVAusgabenBetrieblich;
		private OKFormatBox fbKassenbestandKassenbuch;
		private OKLabel lblAbschlussNummer;
		private OKLabel lblVom;
		private OKLabel lblGesperrt;
		private OKDateBox dtGesperrt;
		private OKDateBox dtVom;
		private OKFormatBox txtAbschlussNummer;
		private OKFormatBox fbKassenbuchSoll;
		private OKFormatBox fbKassendifferenz;
		private OKFormatBox fbBar2Kasse;
		private OKFormatBox fbPrivat2Kasse;
		private OKFormatBox fbKasse2Bar;
		private OKFormatBox fbBank2Kasse;
		private OKFormatBox fbKasse2Privat;
		private OKFormatBox fbKasse2Bank;
		private OKFormatBox fbSumBetrieblAusgaben;
		private OKFormatBox fbBarEinnahmen;
		private OKGroup GroupHeader;
		private OKSplitContainer SplitContainerContent;
		private OKGroup GroupContent;
		private OKButton BtnForewardOK;
		private OKCommand cmdPrint;
		private OKSplitButton OkButtonPrintZaehlprotokollSplit;
		private OKDateBox dtInit;
		private OKRichTextBox RtfInfo;
		private OKNavigator OKNavigatorInfos;
		private IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage PageKassenbuchInfos;
		private OKRichTextBox RtfKassenbuchInformationen;
		private OKGroup GroupZaehlprotokoll;
		private OKGrid DGVZaehlprotokoll;
		private OKSplitButton OkButtonPrintTagesberichtSplit;
		private OKRichTextBox RtfZaehlprotokoll;
		private OKGroup GroupAusgaben;
		private OKRichTextBox RtfTagesabschlussOben;
		private OKRichTextBox RtfTagesabschlussUnten;
		private OKButton BtnLockPrevious;
		#endregion


		/// <summary>
		/// Runs the parameterless constructor first, so the designer controls exist before
		/// CustomSettings styles them and before the handlers below are attached.
		/// </summary>
		internal Zaehlprotokoll(KassenbuchDiskret Owner, FastSerializableDataSet DS, DateTime InitDatum, DateTime? MinDate, DateTime? MaxDate, GetTagesabschlussDataHandler GetData, SaveWorkingDataSet4KassenberichtSperrungHandler SaveCurrentKassenBuchChanges, KassenbuchDetail_RowTypesHelper rth, IxvoTia.OfficeKit.Krypton.Toolkit.PluginColorStyle PCS)
			: this()
		{
			// Must be assigned before CustomSettings, which dereferences PCS.
			this.PCS = PCS;
			CustomSettings();
			this.Owner = Owner;
			this.rth = rth;

			this.DS = DS;
			this.TKassenbericht = DS.Tables["TKassenbericht"];
			this.TKassenBuch = DS.Tables["TKassenBuch"];
			this.TKassenBuchZaehlprotokollZahlungsmittel_FixedChoice = DS.Tables["TKassenBuchZaehlprotokollZahlungsmittel_FixedChoice"];

			this.colLaufendeNummer = OfficeKit.Shared.DataColumnParser.FindColumn("LaufendeNummer", TKassenbericht);
			this.colDatum = OfficeKit.Shared.DataColumnParser.FindColumn("Datum", TKassenbericht);
			this.colDatumSperrung = OfficeKit.Shared.DataColumnParser.FindColumn("DatumSperrung", TKassenbericht);
			this.colPersonID = OfficeKit.Shared.DataColumnParser.FindColumn("Person", TKassenBuch);
			this.colPersonEigenHistID = OfficeKit.Shared.DataColumnParser.FindColumn("PersonEigenHistorie", TKassenBuch);

			// No row filter, sorted by the Datum column, and CurrentRows so rows marked deleted
			// drop out of the view; BS over this view supplies the current report row.
			this.DV = new DataView(TKassenbericht, null, colDatum.ColumnName, DataViewRowState.CurrentRows);
			this.BS = new OKBindingSource(DV, null);

			this.GetData = GetData;
			this.SaveCurrentKassenBuchChanges = SaveCurrentKassenBuchChanges;
			// Every page switch in the content navigator reruns InitGUI and reconnects the expense
			// grid.
			OKNavigatorContent.SelectedPageChanged += new EventHandler(OKNavigatorContent_SelectedPageChanged);
			this.InitDatum = InitDatum;

			// Lets the Delete key clear a single editable cell of the counting grid instead of
			// acting on whole rows.
			DGVZaehlprotokoll.CellDeleteKeyExecuted += new KeyEventHandler(DGVZaehlprotokoll_CellDeleteKeyExecuted);
		}

		/// <summary>
		/// Applies the PCS shades and the fixed detail-form colour to grids, navigators, rich text
		/// boxes, pages, groups, the split container and the forward button.
		/// </summary>
		private void CustomSettings()
		{
			GUITools.StyleHelper.ActiveStyle(DGVAusgabenBetrieblich, PCS);
			GUITools.StyleHelper.ActiveStyle(DGVZaehlprotokoll, PCS);

			GUITools.StyleHelper.ActiveStyle(OKNavigatorInfos, PCS);
			// A solid border in the detail-form back colour blends the navigator's header edge
			// into the page background.
			OKNavigatorInfos.StateCommon.HeaderGroup.Border.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
			OKNavigatorInfos.StateCommon.HeaderGroup.Border.Color1 = Constants.Wo5Colors.DetailFormBackColor;

			GUITools.StyleHelper.ActiveStyle(OKNavigatorContent, PCS);
			OKNavigatorContent.StateCommon.HeaderGroup.Border.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
			OKNavigatorContent.StateCommon.HeaderGroup.Border.Color1 = Constants.Wo5Colors.DetailFormBackColor;

			OkButtonPrintZaehlprotokollSplit.ActiveStyle(PCS);
			OkButtonPrintTagesberichtSplit.ActiveStyle(PCS);





			// Header groups take the light shade and the content area the dark shade; the form
			// itself gets the middle shade further down.
			GroupHeader.StateCommon.Back.Color1 = PCS.Hell;
			GroupContent.StateCommon.Back.Color1 = PCS.Dunkel;

			RtfInfo.StateCommon.Back.Color1 = PCS.Hell;
			RtfKassenbuchInformationen.StateCommon.Back.Color1 = Constants.Wo5Colors.DetailFormBackColor;
			RtfTagesabschlussOben.StateCommon.Back.Color1 = Constants.Wo5Colors.DetailFormBackColor;
			RtfTagesabschlussUnten.StateCommon.Back.Color1 = Constants.Wo5Colors.DetailFormBackColor;
			RtfZaehlprotokoll.StateCommon.Back.Color1 = Constants.Wo5Colors.DetailFormBackColor;

			PageKassenbuchInformationen.StateCommon.Page.Color1 = Constants.Wo5Colors.DetailFormBackColor;
			PageKassenbuchInfos.StateCommon.Page.Color1 = Constants.Wo5Colors.DetailFormBackColor;
			PageTagesabschluss.StateCommon.Page.Color1 = Constants.Wo5Colors.DetailFormBackColor;
			PageZaehlprotokoll.StateCommon.Page.Color1 = Constants.Wo5Colors.DetailFormBackColor;

			GroupAusgaben.StateCommon.Back.Color1 = PCS.Hell;
			GroupZaehlprotokoll.StateCommon.Back.Color1 = PCS.Hell;

			SplitContainerContent.StateCommon.Back.Color1 = PCS.Dunkel;
			SplitContainerContent.Panel1.StateCommon.Color1 = PCS.Dunkel;
			SplitContainerContent.Panel2.StateCommon.Color1 = PCS.Dunkel;
			SplitContainerContent.StateCommon.Separator.Back.Color1 = PCS.Dunkel;

			BackColor = PCS.Mittel;

			// Speichern und weiter OK Button...
			BtnForewardOK.OverrideDefault.Back.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
			BtnForewardOK.OverrideDefault.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
			BtnForewardOK.OverrideDefault.Back.Color1 = PCS.Mittel;
			BtnForewardOK.OverrideDefault.Content.ShortText.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
			BtnForewardOK.OverrideDefault.Content.ShortText.Color1 = Constants.Wo5Colors.MainFormBackColor;

			// The normal, pressed, hover and focus states all drop borders; the button is the
			// middle shade at rest and turns dark when pressed, hovered or focused, with its text
			// in the main form back colour in the override, pressed, hover and focus states.
			BtnForewardOK.StateCommon.Back.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
			BtnForewardOK.StateCommon.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
			BtnForewardOK.StateCommon.Back.Color1 = PCS.Mittel;

			BtnForewardOK.StatePressed.Back.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
			BtnForewardOK.StatePressed.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
			BtnForewardOK.StatePressed.Back.Color1 = PCS.Dunkel;
			BtnForewardOK.StatePressed.Content.ShortText.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
			BtnForewardOK.StatePressed.Content.ShortText.Color1 = Constants.Wo5Colors.MainFormBackColor;

			BtnForewardOK.StateTracking.Back.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
			BtnForewardOK.StateTracking.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
			BtnForewardOK.StateTracking.Back.Color1 = PCS.Dunkel;
			BtnForewardOK.StateTracking.Content.ShortText.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
			BtnForewardOK.StateTracking.Content.ShortText.Color1 = Constants.Wo5Colors.MainFormBackColor;

			BtnForewardOK.OverrideFocus.Back.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
			BtnForewardOK.OverrideFocus.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
			BtnForewardOK.OverrideFocus.Back.Color1 = PCS.Dunkel;
			BtnForewardOK.OverrideFocus.Content.ShortText.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
			BtnForewardOK.OverrideFocus.Content.ShortText.Color1 = Constants.Wo5Colors.MainFormBackColor;
		}

		/// <summary>
		/// Builds the designer controls and the event wiring that does not depend on data; the
		/// internal constructor relies on this running first.
		/// </summary>
		public Zaehlprotokoll()
			: base()
		{
			// Layout stays suspended while InitializeComponent runs and DPI scaling is set against
			// a 96 DPI base, then resumes without forcing an immediate layout pass.
			SuspendLayout();
			InitializeComponent();
			AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			ResumeLayout(false);

			// The header fields, the sum and the expense grid get the info look: WhiteSmoke
			// background with the info fore colour.
			GUITools.GUIHelpers.SetInputControlInfoStyle(this.txtAbschlussNummer, Color.WhiteSmoke, Constants.Wo5Colors.InfoForeColor);
			GUITools.GUIHelpers.SetInputControlInfoStyle(this.dtVom, Color.WhiteSmoke, Constants.Wo5Colors.InfoForeColor);
			GUITools.GUIHelpers.SetInputControlInfoStyle(this.dtGesperrt, Color.WhiteSmoke, Constants.Wo5Colors.InfoForeColor);
			GUITools.GUIHelpers.SetInputControlInfoStyle(this.fbSumme, Color.WhiteSmoke, Constants.Wo5Colors.InfoForeColor);
			GUITools.GUIHelpers.SetInputControlInfoStyle(this.DGVAusgabenBetrieblich, Color.WhiteSmoke, Constants.Wo5Colors.InfoForeColor);
			this.DGVZaehlprotokoll.NonSortableMode = true;
			this.DGVAusgabenBetrieblich.NonSortableMode = true;

			// Print-SplittButton Events registeren.
			OkButtonPrintZaehlprotokollSplit.GotFocus += OkButtonPrintZaehlprotokollSplit_GotFocus;
			OkButtonPrintZaehlprotokollSplit.DropDown += OkButtonPrintZaehlprotokollSplit_DropDown;

			OkButtonPrintTagesberichtSplit.GotFocus += OkButtonPrintTagesberichtSplit_GotFocus;
			OkButtonPrintTagesberichtSplit.DropDown += OkButtonPrintTagesberichtSplit_DropDown;

			// Button-Event hinzufügen.
			BtnLockPrevious.Click += BtnLockPrevious_Click;

			// Page 3 verstecken.
			this.OKNavigatorContent.Pages.Remove(PageKassenbuchInformationen);

			// Button-Event hinzufügen.
			BtnForewardOK.Click += BtnForewardOK_Click;
		}

		/// <summary>
		/// Clears the current cell only when the grid is editable, no whole rows are selected, a
		/// current cell exists, and neither its column nor the cell is read-only; with selected
		/// rows the key is left to the grid's row handling.
		/// </summary>
		private void DGVZaehlprotokoll_CellDeleteKeyExecuted(object sender, KeyEventArgs e)
		{
			if (DGVZaehlprotokoll.ReadOnly)
				return;
			if (DGVZaehlprotokoll.Rows.GetRowCount(DataGridViewElementStates.Selected) > 0)
				return;
			// An address of -1 in either coordinate means there is no current cell, so there is
			// nothing to clear.
			if (DGVZaehlprotokoll.CurrentCellAddress.X == -1 || DGVZaehlprotokoll.CurrentCellAddress.Y == -1)
				return;

			DataGridViewColumn column = DGVZaehlprotokoll.Columns[DGVZaehlprotokoll.CurrentCellAddress.X];
			DataGridViewCell cell = DGVZaehlprotokoll.CurrentCell;
			if (column.ReadOnly || cell.ReadOnly)
				return;

			// Sets DBNull so the bound data column becomes empty while the row itself stays in
			// place.
			cell.Value = DBNull.Value;
		}

		/// <summary>
		/// Order matters: InitGUI runs first, then the expense grid is linked to the current report
		/// row.
		/// </summary>
		private void OKNavigatorContent_SelectedPageChanged(object sender, EventArgs e)
		{
			InitGUI(sender, false);
			ConnectKorrespondingKassenbuchDetails();
		}

		/// <summary>
		/// Makes the day's cash-book positions children of the report row selected in BS, so the
		/// filtered expense grid lists them, then refreshes that grid and restores its saved state.
		/// </summary>
		private void ConnectKorrespondingKassenbuchDetails()
		{
			// CurrentData has to be set before any page change arrives, since it is used here
			// without a null check.
			DataRow[] positionen = CurrentData.GetKassenbuchPositionen();
			// The detail table comes from the first position when there is one, otherwise by name
			// from DS, so a day without positions still gets a table to bind.
			DataTable tDetail = positionen != null && positionen.Length != 0 ? positionen[0].Table : DS.Tables["TKassenBuchDetail"];
			DataColumn colKassenbericht = tDetail == null ? null : OfficeKit.Shared.DataColumnParser.FindColumn("Kassenbericht", tDetail);
			DataRowView currentView = BS.Current as DataRowView;
			DataRow rowKassenbericht = currentView == null ? null : currentView.Row;
			DataTable tKassenbericht = rowKassenbericht == null ? null : rowKassenbericht.Table;

			// Nothing is linked when there is no detail table or BS has no current report row, for
			// example when TKassenbericht is empty.
			if (tDetail != null && tKassenbericht != null)
			{
				EnsureRelationKassenberichtKassenbuchdetail(tKassenbericht, tDetail, colKassenbericht);

				// Positions whose Kassenbericht value is not an int, such as DBNull, take the
				// current report's ID; with a current ID of 42, such a position gets 42 and
				// becomes a child of that report through the relation, while positions already
				// holding an ID keep it.
				int kassenberichtID = (int)rowKassenbericht["KassenberichtID"];
				if (positionen != null)
				{
					foreach (DataRow row in positionen)
					{
						if (!(row[colKassenbericht] is int))
							row[colKassenbericht] = kassenberichtID;
					}
				}

				((BindingSource)DGVAusgabenBetrieblich.DataSource).ResetBindings(false);
				// The grid's DataSource was set to a binding source by
				// EnsureRelationKassenberichtKassenbuchdetail; after the reset above shows the
				// newly linked rows, any grid state kept in the memento is applied again.
				if (KBMemento.KassPosGrid != null)
					DGVAusgabenBetrieblich.SetState(KBMemento.KassPosGrid);
			}
		}

		/// <summary>
		/// Creates or reuses the report-to-detail relation and binds the expense grid to the
		/// current report's child rows through it, with a filter for current expense entries.
		/// </summary>
		private void EnsureRelationKassenberichtKassenbuchdetail(DataTable tParent, DataTable tChild, DataColumn colChild)
		{
			// The body runs once per window; later calls keep the first relation and binding
			// source even if other tables are passed.
			if (relKBericht2KBPositionen != null)
				return;

			// The name joins the parent and child table names, e.g.
			// "TKassenbericht_TKassenBuchDetail"; a relation of that name already in the shared
			// DataSet is reused instead of being added twice.
			string relationName = string.Format("{0}_{1}", tParent.TableName, tChild.TableName);
			// A new relation links the first primary key column that EnsurePrimaryKey returns for
			// the parent to colChild.
			if (!tParent.ChildRelations.Contains(relationName))
				relKBericht2KBPositionen = tParent.ChildRelations.Add(relationName, OfficeKit.Plugin.DbManager.EnsurePrimaryKey(tParent, false)[0], colChild);
			else
				relKBericht2KBPositionen = tParent.ChildRelations[relationName];

			DataColumn colTyp = OfficeKit.Shared.DataColumnParser.FindColumn("Typ", tChild);
			DataColumn colAusgabe = OfficeKit.Shared.DataColumnParser.FindColumn("Ausgabe", tChild);
			DataColumn colIsCurrent = OfficeKit.Shared.DataColumnParser.FindColumn("IsCurrent", tChild);
			DataColumn colGeloescht = OfficeKit.Shared.DataColumnParser.FindColumn("Geloescht", tChild);

			// With DataSource set to BS and DataMember set to the relation name, this source
			// always lists the children of BS.Current and follows it when the current row moves.
			OKBindingSource bsAusgaben = new OKBindingSource();
			bsAusgaben.DataMember = relationName;
			bsAusgaben.DataSource = BS;
			// Keeps rows with IsCurrent true, Typ 1, a non-null non-zero Ausgabe and Geloescht
			// false; a Typ 1 row with Ausgabe 12.50 shows, while the same row with Ausgabe 0 or
			// Geloescht true is hidden.
			bsAusgaben.Filter = "[" + colIsCurrent.ColumnName + "]=True AND [" + colTyp.ColumnName + "]=" + 1.ToString()
				+ " AND NOT([" + colAusgabe.ColumnName + "] IS NULL) AND [" + colAusgabe.ColumnName + "]<>0 AND ([" + colGeloescht.ColumnName + "]=False)";
			// Assigned only here, which is why ConnectKorrespondingKassenbuchDetails can cast the
			// grid's DataSource to BindingSource once this method has run.
			DGVAusgabenBetrieblich.DataSource = bsAusgaben;
		}
	}
}
