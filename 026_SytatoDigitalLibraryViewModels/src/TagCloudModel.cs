/*
 * Holds the weighted words and layout options for a tag cloud and builds its TagCloudViewModel in
 * the background. RefreshCloudLinks cancels earlier work, snapshots the options into
 * TagCloudSettings and starts one of two async routines on the supplied work group. One routine
 * builds a flat list, optionally cut to the heaviest words; the other generates a cloud ordered by
 * importance. Each routine assigns the finished view model back on the synchronization context
 * through the change-notifying ViewModel setter. The show-more and show-less checks compare word
 * counts with MaxInitialWordCount.
 */
using Sytato.Utility.Windows;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows.Threading;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;

namespace Sytato.DigitalLibrary.ViewModels
{
   [ObjectiveCVisible]
   public class TagCloudModel : NotifyPropertyChangedDispatcherBase
   {
      /// <summary>
      /// Names passed to SetPropertyField when WordCollection and ViewModel change; they are read
      /// from lambda expressions rather than written as literal strings.
      /// </summary>
      public static readonly string WordCollectionProperty = ExpressionUtility.GetPropertyName<TagCloudModel, ReadOnlyCollection<WeightedWord>>(cloud => cloud.WordCollection);
      private bool m_bShowAllWords;
      private ITagCloudMeasurer m_measurer;
      private ReadOnlyCollection<WeightedWord> m_collWeightedWord;
      public static readonly string ViewModelProperty = ExpressionUtility.GetPropertyName<TagCloudModel, TagCloudViewModel>(cloud => cloud.ViewModel);
      private TagCloudViewModel m_vmTagCloud;
      private AsyncWorkGroup m_workGroup;
      private AsyncWorkToken m_workToken;

      public static TagCloudModel Create(AsyncWorkGroup workGroup)
      {
         return new TagCloudModel(workGroup);
      }

      public ReadOnlyCollection<WeightedWord> WordCollection
      {
         get { return m_collWeightedWord; }
         set { SetPropertyField(WordCollectionProperty, value, ref m_collWeightedWord); }
      }

      public string FontFamily { get; set; }
      public double Width { get; set; }
      public double Height { get; set; }
      public bool IsFlatCloud { get; set; }
      public TagCloudLayout Layout { get; set; }
      public TagCloudQuality Quality { get; set; }
      public double MaxFontSize { get; set; }
      public double MinFontSize { get; set; }
      public double FontScaling { get; set; }
      public bool IsWorking { get; set; }
      public int MaxInitialWordCount { get; set; }

      public ITagCloudMeasurer Measurer
      {
         get { return m_measurer; }
         set { m_measurer = value; }
      }

      public bool ShowAllWords
      {
         get { return m_bShowAllWords; }
         set { m_bShowAllWords = value; }
      }

      public TagCloudViewModel ViewModel
      {
         get { return m_vmTagCloud; }
         set { SetPropertyField(ViewModelProperty, value, ref m_vmTagCloud); }
      }

      /// <summary>
      /// Snapshots the options for one refresh. A NaN size becomes Int32.MaxValue; other sizes are
      /// floored at 100 wide and 50 high, then truncated (Width 80.6 gives 100, 250.9 gives 250).
      /// Font sizes are multiplied by FontScaling: MaxFontSize 40 at scaling 1.5 gives 60, and with
      /// scaling left at 0 both sizes become 0.
      /// </summary>
      private TagCloudSettings GetCurrentSettings()
      {
         return new TagCloudSettings
         {
            FontFamily = FontFamily,
            Width = Double.IsNaN(Width) ? Int32.MaxValue : (int)Math.Max(Width, 100),
            Height = Double.IsNaN(Height) ? Int32.MaxValue : (int)Math.Max(Height, 50),
            IsFlatCloud = IsFlatCloud,
            Layout = Layout,
            Quality = Quality,
            MaxFontSize = MaxFontSize * FontScaling,
            MinFontSize = MinFontSize * FontScaling,
            Padding = 4,
            Measurer = m_measurer,
         };
      }

      public void Cancel()
      {
         VerifyAccess();
         AsyncWorkTokenUtility.Cancel(ref m_workToken);
      }

      public bool ShouldDisplayShowMoreLink()
      {
         // True when only part of the words would be shown; for example, with the default limit of
         // 30 and 45 words, the flat cloud is cut to 30 and a show-more link is needed.
         return (!m_bShowAllWords && (this.WordCollection.Count > this.MaxInitialWordCount));
      }

      public bool ShouldDisplayShowLessLink()
      {
         return (m_bShowAllWords && (this.m_vmTagCloud.Elements.Count > this.MaxInitialWordCount));
      }

      public void RefreshCloudLinks()
      {
         if (WordCollection != null && WordCollection.Count > 0)
         {
            // Cancels the refresh held in m_workToken before the new one is started into the same
            // token.
            Cancel();
            IsWorking = true;
            if (IsFlatCloud)
            {
               DispatcherAsyncWorker.Start(m_workGroup, RefreshFlatCloudLinksWork(this), ref m_workToken);
            }
            else
            {
               DispatcherAsyncWorker.Start(m_workGroup, RefreshCloudLinksWork(this), ref m_workToken);
            }
            IsWorking = false;
         }
      }

      private TagCloudModel(AsyncWorkGroup workGroup)
      {
         m_workGroup = workGroup;
         // Default limit on words shown before a show-more link; set here because the auto
         // property would otherwise start at 0.
         this.MaxInitialWordCount = 30;
      }

      private static IEnumerable<AsyncAction> RefreshFlatCloudLinksWork(TagCloudModel cloud)
      {
         IEnumerable<WeightedWord> collWords = cloud.WordCollection;
         if (cloud.ShouldDisplayShowMoreLink())
         {
            // Keeps the MaxInitialWordCount heaviest words, then sorts those alphabetically by
            // Content for display.
            collWords = collWords.OrderByDescending(w => w.Weight).Take(cloud.MaxInitialWordCount).OrderBy(w => w.Content);
         }

         List<TagCloudElement> listCloudElements = collWords.Select(w => (TagCloudElement) new TagCloudElementViewModel(w)).ToList<TagCloudElement>();
         TagCloudSettings settings = cloud.GetCurrentSettings();
         TagCloudViewModel viewModel = new TagCloudViewModel(listCloudElements, settings);

         // Word heights are computed on the thread pool, off the calling thread; the view model is
         // then assigned on the synchronization context so its change notification is raised
         // there.
         yield return AsyncActions.SwitchToThreadPool;
         {
            viewModel.ComputeWordHeights();
         }

         yield return AsyncActions.SwitchToSyncContext;
         {
            cloud.ViewModel = viewModel;
         }
      }

      private static IEnumerable<AsyncAction> RefreshCloudLinksWork(TagCloudModel cloud)
      {
         AsyncWorkItem item;

         TagCloudSettings settings = cloud.GetCurrentSettings();
         // The full cloud includes every word, highest Importance first, and is laid out by
         // GenerateCloud run as nested async work.
         TagCloudViewModel viewModel = new TagCloudViewModel(cloud.WordCollection.Select(w => (TagCloudElement) new TagCloudElementViewModel(w)).OrderByDescending(e => e.Importance).ToList<TagCloudElement>(), settings);

         yield return AsyncActions.Execute(viewModel.GenerateCloud(), out item);

         // The nested work's outcome is checked through Verify before the view model is assigned.
         item.Verify();

         yield return AsyncActions.SwitchToSyncContext;
         {
            cloud.ViewModel = viewModel;
         }
      }
   }
}
