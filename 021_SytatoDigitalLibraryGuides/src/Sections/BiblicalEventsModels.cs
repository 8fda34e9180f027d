namespace Sytato.DigitalLibrary.Guides.Sections
{
    using System.Collections.ObjectModel;
    using Sytato.RichText;
    using Sytato.Utility;

    /// <summary>
    /// An event (or an entity with events) of the biblical events section: its title and its verses as rich text.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class BiblicalEventsReference
    {
        public BiblicalEventsReference(string title, ReadOnlyCollection<RichTextElement> verses)
        {
            Title = title;
            Verses = verses;
        }

        public string Title { get; private set; }

        public ReadOnlyCollection<RichTextElement> Verses { get; private set; }
    }

    /// <summary>
    /// An entity related to the topic (its title in <see cref="Reference"/>) with the events it takes part in.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class BiblicalEventsRelatedEvent
    {
        public BiblicalEventsRelatedEvent(BiblicalEventsReference reference, ReadOnlyCollection<BiblicalEventsReference> events)
        {
            Reference = reference;
            Events = events;
        }

        public BiblicalEventsReference Reference { get; private set; }

        public ReadOnlyCollection<BiblicalEventsReference> Events { get; private set; }
    }

    /// <summary>
    /// An event that intersects one of the topic's key passages, with its verses (the key passages it meets marked).
    /// </summary>
    [ObjectiveCVisible]
    public sealed class BiblicalEventIntersectingKeyPassage
    {
        public BiblicalEventIntersectingKeyPassage(string eventTitle, ReadOnlyCollection<RichTextElement> intersectingVersesRichText)
        {
            EventTitle = eventTitle;
            IntersectingVersesRichText = intersectingVersesRichText;
        }

        public string EventTitle { get; private set; }

        public ReadOnlyCollection<RichTextElement> IntersectingVersesRichText { get; private set; }
    }
}
