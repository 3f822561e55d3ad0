/*
 * EnterLisenceKey is a modal plugin window in which the user types a licence code. On OK it sends
 * the key bytes through the ICallbackMessages callback passed to the constructor and closes with
 * OK. An empty code or a failure shows a message and keeps the dialog open by setting DialogResult
 * to None. Cancel closes with Abort. OpenModal moves the call onto the form's own thread before
 * showing it.
 */
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.WinForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUITools;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxvoTia.WinOfficePro5.DataBase
{
    [ServicePlugin("KIT","DbAdminTools", "EnterLisenceKey")]
    public class EnterLisenceKey : KitWindow, IModalUIPlugin,IModalDialogUIHandling
    {
        /// <summary>
        /// Receives the entered key bytes; only the constructor with a parameter sets it.
        /// </summary>
        private ICallbackMessages<Byte[]> LicenseKey;

        private System.ComponentModel.IContainer components = null;
        private LisenceKeyControl lisenceKeyControl1;
        private OKButton BtnCancel;
        private OKButton BtnOK;
        private OKGroup GrpPrgLogo;
        private System.Windows.Forms.PictureBox PicLogo;

        private delegate KitDialogResult OpenModalDelegate();

        public EnterLisenceKey()
        {
            this.SuspendLayout();
            InitializeComponent();

            // Overrides the Inherit scaling set in InitializeComponent, so the layout scales from
            // 96 dpi.
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ResumeLayout(false);

            // Replaces the title that InitializeComponent set.
            Text = "Lizenzcode eingeben";

            Control c = null;
            // The focus is moved only when the first key field can take it.
            if (lisenceKeyControl1.LizKey_1.CanFocus) c = GUIHelpers.TabControlTranslator(lisenceKeyControl1.LizKey_1);
            if (c != null) c.Focus();

        }

        /// <summary>
        /// Runs the parameterless constructor first, so the controls exist before the callback is
        /// stored.
        /// </summary>
        public EnterLisenceKey(ICallbackMessages<Byte[]> LicenseKey) :
            this()
        {
            this.LicenseKey = LicenseKey;
        }



        /// <summary>
        /// Invoke runs OpenModal again on the form's thread and blocks until it returns the dialog
        /// result.
        /// </summary>
        public KitDialogResult OpenModal()
        {
            // ensure this plugin is perfomed on its own thread to prevent "Invoke or BeginInvoke cannot be called on a control until the window handle has been created."
            if (InvokeRequired) return (KitDialogResult)Invoke(new OpenModalDelegate(OpenModal));
            else return ModalDialogUIHandling.OpenModal(this);
        }

        /// <summary>
        /// DialogResult None on the empty-input path and in both catch blocks keeps the modal
        /// dialog open for another try. Close runs only after the bytes have been sent and OK set.
        /// </summary>
        private void BtnOK_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                if (!String.IsNullOrEmpty(lisenceKeyControl1.LisenceKey))
                {
                    LicenseKey.SendMessage(lisenceKeyControl1.LisenceKeyBytes);
                    this.DialogResult = DialogResult.OK;
                    Cursor.Current = Cursors.Default;
                }
                else
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Bitte geben Sie einen gültigen Freischalt-Code ein.", "Keine Eingabe", System.Windows.Forms.MessageBoxButtons.OK);
                    this.DialogResult = DialogResult.None;
                    return;
                }
                Close();
            }
            catch (System.IO.FileNotFoundException)
            {
                MessageBox.Show(String.Format("Das Lizenzpaket konnte nicht gefunden werden!{0}{0}Bitte installieren Sie die von Ihnen erworbene Lizenz{0}und versuchen Sie es erneut!", Environment.NewLine), "Lizenzfehler", System.Windows.Forms.MessageBoxButtons.OK);
                DialogResult = DialogResult.None;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, string.Format("Fehler bei der Freischalt-Code Eingabe:{0}{0}{1}", Environment.NewLine, ex.Message), "Lizenzcode", MessageBoxButtons.OK, MessageBoxIcon.Error);
                DialogResult = DialogResult.None;
                return;
            }
        }

        /// <summary>
        /// Sets Abort, so callers taking this path see Abort.
        /// </summary>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Abort;
            Close();
        }

        /// <summary>
        /// Disposes the designer container before the base form disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.BtnCancel = new OKButton();
            this.BtnOK = new OKButton();
            this.lisenceKeyControl1 = new LisenceKeyControl();
            this.GrpPrgLogo = new OKGroup();
            this.PicLogo = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.GrpPrgLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GrpPrgLogo.Panel)).BeginInit();
            this.GrpPrgLogo.Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PicLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // BtnCancel
            // 
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Location = new System.Drawing.Point(487, 174);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(90, 28);
            this.BtnCancel.TabIndex = 2;
            this.BtnCancel.Values.Text = "Abbrechen";
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // BtnOK
            // 
            this.BtnOK.Location = new System.Drawing.Point(391, 174);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(90, 28);
            this.BtnOK.TabIndex = 1;
            this.BtnOK.Values.Text = "OK";
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // lisenceKeyControl1
            // 
            this.lisenceKeyControl1.AutoSize = true;
            this.lisenceKeyControl1.Location = new System.Drawing.Point(176, 12);
            this.lisenceKeyControl1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.lisenceKeyControl1.Name = "lisenceKeyControl1";
            this.lisenceKeyControl1.Size = new System.Drawing.Size(505, 190);
            this.lisenceKeyControl1.TabIndex = 0;
            // 
            // GrpPrgLogo
            // 
            this.GrpPrgLogo.Location = new System.Drawing.Point(12, 12);
            this.GrpPrgLogo.Name = "GrpPrgLogo";
            // 
            // GrpPrgLogo.Panel
            // 
            this.GrpPrgLogo.Panel.Controls.Add(this.PicLogo);
            this.GrpPrgLogo.Size = new System.Drawing.Size(149, 149);
            this.GrpPrgLogo.StateCommon.Back.Color1 = System.Drawing.Color.SteelBlue;
            this.GrpPrgLogo.StateCommon.Border.Color1 = System.Drawing.Color.Navy;
            this.GrpPrgLogo.StateCommon.Border.Color2 = System.Drawing.Color.Navy;
            this.GrpPrgLogo.StateCommon.Border.DrawBorders = PaletteDrawBorders.All;
            this.GrpPrgLogo.StateCommon.Border.Rounding = 4;
            this.GrpPrgLogo.TabIndex = 12;
            // 
            // PicLogo
            // 
            this.PicLogo.BackColor = System.Drawing.Color.SteelBlue;
            this.PicLogo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PicLogo.Image = Properties.Resources.Logo_W1_64;
            this.PicLogo.Location = new System.Drawing.Point(0, 0);
            this.PicLogo.Name = "PicLogo";
            this.PicLogo.Size = new System.Drawing.Size(145, 145);
            this.PicLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.PicLogo.TabIndex = 0;
            this.PicLogo.TabStop = false;
            // 
            // EnterLisenceKey
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(589, 211);
            this.Controls.Add(this.GrpPrgLogo);
            this.Controls.Add(this.BtnOK);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.lisenceKeyControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EnterLisenceKey";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Lizenz aktivieren...";
            ((System.ComponentModel.ISupportInitialize)(this.GrpPrgLogo.Panel)).EndInit();
            this.GrpPrgLogo.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GrpPrgLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
