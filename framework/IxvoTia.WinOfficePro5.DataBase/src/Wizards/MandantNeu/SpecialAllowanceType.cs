/*
 * Names three special cases: license change, activation and attaching an existing database.
 */
namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
	public enum SpecialAllowanceType
	{

		MandantLicenseChange,
		MandantActivation,
		AttachExistingDataBase
	}
}
