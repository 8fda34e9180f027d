/*
 * Byte counters for a job's reply, as two unsigned 64-bit values.
 */
namespace Sytato.DigitalLibrary
{
	struct BitsJobReplyProgress
	{
		public ulong BytesTotal;
		public ulong BytesTransferred;
	}
}
