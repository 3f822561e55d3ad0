/*
 * Holds the value and display properties of the OKMaskSearch control. Display settings (color,
 * orientation, view, search and show mode) store a field and, only on a real change, re-run
 * coloring or layout. Person data comes in two kinds: values kept in private fields, which raise
 * their own Changed event only when the value differs, and values that read and write a child text
 * box's Text directly, whose Changed events subscribe straight to that box's TextChanged.
 * PersonID, Nachname, Firma and the two Zusatz setters each refresh the info address through
 * SetInfoAnschrift. Clear resets each value property here to -1, a fixed number or an empty
 * string, starting with PersonID.
 */
#region




using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.Wo5.Constants;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

#endregion

namespace IxvoTia.Wo5.GUITools
{
    public sealed partial class OKMaskSearch : UserControl, ISupportInitialize, IGUIPropertyAccessProvider, IGUIEventAccessProvider, IGUIAccessorProvider, IMementoOwner
    {
        /// <summary>
        /// Declared without override, so this member hides the inherited Control.BackColor: code
        /// that reaches the control through a Control reference still gets the base property, not
        /// this one.
        /// </summary>
        public Color BackColor
        {
            get
            {
                return backColor;
            }
            set
            {
                // Equal colors are ignored, so re-assigning the current color never triggers
                // UpdateGUIColor.
                if (value != backColor)
                {
                    backColor = value;
                    UpdateGUIColor();
                }
            }
        }

        /// <summary>
        /// A changed orientation only stores the value and calls AdjustLayout; an unchanged value
        /// does nothing.
        /// </summary>
        public Orientation OrientationMode
        {
            get { return orientationMode; }
            set
            {
                if (value != orientationMode)
                {
                    orientationMode = value;
                    AdjustLayout();
                }
            }
        }

        /// <summary>
        /// Same pattern as OrientationMode: the stored view is read by the next AdjustLayout, which
        /// runs at once on a change.
        /// </summary>
        public View ViewMode
        {
            get { return viewMode; }
            set
            {
                if (value != viewMode)
                {
                    viewMode = value;
                    AdjustLayout();
                }
            }
        }

        /// <summary>
        /// Unlike the other mode setters, a change here runs two steps in a fixed order.
        /// </summary>
        [Category("KIT.Behavior")]
        [Description("Sets the SearchMode.")]
        public Search SearchMode
        {
            get { return searchMode; }
            set
            {
                if (value != searchMode)
                {
                    searchMode = value;
                    // SetSearchComponent runs before AdjustLayout, so the layout pass sees
                    // whatever the new search mode has set up.
                    SetSearchComponent(searchMode);
                    AdjustLayout();
                }
            }
        }

        /// <summary>
        /// Changing ShowMode re-runs AdjustLayout; setting the same value is skipped.
        /// </summary>
        [Category("KIT.Behavior")]
        [Description("Sets the ShowMode.")]
        public Mode ShowMode
        {
            get { return showMode; }
            set
            {
                if (value != showMode)
                {
                    showMode = value;
                    AdjustLayout();
                }
            }
        }

        /// <summary>
        /// Gives the _InfoAnschrift box the shared info back and fore colors from Wo5Colors;
        /// GUIHelpers applies the styling.
        /// </summary>
        private void SetInfoStyles()
        {
            GUIHelpers.SetInputControlInfoStyle(_InfoAnschrift, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
        }

        /// <summary>
        /// Resets the control to an empty entry by going through the public setters, not the
        /// fields, so every side effect of those setters (Changed events, Edit state, info-address
        /// refresh) runs for each value that actually changes.
        /// </summary>
        public void Clear()
        {
            // Done first: -1 disables Edit and raises PersonIDChanged, which also resets
            // manualInput, but only if PersonID was not already -1.
            PersonID = -1;

            ZahlungsverkehrKontoID = -1;

            // Price group and type go back to 1, matching their field defaults.
            PersonPreisGruppe_FixedChoiceID = 1;
            // Bewertung is reset to 0, while the field starts at 1, so after Clear
            // PersonBewertung_FixedChoiceID reads 0 and not its initial value.
            PersonBewertung_FixedChoiceID = 0;
            PersonTyp_FixedChoiceID = 1;

            // The field-backed strings raise their Changed events only if they held text; the
            // text-box-backed ones below write straight into the child boxes' Text.
            SuchNotiz = string.Empty;
            Bemerkung = string.Empty;
            LeitwegNr = string.Empty;
            Kundennummer = string.Empty;
            UStId = string.Empty;

            Anrede = string.Empty;
            Titel = string.Empty;
            Vorname = string.Empty;
            Nachname = string.Empty;
            Firma = string.Empty;
            Zusatz1 = string.Empty;
            Zusatz2 = string.Empty;
            Strasse = string.Empty;
            Land = string.Empty;
            PLZ = string.Empty;
            Ort = string.Empty;
            AnredeInKorrespondenz = string.Empty;

            UnsereNummerdort = string.Empty;

            // The delivery-address boxes are emptied the same way as the main address above.
            LieferAnrede = string.Empty;
            LieferTitel = string.Empty;
            LieferVorname = string.Empty;
            LieferNachname = string.Empty;
            LieferFirma = string.Empty;
            LieferZusatz1 = string.Empty;
            LieferZusatz2 = string.Empty;
            LieferStrasse = string.Empty;
            LieferLand = string.Empty;
            LieferPLZ = string.Empty;
            LieferOrt = string.Empty;

            Beschreibung = string.Empty;
            Inhaber = string.Empty;
            BLZ = string.Empty;
            Kontonummer = string.Empty;
            Bank = string.Empty;
            IBAN = string.Empty;
            BIC = string.Empty;
            MandatsrefNr = string.Empty;

            Fax = string.Empty;
            EMail = string.Empty;

            // Assigned last, after the PersonID, Nachname, Firma, Zusatz1 and Zusatz2 setters have
            // each already run SetInfoAnschrift.
            InfoAnschrift = string.Empty;
        }

        #region Public Properties

        /// <summary>
        /// -1 is the starting value; the PersonID setter treats any value of 0 or less as no person
        /// when deciding whether Edit is enabled.
        /// </summary>
        private int _PersonID = -1;
        /// <summary>
        /// Setting the same ID again is a no-op; a new ID updates Edit, the info address and then
        /// listeners, in that order.
        /// </summary>
        [Browsable(true)]
        [Category("KIT.Property")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public int PersonID
        {
            get
            {
                return _PersonID;
            }
            set
            {
                if (value != _PersonID)
                {
                    _PersonID = value;
                    // Edit is enabled only for positive IDs: 42 enables it, while 0 and -1 both
                    // disable it.
                    Edit.Enabled = _PersonID > 0;
                    // The info address is rebuilt before PersonIDChanged fires, so handlers see it
                    // already matching the new ID.
                    SetInfoAnschrift();
                    // The event goes out after the field and UI updates, so subscribers that read
                    // PersonID get the new value.
                    OnPersonIDChanged();
                }
            }
        }

        [Browsable(true)]
        [Category("KIT.Event")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event EventHandler PersonIDChanged;
        /// <summary>
        /// Raises PersonIDChanged if anyone subscribed, then clears manualInput.
        /// </summary>
        private void OnPersonIDChanged()
        {
            if (PersonIDChanged != null)
                PersonIDChanged(this, EventArgs.Empty);

            // Reset after the handlers run, so a handler that reads manualInput still sees the
            // value from before the ID change.
            manualInput = false;
        }

        /// <summary>
        /// Starts at 1, matching the DefaultValue of 1, so the designer does not write this
        /// property out while it stays 1.
        /// </summary>
        private int _PersonPreisGruppe_FixedChoiceID = 1;
        [Browsable(true)]
        [DefaultValue(typeof(int), "1")]
        [Category("KIT.Property")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public int PersonPreisGruppe_FixedChoiceID
        {
            get
            {
                return _PersonPreisGruppe_FixedChoiceID;
            }
            set
            {
                // The Changed event fires only when the number really differs; assigning 1 to a
                // fresh control raises nothing.
                if (value != _PersonPreisGruppe_FixedChoiceID)
                {
                    _PersonPreisGruppe_FixedChoiceID = value;
                    OnPersonPreisGruppe_FixedChoiceIDChanged();
                }
            }
        }

        [Browsable(true)]
        [Category("KIT.Event")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event EventHandler PersonPreisGruppe_FixedChoiceIDChanged;
        private void OnPersonPreisGruppe_FixedChoiceIDChanged()
        {
            if (PersonPreisGruppe_FixedChoiceIDChanged != null)
                PersonPreisGruppe_FixedChoiceIDChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Starts at 1 like the other fixed-choice IDs, although Clear sets it to 0.
        /// </summary>
        private int _PersonBewertung_FixedChoiceID = 1;
        [Browsable(true)]
        [DefaultValue(typeof(int), "1")]
        [Category("KIT.Property")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public int PersonBewertung_FixedChoiceID
        {
            get
            {
                return _PersonBewertung_FixedChoiceID;
            }
            set
            {
                if (value != _PersonBewertung_FixedChoiceID)
                {
                    _PersonBewertung_FixedChoiceID = value;
                    OnPersonBewertung_FixedChoiceIDChanged();
                }
            }
        }

        [Browsable(true)]
        [Category("KIT.Event")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(0)]
        public event EventHandler PersonBewertung_FixedChoiceIDChanged;
        private void OnPersonBewertung_FixedChoiceIDChanged()
        {
            if (PersonBewertung_FixedChoiceIDChanged != null)
                PersonBewertung_FixedChoiceIDChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Same store-then-notify pattern as the other fixed-choice IDs, with a starting value of
        /// 1.
        /// </summary>
        private int _PersonTyp_FixedChoiceID = 1;
        [Browsable(true)]
        [DefaultValue(typeof(int), "1")]
        [Category("KIT.Property")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public int PersonTyp_FixedChoiceID
        {
            get
            {
                return _PersonTyp_FixedChoiceID;
            }
            set
            {
                if (value != _PersonTyp_FixedChoiceID)
                {
                    _PersonTyp_FixedChoiceID = value;
                    OnPersonTyp_FixedChoiceIDChanged();
                }
            }
        }

        [Browsable(true)]
        [Category("KIT.Event")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event EventHandler PersonTyp_FixedChoiceIDChanged;
        private void OnPersonTyp_FixedChoiceIDChanged()
        {
            if (PersonTyp_FixedChoiceIDChanged != null)
                PersonTyp_FixedChoiceIDChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Field-backed string, starting empty; its value lives only here, not in a child control.
        /// </summary>
        private string _Bemerkung = string.Empty;
        [Browsable(true)]
        [Category("KIT.Property")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [ValueExport(ActivPanels.Extra)]
        public string Bemerkung
        {
            get
            {
                return _Bemerkung;
            }
            set
            {
                // Ordinal string comparison: "abc" to "ABC" counts as a change, and assigning null
                // to an empty field also counts and stores null.
                if (value != _Bemerkung)
                {
                    _Bemerkung = value;
                    OnBemerkungChanged();
                }
            }
        }

        [Browsable(true)]
        [Category("KIT.Event")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event EventHandler BemerkungChanged;
        private void OnBemerkungChanged()
        {
            if (BemerkungChanged != null)
                BemerkungChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Field-backed like Bemerkung: a real change stores the value and raises LeitwegNrChanged.
        /// </summary>
        private string _LeitwegNr = string.Empty;
        [Browsable(true)]
        [Category("KIT.Property")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [ValueExport(ActivPanels.Extra)]
        public string LeitwegNr
        {
            get
            {
                return _LeitwegNr;
            }
            set
            {
                if (value != _LeitwegNr)
                {
                    _LeitwegNr = value;
                    OnLeitwegNrChanged();
                }
            }
        }

        [Browsable(true)]
        [Category("KIT.Event")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event EventHandler LeitwegNrChanged;
        private void OnLeitwegNrChanged()
        {
            if (LeitwegNrChanged != null)
                LeitwegNrChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Field-backed string with its own SuchNotizChanged event, raised only on a real change.
        /// </summary>
        private string _SuchNotiz = string.Empty;
        [Browsable(true)]
        [Category("KIT.Property")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [ValueExport(ActivPanels.Extra)]
        public string SuchNotiz
        {
            get
            {
                return _SuchNotiz;
            }
            set
            {
                if (value != _SuchNotiz)
                {
                    _SuchNotiz = value;
                    OnSuchNotizChanged();
                }
            }
        }

        [Browsable(true)]
        [Category("KIT.Event")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event EventHandler SuchNotizChanged;
        private void OnSuchNotizChanged()
        {
            if (SuchNotizChanged != null)
                SuchNotizChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Field-backed string; AnredeInKorrespondenzChanged fires only when the stored text
        /// actually changes.
        /// </summary>
        private string _AnredeInKorrespondenz = string.Empty;
        [Browsable(true)]
        [Category("KIT.Property")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [ValueExport(ActivPanels.Extra)]
        public string AnredeInKorrespondenz
        {
            get
            {
                return _AnredeInKorrespondenz;
            }
            set
            {
                if (value != _AnredeInKorrespondenz)
                {
                    _AnredeInKorrespondenz = value;
                    OnAnredeInKorrespondenzChanged();
                }
            }
        }

        [Browsable(true)]
        [Category("KIT.Event")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event EventHandler AnredeInKorrespondenzChanged;
        private void OnAnredeInKorrespondenzChanged()
        {
            if (AnredeInKorrespondenzChanged != null)
                AnredeInKorrespondenzChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// No backing field: the value is whatever the _Kundennummer box currently shows, so user
        /// typing and code assignment read back the same way.
        /// </summary>
        [Browsable(true)]
        [Category("KIT.Property")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue("")]
        [ValueExport(ActivPanels.Stammdaten)]
        public string Kundennummer
        {
            get
            {
                return _Kundennummer.Text;
            }
            set
            {
                // No equality check here; whether TextChanged fires is left to the text box.
                _Kundennummer.Text = value;
            }
        }

        /// <summary>
        /// Subscribers are attached directly to the box's TextChanged, so the sender they receive
        /// is the _Kundennummer box, not this control, and they fire for typing as well as for the
        /// setter.
        /// </summary>
        [Browsable(true)]
        [Category("KIT.Event")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event System.EventHandler KundennummerChanged
        {
            add { _Kundennummer.TextChanged += value; }
            remove { _Kundennummer.TextChanged -= value; }
        }
        /// <summary>
        /// Whenever this handler runs, it marks the customer number as edited; it sets the flag but
        /// never clears it.
        /// </summary>
        private void _Kundennummer_TextChanged(object sender, EventArgs e)
        {
            _IsEditedKundennummer = true;
        }

        /// <summary>
        /// Field-backed string with its own Changed event, unlike the box-backed Kundennummer above
        /// it.
        /// </summary>
        private string _UnsereNummerdort = string.Empty;
        [Browsable(true)]
        [Category("KIT.Property")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [ValueExport(ActivPanels.Extra)]
        public string UnsereNummerdort
        {
            get
            {
                return _UnsereNummerdort;
            }
            set
            {
                if (value != _UnsereNummerdort)
                {
                    _UnsereNummerdort = value;
                    OnUnsereNummerdortChanged();
                }
            }
        }

        [Browsable(true)]
        [Category("KIT.Event")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event EventHandler UnsereNummerdortChanged;
        private void OnUnsereNummerdortChanged()
        {
            if (UnsereNummerdortChanged != null)
                UnsereNummerdortChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Box-backed like Kundennummer: the getter and setter go straight to the _UStId text, and
        /// UStIdChanged forwards to that box's TextChanged.
        /// </summary>
        [Browsable(true)]
        [Category("KIT.Property")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue("")]
        [ValueExport(ActivPanels.Stammdaten)]
        public string UStId
        {
            get
            {
                return _UStId.Text;
            }
            set
            {
                _UStId.Text = value;
            }
        }

        [Browsable(true)]
        [Category("KIT.Event")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event System.EventHandler UStIdChanged
        {
            add { _UStId.TextChanged += value; }
            remove { _UStId.TextChanged -= value; }
        }

        /// <summary>
        /// Same box-backed pattern as UStId: reads and writes go to _Anrede's Text with no separate
        /// stored copy.
        /// </summary>
        [Browsable(true)]
        [Category("KIT.Property")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue("")]
        [ValueExport(ActivPanels.Stammdaten)]
        public string Anrede
        {
            get
            {
                return _Anrede.Text;
            }
            set
            {
                _Anrede.Text = value;
            }
        }

        [Browsable(true)]
        [Category("KIT.Event")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event System.EventHandler AnredeChanged
        {
            add { _Anrede.TextChanged += value; }
            remove { _Anrede.TextChanged -= value; }
        }

        [Browsable(true)]
        [Category("KIT.Property")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue("")]
        [ValueExport(ActivPanels.Stammdaten)]
        public string Titel
        {
            get
            {
                return _Titel.Text;
            }
            set
            {
                _Titel.Text = value;
            }
        }

        [Browsable(true)]
        [Category("KIT.Event")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event System.EventHandler TitelChanged
        {
            add { _Titel.TextChanged += value; }
            remove { _Titel.TextChanged -= value; }
        }

        [Browsable(true)]
        [Category("KIT.Property")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue("")]
        [ValueExport(ActivPanels.Stammdaten)]
        public string Vorname
        {
            get
            {
                return _Vorname.Text;
            }
            set
            {
                _Vorname.Text = value;
            }
        }

        [Browsable(true)]
        [Category("KIT.Event")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event System.EventHandler VornameChanged
        {
            add { _Vorname.TextChanged += value; }
            remove { _Vorname.TextChanged -= value; }
        }

        /// <summary>
        /// Box-backed, and unlike Anrede, Titel and Vorname, the setter also refreshes the info
        /// address.
        /// </summary>
        [Browsable(true)]
        [Category("KIT.Property")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue("")]
        [ValueExport(ActivPanels.Stammdaten)]
        public string Nachname
        {
            get
            {
                return _Nachname.Text;
            }
            set
            {
                _Nachname.Text = value;
                // Runs on every assignment, even one that leaves the text the same, because this
                // setter has no equality check.
                SetInfoAnschrift();
            }
        }

        [Browsable(true)]
        [Category("KIT.Event")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event System.EventHandler NachnameChanged
        {
            add { _Nachname.TextChanged += value; }
            remove { _Nachname.TextChanged -= value; }
        }

        /// <summary>
        /// Writing Firma updates the _Firma box and then rebuilds the info address through
        /// SetInfoAnschrift.
        /// </summary>
        [Browsable(true)]
        [Category("KIT.Property")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue("")]
        [ValueExport(ActivPanels.Stammdaten)]
        public string Firma
        {
            get
            {
                return _Firma.Text;
            }
            set
            {
                _Firma.Text = value;
                SetInfoAnschrift();
            }
        }

        [Browsable(true)]
        [Category("KIT.Event")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event System.EventHandler FirmaChanged
        {
            add { _Firma.TextChanged += value; }
            remove { _Firma.TextChanged -= value; }
        }

        /// <summary>
        /// Zusatz1 and Zusatz2 both refresh the info address after writing their boxes, like
        /// Nachname and Firma.
        /// </summary>
        [Browsable(true)]
        [Category("KIT.Property")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue("")]
        [ValueExport(ActivPanels.Stammdaten)]
        public string Zusatz1
        {
            get
            {
                return _Zusatz1.Text;
            }
            set
            {
                _Zusatz1.Text = value;
                SetInfoAnschrift();
            }
        }

        [Browsable(true)]
        [Category("KIT.Event")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event System.EventHandler Zusatz1Changed
        {
            add { _Zusatz1.TextChanged += value; }
            remove { _Zusatz1.TextChanged -= value; }
        }

        [Browsable(true)]
        [Category("KIT.Property")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue("")]
        [ValueExport(ActivPanels.Stammdaten)]
        public string Zusatz2
        {
            get
            {
                return _Zusatz2.Text;
            }
            set
            {
                _Zusatz2.Text = value;
                SetInfoAnschrift();
            }
        }

        [Browsable(true)]
        [Category("KIT.Event")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event System.EventHandler Zusatz2Changed
        {
            add { _Zusatz2.TextChanged += value; }
            remove { _Zusatz2.TextChanged -= value; }
        }

        /// <summary>
        /// Strasse, Land, PLZ and Ort only write their boxes; their setters do not call
        /// SetInfoAnschrift.
        /// </summary>
        [Browsable(true)]
        [Category("KIT.Property")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue("")]
        [ValueExport(ActivPanels.Stammdaten)]
        public string Strasse
        {
            get
            {
                return _Strasse.Text;
            }
            set
            {
                _Strasse.Text = value;
            }
        }

        [Browsable(true)]
        [Category("KIT.Event")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event System.EventHandler StrasseChanged
        {
            add { _Strasse.TextChanged += value; }
            remove { _Strasse.TextChanged -= value; }
        }

        /// <summary>
        /// Box-backed country value; LandChanged subscribers receive the _Land box as sender.
        /// </summary>
        [Browsable(true)]
        [Category("KIT.Property")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue("")]
        [ValueExport(ActivPanels.Stammdaten)]
        public string Land
        {
            get
            {
                return _Land.Text;
            }
            set
            {
                _Land.Text = value;
            }
        }

        [Browsable(true)]
        [Category("KIT.Event")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event System.EventHandler LandChanged
        {
            add { _Land.TextChanged += value; }
            remove { _Land.TextChanged -= value; }
        }

        [Browsable(true)]
        [Category("KIT.Property")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue("")]
        [ValueExport(ActivPanels.Stammdaten)]
        public string PLZ
        {
            get
            {
                return _PLZ.Text;
            }
            set
            {
                _PLZ.Text = value;
            }
        }

        [Browsable(true)]
        [Category("KIT.Event")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event System.EventHandler PLZChanged
        {
            add { _PLZ.TextChanged += value; }
            remove { _PLZ.TextChanged -= value; }
        }

        [Browsable(true)]
        [Category("KIT.Property")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue("")]
        [ValueExport(ActivPanels.Stammdaten)]
        public string Ort
        {
            get
            {
                return _Ort.Text;
            }
            set
            {
                _Ort.Text = value;
            }
        }

        [Browsable(true)]
        [Category("KIT.Event")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event System.EventHandler OrtChanged
        {
            add { _Ort.TextChanged += value; }
            remove { _Ort.TextChanged -= value; }
        }

        /// <summary>
        /// The Liefer properties mirror the main address fields but write to their own boxes, and
        /// none of their setters refreshes the info address.
        /// </summary>
        [Browsable(true)]
        [Category("KIT.Property")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue("")]
        [ValueExport(ActivPanels.Lieferanschrift)]
        public string LieferAnrede
        {
            get
            {
                return _LieferAnrede.Text;
            }
            set
            {
                _LieferAnrede.Text = value;
            }
        }

        /// <summary>
        /// Forwards to _LieferAnrede's TextChanged, so handlers see the delivery box as sender.
        /// </summary>
        [Browsable(true)]
        [Category("KIT.Event")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event System.EventHandler LieferAnredeChanged
        {
            add { _LieferAnrede.TextChanged += value; }
            remove { _LieferAnrede.TextChanged -= value; }
        }

        [Browsable(true)]
        [Category("KIT.Property")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue("")]
        [ValueExport(ActivPanels.Lieferanschrift)]
        public string LieferTitel
        {
            get
            {
                return _LieferTitel.Text;
            }
            set
            {
                _LieferTitel.Text = value;
            }
        }

        [Browsable(true)]
        [Category("KIT.Event")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event System.EventHandler LieferTitelChanged
        {
            add { _LieferTitel.TextChanged += value; }
            remove { _LieferTitel.TextChanged -= value; }
        }

        [Browsable(true)]
        [Category("KIT.Property")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue("")]
        [ValueExport(ActivPanels.Lieferanschrift)]
        public string LieferVorname
        {
            get
            {
                return _LieferVorname.Text;
            }
            set
            {
                _LieferVorname.Text = value;
            }
        }

        [Browsable(true)]
        [Category("KIT.Event")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event System.EventHandler LieferVornameChanged
        {
            add { _LieferVorname.TextChanged += value; }
            remove { _LieferVorname.TextChanged -= value; }
        }

        [Browsable(true)]
        [Category("KIT.Property")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue("")]
        [ValueExport(ActivPanels.Lieferanschrift)]
        public string LieferNachname
        {
            get
            {
                return _LieferNachname.Text;
            }
            set
            {
                _LieferNachname.Text = value;
            }
        }

        [Browsable(true)]
        [Category("KIT.Event")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event System.EventHandler LieferNachnameChanged
        {
            add { _LieferNachname.TextChanged += value; }
            remove { _LieferNachname.TextChanged -= value; }
        }

        /// <summary>
        /// Box-backed delivery company; unlike Firma, setting it leaves the info address untouched.
        /// </summary>
        [Browsable(true)]
        [Category("KIT.Property")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue("")]
        [ValueExport(ActivPanels.Lieferanschrift)]
        public string LieferFirma
        {
            get
            {
                return _LieferFirma.Text;
            }
            set
            {
                _LieferFirma.Text = value;
            }
        }

        /// <summary>
        /// Like the other box-backed events, removing a handler here detaches it from
        /// _LieferFirma's TextChanged directly.
        /// </summary>
        [Browsable(true)]
        [Category("KIT.Event")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event System.EventHandler LieferFirmaChanged
        {
            add { _LieferFirma.TextChanged += value; }
            remove { _LieferFirma.TextChanged -= value; }
        }
        #endregion

    }
}
