/*
 * Holds one place match: its key, and optionally the loaded place and matched text.
 */
namespace Sytato.DigitalLibrary.Resources.Places
{
	public sealed class PlaceQueryResult
	{
		public string PlaceId { get; internal set; }
		public Place Place { get; internal set; }
		public string MatchingText { get; internal set; }
	}
}
