using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Annotations;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.ViewModels.ResourceList
{
    /// <summary>
    /// Filters a <see cref="LibraryCatalog"/> to display resources that are part of a custom resource collection.
    /// </summary>
    public sealed class ResourceListCollectionProvider : ResourceListProvider, IEquatable<ResourceListCollectionProvider>
    {
        private readonly LibraryCatalog m_catalog;
        /// <summary>
        /// The <see cref="ResourceCollectionInfo"/> to be used by this <see cref="ResourceListCollectionProvider"/>.
        /// </summary>
        private readonly ResourceCollectionInfo m_info;
        private readonly string m_strResourceType;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceListCollectionProvider"/> class.
        /// </summary>
        /// <param name="info">The ResourceCollectionInfo associated with this provider.</param>
        /// <param name="catalog">The catalog.</param>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="info"/> is null.</exception>
        public ResourceListCollectionProvider([NotNull] ResourceCollectionInfo info, [NotNull] LibraryCatalog catalog)
            : this(info, catalog, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceListCollectionProvider"/> class.
        /// </summary>
        /// <param name="info">The ResourceCollectionInfo.</param>
        /// <param name="catalog">The catalog.</param>
        /// <param name="strResourceType">Type of the resource.</param>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="info"/> is null.</exception>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="catalog"/> is null.</exception>
        /// <exception cref="T:System.ArgumentException"><paramref name="strResourceType"/> is not null, but an empty string.</exception>
        public ResourceListCollectionProvider([NotNull] ResourceCollectionInfo info, [NotNull] LibraryCatalog catalog, [CanBeNull] string strResourceType)
        {
            if (info == null)
                throw new ArgumentNullException("info");
            if (catalog == null)
                throw new ArgumentNullException("catalog");
            // Null means "no type filter", so an empty string is rejected to keep that meaning
            // unambiguous.
            if (strResourceType == "")
                throw new ArgumentException("strResourceType");

            m_info = info;
            m_catalog = catalog;
            m_strResourceType = strResourceType;
        }

        /// <summary>
        /// Gets the name of this <see cref="ResourceListCollectionProvider"/>.
        /// </summary>
        /// <value>The name.</value>
        public string CollectionName
        {
            get { return m_info.Name; }
        }

        /// <summary>
        /// Gets the best id.
        /// </summary>
        /// <value>The best id.</value>
        public string CollectionBestId
        {
            get { return m_info.BestId; }
        }

        /// <summary>
        /// Gets the kind of resource collection.
        /// </summary>
        /// <value>The kind.</value>
        public ResourceCollectionKind Kind { get { return m_info.Kind; } }

        /// <summary>
        /// Gets the title of this <see cref="ResourceListCollectionProvider"/>.
        /// </summary>
        public override string Title { get { return m_info.Title; } }

        /// <summary>
        /// Gets the rich text title of this provider.
        /// </summary>
        /// <value>The rich text title.</value>
        public override IEnumerable<RichTextElement> RichTextTitle
        {
            get { return m_info.RichTextTitle; }
        }

        /// <summary>
        /// Gets the kind of this <see cref="ResourceListProvider"/>.
        /// </summary>
        public override string Name
        {
            get { return ProviderKind.Name; }
        }

        /// <summary>
        /// Implements <see cref="object.Equals(object)"/>
        /// </summary>
        public override bool Equals(ResourceListProvider other)
        {
            return Equals(other as ResourceListCollectionProvider);
        }

        ///<summary>
        ///Implements <see cref="System.IEquatable{T}.Equals"/>
        ///</summary>
        public bool Equals(ResourceListCollectionProvider other)
        {
            // Equality uses the collection name and the type filter, not the title, so two
            // providers over the same collection with different filters are distinct.
            return other != null && other.CollectionName == CollectionName && other.m_strResourceType == m_strResourceType;
        }

        /// <summary>
        /// Implements <see cref="object.Equals(object)"/>.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as ResourceListCollectionProvider);
        }

        /// <summary>
        /// Gets a hash code based on the various data
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeUtility.CombineHashCodes(
                ObjectUtility.GetHashCode(m_strResourceType),
                ObjectUtility.GetHashCode(CollectionName));
        }


        /// <summary>
        /// Retrieves a collection of Resource IDs, in sorted order.
        /// </summary>
        /// <returns>A collection of resource IDs.</returns>
        protected override ReadOnlyCollection<string> GetSortedResourceIdsCore(IWorkState state)
        {
            var listFields = new List<ResourceField> { ResourceField.ResourceId, ResourceField.TitleSortKey };
            // The Type field is fetched only when a filter is set, because the filter below is the
            // only reader of info.Type.
            if (m_strResourceType != null)
            {
                listFields.Add(ResourceField.Type);
            }

            // Fetches one record per collection id; the query is lazy, so catalog lookups run only
            // when the sort below enumerates it.
            IEnumerable<ResourceInfo> seq = from nId in m_info.GetRecordIds(state)
                                            select m_catalog.GetResourceInfo(nId, new ResourceFieldSet(listFields.ToArray()));

            if (m_strResourceType != null)
            {
                seq = from info in seq
                      where (info.Type == m_strResourceType)
                      select info;
            }

            // Sorts by the byte-array TitleSortKey with an element-wise comparer, since byte
            // arrays have no default ordering.
            return seq.OrderBy(info => info.TitleSortKey, ArrayUtility.CreateComparer<byte>())
                .Select(info => info.ResourceId).ToList().AsReadOnly();
        }

        /// <summary>
        /// Saves the specified builder.
        /// </summary>
        /// <param name="builder">The builder.</param>
        protected override void SaveCore(ParametersDictionaryBuilder builder)
        {
            builder.Add("CollectionName", m_info.Name);
            // The type is written only when set, so LoadCore's GetValueOrDefault returning null
            // restores the unfiltered form.
            if (m_strResourceType != null)
            {
                builder.Add("ResourceType", m_strResourceType);
            }
        }

        /// <summary>
        /// The load core.
        /// </summary>
        /// <param name="resourceListServices">The resource list services.</param>
        /// <param name="paramsSaved">The params saved.</param>
        private static ResourceListCollectionProvider LoadCore(ResourceListServices resourceListServices, ParametersDictionary paramsSaved)
        {
            // The indexer is used for CollectionName, unlike the optional ResourceType, so this
            // key is treated as required.
            string strCollectionName = paramsSaved["CollectionName"];
            string strType = paramsSaved.GetValueOrDefault("ResourceType");
            ResourceCollectionInfo info = resourceListServices.ResourceCollectionManager.GetResourceCollection(strCollectionName, true);
            // A collection that no longer exists yields null rather than a provider over nothing.
            if (info == null)
            {
                return null;
            }
            
            if (strType != null)
            {
                return new ResourceListCollectionProvider(info, resourceListServices.LibraryCatalog, strType);
            }

            return new ResourceListCollectionProvider(info, resourceListServices.LibraryCatalog);
        }

        /// <summary>
        /// Retrieves the kind associated with this <see cref = "ResourceListCollectionProvider" />.
        /// </summary>
        public static readonly ResourceListProviderKind ProviderKind = new ResourceListProviderKind(new ResourceListProviderKind.Info
        {
            Name = "Collection",
            ProviderLoader = LoadCore
        });

    }
}
