/*
 * Flags selecting which parts of a print setup to read or write, with alias names for the same
 * bits and their combinations.
 */
using System;

namespace IxvoTia.OfficeKit.Printing
{
	[Flags]
	public enum PrintSetupParts
	{
		None = 0x0,
		DesignOfOutput = 0x1,
		TargetOfOutput = 0x2,
		PublicPresets = 0x4,
		/// <summary>
		/// All is 0x7, the union 1 | 2 | 4 of the three part flags, so ProviderSpecific, defined as
		/// All, selects every part.
		/// </summary>
		All = 0x7,
		// Namen des Druck-Managers (008): Bericht, Ausgabeziel, Anzahlen und ihre Verbindungen.
		File = DesignOfOutput,
		PrintPreview = TargetOfOutput,
		Numerics = PublicPresets,
		FileAndPrintPreview = File | PrintPreview,
		FileAndNumerics = File | Numerics,
		PrintPreviewAndNumerics = PrintPreview | Numerics,
		ProviderSpecific = All,
	}
}
