/*
 * Part of a partial user control that shows a person's bank account, delivery address and
 * communication fields and lets the user search for a person. Most properties here hold no value
 * of their own: they read and write the Text of an inner text box, and their change events attach
 * directly to that box's TextChanged. SetInfoAnschrift builds a one-line address summary, either
 * from the name fields on the control or from a TPerson row loaded by _PersonID. Search requests
 * from Suchfeld run the full or fast search command. SetSearchComponent swaps the search setup by
 * mode, and the BeforeSearchCall handlers set up each trigger before it runs.
 */
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin;
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace IxvoTia.Wo5.GUITools
{
    public sealed partial class OKMaskSearch : UserControl, ISupportInitialize, IGUIPropertyAccessProvider, IGUIEventAccessProvider, IGUIAccessorProvider, IMementoOwner
    {
        #region Properties

        /// <summary>
        /// Only an actual change is stored and raises ZahlungsverkehrKontoIDChanged. Assigning the
        /// current value again does nothing, so subscribers never see a repeated notification for
        /// the same ID.
        /// </summary>
        [Browsable(true), Category("KIT.Property"), EditorBrowsable(EditorBrowsableState.Always)]
        public int ZahlungsverkehrKontoID
        {
            get { return _ZahlungsverkehrKontoID; }
            set
            {
                if (value != _ZahlungsverkehrKontoID)
                {
                    _ZahlungsverkehrKontoID = value;
                    OnZahlungsverkehrKontoIDChanged();
                }
            }
        }
        #endregion

        #region Events

        [Browsable(true), Category("KIT.Event"), EditorBrowsable(EditorBrowsableState.Always)]
        public event EventHandler ZahlungsverkehrKontoIDChanged;

        /// <summary>
        /// Raises ZahlungsverkehrKontoIDChanged with EventArgs.Empty when at least one handler is
        /// attached; with no handlers the call does nothing.
        /// </summary>
        private void OnZahlungsverkehrKontoIDChanged()
        {
            if (ZahlungsverkehrKontoIDChanged != null)
                ZahlungsverkehrKontoIDChanged.Invoke(this, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// The value lives only in the _LieferZusatz1 control, so reading it always returns what
        /// the box currently shows. It is tagged for the Lieferanschrift panel, like the other
        /// delivery fields below.
        /// </summary>
        [Category("KIT.Property"), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(""), Browsable(true)]
        [ValueExportAttribute(ActivPanels.Lieferanschrift)]
        public string LieferZusatz1 { get => _LieferZusatz1.Text; set => _LieferZusatz1.Text = value; }

        /// <summary>
        /// The accessors hand subscribers straight to _LieferZusatz1.TextChanged, so this class
        /// keeps no handler list. The event fires whenever that control raises TextChanged,
        /// including when the property setter changes the text.
        /// </summary>
        [Category("KIT.Event"), EditorBrowsable(EditorBrowsableState.Always), Browsable(true)]
        public event EventHandler LieferZusatz1Changed
        {
            add { _LieferZusatz1.TextChanged += value; }
            remove { _LieferZusatz1.TextChanged -= value; }    
        }

        [Category("KIT.Property"), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(""), Browsable(true)]
        [ValueExportAttribute(ActivPanels.Lieferanschrift)]
        public string LieferZusatz2 { get => _LieferZusatz2.Text; set => _LieferZusatz2.Text = value; }

        [Category("KIT.Event"), EditorBrowsable(EditorBrowsableState.Always), Browsable(true)]
        public event EventHandler LieferZusatz2Changed
        {
            add { _LieferZusatz2.TextChanged += value; }
            remove { _LieferZusatz2.TextChanged -= value; }
        }

        [Category("KIT.Property"), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(""), Browsable(true)]
        [ValueExportAttribute(ActivPanels.Lieferanschrift)]
        public string LieferStrasse { get => _LieferStrasse.Text; set => _LieferStrasse.Text = value; }

        [Category("KIT.Event"), EditorBrowsable(EditorBrowsableState.Always), Browsable(true)]
        public event EventHandler LieferStrasseChanged
        {
            add { _LieferStrasse.TextChanged += value; }
            remove { _LieferStrasse.TextChanged -= value; }
        }

        /// <summary>
        /// The country is stored as plain text in _LieferLand, with no lookup or check here.
        /// </summary>
        [Category("KIT.Property"), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(""), Browsable(true)]
        [ValueExportAttribute(ActivPanels.Lieferanschrift)]
        public string LieferLand { get => _LieferLand.Text; set => _LieferLand.Text = value; }

        [Category("KIT.Event"), EditorBrowsable(EditorBrowsableState.Always), Browsable(true)]
        public event EventHandler LieferLandChanged
        {
            add { _LieferLand.TextChanged += value; }
            remove { _LieferLand.TextChanged -= value; }
        }

        [Category("KIT.Property"), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(""), Browsable(true)]
        [ValueExportAttribute(ActivPanels.Lieferanschrift)]
        public string LieferPLZ { get => _LieferPLZ.Text; set => _LieferPLZ.Text = value; }

        [Category("KIT.Event"), EditorBrowsable(EditorBrowsableState.Always), Browsable(true)]
        public event EventHandler LieferPLZChanged
        {
            add { _LieferPLZ.TextChanged += value; }
            remove { _LieferPLZ.TextChanged -= value; }
        }

        [Category("KIT.Property"), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(""), Browsable(true)]
        [ValueExportAttribute(ActivPanels.Lieferanschrift)]
        public string LieferOrt { get => _LieferOrt.Text; set => _LieferOrt.Text = value; }

        [Category("KIT.Event"), EditorBrowsable(EditorBrowsableState.Always), Browsable(true)]
        public event EventHandler LieferOrtChanged
        {
            add { _LieferOrt.TextChanged += value; }
            remove { _LieferOrt.TextChanged -= value; }
        }

        /// <summary>
        /// Unlike its neighbours, Beschreibung has no ValueExportAttribute, so it belongs to none
        /// of the ActivPanels groups.
        /// </summary>
        [Category("KIT.Property"), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(""), Browsable(true)]
        public string Beschreibung { get => _Beschreibung.Text; set => _Beschreibung.Text = value; }

        [Category("KIT.Event"), EditorBrowsable(EditorBrowsableState.Always), Browsable(true)]
        public event EventHandler BeschreibungChanged
        {
            add { _Beschreibung.TextChanged += value; }
            remove { _Beschreibung.TextChanged -= value; }
        }

        /// <summary>
        /// The account fields from here down to MandatsrefNr are tagged with ActivPanels.Konto.
        /// They follow the same pattern as the delivery fields: the text box is the only storage.
        /// </summary>
        [Category("KIT.Property"), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(""), Browsable(true)]
        [ValueExportAttribute(ActivPanels.Konto)]
        public string Inhaber { get => _Inhaber.Text; set => _Inhaber.Text = value; }

        [Category("KIT.Event"), EditorBrowsable(EditorBrowsableState.Always), Browsable(true)]
        public event EventHandler InhaberChanged
        {
            add { _Inhaber.TextChanged += value; }
            remove { _Inhaber.TextChanged -= value; }
        }

        [Category("KIT.Property"), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(""), Browsable(true)]
        [ValueExportAttribute(ActivPanels.Konto)]
        public string BLZ { get => _BLZ.Text; set => _BLZ.Text = value; }

        [Category("KIT.Event"), EditorBrowsable(EditorBrowsableState.Always), Browsable(true)]
        public event EventHandler BLZChanged
        {
            add { _BLZ.TextChanged += value; }
            remove { _BLZ.TextChanged -= value; }
        }
            
        [Category("KIT.Property"), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(""), Browsable(true)]
        [ValueExportAttribute(ActivPanels.Konto)]
        public string Kontonummer { get => _Kontonummer.Text; set => _Kontonummer.Text = value; }

        [Category("KIT.Event"), EditorBrowsable(EditorBrowsableState.Always), Browsable(true)]
        public event EventHandler KontonummerChanged
        {
            add { _Kontonummer.TextChanged += value; }
            remove { _Kontonummer.TextChanged -= value; }
        }

        [Category("KIT.Property"), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(""), Browsable(true)]
        [ValueExportAttribute(ActivPanels.Konto)]
        public string Bank { get => _Bank.Text; set => _Bank.Text = value; }

        [Category("KIT.Event"), EditorBrowsable(EditorBrowsableState.Always), Browsable(true)]
        public event EventHandler BankChanged
        {
            add { _Bank.TextChanged += value; }
            remove { _Bank.TextChanged -= value; }
        }

        /// <summary>
        /// IBAN and BIC are plain text pass-throughs; no format or check-digit test is done in this
        /// class.
        /// </summary>
        [Category("KIT.Property"), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(""), Browsable(true)]
        [ValueExportAttribute(ActivPanels.Konto)]
        public string IBAN { get => _IBAN.Text; set => _IBAN.Text = value; }

        [Category("KIT.Event"), EditorBrowsable(EditorBrowsableState.Always), Browsable(true)]
        public event EventHandler IBANChanged
        {
            add { _IBAN.TextChanged += value; }
            remove { _IBAN.TextChanged -= value; }
        }

        [Category("KIT.Property"), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(""), Browsable(true)]
        [ValueExportAttribute(ActivPanels.Konto)]
        public string BIC { get => _BIC.Text; set => _BIC.Text = value; }

        [Category("KIT.Event"), EditorBrowsable(EditorBrowsableState.Always), Browsable(true)]
        public event EventHandler BICChanged
        {
            add { _BIC.TextChanged += value; }
            remove { _BIC.TextChanged -= value; }
        }

        [Category("KIT.Property"), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(""), Browsable(true)]
        [ValueExportAttribute(ActivPanels.Konto)]
        public string MandatsrefNr { get => _MandatsrefNr.Text; set => _MandatsrefNr.Text = value; }

        [Category("KIT.Event"), EditorBrowsable(EditorBrowsableState.Always), Browsable(true)]
        public event EventHandler MandatsrefNrChanged
        {
            add { _MandatsrefNr.TextChanged += value; }
            remove { _MandatsrefNr.TextChanged -= value; }
        }

        /// <summary>
        /// Fax and EMail form the Kommunikation group for ValueExportAttribute.
        /// </summary>
        [Category("KIT.Property"), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(""), Browsable(true)]
        [ValueExportAttribute(ActivPanels.Kommunikation)]
        public string Fax { get => _Fax.Text; set => _Fax.Text = value; }

        [Category("KIT.Event"), EditorBrowsable(EditorBrowsableState.Always), Browsable(true)]
        public event EventHandler FaxChanged
        {
            add { _Fax.TextChanged += value; }
            remove { _Fax.TextChanged -= value; }
        }

        [Category("KIT.Property"), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(""), Browsable(true)]
        [ValueExportAttribute(ActivPanels.Kommunikation)]
        public string EMail { get => _EMail.Text; set => _EMail.Text = value; }

        [Category("KIT.Event"), EditorBrowsable(EditorBrowsableState.Always), Browsable(true)]
        public event EventHandler EMailChanged
        {
            add { _EMail.TextChanged += value; }
            remove { _EMail.TextChanged -= value; }
        }

        /// <summary>
        /// This property has no export attribute. SetInfoAnschrift writes it, and any caller may
        /// overwrite it directly.
        /// </summary>
        [Category("KIT.Property"), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(""), Browsable(true)]
        public string InfoAnschrift { get => _InfoAnschrift.Text; set => _InfoAnschrift.Text = value; }

        [Category("KIT.Event"), EditorBrowsable(EditorBrowsableState.Always), Browsable(true)]
        public event EventHandler InfoAnschriftChanged
        {
            add { _InfoAnschrift.TextChanged += value; }
            remove { _InfoAnschrift.TextChanged -= value; }
        }

        /// <summary>
        /// Builds the summary from Firma, Nachname, Zusatz1 and Zusatz2 joined with ", ". If all
        /// four local fields are empty, it reads them from the database instead. For example, with
        /// Firma "F", Nachname "N", Zusatz1 "Z1" and Zusatz2 "Z2", the local branch passes F, N,
        /// Z1, Z2 to ConcatStrings.
        /// </summary>
        private void SetInfoAnschrift()
        {
            // While ImportUpdateLook is set, the summary is not recomputed at all and keeps its
            // previous text.
            if (ImportUpdateLook) return;

            if (string.IsNullOrEmpty(Nachname) && string.IsNullOrEmpty(Firma) && string.IsNullOrEmpty(Zusatz1) && string.IsNullOrEmpty(Zusatz2))
            {
                // A PersonID of 0 leaves nothing to look up, so InfoAnschrift keeps whatever it
                // held before.
                if (_PersonID == 0) return;

                // The access object is disposed at the end of the using block, even if the query
                // throws.
                using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("MS_sInfAnschr"))
                {
                    var sql = new StringBuilder("SELECT TPerson.NachName, TPerson.Firma, TPerson.Zusatz1, TPerson.Zusatz2  FROM TPerson WHERE ");
                    // The condition needs both a not-deleted flag and a matching PersonID. A
                    // person whose Geloescht bit is set therefore yields no row.
                    var condition = new AND(
                        new EQUAL<eBit>(new FULLYQUALIFIEDFIELD<eBit>("TPerson", "Geloescht"), CONST_LITERAL.FALSE_BIT),
                        new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>("TPerson", "PersonID"), new LITERAL<int>(_PersonID)));
                    // RenderSqlCondition appends the condition after "WHERE " in the dialect of
                    // db.GetDbType(). Because of this, the StringBuilder must end with "WHERE "
                    // before this call.
                    DbAccessHelpers.RenderSqlCondition(db.GetDbType(), sql, condition, null);

                    var table = new DataTable();
                    db.FillTable(table, sql.ToString());
                    // With no matching row, InfoAnschrift is left unchanged rather than cleared.
                    if (table.Rows.Count > 0)
                    {
                        var row = table.Rows[0];
                        // The database order is Firma, NachName, Zusatz2, Zusatz1, which differs
                        // from the local branch's order. A NULL column becomes an empty string,
                        // because DBNull.ToString returns "".
                        InfoAnschrift = OfficeKitHelpers.ConcatStrings(new string[] { row["Firma"].ToString(), row["NachName"].ToString(), row["Zusatz2"].ToString(), row["Zusatz1"].ToString() }, ", ");
                    }
                }
            }
            else
            {
                // At least one local name field is filled here, so the summary comes from the
                // control's own values and no database access happens.
                InfoAnschrift = OfficeKitHelpers.ConcatStrings(new string[] { Firma, Nachname, Zusatz1, Zusatz2 }, ", ");
            }
        }

        /// <summary>
        /// The full search itself runs through CmdFullSearch, so the same path is used however the
        /// command is started.
        /// </summary>
        private void Suchfeld_SearchRequest(object sender, EventArgs e)
        {
            CmdFullSearch.PerformExecute();
        }

        private void Suchfeld_FastSearchRequest(object sender, EventArgs e)
        {
            CmdFastSearch.PerformExecute();
        }

        /// <summary>
        /// A fast search after choosing a search column starts only if Suchfeld already holds at
        /// least two characters. For example, "Mu" starts a search and "M" does not.
        /// </summary>
        private void SucheInFeld_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (Suchfeld.Text.Length >= 2)
                Suchfeld_FastSearchRequest(sender, e);
        }

        /// <summary>
        /// The combo box index maps by position onto FastSearchDataSets. The method returns null
        /// when nothing is selected (-1) or the index is out of range, e.g. index 3 with 3 entries.
        /// Callers must accept a null definition.
        /// </summary>
        private OKSearchDataSetDefinitionBase GetFastSearchDefinition()
        {
            int index = SucheInFeld.SelectedIndex;
            if (index < 0 || _SearchComponent.FastSearchDataSets.Count <= index)
                return null;
            return _SearchComponent.FastSearchDataSets[index];
        }

        /// <summary>
        /// This property is read-only and hidden from the designer and from serialization; it only
        /// exposes the component chosen by SetSearchComponent.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), Category("KIT.InfoOnly"), Description("Setup used for Searching")]
        private OKMaskSearchSearches SearchComponent { get => _SearchComponent; }

        #region Load Search+Filter Objects from Settings
        /// <summary>
        /// Any Search value other than Kunde, Lieferant or Vertreter falls through to the All
        /// search. The new component is created before the old one is torn down, so
        /// _SearchComponent is never null between the two steps.
        /// </summary>
        private void SetSearchComponent(Search searchMode)
        {
            var oldComponent = _SearchComponent;
            switch (searchMode)
            {
                case Search.Kunde:
                    _SearchComponent = new OKMaskSearch_KundeSearch();
                    break;
                case Search.Lieferant:
                    _SearchComponent = new OKMaskSearch_LieferantSearch();
                    break;
                case Search.Vertreter:
                    _SearchComponent = new OKMaskSearch_VertreterSearch();
                    break;
                case Search.All:
                default:
                    _SearchComponent = new OKMaskSearch_AllSearch();
                    break;
            }

            // The old component is unsubscribed and its three command references are cleared
            // before Dispose. After that, its triggers can no longer call into this control or run
            // those commands.
            if (oldComponent != null)
            {
                UnregisterSearchTriggerEvents(oldComponent);
                oldComponent.DropDownFastSearchCommand = null;
                oldComponent.FullSearchTriggerCommand = null;
                oldComponent.LookupDataForPrimaryKeyCommand = null;
                oldComponent.Dispose();
            }

            // Subscribing before setting OwnerControl means the handlers are already in place by
            // the time the component knows its owner.
            RegisterSearchTriggerEvents(_SearchComponent);
            _SearchComponent.OwnerControl = this;

        }

        /// <summary>
        /// The parameter hides the SearchComponent property, so each += here works on the passed
        /// instance, not on _SearchComponent. Every handler added here must also be removed in
        /// UnregisterSearchTriggerEvents, or disposed components keep calling this control.
        /// </summary>
        private void RegisterSearchTriggerEvents(OKMaskSearchSearches SearchComponent)
        {
            SearchComponent.FullSearchTrigger_RequestNewPluginCreationID += _SearchComponent_FullSearchTrigger_RequestNewPluginCreationID;
            SearchComponent.FullSearchTrigger_RequestEditPluginCreationID += _SearchComponent_FullSearchTrigger_RequestEditPluginCreationID;
            SearchComponent.FullSearchTrigger_BeforeSearchCall += _SearchComponent_FullSearchTrigger_BeforeSearchCall;
            SearchComponent.FullSearchTrigger_SearchResultDataAvailable += _SearchComponent_FullSearchTrigger_SearchResultDataAvailable;

            SearchComponent.LookupDataForPrimaryKeyTrigger_BeforeSearchCall += _SearchComponent_LookupDataForPrimaryKeyTrigger_BeforeSearchCall;
            SearchComponent.LookupDataForPrimaryKeyTrigger_SearchResultDataAvailable += _SearchComponent_LookupDataForPrimaryKeyTrigger_SearchResultDataAvailable;

            SearchComponent.DropDownFastSearchTrigger_BeforeSearchCall += _SearchComponent_DropDownFastSearchTrigger_BeforeSearchCall;
            SearchComponent.DropDownFastSearchTrigger_SearchResultDataAvailable += _SearchComponent_DropDownFastSearchTrigger_SearchResultDataAvailable;
        }

        /// <summary>
        /// This exactly mirrors RegisterSearchTriggerEvents, handler for handler. When a trigger
        /// event is added to one method, add it to the other.
        /// </summary>
        private void UnregisterSearchTriggerEvents(OKMaskSearchSearches SearchComponent)
        {
            SearchComponent.FullSearchTrigger_RequestNewPluginCreationID -= _SearchComponent_FullSearchTrigger_RequestNewPluginCreationID;
            SearchComponent.FullSearchTrigger_RequestEditPluginCreationID -= _SearchComponent_FullSearchTrigger_RequestEditPluginCreationID;
            SearchComponent.FullSearchTrigger_BeforeSearchCall -= _SearchComponent_FullSearchTrigger_BeforeSearchCall;
            SearchComponent.FullSearchTrigger_SearchResultDataAvailable -= _SearchComponent_FullSearchTrigger_SearchResultDataAvailable;

            SearchComponent.LookupDataForPrimaryKeyTrigger_BeforeSearchCall -= _SearchComponent_LookupDataForPrimaryKeyTrigger_BeforeSearchCall;
            SearchComponent.LookupDataForPrimaryKeyTrigger_SearchResultDataAvailable -= _SearchComponent_LookupDataForPrimaryKeyTrigger_SearchResultDataAvailable;

            SearchComponent.DropDownFastSearchTrigger_BeforeSearchCall -= _SearchComponent_DropDownFastSearchTrigger_BeforeSearchCall;
            SearchComponent.DropDownFastSearchTrigger_SearchResultDataAvailable -= _SearchComponent_DropDownFastSearchTrigger_SearchResultDataAvailable;
         }

        /// <summary>
        /// Drop-down fast search results go through the same handler as full search results, so
        /// both apply a selection the same way.
        /// </summary>
        private void _SearchComponent_DropDownFastSearchTrigger_SearchResultDataAvailable(object sender, OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventArgs e)
        {
            _SearchComponent_FullSearchTrigger_SearchResultDataAvailable(sender, e);
        }

        /// <summary>
        /// Senders other than SearchTrigger_Command are ignored. Before each drop-down search, the
        /// trigger gets the plugin color, Suchfeld as its text box, the fast search definition and
        /// column for the current selection, and PersonID as its starting key.
        /// </summary>
        private void _SearchComponent_DropDownFastSearchTrigger_BeforeSearchCall(object sender, CancelEventArgs e)
        {
            var ST = sender as OKDataBaseSearch.SearchTrigger_Command;
            if (ST == null) return;

            ST.Owner.Settings.CallingPluginColor = PCS.refColor;
            ST.DropDownKryptonTextBox = Suchfeld;
            ST.FastSearch = GetFastSearchDefinition();
            ST.InitialPrimaryKey = this.PersonID;
            ST.SearchColumn = _SearchComponent.GetSearchColumn(ST.FastSearch);
            // The index is read once and captured. The memento is then written back to the same
            // slot after the search, even if the user changes the selection while it runs.
            int ConfigIndex = SucheInFeld.SelectedIndex;
            // With no selection (-1), SearchPersonDropConfig is neither read nor written.
            if (ConfigIndex >= 0)
                ST.Owner.SearchMemento = SearchPersonDropConfig[ConfigIndex];

            // The variable is declared null first so the lambda can refer to itself and
            // unsubscribe. This makes the cleanup run only once for this search; without it,
            // handlers would pile up on the trigger with every search.
            EventHandler AfterSearchCleanup = null;
            AfterSearchCleanup = (Object Sender, EventArgs args) =>
            {
                // ST is recast from the sender captured by the enclosing BeforeSearchCall handler,
                // and the lambda's own parameters go unused.
                ST = sender as OKDataBaseSearch.SearchTrigger_Command;
                if (ST == null) return;
                ST.AfterSearchCall -= AfterSearchCleanup;
                if (ConfigIndex >= 0)
                    SearchPersonDropConfig[ConfigIndex] = ST.Owner.SearchMemento;
            };
            ST.AfterSearchCall += AfterSearchCleanup;
        }

        /// <summary>
        /// Results of a primary key lookup are applied exactly like full search results.
        /// </summary>
        private void _SearchComponent_LookupDataForPrimaryKeyTrigger_SearchResultDataAvailable(object sender, OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventArgs e)
        {
            _SearchComponent_FullSearchTrigger_SearchResultDataAvailable(sender, e);
        }

        /// <summary>
        /// For a lookup by primary key, starting from the full data set is turned off and its
        /// option hidden. PersonID is passed as the key, and AutoOkWithOneResult lets a single
        /// match be accepted without the user confirming it.
        /// </summary>
        private void _SearchComponent_LookupDataForPrimaryKeyTrigger_BeforeSearchCall(object sender, CancelEventArgs e)
        {
            var ST = sender as OKDataBaseSearch.SearchTrigger_Command;
            if (ST == null) return;

            ST.Owner.Settings.CallingPluginColor = PCS.refColor;
            ST.Owner.Settings.InitWithFullSet = false;
            ST.Owner.Settings.InitWithFullSetVisible = false;
            ST.InitialPrimaryKey = this.PersonID;
            ST.AutoOkWithOneResult = true;

            // This cleanup only removes itself after the search. Unlike the drop-down case, no
            // memento is saved here.
            EventHandler AfterSearchCleanup = null;
            AfterSearchCleanup = (Object Sender, EventArgs args) =>
            {
                ST = sender as OKDataBaseSearch.SearchTrigger_Command;
                if (ST == null) return;
                ST.AfterSearchCall -= AfterSearchCleanup;
            };
            ST.AfterSearchCall += AfterSearchCleanup;
        }
        #endregion
    }
}
