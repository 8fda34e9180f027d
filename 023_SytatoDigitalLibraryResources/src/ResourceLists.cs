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

        readonly LibraryCatalog m_libraryCatalog;
    }
}
