/*
 * Provides a plugin form that reports its geometry, visibility and window state through interfaces
 * and raises callbacks when it is shown, closed, moved, resized, made visible, minimized,
 * maximized or restored. WndProc drives most of this: it reads WM_POSCHANGING to classify the
 * coming state change, raises the matching callback and may rewrite the proposed rectangle. It
 * suspends painting during deactivation while unfocus rendering is suspended, and runs all other
 * messages through optional key and click filters that can swallow them. The Supress and Allow
 * pairs are counted, and each installs or removes an application-wide message filter that WndProc
 * also consults. OnFormClosing and WndProc share the forced-shutdown flags so that a close forced
 * from outside skips validation on the second pass and the exception is rethrown only when the
 * form is disposed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.GUITools;
using IxvoTia.OfficeKit.Shared;

namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
    /// <summary>
    /// Handlers of every callback event receive this window twice, as sender and as the parameter
    /// interface, so they can read and change its bounds directly.
    /// </summary>
    public class KitWindow : KitPluginForm, IWindowParameters, IWindowParametersCallback, IWindowNotify, IPluginEqualityHandling, ISuppressUnFocusRendering
    {
        #region "C-BoolInvoker"

        /// <summary>
        /// Lets the bool-returning Focus method be queued through BeginInvoke, which needs a
        /// delegate type.
        /// </summary>
        private delegate bool BoolInvoker();

        #endregion

        #region "C-ClickMessageFilter"

        /// <summary>
        /// Message filter that swallows mouse and non-client mouse messages aimed at the owner
        /// window or at anything inside it. Returning true from PreFilterMessage stops the message
        /// from being dispatched, so the owner's contents ignore clicks, hovers and moves while the
        /// filter is active. Messages for other windows are let through.
        /// </summary>
        public sealed class ClickMessageFilter : IMessageFilter
        {
            /// <summary>
            /// Owner given at construction; its handle is read later, on the first matching
            /// message.
            /// </summary>
            private IWin32Window HandleOwner;
            /// <summary>
            /// Zero until it is resolved. If reading the owner's handle throws, it stays zero and
            /// the lookup is tried again on the next mouse message.
            /// </summary>
            private IntPtr Handle = IntPtr.Zero;
            /// <summary>
            /// Managed control behind the owner's handle, used to test whether a target control
            /// belongs to the owner form. It is null when the handle has no managed control or the
            /// lookup failed.
            /// </summary>
            private Control Ctrl;

            public ClickMessageFilter(IWin32Window TargetWindow)
            {
                this.HandleOwner = TargetWindow;
            }

            public bool PreFilterMessage(ref Message m)
            {
                switch ((WindowsMessages)m.Msg)
                {
                    case WindowsMessages.WM_MOUSEACTIVATE:
                    case WindowsMessages.WM_NCMOUSEMOVE:
                    case WindowsMessages.WM_NCLBUTTONDOWN:
                    case WindowsMessages.WM_NCLBUTTONUP:
                    case WindowsMessages.WM_NCLBUTTONDBLCLK:

                    case WindowsMessages.WM_NCRBUTTONDOWN:
                    case WindowsMessages.WM_NCRBUTTONUP:
                    case WindowsMessages.WM_NCRBUTTONDBLCLK:

                    case WindowsMessages.WM_NCMBUTTONDOWN:
                    case WindowsMessages.WM_NCMBUTTONUP:
                    case WindowsMessages.WM_NCMBUTTONDBLCLK:

                    case WindowsMessages.WM_MOUSEFIRST:
                    case WindowsMessages.WM_LBUTTONDOWN:
                    case WindowsMessages.WM_LBUTTONUP:
                    case WindowsMessages.WM_LBUTTONDBLCLK:

                    case WindowsMessages.WM_RBUTTONDOWN:
                    case WindowsMessages.WM_RBUTTONUP:
                    case WindowsMessages.WM_RBUTTONDBLCLK:

                    case WindowsMessages.WM_MBUTTONDOWN:
                    case WindowsMessages.WM_MBUTTONUP:
                    case WindowsMessages.WM_MBUTTONDBLCLK:

                    case WindowsMessages.WM_MOUSELAST:
                    case WindowsMessages.WM_XBUTTONDOWN:
                    case WindowsMessages.WM_XBUTTONUP:
                    case WindowsMessages.WM_XBUTTONDBLCLK:

                    case WindowsMessages.WM_NCMOUSEHOVER:
                    case WindowsMessages.WM_MOUSEHOVER:
                    case WindowsMessages.WM_NCMOUSELEAVE:
                    case WindowsMessages.WM_MOUSELEAVE:


                        // The handle is resolved lazily, so the filter can be built before the
                        // owner's window handle is usable.
                        if (this.Handle == IntPtr.Zero)
                        {
                            try
                            {
                                this.Handle = this.HandleOwner.Handle;
                                this.Ctrl = Control.FromHandle(this.Handle);
                            }
                            catch
                            {
                                // With no managed owner control, only messages sent straight to
                                // the owner's handle are swallowed.
                                Ctrl = null;
                            }
                        }
                        if (m.HWnd == this.Handle)	//Es wurde direkt ins Formular geklickt
                        {
                            return true;
                        }
                        else
                            if (this.Ctrl != null)
                            {
                                // A target with a managed control is matched by the form that
                                // contains it, so all of its nested controls count as inside the
                                // owner.
                                Control c = Control.FromHandle(m.HWnd);
                                if (c != null)
                                {
                                    if (Ctrl.Equals(c.FindForm()))
                                        return true;
                                }
                                else
                                {
                                    // A target with no managed control is matched against the
                                    // handles of the owner's enabled and visible descendants,
                                    // searched recursively by EnumerateEnabledChildHandles.
                                    IntPtr Handle = m.HWnd;
                                    return (from a in Ctrl.EnumerateEnabledChildHandles()
                                            where Handle == a
                                            select a).Any();
                                }
                            }

                        return false;	//Die Botschaft soll weiter transportiert werden
                    default:
                        return false;	//Die Botschaft soll weiter transportiert werden
                }

            }

            /// <summary>
            /// Two filters are equal when they hold the same owner reference, whatever their cached
            /// handles are.
            /// </summary>
            public override bool Equals(object obj)
            {
                ClickMessageFilter cmf = obj as ClickMessageFilter;
                if (cmf == null)
                    return false;
                else
                    return this.HandleOwner == cmf.HandleOwner && this.GetType() == cmf.GetType();
            }

            public override int GetHashCode()
            {
                // Hash matches Equals: owner hash combined by XOR with the type hash.
                return HandleOwner.GetHashCode() ^ GetType().GetHashCode();
            }
        }

        #endregion

        #region "C-KeyMessageFilter"

        /// <summary>
        /// Key counterpart of ClickMessageFilter. It swallows WM_KEYDOWN, WM_KEYUP and WM_KEYLAST
        /// only when they are addressed to the owner's own handle. Key messages for child controls
        /// of the owner still pass.
        /// </summary>
        public sealed class KeyMessageFilter : IMessageFilter
        {
            private IWin32Window HandleOwner;
            private IntPtr Handle = IntPtr.Zero;

            public KeyMessageFilter(IWin32Window TargetWindow)
            {
                this.HandleOwner = TargetWindow;
            }

            public bool PreFilterMessage(ref Message m)
            {
                WindowsMessages msg = (WindowsMessages)m.Msg;
                if (msg == WindowsMessages.WM_KEYDOWN || msg == WindowsMessages.WM_KEYUP || msg == WindowsMessages.WM_KEYLAST)
                {
                    // The handle is resolved lazily and retried while it is still zero; a failure
                    // is ignored, and then no key message matches.
                    if (Handle == IntPtr.Zero)
                    {
                        try
                        {
                            this.Handle = this.HandleOwner.Handle;
                        }
                        catch
                        {
                        }
                    }
                    if (m.HWnd == this.Handle)	//Es wurde direkt ins Formular geklickt
                    {
                        return true;
                    }
                }

                return false;	//Die Botschaft soll weiter transportiert werden
            }

            public override bool Equals(object obj)
            {
                KeyMessageFilter cmf = obj as KeyMessageFilter;
                if (cmf == null)
                    return false;
                else
                    return this.HandleOwner == cmf.HandleOwner && this.GetType() == cmf.GetType();
            }

            public override int GetHashCode()
            {
                return HandleOwner.GetHashCode() ^ GetType().GetHashCode();
            }
        }

        #endregion

        #region "P-Win32API"

        private const int WA_INACTIVE = 0;
        private const int WA_ACTIVE = 1;
        private const int WA_CLICKACTIVE = 2;

        /// <summary>
        /// Verbose trace only. It writes the current bounds and window state, then one line per SWP
        /// enum value telling whether all of that value's bits are set in Flags.
        /// </summary>
        private void AnalyseSWP_Flag(SWP Flags)
        {
            if (Loader.PublicTrace.TraceVerbose)
            {
                System.Diagnostics.Trace.WriteLine("AnalyseSWP_Flag:", "KitWindow");
                System.Diagnostics.Trace.Indent();
                System.Diagnostics.Trace.WriteLine("-> Bounds:  " + this.Bounds.ToString(), "KitWindow");
                System.Diagnostics.Trace.WriteLine("-> State: " + this.WindowState.ToString(), "KitWindow");
                foreach (SWP I in Enum.GetValues(typeof(SWP)))
                {
                    System.Diagnostics.Trace.WriteLine("-> " + I.ToString() + ": " + ((Flags & I) == I).ToString(), "KitWindow");
                }
                System.Diagnostics.Trace.Unindent();
            }
        }
        #endregion

        #region "P-MessageEvaluation"
        /// <summary>
        /// Handles three kinds of message itself. WM_POSCHANGING raises the state-change callbacks.
        /// WM_ACTIVATE and WM_NCACTIVATE are painted while paint is suspended. Every other message
        /// goes through the key and click filters, where a match is swallowed and a miss goes on to
        /// base.WndProc.
        /// </summary>
        protected override void WndProc(ref Message m)

        {
            try
            {
                // Runs before any handling on every message. An exception from it skips the
                // message unless it is one of the two types caught at the end.
                PrincipalAccess.CheckPrincipal();
                switch ((WindowsMessages)m.Msg)
                {
                    case WindowsMessages.WM_POSCHANGING:
                        // The proposed position is read from LParam. Any change is written back
                        // with StructureToPtr so that Windows applies the adjusted rectangle.
                        WINDOWPOS wpos = (WINDOWPOS)Marshal.PtrToStructure(m.LParam, typeof(WINDOWPOS));
                        if (this.DoWindowParameterCallbackLocationAndSize)
                        {
                            // The flag is cleared while the callbacks run, so size and location
                            // changes they cause do not also raise SizeChange or LocationChange;
                            // it is restored after the switch. Inside this branch p is always
                            // true.
                            bool p = this.DoWindowParameterCallbackLocationAndSize;
                            this.DoWindowParameterCallbackLocationAndSize = false;
                            // The state is taken from the proposed x. For example, x = -32000
                            // gives Minimized; with a left border of 8, x = -8 gives Maximized;
                            // any other x gives Normal.
                            switch (this.GetWindowStateFromWPx(wpos.x))
                            {
                                case FormWindowState.Minimized:		//Window wird minimisiert
                                    if (Loader.PublicTrace.TraceVerbose)
                                    {
                                        System.Diagnostics.Trace.WriteLine(string.Format("WndProc: -> {0}({1}) minimizing!", this.GetType().Name, this.Text), "KitWindow");
                                        AnalyseSWP_Flag(wpos.flags);
                                        System.Diagnostics.Trace.Indent();
                                    }
                                    OnMinimizingView();

                                    // The proposed rectangle is replaced by the current bounds, so
                                    // the coordinates Windows was about to apply are not written
                                    // into the position change.
                                    wpos.x = this.Left;
                                    wpos.y = this.Top;
                                    wpos.cx = this.Width;
                                    wpos.cy = this.Height;

                                    Marshal.StructureToPtr(wpos, m.LParam, true);
                                    break;
                                case FormWindowState.Maximized:	//Fenster wird maximiert
                                    // A maximize is handled only when SWP_FRAMECHANGED is set.
                                    // Without that flag, a matching x goes through the
                                    // normal-resize path.
                                    if ((wpos.flags & SWP.SWP_FRAMECHANGED) == SWP.SWP_FRAMECHANGED)
                                    {
                                        if (Loader.PublicTrace.TraceVerbose)
                                        {
                                            System.Diagnostics.Trace.WriteLine(string.Format("WndProc: -> {0}({1}) maximizing!", this.GetType().Name, this.Text), "KitWindow");
                                            AnalyseSWP_Flag(wpos.flags);
                                            System.Diagnostics.Trace.Indent();
                                        }
                                        // MaximizedBounds is set for the time of the callback to
                                        // the origin plus MaximumSize, so handlers can read and
                                        // change it through IWindowParameters.MaximizedBounds. The
                                        // result becomes the maximized rectangle, and the old
                                        // value is put back afterwards. With MaximumSize 0x0 the
                                        // temporary value is Rectangle.Empty, so the proposed
                                        // rectangle is kept.
                                        Rectangle OriginRecangle = this.MaximizedBounds;
                                        this.MaximizedBounds = new Rectangle(new Point(0, 0), this.MaximumSize);
                                        OnMaximizingView();
                                        if (this.MaximizedBounds != Rectangle.Empty)	//Ohne den Check ist bei manchen das Fenster nach der Bonus-Verarbeitung leer
                                        {
                                            wpos.x = this.MaximizedBounds.Left;
                                            wpos.y = this.MaximizedBounds.Top;
                                            wpos.cx = this.MaximizedBounds.Width;
                                            wpos.cy = this.MaximizedBounds.Height;
                                        }
                                        this.MaximizedBounds = OriginRecangle;

                                        Marshal.StructureToPtr(wpos, m.LParam, true);
                                        break;
                                    }
                                    else
                                        goto default;
                                default:	//Normale Größenänderung
                                    // True only when the change neither moves nor resizes, for
                                    // example a pure z-order or show/hide change.
                                    bool IsNoMoveAndNoSize = (wpos.flags & SWP.SWP_NOMOVE) == SWP.SWP_NOMOVE && (wpos.flags & SWP.SWP_NOSIZE) == SWP.SWP_NOSIZE;
                                    // Leaving Maximized is detected by a real move or resize while
                                    // the state is still Maximized. Leaving Minimized is detected
                                    // by a change with neither move nor size while the state is
                                    // still Minimized.
                                    bool IsRestoringFromMaximized = this.WindowState == FormWindowState.Maximized && !IsNoMoveAndNoSize;
                                    bool IsRestoringFromMinimized = this.WindowState == FormWindowState.Minimized && IsNoMoveAndNoSize;
                                    if (IsRestoringFromMaximized || IsRestoringFromMinimized)
                                    {
                                        if (Loader.PublicTrace.TraceVerbose)
                                        {
                                            System.Diagnostics.Trace.WriteLine(string.Format("WndProc: -> {0}({1}) normalizing!", this.GetType().Name, this.Text), "KitWindow");
                                            AnalyseSWP_Flag(wpos.flags);
                                            System.Diagnostics.Trace.Indent();
                                        }
                                        OnNormalizingView();

                                        // As with minimizing, the proposed rectangle is pinned to
                                        // the current bounds after the normalizing callback.
                                        wpos.x = this.Left;
                                        wpos.y = this.Top;
                                        wpos.cx = this.Width;
                                        wpos.cy = this.Height;

                                        Marshal.StructureToPtr(wpos, m.LParam, true);
                                    }
                                    else
                                    {
                                        if (Loader.PublicTrace.TraceVerbose)
                                        {
                                            System.Diagnostics.Trace.WriteLine(string.Format("WndProc: -> {0}({1}) normal resizeing!", this.GetType().Name, this.Text), "KitWindow");
                                            AnalyseSWP_Flag(wpos.flags);
                                            System.Diagnostics.Trace.Indent();
                                        }
                                    };

                                    break;

                            }
                            System.Diagnostics.Trace.Unindent();
                            DoWindowParameterCallbackLocationAndSize = p;
                        }
                        break;

                    case WindowsMessages.WM_ACTIVATE:
                        // Applies only while unfocus rendering is suspended and the low word of
                        // WParam reports deactivation; activation goes to the default path.
                        if (this.SuspendCount_UnfocusRendering > 0 && ((int)m.WParam & 0xFFFF) == WA_INACTIVE)
                        {
                            try
                            {
                                // With a live owner, deactivation counts only when the window
                                // gaining focus (LParam) is the owner. Focus moving anywhere else
                                // is handled normally. A remoting or disposed-object error while
                                // reading the owner's handle is ignored, and painting is then
                                // suspended as if the owner matched.
                                if (this.SuspendOwner_UnfocusRendering != null && this.SuspendOwner_UnfocusRendering.Handle != IntPtr.Zero && m.LParam != this.SuspendOwner_UnfocusRendering.Handle)
                                    goto default;
                            }
                            catch (RemotingException)
                            {
                            }
                            catch (ObjectDisposedException)
                            {
                            }
                            // Deactivation is processed with painting suspended. The finally block
                            // resumes painting even if base processing throws, and the return
                            // skips the filter path.
                            this.SuspendPaint();
                            try
                            {
                                base.WndProc(ref m);
                            }
                            finally
                            {
                                this.ResumePaint();
                            }
                            return;
                        }
                        else
                            goto default;
                    case WindowsMessages.WM_NCACTIVATE:
                        // Same owner test as WM_ACTIVATE. Only a WParam of zero, which is the
                        // inactive-caption request, is painted with painting suspended.
                        if (this.SuspendCount_UnfocusRendering > 0)
                        {
                            try
                            {
                                if (this.SuspendOwner_UnfocusRendering != null && this.SuspendOwner_UnfocusRendering.Handle != IntPtr.Zero && m.LParam != this.SuspendOwner_UnfocusRendering.Handle)
                                    goto default;
                            }
                            catch (RemotingException)
                            {
                            }
                            catch (ObjectDisposedException)
                            {
                            }
                            if ((int)m.WParam == 0)
                            {
                                this.SuspendPaint();
                                try
                                {
                                    base.WndProc(ref m);
                                }
                                finally
                                {
                                    this.ResumePaint();
                                }
                                return;
                            }
                            else
                                goto default;
                        }
                        else
                            goto default;
                    default:
                        // The key filter is asked first and the click filter second. If either
                        // returns true, the message is swallowed with a zero result and
                        // base.WndProc is not called. These are the same filters that Supress
                        // installs application-wide, so messages sent straight to this window are
                        // checked too.
                        if (this.KeyFilter != null && this.KeyFilter.PreFilterMessage(ref m))	//Es wurde direkt ins Formular geklickt
                        {
                        }
                        else
                            if (this.ClickFilter == null || !this.ClickFilter.PreFilterMessage(ref m))
                        {
                            //Die Botschaft soll weiter transportiert werden
                            goto NotEaten;
                        }

                        m.Result = IntPtr.Zero;	//Botschaft schlucken
                        return;
                }
            NotEaten:
                base.WndProc(ref m);
            }
            catch (ErrorHandler.FatalPluginErrorException)
            {
                // A fatal plugin error closes only this window; the exception is not passed on.
                this.Close();
            }
            catch (ErrorHandler.ForceShutDownException ex)	//Zwingender Shutdown - hat führt zu Oberflächenupdates, erst beim Dispose muss der Fehler geworfen werden
            {
                // The handler removes itself and rethrows the shutdown with the same message once
                // the form is disposed. IsInsideForcedShutDown is set before Close, and
                // OnFormClosing set HasExternalCloseReason before it threw. The second
                // OnFormClosing therefore sees both flags and skips validation, saving and
                // callbacks.
                EventHandler OnceEventHandler = null;
                OnceEventHandler = delegate(object sender, EventArgs args)
                {
                    this.Disposed -= OnceEventHandler;
                    throw new ErrorHandler.ForceShutDownException(ex.Message);
                };
                this.Disposed += OnceEventHandler;
                this.IsInsideForcedShutDown = true;
                this.Close();
            }
        }


        #endregion

        #region "P-ExternalCloseingParams"

        /// <summary>
        /// Set only by WndProc when it catches a forced-shutdown exception; it is never reset.
        /// </summary>
        private bool _IsInsideForcedShutDown;
        protected bool IsInsideForcedShutDown
        {
            get { return this._IsInsideForcedShutDown; }
            private set
            {
                this._IsInsideForcedShutDown = value;
            }
        }

        /// <summary>
        /// Set only by OnFormClosing just before it throws for an external close reason.
        /// </summary>
        private bool _HasExternalCloseReason;
        protected bool HasExternalCloseReason
        {
            get { return this._HasExternalCloseReason; }
            private set
            {
                this._HasExternalCloseReason = value;
            }
        }

        /// <summary>
        /// True only after both steps of a forced shutdown have happened, and it then makes
        /// OnFormClosing do nothing.
        /// </summary>
        protected bool IsValidateOnExitAlreadyHandledForForcedShutdown
        {
            get { return this.IsInsideForcedShutDown && this.HasExternalCloseReason; }
        }

        #endregion

        #region "P-GetWindowStateFromWPx"

        private FormWindowState GetWindowStateFromWPx(int WPx)
        {
            if (WPx == -32000)
            {
                return FormWindowState.Minimized;
            }
            else
            {
                // RealWindowBorders comes from the base class. A maximized window is recognised
                // when x is exactly the negated left border width.
                if (this.RealWindowBorders.Left != -WPx)
                {
                    return FormWindowState.Normal;
                }
                else
                {
                    return FormWindowState.Maximized;
                }
            }
        }

        #endregion

        #region "P-OnShown"

        protected override void OnShown(EventArgs e)
        {
            // AfterShown runs before base.OnShown, so its handlers see the window before
            // subscribers of the Shown event do.
            if ((this._AfterShown != null))
            {
                this._AfterShown(this, this);
            }
            base.OnShown(e);
        }

        #endregion

        #region "P-EndDockingOnClosedOnly"

        /// <summary>
        /// Defaults to true: BeforeClosing is raised only if OnSaveOnExit leaves the close
        /// uncancelled.
        /// </summary>
        private bool _EndDockingOnClosedOnly = true;
        [System.ComponentModel.DescriptionAttribute("If true, the IWindowParametersCallback.BeforeClosing Event is raised only if FormClosing-Event is not Cancled. If false, it is also raised after a cancled FormClosing-Event")]
        [System.ComponentModel.CategoryAttribute("Kit.WindowServices")]
        public bool EndDockingOnClosedOnly
        {
            get
            {
                return this._EndDockingOnClosedOnly;
            }
            set
            {
                this._EndDockingOnClosedOnly = value;
            }
        }
        #endregion

        #region "P-OnFormClosing"
        /// <summary>
        /// Order of steps: validate; if not cancelled, raise FormClosing through the base class and
        /// then save; then raise BeforeClosing as EndDockingOnClosedOnly allows. When validation
        /// cancels, neither FormClosing nor saving runs. During the second pass of a forced
        /// shutdown the whole method is skipped.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!this.IsValidateOnExitAlreadyHandledForForcedShutdown)
            {
                this.OnValidateOnExit(e);
                if (!e.Cancel)
                {
                    base.OnFormClosing(e);
                    OnSaveOnExit(e);
                    // With EndDockingOnClosedOnly false, BeforeClosing is raised even though a
                    // FormClosing handler or OnSaveOnExit cancelled the close.
                    if (!e.Cancel || !EndDockingOnClosedOnly)
                    {
                        if (this._BeforeClosing != null)
                        {
                            this._BeforeClosing(this, this);
                        }
                        switch (e.CloseReason)
                        {
                            // These three reasons come from outside the window. After the
                            // callbacks have run, the reason is recorded and a
                            // ForceShutDownException is thrown for WndProc's handler to finish.
                            case CloseReason.ApplicationExitCall:
                            case CloseReason.WindowsShutDown:
                            case CloseReason.TaskManagerClosing:
                                this.HasExternalCloseReason = true;
                                throw new ErrorHandler.ForceShutDownException("Extern erzwungenes Beenden: " + e.CloseReason.ToString());
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Override to persist state. It runs after the FormClosing event, and setting e.Cancel
        /// here stops the close; by default BeforeClosing is then not raised.
        /// </summary>
        protected virtual void OnSaveOnExit(FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Override to veto the close by setting e.Cancel. It runs first, before the FormClosing
        /// event.
        /// </summary>
        protected virtual void OnValidateOnExit(FormClosingEventArgs e)
        {

        }


        #endregion

        #region "P-SizeChange,LocationChange"

        protected override void OnSizeChanged(EventArgs e)
        {
            // The flag is cleared during the callback so a resize made by a handler does not raise
            // SizeChange again. It is also false while WndProc handles WM_POSCHANGING, so no event
            // is raised in that case.
            if (this._SizeChange != null && DoWindowParameterCallbackLocationAndSize == true)
            {
                this.DoWindowParameterCallbackLocationAndSize = false;
                this._SizeChange(this, this);
                this.DoWindowParameterCallbackLocationAndSize = true;
            }
            base.OnSizeChanged(e);
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            // The same re-entrancy guard as OnSizeChanged, applied to location changes.
            if (this._LocationChange != null && DoWindowParameterCallbackLocationAndSize == true)
            {
                this.DoWindowParameterCallbackLocationAndSize = false;
                this._LocationChange(this, this);
                this.DoWindowParameterCallbackLocationAndSize = true;
            }
            base.OnLocationChanged(e);
        }

        #endregion

        #region "P-VisibleChange"

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (this._VisibleChange != null)
            {
                this._VisibleChange(this, this);
            }
            base.OnVisibleChanged(e);
        }

        #endregion

        #region "P-MinMax_Normal"

        protected virtual void OnMaximizingView()
        {
            if (this._MaximizingView != null)
            {
                this._MaximizingView(this, this);
            }
        }

        protected virtual void OnMinimizingView()
        {
            if (this._MinimizingView != null)
            {
                this._MinimizingView(this, this);
            }
        }

        protected virtual void OnNormalizingView()
        {
            if (this._NormalizingView != null)
            {
                this._NormalizingView(this, this);
            }
        }

        #endregion

        #region "IWindowParameter - Interface"

        /// <summary>
        /// Backing events for the public events below. The OnXxx methods raise them only when at
        /// least one handler is attached.
        /// </summary>
        private event MainWindowCallback _AfterShown;
        private event MainWindowCallback _BeforeClosing;
        private event MainWindowCallback _SizeChange;
        private event MainWindowCallback _LocationChange;
        private event MainWindowCallback _VisibleChange;
        private event MainWindowCallback _MaximizingView;
        private event MainWindowCallback _MinimizingView;
        private event MainWindowCallback _NormalizingView;

        public event MainWindowCallback AfterShown
        {
            add
            {
                // Each add first removes the handler and then adds it, so a handler is registered
                // at most once. Adding the same handler twice still calls it once, and one remove
                // detaches it. The other seven events follow the same rule.
                this._AfterShown -= value;
                this._AfterShown += value;
            }
            remove
            {
                this._AfterShown -= value;
            }
        }

        public event MainWindowCallback BeforeClosing
        {
            add
            {
                this._BeforeClosing -= value;
                this._BeforeClosing += value;
            }
            remove
            {
                this._BeforeClosing -= value;
            }
        }

        public event MainWindowCallback SizeChange
        {
            add
            {
                this._SizeChange -= value;
                this._SizeChange += value;
            }
            remove
            {
                this._SizeChange -= value;
            }
        }

        public event MainWindowCallback LocationChange
        {
            add
            {
                this._LocationChange -= value;
                this._LocationChange += value;
            }
            remove
            {
                this._LocationChange -= value;
            }
        }

        public event MainWindowCallback VisibleChange
        {
            add
            {
                this._VisibleChange -= value;
                this._VisibleChange += value;
            }
            remove
            {
                this._VisibleChange -= value;
            }
        }

        public event MainWindowCallback MaximizingView
        {
            add
            {
                this._MaximizingView -= value;
                this._MaximizingView += value;
            }
            remove
            {
                this._MaximizingView -= value;
            }
        }

        public event MainWindowCallback MinimizingView
        {
            add
            {
                this._MinimizingView -= value;
                this._MinimizingView += value;
            }
            remove
            {
                this._MinimizingView -= value;
            }
        }

        public event MainWindowCallback NormalizingView
        {
            add
            {
                this._NormalizingView -= value;
                this._NormalizingView += value;
            }
            remove
            {
                this._NormalizingView -= value;
            }
        }

        //
        // Zusammenfassung:
        //     Gets or sets a value indicating whether the window will show itself on screen
        //     when initially opened.
        //
        // Rückgabewerte:
        //     false if the window will be initially hidden from the screen; otherwise, true
        //     if the window will be initially visible in its default state. The default is
        //     true.
        bool IWindowParameters.Visible
        {
            get
            {
                return this.Visible;
            }
            set
            {
                this.Visible = value;
            }
        }
        //
        // Zusammenfassung:
        //     Gets or sets the y-coordinate of this form.
        //
        // Rückgabewerte:
        //     The y-coordinate, in pixels, of the upper border of this form.
        int IWindowParameters.Top
        {
            get
            {
                return this.Top;
            }
            set
            {
                this.Top = value;
            }
        }
        //
        // Zusammenfassung:
        //     Gets or sets the x-coordinate of this form.
        //
        // Rückgabewerte:
        //     The x-coordinate of the form.
        int IWindowParameters.Left
        {
            get
            {
                return this.Left;
            }
            set
            {
                this.Left = value;
            }
        }
        //
        // Zusammenfassung:
        //     Gets or sets the width of the form.
        //
        // Rückgabewerte:
        //     The width, in pixels, of the form. The width includes nonclient elements, such
        //     as borders and the title bar.
        int IWindowParameters.Width
        {
            get
            {
                return this.Width;
            }
            set
            {
                this.Width = value;
            }
        }
        //
        // Zusammenfassung:
        //     Gets or sets the height of this form.
        //
        // Rückgabewerte:
        //     The height of the form.
        int IWindowParameters.Height
        {
            get
            {
                return this.Height;
            }
            set
            {
                this.Height = value;
            }
        }
        //
        // Zusammenfassung:
        //     Gets or sets the coordinates of the form's upper-left corner in the Multiple
        //     Document Interface (MDI) parent control's client area.
        //
        // Rückgabewerte:
        //     A System.Drawing.Point object that represents the coordinates of the form's upper-left
        //     corner, in pixels.
        Point IWindowParameters.Location
        {
            get
            {
                return this.Location;
            }
            set
            {
                this.Location = value;
            }

        }
        //
        // Zusammenfassung:
        //     Gets or sets the size of the form.
        //
        // Rückgabewerte:
        //     A System.Drawing.Size object representing the size of the form, in pixels.
        Size IWindowParameters.Size
        {
            get
            {
                return this.Size;
            }
            set
            {
                this.Size = value;
            }

        }
        /// <summary>
        /// Reads the base property directly. During the maximizing callback it holds the temporary
        /// value that WndProc set.
        /// </summary>
        Rectangle IWindowParameters.MaximizedBounds
        {
            get
            {
                return base.MaximizedBounds;
            }
            set
            {
                base.MaximizedBounds = value;
            }
        }
        /// <summary>
        /// Working area and device name of the screen that holds most of this form, looked up fresh
        /// on each read.
        /// </summary>
        Rectangle IWindowParameters.WorkingArea
        {
            get
            {
                return Screen.FromControl(this).WorkingArea;
            }
        }

        string IWindowParameters.DisplayDevice
        {
            get
            {
                return Screen.FromControl(this).DeviceName;
            }
        }
        //
        // Zusammenfassung:
        //     Attempts to bring the form into focus.
        //
        // Rückgabewerte:
        //     true if the input focus request was successful; otherwise, false.
        bool IWindowParameters.Focus()
        {
            // Pumps pending messages, queues a deferred Focus, pumps again so the queued call can
            // run, then focuses directly and returns only the result of that last direct call.
            Application.DoEvents();
            this.BeginInvoke(new BoolInvoker(this.Focus));
            Application.DoEvents();
            return this.Focus();
        }
        //
        // Zusammenfassung:
        //     Activates this form.
        void IWindowParameters.Activate()
        {
            // The same pump, queue, pump and direct-call sequence as Focus, applied to Activate.
            Application.DoEvents();
            this.BeginInvoke(new ThreadStart(this.Activate));
            Application.DoEvents();
            this.Activate();
        }

        //
        // Zusammenfassung:
        //     Gets or sets the form's window state.
        //
        // Rückgabewerte:
        //     One of the System.Windows.Forms.FormWindowState values. The default is Normal.
        FormWindowState IWindowParameters.WindowState
        {
            get
            {
                return this.WindowState;
            }
            set
            {
                this.WindowState = value;
            }
        }
        //
        // Zusammenfassung:
        //     Gets or sets the starting position of the form at run time.
        //
        // Rückgabewerte:
        //     One of the System.Windows.Forms.FormStartPosition values. The default is WindowsDefaultLocation.
        //
        // Ausnahmen:
        //   T:System.ComponentModel.InvalidEnumArgumentException:
        //     The value assigned is not one of the System.Windows.Forms.FormStartPosition
        //     values.
        FormStartPosition IWindowParameters.StartPosition
        {
            get
            {
                return this.StartPosition;
            }
            set
            {
                this.StartPosition = value;
            }
        }
        //
        // Zusammenfassung:
        //     Gets or sets the opacity level of the form.
        //
        // Rückgabewerte:
        //     The level of opacity for the form. The default is 1.00.
        double IWindowParameters.Opacity
        {
            get
            {
                return this.Opacity;
            }
            set
            {
                this.Opacity = value;
            }
        }
        void IWindowParameters.SuspendLayout()
        {
            this.SuspendLayout();
        }
        void IWindowParameters.ResumeLayout()
        {
            this.ResumeLayout();
        }
        void IWindowParameters.BringToFront()
        {
            this.BringToFront();
        }
        void IWindowParameters.SendToBack()
        {
            this.SendToBack();
        }

        Rectangle IWindowParameters.Bounds
        {
            get { return this.Bounds; }
            set { this.Bounds = value; }
        }
        #endregion

        #region "P-IWindowNotify"

        /// <summary>
        /// Shared with WndProc, OnSizeChanged and OnLocationChanged. While it is false, SizeChange
        /// and LocationChange are not raised.
        /// </summary>
        private bool DoWindowParameterCallbackLocationAndSize = true;

        public virtual bool NotifyWindow(string MessageId)
        {
            return false;
        }

        /// <summary>
        /// Only DockingNotify is understood. It needs exactly three parameters, of types bool, int
        /// and bool, and otherwise returns false. It beeps when the change came from this window
        /// and the third parameter asks for a sound, and it returns true for any well-formed
        /// DockingNotify.
        /// </summary>
        public virtual bool NotifyWindow(string MessageId, params object[] Params)
        {
            if (MessageId == "DockingNotify")
            {
                if (Params.Length != 3)
                    return false;

                if (!(Params[0] is bool))
                    return false;

                if (!(Params[1] is int))
                    return false;

                if (!(Params[2] is bool))
                    return false;

                bool ChangerIsMySelf = (bool)Params[0];
                KitDockStyle DockStyle = (KitDockStyle)Params[1];
                bool MakeBeep = (bool)Params[2];

                if (ChangerIsMySelf && MakeBeep)
                    System.Media.SystemSounds.Beep.Play();

                return true;
            }
            else
                return false;
        }
        #endregion

        public KitWindow()
        {
        }
        /// <summary>
        /// Designer layout: inherited scaling, a 292x266 client area and no taskbar button.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            //
            // KitWindow
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Name = "KitWindow";

            this.ShowInTaskbar = false;

            this.ResumeLayout(false);
        }

        #region "ISuppressUnFocusRendering"
        /// <summary>
        /// Nesting depth and owner used by WndProc's activation handling. A nested suspend
        /// overwrites the owner with its own argument.
        /// </summary>
        int SuspendCount_UnfocusRendering;
        IWin32Window SuspendOwner_UnfocusRendering;

        /// <summary>
        /// With no owner, every deactivation is painted while painting is suspended, whichever
        /// window takes focus.
        /// </summary>
        void ISuppressUnFocusRendering.SuspendUnfocusRendering()
        {
            (this as ISuppressUnFocusRendering).SuspendUnfocusRendering(null);
        }

        void ISuppressUnFocusRendering.SuspendUnfocusRendering(IWin32Window HWndOwner)
        {
            this.SuspendCount_UnfocusRendering++;
            this.SuspendOwner_UnfocusRendering = HWndOwner;
        }

        void ISuppressUnFocusRendering.ResumeUnfocusRendering()
        {
            this.SuspendCount_UnfocusRendering--;
            // The owner is cleared only when the count drops to zero or below, so inner resumes
            // keep the outer owner in effect.
            if (this.SuspendCount_UnfocusRendering <= 0)
            {
                this.SuspendOwner_UnfocusRendering = null;
            }
        }
        #endregion

        #region "P-SupressClicks/AllowClicks"
        /// <summary>
        /// Nesting depth, current owner and installed filter for click suppression. At most one
        /// click filter is installed at a time.
        /// </summary>
        int SuspendCount_Clicks;
        IWin32Window SuspendOwner_Clicks;
        ClickMessageFilter ClickFilter = null;

        /// <summary>
        /// Uses this window as owner, so clicks on the form and all its controls are swallowed.
        /// </summary>
        public void SupressClicks()
        {
            this.SupressClicks(this);
        }

        public void SupressClicks(IWin32Window HWndOwner)
        {
            this.SuspendCount_Clicks++;
            // A new filter is built only when the owner changes, compared by handle, or either
            // side is null. For example, Supress(A) twice gives count 2 and one filter; one
            // AllowClicks leaves it active, and the second removes it.
            if (HWndOwner == null || this.SuspendOwner_Clicks == null || HWndOwner.Handle != this.SuspendOwner_Clicks.Handle)
            {
                this.SuspendOwner_Clicks = HWndOwner;
                if (this.ClickFilter != null)
                {
                    Application.RemoveMessageFilter(this.ClickFilter);
                    this.ClickFilter = null;
                }
                // A null owner removes any existing filter and installs none, although the count
                // still rises.
                if (HWndOwner != null)
                {
                    try
                    {
                        this.ClickFilter = new ClickMessageFilter(HWndOwner);
                        // Registered application-wide, so it sees messages before any window does.
                        // WndProc also calls it directly.
                        Application.AddMessageFilter(this.ClickFilter);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        public void AllowClicks()
        {
            this.SuspendCount_Clicks--;
            // The filter is removed only when the count reaches zero or below, regardless of how
            // many owners were used in between.
            if (this.SuspendCount_Clicks <= 0)
            {
                this.SuspendOwner_Clicks = null;
                if (this.ClickFilter != null)
                {
                    Application.RemoveMessageFilter(this.ClickFilter);
                    this.ClickFilter = null;
                }
            }
        }
        #endregion

        #region "P-SupressKeys/AllowKeys"
        int SuspendCount_Keys;
        IWin32Window SuspendOwner_Keys;
        KeyMessageFilter KeyFilter = null;

        public void SupressKeys()
        {
            this.SupressKeys(this);
        }

        public void SupressKeys(IWin32Window HWndOwner)
        {
            // The same counting and owner-replacement rules as SupressClicks, applied to the key
            // filter.
            this.SuspendCount_Keys++;
            if (HWndOwner == null || this.SuspendOwner_Keys == null || HWndOwner.Handle != this.SuspendOwner_Keys.Handle)
            {
                this.SuspendOwner_Keys = HWndOwner;
                if (this.KeyFilter != null)
                {
                    Application.RemoveMessageFilter(this.KeyFilter);
                    this.KeyFilter = null;
                }
                if (HWndOwner != null)
                {
                    try
                    {
                        this.KeyFilter = new KeyMessageFilter(HWndOwner);
                        Application.AddMessageFilter(this.KeyFilter);
                    }
                    catch
                    {
                    }
                }
            }
        }

        public void AllowKeys()
        {
            this.SuspendCount_Keys--;
            // The key filter is removed when the count reaches zero or below.
            if (this.SuspendCount_Keys <= 0)
            {
                this.SuspendOwner_Keys = null;
                if (this.KeyFilter != null)
                {
                    Application.RemoveMessageFilter(this.KeyFilter);
                    this.KeyFilter = null;
                }
            }
        }
        #endregion

    }

    public static class ControlExtensions
    {
        /// <summary>
        /// Blocks keys and then clicks on the whole window, runs the call and returns its result.
        /// The finally block allows clicks and keys again in reverse order, so an exception from
        /// the call still unlocks the window.
        /// </summary>
        public static RType LockGUI<RType>(this KitWindow owner, Func<RType> WrappedCall)
        {
            owner.SupressKeys();
            owner.SupressClicks();
            try
            {
                return WrappedCall();
            }
            finally
            {
                owner.AllowClicks();
                owner.AllowKeys();
            }
        }

        /// <summary>
        /// Lazy depth-first walk. Each enabled and visible child yields its handle and then those
        /// of its own descendants; a disabled or hidden control's subtree is skipped. Reading
        /// Handle creates a handle for a control that has none yet.
        /// </summary>
        public static IEnumerable<IntPtr> EnumerateEnabledChildHandles(this Control parentControl)
        {
            foreach (Control ctrl in parentControl.Controls)
            {
                if (ctrl.Enabled && ctrl.Visible)
                {
                    yield return ctrl.Handle;
                    foreach (IntPtr c in ctrl.EnumerateEnabledChildHandles())
                        yield return c;
                }
                // For contained-input controls, the inner control is tested separately from the
                // check above, using its own Enabled flag and the outer control's Visible. If it
                // passes, its handle and descendants are yielded even when the outer control is
                // disabled.
                if (ctrl is IxvoTia.OfficeKit.Krypton.Toolkit.IContainedInputControl)
                {
                    Control cctrl = ((IxvoTia.OfficeKit.Krypton.Toolkit.IContainedInputControl)ctrl).ContainedControl;
                    if (cctrl.Enabled && ctrl.Visible)
                    {
                        yield return cctrl.Handle;
                        foreach (IntPtr d in cctrl.EnumerateEnabledChildHandles())
                            yield return d;
                    }
                }
            }
        }
    }

}
