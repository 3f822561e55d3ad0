/*
 * An internal enum that names four license methods, numbered 0 to 3 by declaration order.
 */
namespace IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData
{
	internal enum LicenseMethod
	{
		Default,
		Online,
		Text,
		Gruender
	}
}
