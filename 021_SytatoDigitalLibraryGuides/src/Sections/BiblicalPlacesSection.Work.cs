using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
using Sytato.DigitalLibrary.Resources.Media;
using Sytato.DigitalLibrary.Resources.Places;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
  // The section's work (called by OnStartWork), written as the people section does it: the places of the key (a topic's
  // related places, or the places of a passage), their maps and resource images ranked, each place keeping its best media
  // not used by other sections, then the first places shown and their media loaded.
  public sealed partial class BiblicalPlacesSection
  {
    static IEnumerable<AsyncAction> DoWork(BiblicalPlacesSection section)
    {
      Dictionary<BibleKnowledgebaseReference, List<MediaReferenceInfo>> dictFinalMedia;
      ReadOnlyCollection<BiblicalEntity> entities;
      ReadOnlyCollection<BibleKnowledgebaseReference> placeIds;
      ReadOnlyCollection<BibleKnowledgebaseReference> people = ListUtility.CreateReadOnlyCollection<BibleKnowledgebaseReference>();
      ReadOnlyCollection<BibleKnowledgebaseReference> things = ListUtility.CreateReadOnlyCollection<BibleKnowledgebaseReference>();

      using (section.StartWorking())
      {
        var resourceLists = section.GuideServices.ResourceLists;
        var resPlaces = resourceLists.OpenBiblicalPlaces();
        if (resPlaces == null)
          yield break;
        var listMapsResources = resourceLists.OpenAllBiblicalPlacesMaps();

        using (var usedMediaProvider = section.GetUsedMediaProvider())
        {
          var resourceManager = section.GuideServices.ResourceManager;
          var libraryCatalog = section.GuideServices.LibraryCatalog;
          var libraryIndex = section.GuideServices.LibraryIndex;
          var guideKey = section.Key;
          var reference = guideKey.Reference;
          var bibleReference = reference as BibleReference;

          yield return AsyncActions.SwitchToThreadPool;

          if (guideKey is TopicGuideKey)
          {
            var resControlledVocabulary = resourceLists.OpenControlledVocabulary();
            if (resControlledVocabulary == null)
              yield break;

            var conceptRef = resControlledVocabulary.GetConcept(((BibleKnowledgebaseReference) reference).Value);
            if (conceptRef == null)
              yield break;

            placeIds = conceptRef.RelatedBk.UntilCanceled()
              .Select(r => CommonDataTypes.BibleKnowledgebase.CreateReference(r))
              .Where(r => r.Kind == BibleKnowledgebaseKind.Place)
              .ToReadOnlyCollection();
            entities = resPlaces.GetEntities(placeIds, AsyncWorkItem.Current);
          }
          else if (bibleReference != null)
          {
            entities = BibleKnowledgebaseResourceUtility.FindPlacesByReference(bibleReference, resourceLists, AsyncWorkItem.Current);
            placeIds = entities.Select(x => x.Id).ToReadOnlyCollection();
            yield return AsyncActions.AllowCancel;
            people = BibleKnowledgebaseResourceUtility.FindPeopleByReference(bibleReference, resourceLists, AsyncWorkItem.Current).Select(x => x.Id).ToReadOnlyCollection();
            yield return AsyncActions.AllowCancel;
            things = BibleKnowledgebaseResourceUtility.FindThingsByReference(bibleReference, resourceLists, AsyncWorkItem.Current).Select(x => x.Id).ToReadOnlyCollection();
          }
          else
          {
            yield break;
          }

          yield return AsyncActions.AllowCancel;

          // A map of a place ranks one for each of the key's places on it.
          var dictAllMedia = new Dictionary<BibleKnowledgebaseReference, List<MediaReferenceInfo>>();
          foreach (var idPlace in placeIds.UntilCanceled())
          {
            var listMedia = dictAllMedia.GetOrAddValue(idPlace, () => new List<MediaReferenceInfo>());
            foreach (var resMaps in listMapsResources)
              foreach (var strMapId in resMaps.GetMapIds(idPlace.Value))
              {
                var setMapPlaces = new HashSet<string>(resMaps.GetMapPlaces(strMapId));
                listMedia.Add(new MediaReferenceInfo(new BiblicalPlacesMapReference(strMapId), null, placeIds.Count(x => setMapPlaces.Contains(x.Value))));
              }

            listMedia.AddRange(BiblicalSectionsUtility.GetMedia(MediaSearchingUtility.GetMediaQuery(idPlace), resourceManager, libraryCatalog, libraryIndex,
              people, placeIds, things, reference, false, AsyncWorkItem.Current));
            yield return AsyncActions.AllowCancel;
          }

          AsyncAction waitForUsedMedia;
          using (var usedMedia = section.WaitForUsedMedia(usedMediaProvider, out waitForUsedMedia))
          {
            yield return waitForUsedMedia;
            yield return AsyncActions.AllowCancel;

            foreach (var pair in dictAllMedia.ToList())
              dictAllMedia[pair.Key] = pair.Value.Where(info => !usedMedia.Contains(info.Reference)).OrderByDescending(info => info.Rank).ToList();

            // Each place in turn takes its best media item, which no other place may take then.
            dictFinalMedia = BiblicalEntityModel.TakeBestMedia(placeIds, dictAllMedia, c_nMaxMediaPerPlace);

            usedMedia.AddRange(dictFinalMedia.Values.SelectMany(list => list.Select(info => info.Reference)).ToList());
          }
        }

        var entityToReferences = BiblicalEntityModel.GetEntityReferences(placeIds, resourceLists);

        yield return AsyncActions.SwitchToSyncContext;

        var listModels = BiblicalEntityModel.CreateModels(entities, dictFinalMedia, entityToReferences);

        ReadOnlyCollection<BiblicalEntityModel> primaryItems;
        ReadOnlyCollection<BiblicalEntityModel> additionalItems;
        SectionResultsUtility.SplitForDisplay(listModels, out primaryItems, out additionalItems);
        section.PrimaryItems = primaryItems;
        section.AdditionalItems = additionalItems;
        section.HasContent = listModels.Count > 0;

        if (primaryItems == null)
          yield break;

        yield return AsyncActions.SwitchToThreadPool;
        AsyncWorkItem loadItemsMediaWork;
        yield return AsyncActions.Execute(LoadPlacesMediaWork(section, primaryItems, listMapsResources), out loadItemsMediaWork);
        loadItemsMediaWork.Verify();
      }
    }
  }
}
