namespace Sytato.SearchEngine
{
	/// <summary>
	/// Matcher that ignores criteria and accepts results in any character offset.
	/// </summary>
	internal sealed class AcceptAnythingMarkupMatcher : MarkupMatcher
	{
		/// <summary>
		/// Every hit position is accepted, whatever document, offset or length is passed.
		/// </summary>
		public override bool IsValidHitPosition(int nDocumentId, int nOffset, int nLength)
		{
			return true;
		}
	}
}
