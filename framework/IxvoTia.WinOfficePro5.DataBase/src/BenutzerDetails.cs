using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace IxvoTia.WinOfficePro5.DataBase
{
    /// <summary>
    /// Zeigt auf der Rechte-Seite der Benutzerverwaltung die Stammdaten des gewählten Benutzers.
    /// </summary>
    public sealed class BenutzerDetails : UserControl
    {
        private readonly Label lblDetails;

        public BenutzerDetails()
        {
            lblDetails = new Label { Dock = DockStyle.Fill, Padding = new Padding(6), Font = new Font(Font.FontFamily, 9f) };
            Controls.Add(lblDetails);
        }

        /// <summary>Die Benutzerverwaltung, deren gewählten Benutzer das Feld zeigt.</summary>
        public BenutzerVerwaltung OwnerForm { get; set; }

        /// <summary>
        /// Liest den gewählten Benutzer neu und zeigt Anmeldename, Name, Abteilung, Telefon und
        /// E-Mail; ohne Auswahl bleibt das Feld leer.
        /// </summary>
        public void RefreshDisplay()
        {
            var row = OwnerForm?.CurrentBenutzerRow;
            if (row == null)
            {
                lblDetails.Text = string.Empty;
                return;
            }
            var sb = new StringBuilder();
            Append(sb, row, "NickName", "Anmeldename");
            var name = $"{Value(row, "VorName")} {Value(row, "NachName")}".Trim();
            if (name.Length > 0)
                sb.Append("Name: ").AppendLine(name);
            Append(sb, row, "Abteilung", "Abteilung");
            Append(sb, row, "Telefon", "Telefon");
            Append(sb, row, "Email", "E-Mail");
            lblDetails.Text = sb.ToString();
        }

        private static string Value(DataRow row, string column)
        {
            return row.Table.Columns.Contains(column) && row[column] != DBNull.Value ? Convert.ToString(row[column]) : string.Empty;
        }

        private static void Append(StringBuilder sb, DataRow row, string column, string caption)
        {
            var value = Value(row, column);
            if (value.Length > 0)
                sb.Append(caption).Append(": ").AppendLine(value);
        }
    }
}
