/*
 * Handles locking of earlier cash reports and the previous month's main cash book, plus window
 * refresh, closing, disposal, print menus and the stored settings memento of the Zaehlprotokoll
 * window. MustLockVorbericht and VorberichtSperren both pick the rows of TKassenbericht dated
 * before a given day. The first only reports whether locking is due, while the second asks the
 * user, stamps the rows and locks the cash book. InvokeRefreshData and RefreshData share
 * RefreshInvokeTicket so that only the newest queued refresh runs. OnClosing and Dispose both call
 * CleanupDataViews, which returns early once the grid is already detached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Remoting.Data;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.Wo5.Buchhaltung.Properties;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.Buchhaltung
{
	/// <summary>
	/// Zusammenfassung für Zaehlprotokoll.
	/// </summary>
	public partial class Zaehlprotokoll : KitModelessWindow
	{
		/// <summary>
		/// Returns true when earlier reports or the previous month's main cash book still need
		/// locking. It changes nothing; VorberichtSperren performs the matching steps.
		/// </summary>
		private bool MustLockVorbericht(DateTime Datum)
		{
			// Selects rows dated before Datum, sorted ascending by colDatum, so the last array
			// element is the latest earlier report.
			DataRow[] VorbErfassung = TKassenbericht.Select(
				new LESS<DateTime>(new DBFIELD<DateTime>(colDatum.ColumnName), new LITERAL<DateTime>(Datum))
				.Render<EXPRESSION_RenderingAttribute>(new StringBuilder(), new List<object>(), null).ToString(),
				colDatum.ColumnName);

			if (VorbErfassung == null || VorbErfassung.Length == 0)
			{
				// With no earlier rows, a Zusatzkassenbuch always counts as needing the lock.
				if (IsZusatzkassenbuch)
				{
					// wir dürfen davon ausgehen, dass sämtliche nicht gesparten Vorberichte ordnungsgemäß
					// als vorhergehende KBs zugeordnet wurden
					return true;
				}
				else
				{
					// in desem Fall wird nur das Hauptkassenbuch des vorhergehenden Monats zur Sperre vorgeschlagen
					KassenBuchSperrHelper SPHLP = new KassenBuchSperrHelper(new DateTime(Datum.Year, Datum.Month, 1).AddDays(-1), GetPersonEigen(), TKassenBuchTyp_FixedChoice.ID.Normal);
					// The lock date is the last day of the month before Datum; AddDays(-1) on the
					// first of January rolls back into the previous December. Nothing is proposed
					// when that book is missing or already locked.
					if (!SPHLP.IsKassenbuchExisting || SPHLP.IsKassenbuchGesperrt) { return false; }
					return true;
				}
			}
			else
			{
				/* sobald das KB, in dem der aktuelle KB enthalten ist, gesperrt ist und
				 * dadurch ein Datum hat (trifft nur für Zusatzkassenbücher zu, da das Hauptkassenbuch
				 * ganz sicher ungesperrt ist
				 * */
				if (VorbErfassung[VorbErfassung.Length - 1][colDatumSperrung] is DateTime) { return false; }

				// Only the latest earlier row's colDatumSperrung is checked; older rows are
				// assumed to follow it.
				return true;
			}
		}

		/// <summary>
		/// Returns true when nothing is left to lock or locking succeeded. It returns false when
		/// the user declines FrageVorberichtSperren or when KassenbuchSperren reports failure. A
		/// failure while stamping rows is rethrown as FatalPluginErrorException instead of
		/// returning.
		/// </summary>
		private bool VorberichtSperren(DateTime Datum)
		{
			// eine Überprüfung auf das Zusatzkassenbuch wurde oben beim Laden schon vorgenommen
			// letzterer ist also in keinem Fall gesperrt

			// offene Vorberichte suchen
			DataRow[] VorbErfassung = TKassenbericht.Select(
				new LESS<DateTime>(new DBFIELD<DateTime>(colDatum.ColumnName), new LITERAL<DateTime>(Datum))
				.Render<EXPRESSION_RenderingAttribute>(new StringBuilder(), new List<object>(), null).ToString(),
				colDatum.ColumnName);

			if (VorbErfassung == null || VorbErfassung.Length == 0)
			{
				// Earlier Zusatzkassenbuch entries cannot be found here, so the user is only
				// warned and the call counts as done.
				if (IsZusatzkassenbuch)
				{
					MessageBox.Show("Vorhergehende, zugehörige offene Laden-Zusatzkassenbücher" + Environment.NewLine
					+ "dürfen jetzt nicht mehr bearbeitet werden." + Environment.NewLine
					+ "Da diese jedoch nicht automatisch ermittelt werden können," + Environment.NewLine
					+ "sollten Sie diese anschließend händisch sperren!", "offene Laden-Zusatzkassenbücher sperren",
					MessageBoxButtons.OK, MessageBoxIcon.Warning);

					return true;
				}
				else
				{
					// in desem Fall wird nur das Hauptkassenbuch des vorhergehenden Monats gesperrt

					DateTime LockDate = new DateTime(Datum.Year, Datum.Month, 1).AddDays(-1);

					KassenBuchSperrHelper SPHLP = new KassenBuchSperrHelper(LockDate, GetPersonEigen(), TKassenBuchTyp_FixedChoice.ID.Normal);
					// A missing or already locked book needs no action and counts as success.
					if (!SPHLP.IsKassenbuchExisting || SPHLP.IsKassenbuchGesperrt) { return true; }

					if (FrageVorberichtSperren(LockDate))
					{
						// The book lock uses the database time from Db_Now_Short.
						return SPHLP.KassenbuchSperren(DbAccessHelpers.Db_Now_Short, true);
					}
				}
			}
			else
			{
				/* sobald das KB, in dem der aktuelle KB enthalten ist, gesperrt ist und
				 * dadurch ein Datum hat (trifft nur für Zusatzkassenbücher zu, da das Hauptkassenbuch
				 * ganz sicher ungesperrt ist
				 * */
				if (VorbErfassung[VorbErfassung.Length - 1][colDatumSperrung] is DateTime) { return true; }

				// The question shows the date of the latest earlier report.
				if (FrageVorberichtSperren((DateTime)(VorbErfassung[VorbErfassung.Length - 1][colDatum])))
				{

					// alle VorbErfassungen sperren (einzeln, weil nur auf diese Art die DB-Integrität garantiert ist)
					DateTime LockDate = Datum.Date.AddDays(-1);
					try
					{
						// Rows are stamped with the local DateTime.Today, not with the database
						// time used for the cash book lock.
						DateTime SperreDate = DateTime.Today;

						foreach (DataRow r in VorbErfassung)
						{
							// Only rows without a lock date are stamped; existing dates stay
							// unchanged.
							if (!(r[colDatumSperrung] is DateTime)) { r[colDatumSperrung] = SperreDate; }
						}

						// Called with the day before Datum as the limit.
						rth.ZeilenSperren(LockDate);

						// sie wurden konsolidiert als für's KB-Parent gesperrt gezählt
						KassenBuchSperrHelper SPHLP = new KassenBuchSperrHelper(new DateTime(Datum.Year, Datum.Month, 1).AddDays(-1), GetPersonEigen(), TKassenBuchTyp_FixedChoice.ID.Normal);

						// The previous month's main book is locked only if it exists and is still
						// open; otherwise this step is skipped without error.
						if (SPHLP.IsKassenbuchExisting && !SPHLP.IsKassenbuchGesperrt)
						{
							SPHLP.KassenbuchSperren(DbAccessHelpers.Db_Now_Short, true);
						}

						Owner.LockStartAmountInGUI();
					}
					catch (Exception ex)
					{
						// On any failure the error is logged first, then the user is told to close
						// without saving, and finally the exception is rethrown.
						ApplicationErrorHandling.WriteMessageFileToLog("KassenBuchError.log",
							"Fehler beim Sperren der Einträge bis " + LockDate.ToShortDateString() + "!" + Environment.NewLine
							+ ErrorHandler.GetDebugInfo(ex));

						MessageBox.Show("Fehler beim Sperren der notwendigen Einträge!" + Environment.NewLine
						+ "Das offene Laden-Kassenbuch muss ohne Speichern geschlossen werden, um Fehler in der Datenbank zu vermeiden." + Environment.NewLine
						+ "Öffnen Sie das offene Laden-Kassenbuch anschließend erneut, um den Vorgang zu wiederholen.",
							"offene Laden-Kassenbuch: Fehler",
							MessageBoxButtons.OK, MessageBoxIcon.Warning);

						throw new ErrorHandler.FatalPluginErrorException(ex);
					}

					return true;
				}
			}
			return false;
		}

		private void BtnLockPrevious_Click(object sender, EventArgs e)
		{
			// The GUI is rebuilt only on success, so a declined question leaves the window as it
			// is.
			if (VorberichtSperren(DateTime.Today))
			{
				InitGUI(sender, false);
			}
		}

		/// <summary>
		/// Takes MAX over the in-memory rows that match DV.RowFilter. If that is not an int, for
		/// example DBNull when no row matches, the database is queried for the whole calendar year
		/// of Date4Year. The result is 0 when neither gives an int.
		/// </summary>
		private int GetMaxLNum(DateTime Date4Year)
		{
			object o = TKassenbericht.Compute("MAX([" + colLaufendeNummer.ColumnName + "])", DV.RowFilter);
			if (!(o is int))
			{
				using (IDbAccessHelpers DB = DbManager.CreateMainDbAccess("KasBer_MaxLNum"))
				{
					o = DB.ExecuteScalarExt("SELECT MAX([LaufendeNummer]) FROM TKassenbericht WHERE YEAR([Datum])=" + Date4Year.Year.ToString());
				}
			}

			return o is int ? (int)o : 0;
		}

		private int GetPersonEigen()
		{
			// Needs at least one row in the first table. It returns -1 when no "Person" column
			// exists.
			DataColumn personei = DataColumnParser.FindColumn("Person", DS.Tables[0]);

			if (personei != null)
			{
				return (int)DS.Tables[0].Rows[0][personei];
			}
			else
			{
				return -1;
			}
		}


		public SettingsManager.SettingsDictionaryContainer Settings { get; private set; }

		public int? EigenHistID
		{
			get
			{
				// Only a found int is cached; a null result is read again on every access.
				if (!_EigenHistID.HasValue)
				{
					_EigenHistID = DS.Tables[0].Rows[0][colPersonEigenHistID] is int ? (int?)DS.Tables[0].Rows[0][colPersonEigenHistID] : null;
				}

				return _EigenHistID;
			}
		}
		public int EigenID
		{
			get
			{
				// Unlike EigenHistID this is read on each access with no caching.
				return (int)DS.Tables[0].Rows[0][colPersonID];
			}
		}

		internal void InvokeRefreshData()
		{
			// Each call stores a fresh ticket object before queueing RefreshData on the UI thread.
			// With three quick calls, only the third ticket matches when the queued calls run.
			this.BeginInvoke(new ParameterizedThreadStart(RefreshData), RefreshInvokeTicket = new object());
		}
		private void RefreshData(object InvokeTicket)
		{
			// Stale queued calls end here.
			if (RefreshInvokeTicket != InvokeTicket) { return; }

			TagesabschlussData td;
			if (CurrentSelectedDay.HasValue && GetData(CurrentSelectedDay.Value, out td))
			{
				// When the loaded data equals CurrentData, no rebuild happens.
				if (CurrentData.Equals(td)) { return; }

				InitGUI(null, true);
				BindPage3();
			}
		}

		private void BtnForewardOK_Click(object sender, EventArgs e)
		{
			InitGUI(sender, false);
			// Switching to the Tagesabschluss page happens only from the Zaehlprotokoll page; the
			// page is added at most once.
			if (OKNavigatorContent.SelectedPage == PageZaehlprotokoll)
			{
				if (!OKNavigatorContent.Pages.Contains(PageTagesabschluss))
				{
					OKNavigatorContent.Pages.Add(PageTagesabschluss);
				}

				ConnectKorrespondingKassenbuchDetails();

				BindPage3();
				BtnForewardOK.Visible = true;
				OKNavigatorContent.SelectedPage = PageTagesabschluss;
			}
		}

		private void btClose_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			End();
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			int DataChanged = 0;

			// Bit flag: becomes 1 if either table has added, deleted or modified rows.
			DataChanged |= TKassenbericht.Select(null, null, DataViewRowState.Added | DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent).Length > 0 ? 1 : 0;
			DataChanged |= DS.Tables["TZaehlprotokoll"].Select(null, null, DataViewRowState.Added | DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent).Length > 0 ? 1 : 0;

			TagesabschlussData td;
			// Stays Vague, and kbIndex stays -1, when no data exists for dtInit's date.
			KassenberichtState kbs = KassenberichtState.Vague;
			int kbIndex = -1;
			if (GetData((DateTime)dtInit.Date, out td))
			{
				kbIndex = GetKassenberichtIndex();
				kbs = GetKassenberichtState(td, kbIndex);
			}

			// The message is only informative; it does not cancel closing.
			if (DataChanged > 0 && kbs == KassenberichtState.NotExist_MustLockExisting)
			{
				MessageBox.Show("Ein oder mehrere Kassenberichte enthalten noch ungespeicherte Informationen." + Environment.NewLine
				+ "Diese Daten werden direkt beim 'Drucken -> Kassenbericht' gespeichert, " + Environment.NewLine + Environment.NewLine
				+ "oder sie werden beim Schließen bzw. Abbrechen des offene Laden-Kassenbuches" + Environment.NewLine + "gemeinsam mit anderen offene Laden-Kassenbuchänderungen gespeichert bzw. verworfen.",
					"Kassenbericht", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}

			base.OnClosing(e);
			// Views are cleaned only when no handler cancelled the close.
			if (!e.Cancel)
			{
				CleanupDataViews();
			}
		}

		internal OKBindingSource[] BindingSources4Cleanup4Save
		{
			get
			{
				// A disposed window yields an empty array instead of touching its grids.
				if (IsDisposed) { return new OKBindingSource[0]; }

				List<OKBindingSource> ds = new List<OKBindingSource>();
				// A grid's source is included only when it is bound to a DataView.
				if (DGVZaehlprotokoll.DataSource != null && DGVZaehlprotokoll.DataSource.List is DataView)
				{
					ds.Add(DGVZaehlprotokoll.DataSource as OKBindingSource);
				}
				if (DGVAusgabenBetrieblich.DataSource != null && DGVAusgabenBetrieblich.DataSource.List is DataView)
				{
					ds.Add(DGVAusgabenBetrieblich.DataSource as OKBindingSource);
				}
				return ds.ToArray();
			}
		}

		private void CleanupDataViews()
		{
			if (DGVAusgabenBetrieblich == null || DGVAusgabenBetrieblich.DataSource == null) { return; }

			DataView dv = DataTableInBindingSourceTools.GetAttachedDataView(DGVAusgabenBetrieblich.DataSource);
			if (dv != null)
			{
				// The grid is unbound before CleanDV so it no longer points at the view being
				// cleaned. A second call then returns at the early check.
				DGVAusgabenBetrieblich.DataSource = null;
				DataSetHelpers.CleanDV(dv);
			}
		}

		#region serializing stuff
		private static KassenberichtMemento KBMemento
		{
			get
			{
				// Loaded once into the static _Memento and shared by all windows. A missing file
				// or a result that is not a KassenberichtMemento leads to a new empty memento.
				if (_Memento == null)
				{
					string m_path = GetMementoPath();
					if (File.Exists(m_path)) { _Memento = IxvoTia.OfficeKit.Memento.Memento.Deserializer.FromDisk(m_path, false) as KassenberichtMemento; }
					if (_Memento == null) { _Memento = new KassenberichtMemento(); }
				}
				return _Memento;
			}
		}

		private static string GetMementoPath()
		{
			string mb = Path.Combine(OfficeKitHelpers.GetAssemblyStorageFolder(typeof(Zaehlprotokoll).Assembly), typeof(Zaehlprotokoll).Name + ".mem");

			// If mb is already an absolute path, Path.Combine returns mb unchanged.
			return Path.Combine(OfficeKitHelpers.GetInstallationBasePath(), mb);
		}
		#endregion serializing stuff

		#region local menu handling
		private void OkButtonPrintZaehlprotokollSplit_GotFocus(object sender, EventArgs e)
		{
			// Shows a placeholder heading until the drop-down builds the real items.
			OkButtonPrintZaehlprotokollSplit.KitContextMenuItems.Items.Clear();
			OkButtonPrintZaehlprotokollSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateMenuHeading("creating..."));
		}

		private void OkButtonPrintZaehlprotokollSplit_DropDown(object sender, ContextPositionMenuArgs e)
		{
			CreatePrintZaehlprotokollContextMenuItems();
		}
		/// <summary>
		/// Rebuilt on each drop-down. Both items call cmdPrint_Execute and differ only in the
		/// Local_CallType_Print value.
		/// </summary>
		private void CreatePrintZaehlprotokollContextMenuItems()
		{
			OkButtonPrintZaehlprotokollSplit.KitContextMenuItems.Items.Clear();

			OkButtonPrintZaehlprotokollSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateMenuHeading("Zählprotokoll"));
			OkButtonPrintZaehlprotokollSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("drucken", Local_CallType_Print.Print_Zaehlprotokoll, cmdPrint_Execute));
			OkButtonPrintZaehlprotokollSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("als PDF abspeichern", Resources.Pdf_16, Local_CallType_Print.Print_Zaehlprotokoll_AsPDF, cmdPrint_Execute));
		}

		private void OkButtonPrintTagesberichtSplit_GotFocus(object sender, EventArgs e)
		{
			OkButtonPrintTagesberichtSplit.KitContextMenuItems.Items.Clear();
			OkButtonPrintTagesberichtSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateMenuHeading("creating..."));
		}

		private void OkButtonPrintTagesberichtSplit_DropDown(object sender, ContextPositionMenuArgs e)
		{
			CreatePrintTagesberichtContextMenuItems();
		}
		/// <summary>
		/// Same pattern as the Zaehlprotokoll menu, using the Tagesbericht call types.
		/// </summary>
		private void CreatePrintTagesberichtContextMenuItems()
		{
			OkButtonPrintTagesberichtSplit.KitContextMenuItems.Items.Clear();

			OkButtonPrintTagesberichtSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateMenuHeading("Tagesbericht"));
			OkButtonPrintTagesberichtSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("drucken", Local_CallType_Print.Print_Tagesbericht, cmdPrint_Execute));
			OkButtonPrintTagesberichtSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("als PDF abspeichern", Resources.Pdf_16, Local_CallType_Print.Print_Tagesbericht_AsPDF, cmdPrint_Execute));
		}
		#endregion local menu handling



		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				if (ZaehlProtTable != null)
				{
					// The handler is detached before the table reference is cleared, so the table
					// no longer calls back into this window.
					ZaehlProtTable.ColumnChanged -= new DataColumnChangeEventHandler(ZaehlProtTable_ColumnChanged);
					ZaehlProtTable = null;
				}
				CleanupDataViews();
				PCS = null;
			}
			// DS is cleared even when disposing is false.
			if (DS != null)
			{
				DS = null;
			}
			base.Dispose(disposing);
		}
	}
}
