/*
 * A guide section for topic keys that holds three lists of biblical events: events grouped under a
 * reference, events tied to the key concept, and events whose verses intersect key passages. The
 * lists sit in change-notifying properties. Clear resets all three to null. OnStartWork hands the
 * loading to DoWork. GetReferenceGroups turns every event in the three lists into a sorted,
 * de-duplicated group of Bible references. ExportToRichTextCore renders the same lists as
 * paragraphs under a section heading.
 */
namespace Sytato.DigitalLibrary.Guides.Sections
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Collections.ObjectModel;
    using Sytato.DataTypes;
    using Sytato.DataTypes.Bible;
    using Sytato.DataTypes.RichText;
    using Sytato.DataTypes.Specific;
    using Sytato.DigitalLibrary.Resources;
    using Sytato.DigitalLibrary.Resources.Events;
    using Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary;
    using Sytato.RichText;
    using Sytato.Utility;
    using Sytato.Utility.Threading;

    /// <summary>
    /// This section lists the biblical events related to the keys of the guide.
    /// </summary>
    [ObjectiveCVisible]
    public sealed partial class BiblicalEventsSection : GuideSection
    {
        /// <summary>
        /// Checked for null in the constructor and passed unchanged to every copy made by OnCopy.
        /// </summary>
        private readonly ResourceLists m_resourceLists;
        /// <summary>
        /// Not null-checked. GetReferenceGroups builds its reference comparer from it, so it sets
        /// the sort order of each group's references.
        /// </summary>
        private readonly ReadOnlyCollection<BibleDataType> m_bibleDataTypes;
        /// <summary>
        /// These three backing fields stay null until assigned through their properties, and Clear
        /// sets them back to null.
        /// </summary>
        private ReadOnlyCollection<BiblicalEventsRelatedEvent> m_events;
        private ReadOnlyCollection<BiblicalEventsReference> m_conceptRelatedEvents;
        private ReadOnlyCollection<BiblicalEventIntersectingKeyPassage> m_eventsIntersectingKeyPassages;
        /// <summary>
        /// The property name is read from the lambda, not written as a string, and is passed to
        /// SetPropertyField as the name of the changed property.
        /// </summary>
        public static readonly string EventsProperty = ExpressionUtility.GetPropertyName<BiblicalEventsSection, ReadOnlyCollection<BiblicalEventsRelatedEvent>>(x => x.Events);
        public static readonly string ConceptRelatedEventsProperty = ExpressionUtility.GetPropertyName<BiblicalEventsSection, ReadOnlyCollection<BiblicalEventsReference>>(x => x.ConceptRelatedEvents);
        public static readonly string EventsIntersectingKeyPassagesProperty = ExpressionUtility.GetPropertyName<BiblicalEventsSection, ReadOnlyCollection<BiblicalEventIntersectingKeyPassage>>(x => x.EventsIntersectingKeyPassages);

        public BiblicalEventsSection(ResourceLists resourceLists, ReadOnlyCollection<BibleDataType> bibleDataTypes)
        {
            if (resourceLists == null)
                throw new ArgumentNullException("resourceLists");

            m_resourceLists = resourceLists;
            m_bibleDataTypes = bibleDataTypes;
        }

        public override string Name
        {
            get
            {
                // A fixed identifier, unlike Title, Description and SortTitle, which come from
                // resources.
                return "BiblicalEvents";
            }
        }

        public override string Title
        {
            get { return OurResources.BiblicalEventsSectionTitle; }
        }

        public override string Description
        {
            get { return OurResources.BiblicalEventsSectionDescription; }
        }

        public override string SortTitle
        {
            get { return OurResources.BiblicalEventsSectionTitle; }
        }

        public override int Version
        {
            get { return 1; }
        }

        /// <summary>
        /// Gets or sets the events.
        /// </summary>
        public ReadOnlyCollection<BiblicalEventsRelatedEvent> Events
        {
            get
            {
                // Each of the three getters runs the base class's VerifyAccess check before
                // returning its field.
                VerifyAccess();
                return m_events; 
            }

            set 
            { 
                // Events has a public setter, while ConceptRelatedEvents and
                // EventsIntersectingKeyPassages can only be set inside this class.
                SetPropertyField(EventsProperty, value, ref m_events); 
            }
        }

        /// <summary>
        /// Gets the concept related events.
        /// </summary>
        public ReadOnlyCollection<BiblicalEventsReference> ConceptRelatedEvents
        {
            get
            {
                VerifyAccess();
                return m_conceptRelatedEvents;
            }

            private set
            {
                SetPropertyField(ConceptRelatedEventsProperty, value, ref m_conceptRelatedEvents);
            }
        }

        /// <summary>
        /// Gets the events that intersect key passages.
        /// </summary>
        public ReadOnlyCollection<BiblicalEventIntersectingKeyPassage> EventsIntersectingKeyPassages
        {
            get
            {
                VerifyAccess();
                return m_eventsIntersectingKeyPassages;
            }

            private set
            {
                SetPropertyField(EventsIntersectingKeyPassagesProperty, value, ref m_eventsIntersectingKeyPassages);
            }
        }

        /// <summary>
        /// Groups are added in a fixed order: concept-related events, then events intersecting key
        /// passages, then the inner events of each Events entry. Each group keeps only the
        /// RichTextReference elements of its verses, removes duplicate references, and sorts the
        /// rest with the comparer. For example, verses holding a text run plus references Gen 2:1,
        /// Gen 1:1 and Gen 2:1 give Gen 1:1, Gen 2:1. All three lists are enumerated, so none of
        /// them may be null when this runs.
        /// </summary>
        public override IEnumerable<AsyncAction> GetReferenceGroups()
        {
            var groups = new List<ReferenceGroup>();
            var referenceComparer = ReferenceComparisonUtility.CreateComparer(m_bibleDataTypes);

            groups.AddRange(ConceptRelatedEvents.Select(relatedEvent =>
                    new ReferenceGroup(relatedEvent.Title,
                        relatedEvent.Verses.OfType<RichTextReference>().Select(x => x.Reference).Distinct().Order(referenceComparer))));

            groups.AddRange(EventsIntersectingKeyPassages.Select(intersectingEvent =>
                    new ReferenceGroup(intersectingEvent.EventTitle,
                        intersectingEvent.IntersectingVersesRichText.OfType<RichTextReference>().Select(x => x.Reference).Distinct().Order(referenceComparer))));

            // SelectMany flattens the nested events. The outer entry's own Reference yields no
            // group; only its inner events do.
            groups.AddRange(Events.SelectMany(x => x.Events).Select(relatedEvent =>
                    new ReferenceGroup(relatedEvent.Title,
                        relatedEvent.Verses.OfType<RichTextReference>().Select(x => x.Reference).Distinct().Order(referenceComparer))));

            // Because this is an iterator, the groups are built only when the sequence is
            // enumerated, and then they come back as a single already-completed action.
            yield return AsyncActions.Return(groups.ToReadOnlyCollection());
        }

        public override bool SupportsSaveAsPassageList
        {
            get { return true; }
        }

        protected override bool OnSupportsKind(GuideKeyKind kind)
        {
            // Only topic keys are supported; every other kind is rejected.
            return kind == GuideKeyKind.Topic;
        }

        protected override GuideSection OnCopy()
        {
            // Only the constructor inputs are copied. The new section starts with all three lists
            // unset.
            return new BiblicalEventsSection(this.m_resourceLists, this.m_bibleDataTypes);
        }

        /// <summary>
        /// Events, ConceptRelatedEvents and EventsIntersectingKeyPassages are all reset here.
        /// </summary>
        protected override void Clear()
        {
            Events = null;
            ConceptRelatedEvents = null;
            EventsIntersectingKeyPassages = null;
        }

        protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
        {
            // The section heading comes first, and every paragraph after it is appended to the
            // same flat list.
            var elements = new List<RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));

            foreach (var intersectingEvent in EventsIntersectingKeyPassages)
            {
                // Each using block opens a paragraph with margin (0, 4, 0, 4), and the runs added
                // inside the block belong to that paragraph.
                using (RichTextUtility.AddScopedElement(elements, new RichTextParagraph
                {
                    Margin = new RichTextFrameThickness(0, 4, 0, 4)
                }))
                {
                    elements.Add(new RichTextRun { Text = intersectingEvent.EventTitle, FontBold = true });
                    // Intersecting events separate the title from the verses with a plain space,
                    // while concept-related events below use " • ".
                    elements.Add(new RichTextRun { Text = " " });
                    elements.AddRange(intersectingEvent.IntersectingVersesRichText);
                }
            }
            foreach (var relatedEvent in ConceptRelatedEvents)
            {
                using (RichTextUtility.AddScopedElement(elements, new RichTextParagraph
                {
                    Margin = new RichTextFrameThickness(0, 4, 0, 4)
                }))
                {
                    elements.Add(new RichTextRun { Text = relatedEvent.Title, FontBold = true });
                    elements.Add(new RichTextRun { Text = " • " });
                    elements.AddRange(relatedEvent.Verses);
                }
            }

            // Each Events entry is written as a bold paragraph for its reference title. Each of
            // its inner events follows in its own paragraph, whose margin has a first value of 8
            // instead of 0, so the inner events are set apart from the heading.
            foreach (var relatedEvent in Events)
            {
                using (RichTextUtility.AddScopedElement(elements, new RichTextParagraph
                {
                    Margin = new RichTextFrameThickness(0, 4, 0, 4)
                }))
                {
                    elements.Add(new RichTextRun { Text = relatedEvent.Reference.Title, FontBold = true });
                }

                foreach (var evt in relatedEvent.Events)
                {
                    using (RichTextUtility.AddScopedElement(elements, new RichTextParagraph { Margin = new RichTextFrameThickness(8, 4, 4, 4) }))
                    {
                        elements.Add(new RichTextRun { Text = evt.Title });
                    }
                }
            }

            return elements;
        }

        protected override IEnumerable<AsyncAction> OnStartWork()
        {
            // The work itself is done by DoWork, which receives this section as an argument.
            return DoWork(this);
        }

        /// <summary>
        /// Pairs an EventInfo with a list of mentioned references. The list starts empty and is
        /// exposed directly, so callers fill it by adding to the returned list.
        /// </summary>
        class EventInfoWithMentionedReferences
        {
            private readonly EventInfo m_eventInfo;
            public EventInfoWithMentionedReferences(EventInfo eventInfo)
            {
                m_eventInfo = eventInfo;
                m_mentionedReferences = new List<BibleReference>();
            }

            private readonly List<BibleReference> m_mentionedReferences;
            public EventInfo EventInfo { get { return m_eventInfo; } }
            public List<BibleReference> MentionedReferences { get { return m_mentionedReferences; } }
        }

        /// <summary>
        /// The references are formatted by BiblicalEventsFormatUtility, then a bullet run is placed
        /// in front. For example, formatted elements A, B become "• ", A, B, returned as a
        /// read-only collection.
        /// </summary>
        static ReadOnlyCollection<RichTextElement> CreateVerseListRichText(DataType dataType, IEnumerable<DataTypeReference> keyReferences, IEnumerable<DataTypeReference> mentionedReferences)
        {
            return BiblicalEventsFormatUtility.FormatReferences(dataType, keyReferences, mentionedReferences)
                .Prepend(new RichTextRun { Text = "• " }).ToReadOnlyCollection();
        }
    }
}
