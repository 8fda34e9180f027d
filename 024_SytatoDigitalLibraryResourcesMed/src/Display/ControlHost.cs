using System;
using System.Runtime.InteropServices;

namespace Sytato.DigitalLibrary.Resources.Media.Display
{
    /// <summary>
    /// Hosts a plain Win32 "static" child window inside WPF so native code can render into it
    /// through WindowIntPtr.
    /// </summary>
    public class ControlHost : System.Windows.Interop.HwndHost
    {

        // Summary:
        //     The style is a child window.
        internal const int WS_CHILD = 0x40000000;

        //
        // Summary:
        //     The window is initially visible.
        internal const int WS_VISIBLE = 0x10000000;

        //
        // Summary:
        //     Hosted HWND's child window ID, passed to CreateWindowEx().
        internal const int HOST_ID = 0x00000002;

        /// <summary>
        /// Fixed at construction; the window is always created at this size.
        /// </summary>
        readonly int m_hostHeight;
        readonly int m_hostWidth;

        /// <summary>
        ///  Constructs a new instance of the ControlHost class.
        /// </summary>
        /// <param name="height">
        ///  The height of the host window.
        /// </param>
        /// <param name="width">
        ///  The width of the host window.
        /// </param>
        /// <remarks>
        ///  The height and width of the host window is constant once it's built.
        /// </remarks>
        public ControlHost(int height, int width)
        {
            // The constructor takes height before width, but CreateWindowEx takes width before
            // height.
            m_hostHeight = height;
            m_hostWidth = width;
        }

        /// <param name="hwnd">
        ///  A handle to the window whose window procedure receives the message.
        /// </param>
        /// <param name="msg">
        ///  The message identifier.
        /// </param>
        /// <param name="lParam">
        ///  A pointer to a structure for event data.
        /// </param>
        /// <returns>
        ///  Always <see cref="System.IntPtr.Zero"/>.
        /// </returns>
        protected override IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // The handled flag is left false, so no message is marked as consumed here.
            return IntPtr.Zero;
        }

        /// <summary>
        /// Raised from BuildWindowCore after the handle is stored, so handlers can already read
        /// WindowIntPtr.
        /// </summary>
        public event EventHandler WindowBuilt;

        IntPtr m_hwndHost;

        /// <summary>
        /// IntPtr.Zero until BuildWindowCore has run.
        /// </summary>
        public IntPtr WindowIntPtr { get { return this.m_hwndHost; } }

        /// <summary>
        ///  Creates the hosted child window.
        /// </summary>
        /// <param name="hwndParent">
        ///  The parent of the window to build.
        /// </param>
        protected override System.Runtime.InteropServices.HandleRef BuildWindowCore(System.Runtime.InteropServices.HandleRef hwndParent)
        {
            // Initialize the hosted Window HWND.
            this.m_hwndHost = IntPtr.Zero;

            // Create the window and save the returned handle.
            m_hwndHost = CreateWindowEx(
                                        0,				// dwExStyle
                                        "static",	    // lpszClassName
                                        "",             // lpszWindowName
                                        WS_CHILD,	    // style
                                        0,				// x
                                        0,				// y
                                        m_hostWidth,	// width
                                        m_hostHeight,	// height
                                        hwndParent.Handle,	// hwndParent, HWND of the parent window.
                                        (IntPtr)HOST_ID,	// hMenu
                                        IntPtr.Zero,		// hInst
                                        0					// pvParam
			);

            // notify the client that their window has been built
            if (WindowBuilt != null)
                WindowBuilt(this, new EventArgs());

            // HandleRef ties the handle to this host so the host isn't collected while the handle
            // is being passed to native code.
            return new HandleRef(this, m_hwndHost);
        }

        /// <summary>
        ///  Destroys the hosted Win32 window.
        /// </summary>
        /// <param name="hwnd">
        ///  The HWND of the hosted Win32 window.
        /// </param>
        protected override void DestroyWindowCore(HandleRef hwnd)
        {	
            // WPF passes the handle that BuildWindowCore returned.
            DestroyWindow(hwnd.Handle);
            return;
        }

        /// <summary>
        /// Returns IntPtr.Zero if the window can't be created.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        internal static extern IntPtr CreateWindowEx(int dwExStyle,
                                                     [MarshalAs(UnmanagedType.LPWStr)]
                                                     string lpszClassName,
                                                     [MarshalAs(UnmanagedType.LPWStr)]
                                                     string lpszWindowName,
                                                     [MarshalAs(UnmanagedType.I4)]
                                                     int style,
                                                     int x, int y,
                                                     int width, int height,
                                                     IntPtr hwndParent,
                                                     IntPtr hMenu,
                                                     IntPtr hInst,
                                                     [MarshalAs(UnmanagedType.AsAny)]
                                                     object pvParam);

        /// <summary>
        /// Returns false if the window can't be destroyed.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        internal static extern bool DestroyWindow(IntPtr hwnd);
    }
}
