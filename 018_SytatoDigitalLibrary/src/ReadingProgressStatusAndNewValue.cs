using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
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
