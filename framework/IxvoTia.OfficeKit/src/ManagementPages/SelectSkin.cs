/*
 * Lets the user pick a colour scheme by copying one of the of_skin(...).ini files in the
 * installation's Plugins folder over the per-user of_skin.ini. OnLoad scans that folder, wraps
 * each file in a SkinInfo sorted by name and binds the result to the grid, and moving the current
 * cell shows that skin's description. Apply copies the selected file and Default copies the
 * installation's plain of_skin.ini, and both then close the dialog with OK. OpenModal shows the
 * dialog and, on a Yes result, asks the settings manager to force a skin reset.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.WinForms;
using IxvoTia.Wo5.Constants;

using IxvoTia.OfficeKit.Remoting.Helpers;
using ImpersonatedIO = IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;


namespace IxvoTia.OfficeKit.ManagementPages
{
    [PluginItemCaption("Farbeinstellungen"), PluginItemFlag(PluginItemFlagAttribute.PluginFlags.SubMenu, "Oberfläche")]
    public partial class SelectSkin : KitWindow, IModalUIPlugin, IModalDialogUIHandling, IKitLifetimeClient
    {

        /// <summary>
        /// Skins found by OnLoad, sorted by Name; it is also the grid's data source, so the grid
        /// rows follow this order.
        /// </summary>
        private SkinInfo[] infos;
        public SelectSkin():base()
        {
            this.SuspendLayout();

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;

            InitializeComponent();
            // Without this the grid would add a column for every public SkinInfo property (Name,
            // Info, FileName); only the designer's colSkinName column, bound to Name, should show.
            this.okGridLight1.AutoGenerateColumns = false;

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Per-user target of every copy made in this form, in a Plugins subfolder of the
        /// application-data path.
        /// </summary>
        public string CurrentSkinPath
        {
            get
            {
                return Path.Combine(OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionBase), "Plugins", "of_skin.ini");
            }
        }
        public string DefaultSkinPath
        {
            get
            {
                return Path.Combine(OfficeKitHelpers.GetInstallationBasePath(), "Plugins", "of_skin.ini");
            }

        }

        public void ApplyPCS(string path)
        {
            // A null or empty path falls back to the per-user skin file.
            if (string.IsNullOrEmpty(path))
            {
                path = CurrentSkinPath;
            }
            PluginColorStyle pcs = new PluginColorStyle(ColorTranslator.FromHtml("#270EE2"), path);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Only top-level files matching of_skin(*).ini qualify, so the plain of_skin.ini used
            // as the default is not listed, and every name found contains the parentheses that
            // SkinInfo parses.
            var files = Directory.GetFiles(Path.Combine(OfficeKitHelpers.GetInstallationBasePath(), "Plugins"), "of_skin(*).ini", SearchOption.TopDirectoryOnly);
            this.infos = files.Select(f => new SkinInfo(f)).OrderBy(a=>a.Name).ToArray();

            // Subscribed before binding so that the current cell set by the data binding can
            // already fill tbInfo.
            this.okGridLight1.CurrentCellChanged += new EventHandler(OkGridLight1_CurrentCellChanged);

            this.okGridLight1.DataSource = this.infos;

            // When the user has no adjusted skin, the per-user file is reset from the installation
            // default on every load.
            if (!SkinColorAdjustments.HasAdjustedSkin)
            {
                this.SetDefault();
            }
        }

        private void OkGridLight1_CurrentCellChanged(object sender, EventArgs e)
        {
            // CurrentRow is null while the grid is empty or has no current cell; tbInfo then keeps
            // its previous text.
            if (this.okGridLight1.CurrentRow == null) return;

            SkinInfo info = this.okGridLight1.CurrentRow.DataBoundItem as SkinInfo;
            this.tbInfo.Text = info == null ? "" : info.Info;
        }


        private void btAnwenden_Click(object sender, EventArgs e)
        {
            if (this.okGridLight1.CurrentRow == null) return;
            var info = this.okGridLight1.CurrentRow.DataBoundItem as SkinInfo;
            if (info == null) return;

            // If the overwrite fails, the existing per-user file is deleted and the copy is
            // retried once; a second failure is only reported in a message box.
            try
            {
                ImpersonatedIO.File<ImpersonatedIO.OFAdmin>.Copy<ImpersonatedIO.NoImpersonation>(info.FileName, CurrentSkinPath, true);
            }
            catch (Exception)
            {
                try
                {
                    System.IO.File.Delete(CurrentSkinPath);
                    ImpersonatedIO.File<ImpersonatedIO.OFAdmin>.Copy<ImpersonatedIO.NoImpersonation>(info.FileName, CurrentSkinPath, true);
                }
                catch (Exception)
                {
                    MessageBox.Show("Skin konnte nicht geändert werden", "Skin auswählen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btDefault_Click(object sender, EventArgs e)
        {
            this.SetDefault();

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Shared by OnLoad and the Default button; it uses the same delete-and-retry fallback as
        /// btAnwenden_Click.
        /// </summary>
        private void SetDefault()
        {
            try
            {
                ImpersonatedIO.File<ImpersonatedIO.OFAdmin>.Copy<ImpersonatedIO.NoImpersonation>(DefaultSkinPath, CurrentSkinPath, true);
            }
            catch (Exception )
            {
                try
                {
                    System.IO.File.Delete(CurrentSkinPath);
                    ImpersonatedIO.File<ImpersonatedIO.OFAdmin>.Copy<ImpersonatedIO.NoImpersonation>(DefaultSkinPath, CurrentSkinPath, true);
                }
                catch (Exception)
                {
                    MessageBox.Show("Skin konnte nicht geändert werden", "Skin auswählen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Called by OpenModal after a Yes result; the cast requires ConfigurationManager to be a
        /// Plugin.SettingsManager at that point.
        /// </summary>
        public void ResetSkins()
        {
            ((Plugin.SettingsManager)IxvoTia.OfficeKit.Managers.RequiredComponents.ConfigurationManager).ForceSkinReset();
        }

        #region IKitLifetimeHandling

        /// <summary>
        /// Registers this form with KITLifetimeService under the given guard object; LiveWithout
        /// below undoes it.
        /// </summary>
        public void LiveWith(object LifetimeGuard)
        {
            KITLifetimeService.LiveWith(this, LifetimeGuard);
        }

        public void LiveWithout(object LifetimeGuard)
        {
            KITLifetimeService.LiveWithout(this, LifetimeGuard);
        }

        private readonly System.Collections.Generic.List<IKitSponsor> _LifetimeGuards = new System.Collections.Generic.List<IKitSponsor>();

        public System.Collections.Generic.List<IKitSponsor> LifetimeGuards
        {
            get { return _LifetimeGuards; }
        }

        #endregion

        /// <summary>
        /// Only a Yes result triggers the skin reset; every result is returned unchanged.
        /// </summary>
        public KitDialogResult OpenModal()
        {
            var res = ModalDialogUIHandling.OpenModal(this);
            if (res == KitDialogResult.Yes)
            {
                this.ResetSkins();
            }
            return res;
        }

        private void llblServiceportal_LinkClicked(object sender, EventArgs e)
        {
            Process.Start("https://serviceportal.example/einrichtung-farbschemata");
        }




    }
    
    public class SkinInfo
    {
        /// <summary>
        /// Name is the text between the first '(' and the last ')': for of_skin(Blue).ini, start is
        /// 7 and end is 12, so Substring(8, 4) gives Blue.
        /// </summary>
        public SkinInfo(string path)
        {
            this.FileName = path;

            var name = Path.GetFileName(path);
            int start = name.IndexOf('(');
            int end = name.LastIndexOf(')');

            this.Name = name.Substring(start + 1, end - start - 1);

            // When the lookup of key Beschreibung in section Info returns null, Info becomes an
            // empty string.
            IniFile_InMemory content = new IniFile_InMemory<ImpersonatedIO.NoImpersonation>(path, false, true, false);

            var beschr = content["Info", "Beschreibung"];
            this.Info = beschr == null ? "" : beschr;
        }

        public string Name { get; private set; }
        public string Info { get; private set; }
        public string FileName{ get; private set; }
    }
}
