/*
 * Lists management information from the configuration manager component in a read-only text box,
 * and offers buttons to load a global palette and to reload the skin. InitPage appends one line
 * for each reported item. Double-clicking a line sends that line back as an EDIT command and then
 * calls InitPage again.
 */
using static IxvoTia.OfficeKit.Managers;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.RemoteLoader;
using System;
using System.Data;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.ManagementPages
{
    internal partial class ConfigManagerInfoPage : ManagementPageBase
    {
        public ConfigManagerInfoPage()
        {
            InitializeComponent();
            this.InitPage();
        }

        private void InitPage()
        {
            // A null result leaves the box unchanged; otherwise the result is cast to an object
            // array and DataSet entries are skipped.
            ParamContainer result = KitService.GetManagementInfo(RequiredComponents.ConfigurationManager as KitService);
            if (result != null)
            {
                foreach (object o in (object[])result)
                {
                    if (o is DataSet)
                        continue;

                    // An attribute array adds one line per PluginAttribute, holding its UniqueId;
                    // any other entry is written with ToString.
                    System.Attribute[] attrs = o as System.Attribute[];
                    if (attrs != null)
                    {
                        foreach (Attribute a in attrs)
                        {
                            PluginAttribute ba = a as PluginAttribute;
                            if (ba != null)
                            {
                                textBox1.AppendText(ba.UniqueId + Environment.NewLine);
                            }
                        }
                    }
                    else
                    {
                        textBox1.AppendText(o.ToString() + Environment.NewLine);
                    }
                }
            }
        }

        private void LoadGlobalPaletteButton_Click(object sender, EventArgs e)
        {
            try
            {
                using (KryptonPalette p = new KryptonPalette())
                {
                    p.Import();
                    // The palette is imported into a temporary instance, exported with true and
                    // stored as the global GUI setup; the using block disposes it whether or not
                    // this succeeds, and any exception shows a message box.
                    RequiredComponents.ConfigurationManager.GlobalGUISetup = p.Export(true);
                }
            }
            catch
            {
                MessageBox.Show("Palette setzen fehlgeschlagen!");
            }
        }

        private void ReloadSkinButton_Click(object sender, EventArgs e)
        {
            try
            {
                using (SelectSkin skin = new SelectSkin())
                {
                    if (skin.ShowDialog() == DialogResult.OK)
                    {
                        skin.ResetSkins();
                    }
                }
            }
            catch
            {
                MessageBox.Show("Skin setzen fehlgeschlagen!");
            }
        }

        private void textBox1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                // Goes from the click point to a character index and then to a line index, so the
                // whole clicked line is sent rather than only the word under the cursor;
                // exceptions in this handler are swallowed silently.
                int pn = textBox1.GetCharIndexFromPosition(e.Location);
                if (pn < 0)
                    return;
                int ln = textBox1.GetLineFromCharIndex(pn);
                if (ln < 0)
                    return;

                KitService.DoManagementCommand(RequiredComponents.ConfigurationManager as KitService, new ParamContainer("EDIT", textBox1.Lines[ln]));
                this.InitPage();
            }
            catch (Exception)
            {
            }
        }
    }
}
