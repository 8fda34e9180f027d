/*
 * Decides once, at type initialization, whether the process runs on macOS. A MacOSX platform ID
 * answers directly, and the Unix-like IDs fall back to asking uname for the system name.
 */
using System;
using System.Runtime.InteropServices;

namespace Sytato.Utility
{
	internal static class NativeUtility
	{
		private static bool IsPlatformMacOS()
		{
			switch (Environment.OSVersion.Platform)
			{
				case PlatformID.MacOSX:
				case PlatformID.Unix:
				case (PlatformID)128:
					return Environment.OSVersion.Platform == PlatformID.MacOSX || string.Compare(GetSysName(), "darwin", StringComparison.OrdinalIgnoreCase) == 0;
			}

			return false;
		}

		private static string GetSysName()
		{
			string result = null;
			// If uname fails, the name stays null, and null never compares equal to darwin.
			IntPtr buf = Marshal.AllocCoTaskMem(1542);
			if (NativeMethods.uname(buf) == 0)
			{
				result = Marshal.PtrToStringAnsi(buf);
			}
			Marshal.FreeCoTaskMem(buf);
			return result;
		}

		public static readonly bool IsMacOS = IsPlatformMacOS();
	}
}
