/*
 * Shows the biblical entities for a guide key as primary items and optional additional items, and
 * loads each entity's descriptive info and media thumbnails in the background. The load steps are
 * iterator sequences of AsyncAction that move between the sync context, where section and model
 * state is read and written, and the thread pool, where resources are opened and media is looked
 * up. ShowAll moves the additional items into the primary list and starts LoadAdditionalWork,
 * which opens the things resource and runs LoadThingsMediaWork, which in turn runs LoadThing for
 * each model in order. Export writes a heading, then the full info and media of each primary item,
 * then the notes.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.Contracts;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
using Sytato.DigitalLibrary.Resources.Media;
using Sytato.DigitalLibrary.Resources.Things;
using Sytato.DigitalLibrary.Searching;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Collections;
using Sytato.Utility.Logging;
using Sytato.Utility.ThreadSafe;
using Sytato.Utility.Threading;
using Sytato.Utility.Threading.WorkGroups;
using Sytato.Utility.ViewModels.Validation;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Threading;

#endregion

namespace Sytato.DigitalLibrary.Guides.Sections
{
    /// <summary>
    /// Represents a section associated with a single reference that contains realia for that reference
    /// </summary>
    [ObjectiveCVisible]
    public sealed partial class BiblicalThingsSection : MediaGuideSectionBase
    {
        #region Constants


        private const int c_nMaxMediaPerThing = 9;

        private const int c_nImageSize = 160;

        /// <summary>
        /// Used as both the width and the height of s_constraint, the size bound given to every
        /// thumbnail load in LoadThing.
        /// </summary>
        private const int c_nImageSizeAtPrintDpi = 500;

        #endregion

        #region Constructor


        /// <summary>
        /// Passes the Things media rank to the base class; PrimaryItems and AdditionalItems stay
        /// null until they are set.
        /// </summary>
        public BiblicalThingsSection(IGuideServices guideServices)
            : base(guideServices, GuideSectionMediaRank.Things)
        {
        }


        #endregion

        #region Base Class Overrides
        #region Metadata



        /// <summary>
        /// A fixed identifier, unlike Title and Description, which come from localized resources.
        /// </summary>
        public override string Name
        {
            get { return "BiblicalThings"; }
        }

        public override string Title
        {
            get { return OurResources.BiblicalThingsSectionTitle; }
        }

        public override string Description
        {
            get { return OurResources.BiblicalThingsSectionDescription; }
        }

        public override string SortTitle
        {
            get { return OurResources.BiblicalThingsSectionTitle; }
        }

        public override int Version
        {
            get { return 1; }
        }

        public override bool SupportsRefresh
        {
            get { return false; }
        }



        #endregion



        #endregion


        #region Public Properties

        /// <summary>
        /// The name is taken from the property expression and passed to SetPropertyField, so it
        /// stays tied to PrimaryItems if that property is renamed.
        /// </summary>
        public static readonly string PrimaryItemsProperty = ExpressionUtility.GetPropertyName<BiblicalThingsSection, ReadOnlyCollection<BiblicalEntityModel>>(x => x.PrimaryItems);

        private ReadOnlyCollection<BiblicalEntityModel> m_collPrimaryItems;


        /// <summary>
        /// Null until set; Clear resets it to null and ShowAll replaces it with primary followed by
        /// additional items.
        /// </summary>
        public ReadOnlyCollection<BiblicalEntityModel> PrimaryItems
        {
            get { return m_collPrimaryItems; }
            private set
            {
                // The access check runs before the field changes, so a caller that fails the check
                // leaves the current list in place.
                VerifyAccess();
                SetPropertyField(PrimaryItemsProperty, value, ref m_collPrimaryItems);
            }
        }


        public static readonly string AdditionalItemsProperty = ExpressionUtility.GetPropertyName<BiblicalThingsSection, ReadOnlyCollection<BiblicalEntityModel>>(x => x.AdditionalItems);

        private ReadOnlyCollection<BiblicalEntityModel> m_collAdditionalItems;


        /// <summary>
        /// A non-null value means there are further items not yet shown; CanShowAll depends only on
        /// this.
        /// </summary>
        public ReadOnlyCollection<BiblicalEntityModel> AdditionalItems
        {
            get { return m_collAdditionalItems; }
            private set
            {
                VerifyAccess();
                SetPropertyField(AdditionalItemsProperty, value, ref m_collAdditionalItems);
            }
        }

        /// <summary>
        /// A new Behavior is created on each get, pairing ShowAll with its CanShowAll condition.
        /// </summary>
        public Behavior ShowAllBehavior
        {
            get { return new Behavior(ShowAll, CanShowAll); }
        }

        private bool CanShowAll()
        {
            return m_collAdditionalItems != null;
        }

        /// <summary>
        /// With 3 primary and 5 additional items, PrimaryItems becomes the 8 items in that order
        /// and AdditionalItems becomes null, so CanShowAll turns false and a second call does
        /// nothing.
        /// </summary>
        private void ShowAll()
        {
            if (CanShowAll())
            {
                m_collAdditionalToLoad = m_collAdditionalItems;
                StartAdditionalWork();
                // The additional list is handed to the load work through m_collAdditionalToLoad,
                // because the work reads it on the dispatcher only after the first switch, when
                // the setter below has already nulled AdditionalItems.
                PrimaryItems = m_collPrimaryItems.Concat(m_collAdditionalItems).ToReadOnlyCollection();

                // Remove additional items, we are showing all
                AdditionalItems = null;
            }
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Token for the additional-load work, kept across calls to StartAdditionalWork.
        /// </summary>
        private AsyncWorkToken m_workTokenAdditional;

        /// <summary>
        /// Holds the additional list from ShowAll until LoadAdditionalWork reads it on the sync
        /// context.
        /// </summary>
        private ReadOnlyCollection<BiblicalEntityModel> m_collAdditionalToLoad;

        private void StartAdditionalWork()
        {
            // The token field is passed by reference, so Start can update m_workTokenAdditional in
            // place.
            DispatcherAsyncWorker.Start(Parent.WorkGroup, LoadAdditionalWork(this), ref m_workTokenAdditional);
        }



        /// <summary>
        /// Runs for the whole load under StartWorking; leaving the using block, including by yield
        /// break, disposes the value StartWorking returned.
        /// </summary>
        private static IEnumerable<AsyncAction> LoadAdditionalWork(BiblicalThingsSection section)
        {
            using (section.StartWorking())
            {

                yield return AsyncActions.SwitchToSyncContext;

                // Captured on the sync context; ShowAll sets this field before starting the work,
                // and the list read here is the only reference the thread-pool steps keep.
                ReadOnlyCollection<BiblicalEntityModel> listItems = section.m_collAdditionalToLoad;
                // ResourceLists is read on the sync context before the switch, so the thread-pool
                // step uses only local copies.
                ResourceLists resourceLists = section.GuideServices.ResourceLists;

                yield return AsyncActions.SwitchToThreadPool;

                // Load media for our model of additional items.
                ThingsResource resThings = resourceLists.OpenBiblicalThings();
                // With no things resource the work ends here; the merged items remain in
                // PrimaryItems but get no info or media.
                if (resThings == null)
                    yield break;

                AsyncWorkItem workItem;
                // Runs LoadThingsMediaWork as a nested work item and checks it with Verify once it
                // completes.
                yield return AsyncActions.Execute(LoadThingsMediaWork(section, listItems, resThings), out workItem);

                workItem.Verify();
            }
        }

        #endregion


        #region Media Loading

        /// <summary>
        /// Reads the ResourceManager on the sync context, then loads each item one at a time in
        /// list order under a timed debug log scope.
        /// </summary>
        private static IEnumerable<AsyncAction> LoadThingsMediaWork(BiblicalThingsSection section, ReadOnlyCollection<BiblicalEntityModel> listItems, ThingsResource resThings)
        {
            yield return AsyncActions.SwitchToSyncContext;
            ResourceManager resourceManager = section.GuideServices.ResourceManager;

            yield return AsyncActions.SwitchToThreadPool;

            using (Scope scopeLog = LogUtility.TimedDebug(Log, "Loading thing media"))
            {
                foreach (BiblicalEntityModel modelRealia in listItems)
                {
                    AsyncWorkItem workItem;
                    yield return AsyncActions.Execute(LoadThing(section, modelRealia, resourceManager, resThings), out workItem);

                    // Note: Doesn't need to be synchronous, doesn't access shared resources and each
                    // loaded info is placed directly in the list item model.
                    workItem.Verify();
                }
            }
        }

        /// <summary>
        /// Shared by all instances for the timed debug scopes around media loading.
        /// </summary>
        private static readonly Logger Log = LogManager.GetLogger("BiblicalThingsSection");

        /// <summary>
        /// Loads realia and its relevant media.
        /// </summary>
        private static IEnumerable<AsyncAction> LoadThing(BiblicalThingsSection section, BiblicalEntityModel modelRealia, ResourceManager resourceManager, ThingsResource resThings)
        {
            // Handle as a realia, need to gather all information realia related

            yield return AsyncActions.SwitchToSyncContext;
            // Key, entity, references and priority data types are all captured on the sync context
            // before the first thread-pool step.
            GuideKey  key = section.Key;

            Contract.Assert(modelRealia != null);
            Contract.Assert(!modelRealia.Locked);

            BiblicalEntity thing = modelRealia.Entity;

            ReadOnlyCollection<DataTypeReference> refs = modelRealia.DataTypeReferences;

            ReadOnlyCollection<BibleDataType> priorityBibleDataTypes = section.GuideServices.GetPriorityOrderedBibleDataTypes();

            using (Scope scopeLog = LogUtility.TimedDebug(Log, "Loading id={0}", thing.Id))
            {
                yield return AsyncActions.SwitchToThreadPool;

                // Get content info

                IComparer<DataTypeReference> comparer = ReferenceComparisonUtility.CreateComparer(priorityBibleDataTypes);
                // The comparer orders references by the guide's priority Bible data types; the
                // info is materialized on the thread pool so SetInfo below receives a finished
                // collection.
                ReadOnlyCollection<RichTextElement> listInfo = BiblicalSectionsUtility.GetInfo(thing.Id.Value, thing.Title, key.Reference, refs, comparer, AsyncWorkItem.Current).ToReadOnlyCollection();

                yield return AsyncActions.SwitchToSyncContext;

                modelRealia.SetInfo(listInfo);

                // Each media item's reference and rank are read on the sync context, then resolved
                // to a thumbnail on the thread pool.
                foreach (BiblicalEntityMediaItemModel modelItem in modelRealia.Media)
                {
                    yield return AsyncActions.SwitchToSyncContext;

                    MediaReference reference = modelItem.Reference;
                    double rank = modelItem.Rank;

                    yield return AsyncActions.SwitchToThreadPool;

                    // Time to load the thumbnail

                    MediaItem item = null;
                    // Requires every media reference to be a ResourceMediaReference; any other
                    // type makes this cast throw InvalidCastException.
                    var resourceMedia = (ResourceMediaReference)reference;
                    Resource resource = resourceManager.OpenResource(resourceMedia.ResourceId);

                    // If the resource cannot be opened or has no metadata for the path, item stays
                    // null and this media entry is left unloaded while the loop goes on.
                    if (resource != null)
                    {
                        MediaMetadata metadata = MediaResourceUtility.GetMediaMetadataForName(resource, resourceMedia.MediaPath, AsyncWorkItem.Current);

                        // Gives the work a point to be cancelled between the metadata lookup and
                        // the thumbnail load.
                        yield return AsyncActions.AllowCancel;

                        if (metadata != null)
                        {
                            var infoFind = new MediaReferenceInfo(resourceMedia, metadata, rank);

                            using (LogUtility.TimedDebug(Log, "Loading resource image: ResourceId={0}, Name={1}", resourceMedia.ResourceId, resourceMedia.MediaPath))
                            {
                                // The thumbnail is bounded by s_constraint and created with the
                                // section's Dispatcher.
                                item = BiblicalSectionsUtility.GetResourceMediaThumbnailItem(section.Dispatcher, resourceManager, infoFind, s_constraint, AsyncWorkItem.Current);
                            }

                            yield return AsyncActions.AllowCancel;
                        }
                    }

                    // Only media that produced an item is set and marked loaded, with the item
                    // assigned before SetLoaded.
                    if (item != null)
                    {
                        yield return AsyncActions.SwitchToSyncContext;
                        modelItem.SetMediaItem(item);
                        modelItem.SetLoaded();
                    }
                }

                yield return AsyncActions.SwitchToSyncContext;
                // The realia model is marked loaded after every media entry has been tried, even
                // when some produced no thumbnail.
                modelRealia.SetLoaded();
            }
        }

        /// <summary>
        /// Built once for the class and shared by all thumbnail loads.
        /// </summary>
        private static readonly BitmapSizeConstraint s_constraint = new BitmapSizeConstraint { Width = c_nImageSizeAtPrintDpi, Height = c_nImageSizeAtPrintDpi, Kind = BitmapSizeConstraintKind.Uniform };

        #endregion







        #region Guide Section Base Class Overrides

        /// <summary>
        /// The result depends only on whether the set of available resource types contains this one
        /// type name.
        /// </summary>
        public override bool HasRequiredResources(ResourceManager resourceManager, LibraryCatalog libraryCatalog, ResourceLists resourceLists, HashSet<string> availableResourceTypes, IWorkState workState)
        {
            return availableResourceTypes.Contains("zenmevio.biblicalthings");
        }

        /// <summary>
        /// Primary items come first, then additional items, with a null list treated as empty; each
        /// group pairs an entity title with its references.
        /// </summary>
        public override IEnumerable<AsyncAction> GetReferenceGroups()
        {
            IEnumerable<ReferenceGroup> groups = from entity in (PrimaryItems ?? Enumerable.Empty<BiblicalEntityModel>()).Concat(AdditionalItems ?? Enumerable.Empty<BiblicalEntityModel>())
                   select new ReferenceGroup(entity.Entity.Title, entity.DataTypeReferences);
            yield return AsyncActions.Return(groups.ToReadOnlyCollection());
        }

        public override bool SupportsSaveAsPassageList
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Bible references, sermon themes and topics are accepted; any other kind returns false.
        /// </summary>
        protected override bool OnSupportsKind(GuideKeyKind kind)
        {
            switch (kind)
            {
                case GuideKeyKind.BibleReference:
                case GuideKeyKind.SermonTheme:
                    return true;
                case GuideKeyKind.Topic:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Sermon theme keys are further limited to those that are Bible reference themes.
        /// </summary>
        protected override bool OnSupportsKey(SermonThemeGuideKey key)
        {
            return key.IsBibleReferenceTheme;
        }

        /// <summary>
        /// The copy receives only the guide services; loaded items are not carried over.
        /// </summary>
        protected override GuideSection OnCopy()
        {
            return new BiblicalThingsSection(GuideServices);
        }

        /// <summary>
        /// Setting both lists to null also makes CanShowAll return false.
        /// </summary>
        protected override void Clear()
        {
            PrimaryItems = null;
            AdditionalItems = null;
        }

        #endregion

        #region Work

        /// <summary>
        /// Work starts from DoWork with this section passed in.
        /// </summary>
        protected override IEnumerable<AsyncAction> OnStartWork()
        {
            return DoWork(this);
        }

        #endregion

        #region Exporting

        /// <summary>
        /// Only PrimaryItems is exported; when it is null the result holds just the heading and the
        /// notes section.
        /// </summary>
        protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
        {
            // Add a section title
            List<RichTextElement> listElems = new List<RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));

            // Add the primary and possibly additional items
            if (PrimaryItems != null)
            {
                foreach (BiblicalEntityModel entity in PrimaryItems)
                {
                    // The priority data types and comparer are rebuilt for each entity before its
                    // full info is gathered.
                    ReadOnlyCollection<BibleDataType> priorityBibleDataTypes = GuideServices.GetPriorityOrderedBibleDataTypes();

                    IComparer<DataTypeReference> comparer = ReferenceComparisonUtility.CreateComparer(priorityBibleDataTypes);

                    ReadOnlyCollection<DataTypeReference> refs = entity.DataTypeReferences;

                    // GetAllInfo is used here, unlike GetInfo in LoadThing, and receives the
                    // export's workState.
                    ReadOnlyCollection<RichTextElement> listInfo = BiblicalSectionsUtility.GetAllInfo(entity.Entity.Id.Value, entity.Entity.Title, Key.Reference, refs, comparer, workState).ToReadOnlyCollection();

                    listElems.AddRange(listInfo);

                    // The media list is upcast to MediaItemModel for the shared export helper and
                    // appended after the entity's info.
                    ExportMediaToRichText(entity.Entity.Id, entity.Media.Upcast<BiblicalEntityMediaItemModel, MediaItemModel>().ToReadOnlyCollection(), listElems);
                }
            }

            listElems.AddRange(GuideSectionExportUtility.CreateNotesSection(Notes));
            return listElems;
        }



        #endregion
    }
}
