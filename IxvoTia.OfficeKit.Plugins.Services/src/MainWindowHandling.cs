/*
 * Keeps a stack of open main windows so that each newly opened modal main window takes over the
 * position, size and window state of the one beneath it, fades in over it and then hides it, and
 * hands its geometry back when it closes. The first window goes through HandleFirst, which wraps
 * the modal call in Init and Exit; each later window takes the nested path of OpenModal. Windows
 * are held as WindowParametersProxy wrappers, and their events drive the handlers here: minimize
 * and maximize buffer the normal bounds, normalize restores them, Shown fades in, and FormClosing
 * copies geometry back. Pushes and pops must happen in reverse order.
 */
using System;

using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.GUIBase;
using IxvoTia.OfficeKit.GUIBase.RemotingWrappers;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Remoting;
using IxvoTia.OfficeKit.Shared;

namespace IxvoTia.OfficeKit.Plugins.Services
{
    #region "MainWindowHandler-Class"

    /// <summary>
    /// Marked with KitSingletonService, which WindowingServices.GetService checks in order to
    /// obtain the instance through GetSingletonService instead of creating a new one.
    /// </summary>
    [KitSingletonService]
    internal sealed class MainWindowHandling : KITMarshalByRefObject, IMainWindowHandling, IKitServiceService, IMainWindowHandlingInit
    {
        #region " Konstuktor, Destruktor, Singleton "

        /// <summary>
        /// Leaves m_MainWindows unset; only the ConfigId constructor creates the stack that every
        /// other member relies on.
        /// </summary>
        private MainWindowHandling()
        {
        }

        /// <summary>
        /// ConfigId is not used; the constructor only creates the empty stack.
        /// </summary>
        public MainWindowHandling(String ConfigId)
        {
            m_MainWindows = new Stack<IWindowParameters>();
        }

        #endregion

        #region " ShowProperties "

        /// <summary>
        /// Opens Actual modally and returns its dialog result. With an empty stack the window is
        /// the first one and goes through HandleFirst; otherwise it is pushed on top of the current
        /// window and opened nearly invisible, so that kitMainWindow_Shown can fade it in over its
        /// predecessor.
        /// </summary>
        public KitDialogResult OpenModal(IMainWindowParameters Actual)
        {
            if (Loader.PublicTrace.TraceInfo)
                Trace.WriteLine("OpenModal", "MainWindowHandling");

            if (m_MainWindows.Count == 0)
            {
                // Fall#1:
                return HandleFirst(Actual);
            }

            // Falle#2: bereits mindestens ein Fenster ist aufgerufen
            var ActualProxy = new WindowParametersProxy(Actual, true);
            lock (m_MainWindows)
            {
                // bestehendes Fenster sichern
                Actual.PreviousWindow = m_MainWindows.Peek();
                m_MainWindows.Push(ActualProxy);
            }

            // The earlier window ignores clicks and keys and pauses its unfocus rendering while
            // the new one is open; the finally block undoes all three calls whatever the outcome.
            Actual.PreviousWindow.SupressClicks();
            Actual.PreviousWindow.SupressKeys();
            Actual.PreviousWindow.SuspendUnfocusRendering(Actual);
            try
            {
                // The new window starts with the earlier window's bounds or window state, so it
                // appears exactly in its place.
                CopyParameters(Actual.PreviousWindow, ActualProxy);

                // Events are attached to the proxy rather than to Actual, because the handlers
                // cast their sender to the proxy types.
                RegisterEvents(ActualProxy);
                // Fenster sofort aber unsichtbar aufrufen
                Actual.Opacity = 0.01;

                return Actual.OpenModal();
            }
            finally
            {
                Actual.PreviousWindow.ResumeUnfocusRendering();
                Actual.PreviousWindow.AllowClicks();
                Actual.PreviousWindow.AllowKeys();

                lock (m_MainWindows)
                {
                    // Windows must close in reverse order of opening: the top of the stack has to
                    // be this window's proxy, otherwise the exception is thrown from the finally
                    // block and the stack is left as it is.
                    if (ReferenceEquals(m_MainWindows.Peek(), ActualProxy))
                        m_MainWindows.Pop();
                    else
                        throw new Exception("MainWindowStack Violation!");

                    // After the pop, the window now on top, which kitMainWindow_Shown hid, is made
                    // visible again.
                    if (m_MainWindows.Count > 0)
                        m_MainWindows.Peek().Visible = true;
                }

                // With PreviousWindow cleared, kitMainWindow_FormClosing no longer reaches the
                // earlier window through Actual.
                Actual.PreviousWindow = null;
                UnRegisterEvents(ActualProxy);
            }
        }

        /// <summary>
        /// Subscribes the five proxy events handled in this class; UnRegisterEvents removes the
        /// same five.
        /// </summary>
        private void RegisterEvents(WindowParametersProxy ActualProxy)
        {
            ActualProxy.AfterShown += kitMainWindow_Shown;
            ActualProxy.BeforeClosing += kitMainWindow_FormClosing;

            ActualProxy.MaximizingView += Handler_MaximizingView;
            ActualProxy.MinimizingView += Handler_MinimizingView;
            ActualProxy.NormalizingView += Handler_NormalizingView;
        }

        private void UnRegisterEvents(WindowParametersProxy ActualProxy)
        {
            ActualProxy.AfterShown -= kitMainWindow_Shown;
            ActualProxy.BeforeClosing -= kitMainWindow_FormClosing;

            ActualProxy.MaximizingView -= Handler_MaximizingView;
            ActualProxy.MinimizingView -= Handler_MinimizingView;
            ActualProxy.NormalizingView -= Handler_NormalizingView;
        }

        /// <summary>
        /// Puts back the bounds buffered by the minimize or maximize handler, then clears the
        /// buffer so the next minimize or maximize records fresh bounds.
        /// </summary>
        private void Handler_NormalizingView(IWindowParametersCallback sender, IWindowParameters window)
        {
            if (Loader.PublicTrace.TraceInfo)
                Trace.WriteLine("Handler_NormalizingView", "MainWindowHandling");

            var ActualProxy = (IWindowParametersProxy)sender;

            ActualProxy.RestoreBounds();
            ActualProxy.EmptyBoundsBuffer();
        }

        private void Handler_MinimizingView(IWindowParametersCallback sender, IWindowParameters window)
        {
            if (Loader.PublicTrace.TraceInfo)
                Trace.WriteLine("Handler_MinimizingView", "MainWindowHandling");

            var ActualProxy = (IWindowParametersProxy)sender;

            // Bounds are stored only while the buffer is empty, so going from maximized to
            // minimized keeps the bounds recorded at the first transition. The working area is
            // buffered with them if it is not stored yet.
            if (ActualProxy.StoredBounds == Rectangle.Empty)
            {
                ActualProxy.StoreBounds();
                if (ActualProxy.StoredWorkingArea == Rectangle.Empty)
                    ActualProxy.StoreWorkingArea();
            }
        }

        private void Handler_MaximizingView(IWindowParametersCallback sender, IWindowParameters window)
        {
            if (Loader.PublicTrace.TraceInfo)
                Trace.WriteLine("Handler_MaximizingView", "MainWindowHandling");

            var ActualProxy = (IWindowParametersProxy)sender;

            if (ActualProxy.StoredBounds == Rectangle.Empty)
            {
                ActualProxy.StoreBounds();
                if (ActualProxy.StoredWorkingArea == Rectangle.Empty)
                    ActualProxy.StoreWorkingArea();
            }

            // Uses the same buffering as Handler_MinimizingView, then sets the maximized bounds to
            // the window's working area.
            ActualProxy.MaximizedBounds = new Rectangle(ActualProxy.WorkingArea.Location, ActualProxy.WorkingArea.Size);
        }

        /// <summary>
        /// When a stacked window closes, its bounds or state are copied onto the earlier window,
        /// which is then faded in while the closing window ignores keys and clicks. A
        /// RemotingException is swallowed so that the events are still removed afterwards.
        /// </summary>
        private void kitMainWindow_FormClosing(IWindowParametersCallback Handler, IWindowParameters Actual)
        {
            if (Loader.PublicTrace.TraceInfo)
                Trace.WriteLine("kitMainWindow_FormClosing", "MainWindowHandling");

            try
            {
                if ((((IMainWindowParameters)Actual).PreviousWindow) != null)
                {
                    IWindowParameters PreviousWindow = ((IMainWindowParameters)Actual).PreviousWindow;

                    Actual.SuspendUnfocusRendering(PreviousWindow);
                    Actual.SupressKeys();
                    Actual.SupressClicks();
                    try
                    {
                        // Handler is the proxy that raised the event; it carries the buffered
                        // bounds that CopyParameters reads from a minimized or maximized source.
                        CopyParameters((IWindowParameters)Handler, PreviousWindow);
                        FadeIn(PreviousWindow);
                    }
                    finally
                    {
                        Actual.ResumeUnfocusRendering();
                        Actual.AllowKeys();
                        Actual.AllowClicks();
                    }
                }
            }
            catch (System.Runtime.Remoting.RemotingException)
            {
            }

            UnRegisterEvents((WindowParametersProxy)Handler);
        }

        /// <summary>
        /// Fades the newly shown window in. For a stacked window the earlier one is hidden only
        /// after the fade, so one of the two stays visible throughout. The handler then removes
        /// itself from Handler.
        /// </summary>
        private void kitMainWindow_Shown(IWindowParametersCallback Handler, IWindowParameters Actual)
        {
            if (Loader.PublicTrace.TraceInfo)
                Trace.WriteLine("kitMainWindow_Shown", "MainWindowHandling");

            IWindowParameters PreviousWindow = ((IMainWindowParameters)Actual).PreviousWindow;

            if (PreviousWindow != null)
            {
                // Releases any mouse capture so the hidden earlier window does not keep receiving
                // mouse input. Unter Mono gibt es User32 nicht (EntryPointNotFoundException): dort
                // bleibt die Maus, wie sie ist, und das neue Fenster erscheint trotzdem.
                try { ReleaseCapture(); } catch (EntryPointNotFoundException) { }

                FadeIn(Actual);

                PreviousWindow.Visible = false;
            }
            else
            {
                FadeIn(Actual);
            }

            Handler.AfterShown -= kitMainWindow_Shown;
        }

        /// <summary>
        /// Shows a window at opacity 0.01 and raises the opacity step by step. With FadeInSteps = 1
        /// the loop runs once: index 1 gives (1/1)^5 = 1, so the window goes straight to full
        /// opacity.
        /// </summary>
        private void FadeIn(IWindowParameters Actual)
        {
            // Fenster einblenden
            try
            {
                Actual.Opacity = 0.01;

                Actual.Visible = true;

                if (!Application.RenderWithVisualStyles)
                    Application.DoEvents();

                // Input is suppressed only for the duration of the fade; the inner finally block
                // re-enables it even when the loop ends early.
                Actual.SupressClicks();
                Actual.SupressKeys();

                try
                {
                    Actual.BringToFront();

                    for (int index = 1; index <= FadeInSteps; index++)
                    {
                        try
                        {
                            Actual.Opacity = Math.Pow(index / (double)FadeInSteps, FadeInShapePower);
                        }
                        catch
                        {
                            // If setting the opacity fails, the fade stops here and the finally
                            // block still re-enables clicks and keys.
                            return;
                        }

                        Application.DoEvents();
                    }

                    Application.DoEvents();
                }
                finally
                {
                    Actual.AllowClicks();
                    Actual.AllowKeys();
                }
            }
            catch (System.Runtime.Remoting.RemotingException)
            {
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine("Window-FadeIn: #Error#: " + ErrorHandler.GetDebugInfo(ex));
                // On any other failure the window is set to full opacity so it is not left at
                // 0.01.
                Actual.Opacity = 1;
            }
        }

        /// <summary>
        /// Reverses FadeIn: opacity follows 1-(index/steps)^power, so with one step it drops from
        /// fully visible straight to 0. A RemotingException ends the loop, and any other error
        /// hides the window instead.
        /// </summary>
        private void FadeOut(IWindowParameters Actual)
        {
            Actual.Visible = true;

            if (!Application.RenderWithVisualStyles)
                Application.DoEvents();

            for (int index = 1; index <= FadeInSteps; index++)
            {
                try
                {
                    Actual.Opacity = 1 - Math.Pow(index / (double)FadeInSteps, FadeInShapePower); // 1-(x/s)^n
                }
                catch (System.Runtime.Remoting.RemotingException)
                {
                    break;
                }
                catch (System.Exception)
                {
                    Actual.Opacity = 0;
                    Actual.Visible = false;
                }

                Application.DoEvents();
            }
        }

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        private static extern bool ReleaseCapture();

        #endregion

        #region " Hilfsfunktionen für ShowProperties "

        private void CopyParameters(IWindowParameters Source, IWindowParameters Destination)
        {
            CopyParameters(Source, Destination, false);
        }

        /// <summary>
        /// Copies the geometry of Source to Destination. A minimized or maximized source passes on
        /// its buffered normal bounds, its working area and its state. A normal source places
        /// Destination manually: a minimized or maximized destination gets the source bounds in its
        /// buffer and is switched to normal, otherwise the buffer is cleared and the bounds are
        /// copied directly. handleVisible shows the destination just before the state or bounds are
        /// applied; the two-argument overload passes false.
        /// </summary>
        private void CopyParameters(IWindowParameters Source, IWindowParameters Destination, bool handleVisible)
        {
            try
            {
                // Layout stays suspended for the whole copy and is resumed in the finally block,
                // so the property changes are applied together.
                Destination.SuspendLayout();
                try
                {
                    // Source must implement IWindowParametersProxy and Destination must be a
                    // WindowParametersProxy; a failed cast is not caught here, unlike a
                    // RemotingException.
                    var SourceProxy = (IWindowParametersProxy)Source;
                    var DestinationProxy = (WindowParametersProxy)Destination;

                    switch (Source.WindowState)
                    {
                        case FormWindowState.Minimized:
                            DestinationProxy.StoredBounds = SourceProxy.StoredBounds;
                            DestinationProxy.StoredWorkingArea = SourceProxy.StoredWorkingArea;

                            if (handleVisible)
                                Destination.Visible = true;

                            Destination.WindowState = FormWindowState.Minimized;
                            break;
                        case FormWindowState.Maximized:
                            DestinationProxy.StoredBounds = SourceProxy.StoredBounds;
                            DestinationProxy.StoredWorkingArea = SourceProxy.StoredWorkingArea;

                            if (handleVisible)
                                Destination.Visible = true;

                            Destination.WindowState = FormWindowState.Maximized;
                            break;
                        default:
                            {
                                Destination.StartPosition = FormStartPosition.Manual;

                                switch (Destination.WindowState)
                                {
                                    case FormWindowState.Minimized:
                                    case FormWindowState.Maximized:
                                        DestinationProxy.StoredBounds = SourceProxy.Bounds;
                                        DestinationProxy.StoredWorkingArea = SourceProxy.WorkingArea;

                                        if (handleVisible)
                                            Destination.Visible = true;

                                        Destination.WindowState = FormWindowState.Normal;
                                        break;
                                    default:
                                        // setzt alle Buffer auf Nothing
                                        ((WindowParametersProxy)Destination).EmptyBoundsBuffer();

                                        Destination.Bounds = Source.Bounds;

                                        if (handleVisible)
                                            Destination.Visible = true;
                                        break;
                                }

                                break;
                            }
                    }
                }
                finally
                {
                    Destination.ResumeLayout();
                }
            }
            catch (System.Runtime.Remoting.RemotingException)
            {
            }
        }

        #endregion

        #region " Main Window Stack "

        /// <summary>
        /// Runs the first window between Init and Exit; Exit in the finally block pops it again
        /// even when OpenModal throws, leaving the stack empty for the next first window.
        /// </summary>
        private KitDialogResult HandleFirst(IMainWindowParameters Actual)
        {
            Init(Actual);
            try
            {
                return Actual.OpenModal();
            }
            finally
            {
                Exit();
            }
        }

        /// <summary>
        /// Pushes the first window's proxy and subscribes its events; it does nothing once the
        /// stack holds any window, so only the bottom window is set up here.
        /// </summary>
        public void Init(IMainWindowParameters Actual)
        {
            if (m_MainWindows.Count != 0)
                return;

            var ActualProxy = new WindowParametersProxy(Actual, true);

            lock (m_MainWindows)
            {
                m_MainWindows.Push(ActualProxy);
            }
            // Die Verwaltung lebt, solange ihr erstes Fenster angemeldet ist: ohne Guard lief ihre Lease nach fünf Minuten ab
            // (Aufrufe verlängern sie nicht), der Dienst entstand mit leerem Stapel neu, und jedes weitere Fenster öffnete als
            // erstes, versetzt neben dem Hauptmenü statt darüber, bis seine Knöpfe aus dem Bildschirm rückten.
            LiveWith(ActualProxy);

            RegisterEvents(ActualProxy);
        }

        /// <summary>
        /// Pops and returns the bottom proxy and detaches its events. It throws unless exactly one
        /// window is on the stack, so every stacked window must be closed first. LiveWithout pairs
        /// with the LiveWith call in Init.
        /// </summary>
        public IWindowParameters Exit()
        {
            if (m_MainWindows.Count != 1)
                throw new Exception("MainWindowHandlingExit can only be performed once and before you end windowing! Init must have been called at start.");

            WindowParametersProxy ActualProxy;
            lock (m_MainWindows)
            {
                ActualProxy = (WindowParametersProxy)m_MainWindows.Pop();
            }
            LiveWithout(ActualProxy);

            UnRegisterEvents(ActualProxy);

            return ActualProxy;
        }

        #endregion

        /// <summary>
        /// Opacity at step i is (i/FadeInSteps)^FadeInShapePower; with 4 steps, for example, this
        /// gives about 0.001, 0.031, 0.237 and 1, a fade that starts slowly and speeds up.
        /// </summary>
        private const int FadeInSteps = 1;
        private const double FadeInShapePower = 5;
        private const int FadeInSleep = 0;



        /// <summary>
        /// Proxy stack whose bottom is the first window and whose top is the window currently in
        /// front; pushes and pops happen under a lock on the stack itself.
        /// </summary>
        private Stack<IWindowParameters> m_MainWindows;
    }

    #endregion
}
