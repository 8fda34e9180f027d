/*
 * Keeps the Bible search index limited to available Bibles and morph resources that are not
 * private personal books. The base is given the index folder, the name "BibleIndex" and the Bible
 * search processor. The overrides supply the inclusion test and the removal, through the given
 * connector, of resources with the "pbb:private" trait.
 */
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Data;


namespace Sytato.DigitalLibrary
{
    public class BibleIndex : LibraryIndex
    {
        public BibleIndex(string strLibraryIndexFolder)
            : base(strLibraryIndexFolder, "BibleIndex", SearchProcessors.Bible)
        {
        }

        protected override void RemovePersonalBiblesFromBibleIndex(LibraryCatalog libraryCatalog, Sytato.Utility.Data.IConnector conn)
        {
            // find personal bibles in the BibleIndex
            var personalBibleResourceIds = libraryCatalog
                .GetResourcesHavingTrait("pbb:private", new ResourceFieldSet(ResourceField.ResourceId))
                .Select(i => i.ResourceId)
                .ToReadOnlyCollection();

            // remove them
            RemoveResourcesFromIndex(conn, personalBibleResourceIds);
        }

        protected override bool IncludeResource(string resourceId, LibraryCatalog libraryCatalog, ReverseInterlinearManager reverseInterlinearManager)
        {
            // All three checks must pass, left to right: an unavailable resource fails at once,
            // and an available Bible or morph resource still fails if it is a private personal
            // book.
            if (LibraryCatalogUtility.IsResourceAvailable(libraryCatalog, resourceId)
                && (LibraryCatalogUtility.IsBible(libraryCatalog, resourceId) || LibraryCatalogUtility.IsMorphResource(libraryCatalog, resourceId, reverseInterlinearManager))
                && !LibraryCatalogUtility.IsPrivatePersonalBook(libraryCatalog, resourceId))
            {
                return true;
            }

            return false;
        }
    }
}
