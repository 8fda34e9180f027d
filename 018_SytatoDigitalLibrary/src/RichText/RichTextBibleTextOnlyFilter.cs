/*
 * Keeps only text outside fields named "bible".
 */
namespace Sytato.DigitalLibrary.RichText
{
	using Sytato.Utility;

	public sealed class RichTextBibleTextOnlyFilter : RichTextFieldTextOnlyFilterBase
	{
		public RichTextBibleTextOnlyFilter()
			: base(EnumerableUtility.Enumerate("bible"))
		{
		}
	}
}
