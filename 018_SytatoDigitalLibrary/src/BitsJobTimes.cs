/*
 * Three job timestamps, each a Win32 FILETIME of two 32-bit halves.
 */
using System.Runtime.InteropServices.ComTypes;

namespace Sytato.DigitalLibrary
{
	struct BitsJobTimes
	{
		public FILETIME CreationTime;
		public FILETIME ModificationTime;
		public FILETIME TransferCompletionTime;
	}
}
