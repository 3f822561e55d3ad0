using System;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
	/// <summary>
	/// Was der Mandant-Neu-Assistent anbieten darf, je nach Lizenz des Mandanten. Ein Eintrag mit
	/// Filter-Attribut wird nur angeboten, wenn alle seine Bits erlaubt sind.
	/// </summary>
	[Flags]
	public enum MandantNeuWizardAllowance
	{
		None = 0,
		/// <summary>Dem Mandanten ist eine Lizenz zugeordnet.</summary>
		HasMandantLicense = 1,
		/// <summary>Die Lizenz gilt (oder liegt im Lizenzzeitraum).</summary>
		LicenseValid = 2,
		/// <summary>Keine Gründer-Lizenz: Datenübernahmen sind erlaubt.</summary>
		ImportAllowed = 4,
		/// <summary>Volllizenz.</summary>
		FullLicense = 8,
	}
}
