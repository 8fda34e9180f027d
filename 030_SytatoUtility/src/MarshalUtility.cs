using System;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;

namespace Sytato.Utility
{
	/// <summary>
	/// Reads strings that native code allocated, then frees them and zeroes the pointer.
	/// </summary>
	public static class MarshalUtility
	{
		/// <summary>
		/// Reads and frees a BSTR (Windows COM string).
		/// </summary>
		public static string ExtractBstr(ref IntPtr ptr)
		{
			if (ptr == IntPtr.Zero)
				return null;
			string result = Marshal.PtrToStringBSTR(ptr);
			Marshal.FreeBSTR(ptr);
			ptr = IntPtr.Zero;
			return result;
		}

		/// <summary>
		/// Reads and frees a zero-terminated UTF-16 string allocated with CoTaskMemAlloc.
		/// </summary>
		public static string ExtractUtf16(ref IntPtr ptr)
		{
			if (ptr == IntPtr.Zero)
				return null;
			string result = Marshal.PtrToStringUni(ptr);
			Marshal.FreeCoTaskMem(ptr);
			ptr = IntPtr.Zero;
			return result;
		}

		/// <summary>
		/// Reads and frees an array of <paramref name="count"/> native strings (as from <see cref="ExtractNativeString"/>)
		/// allocated with CoTaskMemAlloc.
		/// </summary>
		public static ReadOnlyCollection<string> ExtractNativeStringArray(int count, ref IntPtr ptrArray)
		{
			if (ptrArray == IntPtr.Zero)
				return new ReadOnlyCollection<string>(new string[0]);

			string[] result = new string[count];
			for (int i = 0; i < count; i++)
			{
				IntPtr ptr = Marshal.ReadIntPtr(ptrArray, i * IntPtr.Size);
				result[i] = ExtractNativeString(ref ptr);
			}
			Marshal.FreeCoTaskMem(ptrArray);
			ptrArray = IntPtr.Zero;
			return new ReadOnlyCollection<string>(result);
		}

		/// <summary>
		/// Reads and frees a string in the platform's native form (a BSTR on Windows).
		/// </summary>
		public static string ExtractNativeString(ref IntPtr ptr)
		{
			return Platform.PlatformServicesFactory.Create().ExtractNativeString(ref ptr);
		}
	}
}
