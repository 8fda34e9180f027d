using System;
using System.Collections.Generic;
using System.Linq;

namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// Lets a rule set be copied without changing ResourceFilterRules itself.
    /// </summary>
    public static class ResourceFilterRulesExtensions
    {
        public static ResourceFilterRules Clone(this ResourceFilterRules rulesSource)
        {
            // A null source gives null, so callers need no separate check.
            if (rulesSource != null)
            {
                // Each sequence that is set is snapshotted into a read-only array; an unset one stays null. Later changes to the source
                // collections do not reach the copy, and the copy cannot be changed through its
                // sequences.
                return new ResourceFilterRules
                {
                    LibraryCatalogQuery = rulesSource.LibraryCatalogQuery,
                    UnavailableResourceIds = rulesSource.UnavailableResourceIds == null ? null : Array.AsReadOnly<String>(rulesSource.UnavailableResourceIds.ToArray()),
                    RecordIds = rulesSource.RecordIds == null ? null : Array.AsReadOnly<Int64>(rulesSource.RecordIds.ToArray()),
                    ResourceCollections = rulesSource.ResourceCollections == null ? null : Array.AsReadOnly<ResourceCollectionInfo>(rulesSource.ResourceCollections.ToArray())
                };
            }
            return null;
        }
    }
}
