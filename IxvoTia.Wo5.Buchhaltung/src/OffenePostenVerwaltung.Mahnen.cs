/*
 * Builds the dunning menus for the open-items grid, from a reminder up to the third dunning
 * notice. It builds them either for a context menu or for the dropdown of a split button. Both
 * builders read the dunning level of the grid's current row and put a check image on the matching
 * stage. Each entry carries a Local_CallType_OffenePostenMahnen value and the shared handler
 * Mahnen, which forwards the click to Prepare_MahnJob. The split-button dropdown is rebuilt
 * whenever that button receives focus, so its check mark follows the selected row.
 */
using IxvoTia.OfficeKit;
using IxvoTia.Wo5.Buchhaltung.Properties;
using IxvoTia.Wo5.GUITools;
using System;
using System.Windows.Forms;

namespace IxvoTia.Wo5.Buchhaltung
{
	public sealed partial class OffenePostenVerwaltung : OfficeKit.GUIBase.BaseForms.Wo5MasterDetailFiltered, IBankauszugGridAccess
	{
		#region ContextMenu

		/// <summary>
		/// MainCall true fills the grid's own context menu. False fills ContextMenuDetail and shows
		/// it at once.
		/// </summary>
		private void CreateCMIDetail_Mahnen(bool MainCall)
		{
			// Only the target being filled is cleared first, so repeated calls replace its entries
			// instead of appending duplicates.
			if (MainCall) { DGVMainOffenePosten.KitContextMenuItems.Items.Clear(); }
			else { ContextMenuDetail.Items.Clear(); }
			// Entries are first collected in this temporary container. Only at the end are they
			// handed to the chosen target.
			IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItems KCMI = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItems();
			ContextMenuDetail.PluginStyle = PCS;
			// -1 stays when there is no data or no current row. The mapping below treats it like
			// level 1, so the reminder is checked by default.
			int Status = -1;
			// Users without write access to bookkeeping get only an explanatory heading and no
			// actions.
			if (UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.Buchhaltung, UserAccessRights.Right.Write))
			{
				KCMI.Items.Add(CMCHelper.CreateMenuHeading("Neuer Mahnvorgang (für ausgewählte Rechnung)"));

				// Mahnstufe der aktuellen Zeile abrufen
				if (DataTableInBindingSourceTools.DataAvailable((BindingSource)DGVMainOffenePosten.DataSource))
				{
					DataGridViewRow Row = DGVMainOffenePosten.CurrentRow;
					if (Row != null)
					{
						// The cell value is unboxed directly as int from the Mahnstufe column of
						// the current row.
						Status = (int)Row.Cells[FieldName_Mahnstufe_FixedChoiceID].Value;
					}
				}

				// The stage mapping runs 1 or -1 to reminder, 2 to first, 3 to second, and 4 or
				// more to third. For example, 5 checks the third stage, while 0 checks no stage at
				// all.
				if (Status == 1 || Status == -1)
				{
					// Image bei "Zahlungserinnerung" setzen
					KCMI.Items.Add(CMCHelper.CreateItem("Zahlungserinnerung drucken", Resources.Check_16, Local_CallType_OffenePostenMahnen.Zahlungserinnerung_Print, Mahnen));
					// Only the print entry of a stage gets the image. The PDF and e-mail entries
					// never do.
					KCMI.Items.Add(CMCHelper.CreateItem("Zahlungserinnerung als PDF speichern", Local_CallType_OffenePostenMahnen.Zahlungserinnerung_AsPDF, Mahnen));
					KCMI.Items.Add(CMCHelper.CreateItem("Zahlungserinnerung als EMail senden", Local_CallType_OffenePostenMahnen.Zahlungserinnerung_AsEMail, Mahnen));
				}
				else
				{
					// Image bei "Zahlungserinnerung" nicht setzen
					KCMI.Items.Add(CMCHelper.CreateItem("Zahlungserinnerung drucken", Local_CallType_OffenePostenMahnen.Zahlungserinnerung_Print, Mahnen));
					KCMI.Items.Add(CMCHelper.CreateItem("Zahlungserinnerung als PDF speichern", Local_CallType_OffenePostenMahnen.Zahlungserinnerung_AsPDF, Mahnen));
					KCMI.Items.Add(CMCHelper.CreateItem("Zahlungserinnerung als EMail senden", Local_CallType_OffenePostenMahnen.Zahlungserinnerung_AsEMail, Mahnen));
				}
				// Separators divide the four stages, giving a block of print, PDF and e-mail for
				// each.
				KCMI.Items.Add(CMCHelper.CreateSeparator());

				if (Status == 2)
				{
					// Image bei "1. Mahnung" setzen
					KCMI.Items.Add(CMCHelper.CreateItem("1.te Mahnung drucken", Resources.Check_16, Local_CallType_OffenePostenMahnen.ErsteMahnung_Print, Mahnen));
					KCMI.Items.Add(CMCHelper.CreateItem("1.te Mahnung als PDF speichern", Local_CallType_OffenePostenMahnen.ErsteMahnung_AsPDF, Mahnen));
					KCMI.Items.Add(CMCHelper.CreateItem("1.te Mahnung als EMail senden", Local_CallType_OffenePostenMahnen.ErsteMahnung_AsEMail, Mahnen));
				}
				else
				{
					// Image bei "1. Mahnung" nicht setzen
					KCMI.Items.Add(CMCHelper.CreateItem("1.te Mahnung drucken", Local_CallType_OffenePostenMahnen.ErsteMahnung_Print, Mahnen));
					KCMI.Items.Add(CMCHelper.CreateItem("1.te Mahnung als PDF speichern", Local_CallType_OffenePostenMahnen.ErsteMahnung_AsPDF, Mahnen));
					KCMI.Items.Add(CMCHelper.CreateItem("1.te Mahnung als EMail senden", Local_CallType_OffenePostenMahnen.ErsteMahnung_AsEMail, Mahnen));
				}
				KCMI.Items.Add(CMCHelper.CreateSeparator());

				if (Status == 3)
				{
					// Image bei "2. Mahnung" setzen
					KCMI.Items.Add(CMCHelper.CreateItem("2.te Mahnung drucken", Resources.Check_16, Local_CallType_OffenePostenMahnen.ZweiteMahnung_Print, Mahnen));
					KCMI.Items.Add(CMCHelper.CreateItem("2.te Mahnung als PDF speichern", Local_CallType_OffenePostenMahnen.ZweiteMahnung_AsPDF, Mahnen));
					KCMI.Items.Add(CMCHelper.CreateItem("2.te Mahnung als EMail senden", Local_CallType_OffenePostenMahnen.ZweiteMahnung_AsEMail, Mahnen));
				}
				else
				{
					// Image bei "2. Mahnung" nicht setzen
					KCMI.Items.Add(CMCHelper.CreateItem("2.te Mahnung drucken", Local_CallType_OffenePostenMahnen.ZweiteMahnung_Print, Mahnen));
					KCMI.Items.Add(CMCHelper.CreateItem("2.te Mahnung als PDF speichern", Local_CallType_OffenePostenMahnen.ZweiteMahnung_AsPDF, Mahnen));
					KCMI.Items.Add(CMCHelper.CreateItem("2.te Mahnung als EMail senden", Local_CallType_OffenePostenMahnen.ZweiteMahnung_AsEMail, Mahnen));
				}
				KCMI.Items.Add(CMCHelper.CreateSeparator());

				// The >= comparison keeps any level above 4 on the third stage, because no higher
				// stage is offered.
				if (Status >= 4)
				{
					// Image bei "3. Mahnung" setzen
					KCMI.Items.Add(CMCHelper.CreateItem("3.te Mahnung drucken", Resources.Check_16, Local_CallType_OffenePostenMahnen.DritteMahnung_Print, Mahnen));
					KCMI.Items.Add(CMCHelper.CreateItem("3.te Mahnung als PDF speichern", Local_CallType_OffenePostenMahnen.DritteMahnung_AsPDF, Mahnen));
					KCMI.Items.Add(CMCHelper.CreateItem("3.te Mahnung als EMail", Local_CallType_OffenePostenMahnen.DritteMahnung_AsEMail, Mahnen));
				}
				else
				{
					// Image bei "3. Mahnung" nicht setzen
					KCMI.Items.Add(CMCHelper.CreateItem("3.te Mahnung drucken", Local_CallType_OffenePostenMahnen.DritteMahnung_Print, Mahnen));
					KCMI.Items.Add(CMCHelper.CreateItem("3.te Mahnung als PDF speichern", Local_CallType_OffenePostenMahnen.DritteMahnung_AsPDF, Mahnen));
					KCMI.Items.Add(CMCHelper.CreateItem("3.te Mahnung als EMail", Local_CallType_OffenePostenMahnen.DritteMahnung_AsEMail, Mahnen));
				}
			}
			else
			{
				KCMI.Items.Add(CMCHelper.CreateMenuHeading("Diese Funktion kann mit dem aktuell angemeldetetn Benutzer nicht ausgeführt werden!"));
			}

			// The items are copied one by one into the grid's own menu, so they appear at top
			// level rather than nested in the container.
			if (MainCall)
			{
				for (int i = 0; i < KCMI.Items.Count; i++)
				{
					DGVMainOffenePosten.KitContextMenuItems.Items.Add(KCMI.Items[i]);
				}
			}
			else
			{
				// The detail menu takes the whole container as a single entry and is then opened
				// immediately.
				ContextMenuDetail.Items.Add(KCMI);
				ContextMenuDetail.Show();
			}
		}
		#endregion ContextMenu
		#region Allgemein

		/// <summary>
		/// Rebuilding on focus lets the check mark reflect the row selected at that moment.
		/// </summary>
		private void OkButtonMahnenSplit_GotFocus(object sender, EventArgs e)
		{
			CreateCMI_Mahnen();
		}
		/// <summary>
		/// The dropdown offers only the print action of each stage, in the same order and with the
		/// same level mapping as the context menu.
		/// </summary>
		private void CreateCMI_Mahnen()
		{
			// Clearing first keeps the dropdown at exactly four entries after repeated focus
			// events.
			OkButtonMahnenSplit.KitContextMenuItems.Items.Clear();
			int Status = -1;

			// Mahnstufe der aktuellen Zeile abrufen
			if (DataTableInBindingSourceTools.DataAvailable((BindingSource)DGVMainOffenePosten.DataSource))
			{
				DataGridViewRow Row = DGVMainOffenePosten.CurrentRow;
				if (Row != null)
				{
					Status = (int)Row.Cells[FieldName_Mahnstufe_FixedChoiceID].Value;
				}
			}

			if (Status == 1 || Status == -1)
			{
				// Image bei "Zahlungserinnerung" setzen
				OkButtonMahnenSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("Zahlungserinnerung (für ausgewählte Rechnung)", Resources.Check_16, Local_CallType_OffenePostenMahnen.Zahlungserinnerung_Print, Mahnen));
			}
			else
			{
				// Image bei "Zahlungserinnerung" nicht setzen
				OkButtonMahnenSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateItem(PrintDisplay_Zahlungserinnerung, Local_CallType_OffenePostenMahnen.Zahlungserinnerung_Print, Mahnen));
			}

			if (Status == 2)
			{
				// Image bei "1. Mahnung" setzen
				OkButtonMahnenSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("1.te Mahnung (für ausgewählte Rechnung)", Resources.Check_16, Local_CallType_OffenePostenMahnen.ErsteMahnung_Print, Mahnen));
			}
			else
			{
				// Image bei "1. Mahnung" nicht setzen
				OkButtonMahnenSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("1.te Mahnung", Local_CallType_OffenePostenMahnen.ErsteMahnung_Print, Mahnen));
			}

			if (Status == 3)
			{
				// Image der "2. Mahnung" setzen
				OkButtonMahnenSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("2.te Mahnung (für ausgewählte Rechnung)", Resources.Check_16, Local_CallType_OffenePostenMahnen.ZweiteMahnung_Print, Mahnen));
			}
			else
			{
				// Image der "2. Mahnung" nicht setzen
				OkButtonMahnenSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("2.te Mahnung", Local_CallType_OffenePostenMahnen.ZweiteMahnung_Print, Mahnen));
			}

			// Levels of 4 or higher put the check on the third notice.
			if (Status >= 4)
			{
				OkButtonMahnenSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("3.te Mahnung (für ausgewählte Rechnung)", Resources.Check_16, Local_CallType_OffenePostenMahnen.DritteMahnung_Print, Mahnen));
			}
			else
			{
				OkButtonMahnenSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("3.te Mahnung", Local_CallType_OffenePostenMahnen.DritteMahnung_Print, Mahnen));
			}
		}

		/// <summary>
		/// All menu entries share this handler. Sender and event args go unchanged to
		/// Prepare_MahnJob.
		/// </summary>
		private void Mahnen(object sender, EventArgs e)
		{
			Prepare_MahnJob(sender, e);
		}
		#endregion Allgemein
	}
}
