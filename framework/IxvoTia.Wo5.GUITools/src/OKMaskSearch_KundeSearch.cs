/*
 * Configures the customer search mask on top of OKMaskSearchSearches. InitializeComponent sets the
 * combi search columns, the header text, the full-search sort order and five fast-search
 * definitions, writing them between BeginInit and EndInit on DataBaseSearch and on the mask
 * itself. The parameterless constructor then passes four of those definitions to
 * DoSearchDataSetOptimizations. Dispose releases the container that the definitions are created
 * with.
 */
using IxvoTia.OfficeKit.Remoting;
using IxvoTia.Wo5.Constants;
using System.ComponentModel;
using System;
using System.Windows.Forms;

namespace IxvoTia.Wo5.GUITools {
    /// <summary>
    /// Customer search screen: same definitions as the sales rep screen, with Kunde names.
    /// </summary>
    public sealed class OKMaskSearch_KundeSearch : OKMaskSearchSearches {

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The four name and company definitions share one GlobalSearchSessionName ending in
        /// FastSearch_NachnamePLZ, and only the Kundennummer definition has its own.
        /// </summary>
        private OKSearchDataSetDefinition FastSearch_PLZNachname;
        private OKSearchDataSetDefinition FastSearch_NachnamePLZ;
        private OKSearchDataSetDefinition FastSearch_Kundennummer;
        private OKSearchDataSetDefinition FastSearch_PLZFirma;
        private OKSearchDataSetDefinition FastSearch_FirmaPLZ;

        public OKMaskSearch_KundeSearch() : base(OKMaskSearch.Search.Kunde) {
            // InitializeComponent has to run first, because the tuples below read the definition
            // fields, and those fields are null until it creates them.
            InitializeComponent();

            // Only the four name/company fast searches are passed, each with its combi column;
            // Kundennummer is left out.
            this.DoSearchDataSetOptimizations(new[] { 
				new Tuple<OKSearchDataSetDefinition, string>(this.FastSearch_NachnamePLZ, "Nachname (Firma),PLZ"),
				new Tuple<OKSearchDataSetDefinition, string>(this.FastSearch_PLZNachname, "PLZ,Nachname (Firma)"),
				new Tuple<OKSearchDataSetDefinition, string>(this.FastSearch_FirmaPLZ, "Firma (Nachname),PLZ"),
				new Tuple<OKSearchDataSetDefinition, string>(this.FastSearch_PLZFirma, "PLZ,Firma (Nachname)")
			}, () =>
			// bei Änderung FullSearchDataSetDefinition (PropertyChanged) => Properties von FullSearchDataSetDefinition aktualisieren
			 TryNameFirmaOptimizing(FullSearchDataSetDefinition.SearchSession));

        }
        public OKMaskSearch_KundeSearch(System.ComponentModel.IContainer container)
        : base(OKMaskSearch.Search.Kunde, container) {

            // Registered with the container before InitializeComponent; no optimization is set up
            // on this path.
            container.Add(this);
            this.InitializeComponent();

        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region "Component Designer generated code"

        /// <summary>
        /// All properties are set before the definitions are added to FastSearchDataSets, in the
        /// order FirmaPLZ, PLZFirma, NachnamePLZ, PLZNachname, Kundennummer.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.FastSearch_PLZNachname = new OKSearchDataSetDefinition(this.components);
            this.FastSearch_NachnamePLZ = new OKSearchDataSetDefinition(this.components);
            this.FastSearch_Kundennummer = new OKSearchDataSetDefinition(this.components);
            this.FastSearch_PLZFirma = new OKSearchDataSetDefinition(this.components);
            this.FastSearch_FirmaPLZ = new OKSearchDataSetDefinition(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.DataBaseSearch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // DataBaseSearch
            // 
            this.DataBaseSearch.Settings.CombiSearchColumns = new string[] {
                "PLZ,Nachname",
                "Nachname,PLZ",
                "PLZ,Nachname (Firma)",
                "Nachname (Firma),PLZ",
                "Kundennummer,Nachname",
                "Nachname,Kundennummer",
                "Kundennummer,Nachname (Firma)",
                "Nachname (Firma),Kundennummer",
                "PLZ,Firma",
                "Firma,PLZ",
                "PLZ,Firma (Nachname)",
                "Firma (Nachname),PLZ",
                "Kundennummer,Firma",
                "Firma,Kundennummer",
                "Kundennummer,Firma (Nachname)",
                "Firma (Nachname),Kundennummer"};
            this.DataBaseSearch.Settings.HeaderText = "Kunden - Suche";
            this.DataBaseSearch.Settings.NewButtonSplitEntries = new string[] {
                ""};
            // 
            // FullSearchDataSetDefinition
            // 
            this.FullSearchDataSetDefinition.Sorting = new string[] {
                "TPerson.NachName,asc",
                "TPerson.PLZ,asc"};
            // 
            // FastSearch_PLZNachname
            // 
            this.FastSearch_PLZNachname.DisplayName = "PLZ,Nachname";
            this.FastSearch_PLZNachname.GlobalSearchSessionName = "KundeAll_FastSearch_NachnamePLZ";
            this.FastSearch_PLZNachname.MyProperty = 0;
            this.FastSearch_PLZNachname.Sorting = new string[] {
                "TPerson.PLZ,asc",
                "TPerson.NachName,asc"};
            // 
            // FastSearch_NachnamePLZ
            // 
            this.FastSearch_NachnamePLZ.DisplayName = "Nachname,PLZ";
            this.FastSearch_NachnamePLZ.GlobalSearchSessionName = "KundeAll_FastSearch_NachnamePLZ";
            this.FastSearch_NachnamePLZ.MyProperty = 0;
            this.FastSearch_NachnamePLZ.Sorting = new string[] {
                "TPerson.NachName,asc",
                "TPerson.PLZ,asc"};
            // 
            // FastSearch_Kundennummer
            // 
            this.FastSearch_Kundennummer.DisplayName = "Kundennummer";
            this.FastSearch_Kundennummer.GlobalSearchSessionName = "KundeAll_FastSearch_Kundennummer";
            this.FastSearch_Kundennummer.MyProperty = 0;
            this.FastSearch_Kundennummer.Sorting = new string[] {
                "TPersonFremdZusaetze.Nummer,asc",
                "TPerson.NachName,asc"};
            // 
            // FastSearch_PLZFirma
            // 
            this.FastSearch_PLZFirma.DisplayName = "PLZ,Firma";
            this.FastSearch_PLZFirma.GlobalSearchSessionName = "KundeAll_FastSearch_NachnamePLZ";
            this.FastSearch_PLZFirma.MyProperty = 0;
            this.FastSearch_PLZFirma.Sorting = new string[] {
                "TPerson.PLZ,asc",
                "TPerson.Firma,asc"};
            // 
            // FastSearch_FirmaPLZ
            // 
            this.FastSearch_FirmaPLZ.DisplayName = "Firma,PLZ";
            this.FastSearch_FirmaPLZ.GlobalSearchSessionName = "KundeAll_FastSearch_NachnamePLZ";
            this.FastSearch_FirmaPLZ.MyProperty = 0;
            this.FastSearch_FirmaPLZ.Sorting = new string[] {
                "TPerson.Firma,asc",
                "TPerson.PLZ,asc"};
            // 
            // OKMaskSearch_KundeSearch
            // 
            this.FastSearchDataSets.Add(this.FastSearch_FirmaPLZ);
            this.FastSearchDataSets.Add(this.FastSearch_PLZFirma);
            this.FastSearchDataSets.Add(this.FastSearch_NachnamePLZ);
            this.FastSearchDataSets.Add(this.FastSearch_PLZNachname);
            this.FastSearchDataSets.Add(this.FastSearch_Kundennummer);
            ((System.ComponentModel.ISupportInitialize)(this.DataBaseSearch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }

        #endregion
    }
}
