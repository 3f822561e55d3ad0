/*
 * Holds the print setup, label-offset state, printer-settings wrapper and versioned report store
 * that the ListLabel 12 adapter keeps and passes through mementos. PrintSetup and ReportContainer
 * write a BitVector32 header first, with one bit per value that is present. They then write only
 * the flagged values, in a fixed order that their DeserializeOwnedData methods read back in the
 * same order. ReportContainer keeps its page layout values in one dictionary and writes either a
 * legacy field-by-field layout or a versioned layout holding the whole dictionary.
 * LabelOffsetHelper carries the next label position from one printed copy to the next.
 */
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.RegularExpression;
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using evrilix.ListLabel12;
using SimmoTech.Utils.Serialization;
using System.Drawing.Printing;
using IxvoTia.OfficeKit.Memento;
using System.Text.RegularExpressions;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Data;

namespace IxvoTia.Wo5.PrintManager
{
	internal sealed partial class LL12PrintAdapter : KITDisposableMarshalByRefObject, IPrintAdapter, IKitServiceService, IPrintServiceInfos, IPlugin, IPluginEqualityHandling, IKitLifetimeHandling, IWin32Window, ILlPrintAdapter<LlPrintMode, LlProject>, IDisposable
	{
	#region PrintSetup
	/// <summary>
	/// Print settings for one ListLabel 12 job; only the values that are set are stored, and
	/// callers can store a subset by passing a PrintSetupParts value as the serialization context.
	/// </summary>
	[Serializable]
	internal sealed class PrintSetup : LlPrintSetupBase<LlPrintMode, LlProject>
	{
		#region Added/removed properties depending on serialization flags
		/// <summary>
		/// Each flag is one bit in the BitVector32 header, and each bit guards exactly one value in
		/// the stream.
		/// </summary>
		private const Int32 HasReportName = 0x00000001;
		private const Int32 HasTargetFormat = 0x00000002;
		private const Int32 HasPrintMode = 0x00000004;
		private const Int32 HasProjectType = 0x00000008;
		private const Int32 HasExportPlugin = 0x00000010;
		private const Int32 HasPrinterSettings = 0x00000020;
		private const Int32 HasTargetFormatFirst = 0x00000040;
		private const Int32 HasPrinterSettingsFirst = 0x00000080;
		private const Int32 HasNumOfOriginalCopies = 0x00000100;
		#endregion Added/removed properties depending on serialization flags

		#region Methods
		/// <summary>
		/// Defaults: export mode, list project, and one original copy, which is the value that is
		/// never written.
		/// </summary>
		public PrintSetup ()
		{
			PrintMode = LlPrintMode.Export;
			ProjectType = LlProject.List;
			NumOfOriginalCopies = 1;
		}
		#endregion Methods

		#region (De-)serialization
		#region SerializeOwnedData
		/// <summary>
		/// Maps a PrintSetupParts selection to the header bits it may keep; for example
		/// FileAndNumerics gives 0x1 | 0x8 | 0x100 = 0x109.
		/// </summary>
		private int GetFlags (PrintSetupParts printSetupParts)
		{
			switch (printSetupParts) {
				case PrintSetupParts.None:
					return 0;
				case PrintSetupParts.File:
					return HasReportName | HasProjectType;
				case PrintSetupParts.PrintPreview:
					return HasTargetFormat | HasPrintMode | HasExportPlugin | HasPrinterSettings | HasTargetFormatFirst | HasPrinterSettingsFirst;
				case PrintSetupParts.Numerics:
					return HasNumOfOriginalCopies;
				case PrintSetupParts.FileAndPrintPreview:
					return GetFlags (PrintSetupParts.File) | GetFlags (PrintSetupParts.PrintPreview);
				case PrintSetupParts.FileAndNumerics:
					return GetFlags (PrintSetupParts.File) | GetFlags (PrintSetupParts.Numerics);
				case PrintSetupParts.PrintPreviewAndNumerics:
					return GetFlags (PrintSetupParts.PrintPreview) | GetFlags (PrintSetupParts.Numerics);
				// Unknown enum values fall through to All, so every bit is kept and nothing is
				// filtered.
				default:
				case PrintSetupParts.All:
					return unchecked((int) 0xFFFFFFFFL);
			}
		}
		/// <summary>
		/// Sets a bit for each value that carries information: non-empty strings, non-null settings
		/// objects, enum values other than -1, and a copy count above one.
		/// </summary>
		private BitVector32 GetContext ()
		{
			return new BitVector32 ()
			{
				[HasReportName] = !String.IsNullOrEmpty (ReportName),
				[HasTargetFormat] = !String.IsNullOrEmpty (TargetFormat),
				[HasPrintMode] = ((int) PrintMode != -1),
				[HasProjectType] = ((int) ProjectType != -1),
				[HasExportPlugin] = !String.IsNullOrEmpty (ExportPlugin),
				[HasPrinterSettings] = PrinterSettings != null,
				[HasTargetFormatFirst] = !String.IsNullOrEmpty (TargetFormatFirst),
				[HasPrinterSettingsFirst] = PrinterSettingsFirst != null,
				[HasNumOfOriginalCopies] = NumOfOriginalCopies > 1,
			};
		}
		/// <summary>
		/// The header is masked before it is written, so the reader sees exactly which values
		/// follow; values are then written in flag order.
		/// </summary>
		public override void SerializeOwnedData (SerializationWriter writer, object context)
		{
			BitVector32 ctx = GetContext ();
			// Only a PrintSetupParts context filters; with null or any other context, every
			// present value is written.
			if (context is PrintSetupParts) {
				ctx = new BitVector32 (ctx.Data & GetFlags ((PrintSetupParts) context));
			}
			// Example: ReportName and TargetFormat are set and the context is File; GetContext
			// gives at least 0x3, and the mask 0x9 leaves 0x1, so only ReportName follows the
			// header.
			writer.WriteOptimized (ctx);
			if (ctx[HasReportName])
				writer.WriteOptimized (ReportName);
			if (ctx[HasTargetFormat])
				writer.WriteOptimized (TargetFormat);
			if (ctx[HasPrintMode])
				writer.WriteOptimized ((int) PrintMode);
			if (ctx[HasProjectType])
				writer.WriteOptimized ((int) ProjectType);
			if (ctx[HasExportPlugin])
				writer.WriteOptimized (ExportPlugin);
			if (ctx[HasPrinterSettings])
				writer.WriteObject (PrinterSettings);
			if (ctx[HasTargetFormatFirst])
				writer.WriteOptimized (TargetFormatFirst);
			if (ctx[HasPrinterSettingsFirst])
				writer.WriteObject (PrinterSettingsFirst);
			if (ctx[HasNumOfOriginalCopies])
				writer.WriteOptimized (NumOfOriginalCopies);
		}
		#endregion SerializeOwnedData

		#region DeserializeOwnedData
		/// <summary>
		/// Reads values in the same order SerializeOwnedData wrote them; values whose bit is clear
		/// keep their current values, such as the constructor defaults.
		/// </summary>
		public override void DeserializeOwnedData (SerializationReader reader, object context)
		{
			BitVector32 ctx = reader.ReadOptimizedBitVector32 ();
			// The reader must get the same PrintSetupParts context the writer used, because the
			// masked bits decide which values are read one after another from the stream.
			if (context is PrintSetupParts) {
				var filter = GetFlags ((PrintSetupParts) context);
				ctx = new BitVector32 (ctx.Data & filter);
			}
			if (ctx[HasReportName])
				ReportName = reader.ReadOptimizedString ();
			if (ctx[HasTargetFormat])
				TargetFormat = reader.ReadOptimizedString ();
			if (ctx[HasPrintMode])
				PrintMode = (LlPrintMode) reader.ReadOptimizedInt32 ();
			if (ctx[HasProjectType])
				ProjectType = (LlProject) reader.ReadOptimizedInt32 ();
			if (ctx[HasExportPlugin])
				ExportPlugin = reader.ReadOptimizedString ();
			// PrinterSettings is read as a plain object, whatever type the writer stored.
			if (ctx[HasPrinterSettings])
				PrinterSettings = reader.ReadObject ();
			if (ctx[HasTargetFormatFirst])
				TargetFormatFirst = reader.ReadOptimizedString ();
			if (ctx[HasPrinterSettingsFirst])
				PrinterSettingsFirst = reader.ReadObject ();
			if (ctx[HasNumOfOriginalCopies])
				NumOfOriginalCopies = reader.ReadOptimizedInt32 ();
		}
		#endregion DeserializeOwnedData

		#region MementoOwnerType
		/// <summary>
		/// Ties this memento type to the outer adapter class.
		/// </summary>
		public override Type MementoOwnerType
		{
			get { return typeof (LL12PrintAdapter); }
		}
		#endregion MementoOwnerType
		#endregion (De-)serialization

		/// <summary>
		/// Fixed mode values that the shared base class requests for export and preview runs.
		/// </summary>
		public override LlPrintMode GetExportPrintMode ()
		{
			return LlPrintMode.Export;
		}
		public override LlPrintMode GetPreviewPrintMode ()
		{
			return LlPrintMode.Preview;
		}
	}

	#endregion PrintSetup

	#region Allgemeines
	#region Adapter-Liste
	/// <summary>
	/// Static, so the list is shared by all adapter instances in the application domain.
	/// </summary>
	internal static List<LL12PrintAdapter> CurrentlyActiveAdapters = new List<LL12PrintAdapter> ();
	#endregion
	#region Parser
	/// <summary>
	/// Both parsers are created once per type and shared by all adapters.
	/// </summary>
	private static Regex RelationFieldParser = new LL12_RelationFieldParser ();
	private static Regex FieldPathParser = new LL12_FieldParser ();
	#endregion
	#endregion

	#region LabelOffsetHelper CLASS
	/// <summary>
	/// Label-offset state kept across the copies of a print series, so each copy starts where the
	/// previous one ended on the label sheet.
	/// </summary>
	private sealed class LabelOffsetHelper
	{
		/// <summary>
		/// LabelsPerPage of zero or less, including the initial -1, makes the next copy restart at
		/// offset 0.
		/// </summary>
		public int LabelsPerPage = -1;
		public int LabelsPerCopy = -1;
		/// <summary>
		/// -1 means the offset has not been read yet; the first call takes it from the ListLabel
		/// print option.
		/// </summary>
		public int NextOffset = -1;
		public int NumberOfActualCopy = -1;
		public Boolean ShowOffsetDialogEachTime = true;

		/// <summary>
		/// Reads or asks for the start offset, applies it to the current print job, then computes
		/// the offset for the next copy.
		/// </summary>
		public void LLPrint_HandleOffset (OKListLabel LL)
		{
			//Label-offset ermitteln
			if (NextOffset == -1)
				NextOffset = LL.Core.LlPrintGetOption (LlPrintOption.Offset);
			
			// Counts the copies handled; it starts at -1, so the first call sets it to 0.
			NumberOfActualCopy += 1;
			
			if (ShowOffsetDialogEachTime)
			{
				using (LabelOffsetDialog dlg = new LabelOffsetDialog())
				{
					// The dialog shows a 1-based position, so the 0-based offset is shifted by one
					// and clamped to the control's range.
					dlg.LabelOffset.Value = Math.Min (Math.Max(NextOffset + 1, (int) dlg.LabelOffset.Minimum), (int) dlg.LabelOffset.Maximum);
					if (dlg.ShowDialog() == DialogResult.OK)
					{
						// Converts the chosen 1-based position back to the 0-based offset
						// ListLabel expects.
						NextOffset = (int) dlg.LabelOffset.Value - 1;
					}
					else
					{
						// Cancelling the dialog stops the whole print series by throwing, so no
						// offset is set for this copy.
						throw new IxvoTia.OfficeKit.ErrorHandling.ErrorHandler.AbortException ("Abbruch durch USER in Dialog LabelOffset");
					}
				}
				// Unter Mono hat jede Domäne ihre eigene Nachrichtenschlange: in der des Druck-Managers läuft nach dem Dialog
				// keine mehr (Folgedruck der Serie), das Schließen bliebe liegen und der Dialog auf dem Bildschirm stehen.
				Application.DoEvents();
			}
			
			//Label-offset aktuellen Druck zuweisen
			LL.Core.LlPrintSetOption (LlPrintOption.Offset, NextOffset);
			// Example: 24 labels per page, 10 per copy, offset 20 gives (20 + 10) % 24 = 6 for the
			// next copy.
			NextOffset = LabelsPerPage <= 0 ? 0 : (NextOffset + LabelsPerCopy) % LabelsPerPage;
		}
	}
	#endregion LabelOffsetHelper CLASS



	#region PrinterSettingContainer CLASS
	/// <summary>
	/// StorageContainer für einen PrinterSettings zur Ablage im Memento, realisiert das damit notwendige
	/// Serialization-Interface.
	/// </summary>
	[StructLayout (LayoutKind.Auto)]
	private sealed class PrinterSettingContainer:
		NeitherNestedNorInternalDataMemento
	{
		/// <summary>
		/// The wrapped settings object that is written to and read from the memento stream.
		/// </summary>
		internal PrinterSettings PS;

	#region Konstruktoren
		public PrinterSettingContainer (): base ()
		{ }
		public PrinterSettingContainer (PrinterSettings PS): this ()
		{
			this.PS = PS;
		}
	#endregion Konstruktoren
	
	#region (De-)serialization
	#region MementoOwnerType
		/// <summary>
		/// Ties this memento type to the outer adapter class.
		/// </summary>
		public override Type MementoOwnerType
		{
			get { return typeof (LL12PrintAdapter); }
		}
	#endregion

	#region Serialize
		/// <summary>
		/// No flags are defined, so the header stays empty but is still written to keep the stream
		/// layout.
		/// </summary>
		private BitVector32 GetSerializationContext ()
		{
			return new BitVector32 ()
			{
			};
		}

		public void SerializeOwnedData (SerializationWriter writer, object context)
		{
			BitVector32 ctx = GetSerializationContext ();
			// Context in den Stream schreiben
			writer.WriteOptimized (ctx);
			// The settings object is written whole after the empty header.
			writer.WriteObject (PS);
		}
	#endregion Serialize

	#region Deserialize
		/// <summary>
		/// Reads and discards the header so the stream position matches what SerializeOwnedData
		/// wrote.
		/// </summary>
		public void DeserializeOwnedData (SerializationReader reader, object context)
		{
			BitVector32 ctx = reader.ReadOptimizedBitVector32 ();
			// A stored object of any other type leaves PS null instead of throwing.
			PS = reader.ReadObject () as PrinterSettings;
		}
	#endregion Deserialize
	#endregion (De-)serialization
	}
	#endregion PrinterSettingContainer CLASS
	
	#region Verbesserte Versionierung der Reporte
	#region ReportContainer Data-Class
	[StructLayout (LayoutKind.Auto)]
	internal sealed partial class ReportContainer : LLReportContainerBase
	{
		#region Added/removed properties depending on serialization flags
		/// <summary>
		/// Header bits for the report data; the border, line, mark and position bits are used only
		/// in the legacy layout without version numbers.
		/// </summary>
		private const Int32 HasReportFile = 0x00000001;
		private const Int32 HasPreviewFile = 0x00000002;
		private const Int32 HasPrinterFile = 0x00000004;
		private const Int32 HasDisplayName = 0x00000008;
		private const Int32 IsEditable = 0x00000010;
		private const Int32 IsDeletable = 0x00000020;
		private const Int32 HasBorderTop = 0x00000040;
		private const Int32 HasBorderBottom = 0x00000080;
		private const Int32 HasBorderLeft = 0x00000100;
		private const Int32 HasBorderRight = 0x00000200;
		private const Int32 HasObererRandAbSeite2 = 0x00000400;
		private const Int32 HasLinieStaerkeDuenn = 0x00000800;
		private const Int32 HasLinieStaerkeDick = 0x00001000;
		private const Int32 HasFaltUndLochermarkierungen = 0x00004000;
		private const Int32 HasEmpOben = 0x00008000;
		private const Int32 HasEmpLinks = 0x00010000;
		private const Int32 HasEmpBreite = 0x00020000;
		private const Int32 HasEmpHoehe = 0x00040000;
		private const Int32 HasAbsOben = 0x00080000;
		private const Int32 HasAbsRechts = 0x00100000;
		private const Int32 HasAbsBreite = 0x00200000;
		private const Int32 HasAbsHoehe = 0x00400000;
		private const Int32 HasLogoOben = 0x00800000;
		private const Int32 HasLogoRechts = 0x01000000;
		private const Int32 HasLogoBreite = 0x02000000;
		private const Int32 HasLogoHoehe = 0x04000000;
		private const Int32 HasLogoAutomaticSize = 0x08000000;
		/// <summary>
		/// HasVersion selects the layout: when set, version numbers and the variable dictionary
		/// follow instead of the individual layout values.
		/// </summary>
		private const Int32 HasVersion = 0x00002000;
		/// <summary>
		/// Shares bit 0x40 with HasBorderTop; the HasVersion branch decides which of the two
		/// meanings a stream uses.
		/// </summary>
		private const Int32 HasVariableDictionary = 0x00000040;

		private const Int32 HasExtraContext = 0x08000000;
		#endregion Added/removed properties depending on serialization flags

		/// <summary>
		/// Version 2.0.1, which CompareToLatestVersion compares stored reports against.
		/// </summary>
		internal const int cMajorVersion = 2;
		internal const int cMinorVersion = 0;
		internal const int cBuildVersion = 1;		

		#region Konstruktoren
		public ReportContainer (): base ()
		{

		}

		public ReportContainer (LLReportContainerBase b)
		{
			throw new NotImplementedException("ReportContainer kann bisher nicht auf LL12 zurück umgebaut werden.");
		}
		#endregion Konstruktoren


		#region Speicher für die neuen LL12-Variablen
		/// <summary>
		/// Backing store for all page layout properties below, keyed by the base class variable
		/// names; the whole dictionary is written in the versioned layout.
		/// </summary>
		private Dictionary<string, Object> Page_GUIVariables = new Dictionary<string, Object>();
		#endregion

		#region Implementierte Serialisierung
		#region MementoOwnerType
		public override Type MementoOwnerType
		{
			get { return typeof (LL12PrintAdapter); }
		}
		#endregion MementoOwnerType

		#region Public Properties (Zugriff auf die LL12-Variablen)
		#region Border-Properties
		/// <summary>
		/// Each getter returns the stored value only when the key exists and holds the expected
		/// type; otherwise it falls back to a default.
		/// </summary>
		public override int BorderTop
		{
			get
			{
				Object objVal;
				// A value of another type, such as a long read back from a stream, counts as
				// missing and yields 0.
				if (Page_GUIVariables.TryGetValue(VarName_BorderTop, out objVal) == true)
					if (objVal is int)
						return ((int) objVal);
				
				return 0;
			}
			set { Page_GUIVariables[VarName_BorderTop] = value; }
		}

		public override int BorderBottom
		{
			get
			{
				Object objVal;
				if (Page_GUIVariables.TryGetValue(VarName_BorderBottom, out objVal) == true)
					if (objVal is int)
						return ((int) objVal);

				return 0;
			}
			set { Page_GUIVariables[VarName_BorderBottom] = value; }
		}

		public override int BorderLeft
		{
			get
			{
				Object objVal;
				if (Page_GUIVariables.TryGetValue(VarName_BorderLeft, out objVal) == true)
					if (objVal is int)
						return ((int) objVal);

				return 0;
			}
			set { Page_GUIVariables[VarName_BorderLeft] = value; }
		}

		public override int BorderRight
		{
			get
			{
				Object objVal;
				if (Page_GUIVariables.TryGetValue(VarName_BorderRight, out objVal) == true)
					if (objVal is int)
						return ((int) objVal);

				return 0;
			}
			set { Page_GUIVariables[VarName_BorderRight] = value; }
		}
		#endregion Border-Properties
		
		public override int ObererRandAbSeite2
		{
			get
			{
				Object objVal;
				if (Page_GUIVariables.TryGetValue(VarName_ObererRandAbSeite2, out objVal) == true)
					if (objVal is int)
						return ((int) objVal);
                return 0;
			}
			set { Page_GUIVariables[VarName_ObererRandAbSeite2] = value; }
		}

		/// <summary>
		/// Line widths are stored as Single; a double value under this key would read as 0.
		/// </summary>
		public override Single LinieStaerkeDuenn
		{
			get
			{
				Object objVal;
				if (Page_GUIVariables.TryGetValue(VarName_LinieStaerkeDuenn, out objVal) == true)
					if (objVal is Single)
						return ((Single) objVal);
				return 0;
			}
			set { Page_GUIVariables[VarName_LinieStaerkeDuenn] = value; }
		}

		public override Single LinieStaerkeDick
		{
			get
			{
				Object objVal;
				if (Page_GUIVariables.TryGetValue(VarName_LinieStaerkeDick, out objVal) == true)
					if (objVal is Single)
						return ((Single) objVal);
				return 0;
			}
			set { Page_GUIVariables[VarName_LinieStaerkeDick] = value; }
		}
		
		/// <summary>
		/// A missing flag reads as false.
		/// </summary>
		public override Boolean FaltUndLochermarkierungen
		{
			get
			{
				Object objVal;
				if (Page_GUIVariables.TryGetValue(VarName_FaltUndLochermarkierungen, out objVal) == true)
					if (objVal is Boolean)
						return ((Boolean) objVal);
				return false;
			}
			set { Page_GUIVariables[VarName_FaltUndLochermarkierungen] = value; }
		}
		
		public override int EmpOben
		{
			get
			{
				Object objVal;
				if (Page_GUIVariables.TryGetValue(VarName_EmpOben, out objVal) == true)
					if (objVal is int)
						return ((int) objVal);
				return 0;
			}
			set { Page_GUIVariables[VarName_EmpOben] = value; }
		}

		public override int EmpLinks
		{
			get
			{
				Object objVal;
				if (Page_GUIVariables.TryGetValue(VarName_EmpLinks, out objVal) == true)
					if (objVal is int)
						return ((int) objVal);
				return 0;
			}
			set { Page_GUIVariables[VarName_EmpLinks] = value; }
		}

		public override int EmpBreite
		{
			get
			{
				Object objVal;
				if (Page_GUIVariables.TryGetValue(VarName_EmpBreite, out objVal) == true)
					if (objVal is int)
						return ((int) objVal);
				return 0;
			}
			set { Page_GUIVariables[VarName_EmpBreite] = value; }
		}

		public override int EmpHoehe
		{
			get
			{
				Object objVal;
				if (Page_GUIVariables.TryGetValue(VarName_EmpHoehe, out objVal) == true)
					if (objVal is int)
						return ((int) objVal);
				return 0;
			}
			set { Page_GUIVariables[VarName_EmpHoehe] = value; }
		}

		public override int AbsOben
		{
			get
			{
				Object objVal;
				if (Page_GUIVariables.TryGetValue(VarName_AbsOben, out objVal) == true)
					if (objVal is int)
						return ((int) objVal);
				return 0;
			}
			set { Page_GUIVariables[VarName_AbsOben] = value; }
		}

		public override int AbsRechts
		{
			get
			{
				Object objVal;
				if (Page_GUIVariables.TryGetValue(VarName_AbsRechts, out objVal) == true)
					if (objVal is int)
						return ((int) objVal);
				return 0;
			}
			set { Page_GUIVariables[VarName_AbsRechts] = value; }
		}

		public override int AbsBreite
		{
			get
			{
				Object objVal;
				if (Page_GUIVariables.TryGetValue(VarName_AbsBreite, out objVal) == true)
					if (objVal is int)
						return ((int) objVal);
				return 0;
			}
			set { Page_GUIVariables[VarName_AbsBreite] = value; }
		}

		public override int AbsHoehe
		{
			get
			{
				Object objVal;
				if (Page_GUIVariables.TryGetValue(VarName_AbsHoehe, out objVal) == true)
					if (objVal is int)
						return ((int) objVal);
				return 0;
			}
			set { Page_GUIVariables[VarName_AbsHoehe] = value; }
		}

		public override int LogoOben
		{
			get
			{
				Object objVal;
				if (Page_GUIVariables.TryGetValue(VarName_LogoOben, out objVal) == true)
					if (objVal is int)
						return ((int) objVal);
				return 0;
			}
			set { Page_GUIVariables[VarName_LogoOben] = value; }
		}

		public override int LogoRechts
		{
			get
			{
				Object objVal;
				if (Page_GUIVariables.TryGetValue(VarName_LogoRechts, out objVal) == true)
					if (objVal is int)
						return ((int) objVal);
				return 0;
			}
			set { Page_GUIVariables[VarName_LogoRechts] = value; }
		}

		public override int LogoBreite
		{
			get
			{
				Object objVal;
				if (Page_GUIVariables.TryGetValue(VarName_LogoBreite, out objVal) == true)
					if (objVal is int)
						return ((int) objVal);
				return 0;
			}
			set { Page_GUIVariables[VarName_LogoBreite] = value; }
		}

		public override int LogoHoehe
		{
			get
			{
				Object objVal;
				if (Page_GUIVariables.TryGetValue(VarName_LogoHoehe, out objVal) == true)
					if (objVal is int)
						return ((int) objVal);
				return 0;
			}
			set { Page_GUIVariables[VarName_LogoHoehe] = value; }
		}

		/// <summary>
		/// Unlike the other properties, a missing value reads as true.
		/// </summary>
		public override Boolean LogoAutomaticSize
		{
			get
			{
				Object objVal;
				if (Page_GUIVariables.TryGetValue(VarName_LogoAutomaticSize, out objVal) == true)
					if (objVal is Boolean)
						return ((Boolean) objVal);
				// The default is true, so the legacy layout stores this value only when it is
				// false.
				return true;
			}
			set { Page_GUIVariables[VarName_LogoAutomaticSize] = value; }
		}
		#endregion Public Properties (Zugriff auf die LL12-Variablen)
		#region Serialization
		#region Serialize
		/// <summary>
		/// Builds the header for SerializeOwnedData; if any version part is non-zero, the versioned
		/// layout is chosen.
		/// </summary>
		private BitVector32 GetSerializationContext()
		{
			BitVector32 ctx = new BitVector32 ()
			{
				[HasReportFile] = ((ReportFile != null) && (ReportFile.Length > 0)),
				[HasPreviewFile] = ((PreviewFile != null) && (PreviewFile.Length > 0)),
				[HasPrinterFile] = ((PrinterFile != null) && (PrinterFile.Length > 0)),
				[HasDisplayName] = !String.IsNullOrEmpty (DisplayName),
				[IsEditable] = EditingAllowed,
				[IsDeletable] = DeletingAllowed,
				[HasVersion] = ((MajorVersion != 0) || (MinorVersion != 0) || (BuildVersion != 0)),
			};
			// Legacy layout: a bit is set only for layout values that differ from their getter
			// defaults.
			if (ctx[HasVersion] == false)
			{
				ctx[HasBorderTop] = BorderTop != 0;
				ctx[HasBorderBottom] = BorderBottom != 0;
				ctx[HasBorderLeft] = BorderLeft != 0;
				ctx[HasBorderRight] = BorderRight != 0;
				ctx[HasObererRandAbSeite2] = ObererRandAbSeite2 != 0;
				ctx[HasLinieStaerkeDuenn] = LinieStaerkeDuenn != 0;
				ctx[HasLinieStaerkeDick] = LinieStaerkeDick != 0;
				ctx[HasFaltUndLochermarkierungen] = FaltUndLochermarkierungen;
				ctx[HasEmpOben] = EmpOben != 0;
				ctx[HasEmpLinks] = EmpLinks != 0;
				ctx[HasEmpBreite] = EmpBreite != 0;
				ctx[HasEmpHoehe] = EmpHoehe != 0;
				ctx[HasAbsOben] = AbsOben != 0;
				ctx[HasAbsRechts] = AbsRechts != 0;
				ctx[HasAbsBreite] = AbsBreite != 0;
				ctx[HasAbsHoehe] = AbsHoehe != 0;
				ctx[HasLogoOben] = LogoOben != 0;
				ctx[HasLogoRechts] = LogoRechts != 0;
				ctx[HasLogoBreite] = LogoBreite != 0;
				ctx[HasLogoHoehe] = LogoHoehe != 0;
				// Set when the value is false, because true is the default and needs no storage.
				ctx[HasLogoAutomaticSize] = !LogoAutomaticSize;
			}
			else
			{
				// Versioned layout: the dictionary is written only if it has entries.
				ctx[HasVariableDictionary] = (Page_GUIVariables != null) && (Page_GUIVariables.Count > 0);
			}
			return ctx;
		}

		/// <summary>
		/// Writes the header, then the file blobs and display name, then either the legacy values
		/// or the versions with the dictionary.
		/// </summary>
		public override void SerializeOwnedData (SerializationWriter writer, object context)
		{
			BitVector32 ctx = GetSerializationContext();
			// Context in den Stream schreiben
			writer.WriteOptimized (ctx);
			if (ctx [HasReportFile]) {
				// Byte arrays are length-prefixed so the reader knows how many raw bytes to take.
				writer.WriteOptimized (ReportFile.Length);
				writer.WriteBytesDirect (ReportFile);
			}
			if (ctx [HasPreviewFile]) {
				writer.WriteOptimized (PreviewFile.Length);
				writer.WriteBytesDirect (PreviewFile);
			}
			if (ctx [HasPrinterFile]) {
				writer.WriteOptimized (PrinterFile.Length);
				writer.WriteBytesDirect (PrinterFile);
			}
			if (ctx [HasDisplayName])
				writer.WriteOptimized (DisplayName);

			// Integers use the optimized variable-length encoding; Singles and Booleans use the
			// fixed-size Write overloads.
			if (ctx[HasVersion] == false)
			{
				if (ctx [HasBorderTop])
					writer.WriteOptimized (BorderTop);
				if (ctx [HasBorderBottom])
					writer.WriteOptimized (BorderBottom);
				if (ctx [HasBorderLeft])
					writer.WriteOptimized (BorderLeft);
				if (ctx [HasBorderRight])
					writer.WriteOptimized (BorderRight);
				if (ctx [HasObererRandAbSeite2])
					writer.WriteOptimized (ObererRandAbSeite2);
				if (ctx [HasLinieStaerkeDuenn])
					writer.Write (LinieStaerkeDuenn);
				if (ctx [HasLinieStaerkeDick])
					writer.Write (LinieStaerkeDick);
				if (ctx [HasFaltUndLochermarkierungen])
					writer.Write (FaltUndLochermarkierungen);
				if (ctx [HasEmpOben])
					writer.WriteOptimized (EmpOben);
				if (ctx [HasEmpLinks])
					writer.WriteOptimized (EmpLinks);
				if (ctx [HasEmpBreite])
					writer.WriteOptimized (EmpBreite);
				if (ctx [HasEmpHoehe])
					writer.WriteOptimized (EmpHoehe);
				if (ctx [HasAbsOben])
					writer.WriteOptimized (AbsOben);
				if (ctx [HasAbsRechts])
					writer.WriteOptimized (AbsRechts);
				if (ctx [HasAbsBreite])
					writer.WriteOptimized (AbsBreite);
				if (ctx [HasAbsHoehe])
					writer.WriteOptimized (AbsHoehe);
				if (ctx [HasLogoOben])
					writer.WriteOptimized (LogoOben);
				if (ctx [HasLogoRechts])
					writer.WriteOptimized (LogoRechts);
				if (ctx [HasLogoBreite])
					writer.WriteOptimized (LogoBreite);
				if (ctx [HasLogoHoehe])
					writer.WriteOptimized (LogoHoehe);
				if (ctx [HasLogoAutomaticSize])
					writer.Write (LogoAutomaticSize);
			}
			else
			{
				// Version numbers are always written in this branch, even when the dictionary is
				// left out.
				writer.WriteOptimized (MajorVersion);
				writer.WriteOptimized (MinorVersion);
				writer.WriteOptimized (BuildVersion);
				if (ctx [HasVariableDictionary])
					writer.Write<String, Object>(Page_GUIVariables);
			}
		}
		#endregion Serialize

		#region Deserialize
		/// <summary>
		/// Reads in the same order SerializeOwnedData writes; the edit and delete flags come
		/// straight from header bits, with no data following.
		/// </summary>
		public override void DeserializeOwnedData(SerializationReader reader, object context)
		{
			BitVector32 ctx = reader.ReadOptimizedBitVector32();
			DeletingAllowed = ctx[IsDeletable];
			EditingAllowed = ctx[IsEditable];
			if (ctx[HasReportFile])
				ReportFile = reader.ReadBytesDirect (reader.ReadOptimizedInt32 ());
			if (ctx[HasPreviewFile])
				PreviewFile = reader.ReadBytesDirect(reader.ReadOptimizedInt32());
			if (ctx[HasPrinterFile])
				PrinterFile = reader.ReadBytesDirect(reader.ReadOptimizedInt32());
			if (ctx[HasDisplayName])
				DisplayName = reader.ReadOptimizedString();

			// Legacy data passes through the property setters, so it ends up in Page_GUIVariables
			// as well.
			if (ctx[HasVersion] == false)
			{

				if (ctx[HasBorderTop])
					BorderTop = reader.ReadOptimizedInt32();
				if (ctx[HasBorderBottom])
					BorderBottom = reader.ReadOptimizedInt32();
				if (ctx[HasBorderLeft])
					BorderLeft = reader.ReadOptimizedInt32();
				if (ctx[HasBorderRight])
					BorderRight = reader.ReadOptimizedInt32();
				if (ctx[HasObererRandAbSeite2])
					ObererRandAbSeite2 = reader.ReadOptimizedInt32();
				if (ctx[HasLinieStaerkeDuenn])
					LinieStaerkeDuenn = reader.ReadSingle();
				if (ctx[HasLinieStaerkeDick])
					LinieStaerkeDick = reader.ReadSingle();
				if (ctx[HasFaltUndLochermarkierungen])
					FaltUndLochermarkierungen = reader.ReadBoolean();
				if (ctx[HasEmpOben])
					EmpOben = reader.ReadOptimizedInt32();
				if (ctx[HasEmpLinks])
					EmpLinks = reader.ReadOptimizedInt32();
				if (ctx[HasEmpBreite])
					EmpBreite = reader.ReadOptimizedInt32();
				if (ctx[HasEmpHoehe])
					EmpHoehe = reader.ReadOptimizedInt32();
				if (ctx[HasAbsOben])
					AbsOben = reader.ReadOptimizedInt32();
				if (ctx[HasAbsRechts])
					AbsRechts = reader.ReadOptimizedInt32();
				if (ctx[HasAbsBreite])
					AbsBreite = reader.ReadOptimizedInt32();
				if (ctx[HasAbsHoehe])
					AbsHoehe = reader.ReadOptimizedInt32();
				if (ctx[HasLogoOben])
					LogoOben = reader.ReadOptimizedInt32();
				if (ctx[HasLogoRechts])
					LogoRechts = reader.ReadOptimizedInt32();
				if (ctx[HasLogoBreite])
					LogoBreite = reader.ReadOptimizedInt32();
				if (ctx[HasLogoHoehe])
					LogoHoehe = reader.ReadOptimizedInt32();
				if (ctx[HasLogoAutomaticSize])
					LogoAutomaticSize = reader.ReadBoolean();
				// A legacy stream has no version, so all three parts are reset to 0; the next
				// write uses the legacy layout again.
				MajorVersion = MinorVersion = BuildVersion = 0;
			}
			else
			{
				// The dictionary read here replaces the current one entirely.
				MajorVersion = reader.ReadOptimizedInt32();
				MinorVersion = reader.ReadOptimizedInt32();
				BuildVersion = reader.ReadOptimizedInt32();
				if (ctx[HasVariableDictionary])
					Page_GUIVariables = reader.ReadDictionary<string, Object>();
			}
		}
		#endregion Deserialize
		#endregion Serialization
		#endregion Implementierte Serialisierung

		/// <summary>
		/// Makes a copy by writing this instance to a buffer and reading it into a new instance, so
		/// only what serialization covers is carried over.
		/// </summary>
		public override LLReportContainerBase Copy ()
		{
			// Neues Object erstellen
			ReportContainer item = new ReportContainer ();

			using (SerializationWriter sw =	new SerializationWriter())
			{
				this.SerializeOwnedData (sw, null);
				using (SerializationReader sr =	new SerializationReader(sw.ToArray()))
				{
					item.DeserializeOwnedData (sr, null);
					return item;
				}
			}
		}

		/// <summary>
		/// Two containers are equal when their serialized bytes are equal, so unset values and
		/// values equal to their defaults compare the same.
		/// </summary>
		public override bool Equals (object obj)
		{
			if (obj == null)
				return false;

			// Requires the exact same runtime type, which makes the cast to IOwnedDataSerializable
			// below valid.
			if (obj.GetType () != this.GetType ())
				return false;

			using (SerializationWriter sw0 = new SerializationWriter ())
			using (SerializationWriter sw1 = new SerializationWriter ())
			{
				this.SerializeOwnedData (sw0, null);
				((IOwnedDataSerializable) obj).SerializeOwnedData (sw1, null);

				// Compares the two buffers byte by byte.
				return IxvoTia.OfficeKit.Security.CryptingHelpers.ByteArraysEqual(sw0.ToArray(), sw1.ToArray ());
			}
		}

		/// <summary>
		/// Returns 1 if the stored version is older than 2.0.1, 0 if it matches, and -1 if it is
		/// newer; for example 1.9.5 gives Sign(2 - 1) = 1 and 2.1.0 gives Sign(0 - 1) = -1.
		/// </summary>
		internal override int CompareToLatestVersion ()
		{
			int d = (cMajorVersion - this.MajorVersion);
			if (d != 0)
				return Math.Sign (d);

			d = (cMinorVersion - this.MinorVersion);
			if (d != 0)
				return Math.Sign (d);

			// Legacy reports carry 0.0.0 and therefore always compare as older.
			return Math.Sign (cBuildVersion - this.BuildVersion);
		}
	}
	#endregion ReportContainer Data-Class
	#endregion
	}
}
