/*
 * Builds the things section's models for a guide key on the thread pool, publishes them on the
 * sync context, then loads media for the displayed things. Each of the key's things gathers
 * resource images, searched with the key's people, places and things and its reference.
 * TakeBestUnusedMedia picks among them, with c_nMaxMediaPerThing, once other sections' used media
 * is known. Unlike the places section there are no maps, and the closing media load is started
 * without first switching back to the thread pool.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
using Sytato.DigitalLibrary.Resources.Media;
using Sytato.DigitalLibrary.Resources.Things;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    // The section's work (called by OnStartWork), written as the people section does it: the things of the key (a topic's
    // related things, or the things of a passage), their resource images ranked, each thing keeping its best images not
    // used by other sections, then the first things shown and their media loaded.
    public sealed partial class BiblicalThingsSection
    {
        /// <summary>
        /// Any yield break before the end leaves PrimaryItems, AdditionalItems and HasContent as
        /// they were.
        /// </summary>
        private static IEnumerable<AsyncAction> DoWork(BiblicalThingsSection section)
        {
            // Declared here because they are filled inside the using blocks and read after the
            // used-media provider is disposed.
            Dictionary<BibleKnowledgebaseReference, List<MediaReferenceInfo>> dictFinalMedia;
            ReadOnlyCollection<BiblicalEntity> entities;
            ReadOnlyCollection<BibleKnowledgebaseReference> thingIds;
            ReadOnlyCollection<BibleKnowledgebaseReference> people;
            ReadOnlyCollection<BibleKnowledgebaseReference> places;

            using (section.StartWorking())
            {
                ResourceLists resourceLists = section.GuideServices.ResourceLists;
                ThingsResource resThings = resourceLists.OpenBiblicalThings();
                // Without the things resource nothing is searched or set.
                if (resThings == null)
                    yield break;

                using (var usedMediaProvider = section.GetUsedMediaProvider())
                {
                    var resourceManager = section.GuideServices.ResourceManager;
                    var libraryCatalog = section.GuideServices.LibraryCatalog;
                    var libraryIndex = section.GuideServices.LibraryIndex;
                    // Services and the key's reference are read before the switch to the thread
                    // pool.
                    var reference = section.Key.Reference;

                    yield return AsyncActions.SwitchToThreadPool;

                    // Out parameters come in people, places, things order, so this section's own
                    // ids fill the last slot.
                    entities = BiblicalEntityModel.FindKeyEntities(section.Key, BibleKnowledgebaseKind.Thing, resourceLists, resThings.GetEntities, out people, out places, out thingIds);
                    if (entities == null)
                        yield break;

                    yield return AsyncActions.AllowCancel;

                    var dictAllMedia = new Dictionary<BibleKnowledgebaseReference, List<MediaReferenceInfo>>();
                    foreach (var idThing in thingIds.UntilCanceled())
                    {
                        // Each thing gets a list, which may be empty when no image matches.
                        dictAllMedia.GetOrAddValue(idThing, () => new List<MediaReferenceInfo>())
                            .AddRange(BiblicalSectionsUtility.GetMedia(MediaSearchingUtility.GetMediaQuery(idThing), resourceManager, libraryCatalog, libraryIndex,
                                people, places, thingIds, reference, false, AsyncWorkItem.Current));
                        // A cancel point after each thing's library search.
                        yield return AsyncActions.AllowCancel;
                    }

                    AsyncAction waitForUsedMedia;
                    using (var usedMedia = section.WaitForUsedMedia(usedMediaProvider, out waitForUsedMedia))
                    {
                        // Waits for other sections to report their media before usedMedia is read.
                        yield return waitForUsedMedia;
                        yield return AsyncActions.AllowCancel;

                        dictFinalMedia = BiblicalEntityModel.TakeBestUnusedMedia(thingIds, dictAllMedia, usedMedia, c_nMaxMediaPerThing);
                    }
                }

                // Still on the thread pool here; the models are built after the switch back.
                var entityToReferences = BiblicalEntityModel.GetEntityReferences(thingIds, resourceLists);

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

                AsyncWorkItem workItem;
                // The things resource opened at the start is reused to load the primary items'
                // media.
                yield return AsyncActions.Execute(LoadThingsMediaWork(section, primaryItems, resThings), out workItem);
                workItem.Verify();
            }
        }
    }
}
