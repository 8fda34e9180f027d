/*
 * Builds the places section's models for a guide key on the thread pool, publishes them on the
 * sync context, then loads media for the displayed places. The key's places come with its people
 * and things, which are passed on to rank resource images. Each place collects maps from every
 * maps resource plus images, and TakeBestUnusedMedia chooses among them, with c_nMaxMediaPerPlace,
 * once the media used by other sections is known. The models are split into primary and additional
 * items, and only the primary items have their media loaded, in a nested work item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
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
      // Declared outside the using blocks because they are filled inside them and read after the
      // used-media provider is disposed.
      Dictionary<BibleKnowledgebaseReference, List<MediaReferenceInfo>> dictFinalMedia;
      ReadOnlyCollection<BiblicalEntity> entities;
      ReadOnlyCollection<BibleKnowledgebaseReference> placeIds;
      ReadOnlyCollection<BibleKnowledgebaseReference> people;
      ReadOnlyCollection<BibleKnowledgebaseReference> things;

      using (section.StartWorking())
      {
        var resourceLists = section.GuideServices.ResourceLists;
        var resPlaces = resourceLists.OpenBiblicalPlaces();
        // Without the places resource the work ends before any section property is set.
        if (resPlaces == null)
          yield break;
        var listMapsResources = resourceLists.OpenAllBiblicalPlacesMaps();

        // The provider stays open until TakeBestUnusedMedia has run.
        using (var usedMediaProvider = section.GetUsedMediaProvider())
        {
          var resourceManager = section.GuideServices.ResourceManager;
          var libraryCatalog = section.GuideServices.LibraryCatalog;
          var libraryIndex = section.GuideServices.LibraryIndex;
          // Services and the key's reference are read before the switch to the thread pool.
          var reference = section.Key.Reference;

          yield return AsyncActions.SwitchToThreadPool;

          // Out parameters come in people, places, things order. placeIds drives the media loop
          // and the entity references.
          entities = BiblicalEntityModel.FindKeyEntities(section.Key, BibleKnowledgebaseKind.Place, resourceLists, resPlaces.GetEntities, out people, out placeIds, out things);
          if (entities == null)
            yield break;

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
                // For example, with key places A, B and C and a map showing A and C, the map is
                // added to both A's and C's lists with rank 2.
                listMedia.Add(new MediaReferenceInfo(new BiblicalPlacesMapReference(strMapId), null, placeIds.Count(x => setMapPlaces.Contains(x.Value))));
              }

            // Resource images follow the maps in each place's list.
            listMedia.AddRange(BiblicalSectionsUtility.GetMedia(MediaSearchingUtility.GetMediaQuery(idPlace), resourceManager, libraryCatalog, libraryIndex,
              people, placeIds, things, reference, false, AsyncWorkItem.Current));
            // A cancel point after each place, because each one queries every maps resource and
            // the library.
            yield return AsyncActions.AllowCancel;
          }

          AsyncAction waitForUsedMedia;
          using (var usedMedia = section.WaitForUsedMedia(usedMediaProvider, out waitForUsedMedia))
          {
            // Waits until other sections have reported their media before usedMedia is read.
            yield return waitForUsedMedia;
            yield return AsyncActions.AllowCancel;

            dictFinalMedia = BiblicalEntityModel.TakeBestUnusedMedia(placeIds, dictAllMedia, usedMedia, c_nMaxMediaPerPlace);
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

        // When SplitForDisplay gives no primary items, no media loading is started.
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
