namespace IxvoTia.Wo5.Grundeinstellungen.Properties
{
    /// <summary>
    /// Die Ressourcen der Grundeinstellungen (Resources.resx): die Bilder, die die Maske zeigt.
    /// </summary>
    internal static class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("IxvoTia.Wo5.Grundeinstellungen.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap _1x1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("1x1"); }
        }

        internal static global::System.Drawing.Bitmap Currencies_16
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Currencies_16"); }
        }
    }
}
