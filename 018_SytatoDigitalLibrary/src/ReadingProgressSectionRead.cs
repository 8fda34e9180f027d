/*
 * Mutable pair of indexed start and end offsets for a read section.
 */
namespace Sytato.DigitalLibrary
{
	public sealed class ReadingProgressSectionRead
	{
		public int IndexedOffsetStart { get; set; }
		public int IndexedOffsetEnd { get; set; }
	}
}
