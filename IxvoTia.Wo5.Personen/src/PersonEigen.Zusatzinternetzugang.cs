/*
 * Copies the form's e-mail account settings into an Internetzugang dialog and colours the dialog
 * with the form's PCS scheme. On OK it writes the edited values back, refreshes the
 * internet-access controls and checks the settings. The wizard button runs the same dialog path,
 * while the test button only runs the check.
 */
namespace IxvoTia.Wo5.Personen
{
  using System;
  using System.Windows.Forms;
  using static IxvoTia.OfficeKit.UserAccessRights;
  using IxvoTia.Wo5.Constants;
  using IxvoTia.Wo5.GUITools;
  using IxvoTia.OfficeKit.Krypton.Toolkit;

  public partial class PersonEigen
  {
    /// <summary>
    /// Passes a null sender and empty args; BtnInternetzugang_Click reads neither, so the wizard
    /// behaves exactly like the internet-access button.
    /// </summary>
    private void BtnSpcWizardAusfuehren_Click(object sender, EventArgs e)
    {
      this.BtnInternetzugang_Click(null, EventArgs.Empty);
      return;
    }

    private void BtnInternetzugang_Click(object sender, EventArgs e)
    {
      using (Internetzugang iz = new Internetzugang())
      {
        iz.EMailAdresse.Text = this.EMail.Text;
        iz.EMailAdresse.Text = this.EMail1.Text;
        iz.EMailAnzeigeName.Text = this.EMailAnzeigeName.Text;
        iz.SmtpServer.Text = this.SmtpServer.Text;
        // Empty ports get defaults before the dialog opens: 25 for SMTP and 110 for POP.
        if (string.IsNullOrEmpty(this.SmtpPort.Text))
        {
          iz.SmtpPort.Text = "25";
        }
        else
        {
          iz.SmtpPort.Text = this.SmtpPort.Text;
        }

        iz.SmtpUser.Text = this.SmtpUser.Text;
        iz.SmtpPassword.Text = this.SmtpPassword.Text;
        iz.SmtpSSL.Checked = this.SmtpSSL.Checked;
        iz.PopBeforeSmtp.Checked = this.PopBeforeSmtp.Checked;
        iz.PopServer.Text = this.PopServer.Text;
        if (string.IsNullOrEmpty(this.PopPort.Text))
        {
          iz.PopPort.Text = "110";
        }
        else
        {
          iz.PopPort.Text = this.PopPort.Text;
        }

        iz.PopSSL.Checked = this.PopSSL.Checked;
        iz.PopUser.Text = this.PopUser.Text;
        iz.PopPassword.Text = this.PopPassword.Text;
        #region Style

        // The dialog's panels and borders take the Mittel and Dunkel shades of this form's PCS
        // scheme. The input fields are styled through StyleHelper.ActiveStyle.
        iz.PanInfo.StateNormal.Color1 = this.PCS.Mittel;
        iz.BorderTop.StateNormal.Color1 = this.PCS.Dunkel;

        StyleHelper.ActiveStyle(iz.PopUser, this.PCS);
        StyleHelper.ActiveStyle(iz.SmtpPassword, this.PCS);
        StyleHelper.ActiveStyle(iz.SmtpUser, this.PCS);
        StyleHelper.ActiveStyle(iz.PopPassword, this.PCS);
        StyleHelper.ActiveStyle(iz.SmtpServer, this.PCS);
        StyleHelper.ActiveStyle(iz.PopServer, this.PCS);
        StyleHelper.ActiveStyle(iz.SmtpPort, this.PCS);
        StyleHelper.ActiveStyle(iz.PopPort, this.PCS);
        StyleHelper.ActiveStyle(iz.EMailAnzeigeName, this.PCS);
        #endregion

        iz.BorderBottom.StateNormal.Color1 = this.PCS.Dunkel;
        iz.PanNavigation.StateNormal.Color1 = this.PCS.Mittel;
        // Values are copied back only on OK, so a cancelled dialog leaves the form untouched. The
        // using block disposes the dialog only after the copy.
        if (iz.ShowDialog(this) == DialogResult.OK)
        {
          this.EMail1.Text = iz.EMailAdresse.Text;
          this.EMailAnzeigeName.Text = iz.EMailAnzeigeName.Text;
          this.SmtpServer.Text = iz.SmtpServer.Text;
          this.SmtpPort.Text = iz.SmtpPort.Text;
          this.SmtpUser.Text = iz.SmtpUser.Text;
          this.SmtpPassword.Text = iz.SmtpPassword.Text;
          this.SmtpSSL.Checked = iz.SmtpSSL.Checked;
          this.PopBeforeSmtp.Checked = iz.PopBeforeSmtp.Checked;
          this.PopServer.Text = iz.PopServer.Text;
          this.PopPort.Text = iz.PopPort.Text;
          this.PopSSL.Checked = iz.PopSSL.Checked;
          // When POP-before-SMTP and KontoNameGleich are both ticked, the POP credentials are
          // taken from the SMTP user and password instead of the POP fields.
          if (iz.PopBeforeSmtp.Checked && iz.KontoNameGleich.Checked)
          {
            this.PopUser.Text = iz.SmtpUser.Text;
            this.PopPassword.Text = iz.SmtpPassword.Text;
          }
          else
          {
            this.PopUser.Text = iz.PopUser.Text;
            this.PopPassword.Text = iz.PopPassword.Text;
          }

          // The controls are refreshed from the new values first, and then the settings are
          // checked.
          this.SetInternetzugangGUI();
          this.InternetzugangPruefen();
        }
      }
    }

    private void BtnSpcTestSettings_Click(object sender, EventArgs e)
    {
      this.InternetzugangPruefen();
      return;
    }
  }
}
