/*
 * Wizard stage that adds only its display name to PluginTestLicenseWizardBase.
 */
using IxvoTia.OfficeKit.Framework.Shared;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.PluginTestLicense
{
	[WizardStageName("Lizenz-Informationen anzeigen")]
	public class Stage3 : PluginTestLicenseWizardBase
	{
	}
}
