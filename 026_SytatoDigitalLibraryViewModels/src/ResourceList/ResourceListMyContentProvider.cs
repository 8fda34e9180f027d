using System;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Annotations;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.ViewModels.ResourceList
{
    /// <summary>
    /// Retrieves a <see cref="ResourceListMyContentProvider"/>.  This type represents all uploaded resources.
    /// </summary>
    public sealed class ResourceListMyContentProvider : ResourceListProvider, IEquatable<ResourceListMyContentProvider>
    {
        private readonly LibraryCatalog m_catalog;
        private readonly string m_title;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceListMyContentProvider"/> class.
        /// </summary>
        public ResourceListMyContentProvider(LibraryCatalog catalog, string title)
        {
            if (catalog == null) throw new ArgumentNullException("catalog");
            if (title == null) throw new ArgumentNullException("title");
            // The title is required and non-empty because it is the only field used for equality,
            // hashing and saving.
            if (title == "") throw new ArgumentException("title");

            m_catalog = catalog;
            m_title = title;
        }

        /// <summary>
        /// Gets the title of this <see cref="ResourceListMyContentProvider"/>.
        /// </summary>
        /// <value>The <see cref="System.String"/>.</value>
        public override string Title
        {
            get { return m_title; }
        }

        /// <summary>
        /// Gets the kind of this <see cref="ResourceListProvider"/>.
        /// </summary>
        public override string Name
        {
            get { return ProviderKind.Name; }
        }

        /// <summary>
        /// Implements <see cref="System.IEquatable{T}.Equals"/> for the <see cref="ResourceListMyContentProvider"/> type.
        /// </summary>
        public bool Equals(ResourceListMyContentProvider other)
        {
            // Two instances with the same title are equal whatever catalog they hold.
            return other != null && other.m_title == m_title;
        }

        /// <summary>
        /// Implements <see cref="object.Equals(object)" /> for this <see cref="ResourceListMyContentProvider"/> type.
        /// </summary>
        public override bool Equals(ResourceListProvider other)
        {
            return Equals(other as ResourceListMyContentProvider);
        }

        /// <summary>
        /// Implements <see cref="object.Equals(object)" /> for this <see cref="ResourceListMyContentProvider"/> type.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as ResourceListMyContentProvider);
        }

        /// <summary>
        /// Serves as a hash function for a <see cref="ResourceListMyContentProvider"/> type.
        /// </summary>
        public override int GetHashCode()
        {
            return m_title.GetHashCode();
        }

        protected override ReadOnlyCollection<string> GetSortedResourceIdsCore(IWorkState state)
        {
            // Lists resources carrying the "pbb:private" trait, sorted by their byte-array
            // TitleSortKey with an element-wise comparer.
            return m_catalog.GetResourcesHavingTrait("pbb:private", new ResourceFieldSet(ResourceField.ResourceId, ResourceField.TitleSortKey)).OrderBy(
                                info => info.TitleSortKey, ArrayUtility.CreateComparer<byte>()).Select(
                                info => info.ResourceId).ToReadOnlyCollection();
        }

        protected override void SaveCore(ParametersDictionaryBuilder builder)
        {
            builder.Add("Title", Title);
        }

        private static ResourceListMyContentProvider LoadCore([NotNull] ResourceListServices resourceListServices,
                                                                     [NotNull] ParametersDictionary paramsSaved)
        {
            if (paramsSaved == null)
                throw new ArgumentNullException("paramsSaved");

            // The indexer is used, so Title is treated as required; an empty title is rejected by
            // the constructor.
            string strTitle = paramsSaved["Title"];
            return new ResourceListMyContentProvider(resourceListServices.LibraryCatalog, strTitle);
        }

        /// <summary>
        /// Retrieves the kind associated with this <see cref="ResourceListMyContentProvider"/> provider.
        /// </summary>
        public static readonly ResourceListProviderKind ProviderKind = new ResourceListProviderKind(new ResourceListProviderKind.Info
        {
            Name = @"MyContent",
            ProviderLoader = LoadCore
        });
    }
}
