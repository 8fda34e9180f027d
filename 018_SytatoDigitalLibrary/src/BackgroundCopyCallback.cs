/*
 * Declares two COM interfaces, each bound by its GUID: a callback the native side invokes when a
 * copy job transfers, fails or is modified, and an error object describing a failure. Both derive
 * only from IUnknown, so member order fixes the vtable slots.
 */
using System.Runtime.InteropServices;

namespace Sytato.DigitalLibrary
{
	[ComImport]
	[Guid("97EA99C7-0186-4AD4-8DF9-C5B4E0ED6B22")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	interface IBackgroundCopyCallback
	{
		void JobTransferred([MarshalAs(UnmanagedType.Interface)] IBackgroundCopyJob pJob);

		void JobError(
			[MarshalAs(UnmanagedType.Interface)] IBackgroundCopyJob pJob,
			[MarshalAs(UnmanagedType.Interface)] IBackgroundCopyError pError);

		void JobModification(
			[MarshalAs(UnmanagedType.Interface)] IBackgroundCopyJob pJob,
			uint dwReserved);
	}

	[ComImport]
	[Guid("19C613A0-FCB8-4F28-81AE-897C3D078F81")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	interface IBackgroundCopyError
	{
		/// <summary>
		/// None of these members uses PreserveSig, so a failing HRESULT is thrown as a COMException
		/// and each declared return is the native out value.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Error)]
		int GetError(out BitsErrorContext pContext);

		[return: MarshalAs(UnmanagedType.Interface)]
		IBackgroundCopyFile GetFile();

		[return: MarshalAs(UnmanagedType.LPWStr)]
		string GetErrorDescription(uint LanguageId);
		
		[return: MarshalAs(UnmanagedType.LPWStr)]
		string GetErrorContextDescription(uint LanguageId);
		
		[return: MarshalAs(UnmanagedType.LPWStr)]
		string GetProtocol();
	}
}
