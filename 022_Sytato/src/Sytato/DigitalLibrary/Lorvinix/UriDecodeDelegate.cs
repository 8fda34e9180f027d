/*
 * Declares a string-to-string callback whose argument and result cross to unmanaged code as
 * wide-character string pointers.
 */
using System.Runtime.InteropServices;

namespace Sytato.DigitalLibrary.Lorvinix
{
	/// <summary>
	/// The result is marshalled as LPWStr, matching the parameter's encoding.
	/// </summary>
	[ return: MarshalAs( UnmanagedType.LPWStr ) ]
	public delegate string UriDecodeDelegate( [ MarshalAs( UnmanagedType.LPWStr ) ]string encodedUri );
}
