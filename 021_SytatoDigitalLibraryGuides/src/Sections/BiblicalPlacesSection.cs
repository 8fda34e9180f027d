/*
 * Shows the Bible places tied to the current guide key, each with its info text and map or
 * resource images. Places are split into a visible list and a hidden list; ShowAll merges the
 * hidden ones into the visible list and starts a background job for their media. That job hops
 * between the UI thread and the thread pool. Shared state such as the section key, services and
 * models is read or changed on the UI thread. Slow lookups, image decoding and resource reads run
 * on the pool. Export writes the visible places, their media and the section notes as rich text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.Controls;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
using Sytato.DataTypes.Specific;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.Resources.Places;
using Sytato.DataTypes.Places;
using Sytato.DigitalLibrary.Resources.Media;
using Sytato.Utility.Threading;
using Sytato.Utility.Logging;
using Sytato.Utility.Windows;
using Sytato.RichText;
using Sytato.DigitalLibrary.Resources;
using Sytato.Utility;
using Sytato.RichText.Conversions;
using Sytato.Utility.Windows.Threading;


namespace Sytato.DigitalLibrary.Guides.Sections
{
  [ObjectiveCVisibleAttribute]
  public sealed partial class BiblicalPlacesSection : MediaGuideSectionBase
  {
    /// <summary>
    /// Passes the Places media rank to the base section, which uses it for ordering among media
    /// sections.
    /// </summary>
    public BiblicalPlacesSection(IGuideServices guideServices)
      : base(guideServices, GuideSectionMediaRank.Places)
    {
    }

    #region Public properties
    public override string Name { get { return "BiblicalPlaces"; } }
    public override string Title { get { return OurResources.BiblicalPlacesSectionTitle; } }
    public override string Description { get { return OurResources.BiblicalPlacesSectionDescription; } }
    public override string SortTitle { get { return OurResources.BiblicalPlacesSectionTitle; } }
    public override int Version { get { return 1; } }
    public override bool SupportsRefresh { get { return false; } }


    public static readonly string PrimaryItemsProperty = ExpressionUtility.GetPropertyName<BiblicalPlacesSection, ReadOnlyCollection<BiblicalEntityModel>>(x => x.PrimaryItems);
    public static readonly string AdditionalItemsProperty = ExpressionUtility.GetPropertyName<BiblicalPlacesSection, ReadOnlyCollection<BiblicalEntityModel>>(x => x.AdditionalItems);

    /// <summary>
    /// The setter first runs VerifyAccess, then stores the field through SetPropertyField under
    /// PrimaryItemsProperty, so changes come from the owning thread.
    /// </summary>
    public ReadOnlyCollection<BiblicalEntityModel> PrimaryItems
    {
      get { return m_collPrimaryItems; }
      private set
      {
        VerifyAccess();
        SetPropertyField(PrimaryItemsProperty, value, ref m_collPrimaryItems);
      }
    }
    /// <summary>
    /// Null means nothing is hidden. ShowAll and Clear both set this to null.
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
    /// A new Behavior is built on each get. It is enabled only while hidden places remain.
    /// </summary>
    public Behavior ShowAllBehavior { get { return new Behavior(ShowAll, CanShowAll); } }
    #endregion

    #region Public methods
    public override bool SupportsSaveAsPassageList { get { return true; } }

    /// <summary>
    /// The section is offered only when both the places resource type and the places maps resource
    /// type are available.
    /// </summary>
    public override bool HasRequiredResources(ResourceManager resourceManager, LibraryCatalog libraryCatalog, Sytato.DigitalLibrary.Resources.ResourceLists resourceLists, HashSet<string> availableResourceTypes, IWorkState workState)
    {
      return availableResourceTypes.Contains("zenmevio.biblicalplaces") &&
             availableResourceTypes.Contains("zenmevio.biblicalplacesmaps");
    }

    public override IEnumerable<AsyncAction> GetReferenceGroups()
    {
      // Builds one reference group per place, visible places first, then hidden ones. A null list
      // counts as empty, so a cleared section gives an empty collection.
      yield return AsyncActions.Return(ListUtility.EmptyIfNull(PrimaryItems).Concat(ListUtility.EmptyIfNull(AdditionalItems)).Select(entity => new ReferenceGroup(entity.Entity.Title, entity.DataTypeReferences)).ToReadOnlyCollection());
    }
    #endregion

    #region Protected methods
    /// <summary>
    /// Only topic, Bible reference and sermon theme keys are accepted. Every other kind returns
    /// false.
    /// </summary>
    protected override bool OnSupportsKind(GuideKeyKind kind)
    {
      switch (kind)
      {
      case GuideKeyKind.Topic:
      case GuideKeyKind.BibleReference:
      case GuideKeyKind.SermonTheme:
        return true;
      }
      return false;
    }

    /// <summary>
    /// A sermon theme key is accepted only when it is a Bible reference theme.
    /// </summary>
    protected override bool OnSupportsKey(SermonThemeGuideKey key)
    {
      return key.IsBibleReferenceTheme;
    }

    protected override GuideSection OnCopy()
    {
      return new BiblicalPlacesSection(GuideServices);
    }

    /// <summary>
    /// Drops both lists, so CanShowAll becomes false until they are filled again.
    /// </summary>
    protected override void Clear()
    {
      PrimaryItems = null;
      AdditionalItems = null;
    }

    bool CanShowAll()
    {
      return null != m_collAdditionalItems;
    }

    /// <summary>
    /// Moves the hidden places into the visible list and starts their media loading.
    /// The hidden places are kept in m_collAdditionalToLoad, because LoadAdditionalWork reads them
    /// once it reaches the UI thread, after AdditionalItems has been cleared here.
    /// </summary>
    void ShowAll()
    {
      // The order below matters. The concatenation reads m_collAdditionalItems before
      // AdditionalItems is set to null. Reversing those two steps would append nothing.
      if (CanShowAll())
      {
        m_collAdditionalToLoad = m_collAdditionalItems;
        StartAdditionalWork();
        PrimaryItems = m_collPrimaryItems.Concat(m_collAdditionalItems).ToReadOnlyCollection();
        AdditionalItems = null;
      }
    }

    protected override IEnumerable<AsyncAction> OnStartWork()
    {
      return DoWork(this);
    }

    /// <summary>
    /// Only PrimaryItems are exported, so places still hidden behind ShowAll are left out.
    /// </summary>
    protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
    {
      var list = new List<RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));

      if (null != PrimaryItems)
      {
        foreach (var viewModel in PrimaryItems)
        {
          // The data type order and its comparer are rebuilt for each place. The comparer decides
          // how each place's references are ordered.
          var dataTypes = GuideServices.GetPriorityOrderedBibleDataTypes();
          var comparer = ReferenceComparisonUtility.CreateComparer(dataTypes);
          var results = BiblicalSectionsUtility.GetAllInfo(viewModel.Entity.Id.Value, viewModel.Entity.Title, Key.Reference, viewModel.DataTypeReferences, comparer, workState).ToReadOnlyCollection();
          list.AddRange(results);
          // Media are exported under the place's id, upcast to the base media model type.
          ExportMediaToRichText(viewModel.Entity.Id, viewModel.Media.Upcast<BiblicalEntityMediaItemModel, MediaItemModel>().ToReadOnlyCollection(), list);
        }
      }
      list.AddRange(GuideSectionExportUtility.CreateNotesSection(Notes));
      return list;
    }
    #endregion

    #region Private methods
    void StartAdditionalWork()
    {
      // The work runs in the parent's work group, and its token is kept in m_workTokenAdditional.
      DispatcherAsyncWorker.Start(Parent.WorkGroup, LoadAdditionalWork(this), ref m_workTokenAdditional);
    }

    static IEnumerable<AsyncAction> LoadAdditionalWork(BiblicalPlacesSection section)
    {
      // StartWorking is disposed when the iterator ends, including the early exit when no map
      // resources exist.
      using (var work = section.StartWorking())
      {
        yield return AsyncActions.SwitchToSyncContext;

        // This is read on the UI thread, matching ShowAll, which sets it on that thread.
        var listItems = section.m_collAdditionalToLoad;

        var resourceLists = section.GuideServices.ResourceLists;

        yield return AsyncActions.SwitchToThreadPool;
        // Opening map resources runs on the pool. If none open, no place media are loaded at all.
        var listMapsResources = resourceLists.OpenAllBiblicalPlacesMaps();
        if (0 == listMapsResources.Count)
          yield break;

        yield return AsyncActions.Execute(LoadPlacesMediaWork(section, listItems, listMapsResources), out AsyncWorkItem loadItemsMediaWork);
        // Verify checks how the child work ended before this step finishes.
        loadItemsMediaWork.Verify();
      }
    }

    static IEnumerable<AsyncAction> LoadPlacesMediaWork(BiblicalPlacesSection section, ReadOnlyCollection<BiblicalEntityModel> listItems, ReadOnlyCollection<MapsResource> listMapsResources)
    {
      yield return AsyncActions.SwitchToSyncContext;
      var resourceManager = section.GuideServices.ResourceManager;

      yield return AsyncActions.SwitchToThreadPool;
      using (LogUtility.TimedDebug(Log, "Loading places media"))
      {
        // Places load one after another. Each LoadPlace run is executed and verified before the
        // next place starts.
        foreach (var modelItem in listItems)
        {
          yield return AsyncActions.Execute(LoadPlace(section, modelItem, resourceManager, listMapsResources), out AsyncWorkItem loadItemMediaWork);
          loadItemMediaWork.Verify();
        }
      }
    }

    static IEnumerable<AsyncAction> LoadPlace(BiblicalPlacesSection section, BiblicalEntityModel modelPlace, ResourceManager resourceManager, ReadOnlyCollection<MapsResource> listMapsResources)
    {
      GuideKey key;
      BiblicalEntity place;
      ReadOnlyCollection<DataTypeReference> dataTypeReferences;
      ReadOnlyCollection<BibleDataType> dataTypes;
      ReadOnlyCollection<RichTextElement> results;

      // Key, entity, references and data type order are read on the UI thread before the switch to
      // the pool.
      yield return AsyncActions.SwitchToSyncContext;
      key = section.Key;
      place = modelPlace.Entity;
      dataTypeReferences = modelPlace.DataTypeReferences;
      dataTypes = section.GuideServices.GetPriorityOrderedBibleDataTypes();
      using (LogUtility.TimedDebug(Log, "Loading entity id={0}", place.Id))
      {
        yield return AsyncActions.SwitchToThreadPool;

        var comparer = ReferenceComparisonUtility.CreateComparer(dataTypes);
        // The info lookup runs on the pool with the current work item. The result is applied back
        // on the UI thread.
        results = BiblicalSectionsUtility.GetInfo(place.Id.Value, place.Title, key.Reference, dataTypeReferences, comparer, AsyncWorkItem.Current).ToReadOnlyCollection();

        yield return AsyncActions.SwitchToSyncContext;
        modelPlace.SetInfo(results);

        // load all of the figures associated with the place
        foreach (var entity in modelPlace.Media)
        {
          yield return AsyncActions.SwitchToSyncContext;

          var mediaReference = entity.Reference;
          var rank = entity.Rank;

          yield return AsyncActions.SwitchToThreadPool;

          MediaItem media = null;
          var mapReference = mediaReference as BiblicalPlacesMapReference;
          if (null != mapReference)
          {
            // Each opened maps resource is asked in list order, and the first one that has the map
            // wins. For example, with resources A and B where only B holds the map, B's map is
            // used.
            var map = listMapsResources.Select(x => x.GetMap(mapReference.MapId)).WhereNotNull().FirstOrDefault();

            // A cancellation point after each lookup, before any image is decoded.
            yield return AsyncActions.AllowCancel;

            if (null != map)
            {
              using (LogUtility.TimedDebug(Log, "Loading map: Id={0}", mapReference.MapId))
              using (var streamMap = map.GetThumbnailStream())
              {
                // The thumbnail is decoded under s_constraint, a 500 by 500 bounds limit. A null
                // bitmap leaves media null.
                var imageMap = BitmapSourceUtility.CreateFromStream(streamMap, s_constraint);
                if (null != imageMap)
                {
                  media = new BiblicalPlacesMapMedia(RichTextToPlainText.Convert(map.Title), imageMap);
                }
              }
            }
          }
          else
          {
            // Any reference that is not a map reference is cast to a resource reference. Another
            // type would throw InvalidCastException here.
            var infoMediaReference = (ResourceMediaReference)mediaReference;
            var resource = resourceManager.OpenResource(infoMediaReference.ResourceId);
            if (null != resource)
            {
              // This may not even be an image, check for that here rather than hitting the post worker slot unnecessarily
              var metadata = MediaResourceUtility.GetMediaMetadataForName(resource, infoMediaReference.MediaPath, AsyncWorkItem.Current);

              yield return AsyncActions.AllowCancel;

              if (null != metadata)
              {
                var mediaReferenceInfo = new MediaReferenceInfo(mediaReference, metadata, rank);

                using (LogUtility.TimedDebug(Log, "Loading resource image: ResourceId={0}, Name={1}", infoMediaReference.ResourceId, infoMediaReference.MediaPath))
                  media = BiblicalSectionsUtility.GetResourceMediaThumbnailItem(section.Dispatcher, resourceManager, mediaReferenceInfo, s_constraint, AsyncWorkItem.Current);

                yield return AsyncActions.AllowCancel;
              }
            }
          }

          // When no image was produced, the media entry is left unchanged and not marked loaded.
          if (null != media)
          {
            yield return AsyncActions.SwitchToSyncContext;
            entity.SetMediaItem(media);
            entity.SetLoaded();
          }
        }

        yield return AsyncActions.SwitchToSyncContext;
        // The place is marked loaded after all its media entries are processed, whether or not
        // each produced an image.
        modelPlace.SetLoaded();
      }
    }

    ReadOnlyCollection<BiblicalEntityModel> m_collPrimaryItems;
    ReadOnlyCollection<BiblicalEntityModel> m_collAdditionalItems;
    /// <summary>
    /// Holds the places ShowAll handed to the background job.
    /// </summary>
    ReadOnlyCollection<BiblicalEntityModel> m_collAdditionalToLoad;
    AsyncWorkToken m_workTokenAdditional;

    const int c_nMaxMediaPerPlace = 9;
    const int c_nImageSize = 160;
    const int c_nImageSizeAtPrintDpi = 500;
    /// <summary>
    /// Used for both map thumbnails and resource thumbnails.
    /// </summary>
    static readonly BitmapSizeConstraint s_constraint = new BitmapSizeConstraint { Width = c_nImageSizeAtPrintDpi, Height = c_nImageSizeAtPrintDpi, Kind = BitmapSizeConstraintKind.BoundsConstraint };
    static readonly Sytato.Utility.Logging.Logger Log = LogManager.GetLogger("BiblicalPlacesSection");
    #endregion
  }
}
