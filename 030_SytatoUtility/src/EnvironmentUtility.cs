/*
 * Answers questions about the running system: whether it is Windows NT at or above a given
 * major.minor version, and how much physical memory it has. On Win32NT, memory comes from
 * GlobalMemoryStatusEx; elsewhere it comes from the MemTotal line of /proc/meminfo, and 0 is
 * returned when neither gives a value.
 */
using System;
using System.Runtime.InteropServices;

namespace Sytato.Utility
{
	/// <summary>
	/// Facts about the operating system.
	/// </summary>
	public static class EnvironmentUtility
	{
		public static bool IsWindowsVistaOrLater()
		{
			return IsWindowsVersionOrLater(6, 0);
		}

		public static bool IsWindows7OrLater()
		{
			return IsWindowsVersionOrLater(6, 1);
		}

		public static bool IsWindows8OrLater()
		{
			return IsWindowsVersionOrLater(6, 2);
		}

		/// <summary>
		/// Returns the physical memory in bytes (Windows: GlobalMemoryStatusEx; elsewhere /proc/meminfo), or 0 when
		/// unknown.
		/// </summary>
		public static long GetPhysicalMemorySize()
		{
			if (Environment.OSVersion.Platform == PlatformID.Win32NT)
			{
				// The native call needs dwLength set to the struct size before it fills in the
				// other fields.
				var status = new MEMORYSTATUSEX { dwLength = (uint) Marshal.SizeOf(typeof(MEMORYSTATUSEX)) };
				return GlobalMemoryStatusEx(ref status) ? (long) status.ullTotalPhys : 0;
			}

			try
			{
				// For "MemTotal:       16318412 kB", the 9-character prefix is dropped, the first
				// token 16318412 is parsed, and times 1024 that gives 16710053888 bytes.
				foreach (string line in System.IO.File.ReadAllLines("/proc/meminfo"))
				{
					// "MemTotal:       16318412 kB"
					if (line.StartsWith("MemTotal:", StringComparison.Ordinal))
						return long.Parse(line.Substring(9).Trim().Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture) * 1024;
				}
			}
			catch (System.IO.IOException)
			{
			}
			catch (UnauthorizedAccessException)
			{
			}
			return 0;
		}

		private static bool IsWindowsVersionOrLater(int nMajor, int nMinor)
		{
			OperatingSystem os = Environment.OSVersion;
			// Any non-NT platform gives false; version 6.1, for example, passes the 6.0 and 6.1
			// checks but not the 6.2 one.
			return os.Platform == PlatformID.Win32NT && os.Version >= new Version(nMajor, nMinor);
		}

		[StructLayout(LayoutKind.Sequential)]
		private struct MEMORYSTATUSEX
		{
			public uint dwLength;
			public uint dwMemoryLoad;
			public ulong ullTotalPhys;
			public ulong ullAvailPhys;
			public ulong ullTotalPageFile;
			public ulong ullAvailPageFile;
			public ulong ullTotalVirtual;
			public ulong ullAvailVirtual;
			public ulong ullAvailExtendedVirtual;
		}

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool GlobalMemoryStatusEx(ref MEMORYSTATUSEX lpBuffer);
	}
}
