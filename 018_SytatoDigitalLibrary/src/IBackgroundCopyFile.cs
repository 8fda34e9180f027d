/*
 * COM interface for one job file, giving its remote name, local name and progress; member order
 * fixes the vtable slots.
 */
using System.Runtime.InteropServices;

namespace Sytato.DigitalLibrary 
{
	[ComImport]
	[Guid("01B7BD23-FB88-4A77-8490-5891D3E4653A")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	interface IBackgroundCopyFile
	{
		[return: MarshalAs(UnmanagedType.LPWStr)]
		string GetRemoteName();

		[return: MarshalAs(UnmanagedType.LPWStr)]
		string GetLocalName();
		
		BitsFileProgress GetProgress();
	}
}
