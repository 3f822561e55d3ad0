/*
 * Shows two person records as radio buttons and, on OK, merges the one not chosen into the chosen
 * one. ID_Adresse_1 and ID_Adresse_2 must be set before the dialog is shown, because OnLoad reads
 * them to build both labels through Anzeige. Zusammenfuehren does the merge in one transaction: it
 * moves every PersonID reference in the listed tables to the kept person, then flags the other
 * person as deleted. Cancel closes the dialog without touching the database.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin;

namespace IxvoTia.Wo5.Datenpflege
{
    /// <summary>
    /// Dialog „Doppelte Kunden-Datensätze zusammenführen“ (aus DoppelteDSBereinigen): zeigt die beiden gewählten
    /// Adressen; mit OK bleibt die gewählte, die andere wird gelöscht (Geloescht) und alles, was auf sie verweist
    /// (Vorgänge, Kassenbuch, Inventur, Einkauf, Konten, Gruppen, Fahrzeuge ...), zeigt danach auf die bleibende.
    /// </summary>
    internal sealed class DoppelteDSBereinigenDiskret : KryptonForm
    {
        /// <summary>Tabellen, deren PersonID auf den Kunden verweist (nicht seine eigenen Angaben wie Adresse und Nummer).</summary>
        internal static readonly string[] VerweisendeTabellen = {
            "TVorgangHistorie", "TVorgangNummer", "TKassenBuch", "TInventur", "TArtikelEinkauf", "TFreieBerechnungsListe",
            "TZahlungsverkehrKonto", "TPersonGruppenZuordnung", "TPersonFahrzeug", "TPersonRelationZuPerson" };

        /// <summary>
        /// Checked by default, so pressing OK without choosing keeps ID_Adresse_1 and removes
        /// ID_Adresse_2.
        /// </summary>
        private readonly KryptonRadioButton RbAdresse1 = new KryptonRadioButton { Checked = true, AutoSize = true };
        private readonly KryptonRadioButton RbAdresse2 = new KryptonRadioButton { AutoSize = true };

        public int ID_Adresse_1 { get; set; }
        public int ID_Adresse_2 { get; set; }

        public DoppelteDSBereinigenDiskret()
        {
            Text = "Doppelte Kunden-Datensätze zusammenführen";
            FlowLayoutPanel p = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoScroll = true };
            p.Controls.Add(new KryptonLabel { Text = "Welcher Datensatz soll bestehen bleiben?", AutoSize = true });
            p.Controls.Add(RbAdresse1);
            p.Controls.Add(RbAdresse2);
            KryptonButton ok = new KryptonButton { Text = "OK" };
            KryptonButton abbrechen = new KryptonButton { Text = "Abbrechen", DialogResult = DialogResult.Cancel };
            // DialogResult is set only after Zusammenfuehren returns, so an exception from the
            // merge leaves the dialog without an OK result.
            ok.Click += (s, e) => { Zusammenfuehren(RbAdresse1.Checked ? ID_Adresse_1 : ID_Adresse_2, RbAdresse1.Checked ? ID_Adresse_2 : ID_Adresse_1); DialogResult = DialogResult.OK; };
            p.Controls.Add(ok);
            p.Controls.Add(abbrechen);
            Controls.Add(p);
            AcceptButton = ok;
            CancelButton = abbrechen;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(480, 260);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Both labels are read over one connection, which is disposed once they are filled.
            using (IDbAccessHelpers Db = DbManager.CreateMainDbAccess("DDS_Diskret"))
            {
                RbAdresse1.Text = Anzeige(Db, ID_Adresse_1);
                RbAdresse2.Text = Anzeige(Db, ID_Adresse_2);
            }
        }

        private static string Anzeige(IDbAccessHelpers Db, int PersonID)
        {
            // PersonID is bound as @param0 rather than concatenated into the SQL text.
            DataTable t = Db.DbQueryTable("SELECT Firma, VorName, NachName, Strasse, PLZ, Ort FROM TPerson WHERE PersonID = @param0", PersonID);
            // The ID always leads the label, so the two records stay distinguishable even when
            // their fields are identical.
            StringBuilder sb = new StringBuilder().Append(PersonID).Append(": ");
            // With no matching row only the prefix is left, and TrimEnd turns "42: " into "42:".
            // DBNull and empty fields are skipped, and the rest are joined by single spaces.
            if (t.Rows.Count == 1)
                foreach (object v in t.Rows[0].ItemArray)
                    if (!(v is DBNull) && v.ToString().Length > 0)
                        sb.Append(v).Append(' ');
            return sb.ToString().TrimEnd();
        }

        /// <summary>
        /// Führt Entfernen in Behalten über (eine Transaktion): Verweise umhängen, Entfernen als gelöscht markieren.
        /// </summary>
        internal static void Zusammenfuehren(int Behalten, int Entfernen)
        {
            using (IDbAccessHelpers Db = DbManager.CreateMainDbAccess("DDS_Zusammenfuehren"))
            {
                Db.OpenTransaction();
                bool Commit = false;
                try
                {
                    // Table names come only from the fixed VerweisendeTabellen array, so the
                    // bracketed concatenation never holds user text.
                    foreach (string Tabelle in VerweisendeTabellen)
                        Db.ExecuteQueryExt("UPDATE [" + Tabelle + "] SET PersonID = @param0 WHERE PersonID = @param1", Behalten, Entfernen);
                    // The removed person stays in TPerson and is only flagged, after all its
                    // references have been moved away.
                    Db.ExecuteQueryExt("UPDATE TPerson SET Geloescht = 1 WHERE PersonID = @param0", Entfernen);
                    // Commit turns true only when every update has run, so an exception calls
                    // CloseTransaction with false.
                    Commit = true;
                }
                finally
                {
                    Db.CloseTransaction(Commit);
                }
            }
        }
    }
}
