namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
    // a.k.A plugin-IDs, z.B CompanyId+PluginId+ConfigurationId
    // In jedem Fall jede Anwendung andern, dies sind NUR aufsatzpunkte. 
    public static class ConfigIdPraefix
    {
        /// <summary>
        /// These prefixes form the PluginId part of an id joined as
        /// CompanyId+PluginId+ConfigurationId, so none may contain Id.Div.
        /// </summary>
        public const string Allgemein = "Allgemein";
        public const string NeuVonTemplate = "NeuVonTemplate";
        public const string NeuAlsKopie = "NeuAlsKopie";
        public const string Bearbeiten = "Bearbeiten";
        public const string Grundeinstellung = "Grundeinstellung";
        public const string VonSichSelbst = "VonSichSelbst";
        /// <summary>
        /// Typische StartId zur Auswertung 
        /// </summary>
        public const string Print = "Print";
            public const string PrintAsPDF = "PrintAsPDF", PrintAsEXCEL = "PrintAsEXCEL";
            public const string SendAsEMail = "SendAsEMail";
            public const string SendAsFax = "SendAsFax";
            /// <summary>
            /// Eine Id deren Attribut besagt, eigene Businesslogik enhaltenes aufrufen zu wollen
            /// Ziel ist die Anwendung, das es die Attributenform liefern muss, um wieder im 2. 
            /// Anlaufpunkt abzuschließen für die Folgeschritte.
            /// Bsp Rechnung als Vorgang von Auftrag erzeugen: 
            ///   CompanyId = Hersteller,   PluginId = Präfix dieser Konstanten,    ConfigurationId = Aktion in vertikaler Anwendung
            ///   Print+CreateFromJob+Billing
            ///           
            ///   Speicherung der  klassenvarianten und die Rückgabe der entsprechenden Klasse (Vorgang als Rechnung) in der Attribute-Klasse
            /// </summary>
            public const string CreateFromJob = "CreateFromJob";
    }

    // Dispatcher und Protokollinstnce holen
    public static class Id
    {
        /// <summary>
        /// Separator between the three id parts, as in "Print+CreateFromJob+Billing".
        /// </summary>
        public const string Div = "+";
    }
}
