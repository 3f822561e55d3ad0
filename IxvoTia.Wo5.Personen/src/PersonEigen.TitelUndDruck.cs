/*
 * Keeps this personal-data window's own title and print output in step with the loaded own-data
 * record. In edit mode it puts surname and company into the subtitle. For printing, it merges the
 * single rows of the person, additions, linked payment account and communication tables into the
 * job's "Dokument.Eigendaten" settings before the base class prints. It also opens a help page
 * from a link label and releases the window's disposable members.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Text;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Shared;
using SimmoTech.Utils.Data;

namespace IxvoTia.Wo5.Personen
{
    public sealed partial class PersonEigen : Wo5MaskOnlyInputWindow
    {
        void CustomPluginTitle(object sender, EventArgs e)
        {
            StringBuilder tsb = new StringBuilder();

            // The title is rebuilt only in the "Bearbeiten" configuration; any other configuration
            // leaves the existing titles untouched.
            if (this.ConfigIdP == "Bearbeiten")
            {
                this.PluginTitle = string.Empty;

                if (this.Stammdaten.Nachname.Length > 0)
                {
                    tsb.Append(this.Stammdaten.Nachname);
                }

                // The separator is added only when both parts are present. For example, surname
                // "A" and company "B" give "A, B", while company alone gives "B".
                if (this.Stammdaten.Firma.Length > 0)
                {
                    if (this.Stammdaten.Nachname.Length > 0)
                    {
                        tsb.Append(", ");
                    }

                    tsb.Append(this.Stammdaten.Firma);
                }

                this.PluginSubTitle = tsb.ToString();
                this.PluginSubSubTitle = string.Empty;
                // Called last, so the refresh sees the cleared title and the new subtitle.
                this.UpdatePluginTitelValues();
            }
        }

        protected override void CmdPrint_Execute(Object sender, EventArgs e)
        {
            Print(
                this.PrintOwner,
                "EigenDaten-Testdruck", PrintJob.Targets.Preview, PrintJob.Types.Card, true
            );
        }
    
        protected override KitPrintJobResult Print(string PrintOwner, string DisplayName)
        {
            // The DisplayName argument is replaced by a fixed name, so every print through this
            // override appears under the same display name.
            KitPrintJobResult r = base.Print(PrintOwner, "Testdruck");
            if (r == KitPrintJobResult.Success)
            {
                // The flag is cleared only when printing succeeded, so a failed or cancelled print
                // keeps the pending test print.
                this.TestdruckAfterLogoInsertNeeded = false;
            }
            return r;
        }

        protected override KitPrintJobResult PerformPrintJob(IPrintAdapter PA, PrintJob PJ, FastSerializableDataSet Data)
        {
            Dictionary<string, Object> tExtraSettings;

            Object tDokumentEigendaten;
            // Reuses an existing settings dictionary of the right type so its entries survive;
            // anything else is replaced by an empty dictionary.
            if (PJ.ExtraSettings.TryGetValue("Dokument.Eigendaten", out tDokumentEigendaten)
                    && tDokumentEigendaten is Dictionary<string, Object>)
            {
                tExtraSettings = (Dictionary<string, Object>)tDokumentEigendaten;
            }
            else
            {
                tExtraSettings = new Dictionary<string, Object>();
            }

            DataTable tdb;
            tdb = Data.Tables[new TPerson().Name];
            // A table adds its values only when it holds exactly one row; with zero or several
            // rows it contributes nothing.
            if (tdb.Rows.Count == 1)
            {
                PrintJobHelpers.AddSystemVarsImpl(
                    tExtraSettings, "Dokument.Eigendaten", tdb.Rows[0], PersistedGlobalSettings.Settings
                );
            }

            tdb = Data.Tables[new TPersonEigenZusaetze().Name];
            if (tdb.Rows.Count == 1)
            {
                PrintJobHelpers.AddSystemVarsImpl(
                    tExtraSettings, "Dokument.Eigendaten", tdb.Rows[0], PersistedGlobalSettings.Settings
                );

                // The payment-account row is reached through the relation from the additions row;
                // it is null when no account is linked, and then it is skipped.
                DataRow tr = tdb.Rows[0].GetParentRow(Data.Relations["TPersonEigenZusaetze_TZahlungsverkehrKonto"]);
                if (tr != null)
                {
                    PrintJobHelpers.AddSystemVarsImpl(
                        tExtraSettings, "Dokument.Eigendaten", tr, PersistedGlobalSettings.Settings
                    );
                }
            }

            tdb = Data.Tables[new TPersonKommunikationsDaten().Name];
            if (tdb.Rows.Count == 1)
            {
                PrintJobHelpers.AddSystemVarsImpl(
                    tExtraSettings, "Dokument.Eigendaten", tdb.Rows[0], PersistedGlobalSettings.Settings
                );
            }

            // The suffix is appended to the text of "Land", so a value "X" yields
            // "X(ausgeschrieben)".
            tExtraSettings["LandLang"] = tExtraSettings["Land"]?.ToString() + "(ausgeschrieben)";

            // Stored back under the same key, so the base print job sees the merged values.
            PJ.ExtraSettings["Dokument.Eigendaten"] = tExtraSettings;

            return base.PerformPrintJob(PA, PJ, Data);
        }

        private void PDFFußzeilenVariablenLLbl_LinkClicked(object sender, EventArgs e)
        {
            // The help page opens only when the label shows text.
            if (!string.IsNullOrEmpty(this.PDFFußzeilenVariablenLLbl.Text))
            {
                Process.Start("https://www.docs-portal.example/variablen-fusszeilen");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                if (Object.ReferenceEquals(PCS, null) == false)
                {
                    PCS.Dispose();
                    // Setting the field to null keeps a second Dispose call from disposing it
                    // again.
                    PCS = null;
                }
            }

            base.Dispose(disposing);
        }
    }
}
