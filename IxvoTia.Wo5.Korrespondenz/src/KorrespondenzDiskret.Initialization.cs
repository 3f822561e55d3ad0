/*
 * Sets up the letter window in stages that are keyed by two configuration strings. ConfigIdF picks
 * the letter format (Kurzbrief or the general layout), its business class and the editor geometry.
 * ConfigIdP picks the working data set type, creates the business logic and adds the bindings and
 * attachment source for that format. OnLoad then adapts the output buttons, restores the saved
 * plugin state where the mode allows it, and applies the constructor presets and attachments.
 * OnShownImpl wires the edit controls to SetIsDirty and resets the flag, and GetTemplateCondition
 * filters templates by correspondence type.
 */
namespace IxvoTia.Wo5.Korrespondenz
{
    using IxvoTia.OfficeKit.Business;
    using IxvoTia.OfficeKit.Business.BusinessObjects;
    using IxvoTia.OfficeKit.Data;
    using IxvoTia.OfficeKit.Data.Conditions;
    using IxvoTia.OfficeKit.DataBase.DataTableTyping;
    using IxvoTia.OfficeKit.GUIBase.BaseForms;
    using IxvoTia.OfficeKit.Plugin;
    using IxvoTia.OfficeKit.Shared;
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using IxvoTia.Wo5.GUITools;
    using IxvoTia.OfficeKit.Krypton.Toolkit;
    using IxvoTia.Wo5.Constants;

    /// <summary>
    /// Erstellt einen neuen Brief im einem frei formatierbaren Text.
    /// </summary>
    public sealed partial class KorrespondenzDiskret : Wo5MaskOnlyInputWindow
    {

#pragma warning disable CS0649, IDE1006, CA1051, CA1001, CA1823, CA1002

        protected override void OnLoad(EventArgs e)
        {

            // Calling the base first keeps the base window's load handling ahead of the
            // form-specific steps below.
            base.OnLoad(e);
            // The foreign person's address is pulled into the recipient control only for a new
            // letter made from a template with a related record, and the whole table of the
            // returned row is handed over.
            if (this.ConfigIdP == "NeuVonTemplate" && RelatedID != null)
                this.Kunde.ImportFremdAdresse(PersonEigenFremd.GetPersonFremdRow().Table);



            // The title handler is called directly like an event handler, with a null sender and
            // empty event arguments.
            this.CustomPluginTitle(null, EventArgs.Empty);
            this.SetCheckBoxes();
            // The output modes Print, PrintAsPDF, PrintAsEXCEL, SendAsEMail and SendAsFax skip
            // restoring the saved plugin state. Every other mode restores it, and only for single
            // correspondence (KorrespondenzTyp.None).
            switch (this.ConfigIdP)
            {
                case "Print":
                case "PrintAsPDF":
                case "PrintAsEXCEL":
                case "SendAsEMail":
                case "SendAsFax":
                    break;
                default:
                    if (this.SerialCallTyp == KorrespondenzTyp.None)
                        RestorePluginState();
                    break;
            }

            // In Grundeinstellung mode an info file for the presets is created, both output split
            // buttons lose their drop-down part, and the captions read "Ausgabe setzen ...". Every
            // other mode keeps the drop-down and reads "Ausgabe ...". Both branches clear the
            // small images.
            if (this.configIdP == "Grundeinstellung")
            {
                this.CreateVoreinstellungInfoFile();
                this.OkButtonPrintSplit.Splitter = false;
                this.CmdPrintSplit.Text = "Ausgabe setzen...";
                this.CmdPrintSplit.ImageSmall = null;
                this.OkButtonSendSplit.Splitter = false;
                this.OkButtonSendSplit.Text = "Ausgabe setzen ...";
                this.CmdSendAsEMail.Text = "Ausgabe setzen ...";
                this.CmdSendAsEMail.ImageSmall = null;
            }
            else
            {
                this.OkButtonPrintSplit.Splitter = true;
                this.CmdPrintSplit.Text = "Ausgabe ...";
                this.CmdPrintSplit.ImageSmall = null;
                this.OkButtonSendSplit.Splitter = true;
                this.OkButtonSendSplit.Text = "Ausgabe ...";
                this.CmdSendAsEMail.Text = "Ausgabe ...";
                this.CmdSendAsEMail.ImageSmall = null;
            }



            // Presets and attachments are applied last, after RestorePluginState, so a value
            // passed to the constructor wins over anything the restore wrote into the same
            // control.
            HandleCtorParameters();

        }

        private void HandleCtorParameters()
        {

            // Each preset pair is matched by key: "Betreff" sets the subject, "Text" is written as
            // RTF into the editor, and the date field name sets the date. Any other key is
            // ignored, and a later pair with the same key overwrites an earlier one.
            if (this.CtorPresets != null)
            {
                foreach (var Preset in this.CtorPresets)
                {
                    switch (Preset.Key)
                    {
                        case "Betreff":
                            this.Betreff.Text = Preset.Value;
                            break;
                        case "Text":
                            Editor.RtfExt = Preset.Value;
                            break;
                        case KorrespondenzDiskret.FieldName_Datum:
                            this.Datum.Text = Preset.Value;
                            break;
                    }
                }
            }

            var x = WorkingDataSet.Tables[new TAttachment().Name];
            if (this.CtorAttachments != null)
            {
                // An attachment that has bytes is added under its key as the name. When the bytes
                // are null, the key is treated as a file path; if that file exists, its content is
                // added under the bare file name, so Briefe\a.pdf becomes a.pdf. A missing file is
                // skipped without notice.
                foreach (KeyValuePair<string, byte[]> ap in this.CtorAttachments)
                {
                    if (ap.Value != null)
                        this.AddAttachment(ap.Key, ap.Value);
                    else if (File.Exists(ap.Key))
                        AddAttachment(Path.GetFileName(ap.Key), File.ReadAllBytes(ap.Key));
                }
            }
            else RefreshAttachmentsGUI();
        }


#pragma warning restore CS0649, IDE1006, CA1051

        private void OnShownImpl()
        {
            this.FocusFirstNeededControl(String.Empty);
            // Changes made before these handlers are attached never reach SetIsDirty. From here
            // on, any edit to the recipient, the texts, the date, e-mail, fax, the check boxes or
            // the editor marks the form dirty.
            this.Kunde.PersonIDChanged += SetIsDirty;
            this.Anrede.TextChanged += SetIsDirty;
            this.Betreff.TextChanged += SetIsDirty;
            this.Datum.TextChanged += SetIsDirty;
            this.Kunde._EMail.TextChanged += SetIsDirty;
            this.Kunde._Fax.TextChanged += SetIsDirty;
            this.Zeichnung.CheckedChanged += SetIsDirty;
            this.Prospekt.CheckedChanged += SetIsDirty;
            this.Original.CheckedChanged += SetIsDirty;
            this.Muster.CheckedChanged += SetIsDirty;
            this.Kopie.CheckedChanged += SetIsDirty;
            this.CD.CheckedChanged += SetIsDirty;
            this.AnlageExtra.CheckedChanged += SetIsDirty;
            this.Anlage.TextChanged += SetIsDirty;
            this.Ruecksprache.CheckedChanged += SetIsDirty;
            this.Zusendung.CheckedChanged += SetIsDirty;
            this.Kenntnisnahme.CheckedChanged += SetIsDirty;
            this.Stellungnahme.CheckedChanged += SetIsDirty;
            this.Erledigung.CheckedChanged += SetIsDirty;
            this.Anruf.CheckedChanged += SetIsDirty;
            this.MitBitteExtra.CheckedChanged += SetIsDirty;
            this.Bitte.TextChanged += SetIsDirty;
            this.Editor.TextChanged += SetIsDirty;
            // Resetting the flag after the wiring makes the form start clean, whatever earlier
            // code set it to.
            IsDirty = false;
        }

        /// <summary>
        /// Lege das Layout bezogen auf die verwendeten Elemente fest.
        /// </summary>
        private void SetLableForeColors()
        {
            // Dividers get the active divider colour, and the labels and each check box's short
            // text get the description foreground colour.
            this.DivAlsAnlage.StateCommon.Color1 = Wo5Colors.DividerColorActive;
            this.DivMitDerBitteUm.StateCommon.Color1 = Wo5Colors.DividerColorActive;
            this.AlsAnlageLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            this.Zeichnung.StateCommon.ShortText.Color1 = Wo5Colors.DescriptionLableForeColor;
            this.Prospekt.StateCommon.ShortText.Color1 = Wo5Colors.DescriptionLableForeColor;
            this.Original.StateCommon.ShortText.Color1 = Wo5Colors.DescriptionLableForeColor;
            this.Muster.StateCommon.ShortText.Color1 = Wo5Colors.DescriptionLableForeColor;
            this.Kopie.StateCommon.ShortText.Color1 = Wo5Colors.DescriptionLableForeColor;
            this.CD.StateCommon.ShortText.Color1 = Wo5Colors.DescriptionLableForeColor;
            this.MitDerBitteUmLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            this.Ruecksprache.StateCommon.ShortText.Color1 = Wo5Colors.DescriptionLableForeColor;
            this.Zusendung.StateCommon.ShortText.Color1 = Wo5Colors.DescriptionLableForeColor;
            this.Kenntnisnahme.StateCommon.ShortText.Color1 = Wo5Colors.DescriptionLableForeColor;
            this.Stellungnahme.StateCommon.ShortText.Color1 = Wo5Colors.DescriptionLableForeColor;
            this.Erledigung.StateCommon.ShortText.Color1 = Wo5Colors.DescriptionLableForeColor;
            this.Erledigung.StateCommon.ShortText.Color1 = Wo5Colors.DescriptionLableForeColor;
            this.Anruf.StateCommon.ShortText.Color1 = Wo5Colors.DescriptionLableForeColor;
            this.BetreffLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            this.AnredeLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            this.DateLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            this.AnhangLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
        }

        /// <summary>
        /// Lege das Layout bezogen auf die verwendeten Elemente fest.
        /// </summary>
        private void SetLableBackColors()
        {

            // Only the plain labels get a background colour; check boxes and dividers keep their
            // own.
            this.AlsAnlageLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            this.MitDerBitteUmLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            this.BetreffLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            this.AnredeLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            this.DateLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            this.AnhangLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
        }

        protected override void HandleConfigIdPsOnInitialization()
        {
            base.HandleConfigIdPsOnInitialization();
            // Template is the fallback, so any mode not listed below, including an unknown string,
            // opens the window on a template data set.
            WorkingDataSetType TypeOfWorkingDataSet = WorkingDataSetType.Template;
            Kunde.InfoInfo.Text = "Empfänger:";
            switch (this.ConfigIdP)
            {
                // "NeuAlsKopie" works on a copy and "NeuVonTemplate" on a new data set, while the
                // output modes and "Bearbeiten" work on an existing record.
                case "NeuAlsKopie":
                    TypeOfWorkingDataSet = WorkingDataSetType.Copy;
                    break;
                case "NeuVonTemplate":
                    TypeOfWorkingDataSet = WorkingDataSetType.Neu;
                    break;
                case "SendAsEMail":
                case "SendAsFax":
                case "Print":
                case "PrintAsPDF":
                case "Bearbeiten":
                case "PrintAsEXCEL":
                    TypeOfWorkingDataSet = WorkingDataSetType.Existing;
                    break;
                // Grundeinstellung edits presets and is the only mode that shows and enables the
                // button for clearing the recipient.
                case "Grundeinstellung":
                    TypeOfWorkingDataSet = WorkingDataSetType.Presets;
                    BtnSpcClearPerson.Visible = true;
                    CmdClearPerson.Enabled = true;
                    CmdClearPerson.Execute += this.CmdClearPerson_Execute;
                    break;
                case "VonSichSelbst":
                    // Requesting "VonSichSelbst" stops initialization with an exception before any
                    // data set is created.
                    throw new InvalidOperationException("ConfigIdPraefix.VonSichSelbst ist nicht implementiert!");
            }
            // With a plugin init object, the business logic ID format uses the placeholders {0},
            // {1} and {5}. Without one, the fixed prefix "KIT.KorrespondenzDiskret." goes before
            // placeholder {5}.
            if (this.PluginInit != null)
                this.BLidFormat = "{0}.{1}.{5}";
            else
                this.BLidFormat = "KIT.KorrespondenzDiskret.{5}";

            // BC_Type must already be set before this point. This relies on the suffix
            // configuration handler having run earlier.
            // Die Zusätze des Kurzbriefs band die Konfiguration der Geschäftslogik (sie liegt nicht vor): ihre Spalten in
            // TKorrespondenzZusaetzeKurzbrief (so erhält der Binder beim Binden diese Detailtabelle), die Häkchen als Bits von PNr,
            // die Texte zu „Als Anlage erhalten Sie“ und „Mit der Bitte um“.
            if (this.ConfigIdF == "Kurzbrief")
            {
                DB_PNr.ColumnName = "PNr";
                DB_Anlage.ColumnName = "Anlage";
                DB_Bitte.ColumnName = "Bitte";
            }
            // Creates the working data set from CtorID, the data set type chosen above, the
            // business class type set by HandleConfigIdFsOnInitialization and the late binder.
            WorkingDataSet = CreatedBusinessLogic<TKorrespondenz>(this.CtorID, TypeOfWorkingDataSet, this.BC_Type, this.lateBinder1);
            // Checking for an existing binding keeps a repeated initialization from binding the
            // same property twice, which Windows Forms rejects with an exception.
            if (this.ConfigIdF == "Kurzbrief" && this.DataBindings["PNr"] == null)
            {
                // These bindings format values, write back on every property change, and show 0
                // for PNr and an empty string for the texts when the source holds DBNull.
                this.DataBindings.Add("PNr", DB_PNr, "ValueObject", true, DataSourceUpdateMode.OnPropertyChanged, 0);
                Anlage.DataBindings.Add("Text", DB_Anlage, "ValueObject", true, DataSourceUpdateMode.OnPropertyChanged, string.Empty);
                Bitte.DataBindings.Add("Text", DB_Bitte, "ValueObject", true, DataSourceUpdateMode.OnPropertyChanged, string.Empty);
            }
            // Ebenso (aus derselben Konfiguration) bei E-Mail und Fax die Adressen des Empfängers und das Versanddatum in
            // TKorrespondenzZusaetze: ohne sie blieb die Zeile leer und die wieder geöffnete E-Mail bzw. das Fax ohne Adresse.
            if ((this.ConfigIdF == "EMail" || this.ConfigIdF == "Fax") && Kunde.DataBindings["EMail"] == null)
            {
                Kunde.DataBindings.Add("EMail", DB_Email, "ValueObject", true, DataSourceUpdateMode.OnPropertyChanged, string.Empty);
                Kunde.DataBindings.Add("Fax", DB_Fax, "ValueObject", true, DataSourceUpdateMode.OnPropertyChanged, string.Empty);
                // Das Versanddatum steht in einem verborgenen Feld (eine Bindung daran schreibt nicht): sein Wert wird übernommen.
                DatumVersand.DateChanged += (s, e) => DB_DatumVersand.ValueObject = DatumVersand.Date;
            }
            // Ebenso die Anhänge einer E-Mail (AttachmentSource): ohne sie legte „hinzufügen“ nichts an und die Vorlage „AnhangXYZ“
            // blieb stehen (RefreshAttachmentsGUI ersetzt sie durch je eine Schaltfläche mit dem Namen des Anhangs).
            if (this.AttachmentSource == null && WorkingDataSet.Relations.Contains("TKorrespondenz_TAttachment"))
                this.AttachmentSource = new OKBindingSource(MainSource, "TKorrespondenz_TAttachment");

            if (TypeOfWorkingDataSet == WorkingDataSetType.Neu)
            {
                // For a new letter, the correspondence type ID goes into the first row of the
                // first table; that row must exist at this point or the access throws.
                this.WorkingDataSet.Tables[0].Rows[0][new TKorrespondenzTyp_FixedChoice().PrimaryKey] = this.KorrespondenzTypeID;
            }
        }

        protected override void HandleConfigIdFsOnInitialization()
        {
            // Base handling runs first, then the layout is adjusted before the format-specific
            // geometry is applied.
            base.HandleConfigIdFsOnInitialization();
            this.AdjustLayout();
            if (this.ConfigIdF == "Kurzbrief")
            {
                // The short letter sets the business logic and URI config IDs and selects
                // KurzBriefBusinessClass, which HandleConfigIdPsOnInitialization later passes on
                // as BC_Type.
                this.CostumBLId = "Kurzbrief";
                this.UriConfigID = "Kurzbrief";
                this.BC_Type = typeof(KurzBriefBusinessClass);
                // The height subtracts the short-letter offset and the group header (group height
                // minus panel height). For example, with a group of 600, a panel of 570 and an
                // offset of 200, the result is 600 - 200 - 30 = 370.
                this.SplitContainerEditor.Height = this.HGrpDokument.Height - this.EditorHeightDiffKurzbrief - (this.HGrpDokument.Height - this.HGrpDokument.Panel.Height);
                this.SplitContainerEditor.Top = this.EditorHeightTopKurzbrief;
                // Anchoring to all four sides lets the editor grow and shrink with the group when
                // the window is resized.
                this.SplitContainerEditor.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                                            | System.Windows.Forms.AnchorStyles.Left)
                                            | System.Windows.Forms.AnchorStyles.Right);
            }
            else
            {
                // The general letter uses the plain BusinessClassBase and collapses the editor's
                // first panel. Its height subtracts only the default offset and not the group
                // header, so 600 - 150 gives 450.
                this.CostumBLId = "Allgemein";
                this.UriConfigID = "Allgemein";
                this.BC_Type = typeof(BusinessClassBase);
                this.SplitContainerEditor.Height = this.HGrpDokument.Height - this.EditorHeightDiffDefault;
                this.SplitContainerEditor.Top = this.EditorHeightTopDefault;
                this.SplitContainerEditor.Panel1Collapsed = true;
                this.SplitContainerEditor.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                                            | System.Windows.Forms.AnchorStyles.Left)
                                            | System.Windows.Forms.AnchorStyles.Right);
            }
        }

        protected override OfficeKit.Data.Conditions.SqlConditionObject<bool> GetTemplateCondition(AnyTable TableType)
        {
            // Template rows match when their type column equals KorrespondenzTypeID in
            // Grundeinstellung mode and KorrespondenzTypeID plus one otherwise. For example, type
            // 4 looks for 4 in Grundeinstellung and for 5 in every other mode.
            return new OfficeKit.Data.Conditions.Compare.EQUAL<int>(
                new OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<int>(TableType.Name, KorrespondenzDiskret.cKorrespondenzTyp_FixedChoiceID),
                new OfficeKit.Data.Conditions.Objects.LITERAL<int>(this.KorrespondenzTypeID + (this.ConfigIdP == "Grundeinstellung" ? 0 : 1)));
        }
    }
}
