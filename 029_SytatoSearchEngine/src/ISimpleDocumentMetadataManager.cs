/*
 * Gives the document count and, for each internal document id, its offset range and external id.
 */
namespace Sytato.SearchEngine
{
	public interface ISimpleDocumentMetadataManager
	{
		int DocumentCount { get; }
		void GetMinimumMaximumDocumentOffset(int nDocumentId, out int nMinimumOffset, out int nMaximumOffset);
		string GetExternalDocumentId(int nDocumentId);
	}
}
