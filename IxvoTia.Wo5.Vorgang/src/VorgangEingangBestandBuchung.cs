/*
 * Shows the given stock update entries in a grid in which only the quantity-to-book column is
 * editable. Grid edits and both bulk buttons change the entries of the passed array itself.
 */
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.Constants;
using System;
using System.Collections.Generic;

namespace IxvoTia.Wo5.Vorgang {
    public partial class VorgangEingangBestandBuchung : KryptonForm {
        public VorgangEingangBestandBuchung() {
            InitializeComponent();
        }

        public VorgangEingangBestandBuchung(ArtikelBestandUpdateInfo[] BestandUpdateInfos) : this() {
            artikelBestandUpdateInfoBindingSource.DataSource = BestandUpdateInfos;
            // With a null array the null-conditional comparison is false, so the zero and reset
            // buttons stay disabled for null or empty input.
            if (BestandUpdateInfos?.Length > 0) {
                BtnReset.Enabled = true;
                BtnNull.Enabled = true;
            }
            PanelContainer.StateCommon.Color1 = Wo5Colors.SeparatorColor;
        }

        protected override void OnShown(EventArgs e) {
            PanelContainer.StateCommon.Color1 = Wo5Colors.SeparatorColor;
            SetColumnStyles();

            base.OnShown(e);
        }

        private void SetColumnStyles() {
        }

        private void BtnNull_Click(object sender, EventArgs e) {
            ArtikelBestandUpdateInfo.SetZeroAll((IEnumerable<ArtikelBestandUpdateInfo>)artikelBestandUpdateInfoBindingSource.DataSource);
            // The entries change directly rather than through the binding, so ResetBindings makes
            // the grid re-read every row.
            artikelBestandUpdateInfoBindingSource.ResetBindings(false);
        }

        private void BtnReset_Click(object sender, EventArgs e) {
            ArtikelBestandUpdateInfo.ResetAll((IEnumerable<ArtikelBestandUpdateInfo>)artikelBestandUpdateInfoBindingSource.DataSource);
            artikelBestandUpdateInfoBindingSource.ResetBindings(false);
        }

        /// <summary>
        /// Zeroes every quantity like BtnNull; the button is hidden at start and closes the dialog
        /// with Cancel.
        /// </summary>
        private void BtnAbort_Click(object sender, EventArgs e) {
            ArtikelBestandUpdateInfo.SetZeroAll((IEnumerable<ArtikelBestandUpdateInfo>)artikelBestandUpdateInfoBindingSource.DataSource);
            artikelBestandUpdateInfoBindingSource.ResetBindings(false);
        }
    }
}
