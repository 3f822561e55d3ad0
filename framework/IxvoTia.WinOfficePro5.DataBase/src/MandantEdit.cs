/*
 * Shows one database entry in a modal dialog: the stored details are read-only, the display name
 * can be edited, a license can be assigned, and the user can ask for the offline state to be
 * flipped or the licenses to be refreshed. The full constructor styles the controls, fills the
 * fields from OFDataBaseInfo and finally calls BindLicense. BindLicense builds the combo list with
 * LicSelectContainer.CreateSource and reselects the ID from GetSelectedLic. The selection handler
 * checks each pick and records only valid ones, while the BindingLicense flag hides the events
 * raised during rebinding. Results are exposed through SelectedLicense, Lizenz, LizenzBlob,
 * MandantDisplayName and SwitchOffline.
 */
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Remoting.FrameworkSecurity;
using IxvoTia.WinOfficePro5.DataBase.Facades;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUITools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace IxvoTia.WinOfficePro5.DataBase
{
    public class MandantEdit : KitModalWindow
    {
        private bool BindingLicense;
        private OFDataBaseInfo MandantInfo;
        /// <summary>
        /// Set only when the constructor receives a Disabled date; btnSwitchOffline_Click uses it
        /// to word the pending action.
        /// </summary>
        private bool IsOffline;
        /// <summary>
        /// Label text saved on the first press of the offline toggle, so the second press can
        /// restore it.
        /// </summary>
        private string offlineTextOriginal;

        /// <summary>
        /// Creates only the controls: PCS and MandantInfo stay null and the combo is unbound, so
        /// the full constructor chains here first.
        /// </summary>
        public MandantEdit()
        {
            InitializeComponent();
        }


        /// <summary>
        /// MandantInfo and license must be non-null, because their members are read directly.
        /// Example: a Disabled date with IsActive false marks the dialog offline and shows the
        /// "passiv ... wenn online" text.
        /// </summary>
        public MandantEdit( MainLicense license, OFDataBaseInfo MandantInfo, DateTime? Disabled, bool IsActive, PluginColorStyle PCS ) : this()
        {
            // PCS must be set before CustomSettings, which reads its colours.
            this.PCS = PCS;
            CustomSettings();

            this.MandantInfo = MandantInfo;
            this.Lizenz = license;
            // If this changes the text, TextChanged fires, and the handler validates the name and
            // sets MandantDisplayName and the OK button state.
            this.tbAnzeigeName.Text = MandantInfo.AnzeigeName;
            this.tbMandantName.Text = MandantInfo.Name;
            this.tbMandantGUID.Text = SecurityCodeNumbers.ToString(MandantInfo.DataBaseID);
            this.tbServer.Text = MandantInfo.Server;
            this.tbDBName.Text = MandantInfo.DbName;
            this.tbShare.Text = MandantInfo.SharedFolder;
            this.tbDataPath.Text = MandantInfo.DatenDirectory;
            // Disabled holds the date the entry went offline; with no value it is online and the
            // designer text stays on the offline label.
            if (Disabled.HasValue)
            {
                this.lblOfflineMarkierung.Text = "Mandant is offline seit " + Disabled.Value.ToShortDateString();
                this.IsOffline = true;
                if (IsActive)
                {
                    this.lblAktiv.Text = "Mandant wird aktiv (Lese- und Schreibzugriff), wenn online.";
                }
                else
                {
                    this.lblAktiv.Text = "Mandant wird passiv (nur Lesezugriff), wenn online.";
                }
            }
            else
            {
                if (IsActive)
                {
                    this.lblAktiv.Text = "Mandant ist aktiv (Lese- und Schreibzugriff)";
                }
                else
                {
                    this.lblAktiv.Text = "Mandant ist passiv (nur Lesezugriff).";
                }
            }
            // Starts with no pending switch, whatever the current offline state is.
            this.SwitchOffline = false;

            // Runs last because GetSelectedLic reads MandantInfo and CreateSource reads Lizenz,
            // both set above. SelectedLicense is still null here, so the stored LicenseID is the
            // one selected.
            BindLicense();
        }

        /// <summary>
        /// Applies PCS colours. The read-only detail boxes get the wizard info style, while the
        /// display name, combo and group get the active style.
        /// </summary>
        private void CustomSettings()
        {
            this.BackColor = PCS.Heller;

            StyleHelper.ActiveStyle(tbAnzeigeName, PCS);
            StyleHelper.WizardInfoTextStyle(tbDataPath, PCS, false);
            StyleHelper.WizardInfoTextStyle(tbDBName, PCS, false);
            StyleHelper.WizardInfoTextStyle(tbMandantGUID, PCS, false);
            StyleHelper.WizardInfoTextStyle(tbMandantName, PCS, false);
            StyleHelper.WizardInfoTextStyle(tbServer, PCS, false);
            StyleHelper.WizardInfoTextStyle(tbShare, PCS, false);
            StyleHelper.WizardMainButtonStyle(btnAbort, PCS);
            StyleHelper.WizardMainButtonStyle(btnOK, PCS);
            StyleHelper.WizardButtonStyle(btnRepairAccess, PCS);
            StyleHelper.WizardButtonStyle(btnSwitchOffline, PCS);
            StyleHelper.WizardButtonStyle(btnLizenzenAktualisieren, PCS);
            StyleHelper.ActiveStyle(okGroup1, PCS);
            // Applied after ActiveStyle so the group background becomes a solid fill matching the
            // form's BackColor set above.
            okGroup1.StateCommon.Back.Color1 = PCS.Heller;
            okGroup1.StateCommon.Back.ColorStyle = PaletteColorStyle.Solid;
            StyleHelper.ActiveStyle(cbxLizenzZuordnung, PCS);
        }

        private void BindLicense()
        {
            // Saves and restores the flag instead of clearing it, so a nested call does not end
            // the suppression of SelectedIndexChanged early.
            var currentStatus = BindingLicense;
            BindingLicense = true;
            try
            {
                var lic = GetSelectedLic();
                // Lizenz is read at each call, so after a refresh the list comes from the new
                // license's clients.
                var Source = LicSelectContainer.CreateSource(lic, Lizenz);

                // These names match LicSelectContainer's properties, so placeholder rows display
                // and compare through the same getters as real ones.
                cbxLizenzZuordnung.DisplayMember = "ClientName_ListDisplay";
                cbxLizenzZuordnung.ValueMember = "ClientUID";
                // Setting DataSource raises SelectedIndexChanged; BindingLicense makes the handler
                // ignore those events.
                cbxLizenzZuordnung.DataSource = Source;
                // Reselects the saved or pending license after the source is replaced, because a
                // new DataSource resets the selection.
                TryBind(lic);
            }
            finally
            {
                BindingLicense = currentStatus;
            }
        }

        private Guid? GetSelectedLic()
        {
            // A pending user choice wins over the stored assignment; with neither, the result is
            // null and nothing is selected.
            if (SelectedLicense == null) return MandantInfo.LicenseID;
            return SelectedLicense;
        }

        private void TryBind(Guid? lic)
        {
            // A null ID leaves the selection as the DataSource set it.
            if (lic.HasValue)
                cbxLizenzZuordnung.SelectedValue = lic;
        }

        public PluginColorStyle PCS { get; private set; }
        /// <summary>
        /// Null until the user picks a license that is inside its time slot; from then on
        /// GetSelectedLic prefers it over the stored LicenseID.
        /// </summary>
        internal Guid? SelectedLicense { get; private set; }
        internal MainLicense Lizenz { get; private set; }

        /// <summary>
        /// Null until a refresh succeeds; it then holds the blob returned together with the new
        /// license.
        /// </summary>
        internal string LizenzBlob { get; private set; }

        /// <summary>
        /// Holds the last display name that passed the check in tbAnzeigeName_TextChanged, so an
        /// invalid edit never reaches it.
        /// </summary>
        internal string MandantDisplayName { get; private set; }

        /// <summary>
        /// True while the user has a pending request to flip the offline state when the dialog is
        /// confirmed.
        /// </summary>
        internal bool SwitchOffline { get; private set; }

        /// <summary>
        /// Handles three outcomes: a placeholder is refused, a current license is stored, an
        /// expired one is refused. Every branch ends by reselecting GetSelectedLic. Example: with X
        /// stored and an expired Y picked, the message shows and the combo returns to X.
        /// </summary>
        private void cbxLizenzZuordnung_SelectedIndexChanged( object sender, EventArgs e )
        {
            // Skips events raised while the source is rebound, so they are not taken for user
            // choices.
            if (BindingLicense) return;

            ClientLicense result = ( (LicSelectContainer)cbxLizenzZuordnung.SelectedItem ).License;
            // A null License means the placeholder row was picked; the previous valid choice is
            // reselected.
            if ( result == null )
            {
                MessageBox.Show( "Ihre Auswahl ist ungültig. Sie kann daher nicht mehr zugeordnet werden.", "Ungültige Auswahl", MessageBoxButtons.OK );
                TryBind( GetSelectedLic() );
            }
            else if(result.IsInsideLicenseTimeSlot)
            {
                // Stored before TryBind so that GetSelectedLic returns the new ID and the reselect
                // keeps the picked row.
                SelectedLicense = result.ClientUID;
                TryBind( GetSelectedLic() );
            }
            else
            {
                MessageBox.Show( "Die gewählte Lizenz ist abgelaufen. Sie kann daher nicht mehr zugeordnet werden.", "Ungültige Auswahl", MessageBoxButtons.OK );
                TryBind( GetSelectedLic() );
            }
        }

        private void cmdLicenseRefresh_Execute( object sender, EventArgs e )
        {
            // The license and blob are replaced only when the refresh reports success; otherwise
            // the dialog keeps its current state.
            if(LicenseRefreshFacade.RefreshLicense(this.PCS, this.Lizenz, out MainLicense licNew, out string blobNew))
            {
                this.Lizenz = licNew;
                this.LizenzBlob = blobNew;
                // Rebinding keeps SelectedLicense, so a pending choice survives the refresh when
                // it is still listed.
                this.BindLicense();
            }
        }

        /// <summary>
        /// Example: "Filiale Nord-2" passes; "Nord/Süd" fails on the slash; an empty box fails
        /// because + needs at least one character.
        /// </summary>
        private void tbAnzeigeName_TextChanged( object sender, EventArgs e )
        {
            // Allows only word characters, underscore, space and hyphen, at least one of them. On
            // failure OK is disabled and MandantDisplayName keeps its last valid value.
            if ( !Regex.IsMatch( tbAnzeigeName.Text, @"^(\w|[_]|[ ]|[-])+$" ) )
            {
                btnOK.Enabled = false;
                return;
            }
            btnOK.Enabled = true;
            MandantDisplayName = tbAnzeigeName.Text;
        }

        #region Dispose

        /// <summary>
        /// Disposes the designer container first, then lets the base form release its controls.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
            if ( disposing )
            {
                // Cleared after the base dispose so that styling code still running during
                // disposal can use it.
                PCS = null;
            }
        }
        #endregion

        private void btnSwitchOffline_Click( object sender, EventArgs e )
        {
            // SwitchOffline is a request for the caller to flip the state on OK; pressing twice
            // cancels it.
            this.SwitchOffline = !this.SwitchOffline;
            if(this.SwitchOffline)
            {
                // Stores the status text so that a second press can restore it.
                offlineTextOriginal = this.lblOfflineMarkierung.Text;
                // The text reflects the state after OK, which is the reverse of IsOffline.
                this.lblOfflineMarkierung.Text = this.IsOffline ? "[Übernehmen] schaltet online" : "[Übernehmen] schaltet offline";
            }
            else
            {
                // Reached only after an earlier press saved the text, so the label returns to the
                // state the constructor set.
                this.lblOfflineMarkierung.Text = this.offlineTextOriginal;
            }
        }

        /// <summary>
        /// Shows an information message and nothing more; no results or fields of the dialog
        /// change.
        /// </summary>
        private void btnRepairAccess_Click( object sender, EventArgs e )
        {
            MessageBox.Show( "Das Reparieren des Zugriffs auf die Datenbank wird hier in Kürze bereit gestellt." + Environment.NewLine + Environment.NewLine +
                "Repariert werden kann eine offline geschaltete Datenbank auf dem Server, oder eine vom Server ausgeklinkte Datenbank, sofern deren Daten noch am originalen Ort vorliegen." + Environment.NewLine + Environment.NewLine +
                "In entsprechenden Fällen wenden Sie sich derzeit bitte an den Support.", "Funktionalität noch nicht verfügbar", MessageBoxButtons.OK, MessageBoxIcon.Information );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The read-only detail boxes have TabStop off, so tabbing moves only between the name, the
        /// combo and the buttons. The refresh button runs cmdLicenseRefresh, and OK and Abort are
        /// the form's Accept and Cancel buttons, returning DialogResult.OK and DialogResult.Abort.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tbAnzeigeName = new OKTextbox();
            this.tbMandantName = new OKTextbox();
            this.tbDBName = new OKTextbox();
            this.tbServer = new OKTextbox();
            this.okLabel1 = new OKLabel();
            this.okLabel2 = new OKLabel();
            this.okLabel3 = new OKLabel();
            this.okLabel4 = new OKLabel();
            this.tbDataPath = new OKTextbox();
            this.okLabel5 = new OKLabel();
            this.tbShare = new OKTextbox();
            this.okLabel6 = new OKLabel();
            this.tbMandantGUID = new OKTextbox();
            this.okLabel7 = new OKLabel();
            this.cbxLizenzZuordnung = new OKCombobox();
            this.okLabel8 = new OKLabel();
            this.btnLizenzenAktualisieren = new OKButton();
            this.cmdLicenseRefresh = new KryptonCommand();
            this.customGUIScaling1 = new CustomGUIScaling(this.components);
            this.btnAbort = new OKButton();
            this.btnOK = new OKButton();
            this.btnSwitchOffline = new OKCheckButton();
            this.btnRepairAccess = new OKButton();
            this.okGroup1 = new OKGroup();
            this.lblDatenbankZugriff = new OKLabel();
            this.lblOfflineMarkierung = new OKLabel();
            this.lblAktiv = new OKLabel();
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.okGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.okGroup1.Panel)).BeginInit();
            this.okGroup1.Panel.SuspendLayout();
            this.okGroup1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbAnzeigeName
            // 
            this.tbAnzeigeName.Chars_Allowed = "";
            this.tbAnzeigeName.Location = new Point(132, 25);
            this.tbAnzeigeName.MarkTextOnEnter = true;
            this.tbAnzeigeName.Name = "tbAnzeigeName";
            this.tbAnzeigeName.PCS = null;
            this.tbAnzeigeName.ProvidedInfo = "";
            this.tbAnzeigeName.Size = new Size(353, 23);
            this.tbAnzeigeName.TabIndex = 0;
            this.tbAnzeigeName.TabOnEnterKey = true;
            this.tbAnzeigeName.TextChanged += new EventHandler(this.tbAnzeigeName_TextChanged);
            // 
            // tbMandantName
            // 
            this.tbMandantName.Chars_Allowed = "";
            this.tbMandantName.Location = new Point(132, 54);
            this.tbMandantName.MarkTextOnEnter = true;
            this.tbMandantName.Name = "tbMandantName";
            this.tbMandantName.PCS = null;
            this.tbMandantName.ProvidedInfo = "";
            this.tbMandantName.ReadOnly = true;
            this.tbMandantName.Size = new Size(353, 23);
            this.tbMandantName.TabIndex = 0;
            this.tbMandantName.TabOnEnterKey = true;
            this.tbMandantName.TabStop = false;
            // 
            // tbDBName
            // 
            this.tbDBName.Chars_Allowed = "";
            this.tbDBName.Location = new Point(132, 129);
            this.tbDBName.MarkTextOnEnter = true;
            this.tbDBName.Name = "tbDBName";
            this.tbDBName.PCS = null;
            this.tbDBName.ProvidedInfo = "";
            this.tbDBName.ReadOnly = true;
            this.tbDBName.Size = new Size(353, 23);
            this.tbDBName.TabIndex = 0;
            this.tbDBName.TabOnEnterKey = true;
            this.tbDBName.TabStop = false;
            // 
            // tbServer
            // 
            this.tbServer.Chars_Allowed = "";
            this.tbServer.Location = new Point(132, 158);
            this.tbServer.MarkTextOnEnter = true;
            this.tbServer.Name = "tbServer";
            this.tbServer.PCS = null;
            this.tbServer.ProvidedInfo = "";
            this.tbServer.ReadOnly = true;
            this.tbServer.Size = new Size(353, 23);
            this.tbServer.TabIndex = 0;
            this.tbServer.TabOnEnterKey = true;
            this.tbServer.TabStop = false;
            // 
            // okLabel1
            // 
            this.okLabel1.AutoSize = false;
            this.okLabel1.Location = new Point(12, 25);
            this.okLabel1.Name = "okLabel1";
            this.okLabel1.Size = new Size(114, 23);
            this.okLabel1.StateCommon.ShortText.TextH = PaletteRelativeAlign.Far;
            this.okLabel1.TabIndex = 1;
            this.okLabel1.TabStop = false;
            this.okLabel1.Values.Text = "Anzeigename:";
            // 
            // okLabel2
            // 
            this.okLabel2.AutoSize = false;
            this.okLabel2.Location = new Point(12, 54);
            this.okLabel2.Name = "okLabel2";
            this.okLabel2.Size = new Size(114, 23);
            this.okLabel2.StateCommon.ShortText.TextH = PaletteRelativeAlign.Far;
            this.okLabel2.TabIndex = 1;
            this.okLabel2.TabStop = false;
            this.okLabel2.Values.Text = "tech. Name:";
            // 
            // okLabel3
            // 
            this.okLabel3.AutoSize = false;
            this.okLabel3.Location = new Point(12, 129);
            this.okLabel3.Name = "okLabel3";
            this.okLabel3.Size = new Size(114, 23);
            this.okLabel3.StateCommon.ShortText.TextH = PaletteRelativeAlign.Far;
            this.okLabel3.TabIndex = 1;
            this.okLabel3.TabStop = false;
            this.okLabel3.Values.Text = "DB-Name:";
            // 
            // okLabel4
            // 
            this.okLabel4.AutoSize = false;
            this.okLabel4.Location = new Point(12, 158);
            this.okLabel4.Name = "okLabel4";
            this.okLabel4.Size = new Size(114, 23);
            this.okLabel4.StateCommon.ShortText.TextH = PaletteRelativeAlign.Far;
            this.okLabel4.TabIndex = 1;
            this.okLabel4.TabStop = false;
            this.okLabel4.Values.Text = "Server:";
            // 
            // tbDataPath
            // 
            this.tbDataPath.Chars_Allowed = "";
            this.tbDataPath.Location = new Point(132, 187);
            this.tbDataPath.MarkTextOnEnter = true;
            this.tbDataPath.Name = "tbDataPath";
            this.tbDataPath.PCS = null;
            this.tbDataPath.ProvidedInfo = "";
            this.tbDataPath.ReadOnly = true;
            this.tbDataPath.Size = new Size(353, 23);
            this.tbDataPath.TabIndex = 0;
            this.tbDataPath.TabOnEnterKey = true;
            this.tbDataPath.TabStop = false;
            // 
            // okLabel5
            // 
            this.okLabel5.AutoSize = false;
            this.okLabel5.Location = new Point(12, 187);
            this.okLabel5.Name = "okLabel5";
            this.okLabel5.Size = new Size(114, 23);
            this.okLabel5.StateCommon.ShortText.TextH = PaletteRelativeAlign.Far;
            this.okLabel5.TabIndex = 1;
            this.okLabel5.TabStop = false;
            this.okLabel5.Values.Text = "Datenpfad:";
            // 
            // tbShare
            // 
            this.tbShare.Chars_Allowed = "";
            this.tbShare.Location = new Point(132, 216);
            this.tbShare.MarkTextOnEnter = true;
            this.tbShare.Name = "tbShare";
            this.tbShare.PCS = null;
            this.tbShare.ProvidedInfo = "";
            this.tbShare.ReadOnly = true;
            this.tbShare.Size = new Size(353, 23);
            this.tbShare.TabIndex = 0;
            this.tbShare.TabOnEnterKey = true;
            this.tbShare.TabStop = false;
            // 
            // okLabel6
            // 
            this.okLabel6.AutoSize = false;
            this.okLabel6.Location = new Point(12, 216);
            this.okLabel6.Name = "okLabel6";
            this.okLabel6.Size = new Size(114, 23);
            this.okLabel6.StateCommon.ShortText.TextH = PaletteRelativeAlign.Far;
            this.okLabel6.TabIndex = 1;
            this.okLabel6.TabStop = false;
            this.okLabel6.Values.Text = "Freigabe:";
            // 
            // tbMandantGUID
            // 
            this.tbMandantGUID.Chars_Allowed = "";
            this.tbMandantGUID.Location = new Point(132, 83);
            this.tbMandantGUID.MarkTextOnEnter = true;
            this.tbMandantGUID.Name = "tbMandantGUID";
            this.tbMandantGUID.PCS = null;
            this.tbMandantGUID.ProvidedInfo = "";
            this.tbMandantGUID.ReadOnly = true;
            this.tbMandantGUID.Size = new Size(353, 23);
            this.tbMandantGUID.TabIndex = 0;
            this.tbMandantGUID.TabOnEnterKey = true;
            this.tbMandantGUID.TabStop = false;
            // 
            // okLabel7
            // 
            this.okLabel7.AutoSize = false;
            this.okLabel7.Location = new Point(12, 83);
            this.okLabel7.Name = "okLabel7";
            this.okLabel7.Size = new Size(114, 23);
            this.okLabel7.StateCommon.ShortText.TextH = PaletteRelativeAlign.Far;
            this.okLabel7.TabIndex = 1;
            this.okLabel7.TabStop = false;
            this.okLabel7.Values.Text = "Mandant GUID:";
            // 
            // cbxLizenzZuordnung
            // 
            this.cbxLizenzZuordnung.AlwaysActive = false;
            this.cbxLizenzZuordnung.DropDownWidth = 717;
            this.cbxLizenzZuordnung.FormattingEnabled = false;
            this.cbxLizenzZuordnung.Location = new Point(132, 248);
            this.cbxLizenzZuordnung.MarkTextOnEnter = true;
            this.cbxLizenzZuordnung.Name = "cbxLizenzZuordnung";
            this.cbxLizenzZuordnung.PCS = null;
            this.cbxLizenzZuordnung.ProvidedInfo = "";
            this.cbxLizenzZuordnung.ShowEditButton = false;
            this.cbxLizenzZuordnung.Size = new Size(353, 21);
            this.cbxLizenzZuordnung.TabIndex = 2;
            this.cbxLizenzZuordnung.TabOnEnterKey = true;
            this.cbxLizenzZuordnung.Text = "keine Lizenz";
            this.cbxLizenzZuordnung.SelectedIndexChanged += new EventHandler(this.cbxLizenzZuordnung_SelectedIndexChanged);
            // 
            // okLabel8
            // 
            this.okLabel8.AutoSize = false;
            this.okLabel8.Location = new Point(12, 246);
            this.okLabel8.Name = "okLabel8";
            this.okLabel8.Size = new Size(114, 23);
            this.okLabel8.StateCommon.ShortText.TextH = PaletteRelativeAlign.Far;
            this.okLabel8.TabIndex = 1;
            this.okLabel8.TabStop = false;
            this.okLabel8.Values.Text = "zugeord. Lizenz:";
            // 
            // btnLizenzenAktualisieren
            // 
            this.btnLizenzenAktualisieren.ButtonStyle = ButtonStyle.Custom1;
            this.btnLizenzenAktualisieren.KryptonCommand = this.cmdLicenseRefresh;
            this.btnLizenzenAktualisieren.Location = new Point(221, 17);
            this.btnLizenzenAktualisieren.Name = "btnLizenzenAktualisieren";
            this.btnLizenzenAktualisieren.Size = new Size(223, 27);
            this.btnLizenzenAktualisieren.TabIndex = 3;
            this.btnLizenzenAktualisieren.Values.Text = "okButton1";
            // 
            // cmdLicenseRefresh
            // 
            this.cmdLicenseRefresh.ExtraText = "";
            this.cmdLicenseRefresh.ImageLarge = null;
            this.cmdLicenseRefresh.ImageSmall = null;
            this.cmdLicenseRefresh.ShortcutKeyDisplayString = "";
            this.cmdLicenseRefresh.ShortcutKeys = Keys.None;
            this.cmdLicenseRefresh.Text = "Lizenzen aktualisieren";
            this.cmdLicenseRefresh.TextLine1 = "";
            this.cmdLicenseRefresh.TextLine2 = "";
            this.cmdLicenseRefresh.Execute += new EventHandler(this.cmdLicenseRefresh_Execute);
            // 
            // customGUIScaling1
            // 
            this.customGUIScaling1.CustomDpiX = 96F;
            this.customGUIScaling1.CustomDpiY = 96F;
            this.customGUIScaling1.Owner = this;
            // 
            // btnAbort
            // 
            this.btnAbort.ButtonStyle = ButtonStyle.Custom1;
            this.btnAbort.DialogResult = DialogResult.Abort;
            this.btnAbort.Location = new Point(362, 485);
            this.btnAbort.Name = "btnAbort";
            this.btnAbort.Size = new Size(123, 27);
            this.btnAbort.TabIndex = 4;
            this.btnAbort.Values.Text = "Abbrechen";
            // 
            // btnOK
            // 
            this.btnOK.ButtonStyle = ButtonStyle.Custom1;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(233, 485);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(123, 27);
            this.btnOK.TabIndex = 4;
            this.btnOK.Values.Text = "Übernehmen";
            // 
            // btnSwitchOffline
            // 
            this.btnSwitchOffline.ButtonStyle = ButtonStyle.Custom1;
            this.btnSwitchOffline.Location = new Point(221, 50);
            this.btnSwitchOffline.Name = "btnSwitchOffline";
            this.btnSwitchOffline.Size = new Size(223, 27);
            this.btnSwitchOffline.TabIndex = 3;
            this.btnSwitchOffline.Values.ImageStates.ImageCheckedNormal = Properties.Resources.Check_16;
            this.btnSwitchOffline.Values.ImageStates.ImageCheckedPressed = Properties.Resources.Check_16;
            this.btnSwitchOffline.Values.ImageStates.ImageCheckedTracking = Properties.Resources.Check_16;
            this.btnSwitchOffline.Values.Text = "Offline Markierung umschalten";
            this.btnSwitchOffline.Click += new EventHandler(this.btnSwitchOffline_Click);
            // 
            // btnRepairAccess
            // 
            this.btnRepairAccess.ButtonStyle = ButtonStyle.Custom1;
            this.btnRepairAccess.Location = new Point(221, 83);
            this.btnRepairAccess.Name = "btnRepairAccess";
            this.btnRepairAccess.Size = new Size(223, 27);
            this.btnRepairAccess.TabIndex = 3;
            this.btnRepairAccess.Values.Text = "Datenbank-Zugriff reparieren";
            this.btnRepairAccess.Click += new EventHandler(this.btnRepairAccess_Click);
            // 
            // okGroup1
            // 
            this.okGroup1.Location = new Point(24, 335);
            this.okGroup1.Name = "okGroup1";
            // 
            // okGroup1.Panel
            // 
            this.okGroup1.Panel.Controls.Add(this.btnRepairAccess);
            this.okGroup1.Panel.Controls.Add(this.btnSwitchOffline);
            this.okGroup1.Panel.Controls.Add(this.btnLizenzenAktualisieren);
            this.okGroup1.Panel.Controls.Add(this.lblDatenbankZugriff);
            this.okGroup1.Panel.Controls.Add(this.lblOfflineMarkierung);
            this.okGroup1.Size = new Size(461, 125);
            this.okGroup1.TabIndex = 5;
            // 
            // lblDatenbankZugriff
            // 
            this.lblDatenbankZugriff.AutoSize = false;
            this.lblDatenbankZugriff.Location = new Point(11, 87);
            this.lblDatenbankZugriff.Name = "lblDatenbankZugriff";
            this.lblDatenbankZugriff.Size = new Size(191, 23);
            this.lblDatenbankZugriff.StateCommon.ShortText.TextH = PaletteRelativeAlign.Far;
            this.lblDatenbankZugriff.TabIndex = 1;
            this.lblDatenbankZugriff.TabStop = false;
            this.lblDatenbankZugriff.Values.Text = "Datenbankzugriff möglich";
            // 
            // lblOfflineMarkierung
            // 
            this.lblOfflineMarkierung.AutoSize = false;
            this.lblOfflineMarkierung.Location = new Point(11, 54);
            this.lblOfflineMarkierung.Name = "lblOfflineMarkierung";
            this.lblOfflineMarkierung.Size = new Size(191, 23);
            this.lblOfflineMarkierung.StateCommon.ShortText.TextH = PaletteRelativeAlign.Far;
            this.lblOfflineMarkierung.TabIndex = 1;
            this.lblOfflineMarkierung.TabStop = false;
            this.lblOfflineMarkierung.Values.Text = "Mandant ist online";
            // 
            // lblAktiv
            // 
            this.lblAktiv.AutoSize = false;
            this.lblAktiv.Location = new Point(24, 290);
            this.lblAktiv.Name = "lblAktiv";
            this.lblAktiv.Size = new Size(461, 23);
            this.lblAktiv.StateCommon.ShortText.TextH = PaletteRelativeAlign.Center;
            this.lblAktiv.TabIndex = 1;
            this.lblAktiv.TabStop = false;
            this.lblAktiv.Values.Text = "Mandant ist aktiv";
            // 
            // MandantEdit
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.CancelButton = this.btnAbort;
            this.ClientSize = new Size(506, 524);
            this.ControlBox = false;
            this.Controls.Add(this.okGroup1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnAbort);
            this.Controls.Add(this.cbxLizenzZuordnung);
            this.Controls.Add(this.lblAktiv);
            this.Controls.Add(this.okLabel8);
            this.Controls.Add(this.okLabel6);
            this.Controls.Add(this.okLabel5);
            this.Controls.Add(this.okLabel4);
            this.Controls.Add(this.okLabel3);
            this.Controls.Add(this.okLabel7);
            this.Controls.Add(this.okLabel2);
            this.Controls.Add(this.okLabel1);
            this.Controls.Add(this.tbShare);
            this.Controls.Add(this.tbDataPath);
            this.Controls.Add(this.tbServer);
            this.Controls.Add(this.tbDBName);
            this.Controls.Add(this.tbMandantGUID);
            this.Controls.Add(this.tbMandantName);
            this.Controls.Add(this.tbAnzeigeName);
            this.Name = "MandantEdit";
            this.Text = "Mandant bearbeiten";
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.okGroup1.Panel)).EndInit();
            this.okGroup1.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.okGroup1)).EndInit();
            this.okGroup1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Passed to customGUIScaling1's constructor and released in Dispose.
        /// </summary>
        private IContainer components;
        private OKTextbox tbAnzeigeName;
        private OKTextbox tbMandantName;
        private OKTextbox tbDBName;
        private OKTextbox tbServer;
        private OKLabel okLabel1;
        private OKLabel okLabel2;
        private OKLabel okLabel3;
        private OKLabel okLabel4;
        private OKTextbox tbDataPath;
        private OKLabel okLabel5;
        private OKTextbox tbShare;
        private OKLabel okLabel6;
        private OKTextbox tbMandantGUID;
        private OKLabel okLabel7;
        private OKCombobox cbxLizenzZuordnung;
        private OKLabel okLabel8;
        private OKButton btnLizenzenAktualisieren;
        private KryptonCommand cmdLicenseRefresh;
        private CustomGUIScaling customGUIScaling1;
        private OKButton btnOK;
        private OKButton btnAbort;
        private OKGroup okGroup1;
        private OKButton btnRepairAccess;
        private OKCheckButton btnSwitchOffline;
        private OKLabel lblDatenbankZugriff;
        private OKLabel lblOfflineMarkierung;
        private OKLabel lblAktiv;

        #endregion

        /// <summary>
        /// Row type for the license combo, holding either a ClientLicense or, for a placeholder,
        /// only a Guid.
        /// </summary>
        private class LicSelectContainer
        {
            public LicSelectContainer(ClientLicense a)
            {
                this.a = a;
            }

            /// <summary>
            /// Placeholder for an assigned license ID that no license entry has; License stays
            /// null, so picking it is refused in the selection handler.
            /// </summary>
            public LicSelectContainer( Guid NonExistingGuid )
            {
                value = NonExistingGuid;
            }

            /// <summary>
            /// Example: with Clients {A,B} and Clients_Unfiltered {A,B,C}, ID C gives A,B,C; ID A
            /// gives A,B; unknown ID D gives A,B and a placeholder for D; no ID gives A,B. Each
            /// result is materialised as an array.
            /// </summary>
            internal static IEnumerable<LicSelectContainer> CreateSource( Guid? LicenseGuid, MainLicense Lizenz )
            {
                // Builds the combo list. If the assigned ID is in Clients_Unfiltered, that entry
                // is appended to Clients once when Clients lacks it, so a filtered-out assignment
                // stays selectable. If no license has the ID, a placeholder holding only the Guid
                // is appended. With no ID, only Clients is listed.
                return LicenseGuid.HasValue && Lizenz.Clients_Unfiltered.Any( a => a.ClientUID == LicenseGuid.Value ) ?
                    Lizenz.Clients.Concat( Lizenz.Clients_Unfiltered.Where( a => a.ClientUID == LicenseGuid.Value && !Lizenz.Clients.Contains( a ) ) ).Select( a => new LicSelectContainer( a ) ).ToArray() :
                        LicenseGuid.HasValue ? Lizenz.Clients.Select( a => new LicSelectContainer( a ) ).Concat( new LicSelectContainer[] { new LicSelectContainer( LicenseGuid.Value ) } ).ToArray() :
                            Lizenz.Clients.Select( a => new LicSelectContainer( a ) ).ToArray();
            }

            public Guid ClientUID
            {
                get
                {
                    // A placeholder has no license, so the stored Guid stands in; value is always
                    // set whenever a is null.
                    if ( a == null ) return value.Value;
                    return a.ClientUID;
                }
            }
            public string ClientName_ListDisplay
            {
                get
                {
                    // Placeholder rows show the raw Guid so a stale assignment is still visible in
                    // the list.
                    if( a == null ) return string.Format( "nicht verfügbar: Lizenz {0}", value );
                    return a.ClientName_ListDisplay;
                }
            }

            public ClientLicense License { get {
                    return a;
                } }

            /// <summary>
            /// Set only by the license constructor; null in placeholder rows.
            /// </summary>
            private ClientLicense a;
            /// <summary>
            /// Set only by the placeholder constructor and read by the getters when a is null.
            /// </summary>
            Guid? value;
        }
    }
}
