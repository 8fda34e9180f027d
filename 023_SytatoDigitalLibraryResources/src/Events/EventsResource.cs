/*
 * Exposes an events data set (events, their kinds, links, Bible mentions, associated entities and
 * time periods) as a resource, by forwarding every query to an EventsResourceCore supplied at
 * construction. Most public methods reject null arguments first, then open a KeepAliveScope on
 * this resource and return whatever the core returns, so the scope spans the whole core call.
 * Baggage streams use KeepAliveStream.Wrap instead of a scope. The core is stored once in a
 * readonly field and shared by every member; no member keeps other state, so calls need no
 * particular order.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using JetBrains.Annotations;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;
using Sytato.Utility.Threading;
using CommonDataTypes = Sytato.DataTypes.CommonDataTypes;

namespace Sytato.DigitalLibrary.Resources.Events
{
    public sealed class EventsResource : StandardResource
    {
        [CanBeNull]
        public EventInfo GetEvent([NotNull] BibleKnowledgebaseReference eventReference)
        {
            // The check runs before the scope is opened, so a null reference fails at once and the
            // core never receives it.
            if (eventReference == null) throw new ArgumentNullException("eventReference");

            // The return expression is evaluated inside the using statement, so the scope is
            // disposed only after the core call finishes or throws.
            using (new KeepAliveScope(this))
                return Core.GetEvent(eventReference);
        }

        /// <summary>
        /// Only text is checked; state and resultLimit go to the core unchanged, including a null
        /// limit.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<EventInfo> FindEventsMatchingText([NotNull] string text, IWorkState state,
            int? resultLimit = null)
        {
            if (text == null) throw new ArgumentNullException("text");

            using (new KeepAliveScope(this))
                return Core.FindEventsMatchingText(text, state, resultLimit);
        }

        [NotNull]
        public ReadOnlyCollection<EventInfo> FindEventsWithBkEntity(
            [NotNull] BibleKnowledgebaseReference entityReference, IWorkState state, int? resultLimit = null)
        {
            if (entityReference == null) throw new ArgumentNullException("entityReference");

            using (new KeepAliveScope(this))
                return Core.FindEventsWithBkEntity(entityReference, state, resultLimit);
        }

        [NotNull]
        public ReadOnlyCollection<EventInfo> FindEventsIntersectingReference([NotNull] BibleReference reference,
            IWorkState state, int? resultLimit = null)
        {
            if (reference == null) throw new ArgumentNullException("reference");
            // Only references whose DataType equals CommonDataTypes.Bible are accepted. Any other
            // data type is rejected with ArgumentException before the scope is opened or the core
            // is called.
            if (reference.DataType != CommonDataTypes.Bible) throw new ArgumentException("Bible reference must be of CommonDataTypes.Bible type", "reference");

            using (new KeepAliveScope(this))
                return Core.FindEventsIntersectingReference(reference, state, resultLimit);
        }

        [NotNull]
        public ReadOnlyCollection<EventKind> GetEventKinds([NotNull] BibleKnowledgebaseReference eventReference)
        {
            if (eventReference == null) throw new ArgumentNullException("eventReference");

            using (new KeepAliveScope(this))
                return Core.GetEventKinds(eventReference);
        }

        [NotNull]
        public ReadOnlyCollection<SeeAlsoLink> GetEventLinks([NotNull] BibleKnowledgebaseReference eventReference)
        {
            if (eventReference == null) throw new ArgumentNullException("eventReference");

            using (new KeepAliveScope(this))
                return Core.GetEventLinks(eventReference);
        }

        [NotNull]
        public ReadOnlyCollection<BibleReference> GetEventMentions([NotNull] BibleKnowledgebaseReference eventReference)
        {
            if (eventReference == null) throw new ArgumentNullException("eventReference");

            using (new KeepAliveScope(this))
                return Core.GetEventMentions(eventReference);
        }

        [NotNull]
        public ReadOnlyCollection<BibleKnowledgebaseReference> GetPossiblySameEvents(
            [NotNull] BibleKnowledgebaseReference eventReference)
        {
            if (eventReference == null) throw new ArgumentNullException("eventReference");

            using (new KeepAliveScope(this))
                return Core.GetPossiblySameEvents(eventReference);
        }

        [NotNull]
        public ReadOnlyCollection<BibleKnowledgebaseReference> GetAssociatedPeople(
            [NotNull] BibleKnowledgebaseReference eventReference)
        {
            if (eventReference == null) throw new ArgumentNullException("eventReference");

            using (new KeepAliveScope(this))
                return Core.GetAssociatedPeople(eventReference);
        }

        [NotNull]
        public ReadOnlyCollection<BibleKnowledgebaseReference> GetAssociatedPlaces(
            [NotNull] BibleKnowledgebaseReference eventReference)
        {
            if (eventReference == null) throw new ArgumentNullException("eventReference");

            using (new KeepAliveScope(this))
                return Core.GetAssociatedPlaces(eventReference);
        }

        [NotNull]
        public ReadOnlyCollection<BibleKnowledgebaseReference> GetAssociatedThings(
            [NotNull] BibleKnowledgebaseReference eventReference)
        {
            if (eventReference == null) throw new ArgumentNullException("eventReference");

            using (new KeepAliveScope(this))
                return Core.GetAssociatedThings(eventReference);
        }

        [NotNull]
        public ReadOnlyCollection<BibleKnowledgebaseReference> GetAssociatedConcepts(
            [NotNull] BibleKnowledgebaseReference eventReference)
        {
            if (eventReference == null) throw new ArgumentNullException("eventReference");

            using (new KeepAliveScope(this))
                return Core.GetAssociatedConcepts(eventReference);
        }

        [NotNull]
        public ReadOnlyCollection<BibleKnowledgebaseReference> GetAssociatedTimelineEvents(
            [NotNull] BibleKnowledgebaseReference eventReference)
        {
            if (eventReference == null) throw new ArgumentNullException("eventReference");

            using (new KeepAliveScope(this))
                return Core.GetAssociatedTimelineEvents(eventReference);
        }

        [NotNull]
        public ReadOnlyCollection<EventTimePeriod> GetTimePeriodHierarchy(
            [NotNull] BibleKnowledgebaseReference eventReference)
        {
            if (eventReference == null) throw new ArgumentNullException("eventReference");

            using (new KeepAliveScope(this))
                return Core.GetTimePeriodHierarchy(eventReference);
        }

        /// <summary>
        /// Unlike the other queries, this one does not check its argument: a null timePeriodId is
        /// passed straight to the core, and the core decides what a null id means.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<EventTimePeriod> GetChildTimePeriods([CanBeNull] string timePeriodId)
        {
            using (new KeepAliveScope(this))
                return Core.GetChildTimePeriods(timePeriodId);
        }

        [CanBeNull]
        public EventInfo GetEventForTimePeriod([NotNull] string timePeriodId)
        {
            // The same kind of id is required here, although GetChildTimePeriods accepts null.
            if (timePeriodId == null) throw new ArgumentNullException("timePeriodId");

            using (new KeepAliveScope(this))
                return Core.GetEventForTimePeriod(timePeriodId);
        }

        /// <summary>
        /// ResourceId and Version read m_core directly rather than going through Core, which
        /// returns the same field. They also read it inside a KeepAliveScope.
        /// </summary>
        public override string ResourceId
        {
            get
            {
                using (new KeepAliveScope(this))
                    return m_core.ResourceId;
            }
        }

        public override string Version
        {
            get
            {
                using (new KeepAliveScope(this))
                    return m_core.ResourceVersion;
            }
        }

        /// <summary>
        /// This member opens no KeepAliveScope. The core's stream is passed to KeepAliveStream.Wrap
        /// together with this resource, and the wrapper is what callers receive.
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

        /// <summary>
        /// The core's GetResourceDocumentXml and GetBaggageStream are passed as method groups, not
        /// called here. Ldls3XmlMetadataResource.GetCoverImage decides whether to call them, and
        /// any call it makes before returning happens while the scope is open.
        /// </summary>
        protected override byte[] GetCoverImage()
        {
            using (new KeepAliveScope(this))
                return Ldls3XmlMetadataResource.GetCoverImage(m_core.GetResourceDocumentXml, m_core.GetBaggageStream);
        }

        /// <summary>
        /// Instances are created only inside this assembly, from a ready core. The core is not
        /// null-checked, so a null core would throw NullReferenceException on the first member that
        /// uses it.
        /// </summary>
        internal EventsResource(EventsResourceCore core)
        {
            m_core = core;
        }

        /// <summary>
        /// This field is assigned only in the constructor and is the single object that all queries
        /// and overrides forward to.
        /// </summary>
        private readonly EventsResourceCore m_core;
        /// <summary>
        /// The query methods read the core through this property. It adds nothing beyond returning
        /// m_core.
        /// </summary>
        private EventsResourceCore Core
        {
            get { return m_core; }
        }
    }
}
