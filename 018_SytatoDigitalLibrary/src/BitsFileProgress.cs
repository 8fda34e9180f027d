/*
 * Per-file progress from IBackgroundCopyFile.GetProgress; Completed marshals as four-byte BOOL.
 */
using System.Runtime.InteropServices;

namespace Sytato.DigitalLibrary
{
	struct BitsFileProgress
	{
		public ulong BytesTotal;
		public ulong BytesTransferred;

		[MarshalAs(UnmanagedType.Bool)] public bool Completed;
	}
}
