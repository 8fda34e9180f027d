using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Sytato.DigitalLibrary.ViewModels;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Threading;
using Sytato.Utility.Windows.Controls;
using Sytato.Utility.With;
using Sytato.Utility.Threading;
using Sytato.Utility.ViewModels;

namespace Sytato.DigitalLibrary.Controls
{
	public partial class TagCloud : UserControl
	{
		#region Fields
		private const string c_strSpace = " ";
		/// <summary>
		/// Direct routing, so only handlers attached to this control receive the event.
		/// </summary>
		public static readonly RoutedEvent WordClickedEvent = EventManager.RegisterRoutedEvent("WordClicked", RoutingStrategy.Direct, typeof(EventHandler<WordClickedEventArgs>), typeof(TagCloud));

		public static readonly DependencyProperty IsWorkingProperty = DependencyPropertyUtility.Register<bool, TagCloud>("IsWorking", false);

		public static readonly DependencyProperty FontScalingProperty = DependencyPropertyUtility.Register<double, TagCloud>("FontScaling", 1.0);

		public static readonly DependencyProperty MaxFontSizeProperty = DependencyPropertyUtility.Register<int, TagCloud>("MaxFontSize", 24);

		public static readonly DependencyProperty MinFontSizeProperty = DependencyPropertyUtility.Register<int, TagCloud>("MinFontSize", 10);

		public static readonly DependencyProperty MaxInitialWordCountProperty = DependencyPropertyUtility.Register<int, TagCloud>("MaxInitialWordCount", 30);

		public static readonly DependencyProperty ViewModelProperty = DependencyPropertyUtility.Register<GenericViewModelWithBitmap, TagCloud>(
			"ViewModel",
			null,
			FrameworkPropertyMetadataOptions.AffectsRender,
			x => x.ModelChanged);

		public static readonly DependencyProperty IsFlatCloudProperty = DependencyPropertyUtility.Register<bool, TagCloud>("IsFlatCloud", false);

		public static readonly DependencyProperty BackgroundBrushProperty = DependencyPropertyUtility.Register<Brush, TagCloud>("BackgroundBrush", Brushes.Transparent);

		public static readonly DependencyProperty WordHighlightBrushProperty = DependencyPropertyUtility.Register<Brush, TagCloud>("WordHighlightBrush", Brushes.Orange);
		public static readonly DependencyProperty WordBrushProperty = DependencyPropertyUtility.Register<Brush, TagCloud>("WordBrush", Brushes.Black);
		public static readonly DependencyProperty WordHighlightBrushesProperty = DependencyPropertyUtility.Register<IList<Brush>, TagCloud>("WordHighlightBrushes", new[] { Brushes.Orange }, tag => tag.WordBrushesChanged);

		public static readonly DependencyProperty WordBrushesProperty = DependencyPropertyUtility.Register<IList<Brush>, TagCloud>("WordBrushes", new[] { Brushes.Black }, tag => tag.WordBrushesChanged);
		/// <summary>
		/// Defaults to an empty collection rather than null.
		/// </summary>
		public static readonly DependencyProperty WordCollectionProperty = DependencyPropertyUtility.Register<ReadOnlyCollection<WeightedWord>, TagCloud>("WordCollection", new List<WeightedWord>().AsReadOnly(),
			tag => tag.WordCollectionChanged);

		public static readonly DependencyProperty WordClickedBehaviorProperty = DependencyPropertyUtility.Register<IBehavior, TagCloud>("WordClickedBehavior", (IBehavior)null);

		private static Random s_random = new Random();

		private bool m_bShowAllWords;
		private TagCloudViewModel m_vmTagCloud;
		private ITagCloudMeasurer m_measurer;
		private AsyncWorkGroup m_workGroup;
		private AsyncWorkToken m_workToken;
		#endregion

		#region Constructors

		public TagCloud()
		{
			InitializeComponent();
			m_measurer = new TagCloudMeasurer();
			m_workGroup = new AsyncWorkGroup();
		}

		#endregion

		#region Properties and events

		#region WordClicked
		public event RoutedEventHandler WordClicked
		{
			add { AddHandler(WordClickedEvent, value); }
			remove { RemoveHandler(WordClickedEvent, value); }
		}
		#endregion

		#region IsWorking
		/// <summary>
		/// Gets or sets a value indicating whether the TagCloud is currently working.
		/// True if the TagCloud is currently doing generating the cloud. 
		/// False otherwise.
		/// </summary>
		public bool IsWorking
		{
			get { return (bool)GetValue(IsWorkingProperty); }
			set { SetValue(IsWorkingProperty, value); }
		}
		#endregion

		#region FontScaling
		/// <summary>
		/// Gets or sets the user's relative preference for the font.
		/// 1.0 corresponds to regular font.
		/// Less than 1.0 is smaller, greater than 1.0 is larger.
		/// </summary>
		public double FontScaling
		{
			get { return (double)GetValue(FontScalingProperty); }
			set { SetValue(FontScalingProperty, value); }
		}
		#endregion

		#region MaxFontSize
		/// <summary>
		/// Gets or sets the maximum font size of any word in the cloud. 
		/// Font size is proportional to the number of occurences of the word in the document.
		/// </summary>
		public int MaxFontSize
		{
			get { return (int)GetValue(MaxFontSizeProperty); }
			set { SetValue(MaxFontSizeProperty, value); }
		}
		#endregion

		#region MinFontSize
		/// <summary>
		/// Gets or sets the minimum font size of any word in the cloud. 
		/// Font size is proportional to the number of occurences of the word in the document.
		/// </summary>
		public int MinFontSize
		{
			get { return (int)GetValue(MinFontSizeProperty); }
			set { SetValue(MinFontSizeProperty, value); }
		}
		#endregion

		#region MaxInitialWordCount
		/// <summary>
		/// Gets or sets the maximum number of words that will be shown.
		/// If there are more words than MaxInitialWordCount, there will be a link to show rest of the words.
		/// </summary>
		public int MaxInitialWordCount
		{
			get { return (int)GetValue(MaxInitialWordCountProperty); }
			set { SetValue(MaxInitialWordCountProperty, value); }
		}
		#endregion

		#region IsFlatCloud
		/// <summary>
		/// Gets or sets whether the tag cloud is flat.
		/// </summary>
		public bool IsFlatCloud
		{
			get { return (bool)GetValue(IsFlatCloudProperty); }
			set { SetValue(IsFlatCloudProperty, value); }
		}
		#endregion

		#region BackgroundBrush
		/// <summary>
		/// Gets or sets the background brush of tag cloud panel.
		/// </summary>
		public Brush BackgroundBrush
		{
			get { return (Brush)GetValue(BackgroundBrushProperty); }
			set { SetValue(BackgroundBrushProperty, value); }
		}
		#endregion

		#region ViewModel
		/// <summary>
		/// Gets or sets the ViewModel of TagCloudView, if any.
		/// </summary>
		public GenericViewModelWithBitmap ViewModel
		{
			get { return (GenericViewModelWithBitmap)GetValue(ViewModelProperty); }
			set { SetValue(ViewModelProperty, value); }
		}
		#endregion

		#region WordHighlightBrush
		/// <summary>
		/// Gets the highlight brush used in word clouds.
		/// </summary>
		/// <remarks>
		/// This brush is used when the mouse is over a word.
		/// </remarks>
		public Brush WordHighlightBrush
		{
			get { return (Brush)GetValue(WordHighlightBrushProperty); }
			set { SetValue(WordHighlightBrushProperty, value); }
		}
		#endregion

		#region WordBrush
		/// <summary>
		/// Gets the normal brush used in word clouds.
		/// </summary>
		/// <remarks>
		/// This brush is used when the mouse is not over a word.
		/// </remarks>
		public Brush WordBrush
		{
			get { return (Brush)GetValue(WordBrushProperty); }
			set { SetValue(WordBrushProperty, value); }
		}
		#endregion

		#region WordClickedBehavior

		/// <summary>
		/// Gets or sets the behavior that dispatches when a word is clicked on.
		/// The method will have one parameter, which corresponds to the clicked word.
		/// </summary>
		public IBehavior WordClickedBehavior
		{
			get { return (IBehavior)GetValue(WordClickedBehaviorProperty); }
			set { SetValue(WordClickedBehaviorProperty, value); }
		}
		#endregion
		#region WordHighlightBrushes

		/// <summary>
		/// Gets or sets the highlight brushes used in word clouds.
		/// Each word will have one of these brushes assigned to it.
		/// </summary>
		public IList<Brush> WordHighlightBrushes
		{
			get { return (IList<Brush>)GetValue(WordHighlightBrushesProperty); }
			set { SetValue(WordHighlightBrushesProperty, value); }
		}
		#endregion

		#region WordBrushes

		/// <summary>
		/// Gets or sets the brushes used in word clouds.
		/// Each word will have one of these brushes assigned to it.
		/// </summary>
		public IList<Brush> WordBrushes
		{
			get { return (IList<Brush>)GetValue(WordBrushesProperty); }
			set { SetValue(WordBrushesProperty, value); }
		}
		#endregion

		#region WordCollection

		public ReadOnlyCollection<WeightedWord> WordCollection
		{
			get { return (ReadOnlyCollection<WeightedWord>)GetValue(WordCollectionProperty); }
			set { SetValue(WordCollectionProperty, value); }
		}

		#endregion

		#region CopyRequestedBehavior

		public Behavior CopyRequestedBehavior
		{
			// A new Behavior is created on every read.
			get { return new Behavior(OnCopyRequested, CanCopyRequested); }
		}

		#endregion

		#endregion

		#region Event Handlers

		#region WordBrushesChanged

		private void WordBrushesChanged(IEnumerable<Brush> oldBrush, IEnumerable<Brush> newBrush)
		{
			RefreshCloudLinks();
		}

		#endregion

		#region WordCollectionChanged
		private void WordCollectionChanged(ReadOnlyCollection<WeightedWord> collOld, ReadOnlyCollection<WeightedWord> collNew)
		{
			// A null or empty new collection clears the previous cloud.
			if (collNew != null && collNew.Count > 0)
				RefreshCloudLinks();
			else
			{
				Cancel();
				mainTextBlock.Inlines.Clear();
				mainCanvas.Children.Clear();
				IsWorking = false;
			}
		}
		#endregion
		#endregion

		#region Private Methods
		#region CanCopyRequested

		private bool CanCopyRequested()
		{
			// Only the panel for the current mode is checked, because the other panel is not
			// refreshed in that mode.
			return IsFlatCloud ? mainTextBlock.Inlines.Count > 0 : mainCanvas.Children.Count > 0;
		}

		#endregion

		#region OnCopyRequested

		private void OnCopyRequested()
		{
			// Falls back to saving an image only when copying to the clipboard fails.
			if (!ClipboardUtility.TrySetUIElementAsImage(MainGrid))
				ElementUtility.TrySaveAsImage(MainGrid);
		}

		#endregion

		#region Refresh CloudLinks

		private void RefreshCloudLinks()
		{
			if (WordCollection != null && WordCollection.Count > 0)
			{
				// Cancels any earlier run before the panel is cleared, so a stale run cannot add
				// its links to the new cloud.
				Cancel();

				if (IsFlatCloud)
				{
					mainTextBlock.Inlines.Clear();
					DispatcherAsyncWorker.Start(m_workGroup, RefreshFlatCloudLinksWork(this), ref m_workToken);
				}
				else
				{
					mainCanvas.Children.Clear();
					DispatcherAsyncWorker.Start(m_workGroup, RefreshCloudLinksWork(this), ref m_workToken);
				}
			}
		}

		/// <summary>
		/// Static so that every access to the control goes through the passed instance across the
		/// thread switches.
		/// </summary>
		private static IEnumerable<AsyncAction> RefreshFlatCloudLinksWork(TagCloud cloud)
		{
			cloud.IsWorking = true;
			IEnumerable<WeightedWord> words = cloud.WordCollection;
			if (cloud.ShouldDisplayShowMoreLink())
				words = words.OrderByDescending(w => w.Weight).Take(cloud.MaxInitialWordCount).OrderBy(w => w.Content);
			var elements = words.Select(w => (TagCloudElement)new TagCloudElementViewModel(w.Content, w.Weight)).ToList();
			TagCloudSettings settings = cloud.GetCurrentSettings();
			TagCloudViewModel tagCloud = new TagCloudViewModel(elements, settings);

			// Everything above reads dependency properties and so runs on the UI thread; only the
			// height computation moves to the thread pool.
			yield return AsyncActions.SwitchToThreadPool;
			tagCloud.ComputeWordHeights();

			// The result is stored and the inlines are built back on the UI thread, because they
			// are UI elements.
			yield return AsyncActions.SwitchToSyncContext;
			// m_vmTagCloud is replaced only once a run completes, so ShouldDisplayShowLessLink
			// sees the last finished cloud.
			cloud.m_vmTagCloud = tagCloud;
			cloud.GenerateFlatCloudLinks();
			cloud.IsWorking = false;
		}

		private static IEnumerable<AsyncAction> RefreshCloudLinksWork(TagCloud cloud)
		{
			cloud.IsWorking = true;

			TagCloudSettings settings = cloud.GetCurrentSettings();
			var tagElements = cloud.WordCollection.Select(w => (TagCloudElement)new TagCloudElementViewModel(w.Content, w.Weight));
			// Sorted by importance, most important first, before the layout is generated.
			TagCloudViewModel tagCloud = new TagCloudViewModel(tagElements.OrderByDescending(e => e.Importance).ToList(), settings);

			AsyncWorkItem workItem;
			yield return AsyncActions.Execute(tagCloud.GenerateCloud(), out workItem);
			// Checks the outcome of GenerateCloud before the UI thread uses its result.
			workItem.Verify();

			yield return AsyncActions.SwitchToSyncContext;
			cloud.m_vmTagCloud = tagCloud;
			cloud.GenerateCloudLinks();
			cloud.IsWorking = false;
		}

		private void Cancel()
		{
			this.VerifyAccess();
			AsyncWorkTokenUtility.Cancel(ref m_workToken);
		}

		#endregion

		#region GenerateCloudLinks

		private void GenerateCloudLinks()
		{
			foreach (TagCloudElement elem in m_vmTagCloud.Elements)
			{
				// Only elements flagged WasUsed get a brush and a place on the canvas.
				if (elem.WasUsed)
				{
					// The same index picks from both lists, so WordHighlightBrushes needs at least
					// as many entries as WordBrushes, and WordBrushes needs at least one.
					int idx = s_random.Next() % WordBrushes.Count();
					TagCloudElementViewModel elemModel = (TagCloudElementViewModel)elem;
					elemModel.NormalBrush = WordBrushes[idx];
					elemModel.HighlightBrush = WordHighlightBrushes[idx];
					// The 270 degrees reach the template's LayoutTransform, so vertical words take
					// vertical space in layout.
					elemModel.Rotation = elem.IsVertical ? 270 : 0;

					// The ContentControl shows the element through the TagCloudElementViewModel
					// DataTemplate in the control's resources.
					mainCanvas.Children.Add(new ContentControl { Content = elem });
				}
			}
		}

		#endregion

		#region ModelChanged

		private void ModelChanged(GenericViewModelWithBitmap modelOld, GenericViewModelWithBitmap modelNew)
		{
			ViewModelWithBitmapUtility.SetModel(this, modelNew);
		}

		#endregion

		#region GenerateFlatCloudLinks

		private void GenerateFlatCloudLinks()
		{
			foreach (TagCloudElement elem in m_vmTagCloud.Elements)
			{
				mainTextBlock.Inlines.AddRange(new Inline[]
				{ 
					(new Hyperlink(new Run(elem.Text) { FontSize = elem.FontSize })).With(link => { link.Click += Link_Click; }),
					new Run(" ") { FontSize = 20 },
				});
			}

			if (ShouldDisplayShowMoreLink())
			{
				mainTextBlock.Inlines.Add(new Hyperlink(new Run("…") { FontSize = 30 }).With(link => { link.Click += ShowMoreLink_Click; }));
			}
			else if (ShouldDisplayShowLessLink())
			{
				mainTextBlock.Inlines.Add(new Hyperlink(new Run("<<") { FontSize = 15 }).With(link => { link.Click += ShowMoreLink_Click; }));
			}
		}

		private TagCloudSettings GetCurrentSettings()
		{
			return new TagCloudSettings
			{
				FontFamily = this.FontFamily.Source,
				Width = double.IsNaN(this.Width) ? int.MaxValue : (int)Math.Max(this.Width, 100),
				Height = double.IsNaN(this.Height) ? int.MaxValue : (int)Math.Max(this.Height, 50),
				IsFlatCloud = this.IsFlatCloud,
				Layout = TagCloudLayout.Flow,
				Quality = TagCloudQuality.High,
				MaxFontSize = this.MaxFontSize * this.FontScaling,
				MinFontSize = this.MinFontSize * this.FontScaling,
				Padding = 4,
				Measurer = m_measurer,
			};
		}

		#endregion
		#region Link_Click

		private void Link_Click(object sender, RoutedEventArgs e)
		{
			var link = (Hyperlink)sender;
			// Relies on the hyperlink's first inline being a Run holding the word, as built both
			// by the XAML template and by GenerateFlatCloudLinks. With duplicate contents the
			// first match wins, and with no match the word is null.
			string strText = ((Run)link.Inlines.First()).Text;
			WeightedWord word = WordCollection.FirstOrDefault(w => w.Content == strText);

			WordClickedEventArgs args = new WordClickedEventArgs(WordClickedEvent, word);
			RaiseEvent(args);

			if (WordClickedBehavior != null)
			{
				BehaviorUtility.TryExecute(WordClickedBehavior, word);
			}
		}
		#endregion

		#region ShowMoreLink_Click

		private void ShowMoreLink_Click(object sender, RoutedEventArgs e)
		{
			// The "…" and "<<" links share this handler, so each click flips between the initial
			// subset and all words.
			m_bShowAllWords = !m_bShowAllWords;
			RefreshCloudLinks();
		}

		#endregion

		#region ShouldDisplayShowMoreLink

		private bool ShouldDisplayShowMoreLink()
		{
			// Shown only while collapsed and only when there are more words than
			// MaxInitialWordCount. With exactly 30 words and the default, no link appears.
			return !m_bShowAllWords && WordCollection.Count > MaxInitialWordCount;
		}

		#endregion

		#region ShouldDisplayShowLessLink

		private bool ShouldDisplayShowLessLink()
		{
			// Counts the displayed elements rather than WordCollection. After expanding, these are
			// all the words.
			return m_bShowAllWords && m_vmTagCloud.Elements.Count > MaxInitialWordCount;
		}

		#endregion

		#endregion
	}
}
