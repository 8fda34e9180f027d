/*
 * Binds the generic item revision service client to BibliographyItemRevisionData, so its get and
 * create calls carry bibliography item revisions.
 */
using Lorvinix.Documents.Contracts.ItemRevisions;
using Sytato.Utility.Json.Web;

namespace Lorvinix.Documents.Contracts.Bibliography
{
    public class BibliographyItemRevisionsClient : ItemRevisionServiceClient<BibliographyItemRevisionData>
    {
        public BibliographyItemRevisionsClient(System.Uri baseUri, JsonWebServiceClientSettings clientSettings)
            : base(baseUri, clientSettings)
        { }
    }
    
}
