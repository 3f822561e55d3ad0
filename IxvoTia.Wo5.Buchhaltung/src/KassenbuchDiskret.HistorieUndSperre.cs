/*
 * Handles the history toggle and the lock button of the cash book window, and provides lock state,
 * numbering and amount checks and the attached-file folder path for other classes. Switching
 * history changes the detail view's row filter and grid layout, then uses a row-collection handler
 * that re-posts itself to the GUI thread until the grid's row counts match the view, and then puts
 * the cursor back on the row that was current before. Locking only sets the lock date and a flag
 * here; the lock takes effect on close, and KBSH is released in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows.Forms;

using System.Diagnostics;

using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Remoting;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.Wo5.Buchhaltung.AttachedFile;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Buchhaltung;
using System.Text.RegularExpressions;

namespace IxvoTia.Wo5.Buchhaltung
{
      public sealed partial class KassenbuchDiskret : Wo5MaskOnlyInputWindow
      {
            private void BtnHistorie_Click(object sender, EventArgs e)
            {
                  // A new or uncommitted row is committed first, so that the DataRow captured
                  // below is a real row the handler can find again after the filter change.
                  if (DGVPositionen.CurrentCellAddress.Y == DGVPositionen.NewRowIndex || DGVPositionen.IsCurrentRowDirty)
                  {
                        // The second EndEdit runs only if the first one left the row dirty, for
                        // example when only the row, not a cell, was in edit.
                        if (DGVPositionen.IsCurrentCellInEditMode)
                              DGVPositionen.EndEdit();
                        if (DGVPositionen.IsCurrentRowDirty)
                              DGVPositionen.EndEdit();
                  }

                  // Column index and row are captured here and read later by the handler closure,
                  // possibly long after this method returns.
                  int colIndex = DGVPositionen.CurrentCellAddress.X;
                  DataRow row = DGVPositionen.DataSource.GetDataRow(DGVPositionen.CurrentCellAddress.Y);
                  // The lower panel of the split container is shown only while history is on.
                  OkSplitContainer_MasterDetail.Panel2Collapsed = !BtnHistorie.Checked;
                  DataView DetailDV = DGVPositionen.DataSource.GetAttachedDataView();

                  // Tries is shared by all later calls of the handler and limits the number of
                  // posts to 200, so the handler cannot keep re-posting forever if the counts
                  // never settle.
                  int Tries;
                  System.ComponentModel.CollectionChangeEventHandler setCurrRow = null;
                  // done stays false until the filter and layout changes below are finished; row
                  // changes fired while it is false are never treated as final and only lead to
                  // further posts.
                  bool done = false;
                  try
                  {
                        Tries = 200;
                        setCurrRow = new System.ComponentModel.CollectionChangeEventHandler((s, ea) =>
                        {
                              // Once the form is disposing or disposed, the handler only unhooks
                              // itself.
                              if (this.IsDisposed || this.Disposing)
                              {
                                    // Event entkoppeln, falls wir im richtigen Thread sind...
                                    if (DGVPositionen != null && DGVPositionen.Rows != null)
                                          DGVPositionen.Rows.CollectionChanged -= setCurrRow;
                              }
                              else if (DGVPositionen == null || DGVPositionen.DataSource == null)
                              {
                                    // nichts tun, nur warten ...
                              }
                              else
                              {
                                    // Stability test: the view count, the grid row count and the
                                    // visible row count, each without the new-row placeholder,
                                    // must all agree. For example, 12 view rows with a placeholder
                                    // need RowCount 13 and 13 visible rows.
                                    DataView DV = DGVPositionen.DataSource.GetAttachedDataView();
                                    int c_DV = DV.Count;
                                    int c_NI = DGVPositionen.NewRowIndex >= 0 ? 1 : 0;
                                    int c_DGV = DGVPositionen.RowCount - c_NI;
                                    int c_DGV_V = DGVPositionen.Rows.GetRowCount(DataGridViewElementStates.Visible) - c_NI;

                                    // Only a call posted with the newest ticket positions the
                                    // cursor. Direct events from the row collection, and posts
                                    // replaced by a newer ticket, fall into the early return.
                                    if (done && c_DV == c_DGV && c_DGV == c_DGV_V)
                                    {
                                          // num rows are stable, pos is found, individually restore cursor...
                                          if (!Object.ReferenceEquals(s, currentTicket))
                                          {
                                                // Tabellenupdates werden zuviele registriert
                                                return;
                                          }

                                          // ix stays -1 if the saved row is not in the new view,
                                          // for example because it is filtered out; the cursor
                                          // then goes to the first row.
                                          int ix = -1;
                                          for (int n = 0; n < DV.Count; n++)
                                          {
                                                if (Object.ReferenceEquals(DetailDV[n].Row, row))
                                                {                                     // alte Zeile ist wiedergefunden
                                                      ix = n;
                                                      break;                                  // -> Abbruch
                                                }
                                          }

                                          // If the saved column is hidden in the new layout, the
                                          // next visible column is taken, else the first visible
                                          // one; -1 is clamped to column 0 on the next assignment.
                                          DataGridViewColumn col = DGVPositionen.Columns[Math.Max(0, colIndex)];
                                          if (col == null || !col.Visible)
                                          {
                                                col = DGVPositionen.Columns.GetNextColumn(col, DataGridViewElementStates.Visible, DataGridViewElementStates.None);
                                                if (col == null)
                                                      col = DGVPositionen.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
                                                colIndex = col == null ? -1 : col.Index;
                                          }
                                          try
                                          {
                                                // Setting CurrentCell can throw while the grid is
                                                // still changing, so a failure is only traced and
                                                // the handler still unhooks itself below.
                                                DGVPositionen.CurrentCell = DGVPositionen[Math.Max(0, colIndex), Math.Max(0, ix)];
                                          }
                                          catch (Exception exx)
                                          {
                                                Trace.TraceError("ButtonHistorie_Click.setCurrRow(): {0}", ErrorHandler.GetDebugInfo(exx));
                                          }

                                          // Event entkoppeln, falls wir im richtigen Thread sind...
                                          DGVPositionen.Rows.CollectionChanged -= setCurrRow;
                                    }
                                    else if (Tries-- > 0)
                                    {
                                          // Each retry gets a new ticket as sender and cleans up
                                          // the previous one, so only the latest pending post can
                                          // pass the ticket check.
                                          var ticket = new OfficeKit.Remoting.Helpers.InvokeTicket();
                                          if (currentTicket != null)
                                                currentTicket.CleanUp();
                                          currentTicket = ticket;
                                          // in den GUI-Thread wechseln...
                                          BeginInvoke(setCurrRow, ticket, ea);
                                    }
                              }
                        });

                        // Ereignis aktivieren, falls wir im GUI-Thread sind
                        if (!IsRemote)
                              DGVPositionen.Rows.CollectionChanged += setCurrRow;

                        // The column for the number of edits may not exist in this grid, so every
                        // use checks for null.
                        DataGridViewColumn colKBD_numEditsAll = DGVPositionen.Columns[KBD_numEditsAll.ColumnName];

                        if (BtnHistorie.Checked)
                        {
                              // The state saved here is brought back by GetStoredState when
                              // history is switched off again.
                              if (!DGVPositionen.ReadOnly)
                                    // Zustand rettten
                                    this.SaveState();

                              // In history mode the view shows history rows; the grid is locked
                              // and uses full-row selection, so the rows can only be looked at.
                              DetailDV.RowFilter = KassenbuchDetailHelper.GetHistoryRowFilter(true);

                              if (colKBD_numEditsAll != null)
                              {
                                    colKBD_numEditsAll.Visible = true;
                                    // Lock icon, receipt icon and edit-count column are moved to
                                    // the first three display positions.
                                    this.SperrungPic.DisplayIndex = 0;
                                    this.BelegPic.DisplayIndex = 1;
                                    colKBD_numEditsAll.DisplayIndex = 2;
                              }

                              this.SetGUISperrung(true);
                              this.DGVPositionen.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

                              // SetHistoryDataSource is optional and is called only when something
                              // has been assigned to it.
                              if (SetHistoryDataSource != null)
                                    SetHistoryDataSource();
                        }
                        else
                        {
                              // Back in normal mode the filter hides the history rows and the
                              // edit-count column is hidden again.
                              DetailDV.RowFilter = KassenbuchDetailHelper.GetHistoryRowFilter(false);

                              if (colKBD_numEditsAll != null)
                              {
                                    colKBD_numEditsAll.Visible = false;
                                    this.SperrungPic.DisplayIndex = 0;
                              }

                              this.SetGUISperrung(null);
                              this.DGVPositionen.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;

                              // The history grid's data source is cleaned up, since the history
                              // grid is not shown outside history mode.
                              this.CleanUpDataSource(DGVHistorie);

                              if (!DGVPositionen.ReadOnly)
                              {
                                    // Painting and layout are suspended during the rebind so the
                                    // grid is not drawn in between states.
                                    DGVPositionen.SuspendPaint();
                                    DGVPositionen.SuspendLayout();
                                    try
                                    {
                                          // Errors from the rebind are ignored; the finally block
                                          // still restores the saved state and resumes layout and
                                          // painting in every case.
                                          DGVPositionen.DataSource.ResetBindings(true);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    finally
                                    {
                                          this.GetStoredState();
                                          DGVPositionen.ResumeLayout(true);
                                          DGVPositionen.ResumePaint();
                                    }
                              }
                        }
                  }
                  finally
                  {
                        // The handler may only position the cursor after this point, once the
                        // filter and the layout are final.
                        done = true;
                  }
            }

            /// <summary>
            /// Unterbinden, daß ein Kassenbuch beschrieben wird, in dem nur endverarbeitete Belege angekreuzt sind.
            /// </summary>
            private void BtnKassenbuchSperren_Click(object sender, System.EventArgs e)
            {
                  // am Ersten des neuen Monats muß die vorausschauende Sperrung möglich sein
                  DateTime vonDat = (DateTime)DatumStart.Date;
                  // The open shop cash book of the current month (configuration "Normal") cannot
                  // be locked; any earlier month, or any other configuration, can be.
                  if ((vonDat.Month == DateTime.Today.Month) && (vonDat.Year == DateTime.Today.Year) && ConfigIdF == "Normal")
                  {
                        MessageBox.Show(
                              "Das aktuelle offene Laden-Kassenbuches kann nicht gesperrt werden. Sie können das offene Laden-Kassenbuch erst sperren nachdem der neue Monat begonnen hat!",
                              "offenes Laden-Kassenbuch Sperrung",
                              MessageBoxButtons.OK,
                              MessageBoxIcon.Asterisk);
                        return;
                  }

                  // The lock cannot be undone, so it is set only after the user confirms.
                  if (MessageBox.Show(
                        "Sind Sie sicher, daß Sie das offene Laden-Kassenbuch sperren wollen?" + Environment.NewLine + "Die Sperrung kann nicht wieder aufgehoben werden." + Environment.NewLine + Environment.NewLine + "Die Sperrung wird aktiv, sobald Sie das Fenster mit der 'Schließen' Schaltfläche verlassen.",
                        "offenes Laden-Kassenbuch Sperrung",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question
                        ) == DialogResult.Yes)
                  {
                        // Only the lock date and the flag are set here; according to the message
                        // above, the lock becomes active when the window is closed with the close
                        // button.
                        DatumSperrung.Date = DateTime.Today.Date;
                        this.KassenBuchWirdGesperrt = true;

                        // The lock date is shown but disabled, so the user sees it but cannot
                        // change it.
                        this.DatumSperrung.Visible = true;
                        this.DatumSperrung.Enabled = false;
                        this.LblDatumSperrung.Visible = true;
                  }
            }

            private void PersistPersonEigen()
            {
                  // Nothing is stored for the configuration "Grundeinstellung".
                  if (this.ConfigIdP == "Grundeinstellung")
                        return;

                  PrintJobPersonEigenFremdHandling.PersistPersonEigen(WorkingDataSet);
            }

            public bool IsLocked
            {
                  // Locked means KBSH reports the book as locked, or both start date and lock date
                  // hold a date. && binds tighter than ||, so the two dates are checked together
                  // as one alternative.
                  get { return (KBSH != null && KBSH.IsKassenbuchGesperrt) || DatumStart.Date is DateTime && DatumSperrung.Date is DateTime; }
            }

            internal void LockStartAmountInGUI()
            {
                  // Shows the opening balance in the info colours and sets the flag that marks it
                  // as locked.
                  BestandVormonat.SetInputControlInfoStyle(Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor, true);
                  this.BestandVormonatGesperrt = true;
            }

            internal KassenBuchSperrHelper GetKassenBuchSperrHelper()
            {
                  return KBSH;
            }

            /// <summary>
            /// Checks rows in view order up to KassenberichtDatum in two passes, first the running
            /// numbers, then the amounts. On failure it returns false with msg set and index at the
            /// zero-based view position of the failing row. LfdNr is that row's number in the first
            /// pass but null in the second.
            /// </summary>
            internal bool AreKassenbuchEntriesCorrectUntil(DateTime KassenberichtDatum, out int index, out string LfdNr, out string msg)
            {

                  DataView DV = DGVPositionen.DataSource.GetAttachedDataView();
                  Dictionary<string, int> numToIndex = new Dictionary<string, int>();

                  // The running-number column is looked up once and cached for later calls.
                  if (ColLfdNummer == null)
                        ColLfdNummer = DataColumnParser.FindColumn(FieldName_LaufendeNummer, DV.Table);

                  string prevLfdNr = null;
                  int? prevIxNr = null;

                  LfdNr = null;
                  int? ixNr = null;
                  index=-1;

                  foreach (DataRowView DRV in DV)
                  {
                        // Pending row edits are committed so the checks read current values.
                        if (DRV.IsEdit)
                              DRV.EndEdit();
                        index++;
                        DataRow row = DRV.Row;


                        // The previous values are taken from the row just before this one in the
                        // view, even if that row is skipped by the date checks below.
                        prevLfdNr = LfdNr;
                        prevIxNr = ixNr;
                        LfdNr = row[ColLfdNummer].ToString().Trim();

                        // ixNr is the number matched at the start of the running number by
                        // StartingNumber, or null if there is no match; a null on either side
                        // skips the sequence check.
                        System.Text.RegularExpressions.Match match = StartingNumber.Match(LfdNr);
                        ixNr = match.Success ? (int?)int.Parse(match.Value) : null;

                        // Rows that already have a lock date, or that have no date, are skipped;
                        // the first row dated after KassenberichtDatum ends the pass.
                        if ((!(row[RTH.colSperrDatum] is DateTime)) && (row[RTH.colDatum] is DateTime))
                        {
                              if ((DateTime)row[RTH.colDatum] > KassenberichtDatum)
                                    break;


                              // Laufende Nr muß fortlaufend sein, außer bei einem Kassensturz
                              if ((int)row[RTH.colDetailTyp] != (int)IxvoTia.OfficeKit.DataBase.DataTableTyping.TKassenBuchDetailTyp_FixedChoice.ID.Sperreintrag && ixNr != null && prevIxNr != null && ixNr.Value != (prevIxNr.Value + 1) && ixNr.Value != (prevIxNr.Value))
                              {
                                    // Except for lock entries, each number must equal the previous
                                    // one or be one higher. Numbers 5 then 6 or 5 then 5 pass, 5
                                    // then 7 fails.
                                    msg = string.Format("Laufende Nr {0} folgt auf {1}!", LfdNr, prevLfdNr);
                                    return false;
                              }

                              // Duplicates are compared by the full trimmed text, so equal numeric
                              // parts like "5" and "5a" can both be used; ix2 is the view position
                              // of the first use.
                              if (numToIndex.TryGetValue(LfdNr, out int ix2))
                              {
                                    msg = string.Format("Laufende Nr {0} existiert bereits in Zeile {1}!", LfdNr, ix2);
                                    return false;
                              }
                              // A second empty number is reported as a duplicate before this check
                              // is reached.
                              if (LfdNr == string.Empty)
                              {
                                    msg = "Kein Eintrag für die laufende Nummer!";
                                    return false;
                              }
                              numToIndex.Add(LfdNr, index);
                        }



                  }

                  LfdNr = null;
                  index=-1;
                  foreach (DataRowView DRV in DV)
                  {
                        index++;
                        DataRow row = DRV.Row;


                        if ((!(row[RTH.colSperrDatum] is DateTime)) && (row[RTH.colDatum] is DateTime))
                        {
                              if ((DateTime)row[RTH.colDatum] > KassenberichtDatum)
                                    break;

                              // Only values that are decimals are compared; a DBNull in either
                              // column skips the row.
                              object Aus = row[ColAus];
                              object Ein = row[ColEin];

                              if (Aus is decimal && Ein is decimal)
                              {
                                    if (!((decimal)Aus).Equals(0M))
                                          if (!((decimal)Ein).Equals(0M))
                                          {
                                                msg = "Eine Zeile darf nicht gleichzeitig Einnahmen und Ausgaben enthalten!";
                                                return false;
                                          }
                              }
                        }
                  }




                  // msg is null only when the result is true.
                  msg = null;
                  return true;
            }

            internal void CallCalculate(int GridRowIndex)
            {
                  // The row index is stored and the row is invalidated so its new values are drawn
                  // again.
                  this.Calculate(GridRowIndex);
                  this.RowForCalculationRefresh = GridRowIndex;
                  this.DGVPositionen.InvalidateRow(GridRowIndex);
            }

            internal string GetAttachedFilesMainFolderName()
            {
                  // Needs a first table with a first row that is neither deleted nor detached and
                  // has a single-column primary key; in all other cases the method returns null.
                  if (this.WorkingDataSet != null && this.WorkingDataSet.Tables.Count > 1)
                  {
                        System.Data.DataTable tblMain = this.WorkingDataSet.Tables[0];
                        if (tblMain != null && tblMain.Rows.Count > 0)
                        {
                              System.Data.DataRow row = tblMain.Rows[0];
                              if (row != null && row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                              {
                                    DataColumn[] primKey = DbManager.EnsurePrimaryKey(tblMain);

                                    // Ermitteln des IDs
                                    if (primKey != null && primKey.Length == 1)
                                    {
                                          string articlePluginName = this.ConfigIdF;

                                          int? id = null;
                                          // Only rows already loaded from the database have a
                                          // usable key; for an added row the id stays null.
                                          switch (row.RowState)
                                          {
                                                case DataRowState.Unchanged:
                                                case DataRowState.Modified:
                                                      id = (int)row[primKey[0]];
                                                      break;
                                          }

                                          DateTime? MinDate;
                                          if (!(DatumStart.Date is DateTime))
                                                MinDate = null;
                                          else
                                                MinDate = ((DateTime)DatumStart.Date);

                                          // The folder is built from the start date (null if
                                          // empty), the id and ConfigIdF as the plugin name.
                                          return KassenbuchAttachedFileHelper.GetFolderPath(
                                                MinDate,
                                                id,
                                                articlePluginName);
                                    }
                              }
                        }
                  }
                  return null;
            }


            #region Aufräumen

            /// <summary>
            /// Ressourcen bereinigen.
            /// </summary>
            /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
            protected override void Dispose(bool disposing)
            {
                  if (disposing)
                  {
                        // Managed members are disposed only when disposing is true.
                        if (components != null)
                              components.Dispose();
                        if (PCS != null)
                              PCS.Dispose();
                        PCS = null;

                        if (zaehlProt != null)
                        {
                              // zaehlProt is set to null before it is disposed, so a second call
                              // of Dispose does not dispose it twice.
                              Zaehlprotokoll zp = zaehlProt;
                              zaehlProt = null;
                              zp.Dispose();
                        }
                  }

                  // The write access held by KBSH is released whether or not disposing is true;
                  // errors here are ignored so that base.Dispose is still called.
                  if (KBSH != null)
                  {
                        try { KBSH.FreeWriteAccessInDataSet(true); }
                        catch { }
                        KBSH = null;
                  }

                  base.Dispose(disposing);
            }
            #endregion
      }
}
