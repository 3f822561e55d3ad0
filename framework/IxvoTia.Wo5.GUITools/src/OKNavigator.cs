using System;
using System.ComponentModel;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// Krypton-Navigator der Programmfenster. Die Seitenauswahl kann angehalten werden
    /// (SuspendSelect/ResumeSelect, verschachtelbar): solange sie angehalten ist, melden
    /// Seitenwechsel kein SelectedPageChanged; ResumeSelect meldet danach die dann gewählte Seite
    /// einmal, damit Zuhörer genau diese Seite laden.
    /// </summary>
    public class OKNavigator : KryptonNavigator
    {
        private int SelectSuspendCount;
        private bool SelectionChangedWhileSuspended;

        public OKNavigator()
        {
        }

        [Category("KIT.Appearance"), Description("Provides PluginColorStyle "), DefaultValue(null)]
        public PluginColorStyle PCS { get; set; }

        [Browsable(false)]
        public bool IsSelectSuspended
        {
            get { return SelectSuspendCount > 0; }
        }

        public void SuspendSelect()
        {
            if (SelectSuspendCount++ == 0)
                SelectionChangedWhileSuspended = false;
        }

        public void ResumeSelect()
        {
            ResumeSelect((KryptonPage)null);
        }

        /// <summary>
        /// Wählt nach dem Fortsetzen die Seite mit dem angegebenen Namen (falls vorhanden).
        /// </summary>
        public void ResumeSelect(string PageName)
        {
            KryptonPage page = null;
            if (!string.IsNullOrEmpty(PageName))
                foreach (KryptonPage p in Pages)
                    if (p.Name == PageName) { page = p; break; }
            ResumeSelect(page);
        }

        /// <summary>
        /// Setzt die Auswahl fort; erst das äußerste ResumeSelect wählt Page (falls angegeben) und
        /// meldet den Seitenwechsel.
        /// </summary>
        public void ResumeSelect(KryptonPage Page)
        {
            if (SelectSuspendCount == 0) return;
            if (--SelectSuspendCount > 0) return;

            if (Page != null && Pages.Contains(Page))
                SelectedPage = Page;
            if (SelectionChangedWhileSuspended || Page != null)
            {
                SelectionChangedWhileSuspended = false;
                base.OnSelectedPageChanged(EventArgs.Empty);
            }
        }

        protected override void OnSelectedPageChanged(EventArgs e)
        {
            if (IsSelectSuspended)
            {
                SelectionChangedWhileSuspended = true;
                return;
            }
            base.OnSelectedPageChanged(e);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
                PCS = null;
        }
    }
}
