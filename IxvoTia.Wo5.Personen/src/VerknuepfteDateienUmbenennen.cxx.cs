using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.Wo5.Personen
{
    /// <summary>
    /// Dialog zur Eingabe eines neuen Namens für eine verknüpfte Datei.
    /// </summary>
    public sealed partial class VerknuepfteDateienUmbenennen : KryptonForm
    {
        #region Konstruktor/Destruktor

        /// <summary>
        /// Einzigster Konstruktor
        /// </summary>
        public VerknuepfteDateienUmbenennen()
            : base()
        {
            this.SuspendLayout();

            InitializeComponent();

            // Set after InitializeComponent, which assigns Inherit; placed earlier, the designer
            // value would replace DPI scaling based on 96 dpi.
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;

            this.ResumeLayout(false);

        }

        /// <summary>
        /// Gibt die verwendeten Ressourcen frei.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it can still be null here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
