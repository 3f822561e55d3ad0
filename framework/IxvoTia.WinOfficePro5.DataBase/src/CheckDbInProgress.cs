/*
 * Always-on-top window without a control box that shows a marquee progress bar while a database
 * check runs.
 */
using System.Windows.Forms;
using IxvoTia.OfficeKit.GUIBase.BaseForms;

namespace IxvoTia.WinOfficePro5.DataBase
{
    public partial class CheckDbInProgress : Wo5BasisWindow
    {
        public CheckDbInProgress()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads and writes the read-only text box directly; it shows "Anmelde-Datenbank" until a
        /// caller sets it.
        /// </summary>
        public string DbName
        {
            get
            {
                return this.tbDbName.Text;
            }
            set
            {
                this.tbDbName.Text = value;
            }
        }
    }
}
