/*
 * Declares the user32, gdi32, shell32 and dwmapi entry points, with enums and structs whose values
 * and field layouts must match the Win32 definitions they are passed as. A few wrappers hide
 * platform details: they choose the 32-bit or 64-bit window-long entry point by IntPtr.Size, fill
 * each cbSize field before the call, and turn HRESULT results into a bool or a nullable struct.
 * None of them throw on failure; failure shows up as false, null or zero.
 */
using System;
using System.Runtime.InteropServices;

namespace Sytato.Utility.Windows.Controls
{
	/// <summary>
	/// The user32, gdi32, shell32 and dwmapi entry points and constants CustomChromeWindow uses (Windows only).
	/// </summary>
	internal static class NativeMethods
	{
		/// <summary>
		/// Flags for SetWindowPos, combined with |; NOSIZE and NOMOVE make it ignore the size or
		/// position arguments.
		/// </summary>
		[Flags]
		public enum SWP : uint
		{
			NOSIZE = 0x0001,
			NOMOVE = 0x0002,
			NOZORDER = 0x0004,
			NOACTIVATE = 0x0010,
			DRAWFRAME = 0x0020,
			NOOWNERZORDER = 0x0200,
		}

		/// <summary>
		/// Message ids, compared with the message number a window procedure receives.
		/// </summary>
		public enum WM
		{
			MOVE = 0x0003,
			SIZE = 0x0005,
			SETTEXT = 0x000C,
			DISPLAYCHANGE = 0x007E,
			SETICON = 0x0080,
			NCCALCSIZE = 0x0083,
			NCHITTEST = 0x0084,
			NCACTIVATE = 0x0086,
			NCRBUTTONUP = 0x00A5,
			SYSCOMMAND = 0x0112,
			WINDOWPOSCHANGING = 0x0046,
			ENTERSIZEMOVE = 0x0231,
			EXITSIZEMOVE = 0x0232,
			DWMCOMPOSITIONCHANGED = 0x031E,
		}

		[Flags]
		public enum WS : uint
		{
			OVERLAPPED = 0x00000000,
			VISIBLE = 0x10000000,
		}

		/// <summary>
		/// Hit-test codes a WM_NCHITTEST handler returns to say which part of the window is under
		/// the cursor.
		/// </summary>
		public enum HT
		{
			NOWHERE = 0,
			CAPTION = 2,
			LEFT = 10,
			RIGHT = 11,
			TOP = 12,
			TOPLEFT = 13,
			TOPRIGHT = 14,
			BOTTOM = 15,
			BOTTOMLEFT = 16,
			BOTTOMRIGHT = 17,
		}

		/// <summary>
		/// System command ids, used as menu item ids in EnableMenuItem and as the wParam of
		/// WM_SYSCOMMAND.
		/// </summary>
		public enum SC
		{
			SIZE = 0xF000,
			MOVE = 0xF010,
			MINIMIZE = 0xF020,
			MAXIMIZE = 0xF030,
			RESTORE = 0xF120,
		}

		[Flags]
		public enum MF : uint
		{
			ENABLED = 0x0000,
			GRAYED = 0x0001,
			DISABLED = 0x0002,
		}

		[Flags]
		public enum TPM : uint
		{
			/// <summary>
			/// Makes TrackPopupMenuEx return the chosen command id, or zero, instead of posting it
			/// to the window.
			/// </summary>
			RETURNCMD = 0x0100,
		}

		public enum GWL
		{
			STYLE = -16,
		}

		public enum SM
		{
			CYBORDER = 6,
		}

		/// <summary>
		/// DEFAULTTONULL yields a zero handle when no monitor matches; DEFAULTTONEAREST always
		/// yields the closest monitor.
		/// </summary>
		public enum MONITOR : uint
		{
			DEFAULTTONULL = 0,
			DEFAULTTONEAREST = 2,
		}

		public enum ABE : uint
		{
			LEFT = 0,
			TOP = 1,
			RIGHT = 2,
			BOTTOM = 3,
		}

		public enum COMBINERGN
		{
			OR = 2,
		}

		/// <summary>
		/// Edges in pixels; right and bottom lie just outside the rectangle, so the width is right
		/// minus left.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct MARGINS
		{
			public int cxLeftWidth;
			public int cxRightWidth;
			public int cyTopHeight;
			public int cyBottomHeight;
		}

		/// <summary>
		/// cbSize must hold the struct's size before GetMonitorInfo is called; rcWork is the
		/// monitor area less task bars.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct MONITORINFO
		{
			public int cbSize;
			public RECT rcMonitor;
			public RECT rcWork;
			public uint dwFlags;
		}

		/// <summary>
		/// Pack = 1 and the field order must stay as they are, or DWM reads the fields at the wrong
		/// offsets.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct DWM_TIMING_INFO
		{
			public int cbSize;
			public UNSIGNED_RATIO rateRefresh;
			public ulong qpcRefreshPeriod;
			public UNSIGNED_RATIO rateCompose;
			public ulong qpcVBlank;
			public ulong cRefresh;
			public uint cDXRefresh;
			public ulong qpcCompose;
			public ulong cFrame;
			public uint cDXPresent;
			public ulong cRefreshFrame;
			public ulong cFrameSubmitted;
			public uint cDXPresentSubmitted;
			public ulong cFrameConfirmed;
			public uint cDXPresentConfirmed;
			public ulong cRefreshConfirmed;
			public uint cDXRefreshConfirmed;
			public ulong cFramesLate;
			public uint cFramesOutstanding;
			public ulong cFrameDisplayed;
			public ulong qpcFrameDisplayed;
			public ulong cRefreshFrameDisplayed;
			public ulong cFrameComplete;
			public ulong qpcFrameComplete;
			public ulong cFramePending;
			public ulong qpcFramePending;
			public ulong cFramesDisplayed;
			public ulong cFramesComplete;
			public ulong cFramesPending;
			public ulong cFramesAvailable;
			public ulong cFramesDropped;
			public ulong cFramesMissed;
			public ulong cRefreshNextDisplayed;
			public ulong cRefreshNextPresented;
			public ulong cRefreshesDisplayed;
			public ulong cRefreshesPresented;
			public ulong cRefreshStarted;
			public ulong cPixelsReceived;
			public ulong cPixelsDrawn;
			public ulong cBuffersEmpty;
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct UNSIGNED_RATIO
		{
			public uint uiNumerator;
			public uint uiDenominator;
		}

		[StructLayout(LayoutKind.Sequential)]
		private struct APPBARDATA
		{
			public int cbSize;
			public IntPtr hWnd;
			public uint uCallbackMessage;
			public uint uEdge;
			public RECT rc;
			public IntPtr lParam;
		}

		/// <summary>
		/// Gets whether desktop composition (glass) is on.
		/// </summary>
		public static bool IsCompositionEnabled
		{
			get
			{
				bool bEnabled;
				// A failing HRESULT (nonzero) counts as composition off, just like a false flag.
				return DwmIsCompositionEnabled(out bEnabled) == 0 && bEnabled;
			}
		}

		/// <summary>
		/// Returns the window's composition timing, or null when DWM cannot give it.
		/// </summary>
		public static DWM_TIMING_INFO? DwmGetCompositionTimingInfo(IntPtr hwnd)
		{
			var info = new DWM_TIMING_INFO { cbSize = Marshal.SizeOf(typeof(DWM_TIMING_INFO)) };
			// Any nonzero HRESULT becomes null, so callers never see a partly filled struct.
			return DwmGetCompositionTimingInfo(hwnd, ref info) == 0 ? info : default(DWM_TIMING_INFO?);
		}

		/// <summary>
		/// Removes and adds window styles; returns whether any of the removed styles were set.
		/// </summary>
		public static bool ModifyStyle(IntPtr hwnd, WS removeStyle, WS addStyle)
		{
			// Styles fit in 32 bits, so the upper half of a 64-bit value is dropped.
			uint dwStyle = (uint) GetWindowLongPtr(hwnd, GWL.STYLE).ToInt64();
			uint dwNewStyle = (dwStyle & ~(uint) removeStyle) | (uint) addStyle;
			// Writes nothing when the style would not change. For example, a style of VISIBLE with
			// VISIBLE removed becomes zero and is written, and the call returns true; removing a
			// style that is not set returns false.
			if (dwStyle == dwNewStyle)
				return false;
			SetWindowLongPtr(hwnd, GWL.STYLE, new IntPtr(dwNewStyle));
			return (dwStyle & (uint) removeStyle) != 0;
		}

		/// <summary>
		/// Returns whether an auto-hide task bar sits on that edge of the window's monitor.
		/// </summary>
		public static bool EdgeHasAutoHideTaskbar(ABE edge, IntPtr hwnd)
		{
			var data = new APPBARDATA { cbSize = Marshal.SizeOf(typeof(APPBARDATA)), uEdge = (uint) edge, hWnd = hwnd };
			// A nonzero result is the handle of the auto-hide bar found on that edge.
			return SHAppBarMessage(c_nAbmGetAutoHideBar, ref data) != IntPtr.Zero;
		}

		public static int GET_X_LPARAM(IntPtr lParam)
		{
			// The cast to short keeps the sign, so a point left of the primary monitor stays
			// negative: a low word of 0xFFF6 gives -10.
			return (short) (lParam.ToInt64() & 0xFFFF);
		}

		public static int GET_Y_LPARAM(IntPtr lParam)
		{
			return (short) ((lParam.ToInt64() >> 16) & 0xFFFF);
		}

		public static IntPtr GetWindowLongPtr(IntPtr hwnd, GWL nIndex)
		{
			// A 32-bit user32 exports only GetWindowLongW, so the pointer-sized entry point is
			// used only in a 64-bit process.
			return IntPtr.Size == 8 ? GetWindowLongPtr64(hwnd, nIndex) : new IntPtr(GetWindowLong32(hwnd, nIndex));
		}

		private static IntPtr SetWindowLongPtr(IntPtr hwnd, GWL nIndex, IntPtr dwNewLong)
		{
			// Same choice as in GetWindowLongPtr; in a 32-bit process the value is narrowed to
			// int.
			return IntPtr.Size == 8 ? SetWindowLongPtr64(hwnd, nIndex, dwNewLong) : new IntPtr(SetWindowLong32(hwnd, nIndex, dwNewLong.ToInt32()));
		}

		/// <summary>
		/// Once the call succeeds, the system owns the region, so the caller must not delete it.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int SetWindowRgn(IntPtr hWnd, IntPtr hRgn, [MarshalAs(UnmanagedType.Bool)] bool bRedraw);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool IsWindowVisible(IntPtr hWnd);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool IsZoomed(IntPtr hWnd);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool IsIconic(IntPtr hWnd);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, SWP uFlags);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

		/// <summary>
		/// CharSet.Unicode binds the W entry point, matching the Unicode window procedures WPF
		/// creates.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		public static extern IntPtr DefWindowProc(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		public static extern int GetSystemMetrics(SM nIndex);

		[DllImport("user32.dll")]
		public static extern IntPtr MonitorFromRect(ref RECT lprc, MONITOR dwFlags);

		[DllImport("user32.dll")]
		public static extern IntPtr MonitorFromWindow(IntPtr hwnd, MONITOR dwFlags);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetMonitorInfo(IntPtr hMonitor, ref MONITORINFO lpmi);

		/// <summary>
		/// With bRevert false, returns the window's own copy of the system menu, which
		/// EnableMenuItem can change.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr GetSystemMenu(IntPtr hWnd, [MarshalAs(UnmanagedType.Bool)] bool bRevert);

		[DllImport("user32.dll")]
		public static extern int EnableMenuItem(IntPtr hMenu, SC uIDEnableItem, MF uEnable);

		[DllImport("user32.dll")]
		public static extern uint TrackPopupMenuEx(IntPtr hmenu, TPM fuFlags, int x, int y, IntPtr hwnd, IntPtr lptpm);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool PostMessage(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// The region handles these return must be freed with DeleteObject unless they are handed
		/// to SetWindowRgn.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern IntPtr CreateRectRgn(int nLeftRect, int nTopRect, int nRightRect, int nBottomRect);

		[DllImport("gdi32.dll")]
		public static extern IntPtr CreateRoundRectRgn(int nLeftRect, int nTopRect, int nRightRect, int nBottomRect, int nWidthEllipse, int nHeightEllipse);

		/// <summary>
		/// hrgnDest must already be a region; OR stores the union of the two sources in it.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern int CombineRgn(IntPtr hrgnDest, IntPtr hrgnSrc1, IntPtr hrgnSrc2, COMBINERGN fnCombineMode);

		[DllImport("gdi32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool DeleteObject(IntPtr hObject);

		[DllImport("dwmapi.dll")]
		public static extern int DwmExtendFrameIntoClientArea(IntPtr hWnd, ref MARGINS pMarInset);

		/// <summary>
		/// Returns true when DWM handled the message, with the result to return in plResult.
		/// </summary>
		[DllImport("dwmapi.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool DwmDefWindowProc(IntPtr hwnd, WM msg, IntPtr wParam, IntPtr lParam, out IntPtr plResult);

		[DllImport("dwmapi.dll")]
		private static extern int DwmIsCompositionEnabled([MarshalAs(UnmanagedType.Bool)] out bool pfEnabled);

		[DllImport("dwmapi.dll", EntryPoint = "DwmGetCompositionTimingInfo")]
		private static extern int DwmGetCompositionTimingInfo(IntPtr hwnd, ref DWM_TIMING_INFO pTimingInfo);

		[DllImport("user32.dll", EntryPoint = "GetWindowLongPtrW")]
		private static extern IntPtr GetWindowLongPtr64(IntPtr hWnd, GWL nIndex);

		[DllImport("user32.dll", EntryPoint = "GetWindowLongW")]
		private static extern int GetWindowLong32(IntPtr hWnd, GWL nIndex);

		[DllImport("user32.dll", EntryPoint = "SetWindowLongPtrW")]
		private static extern IntPtr SetWindowLongPtr64(IntPtr hWnd, GWL nIndex, IntPtr dwNewLong);

		[DllImport("user32.dll", EntryPoint = "SetWindowLongW")]
		private static extern int SetWindowLong32(IntPtr hWnd, GWL nIndex, int dwNewLong);

		[DllImport("shell32.dll")]
		private static extern IntPtr SHAppBarMessage(uint dwMessage, ref APPBARDATA pData);

		/// <summary>
		/// The ABM_GETAUTOHIDEBAR message, sent to SHAppBarMessage.
		/// </summary>
		const uint c_nAbmGetAutoHideBar = 0x00000007;
	}
}
