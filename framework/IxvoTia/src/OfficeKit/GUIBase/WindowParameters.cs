/*
 * Wraps an Owner window and forwards all of its properties and methods (position, size, state,
 * text, layout, focus, opacity, input suppression) directly to it, so callers can hold this
 * wrapper in place of the window. Event subscription comes from the base proxy, which attaches
 * forwarders to the owner; the overrides here re-raise owner events with this wrapper as both
 * sender and window. When Owner is a remoting transparent proxy, NotifyWindow checks argument
 * types before forwarding, and the Handle getter turns a RemotingException into IntPtr.Zero.
 * Dispose raises Disposing and then passes the object to KITLifetimeService.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Shared;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.GUIBase {
	/// <summary>
	/// Abstraction for windows
	/// </summary>
	[KitDisposableService]
	public class WindowParameters : WindowsParameterCallBackProxy, IWindowParameters {
		/// <summary>
		/// Set to this by both constructors, so the callback overrides below pass this wrapper as
		/// the window argument instead of the window the owner reported.
		/// </summary>
		protected IWindowParameters window;

		/// <summary>
		/// The single-argument base constructor defaults LiveWithOwner to true, but this one passes
		/// false.
		/// </summary>
		public WindowParameters(IWindowParameters Owner) : base(Owner, false) {
			window = this;
		}

		public WindowParameters(IWindowParameters Owner, bool LiveWithOwner) : base(Owner, LiveWithOwner) {
			window = this;
		}

		/// <summary>
		/// Every property reads and writes straight through Owner with nothing cached here, so each
		/// access is a call on the owner.
		/// </summary>
		public bool Visible {
			get {
				return Owner.Visible;
			}
			set {
				Owner.Visible = value;
			}
		}

		public int Top {
			get {
				return Owner.Top;
			}
			set {
				Owner.Top = value;
			}
		}

		public int Left {
			get {
				return Owner.Left;
			}
			set {
				Owner.Left = value;
			}
		}

		public int Width {
			get {
				return Owner.Width;
			}
			set {
				Owner.Width = value;
			}
		}

		public int Height {
			get {
				return Owner.Height;
			}
			set {
				Owner.Height = value;
			}
		}

		public Point Location {
			get {
				return Owner.Location;
			}
			set {
				Owner.Location = value;
			}
		}

		public Size Size {
			get {
				return Owner.Size;
			}
			set {
				Owner.Size = value;
			}
		}

		public FormWindowState WindowState {
			get {
				return Owner.WindowState;
			}
			set {
				Owner.WindowState = value;
			}
		}

		public string Text {
			get {
				return Owner.Text;
			}
			set {
				Owner.Text = value;
			}
		}

		public FormStartPosition StartPosition {
			get {
				return Owner.StartPosition;
			}
			set {
				Owner.StartPosition = value;
			}
		}

		public Rectangle Bounds {
			get {
				return Owner.Bounds;
			}
			set {
				Owner.Bounds = value;
			}
		}

		public Rectangle MaximizedBounds {
			get {
				return Owner.MaximizedBounds;
			}
			set {
				Owner.MaximizedBounds = value;
			}
		}

		public Rectangle WorkingArea {
			get {
				return Owner.WorkingArea;
			}
		}

		public string DisplayDevice {
			get {
				return Owner.DisplayDevice;
			}
		}

		public void Dispose() {
			if ((object)window == Owner) {
				window.Dispose();
			}
			// Disposing subscribers run before KITLifetimeService.Dispose is called on this
			// object.
			if (Disposing != null)
				Disposing(this, this);
			KITLifetimeService.Dispose(this);
		}

		public event MainWindowCallback Disposing;

		/// <summary>
		/// Each override ignores the sender and window it receives and passes this wrapper as both,
		/// so subscribers see the wrapper rather than the owner.
		/// </summary>
		protected internal override void OnAfterShown(IWindowParametersCallback sender, IWindowParameters window) {
			base.OnAfterShown(this, this.window);
		}

		protected internal override void OnBeforeClosing(IWindowParametersCallback sender, IWindowParameters window) {
			base.OnBeforeClosing(this, this.window);
		}

		protected internal override void OnLocationChange(IWindowParametersCallback sender, IWindowParameters window) {
			base.OnLocationChange(this, this.window);
		}

		protected internal override void OnSizeChange(IWindowParametersCallback sender, IWindowParameters window) {
			base.OnSizeChange(this, this.window);
		}

		protected internal override void OnVisibleChange(IWindowParametersCallback sender, IWindowParameters window) {
			base.OnVisibleChange(this, this.window);
		}


		protected internal override void OnMaximizingView(IWindowParametersCallback sender, IWindowParameters window) {
			base.OnMaximizingView(this, this.window);
		}

		protected internal override void OnMinimizingView(IWindowParametersCallback sender, IWindowParameters window) {
			base.OnMinimizingView(this, this.window);
		}

		protected internal override void OnNormalizingView(IWindowParametersCallback sender, IWindowParameters window) {
			base.OnNormalizingView(this, this.window);
		}

		/// <summary>
		/// Owner must implement IPluginEqualityHandling; otherwise the as-cast yields null and the
		/// call throws NullReferenceException.
		/// </summary>
		public bool IsEqual(IPluginEqualityHandling Testee) {
			return (Owner as IPluginEqualityHandling).IsEqual(Testee);
		}

		public bool IsEqualInstance(IPluginEqualityHandling Testee) {
			return (Owner as IPluginEqualityHandling).IsEqualInstance(Testee);
		}

		public bool IsEqualType(IPluginEqualityHandling Testee) {
			return (Owner as IPluginEqualityHandling).IsEqualType(Testee);
		}

		public bool NotifyWindow(string MessageId) {
			return Owner.NotifyWindow(MessageId);
		}

		public bool NotifyWindow(string MessageId, params object[] Params) {
			// Arguments are checked only when the owner is remote; a local owner receives Params
			// unchanged.
			if (RemotingServices.IsTransparentProxy(Owner)) {
				if (Params.Length > 0) {
					foreach (var Param in Params) {
						// A null entry in Params carries no type and is forwarded unchecked.
						if (Param == null) continue;
						Type Tp = Param.GetType();
						// Primitive types pass, and anything else must be exported by this
						// assembly or by the assembly that defines IPlugin. For example, Params of
						// (5, true) passes, but a string argument throws because string is not a
						// primitive type.
						if (!Tp.IsPrimitive) {
							// The allowed-type list is built on first use and cached in the static
							// Types field for all later calls.
							if (Types == null) {
								var AllTypes = new List<Type>(typeof(WindowParameters).Assembly.GetExportedTypes());
								AllTypes.AddRange(typeof(IPlugin).Assembly.GetExportedTypes());
								Types = AllTypes;
							}
							if (!Types.Contains(Tp)) {
								throw new Exception("Type " + Tp.FullName + " cannot be used in NotifyWindow calls. The Type has to be primitive or defined in this Assembly: " + typeof(WindowParameters).Assembly.FullName);
							}
						}
					}
				}
			}
			return Owner.NotifyWindow(MessageId, Params);
		}

		/// <summary>
		/// Shared by all instances; stays null until the first remote NotifyWindow call with a
		/// non-primitive argument.
		/// </summary>
		private static List<Type> Types;

		public void SuspendLayout() {
			Owner.SuspendLayout();
		}

		public void ResumeLayout() {
			Owner.ResumeLayout();
		}

		public void BringToFront() {
			Owner.BringToFront();
		}

		public void SendToBack() {
			Owner.SendToBack();
		}

		public bool Focus() {
			return Owner.Focus();
		}

		public void Activate() {
			Owner.Activate();
		}

		/// <summary>
		/// Gets the window handle that this window is bound to.
		/// </summary>
		public IntPtr Handle {
			[System.Diagnostics.DebuggerStepThrough]
			get {
				// A RemotingException from the owner yields IntPtr.Zero instead of propagating, so
				// callers must treat zero as no handle being available.
				try {
					return Owner.Handle;
				} catch (RemotingException) {
					return IntPtr.Zero;
				}
			}
		}

		public double Opacity {
			[System.Diagnostics.DebuggerStepThrough]
			get {
				return Owner.Opacity;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set {
				Owner.Opacity = value;
			}
		}

		/// <summary>
		/// These rendering and input methods require Owner to implement ISuppressUnFocusRendering;
		/// otherwise the as-cast gives null and each call throws NullReferenceException. The
		/// overloads that take HWndOwner pass it through unchanged.
		/// </summary>
		public void SuspendUnfocusRendering() {
			(this.Owner as ISuppressUnFocusRendering).SuspendUnfocusRendering();
		}

		public void SuspendUnfocusRendering(IWin32Window HWndOwner) {
			(this.Owner as ISuppressUnFocusRendering).SuspendUnfocusRendering(HWndOwner);
		}

        public void ResumeUnfocusRendering() {
            (this.Owner as ISuppressUnFocusRendering).ResumeUnfocusRendering();
		}
		public void SupressClicks() {
			(this.Owner as ISuppressUnFocusRendering).SupressClicks();
		}

		public void SupressClicks(IWin32Window HWndOwner) {
			(this.Owner as ISuppressUnFocusRendering).SupressClicks(HWndOwner);
		}

		public void AllowClicks() {
			(this.Owner as ISuppressUnFocusRendering).AllowClicks();
		}

		public void SupressKeys() {
			(this.Owner as ISuppressUnFocusRendering).SupressKeys();
		}

		public void SupressKeys(IWin32Window HWndOwner) {
			(this.Owner as ISuppressUnFocusRendering).SupressKeys(HWndOwner);
		}

		public void AllowKeys() {
			(this.Owner as ISuppressUnFocusRendering).AllowKeys();
		}
	}
}
