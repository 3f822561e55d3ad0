/*
 * Lets the user pick one of the main license's client licenses for the new client and shows the
 * details of the chosen one. BindFromSession fills the list from Session.MainLicense and restores
 * the entry whose name and GUID match the session. The SelectedIndexChanged handler renders the
 * selected entry as RTF in the lower text box. Initialize preselects the first entry when nothing
 * matching was restored, or reports a validation error to the wizard frame when the list is empty.
 * BindToSession writes the chosen name and GUID back, or clears both when the list is disabled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.Wo5.GUIBase;
using IxvoTia.OfficeKit.Framework.Shared.GUIBase;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
    public partial class MandantNeuStageLizenzControl : MandantNeuStageControlBase
    {

        public MandantNeuStageLizenzControl()
        {
            InitializeComponent();
        }

        protected override void CustomSettings()
        {
            base.CustomSettings();

            StyleHelper.WizardInfoTextStyle(this.okRichTextBox1, PCS, false);
            StyleHelper.WizardInfoTextStyle(this.rtfLicInfos, PCS, true);
            StyleHelper.ActiveStyle(this.lbxMandantLizenz, PCS);

        }

        public override void BindFromSession(MandantNeuWizardSession Session)
        {
            base.BindFromSession(Session);

            // A null MainLicense makes the lifted comparison null > 0 false, so a missing license
            // and an empty client list both bind an empty array rather than null.
            IEnumerable<ClientLicense> cls = Session.MainLicense?.Clients.Count > 0 ? Session.MainLicense.Clients : new ClientLicense[0];
                

            lbxMandantLizenz.DataSource = cls;
            lbxMandantLizenz.DisplayMember = nameof(ClientLicense.ClientName_ListDisplay);
            // Name and GUID must both match; if no entry does, FirstOrDefault yields null and no
            // stored choice is restored.
            lbxMandantLizenz.SelectedItem = cls.Where(a => a.ClientName == Session.MandantLizenzName && a.ClientUID == Session.MandantLizenzGUID).FirstOrDefault();

        }

        public override void BindToSession(MandantNeuWizardSession Session)
        {
            var s = lbxMandantLizenz.SelectedItem as ClientLicense;
            // An enabled list with no selection leaves the session's stored name and GUID
            // unchanged; only a disabled list clears them.
            if (s != null && lbxMandantLizenz.Enabled)
            {
                Session.MandantLizenzName = s.ClientName;
                Session.MandantLizenzGUID = s.ClientUID;
            }
            else if(!lbxMandantLizenz.Enabled)
            {
                Session.MandantLizenzName = null;
                Session.MandantLizenzGUID = null;
            }

            base.BindToSession(Session);
        }

        public override void Initialize(IWizardFrame Owner)
        {

            base.Initialize(Owner);
            // The item count reflects what BindFromSession bound. With entries but no stored GUID
            // or no restored selection, the first entry is chosen and any earlier validation error
            // on the frame is cleared.
            if (lbxMandantLizenz.ListBox.Items.Count > 0)
            {
                if(!Session.MandantLizenzGUID.HasValue || lbxMandantLizenz.SelectedItem == null)
                {
                    this.lbxMandantLizenz.SelectedIndex = 0;
                    Owner.SetValidationError(null);
                    return;
                }    
            }
            // Also reached when a stored selection was restored; the error text is only set when
            // there is no license, no client list or an empty list.
            if (Session.MainLicense == null || Session.MainLicense.Clients == null || Session.MainLicense.Clients.Count == 0 || lbxMandantLizenz.ListBox.Items.Count == 0)
            {
                this.rtfLicInfos.Text = "Es liegen keine gültigen Mandantenlizenzen vor!";
                Owner.SetValidationError("Es liegen keine gültigen Mandantlizenzen vor!");
            }
        }

        

        private void lbxMandantLizenz_SelectedIndexChanged(object sender, EventArgs e)
        {
            var l = lbxMandantLizenz.SelectedItem as ClientLicense;
            if (l == null)
            {
                this.rtfLicInfos.Text = "<keine gültige Lizenz>";
                return;
            }

            // Each label is followed by a tab count that lines the values up in one column: the
            // short "Name:" gets 4 tabs, the long "Parallel nutzbare Arbeitsplätze:" only 1.
            var sb = new StringBuilder();

            IDH.StartDoc(sb);
            IDH.AddSingleText(sb, "Name:");
            IDH.Tab(sb, 4);
            IDH.AddParagraph(sb, l.ClientName_ListDisplay);
            IDH.AddSingleText(sb, "Status:");
            IDH.Tab(sb, 4);
            IDH.AddParagraph(sb, l.GetStatus());
            IDH.AddSingleText(sb, "Parallel nutzbare Arbeitsplätze:");
            IDH.Tab(sb, 1);
            IDH.AddParagraph(sb, l.ComputerCount.ToString());
            IDH.AddSingleText(sb, "Gültig von:");
            IDH.Tab(sb, 3);
            // ToLongDateString formats the date by the current culture.
            IDH.AddParagraph(sb, l.ValidFrom.ToLongDateString());
            IDH.AddSingleText(sb, "Gültig bis:");
            IDH.Tab(sb,3);
            IDH.AddParagraph(sb, l.ValidUntil.ToLongDateString());
            IDH.EndDoc(sb);


            // Assigned to Rtf rather than Text so the markup built by IDH is rendered instead of
            // shown literally.
            rtfLicInfos.Rtf = sb.ToString();
        }
    }
}
