/*
 * Builds a print-options dialog for an article list. The constructor lays out the form, preselects
 * net prices, then loads non-deleted price groups from the main database, sorted by name, into the
 * combo box. RbNetto and CbxPreisgruppe are public, so the choices can be read from outside.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Plugin;

namespace IxvoTia.Wo5.Artikel
{
    public sealed partial class ArtikelListChoices : IxvoTia.OfficeKit.Krypton.Toolkit.KryptonForm
    {
        private DataTable dtPreisgruppe;
        /// <summary>
        /// The selected column names must match the DisplayMember and ValueMember set below.
        /// </summary>
        private const string sqlSelect = "SELECT TPersonPreisGruppe_FixedChoice.PersonPreisGruppe_FixedChoiceID, TPersonPreisGruppe_FixedChoice.Bezeichnung FROM TPersonPreisGruppe_FixedChoice WHERE (((TPersonPreisGruppe_FixedChoice.Geloescht)=False)) ORDER BY TPersonPreisGruppe_FixedChoice.Bezeichnung;";


        /// <summary>
        /// Konstruktor
        /// </summary>
        public ArtikelListChoices()
        {
            SuspendLayout();
            InitializeComponent();
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ResumeLayout(false);

            RbNetto.Checked = true;

            FillCbbPreisgruppe();
        }


        private void FillCbbPreisgruppe()
        {
            dtPreisgruppe = new DataTable("CbxPreisgruppe");
            // The helper is disposed right after filling, but the DataTable keeps the rows for
            // binding.
            using (IDbAccessHelpers aDb = DbManager.CreateMainDbAccess("ALC_FlPrGr"))
            {
                aDb.FillTable(dtPreisgruppe, sqlSelect);
            }

            // An empty result throws, so constructing the dialog fails instead of showing an empty
            // list.
            if (dtPreisgruppe != null && dtPreisgruppe.Rows.Count > 0)
            {
                CbxPreisgruppe.DataSource = dtPreisgruppe;
                CbxPreisgruppe.DisplayMember = "Bezeichnung";
                CbxPreisgruppe.ValueMember = "PersonPreisGruppe_FixedChoiceID";
            }
            else
            {
                throw new Exception("Es konnte keine Preisgruppen-Information gefunden werden!");
            }
        }
    }

}
