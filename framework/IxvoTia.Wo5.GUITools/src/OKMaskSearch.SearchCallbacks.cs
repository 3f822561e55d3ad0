/*
 * Connects the person search inside this mask control to its database search component, its lookup
 * fields and its saved state. When a full search returns data, the search-result handler copies
 * the found person's address, communication and bank account values into the control's properties
 * and raises SearchBeforeCopyingResult and then SearchSuccessful. The creation-ID handlers choose
 * which plugin opens to edit or create a person, based on the PersonTyp of the first result row,
 * SearchMode or a type chooser dialog. EndInit wires the search commands and data sources once
 * designer initialisation is done. The memento members save and restore the lookup and drop-down
 * settings and can split them into a static part and a user part.
 */
using System;
using System.Data;
using System.Windows.Forms;
using static IxvoTia.Wo5.GUITools.OKDataBaseSearch;
using IxvoTia.OfficeKit.Business;
using static IxvoTia.OfficeKit.Shared.DataBaseSearch;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin;
using System.Windows.Forms.Design;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using static IxvoTia.OfficeKit.Shared.DataColumnParser;
using IxvoTia.Wo5.GUITools.Controls.OKMaskSearch;
using SimmoTech.Utils.Data;

namespace IxvoTia.Wo5.GUITools
  {
    public sealed partial class OKMaskSearch : UserControl, System.ComponentModel.ISupportInitialize, IGUIPropertyAccessProvider, IGUIEventAccessProvider, IGUIAccessorProvider, IMementoOwner
    {
        #region Search callbacks

        /// <summary>
        /// Handles only RequestedAction.VIEW; any other action leaves the control untouched. When
        /// the result names a search column, the "search in" combo is moved to the matching entry,
        /// so the next search uses the same column.
        /// </summary>
        void _SearchComponent_FullSearchTrigger_SearchResultDataAvailable(object sender, OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventArgs e)
        {
          switch (e.Action)
            {
                case RequestedAction.VIEW:
            if (!string.IsNullOrEmpty(e.SearchColumn))
            {
                // FindString returns -1 when no entry matches, and the current selection is then
                // kept.
                int FoundIndex = SucheInFeld.FindString(e.SearchColumn);
                if (FoundIndex >= 0)
                {
                    SucheInFeld.SelectedIndex = FoundIndex;
                }
            }

              DataTable TempTable= null;
              DataRow AssignmentSource = null;
          FastSerializableDataSet TempSet = e.GetFullDataSet();
          // With no full data set, nothing is copied and neither SearchBeforeCopyingResult nor
          // SearchSuccessful is raised.
          if (TempSet != null)
            {
            // Subscribers are told before any property changes, so they can act on the old values.
            OnSearchBeforeCopyingResult();
            TempTable = TempSet.Tables["TPerson"];
            CopyFremdAdresse(TempTable);            
            // The delivery address table is copied only when SearchMode is neither Lieferant nor
            // Vertreter.
            if ((searchMode != Search.Lieferant) && (searchMode != Search.Vertreter))
              {
              TempTable = TempSet.Tables["TPersonAdresse"];               
              CopyFremdLieferAdresse(TempTable);
              }
            TempTable = TempSet.Tables["TPersonKommunikationsDaten"];
            // Only the first row is read. A missing or empty table leaves Fax and EMail as they
            // were.
            if ((TempTable != null) && (TempTable.Rows.Count>0))
              {
            AssignmentSource=TempTable.Rows[0];
                foreach (DataColumn AssignmentCol in TempTable.Columns)
                    {
                  // Column names are parsed first and matched on DataColumnName, so a name that
                  // carries more than the bare column name still maps to the right property.
                  DataColumnParseResult Dcp = new DataColumnParseResult(AssignmentCol.ColumnName);
                  switch (Dcp.DataColumnName)
                    {
                    case ("Fax"):
                      // The "as string" cast yields null for DBNull, so an empty cell clears the
                      // property.
                      Fax=AssignmentSource[AssignmentCol] as string;
                      break;
                    case ("Email"):
                      EMail=AssignmentSource[AssignmentCol] as string;
                      break;
                      }
                    }
              }
            TempTable = TempSet.Tables["TZahlungsverkehrKonto"];
            // Bank account data also comes from the first row only. A missing or empty table
            // leaves every bank property unchanged.
            if ((TempTable != null) && (TempTable.Rows.Count>0))
              {
            AssignmentSource=TempTable.Rows[0];
                foreach (DataColumn AssignmentCol in TempTable.Columns)
                  {
                  DataColumnParseResult Dcp = new DataColumnParseResult(AssignmentCol.ColumnName);
                  switch (Dcp.DataColumnName)
                    {
                    case ("ZahlungsverkehrKonto"):
                      // The ID is assigned only when the cell holds a boxed int. DBNull or any
                      // other type keeps the previous ZahlungsverkehrKontoID.
                      if (AssignmentSource[AssignmentCol] is int)
                        ZahlungsverkehrKontoID=(int)AssignmentSource[AssignmentCol];
                      break;
                    case ("Bezeichnung"):
                        Beschreibung=AssignmentSource[AssignmentCol] as string;
                      break;
                    case ("Inhaber"):
                        Inhaber=AssignmentSource[AssignmentCol] as string;
                      break;
                    case ("BLZ"):
                        BLZ=AssignmentSource[AssignmentCol] as string;
                      break;
                    case ("Konto"):
                        Kontonummer=AssignmentSource[AssignmentCol] as string;
                      break;
                    case ("Bank"):
                        Bank=AssignmentSource[AssignmentCol] as string;
                      break;
                    case ("IBAN"):
                        IBAN=AssignmentSource[AssignmentCol] as string;
                      break;
                    case ("BIC"):
                        BIC=AssignmentSource[AssignmentCol] as string;
                      break;
                    case ("MandatsrefNr"):
                        MandatsrefNr=AssignmentSource[AssignmentCol] as string;
                      break;
                      }
                    }
              }
            // The values now come from the database, so ManualInput is cleared before
            // SearchSuccessful is raised.
            ManualInput=false;
              OnSearchSuccessful();
            }
            break;
          default:
            break;
            }
        }
        #endregion


        #region Events
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("KIT.Event")]
        public event EventHandler SearchBeforeCopyingResult;
            /// <summary>
            /// Raises SearchBeforeCopyingResult with the control as sender. Nothing happens when no
            /// handler is attached.
            /// </summary>
            private void OnSearchBeforeCopyingResult()
            {
                if (SearchBeforeCopyingResult != null)
                    SearchBeforeCopyingResult(this, EventArgs.Empty);
            }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("KIT.Event")]
        public event EventHandler SearchSuccessful;
            /// <summary>
            /// Raises SearchSuccessful after the search result has been copied into the control.
            /// </summary>
            private void OnSearchSuccessful()
            {
                if (SearchSuccessful != null)
                    SearchSuccessful(this, EventArgs.Empty);
            }
        #endregion

        #region Search Session/ search events

        /// <summary>
        /// Prepares the full search dialog just before it opens. It passes on the plugin colour,
        /// the current PersonID as the starting key and the saved dialog memento. Once the search
        /// finishes, the memento is written back.
        /// </summary>
        void _SearchComponent_FullSearchTrigger_BeforeSearchCall(object sender, System.ComponentModel.CancelEventArgs e)
        {
            OKDataBaseSearch.SearchTrigger_Command ST = sender as OKDataBaseSearch.SearchTrigger_Command;
            // The handler works only with a SearchTrigger_Command sender; any other sender leaves
            // the search unchanged.
            if (ST==null)
                return;
            ST.Owner.Settings.CallingPluginColor = this.PCS.refColor;
            ST.InitialPrimaryKey = PersonID;
            ST.Owner.SearchMemento = SearchPersonConfig;
          // A user without the Create right on persons gets no edit button and no split entries on
          // the new button.
          if (!IxvoTia.OfficeKit.UserAccessRights.HasUserRight(IxvoTia.OfficeKit.UserAccessRights.StandardScopes.Person, IxvoTia.OfficeKit.UserAccessRights.Right.Create, false))
            {
            ST.Owner.Settings.UseEditButton=false;
            ST.Owner.Settings.NewButtonSplitEntries=null;
            }

            ST.SearchColumn=SucheInFeld.Text;
            // The handler variable is set to null first so the anonymous method can refer to
            // itself and unsubscribe, making it run once per search call.
            EventHandler AfterSearchCleanup = null;
            AfterSearchCleanup = delegate(object Sender, EventArgs args)
            {
                ST = sender as OKDataBaseSearch.SearchTrigger_Command;
                if (ST == null)
                    return;
                ST.AfterSearchCall-=AfterSearchCleanup;
                // Stores the dialog's memento after the search, so layout changes the user made in
                // the dialog are used the next time it opens.
                SearchPersonConfig = ST.Owner.SearchMemento;
            };
            ST.AfterSearchCall+=AfterSearchCleanup;
        }

        /// <summary>
        /// Chooses the edit plugin from the PersonTyp of the first row in the first result table.
        /// For example, a row with the Lieferant ID gives "KIT.PersonDiskret.Bearbeiten+Lieferant".
        /// </summary>
        void _SearchComponent_FullSearchTrigger_RequestEditPluginCreationID(object sender, OKDataBaseSearch.SearchTrigger.RequestPluginCreationIDEventArgs e) //edit entry of search result
        {
          DataTable TypTable=e.ResultSet.Tables[0];
          if (TypTable.Rows.Count>0)
          {
            DataRow TypRow=TypTable.Rows[0];
            DataColumn TypCol= IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn("PersonTyp",TypTable);
            if (TypCol!=null)
            {
                object cellVal = TypRow[TypCol];
                // A PersonTyp that is not a boxed int, a missing column or an empty table falls
                // through to the SearchMode fallback at the end.
                if (cellVal is int)
                {
                    TPersonTyp_FixedChoice.ID cellChoiceID = (TPersonTyp_FixedChoice.ID)((int)cellVal);
                    switch (cellChoiceID)
                    {
                        case TPersonTyp_FixedChoice.ID.Kunde:
                            e.CreationID = GetEditPluginCreationID(Search.Kunde);
                            break;
                        case TPersonTyp_FixedChoice.ID.Lieferant:
                            e.CreationID = GetEditPluginCreationID(Search.Lieferant);
                            break;
                        case TPersonTyp_FixedChoice.ID.Vertreter:
                            e.CreationID = GetEditPluginCreationID(Search.Vertreter);
                            break;
                        default:
                            // An int PersonTyp outside the three known IDs sets CreationID to null
                            // and returns without using the SearchMode fallback.
                            e.CreationID = null;
                            break;
                    }
                    return;
                } //end select correct creation id
            }
          }
          // Fallback: with SearchMode All this goes through PersonTyp_FixedChoiceID and throws for
          // any value other than 1, 3 or 5.
          e.CreationID = GetEditPluginCreationID(this.SearchMode);
        }

        /// <summary>
        /// Chooses the plugin that creates a new person. TemplateData comes from the PersonTyp of
        /// the first result row when a result set exists; otherwise it stays All. SearchMode, or
        /// SubAction when SearchMode is All, decides which kind of person is created.
        /// </summary>
        void _SearchComponent_FullSearchTrigger_RequestNewPluginCreationID(object sender, OKDataBaseSearch.SearchTrigger.RequestPluginCreationIDEventArgs e)///create some new entry
        {
          Search TemplateData = Search.All;
          if (e.HasResultSet)
            {
            DataTable TypTable= e.ResultSet.Tables[0];
          if (TypTable.Rows.Count>0)
            {
              DataRow TypRow = TypTable.Rows[0];
            DataColumn TypCol= IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn("PersonTyp",TypTable);
            if (TypCol!=null)
              {
              // Maps the row's PersonTyp to a Search value; any PersonTyp other than the three
              // known ones keeps TemplateData as All.
              switch ((TPersonTyp_FixedChoice.ID)TypRow[TypCol])
                {
                case TPersonTyp_FixedChoice.ID.Kunde:
                  TemplateData=Search.Kunde;
                  break;
                case TPersonTyp_FixedChoice.ID.Lieferant:
                  TemplateData=Search.Lieferant;
                  break;
                case TPersonTyp_FixedChoice.ID.Vertreter:
                  TemplateData=Search.Vertreter;
                  break;
                default:
                  break;
                }
            }
          }
            }
          switch (SearchMode)
            {
            case Search.Kunde:
              e.CreationID= GetNewPlugingCreationID(Search.Kunde, TemplateData);
              break;
            case Search.Lieferant:
              e.CreationID= GetNewPlugingCreationID(Search.Lieferant, TemplateData);
              break;
            case Search.Vertreter:
              e.CreationID= GetNewPlugingCreationID(Search.Vertreter, TemplateData);
              break;
            case Search.All:
              // In All mode SubAction picks the type: -1 and 0 give Kunde, 1 Lieferant, 2
              // Vertreter. Any other value opens the type chooser dialog through the All branch.
              switch (e.SubAction)
                {
                case (-1):
                case 0:
                  e.CreationID= GetNewPlugingCreationID(Search.Kunde, TemplateData);
                  break;
                case 1:
                  e.CreationID= GetNewPlugingCreationID(Search.Lieferant, TemplateData);
                  break;
                case 2:
                  e.CreationID= GetNewPlugingCreationID(Search.Vertreter, TemplateData);
                  break;
                default:
                  e.CreationID= GetNewPlugingCreationID(Search.All, TemplateData);
                  break;
                }
              break;
            }
          // GetNewPlugingCreationID returns an empty string when the type chooser dialog is
          // cancelled; the search then finishes with no action.
          if (e.CreationID==string.Empty)
            {
            e.TriggerFinishing = RequestedAction.NONE;
            }
          }

        /// <summary>
        /// Uses the GUI plugin IDs; the overload below also has a variant for the service plugins.
        /// </summary>
        private string GetNewPlugingCreationID(Search SearchMode, Search TemplateData)
            {
            return GetNewPlugingCreationID(SearchMode, TemplateData, true);
            }
        private string GetNewPlugingCreationID(Search SearchMode, Search TemplateData, bool ShowGUI)
        {
            // A template from a different person type is not copied. For example, SearchMode Kunde
            // with TemplateData Lieferant turns TemplateData into All, giving
            // "KIT.PersonDiskret.NeuVonTemplate+Kunde". Kunde with Kunde gives
            // "KIT.PersonDiskret.NeuAlsKopie+Kunde".
            if ((SearchMode != Search.All) && (SearchMode != TemplateData))
            TemplateData=Search.All;
            if (ShowGUI)
              {
            switch (SearchMode)
                {
              case Search.Kunde:
              case Search.Lieferant:
              case Search.Vertreter:
                  // SearchMode.ToString() adds the enum member name, such as "Vertreter", after
                  // the '+'.
                  return (TemplateData == Search.All ? "KIT.PersonDiskret.NeuVonTemplate+" : "KIT.PersonDiskret.NeuAlsKopie+")+SearchMode.ToString();
              case Search.All:
              default:
                // With SearchMode All, the user picks the type in a modal dialog owned by the
                // form. The recursive call then runs again with a concrete type, which returns a
                // string directly. Vertreter is checked first, then Lieferant; Kunde is used when
                // neither is checked.
                using (PersonTypAuswahl oPTA = new PersonTypAuswahl())
                {
                  oPTA.ShowDialog(this.FindForm());
                    if (oPTA.DialogResult == DialogResult.OK)
                    {
                        if (oPTA.Vertreter.Checked)
                            return GetNewPlugingCreationID(Search.Vertreter, TemplateData);
                        else if (oPTA.Lieferant.Checked)
                            return GetNewPlugingCreationID(Search.Lieferant, TemplateData);
                        else
                            return GetNewPlugingCreationID(Search.Kunde, TemplateData);
                    }
                    else
                        return string.Empty;
                }
                }
              }
            else
              {
            // The non-GUI branch builds the same names with the "PersonDiskretService" prefix and
            // passes ShowGUI on through its recursive calls. The type chooser dialog is still
            // shown when SearchMode is All.
            switch (SearchMode)
                {
              case Search.Kunde:
              case Search.Lieferant:
              case Search.Vertreter:
                  return (TemplateData == Search.All ? "KIT.PersonDiskretService.NeuVonTemplate+" : "KIT.PersonDiskretService.NeuAlsKopie+") + SearchMode.ToString();
              case Search.All:
              default:
                using (PersonTypAuswahl oPTA = new PersonTypAuswahl())
                {
                  oPTA.ShowDialog(this.FindForm());
                    if (oPTA.DialogResult == DialogResult.OK)
                    {
                        if (oPTA.Vertreter.Checked)
                            return GetNewPlugingCreationID(Search.Vertreter, TemplateData, ShowGUI);
                        else if (oPTA.Lieferant.Checked)
                            return GetNewPlugingCreationID(Search.Lieferant, TemplateData, ShowGUI);
                        else
                            return GetNewPlugingCreationID(Search.Kunde, TemplateData, ShowGUI);
                    }
                    else
                        return string.Empty;
                }
                }
              }
        }
        /// <summary>
        /// Edit plugin ID for the GUI variant; the overload below also covers the service variant.
        /// </summary>
        private string GetEditPluginCreationID(Search SearchMode)
            {
          return GetEditPluginCreationID(SearchMode, true);
            }
        private string GetEditPluginCreationID(Search SearchMode, bool ShowGUI)
        {
          if (ShowGUI)
            {
            switch (SearchMode)
                {
                case Search.Kunde:
                    return "KIT.PersonDiskret.Bearbeiten+Kunde";
                case Search.Lieferant:
                    return "KIT.PersonDiskret.Bearbeiten+Lieferant";
                case Search.Vertreter:
                    return "KIT.PersonDiskret.Bearbeiten+Vertreter";
                case Search.All:
                default:
                // In All mode the control's own PersonTyp_FixedChoiceID decides: 1 gives Kunde, 3
                // Lieferant, 5 Vertreter. Any other value throws an ArgumentException with a
                // message that names the type.
                switch (PersonTyp_FixedChoiceID)
                    {
                    case 1:
                        return "KIT.PersonDiskret.Bearbeiten+Kunde";
                    case 3:
                        return "KIT.PersonDiskret.Bearbeiten+Lieferant";
                    case 5:
                        return "KIT.PersonDiskret.Bearbeiten+Vertreter";
                    default:
                        throw new ArgumentException(string.Format( "Der Personentyp {0} wird nicht unterstützt!",PersonTyp_FixedChoiceID));
                    }
                }
            }
          else
            {
            switch (SearchMode)
                {
                case Search.Kunde:
                    return "KIT.PersonDiskretService.Bearbeiten+Kunde";
                case Search.Lieferant:
                    return "KIT.PersonDiskretService.Bearbeiten+Lieferant";
                case Search.Vertreter:
                    return "KIT.PersonDiskretService.Bearbeiten+Vertreter";
                case Search.All:
                default:
                switch (PersonTyp_FixedChoiceID)
                    {
                    case 1:
                        return "KIT.PersonDiskretService.Bearbeiten+Kunde";
                    case 3:
                        return "KIT.PersonDiskretService.Bearbeiten+Lieferant";
                    case 5:
                        return "KIT.PersonDiskretService.Bearbeiten+Vertreter";
                    default:
                        throw new ArgumentException(string.Format( "Der Personentyp {0} wird nicht unterstützt!",PersonTyp_FixedChoiceID));
                    }
                }
            }
        }
        #endregion

        #region ISupportInitialize imp.

        void System.ComponentModel.ISupportInitialize.BeginInit()
        {
            // Indicate not to run our layout routines as we update the properties or we will exhibit the worst type of
            // flicker as each property is changed and the screen re-layed out.
            Initialized = false;
        }

        /// <summary>
        /// Completes designer initialisation. It makes sure a search component exists, sizes the
        /// drop-down config array, wires the three search commands and binds the "search in" combo.
        /// Layout that was put off during initialisation runs at the end.
        /// </summary>
        void System.ComponentModel.ISupportInitialize.EndInit()
        {
            if (_SearchComponent == null)
                SetSearchComponent(SearchMode);
            // One slot per fast-search data set. SetState relies on this length when it restores a
            // saved drop-down config.
            SearchPersonDropConfig = new byte[SearchComponent.FastSearchDataSets.Count][];
            _SearchComponent.BeginInit();
            // The try/finally makes sure the component's EndInit runs even when an invalid data
            // set definition throws.
            try
            {
            _SearchComponent.FullSearchTriggerCommand = CmdFullSearch;
            _SearchComponent.DropDownFastSearchCommand = CmdFastSearch;
            _SearchComponent.LookupDataForPrimaryKeyCommand = CmdLookupDataForPrimaryKey;
            foreach (OKSearchDataSetDefinitionBase SearchDescriptor in _SearchComponent.FastSearchDataSets)
                if (SearchDescriptor is OKSearchDataSetDefinition)
                {
                // Definitions without an owner get this control as owner; definitions that already
                // have one keep it.
                if (((OKSearchDataSetDefinition)SearchDescriptor).Owner == null)
                    ((OKSearchDataSetDefinition)SearchDescriptor).Owner = this;
                }
                else if ((SearchDescriptor is OKSearchDataSetDefinition_PluginOwned)&&(((OKSearchDataSetDefinition_PluginOwned)SearchDescriptor).Owner==null))
                    throw new NotSupportedException("PluginOwned SearchSession cannot be a MaskSearch SearchSession!");
            }
            finally
            {
            _SearchComponent.EndInit();
            }
            SucheInFeld.DisplayMember = "DisplayName";
            SucheInFeld.DropDownWidth = SucheInFeld.Width;
        		// The DataSource is set after DisplayMember, and after the component has finished
        		// initialising, so the entries show their DisplayName.
        		SucheInFeld.DataSource = _SearchComponent.FastSearchDataSets;
            Initialized = true;
            // AdjustLayout runs only if a layout request came in while Initialized was false.
            if (needsLayout)
                AdjustLayout();
        }
        #endregion

        #region Lookupcallbacks

        /// <summary>
        /// Each lookup field triggers its search by running its lookup command. The
        /// BeforeSearchCall handler below then sets up the drop-down, and the result handler writes
        /// the chosen value back into the field.
        /// </summary>
        void _Anrede_SearchRequest(object sender, EventArgs e)
        {
            Cmd_Lookup_Anrede.PerformExecute();
        }

        void Lookup_Anrede_SearchTrigger_BeforeSearchCall(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Lookup_Anrede.Settings.CallingPluginColor = this.PCS.refColor;
            Lookup_Anrede_SearchTrigger.DropDown_MaxWidth = _Anrede.Width;
            // "*" as the starting text makes the lookup open with every entry instead of waiting
            // for typed text.
            Lookup_Anrede_SearchTrigger._InitialSearchText="*";
        }

        void Lookup_Anrede_SearchTrigger_SearchResultDataAvailable(object sender, OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventArgs e)
        {
            // Writes the "Anrede" value of the chosen lookup row into the _Anrede field.
            DBSHelpers.AssignLookup("Anrede", _Anrede, e);
        }

        void _LieferAnrede_SearchRequest(object sender, EventArgs e)
        {
            Cmd_Lookup_LieferAnrede.PerformExecute();
        }

        void Lookup_LieferAnrede_SearchTrigger_BeforeSearchCall(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Lookup_LieferAnrede_SearchTrigger.Owner.Settings.CallingPluginColor = this.PCS.refColor;
            Lookup_LieferAnrede_SearchTrigger.DropDown_MaxWidth = _LieferAnrede.Width;
            Lookup_LieferAnrede_SearchTrigger._InitialSearchText="*";
        }

        void Lookup_LieferAnrede_SearchTrigger_SearchResultDataAvailable(object sender, OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventArgs e)
        {
            DBSHelpers.AssignLookup("Anrede", _LieferAnrede, e);
        }

        void _Titel_SearchRequest(object sender, EventArgs e)
        {
            Cmd_Lookup_Titel.PerformExecute();
        }

        void Lookup_Titel_SearchTrigger_BeforeSearchCall(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Lookup_Titel.Settings.CallingPluginColor = this.PCS.refColor;
            Lookup_Titel_SearchTrigger.DropDown_MaxWidth = _Titel.Width;
            Lookup_Titel_SearchTrigger._InitialSearchText="*";
        }

        void Lookup_Titel_SearchTrigger_SearchResultDataAvailable(object sender, OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventArgs e)
        {
            DBSHelpers.AssignLookup("Titel", _Titel, e);
        }

        void _LieferTitel_SearchRequest(object sender, EventArgs e)
        {
            Cmd_Lookup_LieferTitel.PerformExecute();
        }

        void Lookup_LieferTitel_SearchTrigger_BeforeSearchCall(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Lookup_LieferTitel_SearchTrigger.Owner.Settings.CallingPluginColor = this.PCS.refColor;
            Lookup_LieferTitel_SearchTrigger.DropDown_MaxWidth = _LieferTitel.Width;
            Lookup_LieferTitel_SearchTrigger._InitialSearchText="*";
        }

        void Lookup_LieferTitel_SearchTrigger_SearchResultDataAvailable(object sender, OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventArgs e)
        {
            DBSHelpers.AssignLookup("Titel", _LieferTitel, e);
        }

        void _Land_SearchRequest(object sender, EventArgs e)
        {
            Cmd_Lookup_Land.PerformExecute();
        }

        void Lookup_Land_SearchTrigger_BeforeSearchCall(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Lookup_Land.Settings.CallingPluginColor = this.PCS.refColor;
            Lookup_Land_SearchTrigger._InitialSearchText="*";
        }

        void Lookup_Land_SearchTrigger_SearchResultDataAvailable(object sender, OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventArgs e)
        {
            DBSHelpers.AssignLookup("Land", _Land, e);
        }

        void _LieferLand_SearchRequest(object sender, EventArgs e)
        {
            Cmd_Lookup_LieferLand.PerformExecute();
        }

        void Lookup_LieferLand_SearchTrigger_BeforeSearchCall(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Lookup_LieferLand_SearchTrigger.Owner.Settings.CallingPluginColor = this.PCS.refColor;
            Lookup_LieferLand_SearchTrigger._InitialSearchText="*";
        }

        void Lookup_LieferLand_SearchTrigger_SearchResultDataAvailable(object sender, OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventArgs e)
        {
            DBSHelpers.AssignLookup("Land", _LieferLand, e);
        }

        /// <summary>
        /// Sets up the postal code lookup. It uses a fixed 550 pixel drop-down, does not load the
        /// full set at start and replaces the session's main select with a query over existing
        /// person addresses.
        /// </summary>
        void Lookup_PLZ_searchTrigger_BeforeSearchCall(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Lookup_PLZ.Settings.CallingPluginColor = this.PCS.refColor;
            Lookup_PLZ_searchTrigger.DropDown_MaxWidth = 550;
            Lookup_PLZ_searchTrigger._InitialSearchText="*";
            // InitWithFullSet is off, so the distinct address list is not loaded when the
            // drop-down opens.
            Lookup_PLZ_searchTrigger.Owner.Settings.InitWithFullSet=false;
            Lookup_PLZ_Definition.SearchSession.MaxRowCount = int.MinValue;
            // Lists each distinct PLZ, Ort and Strasse combination from TPerson rows where
            // Geloescht is not 1, sorted by PLZ. The {1} in the WHERE clause is left as is for
            // SearchSessionSetMainSelect.
            const string csLOOKUPANREDESTATEMENT
=@"SELECT [TPerson].[PLZ] AS [_v_fs_PLZ],[TPerson].[Ort] AS [_v_fs_Ort],[TPerson].[Strasse] AS [_v_fs_Strasse] FROM (SELECT [PLZ], [Ort], [Strasse] FROM (SELECT [a].[PLZ], [a].[Ort], [a].[Strasse] FROM [TPerson] AS [a] WHERE [a].[Geloescht] <> 1 GROUP BY [a].[PLZ], [a].[Ort], [a].[Strasse]) AS [b] ) AS [TPerson] WHERE {1} ORDER BY [TPerson].[PLZ] ASC";
          DbManager.SearchSessionSetMainSelect(Lookup_PLZ_Definition.SearchSession, csLOOKUPANREDESTATEMENT);
        }

        /// <summary>
        /// Fills Ort and PLZ from the chosen address. Strasse is filled only when the street field
        /// is empty, so a street the user already typed is kept.
        /// </summary>
        void Lookup_PLZ_searchTrigger_SearchResultDataAvailable(object sender, OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventArgs e)
        {
            DBSHelpers.AssignLookup("Ort", _Ort, e);
            if (string.IsNullOrEmpty(_Strasse.Text))
                DBSHelpers.AssignLookup("Strasse", _Strasse, e);
            DBSHelpers.AssignLookup("PLZ", _PLZ, e);
        }

        /// <summary>
        /// A search starts only once the postal code field holds at least two characters. One
        /// character or an empty field does nothing.
        /// </summary>
        void _PLZ_SearchRequest(object sender, EventArgs e)
        {
            if (((Control)sender).Text.Length > 1)
                Cmd_Lookup_PLZ.PerformExecute();
        }
        #endregion

        #region Memento imp.

        /// <summary>
        /// Saves the four lookup dialog mementos, the combo's selected index, the person search
        /// memento and the drop-down config array in one State object.
        /// </summary>
        public IMemento GetState()
        {
            return new State()
            {
                LookupAnredeConfig = Lookup_Anrede.Settings.SearchDialogMemento,
                LookupLandConfig = Lookup_Land.Settings.SearchDialogMemento,
                LookupTitelConfig = Lookup_Titel.Settings.SearchDialogMemento,
                LookupPLZConfig = Lookup_PLZ.Settings.SearchDialogMemento,
                SearchInIndex = SucheInFeld.SelectedIndex, //ObjectModelSetting is not a serializable object.
                SearchPersonConfig = SearchPersonConfig,
                SearchPersonDropDownConfig=SearchPersonDropConfig
            };
        }

        /// <summary>
        /// Returns false and changes nothing when the memento is not a State. Otherwise it restores
        /// the lookups, the index, the search memento and the drop-down config.
        /// </summary>
        public bool SetState(IMemento state)
        {
            if (!(state is State))
                return false;
            State MyState = (State)state;
            Lookup_Anrede.Settings.SearchDialogMemento = MyState.LookupAnredeConfig;
            Lookup_Land.Settings.SearchDialogMemento = MyState.LookupLandConfig;
            Lookup_Titel.Settings.SearchDialogMemento = MyState.LookupTitelConfig;
            Lookup_PLZ.Settings.SearchDialogMemento = MyState.LookupPLZConfig;
            // The saved index is used only if it still points to an existing combo entry;
            // otherwise the current selection stays.
            if ((MyState.SearchInIndex >= 0) && (SucheInFeld.Items.Count > MyState.SearchInIndex)) //ObjectModelSetting is not a serializable object.
                SucheInFeld.SelectedIndex = MyState.SearchInIndex;
            SearchPersonConfig = MyState.SearchPersonConfig;
            // A null drop-down config keeps the current array. An array of the right length
            // replaces it. Otherwise only the overlapping slots are copied: for example, 3 saved
            // entries and 2 data sets copy slots 0 and 1.
            if (MyState.SearchPersonDropDownConfig != null)
            {
                if (MyState.SearchPersonDropDownConfig.Length == SearchComponent.FastSearchDataSets.Count)
                    SearchPersonDropConfig = MyState.SearchPersonDropDownConfig;
                else
                {
                    for (int i = 0; i < Math.Min(MyState.SearchPersonDropDownConfig.Length, SearchComponent.FastSearchDataSets.Count); i++)
                    {
                        SearchPersonDropConfig[i]=MyState.SearchPersonDropDownConfig[i];
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Writes the state to the given path. A null state writes nothing.
        /// </summary>
        public void SerializeState(string Path)
            {
                IMemento SerMe = ((IMementoOwner)this).GetState();
                if (SerMe!=null)
                    SerMe.SerializeToDisk(Path);
            }
        public bool DeserializeState(string Path)
        {
            // The result is false when the file does not hold a State memento.
            return ((IMementoOwner)this).SetState(Memento.Deserializer.FromDisk(Path, false));
        }

        /// <summary>
        /// extracts a memento containing the static 'projects' from a memento
        /// </summary>
        /// <remarks>
        /// The 'projects' are split into a configuration part and a user part.
        /// The static part of the configuration contains the lookup configurations and the dropdown count configurations.
        /// As soon as the user changes the database-search configuration (what settings are displayed to him) both
        /// configurations will be set in the static part to null, so that the only memento being exported is
        /// the actual search configuration. If this configuration was not handled in such a way you had to choose between
        /// serializing/deserializing the runtime state <u>or</u> the static design configuration. It was simply not possible to serialize
        /// the complete state due to NotSerializable exceptions.
        /// </remarks>
        /// <param name="FullState">The complete state of the database-search</param>
        /// <returns>the static part of the memento if there is any, otherwise null</returns>
        public static Memento SeperateStaticFromUserState(Memento FullState)
        {
            // Moves each non-null static field into a new State and sets it to null in FullState.
            // FullState is changed in place, so afterwards it holds only the user part, with
            // SearchInIndex and SearchPersonConfig. A non-State input gives null.
            State MyFullState = FullState as State;
            if (MyFullState == null)
                return null;
            State MyResult = new State();
            bool StaticPartFound = false;
            if (MyFullState.LookupAnredeConfig != null)
            {
                MyResult.LookupAnredeConfig = MyFullState.LookupAnredeConfig;
                StaticPartFound = true;
                MyFullState.LookupAnredeConfig = null;
            }
            if (MyFullState.LookupLandConfig != null)
            {
                MyResult.LookupLandConfig = MyFullState.LookupLandConfig;
                StaticPartFound = true;
                MyFullState.LookupLandConfig = null;
            }
            if (MyFullState.LookupTitelConfig != null)
            {
                MyResult.LookupTitelConfig = MyFullState.LookupTitelConfig;
                StaticPartFound = true;
                MyFullState.LookupTitelConfig = null;
            }
            if (MyFullState.SearchPersonDropDownConfig!=null)
            {
                MyResult.SearchPersonDropDownConfig=MyFullState.SearchPersonDropDownConfig;
                StaticPartFound=true;
                MyFullState.SearchPersonDropDownConfig=null;
            }
            if (MyFullState.LookupPLZConfig != null)
            {
                MyResult.LookupPLZConfig = MyFullState.LookupPLZConfig;
                StaticPartFound = true;
                MyFullState.LookupPLZConfig = null;
            }
            // Returns null when every static field was already null, so no empty static memento is
            // made.
            if (!StaticPartFound)
                return null;
            return MyResult;
        }
        /// <summary>
        /// merges the static and non-static part of a memento object
        /// </summary>
        /// <param name="StaticPart">the static-member memento</param>
        /// <param name="UserPart">object that will the static-member be joined with</param>
        /// <returns>UserPart with static settings from StaticPart</returns>
        public static Memento MergeStaticWithUserState(Memento StaticPart, Memento UserPart)
        {
            // Fills only the null static fields of UserPart from StaticPart and returns UserPart,
            // changed in place. Values already in UserPart win. When one part is null or not a
            // State, the other is returned as is.
            State MyStaticPart = StaticPart as State;
            State MyUserPart = UserPart as State;
            if (MyStaticPart != null)
                if (MyUserPart != null)
                {
                    if (MyUserPart.LookupAnredeConfig == null)
                        MyUserPart.LookupAnredeConfig = MyStaticPart.LookupAnredeConfig;
                    if (MyUserPart.LookupLandConfig == null)
                        MyUserPart.LookupLandConfig = MyStaticPart.LookupLandConfig;
                    if (MyUserPart.LookupTitelConfig == null)
                        MyUserPart.LookupTitelConfig = MyStaticPart.LookupTitelConfig;
                    if (MyUserPart.SearchPersonDropDownConfig == null)
                        MyUserPart.SearchPersonDropDownConfig = MyStaticPart.SearchPersonDropDownConfig;
                    if (MyUserPart.LookupPLZConfig == null)
                        MyUserPart.LookupPLZConfig = MyStaticPart.LookupPLZConfig;
                    return MyUserPart;
                }
                else
                    return MyStaticPart;
            else
                return MyUserPart;
        }

        #endregion

        #region Public API

        /// <summary>
        /// ImportUpdateLook is set only while the address is copied, and SetInfoAnschrift runs
        /// after it is reset.
        /// </summary>
        public void ImportFremdAdresse(DataTable dataTable)
        {
            ImportUpdateLook = true;
            CopyFremdAdresse(dataTable);
            ImportUpdateLook = false;
            //due to ImportUpdateLook it will not set a good info anschrift string
            SetInfoAnschrift();
        }
        /// <summary>
        /// Copies the extra data with ImportUpdateLook set for the length of the copy.
        /// </summary>
        public void ImportFremdZusaetze(DataTable dataTable)
        {
            ImportUpdateLook = true;
            CopyFremdZusaetze(dataTable);
            ImportUpdateLook = false;
        }

        /// <summary>
        /// Unlike the other imports, this one copies the delivery address without setting
        /// ImportUpdateLook.
        /// </summary>
        public void ImportFremdLieferAdresse(DataTable dataTable)
        {
            CopyFremdLieferAdresse(dataTable);
        }

        #endregion

    }
  }
