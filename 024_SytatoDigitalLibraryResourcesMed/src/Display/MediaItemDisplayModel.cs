/*
 * An abstract view model for one media item inside a media resource display. The constructor
 * copies what it needs from the item's metadata: id, name, thumbnail name, pixel size, title,
 * description and credits in the best-matching language, and the clickable hotspots. After that
 * only zoom, the loaded flag and the related items change, and each change raises property
 * notifications. Rich-text links route their actions back to the owning display. A cancellable
 * async step sequence builds related-item thumbnails. Subclasses supply media loading, unloading
 * and the rendered image, and Dispose unloads the media and then checks that nothing is still
 * loaded.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using Sytato;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Collections.ObjectModel;
using Sytato.Utility.ViewModels;
using System.Windows;
using Sytato.RichText;
using Sytato.DigitalLibrary;
using System.Windows.Media.Imaging;
using Sytato.DigitalLibrary.Lorvinix;
using Sytato.DigitalLibrary.Resources;
namespace Sytato.DigitalLibrary.Resources.Media.Display
{
	[ObjectiveCVisible]
	public abstract class MediaItemDisplayModel : DataModel, IDisposable
	{
		/// <summary>
		/// Upper limit on related ids considered, taken after visited items are removed; fewer
		/// related items can appear because ids without a thumbnail are dropped.
		/// </summary>
		private const int c_nMaxRelatedMedia = 3;

		/// <summary>
		/// Pixel cap applied to both the width and the height of a related-item thumbnail.
		/// </summary>
		private const int c_nMaxThumbnailWidth = 96;

		/// <summary>
		/// These property-name strings are filled in by the static constructor and used as the
		/// change-notification names below.
		/// </summary>
		public static readonly string RelatedItemsProperty;

		public static readonly string ZoomProperty;

		public static readonly string DisplayHeightProperty;

		public static readonly string DisplayWidthProperty;

		public static readonly string IsMediaLoadedProperty;

		public static readonly string NaturalHeightProperty;

		public static readonly string NaturalWidthProperty;

		public static readonly string HasRelatedItemsButNoDescriptionProperty;

		private readonly MediaResourceDisplay m_display;

		private readonly ResourceDisplayArticle m_article;

		private readonly int m_nIndex;

		private readonly string m_strMediaId;

		private readonly string m_strMediaName;

		private readonly string m_strThumbnailName;

		private readonly int m_nWidth;

		private readonly int m_nHeight;

		private readonly ReadOnlyCollection<RichTextElement> m_collTitleRichText;

		private readonly ReadOnlyCollection<RichTextElement> m_collDescriptionRichText;

		private readonly ReadOnlyCollection<RichTextElement> m_collCreditsRichText;

		/// <summary>
		/// Built once in the constructor from the metadata map spots, with ToggleObject spots left
		/// out.
		/// </summary>
		private readonly ReadOnlyCollection<MediaResourceHotspotDisplay> m_collHotspots;

		/// <summary>
		/// Set only after Dispose(true) returns, so an exception while unloading leaves the model
		/// not marked as disposed.
		/// </summary>
		private bool m_bDisposed;

		private ReadOnlyCollection<RelatedMediaItemModel> m_collRelatedItems;

		private bool m_bIsMediaLoaded;

		/// <summary>
		/// Zoom in percent; the constructor starts it at 100, which is natural size.
		/// </summary>
		private double m_fZoom;

		private readonly RichTextToTextElementsSettings m_settingsRichText;

		public MediaResourceDisplay ResourceDisplay
		{
			get
			{
				return this.m_display;
			}
		}

		public ResourceDisplayArticle Article
		{
			get
			{
				return this.m_article;
			}
		}

		public int Index
		{
			get
			{
				return this.m_nIndex;
			}
		}

		public string MediaId
		{
			get
			{
				return this.m_strMediaId;
			}
		}

		public string MediaName
		{
			get
			{
				return this.m_strMediaName;
			}
		}

		public int MetadataWidth
		{
			get
			{
				return this.m_nWidth;
			}
		}

		public int MetadataHeight
		{
			get
			{
				return this.m_nHeight;
			}
		}

		/// <summary>
		/// The width the item is shown at; the metadata width unless a model shows part of its image.
		/// </summary>
		public virtual int AdjustedWidth
		{
			get
			{
				return this.m_nWidth;
			}
		}

		public ReadOnlyCollection<HotspotDisplayBase> Hotspots
		{
			get
			{
				// Builds a new list on every read, so callers get a fresh read-only copy typed as
				// the base hotspot class; the identity Select only upcasts each element.
				List<HotspotDisplayBase> list = this.m_collHotspots.Select<MediaResourceHotspotDisplay, HotspotDisplayBase>((MediaResourceHotspotDisplay x) => x).ToList<HotspotDisplayBase>();
				return list.AsReadOnly();
			}
		}

		public ReadOnlyCollection<RichTextElement> RichTextTitle
		{
			get
			{
				return this.m_collTitleRichText;
			}
		}

		public ReadOnlyCollection<RichTextElement> RichTextDescription
		{
			get
			{
				return this.m_collDescriptionRichText;
			}
		}

		public ReadOnlyCollection<RichTextElement> RichTextCredits
		{
			get
			{
				return this.m_collCreditsRichText;
			}
		}

		public RichTextToTextElementsSettings RichTextSettings
		{
			get
			{
				return this.m_settingsRichText;
			}
		}

		public ReadOnlyCollection<RelatedMediaItemModel> RelatedItems
		{
			get
			{
				return this.m_collRelatedItems;
			}
			protected set
			{
				// HasRelatedItemsButNoDescription depends on this collection, so its notification
				// is raised whenever SetPropertyField reports a change.
				if (base.SetPropertyField<ReadOnlyCollection<RelatedMediaItemModel>>(MediaItemDisplayModel.RelatedItemsProperty, value, ref this.m_collRelatedItems))
				{
					base.RaisePropertyChanged(MediaItemDisplayModel.HasRelatedItemsButNoDescriptionProperty);
				}
			}
		}

		public bool HasRelatedItemsButNoDescription
		{
			get
			{
				// The description is fixed at construction, so only a change to RelatedItems can
				// change this value; a null collection counts as empty.
				return EnumerableUtility.IsNullOrEmpty<RichTextElement>(this.RichTextDescription) && !EnumerableUtility.IsNullOrEmpty<RelatedMediaItemModel>(this.RelatedItems);
			}
		}

		public double Zoom
		{
			get
			{
				return this.m_fZoom;
			}
			set
			{
				// DisplayHeight and DisplayWidth are both derived from zoom, so they are
				// re-announced on every set, even when the zoom value is unchanged.
				base.SetPropertyField<double>(MediaItemDisplayModel.ZoomProperty, value, ref this.m_fZoom);
				base.RaisePropertyChanged(new string[]
				{
					MediaItemDisplayModel.DisplayHeightProperty,
					MediaItemDisplayModel.DisplayWidthProperty
				});
			}
		}

		public double DisplayHeight
		{
			get
			{
				// Example: a natural height of 600 at zoom 150 gives 600 * 150 / 100 = 900.
				return this.NaturalHeight * this.m_fZoom / 100.0;
			}
		}

		public double DisplayWidth
		{
			get
			{
				return this.NaturalWidth * this.m_fZoom / 100.0;
			}
		}

		public double NaturalHeight
		{
			get
			{
				// Goes through an overridable core method so that a subclass can change the
				// natural size, and DisplayHeight follows that change.
				return this.GetNaturalHeightCore();
			}
		}

		public double NaturalWidth
		{
			get
			{
				return this.GetNaturalWidthCore();
			}
		}

		public bool IsMediaLoaded
		{
			get
			{
				return this.m_bIsMediaLoaded;
			}
			protected set
			{
				base.SetPropertyField<bool>(MediaItemDisplayModel.IsMediaLoadedProperty, value, ref this.m_bIsMediaLoaded);
			}
		}

		public Func<string, byte[]> DefaultThumbnailSource
		{
			get;
			set;
		}

		public bool IsMediaCachingEnabled
		{
			get;
			set;
		}

		static MediaItemDisplayModel()
		{
			// Each block builds the expression x => x.Property from the getter found by reflection
			// and asks ExpressionUtility for the property name, so the names follow the real
			// properties.
			ParameterExpression parameterExpression = Expression.Parameter(typeof(MediaItemDisplayModel), "x");
			MediaItemDisplayModel.RelatedItemsProperty = Sytato.Utility.ExpressionUtility.GetPropertyName<MediaItemDisplayModel, ReadOnlyCollection<RelatedMediaItemModel>>(Expression.Lambda<Func<MediaItemDisplayModel, ReadOnlyCollection<RelatedMediaItemModel>>>(Expression.Property(parameterExpression, typeof(MediaItemDisplayModel).GetMethod("get_RelatedItems", new Type[0])), new ParameterExpression[]
			{
				parameterExpression
			}));
			ParameterExpression parameterExpression2 = Expression.Parameter(typeof(MediaItemDisplayModel), "x");
			MediaItemDisplayModel.ZoomProperty = Sytato.Utility.ExpressionUtility.GetPropertyName<MediaItemDisplayModel, double>(Expression.Lambda<Func<MediaItemDisplayModel, double>>(Expression.Property(parameterExpression2, typeof(MediaItemDisplayModel).GetMethod("get_Zoom", new Type[0])), new ParameterExpression[]
			{
				parameterExpression2
			}));
			ParameterExpression parameterExpression3 = Expression.Parameter(typeof(MediaItemDisplayModel), "x");
			MediaItemDisplayModel.DisplayHeightProperty = Sytato.Utility.ExpressionUtility.GetPropertyName<MediaItemDisplayModel, double>(Expression.Lambda<Func<MediaItemDisplayModel, double>>(Expression.Property(parameterExpression3, typeof(MediaItemDisplayModel).GetMethod("get_DisplayHeight", new Type[0])), new ParameterExpression[]
			{
				parameterExpression3
			}));
			ParameterExpression parameterExpression4 = Expression.Parameter(typeof(MediaItemDisplayModel), "x");
			MediaItemDisplayModel.DisplayWidthProperty = Sytato.Utility.ExpressionUtility.GetPropertyName<MediaItemDisplayModel, double>(Expression.Lambda<Func<MediaItemDisplayModel, double>>(Expression.Property(parameterExpression4, typeof(MediaItemDisplayModel).GetMethod("get_DisplayWidth", new Type[0])), new ParameterExpression[]
			{
				parameterExpression4
			}));
			ParameterExpression parameterExpression5 = Expression.Parameter(typeof(MediaItemDisplayModel), "x");
			MediaItemDisplayModel.IsMediaLoadedProperty = Sytato.Utility.ExpressionUtility.GetPropertyName<MediaItemDisplayModel, bool>(Expression.Lambda<Func<MediaItemDisplayModel, bool>>(Expression.Property(parameterExpression5, typeof(MediaItemDisplayModel).GetMethod("get_IsMediaLoaded", new Type[0])), new ParameterExpression[]
			{
				parameterExpression5
			}));
			ParameterExpression parameterExpression6 = Expression.Parameter(typeof(MediaItemDisplayModel), "x");
			MediaItemDisplayModel.NaturalHeightProperty = Sytato.Utility.ExpressionUtility.GetPropertyName<MediaItemDisplayModel, double>(Expression.Lambda<Func<MediaItemDisplayModel, double>>(Expression.Property(parameterExpression6, typeof(MediaItemDisplayModel).GetMethod("get_NaturalHeight", new Type[0])), new ParameterExpression[]
			{
				parameterExpression6
			}));
			ParameterExpression parameterExpression7 = Expression.Parameter(typeof(MediaItemDisplayModel), "x");
			MediaItemDisplayModel.NaturalWidthProperty = Sytato.Utility.ExpressionUtility.GetPropertyName<MediaItemDisplayModel, double>(Expression.Lambda<Func<MediaItemDisplayModel, double>>(Expression.Property(parameterExpression7, typeof(MediaItemDisplayModel).GetMethod("get_NaturalWidth", new Type[0])), new ParameterExpression[]
			{
				parameterExpression7
			}));
			ParameterExpression parameterExpression8 = Expression.Parameter(typeof(MediaItemDisplayModel), "x");
			MediaItemDisplayModel.HasRelatedItemsButNoDescriptionProperty = Sytato.Utility.ExpressionUtility.GetPropertyName<MediaItemDisplayModel, bool>(Expression.Lambda<Func<MediaItemDisplayModel, bool>>(Expression.Property(parameterExpression8, typeof(MediaItemDisplayModel).GetMethod("get_HasRelatedItemsButNoDescription", new Type[0])), new ParameterExpression[]
			{
				parameterExpression8
			}));
		}

		/// <summary>
		/// A sequence of async steps that an executor runs: loading happens on the thread pool,
		/// cancellation is checked after each slow load, and each model is created on the
		/// synchronization context. The final step returns the collection of related models.
		/// </summary>
		protected static IEnumerable<AsyncAction> GenerateRelatedMediaModels(MediaItemDisplayModel model)
		{
			// The item list and the resource are read before the first switch, while still on the
			// calling thread.
			ReadOnlyCollection<MediaItemDisplayModel> items = model.m_display.Items;
			// The cast throws if the display's resource is not a LorvinixResource.
			LorvinixResource resource = (LorvinixResource) model.m_display.Resource;
			yield return AsyncActions.SwitchToThreadPool;

			// Media metadata for the article is looked up on the thread pool and passed the
			// current work item.
			MediaMetadata metadata = resource.GetMediaMetadataForDisplayArticle(model.Article, AsyncWorkItem.Current);
			yield return AsyncActions.AllowCancel;

			List<RelatedMediaItemModel> listRelatedItems = new List<RelatedMediaItemModel>();
			Random random = new Random();
			// Keeps metadata order, skips ids already visited in the display, and stops after
			// three; for example, with ids A, B, C, D, E and B visited, the result is A, C and D.
			foreach (string strRelatedId in metadata.RelatedIds.Where(relatedId => !model.m_display.VisitedMediaItems.Contains(relatedId)).Take(c_nMaxRelatedMedia))
			{
				MediaItemDisplayModel relatedItem = items.FirstOrDefault(item => item.m_strMediaId == strRelatedId);
				// Every related id must match an item in the display's own list; if none matches,
				// the Verify check fails.
				Sytato.Utility.Verify.IsNotNull(relatedItem);

				BitmapSource thumbnail;
				if (!StringUtility.IsNullOrEmpty(relatedItem.m_strThumbnailName))
				{
					BitmapSizeConstraint constraint = default(BitmapSizeConstraint);
					// Using the smaller of 96 and the item's own size stops small images from
					// being enlarged: a 400x300 item gets a 96x96 maximum box, and a 50x200 item
					// gets 50x96.
					constraint.Width = Math.Min(c_nMaxThumbnailWidth, relatedItem.m_nWidth);
					constraint.Height = Math.Min(c_nMaxThumbnailWidth, relatedItem.m_nHeight);
					constraint.Kind = BitmapSizeConstraintKind.Maximum;
					thumbnail = ResourceRichTextUtility.LoadImage(model.m_display.Resource, relatedItem.m_strThumbnailName, constraint);
				}
				else
				{
					thumbnail = null;
				}
				yield return AsyncActions.AllowCancel;

				// Items with no thumbnail name, or whose image load returned null, are left out of
				// the result.
				if (thumbnail != null)
				{
					// The related model is built on the synchronization context, and then the
					// sequence returns to the thread pool for the next thumbnail load.
					yield return AsyncActions.SwitchToSyncContext;
					// Each item gets its own random value from one Random instance created for
					// this run.
					listRelatedItems.Add(new RelatedMediaItemModel(relatedItem.Article, thumbnail, random.NextDouble(), relatedItem.RichTextTitle));
					yield return AsyncActions.SwitchToThreadPool;
				}
			}

			yield return AsyncActions.Return<ReadOnlyCollection<RelatedMediaItemModel>>(listRelatedItems.AsReadOnly());
		}

		/// <summary>
		/// The display, article and metadata must be non-null and the index must be non-negative;
		/// everything except zoom is taken from the metadata here.
		/// </summary>
		protected MediaItemDisplayModel(MediaResourceDisplay display, ResourceDisplayArticle article, int nIndex, MediaMetadata metadata)
		{
			if (display == null)
			{
				throw new ArgumentNullException("display");
			}
			if (article == null)
			{
				throw new ArgumentNullException("article");
			}
			if (metadata == null)
			{
				throw new ArgumentNullException("metadata");
			}
			if (nIndex < 0)
			{
				throw new ArgumentOutOfRangeException("nIndex");
			}
			this.m_display = display;
			this.m_article = article;
			this.m_nIndex = nIndex;
			this.m_strMediaId = metadata.MediaId;
			this.m_strMediaName = metadata.Name;
			this.m_strThumbnailName = metadata.ThumbnailName;
			this.m_nWidth = metadata.Width;
			this.m_nHeight = metadata.Height;
			// Spots are requested for the item's metadata pixel size and then filtered.
			IEnumerable<MediaMetadataSpot> source = 
				from spot in metadata.MapSpots.GetSpots(new Size((double)this.m_nWidth, (double)this.m_nHeight))
				where spot.Action != MediaMetadataSpotAction.ToggleObject
				select spot;
			// The hotspot bounds come from the Rect of either a rectangle shape or a circle shape,
			// and each hotspot keeps a reference to the owning display.
			this.m_collHotspots = (from spot in source
			select new MediaResourceHotspotDisplay(spot.Shape is MediaMetadataSpotRectangle ? (spot.Shape as MediaMetadataSpotRectangle).Rect : (spot.Shape as MediaMetadataSpotCircle).Rect, spot.RichTextContent, this.m_display)).ToList<MediaResourceHotspotDisplay>().AsReadOnly();
			// This check runs only after the hotspots have already been built from the metadata
			// width and height.
			Sytato.Utility.Verify.IsTrue(metadata.HasSize());
			this.m_fZoom = 100.0;
			// A null list becomes empty before the language match, so title, description and
			// credits are never null, only possibly empty.
			this.m_collTitleRichText = MediaResourceUtility.GetBestMatchingForCurrentLanguage(ListUtility.EmptyIfNull<IEnumerable<RichTextElement>>(metadata.Titles)).ToList<RichTextElement>().AsReadOnly();
			this.m_collDescriptionRichText = MediaResourceUtility.GetBestMatchingForCurrentLanguage(ListUtility.EmptyIfNull<IEnumerable<RichTextElement>>(metadata.Descriptions)).ToList<RichTextElement>().AsReadOnly();
			this.m_collCreditsRichText = MediaResourceUtility.GetBestMatchingForCurrentLanguage(ListUtility.EmptyIfNull<IEnumerable<RichTextElement>>(metadata.Credits)).ToList<RichTextElement>().AsReadOnly();
			RichTextToTextElementsSettings settingsRichText = new RichTextToTextElementsSettings();
			// Every rich-text span gets five link callbacks, and each one forwards the clicked
			// rich text to the display with a different action: Preview, Information,
			// OpenInNewWindow, Open or OpenInNewTab.
			settingsRichText.DataToSpanConverter = new RichTextToTextElementsDataToSpanConverter((RichTextToTextElementsSettings settings, RichTextData data, bool bInHyperlink) => ResourceRichTextUtility.ConvertRichTextDataToSpan(data, bInHyperlink, settings, delegate(ReadOnlyCollection<RichTextElement> collRichText)
			{
				this.m_display.ExecuteDisplayAction(collRichText, ResourceDisplayAction.Preview);
			}, delegate(ReadOnlyCollection<RichTextElement> collRichText)
			{
				this.m_display.ExecuteDisplayAction(collRichText, ResourceDisplayAction.Information);
			}, delegate(ReadOnlyCollection<RichTextElement> collRichText)
			{
				this.m_display.ExecuteDisplayAction(collRichText, ResourceDisplayAction.OpenInNewWindow);
			}, delegate(ReadOnlyCollection<RichTextElement> collRichText)
			{
				this.m_display.ExecuteDisplayAction(collRichText, ResourceDisplayAction.Open);
			}, delegate(ReadOnlyCollection<RichTextElement> collRichText)
			{
				this.m_display.ExecuteDisplayAction(collRichText, ResourceDisplayAction.OpenInNewTab);
			}));
			// The origin value that relative font sizes in the rich text are resolved against.
			settingsRichText.RelativeFontSizeOrigin = 10.0;
			this.m_settingsRichText = settingsRichText;
		}

		public abstract void BeginLoadMedia();

		public abstract void UnloadMedia();

		/// <summary>
		/// It must be called on the owning thread, because VerifyAccess runs first.
		/// </summary>
		public void Dispose()
		{
			base.VerifyAccess();
			this.Dispose(true);
			this.m_bDisposed = true;
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Subclasses that override this should call the base method; UnloadMedia must clear
		/// IsMediaLoaded before it returns, or the Verify check fails.
		/// </summary>
		protected virtual void Dispose(bool bDisposing)
		{
			if (bDisposing)
			{
				this.UnloadMedia();
				Sytato.Utility.Verify.IsFalse(this.m_bIsMediaLoaded);
			}
		}

		/// <summary>
		/// The base class always allows loading; subclasses may override this to refuse.
		/// </summary>
		public virtual bool CanLoadResource()
		{
			return true;
		}

		/// <summary>
		/// The base class always allows zooming to actual size; subclasses may override this.
		/// </summary>
		public virtual bool CanZoomActualSize()
		{
			return true;
		}

		public abstract BitmapSource GetDisplayImage(Size displaySize);

		/// <summary>
		/// The metadata height; subclasses override this to report a different natural size.
		/// </summary>
		protected virtual double GetNaturalHeightCore()
		{
			return (double)this.m_nHeight;
		}

		protected virtual double GetNaturalWidthCore()
		{
			return (double)this.m_nWidth;
		}

		/// <summary>
		/// Throws once Dispose() has completed; callers use it to guard members that must not run
		/// on a disposed model.
		/// </summary>
		protected internal void VerifyNotDisposed()
		{
			if (this.m_bDisposed)
			{
				throw new ObjectDisposedException("Sytato.DigitalLibrary.Resources.Media.MediaItemDisplayModel");
			}
		}
	}
}
