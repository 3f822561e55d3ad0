/*
 * Sets up a payment-procedure input mask according to two configuration strings: ConfigIdP chooses
 * how the record is opened, and ConfigIdF chooses the kind of procedure.
 * HandleConfigIdPsOnInitialization maps ConfigIdP to a WorkingDataSetType and creates
 * WorkingDataSet. For new check records it pads the detail table, then binds the person search
 * Kunde and several display controls to the main row. OnLoad fills the own-account list and, per
 * prefix, imports the person extras or hides the own-data group. OnShown, except when printing or
 * sending, wires the change events chosen by ConfigIdF to SetIsDirty and then clears IsDirty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.Wo5.Constants;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.Wo5.Zahlungsverkehr
{
    public sealed partial class ZahlungsVorgangDiskret : Wo5MaskOnlyInputWindow
    {
        /// <summary>
        /// The four print and send prefixes skip all of this setup and reach base.OnShown directly.
        /// Because the handlers are attached only here, value changes made earlier while loading
        /// and binding never call SetIsDirty.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            if (ConfigIdP != "Print" && ConfigIdP != "PrintAsPDF" && ConfigIdP != "SendAsEMail" && ConfigIdP != "SendAsFax")
            {
                FocusFirstNeededControl(String.Empty);
                // Kunde_SearchSuccessful is attached for every editable prefix, whatever ConfigIdF
                // is.
                Kunde.SearchSuccessful += new EventHandler(Kunde_SearchSuccessful);
                EigenesKonto.SelectedIndexChanged += new EventHandler(SetIsDirty);
                Datum.TextChanged += new EventHandler(SetIsDirty);
                // Picks which Kunde fields count as edits. The two transfer kinds watch their bank
                // fields, and the four kinds that follow watch the Liefer address fields.
                // Scheckeinreicher watches Valuta instead and never Kunde.PersonIDChanged, and any
                // other ConfigIdF value adds nothing here.
                switch (ConfigIdF)
                {
                    case "SEPA-Überweisung":
                        Kunde.PersonIDChanged += new EventHandler(SetIsDirty);
                        Kunde._IBAN.TextChanged += new EventHandler(SetIsDirty);
                        Kunde._BIC.TextChanged += new EventHandler(SetIsDirty);
                        break;
                    case "Überweisung":
                        Kunde.PersonIDChanged += new EventHandler(SetIsDirty);
                        Kunde._BLZ.TextChanged += new EventHandler(SetIsDirty);
                        Kunde._Bank.TextChanged += new EventHandler(SetIsDirty);
                        Kunde._Kontonummer.TextChanged += new EventHandler(SetIsDirty);
                        break;
                    case "Eigenüberweisung":
                    case "SEPA-Eigenüberweisung":
                    case "Verrechnungsscheck":
                    case "Nachnahme":
                        Kunde.PersonIDChanged += new EventHandler(SetIsDirty);
                        Kunde._LieferAnrede.TextChanged += new EventHandler(SetIsDirty);
                        Kunde._LieferTitel.TextChanged += new EventHandler(SetIsDirty);
                        Kunde._LieferVorname.TextChanged += new EventHandler(SetIsDirty);
                        Kunde._LieferNachname.TextChanged += new EventHandler(SetIsDirty);
                        Kunde._LieferFirma.TextChanged += new EventHandler(SetIsDirty);
                        Kunde._LieferZusatz1.TextChanged += new EventHandler(SetIsDirty);
                        Kunde._LieferZusatz2.TextChanged += new EventHandler(SetIsDirty);
                        Kunde._LieferStrasse.TextChanged += new EventHandler(SetIsDirty);
                        Kunde._LieferLand.TextChanged += new EventHandler(SetIsDirty);
                        Kunde._LieferPLZ.TextChanged += new EventHandler(SetIsDirty);
                        Kunde._LieferOrt.TextChanged += new EventHandler(SetIsDirty);
                        break;
                    case "Scheckeinreicher":
                        Valuta.TextChanged += new EventHandler(SetIsDirty);
                        break;
                }

                // Covers purpose and amount separately. The two check kinds keep their lines in
                // the DGVVZweck grid, so a cell becoming dirty marks the mask. The transfer kinds
                // watch VZweck1, VZweck2 and Betrag, and Nachnahme also watches NNBetrag and
                // Bemerkung.
                switch (ConfigIdF)
                {
                    case "Verrechnungsscheck":
                    case "Scheckeinreicher":
                        (DGVVZweck).CurrentCellDirtyStateChanged += new EventHandler(SetIsDirty);
                        break;
                    case "SEPA-Überweisung":
                    case "Eigenüberweisung":
                    case "SEPA-Eigenüberweisung":
                    case "Überweisung":
                        VZweck1.TextChanged += new EventHandler(SetIsDirty);
                        VZweck2.TextChanged += new EventHandler(SetIsDirty);
                        Betrag.TextChanged += new EventHandler(SetIsDirty);
                        break;
                    case "Nachnahme":
                        VZweck1.TextChanged += new EventHandler(SetIsDirty);
                        VZweck2.TextChanged += new EventHandler(SetIsDirty);
                        Betrag.TextChanged += new EventHandler(SetIsDirty);
                        NNBetrag.TextChanged += new EventHandler(SetIsDirty);
                        Bemerkung.TextChanged += new EventHandler(SetIsDirty);
                        break;
                }

                // Reset after subscribing, so the mask always opens as unchanged no matter what
                // set the flag before.
                IsDirty = false;
                // PersonID falls below 1 when the record has no linked person, for example -1,
                // which the binding in BindKunde supplies for a DBNull PersonID_Fremd. In that
                // case an edited record opens Kunde in manual input.
                if (ConfigIdP == "Bearbeiten" && Kunde.PersonID < 1)
                    Kunde.ManualInput = true;
                else
                    Kunde.ManualInput = false;

                // Creating and editing persons from the mask is allowed only under Bearbeiten.
                if (ConfigIdP != "Bearbeiten")
                {
                    CmdNewPerson.Enabled = false;
                    CmdEditPerson.Enabled = false;
                }
            }
            // Runs last, after the subscriptions, and also for the print and send prefixes that
            // skip the block above.
            base.OnShown(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Runs for every prefix, right after the base load.
            FillEigenesKonto();

            switch (ConfigIdP)
            {
                case "Bearbeiten":
                case "NeuAlsKopie":
                    {
                        // For Bearbeiten and NeuAlsKopie, Kunde receives the table of the stored
                        // PersonFremd row. Scheckeinreicher does not take these extras.
                        if (ConfigIdF != "Scheckeinreicher")
                        {
                            Kunde.ImportFremdZusaetze(this.PersonEigenFremd.GetPersonFremdRow().Table);
                        }

                        break;
                    }
                case "Grundeinstellung":
                    {
                        // Grundeinstellung hides the own-data group.
                        this.HGrpEigeneDaten.Visible = false;
                        break;
                    }
                default:
                    break;
            }
        }
        /// <summary>
        /// Maps ConfigIdP to the dataset type and to whether info styling is applied. Print opens
        /// as Input without styling. Any prefix not listed keeps the default type with AssignNew
        /// false, and VonSichSelbst throws before a dataset is created.
        /// </summary>
        protected override void HandleConfigIdPsOnInitialization()
        {
            base.HandleConfigIdPsOnInitialization();

            WorkingDataSetType DTtype = default(WorkingDataSetType);
            Boolean AssignNew = false;

            switch (ConfigIdP)
            {
                case "NeuAlsKopie":
                    {
                        DTtype = WorkingDataSetType.Copyfrom;
                        AssignNew = true;
                        break;
                    }
                case "NeuVonTemplate":
                    {
                        DTtype = WorkingDataSetType.New;
                        AssignNew = true;
                        break;
                    }
                case "Print":
                    {
                        DTtype = WorkingDataSetType.Input;
                        break;
                    }
                case "Bearbeiten":
                    {
                        DTtype = WorkingDataSetType.Input;
                        AssignNew = true;
                        break;
                    }
                case "Grundeinstellung":
                    {
                        DTtype = WorkingDataSetType.StandardChoices;
                        AssignNew = true;
                        // Under Grundeinstellung the person can only be cleared, not created or
                        // edited, so only the clear button is shown and wired.
                        BtnSpcEditPerson.Visible = false;
                        BtnSpcNewPerson.Visible = false;
                        BtnSpcClearPerson.Visible = true;
                        CmdClearPerson.Enabled = true;
                        CmdClearPerson.Execute += new EventHandler(CmdClearPerson_Execute);
                        break;
                    }
                case "VonSichSelbst":
                    throw new InvalidOperationException("ConfigIdPraefix.VonSichSelbst ist nicht implementiert!");

            }
            // Every prefix except Print and those not listed takes the info colours.
            if (AssignNew)
            {
                InitializeInfoControls();
            }
            // With a plugin the business-logic id is built from placeholders 0, 1 and 5; otherwise
            // a fixed prefix is combined with placeholder 5.
            if (this.PluginInit != null)
            {
                this.BLidFormat = "{0}.{1}.{5}";
            }
            else
            {
                this.BLidFormat = "KIT.ZahlungsVorgangDiskret.{5}";
            }
            // Must come before the steps below, because they write to Tables[0].Rows[0] and to the
            // detail table of this dataset.
            WorkingDataSet = CreatedBusinessLogic<TZahlungsverkehrVorgang>(CtorID, DTtype, BC_Type, lateBinder1);
            if (DTtype == WorkingDataSetType.New)
            {
                // A new record gets the procedure type id, written into the column named by the
                // primary key of TZahlungsverkehrVorgangTyp_FixedChoice.
                WorkingDataSet.Tables[0].Rows[0][new TZahlungsverkehrVorgangTyp_FixedChoice().PrimaryKey] = ZahlungsverkehrVorgangTypeID;
            }
            // Die Zeilen eines Schecks kommen nur aus dem Code (das Raster nimmt keine neuen an): ein neuer Verrechnungsscheck
            // bzw. Scheckeinreicher und seine Voreinstellungen bekommen je Zeilenfilter seiner festen Liste eine leere Zeile, soweit die
            // Vorlage sie nicht schon mitbringt.
            if ((DTtype == WorkingDataSetType.New || DTtype == WorkingDataSetType.StandardChoices) && (ConfigIdF == "Verrechnungsscheck" || ConfigIdF == "Scheckeinreicher"))
            {
                var Detail = WorkingDataSet.Tables[new TZahlungsverkehrVorgangDetail().Name];
                // The row count is taken from the RowFilters of the fixed binding list that
                // belongs to the check kind.
                int Zeilen = (ConfigIdF == "Verrechnungsscheck" ? FixedSizeBindingList_VScheck : FixedSizeDetailBindingList_Scheinreicher).RowFilters.Length;
                // Only missing rows are added. With 4 filters and 1 template row, rows 2, 3 and 4
                // are created with _ZeilenNummer 2 to 4; with 4 or more template rows, none are
                // added.
                for (int i = Detail.Rows.Count + 1; i <= Zeilen; i++)
                {
                    DataRow Row = Detail.NewRow();
                    Row["_ZeilenNummer"] = i;
                    // Links the row to the main row through the first parent relation, so its key
                    // columns follow the main row.
                    Row.SetParentRow(WorkingDataSet.Tables[0].Rows[0], Detail.ParentRelations[0]);
                    Detail.Rows.Add(Row);
                }
                (DGVVZweck.DataSource as BindingSource)?.ResetBindings(false);
            }
            // Binds last, once the main row and any padded detail rows exist.
            BindKunde();
        }

        /// <summary>
        /// Die Bindungen, die die Geschäftslogik-Konfiguration der Maske herstellte (sie liegt nicht vor): die Personensuche
        /// (Kunde) zeigt und schreibt den Empfänger bzw. Auftraggeber in den Spalten F… des Vorgangs (Person, Kontoinhaber,
        /// Bankverbindung, Anschrift aus den Liefer-Feldern).
        /// </summary>
        private void BindKunde()
        {
            // Without a main row the controls keep their old bindings.
            if (WorkingDataSet.Tables[0].Rows.Count == 0)
                return;
            // One BindingSource serves all the main-row bindings below, so they share the same
            // current row.
            var Main = new BindingSource(WorkingDataSet, WorkingDataSet.Tables[0].TableName);
            // Cleared first because adding a second binding for the same property throws, so
            // calling this method again stays possible.
            Kunde.DataBindings.Clear();
            // A DBNull PersonID_Fremd shows as -1, which is what OnShown tests with PersonID < 1.
            Kunde.DataBindings.Add("PersonID", Main, "PersonID_Fremd", true, DataSourceUpdateMode.OnPropertyChanged, -1);
            // Each key names a Kunde property and each value names a column of the main table.
            // OnPropertyChanged writes every edit straight into the row.
            foreach (var Bound in new Dictionary<string, string> { { "Inhaber", "FKontoInhaber" }, { "IBAN", "FIBAN" }, { "BIC", "FBIC" }, { "BLZ", "FBLZ" },
                { "Kontonummer", "FKonto" }, { "Bank", "FBank" }, { "LieferAnrede", "FAnrede" }, { "LieferTitel", "FTitel" }, { "LieferVorname", "FVorName" },
                { "LieferNachname", "FNachName" }, { "LieferFirma", "FFirma" }, { "LieferZusatz1", "FZusatz1" }, { "LieferZusatz2", "FZusatz2" },
                { "LieferStrasse", "FStrasse" }, { "LieferPLZ", "FPLZ" }, { "LieferOrt", "FOrt" }, { "LieferLand", "FLand" } })
                Kunde.DataBindings.Add(Bound.Key, Main, Bound.Value, true, DataSourceUpdateMode.OnPropertyChanged);
            // Die Kontonummer des eigenen Kontos steht in EKonto; der Betrag eines Schecks ist die Summe seiner Zeilen (Scheckbetrag), die
            // der Druck (Betrag in Worten, OCR-Zeile) aus dem Vorgang liest.
            EKontonummer.DataBindings.Clear();
            // A null EKonto shows as an empty text.
            EKontonummer.DataBindings.Add("Text", Main, "EKonto", true, DataSourceUpdateMode.OnPropertyChanged, string.Empty);
            if (ConfigIdF == "Verrechnungsscheck" || ConfigIdF == "Scheckeinreicher")
            {
                Scheckbetrag.DataBindings.Clear();
                // Only the two check kinds bind Scheckbetrag to Betrag; for other kinds that
                // control keeps whatever bindings it had.
                Scheckbetrag.DataBindings.Add("ValueText", Main, "Betrag", true, DataSourceUpdateMode.OnPropertyChanged);
            }
            // Nachnahme: Nachnahmebetrag und Bemerkung zeigen und schreiben die Zusätze (TZahlungsverkehrVorgangZusaetzeNN) über den Binder.
            if (ConfigIdF == "Nachnahme")
            {
                NNBetrag.DataBindings.Clear();
                // These two bind to DB_Betrag and DB_Bemerkung instead of Main, so they do not
                // follow Main's current row.
                NNBetrag.DataBindings.Add("ValueText", DB_Betrag, "ValueObject", true, DataSourceUpdateMode.OnPropertyChanged);
                Bemerkung.DataBindings.Clear();
                Bemerkung.DataBindings.Add("Text", DB_Bemerkung, "ValueObject", true, DataSourceUpdateMode.OnPropertyChanged, string.Empty);
            }
        }

        /// <summary>
        /// Applies the same info back and fore colours to nine display controls. It is called only
        /// when AssignNew is set.
        /// </summary>
        private void InitializeInfoControls()
        {
            GUIHelpers.SetInputControlInfoStyle(EKontoInhaber, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(ENachName, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(EBLZ, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(EBank, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(EIBAN, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(EBIC, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(EKontonummer, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(Scheckbetrag, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(Stueck, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
        }
    }
}
