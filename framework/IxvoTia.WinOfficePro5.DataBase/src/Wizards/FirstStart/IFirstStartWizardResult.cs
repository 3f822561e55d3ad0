/*
 * Holds the read-only outcome of the first-start wizard. This covers the chosen setup and install
 * type, the database, server and connection details, credentials, license data, the client folder
 * and share paths, and error information.
 */
using System;

using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.WinOfficePro5.DataBase.Facades;




namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
	using FirstStart;


	#region interfaces
	public interface IFirstStartWizardResult
	{
        MainLicense MainLicense { get; }
        InstallType InstallType { get; }
        FirstStartType FirstStartType { get; }

        String DataBaseName { get; }
        String Server2Use { get; }
        String MainLicenseBlob { get; }
        String UserID { get; }
        String Password { get; }
        String ConnectionString { get; }

        String MandantVerzeichnis { get; }
        Boolean MandantVerzeichnisIsShare { get; }

        /// <summary>
        /// The error information is typed to FirstStartWizard, which ties its reports to that
        /// wizard.
        /// </summary>
        ErrorInformation<FirstStartWizard> ErrorInformation { get; }

        String CommonShare { get; }
        Byte [] CompanyKey { get; }

        Boolean DataBaseExists { get; }

        String BackupFile { get; }

    } //  public interface IFirstStartWizardResult
    #endregion  //  #region interfaces
}
