using System;

namespace OF.Zugferd
{
	/// <summary>
	/// Version numbers that build cache file names and mark which auto-settings state was stored.
	/// </summary>
	static class Versioning
	{
		// Semantische Syntax: MAJOR.MINOR.PATCH
		// MAJOR version bei inkompatiblen Änderungen
		// MINOR version für neue und abwärtskompatible Features
		public readonly static Version ZUGfERD = new Version(2, 3, 0);
		// PatchVersion für Mapping Änderungen!
		public readonly static Version Mapping = new Version(1, 10);

		/// <summary>
		/// Written as ZUGFeRD_AutoSettingsVersion after the auto-settings service runs.
		/// </summary>
		public readonly static Version AutoSettings = new Version(1, 0);

		#region helpers
		internal static string FileName_Mapping
		{
			get
			{
				// With ZUGfERD 2.3.0 and Mapping 1.10 this gives "Mapping_z2p3p0_v1p10.ini";
				// changing either version switches to a new file name.
				return $"Mapping_z{ZUGfERD.Major}p{ZUGfERD.Minor}p{ZUGfERD.Build}_v{Mapping.Major}p{Mapping.Minor}.ini";
			}
		}
		#endregion
	}
}
