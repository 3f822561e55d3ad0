using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;

namespace IxvoTia.OfficeKit.Plugin.HandlingImplementations
{
    /// <summary>
    /// Die gemeinsame Umsetzung von IPluginEqualityHandling. Über AppDomain-Grenzen hält jede
    /// AppDomain für ein entferntes Objekt genau einen Proxy, daher genügt der Referenzvergleich;
    /// GetType eines Proxys liefert den Typ des entfernten Objekts.
    /// </summary>
    public static class PluginEqualityHandling
    {
        /// <summary>Gleich ist dieselbe Instanz oder ein Plug-in desselben Typs.</summary>
        public static bool IsEqual(IPluginEqualityHandling Me, IPluginEqualityHandling Testee)
        {
            return IsEqualInstance(Me, Testee) || IsEqualType(Me, Testee);
        }

        public static bool IsEqualInstance(IPluginEqualityHandling Me, IPluginEqualityHandling Testee)
        {
            return Testee != null && ReferenceEquals(Me, Testee);
        }

        public static bool IsEqualType(IPluginEqualityHandling Me, IPluginEqualityHandling Testee)
        {
            return Me != null && Testee != null && Me.GetType() == Testee.GetType();
        }
    }
}
