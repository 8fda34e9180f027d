/*
 * Finds media images from library resources that relate to a guide key, ranks them, and shows them
 * one page at a time. DoWork runs as a sequence of async steps: it queries media on the thread
 * pool and claims the chosen references in a used-media set shared with other sections. It then
 * builds the models on the synchronization context and fills in their thumbnails one by one. The
 * paging properties all read m_collItems, m_nMaxMediaPerPage and m_nCurrentPageNumber.
 * ExportToRichTextCore writes the loaded items as a five-column image table.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
using Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary;
using Sytato.DigitalLibrary.Resources.Media;
using Sytato.DigitalLibrary.Resources.PreachingThemes;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.Searching;
using Sytato.DigitalLibrary.ViewModels;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// Section with resource images related to a guide key
	/// </summary>
	[ObjectiveCVisible]
	public sealed class MediaResourcesSection : MediaGuideSectionBase
	{
		#region Class Fields

		private const int c_nMaxExportTableColumns = 5;
		private const int c_nMaxMedia = 96;
		/// <summary>
		/// Caps the concepts fetched from the controlled vocabulary, each of which adds its own
		/// media query.
		/// </summary>
		private const int c_nMaxConcepts = 10;
		/// <summary>
		/// Display size of an exported image, while c_nSizeAtPrintDpi is the pixel size it is
		/// scaled and cropped to.
		/// </summary>
		private const int c_nSize = 80;
		private const int c_nSizeAtPrintDpi = 250;

		/// <summary>
		/// Names of the bindable properties, filled by the static constructor and passed to the
		/// property-change notifications.
		/// </summary>
		public static readonly string MaxMediaPerPageProperty;
		public static readonly string CurrentPageProperty;
		public static readonly string CurrentPageNumberProperty;
		public static readonly string TotalPagesProperty;
		public static readonly string TotalMediaProperty;
		public static readonly string HasMediaProperty;

		/// <summary>
		/// Shared by thumbnail loading and export, so both scale images to the same square.
		/// </summary>
		private static readonly BitmapSizeConstraint s_constraint;
		private static readonly Logger Log;

		#endregion

		#region Instance Fields

		private int m_nMaxMediaPerPage;
		/// <summary>
		/// One-based page index; stays 0 until a load yields at least one item.
		/// </summary>
		private int m_nCurrentPageNumber;

		/// <summary>
		/// Media models in descending rank order; null before loading finishes and after Clear.
		/// </summary>
		private ReadOnlyCollection<MediaItemModel> m_collItems;

		#endregion

		#region Class Methods

		#region Asynchronous Work

		/// <summary>
		/// Each yielded action tells the async runner to switch threads, wait, or allow
		/// cancellation at that point. The query steps run on the thread pool, and every change to
		/// the section happens after a switch to the sync context.
		/// </summary>
		private static IEnumerable<AsyncAction> DoWork(MediaResourcesSection section)
		{
			using (section.StartWorking())
			using (var usedMediaProvider = section.GetUsedMediaProvider())
			{
				// Services and the key are captured on the calling context before the first switch
				// to the thread pool.
				ResourceManager resourceManager = section.GuideServices.ResourceManager;
				LibraryCatalog catalog = section.GuideServices.LibraryCatalog;
				LibraryIndex index = section.GuideServices.LibraryIndex;
				GuideKey key = section.Key;
				ResourceLists resourceLists = section.GuideServices.ResourceLists;

				yield return AsyncActions.SwitchToThreadPool;

				// Allocate some lambdas so the same instances are used repeatedly
				Func<BibleKnowledgebaseReference, IEnumerable<MediaReferenceInfo>> getResourceMedia = null;
				Func<LorvinixControlledVocabularyResource, ReadOnlyCollection<Concept>> findRelatedConcepts = null;

				var foundMedia = new List<MediaReferenceInfo>();

				var swResourceMedia = Stopwatch.StartNew();

				// Sermon-theme keys also go on to the concept branch below, because they are not
				// topic keys.
				if (key is SermonThemeGuideKey && ((SermonThemeGuideKey)key).IsPreachingTheme)
				{
					// Load specific media for the theme
					foundMedia.AddRange(MediaSearchingUtility.GetMedia(MediaSearchingUtility.GetMediaQuery(key.Reference), resourceManager, catalog, index,
						(metadata, resourceType) => MediaRankingUtility.GetResourceImageRank(metadata, resourceType, AsyncWorkItem.Current), c_nMaxMedia, AsyncWorkItem.Current));

					// Load biblical references and concepts (generic sermon concepts) from the theme to load media for
					PreachingThemesResource preachingThemes = resourceLists.OpenPreachingThemes();
					PreachingTheme theme = preachingThemes != null ? preachingThemes.GetThemeByReference((BibleKnowledgebaseReference)key.Reference) : null;
					ReadOnlyCollection<BibleKnowledgebaseReference> biblicalReferences = theme != null ? preachingThemes.GetConceptsForTheme(theme) : null;

					// Media found through the theme's concepts gets half the ranking score. For
					// example, a score of 10 becomes 5, so the theme's own media sorts ahead of
					// it.
					foundMedia.AddRange(ListUtility.EmptyIfNull(biblicalReferences).SelectMany(getResourceMedia ?? (getResourceMedia = reference =>
						MediaSearchingUtility.GetMedia(MediaSearchingUtility.GetMediaQuery(reference), resourceManager, catalog, index,
							(metadata, resourceType) => MediaRankingUtility.GetResourceImageRank(metadata, resourceType, AsyncWorkItem.Current) / 2, c_nMaxMedia, AsyncWorkItem.Current))).UntilCanceled());
				}

				if (key is TopicGuideKey)
				{
					// Load specific media for the topic
					foundMedia.AddRange(MediaSearchingUtility.GetMedia(MediaSearchingUtility.GetMediaQuery(key.Reference), resourceManager, catalog, index,
						(metadata, resourceType) => MediaRankingUtility.GetResourceImageRank(metadata, resourceType, AsyncWorkItem.Current), c_nMaxMedia, AsyncWorkItem.Current));
				}
				else
				{
					// Load the concepts based on the key's reference
					var controlledVocabulary = resourceLists.OpenControlledVocabulary();
					// When no controlled vocabulary opens, concepts falls back to an empty list,
					// so the concept loop below is skipped.
					ReadOnlyCollection<Concept> concepts = controlledVocabulary.IfNotNull(findRelatedConcepts ?? (findRelatedConcepts = lcv =>
					{
						ReadOnlyCollection<ConceptQueryResult> conceptResults = lcv.FindConcepts(new ConceptQuery { Reference = key.Reference, MaxResults = c_nMaxConcepts }, AsyncWorkItem.Current);
						return ListUtility.AsReadOnly(conceptResults.Select(result => result.Concept).ToArray());
					}), new List<Concept>().AsReadOnly());

					yield return AsyncActions.AllowCancel;

					// We'll determine if a reference is a biblical reference to see if we need to query book, group, and type separately
					var bibleRefBookItems = ListUtility.CreateReadOnlyCollection<BibleKnowledgebaseReference>();
					var bibleRefGroupItems = ListUtility.CreateReadOnlyCollection<BibleKnowledgebaseReference>();
					var bibleRefTypeItems = ListUtility.CreateReadOnlyCollection<BibleKnowledgebaseReference>();
					// Only Bible-reference keys fill the book, group and type lists. Other keys
					// pass empty lists on to BiblicalSectionsUtility.GetMedia.
					var bibleRef = key.Reference as BibleReference;
					if (bibleRef != null)
					{
						var biblicalEntities = BibleKnowledgebaseResourceUtility.FindEntitiesByReference(bibleRef, resourceLists, AsyncWorkItem.Current).Select(x => x.Id).ToReadOnlyCollection();
						bibleRefBookItems = biblicalEntities.Where(x => x.Kind == BibleKnowledgebaseKind.Books).ToReadOnlyCollection();
						bibleRefGroupItems = biblicalEntities.Where(x => x.Kind == BibleKnowledgebaseKind.Groups).ToReadOnlyCollection();
						bibleRefTypeItems = biblicalEntities.Where(x => x.Kind == BibleKnowledgebaseKind.Types).ToReadOnlyCollection();
					}

					yield return AsyncActions.AllowCancel;

					// The key's own reference is queried with true, while concept queries below
					// pass false.
					foundMedia.AddRange(BiblicalSectionsUtility.GetMedia(
						MediaSearchingUtility.GetMediaQuery(key.Reference),
						resourceManager,
						catalog,
						index,
						bibleRefBookItems,
						bibleRefGroupItems,
						bibleRefTypeItems,
						key.Reference,
						true,
						AsyncWorkItem.Current));

					yield return AsyncActions.AllowCancel;

					var bibleKnowledgebase = CommonDataTypes.BibleKnowledgebase;
					foreach (Concept concept in concepts)
					{
						Log.Debug("Getting resource images for {0}", concept.Id);
						Query query = MediaSearchingUtility.GetMediaQuery(bibleKnowledgebase.CreateReference(concept.Id));
						foundMedia.AddRange(BiblicalSectionsUtility.GetMedia(query, resourceManager, catalog, index, bibleRefBookItems, bibleRefGroupItems, bibleRefTypeItems,
							key.Reference, false, AsyncWorkItem.Current));

						yield return AsyncActions.AllowCancel;
					}
				}

				swResourceMedia.Stop();
				Log.Debug("swResourceMedia: {0}ms", swResourceMedia.ElapsedMilliseconds);

				var swWaitForUsedMedia = Stopwatch.StartNew();

				// Remove any duplicate references, then remove already used references, then sort by descending rank, and finally take the top N

				AsyncAction actionWaitForUsedMedia;
				List<MediaReferenceInfo> itemsToLoad;
				// The used-media lock is held from the dedupe through AddRange, so no other
				// section can claim the same references in between.
				using (LockedUsedMediaSet usedMedia = section.WaitForUsedMedia(usedMediaProvider, out actionWaitForUsedMedia))
				{
					yield return actionWaitForUsedMedia;

					swWaitForUsedMedia.Stop();
					Log.Debug("swWaitForUsedMedia: {0}ms", swWaitForUsedMedia.ElapsedMilliseconds);

					yield return AsyncActions.AllowCancel;

					Func<MediaReferenceInfo, bool> removeAlreadyUsedPredicate = null;

					// DistinctBy keeps the first occurrence of each reference, so a duplicate
					// keeps the rank from the query that found it first. The theme's own full-rank
					// media is added before the halved concept media.
					List<MediaReferenceInfo> filteredMedia = foundMedia.
						DistinctBy(info => info.Reference).
						Where(removeAlreadyUsedPredicate ?? (removeAlreadyUsedPredicate = info => !usedMedia.Contains(info.Reference))).
						OrderByDescending(info => info.Rank).
						ToList();

					// After sorting, at most 96 of the highest-ranked unused items are kept.
					itemsToLoad = filteredMedia.Take(c_nMaxMedia).ToList();

					yield return AsyncActions.AllowCancel;

					List<MediaReference> references = itemsToLoad.Select(info => info.Reference).ToList();
					// Recording the chosen references as used keeps other sections from showing
					// the same images.
					usedMedia.AddRange(references);
				}

				// Update the media collection
				var swLoadMedia = Stopwatch.StartNew();

				// The models and paging properties are bound to the UI, so they are set on the
				// sync context.
				yield return AsyncActions.SwitchToSyncContext;

				ReadOnlyCollection<MediaItemModel> mediaItems = itemsToLoad.Select(x => new MediaItemModel(x.Reference, x.Rank, MediaItemType.ResourceMedia)).ToList().AsReadOnly();
				section.m_collItems = mediaItems;

				// The page only moves to 1 when there are items. With an empty result the page
				// number stays as it was.
				if (mediaItems.Count > 0)
				{
					section.RaisePropertyChanged(TotalPagesProperty, HasMediaProperty);
					section.CurrentPageNumber = 1;
				}

				section.HasContent = mediaItems.Count > 0;

				yield return AsyncActions.SwitchToThreadPool;

				// The index is advanced before the null check, so it stays in step with
				// itemsToLoad even when a thumbnail fails to load. In that case the model at that
				// position is left unloaded.
				int nModelIndex = -1;
				foreach (MediaReferenceInfo referenceInfo in itemsToLoad)
				{
					nModelIndex++;
					var resourceMediaReference = (ResourceMediaReference)referenceInfo.Reference;

					MediaItem mediaItem;
					using (LogUtility.TimedDebug(Log, "Loading resource image: ResourceId={0}, Name={1}", resourceMediaReference.ResourceId, resourceMediaReference.MediaPath))
						mediaItem = BiblicalSectionsUtility.GetResourceMediaThumbnailItem(section.Dispatcher, resourceManager, referenceInfo, s_constraint, AsyncWorkItem.Current);

					if (mediaItem != null)
					{
						yield return AsyncActions.SwitchToSyncContext;

						// Loading walks itemsToLoad in the same order the models were built, and
						// it fills the model at the same position.
						MediaItemModel mediaModel = mediaItems[nModelIndex];
						mediaModel.SetMediaItem(mediaItem);
						mediaModel.SetLoaded();

						yield return AsyncActions.SwitchToThreadPool;
					}

					yield return AsyncActions.AllowCancel;
				}

				swLoadMedia.Stop();
				Log.Debug("swLoadMedia: {0}ms", swLoadMedia.ElapsedMilliseconds);
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Property names come from expressions, so the notification strings follow the properties
		/// they name.
		/// </summary>
		static MediaResourcesSection()
		{
			MaxMediaPerPageProperty = ExpressionUtility.GetPropertyName((MediaResourcesSection x) => x.MaxMediaPerPage);
			CurrentPageProperty = ExpressionUtility.GetPropertyName((MediaResourcesSection x) => x.CurrentPage);
			CurrentPageNumberProperty = ExpressionUtility.GetPropertyName((MediaResourcesSection x) => x.CurrentPageNumber);
			TotalPagesProperty = ExpressionUtility.GetPropertyName((MediaResourcesSection x) => x.TotalPages);
			TotalMediaProperty = ExpressionUtility.GetPropertyName((MediaResourcesSection x) => x.TotalMedia);
			HasMediaProperty = ExpressionUtility.GetPropertyName((MediaResourcesSection x) => x.HasMedia);
			// Thumbnails are scaled to fill a 250 by 250 square.
			s_constraint = new BitmapSizeConstraint { Width = c_nSizeAtPrintDpi, Height = c_nSizeAtPrintDpi, Kind = BitmapSizeConstraintKind.UniformToFill };
			Log = LogManager.GetLogger("MediaResourcesSection");
		}

		public MediaResourcesSection(IGuideServices guideServices)
			: base(guideServices, GuideSectionMediaRank.Media)
		{
			// Starting at 1 keeps the paging arithmetic from dividing by zero before a view sets
			// the page size.
			m_nMaxMediaPerPage = 1;
		}

		#endregion

		#endregion

		#region Instance Properties

		public override string Name
		{
			get { return "MediaResources"; }
		}

		public override string Title
		{
			get { return OurResources.MediaResourcesSectionTitle; }
		}

		public override string Description
		{
			get { return OurResources.MediaResourcesSectionDescription; }
		}

		public override string SortTitle
		{
			get { return OurResources.MediaResourcesSectionTitle; }
		}

		public override int Version
		{
			get { return 1; }
		}

		public override bool SupportsRefresh
		{
			get { return false; }
		}

		public int MaxMediaPerPage
		{
			get { return m_nMaxMediaPerPage; }
			// Keeps the first item of the current page visible when the page size changes. For
			// example, with 4 per page on page 3, the first item is index 8; switching to 6 per
			// page gives 8 / 6 + 1 = page 2, which holds indices 6 to 11. A size of 0 leaves the
			// page number unchanged.
			set
			{
				VerifyAccess();

				int nPrevPage = m_nMaxMediaPerPage * (m_nCurrentPageNumber - 1);
				if (SetPropertyField(MaxMediaPerPageProperty, value, ref m_nMaxMediaPerPage) && m_nMaxMediaPerPage != 0)
				{
					CurrentPageNumber = (nPrevPage / m_nMaxMediaPerPage) + 1;
					RaisePropertyChanged(TotalPagesProperty);
				}
			}
		}

		public ReadOnlyCollection<MediaItemModel> CurrentPage
		{
			// Skips whole pages before the current one and takes up to one page. For example, page
			// 2 at 4 per page yields items 4 through 7. It returns null when there are no items.
			get
			{
				return m_collItems.IfNotNull(x =>
					x.
					Count > 0 ? x.Skip((m_nCurrentPageNumber - 1) * m_nMaxMediaPerPage).
					Take(m_nMaxMediaPerPage).
					ToList().AsReadOnly() : null);
			}
		}

		public int CurrentPageNumber
		{
			get { return m_nCurrentPageNumber; }
			// The page is raised and commands are requeried even when the value does not change,
			// so the next and previous commands update after every load.
			private set
			{
				VerifyAccess();
				SetPropertyField(CurrentPageNumberProperty, value, ref m_nCurrentPageNumber);
				RaisePropertyChanged(CurrentPageProperty);
				CommandManager.InvalidateRequerySuggested();
			}
		}

		public int TotalPages
		{
			// Rounds up so a partial last page counts. For example, 10 items at 4 per page gives 3
			// pages, and no items gives 0.
			get
			{
				return m_collItems.IfNotNull(x => (int)Math.Ceiling((double)x.Count / m_nMaxMediaPerPage), 0);
			}
		}

		public int TotalMedia
		{
			get
			{
				return m_collItems.IfNotNull(x => x.Count);
			}
		}

		public bool HasMedia
		{
			// Returns false when items have not been loaded or were cleared.
			get
			{
				VerifyAccess();
				return m_collItems.IfNotNull(x => x.Count > 0, false);
			}
		}

		public Behavior GoToNextPageBehavior
		{
			// A new Behavior is created on each read, pairing the move with its guard.
			get { return new Behavior(GoToNextPage, CanGoToNextPage); }
		}

		public Behavior GoToPreviousPageBehavior
		{
			get { return new Behavior(GoToPreviousPage, CanGoToPreviousPage); }
		}

		#endregion

		#region Instance Methods

		/// <summary>
		/// Requires the controlled-vocabulary resource type plus at least one of the three other
		/// listed types.
		/// </summary>
		public override bool HasRequiredResources(ResourceManager resourceManager, LibraryCatalog libraryCatalog, ResourceLists resourceLists, HashSet<string> availableResourceTypes, IWorkState workState)
		{
			return availableResourceTypes.Contains("zenmevio.logoscontrolledvocabulary")
					&& (availableResourceTypes.Contains("zenmevio.biblicalpeople")
						|| availableResourceTypes.Contains("zenmevio.biblicalplaces")
						|| availableResourceTypes.Contains("zenmevio.biblicalthings"));
		}

		/// <summary>
		/// Bible-reference, sermon-theme and topic keys are supported; all other kinds return
		/// false.
		/// </summary>
		protected override bool OnSupportsKind(GuideKeyKind kind)
		{
			switch (kind)
			{
				case GuideKeyKind.BibleReference:
				case GuideKeyKind.SermonTheme:
				case GuideKeyKind.Topic:
					return true;
			}
			return false;
		}

		/// <summary>
		/// The copy gets only the services; items and paging state are left for its own work pass
		/// to rebuild.
		/// </summary>
		protected override GuideSection OnCopy()
		{
			return new MediaResourcesSection(GuideServices);
		}

		/// <summary>
		/// Current page becomes null and HasMedia false. The page number and TotalPages are not
		/// raised again here.
		/// </summary>
		protected override void Clear()
		{
			m_collItems = null;
			RaisePropertyChanged(CurrentPageProperty, HasMediaProperty);
		}

		#region Navigation

		/// <summary>
		/// Page numbers are one-based, so the last page equals TotalPages.
		/// </summary>
		private bool CanGoToNextPage()
		{
			return m_nCurrentPageNumber < TotalPages;
		}

		/// <summary>
		/// Guarded again because the behavior's action can be invoked without checking its
		/// predicate first.
		/// </summary>
		private void GoToNextPage()
		{
			if (CanGoToNextPage())
				CurrentPageNumber++;
		}

		private bool CanGoToPreviousPage()
		{
			return m_nCurrentPageNumber > 1;
		}

		private void GoToPreviousPage()
		{
			if (CanGoToPreviousPage())
				CurrentPageNumber--;
		}

		#endregion

		protected override IEnumerable<AsyncAction> OnStartWork()
		{
			return DoWork(this);
		}

		/// <summary>
		/// Items that have no reference or have not finished loading are left out of the export.
		/// </summary>
		protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
		{
			var result = new List<RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));

			// Section Content
			if (m_collItems != null)
			{
				using (RichTextUtility.AddScopedElement(result, new RichTextTable()))
				{
					// The running count of exported items decides where rows open and close. For
					// example, with 7 items a row opens at 0, closes after item 4, and reopens at
					// 5. The last row is closed after the loop because 7 % 5 is not 0.
					int nCurrentColumn = 0;
					foreach (MediaItemModel mediaItemModel in m_collItems.Where(mediaItemModel => mediaItemModel.Reference != null && mediaItemModel.IsLoaded))
					{
						// Create new row
						if (nCurrentColumn % c_nMaxExportTableColumns == 0)
							result.Add(new RichTextTableRow { KeepRowsTogether = true });

						// Create new table cell
						using (RichTextUtility.AddScopedElement(result, new RichTextTableCell { TextAlignment = RichTextAlignment.Center, Padding = new RichTextFrameThickness(0.5, 0.5, 0.5, 0.5) }))
						{
							// Add image with link
							using (RichTextUtility.AddScopedElement(result, new RichTextParagraph()))
							using (RichTextUtility.AddScopedElement(result, new RichTextResourceLink { ResourceId = ((ResourceMediaReference)mediaItemModel.Reference).ResourceId, Offset = ((ResourceMediaReference)mediaItemModel.Reference).Offset }))
								result.Add(new RichTextBitmap { Bitmap = BitmapSourceUtility.CropCenter(mediaItemModel.Item.Media.ScaleToUniformlyFitOrFill(s_constraint), c_nSizeAtPrintDpi, c_nSizeAtPrintDpi), Width = c_nSize, Height = c_nSize });
						}

						// Close row
						if (nCurrentColumn % c_nMaxExportTableColumns == (c_nMaxExportTableColumns - 1))
							result.Add(new RichTextEndElement());

						++nCurrentColumn;
					}

					// With a multiple of 5 items the last row was already closed inside the loop,
					// so no extra end element is added.
					if (nCurrentColumn % c_nMaxExportTableColumns != 0)
						result.Add(new RichTextEndElement());
				}
			}

			// Notes are appended even when there are no items to export.
			result.AddRange(GuideSectionExportUtility.CreateNotesSection(Notes));

			return result;
		}

		#endregion
	}
}
