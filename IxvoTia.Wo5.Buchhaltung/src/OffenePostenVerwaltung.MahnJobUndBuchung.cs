/*
 * Prepares and runs printer, PDF and e-mail dunning jobs for open items, either for a new reminder
 * or dunning level or as a copy of an entry picked in the dunning history grid. It also backs the
 * virtual "gebucht" and booking-date columns of the open-items grid. Those columns map the
 * checkbox onto VorgangStatus and the paid amount, and keep the booking date in a child
 * TVorgangDatum row of the MahnungDatum type. Prepare_MahnJob writes the shared fields
 * wantedMahnstufe, CreateMahndetails, PrintCopyOfMahnDetail and PrintContext before printing, and
 * GetNeededMahnungAktionDetails reads wantedMahnstufe afterwards. The rest loads the dunning data
 * set, fixes the split layout and attaches the sum calculation to a binding source.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.IO;

using IxvoTia.OfficeKit.Remoting.Data;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Helpers;
using SimmoTech.Utils.Data;
using IxvoTia.OfficeKit.Plugin;
using static IxvoTia.OfficeKit.Plugin.DbManager;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Krypton.Navigator;

using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Shared;

namespace IxvoTia.Wo5.Buchhaltung
{
	public sealed partial class OffenePostenVerwaltung: Wo5MasterDetailFiltered, IBankauszugGridAccess
	{
		/// <summary>
		/// Implementation of Command-Pattern -  Print and AsPdf or AsMail uses the same two-staged process
		/// </summary>
		private bool Prepare_MahnJob(object sender, System.EventArgs e)
		{
			// While a modal plugin is open the method reports success without printing anything.
			if (ModalPluginOpened)
				return true;

			// An empty open-items grid yields false, so nothing is prepared.
			if (!DataTableInBindingSourceTools.DataAvailable(DGVMainOffenePosten.DataSource))
				return false;

			// Default when the sender carries no usable tag, for example a null sender or a
			// control whose Tag is of another type.
			Local_CallType_OffenePostenMahnen PrintCallType = Local_CallType_OffenePostenMahnen.Zahlungserinnerung_Print;

			// A menu item's Tag is cast without a type check, so every menu item wired to this
			// handler must carry a Local_CallType_OffenePostenMahnen. A control is used only if
			// its Tag has that type.
			if (sender is KryptonContextMenuItem kryptonContextMenuItem)
				PrintCallType = (Local_CallType_OffenePostenMahnen)kryptonContextMenuItem.Tag;
			else if (sender is Control tempControl && tempControl.Tag is Local_CallType_OffenePostenMahnen)
				PrintCallType = (Local_CallType_OffenePostenMahnen)tempControl.Tag;

			string PrintCategory = string.Empty;
			string PrintDisplay = string.Empty;

			// Set before the switch, and only the copy branches and the default branch clear it
			// again.
			CreateMahndetails = true;
			// In special cases no Mahndetail will be created, instead an existing copy of a Mahndetail will be printed
			switch (PrintCallType)
			{
				// A copy reprints an existing dunning entry. The level comes from the selected
				// history row, not from the call type.
				case Local_CallType_OffenePostenMahnen.BestehendenMahnvorgang_AsPDF:
				case Local_CallType_OffenePostenMahnen.BestehendenMahnvorgang_Print:
				case Local_CallType_OffenePostenMahnen.BestehendenMahnvorgang_AsEMail:
					// Notice if PrintCallType is AsEMail, the customized PrintHandler will force AsPrintJob()
					PrintCopyOfMahnDetail = true;
					CreateMahndetails = false;
					// The current row of the history grid is used, and a null row ends the method
					// with false.
					DataRow row = DataTableInBindingSourceTools.GetDataRow(DGVDetailMahnungsverlauf.DataSource, DGVDetailMahnungsverlauf.CurrentCellAddress.Y);

					if (row == null)
						return false;

					// `as int?` turns a DBNull into null, so history rows without
					// PersonEigenHistorieID are refused. CreateMahndetails and
					// PrintCopyOfMahnDetail keep the values already set above.
					if ((row["PersonEigenHistorieID"] as int?) == null)
					{
						MessageBox.Show($@"Dieser Mahnvorgang stammt aus einer älteren Version dieser Software.{Environment.NewLine}" +
							$@"Es wurden noch nicht alle Daten gespeichert, die für eine erneute Ausgabe nötig sind.", @"Mahnwesen: Kopie eines bestehenden Mahnvorgangs",
							MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return false;
					}

					// The stored level picks the category, the display name and wantedMahnstufe.
					// Any level other than the four listed returns false.
					switch ((TVorgangMahnungStufe_FixedChoice.ID)(int)row["Mahnstufe_FixedChoiceID"])
					{
						case TVorgangMahnungStufe_FixedChoice.ID.Zahlungserinnerung:
							PrintCategory = PrintCategory_Zahlungserinnerung;
							PrintDisplay = PrintDisplay_Zahlungserinnerung;
							wantedMahnstufe = (int)TVorgangMahnungStufe_FixedChoice.ID.Zahlungserinnerung;
							break;
						case TVorgangMahnungStufe_FixedChoice.ID.ErsteMahnung:
							PrintCategory = PrintCategory_ErsteMahnung;
							PrintDisplay = PrintDisplay_ErsteMahnung;
							wantedMahnstufe = (int)TVorgangMahnungStufe_FixedChoice.ID.ErsteMahnung;
							break;
						case TVorgangMahnungStufe_FixedChoice.ID.ZweiteMahnung:
							PrintCategory = PrintCategory_ZweiteMahnung;
							PrintDisplay = PrintDisplay_ZweiteMahnung;
							wantedMahnstufe = (int)TVorgangMahnungStufe_FixedChoice.ID.ZweiteMahnung;
							break;
						case TVorgangMahnungStufe_FixedChoice.ID.DritteMahnung:
							PrintCategory = PrintCategory_DritteMahnung;
							PrintDisplay = PrintDisplay_DritteMahnung;
							wantedMahnstufe = (int)TVorgangMahnungStufe_FixedChoice.ID.DritteMahnung;
							break;
						default:
							return false;
					}
					break;
				// New reminder or dunning: the level follows the call type, and CreateMahndetails
				// stays true.
				case Local_CallType_OffenePostenMahnen.Zahlungserinnerung_Print:
				case Local_CallType_OffenePostenMahnen.Zahlungserinnerung_AsPDF:
				case Local_CallType_OffenePostenMahnen.Zahlungserinnerung_AsEMail:
					PrintCategory = PrintCategory_Zahlungserinnerung;
					PrintDisplay = PrintDisplay_Zahlungserinnerung;
					wantedMahnstufe = (int)TVorgangMahnungStufe_FixedChoice.ID.Zahlungserinnerung;
					break;
				case Local_CallType_OffenePostenMahnen.ErsteMahnung_Print:
				case Local_CallType_OffenePostenMahnen.ErsteMahnung_AsPDF:
				case Local_CallType_OffenePostenMahnen.ErsteMahnung_AsEMail:
					PrintCategory = PrintCategory_ErsteMahnung;
					PrintDisplay = PrintDisplay_ErsteMahnung;
					wantedMahnstufe = (int)TVorgangMahnungStufe_FixedChoice.ID.ErsteMahnung;
					break;
				case Local_CallType_OffenePostenMahnen.ZweiteMahnung_Print:
				case Local_CallType_OffenePostenMahnen.ZweiteMahnung_AsPDF:
				case Local_CallType_OffenePostenMahnen.ZweiteMahnung_AsEMail:
					PrintCategory = PrintCategory_ZweiteMahnung;
					PrintDisplay = PrintDisplay_ZweiteMahnung;
					wantedMahnstufe = (int)TVorgangMahnungStufe_FixedChoice.ID.ZweiteMahnung;
					break;
				case Local_CallType_OffenePostenMahnen.DritteMahnung_Print:
				case Local_CallType_OffenePostenMahnen.DritteMahnung_AsPDF:
				case Local_CallType_OffenePostenMahnen.DritteMahnung_AsEMail:
					PrintCategory = PrintCategory_DritteMahnung;
					PrintDisplay = PrintDisplay_DritteMahnung;
					wantedMahnstufe = (int)TVorgangMahnungStufe_FixedChoice.ID.DritteMahnung;
					break;
				// Any other call type clears both flags, and the target switch below then throws
				// NotImplementedException for it.
				default:
					CreateMahndetails = false;
					PrintCopyOfMahnDetail = false;
					break;
			}

			// The owner joins company id, plugin id and category with dots. With an empty category
			// it ends in a dot.
			string PrintOwner = $@"{PluginInit.CompanyId}.{PluginInit.PluginId}.{PrintCategory}";

			PrintJob.Targets Target = PrintJob.Targets.None;

			// Each listed call type maps to Printer, PDF or Email by its suffix, and every other
			// type throws.
			switch (PrintCallType)
			{
				case Local_CallType_OffenePostenMahnen.Zahlungserinnerung_Print:
				case Local_CallType_OffenePostenMahnen.ErsteMahnung_Print:
				case Local_CallType_OffenePostenMahnen.ZweiteMahnung_Print:
				case Local_CallType_OffenePostenMahnen.DritteMahnung_Print:
				case Local_CallType_OffenePostenMahnen.BestehendenMahnvorgang_Print:
					Target = PrintJob.Targets.Printer;
					break;
				case Local_CallType_OffenePostenMahnen.Zahlungserinnerung_AsPDF:
				case Local_CallType_OffenePostenMahnen.ErsteMahnung_AsPDF:
				case Local_CallType_OffenePostenMahnen.ZweiteMahnung_AsPDF:
				case Local_CallType_OffenePostenMahnen.DritteMahnung_AsPDF:
				case Local_CallType_OffenePostenMahnen.BestehendenMahnvorgang_AsPDF:
					Target = PrintJob.Targets.PDF;
					break;
				case Local_CallType_OffenePostenMahnen.Zahlungserinnerung_AsEMail:
				case Local_CallType_OffenePostenMahnen.ErsteMahnung_AsEMail:
				case Local_CallType_OffenePostenMahnen.ZweiteMahnung_AsEMail:
				case Local_CallType_OffenePostenMahnen.DritteMahnung_AsEMail:
				case Local_CallType_OffenePostenMahnen.BestehendenMahnvorgang_AsEMail:
					Target = PrintJob.Targets.Email;
					break;
				default:
					throw new NotImplementedException(@"Diese Druck-Ausgabe wird nicht unterstützt.");
			}

			if (Target != PrintJob.Targets.None)
			{
				// PrintContext is set and the print runs under the same lock, so callers that take
				// PrintLock cannot change PrintContext while this job is printing.
				lock (PrintLock)
				{
					PrintContext = PrintCallType;
					// No data set is passed, and the print result is discarded.
					PrintMahnJob(PrintOwner, PrintDisplay, Target, PrintJob.Types.List, null);
				}
			}

			// True means the job was handed on, not that the output succeeded.
			return true;
		}

		private KitPrintJobResult PrintMahnJob(string PrintOwner, 
			string DisplayName, 
			PrintJob.Targets Target, 
			PrintJob.Types ProjectType, 
			FastSerializableDataSet Data)
		{
			// The wait cursor covers only getting the session and building the job. The finally
			// restores it even when construction throws, and that exception then leaves the method
			// before the session is disposed.
			Cursor.Current = Cursors.WaitCursor;

			IPrintAdapter RequestedJob;
			PrintJob pj;
			try
			{
				// The print session is requested for this form's window handle.
				RequestedJob = PrintManager.GetPrintSession(Handle);

				// Begin constuction of PrintJob
				if (Target == PrintJob.Targets.Email)
				{
					pj = PrintJob.NewEmail(PrintOwner, DisplayName, Data, ProjectType, null);
				}
				else if (Target == PrintJob.Targets.PDF)
				{
					// The PDF is named after the display name and placed in the user's Desktop
					// folder.
					string FilenameString = DisplayName;
					pj = PrintJob.NewPDFDocument(
						PrintOwner, 
						DisplayName, 
						Data, 
						ProjectType, 
						null,
						null,
						FilenameString, 
						Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
						false);
				}
				else
				{
					// Printer output, and any other target, uses a plain job with the target set
					// explicitly.
					pj = new PrintJob(PrintOwner, DisplayName, Data)
					{
						OutputTarget = Target
					};
				}

				// Applied to the job from all three branches alike.
				pj.OutputType = ProjectType;
				pj.PrintAsList = false;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			// The print session ends with the print, as in PrintList. Otherwise it keeps the List & Label job lock on this
			// thread, and a later print on another thread (batch print of the orders) waits for it in vain.
			try
			{
				// The session is disposed whether HandlePrintJob returns or throws.
				return HandlePrintJob(RequestedJob, pj);
			}
			finally
			{
				RequestedJob.Dispose();
			}
		}

		/// <summary>
		/// Turns wantedMahnstufe into the detail-kind ID and level ID for a dunning entry. Example:
		/// ZweiteMahnung gives MahnungZweite and ZweiteMahnung. Every branch overwrites both ref
		/// values, so the caller's initial values never matter. An unknown level falls back to
		/// Erinnerung and Zahlungserinnerung.
		/// </summary>
		private void GetNeededMahnungAktionDetails(ref int VorgangMahnungDetail_FixedChoiceID, ref int VorgangMahnungStufe_FixedChoiceID)
		{
			switch (wantedMahnstufe)
			{
				case (int)TVorgangMahnungStufe_FixedChoice.ID.Zahlungserinnerung:
					VorgangMahnungDetail_FixedChoiceID = (int)TVorgangMahnungDetail_FixedChoice.ID.Erinnerung;
					VorgangMahnungStufe_FixedChoiceID = (int)TVorgangMahnungStufe_FixedChoice.ID.Zahlungserinnerung;
					break;
				case (int)TVorgangMahnungStufe_FixedChoice.ID.ErsteMahnung:
					VorgangMahnungDetail_FixedChoiceID = (int)TVorgangMahnungDetail_FixedChoice.ID.MahnungErste;
					VorgangMahnungStufe_FixedChoiceID = (int)TVorgangMahnungStufe_FixedChoice.ID.ErsteMahnung;
					break;
				case (int)TVorgangMahnungStufe_FixedChoice.ID.ZweiteMahnung:
					VorgangMahnungDetail_FixedChoiceID = (int)TVorgangMahnungDetail_FixedChoice.ID.MahnungZweite;
					VorgangMahnungStufe_FixedChoiceID = (int)TVorgangMahnungStufe_FixedChoice.ID.ZweiteMahnung;
					break;
				case (int)TVorgangMahnungStufe_FixedChoice.ID.DritteMahnung:
					VorgangMahnungDetail_FixedChoiceID = (int)TVorgangMahnungDetail_FixedChoice.ID.MahnungDritte;
					VorgangMahnungStufe_FixedChoiceID = (int)TVorgangMahnungStufe_FixedChoice.ID.DritteMahnung;
					break;
				default:
					VorgangMahnungDetail_FixedChoiceID = (int)TVorgangMahnungDetail_FixedChoice.ID.Erinnerung;
					VorgangMahnungStufe_FixedChoiceID = (int)TVorgangMahnungStufe_FixedChoice.ID.Zahlungserinnerung;
					break;
			}
		}

		/// <summary>
		/// Created lazily on first access from the DataSetKey_Mahnen URL and MahnungSorting, then
		/// reused for the lifetime of the form.
		/// </summary>
		public ISession SessionMahnung
		{
			get
			{
				if (_SessionMahnung == null)
				{
					string Dataseturl = GetDataSetURL(DataSetKey_Mahnen);

					_SessionMahnung = DbManager.CreateSession(ObjectBag.DataBaseManager, Dataseturl, MahnungSorting);
				}

				return _SessionMahnung;
			}
		}

		/// <summary>
		/// Loads the dunning data for one Vorgang: VorgangID must equal iVorgangID. The condition
		/// objects are stored in fields and replaced on every call.
		/// </summary>
		private FastSerializableDataSet GetDataSet_Mahnung(int iVorgangID, DataGridViewRow actualRow)
		{
			AktVorgangID = new LITERAL<int>(iVorgangID);
			AktVorgangID_Gleich_VorgangID = new EQUAL<int>(AktVorgangID, VorgangID);
			Mahnung_Condition = new ALL(AktVorgangID_Gleich_VorgangID);

			// The session returns the rows that match the condition.
			FastSerializableDataSet FXDSMahnungsverlauf = SessionMahnung.GetDataSet(Mahnung_Condition);

			// Hack, falls wir den Parameter nicht in der Query verwenden können
			// Problem: In der Ansicht muss der zu zahlende Betrag aus den 
			// Selektionen rekalkulierbar sein, sonst kann er nicht in das Mahndokument
			// einkalkuliert werden.
			//
			// der zu zahlende Betrag ist aber in der VTF-Bewegung, diese wurden für den Mahnvorgang
			// aber schon Budgetiert zusamengefasst
			//
			// der Parameter von Sessions ist eingenetlich genau für so einen Fall gedacht (das vom Vorgang
			// abweichende Rechnungsdatum), ist aber im QueryStatement nicht richtig drinnen
			// damit man später nicht stolpert, wird gleich der richtige Wert eingesetzt

			DataTable glbDataGridRow = DataTableInBindingSourceTools.GetAttachedDataTable((OKBindingSource)actualRow.DataGridView.DataSource);
			// The grid uses the caption "Betrag gezahlt", and the data set uses the column
			// BetragGezahlt. If the grid lacks the column, the loaded value is kept.
			DataColumn BetragGezahlt = DataColumnParser.FindColumn("Betrag gezahlt", glbDataGridRow);

			if (BetragGezahlt != null)
			{
				// Requires at least one row in the first table and a BetragGezahlt column there,
				// because the row index and column lookup are not checked.
				DataTable VTF = FXDSMahnungsverlauf.Tables[0];
				object Betrag = actualRow.Cells[BetragGezahlt.ColumnName].Value;
				VTF.Rows[0][DataColumnParser.FindColumn("BetragGezahlt", VTF)] = Betrag;
			}

			return FXDSMahnungsverlauf;
		}

		/// <summary>
		/// For a key K the name is "KIT.OffenePostenVerwaltung.K". It is placed in the folder of
		/// the calling assembly and turned into a grid data-set URI.
		/// </summary>
		private string GetDataSetURL(string DataSetKey)
		{
			string r = string.Format("{0}.{1}.{2}", "KIT", nameof(OffenePostenVerwaltung), DataSetKey);
			string localDataSetPath = Path.Combine(OfficeKitHelpers.GetCallerAssemblyFolder(), r);

			return OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, localDataSetPath);
		}

		// Wenn die Splitcontainer bewegt werden, müssen die Größen der Controls stimmen
		#region SplitContainerMasterDetail
		protected override void SplitContainerMasterDetail_SplitterMoved(object sender, SplitterEventArgs e)
		{
			// Die Grenze im Designer ist leider nicht ausreichend
			if (OkSplitContainerMasterDetail.SplitterDistance < localSplitContainerMasterDetailMinSplitterDistance)
				OkSplitContainerMasterDetail.SplitterDistance = localSplitContainerMasterDetailMinSplitterDistance;
		}

		/// <summary>
		/// Suspends layout while the grids are resized, so the changes are not laid out one by one.
		/// </summary>
		private void AdjustLayout()
		{
			this.SuspendLayout();
			try
			{
				// Der Anker zuerst: er löst das Andocken des Rasters (SetGridLayout), sonst behielte es unter Mono die ganze
				// Höhe der Fläche (die Größe unten setzt es unter ein angedocktes Raster nicht) und seine waagrechte
				// Bildlaufleiste läge unter dem Fuß.
				DGVMainOffenePosten.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom)
							| AnchorStyles.Left)
							| AnchorStyles.Right;
				DGVMainOffenePosten.Location = new System.Drawing.Point(0, 0);
				// The grid fills Panel1 minus the footer panel. The anchors keep that gap when the
				// panel is resized.
				DGVMainOffenePosten.Height = OkSplitContainerMasterDetail.Panel1.Height - PanelFuss.Height;
				// Example: a 500 px Panel1 with a 40 px footer gives a 460 px high grid at the
				// top-left, as wide as the panel.
				DGVMainOffenePosten.Width = OkSplitContainerMasterDetail.Panel1.Width;

				// The history grid leaves room for the detail button bar inside its group panel.
				DGVDetailMahnungsverlauf.Height = GPDetailMahnungsverlauf.Height - OkDetailButtonBar.Height;
				DGVDetailMahnungsverlauf.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom)
											| AnchorStyles.Left)
											| AnchorStyles.Right;
			}
			finally
			{
				// `false` resumes without forcing an immediate layout pass.
				this.ResumeLayout(false);
			}
		}
		#endregion

		/// <summary>
		/// Supplies the two virtual columns. Gebucht is true when VorgangStatus equals the integer
		/// 5. While computing it, the method also checks the booking date against that state and
		/// records a row error for a mismatch. A booked row without a date is an error. A row not
		/// booked with a real date is an error. A DateTime.MinValue date is replaced with
		/// DatumKonoauszug in both cases.
		/// </summary>
		private void DGVMainOffenePosten_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			// Header cells use index -1 and get no value.
			if (e.ColumnIndex == -1 || e.RowIndex == -1)
				return;

			// gebucht
			if (DGVMainOffenePosten.Columns[e.ColumnIndex] == GebuchtColumn)
			{
				// Checkbox hängt mit den boolschen Wert beim vorgang1Status zusammen
				DataTable glbDataGridRow = DataTableInBindingSourceTools.GetAttachedDataTable(DGVMainOffenePosten.DataSource);

				// For items that are not DataRowViews, e.Value stays unset.
				if (DGVMainOffenePosten.DataSource[e.RowIndex] is DataRowView SourceRowView)
				{
					// object.Equals with a boxed int is true only if the column holds an Int32 of
					// 5. A missing VorgangStatus column throws on ColumnName.
					e.Value = object.Equals(SourceRowView[DataColumnParser.FindColumn("VorgangStatus", glbDataGridRow).ColumnName], 5);

					// If the Vorgang has no MahnungDatum child row yet, this read adds one, so
					// painting the column can add rows.
					object BuchungsDatum = GetBuchungsDatum(e.RowIndex);
					if ((bool)e.Value)
					{
						if (BuchungsDatum == DBNull.Value)
						{
							DataRowErrorHandling.SetCalculationError(SourceRowView.Row,
								glbDataGridRow.PrimaryKey[0],
								$@"Der Vorgang ist gebucht, aber es existiert kein Buchungsdatum!");

							return;
						}

						// DateTime.MinValue counts as a placeholder: it is replaced with the
						// statement date, and the error is cleared.
						if (object.Equals(BuchungsDatum, DateTime.MinValue))
						{
							SetBuchungsDatum(e.RowIndex, DatumKonoauszug);
							DataRowErrorHandling.SetCalculationError(SourceRowView.Row,
								glbDataGridRow.PrimaryKey[0], null);
							return;
						}

						DataRowErrorHandling.SetCalculationError(SourceRowView.Row,
							glbDataGridRow.PrimaryKey[0], null);
					}
					else
					{
						if (BuchungsDatum == DBNull.Value)
						{
							DataRowErrorHandling.SetCalculationError(SourceRowView.Row,
								glbDataGridRow.PrimaryKey[0], null);
							return;
						}

						if (object.Equals(BuchungsDatum, DateTime.MinValue))
						{
							// The placeholder is replaced here too, but the row stays flagged,
							// because it is not booked yet now carries a date.
							SetBuchungsDatum(e.RowIndex, DatumKonoauszug);

							DataRowErrorHandling.SetCalculationError(SourceRowView.Row,
								glbDataGridRow.PrimaryKey[0],
								$@"Der Vorgang ist nicht gebucht, aber es existiert ein Buchungsdatum!");

							return;
						}

						DataRowErrorHandling.SetCalculationError(SourceRowView.Row,
							glbDataGridRow.PrimaryKey[0],
							$@"Der Vorgang ist nicht gebucht, aber es existiert ein Buchungsdatum!");
					}
				}
			}
			else if (DGVMainOffenePosten.Columns[e.ColumnIndex] == GebuchtDatumColumn)
			{
				// Shows the raw value, which may be a DateTime or DBNull.
				e.Value = GetBuchungsDatum(e.RowIndex);
			}
		}
		/// <summary>
		/// Writes user edits to the virtual columns back to the rows. Ticking Gebucht books the
		/// amount from CalcSourceColumnName on the statement date. Unticking sets the status to
		/// aktiv and clears the paid amount, but leaves the booking date.
		/// </summary>
		private void DGVMainOffenePosten_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
		{
			if (e.ColumnIndex == -1 || e.RowIndex == -1)
				return;

			// gebucht
			if (DGVMainOffenePosten.Columns[e.ColumnIndex] == GebuchtColumn)
			{
				// Checkbox hängt mit den boolschen Wert beim vorgang1Status zusammen
				DataTable p = DataTableInBindingSourceTools.GetAttachedDataTable(DGVMainOffenePosten.DataSource);
				// The cast requires the grid item to be a DataRowView.
				DataRow row = ((DataRowView)DGVMainOffenePosten.DataSource[e.RowIndex]).Row;

				// All three names must exist in the mapping, or the lookup throws
				// KeyNotFoundException.
				Dictionary<string, DataColumn> cols = DataColumnParser.GetMappingDictionary(p);
				DataColumn vgiColumn = cols["VorgangStatus"];
				DataColumn gezahltBetragColumn = cols["Betrag gezahlt"];
				DataColumn sourceColumn = cols[CalcSourceColumnName];

				object BuchungsDatum = GetBuchungsDatum(e.RowIndex);
				DateTime BuchungsDatumAUszug = DatumKonoauszug;
				// .Value throws if the source amount is null, so every open item must have one.
				decimal BuchungsBetrag = row.GetNullableValue<decimal>(sourceColumn).Value;

				// Only with the automatic-booking page open does a selected statement line replace
				// the amount and date.
				if (OkNavigatorDetail.SelectedPage == PageDetailAutomatischBuchen)
				{
					OKBindingSource QuellenGlobalBS = DGVDetailAutomatischBuchen.DataSource;
					int AKZeile = DGVDetailAutomatischBuchen.CurrentCellAddress.Y;

					// -1 means no current cell, and indexes past Count are ignored as well.
					if ((AKZeile > -1) && (AKZeile < QuellenGlobalBS.Count))
					{
						DataRow DQuelleBS = DataTableInBindingSourceTools.GetDataRow(QuellenGlobalBS, AKZeile);

						if (DQuelleBS != null)
						{
							DataColumn Betrag_BS = DataColumnParser.FindColumn("Betrag", DQuelleBS.Table);

							if (Betrag_BS != null)
							{
								DataColumn Datum_BS = DataColumnParser.FindColumn("Datum", DQuelleBS.Table);

								if (Datum_BS != null)
								{
									decimal? BuchungsbetragQuelle = DQuelleBS.GetNullableValue<decimal>(Betrag_BS);
									if (BuchungsbetragQuelle != null)
									{
										DateTime? BuchungsdatumQuelle = DQuelleBS.GetNullableValue<DateTime>(Datum_BS);
										if (BuchungsdatumQuelle != null)
										{
											// A zero or negative statement amount needs an
											// explicit Yes, and No is the default button.
											if (BuchungsbetragQuelle.HasValue && BuchungsbetragQuelle.Value <= 0)
											{
												int ModalPluginOpenedResult = (int)MessageBox.Show(
														"Eine Buchung mit der gewählten Kontoauszugszeile scheint nicht sinnvoll." + Environment.NewLine +
														@"Der gebuchte Betrag wäre: " + BuchungsbetragQuelle.Value.ToString() + Environment.NewLine + Environment.NewLine +
														"Soll dennoch mit Betrag und Datum der gewählten Kontoauszugszeile gebucht werden?"
														, "Offenen Posten buchen mit Kontoauszug"
														, MessageBoxButtons.YesNo
														, MessageBoxIcon.Exclamation
														, MessageBoxDefaultButton.Button2);

												// Leaving here drops the whole checkbox edit, and
												// nothing is written.
												if (ModalPluginOpenedResult != (int)DialogResult.Yes)
												{
													return;
												}
											}
												
											// A non-zero amount already paid is added: 40 paid
											// plus a 60 statement line books 100. Otherwise only
											// the statement amount is booked.
											decimal? gezahlt = row.GetNullableValue<decimal>(gezahltBetragColumn);
											if (gezahlt != null && gezahlt.Value != 0)
											{
												BuchungsBetrag = gezahlt.Value + BuchungsbetragQuelle.Value;
											}
											else
											{
												BuchungsBetrag = BuchungsbetragQuelle.Value;
											}
											
											BuchungsDatumAUszug = BuchungsdatumQuelle.Value;
										}
									}
								}
							}
						}
					}
				}

				// The pushed value must be a bool, or the cast throws.
				if ((bool)e.Value)
				{
					// BuchungsDatum sollte in Info-Spalte gefüllt sein, wenn neuer Wert darin steht dann Erhalten
					SetBuchung(e.RowIndex, row, BuchungsBetrag, BuchungsDatumAUszug);
				}
				else
				{
					// Unticking returns the Vorgang to aktiv and removes the paid amount.
					row[vgiColumn] = (int)TVorgangStatus_FixedChoice.ID.aktiv;
					row[gezahltBetragColumn] = DBNull.Value;

					// Marks the cell dirty so the grid commits the change.
					DGVMainOffenePosten.NotifyCurrentCellDirty(true);
				}

				// Aktualiesieren des OP und Mahnungsverlaufs
				DGVMainOffenePosten.Refresh();
			}
			else if (DGVMainOffenePosten.Columns[e.ColumnIndex] == GebuchtDatumColumn)
			{
				// A null or DBNull value clears the date, and any other value must be a DateTime.
				SetBuchungsDatum(e.RowIndex, e.Value);

				// The edit also stamps the Vorgang's Änderungsdatum with the current time.
				DataRow row = DataTableInBindingSourceTools.GetDataRow(DGVMainOffenePosten.DataSource, e.RowIndex);

				// Änderung an Vorgang noch nachziehen (Anmerkung: dauert Laufzeit, einfacher bei der Datenbank trigger einzurichten)
				row[DataColumnParser.FindColumn("Änderungsdatum", row.Table)] = DateTime.Now;

				// Refresh nach Ende des Events -> neuer Wert
				DGVMainOffenePosten.BeginInvoke(new System.Threading.ThreadStart(DGVMainOffenePosten.Refresh));
			}
		}

		/// <summary>
		/// Books a row as paid. An existing DateTime booking date is kept unless
		/// forceNewBuchungsDatum is set, while DBNull or a missing date takes BuchungsDatumNeu.
		/// </summary>
		private void SetBuchung(int GridRowIndex, DataRow row, decimal gezahltBetrag, DateTime BuchungsDatumNeu, bool forceNewBuchungsDatum = false)
		{
			// BuchungsDatum sollte in Info-Spalte gefüllt sein, wenn neuer Wert darin steht dann Erhalten
			if (!(GetBuchungsDatum(GridRowIndex) is DateTime) || forceNewBuchungsDatum)
				SetBuchungsDatum(GridRowIndex, BuchungsDatumNeu);

			// The column names must exist in the row's table, or the lookup throws
			// KeyNotFoundException.
			Dictionary<string, DataColumn> cols = DataColumnParser.GetMappingDictionary(row.Table);
			DataColumn vgiColumn = cols["VorgangStatus"];
			DataColumn gezahltBetragColumn = cols["Betrag gezahlt"];

			// Sets the status to bezahlt and stores the given amount as the amount paid.
			row[vgiColumn] = (int)TVorgangStatus_FixedChoice.ID.bezahlt;
			row[gezahltBetragColumn] = gezahltBetrag;

			// Moves the current cell to this row's Gebucht cell so the dirty flag applies to it.
			// This changes the user's selection.
			DGVMainOffenePosten.CurrentCell = DGVMainOffenePosten[GebuchtColumn.Index, GridRowIndex];
			DGVMainOffenePosten.NotifyCurrentCellDirty(true);
		}

		/// <summary>
		/// Stores or clears the MahnungDatum date of the Vorgang at RowIndex.
		/// </summary>
		private void SetBuchungsDatum(int RowIndex, object dateTime)
		{
			DataRow row = GetBuchungsDatumRow(RowIndex);

			if (dateTime is DBNull || dateTime == null)
			{
				// A row added and never saved is deleted rather than kept with an empty date.
				// Saved rows keep their row with DBNull.
				if (row.RowState == DataRowState.Added)
				{
					row.Delete();
				}
				else
				{
					row[DataColumnParser.FindColumn("Datum", row.Table)] = DBNull.Value;
				}
			}
			else
			{
				// Non-DateTime values throw InvalidCastException here.
				row[DataColumnParser.FindColumn("Datum", row.Table)] = (DateTime)dateTime;
			}

		}
		/// <summary>
		/// Returns the raw cell, either a DateTime or DBNull. It may add a child row through
		/// GetBuchungsDatumRow.
		/// </summary>
		private object GetBuchungsDatum(int RowIndex)
		{
			DataRow row = GetBuchungsDatumRow(RowIndex);

			return row[DataColumnParser.FindColumn("Datum", row.Table)];
		}
		/// <summary>
		/// Finds the child row of the Vorgang through the relation "TVorgang_TVorgangDatum" whose
		/// date type is MahnungDatum. If there is none, it creates and adds one.
		/// </summary>
		private DataRow GetBuchungsDatumRow(int RowIndex)
		{
			DataRow thisRow = DataTableInBindingSourceTools.GetDataRow(DGVMainOffenePosten.DataSource, RowIndex);
			DataRelation Child_Relation = thisRow.Table.ChildRelations["TVorgang_TVorgangDatum"];

			object vorgangID = thisRow[Child_Relation.ParentColumns[0]];
			string vorgangIDColumnName = Child_Relation.ChildColumns[0].ColumnName;
			// The filter writes the Vorgang key as text. For key 42 with child column VorgangID it
			// starts "([VorgangID]=42) AND" and then compares the date-type column with the
			// MahnungDatum ID.
			string fil = $@"([{vorgangIDColumnName}]={vorgangID}) AND ([{
				new TVorgangDatumTyp_FixedChoice().PrimaryKey
				}]={(int)TVorgangDatumTyp_FixedChoice.ID.MahnungDatum})";

			DataRow[] rows = Child_Relation.ChildTable.Select(fil);
			DataRow rowNeu;

			// With no match a new row is built, handed the same filter, and added to the child
			// table.
			if (rows.Length == 0)
			{
				rowNeu = Child_Relation.ChildTable.NewRow();
				DataTableInBindingSourceTools.ApplyFiltersToRow(rowNeu, new[] { fil });

				Child_Relation.ChildTable.Rows.Add(rowNeu);
			}
			else
			{
				// If several rows match, only the first is used.
				rowNeu = rows[0];
			}

			return rowNeu;
		}

		/// <summary>
		/// Booking date for statements: the DatumBuchung date if set and not DateTime.MinValue,
		/// otherwise today.
		/// </summary>
		private DateTime DatumKonoauszug
		{
			get
			{
				if (DatumBuchung.Date != null && (DateTime)DatumBuchung.Date != DateTime.MinValue)
				{
					return (DateTime)DatumBuchung.Date;
				}
				else
				{
					return DateTime.Today;
				}
			}
		}

		// Weil wir aktuell keine Berechnung mehr in der Datenbank hinterlegen, müssen wir das Berechnungsereigniss im Programm lösen
		private void BindCalculation(OKBindingSource BS)
		{
			// Removing first keeps exactly one subscription when called repeatedly. Removing a
			// handler that was never added does nothing.
			BS.ListChanged -= CalculateAllRowsSum;
			BS.ListChanged += CalculateAllRowsSum;
		}
		private void UnbindCalculation(OKBindingSource BS)
		{
			BS.ListChanged -= CalculateAllRowsSum;
		}

		/// <summary>
		/// True while disposal is under way, either from Control.Disposing or from the manually set
		/// flag, and false again once IsDisposed is true.
		/// </summary>
		private bool IsDisposing
		{
			get { return (this.Disposing || isDisposing) && !IsDisposed; }
			// The setter changes only the manual flag.
			set { isDisposing = value; }
		}
	}
}
