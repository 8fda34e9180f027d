/*
 * Exposes a referent database resource by validating arguments and forwarding each query to a
 * ReferentDatabaseResourceCore. Calls to the core run inside a KeepAliveScope on this resource,
 * while baggage streams are wrapped with KeepAliveStream instead, tying the resource to the
 * returned stream rather than to the call. The queries map word-number references or a Bible
 * reference to mentions, and a knowledge-base entity to its mention groups or Bible references;
 * each takes an IWorkState that is passed through to the core.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;
using Sytato.Utility.Threading;
using JetBrains.Annotations;

namespace Sytato.DigitalLibrary.Resources.ReferentDatabase
{
    public sealed class ReferentDatabaseResource : StandardResource
    {
        /// <summary>
        /// Used by every member; set once in the constructor and never replaced.
        /// </summary>
        readonly ReferentDatabaseResourceCore m_core;

        /// <summary>
        /// Given a list of intersected references, return a list of mentions
        /// </summary>
        /// <returns>A collection of mentions that intersect the given references. Empty if none.</returns>
        [NotNull]
        public ReadOnlyCollection<ReferentMention> GetMentionsByWordNumbers([NotNull] IEnumerable<DataTypeReference> wordNumbers, [NotNull] IWorkState state)
        {
            if (wordNumbers == null) throw new ArgumentNullException("wordNumbers");
            if (state == null) throw new ArgumentNullException("state");

            // The scope is disposed only after the core call has returned its collection.
            using (new KeepAliveScope(this))
                return Core.GetMentionsByWordNumbers(wordNumbers, state);
        }

        /// <summary>
        /// Given a Bible range, return all people, places and things mentions that it intersects.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<ReferentMention> GetMentionsByBibleReference([NotNull] BibleReference reference, [NotNull] IWorkState state)
        {
            if (reference == null) throw new ArgumentNullException("reference");
            if (state == null) throw new ArgumentNullException("state");

            using (new KeepAliveScope(this))
                return Core.GetMentionsByBibleReference(reference, state);
        }

        /// <summary>
        /// Given an entity reference (currently only person, place, things can be references) return all mention groups that it is associated with.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<ReferentMentionGroup> GetMentionGroupsForEntity([NotNull] BibleKnowledgebaseReference entity, [NotNull] IWorkState state)
        {
            if (entity == null) throw new ArgumentNullException("entity");
            if (state == null) throw new ArgumentNullException("state");

            using (new KeepAliveScope(this))
                return Core.GetMentionGroupsForEntity(entity, state);
        }

        [NotNull]
        public ReadOnlyCollection<BibleReference> GetReferencesForEntity([NotNull] BibleKnowledgebaseReference entity, [NotNull] IWorkState state)
        {
            if (entity == null) throw new ArgumentNullException("entity");
            if (state == null) throw new ArgumentNullException("state");

            using (new KeepAliveScope(this))
                return Core.GetReferencesForEntity(entity, state);
        }

        /// <summary>
        /// Writes a static value on ReferentDatabaseResourceCore, so it affects every resource of
        /// this type, not just one instance.
        /// </summary>
        public static void SetSubjectAreas(IEnumerable<string> subjectAreas)
        {
            ReferentDatabaseResourceCore.EnabledSubjectAreas = subjectAreas;
        }

        internal ReferentDatabaseResource(ReferentDatabaseResourceCore core)
        {
            m_core = core;
        }

        /// <summary>
        /// Even simple property reads open a scope around the core access.
        /// </summary>
        public override string ResourceId { get { using (new KeepAliveScope(this)) return m_core.ResourceId; } }
        public override string Version { get { using (new KeepAliveScope(this)) return m_core.ResourceVersion; } }

        /// <summary>
        /// A scope would end on return while the caller still reads the stream, so the stream is
        /// wrapped together with this resource instead.
        /// </summary>
        protected override Stream OpenBaggageCore(string strPath)
        {
            return KeepAliveStream.Wrap(m_core.GetBaggageStream(strPath), this);
        }

        protected override IResourceMetadata GetResourceMetadata()
        {
            using (new KeepAliveScope(this))
                return m_core.GetResourceMetadata();
        }

        protected override byte[] GetCoverImage()
        {
            // The core's two methods are passed as delegates, so calls GetCoverImage makes to them
            // before returning fall inside this scope.
            using (new KeepAliveScope(this))
                return Ldls3XmlMetadataResource.GetCoverImage(m_core.GetResourceDocumentXml, m_core.GetBaggageStream);
        }

        private ReferentDatabaseResourceCore Core { get { return m_core; } }
    }
}
