using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// A search that returns one page of section previews grouped by resource.
	/// </summary>
	public interface IDocumentSectionsByResourceSearcher
	{
		DocumentSectionsByResourceResults GetResults(IWorkState state, int startIndex, int resultCount, out SearchResultSummary summary);
	}
}
