/*
 * Builds the view model for an overview list or grid of the media items in a resource, and keeps
 * those items in step with a title filter typed by the user. The constructor turns each article
 * and metadata pair into a MediaItemPreviewModel, subscribes to every item and to the filter, and
 * selects the first item. When the filter raises Updated, every item is filtered again, matches
 * get consecutive visible indexes, the first match is selected and the find bar learns whether a
 * non-empty filter found nothing. Dispose cancels the filter, removes these handlers and disposes
 * the work group the items share.
 */
using Sytato.DigitalLibrary;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;

namespace Sytato.DigitalLibrary.Resources.Media.Display
{
  [ObjectiveCVisible]
  public class OverviewDisplayModel : NotifyPropertyChangedBase, IDisposable
  {
    public static readonly String SelectedItemProperty = ExpressionUtility.GetPropertyName<OverviewDisplayModel, MediaItemPreviewModel>(x => x.SelectedItem);
    public static readonly String FilterTextProperty = ExpressionUtility.GetPropertyName<OverviewDisplayModel, String>(x => x.FilterText);

    public OverviewDisplayModel( MediaResourceDisplay display,
                                 ResourceDisplayArticle article,
                                 ReadOnlyCollection<TupleStruct<ResourceDisplayArticle, MediaMetadata>> collArticlesAndMetadata,
                                 Func<string, byte[]> defaultThumbnailSource,
                                 bool displayAsGrid)
    {
      if (display == null)
        throw new ArgumentNullException("display");
      if (article == null)
        throw new ArgumentNullException("article");
      if (collArticlesAndMetadata == null)
        throw new ArgumentNullException("collArticlesAndMetadata");

      // CreateItemPreview passes this group to every item, so it has to exist before
      // GenerateItemPreviews runs.
      m_workGroup = new AsyncWorkGroup();

      m_display = display;
      m_article = article;
      // Not null-checked; it is only called for grid displays of items with no thumbnail name.
      m_defaultThumbnailSource = defaultThumbnailSource;
      m_displayAsGrid = displayAsGrid;

      m_filter = new UserTitleFilter();
      m_filter.Updated += Filter_Updated;

      m_collItems = GenerateItemPreviews(collArticlesAndMetadata);
      // Null when there are no items; the field is set directly, so construction raises no change
      // notification.
      m_itemSelected = m_collItems.FirstOrDefault();
    }

    public Boolean DisplayAsGrid
    {
      get { return m_displayAsGrid; }
    }

    public MediaItemPreviewModel SelectedItem
    {
      get
      {
        return m_itemSelected;
      }
      set
      {
        SetPropertyField(SelectedItemProperty, value, ref m_itemSelected);
      }
    }

    public ResourceDisplayArticle Article
    {
      get { return m_article; }
    }

    public String FilterText
    {
      get { return m_filter.Text; }
      set
      {
        // Setting the same text again does nothing; items are filtered again only when the filter
        // raises Updated, which UpdateFilterNow can force if an update is pending.
        if (m_filter.Text != value)
        {
          m_filter.Text = value;
          RaisePropertyChanged(FilterTextProperty);
        }
      }
    }

    public ReadOnlyCollection<MediaItemPreviewModel> Items
    {
      get { return m_collItems; }
    }

    public void UpdateFilterNow()
    {
      m_filter.UpdateNowIfPending();
    }

    public void Dispose()
    {
      m_filter.Cancel();
      m_filter.Updated -= Filter_Updated;

      m_collItems.ForEach(item => item.PropertyChanged -= Item_PropertyChanged);

      // The field is passed by reference, which is why m_workGroup cannot be readonly.
      DisposableUtility.Dispose(ref m_workGroup);
    }

    private void Filter_Updated(Object sender, EventArgs e)
    {
      // Indexes are renumbered from zero over matches only: if A, B and C are shown and only A and
      // C match, A gets 0 and C gets 1, while B keeps its old index.
      Int32 visibleIndex = 0;
      m_collItems.ForEach(item => {
        item.Filter(m_filter);
        if (item.MatchesFilter)
        {
          item.VisibleIndex = visibleIndex++;
        }
      });

      // With no match the selection becomes null; the find bar is marked as failed only when the
      // filter has text and nothing matches.
      SelectedItem = m_collItems.FirstOrDefault(item => item.MatchesFilter);
      ((MediaResourceFindBarModel)m_display.FindBar).SetIsFailedFind(!m_filter.IsEmpty && !m_collItems.Any(item => item.MatchesFilter));
    }

    private ReadOnlyCollection<MediaItemPreviewModel> GenerateItemPreviews(ReadOnlyCollection<TupleStruct<ResourceDisplayArticle, MediaMetadata>> collArticlesAndMetadata)
    {
      return collArticlesAndMetadata.Select((articleInfo, index) => this.CreateItemPreview(articleInfo.First, articleInfo.Second, index))
                                    .ToList().AsReadOnly();
    }

    private MediaItemPreviewModel CreateItemPreview(ResourceDisplayArticle article, MediaMetadata metadata, Int32 visibleIndex)
    {
      if (article == null)
        throw new ArgumentNullException("article");
      if (metadata == null)
        throw new ArgumentNullException("metadata");

      String strExtension = Path.GetExtension(metadata.Name);

      // The type comes from the extension of metadata.Name, tried as image, then video, then
      // audio; any other extension is treated as text.
      MediaItemType type = MediaResourceUtility.IsSupportedImageExtension(strExtension) ? MediaItemType.Image :
                             (MediaResourceUtility.IsSupportedVideoExtension(strExtension) ? MediaItemType.Video :
                               (MediaResourceUtility.IsSupportedAudioExtension(strExtension) ? MediaItemType.Audio :
                                  MediaItemType.Text));

      byte[] thumbnailData = null;
      Verify.IsTrue((type == MediaItemType.Audio) || !String.IsNullOrEmpty(metadata.ThumbnailName));
      // Only grid displays ask for a default thumbnail, keyed by the resource id; given the check
      // above, that means audio items. Otherwise thumbnailData stays null.
      if (StringUtility.IsNullOrEmpty(metadata.ThumbnailName)
          && m_displayAsGrid)
      {
        thumbnailData = m_defaultThumbnailSource(m_display.Resource.ResourceId);
      }

      MediaItemPreviewModel item = new MediaItemPreviewModel( m_display.Resource,
                                                              article,
                                                              metadata.ThumbnailName,
                                                              thumbnailData,
                                                              MediaResourceUtility.GetBestMatchingForCurrentLanguage(metadata.Copyrights.EmptyIfNull()).ToList().AsReadOnly(),
                                                              MediaResourceUtility.GetBestMatchingForCurrentLanguage(metadata.Credits.EmptyIfNull()).ToList().AsReadOnly(),
                                                              MediaResourceUtility.GetBestMatchingForCurrentLanguage(metadata.Descriptions.EmptyIfNull()).ToList().AsReadOnly(),
                                                              MediaResourceUtility.GetBestMatchingForCurrentLanguage(metadata.Titles.EmptyIfNull()).ToList().AsReadOnly(),
                                                              metadata.MapSpots,
                                                              new Size(metadata.Width, metadata.Height),
                                                              type,
                                                              m_workGroup,
                                                              TimeSpan.FromSeconds(metadata.VideoLength),
                                                              StringUtility.Join( metadata.Titles.EmptyIfNull().SelectMany(x => x)
                                                                                          .OfType<RichTextRun>()
                                                                                          .Select(run => run.Text), " "),
                                                              StringUtility.Join( metadata.Descriptions.EmptyIfNull().SelectMany(x => x)
                                                                                          .OfType<RichTextRun>()
                                                                                          .Select(run => run.Text), " ")
                                                            );
      item.VisibleIndex = visibleIndex;
      item.PropertyChanged += Item_PropertyChanged;
      return item;
    }

    private void Item_PropertyChanged(Object sender, PropertyChangedEventArgs e)
    {
      if (e.HasChanged(MediaItemPreviewModel.NeedsFilterUpdateProperty))
      {
        MediaItemPreviewModel item = (MediaItemPreviewModel)sender;
        // Reacts only to the NeedsFilterUpdateProperty notification, and only while the item still
        // reports FilterNeedsUpdate; unlike Filter_Updated, it neither renumbers visible indexes
        // nor changes the selection.
        if (item.FilterNeedsUpdate)
        {
          item.Filter(m_filter);
        }
      }
    }

    private readonly MediaResourceDisplay m_display;
    private readonly ResourceDisplayArticle m_article;
    private readonly UserTitleFilter m_filter;
    private readonly ReadOnlyCollection<MediaItemPreviewModel> m_collItems;
    private readonly Boolean m_displayAsGrid;
    private readonly Func<string, byte[]> m_defaultThumbnailSource;
    private MediaItemPreviewModel m_itemSelected;
    private AsyncWorkGroup m_workGroup;
  }
}
