using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Times in native FILETIME form.
	/// </summary>
	struct BitsJobTimes
	{
		public FILETIME CreationTime;
		public FILETIME ModificationTime;
		public FILETIME TransferCompletionTime;
	}
}
