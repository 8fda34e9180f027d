#region Using Directives

using System;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Annotations;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources;
using Sytato.Utility;
using Sytato.Utility.Threading;

#endregion

namespace Sytato.DigitalLibrary.ViewModels.ResourceList
{
    /// <summary>
    /// Retrieves a <see cref="ResourceListProvider"/> based upon a <see cref="DataType"/>.
    /// </summary>
    public sealed class ResourceListByDataTypeProvider : ResourceListProvider, IEquatable<ResourceListByDataTypeProvider>
    {
        private readonly string m_strTitle;
        private readonly ResourceLists m_resourceLists;

        /// <summary>
        /// The current DataType.
        /// </summary>
        /// <remarks>
        /// This is a <c>DataType</c>, not a <c>DataTypeOwner</c>!!!
        /// </remarks>
        private DataType m_dtCurrent;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceListByDataTypeProvider"/> class.
        /// </summary>
        /// <param name="strTitle">The title to be used for this object.</param>
        /// <param name="dt">The <see cref="DataType"/> with which to filter resources.</param>
        /// <param name="resourceLists">The <see cref="ResourceLists"/> against which to search.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="strTitle"/> is null, OR
        /// <paramref name="resourceLists"/> is null.</exception>
        public ResourceListByDataTypeProvider(string strTitle, DataType dt, ResourceLists resourceLists)
        {
            if (strTitle == null)
                throw new ArgumentNullException(@"strTitle");

            if (resourceLists == null)
                throw new ArgumentNullException(@"resourceLists");

            m_strTitle = strTitle;
            // The DataType is not null-checked here, while GetHashCode calls
            // m_dtCurrent.GetHashCode() and would throw on null.
            m_dtCurrent = dt;
            m_resourceLists = resourceLists;
        }

        /// <summary>
        /// Gets the title of this <see cref="ResourceListByDataTypeProvider"/>.
        /// </summary>
        /// <value>The <see cref="System.String"/>.</value>
        public override string Title
        {
            get { return m_strTitle; }
        }

        /// <summary>
        /// Gets the kind of this <see cref="ResourceListProvider"/>.
        /// </summary>
        public override string Name
        {
            get { return ProviderKind.Name; }
        }

        /// <summary>
        /// Provides access to the <see cref="DataType"/> with which
        /// this <see cref="ResourceListByDataTypeProvider"/> filters resources.
        /// </summary>
        public DataType DataType
        {
            get { return m_dtCurrent; }
        }

        /// <summary>
        /// Implements <see cref="object.Equals(object)"/>
        /// </summary>
        public override bool Equals(ResourceListProvider other)
        {
            return Equals(other as ResourceListByDataTypeProvider);
        }

        /// <summary>
        /// Implements <see cref="System.IEquatable{T}.Equals"/>
        /// </summary>
        public bool Equals(ResourceListByDataTypeProvider other)
        {
            // Equality looks only at the DataType, so two providers with different titles but the
            // same DataType compare equal and hash alike.
            return other != null && other.DataType == DataType;
        }

        /// <summary>
        /// Implements <see cref="object.Equals(object)"/>.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as ResourceListByDataTypeProvider);
        }

        /// <summary>
        /// Gets a hash code based on the various data
        /// </summary>
        public override int GetHashCode()
        {
            return m_dtCurrent.GetHashCode();
        }

        /// <summary>
        /// Saves the specified <paramref name="builder"/>.
        /// </summary>
        protected override void SaveCore(ParametersDictionaryBuilder builder)
        {
            // The DataType is saved by its Name; LoadCore resolves it back through
            // DataTypeManager, so a renamed or unregistered type cannot be restored.
            builder.Add("DataType", m_dtCurrent.Name);
            builder.Add("Title", m_strTitle);
        }

        /// <summary>
        /// Retrieves a collection of Resource IDs, in sorted order.
        /// </summary>
        /// <returns>A collection of resource IDs.</returns>
        protected override ReadOnlyCollection<string> GetSortedResourceIdsCore(IWorkState state)
        {
            // Asks only for the ResourceId field, so nothing else on each returned record is
            // filled in; the order of the result is whatever GetMorphResources yields.
            var ids = m_resourceLists.GetMorphResources(ResourceFieldSet.ResourceId, m_dtCurrent);
            return ids.Select(ri => ri.ResourceId).ToList().AsReadOnly();
        }
       
        /// <summary>
        /// Loads the specified <paramref name="dict"/>.
        /// </summary>
        private static ResourceListByDataTypeProvider LoadCore([NotNull] ResourceListServices resourceListServices, [NotNull] ParametersDictionary dict)
        {
            string strDataType;
            DataType dt;

            // Returns null rather than throwing when either key is missing or the saved name no
            // longer matches a registered DataType, so a stale save line simply yields no
            // provider.
            if (dict.TryGetValue("DataType", out strDataType) && DataTypeManager.Instance.DataTypes.TryGetValue(strDataType, out dt))
            {
                string title;
                // A missing Title also yields null, even when the DataType resolves.
                if (dict.TryGetValue("Title", out title))
                    return new ResourceListByDataTypeProvider(title, dt, resourceListServices.ResourceLists);
            }

            return null;
        }

        /// <summary>
        /// Retrieves the kind associated with this <see cref = "ResourceListByDataTypeProvider" />.
        /// </summary>
        public static readonly ResourceListProviderKind ProviderKind = new ResourceListProviderKind(new ResourceListProviderKind.Info
        {
            Name = "ByDataType",
            ProviderLoader = LoadCore,
        });
    }
}
