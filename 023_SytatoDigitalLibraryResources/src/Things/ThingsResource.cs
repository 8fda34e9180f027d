using System;
using System.Collections.ObjectModel;
using System.Globalization;
using JetBrains.Annotations;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.Things
{
    /// <summary>
    /// Provides access to a resource of type <see cref="ResourceType.Things"/>.
    /// </summary>
    public sealed class ThingsResource : BibleKnowledgebaseResource
    {
        /// <summary>
        /// Gets a list of the regions that are associated with an instance of a distinct thing.
        /// </summary>
        /// <param name="thingId">The identifier of the thing to check.</param>
        /// <returns>The regions that are associated with an instance of the specified thing.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="thingId"/> is <see langword="null"/>.</exception>
        /// <exception cref="ResourceFailureException">An error occurs reading the resource.</exception>
        [NotNull]
        public ReadOnlyCollection<BiblicalRegion> GetRegions([NotNull] BibleKnowledgebaseReference thingId)
        {
            if (thingId == null) throw new ArgumentNullException("thingId");
            ValidateKind(thingId.Kind);

            // The scope keeps this resource alive for the duration of the core call, so the core
            // is not released while the query is still running.
            using (new KeepAliveScope(this))
            {
                return Core.GetRegions(thingId);
            }
        }

        /// <summary>
        /// Gets measurement data for an instance of a distinct thing.
        /// </summary>
        /// <param name="measureId">The identifier of the measure to check.</param>
        /// <returns>The measurement data for the associated instance of the thing, or <see langword="null"/> if the thing does not have direct measurements.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="measureId"/> is <see langword="null"/>.</exception>
        /// <exception cref="ResourceFailureException">An error occurs reading the resource.</exception>
        [CanBeNull]
        public BiblicalMeasureInfo GetMeasureInfo([NotNull] BibleKnowledgebaseReference measureId)
        {
            // Resolves the caller's culture and the user's location up front so the internal
            // overload always receives non-null values.
            return GetMeasureInfo(measureId, Culture.Current, RegionInfoUtility.GetUserLocation());
        }

        /// <summary>
        /// The culture and region decide how the measurement data is localized; unlike the other
        /// queries, this one does not check the reference's kind before calling the core.
        /// </summary>
        [CanBeNull]
        internal BiblicalMeasureInfo GetMeasureInfo([NotNull] BibleKnowledgebaseReference measureId, [NotNull] Culture culture, [NotNull] RegionInfo region)
        {
            if (measureId == null) throw new ArgumentNullException("measureId");
            if (culture == null) throw new ArgumentNullException("culture");
            if (region == null) throw new ArgumentNullException("region");

            using (new KeepAliveScope(this))
            {
                return Core.GetMeasureInfo(measureId, culture, region);
            }
        }

        /// <summary>
        /// Gets the domains that an instance of a thing might belong to.
        /// </summary>
        /// <param name="thingId">The identifier of the thing to check.</param>
        /// <returns>The domains that the specified thing belongs to.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="thingId"/> is <see langword="null"/>.</exception>
        /// <exception cref="ResourceFailureException">An error occurs reading the resource.</exception>
        [NotNull]
        public ReadOnlyCollection<string> GetDomains([NotNull] BibleKnowledgebaseReference thingId)
        {
            return GetDomains(thingId, Culture.Current);
        }

        /// <summary>
        /// A null culture falls back to the current culture instead of throwing, so this overload
        /// only rejects a null identifier.
        /// </summary>
        [NotNull]
        internal ReadOnlyCollection<string> GetDomains([NotNull] BibleKnowledgebaseReference thingId, [NotNull] Culture culture)
        {
            if (thingId == null) throw new ArgumentNullException("thingId");
            // Rejects references of a different kind before reaching the core, so a place or
            // person reference is never looked up as a thing.
            ValidateKind(thingId.Kind);

            using (new KeepAliveScope(this))
            {
                return Core.GetDomains(thingId, culture ?? Culture.Current);
            }
        }

        /// <summary>
        /// Gets a list of other things that a thing is related to.
        /// </summary>
        /// <param name="thingId">The identifier of the first thing.</param>
        /// <returns>A list of identifiers representing other things that the first thing is related to.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="thingId"/> is <see langword="null"/>.</exception>
        /// <exception cref="ResourceFailureException">An error occurs reading the resource.</exception>
        [NotNull]
        public ReadOnlyCollection<BibleKnowledgebaseReference> GetRelatedTo([NotNull] BibleKnowledgebaseReference thingId)
        {
            if (thingId == null) throw new ArgumentNullException("thingId");
            ValidateKind(thingId.Kind);

            using (new KeepAliveScope(this))
            {
                return Core.GetRelatedTo(thingId);
            }
        }

        /// <summary>
        /// Instances are created only from within the assembly, wrapping a core that the shim
        /// forwards all queries to.
        /// </summary>
        internal ThingsResource(BibleKnowledgebaseResourceCore core)
            : base(core)
        { }

        /// <inheritdoc />
        protected override BibleKnowledgebaseKind Kind
        {
            // Used by ValidateKind to decide which references this resource accepts.
            get { return BibleKnowledgebaseKind.Thing; }
        }
    }
}
