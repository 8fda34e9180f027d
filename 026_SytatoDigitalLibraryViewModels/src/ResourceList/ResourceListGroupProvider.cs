#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Annotations;
using Sytato.Utility;
using Sytato.Utility.Threading;

#endregion

namespace Sytato.DigitalLibrary.ViewModels.ResourceList
{
    /// <summary>
    /// Represents a collection of <see cref="ResourceListProvider"/>'s, one corresponding to each
    /// resource ID grouped together under a group providers.
    /// </summary>
    public sealed class ResourceListGroupProvider : ResourceListProvider, IEquatable<ResourceListGroupProvider>
    {
        private const string c_strSeparator = ",";

        private readonly ReadOnlyCollection<string> m_collResourceIds;
        private readonly string m_strGroupName;
        private readonly LibraryCatalog m_libraryCatalog;
        private readonly ResourceListMultipleProvider m_groupProvider;
        private bool m_bShowProviders;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceListGroupProvider"/> class.
        /// </summary>
        public ResourceListGroupProvider(LibraryCatalog libraryCatalog, string strGroupName, IEnumerable<string> seqResourceIds)
        {
            // Null is allowed but an empty name is rejected; null would make the "All" member's
            // title read "All ".
            if (strGroupName == "")
                throw new ArgumentException("strGroupName");

            if (seqResourceIds == null)
                throw new ArgumentNullException("seqResourceIds");

            m_libraryCatalog = libraryCatalog;
            m_strGroupName = strGroupName;
            // Ids are copied into an array so the group and its "All" member share one fixed list.
            m_collResourceIds = seqResourceIds.ToArray().AsReadOnly();
            // The "All" member uses the title overload, which marks it as a group member.
            m_groupProvider = new ResourceListMultipleProvider(m_libraryCatalog, m_collResourceIds, String.Format(@"All {0}", m_strGroupName));
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="ResourceListGroupProvider"/> is a group.
        /// </summary>
        /// <value>true</value>
        public override bool IsGroup
        {
            get { return true; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the contents of a grouped provider should be shown.
        /// </summary>
        public override bool ShowGroupMembers
        {
            get { return m_bShowProviders; }

            set
            {
                m_bShowProviders = value;
            }
        }

        /// <summary>
        /// Gets the title of this <see cref="ResourceListProvider"/>.
        /// </summary>
        public override string Title { get { return m_strGroupName; } }

        /// <summary>
        /// Gets the kind of this <see cref="ResourceListProvider"/>.
        /// </summary>
        public override string Name
        {
            get { return ProviderKind.Name; }
        }

        /// <summary>
        /// Gets the <see cref="ResourceListProvider"/> for this <see cref="ResourceListGroupProvider"/>.
        /// </summary>
        public ResourceListMultipleProvider GroupProvider
        {
            get { return m_groupProvider; }
        }

        /// <summary>
        /// Retrieves the collection of <see cref="ResourceListProvider"/> members, each corresponding
        /// to a single resource ID.
        /// </summary>
        public ReadOnlyCollection<ResourceListProvider> GroupMembers
        {
            get
            {
                // The "All" member always comes first, followed by one single provider per id the
                // catalog still knows; ids with no catalog entry are dropped.
                return
                    m_collResourceIds.Select(id => m_libraryCatalog.GetResourceInfo(id, ResourceListSingleProvider.RequiredFields)).
                        WhereNotNull().
                        Select(info => (ResourceListProvider)new ResourceListSingleProvider(info, true)).
                        Prepend(m_groupProvider).
                        ToList().
                        AsReadOnly();
            }
        }

        /// <summary>
        /// Implements <see cref="object.Equals(object)"/>
        /// </summary>
        public override bool Equals(ResourceListProvider other)
        {
            return Equals(other as ResourceListGroupProvider);
        }

        /// <summary>
        /// Implements <see cref="object.Equals(object)"/>.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as ResourceListGroupProvider);
        }

        ///<summary>
        ///Implements <see cref="System.IEquatable{T}.Equals"/>
        ///</summary>
        public bool Equals(ResourceListGroupProvider other)
        {
            // Equality compares only the title, and the hash is built from the title as well.
            return other != null && other.Title == Title;
        }

        /// <summary>
        /// Gets a hash code based on the various data
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeUtility.CombineHashCodes
                   (
                       new[] { ObjectUtility.GetHashCode(Title) });
        }

        /// <summary>
        /// Processes the data necessary to add a save-line associated with this
        /// <see cref="ResourceListGroupProvider"/> to the specified <paramref name="builder"/>.
        /// </summary>
        protected override void SaveCore(ParametersDictionaryBuilder builder)
        {
            // Ids are joined with commas, so an id containing a comma would split into two ids on
            // load.
            builder.Add("ResourceIds", m_collResourceIds.Join(c_strSeparator));
            builder.Add("Title", m_strGroupName);
        }

        /// <summary>
        /// Retrieves a collection of Resource IDs, in sorted order.
        /// </summary>
        /// <returns>A collection of resource IDs.</returns>
        protected override ReadOnlyCollection<string> GetSortedResourceIdsCore(IWorkState state)
        {
            // Returns ids in their given order, not sorted.
            return m_collResourceIds;
        }

        /// <summary>
        /// Loads the core.
        /// </summary>
        /// <param name="resourceListServices">The resource list services.</param>
        /// <param name="paramsSaved">The params saved.</param>
        private static ResourceListGroupProvider LoadCore
        (
            [NotNull] ResourceListServices resourceListServices,
            [NotNull] ParametersDictionary paramsSaved
        )
        {
            string strResourceIds;
            string strTitle;

            if (!paramsSaved.TryGetValue("ResourceIds", out strResourceIds) ||
                !paramsSaved.TryGetValue("Title", out strTitle))
            {
                return null;
            }

            // Empty entries are removed, so "a,,b" restores as two ids and an empty saved string
            // as none.
            return new ResourceListGroupProvider(resourceListServices.LibraryCatalog, strTitle, strResourceIds.Split(new[] {c_strSeparator}, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// Retrieves the kind associated with this <see cref="ResourceListGroupProvider"/>.
        /// </summary>
        public static readonly ResourceListProviderKind ProviderKind = new ResourceListProviderKind(new ResourceListProviderKind.Info
        {
            Name = "GroupedText",
            ProviderLoader = LoadCore
        });
    }

}
