/*
 * Declares the Win32 functions the library calls through P/Invoke, from user32, gdi32, kernel32
 * and winmm, split into SafeNativeMethods and UnsafeNativeMethods. It also declares the flag
 * values and sequential-layout structs they marshal, and the COM types for OLE drag and drop.
 * Callers fill the structs, pass them in and read them back; the declarations hold no state.
 * Struct field order and IDropTarget method order must match the native layouts exactly, because
 * marshalling and COM calls go by position.
 */
using System;
using System.Runtime.InteropServices;
using Sytato.Utility.Interop.Win32;
using ComIDataObject = System.Runtime.InteropServices.ComTypes.IDataObject;

namespace Sytato.Utility.Interop.Win32
{
	/// <summary>
	/// Flags of user32 SetWindowPos (SWP_*).
	/// </summary>
	[Flags]
	internal enum SetWindowPosFlags : uint
	{
		/// <summary>
		/// Combine the flags with |. Each one tells SetWindowPos to leave that aspect unchanged, so
		/// SWP_NOSIZE | SWP_NOZORDER (0x0005) moves the window without resizing or restacking it.
		/// </summary>
		SWP_NOSIZE = 0x0001,
		SWP_NOMOVE = 0x0002,
		SWP_NOZORDER = 0x0004,
		SWP_NOREDRAW = 0x0008,
		SWP_NOACTIVATE = 0x0010,
	}
}

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// The user32, gdi32 and winmm entry points this library calls (Windows only).
	/// </summary>
	internal static class SafeNativeMethods
	{
		/// <summary>
		/// Fills lpPoint with the cursor position in screen pixels; false means the call failed.
		/// </summary>
		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetCursorPos(out Win32.POINT lpPoint);

		[DllImport("user32.dll")]
		public static extern int GetDoubleClickTime();

		/// <summary>
		/// Returns a COLORREF laid out as 0x00BBGGRR, or CLR_INVALID (−1 as an int) for a point
		/// outside the clipping region.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern int GetPixel(IntPtr hdc, int nXPos, int nYPos);

		[DllImport("user32.dll")]
		public static extern IntPtr MonitorFromRect(ref Win32.RECT lprc, uint dwFlags);

		/// <summary>
		/// CharSet.Unicode binds GetMonitorInfoW. The caller must set cbSize to
		/// Marshal.SizeOf(MONITORINFOEX) first, and because the class is marked [In, Out], the
		/// filled fields come back in the same object.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetMonitorInfo(IntPtr hMonitor, [In, Out] Win32.MONITORINFOEX lpmi);
	}

	internal static class UnsafeNativeMethods
	{
		/// <summary>
		/// Called once for each top-level window of the thread; returning false stops the
		/// enumeration.
		/// </summary>
		public delegate bool EnumThreadWindowsCallback(IntPtr hwnd, IntPtr lParam);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool EnumThreadWindows(int dwThreadId, EnumThreadWindowsCallback lpfn, IntPtr lParam);

		[DllImport("kernel32.dll")]
		public static extern int GetCurrentThreadId();

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, SetWindowPosFlags uFlags);

		[DllImport("user32.dll")]
		public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		[DllImport("user32.dll")]
		public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

		/// <summary>
		/// A DC obtained here is handed back with ReleaseDC.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr GetWindowDC(IntPtr hWnd);

		[DllImport("gdi32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool DeleteObject(IntPtr hObject);

		[DllImport("user32.dll")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		/// <summary>
		/// WINDOWPLACEMENT.length must be set to the struct's size before calling this or
		/// SetWindowPlacement.
		/// </summary>
		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetWindowPlacement(IntPtr hWnd, out Win32.WINDOWPLACEMENT lpwndpl);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool SetWindowPlacement(IntPtr hWnd, ref Win32.WINDOWPLACEMENT lpwndpl);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool IsIconic(IntPtr hWnd);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool IsZoomed(IntPtr hWnd);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool MoveWindow(IntPtr hWnd, int x, int y, int nWidth, int nHeight, [MarshalAs(UnmanagedType.Bool)] bool bRepaint);

		/// <summary>
		/// SetLastError lets Marshal.GetLastWin32Error report why registration failed, for example
		/// a key combination that is already registered.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool RegisterHotKey(IntPtr hWnd, int id, GlobalHotKeyModifiers fsModifiers, System.Windows.Forms.Keys vk);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool UnregisterHotKey(IntPtr hWnd, int id);

		[DllImport("winmm.dll", EntryPoint = "PlaySoundW")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool PlaySound(byte[] pszSound, IntPtr hmod, uint fdwSound);

		/// <summary>
		/// Takes the sound as a pointer so that IntPtr.Zero can be passed, which stops the sound
		/// currently playing.
		/// </summary>
		[DllImport("winmm.dll", EntryPoint = "PlaySoundW")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool PlaySoundIntPtr(IntPtr pszSound, IntPtr hmod, uint fdwSound);
	}

	/// <summary>
	/// winmm PlaySound flags.
	/// </summary>
	internal static class NativeConstants
	{
		public const uint SND_ASYNC = 0x0001;
		public const uint SND_NODEFAULT = 0x0002;
		/// <summary>
		/// SND_MEMORY makes pszSound point at a whole WAV image in memory rather than at a name.
		/// </summary>
		public const uint SND_MEMORY = 0x0004;
	}

	internal static class Win32
	{
		[StructLayout(LayoutKind.Sequential)]
		public struct POINT
		{
			public int x;
			public int y;
		}

		/// <summary>
		/// Has the same layout as POINT; this is the POINTL that OLE passes to IDropTarget, in
		/// screen coordinates.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct PointL
		{
			public int x;
			public int y;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct WINDOWPLACEMENT
		{
			public int length;
			public int flags;
			public int showCmd;
			public POINT ptMinPosition;
			public POINT ptMaxPosition;
			public RECT rcNormalPosition;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public sealed class MONITORINFOEX
		{
			public int cbSize;
			public RECT rcMonitor;
			public RECT rcWork;
			public int dwFlags;
			/// <summary>
			/// The device name is inlined as a fixed 32-character buffer.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string szDevice;
		}

		/// <summary>
		/// OLE DROPEFFECT values.
		/// </summary>
		[Flags]
		public enum DragDropEffects
		{
			None = 0,
			Copy = 1,
			Move = 2,
			Link = 4,
		}

		/// <summary>
		/// The MK_* key and mouse-button state of an OLE drag.
		/// </summary>
		[Flags]
		public enum KeyStates
		{
			None = 0,
			LButton = 0x1,
			RButton = 0x2,
			Shift = 0x4,
			Control = 0x8,
			MButton = 0x10,
		}
	}

	/// <summary>
	/// The OLE drop-target interface.
	/// </summary>
	[ComImport, Guid("00000122-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IDropTarget
	{
		/// <summary>
		/// Keep these four methods in this order, which is the native vtable order. pdwEffect
		/// arrives holding the effects the source allows and is set to the effect the target will
		/// apply.
		/// </summary>
		void DragEnter([In] ComIDataObject pDataObj, [In] Win32.KeyStates grfKeyState, [In] Win32.PointL pt, [In, Out] ref Win32.DragDropEffects pdwEffect);
		void DragOver([In] Win32.KeyStates grfKeyState, [In] Win32.PointL pt, [In, Out] ref Win32.DragDropEffects pdwEffect);
		void DragLeave();
		void Drop([In] ComIDataObject pDataObj, [In] Win32.KeyStates grfKeyState, [In] Win32.PointL pt, [In, Out] ref Win32.DragDropEffects pdwEffect);
	}

	/// <summary>
	/// The Windows shell's "Print Pictures" wizard, which prints the image files dropped on it.
	/// </summary>
	[ComImport, Guid("60fd46de-f830-4894-a628-6fa81bc0190d")]
	internal class PrintPhotosDropTarget
	{
	}
}
