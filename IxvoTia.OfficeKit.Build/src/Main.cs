using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;

namespace IxvoTia.OfficeKit.Build
{
	/// <summary>
	/// Version, an der das jeweilige Release hängt.
	/// </summary>
	public static class BuildVersion
	{
		/// <summary>
		/// Format 2.3.6: jeweils die letzten beiden Ziffern sind nicht relevant für die Ermittlung der Kompatibilität (z.B. 2.3.6 = 2.3.33).
		/// In die Dateien jeweils mit rechnen und einspeichern! Im Loader prüfen oder im Datenservice wird die jeweilige Version geprüft.
		/// </summary>
		public const double Version_DatenDb = 2.6;

		/// <summary>
		/// Format 2.3.6: jeweils die letzten beiden Ziffern sind nicht relevant für die Ermittlung der Kompatibilität.
		/// In die Dateien jeweils mit rechnen und einspeichern! Im Loader prüfen oder im Datenservice wird die jeweilige Version geprüft.
		/// </summary>
		public const double Version_BenutzerDb = 1.4;

		/// <summary>Diese neuen Flags werden explizit verwendet von Firmen-Mehrfachlizenzen.</summary>
		public const int Mustang_RedirectID = 1;

		/// <summary>Diese neuen Flags werden explizit vom Office-Kit verwendet.</summary>
		public const int Eigor_RedirectID = 1;

		private static readonly Dictionary<Assembly, bool> Cache = new Dictionary<Assembly, bool>();

		private static Lazy<string> _info = new Lazy<string>(() => GetBuildInfo().Trim(), false);
		private static Lazy<DateTime> _Version_SoftwareReleaseDate = new Lazy<DateTime>(() =>
		{
			// Parsed with the de-DE culture (day.month.year); on failure the date is
			// DateTime.MinValue.
			DateTime.TryParse(_info.Value.Split(new char[] { ' ' })[0], CultureInfo.GetCultureInfo("de-DE"), DateTimeStyles.None, out DateTime datum);

			return datum;
		}, false);

		private static Version _version;

		internal static string GetAssemblyInfo(AssemblyName Ass)
		{
			return Ass.FullName;
		}

		/// <summary>
		/// Informationen zur Assembly dieser Build-Version.
		/// </summary>
		/// <returns>Informationen, an der die gestartete Assembly hängt!</returns>
		internal static string GetInfos()
		{
			Assembly a = typeof(BuildVersion).Assembly;

			return $"Assembly: {GetAssemblyInfo(a.GetName())}"
				+ $"{Environment.NewLine}Extra: {GetExtraInfos()}";
		}

		internal static string GetExtraInfos()
		{
			return string.Empty;
		}

		/// <summary>
		/// Informationen zur Build ("~ user on machine"), die aus einer Assembly-Resource-File stammen.
		/// </summary>
		/// <returns>../Resources/BuildDate.txt</returns>
		internal static string GetBuildInfo()
		{
			//Dateiname im Entwicklungszeiug wird Projektname.Ordnername als NS zu Prefix
			//Bsp: BuildVersion.Assembly.OF.Version.Resources XYZ
			Assembly executingAssembly = Assembly.GetExecutingAssembly();

			var prefix = $"{nameof(IxvoTia)}.{nameof(OfficeKit)}.Build.Resources";

			string file = string.Empty;
			using (Stream stream = executingAssembly.GetManifestResourceStream(prefix + ".BuildDate.txt"))
			{
				using (var reader = new StreamReader(stream))
				{
					file = reader.ReadToEnd();
				}
			}

			//Fuege die TodaysBuildCount.txt dazu
			using (Stream stream = executingAssembly.GetManifestResourceStream(prefix + ".TodaysBuildCount.txt"))
			{
				using (var reader = new StreamReader(stream))
				{
					// The count text is appended directly after the date text, so BuildDate.txt
					// must end with a space or line break for the tokens to stay apart.
					file += reader.ReadToEnd();
				}
			}

			//ersetze alle Zeilenumbrueche durch Leerzeichen und entferne alle Leerzeichen, die auf ein Leerzeichen folgen.
			file = Regex.Replace(Regex.Replace(file, @"\r|\n", " "), @"(?<=\s)\s", string.Empty);

			return file;
		}

		public static DateTime Version_SoftwareReleaseDate => _Version_SoftwareReleaseDate.Value;

		private static int _todaysCount = 0;

		public static Version Version
		{
			get
			{
				if (Volatile.Read(ref _todaysCount) == 0)
				{
					// The first space-separated token is the date and the third is the count; if
					// parsing fails, _todaysCount stays 0 and this block re-runs on every call.
					int.TryParse(_info.Value.Split(new char[] { ' ' })[2], out int count);
					_version = new Version(Version_SoftwareReleaseDate.Year - 2000, Version_SoftwareReleaseDate.Month, Version_SoftwareReleaseDate.Day, count);
					Volatile.Write(ref _todaysCount, count);
				}

				return _version;
			}
		}

		/// <summary>
		/// Versionsinfo, die beim Start angezeigt wird...
		/// </summary>
		public static string VersionsText_Programm => $"{Version_SoftwareReleaseDate:yyMMdd}_{Version.Revision:00}";

		/// <summary>
		/// Prueft, ob die referenzierten Libraries in dem beiliegenden <param name="assembly"></param> dieselbe Version haben.
		/// (Die beiliegende DLL des Antrags muss dieselbe Version haben, wie hier dieses OF.Versions-> gleiche Referenz...)
		/// </summary>
		/// <param name="assembly">Assembly, die Referenzen zur hier referenzierten Version der <c>OF.Versions</c> hat.</param>
		public static bool BelongsToSameVersion(Assembly assembly)
		{
			// Lookup and insert run under one lock, so two threads cannot add the same key, which
			// would throw in Add.
			bool isok;
			lock (Cache)
			{
				if (!Cache.TryGetValue(assembly, out isok))
				{
					AssemblyName versionAssemblyName = typeof(BuildVersion).Assembly.GetName();

					var reference = assembly.GetReferencedAssemblies();
					// An assembly that does not reference this assembly at all counts as
					// compatible.
					isok = true;
					foreach (AssemblyName assemblyName in reference)
					{
						if (assemblyName.Name == versionAssemblyName.Name)
						{
							// The full name compares version, culture and public key token,
							// not just the name.
							isok = assemblyName.FullName == versionAssemblyName.FullName;
							break;
						}
					}

					Cache.Add(assembly, isok);
				}
			}

			return isok;
		}

		public static void EnsureSameVersion(Assembly assembly)
		{
			if (!BelongsToSameVersion(assembly))
			{
				throw new InvalidProgramException(assembly.FullName + " ist nicht mit der Hauptversion kompatibel! Infos zur Hauptversion: " + GetInfos());
			}
		}
	}

	public static class LicenseDerivat
	{
		private static string _value;

		public static string Value
		{
			get => _value;
			set
			{
				// Once any non-null value is stored, every later assignment throws, even with the
				// same value.
				if (IsSetLicenseDerivat)
				{
					throw new InvalidProgramException("Licensederivat darf nur einmal gesetzt werden!");
				}

				_value = value;
			}
		}

		public static bool IsSetLicenseDerivat => _value != default;

		public static bool IsValid(string derivat)
		{
			// Empty or null derivats, or an unset license, always pass; otherwise the comparison
			// is ordinal and case-sensitive.
			return !IsSetLicenseDerivat || string.IsNullOrEmpty(derivat) || derivat.Equals(Value);
		}
	}

	/// <summary>
	/// Dieses Attribut kann angehängt werden, um bei einer StaticClass die somit auch BuildInformation zu ermöglichen...
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
	public sealed class UseBuildVersionAssemblyAttribute : Attribute
	{
	}
}
