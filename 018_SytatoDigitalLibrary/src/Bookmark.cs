using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// One of the numbered bookmarks (see <see cref="BookmarksManager"/>): a title and the command that
	/// goes back to the place, in a slot.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class Bookmark
	{
		public Bookmark(int nPositionIndex, string strTitle, ParametersDictionary paramsCommand, string strResourceId)
		{
			PositionIndex = nPositionIndex;
			Title = strTitle;
			Command = paramsCommand;
			ResourceId = strResourceId;
		}

		public int PositionIndex { get; }

		public string Title { get; }

		public ParametersDictionary Command { get; }

		public string ResourceId { get; }
	}
}
