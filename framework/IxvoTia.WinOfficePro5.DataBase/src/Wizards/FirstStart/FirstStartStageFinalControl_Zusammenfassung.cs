/*
 * Builds a read-only RTF summary of the session's choices each time the page is bound: install
 * type, server of the logon database and the tenant data directory. Each label is bold, followed
 * by tabs and its value as a paragraph; the document uses the text box's own font name.
 */
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.Wo5.GUITools;
using System.Drawing;
using System.Text;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
    public partial class FirstStartStageFinalControl_Zusammenfassung : FirstStartStageControlBase
    {
        public FirstStartStageFinalControl_Zusammenfassung()
        {
            InitializeComponent();
        }

        protected override void CustomSettings()
        {
            base.CustomSettings();
            StyleHelper.WizardInfoTextStyle(okRichTextBox1, PCS, true);
        }

        public override void BindFromSession(FirstStartWizardSession session)
        {
            base.BindFromSession(session);

            StringBuilder builder = new StringBuilder();
            builder.Length = 0;
            IDH.StartDoc(builder, _Size.Normal, okRichTextBox1.Font.Name.ToString());
            {
                IDH.AddSingleText(builder, "Installationstyp:", FontStyle.Bold);
                // Three tabs after the short labels and one after the long server label line the
                // values up in one column.
                IDH.Tab(builder, 3);
                // Shows the display text registered for the InstallType value, in blue, not the
                // enum name.
                IDH.AddParagraph(builder, EnumProperties<InstallType>.Get(session.InstallType).Display, color: _Color.Blue);

                IDH.AddSingleText(builder, "Anmeldedatenbank auf Server:", FontStyle.Bold);
                IDH.Tab(builder, 1);
                IDH.AddParagraph(builder, session.Server2Use);

                IDH.AddSingleText(builder, "Daten in Verzeichnis:", FontStyle.Bold);
                IDH.Tab(builder, 3);
                // Shows MandantVerzeichnis chosen on the previous page, where the databases are
                // created.
                IDH.AddParagraph(builder, session.MandantVerzeichnis);
            }
            IDH.EndDoc(builder);
            // Assigning Rtf replaces the whole content, so binding again redraws the summary.
            okRichTextBox1.Rtf = builder.ToString();
        }
    }
}
