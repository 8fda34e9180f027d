namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// Where a search hit in a preview segment lies: in the surface text, in text not shown on the surface (such as a footnote), or nowhere.
	/// </summary>
	public enum PreviewSegmentHitLocation
	{
		None,
		Surface,
		NonSurface,
		/// <summary>The name 025 gives a hit shown in a popup, off the surface text.</summary>
		Popup = NonSurface,
	}
}
