/*
 * Holds an Owner window and relays its eight window events to local subscribers as a
 * marshal-by-ref object. Each public event stores handlers in a matching protected internal event
 * and keeps one forwarder method, OnX, attached to the owner's event of the same name. The
 * forwarder re-raises the local event with the proxy as sender. Adding a handler re-attaches the
 * forwarder, and removing the last handler detaches it. Subclasses such as WindowParameters
 * override the OnX methods to change the arguments subscribers see.
 */
using IxvoTia.OfficeKit.LifetimeServices;

namespace IxvoTia.OfficeKit.GUIBase {
	public class WindowsParameterCallBackProxy : KITMarshalByRefObject, IWindowParametersCallback {
		#region IWindowParametersCallback Members

		/// <summary>
		/// Assigned once by the constructor; every event accessor subscribes to or unsubscribes
		/// from this object's events.
		/// </summary>
		protected internal IWindowParameters Owner;


		/// <summary>
		/// Defaults LiveWithOwner to true, so LiveWith(Owner) is called.
		/// </summary>
		public WindowsParameterCallBackProxy(IWindowParameters Owner) : this(Owner, true) { }

		public WindowsParameterCallBackProxy(IWindowParameters Owner, bool LiveWithOwner) {
			this.Owner = Owner;
			if (LiveWithOwner)
				LiveWith(Owner);
		}

		#region Properties

		/// <summary>
		/// Wird aufgerufen, sobald das Fenster sichtbar ist
		/// </summary>
		public event MainWindowCallback AfterShown {
			// Removing before adding keeps each handler in _AfterShown at most once. For example,
			// adding handler H twice leaves _AfterShown holding H once, and the owner is asked to
			// drop its forwarder before it is attached again.
			add {
				Owner.AfterShown -= OnAfterShown;
				_AfterShown -= value;
				_AfterShown += value;
				Owner.AfterShown += OnAfterShown;
			}
			remove {
				// With only A subscribed, removing A gives null and detaches the forwarder; with A
				// and B subscribed, removing A leaves B and the forwarder stays attached.
				try {
					// The forwarder is removed from the owner only when no other local subscribers
					// remain.
					if (_AfterShown - value == null)
						Owner.AfterShown -= OnAfterShown;
				} catch (System.Runtime.Remoting.RemotingException) { } finally {
					// The finally block removes the local subscriber even when the owner call
					// throws a RemotingException, which the empty catch discards.
					_AfterShown -= value;
				}

			}
		}

		/// <summary>
		/// Wird aufgerufen, sobald das Fenster geschlossen wird
		/// </summary>
		public event MainWindowCallback BeforeClosing {
			add {
				Owner.BeforeClosing -= OnBeforeClosing;
				_BeforeClosing -= value;
				_BeforeClosing += value;
				Owner.BeforeClosing += OnBeforeClosing;
			}
			remove {
				try {
					if (_BeforeClosing - value == null)
						Owner.BeforeClosing -= OnBeforeClosing;
				} catch (System.Runtime.Remoting.RemotingException) { } finally {
					_BeforeClosing -= value;
				}

			}
		}


		public event MainWindowCallback VisibleChange {
			add {
				Owner.VisibleChange -= OnVisibleChange;
				_VisibleChange -= value;
				_VisibleChange += value;
				Owner.VisibleChange += OnVisibleChange;
			}
			remove {
				// As with AfterShown, a RemotingException here is ignored so the local
				// subscriber is still removed.
				try {
					if (_VisibleChange - value == null)
						Owner.VisibleChange -= OnVisibleChange;
				} catch (System.Runtime.Remoting.RemotingException) { } finally {
					_VisibleChange -= value;
				}
			}
		}

		/// <summary>
		/// These are the local subscriber lists, one per public event. The OnX forwarders invoke
		/// them, and the remove accessors test them to decide when to detach from the owner.
		/// </summary>
		protected internal event MainWindowCallback _AfterShown;
		protected internal event MainWindowCallback _BeforeClosing;
		protected internal event MainWindowCallback _VisibleChange;
		protected internal event MainWindowCallback _LocationChange;
		protected internal event MainWindowCallback _SizeChange;
		protected internal event MainWindowCallback _MaximizingView;
		protected internal event MainWindowCallback _MinimizingView;
		protected internal event MainWindowCallback _NormalizingView;

		/// <summary>
		/// Passes this proxy as sender in place of the owner's sender, while window is passed
		/// through unchanged.
		/// </summary>
		protected internal virtual void OnAfterShown(IWindowParametersCallback sender, IWindowParameters window) {
			_AfterShown(this, window);
		}

		protected internal virtual void OnBeforeClosing(IWindowParametersCallback sender, IWindowParameters window) {
			_BeforeClosing(this, window);
		}

		protected internal virtual void OnVisibleChange(IWindowParametersCallback sender, IWindowParameters window) {
			_VisibleChange(this, window);
		}

		protected internal virtual void OnLocationChange(IWindowParametersCallback sender, IWindowParameters window) {
			_LocationChange(this, window);
		}

		public event MainWindowCallback LocationChange {
			add {
				Owner.LocationChange -= OnLocationChange;
				_LocationChange -= value;
				_LocationChange += value;
				Owner.LocationChange += OnLocationChange;
			}
			remove {
				// Unlike the other remove accessors, the LocationChange and SizeChange ones do not
				// catch RemotingException, so a failing owner call propagates and the local
				// subscriber is not removed.
				if (_LocationChange - value == null)
					Owner.LocationChange -= OnLocationChange;
				_LocationChange -= value;
			}
		}
		protected internal virtual void OnSizeChange(IWindowParametersCallback sender, IWindowParameters window) {
			_SizeChange(this, window);
		}

		public event MainWindowCallback SizeChange {
			add {
				Owner.SizeChange -= OnSizeChange;
				_SizeChange -= value;
				_SizeChange += value;
				Owner.SizeChange += OnSizeChange;
			}
			remove {
				if (_SizeChange - value == null)
					Owner.SizeChange -= OnSizeChange;
				_SizeChange -= value;
			}
		}

		/// <summary>
		/// The maximize, minimize and normalize events follow the same add and remove pattern as
		/// AfterShown.
		/// </summary>
		public event MainWindowCallback MaximizingView {
			add {
				Owner.MaximizingView -= OnMaximizingView;
				_MaximizingView -= value;
				_MaximizingView += value;
				Owner.MaximizingView += OnMaximizingView;
			}
			remove {
				try {
					if (_MaximizingView - value == null)
						Owner.MaximizingView -= OnMaximizingView;
				} catch (System.Runtime.Remoting.RemotingException) { } finally {
					_MaximizingView -= value;
				}
			}
		}
		public event MainWindowCallback MinimizingView {
			add {
				Owner.MinimizingView -= OnMinimizingView;
				_MinimizingView -= value;
				_MinimizingView += value;
				Owner.MinimizingView += OnMinimizingView;
			}
			remove {
				try {
					if (_MinimizingView - value == null)
						Owner.MinimizingView -= OnMinimizingView;
				} catch (System.Runtime.Remoting.RemotingException) { } finally {
					_MinimizingView -= value;
				}
			}
		}
		public event MainWindowCallback NormalizingView {
			add {
				Owner.NormalizingView -= OnNormalizingView;
				_NormalizingView -= value;
				_NormalizingView += value;
				Owner.NormalizingView += OnNormalizingView;
			}
			remove {
				try {
					if (_NormalizingView - value == null)
						Owner.NormalizingView -= OnNormalizingView;
				} catch (System.Runtime.Remoting.RemotingException) { } finally {
					_NormalizingView -= value;
				}
			}
		}

		/// <summary>
		/// Like OnAfterShown, these use this proxy as sender; WindowParameters overrides them to
		/// pass itself as the window as well.
		/// </summary>
		protected internal virtual void OnMaximizingView(IWindowParametersCallback sender, IWindowParameters window) {
			_MaximizingView(this, window);
		}

		protected internal virtual void OnMinimizingView(IWindowParametersCallback sender, IWindowParameters window) {
			_MinimizingView(this, window);
		}

		protected internal virtual void OnNormalizingView(IWindowParametersCallback sender, IWindowParameters window) {
			_NormalizingView(this, window);
		}

		#endregion



		#endregion
	}
}
