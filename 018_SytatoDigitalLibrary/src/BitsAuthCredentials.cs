/*
 * Credentials handed to native code; both strings marshal as null-terminated UTF-16 pointers.
 */
using System.Runtime.InteropServices;

namespace Sytato.DigitalLibrary
{
	struct BitsAuthCredentials
	{
		public BitsAuthTarget Target;
		public BitsAuthScheme Scheme;

		[MarshalAs(UnmanagedType.LPWStr)] public string UserName;

		[MarshalAs(UnmanagedType.LPWStr)] public string Password;
	}
}
