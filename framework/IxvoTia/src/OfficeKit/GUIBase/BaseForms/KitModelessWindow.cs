/*
 * A modeless plugin window whose Start, Pause and End calls are passed to
 * ModelessDialogUIHandling. Each call stores the returned state in PluginState, and PluginState
 * raises PluginStateChanged only when the value really changes. Closing the form sets Ended and
 * disposing sets Disposed, so the state follows the form's lifetime even when no plugin call is
 * made.
 */
using System;
using System.ComponentModel;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.WinForms;

namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
    public class KitModelessWindow : KitWindow , IModelessUIPlugin
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Starts as Disposed, so the first Start with any other result raises an event whose old
        /// state is Disposed.
        /// </summary>
        State _PluginState = State.Disposed;


        public KitModelessWindow()
        {
            // 
            // Erforderlich für die Windows Form-Designerunterstützung
            //
            InitializeComponent();
        }

        #region IModelessUIPlugin Members
        public void Start()
        {
            this.PluginState = ModelessDialogUIHandling.Start(this);
        }

        public void Pause()
        {
            this.PluginState = ModelessDialogUIHandling.Pause(this);
        }

        public void End()
        {
            this.PluginState = ModelessDialogUIHandling.End(this);
        }

        public State PluginState
        {
            get { return _PluginState; }
            private set {
                // The event args are built before the assignment so they capture the old value;
                // for example Running to Ended gives args (Running, Ended).
                if (_PluginState != value)
                {
                    PluginStateChangedEventArgs e = new PluginStateChangedEventArgs(_PluginState, value);
                    _PluginState = value;
                    if (this.PluginStateChanged != null)
                        PluginStateChanged(this, e);
                } }
        }

        /// <summary>
        /// Registration goes through the helper, which returns the RemoteEventHandler that must
        /// later be passed to RemoveStateChangedEventHandler.
        /// </summary>
        public RemoteEventHandler AddStateChangedEventHandler()
        {
            {
                return ModelessDialogUIHandling.AddStateChangedEventHandler(this);
            }
        }

        public bool RemoveStateChangedEventHandler(RemoteEventHandler Handler)
        {
            return ModelessDialogUIHandling.RemoveStateChangedEventHandler(this, Handler);
        }
        #endregion
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // Runs after base.OnClosed, so Closed subscribers see the earlier state and only then
            // is Ended raised.
            this.PluginState = State.Ended;
        }

        #region IDisposablePluginHandling Members

        /// <summary>
        /// Always refuses the request and returns false; DisposePluginOnEnd stays true.
        /// </summary>
        public virtual bool TrySetDisposeOnEnd(bool DisposePlugin)
        {
            return false;
        }

        public virtual bool DisposePluginOnEnd
        {
            get { return true; }
        }

        #endregion
        /// <summary>
		/// Die verwendeten Ressourcen säubern.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
            // Set on every Dispose call, whether disposing is true or false, and before
            // base.Dispose, so a state event can still fire while the form is tearing down.
            this.PluginState = State.Disposed;
			base.Dispose( disposing );
		}
		#region Implementation of IPluginStateHandling
        public event PluginStateChangedHandler PluginStateChanged;
		#endregion

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Text = "KitModelessWindow";
		}
		#endregion
    }
}
