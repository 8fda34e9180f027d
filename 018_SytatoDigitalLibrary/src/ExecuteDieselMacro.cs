/*
 * Native callback taking a UTF-16 name, a count and a raw pointer, and returning a BSTR.
 */
using System;
using System.Runtime.InteropServices;

namespace Sytato.DigitalLibrary
{
	[return: MarshalAs(UnmanagedType.BStr)]
	delegate string ExecuteDieselMacro([MarshalAs(UnmanagedType.LPWStr)] string strName, int nParameters, IntPtr pParameters);
}
