namespace Sytato.SearchEngine
{
	/// <summary>
	/// Exposed to Objective-C, so member values must stay stable for callers there.
	/// </summary>
	[Sytato.Utility.ObjectiveCVisible]
	public enum TextMatch
	{
		Simple = 0,
		Stem,
		Exact,
		Regex,
		Prefix,
		Wildcard,
		Stemmed = Stem
	}
}
