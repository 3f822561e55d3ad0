/*
 * Gives a wizard plugin a read-only PluginColorStyle.
 */
using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.Wo5.GUIBase.Wizard
{
    public interface IWizardPluginColorStyle
    {
        PluginColorStyle PCS { get; }
    }
}
