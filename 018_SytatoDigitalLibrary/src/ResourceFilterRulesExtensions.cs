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
                // Each sequence is snapshotted into a read-only array. Later changes to the source
                // collections do not reach the copy, and the copy cannot be changed through its
                // sequences.
                return new ResourceFilterRules
                {
                    LibraryCatalogQuery = rulesSource.LibraryCatalogQuery,
                    UnavailableResourceIds = Array.AsReadOnly<String>(rulesSource.UnavailableResourceIds.ToArray()),
                    RecordIds = Array.AsReadOnly<Int64>(rulesSource.RecordIds.ToArray()),
                    ResourceCollections = Array.AsReadOnly<ResourceCollectionInfo>(rulesSource.ResourceCollections.ToArray())
                };
            }
            return null;
        }
    }
}
