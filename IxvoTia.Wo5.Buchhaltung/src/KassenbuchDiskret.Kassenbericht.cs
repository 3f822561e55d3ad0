/*
 * Handles deleting cash book rows, resetting the table layout, and opening a Zaehlprotokoll window
 * for one day, plus the data that window reads. Deleting checks locks first: it removes locked
 * rows from the grid selection before any confirmation. The protocol window is built with two
 * callbacks, GetValuesForKassenbericht and SaveWorkingDataSet4Printing, so it can pull day totals
 * from this form. Those totals come from DataTable.Select and Compute filters rendered from
 * condition objects. KassenbuchDetail_RowChanged asks an open protocol to refresh after row
 * changes, except while WorkingDataSet_IsInsideUpdate is set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.Buchhaltung
{
	public sealed partial class KassenbuchDiskret : Wo5MaskOnlyInputWindow
	{
		protected override void CmdDelete_Execute(object sender, EventArgs e)
		{
			// Nothing happens in the "Grundeinstellung" configuration or when the grid has no
			// data.
			if(Local_ConfigIdP!="Grundeinstellung" && ((BindingSource)DGVPositionen.DataSource).DataAvailable())
			{
				#region Reselect last row if necessary
				// The placeholder new row cannot be deleted, so it is deselected if it is the last
				// selected row.
				int LastIndex=DGVPositionen.Rows.GetLastRow(DataGridViewElementStates.Selected);
				if(LastIndex==DGVPositionen.NewRowIndex)
					DGVPositionen.Rows[LastIndex].Selected=false;
				#endregion

				// A set DatumSperrung date or a missing delete right blocks the whole deletion.
				// The message for that case wins over the per-row message below.
				bool TriggerDeleteFail=DatumSperrung.Date!=null || !RTH.CanDeleteRow;

				// Nur gesperrte Zeilen aussortieren!
				Stack<int> RowIndexesToReset=new Stack<int>();
				// Locked indexes are only collected here and deselected after the loop, so the
				// walk over the selected rows is not changed while it runs.
				for(int SelectedRange=DGVPositionen.Rows.GetFirstRow(DataGridViewElementStates.Selected,DataGridViewElementStates.None);SelectedRange>=0;SelectedRange=DGVPositionen.Rows.GetNextRow(SelectedRange,DataGridViewElementStates.Selected,DataGridViewElementStates.None))
				{
					// The grid row index is used directly as the position in the BindingSource.
					DataRow Zeile=((BindingSource)DGVPositionen.DataSource).GetDataRow(SelectedRange);
					// An added row counts only if it already has a SperrDatum. A new entry that
					// has never been locked can still be removed even when its date falls in a
					// locked period.
					if(Zeile[RTH.colDatum] is DateTime Datum && (Zeile.RowState!=DataRowState.Added || Zeile[RTH.colSperrDatum] is DateTime) && KBSH.IsGesperrt(Datum))
						RowIndexesToReset.Push(SelectedRange);
				}
				// The rejected rows are deselected, and the user gets a message instead of a
				// confirmation. They can retry with the remaining selection.
				bool EineZeileRefused=RowIndexesToReset.Count>0;
				while(RowIndexesToReset.Count>0)
					DGVPositionen.Rows[RowIndexesToReset.Pop()].Selected=false;

				if(TriggerDeleteFail)
					MessageBox.Show("Das Löschen der aktuellen Zeile ist nicht erlaubt!","Sperrung",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				else if(EineZeileRefused)
					MessageBox.Show("Gewünschte Löschung wegen Sperrung nicht möglich."+Environment.NewLine+"Nicht erlaubte Löschungen wurden aus der Auswahl entfernt!"+Environment.NewLine+Environment.NewLine+"Sie können mit der verbleibenden Auswahl die Löschung erneut versuchen.","Sperrung",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				else if(ConfirmDeletion(DGVPositionen,deleteFiles: true))
				{
					// Rows are deleted through GUIHelpers, with RTH's folder cleanup passed as a
					// callback for attached files. Balances are then recalculated and the form is
					// marked as changed.
					GUIHelpers.DeleteRows(DGVPositionen, RTH.AttachedFiles_CleanupFolderFor);
					Calculate(-1);
					IsDirty = true;
				}
			}
		}

		private void CmdResetConfig_Execute(object sender, EventArgs e)
		{
			// Only the ResetConfigToDefault flag is set; as the message says, the reset takes
			// effect on the next opening of the window.
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("Wollen Sie wirklich die Tabellenansichten auf die Grundeinstellungen zurücksetzen?");
			stringBuilder.Append(Environment.NewLine);
			stringBuilder.Append("(Die Einstellungen werden bei dem nächsten Öffnen dieses Fensters auf die Grundeinstelungen zurückgesetzt.)");
            if (MessageBox.Show(this, stringBuilder.ToString(), "Tabellenansichten", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
				ResetConfigToDefault=true;
            }
        }

        private void DGVPositionen_KeyDown(object sender, KeyEventArgs e)
        {
			// The Delete key runs the same checks and confirmation as the delete command.
			if(e.KeyCode==Keys.Delete)
				CmdDelete_Execute(null,null);
		}

		private void BtnZaehlprotokoll_Click(object sender, EventArgs e)
		{
			// Nothing happens while a protocol window is already showing.
			if(!(zaehlProt!=null && zaehlProt.Visible))
			{
				// If the grid's last selection change is not reliable, the cell address saved on
				// focus loss picks the row. Its row index is clamped to the last grid row. With no
				// saved address the user must click again.
				if(!DGVPositionen.LastSelectionChangedCanBeTrusted)
				{
					//mal sehen obs in der Praxis so funktioniert:
					if(DGVPositionen.LostFocusOnCellAddress is Point X)
					{
						int actualSelectionIndex = X.Y;
						if(actualSelectionIndex < DGVPositionen.RowCount)
							DGVPositionen.CurrentCell=DGVPositionen[DGVPositionen.CurrentCellAddress.X, actualSelectionIndex];
						else
							DGVPositionen.CurrentCell=DGVPositionen[DGVPositionen.CurrentCellAddress.X, DGVPositionen.RowCount-1];
					}
					 else
					{
						MessageBox.Show("Es bestehen intern Unklarheiten, welche Zeile Sie für das Zählprotokoll gewählt haben. Bitte überprüfen Sie die Zeile und klicken sie erneut.","Zähleprotokoll öffnen", MessageBoxButtons.OK);
						return;
					}
				}
				DataRowView drv=((BindingSource)DGVPositionen.DataSource).GetDataRowView(DGVPositionen.CurrentCellAddress.Y);
				// A pending edit or new row is committed, so the protocol sees its current values.
				if(drv.IsEdit || drv.IsNew)
					drv.EndEdit();

				DateTime? DatumVon=(DatumStart.Date
							is DateTime STARTDATE ? new DateTime?(STARTDATE) : new DateTime?());
				// DatumBis is the day before the same date one month later. For example, a start
				// of 1 March gives 31 March, and 15 March gives 14 April. It is null when there is
				// no start date.
				DateTime? DatumBis=DatumVon?.AddMonths(1).AddDays(-1);
				object zeilenDatum=drv.Row[RTH.colDatum];
				// The row's own date is used first, then DatumVon. Because DatumBis is null
				// whenever DatumVon is null, the next fallback in practice is today.
				DateTime DatumDesZahlProt = zeilenDatum is DateTime DatumVonZeile ? DatumVonZeile
									: DatumVon ?? DatumBis ?? DateTime.Today;

				// A disposed window or a hidden one is replaced by a new instance with the current
				// date and period. A hidden one is disposed first.
				if(zaehlProt==null || zaehlProt.IsDisposed)
				{
					zaehlProt=null;
					zaehlProt=new Zaehlprotokoll(this,WorkingDataSet,DatumDesZahlProt,DatumVon,DatumBis,
										new GetTagesabschlussDataHandler(GetValuesForKassenbericht),
										new SaveWorkingDataSet4KassenberichtSperrungHandler(SaveWorkingDataSet4Printing),
										RTH,PCS);
				}
				else if(!zaehlProt.Visible)
				{
					zaehlProt.Dispose();
					zaehlProt=null;
					zaehlProt=new Zaehlprotokoll(this,WorkingDataSet,DatumDesZahlProt,DatumVon,DatumBis,
										new GetTagesabschlussDataHandler(GetValuesForKassenbericht),
										new SaveWorkingDataSet4KassenberichtSperrungHandler(SaveWorkingDataSet4Printing),
										RTH,PCS);
				}
				zaehlProt.Start();
			}
		}

		private bool GetValuesForKassenbericht(DateTime Datum, out TagesabschlussData ta_data)
		{
			// The time part is dropped, so the day bounds below run from midnight to midnight.
			Datum=Datum.Date;
			ta_data=default;
			// During a dataset update the values may be inconsistent, so no data is returned.
			if(WorkingDataSet_IsInsideUpdate)
				return false;

			DataTable dt=((BindingSource)DGVPositionen.DataSource).GetAttachedDataTable();
			DataView dv=((BindingSource)DGVPositionen.DataSource).GetAttachedDataView();

			// The accepted range is [start, start + 1 month). With a start of 1 March, 31 March
			// passes, but 1 April fails because 1 April minus one month is 1 March, which is not
			// earlier than the start. If DatumStart.Date is null, DateTime.CompareTo(null) is
			// positive, so every date is rejected.
			if(Datum.CompareTo(DatumStart.Date)<0 || Datum.AddMonths(-1).CompareTo(DatumStart.Date)>=0) //Datum passt nicht!
			{
				MessageBox.Show("Kein offene Laden-Kassenbuch Kassenbericht für das gewählte Datum möglich, da dieses nicht im Zeitraum des offene Laden-Kassenbuches liegt.","Kassenbericht",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return false;
			}

			// Only rows flagged as current and not marked deleted take part in any of the sums or
			// balances.
			SqlConditionObject<bool> LinkFilterDayAndActual=new AND(new EQUAL<eBit>(new DBFIELD<eBit>(KBD_iscurr.ColumnName),CONST_LITERAL.TRUE_BIT),
																	new EQUAL<eBit>(new DBFIELD<eBit>(RTH.colGeloescht.ColumnName),CONST_LITERAL.FALSE_BIT));
			SqlConditionObject<bool> LinkFilterLastDay=new AND(new LESS<DateTime>(new DBFIELD<DateTime>(RTH.colDatum.ColumnName),new LITERAL<DateTime>(Datum)),LinkFilterDayAndActual);
			SqlConditionObject<bool> CurrentFilterDay=new MOREOREQUAL<DateTime>(new DBFIELD<DateTime>(RTH.colDatum.ColumnName),new LITERAL<DateTime>(Datum));
			SqlConditionObject<bool> CurrentFilterDayOnly=new ALL(new SqlConditionObjectArray<bool>(new SqlConditionObject<bool>[]{CurrentFilterDay,new LESS<DateTime>(new DBFIELD<DateTime>(RTH.colDatum.ColumnName),new LITERAL<DateTime>(Datum.AddDays(1))),LinkFilterDayAndActual}));
			SqlConditionObject<bool> DbSelectCurrentEntries=new ALL(new SqlConditionObjectArray<bool>(new SqlConditionObject<bool>[]{CurrentFilterDay,LinkFilterDayAndActual,new NOT(new ISNULL<DateTime>(new DBFIELD<DateTime>(RTH.colSperrDatum.ColumnName)))}));
			string filterLastDayAndCurrentEntries=LinkFilterLastDay.Render<EXPRESSION_RenderingAttribute>(new StringBuilder(),new List<object>(),null).ToString();
			// The opening balance is the running balance of the last earlier row in the view's
			// sort order. If there is no earlier row, it is the BestandAnfang field of the first
			// row of the first table, or 0 when that field is not a decimal.
			DataRow[] drs=dt.Select(filterLastDayAndCurrentEntries,dv.Sort,DataViewRowState.CurrentRows);
			if(drs.Length==0)
			{
				object AnfangsstandOBJ=WorkingDataSet.Tables[0].Rows[0][FieldName_BestandAnfang];
				ta_data.Anfangsstand=AnfangsstandOBJ is decimal DEC ? DEC : 0m;
			}
			else
			{
				object AnfangsstandOBJ=drs[drs.Length-1][ColName_AktuellerBestand];
				ta_data.Anfangsstand=AnfangsstandOBJ is decimal DEC ? DEC : 0m;
			}

			string ComputeColEin=$"SUM([{ColEin.ColumnName}])";
			string ComputeColAus=$"SUM([{ColAus.ColumnName}])";

			// Incoming and outgoing sums are built separately for each of the four detail types,
			// limited to the chosen day.
			CalculateKassenberichtPart(dt,ComputeColEin,ComputeColAus,CurrentFilterDayOnly,TKassenBuchDetailTyp_FixedChoice.ID.Bar,out ta_data.BAR_Ein,out ta_data.BAR_Aus);
			CalculateKassenberichtPart(dt,ComputeColEin,ComputeColAus,CurrentFilterDayOnly,TKassenBuchDetailTyp_FixedChoice.ID.Bank,out ta_data.BANK_Ein,out ta_data.BANK_Aus);
			CalculateKassenberichtPart(dt,ComputeColEin,ComputeColAus,CurrentFilterDayOnly,TKassenBuchDetailTyp_FixedChoice.ID.Privat,out ta_data.PRIVAT_Ein,out ta_data.PRIVAT_Aus);
			CalculateKassenberichtPart(dt,ComputeColEin,ComputeColAus,CurrentFilterDayOnly,TKassenBuchDetailTyp_FixedChoice.ID.Manuell,out ta_data.MANUELL_Ein,out ta_data.MANUELL_Aus);

			string filterDayCurrentEntries=CurrentFilterDayOnly.Render<EXPRESSION_RenderingAttribute>(new StringBuilder(),new List<object>(),null).ToString();
			// The lambda filters again on each call, so the protocol later gets the rows as they
			// are at that moment, not a snapshot.
			ta_data.GetKassenbuchPositionen=() => dt.Select(filterDayCurrentEntries,dv.Sort,DataViewRowState.CurrentRows);
			DataRow[] KassenBuchDetailRowsDataRows=ta_data.GetKassenbuchPositionen();
			if(KassenBuchDetailRowsDataRows.Length==0)
			{
				// On a day without entries, the closing balance equals the opening balance.
				ta_data.Endstand = ta_data.Anfangsstand;
			}
			else
			{
				object EndstandOBJ=KassenBuchDetailRowsDataRows[KassenBuchDetailRowsDataRows.Length-1][ColName_AktuellerBestand];
				int precision=(int)PersistedGlobalSettings.Settings[SettingsManager.GlobalSetting.Calculation_RoundingDecimalPlaceBasicItem];
				// The running balance of the day's last row is rounded to the global decimal
				// places setting. A non-decimal value gives 0.
				ta_data.Endstand = EndstandOBJ is decimal DEC ? decimal.Round(DEC, precision) : 0m;
			}

			// A set DatumSperrung locks every day. Otherwise the day counts as locked if any
			// current, undeleted row dated on or after it has a SperrDatum. The check uses
			// OriginalRows, so unsaved lock values are ignored.
			if(DatumSperrung.Date!=null)
				ta_data.gesperrt=true;
			else
			{
				string filterSperrung=DbSelectCurrentEntries.Render<EXPRESSION_RenderingAttribute>(new StringBuilder(),new List<object>(),null).ToString();
				DataRow[] drsSperrung=dt.Select(filterSperrung,dv.Sort,DataViewRowState.OriginalRows);
				ta_data.gesperrt=drsSperrung.Length>0;
			}

			return true;
		}

		public void CalculateKassenberichtPart(DataTable dt, string computeEin, string computeAus, SqlConditionObject<bool> selectedDateFilter,
												TKassenBuchDetailTyp_FixedChoice.ID Typ, out decimal resultEin, out decimal resultAus)
		{
			// The detail type condition is combined with the caller's date filter.
			SqlConditionObject<bool> sqlFilterDet=new AND(new EQUAL<int>(new DBFIELD<int>(RTH.colDetailTyp.ColumnName),new LITERAL<int>((int)Typ)),selectedDateFilter);
			string allTypeRowsFilter=sqlFilterDet.Render<EXPRESSION_RenderingAttribute>(new StringBuilder(),new List<object>(),null).ToString();

			object ComputeResultEin=dt.Compute(computeEin,allTypeRowsFilter);
			object ComputeResultAus=dt.Compute(computeAus,allTypeRowsFilter);

			// Compute returns DBNull when no row matches, and that case becomes 0.
			resultEin=ComputeResultEin is decimal Ein ? Ein : 0m;
			resultAus=ComputeResultAus is decimal Aus ? Aus : 0m;
		}

		private void KassenbuchDetail_RowChanged(object sender, DataRowChangeEventArgs e)
		{
			// Synchronisation, falls ein Zählprotokoll aktuell vom User offen gehalten wird
			if(zaehlProt!=null && !zaehlProt.IsDisposed)
			{
				// Refreshes are skipped during a dataset update, so the open protocol is not
				// refreshed for every row changed by that update.
				if(WorkingDataSet_IsInsideUpdate) return;
				zaehlProt.InvokeRefreshData();
			}	
		}
	}
}
