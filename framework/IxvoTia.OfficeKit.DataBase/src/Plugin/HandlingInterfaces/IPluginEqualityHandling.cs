/*
 * Declares three plugin comparisons, separating general equality, same instance and same type.
 */
namespace IxvoTia.OfficeKit.Plugin.HandlingInterfaces
{
    /// <summary>Vergleich von Plugins (auch über Remoting-Grenzen).</summary>
    public interface IPluginEqualityHandling
    {
        bool IsEqual(IPluginEqualityHandling Testee);
        bool IsEqualInstance(IPluginEqualityHandling Testee);
        bool IsEqualType(IPluginEqualityHandling Testee);
    }
}
