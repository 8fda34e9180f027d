#region Using Directives

using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.Events;
using Sytato.DigitalLibrary.Resources.People;
using Sytato.DigitalLibrary.Resources.Places;
using Sytato.DigitalLibrary.Resources.ReferentDatabase;
using Sytato.DigitalLibrary.Resources.Things;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Threading;

#endregion

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
    /// <summary>
    /// Utility methods for working with the BibleKnowledgebase Resource.
    /// </summary>
    public static class BibleKnowledgebaseResourceUtility
    {
        /// <summary>
        /// Gets all concepts related to the given entity.
        /// </summary>
        /// <param name="entity">The entity whose relationships will be retrieved.</param>
        /// <param name="resourceLists">A set of loaded resource lists.</param>
        /// <returns>
        /// A readonly collection of related concept ids.
        /// </returns>
        public static ReadOnlyCollection<BibleKnowledgebaseReference> GetRelatedConcepts(
            this IBibleKnowledgebaseEntity entity,
            ResourceLists resourceLists)
        {
            if (entity == null)
                throw new ArgumentNullException("entity");

            if (resourceLists == null)
                throw new ArgumentNullException("resourceLists");

            return GetRelatedConcepts(entity.Id, resourceLists);
        }

        /// <summary>
        /// Gets all concepts related to the given entity id.
        /// </summary>
        /// <param name="entityId">The id of the entity whose relationships will be retrieved.</param>
        /// <param name="resourceLists">A set of loaded resource lists.</param>
        /// <returns>
        /// A readonly collection of related concept ids.
        /// </returns>
        public static ReadOnlyCollection<BibleKnowledgebaseReference> GetRelatedConcepts(
            BibleKnowledgebaseReference entityId,
            ResourceLists resourceLists)
        {
            if (entityId == null)
                throw new ArgumentNullException("entityId");

            if (resourceLists == null)
                throw new ArgumentNullException("resourceLists");

            if (entityId.Kind != BibleKnowledgebaseKind.Person &&
                entityId.Kind != BibleKnowledgebaseKind.Place &&
                entityId.Kind != BibleKnowledgebaseKind.Thing &&
                entityId.Kind != BibleKnowledgebaseKind.Event)
            {
                throw new ArgumentException(
                    StringUtility.FormatInvariant("Invalid entityId.Kind == {0}. Must be Person, Place, Thing or Event.", entityId.Kind),
                    "entityId");
            }

            // A fresh empty collection is shared by every early return below when the matching
            // resource is not open.
            var empty = ListUtility.CreateReadOnlyCollection<BibleKnowledgebaseReference>();

            // The kind check above makes the default branch unreachable unless a new kind is added
            // to that check without a case here.
            switch (entityId.Kind)
            {
                case BibleKnowledgebaseKind.Person:
                {
                    var peopleResource = resourceLists.OpenBiblicalPeople();
                    // A resource that is not open yields no related concepts instead of an error,
                    // so callers cannot tell a closed resource from an entity with no relations.
                    if (peopleResource == null)
                        return empty;
                    return peopleResource.GetRelatedConcepts(entityId);
                }
                case BibleKnowledgebaseKind.Place:
                {
                    var placesResource = resourceLists.OpenBiblicalPlaces();
                    if (placesResource == null)
                        return empty;
                    return placesResource.GetRelatedConcepts(entityId);
                }
                case BibleKnowledgebaseKind.Thing:
                {
                    var thingsResource = resourceLists.OpenBiblicalThings();
                    if (thingsResource == null)
                        return empty;
                    return thingsResource.GetRelatedConcepts(entityId);
                }
                case BibleKnowledgebaseKind.Event:
                {
                    var eventsResource = resourceLists.OpenBiblicalEvents();
                    if (eventsResource == null)
                        return empty;
                    // Events expose their links through GetAssociatedConcepts rather than
                    // GetRelatedConcepts, but the result has the same shape.
                    return eventsResource.GetAssociatedConcepts(entityId);
                }
                default: throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Gets the lemmas associated with the entity with the given id.
        /// </summary>
        /// <param name="id">The id of the entity whose lemmas are to be retrieved.</param>
        /// <param name="resourceLists">A set of library resources.</param>
        /// <returns>A readonly collection of lemmas; possibly empty.</returns>
        public static ReadOnlyCollection<BiblicalEntityLemmaInfo> GetLemmas(
            BibleKnowledgebaseReference id,
            ResourceLists resourceLists)
        {
            if (id == null)
                throw new ArgumentNullException("id");

            if (resourceLists == null)
                throw new ArgumentNullException("resourceLists");

            // Events have no lemmas, so unlike GetRelatedConcepts an Event id is rejected here
            // with an ArgumentException.
            if (id.Kind != BibleKnowledgebaseKind.Person &&
                id.Kind != BibleKnowledgebaseKind.Place &&
                id.Kind != BibleKnowledgebaseKind.Thing)
            {
                throw new ArgumentException(StringUtility.FormatInvariant("id.Kind must be Person, Place or Thing but was {0}", id.Kind), "id");
            }

            var empty = ListUtility.CreateReadOnlyCollection<BiblicalEntityLemmaInfo>();

            switch (id.Kind)
            {
                case BibleKnowledgebaseKind.Person:
                {
                    var peopleResource = resourceLists.OpenBiblicalPeople();
                    // As with related concepts, a resource that is not open gives an empty result
                    // rather than an exception.
                    if (peopleResource == null)
                        return empty;
                    return peopleResource.GetLemmas(id);
                }
                case BibleKnowledgebaseKind.Place:
                {
                    PlacesResource placesResource = resourceLists.OpenBiblicalPlaces();
                    if (placesResource == null)
                        return empty;
                    return placesResource.GetLemmas(id);
                }
                case BibleKnowledgebaseKind.Thing:
                {
                    var thingsResource = resourceLists.OpenBiblicalThings();
                    if (thingsResource == null)
                        return empty;
                    return thingsResource.GetLemmas(id);
                }
                default: throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Gets the entities referenced by the given ids.
        /// </summary>
        /// <param name="ids">The ids of the entities to be returned.</param>
        /// <param name="resourceLists">A set of loaded resource lists.</param>
        /// <param name="workState">A state used to support aborting the operation.</param>
        public static ReadOnlyCollection<BiblicalEntity> GetDistinctEntities(
            this IEnumerable<BibleKnowledgebaseReference> ids,
            ResourceLists resourceLists,
            IWorkState workState)
        {
            // Any of these may be null when the resource is not open; the overload below skips a
            // null resource and contributes nothing for that kind.
            PeopleResource peopleResource = resourceLists.OpenBiblicalPeople();
            PlacesResource placesResource = resourceLists.OpenBiblicalPlaces();
            ThingsResource thingsResource = resourceLists.OpenBiblicalThings();
            return GetDistinctEntities(ids, peopleResource, placesResource, thingsResource, workState);
        }

        /// <summary>
        /// Gets the distinct entities from their ids.
        /// </summary>
        /// <param name="ids">The ids.</param>
        /// <param name="peopleResource">The people resource.</param>
        /// <param name="placesResource">The places resource.</param>
        /// <param name="thingsResource">The things resource.</param>
        /// <param name="workState">State of the work.</param>
        public static ReadOnlyCollection<BiblicalEntity> GetDistinctEntities(
            this IEnumerable<BibleKnowledgebaseReference> ids,
            PeopleResource peopleResource,
            PlacesResource placesResource,
            ThingsResource thingsResource,
            IWorkState workState)
        {
            // Collapsing to a set removes duplicate ids, so each entity is fetched once; a null
            // sequence is treated as empty.
            var idsSet = ids
                .EmptyIfNull()
                .ToSet();

            // Returning early avoids asking any resource for entities when there are no ids.
            if (idsSet.Count == 0)
                return ListUtility.CreateReadOnlyCollection<BiblicalEntity>();

            // Each resource receives only the ids of its own kind. Ids of other kinds, such as
            // Event, are silently dropped.
            var mentionedPeople = peopleResource != null
                ? peopleResource.GetEntities(
                    idsSet.Where(x => x.Kind == BibleKnowledgebaseKind.Person),
                    workState)
                : ListUtility.CreateReadOnlyCollection<BiblicalEntity>();

            var mentionedPlaces = placesResource != null
                ? placesResource.GetEntities(
                    idsSet.Where(x => x.Kind == BibleKnowledgebaseKind.Place),
                    workState)
                : ListUtility.CreateReadOnlyCollection<BiblicalEntity>();

            var mentionedThings = thingsResource != null
                ? thingsResource.GetEntities(
                    idsSet.Where(x => x.Kind == BibleKnowledgebaseKind.Thing),
                    workState)
                : ListUtility.CreateReadOnlyCollection<BiblicalEntity>();

            // Higher Rank comes first and ties are broken by Title, so the order is stable across
            // kinds.
            return
                mentionedPeople
                    .Concat(mentionedPlaces)
                    .Concat(mentionedThings)
                    .OrderByDescending(x => x.Rank)
                    .ThenBy(x => x.Title)
                    .ToReadOnlyCollection();
        }

        /// <summary>
        /// Finds the entities by text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="resourceLists">The resource lists.</param>
        /// <param name="workState">State of the work.</param>
        /// <param name="limit">The limit.</param>
        /// <returns></returns>
        public static ReadOnlyCollection<BiblicalEntityTextSearchResult> FindEntitiesByText(
            string text,
            ResourceLists resourceLists,
            IWorkState workState,
            int? limit = null)
        {
            // No argument checks are made here, so a null resourceLists throws a
            // NullReferenceException.
            return FindEntitiesByText(
                text,
                resourceLists.OpenBiblicalPeople(),
                resourceLists.OpenBiblicalPlaces(),
                resourceLists.OpenBiblicalThings(),
                workState,
                limit);
        }

        /// <summary>
        /// Finds the entities by text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="peopleResource">The people resource.</param>
        /// <param name="placesResource">The places resource.</param>
        /// <param name="thingsResource">The things resource.</param>
        /// <param name="workState">State of the work.</param>
        /// <param name="limit">The limit.</param>
        /// <returns></returns>
        public static ReadOnlyCollection<BiblicalEntityTextSearchResult> FindEntitiesByText(
            string text,
            PeopleResource peopleResource,
            PlacesResource placesResource,
            ThingsResource thingsResource,
            IWorkState workState,
            int? limit = null)
        {
            // Each resource applies the limit on its own, so the combined list can hold up to
            // three times the limit. Results are neither re-sorted nor de-duplicated.
            var entities = new List<BiblicalEntityTextSearchResult>();

            if (peopleResource != null)
            {
                entities.AddRange(peopleResource.FindEntitiesByText(text, workState, limit));
            }

            if (placesResource != null)
            {
                entities.AddRange(placesResource.FindEntitiesByText(text, workState, limit));
            }

            if (thingsResource != null)
            {
                entities.AddRange(thingsResource.FindEntitiesByText(text, workState, limit));
            }

            return entities.ToReadOnlyCollection();
        }

        /// <summary>
        /// Finds the entities by reference.
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <param name="resourceLists">The resource lists.</param>
        /// <param name="state">The state.</param>
        /// <param name="limit">The limit.</param>
        /// <returns></returns>
        public static ReadOnlyCollection<BiblicalEntity> FindEntitiesByReference(
            BibleReference reference,
            ResourceLists resourceLists,
            IWorkState state,
            int? limit = null)
        {
            return FindEntitiesByReference(
                reference,
                resourceLists.OpenBiblicalPeople(),
                resourceLists.OpenBiblicalPlaces(),
                resourceLists.OpenBiblicalThings(),
                resourceLists.OpenReferentDatabase(),
                state,
                limit);
        }

        /// <summary>
        /// Finds the entities by reference.
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <param name="resourceLists">The resource lists.</param>
        /// <param name="state">The state.</param>
        /// <param name="limit">The limit.</param>
        /// <returns></returns>
        public static ReadOnlyCollection<BiblicalEntity> FindPeopleByReference(
            BibleReference reference,
            ResourceLists resourceLists,
            IWorkState state,
            int? limit = null)
        {
            // Passing null for the places and things resources restricts the search to people
            // while still using the referent database when it is open.
            return
                FindEntitiesByReference(
                    reference,
                    resourceLists.OpenBiblicalPeople(),
                    null,
                    null,
                    resourceLists.OpenReferentDatabase(),
                    state,
                    limit);
        }

        /// <summary>
        /// Finds the entities by reference.
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <param name="resourceLists">The resource lists.</param>
        /// <param name="state">The state.</param>
        /// <param name="limit">The limit.</param>
        /// <returns></returns>
        public static ReadOnlyCollection<BiblicalEntity> FindPlacesByReference(
            BibleReference reference,
            ResourceLists resourceLists,
            IWorkState state,
            int? limit = null)
        {
            return
                FindEntitiesByReference(
                    reference,
                    null,
                    resourceLists.OpenBiblicalPlaces(),
                    null,
                    resourceLists.OpenReferentDatabase(),
                    state,
                    limit);
        }

        /// <summary>
        /// Finds the entities by reference.
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <param name="resourceLists">The resource lists.</param>
        /// <param name="state">The state.</param>
        /// <param name="limit">The limit.</param>
        /// <returns></returns>
        public static ReadOnlyCollection<BiblicalEntity> FindThingsByReference(
            BibleReference reference,
            ResourceLists resourceLists,
            IWorkState state,
            int? limit = null)
        {
            return
                FindEntitiesByReference(
                    reference,
                    null,
                    null,
                    resourceLists.OpenBiblicalThings(),
                    resourceLists.OpenReferentDatabase(),
                    state,
                    limit);
        }

        /// <summary>
        /// Finds the entities by reference.
        /// </summary>
        private static ReadOnlyCollection<BiblicalEntity> FindEntitiesByReference(
            BibleReference reference,
            PeopleResource peopleResource,
            PlacesResource placesResource,
            ThingsResource thingsResource,
            ReferentDatabaseResource referentDatabaseResource,
            IWorkState state,
            int? limit = null)
        {
            // There are two strategies. When the referent database is open, mention counts from
            // that database drive the ranking. Otherwise each resource's own occurrence counts are
            // used.
            IEnumerable<BiblicalEntity> results;
            ReadOnlyCollection<BiblicalEntity> distinctEntities;
            if (referentDatabaseResource != null)
            {
                var mentions = referentDatabaseResource.GetMentionsByBibleReference(reference, state);

                // If the work is canceled after mentions are fetched, the result is empty rather
                // than partial.
                if (state.Canceled)
                    return ListUtility.CreateReadOnlyCollection<BiblicalEntity>();

                // Counts mentions per entity. For example, 3 mentions of A and 1 of B over 4
                // mentions give A a count of 3 and B a count of 1.
                var mentionCounts = mentions
                    .GroupBy(x => x.Entity)
                    .ToDictionary(x => x.Key, x => x.Count());

                // Entities whose kind has no open resource drop out here, but mentions.Count below
                // still includes their mentions in the total.
                distinctEntities = GetDistinctEntities(mentionCounts.Keys, peopleResource, placesResource, thingsResource, state);

                // Each count satisfies 1 <= count <= mentions.Count, which is the range GetEfIpf
                // requires. Continuing the example, A scores 3/4 times its inverse pericope
                // frequency.
                results = 
                    distinctEntities
                        .OrderByDescending(x => x.GetEfIpf(mentionCounts[x.Id], mentions.Count))
                        .ThenByDescending(x => x.Rank)
                        .ThenBy(x => x.Title);
            }
            else
            {
                // The limit is passed to each resource and applied again at the end, so each kind
                // is truncated before the combined ranking.
                var allResults = new List<BiblicalEntityReferenceSearchResult>();

                if (peopleResource != null)
                {
                    allResults.AddRange(peopleResource.FindEntitiesByReference(reference, state, limit));
                    if (state.Canceled)
                        return ListUtility.CreateReadOnlyCollection<BiblicalEntity>();
                }

                if (placesResource != null)
                {
                    allResults.AddRange(placesResource.FindEntitiesByReference(reference, state, limit));
                    if (state.Canceled)
                        return ListUtility.CreateReadOnlyCollection<BiblicalEntity>();
                }

                // Checking Canceled here is redundant after the earlier returns, but it still
                // holds when no people or places resource is open.
                if (!state.Canceled && thingsResource != null)
                {
                    allResults.AddRange(thingsResource.FindEntitiesByReference(reference, state, limit));
                    if (state.Canceled)
                        return ListUtility.CreateReadOnlyCollection<BiblicalEntity>();
                }

                // The total is summed across all kinds, so each entity's score is its share of
                // every occurrence found for the reference.
                var totalEntityCount = allResults.Sum(x => x.OccurrenceCount);

                // If any OccurrenceCount is below 1, or the total is 0, GetEfIpf throws once the
                // ordering is enumerated.
                results =
                    allResults
                        .OrderByDescending(x => x.Entity.GetEfIpf(x.OccurrenceCount, totalEntityCount))
                        .ThenByDescending(x => x.Entity.Rank)
                        .ThenBy(x => x.Entity.Title)
                        .Select(x => x.Entity);
            }
            // The ordering is deferred, so the sort and any GetEfIpf range errors happen here,
            // while the collection is built.
            return (limit.HasValue ? results.Take(limit.Value) : results).ToReadOnlyCollection();
        }

        /// <summary>
        /// Uses the name text search intent in conjunction with its verse reference.
        /// The engine searches surface text forms and verse ids of all entities 
        /// and weights matched verses over matched names. 
        /// </summary>
        /// <param name="nameQueryText">The text to be searched in base name texts of entities.</param>
        /// <param name="reference">The reference to be compared with verses associated with each entity.</param>
        /// <param name="resourceLists">The resource lists.</param>
        /// <param name="workState">State of the work.</param>
        /// <param name="limit">The limit.</param>
        public static ReadOnlyCollection<BiblicalEntity> FindEntitiesByNameAndReference(
            string nameQueryText,
            BibleReference reference,
            ResourceLists resourceLists,
            IWorkState workState,
            int? limit = null)
        {
            return 
                FindEntitiesByNameAndReference(
                    nameQueryText, 
                    reference, 
                    resourceLists.OpenBiblicalPeople(), 
                    resourceLists.OpenBiblicalPlaces(), 
                    resourceLists.OpenBiblicalThings(), 
                    workState, 
                    limit);
        }

        /// <summary>
        /// Uses the name text search intent in conjunction with its verse reference.
        /// The engine searches surface text forms and verse ids of all entities 
        /// and weights matched verses over matched names. 
        /// </summary>
        /// <param name="nameQueryText">The text to be searched in base name texts of entities.</param>
        /// <param name="reference">The reference to be compared with verses associated with each entity.</param>
        /// <param name="peopleResource">The people resource.</param>
        /// <param name="placesResource">The places resource.</param>
        /// <param name="thingsResource">The things resource.</param>
        /// <param name="workState">State of the work.</param>
        /// <param name="limit">The limit.</param>
        public static ReadOnlyCollection<BiblicalEntity> FindEntitiesByNameAndReference(
            string nameQueryText,
            BibleReference reference,
            PeopleResource peopleResource,
            PlacesResource placesResource,
            ThingsResource thingsResource,
            IWorkState workState,
            int? limit = null)
        {
            // No argument checks are made; null resources are skipped.
            var entities = new List<BiblicalEntity>();

            // The limit is conservative - each search engine may return duplicate matching entities.
            if (peopleResource != null)
            {
                entities.AddRange(peopleResource.FindEntitiesByNameAndReference(nameQueryText, reference, workState, limit));
            }
            if (placesResource != null)
            {
                entities.AddRange(placesResource.FindEntitiesByNameAndReference(nameQueryText, reference, workState, limit));
            }
            if (thingsResource != null)
            {
                entities.AddRange(thingsResource.FindEntitiesByNameAndReference(nameQueryText, reference, workState, limit));
            }

            // Dedupes by Id and keeps the first occurrence, so people come before places and
            // places before things. The limit is not applied again, so the result can exceed it.
            return entities
                .DistinctBy(entity => entity.Id)
                .ToReadOnlyCollection();
        }
    }
}
