namespace IxvoTia.Wo5.Grundeinstellungen
{
    using IxvoTia.OfficeKit.Krypton.Toolkit;
    using IxvoTia.Wo5.GUITools;
    using System;

    public sealed partial class Settings
    {
        private void RefreshGUI(string CID)
        {
            switch (CID)
            {
                case "Netzwerk":
                    this.GrpBoxAktualisierungZeitIntervall.Visible = this.OpAutomaticRefresh.Checked;
                    this.AktualisierungsIntervall.Enabled = this.OpAutomaticRefresh.Checked;
                    break;

                case "Sucheinstellungen":
                    this.MaxDataSuche.Enabled = this.chUseMaxCount.Checked;
                    this.MaxDataFenster.Enabled = this.chUseMaxCount.Checked;
                    break;
            }
        }

        private void OpAutomaticRefresh_CheckedChanged(object sender, EventArgs e)
        {
            this.RefreshGUI(this.ConfigId);
        }

        private void chUseMaxCount_CheckedChanged(object sender, EventArgs e)
        {
            this.RefreshGUI(this.ConfigId);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (this.PCS != null)
                {
                    this.PCS.Dispose();
                    this.PCS = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
