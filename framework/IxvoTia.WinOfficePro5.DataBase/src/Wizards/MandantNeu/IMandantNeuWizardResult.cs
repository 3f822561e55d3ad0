/*
 * Holds the read-only outcome of the new-Mandant wizard. This covers the names and folder, the
 * import source and its settings, the license data, and the share, user database, import ini and
 * server paths.
 */
using System;
using System.Web;

using IxvoTia.OfficeKit.Logon;



namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
	public interface IMandantNeuWizardResult
	{
		String MandantenName { get; }
		String AnzeigeName { get; }
		String MandantVerzeichnis { get; }


		UebernameTyp UebernameTyp { get; }
		String MandantLizenzName { get; }
		Guid? MandantLizenzGUID { get; }
		String UebernahmeQuelle { get; }
        String UeberameArchivKey { get; }



		MainLicense MainLicense { get; }
		String MainLicenseBlob { get; }

		String CommonShare { get; }
		String UserDbVerzeichnis { get; }
		String ImportIniPath { get; }
		String Server2Use { get; }
	}
}
