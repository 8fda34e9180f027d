using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// A search that returns one page of hits grouped by resource.
	/// </summary>
	public interface IHitsByResourceSearcher
	{
		HitsByResourceResults GetResults(IWorkState state, int startIndex, int resultCount, out SearchResultSummary summary);
	}
}
