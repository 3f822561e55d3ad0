using System.Windows.Forms;

namespace IxvoTia.OfficeKit.ManagementPages
{
    /// <summary>
    /// Grundseite der Framework-Verwaltung (OfficeKitManagement): ein Rahmen (groupBox1), in den
    /// die abgeleiteten Seiten ihre Steuerelemente legen. Ohne Ableitung zeigt sie nur den Titel
    /// des gewählten Eintrags.
    /// </summary>
    internal class ManagementPageBase : UserControl
    {
        internal GroupBox groupBox1;

        public ManagementPageBase()
        {
            this.groupBox1 = new GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            this.Controls.Add(this.groupBox1);
            this.Dock = DockStyle.Fill;
            this.Name = "ManagementPageBase";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>Name der Seite (der Titel im Rahmen setzt jede Seite selbst).</summary>
        public string PageName { get; set; }
    }
}
