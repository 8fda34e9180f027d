/*
 * Keeps the personal book index limited to private personal books. The inclusion test admits only
 * those. The cleanup reads every ResourceId in the IndexedResources table and removes each one the
 * catalog does not list with the "pbb:private" trait.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Data;
using Sytato.Utility.Data;


namespace Sytato.DigitalLibrary
{
    public class PersonalBookIndex : LibraryIndex
    {
        public PersonalBookIndex(string strLibraryIndexFolder)
            : base(strLibraryIndexFolder, "PersonalBookIndex", SearchProcessors.PersonalBooks)
        {
        }

        protected override void RemoveLorvinixResourcesFromPersonalBookIndex(LibraryCatalog libraryCatalog, Sytato.Utility.Data.IConnector conn)
        {
            var resourceIds = default(ReadOnlyCollection<string>);
            // All IDs are read and the reader is disposed before any removal runs on the same
            // connection.
            using (var reader = conn.ExecuteReader("select ResourceId from IndexedResources"))
            {
                resourceIds = reader.ReadToEnd(r => r.GetValue<string>(0));
            }

            var allPersonalBookResourceIds = libraryCatalog
                .GetResourcesHavingTrait("pbb:private", new ResourceFieldSet(ResourceField.ResourceId))
                .Select(i => i.ResourceId);

            // This set difference is evaluated only when the removal enumerates it. For example,
            // if A, B and C are indexed and A and C are private, only B is removed.
            var resourcesToRemove = resourceIds.Except(allPersonalBookResourceIds);

            RemoveResourcesFromIndex(conn, resourcesToRemove);
        }

        protected override bool IncludeResource(string resourceId, LibraryCatalog libraryCatalog, ReverseInterlinearManager reverseInterlinearManager)
        {
            return LibraryCatalogUtility.IsPrivatePersonalBook(libraryCatalog, resourceId);
        }
    }
}
