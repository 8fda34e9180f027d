using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Sytato.Utility
{
	/// <summary>
	/// Native entry points (kernel32 on Windows, libc elsewhere). The kernel32 ones are not available under Mono on
	/// Linux: calling them throws <see cref="DllNotFoundException"/> or <see cref="EntryPointNotFoundException"/>.
	/// </summary>
	internal static class NativeMethods
	{
		[DllImport("libc", SetLastError = true)]
		public static extern int uname(IntPtr buf);

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern uint SetThreadExecutionState(uint esFlags);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern SafeFileHandle CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes,
			uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool UnmapViewOfFile(IntPtr lpBaseAddress);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool SetThreadPriority(IntPtr hThread, int nPriority);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern SafeActCtxHandle CreateActCtx(ref Win32.ACTCTX actctx);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool ActivateActCtx(SafeActCtxHandle hActCtx, out UIntPtr lpCookie);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool DeactivateActCtx(int dwFlags, UIntPtr ulCookie);

		[DllImport("kernel32.dll")]
		public static extern void ReleaseActCtx(IntPtr hActCtx);
	}

	/// <summary>
	/// Native entry points that are safe for any caller (kernel32; Windows only).
	/// </summary>
	internal static class SafeNativeMethods
	{
		[DllImport("kernel32.dll")]
		public static extern int GetUserGeoID(SYSGEOCLASS geoClass);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern int GetGeoInfo(int location, SYSGEOTYPE geoType, System.Text.StringBuilder lpGeoData, int cchData, int langId);

		[DllImport("kernel32.dll")]
		public static extern IntPtr GetCurrentThread();
	}

	/// <summary>
	/// Native entry points that need care from their callers (kernel32; Windows only).
	/// </summary>
	internal static class UnsafeNativeMethods
	{
		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool CloseHandle(IntPtr hObject);
	}

	/// <summary>
	/// Win32 structures and constants.
	/// </summary>
	internal static class Win32
	{
		public const int ACTCTX_FLAG_RESOURCE_NAME_VALID = 0x008;
		public const int CREATEPROCESS_MANIFEST_RESOURCE_ID = 1;

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct ACTCTX
		{
			public int cbSize;
			public int dwFlags;
			public string lpSource;
			public ushort wProcessorArchitecture;
			public ushort wLangId;
			public string lpAssemblyDirectory;
			public IntPtr lpResourceName;
			public string lpApplicationName;
			public IntPtr hModule;
		}
	}

	/// <summary>
	/// The classes of geographical location of GetUserGeoID.
	/// </summary>
	internal enum SYSGEOCLASS
	{
		GEOCLASS_NATION = 16,
		GEOCLASS_REGION = 14,
	}

	/// <summary>
	/// The kinds of geographical information of GetGeoInfo.
	/// </summary>
	internal enum SYSGEOTYPE
	{
		GEO_NATION = 0x0001,
		GEO_LATITUDE = 0x0002,
		GEO_LONGITUDE = 0x0003,
		GEO_ISO2 = 0x0004,
		GEO_ISO3 = 0x0005,
		GEO_RFC1766 = 0x0006,
		GEO_LCID = 0x0007,
		GEO_FRIENDLYNAME = 0x0008,
		GEO_OFFICIALNAME = 0x0009,
	}

	/// <summary>
	/// Owns an activation context handle; release calls ReleaseActCtx.
	/// </summary>
	internal sealed class SafeActCtxHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		public SafeActCtxHandle() : base(true)
		{
		}

		protected override bool ReleaseHandle()
		{
			NativeMethods.ReleaseActCtx(handle);
			return true;
		}
	}
}
