using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Annotations;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.ViewModels.ResourceList
{
    /// <summary>
    /// Provides a resource list made up of a specified collection of resource IDs, kept in the order given.
    /// </summary>
    public sealed class ResourceListMultipleProvider : ResourceListProvider, IEquatable<ResourceListMultipleProvider>
    {
        private const string c_strSeparator = ",";

        private readonly ReadOnlyCollection<string> m_collResourceIds;
        private readonly LibraryCatalog m_libraryCatalog;
        private readonly string m_strTitle;
        private readonly bool m_bIsGroupMember;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceListMultipleProvider"/> class.
        /// </summary>
        public ResourceListMultipleProvider(LibraryCatalog libraryCatalog, IEnumerable<string> seqResourceIds)
            : this(libraryCatalog, seqResourceIds, null, false)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceListMultipleProvider"/> class.
        /// </summary>
        /// <param name="strTitleOverride">The title.</param>
        public ResourceListMultipleProvider(LibraryCatalog libraryCatalog, IEnumerable<string> seqResourceIds, string strTitleOverride)
            : this(libraryCatalog, seqResourceIds, strTitleOverride, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceListMultipleProvider"/> class.
        /// </summary>
        /// <param name="strTitleOverride">The title.</param>
        private ResourceListMultipleProvider(LibraryCatalog libraryCatalog, IEnumerable<string> seqResourceIds, string strTitleOverride, bool bIsGroupMember)
        {
            if (seqResourceIds == null)
                throw new ArgumentNullException(@"seqResourceIds");

            m_libraryCatalog = libraryCatalog;

            m_collResourceIds = seqResourceIds.ToArray().AsReadOnly();
            // Without an override the title is the abbreviated titles of known ids joined with ",
            // ", falling back to a simulated abbreviation of the full title when the abbreviated
            // one is empty; unknown ids are skipped. It is computed once here, so later catalog
            // changes do not update it.
            m_strTitle = strTitleOverride ?? ListUtility.EmptyIfNull(m_collResourceIds).
                                                 Select(str => m_libraryCatalog.GetResourceInfo(str, new ResourceFieldSet(ResourceField.AbbreviatedTitle, ResourceField.Title))).WhereNotNull().
                                                 Select(r => r.AbbreviatedTitle.NullIfEmpty() ?? ResourceUtility.SimulateAbbreviatedTitleIfNecessary(r.Title)).
                                                 Join(@", ");

            m_bIsGroupMember = bIsGroupMember;
        }

        /// <summary>
        /// Gets the title of this <see cref="ResourceListMultipleProvider"/>.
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
        /// Determines if this provider is a child of a group. 
        /// </summary>
        public override bool IsGroupMember
        {
            get
            {
                return m_bIsGroupMember;
            }
        }

        /// <summary>
        /// Implements <see cref="object.Equals(object)"/>
        /// </summary>
        public override bool Equals(ResourceListProvider other)
        {
            return Equals(other as ResourceListMultipleProvider);
        }

        ///<summary>
        ///Implements <see cref="System.IEquatable{T}.Equals"/>
        ///</summary>
        public bool Equals(ResourceListMultipleProvider other)
        {
            // Equality and hash use only the ids in order; title and group membership are ignored.
            return other != null && other.m_collResourceIds.SequenceEqual(m_collResourceIds);
        }

        /// <summary>
        /// Implements <see cref="object.Equals(object)"/>.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as ResourceListMultipleProvider);
        }

        /// <summary>
        /// Gets a hash code based on the various data
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeUtility.CombineHashCodes
                   (
                       m_collResourceIds.Select(ObjectUtility.GetHashCode).ToArray());
        }

        /// <summary>
        /// Processes the data necessary to add a save-line associated with this
        /// <see cref="ResourceListMultipleProvider"/> to the specified <paramref name="builder"/>.
        /// </summary>
        protected override void SaveCore(ParametersDictionaryBuilder builder)
        {
            // Only the ids are saved, so a reloaded provider always uses the two-argument
            // constructor: it recomputes its title and is no longer a group member.
            builder.Add("ResourceIds", m_collResourceIds.Join(c_strSeparator));
        }

        /// <summary>
        /// Retrieves a collection of Resource IDs, in sorted order.
        /// </summary>
        /// <returns>A collection of resource IDs.</returns>
        protected override ReadOnlyCollection<string> GetSortedResourceIdsCore(IWorkState state)
        {
            return m_collResourceIds;
        }

        /// <summary>
        /// Loads the requested resource list at the specified <paramref name="dict"/>.
        /// </summary>
        /// <param name="resourceListServices">The resource list services.</param>
        private static ResourceListMultipleProvider LoadCore(ResourceListServices resourceListServices, [NotNull] ParametersDictionary dict)
        {
            string strResourceIds;
            // Empty entries are dropped on split, and a missing key yields null.
            return dict.TryGetValue("ResourceIds", out strResourceIds)
                            ? new ResourceListMultipleProvider(resourceListServices.LibraryCatalog, strResourceIds.Split(new[] { c_strSeparator }, StringSplitOptions.RemoveEmptyEntries))
                            : null;
        }

        /// <summary>
        /// Retrieves the kind associated with this <see cref = "ResourceListMultipleProvider" />.
        /// </summary>
        public static readonly ResourceListProviderKind ProviderKind = new ResourceListProviderKind(new ResourceListProviderKind.Info
        {
            Name = "Multiple",
            ProviderLoader = LoadCore
        });
    }
}
