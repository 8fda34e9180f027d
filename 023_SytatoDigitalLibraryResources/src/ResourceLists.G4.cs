using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources.Excerpts;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources
{
    public sealed partial class ResourceLists
    {
        /// <summary>
        /// Opens the first available excerpts resource (resource type "zenmevio.excerpts"), or null.
        /// </summary>
        public ExcerptResource OpenExcerpts() { return OpenFirst<ExcerptResource>("zenmevio.excerpts"); }

        /// <summary>
        /// Gets the key-link manager's primary destination for the reference among the catalog's Bibles (the milestones
        /// of the reference in the Bible it prefers), or null when no Bible holds it.
        /// </summary>
        public ResourceMilestoneRange GetPrimaryBibleDestination(DataTypeReference reference, IWorkState state)
        {
            var query = new KeyLinkQuery(reference)
            {
                ResultLimit = 1,
                ResourceLimit = new ResourceFilter
                {
                    IncludeRules = new ResourceFilterRules { RecordIds = m_libraryCatalog.GetResourcesByResourceType(c_strBibleType, ResourceFieldSet.None).Select(info => info.RecordId).ToList() }
                }
            };
            return m_keyLinkManager.GetPrimaryKeyLinkDestination(state, query);
        }
    }
}
