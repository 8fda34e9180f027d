namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// The kind of a segment of a search result preview.
	/// </summary>
	public enum PreviewSegmentType
	{
		Context,
		Hit,
		Ellipsis,
		/// <summary>The name 025 gives the context kind.</summary>
		Segment = Context,
		// The important words' name: the segment of the hit, which locates the verse it is in.
		Preview = Hit,
	}
}
