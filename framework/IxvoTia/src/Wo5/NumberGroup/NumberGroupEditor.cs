/*
 * Dialog for setting a number by hand. It starts from the given number, can put that value back
 * through both restore buttons, and exposes the current text. On closing, an optional
 * CheckExisting callback decides whether the dialog may close, unless it was aborted or base
 * validation already cancelled.
 */
using IxvoTia.Wo5.GUIBase;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.Wo5.GUIBase.Properties;
using System;
using System.Windows.Forms;

namespace IxvoTia.Wo5.NumberGroup
{
    public partial class NumberGroupEditor : Wo5BasisWindow
    {
        #region Declarations
        private string _Vorgangsnummer;
        private CheckExistingHandler CheckExisting;
        #endregion

        #region Constructors
        protected NumberGroupEditor()
        {
            SuspendLayout();
            InitializeComponent();
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ResumeLayout(false);
        }

        public NumberGroupEditor(string Vorgangsnummer) : this()
        {
            VorgangNummer.Text = Vorgangsnummer;
            // Keeps the starting value that BtnRestore_Click writes back.
            _Vorgangsnummer = Vorgangsnummer;
        }

        public NumberGroupEditor(string Vorgangsnummer, string Header) : this(Vorgangsnummer)
        {
            Text = Header;
        }

        public NumberGroupEditor(string Vorgangsnummer, string Header, CheckExistingHandler CheckExisting) : this(Vorgangsnummer, Header)
        {
            this.CheckExisting = CheckExisting;
        }
        #endregion

        public string Vorgangsnummer { get { return VorgangNummer.Text; } }

        /// <summary>
        /// Stellt den Wert der Vorgangsnummer vor dem aufrufen des Formulars wierder her
        /// </summary>
        private void BtnRestore_Click(object sender, EventArgs e)
        {
            VorgangNummer.Text = _Vorgangsnummer;
        }

        protected override void OnValidateOnExit(FormClosingEventArgs e)
        {
            base.OnValidateOnExit(e);
            if (!e.Cancel && DialogResult != DialogResult.Abort && CheckExisting != null)
            {
                // A true result cancels the close, so the dialog stays open and the entered number
                // can be changed.
                e.Cancel = CheckExisting(Vorgangsnummer);
            }
        }

        public delegate bool CheckExistingHandler(string NumberToTest);
    }

}
