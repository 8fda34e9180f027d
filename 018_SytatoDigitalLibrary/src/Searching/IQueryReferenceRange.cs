/*
 * Produces a search-engine document position filter for a query reference range.
 */
using Sytato.SearchEngine;

namespace Sytato.DigitalLibrary.Searching
{
	public interface IQueryReferenceRange
	{
		IDocumentPositionFilter GetDocumentFilter();
	}
}
