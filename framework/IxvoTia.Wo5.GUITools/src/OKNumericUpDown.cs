using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.Constants;

namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// Zahlenfeld mit den Eingabe-Gewohnheiten der OK-Textfelder: Fokusfarbe aus dem
    /// PluginColorStyle, Enter springt weiter, Text wird beim Betreten markiert und ProvidedInfo
    /// wird beim Betreten über ProvidInfo gemeldet.
    /// </summary>
    public class OKNumericUpDown : KryptonNumericUpDown
    {
        private readonly OKInfoEventArgs OkIEArg = new OKInfoEventArgs();

        public OKNumericUpDown()
        {
            ProvidedInfo = string.Empty;
        }

        [Category("KIT.Appearance"), Description("Provides PluginColorStyle "), DefaultValue(null)]
        public PluginColorStyle PCS { get; set; }

        [Category("KIT.Behavior"), Description("Enter moves on to the next control."), DefaultValue(false)]
        public bool TabOnEnterKey { get; set; }

        [Category("KIT.Behavior"), Description("Determine if this control should mark the complete text OnEnter Control."), DefaultValue(false)]
        public bool MarkTextOnEnter { get; set; }

        [Category("KIT.Appearance"), Description("Provides Info Text for ProvideInfo Event. Use it for Context-Informations.")]
        public string ProvidedInfo { get; set; }

        public delegate void ProvidInfoHandler(object sender, OKInfoEventArgs e);
        public event ProvidInfoHandler ProvidInfo;

        /// <summary>
        /// Schreibgeschützte Felder bekommen die Info-Farben, bearbeitbare die Fokusfarbe des
        /// PCS (falls gesetzt) mit schwarzer Schrift.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            if (ReadOnly)
            {
                StateActive.Back.Color1 = Wo5Colors.InfoBackColor;
                StateActive.Content.Color1 = Wo5Colors.InfoForeColor;
            }
            else
            {
                if (PCS != null)
                    StateActive.Back.Color1 = PCS.Focus;
                StateActive.Content.Color1 = Color.Black;
            }
            base.OnEnter(e);
            if (MarkTextOnEnter)
                Select(0, Text.Length);
            if (ProvidInfo != null && !string.IsNullOrEmpty(ProvidedInfo))
            {
                OkIEArg.ProvidedInfo = ProvidedInfo;
                ProvidInfo(this, OkIEArg);
            }
        }

        /// <summary>
        /// Meldet beim Verlassen eine leere Info, damit Anzeigen das beim Betreten Gezeigte leeren.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            if (ProvidInfo != null)
            {
                OkIEArg.ProvidedInfo = string.Empty;
                ProvidInfo(this, OkIEArg);
            }
        }

        /// <summary>
        /// Enter (mit TabOnEnterKey) und Tab gehen zum nächsten Steuerelement, Umschalt rückwärts: Tab wie in
        /// OKTextboxBase selbst, denn die Schleife eines Plug-in-Fensters unter Mono (DoEvents) gibt Tab nicht an das
        /// Formular, der Fokus blieb im Feld und die nächste Eingabe ging mit hinein.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Tab || TabOnEnterKey && e.KeyCode == Keys.Enter) && !e.Alt && !e.Control)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                GUIHelpers.GoToNextControlInTabOrder(this, !e.Shift);
                return;
            }
            base.OnKeyDown(e);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
                PCS = null;
        }
    }
}
