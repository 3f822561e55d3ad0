/*
 * Handles a letter form's choice of how template content merges with what is already typed, and
 * the e-mail attachments kept as rows of a data table behind a binding source. Each attachment row
 * has a description (Beschreibung), its bytes in Content (the column is added on demand if the
 * table lacks it) and a StorageLocation. AddAttachment adds rows under unique names and
 * RefreshAttachmentsGUI rebuilds one button per row, loading missing bytes by storage location.
 * CleanupAttachmentTempData stores new attachments through StoreNewAttachment, strips the bytes
 * from the rows and collects the files of deleted rows. DeleteAlreadyStoredNewAttachments removes
 * the files already written for rows still in Added state.
 */
namespace IxvoTia.Wo5.Korrespondenz
{
	using IxvoTia.OfficeKit.Data.Conditions;
	using IxvoTia.OfficeKit.Data.Conditions.Objects;
	using IxvoTia.OfficeKit.GUIBase.BaseForms;
	using IxvoTia.OfficeKit.Krypton.Toolkit;
	using IxvoTia.OfficeKit.Shared;
	using IxvoTia.Wo5.GUITools;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;

	/// <summary>
	/// Brief-Eingabemaske Diskrete-Anwendung
	/// </summary>
	public sealed partial class KorrespondenzDiskret : Wo5MaskOnlyInputWindow
	{
		/// <summary>
		/// Both options default to Ersetzen, so when the relevant fields are empty no dialog
		/// appears and the template simply replaces them. For the "Kurzbrief" configuration only
		/// the editor text decides whether to ask; otherwise a non-empty subject or editor text
		/// does.
		/// </summary>
		private void DetermineEinfuegOptionen()
		{
			this.EinfuegeOption_Betreff = EinfuegeOption.Ersetzen;
			this.EinfuegeOption_Text = EinfuegeOption.Ersetzen;
			bool flag = false;
			if (this.ConfigIdF == "Kurzbrief")
			{
				if (!string.IsNullOrEmpty(this.Editor.Text))
				{
					flag = true;
				}
			}
			else if (!string.IsNullOrEmpty(this.Betreff.Text) || !string.IsNullOrEmpty(this.Editor.Text))
			{
				flag = true;
			}
			if (flag)
			{
				using (VorlageEinfuegeOptionen VorlageEinfuegeOptionen = new VorlageEinfuegeOptionen())
				{
					// For "Kurzbrief" the subject group is hidden and insertion at the start is
					// preselected. Otherwise subject replacement is preselected only when the
					// subject is empty, and text replacement only when the editor is empty.
					if (this.ConfigIdF == "Kurzbrief")
					{
						VorlageEinfuegeOptionen.GrpBetreff.Visible = false;
						VorlageEinfuegeOptionen.RbTextAmAnfang.Checked = true;
					}
					else
					{
						VorlageEinfuegeOptionen.GrpBetreff.Visible = true;
						VorlageEinfuegeOptionen.ChBetreffErsetzen.Checked = string.IsNullOrEmpty(this.Betreff.Text);
						if (string.IsNullOrEmpty(this.Editor.Text))
						{
							VorlageEinfuegeOptionen.RbTextErsetzen.Checked = true;
						}
						else
						{
							VorlageEinfuegeOptionen.RbTextAmAnfang.Checked = true;
						}
					}
					// Cancelling sets both options to NichtEinfügen, so nothing is inserted. On OK
					// an unchecked subject box means NichtEinfügen, and the text falls through
					// start, then replace, then end.
					if (VorlageEinfuegeOptionen.ShowDialog(this) == DialogResult.OK)
					{
						if (VorlageEinfuegeOptionen.ChBetreffErsetzen.Checked)
						{
							this.EinfuegeOption_Betreff = EinfuegeOption.Ersetzen;
						}
						else
						{
							this.EinfuegeOption_Betreff = EinfuegeOption.NichtEinfügen;
						}
						if (VorlageEinfuegeOptionen.RbTextAmAnfang.Checked)
						{
							this.EinfuegeOption_Text = EinfuegeOption.AmAnfangEinfuegen;
						}
						else if (VorlageEinfuegeOptionen.RbTextErsetzen.Checked)
						{
							this.EinfuegeOption_Text = EinfuegeOption.Ersetzen;
						}
						else
						{
							this.EinfuegeOption_Text = EinfuegeOption.AmEndeEinfuegen;
						}
					}
					else
					{
						this.EinfuegeOption_Betreff = EinfuegeOption.NichtEinfügen;
						this.EinfuegeOption_Text = EinfuegeOption.NichtEinfügen;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the attachment source.
		/// </summary>
		/// <value>The attachment source.</value>
		[DefaultValue(null)]
		[Category("KIT.LateBinding")]
		[Description("BindingSource containing the Email Attachments")]
		public OKBindingSource AttachmentSource
		{
			get
			{
				return _AttachmentSource;
			}
			set
			{
				_AttachmentSource = value;
			}
		}

		/// <summary>
		/// Adds the attachment.
		/// </summary>
		/// <param name="Name">The name.</param>
		/// <param name="Data">The data.</param>
		private void AddAttachment(string Name, byte[] Data)
		{
			// Returns silently when there are no bytes or no binding source.
			if (Data == null)
			{
				return;
			}
			if (this.AttachmentSource == null)
			{
				return;
			}
			DataTable AttachedDataTable = DataTableInBindingSourceTools.GetAttachedDataTable(this.AttachmentSource);
			// The limit counts the current rows of the table; rows already marked deleted are not counted.
			if (AttachedDataTable.Select(null, null, DataViewRowState.CurrentRows).Length >= 10)
			{
				// With 10 current rows the message is shown and nothing is added.
				MessageBox.Show("Es können nur maximal 10 Anhänge hinzugefügt werden!", "office freund", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			DataColumn dataColumn = DataColumnParser.FindColumn("Beschreibung", AttachedDataTable);
			DataColumn dataColumn2 = DataColumnParser.FindColumn("Content", AttachedDataTable);
			// Creating the Content column here gives the bytes somewhere to go; the other
			// attachment methods do the same.
			if (dataColumn2 == null)
			{
				dataColumn2 = AttachedDataTable.Columns.Add("Content", typeof(byte[]));
			}
			DataColumnParser.FindColumn("StorageLocation", AttachedDataTable);
			// Builds the filter Beschreibung = Name and renders it to a string that
			// DataTable.Select accepts.
			DBFIELD<string> Left = new DBFIELD<string>(dataColumn.ColumnName);
			IxvoTia.OfficeKit.Data.Conditions.Compare.EQUAL<string> eQUAL = new IxvoTia.OfficeKit.Data.Conditions.Compare.EQUAL<string>(Left, new LITERAL<string>(Name));
			DataRow[] array = AttachedDataTable.Select(eQUAL.Render<EXPRESSION_RenderingAttribute>(new StringBuilder(), null, null).ToString());
			int num2 = 0;
			string text = Name;
			string extension = Path.GetExtension(Name);
			string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(Name);
			// Finds a free name by numbering the base name: if "Brief.pdf" exists it tries
			// "Brief1.pdf", then "Brief2.pdf", and so on until no row matches.
			while (array.Length != 0)
			{
				text = $"{fileNameWithoutExtension}{++num2}{extension}";
				eQUAL = new IxvoTia.OfficeKit.Data.Conditions.Compare.EQUAL<string>(Left, new LITERAL<string>(text));
				array = AttachedDataTable.Select(eQUAL.Render<EXPRESSION_RenderingAttribute>(new StringBuilder(), null, null).ToString());
			}
			// The new row is filled before it is added to the table; if no row is created, nothing
			// is added and the GUI is not refreshed.
			DataRow DataRow = DataTableInBindingSourceTools.CreateNewShownDataRow(this.AttachmentSource);
			if (DataRow != null)
			{
				DataRow[dataColumn] = text;
				DataRow[dataColumn2] = Data;
				AttachedDataTable.Rows.Add(DataRow);
				this.RefreshAttachmentsGUI();
			}
		}

		/// <summary>
		/// Refreshes the attachments GUI.
		/// </summary>
		private void RefreshAttachmentsGUI()
		{
			if (this.AttachmentSource == null)
			{
				return;
			}
			// Controls are copied to an array before Clear so they can be disposed afterwards. The
			// template button is not disposed, because later steps copy its settings and menu
			// items.
			Control[] oldControls = new Control[this.Anhaenge.Controls.Count];
			this.Anhaenge.Controls.CopyTo(oldControls, 0);
			this.Anhaenge.Controls.Clear();
			foreach (Control oldControl in oldControls)
			{
				if (oldControl != this.AttachmentButtonTemplate)
				{
					oldControl.Dispose();
				}
			}
			DataTable AttachedDataTable = DataTableInBindingSourceTools.GetAttachedDataTable(this.AttachmentSource);
			DataColumn dataColumn = DataColumnParser.FindColumn("Beschreibung", AttachedDataTable);
			DataColumn dataColumn2 = DataColumnParser.FindColumn("Content", AttachedDataTable);
			if (dataColumn2 == null)
			{
				dataColumn2 = AttachedDataTable.Columns.Add("Content", typeof(byte[]));
			}
			DataColumn dataColumn3 = DataColumnParser.FindColumn("StorageLocation", AttachedDataTable);
			// Walks the rows as the binding source shows them and skips items that are not
			// DataRowView.
			foreach (object item in this.AttachmentSource)
			{
				if (!(item is DataRowView DataRowView))
				{
					continue;
				}
				DataRow Row = DataRowView.Row;
				// When Content holds no bytes they are loaded from the storage location. For an
				// Unchanged row AcceptChanges keeps the row Unchanged, so the loaded bytes do not
				// count as an edit. An Added row just takes the value. Any other state throws.
				if (!(Row[dataColumn2] is byte[] array))
				{
					array = this.GetAttachment(Row[dataColumn3].ToString());
					if (array != null)
					{
						if (Row.RowState == DataRowState.Unchanged)
						{
							Row[dataColumn2] = array;
							Row.AcceptChanges();
						}
						else if (Row.RowState == DataRowState.Added)
						{
							Row[dataColumn2] = array;
						}
						else
						{
							throw new InvalidOperationException("Attachments dürfen nur neu hinzugefügt oder unverändert aus der Datenbank sein!");
						}
					}
				}
				// Each button copies the command, style, splitter, palette and size of the
				// template button.
				OKSplitButton oKSplitButton = new OKSplitButton();
				oKSplitButton.KryptonCommand = this.AttachmentButtonTemplate.KryptonCommand;
				oKSplitButton.ButtonStyle = this.AttachmentButtonTemplate.ButtonStyle;
				oKSplitButton.Splitter = this.AttachmentButtonTemplate.Splitter;
				oKSplitButton.PaletteMode = this.AttachmentButtonTemplate.PaletteMode;
				oKSplitButton.Height = this.AttachmentButtonTemplate.Height;
				oKSplitButton.Width = this.AttachmentButtonTemplate.Width;
				oKSplitButton.Text = oKSplitButton.Name = Row[dataColumn].ToString();
				oKSplitButton.ActiveStyle(this.PCS);
				// Size label example: 500 bytes gives "500Byte"; 1536 bytes fails the MByte test
				// (1536/1048576 = 0) but passes 1536/1024 = 1, giving "1.5 KByte" with the
				// culture's decimal separator; 3145728 bytes gives "3 MByte".
				string heading = "Anhang nicht verfügbar!";
				if (array != null)
				{
					int num = array.Length;
					heading = ((num / 1048576 >= 1) ? $"{(double)num / 1048576.0:0.##} MByte" : ((num / 1024 >= 1) ? $"{(double)num / 1024.0:0.##} KByte" : $"{num}Byte"));
				}
				KryptonContextMenuHeading item2 = this.CMCHelper.CreateMenuHeading(oKSplitButton.Text, heading, null, null);
				oKSplitButton.KitContextMenuItems.Items.Add(item2);
				// With bytes, the menu repeats the template's item texts, all handled by
				// AttachmentMenuClick. Without bytes, the text turns dark red and only the delete
				// item is offered.
				if (array != null)
				{
					foreach (KryptonContextMenuItem item3 in this.AttachmentButtonTemplate.KitContextMenuItems.Items)
					{
						oKSplitButton.KitContextMenuItems.Items.Add(this.CMCHelper.CreateItem(item3.Text, oKSplitButton, AttachmentMenuClick));
					}
				}
				else
				{
					oKSplitButton.StateNormal.Content.ShortText.Color1 = Color.DarkRed;
					oKSplitButton.StatePressed.Content.ShortText.Color1 = Color.DarkRed;
					oKSplitButton.StateTracking.Content.ShortText.Color1 = Color.DarkRed;
					oKSplitButton.KitContextMenuItems.Items.Add(this.CMCHelper.CreateItem(this.AttachmentItemDelete.Text, oKSplitButton, AttachmentMenuClick));
				}
				// Tag keeps the DataRow together with its button.
				oKSplitButton.Tag = Row;
				this.Anhaenge.Controls.Add(oKSplitButton);
				oKSplitButton.Parent = this.Anhaenge;
			}
		}

		/// <summary>
		/// Cleanups the attachment temporary data.
		/// </summary>
		/// <returns>System.String[].</returns>
		private string[] CleanupAttachmentTempData(DateTime TimeStamp)
		{
			// Returns null without a binding source; otherwise returns the file paths collected
			// for deleted rows.
			if (this.AttachmentSource == null)
			{
				return null;
			}
			DataTable AttachedDataTable = DataTableInBindingSourceTools.GetAttachedDataTable(this.AttachmentSource);
			DataColumn dataColumn = DataColumnParser.FindColumn("Beschreibung", AttachedDataTable);
			DataColumn dataColumn2 = DataColumnParser.FindColumn("Content", AttachedDataTable);
			if (dataColumn2 == null)
			{
				dataColumn2 = AttachedDataTable.Columns.Add("Content", typeof(byte[]));
			}
			DataColumn dataColumn3 = DataColumnParser.FindColumn("StorageLocation", AttachedDataTable);
			List<string> list = new List<string>();
			// Base folder that is joined with relative storage locations of deleted rows below.
			string attachmentDataPath = GetAttachmentDataPath(string.Empty);
			// Rows is enumerated instead of Select because Select would leave out the Deleted rows
			// handled here.
			foreach (DataRow row in AttachedDataTable.Rows)
			{
				switch (row.RowState)
				{
				// An Added row without a location is written to storage under its description and
				// the timestamp, and the returned location is saved in the row; an empty result
				// throws. Its bytes are cleared in every case, but the row stays Added.
				case DataRowState.Added:
					if (string.IsNullOrEmpty(row[dataColumn3].ToString()))
					{
						string text = StoreNewAttachment(row[dataColumn].ToString(), TimeStamp, row[dataColumn2] as byte[]);
						if (string.IsNullOrEmpty(text))
						{
							throw new InvalidOperationException("Neuer Anhang konnte nicht im Datei-System abgelegt werden!");
						}
						row[dataColumn3] = text;
					}
					row[dataColumn2] = DBNull.Value;
					break;
				case DataRowState.Modified:
					throw new InvalidOperationException("Anhänge dürfen nicht modifiziert werden!");
				// An Unchanged row with a location drops its loaded bytes and accepts the change,
				// so it stays Unchanged. Without a location its bytes are kept.
				case DataRowState.Unchanged:
					if (!string.IsNullOrEmpty(row[dataColumn3].ToString()))
					{
						row[dataColumn2] = DBNull.Value;
						row.AcceptChanges();
					}
					break;
				// A Deleted row's current values cannot be read, so RejectChanges restores them
				// first. Clearing the bytes and calling AcceptChanges makes the row Unchanged, so
				// the final Delete marks it Deleted again without the bytes. The file is collected
				// only if it exists.
				case DataRowState.Deleted:
				{
					row.RejectChanges();
					string text2 = row[dataColumn3].ToString();
					if (!string.IsNullOrEmpty(text2))
					{
						row[dataColumn2] = DBNull.Value;
						row.AcceptChanges();
						text2 = Path.Combine(attachmentDataPath, text2);
						if (File.Exists(text2))
						{
							list.Add(text2);
						}
					}
					row.Delete();
					break;
				}
				}
			}
			// Files are only collected here; deleting them is left to the caller.
			return list.ToArray();
		}

		/// <summary>
		/// Deletes the already stored new attachments.
		/// </summary>
		private void DeleteAlreadyStoredNewAttachments()
		{
			// Only rows still Added that already have a location are handled. Their files are
			// deleted if present, and the rows themselves are left untouched.
			if (this.AttachmentSource == null)
			{
				return;
			}
			DataTable AttachedDataTable = DataTableInBindingSourceTools.GetAttachedDataTable(this.AttachmentSource);
			DataColumnParser.FindColumn("Beschreibung", AttachedDataTable);
			DataColumn dataColumn2 = DataColumnParser.FindColumn("Content", AttachedDataTable);
			if (dataColumn2 == null)
			{
				AttachedDataTable.Columns.Add("Content", typeof(byte[]));
			}
			DataColumn dataColumn3 = DataColumnParser.FindColumn("StorageLocation", AttachedDataTable);
			foreach (DataRow row in AttachedDataTable.Rows)
			{
				if (row.RowState == DataRowState.Added && !string.IsNullOrEmpty(row[dataColumn3].ToString()))
				{
					string attachmentDataPath = GetAttachmentDataPath(row[dataColumn3].ToString());
					if (File.Exists(attachmentDataPath))
					{
						File.Delete(attachmentDataPath);
					}
				}
			}
		}
	}
}
