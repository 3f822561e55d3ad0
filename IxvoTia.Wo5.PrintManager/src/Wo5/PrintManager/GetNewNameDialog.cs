/*
 * Asks for a print report name and enables OK only while the name is acceptable. Every text change
 * reruns the validation, which rejects empty names, names with characters the path helper would
 * replace, and names already in the caller's list, and shows the reason in the label. The caller
 * reads NewName after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.PrintManager
{
    internal partial class GetNewNameDialog : IxvoTia.OfficeKit.Krypton.Toolkit.KryptonForm

    {
        #region Fields

        /// <summary>
        /// This is the caller's list itself, not a copy; null skips the duplicate check.
        /// </summary>
        private List<string> Names;

        #endregion Fields

        #region Methods

        public GetNewNameDialog(string Header, List<string> ExistingNames)
        {
            InitializeComponent();
            Names = ExistingNames;
            // A null or empty header keeps the designer title.
            if (!string.IsNullOrEmpty(Header))
            {
                Text = Header;
            }
        }

        private void OKTextboxLight1_Validating(object sender, CancelEventArgs e)
        {
            // The text is trimmed, so a name of only spaces counts as empty. This local hides the
            // form's Text property.
            string Text = OKTextboxLight1.Text.Trim();
            if (string.IsNullOrEmpty(Text))
            {
                label1.Text = "Bitte den Namen des Druckberichts eingeben!";
                okButton.Enabled = false;
                return;
            }
            // If replacing invalid path and control characters changes the text, the text holds at
            // least one of them. The message then lists the printable, non-whitespace invalid file
            // name characters, separated by commas.
            if (!Text.Equals(OfficeKitHelpers.ReplaceInvalidPathCharacters(Text, removeControlCharacters: true)))
            {
                okButton.Enabled = false;
                char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
                StringBuilder stringBuilder = new StringBuilder();
                foreach (char c in invalidFileNameChars)
                {
                    if (!char.IsControl(c) && !char.IsWhiteSpace(c))
                    {
                        if (stringBuilder.Length > 0)
                        {
                            stringBuilder.Append(", ");
                        }
                        stringBuilder.Append(c);
                    }
                }
                label1.Text = "Der Name des Druckberichts enthält mindestens ein unerlaubtes Zeichen: " + stringBuilder.ToString();
            }
            else if (Names != null && Names.Contains(Text))
            {
                // The check uses the trimmed text, so " A " clashes with "A". List.Contains is
                // case-sensitive, so "bericht" does not clash with "Bericht".
                okButton.Enabled = false;
                label1.Text = "Ein Druckbericht mit diesem Namen existiert bereits!";
            }
            else
            {
                label1.Text = string.Empty;
                okButton.Enabled = true;
            }
        }

        #endregion Methods

        #region Properties

        internal string NewName
        {
            get
            {
                // Returns the untrimmed text, which can differ from the value that was validated.
                return OKTextboxLight1.Text;
            }
            set
            {
                OKTextboxLight1.Text = value;
            }
        }

        #endregion Properties

        private void OKTextboxLight1_TextChanged(object sender, EventArgs e)
        {
            // Revalidates on each keystroke, not only when focus leaves; e.Cancel is never set.
            OKTextboxLight1_Validating(null, new CancelEventArgs());
        }
    }
}
