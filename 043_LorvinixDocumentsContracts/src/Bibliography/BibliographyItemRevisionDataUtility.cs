/*
 * Extension that pairs a bibliography revision's Id and Revision into an ItemRevisionId, giving
 * the same result as GetItemRevisionId.
 */
using Lorvinix.Documents.Contracts.ItemRevisions;


namespace Lorvinix.Documents.Contracts.Bibliography
{
    public static class BibliographyItemRevisionDataUtility
    {
        public static ItemRevisionId GetRevisionId(this BibliographyItemRevisionData data)
        {
            return new ItemRevisionId { Id = data.Id, Revision = data.Revision };
        }
    }
}
