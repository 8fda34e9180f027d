using System;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Threading;


namespace Sytato.DigitalLibrary.ViewModels.ResourceList
{
    /// <summary>
    /// Represents a ResourceListProvider that lists all resources of a resource type.
    /// </summary>
    public sealed class ResourceListAllProvider : ResourceListProvider, IEquatable<ResourceListAllProvider>
    {
        /// <summary>
        /// Initializes a new instance of the ResourceListAllProvider class with a specified title.
        /// </summary>
        /// <param name="strTitle">The title to use for the instance.</param>
        public ResourceListAllProvider(string strTitle)
        {
            // Title must be non-empty, because Save writes it and matching reads it.
            if (strTitle == null)
            {
                throw new ArgumentNullException("strTitle");
            }

            // ArgumentException is given only the parameter name here, passed as its message.
            if (strTitle == "")
            {
                throw new System.ArgumentException("strTitle");
            }
            
            m_strTitle = strTitle;
        }

        /// <summary>
        /// Initializes a new instance of the ResourceListAllProvider class with a specified title and resource types.
        /// </summary>
        /// <param name="strTitle">The title to use for the instance.</param>
        /// <param name="catalog">The library catalog with which resource informations come from.</param>
        /// <param name="strResourceType">The type of resource from which items are returned.</param>
        public ResourceListAllProvider(string strTitle, LibraryCatalog catalog, string strResourceType)
            : this(strTitle)
        {
            if (catalog == null)
            {
                throw new ArgumentNullException("catalog");
            }

            if (strResourceType == null)
            {
                throw new ArgumentNullException("strResourceType");
            }

            if (strResourceType == "")
            {
                throw new System.ArgumentException("strResourceType");
            }
            
            m_catalog = catalog;
            m_strResourceType = strResourceType;
        }
        
        #region ResourceListProvider Implementation

        /// <summary>
        /// Gets the title for the ResourceListAllProvider.
        /// </summary>
        public override string Title { get { return m_strTitle; } }


        /// <summary>
        /// Returns the formal name of the ResourceListAllProvider object.
        /// </summary>
        public override string Name
        {
            // Every instance saves under the kind's name "All", and loading uses that name to pick
            // LoadCore.
            get { return ProviderKind.Name; }
        }

        #endregion

        #region IEquatable<ResourceListAllProvider> Implementation

        /// <summary>
        /// Returns whether the specified ResourceListAllProvider object is equal to the current object. 
        /// </summary>
        /// <remarks>
        /// Equality is based on the resource type and the title of the provider.
        /// </remarks>
        public bool Equals(ResourceListAllProvider other)
        {
            // The catalog is not compared, so two providers with the same type and title are equal
            // even with different catalogs.
            return other != null && other.m_strResourceType == m_strResourceType && other.m_strTitle == m_strTitle;
        }

        #endregion

        #region IEquatable<ResourceListProvider> Implementation

        /// <summary>
        /// Returns whether the specified ResourceListAllProvider object is equal to the current object. 
        /// </summary>
        /// <remarks>
        /// Equality is based on the resource type and the title of the provider.
        /// </remarks>
        public override bool Equals(ResourceListProvider other)
        {
            return Equals(other as ResourceListAllProvider);
        }

        /// <summary>
        /// Returns whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        /// <returns>True when the objects are the same. Otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as ResourceListAllProvider);
        }

        /// <summary>
        /// Returns the hash code for the current ResourceListAllProvder object.
        /// </summary>
        /// <returns>A hash code for the ResourceListAllProvider object.</returns>
        public override int GetHashCode()
        {
            // The hash uses the same two fields as Equals, so equal providers always have equal
            // hash codes.
            return HashCodeUtility.CombineHashCodes(ObjectUtility.GetHashCode(m_strResourceType), ObjectUtility.GetHashCode(m_strTitle));
        }

        #endregion

        #region GetResourceIds

        /// <summary>
        /// Get results from data source.
        /// </summary>
        /// <param name="state">A IWorkState object.</param>
        /// <returns>A collection of resource id strings</returns>
        protected override ReadOnlyCollection<string> GetSortedResourceIdsCore(IWorkState state)
        {
            ReadOnlyCollection<string> collResourceIds = null;
            
            // Without a type this returns null, not an empty collection.
            if (!string.IsNullOrEmpty(m_strResourceType))
            {
                // Get all resource ids of the resource type, sorted by title
                collResourceIds = m_catalog.GetResourcesByResourceType(m_strResourceType, new ResourceFieldSet(new[] { ResourceField.ResourceId, ResourceField.TitleSortKey }))
                    .OrderBy(info => info.TitleSortKey, ArrayUtility.CreateComparer<byte>()).Select(info => info.ResourceId).ToList().AsReadOnly();
            }

            return collResourceIds;
        }

        #endregion

        #region ResourceListProviderKind services

        /// <summary>
        /// Returns a ResourceListProviderKind object that describes the kind of the ResourceListAllProvider.
        /// </summary>
        public static readonly ResourceListProviderKind ProviderKind = new ResourceListProviderKind(new ResourceListProviderKind.Info
        {
            Name = "All",
            ProviderLoader = LoadCore
        });

        protected override void SaveCore(ParametersDictionaryBuilder builder)
        {
            builder.Add("Title", Title);
            // A title-only provider saves no type, which is how LoadCore tells which constructor
            // to call.
            if (m_strResourceType != null)
            {
                builder.Add("ResourceType", m_strResourceType);
            }
        }

        /// <summary>
        /// Loads a ResourceListAllProvider object by a ParametersDictionary object and a ResourceListServices object.
        /// </summary>
        private static ResourceListAllProvider LoadCore(ResourceListServices resourceListServices, ParametersDictionary paramsSaved)
        {
            if (paramsSaved == null)
            {
                throw new ArgumentNullException("paramsSaved");
            }

            // A missing type reads as null and selects the title-only constructor; Title is
            // required and is read by indexer.
            string strResourceType = paramsSaved.GetValueOrDefault("ResourceType");
            string strTitle = paramsSaved["Title"];

            return strResourceType == null
                ? new ResourceListAllProvider(strTitle)
                : new ResourceListAllProvider(strTitle, resourceListServices.LibraryCatalog, strResourceType);
        }

        #endregion

        private readonly LibraryCatalog m_catalog;
        private readonly string m_strResourceType;
        private readonly string m_strTitle;
    }
}
