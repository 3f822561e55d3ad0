namespace IxvoTia.Wo5.Zahlungsverkehr.Properties
{
    /// <summary>
    /// Die Ressourcen des Zahlungsverkehrs (Resources.resx): die Bilder, die die Maske zeigt (leere Platzhalter).
    /// </summary>
    internal static class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("IxvoTia.Wo5.Zahlungsverkehr.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap CbBox_16
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("CbBox_16"); }
        }

        internal static global::System.Drawing.Bitmap Good_16
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Good_16"); }
        }

        internal static global::System.Drawing.Bitmap Stop_16
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Stop_16"); }
        }

        internal static global::System.Drawing.Bitmap Warning_16
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Warning_16"); }
        }
    }
}
