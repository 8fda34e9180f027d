namespace Sytato.Utility.WikiParser
{
	/// <summary>
	/// The style of a segment of text; Normal is the default and adds no formatting.
	/// </summary>
	public enum SegmentStyle
	{
		Normal,
		Strong,
		Emphasis,
		Emphasized = Emphasis,
		Citation,
		Code,
		Variable,
		Superscript,
		Subscript,
	}
}
