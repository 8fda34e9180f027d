/*
 * Byte and file counters for a whole job.
 */
namespace Sytato.DigitalLibrary
{
	struct BitsJobProgress
	{
		/// <summary>
		/// All bits set, the largest possible ulong.
		/// </summary>
		public const ulong UnknownFileSize = 0xFFFFFFFFFFFFFFFF;

		public ulong BytesTotal;
		public ulong BytesTransferred;

		public uint FilesTotal;
		public uint FilesTransferred;
	}
}
