/*
 * Defines the window abstraction that kit services work with. IWindowParameters carries Form-style
 * geometry, state and text, plus string-keyed notifications and a set of callback events.
 * IMainWindowParameters adds a link to a previous window and modal dialog handling. The proxy
 * variant adds buffers for storing and restoring size and bounds. IMainWindowHandlingInit receives
 * a main window through Init and hands a window back from Exit, while IMainWindowHandling opens a
 * main window modally and returns a KitDialogResult.
 */
using System;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.GUIBase;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Shared;

using System.Runtime.Remoting;
using System.Drawing;


namespace IxvoTia.OfficeKit.GUIBase
{



    public interface IMainWindowHandling:IKitServiceService
    {
        KitDialogResult OpenModal(IMainWindowParameters kitMainWindow);
    }

    public interface IMainWindowHandlingInit:IKitServiceService
    {
        void Init(IMainWindowParameters MainMenu);
        IWindowParameters Exit();
    }

    /// <summary>
    /// Handlers receive the callback source and the affected window as separate arguments.
    /// </summary>
    public delegate void MainWindowCallback(IWindowParametersCallback sender, IWindowParameters window);

    public interface IWindowNotify
    {
        bool NotifyWindow(string MessageId);
        /// <summary>
        /// This overload lets a message carry arguments. Both overloads return a bool whose meaning
        /// is left to the implementer.
        /// </summary>
        bool NotifyWindow(string MessageId, params object[] Params);


    }

    /// <summary>
    /// Including IWin32Window lets the window be passed wherever WinForms expects an owner window.
    /// Including IDisposable means holders must dispose it.
    /// </summary>
    public interface IWindowParameters : IWindowParametersCallback, IWindowNotify,IPluginEqualityHandling,IWin32Window, ISuppressUnFocusRendering, IDisposable
    {

        bool Visible { get; set; }
        int Top { get; set; }
        int Left { get; set; }
        int Width { get; set; }

        int Height { get; set; }
       

        Point Location { get; set; }
        Size Size { get; set; }
        Rectangle Bounds { get; set; }
     
        Rectangle MaximizedBounds { get; set; }
        FormWindowState WindowState { get; set; }
        string Text { get; set; }
        FormStartPosition StartPosition { get; set; }

        IntPtr Handle { get; }



        double Opacity { get; set; }

        Rectangle WorkingArea { get; }

        string DisplayDevice { get; }

        /// <summary>
        /// As with Control, SuspendLayout and ResumeLayout are called as a pair around a batch of
        /// geometry changes.
        /// </summary>
        void SuspendLayout();
        void ResumeLayout();
        void BringToFront();
        void SendToBack();
        bool Focus();
        void Activate();

    }

    public interface IMainWindowParameters : IWindowParameters,IModalDialogUIHandling
    {
        IWindowParameters PreviousWindow { get; set; }

    }

    /// <summary>
    /// Size and bounds each get store, restore and empty operations. Working area can only be
    /// stored, because WorkingArea itself is read-only.
    /// </summary>
    public interface IWindowParametersProxy:IWindowParameters
    {
        void RestoreSize();
        void StoreSize();
        void EmptySizeBuffer();
        Size StoredSize { get; }

        void RestoreBounds();
        void StoreBounds();
        void EmptyBoundsBuffer();
        Rectangle StoredBounds { get; }

        void StoreWorkingArea();
        Rectangle StoredWorkingArea { get; }

    }
    /// <summary>
    /// Every event shares the MainWindowCallback signature, so one handler method can subscribe to
    /// any of them.
    /// </summary>
    public interface IWindowParametersCallback
    {
        event MainWindowCallback AfterShown;

        event MainWindowCallback BeforeClosing;

        event MainWindowCallback SizeChange;

        event MainWindowCallback LocationChange;

        event MainWindowCallback VisibleChange;

        event MainWindowCallback MaximizingView;
        event MainWindowCallback MinimizingView;
        event MainWindowCallback NormalizingView;
    }


    /// <summary>
    /// Four dock sides. Unlike the WinForms DockStyle, it has no Fill or None value.
    /// </summary>
    public enum KitDockStyle
    {
        Right,
        Left, 
        Top, 
        Bottom,
    }
}
