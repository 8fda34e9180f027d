using System;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;

namespace Sytato.DigitalLibrary.Resources
{
    /// <summary>
    /// Answers which resources of the library catalog belong to a kind of list (the morphology resources of a data type,
    /// the resources of a resource type).
    /// </summary>
    public sealed class ResourceLists
    {
        /// <summary>
        /// Creates the lists over the specified library catalog.
        /// </summary>
        public ResourceLists(LibraryCatalog libraryCatalog)
        {
            if (libraryCatalog == null)
                throw new ArgumentNullException("libraryCatalog");

            m_libraryCatalog = libraryCatalog;
        }

        /// <summary>
        /// Creates the lists over the specified library catalog and the user's KeyLink preferences.
        /// </summary>
        public ResourceLists(LibraryCatalog libraryCatalog, KeyLinkManager keyLinkManager)
            : this(libraryCatalog)
        {
            if (keyLinkManager == null)
                throw new ArgumentNullException("keyLinkManager");

            m_keyLinkManager = keyLinkManager;
        }

        /// <summary>
        /// The library catalog the lists are taken from.
        /// </summary>
        public LibraryCatalog LibraryCatalog
        {
            get { return m_libraryCatalog; }
        }

        /// <summary>
        /// The user's KeyLink preferences.
        /// </summary>
        public KeyLinkManager KeyLinkManager
        {
            get { return m_keyLinkManager; }
        }

        /// <summary>
        /// A filter that includes the catalog's Bibles (resource type "text.monograph.bible").
        /// </summary>
        public ResourceFilter BibleFilter
        {
            get { return GetFilterForResourceType(c_strBibleResourceType); }
        }

        /// <summary>
        /// Gets the resources that support the morphology data type: those with the trait "supports-" and its name
        /// (for example "supports-lbs-morph").
        /// </summary>
        public ReadOnlyCollection<ResourceInfo> GetMorphResources(ResourceFieldSet fields, DataType dataType)
        {
            if (dataType == null)
                throw new ArgumentNullException("dataType");

            return m_libraryCatalog.GetResourcesHavingTrait(c_strSupportsTraitPrefix + dataType.Name, fields);
        }

        /// <summary>
        /// Gets a filter that includes the catalog's resources of the specified resource type (for example
        /// "text.monograph.bible").
        /// </summary>
        public ResourceFilter GetFilterForResourceType(string strResourceType)
        {
            if (strResourceType == null)
                throw new ArgumentNullException("strResourceType");

            var recordIds = m_libraryCatalog.GetResourcesByResourceType(strResourceType, ResourceFieldSet.None).Select(info => info.RecordId).ToList();
            return new ResourceFilter { IncludeRules = new ResourceFilterRules { RecordIds = recordIds } };
        }

        const string c_strSupportsTraitPrefix = "supports-";
        const string c_strBibleResourceType = "text.monograph.bible";

        readonly LibraryCatalog m_libraryCatalog;
        readonly KeyLinkManager m_keyLinkManager;
    }
}
