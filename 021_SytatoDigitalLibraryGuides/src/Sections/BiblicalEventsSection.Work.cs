/*
 * Builds the three lists of a topic guide's events section from the knowledgebase concept behind
 * the key, working on the thread pool and publishing on the sync context. DoWork is an iterator of
 * async actions: each yield either switches threads or offers a cancel point, and the code between
 * yields runs where the last switch left it. The concept's related ids are computed once and feed
 * both the concept's own events and the people, places and things, whose display titles
 * GetEntityTitles collects. All section properties are assigned together after the final switch
 * back.
 */
namespace Sytato.DigitalLibrary.Guides.Sections
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Sytato.DataTypes;
    using Sytato.DataTypes.Bible;
    using Sytato.DataTypes.Specific;
    using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
    using Sytato.DigitalLibrary.Resources.Events;
    using Sytato.Utility;
    using Sytato.Utility.Threading;

    // The section's work (called by OnStartWork) for a topic: the events the concept names, the events that intersect
    // the concept's key passages (each with the key passages it meets), and for each person, place and thing the concept
    // names, the events it takes part in.
    public sealed partial class BiblicalEventsSection
    {
        /// <summary>
        /// Any yield break before the end leaves ConceptRelatedEvents,
        /// EventsIntersectingKeyPassages, Events and HasContent as they were.
        /// </summary>
        private static IEnumerable<AsyncAction> DoWork(BiblicalEventsSection section)
        {
            using (section.StartWorking())
            {
                // Read before the switch to the thread pool. A key whose reference is not a
                // BibleKnowledgebaseReference gives null here, and that ends the work below.
                var resourceLists = section.m_resourceLists;
                var conceptId = section.Key.Reference as BibleKnowledgebaseReference;

                yield return AsyncActions.SwitchToThreadPool;

                var resEvents = resourceLists.OpenBiblicalEvents();
                var resControlledVocabulary = resourceLists.OpenControlledVocabulary();
                if (resEvents == null || resControlledVocabulary == null || conceptId == null)
                    yield break;

                var concept = resControlledVocabulary.GetConcept(conceptId.Value);
                if (concept == null)
                    yield break;

                // Materialised once so that the event lookups and the entity lookups below walk
                // the same ids. UntilCanceled cuts it short on cancel.
                var relatedIds = concept.RelatedBk.UntilCanceled().Select(r => CommonDataTypes.BibleKnowledgebase.CreateReference(r)).ToReadOnlyCollection();
                // Passed where no passage is to be marked in an event's verse list.
                var noReferences = ListUtility.CreateReadOnlyCollection<DataTypeReference>();

                // Ids of kind Event that the events resource does not return are dropped.
                var conceptRelatedEvents = relatedIds.Where(r => r.Kind == BibleKnowledgebaseKind.Event)
                    .Select(r => resEvents.GetEvent(r)).WhereNotNull()
                    .Select(e => new BiblicalEventsReference(e.Title, CreateVerseListRichText(CommonDataTypes.Bible, e.DefiningTexts, noReferences)))
                    .ToReadOnlyCollection();

                yield return AsyncActions.AllowCancel;

                // Each event found once, with every key passage it meets.
                var eventsWithKeyPassages = new Dictionary<BibleKnowledgebaseReference, EventInfoWithMentionedReferences>();
                // Key references are converted to the Bible data type where needed. Any that do
                // not end up as a BibleReference are skipped.
                foreach (var keyPassage in CommonDataTypes.Bible.ConvertIfNeeded(concept.KeyReferences.EmptyIfNull()).OfType<BibleReference>().UntilCanceled())
                {
                    // For example, if passages A and B both meet event E, E gets one entry whose
                    // MentionedReferences is [A, B], in key-passage order.
                    foreach (var eventInfo in resEvents.FindEventsIntersectingReference(keyPassage, AsyncWorkItem.Current))
                        eventsWithKeyPassages.GetOrAddValue(eventInfo.Id, () => new EventInfoWithMentionedReferences(eventInfo)).MentionedReferences.Add(keyPassage);
                }
                var eventsIntersectingKeyPassages = eventsWithKeyPassages.Values
                    .OrderByDescending(x => x.EventInfo.Rank)
                    .Select(x => new BiblicalEventIntersectingKeyPassage(x.EventInfo.Title,
                        CreateVerseListRichText(CommonDataTypes.Bible, x.EventInfo.DefiningTexts, x.MentionedReferences)))
                    .ToReadOnlyCollection();

                yield return AsyncActions.AllowCancel;

                var titles = GetEntityTitles(resourceLists, relatedIds);
                // An entity that no open resource names uses its raw id value as its title.
                // Entities with no events are dropped, and each kept entity's own reference has an
                // empty verse list.
                var events = relatedIds.Where(r => r.Kind == BibleKnowledgebaseKind.Person || r.Kind == BibleKnowledgebaseKind.Place || r.Kind == BibleKnowledgebaseKind.Thing)
                    .UntilCanceled()
                    .Select(r => new
                    {
                        Title = titles.GetValueOrDefault(r) ?? r.Value,
                        Events = resEvents.FindEventsWithBkEntity(r, AsyncWorkItem.Current),
                    })
                    .Where(x => x.Events.Count != 0)
                    .Select(x => new BiblicalEventsRelatedEvent(new BiblicalEventsReference(x.Title, ListUtility.CreateReadOnlyCollection<Sytato.RichText.RichTextElement>()),
                        x.Events.Select(e => new BiblicalEventsReference(e.Title, CreateVerseListRichText(CommonDataTypes.Bible, e.DefiningTexts, noReferences))).ToReadOnlyCollection()))
                    .ToReadOnlyCollection();

                // The section's properties are set only after returning to the sync context.
                yield return AsyncActions.SwitchToSyncContext;

                section.ConceptRelatedEvents = conceptRelatedEvents;
                section.EventsIntersectingKeyPassages = eventsIntersectingKeyPassages;
                section.Events = events;
                section.HasContent = conceptRelatedEvents.Count != 0 || eventsIntersectingKeyPassages.Count != 0 || events.Count != 0;
            }
        }

        // The titles of the people, places and things, from their resources (those not open are left out).
        private static Dictionary<BibleKnowledgebaseReference, string> GetEntityTitles(Sytato.DigitalLibrary.Resources.ResourceLists resourceLists, ReadOnlyCollection<BibleKnowledgebaseReference> ids)
        {
            var titles = new Dictionary<BibleKnowledgebaseReference, string>();
            var resources = new BibleKnowledgebaseResource[] { resourceLists.OpenBiblicalPeople(), resourceLists.OpenBiblicalPlaces(), resourceLists.OpenBiblicalThings() };
            // Later resources overwrite earlier ones for the same id, so a title from things
            // replaces one from places, which replaces one from people.
            foreach (var resource in resources.WhereNotNull())
                foreach (var entity in resource.GetEntities(ids, AsyncWorkItem.Current))
                    titles[entity.Id] = entity.Title;
            return titles;
        }
    }
}
