/*
 * Runs the counting-protocol form of a cash report. On load it adds a computed value column to the
 * count table, binds a sorted view of the current report's rows to the grid, and leaves only the
 * count column editable. Every column change in the table queues a recalculation, and a ticket
 * makes sure only the latest queued request runs. The recalculation sums the counted values,
 * derives the difference to the cash-book target, renders the RTF summaries and then fills the
 * day-closing page. Printing is refused while a difference remains or the cash book has errors;
 * otherwise it passes the form's totals to the print job inside a session lock.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Remoting;
using IxvoTia.OfficeKit.Remoting.PluginInterfaceImplementations;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;

namespace IxvoTia.Wo5.Buchhaltung
{
    public partial class Zaehlprotokoll : KitModelessWindow
    {
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The computed column multiplies the parent payment type's per-unit value by the
            // count, so a unit value of 0.50 with a count of 12 gives 6.00. The Contains check
            // keeps a second load from adding a column with the same name.
            ZaehlProtTable = DS.Tables["TZaehlprotokoll"];
            colZaehlAnzahl = DataColumnParser.FindColumn("Anzahl", ZaehlProtTable);
            if (!ZaehlProtTable.Columns.Contains("_vcy2_Wert"))
            {
                ZaehlProtTable.Columns.Add(new DataColumn("_vcy2_Wert", typeof(decimal),
                    "parent(TZaehlprotokoll_TKassenBuchZaehlprotokollZahlungsmittel_FixedChoice).[_vcy2_Wert_EURO]*[" + colZaehlAnzahl.ColumnName + "]"));
            }

            // This binding source follows the relation from the report in BS, so the grid only
            // sees counting rows of the current report.
            OKBindingSource localBS = new OKBindingSource();
            localBS.DataMember = "TKassenbericht_TZaehlprotokoll";
            localBS.DataSource = BS;
            DataView TZPView = DataTableInBindingSourceTools.GetAttachedDataView(localBS);
            // When an underlying DataView can be reached it is sorted directly; otherwise the sort
            // goes through the binding source. Either way the rows are ordered by payment type.
            if (TZPView != null)
            {
                TZPView.Sort = "[Zahlungsmittel_FixedChoiceID]";
            }
            else
            {
                localBS.Sort = "[Zahlungsmittel_FixedChoiceID]";
            }
            DGVZaehlprotokoll.DataSource = localBS;
            // The handler is attached to the shared table, not to the grid, so edits made through
            // any binding raise a recalculation.
            ZaehlProtTable.ColumnChanged += ZaehlProtTable_ColumnChanged;
            foreach (DataGridViewColumn Col in DGVZaehlprotokoll.Columns)
            {
                // Only the count column stays editable; values and payment types are read-only.
                if (Col.DataPropertyName != colZaehlAnzahl.ColumnName)
                {
                    Col.ReadOnly = true;
                }
            }
            DGVZaehlprotokoll.DoOfficeKitColumnBinding();
            // Restores a saved grid layout if one exists.
            if (KBMemento.ZaehlProtGrid != null)
            {
                DGVZaehlprotokoll.SetState(KBMemento.ZaehlProtGrid);
            }
            DGVZaehlprotokoll.CellValidating += DGVZaehlprotokoll_CellValidating;
            dtInit.Date = InitDatum;
            InitGUI(null, false);
        }

        private void DGVZaehlprotokoll_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Validation applies only to real cells of the count column; header cells have a
            // negative index and are skipped.
            if (e.ColumnIndex >= 0 && e.RowIndex >= 0 &&
                DGVZaehlprotokoll.Columns[e.ColumnIndex].DataPropertyName == colZaehlAnzahl.ColumnName)
            {
                // Accepted: integers of zero or more, an empty string and DBNull, so a cell can be
                // cleared. Rejected: negative numbers, text such as "abc" or "1.5" that does not
                // parse as an int, and any other value type.
                if (e.FormattedValue is int i)
                {
                    e.Cancel = i < 0;
                }
                else if (e.FormattedValue is string s)
                {
                    if (int.TryParse(s, out int i2))
                    {
                        e.Cancel = i2 < 0;
                    }
                    else
                    {
                        e.Cancel = !string.IsNullOrEmpty(s);
                    }
                }
                else if (e.FormattedValue is DBNull)
                {
                    e.Cancel = false;
                }
                else
                {
                    e.Cancel = true;
                }
                if (e.Cancel)
                {
                    MessageBox.Show("Der Wert muss eine positive ganze Zahl sein!", "Zählprotokoll", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        private void ZaehlProtTable_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            // The handler stays attached to the table after the form is disposed, so changes made
            // then return here without touching controls.
            if (IsDisposed)
            {
                return;
            }
            InvokeCalculateSum();
        }

        /// <summary>
        /// Runs the calculation at once. The new ticket also invalidates any call still queued by
        /// InvokeCalculateSum, because that call's ticket no longer matches.
        /// </summary>
        private void CalculateSum()
        {
            lock (CalcSyncRoot)
            {
                CalcInvokeTicket = new object();
                CalculateSumImpl(CalcInvokeTicket);
            }
        }
        private void InvokeCalculateSum()
        {
            // With a window handle the work is queued on the UI thread. Each call replaces the
            // ticket, so if five rows change in a row, five calls are queued but only the last one
            // passes the ticket check. Without a handle the work runs at once. The lock is
            // re-entrant, so calling CalculateSum while holding it is allowed.
            lock (CalcSyncRoot)
            {
                if (IsHandleCreated)
                {
                    CalcInvokeTicket = new object();
                    BeginInvoke(new ParameterizedThreadStart(CalculateSumImpl), CalcInvokeTicket);
                }
                else
                {
                    CalculateSum();
                }
            }
        }
        private void CalculateSumImpl(object Ticket)
        {
            // The lock only guards the ticket comparison; the calculation itself runs outside it.
            lock (CalcSyncRoot)
            {
                if (Ticket != CalcInvokeTicket)
                {
                    return;
                }
            }
            // Commits a pending cell edit and binding edit first, so the count being typed is
            // already in the table when Compute runs.
            DGVZaehlprotokoll.EndEdit();
            ((OKBindingSource)DGVZaehlprotokoll.DataSource).EndEdit();
            // The filter limits the sum to rows of the report that is current in BS.
            string filterManipulator = string.Format("[KassenberichtID]={0}", ((DataRowView)BS.Current).Row["KassenberichtID"]);
            fbSumme.ValueText = ZaehlProtTable.Compute("Sum([_vcy2_Wert])", filterManipulator);
            // Compute returns DBNull when no row matches or all values are null. In that case the
            // sum is set to zero.
            if (!(fbSumme.ValueText is decimal))
            {
                fbSumme.ValueText = decimal.Zero;
            }
            // Because the sum was forced to a decimal just above, the first branch applies
            // whenever the target is a decimal: a counted 480.00 against a target of 500.00 gives
            // -20.00. The difference stays null only if the target is not a decimal.
            fbKassendifferenz.ValueText = fbSumme.ValueText is decimal d1 && fbKassenbuchSoll.ValueText is decimal d2
                ? d1 - d2 : fbKassenbuchSoll.ValueText is decimal d3
                    ? -d3 : (object?)null;
            // A non-zero difference is highlighted; otherwise the control's normal background
            // colour is used.
            fbKassendifferenz.BackColor = fbKassendifferenz.ValueText is decimal d4 && d4 != decimal.Zero ?
                Color.LightCyan : fbKassendifferenz.StateCommon.Back.Color1;

            // sB is shared with BindPage3. Its text is copied into the RTF box before BindPage3
            // clears it again.
            sB.Length = 0;
            IDH.StartDoc(sB, _Size.pt11, RtfZaehlprotokoll.Font.Name.ToString());

            // A zero count with a non-zero difference means nothing has been counted yet. The
            // blank paragraphs and tab place a prompt to count in place of the comparison.
            if (fbSumme.ValueText is decimal d5 && d5 == decimal.Zero &&
                fbKassendifferenz.ValueText is decimal d6 && d6 != decimal.Zero)
            {
                IDH.AddParagraph(sB, EmptyRendering.Normal);
                IDH.AddParagraph(sB, EmptyRendering.Normal);
                IDH.AddParagraph(sB, EmptyRendering.Normal);
                IDH.AddParagraph(sB, EmptyRendering.Normal);
                IDH.AddParagraph(sB, EmptyRendering.Normal);
                IDH.AddParagraph(sB, EmptyRendering.Normal);
                IDH.AddParagraph(sB, EmptyRendering.Normal);
                IDH.Tab(sB, 1);

                IDH.AddParagraph(sB, "Bitte Kasse zählen", FontStyle.Regular, _Color.Red);
            }
            else
            {
                IDH.AddParagraph(sB, "Summen Abgleich", FontStyle.Regular, _Color.Red);
                IDH.AddSingleText(sB, "Kassenbuch:", FontStyle.Regular, _Color.Black);
                IDH.Tab(sB, 2);
                IDH.AddParagraph(sB, fbKassenbuchSoll.Text, FontStyle.Regular, _Color.Black);
                IDH.AddSingleText(sB, "Zählprotokoll:", FontStyle.Regular, _Color.Black);
                IDH.Tab(sB, 2);
                IDH.AddParagraph(sB, fbSumme.Text, FontStyle.Regular, _Color.Black);
                IDH.AddParagraph(sB, " ");
                IDH.AddParagraph(sB, EmptyRendering.Normal);
                IDH.AddParagraph(sB, "--------------------------------------------------");
                IDH.AddParagraph(sB, EmptyRendering.Normal);

                // A positive difference (more counted than booked) is shown as a surplus in green,
                // a negative one as a shortfall in red.
                if (fbKassendifferenz.ValueText is decimal d7 && d7 != decimal.Zero)
                {
                    IDH.AddParagraph(sB, "Differenz", FontStyle.Regular, _Color.Red);
                    if (d7 > decimal.Zero)
                    {
                        IDH.AddSingleText(sB, "Überschuss:", FontStyle.Regular, _Color.Black);
                        IDH.Tab(sB, 2);
                        IDH.AddParagraph(sB, fbKassendifferenz.Text, FontStyle.Regular, _Color.Green);
                    }
                    else
                    {
                        IDH.AddSingleText(sB, "Fehlbetrag:", FontStyle.Regular, _Color.Black);
                        IDH.Tab(sB, 2);
                        IDH.AddParagraph(sB, fbKassendifferenz.Text, FontStyle.Regular, _Color.Red);
                    }
                    IDH.AddParagraph(sB, EmptyRendering.Normal);
                    IDH.AddParagraph(sB, EmptyRendering.Normal);
                    IDH.AddParagraph(sB, EmptyRendering.Normal);
                    IDH.Tab(sB, 1);
                    IDH.AddSingleText(sB, "Bitte Kasse ausgleichen!", FontStyle.Regular, _Color.Red);
                }
                else
                {
                    IDH.AddSingleText(sB, "Kasse ausgeglichen", FontStyle.Regular, _Color.Green);
                }
            }

            IDH.EndDoc(sB);
            RtfZaehlprotokoll.Rtf = sB.ToString();
            // The day-closing page depends on the counted sum, so it is rebuilt after every
            // recalculation.
            this.BindPage3();
        }

        private void BindPage3()
        {
            fbBank2Kasse.ValueText = CurrentData.BANK_Ein;
            fbKasse2Bank.ValueText = CurrentData.BANK_Aus;
            fbPrivat2Kasse.ValueText = CurrentData.PRIVAT_Ein;
            fbKasse2Privat.ValueText = CurrentData.PRIVAT_Aus;
            fbBar2Kasse.ValueText = CurrentData.BAR_Ein;
            fbKasse2Bar.ValueText = CurrentData.BAR_Aus;
            fbSumBetrieblAusgaben.ValueText = CurrentData.MANUELL_Aus;
            fbKassenbestandKassenbuch.ValueText = CurrentData.Endstand;
            // The counted sum becomes the closing cash balance.
            fbKassenendbestand.ValueText = fbSumme.ValueText;
            fbKassenanfangsbestand.ValueText = CurrentData.Anfangsstand;
            // A missing closing balance counts as zero. The opening balance is unboxed directly,
            // so it must be a decimal here. Example: closing 650.00, opening 500.00 gives 150.00.
            fbTagesdifferenz.ValueText = (fbKassenendbestand.ValueText is decimal d1 ?
                d1 : decimal.Zero) - ((decimal)fbKassenanfangsbestand.ValueText);
            // Deposits are taken out of the daily difference: 150.00 minus 30.00 in deposits gives
            // 120.00 in cash takings.
            fbBarEinnahmen.ValueText = (decimal)fbTagesdifferenz.ValueText - CurrentData.KassenEinlagen;

            sB.Length = 0;
            // The upper RTF block shows the counted sum, the opening balance and their difference.
            IDH.StartDoc(sB, _Size.pt11, RtfTagesabschlussOben.Font.Name.ToString());
            IDH.AddParagraph(sB, "Kasse", FontStyle.Regular, _Color.Red);
            IDH.AddSingleText(sB, "Zählprotokoll:", FontStyle.Regular);
            IDH.Tab(sB, 2);
            IDH.AddParagraph(sB, fbSumme.Text, FontStyle.Regular, _Color.Green);
            IDH.AddSingleText(sB, "Anfangsbestand:", FontStyle.Regular);
            IDH.Tab(sB, 1);
            IDH.AddParagraph(sB, fbKassenanfangsbestand.Text, FontStyle.Regular, _Color.Red);
            IDH.AddSingleText(sB, "Zwischensumme:", FontStyle.Regular);
            IDH.Tab(sB, 1);
            IDH.AddParagraph(sB, fbTagesdifferenz.Text, FontStyle.Regular);
            IDH.AddParagraph(sB, EmptyRendering.Normal);
            IDH.AddSingleText(sB, "Ausgaben", FontStyle.Regular, _Color.Red);
            IDH.EndDoc(sB);
            RtfTagesabschlussOben.Rtf = sB.ToString();

            sB.Length = 0;
            // The lower RTF block shows the total of business expenses and the cash takings.
            IDH.StartDoc(sB, _Size.pt11, RtfTagesabschlussUnten.Font.Name.ToString());
            IDH.AddSingleText(sB, "Summe:", FontStyle.Regular);
            IDH.Tab(sB, 2);
            IDH.AddParagraph(sB, fbSumBetrieblAusgaben.Text, FontStyle.Regular, _Color.Green);
            IDH.AddParagraph(sB, EmptyRendering.Normal);
            IDH.AddParagraph(sB, "Abschluss", FontStyle.Regular, _Color.Red);
            IDH.AddSingleText(sB, "Bar Einnahmen", FontStyle.Regular);
            IDH.Tab(sB, 2);
            IDH.AddParagraph(sB, fbBarEinnahmen.Text, FontStyle.Regular);
            IDH.EndDoc(sB);
            RtfTagesabschlussUnten.Rtf = sB.ToString();
            this.IsInitializedPage3 = true;
        }

        private void cmdPrint_Execute(object sender, EventArgs e)
        {
            // Printing is refused while counted and booked totals differ. A null difference does
            // not block. If the day-closing page is open, the user is switched to the counting
            // page to settle the difference.
            if (fbKassendifferenz.ValueText is decimal d && d != decimal.Zero)
            {
                MessageBox.Show("Das Kasse (Zählprotokoll <> Kasse) muss ausgeglichen werden, bevor gedruckt werden kann!",
                    "Kasse ausgleichen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                if (OKNavigatorContent.Visible &&
                    OKNavigatorContent.SelectedPage == PageTagesabschluss)
                {
                    OKNavigatorContent.SelectedPage = PageZaehlprotokoll;
                }
                return;
            }
            // The cash book must also be free of errors up to the report date.
            if (!this.IsKassbuchCorrect(InitDatum))
            {
                return;
            }
            FastSerializableDataSet Data = CreatePrintDataSet();
            Local_CallType_Print CT = Local_CallType_Print.Print_Zaehlprotokoll;
            // A context-menu item carries its print type in its Tag. Any other sender prints the
            // counting protocol to the printer.
            if (sender is KryptonContextMenuItem kcmi)
            {
                CT = (Local_CallType_Print)kcmi.Tag;
            }
            string PAIdzr = string.Empty, TNamezr = string.Empty;
            // The first switch picks the print adapter ID and title, and the second picks printer
            // or PDF. Any value not listed in both throws.
            switch (CT)
            {
                case Local_CallType_Print.Print_Zaehlprotokoll:
                case Local_CallType_Print.Print_Zaehlprotokoll_AsPDF:
                    PAIdzr = "Buchhaltung.Zaehlprotokoll";
                    TNamezr = "Zählprotokoll";
                    break;
                case Local_CallType_Print.Print_Tagesbericht:
                case Local_CallType_Print.Print_Tagesbericht_AsPDF:
                    PAIdzr = "Buchhaltung.Kassenbericht";
                    TNamezr = "Kassenbericht";
                    break;
                default:
                    throw new NotImplementedException("Diese Druck-Ausgabe wird nicht unterstützt.");
            }
            PrintJob.Targets Trgt = default(PrintJob.Targets);
            switch (CT)
            {
                case Local_CallType_Print.Print_Zaehlprotokoll:
                case Local_CallType_Print.Print_Tagesbericht:
                    Trgt = PrintJob.Targets.Printer;
                    break;
                case Local_CallType_Print.Print_Zaehlprotokoll_AsPDF:
                case Local_CallType_Print.Print_Tagesbericht_AsPDF:
                    Trgt = PrintJob.Targets.PDF;
                    break;
                default:
                    throw new NotImplementedException("Diese Druck-Ausgabe wird nicht unterstützt.");
            }
            // HandlePrintJob is passed as the callback that does the actual printing.
            PrintHandling.PrintList(Handle, PAIdzr, TNamezr, Trgt, PrintJob.Types.List, Data, HandlePrintJob);
        }

        private bool IsKassbuchCorrect(DateTime KassenberichtDatum)
        {
            // CI is a zero-based row index and is shown plus one. Row 4 with number 17 reads "In
            // Kassenbuchzeile 5 mit der lfd. Nr. <17>", then a line break, "liegt ein Fehler
            // vor:", a line break and the detail text.
            bool Result = Owner.AreKassenbuchEntriesCorrectUntil(KassenberichtDatum, out int CI, out string locID, out string resultString);
            if (!Result)
            {
                resultString = string.Format(
                    "In Kassenbuchzeile {1} {2}{0} liegt ein Fehler vor:{0}{3}",
                    Environment.NewLine, CI + 1, string.IsNullOrEmpty(locID) ? string.Empty : "mit der lfd. Nr. <" + locID + ">", resultString);
                MessageBox.Show(resultString, "offenes Laden-Kassenbuch korrigieren", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            return Result;
        }

        private KitPrintJobResult HandlePrintJob(IPrintAdapter PA, PrintJob PJ, bool PerformPrint, PrintJob.Targets extra = PrintJob.Targets.None)
        {
            // Keyboard and mouse input is blocked while the job runs. The finally block restores
            // it in reverse order, also when the job throws.
            SupressKeys();
            SupressClicks();
            try
            {
                return PrintHandling.HandlePrintJob(PA, PJ, PerformPrint, PerformPrintJob);
            }
            finally
            {
                AllowClicks();
                AllowKeys();
            }
        }

        private KitPrintJobResult PerformPrintJob(IPrintAdapter PA, PrintJob PJ, FastSerializableDataSet Data)
        {
            // The form's computed totals go to the print job as nullable decimals under fixed
            // keys, together with data about the own company.
            var dicSpezial = new Dictionary<string, object?>();
            dicSpezial.Add("ZaehlProtokollSumme", StaticHelper.GetNullable(typeof(decimal), fbSumme.ValueText));
            dicSpezial.Add("KassenbuchSoll", StaticHelper.GetNullable(typeof(decimal), fbKassenbuchSoll.ValueText));
            dicSpezial.Add("Kassendifferenz", StaticHelper.GetNullable(typeof(decimal), fbKassendifferenz.ValueText));
            dicSpezial.Add("Kassenanfangsbestand", StaticHelper.GetNullable(typeof(decimal), fbKassenanfangsbestand.ValueText));
            dicSpezial.Add("Tagesdifferenz", StaticHelper.GetNullable(typeof(decimal), fbTagesdifferenz.ValueText));
            dicSpezial.Add("SummeBetrieblicheAusgaben", StaticHelper.GetNullable(typeof(decimal), fbSumBetrieblAusgaben.ValueText));
            dicSpezial.Add("BankZuKasse", StaticHelper.GetNullable(typeof(decimal), fbBank2Kasse.ValueText));
            dicSpezial.Add("KasseZuBank", StaticHelper.GetNullable(typeof(decimal), fbKasse2Bank.ValueText));
            dicSpezial.Add("PrivatZuKasse", StaticHelper.GetNullable(typeof(decimal), fbPrivat2Kasse.ValueText));
            dicSpezial.Add("KasseZuPrivat", StaticHelper.GetNullable(typeof(decimal), fbKasse2Privat.ValueText));
            dicSpezial.Add("BarZuKasse", StaticHelper.GetNullable(typeof(decimal), fbBar2Kasse.ValueText));
            dicSpezial.Add("KasseZuBar", StaticHelper.GetNullable(typeof(decimal), fbKasse2Bar.ValueText));
            dicSpezial.Add("BarEinnahmen", StaticHelper.GetNullable(typeof(decimal), fbBarEinnahmen.ValueText));
            PJ.ExtraSettings["Dokument.Spezialdaten"] = dicSpezial;
            PrintJobPersonEigenFremdHandling.AddEigenDatenDic2PrintJob(EigenID, EigenHistID, PJ, Settings);
            PJ.PrintAsList = false;
            // The result stays UserAborted if the session lock does not allow printing.
            KitPrintJobResult Result = KitPrintJobResult.UserAborted;
            using (LockAndSaveSession Lock = new LockAndSaveSession(this, Data, PJ.OutputTarget == PrintJob.Targets.Preview))
            {
                // Because && binds tighter than ||, a preview always prints. Otherwise the session
                // is saved only when it needs persisting, the save must succeed, and printing must
                // also be allowed. SaveBeforePrint is never called for a preview.
                if (Lock.IsPreview || (!Lock.NeedsPersisting || Lock.SaveBeforePrint()) && Lock.IsAllowed2PrintDocument)
                {
                    Result = PrintHandling.PerformPrintJob(PA, PJ, Data, SendEmail);
                }
                else
                {
                    MessageBox.Show(Lock.ErrorMessage, "Kassenbericht-Druck", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            return Result;
        }

        private void SendEmail(Dictionary<string, byte[]> data)
        {
            // Passed to the print handler as the e-mail callback; it throws NotSupportedException
            // whenever it is invoked.
            throw new NotSupportedException("E-Mail-Versand wird derzeit nicht unterstützt!");
        }
    }
}
