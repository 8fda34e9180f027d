/*
 * Exposes a biblical knowledge base of one kind as a digital library resource. Each public query
 * passes Culture.Current to an internal overload that takes a culture. That overload checks its
 * arguments and, for most queries, checks that the reference's kind matches the subclass's Kind.
 * It then delegates to the core object inside a keep-alive scope. The core is given at
 * construction and is readonly, so queries, metadata, the cover image and baggage streams all come
 * from the same core. SetSubjectAreas writes a static on the core class rather than on one
 * resource.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Globalization;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
    public abstract class BibleKnowledgebaseResource : StandardResource
    {
        /// <summary>
        /// Does the real work for every member here; it is set only by the internal constructor and
        /// exposed through Core.
        /// </summary>
        private readonly BibleKnowledgebaseResourceCore m_core;

        /// <summary>
        /// The single knowledge-base kind this resource accepts; ValidateKind and ValidateKinds
        /// compare every incoming reference kind against it.
        /// </summary>
        protected abstract BibleKnowledgebaseKind Kind
        {
            get;
        }

        [CanBeNull]
        public BiblicalEntity GetEntity([NotNull] BibleKnowledgebaseReference id)
        {
            return GetEntity(id, Culture.Current);
        }

        [CanBeNull]
        internal BiblicalEntity GetEntity([NotNull] BibleKnowledgebaseReference id, [NotNull] Culture culture)
        {
            if (id == null)
                throw new ArgumentNullException(nameof(id));
            if (culture == null)
                throw new ArgumentNullException(nameof(culture));

            ValidateKind(id.Kind);
            return GetEntities(new[] { id }, culture, WorkState.None).SingleOrDefault();
        }

        [NotNull]
        public ReadOnlyCollection<BiblicalEntity> GetEntities([CanBeNull] IEnumerable<BibleKnowledgebaseReference> ids, [NotNull] IWorkState workState)
        {
            return GetEntities(ids, Culture.Current, workState);
        }

        [NotNull]
        internal ReadOnlyCollection<BiblicalEntity> GetEntities([CanBeNull] IEnumerable<BibleKnowledgebaseReference> ids, [NotNull] Culture culture, [NotNull] IWorkState workState)
        {
            if (culture == null)
                throw new ArgumentNullException(nameof(culture));
            if (workState == null)
                throw new ArgumentNullException(nameof(workState));

            // A null sequence becomes empty, and ToSet drops duplicates so each reference reaches
            // the core once, e.g. [A, A, B] is sent as {A, B}.
            var uniqueIds = ids.EmptyIfNull().ToSet();
            // An empty or null input returns an empty collection without validating kinds or
            // touching the core.
            if (uniqueIds.Count == 0)
                return ListUtility.CreateReadOnlyCollection<BiblicalEntity>();

            // Validation runs on the whole deduplicated set before the core call, so one reference
            // of the wrong kind fails the entire batch.
            ValidateKinds(uniqueIds.Select(x => x.Kind));
            using (new KeepAliveScope(this)) // keep the DL Resource alive while calling its methods
            {
                return m_core.GetEntities(uniqueIds, culture, workState);
            }
        }

        [NotNull]
        public ReadOnlyCollection<string> GetEntityNames([NotNull] BibleKnowledgebaseReference id)
        {
            return GetEntityNames(id, Culture.Current);
        }

        [NotNull]
        internal ReadOnlyCollection<string> GetEntityNames([NotNull] BibleKnowledgebaseReference id, Culture culture)
        {
            if (id == null)
                throw new ArgumentNullException(nameof(id));
            if (culture == null)
                throw new ArgumentNullException(nameof(culture));

            using (new KeepAliveScope(this)) // keep the DL Resource alive while calling its methods
            {
                return m_core.GetEntityNames(id, culture);
            }
        }

        [NotNull]
        public ReadOnlyCollection<BibleKnowledgebaseReference> GetRelatedConcepts([NotNull] BibleKnowledgebaseReference id)
        {
            if (id == null)
                throw new ArgumentNullException(nameof(id));

            // A mismatched kind throws ArgumentException before the core is consulted.
            ValidateKind(id.Kind);
            using (new KeepAliveScope(this)) // keep the DL Resource alive while calling its methods
            {
                return m_core.GetRelatedConcepts(id);
            }
        }

        [NotNull]
        public ReadOnlyCollection<BiblicalEntityRelationshipGroup> GetEntityRelationships([NotNull] BibleKnowledgebaseReference id)
        {
            return GetEntityRelationships(id, Culture.Current);
        }

        [NotNull]
        internal ReadOnlyCollection<BiblicalEntityRelationshipGroup> GetEntityRelationships([NotNull] BibleKnowledgebaseReference id, [NotNull] Culture culture)
        {
            if (id == null)
                throw new ArgumentNullException(nameof(id));
            if (culture == null)
                throw new ArgumentNullException(nameof(culture));

            using (new KeepAliveScope(this)) // keep the DL Resource alive while calling its methods
            {
                return m_core.GetEntityRelationships(id, culture);
            }
        }

        [NotNull]
        public ReadOnlyCollection<BiblicalEntityLemmaInfo> GetLemmas([NotNull] BibleKnowledgebaseReference id)
        {
            if (id == null)
                throw new ArgumentNullException(nameof(id));

            ValidateKind(id.Kind);
            using (new KeepAliveScope(this)) // keep the DL Resource alive while calling its methods
            {
                return m_core.GetLemmas(id);
            }
        }

        [NotNull]
        public ReadOnlyCollection<BibleKnowledgebaseReference> GetSeeAlsoEntities([NotNull] BibleKnowledgebaseReference id, BiblicalEntitySeeAlsoRelation? relationFilter = null)
        {
            if (id == null)
                throw new ArgumentNullException(nameof(id));

            ValidateKind(id.Kind);
            using (new KeepAliveScope(this)) // keep the DL Resource alive while calling its methods
            {
                return m_core.GetSeeAlsoEntities(id, relationFilter);
            }
        }

        [NotNull]
        public ReadOnlyCollection<SeeAlsoLink> GetSeeAlsoLinks([NotNull] BibleKnowledgebaseReference id)
        {
            return GetSeeAlsoLinks(id, Culture.Current);
        }

        [NotNull]
        internal ReadOnlyCollection<SeeAlsoLink> GetSeeAlsoLinks([NotNull] BibleKnowledgebaseReference id, [NotNull] Culture culture)
        {
            if (id == null)
                throw new ArgumentNullException(nameof(id));
            if (culture == null)
                throw new ArgumentNullException(nameof(culture));

            ValidateKind(id.Kind);
            using (new KeepAliveScope(this)) // keep the DL Resource alive while calling its methods
            {
                return m_core.GetSeeAlsoLinks(id, culture);
            }
        }

        [NotNull]
        public ReadOnlyCollection<BiblicalEntityTextSearchResult> FindEntitiesByText([NotNull] string text, [NotNull] IWorkState workState, int? limit = null)
        {
            return FindEntitiesByText(text, Culture.Current, workState, limit);
        }

        [NotNull]
        internal ReadOnlyCollection<BiblicalEntityTextSearchResult> FindEntitiesByText([NotNull] string text, [NotNull] Culture culture, [NotNull] IWorkState workState, int? limit = null)
        {
            if (text == null)
                throw new ArgumentNullException(nameof(text));
            // An empty string is rejected separately from null, so callers get ArgumentException
            // rather than ArgumentNullException.
            if (text.Length == 0)
                throw new ArgumentException("text must not be empty", "text");
            if (culture == null)
                throw new ArgumentNullException(nameof(culture));
            if (workState == null)
                throw new ArgumentNullException(nameof(workState));
            // A null limit is allowed; any given limit must be at least 1, so 0 or -3 throw and 1
            // passes.
            if (limit.HasValue && limit.Value < 1)
                throw new ArgumentOutOfRangeException("limit", limit, "limit must be > 0");

            using (new KeepAliveScope(this)) // keep the DL Resource alive while calling its methods
            {
                return m_core.FindEntitiesByText(text, culture, workState, limit);
            }
        }

        [NotNull]
        public ReadOnlyCollection<BiblicalEntityReferenceSearchResult> FindEntitiesByReference([NotNull] BibleReference reference, [NotNull] IWorkState workState, int? limit = null)
        {
            return FindEntitiesByReference(reference, Culture.Current, workState, limit);
        }

        [NotNull]
        internal ReadOnlyCollection<BiblicalEntityReferenceSearchResult> FindEntitiesByReference([NotNull] BibleReference reference, [NotNull] Culture culture, [NotNull] IWorkState workState, int? limit = null)
        {
            if (reference == null)
                throw new ArgumentNullException(nameof(reference));
            if (culture == null)
                throw new ArgumentNullException(nameof(culture));
            if (workState == null)
                throw new ArgumentNullException(nameof(workState));
            // Same limit rule as the text search: null or a value of 1 or more.
            if (limit.HasValue && limit.Value < 1)
                throw new ArgumentOutOfRangeException("limit", limit, "limit must be > 0");

            using (new KeepAliveScope(this)) // keep the DL Resource alive while calling its methods
            {
                return m_core.FindEntitiesByReference(reference, culture, workState, limit);
            }
        }

        [NotNull]
        public ReadOnlyCollection<BiblicalEntity> FindEntitiesByNameAndReference([NotNull] string nameQueryText, [NotNull] BibleReference reference, [NotNull] IWorkState workState, int? limit = null)
        {
            return FindEntitiesByNameAndReference(nameQueryText, reference, Culture.Current, workState, limit);
        }

        [NotNull]
        internal ReadOnlyCollection<BiblicalEntity> FindEntitiesByNameAndReference([NotNull] string nameQueryText, [NotNull] BibleReference reference, [NotNull] Culture culture, [NotNull] IWorkState workState, int? limit = null)
        {
            // The checks run in parameter order, so with several bad arguments the name is
            // reported first.
            if (nameQueryText == null)
                throw new ArgumentNullException(nameof(nameQueryText));
            if (nameQueryText.Length == 0)
                throw new ArgumentException("nameQueryText must not be empty", "nameQueryText");
            if (reference == null)
                throw new ArgumentNullException(nameof(reference));
            if (culture == null)
                throw new ArgumentNullException(nameof(culture));
            if (workState == null)
                throw new ArgumentNullException(nameof(workState));
            if (limit.HasValue && limit.Value < 1)
                throw new ArgumentOutOfRangeException("limit", limit, "limit must be > 0");

            using (new KeepAliveScope(this)) // keep the DL Resource alive while calling its methods
            {
                return m_core.FindEntitiesByNameAndReference(nameQueryText, reference, culture, workState, limit);
            }
        }

        /// <summary>
        /// The id comes from the core, which reads it from its volume.
        /// </summary>
        public override string ResourceId
        {
            get
            {
                using (new KeepAliveScope(this)) // keep the DL Resource alive while calling its methods
                {
                    return m_core.ResourceId;
                }
            }
        }

        /// <summary>
        /// Maps the resource's Version onto the core's ResourceVersion.
        /// </summary>
        public override string Version
        {
            get
            {
                using (new KeepAliveScope(this)) // keep the DL Resource alive while calling its methods
                {
                    return m_core.ResourceVersion;
                }
            }
        }

        /// <summary>
        /// The constructor is internal, so only types in this assembly can derive from this public
        /// abstract class.
        /// </summary>
        internal BibleKnowledgebaseResource(BibleKnowledgebaseResourceCore core)
        {
            m_core = core;
        }

        internal BibleKnowledgebaseResourceCore Core
        {
            get
            {
                return m_core;
            }
        }

        /// <summary>
        /// A using scope would end when this method returns, but reading happens later, so the
        /// stream itself carries the keep-alive.
        /// </summary>
        protected override Stream OpenBaggageCore(string strPath)
        {
            return m_core.GetBaggageStream(strPath).Wrap(this); // keep the DL Resource alive while reading from our baggage streams
        }

        protected override IResourceMetadata GetResourceMetadata()
        {
            using (new KeepAliveScope(this)) // keep the DL Resource alive while calling its methods
            {
                return m_core.GetResourceMetadata();
            }
        }

        /// <summary>
        /// Passes the core's metadata reader and baggage opener as delegates, so the cover-image
        /// lookup runs them during this call, inside the scope.
        /// </summary>
        protected override byte[] GetCoverImage()
        {
            using (new KeepAliveScope(this)) // keep the DL Resource alive while calling its methods
            {
                return Ldls3XmlMetadataResource.GetCoverImage(m_core.GetResourceDocumentXml, m_core.GetBaggageStream);
            }
        }

        /// <summary>
        /// For example, with Kind X and an incoming kind Y, the message is "Expected kind X but was
        /// Y".
        /// </summary>
        protected void ValidateKind(BibleKnowledgebaseKind kind)
        {
            if (kind != Kind)
                throw new ArgumentException(StringUtility.FormatInvariant("Expected kind {0} but was {1}", Kind, kind));
        }

        /// <summary>
        /// Collects the distinct wrong kinds and lists each once, joined by ", ", so three
        /// references of kinds Y, Y and Z report Y and Z.
        /// </summary>
        protected void ValidateKinds(IEnumerable<BibleKnowledgebaseKind> kinds)
        {
            var incorrectKinds = kinds.Where(kind => kind != Kind).ToSet();
            if (incorrectKinds.Count != 0)
                throw new ArgumentException(StringUtility.FormatInvariant("Expected all kinds to be {0} but found {1}", Kind, StringUtility.Join(incorrectKinds.ToStrings(), ", ")));
        }

        /// <summary>
        /// This is a static setting on the core class, shared by every core rather than one
        /// resource.
        /// </summary>
        public static void SetSubjectAreas(IEnumerable<string> subjectAreas)
        {
            BibleKnowledgebaseResourceCore.EnabledSubjectAreas = subjectAreas;
        }
    }
}
