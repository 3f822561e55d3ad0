/*
 * Builds the search setup for one person kind on an OKMaskSearch: one OKDataBaseSearch that holds
 * the full search definition and three command triggers, for full search, drop-down fast search
 * and primary-key lookup. The constructor creates these parts and wires them inside a
 * BeginInit/EndInit bracket, and the public events forward add and remove straight to the matching
 * trigger. Subclasses may register optimizations, each pairing a fast search with a column
 * combination. A handler attached in EndInit runs before each full search and switches the
 * full-search trigger to the matching fast search while OptimizationAvailable allows it. Dispose
 * detaches that handler and disposes the database search and every definition.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using static IxvoTia.OfficeKit.Plugin.DbManager;

namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// Such-Einrichtung einer OKMaskSearch für eine Personenart: eine OKDataBaseSearch mit der
    /// vollen Suche (FullSearchDataSetDefinition, Sitzung "&lt;Art&gt;All") und den schnellen
    /// Suchen (FastSearchDataSets) sowie drei Auslösern: volle Suche, Drop-Down-Schnellsuche und
    /// Nachschlagen eines Primärschlüssels. Die Ereignisse der Auslöser werden weitergereicht.
    /// </summary>
    [ToolboxItem(false)]
    public abstract class OKMaskSearchSearches : Component, ISupportInitialize
    {
        /// <summary>
        /// The person kind given by the subclass; the full search's session name is derived from it
        /// in the constructor.
        /// </summary>
        private readonly OKMaskSearch.Search SearchMode;
        private readonly OKDataBaseSearch.SearchTrigger_Command FullSearchTrigger;
        private readonly OKDataBaseSearch.SearchTrigger_Command DropDownFastSearchTrigger;
        private readonly OKDataBaseSearch.SearchTrigger_Command LookupDataForPrimaryKeyTrigger;
        /// <summary>
        /// Pairs of fast search and column combination text, or null until
        /// DoSearchDataSetOptimizations sets them; they are scanned in array order and the first
        /// column match wins.
        /// </summary>
        private Tuple<OKSearchDataSetDefinition, string>[] Optimizations;
        /// <summary>
        /// Asked only when the current search column matches an optimization, and called anew on
        /// each search.
        /// </summary>
        private Func<bool> OptimizationAvailable;
        private Control _OwnerControl;

        protected OKMaskSearchSearches(OKMaskSearch.Search SearchMode)
        {
            this.SearchMode = SearchMode;
            DataBaseSearch = new OKDataBaseSearch();
            FullSearchDataSetDefinition = new OKSearchDataSetDefinition();
            // Example: Search.All gives "PersonAll", while any other kind gives its enum name
            // followed by "All".
            FullSearchDataSetDefinition.GlobalSearchSessionName = GetSessionPrefix(SearchMode) + "All";
            FastSearchDataSets = new List<OKSearchDataSetDefinitionBase>();

            // The full search and the key lookup start with UseFullSearch true, and only the
            // drop-down trigger runs the fast search.
            FullSearchTrigger = new OKDataBaseSearch.SearchTrigger_Command { UseFullSearch = true };
            DropDownFastSearchTrigger = new OKDataBaseSearch.SearchTrigger_Command { UseFullSearch = false };
            LookupDataForPrimaryKeyTrigger = new OKDataBaseSearch.SearchTrigger_Command { UseFullSearch = true };

            ((ISupportInitialize)DataBaseSearch).BeginInit();
            // The full definition and the triggers are attached between BeginInit and EndInit on
            // the database search, so it applies them as one batch.
            DataBaseSearch.SearchDataSetConfig_Full = FullSearchDataSetDefinition;
            DataBaseSearch.Trigger.Add(FullSearchTrigger);
            DataBaseSearch.Trigger.Add(DropDownFastSearchTrigger);
            DataBaseSearch.Trigger.Add(LookupDataForPrimaryKeyTrigger);
            ((ISupportInitialize)DataBaseSearch).EndInit();
        }

        /// <summary>
        /// Designer overload that delegates to the main constructor.
        /// </summary>
        protected OKMaskSearchSearches(OKMaskSearch.Search SearchMode, IContainer container)
            : this(SearchMode)
        {
        }

        /// <summary>
        /// "Kunde", "Lieferant", "Vertreter" bzw. "Person" für alle Arten.
        /// </summary>
        private static string GetSessionPrefix(OKMaskSearch.Search SearchMode)
        {
            // All maps to "Person"; every other value uses its enum name as text.
            return SearchMode == OKMaskSearch.Search.All ? "Person" : SearchMode.ToString();
        }

        #region Components
        [Browsable(false)]
        public OKDataBaseSearch DataBaseSearch { get; private set; }

        [Browsable(false)]
        public OKSearchDataSetDefinition FullSearchDataSetDefinition { get; private set; }

        /// <summary>
        /// Die schnellen Suchen, in der Reihenfolge der Spaltenauswahl der OKMaskSearch.
        /// </summary>
        [Browsable(false)]
        public List<OKSearchDataSetDefinitionBase> FastSearchDataSets { get; private set; }

        /// <summary>
        /// Die OKMaskSearch, an der gesucht wird; sie ist auch Besitzer der Suchdefinitionen.
        /// </summary>
        [Browsable(false)]
        public Control OwnerControl
        {
            get { return _OwnerControl; }
            set
            {
                _OwnerControl = value;
                // Each assignment is forwarded, so the database search always has the same owner
                // as this component.
                DataBaseSearch.OwnerControl = value;
                // Owner is set only while it is still null. A later OwnerControl does not replace
                // it, and a value that is not a ContainerControl leaves it null for a later
                // assignment.
                if (FullSearchDataSetDefinition.Owner == null)
                    FullSearchDataSetDefinition.Owner = value as ContainerControl;
            }
        }
        #endregion

        #region Commands
        public OKCommand FullSearchTriggerCommand
        {
            // The cast assumes the trigger holds an OKCommand or null; any other command type
            // throws InvalidCastException here.
            get { return (OKCommand)FullSearchTrigger.TriggerCommand; }
            set { FullSearchTrigger.TriggerCommand = value; }
        }

        public OKCommand DropDownFastSearchCommand
        {
            get { return (OKCommand)DropDownFastSearchTrigger.TriggerCommand; }
            set { DropDownFastSearchTrigger.TriggerCommand = value; }
        }

        public OKCommand LookupDataForPrimaryKeyCommand
        {
            get { return (OKCommand)LookupDataForPrimaryKeyTrigger.TriggerCommand; }
            set { LookupDataForPrimaryKeyTrigger.TriggerCommand = value; }
        }
        #endregion

        #region Events
        /// <summary>
        /// Handlers are stored on the trigger itself, so they stay attached to it rather than to
        /// this component.
        /// </summary>
        public event EventHandler<OKDataBaseSearch.SearchTrigger.RequestPluginCreationIDEventArgs> FullSearchTrigger_RequestNewPluginCreationID
        {
            add { FullSearchTrigger.RequestNewPluginCreationID += value; }
            remove { FullSearchTrigger.RequestNewPluginCreationID -= value; }
        }

        public event EventHandler<OKDataBaseSearch.SearchTrigger.RequestPluginCreationIDEventArgs> FullSearchTrigger_RequestEditPluginCreationID
        {
            add { FullSearchTrigger.RequestEditPluginCreationID += value; }
            remove { FullSearchTrigger.RequestEditPluginCreationID -= value; }
        }

        public event CancelEventHandler FullSearchTrigger_BeforeSearchCall
        {
            add { FullSearchTrigger.BeforeSearchCall += value; }
            remove { FullSearchTrigger.BeforeSearchCall -= value; }
        }

        public event OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventHandler FullSearchTrigger_SearchResultDataAvailable
        {
            add { FullSearchTrigger.SearchResultDataAvailable += value; }
            remove { FullSearchTrigger.SearchResultDataAvailable -= value; }
        }

        public event CancelEventHandler LookupDataForPrimaryKeyTrigger_BeforeSearchCall
        {
            add { LookupDataForPrimaryKeyTrigger.BeforeSearchCall += value; }
            remove { LookupDataForPrimaryKeyTrigger.BeforeSearchCall -= value; }
        }

        public event OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventHandler LookupDataForPrimaryKeyTrigger_SearchResultDataAvailable
        {
            add { LookupDataForPrimaryKeyTrigger.SearchResultDataAvailable += value; }
            remove { LookupDataForPrimaryKeyTrigger.SearchResultDataAvailable -= value; }
        }

        public event CancelEventHandler DropDownFastSearchTrigger_BeforeSearchCall
        {
            add { DropDownFastSearchTrigger.BeforeSearchCall += value; }
            remove { DropDownFastSearchTrigger.BeforeSearchCall -= value; }
        }

        public event OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventHandler DropDownFastSearchTrigger_SearchResultDataAvailable
        {
            add { DropDownFastSearchTrigger.SearchResultDataAvailable += value; }
            remove { DropDownFastSearchTrigger.SearchResultDataAvailable -= value; }
        }
        #endregion

        #region Optimizations
        /// <summary>
        /// Legt fest, welche schnelle Suche die volle Suche ersetzt, wenn in der angegebenen
        /// Spaltenkombination gesucht wird (z.B. "Nachname (Firma),PLZ"). Ob das gerade möglich
        /// ist, entscheidet OptimizationAvailable bei jeder Suche.
        /// </summary>
        protected void DoSearchDataSetOptimizations(Tuple<OKSearchDataSetDefinition, string>[] Optimizations, Func<bool> OptimizationAvailable)
        {
            // Replaces any earlier configuration. Passing null for either argument turns the
            // optimization off, since the handler then returns before its loop.
            this.Optimizations = Optimizations;
            this.OptimizationAvailable = OptimizationAvailable;
        }

        /// <summary>
        /// Die Spaltenkombination, für die eine schnelle Suche steht (FastSearch_FirmaPLZ: "Firma (Nachname),PLZ"),
        /// sonst ihr DisplayName (Kundennummer).
        /// </summary>
        internal string GetSearchColumn(OKSearchDataSetDefinitionBase FastSearch)
        {
            // With no optimizations, or with no pair whose definition equals FastSearch under ==,
            // the definition's DisplayName is returned.
            if (Optimizations != null)
                foreach (Tuple<OKSearchDataSetDefinition, string> optimization in Optimizations)
                    if (optimization.Item1 == FastSearch) return optimization.Item2;
            return FastSearch.DisplayName;
        }

        /// <summary>
        /// Die Suche nach Name/Firma kann über die schnellen Suchen laufen, sobald die Sitzung der
        /// vollen Suche steht (deren Spalten die schnellen Suchen teilen).
        /// </summary>
        protected bool TryNameFirmaOptimizing(ISession FullSearchSession)
        {
            // True for any non-null session, whatever its state.
            return FullSearchSession != null;
        }

        /// <summary>
        /// Läuft nach den Handlern der OKMaskSearch (die die Suchspalte setzen) und wählt bei
        /// passender Spaltenkombination die schnelle Suche.
        /// </summary>
        private void FullSearchTrigger_ApplyOptimization(object sender, CancelEventArgs e)
        {
            // The trigger is reset on every call, so a fast search chosen for one search does not
            // carry over to the next.
            FullSearchTrigger.UseFullSearch = true;
            FullSearchTrigger.FastSearch = null;
            // A cancelled search or a missing configuration leaves the trigger as a plain full
            // search.
            if (e.Cancel || Optimizations == null || OptimizationAvailable == null) return;
            foreach (Tuple<OKSearchDataSetDefinition, string> optimization in Optimizations)
            {
                // The comparison ignores case, so a search column "firma (nachname),plz" matches
                // an entry "Firma (Nachname),PLZ".
                if (string.Equals(optimization.Item2, FullSearchTrigger.SearchColumn, StringComparison.OrdinalIgnoreCase))
                {
                    if (OptimizationAvailable())
                    {
                        FullSearchTrigger.FastSearch = optimization.Item1;
                        FullSearchTrigger.UseFullSearch = false;
                    }
                    // The first matching column ends the scan even when OptimizationAvailable
                    // returned false, so a later pair with the same column is never tried.
                    return;
                }
            }
        }
        #endregion

        #region ISupportInitialize
        /// <summary>
        /// The handler is detached while designer properties are being set, and EndInit attaches it
        /// again.
        /// </summary>
        public void BeginInit()
        {
            ((ISupportInitialize)DataBaseSearch).BeginInit();
            FullSearchTrigger.BeforeSearchCall -= FullSearchTrigger_ApplyOptimization;
        }

        public void EndInit()
        {
            ((ISupportInitialize)DataBaseSearch).EndInit();
            // Registered last, so it runs after the handlers that set the search column.
            FullSearchTrigger.BeforeSearchCall -= FullSearchTrigger_ApplyOptimization;
            // Removing first keeps a second EndInit from adding the handler twice; a delegate
            // removal that finds no match leaves the list unchanged.
            FullSearchTrigger.BeforeSearchCall += FullSearchTrigger_ApplyOptimization;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The handler is detached before the triggers' owner is disposed.
                FullSearchTrigger.BeforeSearchCall -= FullSearchTrigger_ApplyOptimization;
                DataBaseSearch.Dispose();
                FullSearchDataSetDefinition.Dispose();
                // Every definition in FastSearchDataSets is disposed here, so definitions added to
                // the list are owned by this component.
                foreach (OKSearchDataSetDefinitionBase definition in FastSearchDataSets)
                    definition.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
