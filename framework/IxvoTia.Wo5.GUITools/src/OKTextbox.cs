/*
 * A Krypton text box that colors its active state on entry, using info colors when read-only and
 * the PCS focus color otherwise, and selects its text on entry. It announces context information
 * through ProvidInfo on entry and clears it on leave. Under Mono, it also stops data bindings from
 * writing back a text that still matches the source during validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.Constants;

namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// Textbox
    /// </summary>
    public class OKTextbox : OKTextboxBase
    {
        private bool _ShowErrorInfo = false;
        private IContainer components;

        public OKTextbox()
        {
            InitializeComponent();
            // The hidden base property is set here so the starting value matches the
            // DefaultValue(false) of the new AlwaysActive.
            this.AlwaysActive = false;
        }
		
		private bool _MarkTextOnEnter = true;
		private PluginColorStyle _PCS = null;
        private ButtonSpecAny ButtonErrorInfo;
        private string _ProvidedInfo = string.Empty;
        /// <summary>
        /// One event-args instance is reused for every ProvidInfo call and changed in place, so its
        /// content holds only until the next enter or leave.
        /// </summary>
        private OKInfoEventArgs OkIEArg = new OKInfoEventArgs();
		
        private void AddErrorInfoButton()
        {
            ButtonErrorInfo = new ButtonSpecAny();

            System.IO.Stream stream_bitmap = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("IxvoTia.Wo5.GUITools.Resources.ErrorInfo.png");
            System.Drawing.Bitmap bitmap = new Bitmap(stream_bitmap);

            ButtonErrorInfo.Image = bitmap;
            ButtonErrorInfo.Type = PaletteButtonSpecStyle.Generic;
            this.ButtonSpecs.Add(ButtonErrorInfo);
            ButtonErrorInfo.Visible = _ShowErrorInfo;

            this.Click += OnErrorInfoClick;
        }

        [
        Category("KIT.Event"),
        Description("If the user clicked the ErrorInfo button.")
        ]
        public event ErrorInfoClickHandler ErrorInfoClick;
        public delegate void ErrorInfoClickHandler(object sender, EventArgs e);
        protected virtual void OnErrorInfoClick(object sender, EventArgs e)
        {
            if (ErrorInfoClick != null)
                ErrorInfoClick(sender, e);
        }

        [
        Category("KIT.Event"),
        Description("If a control has ProvidedInfo set and gets the focus.")
        ]
        public event ProvidInfoHandler ProvidInfo;
        public delegate void ProvidInfoHandler(object sender, OKInfoEventArgs e);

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
            if(this.ReadOnly)
            {
                base.StateActive.Back.Color1 = Wo5Colors.InfoBackColor;
                base.StateActive.Content.Color1 = Wo5Colors.InfoForeColor;
            }
            else
            {

                // Without PCS, an editable box keeps whatever active background it already had.
                if(_PCS != null )
                    base.StateActive.Back.Color1 = _PCS.Focus;

                base.StateActive.Content.Color1 = Color.Black;
            }
            base.OnEnter(e);
            if (this.MarkTextOnEnter)
            {
                base.SelectAll();
            }
			// Announced only when a handler is attached and the info is not empty.
			if((this.ProvidInfo != null)&&(this.ProvidedInfo.Length > 0))
			{
				this.OkIEArg.ProvidedInfo = this.ProvidedInfo;
				this.ProvidInfo(this, this.OkIEArg);
			}
        }
		protected override void OnLeave(EventArgs e) 
		{
            if(this.ReadOnly)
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
            // Sent with empty info on every leave that has a handler, even if nothing was
            // announced on entry, so listeners clear their display.
            if (this.ProvidInfo != null)
			{
                this.OkIEArg.ProvidedInfo = string.Empty;
                this.ProvidInfo(this, this.OkIEArg);
			}
		
		}

        /// <summary>
        /// Monos Binding schreibt bei jeder Validierung den Text in die Quelle, .NETs nur einen seit dem Anzeigen geänderten (ein
        /// unberührtes leeres Feld schrieb "" über DBNull, etwa beim Schließen über ValidateChildren). Eine Bindung, deren Quelle
        /// noch diesen Text zeigt, ruht darum unter Mono für diese Validierung.
        /// </summary>
        protected override void OnValidating(CancelEventArgs e)
        {
            List<Binding> ruhend = new List<Binding>();
            // Mono is detected by its runtime type; under .NET no binding rests and validation
            // runs unchanged.
            if (Type.GetType("Mono.Runtime") != null)
                foreach (Binding b in this.DataBindings)
                    if (b.PropertyName == "Text" && b.DataSourceUpdateMode == DataSourceUpdateMode.OnValidation && b.IsBinding
                        && b.BindingManagerBase.Count > 0 && b.BindingManagerBase.Position >= 0
                        && TypeDescriptor.GetProperties(b.BindingManagerBase.Current).Find(b.BindingMemberInfo.BindingField, true) is PropertyDescriptor pd)
                    {
                        // Only Text bindings that update on validation and have a current item get
                        // here; the item's bound field is read through its property descriptor.
                        object wert = pd.GetValue(b.BindingManagerBase.Current);
                        // Null and DBNull compare as the binding's NullValue. With NullValue null,
                        // Convert.ToString gives an empty string, so an untouched empty box over a
                        // DBNull field matches and its binding rests.
                        if (this.Text == Convert.ToString(wert == null || wert == DBNull.Value ? b.NullValue : wert))
                        {
                            b.DataSourceUpdateMode = DataSourceUpdateMode.Never;
                            ruhend.Add(b);
                        }
                    }
            // The finally block restores OnValidation for each rested binding even if validation
            // throws.
            try { base.OnValidating(e); }
            finally { foreach (Binding b in ruhend) b.DataSourceUpdateMode = DataSourceUpdateMode.OnValidation; }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);

            if (disposing)
            {
                // The color style is released after disposal so the control keeps no reference to
                // it.
                _PCS = null;
            }
        }

        private void InitializeComponent()
        {
            components = new Container();
        }


	}
}
