/*
 * Adds an extension that builds a ClippingsItemRevisionId from a ClippingsItemRevisionData's Id
 * and Revision, dropping every other field.
 */
namespace Lorvinix.Documents.Contracts.ClippingsDocs
{
    public static class ClippingsItemRevisionDataUtility
    {
        public static ClippingsItemRevisionId GetRevisionId(this ClippingsItemRevisionData data)
        {
            return new ClippingsItemRevisionId
            {
                Id = data.Id,
                Revision = data.Revision
            };
        }
    }
}
