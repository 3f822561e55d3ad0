/*
 * Shows a read-only text snapshot of system and process memory figures plus the configured service
 * locations, and refreshes it every five seconds while the page can be seen. InitInfo builds the
 * whole text in one StringBuilder and replaces the contents of the rich text box. The constructor
 * calls it once, and the timer's Tick event calls it through the event-handler overload. The timer
 * is switched on from InitInfo or VisibleChanged only while UseTimer holds, and VisibleChanged is
 * also where it is switched off.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;

namespace IxvoTia.OfficeKit.ManagementPages
{
    [PluginItemCaption("System Info"), PluginItemFlag(PluginItemFlagAttribute.PluginFlags.MenueSeparator)]
    partial class SystemInfoPage : ManagementPageBase
    {
        private const string MB = " MByte";
        /// <summary>
        /// 2^20 bytes per MByte; integer division truncates, so 1,610,612,736 bytes show as 1536
        /// MByte and anything under 1,048,576 bytes shows as 0.
        /// </summary>
        private const int MBdiv = 1048576;

        public SystemInfoPage()
        {
            InitializeComponent();
            InitInfo();
        }

        /// <summary>
        /// Event-handler signature for timer1.Tick; it only rebuilds the text.
        /// </summary>
        void InitInfo(object sender, EventArgs e)
        {
            InitInfo();
        }

        void PaintInfoUpdate(object sender, PaintEventArgs e)
        {
            InitInfo();
        }

        private void InitInfo()
        {
            PluginGarbageCollection.MEMORYSTATUSEX m = new PluginGarbageCollection.MEMORYSTATUSEX();
            // Fills m with the system-wide memory figures that are formatted below.
            PluginGarbageCollection.GlobalMemoryStatusEx(m);

            var nl = Environment.NewLine;
            var sb = (new StringBuilder())
                .Append("Speicher gesammt (virt):").Append(nl).Append(m.ullTotalVirtual / MBdiv).Append(MB).Append(nl).Append(nl)
                .Append("Speicher gesammt (phys):").Append(nl).Append(m.ullTotalPhys / MBdiv).Append(MB).Append(nl).Append(nl)
                .Append("Speicher gesammt (pagefile):").Append(nl).Append(m.ullTotalPageFile / MBdiv).Append(MB).Append(nl).Append(nl)
                .Append("freier Speicher (virt/extVirt):").Append(nl).Append(m.ullAvailVirtual / MBdiv).Append(MB).Append('/').Append(m.ullAvailExtendedVirtual / MBdiv).Append(MB).Append(nl).Append(nl)
                .Append("freier Speicher (phys):").Append(nl).Append(m.ullAvailPhys / MBdiv).Append(MB).Append(nl).Append(nl)
                .Append("freier Speicher (pagefile):").Append(nl).Append(m.ullAvailPageFile / MBdiv).Append(MB).Append(nl).Append(nl)
                .Append("Memory Load:").Append(nl).Append(m.dwMemoryLoad).Append('%');

            // The figures from here on describe only the running process, not the whole machine.
            Process p = Process.GetCurrentProcess();

            sb.Append(nl);
            sb.Append(nl);
            sb.Append("WorkingSet:");
            sb.Append(nl);
            sb.Append(p.WorkingSet64 / MBdiv);
            sb.Append(MB);
            sb.Append(nl);
            sb.Append("VirtualMemorySize:");
            sb.Append(nl);
            sb.Append(p.VirtualMemorySize64 / MBdiv);
            sb.Append(MB);
            sb.Append(nl);
            sb.Append("PrivateMemorySize:");
            sb.Append(nl);
            sb.Append(p.PrivateMemorySize64 / MBdiv);
            sb.Append(MB);

            sb.Append(nl);
            sb.Append(nl);
            sb.Append("========== Paths/URLs ==========");
            sb.Append(nl);
            sb.Append(nl);
         

            sb.Append("API: ").Append(OfficeKitConsts.API_Location);
            sb.Append(nl);
            sb.Append("WWW: ").Append(OfficeKitConsts.WWW_Location);
            sb.Append(nl);
            sb.Append("SHOP: ").Append(OfficeKitConsts.SHOP_Location);
            sb.Append(nl);
            sb.Append("WAIT: ").Append(OfficeKitConsts.WAITDIALOG_Location);
            // The updater entries appear only when a custom path is configured.
            if (!string.IsNullOrEmpty(OfficeKitConsts.UPDATER_CustomPath))
            {
                sb.Append(nl);
                sb.Append("UPDATER: ").Append(OfficeKitConsts.UPDATER_CustomPath);
            }

            if (!string.IsNullOrEmpty(OfficeKitConsts.UPDATES_CustomPath))
            {
                sb.Append(nl);
                sb.Append("UPDATES: ").Append(OfficeKitConsts.UPDATES_CustomPath);
            }
            sb.Append(nl);
            sb.Append("eRechnung-Validierung: ").Append(OfficeKitConsts.VALIDATOR_Location);


            this.richTextBox1.Text = sb.ToString();

            // The |= only ever switches the timer on, never off. During construction the page has
            // no parent form yet, so UseTimer is false and the timer stays off until a later call.
            this.timer1.Enabled |= UseTimer;
        }

        /// <summary>
        /// True only when the page sits on a form that is not minimized and the page itself is
        /// visible.
        /// </summary>
        private bool UseTimer
        {
            get
            {
                var f = this.FindForm();
                return (f != null) && (f.WindowState != FormWindowState.Minimized) && this.Visible;
            }
        }

        private void SystemInfoPage_VisibleChanged(object sender, EventArgs e)
        {
            // A plain assignment, so this handler both starts the timer when the page becomes
            // visible and stops it when the page is hidden.
            this.timer1.Enabled = UseTimer;
        }

    }
}
