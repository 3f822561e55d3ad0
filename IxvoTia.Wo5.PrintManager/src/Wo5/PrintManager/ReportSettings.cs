/*
 * Edits the letterhead settings of a report page: outer margins, recipient and sender address
 * fields, logo position and size, line widths and fold marks. The constructor picks a LOGIC object
 * bound to one of two list-and-label enum pairs, and all loading, storing, resetting and designer
 * calls go through it to the static print adapter. The current paper lives in actualPaper.
 * GetBerichtDruckraender fills the controls from it, and SetBerichtDruckraenderUndLinien writes
 * them back, which the ActualPaper getter runs on every read. Dirty flags decide whether
 * StorePaper runs when the paper switches, after the designer saves, or on close. Backups are .mem
 * files in .backup folders under the application data path, loaded through the memento
 * deserializer after the user confirms.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Printing;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;

using SimmoTech.Utils.Data;
using SimmoTech.Utils.Serialization;

namespace IxvoTia.Wo5.PrintManager
{
	/// <summary>
	/// Lists the form as a menu plugin in the Grundeinstellungen category with sort code KIT2.0001;
	/// StandardScopes.None and Right.Write are passed positionally as the access arguments.
	/// </summary>
	[MenuListedPluginExtAttribute(
		CompanyId: "KIT",
		PluginId: "PrintManager",
		ConfigurationId: "Grundeinstellung",
		PluginTitle: "Grundeinstellungen",
		PluginSubtitle: "Briefpapier",
		Description: "Verwalten Sie Einstellungen zu Ihrem Briefpapier.",
		HtmlColor: "#270EE2",
		CategoryEnum: MenuCategorys.Grundeinstellungen,
		DisplayText: "Briefpapier",
		SortCode: "KIT2.0001",
		IxvoTia.OfficeKit.UserAccessRights.StandardScopes.None,
		IxvoTia.OfficeKit.UserAccessRights.Right.Write,
		"",
		false
	)]
	public sealed class ReportSettings : Wo5MaskOnlyInputWindow
	{
		#region Erläuterung
		//Klasse für Berichtseinstellungen
		#endregion Erläuterung
		internal abstract class ReportSettingsLOGIC
		{
			#region Erläuterung
			// Kapselung in Logic-Klasse: Handling der List & Label-Versionen
			#endregion Erläuterung
			protected ReportSettings GUI { get; private set; }
			/// <summary>
			/// Keeps the form so the derived class can reach its handle, its controls and its event
			/// handlers.
			/// </summary>
			public ReportSettingsLOGIC(ReportSettings GUI)
			{
				this.GUI = GUI;
			}
			/// <summary>
			/// Stores the given report under the project type set by the last SetProjectType call;
			/// the form passes actualPaper.
			/// </summary>
			internal abstract void StorePaper(LLReportContainerBase lLReportContainerBase);

			/// <summary>
			/// Takes the raw integer from the combo box's Value column. GetPageReport, StorePaper
			/// and ResetPageReport all use the type stored here, so call this first when the paper
			/// changes.
			/// </summary>
			internal abstract void SetProjectType(int projectTypeID);

			/// <summary>
			/// May return null; every caller in the form checks for null before using the result.
			/// </summary>
			internal abstract LLReportContainerBase GetPageReport();

			/// <summary>
			/// Opens the designer for the current paper and returns true only when the print job
			/// ends with an Ok result.
			/// </summary>
			internal abstract Boolean Edit();

			/// <summary>
			/// Resets the stored paper of the current project type; the form reloads it afterwards
			/// through the selection handler.
			/// </summary>
			internal abstract void ResetPageReport();

			/// <summary>
			/// Runs the adapter's find and replace over the reports; the form then reloads the
			/// current paper.
			/// </summary>
			internal abstract void ReportFindReplace();
		}

		/// <summary>
		/// Generic implementation bound to the print-mode and project enums of one list-and-label
		/// version; all calls forward to the static adapter for that pair.
		/// </summary>
		internal sealed class ReportSettingsLOGIC<PrintModeType, ProjectType> : ReportSettingsLOGIC where PrintModeType : struct, IComparable, IConvertible, IFormattable where ProjectType : struct, IComparable, IConvertible, IFormattable
		{

			#region Erläuterung
			//Berichtseinstellungen und Druckraender
			#endregion Erläuterung
			//Private Membervariablen
			private ProjectType actualProjectType = LLHelpers<PrintModeType, ProjectType>.Helper.ToProject(-1);

			//Konstruktor
			public ReportSettingsLOGIC(ReportSettings GUI) : base(GUI)
			{

			}

			/// <summary>
			/// Converts the integer through the version-specific helper, so the same combo value
			/// maps to the enum of whichever list-and-label pair was chosen.
			/// </summary>
			internal override void SetProjectType(int projectTypeID)
			{
				this.actualProjectType = LLHelpers<PrintModeType, ProjectType>.Helper.ToProject(projectTypeID);
			}

			/// <summary>
			/// Overload used by the form; it supplies the stored project type to the public
			/// overload.
			/// </summary>
			internal override void StorePaper(LLReportContainerBase lLReportContainerBase)
			{
				this.StorePaper(lLReportContainerBase, this.actualProjectType);

			}

			#region Erläuterung
			//Jeder Bericht speichert sich selber.
			#endregion Erläuterung
			public void StorePaper(LLReportContainerBase Report, ProjectType projectType)
			{

				LlPrintAdapterStatic<PrintModeType, ProjectType>.SetPageReport(projectType, Report);

			}

			/// <summary>
			/// Reads the adapter's report for the stored project type; the form treats null as "no
			/// paper" and leaves the controls unchanged.
			/// </summary>
			internal override LLReportContainerBase GetPageReport()
			{
				return LlPrintAdapterStatic<PrintModeType, ProjectType>.GetPageReport(this.actualProjectType);

			}

			/// <summary>
			/// Resets only the report of the stored project type.
			/// </summary>
			internal override void ResetPageReport()
			{
				LlPrintAdapterStatic<PrintModeType, ProjectType>.ResetPageReport(this.actualProjectType);
			}

			/// <summary>
			/// Not keyed by the project type, unlike the other adapter calls in this class.
			/// </summary>
			internal override void ReportFindReplace()
			{
				LlPrintAdapterStatic<PrintModeType, ProjectType>.ReportFindReplace();
			}

			internal override Boolean Edit()
			{
				// The adapter gets the form's window handle and is disposed when the using block
				// ends, after the finally block has detached the handlers.
				using (ILlPrintAdapter<PrintModeType, ProjectType> pa = LlPrintAdapterStatic<PrintModeType, ProjectType>.CreatePrintAdapter(null, GUI.Handle))
				{
					// Both handlers are removed again in the finally block, so the adapter never
					// keeps this form referenced after the designer closes, also when the print
					// job throws.
					pa.StoreTempFilesExt += GUI.PA_StoreTempFilesExt;
					pa.GetReportExt += GUI.PA_GetReportExt;

					try
					{
						// Common prefix of the keys; for example, the top border key becomes
						// "Global.Einstellungen.Document_Padding_Top_Min".
						String prevTest = "Global.Einstellungen.";

						// Dictionary.Add throws on a duplicate key, so each key added below must
						// stay unique.
						Dictionary<String, int> pageBorderDic = new Dictionary<String, int>();
						// This first access goes through the property so that the control values
						// are written into actualPaper; the following lines then read the already
						// synced field.
						pageBorderDic.Add(prevTest + "Document_Padding_Top_Min", GUI.ActualPaper.BorderTop);
						pageBorderDic.Add(prevTest + "Document_Padding_Bottom_Min", GUI.actualPaper.BorderBottom);
						pageBorderDic.Add(prevTest + "Document_Padding_Left_Min", GUI.actualPaper.BorderLeft);
						pageBorderDic.Add(prevTest + "Document_Padding_Right_Min", GUI.actualPaper.BorderRight);

						// Everything in this dictionary is an int; the float line widths go into a
						// separate dictionary below.
						pageBorderDic.Add(prevTest + "Document_ObererRandAbSeite2", GUI.actualPaper.ObererRandAbSeite2);

						pageBorderDic.Add(prevTest + "Document_Emp_Oben", GUI.actualPaper.EmpOben);
						pageBorderDic.Add(prevTest + "Document_Emp_Links", GUI.actualPaper.EmpLinks);
						pageBorderDic.Add(prevTest + "Document_Emp_Breite", GUI.actualPaper.EmpBreite);
						pageBorderDic.Add(prevTest + "Document_Emp_Hoehe", GUI.actualPaper.EmpHoehe);

						pageBorderDic.Add(prevTest + "Document_Abs_Oben", GUI.actualPaper.AbsOben);
						pageBorderDic.Add(prevTest + "Document_Abs_Rechts", GUI.actualPaper.AbsRechts);
						pageBorderDic.Add(prevTest + "Document_Abs_Breite", GUI.actualPaper.AbsBreite);
						pageBorderDic.Add(prevTest + "Document_Abs_Hoehe", GUI.actualPaper.AbsHoehe);

						pageBorderDic.Add(prevTest + "Document_Logo_Oben", GUI.actualPaper.LogoOben);
						pageBorderDic.Add(prevTest + "Document_Logo_Rechts", GUI.actualPaper.LogoRechts);
						pageBorderDic.Add(prevTest + "Document_Logo_Breite", GUI.actualPaper.LogoBreite);
						pageBorderDic.Add(prevTest + "Document_Logo_Hoehe", GUI.actualPaper.LogoHoehe);

						// The print mode is converted from -1, as the field default for the
						// project type is.
						pa.Setup.PrintMode = LLHelpers<PrintModeType, ProjectType>.Helper.ToPrintMode(-1);
						// The project comes from the combo box, not from actualProjectType. The
						// selection handler passes the same value to SetProjectType, so the two
						// match after any selection.
						pa.Setup.ProjectType = LLHelpers<PrintModeType, ProjectType>.Helper.ToProject((Int32)GUI.CBxBerichtstypen.SelectedValue);


						// Built with empty strings and null; the job carries only settings and a
						// dummy table.
						PrintJob printJob = new PrintJob(String.Empty, String.Empty, null);
						// The output type is derived from the project type just set on the
						// adapter, so the project type assignment must come first.
						printJob.OutputType = LlPrintAdapterStatic<PrintModeType, ProjectType>.GetPrintJobType(pa.Setup.ProjectType);
						printJob.PrintAsList = false;


						// The job targets preview output, not a printer.
						printJob.OutputTarget = PrintJob.Targets.Preview;

						printJob.Data = new FastSerializableDataSet();
						// The print job gets a table with a single empty row so it has one record
						// to run over; the table contents are not used.
						printJob.Data.Tables.Add("NichtNutzen").Rows.Add();
						// The designer receives the page geometry under these fixed keys; renaming
						// a key here without the report side breaks the mapping.
						printJob.ExtraSettings.Add("PageBorderDic", pageBorderDic);

						// Float values need their own dictionary because pageBorderDic is typed to
						// int.
						Dictionary<String, float> pageLineDic = new Dictionary<String, float>();
						pageLineDic.Add(prevTest + "Document_LinieStärke_Duenn", GUI.actualPaper.LinieStaerkeDuenn);
						pageLineDic.Add(prevTest + "Document_LinieStärke_Dick", GUI.actualPaper.LinieStaerkeDick);
						printJob.ExtraSettings.Add("PageLineDic", pageLineDic);

						// These two booleans go straight into ExtraSettings under prefixed keys
						// rather than into a dictionary.
						printJob.ExtraSettings.Add(prevTest + "Document_FaltUndLochermarkierungen", GUI.actualPaper.FaltUndLochermarkierungen);
						printJob.ExtraSettings.Add(prevTest + "Document_Logo_Automatic_Size", GUI.actualPaper.LogoAutomaticSize);



						// The job must be attached before PerformPrintJobImp runs, which reads it
						// from the adapter.
						pa.PrintJobInfos = printJob;

						// Only an Ok result counts as success; any other result and any exception
						// lead to false or propagate after cleanup.
						if (pa.PerformPrintJobImp(null, true, false) == KitPrintJobResult.Ok)
						{
							return true;
						}
					}
					finally
					{
						pa.StoreTempFilesExt -= GUI.PA_StoreTempFilesExt;
						pa.GetReportExt -= GUI.PA_GetReportExt;
					}
				}
				// Reached for every print job result other than Ok.
				return false;
			}

			/// <summary>
			/// The returned adapter is not disposed here; the caller owns it and must dispose it.
			/// </summary>
			internal static ILlPrintAdapter<PrintModeType, ProjectType> GetPrintAdapter4Page(IntPtr Handle, ProjectType projectType, LLReportContainerBase Page)
			{
				// The page's variables are handed over as one dictionary under "PageVarDic"
				// instead of single entries.
				Dictionary<String, Object> VarDictionary = Page.GetVarDictionary();

				// Created the same way as in Edit, with null and the caller's window handle.
				ILlPrintAdapter<PrintModeType, ProjectType> printAdapter = LlPrintAdapterStatic<PrintModeType, ProjectType>.CreatePrintAdapter(null, Handle);

				// Unlike Edit, no StoreTempFilesExt or GetReportExt handlers are attached, so a
				// save in this adapter does not reach the form.
				printAdapter.Setup.PrintMode = LLHelpers<PrintModeType, ProjectType>.Helper.ToPrintMode(-1);
				// The project type comes from the caller, not from a stored field, so this static
				// method needs no instance.
				printAdapter.Setup.ProjectType = projectType;

				PrintJob printJob = new PrintJob(String.Empty, String.Empty, null);
				printJob.OutputType = LlPrintAdapterStatic<PrintModeType, ProjectType>.GetPrintJobType(printAdapter.Setup.ProjectType);
				printJob.PrintAsList = false;

				printJob.OutputTarget = PrintJob.Targets.Preview;

				// A single empty row gives the job one record to run over, as in Edit.
				printJob.Data = new FastSerializableDataSet();
				printJob.Data.Tables.Add("NichtNutzen").Rows.Add();
				printJob.ExtraSettings.Add("PageVarDic", VarDictionary);

				printAdapter.PrintJobInfos = printJob;

				return printAdapter;
			}
		}

		/// <summary>
		/// Backing field of ActualPaper. Edit, the StorePaper calls and CustomSettings read it
		/// directly so that no control sync happens.
		/// </summary>
		private LLReportContainerBase actualPaper;

		/// <summary>
		/// Covers the margins, address fields and logo values. It is raised by
		/// SetBerichtDruckraenderUndLinien and cleared after a fill or a store.
		/// </summary>
		private Boolean BordersDirty = false;
		/// <summary>
		/// Covers the two line widths.
		/// </summary>
		private Boolean LinieIsDirty = false;
		/// <summary>
		/// Covers the fold and punch mark checkbox.
		/// </summary>
		private Boolean FaltUndLochmarkierungIsDirty = false;
		/// <summary>
		/// Covers the choice between automatic and fixed logo size.
		/// </summary>
		private Boolean LogoAutomaticSizeIsDirty = false;

		/// <summary>
		/// Column names of the table built by CreateBerichtsTypen. Display and Value are bound to
		/// the combo box, and ConfigKey holds each enum entry's default value.
		/// </summary>
		private const String Col_Display = "Display";
		private const String Col_Value = "Value";
		private const String Col_ConfigKey = "ConfigKey";

		/// <summary>
		/// Assigned once in the constructor, in both branches, before any handler can use it.
		/// </summary>
		ReportSettingsLOGIC LOGIC;

		/// <summary>
		/// Wraps the BerichtsTypen table as the combo box's data source.
		/// </summary>
		OKBindingSource BerichtsTypenSource;

		/// <summary>
		/// Created in CustomSettings and disposed in Dispose.
		/// </summary>
		IxvoTia.OfficeKit.Krypton.Toolkit.PluginColorStyle PCS;

		/// <summary>
		/// Builds the headings and items of the backup drop-down menu.
		/// </summary>
		private ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();

		/// <summary>
		/// The list-and-label variant is chosen first, because the handler invoked further down
		/// already goes through LOGIC.
		/// </summary>
		public ReportSettings()
		{
			// UseLL12 selects the ListLabel12 enum pair; otherwise the evrilix.Reporting pair is
			// used.
			if (!LL12PrintManager.UseLL12)
			{
				LOGIC = new ReportSettingsLOGIC<global::evrilix.Reporting.LlPrintMode, global::evrilix.Reporting.LlProject>(this);
			}
			else
			{
				LOGIC = new ReportSettingsLOGIC<global::evrilix.ListLabel12.LlPrintMode, global::evrilix.ListLabel12.LlProject>(this);
			}

			// Layout is suspended around InitializeComponent, and DPI scaling at 96 then replaces
			// the Inherit mode the designer code sets last.
			this.SuspendLayout();
			InitializeComponent();
			this.AutoScaleDimensions = new SizeF(96f, 96f);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.ResumeLayout(false);

			// Hides and disables the two commands bound to the find/replace and set-version
			// buttons in the info group.
			CmdFindReplaceInReports.Visible = false;
			CmdFindReplaceInReports.Enabled = false;
			CmdSetActualVersion.Visible = false;
			CmdSetActualVersion.Enabled = false;

			// Hooked before the first paper is loaded, so the radio button set in
			// GetBerichtDruckraender already switches the logo width and height inputs.
			opLogoDefaultHandling.CheckedChanged += new EventHandler(opLogoDefaultHandling_CheckedChanged);

			// The bound table replaces the combo box's designer items as its data.
			BerichtsTypenSource = new OKBindingSource();
			BerichtsTypenSource.DataSource = CreateBerichtsTypen();
			CBxBerichtstypen.DisplayMember = Col_Display;
			CBxBerichtstypen.ValueMember = Col_Value;
			CBxBerichtstypen.DataSource = BerichtsTypenSource;
			// Matches the drop-down to the control's width instead of the designer's 170.
			CBxBerichtstypen.DropDownWidth = CBxBerichtstypen.Width;
			// The preselection happens before the handler is attached, so the handler is then
			// called once by hand to load the first paper.
			CBxBerichtstypen.SelectedValue = 2;
			CBxBerichtstypen.SelectedValueChanged += new EventHandler(CBxBerichtstypen_SelectedValueChanged);
			// This call assigns ActualPaper, which fills every input control from the stored
			// paper.
			CBxBerichtstypen_SelectedValueChanged(null, null);

			// With the combo box and its label hidden, the user cannot switch papers, and the
			// preselected entry stays the edited one.
			CBxBerichtstypen.Visible = false;
			LblBriefpapierTypInfo.Visible = false;

			// Every description label gets the shared description color so the form matches other
			// Wo5 masks.
			LblRandOben.ForeColor = Wo5Colors.DescriptionLableForeColor;
			LblRandLinks.ForeColor = Wo5Colors.DescriptionLableForeColor;
			LblRandRechts.ForeColor = Wo5Colors.DescriptionLableForeColor;
			LblRandUnten.ForeColor = Wo5Colors.DescriptionLableForeColor;
			LblObererRandAbSeite2.ForeColor = Wo5Colors.DescriptionLableForeColor;
			LblEmpOben.ForeColor = Wo5Colors.DescriptionLableForeColor;
			LblEmpLinks.ForeColor = Wo5Colors.DescriptionLableForeColor;
			LblEmpBreite.ForeColor = Wo5Colors.DescriptionLableForeColor;
			LblEmpHoehe.ForeColor = Wo5Colors.DescriptionLableForeColor;
			LblAbsOben.ForeColor = Wo5Colors.DescriptionLableForeColor;
			LblAbsRechts.ForeColor = Wo5Colors.DescriptionLableForeColor;
			LblAbsBreite.ForeColor = Wo5Colors.DescriptionLableForeColor;
			LblAbsHoehe.ForeColor = Wo5Colors.DescriptionLableForeColor;
			LblLogoOben.ForeColor = Wo5Colors.DescriptionLableForeColor;
			LblLogoRechts.ForeColor = Wo5Colors.DescriptionLableForeColor;
			LblLogoBreite.ForeColor = Wo5Colors.DescriptionLableForeColor;
			LblLogoHoehe.ForeColor = Wo5Colors.DescriptionLableForeColor;
			LblLinienstärkeDick.ForeColor = Wo5Colors.DescriptionLableForeColor;
			LblLinienstärkeDünn.ForeColor = Wo5Colors.DescriptionLableForeColor;

			// Checked once at construction; backups added later do not show the button until the
			// form is opened again.
			Boolean backupAvailable = MustLoadBackupBeAvailable();
			BtnLoadBackup.Visible = backupAvailable;
			LblLoadBackupInfo.Visible = backupAvailable;
			// GotFocus shows a placeholder, and DropDown rebuilds the real list each time the menu
			// opens.
			BtnLoadBackup.GotFocus += new EventHandler(BtnLoadBackup_GotFocus);
			BtnLoadBackup.DropDown += new EventHandler<ContextPositionMenuArgs>(BtnLoadBackup_DropDown);
		}

		/// <summary>
		/// With automatic logo size the fixed width and height do not apply, so their inputs are
		/// disabled.
		/// </summary>
		void opLogoDefaultHandling_CheckedChanged(object sender, EventArgs e)
		{
			LogoBreite.Enabled = !opLogoDefaultHandling.Checked;
			LogoHoehe.Enabled = !opLogoDefaultHandling.Checked;
		}

		protected override void CustomSettings()
		{
			// The base settings run first; PluginColor is read from the base class afterwards.
			base.CustomSettings();

			PCS = new IxvoTia.OfficeKit.Krypton.Toolkit.PluginColorStyle(base.PluginColor);
			// The border color is the plugin color run through ModifyLuminance with 4, and it is
			// shared by the three header groups.
			Color borderColor = OKColorConverter.ModifyLuminance(base.PluginColor, 4);

			HGpBriefpapier.StateNormal.Border.Color1 = borderColor;
			HGpEinstellungen.StateNormal.Border.Color1 = borderColor;
			HGpEinstellungenInfo.StateNormal.Border.Color1 = borderColor;

			BtnLoadBackup.ActiveStyle(PCS);

			// Margins, line widths and address inputs get the plugin style; the four logo inputs
			// are not styled and are only refilled below.
			StyleHelper.ActiveStyle(txtRandOben, PCS);
			StyleHelper.ActiveStyle(txtRandUnten, PCS);
			StyleHelper.ActiveStyle(txtRandLinks, PCS);
			StyleHelper.ActiveStyle(txtRandRechts, PCS);
			StyleHelper.ActiveStyle(txtObererRandAbSeite2, PCS);
			StyleHelper.ActiveStyle(txtLinienstaerkeDuenn, PCS);
			StyleHelper.ActiveStyle(txtLinienstaerkeDick, PCS);
			StyleHelper.ActiveStyle(EmpOben, PCS);
			StyleHelper.ActiveStyle(EmpLinks, PCS);
			StyleHelper.ActiveStyle(EmpBreite, PCS);
			StyleHelper.ActiveStyle(EmpHoehe, PCS);
			StyleHelper.ActiveStyle(AbsOben, PCS);
			StyleHelper.ActiveStyle(AbsRechts, PCS);
			StyleHelper.ActiveStyle(AbsBreite, PCS);
			StyleHelper.ActiveStyle(AbsHoehe, PCS);

			// Stored values are clamped into each control's range, because setting a value outside
			// Minimum..Maximum on a numeric control throws. Example: LogoBreite allows 20..200, so
			// a stored 250 shows as 200 and a stored 5 as 20.
			LogoOben.Value = Math.Max(LogoOben.Minimum, Math.Min(actualPaper.LogoOben, LogoOben.Maximum));
			LogoRechts.Value = Math.Max(LogoRechts.Minimum, Math.Min(actualPaper.LogoRechts, LogoRechts.Maximum));
			LogoBreite.Value = Math.Max(LogoBreite.Minimum, Math.Min(actualPaper.LogoBreite, LogoBreite.Maximum));
			LogoHoehe.Value = Math.Max(LogoHoehe.Minimum, Math.Min(actualPaper.LogoHoehe, LogoHoehe.Maximum));
		}

		protected override void InitializeNavigation()
		{
			// Only the close button goes into the button bar, and TabIndex 0 puts it first in tab
			// order.
			base.InitializeNavigation(OkPanelButtonBar, new Control[] { OkButtonClose });
			OkButtonClose.TabIndex = 0;
		}

		protected override void OnShown(EventArgs e)
		{
			// Focus is only moved when the button can take it, avoiding an exception on a hidden
			// or disabled button.
			if (BtnEdit.CanFocus)
			{
				BtnEdit.Focus();
			}
			// Focus is set before the base handler so that base OnShown code runs with BtnEdit
			// already focused.
			base.OnShown(e);
		}

		/// <summary>
		/// Fills every input from actualPaper, which must not be null. The ActualPaper setter and
		/// CmdSetActualVersion call it.
		/// </summary>
		private void GetBerichtDruckraender()
		{
			// Same clamping as for the logo. A clamped value differs from the stored one, so the
			// next read of ActualPaper marks it dirty and the clamped value is saved on exit.
			// Example: a top border of 95 shows as 80 and is then stored as 80.
			txtRandOben.Value = Math.Max(txtRandOben.Minimum, Math.Min(actualPaper.BorderTop, txtRandOben.Maximum));
			// Maxima from InitializeComponent are 80 for the top border and 50 for bottom, left
			// and right; txtObererRandAbSeite2 keeps the control's default range.
			txtRandUnten.Value = Math.Max(txtRandUnten.Minimum, Math.Min(actualPaper.BorderBottom, txtRandUnten.Maximum));
			txtRandLinks.Value = Math.Max(txtRandLinks.Minimum, Math.Min(actualPaper.BorderLeft, txtRandLinks.Maximum));
			txtRandRechts.Value = Math.Max(txtRandRechts.Minimum, Math.Min(actualPaper.BorderRight, txtRandRechts.Maximum));

			txtObererRandAbSeite2.Value = Math.Max(txtObererRandAbSeite2.Minimum, Math.Min(actualPaper.ObererRandAbSeite2, txtObererRandAbSeite2.Maximum));

			// The line widths are floats on the paper but decimals in the controls, which allow 0
			// to 1 in steps of 0.1.
			txtLinienstaerkeDuenn.Value = Math.Max(txtLinienstaerkeDuenn.Minimum, Math.Min((decimal)actualPaper.LinieStaerkeDuenn, txtLinienstaerkeDuenn.Maximum));
			txtLinienstaerkeDick.Value = Math.Max(txtLinienstaerkeDick.Minimum, Math.Min((decimal)actualPaper.LinieStaerkeDick, txtLinienstaerkeDick.Maximum));

			// A checkbox needs no clamping, so the stored value is copied as it is.
			CBxLochFaltMarkierung.Checked = actualPaper.FaltUndLochermarkierungen;

			// Recipient ranges: EmpOben 35..65, EmpBreite 70..90, EmpHoehe 30..50, EmpLinks up to
			// 200. For example, a stored EmpOben of 30 shows as 35.
			EmpOben.Value = Math.Max(EmpOben.Minimum, Math.Min(actualPaper.EmpOben, EmpOben.Maximum));
			EmpLinks.Value = Math.Max(EmpLinks.Minimum, Math.Min(actualPaper.EmpLinks, EmpLinks.Maximum));
			EmpBreite.Value = Math.Max(EmpBreite.Minimum, Math.Min(actualPaper.EmpBreite, EmpBreite.Maximum));
			EmpHoehe.Value = Math.Max(EmpHoehe.Minimum, Math.Min(actualPaper.EmpHoehe, EmpHoehe.Maximum));

			// Sender address maxima: AbsOben 50 and AbsRechts 200. AbsBreite and AbsHoehe have a
			// minimum of 50, so a stored 40 shows as 50.
			AbsOben.Value = Math.Max(AbsOben.Minimum, Math.Min(actualPaper.AbsOben, AbsOben.Maximum));
			AbsRechts.Value = Math.Max(AbsRechts.Minimum, Math.Min(actualPaper.AbsRechts, AbsRechts.Maximum));
			AbsBreite.Value = Math.Max(AbsBreite.Minimum, Math.Min(actualPaper.AbsBreite, AbsBreite.Maximum));
			AbsHoehe.Value = Math.Max(AbsHoehe.Minimum, Math.Min(actualPaper.AbsHoehe, AbsHoehe.Maximum));

			// These repeat the logo assignments in CustomSettings; LogoHoehe allows 20..300, while
			// LogoOben keeps the control's default range.
			LogoOben.Value = Math.Max(LogoOben.Minimum, Math.Min(actualPaper.LogoOben, LogoOben.Maximum));
			LogoRechts.Value = Math.Max(LogoRechts.Minimum, Math.Min(actualPaper.LogoRechts, LogoRechts.Maximum));
			LogoBreite.Value = Math.Max(LogoBreite.Minimum, Math.Min(actualPaper.LogoBreite, LogoBreite.Maximum));
			LogoHoehe.Value = Math.Max(LogoHoehe.Minimum, Math.Min(actualPaper.LogoHoehe, LogoHoehe.Maximum));

			// Checking one radio button unchecks the other, so opLogoDefaultHandling's
			// CheckedChanged fires in both branches and updates the width and height enablement.
			if (actualPaper.LogoAutomaticSize)
			{
				opLogoDefaultHandling.Checked = true;
			}
			else
			{
				opLogoFixedHandling.Checked = true;
			}

			// Shows the paper's own version triple; CmdSetActualVersion changes it.
			HGpEinstellungenInfo.ValuesPrimary.Description = String.Format("Briefpapier-Version {0}.{1}.{2}", actualPaper.MajorVersion, actualPaper.MinorVersion, actualPaper.BuildVersion);
			// The editor version shown here is the same triple that CmdSetActualVersion writes
			// into the paper.
			HGpEinstellungen.ValuesPrimary.Description = String.Format("Editor-Version {0}.{1}.{2}", 2, 0, 1);

			// The flags are cleared after the fill because the controls now reflect the paper;
			// real differences are found again by the next sync.
			BordersDirty = false;
			LinieIsDirty = false;
			FaltUndLochmarkierungIsDirty = false;
			LogoAutomaticSizeIsDirty = false;
		}

		/// <summary>
		/// Dirty flags are only ever ORed here, never cleared, so a change stays pending even if
		/// the user later sets the control back to the stored value.
		/// </summary>
		private void SetBerichtDruckraenderUndLinien()
		{
			// Each comparison is decimal against int. An int converts exactly, so a control value
			// of 12 equals a stored 12 and leaves the flag alone.
			BordersDirty |= txtRandOben.Value != actualPaper.BorderTop;
			BordersDirty |= txtRandUnten.Value != actualPaper.BorderBottom;
			BordersDirty |= txtRandLinks.Value != actualPaper.BorderLeft;
			BordersDirty |= txtRandRechts.Value != actualPaper.BorderRight;
			BordersDirty |= txtObererRandAbSeite2.Value != actualPaper.ObererRandAbSeite2;
			BordersDirty |= EmpOben.Value != actualPaper.EmpOben;
			BordersDirty |= EmpLinks.Value != actualPaper.EmpLinks;
			BordersDirty |= EmpBreite.Value != actualPaper.EmpBreite;
			BordersDirty |= EmpHoehe.Value != actualPaper.EmpHoehe;
			BordersDirty |= AbsOben.Value != actualPaper.AbsOben;
			BordersDirty |= AbsRechts.Value != actualPaper.AbsRechts;
			BordersDirty |= AbsBreite.Value != actualPaper.AbsBreite;
			BordersDirty |= AbsHoehe.Value != actualPaper.AbsHoehe;
			BordersDirty |= LogoOben.Value != actualPaper.LogoOben;
			BordersDirty |= LogoRechts.Value != actualPaper.LogoRechts;
			BordersDirty |= LogoBreite.Value != actualPaper.LogoBreite;
			BordersDirty |= LogoHoehe.Value != actualPaper.LogoHoehe;

			// The float is cast to decimal for the comparison. A stored width of 1.5 shows as 1
			// after clamping, 1 differs from 1.5, and both widths are marked dirty.
			LinieIsDirty |= txtLinienstaerkeDuenn.Value != (decimal)actualPaper.LinieStaerkeDuenn;
			LinieIsDirty |= txtLinienstaerkeDick.Value != (decimal)actualPaper.LinieStaerkeDick;

			FaltUndLochmarkierungIsDirty |= CBxLochFaltMarkierung.Checked != actualPaper.FaltUndLochermarkierungen;
			LogoAutomaticSizeIsDirty |= opLogoDefaultHandling.Checked != actualPaper.LogoAutomaticSize;

			// Each group is written as a whole, so one changed field rewrites all values in its
			// group.
			if (BordersDirty)
			{
				// The cast to int drops any fraction; the controls shown here have no decimal
				// places, so nothing is lost.
				actualPaper.BorderTop = (int)txtRandOben.Value;
				actualPaper.BorderBottom = (int)txtRandUnten.Value;
				actualPaper.BorderLeft = (int)txtRandLinks.Value;
				actualPaper.BorderRight = (int)txtRandRechts.Value;
				actualPaper.ObererRandAbSeite2 = (int)txtObererRandAbSeite2.Value;
				actualPaper.EmpOben = (int)EmpOben.Value;
				actualPaper.EmpLinks = (int)EmpLinks.Value;
				actualPaper.EmpBreite = (int)EmpBreite.Value;
				actualPaper.EmpHoehe = (int)EmpHoehe.Value;
				actualPaper.AbsOben = (int)AbsOben.Value;
				actualPaper.AbsRechts = (int)AbsRechts.Value;
				actualPaper.AbsBreite = (int)AbsBreite.Value;
				actualPaper.AbsHoehe = (int)AbsHoehe.Value;
				actualPaper.LogoOben = (int)LogoOben.Value;
				actualPaper.LogoRechts = (int)LogoRechts.Value;
				actualPaper.LogoBreite = (int)LogoBreite.Value;
				actualPaper.LogoHoehe = (int)LogoHoehe.Value;
			}
			// Both widths go back as floats; for example, a control value of 0.3 becomes 0.3f on
			// the paper.
			if (LinieIsDirty)
			{
				actualPaper.LinieStaerkeDuenn = (float)txtLinienstaerkeDuenn.Value;
				actualPaper.LinieStaerkeDick = (float)txtLinienstaerkeDick.Value;
			}
			if (FaltUndLochmarkierungIsDirty)
			{
				actualPaper.FaltUndLochermarkierungen = CBxLochFaltMarkierung.Checked;
			}
			if (LogoAutomaticSizeIsDirty)
			{
				actualPaper.LogoAutomaticSize = opLogoDefaultHandling.Checked;
			}
		}

		#region Erläuterung
		/// <summary>
		/// Properties for the active Report (Paper).
		/// </summary>
		#endregion Erläuterung
		private LLReportContainerBase ActualPaper
		{
			// Reading this property is not side-effect free: it copies the current control values
			// into actualPaper and raises the dirty flags for every value that differs. Code that
			// only wants the object without that sync reads the actualPaper field instead.
			get
			{
				// When no paper is loaded, the sync is skipped and null is returned, so callers
				// can test for a paper through the property.
				if (actualPaper != null)
					SetBerichtDruckraenderUndLinien();
				return actualPaper;
			}
			set
			{
				// The reference comparison means assigning the same instance again does not refill
				// the controls; callers assign null first when they need a reload.
				if (actualPaper != value)
				{
					// The field is set before the fill because GetBerichtDruckraender reads
					// actualPaper.
					actualPaper = value;
					// Assigning null leaves the controls showing the previous paper's values.
					if (value != null)
					{
						GetBerichtDruckraender();
					}
				}
			}
		}

		/// <summary>
		/// Switching the selected paper first saves pending changes of the old one, so edits are
		/// not lost when the next paper is loaded.
		/// </summary>
		private void CBxBerichtstypen_SelectedValueChanged(object sender, EventArgs e)
		{
			// The items are DataRowViews because the source is the bound DataTable; with no
			// selection the handler does nothing.
			DataRowView drw = CBxBerichtstypen.SelectedItem as DataRowView;
			if (drw == null) return;

			// The preview is cleared first so that no image of the previous paper stays visible
			// when the new one has no paper.
			okLogoBox1.Image = null;

			// Reading the property syncs the controls into the old paper first, so the flag test
			// below sees the latest edits.
			if (this.ActualPaper != null)
			{
				if (BordersDirty || LinieIsDirty || FaltUndLochmarkierungIsDirty || LogoAutomaticSizeIsDirty)
				{
					// The store runs before SetProjectType below, so the old paper is saved under
					// its own project type.
					LOGIC.StorePaper(this.actualPaper);
					BordersDirty = false;
					LinieIsDirty = false;
					FaltUndLochmarkierungIsDirty = false;
					LogoAutomaticSizeIsDirty = false;
				}
			}
			// Setting null forces the setter to refill the controls even if GetPageReport returns
			// the same instance again.
			this.ActualPaper = null;

			// The new type has to be set before GetPageReport, which reads it.
			LOGIC.SetProjectType((Int32)drw[Col_Value]);
			LLReportContainerBase paper = LOGIC.GetPageReport();

			// If no paper comes back, the preview stays cleared and ActualPaper stays null.
			if (paper != null)
			{
				this.okLogoBox1.LogoData = paper.PreviewFile;
				this.ActualPaper = paper;
			}

		}

		/// <summary>
		/// Matches Edit's signature so that BeginInvoke can queue it on the form's message loop.
		/// </summary>
		private delegate Boolean EditInvoke();

		private void BtnEdit_Click(object sender, EventArgs e)
		{

			// The designer is started after the click handler returns, so the button event
			// finishes before the modal designer runs; the result of Edit is discarded.
			this.BeginInvoke(new EditInvoke(LOGIC.Edit));

		}

		/// <summary>
		/// Gives the adapter the current paper; reading through the property syncs the control
		/// values into it first. It returns true in every case.
		/// </summary>
		private Boolean PA_GetReportExt(Object sender, out LLReportContainerBase Report)
		{
			Report = this.ActualPaper;
			return true;
		}

		/// <summary>
		/// Set only by CmdSetActualVersion and cleared in PA_StoreTempFilesExt.
		/// GetBerichtDruckraender and the selection handler leave it alone, and only OnSaveOnExit
		/// tests it.
		/// </summary>
		private Boolean VersionIsDirty;

		/// <summary>
		/// Called by the adapter when the designer has saved. The owned settings of the current
		/// paper are copied into the new report by a serialize and deserialize round trip, so
		/// margins and similar values survive while the report, printer and preview files come from
		/// the designer.
		/// </summary>
		private Boolean PA_StoreTempFilesExt(Object sender, LLReportContainerBase Report)
		{
			// The old paper takes the designer's three file fields before the round trip below.
			actualPaper.PreviewFile = Report.PreviewFile;
			actualPaper.PrinterFile = Report.PrinterFile;
			actualPaper.ReportFile = Report.ReportFile;


			// Writer and reader are disposed by their using blocks; the bytes go through ToArray
			// between them.
			using (SerializationWriter srWriter = new SerializationWriter())
			{
				actualPaper.SerializeOwnedData(srWriter, null);
				using (SerializationReader srReader = new SerializationReader(srWriter.ToArray()))
				{
					Report.DeserializeOwnedData(srReader, null);
				}
			}
			// From here on the designer's report object is the current paper.
			actualPaper = Report;

			// The preview is refreshed from the designer's file.
			okLogoBox1.LogoData = Report.PreviewFile;

			// Going through the property syncs the controls once more before the paper is stored.
			LOGIC.StorePaper(this.ActualPaper);

			// All flags, including VersionIsDirty, are cleared because the paper was just stored.
			BordersDirty = false;
			LinieIsDirty = false;
			FaltUndLochmarkierungIsDirty = false;
			LogoAutomaticSizeIsDirty = false;
			VersionIsDirty = false;

			return true;
		}

		/// <summary>
		/// The selection handler first stores pending edits, so the reset covers them too, and after
		/// the reset reloads the default paper and refreshes controls and preview.
		/// </summary>
		private void BtnReset_Click(object sender, EventArgs e)
		{
			CBxBerichtstypen_SelectedValueChanged(null, null);
			// The reset acts on the project type set by the first handler call.
			LOGIC.ResetPageReport();
			CBxBerichtstypen_SelectedValueChanged(null, null);
		}

		/// <summary>
		/// A placeholder entry is shown until the drop-down builds the real list.
		/// </summary>
		private void BtnLoadBackup_GotFocus(object sender, EventArgs e)
		{
			// The list is rebuilt on every drop-down, so focus only clears the old entries and
			// shows the placeholder.
			BtnLoadBackup.KitContextMenuItems.Items.Clear();
			BtnLoadBackup.KitContextMenuItems.Items.Add(CMCHelper.CreateMenuHeading("creating..."));
		}

		private void BtnLoadBackup_DropDown(object sender, ContextPositionMenuArgs e)
		{
			BtnLoadBackup.KitContextMenuItems.Items.Clear();
			BtnLoadBackup.KitContextMenuItems.Items.Add(CMCHelper.CreateMenuHeading("gefundene Briefpapier Sicherungen"));

			// Same backup root as in MustLoadBackupBeAvailable and the file dialog's start folder.
			String backupRoot = Path.Combine(OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionBase), "Plugins\\KIT_PrintManager");
			if (Directory.Exists(backupRoot))
			{
				// The search is recursive, so backups in nested .backup folders are listed too.
				String[] backupDirectories = Directory.GetDirectories(backupRoot, "*.backup", SearchOption.AllDirectories);
				// Numbering runs across all folders, so each entry has a distinct number even when
				// several folders hold files.
				int backupNumber = 1;
				foreach (String backupDirectory in backupDirectories)
				{
					// Only the top level of each .backup folder is searched for .mem files. For
					// example, folders holding 2 and 1 files give "Sicherung 1" to "Sicherung 3".
					String[] backupFiles = Directory.GetFiles(backupDirectory, "*.mem");
					foreach (String backupFile in backupFiles)
					{
						// The full file path is stored in the menu item's Tag and read back in
						// LoadFileWithMenueEntry.
						BtnLoadBackup.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("Sicherung " + Convert.ToString(backupNumber) + " ..... (Dateiname: " + Path.GetFileName(backupFile) + ")", backupFile, new EventHandler(LoadFileWithMenueEntry)));
						backupNumber++;
					}
				}
			}

			// The search heading and the dialog entry are added whether or not backups were found.
			BtnLoadBackup.KitContextMenuItems.Items.Add(CMCHelper.CreateMenuHeading("Briefpapier Sicherung suchen"));
			BtnLoadBackup.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("Auswahlfenster öffnen... (nur mit Support)", null, new EventHandler(OpenBackupFileSelectBox)));
		}

		private void LoadFileWithMenueEntry(object sender, EventArgs e)
		{
			// The Tag holds the full path that DropDown stored; the cast expects the sender to be
			// a KryptonContextMenuItem.
			String backupFilePath = (String)((KryptonContextMenuItem)sender).Tag;
			LoadBackupFile(backupFilePath);
		}

		/// <summary>
		/// Nothing is changed unless the user confirms; the default button is Cancel.
		/// </summary>
		private void LoadBackupFile(String backupFilePath)
		{
			// Button2, Cancel, is the default, so pressing Enter leaves the settings untouched.
			if (MessageBox.Show("Wollen Sie wirklich mit dem gesicherten Briefpapier Ihre aktuellen Einstellungen überschreiben?", "Briefpapier Sicherung laden", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.OK)
			{
				try
				{
					// The result is cast with as. An object of another type gives null, and then
					// nothing changes and no message appears.
					LL12PrintAdapter.ReportContainer backup = IxvoTia.OfficeKit.Memento.Memento.Deserializer.FromDisk(backupFilePath, false) as LL12PrintAdapter.ReportContainer;
					if (backup != null)
					{
						// The setter refills the controls and clears the flags, so the flags are
						// raised afterwards to make the loaded backup be saved on close.
						ActualPaper = backup;
						BordersDirty = LinieIsDirty = FaltUndLochmarkierungIsDirty = true;
						MessageBox.Show("Die Sicherung Ihres Briefpapieres konnte geladen werden. Überprüfen Sie bitte ob dies die richtige Sicherung war.", "Briefpapier Sicherung laden", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
				}
				catch (Exception ex)
				{
					// Errors from reading the file or from the setter are traced and shown. If
					// deserializing threw, the current paper is left as it was.
					Trace.TraceError(ErrorHandler.GetErrorDescription(ex));
					MessageBox.Show("Es ist ein Fehler beim laden der Briefpapier Sicherung aufgetreten" + Environment.NewLine + Environment.NewLine + "Fehlertext:" + ErrorHandler.GetErrorMessages(ex), "Briefpapier Sicherung laden", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		private void OpenBackupFileSelectBox(object sender, EventArgs e)
		{
			// The dialog is disposed by the using block after it closes.
			using (OpenFileDialog fileDialog = new OpenFileDialog())
			{
				fileDialog.Title = "Briefpapier Sicherung laden";
				fileDialog.DefaultExt = ".backup";
				fileDialog.CheckFileExists = true;
				fileDialog.InitialDirectory = Path.Combine(OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionBase), "Plugins\\KIT_PrintManager");
				fileDialog.Filter = "Sicherungs Dateien|*mem";

				switch (fileDialog.ShowDialog())
				{
					// Only these results load a file; every other dialog result does nothing.
					case DialogResult.OK:
					case DialogResult.Retry:
					case DialogResult.Yes:
						LoadBackupFile(fileDialog.FileName);
						break;
				}
			}
		}

		/// <summary>
		/// Returns true at the first .backup folder holding at least one .mem file; false if the
		/// root does not exist or no such file is found.
		/// </summary>
		private Boolean MustLoadBackupBeAvailable()
		{
			// Checks the same folders that DropDown lists, so the button is shown only when the
			// menu would have an entry.
			String backupRoot = Path.Combine(OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionBase), "Plugins\\KIT_PrintManager");
			if (Directory.Exists(backupRoot))
			{
				String[] backupDirectories = Directory.GetDirectories(backupRoot, "*.backup", SearchOption.AllDirectories);
				foreach (String backupDirectory in backupDirectories)
				{
					if (Directory.GetFiles(backupDirectory, "*.mem").Length != 0)
					{
						return true;
					}
				}
			}
			return false;
		}

		protected override void OnSaveOnExit(FormClosingEventArgs e)
		{
			// The base runs first and may set e.Cancel, which the check below reads.
			base.OnSaveOnExit(e);
			// Nothing is stored when closing is cancelled, the dialog was cancelled, or no paper
			// is loaded.
			if (!e.Cancel && this.DialogResult != DialogResult.Cancel && ActualPaper != null)
			{
				// Reading ActualPaper above has already synced the controls, so these flags
				// include the user's latest edits.
				if (BordersDirty || LinieIsDirty || FaltUndLochmarkierungIsDirty || LogoAutomaticSizeIsDirty || VersionIsDirty)
				{
					// The field is passed because the property read in the condition has already
					// synced the controls.
					LOGIC.StorePaper(actualPaper);
				}
			}
		}

		private void CmdFindReplaceInReports_Execute(object sender, EventArgs e)
		{
			// Find and replace runs first, then the current type's paper is reloaded. If
			// GetPageReport returns the instance already held, the setter does not refill the
			// controls.
			LOGIC.ReportFindReplace();
			LLReportContainerBase paper = LOGIC.GetPageReport();
			if (paper != null)
			{
				okLogoBox1.LogoData = paper.PreviewFile;
				ActualPaper = paper;
			}
		}

		private void CmdSetActualVersion_Execute(object sender, EventArgs e)
		{
			// Only a paper whose version differs from the latest is changed.
			if (actualPaper.CompareToLatestVersion() != 0)
			{
				// The variables are read before the version change and written back after it, so
				// the values survive the switch to 2.0.1.
				Dictionary<String, Object> varDictionary = actualPaper.GetVarDictionary();
				// Fixed target version 2.0.1, the same triple shown as the editor version.
				actualPaper.MajorVersion = 2;
				actualPaper.MinorVersion = 0;
				actualPaper.BuildVersion = 1;
				actualPaper.SetVarDictionary(varDictionary);
				// The controls are refilled from the updated paper; VersionIsDirty makes the
				// change be stored on exit.
				GetBerichtDruckraender();
				VersionIsDirty = true;
			}
		}

		/// <summary>
		/// Builds one row per BerichtsTypen value with its description, the enum value and its
		/// default value as config key.
		/// </summary>
		private System.Data.DataTable CreateBerichtsTypen()
		{
			// The Value column is typed as the enum, and the selection handler casts that value to
			// Int32.
			System.Data.DataTable df = new System.Data.DataTable("Berichtstypen");


			df.Columns.AddRange(new System.Data.DataColumn[]{
								new System.Data.DataColumn(ReportSettings.Col_Display, typeof(String) ),
								new System.Data.DataColumn(ReportSettings.Col_Value, typeof(BerichtsTypen) ),
								new System.Data.DataColumn(ReportSettings.Col_ConfigKey, typeof(String) )
							});

			// Adds one row per entry that GetAll returns, in the order it yields them.
			foreach (EnumProperties<BerichtsTypen> eps in EnumProperties<BerichtsTypen>.GetAll())
			{

				df.Rows.Add(
					eps.Description,
					eps.Enum,
					eps.DefaultValue
					);
			}


			return df;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					// The components container holds designer-created components and is disposed
					// with the form.
					components.Dispose();
				}
				// The plugin color style is created in CustomSettings and owned by this form, so
				// it is disposed here.
				if (PCS != null)
				{
					PCS.Dispose();
					PCS = null;
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Created empty here; the designer code may add components to it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private OKSplitContainer SplitContainer1;
		private OKHeaderGroupForMask HGpEinstellungen;
		private System.Windows.Forms.Label LblRandUnten;
		private System.Windows.Forms.Label LblRandOben;
		private System.Windows.Forms.Label LblRandLinks;
		private System.Windows.Forms.Label LblRandRechts;
		private OKNumericUpDown txtRandUnten;
		private OKNumericUpDown txtRandLinks;
		private OKNumericUpDown txtRandRechts;
		private OKNumericUpDown txtRandOben;
		private System.Windows.Forms.GroupBox GrpRaender;
		private OKCommand CmdFindReplaceInReports;
		private System.Windows.Forms.GroupBox GrpLinienstärken;
		private System.Windows.Forms.Label LblLinienstärkeDünn;
		private OKNumericUpDown txtLinienstaerkeDick;
		private OKNumericUpDown txtLinienstaerkeDuenn;
		private System.Windows.Forms.Label LblLinienstärkeDick;
		private OKNumericUpDown txtObererRandAbSeite2;
		private System.Windows.Forms.Label LblObererRandAbSeite2;
		private OKHeaderGroupForMask HGpBriefpapier;
		private OKButton BtnFindReplace;
		private OKButton BtnReset;
		private OKButton BtnEdit;
		/// <summary>
		/// Hidden in the constructor but still driving SetProjectType through its selected value.
		/// </summary>
		private OKCombobox CBxBerichtstypen;
		private OKGroup GrpPreview;
		/// <summary>
		/// The letterhead preview; its container GrpPreview is set invisible in
		/// InitializeComponent.
		/// </summary>
		private OKLogoBox okLogoBox1;
		private System.Windows.Forms.Label LblBriefpapierTypInfo;
		private OKHeaderGroupForMask HGpEinstellungenInfo;
		private System.Windows.Forms.Label LblInfo1;
		private System.Windows.Forms.GroupBox GrpLochFaltMarkierung;
		private OKCheckBox CBxLochFaltMarkierung;
		private System.Windows.Forms.Label LblInfo2;
		private System.Windows.Forms.GroupBox GrpEmpfAdr;
		private OKNumericUpDown EmpBreite;
		private System.Windows.Forms.Label LblEmpOben;
		private OKNumericUpDown EmpLinks;
		private System.Windows.Forms.Label LblEmpBreite;
		private OKNumericUpDown EmpHoehe;
		private System.Windows.Forms.Label LblEmpHoehe;
		private OKNumericUpDown EmpOben;
		private System.Windows.Forms.Label LblEmpLinks;
		private System.Windows.Forms.GroupBox GrpAbsLogo;
		private OKNumericUpDown LogoBreite;
		private System.Windows.Forms.Label LblLogoOben;
		private OKNumericUpDown LogoRechts;
		private System.Windows.Forms.Label LblLogoBreite;
		private OKNumericUpDown LogoHoehe;
		private System.Windows.Forms.Label LblLogoHoehe;
		private OKNumericUpDown LogoOben;
		private System.Windows.Forms.Label LblLogoRechts;
		private System.Windows.Forms.GroupBox GrpAbsAdr;
		/// <summary>
		/// Checked when the paper uses automatic logo size; that disables LogoBreite and LogoHoehe.
		/// </summary>
		private OKRadioButton opLogoDefaultHandling;
		private OKNumericUpDown AbsBreite;
		private System.Windows.Forms.Label LblAbsOben;
		private OKNumericUpDown AbsRechts;
		private System.Windows.Forms.Label LblAbsBreite;
		private OKNumericUpDown AbsHoehe;
		private System.Windows.Forms.Label LblAbsHoehe;
		private OKNumericUpDown AbsOben;
		private System.Windows.Forms.Label LblAbsRechts;
		private OKRadioButton opLogoFixedHandling;
		/// <summary>
		/// Executes CmdSetActualVersion through its KryptonCommand binding.
		/// </summary>
		private OKButton BtnSetToActualVersion;
		private OKCommand CmdSetActualVersion;
		/// <summary>
		/// A split button with Splitter false; clicking anywhere opens the backup menu built in
		/// DropDown.
		/// </summary>
		private OKSplitButton BtnLoadBackup;
		private System.Windows.Forms.Label LblLoadBackupInfo;

		/// <summary>
		/// Designer layout code. It creates the controls, sets the numeric ranges that the clamping
		/// in GetBerichtDruckraender depends on, and wires the Click and Execute handlers.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportSettings));
			this.SplitContainer1 = new OKSplitContainer();
			this.HGpEinstellungenInfo = new OKHeaderGroupForMask();
			this.LblInfo1 = new System.Windows.Forms.Label();
			this.BtnSetToActualVersion = new OKButton();
			this.CmdSetActualVersion = new OKCommand();
			this.BtnFindReplace = new OKButton();
			this.CmdFindReplaceInReports = new OKCommand();
			this.HGpBriefpapier = new OKHeaderGroupForMask();
			this.LblLoadBackupInfo = new System.Windows.Forms.Label();
			this.BtnLoadBackup = new OKSplitButton();
			this.LblInfo2 = new System.Windows.Forms.Label();
			this.BtnReset = new OKButton();
			this.BtnEdit = new OKButton();
			this.CBxBerichtstypen = new OKCombobox();
			this.GrpPreview = new OKGroup();
			this.okLogoBox1 = new OKLogoBox();
			this.LblBriefpapierTypInfo = new System.Windows.Forms.Label();
			this.HGpEinstellungen = new OKHeaderGroupForMask();
			this.GrpAbsLogo = new System.Windows.Forms.GroupBox();
			this.opLogoFixedHandling = new OKRadioButton();
			this.opLogoDefaultHandling = new OKRadioButton();
			this.LogoBreite = new OKNumericUpDown();
			this.LblLogoOben = new System.Windows.Forms.Label();
			this.LogoRechts = new OKNumericUpDown();
			this.LblLogoBreite = new System.Windows.Forms.Label();
			this.LogoHoehe = new OKNumericUpDown();
			this.LblLogoHoehe = new System.Windows.Forms.Label();
			this.LogoOben = new OKNumericUpDown();
			this.LblLogoRechts = new System.Windows.Forms.Label();
			this.GrpAbsAdr = new System.Windows.Forms.GroupBox();
			this.AbsBreite = new OKNumericUpDown();
			this.LblAbsOben = new System.Windows.Forms.Label();
			this.AbsRechts = new OKNumericUpDown();
			this.LblAbsBreite = new System.Windows.Forms.Label();
			this.AbsHoehe = new OKNumericUpDown();
			this.LblAbsHoehe = new System.Windows.Forms.Label();
			this.AbsOben = new OKNumericUpDown();
			this.LblAbsRechts = new System.Windows.Forms.Label();
			this.GrpEmpfAdr = new System.Windows.Forms.GroupBox();
			this.EmpBreite = new OKNumericUpDown();
			this.LblEmpOben = new System.Windows.Forms.Label();
			this.EmpLinks = new OKNumericUpDown();
			this.LblEmpBreite = new System.Windows.Forms.Label();
			this.EmpHoehe = new OKNumericUpDown();
			this.LblEmpHoehe = new System.Windows.Forms.Label();
			this.EmpOben = new OKNumericUpDown();
			this.LblEmpLinks = new System.Windows.Forms.Label();
			this.GrpLochFaltMarkierung = new System.Windows.Forms.GroupBox();
			this.CBxLochFaltMarkierung = new OKCheckBox();
			this.GrpLinienstärken = new System.Windows.Forms.GroupBox();
			this.LblLinienstärkeDünn = new System.Windows.Forms.Label();
			this.txtLinienstaerkeDick = new OKNumericUpDown();
			this.txtLinienstaerkeDuenn = new OKNumericUpDown();
			this.LblLinienstärkeDick = new System.Windows.Forms.Label();
			this.GrpRaender = new System.Windows.Forms.GroupBox();
			this.txtObererRandAbSeite2 = new OKNumericUpDown();
			this.LblObererRandAbSeite2 = new System.Windows.Forms.Label();
			this.txtRandUnten = new OKNumericUpDown();
			this.LblRandOben = new System.Windows.Forms.Label();
			this.txtRandLinks = new OKNumericUpDown();
			this.LblRandUnten = new System.Windows.Forms.Label();
			this.txtRandRechts = new OKNumericUpDown();
			this.LblRandRechts = new System.Windows.Forms.Label();
			this.txtRandOben = new OKNumericUpDown();
			this.LblRandLinks = new System.Windows.Forms.Label();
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
			((System.ComponentModel.ISupportInitialize)(this.SplitContainer1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SplitContainer1.Panel1)).BeginInit();
			this.SplitContainer1.Panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.SplitContainer1.Panel2)).BeginInit();
			this.SplitContainer1.Panel2.SuspendLayout();
			this.SplitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.HGpEinstellungenInfo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.HGpEinstellungenInfo.Panel)).BeginInit();
			this.HGpEinstellungenInfo.Panel.SuspendLayout();
			this.HGpEinstellungenInfo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.HGpBriefpapier)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.HGpBriefpapier.Panel)).BeginInit();
			this.HGpBriefpapier.Panel.SuspendLayout();
			this.HGpBriefpapier.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.GrpPreview)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.GrpPreview.Panel)).BeginInit();
			this.GrpPreview.Panel.SuspendLayout();
			this.GrpPreview.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.okLogoBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.HGpEinstellungen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.HGpEinstellungen.Panel)).BeginInit();
			this.HGpEinstellungen.Panel.SuspendLayout();
			this.HGpEinstellungen.SuspendLayout();
			this.GrpAbsLogo.SuspendLayout();
			this.GrpAbsAdr.SuspendLayout();
			this.GrpEmpfAdr.SuspendLayout();
			this.GrpLochFaltMarkierung.SuspendLayout();
			this.GrpLinienstärken.SuspendLayout();
			this.GrpRaender.SuspendLayout();
			this.SuspendLayout();
			// 
			// OkNavigatorContent
			// 
			this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
			this.OkNavigatorContent.Bar.TabBorderStyle = TabBorderStyle.SquareEqualSmall;
			this.OkNavigatorContent.Bar.TabStyle = TabStyle.Dock;
			this.OkNavigatorContent.Button.ButtonDisplayLogic = ButtonDisplayLogic.None;
			this.OkNavigatorContent.Button.CloseButtonAction = CloseButtonAction.None;
			this.OkNavigatorContent.Button.CloseButtonDisplay = ButtonDisplay.Hide;
			this.OkNavigatorContent.Group.GroupBackStyle = (PaletteBackStyle)45;
			this.OkNavigatorContent.Group.GroupBorderStyle = (PaletteBorderStyle)44;
			this.OkNavigatorContent.Size = new System.Drawing.Size(895, 643);
			this.OkNavigatorContent.StateCommon.HeaderGroup.Border.DrawBorders = PaletteDrawBorders.Top;
			this.OkNavigatorContent.StateCommon.HeaderGroup.Border.Width = 1;
			// 
			// OkNavigatorControllerContent
			// 
			this.OkNavigatorControllerContent.Location = new System.Drawing.Point(0, 647);
			this.OkNavigatorControllerContent.Size = new System.Drawing.Size(903, 0);
			// 
			// OkPanelContent
			// 
			this.OkPanelContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.OkPanelContent.Controls.Add(this.SplitContainer1);
			this.OkPanelContent.Location = new System.Drawing.Point(0, 0);
			this.OkPanelContent.PanelBackStyle = (PaletteBackStyle)52;
			this.OkPanelContent.Size = new System.Drawing.Size(895, 643);
			// 
			// Wo5StatusBarMain
			// 
			this.Wo5StatusBarMain.Location = new System.Drawing.Point(0, 706);
			this.Wo5StatusBarMain.Size = new System.Drawing.Size(1008, 24);
			// 
			// OkHeaderGroupMain
			// 
			this.OkHeaderGroupMain.Size = new System.Drawing.Size(1008, 682);
			this.OkHeaderGroupMain.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(237, 237, 237);
			this.OkHeaderGroupMain.StateCommon.Back.ColorStyle = PaletteColorStyle.Solid;
			this.OkHeaderGroupMain.StateCommon.Border.DrawBorders = PaletteDrawBorders.None;
			this.OkHeaderGroupMain.StateCommon.Border.Width = 1;
			this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
			this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
			this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = System.Drawing.Color.WhiteSmoke;
			this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = PaletteColorStyle.Solid;
			this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(-1, 7, -1, 5);
			this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Color1 = System.Drawing.Color.White;
			this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
			this.OkHeaderGroupMain.StateNormal.Border.DrawBorders = PaletteDrawBorders.None;
			this.OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
			this.OkHeaderGroupMain.ValuesPrimary.Description = "12.02.2008";
			this.OkHeaderGroupMain.ValuesPrimary.Heading = "... PluginTitle";
			this.OkHeaderGroupMain.ValuesPrimary.Image = null;
			this.OkHeaderGroupMain.ValuesSecondary.Heading = "";
			// 
			// OkPanelButtonBar
			// 
			this.OkPanelButtonBar.Location = new System.Drawing.Point(898, 0);
			this.OkPanelButtonBar.Size = new System.Drawing.Size(110, 643);
			this.OkPanelButtonBar.TabIndex = 0;
			// 
			// OkButtons
			// 
			this.OkButtonSortSplit.Values.ExtraText = "Sortieren";
			this.OkButtonSortSplit.Values.Text = "";
			this.OkButtonSendSplit.Values.ExtraText = "Senden";
			this.OkButtonSendSplit.Values.Text = "";
			this.OkButtonExport.Values.ExtraText = "Exportieren";
			this.OkButtonExport.Values.Text = "";
			this.OkButtonCancel.Values.ExtraText = "Abbrechen";
			this.OkButtonCancel.Values.Text = "";
			this.OkButtonOK.Values.ExtraText = "OK";
			this.OkButtonOK.Values.Text = "";
			this.OkButtonOKSplit.Values.ExtraText = "OK";
			this.OkButtonOKSplit.Values.Text = "";
			this.OkButtonSettings.Values.ExtraText = "Einstellungen";
			this.OkButtonSettings.Values.Text = "";
			this.OkButtonFilterSplit.Values.ExtraText = "Filtern";
			this.OkButtonFilterSplit.Values.Text = "";
			this.OkButtonPrintSplit.Values.ExtraText = "Drucken";
			this.OkButtonPrintSplit.Values.Text = "";
			this.OkButtonNewSplit.Values.ExtraText = "Neu";
			this.OkButtonNewSplit.Values.Text = "";
			this.OkButtonPrint.Values.ExtraText = "Drucken";
			this.OkButtonPrint.Values.Text = "";
			this.OkButtonDelete.Values.ExtraText = "Löschen";
			this.OkButtonDelete.Values.Text = "";
			this.OkButtonEdit.Values.ExtraText = "Bearbeiten";
			this.OkButtonEdit.Values.Text = "";
			this.OkButtonNew.Values.ExtraText = "Neu";
			this.OkButtonNew.Values.Text = "";
			this.OkButtonClose.Values.ExtraText = "Schließen";
			this.OkButtonClose.Values.Text = "";
			// 
			// SplitContainer1
			// 
			this.SplitContainer1.Cursor = System.Windows.Forms.Cursors.Default;
			this.SplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.SplitContainer1.IsSplitterFixed = true;
			this.SplitContainer1.Location = new System.Drawing.Point(0, 0);
			this.SplitContainer1.Name = "SplitContainer1";
			// 
			// SplitContainer1.Panel1
			// 
			this.SplitContainer1.Panel1.Controls.Add(this.HGpEinstellungenInfo);
			this.SplitContainer1.Panel1.Controls.Add(this.HGpBriefpapier);
			this.SplitContainer1.Panel1.Padding = new System.Windows.Forms.Padding(15, 15, 0, 15);
			this.SplitContainer1.Panel1.PanelBackStyle = (PaletteBackStyle)52;
			// 
			// SplitContainer1.Panel2
			// 
			this.SplitContainer1.Panel2.Controls.Add(this.HGpEinstellungen);
			this.SplitContainer1.Panel2.Padding = new System.Windows.Forms.Padding(15);
			this.SplitContainer1.Panel2.PanelBackStyle = (PaletteBackStyle)52;
			this.SplitContainer1.Size = new System.Drawing.Size(895, 643);
			this.SplitContainer1.SplitterDistance = 393;
			this.SplitContainer1.SplitterWidth = 0;
			this.SplitContainer1.TabIndex = 0;
			// 
			// HGpEinstellungenInfo
			// 
			this.HGpEinstellungenInfo.HeaderVisibleSecondary = false;
			this.HGpEinstellungenInfo.Location = new System.Drawing.Point(12, 19);
			this.HGpEinstellungenInfo.Name = "HGpEinstellungenInfo";
			// 
			// HGpEinstellungenInfo.Panel
			// 
			this.HGpEinstellungenInfo.Panel.Controls.Add(this.LblInfo1);
			this.HGpEinstellungenInfo.Panel.Controls.Add(this.BtnSetToActualVersion);
			this.HGpEinstellungenInfo.Panel.Controls.Add(this.BtnFindReplace);
			this.HGpEinstellungenInfo.Size = new System.Drawing.Size(381, 270);
			this.HGpEinstellungenInfo.TabIndex = 0;
			this.HGpEinstellungenInfo.ValuesPrimary.Heading = "Informationen zum Briefpapier";
			this.HGpEinstellungenInfo.ValuesPrimary.Image = null;
			// 
			// LblInfo1
			// 
			this.LblInfo1.BackColor = System.Drawing.Color.Transparent;
			this.LblInfo1.Location = new System.Drawing.Point(38, 21);
			this.LblInfo1.Name = "LblInfo1";
			this.LblInfo1.Size = new System.Drawing.Size(322, 178);
			this.LblInfo1.TabIndex = 0;
			this.LblInfo1.Text = resources.GetString("LblInfo1.Text");
			// 
			// BtnSetToActualVersion
			// 
			this.BtnSetToActualVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.BtnSetToActualVersion.KryptonCommand = this.CmdSetActualVersion;
			this.BtnSetToActualVersion.Location = new System.Drawing.Point(36, 208);
			this.BtnSetToActualVersion.Name = "BtnSetToActualVersion";
			this.BtnSetToActualVersion.Size = new System.Drawing.Size(151, 25);
			this.BtnSetToActualVersion.TabIndex = 12;
			this.BtnSetToActualVersion.TabStop = false;
			this.BtnSetToActualVersion.Values.Text = "Aktuelle Version setzen";
			// 
			// CmdSetActualVersion
			// 
			this.CmdSetActualVersion.ActiveForAutomaticMenuGeneration = false;
			this.CmdSetActualVersion.ExtraText = "";
			this.CmdSetActualVersion.ImageLarge = null;
			this.CmdSetActualVersion.ImageSmall = null;
			this.CmdSetActualVersion.ShortcutKeyDisplayString = "";
			this.CmdSetActualVersion.ShortcutKeys = System.Windows.Forms.Keys.None;
			this.CmdSetActualVersion.Text = "Aktuelle Version setzen";
			this.CmdSetActualVersion.TextLine1 = "";
			this.CmdSetActualVersion.TextLine2 = "";
			this.CmdSetActualVersion.Execute += new System.EventHandler(this.CmdSetActualVersion_Execute);
			// 
			// BtnFindReplace
			// 
			this.BtnFindReplace.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.BtnFindReplace.KryptonCommand = this.CmdFindReplaceInReports;
			this.BtnFindReplace.Location = new System.Drawing.Point(193, 208);
			this.BtnFindReplace.Name = "BtnFindReplace";
			this.BtnFindReplace.Size = new System.Drawing.Size(151, 25);
			this.BtnFindReplace.TabIndex = 12;
			this.BtnFindReplace.TabStop = false;
			this.BtnFindReplace.Values.Text = "okButton1";
			// 
			// CmdFindReplaceInReports
			// 
			this.CmdFindReplaceInReports.ActiveForAutomaticMenuGeneration = false;
			this.CmdFindReplaceInReports.ExtraText = "";
			this.CmdFindReplaceInReports.ImageLarge = null;
			this.CmdFindReplaceInReports.ImageSmall = null;
			this.CmdFindReplaceInReports.ShortcutKeyDisplayString = "";
			this.CmdFindReplaceInReports.ShortcutKeys = System.Windows.Forms.Keys.None;
			this.CmdFindReplaceInReports.Text = "Report Find/Replace";
			this.CmdFindReplaceInReports.TextLine1 = "";
			this.CmdFindReplaceInReports.TextLine2 = "";
			this.CmdFindReplaceInReports.Execute += new System.EventHandler(this.CmdFindReplaceInReports_Execute);
			// 
			// HGpBriefpapier
			// 
			this.HGpBriefpapier.HeaderVisibleSecondary = false;
			this.HGpBriefpapier.Location = new System.Drawing.Point(12, 300);
			this.HGpBriefpapier.Name = "HGpBriefpapier";
			// 
			// HGpBriefpapier.Panel
			// 
			this.HGpBriefpapier.Panel.Controls.Add(this.LblLoadBackupInfo);
			this.HGpBriefpapier.Panel.Controls.Add(this.BtnLoadBackup);
			this.HGpBriefpapier.Panel.Controls.Add(this.LblInfo2);
			this.HGpBriefpapier.Panel.Controls.Add(this.BtnReset);
			this.HGpBriefpapier.Panel.Controls.Add(this.BtnEdit);
			this.HGpBriefpapier.Panel.Controls.Add(this.CBxBerichtstypen);
			this.HGpBriefpapier.Panel.Controls.Add(this.GrpPreview);
			this.HGpBriefpapier.Panel.Controls.Add(this.LblBriefpapierTypInfo);
			this.HGpBriefpapier.Size = new System.Drawing.Size(381, 328);
			this.HGpBriefpapier.TabIndex = 1;
			this.HGpBriefpapier.ValuesPrimary.Heading = "Erweiterte Einstellungen";
			this.HGpBriefpapier.ValuesPrimary.Image = null;
			// 
			// LblLoadBackupInfo
			// 
			this.LblLoadBackupInfo.BackColor = System.Drawing.Color.Transparent;
			this.LblLoadBackupInfo.Location = new System.Drawing.Point(33, 182);
			this.LblLoadBackupInfo.Name = "LblLoadBackupInfo";
			this.LblLoadBackupInfo.Size = new System.Drawing.Size(328, 56);
			this.LblLoadBackupInfo.TabIndex = 14;
			this.LblLoadBackupInfo.Text = "Falls nach der Installation Ihres letzen Updates/Servicedatei Ihre Briefpapier Einstellungen verlorengegangen sind, dann können Sie eine von uns erstellte Sicherung Ihrer Einstellungen laden.";
			this.LblLoadBackupInfo.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// BtnLoadBackup
			// 
			this.BtnLoadBackup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.BtnLoadBackup.Location = new System.Drawing.Point(36, 247);
			this.BtnLoadBackup.Name = "BtnLoadBackup";
			this.BtnLoadBackup.Size = new System.Drawing.Size(229, 39);
			this.BtnLoadBackup.Splitter = false;
			this.BtnLoadBackup.TabIndex = 2;
			this.BtnLoadBackup.Values.Text = "Sicherung laden...";
			// 
			// LblInfo2
			// 
			this.LblInfo2.BackColor = System.Drawing.Color.Transparent;
			this.LblInfo2.Location = new System.Drawing.Point(33, 23);
			this.LblInfo2.Name = "LblInfo2";
			this.LblInfo2.Size = new System.Drawing.Size(328, 79);
			this.LblInfo2.TabIndex = 13;
			this.LblInfo2.Text = "Damit Sie die erweiterten Einstellungen verändern können\r\nmüssen Sie sich mit dem Berichtsdesigner vertraut machen.\r\n\r\nBitte lesen Sie dazu unbedingt das entsprechende Kapitel im Handbuch.\r\n";
			// 
			// BtnReset
			// 
			this.BtnReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.BtnReset.Location = new System.Drawing.Point(36, 135);
			this.BtnReset.Name = "BtnReset";
			this.BtnReset.Size = new System.Drawing.Size(229, 28);
			this.BtnReset.TabIndex = 1;
			this.BtnReset.Values.Image = global::IxvoTia.Wo5.PrintManager.Properties.Resources.Undo_16;
			this.BtnReset.Values.Text = "Auf Grundeinstellung zurücksetzen";
			this.BtnReset.Click += new System.EventHandler(this.BtnReset_Click);
			// 
			// BtnEdit
			// 
			this.BtnEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.BtnEdit.Location = new System.Drawing.Point(36, 102);
			this.BtnEdit.Name = "BtnEdit";
			this.BtnEdit.Size = new System.Drawing.Size(229, 28);
			this.BtnEdit.TabIndex = 0;
			this.BtnEdit.Values.Image = global::IxvoTia.Wo5.PrintManager.Properties.Resources.FileEdit_16;
			this.BtnEdit.Values.Text = "Bearbeiten";
			this.BtnEdit.Click += new System.EventHandler(this.BtnEdit_Click);
			// 
			// CBxBerichtstypen
			// 
			this.CBxBerichtstypen.AlwaysActive = false;
			this.CBxBerichtstypen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CBxBerichtstypen.DropDownWidth = 170;
			this.CBxBerichtstypen.FormattingEnabled = false;
			this.CBxBerichtstypen.Items.AddRange(new object[] {
			"Listentypen",
			"Kartentypen"});
			this.CBxBerichtstypen.Location = new System.Drawing.Point(51, 92);
			this.CBxBerichtstypen.MarkTextOnEnter = true;
			this.CBxBerichtstypen.Name = "CBxBerichtstypen";
			this.CBxBerichtstypen.ProvidedInfo = "";
			this.CBxBerichtstypen.ShowEditButton = false;
			this.CBxBerichtstypen.Size = new System.Drawing.Size(35, 21);
			this.CBxBerichtstypen.TabIndex = 8;
			this.CBxBerichtstypen.TabOnEnterKey = true;
			// 
			// GrpPreview
			// 
			this.GrpPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.GrpPreview.GroupBackStyle = (PaletteBackStyle)50;
			this.GrpPreview.GroupBorderStyle = (PaletteBorderStyle)21;
			this.GrpPreview.Location = new System.Drawing.Point(71, 90);
			this.GrpPreview.Name = "GrpPreview";
			// 
			// GrpPreview.Panel
			// 
			this.GrpPreview.Panel.Controls.Add(this.okLogoBox1);
			this.GrpPreview.Panel.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.GrpPreview.Size = new System.Drawing.Size(290, 91);
			this.GrpPreview.StateNormal.Border.DrawBorders = PaletteDrawBorders.All;
			this.GrpPreview.StateNormal.Border.Rounding = 3;
			this.GrpPreview.TabIndex = 2;
			this.GrpPreview.Visible = false;
			// 
			// okLogoBox1
			// 
			this.okLogoBox1.BackColor = System.Drawing.Color.Transparent;
			this.okLogoBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.okLogoBox1.ErrorImage = null;
			this.okLogoBox1.InitialImage = null;
			this.okLogoBox1.Location = new System.Drawing.Point(5, 0);
			this.okLogoBox1.Margin = new System.Windows.Forms.Padding(0);
			this.okLogoBox1.Name = "okLogoBox1";
			this.okLogoBox1.Size = new System.Drawing.Size(276, 87);
			this.okLogoBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.okLogoBox1.TabIndex = 9;
			this.okLogoBox1.TabStop = false;
			// 
			// LblBriefpapierTypInfo
			// 
			this.LblBriefpapierTypInfo.AutoSize = true;
			this.LblBriefpapierTypInfo.BackColor = System.Drawing.Color.Transparent;
			this.LblBriefpapierTypInfo.Location = new System.Drawing.Point(75, 83);
			this.LblBriefpapierTypInfo.Name = "LblBriefpapierTypInfo";
			this.LblBriefpapierTypInfo.Size = new System.Drawing.Size(285, 13);
			this.LblBriefpapierTypInfo.TabIndex = 11;
			this.LblBriefpapierTypInfo.Text = "Wählen Sie das Briefpapier aus, das Sie bearbeiten wollen:";
			// 
			// HGpEinstellungen
			// 
			this.HGpEinstellungen.HeaderVisibleSecondary = false;
			this.HGpEinstellungen.Location = new System.Drawing.Point(13, 19);
			this.HGpEinstellungen.Name = "HGpEinstellungen";
			// 
			// HGpEinstellungen.Panel
			// 
			this.HGpEinstellungen.Panel.Controls.Add(this.GrpAbsLogo);
			this.HGpEinstellungen.Panel.Controls.Add(this.GrpAbsAdr);
			this.HGpEinstellungen.Panel.Controls.Add(this.GrpEmpfAdr);
			this.HGpEinstellungen.Panel.Controls.Add(this.GrpLochFaltMarkierung);
			this.HGpEinstellungen.Panel.Controls.Add(this.GrpLinienstärken);
			this.HGpEinstellungen.Panel.Controls.Add(this.GrpRaender);
			this.HGpEinstellungen.Size = new System.Drawing.Size(477, 609);
			this.HGpEinstellungen.TabIndex = 0;
			this.HGpEinstellungen.ValuesPrimary.Heading = "Einstellungen";
			this.HGpEinstellungen.ValuesPrimary.Image = null;
			// 
			// GrpAbsLogo
			// 
			this.GrpAbsLogo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.GrpAbsLogo.BackColor = System.Drawing.Color.Transparent;
			this.GrpAbsLogo.Controls.Add(this.opLogoFixedHandling);
			this.GrpAbsLogo.Controls.Add(this.opLogoDefaultHandling);
			this.GrpAbsLogo.Controls.Add(this.LogoBreite);
			this.GrpAbsLogo.Controls.Add(this.LblLogoOben);
			this.GrpAbsLogo.Controls.Add(this.LogoRechts);
			this.GrpAbsLogo.Controls.Add(this.LblLogoBreite);
			this.GrpAbsLogo.Controls.Add(this.LogoHoehe);
			this.GrpAbsLogo.Controls.Add(this.LblLogoHoehe);
			this.GrpAbsLogo.Controls.Add(this.LogoOben);
			this.GrpAbsLogo.Controls.Add(this.LblLogoRechts);
			this.GrpAbsLogo.ImeMode = System.Windows.Forms.ImeMode.On;
			this.GrpAbsLogo.Location = new System.Drawing.Point(19, 303);
			this.GrpAbsLogo.Name = "GrpAbsLogo";
			this.GrpAbsLogo.Size = new System.Drawing.Size(438, 148);
			this.GrpAbsLogo.TabIndex = 3;
			this.GrpAbsLogo.TabStop = false;
			this.GrpAbsLogo.Text = "Absender (eigene Daten) - Logo";
			// 
			// opLogoFixedHandling
			// 
			this.opLogoFixedHandling.Location = new System.Drawing.Point(29, 52);
			this.opLogoFixedHandling.Name = "opLogoFixedHandling";
			this.opLogoFixedHandling.Size = new System.Drawing.Size(326, 20);
			this.opLogoFixedHandling.TabIndex = 1;
			this.opLogoFixedHandling.Values.Text = "Feste Logogröße verwenden. Das Logo wird eingepasst.";
			// 
			// opLogoDefaultHandling
			// 
			this.opLogoDefaultHandling.Location = new System.Drawing.Point(29, 27);
			this.opLogoDefaultHandling.Name = "opLogoDefaultHandling";
			this.opLogoDefaultHandling.Size = new System.Drawing.Size(423, 20);
			this.opLogoDefaultHandling.TabIndex = 0;
			this.opLogoDefaultHandling.Values.Text = "Logogröße automatisch aus DPI Einstellung in eigenen Daten bestimmen.";
			// 
			// LogoBreite
			// 
			this.LogoBreite.AlwaysActive = false;
			this.LogoBreite.Location = new System.Drawing.Point(364, 92);
			this.LogoBreite.MarkTextOnEnter = true;
			this.LogoBreite.Maximum = new decimal(new int[] {
			200,
			0,
			0,
			0});
			this.LogoBreite.Minimum = new decimal(new int[] {
			20,
			0,
			0,
			0});
			this.LogoBreite.Name = "LogoBreite";
			this.LogoBreite.ProvidedInfo = "";
			this.LogoBreite.Size = new System.Drawing.Size(54, 22);
			this.LogoBreite.TabIndex = 4;
			this.LogoBreite.TabOnEnterKey = true;
			this.LogoBreite.Value = new decimal(new int[] {
			20,
			0,
			0,
			0});
			// 
			// LblLogoOben
			// 
			this.LblLogoOben.BackColor = System.Drawing.Color.Transparent;
			this.LblLogoOben.Location = new System.Drawing.Point(18, 92);
			this.LblLogoOben.Name = "LblLogoOben";
			this.LblLogoOben.Size = new System.Drawing.Size(129, 19);
			this.LblLogoOben.TabIndex = 0;
			this.LblLogoOben.Text = "Abstand von Oben:";
			this.LblLogoOben.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// LogoRechts
			// 
			this.LogoRechts.AlwaysActive = false;
			this.LogoRechts.Location = new System.Drawing.Point(153, 116);
			this.LogoRechts.MarkTextOnEnter = true;
			this.LogoRechts.Maximum = new decimal(new int[] {
			200,
			0,
			0,
			0});
			this.LogoRechts.Name = "LogoRechts";
			this.LogoRechts.ProvidedInfo = "";
			this.LogoRechts.Size = new System.Drawing.Size(54, 22);
			this.LogoRechts.TabIndex = 3;
			this.LogoRechts.TabOnEnterKey = true;
			// 
			// LblLogoBreite
			// 
			this.LblLogoBreite.BackColor = System.Drawing.Color.Transparent;
			this.LblLogoBreite.Location = new System.Drawing.Point(227, 92);
			this.LblLogoBreite.Name = "LblLogoBreite";
			this.LblLogoBreite.Size = new System.Drawing.Size(131, 19);
			this.LblLogoBreite.TabIndex = 14;
			this.LblLogoBreite.Text = "Breite:";
			this.LblLogoBreite.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// LogoHoehe
			// 
			this.LogoHoehe.AlwaysActive = false;
			this.LogoHoehe.Location = new System.Drawing.Point(364, 116);
			this.LogoHoehe.MarkTextOnEnter = true;
			this.LogoHoehe.Maximum = new decimal(new int[] {
			300,
			0,
			0,
			0});
			this.LogoHoehe.Minimum = new decimal(new int[] {
			20,
			0,
			0,
			0});
			this.LogoHoehe.Name = "LogoHoehe";
			this.LogoHoehe.ProvidedInfo = "";
			this.LogoHoehe.Size = new System.Drawing.Size(54, 22);
			this.LogoHoehe.TabIndex = 5;
			this.LogoHoehe.TabOnEnterKey = true;
			this.LogoHoehe.Value = new decimal(new int[] {
			20,
			0,
			0,
			0});
			// 
			// LblLogoHoehe
			// 
			this.LblLogoHoehe.BackColor = System.Drawing.Color.Transparent;
			this.LblLogoHoehe.Location = new System.Drawing.Point(224, 116);
			this.LblLogoHoehe.Name = "LblLogoHoehe";
			this.LblLogoHoehe.Size = new System.Drawing.Size(134, 19);
			this.LblLogoHoehe.TabIndex = 15;
			this.LblLogoHoehe.Text = "Höhe:";
			this.LblLogoHoehe.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// LogoOben
			// 
			this.LogoOben.AlwaysActive = false;
			this.LogoOben.Location = new System.Drawing.Point(153, 92);
			this.LogoOben.MarkTextOnEnter = true;
			this.LogoOben.Name = "LogoOben";
			this.LogoOben.ProvidedInfo = "";
			this.LogoOben.Size = new System.Drawing.Size(54, 22);
			this.LogoOben.TabIndex = 2;
			this.LogoOben.TabOnEnterKey = true;
			// 
			// LblLogoRechts
			// 
			this.LblLogoRechts.BackColor = System.Drawing.Color.Transparent;
			this.LblLogoRechts.Location = new System.Drawing.Point(21, 116);
			this.LblLogoRechts.Name = "LblLogoRechts";
			this.LblLogoRechts.Size = new System.Drawing.Size(126, 19);
			this.LblLogoRechts.TabIndex = 16;
			this.LblLogoRechts.Text = "Abstand von Rechts:";
			this.LblLogoRechts.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// GrpAbsAdr
			// 
			this.GrpAbsAdr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.GrpAbsAdr.BackColor = System.Drawing.Color.Transparent;
			this.GrpAbsAdr.Controls.Add(this.AbsBreite);
			this.GrpAbsAdr.Controls.Add(this.LblAbsOben);
			this.GrpAbsAdr.Controls.Add(this.AbsRechts);
			this.GrpAbsAdr.Controls.Add(this.LblAbsBreite);
			this.GrpAbsAdr.Controls.Add(this.AbsHoehe);
			this.GrpAbsAdr.Controls.Add(this.LblAbsHoehe);
			this.GrpAbsAdr.Controls.Add(this.AbsOben);
			this.GrpAbsAdr.Controls.Add(this.LblAbsRechts);
			this.GrpAbsAdr.ImeMode = System.Windows.Forms.ImeMode.On;
			this.GrpAbsAdr.Location = new System.Drawing.Point(19, 219);
			this.GrpAbsAdr.Name = "GrpAbsAdr";
			this.GrpAbsAdr.Size = new System.Drawing.Size(438, 78);
			this.GrpAbsAdr.TabIndex = 2;
			this.GrpAbsAdr.TabStop = false;
			this.GrpAbsAdr.Text = "Absender (eigene Daten) - Adressfeld";
			// 
			// AbsBreite
			// 
			this.AbsBreite.AlwaysActive = false;
			this.AbsBreite.Location = new System.Drawing.Point(364, 21);
			this.AbsBreite.MarkTextOnEnter = true;
			this.AbsBreite.Minimum = new decimal(new int[] {
			50,
			0,
			0,
			0});
			this.AbsBreite.Name = "AbsBreite";
			this.AbsBreite.ProvidedInfo = "";
			this.AbsBreite.Size = new System.Drawing.Size(54, 22);
			this.AbsBreite.TabIndex = 2;
			this.AbsBreite.TabOnEnterKey = true;
			this.AbsBreite.Value = new decimal(new int[] {
			50,
			0,
			0,
			0});
			// 
			// LblAbsOben
			// 
			this.LblAbsOben.BackColor = System.Drawing.Color.Transparent;
			this.LblAbsOben.Location = new System.Drawing.Point(9, 21);
			this.LblAbsOben.Name = "LblAbsOben";
			this.LblAbsOben.Size = new System.Drawing.Size(138, 19);
			this.LblAbsOben.TabIndex = 18;
			this.LblAbsOben.Text = "Abstand von Oben:";
			this.LblAbsOben.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// AbsRechts
			// 
			this.AbsRechts.AlwaysActive = false;
			this.AbsRechts.Location = new System.Drawing.Point(153, 45);
			this.AbsRechts.MarkTextOnEnter = true;
			this.AbsRechts.Maximum = new decimal(new int[] {
			200,
			0,
			0,
			0});
			this.AbsRechts.Name = "AbsRechts";
			this.AbsRechts.ProvidedInfo = "";
			this.AbsRechts.Size = new System.Drawing.Size(54, 22);
			this.AbsRechts.TabIndex = 1;
			this.AbsRechts.TabOnEnterKey = true;
			// 
			// LblAbsBreite
			// 
			this.LblAbsBreite.BackColor = System.Drawing.Color.Transparent;
			this.LblAbsBreite.Location = new System.Drawing.Point(221, 21);
			this.LblAbsBreite.Name = "LblAbsBreite";
			this.LblAbsBreite.Size = new System.Drawing.Size(137, 19);
			this.LblAbsBreite.TabIndex = 22;
			this.LblAbsBreite.Text = "Breite:";
			this.LblAbsBreite.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// AbsHoehe
			// 
			this.AbsHoehe.AlwaysActive = false;
			this.AbsHoehe.Location = new System.Drawing.Point(364, 45);
			this.AbsHoehe.MarkTextOnEnter = true;
			this.AbsHoehe.Minimum = new decimal(new int[] {
			50,
			0,
			0,
			0});
			this.AbsHoehe.Name = "AbsHoehe";
			this.AbsHoehe.ProvidedInfo = "";
			this.AbsHoehe.Size = new System.Drawing.Size(54, 22);
			this.AbsHoehe.TabIndex = 3;
			this.AbsHoehe.TabOnEnterKey = true;
			this.AbsHoehe.Value = new decimal(new int[] {
			50,
			0,
			0,
			0});
			// 
			// LblAbsHoehe
			// 
			this.LblAbsHoehe.BackColor = System.Drawing.Color.Transparent;
			this.LblAbsHoehe.Location = new System.Drawing.Point(213, 45);
			this.LblAbsHoehe.Name = "LblAbsHoehe";
			this.LblAbsHoehe.Size = new System.Drawing.Size(145, 19);
			this.LblAbsHoehe.TabIndex = 23;
			this.LblAbsHoehe.Text = "Höhe:";
			this.LblAbsHoehe.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// AbsOben
			// 
			this.AbsOben.AlwaysActive = false;
			this.AbsOben.Location = new System.Drawing.Point(153, 21);
			this.AbsOben.MarkTextOnEnter = true;
			this.AbsOben.Maximum = new decimal(new int[] {
			50,
			0,
			0,
			0});
			this.AbsOben.Name = "AbsOben";
			this.AbsOben.ProvidedInfo = "";
			this.AbsOben.Size = new System.Drawing.Size(54, 22);
			this.AbsOben.TabIndex = 0;
			this.AbsOben.TabOnEnterKey = true;
			// 
			// LblAbsRechts
			// 
			this.LblAbsRechts.BackColor = System.Drawing.Color.Transparent;
			this.LblAbsRechts.Location = new System.Drawing.Point(6, 45);
			this.LblAbsRechts.Name = "LblAbsRechts";
			this.LblAbsRechts.Size = new System.Drawing.Size(141, 19);
			this.LblAbsRechts.TabIndex = 24;
			this.LblAbsRechts.Text = "Abstand von Rechts:";
			this.LblAbsRechts.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// GrpEmpfAdr
			// 
			this.GrpEmpfAdr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.GrpEmpfAdr.BackColor = System.Drawing.Color.Transparent;
			this.GrpEmpfAdr.Controls.Add(this.EmpBreite);
			this.GrpEmpfAdr.Controls.Add(this.LblEmpOben);
			this.GrpEmpfAdr.Controls.Add(this.EmpLinks);
			this.GrpEmpfAdr.Controls.Add(this.LblEmpBreite);
			this.GrpEmpfAdr.Controls.Add(this.EmpHoehe);
			this.GrpEmpfAdr.Controls.Add(this.LblEmpHoehe);
			this.GrpEmpfAdr.Controls.Add(this.EmpOben);
			this.GrpEmpfAdr.Controls.Add(this.LblEmpLinks);
			this.GrpEmpfAdr.ImeMode = System.Windows.Forms.ImeMode.On;
			this.GrpEmpfAdr.Location = new System.Drawing.Point(19, 135);
			this.GrpEmpfAdr.Name = "GrpEmpfAdr";
			this.GrpEmpfAdr.Size = new System.Drawing.Size(438, 78);
			this.GrpEmpfAdr.TabIndex = 1;
			this.GrpEmpfAdr.TabStop = false;
			this.GrpEmpfAdr.Text = "Empfänger - Adressfeld";
			// 
			// EmpBreite
			// 
			this.EmpBreite.AlwaysActive = false;
			this.EmpBreite.Location = new System.Drawing.Point(364, 21);
			this.EmpBreite.MarkTextOnEnter = true;
			this.EmpBreite.Maximum = new decimal(new int[] {
			90,
			0,
			0,
			0});
			this.EmpBreite.Minimum = new decimal(new int[] {
			70,
			0,
			0,
			0});
			this.EmpBreite.Name = "EmpBreite";
			this.EmpBreite.ProvidedInfo = "";
			this.EmpBreite.Size = new System.Drawing.Size(54, 22);
			this.EmpBreite.TabIndex = 2;
			this.EmpBreite.TabOnEnterKey = true;
			this.EmpBreite.Value = new decimal(new int[] {
			70,
			0,
			0,
			0});
			// 
			// LblEmpOben
			// 
			this.LblEmpOben.BackColor = System.Drawing.Color.Transparent;
			this.LblEmpOben.Location = new System.Drawing.Point(9, 21);
			this.LblEmpOben.Name = "LblEmpOben";
			this.LblEmpOben.Size = new System.Drawing.Size(138, 19);
			this.LblEmpOben.TabIndex = 0;
			this.LblEmpOben.Text = "Abstand von Oben:";
			this.LblEmpOben.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// EmpLinks
			// 
			this.EmpLinks.AlwaysActive = false;
			this.EmpLinks.Location = new System.Drawing.Point(153, 45);
			this.EmpLinks.MarkTextOnEnter = true;
			this.EmpLinks.Maximum = new decimal(new int[] {
			200,
			0,
			0,
			0});
			this.EmpLinks.Name = "EmpLinks";
			this.EmpLinks.ProvidedInfo = "";
			this.EmpLinks.Size = new System.Drawing.Size(54, 22);
			this.EmpLinks.TabIndex = 1;
			this.EmpLinks.TabOnEnterKey = true;
			this.EmpLinks.Value = new decimal(new int[] {
			20,
			0,
			0,
			0});
			// 
			// LblEmpBreite
			// 
			this.LblEmpBreite.BackColor = System.Drawing.Color.Transparent;
			this.LblEmpBreite.Location = new System.Drawing.Point(221, 21);
			this.LblEmpBreite.Name = "LblEmpBreite";
			this.LblEmpBreite.Size = new System.Drawing.Size(137, 19);
			this.LblEmpBreite.TabIndex = 14;
			this.LblEmpBreite.Text = "Breite:";
			this.LblEmpBreite.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// EmpHoehe
			// 
			this.EmpHoehe.AlwaysActive = false;
			this.EmpHoehe.Location = new System.Drawing.Point(364, 45);
			this.EmpHoehe.MarkTextOnEnter = true;
			this.EmpHoehe.Maximum = new decimal(new int[] {
			50,
			0,
			0,
			0});
			this.EmpHoehe.Minimum = new decimal(new int[] {
			30,
			0,
			0,
			0});
			this.EmpHoehe.Name = "EmpHoehe";
			this.EmpHoehe.ProvidedInfo = "";
			this.EmpHoehe.Size = new System.Drawing.Size(54, 22);
			this.EmpHoehe.TabIndex = 3;
			this.EmpHoehe.TabOnEnterKey = true;
			this.EmpHoehe.Value = new decimal(new int[] {
			30,
			0,
			0,
			0});
			// 
			// LblEmpHoehe
			// 
			this.LblEmpHoehe.BackColor = System.Drawing.Color.Transparent;
			this.LblEmpHoehe.Location = new System.Drawing.Point(213, 45);
			this.LblEmpHoehe.Name = "LblEmpHoehe";
			this.LblEmpHoehe.Size = new System.Drawing.Size(145, 19);
			this.LblEmpHoehe.TabIndex = 15;
			this.LblEmpHoehe.Text = "Höhe:";
			this.LblEmpHoehe.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// EmpOben
			// 
			this.EmpOben.AlwaysActive = false;
			this.EmpOben.Location = new System.Drawing.Point(153, 21);
			this.EmpOben.MarkTextOnEnter = true;
			this.EmpOben.Maximum = new decimal(new int[] {
			65,
			0,
			0,
			0});
			this.EmpOben.Minimum = new decimal(new int[] {
			35,
			0,
			0,
			0});
			this.EmpOben.Name = "EmpOben";
			this.EmpOben.ProvidedInfo = "";
			this.EmpOben.Size = new System.Drawing.Size(54, 22);
			this.EmpOben.TabIndex = 0;
			this.EmpOben.TabOnEnterKey = true;
			this.EmpOben.Value = new decimal(new int[] {
			48,
			0,
			0,
			0});
			// 
			// LblEmpLinks
			// 
			this.LblEmpLinks.BackColor = System.Drawing.Color.Transparent;
			this.LblEmpLinks.Location = new System.Drawing.Point(6, 45);
			this.LblEmpLinks.Name = "LblEmpLinks";
			this.LblEmpLinks.Size = new System.Drawing.Size(141, 19);
			this.LblEmpLinks.TabIndex = 16;
			this.LblEmpLinks.Text = "Abstand von Links:";
			this.LblEmpLinks.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// GrpLochFaltMarkierung
			// 
			this.GrpLochFaltMarkierung.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.GrpLochFaltMarkierung.BackColor = System.Drawing.Color.Transparent;
			this.GrpLochFaltMarkierung.Controls.Add(this.CBxLochFaltMarkierung);
			this.GrpLochFaltMarkierung.ImeMode = System.Windows.Forms.ImeMode.On;
			this.GrpLochFaltMarkierung.Location = new System.Drawing.Point(19, 520);
			this.GrpLochFaltMarkierung.Name = "GrpLochFaltMarkierung";
			this.GrpLochFaltMarkierung.Size = new System.Drawing.Size(438, 47);
			this.GrpLochFaltMarkierung.TabIndex = 5;
			this.GrpLochFaltMarkierung.TabStop = false;
			this.GrpLochFaltMarkierung.Text = "Falt bzw. Lochermarkierungen";
			// 
			// CBxLochFaltMarkierung
			// 
			this.CBxLochFaltMarkierung.Location = new System.Drawing.Point(59, 21);
			this.CBxLochFaltMarkierung.Name = "CBxLochFaltMarkierung";
			this.CBxLochFaltMarkierung.Size = new System.Drawing.Size(310, 20);
			this.CBxLochFaltMarkierung.TabIndex = 0;
			this.CBxLochFaltMarkierung.Values.Text = "Falt, bzw. Lochermarkierung im Ausdruck verwenden";
			// 
			// GrpLinienstärken
			// 
			this.GrpLinienstärken.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.GrpLinienstärken.BackColor = System.Drawing.Color.Transparent;
			this.GrpLinienstärken.Controls.Add(this.LblLinienstärkeDünn);
			this.GrpLinienstärken.Controls.Add(this.txtLinienstaerkeDick);
			this.GrpLinienstärken.Controls.Add(this.txtLinienstaerkeDuenn);
			this.GrpLinienstärken.Controls.Add(this.LblLinienstärkeDick);
			this.GrpLinienstärken.ImeMode = System.Windows.Forms.ImeMode.On;
			this.GrpLinienstärken.Location = new System.Drawing.Point(19, 463);
			this.GrpLinienstärken.Name = "GrpLinienstärken";
			this.GrpLinienstärken.Size = new System.Drawing.Size(438, 52);
			this.GrpLinienstärken.TabIndex = 4;
			this.GrpLinienstärken.TabStop = false;
			this.GrpLinienstärken.Text = "Linienstärken (mm)";
			// 
			// LblLinienstärkeDünn
			// 
			this.LblLinienstärkeDünn.BackColor = System.Drawing.Color.Transparent;
			this.LblLinienstärkeDünn.Location = new System.Drawing.Point(17, 21);
			this.LblLinienstärkeDünn.Name = "LblLinienstärkeDünn";
			this.LblLinienstärkeDünn.Size = new System.Drawing.Size(129, 19);
			this.LblLinienstärkeDünn.TabIndex = 13;
			this.LblLinienstärkeDünn.Text = "Dünn:";
			this.LblLinienstärkeDünn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtLinienstaerkeDick
			// 
			this.txtLinienstaerkeDick.AlwaysActive = false;
			this.txtLinienstaerkeDick.DecimalPlaces = 1;
			this.txtLinienstaerkeDick.Increment = new decimal(new int[] {
			1,
			0,
			0,
			65536});
			this.txtLinienstaerkeDick.Location = new System.Drawing.Point(363, 21);
			this.txtLinienstaerkeDick.MarkTextOnEnter = true;
			this.txtLinienstaerkeDick.Maximum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.txtLinienstaerkeDick.Name = "txtLinienstaerkeDick";
			this.txtLinienstaerkeDick.ProvidedInfo = "";
			this.txtLinienstaerkeDick.Size = new System.Drawing.Size(54, 22);
			this.txtLinienstaerkeDick.TabIndex = 1;
			this.txtLinienstaerkeDick.TabOnEnterKey = true;
			// 
			// txtLinienstaerkeDuenn
			// 
			this.txtLinienstaerkeDuenn.AlwaysActive = false;
			this.txtLinienstaerkeDuenn.DecimalPlaces = 1;
			this.txtLinienstaerkeDuenn.Increment = new decimal(new int[] {
			1,
			0,
			0,
			65536});
			this.txtLinienstaerkeDuenn.Location = new System.Drawing.Point(152, 21);
			this.txtLinienstaerkeDuenn.MarkTextOnEnter = true;
			this.txtLinienstaerkeDuenn.Maximum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.txtLinienstaerkeDuenn.Name = "txtLinienstaerkeDuenn";
			this.txtLinienstaerkeDuenn.ProvidedInfo = "";
			this.txtLinienstaerkeDuenn.Size = new System.Drawing.Size(54, 22);
			this.txtLinienstaerkeDuenn.TabIndex = 0;
			this.txtLinienstaerkeDuenn.TabOnEnterKey = true;
			// 
			// LblLinienstärkeDick
			// 
			this.LblLinienstärkeDick.BackColor = System.Drawing.Color.Transparent;
			this.LblLinienstärkeDick.Location = new System.Drawing.Point(229, 21);
			this.LblLinienstärkeDick.Name = "LblLinienstärkeDick";
			this.LblLinienstärkeDick.Size = new System.Drawing.Size(128, 19);
			this.LblLinienstärkeDick.TabIndex = 16;
			this.LblLinienstärkeDick.Text = "Dick:";
			this.LblLinienstärkeDick.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// GrpRaender
			// 
			this.GrpRaender.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.GrpRaender.BackColor = System.Drawing.Color.Transparent;
			this.GrpRaender.Controls.Add(this.txtObererRandAbSeite2);
			this.GrpRaender.Controls.Add(this.LblObererRandAbSeite2);
			this.GrpRaender.Controls.Add(this.txtRandUnten);
			this.GrpRaender.Controls.Add(this.LblRandOben);
			this.GrpRaender.Controls.Add(this.txtRandLinks);
			this.GrpRaender.Controls.Add(this.LblRandUnten);
			this.GrpRaender.Controls.Add(this.txtRandRechts);
			this.GrpRaender.Controls.Add(this.LblRandRechts);
			this.GrpRaender.Controls.Add(this.txtRandOben);
			this.GrpRaender.Controls.Add(this.LblRandLinks);
			this.GrpRaender.ImeMode = System.Windows.Forms.ImeMode.On;
			this.GrpRaender.Location = new System.Drawing.Point(19, 17);
			this.GrpRaender.Name = "GrpRaender";
			this.GrpRaender.Size = new System.Drawing.Size(438, 112);
			this.GrpRaender.TabIndex = 0;
			this.GrpRaender.TabStop = false;
			this.GrpRaender.Text = "Äussere Ränder (mm)";
			// 
			// txtObererRandAbSeite2
			// 
			this.txtObererRandAbSeite2.AlwaysActive = false;
			this.txtObererRandAbSeite2.Location = new System.Drawing.Point(363, 78);
			this.txtObererRandAbSeite2.MarkTextOnEnter = true;
			this.txtObererRandAbSeite2.Name = "txtObererRandAbSeite2";
			this.txtObererRandAbSeite2.ProvidedInfo = "";
			this.txtObererRandAbSeite2.Size = new System.Drawing.Size(54, 22);
			this.txtObererRandAbSeite2.TabIndex = 4;
			this.txtObererRandAbSeite2.TabOnEnterKey = true;
			// 
			// LblObererRandAbSeite2
			// 
			this.LblObererRandAbSeite2.BackColor = System.Drawing.Color.Transparent;
			this.LblObererRandAbSeite2.Location = new System.Drawing.Point(133, 78);
			this.LblObererRandAbSeite2.Name = "LblObererRandAbSeite2";
			this.LblObererRandAbSeite2.Size = new System.Drawing.Size(224, 19);
			this.LblObererRandAbSeite2.TabIndex = 18;
			this.LblObererRandAbSeite2.Text = "Oberer zusätzlicher Rand ab Druckseite 2:";
			this.LblObererRandAbSeite2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtRandUnten
			// 
			this.txtRandUnten.AlwaysActive = false;
			this.txtRandUnten.Location = new System.Drawing.Point(363, 21);
			this.txtRandUnten.MarkTextOnEnter = true;
			this.txtRandUnten.Maximum = new decimal(new int[] {
			50,
			0,
			0,
			0});
			this.txtRandUnten.Name = "txtRandUnten";
			this.txtRandUnten.ProvidedInfo = "";
			this.txtRandUnten.Size = new System.Drawing.Size(54, 22);
			this.txtRandUnten.TabIndex = 2;
			this.txtRandUnten.TabOnEnterKey = true;
			// 
			// LblRandOben
			// 
			this.LblRandOben.BackColor = System.Drawing.Color.Transparent;
			this.LblRandOben.Location = new System.Drawing.Point(11, 21);
			this.LblRandOben.Name = "LblRandOben";
			this.LblRandOben.Size = new System.Drawing.Size(135, 19);
			this.LblRandOben.TabIndex = 0;
			this.LblRandOben.Text = "Oben:";
			this.LblRandOben.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtRandLinks
			// 
			this.txtRandLinks.AlwaysActive = false;
			this.txtRandLinks.Location = new System.Drawing.Point(152, 45);
			this.txtRandLinks.MarkTextOnEnter = true;
			this.txtRandLinks.Maximum = new decimal(new int[] {
			50,
			0,
			0,
			0});
			this.txtRandLinks.Name = "txtRandLinks";
			this.txtRandLinks.ProvidedInfo = "";
			this.txtRandLinks.Size = new System.Drawing.Size(54, 22);
			this.txtRandLinks.TabIndex = 1;
			this.txtRandLinks.TabOnEnterKey = true;
			// 
			// LblRandUnten
			// 
			this.LblRandUnten.BackColor = System.Drawing.Color.Transparent;
			this.LblRandUnten.Location = new System.Drawing.Point(223, 21);
			this.LblRandUnten.Name = "LblRandUnten";
			this.LblRandUnten.Size = new System.Drawing.Size(134, 19);
			this.LblRandUnten.TabIndex = 14;
			this.LblRandUnten.Text = "Unten:";
			this.LblRandUnten.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtRandRechts
			// 
			this.txtRandRechts.AlwaysActive = false;
			this.txtRandRechts.Location = new System.Drawing.Point(363, 45);
			this.txtRandRechts.MarkTextOnEnter = true;
			this.txtRandRechts.Maximum = new decimal(new int[] {
			50,
			0,
			0,
			0});
			this.txtRandRechts.Name = "txtRandRechts";
			this.txtRandRechts.ProvidedInfo = "";
			this.txtRandRechts.Size = new System.Drawing.Size(54, 22);
			this.txtRandRechts.TabIndex = 3;
			this.txtRandRechts.TabOnEnterKey = true;
			// 
			// LblRandRechts
			// 
			this.LblRandRechts.BackColor = System.Drawing.Color.Transparent;
			this.LblRandRechts.Location = new System.Drawing.Point(226, 45);
			this.LblRandRechts.Name = "LblRandRechts";
			this.LblRandRechts.Size = new System.Drawing.Size(131, 19);
			this.LblRandRechts.TabIndex = 15;
			this.LblRandRechts.Text = "Rechts:";
			this.LblRandRechts.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtRandOben
			// 
			this.txtRandOben.AlwaysActive = false;
			this.txtRandOben.Location = new System.Drawing.Point(152, 21);
			this.txtRandOben.MarkTextOnEnter = true;
			this.txtRandOben.Maximum = new decimal(new int[] {
			80,
			0,
			0,
			0});
			this.txtRandOben.Name = "txtRandOben";
			this.txtRandOben.ProvidedInfo = "";
			this.txtRandOben.Size = new System.Drawing.Size(54, 22);
			this.txtRandOben.TabIndex = 0;
			this.txtRandOben.TabOnEnterKey = true;
			// 
			// LblRandLinks
			// 
			this.LblRandLinks.BackColor = System.Drawing.Color.Transparent;
			this.LblRandLinks.Location = new System.Drawing.Point(14, 45);
			this.LblRandLinks.Name = "LblRandLinks";
			this.LblRandLinks.Size = new System.Drawing.Size(132, 19);
			this.LblRandLinks.TabIndex = 16;
			this.LblRandLinks.Text = "Links:";
			this.LblRandLinks.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ReportSettings
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(1008, 730);
			this.CreateTabPagesMenu = false;
			this.MaskViewMode = (Wo5MaskOnlyInputWindow.ViewMode)1;
			this.Name = "ReportSettings";
			this.Text = "Die Unternehmersoftware  -  Mandant: ";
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
			((System.ComponentModel.ISupportInitialize)(this.SplitContainer1.Panel1)).EndInit();
			this.SplitContainer1.Panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.SplitContainer1.Panel2)).EndInit();
			this.SplitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.SplitContainer1)).EndInit();
			this.SplitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.HGpEinstellungenInfo.Panel)).EndInit();
			this.HGpEinstellungenInfo.Panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.HGpEinstellungenInfo)).EndInit();
			this.HGpEinstellungenInfo.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.HGpBriefpapier.Panel)).EndInit();
			this.HGpBriefpapier.Panel.ResumeLayout(false);
			this.HGpBriefpapier.Panel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.HGpBriefpapier)).EndInit();
			this.HGpBriefpapier.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.GrpPreview.Panel)).EndInit();
			this.GrpPreview.Panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.GrpPreview)).EndInit();
			this.GrpPreview.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.okLogoBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.HGpEinstellungen.Panel)).EndInit();
			this.HGpEinstellungen.Panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.HGpEinstellungen)).EndInit();
			this.HGpEinstellungen.ResumeLayout(false);
			this.GrpAbsLogo.ResumeLayout(false);
			this.GrpAbsLogo.PerformLayout();
			this.GrpAbsAdr.ResumeLayout(false);
			this.GrpEmpfAdr.ResumeLayout(false);
			this.GrpLochFaltMarkierung.ResumeLayout(false);
			this.GrpLochFaltMarkierung.PerformLayout();
			this.GrpLinienstärken.ResumeLayout(false);
			this.GrpRaender.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
