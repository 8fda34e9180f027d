/*
 * Describes a resource filter as an include rule set and an exclude rule set, each holding a
 * catalog query and sequences of ids and collections; Clone copies both sets, leaving a null set
 * null.
 */
using System.Collections.Generic;

namespace Sytato.DigitalLibrary
{
    public sealed class ResourceFilter
    {
        public ResourceFilterRules IncludeRules { get; set; }

        public ResourceFilterRules ExcludeRules { get; set; }

        public ResourceFilter Clone()
        {
            // Each set is copied by the extension Clone, which snapshots its sequences, so later
            // changes to this filter's collections do not reach the copy.
            return 
                new ResourceFilter
                {
                    IncludeRules = (this.IncludeRules == null) ? null : this.IncludeRules.Clone(),
                    ExcludeRules = (this.ExcludeRules == null) ? null : this.ExcludeRules.Clone()
                };
        }
    }

    public sealed class ResourceFilterRules
    {
        public string LibraryCatalogQuery { get; set; }

        public IEnumerable<string> UnavailableResourceIds { get; set; }

        public IEnumerable<long> RecordIds { get; set; }

        public IEnumerable<ResourceCollectionInfo> ResourceCollections { get; set; }
    }
}
