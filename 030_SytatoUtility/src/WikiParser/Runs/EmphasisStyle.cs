/*
 * Inline emphasis kinds, with each one's wiki markup given beside it.
 */
namespace Sytato.Utility.WikiParser.Runs
{
	internal enum EmphasisStyle
	{
		None,
		Strong,     // '''
		Emphasis,   // ''
		Citation,   // {{
		Code,       // @@
	}
}
