using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A read part of a resource, as fractions of its tracked length in millionths (0 to 1000000);
	/// stored as JSON by <see cref="ReadingProgressManager"/>.
	/// </summary>
	public sealed class ReadingProgressRange
	{
		public int StartPosition { get; set; }

		public int EndPosition { get; set; }
	}

	/// <summary>
	/// How far the user has read a resource (display text: OurResources ReadingProgressStatus_{value}).
	/// </summary>
	[ObjectiveCVisible]
	public enum ReadingProgressStatus
	{
		New,
		Unread,
		Reading,
		Finished,
	}

	/// <summary>
	/// A progress the user sets by hand: the whole resource read, or none of it.
	/// </summary>
	public enum NewReadingProgressValue
	{
		Empty,
		Complete,
	}
}
