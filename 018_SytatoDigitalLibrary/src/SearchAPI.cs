namespace Sytato.DigitalLibrary
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using Sytato.RichText;
    using Sytato.Utility;
    using Sytato.Utility.Windows;
    using Sytato.DigitalLibrary.Searching;
    using Sytato.Utility.Net;
    using Sytato.Utility.Threading;
    using Sytato.DigitalLibrary.LibApi;

    /// <summary>
    ///   Describes the display geometry for a single library resource view column.
    /// </summary>
    [ObjectiveCVisible]
    public struct ResourceDisplayColumnInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceDisplayColumnInfo"/> structure.
        /// </summary>
        /// <param name="fX">The x coordinate of the top-left corner of the column, in device-independent pixels.</param>
        /// <param name="fY">The y coordinate of the top-left corner of the column, in device-independent pixels.</param>
        public ResourceDisplayColumnInfo(double fX, double fY)
            : this(new Point(fX, fY), null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceDisplayColumnInfo"/> structure, specifying both the origin and height of column.
        /// </summary>
        /// <param name="fX">The x coordinate of the top-left corner of the column, in device-independent pixels.</param>
        /// <param name="fY">The y coordinate of the top-left corner of the column, in device-independent pixels.</param>
        /// <param name="fHeight">The height of the column, in device-independent pixels, or <see langword="null"/> if the column should be given infinite height.</param>
        public ResourceDisplayColumnInfo(double fX, double fY, double? fHeight)
            : this(new Point(fX, fY), fHeight)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceDisplayColumnInfo"/> structure, specifying a 2D vector.
        /// </summary>
        /// <param name="origin">The top-left corner of the column, in device-independent pixels.</param>
        public ResourceDisplayColumnInfo(Point origin)
            : this(origin, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceDisplayColumnInfo"/> structure, specifying a 2D vector and a height.
        /// </summary>
        /// <param name="origin">The top-left corner of the column, in device-independent pixels.</param>
        /// <param name="fHeight">The height of the column, in device-independent pixels, or <see langword="null"/> if the column should be given infinite height..</param>
        public ResourceDisplayColumnInfo(Point origin, double? fHeight)
        {
            // A null height means the column has no height limit; callers must not read null as
            // zero.
            m_ptOrigin = origin;
            m_fHeight = fHeight;
        }

        /// <summary>
        /// Gets the top-left corner of the column, in device-independent pixels.
        /// </summary>
        public Point Origin
        {
            // Both fields are readonly, so a column description never changes once constructed.
            get { return m_ptOrigin; }
        }

        /// <summary>
        /// Gets the height of the column, in device-independent pixels, or <see langword="null"/> if no height has been specified.
        /// </summary>
        public double? Height
        {
            get { return m_fHeight; }
        }

        /// <summary>
        /// Gets the top-left corner of the column.
        /// </summary>
        private readonly Point m_ptOrigin;

        /// <summary>
        /// Gets the height of the column, or <see langword="null"/> if no height has been specified.
        /// </summary>
        private readonly double? m_fHeight;
    }

    /// <summary>
    ///   Describes the layout for a collection of library resource view columns.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class ResourceDisplayColumnLayoutInfo
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="ResourceDisplayColumnLayoutInfo"/> class.
        /// </summary>
        /// <param name="columnInfos">The list of resource display column specifications associated with this instance.</param>
        /// <param name="columnWidth">The desired width for each column.</param>
        public ResourceDisplayColumnLayoutInfo(IEnumerable<ResourceDisplayColumnInfo> columnInfos, double columnWidth)
        {
            // The sequence is copied into a list before wrapping, so later changes to the caller's
            // collection never show through ColumnInfos.
            m_columnInfos = columnInfos.ToList().AsReadOnly();
            m_columnWidth = columnWidth;
        }

        /// <summary>
        ///   Gets the collection of column specifiers.
        /// </summary>
        public ReadOnlyCollection<ResourceDisplayColumnInfo> ColumnInfos
        {
            get { return m_columnInfos; }
        }

        /// <summary>
        ///   Gets the desired width for each column.
        /// </summary>
        public double ColumnWidth
        {
            get { return m_columnWidth; }
        }

        /// <summary>
        ///   Gets the columns associated with this layout.
        /// </summary>
        private readonly ReadOnlyCollection<ResourceDisplayColumnInfo> m_columnInfos;

        /// <summary>
        ///   Gets the width of each column within the layout.
        /// </summary>
        private readonly double m_columnWidth;
    }

    /// <summary>
    /// Serves as a comparer on the <see cref="String"/> type that can be used for sorting and ordering of library resources by identifier, by the Title sort key associated with those resources.
    /// </summary>
    public sealed class ResourceIdTitleComparer : IComparer<string>
    {
        /// <summary>
        /// Initializes a new instance of <see cref="ResourceIdTitleComparer"/>, specifying a collection of resources to include for resource id ordering.
        /// </summary>
        /// <param name="listResourceIds">A collection of resource ids for resources to include within the lexicographic order, or <see langword="null"/> if an ordering for all resources is desired.</param>
        /// <param name="catalog">The catalog containing information about the resources being compared.</param>
        public ResourceIdTitleComparer(IEnumerable<string> listResourceIds, LibraryCatalog catalog)
        {
            // The sort keys of the listed resources are loaded up front in one catalog query; any
            // other id is fetched on first use and cached.
            m_catalog = catalog;
            m_dictResourceTitleSortKey = new Dictionary<string, byte[]>();

            ResourceFieldSet fieldSet = new ResourceFieldSet(ResourceField.ResourceId, ResourceField.TitleSortKey);
            // A null id list loads keys for every resource sorted by title, while an empty list
            // skips the catalog entirely and leaves the cache empty.
            IEnumerable<ResourceInfo> collInfoElements = (listResourceIds == null) ?
                m_catalog.GetSortedResourceInfos(
                    new[] { new LibraryCatalogSortDescription(ResourceField.Title, LibraryCatalogSortDirection.Ascending) },
                    null,
                    fieldSet,
                    0, 0) :
                listResourceIds.CountIsExactly(0) ?
                    ListUtility.CreateReadOnlyCollection<ResourceInfo>() :
                    m_catalog.GetResourceInfos(listResourceIds, fieldSet);

            foreach (ResourceInfo item in collInfoElements)
            {
                // Add throws on a repeated id, so the catalog must return each resource id only
                // once.
                m_dictResourceTitleSortKey.Add(item.ResourceId, item.TitleSortKey);
            }
        }

        /// <summary>
        /// Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.
        /// </summary>
        /// <returns>
        /// A signed integer that indicates the relative values of <paramref name="strLeft"/> and <paramref name="strRight"/>, as shown in the following table.
        ///     Value Meaning Less than zero <paramref name="strLeft"/> is less than <paramref name="strRight"/>. zero <paramref name="strLeft"/> equals <paramref name="strRight"/>. Greater than zero <paramref name="strLeft"/> is greater than <paramref name="strRight"/>.
        /// </returns>
        /// <param name="strLeft">The first object to compare. </param><param name="strRight">The second object to compare. </param>
        public int Compare(string strLeft, string strRight)
        {
            // Title sort keys are compared as byte arrays, so ordering follows the catalog's
            // precomputed keys and not the culture rules of String.Compare.
            int nResult = ArrayUtility.Compare(
                GetResourceTitleSortKey(strLeft),
                GetResourceTitleSortKey(strRight));
            // Resources with equal title keys are ordered by id, giving a total order; only
            // identical ids compare as zero.
            return (nResult != 0) ?
                nResult :
                string.CompareOrdinal(strLeft, strRight);
        }

        /// <summary>
        /// Returns the cached title sort key for the id, querying the catalog on a cache miss.
        /// </summary>
        private byte[] GetResourceTitleSortKey(string strResourceId)
        {
            byte[] arrBuffer;
            if (!m_dictResourceTitleSortKey.TryGetValue(strResourceId, out arrBuffer))
            {
                ResourceInfo? resourceInfo = m_catalog.GetResourceInfo(strResourceId, new ResourceFieldSet(ResourceField.TitleSortKey));
                // An id unknown to the catalog gets an empty key, which is also cached so the
                // catalog is not queried for it again.
                arrBuffer = resourceInfo == null ? new byte[0] : resourceInfo.Value.TitleSortKey;
                // The dictionary has no lock, so one comparer instance must not be shared by sorts
                // on different threads.
                m_dictResourceTitleSortKey[strResourceId] = arrBuffer;
            }
            return arrBuffer;
        }

        private readonly LibraryCatalog m_catalog;

        /// <summary>
        /// Represents a lazily realized cache of the Title sort keys for library resources.
        /// </summary>
        private readonly Dictionary<string, byte[]> m_dictResourceTitleSortKey;
    }
}
