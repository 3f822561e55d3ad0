/*
 * Fills and exposes the person fields of the OKMaskSearch search mask and generates customer
 * numbers. The CopyFremd methods read the first row of a result table and push matching columns
 * into the mask's address, delivery address and extra properties. The explicit
 * IGUIAccessorProvider members map property names to the inner controls and their Text property.
 * CreateTempKundennummer picks a number group from the current person type through
 * CreateKundenNummerNumberGroup, retries up to three times with dialogs shown on the control's
 * thread, and writes the number back on that thread. The button handler, the lock helpers, the
 * settings lookup and Dispose support that flow.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace IxvoTia.Wo5.GUITools
{
    public sealed partial class OKMaskSearch : UserControl, System.ComponentModel.ISupportInitialize, OfficeKit.Business.IGUIPropertyAccessProvider, OfficeKit.Business.IGUIEventAccessProvider, OfficeKit.Business.IGUIAccessorProvider, OfficeKit.Memento.IMementoOwner
    {
        #region Declaration
        /// <summary>
        /// Copies the delivery address from the first row of the table. A column is matched by the
        /// name DataColumnParseResult derives from it, not by its raw name, and columns with no
        /// matching case are ignored. With a null or empty table it falls back to the main address
        /// instead.
        /// </summary>
        private void CopyFremdLieferAdresse(System.Data.DataTable dataTable)
        {
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                System.Data.DataRow row = dataTable.Rows[0];
                foreach (System.Data.DataColumn column in dataTable.Columns)
                {
                    // The parsed name is what the switch compares, so a raw column name that
                    // parses to "Ort" still sets LieferOrt.
                    var cpRes = new OfficeKit.Shared.DataColumnParser.DataColumnParseResult(column.ColumnName);
                    switch (cpRes.DataColumnName)
                    {
                        case @"Anrede":
                            // The as cast yields null for DBNull or a non-string value, so a
                            // missing value clears the field rather than keeping the old text.
                            LieferAnrede = row[column] as string;
                            break;
                        case @"Titel":
                            LieferTitel = row[column] as string;
                            break;
                        case @"Vorname":
                            LieferVorname = row[column] as string;
                            break;
                        case @"Nachname":
                            LieferNachname = row[column] as string;
                            break;
                        case @"Firma":
                            LieferFirma = row[column] as string;
                            break;
                        case @"Zusatz1":
                            LieferZusatz1 = row[column] as string;
                            break;
                        case @"Zusatz2":
                            LieferZusatz2 = row[column] as string;
                            break;
                        case @"Strasse":
                            LieferStrasse = row[column] as string;
                            break;
                        case @"PLZ":
                            LieferPLZ = row[column] as string;
                            break;
                        case @"Ort":
                            LieferOrt = row[column] as string;
                            break;
                        case @"Land":
                            LieferLand = row[column] as string;
                            break;

                        default:
                            break;
                    }
                }
            }
            else
            {
                // The fallback copy only happens in the two delivery-address views; in any other
                // view a null or empty table leaves every delivery field untouched.
                if (viewMode == View.Info_LieferAnschrift ||
                                viewMode == View.LieferAnschrift)
                {
                    this.LieferAnrede = this.Anrede;
                    this.LieferTitel = this.Titel;
                    this.LieferVorname = this.Vorname;
                    this.LieferNachname = this.Nachname;
                    this.LieferFirma = this.Firma;
                    this.LieferZusatz1 = this.Zusatz1;
                    this.LieferZusatz2 = this.Zusatz2;
                    this.LieferStrasse = this.Strasse;
                    this.LieferPLZ = this.PLZ;
                    this.LieferOrt = this.Ort;
                    this.LieferLand = this.Land;
                }
            }

        }
        /// <summary>
        /// Copies person data and the main address from the first row of a search result, then
        /// disables the as-new and edit commands. The caller's InsideSearchResult value is saved
        /// and forced to true for the whole copy. It is restored in the finally block, so an
        /// exception or a nested call cannot leave the flag stuck at true.
        /// </summary>
        private void CopyFremdAdresse(System.Data.DataTable dataTable)
        {
            bool orgInside = InsideSearchResult;
            InsideSearchResult = true;
            try
            {
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    System.Data.DataRow row = dataTable.Rows[0];
                    foreach (System.Data.DataColumn column in dataTable.Columns)
                    {
                        var cpRes = new OfficeKit.Shared.DataColumnParser.DataColumnParseResult(column.ColumnName);
                        switch (cpRes.DataColumnName)
                        {
                            case @"Person":
                                // Integer fields are only set when the cell holds a boxed int;
                                // DBNull or another numeric type leaves the current ID as it was.
                                if (row[column] is int)
                                {
                                    PersonID = (int)row[column];
                                }
                                break;

                            // Both column names feed the same price group ID, so a table carrying
                            // both lets the later column in column order win.
                            case "PersonPreisGruppe":
                            case @"Preisgruppe":
                                if (row[column] is int)
                                {
                                    PersonPreisGruppe_FixedChoiceID = (int)row[column];
                                }
                                break;
                            case @"PersonTyp":
                                if (row[column] is int)
                                {
                                    PersonTyp_FixedChoiceID = (int)row[column];
                                }
                                break;

                            case @"Anrede":
                                Anrede = row[column] as string;
                                break;
                            case @"Titel":
                                Titel = row[column] as string;
                                break;
                            case @"Vorname":
                                Vorname = row[column] as string;
                                break;
                            case @"Nachname":
                                Nachname = row[column] as string;
                                break;
                            case @"Firma":
                                Firma = row[column] as string;
                                break;
                            case @"Zusatz1":
                                Zusatz1 = row[column] as string;
                                break;
                            case @"Zusatz2":
                                Zusatz2 = row[column] as string;
                                break;
                            case @"Strasse":
                                Strasse = row[column] as string;
                                break;
                            case @"PLZ":
                                PLZ = row[column] as string;
                                break;
                            case @"Ort":
                                Ort = row[column] as string;
                                break;
                            case @"Land":
                                Land = row[column] as string;
                                break;
                            case @"Anrede in Korrespondenz":
                                AnredeInKorrespondenz = row[column] as string;
                                break;
                            case @"USTIdNr":
                                UStId = row[column] as string;
                                break;
                            case @"Kundennummer":
                                Kundennummer = row[column] as string;
                                break;
                            case @"Unsere Nummer dort":
                                UnsereNummerdort = row[column] as string;
                                break;
                            case @"Bemerkung":
                                Bemerkung = row[column] as string;
                                break;
                            case @"LeitwegNr":
                                LeitwegNr = row[column] as string;
                                break;
                            case @"PersonBewertung":
                                if (row[column] is int)
                                {
                                    PersonBewertung_FixedChoiceID = (int)row[column];
                                }
                                break;
                            case @"Suchnotiz":
                                SuchNotiz = row[column] as string;
                                break;
                            case @"Email":
                                EMail = row[column] as string;
                                break;
                            case @"Fax":
                                Fax = row[column] as string;
                                break;
                            default:
                                break;
                        }
                    }
                    // Both calls run only when a row was copied, with null sender and arguments;
                    // an empty table changes no state except restoring the flag.
                    DisableAsNewCalls(null, null);
                    DisableEditCalls(null, null);
                }
            }
            finally
            {
                InsideSearchResult = orgInside;
            }
        }
        /// <summary>
        /// Copies only the rating, the price group and "Unsere Nummer dort" from the first row,
        /// with the same int and string rules as CopyFremdAdresse. A null or empty table does
        /// nothing, and there is no fallback here.
        /// </summary>
        private void CopyFremdZusaetze(System.Data.DataTable dataTable)
        {
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                System.Data.DataRow row = dataTable.Rows[0];
                foreach (System.Data.DataColumn column in dataTable.Columns)
                {
                    var cpRes = new OfficeKit.Shared.DataColumnParser.DataColumnParseResult(column.ColumnName);
                    switch (cpRes.DataColumnName)
                    {
                        case @"PersonBewertung":
                            if (row[column] is int)
                            {
                                PersonBewertung_FixedChoiceID = (int)row[column];
                            }
                            break;
                        case @"Preisgruppe":
                            if (row[column] is int)
                            {
                                PersonPreisGruppe_FixedChoiceID = (int)row[column];
                            }
                            break;

                        case @"Unsere Nummer dort":
                            UnsereNummerdort = row[column] as string;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Shows or clears the error icon next to the e-mail box as the text changes. Addresses of
        /// six characters or fewer are never flagged, so the warning does not appear while typing
        /// the first few characters. An empty string passed to SetError removes the icon.
        /// </summary>
        private void _EMail_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(EMail) == false && EMail.Length > 6)
            {
                if (GUIHelpers.IsEmailValid(EMail) == false)
                {
                    // The padding is set before the error, so the icon is placed with the new
                    // offset when it first appears.
                    ErrProvider.SetIconPadding(_EMail, -20);
                    ErrProvider.SetError(_EMail, "Bitte prüfen Sie die EMailadresse, da diese sehr wahrscheinlich noch nicht korrekt ist!");
                }
                else
                {
                    ErrProvider.SetError(_EMail, string.Empty);
                }
            }
            else
            {
                ErrProvider.SetError(_EMail, string.Empty);
            }
        }
        #endregion Declaration

        #region IGUIPropertyAccessProvider Member
        /// <summary>
        /// Both accessor properties return this control itself, so callers reach the property and
        /// event indexers below through the same object.
        /// </summary>
        OfficeKit.Business.IGUIEventAccessProvider OfficeKit.Business.IGUIAccessorProvider.Events
        {
            get { return this; }
        }

        OfficeKit.Business.IGUIPropertyAccessProvider OfficeKit.Business.IGUIAccessorProvider.Properties
        {
            get { return this;}
        }
        /// <summary>
        /// Resolves a logical property name to the inner control and the member ("Text") to read or
        /// write on it. A name with no case, such as "Bemerkung", returns a fresh GUIAccessParams
        /// with neither field set, so callers must check the owner before use.
        /// </summary>
        OfficeKit.Business.GUIAccessParams OfficeKit.Business.IGUIPropertyAccessProvider.this[string PropertyName]
        {
            get
            {
                var retval = new OfficeKit.Business.GUIAccessParams();
                switch (PropertyName)
                {
                    case @"Anrede":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._Anrede;
                        break;
                    case @"Titel":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._Titel;
                        break;
                    case @"Vorname":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._Vorname;
                        break;
                    case @"Nachname":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._Nachname;
                        break;
                    case @"Firma":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._Firma;
                        break;
                    case @"Zusatz1":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._Zusatz1;
                        break;
                    case @"Zusatz2":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._Zusatz2;
                        break;
                    case @"Strasse":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._Strasse;
                        break;
                    case @"PLZ":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._PLZ;
                        break;
                    case @"Ort":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._Ort;
                        break;
                    case @"Land":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._Land;
                        break;
                    case @"Bank":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._Bank;
                        break;
                    case @"Beschreibung":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._Beschreibung;
                        break;
                    case @"Inhaber":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._Inhaber;
                        break;
                    case @"BLZ":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._BLZ;
                        break;
                    case @"Kontonummer":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._Kontonummer;
                        break;
                    case @"IBAN":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._IBAN;
                        break;
                    case @"BIC":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._BIC;
                        break;
                    case @"MandatsrefNr":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._MandatsrefNr;
                        break;
                    case @"Kundennummer":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._Kundennummer;
                        break;
                    case @"EMail":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._EMail;
                        break;
                    case @"Fax":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._Fax;
                        break;
                    case @"UStId":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._UStId;
                        break;
                    case @"InfoAnschrift":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._InfoAnschrift;
                        break;
                    case @"LieferAnrede":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._LieferAnrede;
                        break;
                    case @"LieferTitel":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._LieferTitel;
                        break;
                    case @"LieferVorname":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._LieferVorname;
                        break;
                    case @"LieferNachname":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._LieferNachname;
                        break;
                    case @"LieferFirma":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._LieferFirma;
                        break;
                    case @"LieferZusatz1":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._LieferZusatz1;
                        break;
                    case @"LieferZusatz2":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._LieferZusatz2;
                        break;
                    case @"LieferStrasse":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._LieferStrasse;
                        break;
                    case @"LieferPLZ":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._LieferPLZ;
                        break;
                    case @"LieferOrt":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._LieferOrt;
                        break;
                    case @"LieferLand":
                        retval.InternalAccessName = "Text";
                        retval.InternalOwner = this._LieferLand;
                        break;

                    default:
                        break;
                }
                return retval;
            }
        }

        /// <summary>
        /// No events are mapped: every name, known or not, gets an empty GUIAccessParams.
        /// </summary>
        OfficeKit.Business.GUIAccessParams OfficeKit.Business.IGUIEventAccessProvider.this[string EventName]
        {
            get
            {
                return new OfficeKit.Business.GUIAccessParams();
            }
        }
        #endregion IGUIPropertyAccessProvider Member

        #region KundennummerEdited
        /// <summary>
        /// Clears the edited flag so IsEditedKundennummer reports false. It is called after a
        /// generated number is assigned, so a number filled in by the code is not treated as a
        /// manual edit.
        /// </summary>
        public void CheckCreateKundennummerOnSave()
        {
            _IsEditedKundennummer = false;
        }

        /// <summary>
        /// Generates a customer number for the given number-group key and writes it into
        /// Kundennummer, trying at most three times. A success, a disposed control, an
        /// InvalidOperationException or a cancel in the dialog ends the loop. Only a DataException
        /// whose message starts with "Nummernkreis" leads to another attempt. After three such
        /// failures the method returns with the field unchanged.
        /// </summary>
        public void CreateTempKundennummer(OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<OfficeKit.DataBase.DataTableTyping.TPerson, int> EigenID)
        {
            for (int i = 0; i < 3; i++)
            {
                // Stops at once when the control is gone, because every later step calls Invoke or
                // sets properties on it.
                if (this.IsDisposed == true || this.Disposing == true)
                {
                    return;
                }
                try
                {
                    try
                    {
                        using (var ng = CreateKundenNummerNumberGroup(EigenID))
                        {
                            // Checked again after the group is created; breaking here leaves the
                            // using block, so the group is disposed without its number being used.
                            if (this.Disposing == true || this.IsDisposed == true)
                            {
                                break;
                            }
                            // Set before the number is read and before the group is disposed at
                            // the end of the using block.
                            ng.UndoOnDispose = true;
                            // The delegate checks disposal again, because with BeginInvoke it runs
                            // later, after the control may already have been closed.
                            Action<string> action = delegate (string num)
                            {
                                if (this.Disposing == true || this.IsDisposed == true)
                                {
                                    return;
                                }
                                this.Kundennummer = num;
                                CheckCreateKundennummerOnSave();
                            };
                            // From a background thread the assignment is posted to the control's
                            // thread. ng.Number is read on the calling thread before posting, so
                            // the value is fixed before the using block disposes the group.
                            if (this.InvokeRequired == true)
                            {
                                this.BeginInvoke(action, ng.Number);
                            }
                            else
                            {
                                action(ng.Number);
                            }
                            // A successful assignment ends the retry loop.
                            break;
                        }
                    }
                    catch (InvalidOperationException ioe)
                    {
                        // Im Thread des Steuerelements gezeigt: aus dem Hintergrund (TempKdNrInitHandling) sperrte Monos modale Schleife die Maske
                        // von dort, ihr Schreibmarken-Timer lief dann in dieser Schleife, und selten folgte „Index was out of range“ (CheckTimers).
                        this.Invoke((Action)(() => MessageBox.Show(ioe.Message, @"Person Nummernkreis", MessageBoxButtons.OK, MessageBoxIcon.Error)));
                        // Any InvalidOperationException ends all attempts after the message box is
                        // closed. This includes the one CreateKundenNummerNumberGroup throws for
                        // an unsupported person type. Invoke blocks until the user closes the box.
                        break;
                    }
                    catch (System.Data.DataException de)
                    {
                        // The prefix test decides between a retry with a dialog and rethrowing the
                        // exception.
                        if (de.Message.StartsWith(@"Nummernkreis"))
                        {
                            const string stdVar = @"Nummernkreis";
                            // Cuts off the prefix and the one character after it. For the message
                            // "Nummernkreis abc" (16 characters) this is Substring(13, 3), which
                            // gives "abc".
                            string WrongPrefixationTxt = de.Message.Substring(stdVar.Length + 1, de.Message.Length - stdVar.Length - 1);

                            // Wie die Meldung oben im Thread des Steuerelements, ebenso die Einstellungen: aus dem Hintergrund sperrte Monos
                            // modale Schleife die Maske von dort, und die Einstellungen hingen ungezeichnet über ihr.
                            var dret = (DialogResult)this.Invoke((Func<DialogResult>)(() => MessageBox.Show(new StringBuilder(WrongPrefixationTxt).AppendLine().AppendLine().AppendLine(@"[Ja] Einstellungen jetzt öffnen").AppendLine(@"[Nein] Nochmal probieren").AppendLine(@"[Abbrechen] Vorgang abbrechen").ToString(),
                                string.Format(@"Nummer erzeugen ({0}/3)", i + 1), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Information)));
                            // Cancel throws AbortException, which the outer catch turns into a
                            // break. Yes opens the number-range settings for this key on the
                            // control's thread and then retries. No, or closing the box, only
                            // retries.
                            switch (dret)
                            {
                                case DialogResult.Cancel:
                                    throw new OfficeKit.ErrorHandling.ErrorHandler.AbortException();
                                case DialogResult.Yes:
                                    this.Invoke((Action)(() =>
                                    {
                                        using (var session = PluginCallSession<int>.CreateSession(@"KIT.Settings.Person_Kundennummern",
                                            typeof(OfficeKit.DataBase.DataTableTyping.TPerson).FullName, EigenID.TypedKey))
                                        {
                                            int param1 = EigenID.TypedKey;
                                            session.Call(ref param1);
                                        }
                                    }));
                                    break;
                                default:
                                    break;
                            }
                            // Every retry path first calls MainDbWaitLazyWrite(500) before the
                            // next attempt.
                            OfficeKit.Data.DbAccessHelpers.MainDbWaitLazyWrite(500);
                            continue;
                        }
                        // DataExceptions without the prefix are rethrown and reach the caller of
                        // CreateTempKundennummer.
                        throw;
                    }
                }
                catch (OfficeKit.ErrorHandling.ErrorHandler.AbortException)
                {
                    break;
                }
            }
        }
        public bool IsEditedKundennummer()
        {
            return _IsEditedKundennummer;
        }
        /// <summary>
        /// Maps the current PersonTyp_FixedChoiceID to a number group and creates it for the given
        /// key; the caller owns the returned object and must dispose it. Kunde, Lieferant and
        /// Vertreter each have their own group. Private and business customer and supplier types
        /// share a group per kind, and Mitarbeiter shares one with Geschäftspartner. Any other type
        /// throws InvalidOperationException with the type in the message.
        /// </summary>
        public Tools.NumberGroupBase CreateKundenNummerNumberGroup(OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<OfficeKit.DataBase.DataTableTyping.TPerson, int> EigenID)
        {
            Tools.NumberGroupBase.NumberGroupIdentifer numGroupIdentifer;
            switch (((OfficeKit.DataBase.DataTableTyping.TPersonTyp_FixedChoice.ID)PersonTyp_FixedChoiceID))
            {
                case OfficeKit.DataBase.DataTableTyping.TPersonTyp_FixedChoice.ID.Kunde:
                    numGroupIdentifer = Tools.NumberGroupBase.NumberGroupIdentifer.Kunde;
                    break;
                case OfficeKit.DataBase.DataTableTyping.TPersonTyp_FixedChoice.ID.Lieferant:
                    numGroupIdentifer = Tools.NumberGroupBase.NumberGroupIdentifer.Lieferant;
                    break;
                case OfficeKit.DataBase.DataTableTyping.TPersonTyp_FixedChoice.ID.Vertreter:
                    numGroupIdentifer = Tools.NumberGroupBase.NumberGroupIdentifer.Vertreter;
                    break;
                case OfficeKit.DataBase.DataTableTyping.TPersonTyp_FixedChoice.ID.PrivatKunde:
                case OfficeKit.DataBase.DataTableTyping.TPersonTyp_FixedChoice.ID.PrivatLieferant:
                    numGroupIdentifer = Tools.NumberGroupBase.NumberGroupIdentifer.PrivateKundenNummer;
                    break;
                case OfficeKit.DataBase.DataTableTyping.TPersonTyp_FixedChoice.ID.Geschäftskunde:
                case OfficeKit.DataBase.DataTableTyping.TPersonTyp_FixedChoice.ID.Geschäftslieferant:
                    numGroupIdentifer = Tools.NumberGroupBase.NumberGroupIdentifer.GeschaeftsKundenNummer;
                    break;
                case OfficeKit.DataBase.DataTableTyping.TPersonTyp_FixedChoice.ID.Mitarbeiter:
                case OfficeKit.DataBase.DataTableTyping.TPersonTyp_FixedChoice.ID.Geschäftspartner:
                    numGroupIdentifer = Tools.NumberGroupBase.NumberGroupIdentifer.GeschaeftspartnerNummer;
                    break;
                default:
                    throw new InvalidOperationException($@"Keine Nummerngruppe möglich für {((OfficeKit.DataBase.DataTableTyping.TPersonTyp_FixedChoice.ID)this.PersonTyp_FixedChoiceID)}-Personendaten!");
            }
            return Tools.NumberGroupBase.CreateNumberGroupBase(numGroupIdentifer, EigenID, null, null);
        }
        #endregion KundennummerEdited

        [Description("If set, the PersistedSettings are used for Formatting"),
        Category("KIT.Behavior"), DefaultValue(null)]
        public Controls.OKPersistedGlobalSettings PersistedSettings
        {
            get { return _PersistedSettings; }
            set { _PersistedSettings = value; }
        }

        /// <summary>
        /// Uses the settings of PersistedSettings when one is set, and otherwise the global
        /// settings from SettingsManager.GetSettings(false).
        /// </summary>
        private OfficeKit.Plugin.SettingsManager.SettingsDictionaryContainer Settings
        {
            get
            {
                if (_PersistedSettings != null) return _PersistedSettings.Settings; else return OfficeKit.Plugin.SettingsManager.GetSettings(false);
            }
        }
        #region LookupData
        /// <summary>
        /// Loads data for the current PersonID through CmdLookupDataForPrimaryKey. It returns false
        /// without running the command when the command is disabled or PersonID is zero or less.
        /// After running it, the result is whether PersonID is still zero or more.
        /// </summary>
        public bool LookupDataForPersonID()
        {
            if (CmdLookupDataForPrimaryKey.Enabled == false || this.PersonID <= 0)
            {
                return false;
            }
            CmdLookupDataForPrimaryKey.PerformExecute();
            return this.PersonID >= 0;
        }
        #endregion LookupData

        /// <summary>
        /// CreateCustomerNumber
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSpecCreateKundeNr_Click(object sender, EventArgs e)
        {
            // Handled starts as true, so any subscriber that leaves it alone suppresses the
            // built-in creation. A handler must set Handled to false to let the default run; with
            // no subscribers the default always runs.
            System.ComponentModel.HandledEventArgs hea = new System.ComponentModel.HandledEventArgs(true);
            if (this.RequestedKundenNummerCreation != null)
            {
                this.RequestedKundenNummerCreation(this, hea);
                if (hea.Handled == true)
                {
                    return;
                }
            }
            // The number-group key comes from the DefaultPersonKundennummernkreis setting, cast to
            // int, so that setting must hold an int.
            CreateTempKundennummer(new OfficeKit.DataBase.DataTableTyping.TypedTableTypedKey<OfficeKit.DataBase.DataTableTyping.TPerson, int>((int)Settings[OfficeKit.Plugin.SettingsManager.GlobalSetting.DefaultPersonKundennummernkreis]));
        }
        /// <summary>
        /// Raised before the built-in customer-number creation; see the Handled rule in the click
        /// handler.
        /// </summary>
        public event System.ComponentModel.HandledEventHandler RequestedKundenNummerCreation;

        /// <summary>
        /// Disables the customer-number box and shows the wait cursor. It returns the previous
        /// Enabled state so the caller can decide whether KundennummerUnlock should run.
        /// </summary>
        public bool KundennummerLock()
        {
            bool org = _Kundennummer.Enabled;
            this._Kundennummer.Enabled = false;
            this._Kundennummer.Cursor = Cursors.WaitCursor;
            return org;
        }
        /// <summary>
        /// Enables the box and restores the default cursor whatever state it had before; the
        /// returned value is the Enabled state before the call.
        /// </summary>
        public bool KundennummerUnlock()
        {
            bool org = _Kundennummer.Enabled == true;
            this._Kundennummer.Enabled = true;
            this._Kundennummer.Cursor = Cursors.Default;
            return org;
        }

        /// <summary>
        /// Disposes the designer components, then the base control. _PCS is cleared only on an
        /// explicit dispose, not when running from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            if (disposing)
            {
                _PCS = null;
            }
        }
    }
}
