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
    /// Represents another <see cref="ResourceListProvider"/> repeated over a number of
    /// contained <see cref="ResourceListProvider"/>'s.
    /// </summary>
    public sealed class ResourceListCompositeProvider : ResourceListProvider, IEquatable<ResourceListCompositeProvider>
    {
        /// <summary>
        /// Holds the internal representation of the <see cref="ResourceListProvider"/>'s that are
        /// contained within this <see cref="ResourceListCompositeProvider"/>.
        /// </summary>
        private readonly ReadOnlyCollection<ResourceListProvider> m_collProviders;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceListCompositeProvider"/> class.
        /// </summary>
        /// <param name="seqProviders">The seq resource list providers.</param>
        public ResourceListCompositeProvider(IEnumerable<ResourceListProvider> seqProviders)
        {
            // The sequence is copied once, so later changes to the caller's sequence do not affect
            // this provider; a null sequence throws from ToList.
            m_collProviders = seqProviders.ToList().AsReadOnly();
        }

        /// <summary>
        /// Gets the title of this <see cref="ResourceListCompositeProvider"/>.
        /// </summary>
        /// <value>The <see cref="System.String"/>.</value>
        public override string Title
        {
            // Single-resource members contribute their abbreviated title to keep the joined title
            // short, e.g. two singles and a collection give "Gen, Exod, My Notes".
            get { return m_collProviders.Select(provider => (provider is ResourceListSingleProvider) ? provider.AbbreviatedTitle : provider.Title).Join(@", "); }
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
            return Equals(other as ResourceListCompositeProvider);
        }

        ///<summary>
        ///Implements <see cref="System.IEquatable{T}.Equals"/>
        ///</summary>
        public bool Equals(ResourceListCompositeProvider other)
        {
            // Order matters: the same providers in a different order are not equal.
            return other != null && other.m_collProviders.SequenceEqual(m_collProviders);
        }

        /// <summary>
        /// Implements <see cref="object.Equals(object)"/>.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as ResourceListCompositeProvider);
        }

        /// <summary>
        /// Gets a hash code based on the various data
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeUtility.CombineHashCodes
                (
                    m_collProviders.Select(provider => provider.GetHashCode()).ToArray());
        }

        /// <summary>
        /// Retrieves a reference to the collection of <see cref="ResourceListProvider"/>'s encapsulated
        /// by this <see cref="ResourceListCompositeProvider"/>.
        /// </summary>
        public ReadOnlyCollection<ResourceListProvider> Providers
        {
            get { return m_collProviders; }
        }

        /// <summary>
        /// Processes the data necessary to add a save-line associated with this
        /// <see cref="ResourceListCompositeProvider"/> to the specified <paramref name="builder"/>.
        /// </summary>
        protected override void SaveCore(ParametersDictionaryBuilder builder)
        {
            for (int i = 0; i < m_collProviders.Count; i++)
            {
                ResourceListProvider provider = m_collProviders[i];
                // Each member is saved as its own full save line under Provider0, Provider1, ... ;
                // LoadCore reads these keys back in sequence.
                builder.Add(StringUtility.FormatInvariant("Provider{0}", i), provider.Save());
            }
        }

        /// <summary>
        /// Retrieves a collection of Resource IDs, in sorted order.
        /// </summary>
        /// <returns>A collection of resource IDs.</returns>
        protected override ReadOnlyCollection<string> GetSortedResourceIdsCore(IWorkState state)
        {
            // Member lists are concatenated in provider order and Distinct keeps each id's first
            // occurrence, so the result is not re-sorted across members.
            return (from provider in m_collProviders
                    from id in provider.GetSortedResourceIds(state)
                    select id).Distinct().ToList().AsReadOnly();
        }

        /// <summary>
        /// Loads the core.
        /// </summary>
        /// <param name="resourceListServices">The resource list services.</param>
        /// <param name="paramsSaved">The params saved.</param>
        private static ResourceListCompositeProvider LoadCore
        (
            [NotNull] ResourceListServices resourceListServices,
            [NotNull] ParametersDictionary paramsSaved
        )
        {
            var listProviders = new List<ResourceListProvider>();

            // Stops at the first missing index, so a gap such as Provider0, Provider2 drops
            // everything after the gap.
            for (int i = 0; ; i++)
            {
                string strProvider;
                if (!paramsSaved.TryGetValue(StringUtility.FormatInvariant("Provider{0}", i), out strProvider))
                {
                    break;
                }

                ResourceListProvider provider = resourceListServices.ResourceListProviderManager.Load(resourceListServices, strProvider);
                // Members that fail to load are skipped rather than failing the whole composite.
                if (provider != null)
                {
                    listProviders.Add(provider);
                }
            }

            // Returns null when no member loaded, so an empty composite is never built.
            return listProviders.Count > 0 ? new ResourceListCompositeProvider(listProviders) : null;
        }

        /// <summary>
        /// Retrieves the kind associated with this <see cref="ResourceListCompositeProvider"/>.
        /// </summary>
        public static readonly ResourceListProviderKind ProviderKind = new ResourceListProviderKind(new ResourceListProviderKind.Info
        {
            Name = "Composite",
            ProviderLoader = LoadCore,
        });
         
    }
}
