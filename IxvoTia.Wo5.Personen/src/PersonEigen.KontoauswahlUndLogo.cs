/*
 * Shows the selected bank account as formatted RTF text and keeps the standard-account checkbox in
 * step with the ZahlungsverkehrKontoID text field, which holds the chosen account's ID or "-1". It
 * also builds the own-address line from the Stammdaten fields. For the logo it loads an image from
 * a file or the clipboard and works out the print width and height in centimetres from the pixel
 * size and the DPI. It warns about unusual dimensions. Logo_LogoDataChanged drives the logo flow:
 * a non-null sender marks a fresh insert, which takes the DPI from the image, recomputes the
 * sizes, runs the plausibility check and flags a test print.
 */
namespace IxvoTia.Wo5.Personen
{
  using System.Data;
  using System.Drawing;
  using System.Resources;
  using IxvoTia.Wo5.GUITools;
  using System;
  using IxvoTia.OfficeKit.Plugin;
  using IxvoTia.Wo5.Constants;
  using static IxvoTia.OfficeKit.UserAccessRights;
  using System.Text;
  using IxvoTia.OfficeKit.GUIBase.BaseForms;
  using IxvoTia.OfficeKit.Krypton.Toolkit;
  using System.Windows.Forms;

  public sealed partial class PersonEigen
  {
    /// <summary>
    /// Builds the account summary as RTF between IDH.StartDoc and IDH.EndDoc, then ticks the
    /// standard checkbox when this row's ID equals the ID held in ZahlungsverkehrKontoID.
    /// </summary>
    private void Konten_SelectedIndexChanged(object sender, EventArgs e)
    {
      DataRowView drv = this.Konten.SelectedItem as DataRowView;
      // With no selection, the detail view is cleared and the default checkbox is hidden.
      if (drv == null)
      {
        this.KontoDetail.Rtf = string.Empty;
        this.ChIsStandard.Visible = false;
        return;
      }

      DataTable kontodt = drv.Row.Table;
      DataRow dr = drv.Row;
      string tmpstring = string.Empty;
      StringBuilder sb = new StringBuilder();
      IDH.StartDoc(sb);
      IDH.AddParagraph(sb, IDH.GetVal(ColumnName_Bezeichnung, dr), FontStyle.Bold, EmptyRendering.CREATE);
      IDH.AddParagraph(sb);
      IDH.AddSingleText(sb, "Kontoinhaber:", FontStyle.Regular, _Color.Gray);
      IDH.Tab(sb);
      // An empty holder column falls back to the person's surname from Stammdaten, so the holder
      // line is never left blank for the person's own accounts.
      tmpstring = IDH.GetStr(ColumnName_Inhaber, dr);
      if (string.IsNullOrEmpty(tmpstring))
      {
        IDH.AddParagraph(sb, this.Stammdaten.Nachname);
      }
      else
      {
        IDH.AddParagraph(sb, tmpstring);
      }

      // BLZ, Bank and Konto always get a line whatever their value, while the IBAN and BIC lines
      // below are written only when non-empty.
      IDH.AddSingleText(sb, "BLZ:", FontStyle.Regular, _Color.Gray);
      IDH.Tab(sb, 2);
      IDH.AddParagraph(sb, IDH.GetVal(ColumnName_BLZ, dr));
      IDH.AddSingleText(sb, "Bank:", FontStyle.Regular, _Color.Gray);
      IDH.Tab(sb, 2);
      IDH.AddParagraph(sb, IDH.GetVal(ColumnName_Bank, dr));
      IDH.AddSingleText(sb, "Konto:", FontStyle.Regular, _Color.Gray);
      IDH.Tab(sb, 2);
      IDH.AddParagraph(sb, IDH.GetVal(ColumnName_Konto, dr));
      tmpstring = IDH.GetStr(ColumnName_IBAN, dr);
      if (!string.IsNullOrEmpty(tmpstring))
      {
        IDH.AddSingleText(sb, "IBAN:", FontStyle.Regular, _Color.Gray);
        IDH.Tab(sb, 2);
        IDH.AddParagraph(sb, tmpstring);
      }

      tmpstring = IDH.GetStr(ColumnName_BIC, dr);
      if (!string.IsNullOrEmpty(tmpstring))
      {
        IDH.AddSingleText(sb, "BIC:", FontStyle.Regular, _Color.Gray);
        IDH.Tab(sb, 2);
        IDH.AddParagraph(sb, tmpstring);
      }

      IDH.AddParagraph(sb);
      // Only the first child row of the KontoZusaetze relation is read and any further rows are
      // ignored; with no child rows the extra block is skipped.
      DataRow[] zusatzdrs = dr.GetChildRows(DataRelation_KontoZusaetze);
      if (zusatzdrs.Length > 0)
      {
        DataRow zusatzdr = zusatzdrs[0];
        tmpstring = IDH.GetStr(ColumnName_VScheckNr, zusatzdr);
        if (!string.IsNullOrEmpty(tmpstring))
        {
          IDH.AddSingleText(sb, "VScheckNr: ", FontStyle.Regular, _Color.Gray);
          IDH.AddParagraph(sb, tmpstring);
        }

        tmpstring = IDH.GetStr(ColumnName_TxtSchluessel, zusatzdr);
        if (!string.IsNullOrEmpty(tmpstring))
        {
          IDH.AddSingleText(sb, "Textschlüssel für Scheckeinreicher: ", FontStyle.Regular, _Color.Gray);
          IDH.AddParagraph(sb, tmpstring);
        }
      }

      IDH.EndDoc(sb);
      this.KontoDetail.Rtf = sb.ToString();

      // A ticked checkbox is disabled, so the standard account changes only by ticking another
      // account, not by unticking the current one. Example: text "7" and a row ID of 7 give
      // checked and disabled.
      if (this.Konten.SelectedIndex >= 0)
      {
        this.ChIsStandard.Visible = true;
        DataRow selectedKontoRow = ((DataRowView)this.Konten.SelectedItem).Row;
        if (!string.IsNullOrEmpty(this.ZahlungsverkehrKontoID.Text))
        {
          // The text must parse as an integer and the column must hold a boxed int for this
          // comparison to succeed.
          this.ChIsStandard.Checked = (((int)selectedKontoRow[FieldName_ZahlungsverkehrKontoID]) == Convert.ToInt32(this.ZahlungsverkehrKontoID.Text));
        }
        else
        {
          this.ChIsStandard.Checked = false;
        }

        this.ChIsStandard.Enabled = !this.ChIsStandard.Checked;
      }
      else
      {
        this.ChIsStandard.Visible = false;
      }
    }

    /// <summary>
    /// Stores the selected row's ID when ticked, or "-1" when unticked. It requires a selected
    /// item, because the cast is not checked for null.
    /// </summary>
    private void ChIsStandard_Click(object sender, EventArgs e)
    {
      DataRow selectedKontoRow = ((DataRowView)this.Konten.SelectedItem).Row;
      if (this.ChIsStandard.Checked)
      {
        this.ZahlungsverkehrKontoID.Text = selectedKontoRow[FieldName_ZahlungsverkehrKontoID].ToString();
        this.ChIsStandard.Enabled = false;
      }
      else
      {
        this.ZahlungsverkehrKontoID.Text = "-1";
        this.ChIsStandard.Enabled = true;
      }
    }

    /// <summary>
    /// Joins "Firma, Vorname Nachname, Strasse, PLZ Ort", skipping empty parts together with their
    /// separators. The trimmed result goes into EigeneAnschriftInAdr.
    /// </summary>
    private void CreateAnrede_Click(object sender, EventArgs e)
    {
      StringBuilder sb = new StringBuilder();
      if (this.Stammdaten.Firma.Length > 0)
      {
        sb.Append(this.Stammdaten.Firma);
      }

      // Vorname is used only together with a Nachname; a Vorname on its own is dropped.
      if (this.Stammdaten.Vorname.Length > 0 && this.Stammdaten.Nachname.Length > 0)
      {
        if (sb.ToString().Length > 0 && this.Stammdaten.Firma.Length > 0)
        {
          sb.Append(", ");
        }

        sb.Append(this.Stammdaten.Vorname);
      }

      if (this.Stammdaten.Nachname.Length > 0)
      {
        // A comma separates Nachname from a preceding Firma when no Vorname stands between them.
        // Otherwise a space follows. Example: with only Nachname "B" set, the builder is empty, so
        // " B" results.
        if (sb.ToString().Length > 0 && this.Stammdaten.Vorname.Length == 0)
        {
          sb.Append(", ");
        }
        else
        {
          sb.Append(" ");
        }

        sb.Append(this.Stammdaten.Nachname);
      }

      if (this.Stammdaten.Strasse.Length > 0)
      {
        if (sb.ToString().Length > 0)
        {
          if (this.Stammdaten.Strasse.Length > 0 || this.Stammdaten.PLZ.Length > 0 || this.Stammdaten.Ort.Length > 0)
          {
            sb.Append(", ");
          }
        }

        sb.Append(this.Stammdaten.Strasse);
      }

      if (this.Stammdaten.PLZ.Length > 0 || this.Stammdaten.Ort.Length > 0)
      {
        if (sb.ToString().Length > 0)
        {
          sb.Append(", ");
        }

        if (this.Stammdaten.PLZ.Length > 0)
        {
          sb.Append(this.Stammdaten.PLZ);
          sb.Append(" ");
        }

        if (this.Stammdaten.Ort.Length > 0)
        {
          sb.Append(this.Stammdaten.Ort);
        }
      }

      // Trim removes the leading space in the Nachname-only case and the trailing space left by a
      // PLZ without an Ort.
      this.EigeneAnschriftInAdr.Text = sb.ToString().Trim();
      if (this.EigeneAnschriftInAdr.CanFocus)
      {
        this.EigeneAnschriftInAdr.Focus();
      }
    }

    /// <summary>
    /// Collects one block per breached limit and shows a single warning only if any limit was hit.
    /// The limits are DPI below 200, width above 17 or below 2 cm, and height above 8 or below 2
    /// cm.
    /// </summary>
    private void Logo_CheckPlausibility()
    {
      StringBuilder sb = new StringBuilder();
      bool issueFound = false;
      sb.Append("Bitte prüfen Sie Ihre Logo, da das eingefügte Logo ungewöhnliche Druckmaße hat:");
      sb.Append(Environment.NewLine);
      sb.Append(Environment.NewLine);
      if (this.Logo_DPI.Value < 200)
      {
        issueFound = true;
        sb.Append("Auflösung (DPI): ");
        sb.Append(this.Logo_DPI.Value.ToString());
        sb.Append(Environment.NewLine);
        sb.Append("-> Das Logo sollte für den Ausdruck eine Auflösung von mindestens 300 DPI haben.");
        sb.Append(Environment.NewLine);
      }

      // The width and height values are in centimetres, as set by Update_LogoDruckSize; ValueText
      // is cast to decimal for the comparison.
      if ((decimal)this.Logo_DruckBreite.ValueText > 17)
      {
        issueFound = true;
        sb.Append("Breite (cm): ");
        sb.Append(this.Logo_DruckBreite.Text);
        sb.Append(Environment.NewLine);
        sb.Append("-> Das eingefügte Logo ist sehr breit und könnte über den bedruckbaren Bereich herausragen.");
        sb.Append(Environment.NewLine);
      }

      if ((decimal)this.Logo_DruckBreite.ValueText < 2)
      {
        issueFound = true;
        sb.Append("Breite (cm): ");
        sb.Append(this.Logo_DruckBreite.Text);
        sb.Append(Environment.NewLine);
        sb.Append("-> Das eingefügte Logo ist sehr schmal.");
        sb.Append(Environment.NewLine);
      }

      if ((decimal)this.Logo_DruckHoehe.ValueText > 8)
      {
        issueFound = true;
        sb.Append("Höhe (cm): ");
        sb.Append(this.Logo_DruckHoehe.Text);
        sb.Append(Environment.NewLine);
        sb.Append("-> Das eingefügte Logo ist sehr hoch.");
        sb.Append(Environment.NewLine);
      }

      if ((decimal)this.Logo_DruckHoehe.ValueText < 2)
      {
        issueFound = true;
        sb.Append("Höhe (cm): ");
        sb.Append(this.Logo_DruckHoehe.Text);
        sb.Append(Environment.NewLine);
        sb.Append("-> Das eingefügte Logo ist sehr niedrig.");
        sb.Append(Environment.NewLine);
      }

      if (issueFound)
      {
        MessageBox.Show(sb.ToString(), "Bitte Logo überprüfen!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
    }

    /// <summary>
    /// Returns at once while the working data set is inside an update, so loading stored data
    /// neither resets the DPI nor raises warnings.
    /// </summary>
    private void Logo_LogoDataChanged(object sender, EventArgs e)
    {
      //exit event if dataset is updating
      if (this.WorkingDataSet_IsInsideUpdate)
      {
        return;
      }

      if (this.Logo.Image != null)
      {
        /*if the source is the Logo control, the DPI setting should be update to default from the image, otherwise
         *it should be kept.
         */
        if (sender != null)
        {
          // The image's horizontal resolution is truncated to an int. The notice appears when that
          // value lies outside the DPI control's Minimum to Maximum range.
          decimal logoImgResolution = (int)this.Logo.Image.HorizontalResolution;
          this.Logo_DPI.Value = (int)this.Logo.Image.HorizontalResolution;

          if (!(logoImgResolution >= this.Logo_DPI.Minimum && logoImgResolution <= this.Logo_DPI.Maximum))
          {
            MessageBox.Show("Das von Ihnen eingefügte Logo hat eine Auflösung von " + logoImgResolution.ToString() + ". Bitte fügen Sie ein Logo in einer sinnvollen Auflösung ein. (300 DPI)",
              "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
          }
        }

        // Sizes are recomputed for both a fresh insert and a call with a null sender. Only a fresh
        // insert triggers the plausibility check and the test-print flag.
        Update_LogoDruckSize();
        if (sender != null)
        {
          //Logo wurde gerade neu eingefügt. Logo auf Plausibilität prüfen
          Logo_CheckPlausibility();
          TestdruckAfterLogoInsertNeeded = true;
        }
      }
      else
      {
        // With no image, the DPI falls back to 300, both sizes become 0 and no test print is
        // requested.
        this.Logo_DPI.Value = 300;
        Update_LogoDruckSize();
        TestdruckAfterLogoInsertNeeded = false;
      }
    }

    /// <summary>
    /// The print size in cm is pixels divided by DPI, times 2.54. Example: 1200 px at 300 DPI gives
    /// 4 inches, i.e. 10.16 cm. Logo_DPI.Value must be non-zero, or the decimal division throws.
    /// </summary>
    private void Update_LogoDruckSize()
    {
      if (this.Logo.Image != null)
      {
        /* Durch *2.54 wird von Zoll auf Zentimeter umgerechnet.
        */
        this.Logo_DruckBreite.ValueText = (((decimal)this.Logo.Image.Width) / this.Logo_DPI.Value) * 2.54M;
        this.Logo_DruckHoehe.ValueText = (((decimal)this.Logo.Image.Height) / this.Logo_DPI.Value) * 2.54M;
      }
      else
      {
        this.Logo_DruckBreite.ValueText = 0;
        this.Logo_DruckHoehe.ValueText = 0;
      }
    }

    /// <summary>
    /// Keeps the displayed print size current whenever the DPI value changes.
    /// </summary>
    private void Logo_DPI_ValueChanged(object sender, EventArgs e)
    {
      Update_LogoDruckSize();
    }

    private void BtnLogoAusZW_Click(object sender, EventArgs e)
    {
      // Pastes only when the clipboard holds an image; otherwise the click does nothing.
      if (Clipboard.ContainsImage())
      {
        this.Logo.PasteFromClipboard(sender, e);
      }
    }

    private void BtnLogoFromFile_Click(object sender, EventArgs e)
    {
      string filename = string.Empty;
      // The filter accepts any file type, so Image.FromStream decides whether the file is an
      // image, and any failure ends in the catch below with an error message.
      using (OpenFileDialog open = new OpenFileDialog())
      {
        open.RestoreDirectory = true;
        open.Multiselect = false;
        open.Title = "Wählen Sie Ihre Logo Datei.";
        open.Filter = "Alle Dateien (*.*)|*.*";
        open.CheckFileExists = true;

        if (DialogResult.OK == open.ShowDialog())
        {
          filename = open.FileName;
          try
          {
            // The file is read into memory, so it is not held open while the image is in use.
            System.Drawing.Image img = System.Drawing.Image.FromStream(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(filename)));
            if (img != null)
            {
              this.Logo.PasteImage(img);
            }
          }
          catch (Exception)
          {
            MessageBox.Show("Die von Ihnen ausgewählte Datei kann nicht eingefügt werden. Bitte prüfen Sie, ob es sich um eine Bildatei handelt.", "office freund",
                           MessageBoxButtons.OK, MessageBoxIcon.Error);
          }
        }
      }
    }

    private void BtnLogoLeeren_Click(object sender, EventArgs e)
    {
      this.Logo.DeleteImage();
    }

    /// <summary>
    /// With no accounts the checkbox is cleared and disabled. Otherwise it is disabled exactly when
    /// ticked, matching the rule in Konten_SelectedIndexChanged.
    /// </summary>
    private void UpdateGUI_ChIsStandard()
    {
      if (this.Konten.Items.Count > 0)
      {
        this.ChIsStandard.Enabled = !this.ChIsStandard.Checked;
      }
      else
      {
        this.ChIsStandard.Enabled = false;
        this.ChIsStandard.Checked = false;
      }
    }

    /// <summary>
    /// Ticking Standarddaten forces the Fax checkbox on and locks it. Unticking only unlocks it and
    /// leaves its checked state as it was.
    /// </summary>
    private void ChBxStandarddaten_CheckedChanged(object sender, EventArgs e)
    {
      if (this.ChBxStandarddaten.Checked)
      {
        this.ChBxStandarddatenFax.Checked = true;
        this.ChBxStandarddatenFax.Enabled = false;
      }
      else
      {
        this.ChBxStandarddatenFax.Enabled = true;
      }
    }
  }
}
