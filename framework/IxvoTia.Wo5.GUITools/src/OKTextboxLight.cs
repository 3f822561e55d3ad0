/*
 * A text box variant with the same enter and leave handling as OKTextbox: active colors from the
 * read-only info colors or the PCS focus color, optional select-all on entry, and ProvidInfo
 * notifications carrying ProvidedInfo on entry and an empty text on leave. OKFormatBox builds on
 * it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.Constants;

namespace IxvoTia.Wo5.GUITools
{
    public class OKTextboxLight : OKTextboxBase
    {
        public delegate void ProvidInfoHandler(object sender, OKInfoEventArgs e);

        public OKTextboxLight()
        {
            // The hidden base property is set here so the starting value matches the
            // DefaultValue(false) of the new AlwaysActive.
            this.AlwaysActive = false;
        }

        private bool _MarkTextOnEnter = true;
        private PluginColorStyle _PCS = null;
        private string _ProvidedInfo = string.Empty;
        /// <summary>
        /// One event-args instance is reused for every ProvidInfo call and changed in place;
        /// handlers see its content only until the next enter or leave.
        /// </summary>
        private OKInfoEventArgs OkIEArg = new OKInfoEventArgs();

        [Description("New implementation of AlwaysActive with preset to false.")]
        [DefaultValue(false)]
        public new bool AlwaysActive
        {
            get
            {
                return base.AlwaysActive;
            }
            set
            {
                base.AlwaysActive = value;
            }
        }

        [
        Category("KIT.Event"),
        Description("If a control has ProvidedInfo set and gets the focus.")
        ]
        public event ProvidInfoHandler ProvidInfo;

        [
        Category("KIT.Appearance"),
        Description("Provides PluginColorStyle ")
        ]
        public PluginColorStyle PCS
        {
            get
            {
                return _PCS;
            }
            set
            {
                _PCS = value;
            }
        }

        [
        Category("KIT.Appearance"),
        Description("Provides Info Text for ProvideInfo Event. Use it for Context-Informations.")
        ]
        public String ProvidedInfo
        {
            get
            {
                return _ProvidedInfo;
            }
            set
            {
                _ProvidedInfo = value;
            }
        }

        [
        Category("KIT.Behavior"),
        Description("Determine if this control should mark the complete text OnEnter Control.")
        ]
        public bool MarkTextOnEnter
        {
            get
            {
                return _MarkTextOnEnter;
            }
            set
            {
                _MarkTextOnEnter = value;
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            if (this.ReadOnly)
            {
                base.StateActive.Back.Color1 = Wo5Colors.InfoBackColor;
                base.StateActive.Content.Color1 = Wo5Colors.InfoForeColor;
            }
            else
            {
                // Without PCS, an editable box keeps whatever active background it already had.
                if (_PCS != null)
                    base.StateActive.Back.Color1 = _PCS.Focus;

                base.StateActive.Content.Color1 = Color.Black;
            }
            base.OnEnter(e);
            if (this.MarkTextOnEnter)
            {
                base.SelectAll();
            }
            // Announced only when a handler is attached and the info is not empty.
            if ((this.ProvidInfo != null) && (this.ProvidedInfo.Length > 0))
            {
                this.OkIEArg.ProvidedInfo = this.ProvidedInfo;
                this.ProvidInfo(this, this.OkIEArg);
            }
        }
        protected override void OnLeave(EventArgs e)
        {
            if (this.ReadOnly)
            {
                base.StateActive.Back.Color1 = Wo5Colors.InfoBackColor;
                base.StateActive.Content.Color1 = Wo5Colors.InfoForeColor;
            }
            else
            {
                // Editable boxes fall back to the common colors, undoing the focus color set in
                // OnEnter.
                base.StateActive.Back.Color1 = base.StateCommon.Back.Color1;
                base.StateActive.Content.Color1 = base.StateCommon.Content.Color1;
            }
            base.OnLeave(e);
            // Sent with empty info on every leave that has a handler, so listeners clear what they
            // showed on entry.
            if (this.ProvidInfo != null)
            {
                this.OkIEArg.ProvidedInfo = string.Empty;
                this.ProvidInfo(this, this.OkIEArg);
            }

        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                // The color style is released after disposal so the control keeps no reference to
                // it.
                _PCS = null;
            }
        }

    }
}
