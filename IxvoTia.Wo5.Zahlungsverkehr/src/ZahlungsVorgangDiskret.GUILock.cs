/*
 * Locks and unlocks the payment mask's input controls, picks the first control to focus for the
 * current payment type, keeps check-detail tables' totals in the check amount field and starts
 * printing. Setting GUILock restyles every input control through SetGUILock or ReleaseGUILock,
 * stores the flag and then raises GUILockChanged. FocusFirstNeededControl reads that flag, so a
 * locked mask only offers the OK button. The two DataTable column-change handlers recompute totals
 * by summing one column over all rows into Scheckbetrag. Both print paths first bring pending
 * input or form setup into place and then pass ConfigIdF to Print with a target chosen from a
 * config value or the context menu item.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Remoting;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;



namespace IxvoTia.Wo5.Zahlungsverkehr
{
    public sealed partial class ZahlungsVorgangDiskret : Wo5MaskOnlyInputWindow
    {
        /// <summary>
        /// Chooses the control to focus and, for known payment types, sets which control tabbing
        /// ends on. A ConfigIdF that matches no case leaves the focus unchanged, as does a focus
        /// target that cannot take focus.
        /// </summary>
        private void FocusFirstNeededControl(string PageName)
        {
            Control focusControl = null;
            if (!GUILock)
            {
                // The six transfer-like types share one branch that ends tabbing at Datum and
                // starts at Kunde. Scheckeinreicher ends tabbing at Valuta instead.
                switch (this.ConfigIdF)
                {
                    case "SEPA-Überweisung":
                    case "Eigenüberweisung":
                    case "Überweisung":
                    case "SEPA-Eigenüberweisung":
                    case "Verrechnungsscheck":
                    case "Nachnahme":
                        Datum.NextTabControl = OkButtonPrint;
                        if (Kunde.CanFocus)
                            focusControl = Kunde;
                        break;

                    case "Scheckeinreicher":
                        Valuta.NextTabControl = OkButtonPrint;
                        // Once an own account is selected, the user moves on to the purpose grid.
                        // Otherwise the account control must be filled first, and
                        // TabControlTranslator maps it to the control that should actually take
                        // focus.
                        if (EigenesKonto.SelectedIndex > -1)
                        {
                            if (DGVVZweck.CanFocus)
                                focusControl = DGVVZweck;
                        }
                        else if (EigenesKonto.CanFocus)
                        {
                            focusControl = GUIHelpers.TabControlTranslator(EigenesKonto);
                        }
                        break;
                }
            }
            else if (OkButtonPrint.CanFocus)
            {
                focusControl = OkButtonPrint;
            }

            if (focusControl != null)
                focusControl.Focus();
        }

        /// <summary>
        /// Set this lock if you don't allow to change any mask data
        /// </summary>
		[DefaultValue(false),
        Category("KIT.BusinessLogic"),
        Description("Sets and Releases a Lock against Changes of the Mask Data")]
        public bool GUILock
        {
            // The restyling runs before _GUILock is stored, so inside SetGUILock and
            // ReleaseGUILock the property still returns the old value. Assigning the value it
            // already has does nothing and raises no event.
            get { return _GUILock; }
            set
            {
                if (this._GUILock != value)
                {
                    if (value)
                    {
                        SetGUILock();
                    }
                    else
                    {
                        ReleaseGUILock();
                    }
                    _GUILock = value;
                    if (GUILockChanged != null)
                    {
                        GUILockChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// It is raised when the ChangedLock Property changed.
        /// </summary>
        public event EventHandler GUILockChanged;
        

        /// <summary>
        /// Undoes SetGUILock for the same ten inputs, restoring the normal colors and making Kunde
        /// searchable and editable with its edit button. Layout is suspended so the many style
        /// changes lay out once, and the finally block resumes layout even if a call throws.
        /// </summary>
        private void ReleaseGUILock()
        {
            this.SuspendLayout();
            try
            {
                this.Kunde.ShowMode = OKMaskSearch.Mode.search_editable_with_editbutton;
                GUIHelpers.SetInputControlInfoStyle(EigenesKonto, Backcolor1, ContentShortTextColor1, false);
                GUIHelpers.SetInputControlInfoStyle(VZweck1, Backcolor1, ContentShortTextColor1, false);
                GUIHelpers.SetInputControlInfoStyle(VZweck2, Backcolor1, ContentShortTextColor1, false);
                GUIHelpers.SetInputControlInfoStyle(Betrag, Backcolor1, ContentShortTextColor1, false);
                GUIHelpers.SetInputControlInfoStyle(NNBetrag, Backcolor1, ContentShortTextColor1, false);
                GUIHelpers.SetInputControlInfoStyle(Bemerkung, Backcolor1, ContentShortTextColor1, false);
                GUIHelpers.SetInputControlInfoStyle(Datum, Backcolor1, ContentShortTextColor1, false);
                GUIHelpers.SetInputControlInfoStyle(Valuta, Backcolor1, ContentShortTextColor1, false);
                GUIHelpers.SetInputControlInfoStyle(Scheckbetrag, Backcolor1, ContentShortTextColor1, false);
                GUIHelpers.SetInputControlInfoStyle(DGVVZweck, Backcolor1, ContentShortTextColor1, false, false);
            }
            finally
            {

                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Turns the inputs into read-only information fields with the Wo5 info colors, and
        /// switches Kunde to information-only mode. Keep the control list in step with
        /// ReleaseGUILock, or a control would stay locked or unlocked.
        /// </summary>
        private void SetGUILock()
        {
            this.SuspendLayout();
            try
            {
                this.Kunde.ShowMode = OKMaskSearch.Mode.only_Information;
                GUIHelpers.SetInputControlInfoStyle(EigenesKonto, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor, true);
                GUIHelpers.SetInputControlInfoStyle(VZweck1, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor, true);
                GUIHelpers.SetInputControlInfoStyle(VZweck2, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor, true);
                GUIHelpers.SetInputControlInfoStyle(Betrag, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor, true);
                GUIHelpers.SetInputControlInfoStyle(NNBetrag, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor, true);
                GUIHelpers.SetInputControlInfoStyle(Bemerkung, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor, true);
                GUIHelpers.SetInputControlInfoStyle(Datum, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor, true);
                GUIHelpers.SetInputControlInfoStyle(Valuta, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor, true);
                GUIHelpers.SetInputControlInfoStyle(Scheckbetrag, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor, true);
                GUIHelpers.SetInputControlInfoStyle(DGVVZweck, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor, true, false);
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Keeps the Netto column of a check-detail row in step whenever its Brutto or Skonto
        /// changes, then refreshes the total.
        /// </summary>
        private void VerrechnungsScheckDetailChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (e.Column == null)
                return;

            if (e.Row == null)
                return;

            var t = e.Column.Table; 
            var br = DataColumnParser.FindColumn("Brutto", t);
            var sk = DataColumnParser.FindColumn("Skonto", t);

            // isSk is only tested when the changed column is not Brutto, so at most one of the two
            // flags is true. A change to any other column skips the recalculation.
            bool isBr = string.Equals(e.Column.ColumnName, br.ColumnName);
            bool isSk = !isBr && string.Equals(e.Column.ColumnName, sk.ColumnName);

            if (isBr | isSk)
            {
                // The changed column is read from e.ProposedValue and the other column from the
                // row, so the calculation always uses the incoming value for the edited field.
                var BruttoValue = isBr ? e.ProposedValue : e.Row[br];
                var SkontoValue = isSk ? e.ProposedValue : e.Row[sk];
                DataColumn cN = DataColumnParser.FindColumn("Netto", t);
                decimal nettoValue = ZAHelpers.CalculateNetto(BruttoValue, SkontoValue);
                // A computed netto of 0 is stored as DBNull, which leaves the Netto cell empty
                // rather than showing a zero.
                if (nettoValue != 0)
                {
                    e.Row[cN] = nettoValue;
                }
                else
                {
                    e.Row[cN] = System.DBNull.Value;
                }
                RefreshVerrechnungsScheckDetailSum(t);
                this.Refresh();
            }


        }

        /// <summary>
        /// Select() with no filter returns all current rows. The sum of their Netto values starts
        /// from 0m and becomes the check amount text.
        /// </summary>
        private void RefreshVerrechnungsScheckDetailSum(DataTable t)
        {
            var rows = t.Select();
            Scheckbetrag.ValueText = Calculations.AddPositions(0m, DataColumnParser.FindColumn("Netto", t), rows);

        }

        /// <summary>
        /// Unlike the Verrechnungsscheck handler, this one recomputes the total on a change to any
        /// column, not just the amount columns.
        /// </summary>
        private void CalculateScheckeinreicherGesamt(object sender, DataColumnChangeEventArgs e)
        {
            if (e.Column == null)
                return;

            if (e.Row == null)
                return;

            var t = e.Column.Table;
            RefreshScheckeinreicherDetailSum(t);
            this.Refresh();
        }

        /// <summary>
        /// The Scheckeinreicher total sums Brutto, not Netto, over all current rows.
        /// </summary>
        private void RefreshScheckeinreicherDetailSum(DataTable t)
        {
            var rows = t.Select();
            Scheckbetrag.ValueText = Calculations.AddPositions(0m, DataColumnParser.FindColumn("Brutto", t), rows);
        }

        /// <summary>
        /// Fordert remote Teil zum drucken auf.
        /// </summary>
        /// <returns></returns>
        protected override KitPrintJobResult InvokeRemotePrinting(bool performPrint = true, Dictionary<string, object> extraParams = null)
        {
            // For a serial call, the configuration is taken from the description of the
            // ZahlungsverkehrTyp value, and that value then decides the print target below.
            if (this.SerialCallTyp != ZahlungsverkehrTyp.None)
            {
                base.configIdP = EnumProperties<ZahlungsverkehrTyp>.GetDescription(this.SerialCallTyp);
            }

            // OnLoad is called directly so that the form's load-time setup runs before printing,
            // without the window being shown.
            this.OnLoad(EventArgs.Empty);

            PrintJob.Targets Target;
            // Only the exact value "Print" sends output to the printer. Any other value, including
            // null, produces a PDF export.
            if(base.ConfigIdP == "Print")
            {
                Target = PrintJob.Targets.Printer;
            }
            else
            {
                Target = PrintJob.Targets.PdfExport;
            }

            return this.Print(PrintOwner, this.ConfigIdF, Target, PrintJob.Types.Card, performPrint);
        }

        protected override void CmdPrint_Execute(object sender, EventArgs e)
        {
            // Calls from the toolbar print to the printer. A context menu item carries its
            // CallType_PrintSend value in Tag, and the cast fails if Tag holds another type.
            var callType = Wo5MainWindow.CallType_PrintSend.Print_Main_Distinct;
            if (sender is KryptonContextMenuItem)
                callType = (Wo5MainWindow.CallType_PrintSend)((KryptonContextMenuItem)sender).Tag;

            // Die laufenden Eingaben (Betrag, eigenes Konto) gehen wie beim Schließen mit OK in den Arbeits-DataSet: der Druck
            // und das Speichern nach dem Druck lesen sie dort.
            Validate();
            // When there is no binding source, the edit-commit step is skipped.
            MainSource?.EndEdit();

            switch (callType)
            {
                case Wo5MainWindow.CallType_PrintSend.Print_Main_Distinct:    // Drucker mit Anzahl
                    this.Print(this.PrintOwner, this.ConfigIdF, IxvoTia.OfficeKit.Printing.PrintJob.Targets.Printer, IxvoTia.OfficeKit.Printing.PrintJob.Types.Card);
                    break;

                case Wo5MainWindow.CallType_PrintSend.Print_Main_DistinctAsPDF:    // RG-PDF
                    this.Print(this.PrintOwner, this.ConfigIdF, IxvoTia.OfficeKit.Printing.PrintJob.Targets.PDF, IxvoTia.OfficeKit.Printing.PrintJob.Types.Card);
                    break;

                // Every call type other than the two handled ones only shows a message, and
                // nothing is printed.
                default:
                    {
                        System.Windows.Forms.MessageBox.Show("Dieser Drucktyp wird nicht unterstützt.");
                        break;
                    }
            }
        }

        /// <summary>
        /// Passes straight through to the base implementation without adding any behavior.
        /// </summary>
        protected override KitPrintJobResult Print(string PrintOwner, string DisplayName)
        {
            return base.Print(PrintOwner, DisplayName);
        }
    }
}
