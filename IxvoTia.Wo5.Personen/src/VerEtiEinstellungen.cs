/*
 * Builds a fixed dialog whose public checkbox and combo box expose the printing choices. The
 * constructor lays out the designer controls, switches to DPI scaling and checks the checkbox by
 * default. It then fills the combo box with shipping-method names read from the main database.
 */
namespace IxvoTia.Wo5.Personen;

#region System usings
using System;
using System.Data;
using System.Windows.Forms;
#endregion System usings

#region OfficeKit usings
using IxvoTia.OfficeKit.Krypton.Toolkit;
using OfficeKit.Plugin;

using OfficeKit.Data;
#endregion OfficeKit usings

public partial class VerEtiEinstellungen : KryptonForm
{
    #region Private fields

    private DataTable dtVersandarten;

    /// <summary>
    /// Returns one column, Bezeichnung, in alphabetical order; that column serves as both display
    /// and value member.
    /// </summary>
    private const string sqlSelect = "SELECT TVorgangVersandArt_FixedChoice.Bezeichnung FROM TVorgangVersandArt_FixedChoice ORDER BY TVorgangVersandArt_FixedChoice.Bezeichnung;";
    #endregion Private fields

    public VerEtiEinstellungen()
    {
        this.SuspendLayout();
        InitializeComponent();
        // Set after InitializeComponent so DPI scaling at a 96 DPI base replaces the Inherit mode
        // set by the designer.
        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.ResumeLayout(false);
        ChDruckeUmrandung.Checked = true;
        // Loading runs inside the constructor, so a database failure or an empty result throws out
        // of the constructor call.
        this.FillCbbVersandart();
    }

    private void FillCbbVersandart()
    {
        dtVersandarten = new DataTable("CbbVersandart");
        // The database access object is disposed as soon as the table is filled.
        using (var dbHelper = DbManager.CreateMainDbAccess("VerEtiEinst"))
        {
            dbHelper.FillTable(dtVersandarten, sqlSelect);
        }

        // With zero rows the drop-down list would have no selectable entry, so the code throws
        // instead of binding an empty table.
        if (dtVersandarten != null
        && dtVersandarten.Rows.Count > 0)
        {
            this.CbbVersandart.DataSource = dtVersandarten;
            this.CbbVersandart.DisplayMember = "Bezeichnung";
            this.CbbVersandart.ValueMember = "Bezeichnung";
        }
        else
            throw new Exception("Es konnte keine Versandart-Information gefunden werden!");
    }
}
