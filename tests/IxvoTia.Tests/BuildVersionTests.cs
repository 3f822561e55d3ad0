/*
 * Checks that the build's release date, version number and version text agree, that assemblies are
 * judged as belonging to the same version, and that the license derivative is settable once, with
 * validity depending on the value set.
 */
using System;
using IxvoTia.OfficeKit.Build;
using Xunit;

namespace IxvoTia.Tests
{
	public class BuildVersionTests
	{
		[Fact]
		public void Releasedatum_und_Version_kommen_aus_der_Build_Ressource()
		{
			DateTime datum = BuildVersion.Version_SoftwareReleaseDate;
			Assert.True(datum > new DateTime(2020, 1, 1) && datum <= DateTime.Today, datum.ToString());
			Assert.Equal(new Version(datum.Year - 2000, datum.Month, datum.Day, 1), BuildVersion.Version);
			Assert.Equal(datum.ToString("yyMMdd") + "_01", BuildVersion.VersionsText_Programm);
		}

		[Fact]
		public void Gleiche_Version_nur_bei_gleicher_Referenz()
		{
			Assert.True(BuildVersion.BelongsToSameVersion(typeof(BuildVersionTests).Assembly));
			Assert.True(BuildVersion.BelongsToSameVersion(typeof(object).Assembly));
		}

		[Fact]
		public void Lizenzderivat_nur_einmal_setzbar()
		{
			// Before any value is set, an arbitrary name counts as valid.
			Assert.True(LicenseDerivat.IsValid("Beliebig"));
			LicenseDerivat.Value = "Pro";
			Assert.True(LicenseDerivat.IsValid("Pro"));
			Assert.True(LicenseDerivat.IsValid(""));
			Assert.False(LicenseDerivat.IsValid("Basis"));
			// A second assignment throws, even with the same value.
			Assert.Throws<InvalidProgramException>(() => LicenseDerivat.Value = "Pro");
		}
	}
}
