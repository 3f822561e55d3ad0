using System;
using System.Linq;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace OF.Zugferd
{   

    /// <summary>
    /// Ein Code kann aus einer Liste mit Auswahlmöglichkeiten gewählt werden.
    /// Die Liste muss aus codierter Information und dazu jeweils mindestens einer
    /// weiteren Information bestehen.
    /// </summary>
    public partial class CodeSelect : KryptonForm
    {

        // auswahl enthält die vorhandenen Auswahloptionen, die aktuelle und der auto-Wert dient für die Vorselektion
        Tuple<string, string[]>[] auswahl;
        string auto;

        /// <summary>
        /// Denginer Konstruktor zwecks Denginer Designeruntersützung
        /// </summary>
        public CodeSelect() => InitializeComponent();

        /// <param name="Titel">Der auf dem Formular anzuzeigende Titel, kann leer sein, dann wird Standardtext aktiviert.</param>
        /// <param name="current">Bisher bestehender Wert, wenn leer String wird automatischer Wert selektiert.</param>
        /// <param name="auto">Der Standard-Automatik Auswahlwert.</param>
        /// <param name="auswahl">Liste der anzuzeigenden Auswahlmöglichkeiten.</param> 
        /// <param name="disp_index">Index des anzuzeigenden Feldes, die erste Spalte mit disp_index = 0.</param>
        /// <param name="disp_append">Optionale Index des hinzuzufügenden Feldes. Wird hinter disp_index angezeigt.</param>
        public CodeSelect(string Titel, string current, string auto, Tuple<string, string[]>[] auswahl, int disp_index = 0, int disp_append = -1) : this()
        {
            this.auswahl = auswahl;
            this.auto = auto;
            // This assigns the parameter, not the field, so the current value overrides the
            // default only for the preselection.
            if (!string.IsNullOrEmpty(current)) auto = current;
            // FirstOrDefault on an index yields 0 when no code matches, so the first row is then
            // preselected. Codes are compared ignoring case.
            var sel = auswahl
                .Select((a, i) => new { i, a })
                .Where(a => a.a.Item1.Equals(auto, StringComparison.InvariantCultureIgnoreCase))
                .Select(a => a.i)
                .FirstOrDefault();

            // Grid anlegen, Werte einlesen
            okGridLight.AutoGenerateColumns = true;
            // The anonymous type's property order fixes the columns as Code, Text, Def. Def is
            // always generated, so Columns[2] exists even without disp_append. Every Item2 must
            // hold the indices disp_index and disp_append.
            okGridLight.DataSource = auswahl
                .Select(item => new { Code = item.Item1, 
                    Text = item.Item2[disp_index], 
                    Def = disp_append==-1 ? null : item.Item2[disp_append] })
                .ToArray();

            // Titel anzeigen
            lbsTitel.Values.Text = Titel;
            
            // Aktuelles Element selektieren
            okGridLight.CurrentCell = okGridLight[0, sel];

            // Columns exist only after DataSource was set with AutoGenerateColumns on.
            var c0 = okGridLight.Columns[0];
            var c1 = okGridLight.Columns[1];
            c0.HeaderText = "Code";
            c1.HeaderText = "Beschreibung";
            c0.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            c1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            if (disp_append!=-1)
            {
                okGridLight.Columns[2].HeaderText = "Erklärung";
            }
            else
            {
                okGridLight.Columns[2].Visible = false;
            }

            this.BackColor = IxvoTia.Wo5.Constants.Wo5Colors.DetailFormBackColor;

        }


        /// <summary>
        /// Read-only Selection onthält den ausgewählten Codewert.
        /// </summary>
        public string Selection
        {
            get
            {
                // Y is -1 without a current cell. Grid rows keep the order of auswahl, so the row
                // index addresses it directly.
                int idx = okGridLight.CurrentCellAddress.Y;
                if (idx < 0 || idx >= auswahl.Length) return null;
                return auswahl[okGridLight.CurrentCellAddress.Y].Item1;
            }
        }

        /// <summary>
        /// Bei Auswahländerung wird die Infoline entsprechend gefüllt.
        /// </summary>
        private void okGridLight_CurrentCellChanged(object sender, EventArgs e)
        {
            int y = okGridLight.CurrentCellAddress.Y;
            // The info line always shows the first field, regardless of disp_index.
            tbInfo.Text = (y>=0 && y<auswahl.Length) ? auswahl[y].Item2[0] : "bitte oben Zeile auswählen!";
        }
    }
}
